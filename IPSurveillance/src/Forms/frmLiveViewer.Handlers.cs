/*
 * Handles the live viewer's mouse, drag-and-drop, button and toolbar events, and keeps the device
 * tree, the screen boxes and the selected-device UI in step. A press on a tree device node records
 * a drag box and the node. Moving outside that box starts a drag carrying a MouseDragObject.
 * Dropping it on a screen plays or swaps channels, and dropping a screen on the delete area stops
 * it. Double-clicks switch between multi-screen monitors (sv1, dm1) and single-screen ones (sv2,
 * dm2), and each switch reassigns actMonitor, which the other handlers read as the visible
 * monitor. Visibility changes and the actMonitor assignment must therefore stay together.
 */
using System;
using System.Data;
using System.Collections;
using System.Windows.Forms;
using System.Management;
using System.Security.Principal;
using System.Drawing;
using System.Net.Sockets;
using SolviRex;
using IPSurveillance.Forms.Controls;
using IPSurveillance.DeviceNodeClass;
using IPSurveillance.Devices;
using IPSurveillance.Utils;

namespace IPSurveillance.Forms
{
	/// <summary>
	/// Form_LiveViewer 的摘要描述。
	/// </summary>
	public partial class frmLiveViewer : System.Windows.Forms.Form
	{
		#region Device recording state change event

		/// <summary>
		/// 當裝置錄影狀態改變後，重新定義錄影狀態訊息及tab panel
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void dn_onRecStateChanged(object sender, DeviceNode.RecStateEventArgs e)
		{
			// Reacts only when the selected tree node is at level 1 and is the channel whose
			// recording state changed; the cast assumes level-1 nodes are DeviceNode. Changes on
			// other channels leave the selected-device UI alone.
			if (GetNodeLevel(this.tvChannels.SelectedNode) == 1)
			{
				if (((DeviceNode)this.tvChannels.SelectedNode).ChannelID == e.ChannelID)
				{
					// Passes null as the screen box when no channel is selected on the active
					// monitor.
					DeviceNode dn = FindDeviceNodeByChannelID(e.ChannelID);
					ApoScreenBox sb = null;
					if (actMonitor.SelectedChannel != null)
						sb = actMonitor.SelectedChannel.ScreenBox;

					// The event may be raised off the UI thread, so BeginInvoke queues
					// SetSelectedUI onto the form's thread without waiting for it.
					if (this.InvokeRequired)
						this.BeginInvoke(new SyncSetSelectedUI(this.SetSelectedUI), new object[] { dn, sb });
					else
						SetSelectedUI(dn, sb);
				}
			}
		}

		#endregion

		#region Tool tree mouse event handler : tvChannels_MouseDown / tvChannels_MouseUp / tvChannels_MouseMove / tvChannels_GiveFeedback

