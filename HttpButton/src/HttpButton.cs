/*
 * Wraps a Windows Forms button so that each click passes the HttpString text, plus an empty second
 * argument, to a NetRequest's DoRequest. InitHttpInfo creates that NetRequest, so it must run
 * before the first click.
 */
namespace HttpButton
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using RenroRen;

	[ToolboxBitmap(typeof(HttpButton))]
	[ToolboxItem(true)]
	public class HttpButton : System.Windows.Forms.Button
	{
		private string httpstring;
		protected NetRequest netRequest;

		private System.ComponentModel.Container components = null;

		public HttpButton()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Starting empty means a click before HttpString is set passes an empty string rather
			// than null.
			httpstring = "";
			this.Click += new EventHandler(HttpButton_Click);
		}

		private void HttpButton_Click(object sender, EventArgs e)
		{
			netRequest.DoRequest(httpstring, "");
		}

		public void InitHttpInfo(string strHostname, int port, System.Net.WebProxy wp, string UserName, string Password)
		{
			// Each call replaces the previous NetRequest, so later clicks use the newest
			// connection settings.
			netRequest = new NetRequest(strHostname, port, wp, UserName, Password);
			netRequest.Timeout = 10000;
		}

		[Description("http Go!"), Category("HttpString"), DefaultValue(""), Bindable(true)] 
		public string HttpString
		{
			get{return httpstring;}
			set{httpstring = value;}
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

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
	}
}
