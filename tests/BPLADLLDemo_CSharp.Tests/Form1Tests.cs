/*
 * Exercises Form1 the way its buttons and public routines are used, reaching private handlers and
 * controls through reflection and checking the info text, button states, handle fields and the
 * calls logged per port. Each test gets a fresh temp folder holding the three demo bitmaps, set as
 * BPLADLL_PRINTER_DIR and as the current directory before Form1 is built. Every assertion about
 * printing reads a file in that folder named after the port, such as "COM1", and status replies
 * are fed by writing "COM1.status" there. Dispose closes any handle left open, restores the
 * working directory and deletes the folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SNBC;
using Xunit;

// The printer folder and the working directory are process-wide, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BPLADLLDemo_CSharp.Tests
{
    /// <summary>
    /// Drives Form1 as its user does, through SNBC.BPLADLL and the stand-in of stubs/BPLADLL.
    /// Each test has a folder of its own: it is the printer (BPLADLL_PRINTER_DIR) and the working
    /// directory that holds the demo bitmaps.
    /// </summary>
    public class Form1Tests : IDisposable
    {
        /// <summary>
        /// A random name under the temp path, created in the constructor and deleted with its
        /// contents in Dispose.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        /// <summary>
        /// Field initializers run before the constructor body, so this captures the working
        /// directory before the constructor switches it to dir.
        /// </summary>
        private readonly string home = Environment.CurrentDirectory;
        private readonly Form1 form;

        public Form1Tests()
        {
            // The folder and bitmaps come first: File.Copy throws if a bitmap is missing from the
            // test output folder, failing the test before Form1 exists.
            Directory.CreateDirectory(dir);
            foreach (string bmp in new[] { "Kitty.bmp", "Look.bmp", "Girl.bmp" })
            {
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, bmp), Path.Combine(dir, bmp));
            }
            // Both settings are made before new Form1(), so anything the form does while it is
            // being constructed already sees the test folder.
            Environment.SetEnvironmentVariable("BPLADLL_PRINTER_DIR", dir);
            Environment.CurrentDirectory = dir;
            form = new Form1();
        }

        public void Dispose()
        {
            // A handle of 0 counts as open (COM1 opens as 0) and -1 marks a closed one, so only
            // negative values are skipped.
            foreach (int h in new[] { form.m_hCom, form.m_hLpt, form.m_hAPIUSB, form.m_hClassUSB, form.m_hNet, form.m_hDrv })
            {
                if (h >= 0)
                {
                    BPLADLL.Comm_ClosePort(h);
                }
            }
            form.Dispose();
            // Restored before the delete, since Windows will not remove a directory that is still
            // the process's current directory.
            Environment.CurrentDirectory = home;
            Directory.Delete(dir, true);
        }

        private T Control<T>(string name)
        {
            // GetField returns null for a misspelled name, which surfaces here as a
            // NullReferenceException; a wrong T throws InvalidCastException.
            return (T)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private string Info
        {
            get { return Control<TextBox>("textBox_Info").Text; }
        }

        private bool[] Buttons
        {
            // The order is open, status, print, close, so {true,false,false,false} means only Open
            // can be clicked.
            get { return new[] { "button_open", "button_status", "button_print", "button_close" }.Select(b => Control<Button>(b).Enabled).ToArray(); }
        }

        private void Click(string handler)
        {
            // Calls the private handler directly with form as sender, so even a disabled button's
            // handler runs; its exceptions arrive wrapped in TargetInvocationException.
            typeof(Form1).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });
        }

        private string[] Printed(string port)
        {
            // One line per logged call; throws FileNotFoundException if nothing was logged for
            // that port.
            return File.ReadAllLines(Path.Combine(dir, port));
        }

        private int Print(string routine, out string info, params object[] args)
        {
            // Appends an empty string for the routine's trailing by-reference string parameter.
            // Invoke writes by-reference results back into the array, so the message is read from
            // its last slot, e.g. Print("PrintMuchLabelPaper", out info, 3) invokes with {3, ""}.
            object[] all = args.Concat(new object[] { "" }).ToArray();
            // GetMethod without flags finds only public methods, so the routines under test must
            // be public.
            int result = (int)typeof(Form1).GetMethod(routine).Invoke(form, all);
            info = (string)all[all.Length - 1];
            return result;
        }

        [Fact]
        public void Start_OpensWindowWithOnlyOpenEnabledAndLoadInfo()
        {
            form.Show();

            Assert.Equal("BPLADLLDemo_CSharp", form.Text);
            Assert.Equal("Info: load dll OK", Info);
            Assert.Equal(new[] { true, false, false, false }, Buttons);
        }

        [Fact]
        public void OpenDevicePort_OpensCom1AndEnablesTheOtherButtons()
        {
            Click("button_open_Click");

            Assert.Equal("Info: Open port success", Info);
            Assert.Equal(new[] { false, true, true, true }, Buttons);
            Assert.StartsWith("Comm_OpenPort iPortType=1 cPortName=\"COM1\" iBaudrate=38400", Printed("COM1")[0]);
        }

        [Fact]
        public void OpenDevicePort_WithCom1AlreadyOpenAsHandle0_KeepsThatConnection()
        {
            // The first port opened gets handle 0, and OpenComPort reports success as 1.
            Assert.Equal(1, form.OpenComPort("COM1", 38400));
            Assert.Equal(0, form.m_hCom);

            Click("button_open_Click");

            Assert.Equal("Info: Device port have opened.", Info);
            Assert.Equal(0, form.m_hCom);
            // Still one logged line: the second open must not call Comm_OpenPort again.
            Assert.Single(Printed("COM1"));
        }

        [Fact]
        public void OpenDevicePort_Failing_ReportsErrorAndPortStaysClosed()
        {
            // Points the printer folder at a subfolder that is never created, so the open is
            // expected to fail.
            Environment.SetEnvironmentVariable("BPLADLL_PRINTER_DIR", Path.Combine(dir, "missing"));

            Click("button_open_Click");

            Assert.Equal("Error: Open port error", Info);
            Assert.Equal(new[] { true, false, false, false }, Buttons);
            // With the open failed, each handler that needs a port must refuse with the same
            // message.
            foreach (string handler in new[] { "button_status_Click", "button_print_Click", "button_close_Click" })
            {
                Click(handler);
                Assert.StartsWith("Error: Port is not opened", Info);
            }
        }

        /// <summary>
        /// Each reply is written to COM1.status before the status click; a reply shorter than three
        /// bytes, or no status file at all, counts as a read error.
        /// </summary>
        [Theory]
        [InlineData(new byte[] { 0x60, 0x00, 0x00 }, "Info: Paper is end.")]
        [InlineData(new byte[] { 0x20, 0x80, 0x00 }, "Info: Ribbon is end.")]
        [InlineData(new byte[] { 0x00, 0x28, 0x00 }, "Info: TPH is hotter.")]
        [InlineData(new byte[] { 0x00, 0x04, 0x00 }, "Info: Cutter is error.")]
        [InlineData(new byte[] { 0x00, 0x00, 0x00 }, "Info: status is OK.")]
        [InlineData(new byte[] { 0x40 }, "Error: Get status data error")]
        [InlineData(null, "Error: Get status data error")]
        public void GetAndParseStatus_ReportsFirstConditionOfTheReply(byte[] reply, string expected)
        {
            Click("button_open_Click");
            // A null reply leaves no status file, so the read itself must fail.
            if (reply != null)
            {
                File.WriteAllBytes(Path.Combine(dir, "COM1.status"), reply);
            }

            Click("button_status_Click");

            Assert.Equal(expected, Info);
        }

        [Fact]
        public void GetAndParseStatus_WithNoPortOpen_Refuses()
        {
            Click("button_status_Click");

            Assert.Equal("Error: Port is not opened", Info);
        }

        [Fact]
        public void PrintDemo_PrintsTheDemoLabelOnCom1()
        {
            Click("button_open_Click");

            Click("button_print_Click");

            Assert.Equal("Info: Print continuous paper OK", Info);
            string[] lines = Printed("COM1");
            // Field types 27 and 33 must both appear with their texts; iDataLen 11 is the byte
            // length of "Hello Word!".
            Assert.Contains(lines, l => l.StartsWith("Prt_LabelPrintSetting iFieldType=27 cCodeData=\"Hello Word!\" iDataLen=11"));
            Assert.Contains(lines, l => l.StartsWith("Prt_LabelPrintSetting iFieldType=33 cText=\"Hello Word!\" cFontName=\"Arial\""));
            Assert.StartsWith("Prt_EndLabelAndPrint", lines.Last());
        }

        [Fact]
        public void CloseDevicePort_ClosesAndThenStatusPrintAndCloseRefuse()
        {
            Click("button_open_Click");

            Click("button_close_Click");

            Assert.Equal("Info: Close port success", Info);
            Assert.Equal(new[] { true, false, false, false }, Buttons);
            // -1 is the closed value that Dispose skips.
            Assert.Equal(-1, form.m_hCom);
            Assert.Equal("Comm_ClosePort", Printed("COM1").Last());
            foreach (string handler in new[] { "button_status_Click", "button_print_Click", "button_close_Click" })
            {
                Click(handler);
                Assert.StartsWith("Error: Port is not opened", Info);
            }
        }

        [Theory]
        [InlineData("OpenLptPort", "m_hLpt", "LPT1", "iPortType=2 cPortName=\"LPT1\"", "LPT1")]
        [InlineData("OpenAPIUSBPort", "m_hAPIUSB", "USB", "iPortType=3 iUSBMode=0 iDevID=-1 cDevName=\"\"")]
        [InlineData("OpenClassUSBPort", "m_hClassUSB", "LabelPrinter", "iPortType=3 iUSBMode=1 iDevID=0 cDevName=\"LabelPrinter\"", "LabelPrinter")]
        [InlineData("OpenNetPort", "m_hNet", "127.0.0.1_9100", "iPortType=4 cIPAddr=\"127.0.0.1\" iNetPort=9100", "127.0.0.1", 9100)]
        [InlineData("OpenDrvPort", "m_hDrv", "LabelDriver", "iPortType=5 cDrvName=\"LabelDriver\"", "LabelDriver")]
        public void OpenPort_OpensItsConnectionInItsOwnHandle(string method, string handle, string port, string printed, params object[] args)
        {
            int result = (int)typeof(Form1).GetMethod(method).Invoke(form, args);

            Assert.Equal(1, result);
            // GetField without flags finds only public fields, so the handle fields are public;
            // any value of 0 or more means open.
            Assert.True((int)typeof(Form1).GetField(handle).GetValue(form) >= 0);
            // Opening another kind of port must leave the serial handle closed.
            Assert.Equal(-1, form.m_hCom);
            Assert.StartsWith("Comm_OpenPort " + printed + " iOpenType=0 cDevInfoFileName=\"c:\\BPLADLLDemo.dat\"", Printed(port)[0]);
        }

        /// <summary>
        /// labels is how many Prt_EndLabelAndPrint lines are expected, and each printed text must
        /// appear somewhere in the COM1 log; e.g. PrintDeepnessDemo prints three labels at deepness
        /// 10, 20 and 30.
        /// </summary>
        [Theory]
        [InlineData("PrintBlackMarkPaper", "Info: Print black mark paper OK", 1, "iPaperType=2", "cText=\"Hello Word!\"")]
        [InlineData("PrintLabelPaper", "Info: Print label paper OK", 1, "iPaperType=3", "cText=\"Hello Word!\"")]
        [InlineData("PrintLastFieldDemo", "Info: Print last field demo OK.", 1, "iFieldType=4 cTextData=\"0123456789\"",
            "iFieldType=11 cCodeData=\"abcdefghij\"", "cFormat=\"+02\"", "cFormat=\">02\"", "iTotalNum=3")]
        [InlineData("PrintRotateDemo", "Info: Print rotate demo OK", 1, "iAllRotateMode=1 iAllMirror=0", "cText=\"Hello Word!\"")]
        [InlineData("PrintMirrorDemo", "Info: Print mirror demo OK", 1, "iAllRotateMode=0 iAllMirror=1", "cText=\"Hello Word!\"")]
        [InlineData("PrintDeepnessDemo", "Info: Print different deepness demo OK", 3, "iDeepness=10", "iDeepness=20", "iDeepness=30")]
        [InlineData("PrintTextDemo", "Info: Print text demo OK.", 1, "iFieldType=4 cTextData=\"12345abcde\"", "iItalic=1 iUnderline=1",
            "iFieldType=33 cText=\"12345abcde\" cFontName=\"Arial\" iStartX=250 iStartY=750 iFontHeight=30")]
        [InlineData("PrintBarcodeDemo", "Info: Print bar code OK", 1, "cCodeData=\"C012345&F6789\"", "iFieldType=27 cCodeData=\"0123456789\"",
            "iFieldType=29", "iFieldType=28 cCodeData=\"QA,0123456789ABCD 2D code\"")]
        [InlineData("PrintImageDemo", "Info: Print image OK", 1, "Ctrl_DownLoadImage cImageName=\"test1\"", "iFieldType=31 cImageName=\"test1\"",
            "iFieldType=30 cImageName=\"Look.bmp\"")]
        [InlineData("PrintGrayImageDemo", "Info: Print gray image OK", 1, "iFieldType=32 cImageFileName=\"Girl.bmp\"")]
        [InlineData("PrintFigureDemo", "Info: Print figure OK", 1, "iFieldType=1 iStartX=20 iStartY=100 iEndX=500 iEndY=500",
            "iFieldType=2", "iFieldType=3 iCenterX=300")]
        public void PrintRoutine_PrintsItsLabelsOnTheSerialPort(string routine, string expected, int labels, params string[] printed)
        {
            // Opened directly instead of through the button, so the routine runs with m_hCom at 0.
            form.OpenComPort("COM1", 38400);
            string info;

            int result = Print(routine, out info);

            Assert.Equal(expected, info);
            Assert.Equal(1, result);
            string[] lines = Printed("COM1");
            Assert.Equal(labels, lines.Count(l => l.StartsWith("Prt_EndLabelAndPrint")));
            foreach (string field in printed)
            {
                Assert.Contains(lines, l => l.Contains(field));
            }
        }

        /// <summary>
        /// A count of 0 still prints one label, while 3 prints three.
        /// </summary>
        [Theory]
        [InlineData(0, 1)]
        [InlineData(3, 3)]
        public void PrintMuchLabelPaper_PrintsAtLeastOneLabelFromOutMode4To3(int number, int labels)
        {
            form.OpenComPort("COM1", 38400);
            string info;

            int result = Print("PrintMuchLabelPaper", out info, number);

            Assert.Equal(1, result);
            Assert.Equal("Info: Print label paper OK", info);
            string[] lines = Printed("COM1");
            Assert.Equal(labels, lines.Count(l => l.StartsWith("Prt_EndLabelAndPrint")));
            // Out mode 4 comes before the first label, out mode 3 only before the last one.
            Assert.Equal(2, lines.Count(l => l.StartsWith("Set_BasePara")));
            // lines[0] is Comm_OpenPort, so out mode 4 must be the first setting after the open.
            Assert.StartsWith("Set_BasePara iOutMode=4", lines[1]);
            // Counts the labels ended before the mode-3 setting: with 3 labels, 2 must come before
            // it; with 1, none.
            int last = Array.FindIndex(lines, l => l.StartsWith("Set_BasePara iOutMode=3"));
            Assert.Equal(labels - 1, lines.Take(last).Count(l => l.StartsWith("Prt_EndLabelAndPrint")));
        }

        [Fact]
        public void PrintRoutine_WithNoSerialPortOpen_FailsAtBaseParameter()
        {
            // No port is opened, so the routine is expected to stop when it sets base parameters
            // and return 0.
            string info;

            int result = Print("PrintContinuousPaper", out info);

            Assert.Equal(0, result);
            Assert.Equal("Error: Set base parameter error", info);
        }

        [Fact]
        public void PrintImageDemo_WithoutKittyBitmap_FailsAtDownload()
        {
            form.OpenComPort("COM1", 38400);
            // Deleted after the open, so only the download step lacks its source bitmap.
            File.Delete(Path.Combine(dir, "Kitty.bmp"));
            string info;

            int result = Print("PrintImageDemo", out info);

            Assert.Equal(0, result);
            Assert.Equal("Error: download image error", info);
        }
    }
}
