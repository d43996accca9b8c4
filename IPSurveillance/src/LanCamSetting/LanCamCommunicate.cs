/*
 * Talks to a network camera over HTTP by packing get and set commands into query strings for the
 * command CGI, sending them, and parsing the line-based replies. Public getters and setters call a
 * composer, which formats each command for the device type and channel and then packs the commands
 * into length-limited query strings. ReceiveData sends each string in order and feeds every reply
 * line through the parsers into a flat list, which the caller maps back to keys. InitLanCamDefault
 * reads the camera's capabilities and stores the real device type, which changes how later
 * commands are formatted. The file-manager methods fetch, list, delete, format and measure CF or
 * SD storage.
 */
using System;
using System.Collections;
using System.Text;

using ZalleRix.NoneSetting.MelralinLanCamFileManager;
using LorsaVex.Net;
using RenroRen;

using System.IO;
using System.Net;

namespace IPSurveillance.LanCamSetting
{
	/// <summary>
	/// The class to communicate with Web Cam,e.g. get configuration, set configuration.
	/// </summary>
	public class LanCamCommunicate : IDFileManager
	{
		private const int MAX_URL_LEN = 200;	//Max URL lenfth
		private const string URL_ARG_DELIMITER="&";
		private const string PARATEST="paratest=";
		/// <summary>
		/// Length of the "&amp;" joiner; URLCompose removes this many characters to drop the
		/// trailing delimiter from each packed query string.
		/// </summary>
		private readonly int DELIMITER_LEN = URL_ARG_DELIMITER.Length;
		private const string LINE_DELIMITER="\n";
		private const string strCommandLine1 = "/melralin-cgi/command.cgi";
		/// <summary>
		/// Length of the full command URL without a query. URLCompose starts each chunk's budget
		/// from it, so longer hosts or ports leave less room for arguments.
		/// </summary>
		private int baseURLLen;
		/// <summary>
		/// Starts as VS_4CH, so every command sent before InitLanCamDefault gets the channel suffix
		/// formatting; InitLanCamDefault replaces it with the type reported by the camera.
		/// </summary>
		private IPSurveillance.Utils.DeviceType deviceType = IPSurveillance.Utils.DeviceType.VS_4CH;

		private NetRequest netRequest = null;
		
		private string ipAddr;
		private int intPort;
		WebProxy m_WebProxy = null;
		IPSurveillance.Devices.DeviceInfo deviceInfo;

		public LanCamCommunicate(IPSurveillance.Devices.DeviceInfo deviceInfo,WebProxy wp,string userName)
		{
			this.deviceInfo = deviceInfo;
			ipAddr = deviceInfo.IpAddress;
			intPort = deviceInfo.Port;
			m_WebProxy = wp;
			// Requests go through this NetRequest with the device's admin password; every command
			// and file transfer in the class uses it.
			netRequest = new NetRequest(ipAddr.ToString(),intPort,m_WebProxy,userName,deviceInfo.AdminPassword);
			netRequest.Timeout = 10000;

			// Rebuilds the same URL the request will hit, only to measure its length. For example,
			// a base URL of 43 characters gives URLCompose a starting length of 44, counting the
			// "?".
			string baseURLPath = "http://"+ipAddr.ToString()+":"+intPort.ToString()+strCommandLine1;
			this.baseURLLen = baseURLPath.Length;
		}

