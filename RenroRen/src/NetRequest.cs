/*
 * Sends HTTP GET requests to host:port plus path plus query using HttpWebRequest's async API, and
 * delivers the result to RequestComplete handlers or to a WaitRequest caller. Each call builds a
 * RequestState and starts BeginGetResponse together with a thread-pool timeout wait. respCallback
 * then ends the response and chains readCallBack, which appends 1028-byte reads to a MemoryStream
 * until a read returns zero. OnComplete turns the body into text for text/html or bytes otherwise,
 * raises RequestComplete, and sets CompleteSignal, which WaitRequest blocks on. An instance keeps
 * a single current RequestState, timeout flag and last message, so overlapping requests on one
 * instance share them.
 */
using System;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Security;
using System.Threading;

namespace RenroRen
{
	/// <summary>
	/// 
	/// The NetRequest class
	/// 
	/// </summary>
	public class NetRequest
	{
		/// <summary>
		/// With m_UserName null, each request is built without an Authorization header.
		/// </summary>
		public NetRequest(string strHostname, int port, WebProxy wp)
		{
			m_hostname	= strHostname;
			m_port		= port;
			m_UserName  = null;
			m_Password  = null;
			m_WebProxy  = wp;
		}

		public NetRequest(string strHostname, int port, WebProxy wp, string UserName, string Password) : this(strHostname, port, wp)
		{
			m_UserName  = UserName;
			m_Password  = Password;
		}
		#region Private field

		/// <summary>
		/// Each asynchronous read asks for up to 1028 bytes.
		/// </summary>
		private	const	int		BUFFER_SIZE = 1024 + 4;
		private string	m_hostname = null;
		private	int		m_port = 80;
		private	string	m_AbsolutePath = "";
		/// <summary>
		/// In milliseconds. It bounds both the wait for the response headers and each single body
		/// read.
		/// </summary>
		private	int		m_timeout = 10000;

		private	string	m_lastMessage = null;
		private	object	m_context;

		private	string	m_UserName;
		private	string	m_Password;

		private WebProxy m_WebProxy;

		/// <summary>
		/// Set by RspTimeoutCallback. The next OnComplete then skips raising RequestComplete,
		/// because the timeout already raised it, and clears the flag.
		/// </summary>
		private bool m_TimedOutFlag = false;

		private	string	m_strRespType = "";
		#endregion
		
		/// <summary>
		/// 
		/// Trivial class to hold everything that is important about a single asynchronous
		/// request and response.
		/// 
		/// </summary>
		public class RequestState
		{
			#region Private Fileld

			/// <summary>
			/// Allocated in the constructor and reused for every chained read; each chunk is copied
			/// into m_memstream before the next read.
			/// </summary>
			private	byte[]				m_buffer;
			private HttpWebRequest		m_request;
			private HttpWebResponse		m_response;
			private	Stream				m_streamResponse;
			private	MemoryStream		m_memstream = new MemoryStream();

			private string				m_contentType;

			private string				strResponseMessage = "";

			private int					miTimeOut;

			private Encoding			enc;

			private string				m_strRespType = "";

			private WebProxy				m_WebProxy;

			private bool				bProxyAuthenticationRequired = false;

			#endregion

			/// <summary>
			/// RequestState constructor.
			/// </summary>
			public RequestState(string strHostname, int port, string strAbsolutePath, string strRequest, int timeout, WebProxy wp)
			{
				try
				{
					m_buffer = new byte[BUFFER_SIZE];
					
					Uri uri = new Uri("http://" + strHostname + ":" + Convert.ToString(port) + strAbsolutePath + strRequest);
					
					m_request = (HttpWebRequest)WebRequest.Create(uri);
					
					WebHeaderCollection whcAdd = m_request.Headers; 
					
					whcAdd.Set("Cache-Control","no-cache");
					
					miTimeOut = timeout;

					m_WebProxy = wp;
				}
				catch (WebException webEx)
				{
					throw webEx;
				}
				catch (Exception ex)
				{
					throw ex;
				}
			}

			public RequestState(string strHostname, int port, string strAbsolutePath, string strRequest,
				int timeout, WebProxy wp, string UserName, string Password) :
				this(strHostname, port, strAbsolutePath, strRequest, timeout, wp)
			{
				string	UserPass = UserName + ":" + Password;

				// The username and password are joined as "name:password", turned into ASCII bytes
				// and base64-encoded. Encoding.ASCII maps non-ASCII characters to '?' before
				// encoding.
				string	AuthInfo = "Basic " + Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(UserPass));
				
