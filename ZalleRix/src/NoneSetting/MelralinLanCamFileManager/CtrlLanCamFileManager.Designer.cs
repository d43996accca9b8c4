namespace ZalleRix.NoneSetting.MelralinLanCamFileManager
{
    partial class CtrlLanCamFileManager
    {
        /// <summary> 
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置 Managed 資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 元件設計工具產生的程式碼

        /// <summary> 
        /// 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CtrlLanCamFileManager));
            this.treeFileList = new System.Windows.Forms.TreeView();
            this.menuNormal = new System.Windows.Forms.ContextMenu();
            this.itemDownload = new System.Windows.Forms.MenuItem();
            this.itemErase = new System.Windows.Forms.MenuItem();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.treeNodeImages = new System.Windows.Forms.ImageList(this.components);
            this.barStorageCapacity = new System.Windows.Forms.ProgressBar();
            this.label5 = new System.Windows.Forms.Label();
            this.labelStorageUsed = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.labelStorageCapacity = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.topPanel = new System.Windows.Forms.Panel();
            this.gridControl = new LayoutManager.LayoutControl();
            this.topPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeFileList
            // 
            this.treeFileList.ContextMenu = this.menuNormal;
            this.treeFileList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeFileList.Location = new System.Drawing.Point(0, 36);
            this.treeFileList.Name = "treeFileList";
            this.treeFileList.Size = new System.Drawing.Size(239, 114);
            this.treeFileList.TabIndex = 0;
            this.treeFileList.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeFileList_AfterSelect);
            this.treeFileList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeFileList_MouseDown);
            // 
            // menuNormal
            // 
            this.menuNormal.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.itemDownload,
            this.itemErase});
            this.menuNormal.Popup += new System.EventHandler(this.menuNormal_Popup);
            // 
            // itemDownload
            // 
            this.itemDownload.Index = 0;
            this.itemDownload.Text = "&Download";
            this.itemDownload.Click += new System.EventHandler(this.itemDownload_Click);
            // 
            // itemErase
            // 
            this.itemErase.Index = 1;
            this.itemErase.Text = "&Erase";
            this.itemErase.Click += new System.EventHandler(this.itemErase_Click);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.btnRefresh.Location = new System.Drawing.Point(0, 127);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(75, 23);
            this.btnRefresh.TabIndex = 3;
            this.btnRefresh.Text = "&Refresh";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // btnSave
            // 
            this.btnSave.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.btnSave.Location = new System.Drawing.Point(72, 127);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 5;
            this.btnSave.Text = "&Download";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDelete.Location = new System.Drawing.Point(40, 124);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(75, 23);
            this.btnDelete.TabIndex = 10;
            this.btnDelete.Text = "&Erase";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // treeNodeImages
            // 
            this.treeNodeImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("treeNodeImages.ImageStream")));
            this.treeNodeImages.TransparentColor = System.Drawing.Color.Transparent;
            this.treeNodeImages.Images.SetKeyName(0, "");
            this.treeNodeImages.Images.SetKeyName(1, "");
            this.treeNodeImages.Images.SetKeyName(2, "");
            this.treeNodeImages.Images.SetKeyName(3, "");
            // 
            // barStorageCapacity
            // 
            this.barStorageCapacity.Location = new System.Drawing.Point(3, 17);
            this.barStorageCapacity.Name = "barStorageCapacity";
            this.barStorageCapacity.Size = new System.Drawing.Size(126, 16);
            this.barStorageCapacity.TabIndex = 7;
            this.barStorageCapacity.Value = 100;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.ForeColor = System.Drawing.Color.Red;
            this.label5.Location = new System.Drawing.Point(0, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(42, 14);
            this.label5.TabIndex = 5;
            this.label5.Text = "Total:";
            // 
            // labelStorageUsed
            // 
            this.labelStorageUsed.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelStorageUsed.ForeColor = System.Drawing.Color.Red;
            this.labelStorageUsed.Location = new System.Drawing.Point(48, 0);
            this.labelStorageUsed.Name = "labelStorageUsed";
            this.labelStorageUsed.Size = new System.Drawing.Size(133, 17);
            this.labelStorageUsed.TabIndex = 6;
            this.labelStorageUsed.Text = "999999";
            this.labelStorageUsed.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.ForeColor = System.Drawing.Color.Red;
            this.label7.Location = new System.Drawing.Point(184, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(53, 14);
            this.label7.TabIndex = 2;
            this.label7.Text = "K bytes";
            // 
            // labelStorageCapacity
            // 
            this.labelStorageCapacity.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelStorageCapacity.ForeColor = System.Drawing.Color.Red;
            this.labelStorageCapacity.Location = new System.Drawing.Point(135, 17);
            this.labelStorageCapacity.Name = "labelStorageCapacity";
            this.labelStorageCapacity.Size = new System.Drawing.Size(46, 16);
            this.labelStorageCapacity.TabIndex = 3;
            this.labelStorageCapacity.Text = "100";
            this.labelStorageCapacity.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label9
            // 
            this.label9.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label9.ForeColor = System.Drawing.Color.Red;
            this.label9.Location = new System.Drawing.Point(184, 17);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(35, 19);
            this.label9.TabIndex = 4;
            this.label9.Text = "%";
            // 
            // topPanel
            // 
            this.topPanel.Controls.Add(this.label7);
            this.topPanel.Controls.Add(this.label5);
            this.topPanel.Controls.Add(this.barStorageCapacity);
            this.topPanel.Controls.Add(this.labelStorageUsed);
            this.topPanel.Controls.Add(this.labelStorageCapacity);
            this.topPanel.Controls.Add(this.label9);
            this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.topPanel.Location = new System.Drawing.Point(0, 0);
            this.topPanel.Name = "topPanel";
            this.topPanel.Size = new System.Drawing.Size(239, 36);
            this.topPanel.TabIndex = 0;
            // 
            // gridControl
            // 
            this.gridControl.Location = new System.Drawing.Point(0, 0);
            this.gridControl.Name = "gridControl";
            this.gridControl.Size = new System.Drawing.Size(0, 0);
            this.gridControl.TabIndex = 0;
            // 
            // CtrlLanCamFileManager
            // 
            this.Controls.Add(this.treeFileList);
            this.Controls.Add(this.topPanel);
            this.Name = "CtrlLanCamFileManager";
            this.Size = new System.Drawing.Size(239, 150);
            this.topPanel.ResumeLayout(false);
            this.topPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel topPanel;
        private System.Windows.Forms.TreeView treeFileList;
        private LayoutManager.LayoutControl gridControl;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.ImageList treeNodeImages;
        private System.Windows.Forms.ContextMenu menuNormal;
        private System.Windows.Forms.MenuItem itemDownload;
        private System.Windows.Forms.MenuItem itemErase;
        private System.Windows.Forms.ProgressBar barStorageCapacity;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label labelStorageUsed;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label labelStorageCapacity;
        private System.Windows.Forms.Label label9;
    }
}
