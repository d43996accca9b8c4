/*
 * Plays back one recorded session of a channel segment from three files opened side by side: an
 * index file of fixed 33-byte records, the video record file, and an audio file. The constructor
 * opens all three and, for Mpeg4 sessions, reads a 20-byte header from the record file, which is
 * attached to each GOP later built. GetForwardGOP returns a copy of the GOP already prepared and
 * starts preparing the next one on a thread-pool delegate; WaitFinishedPrepareGOP keeps callers
 * and that background work from overlapping. Every read goes through BeginRead plus a wait on the
 * single autoREvent, with the byte count landing in readLength, so only one read can be in flight
 * at a time.
 */
using System;
using System.IO;
using System.Threading;
using System.Runtime.Remoting.Messaging;

namespace IPSurveillance.Disk
{
	public class GOPReader : IDisposable
	{
		private const int VOL_LENGTH = 20;	// 20 bytes = 000001B001 +  warning code, and so on
		/// <summary>
		/// Index records have a fixed length, so record N starts at byte N*33; record 10, for
		/// example, starts at offset 330.
		/// </summary>
		private const int	IDX_FILE_RECORD_LENGTH = 33;

		private string mRecordRootPath;
		private string mRecordSubPath;
		private int m_ChannelID;
		private ushort m_SegmentID;
		private ushort m_SessionID;
		private SessionFormat m_GopImageFormat;
		private byte[] m_Mpeg4VOLBuffer;
		private int m_ImageWidth;
		private int m_ImageHeight;
		/// <summary>
		/// PrepareGOP reads frames for InitGOP and ForwardGOP; for any other mode it returns true
		/// without reading.
		/// </summary>
		private enum HowToPrepareGOP 
		{
			InitGOP,
			ForwardGOP,
			RewindGOP,
		};
		/// <summary>
		/// Signalled while no preparation runs: AsyncPrepareGOP resets it and PrepareGOPCallBack
		/// sets it again, so a wait on it means the prepared GOP is ready and the shared streams
		/// are free.
		/// </summary>
		private ManualResetEvent WaitFinishedPrepareGOP;
		/// <summary>
		/// False until a preparation has finished; WaitOK uses it to start the first InitGOP pass,
		/// and GetGOPByRecordID clears it to force a fresh pass.
		/// </summary>
		private bool m_InitPrepare;
		private uint m_SessionStartRecordID;
		/// <summary>
		/// Record ID where the next GOP to prepare begins; GetForwardGOP moves it past the last
		/// frame it hands out.
		/// </summary>
		private uint m_ForwardGOPStartRecID;  // index file
		private RecGOP m_ForwardGOP;
		private FileStream fIndex;
		private FileStream fRec;
		private FileStream fAudio;

		/// <summary>
		/// Matches PrepareGOP so that method can run through BeginInvoke; the arguments are values
		/// captured at the moment of invocation.
		/// </summary>
		private delegate bool PrepareGOPDelegate(string recSubPath, 
			int					channelID, 
			ushort segmentID, 
			ushort				sessionID, 
			uint				forwardGopStartRecID, 
			HowToPrepareGOP		mode );

		private AutoResetEvent autoREvent;
		/// <summary>
		/// Carries the stream being read and autoREvent to ReadFileCallback; each caller sets fs
		/// right before its BeginRead, which is why reads from different methods must never
		/// overlap.
		/// </summary>
		private FsStateObject staFs = new FsStateObject();
		/// <summary>
		/// Byte count of this reader's last completed read.
		/// </summary>
		int readLength=0;

