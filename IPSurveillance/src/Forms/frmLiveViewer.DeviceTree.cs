/*
 * Drives the live-viewer form's device tree, toolbar, status bar, context menus and per-device
 * actions. On load it starts the alarm listener and puts saved channel layouts on screen. Groups
 * and devices from the settings dataset become tree nodes, and most actions find a DeviceNode by
 * channel ID, screen ID or audio flag. The screens use either the normal monitor, where each
 * DeviceNode plays live into a screen box, or the sequence monitor, where SeqPlayers rotate
 * channels per screen. On close it saves the layout mode and screen-to-channel assignments back to
 * the dataset and stops all live work.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Threading;

using IPSurveillance;
using IPSurveillance.Forms.Controls;
using IPSurveillance.Utils;
using IPSurveillance.DeviceNodeClass;
using IPSurveillance.Devices;
using DorlaVo;

using SolviRex;

namespace IPSurveillance.Forms
{
	/// <summary>
	/// frmLiveViewer 的摘要描述。
	/// </summary>
	public partial class frmLiveViewer : System.Windows.Forms.Form
	{
        /// <summary>
        /// 設備狀態圖示
        /// </summary>
        /// 
        private enum DeviceIconType
        {
            /// <summary>
            /// 消除
            /// </summary>
            None,
            /// <summary>
            /// 連線
            /// </summary>
            ConnectIcon,
            /// <summary>
            /// 斷線
            /// </summary>
            DisconnectIcon,
            /// <summary>
            /// 搜尋
            /// </summary>
            SearchIcon,
            /// <summary>
            /// 全時錄影
            /// </summary>
            FullTimeRecIcon,
            /// <summary>
            /// 事件錄影
            /// </summary>
            AlarmRecIcon
        }

        #region 預設事件

        private void frmLiveViewer_Load(object sender, System.EventArgs e)
        {
            // Lets pending window messages be processed before the alarm listener starts and the
            // channel layouts are loaded.
            Application.DoEvents();

			// 開始聆聽遠端事件訊息
            alarmMsgList.StartReceive();

			// 讀取數據資料集各通道畫面配置設定並顯示在畫面上
			LoadNowDivisionSetToScreen();
			
			// The user/login text is built from StaticData's date and time format strings joined
			// by a space, so it follows the configured locale format.
			this.tsslblOperation.Text = ISResource.staWord_Ready;
            this.tsslblDesc.Text = string.Format(ISResource.staWord_User, StaticData.USER_ID, StaticData.LoginTime.ToString(StaticData.DateFormatString + " " + StaticData.TimeFormatString));

			// dm1 becomes visible only after its channels have been given live sources by
			// LoadNowDivisionSetToScreen.
			this.dm1.Visible = true;
        }

        private void frmLiveViewer_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Shutdown order matters: the listener and timer stop first, then the layout is saved
            // while the device nodes still hold their screen assignments, and only then are live
            // sessions stopped and nodes cleared.
            this.Cursor = Cursors.WaitCursor;

			// 關閉遠端事件訊息聆聽模組
            alarmMsgList.Dispose();

			// 關閉雲台控制用的Timer
			StopTimer();

			// 釋放去背化游標資源
			if(this.MyNormalCursor != null)
			{
				// The custom cursor is disposed only when it was created, so closing works without
				// it.
				MyNormalCursor.Dispose();
			}

			// 儲存最後作業到關閉視窗時之畫面模式
			if(this.IsSequenceMonitorActive == false)
			{
				// 將最後顯示配置存入設定檔中
				StaticData.SaveLastDivisionMode( this.dm1.DivisionMode, false);
			}
			else
			{
				// 將最後顯示配置存入設定檔中
				StaticData.SaveLastDivisionMode( this.sv1.DivisionMode, true);
			}

			// 持久性將工作畫面資料存入本機作業檔裡
			// 將頻道設置順序資料存入資料儲存區中
			UpdNowDivisionSetToDataSet();
            
			// 持久性存入子程式視窗大小　是否使用Direct Show　串流媒體之設備定義資料　到檔案中
			this.dvsManager.SaveDevices(false);

			// 停止所有畫面中進行中的作業-停止直播-停止錄影-停止語音
			this.StopAllLive(false);

            // Runs last, after UpdNowDivisionSetToDataSet has read each node's ScreenID and
            // StopAllLive has ended the streams.
            ClearAllDeviceNode();

			// Restores the cursor set at the start of the close sequence.
			this.Cursor=Cursors.Default;
		}

		/// <summary>
		/// True when either sequence view (sv1 or sv2) is visible. The load, close and capture
		/// paths use it to pick between the normal and the sequence branches.
		/// </summary>
		private bool IsSequenceMonitorActive
		{
			get
			{
				bool isSeqView = false;
				if(this.sv1.Visible == true || this.sv2.Visible == true)
				{
					isSeqView = true;
				}
				return isSeqView;
			}
		}

		/// <summary>
		/// Sets toolbar buttons from the user's authority: Admin sees all four, Operator loses only
		/// device setting, Viewer loses all four. Any other authority value leaves the buttons as
		/// they were.
		/// </summary>
		private void CheckAuthority()
		{
			// The device toolbar's visibility comes from configuration, whatever the authority.
			this.tbrDevices.Visible = StaticData.ConfigSettings.DeviceSettingVisible;

			switch(StaticData.UserAuthority)
			{
				case StaticData.AuthorityType.Admin:
					this.tsbtnDeviceSetting.Visible = true;
					this.tsbtnPlayback.Visible = true;
					this.tsbtnSettings.Visible = true;
					this.tsbtnLock.Visible = true;
					break;
				case StaticData.AuthorityType.Operator:
					this.tsbtnDeviceSetting.Visible = false;
					this.tsbtnPlayback.Visible = true;
					this.tsbtnSettings.Visible = true;
					this.tsbtnLock.Visible = true;
					break;
				case StaticData.AuthorityType.Viewer:
					this.tsbtnDeviceSetting.Visible = false;
					this.tsbtnSettings.Visible = false;
					this.tsbtnPlayback.Visible = false;
					this.tsbtnLock.Visible = false;
					break;
				default:
					break;
			}
		}

		#endregion

		#region ToolBar 及 StatusBar 事件

		/// <summary>
		/// Left empty; the live view is already the current function, so there is nothing to switch
		/// to.
		/// </summary>
		private void tsbtnLive_Click(object sender, System.EventArgs e)
		{
		
		}

		private void tsbtnPlayback_Click(object sender, System.EventArgs e)
		{
            // The chosen function is stored in m_NewFunction before notifying, so the form keeps a
            // record of what the user picked.
            this.m_NewFunction = CrossNotify.MainFunction.Playback;
			// The notify call passes LiveViewer as the source function and the picked function as
			// the target; the same pattern repeats for each toolbar button below.
			m_NotifyInstance.NotifyFunctionChange(CrossNotify.MainFunction.LiveViewer,this.m_NewFunction); // 通知主控台使用者選擇了 Playback
		}

		private void tsbtnSettings_Click(object sender, System.EventArgs e)
		{
            this.m_NewFunction = CrossNotify.MainFunction.Settings;
			m_NotifyInstance.NotifyFunctionChange(CrossNotify.MainFunction.LiveViewer,this.m_NewFunction); // 通知主控台使用者選擇了 Settings
		}

		private void tsbtnLock_Click(object sender, System.EventArgs e)
		{
            this.m_NewFunction = CrossNotify.MainFunction.Lock;
			m_NotifyInstance.NotifyFunctionChange(CrossNotify.MainFunction.LiveViewer,this.m_NewFunction); // 通知主控台使用者選擇了 Lock
		}

		private void tsbtnLogout_Click(object sender, System.EventArgs e)
		{
            this.m_NewFunction = CrossNotify.MainFunction.Logout;
			m_NotifyInstance.NotifyFunctionChange(CrossNotify.MainFunction.LiveViewer,this.m_NewFunction); // 通知主控台使用者選擇了 Logout
		}

		private void tsbtnTray_Click(object sender, System.EventArgs e)
		{ 
            this.m_NewFunction = CrossNotify.MainFunction.Tray;
			m_NotifyInstance.NotifyFunctionChange(CrossNotify.MainFunction.LiveViewer,this.m_NewFunction); // 通知主控台使用者選擇了 Tray
		}

		private void tsbtnExit_Click(object sender, System.EventArgs e)
		{
			// Exit is sent as MainFunction.None rather than a function of its own.
			this.m_NewFunction = CrossNotify.MainFunction.None;
			m_NotifyInstance.NotifyFunctionChange(CrossNotify.MainFunction.LiveViewer,this.m_NewFunction); // 通知主控台使用者選擇了 Exit
		}

		private void tsslblGotoNextHS_Click(object sender, System.EventArgs e)
		{
			// Switches the status bar to its second page of system statistics.
			this.SetStatusBarToSecondArea();
		}

		private void tsslblGotoNextHS_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Removing the border while the mouse is down gives the label a pressed look; MouseUp
			// and MouseLeave restore the raised right and bottom border.
			this.tsslblGotoNextHS.BorderSides = ToolStripStatusLabelBorderSides.None;
		}

		private void tsslblGotoNextHS_MouseLeave(object sender, System.EventArgs e)
		{
			this.tsslblGotoNextHS.BorderSides = ToolStripStatusLabelBorderSides.Right | ToolStripStatusLabelBorderSides.Bottom;
		}

		private void tsslblGotoNextHS_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.tsslblGotoNextHS.BorderSides = ToolStripStatusLabelBorderSides.Right | ToolStripStatusLabelBorderSides.Bottom;
		}

		private void tsslblGotoPreviousHS_Click(object sender, System.EventArgs e)
		{
			// Switches the status bar back to its first page of operation, user and version text.
			this.SetStatusBarToFirstArea();
		}

		private void tsslblGotoPreviousHS_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.tsslblGotoNextHS.BorderSides = ToolStripStatusLabelBorderSides.None;
		}

		private void tsslblGotoPreviousHS_MouseLeave(object sender, System.EventArgs e)
		{
			this.tsslblGotoNextHS.BorderSides = ToolStripStatusLabelBorderSides.All;
		}

		private void tsslblGotoPreviousHS_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.tsslblGotoNextHS.BorderSides = ToolStripStatusLabelBorderSides.All;
		}

		/// <summary>
		/// The status bar has two pages that share one strip. This page shows the operation, user
		/// description and version and hides the CPU, RAM, disk, FPS and flow-rate labels, with
		/// only the "next" arrow to reach them.
		/// </summary>
		private void SetStatusBarToFirstArea()
		{
			this.tsslblGotoPreviousHS.Visible = false;

			this.tsslblGotoNextHS.Visible = true;
			this.tsslblOperation.Visible = true;
			this.tsslblDesc.Visible = true;
			this.tsslblVersionCaption.Visible = true;
			this.tsslblVersion.Visible = true;

			this.tsslblCpuCaption.Visible = false;
			this.tsslblCpu.Visible = false;

			this.tsslblRamCaption.Visible = false;
			this.tsslblRam.Visible = false;

			this.tsslblDiskCaption.Visible = false;
			this.tsslblDisk.Visible = false;

			this.tsslblFPSCaption.Visible = false;
			this.tsslblFPS.Visible = false;

			this.tsslblFlowRateCaption.Visible = false;
			this.tsslblFlowRate.Visible = false;
		}

		/// <summary>
		/// Second page of the status bar: hides the operation, user and version labels and shows
		/// the CPU, RAM, disk and FPS labels with a "previous" arrow.
		/// </summary>
		private void SetStatusBarToSecondArea()
		{
			// Flow rate is shown only when the INI setting for showing it on live channels is on,
			// so both the caption and the value follow that one flag.
			bool isDispFlowRate = StaticData.INISettings.DisplayFlowRateOnLiveMonitorChannel;

			this.tsslblGotoNextHS.Visible = false;

			this.tsslblGotoPreviousHS.Visible = true;
			this.tsslblOperation.Visible = false;
			this.tsslblDesc.Visible = false;
			this.tsslblVersionCaption.Visible = false;
			this.tsslblVersion.Visible = false;

			this.tsslblCpuCaption.Visible = true;
			this.tsslblCpu.Visible = true;

			this.tsslblRamCaption.Visible = true;
			this.tsslblRam.Visible = true;

			this.tsslblDiskCaption.Visible = true;
			this.tsslblDisk.Visible = true;

			this.tsslblFPSCaption.Visible = true;
			this.tsslblFPS.Visible = true;

			this.tsslblFlowRateCaption.Visible = isDispFlowRate;
			this.tsslblFlowRate.Visible = isDispFlowRate;
		}

		#endregion

		#region 自訂函數 - TreeView

		/// <summary>
		/// Builds the tree from the dataset: one root node per DEVICE_GROUP row in GROUP_SORT
		/// order, each with its WORK_DEVICE rows as DeviceNode children in CH_SORT order. It
		/// returns at once when the dataset has not been loaded.
		/// </summary>
		private void LoadLanCamDevicesToTreeView()
		{
			if(ds == null)
			{
				return;
			}

            // The saved display mode is 1-based, so mode 3 checks the third menu item (index 2).
            int chDispMode = StaticData.GetChannelDisplayMode();

			// This loop only sets a check and clears none, so it relies on the menu items starting
			// unchecked.
			for (int i = 0; i <= this.miDisplayMode.MenuItems.Count - 1; i++)
			{
				if(chDispMode == (i+1))
				{
					this.miDisplayMode.MenuItems[i].Checked = true;
				}
			}


			// 以設備群組定義來產生設備群組節點
			DataRow[] grpRows = ds.DEVICE_GROUP.Select("", "GROUP_SORT"); 
			// The first group created becomes the selected node, so a tree with at least one group
			// always starts with a selection.
			for(int i = 0; i <= grpRows.Length - 1; i++)
			{
                TreeNode tnGroup = new TreeNode();
				tnGroup.Text = grpRows[i]["GROUP_NAME"].ToString();
                tnGroup.ImageIndex = GroupNodeImageIndex();
				this.tvChannels.Nodes.Add(tnGroup);

				if(i == 0)
				{	// 由第一個節點起為預設作用節點
					this.tvChannels.SelectedNode = tnGroup;
				}

				// Single quotes in the group name are doubled for the DataTable filter, so a group
				// named Lobby's becomes GROUP_NAME='Lobby''s'.
				DataRow[] devRows = ds.WORK_DEVICE.Select("GROUP_NAME='" + grpRows[i]["GROUP_NAME"].ToString().Replace("'", "''") + "'" , "CH_SORT");
				for(int j = 0; j <= devRows.Length - 1; j++)
				{
					// CHANNEL_ID indexes DevicesProxy.LiveDevices, so every WORK_DEVICE row is
					// expected to have a live device entry.
					int ChannelID = (int)devRows[j]["CHANNEL_ID"];
					DevicesProxy.LocalDevice dev = DevicesProxy.LiveDevices[ChannelID];
					DeviceInfo devInfo = dev.GetDeviceInfo();
					string devTitle = "";
					// Picks the node caption from the display mode; a mode outside 1 to 6 leaves
					// the caption empty.
					switch(chDispMode) 
					{
						case 1: // 名稱
							devTitle = devInfo.DeviceTitle;
							break;
						case 2: // IP
							devTitle = devInfo.IpAddress;
							break;
						case 3: // 名稱-IP
							devTitle = devInfo.DeviceTitle + " - " + devInfo.IpAddress;
							break;
						case 4: // IP-名稱
							devTitle = devInfo.IpAddress + " - " + devInfo.DeviceTitle;
							break;
						case 5: // IP:Port口
							devTitle = devInfo.IpAddress + " : " + devInfo.Port.ToString();
							break;
						case 6: // IP:Port口 - 連線模式
							devTitle = devInfo.IpAddress + ":" + devInfo.Port.ToString() + " - " + devInfo.Connect_Mode.ToString();
							break;
					}
                    // The node receives the image index for each state: connect 1, full-time
                    // recording 4, alarm recording 5, disconnect 2, search 3.
                    DeviceNode tnDevice = new DeviceNode(dev,DeviceNodeImageIndex(DeviceIconType.ConnectIcon),
                        DeviceNodeImageIndex(DeviceIconType.FullTimeRecIcon),
                        DeviceNodeImageIndex(DeviceIconType.AlarmRecIcon),
                        DeviceNodeImageIndex(DeviceIconType.DisconnectIcon),
                        DeviceNodeImageIndex(DeviceIconType.SearchIcon));
                    tnDevice.Text = devTitle;
                    // Recording-state changes of each node call back into dn_onRecStateChanged.
                    tnDevice.AddOnRecStateChanged(new DeviceNode.RecStateChangedCallBack(dn_onRecStateChanged));
					// The node shows its bit rate only when the same INI flag that controls the
					// status-bar flow-rate label is set.
					tnDevice.Display_bps = StaticData.INISettings.DisplayFlowRateOnLiveMonitorChannel;
					tnGroup.Nodes.Add(tnDevice);
				}
				// Each group is expanded after its devices are added, so all devices are visible
				// at start.
				tnGroup.Expand();
			}
		}

		/// <summary>
		/// Puts the saved layout on screen. It does nothing unless the active monitor is dm1 or
		/// sv1. The normal branch starts live playback per screen; the sequence branch rebuilds the
		/// SeqPlayerManager.
		/// </summary>
		private void LoadNowDivisionSetToScreen()
		{
			if( this.actMonitor.Equals(this.dm1) == false && this.actMonitor.Equals(this.sv1) == false)
			{
				return;
			}

            SizeMode siSizeMode;
			// ProportionStyle picks proportional scaling; otherwise the video uses
			// SizeMode.Normal.
			if(StaticData.ProportionStyle == false)
			{
                siSizeMode = DorlaVo.SizeMode.Normal;
			}
			else
			{
                siSizeMode = DorlaVo.SizeMode.Proportion;
			}

			// 載入數據資料集中的Division_Set中的資料定義來產生
			if(this.IsSequenceMonitorActive == false)
			{	// 使用一般輪詢-單一通道監看
				// The division code is "D" plus the screen count, so a four-screen layout reads
				// rows with DIVISION_CODE 'D4', ordered by screen.
				DataRow[] chRows = ds.DIVISION_SET.Select("DIVISION_CODE='D" + this.actMonitor.Channels.Count.ToString() + "'" , "SCREEN_ID");
				for(int i = 0; i <= chRows.Length - 1; i++)
				{
					int ScreenID  = (int)chRows[i]["SCREEN_ID"];
					int ChannelID = (int)chRows[i]["CHANNEL_ID"];

                    // Channels with no tree node are skipped, so their screens stay as they were.
                    DeviceNode tnDevice = FindDeviceNodeByChannelID((int)chRows[i]["CHANNEL_ID"]);
					if(tnDevice != null)
					{
						// 進行此裝置錄影的暫停作業
						// 進行此裝置直播的暫停作業 
						if(tnDevice.GetDeviceOperation() != DeviceNode.DeviceOperation.Stop)
						{
							// Any running live session of this device is stopped first, so the
							// device is never attached to two screens at once.
							tnDevice.StopPlayLive();
						}

						// 固定清理此畫面的設定
						ClearScreen(ScreenID);

						// 指定此畫面上裝置資訊
                        MouseDragObject mdo = new MouseDragObject(ChannelID);
						// The drag object records which channel sits on which screen, so later
						// drag operations know the source screen.
						mdo.SourceScreenID = ScreenID;
						this.actMonitor.Channels[ScreenID].ScreenBox.DragObject = mdo;

						// The ScreenID from the row is used directly as the Channels index, so
						// channel screens are numbered from 1.
						tnDevice.StartPlayLive(this.actMonitor.Channels[ScreenID].ScreenBox, siSizeMode);
					}
				}
			}
			else
			{	// 使用綜合輪詢-單一或多重通道的輪播

				// 利用第1個取得目前Sequence畫面的數目
				if(seqManager != null)
				{
					// 準備將舊的SeqPlayer關閉
					seqManager.Dispose();
					// The old manager is disposed and cleared before new players are built, so two
					// managers never play into the same screen boxes.
					seqManager = null;
				}

				// The sequence layout is keyed by its screen count, so a nine-screen sequence view
				// reads rows with DIVISION_CODE 'S9'.
				int SeqNumber = this.actMonitor.Channels.Count;
				ArrayList SeqPlayerBuffer = new ArrayList();

				// 已取得畫面數目
				// 開始建立出每一個畫面所要進行播放操作的頻道
				for(int i = 1;i <= SeqNumber;i++)
				{
					// 由新定義資料集中取出數據-畫面編號為 SeqNumber 中在此畫面位置為 i 的資料
					DataRow[] chRows = ds.SEQ_VIEWS_SET.Select("DIVISION_CODE='S" + SeqNumber.ToString() + "' and SCREEN_ID=" + i.ToString());

					// 有設定時才進行定義，未設定則為空輪詢
					if(chRows.Length > 0)
					{
						// 進行在畫面（i）上的輪詢定義
						// 對於一個輪詢畫面，建立出一個SeqPlayer
						SeqPlayer seqPlayer = new SeqPlayer(this.actMonitor.Channels[i].ScreenBox, siSizeMode);
						// Each row adds one rotation entry for this screen: the channel's device,
						// how long it stays on screen and the tree caption shown as its title
						// (empty if the channel has no node).
						for(int j = 0; j <= chRows.Length - 1; j++)
						{
							int ChannelID = (int)chRows[j]["CHANNEL_ID"];
							DevicesProxy.LocalDevice dev = DevicesProxy.LiveDevices[ChannelID];
							int dwellTime = (int)chRows[j]["DWELL_TIME"];
							TreeNode node = FindDeviceNodeByChannelID(ChannelID);
							string devTitle = (node != null) ? node.Text : "";
							SeqPlayerItem item = new SeqPlayerItem(dev, dwellTime, devTitle);

							// 對於一個畫面 i 中，定義出每一個要進行輪播播放之頻道ChannelID，時間間隔dwellTime資訊
							seqPlayer.Items.Add(item);
						}

						// 將此單一螢幕上的輪播播放器SeqPlayer加入輪播緩衝區內
						SeqPlayerBuffer.Add(seqPlayer);
					}
				}

				//　建立出播放器管理者並執行
				SeqPlayer[] seqPlayers = (SeqPlayer[])SeqPlayerBuffer.ToArray(typeof(SeqPlayer));
				// Only screens that had sequence rows contribute a SeqPlayer, so the manager's
				// array can be shorter than the screen count and may be empty.
				this.seqManager = new SeqPlayerManager(seqPlayers);
				this.seqManager.PlayAll();
			}
		}

		// 將目前實際展現出之設備系統順序遞存後存入數據資料集中
		private void UpdNowDivisionSetToDataSet()
		{
            // Only the normal monitor's assignments are written back; the sequence layout is left
            // as it is.
            if (!actMonitor.Equals(this.dm1))
            {
                return;
            }

			// For each screen position of dm1, the dataset row is matched against the device node
			// shown there. A new assignment is added, a changed one updated, and an emptied one
			// deleted.
			for(int i = 1; i <= this.dm1.Channels.Count; i++)
			{
				// 嘗試由資料集中的DivisionSet取出已存入的資料
				dsSetting.DIVISION_SETRow rows = ds.DIVISION_SET.FindByDIVISION_CODESCREEN_ID("D" + this.dm1.Channels.Count.ToString(),i);
				
				// 嘗試由介面上之所有DeviseNode節點中,取出最新一個對於控制台上顯示編號為i的設備節點
				DeviceNode node = FindDeviceNodeByScreenID(i);

				// Example: with four screens and a device on screen 3 but no ('D4', 3) row, a new
				// row linking 'D4', 3 and that device's WORK_DEVICE row is added.
				if(rows == null) // 原來資料集中並無此顯示號碼之設定，需取該設備節點
				{
					// 若C#管理介面中有新的設備在此顯示位置顯示則新增之
					if(node != null)
					{
						dsSetting.WORK_DEVICERow devRow = ds.WORK_DEVICE.FindByCHANNEL_ID(node.ChannelID);
						ds.DIVISION_SET.AddDIVISION_SETRow("D" + this.dm1.Channels.Count.ToString(),i,devRow);
					}
				}
				else // 原來資料集中有此顯示號碼之設定，需取該設備節點
				{
					// If a row exists but nothing is shown on that screen now, the row is deleted,
					// so the next load leaves that screen empty.
					if(node != null)
					{
						// 若C#管理介面中有新的設備在此顯示位置顯示則更新之
						rows.CHANNEL_ID = node.ChannelID;
					}
					else
					{
						// 若C#管理介面中並無新的設備在此顯示位置顯示則刪除之
						rows.Delete();
					}
				}
			}
		}

        /// <summary>
        /// Returns 0 for a root (group) node and 1 for any node with a parent, so deeper nodes also
        /// count as 1.
        /// </summary>
        private int GetNodeLevel(TreeNode tn)
        {
            int level = 0;
            // 取得位於階層一的Node, 它的Parent==null
            if (tn.Parent != null)
                level = 1;
            return level;
        }

        /// <summary>
        /// The group icon is always image 0 of the tree's image list.
        /// </summary>
        private int GroupNodeImageIndex()
        {
            return 0;
        }

        /// <summary>
        /// Maps a state to the device image index: disconnect 2, search 3, full-time recording 4,
        /// alarm recording 5; ConnectIcon and None both fall through to 1.
        /// </summary>
        private int DeviceNodeImageIndex(DeviceIconType iconType)
        {
            int index = 1;
            if (iconType == DeviceIconType.DisconnectIcon)
            {
                index = 2;
            }
            else if (iconType == DeviceIconType.SearchIcon)
            {
                index = 3;
            }
            else if (iconType == DeviceIconType.FullTimeRecIcon)
            {
                index = 4;
            }
            else if (iconType == DeviceIconType.AlarmRecIcon)
            {
                index = 5;
            }
            return index;
        }


		/// <summary>
		/// Returns the group of the current selection: the group node's own text, or the group
		/// named in the selected device's info. Returns an empty string when nothing is selected.
		/// </summary>
		private string ChooseGroupName()
		{
			string groupName = "";
			TreeNode node  = this.tvChannels.SelectedNode;
			if(node != null)
			{
				if(GetNodeLevel(node) == 0)
				{
					groupName = node.Text;
				}
				else
				{
					DeviceInfo info = ((DeviceNode)node).Device.GetDeviceInfo();
					groupName = info.GroupName;
				}
			}
			return groupName;
		}

		/// <summary>
		/// Finds the first root node whose trimmed text equals the trimmed name, so leading or
		/// trailing spaces do not prevent a match; returns null when none matches.
		/// </summary>
		private TreeNode FindGroupNodeByGroupName(string groupName)
		{
			TreeNode node = null;
			for(int i = 0; i <= this.tvChannels.Nodes.Count - 1; i++)
			{
				if(this.tvChannels.Nodes[i].Text.Trim() == groupName.Trim())
				{
					node = this.tvChannels.Nodes[i];
					break;
				}
			}
			return node;
		}

        /// <summary>
        /// Searches only the children of the given group and returns null for a null group or no
        /// match. Every child is cast to DeviceNode.
        /// </summary>
        private DeviceNode FindDeviceNodeByChannelID(TreeNode groupNode, int channelID)
		{
            DeviceNode node = null;
			if(groupNode != null)
			{
				for(int i = 0; i <= groupNode.Nodes.Count - 1; i++)
				{   
                    if (((DeviceNode)groupNode.Nodes[i]).ChannelID == channelID)
					{
                        node = (DeviceNode)groupNode.Nodes[i];
						break;
					}
				}
			}
			return node;
		}
        /// <summary>
        /// Scans every group in tree order and returns the first device node with the channel; the
        /// outer break stops the scan once it is found.
        /// </summary>
        private DeviceNode FindDeviceNodeByChannelID(int channelID)
        {
            DeviceNode node = null;
            for (int i = 0; i <= this.tvChannels.Nodes.Count - 1; i++)
            {
                TreeNode groupNode = this.tvChannels.Nodes[i];
                for (int j = 0; j <= groupNode.Nodes.Count - 1; j++)
                {
                    if (((DeviceNode)groupNode.Nodes[j]).ChannelID == channelID)
                    {
                        node = (DeviceNode)groupNode.Nodes[j];
                        break;
                    }
                }
                if (node != null)
                {
                    break;
                }
            }
            return node;
        }

        /// <summary>
        /// Group-scoped search by the screen number a device is playing on; null group or no match
        /// returns null.
        /// </summary>
        private DeviceNode FindDeviceNodeByScreenID(TreeNode groupNode, int screenID)
		{
            DeviceNode node = null;
			if(groupNode != null)
			{
				for(int i = 0; i <= groupNode.Nodes.Count - 1; i++)
				{   
                    if (((DeviceNode)groupNode.Nodes[i]).ScreenID == screenID)
					{
                        node = (DeviceNode)groupNode.Nodes[i];
						break;
					}
				}
			}
			return node;
		}
        /// <summary>
        /// Returns the first device node in tree order showing the given screen number. Capture,
        /// retitling and saving the layout use it to map screens to devices.
        /// </summary>
        private DeviceNode FindDeviceNodeByScreenID(int screenID)
        {
            DeviceNode node = null;
            for (int i = 0; i <= this.tvChannels.Nodes.Count - 1; i++)
            {
                TreeNode groupNode = this.tvChannels.Nodes[i];
                for (int j = 0; j <= groupNode.Nodes.Count - 1; j++)
                {
                    if (((DeviceNode)groupNode.Nodes[j]).ScreenID == screenID)
                    {
                        node = (DeviceNode)groupNode.Nodes[j];
                        break;
                    }
                }
                if (node != null)
                {
                    break;
                }
            }
            return node;
        }

        /// <summary>
        /// Returns the first device node, in tree order, whose audio is playing, or null if none
        /// is.
        /// </summary>
        private DeviceNode FindDeviceNodeByUseWave()
		{
            DeviceNode node = null;
			for(int i = 0; i <= this.tvChannels.Nodes.Count - 1; i++)
			{
                TreeNode groupNode = this.tvChannels.Nodes[i];
				for(int j = 0; j <= groupNode.Nodes.Count - 1; j++)
				{   
                    if (((DeviceNode)groupNode.Nodes[j]).IsPlayWave == true)
					{
                        node = (DeviceNode)groupNode.Nodes[j];
						break;
					}
				}
				if(node != null)
				{
					break;
				}
			}
			return node;
		}

        /// <summary>
        /// Clears the monitor's selected screen (0 means none) and moves the tree selection from a
        /// device to its group, then resets the selection UI.
        /// </summary>
        private void CancelSelectedDevice()
        {
            if (this.actMonitor.SelectedChannelNO != 0)
            {
                this.actMonitor.SelectedChannelNO = 0;
            }
            DeviceNode node = tvChannels.SelectedNode as DeviceNode;
            if (node != null)
            {
                this.tvChannels.SelectedNode = node.Parent;
            }
            SetSelectedUI(null, null);
        }

		#endregion

		#region 快顯式功能表

		/// <summary>
		/// Toggles the device panel between collapsed (width 25) and expanded (width 256) and swaps
		/// the tab icon. Any width other than 25 counts as expanded and collapses.
		/// </summary>
		private void tabDevice_Click(object sender, System.EventArgs e)
		{
			TabControl tab = (TabControl)sender;
			if(tab.Width == 25)
			{
				tab.Width = 256;
				tab.TabPages[0].ImageIndex = 0;
			}
			else
			{
				tab.Width = 25;
				tab.TabPages[0].ImageIndex = 1;
			}
		}

		private void tsbtnDeviceSetting_Click(object sender, System.EventArgs e)
		{
			// The wait cursor covers the modal settings dialog and any reconnect that follows it.
			this.Cursor=Cursors.WaitCursor;
			DeviceSetting();
			this.Cursor=Cursors.Default;
		}

		private void cmDevice_Popup(object sender, System.EventArgs e)
		{
			// The check has an empty body, so the menu opens the same way from any control.
			if(cmDevice.SourceControl.GetType() != typeof(TreeView))
			{
			
			}
		}

		private void miCameraSetting_Click(object sender, System.EventArgs e)
		{
			DeviceSetting();
		}

		private void miRecord_Click(object sender, System.EventArgs e)
		{
			RecordProcess();
		}

		private void miDisplay1_Click(object sender, System.EventArgs e)
		{
			this.Cursor=Cursors.WaitCursor;
			// Each display-mode item checks itself, clearing the others, then retitles nodes and
			// screens with its 1-based mode number; the same pattern repeats for modes 2 to 6.
			DisplayModeChecked(miDisplay1);
			SetDisplayModeUI(1);
			this.Cursor=Cursors.Default;
		}

		private void miDisplay2_Click(object sender, System.EventArgs e)
		{
			this.Cursor=Cursors.WaitCursor;
			DisplayModeChecked(miDisplay2);
			SetDisplayModeUI(2);
			this.Cursor=Cursors.Default;
		}

		private void miDisplay3_Click(object sender, System.EventArgs e)
		{
			this.Cursor=Cursors.WaitCursor;
			DisplayModeChecked(miDisplay3);
			SetDisplayModeUI(3);
			this.Cursor=Cursors.Default;
		}

		private void miDisplay4_Click(object sender, System.EventArgs e)
		{
			this.Cursor=Cursors.WaitCursor;
			DisplayModeChecked(miDisplay4);
			SetDisplayModeUI(4);
			this.Cursor=Cursors.Default;
		}

		private void miDisplay5_Click(object sender, System.EventArgs e)
		{
			this.Cursor=Cursors.WaitCursor;
			DisplayModeChecked(miDisplay5);
			SetDisplayModeUI(5);
			this.Cursor=Cursors.Default;
		}

		private void miDisplay6_Click(object sender, System.EventArgs e)
		{
			this.Cursor=Cursors.WaitCursor;
			DisplayModeChecked(miDisplay6);
			SetDisplayModeUI(6);
			this.Cursor=Cursors.Default;
		}


		private void cmAlarmMsg_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Clearing is disabled when there are no events or the user is a Viewer.
			if( this.alarmMsgList.GetEventsCount() == 0 || StaticData.UserAuthority == StaticData.AuthorityType.Viewer)
			{
				this.clearAllEventsToolStripMenuItem.Enabled = false;
			}
			else
			{
				this.clearAllEventsToolStripMenuItem.Enabled = true;
			}
		}

		private void clearAllEventsToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			this.alarmMsgList.ClearAll();
		}

		#endregion
		
		#region 事件訊息子程式

		/// <summary>
		/// Treats the display-mode items as a radio group: only the item passed in stays checked.
		/// </summary>
		private void DisplayModeChecked(MenuItem mi)
		{
			for (int i = 0; i <= this.miDisplayMode.MenuItems.Count - 1; i++)
			{
				if(this.miDisplayMode.MenuItems[i] == mi)
				{
					this.miDisplayMode.MenuItems[i].Checked = true;
				}
				else
				{
					this.miDisplayMode.MenuItems[i].Checked = false;
				}
			}
		}

		/// <summary>
		/// Rebuilds each device node's caption for the mode and updates the status text. It then
		/// copies the new captions onto the screens whose devices are found and saves the mode.
		/// </summary>
		private void SetDisplayModeUI(int Mode)
		{	// 改變設備子項目視窗的標題
			#region 變更設備節點顯示方式
			for (int i = 0; i <= this.tvChannels.Nodes.Count - 1; i++)
			{
				TreeNode groupNode = this.tvChannels.Nodes[i];
				for(int j = 0; j <= groupNode.Nodes.Count - 1; j++)
				{
					DeviceInfo devInfo = ((DeviceNode)groupNode.Nodes[j]).Device.GetDeviceInfo();
					string devTitle = "";
					switch(Mode) 
					{
						case 1: // 名稱
							devTitle = devInfo.DeviceTitle;
                            // The status text is set inside the node loop, so it changes only when
                            // at least one device node exists.
                            this.tsslblOperation.Text = ISResource.staWord_D1;
							break;
						case 2: // IP
							devTitle = devInfo.IpAddress;
                            this.tsslblOperation.Text = ISResource.staWord_D2;
							break;
						case 3: // 名稱-IP
							devTitle = devInfo.DeviceTitle + " - " + devInfo.IpAddress;
                            this.tsslblOperation.Text = ISResource.staWord_D3;
							break;
						case 4: // IP-名稱
							devTitle = devInfo.IpAddress + " - " + devInfo.DeviceTitle;
                            this.tsslblOperation.Text = ISResource.staWord_D4;
							break;
						case 5: // IP:Port口
							devTitle = devInfo.IpAddress + " : " + devInfo.Port.ToString();
                            this.tsslblOperation.Text = ISResource.staWord_D5;
							break;
						case 6: // IP:Port口 - 連線模式
							devTitle = devInfo.IpAddress + ":" + devInfo.Port.ToString() + " - " + devInfo.Connect_Mode.ToString();
                            this.tsslblOperation.Text = ISResource.staWord_D6;
							break;
					}
                    ((DeviceNode)groupNode.Nodes[j]).Text = devTitle;
				}
			}   
			#endregion
			#region 變更預設子項目視窗的標題
			// Screens are numbered from 1 here as well; screens with no device keep their old top
			// caption.
			for(int i = 1; i <= this.actMonitor.Channels.Count; i++)
			{
				DeviceNode node = FindDeviceNodeByScreenID(i);
				if(node != null)
				{
					this.actMonitor.Channels[i].ScreenBox.SetTopInfo(node.Text ,Color.White);
				}
			}
			#endregion

			// The mode is saved even when the tree is empty, so the next
			// LoadLanCamDevicesToTreeView checks this item.
			StaticData.SaveDisplayMode(Mode);

        }   

		/// <summary>
		/// Opens the settings dialog on a clone of the selected device's info. If the admin
		/// password was changed there, it is written to the WORK_DEVICE row, devices are saved and
		/// the device reconnects with it. Selecting a group or nothing shows a message instead.
		/// </summary>
		private void DeviceSetting()
		{
			TreeNode node  = this.tvChannels.SelectedNode;
			if(node != null && GetNodeLevel(node) != 0)
			{
                DeviceNode dn = (DeviceNode)node;
                DevicesProxy.LocalDevice localDevice = dn.Device;
                DeviceInfo devInfo = localDevice.GetDeviceInfo();

				if(devInfo != null)
				{
					// The dialog edits the clone, so the live DeviceInfo keeps the old password
					// for the comparison that follows.
					DeviceInfo oldInfo = (DeviceInfo)(devInfo.Clone());

					try
					{
						this.settingForm = new Forms.frmLanCamSettingMain(oldInfo);
						this.settingForm.ShowDialog();

						// 管理密碼，更新
						if(devInfo.AdminPassword.Equals(oldInfo.AdminPassword) == false)
						{
                            dsSetting.WORK_DEVICERow devRow = ds.WORK_DEVICE.FindByCHANNEL_ID(dn.ChannelID);
							devRow.ADMIN_PWD = oldInfo.AdminPassword;

							this.dvsManager.SaveDevices(false);
							// Disconnect and then Connect make the device use the saved new
							// password.
							localDevice.Disconnect();
							localDevice.Connect();
						}
                        settingForm = null;
                    }
					catch(Exception)
					{
					}
				}	
			}
			else
			{
				MessageBox.Show(this, ISResource.frmSettingsU09);
			}
		}

		/// <summary>
		/// Toggles recording on the selected device. A device in the Stopping state starts
		/// recording; any other state stops it. Groups and an empty selection are ignored.
		/// </summary>
		private void RecordProcess()
		{
			TreeNode node  = this.tvChannels.SelectedNode;
			if(node != null && GetNodeLevel(node) != 0)
			{
				DeviceNode dn = (DeviceNode)node;	
				if(dn.GetRecordingState() == DeviceNode.RecordingState.Stopping)
				{
					// An event-mode device is switched in the dataset to recording with
					// RECORD_MODE 1 and motion and sensor triggers off, and saved before recording
					// starts.
					if(dn.Device.GetDeviceInfo().RecordMode == DeviceInfo.DeviceRecordMode.Event)
					{
                        dsSetting.WORK_DEVICERow devRow = ds.WORK_DEVICE.FindByCHANNEL_ID(dn.ChannelID);
						devRow.IS_RECORDING = true;
						devRow.RECORD_MODE = 1;
						devRow.MOTION_REC = false;
						devRow.SENSOR_REC = false;

						this.dvsManager.SaveDevices(false);
					}
					try
					{
						// A failure to start recording is shown to the user in an error box, not
						// rethrown.
						dn.StartRecord();
					}
					catch(Exception ex)
					{
						MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					}
				}
				else
				{
					dn.StopRecord();
				}
			}
		}

		/// <summary>
		/// Captures a still from the selected screen and shows it in a viewer dialog. Normal mode
		/// captures from the device node on that screen; sequence mode captures from the SeqPlayer
		/// on the selected screen.
		/// </summary>
		private void CaptureProcess()
		{
			this.Cursor=Cursors.WaitCursor;
			if(this.IsSequenceMonitorActive == false)
			{
				if(this.actMonitor.SelectedChannel != null)
				{
					ApoScreenBox abxScreen = this.actMonitor.SelectedChannel.ScreenBox;
					if(abxScreen != null)
					{
						int screenID = abxScreen.ScreenID;
						DeviceNode node = FindDeviceNodeByScreenID(screenID);
						// Capture is only tried while the node is playing live.
						if(node != null && node.GetDeviceOperation() == DeviceNode.DeviceOperation.Play)
						{
							DateTime dt = DateTime.MinValue;
							Image capImage = node.CaptureImage(out dt);
							// The viewer opens only when both an image and a timestamp come back;
							// DateTime.MinValue means no timestamp was set.
							if(capImage != null && dt != DateTime.MinValue)
							{
								frmCaptureViewer viewer = new frmCaptureViewer(capImage ,dt, node.Device.GetDeviceInfo().DeviceTitle);
								viewer.ShowDialog(this);
							}
						}
					}
				}
			}
			else
			{
				// In sequence mode the selected screen number indexes Channels, and its screen box
				// identifies the SeqPlayer.
				int currntScreenNO = this.actMonitor.SelectedChannelNO;
				SeqPlayer seqPlayer = FindSeqPlayerByScreenBox(this.actMonitor.Channels[currntScreenNO].ScreenBox);

				DateTime dt = DateTime.MinValue;
				string devname;
				// The player returns the device name along with the image, because the channel
				// being rotated can differ at each capture.
				Image img = seqPlayer.CaptureImage(out dt, out devname);
				if(img != null && dt != DateTime.MinValue)
				{
					frmCaptureViewer viewer = new frmCaptureViewer(img, dt, devname);
					viewer.ShowDialog(this);
				}
			}
			// The default cursor comes back once any viewer dialog has closed.
			this.Cursor=Cursors.Default;
		}

		#endregion
	}
}