		/// <summary>
		/// In order: syncs the tree selection with the active monitor's selected screen, then
		/// builds the context menu on a right click, or prepares a node drag on a left click.
		/// </summary>
		private void tvChannels_MouseDown(object sender, MouseEventArgs e)
		{
			// do selected node
			TreeNode t = this.tvChannels.GetNodeAt(e.X, e.Y);
			// The as-cast yields null for tree nodes that are not DeviceNode, which the else
			// branch treats as a non-device click.
			DeviceNode dn = this.tvChannels.GetNodeAt(e.X, e.Y) as DeviceNode;
			if (dn != null)
			{
				// ScreenID 0 means the device is not shown on any screen, so the monitor selection
				// is cleared instead of moved.
				if (dn.ScreenID != 0)
				{
					// Skips reassigning SelectedChannelNO when that screen is already selected.
					if (dn.ScreenID != actMonitor.SelectedChannelNO)
						actMonitor.SelectedChannelNO = dn.ScreenID;

					SetSelectedUI(dn, actMonitor.Channels[dn.ScreenID].ScreenBox);
				}
				else
				{
					actMonitor.SelectedChannelNO = 0;
					SetSelectedUI(dn, null);
				}
			}
			else
			{
				// A click on a non-device node clears both selections, while a click on empty
				// space (t null) leaves them as they were.
				if (t != null)
				{
					actMonitor.SelectedChannelNO = 0;
					SetSelectedUI(null, null);
				}
			}

			// right button - set context menu
			if (e.Button == MouseButtons.Right)
			{
				//snatch cmDevice.MenuItems and do not change cmDislayMode.MenuItems
				this.tvChannels.ContextMenu = null;
				// miDisplayMode is one item shared by both menus. It is parked in cmDisplayMode
				// first and only moved into cmDevice (below) for device nodes, so cmDisplayMode
				// never shows without it.
				if (this.cmDevice.MenuItems.Contains(miDisplayMode))
				{
					this.cmDevice.MenuItems.Remove(miDisplayMode);
					this.cmDisplayMode.MenuItems.Add(miDisplayMode);
				}

				if (t != null)
				{
					// Right-click also selects the node so the menu's commands act on the node
					// under the cursor.
					this.tvChannels.SelectedNode = t;
					// Level 0 nodes get only the display-mode menu; deeper nodes get the device
					// menu.
					if (GetNodeLevel(t) == 0)
						this.tvChannels.ContextMenu = cmDisplayMode;
					else
					{
						this.cmDevice.MenuItems.Add(miDisplayMode);
						this.tvChannels.ContextMenu = cmDevice;

						// set record start / stop menu item
						if (dn.GetRecordingState() == DeviceNode.RecordingState.Stopping)
						{
							DeviceInfo.DeviceRecordMode recordMode = dn.Device.GetDeviceInfo().RecordMode;
							if (recordMode == DeviceInfo.DeviceRecordMode.Continuous)
								this.miRecord.Text = ISResource.frmLiveViewerF02 + " (" + ISResource.commonWord_ContinuousMode + ")";
							else
								this.miRecord.Text = ISResource.frmLiveViewerF02 + " (" + ISResource.commonWord_EventMode + ")";

							// A UseQuota of 0 appends frmLiveViewerU1 to the text and disables the
							// item.
							if (dn.Device.GetDeviceInfo().UseQuota == 0)
							{
								this.miRecord.Text += " " + ISResource.frmLiveViewerU1;
								this.miRecord.Enabled = false;
							}
							else
								this.miRecord.Enabled = true;
						}
						else
						{
							this.miRecord.Text = ISResource.frmLiveViewerF03;
							this.miRecord.Enabled = true;
						}

						// Set from configuration first. The switch below overrides it per
						// authority, and an authority outside the three cases keeps this value and
						// the previous visibility of the other items.
						this.miDeviceSetting.Visible = StaticData.ConfigSettings.DeviceSettingVisible;

						// set context menu visibility
						switch (StaticData.UserAuthority)
						{
							// Admin sees every item, with device settings still gated by
							// configuration.
							case StaticData.AuthorityType.Admin:
								this.miDeviceSetting.Visible = StaticData.ConfigSettings.DeviceSettingVisible;
								this.miRecord.Visible = true;
								this.miDisplayMode.Visible = true;
								this.miItemsSplit.Visible = true;
								break;
							// Operator loses device settings but keeps recording and display mode.
							case StaticData.AuthorityType.Operator:
								this.miDeviceSetting.Visible = false;
								this.miRecord.Visible = true;
								this.miDisplayMode.Visible = true;
								this.miItemsSplit.Visible = true;
								break;
							// Viewer keeps only display mode; the separator is hidden because
							// nothing else is shown above or below it.
							case StaticData.AuthorityType.Viewer:
								this.miDeviceSetting.Visible = false;
								this.miRecord.Visible = false;
								this.miDisplayMode.Visible = true;
								this.miItemsSplit.Visible = false;
								break;
						}
					}
				}
				else
					this.tvChannels.ContextMenu = cmDisplayMode;
			}

			// prepare for drag device
			else if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
			{
				// Casting a tree node that is not a DeviceNode throws here. The empty catch
				// swallows it, so no drag is prepared for such nodes.
				try
				{
					DeviceNodeUnderMouseToDrag = (DeviceNode)this.tvChannels.GetNodeAt(e.X, e.Y);
					this.tvChannels.SelectedNode = DeviceNodeUnderMouseToDrag;

					// Level 0 nodes cannot be dragged, so their drag box is set to Empty.
					if (DeviceNodeUnderMouseToDrag != null && GetNodeLevel(DeviceNodeUnderMouseToDrag) != 0)
					{
						// If the mouse moves outside the rectangle, start the drag.
						Size dragSize = SystemInformation.DragSize;
						// Centres a system drag rectangle on the press point, e.g. a 4x4 DragSize
						// at (100,50) gives the box (98,48,4,4). A drag starts only once the mouse
						// leaves it, so a plain click never starts one.
						dragBoxFromMouseDown = new Rectangle(new Point(e.X - (dragSize.Width / 2), e.Y - (dragSize.Height / 2)), dragSize);

						// Shows the drag cursor as soon as a draggable node is pressed.
						Cursor.Current = MyNormalCursor;
					}
					else
						dragBoxFromMouseDown = Rectangle.Empty;
				}
				catch
				{}
			}
		}

		/// <summary>
		/// Clearing the box on release means a later move with the button down cannot start a drag
		/// without a new press.
		/// </summary>
		private void tvChannels_MouseUp(object sender, MouseEventArgs e)
		{
			dragBoxFromMouseDown = Rectangle.Empty;
			Cursor.Current = Cursors.Default ;
		}

