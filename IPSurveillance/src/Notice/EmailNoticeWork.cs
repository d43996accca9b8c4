using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Net;
using System.Net.Mail;
using System.Net.Mime;
using System.Threading;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;

using IPSurveillance.Devices;

using RenroRen;
using DorlaVo;

namespace IPSurveillance.Notice
{
	/// <summary>
	/// EmailNoticeWork 的摘要描述。
	/// </summary>
	public class EmailNoticeWork : System.ComponentModel.Component
	{
		/// <summary>
		/// 設定要收到的最大附件數量
		/// </summary>
		private int miMaxAttatchmentCount;
		/// <summary>
		/// 是否停止新工作
		/// </summary>
		private bool stopNewWork;
		/// <summary>
		/// 委派 EmailNotice 工作
		/// </summary>
		private EmailNoticeWorkerEventHandler workerDelegate;
		/// <summary>
		/// 委派 EmailNotice 完成
		/// </summary>
		private SendOrPostCallback onCompletedDelegate;
		/// <summary>
		/// 目前進行中的工作集合管理
		/// </summary>
		HybridDictionary userStateToLifetime = new HybridDictionary();
		/// <summary>
		/// EmailNotice 完成事件
		/// </summary>
		public event NoticeCompletedEventHandler NoticeCompleted;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// 預設建構子
		/// </summary>
		public EmailNoticeWork() {
			InitializeComponent();
			InitializeDelegates();

			// Up to three snapshot attachments are gathered per alert unless MaxAttatchmentCount
			// is changed.
			this.miMaxAttatchmentCount = 3;
		}

		/// <summary>
		/// 加入容器的建構子
		/// </summary>
		public EmailNoticeWork(System.ComponentModel.IContainer container) {
			// Registering with the container lets its disposal dispose this component too.
			container.Add(this);
			InitializeComponent();
			InitializeDelegates();

			this.miMaxAttatchmentCount = 3;
		}
		/// <summary>
		/// 初始化委派
		/// </summary>
		protected virtual void InitializeDelegates() {
			onCompletedDelegate = new SendOrPostCallback(this.EmailNoticeWorkerCompleted);
		}
		/// <summary>
		/// 設定要收到的最大附件數量
		/// </summary>
		public int MaxAttatchmentCount
		{
			get
			{
				return miMaxAttatchmentCount;
			}
			set
			{
				miMaxAttatchmentCount = value;
			}
		}

		/* Methods */
		/// <summary>
		/// EmailNotice 非同步作業
		/// </summary>
		/// <param name="smtpServer">SMTP 特定伺服器的名稱或 IP 位址</param>
		/// <param name="smtpCredentials">SMTP Server Credentials</param>
		/// <param name="baseMailMessage">傳送的郵件</param>
		/// <param name="eventType">事件類別</param>
		/// <param name="channelID">要存取的通道編號</param>
		/// <param name="taskId">工作識別碼Guid</param>
		/// <param name="userToken">使用者代號</param>
		public virtual void EmailNoticeAsync(string smtpServer, 
											 ICredentialsByHost smtpCredentials, 
											 MailMessage baseMailMessage, 
											 NoticeEventType eventType, 
											 int channelID, 
											 object taskId, 
											 object userToken)
		{
			// Set by AllEmailNoticeCancelAsync(true); after that every new request throws.
			if (stopNewWork) {
				throw new System.InvalidOperationException("Stop new work.");
			}
			
			if (baseMailMessage.From == null)
				throw new ArgumentException("A from address must be specified.",
					"baseMailMessage");
			if (baseMailMessage.To == null)
				throw new ArgumentException("A to address must be specified.",
					"baseMailMessage");
			if (smtpServer == null)
				throw new ArgumentException("The SMTP host was not specified.",
					"baseMailMessage");

			// Created on the caller's thread so the completion event is later posted back to that
			// thread's context.
			AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(taskId);

