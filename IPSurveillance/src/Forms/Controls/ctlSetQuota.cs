/*
 * A user control for one quota row: a caption, a percentage up-down bounded by MaxUseQuota, and a
 * bar plus text showing used size against quota size in Mb. The UseQuota, MaxUseQuota, QuotaSize
 * and UseSize setters check their input, silently ignore out-of-range values, and push accepted
 * values into the child controls. QuotaSize and UseSize both redraw the bar through SetHdUsedUI.
 * Any change to the up-down's value, from its arrows or from the UseQuota setter, updates the
 * stored quota and raises onUseQuotaChanged.
 */
using System;



using System.ComponentModel;

using System.Drawing;

using System.Windows.Forms;





namespace IPSurveillance.Forms.Controls

{
	public class ctlSetQuota : System.Windows.Forms.UserControl

	{
		private System.Windows.Forms.Label lblHdUsed;
		private Framework.Controls.XpProgressBar pbHdUsed;
		private System.Windows.Forms.NumericUpDown udUseQuota;
		private System.Windows.Forms.Label label29;
		private System.Windows.Forms.Label lblCaption;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

/// <summary>
/// Signature for quota-changed handlers; each receives this control and an empty EventArgs.
/// </summary>
public delegate void UseQuotaChangedCallBack(object sender,System.EventArgs e);

		/// <summary>
		/// One multicast delegate backs both the onUseQuotaChanged event and the
		/// AddOnUseQuotaChanged and RemoveOnUseQuotaChanged methods, so handlers attached either
		/// way are invoked together.
		/// </summary>
		private UseQuotaChangedCallBack s;


		private string mCaption;
		private short  mUseQuota;
		private short  mMaxUseQuota;
		private long   mQuotaSize;
		private long   mUseSize;