				m_request.Headers.Set("Authorization", AuthInfo);
			}

			~RequestState()
			{
				// The finalizer closes the accumulated body stream.
				m_request = null;

				if(m_memstream != null)
					m_memstream.Close();
			}

			public HttpWebRequest GetRequestObject()
			{
				return m_request;
			}

			/// <summary>
			/// 
			/// Do asynchronous request
			/// 
			/// </summary>
			public IAsyncResult BeginGetResponse(AsyncCallback cb, WaitOrTimerCallback timeoutCb)
			{
				IAsyncResult result = null;
				// Mono's HttpWebRequest finishes on the caller's SynchronizationContext; on a form's
				// thread, blocked in WaitRequest, that never comes, so the request starts without it.
				SynchronizationContext callerContext = SynchronizationContext.Current;
				SynchronizationContext.SetSynchronizationContext(null);

				try
				{
					m_request.Proxy = m_WebProxy;

					// Passing this RequestState as the async state is how respCallback and
					// readCallBack recover it.
					result = m_request.BeginGetResponse(cb, this);

					NetRequest.TaskInfo taskinfo = new TaskInfo();

					taskinfo.webRequest = this.m_request;
				
					// executeOnlyOnce is true, so the callback runs once. It runs with timedOut
					// false when the response arrives, or true after miTimeOut ms. TaskInfo gives
					// the callback the request to abort and the handle to unregister.
					taskinfo.Handle = ThreadPool.RegisterWaitForSingleObject(result.AsyncWaitHandle,
                        timeoutCb, taskinfo , miTimeOut, true);
				}
				catch (WebException webEx)
				{
					throw webEx;
				}
				catch (Exception ex)
				{
					throw ex;
				}
				finally
				{
					SynchronizationContext.SetSynchronizationContext(callerContext);
				}

				return result;
			}

			/// <summary>
			/// 
			/// Finish request
			/// 
			/// </summary>
			public void EndGetResponse(IAsyncResult rs)
			{
				try
				{
					m_response = (HttpWebResponse)m_request.EndGetResponse(rs);

					// Parameters are dropped, so "text/html; charset=utf-8" becomes "text/html".
					m_contentType = m_response.ContentType.Split(';')[0].Trim();
				}
				catch (WebException webEx)
				{
					WebExceptionStatus status = webEx.Status;

					// A 407 or 403 status marks ProxyAuthenticationRequired. The error response is
					// closed and the exception rethrown, so respCallback reports failure through
					// OnComplete.
					if(status == WebExceptionStatus.ProtocolError)
					{
						HttpWebResponse errorResponse = (HttpWebResponse)webEx.Response;

						if(errorResponse.StatusCode == HttpStatusCode.ProxyAuthenticationRequired
							|| errorResponse.StatusCode == HttpStatusCode.Forbidden
							)
						{
							bProxyAuthenticationRequired = true;
						}

						errorResponse.Close();
					}

					throw webEx;
				}
				catch (IOException ioEx)
				{
					throw ioEx;
				}
				catch (Exception ex)
				{
					throw ex;
				}
			}
			
			/// <summary>
			/// 
			/// Do asynchronous read 
			/// 
			/// </summary>
			public void BeginRead(AsyncCallback cb)
			{
				try
				{
					// Runs again for every chained read. Each read starts at the current position
					// of the same response, and its result goes to readCallBack.
					m_streamResponse = m_response.GetResponseStream();
				
					IAsyncResult readResult = m_streamResponse.BeginRead(m_buffer, 0, m_buffer.Length, cb, this);  // 將作用中的非同步讀取作業開始

					// Blocks the thread running the callback until this read completes or the timeout
					// runs out. On timeout both streams are closed, which ends the pending read.
					if (!readResult.AsyncWaitHandle.WaitOne(miTimeOut, false))
                    {
						// caller of EndRead触发close m_streamResponse stream
						if (m_streamResponse != null)
							m_streamResponse.Close();

						// caller of EndGetResponse触发close m_response stream
						if (m_response != null)
							m_response.Close();

						throw new System.IO.IOException("BeginRead Timed out!");
                    }
				}
				catch (WebException webEx)
				{
					throw webEx;
				}
				catch (IOException ioEx)
				{
					throw ioEx;
				}
				catch (Exception ex)
				{
					throw ex;
				}
			}

