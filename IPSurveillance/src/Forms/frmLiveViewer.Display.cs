/*
 * Manages the live viewer's pane layouts and the controls that follow them. Each mode change
 * (split, sequence or circle) first calls StopCircle and StopAllLive. It then points actMonitor at
 * dm1 or sv1, hooks any new panes, reloads the saved layout with LoadNowDivisionSetToScreen and
 * clears the selection. A circle saves the split layout once, then a Windows Forms timer refills
 * dm1's panes page by page, and ending the circle reloads that layout. A second timer, tmrPer,
 * runs CheckUI on a pool thread and waits for it on autoCEvent before it copies the strings
 * CheckUI left in fields into the status bar. CheckUI also raises or lowers the shared player
 * speed from the CPU and memory readings.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using SolviRex;
using PtzPluginInterface;
using IPSurveillance.DeviceNodeClass;
using IPSurveillance.Devices;
using IPSurveillance.Forms.Controls;
using IPSurveillance.Utils;

namespace IPSurveillance.Forms
{
	/// <summary>
	/// frmLiveViewer: selection UI, split and sequence modes, circles, full screen, audio, screens and the performance timer.
	/// </summary>
	public partial class frmLiveViewer : System.Windows.Forms.Form
	{
		/// <summary>
		/// Result of CheckPerfAlerts: on TooHeight CheckUI lowers the player speed by one step, on
		/// TooLow it raises it by one.
		/// </summary>
		public enum PerfAlertType
		{
			None = 0,
			TooHeight = 1,
			TooLow = 2,
		}

		/// <summary>
		/// Same parameters as SetSelectedUI.
		/// </summary>
		private delegate void SyncSetSelectedUI(DeviceNode dn, ApoScreenBox sb);

		// 輪巡每頁停留時間(毫秒)
		private const int CIRCLE_INTERVAL = 10000;
		/// <summary>
		/// Created only in StartCircle and set to null in StopCircle, so it is non-null exactly
		/// while a circle runs. StopCircle uses null to tell that there is nothing to stop or
		/// reload.
		/// </summary>
		private System.Windows.Forms.Timer tmrCircle;
		/// <summary>
		/// Index of the page a plain circle showed last. StartCircle sets it to -1 so that the
		/// first tick shows page 0.
		/// </summary>
		private int miCirclePage;
		/// <summary>
		/// Flipped by every DoFullScreen call, so the same call both enters and leaves full screen.
		/// </summary>
		private bool mbFullScreen;
		/// <summary>
		/// Saved when full screen is entered and restored when it is left, together with
		/// mLastBorderStyle.
		/// </summary>
		private FormWindowState mLastWindowState;
		private FormBorderStyle mLastBorderStyle;

		#region 選取狀態

		/// <summary>
		/// Buttons, alarm reset and PTZ panel follow the selected device and pane (null = none).
		/// </summary>
		private void SetSelectedUI(DeviceNode dn, ApoScreenBox sb)
		{
			// Viewer users can neither record nor reset alarms.
			bool isViewer = StaticData.UserAuthority == StaticData.AuthorityType.Viewer;
			// Capture and audio need a device that is playing in a pane. Because of the
			// short-circuit, dn.Device on the next lines is read only when dn is non-null.
			bool isPlay = dn != null && sb != null && dn.GetDeviceOperation() == DeviceNode.DeviceOperation.Play;
			this.btnCapture.Enabled = isPlay;
			this.btnPlayAudio.Enabled = isPlay && dn.Device.GetCheckResult().bAudioEnable;
			// Image index 1 is the playing-sound image, the same index PlayAudio sets. It follows
			// IsPlayWave even when the device is not playing video.
			this.btnPlayAudio.ImageIndex = (dn != null && dn.IsPlayWave) ? 1 : 0;
			// With no device, every device-bound control is disabled, and the PTZ panel and its
			// not-set label are both hidden.
			if (dn == null)
			{
				this.btnRec.Enabled = false;
				this.btnRec.ImageIndex = 2;
				this.btnAlarmReset.Enabled = false;
				this.ucPtzControllerUI1.Visible = false;
				this.lblNotSet.Visible = false;
				return;
			}
			DeviceInfo info = dn.Device.GetDeviceInfo();
			bool isRec = dn.GetRecordingState() == DeviceNode.RecordingState.Recording;
			// Image 3 means recording and image 2 means idle.
			this.btnRec.ImageIndex = isRec ? 3 : 2;
			// A running recording can always be stopped, but starting one needs a non-zero
			// UseQuota. Viewer users get neither.
			this.btnRec.Enabled = !isViewer && (isRec || info.UseQuota != 0);
			this.toolTip1.SetToolTip(this.btnRec, isRec ? ISResource.frmLiveViewerF03 : ISResource.frmLiveViewerF02);
			// Alarm reset gets this device's address, port, proxy and admin account again each
			// time the selection changes.
			this.btnAlarmReset.InitHttpInfo(info.IpAddress, info.Port, StaticData.GetWebProxyObject(), info.AdminAccount, info.AdminPassword);
			this.btnAlarmReset.Enabled = !isViewer;

			// 雲台: 以設備的雲台型號尋找外掛
			IPtzInfo ptz = null;
			// The first plugin whose PtzModelName equals the device's model is used. If PTZ is
			// disabled, no plugins are loaded or none matches, the panel is hidden and lblNotSet
			// is shown.
			if (info.PtzEnabled && ptzInfos != null)
			{
				foreach (IPtzInfo p in ptzInfos)
				{
					if (p.PtzModelName == info.PtzModelName)
					{
						ptz = p;
						break;
					}
				}
			}
			if (ptz != null)
			{
				// The plugin object comes from the shared ptzInfos list, so its ID and protocol
				// are overwritten with this device's values before the panel is set up. The
				// protocol is mapped by enum name, so Enum.Parse throws if PtzProtocol has no
				// member of that name.
				ptz.PtzID = (ushort)info.PtzID;
				ptz.PtzProtocolType = (PtzProtocol)Enum.Parse(typeof(PtzProtocol), info.PtzProtocol.ToString());
				this.ucPtzControllerUI1.InitPtzInfo(ptz, info.IpAddress, info.Port, StaticData.GetWebProxyObject(), info.AdminAccount, info.AdminPassword);
			}
			this.ucPtzControllerUI1.Visible = ptz != null;
			this.lblNotSet.Visible = ptz == null;
		}

		/// <summary>
		/// Checks the one toolbar button that matches the mode, and isSequence picks whether it is
		/// in the split row or the sequence row, never both. Both arrays are indexed in step with
		/// DModes, so only 1, 4, 6 and 8 can match a sequence button. Example: mode 9 with
		/// isSequence false checks tsbtnD9 (index 4) and unchecks every sequence button.
		/// </summary>
		private void SetDivisionButtonPushed(DivisionMode mode, bool isSequence)
		{
			ToolStripButton[] dBtns = { tsbtnD1, tsbtnD4, tsbtnD6, tsbtnD8, tsbtnD9, tsbtnD10, tsbtnD13, tsbtnD16 };
			ToolStripButton[] sBtns = { tsbtnSV1, tsbtnSV4, tsbtnSV6, tsbtnSV8 };
			for (int i = 0; i < dBtns.Length; i++)
				dBtns[i].Checked = !isSequence && (int)mode == DModes[i];
			for (int i = 0; i < sBtns.Length; i++)
				sBtns[i].Checked = isSequence && (int)mode == DModes[i];
		}

		/// <summary>
		/// Same rule as SetDivisionButtonPushed, applied to the menu items of the full-screen tools
		/// menu.
		/// </summary>
		private void SetDivisionmMenuChecked(DivisionMode mode, bool isSequence)
		{
			ToolStripMenuItem[] dItems = { miD1, miD4, miD6, miD8, miD9, miD10, miD13, miD16 };
			ToolStripMenuItem[] sItems = { miS1, miS4, miS6, miS8 };
			for (int i = 0; i < dItems.Length; i++)
				dItems[i].Checked = !isSequence && (int)mode == DModes[i];
			for (int i = 0; i < sItems.Length; i++)
				sItems[i].Checked = isSequence && (int)mode == DModes[i];
		}

		/// <summary>
		/// Pane counts in the order of the button and menu arrays above. Changing any of the three
		/// means changing all of them together.
		/// </summary>
		private static readonly int[] DModes = { 1, 4, 6, 8, 9, 10, 13, 16 };

		#endregion

		#region 分割 / 輪詢

		/// <summary>
		/// Panes a mode change adds get the same menu, cursor and handlers as those the constructor set up.
		/// </summary>
		private void HookScreenBoxes(DivisionMonitor monitor)
		{
			// A box that already has a context menu was hooked before, so the ContextMenu == null
			// test keeps handlers from being attached twice when a mode is chosen again. Monitors
			// other than dm1 and sv1 are left untouched.
			foreach (DivisionMonitor.Channel obj in monitor.Channels)
			{
				ApoScreenBox box = obj.ScreenBox;
				if (monitor == dm1 && box.ContextMenu == null)
				{
					box.ContextMenu = cmScreen;
					box.Cursor = MagnifyCursor;
					box.DoubleClick += new EventHandler(dm1_ScreenBox_DoubleClick);
					box.MouseEnter += new EventHandler(dm1_ScreenBox_MouseEnter);
					box.MouseLeave += new EventHandler(dm1_ScreenBox_MouseLeave);
					box.MouseDown += new MouseEventHandler(dm1_ScreenBox_MouseDown);
				}
				else if (monitor == sv1 && box.ContextMenu == null)
				{
					box.ContextMenu = cmScreen2;
					box.Cursor = MagnifyCursor;
					box.DoubleClick += new EventHandler(sv1_ScreenBox_DoubleClick);
					box.MouseEnter += new EventHandler(sv1_ScreenBox_MouseEnter);
					box.MouseLeave += new EventHandler(sv1_ScreenBox_MouseLeave);
					box.MouseDown += new MouseEventHandler(sv1_ScreenBox_MouseDown);
				}
			}
		}

		private void DoDivision(DivisionMode mode)
		{
			// No reload here, because the layout is saved and loaded again just below.
			StopCircle(false);
			// 保存目前分割畫面配置後停止
			StopAllLive(true);
			this.sv1.Visible = false;
			this.sv2.Visible = false;
			this.dm2.Visible = false;
			// DivisionMode is set before HookScreenBoxes so that the panes this mode adds are the
			// ones that get hooked.
			this.dm1.DivisionMode = mode;
			HookScreenBoxes(this.dm1);
			this.dm1.Visible = true;
			// actMonitor must be set before LoadNowDivisionSetToScreen, and before any later
			// StopAllLive, because both work on actMonitor's panes.
			this.actMonitor = this.dm1;
			LoadNowDivisionSetToScreen();
			SetSelectedUI(null, null);
			this.tsslblOperation.Text = string.Format(ISResource.frmLiveViewerU4, ((int)mode).ToString());
		}

		/// <summary>
		/// isEnabled: the split screen is left for the sequence view; otherwise only its mode changes.
		/// </summary>
		private void DoSequencePlay(DivisionMode mode, bool isEnabled)
		{
			StopCircle(false);
			// The layout is saved only when isEnabled is true, that is, when the split screen is
			// being left.
			StopAllLive(isEnabled);
			this.dm1.Visible = false;
			this.dm2.Visible = false;
			this.sv2.Visible = false;
			this.sv1.DivisionMode = mode;
			HookScreenBoxes(this.sv1);
			this.sv1.Visible = true;
			this.actMonitor = this.sv1;
			LoadNowDivisionSetToScreen();
			SetSelectedUI(null, null);
			this.tsslblOperation.Text = string.Format(ISResource.frmLiveViewerU4, ((int)mode).ToString());
		}

		private void DoCircle()
		{
			StartCircle(false);
		}

		private void DoGroupCircle()
		{
			StartCircle(true);
		}

		/// <summary>
		/// Circle: every CIRCLE_INTERVAL the panes show the next page of all devices; group circle: the next group's devices.
		/// A second click ends it and brings the saved layout back.
		/// </summary>
		private void StartCircle(bool byGroup)
		{
			// Read before StopCircle, which unchecks both buttons. Clicking the running kind's
			// button ends the circle, while clicking the other kind stops the current circle,
			// reloads the layout and then starts the new one.
			bool wasOn = byGroup ? this.tsbtnGroupCircle.Checked : this.tsbtnCircle.Checked;
			StopCircle(true);
			if (wasOn)
				return;
			// Circles use only dm1's panes, so a sequence view first goes back to the split screen
			// in dm1's current mode.
			if (this.actMonitor != this.dm1)
				DoDivision(this.dm1.DivisionMode);
			// Saved so that StopCircle(true) can bring the layout back after the timer has
			// rearranged the panes.
			UpdNowDivisionSetToDataSet();
			this.tsbtnCircle.Checked = this.miCircle.Checked = !byGroup;
			this.tsbtnGroupCircle.Checked = this.miGroupCircle.Checked = byGroup;
			// Page -1 and no last group make the first tick show page 0, or the first group that
			// has devices.
			this.miCirclePage = -1;
			this.lastGroupNodeForGroupCircle = null;
			this.tmrCircle = new System.Windows.Forms.Timer();
			this.tmrCircle.Interval = CIRCLE_INTERVAL;
			this.tmrCircle.Tick += new EventHandler(this.tmrCircle_Tick);
			// Called once by hand so the first page appears at once rather than after
			// CIRCLE_INTERVAL.
			tmrCircle_Tick(this.tmrCircle, EventArgs.Empty);
			this.tmrCircle.Start();
		}

		private void StopCircle(bool reload)
		{
			// Unchecked even when no circle runs, which keeps the buttons and menu items in step
			// with tmrCircle.
			this.tsbtnCircle.Checked = this.miCircle.Checked = false;
			this.tsbtnGroupCircle.Checked = this.miGroupCircle.Checked = false;
			if (this.tmrCircle == null)
				return;
			// Disposing the timer also stops it.
			this.tmrCircle.Dispose();
			this.tmrCircle = null;
			if (reload)
			{
				// Panes are cleared without saving, because they now show a circle page rather
				// than the saved layout.
				StopAllLive(false);
				LoadNowDivisionSetToScreen();
			}
		}

		private void tmrCircle_Tick(object sender, EventArgs e)
		{
			ArrayList nodes = new ArrayList();
			// The number of dm1 panes is the page size.
			int count = this.dm1.Channels.Count;
			if (this.tsbtnGroupCircle.Checked)
			{
				// 下一個有設備的群組
				int start = this.lastGroupNodeForGroupCircle == null ? -1 : this.lastGroupNodeForGroupCircle.Index;
				for (int i = 1; i <= this.tvChannels.Nodes.Count; i++)
				{
					TreeNode group = this.tvChannels.Nodes[(start + i) % this.tvChannels.Nodes.Count];
					if (group.Nodes.Count > 0)
					{
						this.lastGroupNodeForGroupCircle = group;
						for (int j = 0; j < group.Nodes.Count && j < count; j++)
							nodes.Add(group.Nodes[j]);
						break;
					}
				}
			}
			else
			{
				ArrayList all = new ArrayList();
				foreach (TreeNode group in this.tvChannels.Nodes)
					all.AddRange(group.Nodes);
				if (all.Count > 0)
				{
					// Ceiling division. For example, 10 devices on 4 panes give 3 pages, shown as
					// devices 0-3, 4-7 and 8-9, with the last page's two spare panes left empty.
					int pages = (all.Count + count - 1) / count;
					this.miCirclePage = (this.miCirclePage + 1) % pages;
					nodes = all.GetRange(this.miCirclePage * count, Math.Min(count, all.Count - this.miCirclePage * count));
				}
			}
			// Cleared without saving, so the saved layout stays the one taken in StartCircle.
			StopAllLive(false);
			for (int i = 0; i < nodes.Count; i++)
			{
				DeviceNode dn = (DeviceNode)nodes[i];
				// Channels is numbered from 1, the same numbering used for SourceScreenID.
				ApoScreenBox box = this.dm1.Channels[i + 1].ScreenBox;
				MouseDragObject mdo = new MouseDragObject(dn.ChannelID);
				mdo.SourceScreenID = i + 1;
				box.DragObject = mdo;
				// ProportionStyle chooses keeping the aspect ratio over stretching the picture to
				// fill the pane.
				dn.StartPlayLive(box, StaticData.ProportionStyle ? DorlaVo.SizeMode.KeepRatio : DorlaVo.SizeMode.FitMode);
			}
		}

		#endregion

		#region 全螢幕

		private void DoFullScreen()
		{
			this.mbFullScreen = !this.mbFullScreen;
			bool fs = this.mbFullScreen;
			this.SuspendLayout();
			if (fs)
			{
				this.mLastWindowState = this.WindowState;
				this.mLastBorderStyle = this.FormBorderStyle;
				// Going to Normal first and maximizing only after the border is removed makes the
				// maximize apply to the borderless window.
				this.WindowState = FormWindowState.Normal;
				this.FormBorderStyle = FormBorderStyle.None;
				this.WindowState = FormWindowState.Maximized;
			}
			else
			{
				this.FormBorderStyle = this.mLastBorderStyle;
				this.WindowState = this.mLastWindowState;
			}
			// Only the top toolbar and the status bar can stay visible in full screen, each by its
			// own setting. The device tabs, splitters and division bar are always hidden.
			this.tbrMain.Visible = !fs || StaticData.DisplayTopInFullScreen;
			this.sbrLive.Visible = !fs || StaticData.DisplayBottomInFullScreen;
			this.tabDevice.Visible = !fs;
			this.splitter1.Visible = !fs;
			this.splitter2.Visible = !fs;
			this.tbrDivision.Visible = !fs;
			this.lblLiveMonitorMode.Visible = !fs;
			this.picFSTools.Visible = fs;
			this.picCloseFScreen.Visible = fs;
			if (fs)
			{
				// Brought to the front so they lie over the monitor panes.
				this.picFSTools.BringToFront();
				this.picCloseFScreen.BringToFront();
			}
			this.ResumeLayout();
		}

		private void picCloseFScreen_Click(object sender, EventArgs e)
		{
			DoFullScreen();
		}

		private void picFSTools_Click(object sender, EventArgs e)
		{
			// Opens the menu just below the picture's lower-left corner.
			this.cmFSTools.Show(this.picFSTools, new Point(0, this.picFSTools.Height));
		}

		private void cmFSTools_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Checks are rebuilt from the live state each time the menu opens, because the toolbar
			// may have changed the mode since.
			SetDivisionmMenuChecked(this.actMonitor.DivisionMode, this.IsSequenceMonitorActive);
			this.miCircle.Checked = this.tsbtnCircle.Checked;
			this.miGroupCircle.Checked = this.tsbtnGroupCircle.Checked;
		}

		private void picFSTools_MouseEnter(object sender, EventArgs e) { this.picFSTools.BorderStyle = BorderStyle.FixedSingle; }
		private void picFSTools_MouseLeave(object sender, EventArgs e) { this.picFSTools.BorderStyle = BorderStyle.None; }
		private void picFSTools_MouseDown(object sender, MouseEventArgs e) { this.picFSTools.BorderStyle = BorderStyle.Fixed3D; }
		private void picCloseFScreen_MouseEnter(object sender, EventArgs e) { this.picCloseFScreen.BorderStyle = BorderStyle.FixedSingle; }
		private void picCloseFScreen_MouseLeave(object sender, EventArgs e) { this.picCloseFScreen.BorderStyle = BorderStyle.None; }
		private void picCloseFScreen_MouseDown(object sender, MouseEventArgs e) { this.picCloseFScreen.BorderStyle = BorderStyle.Fixed3D; }

		/// <summary>
		/// Menu items reuse the toolbar handlers, so both paths behave the same way.
		/// </summary>
		private void miD1_Click(object sender, EventArgs e) { tsbtnD1_Click(sender, e); }
		private void miD4_Click(object sender, EventArgs e) { tsbtnD4_Click(sender, e); }
		private void miD6_Click(object sender, EventArgs e) { tsbtnD6_Click(sender, e); }
		private void miD8_Click(object sender, EventArgs e) { tsbtnD8_Click(sender, e); }
		private void miD9_Click(object sender, EventArgs e) { tsbtnD9_Click(sender, e); }
		private void miD10_Click(object sender, EventArgs e) { tsbtnD10_Click(sender, e); }
		private void miD13_Click(object sender, EventArgs e) { tsbtnD13_Click(sender, e); }
		private void miD16_Click(object sender, EventArgs e) { tsbtnD16_Click(sender, e); }
		private void miS1_Click(object sender, EventArgs e) { tsbtnSV1_Click(sender, e); }
		private void miS4_Click(object sender, EventArgs e) { tsbtnSV4_Click(sender, e); }
		private void miS6_Click(object sender, EventArgs e) { tsbtnSV6_Click(sender, e); }
		private void miS8_Click(object sender, EventArgs e) { tsbtnSV8_Click(sender, e); }
		private void miCircle_Click(object sender, EventArgs e) { DoCircle(); }
		private void miGroupCircle_Click(object sender, EventArgs e) { DoGroupCircle(); }

		#endregion

		#region 畫面 / 語音

		/// <summary>
		/// saveDivisionSet: the split layout now on screen goes to the data set first (LoadNowDivisionSetToScreen brings it back).
		/// </summary>
		private void StopAllLive(bool saveDivisionSet)
		{
			// Saved before anything is stopped or cleared, while the panes still show the layout.
			if (saveDivisionSet)
				UpdNowDivisionSetToDataSet();
			// Any sequence players are disposed, and seqManager is null afterwards. CheckUI tests
			// it for null.
			if (this.seqManager != null)
			{
				this.seqManager.Dispose();
				this.seqManager = null;
			}
			StopAudio();
			foreach (TreeNode group in this.tvChannels.Nodes)
			{
				foreach (TreeNode node in group.Nodes)
				{
					DeviceNode dn = node as DeviceNode;
					// Only devices in Play are stopped, and all others are left as they are.
					if (dn != null && dn.GetDeviceOperation() == DeviceNode.DeviceOperation.Play)
						dn.StopPlayLive();
				}
			}
			// Panes are numbered 1 to Count, and every one of them is cleared.
			for (int i = 1; i <= this.actMonitor.Channels.Count; i++)
				ClearScreen(i);
		}

		private void ClearScreen(int screenID)
		{
			// IDs outside 1 to Count are ignored.
			if (screenID < 1 || screenID > this.actMonitor.Channels.Count)
				return;
			ApoScreenBox box = this.actMonitor.Channels[screenID].ScreenBox;
			box.DragObject = null;
			box.ToolTip = "";
			box.SetTopInfo("", Color.White);
			box.ClearScreenImage();
		}

		private void ClearAllDeviceNode()
		{
			// Each DeviceNode is disposed before the tree is emptied. Group nodes are only
			// removed.
			foreach (TreeNode group in this.tvChannels.Nodes)
				foreach (TreeNode node in group.Nodes)
					if (node is DeviceNode)
						((DeviceNode)node).Dispose();
			this.tvChannels.Nodes.Clear();
		}

		private void PlayAudio(int screenID)
		{
			// Any device already playing sound is stopped first, so at most one plays at a time.
			// If the pane has no playing device, nothing starts and the button stays in its
			// stopped state.
			StopAudio();
			DeviceNode dn = FindDeviceNodeByScreenID(screenID);
			if (dn != null && dn.GetDeviceOperation() == DeviceNode.DeviceOperation.Play)
			{
				dn.StartPlayWave();
				this.btnPlayAudio.ImageIndex = 1;
				this.toolTip1.SetToolTip(this.btnPlayAudio, ISResource.frmLiveViewerF05);
			}
		}

		private void StopAudio()
		{
			// The button is reset to its stopped image and tooltip even when no device was playing
			// sound.
			DeviceNode dn = FindDeviceNodeByUseWave();
			if (dn != null)
				dn.StopPlayWave();
			this.btnPlayAudio.ImageIndex = 0;
			this.toolTip1.SetToolTip(this.btnPlayAudio, ISResource.frmLiveViewerF04);
		}

		private DeviceNode SelectedScreenNode()
		{
			// Returns null when no pane is selected. Otherwise it returns the device in the
			// selected pane, which may also be null.
			if (this.actMonitor.SelectedChannel == null)
				return null;
			return FindDeviceNodeByScreenID(this.actMonitor.SelectedChannel.ScreenBox.ScreenID);
		}

		private void cmScreen_Popup(object sender, EventArgs e)
		{
			DeviceNode dn = SelectedScreenNode();
			bool isPlay = dn != null && dn.GetDeviceOperation() == DeviceNode.DeviceOperation.Play;
			this.miCapture.Enabled = isPlay;
			// Play audio needs a playing device that has audio and is not already playing sound,
			// while stop audio needs one that is playing sound. Delete is offered only on the
			// split screen, dm1.
			this.miPlayAudio.Enabled = isPlay && !dn.IsPlayWave && dn.Device.GetCheckResult().bAudioEnable;
			this.miStopAudio.Enabled = isPlay && dn.IsPlayWave;
			this.miReexamineAudio.Enabled = dn != null;
			this.miDeleteScreen.Enabled = dn != null && this.actMonitor == this.dm1;
		}

		private void cmScreen2_Popup(object sender, EventArgs e)
		{
			ApoScreenBox box = this.actMonitor.SelectedChannel == null ? null : this.actMonitor.SelectedChannel.ScreenBox;
			// On the sequence screen, capture needs a sequence player in the selected pane.
			this.miCapture2.Enabled = box != null && FindSeqPlayerByScreenBox(box) != null;
		}

		private void miDeleteScreen_Click(object sender, EventArgs e)
		{
			DeviceNode dn = SelectedScreenNode();
			if (dn != null)
			{
				// The pane number is kept so that pane can be cleared after the device stops.
				int screenID = dn.ScreenID;
				dn.StopPlayLive();
				ClearScreen(screenID);
				CancelSelectedDevice();
			}
		}

		private void miCapture_Click(object sender, EventArgs e)
		{
			CaptureProcess();
		}

		private void miCapture2_Click(object sender, EventArgs e)
		{
			CaptureProcess();
		}

		private void miPlayAudio_Click(object sender, EventArgs e)
		{
			if (this.actMonitor.SelectedChannel != null)
				PlayAudio(this.actMonitor.SelectedChannel.ScreenBox.ScreenID);
		}

		private void miStopAudio_Click(object sender, EventArgs e)
		{
			StopAudio();
		}

		private void miReexamineAudio_Click(object sender, EventArgs e)
		{
			DeviceNode dn = SelectedScreenNode();
			if (dn != null)
				dn.Device.ReexamineAudio();
		}

		#endregion

		#region set live check

		private void StartTimer()
		{
			// Stopped first, so a restart disconnects the old monitor before a new one connects.
			StopTimer();
			pm = new Utils.PerfMonitor();
			pm.Connect();
			tmrPer.Enabled = true;
		}

		private void StopTimer()
		{
			// The timer is disabled before pm is dropped, so no later tick starts CheckUI without
			// a monitor. The labels are then blanked.
			tmrPer.Enabled = false;
			if (pm != null)
			{
				pm.Disconnect();
				pm = null;
			}
			tsslblFPS.Text = "";
			tsslblCpu.Text = "";
			tsslblRam.Text = "";
			tsslblDisk.Text = "";
			tsslblFlowRate.Text = "";
		}

		private void tmrPer_Tick(object sender, EventArgs e)
		{
			// CheckUI runs on a pool thread through the delegate's BeginInvoke. The UI thread then
			// waits on autoCEvent until CheckUICallback sets it, so the fields read below are the
			// ones CheckUI has just written.
			System.Windows.Forms.MethodInvoker del = new System.Windows.Forms.MethodInvoker(CheckUI);
			IAsyncResult ar = del.BeginInvoke(new AsyncCallback(CheckUICallback), del);
			autoCEvent.WaitOne();

			// These fields change only while DisplayLivePerformance is on.
			tsslblCpu.Text = strCpu;
			tsslblRam.Text = strRam;
			tsslblDisk.Text = strDisk;
			tsslblFPS.Text = strFPS;
			tsslblFlowRate.Text = strbps;
			tsslblDateTime.Text = DateTime.Now.ToString(StaticData.TimeFormatString);
		}

		private void CheckUICallback(IAsyncResult asyncResult)
		{
			System.Windows.Forms.MethodInvoker del = (System.Windows.Forms.MethodInvoker)asyncResult.AsyncState;
			// EndInvoke finishes the asynchronous call, then setting the event releases the
			// waiting tick.
			del.EndInvoke(asyncResult);
			autoCEvent.Set();
		}

		/// <summary>
		/// Off the UI thread: CPU, memory and disk figures, fps and bps of the playing devices, and the
		/// player speed (1..9) lowered or raised by CheckPerfAlerts.
		/// </summary>
		private void CheckUI()
		{
			// bDisplay decides whether disk, fps and bps are gathered and the shown strings
			// updated. The speed adjustment always runs.
			bool bDisplay = StaticData.INISettings.DisplayLivePerformance;
			try
			{
				// en-US number rules are used, so parsing does not depend on the system culture.
				System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en-US");

				// These locals hide the fields of the same name, and the fields are written only
				// at the end.
				string strCpu = pm.GetCPU();
				string strRam = pm.GetMem();
				string strDisk = "";
				if (bDisplay)
				{
					// Only the first character of RecordPath is passed. If RecordPath is empty,
					// ToCharArray throws and the catch ends the whole tick.
					strDisk = pm.GetDiskWrite(StaticData.RecordPath.ToCharArray(0, 1)[0]);
				}

				double dCpu = 0;
				// An empty reading counts as no load: CPU 0, and memory 999, which is above the
				// under-10 memory alert.
				double dMem = 999;
				double dDisk = 0;
				if (strCpu != "") dCpu = double.Parse(strCpu, ci.NumberFormat);
				if (strRam != "") dMem = double.Parse(strRam, ci.NumberFormat);
				if (strDisk != "") dDisk = double.Parse(strDisk, ci.NumberFormat);

				// maType and mDvsPlaySpeed persist across ticks, and the speed moves one step per
				// alert within 1 to 9. Example: at speed 5, a second high tick in a row gives 4,
				// and each further high tick lowers it by one more.
				maType = CheckPerfAlerts(dCpu, dMem);
				if (maType == PerfAlertType.TooHeight)
				{
					if (mDvsPlaySpeed > 1) mDvsPlaySpeed--;
				}
				else if (maType == PerfAlertType.TooLow)
				{
					if (mDvsPlaySpeed < 9) mDvsPlaySpeed++;
				}

				int fpsTotal = 0;
				int bpsTotal = 0;
				for (int i = 0; i <= tvChannels.Nodes.Count - 1; i++)
				{
					TreeNode currentNode = tvChannels.Nodes[i];
					for (int j = 0; j <= currentNode.Nodes.Count - 1; j++)
					{
						// Every child of a group is taken as a DeviceNode.
						DeviceNode node = (DeviceNode)currentNode.Nodes[j];
						if (node.GetDeviceOperation() == DeviceNode.DeviceOperation.Play)
						{
							if (bDisplay)
							{
								fpsTotal += node.GetFPS();
								bpsTotal += node.Get_bps();
							}
							// Every playing device gets the current speed, whether or not the
							// figures are displayed.
							node.PlayerSpeed = mDvsPlaySpeed;
						}
					}
				}
				if (settingForm != null)
				{
					// While the settings form is open, its video boxes share the speed through a
					// static field.
					LanCamSetting.Controller.CtrlVideoStreamBox.globalPlayerSpeed = mDvsPlaySpeed;
				}
				SeqPlayerManager seq = this.seqManager;
				if (seq != null)
				{
					// Sequence players get the same speed as the live devices.
					foreach (SeqPlayer player in seq.GetAllPlayItems())
						player.PlayerSpeed = mDvsPlaySpeed;
				}
				if (bDisplay)
				{
					// Memory is shown in MB, and bps is formatted by ConvertFunction.
					this.strCpu = dCpu.ToString() + "%";
					this.strRam = dMem.ToString() + " MB";
					this.strDisk = dDisk.ToString() + " MB/sec";
					this.strFPS = fpsTotal.ToString() + " fps";
					this.strbps = ConvertFunction.Convert_bps_FormatString(bpsTotal);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// TooHeight after two ticks of CPU above HighestCPU or memory below 10 MB, TooLow after two
		/// ticks of CPU below LowestCPU; a HighestCPU of 100 turns the check off.
		/// </summary>
		private PerfAlertType CheckPerfAlerts(double nowCpu, double nowAvMem)
		{
			// A HighestCPU of 100 returns at once, leaving all counters as they are.
			if (StaticData.HighestCPU == 100) return PerfAlertType.None;

			bool isHigh = false;
			bool isLow = false;

			// The high and low CPU counters are reset only by a reading inside the band, and a
			// high reading does not clear the low count. Example with HighestCPU 80 and LowestCPU
			// 20: readings 85 then 90 give TooHeight on the second tick, but 85, 50, 90 does not,
			// because 50 resets the count.
			if (nowCpu > StaticData.HighestCPU)
			{
				mCpuAlertHighCount++;
				if (mCpuAlertHighCount >= 2) isHigh = true;
			}
			else if (nowCpu < StaticData.LowestCPU)
			{
				mCpuAlertLowCount++;
				if (mCpuAlertLowCount >= 2) isLow = true;
			}
			else
			{
				mCpuAlertHighCount = 0;
				mCpuAlertLowCount = 0;
			}

			// Memory is checked independently, so it can raise TooHeight even while the CPU is
			// low.
			if (nowAvMem < 10)
			{
				mMemAlertHighCount++;
				if (mMemAlertHighCount >= 2) isHigh = true;
			}
			else
			{
				mMemAlertHighCount = 0;
			}

			// When both alerts fire, TooHeight wins over TooLow.
			if (isHigh == true) return PerfAlertType.TooHeight;
			if (isLow == true) return PerfAlertType.TooLow;

			return PerfAlertType.None;
		}

		#endregion
	}
}
