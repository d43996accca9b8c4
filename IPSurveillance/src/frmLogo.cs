/*
 * Borderless splash form, centred on the screen, that shows the product long name from the INI
 * settings and the application's version. It has no behaviour of its own, so the caller shows and
 * closes it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using IPSurveillance.Utils;

namespace IPSurveillance
{
	/// <summary>
	/// Splash window shown while a main window is being built.
	/// </summary>
	public class frmLogo : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblProduct;
		private System.Windows.Forms.Label lblVersion;

		public frmLogo()
		{
			InitializeComponent();
			this.AutoScaleMode = AutoScaleMode.None;
			lblProduct.Text = StaticData.INISettings.AppProductLongName;
			lblVersion.Text = ISResource.frmMainU2 + " : " + Application.ProductVersion;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblProduct = new System.Windows.Forms.Label();
			this.lblVersion = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblProduct
			// 
			this.lblProduct.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblProduct.ForeColor = System.Drawing.Color.White;
			this.lblProduct.Location = new System.Drawing.Point(10, 40);
			this.lblProduct.Name = "lblProduct";
			this.lblProduct.Size = new System.Drawing.Size(380, 40);
			this.lblProduct.TabIndex = 0;
			this.lblProduct.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblVersion
			// 
			this.lblVersion.ForeColor = System.Drawing.Color.White;
			this.lblVersion.Location = new System.Drawing.Point(10, 100);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new System.Drawing.Size(380, 20);
			this.lblVersion.TabIndex = 1;
			this.lblVersion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// frmLogo
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.BackColor = System.Drawing.Color.SteelBlue;
			this.ClientSize = new System.Drawing.Size(400, 160);
			this.Controls.Add(this.lblProduct);
			this.Controls.Add(this.lblVersion);
			this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "frmLogo";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "frmLogo";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
