/*
 * Builds the motion detection settings page for a camera: an enable box, a sensitivity list and a
 * drawing area in one group, and an alarm duration list in another. The constructor removes
 * controls according to the camera's motion type, and InitData removes more for VS4 devices. In
 * rectangle mode the four coordinate boxes have no setter command, so the overrides join them into
 * one motionxy value. A drag on the drawing area fills the boxes and sets a change flag, the value
 * is added to the outgoing data only while that flag is set, and a successful result clears the
 * flag. In grid mode the drawing area's value is cached after each read and write, and is restored
 * when visibility changes.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using IPSurveillance.LanCamSetting;
using IPSurveillance.Utils;
using IPSurveillance.CameraSetting;
using ZalleRix;

namespace IPSurveillance.LanCamSetting.Controller
{
    /// <summary>
    /// 動態偵測設定元件
    /// </summary>
    public class CtrlSettingMotion : LanCamSettingControlBase
    {

        #region ===== Member Variable =====

        /// <summary>
        /// Key for the joined rectangle coordinates. The same string is passed to UpdatePDS and
        /// used as the key in both the setter and result dictionaries, so all of these uses must
        /// stay identical.
        /// </summary>
        private const string XYCOMMAND = "motionxy";

        private GroupBox groupBox1;
        private Label label1;
        private Label label2;
        private MelralinComboBox comboSense;
        private CtrlVideoStreamBox boxStream;
        private Label label3;
        private MelralinTextBox textY1;
        private MelralinTextBox textX1;
        private MelralinTextBox textX2;
        private MelralinTextBox textY2;
        private Button button1;
        private MelralinCheckBox chkMotionDetect;

        /// <summary>
        /// True indicate 偵測座標有所改變過
        /// </summary>
        private bool isCoordinateChange = false;

        private GroupBox groupBox2;
        private Label label4;
        private MelralinComboBox comboAlarmDuration;

        /// <summary>
        /// 暫存motion block的緩衝區
        /// </summary>
        private string cacheMotionBlock = "";

        #endregion

        #region ===== Constructor =====

        /// <summary>
        /// 建構子
        /// </summary>
        /// <param name="info">
        /// 此club Camera共同擁有的基本資訊物件,請參考
        /// <see cref="IPSurveillance.CameraSetting.LanCamCommonInfo.LanCamCommonInfo"/>
        /// </param>
        /// <param name="lanCamComm">此物件負責執行camera功能設定的物件,請參考
        /// <see cref="IPSurveillance.CameraSetting.LanCamCommunicate.LanCamCommunicate"/></param>
        public CtrlSettingMotion(LanCamCommonInfo info , LanCamCommunicate lanCamComm)
            : base(info, lanCamComm)
        {
            // InitializeRes writes to the controls, so they must already exist here; this class
            // creates them only in InitializeComponent.
            InitializeRes();
            // There is no default case, so any other motion type keeps every control and
            // subscribes to nothing.
            switch (this.commonInfo.motionType)
            {
                // With no motion type the whole detection group is removed, and only the alarm
                // settings stay on the page.
                case MotionType.NULL:
                    this.Controls.Remove(this.groupBox1);
                    // Clearing the removed group also detaches its children, so the drawing area
                    // and the sensitivity list leave the page too, while the fields still refer to
                    // them.
                    this.groupBox1.Controls.Clear();
                    break;
                case MotionType.RECT:
                    this.boxStream.MotionType = APOMotionSetControl.APOMotionType.RECT;
                    // Only rectangle mode subscribes to selection changes, so in the other modes a
                    // drag never touches the coordinate boxes or the change flag.
                    boxStream.AddOnSelScopeChanged(new APOMotionSetControl.MotionSet.SelScopeChangedCallBack(boxStream_onSelScopeChanged));
                    break;
                case MotionType.BLOCK:
                    this.boxStream.MotionType = APOMotionSetControl.APOMotionType.BLOCK;
                    // Grid mode has no rectangle, so the coordinate boxes and their labels are
                    // taken off the page.
                    this.groupBox1.Controls.Remove(this.textX1);
                    this.groupBox1.Controls.Remove(this.textY1);
                    this.groupBox1.Controls.Remove(this.textX2);
                    this.groupBox1.Controls.Remove(this.textY2);
                    this.groupBox1.Controls.Remove(this.label3);
                    this.groupBox1.Controls.Remove(this.label1);
                    break;
            }
        }

        /// <summary>
        /// Private, so the page can only be built from outside with camera info and a communicator.
        /// </summary>
        private CtrlSettingMotion() { }

        #endregion

        #region ===== Component Designner =====
        /// <summary>
        /// 初始化語系資源
        /// </summary>
        private void InitializeRes()
        {
            button1.Text = CamSettingsResource.CommonApplyBtn;
            groupBox1.Text = CamSettingsResource.MotionCtrlI1;
            label2.Text = CamSettingsResource.MotionCtrlI2;
            label1.Text = CamSettingsResource.MotionCtrlI3;
            chkMotionDetect.Text = CamSettingsResource.MotionCtrlI4;
            // AutoSize lets the check box width follow the resource text instead of the designer's
            // fixed width of 101 pixels.
            chkMotionDetect.TextAlign = ContentAlignment.MiddleRight;
            chkMotionDetect.AutoSize = true;
            groupBox2.Text = CamSettingsResource.MotionCtrlI5;
            label4.Text = CamSettingsResource.MotionCtrlI6;

        }

        /// <summary>
        /// 初始化畫面元件
        /// </summary>
        protected override void InitializeComponent()
        {
            this.button1 = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkMotionDetect = new ZalleRix.MelralinCheckBox();
            this.textY1 = new ZalleRix.MelralinTextBox();
            this.textX1 = new ZalleRix.MelralinTextBox();
            this.textX2 = new ZalleRix.MelralinTextBox();
            this.textY2 = new ZalleRix.MelralinTextBox();
            this.boxStream = new IPSurveillance.LanCamSetting.Controller.CtrlVideoStreamBox();
            this.comboSense = new ZalleRix.MelralinComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.comboAlarmDuration = new ZalleRix.MelralinComboBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Font = new System.Drawing.Font("Arial", 9F);
            this.button1.Location = new System.Drawing.Point(300, 378);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(100, 24);
            this.button1.TabIndex = 40;
            this.button1.Text = "&Apply";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkMotionDetect);
            this.groupBox1.Controls.Add(this.textY1);
            this.groupBox1.Controls.Add(this.textX1);
            this.groupBox1.Controls.Add(this.textX2);
            this.groupBox1.Controls.Add(this.textY2);
            this.groupBox1.Controls.Add(this.boxStream);
            this.groupBox1.Controls.Add(this.comboSense);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.Location = new System.Drawing.Point(8, 47);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(496, 324);
            this.groupBox1.TabIndex = 7;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Motion Detection";
            // 
            // chkMotionDetect
            // 
            this.chkMotionDetect.ControlValue = "0";
            this.chkMotionDetect.GetterCommand = "motionenable";
            this.chkMotionDetect.IsParatest = true;
            this.chkMotionDetect.LanCamFormatter = null;
            this.chkMotionDetect.Location = new System.Drawing.Point(24, 22);
            this.chkMotionDetect.Name = "chkMotionDetect";
            this.chkMotionDetect.SetterCommand = "motionenable";
            this.chkMotionDetect.Size = new System.Drawing.Size(101, 20);
            this.chkMotionDetect.TabIndex = 0;
            this.chkMotionDetect.Text = "Enable";
            this.chkMotionDetect.CheckedChanged += new System.EventHandler(this.melralinCheckBox1_CheckedChanged);
            // 
            // textY1
            //  
            this.textY1.Enabled = false;
            this.textY1.ControlValue = "999";
            this.textY1.GetterCommand = "motiony1";
            this.textY1.IsParatest = true;
            this.textY1.LanCamFormatter = null;
            this.textY1.Location = new System.Drawing.Point(369, 20);
            this.textY1.Name = "textY1";
            // 不使用下列兩個物件是因為也會設定command會被強制加入result datastore裡所以禁用
            this.textY1.SetterCommand = null;
            this.textY1.Size = new System.Drawing.Size(29, 23);
            this.textY1.TabIndex = 15;
            this.textY1.Text = "999";
            this.textY1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textX1
            //  
            this.textX1.Enabled = false;
            this.textX1.ControlValue = "999";
            this.textX1.GetterCommand = "motionx1";
            this.textX1.IsParatest = true;
            this.textX1.LanCamFormatter = null;
            this.textX1.Location = new System.Drawing.Point(329, 20);
            this.textX1.Name = "textX1";
            // 不使用下列兩個物件是因為也會設定command會被強制加入result datastore裡所以禁用
            this.textX1.SetterCommand = null;
            this.textX1.Size = new System.Drawing.Size(29, 23);
            this.textX1.TabIndex = 10;
            this.textX1.Text = "999";
            this.textX1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textX2
            //  
            this.textX2.Enabled = false;
            this.textX2.ControlValue = "999";
            this.textX2.GetterCommand = "motionx2";
            this.textX2.IsParatest = true;
            this.textX2.LanCamFormatter = null;
            this.textX2.Location = new System.Drawing.Point(411, 20);
            this.textX2.Name = "textX2";
            // 不使用下列兩個物件是因為也會設定command會被強制加入result datastore裡所以禁用
            this.textX2.SetterCommand = null;
            this.textX2.Size = new System.Drawing.Size(29, 23);
            this.textX2.TabIndex = 20;
            this.textX2.Text = "999";
            this.textX2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textY2
            //  
            this.textY2.Enabled = false;
            this.textY2.ControlValue = "999";
            this.textY2.GetterCommand = "motiony2";
            this.textY2.IsParatest = true;
            this.textY2.LanCamFormatter = null;
            this.textY2.Location = new System.Drawing.Point(449, 20);
            this.textY2.Name = "textY2";
            // 不使用下列兩個物件是因為也會設定command會被強制加入result datastore裡所以禁用
            this.textY2.SetterCommand = null;
            this.textY2.Size = new System.Drawing.Size(29, 23);
            this.textY2.TabIndex = 25;
            this.textY2.Text = "999";
            this.textY2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // boxStream
            // 
            this.boxStream.BackColor = System.Drawing.Color.Black;
            this.boxStream.ControlValue = "000000000000000000000000";
            this.boxStream.GetterCommand = "motionblock";
            this.boxStream.IsParatest = true;
            this.boxStream.LanCamFormatter = null;
            this.boxStream.Location = new System.Drawing.Point(81, 52);
            this.boxStream.Name = "boxStream";
            this.boxStream.SetterCommand = "motionblock";
            this.boxStream.Size = new System.Drawing.Size(348, 240);
            this.boxStream.TabIndex = 4;
            // 
            // comboSense
            // 
            this.comboSense.ControlValue = "-1";
            this.comboSense.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboSense.GetterCommand = "motionsensitivity";
            this.comboSense.IsParatest = true;
            this.comboSense.LanCamFormatter = null;
            this.comboSense.Location = new System.Drawing.Point(156, 297);
            this.comboSense.Name = "comboSense";
            this.comboSense.SetterCommand = "motionlevel";
            this.comboSense.Size = new System.Drawing.Size(104, 24);
            this.comboSense.TabIndex = 30;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(12, 298);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(138, 23);
            this.label2.TabIndex = 2;
            this.label2.Text = "Sensitivity:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.ForeColor = System.Drawing.Color.Red;
            this.label3.Location = new System.Drawing.Point(318, 23);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(174, 23);
            this.label3.TabIndex = 6;
            this.label3.Text = "(         ,        --        ,        )";
            // 
            // label1
            // 
            this.label1.ForeColor = System.Drawing.Color.Red;
            this.label1.Location = new System.Drawing.Point(81, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(244, 23);
            this.label1.TabIndex = 1;
            this.label1.Text = "Detection Range:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.comboAlarmDuration);
            this.groupBox2.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox2.Location = new System.Drawing.Point(8, 7);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(496, 37);
            this.groupBox2.TabIndex = 41;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Alarm";
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(12, 16);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(138, 18);
            this.label4.TabIndex = 2;
            this.label4.Text = "Alarm Duration:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // comboAlarmDuration
            // 
            this.comboAlarmDuration.ControlValue = "-1";
            this.comboAlarmDuration.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboAlarmDuration.GetterCommand = "alarmduration";
            this.comboAlarmDuration.IsParatest = true;
            this.comboAlarmDuration.LanCamFormatter = null;
            this.comboAlarmDuration.Location = new System.Drawing.Point(156, 12);
            this.comboAlarmDuration.Name = "comboAlarmDuration";
            this.comboAlarmDuration.SetterCommand = "alarmduration";
            this.comboAlarmDuration.Size = new System.Drawing.Size(104, 22);
            this.comboAlarmDuration.TabIndex = 30;
            // 
            // CtrlSettingMotion
            // 
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.button1);
            this.Name = "CtrlSettingMotion";
            this.Size = new System.Drawing.Size(510, 410);
            this.VisibleChanged += new System.EventHandler(this.CtrlSettingMotion_VisibleChanged);
            this.Load += new System.EventHandler(this.CtrlSettingMotion_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// 初始化目前需要展示在元件上的資料
        /// </summary>
        protected override void InitData()
        {
            // Items are appended rather than replaced, so running InitData a second time would
            // list every entry twice.
            this.comboSense.Items.AddRange(this.commonInfo.MotionList);
            this.comboAlarmDuration.Items.AddRange(this.commonInfo.AlarmDurationList);
            this.boxStream.SetDeviceInfo(this.commonInfo.deviceInfo);

            // For VS4 devices the alarm group and the coordinate boxes are removed, whatever the
            // motion type is.
            if (IsVS4())
            {
                this.Controls.Remove(this.groupBox2);
                // In grid mode these boxes are already gone, and removing a control that is not in
                // the collection has no effect.
                this.groupBox1.Controls.Remove(this.textY1);
                this.groupBox1.Controls.Remove(this.textX1);
                this.groupBox1.Controls.Remove(this.textX2);
                this.groupBox1.Controls.Remove(this.textY2);
            }
        }

        #region ===== PageValidate =====
        /// <summary>
        /// Always accepts, so the coordinate text is never range-checked on this page.
        /// </summary>
        protected override bool PageValidate()
        {
            return true;
        }
        #endregion

        #region ===== My Function Implements =====
        /// <summary>
        /// Apply設定參數到LAN camera
        /// </summary>        
        private void button1_Click(object sender, EventArgs e)
        {
            this.ApplyClick();
        }

        
        /// <summary>
        /// 載入本設定頁面時...
        /// </summary>
        private void CtrlSettingMotion_Load(object sender, EventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// 若是動態偵測類型為矩形式偵測則建立xy座標的資料集合
        /// </summary>
        protected override void FixGetterDataStoreReceive(IDictionary getterDS)
        {
            // The rectangle coordinates are joined into one "motionxy" entry so they can be
            // compared and sent together, because each coordinate box has no setter command of its
            // own.
            if (commonInfo.motionType == MotionType.RECT)
            {
                // 建立xy座標的資料集合
                UpdatePDS(XYCOMMAND, CreateCoordinate());

                // The rectangle is rebuilt from the four coordinate text boxes, so it matches the
                // values just read from the camera and is not reported as a pending change.
                this.boxStream.SetSimpleValue(CreateCoordinate());
                this.isCoordinateChange = false;
            }
            else if (commonInfo.motionType == MotionType.BLOCK)
            {
                // 暫存7f0之後的資料, 讓切換標籤時, 不會遺失資料
                this.cacheMotionBlock = this.boxStream.GetComplexValue();
            }
        }


        private void melralinCheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            MotionEnableProcess();
        }

        /// <summary>
        /// Called both from the check box event and from FixUpdatePage, so user clicks and loaded
        /// values set the same enabled state.
        /// </summary>
        private void MotionEnableProcess()
        {
            // The drawing area and the sensitivity list follow the enable box; the alarm duration
            // list does not.
            bool setCtrl = this.chkMotionDetect.Checked;
            // A disabled control gets no mouse input in WinForms, so while detection is off no new
            // drag can set the change flag.
            this.boxStream.Enabled = setCtrl;
            this.comboSense.Enabled = setCtrl;
        }

        /// <summary>
        /// 產生Motion X,Y座標的command
        /// </summary>
        private string CreateCoordinate()
        {
            // Reads the Text of the boxes, not their ControlValue. With the designer defaults of
            // "999" in each box, the result is "999999999999".
            StringBuilder sb = new StringBuilder();
            sb.Append(String.Format("{0,3}", this.textX1.Text));
            sb.Append(String.Format("{0,3}", this.textY1.Text));
            sb.Append(String.Format("{0,3}", this.textX2.Text));
            sb.Append(String.Format("{0,3}", this.textY2.Text));
            // Spaces left by the right-aligned padding become zeros, so each value is three
            // digits: X1 "5", Y1 "12", X2 "320", Y2 "240" give "005012320240". A value longer than
            // three characters is not cut and shifts every later field.
            sb.Replace(' ', '0');
            return sb.ToString();
        }

        /// <summary>
        /// 檢查motion座標有沒有作任何更改過,有的話, 加入傳送資料集裡.
        /// </summary>
        protected override void FixSetterDataStoreSend(IDictionary setterDS)
        {
            // Coordinates are sent only after the user has dragged a new rectangle, so an
            // unchanged area is never written back to the camera.
            if (this.isCoordinateChange && commonInfo.motionType == MotionType.RECT)
            {
                // The value is built at send time from the boxes, which hold the last dragged
                // rectangle.
                setterDS.Add(XYCOMMAND, CreateCoordinate());
            }
        }

        /// <summary>
        /// 檢查回覆的resultDS中XYCOMMAND的值
        /// </summary>
        /// <param name="resultDS"></param>
        protected override void FixSetterDataStoreReceive(IDictionary resultDS)
        {
            // 設定完成則影響顯示類xy座標的資料顯示
            if (commonInfo.motionType == MotionType.RECT)
            {
                // No entry means the coordinates were not sent this time, and nothing is done.
                object result = resultDS[XYCOMMAND];
                if (result != null)
                {
                    
                    // The entry is cast directly, so it must hold a SendCamCmd.CmdResult; any
                    // other type throws InvalidCastException.
                    if ((SendCamCmd.CmdResult)result == SendCamCmd.CmdResult.OK)
                    {
                        // Stores the sent value under the same key, so the page's record matches
                        // what the camera now holds.
                        UpdatePDS(XYCOMMAND, CreateCoordinate());

                        // Redrawing from the same boxes keeps the rectangle on screen in step with
                        // the stored value.
                        this.boxStream.SetSimpleValue(CreateCoordinate());
                        this.isCoordinateChange = false;
                    }
                    else
                    {
                        // Any result other than CMD_OK throws, and the change flag stays true, so
                        // the next Apply sends the same coordinates again.
                        throw new LorsaVex.Net.CommandProcessErrorException("Set motion coordinate error.");
                    }
                }
            }
            else if (commonInfo.motionType == MotionType.BLOCK)
            {
                // gt7f0(強制前6個參數不可為0)功能會佔用到此buffer,
                // 所以送出command之前, 需先暫存7f0之後的資料, 讓切換標籤時, 不會遺失資料
                this.cacheMotionBlock = this.boxStream.GetComplexValue();
            }
        }

        /// <summary>
        /// 若Motion Detection Enable被選中,則開啟其他動態偵測選項
        /// </summary>
        protected override void FixUpdatePage()
        {
            // This is run after page data is loaded, so the enabled state matches the enable value
            // read from the camera.
            this.MotionEnableProcess();
        }

        /// <summary>
        /// 展示瑣定區域
        /// </summary>
        private void boxStream_onSelScopeChanged(object sender, APOMotionSetControl.MotionSet.SelScopeEventArgs e)
        {
            // An all-zero pair of points is ignored, so the coordinate boxes and the change flag
            // keep their previous values.
            if ("000000".Equals(e.SimpleXYPoint1) && "000000".Equals(e.SimpleXYPoint2))
            {
                return;
            }

            // Each point string is read as three digits of X followed by three digits of Y, for
            // example "005012" gives X "005" and Y "012".
            this.textX1.ControlValue = e.SimpleXYPoint1.Substring(0, 3);
            // Each point string needs at least six characters; a shorter one makes Substring throw
            // ArgumentOutOfRangeException.
            this.textY1.ControlValue = e.SimpleXYPoint1.Substring(3, 3);
            this.textX2.ControlValue = e.SimpleXYPoint2.Substring(0, 3);
            this.textY2.ControlValue = e.SimpleXYPoint2.Substring(3, 3);
            // The flag is set even when the new points equal the old ones, so any drag makes the
            // next Apply send the coordinates.
            this.isCoordinateChange = true;
        }

        /// <summary>
        /// 還原tab控制項的訊息
        /// </summary>        
        private void CtrlSettingMotion_VisibleChanged(object sender, EventArgs e)
        {
            // VisibleChanged fires both when the page is shown and when it is hidden, so this
            // restore runs on each tab switch in either direction.
            if (commonInfo.motionType == MotionType.RECT)
            {
                // The rectangle is redrawn from the text boxes when visibility changes, and the
                // change flag is cleared, so a drag that was never applied is dropped.
                this.boxStream.SetSimpleValue(CreateCoordinate());
                this.isCoordinateChange = false;
            }
            else if (commonInfo.motionType == MotionType.BLOCK)
            {
                // The cached grid is written back, because the shared buffer may have been used by
                // another function in the meantime.
                this.boxStream.SetComplexValue(this.cacheMotionBlock);
            }
        }

    }
}