		private void tvChannels_MouseMove(object sender, MouseEventArgs e)
		{
			if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
			{
				try
				{
					// Fires only after a press set a non-empty box and the cursor has left it;
					// DoDragDrop then runs the whole drag before returning.
					if ((dragBoxFromMouseDown != Rectangle.Empty) && (!dragBoxFromMouseDown.Contains(e.X, e.Y)))
					{
						// A node without a Device has its box cleared so further moves do not
						// retry the drag.
						if (DeviceNodeUnderMouseToDrag.Device != null)
						{
							// The payload carries only the channel ID and leaves SourceScreenID
							// unset, whereas drags from screen boxes carry a screen ID.
							MouseDragObject dragObj = new MouseDragObject(DeviceNodeUnderMouseToDrag.ChannelID);
							this.tvChannels.DoDragDrop(dragObj, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link);
						}
						else
							dragBoxFromMouseDown = Rectangle.Empty;
					}
				}
				catch
				{}
			}
		}

		private void tvChannels_GiveFeedback(object sender, GiveFeedbackEventArgs e)
		{
			// 改變滑鼠形狀
			try
			{
				// Turning off default cursors lets the Cursor.Current values set below show during
				// the drag.
				e.UseDefaultCursors = false;
				// Only a Move effect shows the normal drag cursor; Copy, Link or None show the
				// no-drop cursor.
				if ((e.Effect & DragDropEffects.Move) == DragDropEffects.Move)
					Cursor.Current = MyNormalCursor;
				else
					Cursor.Current = MyNoDropCursor;
			}
			catch {}
		}

		#endregion

		#region split screen mouse event handler : divMonitor_MouseDrag / picDelArea_

