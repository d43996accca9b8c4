/*
 * Builds a fixed-size dialog with four coloured swatches, each with its resource text beside it.
 * The texts and colours arrays are paired by index, so they must keep the same length and order.
 * One button serves as both accept and cancel, so the dialog closes with DialogResult.OK either
 * way.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IPSurveillance.Forms
{
	/// <summary>
	/// Colour key of frmPlayBack's recording bar (scbRecTrace): the brushes DisplayRecStatus paints
	/// each kind of recording with.
	/// </summary>
	public class frmPlaybackLegend : System.Windows.Forms.Form
	{
		public frmPlaybackLegend()
		{
			string[] texts = new string[] { ISResource.frmPlaybackLegendI02, ISResource.frmPlaybackLegendI03, ISResource.frmPlaybackLegendI04, ISResource.frmPlaybackLegendI05 };
			Color[] colors = new Color[] { Color.LightBlue, Color.Yellow, Color.Red, Color.Red };
			for (int i = 0; i < texts.Length; i++)
			{
				Panel pnl = new Panel();
				pnl.BackColor = colors[i];
				pnl.BorderStyle = BorderStyle.FixedSingle;
				// Row i sits at y = 12 + 26i. For example, the fourth row (i = 3) is at 90 and
				// ends at 108, above the button at 124.
				pnl.SetBounds(12, 12 + i * 26, 40, 18);
				Label lbl = new Label();
				lbl.Text = texts[i];
				lbl.SetBounds(60, 14 + i * 26, 200, 18);
				this.Controls.Add(pnl);
				this.Controls.Add(lbl);
			}
			Button btnClose = new Button();
			btnClose.Text = ISResource.frmPlaybackLegendI06;
			btnClose.DialogResult = DialogResult.OK;
			btnClose.SetBounds(176, 124, 85, 23);
			this.Controls.Add(btnClose);
			this.AcceptButton = btnClose;
			this.CancelButton = btnClose;
			this.Text = ISResource.frmPlaybackLegendI01;
			this.ClientSize = new Size(273, 158);
			this.Font = new Font("Arial", 9F);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
		}
	}
}
