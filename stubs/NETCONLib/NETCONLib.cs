// Stands in for NETCONLib, the Windows firewall (Internet Connection Firewall) COM library that
// Utils/ICF.cs calls: this host has no connection managed by it, so no firewall is reported.
using System.Collections;

namespace NETCONLib
{
	public enum tagSHARINGCONNECTION_ENUM_FLAGS { ICSSC_DEFAULT = 0 }

	public enum tagICS_TARGETTYPE { ICSTT_NAME = 0 }

	public interface INetConnection
	{
	}

	public interface INetSharingPortMappingProps
	{
		string Name { get; }
		byte IPProtocol { get; }
		int ExternalPort { get; }
		int InternalPort { get; }
	}

	public interface INetSharingPortMapping
	{
		INetSharingPortMappingProps Properties { get; }
		void Enable();
	}

	public interface INetSharingPortMappingCollection : IEnumerable
	{
	}

	public interface INetSharingConfiguration
	{
		bool InternetFirewallEnabled { get; }
		INetSharingPortMappingCollection get_EnumPortMappings(tagSHARINGCONNECTION_ENUM_FLAGS flags);
		INetSharingPortMapping AddPortMapping(string name, byte protocol, ushort externalPort, ushort internalPort,
			uint options, string targetName, tagICS_TARGETTYPE targetType);
		void RemovePortMapping(INetSharingPortMapping mapping);
	}

	public class NetSharingManagerClass
	{
		public IEnumerable EnumEveryConnection
		{
			get { return new INetConnection[0]; }
		}

		public INetSharingConfiguration get_INetSharingConfigurationForINetConnection(INetConnection connection)
		{
			return null;
		}
	}
}
