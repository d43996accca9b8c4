/*
 * Shows one image in a modal dialog with a caption line above it. The caller passes both to the
 * constructor, and on Load the form sizes itself to the image height.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ImageViewer
{
	/// <summary>
	/// Summary description for ImageShow.
	/// </summary>
	public class frmImageShow : System.Windows.Forms.Form
	{
		/// <summary>
		/// Fixed form width set on Load, whatever the width of the image.
		/// </summary>
		private int intMaxFormWidth = 718;
		private Label label1;
		private PictureBox pictureBox1;
		private System.ComponentModel.Container components = null;

		public frmImageShow(Image img, string title)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			pictureBox1.Image = img;
			label1.Text = title;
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.label1 = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.Location = new System.Drawing.Point(16, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(672, 16);
			this.label1.TabIndex = 0;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Location = new System.Drawing.Point(16, 32);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(672, 552);
			this.pictureBox1.TabIndex = 1;
			this.pictureBox1.TabStop = false;
			// 
			// frmImageShow
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(704, 598);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.label1);
			this.Name = "frmImageShow";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Image View";
			this.Load += new System.EventHandler(this.frmImageShow_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void frmImageShow_Load(object sender, System.EventArgs e)
		{
			this.Width = intMaxFormWidth;
			// Adds 75 pixels for the caption row and the window frame, so a 400-pixel-tall image
			// gives a 475-pixel form; the image must be non-null by this point.
			this.Height = pictureBox1.Image.Height + 75;
		}
	}
}
