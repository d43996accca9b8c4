/*
 * Keeps one shared, process-wide pool of camera connections keyed by channel ID, and runs each
 * connection's life cycle. A LocalDevice first checks the device asynchronously through
 * PreCheckDevice. The check result then picks an MJPEG or MPEG4 stream URI, and a LancamStream is
 * opened on it. Each received packet updates the sensor and motion alarm flags and is copied into
 * every registered DeviceDataContainer, under that collection's SyncRoot. A failed check or stream
 * sets ConnectFailed and arms a one-shot 5-second timer, which calls Connect again unless
 * Disconnect or Dispose has run. Some LAN MJPEG connections also start a background thread that
 * polls audio twice a second.
 */
using System;
using System.Collections;
using System.Threading;
using System.IO;
using IPSurveillance;
using IPSurveillance.Utils;
using RenroRen;
using System.Collections.Generic;



namespace IPSurveillance.Devices
{
	// 本地镜像连接的设备池
	public class DevicesProxy
	{
		/// <summary>
		/// Returns the same static collection to every caller, so all parts of the program share
		/// one set of live devices.
		/// </summary>
		public static DevicesCollection LiveDevices
		{
			get{ return mLocalDevices; }
		}

		/// <summary>
		/// Created once when the type is first used and never replaced.
		/// </summary>
		private static DevicesCollection mLocalDevices = new DevicesCollection();



        // 实现Key为Union ID（频道ID）、Value为LocalDevice对象的集合
	public class DevicesCollection : IEnumerable
    {
        /// <summary>
        /// Guards check-then-act sequences in Add, Remove and Clear. Hashtable.Synchronized makes
        /// only single calls atomic, so ContainsKey followed by Add still needs this lock.
        /// </summary>
        public readonly Object SyncRoot;
        //synchronized自动实现的同步版
        private Hashtable htDevices = Hashtable.Synchronized(new Hashtable());

        //构造
        public DevicesCollection()
        {
            // Each collection gets its own lock object.
            SyncRoot = new Object();
        }

        //标准indexed property
        public LocalDevice this[int channelID]
        {
            // Gives null both for a missing channel ID and for a value that is not a LocalDevice.
            get { return htDevices[channelID] as LocalDevice; }
        }

        // 添加
        // @ channelID，UnionID 作为key
        // @ newLocalDevice，设备对象作为 value
        public bool Add(int channelID, LocalDevice newDevice)
        {
            // The lock makes the duplicate check and the insert one step. If two threads add the
            // same channelID, one gets true and the other gets false.
            lock (SyncRoot)
            {
                // A null device is rejected before anything changes, so no null value is ever
                // stored. Clear relies on this when it casts and calls each value.
                if (newDevice == null)
                {
                    throw new ArgumentNullException("newDevice", "Add a Device Failed!");
                }

                // A duplicate ID leaves the existing device in place and does not replace it.
                if (htDevices.ContainsKey(channelID))
                {
                    return false;
                }

                htDevices.Add(channelID, newDevice);
            }
            return true;
        }


        // 移除
        // @ channelID，UnionID 作为 key
        public void Remove(int channelID)
        {
            lock (SyncRoot)
            {
                // An unknown channelID yields null here, and the Remove below does nothing, so
                // removing a missing key is a no-op.
                LocalDevice tempDevice = htDevices[channelID] as LocalDevice;

                if (tempDevice != null)
                {
                    // Disconnect runs before Dispose so the stream, audio thread and reconnect
                    // timer are stopped. Dispose then makes any reconnect already under way return
                    // early.
                    tempDevice.Disconnect();
                    tempDevice.Dispose();
                }

                htDevices.Remove(channelID);
            }
        }


        // 清空
        public void Clear()
        {
            lock (SyncRoot)
            {
                // Every device is disconnected and disposed inside the lock before the table is
                // emptied, so no other thread can add to the table during the sweep.
                IDictionaryEnumerator _Enumerator = htDevices.GetEnumerator();

                while (_Enumerator.MoveNext())
                {
                    LocalDevice tempDevice = (LocalDevice)_Enumerator.Value;

                    tempDevice.Disconnect();
                    tempDevice.Dispose();
                }

                htDevices.Clear();
            }
        }


        // 关键字 channelID，UnionID
        // @ channelID，UnionID 作为key
        public bool ContainsKey(int channelID)
        {
            // Takes no SyncRoot, so the answer can be stale by the time the caller acts. The
            // return value of Add is the atomic way to insert only if absent.
            return htDevices.ContainsKey(channelID);
        }


        // 包含设备对象 dbs
        // @ dvs，设备对象作为 value
        public bool ContainsDevice(LocalDevice dvs)
        {
            // Hashtable.ContainsValue scans every value and compares with Equals.
            return htDevices.ContainsValue(dvs);
        }


        // 设备对象集合，不包含ID
        public ICollection Values
        {
            // Returns the table's live value collection, not a copy. A caller that enumerates it
            // can hold SyncRoot to keep Add, Remove and Clear out meanwhile.
            get { return htDevices.Values; }
        }


        // 集合所含元素个数
        public int Count
        {
            get { return htDevices.Count; }
        }


        // IEnumerator
        public IEnumerator GetEnumerator()
        {
            // Enumerates values only, so foreach over the collection yields LocalDevice objects,
            // not key/value pairs.
            return (IEnumerator)htDevices.Values.GetEnumerator();
        }
    }
        #region LocalDevice class


    // 设备连接实例
	public class LocalDevice : IDisposable
	{
		#region data

