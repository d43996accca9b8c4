/*
 * Menu and timer handlers for the settings form. The move handlers reorder group nodes or camera
 * nodes in tvChannels, or shift a camera into a neighbouring group. They then write the new tree
 * positions into the dataset (GROUP_SORT, CH_SORT, GROUP_NAME) and into each device's DeviceInfo.
 * The display-mode handlers rebuild every camera node's text and save the chosen mode. A
 * performance timer samples CPU, memory and disk on a worker thread, waits for it, and nudges the
 * player speed of playing devices up or down.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using IPSurveillance.Devices;
using IPSurveillance.Utils;
using Timer=System.Windows.Forms.Timer;

namespace IPSurveillance.Forms
{
    public partial class frmSettings : Form
    {
        
        #region Member Declaration

        /// <summary>
        /// Each member has an explicit value from 0 to 4, so casting a member to int gives a fixed
        /// number.
        /// </summary>
        public enum DeviceIconType : int
        {
            ConnectIcon = 0,  
            FullTimeRecIcon = 1,  
            AlarmRecIcon = 2,
            DisconnectIcon = 3,
            SearchIcon = 4,
        }

        /// <summary>
        /// Result of CheckPerfAlerts. In CheckUI, TooHeight lowers mDvsPlaySpeed by one step and
        /// TooLow raises it by one.
        /// </summary>
        public enum PerfAlertType
        {
            None = 0,
            TooHeight = 1 ,
            TooLow = 2 ,
        }
		#endregion

		#region 向下搬移群組

		 /// <summary>
		 /// Works on the root collection tvChannels.Nodes, so the selected node is expected to be a
		 /// group node. When it is already last, NextNode is null and nothing changes.
		 /// </summary>
		 private void miMoveDownGroup_Click(object sender, System.EventArgs e)
		{
			TreeNode tnSelectedNode = this.tvChannels.SelectedNode;
			TreeNode nextNode = tnSelectedNode.NextNode;

			if(nextNode!=null)				
			{
				// The index is read before the removal. Removing the selected node shifts nextNode
				// up one place, so inserting at the old index puts the selected node just after
				// it. Example: selected at 1 and next at 2 gives next at 1 and selected at 2.
				int iIdxSelectedNode = nextNode.Index;

				tvChannels.Nodes.Remove(tnSelectedNode);
				tvChannels.Nodes.Insert(iIdxSelectedNode, tnSelectedNode);
				tvChannels.SelectedNode = tnSelectedNode;

                // Starting from nextNode covers both swapped groups, because nextNode now sits in
                // the selected node's old slot. Earlier groups keep their indexes and are not
                // rewritten.
                TreeNode currentNode = nextNode;
                do
                {
                    // Rows are looked up by the node text. A group with no matching row keeps its
                    // tree position but has no GROUP_SORT written.
                    dsSetting.DEVICE_GROUPRow row = ds.DEVICE_GROUP.FindByGROUP_NAME(currentNode.Text);
                    if (row != null)
                    {
                        row["GROUP_SORT"] = currentNode.Index;
                    }
                    currentNode = currentNode.NextNode;
                } while (currentNode != null);
                                
			}			
		}
		#endregion

		#region 搬移至最底端
		 /// <summary>
		 /// The captured index is Count-1 of the list before removal. After removal that equals the
		 /// new count, so Insert appends. Example: 4 groups with the selected one at 1 gives a
		 /// captured index of 3; removal leaves 3 nodes, and inserting at 3 makes it last.
		 /// </summary>
		 private void miMoveBottomGroup_Click(object sender, System.EventArgs e)
		{
			TreeNode tnSelectedNode = this.tvChannels.SelectedNode;  

			TreeNode bottomNode = tvChannels.Nodes[tvChannels.Nodes.Count - 1];
			if(bottomNode != null)
			{
				int iIdxSelectedNode	= bottomNode.Index;
				
				tvChannels.Nodes.Remove(tnSelectedNode);
				tvChannels.Nodes.Insert(iIdxSelectedNode, tnSelectedNode);
				tvChannels.SelectedNode = tnSelectedNode;

                // Walks backwards from the new last position to the first node, so every group
                // gets its GROUP_SORT renumbered.
                TreeNode currentNode = tnSelectedNode;
                do
                {
                    dsSetting.DEVICE_GROUPRow row = ds.DEVICE_GROUP.FindByGROUP_NAME(currentNode.Text);
                    if (row != null)
                    {
                        row["GROUP_SORT"] = currentNode.Index;
                    }
                    currentNode = currentNode.PrevNode;
                } while (currentNode != null);
                
            }
		}
		#endregion

		#region cmDevice_Popup
		/// <summary>
		/// Only acts when the menu opened over a TreeView. It expects the selected node to be a
		/// camera node with a parent group, because it reads SelectedNode.Parent.
		/// </summary>
		private void cmDevice_Popup(object sender, System.EventArgs e)
		{
			if(cmDevice.SourceControl.GetType()!=typeof(TreeView)) return;
            // Takes the same lock object that other code in the form uses, so the selection is not
            // changed while the enabled states are computed.
            lock (syncMouseDownAndPopupMenu)
            {
                miMoveTopCam.Enabled = true;
                miMoveUpCam.Enabled = true;
                miMoveDownCam.Enabled = true;
                miMoveBottomCam.Enabled = true;
                miMoveToPrevGroup.Enabled = true;
                miMoveToNextGroup.Enabled = true;

                //頭尾換location disable
                if (this.tvChannels.SelectedNode.Index == 0)
                {
                    miMoveUpCam.Enabled = false;
                    miMoveTopCam.Enabled = false;
                }
                // Compares against the parent group's child count, so Down and Bottom are disabled
                // for the last camera in its own group.
                if (this.tvChannels.SelectedNode.Index == this.tvChannels.SelectedNode.Parent.Nodes.Count - 1)
                {
                    miMoveDownCam.Enabled = false;
                    miMoveBottomCam.Enabled = false;
                }

                //無上下群組時
                if (this.tvChannels.SelectedNode.Parent.PrevNode == null) miMoveToPrevGroup.Enabled = false;
                if (this.tvChannels.SelectedNode.Parent.NextNode == null) miMoveToNextGroup.Enabled = false;
            }
        }

		#endregion

		#region Group&Camera menu click

		#region miAddCamera_Click
		/// <summary>
		/// These four handlers only forward to the form's own camera operations, with no checks of
		/// their own.
		/// </summary>
		private void miAddCamera_Click(object sender, System.EventArgs e)
		{
			AddCamera();	
		}
		#endregion

		#region miEditCamera_Click
		private void miEditCamera_Click(object sender, System.EventArgs e)
		{
			EditCamera();	
		}
		#endregion

		#region miRemoveCamera_Click
		private void miRemoveCamera_Click(object sender, System.EventArgs e)
		{
			RemoveCamera();
		}
		#endregion

		#region miDeviceSetting_Click
		private void miDeviceSetting_Click(object sender, System.EventArgs e)
		{
			DeviceSetting();
		}
		#endregion

		#endregion

		#region move camera in groups

		/// <summary>
		/// Children A B C with C selected: removing C leaves A B, and inserting at index 0 gives C
		/// A B. The loop then writes C=0, A=1, B=2.
		/// </summary>
		private void miMoveTopCam_Click(object sender, System.EventArgs e)
		{
			DeviceNodeClass.DeviceNode tnSelectedNode = (DeviceNodeClass.DeviceNode)this.tvChannels.SelectedNode;
			TreeNode parentNode = tnSelectedNode.Parent;
			DeviceNodeClass.DeviceNode firstNode = (DeviceNodeClass.DeviceNode)parentNode.FirstNode;
			if(firstNode!=null)
			{
				int iIdxSelectedNode	= firstNode.Index;

				tnSelectedNode.Remove();	
				parentNode.Nodes.Insert(iIdxSelectedNode, tnSelectedNode);
				tvChannels.SelectedNode = tnSelectedNode;

				DeviceNodeClass.DeviceNode currentNode = tnSelectedNode;
				do
				{
					// The dataset row and the DeviceInfo returned by the device both receive the
					// new index. This happens only when a WORK_DEVICE row exists for the channel.
					DeviceInfo tmpDevInfo = currentNode.Device.GetDeviceInfo();
					dsSetting.WORK_DEVICERow row = ds.WORK_DEVICE.FindByCHANNEL_ID(tmpDevInfo.ChannelID);
					if (row != null)
					{
						row["CH_SORT"] = currentNode.Index;
						tmpDevInfo.ChannelSort = currentNode.Index;
					}
					currentNode = (DeviceNodeClass.DeviceNode)currentNode.NextNode;
				} while(currentNode!=null);

			}
		}

		/// <summary>
		/// Children A B C with C selected: prevNode B has index 1, and removing C leaves A B.
		/// Inserting at 1 gives A C B. Walking back from B writes B=2, C=1, A=0.
		/// </summary>
		private void miMoveUpCam_Click(object sender, System.EventArgs e)
		{
			DeviceNodeClass.DeviceNode tnSelectedNode = (DeviceNodeClass.DeviceNode)this.tvChannels.SelectedNode;
			TreeNode parentNode = tnSelectedNode.Parent;
			DeviceNodeClass.DeviceNode prevNode = (DeviceNodeClass.DeviceNode)tnSelectedNode.PrevNode;
			if(prevNode!=null)
			{

				int iIdxSelectedNode	= prevNode.Index;

				tnSelectedNode.Remove();	
				parentNode.Nodes.Insert(iIdxSelectedNode, tnSelectedNode);
				tvChannels.SelectedNode = tnSelectedNode;
				
                // Starting from prevNode and walking back through the moved node renumbers
                // everything from the swapped pair to the front.
                DeviceNodeClass.DeviceNode currentNode = prevNode;
				do
				{
					DeviceInfo tmpDevInfo = currentNode.Device.GetDeviceInfo();

					dsSetting.WORK_DEVICERow row = ds.WORK_DEVICE.FindByCHANNEL_ID(tmpDevInfo.ChannelID);
					if (row != null)
					{
						row["CH_SORT"] = currentNode.Index;
						tmpDevInfo.ChannelSort = currentNode.Index;
					}
					currentNode = (DeviceNodeClass.DeviceNode)currentNode.PrevNode;
				} while(currentNode!=null);

				
			}
		}

		/// <summary>
		/// The captured index is one past the selected node. Removal shifts nextNode into the
		/// selected node's slot, so inserting at the captured index places the selected node right
		/// after it.
		/// </summary>
		private void miMoveDownCam_Click(object sender, System.EventArgs e)
		{
			DeviceNodeClass.DeviceNode tnSelectedNode = (DeviceNodeClass.DeviceNode)this.tvChannels.SelectedNode;
			TreeNode parentNode = tnSelectedNode.Parent;
			DeviceNodeClass.DeviceNode nextNode = (DeviceNodeClass.DeviceNode)tnSelectedNode.NextNode;
			if(nextNode!=null)
			{

				int iIdxSelectedNode	= nextNode.Index;

				tnSelectedNode.Remove();	
				parentNode.Nodes.Insert(iIdxSelectedNode, tnSelectedNode);
				tvChannels.SelectedNode = tnSelectedNode;

				DeviceNodeClass.DeviceNode currentNode = nextNode;
				do
				{
					DeviceInfo tmpDevInfo = currentNode.Device.GetDeviceInfo();

					dsSetting.WORK_DEVICERow row = ds.WORK_DEVICE.FindByCHANNEL_ID(tmpDevInfo.ChannelID);
					if (row != null)
					{
						row["CH_SORT"] = currentNode.Index;
						tmpDevInfo.ChannelSort = currentNode.Index;
					}
					currentNode = (DeviceNodeClass.DeviceNode)currentNode.NextNode;
				} while(currentNode!=null);

				
			}
		}

		/// <summary>
		/// LastNode's index equals the child count after removal, so Insert appends the selected
		/// node at the end. Walking back from it renumbers every camera in the group.
		/// </summary>
		private void miMoveBottomCam_Click(object sender, System.EventArgs e)
		{
			DeviceNodeClass.DeviceNode tnSelectedNode = (DeviceNodeClass.DeviceNode)this.tvChannels.SelectedNode;
			TreeNode parentNode = tnSelectedNode.Parent;
			DeviceNodeClass.DeviceNode LastNode = (DeviceNodeClass.DeviceNode)parentNode.LastNode;
			if(LastNode!=null)
			{
				int iIdxSelectedNode	= LastNode.Index;

				tnSelectedNode.Remove();	
				parentNode.Nodes.Insert(iIdxSelectedNode, tnSelectedNode);
				tvChannels.SelectedNode = tnSelectedNode;

				DeviceNodeClass.DeviceNode currentNode = tnSelectedNode;
				do
				{
					DeviceInfo tmpDevInfo = currentNode.Device.GetDeviceInfo();

					dsSetting.WORK_DEVICERow row = ds.WORK_DEVICE.FindByCHANNEL_ID(tmpDevInfo.ChannelID);
					if (row != null)
					{
						row["CH_SORT"] = currentNode.Index;
						tmpDevInfo.ChannelSort = currentNode.Index;
					}
					currentNode = (DeviceNodeClass.DeviceNode)currentNode.PrevNode;
				} while(currentNode!=null);
				                
			}
		}
		#endregion
		
		#region move between group

		#region Prev group

		/// <summary>
		/// Moves the selected camera to the end of the previous group. The group it left is then
		/// renumbered, followed by the moved camera's own row.
		/// </summary>
		private void miMoveToPrevGroup_Click(object sender, System.EventArgs e)
		{
			DeviceNodeClass.DeviceNode tnSelectedNode = (DeviceNodeClass.DeviceNode)this.tvChannels.SelectedNode;
			// The following sibling is captured before Remove. After removal it is the first of
			// the cameras that each shift down one index in the old group.
			DeviceNodeClass.DeviceNode nextNode = (DeviceNodeClass.DeviceNode)tnSelectedNode.NextNode;
			TreeNode tnPrevParentNode = tnSelectedNode.Parent.PrevNode;
			if (tnPrevParentNode!=null)
			{
				tnSelectedNode.Remove();	
				// Nodes.Add appends, so the moved camera's index in the new group is that group's
				// last position.
				tnPrevParentNode.Nodes.Add(tnSelectedNode);
				tvChannels.SelectedNode = tnSelectedNode;
				
				//local (after remove)
				//rearrange node's sort
				if (nextNode!=null)
				{
					DeviceNodeClass.DeviceNode currentNode = nextNode;
					do
					{
						DeviceInfo tmpDevInfo = currentNode.Device.GetDeviceInfo();

						//db
						dsSetting.WORK_DEVICERow row = ds.WORK_DEVICE.FindByCHANNEL_ID(tmpDevInfo.ChannelID);
						if (row != null)
						{
							row["CH_SORT"] = currentNode.Index;
							tmpDevInfo.ChannelSort = currentNode.Index;
						}
						currentNode = (DeviceNodeClass.DeviceNode)currentNode.NextNode;
					} while(currentNode!=null);
				}

				//db ==> move selNode 
				DeviceInfo selDevInfo = tnSelectedNode.Device.GetDeviceInfo();
				dsSetting.WORK_DEVICERow tmp = ds.WORK_DEVICE.FindByCHANNEL_ID(selDevInfo.ChannelID);
				if (tmp != null)
				{
					// Both GROUP_NAME and CH_SORT are rewritten, keeping the row in step with the
					// node's new parent and position.
					tmp.GROUP_NAME = tnPrevParentNode.Text;					
					tmp.CH_SORT = tnSelectedNode.Index;
					
					//local
					selDevInfo.GroupName = tnPrevParentNode.Text;
					selDevInfo.ChannelSort = tnSelectedNode.Index;
				}
				
				// Refreshes the detail display using the selDvsNode field after the move.
				ShowDeviceInfo(selDvsNode); 
			}		
		}

		#endregion Prev group
		#region Next group

		/// <summary>
		/// Same steps as miMoveToPrevGroup_Click, with the following group as the target.
		/// </summary>
		private void miMoveToNextGroup_Click(object sender, System.EventArgs e)
		{
			DeviceNodeClass.DeviceNode tnSelectedNode = (DeviceNodeClass.DeviceNode)this.tvChannels.SelectedNode;
			DeviceNodeClass.DeviceNode nextNode = (DeviceNodeClass.DeviceNode)tnSelectedNode.NextNode;
			TreeNode tnNextParentNode = tnSelectedNode.Parent.NextNode;
			if (tnNextParentNode!=null)
			{
				tnSelectedNode.Remove();	
				tnNextParentNode.Nodes.Add(tnSelectedNode);
				tvChannels.SelectedNode = tnSelectedNode;
				
				//local (after remove)
				//rearrange node's sort
				if (nextNode != null)
				{
					DeviceNodeClass.DeviceNode currentNode = nextNode;
					do
					{
						DeviceInfo tmpDevInfo = currentNode.Device.GetDeviceInfo();

						//db
						dsSetting.WORK_DEVICERow row = ds.WORK_DEVICE.FindByCHANNEL_ID(tmpDevInfo.ChannelID);
						if (row != null)
						{
							row["CH_SORT"] = currentNode.Index;
							tmpDevInfo.ChannelSort = currentNode.Index;
						}
						currentNode = (DeviceNodeClass.DeviceNode)currentNode.NextNode;
					} while (currentNode != null);
				}

				//db ==> move selNode 
				DeviceInfo selDevInfo = tnSelectedNode.Device.GetDeviceInfo();
				dsSetting.WORK_DEVICERow tmp = ds.WORK_DEVICE.FindByCHANNEL_ID(selDevInfo.ChannelID);
				if (tmp != null)
				{
					tmp.GROUP_NAME = tnNextParentNode.Text;					
					tmp.CH_SORT = tnSelectedNode.Index;

					//local
					selDevInfo.GroupName = tnNextParentNode.Text;
					selDevInfo.ChannelSort = tnSelectedNode.Index;
				}
				
				ShowDeviceInfo(selDvsNode); 
			}
		}
		#endregion Next group
		#endregion  move between group
        
		#region Display mode

		/// <summary>
		/// Each display handler shows the wait cursor, ticks its own item, rebuilds the node texts
		/// for its mode number (1 to 6), then restores the cursor.
		/// </summary>
		private void miDisplay1_Click(object sender, System.EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
            DisplayModeChecked(miDisplay1);
			SetDisplayModeUI(1);//tvChannels
			Cursor = Cursors.Default;
		}

		private void miDisplay2_Click(object sender, System.EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			DisplayModeChecked(miDisplay2);
			SetDisplayModeUI(2);//tvChannels
			Cursor = Cursors.Default;
		}

		private void miDisplay3_Click(object sender, System.EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			DisplayModeChecked(miDisplay3);
			SetDisplayModeUI(3);//tvChannels
			Cursor = Cursors.Default;
		}

		private void miDisplay4_Click(object sender, System.EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			DisplayModeChecked(miDisplay4);
			SetDisplayModeUI(4);//tvChannels
			Cursor = Cursors.Default;
		}

		private void miDisplay5_Click(object sender, System.EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			DisplayModeChecked(miDisplay5);
			SetDisplayModeUI(5);//tvChannels
			Cursor = Cursors.Default;
		}

		private void miDisplay6_Click(object sender, System.EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			DisplayModeChecked(miDisplay6);
			SetDisplayModeUI(6);//tvChannels
			Cursor = Cursors.Default;
		}

		/// <summary>
		/// 畫出顯示旁 V 的 UI
		/// </summary>
		/// <param name="mi"></param>
		private void DisplayModeChecked(MenuItem mi)
		{
			// Radio-style check marks: only the item equal to mi stays checked. If mi is not one
			// of miDisplayMode's items, every item ends up unchecked.
			for (int j=0; j<=this.miDisplayMode.MenuItems.Count-1; j++)
			{
				if (this.miDisplayMode.MenuItems[j] == mi)
				{
					this.miDisplayMode.MenuItems[j].Checked = true;
				}
				else
				{
					this.miDisplayMode.MenuItems[j].Checked = false;
				}
			}
		}

		/// <summary>
		/// treeview 顯示不同模式
		/// </summary>
		private void SetDisplayModeUI(int Mode)
		{
            // Visits each group and each camera beneath it, so the texts of group nodes themselves
            // are never changed.
            for (int i = 0; i <= tvChannels.Nodes.Count - 1; i++)
            {
                TreeNode currentNode = tvChannels.Nodes[i];

                for (int j = 0; j <= currentNode.Nodes.Count - 1; j++)
                {
                    
				    // Every child of a group is cast to DeviceNode. Any other kind of child node
				    // makes the cast throw.
				    DeviceInfo tmpInfo = ((DeviceNodeClass.DeviceNode)currentNode.Nodes[j]).Device.GetDeviceInfo();
				    // A mode outside 1 to 6 matches no case, so every camera node's text becomes
				    // this empty string.
				    string strNodeString="";
				    switch (Mode)
				    {
					    case 1:
						    strNodeString=tmpInfo.DeviceTitle;
                            // The status label is set once per camera with the same value. If the
                            // tree has no cameras, the label is not updated.
                            tsslblOperation.Text = ISResource.staWord_D1;
						    break;
					    case 2:
						    strNodeString=tmpInfo.IpAddress;
                            tsslblOperation.Text = ISResource.staWord_D2;
						    break;
					    case 3:
						    strNodeString=tmpInfo.DeviceTitle+" - "+tmpInfo.IpAddress;
                            tsslblOperation.Text = ISResource.staWord_D3;
						    break;
					    case 4:
						    strNodeString=tmpInfo.IpAddress+" - "+tmpInfo.DeviceTitle;
                            tsslblOperation.Text = ISResource.staWord_D4;
						    break;
					    case 5:
						    strNodeString=tmpInfo.IpAddress + " : " + tmpInfo.Port.ToString();
                            tsslblOperation.Text = ISResource.staWord_D5;
						    break;
					    case 6:
						    // Mode 6 writes the port with no spaces around the colon, unlike mode
						    // 5, and adds the connect mode.
						    strNodeString=tmpInfo.IpAddress + ":" + tmpInfo.Port.ToString() + " - " + tmpInfo.Connect_Mode;
                            tsslblOperation.Text = ISResource.staWord_D6;
						    break;
				    }

				    ((DeviceNodeClass.DeviceNode)currentNode.Nodes[j]).Text = strNodeString;
                }
            }
			// The mode is saved even when no node was updated.
			StaticData.SaveDisplayMode(Mode);
		}

		#endregion

        #region set live check

        /// <summary>
        /// StopTimer runs first, so any existing monitor is disconnected before a new one replaces
        /// pm. The timer is enabled only after Connect.
        /// </summary>
        private void StartTimer()
        {
            StopTimer();
            pm = new Utils.PerfMonitor();
            pm.Connect();
            tmrPer.Enabled = true;
        }

        /// <summary>
        /// The timer is disabled before pm is released and the labels are cleared. tsslblDateTime
        /// keeps its last value.
        /// </summary>
        private void StopTimer()
        {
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

        /// <summary>
        /// CheckUI runs through the delegate's BeginInvoke on a pool thread. The UI thread then
        /// blocks on autoCEvent until CheckUICallback signals it, so the labels below read fields
        /// that CheckUI has already written.
        /// </summary>
        private void tmrPer_Tick(object sender, EventArgs e)
        {
            System.Windows.Forms.MethodInvoker del = new System.Windows.Forms.MethodInvoker(CheckUI);
            IAsyncResult ar = del.BeginInvoke(new AsyncCallback (CheckUICallback) , del);
            autoCEvent.WaitOne();

            tsslblCpu.Text = strCpu;
            tsslblRam.Text = strRam;
            tsslblDisk.Text = strDisk;
            tsslblFPS.Text = strFPS;
            tsslblFlowRate.Text = strbps;
            tsslblDateTime.Text = DateTime.Now.ToString(StaticData.TimeFormatString);
            if (selDvsNode != null)
            {
                //上限流量
                SetHdUsedUI(Convert.ToInt16(lblUseQuota.Text));
            }
        }

        /// <summary>
        /// EndInvoke completes the asynchronous call. Set then releases the tick handler waiting on
        /// autoCEvent.
        /// </summary>
        private void CheckUICallback(IAsyncResult asyncResult)
        {
            System.Windows.Forms.MethodInvoker del = (System.Windows.Forms.MethodInvoker)asyncResult.AsyncState;
            del.EndInvoke(asyncResult);
            autoCEvent.Set();
        }

        private void CheckUI()
        {
            bool bDisplay = StaticData.INISettings.DisplayLivePerformance;
            try
            { 
                // An en-US culture is used so the readings parse with a dot as the decimal
                // separator, whatever the machine's culture.
                System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en-US");

                // These locals share names with the form's fields. Results reach the fields only
                // through the this. assignments further down.
                string strCpu = pm.GetCPU();
                string strRam = pm.GetMem();
                string strDisk = "";
                if (bDisplay)
                {
                    // The disk reading uses the first character of RecordPath as the drive. An
                    // empty path throws here, and the outer catch then drops the whole tick's
                    // update.
                    strDisk = pm.GetDiskWrite(StaticData.RecordPath.ToCharArray(0, 1)[0]);
                }

                double dCpu = 0;
                // With no memory reading, the value defaults to 999, which keeps it above the
                // low-memory threshold of 10 in CheckPerfAlerts.
                double dMem = 999;
                double dDisk = 0;
                if (strCpu != "") dCpu = double.Parse(strCpu, ci.NumberFormat);
                if (strRam != "") dMem = double.Parse(strRam, ci.NumberFormat);
                if (strDisk != "") dDisk = double.Parse(strDisk, ci.NumberFormat);

                maType = CheckPerfAlerts(dCpu, dMem);
                if (maType == PerfAlertType.TooHeight)
                {
                    // Speed moves by one step per tick and is held between 1 and 9.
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
                        DeviceNodeClass.DeviceNode node = (DeviceNodeClass.DeviceNode)currentNode.Nodes[j];
                        // Only playing devices are counted. Their FPS and bps are summed only when
                        // the live display is enabled, but each of them always gets the new speed.
                        if (node.GetDeviceOperation() == DeviceNodeClass.DeviceNode.DeviceOperation.Play)
                        {
                            if (bDisplay)
                            {
                                fpsTotal += node.GetFPS();
                                bpsTotal += node.Get_bps();
                            }
                            node.PlayerSpeed = mDvsPlaySpeed;
                        }
                    }
                }

                //add device and edit device form take player's speed to display
                if (addDeviceForm != null) addDeviceForm.PreViewMonitorSpeed = mDvsPlaySpeed;                

                if (settingForm != null)
                {
                    // When settingForm exists, the speed is pushed into a static field of another
                    // class rather than into the form object.
                    LanCamSetting.Controller.CtrlVideoStreamBox.globalPlayerSpeed = mDvsPlaySpeed;
                }
                // When the live display is off, the string fields keep their previous values, so
                // the labels keep showing the last readings.
                if (bDisplay)
                {
                    try
                    {
                        this.strCpu = dCpu.ToString() + "%";
                        this.strRam = dMem.ToString() + " MB";
                        this.strDisk = dDisk.ToString() + " MB/sec";
                        this.strFPS = fpsTotal.ToString() + " fps";
                        this.strbps = ConvertFunction.Convert_bps_FormatString(bpsTotal);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns TooHeight when CPU has read above HighestCPU, or available memory below 10, on
        /// at least two calls. It returns TooLow when CPU has read below LowestCPU on two calls.
        /// High wins when both apply.
        /// </summary>
        private PerfAlertType CheckPerfAlerts(double nowCpu, double nowAvMem)
        {
            // A HighestCPU of 100 switches alerts off, and the counters are left untouched.
            if (StaticData.HighestCPU == 100) return PerfAlertType.None;
                
            bool isHigh = false;
            bool isLow = false;
        
            // The counters are cleared only by a CPU reading inside the band. A reading on the
            // opposite side does not reset them. Example with a band of 20 to 80: readings of 85,
            // 15 and 90 still bring the high count to 2.
            if (nowCpu > StaticData.HighestCPU)
            {
                mCpuAlertHighCount++;
                if (mCpuAlertHighCount >= 2)
                {
                    isHigh = true;
                }
            }
            else if (nowCpu < StaticData.LowestCPU)
            {
                mCpuAlertLowCount++;
                if (mCpuAlertLowCount >= 2)
                {
                    isLow = true;
                }
            }
            else
            {
                mCpuAlertHighCount = 0;
                mCpuAlertLowCount = 0;
            }
        
            // Example: memory readings of 5 and then 8 raise mMemAlertHighCount to 2. The second
            // call then returns TooHeight whatever the CPU reads.
            if (nowAvMem < 10)
            {
                mMemAlertHighCount++;
                if (mMemAlertHighCount >= 2)
                {
                    isHigh = true;
                }
            }
            else
            {
                mMemAlertHighCount=0;
            }
        
            if (isHigh == true) return PerfAlertType.TooHeight;
            if (isLow == true) return PerfAlertType.TooLow;
                
            return PerfAlertType.None;
        }
        #endregion
    }
}
