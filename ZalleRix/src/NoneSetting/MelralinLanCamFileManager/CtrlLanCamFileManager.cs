/*
 * Shows the files on a device's storage as a tree and lets the user view, download and erase them.
 * CreateTree fetches a file list through delegates bound from DelegateFileManager and parses it
 * with delegates bound from Parser, so both must be set before a tree is built or a node is
 * selected. Selecting a TAG node loads its JPG children on first use, and selecting a JPG or AVI
 * node fills the display panel. Downloads ask for a path through a save dialog whose FileOk
 * handler sets a flag. Building the tree and erasing both refresh the capacity bar.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using LorsaVex.Net;
using LayoutManager;

namespace ZalleRix.NoneSetting.MelralinLanCamFileManager
{
    public partial class CtrlLanCamFileManager : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Replaced on every CreateTree call; DonwloadAllProcess walks its direct children.
        /// </summary>
        private System.Windows.Forms.TreeNode rootTreeNode;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        /// <summary>
        /// Set only by the FileOk handler when the user confirms the dialog, then read and cleared
        /// by GetSaveFileName, so a cancelled dialog leaves it false.
        /// </summary>
        private bool isFileOK = false;
        /// <summary>
        /// Names the root node; btnSave_Click compares the selected node's text with it to skip the
        /// root.
        /// </summary>
        private string RootNodeName = "";
		private CtrlDisplayPanel displayControl;
		public CtrlDisplayPanel DisplayControl
		{
			get 
			{
				return displayControl;
			}
			set 
			{
				displayControl = value;
			}
		}

        public CtrlLanCamFileManager()
        {
            // 這個呼叫是 Windows.Forms 設計工具所必須的。
            InitializeComponent();

            // Must run after InitializeComponent because it overwrites texts on the controls
            // created there with localized resource strings.
            InitializeRes();
            //Saving FileDialog
            this.saveFileDialog = new SaveFileDialog();
            // GetSaveFileName ignores the result of ShowDialog and relies on this handler's flag
            // to tell OK from Cancel.
            saveFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(saveFileDialog_FileOk);
            //Layout
			this.SuspendLayout();
			gridControl.Manager = new GridLayout(1,3);       
			gridControl.Size = new System.Drawing.Size(150, 20);
			gridControl.Dock = System.Windows.Forms.DockStyle.Bottom;
			gridControl.Location = new System.Drawing.Point(0, 127);
			gridControl.Name = "gridControl";
			gridControl.TabStop = false;
			// The three buttons are moved into gridControl, which is docked below the tree.
			gridControl.Controls.Add(this.btnRefresh);
			gridControl.Controls.Add(this.btnSave);
			gridControl.Controls.Add(this.btnDelete);
			this.Controls.Add(gridControl);            

            treeFileList.ImageList = treeNodeImages;
			
			this.ResumeLayout();
            
        }
		private void InitializeRes()
		{	
			CamSettingLibResource.Culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
			this.label5.Text = CamSettingLibResource.CtrlLanCamFileManager_Total;
			this.label7.Text = CamSettingLibResource.CtrlLanCamFileManager_KBytes;

			this.itemDownload.Text = CamSettingLibResource.CtrlLanCamFileManager_itemDownload;
			this.itemErase.Text = CamSettingLibResource.CtrlLanCamFileManager_itemErase;

			this.btnRefresh.Text = CamSettingLibResource.CtrlLanCamFileManager_btnRefresh;
			this.btnSave.Text = CamSettingLibResource.CtrlLanCamFileManager_btnSave;
			this.btnDelete.Text = CamSettingLibResource.CtrlLanCamFileManager_btnDelete;

			RootNodeName = CamSettingLibResource.CtrlLanCamFileManager_RootNodeName;
		}

        #region Methods
		/// <summary>
		/// A null assignment is ignored and keeps the earlier parser and its delegates. The
		/// delegates ending in 2 read the format CreateTree tries first; the others serve the
		/// fallback and the JPG listing.
		/// </summary>
		public LanCamFileListParser Parser
		{
			get {return parser;}
			set 
			{
				if (value != null)
				{
					parser = value;

					this.fileListParserTag = new FileListParserTag(parser.TagParser);
					this.fileListParserAvi = new FileListParserAvi(parser.AviParser);					
					this.fileListParserJpg = new FileListParserJpg(parser.JpgParser);

					this.fileListParserTag2 = new FileListParserTag2(parser.TagParser2);
					this.fileListParserAvi2 = new FileListParserAvi2(parser.AviParser2);
				}
			}
		}
		public string Filter
		{
			get {return myFilter;}
			set {myFilter = value;}
		}

		/// <summary>
		/// A null assignment is ignored; otherwise all six device delegates are rebound to the new
		/// manager.
		/// </summary>
		public IDFileManager DelegateFileManager
		{
			get { return delegateFileManager;}
			set 
			{ 
				if (value != null)
				{
					delegateFileManager = value;

					this.receiveFileList = new ReceiveFileList(delegateFileManager.ReceiveFileList);
					this.receiveFileList2 = new ReceiveFileList2(delegateFileManager.ReceiveFileList2);

					this.sendFormatCommand = new SendFormatCommand(delegateFileManager.SendFormatCommand);
					this.sendDeleteCommand = new SendDeleteCommand(delegateFileManager.SendDeleteCommand);
					this.sendStorageCapacityCommand = new SendStorageCapacityCommand(delegateFileManager.SendStorageCapacityCommand);
					this.sendReceiveFileCommand = new SendReceiveFileCommand(delegateFileManager.SendReceiveFileCommand);						
				}
			}
		}
		public StorageType Storage
		{
			get{ return storageType;}
			set{ storageType = value;}
		}
		public delegate Stream ReceiveFileList(string fileName,StorageType type);
		public delegate Stream ReceiveFileList2(string fileName,StorageType type);
		public delegate void SendFormatCommand(StorageType type);
		public delegate void SendDeleteCommand(string fileName,StorageType type);
		public delegate StorageCapacity SendStorageCapacityCommand(StorageType type);
		public delegate Stream SendReceiveFileCommand(string fileName,StorageType type);
		private ReceiveFileList receiveFileList;
		private ReceiveFileList2 receiveFileList2;
		private SendDeleteCommand sendDeleteCommand;
		private SendFormatCommand sendFormatCommand;
		private SendStorageCapacityCommand sendStorageCapacityCommand;
		private SendReceiveFileCommand sendReceiveFileCommand;
		private string myFilter;
		private IDFileManager delegateFileManager;
		public delegate IList FileListParserTag(Stream stream);
		public delegate IList FileListParserAvi(Stream stream);
		public delegate IList FileListParserJpg(Stream stream, LanCamFileItemNode node);
		private FileListParserTag fileListParserTag;
		private FileListParserAvi fileListParserAvi;
		private FileListParserJpg fileListParserJpg;

		public delegate IList FileListParserTag2(Stream stream);
		public delegate IList FileListParserAvi2(Stream stream);
		private FileListParserTag2 fileListParserTag2;
		private FileListParserAvi2 fileListParserAvi2;


		private LanCamFileListParser parser;
        /// <summary>
        /// Kept so the Refresh button can rebuild the same kind of tree; btnRefresh_Click does
        /// nothing while it is TYPE_UNKNOW.
        /// </summary>
        private LanCamFileItemType treeType;
		
		StorageType storageType;
        /// <summary>
        /// An explicit Filter wins; without one, TYPE_TAG uses "*.TAG", TYPE_AVI uses "*.AVI", and
        /// any other type returns with the tree untouched.
        /// </summary>
        public void CreateTree(LanCamFileItemType type)
        {
            // Stored before the filter check, so even a type that returns early becomes the one
            // Refresh asks for.
            treeType = type;
            var strFilter = "";
            if ((myFilter == null) || (myFilter.Length == 0))
            {
                if (type == LanCamFileItemType.TYPE_TAG)
                {
                    strFilter = "*.TAG";
                }
                else if (type == LanCamFileItemType.TYPE_AVI)
                {
                    strFilter = "*.AVI";
                }
                else
                {
                    // Returns before BeginUpdate, so no EndUpdate is owed.
                    return;
                }
            }
            else
            {
                strFilter = myFilter;
            }
            IList itemList = null;

            // Paired with EndUpdate in the finally block so the tree redraws and the cursor resets
            // even when listing throws.
            treeFileList.BeginUpdate();
            try
            {
                Cursor = Cursors.WaitCursor;

                treeFileList.Nodes.Clear();

                var rootItem = new LanCamFileItem();
                rootItem.fileName = RootNodeName;
                rootItem.type = LanCamFileItemType.TYPE_UNKNOW;           

                rootTreeNode = new LanCamFileItemNode(rootItem);

                var isCompleted = false;
                // The second list format is tried first, and any exception here is swallowed so
                // the first format is used instead.
                try
                {
                    using (Stream stream = receiveFileList2(strFilter, storageType))
                    {
                        // An empty stream counts as failure and falls through to the first format.
                        // With a custom filter and a type other than TAG or AVI, isCompleted
                        // becomes true while itemList stays null.
                        if (stream.Length > 0)
                        {
                            if (type == LanCamFileItemType.TYPE_TAG)
                            {
                                itemList = fileListParserTag2(stream);
                            }
                            else if (type == LanCamFileItemType.TYPE_AVI)
                            {
                                itemList = fileListParserAvi2(stream);
                            }

                            isCompleted = true;
                        }
                    }
                }
                catch (Exception)
                {
                }

                if (!isCompleted)
                {
                    // The fallback is outside any catch, so its exceptions leave CreateTree after
                    // the finally block runs.
                    using (Stream stream = receiveFileList(strFilter, storageType))
                    {
                        if (type == LanCamFileItemType.TYPE_TAG)
                        {
                            itemList = fileListParserTag(stream);
                        }
                        else if (type == LanCamFileItemType.TYPE_AVI)
                        {
                            itemList = fileListParserAvi(stream);
                        }
                    }
                }

                // A null list still yields a root node, just with no children.
                if (itemList != null)
                {
                    foreach (LanCamFileItem item in itemList)
                    {
                        rootTreeNode.Nodes.Add(new LanCamFileItemNode(item));
                    }
                }
                // The root is added and capacity refreshed even when the list is empty.
                rootTreeNode.Expand();
                treeFileList.Nodes.Add(rootTreeNode);

                //refresh storage capacity
                UpdateStorageCapacity();
            }
            finally
            {
                Cursor = Cursors.Default;

                treeFileList.EndUpdate();
            }
        }
        /// <summary>
        /// Requests a listing named after the tag file and hands the node to the JPG parser, then
        /// adds each returned item as a child. Callers guard against loading twice by testing alarm
        /// or Nodes.Count first.
        /// </summary>
        public void CreateJpegNode(LanCamFileItemNode tagNode)
        {
            IList itemList;
            using (Stream stream = receiveFileList(tagNode.Item.fileName, storageType))
            {
                itemList = fileListParserJpg(stream, tagNode);
            }

            foreach (LanCamFileItem item in itemList)
            {
                tagNode.Nodes.Add(new LanCamFileItemNode(item));
            }            
            tagNode.Expand();
        }
        private void treeFileList_AfterSelect(object sender, TreeViewEventArgs e)
        {
            LanCamFileItemNode itemNode = treeFileList.SelectedNode as LanCamFileItemNode;
            if (itemNode != null)
            {
                // Any file node enables both buttons; the cases below then adjust them.
                btnDelete.Enabled = true;
                btnSave.Enabled = true;
                if (displayControl != null)
                {
                    displayControl.Title = itemNode.Item.fileName;
                }

                switch (itemNode.Item.type)
                {
                    case LanCamFileItemType.TYPE_TAG:

                        // A null alarm is taken to mean the children are not loaded yet. The
                        // second test repeats after loading, so the summary appears only if alarm
                        // is then set; otherwise the panel keeps its earlier content.
                        if (itemNode.alarm == null)
                        {
                            CreateJpegNode(itemNode);
                        }

                        if (itemNode.alarm != null)
                        {
                            var strInfo = new StringBuilder();
                            strInfo.Append(CamSettingLibResource.CtrlLanCamFileManager_TagStartTime + ":\n" + itemNode.alarm.startTime);
                            strInfo.Append("\n\n");
                            strInfo.Append(CamSettingLibResource.CtrlLanCamFileManager_TagStopTime + ":\n" + itemNode.alarm.stopTime);
                            strInfo.Append("\n\n");
                            strInfo.Append(CamSettingLibResource.CtrlLanCamFileManager_TagCount + " :" + itemNode.alarm.count);

                            if (displayControl != null)
                            {
                                displayControl.ShowText = strInfo.ToString();
                                displayControl.Refresh();
                            }
                        }

                        btnDelete.Enabled = true;
                        btnSave.Enabled = true;
                        break;
                    case LanCamFileItemType.TYPE_JPG:
                        if (displayControl != null)
                        {
                            try
                            {
                                using (Stream imageStream = sendReceiveFileCommand(itemNode.Item.fileName, storageType))
                                {
                                    // Streams under 100 bytes are reported as not found instead of
                                    // being decoded as an image.
                                    if (imageStream.Length < 100)
                                    {
                                        ShowErrorMsg(itemNode.Item.fileName + " " + CamSettingLibResource.CtrlLanCamFileManager_notfound);
                                    }
                                    else
                                    {
                                        // The image is scaled to the panel's current size before
                                        // display.
                                        displayControl.ShowImage = CtrlImageBox.ResizeImage(Image.FromStream(imageStream), displayControl.Size);
                                        displayControl.Refresh();
                                    }
                                }                                
                            }
                            catch (Exception exp)
                            {
                                ShowErrorMsg(exp.Message);
                            }
                        }
                        // JPG children cannot be downloaded or erased on their own, matching the
                        // empty context menu built for them in menuNormal_Popup.
                        btnDelete.Enabled = false;
                        btnSave.Enabled = false;
                        break;
                    case LanCamFileItemType.TYPE_AVI:

                        var strAviInfo = new StringBuilder();
                        strAviInfo.Append(CamSettingLibResource.CtrlLanCamFileManager_FTime + " :\n" + itemNode.Item.time);
                        strAviInfo.Append("\n\n");

                        // The size is shown as stored, followed by "K".
                        strAviInfo.Append(CamSettingLibResource.CtrlLanCamFileManager_FSize + " :" + itemNode.Item.size + "K");                        
                        if (displayControl != null)
                        {
                            displayControl.ShowText = strAviInfo.ToString();
                            displayControl.Refresh();
                        }

                        btnDelete.Enabled = true;
                        btnSave.Enabled = true;
                        break;
                    default:
                        break;
                }
            }
            treeFileList.Refresh();
        }
              
        #endregion
      
        #region Treeview Events
        /// <summary>
        /// A right click selects the node under the pointer, so the context menu and its Popup
        /// handler act on that node.
        /// </summary>
        private void treeFileList_MouseDown(object sender, MouseEventArgs e)
        {
            // mouse right clicked           
            if (e.Button == MouseButtons.Right)
            {
                // select a tree node by given the x-y position
                TreeNode treenode = treeFileList.GetNodeAt(e.X, e.Y);
                if (treenode != null)
                {
                    treeFileList.SelectedNode = treenode;
                }
            }
        }
        /// <summary>
        /// The menu is rebuilt on each popup: AVI and TAG nodes get Download and Erase, other file
        /// nodes an empty menu. When the selection is not a file node, the items from the last
        /// popup stay.
        /// </summary>
        private void menuNormal_Popup(object sender, EventArgs e)
        {
            LanCamFileItemNode currentNode = treeFileList.SelectedNode as LanCamFileItemNode;

            if (currentNode != null)
            {
                // remove all context menu item
                menuNormal.MenuItems.Clear();

                switch (currentNode.Item.type)
                {
                    case LanCamFileItemType.TYPE_AVI:
                    case LanCamFileItemType.TYPE_TAG:
                        menuNormal.MenuItems.Add(itemDownload);
                        menuNormal.MenuItems.Add(itemErase);
                        break;

                    default:
                        break;
                }
            }

        }
        private void itemDownload_Click(object sender, EventArgs e)
        {
            DownloadProcess();
        }
        private void itemErase_Click(object sender, EventArgs e)
        {
            EraseProcess();
        }
        #endregion  
      
        #region Button Events
        /// <summary>
        /// The whole control is disabled during the download to block other actions, and re-enabled
        /// in finally even if the download throws.
        /// </summary>
        private void DownloadProcess()
        {
            this.Enabled = false;
            try
            {
                DownloadProcess(treeFileList.SelectedNode as LanCamFileItemNode);
            }
            finally
            {
                this.Enabled = true;
            }
        }
        private void DownloadProcess(LanCamFileItemNode itemNode)
        {
            if (itemNode != null)
            {
                if ((itemNode.Item.type == LanCamFileItemType.TYPE_AVI) || (itemNode.Item.type == LanCamFileItemType.TYPE_TAG))
                {
                    // GetSaveFileName returns "" on cancel, which the next overload treats as
                    // nothing to do.
                    DownloadProcess(GetSaveFileName(itemNode.Item.fileName, itemNode.Item.type), itemNode);
                }
            }
        }
        /// <summary>
        /// An AVI is written to the chosen path. For a TAG, the chosen path becomes a folder and
        /// each JPG child is saved inside it under its own name: choosing C:\out\A.TAG with child
        /// X.JPG writes C:\out\A.TAG\X.JPG.
        /// </summary>
        private void DownloadProcess(string fullFileName, LanCamFileItemNode lanCamNode)
        {
            if (lanCamNode != null && fullFileName != "")
            {
                if (lanCamNode.Item.type == LanCamFileItemType.TYPE_AVI)
                {
                    Download(fullFileName, lanCamNode);
                }
                else if (lanCamNode.Item.type == LanCamFileItemType.TYPE_TAG)
                {
                    // if directory not exist, create directory
                    if (!Directory.Exists(fullFileName))
                    {
                        Directory.CreateDirectory(fullFileName);
                    }

                    // Children are loaded here if the tag was never selected.
                    if (lanCamNode.Nodes.Count == 0)
                    {
                        CreateJpegNode(lanCamNode);
                    }

                    foreach (LanCamFileItemNode tagnode in lanCamNode.Nodes)
                    {
                        var targetName = fullFileName + Path.DirectorySeparatorChar + tagnode.Item.fileName;
                        // A child name that resolves outside the folder, such as one containing
                        // "..\", is reported and skipped.
                        if (!IsInsideFolder(fullFileName, targetName))
                        {
                            ShowErrorMsg(string.Format(CamSettingLibResource.CtrlLanCamFileManager_MsgDownloadErr2, tagnode.Item.fileName));
                            continue;
                        }
                        Download(targetName, tagnode);
                    }
                }
            }
        }
        /// <summary>
        /// Asks for a folder whose default name is Storage followed by today's date as yyyyMMdd,
        /// then sends each top-level node to DownloadProcess with a path inside it, so AVI nodes
        /// become files and TAG nodes subfolders. The dialog filter is not changed for TYPE_UNKNOW,
        /// so it keeps its last value.
        /// </summary>
        private void DonwloadAllProcess()
        {
            var direcotryName = GetSaveFileName("Storage" + DateTime.Now.ToString("yyyyMMdd"),
                                                   LanCamFileItemType.TYPE_UNKNOW);
            if (direcotryName != "")
            {
                // if directory not exist, create directory
                if (!Directory.Exists(direcotryName))
                {
                    Directory.CreateDirectory(direcotryName);
                }

                try
                {
                    // walk through all tags
                    foreach (LanCamFileItemNode tagnode in rootTreeNode.Nodes)
                    {
                        // recursive downloading child
                        var targetName = direcotryName + Path.DirectorySeparatorChar + tagnode.Item.fileName;
                        if (!IsInsideFolder(direcotryName, targetName))
                        {
                            ShowErrorMsg(string.Format(CamSettingLibResource.CtrlLanCamFileManager_MsgDownloadErr2, tagnode.Item.fileName));
                            continue;
                        }
                        DownloadProcess(targetName, tagnode);
                    }
                }
                catch (Exception)
                {
                    // Per-file errors are already caught in Download, so this mostly catches
                    // failures while creating folders or listing children; one such failure ends
                    // the whole loop.
                    ShowErrorMsg(CamSettingLibResource.CtrlLanCamFileManager_MsgDownloadErr1);
                }
            }
        }
        /// <summary>
        /// FileMode.Create replaces any existing file. Errors are shown per file and not rethrown,
        /// so the loops that call this carry on with the next file.
        /// </summary>
        private void Download(string saveFileName, LanCamFileItemNode itemNode)
        {
            try
            {
                using (FileStream file = new FileStream(saveFileName, FileMode.Create, FileAccess.Write))
                {
                    using (Stream stream = sendReceiveFileCommand(itemNode.Item.fileName, storageType))
                    {
                        StreamCopy(stream, file);
                    }
                }
                // Timestamps are set only after the copy has finished without an exception.
                ResetFileTime(saveFileName, itemNode);
            }
            catch (CommandProcessErrorException exp)
            {
                ShowErrorMsg(string.Format(CamSettingLibResource.CtrlLanCamFileManager_MsgDownloadErr2 + " " + exp.Message, itemNode.Item.fileName));
            }
            catch (Exception exp)
            {
                ShowErrorMsg(string.Format(CamSettingLibResource.CtrlLanCamFileManager_MsgDownloadErr2 + " " + exp.Message, itemNode.Item.fileName));
            }
        }
        /// <summary>
        /// Both paths are made absolute, and the base gets exactly one trailing separator so that
        /// C:\out does not match C:\outside\x. The comparison ignores case, and any exception from
        /// GetFullPath counts as outside.
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            try
            {
                var baseFull = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                var full = Path.GetFullPath(path);
                return full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }
        private void ResetFileTime(string saveFileName, LanCamFileItemNode itemNode)
        {
            // Both creation and last-write time take the item's time from the device listing.
            File.SetCreationTime(saveFileName, itemNode.Item.time);
            File.SetLastWriteTime(saveFileName, itemNode.Item.time);
        }
        /// <summary>
        /// Copies in 4096-byte chunks until Read returns zero or less; position never changes, so
        /// each chunk fills the buffer from its start.
        /// </summary>
        private void StreamCopy(Stream src, Stream dest)
        {
            var buffer = new byte[4096];
            var position = 0;
            while (true)
            {
                var actual = src.Read(buffer, position, buffer.Length);
                if (actual <= 0)
                {
                    break;
                }
                dest.Write(buffer, 0, actual);
            }
        }
        /// <summary>
        /// The filter is set only for AVI and TAG. Returns the chosen path, or "" when the dialog
        /// was cancelled.
        /// </summary>
        private string GetSaveFileName(string defaultName, LanCamFileItemType type)
        {
            if (LanCamFileItemType.TYPE_AVI == type)
            {
                saveFileDialog.Filter = "Windows Movie|*.AVI";
            }
            else if (LanCamFileItemType.TYPE_TAG == type)
            {
                saveFileDialog.Filter = "TAG Files|*.TAG";
            }
            saveFileDialog.Title = CamSettingLibResource.CtrlLanCamFileManager_DlgSaveFile;
            saveFileDialog.FileName = defaultName;
            saveFileDialog.ShowDialog();
			// Repaints the host form after the dialog closes.
			this.FindForm().Refresh();
            if (isFileOK)
            {
                isFileOK = false;
                return saveFileDialog.FileName;
            }
            return "";
        }
        private void saveFileDialog_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            isFileOK = true;
        }
        /// <summary>
        /// The node is removed only if the delete command does not throw; only
        /// CommandProcessErrorException is caught here. Capacity is refreshed in every case, even
        /// when nothing is selected.
        /// </summary>
        private void EraseProcess()
        {
            if (treeFileList.SelectedNode is LanCamFileItemNode)
            {
                LanCamFileItemNode lanCamNode = (LanCamFileItemNode)treeFileList.SelectedNode;

                if ((lanCamNode.Item.type == LanCamFileItemType.TYPE_AVI) || (lanCamNode.Item.type == LanCamFileItemType.TYPE_TAG))
                {

                    if (showWarrn(CamSettingLibResource.CtrlLanCamFileManager_MsgErasefile + " " + lanCamNode.Item.fileName +
                                  " ?"))
                    {
                        try
                        {
                            sendDeleteCommand(lanCamNode.Item.fileName, storageType);
                            RemoveNode(lanCamNode);
                        }
                        catch (CommandProcessErrorException exp)
                        {
                            ShowErrorMsg(exp.Message);
                        }
                    }
                }
            }

            UpdateStorageCapacity();
        }
        private void RemoveNode(TreeNode node)
        {
            // The selection is cleared before removal so the removed node does not stay selected.
            treeFileList.SelectedNode = null;
            node.Remove();
        }
        public void ShowErrorMsg(string msg)
        {
			MessageBox.Show(this,msg, CamSettingLibResource.CtrlLanCamFileManager_Error, MessageBoxButtons.OK,
                            MessageBoxIcon.Hand);
        }
        #endregion  
       
        #region layout
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            if (treeType != LanCamFileItemType.TYPE_UNKNOW)
            {
                CreateTree(treeType);
            }
        }
        private void btnSave_Click(object sender, EventArgs e)
        {
            // The root is recognized by its text, so a file node whose name equals RootNodeName is
            // skipped as well.
            if ((treeFileList.SelectedNode != null) && (!treeFileList.SelectedNode.Text.Equals(RootNodeName)))
            {
                DownloadProcess();
            }
        }
        private void btnDelete_Click(object sender, EventArgs e)
        {
            EraseProcess();
        }
        /// <summary>
        /// Used bytes are shown in K by integer division, e.g. 1536 shows 1. The percent is
        /// used*100/(used+left): used 300 and left 700 give 30. A total of zero gives 0.
        /// </summary>
        public void SetCapacity(long storageUsedSize, long storageLeftSize)
        {
            //used
            labelStorageUsed.Text = (storageUsedSize/1024).ToString();

            //%
            int percent = 0;
            if (storageUsedSize + storageLeftSize > 0)
            {
                percent = (int) ((storageUsedSize*100)/(storageUsedSize + storageLeftSize));
            }
            barStorageCapacity.Value = percent;
            labelStorageCapacity.Text = percent.ToString();
        }
        private void UpdateStorageCapacity()
        {
            StorageCapacity capacity = sendStorageCapacityCommand(storageType);
            // A null result leaves the labels as they were; the control is repainted either way.
            if (capacity != null)
            {
                SetCapacity(capacity.used, capacity.left);
            }
            Refresh();
        }
        private bool showWarrn(string msg)
        {                       
            DialogResult buttonResult = System.Windows.Forms.MessageBox.Show(this, msg, CamSettingLibResource.CtrlLanCamFileManager_Warning,
                                 MessageBoxButtons.YesNo,
                                 MessageBoxIcon.Exclamation);

            // Only Yes confirms; No or closing the box returns false.
            return (buttonResult == DialogResult.Yes);
        }
        #endregion		
    }
}