		private const int VOL_LENGTH=20;
		/// <summary>
		/// Supplies the address, port, admin account, channel ID, connect mode and specified
		/// channel used by every request.
		/// </summary>
		private DeviceInfo				di;
		/// <summary>
		/// Changed only through SetConnectStatus, apart from the constructor, so every change
		/// raises onConnectStatusChanged.
		/// </summary>
		private ConnectStatus			m_ConnStatus;
		/// <summary>
		/// Replaced by EndCheckDevice after each check and reset by InitParams on stream failure.
		/// ConnectStream reads it to choose the URI.
		/// </summary>
		private CheckDeviceResult		checkResult;     				
		/// <summary>
		/// Written on the stream callback thread and read by the getters on other threads, which is
		/// why it is volatile.
		/// </summary>
		private volatile bool			bSensorAlarmFlag;				// sensor alarm flag
		private volatile bool			bMotionAlarmFlag;				// motion alarm flag		
		/// <summary>
		/// Timestamp of the latest image. It is stamped on video data and also on audio data from
		/// the stream.
		/// </summary>
		private DateTime mtLastImage;					// 用于显示录像时间的, 上次图像产生时间 -->兼容MJPEG，MPEG4 used

		/// <summary>
		/// Set while a device check is pending and cleared in its callback, so Disconnect cancels
		/// only a check still under way.
		/// </summary>
		private PreCheckDevice			checkDvs;			// 对设备进行提前检测
		private PreCheckDevice			checkAudio;			// 对设备进行Audio检测
		private PreCheckDevice			getMac;				// 取得MAC Address	
		/// <summary>
		/// Containers fed by the stream callback and the audio thread. Both iterate it under its
		/// SyncRoot.
		/// </summary>
		private DataContainerCollection	dataCollection;

		/// <summary>
		/// Stays null until the first GOP header frame arrives, and is refreshed on each later
		/// header.
		/// </summary>
		private byte[]					VolFrameBuffer;

		private bool					bDisposed;

		//for jpeg/mpeg4 connection
		private LancamStream			ls;	

		//ConnectionTimer
		private System.Threading.Timer	tmrReconnect;

		//receive JPeg Audio
		private Thread	tRsvJpegAudio;				//创建线程接收 jpeg audio
		//stop receive JPeg Audio flag
		private ManualResetEvent stopRsvJpegAudio = null; 
		/// <summary>
		/// Recreated for every new audio thread, as the comment in StartRsvJpegAudio requires.
		/// </summary>
		private SendCamCmd sccRsvJpegAudio;	

		#endregion // data

		#region ctor

		/// <summary>
		/// Opens no connection and starts with status None. Call Connect to begin.
		/// </summary>
		public LocalDevice( DeviceInfo deviceInfo )
		{
			//当前设备信息
			di=deviceInfo;	
			m_ConnStatus = ConnectStatus.None;		
			bSensorAlarmFlag = false;
			bMotionAlarmFlag = false;
			

			dataCollection = new DataContainerCollection();

			VolFrameBuffer = null;

			// Starts with a result for this channel, so GetCheckResult never returns null before
			// the first check.
			checkResult = new CheckDeviceResult( di.ChannelID );
		}

		public DeviceInfo GetDeviceInfo()
		{
			return di;
		}
		//修改得到当前SensorAlarm的判断
		public bool GetNowSensorAlarm
		{
			get { return bSensorAlarmFlag; }
		}

		public bool GetNowMotionAlarm
		{
			get { return bMotionAlarmFlag; }
		}


		#endregion // ctor



		#region Event onConnectStatusChanged

		public event ConnectStatusChangedCallBack onConnectStatusChanged;		// 网络连接状态改变事件 

		/// <summary>
		/// Handlers run on whichever thread changed the status: the caller of Connect, a
		/// thread-pool thread or the stream's callback thread.
		/// </summary>
		private void OnConnectStatusChanged(ConnectStatus oldStatus, ConnectStatus newStatus)
		{
			if(onConnectStatusChanged != null)
			{
				ConnectStatusEventArgs e = new ConnectStatusEventArgs(di.ChannelID, oldStatus, newStatus);
				onConnectStatusChanged(this, e);
			}
		}

		// 添加遵守C#代码规范的网络连接状态改变事件
		public void AddOnConnectStatusChanged(ConnectStatusChangedCallBack handler)
		{
			// Both branches leave the handler added to the invocation list; assigning to a null
			// event and += are equivalent here.
			if(onConnectStatusChanged == null )
			{
				onConnectStatusChanged = handler;
			}
			else
			{
				onConnectStatusChanged += handler;
			}
		}

		// 取消遵守C#代码规范的网络连接状态改变事件
		public void RemoveOnConnectStatusChanged(ConnectStatusChangedCallBack handler)
		{
			onConnectStatusChanged -= handler;
		}

		// 网络连接状态改变事件
		public ConnectStatus GetConnectStatus()
		{
			return m_ConnStatus;
		}
		
		// 网路连接状态改变函数
		private void SetConnectStatus( ConnectStatus newStatus )
		{
			// Repeated values are dropped. ls_ReceiveData sets Connected on every packet, but only
			// the first packet after Connecting raises the event.
			if( newStatus == m_ConnStatus )
			{
				return;
			}

			// The field is stored before the event is raised, so handlers that call
			// GetConnectStatus see the new value.
			ConnectStatus oldStatus = m_ConnStatus;
			m_ConnStatus = newStatus;

			// trigger event
			OnConnectStatusChanged( oldStatus, newStatus );
		}

		#endregion // Event onConnectStatusChanged


		#region Event onDeviceCheckFinished

		// 提前检测设备完毕事件
		public event DeviceCheckFinishedCallBack onDeviceCheckFinished;
		
		/// <summary>
		/// Raised from the asynchronous check callback, before the stream connection is started.
		/// </summary>
		private void OnDeviceCheckFinished( CheckDeviceResult result )
		{
			if(onDeviceCheckFinished!= null)
			{
				CheckResultEventArgs e = new CheckResultEventArgs( di.ChannelID, result );
				onDeviceCheckFinished(this, e);
			}
		}

		// 添加遵守C#代码规范的设备提前检测完毕事件
		public void AddOnDeviceCheckFinished(DeviceCheckFinishedCallBack handler)
		{
			if(onDeviceCheckFinished == null )
			{
				onDeviceCheckFinished = handler;
			}
			else
			{
				onDeviceCheckFinished += handler;
			}
		}

		// 取消遵守C#代码规范设备提前检测完毕事件
		public void RemoveOnDeviceCheckFinished(DeviceCheckFinishedCallBack handler)
		{
			onDeviceCheckFinished -= handler;
		}