		/// <summary>
		/// divMonitor - Mouse drop event
		/// 
		/// 支援：
		/// 1.在NODE TREE與螢幕10個視窗間的拉放播放
		/// 2.在螢幕10個視窗間拉放視窗位置互換
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void divMonitor_MouseDragDrop(object sender, DivisionMonitor.MouseDragDropEventArgs e)
		{
			// Moves or swaps channels between screens. Example: the source channel is on screen 2
			// and screen 5 shows channel X. Both are stopped, X restarts on screen 2 and the
			// source starts on screen 5. A source dragged from the tree has ScreenID 0, so X is
			// stopped and not restarted.
			try
			{
				// define variables
				DeviceNode dnDest = FindDeviceNodeByScreenID(e.DestScreenID);
				DeviceNode dnSource = FindDeviceNodeByChannelID(e.SourceChannelID);
				// Dropping a channel onto the screen that already shows it does nothing.
				if (dnDest != null && dnDest.ScreenID == e.DestScreenID && dnDest.ChannelID == e.SourceChannelID)
					return;
				// Read before any playback is stopped; 0 when the source was not on a screen.
				int sourceScreenID = dnSource.ScreenID;

				// play play mode
				DorlaVo.SizeMode playMode = DorlaVo.SizeMode.FitMode;
				// ProportionStyle selects KeepRatio; otherwise video fills the box.
				if (StaticData.ProportionStyle)
					playMode = DorlaVo.SizeMode.KeepRatio;

				// stop Dest live
				if (dnDest != null && dnDest.GetDeviceOperation() == DeviceNode.DeviceOperation.Play)
				{
					// Both playbacks stop and both screens clear before either restarts, so
					// neither box is still in use when it is reassigned.
					dnDest.StopPlayLive();
					ClearScreen(e.DestScreenID);
				}

				// stop Source live
				if (dnSource != null && dnSource.GetDeviceOperation() == DeviceNode.DeviceOperation.Play)
				{
					dnSource.StopPlayLive();
					ClearScreen(sourceScreenID);
				}

				// start dest play
				if (dnDest != null && sourceScreenID > 0)
				{
					// The screen box's DragObject records the channel and screen it now shows, so
					// a later drag from that box carries a positive SourceScreenID.
					MouseDragObject mod = new MouseDragObject(dnDest.ChannelID);
					mod.SourceScreenID = sourceScreenID;
					actMonitor.Channels[sourceScreenID].ScreenBox.DragObject = mod;
					
					dnDest.StartPlayLive(this.actMonitor.Channels[sourceScreenID].ScreenBox, playMode);
				}

				// start source live and UI update
				if (dnSource != null)
				{
					MouseDragObject mod = new MouseDragObject(e.SourceChannelID);
					mod.SourceScreenID = e.DestScreenID;
					actMonitor.Channels[e.DestScreenID].ScreenBox.DragObject = mod;
					
					// Selection follows the dropped channel to its new screen before playback
					// starts.
					actMonitor.SelectedChannelNO = e.DestScreenID;
					SetSelectedUI(dnSource, actMonitor.Channels[e.DestScreenID].ScreenBox);
					
					dnSource.StartPlayLive(this.actMonitor.Channels[e.DestScreenID].ScreenBox, playMode);
				}
				else
					SetSelectedUI(null, null);
			}
			catch(Exception ex)
			{
				// Any failure in the swap is reported in a message box rather than propagated.
				MessageBox.Show("divMonitor_MouseDragDrop:" + ex.Message, "Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		#region Picture Delete Area 拉放視窗

		/// <summary>
		/// Accepts only MouseDragObject payloads with a positive SourceScreenID, which come from
		/// screen boxes. Tree drags are refused.
		/// </summary>
		private void picDelArea_DragOver(object sender, DragEventArgs e)
		{
			// can not drop
			if (!e.Data.GetDataPresent(typeof(MouseDragObject))) e.Effect = DragDropEffects.None;
			else
			{
				// can not drop - not DeviceNode
				MouseDragObject mod = (MouseDragObject)e.Data.GetData(typeof(MouseDragObject));
				if (mod.SourceScreenID <= 0)
				{
					e.Effect = DragDropEffects.None;
					return;
				}

				// can drop
				if ((e.KeyState & 1) == 1 && (e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move) e.Effect = DragDropEffects.Move;
				else if ((e.KeyState & 1) == 1 && (e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy) e.Effect = DragDropEffects.Copy;
				else e.Effect = DragDropEffects.None;
			}
		}

		/// <summary>
		/// Stops live play on the screen the dragged box came from, clears it and drops the device
		/// selection. Errors are swallowed.
		/// </summary>
		private void picDelArea_DragDrop(object sender, DragEventArgs e)
		{
			try
			{
				if (e.Data.GetDataPresent(typeof(MouseDragObject)))
				{
					MouseDragObject mod = (MouseDragObject)e.Data.GetData(typeof(MouseDragObject));
					if (mod.SourceScreenID > 0)
					{
						if (e.Effect == DragDropEffects.Copy || e.Effect == DragDropEffects.Move)
						{
							this.Cursor = Cursors.WaitCursor;

							// fetch screen ID
							int screenID = mod.SourceScreenID;

							// stop Dest live
							DeviceNode dn = FindDeviceNodeByScreenID(screenID);
							if (dn != null && dn.GetDeviceOperation() == DeviceNode.DeviceOperation.Play)
							{
								dn.StopPlayLive();
								ClearScreen(screenID);
								// Selection is cancelled only when something was actually playing
								// on that screen.
								CancelSelectedDevice();
							}

							this.Cursor = Cursors.Default;
						}
					}
				}
			}
			catch(Exception)
			{
			}
		}

		#endregion

		#endregion

		#region control bar click event : btnPlayAudio_Click / btnRec_Click / btnCapture_Click

		/// <summary>
		/// Toggles audio for the selected screen. The button's ImageIndex acts as the state: 0
		/// starts audio for that screen ID, and any other index stops it.
		/// </summary>
		private void btnPlayAudio_Click(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			if (actMonitor.SelectedChannel != null)
			{
				ApoScreenBox sb = actMonitor.SelectedChannel.ScreenBox;
				if (sb != null)
				{
					if (btnPlayAudio.ImageIndex == 0)
					{
						PlayAudio(sb.ScreenID);
					}
					else
					{
						StopAudio();
					}
				}
			}
			this.Cursor = Cursors.Default;
		}

		private void btnRec_Click(object sender, System.EventArgs e)
		{
			// Recording logic lives in RecordProcess; the button only triggers it.
			RecordProcess();
		}

		private void btnCapture_Click(object sender, System.EventArgs e)
		{
			// Snapshot logic lives in CaptureProcess; the button only triggers it.
			CaptureProcess();
		}

		#endregion
				
		#region SequenceViewer ScreenBox event handler
		/// <summary>
		/// 開啟SequenceViewer
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void sv1_ScreenBox_DoubleClick(object sender, System.EventArgs e)
		{
			// 非Viewer狀態，不給回動作
			if (!sv1.Visible) return;

			// 沒有Sequence可播放，不予以動作
			ApoScreenBox scrBox = (ApoScreenBox)sender;
			// Only a screen box that currently has a sequence player can open the single-screen
			// viewer.
			if (FindSeqPlayerByScreenBox(scrBox) == null) return;

			int screenID = scrBox.ScreenID;

			#region 換另一個Media Player

			// 更改Cursor狀態
			this.Cursor = Cursors.WaitCursor;

			// 關閉目前SequenceViewer正在播放的Items
			StopAllLive(false);

			// 關閉SequenceViewer，開啟Viewer
			sv1.Visible = false;
			// sv2 becomes visible and the active monitor together, so later handlers act on sv2.
			sv2.Visible = true;
			this.actMonitor = sv2;

			// Viewer沒有播放速度設定
			this.mDvsPlaySpeed = 9;

			// 產生Viewer中播放影像項次與時間
			ApoScreenBox scrBoxViewer = sv2.Channels[1].ScreenBox;
			// The viewer uses just its first screen box, which is also marked selected.
			sv2.SelectedChannelNO = 1;

			// Fit / Keep Ratio Playing?
			DorlaVo.SizeMode playMode = DorlaVo.SizeMode.FitMode;
			if (StaticData.ProportionStyle)
				playMode = DorlaVo.SizeMode.KeepRatio;

			// 準備開始撥放輪巡影像
			ArrayList lstSeqPlayer = new ArrayList();
			// Picks the sequence rows for this layout and screen. For example, with 4 screens in
			// sv1 and a double-click on screen 3, the filter is "DIVISION_CODE='S4' and
			// SCREEN_ID=3".
			DataRow[] dvScreensR = ds.SEQ_VIEWS_SET.Select("DIVISION_CODE='S" + sv1.Channels.Count.ToString() + "' and SCREEN_ID=" + screenID.ToString());
			// With no matching rows no player is built, yet sv2 stays shown with nothing playing.
			if (dvScreensR.Length > 0)
			{
				// 指定輪巡影像播出視窗
				SeqPlayer seqItem = new SeqPlayer(scrBoxViewer, playMode);
				// Uses the speed value of 9 assigned above.
				seqItem.PlayerSpeed = this.mDvsPlaySpeed;

				// 將子項目放到playlist中
				for (int j = 0; j <= dvScreensR.Length - 1; j++)
				{
					// Each row adds one item in the order Select returns, with the channel's live
					// device and its dwell time.
					int chID = (int)dvScreensR[j]["CHANNEL_ID"];
					DevicesProxy.LocalDevice dvsObj = DevicesProxy.LiveDevices[chID];
					int dwellTime = (int)dvScreensR[j]["DWELL_TIME"];
					DeviceNode dvsNode = this.FindDeviceNodeByChannelID(chID);
					// Falls back to an empty display name when the channel has no tree node.
					string dvsName = (dvsNode != null) ? dvsNode.Text : "";

					// 建立輪巡影像item
					SeqPlayerItem seqItemCell = new SeqPlayerItem(dvsObj, dwellTime, dvsName);
					seqItem.Items.Add(seqItemCell);
				}
				// At most one SeqPlayer is built, bound to the viewer's single screen box.
				lstSeqPlayer.Add(seqItem);
			}

			SeqPlayer[] seq = (SeqPlayer[])lstSeqPlayer.ToArray(typeof(SeqPlayer));

			// 收集要撥放影像機的資料
			this.seqManager = new SeqPlayerManager(seq);
			this.seqManager.PlayAll();

			// 更剛狀態列訊息
			this.tsslblOperation.Text = ISResource.frmLiveViewerU2;

			// 關閉Cursor狀態
			this.Cursor = Cursors.Default;

			#endregion
		}

		/// <summary>
		/// 輪巡撥放中的視窗 - mouse down
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void sv1_ScreenBox_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			ApoScreenBox scrBox = (ApoScreenBox)sender;
			// Selection only; no tree or device UI is updated for sequence screens.
			this.sv1.SelectedChannelNO = scrBox.ScreenID;
		}

		/// <summary>
		/// 輪巡撥放中的視窗 - mouse enter
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void sv1_ScreenBox_MouseEnter(object sender, System.EventArgs e)
		{
			ApoScreenBox scrBox = sender as ApoScreenBox;
			if (scrBox != null)
			{
				// is Viewable?
				if (FindSeqPlayerByScreenBox(scrBox) != null)
				{
					// The tooltip and magnify cursor are shown only on boxes that have a sequence
					// player, hinting that a double-click opens them.
					scrBox.ToolTip = ISResource.frmLiveViewerU3;
					scrBox.Cursor = this.MagnifyCursor;
				}
				// not Viewable. Set cursor back.
				else
				{
					scrBox.Cursor = System.Windows.Forms.Cursors.Default;
				}
			}
		}

		/// <summary>
		/// 輪巡撥放中的視窗 - mouse leave
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void sv1_ScreenBox_MouseLeave(object sender, System.EventArgs e)
		{
			ApoScreenBox scrBox = sender as ApoScreenBox;
			// Clears the tooltip whether or not one was set on enter.
			scrBox.ToolTip = "";
		}

		/// <summary>
		/// 以scrBox尋找目前正在使用的SeqPlayer
		/// </summary>
		/// <param name="screenBox"></param>
		/// <returns></returns>
		private SeqPlayer FindSeqPlayerByScreenBox(ApoScreenBox screenBox)
		{
			// Linear search over the manager's players by screen box equality. It returns null
			// when no manager exists yet or no player uses that box.
			SeqPlayer retseqPlayer = null;

			if (seqManager == null)
				return retseqPlayer;
			SeqPlayer[] seqPlayers = this.seqManager.GetAllPlayItems();

			for (int i = 0; i <= seqPlayers.Length - 1; i++)
			{
				if (seqPlayers[i].GetScreenBox().Equals(screenBox))
				{
					retseqPlayer = seqPlayers[i];
					break;
				}
			}

			return retseqPlayer;

		}

		#endregion
		
		#region sv2 ScreenBox event handler
		/// <summary>
		/// 開啟SequenceViewer
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void sv2_ScreenBox_DoubleClick(object sender, System.EventArgs e)
		{
			// 非Viewrt狀態
			if (!sv2.Visible) return;

			// 更改Cursor狀態
			this.Cursor = Cursors.WaitCursor;
			
			// 關閉目前Viewer正在播放的Items
			StopAllLive(false);

			// 關閉Viewer，開啟SequenceViewer
			sv2.Visible = false;
			// Returns to the sequence monitor and makes it the active monitor again.
			sv1.Visible = true;
			this.actMonitor = sv1;

			// 重新帶出原來播放設定
			LoadNowDivisionSetToScreen();

			// 更剛狀態列訊息
			this.tsslblOperation.Text = string.Format(ISResource.frmLiveViewerU4, ((int)sv1.DivisionMode).ToString());

			// 關閉Cursor狀態
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Viewer撥放中的視窗 - mouse down
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void sv2_ScreenBox_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			ApoScreenBox scrBox = (ApoScreenBox)sender;
			this.sv2.SelectedChannelNO = scrBox.ScreenID;
		}

		/// <summary>
		/// 輪巡撥放中的視窗 - mouse enter
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void sv2_ScreenBox_MouseEnter(object sender, System.EventArgs e)
		{
			ApoScreenBox scrBox = sender as ApoScreenBox;
			if (scrBox != null)
			{
				// Always shows the return hint, since any double-click on sv2 goes back to sv1.
				scrBox.ToolTip = ISResource.frmLiveViewerU5;
			}
		}

		/// <summary>
		/// 輪巡撥放中的視窗 - mouse leave
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void sv2_ScreenBox_MouseLeave(object sender, System.EventArgs e)
		{
			ApoScreenBox scrBox = sender as ApoScreenBox;
			// Clears the tooltip whether or not one was set on enter.
			scrBox.ToolTip = "";
		}

		#endregion
		
		#region dm1 division monitor ScreenBox click event handler

		/// <summary>
		/// 設定視窗連續模式
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void dm1_ScreenBox_DoubleClick(object sender, System.EventArgs e)
		{
			// 非分割狀態
			if (!this.dm1.Visible) return;

			// Opens a single-screen view of the double-clicked device.
			ApoScreenBox scrBox = (ApoScreenBox)sender;
			int screenID = scrBox.ScreenID;

			// 沒有device可撥放，不予以動作
			DeviceNode dn = FindDeviceNodeByScreenID(screenID);
			// A screen with no device does nothing.
			if (dn == null) return;

			// 更改Cursor狀態
			this.Cursor = Cursors.WaitCursor;

			// Fit / Keep Ratio Playing?
			DorlaVo.SizeMode playMode = DorlaVo.SizeMode.FitMode;
			if (StaticData.ProportionStyle)
				playMode = DorlaVo.SizeMode.KeepRatio;

			// 關閉Dvs Monitor螢幕視窗，開啟SequenceViewer螢幕視窗
			StopAllLive(true);
			this.dm1.Visible = false;
			this.dm2.Visible = true;
			this.actMonitor = dm2;

			// 設定播放速度
			this.mDvsPlaySpeed = 9;

			// 準備開始撥放影像
			ApoScreenBox newScrBox = dm2.Channels[1].ScreenBox;
			// Keeps the focus marker of the original box on the enlarged one.
			newScrBox.ScreenFocus = scrBox.ScreenFocus;
			dm2.SelectedChannelNO = 1;
			// The speed must be set before StartPlayLive so playback starts at it.
			dn.PlayerSpeed = this.mDvsPlaySpeed;
			dn.StartPlayLive(newScrBox, playMode);

			// 更剛狀態列訊息
			this.tsslblOperation.Text = ISResource.frmLiveViewerU2;

			// 恢復Cursor狀態
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// 標記選則視窗
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void dm1_ScreenBox_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			ApoScreenBox scrBox = (ApoScreenBox)sender;
			int screenID = scrBox.ScreenID;
			// Only screens with a device update the monitor, the tree selection and the
			// selected-device UI.
			DeviceNode dn = FindDeviceNodeByScreenID(screenID);

			if (dn != null)
			{
				this.dm1.SelectedChannelNO = screenID;
				this.tvChannels.SelectedNode = dn;
				SetSelectedUI(dn, scrBox);
			}
		}

		/// <summary>
		/// 顯示提示視窗 - mouse enter
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void dm1_ScreenBox_MouseEnter(object sender, System.EventArgs e)
		{
			ApoScreenBox scrBox = sender as ApoScreenBox;
			if (scrBox != null)
			{
				int screenID = scrBox.ScreenID;

				// 不播放時，MOUSE停留不顯示資訊
				DeviceNode dn = FindDeviceNodeByScreenID(screenID);
				// The tooltip and magnify cursor appear only over screens showing a device.
				if (dn != null)
				{
					scrBox.ToolTip = ISResource.frmLiveViewerU3;
					scrBox.Cursor = this.MagnifyCursor;
				}
				// not Viewable. Set cursor back.
				else
				{
					scrBox.Cursor = System.Windows.Forms.Cursors.Default;
				}
			}
		}

		/// <summary>
		/// 清除提示視窗 - mouse leave
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void dm1_ScreenBox_MouseLeave(object sender, System.EventArgs e)
		{
			ApoScreenBox scrBox = sender as ApoScreenBox;
			if (scrBox != null)
			{
				int screenID = scrBox.ScreenID;

				// 不播放時，MOUSE停留不顯示資訊
				DeviceNode dn = FindDeviceNodeByScreenID(screenID);
				// Only screens with a device had a tooltip set, so only those are cleared.
				if (dn != null) scrBox.ToolTip = "";
			}
		}

		/// <summary>
		/// 設定視窗連續模式
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void dm2_ScreenBox_DoubleClick(object sender, System.EventArgs e)
		{
			// 非SequenceViewer狀態
			if (!dm2.Visible) return;

			// 更改Cursor狀態
			this.Cursor = Cursors.WaitCursor;

			// 關閉目前Viewer正在播放的Items
			StopAllLive(false);

			// 播放設定
			dm2.Visible = false;
			dm1.Visible = true;
			this.actMonitor = dm1;

			// Reloads the saved division layout first, so the tree node's ScreenID reflects the
			// restored screens before it is selected.
			LoadNowDivisionSetToScreen();
			DeviceNode selectNode = this.tvChannels.SelectedNode as DeviceNode;
			// Re-selects the screen of the tree's selected device, unless that device is
			// off-screen (ScreenID 0).
			if (selectNode != null && selectNode.ScreenID != 0)
			{
				this.dm1.SelectedChannelNO = selectNode.ScreenID;
			}

			// 更剛狀態列訊息
			this.tsslblOperation.Text = string.Format(ISResource.frmLiveViewerU4, ((int)sv1.DivisionMode).ToString());

			// 關閉Cursor狀態
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// 標記選則視窗
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void dm2_ScreenBox_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			ApoScreenBox scrBox = (ApoScreenBox)sender;
			int screenID = scrBox.ScreenID;
			// Only screens with a device change the selection.
			DeviceNode dn = FindDeviceNodeByScreenID(screenID);

			if (dn != null)
			{
				this.dm2.SelectedChannelNO = screenID;
				this.tvChannels.SelectedNode = dn;
				SetSelectedUI(dn, scrBox);
			}
		}

		private void dm2_ScreenBox_MouseEnter(object sender, System.EventArgs e)
		{
			ApoScreenBox scrBox = sender as ApoScreenBox;
			if (scrBox != null)
			{
				int screenID = scrBox.ScreenID;
				DeviceNode dn = FindDeviceNodeByScreenID(screenID);
				if (dn != null)
				{
					// Shown only over screens that hold a device.
					scrBox.ToolTip = ISResource.frmLiveViewerU5;
				}
			}
		}

		/// <summary>
		/// 清除提示視窗 - mouse leave
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void dm2_ScreenBox_MouseLeave(object sender, System.EventArgs e)
		{
			ApoScreenBox scrBox = sender as ApoScreenBox;
			if (scrBox != null)
			{
				int screenID = scrBox.ScreenID;
				DeviceNode dn = FindDeviceNodeByScreenID(screenID);
				// Only screens with a device had a tooltip set, so only those are cleared.
				if (dn != null) scrBox.ToolTip = "";
			}
		}

		#endregion
		
		#region tool bar event : button click event

		/// <summary>
		/// Each division button sets the toolbar state, rebuilds the layout, then checks the
		/// matching menu item. The false flag marks a plain division rather than a sequence layout.
		/// </summary>
		private void tsbtnD1_Click(object sender, System.EventArgs e)
		{
			// ToolBar
			this.Cursor = Cursors.WaitCursor;

			// The same three calls, with the mode changed, are repeated for every division button
			// below.
			SetDivisionButtonPushed(DivisionMode.SingleDivision, false);
			DoDivision(DivisionMode.SingleDivision);
			SetDivisionmMenuChecked(DivisionMode.SingleDivision, false);

			this.Cursor = Cursors.Default;
		}

		private void tsbtnD4_Click(object sender, System.EventArgs e)
		{
			// ToolBar
			this.Cursor = Cursors.WaitCursor;

			SetDivisionButtonPushed(DivisionMode.Quad, false);
			DoDivision(DivisionMode.Quad);
			SetDivisionmMenuChecked(DivisionMode.Quad, false);

			this.Cursor = Cursors.Default;
		}

		private void tsbtnD6_Click(object sender, System.EventArgs e)
		{
			// ToolBar
			this.Cursor = Cursors.WaitCursor;

			SetDivisionButtonPushed(DivisionMode.D6, false);
			DoDivision(DivisionMode.D6);
			SetDivisionmMenuChecked(DivisionMode.D6, false);

			this.Cursor = Cursors.Default;
		}

		private void tsbtnD8_Click(object sender, System.EventArgs e)
		{
			// ToolBar
			this.Cursor = Cursors.WaitCursor;

			SetDivisionButtonPushed(DivisionMode.D8, false);
			DoDivision(DivisionMode.D8);
			SetDivisionmMenuChecked(DivisionMode.D8, false);

			this.Cursor = Cursors.Default;
		}

		private void tsbtnD9_Click(object sender, System.EventArgs e)
		{
			// ToolBar
			this.Cursor = Cursors.WaitCursor;

			SetDivisionButtonPushed(DivisionMode.D9, false);
			DoDivision(DivisionMode.D9);
			SetDivisionmMenuChecked(DivisionMode.D9, false);

			this.Cursor = Cursors.Default;
		}

		private void tsbtnD10_Click(object sender, System.EventArgs e)
		{
			// ToolBar
			this.Cursor = Cursors.WaitCursor;

			SetDivisionButtonPushed(DivisionMode.D10, false);
			DoDivision(DivisionMode.D10);
			SetDivisionmMenuChecked(DivisionMode.D10, false);

			this.Cursor = Cursors.Default;
		}

		private void tsbtnD13_Click(object sender, System.EventArgs e)
		{
			// ToolBar
			this.Cursor = Cursors.WaitCursor;

			SetDivisionButtonPushed(DivisionMode.D13, false);
			DoDivision(DivisionMode.D13);
			SetDivisionmMenuChecked(DivisionMode.D13, false);

			this.Cursor = Cursors.Default;
		}

		private void tsbtnD16_Click(object sender, System.EventArgs e)
		{
			// ToolBar
			this.Cursor = Cursors.WaitCursor;

			SetDivisionButtonPushed(DivisionMode.D16, false);
			DoDivision(DivisionMode.D16);
			SetDivisionmMenuChecked(DivisionMode.D16, false);

			this.Cursor = Cursors.Default;
		}

		private void tsbtnSV1_Click(object sender, System.EventArgs e)
		{
			// ToolBar
			this.Cursor = Cursors.WaitCursor;

			// 已經開啟 Sequence Player 狀態時，
			// 切換此種模式時，就是關閉 Sequence Player 狀態
			bool isEnabled = !this.IsSequenceMonitorActive;

			// Passing true marks the sequence variant of the layout in the toolbar and, at the
			// end, in the menu.
			SetDivisionButtonPushed(DivisionMode.SingleDivision, true);
			DoSequencePlay(DivisionMode.SingleDivision, isEnabled);
			SetDivisionmMenuChecked(DivisionMode.SingleDivision, true);

			this.Cursor = Cursors.Default;
		}

		private void tsbtnSV4_Click(object sender, System.EventArgs e)
		{
			// ToolBar
			this.Cursor = Cursors.WaitCursor;

			// 已經開啟 Sequence Player 狀態時，
			// 切換此種模式時，就是關閉 Sequence Player 狀態
			bool isEnabled = !this.IsSequenceMonitorActive;
			
			SetDivisionButtonPushed(DivisionMode.Quad, true);
			DoSequencePlay(DivisionMode.Quad, isEnabled);
			SetDivisionmMenuChecked(DivisionMode.Quad, true);

			this.Cursor = Cursors.Default;
		}

		private void tsbtnSV6_Click(object sender, System.EventArgs e)
		{
			// ToolBar
			this.Cursor = Cursors.WaitCursor;

			// 已經開啟 Sequence Player 狀態時，
			// 切換此種模式時，就是關閉 Sequence Player 狀態
			bool isEnabled = !this.IsSequenceMonitorActive;
			
			SetDivisionButtonPushed(DivisionMode.D6, true);
			DoSequencePlay(DivisionMode.D6, isEnabled);
			SetDivisionmMenuChecked(DivisionMode.D6, true);
			
			this.Cursor = Cursors.Default;
		}

		private void tsbtnSV8_Click(object sender, System.EventArgs e)
		{
			// ToolBar
			this.Cursor = Cursors.WaitCursor;

			// 已經開啟 Sequence Player 狀態時，
			// 切換此種模式時，就是關閉 Sequence Player 狀態
			bool isEnabled = !this.IsSequenceMonitorActive;

			SetDivisionButtonPushed(DivisionMode.D8, true);
			DoSequencePlay(DivisionMode.D8, isEnabled);
			SetDivisionmMenuChecked(DivisionMode.D8, true);

			this.Cursor = Cursors.Default;
		}

		private void tsbtnCircle_Click(object sender, System.EventArgs e)
		{
			// Circle logic lives in DoCircle; the button only triggers it.
			DoCircle();
		}

		private void tsbtnGroupCircle_Click(object sender, System.EventArgs e)
		{
			// Group circle logic lives in DoGroupCircle; the button only triggers it.
			DoGroupCircle();
		}

		private void tsbtnFullScreen_Click(object sender, System.EventArgs e)
		{
			// Full-screen logic lives in DoFullScreen; the button only triggers it.
			DoFullScreen();
		}

		#endregion
	}
}
