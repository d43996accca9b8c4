/*
 * Loads the surveillance settings tables from an OLE DB database into one shared dsSetting, builds
 * a LocalDevice for each configured channel, keeps it in DevicesProxy.LiveDevices, and writes
 * edited settings back. The single instance is built on the first GetInstance call: its
 * constructor creates the connection, fills the dataset, and only then builds and connects the
 * devices from those tables. Callers edit the rows returned by GetDataSet and then call
 * SaveDevices. SaveDevices pushes the changes through the per-table adapters and copies the saved
 * values onto the DeviceInfo of each live device. CreateNewLoacalDevice, DeleteLocalDevice and
 * DestoryLocalDevices change the live registry only and never touch the database.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace IPSurveillance.Devices
{
	/// <summary>
	/// DeviceManager 的摘要描述。
	/// </summary>
	public class DeviceManager
	{
		private DeviceManager()
		{
			// The connection must exist before FillDataSet, because every adapter and the
			// RowUpdated identity query share it.
			conn = new OleDbConnection( Utils.StaticData.DbConnectString );
			// FillDataSet has to run before InitLocalDevices, which reads DEVICE_GROUP,
			// WORK_DEVICE and SCHEDULER from ds.
			FillDataSet();
			InitLocalDevices();
		}

		/// <summary>
		/// 取得DeviceManager實體。
		/// </summary>
		/// <returns></returns>
		public static DeviceManager GetInstance()
		{
			// The first call does all the database loading and opens every device connection, so
			// it can take a while; later calls return the same object.
			if ( mInstance==null )
				mInstance = new DeviceManager();
			return mInstance;
		}

		/// <summary>
		/// 取得DataSet。
		/// </summary>
		/// <returns></returns>
		public dsSetting GetDataSet()
		{
			// This is the live dataset itself, so row edits made through it are what SaveDevices
			// later writes.
			return ds;
		}

		/// <summary>
		/// 依參數增加一台LocalDevice。
		/// </summary>
		/// <param name="di"></param>
		/// <param name="bConnect"></param>
		/// <returns></returns>
		public DevicesProxy.LocalDevice CreateNewLoacalDevice( DeviceInfo di, bool bConnect )
		{
			// The device is registered under di.ChannelID; when bConnect is false it is registered
			// but left unconnected.
			DevicesProxy.LocalDevice ld = new global::IPSurveillance.Devices.DevicesProxy.LocalDevice( di );
			DevicesProxy.LiveDevices.Add( di.ChannelID, ld );
			if ( bConnect )
				ld.Connect();
			return ld;
		}
		/// <summary>
		/// 依通路編號刪除一台LocalDevice。
		/// </summary>
		/// <param name="channelID"></param>
		public void DeleteLocalDevice( int channelID )
		{
			// Only the registry entry keyed by the channel number is removed; the database rows
			// are left for the caller to change.
			DevicesProxy.LiveDevices.Remove( channelID );
		}

		/// <summary>
		/// 自資料庫中讀取資料並初始化LocalDevices。
		/// </summary>
		private void InitLocalDevices()
		{			
			DataRow[] RowAry;
			// Groups are visited in GROUP_SORT order and devices in CH_SORT order within each
			// group, so devices are created and connected in display order. A WORK_DEVICE row
			// whose GROUP_NAME matches no group row is never loaded.
			RowAry = ds.DEVICE_GROUP.Select( "", "GROUP_SORT" );
			for ( int i=0; i<=RowAry.Length-1; i++ )
			{
				DataRow row = RowAry[i];
				//抓取此一分組中的所有設備資料；在分組編號異動後，要抓取完各組設備，然後集中處理後續的初始化工作。
				DataRow[] sec_RowAry = ds.WORK_DEVICE.Select( "GROUP_NAME='"+ row["GROUP_NAME"].ToString().Replace( "'", "''" ) +"'", "CH_SORT" );
				for ( int j=0; j<=sec_RowAry.Length-1; j++ )
				{
					DataRow sec_row = sec_RowAry[j];
					// These direct casts require each column to be non-null and of exactly the
					// stored type (int, short, bool). A DBNull or a mismatched type throws
					// InvalidCastException, and that ends the constructor.
					int channel_id = (int)sec_row["CHANNEL_ID"];
					string groupName = row["GROUP_NAME"].ToString();
					int groupSort = (int)row["GROUP_SORT"];
					int channelSort = (int)sec_row["CH_SORT"];
					string logonIp = sec_row["IP_ADDR"].ToString();
					short logonPort = (short)sec_row["PORT"]; 
					string logonAdminPassword = sec_row["ADMIN_PWD"].ToString(); 
					string devTitle = sec_row["DEVICE_TITLE"].ToString(); 
					bool motionBuzzer = (bool)sec_row["MOTION_BUZZER"];
					bool sensorBuzzer = (bool)sec_row["SENSOR_BUZZER"];
					bool focusCh = (bool)sec_row["ALARM_FOCUS"];
					// The stored short is cast straight to the enum, so a value with no matching
					// member is carried through unchecked.
					DeviceInfo.DeviceRecordMode recordMode = (DeviceInfo.DeviceRecordMode)(short)sec_row["RECORD_MODE"]; 
					bool includeMotionRec = (bool)sec_row["MOTION_REC"];
					bool includeSensorRec = (bool)sec_row["SENSOR_REC"];
					short useQuota = (short)sec_row["USE_QUOTA"];
					DeviceInfo.ConnectMode connectMode = (DeviceInfo.ConnectMode)(short)sec_row["CONNECT_MODE"]; 
					short specifiedCh = (short)sec_row["SPECIFY_CH"]; 
					//record schedule
					bool schDisable = (bool)sec_row["SCH_DISABLE"];
					// frmScheduler stores 1 for event mode and 0 for continuous mode. Any
					// other value, including unknown ones, becomes ContinuousMode, so the primary
					// schedule is never Disable.
					RecScheduler.ScheduleRecMode priRecMode;
					if ( (short)sec_row["SCH_PMY_REC_MODE"]==1 )
						priRecMode = RecScheduler.ScheduleRecMode.EventMode;
					else
						priRecMode = RecScheduler.ScheduleRecMode.ContinuousMode;
					bool schPrimMotionRec = (bool)sec_row["SCH_PMY_MOTION_REC"];
					bool schPrimSensorRec = (bool)sec_row["SCH_PMY_SENSOR_REC"];
					RecScheduler.ScheduleRecMode secRecMode;
					// The secondary mode is compared against the enum values. Unlike the primary
					// mode, any other stored value becomes Disable; for example, a stored 7 yields
					// Disable.
					if ( (short)sec_row["SCH_SEC_REC_MODE"]==(short)RecScheduler.ScheduleRecMode.EventMode )
						secRecMode = RecScheduler.ScheduleRecMode.EventMode;
					else if ( (short)sec_row["SCH_SEC_REC_MODE"]==(short)RecScheduler.ScheduleRecMode.ContinuousMode )
						secRecMode = RecScheduler.ScheduleRecMode.ContinuousMode;
					else
						secRecMode = RecScheduler.ScheduleRecMode.Disable;
					bool schSecRecMotion = (bool)sec_row["SCH_SEC_MOTION_REC"];
					bool schSecRecSensor = (bool)sec_row["SCH_SEC_SENSOR_REC"];

					// When a channel has no schedule rows, mySet stays null and RecScheduler
					// receives null rather than an empty array.
					DataRow[] schRowAry = ds.SCHEDULER.Select( "CHANNEL_ID = " + channel_id.ToString() );
					ZalviTec.WeeklySet[] mySet = null;
					if( schRowAry.Length>0 )
					{
						mySet = new ZalviTec.WeeklySet[schRowAry.Length];
						for ( int k=0; k<=schRowAry.Length-1; k++ )
						{
							DataRow schRow = schRowAry[k];
							// Day columns map onto System.DayOfWeek, where 0 is Sunday. For
							// example, BEGIN_DAY 1, 8, 0 and END_DAY 5, 18, 30 give WeeklySet
							// arguments of Monday, 8, 0, Friday, 18, 30.
							DayOfWeek mStartDayOfWeek = (DayOfWeek)(short)schRow["BEGIN_DAY"];
							int mStartHour = (short)schRow["BEGIN_HOUR"];
							int mStartMinute = (short)schRow["BEGIN_MINUTE"];
							DayOfWeek mEndDayOfWeek = (DayOfWeek)(short)schRowAry[k]["END_DAY"];
							int mEndHour = (short)schRow["END_HOUR"];
							int mEndMinute = (short)schRow["END_MINUTE"];
							mySet[k] = new ZalviTec.WeeklySet(
								mStartDayOfWeek, mStartHour, mStartMinute,
								mEndDayOfWeek, mEndHour, mEndMinute 
								);
						}
					}
					RecScheduler rs = new RecScheduler(
						schDisable, priRecMode, 
						schPrimMotionRec, schPrimSensorRec,
						secRecMode, 
						schSecRecMotion, schSecRecSensor,
						mySet 
						); 
					//Ptz
					bool ptzEnabled = (bool)sec_row["PTZ_ENABLED"];
					string ptzModel = (string)sec_row["PTZ_MODEL"];
					short ptzID = (short)sec_row["PTZ_ID"];
					DeviceInfo.PtzProtocolType ptzProtocol = (DeviceInfo.PtzProtocolType)( (short)sec_row["PTZ_PROTOCOL"] );
					//Email
					bool emailMotion = (bool)sec_row["EMAIL_MOTION"];
					bool emailSensor = (bool)sec_row["EMAIL_SENSOR"];
					bool emailDiskFull = (bool)sec_row["EMAIL_FULL"];
					// The logon account is not stored per device; every device gets the default
					// account from the INI settings.
					DeviceInfo devInfo = new DeviceInfo( 
						channel_id, 
						groupName, 
						groupSort, 
						channelSort, 
						logonIp, logonPort,
						Utils.StaticData.INISettings.DefaultDeviceAccount,
						logonAdminPassword,
						devTitle, 
						motionBuzzer, sensorBuzzer, focusCh, 
						recordMode,
						includeMotionRec, includeSensorRec,
						useQuota, rs, connectMode, specifiedCh,
						ptzEnabled, ptzModel, ptzID, ptzProtocol,
						emailMotion, emailSensor, emailDiskFull
						);
					DevicesProxy.LocalDevice ld = new global::IPSurveillance.Devices.DevicesProxy.LocalDevice( devInfo );
					DevicesProxy.LiveDevices.Add( channel_id, ld );
					// Each device read from the database is connected as soon as it is registered,
					// still inside the constructor.
					ld.Connect();
				}
			}
		}
		/// <summary>
		/// 解構LocalDevices。
		/// </summary>
		public void DestoryLocalDevices()
		{
			// Holding SyncRoot keeps other code that locks the same collection out while devices
			// are disconnected and the registry is emptied.
			lock( DevicesProxy.LiveDevices.SyncRoot )
			{
				foreach ( DevicesProxy.LocalDevice ld in DevicesProxy.LiveDevices )
					ld.Disconnect();
				DevicesProxy.LiveDevices.Clear();
			}
		}
		
		private void FillDataSet()
		{
			ds = new dsSetting();
			string strMode = "select * from DIVISION_MODE ;";
			string strGrp = "select * from DEVICE_GROUP ;";
			string strSec = "select * from WORK_DEVICE ;";
			string strDvs = "select * from DIVISION_SET ;";
			string strVst = "select * from SEQ_VIEWS_SET ;";
			string strSch = "select * from SCHEDULER ;";
			// dvsDA is the adapter for WORK_DEVICE, despite the order of the query variables
			// around it.
			modeDA = new OleDbDataAdapter( strMode, conn );
			grpDA = new OleDbDataAdapter( strGrp, conn );
			dvsDA = new OleDbDataAdapter( strSec, conn );
			divDA = new OleDbDataAdapter( strDvs, conn );
			seqDA = new OleDbDataAdapter( strVst, conn );
			schDA = new OleDbDataAdapter( strSch, conn );
			try 
			{
				// Opening explicitly keeps one open connection for all six Fill calls instead of
				// letting each Fill open and close it.
				conn.Open();
					modeDA.Fill( ds, "DIVISION_MODE" );
					grpDA.Fill( ds, "DEVICE_GROUP" );
					dvsDA.Fill( ds, "WORK_DEVICE" );
						// The RowUpdated handlers are attached once here and stay in place for
						// every later SaveDevices call.
						dvsDA.RowUpdated += new OleDbRowUpdatedEventHandler(dvsDA_RowUpdated);
					schDA.Fill( ds, "SCHEDULER" );//要列在WORK_DEVICE之後
						schDA.RowUpdated += new OleDbRowUpdatedEventHandler(schDA_RowUpdated);
					divDA.Fill( ds, "DIVISION_SET" ); 
						divDA.RowUpdated += new OleDbRowUpdatedEventHandler(divDA_RowUpdated);
					seqDA.Fill( ds, "SEQ_VIEWS_SET" ); 
						seqDA.RowUpdated += new OleDbRowUpdatedEventHandler(seqDA_RowUpdated);
					// Each command builder hooks itself to its adapter and generates the insert,
					// update and delete commands from the select statement. They must exist before
					// any Update, even though the local variables are not used again.
					OleDbCommandBuilder cmdBldMODE = new OleDbCommandBuilder( modeDA );
					OleDbCommandBuilder cmdBldGRP = new OleDbCommandBuilder( grpDA );
					OleDbCommandBuilder cmdBldSCM = new OleDbCommandBuilder( dvsDA );
					OleDbCommandBuilder cmdBldSch = new OleDbCommandBuilder( schDA );
					OleDbCommandBuilder cmdBldORG = new OleDbCommandBuilder( divDA );
					OleDbCommandBuilder cmdBldVST = new OleDbCommandBuilder( seqDA );
				conn.Close();
			} 
			catch( OleDbException ) 
			{
				// After a failed fill, ds holds only the tables filled before the failure, and the
				// adapters keep whatever commands were set up by then.
				if( conn.State==System.Data.ConnectionState.Open )
					conn.Close();
			}
		}
		/// <summary>
		/// 存檔。
		/// </summary>
		/// <param name="IncludeSchedule"></param>
		public void SaveDevices( bool IncludeSchedule )
		{
			try
			{
				// Groups are saved before devices, and devices before schedules and
				// UpdateDeviceInfo. This lets new WORK_DEVICE rows receive their CHANNEL_ID from
				// dvsDA_RowUpdated before anything reads them.
				grpDA.Update( ds, "DEVICE_GROUP" );
				dvsDA.Update( ds, "WORK_DEVICE" );
				if ( IncludeSchedule )
				{
					// GetChanges returns a copy holding only added, modified and deleted rows, or
					// null when nothing changed; only that copy is sent to the adapter.
					DataTable dtUpdSch = ds.SCHEDULER.GetChanges();
					if ( dtUpdSch!=null )
					{
						schDA.Update( dtUpdSch );
						dtUpdSch.Dispose();
					}
				}
				// This runs after the table saves, so live devices only take on values from a save
				// that reached this point without throwing.
				UpdateDeviceInfo( IncludeSchedule );

				DataTable dtUpdOrg = ds.DIVISION_SET.GetChanges();
				if ( dtUpdOrg!=null )
				{
					divDA.Update( dtUpdOrg );
					dtUpdOrg.Dispose();
				}
				DataTable dtUpdSeq = ds.SEQ_VIEWS_SET.GetChanges();
				if ( dtUpdSeq!=null )
				{
					seqDA.Update( dtUpdSeq );
					dtUpdSeq.Dispose();
				}
				// The GetChanges copies were updated instead of the original tables, so this marks
				// every row in ds unchanged; otherwise the next save would send them again. It is
				// skipped whenever an exception leaves the try block.
				ds.AcceptChanges();
			}
			catch( OleDbException )
			{
			}
			catch( Exception )
			{
			}
		}
		/// <param name="IncludeSchedule">是否同時更新錄影排程</param>
		private void UpdateDeviceInfo( bool IncludeSchedule )
		{
			// Same traversal and ordering as InitLocalDevices, but it updates the DeviceInfo of
			// devices already registered instead of creating new ones.
			DataRow[] RowAry;
			RowAry = ds.DEVICE_GROUP.Select( "", "GROUP_SORT" );
			for ( int i=0; i<=RowAry.Length-1; i++ )
			{
				DataRow row = RowAry[i];
				DataRow[] sec_RowAry = ds.WORK_DEVICE.Select( "GROUP_NAME='"+ ((DataRow)RowAry[i])["GROUP_NAME"].ToString().Replace( "'", "''" ) +"'", "CH_SORT" );
				for ( int j=0; j<=sec_RowAry.Length-1; j++ )
				{
					DataRow sec_row = sec_RowAry[j];
					// IP address and port are not read here, so changing them in WORK_DEVICE does
					// not reach a device that is already registered.
					int channel_id = (int)sec_row["CHANNEL_ID"];
					string groupName = row["GROUP_NAME"].ToString();
					int groupSort = (int)row["GROUP_SORT"];
					int channelSort = (int)sec_row["CH_SORT"];
					string logonAdminPassword = sec_row["ADMIN_PWD"].ToString(); 
					string devTitle = sec_row["DEVICE_TITLE"].ToString(); 
					bool motionBuzzer = (bool)sec_row["MOTION_BUZZER"];
					bool sensorBuzzer = (bool)sec_row["SENSOR_BUZZER"];
					bool focusCh = (bool)sec_row["ALARM_FOCUS"];
					short recordMode = (short)sec_row["RECORD_MODE"]; 
					bool includeMotionRec = (bool)sec_row["MOTION_REC"];
					bool includeSensorRec = (bool)sec_row["SENSOR_REC"];
					short useQuota = (short)sec_row["USE_QUOTA"];
					short connectMode = (short)sec_row["CONNECT_MODE"]; 
					short specifiedCh = (short)sec_row["SPECIFY_CH"]; 
					bool ptzEnabled = (bool)sec_row["PTZ_ENABLED"];
					string ptzModel = (string)sec_row["PTZ_MODEL"];
					short ptzID = (short)sec_row["PTZ_ID"];
					DeviceInfo.PtzProtocolType ptzProtocol = (DeviceInfo.PtzProtocolType)( (short)sec_row["PTZ_PROTOCOL"] );
					bool emailMotion = (bool)sec_row["EMAIL_MOTION"];
					bool emailSensor = (bool)sec_row["EMAIL_SENSOR"];
					bool emailDiskFull = (bool)sec_row["EMAIL_FULL"];
					
					// A row whose CHANNEL_ID has no registered device is skipped, so a newly
					// inserted device row is not created here.
					DevicesProxy.LocalDevice ld = (DevicesProxy.LocalDevice)DevicesProxy.LiveDevices[channel_id];
					if ( ld!=null )
					{
						DeviceInfo devInfo = ld.GetDeviceInfo();
						devInfo.GroupName = groupName;
						devInfo.GroupSort = groupSort;
						devInfo.ChannelSort = channelSort;
						devInfo.AdminPassword = logonAdminPassword;
						devInfo.DeviceTitle = devTitle;
						devInfo.MotionBuzzer = motionBuzzer;
						devInfo.SensorBuzzer = sensorBuzzer;
						devInfo.AlarmFocus = focusCh;
						devInfo.RecordMode = (DeviceInfo.DeviceRecordMode)recordMode;
						devInfo.IncludeMotionAlarmRec = includeMotionRec;
						devInfo.IncludeSensorAlarmRec = includeSensorRec;
						devInfo.UseQuota = useQuota;
						devInfo.Connect_Mode = (DeviceInfo.ConnectMode)connectMode;
						//PTZ
						devInfo.PtzEnabled = ptzEnabled;
						devInfo.PtzModelName = ptzModel;
						devInfo.PtzID = ptzID;
						devInfo.PtzProtocol = ptzProtocol;
						//Email
						devInfo.EmailMotion = emailMotion;
						devInfo.EmailSensor = emailSensor;
						devInfo.EmailDiskFull = emailDiskFull;

						// When IncludeSchedule is false, the device keeps its current RecScheduler
						// even if the schedule columns changed.
						if ( IncludeSchedule )
						{
							//record schedule
							bool schDisable = (bool)sec_row["SCH_DISABLE"];
							RecScheduler.ScheduleRecMode priRecMode;
							if ( (short)sec_row["SCH_PMY_REC_MODE"]==1 )
								priRecMode = RecScheduler.ScheduleRecMode.EventMode;
							else
								priRecMode = RecScheduler.ScheduleRecMode.ContinuousMode;
							bool schPrimMotionRec = (bool)sec_row["SCH_PMY_MOTION_REC"];
							bool schPrimSensorRec = (bool)sec_row["SCH_PMY_SENSOR_REC"];
							RecScheduler.ScheduleRecMode secRecMode;
							if ( (short)sec_row["SCH_SEC_REC_MODE"]==(short)RecScheduler.ScheduleRecMode.EventMode )
								secRecMode = RecScheduler.ScheduleRecMode.EventMode;
							else if ( (short)sec_row["SCH_SEC_REC_MODE"]==(short)RecScheduler.ScheduleRecMode.ContinuousMode )
								secRecMode = RecScheduler.ScheduleRecMode.ContinuousMode;
							else
								secRecMode = RecScheduler.ScheduleRecMode.Disable;
							bool schSecRecMotion = (bool)sec_row["SCH_SEC_MOTION_REC"];
							bool schSecRecSensor = (bool)sec_row["SCH_SEC_SENSOR_REC"];
							DataRow[] schRowAry = ds.SCHEDULER.Select( "CHANNEL_ID = " + channel_id.ToString() );
							ZalviTec.WeeklySet[] mySet = null;
							if ( schRowAry.Length>0 )
							{
								mySet = new ZalviTec.WeeklySet[schRowAry.Length];
								for ( int k=0; k<=schRowAry.Length-1; k++ )
								{
									DataRow schRow = schRowAry[k];
									DayOfWeek mStartDayOfWeek = (DayOfWeek)(short)schRow["BEGIN_DAY"];
									int mStartHour = (short)schRow["BEGIN_HOUR"];
									int mStartMinute = (short)schRow["BEGIN_MINUTE"];
									DayOfWeek mEndDayOfWeek = (DayOfWeek)(short)schRowAry[k]["END_DAY"];
									int mEndHour = (short)schRow["END_HOUR"];
									int mEndMinute = (short)schRow["END_MINUTE"];
									mySet[k] = new ZalviTec.WeeklySet(
										mStartDayOfWeek, mStartHour, mStartMinute,
										mEndDayOfWeek, mEndHour, mEndMinute 
										);
								}
							}
							RecScheduler rs = new RecScheduler(
								schDisable, priRecMode, 
								schPrimMotionRec, schPrimSensorRec,
								secRecMode, 
								schSecRecMotion, schSecRecSensor,
								mySet 
								); 
							// The scheduler is replaced with a new object built from the current
							// rows, not edited in place.
							devInfo.RecordScheduler = rs;
						}
					}
				}
			}
		}
		private void dvsDA_RowUpdated(object sender, OleDbRowUpdatedEventArgs e)
		{
			int id  = 0;
			// @@IDENTITY is read on the same connection the adapter used for the insert, so it
			// returns the key that insert generated.
			OleDbCommand getID = new OleDbCommand("SELECT @@IDENTITY", conn);
			if( e.StatementType == System.Data.StatementType.Insert ) 
			{
				id = (int)getID.ExecuteScalar();
				// Writing the new key back gives the in-memory row the same CHANNEL_ID as the
				// database row, so later lookups by channel work.
				e.Row["CHANNEL_ID"] = id;
			}
			else
				e.Status = UpdateStatus.Continue;
		}
		private void divDA_RowUpdated(object sender, OleDbRowUpdatedEventArgs e)
		{
			// Setting Continue makes Update skip the failed row and go on instead of throwing, so
			// other rows are still saved. The same rule is used for the SEQ_VIEWS_SET and
			// SCHEDULER adapters.
			if( e.Status == System.Data.UpdateStatus.ErrorsOccurred ) 
				e.Status = System.Data.UpdateStatus.Continue;
		}
		private void seqDA_RowUpdated(object sender, OleDbRowUpdatedEventArgs e)
		{
			if( e.Status == System.Data.UpdateStatus.ErrorsOccurred ) 
				e.Status = System.Data.UpdateStatus.Continue;
		}
		private void schDA_RowUpdated( object sender, OleDbRowUpdatedEventArgs e )
		{
			if( e.Status == System.Data.UpdateStatus.ErrorsOccurred ) 
				e.Status = System.Data.UpdateStatus.Continue;
		}




		/// <summary>
		/// Holds the one DeviceManager created lazily by GetInstance.
		/// </summary>
		private static DeviceManager mInstance;
		private OleDbConnection conn;
		private System.Data.OleDb.OleDbDataAdapter modeDA;
		private System.Data.OleDb.OleDbDataAdapter grpDA;
		private System.Data.OleDb.OleDbDataAdapter dvsDA;
		private System.Data.OleDb.OleDbDataAdapter divDA;
		private System.Data.OleDb.OleDbDataAdapter seqDA;
		private System.Data.OleDb.OleDbDataAdapter schDA;
		/// <summary>
		/// The shared settings dataset, filled once in the constructor and handed out by reference
		/// through GetDataSet.
		/// </summary>
		private dsSetting ds;
	}
}