		// 取得设备检测结果
		public CheckDeviceResult GetCheckResult()
		{
			// The returned object can change after each check, because EndCheckDevice assigns a
			// new result.
			return checkResult;
		}

		#endregion // Event onDeviceCheckFinished


		#region Event onAlarmChanged

		// Sensor&Motion 报警状态改变事件
		public event AlarmChangedCallBack onAlarmChanged;
		
		/// <summary>
		/// Called only when at least one flag differs from its previous value. It passes both old
		/// and new values and the time of the frame that caused the change.
		/// </summary>
		private void OnAlarmChanged( bool oldSensorAlarm, bool oldMotionAlarm, 
			                         bool isSensor, bool isMotion, DateTime eventImageTime )
		{
			if(onAlarmChanged!= null)
			{
				AlarmInfoEventArgs e = new AlarmInfoEventArgs( di.ChannelID, oldSensorAlarm, oldMotionAlarm, 
					                      isSensor, isMotion, eventImageTime );
				onAlarmChanged(this, e);
			}
		}

		// 添加遵守C#代码规范的报警状态改变事件
		public void AddOnAlarmChanged(AlarmChangedCallBack handler)
		{
			if(onAlarmChanged == null )
			{
				onAlarmChanged = handler;
			}
			else
			{
				onAlarmChanged += handler;
			}
		}

		// 取消遵守C#代码规范报警状态改变事件
		public void RemoveOnAlarmChanged(AlarmChangedCallBack handler)
		{
			onAlarmChanged -= handler;
		}


		#endregion // Event onAlarmChanged


		#region Device Mirror Operation


		#region Container

		// 创建一个DataContainer,如果创建成功返回，则在本地设备对象创建一个缓存池
		public DeviceDataContainer CreateDeviceDataContainer( DeviceDataContainer.AcceptDataType acceptDataType )	// 创建一个DeviceDataContainer
		{
			// Takes the lowest free ID from 0 to VOL_LENGTH. For example, if 0 and 1 are in use,
			// the new container gets 2. If all 21 are in use, containerID stays -1.
			int containerID = -1;
			for(int cc=0;cc<=VOL_LENGTH;cc++)
			{
				if( !dataCollection.ContainsKey(cc) )
				{
					containerID = cc;
					break;
				}
			}

			DeviceDataContainer ddc = new DeviceDataContainer(containerID, acceptDataType);
			// Once added, the container receives data from ls_ReceiveData and the audio thread on
			// their next pass.
			dataCollection.Add( containerID, ddc );

			return ddc;
		}

		// 释放一个连接到当前设备对象上的Container,之后设置Container Reference为null
		public void ReleaseDeviceDataContainer(ref DeviceDataContainer ddc)
		{
			// The container is removed before its buffer is cleared, so callbacks stop adding data
			// to it. The ref parameter sets the caller's variable to null.
			int cid = ddc.GetID();
			dataCollection.Remove(cid);
			ddc.ClearBuffer();
			ddc = null;
		}

		#endregion // Container
		




		#region Access Device Mirror

		//
		// 准备连接相应设备，先进行相应检测
		//
		public void Connect()
		{
			// A disposed device ignores Connect, which also stops the reconnect timer from
			// reviving it.
			if( IsDisposed )
			{
				return;
			}

			SetConnectStatus( ConnectStatus.Connecting );
			// Returns at once; the check and the stream connection finish on other threads through
			// callbacks.
			AsynCheckDevice();
		}


		//
		// 断开连接
		//
		public void Disconnect()
		{
			// After ConnectFailed the failure path has already dropped ls and stopped the audio
			// thread. For that status only the pending reconnect timer and the status are reset.
			if(ConnectStatus.None == m_ConnStatus)
			{
				// None means nothing is running, so there is nothing to stop and no event is
				// raised.
				return;
			}

			if(tmrReconnect != null)
			{
				// Disposing the timer stops a reconnect that has not fired yet. A callback that
				// already started sees status None and returns.
				tmrReconnect.Dispose();
				tmrReconnect = null;
			}

			if(ConnectStatus.ConnectFailed != m_ConnStatus)
			{
				if(checkDvs != null)
				{
					// Cancels a device check that is still pending, so it does not go on to open a
					// stream.
					checkDvs.CancelCheckDevice();
				}
				
				if (JA_Running) 
				{
					// Signals the audio thread and blocks until it exits.
					StopRsvJpegAudio();
				}

				if(ls != null)
				{
					ls.Disconnect();
				}
			}

			// Status is set to None last, after the stop steps.
			SetConnectStatus( ConnectStatus.None );
		}



		//
		// 检测设备与Audio
		//
		private void AsynCheckDevice()
		{
			// Each check gets its own command object with the admin credentials and the shared web
			// proxy.
			SendCamCmd scc = new SendCamCmd(di.IpAddress, di.Port, StaticData.GetWebProxyObject(), di.AdminAccount,
				                                di.AdminPassword );


			AsyncCallback checkDeviceCallback = new AsyncCallback(CheckDeviceCallBack);

			checkDvs = new PreCheckDevice();
			// checkDvs is passed as the state object. The callback gets it back through
			// AsyncDeviceState.originalState.
			checkDvs.BeginCheckDevice(di.ChannelID, scc, checkDeviceCallback, checkDvs);
		}


		//检测设备 结束
		private void CheckDeviceCallBack(IAsyncResult ar)
		{
			// Here AsyncState is the AsyncDeviceState wrapper, unlike the audio and MAC callbacks,
			// where it is the PreCheckDevice itself.
			PreCheckDevice.AsyncDeviceState ads = (PreCheckDevice.AsyncDeviceState) ar.AsyncState;
			PreCheckDevice pcd = (PreCheckDevice) ads.originalState;
			// Replaces checkResult with the new outcome before anyone is notified.
			pcd.EndCheckDevice( out checkResult, ar);
			
			// event trigger
			OnDeviceCheckFinished( checkResult );
			//Method
			MethodInvoker mi = new MethodInvoker(ConnectStream);
			// ConnectStream runs through an asynchronous delegate call, so this callback returns
			// without waiting for the stream setup.
			mi.BeginInvoke(null, null);
			//Destroy
			checkDvs = null;
		}


