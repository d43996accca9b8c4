using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Text;
using System.Runtime.InteropServices.ComTypes;


namespace DorlaVo
{
    #region XvidNative.cs
    public class XvidNative
    {
        // xvid.h
        public const int XVID_GBL_INIT = 0;

        public const int XVID_DEC_CREATE = 0;
        public const int XVID_DEC_DESTROY = 1;
        public const int XVID_DEC_DECODE = 2;

        /// <summary>
        /// Version stamp that goes into the version field of each structure passed to the native
        /// library.
        /// </summary>
        public const int XVID_VERSION = 65539;
        public const uint XVID_CPU_FORCE = ((uint)1 << 31);

        public const int XVID_TYPE_ERROR = 100;

        public const int XVID_CSP_BGRA = 1 << 6; /* bgra */
        public const int XVID_CSP_BGR = 1 << 9; /* bgr */
        /// <summary>
        /// This bit is ORed into a colour space value to ask for the rows in reverse order, bottom
        /// row first.
        /// </summary>
        public const int XVID_CSP_VFLIP = (1 << 31); /* vertical flip mask */
        public const int XVID_CSP_NULL = 1 << 14; /* decoder only : nop */
        /// <summary>
        /// xvidcore 1.x has no such flag: it always writes into the caller's planes, top row first.
        /// The frame goes on to DrawDibDraw as a DIB of positive height (bottom row first), so the
        /// external layout is the flipped one.
        /// </summary>
        public const int XVID_CSP_EXTERN = XVID_CSP_VFLIP;

        /// <summary>
        /// xvidcore 1.x returns 0 or more on success, XVID_ERR_FAIL (-1) and below on error.
        /// </summary>
        public const int XVID_ERR_OK = 0;

        public const int XVID_LOWDELAY = 1;

        /// <summary>
        /// Negative type value, kept apart from the frame types 1 to 4.
        /// </summary>
        public const int XVID_TYPE_VOL = -1;

        public const int XVID_TYPE_NOTHING = 0;

        public const int XVID_TYPE_AUTO = 0;
        public const int XVID_TYPE_IVOP = 1;
        public const int XVID_TYPE_PVOP = 2;
        public const int XVID_TYPE_BVOP = 3;
        public const int XVID_TYPE_SVOP = 4;

        //注意：xvid.h里面的stats_vol_t与stats_vop_t
        //是共享内存的，所在struct定义之前添加
        //StructLayout(LayoutKind.Sequential)无用
        //应该改成：
        //use [StructLayout(LayoutKind.Explicit)]
        //and then specify a [FieldOffset(0)] for each field in the respective sub-struct. 
        //Sequential layout often does not suffice for C unions.

        public struct stats_vol_t
        {
            /// <summary>
            /// These fields follow the leading version and type fields of xvid_dec_stats_t at
            /// offset 8. Field order must match the native layout, because sequential layout is
            /// used by default.
            /// </summary>
            public int general;
            public int width;
            public int height;
            public int par;
            public int par_width;
            public int par_height;
        }
        public struct stats_vop_t
        {
            public int general;
            public int time_base;
            public int time_increment;
            /// <summary>
            /// Pointer-sized, so the size of this struct depends on whether the process is 32-bit
            /// or 64-bit.
            /// </summary>
            public IntPtr qscale;
            public int qscale_stride;
        }
        public struct xvid_image_t
        {
            public int csp;
            /// <summary>
            /// Marshalled inline as four pointer slots followed by four strides. The array must
            /// hold exactly four elements when passed.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.SysInt)]
            public IntPtr[] plane;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.U4)]
            public int[] stride;
        }
        public struct xvid_dec_create_t
        {
            public int version;
            public int width;
            public int height;
            public IntPtr handle; /* Decoder handle */
        }
        public struct xvid_dec_frame_t
        {
            public int version;
            public int general; /* General flags */
            public IntPtr bitstream;
            public int length;
            public xvid_image_t output;
        }
        /// <summary>
        /// The vop and vol fields both sit at offset 8 to mirror the native union. The type field
        /// decides which of the two holds valid data.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct xvid_dec_stats_t
        {
            [FieldOffset(0)]
            /* Input parameters */
            public int version;
            /* Output values */
            [FieldOffset(4)]
            public int type;
            [FieldOffset(8)]
            public stats_vop_t vop;
            [FieldOffset(8)]
            public stats_vol_t vol;
        }
        public struct xvid_gbl_init_t
        {
            public int version; /* Version Number of the structure */
            public UInt32 cpu_flags; /* Override the auto cpu_detection */
            public int debug; /* Used to debug the core */
        }

        #region
        /// <summary>
        /// Looked up by file name at the first call, so the library must be loadable from the
        /// process search path.
        /// </summary>
        private const string xviddll = "xvidcore.dll";

        [DllImport(xviddll, EntryPoint = "xvid_global")]
        public static extern int xvid_global(
            IntPtr handle,
            int opt,
            ref xvid_gbl_init_t param1,
            IntPtr param2);

        [DllImport(xviddll, EntryPoint = "xvid_decore")]
        public static extern int xvid_decore(
            IntPtr handle,
            int opt,
            ref xvid_dec_create_t param1,
            IntPtr param2);

        /// <summary>
        /// Overload for decoding a frame. The library fills in the stats struct, so it is passed by
        /// reference.
        /// </summary>
        [DllImport(xviddll, EntryPoint = "xvid_decore")]
        public static extern int xvid_decore(
            IntPtr handle,
            int opt,
            ref xvid_dec_frame_t param1,
            ref xvid_dec_stats_t param2);

        /// <summary>
        /// Raw-pointer overload, for calls such as destroy where the arguments can be zero
        /// pointers.
        /// </summary>
        [DllImport(xviddll, EntryPoint = "xvid_decore")]
        public static extern int xvid_decore(
            IntPtr handle,
            int opt,
            IntPtr param1,
            IntPtr param2);

        #endregion
    }
    #endregion

    #region mediadrawer.cs

    public enum SizeMode { Stretch, LimitProportion,UnlimitProportion,
        // Names the callers use for the same modes
        FullSize = Stretch, FullOfParent = Stretch, FitMode = Stretch, Normal = Stretch, KeepRatio = LimitProportion, Proportion = LimitProportion }
    public enum RecordStatus { None,AlarmRecord,FullTimeRecord}
    public enum StateMark { None,Mark,MarkAndFlash,
        // Names the callers use for no mark
        DecodeOnly = None, NoMark = None, Nothing = None }

    #endregion
}
