/*
 * Wraps a ResourceManager over the ImageViewer.ResReader resources and exposes each viewer string
 * as a read-only property named after its key. Each get looks the string up again, so the result
 * follows the UI culture that is current at the time of the call.
 */
using System;
using System.Resources;

namespace ImageViewer
{
	/// <summary>
	/// Reads the viewer's strings from its resources (ResReader.resx)
	/// </summary>
	public class ResReader
	{
		/// <summary>
		/// The base name must match the embedded resource's namespace-qualified name. A key with no
		/// entry makes its property return null.
		/// </summary>
		private ResourceManager rm = new ResourceManager("ImageViewer.ResReader", typeof(ResReader).Assembly);

		public string NoThumbnails { get { return rm.GetString("NoThumbnails"); } }
		public string LoadThumbnails { get { return rm.GetString("LoadThumbnails"); } }
		public string btnReload { get { return rm.GetString("btnReload"); } }
		public string btnStop { get { return rm.GetString("btnStop"); } }
		public string btnClear { get { return rm.GetString("btnClear"); } }
		public string btnPrint { get { return rm.GetString("btnPrint"); } }
		public string btnDelete { get { return rm.GetString("btnDelete"); } }
		public string btnExit { get { return rm.GetString("btnExit"); } }
		public string ImageShow_Title1 { get { return rm.GetString("ImageShow_Title1"); } }
		public string ImageShow_Title2 { get { return rm.GetString("ImageShow_Title2"); } }
		public string ImageShow_Alarm { get { return rm.GetString("ImageShow_Alarm"); } }
		public string AlarmWord { get { return rm.GetString("AlarmWord"); } }
		public string ErrorWord { get { return rm.GetString("ErrorWord"); } }
		public string DelConfirm1 { get { return rm.GetString("DelConfirm1"); } }
		public string PrintError { get { return rm.GetString("PrintError"); } }
		public string PrintErrorTime { get { return rm.GetString("PrintErrorTime"); } }
		public string PrintString1 { get { return rm.GetString("PrintString1"); } }
		public string PrintString2 { get { return rm.GetString("PrintString2"); } }
	}
}