		/// <summary>
		/// Send command to Cam,and receive data DataSet,the set key is the same with input value.
		/// </summary>
		/// <param name="getterList">the list command,a command usually like GET*** </param>
		/// <returns>a hashtable,the set key is the same with input value</returns>
		public IDictionary GetDataFromLanCam(IList getterList)
		{
			// Pairs reply lines with requested names by position: the nth non-"ch" reply line is
			// stored under getterList[n]. The camera must answer in request order. Hashtable.Add
			// throws ArgumentException if getterList holds the same name twice.
			Hashtable resultDS = new Hashtable();
			ArrayList receiveList = new ArrayList();
			ReceiveData(ComposeGetterCmd(getterList),receiveList);

			int intGetterIndex = 0;
			for(int i=0;i<receiveList.Count;i++)
			{
				CmdResultData cmdResultData = (CmdResultData)receiveList[i];
				// Lines whose key is "ch" are channel echoes, not answers. They are skipped
				// without advancing the getter index, so they don't shift the pairing.
				if(cmdResultData.key =="ch")continue;
				
				// Failed commands are still stored, with an empty string. Callers see the key
				// either way, and the parse helpers then fall back to 0 or an empty list.
				if(cmdResultData.cmdResult == IPSurveillance.Utils.SendCamCmd.CmdResult.OK)
					resultDS.Add(getterList[intGetterIndex],cmdResultData.data);
				else
					resultDS.Add(getterList[intGetterIndex],"");

				intGetterIndex++;
				// Extra reply lines beyond the number of requested names are ignored.
				if(intGetterIndex >= getterList.Count)break;
			}
			return resultDS;
		}

		/// <summary>
		/// Send command to Cam,and receive results in set key,and the key in result is the same with input key.
		/// </summary>
		/// <param name="setterDS">a hashtable contain command line,the command line is the set key in hashtable,which usually like SET*** </param>
		/// <returns>a hashtable,the set key is the same with input key,and the set value is a command send result</returns>
		public IDictionary SetDataToLanCam(IDictionary setterDS)
		{
			Hashtable resultDS = new Hashtable();
			ArrayList receiveList = new ArrayList();
			ReceiveData(ComposeSetterCmd(setterDS),receiveList);
			// Unlike the getter path, results are keyed by the key text the camera echoes back,
			// and the value is the status code, not data.
			for(int i=0;i<receiveList.Count;i++)
			{
				CmdResultData cmdResultData = (CmdResultData)receiveList[i];
				if(cmdResultData.key =="ch")continue;
				resultDS.Add(cmdResultData.key,cmdResultData.cmdResult);
			}
			return resultDS;
		}

		/// <summary>
		/// Send set signal command to Cam,and receive results
		/// </summary>
		/// <param name="key"></param>
		/// <param name="data"></param>
		/// <returns></returns>
		public IDictionary SetOneDataToLanCam(string key,string data)
		{
			Hashtable setterDS = new Hashtable();
			setterDS[key] = data;
			return SetDataToLanCam(setterDS);
		}

		/// <summary>
		/// Low layer function ,to send command to Web Cam,and return the result.
		/// </summary>
		/// <param name="cmds">a array all send commands</param>
		/// <param name="i_cmdReceList">a result list,all receive results are put in this list</param>
		private void ReceiveData(Object[] cmds,IList i_cmdReceList)
		{
			// Sends one request per packed query string, in order, appending every parsed line to
			// the shared list. A null or empty reply aborts the whole batch with
			// NetErrorException, and results from earlier chunks stay in the list.
			for(int i=0;i<cmds.Length;i++)
			{
				MemoryStream ms;
				string param = cmds[i].ToString();
				string strCmdReceive = netRequest.WaitRequest(strCommandLine1,param,out ms);
				if(LanCamSettingUtil.IsStrNull(strCmdReceive))
					throw new LorsaVex.Net.NetErrorException();
				ProcessLanCamResult(strCmdReceive,i_cmdReceList);
			}
		}
		private bool isVS4()
		{
			return deviceType == IPSurveillance.Utils.DeviceType.VS_4CH;
		}
		

		/// <summary>
		/// Parser result to more than one
		/// </summary>
		/// <param name="cmdReceive"></param>
		/// <param name="o_result"></param>
		private void ProcessLanCamResult(string cmdReceive,IList o_result)
		{
			// Splits on "\n" only. A "\r" before it stays at the end of the line's data. Blank
			// lines are dropped.
			string[] strParam = cmdReceive.Split(LINE_DELIMITER.ToCharArray());
			foreach(string str in strParam)
			{
				if(LanCamSettingUtil.IsStrNull(str))continue;
				o_result.Add(ProcessLanCamResultOne(str));
			}
		}

