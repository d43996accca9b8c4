// Stands in for Win32Support, the wrapper of Windows GDI (gdi32) and Video for Windows DrawDib
// (msvfw32) that DorlaVo draws with: the same drawing done with System.Drawing. A device context
// is the handle Graphics.GetHdc gives (Mono's Graphics.FromHdc accepts it); a memory DC is such a
// handle over a bitmap as large as the screen.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DorlaVo
{
	public class Win32Support
	{
		public enum TernaryRasterOperations : uint
		{
			SRCCOPY = 0x00CC0020
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct BITMAPINFOHEADER
		{
			public uint biSize;
			public int biWidth;
			public int biHeight;
			public short biPlanes;
			public short biBitCount;
			public uint biCompression;
			public uint biSizeImage;
			public int biXPelsPerMeter;
			public int biYPelsPerMeter;
			public uint biClrUsed;
			public uint biClrImportant;
		}

		[StructLayout(LayoutKind.Sequential)]
		public class BITMAPINFO
		{
			public BITMAPINFOHEADER bmiHeader;
		}

		private class MemoryDC
		{
			public IntPtr Memory;
			public Bitmap Surface;
			public Graphics Graphics;
			public IntPtr Selected;
			public Rectangle Clip;
		}

		private static Dictionary<IntPtr, MemoryDC> memoryDCs = new Dictionary<IntPtr, MemoryDC>();
		private static Dictionary<IntPtr, int> stretchModes = new Dictionary<IntPtr, int>();

		public static IntPtr DrawDibOpen()
		{
			return GCHandle.ToIntPtr(GCHandle.Alloc(new object()));
		}

		public static bool DrawDibClose(IntPtr hdd)
		{
			GCHandle.FromIntPtr(hdd).Free();
			return true;
		}

		public static bool DrawDibDraw(IntPtr hdd, IntPtr hdc, int xDst, int yDst, int dxDst, int dyDst, IntPtr lpbi, IntPtr lpBits, int xSrc, int ySrc, int dxSrc, int dySrc, uint wFlags)
		{
			BITMAPINFOHEADER header = (BITMAPINFOHEADER)Marshal.PtrToStructure(lpbi, typeof(BITMAPINFOHEADER));
			return DrawBits(hdc, xDst, yDst, dxDst, dyDst, xSrc, ySrc, dxSrc, dySrc, lpBits, header) > 0;
		}

		public static int StretchDIBits(IntPtr hdc, int XDest, int YDest, int nDestWidth, int nDestHeight, int XSrc, int YSrc, int nSrcWidth, int nSrcHeight, IntPtr lpBits, BITMAPINFO lpBitsInfo, uint iUsage, TernaryRasterOperations dwRop)
		{
			// iUsage and dwRop are ignored and every draw is a plain copy, unlike GDI, which
			// applies the given raster operation.
			return DrawBits(hdc, XDest, YDest, nDestWidth, nDestHeight, XSrc, YSrc, nSrcWidth, nSrcHeight, lpBits, lpBitsInfo.bmiHeader);
		}

		// A DIB of positive height is stored bottom row first, of negative height top row first.
		// Its rows are copied through LockBits: libgdiplus keeps 24-bit bitmaps as 32-bit inside.
		private static int DrawBits(IntPtr hdc, int x, int y, int w, int h, int xs, int ys, int ws, int hs, IntPtr bits, BITMAPINFOHEADER header)
		{
			int height = Math.Abs(header.biHeight);
			int stride = (header.biWidth * header.biBitCount + 31) / 32 * 4;
			// Any bit count but 32, and any compression, is read as 24-bit rows, whereas GDI also
			// decodes palette and compressed DIBs.
			PixelFormat format = header.biBitCount == 32 ? PixelFormat.Format32bppRgb : PixelFormat.Format24bppRgb;
			using (Bitmap dib = new Bitmap(header.biWidth, height, format))
			using (Graphics g = Graphics.FromHdc(hdc))
			{
				BitmapData data = dib.LockBits(new Rectangle(0, 0, header.biWidth, height), ImageLockMode.WriteOnly, format);
				byte[] row = new byte[stride];
				for (int i = 0; i < height; i++)
				{
					Marshal.Copy(new IntPtr(bits.ToInt64() + (long)i * stride), row, 0, stride);
					Marshal.Copy(row, 0, new IntPtr(data.Scan0.ToInt64() + (long)(header.biHeight > 0 ? height - 1 - i : i) * data.Stride), Math.Min(stride, data.Stride));
				}
				dib.UnlockBits(data);
				Prepare(hdc, g);
				g.DrawImage(dib, new Rectangle(x, y, w, h), new Rectangle(xs, ys, ws, hs), GraphicsUnit.Pixel);
			}
			return hs;
		}

		private static void Prepare(IntPtr hdc, Graphics g)
		{
			lock (memoryDCs)
			{
				MemoryDC mdc;
				int mode;
				if (memoryDCs.TryGetValue(hdc, out mdc))
					g.SetClip(mdc.Clip);
				stretchModes.TryGetValue(hdc, out mode);
				g.InterpolationMode = mode == 4 ? InterpolationMode.HighQualityBilinear : InterpolationMode.NearestNeighbor;
			}
			g.PixelOffsetMode = PixelOffsetMode.Half;
			g.CompositingMode = CompositingMode.SourceCopy;
		}

		public static int SetStretchBltMode(IntPtr hdc, int iStretchMode)
		{
			lock (memoryDCs)
			{
				int previous;
				if (!stretchModes.TryGetValue(hdc, out previous))
					previous = 1;
				stretchModes[hdc] = iStretchMode;
				return previous;
			}
		}

		public static IntPtr CreateCompatibleBitmap(IntPtr hdc, int nWidth, int nHeight)
		{
			return GCHandle.ToIntPtr(GCHandle.Alloc(new Bitmap(nWidth, nHeight)));
		}

		// A memory DC spans the screen; its memory is taken from the system only where it is drawn.
		public static IntPtr CreateCompatibleDC(IntPtr hdc)
		{
			// GDI gives a new memory DC a 1x1 monochrome bitmap, but this one draws on its own
			// screen-sized surface instead.
			MemoryDC mdc = new MemoryDC();
			Size size = SystemInformation.VirtualScreen.Size;
			mdc.Memory = Marshal.AllocHGlobal(new IntPtr((long)size.Width * size.Height * 4));
			mdc.Surface = new Bitmap(size.Width, size.Height, size.Width * 4, PixelFormat.Format32bppPArgb, mdc.Memory);
			mdc.Clip = new Rectangle(Point.Empty, size);
			mdc.Graphics = Graphics.FromImage(mdc.Surface);
			IntPtr handle = mdc.Graphics.GetHdc();
			lock (memoryDCs)
			{
				memoryDCs[handle] = mdc;
			}
			return handle;
		}

		// Selecting a bitmap into a memory DC bounds what is drawn there to the bitmap's size.
		public static IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj)
		{
			lock (memoryDCs)
			{
				MemoryDC mdc = memoryDCs[hdc];
				IntPtr previous = mdc.Selected;
				// Only bitmaps from CreateCompatibleBitmap can be selected, and they are never
				// drawn into, unlike GDI, where the selected bitmap becomes the DC's surface.
				Bitmap bitmap = (Bitmap)GCHandle.FromIntPtr(hgdiobj).Target;
				mdc.Selected = hgdiobj;
				mdc.Clip = new Rectangle(Point.Empty, bitmap.Size);
				return previous;
			}
		}

		public static bool BitBlt(IntPtr hdc, int nXDest, int nYDest, int nWidth, int nHeight, IntPtr hdcSrc, int nXSrc, int nYSrc, TernaryRasterOperations dwRop)
		{
			MemoryDC src;
			lock (memoryDCs)
			{
				// The source must be a memory DC made here, unlike GDI, which takes any DC.
				src = memoryDCs[hdcSrc];
			}
			using (Graphics g = Graphics.FromHdc(hdc))
			{
				Prepare(hdc, g);
				g.DrawImage(src.Surface, new Rectangle(nXDest, nYDest, nWidth, nHeight), new Rectangle(nXSrc, nYSrc, nWidth, nHeight), GraphicsUnit.Pixel);
			}
			return true;
		}

		public static bool DeleteObject(IntPtr hObject)
		{
			GCHandle handle = GCHandle.FromIntPtr(hObject);
			((IDisposable)handle.Target).Dispose();
			handle.Free();
			return true;
		}

		public static bool DeleteDC(IntPtr hdc)
		{
			MemoryDC mdc;
			lock (memoryDCs)
			{
				mdc = memoryDCs[hdc];
				memoryDCs.Remove(hdc);
				stretchModes.Remove(hdc);
			}
			mdc.Graphics.ReleaseHdc(hdc);
			mdc.Graphics.Dispose();
			mdc.Surface.Dispose();
			Marshal.FreeHGlobal(mdc.Memory);
			return true;
		}
	}
}