		public ctlSetQuota()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Must run after InitializeComponent because it writes to the child controls. Lowering
			// the up-down from its designer value of 100 to 0 fires ValueChanged here, before any
			// handler can be attached.
			InitializeParams();
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.lblHdUsed = new System.Windows.Forms.Label();
            this.pbHdUsed = new Framework.Controls.XpProgressBar();
            this.udUseQuota = new System.Windows.Forms.NumericUpDown();
            this.label29 = new System.Windows.Forms.Label();
            this.lblCaption = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.udUseQuota)).BeginInit();
            this.SuspendLayout();
            // 
            // lblHdUsed
            // 
            this.lblHdUsed.Font = new System.Drawing.Font("Arial", 8.25F);
            this.lblHdUsed.ForeColor = System.Drawing.Color.Black;
            this.lblHdUsed.Location = new System.Drawing.Point(436, 4);
            this.lblHdUsed.Name = "lblHdUsed";
            this.lblHdUsed.Size = new System.Drawing.Size(123, 14);
            this.lblHdUsed.TabIndex = 76;
            this.lblHdUsed.Text = "( 0/0 MB )";
            // 
            // pbHdUsed
            // 
            this.pbHdUsed.ColorBackGround = System.Drawing.Color.White;
            this.pbHdUsed.ColorBarBorder = System.Drawing.Color.Green;
            this.pbHdUsed.ColorBarCenter = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.pbHdUsed.ColorText = System.Drawing.Color.Black;
            this.pbHdUsed.Location = new System.Drawing.Point(294, 3);
            this.pbHdUsed.Name = "pbHdUsed";
            this.pbHdUsed.Position = 1;
            this.pbHdUsed.PositionMax = 44;
            this.pbHdUsed.PositionMin = 0;
            this.pbHdUsed.Size = new System.Drawing.Size(138, 16);
            this.pbHdUsed.SteepDistance = ((byte)(0));
            this.pbHdUsed.SteepWidth = ((byte)(3));
            this.pbHdUsed.TabIndex = 75;
            // 
            // udUseQuota
            // 
            this.udUseQuota.Font = new System.Drawing.Font("Arial", 9F);
            this.udUseQuota.Location = new System.Drawing.Point(211, 0);
            this.udUseQuota.Name = "udUseQuota";
            this.udUseQuota.ReadOnly = true;
            this.udUseQuota.Size = new System.Drawing.Size(48, 21);
            this.udUseQuota.TabIndex = 74;
            this.udUseQuota.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.udUseQuota.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.udUseQuota.ValueChanged += new System.EventHandler(this.udUseQuota_ValueChanged);
            // 
            // label29
            // 
            this.label29.Font = new System.Drawing.Font("Arial", 9F);
            this.label29.Location = new System.Drawing.Point(259, 3);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(24, 14);
            this.label29.TabIndex = 73;
            this.label29.Text = "%";
            this.label29.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCaption
            // 
            this.lblCaption.Font = new System.Drawing.Font("Arial", 9F);
            this.lblCaption.ForeColor = System.Drawing.Color.Black;
            this.lblCaption.Location = new System.Drawing.Point(0, 4);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(168, 16);
            this.lblCaption.TabIndex = 72;
            this.lblCaption.Text = "Caption";
            // 
            // ctlSetQuota
            // 
            this.Controls.Add(this.lblHdUsed);
            this.Controls.Add(this.pbHdUsed);
            this.Controls.Add(this.udUseQuota);
            this.Controls.Add(this.label29);
            this.Controls.Add(this.lblCaption);
            this.Font = new System.Drawing.Font("Arial", 9F);
            this.Name = "ctlSetQuota";
            this.Size = new System.Drawing.Size(569, 24);
            ((System.ComponentModel.ISupportInitialize)(this.udUseQuota)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
		public event UseQuotaChangedCallBack onUseQuotaChanged	//會觸發 onUseQuotaChanged Event
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { s += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { s -= value; }
		}	
		private void OnUseQuotaChanged()
		{
			//觸發event base
			if(s != null)
			{
				//e是此事件要傳給呼叫者的參數
				System.EventArgs e=new System.EventArgs();
                s(this, e);				//通知委派(可能會有多個事件)
			}
		}

		public void AddOnUseQuotaChanged(UseQuotaChangedCallBack handler)
		{
			if (s == null)
                s = handler;
			else
				s += handler;
		}
		public void RemoveOnUseQuotaChanged(UseQuotaChangedCallBack handler)
		{
			s -= handler;
		}
		public override System.Drawing.Color ForeColor
		{
            set
            {
                base.ForeColor = value;
                // Pushes the colour to the child controls present at the time of the call;
                // controls added later keep their own colour.
                foreach (Control ctl in this.Controls)
                {
                    ctl.ForeColor = value;
                }
            }
		    get { return base.ForeColor; }
		}

        private void InitializeParams()
        {
            mCaption = "Caption";
            mUseQuota = 0;
            mMaxUseQuota = 100;
            mQuotaSize = 0;
            mUseSize = 0;

            this.udUseQuota.Maximum = mMaxUseQuota;
            this.udUseQuota.Value = mUseQuota;

            this.pbHdUsed.Position = 0;
            this.lblHdUsed.Text = "( 0/0 Mb )";
        }

        [System.ComponentModel.Description("設定或取得標題")]
        [System.ComponentModel.Category("UI Define")]
        [System.ComponentModel.DefaultValue("Caption")]
        public string Caption
        {
            set 
            { 
                this.mCaption = value;
                lblCaption.Text = mCaption;
            }
            get { return this.mCaption; }
        }

        [System.ComponentModel.Description("設定或取得使用的Quota")]
        [System.ComponentModel.Category("UI Define")]
        [System.ComponentModel.DefaultValue((short)0)]
        public short  UseQuota
        {
            set 
            { 
                // Out-of-range values are dropped without error, so the property keeps its
                // previous value. Setting the current value again causes no ValueChanged and
                // therefore no event.
                if (value < 0 || value > mMaxUseQuota)
                    return;

                this.mUseQuota = value;
                udUseQuota.Value = value;
            }
            get { return this.mUseQuota; }
        }

        [System.ComponentModel.Description("設定或取得允許設定的最大使用的Quota值")]
        [System.ComponentModel.Category("UI Define")]
        [System.ComponentModel.DefaultValue((short)100)]
        public short MaxUseQuota
        {
            set 
            { 
                // Rejected when below the current UseQuota, so the up-down never holds a value
                // above its Maximum, or when above 100 percent.
                if (value < mUseQuota || value > 100)
                    return;

                this.mMaxUseQuota = value;
                udUseQuota.Maximum = mMaxUseQuota;
            }
            get { return this.mMaxUseQuota; }
        }

        [System.ComponentModel.Description("設定或取得QuotaSize")]
        [System.ComponentModel.Category("UI Define")]
        [System.ComponentModel.DefaultValue((long)0)]       
        public long QuotaSize
        {
            set 
            { 
                if (value < 0)
                    return;

                this.mQuotaSize = value;

                SetHdUsedUI();
            }
            get { return this.mQuotaSize; }
        }
        
        [System.ComponentModel.Description("設定或取得QuotaSize")]
        [System.ComponentModel.Category("UI Define")]
        [System.ComponentModel.DefaultValue((long)0)]       
        public long UseSize
        {
            set
            {
                if (value < 0)
                    return;

                this.mUseSize = value;

                SetHdUsedUI();
            }
            get { return this.mUseSize; }
        }

        private void SetHdUsedUI()
        {
            lblHdUsed.Text = "( " + mUseSize + "/" + mQuotaSize + " Mb )";

            int Position = 0;
            if (mQuotaSize > 0)
            {
                // Scales the used fraction onto the bar and rounds up. With PositionMax 44, 30 of
                // 100 Mb gives 13.2, shown as 14; 150 of 100 Mb gives 66.
                Position = (int)Math.Ceiling(pbHdUsed.PositionMax * ((double)mUseSize / (double)mQuotaSize));

                // A position beyond the bar's range means usage exceeds the quota, so the bar
                // turns red and is pinned at full instead of taking the overflowing position.
                if (Position <= pbHdUsed.PositionMax)
                {
                    pbHdUsed.ColorBarBorder = System.Drawing.Color.Green;
                    pbHdUsed.ColorBarCenter = System.Drawing.Color.FromArgb(192, 255, 192);
                    pbHdUsed.Position = Position;
                }
                else
                {
                    pbHdUsed.ColorBarBorder = System.Drawing.Color.Red;
                    pbHdUsed.ColorBarCenter = System.Drawing.Color.FromArgb(255, 192, 192);
                    pbHdUsed.Position = pbHdUsed.PositionMax;
                }
            }
            else if (mUseSize == 0)
            {
                // With no quota and nothing used, the bar is emptied.
                pbHdUsed.Position = 0;
            }
            else
            {
                // Any usage against a zero quota counts as over quota and shows a full red bar.
                pbHdUsed.ColorBarBorder = System.Drawing.Color.Red;
                pbHdUsed.ColorBarCenter = System.Drawing.Color.FromArgb(255, 192, 192);
                pbHdUsed.Position = pbHdUsed.PositionMax;
            }
        }

        private void udUseQuota_ValueChanged(object sender, System.EventArgs e)
        {
            // Copies the new value back so UseQuota stays in step when the user changes it with
            // the arrows, then notifies subscribers.
            mUseQuota = System.Convert.ToInt16(udUseQuota.Value);
            OnUseQuotaChanged();
        }
	}
}