		/// <summary>
		/// Parser one result line
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		private CmdResultData ProcessLanCamResultOne(string data)
		{
			CmdResultData retValue = new CmdResultData();
			// The first two characters are the status code. The third is skipped as a separator,
			// and the rest is "key=data" or just "key". Only the first "=" splits, so the data
			// part may itself contain "=".
			retValue.cmdResult = CheckResult(data);
			string strTemp = data.Substring(3);
			int i = strTemp.IndexOf('=');
			if(i>=0)
			{
				retValue.key = strTemp.Substring(0,i);
				retValue.data = strTemp.Substring(i+1);
			}
			else
				retValue.key = strTemp;

			return retValue;
		}

		/// <summary>
		/// Add par, and divides the given number of commands into a group in the same http operator
		/// </summary>
		/// <param name="getterList"></param>
		/// <returns></returns>
		private Object[] ComposeGetterCmd(IList getterList)
		{

			ArrayList array= new ArrayList();	
			string param;
			// On a VS_4CH device, names without a "." get the channel appended. With channel 2,
			// "getformat" becomes "getformat=2", "maxtitlelen" becomes "paratest=maxtitlelen.2",
			// and "resolutionname.all" becomes "paratest=resolutionname.all".
			short specialChannel = deviceInfo.SpecifyChannel;
			bool isVS4 = this.isVS4();
			foreach(string str in getterList)
			{
				if(str.ToLower().StartsWith("get"))
				{
					param = isVS4 && str.IndexOf(".") <0 ? str + "=" +specialChannel:str;
				}
				else if(str.Equals("timeformat"))
				{
					param =str ;
				}else if(str.Equals("sdfilefilter"))
				{
					param = isVS4 && str.IndexOf(".") <0 ? str + "=" +specialChannel:str;
				}else
				{
					// Names that are not get commands are sent as paratest queries, with the
					// channel joined by "." instead of "=".
					param = PARATEST+(isVS4 && str.IndexOf(".") <0 ?str +"."+specialChannel:str);
				}
				array.Add(param);
			}
			return URLCompose(array);
		}

		/// <summary>
		/// Add par, and divides the given number of commands into a group in the same http operator, its params are a hashtable contains values
		/// </summary>
		/// <param name="setterDS"></param>
		/// <returns></returns>
		private Object[] ComposeSetterCmd(IDictionary setterDS)
		{
			short specialChannel = deviceInfo.SpecifyChannel;
			bool isVS4 = this.isVS4();
			ArrayList list = new ArrayList();
			IDictionaryEnumerator ide = setterDS.GetEnumerator();
			while(ide.MoveNext())
			{
				// A null or empty value sends the key alone: "key=2" on VS_4CH with channel 2,
				// otherwise just "key". A value gives "key=2:value" on VS_4CH, or "key=value"
				// otherwise.
				if(LanCamSettingUtil.IsStrNull(ide.Value))
				{
					list.Add(isVS4 && ide.Key.ToString().IndexOf(".") <0 ? ide.Key + "=" +specialChannel:ide.Key);
				}
				else
					list.Add(isVS4 && ide.Key.ToString().IndexOf(".") <0 ? ide.Key  +"=" +specialChannel +":"+ide.Value:ide.Key+"="+ide.Value);
			}
			return URLCompose(list);
		}

