/*
 * Finds devices on the network over UDP and sends them HTTP commands. ScanNetDevices binds a
 * UdpClient to a random local port, sends a fixed 84-byte query, and a background thread wraps
 * each 88-byte reply in a DevicePacket and passes it to OnDeviceFound subscribers. DevicePacket
 * reads fixed offsets of such a reply, or can be built from an address and port alone. SendCamCmd
 * sends query strings to a device through one netRequest, maps the first two characters of each
 * reply to CmdResult and cuts the value out after the first "=".
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

using System.Timers; 

namespace IPSurveillance.Utils
{
	/// <summary>
	/// Finds devices by sending a query datagram to UDP port 8992 of the LanScanAddress setting and raising OnDeviceFound
	/// for every reply of the expected length.
	/// </summary>
	public class ScanNetDevices
	{
		private const int OutDatagramLength = 84;
		/// <summary>
		/// threadScan ignores replies of any other length.
		/// </summary>
		private const int InDatagramLength  = 88;
		/// <summary>
		/// must change if ScanPort had change
		/// </summary>
		private const int miEndPoint = 8992;
		
		/// <summary>
		/// Handlers are called on the scan thread, not on the thread that called Scan.
		/// </summary>
		public event DelegateDeviceFound OnDeviceFound
		{
			add
			{
				bt += value;
			}
			remove
			{
				bt -= value;
			}
		}
		private event DelegateDeviceFound bt;
		private IPAddress m_ip;
		private IPEndPoint m_endp;
		private int miUDP_PORT;
		private string FirewallUdpName;

		private UdpClient m_udpcli;
		private System.Threading.Thread m_tScan;

		#region constructor
		/// <summary>
		/// Tries up to five random ports from 1024 to 65534 and rethrows the fifth SocketException.
		/// LanScanAddress is parsed with IPAddress.Parse, so a missing or malformed setting throws
		/// here. The scan thread is created but only started by Scan. On XP, XP SP1 and 2003, the
		/// port is added through ICF when its firewall is enabled and the port isn't open yet;
		/// errors there are ignored.
		/// </summary>
		public ScanNetDevices()
		{
			Random rd = new Random(DateTime.Now.Millisecond);
			for (int tryTimes = 1 ; tryTimes <= 5 ; tryTimes++)
			{
				// select a random port int 1024~65535
				miUDP_PORT = rd.Next(1024,65535);
				try
				{
					m_udpcli = new UdpClient(miUDP_PORT);
				}
				catch( System.Net.Sockets.SocketException e )
				{
					if ( tryTimes == 5 )
					{
						throw e;
					}
					continue;
				}
				break;
			}
			FirewallUdpName = "LC_Viewer "+ miUDP_PORT+" UDP";

			m_ip = IPAddress.Parse(System.Configuration.ConfigurationManager.AppSettings["LanScanAddress"]);
			m_endp = new IPEndPoint(m_ip, miEndPoint);

			m_tScan = new Thread(new ThreadStart(threadScan));
			m_tScan.Name = "ScanNetDevices Thread";
			m_tScan.IsBackground = true;
			try 
			{
				OSVersion osv = new OSVersion();
				if ( osv.XP  || osv.XPSP1 || osv.WIN2003 )
				{
					ICF icf = new ICF();
					if ( icf.FirewallEnabled )
					{
						if ( !icf.isUdpPortEnabled((ushort)miUDP_PORT) )
						{
							icf.AddPort(FirewallUdpName, true, (ushort)miUDP_PORT);
						}
					}
				}
			} 
			catch ( System.Exception ) {}
		}

		/// <summary>
		/// Scans the given address; there is no port retry and no firewall step here.
		/// </summary>
		public ScanNetDevices( System.Net.IPAddress ipScan )
		{
			m_ip = ipScan;
			m_endp = new IPEndPoint(m_ip, miEndPoint);
			m_udpcli = new UdpClient( miUDP_PORT );

			m_tScan = new Thread(new ThreadStart(threadScan));					
			m_tScan.Name = "ScanNetDevices Thread.(assign ip)";
			m_tScan.IsBackground = true;
		}
		/// <summary>
		/// Closes the socket if Stop did not; any error is swallowed.
		/// </summary>
		~ScanNetDevices()
		{
			try 
			{
				m_udpcli.Close();
			} 
			catch 
			{}
		}
		#endregion
		#region public methods

		/// <summary>
		/// Setting this changes only the stored number: the bound socket keeps its port, while Stop
		/// uses the new value for its firewall check.
		/// </summary>
		public int UdpPort
		{
			get
			{
				return miUDP_PORT;
			}
			set
			{
				miUDP_PORT = value;
			}
		}

		public void Scan()
		{
			byte[] OutDatagram = new byte[OutDatagramLength];
			OutDatagram[0] = 0x55;
			OutDatagram[1] = 0xaa;
			OutDatagram[8] = 0x11;
			OutDatagram[9] = 0x01;

			try 
			{
				m_udpcli.Send(OutDatagram, OutDatagram.Length, m_endp);
			}
			catch (System.Net.Sockets.SocketException) 
			{
				try 
				{
					if ( m_ip.Equals(IPAddress.Broadcast) )
					{
						IPAddress m_myip = Dns.GetHostEntry( Dns.GetHostName()).AddressList[0];
						byte[] bIpAddr = m_myip.GetAddressBytes();
						bIpAddr[3] = 255;
						m_ip = new IPAddress( bIpAddr );
						m_endp = new IPEndPoint(m_ip, miEndPoint);
						m_udpcli.Send(OutDatagram, OutDatagram.Length, m_endp);
					}
				}
				catch (System.Exception) 
				{}
			} 
			catch (System.Exception) 
			{}

			if ( !m_tScan.IsAlive )
				m_tScan.Start();
		}

		/// <summary>
		/// Closing the client makes the blocking Receive throw, which ends threadScan; the firewall
		/// entry is then removed under the same OS and firewall conditions as in the constructor.
		/// </summary>
		public void Stop()
		{
			m_udpcli.Close();
			m_tScan.Interrupt();
			try 
			{
				OSVersion osv = new OSVersion();
				if ( osv.XP  || osv.XPSP1 || osv.WIN2003 )
				{
					ICF icf = new ICF();
					if ( icf.FirewallEnabled )
					{
						if ( icf.isUdpPortEnabled((ushort)miUDP_PORT) )
						{
							icf.RemovePort(FirewallUdpName);
						}
					}
				}
			} 
			catch ( System.Exception ) {}
		}
		#endregion
		#region machine code scan process
		/// <summary>
		/// Blocks on Receive in an endless loop; any exception, including the one Stop causes, ends
		/// the thread silently.
		/// </summary>
		private void threadScan()
		{
			try
			{
				while (true) 
				{
					IPEndPoint ep = null;
					byte[] Datagram = m_udpcli.Receive(ref ep);

					// in rx datagram length : 88 = InDatagramLength
					if (Datagram.Length == InDatagramLength)
					{
						DevicePacket dp = new DevicePacket(Datagram);
						if (dp != null) 
						{
							bt.Invoke(this, dp);
						}
					} 
				}
			} 
			catch 
			{
			}
		}
		#endregion
	}
	public class DevicePacket : System.EventArgs
	{
		#region main 
		private string m_machineCode;
		private string m_mac;
		private bool   m_dhcp;
		private IPAddress m_ipDevice;
		private IPAddress m_ipGateway;
		private IPAddress m_ipMask;
		private string m_title;
		private ushort m_port;
		private string m_UserName="";
		private string m_UserPassword="";
		#endregion
		#region constructor
		/// <summary>
		/// Multi-byte fields are little-endian: bytes 4–5 = 0x34, 0x12 give machine code "1234",
		/// and bytes 84–85 = 0x50, 0x00 give port 80. Each address is built from four bytes in
		/// dotted order, so 192, 168, 1, 10 at offset 20 gives 192.168.1.10. The title is 12 ASCII
		/// bytes from offset 48 with NULs removed. Exceptions are swallowed, so a short array
		/// leaves the later fields at their defaults.
		/// </summary>
		public DevicePacket(byte[]data) 
		{
			try  
			{
				m_machineCode = string.Format("{0,-4:X}", (ushort)(data[4] + (data[5] << 8) )).Trim();

				m_mac = string.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}",
					data[6],data[7],data[8],data[9],data[10],data[11]);
				
				m_dhcp = data[17] > 0;

				m_ipDevice  = new IPAddress( (uint)(data[20] + (data[21] <<  8) + (data[22] << 16) + (data[23] << 24)) );
				m_ipGateway = new IPAddress( (uint)(data[24] + (data[25] <<  8) + (data[26] << 16) + (data[27] << 24)) );
				m_ipMask    = new IPAddress( (uint)(data[28] + (data[29] <<  8) + (data[30] << 16) + (data[31] << 24)) );

				m_title = System.Text.Encoding.ASCII.GetString(data, 48, 12).Trim().Replace("\0", "");

				m_port = (ushort)((data[85] <<  8) + data[84]) ;
			} 
			catch (System.Exception )
			{
			}
		}

		/// <summary>
		/// Only the address and port are set; the other decoded fields stay null or false, and user
		/// name and password stay "".
		/// </summary>
		public DevicePacket( IPAddress ipAddr, ushort DevicePort )
		{
			m_ipDevice = ipAddr;
			m_port = DevicePort;
		}
		#endregion
		#region public properties
		public string MachineCode
		{
			get
			{
				return m_machineCode;
			}
		}

		public string MAC
		{
			get
			{
				return m_mac;
			}
		}

		public bool DHCP
		{
			get
			{
				return m_dhcp;
			}
		}

		public IPAddress DeviceIPAddress 
		{
			get
			{
				return m_ipDevice;
			}
			set
			{
				m_ipDevice = value;
			}
		}

		public IPAddress GatewayIPAddress 
		{
			get 
			{
				return m_ipGateway;
			}
		}

		public IPAddress NetMask 
		{
			get 
			{
				return m_ipMask;
			}
		}

		public string Title 
		{
			get 
			{
				return m_title;
			}
			set 
			{
				m_title = value;
			}
		}

		public ushort Port 
		{
			get
			{
				return m_port;
			}
			set
			{
				m_port = value;
			}
		}

		public string UserName
		{
			get
			{
				return m_UserName;
			}
			set
			{
				m_UserName = value;
			}
		}

		public string UserPassword
		{
			get
			{
				return m_UserPassword;
			}
			set
			{
				m_UserPassword = value;
			}
		}
		#endregion
	}
	public class SendCamCmd
	{
		#region variables
		private string	strHostName;
		private int	intPort ;
		protected readonly string strCommandLine1 ;
		private string strReturn ;
		protected RenroRen.NetRequest netRequest ;
		private System.Net.WebProxy	m_WebProxy;
		#endregion
		#region constructor
		/// <summary>
		/// The timeout is set to 10000 right after netRequest is built.
		/// </summary>
		public SendCamCmd( string host, int Port, System.Net.WebProxy wp, string UserName, string Password)
		{
			strHostName = host ;
			intPort = Port ;
			m_WebProxy = wp;
			strCommandLine1 = "/melralin-cgi/command.cgi";
			netRequest = new RenroRen.NetRequest( strHostName, intPort, m_WebProxy, UserName, Password );
			netRequest.Timeout = 10000;
		}
		/// <summary>
		/// Builds a new netRequest with the new credentials; Timeout is assigned only in the
		/// constructor.
		/// </summary>
		public void SetCredential(string UserName, string Password)
		{
			netRequest = new RenroRen.NetRequest( strHostName.ToString(), intPort, m_WebProxy, UserName, Password );
		}

		#endregion
		#region public properties
		public int CmdTimeOut 
		{
			get
			{
				return netRequest.Timeout;
			}
			set 
			{
				netRequest.Timeout = value;
			}
		}
		#endregion
		#region 取消請求
		/// <summary>
		/// 中斷所有WEB請求。1.0.0040.17時加入。
		/// </summary>
		/// <returns></returns>
		public bool AbortRequest()
		{
			bool bRet = false;
			if( netRequest != null )
			{
				netRequest.AbortRequest();
				bRet = true;
			}
			return bRet;
		}
		#endregion
		#region command methods
		//return string : OK , UA, NG, NS, LF                
		public CmdResult GetMachineCode(out string strMachineCode)
		{
			strReturn = netRequest.WaitRequest(strCommandLine1, "?getmachinecode" );
			strMachineCode = GetSingleCmdReturnValue(strReturn);
			return CheckResult(strReturn);
		}
		/// <summary>
		/// dtype stays UNKNOW unless the machine code request returns OK.
		/// </summary>
		public CmdResult GetDeviceType(out DeviceType dtype)
		{
			dtype = DeviceType.UNKNOW;
			string machineCode;

			CmdResult result = GetMachineCode(out machineCode);
			if ( result == CmdResult.OK )
			{
				dtype = ConvertFunction.GetDeviceType(machineCode);
			}
			return result;
		}
		public CmdResult GetMAC(out string strMACAddr)
		{
			strReturn = netRequest.WaitRequest(strCommandLine1, "?getmac0" );
			strMACAddr = GetSingleCmdReturnValue(strReturn);
			return CheckResult(strReturn);
		}

		public CmdResult GetTitle(out string strTitle)
		{
			strReturn = netRequest.WaitRequest(strCommandLine1, "?gettitle" );
			strTitle = GetSingleCmdReturnValue(strReturn);
			return CheckResult(strReturn);
		}

		public CmdResult GetChTitle( int videoServerCh, out string strTitle)
		{
			strReturn = netRequest.WaitRequest(strCommandLine1, "?gettitle&Ch="+videoServerCh.ToString() );
			strTitle = GetSingleCmdReturnValue(strReturn);
			return CheckResult(strReturn);
		}
		/// <summary>
		/// "0" maps to JPEG, "1" to MPEG4, anything else leaves UNKNOW; the result code is checked
		/// separately.
		/// </summary>
		public CmdResult GetImageFormat(out CamImageSupportFormat imgFormat)
		{
			imgFormat = CamImageSupportFormat.UNKNOW;
			strReturn = netRequest.WaitRequest(strCommandLine1, "?getformat" );
			string returnResult = GetSingleCmdReturnValue(strReturn);
			if ( returnResult == "0" )
			{
				imgFormat = CamImageSupportFormat.JPEG;
			}
			else if ( returnResult == "1" )
			{
				imgFormat = CamImageSupportFormat.MPEG4;
			}
			return CheckResult(strReturn);
		}
		public CmdResult GetAudioEnable( out bool bIsEnabled )
		{
			strReturn = netRequest.WaitRequest(strCommandLine1, "?getaudioenable" );
			bIsEnabled = (GetSingleCmdReturnValue(strReturn) == "1" ) ? true : false;
			return CheckResult(strReturn);
		}
		/// <summary>
		/// Any result other than LF or UA counts as admin, NG and NS included.
		/// </summary>
		public bool IsAdmin()
		{
			strReturn = netRequest.WaitRequest(strCommandLine1, "?getprotectcode" );
			CmdResult result = CheckResult(strReturn);
			return ( result == CmdResult.LF || result == CmdResult.UA ) ? false: true;
		}

		/// <summary>
		/// An empty reply string counts as OK; otherwise the reply is mapped through CheckResult.
		/// </summary>
		public CmdResult GetAudioStream(out System.IO.MemoryStream msStream)
		{
			strReturn = netRequest.WaitRequest("/wav.wav?", "", out msStream);
			CmdResult result = CmdResult.OK;
			if (strReturn != "")
			{
				result = CheckResult(strReturn);
			}
			return result;
		}
		public CmdResult GetAudioStream(out byte[] buffer)
		{
			strReturn = netRequest.WaitRequest("/wav.wav?", "", out buffer);
			CmdResult result = CmdResult.OK;
			if (strReturn != "")
			{
				result = CheckResult(strReturn);
			}
			return result;
		}
		public CmdResult GetJpegImage(out System.IO.MemoryStream msStream)
		{
			strReturn = netRequest.WaitRequest("/dms", "", out msStream);
			CmdResult result = CmdResult.OK;
			if (strReturn != "")
			{
				result = CheckResult(strReturn);
			}
			return result;
		}
		public CmdResult GetSupportRS485(out bool support)
		{
			strReturn = netRequest.WaitRequest(strCommandLine1, "?supportrs485" );
			support = (GetSingleCmdReturnValue(strReturn) == "1" ? true: false);
			return CheckResult(strReturn);
		}
		/// <summary>
		/// The value after the first "=" loses a leading "paratest=" before parsing; if TryParse
		/// fails, the out value is 0.
		/// </summary>
		public CmdResult GetRS485_BaudRateIndex(out int boudRateIndex)
		{
			strReturn = netRequest.WaitRequest(strCommandLine1, "?paratest=485speed" );
			string valueString = GetParaTestValue( GetSingleCmdReturnValue(strReturn) );
			int.TryParse(valueString, out boudRateIndex);
			return CheckResult(strReturn);
		}
		public CmdResult GetRS485_TypeIndex(out int typeIndex)
		{
			strReturn = netRequest.WaitRequest(strCommandLine1, "?paratest=485type" );
			string valueString = GetParaTestValue( GetSingleCmdReturnValue(strReturn) );
			int.TryParse(valueString, out typeIndex);
			return CheckResult(strReturn);
		}
		public CmdResult GetRS485_ID(out int ID)
		{
			strReturn = netRequest.WaitRequest(strCommandLine1, "?paratest=485ID" );
			string valueString = GetParaTestValue( GetSingleCmdReturnValue(strReturn) );
			int.TryParse(valueString, out ID);
			return CheckResult(strReturn);
		}
		public CmdResult GetRS485_MaxID(out int maxID)
		{
			strReturn = netRequest.WaitRequest(strCommandLine1, "?paratest=maxrs485id" );
			string valueString = GetParaTestValue( GetSingleCmdReturnValue(strReturn) );
			int.TryParse(valueString, out maxID);
			return CheckResult(strReturn);
		}
		public CmdResult GetRS232_BaudRateIndex(out int boudRateIndex)
		{
			strReturn = netRequest.WaitRequest(strCommandLine1, "?paratest=uartspeed" );
			string valueString = GetParaTestValue( GetSingleCmdReturnValue(strReturn) );
			int.TryParse(valueString, out boudRateIndex);
			return CheckResult(strReturn);
		}
		public CmdResult GetRS232_TypeIndex(out int typeIndex)
		{
			strReturn = netRequest.WaitRequest(strCommandLine1, "?paratest=uarttype" );
			string valueString = GetParaTestValue( GetSingleCmdReturnValue(strReturn) );
			int.TryParse(valueString, out typeIndex);
			return CheckResult(strReturn);
		}
		/// <summary>
		/// Each setter sends the value as text and returns only the mapped result code.
		/// </summary>
		public CmdResult SetRS485_BaudRateIndex(int boudRateIndex)
		{
			strReturn = netRequest.WaitRequest(strCommandLine1, "?set485speed=" + boudRateIndex.ToString() );
            return CheckResult(strReturn);
		}
		public CmdResult SetRS485_TypeIndex(int typeIndex)
		{
			strReturn = netRequest.WaitRequest(strCommandLine1, "?set485type=" + typeIndex.ToString() );
            return CheckResult(strReturn);
		}
		public CmdResult SetRS485_ID(int ID)
		{
			strReturn = netRequest.WaitRequest(strCommandLine1, "?set485id=" + ID.ToString() );
            return CheckResult(strReturn);
        }
        public CmdResult SetRS232_BaudRateIndex(int boudRateIndex)
        {
            strReturn = netRequest.WaitRequest(strCommandLine1, "?setuartspeed=" + boudRateIndex.ToString());
            return CheckResult(strReturn);
        }
        public CmdResult SetRS232_TypeIndex(int typeIndex)
        {
            strReturn = netRequest.WaitRequest(strCommandLine1, "?setuarttype=" + typeIndex.ToString());
            return CheckResult(strReturn);
        }
		#endregion
		#region ex methods
		/// <summary>
		/// Each value but LF matches a two-character code at the start of a reply; LF is the result
		/// for any other reply.
		/// </summary>
		public enum CmdResult
		{
			OK,
			UA,
			NG,
			UW,
			NS,
			LF
		};

		/// <summary>
		/// Null replies and replies of two characters or fewer give LF, so "OK" alone is LF while
		/// "NG\n" is NG; unknown prefixes also give LF.
		/// </summary>
		protected CmdResult CheckResult(string strResult)
		{
			CmdResult result = CmdResult.LF;
			if( strResult == null || strResult.Length <= 2) return result;
			switch(strResult.Substring(0,2))
			{
				case "OK" : result = CmdResult.OK; break;
				case "UA" : result = CmdResult.UA; break;
				case "NG" : result = CmdResult.NG; break;
				case "NS" : result = CmdResult.NS; break;
				case "UW" : result = CmdResult.UW; break;
				default : break;
			}
			return result;
		}
		/// <summary>
		/// Takes the text between the first "=" and the first newline, and only when the reply
		/// starts with "OK"; "OK a=12\nx" gives "12", and anything else gives "".
		/// </summary>
		private string GetSingleCmdReturnValue(string strResult)
		{
			string returnValue = "";
			int equalPos = strResult.IndexOf("=");
			int enterPos = strResult.IndexOf('\n');
			if ( equalPos != -1 && strResult.StartsWith("OK") )
			{
				returnValue = strResult.Substring( equalPos + 1, enterPos-equalPos-1 );
			}
			return returnValue;

		}
		/// <summary>
		/// Text without the prefix is returned unchanged.
		/// </summary>
		private string GetParaTestValue(string strResult)
		{
			string retValue = strResult;

			if ( strResult.StartsWith("paratest=") )
			{
				retValue = strResult.Substring("paratest=".Length);
			}
			return retValue;
		}
		#endregion
	}
}
