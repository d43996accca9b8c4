/*
 * Shows a title frame that holds either text or an image in one label. The caller switches between
 * the two through the text and image properties.
 */
using System.Windows.Forms;
using System.Drawing;

namespace ZalleRix.NoneSetting
{
	/// <summary>
	/// Summary description for CtrlDisplayPanel.
	/// </summary>
	public class CtrlDisplayPanel : Panel
	{
		#region FIELD
		private GroupBox groupBox;
		private Label displayBox;

		#endregion

		#region CONSTRUCTOR & RELEASE
		/// <summary>
		/// Constructor 
		/// </summary>
		public CtrlDisplayPanel()
		{
			this.groupBox=new GroupBox();
			this.groupBox.Dock=DockStyle.Fill;
			this.groupBox.Text="Title";
			this.displayBox=new Label();
			this.displayBox.Dock=DockStyle.Fill;
			// With AutoSize off, the docked label fills the group box instead of shrinking to its
			// text.
			this.displayBox.AutoSize=false;
			// "Title" and "TEST" stay visible until the properties are set.
			this.displayBox.Text="TEST";
			this.groupBox.Controls.Add(this.displayBox);
			this.Controls.Add(this.groupBox);
		}

		#endregion

		#region PROPERTY 
		
		public string Title
		{
			get 
			{
				return this.groupBox.Text;
			}
			set
			{
				this.groupBox.Text=value;
			}
		}

		public string ShowText
		{
			get 
			{
				return this.displayBox.Text;
			}
			set
			{
				// Clearing the image first keeps text and image mutually exclusive, so the last
				// property set wins.
				this.displayBox.BackgroundImage=null;
				this.displayBox.Text=value;
			}
		}
			
		public System.Drawing.Image ShowImage
		{
			get
			{
				return this.displayBox.BackgroundImage;
			}
			set
			{
				// Clearing the text first keeps the label showing only the image.
				this.displayBox.Text="";
				this.displayBox.BackgroundImage=value;
			}
		}

		#endregion
	}
}
