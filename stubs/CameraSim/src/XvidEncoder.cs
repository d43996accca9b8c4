// Stands in for the camera's MPEG-4 encoder chip: Debian's libxvidcore (xvid_encore) through P/Invoke.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace CameraSim
{
	public class XvidEncoder : IDisposable
	{
		const string Lib = "libxvidcore.so.4";
		const int Version = (1 << 16) | (3 << 8) | 7, CspBgr = 1 << 9, VopHalfpel = 1 << 1, TypeI = 1, TypeP = 2;

		[StructLayout(LayoutKind.Sequential)]
		struct GblInit
		{
			public int version, cpu_flags, debug;
		}

		[StructLayout(LayoutKind.Sequential)]
		struct EncCreate
		{
			public int version, profile, width, height, num_zones;
			public IntPtr zones;
			public int num_plugins;
			public IntPtr plugins;
			public int num_threads, max_bframes, global, fincr, fbase, max_key_interval, frame_drop_ratio, bquant_ratio,
				bquant_offset, min_quant0, min_quant1, min_quant2, max_quant0, max_quant1, max_quant2;
			public IntPtr handle;
			public int start_frame_num, num_slices;
		}

		[StructLayout(LayoutKind.Sequential)]
		struct EncFrame
		{
			public int version, vol_flags;
			public IntPtr quant_intra_matrix, quant_inter_matrix;
			public int par, par_width, par_height, fincr, vop_flags, motion, csp;
			public IntPtr plane0, plane1, plane2, plane3;
			public int stride0, stride1, stride2, stride3, type, quant, bframe_threshold;
			public IntPtr bitstream;
			public int length, out_flags;
		}

		[DllImport(Lib)]
		static extern int xvid_global(IntPtr handle, int opt, ref GblInit param1, IntPtr param2);
		[DllImport(Lib)]
		static extern int xvid_encore(IntPtr handle, int opt, ref EncCreate param1, IntPtr param2);
		[DllImport(Lib)]
		static extern int xvid_encore(IntPtr handle, int opt, ref EncFrame param1, IntPtr param2);
		[DllImport(Lib)]
		static extern int xvid_encore(IntPtr handle, int opt, IntPtr param1, IntPtr param2);

		IntPtr handle, buffer;
		int size;

		public XvidEncoder(int width, int height, int fps)
		{
			GblInit gbl = new GblInit();
			gbl.version = Version;
			xvid_global(IntPtr.Zero, 0, ref gbl, IntPtr.Zero);
			EncCreate c = new EncCreate();
			c.version = Version;
			c.width = width;
			c.height = height;
			c.fincr = 1;
			c.fbase = fps;
			c.max_key_interval = 1000;
			c.global = 1 << 3;
			c.min_quant0 = c.min_quant1 = c.min_quant2 = 2;
			c.max_quant0 = c.max_quant1 = c.max_quant2 = 31;
			if (xvid_encore(IntPtr.Zero, 0, ref c, IntPtr.Zero) < 0)
				throw new InvalidOperationException("xvid_encore create failed");
			handle = c.handle;
			size = width * height * 3;
			buffer = Marshal.AllocHGlobal(size);
		}

		/// <summary>
		/// With header, an I-frame comes back as the header packet: 00 00 01 01 and the VOL in 20 bytes, then the
		/// I-VOP; otherwise the I- or P-VOP alone (00 00 01 B6).
		/// </summary>
		public byte[] Encode(Bitmap bmp, bool key, bool header)
		{
			BitmapData bd = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
			EncFrame f = new EncFrame();
			f.version = Version;
			f.vop_flags = VopHalfpel;
			f.csp = CspBgr;
			f.plane0 = bd.Scan0;
			f.stride0 = bd.Stride;
			f.type = key || header ? TypeI : TypeP;
			f.quant = 4;
			f.bitstream = buffer;
			f.length = size;
			int n = xvid_encore(handle, 2, ref f, IntPtr.Zero);
			bmp.UnlockBits(bd);
			if (n <= 0)
				throw new InvalidOperationException("xvid_encore encode failed");
			byte[] raw = new byte[n];
			Marshal.Copy(buffer, raw, 0, n);
			int vop = StartCode(raw, 0, 0xB6, 0xB6);
			byte[] vopBytes = new byte[n - vop];
			Array.Copy(raw, vop, vopBytes, 0, vopBytes.Length);
			if (!header)
				return vopBytes;
			int vol = StartCode(raw, 0, 0x20, 0x2F);
			int volEnd = StartCode(raw, vol + 4, 0, 0xFF);
			byte[] packet = new byte[20 + vopBytes.Length];
			packet[2] = 1; packet[3] = 1;
			Array.Copy(raw, vol, packet, 4, Math.Min(16, volEnd - vol));
			vopBytes.CopyTo(packet, 20);
			return packet;
		}

		static int StartCode(byte[] d, int from, int low, int high)
		{
			for (int i = from; i + 3 < d.Length; i++)
				if (d[i] == 0 && d[i + 1] == 0 && d[i + 2] == 1 && d[i + 3] >= low && d[i + 3] <= high)
					return i;
			return d.Length;
		}

		public void Dispose()
		{
			if (handle != IntPtr.Zero)
				xvid_encore(handle, 1, IntPtr.Zero, IntPtr.Zero);
			handle = IntPtr.Zero;
			if (buffer != IntPtr.Zero)
				Marshal.FreeHGlobal(buffer);
			buffer = IntPtr.Zero;
		}
	}
}