			// Multiple threads will access the task dictionary,
			// so it must be locked to serialize access.
			lock (userStateToLifetime.SyncRoot) {
				// taskId is the dictionary key used for cancellation, so a duplicate id would let
				// one task's cancel affect another.
				if (userStateToLifetime.Contains(taskId)) {
					throw new ArgumentException(
						"Task ID parameter must be unique",
						"taskId");
				}

				userStateToLifetime[taskId] = asyncOp;
			}

			// Start the asynchronous operation.
			SmtpClient client = CreateSmtpClient(smtpServer);
			if (smtpCredentials != null)
			{
				client.Credentials = smtpCredentials;
			}

			// The attachment limit is copied now, so changing MaxAttatchmentCount later does not
			// affect tasks already started.
			EmailNoticeWorkerState state = 
				new EmailNoticeWorkerState(client, baseMailMessage, eventType, channelID, userToken, asyncOp, miMaxAttatchmentCount, null);


			workerDelegate = new EmailNoticeWorkerEventHandler(this.EmailNoticeWorker);
			// Runs EmailNoticeWorker on a thread-pool thread; the caller returns at once and
			// learns the result through NoticeCompleted.
			workerDelegate.BeginInvoke(state, new AsyncCallback(this.EmailNoticeWorkerEnded), state);

		}
		/// <summary>
		/// SMTP 用戶端; 伺服器設定可寫成 host:port, 否則用 port 25
		/// </summary>
		public static SmtpClient CreateSmtpClient(string smtpServer)
		{
			string[] hostPort = smtpServer.Split(':');
			if (hostPort.Length == 2)
				return new SmtpClient(hostPort[0], int.Parse(hostPort[1]));
			return new SmtpClient(smtpServer);
		}
		/// <summary>
		/// 取消工作
		/// </summary>
		/// <param name="taskId">工作識別碼Guid</param>
		public void CancelAsync(object taskId) {
			
			// Cancelling only removes the entry; the worker notices it on its next TaskCanceled
			// check and stops.
			AsyncOperation asyncOp = userStateToLifetime[taskId] as AsyncOperation;

			if (asyncOp != null) {
				// Multiple threads will access the task dictionary,
				// so it must be locked to serialize access.
				lock ( userStateToLifetime.SyncRoot ) {
					userStateToLifetime.Remove( taskId );
				}
			}
		}
		/// <summary>
		/// 取消全部工作
		/// </summary>
		/// <param name="stopNewWork">是否停止新工作</param>
		public void AllEmailNoticeCancelAsync(bool stopNewWork) {

			int count;
			object[] keys;

			// Multiple threads will access the task dictionary,
			// so it must be locked to serialize access.
			lock (userStateToLifetime.SyncRoot) {
				count = userStateToLifetime.Count;
				keys = new object[count];
				int i = 0;
				foreach (System.Collections.DictionaryEntry pair in userStateToLifetime) {
					keys[i] = pair.Key;
					i++;
				}
				// Keys are copied first because removing entries while enumerating the dictionary
				// would break the enumeration.
				for (int j = 0; j <= count-1; j++) {
					userStateToLifetime.Remove(keys[j]);
				}
				this.stopNewWork = stopNewWork;
			}
		}
		/// <summary>
		/// EmailNotice 工作是否取消
		/// </summary>
		/// <param name="taskId">工作識別碼Guid</param>
		/// <returns></returns>
		private bool TaskCanceled( object taskId ) {
			// A task counts as cancelled once its entry is gone, either by CancelAsync or the
			// cancel-all call.
			return( userStateToLifetime[taskId] == null );
		}

