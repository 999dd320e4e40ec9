/*
 * Code-behind for the main window of a desktop app that controls a USB HID device with an LED
 * strip and an LCD screen. LoadedWindow builds helper objects, checks versions, blocks until a
 * CPU-info helper reports through CPUIDAddHook, loads saved user settings, then scans USB and
 * pushes the stored LCD direction and brightness. A window hook passes WM_DEVICECHANGE to a
 * listener; its callback USBListenter_CB rescans ports and enables or disables the LED and LCD
 * pages. Device reports and stream events reach FBubble and LCDHook through delegates, and UI work
 * in them is marshalled with Dispatcher.Invoke. One-shot and gate flags decide whether a
 * programmatic change to a control is also sent to the device.
 */
#pragma warning disable CS0168
using Google.Apis.Drive.v3;
using TortaVik.Product;
using TortaVik.USB;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using static TortaVik.Class.ClassII_File;
using static TortaVik.USB.ClassII_USBPort;
using static TortaVik.USB.ClassUSBListener;
using Size = System.Windows.Size;

namespace TortaVik.WindowsII_01Home
{
    /// <summary>
    /// Interaction logic for WindowII01Home.xaml
    /// </summary>
    /// 
    public partial class WindowII01Home : Window
    {

        /// <summary>
        /// Reused by DPI_now for a screen device context; the handle is released and the Graphics
        /// disposed within each call.
        /// </summary>
        private System.Drawing.Graphics g;
        private IntPtr desktop;

        /// <summary>
        /// Logo window taken from Application.Current.Properties in Windows(); CLOSE_Logo closes it
        /// once CPU info is ready.
        /// </summary>
        private WindowsII_00Logo.WindowII00Logo win00 = null;
        public Class.Class_Log class_Log = null;
        private Class.ClassII_Server class_Ser = null;
        public Class.ClassII_CPUID3 classII_CPUID3 = null;
        /// <summary>
        /// Checked in USBListenter, which sees every message that reaches this window.
        /// </summary>
        public const int WM_DEVICECHANGE = 0x0219; //0x0219 WM_DEVICECHANGE 收听USB
        private ClassUSBListener classUSBListener = null;
        private ClassUSBOnline classUSBOnline = null;
        private ClassPROSupport classProSupport = null;
        public ClassII_USBPort classIIUSBport = null;
        public Class.ClassII_File classII_File = null;
        private ClassIIPage_HOME classIIPage_HOME = null;
        public ClassIIPage_LED classIIPage_LED = null;
        public ClassIIPage_LCD2 classIIPage_LCD2 = null;
        private Class.ClassII_NotifyIcon classII_NotifyIcon = null;

        /// <summary>
        /// One product ID string serves both GetUSB_find filtering and the ClassPROSupport.Support
        /// lookup in BuildUSBportLink.
        /// </summary>
        private string FindPID = "B522";
        public string WinTitle = "CHIONE CAST";

        /// <summary>
        /// Last code passed to SetMessage_ST; FrameMessage_MouseDown tests for 1 to send the user
        /// back to the home page.
        /// </summary>
        int MesNo = -1; //1)notdec 2)loag
        /// <summary>
        /// True for message codes 1, 3, 4 and 5 only, so a click on the frame can close them;
        /// SetMessage_SP clears it.
        /// </summary>
        bool bool_FrameMessage = false;
        public Class.ClassII_File.UserNote userNote = new Class.ClassII_File.UserNote();
        public ClassIIPage_LCD2.LCDImage lCDImage_Img = new ClassIIPage_LCD2.LCDImage();
        public ClassIIPage_LCD2.LCDImage lCDImage_Har = new ClassIIPage_LCD2.LCDImage();
        public ClassIIPage_LCD2.LCDImage lCDImage_Cus = new ClassIIPage_LCD2.LCDImage();
        public int CPUIDint = 0;
        /// <summary>
        /// Device count from the last USB check; USBListenter_CB compares a new count with it to
        /// decide whether to count again.
        /// </summary>
        int USBonlineno = 0;
        public List<ClassUSBOnline.USBHID_port> List_USBHID_port = new List<ClassUSBOnline.USBHID_port>();
        List<string[]> USBportData = new List<string[]>();
        /// <summary>
        /// One-shot: when true, the next home menu radio check is ignored and the flag clears, so a
        /// programmatic selection does not rerun PageMenu_Home.
        /// </summary>
        public bool bool3BtnOff_PageMenu = false;
        public int BPageMenuNo = 0;
        /// <summary>
        /// Gates that decide whether a control change is sent to the device. The SETxVIEW_* setters
        /// for sliders move the control first and update the gate after, so that change is judged
        /// by the gate's previous value.
        /// </summary>
        public bool SliderToUSBxLED_PageLEDxBool = false;
        public bool SliderToUSBxLED_LightIndexBool = false; 
        public bool SliderToUSBxLED_BrightnessBool = false;
        public bool SliderToUSBxLED_SpeedBool = false;
        public bool SliderToUSBxLED_DirBool = false;
        public bool SliderToUSBxLCD_ScreenBriBool = false;
        public bool SliderToUSBxLCD_ScreenAngBool = false;
        /// <summary>
        /// Only mode 1 brings back the text-edit button after an image or text edit closes.
        /// </summary>
        public int LCD_mode = 0;
        public int GridzOrder = 0;
        public int GridzOrderxRound = 0;
        /// <summary>
        /// Snapshot taken in Click_RadioButton_PageLCD_EditImg;
        /// Click_RadioButton_PageLCD_EditCancel with Tag 0 restores it.
        /// </summary>
        public double EditImg_Top = 0;
        public double EditImg_Left = 0;
        public double EditImg_Size = 0;
        public double[] EditTxt_Size = new double[3];
        /// <summary>
        /// Drag state for the LCD preview: the flag and tag are set on mouse down and cleared or
        /// reused in Decline.
        /// </summary>
        bool XY_MouseDown_Bool = false;
        int XY_Visual_Tag = 0;
        Point positionMD;
        Point positionMMH;
        /// <summary>
        /// Grab point inside the dragged element, subtracted from the pointer so the element does
        /// not jump to the cursor.
        /// </summary>
        double pXMD = -1;
        double pYMD = -1;
        int zOrder = 0;
        /// <summary>
        /// XYWj/XYHj are the upper margin limits while dragging, XYWb/XYHb the matching negative
        /// lower limits.
        /// </summary>
        double XYWj = 0;
        double XYHj = 0;
        double XYWb = 0;
        double XYHb = 0;
        /// <summary>
        /// One-shot skip for Checked_RadioButton_PageLCD_PlayerPage, set before the player page
        /// radio is changed in code.
        /// </summary>
        public bool bool3BtnOff_LCDPageMenu = false;
        public int intPlayerPage = -1;

        /// <summary>
        /// Filled by LCDxHardware_FocusPath from the library item under the mouse or the one
        /// clicked.
        /// </summary>
        private Image LCDxHardMouse_Image = null;
        public int LCDxHardMouse_ClassNo = 0;
        public string LCDxHardMouse_Path = "";
        public string LOCKLCDxHardware_ImgPath = "";
        /// <summary>
        /// One-shot: while true, the next LCDxHardware_ToEdit call returns without starting the
        /// stream and clears it.
        /// </summary>
        private bool LCD_HLD = false; 
        /// <summary>
        /// Set by Click_RadioButton_LCDxHardware_Delete; the next
        /// Click_RadioButton_LCDxHardware_ToEdit consumes it and returns without acting.
        /// </summary>
        bool BjpToEdit = false;
        /// <summary>
        /// Library page 0 is the image grid and 1 the gif grid; LibFocInd_* hold the last clicked
        /// item index on each, -1 when none.
        /// </summary>
        public int NowLibPage = -1;
        public int OldLibPage = -1;
        public int LibFocInd_Img = -1;
        public int LibFocInd_Gif = -1;

        /// <summary>
        /// Saved by LCDxHardware_Apply for a user image and read back by LCDHook case 2 when the
        /// upload runs.
        /// </summary>
        string ApplyPath = "";
        int ApplyExe = 0;
        public string LCD_DEVICE = "";
        public string LCD_DATA = "";
        public string LCD_UNIT = "";
        /// <summary>
        /// Text colour channels start at 255 each.
        /// </summary>
        public int ColorR = 0xFF;
        public int ColorG = 0xFF;
        public int ColorB = 0xFF;
        public RadioButton radioButton_LCDTextColorNow = null;
        public System.Drawing.Color LCDcolorValue = new System.Drawing.Color();
        
        /// <summary>
        /// Saved by LCD_SetMessage and read by Click_Button_WinBtn to choose the action for the
        /// answer.
        /// </summary>
        public int ExitPage = 0;
        public int GoLCDPage = 0;
        /// <summary>
        /// 1 while a restore-to-default is running; LCDHook with JpNo 1 sets it back to 0.
        /// </summary>
        int Default_C = 0;



        /// <summary>
        /// Set by DPI_now; the last value is WPF's device transform, for example 1.5 at 144 DPI.
        /// </summary>
        public float ScreenScalingFactor = 0;
        /// <summary>
        /// While false, the next temperature radio check is swallowed and sets it true.
        /// </summary>
        bool JB_PageTem = false;
        [DllImport("gdi32.dll", EntryPoint = "GetDeviceCaps")]
        public static extern int GetDeviceCaps(IntPtr hdc, int nIndex);
        /// <summary>
        /// GDI indices passed to GetDeviceCaps; DPI_now reads only VERTRES and DESKTOPVERTRES.
        /// </summary>
        enum DeviceCap
        {
            VERTRES = 10,
            PHYSICALWIDTH = 110, // 物理寬度
            SCALINGFACTORX = 114,
            DESKTOPVERTRES = 117,
        }