		//Stream开始连接
		private void ConnectStream()
		{
			// 检测设备和音频功能 完成 OK

			if( checkResult.bAuthority && checkResult.supImageFormat != CamImageSupportFormat.NONE )
			{
				// Only an authorized device with a supported image format gets a stream. Otherwise
				// the else branch marks ConnectFailed and retries in 5 seconds.
				SetConnectStatus( ConnectStatus.Connecting );
				Uri uri=null;

				if( checkResult.supImageFormat == CamImageSupportFormat.JPEG )
				{
					if( di.Connect_Mode == DeviceInfo.ConnectMode.LAN )
					{
						// m1025或7301都可以采用集中模式中的视频为集中模式，音频为普通模式实现
						if( checkResult.deviceType == DeviceType.MPEG4_IPCAM || 
							checkResult.deviceType == DeviceType.MPEG4_IPCAM_W ||
							checkResult.deviceType == DeviceType.MPEG4_WL_IPCAM ||
                            checkResult.deviceType == DeviceType.MPEG4_IPCAM_HQ ||
                            checkResult.deviceType == DeviceType.VS_1CH ||
                            checkResult.deviceType == DeviceType.VS_2111 ||
                            checkResult.deviceType == DeviceType.VS_2112 )
						{
							// In LAN mode, the listed MPEG4-class device types get the stream
							// built by GetSMJPEGStreamCmd, with its flag set to true.
							uri = CommonUri.GetSMJPEGStreamCmd(di.IpAddress, di.Port, true);
						}
                        // VS_1000系列  
                        else if ( IPSurveillance.Utils.CheckFunction.Is4CHVideoChannel( checkResult.deviceType ) )
                        {
                            // 4-channel video devices stream the channel chosen in
                            // di.SpecifyChannel.
                            uri = CommonUri.GetSpecifyChMjpegStreamCmd(di.IpAddress, di.Port, di.SpecifyChannel, true);
                        }
						else
						{
							uri = CommonUri.GetMjpegStreamCmd(di.IpAddress, di.Port);
							// 第一次连接时，开启MJPEG的声音活动线程
							StartRsvJpegAudio();
						}
					}
					else
					{
                        // VS_1000系列
                        if ( IPSurveillance.Utils.CheckFunction.Is4CHVideoChannel( checkResult.deviceType ) )
                        {
                            uri = CommonUri.GetSpecifyChMjpegStreamCmd(di.IpAddress, di.Port, di.SpecifyChannel, false);
                        }
						else
						{
							// Outside LAN mode no audio thread is started for MJPEG.
							uri = CommonUri.GetMjpegStreamCmd(di.IpAddress, di.Port);
						}
					}
				}
				else if(checkResult.supImageFormat == CamImageSupportFormat.MPEG4)

				{
					if( di.Connect_Mode == DeviceInfo.ConnectMode.LAN )
					{
						// LAN mode uses the stream built by GetMpeg4StreamCmd; other modes use the
						// one built by GetMpeg4IFrameStreamCmd.
						uri = CommonUri.GetMpeg4StreamCmd(di.IpAddress, di.Port, true);
					}
					else
					{
						uri = CommonUri.GetMpeg4IFrameStreamCmd(di.IpAddress, di.Port, false);
					}
				}
				

				// A new LancamStream is made for each attempt. The failure path drops the old one.
				ls = new LancamStream(uri, StaticData.GetWebProxyObject(), di.AdminAccount, di.AdminPassword);

				// Handlers are attached before Connect, so the first packet or failure is not
				// missed.
				ls.ReceiveData += new LancamStream.ReceiveDataCallBack(ls_ReceiveData);
				ls.ConnectFailure += new LancamStream.ConnectFailureCallBack(ls_ConnectFailure);
				ls.Connect();
			}
			else
			{
				SetConnectStatus( ConnectStatus.ConnectFailed );
				//以下代码作为 5秒自动重连时由回调函数引发主动连接
				StartReconnectTimer();
			}
		}