		private void EmailNoticeWorker(EmailNoticeWorkerState workerState) {

			// Get the task operation object.
			AsyncOperation asyncOp = workerState.asyncOp;

			// Get the client object.
			SmtpClient client = workerState.client;

			// Get the mail message.
			MailMessage mailMessage = workerState.baseMailMessage;

			//使用MJpeg、Mpeg解码库来解码裸数据
			if (workerState.eventType != NoticeEventType.DiskFull) 
			{
				// Each loop pass waits for one frame, so this limits frame attempts, not the
				// attachments actually added.
				int iAttatchmentsCount = workerState.attatchmentsCount;

				DevicesProxy.LocalDevice theDevice =  DevicesProxy.LiveDevices[workerState.channelID]; //通過通道編號取得來源device
				// Only key frames are requested so each frame can be decoded to a full image on
				// its own.
				DeviceDataContainer.AcceptDataType acceptType = DeviceDataContainer.AcceptDataType.KeyFrameOnly;
				DeviceDataContainer deviceData = theDevice.CreateDeviceDataContainer(acceptType);

				// Zero means no stream type yet; the first frame received fixes the type and later
				// frames of another type are skipped.
				StreamContentType theStreamContentType = (StreamContentType)0;
				XvidDecoder mpeg4FrameDecoder = null;
				JpegDrawer mjpegFrameDecoder = null;
						
				//iAttatchmentsCount ==> 設定要收到的最大附件數量
				for (int i=0; i< iAttatchmentsCount; i++) { 
				
					bool eTaskCanceled = TaskCanceled(asyncOp.UserSuppliedState);

					if ( !eTaskCanceled )
					{
						// Waits up to 1100 for a frame; a null result uses up this pass without
						// adding an attachment.
						DeviceData theFrame = deviceData.GetData(1100);

						if (theFrame != null)
						{
							//設定網路資料流的類別
							if (theStreamContentType == (StreamContentType)0 ) 
							{
								theStreamContentType = theFrame.GetDataType();
							}
						
							//必須是相同類別的FrameData
							if (theStreamContentType == theFrame.GetDataType()) 
							{ 
								//MPEG4
								if (theStreamContentType == StreamContentType.MPEG4) 
								{
						
									if (mpeg4FrameDecoder == null) 
										mpeg4FrameDecoder = new XvidDecoder();

									MPEG4NetData mpeg4FrameData = (MPEG4NetData)theFrame.GetNetData();

									//0 = keyFrame / KeyFrame GOP_I中的第一個 
									//1 <= decFrame / 非KeyFrame
									int GOPIndex = mpeg4FrameData.GopIndex;
									// Only the first frame of a GOP is decoded, since other frames
									// depend on earlier ones.
									if (GOPIndex == 0) 
									{
										//如果是KeyFrame
										Bitmap decodingBitmap = mpeg4FrameDecoder.DecodeToImage(mpeg4FrameData.GetNetBuffer(), StateMark.DecodeOnly);
										if (decodingBitmap != null) 
										{
											DateTime imageDateTime = mpeg4FrameData.GetImageDateTime();

											// The "hhmmss" format uses a 12-hour clock, so images
											// twelve hours apart get the same file name.
											string imageDateFileName = imageDateTime.ToString("hhmmss") + ".jpg";
											System.Net.Mail.Attachment jpgAttach = SetAttachment(decodingBitmap, imageDateFileName) ;
											mailMessage.Attachments.Add(jpgAttach);
										}
									}

									// Skips the MJPEG branch below; the loop would reach the next
									// pass anyway.
									continue;
									
								}  //MPEG4
								else if (theStreamContentType == StreamContentType.MJPEG) { 
						
									if (mjpegFrameDecoder == null) 
										mjpegFrameDecoder = new JpegDrawer();

									MJPEGNetData mjpegFrameData = (MJPEGNetData)theFrame.GetNetData();

									Bitmap decodingBitmap = mjpegFrameDecoder.DecodeToImage(mjpegFrameData.GetNetBuffer(), StateMark.DecodeOnly);
									if (decodingBitmap != null)
									{
										string imageDateFileName = (mjpegFrameData.JpegHeaderInfo.ImageDateTime.ToString("hhmmss") + ".jpg");
										System.Net.Mail.Attachment jpgAttach = SetAttachment(decodingBitmap, imageDateFileName);
										mailMessage.Attachments.Add(jpgAttach);
									}

								} //MJPEG

							}

						}

					} //TaskCanceled
					else {
						workerState.canceled = true;
						break;
					}


				} //for

			}

			// Checked again after capture so a cancel during frame collection stops the mail from
			// being sent.
			bool isTaskCanceled = TaskCanceled(asyncOp.UserSuppliedState);
			if ( !isTaskCanceled ) 
			{
				try
				{
					// A send failure is stored and reported through the completion event instead
					// of being thrown on the worker thread.
					client.Send(mailMessage);
				}
				catch (Exception ex)
				{
					workerState.ex = ex;
				}
			}
			else {
				workerState.canceled = true;
			}

			// Finish the task
			CompletionEmailNoticeWorker(workerState);
		}