        /// <summary>
        /// Only UI creation and the close handler happen here; device setup waits for LoadedWindow.
        /// </summary>
        public WindowII01Home()
        {
            InitializeComponent();

            Closed += new EventHandler(ClosedWindow);
        }

        /// <summary>
        /// Stops the LCD stream, sends the saved hardware mode, then closes the CPU helper, with
        /// 500 ms pauses between the three steps.
        /// </summary>
        private void ClosedWindow(object sender, EventArgs e)
        {
            classIIUSBport.Th81H01I2_sp();
            System.Threading.Thread.Sleep(500);

            classIIUSBport.USB_81H_F00(classII_File.User_LCDHardMode);

            System.Threading.Thread.Sleep(500);
            classII_CPUID3.Close();
        }

        /// <summary>
        /// The order matters: Components creates every helper used below, DPI_now needs the
        /// window's presentation source, CPUID starts the helper whose hook CLOSE_Logo waits on,
        /// and USER loads the note that USBGETSETDATA sends to the device.
        /// </summary>
        private void LoadedWindow(object sender, RoutedEventArgs e)
        {
            Windows();
            Components();
            Microsoft.Win32.SystemEvents.PowerModeChanged += SystemEvents_PowerModeChanged;
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += SystemEvents_DisplaySettingsChanged;
            DPI_now();
            VersionCheck();
            CPUID();
            USB();

            Not();
            USER();
            CLOSE_Logo();
            // The matching-device count is passed as the mode: 0 runs the "no device" branch, 1
            // the "connected" branch, and a count of 2 or more runs neither before the settings
            // push.
            USBGETSETDATA(GetUSBportMenu(), false);



        }

        /// <summary>
        /// Registers this window in Application.Current.Properties under its class name and falls
        /// back to a fixed title when Title is null.
        /// </summary>
        private void Windows()
        {
            win00 = (WindowsII_00Logo.WindowII00Logo)Application.Current.Properties["WindowII00Logo"];
            Application.Current.Properties["WindowII01Home"] = this;
            WinTitle = Title == null ? "CHIONE CAST" : Title;
        }

        /// <summary>
        /// The two port delegates are set right after the port object is made, before any USB call
        /// can raise them.
        /// </summary>
        private void Components()
        {
            classII_NotifyIcon = new Class.ClassII_NotifyIcon();
            class_Log = new Class.Class_Log();
            class_Ser = new Class.ClassII_Server();
            classUSBListener = new ClassUSBListener(this);
            classUSBOnline = new ClassUSBOnline();
            classII_CPUID3 = new Class.ClassII_CPUID3(0);
            classIIUSBport = new ClassII_USBPort();
            classIIUSBport.lCDHookStop = new ClassII_USBPort.LCDHookStop(LCDHook);
            classIIUSBport.bubbleHook = new ClassII_USBPort.BubbleHook(FBubble);
            classProSupport = new ClassPROSupport();
            classII_File = new Class.ClassII_File();
            classIIPage_HOME = new ClassIIPage_HOME();
            classIIPage_LED = new ClassIIPage_LED();
            classIIPage_LCD2 = new ClassIIPage_LCD2();
        }

        /// <summary>
        /// The window handle exists only from this point, so the message hook is attached here.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            var source = System.Windows.Interop.HwndSource.FromHwnd((new System.Windows.Interop.WindowInteropHelper(this)).Handle);
            source.AddHook(USBListenter);
        }

