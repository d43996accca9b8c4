/*
 * Panel that paints its own Text at one of the nine ContentAlignment positions, using ForeColor
 * and Font. Changing the size, the text or the alignment triggers a repaint, so the position is
 * recomputed from the current client area each time.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace IPSurveillance.Forms.Controls
{
	/// <summary>
	/// TextPanel 的摘要描述。
	/// </summary>
	public class TextPanel : System.Windows.Forms.Panel
	{
		/// <summary>
		/// Starts as MiddleCenter, matching the DefaultValue attribute on TextAlign.
		/// </summary>
		private ContentAlignment textAlign;
		/// <summary>
		/// 建構函數。
		/// </summary>
		public TextPanel()
		{
			this.textAlign = ContentAlignment.MiddleCenter;

			this.SizeChanged += new EventHandler(this.TextPanel_SizeChanged);
		}

		private void TextPanel_SizeChanged(object sender, System.EventArgs e) {
			// Refresh repaints at once, since every alignment except top-left depends on the
			// client size.
			this.Refresh();
		}

		/// <summary>
		/// 設定或取得文字對齊Panel 的方式。
		/// </summary>
		[Category("外觀"),
		Description("設定或取得文字對齊Panel 的方式"),
		DefaultValue(ContentAlignment.MiddleCenter)]
		public ContentAlignment TextAlign
		{
			get 
			{
				return this.textAlign;
			}
			set 
			{
				this.textAlign = value;
				// Invalidate queues a repaint so the text moves to the new position.
				this.Invalidate();
			}
		}


        /// <summary>
        /// Override the Text property so it is browsable and the panel
        /// redraws when it changes.
        /// </summary>
        [Browsable(true)]
        public override string Text {
            get { return base.Text; }
            set { base.Text = value; this.Invalidate(); }
        }

		/// <summary>
		/// 繪製面板。
		/// </summary>
		/// <param name="e">視窗 Paint 事件的引數。</param>
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			base.OnPaint (e);

			// Null, empty and whitespace-only text draw nothing beyond the base panel.
			if (Text != null && Text.Trim() != "") 
			{
				Brush theBrush = new SolidBrush(this.ForeColor);
				Graphics g = e.Graphics;
				// Measuring with the panel width as the limit lets long text wrap at that width,
				// and the height then covers all wrapped lines.
				SizeF theSizeF = g.MeasureString(Text, Font, this.Width);

				System.Drawing.Rectangle ClientRectangle = this.ClientRectangle;

				int posX = 0;
				int posY = 0;
				switch (this.TextAlign) 
				{
					case ContentAlignment.MiddleCenter:
						// Centering example: a client area 200 wide and text 60 wide give posX =
						// 100 - 30 = 70; fractional sizes are truncated by the int casts.
						posX = (ClientRectangle.Left + ClientRectangle.Right)/2 - (int)(theSizeF.Width/2);
						posY = (ClientRectangle.Top + ClientRectangle.Bottom)/2 - (int)(theSizeF.Height/2);
						break;
					case ContentAlignment.MiddleLeft:
						posX = ClientRectangle.Left;
						posY = (ClientRectangle.Top + ClientRectangle.Bottom)/2 - (int)(theSizeF.Height/2);
						break;
					case ContentAlignment.MiddleRight:
						// Right and bottom alignments subtract the whole text size, so the text
						// ends at that edge.
						posX = (ClientRectangle.Right - (int)theSizeF.Width);
						posY = (ClientRectangle.Top + ClientRectangle.Bottom)/2 - (int)(theSizeF.Height/2);
						break;
					case ContentAlignment.TopCenter:
						posX = (ClientRectangle.Left + ClientRectangle.Right)/2 - (int)(theSizeF.Width/2);
						posY = ClientRectangle.Top;
						break;
					case ContentAlignment.TopLeft:
						posX = ClientRectangle.Left;
						posY = ClientRectangle.Top;
						break;
					case ContentAlignment.TopRight:
						posX = (ClientRectangle.Right - (int)theSizeF.Width);
						posY = ClientRectangle.Top;
						break;
					case ContentAlignment.BottomCenter:
						posX = (ClientRectangle.Left + ClientRectangle.Right)/2 - (int)(theSizeF.Width/2);
						posY = (ClientRectangle.Bottom - (int)theSizeF.Height);
						break;
					case ContentAlignment.BottomLeft:
						posX = ClientRectangle.Left;
						posY = (ClientRectangle.Bottom - (int)theSizeF.Height);
						break;
					case ContentAlignment.BottomRight:
						posX = (ClientRectangle.Right - (int)theSizeF.Width);
						posY = (ClientRectangle.Bottom - (int)theSizeF.Height);
						break;
				}
				// Drawing into a rectangle of the measured size keeps the text within the area
				// that was measured.
				g.DrawString(Text, this.Font, theBrush, new RectangleF(posX, posY, theSizeF.Width, theSizeF.Height));
			} //if (Text != null && Text.Trim() != "") 
		}
	}
}