		/// <summary>
		/// Get into the same http operator the number of the largest order, joins order among the various order in order to "&" symbol
		/// </summary>
		/// <param name="listCmd"></param>
		/// <returns></returns>
		private Object[] URLCompose(IList listCmd)
		{
			ArrayList array = new ArrayList();
			// Each chunk starts with "?". A new chunk begins when the next command's length plus
			// the running length passes MAX_URL_LEN. The running length then restarts at base plus
			// one and counts only the command that opened the new chunk.
			StringBuilder sbuilder = new StringBuilder("?");
			//URL of CGI already occupied length
			int curURLLen = this.baseURLLen + 1;
			string URLServerLine;
			foreach(string str in listCmd)
			{
				URLServerLine = str +URL_ARG_DELIMITER;
				// With a running length of 44, a 10-character command passes (54 ≤ 200). The
				// running length then grows by 11, which includes its "&".
				if(str.Length+curURLLen>MAX_URL_LEN)
				{
					//remove the suffix
					sbuilder.Remove(sbuilder.Length-DELIMITER_LEN,DELIMITER_LEN);
					array.Add(sbuilder.ToString());
					sbuilder = new StringBuilder("?"+URLServerLine);
					curURLLen = this.baseURLLen + 1;
				}
				else
				{
					sbuilder.Append(URLServerLine);
				}	
				curURLLen += URLServerLine.Length;	
			}
			// Strips the final "&" from the last chunk. Every chunk is added, so a non-empty
			// command list always yields at least one request.
			sbuilder.Remove(sbuilder.Length-DELIMITER_LEN,DELIMITER_LEN);
			array.Add(sbuilder.ToString());
			return array.ToArray();
		}