			/// <summary>
			/// Deal with read content
			/// 
			/// </summary>
			public int EndRead(IAsyncResult rs)
			{
				try
				{
					// A positive size is appended to m_memstream and returned. Zero marks the end
					// of the body: both streams are closed, nulled and 0 is returned, which
					// readCallBack treats as completion.
					int size = m_streamResponse.EndRead(rs);

					if(size>0)
                    {
                        m_memstream.Write(m_buffer, 0, size);
						return size;
					}
					else
					
					{
						//防止AsyncCallback没有通知 远程端已经断开, 所以此处手动关闭streams
						// 客户端关闭远程端Stream & Response后再写进IP卡，造成IP卡锁死400秒以上才恢复情况
						if (m_streamResponse != null)
						{
							m_streamResponse.Close();
							m_streamResponse = null;
						}
						// caller of EndGetResponse触发close m_response stream
						if (m_response != null)
						{
							m_response.Close();
							m_response = null;
						}
					}
				}
				catch (Exception ex)
				{
					throw ex;
				}
				
				return 0;
			}

			public void complete(out string contentType, out MemoryStream memStream, out string strRecevice)
			{
				contentType = "";
				
				memStream = new MemoryStream();

				strRecevice = "";

				try
				{
					if(m_memstream != null)
					{
						// The body is decoded as text when either the requested type or the
						// server's type is text/html; the raw bytes are copied into memStream in
						// every case.
						if( m_strRespType == "text/html" || m_contentType == "text/html")
						{
							byte[] bytes = m_memstream.ToArray();

							try
							{
								// Ansi Charset => ansi plane , un-ansi plane
								enc = Encoding.Default;

								strResponseMessage = enc.GetString(bytes, 0, bytes.Length);
							}
							catch
							{
								// default ansi plane
								strResponseMessage = Encoding.ASCII.GetString(bytes, 0, bytes.Length);
							}

							strRecevice = this.strResponseMessage;
						}
						else
						{
							strResponseMessage = "";

							strRecevice = "";
						}
					}
					
					m_memstream.WriteTo(memStream);
					
					// Type resolution examples: requested "image/jpeg" with server "text/html"
					// gives "text/html"; any other requested type wins over the server's. With no
					// requested type, the server's type is used and also stored as m_strRespType.
					if(m_strRespType != "")
					{
						//在某些Server，明明请求的是image/jpeg，但返回的是text/htm
						if(m_strRespType == "image/jpeg" && m_contentType == "text/html")
						{
							m_contentType = contentType = "text/html";
						}
						else
						{
							m_contentType = contentType = m_strRespType;
						}
					}
					else
					{
						contentType = m_strRespType = m_contentType;
					}
				}
				catch(Exception ex)
				{
					throw ex;
				}
			}

			/// <summary>
			/// 
			/// 返回的字符型信息
			/// 
			/// </summary>
			public string ResponseMessage
			{
				get { return strResponseMessage; }
			}

			/// <summary>
			/// 
			/// 返回的流信息
			/// 
			/// </summary>
			public MemoryStream ResponseMemoryStream
			{
				get
				{
					// Each call returns a new copy of the body. WriteTo leaves the copy's position
					// at its end.
					MemoryStream ms = new MemoryStream();

					m_memstream.WriteTo(ms);

					return ms;
				}
			}

			/// <summary>
			/// Read buffer
			/// </summary>
			public byte[] GetBuffer()
			{
				return m_buffer;
			}

			public string SpecifiedRespType
			{
				set { m_strRespType = value; }

				get { return m_strRespType; }
			}

			public bool ProxyAuthenticationRequired
			{
				get { return bProxyAuthenticationRequired; }
			}
		}

		/// <summary>
		/// TimedOut 
		/// </summary>
		public class TaskInfo
		{
			/// <summary>
			/// Written by BeginGetResponse after the wait is registered, and read by
			/// RspTimeoutCallback.
			/// </summary>
			public RegisteredWaitHandle Handle = null;
			public HttpWebRequest webRequest = null;
		}

		/// <summary>
		/// Signaled when a request completes
		/// </summary>
		public AutoResetEvent CompleteSignal = new AutoResetEvent(false);

