namespace IPSurveillance.Forms.Controls
{
    partial class ctlSeqTypeSet
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Seq1_Layout = new System.Windows.Forms.TableLayoutPanel();
            this.Seq4_Layout = new System.Windows.Forms.TableLayoutPanel();
            this.Seq6_Layout = new System.Windows.Forms.TableLayoutPanel();
            this.Seq8_Layout = new System.Windows.Forms.TableLayoutPanel();
            this.tp11 = new IPSurveillance.Forms.Controls.TextPanel();
            this.tp44 = new IPSurveillance.Forms.Controls.TextPanel();
            this.tp43 = new IPSurveillance.Forms.Controls.TextPanel();
            this.tp42 = new IPSurveillance.Forms.Controls.TextPanel();
            this.tp41 = new IPSurveillance.Forms.Controls.TextPanel();
            this.tp64 = new IPSurveillance.Forms.Controls.TextPanel();
            this.tp66 = new IPSurveillance.Forms.Controls.TextPanel();
            this.tp65 = new IPSurveillance.Forms.Controls.TextPanel();
            this.tp61 = new IPSurveillance.Forms.Controls.TextPanel();
            this.tp63 = new IPSurveillance.Forms.Controls.TextPanel();
            this.tp62 = new IPSurveillance.Forms.Controls.TextPanel();
            this.tp85 = new IPSurveillance.Forms.Controls.TextPanel();
            this.tp86 = new IPSurveillance.Forms.Controls.TextPanel();
            this.tp87 = new IPSurveillance.Forms.Controls.TextPanel();
            this.tp88 = new IPSurveillance.Forms.Controls.TextPanel();
            this.tp83 = new IPSurveillance.Forms.Controls.TextPanel();
            this.tp84 = new IPSurveillance.Forms.Controls.TextPanel();
            this.tp82 = new IPSurveillance.Forms.Controls.TextPanel();
            this.tp81 = new IPSurveillance.Forms.Controls.TextPanel();
            this.Seq1_Layout.SuspendLayout();
            this.Seq4_Layout.SuspendLayout();
            this.Seq6_Layout.SuspendLayout();
            this.Seq8_Layout.SuspendLayout();
            this.SuspendLayout();
            // 
            // Seq1_Layout
            // 
            this.Seq1_Layout.ColumnCount = 1;
            this.Seq1_Layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.Seq1_Layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.Seq1_Layout.Controls.Add(this.tp11, 0, 0);
            this.Seq1_Layout.Location = new System.Drawing.Point(143, 56);
            this.Seq1_Layout.Name = "Seq1_Layout";
            this.Seq1_Layout.RowCount = 1;
            this.Seq1_Layout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.Seq1_Layout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 47F));
            this.Seq1_Layout.Size = new System.Drawing.Size(56, 47);
            this.Seq1_Layout.TabIndex = 11;
            this.Seq1_Layout.Tag = "1";
            this.Seq1_Layout.Visible = false;
            // 
            // Seq4_Layout
            // 
            this.Seq4_Layout.ColumnCount = 2;
            this.Seq4_Layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.Seq4_Layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.Seq4_Layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.Seq4_Layout.Controls.Add(this.tp44, 1, 1);
            this.Seq4_Layout.Controls.Add(this.tp43, 0, 1);
            this.Seq4_Layout.Controls.Add(this.tp42, 1, 0);
            this.Seq4_Layout.Controls.Add(this.tp41, 0, 0);
            this.Seq4_Layout.Location = new System.Drawing.Point(143, 3);
            this.Seq4_Layout.Name = "Seq4_Layout";
            this.Seq4_Layout.RowCount = 2;
            this.Seq4_Layout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 49.99999F));
            this.Seq4_Layout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50.00001F));
            this.Seq4_Layout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.Seq4_Layout.Size = new System.Drawing.Size(56, 47);
            this.Seq4_Layout.TabIndex = 10;
            this.Seq4_Layout.Tag = "4";
            this.Seq4_Layout.Visible = false;
            // 
            // Seq6_Layout
            // 
            this.Seq6_Layout.ColumnCount = 3;
            this.Seq6_Layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.Seq6_Layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.Seq6_Layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.Seq6_Layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.Seq6_Layout.Controls.Add(this.tp64, 0, 2);
            this.Seq6_Layout.Controls.Add(this.tp66, 0, 2);
            this.Seq6_Layout.Controls.Add(this.tp65, 0, 2);
            this.Seq6_Layout.Controls.Add(this.tp61, 0, 0);
            this.Seq6_Layout.Controls.Add(this.tp63, 2, 1);
            this.Seq6_Layout.Controls.Add(this.tp62, 2, 0);
            this.Seq6_Layout.Location = new System.Drawing.Point(8, 8);
            this.Seq6_Layout.Name = "Seq6_Layout";
            this.Seq6_Layout.RowCount = 3;
            this.Seq6_Layout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.Seq6_Layout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33334F));
            this.Seq6_Layout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33334F));
            this.Seq6_Layout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.Seq6_Layout.Size = new System.Drawing.Size(81, 61);
            this.Seq6_Layout.TabIndex = 9;
            this.Seq6_Layout.Tag = "6";
            this.Seq6_Layout.Visible = false;
            // 
            // Seq8_Layout
            // 
            this.Seq8_Layout.ColumnCount = 4;
            this.Seq8_Layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.Seq8_Layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.Seq8_Layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.Seq8_Layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.Seq8_Layout.Controls.Add(this.tp85, 0, 3);
            this.Seq8_Layout.Controls.Add(this.tp86, 0, 3);
            this.Seq8_Layout.Controls.Add(this.tp87, 0, 3);
            this.Seq8_Layout.Controls.Add(this.tp88, 0, 3);
            this.Seq8_Layout.Controls.Add(this.tp83, 3, 1);
            this.Seq8_Layout.Controls.Add(this.tp84, 0, 2);
            this.Seq8_Layout.Controls.Add(this.tp82, 2, 0);
            this.Seq8_Layout.Controls.Add(this.tp81, 0, 0);
            this.Seq8_Layout.Location = new System.Drawing.Point(8, 77);
            this.Seq8_Layout.Name = "Seq8_Layout";
            this.Seq8_Layout.RowCount = 4;
            this.Seq8_Layout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.Seq8_Layout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.Seq8_Layout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.Seq8_Layout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.Seq8_Layout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.Seq8_Layout.Size = new System.Drawing.Size(132, 81);
            this.Seq8_Layout.TabIndex = 8;
            this.Seq8_Layout.Tag = "8";
            this.Seq8_Layout.Visible = false;
            // 
            // tp11
            // 
            this.tp11.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tp11.Cursor = System.Windows.Forms.Cursors.Hand;
            this.tp11.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tp11.Location = new System.Drawing.Point(3, 3);
            this.tp11.Name = "tp11";
            this.tp11.Size = new System.Drawing.Size(50, 41);
            this.tp11.TabIndex = 12;
            this.tp11.Tag = "1";
            this.tp11.Text = "1";
            // 
            // tp44
            // 
            this.tp44.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tp44.Cursor = System.Windows.Forms.Cursors.Hand;
            this.tp44.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tp44.Location = new System.Drawing.Point(31, 26);
            this.tp44.Name = "tp44";
            this.tp44.Size = new System.Drawing.Size(22, 18);
            this.tp44.TabIndex = 16;
            this.tp44.Tag = "4";
            this.tp44.Text = "4";
            // 
            // tp43
            // 
            this.tp43.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tp43.Cursor = System.Windows.Forms.Cursors.Hand;
            this.tp43.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tp43.Location = new System.Drawing.Point(3, 26);
            this.tp43.Name = "tp43";
            this.tp43.Size = new System.Drawing.Size(22, 18);
            this.tp43.TabIndex = 15;
            this.tp43.Tag = "4";
            this.tp43.Text = "3";
            // 
            // tp42
            // 
            this.tp42.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tp42.Cursor = System.Windows.Forms.Cursors.Hand;
            this.tp42.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tp42.Location = new System.Drawing.Point(31, 3);
            this.tp42.Name = "tp42";
            this.tp42.Size = new System.Drawing.Size(22, 17);
            this.tp42.TabIndex = 14;
            this.tp42.Tag = "4";
            this.tp42.Text = "2";
            // 
            // tp41
            // 
            this.tp41.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tp41.Cursor = System.Windows.Forms.Cursors.Hand;
            this.tp41.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tp41.Location = new System.Drawing.Point(3, 3);
            this.tp41.Name = "tp41";
            this.tp41.Size = new System.Drawing.Size(22, 17);
            this.tp41.TabIndex = 13;
            this.tp41.Tag = "4";
            this.tp41.Text = "1";
            // 
            // tp64
            // 
            this.tp64.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tp64.Cursor = System.Windows.Forms.Cursors.Hand;
            this.tp64.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tp64.Location = new System.Drawing.Point(3, 43);
            this.tp64.Name = "tp64";
            this.tp64.Size = new System.Drawing.Size(20, 15);
            this.tp64.TabIndex = 20;
            this.tp64.Tag = "6";
            this.tp64.Text = "4";
            // 
            // tp66
            // 
            this.tp66.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tp66.Cursor = System.Windows.Forms.Cursors.Hand;
            this.tp66.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tp66.Location = new System.Drawing.Point(55, 43);
            this.tp66.Name = "tp66";
            this.tp66.Size = new System.Drawing.Size(23, 15);
            this.tp66.TabIndex = 18;
            this.tp66.Tag = "6";
            this.tp66.Text = "6";
            // 
            // tp65
            // 
            this.tp65.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tp65.Cursor = System.Windows.Forms.Cursors.Hand;
            this.tp65.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tp65.Location = new System.Drawing.Point(29, 43);
            this.tp65.Name = "tp65";
            this.tp65.Size = new System.Drawing.Size(20, 15);
            this.tp65.TabIndex = 17;
            this.tp65.Tag = "6";
            this.tp65.Text = "5";
            // 
            // tp61
            // 
            this.tp61.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Seq6_Layout.SetColumnSpan(this.tp61, 2);
            this.tp61.Cursor = System.Windows.Forms.Cursors.Hand;
            this.tp61.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tp61.Location = new System.Drawing.Point(3, 3);
            this.tp61.Name = "tp61";
            this.Seq6_Layout.SetRowSpan(this.tp61, 2);
            this.tp61.Size = new System.Drawing.Size(46, 34);
            this.tp61.TabIndex = 15;
            this.tp61.Tag = "6";
            this.tp61.Text = "1";
            // 
            // tp63
            // 
            this.tp63.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tp63.Cursor = System.Windows.Forms.Cursors.Hand;
            this.tp63.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tp63.Location = new System.Drawing.Point(55, 23);
            this.tp63.Name = "tp63";
            this.tp63.Size = new System.Drawing.Size(23, 14);
            this.tp63.TabIndex = 19;
            this.tp63.Tag = "6";
            this.tp63.Text = "3";
            // 
            // tp62
            // 
            this.tp62.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tp62.Cursor = System.Windows.Forms.Cursors.Hand;
            this.tp62.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tp62.Location = new System.Drawing.Point(55, 3);
            this.tp62.Name = "tp62";
            this.tp62.Size = new System.Drawing.Size(23, 14);
            this.tp62.TabIndex = 16;
            this.tp62.Tag = "6";
            this.tp62.Text = "2";
            // 
            // tp85
            // 
            this.tp85.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tp85.Cursor = System.Windows.Forms.Cursors.Hand;
            this.tp85.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tp85.Location = new System.Drawing.Point(3, 63);
            this.tp85.Name = "tp85";
            this.tp85.Size = new System.Drawing.Size(27, 15);
            this.tp85.TabIndex = 21;
            this.tp85.Tag = "8";
            this.tp85.Text = "5";
            // 
            // tp86
            // 
            this.tp86.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tp86.Cursor = System.Windows.Forms.Cursors.Hand;
            this.tp86.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tp86.Location = new System.Drawing.Point(36, 63);
            this.tp86.Name = "tp86";
            this.tp86.Size = new System.Drawing.Size(27, 15);
            this.tp86.TabIndex = 20;
            this.tp86.Tag = "8";
            this.tp86.Text = "6";
            // 
            // tp87
            // 
            this.tp87.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tp87.Cursor = System.Windows.Forms.Cursors.Hand;
            this.tp87.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tp87.Location = new System.Drawing.Point(69, 63);
            this.tp87.Name = "tp87";
            this.tp87.Size = new System.Drawing.Size(27, 15);
            this.tp87.TabIndex = 19;
            this.tp87.Tag = "8";
            this.tp87.Text = "7";
            // 
            // tp88
            // 
            this.tp88.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tp88.Cursor = System.Windows.Forms.Cursors.Hand;
            this.tp88.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tp88.Location = new System.Drawing.Point(102, 63);
            this.tp88.Name = "tp88";
            this.tp88.Size = new System.Drawing.Size(27, 15);
            this.tp88.TabIndex = 18;
            this.tp88.Tag = "8";
            this.tp88.Text = "8";
            // 
            // tp83
            // 
            this.tp83.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tp83.Cursor = System.Windows.Forms.Cursors.Hand;
            this.tp83.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tp83.Location = new System.Drawing.Point(102, 23);
            this.tp83.Name = "tp83";
            this.tp83.Size = new System.Drawing.Size(27, 14);
            this.tp83.TabIndex = 17;
            this.tp83.Tag = "8";
            this.tp83.Text = "3";
            // 
            // tp84
            // 
            this.tp84.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tp84.Cursor = System.Windows.Forms.Cursors.Hand;
            this.tp84.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tp84.Location = new System.Drawing.Point(102, 43);
            this.tp84.Name = "tp84";
            this.tp84.Size = new System.Drawing.Size(27, 14);
            this.tp84.TabIndex = 16;
            this.tp84.Tag = "8";
            this.tp84.Text = "4";
            // 
            // tp82
            // 
            this.tp82.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tp82.Cursor = System.Windows.Forms.Cursors.Hand;
            this.tp82.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tp82.Location = new System.Drawing.Point(102, 3);
            this.tp82.Name = "tp82";
            this.tp82.Size = new System.Drawing.Size(27, 14);
            this.tp82.TabIndex = 15;
            this.tp82.Tag = "8";
            this.tp82.Text = "2";
            // 
            // tp81
            // 
            this.tp81.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Seq8_Layout.SetColumnSpan(this.tp81, 3);
            this.tp81.Cursor = System.Windows.Forms.Cursors.Hand;
            this.tp81.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tp81.Location = new System.Drawing.Point(3, 3);
            this.tp81.Name = "tp81";
            this.Seq8_Layout.SetRowSpan(this.tp81, 3);
            this.tp81.Size = new System.Drawing.Size(93, 54);
            this.tp81.TabIndex = 14;
            this.tp81.Tag = "8";
            this.tp81.Text = "1";
            // 
            // ctlSeqTypeSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.Seq1_Layout);
            this.Controls.Add(this.Seq4_Layout);
            this.Controls.Add(this.Seq6_Layout);
            this.Controls.Add(this.Seq8_Layout);
            this.Name = "ctlSeqTypeSet";
            this.Size = new System.Drawing.Size(205, 161);
            this.Seq1_Layout.ResumeLayout(false);
            this.Seq4_Layout.ResumeLayout(false);
            this.Seq6_Layout.ResumeLayout(false);
            this.Seq8_Layout.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        #endregion
        private System.Windows.Forms.TableLayoutPanel Seq1_Layout;
        private System.Windows.Forms.TableLayoutPanel Seq4_Layout;
        private System.Windows.Forms.TableLayoutPanel Seq6_Layout;
        private System.Windows.Forms.TableLayoutPanel Seq8_Layout;
        private TextPanel tp11;
        private TextPanel tp44;
        private TextPanel tp43;
        private TextPanel tp42;
        private TextPanel tp41;
        private TextPanel tp63;
        private TextPanel tp66;
        private TextPanel tp65;
        private TextPanel tp62;
        private TextPanel tp61;
        private TextPanel tp64;
        private TextPanel tp82;
        private TextPanel tp81;
        private TextPanel tp85;
        private TextPanel tp86;
        private TextPanel tp87;
        private TextPanel tp88;
        private TextPanel tp83;
        private TextPanel tp84;
    }
}