		// 数据接收回调
		private void ls_ReceiveData(object sender, LancamStream.ReceiveEventArgs e)
		{
			// Any received packet counts as proof of connection. SetConnectStatus raises the event
			// only on the first one.
			SetConnectStatus( ConnectStatus.Connected );

			NetData nd = e.GetNetData();
			StreamContentType sct = nd.GetContentType();

			// MPEG4
			if ( sct == StreamContentType.MPEG4 )
			{
				MPEG4NetData md = (MPEG4NetData)nd;

				MPEG4FrameType ft = md.GetFrameType(); 
				mtLastImage = md.GetImageDateTime();

				bool oldSensorAlarmStatus = bSensorAlarmFlag;
				bool oldMotionAlarmStatus = bMotionAlarmFlag;

				bool bNowSensorAlarm = md.IsSensorAlarm;
				bool bNowMotionAlarm = md.IsMotionAlarm;
				bool bIsAlarmDruation = md.IsAlarmDuration;
				bool bConfirmSensorAlarmDuration = md.ConfirmSensorAlarmDuration;
				bool bConfirmMotionAlarmDuration = md.ConfirmMotionAlarmDuration;


				// The sensor flag latches. For example: frame 1 has IsSensorAlarm set, so the flag
				// becomes true. Frame 2 has no alarm but IsAlarmDuration set, so it stays true.
				// Frame 3 has IsAlarmDuration cleared, so it becomes false.
				if( !oldSensorAlarmStatus )
				{
					if( bConfirmSensorAlarmDuration||bNowSensorAlarm )
					{
						bSensorAlarmFlag = true;
					}
				}
				else
				{
					if( !bIsAlarmDruation )
					{
						bSensorAlarmFlag = false;
					}
				}

				

				// The motion flag does not latch; it follows each frame's
				// ConfirmMotionAlarmDuration.
				bMotionAlarmFlag = bConfirmMotionAlarmDuration;
				

				// trigger
				if( bSensorAlarmFlag != oldSensorAlarmStatus || bMotionAlarmFlag != oldMotionAlarmStatus )
				{
					OnAlarmChanged( oldSensorAlarmStatus, oldMotionAlarmStatus, 
						            bSensorAlarmFlag, bMotionAlarmFlag, mtLastImage );
				}
				
				if(ft == MPEG4FrameType.GOP_Header )
				{
					VolFrameBuffer = new byte[VOL_LENGTH];			// VOL_LENGTH = 20
					
					Array.Copy(md.GetNetBuffer(), VolFrameBuffer, VOL_LENGTH);
				}

				// The same lock is held by the audio thread and ReconnectCallback while they touch
				// the containers.
				lock( dataCollection.SyncRoot )
				{
					foreach(DeviceDataContainer ddc in dataCollection)
					{
						// A container with Flag false waits for a GopIndex 0 frame. Its Flag then
						// takes PutData's return value, so it joins the stream only at a GOP
						// start.
						if( ddc.Flag == false )
						{
							if(md.GopIndex == 0)
							{
								DeviceData dd = null;
								if(ft == MPEG4FrameType.I_Frame)
								{
									NetData nd2 = (NetData)nd.Clone();
									MPEG4NetData md2 = (MPEG4NetData)nd2;

									byte[] oldBuffer = nd2.GetNetBuffer();
									byte[] newBuffer = new byte[(VOL_LENGTH + oldBuffer.Length)];

									// 将第一组图像数据的VOL中20个字节的数据赋予新数组
									Array.Copy(VolFrameBuffer,newBuffer,VOL_LENGTH);

									// 将第一组图像数据的从20个字节之后的数据赋予新数组
									Array.Copy(oldBuffer,0,newBuffer,VOL_LENGTH,oldBuffer.Length);

									// 将读取的新数据设置给 第一组图像数据的nd2
									md2.SetNetBuffer(newBuffer,MPEG4FrameType.GOP_Header);

									dd = new DeviceData(nd2,StreamContentType.MPEG4,
										                bSensorAlarmFlag, bMotionAlarmFlag);
									dd.ImageDateTime = mtLastImage;

									oldBuffer=null;
									newBuffer=null;
									md2=null;
									nd2=null;
								}
								else
								{
									// Other GopIndex 0 frames, such as the GOP header itself, are
									// passed on unchanged.
									dd= new DeviceData(nd,StreamContentType.MPEG4,
										               bSensorAlarmFlag, bMotionAlarmFlag);
									dd.ImageDateTime = mtLastImage;
								}
								if(dd!=null)
								{
									ddc.Flag = ddc.PutData(dd);
								}
								dd=null;
							}
						}
						else // ddc.Flag == true
						{
							if(	ddc.AcceptData != DeviceDataContainer.AcceptDataType.KeyFrameOnly ||
								(ddc.AcceptData == DeviceDataContainer.AcceptDataType.KeyFrameOnly && ft==MPEG4FrameType.I_Frame)
							)
							{
								DeviceData dd = new DeviceData(nd,StreamContentType.MPEG4,
									                           bSensorAlarmFlag, bMotionAlarmFlag);
								dd.ImageDateTime = mtLastImage;
								if(dd!=null)
								{
									ddc.Flag = ddc.PutData(dd);
								}
							}
						}
					}
					md=null;
				}
			}
			// MJPEG
			else if(sct == StreamContentType.JPEG)
			{
				MJPEGNetData md = (MJPEGNetData)nd;
				// A frame with a bad header is dropped completely: no alarm update and no
				// delivery. The status was still set to Connected above.
				if( !md.JpegHeaderInfo.IsCurrectHeader )
				{
					return;
				}

				mtLastImage = md.JpegHeaderInfo.ImageDateTime;
				bool oldSensorAlarmStatus = bSensorAlarmFlag;
				bool oldMotionAlarmStatus = bMotionAlarmFlag;


				// The same sensor latch and motion rule as the MPEG4 branch, read from the JPEG
				// header.
				if( !oldSensorAlarmStatus )
				{
					if( md.JpegHeaderInfo.ConfirmSensorAlarmDuration || md.JpegHeaderInfo.IsSensorAlarm )
					{
						bSensorAlarmFlag = true;
					}
				}
				else
				{
					if( !md.JpegHeaderInfo.IsAlarmDuration )
					{
						bSensorAlarmFlag = false;
					}
				}


				bMotionAlarmFlag = md.JpegHeaderInfo.ConfirmMotionAlarmDuration;

				// trigger
				if( bSensorAlarmFlag != oldSensorAlarmStatus || bMotionAlarmFlag != oldMotionAlarmStatus )
				{
					OnAlarmChanged( oldSensorAlarmStatus, oldMotionAlarmStatus, 
						             bSensorAlarmFlag, bMotionAlarmFlag, mtLastImage );
				}

				lock( dataCollection.SyncRoot )
				{
					foreach(DeviceDataContainer ddc in dataCollection)
					{
						bool bPut = true;
						// KeyFrameOnly gets at most one frame per seconds value. CompareFlag holds
						// the last delivered second. For example, frames at :05.1, :05.4 and :05.8
						// deliver only :05.1, and :06.0 is delivered.
						if( ddc.AcceptData == DeviceDataContainer.AcceptDataType.KeyFrameOnly)
						{
							// j7201/1025 获取关键帧模式
							if( mtLastImage.Second == ddc.CompareFlag)
							{
								bPut = false;
							}
							else
							{
								ddc.CompareFlag = mtLastImage.Second;
							}
						}

						if( bPut )
						{
							DeviceData dd = new DeviceData(nd,StreamContentType.JPEG,
								                           bSensorAlarmFlag, bMotionAlarmFlag);
							dd.ImageDateTime = mtLastImage;
							ddc.PutData(dd);
						}

						// MJPEG has no GOP sync, so Flag is cleared on every frame here.
						if( ddc.Flag == true )
						{
							ddc.Flag = false;	
						}
					}
				}
				md=null;
			}
			else if(	sct == StreamContentType.MPEGAudio )
			{
				lock(dataCollection.SyncRoot)
				{
					foreach(DeviceDataContainer ddc in dataCollection)
					{
						// Stream audio goes only to containers that accept All data, with both
						// alarm flags false.
						if( ddc.AcceptData == DeviceDataContainer.AcceptDataType.All )
						{
							// 呼出
							DeviceData dd = new DeviceData(nd,StreamContentType.MPEGAudio,
								                           false, false);
							dd.ImageDateTime = mtLastImage;
							ddc.PutData(dd);
							dd=null;
						}
					}
				}
			}

			nd=null;
		}