		#region Public Events
		
		public event NetCompleteCallBack RequestComplete;

		#endregion

		#region Public Properties
		
		public string Hostname
		{
			get{ return m_hostname; }
			set{ m_hostname=value; }
		}

		public int Port
		{
			get{ return m_port; }
			set{ m_port=value; }
		}

		public string AbsolutePath
		{
			get{ return m_AbsolutePath; }
			set{ m_AbsolutePath=value; }
		}

		public int Timeout
		{
			get{ return m_timeout; }
			set{ m_timeout=value; }
		}

		public string LastMessage
		{
			get{ return m_lastMessage; }
		}

		/// <summary>
		/// 
		/// User data
		/// 
		/// </summary>
		public object Context
		{
			set{ m_context = value; }

			get{ return m_context;	}
		}

		/// <summary>
		/// 
		/// SpecifiedRespType
		/// 
		/// </summary>
		public string SpecifiedRespType 
		{
			set{ m_strRespType = value; }

			get{ return m_strRespType; }
		}

		#endregion

		/// <summary>
		/// 
		/// SetBasicCredential
		/// 
		/// </summary>
		public void SetBasicCredential(string UserName, string Password)
		{
			// Empty strings pass this check; only null is rejected.
			if(UserName == null || Password == null)
				throw new System.NullReferenceException("No specify UserName or Password!");

			m_UserName = UserName;

			m_Password = Password;
		}

		/// <summary>
		/// 
		/// Do it at main thread
		/// 
		/// Call asynchronous method, then wait backdata occur
		/// 
		/// </summary>
		public string WaitRequest(string strAbsolutePath, string strRequest)
		{
			try
			{
				this.m_AbsolutePath = strAbsolutePath;

				if(m_UserName == null)
					RState = new RequestState(m_hostname, m_port, m_AbsolutePath, strRequest, m_timeout, m_WebProxy);
				else
					RState = new RequestState(m_hostname, m_port, m_AbsolutePath, strRequest, m_timeout, m_WebProxy, m_UserName, m_Password);

				RState.SpecifiedRespType = SpecifiedRespType;

				// Reset before starting the request so an earlier Set cannot release this wait
				// early.
				CompleteSignal.Reset();

				RState.BeginGetResponse(new AsyncCallback(respCallback), new WaitOrTimerCallback(RspTimeoutCallback));

				// This wait has no timeout of its own. On timeout RspTimeoutCallback aborts the
				// request, and the resulting failure in respCallback reaches OnComplete, which
				// sets the signal. Read timeouts reach OnComplete through the IOException that
				// BeginRead throws.
				CompleteSignal.WaitOne();

				// ResponseMessage holds text only when the body was treated as text/html;
				// otherwise it is empty. A failure to start returns the exception message instead.
				return RState.ResponseMessage;
			}
			catch(WebException webEx)
			{
				this.m_lastMessage = webEx.Message;

				return m_lastMessage;
			}
			catch(IOException ioEx)
			{
				this.m_lastMessage = ioEx.Message;

				return m_lastMessage;
			}
			catch(NullReferenceException nrEx)
			{
				this.m_lastMessage = nrEx.Message;

				return m_lastMessage;
			}
		}

		/// <summary>
		/// 
		/// Do it at main thread
		/// 
		/// Call asynchronous method, then wait backdata occur
		/// 
		/// </summary>
		public string WaitRequest(string strAbsolutePath, string strRequest, out MemoryStream memStream)
		{
			// Unlike the string-only overload, this one returns null on a failure to start, and
			// memStream is then an empty stream.
			memStream = new MemoryStream();

			try
			{
				this.m_AbsolutePath = strAbsolutePath;

				if(m_UserName == null)
					RState = new RequestState(m_hostname, m_port, m_AbsolutePath, strRequest, m_timeout, m_WebProxy);
				else
					RState = new RequestState(m_hostname, m_port, m_AbsolutePath, strRequest, m_timeout, m_WebProxy, m_UserName, m_Password);

				RState.SpecifiedRespType = SpecifiedRespType;

				CompleteSignal.Reset();

				RState.BeginGetResponse(new AsyncCallback(respCallback), new WaitOrTimerCallback(RspTimeoutCallback));

				CompleteSignal.WaitOne();

				memStream = RState.ResponseMemoryStream;

				// The copy comes back positioned at its end, so it is rewound for the caller.
				memStream.Position = 0;

				return RState.ResponseMessage;
			}
			catch(WebException webEx)
			{
				this.m_lastMessage = webEx.Message;

				return null;
			}
			catch(IOException ioEx)
			{
				this.m_lastMessage = ioEx.Message;

				return null;
			}
			catch(NullReferenceException nrEx)
			{
				this.m_lastMessage = nrEx.Message;

				return null;
			}
		}

