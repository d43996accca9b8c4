using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace ZalleRix.NoneSetting
{
	/// <summary>
	/// Summary description for CtrlBrowserButton.
	/// </summary>
	public class CtrlBrowserButton : System.Windows.Forms.Button
	{
		public string UrlStr
		{
			get
			{
				return urlStr;
			}
			set
			{
				urlStr=value;
			}
		}
		private string urlStr="";
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public CtrlBrowserButton()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// The hand cursor marks the button as a link.
			this.Cursor=Cursors.Hand;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Click+=new EventHandler(MelralinBrowserButton_Click);
		}
		#endregion

		private void MelralinBrowserButton_Click(object sender, EventArgs e)
		{
			// Quotes are stripped and the URL wrapped in one pair so it reaches the browser as a
			// single argument even with spaces; null opens an empty address.
			string url=(urlStr==null) ? "" : urlStr.Replace("\"","");
			// Start throws if the browser cannot be launched; the click handler does not catch it.
			System.Diagnostics.Process.Start("IExplore.exe","\""+url+"\"");
		}
	}
}