		/// <summary>
		/// Ends the read started with staFs, stores its byte count (0 at end of file) and wakes the
		/// thread blocked on autoREvent.
		/// </summary>
		private void ReadFileCallback(IAsyncResult asyncResult)
		{
			FsStateObject fsso = (FsStateObject)asyncResult.AsyncState;
			readLength=fsso.fs.EndRead(asyncResult);
			fsso.ev.Set();
		}
		/// <summary>
		/// Throws FileNotFoundException when RecDiskInfo reports the segment missing; otherwise
		/// opens "&lt;channel&gt;-&lt;segment&gt;" with extensions .inx, .rec and .awv under
		/// root\Rec&lt;channel&gt;, read-only but sharing write access, so files still being
		/// written can be opened. Channel 3, segment 7 gives Rec3\3-7.inx.
		/// </summary>
		public GOPReader( string recRootPath, 
			int			   channelID,
			ushort         segmentID,
			ushort         sessionID, 
			SessionFormat  sessionFormat,
			uint           sessionStartRecordID,
			int			   imageWidth,
			int			   imageHeight)
		{
			mRecordRootPath = recRootPath;
			mRecordSubPath = Path.Combine( mRecordRootPath, "Rec" + channelID.ToString() ) ;
			// check is Rec file ... is exist.
			if( !RecDiskInfo.CheckRecExist( mRecordSubPath, channelID, segmentID ) )
				throw new FileNotFoundException("The recording file has already been damaged!");

			autoREvent = new AutoResetEvent(false);
			staFs.ev = autoREvent;

			string indexFilename = Path.Combine(mRecordSubPath,channelID.ToString()+"-"+segmentID.ToString()+".inx");
			string recFilename = Path.Combine(mRecordSubPath,channelID.ToString()+"-"+segmentID.ToString()+".rec");
			string audioFilename = Path.Combine(mRecordSubPath,channelID.ToString()+"-"+segmentID.ToString()+".awv");

			fIndex = new FileStream(indexFilename,FileMode.Open,FileAccess.Read,FileShare.ReadWrite);
			fRec = new FileStream(recFilename,FileMode.Open,FileAccess.Read,FileShare.ReadWrite);
			fAudio = new FileStream(audioFilename,FileMode.Open,FileAccess.Read,FileShare.ReadWrite);

			m_ChannelID = channelID;
			m_SegmentID = segmentID;
			m_SessionID = sessionID;
			// These two fields must be set before GetVolBuffer, which reads them.
			m_GopImageFormat = sessionFormat;
			m_SessionStartRecordID = sessionStartRecordID;	
			m_Mpeg4VOLBuffer = GetVolBuffer();
			m_ImageWidth = imageWidth;
			m_ImageHeight = imageHeight;
			// Starts signalled so the first AsyncPrepareGOP, and a Close before any playback, do
			// not block.
			WaitFinishedPrepareGOP = new ManualResetEvent(true);
			m_ForwardGOPStartRecID = sessionStartRecordID;
			m_RecoverStartRecID = m_ForwardGOPStartRecID;
			m_InitPrepare = false;

		}
		/// <summary>
		/// For Mpeg4 sessions, seeks the index to the session's first record (start ID × 33), takes
		/// that record's frame start position, and reads 20 bytes from there in the record file;
		/// other formats return null.
		/// </summary>
		private byte[] GetVolBuffer()
		{
			byte[] vol = null;

			if ( m_GopImageFormat == SessionFormat.Mpeg4 )
			{
				// read index file			
				fIndex.Seek(m_SessionStartRecordID * IDX_FILE_RECORD_LENGTH, SeekOrigin.Begin);
				byte[] idxBuffer = new byte[IDX_FILE_RECORD_LENGTH];
				staFs.fs = fIndex;
				fIndex.BeginRead(idxBuffer, 0 , IDX_FILE_RECORD_LENGTH, new AsyncCallback(ReadFileCallback), staFs);
				// The buffer is filled only once ReadFileCallback signals this event.
				autoREvent.WaitOne();
				// get sessionStartRecordID's rec file position (Vol start position)
				IndexFileFieldsParser idxFieldsParser = new IndexFileFieldsParser( idxBuffer );
				uint volFileStartPos = idxFieldsParser.GetInxRecFrameStartPos();
				// rec file read VOL position
				vol = new byte[VOL_LENGTH];
				fRec.Seek(volFileStartPos, SeekOrigin.Begin);
				staFs.fs = fRec;
				fRec.BeginRead(vol, 0 , VOL_LENGTH, new AsyncCallback(ReadFileCallback), staFs);	
				autoREvent.WaitOne();
			}
			
			return vol;
		}

		/// <summary>
		/// Start ID to fall back to when a preparation fails; GetForwardGOP saves the previous
		/// start here before advancing.
		/// </summary>
		private uint m_RecoverStartRecID;
		public void Close()
		{
			// Waits out any running preparation so streams aren't closed under PrepareGOP; nulling
			// each stream lets Close and Dispose run again without effect.
			WaitFinishedPrepareGOP.WaitOne();
			if ( fIndex != null )
			{
				fIndex.Close();
				fIndex = null;
			}
			if( fRec != null )
			{
				fRec.Close();
				fRec = null;
			}
			if ( fAudio != null )
			{
				fAudio.Close();
				fAudio = null;
			}
		}

