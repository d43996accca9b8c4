/*
 * Declares the argument classes, delegates and enums that AVI and JPEG exports report through,
 * plus two sequential structs for the stream format headers. Each argument class stores its values
 * once in the constructor and exposes them read-only. The JPEG error and output arguments derive
 * from the AVI ones without adding fields, so code that reads the AVI type also reads the JPEG
 * ones.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace IPSurveillance.Export
{
	public enum ExportResultType
	{
		OK,
		Canceled,
		Error
	}

	public delegate void ExportAviStartedEventHandler(object sender, ExportAviStartedEventArgs e);
	public delegate void ExportAviCompletedEventHandler(object sender, ExportAviCompletedEventArgs e);
	public delegate void ExportAviErrorEventHandler(object sender, ExportAviErrorEventArgs e);
	public delegate void ExportAviOutputEventHandler(object sender, ExportAviOutputEventArgs e);
	public delegate void ExportJpegStartedEventHandler(object sender, ExportJpegStartedEventArgs e);
	public delegate void ExportJpegCompletedEventHandler(object sender, ExportJpegCompletedEventArgs e);
	public delegate void ExportJpegErrorEventHandler(object sender, ExportJpegErrorEventArgs e);
	public delegate void ExportJpegOutputEventHandler(object sender, ExportJpegOutputEventArgs e);
	public delegate void ExportJpegSizeChangedEventHandler(object sender, ExportJpegSizeChangedEventArgs e);

	public class ExportAviStartedEventArgs
	{
		private string exportFileName;
		private DateTime startDateTime;
		private Size exportImageSize;

		public ExportAviStartedEventArgs(string exportFileName, DateTime startDateTime, Size exportImageSize)
		{
			this.exportFileName = exportFileName;
			this.startDateTime = startDateTime;
			this.exportImageSize = exportImageSize;
		}

		public string ExportFileName { get { return exportFileName; } }
		public DateTime StartDateTime { get { return startDateTime; } }
		public Size ExportImageSize { get { return exportImageSize; } }
	}

	public class ExportAviCompletedEventArgs
	{
		private ExportResultType result;
		private string completedFileName;
		private DateTime endDateTime;
		private UInt32 outputRecordID;

		public ExportAviCompletedEventArgs(ExportResultType result, string completedFileName, DateTime endDateTime, UInt32 outputRecordID)
		{
			this.result = result;
			this.completedFileName = completedFileName;
			this.endDateTime = endDateTime;
			this.outputRecordID = outputRecordID;
		}

		public ExportResultType ExportResult { get { return result; } }
		public string CompletedFileName { get { return completedFileName; } }
		public DateTime EndDateTime { get { return endDateTime; } }
		public UInt32 OutputRecordID { get { return outputRecordID; } }
	}

	/// <summary>
	/// Error report of an AVI export; the JPEG export's error carries the same three values.
	/// </summary>
	public class ExportAviErrorEventArgs
	{
		private string message;
		private DateTime errorDateTime;
		private UInt32 outputRecordID;

		public ExportAviErrorEventArgs(string message, DateTime errorDateTime, UInt32 outputRecordID)
		{
			this.message = message;
			this.errorDateTime = errorDateTime;
			this.outputRecordID = outputRecordID;
		}

		public string Message { get { return message; } }
		public DateTime ErrorDateTime { get { return errorDateTime; } }
		public UInt32 OutputRecordID { get { return outputRecordID; } }
	}

	public class ExportJpegErrorEventArgs : ExportAviErrorEventArgs
	{
		public ExportJpegErrorEventArgs(string message, DateTime errorDateTime, UInt32 outputRecordID) : base(message, errorDateTime, outputRecordID)
		{
		}
	}

	public class ExportJpegOutputEventArgs : ExportAviOutputEventArgs
	{
		public ExportJpegOutputEventArgs(UInt32 outputRecordID, Boolean cancel) : base(outputRecordID, cancel)
		{
		}
	}

	public enum StreamType
	{
		Video,
		Audio
	}

	/// <summary>
	/// Each value is a separate bit (1, 16, 256), so an index entry's flags can be combined with
	/// bitwise or.
	/// </summary>
	public enum AVIIndexFlag
	{
		AVIIF_LIST = 0x00000001,
		AVIIF_KEYFRAME = 0x00000010,
		AVIIF_NOTIME = 0x00000100
	}

	/// <summary>
	/// Video stream format written by strfVideoChunkWriter field by field: 40 bytes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct BITMAPINFOHEADER
	{
		/// <summary>
		/// By the bitmap header standard, biSize holds the structure's size: 40 here, from nine
		/// 4-byte ints and two 2-byte shorts.
		/// </summary>
		public int biSize;
		public int biWidth;
		/// <summary>
		/// In the bitmap header standard, a positive height means the rows are stored bottom-up.
		/// </summary>
		public int biHeight;
		public short biPlanes;
		public short biBitCount;
		/// <summary>
		/// For compressed video, the standard puts a four-character code here, packed into the int.
		/// </summary>
		public int biCompression;
		public int biSizeImage;
		public int biXPelsPerMeter;
		public int biYPelsPerMeter;
		public int biClrUsed;
		public int biClrImportant;
	}

	/// <summary>
	/// Audio stream format written by strfAudioChunkWriter field by field: 18 bytes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 2)]
	public struct WAVEFORMATEX
	{
		/// <summary>
		/// Pack = 2 makes the marshalled size 18; with default packing, the trailing short would be
		/// padded to 20.
		/// </summary>
		public short wFormatTag;
		public short nChannels;
		public int nSamplesPerSec;
		/// <summary>
		/// By the wave format standard this equals nSamplesPerSec times nBlockAlign. For example,
		/// 8000 Hz mono 8-bit gives a block of 1 and 8000 bytes per second.
		/// </summary>
		public int nAvgBytesPerSec;
		public short nBlockAlign;
		public short wBitsPerSample;
		/// <summary>
		/// Counts extra format bytes after the struct; it is 0 for plain PCM.
		/// </summary>
		public short cbSize;
	}
}
