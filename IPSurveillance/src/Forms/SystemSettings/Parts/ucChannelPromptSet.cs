/*
 * Copies each working device's buzzer and alarm-focus flags into a temporary table, shows it in a
 * grid for editing, and writes edited rows back to the device dataset. LoadData must run first: it
 * takes the shared DeviceManager's dataset and builds and binds the table. Grid edits set a change
 * flag and raise onValueChanged for the hosting form. SaveChanges then copies only the changed
 * rows back by channel ID, asks the manager to save the devices and clears the flag.
 */
using System;
using System.Data;
using System.Windows.Forms;

using dvs = IPSurveillance.Devices;

namespace IPSurveillance.Forms.SystemSettings.Parts
{
    public partial class ucChannelPromptSet : UserControl
    {
        //事件响应类型
        //for form
        public delegate void ValueChangedCallBack(object sender, System.EventArgs e);

        /// <summary>
        /// Set in LoadData; SaveChanges asks it to save only when it is non-null.
        /// </summary>
        private dvs.DeviceManager dvsManager;
        /// <summary>
        /// Dataset whose WORK_DEVICE rows are both the source of the grid data and the target of
        /// SaveChanges.
        /// </summary>
        private dsSetting ds;
        /// <summary>
        /// Working copy bound to the grid, so edits reach the device rows only through SaveChanges.
        /// </summary>
        private dsTempTables.CH_PROMPT_LISTDataTable tblPrompt;
        /// <summary>
        /// Set by the grid handler and cleared only after a save; while false, SaveChanges does
        /// nothing.
        /// </summary>
        private bool bHasChanges;

        #region Control events

        //for form
        public event ValueChangedCallBack onValueChanged;
        private void OnValueChanged()
        {
            if (onValueChanged != null)
            {
                System.EventArgs e = new System.EventArgs();
                onValueChanged(this, e);
            }
        }
        public void AddOnValueChanged(ValueChangedCallBack handler)
        {
            // Adding to a null event field gives the same result, so both branches leave the
            // handler subscribed.
            if (onValueChanged == null)
                this.onValueChanged = handler;
            else
                onValueChanged += handler;
        }
        public void RemoveOnValueChanged(ValueChangedCallBack handler)
        {
            onValueChanged -= handler;
        }
       
        #endregion Control events
        /// <summary>
        /// 构造函数，初始化UI和数据
        /// </summary>
        public ucChannelPromptSet()
        {
            InitializeComponent();
            InitializeRes();
        }
        /// <summary>
        /// 初始化窗口资源类
        /// </summary>
        private void InitializeRes()
        {
            this.label1.Text = ISResource.ucChannelPromptSetI01;
            this.colMotionBuzzer.HeaderText = ISResource.ucChannelPromptSetI02;
            this.colSensorBuzzer.HeaderText = ISResource.ucChannelPromptSetI03;
            this.colAlarmFocus.HeaderText = ISResource.ucChannelPromptSetI04;
            colDeviceTitle.HeaderText = ISResource.commonWord_Name;
            colIPAddress.HeaderText = ISResource.commonWord_IPAddr;
            colGroupName.HeaderText = ISResource.commonWord_GroupName;

        }

        /// <summary>
        /// 公开方法，加载数据
        /// </summary>
        public void LoadData()
        {
            // Fills the fields that SaveChanges reads, so this must run before any edit can be
            // saved.
            dvsManager = dvs.DeviceManager.GetInstance();
            ds = dvsManager.GetDataSet();
            tblPrompt = FillChPromptTable();
            System.Data.DataView dataview = this.tblPrompt.DefaultView;
            // Groups sort by their GROUP_SORT, then channels within a group by CH_SORT; with group
            // A at 2 and B at 1, every B channel is listed before any A channel.
            dataview.Sort = "GROUP_SORT,CH_SORT";//按组和通道编号排序输出
            // Shows only the six designer columns, matched by DataPropertyName, so CHANNEL_ID and
            // the sort keys stay hidden.
            this.dgvCHPrompt.AutoGenerateColumns = false;
            this.dgvCHPrompt.DataSource = dataview;
        }



