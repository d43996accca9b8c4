/*
 * Decodes JPEG frames held in byte arrays into a 24-bit top-down pixel buffer through a native
 * decoder, then paints them scaled onto a control, a picture box or an image, or into a new
 * bitmap, with blinking state icons on top. Every public entry takes the same path. getJpegWH
 * reads width and height from fixed header offsets, and getImagePtr allocates an unmanaged buffer
 * and fills it through IjlWrap.Decode. The caller then fits a drawing rectangle, builds a
 * BITMAPINFO, stretches the buffer onto a device context with StretchDIBits and frees the buffer.
 * The four state flags decide which icons go in the top-right corner, and miDrawWidth/miDrawHeight
 * carry the last drawing size from one call to the next.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DorlaVo
{
	/// <summary>
	/// jpeg support more large than BMP,about over 1000x800,use this.
	/// </summary>
	public class JpegDrawer : IDisposable
	{
		/// <summary>
		/// Bits per pixel of the decoded buffer. getImagePtr sizes its allocation from this value
		/// and every drawing method copies it into biBitCount, so buffer and header agree because
		/// both read this one field.
		/// </summary>
		private static short	m_bitmapBitCounts = (short)24;

        //
        // 显示图片信息
        //
        private Image imgRecord;
        /// <summary>
        /// These icons are loaded from embedded GIF resources in the constructor and drawn unscaled
        /// at the top edge of the picture, never stretched with it.
        /// </summary>
        private Image imgMotion;
        private Image imgAlarm;
        private Image imgAudio;
        /// <summary>
        /// Drawn in an icon's slot during the off half of a blink instead of leaving the slot out,
        /// so the slot positions of later icons never shift.
        /// </summary>
        private Image imgEmpty; //空图片,不显示信息
        //有多个信息标记显示,可采用闪烁方式,减少占用面积
        private bool mbShowRecordState;         //是否显示录像状态
        /// <summary>
        /// Every drawing call reads these flags. Each set flag takes the next slot leftward in the
        /// fixed order record, sensor, motion, audio, whatever the order of declaration.
        /// </summary>
        private bool mbShowMotionAlarmState;    //是否处于移动报警
        private bool mbShowSensorAlarmState;    //是否处于传感器报警
        private bool mbShowAudioState;			//是否处于声音采集状态

		/// <summary>
		/// Size of the last drawing rectangle, shared by all drawing methods. DecodeToControl and
		/// DecodeToControl2 compare it with the new size to decide whether to invalidate, so a
		/// DecodeToImage call in between also counts as a size change.
		/// </summary>
		private int miDrawWidth;  //根据被显示的对象来变化
		private int miDrawHeight; //根据被显示的对象来变化

        /// <summary>
        /// Loads the five icons from manifest resources named after the class's namespace plus
        /// ".Pictures.&lt;name&gt;.gif". If a resource is absent the Bitmap constructor throws and
        /// no instance is created. All flags start false, so a new drawer paints frames with no
        /// icons.
        /// </summary>
        public JpegDrawer()
        {
            imgRecord = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly() .GetManifestResourceStream(this.GetType().Namespace + ".Pictures.record.gif"));
            imgMotion = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly() .GetManifestResourceStream(this.GetType().Namespace + ".Pictures.motion.gif"));
            imgAlarm = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly() .GetManifestResourceStream(this.GetType().Namespace + ".Pictures.alarm.gif"));
            imgAudio = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly() .GetManifestResourceStream(this.GetType().Namespace + ".Pictures.audio.gif"));
            imgEmpty = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly() .GetManifestResourceStream(this.GetType().Namespace + ".Pictures.empty.gif"));

            mbShowRecordState = false;
            mbShowMotionAlarmState = false;
            mbShowSensorAlarmState = false;
            mbShowAudioState = false;
        }

        /// <summary>
        /// The finalizer runs Dispose so the icon bitmaps are released even when the owner never
        /// calls it.
        /// </summary>
        ~JpegDrawer()
        { 
            Dispose();
        }

        /// <summary>
        /// Clears the flags, disposes the five icon images and suppresses the finalizer. The
        /// drawing methods use those images, so the instance must not draw after this call.
        /// </summary>
        public void Dispose()
        {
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

		#region state
		//
		// 设置显示状态
		//
		//过去是直接在播放码流数据环节直接操作
		//现在做一个封装,方便以后的转变动过在其他地方直接操作
		public void SetRecordState( bool isRecord )
        {
			// The setters and getters only store and return flags. Nothing is redrawn until the
			// next decode call reads them.
			mbShowRecordState = isRecord;
		}

		//
		// 返回录像状态
		//
		public bool GetRecordState()
        {
            return mbShowRecordState;
		}
		//
		// 设置传感器报警状态
		//
		public void SetSensorAlarmState( bool isSensor )
        {
			mbShowSensorAlarmState = isSensor;
		}
		//
		// 返回传感器报警状态
		//
		public bool GetSensorAlarmState()
        {
            return mbShowSensorAlarmState;
        }

		//
		// 设置移动报警状态
		//
		public void SetMotionAlarmState( bool isMotion)
        {
			mbShowMotionAlarmState = isMotion;
		}

		//
		// 返回移动报警状态
		//
		public bool GetMotionAlarmState()
        {
			return mbShowMotionAlarmState;
		}

		//
		//设置声音采集状态
		//
		public void SetAudioState( bool isAudio )
		{
			mbShowAudioState = isAudio;
		}

		//
		//返回声音采集状态
		//
		public bool GetAudioState()
		{
			return mbShowAudioState;
		}

		#endregion

		#region private

        /// <summary>
        /// Builds an integer from count bytes starting at index, least significant byte first. The
        /// loop walks from the highest byte down, ORs each byte in and shifts left by 8 before
        /// every byte but the last. Example: bytes 0x20, 0x03 with count 2 give 0x03, then 0x0300,
        /// then 0x0320 = 800. An index past the array end throws.
        /// </summary>
        private int ReadNumber(byte[] istream, int index, int count)
        {
            int iValue = 0;
            for (int i = count - 1; i >= 0; i--)
            {
                iValue |= istream[index + i];
                if (i != 0)
                {
                    iValue <<= 8;
                }
            }
            return iValue;
        }

        //
        //获取图像宽度
        //
        private bool getJpegWH(byte[] istream, ref int width, ref int height)
        {
            // Reads width and height as little-endian 16-bit values at the fixed offsets 36 and
            // 38. Arrays of 64 bytes or fewer, or a zero width or height, return false, and every
            // caller then returns without drawing.
            bool hasWH = false;
            if ( istream.Length > 64 ) 
            {
                width = ReadNumber(istream, 36, 2);
                height = ReadNumber(istream, 38, 2);
                if ( width > 0 && height > 0)
                {
                    hasWH = true;
                    //注:图片画面宽度若为360,请对画面WIDTH做限制为352
                    if (width == 360)
					{
						width = 352;
					}
				}
			}

			return hasWH;
		}

		//
		//获取存放kjpg编码的数据空间
		//
        private IntPtr getImagePtr(byte[] istream, int width, int height)
        {
            // Returns an unmanaged buffer with the decoded pixels, or IntPtr.Zero on any failure.
            // On success the caller owns the buffer and must release it with
            // Marshal.FreeCoTaskMem, which every public method does in its own cleanup.
            IntPtr ostream = IntPtr.Zero;
            // Frames of 2000 pixels or more in either direction are refused before any allocation.
            if ( width >= 2000 || height >= 2000 )
            {
              return ostream;
            }
 
            //获取缓冲区，返回指针
            try
            {
              // Bytes per row are the bits per row rounded up to whole bytes, times the row count.
              // For 352x288: (352*24+7)/8 = 1056 bytes per row, times 288 = 304128 bytes.
              ostream = Marshal.AllocCoTaskMem( (width * ( m_bitmapBitCounts ) + 7) / 8 * height );
            }
            catch (Exception)
            { 
              // AllocCoTaskMem throws instead of returning Zero when it cannot allocate, so this
              // branch hands back Zero and the caller skips the frame.
              if ( ostream != IntPtr.Zero ) 
              {
                  Marshal.FreeCoTaskMem(ostream); 
                  ostream = IntPtr.Zero;
              }
              return ostream;//返回空指针
            }

			//固定对象在内存中的位置,以准备非托管访问
			GCHandle gch = GCHandle.Alloc(istream, GCHandleType.Pinned);
			// Pinning keeps the managed array from moving while the native decoder reads from its
			// address. The handle must be freed on every exit, and each of the three return paths
			// below does so.
			IntPtr pIn = gch.AddrOfPinnedObject();

			int result=0;
			try
			{
				// Decode reads istream.Length bytes from pIn and writes pixels into ostream. It is
				// given no output size, so the buffer allocated above must already fit the whole
				// frame.
				result = IjlWrap.Decode(pIn, ostream, istream.Length); // 译码
			}
			catch(Exception)
			{
                if (ostream != IntPtr.Zero)
                {
                    Marshal.FreeCoTaskMem(ostream); //释放内存
                    ostream = IntPtr.Zero;
                }
                if (gch.IsAllocated)
                {
                    gch.Free();//释放内存句柄
                }
                return ostream;//返回空
            }

			// Only a zero result counts as failure here: the buffer is freed, the pin released and
			// Zero returned.
			if ( result == 0 ) 
			{
                if (ostream != IntPtr.Zero)
                {
                    Marshal.FreeCoTaskMem(ostream); //释放内存
                    ostream = IntPtr.Zero;
                }
                if (gch.IsAllocated)
                {
                    gch.Free();//释放内存句柄
                }
                return ostream;//返回空
            }

            // Success path: the pin is released, but the buffer is kept and handed to the caller.
            gch.Free();//释放内存句柄
            return ostream;
        }
		#endregion

		#region public

		//
		//将byte[]显示到控件上
		//
        public void DecodeToControl(byte[] istream, Control ctrl, SizeMode sizeMode)
        {
            //获取jpg中宽和高的信息
            int iHeight = 0;
            // Draws the frame onto ctrl through an off-screen memory DC. The picture is stretched
            // into a compatible bitmap of the drawing size, the icons are drawn onto that bitmap,
            // and one BitBlt copies the finished rectangle to the control at the centred offset.
            // Header or decode failures return silently, and drawing exceptions are swallowed.
            int iWidth = 0;
			if ( !getJpegWH(istream, ref iWidth, ref iHeight) ) 
			{
				return;
			}

            //获取以数据为Ptr指针
            IntPtr ostream = getImagePtr(istream, iWidth, iHeight);
			if ( ostream == IntPtr.Zero ) 
			{
				return;
			}

			// The handles are declared before the try so the finally block can release whichever
			// ones were acquired when an exception cut the drawing short.
			Graphics	gsCtrl = null;
			IntPtr	hdcFinal = IntPtr.Zero;

            Win32Support.BITMAPINFOHEADER tag_header;
            Win32Support.BITMAPINFO tag_bitmapinfo;

            IntPtr hBitmap = IntPtr.Zero;
            IntPtr hdcTmp  = IntPtr.Zero;
            try
			{
				// The previous size is kept so the control is invalidated only when the rectangle
				// changes. FullOfParent skips fitting and keeps the whole control size with zero
				// offsets.
				int iLastDrawWidth  = miDrawWidth;
				int iLastDrawHeight = miDrawHeight;
				miDrawWidth  = ctrl.Width;
				miDrawHeight = ctrl.Height;

				//设置按比例显示的数据范围
				int ix0 = 0;
				int iy0 = 0;
				if ( sizeMode != SizeMode.FullOfParent )
				{
					int iImgVH = iHeight;
					if (Common.IsHalfSize(iWidth, iHeight) == true)
					{
						iImgVH = iHeight*2;
					}
					// iImgVH doubles the height when Common.IsHalfSize is true, so the ratio is
					// taken against the displayed height. Example: 704x288 half-size gives iImgVH
					// 576 and imgRate of about 1.222, while an 800x480 control has a ratio of
					// 1.667.
					double	  imgRate = ((double)iWidth/(double)iImgVH);
					double  ratio = ((double)ctrl.Width/(double)ctrl.Height);
					// Control relatively narrower than the picture: the width decides and the
					// height follows from imgRate. LimitProportion caps the width at the frame
					// width when the control is wider than the frame; other modes take the control
					// width.
					if( ratio < imgRate )
					{
						if( ctrl.Width <= iWidth )
							miDrawWidth = ctrl.Width;
						else
						{
							if (sizeMode == SizeMode.LimitProportion)
							{
								miDrawWidth = iWidth;
							}
							else
							{
								miDrawWidth = ctrl.Width;
							}
						}
						miDrawHeight = (int)(miDrawWidth/imgRate);
					}
					else if( ratio > imgRate )
					{ 
						// Control relatively wider: the height decides, capped at iImgVH under
						// LimitProportion. Equal ratios take neither branch and keep the full
						// control size.
						if( ctrl.Height <= iImgVH )
							miDrawHeight = ctrl.Height;
						else
						{
							if (sizeMode == SizeMode.LimitProportion)
							{
								miDrawHeight = iImgVH;								
							}
							else
							{
								miDrawHeight = ctrl.Height;
							}	
						}
						// Truncation to int: in the example the height stays 480 and the width is
						// (int)(480*1.222) = 586, about two thirds of a pixel short of the exact
						// ratio.
						miDrawWidth = (int)(miDrawHeight*imgRate);
					}
					// Centring offsets. In the example, ix0 = (800-586)/2 = 107 and iy0 = 0.
					ix0 = (ctrl.Width-miDrawWidth)/2;
					iy0 = (ctrl.Height-miDrawHeight)/2;
					if ( iLastDrawWidth != miDrawWidth || iLastDrawHeight != miDrawHeight )
					{
						// Invalidating only on a size change lets the control repaint the area
						// around a moved or shrunk picture without forcing a full repaint on every
						// frame.
						ctrl.Invalidate();
					}
				}

				//==============================
                tag_header.biSizeImage = (uint)(iWidth * iHeight / 8 * m_bitmapBitCounts);
                // The header describes the source buffer: 24 bits per pixel, the frame width, and
                // a negative height that makes the DIB top-down, so the decoder's first row is
                // drawn at the top. For half-height frames the source stays iWidth by iHeight, and
                // StretchDIBits stretches it over the fitted rectangle.
                tag_header.biBitCount = m_bitmapBitCounts;
                tag_header.biPlanes = 1;
                tag_header.biWidth = iWidth;
                tag_header.biHeight = -1 * iHeight;
                tag_header.biSize = 40;
                tag_header.biCompression = 0;
                tag_header.biXPelsPerMeter = 0;
                tag_header.biYPelsPerMeter = 0;
                tag_header.biClrUsed = 0;
                tag_header.biClrImportant = 0;

				gsCtrl	 = ctrl.CreateGraphics();
				hdcFinal = gsCtrl.GetHdc();//设置显示坏境

				//位图放大到内存
				//hBitmap c++兼容位图句柄
				//hdcTmp  兼容内存上下文句柄
				hBitmap  = Win32Support.CreateCompatibleBitmap(hdcFinal, miDrawWidth, miDrawHeight);
				hdcTmp   = Win32Support.CreateCompatibleDC (hdcFinal);
				Win32Support.SelectObject(hdcTmp, hBitmap);

                //parms init
                tag_bitmapinfo = new Win32Support.BITMAPINFO();
                tag_bitmapinfo.bmiHeader = tag_header;

				//set hdctmp mode, from dca
				Win32Support.SetStretchBltMode(hdcTmp, 3);

				//bmp ------> hdc
				Win32Support.StretchDIBits(hdcTmp, 0, 0, miDrawWidth, miDrawHeight, 0, 0, iWidth, iHeight, ostream, tag_bitmapinfo, 0, Win32Support.TernaryRasterOperations.SRCCOPY);

                //hdcTmp --------> hdcFinal
				Graphics	gsTmpCtrl = System.Drawing.Graphics.FromHdc( hdcTmp );

				// Icon slots step leftward from the right edge of the drawing rectangle: slot n
				// starts at miDrawWidth - (32 + 25n). With a 586-pixel rectangle the slots start
				// at 554, 529, 504 and 479, all at y = 0.
				int iInfoSize = 32;//field信息显示范围
				int iCount = 0;//统计字段信息数目
				int iOfsX = 0;

				//以秒为单位闪烁
				bool bSecond = (DateTime.Now.Second%2 == 0)?true:false;

				//添加字段信息
				//录像状态
				if ( mbShowRecordState )
				{
					iOfsX = miDrawWidth-(iInfoSize+25*iCount);
					// The record icon blinks in the opposite phase to the alarms. It shows on odd
					// seconds, alarm and motion show on even seconds, and imgEmpty fills the off
					// phase. Audio is drawn on every call.
					if (bSecond == false)
					{
                        gsTmpCtrl.DrawImageUnscaled(imgRecord, iOfsX, 0);
					}
					else
					{
                        gsTmpCtrl.DrawImageUnscaled(imgEmpty, iOfsX, 0);
					}

					iCount++;
				}

				//传感器报警
				if ( mbShowSensorAlarmState )
				{
					iOfsX = miDrawWidth-(iInfoSize+25*iCount);
					if (bSecond == true)
					{
                        gsTmpCtrl.DrawImageUnscaled(imgAlarm, iOfsX, 0);
					}
					else
					{
                        gsTmpCtrl.DrawImageUnscaled(imgEmpty, iOfsX, 0);
					}
					
					iCount++;
				}

				//移动报警
				if ( mbShowMotionAlarmState )
				{
					iOfsX = miDrawWidth-(iInfoSize+25*iCount);
					if (bSecond == true)
					{
                        gsTmpCtrl.DrawImageUnscaled(imgMotion, iOfsX, 0);
					}
					else
					{
                        gsTmpCtrl.DrawImageUnscaled(imgEmpty, iOfsX, 0);
					}
					
					iCount++;
				}

				if ( mbShowAudioState )
				{
					iOfsX = miDrawWidth-(iInfoSize+25*iCount);
                    gsTmpCtrl.DrawImageUnscaled(imgAudio, iOfsX, 0);
					
					iCount++;
				}

				//回写Display的HDC,指定的字符串必须写到原始的DC,否则被原始CDC的绘制便相当于无效
				Win32Support.BitBlt(hdcFinal, ix0, iy0, miDrawWidth, miDrawHeight, hdcTmp, 0, 0, Win32Support.TernaryRasterOperations.SRCCOPY);
			}
			catch(Exception)
			{

			}
			finally
			{
				// Cleanup runs whatever happened above. The control HDC is released before its
				// Graphics is disposed, then the memory DC and bitmap are deleted and the decoded
				// buffer freed. If cleanup itself throws, the inner catch still frees the buffer.
				try
				{
					//解除绑定
					if(hdcFinal != IntPtr.Zero)		gsCtrl.ReleaseHdc(hdcFinal);
					//释放资源
					if(gsCtrl	!= null )			gsCtrl.Dispose();
					if(hdcTmp != IntPtr.Zero)		Win32Support.DeleteDC(hdcTmp);
					if(hBitmap!= IntPtr.Zero)		Win32Support.DeleteObject(hBitmap);
					//释放内存
					if ( ostream != IntPtr.Zero ) 
						Marshal.FreeCoTaskMem(ostream);
				}
				catch
				{
					//释放内存
					if ( ostream != IntPtr.Zero ) 
						Marshal.FreeCoTaskMem(ostream);
				}
			}
		}

		//
		//将byte[]显示到控件上
		//
		/// <summary>
		/// 说明,采用独立方式,
		/// 直接在图片上重绘,单独显示每帧图片信息,具有缓冲区速度可以,自适应
		/// 触发绘制消息应该发自于图片窗体,在此向目标控件申请g,然后绘制图片
		/// 图片信息将在控件上绘制
		/// </summary>
		public void DecodeToControl2(byte[] istream, Control ctrl, SizeMode sizeMode)
		{
			//获取jpg中宽和高的信息
            int iHeight = 0;
            // Uses the same fitting as DecodeToControl, but StretchDIBits writes straight onto the
            // control's HDC at (ix0, iy0) and the icons are then drawn through the control's
            // Graphics, with no off-screen bitmap.
            int iWidth = 0;
			if ( !getJpegWH(istream, ref iWidth, ref iHeight) ) 
			{
				return;
			}

			//获取以数据为Ptr指针
			IntPtr ostream = getImagePtr(istream,iWidth, iHeight);
			if ( ostream == IntPtr.Zero ) 
			{
				return;
			}

			Graphics	gsCtrl = null;
			IntPtr	hdcFinal = IntPtr.Zero;

            Win32Support.BITMAPINFOHEADER tag_header;

            try
			{
				int iLastDrawWidth  = miDrawWidth;
				int iLastDrawHeight = miDrawHeight;
				miDrawWidth  = ctrl.Width;
				miDrawHeight = ctrl.Height;

				//设置按比例显示的数据范围
				int ix0 = 0;
				int iy0 = 0;
				if ( sizeMode != SizeMode.FullOfParent )
				{
					int iImgVH = iHeight;
					if (Common.IsHalfSize(iWidth, iHeight) == true)
					{
						iImgVH = iHeight*2;
					}
					double	  imgRate = ((double)iWidth/(double)iImgVH);
					double  ratio = ((double)ctrl.Width/(double)ctrl.Height);
					if( ratio < imgRate )
					{
						if( ctrl.Width <= iWidth )
							miDrawWidth = ctrl.Width;
						else
						{
							if (sizeMode == SizeMode.LimitProportion)
							{
								miDrawWidth = iWidth;
							}
							else
							{
								miDrawWidth = ctrl.Width;
							}
						}
						miDrawHeight = (int)(miDrawWidth/imgRate);
					}
					else if( ratio > imgRate )
					{ 
						if( ctrl.Height <= iImgVH )
							miDrawHeight = ctrl.Height;
						else
						{
							if (sizeMode == SizeMode.LimitProportion)
							{
								miDrawHeight = iImgVH;								
							}
							else
							{
								miDrawHeight = ctrl.Height;
							}	
						}
						miDrawWidth = (int)(miDrawHeight*imgRate);
					}
					ix0 = (ctrl.Width-miDrawWidth)/2;
					iy0 = (ctrl.Height-miDrawHeight)/2;
					if ( iLastDrawWidth != miDrawWidth || iLastDrawHeight != miDrawHeight )
					{
						ctrl.Invalidate();
					}
				}

				//==============================

                tag_header.biSizeImage = (uint)(iWidth * iHeight / 8 * m_bitmapBitCounts);
                tag_header.biBitCount = m_bitmapBitCounts;
                tag_header.biPlanes = 1;
                tag_header.biWidth = iWidth;
                tag_header.biHeight = -1 * iHeight;
                tag_header.biSize = 40;
                tag_header.biCompression = 0;
                tag_header.biXPelsPerMeter = 0;
                tag_header.biYPelsPerMeter = 0;
                tag_header.biClrUsed = 0;
                tag_header.biClrImportant = 0;

				gsCtrl	 = ctrl.CreateGraphics();
				hdcFinal = gsCtrl.GetHdc();//设置显示坏境

				//缩放,parms init
                Win32Support.BITMAPINFO tag_bitmapinfo = new Win32Support.BITMAPINFO();
				tag_bitmapinfo.bmiHeader = tag_header;

				//set hdctmp mode, from dca
				Win32Support.SetStretchBltMode(hdcFinal, 3);

				Win32Support.StretchDIBits(hdcFinal, ix0, iy0,  miDrawWidth, miDrawHeight, 0, 0, iWidth, iHeight, ostream, tag_bitmapinfo, 0, Win32Support.TernaryRasterOperations.SRCCOPY);

				//解除hdc绑定
				if(hdcFinal != IntPtr.Zero)
				{
					// The HDC is released before the GDI+ icon drawing, because a Graphics cannot
					// draw while its HDC is held. Setting it to Zero keeps the finally block from
					// releasing it a second time.
					gsCtrl.ReleaseHdc(hdcFinal);
					hdcFinal = IntPtr.Zero;
				}

				int iInfoSize = 32;//field信息显示范围
				int iCount = 0;//统计字段信息数目
				int iOfsX = 0;
				
				//以秒为单位闪烁
				bool bSecond = (DateTime.Now.Second%2 == 0)?true:false;

				//添加字段信息
				//录像状态
				if ( mbShowRecordState )
				{
					// Icons here are offset by ix0 and iy0 because they are drawn in control
					// coordinates, not inside a bitmap of the drawing size. The blink phases match
					// DecodeToControl.
					iOfsX = miDrawWidth-(iInfoSize+25*iCount);
					if (bSecond == false)
					{
                        gsCtrl.DrawImageUnscaled(imgRecord, ix0 + iOfsX, iy0);
					}
					else
					{
                        gsCtrl.DrawImageUnscaled(imgEmpty, ix0 + iOfsX, iy0);
					}

					iCount++;
				}

				//传感器报警
				if ( mbShowSensorAlarmState )
				{
					iOfsX = miDrawWidth-(iInfoSize+25*iCount);
					if (bSecond == true)
					{
                        gsCtrl.DrawImageUnscaled(imgAlarm, ix0 + iOfsX, iy0);
					}
					else
					{
                        gsCtrl.DrawImageUnscaled(imgEmpty, ix0 + iOfsX, iy0);
					}
					
					iCount++;
				}

				//移动报警
				if ( mbShowMotionAlarmState )
				{
					iOfsX = miDrawWidth-(iInfoSize+25*iCount);
					if (bSecond == true)
					{
                        gsCtrl.DrawImageUnscaled(imgMotion, ix0 + iOfsX, iy0);
					}
					else
					{
                        gsCtrl.DrawImageUnscaled(imgEmpty, ix0 + iOfsX, iy0);
					}
					
					iCount++;
				}

				if ( mbShowAudioState )
				{
					iOfsX = miDrawWidth-(iInfoSize+25*iCount);
                    gsCtrl.DrawImageUnscaled(imgAudio, ix0 + iOfsX, iy0);
					
					iCount++;
				}
			}
			catch(Exception)
			{

			}
			finally
			{
				// hdcFinal is still nonzero here only when an exception came between GetHdc and
				// the release above.
				if(hdcFinal != IntPtr.Zero)		gsCtrl.ReleaseHdc(hdcFinal);
				if(gsCtrl	!= null )			gsCtrl.Dispose();
				if ( ostream != IntPtr.Zero )	Marshal.FreeCoTaskMem(ostream);
			}
		}

		//
		//返回Bitmap对象
		//
        public Bitmap DecodeToImage(byte[] istream, StateMark mark)
        {
            // Returns a new bitmap at the frame's display size, or null when the header is
            // unusable or decoding fails; the caller owns the bitmap. Drawing errors are
            // swallowed, so a bitmap can come back even when the picture or icons were never drawn
            // into it.
            Bitmap bm = null;

			//获取jpg中宽和高的信息
            int iHeight = 0;
            int iWidth = 0;
			if ( !getJpegWH(istream, ref iWidth, ref iHeight) ) 
			{
				return bm;
			}

			//获取以数据为Ptr指针
			IntPtr ostream = getImagePtr(istream,iWidth, iHeight);
			if ( ostream == IntPtr.Zero ) 
			{
				return bm;
			}

            //设置显示环境
			Graphics  gsImage		 = null;
			IntPtr	  hdc			 = IntPtr.Zero;
            Win32Support.BITMAPINFOHEADER tag_header;
            
            try
			{
				//计算输出宽高,兼容半D1图像
				miDrawWidth  = iWidth;
				// Half-height frames get a bitmap of double height, and StretchDIBits stretches
				// the iHeight source rows over it. For example, 704x288 becomes a 704x576 bitmap.
				miDrawHeight = iHeight;
				if (Common.IsHalfSize(iWidth, iHeight) == true)
				{
					miDrawHeight = iHeight*2;
				}

				//创建图片
				bm = new Bitmap(miDrawWidth, miDrawHeight);

				//设置显示范围
				int ix0 = 0;
				int iy0 = 0;

				//==============================
				tag_header.biSizeImage = (uint)(iWidth * iHeight / 8 * m_bitmapBitCounts);
                tag_header.biBitCount = m_bitmapBitCounts;
                tag_header.biPlanes = 1;
                tag_header.biWidth = iWidth;
                tag_header.biHeight = -1 * iHeight;
                tag_header.biSize = 40;
                tag_header.biCompression = 0;
                tag_header.biXPelsPerMeter = 0;
                tag_header.biYPelsPerMeter = 0;
                tag_header.biClrUsed = 0;
                tag_header.biClrImportant = 0;


				gsImage = Graphics.FromImage(bm);
				hdc		= gsImage.GetHdc();//设置显示坏境

				//位图放大到内存
                Win32Support.BITMAPINFO tag_bitmapinfo = new Win32Support.BITMAPINFO();
				tag_bitmapinfo.bmiHeader = tag_header;

				//hdc set
				Win32Support.SetStretchBltMode(hdc, 3);
				Win32Support.StretchDIBits(hdc, ix0, iy0,  miDrawWidth, miDrawHeight, 0, 0, iWidth, iHeight, ostream, tag_bitmapinfo, 0, Win32Support.TernaryRasterOperations.SRCCOPY);

				//解除hdc绑定
				if(hdc != IntPtr.Zero)
				{
					// Released before the icons are drawn, as in DecodeToControl2, and zeroed so
					// the finally block does not release it again.
					gsImage.ReleaseHdc(hdc);
					hdc = IntPtr.Zero;
				}

				//显示图标
				if ( mark != StateMark.Nothing )
				{
					//content
					int iInfoSize = 32;//field信息显示范围
					// Same slot layout as the other methods, with ix0 and iy0 left at zero because
					// the picture fills the whole bitmap.
					int iCount = 0;//统计字段信息数目
					int iOfsX = 0;
			
					//以秒为单位闪烁
					bool bBlinking = (mark != StateMark.Mark)?((DateTime.Now.Second%2 == 0)?true:false):true;

					//添加字段信息,字段可采用闪烁方式
					//录像状态
					bool bSecond = (mark == StateMark.Mark || DateTime.Now.Second%2 == 1)?true:false;
					// With StateMark.Mark both phase flags are true and every set icon is drawn
					// steadily. With any other mark except Nothing, record shows on odd seconds
					// through bSecond, while sensor and motion show on even seconds through
					// bBlinking. StateMark.Nothing skips all icons.
					if ( mbShowRecordState )
					{
						iOfsX = miDrawWidth-(iInfoSize+25*iCount);
						if (bSecond == true)
						{
                            gsImage.DrawImageUnscaled(imgRecord, ix0 + iOfsX, iy0);
						}
						else
						{
                            gsImage.DrawImageUnscaled(imgEmpty, ix0 + iOfsX, iy0);
						}

						iCount++;
					}

					//传感器报警
					if ( mbShowSensorAlarmState )
					{
						iOfsX = miDrawWidth-(iInfoSize+25*iCount);
						if (bBlinking == true)
						{
                            gsImage.DrawImageUnscaled(imgAlarm,ix0 +  iOfsX, iy0);
						}
						else
						{
                            gsImage.DrawImageUnscaled(imgEmpty, ix0 + iOfsX, iy0);
						}
					
						iCount++;
					}

					//移动报警
					if ( mbShowMotionAlarmState )
					{
						iOfsX = miDrawWidth-(iInfoSize+25*iCount);
						if (bBlinking == true)
						{
                            gsImage.DrawImageUnscaled(imgMotion, ix0 + iOfsX, iy0);
						}
						else
						{
                            gsImage.DrawImageUnscaled(imgEmpty, ix0 + iOfsX, iy0);
						}
					
						iCount++;
					}

					if ( mbShowAudioState )
					{
						iOfsX = miDrawWidth-(iInfoSize+25*iCount);
                        gsImage.DrawImageUnscaled(imgAudio, ix0 + iOfsX, iy0);
					
						iCount++;
					}
				}
			}
			catch(Exception){}
			finally
			{
                // hdc is nonzero here only when an exception came between GetHdc and the release
                // above.
                if (hdc != IntPtr.Zero)
                {

                    gsImage.ReleaseHdc(hdc);
                }
                if (gsImage!= null ) 
                {
                    gsImage.Dispose();
                }
				if ( ostream != IntPtr.Zero )
				{
					Marshal.FreeCoTaskMem(ostream);
                }
            }

            //返回图片绘制后的结果
			return bm;
        }

		//
		//以指定图片显示解码后的数据
		//
        public void DecodeToImage(byte[] istream, Image img, bool byProportion)
        {
			// Draws into the caller's image in place. A null image throws before anything else,
			// while an unusable header or a failed decode returns without touching the image.
			if ( img == null )
			{
                throw new NullReferenceException("DecodeToImage() : img = null");
			}

			//获取jpg中宽和高的信息
            int iHeight = 0;
            int iWidth = 0;
			if ( !getJpegWH(istream, ref iWidth, ref iHeight) ) 
			{
				return;
			}

			//获取以数据为Ptr指针
			IntPtr ostream = getImagePtr(istream, iWidth, iHeight);
			if ( ostream == IntPtr.Zero ) 
			{
				return;
			}

			//设置显示环境
			Graphics  gsImage	 = null;
			IntPtr	hdc			 = IntPtr.Zero;

            Win32Support.BITMAPINFOHEADER tag_header;

            try
			{
				miDrawWidth  = img.Width;
				miDrawHeight = img.Height;

				//设置显示范围
				int ix0 = 0;
				int iy0 = 0;
				// The byProportion fit follows the LimitProportion rule: the deciding side is the
				// image size capped at the frame size, and the picture is centred. When false, the
				// picture is stretched over the whole image.
				if ( byProportion )
				{
					int iImgVH = iHeight;
					if (Common.IsHalfSize(iWidth, iHeight) == true)
					{
						iImgVH = iHeight*2;
					}
					double	  imgRate = ((double)iWidth/(double)iImgVH);
					double  ratio = ((double)img.Width/(double)img.Height);
					if( ratio < imgRate )
					{
						if( img.Width <= iWidth )
							miDrawWidth = img.Width;
						else
							miDrawWidth = iWidth;
						miDrawHeight = (int)(miDrawWidth/imgRate);
					}
					else if( ratio > imgRate )
					{ 
						if( img.Height <= iImgVH )
							miDrawHeight = img.Height;
						else
							miDrawHeight = iImgVH;
						miDrawWidth = (int)(miDrawHeight*imgRate);
					}
					ix0 = (img.Width-miDrawWidth)/2;
					iy0 = (img.Height-miDrawHeight)/2;
				}

				//==============================
                tag_header.biSizeImage = (uint)(iWidth * iHeight / 8 * m_bitmapBitCounts);
                tag_header.biBitCount = m_bitmapBitCounts;
                tag_header.biPlanes = 1;
                tag_header.biWidth = iWidth;
                tag_header.biHeight = -1 * iHeight;
                tag_header.biSize = 40;
                tag_header.biCompression = 0;
                tag_header.biXPelsPerMeter = 0;
                tag_header.biYPelsPerMeter = 0;
                tag_header.biClrUsed = 0;
                tag_header.biClrImportant = 0;


				// If the image cannot supply a Graphics, the catch below swallows the exception
				// and the image is left unchanged.
				gsImage = Graphics.FromImage(img);
				hdc		= gsImage.GetHdc();//设置显示坏境

                //bmp ------> hdcTmp
                Win32Support.BITMAPINFO tag_bitmapinfo = new Win32Support.BITMAPINFO();
				tag_bitmapinfo.bmiHeader = tag_header;

				//set hdctmp mode, from dca
				Win32Support.SetStretchBltMode(hdc, 3);
				Win32Support.StretchDIBits(hdc, ix0, iy0,  miDrawWidth, miDrawHeight, 0, 0, iWidth, iHeight, ostream, tag_bitmapinfo, 0, Win32Support.TernaryRasterOperations.SRCCOPY);

				//解除hdc绑定
				if(hdc != IntPtr.Zero)
				{
					gsImage.ReleaseHdc(hdc);
					hdc = IntPtr.Zero;
				}

				//content
				int iInfoSize = 32;//field信息显示范围
				int iCount = 0;//统计字段信息数目
				int iOfsX = 0;
			
				//以秒为单位闪烁
				bool bSecond = (DateTime.Now.Second%2 == 0)?true:false;

				//添加字段信息,字段可采用闪烁方式
				//录像状态
				if ( mbShowRecordState )
				{
					iOfsX = miDrawWidth-(iInfoSize+25*iCount);
					// Blink phases match DecodeToControl: record on odd seconds, alarm and motion
					// on even seconds.
					if (bSecond == false)
					{
                        gsImage.DrawImageUnscaled(imgRecord, ix0 + iOfsX, iy0);
					}
					else
					{
                        gsImage.DrawImageUnscaled(imgEmpty, ix0 + iOfsX, iy0);
					}

					iCount++;
				}

				//传感器报警
				if ( mbShowSensorAlarmState )
				{
					iOfsX = miDrawWidth-(iInfoSize+25*iCount);
					if (bSecond == true)
					{
                        gsImage.DrawImageUnscaled(imgAlarm, ix0 + iOfsX, iy0);
					}
					else
					{
                        gsImage.DrawImageUnscaled(imgEmpty, ix0 + iOfsX, iy0);
					}
					
					iCount++;
				}

				//移动报警
				if ( mbShowMotionAlarmState )
				{
					iOfsX = miDrawWidth-(iInfoSize+25*iCount);
					if (bSecond == true)
					{
                        gsImage.DrawImageUnscaled(imgMotion, ix0 + iOfsX, iy0);
					}
					else
					{
                        gsImage.DrawImageUnscaled(imgEmpty, ix0 + iOfsX, iy0);
					}
					
					iCount++;
				}

				if ( mbShowAudioState )
				{
					iOfsX = miDrawWidth-(iInfoSize+25*iCount);
                    gsImage.DrawImageUnscaled(imgAudio, ix0 + iOfsX, iy0);
					
					iCount++;
				}
			}
			catch(Exception){}
			finally
			{
				if(hdc != IntPtr.Zero)		gsImage.ReleaseHdc(hdc);
				if(gsImage!= null )			gsImage.Dispose();
				if ( ostream != IntPtr.Zero ) Marshal.FreeCoTaskMem(ostream);
			}
		}

		//
		//将byte[]时byte解码显示到PictrueBox上
		//
		public void DecodeToPictureBox(byte[] istream, PictureBox pbx, bool byProportion)
		{
			//获取图象
			IntPtr ostream = IntPtr.Zero;

			//获取jpg中宽和高的信息
            int iHeight = 0;
            // Draws into pbx.Image and then refreshes the box so the result is shown. The fit
            // follows DecodeToImage(img, byProportion), measured against the box size.
            int iWidth = 0;
			if ( !getJpegWH(istream, ref iWidth, ref iHeight) ) 
			{
				return;
			}

			//获取以数据为Ptr指针
			ostream = getImagePtr(istream, iWidth, iHeight);
			if ( ostream == IntPtr.Zero ) 
			{
				return;
			}

			//设置显示环境
			Graphics	gsImage = null;
			IntPtr	hdc			 = IntPtr.Zero;

            Win32Support.BITMAPINFOHEADER tag_header;
			
			try
			{
				miDrawWidth  = pbx.Width;
				miDrawHeight = pbx.Height;

				//设置显示范围
				int ix0 = 0;
				int iy0 = 0;
				if ( byProportion )
				{
					int iImgVH = iHeight;
					if (Common.IsHalfSize(iWidth, iHeight) == true)
					{
						iImgVH = iHeight*2;
					}
					double	  imgRate = ((double)iWidth/(double)iImgVH);
					double  ratio = ((double)pbx.Width/(double)pbx.Height);
					if( ratio < imgRate )
					{
						if( pbx.Width <= iWidth )
							miDrawWidth = pbx.Width;
						else
							miDrawWidth = iWidth;
						miDrawHeight = (int)(miDrawWidth/imgRate);
					}
					else if( ratio > imgRate )
					{ 
						if( pbx.Height <= iImgVH )
							miDrawHeight = pbx.Height;
						else
							miDrawHeight = iImgVH;
						miDrawWidth = (int)(miDrawHeight*imgRate);
					}
					ix0 = (pbx.Width-miDrawWidth)/2;
					iy0 = (pbx.Height-miDrawHeight)/2;
				}

				//==============================
                tag_header.biSizeImage = (uint)(iWidth * iHeight / 8 * m_bitmapBitCounts);
                tag_header.biBitCount = m_bitmapBitCounts;
                tag_header.biPlanes = 1;
                tag_header.biWidth = iWidth;
                tag_header.biHeight = -1 * iHeight;
                tag_header.biSize = 40;
                tag_header.biCompression = 0;
                tag_header.biXPelsPerMeter = 0;
                tag_header.biYPelsPerMeter = 0;
                tag_header.biClrUsed = 0;
                tag_header.biClrImportant = 0;

				//产生新位图
				Image img  = pbx.Image;
				// A new bitmap replaces the box image when there is none or its size differs from
				// the box. The box's Graphics serves as reference, and later calls reuse the
				// bitmap while the box size stays the same.
				if (( img == null ) || ( img.Width != pbx.Width || img.Height != pbx.Height ))
				{
					Graphics pbxGraphics = pbx.CreateGraphics();
					Image imgOwn = new Bitmap(pbx.Width, pbx.Height, pbxGraphics);
					pbx.Image = imgOwn;
				}

				// Reads pbx.Image again so that a freshly assigned bitmap is the one drawn into.
				gsImage = Graphics.FromImage(pbx.Image);
				hdc		= gsImage.GetHdc();//设置显示坏境

                //bmp ------> hdcTmp
                Win32Support.BITMAPINFO tag_bitmapinfo = new Win32Support.BITMAPINFO();
				tag_bitmapinfo.bmiHeader = tag_header;

				//set hdctmp mode, from dca
				Win32Support.SetStretchBltMode(hdc, 3);
				Win32Support.StretchDIBits(hdc, ix0, iy0,  miDrawWidth, miDrawHeight, 0, 0, iWidth, iHeight, ostream, tag_bitmapinfo, 0, Win32Support.TernaryRasterOperations.SRCCOPY);

				//解除hdc绑定
				if(hdc != IntPtr.Zero)
				{
					gsImage.ReleaseHdc(hdc);
					hdc = IntPtr.Zero;
				}

				//content
				int iInfoSize = 32;//field信息显示范围
				int iCount = 0;//统计字段信息数目
				int iOfsX = 0;
			
				//以秒为单位闪烁
				bool bSecond = (DateTime.Now.Second%2 == 0)?true:false;

				//添加字段信息,字段可采用闪烁方式
				//录像状态
				if ( mbShowRecordState )
				{
					iOfsX = miDrawWidth-(iInfoSize+25*iCount);
					// Here record, sensor and motion all show on even seconds, unlike the other
					// drawing methods, where record is in the opposite phase.
					if (bSecond == true)
					{
                        gsImage.DrawImageUnscaled(imgRecord, ix0 + iOfsX, iy0);
					}
					else
					{
                        gsImage.DrawImageUnscaled(imgEmpty, ix0 + iOfsX, iy0);
					}

					iCount++;
				}

				//传感器报警
				if ( mbShowSensorAlarmState )
				{
					iOfsX = miDrawWidth-(iInfoSize+25*iCount);
					if (bSecond == true)
					{
                        gsImage.DrawImageUnscaled(imgAlarm, ix0 + iOfsX, iy0);
					}
					else
					{
                        gsImage.DrawImageUnscaled(imgEmpty, ix0 + iOfsX, iy0);
					}
					
					iCount++;
				}

				//移动报警
				if ( mbShowMotionAlarmState )
				{
					iOfsX = miDrawWidth-(iInfoSize+25*iCount);
					if (bSecond == true)
					{
                        gsImage.DrawImageUnscaled(imgMotion, ix0 + iOfsX, iy0);
					}
					else
					{
                        gsImage.DrawImageUnscaled(imgEmpty, ix0 + iOfsX, iy0);
					}
					
					iCount++;
				}

				if ( mbShowAudioState )
				{
					iOfsX = miDrawWidth-(iInfoSize+25*iCount);
                    gsImage.DrawImageUnscaled(imgAudio, ix0 + iOfsX, iy0);
					
					iCount++;
				}

				//刷新控件
				MethodInvoker refresher = null;
				// Off the UI thread, the refresh is posted with BeginInvoke and this method
				// returns without waiting. On the UI thread, Refresh repaints synchronously.
				if (pbx.InvokeRequired)
				{
                    refresher = new MethodInvoker(pbx.Refresh);
					pbx.BeginInvoke(refresher);
				}
				else
				{
					pbx.Refresh();
                }
			}
			catch(Exception)
			{

			}
			finally
			{
                if (hdc != IntPtr.Zero)
                {
                    gsImage.ReleaseHdc(hdc);
                }
                if (gsImage != null)
                {
                    gsImage.Dispose();
                }
                if (ostream != IntPtr.Zero)
                {
                    Marshal.FreeCoTaskMem(ostream);
                }
            }
		}

		///
		///解码,不显示
		///
		public void DecodeOnly(byte[] istream)
		{
			//获取jpg中宽和高的信息
            int iHeight = 0;
            // Runs the header check and the native decode, then frees the result, so the frame is
            // decoded but nothing is drawn and no state changes.
            int iWidth = 0;
			if ( !getJpegWH(istream, ref iWidth, ref iHeight) ) 
			{
				return;
			}

			//获取以数据为Ptr指针
			IntPtr ostream = getImagePtr(istream, iWidth, iHeight);
			if ( ostream == IntPtr.Zero ) 
			{
				return;
			}

			//释放
			if ( ostream != IntPtr.Zero ) Marshal.FreeCoTaskMem(ostream);
		}

		#endregion
	}//end class

	//
	//声明C++印刻定义方法
	//
	public class IjlWrap
	{
		/// <summary>
		/// Decode is imported from ijlwrap.dll with two raw pointers and the input length.
		/// getImagePtr treats a zero return as failure.
		/// </summary>
		[DllImport("ijlwrap.dll", EntryPoint = "Decode")]
		public extern static int Decode(IntPtr istream, IntPtr ostream, int isSize); // 解jpg码流

		/// <summary>
		/// Negative error codes backed by int, so a returned value can be cast to this enum to get
		/// a readable name.
		/// </summary>
		public enum IJL_ERROR : int
		{
			IJL_EXCEPTION_DETECTED = -1,
			IJL_INVALID_ENCODER = -2,
			IJL_UNSUPPORTED_SUBSAMPLING = -3,
			IJL_UNSUPPORTED_BYTES_PER_PIXEL = -4,
			IJL_MEMORY_ERROR = -5,
			IJL_BAD_HUFFMAN_TABLE = -6,
			IJL_BAD_QUANT_TABLE = -7,
			IJL_INVALID_JPEG_PROPERTIES = -8,
			IJL_ERR_FILECLOSE = -9,
			IJL_INVALID_FILENAME = -10,
			IJL_ERROR_EOF = -11,
			IJL_PROG_NOT_SUPPORTED = -12,
			IJL_ERR_NOT_JPEG = -13,
			IJL_ERR_COMP = -14,
			IJL_ERR_SOF = -15,
			IJL_ERR_DNL = -16,
			IJL_ERR_NO_HUF = -17,
			IJL_ERR_NO_QUAN = -18,
			IJL_ERR_NO_FRAME = -19,
			IJL_ERR_MULT_FRAME = -20,
			IJL_ERR_DATA = -21,
			IJL_ERR_NO_IMAGE = -22,
			IJL_FILE_ERROR = -23,
			IJL_INTERNAL_ERROR = -24,
			IJL_BAD_RST_MARKER = -25,
			IJL_THUMBNAIL_DIB_TOO_SMALL = -26,
			IJL_THUMBNAIL_DIB_WRONG_COLOR = -27,
			IJL_BUFFER_TOO_SMALL = -28,
			IJL_UNSUPPORTED_FRAME = -29,
			IJL_ERR_COM_BUFFER = -30,
			IJL_RESERVED = -99,
		}
	}//end class
}
