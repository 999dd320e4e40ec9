/*
 * Runs the main WPF window: on load it creates the helper objects, selects the first page and
 * scans for HID devices whose product id matches FindPID. A hook on the window message procedure
 * rescans whenever a device-change message arrives, and each scan rebuilds the list of matching
 * ports by comparing HID capability values with the supported-port descriptors. Lighting state
 * lives in the five Light_* bytes: a 0x50 feature request fills them from the device, and 0x40
 * packets send them back whenever menus, sliders or direction buttons change them. Most
 * radio-button handlers pass their Tag to the page helper classes, which call back into the
 * SETxVIEW_* methods here. The window also runs a "Loading" text animation and an LCD edit area,
 * where an image frame and three text blocks are dragged and resized; cancel restores values saved
 * when editing began.
 */
using TortaVik.Class;
using TortaVik.Product;
using TortaVik.USB;
using TortaVik.Windows_02Img;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Media3D;
using System.Windows.Shapes;
using ColorPoint = TortaVik.Product.ClassPROSupport.ColorPoint;
using Point = System.Windows.Point;
namespace TortaVik.Windows_01Home
{
    public partial class Window01Home : Window
    {
        //Class define
        public Class_Log class_Log;
        Class_File class_File;
        ClassPAGE_HOME classPAGE_HOME;
        Class_NotifyIcon class_NotifyIcon;
        USB.ClassUSBListener classUSBListener;
        /// <summary>
        /// The standard Windows device-change message id, which USBListenter compares against every
        /// message it receives.
        /// </summary>
        public const int WM_DEVICECHANGE = 0x219;
        ClassUSBOnline classUSBOnline;
        ClassPROSupport classProSupport;
        public ClassUSBPort classUSBport;
        /// <summary>
        /// Thread created in Message_ThreadStart; its only job is to post the loading animation to
        /// this window's dispatcher.
        /// </summary>
        Thread threadMessage;
        public Class_Hwmonitor class_Hwmonitor;
        ClassPAGE_LED classPAGE_LED;
        ClassPAGE_LCD classPAGE_LCD;
        //Window
        public Window02Img window02Img;
        /// <summary>
        /// Used with a null class name to test whether a top-level window titled "Window02Img"
        /// exists; it returns IntPtr.Zero when there is none.
        /// </summary>
        [DllImport("USER32.DLL", CharSet = CharSet.Unicode)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        /// <summary>
        /// Copied from Title in Window_Loaded.
        /// </summary>
        public string WinTitle = "";
        //Event
        int USBonlineno = 0;
        /// <summary>
        /// Product id passed to both the device filter in GetUSBportMenu and the descriptor lookup
        /// in BuildUSBportLink.
        /// </summary>
        string FindPID= "B522";

        /// <summary>
        /// Replaced by the scan result on every GetUSBportMenu call, so it always reflects the
        /// latest scan.
        /// </summary>
        public List<ClassUSBOnline.USBHID_port> List_USBHID_port = new List<ClassUSBOnline.USBHID_port>();
        private List<string[]> USBportData= new List<string[]>();
        
        //LED DATA
        public byte Light_NF = 0x00;
        /// <summary>
        /// Together with Light_NF, these bytes mirror positions 2 to 6 of the 0x50 reply and go
        /// back at the same positions in a 0x40 packet. When Light_NF is 0, the MB branches in
        /// SETxVIEW_ProMessage and LEDLoad are chosen.
        /// </summary>
        public byte Light_EF = 0x00;
        public byte Light_BR = 0x00;
        public byte Light_SP = 0x00;
        public byte Light_DI = 0x00;



        /// <summary>
        /// True only while SetMessage_ST(1) shows its static message; it lets a click on
        /// FrameMessage close that message.
        /// </summary>
        private bool bool_FrameMessage = false;
        /// <summary>
        /// Set when the message thread starts and cleared when the animation loop sees the shutdown
        /// event.
        /// </summary>
        private bool threadMessage_thread_OnBool = false;
        /// <summary>
        /// Shutdown starts unsignalled and pause starts signalled, so a new animation loop runs
        /// until shutdown is set; Message_ThreadStart replaces both on every start.
        /// </summary>
        private ManualResetEvent Message_ShutDownEvent = new ManualResetEvent(false);
        private ManualResetEvent Message_PauseEvent = new ManualResetEvent(true);

        //CLASS LIB
        public int PageMenu_nowpage = 0;
        public int HwmMenu_nowpage = 4;

        /// <summary>
        /// These flags decide whether slider changes are sent to the device. Set_Slider_* assigns
        /// the value before the flag, so the ValueChanged raised by that assignment still sees the
        /// previous flag.
        /// </summary>
        public bool Slider_BrightnessBool = false;
        public bool Slider_SpeedBool = false;

        //FILE
        public Class_File.LCDUser lCDUser = new Class_File.LCDUser();
        //USER SETTING
        public int LCDxPlayerMod = 0;
        public List<List<Class_File.ImageBitmap>> ListImageBitmaps = new List<List<Class_File.ImageBitmap>> { };
        public List<string> ListImageExtension = new List<string> { }; //副檔名
        public List<string> ListImagePath = new List<string> { }; //路徑-Base64
        /// <summary>
        /// Only the value 1 is tested here; it makes cancel and apply show the text layer again.
        /// </summary>
        public int LCD_mode = 0; // custom0 custom1(gif) no custom
        public string LCD_imgEditPath = "";
        public int EdxImg = 0;
        /// <summary>
        /// Filled while the pointer is over a thumbnail (LEDxHardware_Delete with show true) and
        /// read by the edit and delete click handlers. 0 and 1 choose the image list or the gif
        /// list after a delete.
        /// </summary>
        int LEDxHardware_ClassNo = 0;
        string LEDxHardware_ImgPath = "";
        System.Windows.Controls.Image LEDxHardware_Image = null;
        //RGB Color
        public int ColorR = 255, ColorG = 255, ColorB = 255;
        public string ColorFF = "FFFFFF";
        public int ColorBlock = 0;
        /// <summary>
        /// Last text-colour radio button checked, set after SETxTextColor runs.
        /// </summary>
        public RadioButton radioButton_LCDTextColorNow = null;
        public System.Drawing.Color LCDcolorText = new System.Drawing.Color();
        public int GridzOrder = 0;
        public int GridzOrderxRound = 0;

        //EditImg
        public double EditImg_Top = 0;
        /// <summary>
        /// Snapshot taken when image editing starts; Cancel with Tag 0 puts the margin and size
        /// slider back to these values.
        /// </summary>
        public double EditImg_Left = 0;
        public double EditImg_Size = 0;
        /// <summary>
        /// Values of the three text-size sliders, saved when text editing starts and restored by
        /// Cancel with Tag 1.
        /// </summary>
        public double[] EditTxt_Size = new double[3];
        /// <summary>
        /// True from mouse-down on an editable border until Decline; MouseMoveHandler does nothing
        /// while it is false.
        /// </summary>
        private bool XY_MouseDown_Bool = false;
        /// <summary>
        /// 0 selects the image frame BorderLCDxEdit, and 1 to 3 select the text borders; both the
        /// move and z-order code switch on it.
        /// </summary>
        private int XY_Visual_Tag = 0;
        /// <summary>
        /// Pointer offset inside the dragged element at the moment of the press; subtracted from
        /// the pointer position during the move.
        /// </summary>
        double pXMD = -1, pYMD = -1;
        /// <summary>
        /// Clamp limits for the dragged margin: XYWj and XYHj are the positive bounds, and XYWb and
        /// XYHb are their negatives.
        /// </summary>
        double XYWj = 0, XYHj = 0, XYWb = 0, XYHb = 0;
        /// <summary>
        /// Z-index the dragged element had before it was raised to 10; Decline restores it.
        /// </summary>
        private int zOrder = 0;
        // Constructor
        public Window01Home()
        {
            InitializeComponent();
            // Closed is wired here so the monitor stop and child-window close in WinClosed run
            // however the window closes.
            this.Closed += WinClosed;
        }
        /***************************************************************************
         *Method Name：Window_Loaded
         *Explanation：視窗-Loaded(預設1920/1200)
        ****************************************************************************/
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Registers the window under the key WindowHome in the application-wide property bag
            // before any helper object is constructed.
            Application.Current.Properties["WindowHome"] = this;
            class_Log = new Class_Log(); //紀錄專案LOG

            WinTitle = this.Title;
            class_NotifyIcon = new Class_NotifyIcon();
            // The listener receives this window; device-change messages later reach it through
            // USBListenter.
            classUSBListener = new ClassUSBListener(this);
            classUSBOnline = new ClassUSBOnline();
            classUSBport = new ClassUSBPort();
            classProSupport = new ClassPROSupport();
            class_File = new Class_File();

            // The page helpers must exist before SETxVIEW_PageMenu, because checking a menu button
            // raises its Checked handler, which calls classPAGE_HOME.
            classPAGE_LCD = new ClassPAGE_LCD();
            classPAGE_LED = new ClassPAGE_LED();
            classPAGE_HOME = new ClassPAGE_HOME();
            class_Hwmonitor = new Class_Hwmonitor();

            class_File.LCDUSER_DialogOpenFile();
            // Checks the menu button at child index 2, and its Checked event opens that page.
            SETxVIEW_PageMenu(2);
            // Initial device count; USBListenter_CB compares later scans against this baseline.
            USBonlineno = GetUSBportMenu();
            SetVersion();
        }

