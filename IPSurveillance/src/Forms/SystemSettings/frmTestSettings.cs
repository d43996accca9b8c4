/*
 * Sends one test mail while the dialog is open and reports the outcome in the status label. The
 * caller must open it through the ShowDialog overload, which stores the client and message first.
 * The Shown handler then subscribes to SendCompleted and starts an asynchronous send, and the
 * completion handler turns the result into one of four messages.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Net.Mail;
using System.Net.Sockets;
using System.Windows.Forms;

namespace IPSurveillance.Forms.SystemSettings
{
	/// <summary>
	/// Sends the test mail it is given through the given client while it shows, then tells
	/// whether the mail went out or why not.
	/// </summary>
	public class frmTestSettings : Form
	{
		private Label lblTitle;
		private Label lblStatus;
		private Button btnClose;
		private SmtpClient client;
		private MailMessage msg;

		public frmTestSettings()
		{
			InitializeComponent();

			this.Text = ISResource.frmTestSettingsI01;
			this.lblTitle.Text = ISResource.frmTestSettingsU01;
			this.btnClose.Text = ISResource.commonWord_Close;
		}

		private void InitializeComponent()
		{
			this.lblTitle = new Label();
			this.lblStatus = new Label();
			this.btnClose = new Button();
			this.SuspendLayout();

			this.lblTitle.Font = new Font("Arial", 9F, FontStyle.Bold);
			this.lblTitle.Location = new Point(14, 14);
			this.lblTitle.Size = new Size(400, 32);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Location = new Point(14, 50);
			this.lblStatus.Size = new Size(400, 52);
			this.btnClose.DialogResult = DialogResult.Cancel;
			this.btnClose.Location = new Point(329, 110);
			this.btnClose.Size = new Size(85, 24);

			this.CancelButton = this.btnClose;
			this.AutoScaleMode = AutoScaleMode.None;
			this.ClientSize = new Size(428, 146);
			this.Controls.AddRange(new Control[] { this.lblTitle, this.lblStatus, this.btnClose });
			this.Font = new Font("Arial", 9F);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Shown += new EventHandler(this.frmTestSettings_Shown);
			this.ResumeLayout(false);
		}

		public DialogResult ShowDialog(SmtpClient client, MailMessage msg, IWin32Window owner)
		{
			this.client = client;
			this.msg = msg;
			return this.ShowDialog(owner);
		}

		private void frmTestSettings_Shown(object sender, EventArgs e)
		{
			this.lblStatus.Text = ISResource.frmTestSettingsU04;
			this.client.SendCompleted += new SendCompletedEventHandler(this.client_SendCompleted);
			try
			{
				this.client.SendAsync(this.msg, null);
			}
			catch(Exception ex)
			{
				// An exception thrown before the send starts is passed to the completion handler,
				// so it is reported the same way as a failed send.
				this.client_SendCompleted(this.client, new AsyncCompletedEventArgs(ex, false, null));
			}
		}

		private void client_SendCompleted(object sender, AsyncCompletedEventArgs e)
		{
			// The send can finish after the dialog was closed and disposed, and the label is then
			// left alone.
			if(this.IsDisposed)
				return;

			SmtpException smtpEx = e.Error as SmtpException;
			// A socket error inside the exception is checked before the status codes, so a network
			// failure gets its own message; anything else shows the generic text followed by the
			// exception message.
			if(e.Error == null)
				this.lblStatus.Text = ISResource.frmTestSettingsU02;
			else if(e.Error.InnerException is SocketException)
				this.lblStatus.Text = ISResource.frmTestSettingsU05;
			else if(smtpEx != null && (smtpEx.StatusCode == SmtpStatusCode.ClientNotPermitted || (int)smtpEx.StatusCode == 535))
				this.lblStatus.Text = ISResource.frmTestSettingsU06;
			else
				this.lblStatus.Text = ISResource.frmTestSettingsU03 + e.Error.Message;
		}
	}
}
