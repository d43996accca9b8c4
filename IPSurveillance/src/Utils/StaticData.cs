/*
 * Holds the logged-in user's session data and the application's settings in static fields, loaded
 * from an OLE DB database and kept in step with it. InitStaticData stores the user id, authority
 * and login time, creates the one shared connection, then fills every cache from the single
 * SYS_SETTINGS row with Index 1 and from the user's USER_SET row. Getters return only the cached
 * values. Save methods write to the database and update the cache; most of them update it only
 * after the write succeeds. The UI culture is kept apart from the database, in a text file in the
 * working directory.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Data;
using System.Data.OleDb;
using System.Globalization;
using System.Collections;

using SolviRex;

namespace IPSurveillance.Utils
{
  /// <summary>
  /// Static holder for session state and settings; nothing in it is usable until InitStaticData has
  /// run, because every load and save goes through the connection that method creates.
  /// </summary>
  public class StaticData
  {
    #region Static Data Variables
    /// <summary>
    /// Permission level of the logged-in user; the numbers 0 to 3 are explicit, so any stored or
    /// compared integer form stays fixed if members are reordered.
    /// </summary>
    public enum AuthorityType
    {
      Admin = 0,
      Operator = 1,
      Viewer = 2,
      None = 3
    };

    /// <summary>
    /// Side of the play panel; the integer value (Right 0, Left 1) is what goes into the
    /// PLAY_PANEL_LOCATION column, and LoadPanelLocationFromDB casts it back.
    /// </summary>
    public enum PlayPanelLocation
    {
      Right = 0,
      Left = 1
    }

    private static AppConfigSettings appSet = null;
    private static CustomINISettings iniSet = null;
    /// <summary>
    /// Null means no proxy is defined: LoadWebProxyFromDB returns null when DEFINE_PROXY is false
    /// or the row is missing, and SaveWebProxyToDB writes DEFINE_PROXY false for null.
    /// </summary>
    private static WebProxy m_WebProxy = null;
    private static int m_ChannelDisplayMode;
    /// <summary>
    /// Defaults to Division_16 through LoadDivModeFromDB whenever the stored code is missing or not
    /// recognised.
    /// </summary>
    private static DivisionMode m_LastDivisionModeOfUser;
    /// <summary>
    /// Paired with m_LastDivisionModeOfUser: together they give the letter (S when true, D when
    /// false) and number of the DIVISION_CODE column.
    /// </summary>
    private static bool m_IsSequenceDivisionMode;
    private static PlayPanelLocation m_PlayPanelLocation;
    private static short m_DateFormatType;
    private static short m_TimeFormatType;
    private static bool m_DispRecState;
    private static bool m_Proportion;
    /// <summary>
    /// Upper and lower CPU percentages; SaveSystemSetData enforces 0 &lt;= lowest &lt;= highest
    /// &lt;= 100 before storing them, but values loaded from the database are not checked.
    /// </summary>
    private static int m_HighestCpu;
    private static int m_LowestCpu;
    private static string m_SnapshopDir;
    private static string m_ExpAviDir;
    private static string m_ExpJpgDir;
    private static string m_RecPath;
    private static int m_RecSafeSpace;
    private static bool m_RecOverWrite;
    private static short m_AlarmRecordBefer;
    private static bool m_DisplayTopInFullScreen;
    private static bool m_DisplayBottomInFullScreen;
    private static short m_ScheduleSelMode;
    private static short m_ScheduleBeginDay;
    private static short m_ScheduleBeginHour;
    private static short m_ScheduleBeginMinute;
    private static short m_ScheduleEndDay;
    private static short m_ScheduleEndHour;
    private static short m_ScheduleEndMinute;
    private static short m_MaxPopup;
    private static short m_PopPeriod;
    private static bool m_POP_MW_MA;
    private static bool m_POP_MW_SA;
    private static bool m_POP_MW_DF;
    private static bool m_POP_PV_MA;
    private static bool m_POP_PV_SA;
    private static bool m_POP_PV_DF;
    private static bool m_POP_SF_MA;
    private static bool m_POP_SF_SA;
    private static bool m_POP_SF_DF;
    private static string m_SMTP_SERVER;
    private static string m_EMAIL_ADDR;
    private static int m_EMAIL_ATT_FILE;
    private static bool m_SMTP_REQ_AUTH;
    private static string m_SMTP_USER;
    private static string m_SMTP_PWD;
    /// <summary>
    /// The single connection shared by every load and save. Each method opens it and closes it
    /// again, and there is no locking, so a call that tries to open it while another call still has
    /// it open gets an InvalidOperationException from Open.
    /// </summary>
    private static OleDbConnection conn = null;
    private static string strCurUSER_ID;
    private static AuthorityType m_Authority;
    private static DateTime m_LoginTime;

    /// <summary>
    /// Relative name, so it resolves against the process's current directory, not the executable's
    /// folder.
    /// </summary>
    private const string LNG_FILE_NAME = "Language.txt";
    #endregion

    /// <summary>
    /// Separate from InitStaticData; until this runs, INISettings returns null.
    /// </summary>
    public static void InitCustomINISettings()
    {
      iniSet = new CustomINISettings();
    }

    /// <summary>
    /// Must be called once after login, before any getter or save. The five loads run in sequence
    /// on the new connection, and any OleDbException from them comes out as a plain Exception,
    /// leaving later caches unloaded.
    /// </summary>
    public static void InitStaticData(string strUserId, AuthorityType authority, DateTime dtLoginTime, string connectionString)
    {
      strCurUSER_ID = strUserId;
      m_Authority = authority;
      m_LoginTime = dtLoginTime;
      // Replaces any earlier connection, so calling this again re-points all later loads and saves
      // to the new database.
      conn = new OleDbConnection(connectionString);
      appSet = new AppConfigSettings();
      // Set up the static data...

      m_WebProxy = LoadWebProxyFromDB();
      // Each of these loads opens and closes conn on its own; they run one after another because
      // they share that connection.
      LoadDisplayModeFromDB();
      LoadDivModeFromDB();
      LoadPanelLocationFromDB();
      LoadSystemSetFromDB();
    }

    public static string USER_ID
    {
      get
      {
        return strCurUSER_ID;
      }
    }

    /// <summary>
    /// The setter changes only the cached value; nothing is written to the database.
    /// </summary>
    public static AuthorityType UserAuthority
    {
      get
      {
        return m_Authority;
      }
      set
      {
        m_Authority = value;
      }
    }

    public static DateTime LoginTime
    {
      get
      {
        return m_LoginTime;
      }
    }

    #region Web Proxy Object functions...
    public static WebProxy GetWebProxyObject()
    {
      return m_WebProxy;
    }

    /// <summary>
    /// The cache is replaced before the database write, so it keeps the new proxy even if
    /// SaveWebProxyToDB throws.
    /// </summary>
    public static void SaveWebProxyObject(WebProxy wp)
    {
      m_WebProxy = wp;
      SaveWebProxyToDB(m_WebProxy);
    }
    #endregion

    #region Display Mode
    /// <summary>
    /// Get current CH_DSP_MODE
    /// </summary>
    /// <returns>m_ChannelDisplayMode value</returns>	
    public static int GetChannelDisplayMode()
    {
      return m_ChannelDisplayMode;
    }
    /// <summary>
    /// As with the proxy, the cached mode changes first and stays changed if the database update
    /// throws.
    /// </summary>
    public static void SaveDisplayMode(int intDisplayMode)
    {
      m_ChannelDisplayMode = intDisplayMode;
      SaveDisplayModeToDB(intDisplayMode);
    }
    #endregion

    #region Div Mode functions...

    public static DivisionMode GetLastDivisionMode()
    {
      return m_LastDivisionModeOfUser;
    }
    public static bool IsSequenceDivisionMode()
    {
      return m_IsSequenceDivisionMode;
    }
    /// <summary>
    /// Both values are cached before the write. SaveDivModeToDB encodes them as a code such as S4
    /// that LoadDivModeFromDB must be able to read back.
    /// </summary>
    public static void SaveLastDivisionMode(DivisionMode divMode, bool isSequence)
    {
      m_LastDivisionModeOfUser = divMode;
      m_IsSequenceDivisionMode = isSequence;
      SaveDivModeToDB(divMode, isSequence);
    }

    #endregion

    #region Panel Location functions...

    public static PlayPanelLocation GetPlayPanelLocation()
    {
      return m_PlayPanelLocation;
    }
    /// <summary>
    /// The cached side changes before the database update, and keeps the new value if that update
    /// throws.
    /// </summary>
    public static void SavePlayPanelLocation(PlayPanelLocation panelLocation)
    {
      m_PlayPanelLocation = panelLocation;
      SavePanelLocationToDB(panelLocation);
    }

    #endregion

    #region System Set functions...

    /// <summary>
    /// Raw code from DATE_FORMAT; DateFormatString and GetSpecDateFormat turn it into a pattern.
    /// </summary>
    public static short DateFormatType
    {
      get
      {
        return m_DateFormatType;
      }
    }
    public static short TimeFormatType
    {
      get
      {
        return m_TimeFormatType;
      }
    }
    /// <summary>
    /// Maps the stored code to a .NET date pattern. Any value other than 2 or 3, including 0 when
    /// nothing was loaded, falls back to the month-first pattern.
    /// </summary>
    public static string DateFormatString
    {
      get
      {
        string strResult;
        switch (m_DateFormatType)
        {
          case 1: // USA Mode (MM/dd/yyyy)
            strResult = "MM/dd/yyyy";
            break;
          case 2: // Europe Mode (dd/MM/yyyy)
            strResult = "dd/MM/yyyy";
            break;
          case 3: // Asia Mode (yyyy/MM/dd)
            strResult = "yyyy/MM/dd";
            break;
          default: // USA Mode (MM/dd/yyyy)
            strResult = "MM/dd/yyyy";
            break;
        }
        return strResult;
      }
    }
    /// <summary>
    /// Same mapping as DateFormatString but with the caller's separator. For example, with
    /// m_DateFormatType 2 and spliter '-', the result is dd-MM-yyyy; with code 3 and '.', it is
    /// yyyy.MM.dd.
    /// </summary>
    public static string GetSpecDateFormat(char spliter)
    {
      string strResult;
      string strSpliter = spliter.ToString();
      switch (m_DateFormatType)
      {
        case 1: // USA Mode (MM/dd/yyyy)
          strResult = "MM" + strSpliter + "dd" + strSpliter + "yyyy";
          break;
        case 2: // Europe Mode (dd/MM/yyyy)
          strResult = "dd" + strSpliter + "MM" + strSpliter + "yyyy";
          break;
        case 3: // Asia Mode (yyyy/MM/dd)
          strResult = "yyyy" + strSpliter + "MM" + strSpliter + "dd";
          break;
        default: // USA Mode (MM/dd/yyyy)
          strResult = "MM" + strSpliter + "dd" + strSpliter + "yyyy";
          break;
      }
      return strResult;
    }
    /// <summary>
    /// Code 2 gives the 12-hour pattern with an AM/PM designator; every other value, 0 included,
    /// gives the 24-hour pattern.
    /// </summary>
    public static string TimeFormatString
    {
      get
      {
        string strResult;
        switch (m_TimeFormatType)
        {
          case 1: // 24 hr Mode (HH:mm:ss)
            strResult = "HH:mm:ss";
            break;
          case 2: // 12 hr Mode (hh:mm:ss tt)
            strResult = "hh:mm:ss tt";
            break;
          default: // 24 hr Mode (HH:mm:ss)
            strResult = "HH:mm:ss";
            break;
        }
        return strResult;
      }
    }
    public static bool DisplayRecState
    {
      get
      {
        return m_DispRecState;
      }
    }
    public static bool ProportionStyle
    {
      get
      {
        return m_Proportion;
      }
    }

    /// <summary>
    /// Read-only here; the only way to change it is the first SaveSystemSetData overload, which
    /// validates the range.
    /// </summary>
    public static int HighestCPU
    {
      get
      {
        return m_HighestCpu;
      }
    }

    public static int LowestCPU
    {
      get
      {
        return m_LowestCpu;
      }
    }

    public static bool DisplayTopInFullScreen
    {
      get
      {
        return m_DisplayTopInFullScreen;
      }
    }

    public static bool DisplayBottomInFullScreen
    {
      get
      {
        return m_DisplayBottomInFullScreen;
      }
    }

    public static string DefaultSnapshopDir
    {
      get
      {
        return m_SnapshopDir;
      }
    }

    /// <summary>
    /// The popup settings below are written only by the SaveSystemSetData overload that takes two
    /// shorts and nine flags.
    /// </summary>
    public static short MaxNumberOfPopup
    {
      get
      {
        return m_MaxPopup;
      }
    }

    public static short PopupPeriod
    {
      get
      {
        return m_PopPeriod;
      }
    }

    public static bool POP_MW_MA
    {
      get
      {
        return m_POP_MW_MA;
      }
    }
    public static bool POP_MW_SA
    {
      get
      {
        return m_POP_MW_SA;
      }
    }
    public static bool POP_MW_DF
    {
      get
      {
        return m_POP_MW_DF;
      }
    }
    public static bool POP_PV_MA
    {
      get
      {
        return m_POP_PV_MA;
      }
    }
    public static bool POP_PV_SA
    {
      get
      {
        return m_POP_PV_SA;
      }
    }
    public static bool POP_PV_DF
    {
      get
      {
        return m_POP_PV_DF;
      }
    }
    public static bool POP_SF_MA
    {
      get
      {
        return m_POP_SF_MA;
      }
    }
    public static bool POP_SF_SA
    {
      get
      {
        return m_POP_SF_SA;
      }
    }
    public static bool POP_SF_DF
    {
      get
      {
        return m_POP_SF_DF;
      }
    }

    public static string DefaultExportAviDir
    {
      get
      {
        return m_ExpAviDir;
      }
    }
    public static string DefaultExportJpgDir
    {
      get
      {
        return m_ExpJpgDir;
      }
    }

    public static string RecordPath
    {
      get
      {
        return m_RecPath;
      }
    }

    public static int RecordSafeSpace
    {
      get
      {
        return m_RecSafeSpace;
      }
    }
    public static bool RecordOverWrite
    {
      get
      {
        return m_RecOverWrite;
      }
    }

    public static short AlarmRecordBefer
    {
      get
      {
        return m_AlarmRecordBefer;
      }
    }

    public static short DefScheduleSelMode
    {
      get
      {
        return m_ScheduleSelMode;
      }
    }

    public static short DefScheduleBeginDay
    {
      get
      {
        return m_ScheduleBeginDay;
      }
    }

    public static short DefScheduleBeginHour
    {
      get
      {
        return m_ScheduleBeginHour;
      }
    }

    public static short DefScheduleBeginMinute
    {
      get
      {
        return m_ScheduleBeginMinute;
      }
    }

    public static short DefScheduleEndDay
    {
      get
      {
        return m_ScheduleEndDay;
      }
    }

    public static short DefScheduleEndHour
    {
      get
      {
        return m_ScheduleEndHour;
      }
    }

    public static short DefScheduleEndMinute
    {
      get
      {
        return m_ScheduleEndMinute;
      }
    }

    /// <summary>
    /// The e-mail settings below come from SYS_SETTINGS and change only through the six-argument
    /// SaveSystemSetData overload.
    /// </summary>
    public static string EventSmtpServer
    {
      get
      {
        return m_SMTP_SERVER;
      }
    }

    public static string EventEmailAddr
    {
      get
      {
        return m_EMAIL_ADDR;
      }
    }

    public static int EventAttatchedFileNumbers
    {
      get
      {
        return m_EMAIL_ATT_FILE;
      }
    }

    public static bool SmtpRequireAuth
    {
      get
      {
        return m_SMTP_REQ_AUTH;
      }
    }

    public static string SmtpUser
    {
      get
      {
        return m_SMTP_USER;
      }
    }

    /// <summary>
    /// Returns the password exactly as it was loaded from or saved to SMTP_PWD.
    /// </summary>
    public static string SmtpPwd
    {
      get
      {
        return m_SMTP_PWD;
      }
    }

    /// <summary>
    /// Saves display and directory settings to row 1 of SYS_SETTINGS, and updates the cache only if
    /// the update raises no OleDbException. Validation runs before anything is written.
    /// </summary>
    public static void SaveSystemSetData(int dateFormat, int timeFormat, bool dispRec, bool proportion, int highestCpuRate, int lowestCpuRate, bool displayTopInFullScreen, bool displayBottomInFullScreen, string strSnapshopDir, string strExpAviDir, string strExpJpgDir)
    {
      // Equal values pass this check; for example lowest 30 and highest 20 fail here, while 40 and
      // 40 pass.
      if (lowestCpuRate > highestCpuRate)
      {
        throw new System.ArgumentException("'highestCpuRate' must be greater than 'lowestCpuRate'");
      }
      // Second range check: for example lowest -1 or highest 101 throws here. Together with the
      // first check this gives 0 <= lowest <= highest <= 100.
      if (lowestCpuRate < 0 || highestCpuRate > 100)
      {
        throw new System.ArgumentException("Scope Error in 'SaveSystemSetData' function.");
      }

      // Numbers and flags go straight into the SQL text; bool.ToString() inserts True or False.
      // Only the three directory strings are passed as parameters.
      string sqlStr = "Update SYS_SETTINGS Set DATE_FORMAT = " + dateFormat.ToString() + ",";
      sqlStr += " TIME_FORMAT =" + timeFormat.ToString() + ",";
      sqlStr += " REC_DISP =" + dispRec.ToString() + ",";
      sqlStr += " PROPORTION=" + proportion.ToString() + ",";
      sqlStr += " HIGHEST_CPU = " + highestCpuRate.ToString() + ",";
      sqlStr += " LOWEST_CPU =" + lowestCpuRate.ToString() + ",";
      sqlStr += " DIS_TOP_IN_FS = " + displayTopInFullScreen.ToString() + ",";
      sqlStr += " DIS_BO_IN_FS = " + displayBottomInFullScreen.ToString() + ",";
      // OLE DB placeholders are positional, so the three AddWithValue calls below must stay in the
      // same order as these question marks; the names given to them are not used for matching.
      sqlStr += " SNAPSHOP_DIR=?,";
      sqlStr += " EXP_AVI_DIR=?,";
      sqlStr += " EXP_JPG_DIR=? ";
      sqlStr += " Where Index =1;";

      OleDbCommand cmd = new OleDbCommand(sqlStr, conn);
      // A null directory is stored as an empty string, but the cache below keeps the null that was
      // passed in, so the cache and the database can differ until the next load.
      cmd.Parameters.AddWithValue("@SNAPSHOP_DIR", strSnapshopDir ?? "");
      cmd.Parameters.AddWithValue("@EXP_AVI_DIR", strExpAviDir ?? "");
      cmd.Parameters.AddWithValue("@EXP_JPG_DIR", strExpJpgDir ?? "");
      try
      {
        // Opening, executing and closing happen in one step; the cached fields below are assigned
        // only if none of these throws.
        conn.Open();
        cmd.ExecuteNonQuery();
        conn.Close();

        //After updating database (not getting Exception), update these data...
        m_DateFormatType = (short)dateFormat;
        // The int codes are narrowed to short for the cache, matching the short type used when
        // DATE_FORMAT and TIME_FORMAT are loaded.
        m_TimeFormatType = (short)timeFormat;
        m_DispRecState = dispRec;
        m_Proportion = proportion;
        m_HighestCpu = highestCpuRate;
        m_LowestCpu = lowestCpuRate;

        m_DisplayTopInFullScreen = displayTopInFullScreen;
        m_DisplayBottomInFullScreen = displayBottomInFullScreen;
        m_SnapshopDir = strSnapshopDir;
        m_ExpAviDir = strExpAviDir;
        m_ExpJpgDir = strExpJpgDir;
      }
      catch (OleDbException exc)
      {
        // Closes the shared connection on failure, so later calls can open it again, then rethrows
        // with the provider message prefixed.
        if (conn != null && (conn.State != ConnectionState.Closed))
        {
          conn.Close();
        }
        // Callers get a plain Exception rather than an OleDbException, so catching OleDbException
        // above this method will not see database errors.
        throw new Exception("Database Error:" + exc.Message);
      }
    }

    /// <summary>
    /// Saves the popup settings to row 1. There is no range check, and the cache is updated only
    /// after the update succeeds.
    /// </summary>
    public static void SaveSystemSetData(short maxPopup, short popPeriod, bool pop_mw_ma, bool pop_mw_sa, bool pop_mw_df, bool pop_pv_ma, bool pop_pv_sa, bool pop_pv_df, bool pop_sf_ma, bool pop_sf_sa, bool pop_sf_df)
    {
      // Every value here is numeric or boolean, so the statement has no placeholders and no
      // parameters are added.
      string sqlStr = "Update SYS_SETTINGS Set MAX_POP = " + maxPopup.ToString() + ",";
      sqlStr += " POP_PERIOD = " + popPeriod.ToString() + ",";
      sqlStr += " POP_MW_MA = " + pop_mw_ma.ToString() + ",";
      sqlStr += " POP_MW_SA = " + pop_mw_sa.ToString() + ",";
      sqlStr += " POP_MW_DF = " + pop_mw_df.ToString() + ",";
      sqlStr += " POP_PV_MA = " + pop_pv_ma.ToString() + ",";
      sqlStr += " POP_PV_SA = " + pop_pv_sa.ToString() + ",";
      sqlStr += " POP_PV_DF = " + pop_pv_df.ToString() + ",";
      sqlStr += " POP_SF_MA = " + pop_sf_ma.ToString() + ",";
      sqlStr += " POP_SF_SA = " + pop_sf_sa.ToString() + ",";
      sqlStr += " POP_SF_DF = " + pop_sf_df.ToString() + " ";
      sqlStr += " Where Index =1;";

      OleDbCommand cmd = new OleDbCommand(sqlStr, conn);
      try
      {
        conn.Open();
        cmd.ExecuteNonQuery();
        conn.Close();

        //After updating database (not getting Exception), update these data...
        m_MaxPopup = maxPopup;
        m_PopPeriod = popPeriod;
        m_POP_MW_MA = pop_mw_ma;
        m_POP_MW_SA = pop_mw_sa;
        m_POP_MW_DF = pop_mw_df;
        m_POP_PV_MA = pop_pv_ma;
        m_POP_PV_SA = pop_pv_sa;
        m_POP_PV_DF = pop_pv_df;
        m_POP_SF_MA = pop_sf_ma;
        m_POP_SF_SA = pop_sf_sa;
        m_POP_SF_DF = pop_sf_df;
      }
      catch (OleDbException exc)
      {
        if (conn != null && (conn.State != ConnectionState.Closed))
        {
          conn.Close();
        }
        throw new Exception("Database Error:" + exc.Message);
      }
    }

    /// <summary>
    /// Saves the event e-mail settings to row 1; the four strings are parameters, and the count and
    /// flag are written as text.
    /// </summary>
    public static void SaveSystemSetData(string smtp_server, string email_addr, int email_att_file, bool smtp_req_auth, string smtp_user, string smtp_pwd)
    {
      // Placeholder order is SMTP_SERVER, EMAIL_ADDR, SMTP_USER, SMTP_PWD; the AddWithValue calls
      // below follow that order, and any reordering must change both together.
      string sqlStr = "Update SYS_SETTINGS Set SMTP_SERVER = ?,";
      sqlStr += " EMAIL_ADDR = ?,";
      // The attachment count and auth flag sit between placeholders, but they do not take a
      // parameter slot because they are written as text.
      sqlStr += " EMAIL_ATT_FILE = " + email_att_file.ToString() + ", ";
      sqlStr += " SMTP_REQ_AUTH = " + smtp_req_auth.ToString() + ", ";
      sqlStr += " SMTP_USER = ?, ";
      sqlStr += " SMTP_PWD = ? ";
      sqlStr += " Where Index =1;";

      OleDbCommand cmd = new OleDbCommand(sqlStr, conn);
      // Null strings become empty in the database, while the cache keeps the nulls passed in.
      cmd.Parameters.AddWithValue("@SMTP_SERVER", smtp_server ?? "");
      cmd.Parameters.AddWithValue("@EMAIL_ADDR", email_addr ?? "");
      cmd.Parameters.AddWithValue("@SMTP_USER", smtp_user ?? "");
      cmd.Parameters.AddWithValue("@SMTP_PWD", smtp_pwd ?? "");
      try
      {
        conn.Open();
        cmd.ExecuteNonQuery();
        conn.Close();

        //After updating database (not getting Exception), update these data...
        m_SMTP_SERVER = smtp_server;
        m_EMAIL_ADDR = email_addr;
        m_EMAIL_ATT_FILE = email_att_file;
        m_SMTP_REQ_AUTH = smtp_req_auth;
        m_SMTP_USER = smtp_user;
        m_SMTP_PWD = smtp_pwd;
      }
      catch (OleDbException exc)
      {
        if (conn != null && (conn.State != ConnectionState.Closed))
        {
          conn.Close();
        }
        throw new Exception("Database Error:" + exc.Message);
      }
    }

    /// <summary>
    /// Saves the recording settings to row 1; only the path goes through a parameter.
    /// </summary>
    public static void SaveSystemSetData(string strRecPath, int safeSpace, bool bRecOverwrite, short alarmRecordBefore)
    {
      string sqlStr = "Update SYS_SETTINGS Set REC_PATH =?,";
      sqlStr += " REC_SAFE_HD_SPACE =" + safeSpace.ToString() + ",";
      sqlStr += " REC_OVERWRITE = " + bRecOverwrite.ToString() + ",";
      sqlStr += " ALARM_RECORD_BEFORE = " + alarmRecordBefore.ToString() + " ";
      sqlStr += " Where Index =1;";

      OleDbCommand cmd = new OleDbCommand(sqlStr, conn);
      // This single parameter fills the only placeholder, REC_PATH; a null path is written as an
      // empty string but cached as null.
      cmd.Parameters.AddWithValue("@REC_PATH", strRecPath ?? "");
      try
      {
        conn.Open();
        cmd.ExecuteNonQuery();
        conn.Close();

        //After updating database (not getting Exception), update these data...
        m_RecPath = strRecPath;
        m_RecSafeSpace = safeSpace;
        m_RecOverWrite = bRecOverwrite;
        m_AlarmRecordBefer = alarmRecordBefore;
      }
      catch (OleDbException exc)
      {
        if (conn != null && (conn.State != ConnectionState.Closed))
        {
          conn.Close();
        }
        throw new Exception("Database Error:" + exc.Message);
      }
    }

    /// <summary>
    /// Saves the default schedule to row 1. Day, hour and minute values are not range-checked, and
    /// the cache is updated only after the update succeeds.
    /// </summary>
    public static void SaveSystemSetData(short scheduleSelMode, short scheduleBeginDay, short scheduleBeginHour, 
      short scheduleBeginMinute, short scheduleEndDay, short scheduleEndHour, short scheduleEndMinute)
    {
      string sqlStr = "Update SYS_SETTINGS Set SCH_SEL_MODE = " + scheduleSelMode.ToString() + ","; 
      sqlStr += " SCH_BEGIN_DAY = " + scheduleBeginDay.ToString() + ",";
      sqlStr += " SCH_BEGIN_HOUR = " + scheduleBeginHour.ToString() + ",";
      sqlStr += " SCH_BEGIN_MINUTE = " + scheduleBeginMinute.ToString() + ",";
      sqlStr += " SCH_END_DAY = " + scheduleEndDay.ToString() + ",";
      sqlStr += " SCH_END_HOUR = " + scheduleEndHour.ToString() + ",";
      sqlStr += " SCH_END_MINUTE = " + scheduleEndMinute.ToString() + " ";
      sqlStr += " Where Index =1;";
      OleDbCommand cmd = new OleDbCommand(sqlStr, conn);
      try
      {
        conn.Open();
        cmd.ExecuteNonQuery();
        conn.Close();

        //After updating database (not getting Exception), update these data...
        m_ScheduleSelMode = scheduleSelMode;
        m_ScheduleBeginDay = scheduleBeginDay;
        m_ScheduleBeginHour = scheduleBeginHour;
        m_ScheduleBeginMinute = scheduleBeginMinute;
        m_ScheduleEndDay = scheduleEndDay;
        m_ScheduleEndHour = scheduleEndHour;
        m_ScheduleEndMinute = scheduleEndMinute;
      }
      catch (OleDbException exc)
      {
        if (conn != null && (conn.State != ConnectionState.Closed))
        {
          conn.Close();
        }
        throw new Exception("Database Error:" + exc.Message);
      }
    }

    #endregion

    /// <summary>
    /// The getter reads the shared connection, so it throws NullReferenceException before
    /// InitStaticData or a set has created one.
    /// </summary>
    public static string DbConnectString
    {
      get
      {
        return conn.ConnectionString;
      }
      // Replaces the shared connection without reloading anything; the cached settings still
      // reflect the earlier database until InitStaticData runs again.
      set
      {
        conn = new OleDbConnection(value);
      }
    }

    /// <summary>
    /// Created by InitStaticData; null before then.
    /// </summary>
    public static AppConfigSettings ConfigSettings
    {
      get
      {
        return appSet;
      }
    }

    public static CustomINISettings INISettings
    {
      get
      {
        return iniSet;
      }
    }

    #region Load/Save Data From/To DB functions...
    /// <summary>
    /// Builds the proxy from SYS_SETTINGS row 1 and adds PROXY_EXCEPTIONS as its bypass list.
    /// Returns null when there is no row or DEFINE_PROXY is false.
    /// </summary>
    private static WebProxy LoadWebProxyFromDB()
    {
      WebProxy wp = null;
      try
      {
        string sqlStr = "Select DEFINE_PROXY,PROXY_SERVER,PROXY_PORT,PROXY_USE_DEF_CREDENTIALS,PROXY_ID,PROXY_PWD,PROXY_DOMAIN from SYS_SETTINGS where Index = 1";
        OleDbCommand cmd = new OleDbCommand(sqlStr, conn);
        // The exception list is not filtered by row; every ADDRESS in the table becomes a bypass
        // entry.
        string sqlStr2 = "Select ADDRESS FROM PROXY_EXCEPTIONS";
        OleDbCommand cmd2 = new OleDbCommand(sqlStr2, conn);

        // The connection is opened by hand, not with CloseConnection, because the second reader
        // runs on it after the first one is closed.
        conn.Open();
        OleDbDataReader dr = cmd.ExecuteReader();
        // The && short-circuits, so the DEFINE_PROXY column is read only when a row exists.
        if (dr.Read() && (bool)dr["DEFINE_PROXY"] == true)
        {
          // Any exception while building the proxy is swallowed. If the constructor throws, wp
          // stays null and no proxy is returned; if a later line throws, wp is kept with whatever
          // settings it had reached.
          try
          {
            // The unboxing casts need PROXY_PORT stored as a 32-bit integer and
            // PROXY_USE_DEF_CREDENTIALS as a boolean; any other type throws and goes to the catch
            // below.
            wp = new WebProxy(dr["PROXY_SERVER"].ToString(), (int)dr["PROXY_PORT"]);
            if ((bool)dr["PROXY_USE_DEF_CREDENTIALS"] == true)
            {
              wp.UseDefaultCredentials = true;
            }
            else
            {
              // A blank or whitespace-only domain picks the two-argument NetworkCredential, so no
              // domain is set.
              if (dr["PROXY_DOMAIN"].ToString().Trim() != "")
              {
                wp.Credentials = new NetworkCredential(dr["PROXY_ID"].ToString(), dr["PROXY_PWD"].ToString(), dr["PROXY_DOMAIN"].ToString());
              }
              else
              {
                wp.Credentials = new NetworkCredential(dr["PROXY_ID"].ToString(), dr["PROXY_PWD"].ToString());
              }
            }
          }
          catch (Exception)
          {
            // do nothing...
          }
        }
        // The first reader is closed before cmd2 runs, so the connection carries one open reader
        // at a time.
        dr.Close();
        // Exceptions are read only when a proxy was built, so the PROXY_EXCEPTIONS rows are
        // ignored while DEFINE_PROXY is false.
        if (wp != null)
        {
          // Load Proxy Exceptions
          OleDbDataReader dr2 = cmd2.ExecuteReader();
          ArrayList al = new ArrayList();
          while (dr2.Read())
          {
            al.Add(dr2["ADDRESS"].ToString());
          }
          dr2.Close();
          // An empty table leaves the proxy's default bypass list unchanged instead of assigning
          // an empty array.
          string[] bypassList = (string[])al.ToArray(typeof(string));
          if (bypassList.Length > 0)
          {
            wp.BypassList = bypassList;
          }
        }
        // Reached only on success; the catch below closes the connection if an OleDbException
        // stopped the method earlier.
        conn.Close();
      }
      catch (OleDbException exc)
      {
        if (conn != null && (conn.State != ConnectionState.Closed))
        {
          conn.Close();
        }
        throw new Exception("Database Error:" + exc.Message);
      }
      return wp;
    }

    /// <summary>
    /// Writes the proxy into SYS_SETTINGS row 1, then replaces the whole PROXY_EXCEPTIONS table
    /// with the proxy's bypass list.
    /// </summary>
    private static void SaveWebProxyToDB(WebProxy wp)
    {
      string strUseProxy,strProxyServer,strProxyPort,strUseCredentials;
      string strUserId = "";
      string strUserPwd = "";
      string strUserDomain = "";
      // A null proxy is stored as DEFINE_PROXY false, empty server, port 0 and default credentials
      // true, with empty id, password and domain.
      if (wp == null)
      {
        strUseProxy = "false";
        strProxyServer = "";
        strProxyPort = "0";
        strUseCredentials = "true";
      }
      else
      {
        strUseProxy = "true";
        // Only the host and port of Address are stored, so the scheme and path are lost;
        // LoadWebProxyFromDB rebuilds the proxy from host and port alone.
        strProxyServer = wp.Address.Host;
        strProxyPort = wp.Address.Port.ToString();
        strUseCredentials = wp.UseDefaultCredentials.ToString();
        // Explicit credentials are saved only when default credentials are off. The cast needs
        // Credentials to be a NetworkCredential; a null one leaves the three strings empty.
        if (wp.UseDefaultCredentials == false)
        {
          NetworkCredential credential = (NetworkCredential)wp.Credentials;
          if (credential != null)
          {
            strUserId = credential.UserName;
            strUserPwd = credential.Password;
            strUserDomain = credential.Domain;
          }
        }
      }
      // Positional placeholders run PROXY_SERVER, PROXY_ID, PROXY_PWD, PROXY_DOMAIN, which is the
      // order the parameters are added below.
      string sqlStr = "Update SYS_SETTINGS Set DEFINE_PROXY=" + strUseProxy + "";
      sqlStr += ",PROXY_SERVER=?";
      sqlStr += ",PROXY_PORT=" + strProxyPort;
      sqlStr += ",PROXY_USE_DEF_CREDENTIALS=" + strUseCredentials + "";
      sqlStr += ",PROXY_ID=?";
      sqlStr += ",PROXY_PWD=?";
      sqlStr += ",PROXY_DOMAIN=?";
      sqlStr += " where Index = 1;";

      // No WHERE clause: every existing exception row is deleted before the current bypass list is
      // inserted.
      string sqlStr2 = "Delete from PROXY_EXCEPTIONS ";
      // A null proxy leaves this null, so the table is emptied and nothing is inserted.
      string[] bypassList = null;
      if (wp != null)
      {
        bypassList = wp.BypassList;
      }
      OleDbCommand cmd = new OleDbCommand(sqlStr, conn);
      cmd.Parameters.AddWithValue("@PROXY_SERVER", strProxyServer ?? "");
      cmd.Parameters.AddWithValue("@PROXY_ID", strUserId ?? "");
      cmd.Parameters.AddWithValue("@PROXY_PWD", strUserPwd ?? "");
      cmd.Parameters.AddWithValue("@PROXY_DOMAIN", strUserDomain ?? "");
      OleDbCommand cmd2 = new OleDbCommand(sqlStr2, conn);
      OleDbCommand[] cmdArray = null;
      // One insert command is built per bypass entry before the connection opens, so the open
      // connection is used only for running them.
      if (bypassList != null)
      {
        cmdArray = new OleDbCommand[bypassList.Length];
        for (int i = 0; i <= bypassList.Length - 1; i++)
        {
          cmdArray[i] = new OleDbCommand("Insert into PROXY_EXCEPTIONS (ADDRESS) Values (?);", conn);
          // Char with size 100 sets the parameter length; an entry longer than that is not checked
          // here.
          cmdArray[i].Parameters.Add("@ADDRESS", OleDbType.Char, 100, "ADDRESS");
          cmdArray[i].Parameters["@ADDRESS"].Value = bypassList[i];
        }
      }

      try
      {
        // The update, the delete and the inserts run in this order on one open connection. An
        // OleDbException at any step stops the rest, and the steps that already ran stay applied.
        conn.Open();
        cmd.ExecuteNonQuery();
        cmd2.ExecuteNonQuery();
        if (cmdArray != null)
        {
          for (int j = 0; j <= cmdArray.Length - 1; j++)
          {
            cmdArray[j].ExecuteNonQuery();
          }
        }
        conn.Close();
      }
      catch (OleDbException exc)
      {
        if (conn != null && (conn.State != ConnectionState.Closed))
        {
          conn.Close();
        }
        throw new Exception("Database Error:" + exc.Message);
      }
    }

    #region Display Mode
    /// <summary>
    /// Loads the current user's channel display mode from USER_SET. If the user has no row, the
    /// cached value is left as it was, which is 0 on first load.
    /// </summary>
    private static void LoadDisplayModeFromDB()
    {
      try
      {
        string str = "Select CH_DSP_MODE from USER_SET where USER_ID = ?;";
        OleDbCommand com = new OleDbCommand(str, conn);
        com.Parameters.AddWithValue("@USER_ID", strCurUSER_ID ?? "");
        conn.Open();
        // CloseConnection makes dr.Close() also close the shared connection, so no explicit
        // conn.Close() is needed on success.
        OleDbDataReader dr = com.ExecuteReader(CommandBehavior.CloseConnection);
        // Only the first matching row is used if USER_SET has more than one for the user.
        if (dr.Read())
        {
          m_ChannelDisplayMode = (int)dr["CH_DSP_MODE"];
        }
        dr.Close();
      }
      catch (OleDbException exc)
      {
        if (conn != null && (conn.State != ConnectionState.Closed))
        {
          conn.Close();
        }
        throw new Exception("Database Error:" + exc.Message);
      }
    }
    /// <summary>
    /// Updates only the current user's row; if that row does not exist, nothing is written and no
    /// error is raised.
    /// </summary>
    private static void SaveDisplayModeToDB(int displayMode)
    {
      string sqlStr = "Update USER_SET Set CH_DSP_MODE=" + displayMode.ToString() + "";
      sqlStr += " Where USER_ID = ?;";

      OleDbCommand cmd = new OleDbCommand(sqlStr, conn);
      cmd.Parameters.AddWithValue("@USER_ID", strCurUSER_ID ?? "");
      try
      {
        conn.Open();
        cmd.ExecuteNonQuery();
        conn.Close();
      }
      catch (OleDbException exc)
      {
        if (conn != null && (conn.State != ConnectionState.Closed))
        {
          conn.Close();
        }
        throw new Exception("Database Error:" + exc.Message);
      }
    }
    #endregion

    #region Div Mode
    /// <summary>
    /// Reads the user's DIVISION_CODE, a letter (D for plain, S for sequence) and a number, and
    /// splits it into a mode and a sequence flag.
    /// </summary>
    private static void LoadDivModeFromDB()
    {
      try
      {
        string str = "Select DIVISION_CODE from USER_SET where USER_ID = ?;";
        OleDbCommand com = new OleDbCommand(str, conn);
        com.Parameters.AddWithValue("@USER_ID", strCurUSER_ID ?? "");
        // Defaults are set before the query, so a missing row or an unknown code, including any
        // sequence code other than S1, S4, S6 or S8, loads as Division_16 without sequence.
        m_LastDivisionModeOfUser = DivisionMode.Division_16;
        m_IsSequenceDivisionMode = false;
        conn.Open();
        OleDbDataReader dr = com.ExecuteReader(CommandBehavior.CloseConnection);
        if (dr.Read())
        {
          // Trim allows for padded fixed-width text; the match is exact and case-sensitive, so for
          // example d4 falls through to the default.
          switch (dr["DIVISION_CODE"].ToString().Trim())
          {
            case "D1":
              m_LastDivisionModeOfUser = DivisionMode.Division_1;
              break;
            case "D4":
              m_LastDivisionModeOfUser = DivisionMode.Division_4;
              break;
            case "D6":
              m_LastDivisionModeOfUser = DivisionMode.Division_6;
              break;
            case "D8":
              m_LastDivisionModeOfUser = DivisionMode.Division_8;
              break;
            case "D9":
              m_LastDivisionModeOfUser = DivisionMode.Division_9;
              break;
            case "D10":
              m_LastDivisionModeOfUser = DivisionMode.Division_10;
              break;
            case "D13":
              m_LastDivisionModeOfUser = DivisionMode.Division_13;
              break;
            case "D16":
              m_LastDivisionModeOfUser = DivisionMode.Division_16;
              break;
            // For example S4 gives Division_4 with the sequence flag set, while D4 gives the same
            // mode with the flag cleared.
            case "S1":
              m_LastDivisionModeOfUser = DivisionMode.Division_1;
              m_IsSequenceDivisionMode = true;
              break;
            case "S4":
              m_LastDivisionModeOfUser = DivisionMode.Division_4;
              m_IsSequenceDivisionMode = true;
              break;
            case "S6":
              m_LastDivisionModeOfUser = DivisionMode.Division_6;
              m_IsSequenceDivisionMode = true;
              break;
            case "S8":
              m_LastDivisionModeOfUser = DivisionMode.Division_8;
              m_IsSequenceDivisionMode = true;
              break;
          }
        }
        dr.Close();
      }
      catch (OleDbException exc)
      {
        if (conn != null && (conn.State != ConnectionState.Closed))
        {
          conn.Close();
        }
        throw new Exception("Database Error:" + exc.Message);
      }
    }

    /// <summary>
    /// Writes the code that LoadDivModeFromDB parses: D or S followed by the enum's integer value.
    /// </summary>
    private static void SaveDivModeToDB(DivisionMode divMode, bool isSequence)
    {
      string strDivCode = "D";
      if (isSequence == true)
      {
        strDivCode = "S";
      }
      // The saved number is the enum's integer value, so it loads back as the same mode only when
      // that value equals the number in one of the load cases.
      string sqlStr = "Update USER_SET Set DIVISION_CODE='" + strDivCode + ((int)divMode).ToString() + "'"; 
      sqlStr += " Where USER_ID = ?;";
      OleDbCommand cmd = new OleDbCommand(sqlStr, conn);
      cmd.Parameters.AddWithValue("@USER_ID", strCurUSER_ID ?? "");
      try
      {
        conn.Open();
        cmd.ExecuteNonQuery();
        conn.Close();
      }
      catch (OleDbException exc)
      {
        if (conn != null && (conn.State != ConnectionState.Closed))
        {
          conn.Close();
        }
        throw new Exception("Database Error:" + exc.Message);
      }
    }
    #endregion

    #region Panel Location
    /// <summary>
    /// Reads the user's panel side; the cached value stays as it was when the user has no row.
    /// </summary>
    private static void LoadPanelLocationFromDB()
    {
      try
      {
        string str = "Select PLAY_PANEL_LOCATION from USER_SET where USER_ID = ?;";
        OleDbCommand com = new OleDbCommand(str, conn);
        com.Parameters.AddWithValue("@USER_ID", strCurUSER_ID ?? "");
        conn.Open();
        OleDbDataReader dr = com.ExecuteReader(CommandBehavior.CloseConnection);
        if (dr.Read())
        {
          // The unboxing needs the column stored as a 16-bit integer. Numbers other than 0 and 1
          // still cast, giving a PlayPanelLocation value with no named member.
          m_PlayPanelLocation = (PlayPanelLocation)((short)dr["PLAY_PANEL_LOCATION"]);
        }
        dr.Close();
      }
      catch (OleDbException exc)
      {
        if (conn != null && (conn.State != ConnectionState.Closed))
        {
          conn.Close();
        }
        throw new Exception("Database Error:" + exc.Message);
      }
    }

    /// <summary>
    /// Stores the enum as its integer, Right as 0 and Left as 1, for the current user's row only.
    /// </summary>
    private static void SavePanelLocationToDB(PlayPanelLocation panelLocation)
    {
      string sqlStr = "Update USER_SET Set PLAY_PANEL_LOCATION=" + ((int)panelLocation).ToString() + " ";
      sqlStr += " Where USER_ID = ?;";
      OleDbCommand cmd = new OleDbCommand(sqlStr, conn);
      cmd.Parameters.AddWithValue("@USER_ID", strCurUSER_ID ?? "");
      try
      {
        conn.Open();
        cmd.ExecuteNonQuery();
        conn.Close();
      }
      catch (OleDbException exc)
      {
        if (conn != null && (conn.State != ConnectionState.Closed))
        {
          conn.Close();
        }
        throw new Exception("Database Error:" + exc.Message);
      }
    }
    #endregion

    /// <summary>
    /// Fills every system-setting cache from SYS_SETTINGS row 1 in one read. If the row is missing,
    /// all the fields keep their current values.
    /// </summary>
    private static void LoadSystemSetFromDB()
    {
      try
      {
        // Select * also returns the proxy columns; they are ignored here because
        // LoadWebProxyFromDB reads them separately.
        string str = "Select * from SYS_SETTINGS where Index = 1;";
        OleDbCommand com = new OleDbCommand(str, conn);
        conn.Open();
        OleDbDataReader dr = com.ExecuteReader(CommandBehavior.CloseConnection);
        // Each unboxing cast needs the exact column type (short, int, bool or string). A DBNull or
        // a different type throws InvalidCastException, which this catch does not handle, leaving
        // later fields unloaded.
        if (dr.Read())
        {
          // Assignment stops at the first failing cast, so a bad column leaves only the fields
          // before it updated.
          m_DateFormatType = (short)dr["DATE_FORMAT"];
          m_TimeFormatType = (short)dr["TIME_FORMAT"];
          m_DispRecState = (bool)dr["REC_DISP"];
          m_Proportion = (bool)dr["PROPORTION"];
          m_HighestCpu = (int)dr["HIGHEST_CPU"];
          m_LowestCpu = (int)dr["LOWEST_CPU"];

          m_DisplayTopInFullScreen = (bool)dr["DIS_TOP_IN_FS"];
          m_DisplayBottomInFullScreen = (bool)dr["DIS_BO_IN_FS"];
          m_SnapshopDir = (string)dr["SNAPSHOP_DIR"];
          m_ExpAviDir = (string)dr["EXP_AVI_DIR"];
          m_ExpJpgDir = (string)dr["EXP_JPG_DIR"];

          m_RecPath = (string)dr["REC_PATH"];
          m_RecSafeSpace = (int)dr["REC_SAFE_HD_SPACE"];
          m_RecOverWrite = (bool)dr["REC_OVERWRITE"];
          m_AlarmRecordBefer = (short)dr["ALARM_RECORD_BEFORE"];

          m_ScheduleSelMode = (short)dr["SCH_SEL_MODE"];
          m_ScheduleBeginDay = (short)dr["SCH_BEGIN_DAY"];
          m_ScheduleBeginHour = (short)dr["SCH_BEGIN_HOUR"];
          m_ScheduleBeginMinute = (short)dr["SCH_BEGIN_MINUTE"];
          m_ScheduleEndDay = (short)dr["SCH_END_DAY"];
          m_ScheduleEndHour = (short)dr["SCH_END_HOUR"];
          m_ScheduleEndMinute = (short)dr["SCH_END_MINUTE"];

          m_MaxPopup = (short)dr["MAX_POP"];
          m_PopPeriod = (short)dr["POP_PERIOD"];

          m_POP_MW_MA = (bool)dr["POP_MW_MA"];
          m_POP_MW_SA = (bool)dr["POP_MW_SA"];
          m_POP_MW_DF = (bool)dr["POP_MW_DF"];
          m_POP_PV_MA = (bool)dr["POP_PV_MA"];
          m_POP_PV_SA = (bool)dr["POP_PV_SA"];
          m_POP_PV_DF = (bool)dr["POP_PV_DF"];
          m_POP_SF_MA = (bool)dr["POP_SF_MA"];
          m_POP_SF_SA = (bool)dr["POP_SF_SA"];
          m_POP_SF_DF = (bool)dr["POP_SF_DF"];

          m_SMTP_SERVER = (string)dr["SMTP_SERVER"];
          m_EMAIL_ADDR = (string)dr["EMAIL_ADDR"];
          m_EMAIL_ATT_FILE = (int)dr["EMAIL_ATT_FILE"];
          m_SMTP_REQ_AUTH = (bool)dr["SMTP_REQ_AUTH"];
          m_SMTP_USER = (string)dr["SMTP_USER"];
          m_SMTP_PWD = (string)dr["SMTP_PWD"];
        }
        dr.Close();
      }
      catch (OleDbException exc)
      {
        if (conn != null && (conn.State != ConnectionState.Closed))
        {
          conn.Close();
        }
        throw new Exception("Database Error:" + exc.Message);
      }
    }
    #endregion

    #region Language Settings...
    /// <summary>
    /// Returns the culture named in the first line of Language.txt, or the thread's current UI
    /// culture when the file is absent, empty or unreadable. It does not change the thread's
    /// culture.
    /// </summary>
    public static CultureInfo GetUserCultureInfo()
    {
      // Taken first so that it serves as the fallback on every failure path.
      CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentUICulture;
      try
      {
        if (System.IO.File.Exists(LNG_FILE_NAME))
        {
          string strCultureName = "";
          using (StreamReader sr = new StreamReader(LNG_FILE_NAME))
          {
            // ReadLine returns null for an empty file. That null passes the check below, and new
            // CultureInfo(null) throws, so the catch returns the fallback culture.
            strCultureName = sr.ReadLine();
          }
          // An empty first line, which SetUserCultureName writes for the invariant culture, keeps
          // the current UI culture.
          if (strCultureName != "")
          {
            ci = new CultureInfo(strCultureName);
          }
        }
      }
      catch (Exception)
      {
        // An unknown culture name or a file error ends up here and returns the fallback instead of
        // propagating.
        return ci;
      }
      return ci;
    }

    /// <summary>
    /// Saves the culture name to Language.txt, replacing the file's contents, and then applies it
    /// to the current thread's UI culture.
    /// </summary>
    public static void SetUserCultureName(CultureInfo ci)
    {
      StreamWriter sw = null;
      try
      {
        // Both branches give a writer that starts from an empty file; StreamWriter with append
        // false truncates an existing file.
        if (System.IO.File.Exists(LNG_FILE_NAME))
        {
          sw = new StreamWriter(LNG_FILE_NAME, false);
        }
        else
        {
          sw = System.IO.File.CreateText(LNG_FILE_NAME);
        }
        // The name is written before the culture is switched, so a failed write leaves the
        // thread's culture unchanged and the error is swallowed.
        sw.WriteLine(ci.Name);
        // Only the calling thread's UI culture changes; other threads keep their own.
        System.Threading.Thread.CurrentThread.CurrentUICulture = ci;
      }
      catch (Exception)
      {
        // do nothing
      }
      finally 
      {
        // The writer is closed in finally so the file is flushed and released on both success and
        // failure.
        if (sw != null) 
        {
          sw.Close();
          sw =null;
        }
      }
    }
    #endregion
  }
}