		//四种错误消息 回调
		private void ls_ConnectFailure(object sender, LancamStream.ConnectFailureEventArgs e)
		{
			// checkResult is reset before the status changes, so ConnectFailed handlers see the
			// reset result.
			checkResult.InitParams( di.ChannelID );
			SetConnectStatus( ConnectStatus.ConnectFailed );

			if (ls != null)
			{
				// New delegate instances for the same target and method compare equal, so these
				// lines remove the handlers added in ConnectStream.
				ls.ReceiveData -= new LancamStream.ReceiveDataCallBack(ls_ReceiveData);
				ls.ConnectFailure -= new LancamStream.ConnectFailureCallBack(ls_ConnectFailure);			

				ls = null;
			}

			// 结束MJPEG的声音活动线程
			if ( JA_Running )
			{
				// Joins the audio thread, so a failure callback can block until the thread's
				// current poll ends.
				StopRsvJpegAudio();
			}

			//启动 5秒自动重连
			MethodInvoker mi = new MethodInvoker(StartReconnectTimer);
			// The retry timer is armed on a thread-pool thread, so this callback returns at once.
			mi.BeginInvoke(null, null);
		}



		#endregion // Access Device Mirror

		#region ReconnectTimer
		//
		//Reconnecte Timer
		//
		//自动重连处理
		//激活间 5000
		//其他间隔 5000
		//
		private class TimerState             //状态机
		{
			/// <summary>
			/// Each timer gets a fresh state, so this counts callbacks for that one timer only.
			/// </summary>
			public int counter;
			/// <summary>
			/// Lets the callback dispose the timer that fired it.
			/// </summary>
			public System.Threading.Timer tmr;
		}

		/// <summary>
		/// 5秒超时自动重连---初始化
		/// </summary>
		//启动 5秒自动重连
		private void StartReconnectTimer()
		{
			if (IsDisposed)
			{
				return;
			}

			TimerCallback timerCallback = new TimerCallback(ReconnectCallback);
			TimerState state = new TimerState();
			// Fires once after 5000 ms; a period of Infinite stops it from repeating.
			tmrReconnect = new System.Threading.Timer(timerCallback,state,5000,Timeout.Infinite);
			state.tmr =  tmrReconnect;
		}

		/// <summary>
		/// 5秒超时自动重连
		/// </summary>
		private void ReconnectCallback(object state)
		{
			TimerState ts = (TimerState)state;
			ts.counter++;
			// The timer is disposed before the checks below, so it never fires twice.
			ts.tmr.Dispose();
			ts.tmr = null;

			// Dispose or Disconnect between arming and firing cancels the reconnect.
			if (IsDisposed || ConnectStatus.None == m_ConnStatus)
			{
				return;
			}

			lock (dataCollection.SyncRoot)
			{
				foreach(DeviceDataContainer ddc in dataCollection)
				{
					// Clearing Flag makes each MPEG4 container wait for a new GOP start after
					// reconnecting.
					ddc.Flag = false;
				}
			}

			MethodInvoker mi = new MethodInvoker(Connect);
			// Connect runs asynchronously, so the whole device check is repeated before a new
			// stream opens.
			mi.BeginInvoke(null, null);
		}

		#endregion



		#region Audio


		//
		// 开始接收Jpeg音频
		//
		private void StartRsvJpegAudio()
		{
			// 开始之前确认线程已经完全停止
			StopRsvJpegAudio();

			//再开启新线程时，重新创建此类的实例，否则出错
			sccRsvJpegAudio = new SendCamCmd( di.IpAddress, di.Port, StaticData.GetWebProxyObject(), di.AdminAccount, 
				                                  di.AdminPassword );


			// 初始化 终止标志
			stopRsvJpegAudio = new ManualResetEvent(false);

			// A background thread does not keep the process alive at exit.
			tRsvJpegAudio = new Thread( new ThreadStart(RsvJpegAudioThread) );
			tRsvJpegAudio.IsBackground = true;
			tRsvJpegAudio.Name = "RsvJpegAudioThread";
			tRsvJpegAudio.Priority = ThreadPriority.Normal;
			tRsvJpegAudio.Start();
		}

		//
		// 结束接收Jpeg音频
		//
		private void StopRsvJpegAudio()
		{
			// 如果线程已经开始运行且未结束，则等待结束
			if ( JA_Running) 
			{
				// Sets the stop event and joins, so when this returns no audio thread is running.
				JA_WaitForStop();
			}
		}


		//
		// Jpeg音频接收是否运转
		//
		private bool JA_Running
		{
			get
			{
				// 如果线程已经开始运行且未结束，则释放已经终止的线程
				if ( null != tRsvJpegAudio )
				{
					// Any state without the Stopped bit counts as running. Once the thread has
					// stopped, this getter also releases its references, so reading it has side
					// effects.
					if( ( tRsvJpegAudio.ThreadState & ThreadState.Stopped ) == 0 )
					{
						return true;
					}
					else
					{
						JA_Free();
					}
				}

				return false;
			}
		}


		//
		// 等待Jpeg音频接收完全终止
		//
		private void JA_WaitForStop()
		{
			// 如果线程已经开始运行且未结束，则等待结束，并释放线程
			if ( null != tRsvJpegAudio )
			{
				// 发送终止标志
				stopRsvJpegAudio.Set();

				// Join waits until the loop next checks the event. That can take the rest of a
				// GetAudioStream call plus up to a 500 ms sleep.
				tRsvJpegAudio.Join();

				JA_Free();
			}
		}


		//
		// Jpeg音频接收资源释放
		//
		private void JA_Free()
		{
			tRsvJpegAudio = null;

			if ( null != stopRsvJpegAudio )
			{
				// Closes the wait handle before the reference is dropped.
				stopRsvJpegAudio.Close();
			}

			stopRsvJpegAudio	= null;
		}


