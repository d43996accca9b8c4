/*
 * Represents one MPEG-4 video chunk. SetNetBuffer classifies the frame from its leading start code
 * and reads alarm bits from the MIME header. For IFrame or VOL chunks it also reads the time, tag
 * number, frame rate and resolution. Each header value is found by keyword and ends at the next
 * CRLF. Every parse step swallows its own exceptions, so a missing or malformed value leaves its
 * field at the default. Getters expose the results, and internal setters plus the
 * IFrameCreateDateTime and GopIndex properties allow those values to be overwritten from outside
 * the parsing path.
 */
using System;

namespace RenroRen
{
	/// <summary>
	/// 管理和保存MPEG4的类型。
	/// 可以标记为I帧或PB帧，然后获得相关的Image和Alarm信息。
	/// </summary>
	public class MPEG4NetData: NetData
	{
		/******************
		 * 单类独有的字段   *
		 * ***************/
		protected string msDateTimeWords = "X-Time:";
		protected string msSerialNumberWords = "X-Tag:";
		protected string msAlarmWords = "X-Alarm:";
		protected string msFramerateWords = "X-Framerate:";
		protected string msImageResolutionWords = "X-Resolution:";

		/// <summary>
		/// Stays Unknow unless parseFrameType recognises a start code or a caller presets it
		/// through SetNetBuffer(buffer, type).
		/// </summary>
		protected	MPEG4FrameType		m_FrameType = MPEG4FrameType.Unknow;
		
		//帧头信息
		protected	int					m_ImageWidth = 0;
		/// <summary>
		/// These defaults (0, MinValue) remain on any chunk that is neither IFrame nor VOL, or
		/// whose header lacks the field.
		/// </summary>
		protected	int					m_ImageHeight = 0;
		protected	DateTime			m_ImageDateTime = DateTime.MinValue;
		protected	uint				m_SerialNumber = 0;
		protected	int					m_FrameRate = 0;


		//报警信息
		protected	bool				m_isSensorAlarm = false;
		/// <summary>
		/// All alarm flags stay false when "X-Alarm:" is missing, unparsable or zero.
		/// </summary>
		protected	bool				m_isMotionAlarm = false;
		protected	bool				m_isAlarmDuration = false;		//报警持续标志
		protected	bool				m_confirmSensorAlarmDuration = false;		//确认标志
		protected	bool				m_confirmMotionAlarmDuration = false;		//确认标志

		/// <summary>
		/// No parsing step fills this or GopIndex; they hold only what outside code assigns through
		/// the properties.
		/// </summary>
		DateTime					m_IFrameCreateDateTime = DateTime.MinValue;

		int							m_GopIndex = 0;

		public MPEG4NetData(string strMIME)
			: base(StreamContentType.MPEG4, strMIME)
		{
		}

		/// <summary>
		/// 载入MPEG4码流数据
		/// </summary>
		/// <param name="buffer"></param>
		public override void SetNetBuffer(byte[] buffer)
		{
 			// The frame type must be decided before the IFrame/VOL test below, so parseFrameType
 			// runs first and the header fields are read only afterwards.
 			base.SetNetBuffer(buffer);

			//httpd有可能返回不正确的长度
			this.miContentLength = buffer.Length;

			//解析帧类型
			parseFrameType(buffer);

			//解析报警信息
			parseAlarmInfo();

			//如果是I帧或者VOP，则继续解析时间信息等
			//VOP的SN用于重新设置原有I帧的时间信息

			if(m_FrameType == MPEG4FrameType.IFrame || m_FrameType == MPEG4FrameType.VOL)
			{
				//解析图像时间
				parseImageDateTime();
				
				//解析有效的序列号
				parseSerialNumber();
				
				//解析帧速率
				parseFrameRate();

				//解析分辨率
				parseImageResolution();
			}
		}

		/// <summary>
		/// 允许外部使用确定的类型！
		/// </summary>
		/// <param name="buffer"></param>
		/// <param name="type"></param>
		public void SetNetBuffer(byte[] buffer, MPEG4FrameType type)
		{
			// parseFrameType runs inside SetNetBuffer and overwrites this value whenever it
			// recognises a start code. The caller's type therefore survives only for chunks whose
			// leading bytes match neither pattern.
			m_FrameType = type;

			SetNetBuffer(buffer);
		}

