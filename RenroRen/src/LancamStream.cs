/*
 * Reads a continuous HTTP multipart/x-mixed-replace stream from a camera URL and raises
 * ReceiveData once for each complete part, which may be MPEG4, MJPEG or audio data. Connect starts
 * BeginGetResponse and has a thread-pool wait abort the request if no response arrives within the
 * request timeout. ReadResponse then runs a loop that issues one BeginRead at a time and waits on
 * WaitReadStream, which ReadCallBack sets after each read. ReadCallBack parses part headers,
 * builds each body in RequestState.DataFrame across several reads, and carries unparsed header
 * bytes over to the next read. However the loop stops, ReadResponse's finally block closes the
 * request, sets allDone so Disconnect can return, and raises ConnectFailure.
 */
using System;
using System.Net;
using System.IO;
using System.Threading;
using System.Text;

namespace RenroRen
{
    #region LancamStream
    /// <summary>
    /// One instance runs one stream at a time. Calling Connect while a session is active first
    /// calls Disconnect, which blocks until the previous read loop has fully ended.
    /// </summary>
    public class LancamStream
	{
        //委派
        /// <summary>
        /// Event Handler for Connect Failure.<br></br>
        /// 連接失敗事件委派
        /// </summary>
        public delegate void ConnectFailureCallBack(object sender, ConnectFailureEventArgs e);
        /// <summary>
        /// Event Handler for Receive Data.<br></br>
        /// 資料接收事件委派
        /// </summary>
        public delegate void ReceiveDataCallBack(object sender, ReceiveEventArgs e);
        /// <summary>
        /// ReadResponse reports ProxyAuthenticationRequired for HTTP 407 and 403 and Unauthorized
        /// for 401. Both Connect and ReadResponse use ConnectFailure for every other ending.
        /// </summary>
        public enum ConnectFailureStatus
        {
            Unauthorized,
            ProxyAuthenticationRequired,
            RequestTimeout,
            ReadWriteTimeout,
            ConnectFailure,
        }
        /// <summary>
        /// 資料接收事件引數
        /// </summary>
        public class ReceiveEventArgs : EventArgs
        {
            /// <summary>
            /// This is the frame object ReadCallBack delivered. For MPEG4 it is also kept as
            /// m_LastMpeg4Data, so the next P/B frame copies its values from it.
            /// </summary>
            private NetData netData;
            /// <summary>
            /// 取得事件引數
            /// </summary>
            public NetData GetNetData()
            {
                return netData;
            }
            /// <summary>
            /// This is internal, so only code in this assembly can fill the argument before the
            /// event is raised.
            /// </summary>
            internal void SetNetData(NetData data)
            {
                netData = data;
            }
        }
        /// <summary>
        /// 連線失敗事件引數
        /// </summary>
        public class ConnectFailureEventArgs : EventArgs
        {
            private string mIPAddress;
            private ConnectFailureStatus mFailureStatus;
            /// <summary>
            /// This carries connectUri.Host, which is a host name when the URL was given with one.
            /// </summary>
            public string IPAddress
            {
                get { return mIPAddress; }
                set { mIPAddress = value; }
            }
            public ConnectFailureStatus FailureStatus
            {
                get { return mFailureStatus; }
                set { mFailureStatus = value; }
            }
        }

        #region Event
        /// <summary>
        /// Event Connect Failure
        /// </summary>
        public event ConnectFailureCallBack ConnectFailure;    
        /// <summary>
        /// Call Event ConnectFailure
        /// </summary>
        protected virtual void OnConnectFailure(string IPAddress, ConnectFailureStatus Status)
        {
            // Handlers run on the thread that hit the failure. For a WebException in Connect that
            // is the caller's thread; when a stream ends it is the thread that finishes
            // ReadResponse.
            if (ConnectFailure != null)
            {
                ConnectFailureEventArgs myArgs = new ConnectFailureEventArgs();
                myArgs.IPAddress = IPAddress;
                myArgs.FailureStatus = Status;

                ConnectFailure(this, myArgs);
            }
        }
        /// <summary>
        /// add event connect failure handler.
        /// </summary>
        /// <param name="handler">event callback.</param>
        public void AddOnConnectFailure(ConnectFailureCallBack handler)
        {
            // A handler added twice is called twice, and each RemoveOnConnectFailure call removes
            // one instance of it.
            if (ConnectFailure == null)
                ConnectFailure = handler;
            else
                ConnectFailure += handler;
        }
        /// <summary>
        /// remove event connect failure handler.
        /// </summary>
        /// <param name="handler">event callback.</param>
        public void RemoveOnConnectFailure(ConnectFailureCallBack handler)
        {
            ConnectFailure -= handler;
        }

