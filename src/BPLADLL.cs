/*
 * Declares the managed side of BPLADLL.dll: sequential structures whose field order and inline
 * string sizes must match the native ones, and the imported functions that take them. A caller
 * fills one port structure, copies it to unmanaged memory and passes the pointer with its byte
 * size to Comm_OpenPort. The int that comes back is the hPort for every later call until
 * Comm_ClosePort. Label fields follow the same pattern: each field structure is copied out and
 * handed to Prt_LabelPrintSetting, and the tests expect Prt_EndLabelAndPrint as the last call
 * logged for a label. Structures that carry text or code data hold an IntPtr, so the caller owns
 * that buffer and states its length.
 */
using System;
using System.Runtime.InteropServices;

namespace SNBC
{
    /// <summary>
    /// 打印机动态库BPLADLL.dll的接口：参数结构与导出函数
    /// </summary>
    public class BPLADLL
    {
        /// <summary>
        /// 串口参数
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct COMPara
        {
            /// <summary>
            /// ByValTStr with SizeConst 64 embeds a fixed 64-byte ANSI char array in the struct
            /// instead of a pointer, so a longer name is cut to 63 characters plus the terminating
            /// null.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string cPortName;
            /// <summary>
            /// The ints cross as 4-byte values in declaration order, so reordering them changes
            /// what the library reads; the demo opens COM1 at 38400 baud.
            /// </summary>
            public int iBaudrate;
            public int iCheckEnable;
            public int iCheckTimeout;
            public int iDataBits;
            public int iFlowControl;
            public int iParity;
            public int iStopBits;
        }
        /// <summary>
        /// LPT参数
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct LPTPara
        {
            /// <summary>
            /// Same 64-byte inline layout as the serial port name, so an LPT name longer than 63
            /// characters is truncated.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string cPortName;
        }
        /// <summary>
        /// USB参数：iUSBMode 0 厂家自定义USB，1 打印机命名USB
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct USBPara
        {
            /// <summary>
            /// The tests open mode 0 with iDevID -1 and an empty cDevName, and mode 1 with iDevID 0
            /// and the name "LabelPrinter".
            /// </summary>
            public int iUSBMode;
            public int iDevID;
            /// <summary>
            /// A 256-byte inline array, so device names of up to 255 ANSI characters fit.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string cDevName;
        }
        /// <summary>
        /// 网口参数
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct NetPara
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string cIPAddr;
            public int iNetPort;
        }
        /// <summary>
        /// Windows驱动参数
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct DrvPara
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string cDrvName;
        }
        /// <summary>
        /// 基本参数
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct BasePara
        {
            /// <summary>
            /// Only ints, so the struct is blittable and needs no CharSet. The tests log iOutMode 4
            /// and 3 on a multi-label run, and iPaperType 2 or 3 for black-mark or label paper.
            /// </summary>
            public int iOutMode;
            public int iPaperType;
            public int iPrintMode;
            public int iAllRotateMode;
            public int iAllMirror;
        }
        /// <summary>
        /// PDF417字段
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct PDFPrintPara
        {
            /// <summary>
            /// A raw pointer to the caller's code bytes, not a managed string: the buffer must stay
            /// allocated until Prt_LabelPrintSetting returns. iDataLen counts its bytes, e.g.
            /// "Hello Word!" in ANSI is 11.
            /// </summary>
            public IntPtr cCodeData;
            public int iDataLen;
            public int iStartX;
            public int iStartY;
            public int iRotate;
            public int iBaseWidth;
            public int iBaseHeight;
            public int iScaleWidth;
            public int iScaleHeight;
            public int iRow;
            public int iColumn;
            public int iCutMode;
            public int iLeve;
            public int iDataMode;
        }
        /// <summary>
        /// TrueType字体字段
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct TruetypePrintPara
        {
            /// <summary>
            /// The text goes by pointer while cFontName is an inline 64-byte array, so CharSet.Ansi
            /// affects only the font name; the caller allocates and frees the text buffer.
            /// </summary>
            public IntPtr cText;
            public int iStartX;
            public int iStartY;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string cFontName;
            public int iFontHeight;
            public int iFontWidth;
            public int iBold;
            public int iItalic;
            public int iUnderline;
            public int iRotate;
        }
        /// <summary>
        /// 内建字体字段
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct InnerFontPrintPara
        {
            public IntPtr cTextData;
            public int iStartX;
            public int iStartY;
            public int iFontType;
            public int iHeightMultiple;
            public int iWidthMultiple;
            public int iSpace;
            public int iRotate;
            public int iMirrorEnable;
        }
        /// <summary>
        /// 1D Code128字段
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct Code128PrintPara
        {
            public IntPtr cCodeData;
            public int iType;
            public int iRotate;
            public int iStartX;
            public int iStartY;
            public int iHeight;
            public int iNumberBase;
        }
        /// <summary>
        /// MaxiCode字段
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct MAXIPrintPara
        {
            public IntPtr cCodeData;
            public int iStartX;
            public int iStartY;
            public int iDataLen;
        }
        /// <summary>
        /// QR字段
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct QRPrintPara
        {
            public IntPtr cCodeData;
            public int iDataLen;
            public int iStartX;
            public int iStartY;
            public int iLanguageMode;
            public int iWeigth;
            public int iSymbolType;
        }
        /// <summary>
        /// 直线字段
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct LinePrintPara
        {
            public int iStartX;
            public int iStartY;
            public int iEndX;
            public int iEndY;
            public int iLineWidth;
        }
        /// <summary>
        /// 矩形框字段
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct BoxPrintPara
        {
            public int iStartX;
            public int iStartY;
            public int iWidth;
            public int iHeight;
            public int iVertical;
            public int iHorizontal;
        }
        /// <summary>
        /// 圆字段
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct CirclePrintPara
        {
            public int iCenterX;
            public int iCenterY;
            public int iRadius;
            public int iLineWidth;
        }
        /// <summary>
        /// 已下载位图字段
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct DownLoadingImagePrintPara
        {
            /// <summary>
            /// Names an image already stored in the printer with Ctrl_DownLoadImage (the tests
            /// download "test1" and then print it by that name), so it is 64 bytes rather than a
            /// path length.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string cImageName;
            public int iStartX;
            public int iStartY;
            public int iPointWidth;
            public int iPointHeight;
        }
        /// <summary>
        /// 位图文件字段
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct ImagePrintPara
        {
            /// <summary>
            /// 256 bytes because it holds an image file name such as "Look.bmp" rather than a
            /// stored image name.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string cImageName;
            public int iStartX;
            public int iStartY;
        }
        /// <summary>
        /// 灰度位图文件字段
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct GrayImagePrintPara
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string cImageFileName;
            public int iGrayMode;
        }

        /// <summary>
        /// 打开端口：iPortType 1 串口，2 LPT，3 USB，4 网口，5 驱动；返回负值表示失败
        /// </summary>
        [DllImport("BPLADLL.dll")]
        public static extern int Comm_OpenPort(int iPortType, IntPtr pPortPara, int iParaLen, int iOpenType, string cDevInfoFileName);
        /// <summary>
        /// Takes the handle Comm_OpenPort returned; the test cleanup calls it for every handle of 0
        /// or more, so 0 is a valid handle and a negative value means none.
        /// </summary>
        [DllImport("BPLADLL.dll")]
        public static extern int Comm_ClosePort(int hPort);
        /// <summary>
        /// ref passes a pointer to the caller's struct, and iParaLen is expected to be that
        /// struct's size.
        /// </summary>
        [DllImport("BPLADLL.dll")]
        public static extern int Set_BasePara(int hPort, ref BasePara sBasePara, int iParaLen);
        [DllImport("BPLADLL.dll")]
        public static extern int Set_PaperLength(int hPort, int iPaperLength);
        [DllImport("BPLADLL.dll")]
        public static extern int Set_OutPosition(int hPort, int iOutPosition);
        [DllImport("BPLADLL.dll")]
        public static extern int Prt_EnterLabelMode(int hPort, int iMode, int iLabelWidth, int iOffsetX, int iOffsetY, int iSpeed, int iDeepness);
        /// <summary>
        /// pFieldPara must point at unmanaged memory holding the structure that matches iFieldType,
        /// with iParaLen its size; a mismatch makes the library read the wrong layout.
        /// </summary>
        [DllImport("BPLADLL.dll")]
        public static extern int Prt_LabelPrintSetting(int hPort, int iFieldType, IntPtr pFieldPara, int iParaLen, int iReserved);
        /// <summary>
        /// cData is a raw pointer with its byte count, while cFormat is marshalled as an ANSI
        /// string; the tests pass formats such as "+02" and "&gt;02".
        /// </summary>
        [DllImport("BPLADLL.dll")]
        public static extern int Prt_LastFieldSetting(int hPort, IntPtr cData, int iDataLen, string cFormat, int iStart, int iLength);
        /// <summary>
        /// The tests count one call of this per label printed.
        /// </summary>
        [DllImport("BPLADLL.dll")]
        public static extern int Prt_EndLabelAndPrint(int hPort, int iTotalNum, int iCopyNum, int iStep);
        /// <summary>
        /// 读取状态：buff由调用填充，iReadLength为读到的字节数
        /// </summary>
        [DllImport("BPLADLL.dll")]
        public static extern int Get_StatusData(int hPort, byte[] buff, int iLength, ref int iReadLength, int iTimeout);
        /// <summary>
        /// Stores an image file under cImageName for later DownLoadingImagePrintPara fields, with
        /// both strings sent as ANSI; in the tests a missing source bitmap makes this step fail.
        /// </summary>
        [DllImport("BPLADLL.dll")]
        public static extern int Ctrl_DownLoadImage(int hPort, string cImageName, int iImageType, int iSaveMode, string cImageFileName, int iTimeout);
    }
}