        /***************************************************************************
         *Method Name：OnSourceInitialized
         *Explanation：USB監聽
        ****************************************************************************/
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            // The handle exists by the time the source is initialized, so the hook can be attached
            // here and sees every message the window gets.
            HwndSource source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            source.AddHook(USBListenter);
        }

        /***************************************************************************
         *Method Name：WinClosed
         *Explanation：視窗-Closed
        ****************************************************************************/
        private void WinClosed(object sender, EventArgs e)
        {
            class_Hwmonitor.Stop();
            //關閉Window02Img (only while still open: Close on a closed window throws)
            if (window02Img != null && FindWindow(null, "Window02Img") != IntPtr.Zero)
                window02Img.Close();
        }

        /***************************************************************************
         *Method Name：USBListenter
         *Explanation：USB監聽 Listen WM_DEVICECHANGE
        ****************************************************************************/
        private IntPtr USBListenter(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam, ref bool handled)
        {
            // Any device-change message starts the listener, whatever its wparam. Returning zero
            // without setting handled lets the message continue to normal processing.
            if (msg == WM_DEVICECHANGE)
                classUSBListener.StartListen();
            return IntPtr.Zero;
        }

        /***************************************************************************
         *Method Name：USBListenter_CB
         *Explanation：USB監聽 Callback
        ****************************************************************************/
        public void USBListenter_CB(string Pid, string Path, string GUID, int USBDevicePlugType)
        {
            string status = (USBDevicePlugType == 0) ? "Removed" : "Added";
            // Waits half a second so the device list has time to settle before the first scan.
            Thread.Sleep(500);
            int GetUSBportMenu_no = GetUSBportMenu();
            // If an Added event does not raise the count above the baseline, or a Removed event
            // does not lower it, the scan is repeated once after another 500 ms. For example, with
            // a baseline of 1, an Added event whose first scan still finds 1 device leads to a
            // second scan, and that result becomes the baseline. Each scan also rebuilds the port
            // links.
            if (USBDevicePlugType == 1 & GetUSBportMenu_no <= USBonlineno) //Added 
            {
                System.Threading.Thread.Sleep(500);
                USBonlineno = GetUSBportMenu();
            }
            else if (USBDevicePlugType == 0 & GetUSBportMenu_no >= USBonlineno) //Removed
            {
                System.Threading.Thread.Sleep(500);
                USBonlineno = GetUSBportMenu();
            }
            else
            {
                // The first scan already shows the change, so its count is kept.
                USBonlineno = GetUSBportMenu_no;
            }
        }
        

        /***************************************************************************
         *Method Name：GetUSBportMenu
         *Explanation：找到USB Report-ID
         *Variable   ：String FindPID
         *                  Product PID
         *             New List<USBHID_port> List_USBHID_port
         *                  Save result in ClassUSBOnline
         *Parameter  ：none
         *Return     ：int
        ****************************************************************************/
        private int GetUSBportMenu()
        {
            // Refreshes the list of present devices, then narrows it to FindPID. cID_bc is the
            // resulting count; it is passed to the port matching and returned.
            classUSBOnline.GetUSB_list(); //get online usb list
            classUSBOnline.GetUSB_find(FindPID);
            List_USBHID_port = classUSBOnline.USBHID_bc;
            BuildUSBportLink(classUSBOnline.cID_bc);
            return classUSBOnline.cID_bc;
        }
        /***************************************************************************
         *Method Name：BuildUSBportLink
         *Explanation：建立APP相關的LED位置
         *Variable   ：ClassUSBPort classUSBport
         *                  Save main result in ClassUSBPort
         *             ClassPROSupport classProSupport
         *                  Save result in ClassUSBPort
         *Parameter  ：ProCounter
         *Return     ：void
        ****************************************************************************/
        private void BuildUSBportLink(int ProCounter)
        {
            // Cleared before any matching, so paths from an earlier scan never survive a rescan.
            classUSBport.bool_USBPort = false;
            classUSBport.proPortPaths = new List<ClassUSBPort.ProPortPath>();
            // With no device counted, only the status panel updates, and it shows mode 3 because
            // the path list is empty.
            if (ProCounter == 0)
            {
                //PID have't LED
                SETxVIEW_ProMessage();
            }
            else
            {
                // Loads the supported-port descriptors for this product id into
                // classProSupport.USBportData.
                classProSupport.Support(FindPID);
                foreach (ClassPROSupport.usbport support in classProSupport.USBportData)
                {
                    foreach (ClassUSBOnline.USBHID_port port in classUSBOnline.USBHID_bc)
                    {
                        // A port matches a descriptor only when all five capability values are
                        // equal. The loops compare every descriptor with every port, so one port
                        // that fits several descriptors is added once per descriptor, each time
                        // with that descriptor's ID.
                        if (support.InputBufferSize == port._InputBufferSize
                            & support.OutputBufferSize == port._OutputBufferSize
                            & support.FeaturBeufferSize == port._FeaturBeufferSize
                            & support.UsagePagex16 == port.UsagePagex16
                            & support.Usagex16 == port.Usagex16
                            )
                        {
                            classUSBport.proPortPaths.Add(new ClassUSBPort.ProPortPath(support.ID, port.DevicePath));
                        }
                    }
                }
                // A matched port hides any message currently on screen.
                bool found = classUSBport.proPortPaths.Count > 0;
                classUSBport.bool_USBPort = found;
                if (found) SetMessage_SP();
                //0x50
                USBPort50H();
            }
        }