		/// <summary>
		/// Returns null when nothing was prepared. Otherwise returns a clone, advances the start to
		/// the last frame's RecordID + 1 and starts the next preparation. A GOP holding records
		/// 100–129 with start 100 sets recover to 100 and start to 130.
		/// </summary>
		public RecGOP GetForwardGOP()
		{
			// The first call starts the InitGOP pass; every call then waits for the pending
			// preparation.
			WaitOK();
			RecGOP tempGOP = null;
			if ( m_ForwardGOP != null && m_ForwardGOP.Count > 0 )
			{
				tempGOP = (RecGOP)m_ForwardGOP.Clone();
				m_RecoverStartRecID = m_ForwardGOPStartRecID;
				m_ForwardGOPStartRecID = m_ForwardGOP[m_ForwardGOP.Count-1].RecordID + 1;
				m_ForwardGOP = null;
				AsyncPrepareGOP(HowToPrepareGOP.ForwardGOP);
			}
			return tempGOP;
		}
		/// <summary>
		/// Waits until idle, searches back from recordID to its GOP start within this session, then
		/// prepares from there and waits through GetForwardGOP; returns null when the search finds
		/// no start.
		/// </summary>
		public RecGOP GetGOPByRecordID(uint recordID)
		{
			RecGOP recGop = null;
			
			WaitFinishedPrepareGOP.WaitOne();
			long foundIndexFileRecId = SearchGOPStartRecID(recordID);
			if( foundIndexFileRecId >= 0 ) {
				m_ForwardGOPStartRecID = (uint)foundIndexFileRecId;
				m_InitPrepare = false;
				recGop = GetForwardGOP();
			}

			return recGop;
		}

		private void WaitOK()
		{
			if ( !m_InitPrepare )
			{
				AsyncPrepareGOP(HowToPrepareGOP.InitGOP);
			}
			WaitFinishedPrepareGOP.WaitOne();
		}
		private long SearchGOPStartRecID( uint chkRecordID )
		{
			long gopStartRecID = -1;
			long bakFileIndexPos = fIndex.Position;
			long seekPos = (long)chkRecordID * IDX_FILE_RECORD_LENGTH;
			try
			{
				fIndex.Seek(seekPos, SeekOrigin.Begin);
			}
			catch 
			{
				return gopStartRecID;
			}
			DateTime sessionFirstDate = DateTime.MaxValue;
			while( true ) 
			{
				// check grab sucessful
				byte[] indexRecordBuffer = new byte[IDX_FILE_RECORD_LENGTH];
				uint indexfileRecordId = 0;
				ushort sessionId = 0;
				staFs.fs = fIndex;
				fIndex.BeginRead(indexRecordBuffer, 0 , IDX_FILE_RECORD_LENGTH, new AsyncCallback(ReadFileCallback), staFs);
				autoREvent.WaitOne();
				// At end of file nothing is parsed, but the walk still steps back.
				if ( readLength != 0 )
				{
					IndexFileFieldsParser inxParser = new IndexFileFieldsParser(indexRecordBuffer);
					indexfileRecordId = inxParser.GetInxRecRecordID();
					sessionId = inxParser.GetInxRecSessionID();
					if ( sessionId != this.m_SessionID )
					{
						break;
					}

					Mpeg4FrameType frameType = (Mpeg4FrameType)inxParser.GetInxRecMpeg4FrameType();
					if ( frameType == Mpeg4FrameType.Mpeg4GovIFrame || frameType == Mpeg4FrameType.Mpeg4IFrame )
					{
						gopStartRecID = indexfileRecordId;
						break;
					}
					if ( frameType == Mpeg4FrameType.None )
					{
						if ( sessionFirstDate == DateTime.MaxValue )
						{
							sessionFirstDate = inxParser.GetInxRecDateTime();
						}
						DateTime currentDate = inxParser.GetInxRecDateTime();
						if ( sessionFirstDate != currentDate )
						{
							break;
						}
						gopStartRecID = indexfileRecordId;
					}
				}

				try
				{
					// Reading leaves the position one record past the one read, so going back two
					// records lands on the previous one: after record 5 (bytes 165–197) the
					// position is 198 − 66 = 132, record 4. Seeking before the start throws, which
					// ends the walk.
					fIndex.Seek(-(IDX_FILE_RECORD_LENGTH + IDX_FILE_RECORD_LENGTH ), SeekOrigin.Current);
				}
				catch 
				{
					break;
				}
			}
			// restore
			fIndex.Seek(bakFileIndexPos, SeekOrigin.Begin);
			return gopStartRecID;
		}
		
