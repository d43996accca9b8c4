/*
 * Manages port mappings on the Windows Internet Connection Firewall through NETCONLib COM interop.
 * Each operation creates a new NetSharingManagerClass and acts only on the first connection it
 * enumerates. The host's address list is resolved once in the constructor, and AddPort targets the
 * first address in that list. Mappings are found by port and protocol when checking, and by name
 * when removing.
 */
using System;
using System.Net;
using NETCONLib;

namespace IPSurveillance.Utils
{     
	/// <summary>
	/// Summary description for ICF.
	/// </summary>
	public class  ICF
    {
		#region Member Variable

		/// <summary>
		/// Resolved once at construction, so address changes made later are not seen by AddPort.
		/// </summary>
		private IPHostEntry m_ipEntry;

		#endregion

		#region Constructor

		public ICF()
		{
			string strHostName = Dns.GetHostName();
			m_ipEntry = Dns.GetHostEntry(strHostName);
		}

		#endregion

		#region Operations

		public bool FirewallEnabled
		{
			get
			{
				bool bIsEnabled = false;

				NetSharingManagerClass netManager = new NetSharingManagerClass();

				System.Collections.IEnumerator netEnumerator = netManager.EnumEveryConnection.GetEnumerator();

				// Only the first enumerated connection is checked, and the result is false when no
				// connection exists.
				if (netEnumerator.MoveNext())
				{
					INetConnection con = (INetConnection)netEnumerator.Current;

					INetSharingConfiguration config = netManager.get_INetSharingConfigurationForINetConnection(con);

					if (config.InternetFirewallEnabled)
					{
						bIsEnabled = true;						
					}
				}

				return bIsEnabled;
			}
		}

		public bool isUdpPortEnabled(UInt16 intPortNumber)
		{
			NetSharingManagerClass netManager = new NetSharingManagerClass();

			System.Collections.IEnumerator netEnumerator = netManager.EnumEveryConnection.GetEnumerator();

			if (!netEnumerator.MoveNext())
			{
				return false;
			}
			INetConnection myConnection = (INetConnection)netEnumerator.Current;

			INetSharingConfiguration myConfig = netManager.get_INetSharingConfigurationForINetConnection(myConnection);

			INetSharingPortMappingCollection myPortCollection = myConfig.get_EnumPortMappings(tagSHARINGCONNECTION_ENUM_FLAGS.ICSSC_DEFAULT);

			System.Collections.IEnumerator myPortEnumerator = myPortCollection.GetEnumerator();

			while (myPortEnumerator.MoveNext())
			{
				INetSharingPortMapping myPorts = (INetSharingPortMapping)myPortEnumerator.Current;

				// A mapping matches only if its internal and external ports both equal the
				// requested port and its protocol is UDP. A TCP mapping on the same port returns
				// false.
				if ( (intPortNumber == myPorts.Properties.InternalPort) && (intPortNumber == myPorts.Properties.ExternalPort) && (myPorts.Properties.IPProtocol == 17))  //17 UDP, 6 TCP
				{			
					return true;
				}
			}

			return false;
		}

		public bool AddPort(string strPortName, bool bUdp, UInt16 usPort)
		{
			// Without a resolved address there is no target for the mapping, so nothing is added.
			if (m_ipEntry == null || m_ipEntry.AddressList.Length == 0)
			{
				return false;
			}

			IPAddress myIPAddress = m_ipEntry.AddressList[0];

			// If the first address equals the address built from 0x0100007F, no mapping is added.
			if (myIPAddress.Equals(new IPAddress(0x0100007F)))
			{
				return false;
			}

			NetSharingManagerClass netManager = new NetSharingManagerClass();

			System.Collections.IEnumerator netEnumerator = netManager.EnumEveryConnection.GetEnumerator();

			if (netEnumerator.MoveNext())
			{
				INetConnection myConnection = (INetConnection)netEnumerator.Current;

				INetSharingConfiguration myConfig = netManager.get_INetSharingConfigurationForINetConnection(myConnection);

				// The protocol byte comes from bUdp, the same port is used as both internal and
				// external port, and the target is the first host address as a string with target
				// type ICSTT_NAME.
				INetSharingPortMapping myNewPort = myConfig.AddPortMapping(strPortName,
					Convert.ToByte(bUdp ? 17 : 6),
					Convert.ToUInt16(usPort),
					Convert.ToUInt16(usPort),
					0,
					myIPAddress.ToString(),
					tagICS_TARGETTYPE.ICSTT_NAME);
				myNewPort.Enable();

				if(myNewPort == null)
				{
					return false;
				}
			}
			return true;
		}

		public bool RemovePort(string strPortName)
		{
			NetSharingManagerClass netManager = new NetSharingManagerClass();

			System.Collections.IEnumerator netEnumerator = netManager.EnumEveryConnection.GetEnumerator();

			if (!netEnumerator.MoveNext())
			{
				return false;
			}

			INetConnection myConnection = (INetConnection)netEnumerator.Current;

			INetSharingConfiguration myConfig = netManager.get_INetSharingConfigurationForINetConnection(myConnection);

			INetSharingPortMappingCollection myPortCollection = myConfig.get_EnumPortMappings(tagSHARINGCONNECTION_ENUM_FLAGS.ICSSC_DEFAULT);

			System.Collections.IEnumerator myPortEnumerator = myPortCollection.GetEnumerator();

			while (myPortEnumerator.MoveNext())
			{
				INetSharingPortMapping myPorts = (INetSharingPortMapping)myPortEnumerator.Current;

				// String == compares ordinally and is case-sensitive. Only the first matching
				// mapping is removed, so duplicate names need repeated calls.
				if (strPortName == myPorts.Properties.Name)
				{
					myConfig.RemovePortMapping(myPorts);
					return true;
				}
			}
			return false;
		}

		#endregion
	}
}
