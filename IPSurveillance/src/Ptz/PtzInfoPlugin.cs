/*
 * Scans the application startup folder for PTZ plugin DLLs once, on first request, and hands the
 * loaded plugins to callers through a single shared instance.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using PtzPluginInterface;
using System.IO;

namespace IPSurveillance.Ptz
{
	internal class PtzInfoPlugin
	{
		private static PtzInfoPlugin mInstance;

		private IPtzInfo[] ptzs;

		private PtzInfoPlugin()
		{
			FileInfo[] files = PluginFactory.FindPtzPluginDlls(Application.StartupPath);
			ArrayList list = new ArrayList();
			for(int i = 0; i < files.Length; ++i)
			{
				// Any DLL whose plugin creation throws is skipped, so the others still load.
				try
				{
					IPtzInfo ptz = PluginFactory.CreatePtzInfo(files[i].FullName);
					list.Add(ptz);
				}
				catch(Exception)
				{
					
				}
			}

			// Becomes an empty array, not null, when nothing loads.
			ptzs = new IPtzInfo[list.Count];
			list.CopyTo(ptzs);
		}

		public static PtzInfoPlugin GetInstance()
		{
			if(mInstance == null)
			{
				mInstance = new PtzInfoPlugin();
			}
			return mInstance;
		}

		public IPtzInfo[] GetSupportPtzInfos()
		{
			return ptzs;
		}
	}
}
