/*
 * Browses a folder chosen through drive, directory and file list boxes and fills a list view with
 * thumbnails of its image files. A BackgroundWorker builds the thumbnails and hands each one to
 * the UI thread through Invoke. Selecting, viewing, printing and deleting entries all read the
 * full path kept in each item's second subitem. GetImageFromFile loads a picture and checks it for
 * a JPEG or GIF signature and two XOR checksums; when all pass, it reads a timestamp from the
 * header, which the viewer dialog and the printed page show. Starting a load first stops any
 * running one, and closing the form waits for the worker to finish.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Text;
using ImageViewer;
using System.Drawing.Printing;
using System.Threading;
using System.Globalization;

namespace ImageViewer
{	
	/// <summary>
	/// Image Viewer
	/// </summary>
	public class frmImageViewer : System.Windows.Forms.Form
	{	
		/// <summary>
		/// Thumbnail cell size in pixels; the constructor gives it to imgList in place of the
		/// designer's 92x92, and ThumbnailConverter draws bitmaps of exactly this size.
		/// </summary>
		private const int intImgWidth = 94;
		private const int intImgHeight = 94;
		/// <summary>
		/// Written on the worker thread for each file and passed to the UI thread through Invoke;
		/// null marks a file that could not be decoded.
		/// </summary>
		private Image imgThumbnail;
		private Image imgOriginal;
		private Image imgError;
		/// <summary>
		/// Set together with showDateTime and showImage by GetImageFromFile; printDoc_PrintPage
		/// reads all three, so they carry state from PrintItems into the print callback.
		/// </summary>
		private bool isMelralinPic;
		private DateTime showDateTime;
		private Image showImage;

		private ResReader rsReader;

		private Microsoft.VisualBasic.Compatibility.VB6.DriveListBox drvBox;
		private Microsoft.VisualBasic.Compatibility.VB6.DirListBox dirBox;
		private Microsoft.VisualBasic.Compatibility.VB6.FileListBox fileBox;
		private ListView lstImgViewer;
		private ImageList imgList;
		private Label lblLoadedMsg;
		private ImageList imgTools;
		private PrintDocument printDoc;
		private Button btnReload;
		private ToolTip toolTip1;
		private Button btnStop;
		private Button btnClear;
		private Button btnPrint;
		private Button btnDelete;
		private Button btnExit;
		private GroupBox groupBox1;
		private Panel pnlLeft;
		private Splitter splitter1;
		private Panel pnlRight;
		private ContextMenu contextMenu1;
		private MenuItem miPrint;
		private MenuItem miDelete;
		private BackgroundWorker bgWorker;
		private IContainer components;

		#region MainToolbarState
		
		/// <summary>
		/// Two independent groups: Loading and Stop switch the reload, stop, clear and exit
		/// buttons, while SelectedImage and NonSelectedImage switch print and delete.
		/// </summary>
		public enum MainToolBarState
		{
			Loading = 0,
			Stop	= 1,
			SelectedImage = 2,
			NonSelectedImage = 3
		};

		#endregion

		#region Constructor & Destructor

		public frmImageViewer()
		{
			InitializeComponent();

			AutoScaleMode = AutoScaleMode.None;	// Don't touch this line

			rsReader = new ResReader();
			Width = 704;
			showDateTime = DateTime.MinValue;
			drvBox.Drive = "c:";
			fileBox.Pattern = "*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.ico";

			lstImgViewer.Sorting = SortOrder.None;
			lstImgViewer.Items.Clear();
			SetToolbarState(MainToolBarState.NonSelectedImage);
			imgList.ImageSize = new Size(intImgWidth, intImgHeight);
			imgList.Images.Clear();
			// The error image comes from an embedded resource; it is shrunk once here and reused
			// for every file that fails to decode.
			Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("ImageViewer.Pictures.errorImageFile.gif");
			imgError = ThumbnailConverter(Image.FromStream(manifestResourceStream), intImgWidth, intImgHeight);

			// Both calls are needed because each state changes only its own button group; together
			// they enable reload and clear and disable stop, print and delete.
			SetToolbarState(MainToolBarState.Stop);
			SetToolbarState(MainToolBarState.NonSelectedImage);

			lblLoadedMsg.Text = rsReader.NoThumbnails;

			toolTip1.SetToolTip(btnReload, rsReader.btnReload);
			toolTip1.SetToolTip(btnStop, rsReader.btnStop);
			toolTip1.SetToolTip(btnClear, rsReader.btnClear);
			toolTip1.SetToolTip(btnPrint, rsReader.btnPrint);
			toolTip1.SetToolTip(btnDelete, rsReader.btnDelete);
			toolTip1.SetToolTip(btnExit, rsReader.btnExit);

			miPrint.Text = rsReader.btnPrint;
			miDelete.Text = rsReader.btnDelete;

			string iconFilePath = Application.StartupPath + "\\imgViewer.ICO";
			// The icon file next to the executable is optional; without it the designer's icon
			// stays.
			if (File.Exists(iconFilePath))
			{
				this.Icon = new System.Drawing.Icon(iconFilePath);
			}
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

		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmImageViewer));
			this.drvBox = new Microsoft.VisualBasic.Compatibility.VB6.DriveListBox();
			this.dirBox = new Microsoft.VisualBasic.Compatibility.VB6.DirListBox();
			this.fileBox = new Microsoft.VisualBasic.Compatibility.VB6.FileListBox();
			this.lstImgViewer = new System.Windows.Forms.ListView();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.miPrint = new System.Windows.Forms.MenuItem();
			this.miDelete = new System.Windows.Forms.MenuItem();
			this.imgList = new System.Windows.Forms.ImageList(this.components);
			this.lblLoadedMsg = new System.Windows.Forms.Label();
			this.imgTools = new System.Windows.Forms.ImageList(this.components);
			this.printDoc = new System.Drawing.Printing.PrintDocument();
			this.btnReload = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.btnStop = new System.Windows.Forms.Button();
			this.btnClear = new System.Windows.Forms.Button();
			this.btnPrint = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnExit = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.pnlLeft = new System.Windows.Forms.Panel();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.pnlRight = new System.Windows.Forms.Panel();
			this.bgWorker = new System.ComponentModel.BackgroundWorker();
			this.groupBox1.SuspendLayout();
			this.pnlLeft.SuspendLayout();
			this.pnlRight.SuspendLayout();
			this.SuspendLayout();
			// 
			// drvBox
			// 
			this.drvBox.Dock = System.Windows.Forms.DockStyle.Top;
			this.drvBox.FormattingEnabled = true;
			this.drvBox.Location = new System.Drawing.Point(0, 0);
			this.drvBox.Name = "drvBox";
			this.drvBox.Size = new System.Drawing.Size(128, 21);
			this.drvBox.TabIndex = 0;
			this.drvBox.SelectedIndexChanged += new System.EventHandler(this.drvBox_SelectedIndexChanged);
			// 
			// dirBox
			// 
			this.dirBox.Dock = System.Windows.Forms.DockStyle.Top;
			this.dirBox.FormattingEnabled = true;
			this.dirBox.IntegralHeight = false;
			this.dirBox.Location = new System.Drawing.Point(0, 21);
			this.dirBox.Name = "dirBox";
			this.dirBox.Size = new System.Drawing.Size(128, 179);
			this.dirBox.TabIndex = 1;
			this.dirBox.DoubleClick += new System.EventHandler(this.dirBox_DoubleClick);
			// 
			// fileBox
			// 
			this.fileBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.fileBox.FormattingEnabled = true;
			this.fileBox.Location = new System.Drawing.Point(0, 200);
			this.fileBox.Name = "fileBox";
			this.fileBox.Pattern = "*.*";
			this.fileBox.Size = new System.Drawing.Size(128, 186);
			this.fileBox.TabIndex = 2;
			// 
			// lstImgViewer
			// 
			this.lstImgViewer.Activation = System.Windows.Forms.ItemActivation.OneClick;
			this.lstImgViewer.ContextMenu = this.contextMenu1;
			this.lstImgViewer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstImgViewer.LargeImageList = this.imgList;
			this.lstImgViewer.Location = new System.Drawing.Point(0, 0);
			this.lstImgViewer.MultiSelect = false;
			this.lstImgViewer.Name = "lstImgViewer";
			this.lstImgViewer.Size = new System.Drawing.Size(565, 394);
			this.lstImgViewer.TabIndex = 4;
			this.lstImgViewer.UseCompatibleStateImageBehavior = false;
			this.lstImgViewer.DoubleClick += new System.EventHandler(this.lstImgViewer_DoubleClick);
			this.lstImgViewer.SelectedIndexChanged += new System.EventHandler(this.lstImgViewer_SelectedIndexChanged);
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miPrint,
            this.miDelete});
			this.contextMenu1.Popup += new System.EventHandler(this.contextMenu1_Popup);
			// 
			// miPrint
			// 
			this.miPrint.Index = 0;
			this.miPrint.Text = "Print";
			this.miPrint.Click += new System.EventHandler(this.miPrint_Click);
			// 
			// miDelete
			// 
			this.miDelete.Index = 1;
			this.miDelete.Text = "Delete";
			this.miDelete.Click += new System.EventHandler(this.miDelete_Click);
			// 
			// imgList
			// 
			this.imgList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imgList.ImageSize = new System.Drawing.Size(92, 92);
			this.imgList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// lblLoadedMsg
			// 
			this.lblLoadedMsg.AutoSize = true;
			this.lblLoadedMsg.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblLoadedMsg.Location = new System.Drawing.Point(307, 24);
			this.lblLoadedMsg.Name = "lblLoadedMsg";
			this.lblLoadedMsg.Size = new System.Drawing.Size(133, 16);
			this.lblLoadedMsg.TabIndex = 5;
			this.lblLoadedMsg.Text = "No thumbnails loaded";
			// 
			// imgTools
			// 
			this.imgTools.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgTools.ImageStream")));
			this.imgTools.TransparentColor = System.Drawing.Color.Transparent;
			this.imgTools.Images.SetKeyName(0, "");
			this.imgTools.Images.SetKeyName(1, "");
			this.imgTools.Images.SetKeyName(2, "");
			this.imgTools.Images.SetKeyName(3, "");
			this.imgTools.Images.SetKeyName(4, "");
			this.imgTools.Images.SetKeyName(5, "");
			// 
			// printDoc
			// 
			this.printDoc.DocumentName = "[Image]";
			this.printDoc.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDoc_PrintPage);
			// 
			// btnReload
			// 
			this.btnReload.ImageIndex = 0;
			this.btnReload.ImageList = this.imgTools;
			this.btnReload.Location = new System.Drawing.Point(4, 8);
			this.btnReload.Name = "btnReload";
			this.btnReload.Size = new System.Drawing.Size(48, 48);
			this.btnReload.TabIndex = 10;
			this.btnReload.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.btnReload.Click += new System.EventHandler(this.btnReload_Click);
			// 
			// btnStop
			// 
			this.btnStop.ImageIndex = 1;
			this.btnStop.ImageList = this.imgTools;
			this.btnStop.Location = new System.Drawing.Point(52, 8);
			this.btnStop.Name = "btnStop";
			this.btnStop.Size = new System.Drawing.Size(48, 48);
			this.btnStop.TabIndex = 11;
			this.btnStop.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
			// 
			// btnClear
			// 
			this.btnClear.ImageIndex = 2;
			this.btnClear.ImageList = this.imgTools;
			this.btnClear.Location = new System.Drawing.Point(100, 8);
			this.btnClear.Name = "btnClear";
			this.btnClear.Size = new System.Drawing.Size(48, 48);
			this.btnClear.TabIndex = 12;
			this.btnClear.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
			// 
			// btnPrint
			// 
			this.btnPrint.ImageIndex = 3;
			this.btnPrint.ImageList = this.imgTools;
			this.btnPrint.Location = new System.Drawing.Point(148, 8);
			this.btnPrint.Name = "btnPrint";
			this.btnPrint.Size = new System.Drawing.Size(48, 48);
			this.btnPrint.TabIndex = 13;
			this.btnPrint.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
			// 
			// btnDelete
			// 
			this.btnDelete.ImageIndex = 4;
			this.btnDelete.ImageList = this.imgTools;
			this.btnDelete.Location = new System.Drawing.Point(196, 8);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(48, 48);
			this.btnDelete.TabIndex = 14;
			this.btnDelete.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// btnExit
			// 
			this.btnExit.ImageIndex = 5;
			this.btnExit.ImageList = this.imgTools;
			this.btnExit.Location = new System.Drawing.Point(244, 8);
			this.btnExit.Name = "btnExit";
			this.btnExit.Size = new System.Drawing.Size(48, 48);
			this.btnExit.TabIndex = 15;
			this.btnExit.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.btnReload);
			this.groupBox1.Controls.Add(this.btnStop);
			this.groupBox1.Controls.Add(this.btnClear);
			this.groupBox1.Controls.Add(this.btnPrint);
			this.groupBox1.Controls.Add(this.btnDelete);
			this.groupBox1.Controls.Add(this.btnExit);
			this.groupBox1.Controls.Add(this.lblLoadedMsg);
			this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(696, 60);
			this.groupBox1.TabIndex = 16;
			this.groupBox1.TabStop = false;
			// 
			// pnlLeft
			// 
			this.pnlLeft.Controls.Add(this.fileBox);
			this.pnlLeft.Controls.Add(this.dirBox);
			this.pnlLeft.Controls.Add(this.drvBox);
			this.pnlLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.pnlLeft.Location = new System.Drawing.Point(0, 60);
			this.pnlLeft.Name = "pnlLeft";
			this.pnlLeft.Size = new System.Drawing.Size(128, 394);
			this.pnlLeft.TabIndex = 17;
			// 
			// splitter1
			// 
			this.splitter1.Location = new System.Drawing.Point(128, 60);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(3, 394);
			this.splitter1.TabIndex = 18;
			this.splitter1.TabStop = false;
			// 
			// pnlRight
			// 
			this.pnlRight.Controls.Add(this.lstImgViewer);
			this.pnlRight.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlRight.Location = new System.Drawing.Point(131, 60);
			this.pnlRight.Name = "pnlRight";
			this.pnlRight.Size = new System.Drawing.Size(565, 394);
			this.pnlRight.TabIndex = 19;
			// 
			// bgWorker
			// 
			this.bgWorker.WorkerSupportsCancellation = true;
			this.bgWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgWorker_DoWork);
			this.bgWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgWorker_RunWorkerCompleted);
			// 
			// frmImageViewer
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(696, 454);
			this.Controls.Add(this.pnlRight);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.pnlLeft);
			this.Controls.Add(this.groupBox1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "frmImageViewer";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Image View";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmImageViewer_Closing);
			this.Load += new System.EventHandler(this.frmImageViewer_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.pnlLeft.ResumeLayout(false);
			this.pnlRight.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region WinFormEvent

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.Run(new frmImageViewer());
		}

		private void frmImageViewer_Load(object sender, System.EventArgs e)
		{
			// Mono's page settings throw without a printer; with none there is nothing to convert.
			if( RegionInfo.CurrentRegion.IsMetric && printDoc.PrinterSettings.IsValid )
			{
				// On metric systems the margins are converted from tenths of a millimetre to
				// display units, which are hundredths of an inch.
				printDoc.DefaultPageSettings.Margins = PrinterUnitConvert.Convert(printDoc.DefaultPageSettings.Margins, PrinterUnit.TenthsOfAMillimeter, PrinterUnit.Display);
			}

			// GroupBox Size
			groupBox1.Size = new Size(696, 60);

			// Toolbar Button Size
			btnReload.Size = new Size(48, 48);
			btnStop.Size = new Size(48, 48);
			btnClear.Size = new Size(48, 48);
			btnPrint.Size = new Size(48, 48);
			btnDelete.Size = new Size(48, 48);
			btnExit.Size = new Size(48, 48);
		}

		private void frmImageViewer_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Waits for any thumbnail load to stop, so the worker does not call Invoke on a form
			// that is closing.
			EndAddImageToListView();
		}

		private void drvBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				// Choosing a drive moves the directory list to it, and the file list follows;
				// thumbnails load only on a directory double-click or Reload.
				dirBox.Path = drvBox.Drive;
				fileBox.Path = dirBox.Path;
				dirBox.Refresh();
				fileBox.Refresh();

				Application.DoEvents();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void dirBox_DoubleClick(object sender, EventArgs e)
		{
			try
			{
				fileBox.Path = dirBox.Path;
				fileBox.Refresh();
				// Cancels any running load and starts a new one for the folder just chosen.
				BeginAddImageToListView();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void lstImgViewer_DoubleClick(object sender, EventArgs e)
		{
			if( lstImgViewer.SelectedItems.Count == 0 )
				return;

			// Subitem 1 holds the full path built in bgWorker_DoWork; the item's Text is only the
			// file name.
			string itemFilePath = lstImgViewer.SelectedItems[0].SubItems[1].Text;

			showImage = GetImageFromFile(itemFilePath, out isMelralinPic, out showDateTime);

			string showTitle = "";

			// Only a file that passed both checksums has a timestamp for the title; any other file
			// gets a fixed title, and a warning is shown first.
			if(isMelralinPic)
				showTitle = string.Format(rsReader.ImageShow_Title1, showDateTime.ToShortDateString() + " " + showDateTime.ToShortTimeString());
			else
			{
				showTitle = string.Format(rsReader.ImageShow_Title2);
				MessageBox.Show(rsReader.ImageShow_Alarm, rsReader.AlarmWord, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}

			frmImageShow showImageForm = new frmImageShow(showImage, showTitle);
			showImageForm.ShowDialog();
		}

		private void lstImgViewer_SelectedIndexChanged(object sender, EventArgs e)
		{
			if( lstImgViewer.SelectedItems.Count == 0 )
				SetToolbarState(MainToolBarState.NonSelectedImage);
			else
			{
				// Keeps the file list's selection matched by file name; FindStringExact returns -1
				// when nothing matches, which leaves no entry selected.
				fileBox.SelectedIndex = fileBox.FindStringExact(lstImgViewer.SelectedItems[0].Text);
				SetToolbarState(MainToolBarState.SelectedImage);
			}
		}

		private void btnReload_Click(object sender, System.EventArgs e)
		{
			BeginAddImageToListView();
		}

		private void btnStop_Click(object sender, System.EventArgs e)
		{
			EndAddImageToListView();
		}

		private void btnClear_Click(object sender, System.EventArgs e)
		{
			ClearItems();
		}

		private void btnPrint_Click(object sender, System.EventArgs e)
		{
			PrintItems();
		}

		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			DeleteItems();
		}

		private void btnExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void contextMenu1_Popup(object sender, System.EventArgs e)
		{
			// Exact type comparison, so a ListView subclass would not match.
			if(contextMenu1.SourceControl.GetType() == typeof(ListView))
			{
				ListView tempListView = (ListView)contextMenu1.SourceControl;
				if(tempListView.SelectedItems.Count != 0)
				{
					miPrint.Enabled = true;
					miDelete.Enabled = true;
				}
				else
				{
					miPrint.Enabled = false;
					miDelete.Enabled = false;
				}
			}
		}

		private void miPrint_Click(object sender, System.EventArgs e)
		{
			PrintItems();
		}

		private void miDelete_Click(object sender, System.EventArgs e)
		{
			DeleteItems();
		}

		#endregion

		private void SetToolbarState(MainToolBarState state)
		{
			switch(state)
			{
				case MainToolBarState.Loading:
					btnReload.Enabled = false;
					btnStop.Enabled = true;
					btnClear.Enabled = false;
					btnExit.Enabled = true;
					break;

				case MainToolBarState.Stop:
					btnReload.Enabled = true;
					btnStop.Enabled = false;
					btnClear.Enabled = true;
					btnExit.Enabled = true;
					break;

				case MainToolBarState.NonSelectedImage:
					btnPrint.Enabled = false;
					btnDelete.Enabled = false;
					break;

				case MainToolBarState.SelectedImage:
					btnPrint.Enabled = true;
					btnDelete.Enabled = true;
					break;
			}
		}

		private void ClearItems()
		{
			// Clearing is refused while the worker is adding items, since it would go on adding to
			// the emptied list.
			if(bgWorker.IsBusy)
				return;

			lstImgViewer.Items.Clear();
			SetToolbarState(MainToolBarState.NonSelectedImage);
			// Stays disabled until a load ends and the Stop state enables it again.
			btnClear.Enabled = false;
		}

		private void PrintItems()
		{
			// Expects a selected item; the print button and the context menu item are enabled from
			// the selection state.
			string itemFilePath = lstImgViewer.SelectedItems[0].SubItems[1].Text;

			// printDoc_PrintPage reads showImage, isMelralinPic and showDateTime, so they must be set
			// before Print is called.
			showImage = GetImageFromFile(itemFilePath, out isMelralinPic, out showDateTime);
			
			if(showImage == null)
			{
				MessageBox.Show(rsReader.PrintError, rsReader.ErrorWord, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// Print raises PrintPage on this thread, and that handler draws from the fields just
			// set.
			printDoc.Print();
		}

		private void printDoc_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
		{
			// Layout: a line with the current time, a line with the file's timestamp, one blank
			// line, then the image at its own size from the top-left margin.
			float x = e.MarginBounds.Left;
			float y = e.MarginBounds.Top;
			float fy = y;
			Font printFont = new Font("Arial", 10);
	
			string myTimeString = "";

			if(isMelralinPic)
				myTimeString = showDateTime.ToShortDateString() + " " + showDateTime.ToShortTimeString();
			else
				myTimeString = rsReader.PrintErrorTime;

			Graphics g = e.Graphics;

			g.DrawString(rsReader.PrintString1 + " " + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString()
				, printFont, Brushes.Black, x, fy, new StringFormat());

			// Example: with a font 16 units high, the second line starts 16 below the first and
			// the image 32 below the second.
			fy += printFont.GetHeight(g);

			g.DrawString(rsReader.PrintString2 + " " + myTimeString, printFont, Brushes.Black, x, fy, new StringFormat());

			fy += (printFont.GetHeight(g) * 2);

			g.DrawImage(showImage, x, fy);

			e.HasMorePages = false;
		}

		private void DeleteItems()
		{
			if(lstImgViewer.SelectedItems.Count == 0)
				return;

			try
			{
				if(lstImgViewer.SelectedItems.Count == 1)
				{
					// Single item select
					ListViewItem itemToDelete = lstImgViewer.SelectedItems[0];
					string filePathToDelete = itemToDelete.SubItems[1].Text;
					string fileNameDelete = itemToDelete.Text;

					// Button2 makes Cancel the default in both confirmation prompts.
					DialogResult dr = MessageBox.Show(string.Format(rsReader.DelConfirm1, fileNameDelete), rsReader.AlarmWord, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
					if(dr == DialogResult.OK)
					{
						File.Delete(filePathToDelete);
						itemToDelete.Remove();
						fileBox.Refresh();
					}
				}
				else
				{
					// multiple items select
					DialogResult dr = MessageBox.Show(string.Format("Are you sure that you want to delete these {0} items?", lstImgViewer.SelectedItems.Count)
						, "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);

					if(dr == DialogResult.OK)
					{
						// The selected items are copied first because Remove changes SelectedItems
						// while it is being walked.
						ListViewItem[] itemToDeleteList = new ListViewItem[lstImgViewer.SelectedItems.Count];

						for(int i=0;i<=lstImgViewer.SelectedItems.Count-1;i++)
						{
							ListViewItem tempItem = lstImgViewer.SelectedItems[i];
							itemToDeleteList[i] = tempItem;
						}
						for(int i=0;i<=itemToDeleteList.Length-1;i++)
						{
							ListViewItem tempItem = itemToDeleteList[i];
							string tempFilePath = tempItem.SubItems[1].Text;
							// A failure here ends the loop; files already handled stay deleted,
							// and the error is shown by the catch below.
							File.Delete(tempFilePath);
							tempItem.Remove();
						}

						// fileBox refresh
						fileBox.Refresh();
					}
				}
			}
			catch(Exception e)
			{
				MessageBox.Show("Error : " + e.Message);
			}
		}

		/// <summary>
		/// Get Image from file 
		/// </summary>
		/// <param name="filePath">File to Load</param>
		/// <param name="isMelralinPic">True = Appropriate Picture, False = Not Appropriate</param>
		/// <param name="dateTime">Timestamp from File</param>
		/// <returns>Image</returns>
		private Image GetImageFromFile(string filePath, out bool isMelralinPic, out DateTime dateTime)
		{
			// These defaults mean the file is not a checked picture: the decoded image (null if
			// decoding fails), isMelralinPic false and a MinValue timestamp.
			Image retImg = null;
			isMelralinPic = false;
			dateTime = DateTime.MinValue;

			byte b;
			FileStream fs = null;
			try
			{
				fs = File.OpenRead(filePath);
				retImg = Image.FromStream(fs);

				// Rewinds after Image.FromStream has read, so the raw bytes are read from the
				// start.
				fs.Position = 0;
				// Files of 68 bytes or fewer come back as plain images without checks; longer
				// files are read whole into memory.
				if(fs.Length <= 68)	// Short picture
				{
					return retImg;
				}

				byte[] data = new byte[fs.Length];
				fs.Read(data, 0, data.Length);

				// Accepts only data starting with the JPEG start-of-image bytes FF D8 or the ASCII
				// signature "GIF".
				if( !((data[0] == 0xff && data[1] == 0xd8) || (data[0] == 0x47 && data[1] == 0x49 && data[2] == 0x46)))
				{
					// Not Appropriate Image -> return current retImg
					return retImg;
				}

				// Header Checksum Read & Calculate
				b = data[12];
				// Header checksum: the XOR of bytes 12 through 19, which are also the timestamp
				// bytes, must equal byte 6; for example, 0x01, 0x02 and six zeros give 0x03.
				for(int i = 13; i <= 19; i++)
				{
					b ^= data[i];
				}
		
				if(b != data[6])
				{
					// Header Checksum Error -> return current retImg
					return retImg;
				}

				// Data Checksum Read & Calculate
				b = data[64];
				// Data checksum: the XOR of every byte from offset 64 to the end must equal byte
				// 7.
				for(int i = 65; i <= data.Length-1; i++)
				{
					b ^= data[i];
				}

				if(b != data[7])
				{
					// Data Chekcsum Error -> return current retImg
					return retImg;
				}

				// *** We get appropriate image here :) ***//

				isMelralinPic = true;

				// The year is little-endian in bytes 12 and 13, so 0x10 and 0x02 give 16 + 512 =
				// 528; month, day, hour, minute, second and millisecond come from bytes 15, 14,
				// 17, 16, 19 and 18.
				dateTime = new DateTime(data[12] + (data[13] << 8), data[15], data[14], data[17], data[16], data[19], data[18]);

				// End
				fs.Close();
				fs = null;
			}
			catch(Exception)
			{
				// On any exception, retImg and the out values are returned as they stood at that
				// point, and retImg may be null.
				if(fs != null)
				{
					fs.Close();
				}
			}
			finally
			{
				// Also closes the stream on the early returns above.
				if(fs != null)
				{
					fs.Close();
				}
			}

			return retImg;
		}

		private void BeginAddImageToListView()
		{
			// RunWorkerAsync throws while the worker is busy, so a running load is cancelled and
			// awaited first.
			if(bgWorker.IsBusy)
			{
				EndAddImageToListView();
			}
			lblLoadedMsg.Text = rsReader.NoThumbnails;
			SetToolbarState(MainToolBarState.Loading);
			// Lets the label and buttons repaint before the list is cleared.
			Application.DoEvents();

			lstImgViewer.Items.Clear();
			SetToolbarState(MainToolBarState.NonSelectedImage);
			// Items and images are cleared together, so each new item's ImageIndex, taken as the
			// last image added, points at its own thumbnail.
			imgList.Images.Clear();

			bgWorker.RunWorkerAsync();
		}

		private void EndAddImageToListView()
		{
			bgWorker.CancelAsync();
			// Pumps messages instead of blocking: the worker's Invoke waits for the UI thread to
			// run AddImageInvoke before the worker can see the cancellation and finish.
			while(bgWorker.IsBusy)
				Application.DoEvents();
		}

		private delegate void AddImageCallback(Image img, ListViewItem item, string display);

		/// <summary>
		/// Runs on the UI thread; the image is added before the item, so Count-1 is the index of
		/// this item's thumbnail.
		/// </summary>
		private void AddImageInvoke(Image img, ListViewItem item, string display)
		{
			if(img != null)
			{
				imgList.Images.Add(img);
			}
			else
			{
				imgList.Images.Add(imgError);
			}

			item.ImageIndex = imgList.Images.Count-1;
			lstImgViewer.Items.Add(item);
			lblLoadedMsg.Text = display;
		}

		/// <summary>
		/// Returns a w x h bitmap with the image centred in the inner (w-2) x (h-2) area and a
		/// light grey one-pixel frame around it.
		/// </summary>
		private Image ThumbnailConverter(Image image, int w, int h)
		{
			Bitmap retBmp = new Bitmap(w, h);
			Graphics g = Graphics.FromImage(retBmp);

			// area of bmp
			int areaWidth = w - 2;
			int areaHeight = h - 2;

			int drawWidth;
			int drawHeight;

			// Images no larger than the cell are drawn unscaled, and larger ones shrink by the
			// smaller ratio, keeping their aspect. Example: 200x100 in a 94 cell gives ratios 0.46
			// and 0.92, so it is drawn at 92x46 from (1, 24).
			if(image.Width <= w && image.Height <= h)
			{
				drawWidth = image.Width;
				drawHeight = image.Height;

				g.DrawImage(image, (areaWidth - drawWidth) / 2 + 1, (areaHeight - drawHeight) / 2 + 1, drawWidth, drawHeight);
			}
			else
			{
				double rateX = (double)areaWidth / (double)image.Width;
				double rateY = (double)areaHeight / (double)image.Height;
				double drawRate = Math.Min(rateX, rateY);

				drawWidth = (int)((double)image.Width * drawRate);
				drawHeight = (int)((double)image.Height * drawRate);

				g.DrawImage(image, (areaWidth - drawWidth) / 2 + 1, (areaHeight - drawHeight) / 2 + 1, drawWidth, drawHeight);
			}

			Pen p = new Pen(Color.FromArgb(236, 236, 236), 1f);
			g.DrawRectangle(p, 0, 0, w - 1, h - 1);

			g.Dispose();
			return retBmp;
		}

		/// <summary>
		/// Runs on a pool thread; for each file name it builds an item with the name as Text and
		/// the full path as its second subitem.
		/// </summary>
		private void bgWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			BackgroundWorker worker = sender as BackgroundWorker;
			AddImageCallback ac = new AddImageCallback(AddImageInvoke);

			string fileName_temp;
			string path = fileBox.Path;
			string filePath_temp;
			string[] items_temp;
			ListViewItem item_temp;

			ListBox tempFileBox = fileBox;
			for(int i=0;i<=tempFileBox.Items.Count-1;i++)
			{
				// Cancellation is checked once per file, so Stop takes effect after the current
				// thumbnail.
				if(worker.CancellationPending)
				{
					break;
				}

				fileName_temp = tempFileBox.Items[i].ToString();
				filePath_temp = Path.Combine(path, fileName_temp);
				items_temp = new string[] { fileName_temp, filePath_temp };
				item_temp = new ListViewItem(items_temp);

				try
				{
					// GDI+ throws OutOfMemoryException for files it cannot decode, and such a
					// file gets the error thumbnail.
					imgOriginal = Image.FromFile(filePath_temp);
					imgThumbnail = ThumbnailConverter(imgOriginal, intImgWidth, intImgHeight);
					// release the file so it can be deleted later
					imgOriginal.Dispose();
				}
				catch(System.OutOfMemoryException)
				{
					imgThumbnail = null;
				}
				// Invoke waits until the UI thread has added the item; the progress text gets the
				// 1-based position and the total, for example "3" and "10" for the third of ten
				// files.
				this.Invoke(ac, new object[] { imgThumbnail, item_temp, string.Format(rsReader.LoadThumbnails, (i+1).ToString(), tempFileBox.Items.Count.ToString()) });
				Thread.Sleep(15);
			}
			e.Result = true;
		}

		private void bgWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			// Runs on the UI thread once the loop ends, whether it finished or was cancelled, and
			// enables reload and clear again.
			SetToolbarState(MainToolBarState.Stop);
		}

		
	}
}