		/// <summary>
		/// Example: 00 00 01 B6 followed by 0x40 gives 0x40 &amp; 0xC0 = 0x40, so PBFrame; followed
		/// by 0x10 it gives 0, so IFrame. A chunk starting 00 00 01 01 is VOL. Any exception is
		/// swallowed and the type is left as it was.
		/// </summary>
		private void parseFrameType(byte[] buffer)
		{
			try
			{
				if(buffer.Length >= 4)
				{
					//I-Frame
					if(buffer[0] == 0 && buffer[1] == 0 && buffer[2] == 1 && buffer[3] == 0xB6)
					{
						//判断紧跟开始码后的第一个byte的高2bit是否为‘00’
						//如果不为‘00’,那么是PBFrame
						//否则是IFrame
                        if((buffer[4] & 0xC0)>0)
                            m_FrameType = MPEG4FrameType.PBFrame;
                        else
							m_FrameType = MPEG4FrameType.IFrame;
					}
					//I-VOP
					else if(buffer[0] == 0 && buffer[1] == 0 && buffer[2] == 1 && buffer[3] == 0x01)
					{
                        m_FrameType = MPEG4FrameType.VOL;
					}
				}
			}
			catch(Exception)
			{
			}
		}

		private void parseAlarmInfo()
		{
			byte	alarmValue = 0;

			int		beginPos = msMIME.IndexOf(msAlarmWords);

			if(beginPos != -1)
			{
				try
				{
					int begin = beginPos + msAlarmWords.Length;
				
					int end = msMIME.IndexOf(msBreak, begin);
			
								
					// The trimmed value must fit a byte (0 to 255). Example: 13 = 0x0D has bits
					// 0x01, 0x04 and 0x08 set and 0x02 clear, giving sensor, motion, duration and
					// sensor-duration true and motion-duration false.
					alarmValue = Convert.ToByte(msMIME.Substring(begin, end - begin).Trim());
					
					if(alarmValue != 0)
					{
						m_isSensorAlarm = setSensorAlarm(alarmValue);

						m_isMotionAlarm = setMotionAlarm(alarmValue);

						m_isAlarmDuration = setAlarmDuration(alarmValue);

						m_confirmSensorAlarmDuration = setSensorAlarmDuration(alarmValue);

						m_confirmMotionAlarmDuration = setMotionAlarmDuration(alarmValue);
					}
				}
				catch(Exception)
				{
                }
			}
		}

		/// <summary>
		/// These bit tests are virtual so a subclass can remap them. The base mapping is 0x04
		/// sensor, 0x08 motion and 0x01 duration.
		/// </summary>
		protected virtual bool setSensorAlarm(byte alarmValue)
		{
			return (alarmValue & 0x04) > 0;
		}

		protected virtual bool setMotionAlarm(byte alarmValue)
		{
			return (alarmValue & 0x08) > 0;
		}

		protected virtual bool setAlarmDuration(byte alarmValue)
		{
			return (alarmValue & 0x01) > 0;
		}

		/// <summary>
		/// Bit 0x02 decides which confirmation applies while 0x01 is set: clear means sensor, set
		/// means motion. The two confirm flags are therefore never both true.
		/// </summary>
		protected virtual bool setSensorAlarmDuration(byte alarmValue)
		{
			return ((alarmValue & 0x01) > 0) && ((alarmValue & 0x02) == 0);
		}

		protected virtual bool setMotionAlarmDuration(byte alarmValue)
		{
			return ((alarmValue & 0x01) > 0) && ((alarmValue & 0x02) > 0);
		}

		private void parseImageDateTime()
		{
			int	begin = msMIME.IndexOf(msDateTimeWords);

			if(begin != -1)
			{
				try
				{
					int begin2 = begin + msDateTimeWords.Length;
				
					int end = msMIME.IndexOf(msBreak, begin2);
			
					// DateTime.Parse uses the current culture's formats. A failure leaves
					// m_ImageDateTime at DateTime.MinValue.
					m_ImageDateTime = DateTime.Parse(msMIME.Substring(begin2, end - begin2));
				}
				catch(Exception)
				{
                }
            }
		}