		/// <summary>
		/// 將影像加入email附加檔
		/// </summary>
		/// <param name="bmp">影像</param>
		/// <param name="fileName">檔名</param>
		private System.Net.Mail.Attachment SetAttachment(Bitmap bmp, string fileName)
		{
			//將picture內的圖像直接轉成stream --> email附加檔

			System.Net.Mail.Attachment returnValue = null;
			if (bmp != null) 
			{
				System.Drawing.Size thumbnailSize = new System.Drawing.Size();
				// Snapshots are shrunk to 160x120 to keep the alert mail small.
				thumbnailSize.Width = 160;
				thumbnailSize.Height = 120;

				//perform the resize here
				bmp = new System.Drawing.Bitmap(bmp, thumbnailSize );
				
				MemoryStream imageStream = new MemoryStream();
				bmp.Save(imageStream, ImageFormat.Jpeg);
				// The stream is rewound so the attachment reads the JPEG from its start.
				imageStream.Position = 0; 

				ContentType imageType = new ContentType();
				imageType.MediaType = "image/jpeg";

				returnValue = new Attachment(imageStream, imageType);

				DateTime aCurrDateTime = System.DateTime.Now;

				ContentDisposition disposition = returnValue.ContentDisposition;
				disposition.FileName = fileName;
				disposition.CreationDate = aCurrDateTime;
				disposition.ModificationDate = aCurrDateTime;
				disposition.ReadDate = aCurrDateTime;
				disposition.Size = imageStream.Length;
				// Marked inline so mail clients can show the picture in the message body.
				disposition.Inline = true;
			}
			return returnValue;
		}

		private void EmailNoticeWorkerEnded(IAsyncResult ar)
		{
			EmailNoticeWorkerState workerState = (EmailNoticeWorkerState)ar.AsyncState;
			try
			{
				((EmailNoticeWorkerEventHandler)((System.Runtime.Remoting.Messaging.AsyncResult)ar).AsyncDelegate).EndInvoke(ar);
			}
			catch (Exception ex)
			{
				// The worker threw before it reported, or while reporting: the failure is reported
				// here, and a report that fails again is dropped as before.
				workerState.ex = ex;
				try
				{
					CompletionEmailNoticeWorker(workerState);
				}
				catch (Exception)
				{
				}
			}
		}

		private void CompletionEmailNoticeWorker(object state)
		{
			EmailNoticeWorkerState codeState = (EmailNoticeWorkerState)state;

			// Get the task operation object.
			AsyncOperation asyncOp = codeState.asyncOp;

			Exception e = (Exception)codeState.ex;
			bool isTaskCanceled = (bool)codeState.canceled; 

			// Get the unique identifier for this task.
			object userToken = (object)codeState.userToken;

			int theChannelID = codeState.channelID;
			NoticeEventType theEventType = codeState.eventType;


			// If the task was not previously canceled,
			// remove the task from the lifetime collection.
			if ( !isTaskCanceled )
			{
				// Multiple threads will access the task dictionary,
				// so it must be locked to serialize access.
				lock ( userStateToLifetime.SyncRoot ) {
					userStateToLifetime.Remove( asyncOp.UserSuppliedState );
				}
			}

			// The operation should now be ended.
			// Asynchronous operations raise some events
			// which should be done synchronously on the
			// caller thread.
			NoticeCompletedEventArgs completedArgs = new NoticeCompletedEventArgs(theChannelID, theEventType, e, isTaskCanceled, userToken);
			// Posts the event to the context captured when the operation was created, and ends the
			// operation.
			asyncOp.PostOperationCompleted(this.onCompletedDelegate, completedArgs);
		}