		/// <summary>
		/// 
		/// Do it at main thread
		/// 
		/// Call asynchronous method, then wait backdata occur
		/// 
		/// </summary>
		public string WaitRequest(string strAbsolutePath, string strRequest, out byte[] buffer)
		{
			// buffer stays null when the request fails to start.
			buffer = null;

			try
			{
				this.m_AbsolutePath = strAbsolutePath;

				if(m_UserName == null)
					RState = new RequestState(m_hostname, m_port, m_AbsolutePath, strRequest, m_timeout, m_WebProxy);
				else
					RState = new RequestState(m_hostname, m_port, m_AbsolutePath, strRequest, m_timeout, m_WebProxy, m_UserName, m_Password);

				RState.SpecifiedRespType = SpecifiedRespType;

				CompleteSignal.Reset();

				RState.BeginGetResponse(new AsyncCallback(respCallback), new WaitOrTimerCallback(RspTimeoutCallback));

				CompleteSignal.WaitOne();

				// This returns a copy of every byte received for the whole body.
				buffer = RState.ResponseMemoryStream.ToArray();

				return RState.ResponseMessage;
			}
			catch(WebException webEx)
			{
				this.m_lastMessage = webEx.Message;

				return null;
			}
			catch(IOException ioEx)
			{
				this.m_lastMessage = ioEx.Message;

				return null;
			}
			catch(NullReferenceException nrEx)
			{
				this.m_lastMessage = nrEx.Message;

				return null;
			}
		}
		
		/// <summary>
		/// 发出异步请求，不等待结果
		/// </summary>
		public void DoRequest(string strAbsolutePath, string strRequest)
		{
			// Does not reset or wait on CompleteSignal; the result arrives only through
			// RequestComplete. Only WebException records LastMessage here; IOException and
			// NullReferenceException are dropped silently.
			try
			{
				this.m_AbsolutePath = strAbsolutePath;

				if(m_UserName == null)
					RState = new RequestState(m_hostname, m_port, m_AbsolutePath, strRequest, m_timeout, m_WebProxy);
				else
					RState = new RequestState(m_hostname, m_port, m_AbsolutePath, strRequest, m_timeout, m_WebProxy, m_UserName, m_Password);

				RState.SpecifiedRespType = SpecifiedRespType;

				RState.BeginGetResponse(new AsyncCallback(respCallback), new WaitOrTimerCallback(RspTimeoutCallback));
			}
			catch(WebException webEx)
			{
				this.m_lastMessage = webEx.Message;
			}
            catch(IOException)
            {
            }
            catch(NullReferenceException)
            {
            }
		}

		/// <summary>
		/// 
		/// Call AbortRequest
		/// 
		/// </summary>
		public void AbortRequest()
		{
			try
			{
				// Exceptions are swallowed, including the case where no request has been made yet
				// and RState is null.
				this.RState.GetRequestObject().Abort();
			}
			catch(Exception)
			{
			}
		}

		private	RequestState		RState;

		/// <summary>
		/// 
		/// Deal with backdata
		/// 
		/// </summary>
		private void respCallback(IAsyncResult rs)
		{
			// Success chains the first body read. Any exception ends the request through
			// OnComplete with failure, which still sets CompleteSignal.
			RequestState state = (RequestState)rs.AsyncState;
				
			try
			{
				state.EndGetResponse(rs);

				state.BeginRead(new AsyncCallback(readCallBack));   // 將作用中的非同步讀取作業開始
			}
			catch (WebException webEx)
			{
				m_lastMessage = webEx.Message;

				this.OnComplete(state, false);
			}
			catch (NullReferenceException nrEx)
			{
				m_lastMessage = nrEx.Message;

				this.OnComplete(state, false);
			}
			catch (Exception ex)
			{
				m_lastMessage = ex.Message;

				this.OnComplete(state, false);
			}
		}