		/// <summary>
		/// Drops the request when a preparation is already running; otherwise resets the gate
		/// before BeginInvoke so waiters block until PrepareGOPCallBack, and passes the current
		/// start ID by value.
		/// </summary>
		private void AsyncPrepareGOP(HowToPrepareGOP mode)
		{
			if ( !WaitFinishedPrepareGOP.WaitOne(0, false) )
			{
				return;
			}
			WaitFinishedPrepareGOP.Reset();
			AsyncCallback asyncCallback = new AsyncCallback(PrepareGOPCallBack);
			PrepareGOPDelegate asyncDelegate = new PrepareGOPDelegate(this.PrepareGOP);
			asyncDelegate.BeginInvoke(mRecordSubPath, m_ChannelID, m_SegmentID, m_SessionID, m_ForwardGOPStartRecID, mode, asyncCallback, null);

		}

		/// <summary>
		/// Fills m_ForwardGOP with consecutive index records from forwardGopStartRecID, reading
		/// each frame and, when flagged, its audio. Stops at end of index, at another session, or
		/// at the first record whose timestamp differs from the first record's; that record stays
		/// unread and begins the next GOP. Any exception returns false.
		/// </summary>
		private bool PrepareGOP( string recSubPath, 
			int					channelID, 
			ushort              segmentID,
			ushort				sessionID, 
			uint				forwardGopStartRecID, 
			HowToPrepareGOP		mode)
		{
			bool bRet = true;
			try 
			{
				if ( mode == HowToPrepareGOP.ForwardGOP || mode == HowToPrepareGOP.InitGOP ) 
				{
					uint forwardIndexFilePosition = forwardGopStartRecID * IDX_FILE_RECORD_LENGTH;			
					int recNums = 0;
					DateTime sessionFirstDate = DateTime.MinValue;
					while ( true ) 
					{
						// check grab sucessful

						byte[] indexRecordBuffer = new byte[IDX_FILE_RECORD_LENGTH];
						uint indexfileRecordId = 0;
						ushort sessionId = 0;
						Mpeg4FrameType frameType = Mpeg4FrameType.P;
						DateTime inxRecDate = DateTime.MinValue;
						uint inxRecFileStartPos = 0;
						int inxRecFrameLength = 0;
						bool inxRecIsSetSensorAlarm = false;
						bool inxRecIsSetMotionAlarm = false;
						bool inxRecIsSyncAudio = false;
						bool inxRecIsAudioEnable = false;
						uint inxRecAudioStartPos = 0;
						int inxRecAudioFrameLength = 0;

						if ( recNums == 0 )
						{
							long fIndexPosition = fIndex.Position;
							// Only the first record seeks the index, e.g. start 40 goes to offset
							// 1320; later records follow on.
							if ( fIndexPosition != forwardIndexFilePosition )
								fIndex.Seek(forwardIndexFilePosition - fIndex.Position , SeekOrigin.Current);
						}

						staFs.fs = fIndex;
						fIndex.BeginRead(indexRecordBuffer, 0 , IDX_FILE_RECORD_LENGTH, new AsyncCallback(ReadFileCallback), staFs);
						autoREvent.WaitOne();
						if ( readLength == 0 )
						{
							// file read error
							break;
						}
						IndexFileFieldsParser inxParser = new IndexFileFieldsParser(indexRecordBuffer);
						indexfileRecordId = inxParser.GetInxRecRecordID();
						sessionId = inxParser.GetInxRecSessionID();

						if ( recNums == 0 )
						{
							// The record stored at the computed slot must carry the requested ID,
							// or the pass aborts with false.
							if ( indexfileRecordId != forwardGopStartRecID )
							{
								throw new System.Exception("forwardGopStartRecID position error!");
							}
						}
						if ( sessionId != sessionID )
						{
							break;
						}
						
						frameType = (Mpeg4FrameType)inxParser.GetInxRecMpeg4FrameType();
						inxRecDate = inxParser.GetInxRecDateTime();
						if ( recNums == 0 )
							sessionFirstDate = inxRecDate;

						inxRecFileStartPos = inxParser.GetInxRecFrameStartPos();
						inxRecFrameLength = inxParser.GetInxRecFrameLength();
						inxRecIsSetSensorAlarm = inxParser.GetInxRecIsSensorAlarm();
						inxRecIsSetMotionAlarm = inxParser.GetInxRecIsMotionAlarm();
						inxRecIsAudioEnable = inxParser.GetAudioEnable();
						inxRecIsSyncAudio = inxParser.GetInxRecSyncAudio();
						inxRecAudioStartPos = inxParser.GetInxRecAudioStartPos();
						inxRecAudioFrameLength = inxParser.GetInxRecAudioLength();

						// Created from the first record, which always matches sessionFirstDate and
						// so is always added.
						if ( recNums == 0 )
						{
							m_ForwardGOP = new RecGOP(sessionId, 
								m_GopImageFormat, 
								inxRecDate, 
								m_ImageWidth, 
								m_ImageHeight);
							m_ForwardGOP.VOLFrame = m_Mpeg4VOLBuffer;
						}
						if ( inxRecDate != sessionFirstDate )
						{
							break;
						}

						// Only the first frame seeks the record file; each later frame must start
						// where the previous one ended.
						if ( recNums == 0 )
						{
							long fRecPosition = fRec.Position;
							if ( fRecPosition != inxRecFileStartPos)
								fRec.Seek(inxRecFileStartPos - fRec.Position, SeekOrigin.Current);
						}
						else if (fRec.Position != inxRecFileStartPos)
						{
							throw new System.Exception("Forward: record file position error!");
						}

						byte[] recRecordBuffer = new byte[inxRecFrameLength];
						staFs.fs = fRec;
						fRec.BeginRead(recRecordBuffer,
							0,
							inxRecFrameLength,
							new AsyncCallback(ReadFileCallback), 
							staFs);
						autoREvent.WaitOne();
						byte[] audioRecordBuffer = null;
						if ( inxRecIsSyncAudio )
						{
							// read audio
							audioRecordBuffer = new byte[inxRecAudioFrameLength];
							if ( fAudio.Position != inxRecAudioStartPos)
								fAudio.Seek(inxRecAudioStartPos - fAudio.Position, SeekOrigin.Current);
							staFs.fs = fAudio;

							fAudio.BeginRead(audioRecordBuffer,
								0,
								inxRecAudioFrameLength,
								new AsyncCallback(ReadFileCallback), 
								staFs);
							autoREvent.WaitOne();
						}
						FrameRec recFrameRec = new FrameRec(indexfileRecordId,
							frameType,
							inxRecIsSetSensorAlarm,
							inxRecIsSetMotionAlarm,
							inxRecIsAudioEnable,
							recRecordBuffer);
						recFrameRec.AudioBuffer = audioRecordBuffer;

						// Frames are keyed by their record ID as a string.
						m_ForwardGOP.Add(indexfileRecordId.ToString(), recFrameRec);
						recNums++;
					}
				}
			}
			catch (System.Exception ae) 
			{
				bRet = false;
				System.Diagnostics.Debug.WriteLine(ae.ToString());
			}
			return bRet;
		}

		/// <summary>
		/// Runs on the pool thread. A failed pass rolls the start back to m_RecoverStartRecID;
		/// m_InitPrepare is set even then, and the gate is released last so waiters see the updated
		/// fields.
		/// </summary>
		private void PrepareGOPCallBack(IAsyncResult ar)
		{
			AsyncResult asyncResult = (AsyncResult)ar;
			PrepareGOPDelegate deleg = (PrepareGOPDelegate)asyncResult.AsyncDelegate;
			bool isSucessful = deleg.EndInvoke(ar);
			if ( !isSucessful )
			{
				m_ForwardGOPStartRecID = m_RecoverStartRecID;
			}
			m_InitPrepare = true;
			WaitFinishedPrepareGOP.Set();

		}
		#region IDisposable Members

		public void Dispose()
		{
			Close();
		}

		#endregion
	}
	
}