		/// <summary>
		/// EmailNotice 完成
		/// </summary>
		/// <param name="operationState"></param>
		private void EmailNoticeWorkerCompleted( object operationState ) {

			NoticeCompletedEventArgs e = operationState as NoticeCompletedEventArgs;
			OnNoticeCompleted(e);
		}
		/// <summary>
		/// OnNoticeCompleted
		/// </summary>
		/// <param name="e"></param>
		protected void OnNoticeCompleted(NoticeCompletedEventArgs e) {
			// Raised on the caller's context; with no subscribers the result is dropped.
			if ( NoticeCompleted != null ) {
				NoticeCompleted(this, e);
			}
		}
		/// <summary>
		/// 釋放資源
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}

		#endregion
		/// <summary>
		/// 委派EmailNotice工作
		/// </summary>
		/// <param name="state"></param>
		private delegate void EmailNoticeWorkerEventHandler(EmailNoticeWorkerState state);
	}
	/// <summary>
	/// EmailNotice的狀態
	/// </summary>
	class EmailNoticeWorkerState {

		/// <summary>
		/// 使用的SmtpClient
		/// </summary>
		public SmtpClient client;
		/// <summary>
		/// 基本的MailMessage
		/// </summary>
		public MailMessage baseMailMessage;
		/// <summary>
		/// NoticeEventType
		/// </summary>
		public NoticeEventType eventType;
		/// <summary>
		/// channel編號
		/// </summary>
		public int channelID;
		/// <summary>
		/// use token
		/// </summary>
		public object userToken;
		/// <summary>
		/// AsyncOperation
		/// </summary>
		public AsyncOperation asyncOp;
		/// <summary>
		/// 附檔數
		/// </summary>
		public int attatchmentsCount;
		/// <summary>
		/// 例外狀況
		/// </summary>
		public Exception ex;
		/// <summary>
		/// 是否取消
		/// </summary>
		public bool canceled;
	
		/// <summary>
		/// EmailNoticeWork工作狀態初始化
		/// </summary>
		/// <param name="baseMailMessage"></param>
		/// <param name="eventType"></param>
		/// <param name="userToken">token</param>
		/// <param name="asyncOp">AsyncOperation</param>
		/// <param name="ex">Exception</param>
		public EmailNoticeWorkerState(SmtpClient client, 
			MailMessage baseMailMessage, 
			NoticeEventType eventType,
			int channelID, 
			object userToken,
			AsyncOperation asyncOp, 
			int attatchmentsCount,
			Exception ex )

		{
			this.client = client;
			this.baseMailMessage = baseMailMessage;
			this.eventType = eventType;
			this.channelID = channelID;
			this.userToken = userToken;
			this.asyncOp = asyncOp;
			this.attatchmentsCount = attatchmentsCount;
			this.ex = ex;
			canceled = false;
		}
	}

	/// <summary>
	/// EmailNotice完成的事件參數
	/// </summary>
	public class NoticeCompletedEventArgs : AsyncCompletedEventArgs {

		private int channelID;
		private NoticeEventType eventType;
		
		public NoticeCompletedEventArgs(int channelID, NoticeEventType eventType, Exception e, bool canceled, object state) : base(e, canceled, state) {
			this.channelID = channelID;
			this.eventType = eventType;
		}
		/// <summary>
		/// 回傳執行EmailNotice的channel
		/// </summary>
		public int ChannelID { 
			get{
				return this.channelID;
			}
		}
		/// <summary>
		/// 回傳EmailNotice的Event Type
		/// </summary>
		public NoticeEventType EventType{ 
			get{
				return this.eventType;
			}
		}
	}
}
