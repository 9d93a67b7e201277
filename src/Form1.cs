/*
 * Drives a label printer through static BPLADLL calls from a small Windows Forms window. Each Open
 * method copies a connection struct into unmanaged memory, passes it to Comm_OpenPort with a port
 * type from 1 to 5, and keeps the returned handle in its own field; a negative handle means
 * failure. Each print method sends calls on m_hCom in one order: base parameters, usually paper
 * length, out position, Prt_EnterLabelMode, one or more Prt_LabelPrintSetting calls that each pair
 * a setting code with a marshalled struct, then Prt_EndLabelAndPrint. The buttons open COM1, read
 * and decode status bytes, run the continuous-paper demo and close the port.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using SNBC;

namespace BPLADLLDemo_CSharp
{
    /// <summary>
    /// Holds one handle per transport, each starting at -1 for "not open". The Open methods fill
    /// them, but every print method, the status reader and the close handler read only m_hCom, so
    /// those need OpenComPort to have succeeded first.
    /// </summary>
    public class Form1 : Form
    {
        /// <summary>
        /// Stays null unless components are added to it; Dispose checks for null before disposing
        /// it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Starts enabled. Status, print and close start disabled in InitializeComponent, and the
        /// open and close handlers swap these states.
        /// </summary>
        private System.Windows.Forms.Button button_open;
        private System.Windows.Forms.Button button_status;
        private System.Windows.Forms.Button button_print;
        private System.Windows.Forms.Button button_close;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// The only place results are shown; every handler writes a single "Info:" or "Error:" line
        /// here and replaces the previous text.
        /// </summary>
        private System.Windows.Forms.TextBox textBox_Info;

        /// <summary>
        /// 串口连接通道
        /// </summary>
        public int m_hCom = -1;
        /// <summary>
        /// LPT连接通道
        /// </summary>
        public int m_hLpt = -1;
        /// <summary>
        /// 厂家自定义USB连接通道
        /// </summary>
        public int m_hAPIUSB = -1;
        /// <summary>
        /// 打印机命名USB连接通道
        /// </summary>
        public int m_hClassUSB = -1;
        /// <summary>
        /// 网口连接通道
        /// </summary>
        public int m_hNet = -1;
        /// <summary>
        /// Windows驱动连接通道
        /// </summary>
        public int m_hDrv = -1;
        /// <summary>
        /// Builds the controls and wires the click and Load handlers, so the Load event later
        /// writes the "load dll OK" message into the info box.
        /// </summary>
        public Form1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 打开串口
        /// </summary>
        public int OpenComPort(string cComName, int iBaudrate)
        {
            // Copies the COMPara into unmanaged memory and asks Comm_OpenPort for a handle with
            // port type 1. Returns 1 when the handle is non-negative and 0 otherwise, while m_hCom
            // keeps whatever the DLL returned. sCOMPara is declared without new, so C# requires
            // every field to be assigned before the struct is passed on; adding a field to COMPara
            // means adding an assignment here.
            BPLADLL.COMPara sCOMPara;
            int iParaLen = 0;
            IntPtr pCOMPara;
            // Only the serial open passes 1 here; every other Open method passes 0.
            int iOpenType = 1;
            // Every Open method passes this same file name as the last Comm_OpenPort argument.
            string cDevInfoFileName = "c:\\BPLADLLDemo.dat";

            sCOMPara.cPortName = cComName;
            sCOMPara.iBaudrate = iBaudrate;
            sCOMPara.iCheckEnable = 1;
            sCOMPara.iCheckTimeout = 3000;
            sCOMPara.iDataBits = 8;
            sCOMPara.iFlowControl = 1;
            sCOMPara.iParity = 0;
            sCOMPara.iStopBits = 1;

            // The size is taken from the marshalled layout, so the length handed to the DLL equals
            // the bytes StructureToPtr writes into the block.
            iParaLen = Marshal.SizeOf(sCOMPara);
            pCOMPara = Marshal.AllocHGlobal(iParaLen);
            Marshal.StructureToPtr(sCOMPara, pCOMPara, true);

            m_hCom = BPLADLL.Comm_OpenPort(1, pCOMPara, iParaLen, iOpenType, cDevInfoFileName);
            // The block is freed as soon as Comm_OpenPort returns, on success and failure alike,
            // so the parameters exist in unmanaged memory only for that one call.
            Marshal.FreeHGlobal(pCOMPara);

            // m_hCom is not reset on failure. Because the handlers test m_hCom >= 0, a negative
            // handle from the DLL still reads as "not opened" and open can be retried.
            if (m_hCom < 0)
            {
                return 0;
            }
            return 1;
        }
        /// <summary>
        /// 打开LPT端口
        /// </summary>
        public int OpenLptPort(string cLptName)
        {
            // Follows the same steps as OpenComPort with port type 2. The struct is declared
            // without new, so each field of LPTPara must be assigned before use, and only
            // cPortName is set here.
            BPLADLL.LPTPara sLPTPara;
            int iParaLen = 0;
            IntPtr pLPTPara;
            int iOpenType = 0;
            string cDevInfoFileName = "c:\\BPLADLLDemo.dat";

            sLPTPara.cPortName = cLptName;

            iParaLen = Marshal.SizeOf(sLPTPara);
            pLPTPara = Marshal.AllocHGlobal(iParaLen);
            Marshal.StructureToPtr(sLPTPara, pLPTPara, true);

            // The handle goes to m_hLpt, which none of the print, status or close code reads.
            m_hLpt = BPLADLL.Comm_OpenPort(2, pLPTPara, iParaLen, iOpenType, cDevInfoFileName);
            Marshal.FreeHGlobal(pLPTPara);

            if (m_hLpt < 0)
            {
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// 打开厂家自定义USB接口端口
        /// </summary>
        public int OpenAPIUSBPort()
        {
            // Created with new, so every field not set below starts at zero or null. This variant
            // sets mode 0 and device id -1 and leaves cDevName null.
            BPLADLL.USBPara sUSBPara = new BPLADLL.USBPara();
            int iParaLen = 0;
            IntPtr pUSBPara;
            int iOpenType = 0;
            string cDevInfoFileName = "c:\\BPLADLLDemo.dat";

            sUSBPara.iUSBMode = 0;
            sUSBPara.iDevID = -1;

            iParaLen = Marshal.SizeOf(sUSBPara);
            pUSBPara = Marshal.AllocHGlobal(iParaLen);
            Marshal.StructureToPtr(sUSBPara, pUSBPara, true);

            // Port type 3 is shared with OpenClassUSBPort; the iUSBMode value inside the struct is
            // what tells the two requests apart.
            m_hAPIUSB = BPLADLL.Comm_OpenPort(3, pUSBPara, iParaLen, iOpenType, cDevInfoFileName);
            Marshal.FreeHGlobal(pUSBPara);

            if (m_hAPIUSB < 0)
            {
                return 0;
            }
            return 1;
        }
        /// <summary>
        /// 打开类USB打印机端口
        /// </summary>
        public int OpenClassUSBPort(string cDeviceName)
        {
            // Mode 1 with a device name. iDevID stays at its default 0 here, not the -1 that
            // OpenAPIUSBPort sets.
            BPLADLL.USBPara sUSBPara = new BPLADLL.USBPara();
            int iParaLen = 0;
            IntPtr pUSBPara;
            int iOpenType = 0;
            string cDevInfoFileName = "c:\\BPLADLLDemo.dat";

            sUSBPara.iUSBMode = 1;
            sUSBPara.cDevName = cDeviceName;

            iParaLen = Marshal.SizeOf(sUSBPara);
            pUSBPara = Marshal.AllocHGlobal(iParaLen);
            Marshal.StructureToPtr(sUSBPara, pUSBPara, true);

            // The result goes to m_hClassUSB, a separate field from m_hAPIUSB, so a handle from
            // each USB method can be held at the same time.
            m_hClassUSB = BPLADLL.Comm_OpenPort(3, pUSBPara, iParaLen, iOpenType, cDevInfoFileName);
            Marshal.FreeHGlobal(pUSBPara);

            if (m_hClassUSB < 0)
            {
                return 0;
            }
            return 1;
        }
        /// <summary>
        /// 打开网口
        /// </summary>
        public int OpenNetPort(string cIPAddress , int iPort)
        {
            // Port type 4 takes an IP address string and a port number. Both fields are assigned
            // because the struct is declared without new.
            BPLADLL.NetPara sNetPara;
            int iParaLen = 0;
            IntPtr pNetPara;
            int iOpenType = 0;
            string cDevInfoFileName = "c:\\BPLADLLDemo.dat";

            sNetPara.cIPAddr = cIPAddress;
            sNetPara.iNetPort = iPort;

            iParaLen = Marshal.SizeOf(sNetPara);
            pNetPara = Marshal.AllocHGlobal(iParaLen);
            Marshal.StructureToPtr(sNetPara, pNetPara, true);

            m_hNet = BPLADLL.Comm_OpenPort(4, pNetPara, iParaLen, iOpenType, cDevInfoFileName);
            Marshal.FreeHGlobal(pNetPara);

            if (m_hNet < 0)
            {
                return 0;
            }
            return 1;
        }
        
        /// <summary>
        /// 打开Windows驱动
        /// </summary>
        public int OpenDrvPort(string cDrvName)
        {
            // Port type 5 takes only a driver name, and the handle is kept in m_hDrv.
            BPLADLL.DrvPara sDrvPara;
            int iParaLen = 0;
            IntPtr pDrvPara;
            int iOpenType = 0;
            string cDevInfoFileName = "c:\\BPLADLLDemo.dat";

            sDrvPara.cDrvName = cDrvName;

            iParaLen = Marshal.SizeOf(sDrvPara);
            pDrvPara = Marshal.AllocHGlobal(iParaLen);
            Marshal.StructureToPtr(sDrvPara, pDrvPara, true);

            m_hDrv = BPLADLL.Comm_OpenPort(5, pDrvPara, iParaLen, iOpenType, cDevInfoFileName);
            Marshal.FreeHGlobal(pDrvPara);

            if (m_hDrv < 0)
            {
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// 打印连续纸
        /// </summary>
        public int PrintContinuousPaper(ref string cErrorInfo)
        {
            // Sends one label over m_hCom. The steps are base parameters, paper length 800, out
            // position 112, label mode, a PDF code and a TrueType text that both read the same
            // "Hello Word!" buffer, then end-and-print. Each DLL call returns 0 on success. The
            // first non-zero result sets cErrorInfo to a message naming that step and returns 0,
            // so later steps never run and earlier ones are not undone. Success returns 1 with an
            // info message. Nothing here checks that m_hCom is open.
            int iReturn;
            // new sets every BasePara field not assigned below to zero, including iAllRotateMode
            // and iAllMirror, which the rotate and mirror demos set to 1.
            BPLADLL.BasePara sBasePara = new BPLADLL.BasePara();

            // Paper type 1 here. The black-mark and label-paper demos send 2 and 3 with the same
            // out mode and print mode.
            sBasePara.iOutMode = 3;
            sBasePara.iPaperType = 1;
            sBasePara.iPrintMode = 1;

            // The struct goes by ref with its own marshalled size, so this call needs no manual
            // unmanaged allocation.
            iReturn = BPLADLL.Set_BasePara(m_hCom, ref sBasePara, Marshal.SizeOf(sBasePara));
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set base parameter error";
                return 0;
            }

            // The black-mark and label-paper demos skip this call. The other demos pass 800, 1500
            // or 2000 here.
            iReturn = BPLADLL.Set_PaperLength(m_hCom, 800);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set paper length error";
                return 0;
            }
            iReturn = BPLADLL.Set_OutPosition(m_hCom, 112);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set out position error";
                return 0;
            }

            // Opens the label that the following setting calls fill. Every demo except the
            // gray-image one passes 0 as the second argument, and only the deepness demo changes
            // the last one.
            iReturn = BPLADLL.Prt_EnterLabelMode(m_hCom, 0, 1000, 0, 0, 0, 0);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Enter label mode error";
                return 0;
            }
            BPLADLL.PDFPrintPara sPDFPara;
            // The ASCII text plus its explicit terminator encodes to 12 bytes under
            // Encoding.Default. The block gets 13 and the copy writes all 12, so the data reaching
            // the DLL is NUL-terminated.
            byte[] buff = Encoding.Default.GetBytes("Hello Word!\0");
            int length = Encoding.Default.GetByteCount("Hello Word!\0");
            IntPtr pStr = Marshal.AllocHGlobal(length + 1);
            Marshal.Copy(buff, 0, pStr, length);
            sPDFPara.cCodeData = pStr;
            // 11 counts the characters without the terminator. It is a literal, so changing the
            // text means changing this number as well.
            sPDFPara.iDataLen = 11;

            sPDFPara.iStartX = 200;
            sPDFPara.iStartY = 100;
            sPDFPara.iRotate = 1;
            sPDFPara.iBaseWidth = 3;
            sPDFPara.iBaseHeight = 7;
            sPDFPara.iScaleWidth = 0;
            sPDFPara.iScaleHeight = 0;
            sPDFPara.iRow = 8;
            sPDFPara.iColumn = 5;
            sPDFPara.iCutMode = 0;
            sPDFPara.iLeve = 3;
            sPDFPara.iDataMode = 0;

            // length is reused: from here it holds the struct size, not the text size.
            length = Marshal.SizeOf(sPDFPara);
            IntPtr pPara = Marshal.AllocHGlobal(length);
            Marshal.StructureToPtr(sPDFPara, pPara, true);
            // Setting code 27 pairs with PDFPrintPara. The DLL receives only a pointer and a byte
            // count, so the code and the struct placed in pPara must agree.
            iReturn = BPLADLL.Prt_LabelPrintSetting(m_hCom, 27, pPara, length, 0);
            // pPara can be freed at once, but pStr cannot, because cCodeData points into it and
            // the TrueType setting below reuses the same text buffer.
            Marshal.FreeHGlobal(pPara);
            if (iReturn != 0)
            {
                // The text buffer is released on this failure path because its normal release
                // comes only after the TrueType call.
                Marshal.FreeHGlobal(pStr);
                cErrorInfo = "Error: Set PDF error";
                return 0;
            }
            BPLADLL.TruetypePrintPara sTruetypePara;
            // cText gets the same pointer as cCodeData, so one buffer feeds both the PDF code and
            // the printed text.
            sTruetypePara.cText = pStr;
            sTruetypePara.iStartX = 250;
            sTruetypePara.iStartY = 250;
            sTruetypePara.cFontName = "Arial";
            sTruetypePara.iFontHeight = 40;
            sTruetypePara.iFontWidth = 0;
            sTruetypePara.iBold = 1;
            sTruetypePara.iItalic = 0;
            sTruetypePara.iUnderline = 0;
            sTruetypePara.iRotate = 1;

            length = Marshal.SizeOf(sTruetypePara);
            pPara = Marshal.AllocHGlobal(length);
            Marshal.StructureToPtr(sTruetypePara, pPara, true);
            // Code 33 pairs with TruetypePrintPara.
            iReturn = BPLADLL.Prt_LabelPrintSetting(m_hCom, 33, pPara, length, 0);
            // Both blocks are freed before the result is checked, so the failure return just below
            // leaves no unmanaged memory behind.
            Marshal.FreeHGlobal(pStr);
            Marshal.FreeHGlobal(pPara);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set TRUETYPE error";
                return 0;
            }

            // Every demo passes 1, 1, 1 here except the last-field demo, which passes 3 as the
            // second argument.
            iReturn = BPLADLL.Prt_EndLabelAndPrint(m_hCom, 1, 1, 1);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: End label mode and print error";
                return 0;
            }
            // cErrorInfo carries success text as well as errors; the print button shows it
            // whatever the return value.
            cErrorInfo = "Info: Print continuous paper OK";
            return 1;
        }

        /// <summary>
        /// 打印黑标纸
        /// </summary>
        public int PrintBlackMarkPaper(ref string cErrorInfo)
        {
            // Runs the same steps as PrintContinuousPaper with paper type 2 and no Set_PaperLength
            // call. The label content, the shared text buffer and the 0/1 return with a message
            // all match.
            int iReturn;
            BPLADLL.BasePara sBasePara = new BPLADLL.BasePara();

            sBasePara.iOutMode = 3;
            sBasePara.iPaperType = 2;
            sBasePara.iPrintMode = 1;

            iReturn = BPLADLL.Set_BasePara(m_hCom, ref sBasePara, Marshal.SizeOf(sBasePara));
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set base parameter error";
                return 0;
            }

            // Out position 112 is the value every demo sends.
            iReturn = BPLADLL.Set_OutPosition(m_hCom, 112);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set out position error";
                return 0;
            }

            iReturn = BPLADLL.Prt_EnterLabelMode(m_hCom, 0, 1000, 0, 0, 0, 0);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Enter label mode error";
                return 0;
            }
            BPLADLL.PDFPrintPara sPDFPara;
            // This is the same 12-byte buffer pattern: it is shared by the PDF and TrueType
            // settings and freed only after the second one.
            byte[] buff = Encoding.Default.GetBytes("Hello Word!\0");
            int length = Encoding.Default.GetByteCount("Hello Word!\0");
            IntPtr pStr = Marshal.AllocHGlobal(length + 1);
            Marshal.Copy(buff, 0, pStr, length);
            sPDFPara.cCodeData = pStr;
            sPDFPara.iDataLen = 11;

            sPDFPara.iStartX = 200;
            sPDFPara.iStartY = 100;
            sPDFPara.iRotate = 1;
            sPDFPara.iBaseWidth = 3;
            sPDFPara.iBaseHeight = 7;
            sPDFPara.iScaleWidth = 0;
            sPDFPara.iScaleHeight = 0;
            sPDFPara.iRow = 8;
            sPDFPara.iColumn = 5;
            sPDFPara.iCutMode = 0;
            sPDFPara.iLeve = 3;
            sPDFPara.iDataMode = 0;

            length = Marshal.SizeOf(sPDFPara);
            IntPtr pPara = Marshal.AllocHGlobal(length);
            Marshal.StructureToPtr(sPDFPara, pPara, true);
            iReturn = BPLADLL.Prt_LabelPrintSetting(m_hCom, 27, pPara, length, 0);
            Marshal.FreeHGlobal(pPara);
            if (iReturn != 0)
            {
                Marshal.FreeHGlobal(pStr);
                cErrorInfo = "Error: Set PDF error";
                return 0;
            }
            BPLADLL.TruetypePrintPara sTruetypePara;
            sTruetypePara.cText = pStr;
            sTruetypePara.iStartX = 250;
            sTruetypePara.iStartY = 250;
            sTruetypePara.cFontName = "Arial";
            sTruetypePara.iFontHeight = 40;
            sTruetypePara.iFontWidth = 0;
            sTruetypePara.iBold = 1;
            sTruetypePara.iItalic = 0;
            sTruetypePara.iUnderline = 0;
            sTruetypePara.iRotate = 1;

            length = Marshal.SizeOf(sTruetypePara);
            pPara = Marshal.AllocHGlobal(length);
            Marshal.StructureToPtr(sTruetypePara, pPara, true);
            iReturn = BPLADLL.Prt_LabelPrintSetting(m_hCom, 33, pPara, length, 0);
            Marshal.FreeHGlobal(pStr);
            Marshal.FreeHGlobal(pPara);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set TRUETYPE error";
                return 0;
            }

            iReturn = BPLADLL.Prt_EndLabelAndPrint(m_hCom, 1, 1, 1);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: End label mode and print error";
                return 0;
            }
            cErrorInfo = "Info: Print black mark paper OK";
            return 1;
        }

        /// <summary>
        /// 打印标签纸
        /// </summary>
        public int PrintLabelPaper(ref string cErrorInfo)
        {
            // Identical to PrintBlackMarkPaper except for paper type 3 and the final message.
            int iReturn;
            BPLADLL.BasePara sBasePara = new BPLADLL.BasePara();

            sBasePara.iOutMode = 3;
            sBasePara.iPaperType = 3;
            sBasePara.iPrintMode = 1;

            iReturn = BPLADLL.Set_BasePara(m_hCom, ref sBasePara, Marshal.SizeOf(sBasePara));
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set base parameter error";
                return 0;
            }

            iReturn = BPLADLL.Set_OutPosition(m_hCom, 112);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set out position error";
                return 0;
            }

            iReturn = BPLADLL.Prt_EnterLabelMode(m_hCom, 0, 1000, 0, 0, 0, 0);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Enter label mode error";
                return 0;
            }
            BPLADLL.PDFPrintPara sPDFPara;
            byte[] buff = Encoding.Default.GetBytes("Hello Word!\0");
            int length = Encoding.Default.GetByteCount("Hello Word!\0");
            IntPtr pStr = Marshal.AllocHGlobal(length + 1);
            Marshal.Copy(buff, 0, pStr, length);
            sPDFPara.cCodeData = pStr;
            sPDFPara.iDataLen = 11;

            sPDFPara.iStartX = 200;
            sPDFPara.iStartY = 100;
            sPDFPara.iRotate = 1;
            sPDFPara.iBaseWidth = 3;
            sPDFPara.iBaseHeight = 7;
            sPDFPara.iScaleWidth = 0;
            sPDFPara.iScaleHeight = 0;
            sPDFPara.iRow = 8;
            sPDFPara.iColumn = 5;
            sPDFPara.iCutMode = 0;
            sPDFPara.iLeve = 3;
            sPDFPara.iDataMode = 0;

            length = Marshal.SizeOf(sPDFPara);
            IntPtr pPara = Marshal.AllocHGlobal(length);
            Marshal.StructureToPtr(sPDFPara, pPara, true);
            iReturn = BPLADLL.Prt_LabelPrintSetting(m_hCom, 27, pPara, length, 0);
            Marshal.FreeHGlobal(pPara);
            if (iReturn != 0)
            {
                Marshal.FreeHGlobal(pStr);
                cErrorInfo = "Error: Set PDF error";
                return 0;
            }
            BPLADLL.TruetypePrintPara sTruetypePara;
            sTruetypePara.cText = pStr;
            sTruetypePara.iStartX = 250;
            sTruetypePara.iStartY = 250;
            sTruetypePara.cFontName = "Arial";
            sTruetypePara.iFontHeight = 40;
            sTruetypePara.iFontWidth = 0;
            sTruetypePara.iBold = 1;
            sTruetypePara.iItalic = 0;
            sTruetypePara.iUnderline = 0;
            sTruetypePara.iRotate = 1;

            length = Marshal.SizeOf(sTruetypePara);
            pPara = Marshal.AllocHGlobal(length);
            Marshal.StructureToPtr(sTruetypePara, pPara, true);
            iReturn = BPLADLL.Prt_LabelPrintSetting(m_hCom, 33, pPara, length, 0);
            Marshal.FreeHGlobal(pStr);
            Marshal.FreeHGlobal(pPara);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set TRUETYPE error";
                return 0;
            }

            iReturn = BPLADLL.Prt_EndLabelAndPrint(m_hCom, 1, 1, 1);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: End label mode and print error";
                return 0;
            }
            cErrorInfo = "Info: Print label paper OK";
            return 1;
        }

        /// <summary>
        /// 打印多张
        /// </summary>
        public int PrintMuchLabelPaper(int iNumber, ref string cErrorInfo)
        {
            // Prints iNumber copies of one label, with the full enter, setting and end sequence
            // once per copy. Base parameters are sent only before the first and the last copy;
            // middle copies send none. For iNumber 3, copy 0 sends out mode 4, copy 1 sends no
            // setup, and copy 2 sends out mode 3 plus out position 112. A failure returns 0 at
            // once and gives no count of copies already ended.
            int iReturn;
            int i;
            BPLADLL.BasePara sBasePara = new BPLADLL.BasePara();

            // Zero or negative counts are raised to 1, so at least one label is always sent.
            if (iNumber < 1)
            {
                iNumber = 1;
            }
            for (i = 0; i < iNumber; i++)
            {
                // With iNumber 1 this copy is also the last, so both blocks run and out mode 3 is
                // sent right after out mode 4.
                if (i == 0) // 第一张打印设置
                {
                    sBasePara.iOutMode = 4;
                    sBasePara.iPaperType = 3;
                    sBasePara.iPrintMode = 1;

                    iReturn = BPLADLL.Set_BasePara(m_hCom, ref sBasePara, Marshal.SizeOf(sBasePara));
                    if (iReturn != 0)
                    {
                        cErrorInfo = "Error: Set base parameter error";
                        return 0;
                    }
                }
                // Out position is set only here, before the last copy, and this method never calls
                // Set_PaperLength.
                if (i == (iNumber - 1)) // 最后一张打印设置
                {
                    sBasePara.iOutMode = 3;
                    sBasePara.iPaperType = 3;
                    sBasePara.iPrintMode = 1;

                    iReturn = BPLADLL.Set_BasePara(m_hCom, ref sBasePara, Marshal.SizeOf(sBasePara));
                    if (iReturn != 0)
                    {
                        cErrorInfo = "Error: Set base parameter error";
                        return 0;
                    }

                    iReturn = BPLADLL.Set_OutPosition(m_hCom, 112);
                    if (iReturn != 0)
                    {
                        cErrorInfo = "Error: Set out position error";
                        return 0;
                    }
                }

                iReturn = BPLADLL.Prt_EnterLabelMode(m_hCom, 0, 1000, 0, 0, 0, 0);
                if (iReturn != 0)
                {
                    cErrorInfo = "Error: Enter label mode error";
                    return 0;
                }
                BPLADLL.PDFPrintPara sPDFPara;
                // A new text buffer is allocated for each copy and freed within the same pass, so
                // no unmanaged memory carries over between copies.
                byte[] buff = Encoding.Default.GetBytes("Hello Word!\0");
                int length = Encoding.Default.GetByteCount("Hello Word!\0");
                IntPtr pStr = Marshal.AllocHGlobal(length + 1);
                Marshal.Copy(buff, 0, pStr, length);
                sPDFPara.cCodeData = pStr;
                sPDFPara.iDataLen = 11;

                sPDFPara.iStartX = 200;
                sPDFPara.iStartY = 100;
                sPDFPara.iRotate = 1;
                sPDFPara.iBaseWidth = 3;
                sPDFPara.iBaseHeight = 7;
                sPDFPara.iScaleWidth = 0;
                sPDFPara.iScaleHeight = 0;
                sPDFPara.iRow = 8;
                sPDFPara.iColumn = 5;
                sPDFPara.iCutMode = 0;
                sPDFPara.iLeve = 3;
                sPDFPara.iDataMode = 0;

                length = Marshal.SizeOf(sPDFPara);
                IntPtr pPara = Marshal.AllocHGlobal(length);
                Marshal.StructureToPtr(sPDFPara, pPara, true);
                iReturn = BPLADLL.Prt_LabelPrintSetting(m_hCom, 27, pPara, length, 0);
                Marshal.FreeHGlobal(pPara);
                if (iReturn != 0)
                {
                    Marshal.FreeHGlobal(pStr);
                    cErrorInfo = "Error: Set PDF error";
                    return 0;
                }
                BPLADLL.TruetypePrintPara sTruetypePara;
                sTruetypePara.cText = pStr;
                sTruetypePara.iStartX = 250;
                sTruetypePara.iStartY = 250;
                sTruetypePara.cFontName = "Arial";
                sTruetypePara.iFontHeight = 40;
                sTruetypePara.iFontWidth = 0;
                sTruetypePara.iBold = 1;
                sTruetypePara.iItalic = 0;
                sTruetypePara.iUnderline = 0;
                sTruetypePara.iRotate = 1;

                length = Marshal.SizeOf(sTruetypePara);
                pPara = Marshal.AllocHGlobal(length);
                Marshal.StructureToPtr(sTruetypePara, pPara, true);
                iReturn = BPLADLL.Prt_LabelPrintSetting(m_hCom, 33, pPara, length, 0);
                Marshal.FreeHGlobal(pStr);
                Marshal.FreeHGlobal(pPara);
                if (iReturn != 0)
                {
                    cErrorInfo = "Error: Set TRUETYPE error";
                    return 0;
                }

                iReturn = BPLADLL.Prt_EndLabelAndPrint(m_hCom, 1, 1, 1);
                if (iReturn != 0)
                {
                    cErrorInfo = "Error: End label mode and print error";
                    return 0;
                }
            }
            // The success message is the same text that PrintLabelPaper reports for a single
            // label.
            cErrorInfo = "Info: Print label paper OK";
            return 1;
        }
        /// <summary>
        /// 字段复用功能演示
        /// </summary>
        public int PrintLastFieldDemo(ref string cErrorInfo)
        {
            // Builds one label with two inner-font texts and two Code128 codes. Each setting is
            // followed by Prt_LastFieldSetting on the same data pointer and byte length. The first
            // text and the first barcode pass "+02"; the second of each passes ">02"; the trailing
            // 0 and 5 stay the same throughout. Each pair of blocks is freed only after the
            // last-field call, because that call also takes the text pointer. The label ends with
            // 3 as the second Prt_EndLabelAndPrint argument.
            int iReturn;
            BPLADLL.BasePara sBasePara = new BPLADLL.BasePara();

            sBasePara.iOutMode = 3;
            sBasePara.iPaperType = 1;
            sBasePara.iPrintMode = 1;

            iReturn = BPLADLL.Set_BasePara(m_hCom, ref sBasePara, Marshal.SizeOf(sBasePara));
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set base parameter error";
                return 0;
            }

            iReturn = BPLADLL.Set_PaperLength(m_hCom, 800);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set paper length error";
                return 0;
            }
            iReturn = BPLADLL.Set_OutPosition(m_hCom, 112);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set out position error";
                return 0;
            }

            iReturn = BPLADLL.Prt_EnterLabelMode(m_hCom, 0, 1000, 0, 0, 0, 0);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Enter label mode error";
                return 0;
            }
            BPLADLL.InnerFontPrintPara sInnerFontPara;
            byte[] buff = Encoding.Default.GetBytes("0123456789\0");
            // The struct size goes into paraLength, so length stays the text byte count: 11 for
            // "0123456789\0". Prt_LastFieldSetting receives that 11 with the terminator included.
            int length = Encoding.Default.GetByteCount("0123456789\0");
            IntPtr pStr = Marshal.AllocHGlobal(length + 1);
            Marshal.Copy(buff, 0, pStr, length);
            sInnerFontPara.cTextData = pStr;
            sInnerFontPara.iStartX = 100;
            sInnerFontPara.iStartY = 20;
            // Font type 11 is the only inner-font type used in this file.
            sInnerFontPara.iFontType = 11;
            sInnerFontPara.iHeightMultiple = 1;
            sInnerFontPara.iWidthMultiple = 1;
            sInnerFontPara.iSpace = 0;
            sInnerFontPara.iRotate = 1;
            sInnerFontPara.iMirrorEnable = 0;
            int paraLength = Marshal.SizeOf(sInnerFontPara);
            IntPtr pPara = Marshal.AllocHGlobal(paraLength);
            Marshal.StructureToPtr(sInnerFontPara, pPara, true);
            // Code 4 pairs with InnerFontPrintPara. pPara is not freed until after
            // Prt_LastFieldSetting, and each failure path frees both blocks itself.
            iReturn = BPLADLL.Prt_LabelPrintSetting(m_hCom, 4, pPara, paraLength, 0);
            if (iReturn != 0)
            {
                Marshal.FreeHGlobal(pStr);
                Marshal.FreeHGlobal(pPara);
                cErrorInfo = "Error: Set inner font error";
                return 0;
            }
            // 设置数据定义以初始数据生成
            iReturn = BPLADLL.Prt_LastFieldSetting(m_hCom, sInnerFontPara.cTextData, length,"+02", 0, 5 );
            if (iReturn != 0)
            {
                Marshal.FreeHGlobal(pStr);
                Marshal.FreeHGlobal(pPara);
                cErrorInfo = "Error: Set last field error";
                return 0;
            }
            // Both blocks are released only once the last-field call succeeds.
            // sInnerFontPara.cTextData still holds this address until it is reassigned just below.
            Marshal.FreeHGlobal(pStr);
            Marshal.FreeHGlobal(pPara);

            // The second text reuses sInnerFontPara with every field reassigned, placed at y 100
            // below the first at y 20.
            buff = Encoding.Default.GetBytes("abcdefghij\0");
            length = Encoding.Default.GetByteCount("abcdefghij\0");
            pStr = Marshal.AllocHGlobal(length + 1);
            Marshal.Copy(buff, 0, pStr, length);
            sInnerFontPara.cTextData = pStr;
            sInnerFontPara.iStartX = 100;
            sInnerFontPara.iStartY = 100;
            sInnerFontPara.iFontType = 11;
            sInnerFontPara.iHeightMultiple = 1;
            sInnerFontPara.iWidthMultiple = 1;
            sInnerFontPara.iSpace = 0;
            sInnerFontPara.iRotate = 1;
            sInnerFontPara.iMirrorEnable = 0;
            paraLength = Marshal.SizeOf(sInnerFontPara);
            pPara = Marshal.AllocHGlobal(paraLength);
            Marshal.StructureToPtr(sInnerFontPara, pPara, true);
            iReturn = BPLADLL.Prt_LabelPrintSetting(m_hCom, 4, pPara, paraLength, 0);
            if (iReturn != 0)
            {
                Marshal.FreeHGlobal(pStr);
                Marshal.FreeHGlobal(pPara);
                cErrorInfo = "Error: Set inner font error";
                return 0;
            }
            // 使用复用数据生成
            iReturn = BPLADLL.Prt_LastFieldSetting(m_hCom, sInnerFontPara.cTextData, length, ">02", 0,5);
            if (iReturn != 0)
            {
                Marshal.FreeHGlobal(pStr);
                Marshal.FreeHGlobal(pPara);
                cErrorInfo = "Error: Set last field error";
                return 0;
            }
            Marshal.FreeHGlobal(pStr);
            Marshal.FreeHGlobal(pPara);

            // 定义1D Code128 数据定义以初始数据生成
            buff = Encoding.Default.GetBytes("0123456789\0");
            length = Encoding.Default.GetByteCount("0123456789\0");
            pStr = Marshal.AllocHGlobal(length + 1);
            Marshal.Copy(buff, 0, pStr, length);
            // Declared without new, so each field of Code128PrintPara must be assigned before the
            // struct reaches Marshal.SizeOf.
            BPLADLL.Code128PrintPara sCode128Para;
            sCode128Para.cCodeData = pStr;
            sCode128Para.iType = 1;
            sCode128Para.iRotate = 1;
            sCode128Para.iStartX = 100;
            sCode128Para.iStartY = 300;
            sCode128Para.iHeight = 50;
            // iNumberBase is 2 here and 1 in the barcode demo.
            sCode128Para.iNumberBase = 2;
            paraLength = Marshal.SizeOf(sCode128Para);
            pPara = Marshal.AllocHGlobal(paraLength);
            Marshal.StructureToPtr(sCode128Para, pPara, true);
            // Code 11 pairs with Code128PrintPara.
            iReturn = BPLADLL.Prt_LabelPrintSetting(m_hCom, 11, pPara, paraLength, 0);
            if (iReturn != 0)
            {
                Marshal.FreeHGlobal(pStr);
                Marshal.FreeHGlobal(pPara);
                cErrorInfo = "Error: Set code 128 error";
                return 0;
            }
            // 设置数据定义以初始数据生成
            iReturn = BPLADLL.Prt_LastFieldSetting(m_hCom, sCode128Para.cCodeData, length, "+02",0, 5);
            if (iReturn != 0)
            {
                Marshal.FreeHGlobal(pStr);
                Marshal.FreeHGlobal(pPara);
                cErrorInfo = "Error: Set last field error";
                return 0;
            }
            Marshal.FreeHGlobal(pStr);
            Marshal.FreeHGlobal(pPara);

            // 定义1D Code128 数据定义以最后数据生成
            buff = Encoding.Default.GetBytes("abcdefghij\0");
            length = Encoding.Default.GetByteCount("abcdefghij\0");
            pStr = Marshal.AllocHGlobal(length + 1);
            Marshal.Copy(buff, 0, pStr, length);
            sCode128Para.cCodeData = pStr;
            sCode128Para.iType = 1;
            sCode128Para.iRotate = 1;
            sCode128Para.iStartX = 100;
            // The two codes sit at y 300 and 450, below the text lines at 20 and 100, on a label
            // whose paper length was set to 800.
            sCode128Para.iStartY = 450;
            sCode128Para.iHeight = 50;
            sCode128Para.iNumberBase = 2;
            paraLength = Marshal.SizeOf(sCode128Para);
            pPara = Marshal.AllocHGlobal(paraLength);
            Marshal.StructureToPtr(sCode128Para, pPara, true);
            iReturn = BPLADLL.Prt_LabelPrintSetting(m_hCom, 11, pPara, paraLength, 0);
            if (iReturn != 0)
            {
                Marshal.FreeHGlobal(pStr);
                Marshal.FreeHGlobal(pPara);
                cErrorInfo = "Error: Set code 128 error";
                return 0;
            }
            // 使用复用数据生成
            iReturn = BPLADLL.Prt_LastFieldSetting(m_hCom, sCode128Para.cCodeData, length, ">02",0, 5);
            if (iReturn != 0)
            {
                Marshal.FreeHGlobal(pStr);
                Marshal.FreeHGlobal(pPara);
                cErrorInfo = "Error: Set last field error";
                return 0;
            }
            Marshal.FreeHGlobal(pStr);
            Marshal.FreeHGlobal(pPara);

            // The second argument is 3 here, while the other two arguments match the 1s used
            // elsewhere.
            iReturn = BPLADLL.Prt_EndLabelAndPrint(m_hCom, 3, 1, 1);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: End label mode and print error";
                return 0;
            }
            cErrorInfo = "Info: Print last field demo OK.";
            return 1;
        }

        /// <summary>
        /// 旋转功能演示
        /// </summary>
        public int PrintRotateDemo(ref string cErrorInfo)
        {
            // Same content and steps as PrintContinuousPaper. The only difference is
            // iAllRotateMode = 1 in the base parameters, while each element keeps its own iRotate
            // of 1.
            int iReturn;
            BPLADLL.BasePara sBasePara = new BPLADLL.BasePara();

            sBasePara.iOutMode = 3;
            sBasePara.iPaperType = 1;
            sBasePara.iPrintMode = 1;
            // Every other demo leaves this field at the 0 that new BasePara gives it.
            sBasePara.iAllRotateMode = 1;

            iReturn = BPLADLL.Set_BasePara(m_hCom, ref sBasePara, Marshal.SizeOf(sBasePara));
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set base parameter error";
                return 0;
            }

            iReturn = BPLADLL.Set_PaperLength(m_hCom, 800);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set paper length error";
                return 0;
            }
            iReturn = BPLADLL.Set_OutPosition(m_hCom, 112);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set out position error";
                return 0;
            }

            iReturn = BPLADLL.Prt_EnterLabelMode(m_hCom, 0, 1000, 0, 0, 0, 0);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Enter label mode error";
                return 0;
            }
            BPLADLL.PDFPrintPara sPDFPara;
            byte[] buff = Encoding.Default.GetBytes("Hello Word!\0");
            int length = Encoding.Default.GetByteCount("Hello Word!\0");
            IntPtr pStr = Marshal.AllocHGlobal(length + 1);
            Marshal.Copy(buff, 0, pStr, length);
            sPDFPara.cCodeData = pStr;
            sPDFPara.iDataLen = 11;

            sPDFPara.iStartX = 200;
            sPDFPara.iStartY = 100;
            sPDFPara.iRotate = 1;
            sPDFPara.iBaseWidth = 3;
            sPDFPara.iBaseHeight = 7;
            sPDFPara.iScaleWidth = 0;
            sPDFPara.iScaleHeight = 0;
            sPDFPara.iRow = 8;
            sPDFPara.iColumn = 5;
            sPDFPara.iCutMode = 0;
            sPDFPara.iLeve = 3;
            sPDFPara.iDataMode = 0;

            length = Marshal.SizeOf(sPDFPara);
            IntPtr pPara = Marshal.AllocHGlobal(length);
            Marshal.StructureToPtr(sPDFPara, pPara, true);
            iReturn = BPLADLL.Prt_LabelPrintSetting(m_hCom, 27, pPara, length, 0);
            Marshal.FreeHGlobal(pPara);
            if (iReturn != 0)
            {
                Marshal.FreeHGlobal(pStr);
                cErrorInfo = "Error: Set PDF error";
                return 0;
            }
            BPLADLL.TruetypePrintPara sTruetypePara;
            sTruetypePara.cText = pStr;
            sTruetypePara.iStartX = 250;
            sTruetypePara.iStartY = 250;
            sTruetypePara.cFontName = "Arial";
            sTruetypePara.iFontHeight = 40;
            sTruetypePara.iFontWidth = 0;
            sTruetypePara.iBold = 1;
            sTruetypePara.iItalic = 0;
            sTruetypePara.iUnderline = 0;
            sTruetypePara.iRotate = 1;

            length = Marshal.SizeOf(sTruetypePara);
            pPara = Marshal.AllocHGlobal(length);
            Marshal.StructureToPtr(sTruetypePara, pPara, true);
            iReturn = BPLADLL.Prt_LabelPrintSetting(m_hCom, 33, pPara, length, 0);
            Marshal.FreeHGlobal(pStr);
            Marshal.FreeHGlobal(pPara);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set TRUETYPE error";
                return 0;
            }

            iReturn = BPLADLL.Prt_EndLabelAndPrint(m_hCom, 1, 1, 1);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: End label mode and print error";
                return 0;
            }
            cErrorInfo = "Info: Print rotate demo OK";
            return 1;
        }

        /// <summary>
        /// 镜像功能演示
        /// </summary>
        public int PrintMirrorDemo(ref string cErrorInfo)
        {
            // Same as the rotate demo, but with iAllMirror set to 1 instead of iAllRotateMode, on
            // the continuous-paper layout.
            int iReturn;
            BPLADLL.BasePara sBasePara = new BPLADLL.BasePara();

            sBasePara.iOutMode = 3;
            sBasePara.iPaperType = 1;
            sBasePara.iPrintMode = 1;
            sBasePara.iAllMirror = 1;

            iReturn = BPLADLL.Set_BasePara(m_hCom, ref sBasePara, Marshal.SizeOf(sBasePara));
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set base parameter error";
                return 0;
            }

            iReturn = BPLADLL.Set_PaperLength(m_hCom, 800);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set paper length error";
                return 0;
            }
            iReturn = BPLADLL.Set_OutPosition(m_hCom, 112);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set out position error";
                return 0;
            }

            iReturn = BPLADLL.Prt_EnterLabelMode(m_hCom, 0, 1000, 0, 0, 0, 0);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Enter label mode error";
                return 0;
            }
            BPLADLL.PDFPrintPara sPDFPara;
            byte[] buff = Encoding.Default.GetBytes("Hello Word!\0");
            int length = Encoding.Default.GetByteCount("Hello Word!\0");
            IntPtr pStr = Marshal.AllocHGlobal(length + 1);
            Marshal.Copy(buff, 0, pStr, length);
            sPDFPara.cCodeData = pStr;
            sPDFPara.iDataLen = 11;

            sPDFPara.iStartX = 200;
            sPDFPara.iStartY = 100;
            sPDFPara.iRotate = 1;
            sPDFPara.iBaseWidth = 3;
            sPDFPara.iBaseHeight = 7;
            sPDFPara.iScaleWidth = 0;
            sPDFPara.iScaleHeight = 0;
            sPDFPara.iRow = 8;
            sPDFPara.iColumn = 5;
            sPDFPara.iCutMode = 0;
            sPDFPara.iLeve = 3;
            sPDFPara.iDataMode = 0;

            length = Marshal.SizeOf(sPDFPara);
            IntPtr pPara = Marshal.AllocHGlobal(length);
            Marshal.StructureToPtr(sPDFPara, pPara, true);
            iReturn = BPLADLL.Prt_LabelPrintSetting(m_hCom, 27, pPara, length, 0);
            Marshal.FreeHGlobal(pPara);
            if (iReturn != 0)
            {
                Marshal.FreeHGlobal(pStr);
                cErrorInfo = "Error: Set PDF error";
                return 0;
            }
            BPLADLL.TruetypePrintPara sTruetypePara;
            sTruetypePara.cText = pStr;
            sTruetypePara.iStartX = 250;
            sTruetypePara.iStartY = 250;
            sTruetypePara.cFontName = "Arial";
            sTruetypePara.iFontHeight = 40;
            sTruetypePara.iFontWidth = 0;
            sTruetypePara.iBold = 1;
            sTruetypePara.iItalic = 0;
            sTruetypePara.iUnderline = 0;
            sTruetypePara.iRotate = 1;

            length = Marshal.SizeOf(sTruetypePara);
            pPara = Marshal.AllocHGlobal(length);
            Marshal.StructureToPtr(sTruetypePara, pPara, true);
            iReturn = BPLADLL.Prt_LabelPrintSetting(m_hCom, 33, pPara, length, 0);
            Marshal.FreeHGlobal(pStr);
            Marshal.FreeHGlobal(pPara);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set TRUETYPE error";
                return 0;
            }

            iReturn = BPLADLL.Prt_EndLabelAndPrint(m_hCom, 1, 1, 1);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: End label mode and print error";
                return 0;
            }
            cErrorInfo = "Info: Print mirror demo OK";
            return 1;
        }

        /// <summary>
        /// Prints three copies of the continuous-paper label and repeats the full setup each time.
        /// The only value that changes between copies is the last Prt_EnterLabelMode argument. A
        /// failure on any copy returns 0 with no record of how many copies were already ended.
        /// </summary>
        public int PrintDeepnessDemo(ref string cErrorInfo)
        {
            int iReturn;
            int j;
            int iDeepness = 0;
            for (j = 0; j < 3; j++)
            {
                // A new BasePara on each pass resets every field to zero before the three
                // assignments.
                BPLADLL.BasePara sBasePara = new BPLADLL.BasePara();

                sBasePara.iOutMode = 3;
                sBasePara.iPaperType = 1;
                sBasePara.iPrintMode = 1;

                iReturn = BPLADLL.Set_BasePara(m_hCom, ref sBasePara, Marshal.SizeOf(sBasePara));
                if (iReturn != 0)
                {
                    cErrorInfo = "Error: Set base parameter error";
                    return 0;
                }

                iReturn = BPLADLL.Set_PaperLength(m_hCom, 800);
                if (iReturn != 0)
                {
                    cErrorInfo = "Error: Set paper length error";
                    return 0;
                }
                iReturn = BPLADLL.Set_OutPosition(m_hCom, 112);
                if (iReturn != 0)
                {
                    cErrorInfo = "Error: Set out position error";
                    return 0;
                }

                // Gives 10, 20 and 30 for j = 0, 1, 2; every other demo passes 0 in this position.
                iDeepness = (j + 1) * 10;
                iReturn = BPLADLL.Prt_EnterLabelMode(m_hCom, 0, 1000, 0, 0, 0, iDeepness);
                if (iReturn != 0)
                {
                    cErrorInfo = "Error: Enter label mode error";
                    return 0;
                }
                BPLADLL.PDFPrintPara sPDFPara;
                byte[] buff = Encoding.Default.GetBytes("Hello Word!\0");
                int length = Encoding.Default.GetByteCount("Hello Word!\0");
                IntPtr pStr = Marshal.AllocHGlobal(length + 1);
                Marshal.Copy(buff, 0, pStr, length);
                sPDFPara.cCodeData = pStr;
                sPDFPara.iDataLen = 11;

                sPDFPara.iStartX = 200;
                sPDFPara.iStartY = 100;
                sPDFPara.iRotate = 1;
                sPDFPara.iBaseWidth = 3;
                sPDFPara.iBaseHeight = 7;
                sPDFPara.iScaleWidth = 0;
                sPDFPara.iScaleHeight = 0;
                sPDFPara.iRow = 8;
                sPDFPara.iColumn = 5;
                sPDFPara.iCutMode = 0;
                sPDFPara.iLeve = 3;
                sPDFPara.iDataMode = 0;

                length = Marshal.SizeOf(sPDFPara);
                IntPtr pPara = Marshal.AllocHGlobal(length);
                Marshal.StructureToPtr(sPDFPara, pPara, true);
                iReturn = BPLADLL.Prt_LabelPrintSetting(m_hCom, 27, pPara, length, 0);
                Marshal.FreeHGlobal(pPara);
                if (iReturn != 0)
                {
                    Marshal.FreeHGlobal(pStr);
                    cErrorInfo = "Error: Set PDF error";
                    return 0;
                }
                BPLADLL.TruetypePrintPara sTruetypePara;
                sTruetypePara.cText = pStr;
                sTruetypePara.iStartX = 250;
                sTruetypePara.iStartY = 250;
                sTruetypePara.cFontName = "Arial";
                sTruetypePara.iFontHeight = 40;
                sTruetypePara.iFontWidth = 0;
                sTruetypePara.iBold = 1;
                sTruetypePara.iItalic = 0;
                sTruetypePara.iUnderline = 0;
                sTruetypePara.iRotate = 1;

                length = Marshal.SizeOf(sTruetypePara);
                pPara = Marshal.AllocHGlobal(length);
                Marshal.StructureToPtr(sTruetypePara, pPara, true);
                iReturn = BPLADLL.Prt_LabelPrintSetting(m_hCom, 33, pPara, length, 0);
                Marshal.FreeHGlobal(pStr);
                Marshal.FreeHGlobal(pPara);
                if (iReturn != 0)
                {
                    cErrorInfo = "Error: Set TRUETYPE error";
                    return 0;
                }

                iReturn = BPLADLL.Prt_EndLabelAndPrint(m_hCom, 1, 1, 1);
                if (iReturn != 0)
                {
                    cErrorInfo = "Error: End label mode and print error";
                    return 0;
                }
            }
            cErrorInfo = "Info: Print different deepness demo OK";
            return 1;
        }

        /// <summary>
        /// 文字打印接口演示
        /// </summary>
        public int PrintTextDemo(ref string cErrorInfo)
        {
            // Lays out one label with paper length 1500. The same "12345abcde" text is drawn three
            // times in the inner font and twice in TrueType Arial, then once more in each with a
            // different iRotate. The structs are reused between settings and later blocks change
            // only some fields, so values such as iFontType 11, the font name and height 30 carry
            // over from the first assignments.
            int iReturn;
            BPLADLL.BasePara sBasePara = new BPLADLL.BasePara();

            sBasePara.iOutMode = 3;
            sBasePara.iPaperType = 1;
            sBasePara.iPrintMode = 1;

            iReturn = BPLADLL.Set_BasePara(m_hCom, ref sBasePara, Marshal.SizeOf(sBasePara));
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set base parameter error";
                return 0;
            }            
            
            iReturn = BPLADLL.Set_PaperLength(m_hCom, 1500);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set paper length error";
                return 0;
            }
            iReturn = BPLADLL.Set_OutPosition(m_hCom, 112);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set out position error";
                return 0;
            }

            iReturn = BPLADLL.Prt_EnterLabelMode(m_hCom, 0, 1000, 0, 0, 0, 0);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Enter label mode error";
                return 0;
            }
            // 定义 内建字体
            BPLADLL.InnerFontPrintPara sInnerFontPara;
            byte[] buff = Encoding.Default.GetBytes("12345abcde\0");
            // 11 bytes with the terminator; the allocation below is 12.
            int length = Encoding.Default.GetByteCount("12345abcde\0");
            IntPtr pStr = Marshal.AllocHGlobal(length+1);
            Marshal.Copy( buff, 0, pStr, length );
            sInnerFontPara.cTextData = pStr;
            sInnerFontPara.iStartX = 100;
            sInnerFontPara.iStartY = 20;
            sInnerFontPara.iFontType = 11;
            sInnerFontPara.iHeightMultiple = 1;
            sInnerFontPara.iWidthMultiple = 1;
            sInnerFontPara.iSpace = 0;
            sInnerFontPara.iRotate = 1;
            sInnerFontPara.iMirrorEnable = 0;
            // length now holds the struct size. The first three inner-font settings all use this
            // size and the same pPara block.
            length = Marshal.SizeOf(sInnerFontPara);
            IntPtr pPara = Marshal.AllocHGlobal(length);
            Marshal.StructureToPtr(sInnerFontPara, pPara, true);
            iReturn = BPLADLL.Prt_LabelPrintSetting(m_hCom, 4, pPara, length, 0);
            if (iReturn != 0)
            {
                Marshal.FreeHGlobal(pStr);
                Marshal.FreeHGlobal(pPara);
                cErrorInfo = "Error: Set inner font error";
                return 0;
            }
            // 定义 内建字体
            sInnerFontPara.iStartX = 100;
            // Only position, multipliers and spacing change. cTextData still points at the same
            // pStr, and StructureToPtr below rewrites the existing pPara block instead of
            // allocating a new one.
            sInnerFontPara.iStartY = 80;
            sInnerFontPara.iHeightMultiple = 1;
            sInnerFontPara.iWidthMultiple = 1;
            sInnerFontPara.iSpace = 5;
            sInnerFontPara.iRotate = 1;
            Marshal.StructureToPtr(sInnerFontPara, pPara, true);
            iReturn = BPLADLL.Prt_LabelPrintSetting(m_hCom, 4, pPara, length, 0);
            if (iReturn != 0)
            {
                Marshal.FreeHGlobal(pStr);
                Marshal.FreeHGlobal(pPara);
                cErrorInfo = "Error: Set inner font error";
                return 0;
            }
            // 定义 内建字体
            sInnerFontPara.iStartX = 100;
            sInnerFontPara.iStartY = 150;
            // Height and width multipliers are doubled, and spacing goes back to 0 after the 5
            // used for the second line.
            sInnerFontPara.iHeightMultiple = 2  ;
            sInnerFontPara.iWidthMultiple = 2  ;
            sInnerFontPara.iSpace = 0;
            sInnerFontPara.iRotate = 1;
            Marshal.StructureToPtr(sInnerFontPara, pPara, true);
            iReturn = BPLADLL.Prt_LabelPrintSetting(m_hCom, 4, pPara, length, 0);
            // The text and parameter blocks are freed before the check, so the failure branch has
            // nothing left to release.
            Marshal.FreeHGlobal(pStr);
            Marshal.FreeHGlobal(pPara);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set inner font error";
                return 0;
            }

            // 定义 TrueType 字体
            buff = Encoding.Default.GetBytes("12345abcde\0");
            // A new 11-byte text buffer is needed because the previous one was just freed.
            length = Encoding.Default.GetByteCount("12345abcde\0");
            pStr = Marshal.AllocHGlobal(length+1);
            Marshal.Copy(buff, 0, pStr, length);
            BPLADLL.TruetypePrintPara sTruetypePara;
            sTruetypePara.cText = pStr;
            sTruetypePara.iStartX = 100;
            sTruetypePara.iStartY = 550;
            sTruetypePara.cFontName = "Arial";
            sTruetypePara.iFontHeight = 30;
            sTruetypePara.iFontWidth = 0;
            sTruetypePara.iBold = 0;
            sTruetypePara.iItalic = 0;
            sTruetypePara.iUnderline = 0;
            sTruetypePara.iRotate = 1;
            // length switches back from the text size to the struct size.
            length = Marshal.SizeOf(sTruetypePara);
            pPara = Marshal.AllocHGlobal(length);
            Marshal.StructureToPtr(sTruetypePara, pPara, true);
            iReturn = BPLADLL.Prt_LabelPrintSetting(m_hCom, 33, pPara, length, 0);
            if (iReturn != 0)
            {
                Marshal.FreeHGlobal(pStr);
                Marshal.FreeHGlobal(pPara);
                cErrorInfo = "Error: Set TRUETYPE error";
                return 0;
            }
            // Reuses the same pPara and pStr and turns on bold, italic and underline 50 below the
            // first TrueType line.
            sTruetypePara.iStartX = 100;
            sTruetypePara.iStartY = 600;
            sTruetypePara.iBold = 1;
            sTruetypePara.iItalic = 1;
            sTruetypePara.iUnderline = 1;
            sTruetypePara.iRotate = 1;
            Marshal.StructureToPtr(sTruetypePara, pPara, true);
            iReturn = BPLADLL.Prt_LabelPrintSetting(m_hCom, 33, pPara, length, 0);
            // Both blocks are freed in either outcome, before the result is checked.
            Marshal.FreeHGlobal(pPara);
            Marshal.FreeHGlobal(pStr);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set TRUETYPE error";
                return 0;
            }

            // 定义 内建字体
            buff = Encoding.Default.GetBytes("12345abcde\0");
            length = Encoding.Default.GetByteCount("12345abcde\0");
            pStr = Marshal.AllocHGlobal(length+1);
            Marshal.Copy(buff, 0, pStr, length);
            // iFontType 11 and iMirrorEnable 0 carry over from the first block. iRotate is 4 here,
            // where the earlier inner-font lines use 1.
            sInnerFontPara.cTextData = pStr;
            sInnerFontPara.iStartX = 100;
            sInnerFontPara.iStartY = 750;
            sInnerFontPara.iHeightMultiple = 1;
            sInnerFontPara.iWidthMultiple = 1;
            sInnerFontPara.iSpace = 0;
            sInnerFontPara.iRotate = 4;
            // A new pPara is needed because the shared inner-font block was freed after the third
            // line.
            length = Marshal.SizeOf(sInnerFontPara);
            pPara = Marshal.AllocHGlobal(length);
            Marshal.StructureToPtr(sInnerFontPara, pPara, true);
            iReturn = BPLADLL.Prt_LabelPrintSetting(m_hCom, 4, pPara, length, 0);
            Marshal.FreeHGlobal(pStr);
            Marshal.FreeHGlobal(pPara);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set inner font error";
                return 0;
            }
            // 定义 TrueType 字体
            buff = Encoding.Default.GetBytes("12345abcde\0");
            length = Encoding.Default.GetByteCount("12345abcde\0");
            pStr = Marshal.AllocHGlobal(length+1);
            Marshal.Copy(buff, 0, pStr, length);
            // Arial, height 30 and width 0 carry over from the first TrueType use. Styles return
            // to 0, iRotate becomes 2, and x moves to 250 on the same y 750 as the last inner-font
            // line.
            sTruetypePara.cText = pStr;
            sTruetypePara.iBold = 0;
            sTruetypePara.iItalic = 0;
            sTruetypePara.iUnderline = 0;
            sTruetypePara.iRotate = 2;
            sTruetypePara.iStartX = 250;
            sTruetypePara.iStartY = 750;
            length = Marshal.SizeOf(sTruetypePara);
            pPara = Marshal.AllocHGlobal(length);
            Marshal.StructureToPtr(sTruetypePara, pPara, true);
            iReturn = BPLADLL.Prt_LabelPrintSetting(m_hCom, 33, pPara, length, 0);
            Marshal.FreeHGlobal(pPara);
            Marshal.FreeHGlobal(pStr);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set TRUETYPE error";
                return 0;
            }

            // 结束并打印
            iReturn = BPLADLL.Prt_EndLabelAndPrint(m_hCom, 1, 1, 1);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: End label mode and print error";
                return 0;
            }
            cErrorInfo = "Info: Print text demo OK.";
            return 1;
        }

        /// <summary>
        /// Fills a label of paper length 2000 with six Code128 codes 150 apart from y 50 to 800,
        /// then a PDF code at 950, a MAXI code at 1100 and a QR code at 1400. The six Code128
        /// settings share one pPara block that is rewritten in place each time. Each data string
        /// gets its own buffer, freed right after its setting call. Each 2D code allocates and
        /// frees its own text and parameter blocks.
        /// </summary>
        public int PrintBarcodeDemo(ref string cErrorInfo)
        {
            int iReturn;
            BPLADLL.BasePara sBasePara = new BPLADLL.BasePara();

            sBasePara.iOutMode = 3;
            sBasePara.iPaperType = 1;
            sBasePara.iPrintMode = 1;

            iReturn = BPLADLL.Set_BasePara(m_hCom, ref sBasePara, Marshal.SizeOf(sBasePara));
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set base parameter error";
                return 0;
            }

            iReturn = BPLADLL.Set_PaperLength(m_hCom, 2000);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set paper length error";
                return 0;
            }
            iReturn = BPLADLL.Set_OutPosition(m_hCom, 112);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set out position error";
                return 0;
            }

            iReturn = BPLADLL.Prt_EnterLabelMode(m_hCom, 0, 1000, 0, 0, 0, 0);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Enter label mode error";
                return 0;
            }
            BPLADLL.Code128PrintPara sCode128Para;
            byte[] buff = Encoding.Default.GetBytes("0123456789\0");
            int length = Encoding.Default.GetByteCount("0123456789\0");
            IntPtr pStr = Marshal.AllocHGlobal(length + 1);
            Marshal.Copy(buff, 0, pStr, length);
            sCode128Para.cCodeData = pStr;
            sCode128Para.iStartX = 100;
            sCode128Para.iStartY = 50;
            sCode128Para.iType = 1;
            sCode128Para.iHeight = 50;
            // iNumberBase is 1 for every barcode in this demo.
            sCode128Para.iNumberBase = 1;
            sCode128Para.iRotate = 1;
            int paraLength = Marshal.SizeOf(sCode128Para);
            IntPtr pPara = Marshal.AllocHGlobal(paraLength);
            Marshal.StructureToPtr(sCode128Para, pPara, true);
            iReturn = BPLADLL.Prt_LabelPrintSetting(m_hCom, 11, pPara, paraLength, 0);
            if (iReturn != 0)
            {
                Marshal.FreeHGlobal(pStr);
                Marshal.FreeHGlobal(pPara);
                cErrorInfo = "Error: Set code 128 error";
                return 0;
            }
            // Only the text buffer is freed here. pPara stays allocated for the next five barcodes
            // and is freed after the sixth.
            Marshal.FreeHGlobal(pStr);
            
            // Each string is copied byte for byte with its terminator; for example "A0123456789\0"
            // takes 12 bytes in a 13-byte block.
            buff = Encoding.Default.GetBytes("A0123456789\0");
            length = Encoding.Default.GetByteCount("A0123456789\0");
            pStr = Marshal.AllocHGlobal(length + 1);
            Marshal.Copy(buff, 0, pStr, length);
            sCode128Para.cCodeData = pStr;
            sCode128Para.iStartX = 100;
            sCode128Para.iStartY = 200;
            sCode128Para.iType = 1;
            sCode128Para.iHeight = 50;
            sCode128Para.iNumberBase = 1;
            sCode128Para.iRotate = 1;
            // Rewrites the shared pPara block; only cCodeData and iStartY differ from the previous
            // barcode.
            Marshal.StructureToPtr(sCode128Para, pPara, true);
            iReturn = BPLADLL.Prt_LabelPrintSetting(m_hCom, 11, pPara, paraLength, 0);
            if (iReturn != 0)
            {
                Marshal.FreeHGlobal(pStr);
                Marshal.FreeHGlobal(pPara);
                cErrorInfo = "Error: Set code 128 error";
                return 0;
            }
            Marshal.FreeHGlobal(pStr);

            buff = Encoding.Default.GetBytes("C0123456789\0");
            length = Encoding.Default.GetByteCount("C0123456789\0");
            pStr = Marshal.AllocHGlobal(length + 1);
            Marshal.Copy(buff, 0, pStr, length);
            sCode128Para.cCodeData = pStr;
            sCode128Para.iStartX = 100;
            sCode128Para.iStartY = 350;
            sCode128Para.iType = 1;
            sCode128Para.iHeight = 50;
            sCode128Para.iNumberBase = 1;
            sCode128Para.iRotate = 1;
            Marshal.StructureToPtr(sCode128Para, pPara, true);
            iReturn = BPLADLL.Prt_LabelPrintSetting(m_hCom, 11, pPara, paraLength, 0);
            if (iReturn != 0)
            {
                Marshal.FreeHGlobal(pStr);
                Marshal.FreeHGlobal(pPara);
                cErrorInfo = "Error: Set code 128 error";
                return 0;
            }
            Marshal.FreeHGlobal(pStr);

            buff = Encoding.Default.GetBytes("C0123&E456789\0");
            length = Encoding.Default.GetByteCount("C0123&E456789\0");
            pStr = Marshal.AllocHGlobal(length + 1);
            Marshal.Copy(buff, 0, pStr, length);
            sCode128Para.cCodeData = pStr;
            sCode128Para.iStartX = 100;
            sCode128Para.iStartY = 500;
            sCode128Para.iType = 1;
            sCode128Para.iHeight = 50;
            sCode128Para.iNumberBase = 1;
            sCode128Para.iRotate = 1;
            Marshal.StructureToPtr(sCode128Para, pPara, true);
            iReturn = BPLADLL.Prt_LabelPrintSetting(m_hCom, 11, pPara, paraLength, 0);
            if (iReturn != 0)
            {
                Marshal.FreeHGlobal(pStr);
                Marshal.FreeHGlobal(pPara);
                cErrorInfo = "Error: Set code 128 error";
                return 0;
            }
            Marshal.FreeHGlobal(pStr);

            buff = Encoding.Default.GetBytes("A0123&D456789\0");
            length = Encoding.Default.GetByteCount("A0123&D456789\0");
            pStr = Marshal.AllocHGlobal(length + 1);
            Marshal.Copy(buff, 0, pStr, length);
            sCode128Para.cCodeData = pStr;
            sCode128Para.iStartX = 100;
            sCode128Para.iStartY = 650;
            sCode128Para.iType = 1;
            sCode128Para.iHeight = 50;
            sCode128Para.iNumberBase = 1;
            sCode128Para.iRotate = 1;
            Marshal.StructureToPtr(sCode128Para, pPara, true);
            iReturn = BPLADLL.Prt_LabelPrintSetting(m_hCom, 11, pPara, paraLength, 0);
            if (iReturn != 0)
            {
                Marshal.FreeHGlobal(pStr);
                Marshal.FreeHGlobal(pPara);
                cErrorInfo = "Error: Set code 128 error";
                return 0;
            }
            Marshal.FreeHGlobal(pStr);

            buff = Encoding.Default.GetBytes("C012345&F6789\0");
            length = Encoding.Default.GetByteCount("C012345&F6789\0");
            pStr = Marshal.AllocHGlobal(length + 1);
            Marshal.Copy(buff, 0, pStr, length);
            sCode128Para.cCodeData = pStr;
            sCode128Para.iStartX = 100;
            sCode128Para.iStartY = 800;
            sCode128Para.iType = 1;
            sCode128Para.iHeight = 50;
            sCode128Para.iNumberBase = 1;
            sCode128Para.iRotate = 1;
            Marshal.StructureToPtr(sCode128Para, pPara, true);
            iReturn = BPLADLL.Prt_LabelPrintSetting(m_hCom, 11, pPara, paraLength, 0);
            if (iReturn != 0)
            {
                Marshal.FreeHGlobal(pStr);
                Marshal.FreeHGlobal(pPara);
                cErrorInfo = "Error: Set code 128 error";
                return 0;
            }
            Marshal.FreeHGlobal(pStr);
            // The shared Code128 parameter block is released once, after the sixth barcode
            // succeeds.
            Marshal.FreeHGlobal(pPara);

            buff = Encoding.Default.GetBytes("0123456789\0");
            length = Encoding.Default.GetByteCount("0123456789\0");
            pStr = Marshal.AllocHGlobal(length + 1);
            Marshal.Copy(buff, 0, pStr, length);
            BPLADLL.PDFPrintPara sPDFPara;
            sPDFPara.cCodeData = pStr;
            // 10 counts the digits without the terminator.
            sPDFPara.iDataLen = 10;
            sPDFPara.iStartX = 100;
            sPDFPara.iStartY = 950;
            sPDFPara.iRotate = 1;
            sPDFPara.iBaseWidth = 3;
            sPDFPara.iBaseHeight = 7;
            sPDFPara.iScaleWidth = 0;
            sPDFPara.iScaleHeight = 0;
            sPDFPara.iRow = 8;
            sPDFPara.iColumn = 5;
            sPDFPara.iCutMode = 0;
            sPDFPara.iLeve = 3;
            sPDFPara.iDataMode = 0;

            length = Marshal.SizeOf(sPDFPara);
            // pPara gets a new block sized for PDFPrintPara, since the Code128 block is gone.
            pPara = Marshal.AllocHGlobal(length);
            Marshal.StructureToPtr(sPDFPara, pPara, true);
            iReturn = BPLADLL.Prt_LabelPrintSetting(m_hCom, 27, pPara, length, 0);
            // Both blocks are freed before the result check, as in each of the 2D-code steps that
            // follow.
            Marshal.FreeHGlobal(pStr);
            Marshal.FreeHGlobal(pPara);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set PDF error";
                return 0;
            }

            buff = Encoding.Default.GetBytes("0123456789\0");
            length = Encoding.Default.GetByteCount("0123456789\0");
            pStr = Marshal.AllocHGlobal(length + 1);
            Marshal.Copy(buff, 0, pStr, length);
            BPLADLL.MAXIPrintPara sMAXIPara;
            sMAXIPara.cCodeData = pStr;
            sMAXIPara.iStartX = 100;
            sMAXIPara.iStartY = 1100;
            // MAXIPrintPara has its own length field, also 10 for the same digits.
            sMAXIPara.iDataLen = 10;

            length = Marshal.SizeOf(sMAXIPara);
            pPara = Marshal.AllocHGlobal(length);
            Marshal.StructureToPtr(sMAXIPara, pPara, true);
            // Code 29 pairs with MAXIPrintPara.
            iReturn = BPLADLL.Prt_LabelPrintSetting(m_hCom, 29, pPara, length, 0);
            Marshal.FreeHGlobal(pStr);
            Marshal.FreeHGlobal(pPara);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set MAXICode error";
                return 0;
            }

            buff = Encoding.Default.GetBytes("QA,0123456789ABCD 2D code\0");
            length = Encoding.Default.GetByteCount("QA,0123456789ABCD 2D code\0");
            pStr = Marshal.AllocHGlobal(length + 1);
            Marshal.Copy(buff, 0, pStr, length);
            BPLADLL.QRPrintPara sQRPara;
            sQRPara.cCodeData = pStr;
            // 25 is the QR text length without the terminator: 3 + 10 + 4 + 1 + 2 + 1 + 4
            // characters.
            sQRPara.iDataLen = 25;

            sQRPara.iStartX = 100;
            sQRPara.iStartY = 1400;
            sQRPara.iLanguageMode = 0;
            sQRPara.iWeigth = 5;
            sQRPara.iSymbolType = 1;

            length = Marshal.SizeOf(sQRPara);
            pPara = Marshal.AllocHGlobal(length);
            Marshal.StructureToPtr(sQRPara, pPara, true);
            // Code 28 pairs with QRPrintPara.
            iReturn = BPLADLL.Prt_LabelPrintSetting(m_hCom, 28, pPara, length, 0);
            Marshal.FreeHGlobal(pStr);
            Marshal.FreeHGlobal(pPara);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set QR error";
                return 0;
            }

            iReturn = BPLADLL.Prt_EndLabelAndPrint(m_hCom, 1, 1, 1);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: End label mode and print error";
                return 0;
            }
            cErrorInfo = "Info: Print bar code OK";
            return 1;
        }

        /// <summary>
        /// 打印位图演示
        /// </summary>
        public int PrintImageDemo(ref string cErrorInfo)
        {
            // 下载位图
            int iReturn = BPLADLL.Ctrl_DownLoadImage(m_hCom, "test1", 2, 0, "Kitty.bmp", 5000);
            // Ctrl_DownLoadImage is called with Kitty.bmp and the name test1 before any label
            // setup. The label below refers to the image only by that name, so the two strings
            // must match. A failed download ends the demo before any base parameters are sent.
            if (iReturn != 0)
            {
                cErrorInfo = "Error: download image error";
                return 0;
            }
            BPLADLL.BasePara sBasePara = new BPLADLL.BasePara();

            sBasePara.iOutMode = 3;
            sBasePara.iPaperType = 1;
            sBasePara.iPrintMode = 1;

            iReturn = BPLADLL.Set_BasePara(m_hCom, ref sBasePara, Marshal.SizeOf(sBasePara));
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set base parameter error";
                return 0;
            }

            iReturn = BPLADLL.Set_PaperLength(m_hCom, 800);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set paper length error";
                return 0;
            }
            iReturn = BPLADLL.Set_OutPosition(m_hCom, 112);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set out position error";
                return 0;
            }
            iReturn = BPLADLL.Prt_EnterLabelMode(m_hCom, 0, 1000, 0, 0, 0, 0);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Enter label mode error";
                return 0;
            }
            // Code 31 takes the image by the name given to Ctrl_DownLoadImage, with point width
            // and height both 1.
            BPLADLL.DownLoadingImagePrintPara sDownLoadingImagePara;
            sDownLoadingImagePara.cImageName = "test1";
            sDownLoadingImagePara.iStartX = 100;
            sDownLoadingImagePara.iStartY = 100;
            sDownLoadingImagePara.iPointWidth = 1;
            sDownLoadingImagePara.iPointHeight = 1;
            int length = Marshal.SizeOf(sDownLoadingImagePara);
            IntPtr pPara = Marshal.AllocHGlobal(length);
            Marshal.StructureToPtr(sDownLoadingImagePara, pPara, true);
            iReturn = BPLADLL.Prt_LabelPrintSetting(m_hCom, 31, pPara, length, 0);
            Marshal.FreeHGlobal(pPara);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set download image error";
                return 0;
            }
            // Unlike test1, Look.bmp is passed by file name with code 30 and has no prior download
            // call.
            BPLADLL.ImagePrintPara sImagePara;
            sImagePara.cImageName = "Look.bmp";
            sImagePara.iStartX = 100;
            sImagePara.iStartY = 300;
            length = Marshal.SizeOf(sImagePara);
            pPara = Marshal.AllocHGlobal(length);
            Marshal.StructureToPtr(sImagePara, pPara, true);
            iReturn = BPLADLL.Prt_LabelPrintSetting(m_hCom, 30, pPara, length, 0);
            Marshal.FreeHGlobal(pPara);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set image error";
                return 0;
            }

            iReturn = BPLADLL.Prt_EndLabelAndPrint(m_hCom, 1, 1, 1);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: End label mode and print error";
                return 0;
            }
            cErrorInfo = "Info: Print image OK";
            return 1;
        }
         /// <summary>
        /// 打印位图演示(本地位图)
        /// </summary>
        public int PrintGrayImageDemo(ref string cErrorInfo)
        {
            // Builds one label with paper type 2, paper length 1500 and 1 as the second
            // Prt_EnterLabelMode argument. It holds a single gray-image setting, code 32, made
            // from the file name Girl.bmp with iGrayMode 0.
            int iReturn;
            BPLADLL.BasePara sBasePara = new BPLADLL.BasePara();

            sBasePara.iOutMode = 3;
            sBasePara.iPaperType = 2;
            sBasePara.iPrintMode = 1;

            iReturn = BPLADLL.Set_BasePara(m_hCom, ref sBasePara, Marshal.SizeOf(sBasePara));
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set base parameter error";
                return 0;
            }

            iReturn = BPLADLL.Set_PaperLength(m_hCom, 1500);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set paper length error";
                return 0;
            }
            iReturn = BPLADLL.Set_OutPosition(m_hCom, 112);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set out position error";
                return 0;
            }

            // The only demo that passes 1 here.
            iReturn = BPLADLL.Prt_EnterLabelMode(m_hCom, 1, 1000, 0, 0, 0, 0);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Enter label mode error";
                return 0;
            }
            BPLADLL.GrayImagePrintPara sGrayImagePara;
            sGrayImagePara.cImageFileName = "Girl.bmp";
            sGrayImagePara.iGrayMode = 0;

            int length = Marshal.SizeOf(sGrayImagePara);
            IntPtr pPara = Marshal.AllocHGlobal(length);
            Marshal.StructureToPtr(sGrayImagePara, pPara, true);
            iReturn = BPLADLL.Prt_LabelPrintSetting(m_hCom, 32, pPara, length, 0);
            Marshal.FreeHGlobal(pPara);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set gray image error";
                return 0;
            }

            iReturn = BPLADLL.Prt_EndLabelAndPrint(m_hCom, 1, 1, 1);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: End label mode and print error";
                return 0;
            }
            cErrorInfo = "Info: Print gray image OK";
            return 1;
        }
         /// <summary>
        /// 打印图形演示
        /// </summary>
        public int PrintFigureDemo(ref string cErrorInfo)
        {
            // Draws three lines, a box and a circle on a label of paper length 1500, using codes
            // 1, 2 and 3. sLinePara is reused for all three lines, but each line gets a newly
            // allocated pPara that is freed right after its call.
            int iReturn;
            BPLADLL.BasePara sBasePara = new BPLADLL.BasePara();

            sBasePara.iOutMode = 3;
            sBasePara.iPaperType = 1;
            sBasePara.iPrintMode = 1;

            iReturn = BPLADLL.Set_BasePara(m_hCom, ref sBasePara, Marshal.SizeOf(sBasePara));
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set base parameter error";
                return 0;
            }

            iReturn = BPLADLL.Set_PaperLength(m_hCom, 1500);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set paper length error";
                return 0;
            }
            iReturn = BPLADLL.Set_OutPosition(m_hCom, 112);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set out position error";
                return 0;
            }

            iReturn = BPLADLL.Prt_EnterLabelMode(m_hCom, 0, 1000, 0, 0, 0, 0);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Enter label mode error";
                return 0;
            }

            BPLADLL.LinePrintPara sLinePara;
            // Horizontal line from x 20 to 500 at y 100, width 2.
            sLinePara.iStartX = 20;
            sLinePara.iStartY = 100;
            sLinePara.iEndX = 500;
            sLinePara.iEndY = 100;
            sLinePara.iLineWidth = 2;
            int length = Marshal.SizeOf(sLinePara);
            IntPtr pPara = Marshal.AllocHGlobal(length);
            Marshal.StructureToPtr(sLinePara, pPara, true);
            iReturn = BPLADLL.Prt_LabelPrintSetting(m_hCom, 1, pPara, length, 0);
            Marshal.FreeHGlobal(pPara);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set line error";
                return 0;
            }
            // Vertical line at x 200 from y 100 to 500, width 5, meeting the first line at (200,
            // 100).
            sLinePara.iStartX = 200;
            sLinePara.iStartY = 100;
            sLinePara.iEndX = 200;
            sLinePara.iEndY = 500;
            sLinePara.iLineWidth = 5;
            length = Marshal.SizeOf(sLinePara);
            pPara = Marshal.AllocHGlobal(length);
            Marshal.StructureToPtr(sLinePara, pPara, true);
            iReturn = BPLADLL.Prt_LabelPrintSetting(m_hCom, 1, pPara, length, 0);
            Marshal.FreeHGlobal(pPara);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set line error";
                return 0;
            }
            // Diagonal from (20, 100) to (500, 500), width 10.
            sLinePara.iStartX = 20;
            sLinePara.iStartY = 100;
            sLinePara.iEndX = 500;
            sLinePara.iEndY = 500;
            sLinePara.iLineWidth = 10;
            length = Marshal.SizeOf(sLinePara);
            pPara = Marshal.AllocHGlobal(length);
            Marshal.StructureToPtr(sLinePara, pPara, true);
            iReturn = BPLADLL.Prt_LabelPrintSetting(m_hCom, 1, pPara, length, 0);
            Marshal.FreeHGlobal(pPara);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set line error";
                return 0;
            }

            BPLADLL.BoxPrintPara sBoxPara;
            // The box starts at (200, 600) with width and height 200, below the lines, which end
            // at y 500.
            sBoxPara.iStartX = 200;
            sBoxPara.iStartY = 600;
            sBoxPara.iWidth = 200;
            sBoxPara.iHeight = 200;
            sBoxPara.iVertical = 2;
            sBoxPara.iHorizontal = 5;
            length = Marshal.SizeOf(sBoxPara);
            pPara = Marshal.AllocHGlobal(length);
            Marshal.StructureToPtr(sBoxPara, pPara, true);
            iReturn = BPLADLL.Prt_LabelPrintSetting(m_hCom, 2, pPara, length, 0);
            Marshal.FreeHGlobal(pPara);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set box error";
                return 0;
            }

            BPLADLL.CirclePrintPara sCirclePara;
            // By these numbers the circle reaches from y 850 to 1150, below the box and under the
            // 1500 passed to Set_PaperLength.
            sCirclePara.iCenterX = 300;
            sCirclePara.iCenterY = 1000;
            sCirclePara.iRadius = 150;
            sCirclePara.iLineWidth = 2;
            length = Marshal.SizeOf(sCirclePara);
            pPara = Marshal.AllocHGlobal(length);
            Marshal.StructureToPtr(sCirclePara, pPara, true);
            iReturn = BPLADLL.Prt_LabelPrintSetting(m_hCom, 3, pPara, length, 0);
            Marshal.FreeHGlobal(pPara);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: Set circle error";
                return 0;
            }

            iReturn = BPLADLL.Prt_EndLabelAndPrint(m_hCom, 1, 1, 1);
            if (iReturn != 0)
            {
                cErrorInfo = "Error: End label mode and print error";
                return 0;
            }
            cErrorInfo = "Info: Print figure OK";
            return 1;
        }

        /// <summary>
        /// Opens COM1 at most once and swaps the button states on success.
        /// </summary>
        private void button_open_Click(object sender, EventArgs e)
        {
            // Any non-negative handle counts as open, so a second click only reports that the port
            // is already open.
            if (m_hCom >= 0 )
            {
                textBox_Info.Text = "Info: Device port have opened.";
                return;
            }
            // The window uses only the serial path. OpenComPort stores the handle in m_hCom before
            // returning 1 or 0.
            int iReturn = OpenComPort("COM1", 38400);
            if (iReturn != 1)
            {
                textBox_Info.Text = "Error: Open port error";
                return;
            }
            // Open disables itself and enables the other three buttons; close reverses exactly
            // these four states.
            button_open.Enabled = false;
            button_status.Enabled = true;
            button_print.Enabled = true;
            button_close.Enabled = true;
            textBox_Info.Text = "Info: Open port success";            

        }

        /// <summary>
        /// Reads three status bytes over m_hCom and shows one decoded condition.
        /// </summary>
        private void button_status_Click(object sender, EventArgs e)
        {
            int iReturn;
            // Five bytes are allocated, but 3 are requested and exactly 3 must arrive; a shorter
            // read counts as an error.
            byte[] buff = new byte[5];
            int iReadLength = 0;

            if (m_hCom < 0)
            {
                textBox_Info.Text = "Error: Port is not opened";
                return;
            }
            // 获取状态

            iReturn = BPLADLL.Get_StatusData(m_hCom, buff, 3, ref iReadLength, 3000 );
            if ((iReturn != 0) || (iReadLength != 3))
            {
                textBox_Info.Text = "Error: Get status data error";
                return;
            }
            // 解析状态数据
            string cInfo = "Info:";
            // Bits are tested in a fixed priority and the first match wins, so only one condition
            // is shown. For buff[0] = 0x60 the paper message appears and the ribbon bit is passed
            // over. For buff[0] = 0 and buff[1] = 0x0C the TPH-opened message wins over the cutter
            // one. buff[2] is never examined.
            if ((buff[0] & 0x40) == 0x40)
            {
                cInfo =cInfo + " Paper is end.";
            }
            else if ((buff[0] & 0x20) == 0x20)
            {
                cInfo = cInfo + " Ribbon is end.";
            }
            else if ((buff[0] & 0x80) == 0x80)
            {
                cInfo = cInfo + " Device is busy.";
            }
            else if ((buff[0] & 0x04) == 0x04)
            {
                cInfo = cInfo + " Device is pause status.";
            }
            else if ((buff[1] & 0x80) == 0x80)
            {
                cInfo = cInfo + " Device serial communication is error.";
            }
            else if ((buff[1] & 0x20) == 0x20)
            {
                cInfo = cInfo + " TPH is hotter.";
            }
            else if ((buff[1] & 0x08) == 0x08)
            {
                cInfo = cInfo + " TPH is opened.";
            }
            else if ((buff[1] & 0x04) == 0x04)
            {
                cInfo = cInfo + " Cutter is error.";
            }
            else
            {
                cInfo = cInfo + " status is OK.";
            }
            textBox_Info.Text = cInfo;
        }

        /// <summary>
        /// Runs only the continuous-paper demo, on m_hCom.
        /// </summary>
        private void button_print_Click(object sender, EventArgs e)
        {
            if (m_hCom < 0)
            {
                textBox_Info.Text = "Error: Port is not opened.";
                return;
            }
            string cInfo = "";
            // The 0/1 result is not checked. cInfo holds either the success text or the failing
            // step's message, so the box shows it either way.
            PrintContinuousPaper( ref cInfo );
            textBox_Info.Text = cInfo;
        }

        /// <summary>
        /// Closes m_hCom and resets the buttons, but only when the DLL reports success.
        /// </summary>
        private void button_close_Click(object sender, EventArgs e)
        {
            if (m_hCom < 0)
            {
                textBox_Info.Text = "Error: Port is not opened";
                return;
            }
            // On a non-zero result the handle is kept and the buttons stay unchanged, so close can
            // be tried again.
            int iReturn = BPLADLL.Comm_ClosePort(m_hCom);
            if (iReturn != 0)
            {
                textBox_Info.Text = "Error: Close port error";
                return;
            }
            // Resetting to -1 makes the open guard and the other handlers treat the port as
            // closed.
            m_hCom = -1;
            button_open.Enabled = true;
            button_status.Enabled = false;
            button_print.Enabled = false;
            button_close.Enabled = false;
            textBox_Info.Text = "Info: Close port success";         
        }

        /// <summary>
        /// Runs on the form's Load event and only writes a fixed message; no DLL call is made here.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            textBox_Info.Text = "Info: load dll OK";
        }

        /// <summary>
        /// Disposes the designer container when called from Dispose() and then lets the base Form
        /// release its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out four buttons stacked at x 89 above a read-only info box and wires their click
        /// handlers and the Load handler. Status, print and close start disabled, so only open is
        /// usable until a port handle exists.
        /// </summary>
        private void InitializeComponent()
        {
            this.button_open = new System.Windows.Forms.Button();
            this.button_status = new System.Windows.Forms.Button();
            this.button_print = new System.Windows.Forms.Button();
            this.button_close = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.textBox_Info = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // button_open
            // 
            this.button_open.Location = new System.Drawing.Point(89, 47);
            this.button_open.Name = "button_open";
            this.button_open.Size = new System.Drawing.Size(158, 23);
            this.button_open.TabIndex = 0;
            this.button_open.Text = "Open Device Port";
            this.button_open.UseVisualStyleBackColor = true;
            this.button_open.Click += new System.EventHandler(this.button_open_Click);
            // 
            // button_status
            // 
            this.button_status.Enabled = false;
            this.button_status.Location = new System.Drawing.Point(89, 93);
            this.button_status.Name = "button_status";
            this.button_status.Size = new System.Drawing.Size(158, 23);
            this.button_status.TabIndex = 1;
            this.button_status.Text = "Get And Parse Status";
            this.button_status.UseVisualStyleBackColor = true;
            this.button_status.Click += new System.EventHandler(this.button_status_Click);
            // 
            // button_print
            // 
            this.button_print.Enabled = false;
            this.button_print.Location = new System.Drawing.Point(89, 137);
            this.button_print.Name = "button_print";
            this.button_print.Size = new System.Drawing.Size(158, 23);
            this.button_print.TabIndex = 2;
            this.button_print.Text = "Print Demo";
            this.button_print.UseVisualStyleBackColor = true;
            this.button_print.Click += new System.EventHandler(this.button_print_Click);
            // 
            // button_close
            // 
            this.button_close.Enabled = false;
            this.button_close.Location = new System.Drawing.Point(89, 183);
            this.button_close.Name = "button_close";
            this.button_close.Size = new System.Drawing.Size(158, 23);
            this.button_close.TabIndex = 3;
            this.button_close.Text = "Close Device Port";
            this.button_close.UseVisualStyleBackColor = true;
            this.button_close.Click += new System.EventHandler(this.button_close_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(-3, 244);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 12);
            this.label1.TabIndex = 4;
            this.label1.Text = "Information:";
            // 
            // textBox_Info
            // 
            this.textBox_Info.Location = new System.Drawing.Point(-1, 259);
            this.textBox_Info.Name = "textBox_Info";
            this.textBox_Info.ReadOnly = true;
            this.textBox_Info.Size = new System.Drawing.Size(349, 21);
            this.textBox_Info.TabIndex = 5;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(348, 281);
            this.Controls.Add(this.button_close);
            this.Controls.Add(this.textBox_Info);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button_print);
            this.Controls.Add(this.button_status);
            this.Controls.Add(this.button_open);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "BPLADLLDemo_CSharp";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
