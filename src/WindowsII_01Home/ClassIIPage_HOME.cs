/*
 * Drives the home page of a hardware-monitor window. It switches the main page grids, hides, shows
 * or closes the native window, and builds one radio-button menu entry per CPU, GPU and drive from
 * sensor lists held by the window's classII_CPUID3 object. While the home page is shown, a
 * self-rescheduling background chain refreshes each entry's temperature and load summary every
 * InforDelay ms. It also fills six detail slots for the entry whose position equals
 * CPUIDxTh_index, and rebuilds the fan panel each pass. A separate status panel is redrawn from a
 * byte buffer: disconnected, synced with the motherboard, or a lighting effect with its
 * brightness, speed and direction. CPUIDxBuild must run before the refresh chain starts, because
 * the chain reads the menu list and the slot and sensor fields it sets.
 */
using TortaVik.Class;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace TortaVik.WindowsII_01Home
{
    /// <summary>
    /// Holds no window of its own: every control it changes is reached through win01, and all UI
    /// writes made from the background chain go through win01.Dispatcher.Invoke.
    /// </summary>
    public class ClassIIPage_HOME
    {
        //WindowII01Home
        WindowII01Home win01;
        /// <summary>
        /// Own LED page instance, used only to turn a lighting effect id into a display name for
        /// the status panel; it is a different object from win01.classIIPage_LED.
        /// </summary>
        ClassIIPage_LED GETclassIIPage_LED;
        /// <summary>
        /// Single CPU and motherboard sensors, copied by reference from win01.classII_CPUID3 in
        /// CPUIDxBuild; they are null until then.
        /// </summary>
        ClassII_CPUID3.SENSOR sENSORmbTEM, sENSORmbUTI,
                              sENSORcpuTEM, sENSORcpuUTI, sENSORcpuCLO, sENSORcpuPOW, sENSORcpuVOL;
        ClassII_CPUID3.SENSOR2 sENSORcpuCLO2, sENSORcpuVOL2;
        /// <summary>
        /// Per-device GPU lists that UpdateGpu indexes by the menu entry's Cindex, so the
        /// temperature, load, clock and voltage lists are expected to have matching positions.
        /// </summary>
        public List<ClassII_CPUID3.SENSOR> ListSensorGpuTEM, ListSensorGpuUTI, ListSensorGpuCLO, ListSensorGpuVOL;
        public List<ClassII_CPUID3.SENSOR2> ListSensorGpuCLO2;
        /// <summary>
        /// Drive sensors: the run chain reads the "2" lists, whose items carry a child list
        /// Lsensor; the plain lists are read only by UpdateDriveLegacy.
        /// </summary>
        public List<ClassII_CPUID3.SENSOR> ListSensorDriveTEM, ListSensorDriveUTI;
        public List<ClassII_CPUID3.SENSOR2> ListSensorDriveTEM2, ListSensorDriveUTI2;
        public List<ClassII_CPUID3.SENSOR> ListSensorMemoryTEM;
        public List<ClassII_CPUID3.SENSOR> ListSensorFan;
        public List<ClassII_CPUID3.SENSOR> ListSensorFanPWM;
        public List<ClassII_CPUID3.SENSOR> ListSensorFanMax;
        /// <summary>
        /// One entry per menu radio button in the same order as
        /// StackPanel_PageMenuHome_CPUID_Main.Children, so position n in this list and child n in
        /// the panel describe the same device.
        /// </summary>
        public List<CPUIDmenu> ListSensorMenu;

        /// <summary>
        /// phug holds the six detail slot StackPanels in order 0 to 5; phFug is the fan panel that
        /// is cleared and refilled on every refresh pass.
        /// </summary>
        UniformGrid phug, phFug;
        StackPanel phsp;
        /// <summary>
        /// Detail slot texts: phN1 is the value, phN2 the unit and phN3 the label of slot N; phcc
        /// and phcn show the category and device name.
        /// </summary>
        System.Windows.Controls.TextBlock
                        ph01, ph02, ph03,
                        ph11, ph12, ph13,
                        ph21, ph22, ph23,
                        ph31, ph32, ph33,
                        ph41, ph42, ph43,
                        ph51, ph52, ph53,
                        phcc, phcn;
        /// <summary>
        /// Win32 lookup of a top-level window by its title; it returns IntPtr.Zero when no window
        /// matches.
        /// </summary>
        [DllImport("USER32.DLL", CharSet = CharSet.Unicode)]
        public static extern IntPtr FindWindow(string lpClassName,
           string lpWindowName);

        /// <summary>
        /// Win32 call that applies a show command such as 0 (SW_HIDE) to a native window handle.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        /// <summary>
        /// Pause in milliseconds between two refresh passes, both after a normal pass and after a
        /// failed one.
        /// </summary>
        int InforDelay = 250;
        /// <summary>
        /// Tag of the last page shown by PageMenu_Home; -1 means no page has been shown yet.
        /// </summary>
        int OldPageMenu = -1;
        /// <summary>
        /// Stays true until the LED menu list has been initialised once with a non-empty firmware
        /// version text.
        /// </summary>
        public bool LEDup = true;

        //待機訊息
        Path B522MessageIcon;
        System.Windows.Controls.TextBlock TextBlock_B522Message01, TextBlock_B522Message02,
                                            TextBlock_B522Message03, TextBlock_B522Message04, TextBlock_B522Message05;
        /// <summary>
        /// Status panel image; it shows the colour bitmap when synced or lit and the grey bitmap
        /// when off or disconnected.
        /// </summary>
        System.Windows.Controls.Image B522MessageImg;
        System.Windows.Media.Imaging.BitmapImage BitmapImage_B522MessageColor, BitmapImage_B522MessageGrey;
        System.Windows.Media.SolidColorBrush SolidColorBrush_Color, SolidColorBrush_Null;

        /// <summary>
        /// Expects the main window to be stored under the "WindowII01Home" key of
        /// Application.Current.Properties before this object is created; B522Message_Init reads its
        /// controls through win01, so win01 must be set first.
        /// </summary>
        public ClassIIPage_HOME()
        {
            win01 = (WindowII01Home)Application.Current.Properties["WindowII01Home"];
            GETclassIIPage_LED = new ClassIIPage_LED(0x00);
            B522Message_Init();
        }

        /// <summary>
        /// Summary TextBlocks of the menu entry being refreshed; the run chain points them at the
        /// current entry's controls on the UI thread just before the matching Update method writes
        /// them, so each pass depends on that order.
        /// </summary>
        System.Windows.Controls.TextBlock TB10 = new System.Windows.Controls.TextBlock();
        System.Windows.Controls.TextBlock TB11 = new System.Windows.Controls.TextBlock();

        /// <summary>
        /// Position in ListSensorMenu of the entry whose detail slots are filled; the other entries
        /// only update their summary.
        /// </summary>
        int CPUIDxTh_index = 0;
        /// <summary>
        /// True while a refresh chain is running; CPUIDxDAstart checks it so a second start does
        /// not begin a parallel chain.
        /// </summary>
        bool boolDAst = false;
        /// <summary>
        /// Unit suffix set as a side effect of ToUserTemperature, so it is only valid after that
        /// call in the same pass.
        /// </summary>
        private string TemperatureUnit = "°C"; // 預設為 Celsius

        /// <summary>
        /// Shutdown and pause events of the current chain; CPUIDxDAstart replaces both, so a chain
        /// that was stopped keeps its own set shutdown event.
        /// </summary>
        System.Threading.ManualResetEvent P_ShutDownEvent = new System.Threading.ManualResetEvent(false);
        System.Threading.ManualResetEvent P_PauseEvent = new System.Threading.ManualResetEvent(true);

        #region //====【UTILS】====
        /// <summary>
        /// 遞迴搜尋 Visual的子元件 包含 Type
        /// </summary>
        public Visual UtilsChildVisual(Visual visual, string typeString)
        {
            // Walks the visual tree depth first and returns the first descendant whose full
            // runtime type name equals typeString, such as "System.Windows.Controls.StackPanel",
            // or null when none matches.
            int childrenCount = VisualTreeHelper.GetChildrenCount(visual);
            for (int i = 0; i < childrenCount; i++)
            {
                Visual child = (Visual)VisualTreeHelper.GetChild(visual, i);
                // Compares exact type names, so a subclass of the wanted type does not match.
                if (child.GetType().ToString() == typeString)
                    return child;
                int childCount = VisualTreeHelper.GetChildrenCount(child);
                if (childCount > 0)
                {
                    // Searches a child's subtree before moving to the next sibling, so the result
                    // is the first match in pre-order.
                    Visual obj = UtilsChildVisual(child, typeString);
                    if (obj != null)
                        return obj;
                }
            }
            return null;
        }
        #endregion
        #region //====【自定義類別】====
        /// <summary>
        /// Menu entry record: Cindex is the device position inside its class's sensor list and
        /// Cclass is "cpu", "gpu", "drive", "memory" or "" when the button style is not one of the
        /// four known ones.
        /// </summary>
        public class CPUIDmenu
        {
            public CPUIDmenu() { }
            public CPUIDmenu(int Cindex, String Cclass)
            {
                this.Cindex = Cindex;
                this.Cclass = Cclass;
            }
            public int Cindex { get; set; }
            public string Cclass { get; set; }
        }
        #endregion
        #region //====【BYTE INT】====
        /// <summary>
        /// Widens a byte to its unsigned value, 0 to 255.
        /// </summary>
        int ByteToint(byte In)
        {
            return Convert.ToInt32(In);
        }
        #endregion
        #region //====【視窗改變】====
        public void WindowsSize(int winno)
        {
            // Looks up the native handle by the window's title each time, so a title change
            // between calls is taken into account.
            IntPtr hWnd = FindWindow(null, win01.WinTitle);
            switch (winno)
            {
                // Hides only when the WPF window reports Visible and the handle was found; with
                // CPUIDint set to 1 it also asks the window to update its hardware monitor menu.
                case 1:     //hide
                    if (win01.Visibility == Visibility.Visible)
                        if (hWnd != IntPtr.Zero)
                        {
                            ShowWindow(hWnd, 0);
                            if (win01.CPUIDint == 1)
                                win01.SETxVIEW_HwmMenu(1);
                        }
                    break;
                // Passes command 6, which Win32 defines as SW_MINIMIZE; any winno other than 1, 2
                // or 3 does nothing.
                case 2:     //show
                    if (hWnd != IntPtr.Zero)
                        ShowWindow(hWnd, 6);
                    break;
                case 3:     //close
                    win01.Close();
                    break;
            }
        }
        #endregion
        #region //====【Menu切換】====

        /// <summary>
        /// Switches page by Tag: 0 home, 1 LED, 2 LCD, 3 and 4 further grids. When either LCD
        /// library check fails, only a message is set and no page changes. Leaving page 2 while
        /// LCDPlayMode is 0 first puts the LCD hardware back into edit mode.
        /// </summary>
        public void PageMenu_Home(int Tag)
        {
            if (!win01.classIIPage_LCD2.GetLCD_LibLF())
            {
                win01.LCD_SetMessage(Tag, win01.intPlayerPage);
            }
            else if (!win01.classIIPage_LCD2.GetLCD_LibSys())
            {
                win01.LCD_SetMessage(Tag, win01.intPlayerPage);
            }
            else
            {
                //切換LCD模式
                if ((win01.classIIUSBport.LCDPlayMode == 0) & (OldPageMenu == 2))
                    win01.LCDxHardware_ToEdit(1);

                // Every page grid is hidden before the one for Tag is shown, so at most one set of
                // page grids is visible; an unknown Tag leaves all of them hidden.
                HideAllPages();
                switch (Tag)
                {
                    case 0:
                        win01.G01B.Visibility = Visibility.Visible;
                        win01.G01C.Visibility = Visibility.Visible;
                        // The home page restarts the refresh chain when sensor monitoring is on,
                        // and every other page stops a running chain before its grid is shown.
                        Thread.Sleep(100);
                        win01.GETzUSB_LED();
                        if (win01.CPUIDint == 1)
                            CPUIDxDAstart();
                        break;
                    case 1:
                        if (boolDAst) CPUIDxDAstop();
                        win01.G02A.Visibility = Visibility.Visible;

                        // The LED menu list is initialised once, with a flag for whether the
                        // firmware text reads exactly "1.18"; while the text is still empty, LEDup
                        // stays true and a later visit tries again.
                        if (LEDup)
                        {
                            String fwVersion = win01.TextBlock_PageSET_FW.Text;
                            Console.WriteLine("now fw {0}", fwVersion);

                            if (fwVersion.Length > 0)
                            {
                                win01.classIIPage_LED.LightingColor_MenuList_Init(fwVersion.Equals("1.18"));
                                LEDup = false;
                            }
                        }

                        Thread.Sleep(100);
                        win01.SETxVIEW_LED();
                        break;
                    case 2:
                        if (boolDAst) CPUIDxDAstop();
                        win01.G02B.Visibility = Visibility.Visible;
                        Thread.Sleep(100);
                        win01.SETxVIEW_LCD();
                        break;
                    case 3:
                        if (boolDAst) CPUIDxDAstop();
                        win01.G02C.Visibility = Visibility.Visible;
                        break;
                    case 4:
                        if (boolDAst) CPUIDxDAstop();
                        win01.G02D.Visibility = Visibility.Visible;
                        break;
                }
                // Recorded even on the home page, so the LCD edit-mode switch above sees the real
                // previous page.
                OldPageMenu = Tag;
            }
        }
        /// <summary>
        /// Uses Hidden rather than Collapsed, so the grids keep their layout space.
        /// </summary>
        private void HideAllPages()
        {
            win01.G01B.Visibility = Visibility.Hidden;
            win01.G01C.Visibility = Visibility.Hidden;
            win01.G02A.Visibility = Visibility.Hidden;
            win01.G02B.Visibility = Visibility.Hidden;
            win01.G02C.Visibility = Visibility.Hidden;
            win01.G02D.Visibility = Visibility.Hidden;
        }

        #endregion
        #region //====【CPUID BUILD】====
        /// <summary>
        /// Caches the home page controls and the sensor references, then rebuilds the menu. With
        /// CPUIDint other than 1, ListSensorMenu is left empty and later refresh passes only redraw
        /// the fan panel.
        /// </summary>
        public void CPUIDxBuild()
        {
            phcc = win01.TextBlock_PageHome_CUPIDxClass;
            phcn = win01.TextBlock_PageHome_CUPIDxName;
            phug = win01.UniformGrid_PageHome_CUPID;
            ph01 = win01.TextBlock_PageHome_CUPID01;
            ph02 = win01.TextBlock_PageHome_CUPID02;
            ph03 = win01.TextBlock_PageHome_CUPID03;
            ph11 = win01.TextBlock_PageHome_CUPID11;
            ph12 = win01.TextBlock_PageHome_CUPID12;
            ph13 = win01.TextBlock_PageHome_CUPID13;
            ph21 = win01.TextBlock_PageHome_CUPID21;
            ph22 = win01.TextBlock_PageHome_CUPID22;
            ph23 = win01.TextBlock_PageHome_CUPID23;
            ph31 = win01.TextBlock_PageHome_CUPID31;
            ph32 = win01.TextBlock_PageHome_CUPID32;
            ph33 = win01.TextBlock_PageHome_CUPID33;
            ph41 = win01.TextBlock_PageHome_CUPID41;
            ph42 = win01.TextBlock_PageHome_CUPID42;
            ph43 = win01.TextBlock_PageHome_CUPID43;
            ph51 = win01.TextBlock_PageHome_CUPID51;
            ph52 = win01.TextBlock_PageHome_CUPID52;
            ph53 = win01.TextBlock_PageHome_CUPID53;

            // Fan panel that the refresh chain clears and fills on every pass.
            phFug = win01.UniformGrid_Home_HwmCustomize_Items;

            // Copies references, not lists, so later changes made inside those same list objects
            // are seen here; lists replaced on classII_CPUID3 are not, except the fan lists, which
            // each pass reads again.
            sENSORmbTEM = win01.classII_CPUID3.sENSORmbTEM;
            sENSORmbUTI = win01.classII_CPUID3.sENSORmbUTI;
            sENSORcpuTEM = win01.classII_CPUID3.sENSORcpuTEM;
            sENSORcpuUTI = win01.classII_CPUID3.sENSORcpuUTI;
            sENSORcpuCLO = win01.classII_CPUID3.sENSORcpuCLO;
            sENSORcpuPOW = win01.classII_CPUID3.sENSORcpuPOW;
            sENSORcpuVOL = win01.classII_CPUID3.sENSORcpuVOL;
            sENSORcpuCLO2 = win01.classII_CPUID3.sENSORcpuCLO2;
            sENSORcpuVOL2 = win01.classII_CPUID3.sENSORcpuVOL2;
            ListSensorGpuTEM = win01.classII_CPUID3.ListSensorGpuTEM;
            ListSensorGpuUTI = win01.classII_CPUID3.ListSensorGpuUTI;
            ListSensorGpuCLO = win01.classII_CPUID3.ListSensorGpuCLO;
            ListSensorGpuVOL = win01.classII_CPUID3.ListSensorGpuVOL;
            ListSensorGpuCLO2 = win01.classII_CPUID3.ListSensorGpuCLO2;
            ListSensorDriveTEM = win01.classII_CPUID3.ListSensorDriveTEM;
            ListSensorDriveUTI = win01.classII_CPUID3.ListSensorDriveUTI;
            ListSensorDriveTEM2 = win01.classII_CPUID3.ListSensorDriveTEM2;
            ListSensorDriveUTI2 = win01.classII_CPUID3.ListSensorDriveUTI2;
            ListSensorMemoryTEM = win01.classII_CPUID3.ListSensorMemoryTEM;
            ListSensorFan = win01.classII_CPUID3.ListSensorFan;
            ListSensorFanPWM = win01.classII_CPUID3.ListSensorFanPWM;
            ListSensorFanMax = win01.classII_CPUID3.ListSensorFanMax;

            // Counter shared with AddMenuButton; it gives each button's Tag its position, e.g. CPU
            // 0, two GPUs 1 and 2, then the first drive 3.
            int CPUIDmenuCount = 0;
            ListSensorMenu = new List<CPUIDmenu>();
            // Menu order is one CPU entry, one entry per GPU temperature sensor, then one per item
            // of ListSensorDriveTEM2; no RAM entry is added here.
            if (win01.CPUIDint == 1)
            {
                win01.StackPanel_PageMenuHome_CPUID_Main.Children.Clear();
                AddMenuButton("RadioButton-PageMenuHomeCPUISMenu-CPU");
                // The GPU count comes from the temperature list alone, so the load, clock and
                // voltage lists need at least as many items for UpdateGpu.
                int GPUx = ListSensorGpuTEM.Count;
                for (int i = 0; i < GPUx; i++)
                    AddMenuButton("RadioButton-PageMenuHomeCPUISMenu-GPU", i);
                int DRIVEx = ListSensorDriveTEM.Count;
                int DRIVExDD = ListSensorDriveTEM2.Count;
                for (int i = 0; i < DRIVExDD; i++)
                    AddMenuButton("RadioButton-PageMenuHomeCPUISMenu-DRIVE", i);
                int MEMORYx = ListSensorMemoryTEM.Count;
            }

            #region //====[FUNCTION 切換]====
            ///<summary>新增CPUID選單按鈕</summary>
            void AddMenuButton(string style, int i = 0)
            {
                // Button, Tag and menu record are added together so the panel child, the Tag and
                // the ListSensorMenu position all carry the same number.
                RadioButton radioButton = new RadioButton();
                radioButton.Style = (Style)win01.FindResource(style);
                radioButton.Tag = CPUIDmenuCount;
                radioButton.Checked += win01.RadioButton_Checked_PageMenu_CPUID;
                win01.StackPanel_PageMenuHome_CPUID_Main.Children.Add(radioButton);
                string sensorClass = "";
                switch (style)
                {
                    case "RadioButton-PageMenuHomeCPUISMenu-CPU":
                        sensorClass = "cpu";
                        break;
                    case "RadioButton-PageMenuHomeCPUISMenu-GPU":
                        sensorClass = "gpu";
                        break;
                    case "RadioButton-PageMenuHomeCPUISMenu-DRIVE":
                        sensorClass = "drive";
                        break;
                    case "RadioButton-PageMenuHomeCPUISMenu-RAM":
                        sensorClass = "memory";
                        break;
                }
                // i is the device index within its class, so the second GPU gets Cindex 1 while
                // its Tag is 2 when one CPU entry precedes it.
                ListSensorMenu.Add(new CPUIDmenu(i, sensorClass));
                CPUIDmenuCount++;
            }
            #endregion
        }
        ///<summary>自訂義風扇顯示內容</summary>
        private void AddFanItem(String name, String value)
        {
            //noname
            if (name.Length == 0)
                return;
            // Each fan row is a horizontal StackPanel with a fan icon and a vertical pair of name
            // and value TextBlocks; rows are appended in call order.
            StackPanel stackPanelMain = new StackPanel();
            Path pathItem = new Path();
            StackPanel stackPanelX = new StackPanel();
            TextBlock tb0 = new TextBlock();
            TextBlock tb1 = new TextBlock();

            tb0.FontSize = 18;
            tb0.Style = (Style)win01.FindResource("TextBlock-WB14");
            tb1.FontSize = 18;
            tb1.Style = (Style)win01.FindResource("TextBlock-WB14");
            tb0.Text = name;
            tb1.Text = value;
            stackPanelX.Children.Add(tb0);
            stackPanelX.Children.Add(tb1);

            pathItem.Style = (Style)win01.FindResource("PathIcon");
            pathItem.Data = (Geometry)win01.FindResource("SVG-FAN");
            pathItem.StrokeThickness = 0.1;
            // Converts the hex colour string through WPF's BrushConverter into a SolidColorBrush.
            pathItem.Fill = (SolidColorBrush)new BrushConverter().ConvertFromString("#FF7E84A3");
            pathItem.Margin = new Thickness(11.3, 0, 20.4, 0);

            stackPanelMain.Orientation = Orientation.Horizontal;
            stackPanelMain.MinHeight = 58;
            stackPanelMain.Margin = new Thickness(0, 0, 0, 15);
            stackPanelMain.Children.Add(pathItem);
            stackPanelMain.Children.Add(stackPanelX);
            phFug.Children.Add(stackPanelMain);
        }
        ///<summary>切換CPUID(0)</summary>
        private void SetSlot0(string name = "", string value = "", string unit = "",
            string label = "")
        {
            // Slot N is the N-th child of phug and must be a StackPanel; the texts are written
            // even when the slot is hidden.
            phsp = (phug.Children[0] as StackPanel);
            // A slot is hidden when either its name or its unit is empty, so SetSlot4("", "", "",
            // "") clears slot 4 from view.
            if ((name == "") | (unit == ""))
                phsp.Visibility = Visibility.Hidden;
            else
                phsp.Visibility = Visibility.Visible;
            ph01.Text = value;
            ph02.Text = unit;
            ph03.Text = label;
        }
        ///<summary>切換CPUID(1)</summary>
        private void SetSlot1(string name = "", string value = "", string unit = "",
            string label = "")
        {
            phsp = (phug.Children[1] as StackPanel);
            if ((name == "") | (unit == ""))
                phsp.Visibility = Visibility.Hidden;
            else
                phsp.Visibility = Visibility.Visible;
            ph11.Text = value;
            ph12.Text = unit;
            ph13.Text = label;
        }
        ///<summary>切換CPUID(2)</summary>
        private void SetSlot2(string name = "", string value = "", string unit = "",
            string label = "")
        {
            phsp = (phug.Children[2] as StackPanel);
            if ((name == "") | (unit == ""))
                phsp.Visibility = Visibility.Hidden;
            else
                phsp.Visibility = Visibility.Visible;
            ph21.Text = value;
            ph22.Text = unit;
            ph23.Text = label;
        }
        ///<summary>切換CPUID(3)</summary>
        private void SetSlot3(string name = "", string value = "", string unit = "",
            string label = "")
        {
            phsp = (phug.Children[3] as StackPanel);
            if ((name == "") | (unit == ""))
                phsp.Visibility = Visibility.Hidden;
            else
                phsp.Visibility = Visibility.Visible;
            ph31.Text = value;
            ph32.Text = unit;
            ph33.Text = label;
        }
        ///<summary>切換CPUID(4)</summary>
        private void SetSlot4(string name = "", string value = "", string unit = "",
            string label = "")
        {
            phsp = (phug.Children[4] as StackPanel);
            if ((name == "") | (unit == ""))
                phsp.Visibility = Visibility.Hidden;
            else
                phsp.Visibility = Visibility.Visible;
            ph41.Text = value;
            ph42.Text = unit;
            ph43.Text = label;
        }
        ///<summary>切換CPUID(5)</summary>
        private void SetSlot5(string name = "", string value = "", string unit = "",
            string label = "")
        {
            phsp = (phug.Children[5] as StackPanel);
            if ((name == "") | (unit == ""))
                phsp.Visibility = Visibility.Hidden;
            else
                phsp.Visibility = Visibility.Visible;
            ph51.Text = value;
            ph52.Text = unit;
            ph53.Text = label;
        }
        /// <summary>
        /// Returns the value in the user's unit and sets TemperatureUnit to match; User_Temperature
        /// 0 keeps Celsius and any other value converts to Fahrenheit.
        /// </summary>
        private float ToUserTemperature(float celsius)
        {
            TemperatureUnit = "°C";
            if (win01.classII_File.User_Temperature == 0)
                return celsius;
            else
            {
                TemperatureUnit = "°F";
                // Example: 40 °C gives 9/5 × 40 + 32 = 104 °F.
                return (9f / 5f) * celsius + 32;
            }
        }
        /// <summary>
        /// Selects which menu entry gets the detail slots; when a chain is already running only the
        /// index changes and the next pass uses it.
        /// </summary>
        public void CPUIDxTh(int index)
        {
            CPUIDxTh_index = index;
            CPUIDxDAstart();
        }

        /// <summary>
        /// Does nothing when a chain is running, so repeated home page visits do not start extra
        /// chains.
        /// </summary>
        public void CPUIDxDAstart()
        {
            if (!boolDAst)
            {
                // Fresh events for the new chain; the pause event starts signalled so the first
                // pass does not block.
                P_ShutDownEvent = new ManualResetEvent(false);
                P_PauseEvent = new ManualResetEvent(true);

                boolDAst = true;
                CPUIDxDArun(P_ShutDownEvent);
            }
        }
        /// <summary>
        /// Setting the pause event lets a pass waiting in WaitOne go on. Setting the shutdown event
        /// makes that chain's pass not schedule another, and boolDAst is cleared at once, so a
        /// start before that pass ends begins a new chain.
        /// </summary>
        public void CPUIDxDAstop()
        {
            P_PauseEvent.Reset();
            P_PauseEvent.Set();
            P_ShutDownEvent.Set();
            boolDAst = false;
        }
        public void CPUIDxDArun(ManualResetEvent shutDown)
        {
            // Each pass runs on the thread pool and ends by calling CPUIDxDArun again after the
            // delay, so there is no loop on one thread. The chain stops only when a pass sees its
            // own shutdown event set; a newer chain has its own event.
            _ = Task.Run(async () =>
            {
                try
                {
                    // Position in the menu, used both to find the matching radio button child and
                    // to decide whether this entry gets the detail slots.
                    int menuCount = 0;
                    foreach (CPUIDmenu menu in ListSensorMenu)
                    {
                        int deviceIndex = menu.Cindex;
                        String sensorClass = menu.Cclass;
                        // Only one entry per pass has showDetail true; with CPUIDxTh_index 2 that
                        // is the third menu entry.
                        bool showDetail = menuCount == CPUIDxTh_index;
                        //溫度摘要
                        win01.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(delegate
                        {
                            // Runs synchronously on the UI thread, so TB10 and TB11 point at this
                            // entry's controls before the Update call below uses them.
                            var OneRadioButton =
                            win01.StackPanel_PageMenuHome_CPUID_Main.Children[menuCount] as RadioButton;
                            var sp = UtilsChildVisual(OneRadioButton, "System.Windows.Controls.StackPanel") as StackPanel;
                            if (sp != null)
                            {
                                // Expects the button template's first StackPanel to hold a
                                // StackPanel at index 1 whose own child at index 1 holds the
                                // temperature and load TextBlocks; when no StackPanel is found,
                                // TB10 and TB11 keep the previous entry's controls.
                                var spp = sp.Children[1] as StackPanel;
                                var spCCtem = spp.Children[1] as StackPanel;
                                TB10 = spCCtem.Children[0] as TextBlock;
                                TB11 = spCCtem.Children[1] as TextBlock;
                            }
                        }));

                        // A Cclass of "" matches no case, so that entry only retargets TB10 and
                        // TB11.
                        switch (sensorClass)
                        {
                            case "cpu":
                                UpdateCpu(showDetail);
                                break;
                            case "gpu":
                                UpdateGpu(showDetail, deviceIndex);
                                break;
                            case "drive":
                                UpdateDrive(showDetail, deviceIndex);
                                break;
                            case "memory":
                                UpdateMemory(showDetail, deviceIndex);
                                break;
                        }
                        menuCount++;
                    }

                    // Fan lists are read again from classII_CPUID3 every pass, unlike the lists
                    // cached in CPUIDxBuild.
                    ListSensorFan = win01.classII_CPUID3.ListSensorFan;
                    ListSensorFanPWM = win01.classII_CPUID3.ListSensorFanPWM;
                    ListSensorFanMax = win01.classII_CPUID3.ListSensorFanMax;
                    win01.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(delegate
                    {
                        //自訂義風扇顯示內容
                        phFug.Children.Clear();
                        // Each fan value is rounded to a whole number and followed by its unit,
                        // e.g. 1234.6 with unit "RPM" shows "1235RPM"; nameless sensors are
                        // skipped by AddFanItem.
                        if ((ListSensorFan.Count + ListSensorFanPWM.Count) > 0)
                        {
                            foreach (ClassII_CPUID3.SENSOR item in ListSensorFan)
                                AddFanItem(item.sensorName, item.Value.ToString("0") + item.sensorValueUnit);
                            foreach (ClassII_CPUID3.SENSOR item in ListSensorFanPWM)
                                AddFanItem(item.sensorName, item.Value.ToString("0") + item.sensorValueUnit);
                        }
                    }));

                    // Blocks while the current pause event is reset; after the wait, a set
                    // shutdown event ends this chain before any further delay.
                    P_PauseEvent.WaitOne();
                    if (shutDown.WaitOne(0))
                        return;

                    // The delay sits between passes, so a pass plus InforDelay sets the refresh
                    // period, about 250 ms plus the pass time.
                    await Task.Delay(InforDelay);

                    if (!shutDown.WaitOne(0))
                        CPUIDxDArun(shutDown);
                }
                catch (Exception e)
                {
                    Console.WriteLine("CPUIDxDA Exception");
                    Console.WriteLine(e);
                    // A failed pass does not end the chain: the next pass follows after the delay.
                    await Task.Delay(InforDelay);
                    if (!shutDown.WaitOne(0))
                        CPUIDxDArun(shutDown);
                }
            });

        }
        public void CPUIDxMenuPage(int page)
        {
        }
        /// <summary>
        /// Reads the CPU sensors on the pool thread and writes the UI through the dispatcher; the
        /// summary shows whole-degree temperature and load with one decimal, e.g. 45.7 and 12.34
        /// give "46°C" and "12.3%" if the load unit is "%".
        /// </summary>
        private void UpdateCpu(bool showDetail)
        {
            // Converting first also sets TemperatureUnit, which both dispatcher blocks below read.
            float TemV = ToUserTemperature(sENSORcpuTEM.Value);
            win01.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(delegate
            {//溫度摘要
                TB10.Text = TemV.ToString("0") + TemperatureUnit;
                TB11.Text = sENSORcpuUTI.Value.ToString("0.0") + sENSORcpuUTI.sensorValueUnit;
            }));

            // Entries that are not selected update only their summary.
            if (showDetail == false)
                return;

            win01.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(delegate
            {
                phcc.Text = "CPU";  //分類
                phcn.Text = sENSORcpuTEM.deviceName;     //名稱
                SetSlot0(sENSORcpuTEM.sensorName, TemV.ToString("0"), TemperatureUnit, "Temperature");
                SetSlot1(sENSORcpuUTI.sensorName, sENSORcpuUTI.Value.ToString("0.0"), sENSORcpuUTI.sensorValueUnit, "Load");

                #region //時鐘找最大值
                // Keeps the largest value among the clock sensors that have a name; when no sensor
                // has one, clockName stays empty and slot 2 is hidden.
                float maxClock = 0;
                string clockName = "";
                foreach (ClassII_CPUID3.SENSOR sensor in sENSORcpuCLO2.Lsensor)
                {
                    string sensorName = sensor.sensorName;
                    if (sensorName.Length == 0)
                        continue;

                    float MaxValue = sensor.Value;

                    maxClock = MaxValue > maxClock ? MaxValue : maxClock;
                    clockName = sensorName;
                }

                // Clock is shown as a whole number with the unit of the clock group.
                SetSlot2(clockName, maxClock.ToString("0"), sENSORcpuCLO2.sensorValueUnit, "Clock");
                #endregion

                SetSlot3(sENSORcpuPOW.sensorName, sENSORcpuPOW.Value.ToString("0.0"), sENSORcpuPOW.sensorValueUnit, "Power");

                #region //電壓區

                // Takes the first voltage sensor whose name contains "max" in any letter case;
                // when none does, the name stays empty and slot 4 is hidden.
                float voltage = 0;
                string voltageName = "";
                foreach (ClassII_CPUID3.SENSOR sensor in sENSORcpuVOL2.Lsensor)
                {
                    string sensorName = sensor.sensorName;
                    if (sensorName.ToLower().Contains("max"))
                    {
                        voltage = sensor.Value;
                        voltageName = sensorName;
                        break;
                    }
                    voltage = 0;
                    voltageName = "";
                }

                // Voltage is shown with three decimals, e.g. 1.2345 gives "1.235", using the unit
                // of sENSORcpuVOL.
                SetSlot4(voltageName, voltage.ToString("0.000"), sENSORcpuVOL.sensorValueUnit, "Voltage");
                #endregion
                // The CPU view uses slots 0 to 4, so slot 5 is hidden.
                SetSlot5("", "", "", "");
            }));
        }
        private void UpdateGpu(bool showDetail, int I)
        {
            // Converting first also sets TemperatureUnit, which both dispatcher blocks below read.
            float TemV = ToUserTemperature(ListSensorGpuTEM[I].Value);

            win01.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(delegate
            {//溫度摘要
                TB10.Text = TemV.ToString("0")+ TemperatureUnit;
                TB11.Text = ListSensorGpuUTI[I].Value.ToString("0.0") + ListSensorGpuUTI[I].sensorValueUnit;
            }));

            if (showDetail == false)
                return;

            win01.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(delegate
            {
                phcc.Text = "GPU";
                phcn.Text = ListSensorGpuTEM[I].deviceName;     //名稱
                SetSlot0(ListSensorGpuTEM[I].sensorName, TemV.ToString("0"), TemperatureUnit, "Temperature");
                SetSlot1(ListSensorGpuUTI[I].sensorName, ListSensorGpuUTI[I].Value.ToString("0.0"), ListSensorGpuUTI[I].sensorValueUnit, "Load");
                // Slots 0 to 3 show temperature, load, clock and voltage, and slots 4 and 5 are
                // hidden.
                SetSlot2(ListSensorGpuCLO[I].sensorName, ListSensorGpuCLO[I].Value.ToString("0"), ListSensorGpuCLO[I].sensorValueUnit, "Clock");
                SetSlot3(ListSensorGpuVOL[I].sensorName, ListSensorGpuVOL[I].Value.ToString("0.000"), ListSensorGpuVOL[I].sensorValueUnit, "Voltage");
                SetSlot4("", "", "", "");
                SetSlot5("", "", "", "");
            }));
        }
        private void UpdateDrive(bool showDetail, int I)
        {
            // Temperature comes from ListSensorDriveTEM2 and load from the child sensors of
            // ListSensorDriveUTI2 at the same index.
            float TemV = ToUserTemperature(ListSensorDriveTEM2[I].Value);

            List < ClassII_CPUID3.SENSOR > DRIVEThese = ListSensorDriveUTI2[I].Lsensor;
            float UTIactV = 0;
            String UTIactN = "";
            // Matches child names equal to "activity" in any letter case; the last match wins, and
            // with no match the value stays 0 and the name stays empty.
            foreach (ClassII_CPUID3.SENSOR item in DRIVEThese)
            {
                string TheseName = item.sensorName;
                if (TheseName.ToLower().Equals("activity"))
                {
                    UTIactN = TheseName;
                    UTIactV = item.Value;
                }
            }
            win01.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(delegate
            {//溫度摘要
                TB10.Text = TemV.ToString("0") + TemperatureUnit;
                // The unit comes from the group object, not the matching child sensor.
                TB11.Text = UTIactV.ToString("0.0") + ListSensorDriveUTI2[I].sensorValueUnit;
            }));
            if (showDetail == false)
                return;

            win01.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(delegate
            {
                phcc.Text = "DEVICE";
                phcn.Text = ListSensorDriveTEM2[I].deviceName;     //名稱
                SetSlot0(ListSensorDriveTEM2[I].sensorName, TemV.ToString("0"), TemperatureUnit, "Temperature");
                SetSlot1(UTIactN, UTIactV.ToString("0.0"), ListSensorDriveUTI2[I].sensorValueUnit, "Load");
                SetSlot2("", "", "", "");
                SetSlot3("", "", "", "");
                SetSlot4("", "", "", "");
                SetSlot5("", "", "", "");
            }));
        }
        /// <summary>
        /// Same layout as UpdateDrive, but reads the plain drive lists; the refresh chain does not
        /// call it.
        /// </summary>
        private void UpdateDriveLegacy(bool showDetail, int I)
        {
            float TemV = ToUserTemperature(ListSensorDriveTEM[I].Value);
            win01.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(delegate
            {//溫度摘要
                TB10.Text = TemV.ToString("0") + TemperatureUnit;
                TB11.Text = ListSensorDriveUTI[I].Value.ToString("0.0") + ListSensorDriveUTI[I].sensorValueUnit;
            }));
            if (showDetail == false)
                return;

            win01.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(delegate
            {
                phcc.Text = "DEVICE";
                phcn.Text = ListSensorDriveTEM[I].deviceName;     //名稱
                SetSlot0(TemV.ToString("0"), TemperatureUnit, "Temperature", "");
                SetSlot1(ListSensorDriveUTI[I].Value.ToString("0.0"), ListSensorDriveUTI[I].sensorValueUnit, "Clock", "");
                SetSlot2("", "", "", "");
                SetSlot3("", "", "", "");
                SetSlot4("", "", "", "");
                SetSlot5("", "", "", "");
            }));
        }
        /// <summary>
        /// Writes only the summary temperature, with the sensor's own unit and no
        /// Celsius-to-Fahrenheit conversion; selected entries get no detail slots.
        /// </summary>
        private void UpdateMemory(bool showDetail, int I)
        {
            win01.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(delegate
            {//溫度摘要
                // The value is shown as a whole number, e.g. 38.6 gives "39".
                TB10.Text = ListSensorMemoryTEM[I].Value.ToString("0") + ListSensorMemoryTEM[I].sensorValueUnit;
            }));
            if (showDetail == false)
                return;
        }
        #endregion
        #region //=====[待機訊息]====
        /// <summary>
        /// Caches the status panel controls and builds the two bitmaps and two brushes once, so the
        /// setters below only swap references.
        /// </summary>
        void B522Message_Init()
        {
            B522MessageIcon = win01.Path_HomeB522MessageIcon;

            StackPanel Sp = win01.StackPanel_HomeB522Message;
            // StackPanel_HomeB522Message must have at least five children; a child that is not a
            // TextBlock yields null here.
            TextBlock_B522Message01 = Sp.Children[0] as TextBlock;
            TextBlock_B522Message02 = Sp.Children[1] as TextBlock;
            TextBlock_B522Message03 = Sp.Children[2] as TextBlock;
            TextBlock_B522Message04 = Sp.Children[3] as TextBlock;
            TextBlock_B522Message05 = Sp.Children[4] as TextBlock;
            B522MessageImg = win01.Image_HomeB522Message;

            // BeginInit and EndInit bracket the UriSource assignment, as BitmapImage requires, and
            // the image is loaded from the application's resources through a pack URI.
            BitmapImage_B522MessageColor = new System.Windows.Media.Imaging.BitmapImage();
            BitmapImage_B522MessageColor.BeginInit();
            BitmapImage_B522MessageColor.UriSource = new Uri("pack://application:,,,/Img/M3-240U small.png");
            BitmapImage_B522MessageColor.EndInit();

            BitmapImage_B522MessageGrey = new System.Windows.Media.Imaging.BitmapImage();
            BitmapImage_B522MessageGrey.BeginInit();
            BitmapImage_B522MessageGrey.UriSource = new Uri("pack://application:,,,/Img/M3-240U gray small.png");
            BitmapImage_B522MessageGrey.EndInit();

            // Brushes parsed once from hex strings: the light one is the icon fill, the black one
            // the usual icon stroke.
            SolidColorBrush_Color = (SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFromString("#E6E9F4");
            SolidColorBrush_Null = (SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFromString("#000000");
        }
        /// <summary>
        /// Reads a device status buffer: empty means disconnected, byte 2 selects motherboard sync
        /// when 0, otherwise bytes 3 to 6 hold effect, brightness, speed and direction.
        /// </summary>
        public void B522Message_SetUI(byte[] buf)
        {
            // A non-empty buffer shorter than 3 bytes, or shorter than 7 with a non-zero type,
            // throws IndexOutOfRangeException.
            int BUFlen = buf.Length;

            //設備未連結
            if (BUFlen == 0)
            {
                B522Message_Exit();
                return;
            }

            //設備類型
            byte TYPE = buf[2];

            if (TYPE == 0x00)
            {
                //同步主機板
                B522Message_MB();
            }
            else
            {
                //燈光效果
                byte THEeffect = buf[3];
                // Brightness and speed are passed as raw bytes; B522Message_Light adds 1 before
                // showing them.
                byte THEbright = buf[4];
                byte THEspeed = buf[5];
                byte THEdirect = buf[6];

                B522Message_Light(THEeffect, THEbright, THEspeed, THEdirect);
            }
        }
        /// <summary>
        /// Effect 0x1D shows the off text with the grey image and leaves the icon as it was; any
        /// other effect shows all five lines with the colour image.
        /// </summary>
        public void B522Message_Light(byte Ef, byte Br, byte Sp, byte Di)
        {
            // In the off case only the first line stays visible.
            if (Ef == 0X1D)
            {
                TextBlock_B522Message01.Text = "Presets - Off";
                TextBlock_B522Message02.Visibility = Visibility.Hidden;
                TextBlock_B522Message03.Visibility = Visibility.Hidden;
                TextBlock_B522Message04.Visibility = Visibility.Hidden;
                TextBlock_B522Message05.Visibility = Visibility.Hidden;
                B522MessageImg.Source = BitmapImage_B522MessageGrey;
            }
            else
            {
                TextBlock_B522Message02.Visibility = Visibility.Visible;
                TextBlock_B522Message03.Visibility = Visibility.Visible;
                TextBlock_B522Message04.Visibility = Visibility.Visible;
                TextBlock_B522Message05.Visibility = Visibility.Visible;

                B522MessageIcon.Data = (Geometry)win01.FindResource("SVG-ProLight");
                B522MessageIcon.StrokeThickness = 0.1;
                B522MessageIcon.Fill = SolidColorBrush_Color;
                B522MessageIcon.Stroke = SolidColorBrush_Null;

                TextBlock_B522Message01.Text = "Lighting Effect";
                TextBlock_B522Message02.Text = "Presets - " + GETclassIIPage_LED.Lighting_ID2Name(Ef);
                // Brightness and speed are shown one higher than the byte, e.g. 0 shows "1" and 4
                // shows "5".
                TextBlock_B522Message03.Text = "Brightness - " + (ByteToint(Br) + 1).ToString();
                TextBlock_B522Message04.Text = "Speed - " + (ByteToint(Sp) + 1).ToString();
                // Direction byte 0 shows "Right" and any other value shows "Left".
                TextBlock_B522Message05.Text = "Direction - " + ((Di == 0) ? "Right" : "Left");
                B522MessageImg.Source = BitmapImage_B522MessageColor;
            }
        }
        /// <summary>
        /// Shows the motherboard sync state: one text line, the colour image and an icon whose
        /// stroke uses the same light brush as its fill.
        /// </summary>
        public void B522Message_MB()
        {
            B522MessageIcon.Data = (Geometry)win01.FindResource("SVG-ProMB");
            B522MessageIcon.StrokeThickness = 0.1;
            B522MessageIcon.Fill = SolidColorBrush_Color;
            // Stroke and fill share one brush here, while the other states use the black brush for
            // the stroke.
            B522MessageIcon.Stroke = SolidColorBrush_Color;

            TextBlock_B522Message01.Text = "Sync with Motherboard";
            TextBlock_B522Message02.Visibility = Visibility.Hidden;
            TextBlock_B522Message03.Visibility = Visibility.Hidden;
            TextBlock_B522Message04.Visibility = Visibility.Hidden;
            TextBlock_B522Message05.Visibility = Visibility.Hidden;
            B522MessageImg.Source = BitmapImage_B522MessageColor;
        }
        /// <summary>
        /// Shows the disconnected state, used when B522Message_SetUI gets an empty buffer: offline
        /// icon, grey image and a single text line.
        /// </summary>
        public void B522Message_Exit()
        {
            B522MessageIcon.Data = (Geometry)win01.FindResource("SVG-ProOffline");
            B522MessageIcon.StrokeThickness = 0.1;
            B522MessageIcon.Fill = SolidColorBrush_Color;
            B522MessageIcon.Stroke = SolidColorBrush_Null;
            B522MessageImg.Source = BitmapImage_B522MessageGrey;

            TextBlock_B522Message01.Text = "Disconnection";
            TextBlock_B522Message02.Visibility = Visibility.Hidden;
            TextBlock_B522Message03.Visibility = Visibility.Hidden;
            TextBlock_B522Message04.Visibility = Visibility.Hidden;
            TextBlock_B522Message05.Visibility = Visibility.Hidden;
        }
        #endregion
    }
}