		/// <summary>
		/// 
		/// Deal with read content
		/// 
		/// </summary>
		private void readCallBack(IAsyncResult rs)
		{
			RequestState state = (RequestState)rs.AsyncState;

			try
			{
				// Reads keep chaining until EndRead returns 0, and only then is the request
				// reported as successful.
				int size = state.EndRead(rs);

				if(size>0)
					state.BeginRead(new AsyncCallback(readCallBack));   // 將作用中的非同步讀取作業開始
				else
					this.OnComplete(state, true);
			}
			catch (WebException webEx)
			{
				m_lastMessage = webEx.Message;

				this.OnComplete(state, false);
			}
			catch (NullReferenceException nrEx)
			{
				m_lastMessage = nrEx.Message;

				this.OnComplete(state, false);
			}
            catch (Exception ex)
            {
                m_lastMessage = ex.Message;

                this.OnComplete(state, false);
            }
        }

		/// <summary>
		/// 
		/// Deal with timeout content
		/// 
		/// </summary>
		private void RspTimeoutCallback(object state, bool timedOut)
		{
			// When the response arrives first, timedOut is false and only the registration is
			// removed. On timeout the "TIMED OUT" args are raised, handler exceptions are
			// swallowed, and the request is aborted so the pending callback fails into OnComplete.
			TaskInfo taskInfo = (TaskInfo)state;

			if(taskInfo != null)
			{
				if(timedOut && taskInfo.webRequest != null)
				{
					m_TimedOutFlag = true;

					NetCompleteEventArgs args = new NetCompleteEventArgs(false, NetCompleteEventArgs.DataType.String, 
						new NetCompleteEventArgs.ReceviceData("TIMED OUT", null));

					args.Context = this.Context;

					if(RequestComplete != null)
					{
						try				
						{
							RequestComplete(this, args);
						}
						catch(Exception) 
						{
                        }
					}
					taskInfo.webRequest.Abort();
				}

				if(taskInfo.Handle != null)
					taskInfo.Handle.Unregister(null);
			}
		}

		/// <summary>
		/// 
		/// Outside itself, add OnRequestComplete handle
		/// 
		/// </summary>
		public void AddOnRequestComplete(NetCompleteCallBack handler)
		{
			// The null branch and += give the same delegate; either way the handler is added once
			// per call.
			if(RequestComplete == null)
				RequestComplete = handler;
			else
				RequestComplete += handler;
		}

		/// <summary>
		/// 
		/// Outside itself, remove OnRequestComplete handle
		/// 
		/// </summary>
		public void RemoveOnRequestComplete(NetCompleteCallBack handler)
		{
			RequestComplete -= handler;
		}

		/// <summary>
		/// 
		/// Triger self OnRequestComplete handle
		/// 
		/// </summary>
		protected virtual void OnComplete(RequestState state,bool bSuccess)
		{
			string contentType;

			MemoryStream memStream;

			string strRecevice;

			// complete runs even on failure so the content type is resolved. A failed non-text
			// result carries a null stream.
			state.complete(out contentType, out memStream, out strRecevice);

			// While the timeout flag is set, this completion raises no event, because
			// RspTimeoutCallback already reported it.
			if(m_TimedOutFlag == false)
			{
				if(RequestComplete != null)
				{
					if(contentType == "text/html")
					{
						NetCompleteEventArgs requestArgs = 
							new NetCompleteEventArgs(bSuccess, NetCompleteEventArgs.DataType.String, 
							new NetCompleteEventArgs.ReceviceData(strRecevice, null));

						requestArgs.Context = Context;

						requestArgs.ProxyAuthenticationRequired = state.ProxyAuthenticationRequired;

						RequestComplete(this, requestArgs);					
					}
					else
					{
						NetCompleteEventArgs requestArgs = 
							new NetCompleteEventArgs(bSuccess, NetCompleteEventArgs.DataType.Memory, 
							new NetCompleteEventArgs.ReceviceData(null, bSuccess ? memStream : null));

						requestArgs.Context = Context;

						requestArgs.ProxyAuthenticationRequired = state.ProxyAuthenticationRequired;

						RequestComplete(this, requestArgs);	
					}
				}
			}
			else
			{
				m_TimedOutFlag = false;
			}

			// Set on every path, so WaitRequest is released whether the request succeeded, failed
			// or timed out.
			CompleteSignal.Set();
		}
	}
}