		//
		// Jpeg音频接收线程
		//
		private void RsvJpegAudioThread()
		{
			while( true )
			{
				try
				{
					// 如果接收到终止标志，退出线程 
					if ( stopRsvJpegAudio.WaitOne(0, false) )
					{
						break;
					}					
					
					// voice data
					MemoryStream mstreamAudio=null;

					// Blocking request for one chunk of audio from the device.
					SendCamCmd.CmdResult res = sccRsvJpegAudio.GetAudioStream( out mstreamAudio );

					// Success
					if( res == SendCamCmd.CmdResult.OK )
					{

						lock( dataCollection.SyncRoot )
						{
							foreach(DeviceDataContainer ddc in dataCollection)
							{
								// Audio goes only to All containers, and only when the
								// stream holds at least 4 bytes.
								if( ( ddc.AcceptData == DeviceDataContainer.AcceptDataType.All ) 
									&& ( mstreamAudio.Length >= 4L ) 
									)
								{
									// create audio data的包头
									AudioNetData and = new AudioNetData("\r\n\r\n--myboundary\r\nContent-Type: audio/wav\r\nContent-Length: "
										+ mstreamAudio.Length.ToString() + "\r\nX-Codec: U-LAW\r\nX-Bitrate: 8000\r\n\r\n");

									// 数据
									and.SetNetBuffer( mstreamAudio.GetBuffer() );

									// 生成结构体
									DeviceData dd = new DeviceData( and, StreamContentType.MPEGAudio, false, false );
											
									// 送给监视器
									ddc.PutData(dd);
								}
							}
						}
					}


					// Sets the polling rate to about two requests per second.
					Thread.Sleep(500);
				}
				catch( System.Exception ex )
				{
					// Exceptions are discarded and the loop continues; only the stop event ends
					// the thread.
					ex.ToString();
				}
			}	// while( true )
		}
		#endregion // Audio

		#endregion

		#region Event onAudioFinished

		// Audio检测设备完毕事件
		public event CheckAudioFinishedCallBack onCheckAudioFinished;
		
		/// <summary>
		/// Raised on the thread that completes the audio check.
		/// </summary>
		private void OnCheckAudioFinished( bool audioEnable )
		{
			if(onCheckAudioFinished!= null)
			{
				CheckAudioEventArgs e = new CheckAudioEventArgs( di.ChannelID, audioEnable );
				onCheckAudioFinished(this, e);
			}
		}

		// 添加遵守C#代码规范的设备提前检测完毕事件
		public void AddOnCheckAudioFinished(CheckAudioFinishedCallBack handler)
		{
			if(onCheckAudioFinished == null )
			{
				onCheckAudioFinished = handler;
			}
			else
			{
				onCheckAudioFinished += handler;
			}
		}

		// 取消遵守C#代码规范设备提前检测完毕事件
		public void RemoveOnCheckAudioFinished(CheckAudioFinishedCallBack handler)
		{
			onCheckAudioFinished -= handler;
		}


		// 重新检测这台设备上是否存在音频设备
		public void ReexamineAudio()
		{
			// Runs apart from the stream connection and does not change the connection status.
			AsynCheckAudio();
		}


		//
		// 检测Audio
		//
		private void AsynCheckAudio()
		{
			// 新建Audio独立检测对象
			SendCamCmd scc = new SendCamCmd(di.IpAddress, di.Port, StaticData.GetWebProxyObject(), di.AdminAccount,
				                                di.AdminPassword);


			AsyncCallback checkAudioCallback = new AsyncCallback(CheckAudioCallBack);

			checkAudio = new PreCheckDevice();
			// The PreCheckDevice itself is the state, which CheckAudioCallBack casts directly.
			checkAudio.BeginCheckAudio(scc, checkAudioCallback, checkAudio);
		}


		//检测Audio 结束
		private void CheckAudioCallBack(IAsyncResult ar)
		{
			bool audioEvent;
			PreCheckDevice pcd = (PreCheckDevice)ar.AsyncState;
			// Reads the result through the same object that started the check.
			pcd.EndCheckAudio( out audioEvent, ar);
			
			// event trigger
			OnCheckAudioFinished( audioEvent );
		}
		#endregion

		#region Event onGetMacAddrFinished

		// 取得MAC Address完毕事件
		public event GetMacAddrFinishedCallBack onGetMacAddrFinished;
		
		private void OnGetMacAddrFinished( string strMACAddr )
		{
			if(onGetMacAddrFinished!= null)
			{
				GetMacAddrEventArgs e = new GetMacAddrEventArgs( di.ChannelID, strMACAddr );
				onGetMacAddrFinished(this, e);
			}
		}

		// 添加遵守C#代码规范的取得MAC Address完毕事件
		public void AddOnGetMacAddrFinished(GetMacAddrFinishedCallBack handler)
		{
			if(onGetMacAddrFinished == null )
			{
				onGetMacAddrFinished = handler;
			}
			else
			{
				onGetMacAddrFinished += handler;
			}
		}

		// 取消遵守C#代码规范取得MAC Address完毕事件
		public void RemoveOnGetMacAddrFinished(GetMacAddrFinishedCallBack handler)
		{
			onGetMacAddrFinished -= handler;
		}

		// 重新取得MAC Address
		public void GetMacAddress()
		{
			// Runs apart from the stream connection; the result arrives through
			// onGetMacAddrFinished.
			AsynGetMacAddr();
		}

		//
		// 取得MAC Address
		//
		private void AsynGetMacAddr()
		{
			SendCamCmd scc = new SendCamCmd(di.IpAddress, di.Port, StaticData.GetWebProxyObject(), di.AdminAccount,
				                                di.AdminPassword);


			AsyncCallback getMacCallback = new AsyncCallback(GetMacAddrCallBack);

			getMac = new PreCheckDevice();
			// getMac is passed as state so the callback can end the same request.
			getMac.BeginGetMacAddr(scc, getMacCallback, getMac);
		}