		//init the datasource in same cam info object,and pass the readonly value of cam
		public void InitLanCamDefault(LanCamCommonInfo commInfo)
		{
			// Names are matched to reply lines by position in GetDataFromLanCam, so this order is
			// the order the answers are read back.
			ArrayList getterList = new ArrayList();
			getterList.Add("getmachinecode");
			getterList.Add("mintitlelen");
			getterList.Add("maxtitlelen");
			getterList.Add("minnamelen");
			getterList.Add("maxnamelen");
			getterList.Add("maxpwdlen");
			getterList.Add("audioinmax");
			getterList.Add("resolutionname.all");
			getterList.Add("qualityname.all");
			getterList.Add("supportwireless");
			getterList.Add("motionname.all");
			getterList.Add("recordtype.all");
			getterList.Add("cfdurationname.all");
			getterList.Add("getimagesource");
			getterList.Add("getmotionxlimit");
			getterList.Add("getmotionylimit");
			getterList.Add("encryptionname.all");
			getterList.Add("getformat");
			getterList.Add("supportmotion");
			getterList.Add("supporthue");
			getterList.Add("supportbrightness");
			getterList.Add("supportbacklight");
			getterList.Add("supportsaturation");
			getterList.Add("supportsharpness");
			getterList.Add("supportfluorescent");
			getterList.Add("sddurationname.all");
			getterList.Add("sdfilefilter");
			getterList.Add("timeformat");
			getterList.Add("brandname");
			getterList.Add("maxessidlen");
			getterList.Add("mpeg4qualityname.all");
			getterList.Add("mpeg4resname.all");
			getterList.Add("mpeg4frameratename.all");
			getterList.Add("supportcfcard");
			getterList.Add("supportsd");
			IDictionary receiveDS = GetDataFromLanCam(getterList);
			

			// Any exception stops the assignments and is swallowed. Fields already set keep their
			// values, and the rest keep whatever commInfo held before.
			try
			{
				commInfo.deviceType = IPSurveillance.Utils.ConvertFunction.GetDeviceType((string)receiveDS["getmachinecode"]);
				// From here on, command formatting in this instance follows the camera's reported
				// type rather than the VS_4CH default.
				this.deviceType = commInfo.deviceType;
				commInfo.TitleLenMin = QuiteParseInt((string)receiveDS["mintitlelen"]);
				commInfo.TitleLenMax = QuiteParseInt((string)receiveDS["maxtitlelen"]);
				commInfo.AccountLenMin = QuiteParseInt((string)receiveDS["minnamelen"]);
				commInfo.AccountLenMax = QuiteParseInt((string)receiveDS["maxnamelen"]);
				commInfo.PasswordLenMax = QuiteParseInt((string)receiveDS["maxpwdlen"]);
				commInfo.AudioMax = QuiteParseInt((string)receiveDS["audioinmax"]);

				commInfo.ResolutionList = ParseList((string)receiveDS["resolutionname.all"]);
				commInfo.QualityList = ParseList((string)receiveDS["qualityname.all"]);
				commInfo.IsWireless = LanCamSettingUtil.ParseBool((string)receiveDS["supportwireless"]);
				commInfo.FrameRateList = ParseList((string)receiveDS["recordtype.all"]);
				commInfo.DurationList =ParseList((string)receiveDS["cfdurationname.all"]);
				// Falls back to the SD duration names when the CF list comes back empty.
				if(commInfo.DurationList.Length == 0)				// If cfdurationname.all is null, transit to sddurationname.all
					commInfo.DurationList =ParseList((string)receiveDS["sddurationname.all"]);

				commInfo.imageSource = (ImageSource)QuiteParseInt((string)receiveDS["getimagesource"]);
				commInfo.WLKeySizeList = ParseList((string)receiveDS["encryptionname.all"]);
				commInfo.videoFormat = (VideoFormat)QuiteParseInt((string)receiveDS["getformat"]);

				commInfo.motionType = (MotionType)QuiteParseInt((string)receiveDS["supportmotion"]);
				commInfo.SupportBacklight = LanCamSettingUtil.ParseBool((string)receiveDS["supportbacklight"]);
				commInfo.SupportHue = LanCamSettingUtil.ParseBool((string)receiveDS["supporthue"]);
				commInfo.SupportBrightness = LanCamSettingUtil.ParseBool((string)receiveDS["supportbrightness"]);
				commInfo.SupportSaturation = LanCamSettingUtil.ParseBool((string)receiveDS["supportsaturation"]);
				commInfo.SupportSharpness = LanCamSettingUtil.ParseBool((string)receiveDS["supportsharpness"]);
				commInfo.SupportFluorescent = LanCamSettingUtil.ParseBool((string)receiveDS["supportfluorescent"]);
				string sdFileFilterValue = (string)receiveDS["sdfilefilter"];
				if(!LanCamSettingUtil.IsStrNull(sdFileFilterValue))
				{
					commInfo.sdFileFilter = sdFileFilterValue;
				}
				commInfo.DatetimeFormat = QuiteParseInt((string)receiveDS["timeformat"]);
				sdFileFilterValue = (string)receiveDS["brandname"];
				//brand
				if(!LanCamSettingUtil.IsStrNull(sdFileFilterValue))
				{
					// Card support is set only when a brand name is present and differs, ignoring
					// case, from the one name compared here. It is never set back to false.
					if(!"renvelio".Equals(sdFileFilterValue.ToLower()))
						commInfo.isSupportCard = true;
				}
				//check is no storage
				if(QuiteParseInt((string)receiveDS["supportcfcard"]) == 0 && QuiteParseInt((string)receiveDS["supportsd"]) == 0)
				{
					commInfo.isNoSupportStorage = true;
				}


				commInfo.MotionList = ParseList((string)receiveDS["motionname.all"]);
				commInfo.MotionMaxX = QuiteParseInt((string)receiveDS["getmotionxlimit"]);
				commInfo.MotionMaxY = QuiteParseInt((string)receiveDS["getmotionylimit"]);	

				commInfo.MaxEssidLength = QuiteParseInt((string)receiveDS["maxessidlen"]);	

				commInfo.Mpeg4ResolutionList = ParseList((string)receiveDS["mpeg4resname.all"]);
				commInfo.Mpeg4QualityList = ParseList((string)receiveDS["mpeg4qualityname.all"]);
				commInfo.Mpeg4FrameRateList = ParseList((string)receiveDS["mpeg4frameratename.all"]);
			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// Returns 0 on null, non-numeric or out-of-range input, because int.Parse's exceptions are
		/// caught. A real 0 can't be told apart from a failed parse.
		/// </summary>
		private int QuiteParseInt(string data)
		{
			int i = 0;
			try
			{
				i = int.Parse(data);
			}
			catch
			{
			}
			return i;
		}

		/// <summary>
		/// Splits on ";". For example, "a;b;c" gives three entries, and "a;" gives "a" plus a
		/// trailing empty entry. Null or empty input gives a zero-length array, which
		/// InitLanCamDefault checks for its duration fallback.
		/// </summary>
		private string[] ParseList(string data)
		{
			if(!LanCamSettingUtil.IsStrNull(data))
				return data.Split(';');

			return new string[]{};
		}

		#region  implementation of interface IDFileManager
		public Stream SendReceiveFileCommand(string fileName, StorageType type)
		{
			return this.ReceiveStream(this.GetFileUrl(type), fileName);
		}

		public void SendDeleteCommand(string fileName, StorageType type)
		{
			using(Stream stream= ReceiveStream(GetDelUrl(type),fileName))
			{
				// The reply stream must begin with the bytes "O" and "K". ReadByte returns -1 at
				// the end of the stream, so an empty or one-byte reply also counts as a failed
				// erase.
				if(stream.ReadByte()!= (byte)'O' || stream.ReadByte()!= (byte)'K')//OK 
					throw new CommandProcessErrorException(fileName+" Erase failed.");
			}
		}

		public void SendFormatCommand(StorageType type)
		{
			Hashtable ht = new Hashtable();
			string strFormatCommand = null;
			// Storage types other than CF and SD send nothing and return without error.
			if(StorageType.Cf==type)
			{
				strFormatCommand = "cfformat";
			}
			else if(StorageType.Sd==type)
			{
				strFormatCommand = "sdformat";
			}
			if(strFormatCommand!=null)
			{
				// Sends the format command with the value "1" and reads its status back under the
				// same key that SetDataToLanCam echoed.
				ht[strFormatCommand] = "1";
				IDictionary retDS = SetDataToLanCam(ht);
				IPSurveillance.Utils.SendCamCmd.CmdResult result = (IPSurveillance.Utils.SendCamCmd.CmdResult)retDS[strFormatCommand];
				if(IPSurveillance.Utils.SendCamCmd.CmdResult.OK != result)
					throw new CommandProcessErrorException("Format storage fail.");
			}
		}

		public StorageCapacity SendStorageCapacityCommand(StorageType type)
		{
			StorageCapacity storageLeftReturn=null;
			string strLeftCommand = null;
			string strUsedCommand = null;
			ArrayList alCommand = new ArrayList();
			if(StorageType.Cf==type)
			{
				strLeftCommand = "cfleft";
				strUsedCommand = "cfused";
			}
			else if(StorageType.Sd==type)
			{
				strLeftCommand = "sdleft";
				strUsedCommand ="sdused"; 

			}
			// Other storage types return null without contacting the camera.
			if(strLeftCommand!=null)
			{
				// The left and used names are answered positionally, so they are read back by name
				// from the dictionary that GetDataFromLanCam built.
				alCommand.Add(strLeftCommand);
				alCommand.Add(strUsedCommand);
				IDictionary retDS = GetDataFromLanCam(alCommand);
				
				storageLeftReturn = new StorageCapacity();
				try
				{
					// Both values must parse as long. An empty string from a failed command makes
					// long.Parse throw, and that becomes CommandProcessErrorException.
					storageLeftReturn.used = long.Parse((string)retDS[strUsedCommand]);
					storageLeftReturn.left = long.Parse((string)retDS[strLeftCommand]);
				}
				catch(Exception)
				{
					throw new CommandProcessErrorException("Get storage capacity fail.");
				}
			}
			return storageLeftReturn;
		}


		/// <summary>
		/// According to input CF/SD to send CF list/SD list get command file
		/// </summary>
		/// <returns>the stream of file</returns>
		public Stream ReceiveFileList(string fileName, StorageType type)
		{
			return this.ReceiveStream(this.GetFileUrl(type), fileName);
		}

		public Stream ReceiveFileList2(string fileName, StorageType type)
		{
			return this.ReceiveStream(this.GetFileUrl2(type), fileName);
		}

		private string GetFileUrl(StorageType type)
		{
			if(StorageType.Cf==type)
			{
				return "/cfget.htm";
			}
			else if(StorageType.Sd ==type)
			{
				return "/sdget.htm";
			}
			// An unknown storage type yields an empty path, and the request is still sent with it.
			return "";
		}

		private string GetFileUrl2(StorageType type)
		{
			if(StorageType.Cf==type)
			{
				return "/cflist.htm";
			}
			else if(StorageType.Sd ==type)
			{
				return "/sdlist.htm";
			}
			return "";
		}
		private string GetDelUrl(StorageType type)
		{
			if(StorageType.Cf==type)
			{
				return "/cfdel.htm";
			}
			else if(StorageType.Sd ==type)
			{
				return "/sddel.htm";
			}
			return "";
		}

		/// <summary>
		/// According to the input URL and parameters to receive the file stream
		/// </summary>
		/// <param name="url">URL</param>
		/// <param name="fileName">Parameters</param>
		/// <returns></returns>
		private Stream ReceiveStream(string url , string fileName)
		{
			MemoryStream dataStream;
			// The file name goes in as the FILE query argument. Only a null reply text counts as a
			// network failure here.
			string str  = netRequest.WaitRequest(url,"?FILE="+fileName,out dataStream);
			if(str==null)
				throw new NetErrorException();
			// Rewinds the buffer so callers read the body from the start.
			dataStream.Position = 0;
			return dataStream;
		}
		#endregion

		#region Common method of web camera control commands
		public void SendSetSingalCommand(string setCommand,string data,string errmsg)
		{
			Hashtable ht = new Hashtable();
			if(!LanCamSettingUtil.IsStrNull(setCommand))
			{
				// Nothing is sent when the command name is null or empty. Otherwise any status
				// other than OK throws with the caller's message.
				ht[setCommand] = data;
				IDictionary retDS = SetDataToLanCam(ht);
				IPSurveillance.Utils.SendCamCmd.CmdResult result = (IPSurveillance.Utils.SendCamCmd.CmdResult)retDS[setCommand];
				if(IPSurveillance.Utils.SendCamCmd.CmdResult.OK != result)
					throw new CommandProcessErrorException(errmsg);
			}
		}

		public string SendGetSingalCommand(string getCommand)
		{
			ArrayList alCommand = new ArrayList();
			alCommand.Add(getCommand);
			IDictionary retDS = GetDataFromLanCam(alCommand);
			// Returns an empty string when the camera reports a failure. It returns null if no
			// reply line was paired with the name.
			return (string)retDS[getCommand];
		}

		public VideoFormat GetVideoFormat()
		{
			// Unlike QuiteParseInt, int.Parse here throws on an empty or missing reply.
			return (VideoFormat)int.Parse(SendGetSingalCommand("getformat"));
		}
		#endregion
		
		#region about present feature
		/// <summary>
		/// Check the reply of the command.
		/// </summary>
		/// <param name="strResult"></param>
		/// <returns></returns>
		protected IPSurveillance.Utils.SendCamCmd.CmdResult CheckResult(string strResult)
		{
			// Defaults to LF. It stays LF when the line has two characters or fewer, or starts
			// with a code not listed below.
			IPSurveillance.Utils.SendCamCmd.CmdResult cr = IPSurveillance.Utils.SendCamCmd.CmdResult.LF;
			if( strResult != null && strResult.Length > 2  )
			{
				switch ( strResult.Substring(0,2) )
				{
					case  "OK":
						cr = IPSurveillance.Utils.SendCamCmd.CmdResult.OK;
						break;
					case  "UA":
						cr = IPSurveillance.Utils.SendCamCmd.CmdResult.UA ;
						break;
					case "NG":
						cr = IPSurveillance.Utils.SendCamCmd.CmdResult.NG;
						break;
					case "NS":
						cr = IPSurveillance.Utils.SendCamCmd.CmdResult.NS;
						break;
					case "UW":
						cr = IPSurveillance.Utils.SendCamCmd.CmdResult.UW;
						break;
				}
			}
			return cr;
		}
		#endregion

		#region struct of return result
		/// <summary>
		/// One parsed reply line: its status, the key before "=", and the text after it. Data stays
		/// null when the line has no "=".
		/// </summary>
		private struct CmdResultData
		{
			public IPSurveillance.Utils.SendCamCmd.CmdResult cmdResult;
			public string key;
			public string data;
		}
		#endregion

	}
}
