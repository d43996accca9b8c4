/*
 * Decodes Xvid frames through a native decoder handle into 24-bit pixel buffers, then paints them
 * with Video for Windows DrawDib onto a control, a picture box, a new bitmap or a supplied image,
 * or only decodes them without output. The constructor runs global init and decoder creation,
 * opens a DrawDib context and loads five status icons from embedded resources, and Dispose
 * releases all of them. Each public decode method pins the input array and calls DecodeProc. When
 * that call reports a stream header, it calls DecodeProc again past the consumed bytes, because
 * the header call updates the width, height and frame size fields that every later step reads. The
 * display methods then fit the frame into the target, build a bitmap info header, draw, and
 * overlay right-aligned status icons that blink with the clock and are chosen by four flags.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Reflection;

namespace DorlaVo 
{
	/// <summary>
	/// XvidDecoder 的摘要说明。
	/// </summary>
	public class XvidDecoder : IDisposable
	{

		/// <summary>
		/// Parameter blocks passed by reference to xvid_global and xvid_decore. m_StaParam is
		/// rewritten by every decode call, and its type field is what the public methods test to
		/// decide whether a header was read and the frame size may have changed.
		/// </summary>
		private XvidNative.xvid_gbl_init_t m_InitParam;
		private XvidNative.xvid_dec_create_t m_CreParam;
		private XvidNative.xvid_dec_stats_t m_StaParam;
		/// <summary>
		/// Handles allocated in Create over boxed copies of the init and create structs; Dispose
		/// frees each one only if it is allocated.
		/// </summary>
		private GCHandle m_InitParamHandle;
		private GCHandle m_CreParamHandle;

		/// <summary>
		/// Native decoder instance taken from the create call. While it is zero, DecodeProc returns
		/// -1 without calling the library, so every decode method draws nothing.
		/// </summary>
		private IntPtr m_dec_handle;
		/// <summary>
		/// Compared against XVID_ERR_OK by Valid.
		/// </summary>
		private int m_StateCode;	// Create() 返回状态码
		private int m_bitmapWidth;	// 目标图片要转换成的Bmp格式位图的宽度(像素)
		private int m_bitmapHeight;	// 目标图片要转换成的Bmp格式位图的高度(像素)
		private short m_bitmapBitCounts;	// 目标图片要转换成的Bmp格式位图的位数
		/// <summary>
		/// Recomputed as width*height*bits/8 whenever DecodeProc accepts a header. For example,
		/// 704x288 at 24 bits gives 608256 bytes. It is 0 until the first header arrives.
		/// </summary>
		private int m_RGBFrameSize;	// 目标位图的尺寸

		/// <summary>
		/// DrawDib context opened in the constructor and shared by every draw call; Dispose closes
		/// it and sets it back to zero so it is closed only once.
		/// </summary>
		private IntPtr hdd = IntPtr.Zero;
		/// <summary>
		/// Status icons loaded from embedded GIF resources. imgEmpty is drawn into a slot during
		/// the off phase of a blink so the previous icon in that slot is covered.
		/// </summary>
		private System.Drawing.Image imgRecord;
		private System.Drawing.Image imgMotion;
		private System.Drawing.Image imgAlarm;
		private System.Drawing.Image imgAudio;
		private System.Drawing.Image imgEmpty;
		/// <summary>
		/// Select which status icons are overlaid. Icons are placed from the right edge in the
		/// fixed order record, sensor alarm, motion alarm, audio, and each enabled flag pushes the
		/// later icons 25 pixels further left.
		/// </summary>
		private bool mbShowRecordState;
		private bool mbShowMotionAlarmState;
		private bool mbShowSensorAlarmState;
		private bool mbShowAudioState;

		/// <summary>
		/// Size of the last drawn box, kept between calls so DecodeToControl can notice a size
		/// change and repaint the control; the image-target methods overwrite it as well.
		/// </summary>
		private int miDrawWidth;
		private int miDrawHeight;

		/// <summary>
		/// XvidDecoder对象的构造函数。
		/// 初始化 Xvid Decoder 的参数
		/// Xvid Decoder 的 Create()函数也将用于创建码 XVID 流解码对象
		/// </summary>
		public XvidDecoder()
		{
			// Runs before Create because it zeroes m_dec_handle, which Create then fills.
			InitializeParameters();
			// The status is only stored here. If the library leaves the create struct's handle at
			// zero, every later decode returns -1.
			this.m_StateCode = this.Create();
			hdd=Win32Support.DrawDibOpen();
			// Each resource name is the runtime type's namespace plus the Pictures path and file
			// name, so the embedded file names must match these strings exactly.
			imgRecord = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream(this.GetType().Namespace + ".Pictures.record.gif"));
			imgMotion = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream(this.GetType().Namespace + ".Pictures.motion.gif"));
			imgAlarm = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream(this.GetType().Namespace + ".Pictures.alarm.gif"));
			imgAudio = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream(this.GetType().Namespace + ".Pictures.audio.gif"));
			imgEmpty = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream(this.GetType().Namespace + ".Pictures.empty.gif"));
			mbShowRecordState = false;
			mbShowMotionAlarmState = false;
			mbShowSensorAlarmState = false;
			mbShowAudioState = false;
		}

		/// <summary>
		/// XvidDecoder对象的析构函数。
		/// </summary>
		~XvidDecoder()
		{
			// Finalization runs the same full cleanup as an explicit Dispose.
			Dispose();
		}

		/// <summary>
		/// Releases the native decoder, the parameter handles and the DrawDib context, clears the
		/// overlay flags and disposes the icons. SuppressFinalize stops the finalizer from
		/// repeating this after an explicit call.
		/// </summary>
		public void Dispose()
		{
			destroy();
			if (m_InitParamHandle.IsAllocated)
				m_InitParamHandle.Free();
			if (m_CreParamHandle.IsAllocated)
				m_CreParamHandle.Free();
			if(hdd!=IntPtr.Zero)
			{
				Win32Support.DrawDibClose(hdd);
				hdd=IntPtr.Zero;
			}
			mbShowRecordState = false;
			mbShowMotionAlarmState = false;
			mbShowSensorAlarmState = false;
			mbShowAudioState = false;
			imgRecord.Dispose();
			imgMotion.Dispose();
			imgAlarm.Dispose();
			imgAudio.Dispose();
			imgEmpty.Dispose();
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Starts the target bitmap at 0x0 with 24 bits and gives the stats block empty vop and vol
		/// sub-structs for xvid_decore to fill on each decode.
		/// </summary>
		private void InitializeParameters()
		{
			m_bitmapWidth = 0;
			m_bitmapHeight = 0;
			// 24 selects the BGR colour space in DecodeProc; 32 would select BGRA, and every
			// stride and size computation scales with this value.
			m_bitmapBitCounts = 24;
			m_dec_handle = IntPtr.Zero;

			XvidNative.stats_vop_t vop = new XvidNative.stats_vop_t();
			XvidNative.stats_vol_t vol = new XvidNative.stats_vol_t();
			m_StaParam = new XvidNative.xvid_dec_stats_t();
			m_StaParam.version = 65539;
			m_StaParam.type = 100;
			m_StaParam.vop = vop;
			m_StaParam.vol = vol;
		}

		/// <summary>
		/// Runs the library's global initialisation, then creates a decoder with width and height
		/// 0; the real size is picked up later from header stats in DecodeProc. Returns the create
		/// call's status and keeps the handle the library writes back into m_CreParam.
		/// </summary>
		private int Create()
		{
			// Global initialization
			m_InitParam = new XvidNative.xvid_gbl_init_t();
			m_InitParam.version = 65539;
			m_InitParam.cpu_flags = 0;
			m_InitParamHandle = GCHandle.Alloc(m_InitParam, GCHandleType.Normal);
			XvidNative.xvid_global(IntPtr.Zero, 0, ref m_InitParam, IntPtr.Zero);

			// Create Parameters initialization
			m_CreParam = new XvidNative.xvid_dec_create_t();
			m_CreParam.version = 65539;
			m_CreParam.width = 0;
			m_CreParam.height = 0;
			m_CreParamHandle = GCHandle.Alloc(m_CreParam, GCHandleType.Normal);
			// m_CreParam is passed by reference so the handle written by the library lands in the
			// field read on the next line.
			int ret = XvidNative.xvid_decore(IntPtr.Zero, XvidNative.XVID_DEC_CREATE, ref m_CreParam, IntPtr.Zero);

			// Xvid Decoder Handle
			m_dec_handle = m_CreParam.handle;
			return ret;
		}

		/// <summary>
		/// Destroys the native decoder if one exists and returns the library's status, or 0 when
		/// there is none; m_dec_handle keeps its value afterwards.
		/// </summary>
		private int destroy()
		{
			int ret = 0;
			if (m_dec_handle != IntPtr.Zero)
				ret = XvidNative.xvid_decore(m_dec_handle, XvidNative.XVID_DEC_DESTROY, IntPtr.Zero, IntPtr.Zero);
			return ret;
		}

		/// <summary>
		/// True only when the create call returned XVID_ERR_OK.
		/// </summary>
		private bool Valid()
		{
			return (m_StateCode == XvidNative.XVID_ERR_OK);
		}

		/// <summary>
		/// Setters and getters for the four overlay flags; a change shows on the next draw call.
		/// </summary>
		public void SetRecordState(bool isRecord)
		{
			mbShowRecordState = isRecord;
		}
		public bool GetRecordState()
		{
			return mbShowRecordState;
		}
		public void SetSensorAlarmState(bool isSensor)
		{
			mbShowSensorAlarmState = isSensor;
		}
		public bool GetSensorAlarmState()
		{
			return mbShowSensorAlarmState;
		}
		public void SetMotionAlarmState(bool isMotion)
		{
			mbShowMotionAlarmState = isMotion;
		}
		public bool GetMotionAlarmState()
		{
			return mbShowMotionAlarmState;
		}
		public void SetAudioState(bool isAudio)
		{
			mbShowAudioState = isAudio;
		}
		public bool GetAudioState()
		{
			return mbShowAudioState;
		}

		/// <summary>
		/// 解码、绘制 field 到 Control 上
		/// </summary>
		/// <param name="istream"></param>
		/// <param name="ctrl"></param>
		public void DecodeToControl(byte[] istream, Control ctrl, SizeMode sizeMode)
		{
			// Decode stage, repeated in every draw method: pin the input, allocate an output
			// buffer of the current frame size, decode, and after a header decode again from the
			// first unread byte. Each early exit frees the pin and the buffer itself because the
			// finally block further down covers only the drawing stage.
			int intSize = istream.Length;		// 缓冲区大小
			// 图像显示大小
			int intLeftOffset = 0;		// 左偏移像素
			int intTopOffset = 0;		// 上偏移像素
			GCHandle handle;
			IntPtr poBuffer = IntPtr.Zero;
			int ret;

			// Lock data units in memory
			handle = GCHandle.Alloc(istream, GCHandleType.Pinned);
			IntPtr piBuffer = handle.AddrOfPinnedObject();
			try
			{
				// Allocating unmanaged memory for the bitmap data
				poBuffer = Marshal.AllocCoTaskMem(m_RGBFrameSize);

				// Decode data frame
				ret = DecodeProc(piBuffer, intSize, poBuffer, false);
				// A negative result comes from a missing decoder, a rejected header size, an
				// exception or a library error; nothing is drawn in any of these cases.
				if (ret < 0)
				{
					handle.Free();
					Marshal.FreeCoTaskMem(poBuffer);
					return;
				}
			
				// I know this may cost some time. It is used to get Key frame.
				if (m_StaParam.type == XvidNative.XVID_TYPE_VOL) 
				{
					// The first call read a header and may have changed m_RGBFrameSize, so the
					// buffer is reallocated at the new size. ret is the number of bytes consumed:
					// if 40 of 5000 bytes were header, the second call starts at offset 40 with
					// length 4960.
					Marshal.FreeCoTaskMem(poBuffer);
					poBuffer = Marshal.AllocCoTaskMem(m_RGBFrameSize);
					IntPtr pt = new IntPtr(piBuffer.ToInt64() + ret * Marshal.SizeOf(typeof(byte)));
					ret = DecodeProc(pt, istream.Length - ret, poBuffer, false);
					if (ret < 0)
					{
						handle.Free();
						Marshal.FreeCoTaskMem(poBuffer);
						return;
					}
				}

				// Unpinned on success; from here on only poBuffer is still held, and the finally
				// below frees it.
				handle.Free();
			}
			catch (Exception)
			{
				// An exception while decoding also skips drawing; frees whatever was acquired
				// before returning.
				if (handle.IsAllocated)
					handle.Free();
				if (poBuffer != IntPtr.Zero)
					Marshal.FreeCoTaskMem(poBuffer);
				return;
			}

			Graphics g = null;
			IntPtr dc = IntPtr.Zero;
			IntPtr tempBitmap = IntPtr.Zero;
			IntPtr tempDC = IntPtr.Zero;
			IntPtr pdwBitinfo = IntPtr.Zero;
			Graphics tempG = null;
			try
			{
				// Previous box size, compared after the fit to decide whether the control needs a
				// repaint.
				int miOldDrawWidth = miDrawWidth;
				int miOldDrawHeight = miDrawHeight;

				// default full size
				miDrawWidth = ctrl.Width;
				miDrawHeight = ctrl.Height;
				intLeftOffset = 0;
				intTopOffset = 0;
				// FullSize stretches the frame over the whole control. Any other mode keeps the
				// frame's width/height ratio and centres the box.
				if(sizeMode != SizeMode.FullSize)
				{
					// 先计算显示大小
					int picScanHeight = m_bitmapHeight;
					// A half-size frame is measured at twice its height for the ratio, so it is
					// shown at its full aspect.
					if (Common.IsHalfSize(m_bitmapWidth, m_bitmapHeight))		// 半D1图像
					{
						picScanHeight = m_bitmapHeight * 2;
					}
					// Example: a 704x288 half-size frame gives scan height 576 and ratio 704/576 =
					// 1.222. An 800x600 control has ratio 1.333, wider than the picture, so height
					// decides the fit.
					double picRatio = (double)m_bitmapWidth / (double)picScanHeight;
					double ctrRatio = (double)ctrl.Width / (double)ctrl.Height;
					// Control narrower than the picture, so width decides and height follows from
					// the ratio. A control wider than the frame is capped at the frame width only
					// in LimitProportion; other modes fill the width.
					if (ctrRatio < picRatio)
					{
						if(ctrl.Width <= m_bitmapWidth)
							miDrawWidth = ctrl.Width;
						else if(sizeMode == SizeMode.LimitProportion)
							miDrawWidth = m_bitmapWidth;
						else
							miDrawWidth = ctrl.Width;
						miDrawHeight = (int)(miDrawWidth / picRatio);
					}
					else if (ctrRatio > picRatio)
					{
						// Control wider than the picture, so height decides with the same capping
						// rule. In the example with LimitProportion, 600 > 576 gives height 576
						// and width 576 * 1.222 = 704. Equal ratios keep the full control size.
						if(ctrl.Height <= picScanHeight)
							miDrawHeight = ctrl.Height;
						else if(sizeMode == SizeMode.LimitProportion)
							miDrawHeight = picScanHeight;					
						else
							miDrawHeight = ctrl.Height;
						miDrawWidth = (int)(miDrawHeight * picRatio);
					}
					// Centres the box; in the example the offsets are (800-704)/2 = 48 and
					// (600-576)/2 = 12.
					intLeftOffset = (ctrl.Width - miDrawWidth) / 2;
					intTopOffset = (ctrl.Height - miDrawHeight) / 2;
					// A new box size leaves old pixels outside it, so the control is invalidated
					// to repaint the margins.
					if(miOldDrawWidth != miDrawWidth || miOldDrawHeight != miDrawHeight)
					{
						ctrl.Invalidate();
					}
				}

				// Describes poBuffer to DrawDib as uncompressed RGB at the decoded size and bit
				// depth. biSize is the byte size of this header struct, and a positive biHeight
				// means DrawDib reads the rows bottom-up.
				Win32Support.BITMAPINFOHEADER bitmapHeader;
				// Computed as width*height/8*bits. With 704x288 at 24 bits this is 25344*24 =
				// 608256, which matches m_RGBFrameSize when width*height is a multiple of 8.
				bitmapHeader.biSizeImage = (uint)(m_bitmapWidth * m_bitmapHeight / 8 * m_bitmapBitCounts);
				bitmapHeader.biBitCount = m_bitmapBitCounts;
				bitmapHeader.biPlanes = 1;
                bitmapHeader.biWidth = m_bitmapWidth;
				bitmapHeader.biHeight = m_bitmapHeight;
				bitmapHeader.biSize = 40;
				bitmapHeader.biCompression = 0;
				bitmapHeader.biXPelsPerMeter = 0;
				bitmapHeader.biYPelsPerMeter = 0;
				bitmapHeader.biClrUsed = 0;
				bitmapHeader.biClrImportant = 0;

				// Creating an instance of the Graphics class from the control
				g = ctrl.CreateGraphics();

				// Getting the device context which Graphics is drawing on
				dc = g.GetHdc();

				// Frame and icons are first composed on an off-screen bitmap compatible with the
				// control's DC, then copied in one BitBlt so they appear together.
				tempBitmap = Win32Support.CreateCompatibleBitmap(dc, miDrawWidth, miDrawHeight);
				tempDC = Win32Support.CreateCompatibleDC(dc);
				Win32Support.SelectObject(tempDC, tempBitmap);
				pdwBitinfo = Marshal.AllocCoTaskMem(Marshal.SizeOf(bitmapHeader));
				// DrawDibDraw takes the header by pointer, so the struct is marshalled into the
				// block allocated just above.
				Marshal.StructureToPtr(bitmapHeader, pdwBitinfo, true);

				// Drawing operation through GDI DrawDib
				Win32Support.DrawDibDraw(hdd, tempDC, 0, 0, miDrawWidth, miDrawHeight, pdwBitinfo, poBuffer, 
                    0, 0, m_bitmapWidth, m_bitmapHeight, 0);

				// A managed Graphics over the memory DC lets the icons be drawn onto the same
				// off-screen bitmap.
				tempG = Graphics.FromHdc(tempDC);

				// The first slot starts 32 pixels left of the box's right edge and each further
				// slot 25 pixels more to the left. With width 704 and record plus motion enabled,
				// the icons land at x=672 and x=647.
				int status_Width = 32;
				int status_Count = 0;
				int status_DrawX = 0;
				// Blink phase taken from the wall clock. In this method the record icon shows on
				// odd seconds, the alarm and motion icons on even seconds, and the audio icon
				// never blinks.
				bool needShow = (System.DateTime.Now.Second % 2) == 0;

				if (mbShowRecordState)
				{
					status_DrawX = miDrawWidth - (status_Width + 25 * status_Count);
					if(!needShow)
						tempG.DrawImageUnscaled(imgRecord, status_DrawX, 0);
					else
						tempG.DrawImageUnscaled(imgEmpty, status_DrawX, 0);
					status_Count ++;
				}
				if (mbShowSensorAlarmState)
				{
					status_DrawX = miDrawWidth - (status_Width + 25 * status_Count);
					if(needShow)
						tempG.DrawImageUnscaled(imgAlarm, status_DrawX, 0);
					else
						tempG.DrawImageUnscaled(imgEmpty, status_DrawX, 0);
					status_Count ++;
				}
				if(mbShowMotionAlarmState)
				{
					status_DrawX = miDrawWidth - (status_Width + 25 * status_Count);
					if(needShow)
						tempG.DrawImageUnscaled(imgMotion, status_DrawX, 0);
					else
						tempG.DrawImageUnscaled(imgEmpty, status_DrawX, 0);
					status_Count ++;
				}
				if (mbShowAudioState)
				{
					status_DrawX = miDrawWidth - (status_Width + 25 * status_Count);
					tempG.DrawImageUnscaled(imgAudio, status_DrawX, 0);
					status_Count ++;
				}

				// Copies the composed box to the control at the centring offsets.
				Win32Support.BitBlt(dc, intLeftOffset, intTopOffset, miDrawWidth, miDrawHeight, tempDC, 0, 0, Win32Support.TernaryRasterOperations.SRCCOPY);
			}
			catch (Exception )
			{
			}
			finally
			{
				// Releases in a fixed order: the header block, the control DC before its Graphics
				// is disposed, the memory DC's Graphics before DeleteDC, then the bitmap and the
				// decoded pixels. Each step is guarded so a failure part-way frees only what was
				// acquired.
				if(pdwBitinfo != IntPtr.Zero)
				{
					Marshal.FreeCoTaskMem(pdwBitinfo);
				}
				if(dc != IntPtr.Zero)
				{
					g.ReleaseHdc(dc);
				}
				if(g != null)
				{
					g.Dispose();
				}
				if(tempG != null)
				{
					tempG.Dispose();
				}
				if(tempDC != IntPtr.Zero)
				{
					Win32Support.DeleteDC(tempDC);
				}
				if(tempBitmap != IntPtr.Zero)
				{
					Win32Support.DeleteObject(tempBitmap);
				}
				if(poBuffer != IntPtr.Zero)
				{
					Marshal.FreeCoTaskMem(poBuffer);
				}
			}
		}
		/// <summary>
		/// 解码、绘制 field 到 Control 上
		/// </summary>
		/// <param name="istream"></param>
		/// <param name="ctrl"></param>
		public void DecodeToControl2(byte[] istream, Control ctrl, SizeMode sizeMode)
		{
			// Same decode stage and fit as DecodeToControl, but it draws straight onto the
			// control's DC without an off-screen bitmap, so the frame and the icons are painted in
			// two passes.
			int intSize = istream.Length;		// 缓冲区大小
			// 图像显示大小
			int intLeftOffset = 0;		// 左偏移像素
			int intTopOffset = 0;		// 上偏移像素
			GCHandle handle;
			IntPtr poBuffer = IntPtr.Zero;

			// Lock data units in memory
			handle = GCHandle.Alloc(istream, GCHandleType.Pinned);
			IntPtr piBuffer = handle.AddrOfPinnedObject();
			try
			{
				// Allocating unmanaged memory for the bitmap data
				poBuffer = Marshal.AllocCoTaskMem(m_RGBFrameSize);

				// Decode data frame
				int ret = DecodeProc(piBuffer, intSize, poBuffer, false);
				if (ret < 0)
				{
					handle.Free();
					Marshal.FreeCoTaskMem(poBuffer);
					return;
				}
			
				// I know this may cost some time. It is used to get Key frame.
				if (m_StaParam.type == XvidNative.XVID_TYPE_VOL) 
				{
					Marshal.FreeCoTaskMem(poBuffer);
					poBuffer = Marshal.AllocCoTaskMem(m_RGBFrameSize);
					IntPtr pt = new IntPtr(piBuffer.ToInt64() + ret * Marshal.SizeOf(typeof(byte)));
					ret = DecodeProc(pt, istream.Length - ret, poBuffer, false);
					if (ret < 0)
					{
						handle.Free();
						Marshal.FreeCoTaskMem(poBuffer);
						return;
					}
				}

				handle.Free();
			}
			catch (Exception)
			{
				if (handle.IsAllocated)
					handle.Free();
				if (poBuffer != IntPtr.Zero)
					Marshal.FreeCoTaskMem(poBuffer);
				return;
			}

			Graphics g = null;
			IntPtr dc = IntPtr.Zero;
			IntPtr pdwBitinfo = IntPtr.Zero;
			try
			{
				int miOldDrawWidth = miDrawWidth;
				int miOldDrawHeight = miDrawHeight;

				// default full size
				miDrawWidth = ctrl.Width;
				miDrawHeight = ctrl.Height;
				intLeftOffset = 0;
				intTopOffset = 0;
				if(sizeMode != SizeMode.FullSize)
				{
					// 先计算显示大小
					int picScanHeight = m_bitmapHeight;
					if (Common.IsHalfSize(m_bitmapWidth, m_bitmapHeight))		// 半D1图像
					{
						picScanHeight = m_bitmapHeight * 2;
					}
					double picRatio = (double)m_bitmapWidth / (double)picScanHeight;
					double ctrRatio = (double)ctrl.Width / (double)ctrl.Height;
					// Unlike DecodeToControl, every non-FullSize mode here caps the box at the
					// frame's own width or scan height, so the picture is never enlarged beyond
					// it.
					if (ctrRatio < picRatio)
					{
						if(ctrl.Width <= m_bitmapWidth)
							miDrawWidth = ctrl.Width;
						else
							miDrawWidth = m_bitmapWidth;
						miDrawHeight = (int)(miDrawWidth / picRatio);
					}
					else if (ctrRatio > picRatio)
					{
						if(ctrl.Height <= picScanHeight)
							miDrawHeight = ctrl.Height;
						else
							miDrawHeight = picScanHeight;					
						miDrawWidth = (int)(miDrawHeight * picRatio);
					}
					intLeftOffset = (ctrl.Width - miDrawWidth) / 2;
					intTopOffset = (ctrl.Height - miDrawHeight) / 2;
					if(miOldDrawWidth != miDrawWidth || miOldDrawHeight != miDrawHeight)
					{
						ctrl.Invalidate();
					}
				}

				Win32Support.BITMAPINFOHEADER bitmapHeader;
				bitmapHeader.biSizeImage = (uint)(m_bitmapWidth * m_bitmapHeight / 8 * m_bitmapBitCounts);
				bitmapHeader.biBitCount = m_bitmapBitCounts;
				bitmapHeader.biPlanes = 1;
				bitmapHeader.biWidth = m_bitmapWidth;
				bitmapHeader.biHeight = m_bitmapHeight;
				bitmapHeader.biSize = 40;
				bitmapHeader.biCompression = 0;
				bitmapHeader.biXPelsPerMeter = 0;
				bitmapHeader.biYPelsPerMeter = 0;
				bitmapHeader.biClrUsed = 0;
				bitmapHeader.biClrImportant = 0;

				// Creating an instance of the Graphics class from the control
				g = ctrl.CreateGraphics();
				// Getting the device context which Graphics is drawing on
				dc = g.GetHdc();

				// more performance
				pdwBitinfo = Marshal.AllocCoTaskMem(Marshal.SizeOf(bitmapHeader));
				Marshal.StructureToPtr(bitmapHeader, pdwBitinfo, true);

				// Drawing operation through GDI DrawDib
				Win32Support.DrawDibDraw(hdd, dc, intLeftOffset, intTopOffset, miDrawWidth, miDrawHeight, pdwBitinfo, poBuffer, 
                    0, 0, m_bitmapWidth, m_bitmapHeight, 0);

				int status_Width = 32;
				int status_Count = 0;
				int status_DrawX = 0;
				// Same blink rule as DecodeToControl. Icon positions add the centring offsets
				// because they are drawn in control coordinates.
				bool needShow = (System.DateTime.Now.Second % 2) == 0;

				// these operations had deep impact on performance
				if (mbShowRecordState)
				{
					status_DrawX = miDrawWidth - (status_Width + 25 * status_Count);
					if(!needShow)
						g.DrawImageUnscaled(imgRecord, intLeftOffset + status_DrawX, intTopOffset);
					else
						g.DrawImageUnscaled(imgEmpty, intLeftOffset + status_DrawX, intTopOffset);
					status_Count ++;
				}
				if (mbShowSensorAlarmState)
				{
					status_DrawX = miDrawWidth - (status_Width + 25 * status_Count);
					if(needShow)
						g.DrawImageUnscaled(imgAlarm, intLeftOffset + status_DrawX, intTopOffset);
					else
						g.DrawImageUnscaled(imgEmpty, intLeftOffset + status_DrawX, intTopOffset);
					status_Count ++;
				}
				if(mbShowMotionAlarmState)
				{
					status_DrawX = miDrawWidth - (status_Width + 25 * status_Count);
					if(needShow)
						g.DrawImageUnscaled(imgMotion, intLeftOffset + status_DrawX, intTopOffset);
					else
						g.DrawImageUnscaled(imgEmpty, intLeftOffset + status_DrawX, intTopOffset);
					status_Count ++;
				}
				if (mbShowAudioState)
				{
					status_DrawX = miDrawWidth - (status_Width + 25 * status_Count);
					g.DrawImageUnscaled(imgAudio, intLeftOffset + status_DrawX, intTopOffset);
					status_Count ++;
				}
			}
			catch (Exception )
			{
			}
			finally
			{
				// Frees the header block, the DC, the Graphics and the decoded pixels; no GDI
				// objects are created in this method.
				if(pdwBitinfo != IntPtr.Zero)
				{
					Marshal.FreeCoTaskMem(pdwBitinfo);
				}
				if(dc != IntPtr.Zero)
				{
					g.ReleaseHdc(dc);
				}
				if(g != null)
				{
					g.Dispose();
				}
				if(poBuffer != IntPtr.Zero)
				{
					Marshal.FreeCoTaskMem(poBuffer);
				}
			}
		}
		
		/// <summary>
		/// Decodes into a new Bitmap at the frame's display size, with icons unless the mark is
		/// NoMark. Returns null when the decode stage fails; otherwise the caller owns the returned
		/// bitmap.
		/// </summary>
		public Bitmap DecodeToImage(byte[] istream, StateMark mark)
		{
			Bitmap bitmap = null;
			int intSize = istream.Length;		// 缓冲区大小
			GCHandle handle;
			IntPtr poBuffer = IntPtr.Zero;
			int ret;

			// Lock data units in memory
			handle = GCHandle.Alloc(istream, GCHandleType.Pinned);
			IntPtr piBuffer = handle.AddrOfPinnedObject();
			try
			{
				// Allocating unmanaged memory for the bitmap data
				poBuffer = Marshal.AllocCoTaskMem(m_RGBFrameSize);

				// Decode data frame
				ret = DecodeProc(piBuffer, intSize, poBuffer, false);
				if (ret < 0)
				{
					handle.Free();
					Marshal.FreeCoTaskMem(poBuffer);
					return null;
				}
			
				// I know this may cost some time. It is used to get Key frame.
				if (m_StaParam.type == XvidNative.XVID_TYPE_VOL) 
				{
					Marshal.FreeCoTaskMem(poBuffer);
					poBuffer = Marshal.AllocCoTaskMem(m_RGBFrameSize);
					IntPtr pt = new IntPtr(piBuffer.ToInt64() + ret * Marshal.SizeOf(typeof(byte)));
					ret = DecodeProc(pt, istream.Length - ret, poBuffer, false);
					if (ret < 0)
					{
						handle.Free();
						Marshal.FreeCoTaskMem(poBuffer);
						return null;
					}
				}

				handle.Free();
			}
			catch (Exception)
			{
				if (handle.IsAllocated)
					handle.Free();
				if (poBuffer != IntPtr.Zero)
					Marshal.FreeCoTaskMem(poBuffer);
				return null;
			}

			Graphics g = null;
			IntPtr dc = IntPtr.Zero;
			IntPtr pdwBitinfo = IntPtr.Zero;
			try
			{
				// default full size
				miDrawWidth = m_bitmapWidth;
				miDrawHeight = m_bitmapHeight;
				if(Common.IsHalfSize(m_bitmapWidth, m_bitmapHeight))		// 半D1图像
				{
					miDrawHeight = m_bitmapHeight * 2;
				}

				bitmap = new System.Drawing.Bitmap(miDrawWidth, miDrawHeight);
				int intLeftOffset = 0;		// 左偏移像素
				int intTopOffset = 0;		// 上偏移像素

				Win32Support.BITMAPINFOHEADER bitmapHeader;
				bitmapHeader.biSizeImage = (uint)(m_bitmapWidth * m_bitmapHeight / 8 * m_bitmapBitCounts);
				bitmapHeader.biBitCount = m_bitmapBitCounts;
				bitmapHeader.biPlanes = 1;
				bitmapHeader.biWidth = m_bitmapWidth;
				bitmapHeader.biHeight = m_bitmapHeight;
				bitmapHeader.biSize = 40;
				bitmapHeader.biCompression = 0;
				bitmapHeader.biXPelsPerMeter = 0;
				bitmapHeader.biYPelsPerMeter = 0;
				bitmapHeader.biClrUsed = 0;
				bitmapHeader.biClrImportant = 0;

				// Creating an instance of the Graphics class from the control
				g = Graphics.FromImage(bitmap);

				// Getting the device context which Graphics is drawing on
				dc = g.GetHdc();

				// more performance
				pdwBitinfo = Marshal.AllocCoTaskMem(Marshal.SizeOf(bitmapHeader));
				Marshal.StructureToPtr(bitmapHeader, pdwBitinfo, true);

				// Drawing operation through GDI DrawDib
				Win32Support.DrawDibDraw(hdd, dc, intLeftOffset, intTopOffset, miDrawWidth, miDrawHeight, pdwBitinfo, poBuffer, 
                    0, 0, m_bitmapWidth, m_bitmapHeight, 0);

				// The HDC is released right after DrawDib because GDI+ cannot draw through g while
				// its HDC is held. dc is zeroed so the finally does not release it a second time.
				if(dc != IntPtr.Zero)
				{
					g.ReleaseHdc(dc);
					dc = IntPtr.Zero;
				}

				// NoMark skips the icons. Mark shows every enabled icon steadily. Any other mark
				// makes them blink, with record on odd seconds and the others on even seconds;
				// audio is always drawn.
				if(mark != StateMark.NoMark)
				{
					int status_Width = 32;
					int status_Count = 0;
					int status_DrawX = 0;
					bool needShow;
					if(mark != StateMark.Mark)
						needShow = (System.DateTime.Now.Second % 2) == 0;
					else
						needShow = true;
					bool needShowA = (mark == StateMark.Mark) || ((System.DateTime.Now.Second % 2) == 1);

					// these operations had deep impact on performance
					if (mbShowRecordState)
					{
						status_DrawX = miDrawWidth - (status_Width + 25 * status_Count);
						if(needShowA)
							g.DrawImageUnscaled(imgRecord, intLeftOffset + status_DrawX, intTopOffset);
						else
							g.DrawImageUnscaled(imgEmpty, intLeftOffset + status_DrawX, intTopOffset);
						status_Count ++;
					}
					if (mbShowSensorAlarmState)
					{
						status_DrawX = miDrawWidth - (status_Width + 25 * status_Count);
						if(needShow)
							g.DrawImageUnscaled(imgAlarm, intLeftOffset + status_DrawX, intTopOffset);
						else
							g.DrawImageUnscaled(imgEmpty, intLeftOffset + status_DrawX, intTopOffset);
						status_Count ++;
					}
					if(mbShowMotionAlarmState)
					{
						status_DrawX = miDrawWidth - (status_Width + 25 * status_Count);
						if(needShow)
							g.DrawImageUnscaled(imgMotion, intLeftOffset + status_DrawX, intTopOffset);
						else
							g.DrawImageUnscaled(imgEmpty, intLeftOffset + status_DrawX, intTopOffset);
						status_Count ++;
					}
					if (mbShowAudioState)
					{
						status_DrawX = miDrawWidth - (status_Width + 25 * status_Count);
						g.DrawImageUnscaled(imgAudio, intLeftOffset + status_DrawX, intTopOffset);
						status_Count ++;
					}
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				if(pdwBitinfo != IntPtr.Zero)
				{
					Marshal.FreeCoTaskMem(pdwBitinfo);
				}
				if(dc != IntPtr.Zero)
				{
					g.ReleaseHdc(dc);
				}
				if(g != null)
				{
					g.Dispose();
				}
				if(poBuffer != IntPtr.Zero)
				{
					Marshal.FreeCoTaskMem(poBuffer);
				}
			}
			// Returned even when the drawing stage threw after the bitmap was created, in which
			// case the image may be blank or partly drawn.
			return bitmap;
		}
		/// <summary>
		/// 解码、绘制 field 到 Bitmap 上
		/// </summary>
		/// <param name="istream"></param>
		/// <param name="img"></param>
		public void DecodeToImage(byte[] istream, Image img, bool byProportion)
		{
			// Checked before the input is pinned, so nothing needs freeing when it throws.
			if (img == null)
				throw new NullReferenceException("DecodeToImage() : img = null");

			int intSize = istream.Length;		// 缓冲区大小
			// 目标 Image 的大小
			// 图像显示大小
			GCHandle handle;
			IntPtr poBuffer = IntPtr.Zero;
			int ret;

			// Lock data units in memory
			handle = GCHandle.Alloc(istream, GCHandleType.Pinned);
			IntPtr piBuffer = handle.AddrOfPinnedObject();
			try
			{
				// Allocating unmanaged memory for the bitmap data
				poBuffer = Marshal.AllocCoTaskMem(m_RGBFrameSize);

				// Decode data frame
				ret = DecodeProc(piBuffer, intSize, poBuffer, false);
				if (ret < 0)
				{
					handle.Free();
					Marshal.FreeCoTaskMem(poBuffer);
					return;
				}
			
				// I know this may cost some time. It is used to get Key frame.
				if (m_StaParam.type == XvidNative.XVID_TYPE_VOL) 
				{
					Marshal.FreeCoTaskMem(poBuffer);
					poBuffer = Marshal.AllocCoTaskMem(m_RGBFrameSize);
					IntPtr pt = new IntPtr(piBuffer.ToInt64() + ret * Marshal.SizeOf(typeof(byte)));
					ret = DecodeProc(pt, istream.Length - ret, poBuffer, false);
					if (ret < 0)
					{
						handle.Free();
						Marshal.FreeCoTaskMem(poBuffer);
						return;
					}
				}

				handle.Free();
			}
			catch (Exception)
			{
				if (handle.IsAllocated)
					handle.Free();
				if (poBuffer != IntPtr.Zero)
					Marshal.FreeCoTaskMem(poBuffer);
				return;
			}

			Graphics g = null;
			IntPtr dc = IntPtr.Zero;
			IntPtr pdwBitinfo = IntPtr.Zero;
			// Defaults to the whole image. When byProportion is true, the fit below caps the box
			// at the frame size and centres it, as in DecodeToControl2.
			miDrawWidth = img.Width;
			miDrawHeight = img.Height;
			try
			{
				int intLeftOffset = 0;		// 左偏移像素
				int intTopOffset = 0;		// 上偏移像素
				if(byProportion)
				{
					// 先计算显示大小
					int picScanHeight = m_bitmapHeight;
					if (Common.IsHalfSize(m_bitmapWidth, m_bitmapHeight))		// 半D1图像
					{
						picScanHeight = m_bitmapHeight * 2;
					}
					double picRatio = (double)m_bitmapWidth / (double)picScanHeight;	// 图像的宽/高
					double ctrRatio = (double)img.Width / (double)img.Height;
					if (ctrRatio < picRatio)
					{
						if(img.Width <= m_bitmapWidth)
							miDrawWidth = img.Width;
						else
							miDrawWidth = m_bitmapWidth;
						miDrawHeight = (int)(miDrawWidth / picRatio);
					}
					else if (ctrRatio > picRatio)
					{
						if(img.Height <= picScanHeight)
							miDrawHeight = img.Height;
						else
							miDrawHeight = picScanHeight;					
						miDrawWidth = (int)(miDrawHeight * picRatio);
					}
					intLeftOffset = (img.Width - miDrawWidth) / 2;
					intTopOffset = (img.Height - miDrawHeight) / 2;
				}

				Win32Support.BITMAPINFOHEADER bitmapHeader;
				bitmapHeader.biSizeImage = (uint)(m_bitmapWidth * m_bitmapHeight / 8 * m_bitmapBitCounts);
				bitmapHeader.biBitCount = m_bitmapBitCounts;
				bitmapHeader.biPlanes = 1;
				bitmapHeader.biWidth = m_bitmapWidth;
                bitmapHeader.biHeight = m_bitmapHeight;
				bitmapHeader.biSize = 40;
				bitmapHeader.biCompression = 0;
				bitmapHeader.biXPelsPerMeter = 0;
				bitmapHeader.biYPelsPerMeter = 0;
				bitmapHeader.biClrUsed = 0;
				bitmapHeader.biClrImportant = 0;

				// Creating an instance of the Graphics class from the control
				g = Graphics.FromImage(img);

				// Getting the device context which Graphics is drawing on
				dc = g.GetHdc();

				// more performance
				pdwBitinfo = Marshal.AllocCoTaskMem(Marshal.SizeOf(bitmapHeader));
				Marshal.StructureToPtr(bitmapHeader, pdwBitinfo, true);

				// Drawing operation through GDI DrawDib
				Win32Support.DrawDibDraw(hdd, dc, intLeftOffset, intTopOffset, miDrawWidth, miDrawHeight, pdwBitinfo, poBuffer, 
                    0, 0, m_bitmapWidth, m_bitmapHeight, 0);

				// Released before the icon draws for the same GDI+ reason as in the
				// bitmap-returning overload, and zeroed so the finally skips it.
				if(dc != IntPtr.Zero)
				{
					g.ReleaseHdc(dc);
					dc = IntPtr.Zero;
				}

				int status_Width = 32;
				int status_Count = 0;
				int status_DrawX = 0;
				// In this method record, alarm and motion all show on even seconds, and audio is
				// always drawn.
				bool needShow = (System.DateTime.Now.Second % 2) == 0;

				// these operations had deep impact on performance
				if (mbShowRecordState)
				{
					status_DrawX = miDrawWidth - (status_Width + 25 * status_Count);
					if(needShow)
						g.DrawImageUnscaled(imgRecord, intLeftOffset + status_DrawX, intTopOffset);
					else
						g.DrawImageUnscaled(imgEmpty, intLeftOffset + status_DrawX, intTopOffset);
					status_Count ++;
				}
				if (mbShowSensorAlarmState)
				{
					status_DrawX = miDrawWidth - (status_Width + 25 * status_Count);
					if(needShow)
						g.DrawImageUnscaled(imgAlarm, intLeftOffset + status_DrawX, intTopOffset);
					else
						g.DrawImageUnscaled(imgEmpty, intLeftOffset + status_DrawX, intTopOffset);
					status_Count ++;
				}
				if(mbShowMotionAlarmState)
				{
					status_DrawX = miDrawWidth - (status_Width + 25 * status_Count);
					if(needShow)
						g.DrawImageUnscaled(imgMotion, intLeftOffset + status_DrawX, intTopOffset);
					else
						g.DrawImageUnscaled(imgEmpty, intLeftOffset + status_DrawX, intTopOffset);
					status_Count ++;
				}
				if (mbShowAudioState)
				{
					status_DrawX = miDrawWidth - (status_Width + 25 * status_Count);
					g.DrawImageUnscaled(imgAudio, intLeftOffset + status_DrawX, intTopOffset);
					status_Count ++;
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				if(pdwBitinfo != IntPtr.Zero)
				{
					Marshal.FreeCoTaskMem(pdwBitinfo);
				}
				if(dc != IntPtr.Zero)
				{
					g.ReleaseHdc(dc);
				}
				if(g != null)
				{
					g.Dispose();
				}
				if(poBuffer != IntPtr.Zero)
				{
					Marshal.FreeCoTaskMem(poBuffer);
				}
			}
		}
		
		/// <summary>
		/// Draws into the PictureBox's own Image, replacing it whenever it is missing or no longer
		/// matches the box's size, then asks the box to repaint.
		/// </summary>
		public void DecodeToPictureBox(byte[] istream, PictureBox pbx, bool byProportion)
		{
			int intSize = istream.Length;		// 缓冲区大小
			// 目标 Image 的大小
			GCHandle handle;
			IntPtr poBuffer = IntPtr.Zero;
			int ret;

			// Lock data units in memory
			handle = GCHandle.Alloc(istream, GCHandleType.Pinned);
			IntPtr piBuffer = handle.AddrOfPinnedObject();
			try
			{
				// Allocating unmanaged memory for the bitmap data
				poBuffer = Marshal.AllocCoTaskMem(m_RGBFrameSize);

				// Decode data frame
				ret = DecodeProc(piBuffer, intSize, poBuffer, false);
				if (ret < 0)
				{
					handle.Free();
					Marshal.FreeCoTaskMem(poBuffer);
					return;
				}
			
				// I know this may cost some time. It is used to get Key frame.
				if (m_StaParam.type == XvidNative.XVID_TYPE_VOL) 
				{
					Marshal.FreeCoTaskMem(poBuffer);
					poBuffer = Marshal.AllocCoTaskMem(m_RGBFrameSize);
					IntPtr pt = new IntPtr(piBuffer.ToInt64() + ret * Marshal.SizeOf(typeof(byte)));
					ret = DecodeProc(pt, istream.Length - ret, poBuffer, false);
					if (ret < 0)
					{
						handle.Free();
						Marshal.FreeCoTaskMem(poBuffer);
						return;
					}
				}

				handle.Free();
			}
			catch (Exception)
			{
				if (handle.IsAllocated)
					handle.Free();
				if (poBuffer != IntPtr.Zero)
					Marshal.FreeCoTaskMem(poBuffer);
				return;
			}

			Graphics g = null;
			IntPtr dc = IntPtr.Zero;
			IntPtr pdwBitinfo = IntPtr.Zero;
			try
			{
				miDrawWidth = pbx.Width;
				miDrawHeight = pbx.Height;
				int intLeftOffset = 0;		// 左偏移像素
				int intTopOffset = 0;		// 上偏移像素
				if(byProportion)
				{
					// 先计算显示大小
					int picScanHeight = m_bitmapHeight;
					if (Common.IsHalfSize(m_bitmapWidth, m_bitmapHeight))		// 半D1图像
					{
						picScanHeight = m_bitmapHeight * 2;
					}
					double picRatio = (double)m_bitmapWidth / (double)picScanHeight;	// 图像的宽/高
					double ctrRatio = (double)pbx.Width / (double)pbx.Height;
					if (ctrRatio < picRatio)
					{
						if(pbx.Width <= m_bitmapWidth)
							miDrawWidth = pbx.Width;
						else
							miDrawWidth = m_bitmapWidth;
						miDrawHeight = (int)(miDrawWidth / picRatio);
					}
					else if (ctrRatio > picRatio)
					{
						if(pbx.Height <= picScanHeight)
							miDrawHeight = pbx.Height;
						else
							miDrawHeight = picScanHeight;					
						miDrawWidth = (int)(miDrawHeight * picRatio);
					}
					intLeftOffset = (pbx.Width - miDrawWidth) / 2;
					intTopOffset = (pbx.Height - miDrawHeight) / 2;
				}

				// A new bitmap matching the box's size and the resolution of its Graphics replaces
				// a missing or differently sized image, so offsets computed from pbx.Width and
				// pbx.Height fall inside it.
				Image tempImage = pbx.Image;
				if(tempImage == null || tempImage.Width != pbx.Width || tempImage.Height != pbx.Height)
				{
					Graphics pbxGraphics = pbx.CreateGraphics();
					Image newImage = new Bitmap(pbx.Width, pbx.Height, pbxGraphics);
					pbx.Image = newImage;
				}

				// Creating an instance of the Graphics class from the control
				g = Graphics.FromImage(pbx.Image);
				// Getting the device context which Graphics is drawing on
				dc = g.GetHdc();

				Win32Support.BITMAPINFOHEADER bitmapHeader;
				bitmapHeader.biSizeImage = (uint)(m_bitmapWidth * m_bitmapHeight / 8 * m_bitmapBitCounts);
				bitmapHeader.biBitCount = m_bitmapBitCounts;
				bitmapHeader.biPlanes = 1;
				bitmapHeader.biWidth = m_bitmapWidth;
				bitmapHeader.biHeight = m_bitmapHeight;
				bitmapHeader.biSize = 40;
				bitmapHeader.biCompression = 0;
				bitmapHeader.biXPelsPerMeter = 0;
				bitmapHeader.biYPelsPerMeter = 0;
				bitmapHeader.biClrUsed = 0;
				bitmapHeader.biClrImportant = 0;

				// more performance
				pdwBitinfo = Marshal.AllocCoTaskMem(Marshal.SizeOf(bitmapHeader));
				Marshal.StructureToPtr(bitmapHeader, pdwBitinfo, true);

				// Drawing operation through GDI DrawDib
				Win32Support.DrawDibDraw(hdd, dc, intLeftOffset, intTopOffset, miDrawWidth, miDrawHeight, pdwBitinfo, poBuffer, 
                    0, 0, m_bitmapWidth, m_bitmapHeight, 0);

				int status_Width = 32;
				int status_Count = 0;
				int status_DrawX = 0;
				// Unlike the other methods, the audio icon blinks too, and all four icons share
				// the even-second phase.
				bool needShow = (System.DateTime.Now.Second % 2) == 0;

				// these operations had deep impact on performance
				if (mbShowRecordState)
				{
					status_DrawX = miDrawWidth - (status_Width + 25 * status_Count);
					if(needShow)
						g.DrawImageUnscaled(imgRecord, intLeftOffset + status_DrawX, intTopOffset);
					else
						g.DrawImageUnscaled(imgEmpty, intLeftOffset + status_DrawX, intTopOffset);
					status_Count ++;
				}
				if (mbShowSensorAlarmState)
				{
					status_DrawX = miDrawWidth - (status_Width + 25 * status_Count);
					if(needShow)
						g.DrawImageUnscaled(imgAlarm, intLeftOffset + status_DrawX, intTopOffset);
					else
						g.DrawImageUnscaled(imgEmpty, intLeftOffset + status_DrawX, intTopOffset);
					status_Count ++;
				}
				if(mbShowMotionAlarmState)
				{
					status_DrawX = miDrawWidth - (status_Width + 25 * status_Count);
					if(needShow)
						g.DrawImageUnscaled(imgMotion, intLeftOffset + status_DrawX, intTopOffset);
					else
						g.DrawImageUnscaled(imgEmpty, intLeftOffset + status_DrawX, intTopOffset);
					status_Count ++;
				}
				if (mbShowAudioState)
				{
					status_DrawX = miDrawWidth - (status_Width + 25 * status_Count);
					if(needShow)
						g.DrawImageUnscaled(imgAudio, intLeftOffset + status_DrawX, intTopOffset);
					else
						g.DrawImageUnscaled(imgEmpty, intLeftOffset + status_DrawX, intTopOffset);
					status_Count ++;
				}
				// refresh
				MethodInvoker mi;
				// Refresh must run on the thread that owns the box. From any other thread it is
				// posted with BeginInvoke, so this call does not wait for the repaint.
				if (pbx.InvokeRequired)
				{
					mi = new MethodInvoker(pbx.Refresh);
					pbx.BeginInvoke(mi);
				}
				else
				{
					pbx.Refresh();
				}
			}
			catch (Exception )
			{
			}
			finally
			{
				if(pdwBitinfo != IntPtr.Zero)
				{
					Marshal.FreeCoTaskMem(pdwBitinfo);
				}
				if(dc != IntPtr.Zero)
				{
					g.ReleaseHdc(dc);
				}
				if(g != null)
				{
					g.Dispose();
				}
				if(poBuffer != IntPtr.Zero)
				{
					Marshal.FreeCoTaskMem(poBuffer);
				}
			}
		}
		/// <summary>
		/// Feeds a frame to the decoder without producing pixels: the output pointer is zero and
		/// the colour space is XVID_CSP_NULL. This keeps the decoder's state and the shared header
		/// size fields current while nothing is drawn.
		/// </summary>
		public void DecodeOnly(byte[] istream)
		{
			int intSize = istream.Length;		// 缓冲区大小
			GCHandle handle;
			// Lock data units in memory
			handle = GCHandle.Alloc(istream, GCHandleType.Pinned);
			IntPtr piBuffer = handle.AddrOfPinnedObject();
			try
			{
				// Decode data frame
				int ret = DecodeProc(piBuffer, intSize, IntPtr.Zero, true);
				if (ret < 0)
				{
					handle.Free();
					return;
				}
			
				// You konw this may cost some time.
				if (m_StaParam.type == XvidNative.XVID_TYPE_VOL) 
				{
					// There is no output buffer to resize, so after a header the remaining bytes
					// are decoded straight away.
					IntPtr pt = new IntPtr(piBuffer.ToInt64() + ret * Marshal.SizeOf(typeof(byte)));
					ret = DecodeProc(pt, istream.Length - ret, IntPtr.Zero, true);
					if (ret < 0)
					{
						handle.Free();
						return;
					}
				}

				handle.Free();
			}
			catch (Exception)
			{
				if (handle.IsAllocated)
					handle.Free();
				return;
			}
		}

		/// <summary>
		/// 进行XVID解码
		/// </summary>
		/// <param name="piBuffer">解码前的数据缓冲区(XVID编码)</param>
		/// <param name="intSize">解码前的数据大小(XVID编码)</param>
		/// <param name="poBuffer">解码后的数据缓冲区(不为空，表示要求返回解码图像）</param>
		/// <param name="bDecoderOnly">解码后的数据是否拦截（不做栅格处理）</param>
		/// <returns></returns>
		private int DecodeProc(IntPtr piBuffer, int intSize, IntPtr poBuffer, bool bDecoderOnly)
		{
			// Builds one decode request and returns xvid_decore's result, or -1 when there is no
			// decoder, the header size is out of range, or an exception occurs.
			int ret = 0;
			try
			{
				if (m_dec_handle == IntPtr.Zero)
				{
					// Resets type to the value InitializeParameters used, so the caller's header
					// check does not act on what a previous call left.
					m_StaParam.type = 100;
					return -1;
				}

				XvidNative.xvid_dec_frame_t oFrame = new XvidNative.xvid_dec_frame_t();
				oFrame.version = 65539;
				oFrame.general = XvidNative.XVID_LOWDELAY;	// low delay default
				oFrame.bitstream = piBuffer;
				// Length is the full remaining byte count. The library reports how many bytes it
				// consumed, which the callers use as the offset for a second call.
				oFrame.length = intSize;
				oFrame.output = new XvidNative.xvid_image_t();
				oFrame.output.plane = new IntPtr[4];
				oFrame.output.stride = new int[4];
				oFrame.output.plane[0] = poBuffer;
				// Bytes per output row: width 704 at 24 bits gives 704*24/8 = 2112. Before the
				// first header the width is 0, so the stride is 0.
				oFrame.output.stride[0] = m_bitmapWidth * m_bitmapBitCounts / 8;		// 绘制数据的横向偏移
				// Pixel output is requested as BGR, or BGRA at 32 bits. With bDecoderOnly the
				// colour space is XVID_CSP_NULL, so no pixels are written and poBuffer may be
				// zero.
				if(!bDecoderOnly)
				{
					if(m_bitmapBitCounts == 32)
						oFrame.output.csp = XvidNative.XVID_CSP_EXTERN | XvidNative.XVID_CSP_BGRA;
					else
						oFrame.output.csp = XvidNative.XVID_CSP_EXTERN | XvidNative.XVID_CSP_BGR;
				}
				else
					oFrame.output.csp = XvidNative.XVID_CSP_NULL;
				// Stats are written into the shared m_StaParam, which the public methods read
				// right after this returns.
				ret = XvidNative.xvid_decore(m_dec_handle, XvidNative.XVID_DEC_DECODE, ref oFrame, ref m_StaParam);
				if (m_StaParam.type == XvidNative.XVID_TYPE_VOL)
				{
					// Each header dimension must be between 1 and 1999. Otherwise -1 is returned
					// and the stored size is left unchanged.
					if(m_StaParam.vol.width >= 2000 || m_StaParam.vol.height >= 2000 || m_StaParam.vol.width <= 0 || m_StaParam.vol.height <= 0)
					{
						return -1;
					}
					// Accepted sizes replace the shared frame size used by the next buffer
					// allocation and by every header built for DrawDib. For example, 352x288 at 24
					// bits gives 352*288*24/8 = 304128 bytes.
					m_bitmapWidth = m_StaParam.vol.width;
					m_bitmapHeight = m_StaParam.vol.height;
					m_RGBFrameSize = m_bitmapWidth * m_bitmapHeight * m_bitmapBitCounts / 8;
				}
			}
			catch (Exception)
			{
				// Exceptions from marshalling or the native call are turned into -1, so callers
				// see only the return code.
				return -1;
			}
			return ret;
		}
	}
}
