/*
 * Builds a fixed help dialog in code: the five resource texts are stacked as labels, the first and
 * third in bold, above a single button that closes it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IPSurveillance.Forms
{
	/// <summary>
	/// Tells the LAN and Internet connect modes of the add-device wizard apart.
	/// </summary>
	public class frmConnectModeTip : System.Windows.Forms.Form
	{
		public frmConnectModeTip()
		{
			Font bold = new Font("Arial", 9F, FontStyle.Bold);
			string[] texts = { ISResource.frmConnectModeTipI02, ISResource.frmConnectModeTipI03,
				ISResource.frmConnectModeTipI04, ISResource.frmConnectModeTipI05, ISResource.frmConnectModeTipI06 };
			for (int i = 0; i < texts.Length; i++)
			{
				Label label = new Label();
				label.Text = texts[i];
				// Labels are 28 pixels apart starting at y=12, so the fifth starts at 124 and ends
				// at 150, just above the button at 156.
				label.Location = new Point(12, 12 + i * 28);
				label.Size = new Size(360, 26);
				if (i == 0 || i == 2)
					label.Font = bold;
				this.Controls.Add(label);
			}
			Button btnClose = new Button();
			btnClose.Text = ISResource.frmConnectModeTipI07;
			btnClose.DialogResult = DialogResult.OK;
			btnClose.Location = new Point(277, 156);
			btnClose.Size = new Size(95, 24);
			this.Controls.Add(btnClose);
			this.AcceptButton = btnClose;
			// The one button is both the accept and the cancel button, so Enter and Escape both
			// close the dialog with OK.
			this.CancelButton = btnClose;
			this.Text = ISResource.frmConnectModeTipI01;
			this.Font = new Font("Arial", 9F);
			this.ClientSize = new Size(384, 192);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
		}
	}
}
