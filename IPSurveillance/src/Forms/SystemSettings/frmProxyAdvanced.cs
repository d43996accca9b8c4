/*
 * Lets the user edit a WebProxy handed in by the caller: the constructor fills the address, port
 * and bypass boxes from it, and OK validates them and stores the result in m_WebProxy, which the
 * caller reads through Proxy. The Authentication button opens frmProxyAuthentication on the same
 * m_WebProxy object, so credentials entered there are written straight onto it. On OK the address
 * goes through frmGlobalSettings.CopyProxy before the bypass list is applied.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net;

namespace IPSurveillance.Forms.SystemSettings
{
	/// <summary>
	/// Proxy address, the addresses that bypass it and, through frmProxyAuthentication, its credentials.
	/// </summary>
	public class frmProxyAdvanced : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox gbxServers;
		private System.Windows.Forms.Label lblAddress;
		private System.Windows.Forms.TextBox txtAddress;
		private System.Windows.Forms.Label lblPort;
		private System.Windows.Forms.TextBox txtPort;
		private System.Windows.Forms.GroupBox gbxExceptions;
		private System.Windows.Forms.Label lblExceptions;
		private System.Windows.Forms.TextBox txtExceptions;
		private System.Windows.Forms.Label lblSeparate;
		private System.Windows.Forms.Button btnAuthentication;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Starts as the proxy passed to the constructor and is replaced on OK by what CopyProxy
		/// returns.
		/// </summary>
		private WebProxy m_WebProxy;

		public frmProxyAdvanced(WebProxy wp)
		{
			InitializeComponent();
			InitializeRes();
			AutoScaleMode = AutoScaleMode.None;
			m_WebProxy = wp;
			// With no address the host and port boxes stay empty, which OK reads as no proxy
			// address.
			if (wp.Address != null)
			{
				txtAddress.Text = wp.Address.Host;
				txtPort.Text = wp.Address.Port.ToString();
			}
			// Joined with semicolons to match what SetBypassList splits on; {"10.*", "intranet"}
			// shows as "10.*;intranet".
			txtExceptions.Text = String.Join(";", wp.BypassList);
		}

		private void InitializeRes()
		{
			// Overwrites the designer's texts, so it must run after InitializeComponent creates
			// the controls.
			Text = ISResource.frmProxyAdvancedI01;
			gbxServers.Text = ISResource.frmProxyAdvancedI02;
			lblAddress.Text = ISResource.frmProxyAdvancedI03;
			lblPort.Text = ISResource.frmProxyAdvancedI04;
			gbxExceptions.Text = ISResource.frmProxyAdvancedI05;
			lblExceptions.Text = ISResource.frmProxyAdvancedI06;
			lblSeparate.Text = ISResource.frmProxyAdvancedI07;
			btnAuthentication.Text = ISResource.frmProxyAdvancedI09;
			btnOK.Text = ISResource.commonWord_OK;
			btnCancel.Text = ISResource.commonWord_Cancel;
		}

		/// <summary>
		/// The proxy as set when the dialog closed with OK.
		/// </summary>
		public WebProxy Proxy
		{
			get
			{
				return m_WebProxy;
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.gbxServers = new System.Windows.Forms.GroupBox();
			this.lblAddress = new System.Windows.Forms.Label();
			this.txtAddress = new System.Windows.Forms.TextBox();
			this.lblPort = new System.Windows.Forms.Label();
			this.txtPort = new System.Windows.Forms.TextBox();
			this.gbxExceptions = new System.Windows.Forms.GroupBox();
			this.lblExceptions = new System.Windows.Forms.Label();
			this.txtExceptions = new System.Windows.Forms.TextBox();
			this.lblSeparate = new System.Windows.Forms.Label();
			this.btnAuthentication = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.gbxServers.SuspendLayout();
			this.gbxExceptions.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbxServers
			// 
			this.gbxServers.Controls.Add(this.lblAddress);
			this.gbxServers.Controls.Add(this.txtAddress);
			this.gbxServers.Controls.Add(this.lblPort);
			this.gbxServers.Controls.Add(this.txtPort);
			this.gbxServers.Location = new System.Drawing.Point(12, 8);
			this.gbxServers.Name = "gbxServers";
			this.gbxServers.Size = new System.Drawing.Size(376, 76);
			this.gbxServers.TabIndex = 0;
			this.gbxServers.TabStop = false;
			this.gbxServers.Text = "Servers";
			// 
			// lblAddress
			// 
			this.lblAddress.Location = new System.Drawing.Point(12, 20);
			this.lblAddress.Name = "lblAddress";
			this.lblAddress.Size = new System.Drawing.Size(250, 18);
			this.lblAddress.TabIndex = 0;
			this.lblAddress.Text = "Proxy address :";
			// 
			// txtAddress
			// 
			this.txtAddress.Location = new System.Drawing.Point(12, 42);
			this.txtAddress.Name = "txtAddress";
			this.txtAddress.Size = new System.Drawing.Size(250, 21);
			this.txtAddress.TabIndex = 1;
			// 
			// lblPort
			// 
			this.lblPort.Location = new System.Drawing.Point(276, 20);
			this.lblPort.Name = "lblPort";
			this.lblPort.Size = new System.Drawing.Size(88, 18);
			this.lblPort.TabIndex = 2;
			this.lblPort.Text = "Port :";
			// 
			// txtPort
			// 
			this.txtPort.Location = new System.Drawing.Point(276, 42);
			this.txtPort.MaxLength = 5;
			this.txtPort.Name = "txtPort";
			this.txtPort.Size = new System.Drawing.Size(88, 21);
			this.txtPort.TabIndex = 3;
			// 
			// gbxExceptions
			// 
			this.gbxExceptions.Controls.Add(this.lblExceptions);
			this.gbxExceptions.Controls.Add(this.txtExceptions);
			this.gbxExceptions.Controls.Add(this.lblSeparate);
			this.gbxExceptions.Location = new System.Drawing.Point(12, 90);
			this.gbxExceptions.Name = "gbxExceptions";
			this.gbxExceptions.Size = new System.Drawing.Size(376, 128);
			this.gbxExceptions.TabIndex = 1;
			this.gbxExceptions.TabStop = false;
			this.gbxExceptions.Text = "Exceptions";
			// 
			// lblExceptions
			// 
			this.lblExceptions.Location = new System.Drawing.Point(12, 20);
			this.lblExceptions.Name = "lblExceptions";
			this.lblExceptions.Size = new System.Drawing.Size(352, 18);
			this.lblExceptions.TabIndex = 0;
			this.lblExceptions.Text = "Do not use the proxy for addresses beginning with:";
			// 
			// txtExceptions
			// 
			this.txtExceptions.Location = new System.Drawing.Point(12, 42);
			this.txtExceptions.Multiline = true;
			this.txtExceptions.Name = "txtExceptions";
			this.txtExceptions.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtExceptions.Size = new System.Drawing.Size(352, 56);
			this.txtExceptions.TabIndex = 1;
			// 
			// lblSeparate
			// 
			this.lblSeparate.Location = new System.Drawing.Point(12, 102);
			this.lblSeparate.Name = "lblSeparate";
			this.lblSeparate.Size = new System.Drawing.Size(352, 18);
			this.lblSeparate.TabIndex = 2;
			this.lblSeparate.Text = "Use semicolons ( ; ) to separate entries.";
			// 
			// btnAuthentication
			// 
			this.btnAuthentication.Location = new System.Drawing.Point(12, 228);
			this.btnAuthentication.Name = "btnAuthentication";
			this.btnAuthentication.Size = new System.Drawing.Size(120, 25);
			this.btnAuthentication.TabIndex = 2;
			this.btnAuthentication.Text = "&Authentication...";
			this.btnAuthentication.Click += new System.EventHandler(this.btnAuthentication_Click);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(212, 228);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(85, 25);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(303, 228);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(85, 25);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			// 
			// frmProxyAdvanced
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.Color.LightBlue;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(400, 264);
			this.Controls.Add(this.gbxServers);
			this.Controls.Add(this.gbxExceptions);
			this.Controls.Add(this.btnAuthentication);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmProxyAdvanced";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Proxy Settings";
			this.gbxServers.ResumeLayout(false);
			this.gbxServers.PerformLayout();
			this.gbxExceptions.ResumeLayout(false);
			this.gbxExceptions.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		private void btnAuthentication_Click(object sender, System.EventArgs e)
		{
			frmProxyAuthentication frm = new frmProxyAuthentication(m_WebProxy);
			frm.ShowDialog(this);
			frm.Dispose();
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			Uri address = null;
			// A blank address skips the port check and leaves address null.
			if (txtAddress.Text.Trim() != "")
			{
				int port;
				// Accepts 1 to 65535: "8080" passes, while "0", "70000" or "abc" alert and keep
				// the dialog open.
				if (!int.TryParse(txtPort.Text, out port) || port <= 0 || port > 65535)
				{
					MessageBox.Show(ISResource.frmProxyAdvancedU01, ISResource.commonWord_Alert, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					txtPort.Focus();
					return;
				}
				try
				{
					address = new WebProxy(txtAddress.Text.Trim(), port).Address;
				}
				catch (UriFormatException)
				{
					MessageBox.Show(ISResource.frmGlobalSettingsU04, ISResource.commonWord_Alert, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					txtAddress.Focus();
					return;
				}
			}
			// Must come before SetBypassList, which writes to m_WebProxy, because this line
			// replaces that object.
			m_WebProxy = frmGlobalSettings.CopyProxy(m_WebProxy, address);
			// Each entry is kept as typed; WebProxy takes them as patterns of the addresses it bypasses.
			SetBypassList();
			DialogResult = DialogResult.OK;
			Close();
		}

		private void SetBypassList()
		{
			System.Collections.ArrayList al = new System.Collections.ArrayList();
			// Line breaks also separate entries, so "a; b\r\nc;;" yields a, b and c with blanks
			// dropped.
			foreach (string entry in txtExceptions.Text.Split(';', '\r', '\n'))
			{
				if (entry.Trim() != "")
				{
					al.Add(entry.Trim());
				}
			}
			m_WebProxy.BypassList = (string[])al.ToArray(typeof(string));
		}
	}
}