		private void parseSerialNumber()
		{
			int	begin = msMIME.IndexOf(msSerialNumberWords);

			if(begin != -1)
			{
				try
				{
					int begin2 = begin + msSerialNumberWords.Length;
				
					int end = msMIME.IndexOf(msBreak, begin2);
			
					// After trimming, the tag must be an unsigned 32-bit number; otherwise
					// m_SerialNumber stays 0.
					m_SerialNumber = Convert.ToUInt32(msMIME.Substring(begin2, end - begin2).Trim());
				}
				catch(Exception)
				{
                }
            }
		}

		private void parseFrameRate()
		{
			int begin = msMIME.IndexOf(msFramerateWords);

			if(begin != -1)
			{
				try
				{
					int begin2 = begin + msFramerateWords.Length;
				
					int end = msMIME.IndexOf(msBreak, begin2);
			
					m_FrameRate = Convert.ToInt32(msMIME.Substring(begin2, end - begin2).Trim());
				}
				catch(Exception)
				{
                }
            }
		}

		private void parseImageResolution()
		{
			string[] images = null;

			int	begin = msMIME.IndexOf(msImageResolutionWords);

			if(begin != -1)
			{
				try
				{
					int begin2 = begin + msImageResolutionWords.Length;
				
					int end = msMIME.IndexOf(msBreak, begin2);
			
					#pragma warning disable 612, 618    
                    // The value is split once on '*', so "640*480" yields width 640 and height
                    // 480. Width is assigned first, so a value without '*' such as "640" sets
                    // width and leaves height at 0 when images[1] throws.
                    images = msMIME.Substring(begin2, end - begin2).Trim().Split(new char[]{'*'}, 2);
					#pragma warning restore 612, 618      
			

					m_ImageWidth = Convert.ToInt32(images[0]);

					m_ImageHeight = Convert.ToInt32(images[1]);
				}
				catch(Exception)
				{
                }
            }
		}
		
		#region public method

		public MPEG4FrameType GetFrameType()
		{
			return m_FrameType;
		}

		public bool IsAlarm
		{
			// Only the sensor and motion bits count here; the duration and confirm flags do not
			// make IsAlarm true.
			get { return (m_isSensorAlarm | m_isMotionAlarm); }
		}

		/// <summary>
		/// 探头报警
		/// </summary>
		public bool IsSensorAlarm
		{
			get { return m_isSensorAlarm; }
		}

		/// <summary>
		/// 移动侦测报警
		/// </summary>
		public bool IsMotionAlarm
		{
			get { return m_isMotionAlarm; }
		}

		/// <summary>
		/// 报警持续
		/// </summary>
		public bool IsAlarmDuration
		{
			get { return m_isAlarmDuration; }
		}

		/// <summary>
		/// 确认探头报警持续
		/// </summary>
		public bool ConfirmSensorAlarmDuration
		{
			get { return m_confirmSensorAlarmDuration; }
		}

		/// <summary>
		/// 确认移动侦测报警持续
		/// </summary>
		public bool ConfirmMotionAlarmDuration
		{
			get { return m_confirmMotionAlarmDuration; }
		}

		#endregion

		#region get & set display field

		public DateTime GetImageDateTime()
		{
			return m_ImageDateTime;
		}

		internal void SetImageDateTime(DateTime dtIFrame)
		{
			// These internal setters replace the values parsed from this chunk's own header.
			m_ImageDateTime = dtIFrame;
		}
		
		public uint GetSerialNumber()
		{
			return m_SerialNumber;
		}

		internal void SetSerialNumber(uint snIFrame)
		{
			m_SerialNumber = snIFrame;
		}

		public int GetFrameRate()
		{
			return m_FrameRate;
		}

		internal void SetFrameRate(int frIFrame)
		{
			m_FrameRate = frIFrame;
		}

		public int GetImageWidth()
		{
			return m_ImageWidth;
		}

		internal void SetImageWidth(int iwIFrame)
		{
			m_ImageWidth = iwIFrame;
		}
		
		public int GetImageHeight()
		{
			return m_ImageHeight;
		}

		internal void SetImageHeight(int ihIFrame)
		{
			m_ImageHeight = ihIFrame;
		}

		//计算用数据

		public DateTime IFrameCreateDateTime
		{
			get { return m_IFrameCreateDateTime; }
			set { m_IFrameCreateDateTime = value; }
		}
        
		public int GopIndex
		{
			get { return m_GopIndex; }
			set { m_GopIndex = value; }
		}

		#endregion
	}
}
