using System;

namespace IPSurveillance.Utils
{
	/// <summary>
	/// Which Windows version runs this program; every flag is false on other systems.
	/// </summary>
	public class OSVersion
	{
		private bool m_XP;
		private bool m_XPSP1;
		private bool m_XPSP2;
		private bool m_WIN2003;

		public OSVersion()
		{
			OperatingSystem os = Environment.OSVersion;
			if (os.Platform == PlatformID.Win32NT && os.Version.Major == 5)
			{
				if (os.Version.Minor == 1)
				{
					// XP without a service pack, with SP1 or with SP2
					m_XPSP1 = os.ServicePack == "Service Pack 1";
					m_XPSP2 = os.ServicePack == "Service Pack 2";
					m_XP = !m_XPSP1 && !m_XPSP2;
				}
				else if (os.Version.Minor == 2)
				{
					m_WIN2003 = true;
				}
			}
		}

		public bool XP { get { return m_XP; } }
		public bool XPSP1 { get { return m_XPSP1; } }
		public bool XPSP2 { get { return m_XPSP2; } }
		public bool WIN2003 { get { return m_WIN2003; } }
	}
}