        /// <summary>
        /// On resume playback restarts through LCDxHardware_ToEdit(1); on suspend the stream is
        /// stopped. Other power modes are ignored.
        /// </summary>
        private void SystemEvents_PowerModeChanged(object sender, Microsoft.Win32.PowerModeChangedEventArgs e)
        {
            switch (e.Mode)
            {
                case Microsoft.Win32.PowerModes.Resume:
                    LCDxHardware_ToEdit(1);

                    System.Threading.Thread.Sleep(100);
                    break;
                case Microsoft.Win32.PowerModes.Suspend:
                    classIIUSBport.Th81H01I2_sp();

                    System.Console.WriteLine("PowerMode {0}", e.Mode.ToString() + Environment.NewLine);

                    break;
            }
        }

        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            DPI_now();
        }

        /// <summary>
        /// Computes DESKTOPVERTRES / VERTRES (for example 2160 / 1440 = 1.5) and logs it, then
        /// replaces it with WPF's M11 and logs that.
        /// </summary>
        private void DPI_now()
        {
            g = System.Drawing.Graphics.FromHwnd(System.IntPtr.Zero);
            desktop = g.GetHdc();
            int PhysicalScreenHeight = GetDeviceCaps(desktop, (int)DeviceCap.VERTRES);
            int LogicalScreenHeight = GetDeviceCaps(desktop, (int)DeviceCap.DESKTOPVERTRES);
            g.ReleaseHdc(desktop);
            g.Dispose();
            ScreenScalingFactor = (float)LogicalScreenHeight / (float)PhysicalScreenHeight;
            new Class.Class_Log().v(string.Format("ScreenScalingFactor {0} ", ScreenScalingFactor));

            // PresentationSource.FromVisual gives null before the window is shown, so this runs
            // only from Loaded and later events.
            double factor = PresentationSource.FromVisual(this).CompositionTarget.TransformToDevice.M11;
            ScreenScalingFactor = (float)factor;
            new Class.Class_Log().v(string.Format("factor {0} ", ScreenScalingFactor));
        }

        /// <summary>
        /// The button Tag is passed to WindowsSize as an integer.
        /// </summary>
        private void Button_Click_WindowsSize(object sender, RoutedEventArgs e)
        {
            classIIPage_HOME.WindowsSize(Convert.ToInt32((sender as Button).Tag));
        }

        /// <summary>
        /// Codes: 1 "not detected" (can be closed by click), 2 and 6 loading with and without the
        /// second line, 3 to 5 list limits at font size 20. Any other code shows an empty message
        /// box.
        /// </summary>
        public void SetMessage_ST(int x)
        { 
            FrameMessage.Visibility = Visibility.Visible;
            BorderMessage01.Visibility = Visibility.Visible;
            TextBlockMessage01.Visibility = Visibility.Visible;
            TextBlockMessage01.Text = "";
            MesNo = x;

            // Code 1 also moves the message box to its own position.
            if (x==1)
            {
                bool_FrameMessage = true;
                BorderMessage01.Margin = new Thickness(400, 352, 0, 0);
                TextBlockMessage01.Text = "Product not detected";
            }
            if (x == 2)
            {
                BorderMessage01.Margin = new Thickness(530, 365,0, 0);
                TextBlockMessage01.Text = "Loading...";
                TextBlockMessage02.Visibility = Visibility.Visible;
            }

            if (x == 6)
            {
                BorderMessage01.Margin = new Thickness(530, 370, 0, 0);
                TextBlockMessage01.Text = "Loading...";
                TextBlockMessage02.Visibility = Visibility.Collapsed;
            }      
            
            if (x == 3)
            {
                bool_FrameMessage = true;
                TextBlockMessage01.FontSize = 20;
                TextBlockMessage01.Text = "Up to 10 data each for Gif and Img";
            }

            if (x == 4)
            {
                bool_FrameMessage = true;
                TextBlockMessage01.FontSize = 20;
                TextBlockMessage01.Text = "Up to 10 Gif data";
            }
            if (x == 5)
            {
                bool_FrameMessage = true;
                TextBlockMessage01.FontSize = 20;
                TextBlockMessage01.Text = "Up to 10 Img data";
            }
        }

        /// <summary>
        /// Hides every message part and clears the click-to-close flag.
        /// </summary>
        public void SetMessage_SP()
        {
            FrameMessage.Visibility = Visibility.Collapsed;
            BorderMessage01.Visibility = Visibility.Collapsed;
            TextBlockMessage01.Visibility = Visibility.Collapsed;
            TextBlockMessage02.Visibility = Visibility.Collapsed;
            bool_FrameMessage = false;
            System.Console.WriteLine("SetMessage_SP SetMessage_SP");
        }

        /// <summary>
        /// A click closes only messages that allow it; after "not detected" on a page other than
        /// home, it also checks home menu item 0.
        /// </summary>
        private void FrameMessage_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (bool_FrameMessage)
            { 
                SetMessage_SP();
            }
            if (MesNo == 1 & BPageMenuNo!=0)
            {
                SETxVIEW_PageMenu(0);
            }
        }

        /// <summary>
        /// Blocks the UI thread in 250 ms steps until CPUIDint is nonzero, which only CPUIDAddHook
        /// sets. 1 builds the CPU parts of both pages and hides their loading borders; any other
        /// nonzero value keeps them shown.
        /// </summary>
        private void CLOSE_Logo()
        {
            while (CPUIDint == 0)
            {
                System.Threading.Thread.Sleep(250);
            }
            new Class.Class_Log().v(string.Format("CLOSE_Logo {0}", CPUIDint));
            if (CPUIDint == 1)
            {
                classIIPage_HOME.CPUIDxBuild();
                classIIPage_LCD2.CPUIDxBuild();
                Border_Home_HwmMenu_Loading.Visibility = Visibility.Collapsed;
                Border_Home_HwmCustomize_Loading.Visibility = Visibility.Collapsed;
            }
            else {
                Border_Home_HwmMenu_Loading.Visibility = Visibility.Visible;
                Border_Home_HwmCustomize_Loading.Visibility = Visibility.Visible;
            }


            // Runs for every result, then the logo window closes.
            classIIPage_LCD2.SetCustomInformation(CPUIDint);
            win00.Close();
        }

        /// <summary>
        /// The note and image bytes are read before the library lists are built from them.
        /// </summary>
        private void USER()
        {
            //讀取note 使用者是否有Note檔,其內容 載入使用者參數
            //讀取LCD變數Byte陣列到USBTable
            classII_File.GetUserNote();
            classII_File.GetImageByte();
            classIIPage_LCD2.SetLCD_LibLF();
            classIIPage_LCD2.SetLCD_LibSys();
            // Passing true leaves JB_PageTem false at startup, so the check this triggers is
            // swallowed and User_Temperature is not written back.
            SETxVIEW_PageTem(classII_File.User_Temperature,true);
        }

        private void Not()
        {
        }
        private void USB()
        {
        }
        /// <summary>
        /// The hook is set before Init, so a report raised during Init reaches CPUIDAddHook.
        /// </summary>
        private void CPUID()
        {
            classII_CPUID3.hook  = new Class.ClassII_CPUID3.Hook(CPUIDAddHook);
            classII_CPUID3.Init();
        }

        public void CPUIDAddHook(int p)
        {
            CPUIDint = p;
        }
        /// <summary>
        /// Compares server app version (ver1) with the user's (ver3) and server firmware (ver2)
        /// with the user's (ver4). Equal shows the up-to-date border, different shows the update
        /// button, then the status code can hide them.
        /// </summary>
        private void VersionCheck()
        {
            new Class.Class_Log().v(string.Format("Version Check ====="));
            int verS = class_Ser.VersionCheck();
            string ver1 = class_Ser.Serv_AppVersion;
            string ver2 = class_Ser.Serv_FwVersion;
            string ver3 = class_Ser.User_AppVersion;
            string ver4 = class_Ser.User_FwVersion;

            // Each grid holds the up-to-date border at child 0 and the update button at child 1.
            var GridFW = Grid_PageSET_FW.Children[0] as Border;
            var GridFWbtn = Grid_PageSET_FW.Children[1] as Button;
            var GridSF = Grid_PageSET_SF.Children[0] as Border;
            var GridSFbtn = Grid_PageSET_SF.Children[1] as Button;

            TextBlock_PageSET_FW.Text = ver4;  //ver4
            TextBlock_PageSET_SF.Text = ver3;  //ver3

            if (ver1.Equals(ver3))
            {
                GridSF.Visibility = Visibility.Visible;
                GridSFbtn.Visibility = Visibility.Hidden;
            }
            else
            {
                GridSF.Visibility = Visibility.Hidden;
                GridSFbtn.Visibility = Visibility.Visible;
            }
            if (ver2.Equals(ver4))
            {
                GridFW.Visibility = Visibility.Visible;
                GridFWbtn.Visibility = Visibility.Hidden;
            }
            else
            {
                GridFW.Visibility = Visibility.Hidden;
                GridFWbtn.Visibility = Visibility.Visible;
            }

            // Later tests win: an empty ver4 gives 10, but an empty ver1 or ver2 then gives 1,
            // which hides all four items.
            if (ver4.Length == 0)
            {
                verS = 10;
            }
            if (ver1.Length == 0)
            {
                verS = 1;
            }
            if (ver2.Length == 0)
            {
                verS = 1;
            }
            // A server firmware of "0" counts as up to date, unless verS later hides both firmware
            // items.
            if (ver2.Equals("0"))
            {
                GridFW.Visibility = Visibility.Visible;
                GridFWbtn.Visibility = Visibility.Hidden;
            }

            // 0 keeps the results above, 1 to 3 hide all four items, 10 hides only the firmware
            // ones; other codes leave them.
            switch (verS)
            {
                case 0:
                    break;
                case 1:
                case 2:
                case 3:
                    //網路問題
                    GridFW.Visibility = Visibility.Hidden;
                    GridFWbtn.Visibility = Visibility.Hidden;
                    GridSF.Visibility = Visibility.Hidden;
                    GridSFbtn.Visibility = Visibility.Hidden;
                    break;
                case 10:
                    GridFW.Visibility = Visibility.Hidden;
                    GridFWbtn.Visibility = Visibility.Hidden;
                    break;

            }


        }

        /// <summary>
        /// Depth-first search that tests each child before its own children and returns the first
        /// visual whose full type name matches; the root itself is never tested, and null means no
        /// match.
        /// </summary>
        public Visual UtilsChildVisual(Visual visual, string typeString)
        {
            // Enumerate children
            int childCount = VisualTreeHelper.GetChildrenCount(visual);
            for (int i = 0; i < childCount; i++)
            {
                // Retrieve child visual at specified index value
                Visual childVisual = (Visual)VisualTreeHelper.GetChild(visual, i);
                if (childVisual.GetType().ToString() == typeString)
                {
                    return childVisual;
                }

                // Do processing
                int grandChildCount = VisualTreeHelper.GetChildrenCount(childVisual);
                if (grandChildCount > 0)
                {
                    Visual readChildVisual = UtilsChildVisual(childVisual, typeString);
                    if (readChildVisual != null) return readChildVisual;
                }
            }

            return null;
        }

        /// <summary>
        /// Every WM_DEVICECHANGE starts the listener; handled is left unset so the message still
        /// gets default processing.
        /// </summary>
        private IntPtr USBListenter(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam, ref bool handled)
        {
            if (msg == WM_DEVICECHANGE) classUSBListener.StartListen();
            return IntPtr.Zero;
        }

        /// <summary>
        /// Type 0 means removed, anything else added. After 500 ms it counts devices; if an add did
        /// not raise the count, or a removal did not lower it, it waits 500 ms and counts once
        /// more. Example: one device online, a second plugged in, first count still 1, so a recount
        /// follows.
        /// </summary>
        public void USBListenter_CB(string Pid, string Path, string GUID, int USBDevicePlugType)
        {
            string PlugStatus = USBDevicePlugType == 0 ? "Removed" : "Added";
           

            System.Threading.Thread.Sleep(500);
            int no=GetUSBportMenu();
            
            if (USBDevicePlugType == 1 & no<= USBonlineno)
            {
                System.Threading.Thread.Sleep(500);
                no = GetUSBportMenu();
            }
            if (USBDevicePlugType == 0 & no >= USBonlineno)
            {
                System.Threading.Thread.Sleep(500);
                no = GetUSBportMenu();
            }
            USBonlineno = no;

            // Here the plug type, not the count, is the mode.
            USBGETSETDATA(USBDevicePlugType, true);
            //更新USB 清單
            //更新指令通道
        }

        /// <summary>
        /// Refreshes the HID list, filters it by FindPID, copies the matches, rebuilds the port
        /// table and returns the match count.
        /// </summary>
        private int GetUSBportMenu()
        {
            classUSBOnline.GetUSB_list();
            classUSBOnline.GetUSB_find(FindPID);

            List_USBHID_port = classUSBOnline.USBHID_bc;
            BuildUSBportLink(classUSBOnline.cID_bc);
            return classUSBOnline.cID_bc;
        }

        /// <summary>
        /// The port table is rebuilt from empty each time. Every supported interface entry is
        /// paired with every HID path whose five buffer and usage fields all match, so one entry
        /// can yield several paths.
        /// </summary>
        private bool BuildUSBportLink(int ProCounter)
        {
                classIIUSBport.proPortPaths = new List<ClassII_USBPort.ProPortPath>();

            // With no device the LCD is stopped and an empty report resets the home page status;
            // false is returned.
            if (ProCounter == 0)
            {
                SETzUSBLCD_stop();
                SETxVIEW_B522Message(new byte[0]);
                return false; //無產品
            }
            else
            {
                classProSupport.Support(FindPID);

                foreach (ClassPROSupport.usbport Usb in classProSupport.USBportData) //產品資訊
                {
                    foreach (ClassUSBOnline.USBHID_port hid in classUSBOnline.USBHID_bc) //可用清單
                    {
                        if (Usb.InputBufferSize == hid._InputBufferSize & Usb.OutputBufferSize == hid._OutputBufferSize &
                            Usb.FeaturBeufferSize == hid._FeaturBeufferSize &
                            Usb.UsagePagex16 == hid.UsagePagex16 &
                            Usb.Usagex16 == hid.Usagex16 )
                        {
                            classIIUSBport.proPortPaths.Add(new ClassII_USBPort.ProPortPath(Usb.ID, hid.DevicePath));
                        }
                    }

                }
                return classIIUSBport.proPortPaths.Count > 0;
            }
        }

        /// <summary>
        /// Reads LED status, which also updates the home page, and rechecks versions. Mode 0
        /// disables the LED and LCD menus; with b false it returns there. Mode 1 restarts playback
        /// and the feature bubble. Afterwards, in every case but the early return, the saved LCD
        /// direction and brightness are sent after 1 s.
        /// </summary>
        private void USBGETSETDATA(int mode, bool b = true)
        {
            //重啟USB 並取得 LED LCD 資訊
            GETzUSB_LED();    //此處如出現錯誤代表無法Open
                             // 2022/0316 Open 經常出現 物件於資料處理完成前關閉
            VersionCheck();
            if (mode == 0)
            {
                PageMenuLED.IsEnabled = false;
                PageMenuLCD.IsEnabled = false;

                // The startup call passes false, so a missing device at launch shows no message
                // and sends no settings.
                if (!b)
                {
                    return;
                }
                // On a disconnect the user is told only when away from the home page.
                GridWinBtn.Visibility = Visibility.Collapsed;
                if (BPageMenuNo != 0)
                {
                    SetMessage_ST(1);
                }
                
                //斷線將動態Usb斷開
                classIIUSBport.Th81H01I2_sp();
                if (BPageMenuNo == 1 | BPageMenuNo == 2)
                {
                    // On the LCD page, buttons whose library is missing are reset.
                    if (BPageMenuNo == 2)
                    {
                        if (!classIIPage_LCD2.GetLCD_LibLF())
                        {
                            classIIPage_LCD2.LCD3BTN_BKn();
                        }
                        if (!classIIPage_LCD2.GetLCD_LibSys())
                        {
                            classIIPage_LCD2.LCD3BTN_SYn();
                        }
                    }
                }
                classIIPage_HOME.LEDup = true;

            }
            if (mode == 1)
            {
                // Zeroes the stream before playback restarts in mode 1.
                classIIUSBport.ThH81I01_3zero();
                System.Threading.Thread.Sleep(500);
                LCDxHardware_ToEdit(1);


                // The feature buffer is created before the bubble starts reading into it.
                classIIUSBport.CreateFb(0);
                classIIUSBport.BubbleStart(); //開啟Feature Bubble
                PageMenuLED.IsEnabled = true;
                PageMenuLCD.IsEnabled = true;

            }

            System.Threading.Thread.Sleep(1000);
            classIIUSBport.LCD_Dir = classII_File.userNote.LCDDir;
            classIIUSBport.LCD_Bri = classII_File.userNote.LCDBri;
            classIIUSBport.USB_81H_F05(classII_File.userNote.LCDDir, classII_File.userNote.LCDBri);
            classIIUSBport.USB_81H_F04();

        }

        /// <summary>
        /// Port callback for device reports. It re-arms the bubble before handling this report,
        /// then copies the first 8 bytes behind a leading zero into a 9-byte buffer, so buf needs
        /// at least 8 bytes. The UI update runs on the dispatcher; page 0 feeds the home status,
        /// page 1 the LED page, other pages ignore it.
        /// </summary>
        private void FBubble(byte[] buf) //背景回報常時
        {
            System.Console.WriteLine("FBubble {0}", BitConverter.ToString(buf).Replace("-", " "));


            if (classIIUSBport.proPortPaths.Count < 0) return;
         
            classIIUSBport.BubbleStart();
            byte[] buf9 = new byte[] { 0, buf[0], buf[1], buf[2], buf[3], buf[4], buf[5], buf[6], buf[7] };
            System.Threading.Thread.Sleep(100);
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(delegate
            {

                if (BPageMenuNo == 0)//首頁
                {
                    SETxVIEW_B522Message(buf9);
                }
                if (BPageMenuNo == 1)//LED
                {
                    classIIPage_LED.LED_SetUI(buf9);
                }
            }));
        }
        /// <summary>
        /// One-shot skip first; otherwise the radio Tag becomes the current page number.
        /// </summary>
        private void RadioButton_Checked_PageMenu_Home(object sender, RoutedEventArgs e)
        {
            if (bool3BtnOff_PageMenu)
            {
                bool3BtnOff_PageMenu = false;
                return;
            }
            BPageMenuNo = Convert.ToInt32((sender as RadioButton).Tag);
            classIIPage_HOME.PageMenu_Home(BPageMenuNo);
        }

        /// <summary>
        /// Checking the radio raises the home menu handler unless bool3BtnOff_PageMenu is set
        /// first.
        /// </summary>
        public void SETxVIEW_PageMenu(int x)
        {
            (StackPanel_PageMenuHome_Home_Main.Children[x] as RadioButton).IsChecked = true;
        }


        public void RadioButton_Checked_PageMenu_CPUID(object sender, RoutedEventArgs e)
        {
            classIIPage_HOME.CPUIDxTh(Convert.ToInt32((sender as RadioButton).Tag));
        }
        /// <summary>
        /// Indexes past the menu's children are ignored.
        /// </summary>
        public void SETxVIEW_HwmMenu(int x)
        {
            if (x < StackPanel_PageMenuHome_CPUID_Main.Children.Count)
                (StackPanel_PageMenuHome_CPUID_Main.Children[x] as RadioButton).IsChecked = true;
        }
        /// <summary>
        /// Queries the device with 255 and shows the reply on the home page before returning it.
        /// </summary>
        public byte[] GETzUSB_LED() //狀態判定偏紅色
        {
            byte[] report = classIIUSBport.USB_50H(255); //開啟時取得77 取得 80

            SETxVIEW_B522Message(report);
            return report;
        }

        public void SETxVIEW_B522Message(byte[] buf)
        {
            classIIPage_HOME.B522Message_SetUI(buf);
        }

        public void SETxVIEW_LED()
        {
            classIIPage_LED.LED_SetUI(GETzUSB_LED());
        }

        /// <summary>
        /// Opens every LED gate so later control changes reach the device.
        /// </summary>
        public void SliderToUSBxLED_Init()
        {
            SliderToUSBxLED_BrightnessBool = true;
            SliderToUSBxLED_SpeedBool = true;
            SliderToUSBxLED_DirBool = true;
            SliderToUSBxLED_LightIndexBool = true;
            SliderToUSBxLED_PageLEDxBool = true;
        }
        private void Checked_RadioButton_PageLED_Class(object sender, RoutedEventArgs e)
        {
            if (!SliderToUSBxLED_PageLEDxBool) return;
            classIIPage_LED.LED_SetClass(Convert.ToInt32((sender as RadioButton).Tag));
        }

        public void Click_MenuItem_PageLED_LightIndex(object sender, EventArgs e)
        {
            if (!SliderToUSBxLED_LightIndexBool) return;
            classIIPage_LED.MenuItem_SetLightIndex_USB(sender);
        }

        /// <summary>
        /// The slider moves before the gate changes. Example: gate false, call (true, 3): the
        /// slider goes to 3 without a send, then the gate opens.
        /// </summary>
        public void SETxVIEW_PageLED_Bri(bool BriB, double i)
        {
            Slider_PageLED_Bri.Value = i;
            SliderToUSBxLED_BrightnessBool = BriB;
        }

        /// <summary>
        /// Shows value + 1 (0 shows "1") but sends the raw value; Convert.ToByte rounds and throws
        /// outside 0 to 255.
        /// </summary>
        private void ValueChanged_Slider_PageLED_Bri(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double getValue = (sender as Slider).Value;
            TextBlock_PageLED_Bri.Text = Convert.ToInt32(getValue + 1).ToString();
            if (SliderToUSBxLED_BrightnessBool)
            {
                classIIUSBport.LED_Br = Convert.ToByte(getValue);
                classIIUSBport.USB_40H();
            }
        }

        public void SETxVIEW_PageLED_Spe(bool SpeB, double i)
        {
            Slider_PageLED_Spe.Value = i;
            SliderToUSBxLED_SpeedBool = SpeB;
        }

        private void ValueChanged_Slider_PageLED_Spe(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double getValue = (sender as Slider).Value;
            TextBlock_PageLED_Spe.Text = Convert.ToInt32(getValue + 1).ToString();
            if (SliderToUSBxLED_SpeedBool)
            {
                classIIUSBport.LED_Sp = Convert.ToByte(getValue);
                classIIUSBport.USB_40H();
            }
        }
        /// <summary>
        /// Unlike the slider setters, the gate is set before the radios change, so their events use
        /// the new gate. 1 selects left, 0 right, other values change nothing.
        /// </summary>
        public void SETxVIEW_PageLED_Dir(bool DireB, double i)
        {
            SliderToUSBxLED_DirBool = DireB;
            if (i == 1)
            {
                RadioButton_PageLED_DirL.IsChecked = true;
                RadioButton_PageLED_DirR.IsChecked = false;
            }
            if (i == 0)
            {
                RadioButton_PageLED_DirL.IsChecked = false;
                RadioButton_PageLED_DirR.IsChecked = true;
            }
        }

        /// <summary>
        /// The radio Tag is the direction byte sent to the device.
        /// </summary>
        private void Checked_RadioButton_PageLED_Dir(object sender, RoutedEventArgs e)
        {
            if (SliderToUSBxLED_DirBool)
            {
                int Tag = Convert.ToInt32((sender as RadioButton).Tag);
                classIIUSBport.LED_Di = Convert.ToByte(Tag);
                classIIUSBport.USB_40H();
            }
        }

        /// <summary>
        /// Sets the effect index with LED_Nf at 1 and sends them.
        /// </summary>
        public void SETzUSB_LEDIndex(byte Index)
        {
            classIIUSBport.LED_Nf = 0x01;
            classIIUSBport.LED_Ef = Index;
            classIIUSBport.USB_40H();
        }

        /// <summary>
        /// Sends the saved direction and brightness with F05 and returns the device reply.
        /// </summary>
        public byte[] GETzUSB_LCD()
        {
            byte[] result;

            result = classIIUSBport.USB_81H_F05(classII_File.userNote.LCDDir, classII_File.userNote.LCDBri);
            //復原成上一次設定值

            return result;
        }
        /// <summary>
        /// Waits 1 s on the UI thread, reads the screen state, fills the LCD controls and selects
        /// player page 1.
        /// </summary>
        public void SETxVIEW_LCD()
        {
            System.Threading.Thread.Sleep(1000);
            byte[] screenReport = GETzUSB_LCD();

            classIIPage_LCD2.LCD_SetScreenUI(screenReport);

            SETxVIEW_PageLCD_PlayerPage(1);
         
        }

        /// <summary>
        /// Opens both LCD gates.
        /// </summary>
        public void SliderToUSBxLCD_Init()
        {
            SliderToUSBxLCD_ScreenBriBool = true;
            SliderToUSBxLCD_ScreenAngBool = true;
        }
        public void SETxVIEW_PageLCD_ScreenBri(bool BriB, double i)
        {
            Slider_PageLCD_ScreenBri.Value = i;
            SliderToUSBxLCD_ScreenBriBool = BriB;
        }

        /// <summary>
        /// The device scale runs the other way: slider 0 shows "1" and sends 7, slider 7 shows "8"
        /// and sends 0. The value also goes to the user note.
        /// </summary>
        private void ValueChanged_Slider_PageLCD_ScreenBri(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double getValue = (sender as Slider).Value;
            TextBlock_PageLCD_ScreenBri.Text = Convert.ToInt32(getValue + 1).ToString();
            System.Console.WriteLine("LCDBri {0}", 7 - getValue);
            if (SliderToUSBxLCD_ScreenBriBool)
            {
                classIIUSBport.LCD_Bri = Convert.ToByte(7 - getValue);
                classII_File.User_LCDBri = Convert.ToByte(7 - getValue);
                classIIUSBport.USB_81H_F04();
            }
        }

        /// <summary>
        /// Only angles 0 to 3 are accepted; others leave both radio and gate as they are.
        /// </summary>
        public void SETxVIEW_PageLCD_ScreenAng(bool AngB, int x)
        {
            if (x > 3 | x < 0) return;
            (UniformGrid_PageLCD_ScreenAng.Children[x] as RadioButton).IsChecked = true;
            SliderToUSBxLCD_ScreenAngBool = AngB;
        }

        /// <summary>
        /// The Tag byte goes to both the port and the user note, then F04 sends it.
        /// </summary>
        private void Checked_RadioButton_PageLCD_ScreenAng(object sender, RoutedEventArgs e)
        {
            object Tag = (sender as RadioButton).Tag;
            if (SliderToUSBxLCD_ScreenAngBool)
            {
                classIIUSBport.LCD_Dir = Convert.ToByte(Tag);
                classII_File.User_LCDDir = Convert.ToByte(Tag);
                classIIUSBport.USB_81H_F04();
            }
        }

        /// <summary>
        /// Tag 0 restores the image position and size saved by Click_RadioButton_PageLCD_EditImg,
        /// Tag 1 the text sizes saved by Click_RadioButton_PageLCD_EditTxt. The stream restarts
        /// with the restored layout.
        /// </summary>
        private void Click_RadioButton_PageLCD_EditCancel(object sender, RoutedEventArgs e)
        {
            var index = Convert.ToInt32((sender as RadioButton).Tag);

            Grid_PageLCD_EditImg.Visibility = Visibility.Collapsed;
            Grid_PageLCD_EditTxt.Visibility = Visibility.Collapsed;

            RadioButton_PageLCD_EditImg.Visibility = Visibility.Visible;
            // The text-edit button comes back only in LCD mode 1.
            if (LCD_mode == 1)
            {
                RadioButton_PageLCD_EditTxt.Visibility = Visibility.Visible;
                //如果輸入模式下  才開啟copyTxt Area
            }
            if (index == 0)
            {
                Border_PageLCD_Img.Margin = new Thickness(EditImg_Left, EditImg_Top, 0, 0);
                Slider_PageLCD_SizeImg.Value = EditImg_Size;

            }
            if (index == 1)
            {
                Slider_EditTxt1.Value = EditTxt_Size[0];
                Slider_EditTxt2.Value = EditTxt_Size[1];
                Slider_EditTxt3.Value = EditTxt_Size[2];
            }
            System.Console.WriteLine("EditImg_Top,{0} EditImg_Left,{1} EditImg_Size {2}", EditImg_Top, EditImg_Left, EditImg_Size);
            // The restored sizes are laid out before the stream reads them.
            UpdateLayout();
            LCDxHardware_ToEdit(classIIUSBport.LCDPlayMode);

        }
        /// <summary>
        /// Unlike cancel, keeps the margins and slider values as they stand and discards the saved
        /// snapshot.
        /// </summary>
        private void Click_RadioButton_PageLCD_EditApply(object sender, RoutedEventArgs e)
        {
            var index = Convert.ToInt32((sender as RadioButton).Tag);
            Grid_PageLCD_EditImg.Visibility = Visibility.Collapsed;
            Grid_PageLCD_EditTxt.Visibility = Visibility.Collapsed;

            RadioButton_PageLCD_EditImg.Visibility = Visibility.Visible;
            if (LCD_mode == 1)
            {
                RadioButton_PageLCD_EditTxt.Visibility = Visibility.Visible;
            }
            // The device shows the edited layout.
            LCDxHardware_ToEdit(classIIUSBport.LCDPlayMode);
        }

        /// <summary>
        /// The margin and size are saved before editing so cancel can restore them; both edit
        /// buttons hide while the edit grid shows.
        /// </summary>
        private void Click_RadioButton_PageLCD_EditImg(object sender, RoutedEventArgs e)
        {
            //數值儲存
            var Margin = Border_PageLCD_Img.Margin;
            EditImg_Top = Margin.Top;
            EditImg_Left = Margin.Left;
            EditImg_Size = Slider_PageLCD_SizeImg.Value;
            System.Console.WriteLine("EditImg_Top,{0} EditImg_Left,{1} EditImg_Size {2}", EditImg_Top, EditImg_Left, EditImg_Size);

            RadioButton_PageLCD_EditImg.Visibility = Visibility.Collapsed;
            RadioButton_PageLCD_EditTxt.Visibility = Visibility.Collapsed;
            Grid_PageLCD_EditImg.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// A new array replaces the previous snapshot on every entry to text editing.
        /// </summary>
        private void Click_RadioButton_PageLCD_EditTxt(object sender, RoutedEventArgs e)
        {
            EditTxt_Size = new[] { Slider_EditTxt1.Value, Slider_EditTxt2.Value, Slider_EditTxt3.Value };
            RadioButton_PageLCD_EditImg.Visibility = Visibility.Collapsed;
            RadioButton_PageLCD_EditTxt.Visibility = Visibility.Collapsed;
            Grid_PageLCD_EditTxt.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The slider runs from -10 to 10 around a 200 px base. Positive v multiplies by 1 + v/10,
        /// so 5 gives 300 and 10 gives 400. Negative v divides by 1 + |v|/10, so -5 gives 133.3 and
        /// -10 gives 100. 0 gives 200.
        /// </summary>
        private void ValueChanged_Slider_PageLCD_SizeImg(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            double getValue = slider.Value;
            int baseSize = 200;
            if (getValue >= 0)
            {
                getValue = 1 + (getValue * 0.1);
                Border_PageLCD_Img.Width = baseSize * getValue;
                Border_PageLCD_Img.Height = baseSize * getValue;
            }
            // The branch above has already turned a non-negative value into a factor of at least
            // 1, so this test is true only for slider values that started negative; 0 gives factor
            // 1 and stops here.
            if (getValue < 0)
            {
                getValue = (-1 + (getValue * 0.1)) * -1;
                Border_PageLCD_Img.Width = baseSize / getValue;
                Border_PageLCD_Img.Height = baseSize / getValue;
            }

        }

        /// <summary>
        /// Slider Tag N (0 to 10) grows text N from its XAML size by the factor 1 + v/10 of
        /// ValueChanged_Slider_PageLCD_SizeImg and shows v beside the slider.
        /// </summary>
        private void ValueChanged_Slider_EditTxt(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            TextBlock[] texts = { TextBlock_PageLCD_Txt1, TextBlock_PageLCD_Txt2, TextBlock_PageLCD_Txt3 };
            TextBlock[] values = { TextBlock_EditTxt1, TextBlock_EditTxt2, TextBlock_EditTxt3 };
            // The Tag picks one of three text and value pairs, so only tags 0 to 2 are valid.
            int n = Convert.ToInt32((sender as Slider).Tag);
            // Dividing by the old factor gives back the XAML size.
            texts[n].FontSize = texts[n].FontSize / (1 + e.OldValue * 0.1) * (1 + e.NewValue * 0.1);
            // Example: 2.5 shows "2.5", 3 shows "3.0".
            values[n].Text = e.NewValue.ToString("0.0");
        }

        /// <summary>
        /// Starts a drag: records the element by Tag, keeps its grab point and z-order, and sets
        /// the margin limits. The image uses a fixed 180, text 1 its measured text size, texts 2
        /// and 3 their Width and Height.
        /// </summary>
        private void MouseDown_Border_LCDxEdit(object sender, MouseButtonEventArgs e)
        {
            XY_MouseDown_Bool = true;
            var border = sender as Border;
            XY_Visual_Tag = Convert.ToInt32(border.Tag);
            System.Console.WriteLine("MouseDown_Border_LCDxEdit TAG{0} ", XY_Visual_Tag);
            switch (XY_Visual_Tag)
            {
                case 0:
                    movealt(Border_PageLCD_Img,e);
                    XYWj = 180;
                    XYHj = 180;
                    break;
                case 1:
                    movealt(Border_PageLCD_Txt1, e);
                    MeasureText(TextBlock_PageLCD_Txt1);
                    break;
                case 2:
                    movealt(Border_PageLCD_Txt2, e);
                    XYWj = TextBlock_PageLCD_Txt2.Width;
                    XYHj = TextBlock_PageLCD_Txt2.Height;
                    break;
                case 3:
                    movealt(Border_PageLCD_Txt3, e);
                    XYWj = TextBlock_PageLCD_Txt3.Width;
                    XYHj = TextBlock_PageLCD_Txt3.Height;
                    break;

            }

            // Lower limits mirror the upper ones, so a margin stays within plus or minus the
            // limit.
            XYWb = XYWj * -1; 
            XYHb = XYHj * -1; 
            pXMD = positionMD.X;
            pYMD = positionMD.Y;

        }

        /// <summary>
        /// Keeps the pointer offset inside the element and its z-index, then raises it to 10 so it
        /// draws above its siblings while dragged.
        /// </summary>
        private void movealt(UIElement element, MouseButtonEventArgs e)
        {
            positionMD = e.GetPosition(element);
            zOrder = Panel.GetZIndex(element);
            Panel.SetZIndex(element, 10);
        }

        /// <summary>
        /// Measures the text with its own font, size and the window's DPI, giving the rendered
        /// width and height used as drag limits.
        /// </summary>
        private void MeasureText(TextBlock textBlock)
        {
            FormattedText formatted = new FormattedText(textBlock.Text, System.Globalization.CultureInfo.CurrentUICulture, FlowDirection.LeftToRight,
                new Typeface(textBlock.FontFamily, textBlock.FontStyle, textBlock.FontWeight, textBlock.FontStretch),
                textBlock.FontSize, textBlock.Foreground, VisualTreeHelper.GetDpi(this).PixelsPerDip);
            XYWj = formatted.Width;
            XYHj = formatted.Height;
            System.Console.WriteLine("fromatted.Height {0} fontW fromatted.Width {1}", formatted.Height, formatted.Width);
        }

        private void MouseUp_Border_LCDxEdit(object sender, MouseButtonEventArgs e)
        {
        }
        /// <summary>
        /// Ends the drag; sender must be a Grid.
        /// </summary>
        private void MouseUp_Border_LCDxEdit2(object sender, MouseButtonEventArgs e)
        {
            Decline();
            var grid = sender as Grid;
            var tag = grid.Tag;
            System.Console.WriteLine("Edit2 Tag", tag);
        }

        /// <summary>
        /// New margin = pointer position in the capture grid minus the grab offset, clamped to the
        /// limits. Example: limit 180, pointer X 300, grab X 20 gives 280, clamped to 180.
        /// </summary>
        private void MouseMoveHandler_Border_LCDxEdit(object sender, MouseEventArgs e)
        {

            if (!XY_MouseDown_Bool) return;
            positionMMH = e.GetPosition(Grid_PageLCD_Capture);
            double xx = positionMMH.X - pXMD;
            double yy = positionMMH.Y - pYMD;
            System.Console.WriteLine("xx{0} yy{1}", xx, yy);
            xx = (xx) > XYWj ? XYWj :   (xx);
            xx = (xx) < XYWb ? XYWb :   (xx);
            yy = (yy) > XYHj ? XYHj : (yy);
            yy = (yy) < XYHb ? XYHb :  (yy);
        
            System.Console.WriteLine("positionMMH X{0} Y{1}", positionMMH.X, positionMMH.Y);
            System.Console.WriteLine("xx{0} yy{1}", xx, yy);
            switch (XY_Visual_Tag)
            {
                case 0:
                    Border_PageLCD_Img.Margin = new Thickness(xx, yy, 0, 0);
                    break;
                case 1:
                    Border_PageLCD_Txt1.Margin = new Thickness(xx, yy, 0, 0);
                    break;
                case 2:
                    Border_PageLCD_Txt2.Margin = new Thickness(xx, yy, 0, 0);
                    break;
                case 3:
                    Border_PageLCD_Txt3.Margin = new Thickness(xx, yy, 0, 0);
                    break;
            }

        }
        private void MouseLeave_Border_LCDxEdit(object sender, MouseEventArgs e)
        {
        }
        /// <summary>
        /// Leaving the area also ends the drag, so the element stays where it was.
        /// </summary>
        private void MouseLeave_Border_LCDxEdit2(object sender, MouseEventArgs e)
        {
            Decline();
            var grid = sender as Grid;
            var tag = grid.Tag;
            System.Console.WriteLine("Edit2 Leave Tag", tag);
        }

        /// <summary>
        /// Stops the drag and puts back the z-index saved in movealt for the element picked by the
        /// tag.
        /// </summary>
        private void Decline()
        {
            XY_MouseDown_Bool = false;
            switch (XY_Visual_Tag)
            {
                case 0:
                    Panel.SetZIndex(Border_PageLCD_Img, zOrder);
                    break;
                case 1:
                    Panel.SetZIndex(Border_PageLCD_Txt1, zOrder);
                    break;
                case 2:
                    Panel.SetZIndex(Border_PageLCD_Txt2, zOrder);
                    break;
                case 3:
                    Panel.SetZIndex(Border_PageLCD_Txt3, zOrder);
                    break;
            }

        }

        /// <summary>
        /// The page index is always recorded; only the LCD page call is skipped by the one-shot
        /// flag.
        /// </summary>
        private void Checked_RadioButton_PageLCD_PlayerPage(object sender, RoutedEventArgs e)
        {
            intPlayerPage = Convert.ToInt32((sender as RadioButton).Tag);
            if (bool3BtnOff_LCDPageMenu)
            {
                bool3BtnOff_LCDPageMenu = false;
            }
            else
                classIIPage_LCD2.LCD_SetPlayerPage(intPlayerPage,false);
        }

        public void SETxVIEW_PageLCD_PlayerPage(int x)
        {
            (StackPanel_PageLCD_PlayerPage.Children[x] as RadioButton).IsChecked = true;
        }

        /// <summary>
        /// Shows a loading message and saves the chosen image bytes; on failure it hides the
        /// message and stops. Otherwise it stops the stream, sets the mode, opens the gif page when
        /// the extension is exactly ".gif", reloads the library and restarts playback in mode 0.
        /// </summary>
        private void Click_RadioButton_PageLCD_HardwareUpload(object sender, RoutedEventArgs e)
        {
            SetMessage_ST(6);
            bool okAdd=classII_File.SetImageByte();
            if (!okAdd)
            {
                SetMessage_SP();
                return;
            }

            classIIUSBport.Th81H01I2_sp();
            classIIPage_LCD2.SetLCD_ModeImg();    //轉 Image模式 根據附檔名

            int toLCDPage = 0; // 1 =Gif
            if (classII_File.LcdLib_Extension.Equals(".gif"))
            {
                toLCDPage = 1;
            }
            classII_File.GetImageByte();
            classIIPage_LCD2.SetLCD_LibUpload(-1);
            SETxVIEW_LCDHardwareLibrary(toLCDPage);
            LCDxHardware_ToEdit(0);



            SetMessage_SP();

        }

        /// <summary>
        /// The radio Tag becomes the current library page.
        /// </summary>
        private void Checked_RadioButton_PageLCD_HardwarePage(object sender, RoutedEventArgs e)
        {
            NowLibPage = Convert.ToInt32((sender as RadioButton).Tag);
            classIIPage_LCD2.LCD_SetHardwarePage(NowLibPage);
        }
        public void SETxVIEW_LCDHardwareLibrary(int x)
        {
            (StackPanel_PageLCD_HardwarePage.Children[x] as RadioButton).IsChecked = true;
        }

        /// <summary>
        /// The item's button toggles on enter and leave, but the path is read only on enter, so it
        /// keeps the last hovered item.
        /// </summary>
        private void LCDxHardware_FocusImg(object sender, bool onof)
        {
            LCDxHardware_FocusButton(sender, onof);
            if (onof)
                LCDxHardware_FocusPath(sender);
        }

        /// <summary>
        /// Finds the first RadioButton inside the item; one with Tag 0 stays as it is.
        /// </summary>
        private void LCDxHardware_FocusButton(object sender, bool onof)
        {
            var radioBtn = UtilsChildVisual(sender as RadioButton, "System.Windows.Controls.RadioButton");
            if (radioBtn is null)
            {
                return;
            }
            RadioButton rB = (RadioButton)radioBtn;
            //檢查是否為零 return
            if (Convert.ToInt32(rB.Tag)==0)
            {
                return;
            }

            rB.Visibility = onof ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// The first Image inside the item holds the file path in its Tag and the outer radio's Tag
        /// holds the class number; with no image all three fields reset.
        /// </summary>
        private void LCDxHardware_FocusPath(object sender)
        {
            var visibleImg = UtilsChildVisual(sender as RadioButton, "System.Windows.Controls.Image");
            if (visibleImg is null)
            {
                LCDxHardMouse_ClassNo = 0;
                LCDxHardMouse_Image = null;
                LCDxHardMouse_Path = "";
                return;
            }
            LCDxHardMouse_Image = (Image)visibleImg;
            LCDxHardMouse_Path = LCDxHardMouse_Image.Tag.ToString();
            LCDxHardMouse_ClassNo = Convert.ToInt32((sender as RadioButton).Tag);

        }
        public void MouseEnter_RadioButton_LEDxHardware(object sender, MouseEventArgs e)
        {
            LCDxHardware_FocusImg(sender, true);
        }
        public void MouseLeave_RadioButton_LEDxHardware(object sender, MouseEventArgs e)
        {
            LCDxHardware_FocusImg(sender, false);
        }

        /// <summary>
        /// Sets BjpToEdit before any check, even for an empty path. If the deleted file is the one
        /// shown in the editor, the editor resets and playback restarts; otherwise only the library
        /// list is refreshed. Only IOException is caught and logged.
        /// </summary>
        public void Click_RadioButton_LCDxHardware_Delete(object sender, RoutedEventArgs e)
        {
            System.Console.WriteLine("LCDxHardware_Delete ===== {0}", LCDxHardMouse_Path);

            BjpToEdit = true;
            if (LCDxHardMouse_Path.Equals(""))
                return;
            if (System.IO.File.Exists(LCDxHardMouse_Path))
            {
                // If file found, delete it
                try
                {
                    string focus_Path = classIIPage_LCD2.lCDImage_Img.image.Tag.ToString();
                    bool focusToDelete = focus_Path.Equals(LCDxHardMouse_Path);
                    System.Console.WriteLine("[Delete] {0} {1} {2}", focus_Path, LCDxHardMouse_Path, focusToDelete);

                    System.IO.File.Delete(LCDxHardMouse_Path);
                    classII_File.GetImageByte();
                    if (focusToDelete)
                    {
                        classIIPage_LCD2.LCD3BTN_BKn();
                        LCDxHardware_ToEdit(0);
                        SETxVIEW_LCDHardwareLibrary(lCDImage_Cus.exe);
                    }
                    else
                    {
                        classIIPage_LCD2.SetLCD_LibUpload(-1);
                    }
                }
                catch (System.IO.IOException ex)
                {
                    System.Console.WriteLine("Hardware_Del Ex: {0}", ex.Message);
                }
            }
            else
                System.Console.WriteLine("Hardware_Del F");

        }

        /// <summary>
        /// A click right after a delete is consumed here.
        /// </summary>
        public void Click_RadioButton_LCDxHardware_ToEdit(object sender, RoutedEventArgs e)//
        {
            if (BjpToEdit)
            { BjpToEdit = false; return; }
            // The clicked item, not the last one hovered, gives the image, path and class.
            LCDxHardware_FocusPath(sender);

            // The item index is the Tag of a Grid nested in the item's first Grid.
            var nowBtn = UtilsChildVisual(sender as RadioButton, "System.Windows.Controls.Grid");
            var areaIndex = UtilsChildVisual(nowBtn as Grid, "System.Windows.Controls.Grid");
            System.Console.WriteLine("LCDxHardware_ToEdit =====PAGE {0}, Index{1}", NowLibPage, (areaIndex as Grid).Tag);
            (sender as RadioButton).IsEnabled = false;

            // The item stays disabled while the image is sent to the editor and playback restarts,
            // then 100 ms later it is enabled again.
            classIIPage_LCD2.SetLCDImg(LCDxHardMouse_Image.Source, LCDxHardMouse_Path, LCDxHardMouse_ClassNo,1);
            LOCKLCDxHardware_ImgPath = LCDxHardMouse_Path;
            LCDxHardware_ToEdit(0);
            System.Threading.Thread.Sleep(100);
            (sender as RadioButton).IsEnabled = true;

            LCDxOldFocus(Convert.ToInt32((areaIndex as Grid).Tag),false);
            

        }

       /// <summary>
       /// Unless the one-shot LCD_HLD skip is set, starts the stream in the given mode with the
       /// path held in the preview image's Tag.
       /// </summary>
       public void LCDxHardware_ToEdit(int mode)
        {
            System.Console.WriteLine("LIFE LCDxHardware_ToEdit =====");
            if (LCD_HLD)
            {
                LCD_HLD = false;
                return;
            }
            classIIUSBport.ThH81I01_3st(mode, (Image_PageLCD_Img.Tag.ToString()),0,1);

        }

        /// <summary>
        /// With b true nothing happens. On a page change it unchecks the item remembered on the old
        /// page; if that index is past the grid's children it returns before recording anything.
        /// Then it stores the page and the index for the current page.
        /// </summary>
        public void LCDxOldFocus(int index,bool b=false)
        {
            System.Console.WriteLine("LCDxOldFocus nowLibPage {0}, oldLibPage {1}, LibImg {2}, LibGif {3}", NowLibPage, OldLibPage, LibFocInd_Img, LibFocInd_Gif);
            if (b)
                return;
            //切換分頁
            if (OldLibPage != NowLibPage)
            {
                //清空前一次Focus
                if (OldLibPage == 0)
                {
                    int childC = UniformGrid_PageLCD_HardwarePageImg.Children.Count;
                    if (!(LibFocInd_Img < childC))
                    {
                        return;
                    }
                    (UniformGrid_PageLCD_HardwarePageImg.Children[LibFocInd_Img] as RadioButton).IsChecked = false;
                }
                if (OldLibPage == 1)
                {
                    int childC = UniformGrid_PageLCD_HardwarePageGif.Children.Count;
                    if (!(LibFocInd_Gif < childC))
                    {
                        return;
                    }
                    (UniformGrid_PageLCD_HardwarePageGif.Children[LibFocInd_Gif] as RadioButton).IsChecked = false;
                }
            }

            //紀錄Focus index
            OldLibPage = NowLibPage;
            if (NowLibPage == 0)
                LibFocInd_Img = index;
            if (NowLibPage == 1)
                LibFocInd_Gif = index;
            System.Console.WriteLine("LCDxOldFocus nowLibPage {0}, oldLibPage {1}, LibImg {2}, LibGif {3}", NowLibPage, OldLibPage, LibFocInd_Img, LibFocInd_Gif);
        }
        /// <summary>
        /// Sends F00 with 0.
        /// </summary>
        private void Click_RadioButton_LCDxHardware_Reset(object sender, RoutedEventArgs e)
        {
            classIIUSBport.USB_81H_F00(0); //0待機模式
        }

        private void Click_RadioButton_LCDxHardware_Apply(object sender, RoutedEventArgs e)
        {
            LCDxHardware_Apply(0);
        }

        /// <summary>
        /// Reads path and exe from the editor image. When its file name equals APP_IMG, the note is
        /// saved with hardware mode 0, the library is refreshed and playback restarts at once.
        /// Otherwise hardware mode 1 is set and the stream is started with an empty path and 2; the
        /// loading message stays for LCDHook to clear.
        /// </summary>
        public void LCDxHardware_Apply(int mode)
        {
            System.Console.WriteLine("LCDxHardware_Apply ====={0}", mode);
            SetMessage_ST(2);

            ApplyPath = classIIPage_LCD2.lCDImage_Img.image.Tag.ToString(); //回傳變數
            ApplyExe = classIIPage_LCD2.lCDImage_Img.exe;
            if (classII_File.APP_IMG.Equals(System.IO.Path.GetFileName(ApplyPath)))
            {
                //App_img 
                classII_File.SetUserNote_Img(1, ApplyPath);
                classII_File.User_LCDHardMode = 0;
                if (mode == 0)
                {
                    classIIPage_LCD2.SetLCD_LibLF();
                }
                else
                {
                    SETxVIEW_LCDHardwareLibrary(1);
                    classIIPage_LCD2.SetLCD_LibUpload(-1);
                }
                LCDxHardware_ToEdit(mode);
              SetMessage_SP();
            }
            else
            {
                classII_File.User_LCDHardMode = 1;
                classIIUSBport.ThH81I01_3st(mode, "",2,1);

            }
        }

        public void SETzUSBLCD_stop()
        {
        }

        public void SETzUSBLCD()
        {
        }

        public void LCD_CPUID()
        {

        }


        /// <summary>
        /// Opens the library window without blocking this one.
        /// </summary>
        private void Click_RadioButton_LCDxCustomLibraryADD(object sender, RoutedEventArgs e)
        {
            WindowsII_02Library.WindowII02Library window = new WindowsII_02Library.WindowII02Library();
            window.Show();
        }

        /// <summary>
        /// Leaving the colour box applies its text to the colour slot given by the box's Tag.
        /// </summary>
        private void LostFocus_TextBox_COLORTEXT(object sender, RoutedEventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            var index = Convert.ToInt32(textBox.Tag);
            var getText = textBox.Text;
            classIIPage_LCD2.LCD_SetCustomTextColor(index, getText);
            System.Console.WriteLine("TextBox_LostFocus_COLORTEXT Tag {0} text {1}", index, getText);
        }

        private void KeyDown_TextBox_COLORTEXT(object sender, KeyEventArgs e)
        {  
            TextBox textBox = (TextBox)sender;
            var index = Convert.ToInt32(textBox.Tag);
            var getText = textBox.Text;

            // Only Return applies the text; other keys just edit it.
            if (e.Key == Key.Return)
            {
                System.Console.WriteLine("TextBox_KeyDown_COLORTEXT Tag {0} text {1}", index, getText);
                classIIPage_LCD2.LCD_SetCustomTextColor(index, getText);
            }
        }

        /// <summary>
        /// An empty text selects the preset given by the Tag; the radio is kept as the current
        /// colour button.
        /// </summary>
        private void Checked_RadioButton_COLORTEXT(object sender, RoutedEventArgs e)
        {
            int mode =Convert.ToInt32((sender as RadioButton).Tag);
            classIIPage_LCD2.LCD_SetCustomTextColor(mode, "");
            radioButton_LCDTextColorNow = (sender as RadioButton);
        }

        /// <summary>
        /// The radio Tag becomes the focused info item and is shown at once.
        /// </summary>
        public void Checked_RadioButton_PageLCD_CustomInformation(object sender, RoutedEventArgs e)
        {
            classIIPage_LCD2.SystemInfoFocus = Convert.ToInt32((sender as RadioButton).Tag);
            classIIPage_LCD2.LCD_SetCustomInformation(classIIPage_LCD2.SystemInfoFocus);
        }
 
        /// <summary>
        /// The focused info item becomes the locked one before it is saved.
        /// </summary>
        private void Click_RadioButton_LCDxCustom_Apply(object sender, RoutedEventArgs e)
        {
            classIIPage_LCD2.SystemInfoLock = classIIPage_LCD2.SystemInfoFocus;
            LCDxCustom_Apply();
        }
       /// <summary>
       /// Copies the focused colour to the user colour and saves the focused device and sensor
       /// choice to the user note.
       /// </summary>
       public void LCDxCustom_Apply()
        {
            string LCDTxtColor = classII_File.Focus_LCDTxtColor;

            classII_File.User_LCDTxtColor = LCDTxtColor;

            int Device = classII_File.Focus_DeviceTotal;
            string DeviceName = classII_File.Focus_DeviceName;
            int SensorClass = classII_File.Focus_SensorClass;
            string SensorName = classII_File.Focus_SensorName;

            classII_File.SetUserNote_Info(Device, DeviceName, SensorClass, SensorName);
        }


        /// <summary>
        /// Saves the page to leave and the LCD target, shows the prompt and stops the stream;
        /// always returns false.
        /// </summary>
        public bool LCD_SetMessage(int ExPage,int GoLCD  ) //開啟提示訊息
        {
            ExitPage = ExPage;
            GoLCDPage = GoLCD;
            GridWinBtn.Visibility = Visibility.Visible;
            classIIUSBport.Th81H01I2_sp();
            System.Console.WriteLine("Massage3 {0} {1}", ExitPage, GoLCDPage);
            return false;
        }
        /// <summary>
        /// Tag 0 and 1 answer the prompt, 2 cancels. For 0 and 1, ExitPage 2 with target 1, or
        /// another page with target 0, goes to the BK pair (BKy or BKn); ExitPage 2 with target 0,
        /// or another page with target 1, goes to the SY pair.
        /// </summary>
        private void Click_Button_WinBtn(object sender, RoutedEventArgs e)
        {
            int Index = Convert.ToInt32((sender as Button).Tag);
            if (Index == 0)
            {
                if (ExitPage == 2 & GoLCDPage == 1)
                {
                    classIIPage_LCD2.LCD3BTN_BKy();
                }
                if (ExitPage != 2 & GoLCDPage == 0)
                {
                    intPlayerPage =1;
                    classIIPage_LCD2.LCD3BTN_BKy();
                }

                if (ExitPage == 2 & GoLCDPage == 0)
                {
                    classIIPage_LCD2.LCD3BTN_SYy();
                }
                if (ExitPage != 2 & GoLCDPage == 1)
                {
                    classIIPage_LCD2.LCD3BTN_SYy();
                }
            }

            if (Index == 1)
            {
                if (ExitPage == 2 & GoLCDPage == 1)
                {
                    classIIPage_LCD2.LCD3BTN_BKn();
                }
                if (ExitPage != 2 & GoLCDPage == 0)
                {
                    classIIPage_LCD2.LCD3BTN_BKn();
                }

                if (ExitPage == 2 & GoLCDPage == 0)
                {
                    classIIPage_LCD2.LCD3BTN_SYn();
                }
                if (ExitPage != 2 & GoLCDPage == 1)
                {
                    classIIPage_LCD2.LCD3BTN_SYn();
                }
            }

            GridWinBtn.Visibility = Visibility.Collapsed;

            // Cancel restarts playback and reselects the page without raising its handler.
            // Example: ExitPage 2, target 1: playback mode 0, player page 0.
            if (Index == 2)
            {
                //cancel
                if (ExitPage == 2)
                {
                    if (GoLCDPage == 1)
                    {
                        LCDxHardware_ToEdit(0);
                    }
                    if (GoLCDPage == 0)
                    {
                        LCDxHardware_ToEdit(1);
                    }

                    bool3BtnOff_LCDPageMenu = true;
                    SETxVIEW_PageLCD_PlayerPage(GoLCDPage==1?0:1);
                }
                else
                {
                    if (GoLCDPage == 1)
                    {
                        LCDxHardware_ToEdit(1);
                    }
                    if (GoLCDPage == 0)
                    {
                        LCDxHardware_ToEdit(0);
                    }
                    bool3BtnOff_PageMenu = true;
                    SETxVIEW_PageMenu(2);
                }


            }
            else
            {
                if (ExitPage == 2)
                {
                    // The last argument is false only for Tag 0 with target 1.
                    if (Index == 0 && GoLCDPage == 1)
                    {
                        classIIPage_LCD2.LCD_SetPlayerPage(GoLCDPage,false);
                    }
                    else
                        classIIPage_LCD2.LCD_SetPlayerPage(GoLCDPage, true);
                }
                else
                {
                    // Playback restarts in mode 1 except for Tag 0 with target 0; then the home
                    // menu moves to ExitPage.
                    if (Index == 0 && GoLCDPage==0)
                    {
                    }
                    else
                    {
                        LCDxHardware_ToEdit(1);
                    }
                    
                    classIIPage_HOME.PageMenu_Home(ExitPage);
                }
            }
        }

        /// <summary>
        /// Returns early when a reset is already running, or when info focus is 0, the image name
        /// matches the built-in one and the colour is FFFFFF. Otherwise the button stays disabled
        /// and Default_C stays 1 until LCDHook runs with JpNo 1.
        /// </summary>
        private void Click_Button_PageLCD_Default(object sender, RoutedEventArgs e)
        {
            new Class.Class_Log().v(string.Format("Default Start -----"));
            new Class.Class_Log().v(string.Format("Sys.Focus {0}", classIIPage_LCD2.SystemInfoFocus));
            new Class.Class_Log().v(string.Format("Img.name {0}", lCDImage_Img.name));
            new Class.Class_Log().v(string.Format("Focus.Color {0}", classII_File.Focus_LCDTxtColor));
            if (Default_C==1)
            {
                return;
            }
            

            if (classIIPage_LCD2.SystemInfoFocus == 0&  lCDImage_Img.name.Equals("CGif.co") & classII_File.Focus_LCDTxtColor.Equals("FFFFFF"))
            {
                return;
            }

            Default_C = 1;
            ReturnToDefault.IsEnabled = false;
            //目前LCD 顯示
            classIIPage_LCD2.SetLCDImg("", 0, 0);
            classIIPage_LCD2.SetLCD_LibUpload( -1);
            classII_File.SetUserNote_Img(1, lCDImage_Img.image.Tag.ToString());


            // Resets info selection and text colour, then shows the gif library page before the
            // stream starts.
            LCDxCustom_Default();
            ColorToDefault();
            SETxVIEW_LCDHardwareLibrary(1);
            System.Threading.Thread.Sleep(100);

            //回復Ｆ 至APP.img
            classIIUSBport.ThH81I01_3st(0, "", 1, 1);

        }

        /// <summary>
        /// Checks the first info radio, scrolls to the top and saves that choice like the Apply
        /// button.
        /// </summary>
        private void LCDxCustom_Default()
        {
            var noneButton = UniformGrid_System_Information.Children[0] as RadioButton;
            noneButton.IsChecked = true;
            ScrollViewer_System_Information.ScrollToVerticalOffset(0);
            classIIPage_LCD2.SystemInfoLock = classIIPage_LCD2.SystemInfoFocus;
            LCDxCustom_Apply();
        }

        /// <summary>
        /// Sets the preview, focused and user colour to FFFFFF.
        /// </summary>
        private void ColorToDefault()
        {
            classIIPage_LCD2.LCD_SetCustomTextColor(20, "FFFFFF");
            classII_File.Focus_LCDTxtColor = "FFFFFF";
            classII_File.User_LCDTxtColor="FFFFFF";
        }
        /// <summary>
        /// Port callback. JpNo -1 restarts playback on the dispatcher in mode 0 and then in the
        /// mode given by play, and hides the message. 1 resets the device to the app image and
        /// reenables the Default button. 2 uploads the file saved by LCDxHardware_Apply at Add and
        /// hides the message if that fails.
        /// </summary>
        public void LCDHook(int JpNo, int Add,int play=1)
        {

            System.Console.WriteLine("JpNo {0} ", JpNo);
            if (JpNo == -1 )
            {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(delegate
                {
                    LCDxHardware_ToEdit(0);
                    if (play==1)
                    LCDxHardware_ToEdit(1);
                    else
                        LCDxHardware_ToEdit(0);
                    SetMessage_SP();
                }));
             
            }

            // The 500 ms pauses separate the F00 mode command, the stream reset and the new
            // stream.
            if(JpNo==1)
            {
                System.Threading.Thread.Sleep(500);
                classIIUSBport.USB_81H_F00(0);
                classII_File.User_LCDHardMode = 0;
                //目前LCD 顯示
                classIIUSBport.ThH81I01_3zero();
                System.Threading.Thread.Sleep(500);
                classIIUSBport.ThH81I01_3st(play, classII_File.APP_PATHxSYS + classII_File.APP_IMG, 0, 1);

                ReturnToDefault.IsEnabled = true;
                Default_C = 0;
            }
            else if (JpNo == 2)
            {
              if(!classIIUSBport.ThH81I03_4st(Add, ApplyPath, ApplyExe))
              {
                SetMessage_SP(); 
              }

            }
        }

     
        private void Click_Button_Stop(object sender, RoutedEventArgs e)
        {
           classIIUSBport.Th81H01I2_sp();
        }

        /// <summary>
        /// Starts playback in mode 1.
        /// </summary>
        private void Click_Button_F(object sender, RoutedEventArgs e)
        {
            LCDxHardware_ToEdit(1);
        }

        /// <summary>
        /// The first check after JB_PageTem goes false only sets it true; later checks store the
        /// Tag as the temperature setting.
        /// </summary>
        private void RadioButton_Checked_PageSET_Tem(object sender, RoutedEventArgs e)
        {
            if (!JB_PageTem)
            {
                JB_PageTem = true;
                return;
            }
            classII_File.User_Temperature = Convert.ToInt32((sender as RadioButton).Tag);
            

        }

        /// <summary>
        /// jb false makes the next check a silent one; jb true leaves the flag as it is.
        /// </summary>
        public void SETxVIEW_PageTem(int x,bool jb=true)
        {
            if (!jb)
                JB_PageTem = jb;
            (StackPanel_PageSET_Tem.Children[x] as RadioButton).IsChecked = true;
        }
        /// <summary>
        /// Tag 0 opens the firmware download page, 1 the app download page, any other tag the site
        /// root, in the default handler.
        /// </summary>
        private void Button_Click_Download(object sender, RoutedEventArgs e)
        {
           int index= Convert.ToInt32((sender as Button).Tag);
            string web = "https://www.vendor.example";

            if (index==0)
            {
                web = "https://www.vendor.example/LCD_Download_FW.html";
            }
            if (index == 1)
            {
                web = "https://www.vendor.example/LCD_Download_APP.html";
            }

            Process.Start(web);
        
        }
    }
}
