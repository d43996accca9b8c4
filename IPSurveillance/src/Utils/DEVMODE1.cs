/*
 * Native DEVMODE layout for platform invoke. Sequential layout keeps the declared order, so fields
 * must not be reordered, added or removed, or native code will read the wrong offsets.
 */
using System.Runtime.InteropServices;

namespace IPSurveillance.Utils
{
	/// <summary>
	/// The display part of the Windows DEVMODE structure, as User_32 passes it.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct DEVMODE1
	{
		/// <summary>
		/// No CharSet is given, so the struct marshals as Ansi and this field is an inline buffer
		/// of 32 single-byte characters.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		public string dmDeviceName;
		public short dmSpecVersion;
		public short dmDriverVersion;
		public short dmSize;
		public short dmDriverExtra;
		public int dmFields;
		public short dmOrientation;
		public short dmPaperSize;
		public short dmPaperLength;
		public short dmPaperWidth;
		public short dmScale;
		public short dmCopies;
		public short dmDefaultSource;
		public short dmPrintQuality;
		public short dmColor;
		public short dmDuplex;
		public short dmYResolution;
		public short dmTTOption;
		public short dmCollate;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		public string dmFormName;
		public short dmLogPixels;
		public short dmBitsPerPel;
		public int dmPelsWidth;
		public int dmPelsHeight;
		public int dmDisplayFlags;
		public int dmDisplayFrequency;
	}
}