        /// <summary>
        /// Event Receive Data.
        /// </summary>
        public event ReceiveDataCallBack ReceiveData;
        /// <summary>
        /// Send Receive Data Event
        /// </summary>
        protected virtual void OnReceiveData(NetData data)
        {
            // Any exception a handler throws is rethrown into ReadCallBack. There a catch sets
            // IsBreakRead, so a failing handler ends the whole stream session.
            try
            {
                if (ReceiveData != null && data != null)
                {
                    ReceiveEventArgs myArgs = new ReceiveEventArgs();
                    myArgs.SetNetData(data);
                    ReceiveData(this, myArgs);
                }

                data = null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// add event receive data .
        /// </summary>
        /// <param name="handler">callback.</param>
        public void AddOnReceiveData(ReceiveDataCallBack handler)
        {
            if (ReceiveData == null)
                ReceiveData = handler;
            else
                ReceiveData += handler;
        }
        /// <summary>
        /// remove event receive data.
        /// </summary>
        /// <param name="handler">callback.</param>
        public void RemoveOnReceiveData(ReceiveDataCallBack handler)
        {
            ReceiveData -= handler;
        }
        #endregion


        #region property define
        /// <summary>
        /// 連線用同步旗標
        /// </summary>
		public readonly object syncFlag = new object();
        /// <summary>
        /// 連線完成結束信號
        /// </summary>
		public AutoResetEvent CompleteStopSignal = new AutoResetEvent(false);
        /// <summary>
        /// 速度監控信號
        /// </summary>
		public AutoResetEvent UltraSignal = new AutoResetEvent(false);

        //連線參數定義
		protected Uri connectUri;
		/// <summary>
		/// The proxy is assigned to every request that Connect creates. It is exposed through
		/// ProxyCredential.
		/// </summary>
		protected WebProxy m_WebProxy;
		/// <summary>
		/// Credentials are sent only when msUserName is non-null. SetCredential sets both fields
		/// together and rejects null, so the password is non-null whenever the user name is.
		/// </summary>
		protected string msUserName;
		protected string msPassword;
        /// <summary>
        /// This is true from the moment Connect issues the request until ReadResponse's finally
        /// block runs, so it stays true for the whole streaming session.
        /// </summary>
        protected bool bConnect;
        protected object tag;
        //逾時定義
        protected int intRequestTimeOut;
        /// <summary>
        /// ReadResponse reads this again before every BeginRead wait, so a change applies from the
        /// next read. The request timeout is read only once per Connect.
        /// </summary>
        protected int intReadTimeOut;

        //資料緩衝區
		private NetData objNetData;
        /// <summary>
        /// This is the last MPEG4 frame that was delivered. Connect does not reset it, so after a
        /// reconnect the serial-number check compares against the last frame of the previous
        /// session.
        /// </summary>
        private MPEG4NetData m_LastMpeg4Data;
        /// <summary>
        /// This is auto-reset: each Set in ReadCallBack's finally block releases exactly one wait
        /// in the ReadResponse loop.
        /// </summary>
        private AutoResetEvent WaitReadStream;
        /// <summary>
        /// This delegate is created once and reused for every BeginRead in ReadResponse.
        /// </summary>
        private AsyncCallback readCallBackFunc;
        /// <summary>
        /// This is manual-reset: once ReadResponse ends a session it stays set, so any number of
        /// Disconnect waits return until the next Connect resets it.
        /// </summary>
        private ManualResetEvent allDone;
		/// <summary>
		/// This holds the state of the latest Connect, and Disconnect uses it to abort that
		/// request.
		/// </summary>
		private RequestState reqStateObject;
        /// <summary>
        /// This is static, so it is shared by every instance. It goes up by one for each Connect
        /// that got as far as issuing its request.
        /// </summary>
        private static short sConnCount;
        #endregion

		/// <summary>
        /// Initialization of LancamStream class.<br></br>
        /// 初始化LancamStream類別實例
		/// </summary>
        /// <param name="connectUri">The URL to fetech data from.</param>
        /// <param name="webProxy">.NET WebProxy object instance.</param>
		public LancamStream(System.Uri connectUri, WebProxy webProxy)
		{
			this.connectUri = connectUri;
			this.m_WebProxy = webProxy;

            // The 10000 ms defaults lie inside the 1000–30000 ms range that the RequestTimeOut and
            // ReadTimeOut setters enforce.
            intRequestTimeOut = 10000;// 10 sec
            intReadTimeOut = 10000;// 10 sec
            readCallBackFunc = new AsyncCallback(this.ReadCallBack);
            bConnect = false;
            msUserName = null;
            msPassword = null;

            // Both events start unsignaled. Connect resets them again before every new session.
            WaitReadStream = new AutoResetEvent(false);
            allDone = new ManualResetEvent(false);
		}
		/// <summary>
        /// Initialization of LancamStream class.<br></br>
        /// 初始化LancamStream類別實例
		/// </summary>
        /// <param name="connectUri">The URL to fetech data from.</param>
        /// <param name="webProxy">.NET WebProxy object instance.</param>
        /// <param name="UserName">The user name associated with the credentials.</param>
        /// <param name="Password">The password for the user name associated with the credentials.</param>
		public LancamStream(System.Uri connectUri, WebProxy webProxy, string UserName, string Password)
            : this(connectUri, webProxy)
		{
			// SetCredential throws if either value is null, so this constructor never leaves the
			// user name set without a password.
			SetCredential(UserName, Password);
		}

        #region Properties
        /// <summary>
        /// Is connecting
        /// </summary>
        public bool IsConnecting
        {
            // This reports an active session, not only the connecting phase. It returns to false
            // only after the read loop has ended.
            get { return bConnect; }
        }
        /// <summary>
        /// Get UserName
        /// </summary>
        public string UserName
        {
            get { return msUserName; }
        }
        /// <summary>
        /// Get Password
        /// </summary>
        public string Password
        {
            get { return msPassword; }
        }
        /// <summary>
        /// Get web proxy credential
        /// </summary>
        public WebProxy ProxyCredential
        {
            get { return m_WebProxy; }
        }
        /// <summary>
        /// Specify or Get request timeout millisecond.
        /// </summary>
        public int RequestTimeOut
        {
            get { return intRequestTimeOut; }
            set
            {
                // The check is inclusive: for example, 1000 and 30000 are accepted, while 999 or
                // 500 throws InvalidOperationException.
                if (value > 30000 || value < 1000)
                    throw new System.InvalidOperationException("The value must be specify between 1000 and 30000 milliseconds!");
                intRequestTimeOut = value;
            }
        }
        /// <summary>
        /// Specify or Get read write timeout millisecond.
        /// </summary>
        public int ReadTimeOut
        {
            get { return intReadTimeOut; }
            set
            {
                if (value > 30000 || value < 1000)
                    throw new System.InvalidOperationException("The value must be specify between 1000 and 30000 milliseconds!");
                intReadTimeOut = value;
            }
        }
        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }
        /// <summary>
        /// This counts across all instances, because it reads the static sConnCount.
        /// </summary>
        public static int ConnectCount
        {
            get { return sConnCount; }
        }
        #endregion

        /// <summary>
        /// 設定認證資訊
        /// </summary>
        public void SetCredential(string UserName, string Password)
        {
            if (UserName == null || Password == null)
                throw new ArgumentNullException("No specify UserName or Password!");

            msUserName = UserName;
            msPassword = Password;
        }

        /// <summary>
        /// 非同步讀寫Stream操作狀態物件
        /// </summary>
        private RequestState RequestStateObj
        {
            get { return reqStateObject; }
            set { reqStateObject = value; }
        }

        /// <summary>
        /// Request Connect.
        /// </summary>
        public void Connect()
        {
            // Disconnect blocks on allDone here, so the old session's finally block has run before
            // the events are reset below.
            if (bConnect)
            {
                Disconnect();
            }
            
            // Resetting WaitReadStream drops any leftover signal, so the first read wait of the
            // new loop cannot pass before a read completes.
            WaitReadStream.Reset();
            allDone.Reset();

            RequestState oRequestState = new RequestState();
            //創建非同步讀寫Stream操作狀態物件
            RequestStateObj = oRequestState;
	
			try
			{
				// This exception is not a WebException, so it is not caught below and reaches the
				// caller of Connect.
				if (connectUri == null)
				{
					throw new Exception("connectUri not be setting.");
				}
				
				//建立HTTPWebRequest物件
				HttpWebRequest myHttpWebRequest  = (HttpWebRequest)HttpWebRequest.Create(connectUri);
				myHttpWebRequest.Proxy = m_WebProxy;

                WebHeaderCollection headers = myHttpWebRequest.Headers;
                // This asks intermediate caches not to answer the stream request from a stored
                // response.
                headers.Set("Cache-Control", "no-cache");

                oRequestState.request = myHttpWebRequest;

                //設置認證參數
				if (msUserName != null)
				{
                    // PreAuthenticate together with the credentials lets the request authenticate
                    // with user name and password.
                    oRequestState.request.PreAuthenticate = true;
					NetworkCredential myCredential = new NetworkCredential(msUserName, msPassword);
					oRequestState.request.Credentials = myCredential;
				}

                //非同步獲取WebResponse
                IAsyncResult myResult =(IAsyncResult) myHttpWebRequest.BeginGetResponse(new AsyncCallback(this.RespCallback), oRequestState);
				
				//註冊非同步方法
                oRequestState.RegRequestHandle = ThreadPool.RegisterWaitForSingleObject(myResult.AsyncWaitHandle,
                                                                                      new WaitOrTimerCallback(this.RequestTimeoutCallback),
                                                                                      oRequestState,
                                                                                      intRequestTimeOut,
                                                                                      true);

                // These are set only after BeginGetResponse has returned without throwing. A
                // WebException skips them and reports ConnectFailure instead.
                bConnect = true;
                sConnCount++;
			}
			catch (WebException)
			{
                bConnect = false;
                // Setting allDone marks this attempt as finished even though no read loop was
                // started.
                allDone.Set();//通知連線結束

                OnConnectFailure(connectUri.Host,ConnectFailureStatus.ConnectFailure);
            }

        }

        /// <summary>
        /// Request Disconnect.
        /// </summary>
        public void Disconnect()
        {
            // This does nothing when no session is active. Otherwise Abort makes the pending
            // response or read fail, which ends the loop in ReadResponse, and WaitOne returns once
            // that finally block has set allDone.
            if (bConnect && RequestStateObj != null)
            {
                if (RequestStateObj.request != null)
                {
                    //中斷連接
                    RequestStateObj.request.Abort();

                    allDone.WaitOne();
                }
            }
        }

        /// <summary>
        /// GetResponse回呼方法
        /// </summary>
        private void RespCallback(IAsyncResult ar)
        {
            // Mono calls back inside BeginGetResponse when the answer is already there; the read loop
            // would then keep Connect from returning, so it goes to a pool thread.
            if (ar.CompletedSynchronously)
            {
                // The closure captures ar so the pool thread reads the same response. Connect can
                // then return while the loop runs.
                ThreadPool.QueueUserWorkItem(delegate { ReadResponse(ar); });
                return;
            }
            ReadResponse(ar);
        }

        private void ReadResponse(IAsyncResult ar)
        {
            // This default is kept for every ending that is not mapped below, including timeouts,
            // read errors, a bad content type and a normal end of stream.
            ConnectFailureStatus failureStatus = ConnectFailureStatus.ConnectFailure;
            RequestState oRequestState = (RequestState)ar.AsyncState;
            try
            {
                //結束非同步獲取WebResponse的操作
                HttpWebRequest myWebRequest = oRequestState.request;
                // The response must have a multipart/x-mixed-replace content type with a boundary
                // parameter, or the throw below sends it to the general catch. The boundary value
                // itself is not used; parts are found by their Content-Type line and blank line.
                oRequestState.response =(HttpWebResponse) myWebRequest.EndGetResponse(ar);

                //檢測是否為MPJPEG服務
                if (oRequestState.response.ContentType.IndexOf("multipart/x-mixed-replace") == -1 ||
                    oRequestState.response.ContentType.IndexOf("boundary=") == -1)
                {
                    //非正確回應
                    throw new Exception("ContentType error!");
                }

                //獲取回應流
                Stream ResponseStream = oRequestState.response.GetResponseStream();
                oRequestState.ResponseStream = ResponseStream;
                // The first read asks for 256 bytes in header mode, where ReadCallBack looks for
                // the next part header.
                oRequestState.BufferSize = 256;
                oRequestState.bReadBoundary = true;

                //請求實時多媒體數據流
                do
                {
                    if (oRequestState == null)
                        return;

                    //start async read stream
                    oRequestState.ResponseStream.BeginRead(oRequestState.BufferRead, 
                                                           oRequestState.BeferBufferSize, 
                                                           oRequestState.BufferSize - oRequestState.BeferBufferSize,
                                                           readCallBackFunc, 
                                                           oRequestState);
                    // Each iteration has exactly one read outstanding. ReadCallBack always sets
                    // WaitReadStream in its finally block once the read completes, and no signal
                    // within intReadTimeOut ends the session with a StreamReadTimeout.
                    bool bSignal = WaitReadStream.WaitOne(intReadTimeOut, false);
                    if (bSignal == false)
                    {
                        throw new StreamReadTimeout();
                    }
                }
                while (oRequestState.IsBreakRead == false);

                // The loop exits only when ReadCallBack has set IsBreakRead. This throw sends that
                // case through the general catch, so the finally block tears the session down the
                // same way as for any failure.
                throw new StreamReadError();
			}
			catch(WebException myWebException)
			{
                // Aborting a request that timed out or was disconnected also arrives here, with a
                // status that no case below matches, so ConnectFailure stays the reported status.
                if (oRequestState.request != null)
				{
                    switch(myWebException.Status)
					{
                        //域名解析不成功、連接不成功、用戶名密碼不正確、NTLM認證錯誤
						case WebExceptionStatus.NameResolutionFailure:
                        // These two cases fall through and keep ConnectFailure.
                        case WebExceptionStatus.ConnectFailure:
                            break;

						case WebExceptionStatus.ProtocolError:
                            // A protocol error carries the HTTP response. Its status code picks
                            // the reported status, and the response is then closed.
                            HttpWebResponse myWebResponse = (HttpWebResponse)myWebException.Response;
							if (myWebResponse.StatusCode  == HttpStatusCode.ProxyAuthenticationRequired 
								|| myWebResponse.StatusCode == HttpStatusCode.Forbidden)
							{
								failureStatus = ConnectFailureStatus.ProxyAuthenticationRequired;
							}	
							else if (myWebResponse.StatusCode  == HttpStatusCode.Unauthorized)
							{
								failureStatus = ConnectFailureStatus.Unauthorized;
							}
							myWebResponse.Close();
							break;
					}
				}
			}
			catch (Exception myException)
			{
                // Every other exception, including the ones the loop throws itself, is only logged
                // here and is reported as failureStatus by the finally block.
                System.Diagnostics.Debug.WriteLine("RespCallback:" + myException.Message);
			}
			finally
			{
                // This runs for every ending of ReadResponse. It clears bConnect, releases the
                // request and response, wakes Disconnect through allDone, and raises
                // ConnectFailure even when a caller's Disconnect caused the ending.
                bConnect = false;
				if (oRequestState.request != null)
				{
                    oRequestState.request.Abort();
				}
                if (oRequestState.response != null)
				{
                    oRequestState.response.Close();
				}

                allDone.Set();//通知連線結束

                OnConnectFailure(connectUri.Host, failureStatus);
            }
		}

        /// <summary>
        /// 非同步讀取回呼方法
        /// </summary>
        private void ReadCallBack(IAsyncResult asyncResult)
        {
            // This is the RequestState that ReadResponse passed to BeginRead.
            RequestState oRequestState = (RequestState)asyncResult.AsyncState;
            if (oRequestState.request == null)
            {
                return;
            }

            try
            {
                Stream responseStream = oRequestState.ResponseStream;

                // End the Asynchronous read.
                int ReadCnt = responseStream.EndRead(asyncResult);
                
                // A read of zero bytes means the server closed the stream. Setting IsBreakRead
                // makes the loop exit after the finally block signals WaitReadStream.
                if (ReadCnt <= 0)
                {
                    oRequestState.IsBreakRead = true;
                    return;
                }
                // BufferRead holds the carried-over bytes first and the new bytes after them,
                // because the read began at offset BeferBufferSize. For example, 40 carried bytes
                // plus 256 new ones give ReadCnt = 296.
                ReadCnt += oRequestState.BeferBufferSize;

                oRequestState.BeferBufferSize = 0;//清零

                //Parser data
                int curBufferSize;
                byte[] beferBuffer = null;
                // In header mode the buffer is searched for part headers. Otherwise it holds only
                // body bytes of the frame in progress, and those are appended to DataFrame.
                if (oRequestState.bReadBoundary)
                {
                    string Boundary = "\r\n\r\n";
                    string ContentType = "Content-Type:";
                    // iStartSearch + iDataLength marks the end of the last frame found in this
                    // buffer. It is the point where the next header search starts and where the
                    // carried-over bytes begin.
                    int iStartSearch = 0;
                    int iDataLength = 0;
                    do
                    {
                        int iStartIndex = iStartSearch + iDataLength;
                        int iTypeStart = 0;
                        int iBoundaryStart = 0;
                        int iBoundaryEnd = 0;
                        String contentHeader;

                        //獲取MJPEG影像類型
                        string text = Encoding.ASCII.GetString(oRequestState.BufferRead, 0, ReadCnt);
                        // ASCII decoding turns each byte into exactly one char, so string indexes
                        // are equal to byte offsets in BufferRead.
                        iTypeStart = text.IndexOf(ContentType, iStartIndex);
                        if (iTypeStart == -1)
                            goto READDATAREADY;

                        iBoundaryStart = text.IndexOf(Boundary, iTypeStart);
                        if (iBoundaryStart == -1)
                        {
                            goto READDATAREADY;
                        }

                        // iBoundaryEnd is the index of the last byte of the blank line. For
                        // example, with iTypeStart 10 and iBoundaryStart 60, iBoundaryEnd is 63
                        // and contentHeader is the 54 chars from 10 to 63.
                        iBoundaryEnd = iBoundaryStart + Boundary.Length - 1;
                        contentHeader = text.Substring(iTypeStart, iBoundaryEnd - iTypeStart + 1);

                        // The parsed content type decides which NetData subclass interprets the
                        // header and, further on, the body.
                        StreamContentType ContentType1 = NetData.ParseContentType(contentHeader);
                        if (ContentType1 == StreamContentType.MPEG4)
                        {
                            objNetData = new MPEG4NetData(contentHeader);
                        }
                        else if (ContentType1 == StreamContentType.MJPEG)
                        {
                            objNetData = new MJPEGNetData(contentHeader);
                        }
                        else if (ContentType1 == StreamContentType.Audio)
                        {
                            objNetData = new AudioNetData(contentHeader);
                        }

                        // A body is assembled only when a NetData object exists and reports a
                        // content length. Otherwise the rest of the buffer is dropped and a new
                        // 256-byte header read starts.
                        if (objNetData != null && objNetData.GetContentLength() != -1)
                        {
                            // Example: the header ends at 99 and ReadCnt is 256, so iStartSearch
                            // is 100 and SetHeaderLength is 156. With a content length of 1000,
                            // CopyLength is 156 and leave is 844.
                            iStartSearch = iBoundaryStart + Boundary.Length;//尋找JPEG Header起始位置
                            iDataLength = objNetData.GetContentLength();//取得JPEG Header長度
                            int SetHeaderLength = ReadCnt - iStartSearch;

                            oRequestState.DataFrame = new byte[iDataLength];
                            int CopyLength = (SetHeaderLength > iDataLength) ? iDataLength : SetHeaderLength;

                            // DataFrame is newly allocated at exactly the content length, so at
                            // most that many body bytes are copied from this buffer.
                            Array.Copy(oRequestState.BufferRead, iStartSearch, oRequestState.DataFrame, oRequestState.DataFrameInsPos, CopyLength);

                            // When the whole body was already in this buffer, the frame is
                            // complete and is delivered at once.
                            if (oRequestState.DataFrameInsPos + CopyLength >= iDataLength)
                            {
                                objNetData.SetNetBuffer(oRequestState.DataFrame);

                                // notify upper layer data receive
                                if (oRequestState.DataFrame.Length > 0)
                                {
                                    if (objNetData.GetType() == typeof(MPEG4NetData))
                                    {
                                        MPEG4NetData myMPEG4NetData = (MPEG4NetData)objNetData;

                                        MPEG4FrameType myType = myMPEG4NetData.GetFrameType();
                                        // A P/B frame before the first key frame has no frame to take its time and size
                                        // from, so it is skipped.
                                        if (myType == MPEG4FrameType.PBFrame && m_LastMpeg4Data == null)
                                            myType = MPEG4FrameType.Unknow;
                                        if (myType == MPEG4FrameType.PBFrame)
                                        {
                                            myMPEG4NetData.SetImageDateTime(m_LastMpeg4Data.GetImageDateTime());
                                            myMPEG4NetData.SetSerialNumber(m_LastMpeg4Data.GetSerialNumber());
                                            myMPEG4NetData.SetFrameRate(m_LastMpeg4Data.GetFrameRate());
                                            myMPEG4NetData.SetImageWidth(m_LastMpeg4Data.GetImageWidth());
                                            myMPEG4NetData.SetImageHeight(m_LastMpeg4Data.GetImageHeight());

                                            myMPEG4NetData.IFrameCreateDateTime = m_LastMpeg4Data.IFrameCreateDateTime;
                                            myMPEG4NetData.GopIndex = m_LastMpeg4Data.GopIndex + 1;
                                        }
                                        else if (myType != MPEG4FrameType.Unknow)
                                        {
                                            // A key frame starts a new group at GopIndex 0. Its
                                            // serial must be greater than the last delivered one;
                                            // for example, 12 after 500 throws, and that ends the
                                            // session.
                                            myMPEG4NetData.IFrameCreateDateTime = myMPEG4NetData.GetCreateDateTime();
                                            myMPEG4NetData.GopIndex = 0;

                                            if (m_LastMpeg4Data != null && myMPEG4NetData.GetSerialNumber() <= m_LastMpeg4Data.GetSerialNumber())
                                            {
                                                throw new Mpeg4DeviceResetExecption();
                                            }

                                        }

                                        // Frames still marked Unknow are neither remembered nor
                                        // delivered.
                                        if (myType != MPEG4FrameType.Unknow)
                                        {
                                            m_LastMpeg4Data = myMPEG4NetData;
                                            OnReceiveData(objNetData);
                                        }
                                    }
                                    else
                                    {
                                        OnReceiveData(objNetData);
                                    }
                                }

                                // These resets prepare DataFrame for the next frame.
                                oRequestState.DataFrameInsPos = 0;
                                oRequestState.DataFrame = null;
                            }
                            else
                            {
                                // The body continues in later reads, which append after the bytes
                                // that were copied here.
                                oRequestState.DataFrameInsPos += CopyLength;
                            }

                            // If leave is negative, the buffer holds data beyond this frame.
                            // Neither branch below is taken, and the loop searches for the next
                            // Content-Type after the frame. For example, a content length of 100
                            // with 156 bytes available gives leave -56.
                            int leave = iDataLength - SetHeaderLength;
                            if (leave > 0)
                            {
                                //not ready frame data
                                curBufferSize = leave;

                                // In body mode the next read asks for exactly the 844 missing
                                // bytes of the example, so it cannot run into the next part.
                                oRequestState.bReadBoundary = false;
                                goto READMOER;
                            }
                            else if (leave == 0)
                            {
                                // The frame ended exactly at the buffer end, so nothing is carried
                                // over and a fresh 256-byte header read follows.
                                curBufferSize = 256;
                                oRequestState.bReadBoundary = true;
                                goto READMOER;
                            }
                        }
                        else
                        {
                            curBufferSize = 256;
                            oRequestState.bReadBoundary = true;
                            goto READMOER;
                        }

                    } while (true);

                    // The code gets here when no further complete header is found. Bytes after the
                    // last frame may hold a partial header, so they are kept.
                    READDATAREADY:;
                    //保留未處理的資料,下次讀取時接續
                    int iRemainStart = iStartSearch + iDataLength;
                    if (ReadCnt > iRemainStart)
                    {
                        oRequestState.BeferBufferSize = ReadCnt - iRemainStart;
                        beferBuffer = new byte[oRequestState.BeferBufferSize];
                        System.Array.Copy(oRequestState.BufferRead, iRemainStart, beferBuffer, 0, beferBuffer.Length);
                    }
                    curBufferSize = 256 + oRequestState.BeferBufferSize;
                    oRequestState.bReadBoundary = true;
                }
                else
                {
                    // Reads in body mode start at offset 0 and ask for at most the remaining
                    // length, so ReadCnt bytes always fit in DataFrame.
                    System.Array.Copy(oRequestState.BufferRead, 0, oRequestState.DataFrame, oRequestState.DataFrameInsPos, ReadCnt);
                    oRequestState.DataFrameInsPos += ReadCnt;
                    if (oRequestState.DataFrame.Length == oRequestState.DataFrameInsPos)
                    {
                        // A completed frame goes through the same MPEG4 key-frame and P/B handling
                        // as in header mode before it is delivered.
                        objNetData.SetNetBuffer(oRequestState.DataFrame);
                        if (objNetData.GetType() == typeof(MPEG4NetData))
                        {
                            MPEG4NetData myMPEG4NetData = (MPEG4NetData)objNetData;

                            MPEG4FrameType myType = myMPEG4NetData.GetFrameType();
                            // A P/B frame before the first key frame has no frame to take its time and size
                            // from, so it is skipped.
                            if (myType == MPEG4FrameType.PBFrame && m_LastMpeg4Data == null)
                                myType = MPEG4FrameType.Unknow;
                            if (myType == MPEG4FrameType.PBFrame)
                            {
                                myMPEG4NetData.SetImageDateTime(m_LastMpeg4Data.GetImageDateTime());
                                myMPEG4NetData.SetSerialNumber(m_LastMpeg4Data.GetSerialNumber());
                                myMPEG4NetData.SetFrameRate(m_LastMpeg4Data.GetFrameRate());
                                myMPEG4NetData.SetImageWidth(m_LastMpeg4Data.GetImageWidth());
                                myMPEG4NetData.SetImageHeight(m_LastMpeg4Data.GetImageHeight());

                                myMPEG4NetData.IFrameCreateDateTime = m_LastMpeg4Data.IFrameCreateDateTime;
                                myMPEG4NetData.GopIndex = m_LastMpeg4Data.GopIndex + 1;
                            }
                            else if (myType != MPEG4FrameType.Unknow)
                            {
                                myMPEG4NetData.IFrameCreateDateTime = myMPEG4NetData.GetCreateDateTime();
                                myMPEG4NetData.GopIndex = 0;

                                if (m_LastMpeg4Data != null && myMPEG4NetData.GetSerialNumber() <= m_LastMpeg4Data.GetSerialNumber())
                                {
                                    throw new Mpeg4DeviceResetExecption();
                                }

                            }

                            if (myType != MPEG4FrameType.Unknow)
                            {
                                m_LastMpeg4Data = myMPEG4NetData;
                                OnReceiveData(objNetData);
                            }
                        }
                        else
                        {
                            OnReceiveData(objNetData);
                        }

                        oRequestState.DataFrameInsPos = 0;
                        oRequestState.DataFrame = null;
                        curBufferSize = 256;
                        oRequestState.bReadBoundary = true;
                    }
                    else
                    {
                        // The next read asks only for the bytes this frame still needs.
                        curBufferSize = oRequestState.DataFrame.Length - oRequestState.DataFrameInsPos;
                    }
                }

                READMOER:;
                oRequestState.BufferSize = curBufferSize;

                // Clearing IsBreakRead keeps the ReadResponse loop issuing reads.
                oRequestState.IsBreakRead = false;

                // The carried-over bytes are moved to the start of BufferRead, where the next
                // BeginRead appends after them. More than 256 carried bytes are dropped instead,
                // and the next read fills from offset 0.
                if (oRequestState.BeferBufferSize > 0)
                {
                    if (oRequestState.BeferBufferSize <= 256)
                    {
                        System.Array.Copy(beferBuffer, 0, oRequestState.BufferRead, 0, beferBuffer.Length);
                    }
                    else
                        oRequestState.BeferBufferSize = 0;
                }

                return;
            }
            catch (WebException ex)
            {
                // Every catch below sets IsBreakRead. The finally block then wakes the loop, which
                // exits and lets ReadResponse end the session.
                System.Diagnostics.Debug.WriteLine("WebException ReadCallBack: " + ex.Message);
                oRequestState.IsBreakRead = true;

                return;
            }
            catch (IOException ex)
            {
                System.Diagnostics.Debug.WriteLine("IOException ReadCallBack: " + ex.Message);
                oRequestState.IsBreakRead = true;

                return;
            }
            catch (Mpeg4DeviceResetExecption ex)
            {
                // A device reset is handled like any other read error: the session ends and
                // ConnectFailure is raised.
                System.Diagnostics.Debug.WriteLine("Mpeg4DeviceResetExecption: " + ex.Message);
                oRequestState.IsBreakRead = true;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("ReadCallBack: " + ex.Message);
                oRequestState.IsBreakRead = true;

                return;
            }
            finally
            {
                //通知繼續讀
                WaitReadStream.Set();
            }
        }

        /// <summary>
        /// 請求逾時狀態回呼
        /// </summary>
        private void RequestTimeoutCallback(object state, bool timedOut)
        {
            // This runs once, either when the response arrives or when intRequestTimeOut expires.
            // Only the timeout case acts, and the abort makes EndGetResponse in ReadResponse throw
            // a WebException, which ends the attempt.
            RequestState myRequestState = state as RequestState;
            if (myRequestState != null)
            {
                //是否逾時
                if (timedOut)
                {
                    if (myRequestState.request != null)
                    {
                        //中斷讀取
                        myRequestState.request.Abort();
                    }
                }
            }
        }
	}
    #endregion
}
