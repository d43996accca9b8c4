/*
 * A WinForms user control that lists alarm events from a shared event container in a four-column
 * details list. StartReceive loads the container's history and then subscribes to its add-new and
 * remove-last callbacks. Those callbacks are marshalled to the UI thread, where a row is inserted
 * at the top or the bottom row is removed. Each row's sub items carry a typed sort key, and a
 * custom comparer orders rows by the clicked column. Before every insert or removal the sort is
 * reset to receive time, newest first, so the top and bottom rows match the container's ends.
 * Selecting a row raises SelectedIndexChanged with the event object stored in the row's Tag.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace IPSurveillance.Forms.Controls
{
     /// <summary>
     /// AlarmMsgCtrl 的摘要描述。
     /// </summary>
     [ComVisible(false)]
     public class AlarmMsgCtrl : System.Windows.Forms.UserControl
     {
          
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
      
        //事件檢視 control
        private System.Windows.Forms.ListView lstAlarms;
        /// <summary>
        /// Holds the row icons; index 0, 1 and 2 are used for the S, M and F event types when rows
        /// are built.
        /// </summary>
        private System.Windows.Forms.ImageList ilst16x16;

        //事件資訊容器物件
        private IPSurveillance.Notice.EventContainer eventsContainer;

        //排序欄位與方式
        private int miOrderColumn;
        /// <summary>
        /// Used both for the column-click toggle state kept in mtOrderType and for the direction
        /// passed to ListViewItemComparer.
        /// </summary>
        public enum OrderType
        {
            Asc,Desc
        };
        /// <summary>
        /// Together with miOrderColumn, this records the current sort. The pair column 2 with Desc
        /// is the baseline that RecoverSort restores.
        /// </summary>
        OrderType mtOrderType;

        //是否已經啟動(EventLoad)
        private bool mbStarted;

        //有鏡頭錄影時的背景顏色
        Color mEventRecordBackColor;

        //沒有錄影時的背景顏色
        Color mEventNoRecordBackColor;

          #region 事件類別 event

          // Delegate declaration.
          public delegate void SelectedIndexChangedHander(object sender, SelectedItemEventArgs e);

          // Event declaration, based on the previous delegate.
          public event SelectedIndexChangedHander SelectedIndexChanged;

          // Callback wrapper, which raises the event.
          private void OnSelectedIndexChanged(Notice.EventContect de)
          {
               // The arguments object is built only when a handler is attached, so nothing is
               // allocated when no one is listening.
               if (SelectedIndexChanged != null)
               {
                    // Send both pieces of information (sender and our custom argument) to the 
                    // event subscriber.
                    SelectedItemEventArgs e = new SelectedItemEventArgs(de);
                    SelectedIndexChanged(this, e);
               }
          }

          /// <summary>
          /// Assigning to a null event and adding with += give the same result. The public event
          /// can also be subscribed to directly.
          /// </summary>
          public void AddOnSelectedIndexChanged(SelectedIndexChangedHander handler)
          {
               if (SelectedIndexChanged == null)
               {
                    SelectedIndexChanged = handler;
                    return;
               }
               SelectedIndexChanged += handler;
          }

          /// <summary>
          /// Removing a handler that was never added leaves the event unchanged.
          /// </summary>
          public void RemoveOnSelectedIndexChanged(SelectedIndexChangedHander handler)
          {
               SelectedIndexChanged -= handler;
          }

          #endregion 事件類別 event

          /// <summary>
          /// The four columns are created here rather than in InitializeComponent, so the
          /// ColumnNWidth properties can index columns 0 to 3 as soon as the control exists. The
          /// container is fetched here, but no handlers are attached until StartReceive.
          /// </summary>
          public AlarmMsgCtrl()
        {
            InitializeComponent();

            //設定錄影事件檢視控制項
            this.lstAlarms.Columns.Add(new ColumnHeader());
            // Only column 0 gets an explicit width of 60. The other columns keep the ListView
            // default width until the width properties are set.
            this.lstAlarms.Columns[0].Text = ISResource.AlarmMsgCtrl_U01;// "類型";
            this.lstAlarms.Columns[0].Width = 60;
            this.lstAlarms.Columns.Add(new ColumnHeader());
            this.lstAlarms.Columns[1].Text = ISResource.AlarmMsgCtrl_U02; // "設備名稱";
            this.lstAlarms.Columns.Add(new ColumnHeader());
            this.lstAlarms.Columns[2].Text = ISResource.AlarmMsgCtrl_U03; // "接收時間";
            this.lstAlarms.Columns.Add(new ColumnHeader());
            this.lstAlarms.Columns[3].Text = ISResource.AlarmMsgCtrl_U04; // "設備時間";
            // Receive time (column 2), newest first, is the starting sort. It matches the baseline
            // in RecoverSort, so the first RecoverSort call does nothing.
            this.miOrderColumn = 2;
            this.mtOrderType = OrderType.Desc;
            
            //事件訊息容器
            this.eventsContainer = IPSurveillance.Notice.EventContainer.GetInstance();

            // StartReceive checks this flag and sets it only after the history rows are added, so
            // a second call does not subscribe twice or duplicate rows.
            mbStarted = false;

            //預設顏色
            this.mEventRecordBackColor = Color.White;
            // Both row colors start as White, so rows look the same until the color properties are
            // set. Each row takes its color only when it is built, so changing a property later
            // does not recolor rows already shown.
            this.mEventNoRecordBackColor = Color.White;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
          protected override void Dispose(bool disposing)
        {
               
               //移除從事件容器來的呼叫(以免當有 Events 加入會產生 Exception)
               this.eventsContainer.RemoveOnAddNew(
                    new Notice.EventContainer.AddNewCallBack(this.eventsContainer_onAddNew)
                    );
               // Delegate removal matches by target and method. A fresh delegate wrapping the same
               // handler therefore detaches the one StartReceive attached.
               this.eventsContainer.RemoveOnRemoveLast(
                    new Notice.EventContainer.RemoveLastCallBack(this.eventsContainer_onRemoveLast)
                    );
               

               // Only components is disposed in this branch. The container unsubscriptions above
               // run whatever the value of disposing.
               if (disposing)
               {
                    if (components != null)
                         components.Dispose();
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
               this.components = new System.ComponentModel.Container();
               System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlarmMsgCtrl));
               this.lstAlarms = new System.Windows.Forms.ListView();
               this.ilst16x16 = new System.Windows.Forms.ImageList(this.components);
               this.SuspendLayout();
               // 
               // lstAlarms
               // 
               this.lstAlarms.AllowColumnReorder = true;
               this.lstAlarms.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
               this.lstAlarms.Dock = System.Windows.Forms.DockStyle.Fill;
               this.lstAlarms.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
               this.lstAlarms.FullRowSelect = true;
               this.lstAlarms.Location = new System.Drawing.Point(0, 0);
               this.lstAlarms.MultiSelect = false;
               this.lstAlarms.Name = "lstAlarms";
               this.lstAlarms.Size = new System.Drawing.Size(229, 224);
               this.lstAlarms.SmallImageList = this.ilst16x16;
               this.lstAlarms.TabIndex = 3;
               this.lstAlarms.UseCompatibleStateImageBehavior = false;
               this.lstAlarms.View = System.Windows.Forms.View.Details;
               this.lstAlarms.SelectedIndexChanged += new System.EventHandler(this.lstAlarms_SelectedIndexChanged);
               this.lstAlarms.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lstAlarms_ColumnClick);
               // 
               // ilst16x16
               // 
               this.ilst16x16.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilst16x16.ImageStream")));
               this.ilst16x16.TransparentColor = System.Drawing.Color.Transparent;
               this.ilst16x16.Images.SetKeyName(0, "");
               this.ilst16x16.Images.SetKeyName(1, "");
               this.ilst16x16.Images.SetKeyName(2, "");
               // 
               // AlarmMsgCtrl
               // 
               this.Controls.Add(this.lstAlarms);
               this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
               this.Name = "AlarmMsgCtrl";
               this.Size = new System.Drawing.Size(229, 224);
               this.ResumeLayout(false);

          }
        #endregion

          #region Public 屬性

          /// <summary>
          /// Used as a row's BackColor when its event has NowRecording set to true. It is read at
          /// the moment the row is built.
          /// </summary>
          [Category("Row Color"), DefaultValue(typeof(Color), "White"), 
          Description("設定或取得發生事件時，該device正在錄影狀態時,資料行的背景顏色")]
          public Color EventRecordBackColor
          {
               set
               {
                    this.mEventRecordBackColor = value;
               }
               get
               {
                    return this.mEventRecordBackColor;
               }
          }

          /// <summary>
          /// Used as a row's BackColor when its event has NowRecording not true.
          /// </summary>
          [Category("Row Color"), DefaultValue(typeof(Color), "White"), 
          Description("設定或取得發生事件時，該device不在錄影狀態時,資料行的背景顏色")]
          public Color EventNoRecordBackColor
          {
               set
               {
                    this.mEventNoRecordBackColor = value;
               }
               get
               {
                    return this.mEventNoRecordBackColor;
               }
          }

          /// <summary>
          /// 取得或設定 "類型"欄的寬度
          /// </summary>
          public int Column1Width
          {
               set
               {
                    // Writes straight through to the list column, so the value is not stored
                    // anywhere else and the getter always reflects the live column width,
                    // including user resizing.
                    this.lstAlarms.Columns[0].Width = value;
               }
               get
               {
                    return this.lstAlarms.Columns[0].Width;
               }

          }

          /// <summary>
          /// 取得或設定 "設備名稱"欄的寬度
          /// </summary>
          public int Column2Width
          {
               set
               {
                    this.lstAlarms.Columns[1].Width = value;
               }
               get
               {
                    return this.lstAlarms.Columns[1].Width;
               }

          }

          /// <summary>
          /// 取得或設定 "接收時間"欄的寬度
          /// </summary>
          public int Column3Width
          {
               set
               {
                    this.lstAlarms.Columns[2].Width = value;
               }
               get
               {
                    return this.lstAlarms.Columns[2].Width;
               }
          }

          /// <summary>
          /// 取得或設定 "設備時間"欄的寬度
          /// </summary>
          public int Column4Width
          {
               set
               {
                    this.lstAlarms.Columns[3].Width = value;
               }
               get
               {
                    return this.lstAlarms.Columns[3].Width;
               }
          }

          #endregion Public 屬性

          /// <summary>
          /// 開始控制項接收事件(記錄載入)
          /// </summary>
          public void StartReceive()
        {
			// suppress the call if the control has served already,
			//  otherwise the items would be doubled
			if (mbStarted) return;
            //歷史記錄加進來
            Notice.EventContect [] historyEvents = eventsContainer.GetHistoryData();

               // The handlers are attached before the history rows are built. When StartReceive
               // runs on the UI thread, callbacks from other threads are queued by BeginInvoke and
               // cannot interleave with the loop below; they run after it finishes.
               this.eventsContainer.AddOnAddNew(
                    new Notice.EventContainer.AddNewCallBack(this.eventsContainer_onAddNew)
                    );
               this.eventsContainer.AddOnRemoveLast(
                    new Notice.EventContainer.RemoveLastCallBack(this.eventsContainer_onRemoveLast)
                    );

            // A null history still leaves the handlers attached and the flag set, so live events
            // are shown from then on.
            if(historyEvents != null)
            {
                // The loop walks the history from the last element to the first, appending each
                // row. For an array [A, B, C] the rows end up C, B, A from top to bottom. That is
                // the same order AddItemProcess gives if A, B, C arrive in turn and each is
                // inserted at index 0. Events whose ChannelID is not a key in LiveDevices get no
                // row.
                for(int i=historyEvents.Length - 1; i >= 0; i--)
                {
                    //確認該views list內容有該號碼
                    if(Devices.DevicesProxy.LiveDevices.ContainsKey(historyEvents[i].ChannelID))
                    {
                        //new一個新的
                        ListViewItem lvi = new ListViewItem();
                        //取得鏡頭參數
                        Devices.DevicesProxy.LocalDevice ld = Devices.DevicesProxy.LiveDevices[
                            historyEvents[i].ChannelID];
                        // The device info is used only for the title shown in the device-name
                        // column.
                        Devices.DeviceInfo di = ld.GetDeviceInfo();

                        //加入事件類型 (sub item0)
                        if(historyEvents[i].DeviceEventType == Notice.NoticeEventType.SensorAlarm)
                        {
                            // The sort key equals the displayed letter, so an ascending sort on
                            // column 0 orders rows F, M, S by String.Compare.
                            lvi.ImageIndex = 0;
                            ListViewSubItemsEx sslvi = new ListViewSubItemsEx();
                            sslvi.Text = "S";
                            sslvi.ComparerObject = "S";
                            lvi.SubItems[0] = sslvi;
                        }
                        else if(historyEvents[i].DeviceEventType == Notice.NoticeEventType.MotionAlarm)
                        {
                            lvi.ImageIndex = 1;
                            ListViewSubItemsEx sslvi = new ListViewSubItemsEx();
                            sslvi.Text = "M";
                            sslvi.ComparerObject = "M";
                            lvi.SubItems[0] = sslvi;
                        }
                        else if(historyEvents[i].DeviceEventType == Notice.NoticeEventType.DiskFull)
                        {
                            lvi.ImageIndex = 2;
                            ListViewSubItemsEx sslvi = new ListViewSubItemsEx();
                            sslvi.Text = "F";
                            sslvi.ComparerObject = "F";
                            lvi.SubItems[0] = sslvi;
                        }
                        //sub Item1 設備名稱參數
                        ListViewSubItemsEx ssDeviceName = new ListViewSubItemsEx();
                        // The trimmed title is both the display text and the string sort key, so
                        // leading or trailing spaces do not affect ordering.
                        ssDeviceName.Text = di.DeviceTitle.Trim();
                        ssDeviceName.ComparerObject = di.DeviceTitle.Trim();
                        lvi.SubItems.Add(ssDeviceName);

                        //設定接收時間 sub item2
                        ListViewSubItemsEx ssReceiveTime = new ListViewSubItemsEx();

                        // The displayed text puts time before date. Sorting uses the DateTime in
                        // ComparerObject, so the order is chronological rather than textual.
                        ssReceiveTime.Text = historyEvents[i].LocalDateTime.ToString(Utils.StaticData.TimeFormatString + " " + Utils.StaticData.DateFormatString);
                        ssReceiveTime.ComparerObject = historyEvents[i].LocalDateTime;

                        lvi.SubItems.Add(ssReceiveTime);


                        //設定設備時間 sub item3
                        ListViewSubItemsEx ssDeviceTime = new ListViewSubItemsEx();
                        // DateTime.MinValue is treated as "no device time". Such rows show an
                        // empty cell and sort with the key DateTime.MaxValue. They come after
                        // every real time in ascending order and before every real time in
                        // descending order.
                        if(historyEvents[i].DeviceDateTime != DateTime.MinValue)
                        {
                            ssDeviceTime.Text = historyEvents[i].DeviceDateTime.ToString(Utils.StaticData.TimeFormatString + " " + Utils.StaticData.DateFormatString);
                            ssDeviceTime.ComparerObject = historyEvents[i].DeviceDateTime;
                        }
                        else
                        {
                            ssDeviceTime.Text = "";
                            ssDeviceTime.ComparerObject = DateTime.MaxValue;
                        }

                        lvi.SubItems.Add(ssDeviceTime);

                        //設定列背景顏色
                        if(historyEvents[i].NowRecording == true)
                        {
                            // The color is chosen from NowRecording at the time the row is built.
                            // A later change in recording state does not update the row.
                            lvi.BackColor = this.mEventRecordBackColor;
                        }
                        else
                        {
                            lvi.BackColor = this.mEventNoRecordBackColor;
                        }
                        ///加入通路事件訊息(儲存通知事件物件)
                        lvi.Tag = historyEvents[i];

                        //加進該DeviceEvents
                        this.lstAlarms.Items.Add(lvi);
                    }
                }
            }
            // The flag is set only after the history is loaded, so the guard at the top of this
            // method blocks a repeated load.
            mbStarted = true;
        }

        /// <summary>
        /// 清除所有記錄(歷史記錄也清除)
        /// </summary>
        public void ClearAll()
        {
            //清除容器
            this.eventsContainer.ClearAllEvents();

            //清除Items
            this.lstAlarms.Items.Clear();
        }
        /// <summary>
        /// 取得事件資料行被選取時的Device物件
        /// </summary>
        /// <returns></returns>
        public Notice.EventContect GetSelectedDeviceEventObject()
        {
            // When the selection is cleared this returns null. lstAlarms_SelectedIndexChanged
            // passes that null on, so subscribers receive arguments whose DeviceEventObject is
            // null.
            if (this.lstAlarms.SelectedItems.Count == 0)
            {
                return null;
            }
            else
            {
                //datarow tag已經儲存了通路物件
                return ((Notice.EventContect)(this.lstAlarms.SelectedItems[0].Tag));

            }
        }

        /// <summary>
        /// 取得事件容器內筆數
        /// </summary>
        public int GetEventsCount()
        {
            // Counts the list rows, not the container's events. Events from channels missing from
            // LiveDevices never get a row, so the two counts can differ.
            return this.lstAlarms.Items.Count;
        }

        /// <summary>
        /// 事件清單欄被點選
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lstAlarms_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            //已經是該排序欄位
            if(this.miOrderColumn == e.Column)
            {
                // Clicking the column that is already sorted flips the direction between Asc and
                // Desc.
                if(this.mtOrderType == OrderType.Desc)
                {
                    this.mtOrderType = OrderType.Asc;
                }
                else if(this.mtOrderType == OrderType.Asc)
                {
                    this.mtOrderType = OrderType.Desc;
                }
            }
            else
            {
                // A newly clicked column starts in its own default direction. Type and device name
                // (columns 0 and 1) start ascending. Both time columns (2 and 3) start newest
                // first.
                this.miOrderColumn = e.Column;
                switch(e.Column)
                {
                    case 0:
                        this.mtOrderType = OrderType.Asc;
                        break;
                    case 1:
                        this.mtOrderType = OrderType.Asc;
                        break;
                    case 2:
                        this.mtOrderType = OrderType.Desc;
                        break;
                    case 3:
                        this.mtOrderType = OrderType.Desc;
                        break;
                }
            }

            //設定排序方法類別
            this.lstAlarms.ListViewItemSorter = new ListViewItemComparer(this.miOrderColumn,
                this.mtOrderType);
            // The comparer reads the ComparerObject of the clicked column's sub items. This relies
            // on every row having been built by StartReceive or AddItemProcess.
            this.lstAlarms.Sort();
        }
        #region 容器的處理事件
        private void eventsContainer_onAddNew(object sender, 
            IPSurveillance.Notice.EventContainer.EventInfoEventArgs e)
        {
            // The container may raise this from a non-UI thread. BeginInvoke posts the work to the
            // control's thread without waiting, so the raising thread is not blocked. This needs
            // the control's window handle to exist.
            if(this.InvokeRequired) 
            {
                SyncAddItemProcess proc = new SyncAddItemProcess(this.AddItemProcess);
                // The new event object is passed as the single argument matching the
                // SyncAddItemProcess signature.
                this.BeginInvoke(proc, new object[] {e.NewEventContect});
            }
            else 
            {
                this.AddItemProcess(e.NewEventContect);
            }
        }
        /// <summary>
        /// Uses the same marshalling pattern as eventsContainer_onAddNew. Because both handlers use
        /// BeginInvoke, adds and removals reach the list in the order they are posted.
        /// </summary>
        private void eventsContainer_onRemoveLast(object sender, System.EventArgs e)
        {
            if(this.InvokeRequired) 
            {
                MethodInvoker proc = new MethodInvoker(this.RemoveLastItemProcess);
                this.BeginInvoke(proc);
            }
            else 
            {
                this.RemoveLastItemProcess();
            }
        }
        #endregion 容器的處理事件

        /// <summary>
        /// 事件選取改變
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lstAlarms_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            //引發 OnSelectedIndexChanged 事件
            OnSelectedIndexChanged(this.GetSelectedDeviceEventObject());
        }



        /// <summary>
        /// The signature matches AddItemProcess, so BeginInvoke can call it with the event object
        /// passed in the argument array.
        /// </summary>
        private delegate void SyncAddItemProcess(IPSurveillance.Notice.EventContect newDeviceEvent);
        /// <summary>
        /// Builds a row in the same way as the StartReceive history loop, then inserts it at index
        /// 0. RecoverSort runs first so that index 0 is the newest receive time, and the new row
        /// joins the list in receive-time order. Events for channels missing from LiveDevices are
        /// dropped, though the sort is still reset.
        /// </summary>
        private void AddItemProcess(IPSurveillance.Notice.EventContect newDeviceEvent)
        {
            
            //先恢復預設排序狀態
            this.RecoverSort();

            //確認該views list內容有該號碼
            if(Devices.DevicesProxy.LiveDevices.ContainsKey(newDeviceEvent.ChannelID))
            {
                //new一個新的
                ListViewItem lvi = new ListViewItem();
                //取得鏡頭參數
                Devices.DevicesProxy.LocalDevice ld = Devices.DevicesProxy.LiveDevices[
                    newDeviceEvent.ChannelID];
                // The device info is used only for the device-name column.
                Devices.DeviceInfo di = ld.GetDeviceInfo();

                //加入事件類型 (sub item0)
                if(newDeviceEvent.DeviceEventType == Notice.NoticeEventType.SensorAlarm)
                {
                    // Sensor alarms get image 0 and the letter S, which is also their sort key.
                    lvi.ImageIndex = 0;
                    ListViewSubItemsEx sslvi = new ListViewSubItemsEx();
                    sslvi.Text = "S";
                    sslvi.ComparerObject = "S";
                    lvi.SubItems[0] = sslvi;
                }
                else if(newDeviceEvent.DeviceEventType == Notice.NoticeEventType.MotionAlarm)
                {
                    lvi.ImageIndex = 1;
                    ListViewSubItemsEx sslvi = new ListViewSubItemsEx();
                    sslvi.Text = "M";
                    sslvi.ComparerObject = "M";
                    lvi.SubItems[0] = sslvi;
                }
                else if(newDeviceEvent.DeviceEventType == Notice.NoticeEventType.DiskFull)
                {
                    lvi.ImageIndex = 2;
                    ListViewSubItemsEx sslvi = new ListViewSubItemsEx();
                    sslvi.Text = "F";
                    sslvi.ComparerObject = "F";
                    lvi.SubItems[0] = sslvi;
                }
                //sub Item1 設備名稱參數
                ListViewSubItemsEx ssDeviceName = new ListViewSubItemsEx();
                ssDeviceName.Text = di.DeviceTitle.Trim();
                ssDeviceName.ComparerObject = di.DeviceTitle.Trim();
                lvi.SubItems.Add(ssDeviceName);

                //設定接收時間 sub item2
                ListViewSubItemsEx ssReceiveTime = new ListViewSubItemsEx();

                // The receive time is shown as time then date but sorted by the DateTime itself.
                ssReceiveTime.Text = newDeviceEvent.LocalDateTime.ToString(Utils.StaticData.TimeFormatString + " " + Utils.StaticData.DateFormatString);
                ssReceiveTime.ComparerObject = newDeviceEvent.LocalDateTime;

                lvi.SubItems.Add(ssReceiveTime);


                //設定設備時間 sub item3
                ListViewSubItemsEx ssDeviceTime = new ListViewSubItemsEx();
                // A missing device time (DateTime.MinValue) gets an empty cell and a
                // DateTime.MaxValue sort key, the same as in the history loop.
                if(newDeviceEvent.DeviceDateTime != DateTime.MinValue)
                {
                    ssDeviceTime.Text = newDeviceEvent.DeviceDateTime.ToString(Utils.StaticData.TimeFormatString + " " + Utils.StaticData.DateFormatString);
                    ssDeviceTime.ComparerObject = newDeviceEvent.DeviceDateTime;
                }
                else
                {
                    ssDeviceTime.Text = "";
                    ssDeviceTime.ComparerObject = DateTime.MaxValue;
                }

                lvi.SubItems.Add(ssDeviceTime);

                //設定列背景顏色
                if(newDeviceEvent.NowRecording == true)
                {
                    // The color comes from the event's NowRecording flag at arrival.
                    lvi.BackColor = this.mEventRecordBackColor;
                }
                else
                {
                    lvi.BackColor = this.mEventNoRecordBackColor;
                }
                ///加入通路事件訊息(儲存通知事件物件)
                lvi.Tag = newDeviceEvent;

                //加進該DeviceEvents
                this.lstAlarms.Items.Insert(0, lvi);

            }
        }

        /// <summary>
        /// Removes the bottom row, paired with the container's remove-last callback. RecoverSort
        /// runs first so that the bottom row is the oldest by receive time, whatever column the
        /// user sorted by.
        /// </summary>
        private void RemoveLastItemProcess()
        {
            //先恢復預設排序狀態
            this.RecoverSort();

            // The count check avoids an exception when the list is empty. This can happen after
            // ClearAll, or when the matching event never got a row.
            if(this.lstAlarms.Items.Count > 0)
            {
                this.lstAlarms.Items.RemoveAt(this.lstAlarms.Items.Count - 1);
            }

        }

        private void RecoverSort()
        {
            // The list is re-sorted only when the current sort is not already receive time
            // descending. For example, after the user sorts by device name ascending, the next add
            // or removal first restores the newest-first order. Otherwise the call leaves the list
            // untouched.
            if(this.miOrderColumn != 2 || this.mtOrderType != OrderType.Desc)
            {
                this.miOrderColumn = 2;
                this.mtOrderType = OrderType.Desc;

                this.lstAlarms.ListViewItemSorter = new ListViewItemComparer(this.miOrderColumn,
                    this.mtOrderType);
                this.lstAlarms.Sort();
            }
        }


          #region 自訂事件所用類別
          /// <summary>
          /// Customized event argument.
          /// </summary>
          public class SelectedItemEventArgs : System.EventArgs
          {

               /// <summary>
               /// May be null, because the control raises the event with a null object when nothing
               /// is selected.
               /// </summary>
               private readonly Notice.EventContect dEvent;

               public SelectedItemEventArgs(Notice.EventContect de)
               {
                    dEvent = de;
               }
               public Notice.EventContect DeviceEventObject
               {
                    get
                    {
                         return dEvent;
                    }
               }
          }
          #endregion 自訂事件所用類別


          #region 自訂ListView，增加排序的彈性(原本必須在SubItem加入tag)
          /// <summary>
          /// 類似ListViewItem但是可於衣植入ComparerObject的類別
          /// </summary>
          public class ListViewSubItemsEx : ListViewItem.ListViewSubItem
          {
               /// <summary>
               /// Holds the typed key the comparer uses in place of the sub item text. It is null
               /// until a row builder sets it.
               /// </summary>
               private object mComparerObject;

               public ListViewSubItemsEx() 
               {
                    this.mComparerObject = null;
               }

               /// <summary>
               /// 比較物件
               /// </summary>
               public object ComparerObject
               {
                    get
                    {
                         return this.mComparerObject;
                    }
                    set
                    {
                         this.mComparerObject = value;
                    }
               }
          }

          /// <summary>
          /// 自訂排序器
          /// </summary>
          private class ListViewItemComparer : IComparer
          {
               /// <summary>
               /// Index of the sub item compared. It must be between 0 and 3 for the four columns
               /// the constructor creates.
               /// </summary>
               private int col;
               private OrderType order;

               public ListViewItemComparer() 
               {
                    col = 0;
                    order = OrderType.Asc;
               }

               public ListViewItemComparer(int column) 
               {
                    col = column;
                    order = OrderType.Asc;
               }
               public ListViewItemComparer(int column, OrderType orderType) 
               {
                    col = column;
                    order = orderType;
               }

               /// <summary>
               /// 比較兩物件
               /// </summary>
               /// <param name="x"></param>
               /// <param name="y"></param>
               /// <returns></returns>
               public int Compare(object x, object y) 
               {
                    // Stays 0 when the key is neither a string nor a DateTime, so such pairs
                    // compare as equal.
                    int returnVal = 0;

                    ListViewItem xl = (ListViewItem)x;
                    ListViewItem yl = (ListViewItem)y;
                    // Every sub item in the sorted column must be a ListViewSubItemsEx with a
                    // non-null ComparerObject. The cast and the GetType call rely on it. Sub item
                    // 0 is replaced only for the SensorAlarm, MotionAlarm and DiskFull types.
                    ListViewSubItemsEx xc = (ListViewSubItemsEx)xl.SubItems[col];
                    ListViewSubItemsEx yc = (ListViewSubItemsEx)yl.SubItems[col];
                    
                    // Only x's key type is checked. y's key is cast to the same type, which holds
                    // because every key in a column is built by the same branch.
                    if(xc.ComparerObject.GetType() == System.Type.GetType("System.String"))
                    {
                         if(this.order == OrderType.Asc)
                         {
                              returnVal = String.Compare((string)xc.ComparerObject, (string)yc.ComparerObject);
                         }
                         else 
                         {
                              // For descending order the arguments are swapped rather than the
                              // result negated. For example, "M" against "S" gives a positive
                              // value, so S sorts above M.
                              returnVal = String.Compare((string)yc.ComparerObject, (string)xc.ComparerObject);
                         }
                    }
                    else if(xc.ComparerObject.GetType() == System.Type.GetType("System.DateTime"))
                    {
                         if(this.order == OrderType.Asc)
                         {
                              // Ascending order puts earlier times first. In the receive-time
                              // column, rows without a time do not occur, because every row is
                              // given a LocalDateTime.
                              returnVal = System.DateTime.Compare((System.DateTime)xc.ComparerObject, (System.DateTime)yc.ComparerObject);
                         }
                         else 
                         {
                              // Descending order puts later times first, so DateTime.MaxValue keys
                              // in the device-time column come to the top.
                              returnVal = System.DateTime.Compare((System.DateTime)yc.ComparerObject, (System.DateTime)xc.ComparerObject);
                         }
                    }
                    // A negative result places x before y in the ListView; zero leaves their
                    // relative order to the ListView's sort.
                    return returnVal;
               }

          }
          #endregion 自訂ListView，增加排序的彈性(原本必須在SubItem加入tag)
     }
}