		//取得MAC Address 结束
		private void GetMacAddrCallBack(IAsyncResult ar)
		{
			string strMacAddr;

			PreCheckDevice pcd = (PreCheckDevice)ar.AsyncState;
			// Gets the address text from the completed request before the event passes it on.
			pcd.EndGetMacAddr( out strMacAddr, ar);
			
			// event trigger
			OnGetMacAddrFinished( strMacAddr );
		}

		#endregion


		#region Dispose Pattern

		/// <summary>
		/// Only sets the flag; it does not close the stream or the audio thread. Connect,
		/// StartReconnectTimer and ReconnectCallback then become no-ops, so call Disconnect first,
		/// as Remove and Clear do.
		/// </summary>
		public void Dispose()
		{
			bDisposed = true;
		}

		public bool IsDisposed
		{
			get{ return bDisposed; }
		}

		#endregion // Dispose Pattern


		#region 事件参数及委托

		// 网络连接状态事件参数
		public class ConnectStatusEventArgs : EventArgs
		{
			private ConnectStatus oldSts;
			private ConnectStatus newSts;
			private readonly int channelID;

			/// <summary>
			/// Carries one status transition for one channel.
			/// </summary>
			public ConnectStatusEventArgs(int channelID, ConnectStatus oldStatus, ConnectStatus newStatus)
			{
				this.channelID		= channelID;
				this.oldSts = oldStatus;
				this.newSts = newStatus;
			}

			public int ChannelID
			{
				get{ return channelID; }
			}

			public ConnectStatus OldConnectStatus
			{
				get{ return oldSts; }
			}

			public ConnectStatus NewConnectStatus
			{
				get{ return newSts; }
			}
		}

		// 网络连接状态改变委托
		public delegate void ConnectStatusChangedCallBack(object sender, ConnectStatusEventArgs e);


		// 提前检测设备结果事件参数
		public class CheckResultEventArgs : EventArgs
		{
			private CheckDeviceResult result;
			private readonly int channelID;

			/// <summary>
			/// The result object is passed by reference, not copied.
			/// </summary>
			public CheckResultEventArgs(int channelID, CheckDeviceResult chkResult)
			{
				this.channelID = channelID;
				this.result = chkResult;
			}

			public int ChannelID
			{
				get{ return channelID; }
			}

			public CheckDeviceResult Result
			{
				get{ return result; }
			}
		}

		// 提前检测设备完毕撤消委托
		public delegate void DeviceCheckFinishedCallBack(object sender, CheckResultEventArgs e);


		// 设备状态改变事件参数
		public class AlarmInfoEventArgs : EventArgs
		{
			private readonly int channelID;

			private readonly bool oldSensorAlarm;
			private readonly bool oldMotionAlarm;

			private readonly bool isSensorAlarm;
			private readonly bool isMotionAlarm;

			private readonly DateTime eventImageTime;

			/// <summary>
			/// The new flag values become IsSensorAlarm and IsMotionAlarm.
			/// </summary>
			public AlarmInfoEventArgs(int channelID, bool oldSensorAlarm, bool oldMotionAlarm, 
				                      bool newSensorAlarm, bool newMotionAlarm, DateTime eventImageTime )
			{
				this.channelID = channelID;
				this.oldSensorAlarm = oldSensorAlarm;
				this.oldMotionAlarm = oldMotionAlarm;

				this.isSensorAlarm = newSensorAlarm;
				this.isMotionAlarm = newMotionAlarm;
				this.eventImageTime = eventImageTime;
			}

			public int ChannelID
			{
				get{ return channelID; }
			}

			public bool IsSensorAlarm
			{
				get{ return isSensorAlarm; }
			}

			public bool IsMotionAlarm
			{
				get{ return isMotionAlarm; }
			}

			public bool OldSensorAlarm
			{
				get{ return oldSensorAlarm; }
			}

			public bool OldMotionAlarm
			{
				get{ return oldMotionAlarm; }
			}

			public DateTime EventImageTime
			{
				get{ return eventImageTime; }
			}
		}



		// Audio监测设备结果事件参数
		public class CheckAudioEventArgs : EventArgs
		{
			private readonly int channelID;
			private readonly bool bAudioEnable;

			/// <summary>
			/// Reports whether the audio check found audio on the channel.
			/// </summary>
			public CheckAudioEventArgs(int channelID, bool audioEnable)
			{
				this.channelID = channelID;
				this.bAudioEnable = audioEnable;
			}

			public int ChannelID
			{
				get{ return channelID; }
			}

			public bool AudioEnable
			{
				get{ return bAudioEnable; }
			}
		}

		// Audio检测设备完毕撤消委托
		public delegate void CheckAudioFinishedCallBack(object sender, CheckAudioEventArgs e);


		// 获取MAC Address事件参数
		public class GetMacAddrEventArgs : EventArgs
		{
			private readonly int channelID;
			private readonly string m_MACAddr;

			/// <summary>
			/// Carries the address text as EndGetMacAddr returned it.
			/// </summary>
			public GetMacAddrEventArgs(int channelID, string strMACAddr)
			{
				this.channelID = channelID;
				this.m_MACAddr = strMACAddr;
			}

			public int ChannelID
			{
				get{ return channelID; }
			}

			public string MacAddress
			{
				get{ return m_MACAddr; }
			}
		}

		// 获取MAC Address完毕撤消委托
		public delegate void GetMacAddrFinishedCallBack(object sender, GetMacAddrEventArgs e);

		// 异步调用委托
		private delegate void MethodInvoker();


		#endregion

		#region 状态改变

		// Sensor or Motion状态改变完毕撤消委托
		public delegate void AlarmChangedCallBack(object sender, AlarmInfoEventArgs e);		// for Event

		#endregion
	}

        #endregion


	/// <summary>
	/// Connect moves None to Connecting. The first packet moves Connecting to Connected. A failed
	/// check or stream gives ConnectFailed. Disconnect returns any state to None.
	/// </summary>
	public enum ConnectStatus
	{
		None=0,				// 未连接
		Connecting=1,		// 正在连接
		Connected=2,		// 连接成功
		ConnectFailed=3		// 连接失败
	}
	}
}
