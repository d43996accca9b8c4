/*
 * Runs the settings screen's camera tree. Groups and their cameras are loaded from the
 * DEVICE_GROUP and WORK_DEVICE tables into tvChannels, and every add, rename, move or removal
 * changes those rows and the tree nodes together before saving through the device manager. The
 * camera in the panel is held in selDvsNode. ShowDeviceInfo fills the panel from it and plays its
 * live picture, with mbShowing stopping the panel's own change events from writing back while it
 * fills. Cameras added here are started with a recorder writer and registered with the event
 * listener, and removed ones are taken out of each in turn. RenumberNodes rewrites the sort values
 * after every move or removal.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using IPSurveillance.DeviceNodeClass;
using IPSurveillance.Devices;
using IPSurveillance.Disk;
using IPSurveillance.Forms.SystemSettings;
using IPSurveillance.Notice;
using IPSurveillance.Utils;

namespace IPSurveillance.Forms
{
	/// <summary>
	/// frmSettings: load and close, the camera tree, groups and cameras added, edited and removed,
	/// the camera panel, the system settings menu, the tool bar and the status bar.
	/// </summary>
	public partial class frmSettings : Form
	{
		// 載入面板時不存回資料
		private bool mbShowing;

		#region 預設事件

		private void frmSettings_Load(object sender, System.EventArgs e)
		{
			// DoEvents lets pending messages run, so the form can paint before the tree is filled.
			Application.DoEvents();
			conn = new OleDbConnection(StaticData.DbConnectString);
			dvsManager = DeviceManager.GetInstance();
			ds = dvsManager.GetDataSet();
			dm1.DivisionMode = SolviRex.DivisionMode.Division1;
			LoadDevicesToTreeView();
			// No camera is selected yet, so the panel starts cleared and disabled even though the
			// first group is selected.
			ShowDeviceInfo(null);
			this.tsslblOperation.Text = ISResource.staWord_Ready;
			this.tsslblDesc.Text = string.Format(ISResource.staWord_User, StaticData.USER_ID, StaticData.LoginTime.ToString(StaticData.DateFormatString + " " + StaticData.TimeFormatString));
		}

		private void frmSettings_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			StopTimer();
			// 排序與群組的搬移在此存入資料庫
			this.dvsManager.SaveDevices(false);
			// selDvsNode is cleared before the nodes are disposed, so a later panel refresh such
			// as dn_onRecStateChanged finds no node to touch.
			selDvsNode = null;
			foreach (TreeNode tnGroup in this.tvChannels.Nodes)
			{
				// Only the camera nodes under each group are disposed; group nodes are plain
				// TreeNodes.
				foreach (DeviceNode dn in tnGroup.Nodes)
				{
					dn.Dispose();
				}
			}
			this.tvChannels.Nodes.Clear();
			this.Cursor = Cursors.Default;
		}

		private void frmSettings_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// F2 renames the selected group
			if (e.KeyCode == Keys.F2 && this.tvChannels.SelectedNode != null && this.tvChannels.SelectedNode.Parent == null)
			{
				EditGroup();
			}
		}

		#endregion

		#region TreeView

		private void LoadDevicesToTreeView()
		{
			int chDispMode = StaticData.GetChannelDisplayMode();
			// Display modes count from 1, so menu item i is checked for mode i + 1; mode 3 checks
			// the third item.
			for (int i = 0; i <= this.miDisplayMode.MenuItems.Count - 1; i++)
			{
				this.miDisplayMode.MenuItems[i].Checked = (chDispMode == i + 1);
			}

			// Groups come in GROUP_SORT order and their cameras in CH_SORT order, so the tree
			// shows the saved order.
			DataRow[] grpRows = ds.DEVICE_GROUP.Select("", "GROUP_SORT");
			for (int i = 0; i <= grpRows.Length - 1; i++)
			{
				TreeNode tnGroup = new TreeNode(grpRows[i]["GROUP_NAME"].ToString(), 0, 0);
				this.tvChannels.Nodes.Add(tnGroup);
				if (i == 0)
				{
					this.tvChannels.SelectedNode = tnGroup;
				}
				// Single quotes in the group name are doubled so the DataTable filter stays a
				// valid string literal; a group named Lab's is searched as 'Lab''s'.
				DataRow[] devRows = ds.WORK_DEVICE.Select("GROUP_NAME='" + tnGroup.Text.Replace("'", "''") + "'", "CH_SORT");
				for (int j = 0; j <= devRows.Length - 1; j++)
				{
					// Each row's CHANNEL_ID indexes DevicesProxy.LiveDevices, so every saved
					// camera needs a live device entry before the tree loads.
					tnGroup.Nodes.Add(NewDeviceNode(DevicesProxy.LiveDevices[(int)devRows[j]["CHANNEL_ID"]]));
				}
				tnGroup.Expand();
			}
		}

		/// <summary>
		/// Images: 0 group, 1 connected, 2 disconnected, 3 searching, 4 full-time and 5 alarm recording.
		/// </summary>
		private DeviceNode NewDeviceNode(DevicesProxy.LocalDevice dev)
		{
			DeviceNode dn = new DeviceNode(dev, 1, 4, 5, 2, 3);
			dn.Text = NodeText(dev.GetDeviceInfo());
			dn.Display_bps = StaticData.INISettings.DisplayFlowRateOnSettingsChannel;
			// Recording state changes report back through dn_onRecStateChanged so the panel can
			// follow them.
			dn.AddOnRecStateChanged(new DeviceNode.RecStateChangedCallBack(dn_onRecStateChanged));
			return dn;
		}

		private string NodeText(DeviceInfo info)
		{
			// Mode 1 and any mode not listed fall through to the title alone; mode 4, for example,
			// gives the address, then " - ", then the title.
			switch (StaticData.GetChannelDisplayMode())
			{
				case 2:
					return info.IpAddress;
				case 3:
					return info.DeviceTitle + " - " + info.IpAddress;
				case 4:
					return info.IpAddress + " - " + info.DeviceTitle;
				case 5:
					return info.IpAddress + " : " + info.Port.ToString();
				case 6:
					return info.IpAddress + ":" + info.Port.ToString() + " - " + info.Connect_Mode;
			}
			return info.DeviceTitle;
		}

		private void dn_onRecStateChanged(object sender, DeviceNode.RecStateEventArgs e)
		{
			// The callback can arrive off the UI thread; BeginInvoke reposts it to the form's
			// thread without waiting, and on that second call InvokeRequired is false.
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new DeviceNode.RecStateChangedCallBack(dn_onRecStateChanged), new object[] { sender, e });
				return;
			}
			// Only a change on the camera shown in the panel redraws the panel.
			if (selDvsNode != null && selDvsNode.ChannelID == e.ChannelID)
			{
				ShowDeviceInfo(selDvsNode);
			}
		}

		/// <summary>
		/// The group of the selected node, "" with none selected.
		/// </summary>
		private string ChooseGroupName()
		{
			TreeNode node = this.tvChannels.SelectedNode;
			if (node == null)
				return "";
			return node.Parent == null ? node.Text : node.Parent.Text;
		}

		private TreeNode FindGroupNodeByGroupName(string groupName)
		{
			// Both names are compared trimmed, and null comes back when no group matches.
			foreach (TreeNode node in this.tvChannels.Nodes)
			{
				if (node.Text.Trim() == groupName.Trim())
					return node;
			}
			return null;
		}

		/// <summary>
		/// CH_SORT of the cameras of a group, or GROUP_SORT of the groups, follows the tree order.
		/// </summary>
		private void RenumberNodes(TreeNodeCollection nodes)
		{
			// Each node's Index is its current position, so calling this after a move or removal
			// keeps the sort values contiguous from 0; for a camera the same position is copied to
			// its DeviceInfo so the live device agrees with its row.
			foreach (TreeNode node in nodes)
			{
				DeviceNode dn = node as DeviceNode;
				if (dn != null)
				{
					ds.WORK_DEVICE.FindByCHANNEL_ID(dn.ChannelID).CH_SORT = dn.Index;
					dn.Device.GetDeviceInfo().ChannelSort = dn.Index;
				}
				else
				{
					// Group rows are found by name, so the node text must match GROUP_NAME
					// exactly.
					ds.DEVICE_GROUP.FindByGROUP_NAME(node.Text).GROUP_SORT = node.Index;
				}
			}
		}

		private void tvChannels_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Holds the same lock as cmGroup_Popup, so changing the selection and enabling the
			// menu items run one after the other.
			lock (syncMouseDownAndPopupMenu)
			{
				TreeNode t = this.tvChannels.GetNodeAt(e.X, e.Y);
				if (t != null)
				{
					// Any button selects the node under the pointer, so a right-click menu acts on
					// that node and the panel follows it.
					this.tvChannels.SelectedNode = t;
					ShowDeviceInfo(t as DeviceNode);
				}
				if (e.Button != MouseButtons.Right)
					return;

				// miDisplayMode can belong to one menu only: it goes under the menu about to be shown.
				this.tvChannels.ContextMenu = null;
				if (miDisplayMode.Parent != null)
				{
					miDisplayMode.Parent.MenuItems.Remove(miDisplayMode);
				}
				// A click on empty space gets the display-mode menu alone; a group gets cmGroup
				// and a camera gets cmDevice.
				ContextMenu cm = cmDisplayMode;
				if (t != null)
				{
					cm = (t.Parent == null) ? cmGroup : cmDevice;
				}
				cm.MenuItems.Add(miDisplayMode);
				this.tvChannels.ContextMenu = cm;
			}
		}

		#endregion

		#region Group

		private void miAddGroup_Click(object sender, System.EventArgs e)
		{
			// 新群組先取不重複的名稱，再由使用者改名
			int n = this.tvChannels.Nodes.Count + 1;
			// Starts one past the group count and steps up until the name is free: with groups
			// numbered 1, 2 and 4, n starts at 4, finds it taken and settles on 5.
			while (ds.DEVICE_GROUP.FindByGROUP_NAME(ISResource.commonWord_GroupName + " " + n.ToString()) != null)
			{
				n++;
			}
			string name = ISResource.commonWord_GroupName + " " + n.ToString();
			// GROUP_SORT is the old group count, which is the index the new node gets at the end
			// of the tree.
			ds.DEVICE_GROUP.Rows.Add(name, this.tvChannels.Nodes.Count);
			// The row is saved before the rename starts, so cancelling the edit still leaves the
			// group stored.
			this.dvsManager.SaveDevices(false);
			TreeNode tnGroup = new TreeNode(name, 0, 0);
			this.tvChannels.Nodes.Add(tnGroup);
			this.tvChannels.SelectedNode = tnGroup;
			ShowDeviceInfo(null);
			EditGroup();
		}

		private void miEditGroup_Click(object sender, System.EventArgs e)
		{
			EditGroup();
		}

		private void EditGroup()
		{
			TreeNode node = this.tvChannels.SelectedNode;
			if (node != null && node.Parent == null)
			{
				// LabelEdit is switched on only for this edit and off again in
				// tvChannels_AfterLabelEdit, so camera nodes and other groups cannot be renamed by
				// clicking.
				this.tvChannels.LabelEdit = true;
				node.BeginEdit();
			}
		}

		private void tvChannels_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
		{
			this.tvChannels.LabelEdit = false;
			// null: the edit was left unchanged
			if (e.Label == null)
				return;
			// The edit is always cancelled so the tree never takes the raw label; on success the
			// trimmed name is written to the node further down.
			e.CancelEdit = true;
			string name = e.Label.Trim();
			if (name == "")
			{
				MessageBox.Show(ISResource.frmSettingsU01, ISResource.commonWord_Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			// A name that is unchanged after trimming is left alone, with no save.
			if (name == e.Node.Text)
				return;
			if (ds.DEVICE_GROUP.FindByGROUP_NAME(name) != null)
			{
				MessageBox.Show(ISResource.frmSettingsU02, ISResource.commonWord_Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			// Camera rows are moved first, while the group row still holds the old name that the
			// next lookup searches by.
			foreach (DataRow row in ds.WORK_DEVICE.Select("GROUP_NAME='" + e.Node.Text.Replace("'", "''") + "'"))
			{
				row["GROUP_NAME"] = name;
			}
			ds.DEVICE_GROUP.FindByGROUP_NAME(e.Node.Text).GROUP_NAME = name;
			e.Node.Text = name;
			this.dvsManager.SaveDevices(false);
			ShowDeviceInfo(selDvsNode);
		}

		private void miRemoveGroup_Click(object sender, System.EventArgs e)
		{
			RemoveGroup();
		}

		private void RemoveGroup()
		{
			TreeNode node = this.tvChannels.SelectedNode;
			// Only a selected group node is removed, and only when it holds no cameras.
			if (node == null || node.Parent != null)
				return;
			if (node.Nodes.Count > 0)
			{
				MessageBox.Show(ISResource.frmSettingsU08, ISResource.commonWord_Alert, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			ds.DEVICE_GROUP.FindByGROUP_NAME(node.Text).Delete();
			node.Remove();
			// The remaining groups are renumbered so GROUP_SORT has no gap.
			RenumberNodes(this.tvChannels.Nodes);
			this.dvsManager.SaveDevices(false);
		}

		private void miGroupAddCamera_Click(object sender, System.EventArgs e)
		{
			AddCamera();
		}

		private void miGroupRemoveCamera_Click(object sender, System.EventArgs e)
		{
			RemoveCamera();
		}

		private void cmGroup_Popup(object sender, System.EventArgs e)
		{
			lock (syncMouseDownAndPopupMenu)
			{
				TreeNode node = this.tvChannels.SelectedNode;
				// Moving up or to the top needs a previous group, and moving down or to the bottom
				// needs a next one; removing a camera is always off in this menu.
				bool isGroup = node != null && node.Parent == null;
				miRemoveGroup.Enabled = isGroup && node.Nodes.Count == 0;
				miEditGroup.Enabled = isGroup;
				miGroupRemoveCamera.Enabled = false;
				miMoveTopGroup.Enabled = miMoveUpGroup.Enabled = isGroup && node.PrevNode != null;
				miMoveDownGroup.Enabled = miMoveBottomGroup.Enabled = isGroup && node.NextNode != null;
			}
		}

		private void miMoveTopGroup_Click(object sender, System.EventArgs e)
		{
			TreeNode tnSelectedNode = this.tvChannels.SelectedNode;
			// The node is reselected after reinsertion; the new order lives only in the data rows
			// until the next save.
			tvChannels.Nodes.Remove(tnSelectedNode);
			tvChannels.Nodes.Insert(0, tnSelectedNode);
			tvChannels.SelectedNode = tnSelectedNode;
			RenumberNodes(tvChannels.Nodes);
		}

		private void miMoveUpGroup_Click(object sender, System.EventArgs e)
		{
			TreeNode tnSelectedNode = this.tvChannels.SelectedNode;
			TreeNode prevNode = tnSelectedNode.PrevNode;
			if (prevNode != null)
			{
				// The previous node's index is read before the removal. Because that node sits
				// before the selected one, removing the selected node leaves its index unchanged,
				// and inserting there puts the selected node just ahead of it: a node at 3 goes to
				// 2.
				int iIdxSelectedNode = prevNode.Index;
				tvChannels.Nodes.Remove(tnSelectedNode);
				tvChannels.Nodes.Insert(iIdxSelectedNode, tnSelectedNode);
				tvChannels.SelectedNode = tnSelectedNode;
				RenumberNodes(tvChannels.Nodes);
			}
		}

		#endregion

		#region Camera

		private void AddCamera()
		{
			string groupName = ChooseGroupName();
			// A camera needs a group, which is the selected group or the group of the selected
			// camera.
			if (groupName == "")
			{
				MessageBox.Show(ISResource.frmSettingsU10, ISResource.commonWord_Alert, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			// No camera is added once the live device count reaches the configured channel limit.
			if (DevicesProxy.LiveDevices.Count >= StaticData.ConfigSettings.MaxChannelCount)
			{
				MessageBox.Show(ISResource.frmSettingsU05, ISResource.commonWord_Alert, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			addDeviceForm = new frmAddDevice(ds, groupName, null);
			try
			{
				if (addDeviceForm.ShowDialog(this) == DialogResult.OK)
				{
					AddDevice(addDeviceForm);
				}
			}
			finally
			{
				// The wizard is held in addDeviceForm while open, then disposed and cleared
				// whatever the dialog returns.
				addDeviceForm.Dispose();
				addDeviceForm = null;
			}
		}

		/// <summary>
		/// Stores what the wizard returns as a WORK_DEVICE row (the database gives its CHANNEL_ID),
		/// starts the device with its recorder and tells the event listener of it.
		/// </summary>
		private void AddDevice(frmAddDevice f)
		{
			// The group chosen in the wizard decides where the camera goes, not the tree
			// selection.
			TreeNode tnGroup = FindGroupNodeByGroupName(f.GroupName);
			dsSetting.WORK_DEVICERow row = (dsSetting.WORK_DEVICERow)ds.WORK_DEVICE.NewRow();
			row.GROUP_NAME = tnGroup.Text;
			// CH_SORT is the group's current camera count, which puts the new camera last.
			row.CH_SORT = tnGroup.Nodes.Count;
			row.IP_ADDR = f.IpAddress;
			row.PORT = f.Port;
			row.ADMIN_PWD = f.AdminPassword;
			row.DEVICE_TITLE = f.ChannelTitle;
			row.RECORD_MODE = (short)f.RecordMode;
			row.MOTION_REC = f.IncludeMotionRecord;
			row.SENSOR_REC = f.IncludeSensorRecord;
			row.USE_QUOTA = f.UseQuota;
			row.CONNECT_MODE = (short)f.ConnectMode;
			row.SPECIFY_CH = f.SpecifyChannel;
			row.IS_RECORDING = f.StartToRecord;
			ds.WORK_DEVICE.Rows.Add(row);
			// This save must come before the row's CHANNEL_ID is read below.
			this.dvsManager.SaveDevices(false);

			// New cameras get a continuous primary schedule and a disabled secondary one; the
			// other schedule flags come from the row's column defaults, since this method never
			// sets them.
			RecScheduler rs = new RecScheduler(row.SCH_DISABLE, RecScheduler.ScheduleRecMode.ContinuousMode, row.SCH_PMY_MOTION_REC, row.SCH_PMY_SENSOR_REC,
				RecScheduler.ScheduleRecMode.Disable, row.SCH_SEC_MOTION_REC, row.SCH_SEC_SENSOR_REC, null);
			DeviceInfo di = new DeviceInfo(row.CHANNEL_ID, row.GROUP_NAME, (int)ds.DEVICE_GROUP.FindByGROUP_NAME(row.GROUP_NAME).GROUP_SORT, row.CH_SORT,
				row.IP_ADDR, row.PORT, StaticData.INISettings.DefaultDeviceAccount, row.ADMIN_PWD, row.DEVICE_TITLE,
				row.MOTION_BUZZER, row.SENSOR_BUZZER, row.ALARM_FOCUS, f.RecordMode, row.MOTION_REC, row.SENSOR_REC, row.USE_QUOTA, rs,
				f.ConnectMode, row.SPECIFY_CH, row.PTZ_ENABLED, row.PTZ_MODEL, row.PTZ_ID, (DeviceInfo.PtzProtocolType)row.PTZ_PROTOCOL,
				row.EMAIL_MOTION, row.EMAIL_SENSOR, row.EMAIL_FULL);
			// The live device is made first because the recorder writer and the event listener
			// both take it.
			DevicesProxy.LocalDevice ld = this.dvsManager.CreateNewLoacalDevice(di, true);

			object syncWriter = DevicesRecorder.GetSyncWriterObject();
			DevicesRecorder.NetRecWriter nrw = new DevicesRecorder.NetRecWriter(ld, ref syncWriter);
			// Writers are keyed by channel ID, the same key RemoveCamera uses to take them out.
			DevicesRecorder.NetRecWriterCollection.Add(di.ChannelID, nrw);
			if (row.IS_RECORDING)
			{
				nrw.StartRecord();
			}
			EventListener.GetInstance().Add(di.ChannelID, ld);

			DeviceNode dn = NewDeviceNode(ld);
			tnGroup.Nodes.Add(dn);
			tnGroup.Expand();
			this.tvChannels.SelectedNode = dn;
			ShowDeviceInfo(dn);
		}

		private void EditCamera()
		{
			DeviceNode dn = this.tvChannels.SelectedNode as DeviceNode;
			if (dn == null)
			{
				MessageBox.Show(ISResource.frmSettingsU09, ISResource.commonWord_Alert, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			DeviceInfo info = dn.Device.GetDeviceInfo();
			addDeviceForm = new frmAddDevice(ds, info.GroupName, info);
			try
			{
				if (addDeviceForm.ShowDialog(this) == DialogResult.OK)
				{
					dsSetting.WORK_DEVICERow row = ds.WORK_DEVICE.FindByCHANNEL_ID(dn.ChannelID);
					// 密碼或連線模式改變時重新連線
					bool reconnect = row.ADMIN_PWD != addDeviceForm.AdminPassword || row.CONNECT_MODE != (short)addDeviceForm.ConnectMode;
					// Only the password, title and connection mode are written back; address, port
					// and recording options stay as they were.
					row.ADMIN_PWD = addDeviceForm.AdminPassword;
					row.DEVICE_TITLE = addDeviceForm.ChannelTitle;
					row.CONNECT_MODE = (short)addDeviceForm.ConnectMode;
					this.dvsManager.SaveDevices(false);
					if (reconnect)
					{
						dn.Device.Disconnect();
						dn.Device.Connect();
					}
					dn.Text = NodeText(info);
					ShowDeviceInfo(dn);
				}
			}
			finally
			{
				addDeviceForm.Dispose();
				addDeviceForm = null;
			}
		}

		/// <summary>
		/// A recording camera is not removed; the others leave the listener, the recorders, the
		/// live devices and the database.
		/// </summary>
		private void RemoveCamera()
		{
			DeviceNode dn = this.tvChannels.SelectedNode as DeviceNode;
			if (dn == null)
			{
				MessageBox.Show(ISResource.frmSettingsU09, ISResource.commonWord_Alert, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			if (dn.GetRecordingState() == DeviceNode.RecordingState.Recording)
			{
				MessageBox.Show(ISResource.frmSettingsU06, ISResource.commonWord_Alert, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			if (MessageBox.Show(ISResource.frmSettingsU04, ISResource.commonWord_Confirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				return;

			// The channel ID and parent are taken before the node is removed, because a removed
			// node no longer has a parent.
			int channelID = dn.ChannelID;
			TreeNode tnGroup = dn.Parent;
			// Clearing the panel first stops this camera's live preview before its node is
			// disposed.
			ShowDeviceInfo(null);
			dn.Dispose();
			dn.Remove();
			EventListener.GetInstance().Remove(channelID);
			DevicesRecorder.NetRecWriterCollection.Remove(channelID);
			this.dvsManager.DeleteLocalDevice(channelID);
			ds.WORK_DEVICE.FindByCHANNEL_ID(channelID).Delete();
			// The cameras left in the group are renumbered so CH_SORT has no gap.
			RenumberNodes(tnGroup.Nodes);
			this.dvsManager.SaveDevices(true);
			this.tvChannels.SelectedNode = tnGroup;
		}

		private void DeviceSetting()
		{
			DeviceNode dn = this.tvChannels.SelectedNode as DeviceNode;
			if (dn == null)
			{
				MessageBox.Show(ISResource.frmSettingsU09, ISResource.commonWord_Alert, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			DeviceInfo devInfo = dn.Device.GetDeviceInfo();
			// The dialog edits a clone; a changed password is saved and the device reconnects.
			DeviceInfo oldInfo = (DeviceInfo)devInfo.Clone();
			try
			{
				this.settingForm = new frmLanCamSettingMain(oldInfo);
				this.settingForm.ShowDialog(this);
				// oldInfo holds the dialog's edits and devInfo the values from before, so a
				// difference means the dialog changed the password.
				if (devInfo.AdminPassword != oldInfo.AdminPassword)
				{
					// The edited password goes to the row, and the device reconnects with it.
					ds.WORK_DEVICE.FindByCHANNEL_ID(dn.ChannelID).ADMIN_PWD = oldInfo.AdminPassword;
					this.dvsManager.SaveDevices(false);
					dn.Device.Disconnect();
					dn.Device.Connect();
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				if (this.settingForm != null)
				{
					this.settingForm.Dispose();
				}
				this.settingForm = null;
			}
		}

		#endregion

		#region 設備面板

		/// <summary>
		/// Shows the camera (null: none) in the panel and plays it in the preview.
		/// </summary>
		private void ShowDeviceInfo(DeviceNode dn)
		{
			// Switching to another camera, or to none, stops the previous preview and clears its
			// screen; showing the same camera again keeps it playing.
			if (selDvsNode != null && selDvsNode != dn)
			{
				selDvsNode.StopPlayLive();
				dm1.Channels[1].ScreenBox.ClearScreenImage();
			}
			selDvsNode = dn;
			// mbShowing stays true while the controls are filled, so their CheckedChanged handlers
			// do not save.
			mbShowing = true;
			gbDvsInfo.Enabled = gbDeviceRecording.Enabled = gbScheduler.Enabled = gbAlarmProcess.Enabled = dn != null;
			if (dn == null)
			{
				txtTitle.Text = txtGroupName.Text = ipAdrControl.Text = txtPort.Text = txtDeviceType.Text = txtFormat.Text = "";
				lblConnectMode.Text = lblPtzState.Text = "";
				btnRec.Enabled = false;
				mbShowing = false;
				return;
			}
			DeviceInfo info = dn.Device.GetDeviceInfo();
			CheckDeviceResult cr = dn.Device.GetCheckResult();
			txtTitle.Text = info.DeviceTitle;
			txtGroupName.Text = info.GroupName;
			ipAdrControl.Text = info.IpAddress;
			txtPort.Text = info.Port.ToString();
			txtDeviceType.Text = ConvertFunction.DeviceTypeToString(cr.deviceType);
			txtFormat.Text = cr.supImageFormat.ToString();
			lblConnectMode.Text = info.Connect_Mode.ToString();
			lblPtzState.Text = info.PtzEnabled ? info.PtzModelName : ISResource.commonWord_Disabled;

			lblMotionBuzzer.Text = YesNo(info.MotionBuzzer);
			lblSensorBuzzer.Text = YesNo(info.SensorBuzzer);
			lblAlramFocus.Text = YesNo(info.AlarmFocus);
			lblMotionEmail.Text = YesNo(info.EmailMotion);
			lblSensorEmail.Text = YesNo(info.EmailSensor);
			lblDiskFullEmail.Text = YesNo(info.EmailDiskFull);

			bool isRec = dn.GetRecordingState() == DeviceNode.RecordingState.Recording;
			rdoContinuousMode.Checked = info.RecordMode == DeviceInfo.DeviceRecordMode.Continuous;
			rdoEventMode.Checked = info.RecordMode == DeviceInfo.DeviceRecordMode.Event;
			chkMotionAlarmRec.Checked = info.IncludeMotionAlarmRec;
			chkSensorAlarmRec.Checked = info.IncludeSensorAlarmRec;
			gbxEventModeOpts.Enabled = rdoEventMode.Checked;
			gbRecMode.Enabled = !isRec;
			// Recording can always be stopped, but it can only be started when the camera has a
			// quota share.
			btnRec.Enabled = isRec || info.UseQuota != 0;
			btnRec.Text = isRec ? ISResource.frmLiveViewerF03 : ISResource.frmSettingsI20;
			btnRec.ImageIndex = isRec ? 5 : 4;

			// Quotas are percent shares summed over all cameras, this one included, so the free
			// share is 100 minus the total: shares of 30 and 25 leave 45.
			short used = 0;
			foreach (dsSetting.WORK_DEVICERow row in ds.WORK_DEVICE)
			{
				used += row.USE_QUOTA;
			}
			lblUseQuota.Text = info.UseQuota.ToString();
			lblFreeQuota.Text = (100 - used).ToString();
			SetHdUsedUI(info.UseQuota);

			RecScheduler rs = info.RecordScheduler;
			if (rs != null)
			{
				chkDisableSchedule.Checked = rs.DisableSchedule;
				rdoPmyContinuousMode.Checked = rs.PrimaryRecMode == RecScheduler.ScheduleRecMode.ContinuousMode;
				rdoPmyEventMode.Checked = rs.PrimaryRecMode == RecScheduler.ScheduleRecMode.EventMode;
				chkPmyMotionAlarmRec.Checked = rs.PrimaryMotionAlarm;
				chkPmySensorAlarmRec.Checked = rs.PrimarySensorAlarm;
				rdoSecDisable.Checked = rs.SecondaryRecMode == RecScheduler.ScheduleRecMode.Disable;
				rdoSecContinuousMode.Checked = rs.SecondaryRecMode == RecScheduler.ScheduleRecMode.ContinuousMode;
				rdoSecEventMode.Checked = rs.SecondaryRecMode == RecScheduler.ScheduleRecMode.EventMode;
				chkSecMotionAlarmRec.Checked = rs.SecondaryMotionAlarm;
				chkSecSensorAlarmRec.Checked = rs.SecondarySensorAlarm;
			}
			mbShowing = false;

			// The live preview starts only when the node is stopped, so refreshing the same camera
			// does not restart it.
			if (dn.GetDeviceOperation() == DeviceNode.DeviceOperation.Stop)
			{
				dn.PlayerSpeed = mDvsPlaySpeed;
				dn.StartPlayLive(dm1.Channels[1].ScreenBox, StaticData.ProportionStyle ? DorlaVo.SizeMode.Proportion : DorlaVo.SizeMode.Normal);
			}
			// An open web page tab follows the newly shown camera.
			if (tblDvs.SelectedTab == tpWebPage)
			{
				ShowWebPage();
			}
		}

		private static string YesNo(bool value)
		{
			return value ? ISResource.commonWord_Yes : ISResource.commonWord_No;
		}

		/// <summary>
		/// The camera's share of the recording space: its files against its quota, in MB.
		/// </summary>
		private void SetHdUsedUI(short useQuota)
		{
			if (selDvsNode == null)
				return;
			// Both sizes stay 0 when any disk call throws, giving "( 0/0 Mb )" and an empty bar.
			long useSize = 0, quotaSize = 0;
			try
			{
				DiskSpace disk = new DiskSpace(StaticData.RecordPath);
				long free = (long)disk.GetDiskFreeSpace();
				disk.Dispose();
				long recSize = RecDiskInfo.GetRecTotalSize(StaticData.RecordPath);
				// The quota is this camera's share of the recordable space, in MB. That space is
				// the free space, less the safety reserve (taken in MB), plus what recordings
				// already hold. With 10,000 MB free, a 1,000 MB reserve, 2,000 MB of recordings
				// and a 25 share: (10,000 - 1,000 + 2,000) x 0.25 = 2,750 MB.
				quotaSize = (long)(((free - StaticData.RecordSafeSpace * 1024L * 1024L + recSize) * (useQuota / 100.00)) / 1024 / 1024);
				// Usage counts only this camera's folder, named "Rec" followed by its channel ID,
				// such as Rec7.
				useSize = RecDiskInfo.GetDirectoryFilesSize(Path.Combine(StaticData.RecordPath, "Rec" + selDvsNode.ChannelID.ToString())) / 1024 / 1024;
			}
			catch (Exception)
			{
			}
			lblHdUsed.Text = "( " + useSize + "/" + quotaSize + " Mb )";
			if (quotaSize > 0 && useSize <= quotaSize)
			{
				pbHdUsed.ColorBarBorder = Color.Green;
				pbHdUsed.ColorBarCenter = Color.FromArgb(192, 255, 192);
				// The bar is rounded up so any usage shows: 300 of 2,750 MB on a bar with a
				// maximum of 100 gives 11.
				pbHdUsed.Position = (int)Math.Ceiling(pbHdUsed.PositionMax * ((double)useSize / quotaSize));
			}
			else if (useSize == 0)
			{
				pbHdUsed.Position = 0;
			}
			else
			{
				// Usage over the quota, or usage with no quota at all, fills the bar in red.
				pbHdUsed.ColorBarBorder = Color.Red;
				pbHdUsed.ColorBarCenter = Color.FromArgb(255, 192, 192);
				pbHdUsed.Position = pbHdUsed.PositionMax;
			}
		}

		private void btnRec_Click(object sender, System.EventArgs e)
		{
			if (selDvsNode == null)
				return;
			// The Stopping state marks a camera that is not recording, so it starts; any other
			// state stops it.
			if (selDvsNode.GetRecordingState() == DeviceNode.RecordingState.Stopping)
			{
				try
				{
					selDvsNode.StartRecord();
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message, ISResource.commonWord_Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
			else
			{
				selDvsNode.StopRecord();
			}
			// The recorders' states are copied into WORK_DEVICE so the saved rows match what is
			// running.
			DevicesRecorder.UpdRecordersStatusToDataSet(ds.WORK_DEVICE);
			this.dvsManager.SaveDevices(false);
			ShowDeviceInfo(selDvsNode);
		}

		private void btnScheduleData_Click(object sender, System.EventArgs e)
		{
			if (selDvsNode != null)
			{
				using (frmScheduleDataList f = new frmScheduleDataList(selDvsNode.ChannelID))
				{
					f.ShowDialog(this);
				}
			}
		}

		private void rdoContinuousMode_CheckedChanged(object sender, System.EventArgs e)
		{
			if (mbShowing || selDvsNode == null)
				return;
			gbxEventModeOpts.Enabled = rdoEventMode.Checked;
			// 事件模式至少要有一種警報
			mbShowing = true;
			// Event mode turns both alarm sources on and continuous mode turns both off; mbShowing
			// keeps the checkbox handlers from acting on this change.
			chkMotionAlarmRec.Checked = chkSensorAlarmRec.Checked = rdoEventMode.Checked;
			mbShowing = false;
			SaveRecordMode();
		}

		private void chkMotionAlarmRec_CheckedChanged(object sender, System.EventArgs e)
		{
			if (mbShowing || selDvsNode == null)
				return;
			// Unchecking the last alarm checks the other one instead. That change runs
			// chkSensorAlarmRec_CheckedChanged, which saves, so this call returns without saving
			// twice.
			if (!chkMotionAlarmRec.Checked && !chkSensorAlarmRec.Checked)
			{
				chkSensorAlarmRec.Checked = true;
				return;
			}
			SaveRecordMode();
		}

		private void chkSensorAlarmRec_CheckedChanged(object sender, System.EventArgs e)
		{
			if (mbShowing || selDvsNode == null)
				return;
			if (!chkMotionAlarmRec.Checked && !chkSensorAlarmRec.Checked)
			{
				chkMotionAlarmRec.Checked = true;
				return;
			}
			SaveRecordMode();
		}

		private void SaveRecordMode()
		{
			// Only the WORK_DEVICE row is written; the device's DeviceInfo is not touched here.
			dsSetting.WORK_DEVICERow row = ds.WORK_DEVICE.FindByCHANNEL_ID(selDvsNode.ChannelID);
			row.RECORD_MODE = (short)(rdoEventMode.Checked ? DeviceInfo.DeviceRecordMode.Event : DeviceInfo.DeviceRecordMode.Continuous);
			row.MOTION_REC = chkMotionAlarmRec.Checked;
			row.SENSOR_REC = chkSensorAlarmRec.Checked;
			this.dvsManager.SaveDevices(false);
		}

		private void tblDvs_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (tblDvs.SelectedTab == tpWebPage)
			{
				ShowWebPage();
			}
		}

		private void ShowWebPage()
		{
			if (selDvsNode != null)
			{
				DeviceInfo info = selDvsNode.Device.GetDeviceInfo();
				// The camera's own web page is opened at its address and port over plain HTTP.
				axWebBrowser1.Navigate("http://" + info.IpAddress + ":" + info.Port.ToString() + "/");
			}
		}

		#endregion

		#region 工具列

		private void tsbtnAddGroup_Click(object sender, System.EventArgs e)
		{
			miAddGroup_Click(sender, e);
		}

		private void tsbtnRemoveGroup_Click(object sender, System.EventArgs e)
		{
			RemoveGroup();
		}

		private void tsbtnAddCamera_Click(object sender, System.EventArgs e)
		{
			AddCamera();
		}

		private void tsbtnRemoveCamera_Click(object sender, System.EventArgs e)
		{
			RemoveCamera();
		}

		private void tsbtnEditCamera_Click(object sender, System.EventArgs e)
		{
			EditCamera();
		}

		private void tsbtnDeviceSetting_Click(object sender, System.EventArgs e)
		{
			// A wait cursor is shown while the setting dialog is prepared and open.
			this.Cursor = Cursors.WaitCursor;
			DeviceSetting();
			this.Cursor = Cursors.Default;
		}

		private void tsbtnSystemSettings_Click(object sender, System.EventArgs e)
		{
			Rectangle r = tsbtnSystemSettings.Bounds;
			// The menu opens under the button's lower left corner, in tool bar coordinates.
			cmsSystemSettings.Show(tbrDevices, new Point(r.Left, r.Bottom));
		}

		private void cmsSystemSettings_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Authority setup is offered only to administrators.
			tmiAuthoritySetup.Enabled = StaticData.UserAuthority == StaticData.AuthorityType.Admin;
		}

		/// <summary>
		/// The system dialogs save their own settings; the panel then shows the camera again.
		/// </summary>
		private void ShowSystemDialog(Form dialog)
		{
			// The using block disposes each dialog once it closes.
			using (dialog)
			{
				dialog.ShowDialog(this);
			}
			ShowDeviceInfo(selDvsNode);
		}

		private void tmiGlobalSettings_Click(object sender, System.EventArgs e)
		{
			ShowSystemDialog(new frmGlobalSettings());
		}

		private void tmiAlarmNotification_Click(object sender, System.EventArgs e)
		{
			ShowSystemDialog(new frmEventNotification());
		}

		private void tmiRecordingSettings_Click(object sender, System.EventArgs e)
		{
			ShowSystemDialog(new frmRecordingSettings());
		}

		private void tmiScheduler_Click(object sender, System.EventArgs e)
		{
			ShowSystemDialog(new frmScheduler());
		}

		private void tmiSeqViews_Click(object sender, System.EventArgs e)
		{
			ShowSystemDialog(new frmSeqSetting());
		}

		private void tmiPtz_Click(object sender, System.EventArgs e)
		{
			ShowSystemDialog(new frmPtzSettings());
		}

		private void tmiAuthoritySetup_Click(object sender, System.EventArgs e)
		{
			ShowSystemDialog(new frmAuthoritySetup());
		}

		private void tsbtnLive_Click(object sender, System.EventArgs e)
		{
			this.m_NewFunction = CrossNotify.MainFunction.LiveViewer;
			// Each navigation button records its function in m_NewFunction and reports a switch
			// from Settings to it through m_NotifyInstance.
			m_NotifyInstance.NotifyFunctionChange(CrossNotify.MainFunction.Settings, this.m_NewFunction);
		}

		private void tsbtnPlayback_Click(object sender, System.EventArgs e)
		{
			this.m_NewFunction = CrossNotify.MainFunction.Playback;
			m_NotifyInstance.NotifyFunctionChange(CrossNotify.MainFunction.Settings, this.m_NewFunction);
		}

		private void tsbtnSettings_Click(object sender, System.EventArgs e)
		{
		}

		private void tsbtnLock_Click(object sender, System.EventArgs e)
		{
			this.m_NewFunction = CrossNotify.MainFunction.Lock;
			m_NotifyInstance.NotifyFunctionChange(CrossNotify.MainFunction.Settings, this.m_NewFunction);
		}

		private void tsbtnLogout_Click(object sender, System.EventArgs e)
		{
			this.m_NewFunction = CrossNotify.MainFunction.Logout;
			m_NotifyInstance.NotifyFunctionChange(CrossNotify.MainFunction.Settings, this.m_NewFunction);
		}

		private void tsbtnTray_Click(object sender, System.EventArgs e)
		{
			this.m_NewFunction = CrossNotify.MainFunction.Tray;
			m_NotifyInstance.NotifyFunctionChange(CrossNotify.MainFunction.Settings, this.m_NewFunction);
		}

		private void tsbtnExit_Click(object sender, System.EventArgs e)
		{
			// Exit is reported to the main console as MainFunction.None.
			this.m_NewFunction = CrossNotify.MainFunction.None;
			m_NotifyInstance.NotifyFunctionChange(CrossNotify.MainFunction.Settings, this.m_NewFunction);
		}

		#endregion

		#region 狀態列

		private void tsslblGotoNextHS_Click(object sender, System.EventArgs e)
		{
			this.SetStatusBarToSecondArea();
		}

		private void tsslblGotoNextHS_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Clearing the borders while the button is pressed, and restoring them on release or
			// leave, gives the label a pushed look.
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
			this.SetStatusBarToFirstArea();
		}

		private void tsslblGotoPreviousHS_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.tsslblGotoPreviousHS.BorderSides = ToolStripStatusLabelBorderSides.None;
		}

		private void tsslblGotoPreviousHS_MouseLeave(object sender, System.EventArgs e)
		{
			this.tsslblGotoPreviousHS.BorderSides = ToolStripStatusLabelBorderSides.All;
		}

		private void tsslblGotoPreviousHS_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.tsslblGotoPreviousHS.BorderSides = ToolStripStatusLabelBorderSides.All;
		}

		/// <summary>
		/// First page: operation, user and version; second page: CPU, memory, disk, rate and flow.
		/// </summary>
		private void SetStatusBarToFirstArea()
		{
			SetStatusBarArea(true);
		}

		private void SetStatusBarToSecondArea()
		{
			SetStatusBarArea(false);
		}

		private void SetStatusBarArea(bool first)
		{
			bool isDispFlowRate = StaticData.INISettings.DisplayFlowRateOnSettingsChannel;
			this.tsslblGotoPreviousHS.Visible = !first;
			this.tsslblGotoNextHS.Visible = first;
			this.tsslblOperation.Visible = this.tsslblDesc.Visible = first;
			this.tsslblVersionCaption.Visible = this.tsslblVersion.Visible = first;
			this.tsslblCpuCaption.Visible = this.tsslblCpu.Visible = !first;
			this.tsslblRamCaption.Visible = this.tsslblRam.Visible = !first;
			this.tsslblDiskCaption.Visible = this.tsslblDisk.Visible = !first;
			this.tsslblFPSCaption.Visible = this.tsslblFPS.Visible = !first;
			// The flow rate pair shows only on the second page, and only when the INI setting
			// allows it.
			this.tsslblFlowRateCaption.Visible = this.tsslblFlowRate.Visible = !first && isDispFlowRate;
		}

		#endregion
	}
}