        /// <summary>
        /// 保存设置信息
        /// </summary>
        public void SaveChanges()
        {
            if (bHasChanges)
            {
                // The clicked cell and its row are committed to the table first, so GetChanges sees them.
                this.dgvCHPrompt.EndEdit();
                this.dgvCHPrompt.BindingContext[this.dgvCHPrompt.DataSource].EndCurrentEdit();
                // Holds only rows edited since the AcceptChanges in FillChPromptTable, or null
                // when none were edited.
                System.Data.DataTable tbl = tblPrompt.GetChanges();
                if (tbl != null)
                {
                    for (int i = 0; i <= tbl.Rows.Count-1; i++)
                    {
                        System.Data.DataRow r = tbl.Rows[i];
                        // Matches by CHANNEL_ID; a row whose channel is no longer in WORK_DEVICE
                        // is skipped.
                        dsSetting.WORK_DEVICERow rw = ds.WORK_DEVICE.FindByCHANNEL_ID((int)r["CHANNEL_ID"]);
                        if (rw != null) 
                        {
                            rw.MOTION_BUZZER = (bool)r["MOTION_BUZZER"];
                            rw.SENSOR_BUZZER = (bool)r["SENSOR_BUZZER"];
                            rw.ALARM_FOCUS = (bool)r["ALARM_FOCUS"];
                        }
                    }
                }
                if (dvsManager != null)
                {
                    //写文件
                    dvsManager.SaveDevices( false);
                }
                bHasChanges = false;
            }
        }
        /// <summary>
        /// 只读属性，获取是否已修改的标志
        /// </summary>
        public bool HasChanges
        {
            get
            {
                return bHasChanges;
            }
        }

        /// <summary>
        /// 填充内存表数据
        /// </summary>
        private dsTempTables.CH_PROMPT_LISTDataTable FillChPromptTable()
        {
            // Builds one row per WORK_DEVICE row, carrying the channel ID SaveChanges uses to find
            // it again.
            dsTempTables.CH_PROMPT_LISTDataTable tbl = new dsTempTables.CH_PROMPT_LISTDataTable();
            dsSetting.DEVICE_GROUPRow rwDG;
            System.Data.DataRow r;
            int iGroupSort;

            foreach (dsSetting.WORK_DEVICERow rw in ds.WORK_DEVICE)
            {
                iGroupSort = 0;
                rwDG = ds.DEVICE_GROUP.FindByGROUP_NAME(rw.GROUP_NAME);
                // A device whose group is not in DEVICE_GROUP sorts as group 0.
                if (rwDG != null) iGroupSort = rwDG.GROUP_SORT;

                r = tbl.NewRow();
                r["CHANNEL_ID"] = rw.CHANNEL_ID;
                r["GROUP_NAME"] = rw.GROUP_NAME;
                r["CH_SORT"] = rw.CH_SORT;
                r["IP_ADDR"] = rw.IP_ADDR;
                r["DEVICE_TITLE"] = rw.DEVICE_TITLE;
                r["GROUP_SORT"] = iGroupSort;
                r["MOTION_BUZZER"] = rw.MOTION_BUZZER;
                r["SENSOR_BUZZER"] = rw.SENSOR_BUZZER;
                r["ALARM_FOCUS"] = rw.ALARM_FOCUS;
                tbl.Rows.Add(r);
            }

            // Marks the loaded rows unchanged, so GetChanges later reports only the user's edits.
            tbl.AcceptChanges();
            return tbl;
        }
        /// <summary>
        /// 设备输入控件值改变事件处理
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件本身</param>
        private void dgvCHPrompt_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // This fires as soon as a check box cell turns dirty, before its value is committed,
            // so the flag is set on the first click. Mono's check box cells do not report dirty,
            // so a click on the cell's content is handled here too.
            this.bHasChanges = true;
            OnValueChanged();
        }

    }
}
