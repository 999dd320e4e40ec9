/*
 * A WPF window that finds USB HID interfaces matching the product ID typed into Text_FindPID,
 * links them to supported port descriptions, and talks to the first linked path. Scans run in the
 * constructor, in Window_Loaded and after each device-change message; Link then fills
 * classUSBport.proPortPaths, which the button handlers read. The handlers exchange nine-byte
 * feature packets to read or set mode and effect. A chain of asynchronous reads on port A reports
 * mode changes into PrintM_2 and switches the visible panel. Loaded must have created the helper
 * objects before any handler runs.
 */
using TortaVik.Class;
using TortaVik.Product;
using TortaVik.USB;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;


namespace TortaVik.Windows_
{
    /// <summary>
    /// WindowOnly.xaml 的互動邏輯
    /// </summary>
    /// 
    public partial class WindowOnly : Window
    {
        ClassII_CPUID2 classII_CPUID2;
        #region 程式測試
        #region DLL
        [DllImport("Kernel32", EntryPoint = "GetProcAddress")]
        public static extern int GetProcAddress(int handle, string funcname);
        [DllImport("Kernel32", EntryPoint = "LoadLibrary")]
        public static extern int LoadLibrary(string funcname);
        [DllImport("Kernel32", EntryPoint = "FreeLibrary")]
        public static extern int FreeLibrary(int handle);
        /// <summary>
        /// Entry points of CPUIDTestMFC.dll use the Cdecl convention. Those returning IntPtr hand
        /// back a native pointer, while the V2 variants instead fill a caller-supplied
        /// StringBuilder.
        /// </summary>
        [DllImport("CPUIDTestMFC.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool CPU2_Init();
        [DllImport("CPUIDTestMFC.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void CPU2_InitError(out int Errorcode, out int Extended);
        [DllImport("CPUIDTestMFC.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void CPU2_Stop();
        [DllImport("CPUIDTestMFC.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CPU2_GetNumberOfDevices();
        [DllImport("CPUIDTestMFC.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CPU2_GetDeviceClass(int DevIndexID);
        [DllImport("CPUIDTestMFC.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr CPU2_GetDeviceName(int DevIndexID);
        [DllImport("CPUIDTestMFC.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void CPU2_GetDeviceName_V2(int DevIndexID, StringBuilder stringBuilder);//自定義語句
        [DllImport("CPUIDTestMFC.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CPU2_GetNumberOfSensors(int DevIndexID, int Mode);
        [DllImport("CPUIDTestMFC.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void CPU2_GetGetSensorInfos(int NoIndex, int sensor_index, int Mode,
                                                         out uint sensor_id, IntPtr szName, out uint raw_value, out float fValue, out float fMinValue, out float fMaxValue);
        [DllImport("CPUIDTestMFC.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool CPU2_GetGetSensorInfos_V2(int NoIndex, int sensor_index, int Mode,
                                                         out uint sensor_id, StringBuilder szName, out uint raw_value, out float fValue, out float fMinValue, out float fMaxValue);

        [DllImport("CPUIDTestMFC.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void CPU_GetSensorInfos(int NoIndex, int sensor_index, int Mode,
                                                    out uint sensor_id, IntPtr szName, out uint raw_value, out float fValue, out float fMinValue, out float fMaxValue, out uint flags);
        [DllImport("CPUIDTestMFC.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CPU_GetNumberOfSensorsII(int i, int Mode);


        [DllImport("CPUIDTestMFC.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CPU_GetNumberOfSensors(int i);
        [DllImport("CPUIDTestMFC.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr CPU_GetDeviceName(int i);
        [DllImport("CPUIDTestMFC.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CPU_GetDeviceClass(int i);


        [DllImport("CPUIDTestMFC.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void CPU_GetNumberOfDevices(out int i);
        [DllImport("CPUIDTestMFC.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool CPU_Stop();
        [DllImport("CPUIDTestMFC.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool CPU_Start();
        [DllImport("CPUIDTestMFC.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool CPU_Init();

        /// <summary>
        /// Last stored value from GetUSBportMenu. USBListenter_CB compares a fresh scan against it
        /// to decide whether a second, delayed scan is needed.
        /// </summary>
        int USBonlineno = 0;

        /// <summary>
        /// Reassigned from classUSBOnline.USBHID_bc on every scan.
        /// </summary>
        public List<ClassUSBOnline.USBHID_port> List_USBHID_port = new List<ClassUSBOnline.USBHID_port>();

        /// <summary>
        /// The default is replaced by Text_FindPID.Text at each scan. Link uses whatever value the
        /// latest scan left here, not the text box as it stands at that moment.
        /// </summary>
        private string FindPID = "B522";

        List<string[]> USBportData = new List<string[]>();

        /// <summary>
        /// Byte count returned by the most recent completed read on port A.
        /// </summary>
        private int CallbackLength_1 = 0;
        /// <summary>
        /// One buffer is shared by every read; the UI callback parses a copy of it.
        /// </summary>
        private byte[] GetReadTimeData = new byte[InputDataLength_1];
        /// <summary>
        /// While true, each finished read queues the next one. It is set by Link and the Bubble
        /// button, and cleared by BubbleOff and by a read that throws.
        /// </summary>
        bool BubbleLoop = false;

        #endregion DLL

        #region 顯示USB訊號
        int[] LightArray10 = new int[10];
        Brush Color_b = (Brush)new BrushConverter().ConvertFrom("#FFb1b1b1");

        byte[] LightByte_1 = new byte[48];
        byte[] LightByte_2 = new byte[48];
        byte[] LightByte_3 = new byte[48];
        byte[] LightByte_4 = new byte[48];
        byte[] LightByte_5 = new byte[48];
        byte[] LightByte_6 = new byte[48];
        byte[] LightByte_7 = new byte[48];
        byte[] LightByte_8 = new byte[48];
        byte[] LightByte_9 = new byte[48];
        byte[] LightByte_10 = new byte[48];
        bool LightStartBool = false;
        #endregion 顯示USB訊號
        #region 顯示File訊號
        bool strbool = true;

        Class_File class_File = new Class_File();

        private bool LCDImg_ = true;
        private bool LCDText = true;
        private bool LCD22 = true;
        private bool LCD_CPU_Sw = true;//LCD 顯示CPU 負載/溫度

        #endregion 顯示File訊號
        #region 顯示Procdump訊號
        private ManualResetEvent P_ShutDownEvent = new ManualResetEvent(false);
        private ManualResetEvent P_PauseEvent = new ManualResetEvent(true);
        private Thread P_thread;

        private int LCDcount = 0;
        private int FT = 10;
        private int LCDmsec = 0;
        private int ADDLCDmsec = 0;

        private ManualResetEvent T_ShutDownEvent = new ManualResetEvent(false);
        private ManualResetEvent T_PauseEvent = new ManualResetEvent(true);
        private Thread T_thread;
        bool PTbool = true;//一個一個換
        int PTint = 0;//第幾個

        private string FileName = "color-1";
        bool LCDppBool = true;
        private List<Class_File.ImageBitmap> LCDimageBitmaps;//LCDloadImg 讀取的圖片 (ImgPause 換圖)
        private int imageReplay = 0;//image_dat_1 重播 (>0 重播)
        private int width = 240;
        private int height = 240;
        #endregion 顯示Procdump訊號
        #region 集合
        private int USB_BufferCount = 0;
        private int LCD_Count = 0;
        private int USB_BufferTotal = 0;
        private List<byte> List_USB_Buffer = new List<byte>();

        public int[] DeviceClass;
        public int[] DeviceClass2;
        private int[] DevCla_intarry;

        /// <summary>
        /// Each class value is a distinct bit, so classes can be combined. For example, PROCESSOR 4
        /// together with DRIVE 16 gives 20.
        /// </summary>
        private const int CLASS_DEVICE_UNKNOWN = 0;
        private const int CLASS_DEVICE_PCI = 1;
        private const int CLASS_DEVICE_SMBUS = 2;
        private const int CLASS_DEVICE_PROCESSOR = 4;
        private const int CLASS_DEVICE_LPCIO = 8;
        private const int CLASS_DEVICE_DRIVE = 16;
        private const int CLASS_DEVICE_DISPLAY_ADAPTER = 32;
        private const int CLASS_DEVICE_HID = 64;
        private const int CLASS_DEVICE_BATTERY = 128;
        private const int CLASS_DEVICE_MAINBOARD = 1024;
        private const int CLASS_DEVICE_MEMORY_MODULE = 2048;
        private const int CLASS_DEVICE_PSU = 4096;
        private const int CLASS_DEVICE_WATERCOOLER = 16384;

        /// <summary>
        /// Sixty-four bytes: a leading zero followed by 63 bytes of 0xFF.
        /// </summary>
        byte[] LightByte_Sw = { 0, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF,
                0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF,
        0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF,
        0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF,
        0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF,
        0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF,
        0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF,
        0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };

        byte[] LightByte_Sa = new byte[65];
        #endregion 集合
        #region 程式轉換通訊
        bool OpenLCD = false;
        bool ColorCh = false;
        /// <summary>
        /// Both properties read FileMax again on every access, so they follow whatever element that
        /// field holds at the time.
        /// </summary>
        private Visual ImageUp2 => FileMax;//LCDImgtoLCD 擷取的畫布 (同 PageTT)
        private object LCDPG => FileMax;//畫布建立後 才擷取
        #endregion 程式轉換通訊
        private Point positionMD;
        private Point positionMMH;
        private double pXMD = -1d;
        private double pYMD = -1d;
        private bool XYMouseDown = false;
        private double XYh = 0d;
        private double XYw = 0d;
        private int zOrder = 0;
        private int GridzOrder = 0;
        private string Ftext = "";
        private int XYtag = 0;
        private double XYTop = 0d;
        private double XYBottom = 0d;
        private double XYLeft = 0d;
        private double XYRight = 0d;
        private int USBoutNo = 0;
        private bool DLLCPU = false;
        private int GetCPU_DevIndexID = 0;
        public int InitErrorcode = 0;
        public int InitExtended = 0;
        private List<Hwmcc> hwmccs = new List<Hwmcc>();
        private string HwmStringMessage = "";
        public int DeviceIndex = 0;
        private int number_devices = 0;
        private int error_code = 0;
        private int extended_error_code = 0;
        private string error_message = "";
        private Class_GifImage class_Gif = new Class_GifImage();
        private bool Brun = false;
        public const int WM_DEVICECHANGE = 0x0219;//USB端口裝置發送改變
        /// <summary>
        /// Null until Window_Loaded creates it with a reference to this window.
        /// </summary>
        private ClassUSBListener classUSBListener;

        private ClassUSBOnline classUSBOnline;
        private ClassPROSupport classProSupport;
        private ClassUSBPort classUSBport;
        private ClassII_CPUID3 classII_CPUID3;

        public WindowOnly()
        {
            InitializeComponent();
            // Zero matches no case in view_, so all five panels start hidden.
            view_(0);

            classII_CPUID3 = new ClassII_CPUID3();
            classII_CPUID3.Init();

            classUSBOnline = new ClassUSBOnline();
            // The first scan can run only after InitializeComponent, because GetUSBportMenu reads
            // Text_FindPID.
            USBonlineno = GetUSBportMenu();
        }

        #region 觸發事件
        /// <summary>
        /// Replaces the constructor's ClassUSBOnline with a fresh instance and scans again, so
        /// USBonlineno matches the instance the later code uses. The port and support helpers exist
        /// only from here on.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            classUSBListener = new ClassUSBListener(this);
            classUSBOnline = new ClassUSBOnline();
            classUSBport = new ClassUSBPort();
            classProSupport = new ClassPROSupport();

            USBonlineno = GetUSBportMenu();
        }

        /// <summary>
        /// The window handle exists only once the source is initialized, so the hook is attached
        /// here. From then on every window message passes through USBListenter.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            HwndSource source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            source.AddHook(USBListenter);
        }

        /// <summary>
        /// Returns zero and never sets handled, so WPF still processes every message normally.
        /// </summary>
        IntPtr USBListenter(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam, ref bool handled)
        {
            // Every WM_DEVICECHANGE starts the listener, whatever the wparam event type. One that
            // comes before Loaded has made the listener is skipped.
            if (msg == WM_DEVICECHANGE)
            {
                classUSBListener?.StartListen();
            }
            return IntPtr.Zero;
        }

        public void USBListenter_CB(string Pid, string Path, string GUID, int USBDevicePlugType)
        {
            // Any nonzero plug type is logged as Added, but only 1 and 0 reach the rescan
            // branches. Any other value falls to the plain store.
            string state = USBDevicePlugType == 0 ? "Removed" : "Added";
            Console.WriteLine("USBListenter_CB: {0} \n pid {1} \n path {2} \n GUID {3} \n USBDevicePlugType {4}", state, Pid, Path, GUID, USBDevicePlugType);
            // The wait blocks whichever thread calls this callback.
            Thread.Sleep(500);
            // Example: with 2 stored, an add whose first scan still returns 2 waits again and
            // stores the second scan. If the first scan returns 3, that 3 is stored at once.
            int USBonlinenoAdd = GetUSBportMenu();
            // On an add, a second scan after another 500 ms runs only when the first count has not
            // yet risen above the stored one. On a removal it runs only when the count has not yet
            // dropped. Otherwise the first count is stored.
            if (USBDevicePlugType == 1 & USBonlinenoAdd <= USBonlineno)
            {
                Thread.Sleep(500);
                USBonlineno = GetUSBportMenu();
            }
            else if (USBDevicePlugType == 0 & USBonlinenoAdd >= USBonlineno)
            {
                Thread.Sleep(500);
                USBonlineno = GetUSBportMenu();
            }
            else
                USBonlineno = USBonlinenoAdd;
        }

        /// <summary>
        /// Reads the PID text, lists all devices, and filters them by that PID. It copies the
        /// filtered list into List_USBHID_port and returns cID_bc, which the callers store in
        /// USBonlineno.
        /// </summary>
        private int GetUSBportMenu()
        {
            FindPID = Text_FindPID.Text;
            classUSBOnline.GetUSB_list();
            classUSBOnline.GetUSB_find(FindPID);
            List_USBHID_port = classUSBOnline.USBHID_bc;
            Console.WriteLine("GetUSBportMenu {0} ", classUSBOnline.USBHID_bc.Count);
            return classUSBOnline.cID_bc;

        }

        /// <summary>
        /// Pairs every supported description for FindPID with every found HID interface, logging
        /// each pair. A pair is linked as (support ID, device path) only when all five buffer-size
        /// and usage fields agree. Example: two support entries and three interfaces print six Find
        /// lines. A single path may be linked under several IDs if it matches more than one entry.
        /// </summary>
        private void BuildUSBportLink()
        {
            classProSupport.Support(FindPID);
            // Each Link starts a new list, so links from an earlier press are dropped.
            classUSBport.proPortPaths = new List<ClassUSBPort.ProPortPath>();
            foreach (ClassPROSupport.usbport itemsup in classProSupport.USBportData)
            {
                Console.WriteLine("classProSupport.USBportData");
                foreach (ClassUSBOnline.USBHID_port item in classUSBOnline.USBHID_bc)
                {
                    Console.WriteLine("classUSBOnline.USBHID_bc");
                    string message = "Find => ";
                    message += " PID " + item.PID;
                    message += " Input " + item._InputBufferSize;
                    message += " Output " + item._OutputBufferSize;
                    message += " Featur " + item._FeaturBeufferSize;
                    message += " UsagePage " + item.UsagePagex16;
                    message += " Usage " + item.Usagex16;
                    SetPrintM(message);
                    Console.WriteLine("BuildUSBportLink {0} ", message);
                    if (itemsup.InputBufferSize == item._InputBufferSize &&
                        itemsup.OutputBufferSize == item._OutputBufferSize &&
                        itemsup.FeaturBeufferSize == item._FeaturBeufferSize &&
                        itemsup.UsagePagex16 == item.UsagePagex16 &&
                        itemsup.Usagex16 == item.Usagex16)
                    {
                        classUSBport.proPortPaths.Add(new ClassUSBPort.ProPortPath(itemsup.ID, item.DevicePath));
                    }
                }
            }
            foreach (ClassUSBPort.ProPortPath item in classUSBport.proPortPaths)
            {
                Console.WriteLine("ID {0} Path{1}", item.ID, item.Path);
                SetPrintM("Link => ID " + item.ID + " Path " + item.Path);
            }

            if (IntPtr.Zero == classUSBport.intPtr_A && classUSBport.proPortPaths.Count > 0)
            {
                // Port A is opened and the read loop started only while its handle is still zero,
                // so pressing Link again starts no second loop. With no linked path nothing is
                // opened.
                classUSBport.CreatePort_A(classUSBport.proPortPaths[0].Path);
                BubbleLoop = true;
                BubbleStart();
                SetPrintM_2("啟用冒泡");
            }
        }

        private void BubbleStart()
        {
            Task.Run(async () =>
            {
                try
                {
                    // Reads up to InputDataLength_1 bytes into the shared buffer on a thread-pool
                    // thread.
                    Task<int> readTask = classUSBport.fileStream_A.ReadAsync(GetReadTimeData, 0, InputDataLength_1);
                    CallbackLength_1 = await readTask;
                    if (!readTask.IsCompleted)
                        Console.WriteLine("ReadAsync out");
                    if (readTask.IsCompleted)
                        Console.WriteLine("ReadAsync Completed");

                    // This log runs on the pool thread, before the UI delegate takes its copy.
                    Console.WriteLine("CB {0}", BitConverter.ToString(GetReadTimeData).Replace("-", " "));
                    // Invoke blocks the pool thread until the UI delegate finishes. Exceptions
                    // thrown inside the delegate come back through Invoke, so the catch below also
                    // sees them.
                    Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate
                    {
                        // A copy is parsed, because the next read queued below fills the buffer.
                        byte[] GetReadTimeData = (byte[])this.GetReadTimeData.Clone();
                        SetPrintM_2("bbck " + BitConverter.ToString(GetReadTimeData).Replace("-", " "));
                        if (BubbleLoop)
                        {
                            // The next read is queued only from the UI thread and only while
                            // BubbleLoop is true, so each chain has one read pending at a time.
                            // Once a read throws, the chain ends, because the catch block never
                            // queues another and clears BubbleLoop.
                            BubbleStart();
                        }

                        // Byte 1 alone picks the mode. 0x00 shows panel 2, and any other value
                        // shows panel 1; for example 00 05 … selects panel 1.
                        byte ID02 = GetReadTimeData[1];
                        if (ID02 == 0x00)
                        {
                            SetPrintM_2("Mode Change: 主板同步");
                            view_(2);
                        }
                        else
                        {
                            SetPrintM_2("Mode Change: 自閃");
                            view_(1);
                            byte ID03 = GetReadTimeData[2];
                            byte ID04 = GetReadTimeData[3];
                            byte ID05 = GetReadTimeData[4];
                            byte ID06 = GetReadTimeData[5];
                        }


                    }));
                }
                catch (Exception e)
                {
                    // Clearing the flag lets the Bubble button start a new chain after a failure.
                    BubbleLoop = false;
                    Console.WriteLine(e);
                }
            });
        }

        private void BubbleStop()
        {
            // Only the port is closed here. BubbleOff clears BubbleLoop first, so a read that
            // completes afterward queues no further read.
            classUSBport.ClosePort_A();
        }

        /// <summary>
        /// 文字框顯示
        /// </summary>
        /// <param name="m">顯示string</param>
        private void SetPrintM(string m)
        {
            // Touches a WPF control, so it must run on the UI thread. BubbleStart calls it only
            // inside its dispatcher delegate.
            PrintM.AppendText(m + "\n");
            PrintM.ScrollToEnd();
        }

        /// <summary>
        /// 文字框顯示(Bubble)
        /// </summary>
        /// <param name="m">顯示string</param>
        private void SetPrintM_2(string m)
        {
            PrintM_2.AppendText(m + "\n");
            PrintM_2.ScrollToEnd();
        }
        private void SetPrintByte(byte[] bytes)
        {
            SetPrintM_2("ByteArray: " + BitConverter.ToString(bytes).Replace("-", " "));
        }

        /// <summary>
        /// Uppercase hex with no padding: 0x0A gives "A" and 0xB0 gives "B0".
        /// </summary>
        private string ByteTo16(byte data)
        {
            return string.Format("{0:X}", data);
        }
        /// <summary>
        /// Null or empty returns 0, and values above 255 are clamped. For example, "7f" gives 127
        /// and "1FF" gives 511, clamped to 255. Non-hex text throws FormatException. Eight digits
        /// with the top bit set parse to a negative int, which Convert.ToByte rejects with
        /// OverflowException.
        /// </summary>
        private byte SToB(string s)
        {
            if (s == null | s == string.Empty)
                return 0;
            int i = Convert.ToInt32(s, 16);
            if (i > 255)
                i = 255;
            return Convert.ToByte(i);
        }

        /// <summary>
        /// Hides all five panels, then shows the one matching i. Any value outside 1 to 5 leaves
        /// every panel hidden.
        /// </summary>
        private void view_(int i)
        {
            GridS_1.Visibility = Visibility.Hidden;
            GridS_2.Visibility = Visibility.Hidden;
            GridS_3.Visibility = Visibility.Hidden;
            GridS_4.Visibility = Visibility.Hidden;
            GridS_5.Visibility = Visibility.Hidden;
            switch (i)
            {
                case 1: GridS_1.Visibility = Visibility.Visible; break;
                case 2: GridS_2.Visibility = Visibility.Visible; break;
                case 3: GridS_3.Visibility = Visibility.Visible; break;
                case 4: GridS_4.Visibility = Visibility.Visible; break;
                case 5: GridS_5.Visibility = Visibility.Visible; break;

            }
        }

        private void BtnS_1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            view_(1);

            // Each click opens the feature handle on the first linked path and closes it at the
            // end, so Link must have been run first; without a linked path only the view changes.
            if (classUSBport.proPortPaths.Count == 0) return;
            classUSBport.CreateF(classUSBport.proPortPaths[0].Path);

            // Request packet whose final byte is written as a literal. Ef_MouseDown fills the same
            // position by calling SCE.
            byte[] buffer = new byte[9] { 0x00, 0x50, 0x00, 0xFF, 0x00, 0x00, 0x00, 0x00, 0xB0 };
            buffer = classUSBport.GetFeature(buffer);
            // Byte 2 is set to 1, the value logged as NF. Bytes 3 to 6 (logged as Ef, Br, Sp and
            // Di) are copied from the reply, so the current effect and settings are written back
            // unchanged. Byte 8 stays zero until SCE runs.
            byte[] LS1 = new byte[9] { 0x00, 0x40, 0x01, buffer[3], buffer[4], buffer[5], buffer[6], 0x00, 0x00 };
            // SCE receives the whole packet while its last byte is still zero.
            LS1[8] = classUSBport.SCE(LS1);
            classUSBport.SetFeature(LS1);
            classUSBport.CloseCreateF();

            // From here on, buffer refers to the sent packet. Its bytes 3 to 6 equal the reply's,
            // so the sliders and log show the device's values.
            buffer = LS1;
            ChBrig(Convert.ToInt32(buffer[4]));
            ChSpeed(Convert.ToInt32(buffer[5]));
            ChDir(Convert.ToInt32(buffer[6]));

            string s = "CB => ";
            s += " NF " + ByteTo16(buffer[2]);
            s += " Ef " + ByteTo16(buffer[3]);
            s += " Br " + ByteTo16(buffer[4]);
            s += " Sp " + ByteTo16(buffer[5]);
            s += " Di " + ByteTo16(buffer[6]);
            SetPrintM_2(s);
            SetPrintByte(buffer);
            Eftxt.Text = "Effect: " + Convert.ToInt32(buffer[3]);
        }
        /// <summary>
        /// Same exchange as BtnS_1, except that bytes 2 and 3 of the set packet are zero, so the
        /// effect byte is not carried over. No slider or log is updated.
        /// </summary>
        private void BtnS_2_MouseDown(object sender, MouseButtonEventArgs e)
        {
            view_(2);

            if (classUSBport.proPortPaths.Count == 0) return;
            classUSBport.CreateF(classUSBport.proPortPaths[0].Path);
            byte[] buffer1 = new byte[9] { 0x00, 0x50, 0x00, 0xFF, 0x00, 0x00, 0x00, 0x00, 0xB0 };
            buffer1 = classUSBport.GetFeature(buffer1);

            byte[] LS1 = new byte[9] { 0x00, 0x40, 0x00, 0x00, buffer1[4], buffer1[5], buffer1[6], 0x00, 0x00 };
            LS1[8] = classUSBport.SCE(LS1);
            classUSBport.SetFeature(LS1);
            classUSBport.CloseCreateF();
        }

        private void BtnS_3_MouseDown(object sender, MouseButtonEventArgs e)
        {
            view_(3);
        }
        private void BtnS_4_MouseDown(object sender, MouseButtonEventArgs e)
        {
            view_(4);
        }
        private void BtnS_5_MouseDown(object sender, MouseButtonEventArgs e)
        {
            view_(5);
        }

        private void Button_Click_Link(object sender, RoutedEventArgs e)
        {
            BuildUSBportLink();
        }

        /// <summary>
        /// Sends the 0x30 request and only prints the reply; nothing is written back to the device.
        /// </summary>
        private void Button_ClickFW(object sender, RoutedEventArgs e)
        {
            if (classUSBport.proPortPaths.Count == 0) return;
            Console.WriteLine("Button_ClickFW {0}", classUSBport.proPortPaths[0].Path);
            classUSBport.CreateF(classUSBport.proPortPaths[0].Path);
            byte[] buffer1 = new byte[9] { 0x00, 0x30, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0xCF };
            buffer1 = classUSBport.GetFeature(buffer1);
            SetPrintByte(buffer1);
            classUSBport.CloseCreateF();
        }

        /// <summary>
        /// Opens port A on the first linked path without starting a read or checking intPtr_A. The
        /// Bubble button then starts the chain.
        /// </summary>
        private void Button_ClickBubbleInit(object sender, RoutedEventArgs e)
        {
            if (classUSBport.proPortPaths.Count == 0) return;
            classUSBport.CreatePort_A(classUSBport.proPortPaths[0].Path);
        }

        /// <summary>
        /// Stops the chain and closes port A; either Link or BubbleInit must open it again before
        /// Bubble can read.
        /// </summary>
        private void Button_ClickBubble(object sender, RoutedEventArgs e)
        {
            // Port A must already be open, through Link or BubbleInit, because BubbleStart reads
            // from fileStream_A. A chain that is still reading is not started twice.
            if (BubbleLoop) return;
            BubbleLoop = true;
            BubbleStart();
        }

        private void Button_ClickBubbleOff(object sender, RoutedEventArgs e)
        {
            BubbleLoop = false;
            BubbleStop();
        }

        private void Ef_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Border border = sender as Border;


            // The Tag is converted before the path check, so a Tag that is not a number from 0 to
            // 255 throws even when nothing is linked. A null Tag gives 0.
            byte Ef = Convert.ToByte(border.Tag);
            if (classUSBport.proPortPaths.Count == 0) return;
            SetPrintM_2("Set Ef " + Ef);
            Eftxt.Text = "Effect: " + Ef;
            
            classUSBport.CreateF(classUSBport.proPortPaths[0].Path);
            // Unlike BtnS_1, the request carries the chosen effect in byte 3 and SCE computes byte
            // 8.
            byte[] buffer = new byte[9] { 0x00, 0x50, 0x00, Ef, 0x00, 0x00, 0x00, 0x00, 0x00 };
            buffer[8] = classUSBport.SCE(buffer);
            byte[] reply = classUSBport.GetFeature(buffer);

            // Combines the new effect with the brightness, speed and direction from the reply.
            byte[] LS1 = new byte[9] { 0x00, 0x40, 0x01, Ef, reply[4], reply[5], reply[6], 0x00, 0x00 };
            LS1[8] = classUSBport.SCE(LS1);
            classUSBport.SetFeature(LS1);
            classUSBport.CloseCreateF();
            // The sliders are updated from the reply after the handle is closed.
            ChBrig(Convert.ToInt32(reply[4]));
            ChSpeed(Convert.ToInt32(reply[5]));
            ChDir(Convert.ToInt32(reply[6]));

        }

        #endregion 觸發事件

    }

    #endregion 程式測試
}