        //USBPort
        /***************************************************************************
         *Method Name：USBPort50H
         *Explanation：找到USB Report-ID
         *Variable   ：reply
         *                  get LED Info
         *Parameter  ：none
         *Return     ：true false
        ****************************************************************************/
        public bool USBPort50H()
        {
            // When the port cannot be opened, the Light_* bytes and the status panel stay as they
            // were.
            if (!classUSBport.CreateF_II(0))
                return false;
            // Sends the fixed 9-byte 0x50 request and closes the port before the reply is read.
            // The reply must hold at least seven bytes, or the indexing below throws.
            byte[] reply = classUSBport.GetFeature(new byte[9] { 0x00, 0x50, 0x00, 0xFF, 0x00, 0x00, 0x00, 0x00, 0xB0 });
            classUSBport.CloseCreateF();
            // Reply bytes 2 to 6 map in order to NF, EF, BR, SP and DI, the same order used by the
            // 0x40 packet.
            Light_NF = reply[2];
            Light_EF = reply[3];
            Light_BR = reply[4];
            Light_SP = reply[5];
            Light_DI = reply[6];
            SETxVIEW_ProMessage();
            return true;
        }
        public bool USBPort50H(byte EF)
        {
            return true;

        }
        public void USBPort40H_()
        {
        }
        /***************************************************************************
         *Method Name：USBPort40H_MB
         *Explanation：MB模式下，燈光設定無作用無影響
         *Variable   ：none
         *Parameter  ：none
         *Return     ：true false
        ****************************************************************************/
        public bool USBPort40H_MB()
        {
            // Forces Light_NF to 0 and sends the other four stored bytes unchanged.
            if (!classUSBport.CreateF_II(0))
                return false;
            Light_NF = 0x00;
            // Layout: byte 0 is 0x00, byte 1 is the command 0x40, bytes 2 to 6 are the light
            // fields, byte 7 is zero and byte 8 is the check byte.
            byte[] packet = new byte[9] { 0x00, 0x40, Light_NF/*MB*/, Light_EF, Light_BR, Light_SP, Light_DI,
                0x00, 0x00 //ch sum
            };
            // SCE is computed over the packet while byte 8 is still zero, and its result is stored
            // there.
            packet[8] = classUSBport.SCE(packet);
            classUSBport.SetFeature(packet);
            classUSBport.CloseCreateF();
            SETxVIEW_ProMessage();
            return true;
        }
        /// <summary>
        /// Same packet as USBPort40H_MB but with Light_NF set to 1; the sliders, the direction
        /// buttons and the colour menu send changes through this method.
        /// </summary>
        public bool USBPort40H_Light()
        {
            if (!classUSBport.CreateF_II(0))
                return false;
            Light_NF = 0x01;
            byte[] packet = new byte[9] { 0x00, 0x40, Light_NF/*Light*/, Light_EF, Light_BR, Light_SP, Light_DI,
                0x00, 0x00 //ch sum
            };
            packet[8] = classUSBport.SCE(packet);
            classUSBport.SetFeature(packet);
            classUSBport.CloseCreateF();
            SETxVIEW_ProMessage();
            return true;
        }
        /***************************************************************************
         *Method Name：SetMessage
         *Explanation：Set Frame Message
        ****************************************************************************/
        private void Button_Click_WindowsSize(object sender, System.Windows.RoutedEventArgs e) {
            int Tag = System.Convert.ToInt32(((System.Windows.Controls.Button)sender).Tag);
            classPAGE_HOME.WindowsSize(Tag);
        }
        /// <summary>
        /// Mode 0 starts the animated "Loading" text, and mode 1 shows a static message that a
        /// click can dismiss. Any other mode only makes the frame visible.
        /// </summary>
        public void SetMessage_ST(int mode)
        {       
            FrameMessage.Visibility = Visibility.Visible; //Windows
            if (mode == 0)
            {
                Message_ThreadStart(new Action(AsyncSetMessage_ST1));
            }
            if (mode == 1)
            {
                bool_FrameMessage = true;
                BorderMessage01.Visibility = Visibility.Visible;
                TextBlockMessage01.Visibility = Visibility.Visible;
                TextBlockMessage01.Text = "Product not detected";
            }
        }
        private void FrameMessage_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only the static message of mode 1 closes on a click; the animated message has to be
            // stopped with SetMessage_SP.
            if (bool_FrameMessage)
            {
                SetMessage_SP();
            }
        }
        private void Message_ThreadStart(Action action)
        {
            // New events on every start: shutdown unsignalled and pause signalled, so the new loop
            // runs.
            Message_ShutDownEvent = new ManualResetEvent(false);
            Message_PauseEvent = new ManualResetEvent(true);

            threadMessage = new Thread(() =>
            {
                // The action is posted to the window's own Dispatcher, not to the new thread's.
                // The loading animation therefore runs on the UI thread, which it needs because it
                // writes to UI controls. The new thread's own dispatcher loop then shuts down at
                // once, so the thread ends.
                this.Dispatcher.BeginInvoke(action);
                System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvokeShutdown(System.Windows.Threading.DispatcherPriority.Normal);
                System.Windows.Threading.Dispatcher.Run();
            });
            // A thread that runs a WPF dispatcher loop must be single-threaded apartment.
            threadMessage.SetApartmentState(ApartmentState.STA);
            // A background thread does not keep the process alive after the window closes.
            threadMessage.IsBackground = true;
            threadMessage.Start();
            threadMessage_thread_OnBool = true;
        }
        /// <summary>
        /// Runs on the UI thread. Each pass waits on the pause event, polls shutdown without
        /// blocking, then shows three frames 500 ms apart. Shutdown is therefore noticed only at
        /// the start of a pass, up to about 1.5 s after SetMessage_SP.
        /// </summary>
        private async void AsyncSetMessage_ST1()
        {
            this.BorderMessage01.Visibility = Visibility.Visible;
            this.TextBlockMessage01.Visibility = Visibility.Visible;
            int time = 500;
            while (true)
            {
                // Blocks for as long as the pause event is reset; a signalled event lets the pass
                // continue at once.
                Message_PauseEvent.WaitOne(Timeout.Infinite);

                // A zero timeout only tests the event, so the loop ends at the first pass that
                // finds shutdown set.
                if (Message_ShutDownEvent.WaitOne(0))
                {
                    threadMessage_thread_OnBool = false;
                    Console.WriteLine("AsyncSetMessage_ST1 Stop");
                    break;
                }
                TextBlockMessage01.Text = "Loading.";
                await Task.Delay(time);
                TextBlockMessage01.Text = "Loading..";
                await Task.Delay(time);
                TextBlockMessage01.Text = "Loading...";
                await Task.Delay(time);

            }
        }

        public void SetMessage_SP()
        {
            // Reset followed by Set leaves the pause event signalled, so a loop waiting on it
            // moves on to the shutdown check. Setting shutdown then makes that check end the loop.
            Message_PauseEvent.Reset();
            Message_PauseEvent.Set();
            Message_ShutDownEvent.Set();
            // The panel and its text are hidden at once, while the animation loop stops later, at
            // its next check.
            FrameMessage.Visibility = Visibility.Hidden; //Windows
            BorderMessage01.Visibility = Visibility.Hidden;
            TextBlockMessage01.Visibility = Visibility.Hidden;
            bool_FrameMessage = false;
        }
        private void RadioButton_Checked_Home_PageMenu(object sender, RoutedEventArgs e)
        {
            classPAGE_HOME.MenuPage_V(System.Convert.ToInt32(((System.Windows.Controls.RadioButton)sender).Tag));
        }
        /// <summary>
        /// index is the child position in the menu panel; a child that is not a RadioButton, or an
        /// index out of range, throws.
        /// </summary>
        public void SETxVIEW_PageMenu(int index)
        {
            ((System.Windows.Controls.RadioButton)StackPanel_Home_PageMenu_Main.Children[index]).IsChecked = new Nullable<bool>(true);
        }

        /***************************************************************************
         *Method Name：InitHome_HwmMenu
         *Explanation：
        ****************************************************************************/
        public void InitHome_HwmMenu()
        {
            // When the monitor library is already loaded, auto refresh restarts and the checked
            // entry is run again. Otherwise the loading message is shown while Init runs: success
            // loads the data, and failure shows the loading borders over the monitor views.
            if (class_Hwmonitor.Bool_HwmDll)
            {
                class_Hwmonitor.HwmAC_ThreadStart_Loop();//Enable Auto Refresh Hwm
                // Leaving HOME stopped the menu and fan loops; the checked entry raises no Checked again.
                foreach (RadioButton rb in StackPanel_Home_HwmMenu_Main.Children)
                    if (rb.IsChecked == true) classPAGE_HOME.HwmMenu_V(System.Convert.ToInt32(rb.Tag));
            }
            else
            {
                SetMessage_ST(0);
                if (class_Hwmonitor.Init())
                {
                    class_Hwmonitor.Init_LoadData();
                }
                else
                {
                    SETxVIEW_HwmMenu_F();
                }
                // Called on the UI thread straight after Init finishes, whichever way it ended.
                SetMessage_SP();
            }
        }
        private void RadioButton_Checked_Home_HwmMenu(object sender, RoutedEventArgs e)
        {
            int Tag = System.Convert.ToInt32(((System.Windows.Controls.RadioButton)sender).Tag);
            classPAGE_HOME.HwmMenu_V(Tag);
        }
        public void SETxVIEW_HwmMenu_T()
        {
            // Checking the first entry raises its Checked handler, which opens that monitor view.
            this.Border_Home_HwmMenu_Loading.Visibility = Visibility.Hidden;
            ((System.Windows.Controls.RadioButton)StackPanel_Home_HwmMenu_Main.Children[0]).IsChecked = new Nullable<bool>(true);
        }
        public void SETxVIEW_HwmMenu_F()
        {
            this.Border_Home_HwmMenu_Loading.Visibility = Visibility.Visible;
            this.Border_Home_HwmCustomize_Loading.Visibility = Visibility.Visible;
        }


        /// <summary>
        /// The mode-only overload passes zero for all four lighting bytes.
        /// </summary>
        public void Home_ProMessage(int mode)
        {
            classPAGE_HOME.Home_ProMessage(mode, 0, 0, 0, 0);
        }
        public void Home_ProMessage(int mode, byte b3_Ef, byte b4_Br, byte b5_Sp, byte b6_Di)
        {
            classPAGE_HOME.Home_ProMessage(mode, b3_Ef, b4_Br, b5_Sp, b6_Di);
        }
        /// <summary>
        /// Chooses the panel state: mode 3 with no matched port, mode 2 when Light_NF is 0,
        /// otherwise mode 1 with the four lighting bytes. For example, a matched port with Light_NF
        /// 1 and EF 4 shows mode 1 with EF 4.
        /// </summary>
        public void SETxVIEW_ProMessage()
        {
            if (classUSBport.proPortPaths.Count == 0)
            {
                Home_ProMessage(3);
            }
            else
            {
                if (Light_NF == 0)
                {
                    Home_ProMessage(2);
                }
                else
                {
                    Home_ProMessage(1, Light_EF, Light_BR, Light_SP, Light_DI);
                }
            }
        }
        public void VI()
        {
        }

        public void LEDLoad()
        {
            // Reads the device first. If the read fails, the branch below uses whatever Light_*
            // values are already stored.
            USBPort50H();
            if (Light_NF == 0)
            {
                classPAGE_LED.LEDLoad_MB();
            }
            else
            {
                // Lighting_ID2Mode turns the stored effect byte into the mode LEDLoad expects.
                classPAGE_LED.LEDLoad(classPAGE_LED.Lighting_ID2Mode(Light_EF));
            }
        }

        private void RadioButton_Checked_LedLighting(object sender, RoutedEventArgs e)
        {
            int Tag = System.Convert.ToInt32(((System.Windows.Controls.RadioButton)sender).Tag);
            classPAGE_LED.LightingMode_Change(Tag);
        }
        public void ColorMode_MouseDown(object sender, System.EventArgs e)
        {
            // The byte parsed from the menu item's Tag is only logged; the title update receives
            // the sender itself.
            byte EF = System.Convert.ToByte(((System.Windows.Controls.MenuItem)sender).Tag);
            Console.WriteLine("ColorMode_MouseDown {0}", EF);
            classPAGE_LED.LightingColor_MenuList_UpdateTitle(sender);
        }
        public void ColorMode_MouseDown_2(byte effect)
        {
            // The new effect is stored at once but sent only while the brightness flag is on.
            Light_EF = effect;
            if (Slider_BrightnessBool)
            {
                USBPort40H_Light();
            }
        }
        /// <summary>
        /// Enables sending for both sliders.
        /// </summary>
        public void BriSpeBool()
        {
            Slider_BrightnessBool = true;
            Slider_SpeedBool = true;
        }
        public void Set_Slider_Brightness(bool BriB, double value)
        {
            this.Slider_Brightness.Value = value;
            Slider_BrightnessBool = BriB;
        }

        private void Slider_Brightness_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double v = (sender as Slider).Value;
            // Convert.ToByte rounds to the nearest whole number and throws outside 0 to 255. The
            // label shows 12.5 + v × 12.5, so v 7 reads 100% and v 3 reads 50%, while v 0 gives
            // 12.5, which Convert.ToInt32 rounds to even as 12%.
            Light_BR = Convert.ToByte(v);
            this.TB_LED_Brightness.Text = Convert.ToInt32(12.5 + (v * 12.5)).ToString() + "%";

            if (Slider_BrightnessBool)
            {
                USBPort40H_Light();
            }
        }
        public void Set_Slider_Speed(bool SpeB, double value)
        {
            this.Slider_Speed.Value = value;
            Slider_SpeedBool = SpeB;
        }

        private void Slider_Speed_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double v = (sender as Slider).Value;
            // Same byte conversion and percentage formula as the brightness slider.
            Light_SP = Convert.ToByte(v);
            this.TB_LED_Speed.Text = Convert.ToInt32(12.5 + (v * 12.5)).ToString() + "%";
            if (Slider_SpeedBool)
            {
                USBPort40H_Light();
            }

        }
        public void Set_Dir(double value)
        {
            // 1 checks the left button and 0 checks the right one; any other value changes
            // nothing. Checking a button raises its Checked event.
            if (value == 1)
            {
                this.RadioButton_DirL.IsChecked = new Nullable<bool>(true);
                this.RadioButton_DirR.IsChecked = new Nullable<bool>(false);
            }
            if (value == 0)
            {
                this.RadioButton_DirL.IsChecked = new Nullable<bool>(false);
                this.RadioButton_DirR.IsChecked = new Nullable<bool>(true);
            }
        }

        private void RadioButton_Checked_LedLighting_Dir(object sender, RoutedEventArgs e)
        {
            int Tag = System.Convert.ToInt32(((System.Windows.Controls.RadioButton)sender).Tag);
            // The Tag becomes the direction byte and is sent straight away, whatever the slider
            // flags are.
            Light_DI = Convert.ToByte(Tag);
            USBPort40H_Light();
        }

        /***************************************************************************
         *Method Name：RadioButton_Checked_LCDMenu
         *Explanation：RadioButton Checked LCD.StackPanel_LCD_Menu
        ****************************************************************************/
        private void RadioButton_Checked_LCDMenu(object sender, RoutedEventArgs e)
        {
            int Tag = System.Convert.ToInt32(((System.Windows.Controls.RadioButton)sender).Tag);
            classPAGE_LCD.ModeMenu(Tag);
        }
        /// <summary>
        /// index is a child position in StackPanel_LCD_Menu, and checking it runs ModeMenu with
        /// that button's Tag.
        /// </summary>
        public void SETxVIEW_LCDMenu(int index)
        {
            ((System.Windows.Controls.RadioButton)StackPanel_LCD_Menu.Children[index]).IsChecked = new Nullable<bool>(true);
        }

        /***************************************************************************
         *Method Name：RadioButton_Checked_LCDHardwareLibrary
         *Explanation：RadioButton Checked LCD.StackPanel_LCDHardwareLibrary
        ****************************************************************************/
        private void RadioButton_Checked_LCDHardwareLibrary(object sender, RoutedEventArgs e)
        {
            int Tag = System.Convert.ToInt32(((System.Windows.Controls.RadioButton)sender).Tag);
            classPAGE_LCD.LCDHardwareLibrary(Tag);
        }
        /// <summary>
        /// index is a child position in StackPanel_LCDHardwareLibrary, and checking it runs
        /// LCDHardwareLibrary with its Tag.
        /// </summary>
        public void SETxVIEW_LCDHardwareLibrary(int index)
        {
            ((System.Windows.Controls.RadioButton)StackPanel_LCDHardwareLibrary.Children[index]).IsChecked = new Nullable<bool>(true);
        }
        public void LEDxHardware_LoadData()
        {
        }


        private void RadioButton_Click_LEDxHardware_Upload(object sender, RoutedEventArgs e)
        {
            // Mode 0 is reopened only when the file dialog reports success, so the list shows the
            // new file.
            if (class_File.LCD_DialogOpenFile())
                classPAGE_LCD.ModeMenu(0);
        }

        public void RadioButton_MouseEnter_LEDxHardware(object sender, MouseEventArgs e)
        {
            LEDxHardware_Delete(sender, true);
        }
        public void RadioButton_MouseLeave_LEDxHardware(object sender, MouseEventArgs e)
        {
            LEDxHardware_Delete(sender, false);
        }

        private void LEDxHardware_Delete(object sender, bool show)
        {
            // Depth-first search for the first RadioButton nested inside the hovered thumbnail,
            // which serves as its delete button; a thumbnail without one is ignored.
            Visual childVisual = UtilsChildVisual((RadioButton)sender, "System.Windows.Controls.RadioButton");
            if (childVisual == null)
            {
                return;
            }
            RadioButton radioButton = (RadioButton)childVisual;
            radioButton.Visibility = show ? Visibility.Visible : Visibility.Hidden;
            if (!show)
                return;
            // Cleared before the lookup, so a thumbnail without an image leaves no stale selection
            // for the edit and delete handlers.
            LEDxHardware_ClassNo = 0;
            LEDxHardware_ImgPath = "";
            LEDxHardware_Image = null;
            Visual imageVisual = UtilsChildVisual((RadioButton)sender, "System.Windows.Controls.Image");
            if (imageVisual == null)
            {
                return;
            }
            LEDxHardware_Image = (System.Windows.Controls.Image)imageVisual;
            // The image's Tag holds its file path and must not be null, or ToString throws; the
            // thumbnail's own Tag picks image (0) or gif (1).
            LEDxHardware_ImgPath = LEDxHardware_Image.Tag.ToString();
            LEDxHardware_ClassNo = Convert.ToInt32(((RadioButton)sender).Tag);
        }
        public void RadioButton_Click_LEDxHardware_ToEdit(object sender, RoutedEventArgs e)
        {
            // No hovered item with an image means nothing to edit.
            if (LCDxEdit == null || LEDxHardware_Image == null)
                return;
            // The hovered image goes to both the edit view and ImageCustom0, whose Tag keeps the
            // source file path.
            LCDxEdit.Source = LEDxHardware_Image.Source;
            ImageCustom0.Source = LEDxHardware_Image.Source;
            ImageCustom0.Tag = LEDxHardware_ImgPath;
        }
        public void RadioButton_Click_LEDxHardware_Delete(object sender, RoutedEventArgs e)
        {
            // Handled, so the Click does not bubble on to the thumbnail and select the deleted image.
            e.Handled = true;
            // An empty path means no thumbnail with an image was hovered.
            if (LEDxHardware_ImgPath.Equals(""))
                return;
            if (File.Exists(LEDxHardware_ImgPath))
            {
                try
                {
                    // After the delete the image files are reloaded, and only the list matching
                    // the class number is rebuilt; other class numbers only reload. Only
                    // IOException is caught, so any other exception leaves this handler.
                    File.Delete(LEDxHardware_ImgPath);
                    Console.WriteLine("Remove T");
                    LEDxHardware_ImgPath = "";
                    class_File.LOAD_FILE_IMAGE_ii();
                    if (LEDxHardware_ClassNo == 0)
                    {
                        classPAGE_LCD.LEDxHardwareInitImg();
                        classPAGE_LCD.LEDxHardwareImg(class_File.imageBitmaps_img);
                    }
                    if (LEDxHardware_ClassNo == 1)
                    {
                        classPAGE_LCD.LEDxHardwareInitGif();
                        classPAGE_LCD.LEDxHardwareGif(class_File.imageBitmaps_gif);
                    }
                }
                catch (IOException ex)
                {
                    Console.WriteLine("Remove Ex: {0}", ex.Message);
                }
            }
            else
            {
                Console.WriteLine("Remove F");
            }
        }
        private void RadioButton_Click_LCDImg_ADD(object sender, RoutedEventArgs e)
        {
            // Keeps a single image window: an existing window titled "Window02Img" is brought
            // forward, otherwise a new one is created and shown.
            IntPtr ptr = FindWindow(null, "Window02Img");
            if (ptr != IntPtr.Zero)
            {
                window02Img.Activate();
            }
            else
            {
                window02Img = new Window02Img();
                window02Img.Show();
            }
        }
        private void RadioButton_Checked_TextColor(object sender, RoutedEventArgs e)
        {
            int Tag = System.Convert.ToInt32(((System.Windows.Controls.RadioButton)sender).Tag);
            // An empty text means the colour comes from the button's Tag alone, not from typed
            // text.
            classPAGE_LCD.SETxTextColor(Tag, "");
            radioButton_LCDTextColorNow = (RadioButton)sender;
        }
        /// <summary>
        /// index is a child position in UniformGrid_LCDTextColor; checking it runs the colour
        /// handler above.
        /// </summary>
        public void SETxVIEW_LCDTextColor(int index)
        {
            ((System.Windows.Controls.RadioButton)UniformGrid_LCDTextColor.Children[index]).IsChecked = new Nullable<bool>(true);
        }
        /***************************************************************************
         *Method Name：TextBox_LostFocus
         *Explanation：TextBox blur 
        ****************************************************************************/
        private void TextBox_LostFocus_COLORTEXT(object sender, RoutedEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            int Tag = System.Convert.ToInt32(tb.Tag);
            string Text = tb.Text;
            // The typed text is applied when the box loses focus, using the box's Tag as the
            // colour slot.
            classPAGE_LCD.SETxTextColor(Tag, Text);
            Console.WriteLine("TextBox_LostFocus_COLORTEXT Tag {0} text {1}", Tag, Text);
        }

        /***************************************************************************
         *Method Name：TextBox_KeyDown
         *Explanation：TextBox keydown enter
        ****************************************************************************/
        private void TextBox_KeyDown_COLORTEXT(object sender, KeyEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            int Tag = System.Convert.ToInt32(tb.Tag);
            string Text = tb.Text;
            // Only the Return key applies the text; other keys are ignored here.
            if (e.Key == Key.Return)
            {
                Console.WriteLine("TextBox_KeyDown_COLORTEXT Tag {0} text {1}", Tag, Text);
                classPAGE_LCD.SETxTextColor(Tag, Text);
            }
        }
        private void Slider_ValueChanged_LCDSizeImg(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            double v = slider.Value;
            // 200 px is the edit frame's base edge at slider value 0.
            int px = 200;
            if (v >= 0)
            {
                // A positive slider value enlarges the 200 px edit frame by a factor of 1 + v/10.
                // For example, v = 5 gives 1.5, so the frame becomes 300 x 300, and 0 gives back
                // 200. After this reassignment v is at least 1, so the negative branch below
                // cannot also run.
                v = 1 + (v * 0.1);
                BorderLCDxEdit.Width = px * v;
                BorderLCDxEdit.Height = px * v;
            }
            if (v < 0)
            {
                // A negative value shrinks the frame by the mirror factor. For example, v = -5
                // gives (-1 - 0.5) * -1 = 1.5, and 200 / 1.5 ≈ 133.3. So +n and -n give sizes that
                // are inverses around 200 px.
                v = (-1 + (v * 0.1)) * -1;
                BorderLCDxEdit.Width = px / v;
                BorderLCDxEdit.Height = px / v;
            }
        }
        //Slider
        private void Slider_ValueChanged_LCDSizeTxt(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            object Tag = slider.Tag;
            double v = slider.Value;
            Console.WriteLine("LCDSize {0} {1}", Tag, v);
            // Text Tag grows from its XAML size by 1 + v/10, as the image does; dividing by the
            // old factor gives back the XAML size.
            TextBlock text = new[] { LCDxTxt1, LCDxTxt2, LCDxTxt3 }[Convert.ToInt32(Tag) - 1];
            // Example: a FontSize of 20 with the old value 0 and the new value 5 gives 20 / 1 ×
            // 1.5 = 30, and moving back to 0 gives 30 / 1.5 × 1 = 20. The Tag must be 1 to 3 to
            // index the array.
            text.FontSize = text.FontSize / (1 + e.OldValue * 0.1) * (1 + v * 0.1);
        }
        //EditImage
        private void RadioButton_Click_EditImage(object sender, RoutedEventArgs e)
        {
            // Shows the image edit layer and size slider 0, hides the text layers, then saves the
            // margin and size that Cancel restores.
            classPAGE_LCD.LCDxVis_Zin(true);
            classPAGE_LCD.LCDxVis_EditImg(true);
            classPAGE_LCD.LCDxVis_EditTxt(false);
            classPAGE_LCD.LCDxVis_Txt(false);
            classPAGE_LCD.LCDxVis_Size(true, 0);
            Thickness value = BorderLCDxEdit.Margin;
            EditImg_Top = value.Top;
            EditImg_Left = value.Left;
            EditImg_Size = this.Slider_LCDSizeImg.Value;
            Console.WriteLine("EditImg_Top,{0} EditImg_Left,{1} EditImg_Size {2}", EditImg_Top, EditImg_Left, EditImg_Size);
        }
        //EditText
        private void RadioButton_Click_EditText(object sender, RoutedEventArgs e)
        {
            // Shows the text edit layer and the text-size sliders (mode 1) and hides the image
            // edit layer.
            classPAGE_LCD.LCDxVis_Zin(true);
            classPAGE_LCD.LCDxVis_EditImg(false);
            classPAGE_LCD.LCDxVis_EditTxt(true);
            classPAGE_LCD.LCDxVis_Txt(true);
            classPAGE_LCD.LCDxVis_Size(true, 1);
            // Saved so that Cancel can restore the text sizes.
            EditTxt_Size = new[] { Slider_LCDSizeTxt1.Value, Slider_LCDSizeTxt2.Value, Slider_LCDSizeTxt3.Value };
        }
        private void RadioButton_Click_EditCancel(object sender, RoutedEventArgs e)
        {
            int Tag = System.Convert.ToInt32(((System.Windows.Controls.RadioButton)sender).Tag);
            // Cancel and Apply reset the view in the same way: the edit layers and both edit
            // buttons are hidden and the image layer returns. The text layer comes back only when
            // LCD_mode is 1.
            classPAGE_LCD.LCDxVis_Zin(false);
            classPAGE_LCD.LCDxVis_Size(false, 0);
            EditImgBtn.Visibility = Visibility.Hidden;
            EditTxtBtn.Visibility = Visibility.Hidden;
            LCDEditImg.Visibility = Visibility.Visible;
            if (LCD_mode == 1)
            {
                LCDEditTxt.Visibility = Visibility.Visible;
                classPAGE_LCD.LCDxVis_Txt(true);
            }
            if (Tag == 0)
            {
                // The image edit (Tag 0) and the text sizes (Tag 1) are restored on cancel; text
                // positions keep their changes.
                BorderLCDxEdit.Margin = new Thickness(EditImg_Left, EditImg_Top, 0, 0);
                this.Slider_LCDSizeImg.Value = EditImg_Size;
            }
            if (Tag == 1)
            {
                Slider_LCDSizeTxt1.Value = EditTxt_Size[0];
                Slider_LCDSizeTxt2.Value = EditTxt_Size[1];
                Slider_LCDSizeTxt3.Value = EditTxt_Size[2];
            }
            Console.WriteLine("EditImg_Top,{0} EditImg_Left,{1} EditImg_Size {2}", EditImg_Top, EditImg_Left, EditImg_Size);
        }
        private void RadioButton_Click_EditApply(object sender, RoutedEventArgs e)
        {
            // Apply restores nothing, so the current margins and slider sizes stay.
            int Tag = System.Convert.ToInt32(((System.Windows.Controls.RadioButton)sender).Tag);
            classPAGE_LCD.LCDxVis_Zin(false);
            classPAGE_LCD.LCDxVis_Size(false, 0);
            EditImgBtn.Visibility = Visibility.Hidden;
            EditTxtBtn.Visibility = Visibility.Hidden;
            LCDEditImg.Visibility = Visibility.Visible;
            if (LCD_mode == 1)
            {
                LCDEditTxt.Visibility = Visibility.Visible;
                classPAGE_LCD.LCDxVis_Txt(true);
            }
        }

        private void MouseDown_Border_LCDxEdit(object sender, MouseButtonEventArgs e)
        {
            XY_MouseDown_Bool = true;
            Border border = sender as Border;
            XY_Visual_Tag = Convert.ToInt32(border.Tag);
            Console.WriteLine("MouseDown_Border_LCDxEdit TAG{0} ", XY_Visual_Tag);
            // Each case raises the element and sets the clamp range. The image frame uses a fixed
            // 180 px, text 1 is measured from its formatted text, and texts 2 and 3 use their
            // TextBlock Width and Height.
            switch (XY_Visual_Tag)
            {
                case 0:
                    SetDragStart(BorderLCDxEdit);
                    XYWj = 180;
                    XYHj = 180;
                    break;
                case 1:
                    SetDragStart(BorderLCDxTxt1);
                    MeasureText(LCDxTxt1);
                    break;
                case 2:
                    SetDragStart(BorderLCDxTxt2);
                    XYWj = LCDxTxt2.Width;
                    XYHj = LCDxTxt2.Height;
                    break;
                case 3:
                    SetDragStart(BorderLCDxTxt3);
                    XYWj = LCDxTxt3.Width;
                    XYHj = LCDxTxt3.Height;
                    break;
            }
            // The lower bounds are the negatives of the upper ones, so each axis runs from -limit
            // to +limit.
            XYWb = XYWj * -1; XYHb = XYHj * -1;
            // positionMD was just set by SetDragStart; a Tag outside 0 to 3 leaves the previous
            // press position.
            pXMD = this.positionMD.X;
            pYMD = this.positionMD.Y;

            // Records the pointer relative to the element, saves its z-index and raises it to 10
            // so it stays above its siblings while dragged.
            void SetDragStart(UIElement element)
            {
                positionMD = e.GetPosition(element);
                zOrder = Panel.GetZIndex(element);
                Panel.SetZIndex(element, 10);
            }

            void MeasureText(TextBlock textBlock)
            {
                // FormattedText measures the rendered size of the text with the block's font and
                // the window's current DPI scale.
                FormattedText formatted = new FormattedText(textBlock.Text, CultureInfo.CurrentUICulture, FlowDirection.LeftToRight,
                    new Typeface(textBlock.FontFamily, textBlock.FontStyle, textBlock.FontWeight, textBlock.FontStretch),
                    textBlock.FontSize, textBlock.Foreground, VisualTreeHelper.GetDpi(this).PixelsPerDip);
                XYWj = formatted.Width;
                XYHj = formatted.Height;
                Console.WriteLine("fromatted.Height {0} fontW fromatted.Width {1}", formatted.Height, formatted.Width);
            }
        }

        private void MouseUp_Border_LCDxEdit(object sender, MouseButtonEventArgs e)
        {
            //noEven
        }
        private void MouseUp_Border_LCDxEdit2(object sender, MouseButtonEventArgs e)
        {
            // Releasing the mouse over the edit grid ends the drag.
            Decline();
            Grid grid = sender as Grid;
            object Tag = grid.Tag;
            Console.WriteLine("Edit2 Tag", Tag);
        }
        /// <summary>
        /// positionMD is the grab point inside the element; positionMMH is the current pointer
        /// position in GridLCDxEdit.
        /// </summary>
        Point positionMD = new Point();
        Point positionMMH = new Point();
        private void MouseMoveHandler_Border_LCDxEdit(object sender, MouseEventArgs e)
        {
            if (!this.XY_MouseDown_Bool)
                return;
            // The new top-left is the pointer position minus the grab offset, so the grab point
            // stays under the pointer. For example, grabbed at (20, 10) with the pointer at (120,
            // 60) gives a margin of (100, 50).
            this.positionMMH = e.GetPosition(this.GridLCDxEdit);
            double xx = this.positionMMH.X - this.pXMD;
            double yy = this.positionMMH.Y - this.pYMD;
            Console.WriteLine("xx{0} yy{1}", xx, yy);

            // Clamps to the range set at mouse-down; for the image frame, an xx of 250 becomes 180
            // and -300 becomes -180.
            xx = xx > XYWj ? XYWj : xx;
            xx = xx < XYWb ? XYWb : xx;
            yy = yy > XYHj ? XYHj : yy;
            yy = yy < XYHb ? XYHb : yy;
            Console.WriteLine("positionMMH X{0} Y{1}", this.positionMMH.X, this.positionMMH.Y);
            Console.WriteLine("xx{0} yy{1}", xx, yy);
            // Only the left and top margins change; right and bottom stay 0.
            switch (XY_Visual_Tag)
            {
                case 0:
                    BorderLCDxEdit.Margin = new Thickness(xx, yy, 0, 0);
                    break;
                case 1:
                    BorderLCDxTxt1.Margin = new Thickness(xx, yy, 0, 0);
                    break;
                case 2:
                    BorderLCDxTxt2.Margin = new Thickness(xx, yy, 0, 0);
                    break;
                case 3:
                    BorderLCDxTxt3.Margin = new Thickness(xx, yy, 0, 0);
                    break;
            }
        }

        private void MouseLeave_Border_LCDxEdit(object sender, MouseEventArgs e)
        {
        }
        private void MouseLeave_Border_LCDxEdit2(object sender, MouseEventArgs e)
        {
            // Leaving the edit grid also ends the drag, so a release outside it cannot leave
            // dragging switched on.
            Decline();
            Grid grid = sender as Grid;
            object Tag = grid.Tag;
            Console.WriteLine("Edit2 Leave Tag", Tag);
        }


        /// <summary>
        /// Runs on every mouse-up and leave of the grid, even with no drag in progress. It then
        /// reapplies the last saved z-index to the element of the last tag, which is 0 before any
        /// press.
        /// </summary>
        private void Decline()
        {
            XY_MouseDown_Bool = false;
            switch (XY_Visual_Tag)
            {
                case 0:
                    Panel.SetZIndex(BorderLCDxEdit, zOrder); break;
                case 1:
                    Panel.SetZIndex(BorderLCDxTxt1, zOrder); break;
                case 2:
                    Panel.SetZIndex(BorderLCDxTxt2, zOrder); break;
                case 3:
                    Panel.SetZIndex(BorderLCDxTxt3, zOrder); break;
            }
        }

        /***************************************************************************
         *Method Name：SetVersion
         *Explanation  ：讀取App版本號碼
        ****************************************************************************/
        public void SetVersion()
        {
            classPAGE_HOME.SetVersion();

        }


        /// <summary>
        /// FindVisualParent(parent) FindVisualParent<T>(parent)
        /// FindVisualChildren(myVisual) 沒有遞迴
        /// FindVisualChild(myVisual,find) 沒有遞迴 可以找放在 listbox(分類,色彩空間，size 組的控制項
        /// FindVisualChild_1Frame<T>(myVisual) 有遞迴 只找第 1 個目標
        /// </summary>
        public static class Utils
        {
            /// <summary>
            /// 尋找最靠近父Visual的<T>類型Visual
            /// 從最初的Visual開始遍歷，一直到根元素Window，如果遇到向上類型的就返回
            /// 返回元素類型可以用System.Windows.Controls.RadioButton
            /// </summary>
            /// <typeparam name="T"></typeparam>
            /// <param name="obj"></param>
            /// <returns></returns>
            public static T FindVisualParent<T>(DependencyObject obj) where T : class
            {
                // The start object itself is tested first, then each visual parent; null means the
                // root was passed without a match.
                while (obj != null)
                {
                    if (obj is T)
                        return obj as T;

                    obj = VisualTreeHelper.GetParent(obj);
                }
                return null;
            }
            /// <summary>
            /// 在給定的視覺元素中查找子視覺元素
            /// </summary>
            /// <param name="myVisual">需要搜索的視覺元素</param>
            /// <returns>找到匹配條件的子元素列表</returns>
            public static List<Visual> FindVisualChildren(Visual myVisual)
            {
                // Only the direct children are listed, each logged with its type; the search goes
                // no deeper.
                List<Visual> list = new List<Visual>();
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(myVisual); i++)
                {
                    Visual childVisual = (Visual)VisualTreeHelper.GetChild(myVisual, i);
                    Console.WriteLine("FindVisualChildren {0} {1}", i, childVisual.GetType().ToString());
                    list.Add(childVisual);
                }
                return list;
            }
            /// <summary>
            /// 在給定的視覺元素中查找子視覺元素
            /// </summary>
            /// <param name="myVisual">需要搜索的視覺元素</param>
            /// <returns>找到匹配條件的子元素</returns>
            public static Visual FindVisualChild(Visual myVisual, Visual find)
            {
                // Matches the exact runtime type by name, so subclasses do not count. The loop
                // keeps going, so the last matching direct child is returned, or null if none
                // matches.
                Visual VisualRe = null;
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(myVisual); i++)
                {
                    Visual childVisual = (Visual)VisualTreeHelper.GetChild(myVisual, i);
                    if (find.GetType().ToString() == childVisual.GetType().ToString())
                    {
                        VisualRe = childVisual;
                    }
                    Console.WriteLine("FindVisualChildren {0} {1}", i, childVisual.GetType().ToString());
                }
                return VisualRe;
            }
            /// <summary>
            /// 在給定的視覺元素中查找子視覺元素
            /// 只找第1
            /// </summary>
            /// <typeparam name="T">目標visual</typeparam>
            /// <param name="myVisual">需要搜索的視覺元素</param>
            /// <returns></returns>
            /// 
            public static T FindVisualChild_1Frame<T>(Visual myVisual) where T : class
            {
                Visual childVisual = null;

                // Example: if a level's children are [A with children, B without], A is not of
                // type T and B is the last child, so the search ends there and A's subtree is
                // never searched. A child of type T (subclasses included) is returned as soon as
                // it is met.
                while (myVisual != null)
                {
                    // Each pass searches one level, then goes down into its last child if that
                    // child has children; a level with no such child ends the search.
                    Visual parentVisual = myVisual;
                    myVisual = null;
                    for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parentVisual); i++)
                    {
                        childVisual = (Visual)VisualTreeHelper.GetChild(parentVisual, i);
                        Console.WriteLine("FindVisualChildren {0} {1}", i, childVisual.GetType().ToString());
                        Console.WriteLine("FindVisualChildren {0} {1}", i, childVisual is T);
                        if (childVisual is T)
                        {
                            Console.WriteLine("Find");
                            return childVisual as T;
                        }
                        if (VisualTreeHelper.GetChildrenCount(childVisual) > 0)
                        {
                            myVisual = childVisual;
                        }
                        else
                        {
                            myVisual = null;
                        }
                    }
                }
                Console.WriteLine("OUT");
                return null;
            }
        }

        /// <summary>
        /// Depth-first pre-order search that returns the first descendant whose full type name
        /// equals typeString, such as "System.Windows.Controls.Image". The starting visual itself
        /// is not tested, and null means no match.
        /// </summary>
        public Visual UtilsChildVisual(Visual visual, string typeString)
        {
            int nCount = VisualTreeHelper.GetChildrenCount(visual);

            for (int i = 0; i < nCount; i++)
            {
                Visual childVisual = (Visual)VisualTreeHelper.GetChild(visual, i);
                if (childVisual.GetType().ToString() == typeString)
                {

                    return childVisual;
                }

                // A subtree with no match lets the loop go on to the next sibling, so every
                // descendant is visited before null is returned.
                int nChildCount = VisualTreeHelper.GetChildrenCount(childVisual);
                if (nChildCount > 0)
                {
                    Visual subVisual = UtilsChildVisual(childVisual, typeString);
                    if (subVisual != null)
                        return subVisual;
                }
            }

            return null;
        }
    }
}
