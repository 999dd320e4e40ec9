/*
 * Drives the main window's home page: it switches between pages, shows or hides the window, and
 * refreshes hardware readings about once a second. The constructor caches the page's panels and
 * text blocks by fixed child index, so the XAML order must keep those positions. MenuPage_V picks
 * a page and either calls the window's InitHome_HwmMenu or stops the loops. HwmMenu_V picks CPU,
 * GPU or device, asks the old menu loop to stop, and queues AsyncHwmSt, which waits for that loop
 * to exit before starting the matching one; a separate fan loop fills up to nine fan tiles. Each
 * loop is queued on the window's dispatcher, so it runs on the UI thread and reads the shared
 * monitor object between one-second awaits. Stopping is cooperative, through shutdown events and
 * the On flags that the loops clear themselves.
 */
using TortaVik.Class;
using System;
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
using Window = System.Windows.Window;

namespace TortaVik.Windows_01Home
{
    public class ClassPAGE_HOME
    {
        /// <summary>
        /// Main window, taken from the application properties; every control this class touches is
        /// reached through it.
        /// </summary>
        private Window01Home win01;
        private Class_File class_File;
        /// <summary>
        /// Shared monitor whose readings the loops display. HwmMenu_V reads it from the window
        /// again, so a monitor the window assigns after construction is still picked up.
        /// </summary>
        private Class_Hwmonitor class_Hwmonitor;

        /// <summary>
        /// Header text blocks above the detail tiles: the category label set by the Draw methods
        /// and the device name rewritten by the Show methods on every tick.
        /// </summary>
        private TextBlock ItemsClassType;
        private TextBlock ItemsClassName;

        /// <summary>
        /// Controls of the three summary entries, cached by HwmMenu_UIinit. tb0 is only recolored;
        /// sptb0 and sptb2 receive the load and clock text written by HwmMenuData.
        /// </summary>
        private StackPanel SpHoMe01;
        private StackPanel SpHoMe01_SP;
        private StackPanel SpHoMe01_SPsp;
        private TextBlock SpHoMe01_SPtb0;
        private TextBlock SpHoMe01_SPsptb0;
        private TextBlock SpHoMe01_SPsptb2;
        private StackPanel SpHoMe02;
        private StackPanel SpHoMe02_SP;
        private StackPanel SpHoMe02_SPsp;
        private TextBlock SpHoMe02_SPtb0;
        private TextBlock SpHoMe02_SPsptb0;
        private TextBlock SpHoMe02_SPsptb2;
        private StackPanel SpHoMe03;
        private StackPanel SpHoMe03_SP;
        private StackPanel SpHoMe03_SPsp;
        private TextBlock SpHoMe03_SPtb0;
        private TextBlock SpHoMe03_SPsptb0;
        private TextBlock SpHoMe03_SPsptb2;

        /// <summary>
        /// Six detail tiles in the items grid. In each tile, SpTxt01 holds the number, SpTxt02 the
        /// unit and Txt the label, as written by the Draw and Show methods.
        /// </summary>
        private StackPanel HoMeItemsChilds_01;
        private StackPanel HoMeItCh_01Sp;
        private TextBlock HoMeItCh_01SpTxt01;
        private TextBlock HoMeItCh_01SpTxt02;
        private TextBlock HoMeItCh_01Txt;
        private StackPanel HoMeItemsChilds_02;
        private StackPanel HoMeItCh_02Sp;
        private TextBlock HoMeItCh_02SpTxt01;
        private TextBlock HoMeItCh_02SpTxt02;
        private TextBlock HoMeItCh_02Txt;
        private StackPanel HoMeItemsChilds_03;
        private StackPanel HoMeItCh_03Sp;
        private TextBlock HoMeItCh_03SpTxt01;
        private TextBlock HoMeItCh_03SpTxt02;
        private TextBlock HoMeItCh_03Txt;
        private StackPanel HoMeItemsChilds_04;
        private StackPanel HoMeItCh_04Sp;
        private TextBlock HoMeItCh_04SpTxt01;
        private TextBlock HoMeItCh_04SpTxt02;
        private TextBlock HoMeItCh_04Txt;
        private StackPanel HoMeItemsChilds_05;
        private StackPanel HoMeItCh_05Sp;
        private TextBlock HoMeItCh_05SpTxt01;
        private TextBlock HoMeItCh_05SpTxt02;
        private TextBlock HoMeItCh_05Txt;
        private StackPanel HoMeItemsChilds_06;
        private StackPanel HoMeItCh_06Sp;
        private TextBlock HoMeItCh_06SpTxt01;
        private TextBlock HoMeItCh_06SpTxt02;
        private TextBlock HoMeItCh_06Txt;

        /// <summary>
        /// Nine fan tiles from the customize grid, each with a name text (Tb0) and a speed text
        /// (Tb1); ShowFanValues fills them in list order.
        /// </summary>
        private StackPanel HoFaUnSp0;
        private StackPanel HoFaUnSp1;
        private StackPanel HoFaUnSp2;
        private StackPanel HoFaUnSp3;
        private StackPanel HoFaUnSp4;
        private StackPanel HoFaUnSp5;
        private StackPanel HoFaUnSp6;
        private StackPanel HoFaUnSp7;
        private StackPanel HoFaUnSp8;
        private TextBlock HoFaUnSp0SpTb0;
        private TextBlock HoFaUnSp1SpTb0;
        private TextBlock HoFaUnSp2SpTb0;
        private TextBlock HoFaUnSp3SpTb0;
        private TextBlock HoFaUnSp4SpTb0;
        private TextBlock HoFaUnSp5SpTb0;
        private TextBlock HoFaUnSp6SpTb0;
        private TextBlock HoFaUnSp7SpTb0;
        private TextBlock HoFaUnSp8SpTb0;
        private TextBlock HoFaUnSp0SpTb1;
        private TextBlock HoFaUnSp1SpTb1;
        private TextBlock HoFaUnSp2SpTb1;
        private TextBlock HoFaUnSp3SpTb1;
        private TextBlock HoFaUnSp4SpTb1;
        private TextBlock HoFaUnSp5SpTb1;
        private TextBlock HoFaUnSp6SpTb1;
        private TextBlock HoFaUnSp7SpTb1;
        private TextBlock HoFaUnSp8SpTb1;

        /// <summary>
        /// Finds a top-level window by title alone, because the class name passed is null; returns
        /// IntPtr.Zero when no window matches.
        /// </summary>
        [DllImport("USER32.DLL", CharSet = CharSet.Unicode)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// Win32 ShowWindow; WindowsSize passes 0, the hide command.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);


        /// <summary>
        /// IconT marks the selected menu entry; IconF and TxtF paint the icons and text of
        /// unselected entries.
        /// </summary>
        private System.Windows.Media.SolidColorBrush IconT = (SolidColorBrush)new BrushConverter().ConvertFromString("#FFE6E9F4");
        private System.Windows.Media.SolidColorBrush IconF = (SolidColorBrush)new BrushConverter().ConvertFromString("#FF7E84A3");
        private System.Windows.Media.SolidColorBrush TxtF = (SolidColorBrush)new BrushConverter().ConvertFromString("#FF707070");

        /// <summary>
        /// Pause between loop ticks, in milliseconds. Each tick also spends time updating controls,
        /// so the real period is slightly over one second.
        /// </summary>
        private int Hwm_DelayTime_1s = 1000;
        /// <summary>
        /// Temperature unit suffix written into the first detail tile by every Draw method.
        /// </summary>
        private string Temperature_C = "°C";
        private string Temperature_F = "°F";

        /// <summary>
        /// Short-lived thread whose only job is to queue AsyncHwmSt onto the UI dispatcher.
        /// </summary>
        private Thread HwmSt_thread = null;

        /// <summary>
        /// Menu loop state. The shutdown event asks the loop to end, and the pause event is waited
        /// on at every tick. The On flag is true from start until the loop sees the shutdown. Both
        /// events are replaced on every start.
        /// </summary>
        private Thread HwmMenu_thread = null;
        private ManualResetEvent HwmMenu_ShutDownEvent = new ManualResetEvent(false);
        private ManualResetEvent HwmMenu_PauseEvent = new ManualResetEvent(true);
        private bool HwmMenu_thread_OnBool = false;
        /// <summary>
        /// The same trio for the fan loop, used by HwmFAN_ThreadStart, HwmFAN_ThreadStop and
        /// AsyncHomeHwmMenu_Fan.
        /// </summary>
        private Thread HwmFAN_thread = null;
        private ManualResetEvent HwmFAN_ShutDownEvent = new ManualResetEvent(false);
        private ManualResetEvent HwmFAN_PauseEvent = new ManualResetEvent(true);
        private bool HwmFan_thread_OnBool = false;

        /// <summary>
        /// Requires the main window to be stored under "WindowHome" in
        /// Application.Current.Properties before construction; otherwise win01 is null and
        /// HwmMenu_UIinit throws. The monitor reference is copied after the controls are cached and
        /// is refreshed again in HwmMenu_V.
        /// </summary>
        public ClassPAGE_HOME()
        {
            win01 = (Window01Home)System.Windows.Application.Current.Properties["WindowHome"];
            class_File = new Class_File();

            HwmMenu_UIinit();

            class_Hwmonitor = win01.class_Hwmonitor;
        }

        //視窗大小控制呼叫
        public void WindowsSize(int winno)
        {
            // 1 hides the native window, 2 minimizes it and 3 closes it; any other value does
            // nothing.
            switch (winno)
            {
                case 1:
                    //隱藏視窗
                    if (win01.Visibility == Visibility.Visible)
                    {
                        // Hides through Win32 instead of WPF Visibility, locating the window by
                        // its WinTitle. If no window has that title, nothing is hidden.
                        IntPtr hWnd = FindWindow(null, win01.WinTitle);
                        if (hWnd == IntPtr.Zero) break;
                        ShowWindow(hWnd, 0);
                    }
                    break;
                case 2:
                    win01.WindowState = System.Windows.WindowState.Minimized;
                    break;
                case 3:win01.Close();break;
                default:break;
            }
        }
 
        //切換頁面
        public void MenuPage_V(int pageno)
        {
            //隱藏主頁面
            win01.G01B.Visibility = Visibility.Collapsed;
            // All six page grids are collapsed first, so only the chosen page's grids end up
            // visible; for a pageno outside 0 to 3, every grid stays collapsed.
            win01.G01C.Visibility = Visibility.Collapsed;
            win01.G02A.Visibility = Visibility.Collapsed;
            win01.G02B.Visibility = Visibility.Collapsed;
            win01.G02C.Visibility = Visibility.Collapsed;
            win01.G02D.Visibility = Visibility.Collapsed;

            //清理按鈕顏色
            StackPanel PageMenu01 = win01.StackPanel_Home_PageMenu_01;
            
            ((Path)PageMenu01.Children[1]).Stroke = IconF;

            ((TextBlock)PageMenu01.Children[3]).Foreground = TxtF;

            // Menu buttons are read by child position: Children[1] must be a Path and Children[3]
            // a TextBlock, or the casts throw InvalidCastException. Entries 2 and 3 also reset
            // Fill while entries 1 and 4 reset only Stroke, matching how each icon is painted when
            // selected.
            StackPanel PageMenu02 = win01.StackPanel_Home_PageMenu_02;
            ((Path)PageMenu02.Children[1]).Stroke = IconF;
            ((Path)PageMenu02.Children[1]).Fill = IconF;
            ((TextBlock)PageMenu02.Children[3]).Foreground = TxtF;


            StackPanel PageMenu03 = win01.StackPanel_Home_PageMenu_03;
            ((Path)PageMenu03.Children[1]).Stroke = IconF;
            ((Path)PageMenu03.Children[1]).Fill = IconF;
            ((TextBlock)PageMenu03.Children[3]).Foreground = TxtF;

            StackPanel PageMenu04 = win01.StackPanel_Home_PageMenu_04;
            ((Path)PageMenu04.Children[1]).Stroke = IconF;
            ((TextBlock)PageMenu04.Children[3]).Foreground = TxtF;

            //設定顯示防呆退回
            win01.PageMenu_nowpage = pageno;

            win01.class_Log.v("Home Menu Page Switch "+pageno);

            // Page 0 shows the two home grids; pages 1 to 3 show one grid each and stop all
            // monitor loops, so readings are polled only while the home page is open. pageno has
            // already been stored even when no case matches.
            switch (pageno)
            { 
                case 0:
                    win01.G01B.Visibility = Visibility.Visible;
                    win01.G01C.Visibility = Visibility.Visible;

                    ((Path)PageMenu01.Children[1]).Stroke = IconT;
                    ((TextBlock)PageMenu01.Children[3]).Foreground = IconT;

                    // No loop is started in this method; the home case delegates to the window's
                    // InitHome_HwmMenu.
                    win01.InitHome_HwmMenu();

                    break; 
                case 1:
                    win01.G02A.Visibility = Visibility.Visible;

                    ((Path)PageMenu02.Children[1]).Stroke = IconT;
                    ((Path)PageMenu02.Children[1]).Fill = IconT;
                    ((TextBlock)PageMenu02.Children[3]).Foreground = IconT;

                    //Load led status
                    win01.LEDLoad();

                    // Stopping only signals the loops; each one ends when it next wakes from its
                    // one-second delay.
                    StopHwmThreads();
                    break;
                case 2:
                    win01.G02B.Visibility = Visibility.Visible;

                    ((Path)PageMenu03.Children[1]).Stroke = IconT;
                    ((Path)PageMenu03.Children[1]).Fill = IconT;
                    ((TextBlock)PageMenu03.Children[3]).Foreground = IconT;

                    //載入播片模式
                    win01.SETxVIEW_LCDMenu(win01.LCDxPlayerMod);
                    StopHwmThreads();
                    break;
                case 3:
                    win01.G02C.Visibility = Visibility.Visible;

                    ((Path)PageMenu04.Children[1]).Stroke = IconT;
                    ((TextBlock)PageMenu04.Children[3]).Foreground = IconT;

                    StopHwmThreads();
                    break;
                default:break;
            }

        }

        public void HwmMenu_UIinit()
        {
            // Every control is cached by fixed child index, so a change to the XAML order or
            // control types breaks these lines with InvalidCastException or
            // ArgumentOutOfRangeException. This runs once, from the constructor, so controls
            // replaced later are not picked up.
            ItemsClassType = (TextBlock)win01.StackPanel_Home_HwmMenu_Items.Children[0];
            ItemsClassName = (TextBlock)win01.StackPanel_Home_HwmMenu_Items.Children[2];

            SpHoMe01 = win01.StackPanel_Home_HwmMenu_01;

            // Each summary entry holds an inner panel at child 3. Its child 0 is the title text;
            // its child 1 is a panel whose children 0 and 2 take the load and clock text.
            SpHoMe01_SP = (StackPanel)win01.StackPanel_Home_HwmMenu_01.Children[3] ;
            SpHoMe01_SPsp = (StackPanel)SpHoMe01_SP.Children[1];
            SpHoMe01_SPtb0 = (TextBlock)SpHoMe01_SP.Children[0];
            SpHoMe01_SPsptb0 = (TextBlock)SpHoMe01_SPsp.Children[0];
            SpHoMe01_SPsptb2 = (TextBlock)SpHoMe01_SPsp.Children[2];

            SpHoMe02 = win01.StackPanel_Home_HwmMenu_02;

            SpHoMe02_SP = (StackPanel)win01.StackPanel_Home_HwmMenu_02.Children[3];
            SpHoMe02_SPsp = (StackPanel)SpHoMe02_SP.Children[1];
            SpHoMe02_SPtb0 = (TextBlock)SpHoMe02_SP.Children[0];
            SpHoMe02_SPsptb0 = (TextBlock)SpHoMe02_SPsp.Children[0];
            SpHoMe02_SPsptb2 = (TextBlock)SpHoMe02_SPsp.Children[2];

            SpHoMe03 = win01.StackPanel_Home_HwmMenu_03;

            SpHoMe03_SP = (StackPanel)win01.StackPanel_Home_HwmMenu_03.Children[3];
            SpHoMe03_SPsp = (StackPanel)SpHoMe03_SP.Children[1];
            SpHoMe03_SPtb0 = (TextBlock)SpHoMe03_SP.Children[0];
            SpHoMe03_SPsptb0 = (TextBlock)SpHoMe03_SPsp.Children[0];
            SpHoMe03_SPsptb2 = (TextBlock)SpHoMe03_SPsp.Children[2];

            // Six detail tiles: child 0 of each is a panel with the value and unit texts, and
            // child 1 is the label.
            HoMeItemsChilds_01 = (StackPanel)win01.UniformGrid_Home_HwmMenu_Items.Children[0];
            HoMeItCh_01Sp = (StackPanel)HoMeItemsChilds_01.Children[0];
            HoMeItCh_01SpTxt01 = (TextBlock)HoMeItCh_01Sp.Children[0];
            HoMeItCh_01SpTxt02 = (TextBlock)HoMeItCh_01Sp.Children[1];
            HoMeItCh_01Txt = (TextBlock)HoMeItemsChilds_01.Children[1];

            HoMeItemsChilds_02 = (StackPanel)win01.UniformGrid_Home_HwmMenu_Items.Children[1];
            HoMeItCh_02Sp = (StackPanel)HoMeItemsChilds_02.Children[0];
            HoMeItCh_02SpTxt01 = (TextBlock)HoMeItCh_02Sp.Children[0];
            HoMeItCh_02SpTxt02 = (TextBlock)HoMeItCh_02Sp.Children[1];
            HoMeItCh_02Txt = (TextBlock)HoMeItemsChilds_02.Children[1];

            HoMeItemsChilds_03 = (StackPanel)win01.UniformGrid_Home_HwmMenu_Items.Children[2];
            HoMeItCh_03Sp = (StackPanel)HoMeItemsChilds_03.Children[0];
            HoMeItCh_03SpTxt01 = (TextBlock)HoMeItCh_03Sp.Children[0];
            HoMeItCh_03SpTxt02 = (TextBlock)HoMeItCh_03Sp.Children[1];
            HoMeItCh_03Txt = (TextBlock)HoMeItemsChilds_03.Children[1];

            HoMeItemsChilds_04 = (StackPanel)win01.UniformGrid_Home_HwmMenu_Items.Children[3];
            HoMeItCh_04Sp = (StackPanel)HoMeItemsChilds_04.Children[0];
            HoMeItCh_04SpTxt01 = (TextBlock)HoMeItCh_04Sp.Children[0];
            HoMeItCh_04SpTxt02 = (TextBlock)HoMeItCh_04Sp.Children[1];
            HoMeItCh_04Txt = (TextBlock)HoMeItemsChilds_04.Children[1];

            HoMeItemsChilds_05 = (StackPanel)win01.UniformGrid_Home_HwmMenu_Items.Children[4];
            HoMeItCh_05Sp = (StackPanel)HoMeItemsChilds_05.Children[0];
            HoMeItCh_05SpTxt01 = (TextBlock)HoMeItCh_05Sp.Children[0];
            HoMeItCh_05SpTxt02 = (TextBlock)HoMeItCh_05Sp.Children[1];
            HoMeItCh_05Txt = (TextBlock)HoMeItemsChilds_05.Children[1];

            HoMeItemsChilds_06 = (StackPanel)win01.UniformGrid_Home_HwmMenu_Items.Children[5];
            HoMeItCh_06Sp = (StackPanel)HoMeItemsChilds_06.Children[0];
            HoMeItCh_06SpTxt01 = (TextBlock)HoMeItCh_06Sp.Children[0];
            HoMeItCh_06SpTxt02 = (TextBlock)HoMeItCh_06Sp.Children[1];
            HoMeItCh_06Txt = (TextBlock)HoMeItemsChilds_06.Children[1];

            // Nine fan tiles: child 3 of each is a panel holding the name text (0) and the speed
            // text (1). The grid must have at least nine children.
            UniformGrid HoFaUn = win01.UniformGrid_Home_HwmCustomize_Items;
             
            HoFaUnSp0 = (StackPanel)HoFaUn.Children[0];
            StackPanel HoFaUnSpT0 = (StackPanel)HoFaUnSp0.Children[3];
            HoFaUnSp0SpTb0 = (TextBlock)HoFaUnSpT0.Children[0];
            HoFaUnSp0SpTb1 = (TextBlock)HoFaUnSpT0.Children[1];


            HoFaUnSp1 = (StackPanel)HoFaUn.Children[1];
            StackPanel HoFaUnSpT1 = (StackPanel)HoFaUnSp1.Children[3];
            HoFaUnSp1SpTb0 = (TextBlock)HoFaUnSpT1.Children[0];
            HoFaUnSp1SpTb1 = (TextBlock)HoFaUnSpT1.Children[1];

            HoFaUnSp2 = (StackPanel)HoFaUn.Children[2];
            StackPanel HoFaUnSpT2 = (StackPanel)HoFaUnSp2.Children[3];
            HoFaUnSp2SpTb0 = (TextBlock)HoFaUnSpT2.Children[0];
            HoFaUnSp2SpTb1 = (TextBlock)HoFaUnSpT2.Children[1];

            HoFaUnSp3 = (StackPanel)HoFaUn.Children[3];
            StackPanel HoFaUnSpT3 = (StackPanel)HoFaUnSp3.Children[3];
            HoFaUnSp3SpTb0 = (TextBlock)HoFaUnSpT3.Children[0];
            HoFaUnSp3SpTb1 = (TextBlock)HoFaUnSpT3.Children[1];

            HoFaUnSp4 = (StackPanel)HoFaUn.Children[4];
            StackPanel HoFaUnSpT4 = (StackPanel)HoFaUnSp4.Children[3];
            HoFaUnSp4SpTb0 = (TextBlock)HoFaUnSpT4.Children[0];
            HoFaUnSp4SpTb1 = (TextBlock)HoFaUnSpT4.Children[1];

            HoFaUnSp5 = (StackPanel)HoFaUn.Children[5];
            StackPanel HoFaUnSpT5 = (StackPanel)HoFaUnSp5.Children[3];
            HoFaUnSp5SpTb0 = (TextBlock)HoFaUnSpT5.Children[0];
            HoFaUnSp5SpTb1 = (TextBlock)HoFaUnSpT5.Children[1];

            HoFaUnSp6 = (StackPanel)HoFaUn.Children[6];
            StackPanel HoFaUnSpT6 = (StackPanel)HoFaUnSp6.Children[3];
            HoFaUnSp6SpTb0 = (TextBlock)HoFaUnSpT6.Children[0];
            HoFaUnSp6SpTb1 = (TextBlock)HoFaUnSpT6.Children[1];

            HoFaUnSp7 = (StackPanel)HoFaUn.Children[7];
            StackPanel HoFaUnSpT7 = (StackPanel)HoFaUnSp7.Children[3];
            HoFaUnSp7SpTb0 = (TextBlock)HoFaUnSpT7.Children[0];
            HoFaUnSp7SpTb1 = (TextBlock)HoFaUnSpT7.Children[1];

            HoFaUnSp8 = (StackPanel)HoFaUn.Children[8];
            StackPanel HoFaUnSpT8 = (StackPanel)HoFaUnSp8.Children[3];
            HoFaUnSp8SpTb0 = (TextBlock)HoFaUnSpT8.Children[0];
            HoFaUnSp8SpTb1 = (TextBlock)HoFaUnSpT8.Children[1];
        }

        /// <summary>
        /// Greys all three entries, then highlights only the chosen one. Old menu loop is asked to
        /// stop first; the new one starts in AsyncHwmSt after the old one exits. The fan loop
        /// starts only if it is not already running; one still running after a stop request is
        /// kept. For an itemno other than 1 to 3, nothing is
        /// highlighted and HwmMenu_nowpage keeps its old value, so the previous page's loop is
        /// restarted.
        /// </summary>
        public void HwmMenu_V(int itemno)
        {
            // Read again on every call, so readings come from the window's current monitor object.
            class_Hwmonitor = win01.class_Hwmonitor;

            ((Path)SpHoMe01.Children[1]).Fill = IconF;
            SpHoMe01_SPtb0.Foreground = TxtF;
            SpHoMe01_SPsptb0.Foreground = TxtF;
            SpHoMe01_SPsptb2.Foreground = TxtF;

            ((Path)SpHoMe02.Children[1]).Fill = IconF;
            SpHoMe02_SPtb0.Foreground = TxtF;
            SpHoMe02_SPsptb0.Foreground = TxtF;
            SpHoMe02_SPsptb2.Foreground = TxtF;

            ((Path)SpHoMe03.Children[1]).Fill = IconF;
            SpHoMe03_SPtb0.Foreground = TxtF;
            SpHoMe03_SPsptb0.Foreground = TxtF;
            SpHoMe03_SPsptb2.Foreground = TxtF;

            // The stop request comes before the new loop is queued. AsyncHwmSt then waits for
            // HwmMenu_thread_OnBool to drop before starting the replacement, so the old and new
            // menu loops do not tick together.
            HwmMenu_ThreadStop();

            if (!HwmFan_thread_OnBool) 
            {
                HwmFAN_ThreadStart(AsyncHomeHwmMenu_Fan); 
            }
            else
            {
                // A loop asked to stop that has not yet seen it keeps running.
                HwmFAN_ShutDownEvent.Reset();
            }
                

            

            win01.class_Log.v("Home>HwmMenu Page switch "+itemno);

            // Each case redraws the tile labels for its category and stores the monitor's category
            // value, which AsyncHwmSt reads to choose the loop.
            switch (itemno)
            {
                case 1:
                    ((Path)SpHoMe01.Children[1]).Fill = IconT;                   
                    ((TextBlock)SpHoMe01_SP.Children[0]).Foreground = IconT;
                    ((TextBlock)SpHoMe01_SPsp.Children[0]).Foreground = IconT;
                    ((TextBlock)SpHoMe01_SPsp.Children[2]).Foreground = IconT;
                    DrawCpuMenu();

                    win01.HwmMenu_nowpage = class_Hwmonitor.DEVICE_PROCESSOR;
                    break;
                case 2:
                    ((Path)SpHoMe02.Children[1]).Fill = IconT;
                    ((TextBlock)SpHoMe02_SP.Children[0]).Foreground = IconT;
                    ((TextBlock)SpHoMe02_SPsp.Children[0]).Foreground = IconT;
                    ((TextBlock)SpHoMe02_SPsp.Children[2]).Foreground = IconT;
                    DrawGpuMenu();

                    win01.HwmMenu_nowpage = class_Hwmonitor.DEVICE_DISPLAY_ADAPTER;
                    break;
                case 3:
                    ((Path)SpHoMe03.Children[1]).Fill = IconT;                 
                    ((TextBlock)SpHoMe03_SP.Children[0]).Foreground = IconT;
                    ((TextBlock)SpHoMe03_SPsp.Children[0]).Foreground = IconT;
                    ((TextBlock)SpHoMe03_SPsp.Children[2]).Foreground = IconT;
                    DrawDeviceMenu();

                    win01.HwmMenu_nowpage = class_Hwmonitor.DEVICE_DRIVE;
                    break;
            }

            // Queued last, so that it sees the HwmMenu_nowpage just stored.
            HwmSt_ThreadStart(AsyncHwmSt);
        }

        private void HwmSt_ThreadStart(System.Action action)
        {
            // The action is queued on the window's dispatcher, so it runs on the UI thread and may
            // touch controls directly. This thread's own dispatcher loop then shuts down at once,
            // so the thread ends. IsBackground keeps it from holding the process open.
            HwmSt_thread = new Thread(() =>
            {
                win01.Dispatcher.BeginInvoke(action);
                Dispatcher.CurrentDispatcher.BeginInvokeShutdown(DispatcherPriority.Normal);
                Dispatcher.Run();
            });

            HwmSt_thread.SetApartmentState(ApartmentState.STA);
            HwmSt_thread.IsBackground = true;
            HwmSt_thread.Start();
        }

        /// <summary>
        /// Runs on the UI thread. The await yields between half-second checks, so the UI stays
        /// responsive while the old menu loop finishes. If no loop was running, the flag is already
        /// false and the new loop starts at once. Otherwise, a stop signalled during the old loop's
        /// delay is seen when that loop wakes, up to a second later, and this method notices within
        /// the following 500 ms.
        /// </summary>
        private async void AsyncHwmSt()
        {
            while(HwmMenu_thread_OnBool)
            {
                await Task.Delay(500);
            }
            

            // Any page value other than these three class constants starts no menu loop.
            switch (win01.HwmMenu_nowpage)
            {
                case ClassII_Hwmonitor.CLASS_DEVICE_PROCESSOR:
                    HwmMenu_ThreadStart(AsyncHomeHwmMenu_Cpu);
                    break;
                case ClassII_Hwmonitor.CLASS_DEVICE_DISPLAY_ADAPTER:
                    HwmMenu_ThreadStart(AsyncHomeHwmMenu_Gpu);
                    break;
                case ClassII_Hwmonitor.CLASS_DEVICE_DRIVE:
                    HwmMenu_ThreadStart(AsyncHomeHwmMenu_Device);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The pause event is reset and then set again at once, so it ends up set and a loop
        /// waiting on it is released. The shutdown event then makes that loop exit at its next
        /// check. This call does not wait for the loop to end.
        /// </summary>
        private void HwmMenu_ThreadStop()
        {
            HwmMenu_PauseEvent.Reset();
            HwmMenu_PauseEvent.Set();
            HwmMenu_ShutDownEvent.Set(); 
        }

        private void HwmMenu_ThreadStart(System.Action action)
        {
            // Fresh events are created on each start, so a shutdown set for the previous loop
            // cannot end this one. AsyncHwmSt waits for the old loop to exit before calling here,
            // because a loop still running would read the new, unset shutdown event and keep
            // going.
            HwmMenu_ShutDownEvent = new ManualResetEvent(false);
            HwmMenu_PauseEvent = new ManualResetEvent(true);
            HwmMenu_thread = new Thread(() =>
            {
                win01.Dispatcher.BeginInvoke(action); 
                Dispatcher.CurrentDispatcher.BeginInvokeShutdown(DispatcherPriority.Normal);
                Dispatcher.Run();
            });
            HwmMenu_thread.SetApartmentState(ApartmentState.STA);
            HwmMenu_thread.IsBackground = true;
            HwmMenu_thread.Start();
            
            // Set after Start. The queued action cannot run until the current UI-thread work
            // returns, so the flag is already true at the loop's first tick.
            HwmMenu_thread_OnBool = true;
        }

        /// <summary>
        /// Queued through the dispatcher, so it runs on the UI thread; the await frees that thread
        /// between ticks. The pause wait returns at once because this class always leaves the pause
        /// event set. On shutdown the loop clears HwmMenu_thread_OnBool, which is the signal
        /// AsyncHwmSt polls for.
        /// </summary>
        private async void AsyncHomeHwmMenu_Cpu()
        {
            Console.WriteLine("AsyncHomeHwmMenu_Cpu Start");
            while (true)
            {
                HwmMenu_PauseEvent.WaitOne(Timeout.Infinite);
                if (HwmMenu_ShutDownEvent.WaitOne(0))
                {
                    HwmMenu_thread_OnBool = false;
                    Console.WriteLine("AsyncHomeHwmUIcpu Stop");
                    break;
                }

                ShowCpuValues();
                HwmMenuData();

                await Task.Delay(Hwm_DelayTime_1s);
            }
        }
        /// <summary>
        /// Same cycle as the CPU loop, showing GPU values in the detail tiles.
        /// </summary>
        private async void AsyncHomeHwmMenu_Gpu()
        {
            Console.WriteLine("AsyncHomeHwmMenu_Gpu Start");
            while (true)
            {
                HwmMenu_PauseEvent.WaitOne(Timeout.Infinite);
                if (HwmMenu_ShutDownEvent.WaitOne(0))
                {
                    HwmMenu_thread_OnBool = false;
                    Console.WriteLine("AsyncHomeHwmUIgpu Stop");
                    break;
                }

                ShowGpuValues();
                HwmMenuData();

                await Task.Delay(Hwm_DelayTime_1s);
            }
        }
        /// <summary>
        /// Same cycle as the CPU loop, showing device values in the detail tiles.
        /// </summary>
        private async void AsyncHomeHwmMenu_Device()
        {    
            Console.WriteLine("AsyncHomeHwmMenu_Device Start");
            while (true)
            {
                HwmMenu_PauseEvent.WaitOne(Timeout.Infinite);
                if (HwmMenu_ShutDownEvent.WaitOne(0))
                {
                    HwmMenu_thread_OnBool = false;
                    Console.WriteLine("AsyncHomeHwmMenu_Device Stop");
                    break;
                }

                ShowDeviceValues();
                HwmMenuData();

                await Task.Delay(Hwm_DelayTime_1s);
            }
        }

        /// <summary>
        /// Updates all three summary entries on every tick, whichever category is selected; for
        /// example, CPU_UTI 37.26 and CPU_SPE 4200 give "37.3%" and "4200.0MHz". The device entry
        /// has no second reading, so its clock text is blanked.
        /// </summary>
        private void HwmMenuData()
        {            
            SpHoMe01_SPsptb0.Text = class_Hwmonitor.CPU_UTI.ToString("0.0")+"%";
            SpHoMe01_SPsptb2.Text = class_Hwmonitor.CPU_SPE.ToString("0.0") + "MHz";

            SpHoMe02_SPsptb0.Text = class_Hwmonitor.GPU_UTI.ToString("0.0") + "%";
            SpHoMe02_SPsptb2.Text = class_Hwmonitor.GPU_SPE.ToString("0.0") + "MHz";

            SpHoMe03_SPsptb0.Text = class_Hwmonitor.DEV_UTI.ToString("0.0") + "%";
            SpHoMe03_SPsptb2.Text = ""; 
        }

        /// <summary>
        /// Same signalling as HwmMenu_ThreadStop, applied to the fan loop.
        /// </summary>
        private void HwmFAN_ThreadStop()
        {
            HwmFAN_PauseEvent.Reset();
            HwmFAN_PauseEvent.Set();
            HwmFAN_ShutDownEvent.Set();
        }

        private void HwmFAN_ThreadStart(System.Action action)
        {
            // HwmMenu_V reaches this only while HwmFan_thread_OnBool is false, so no earlier fan
            // loop is still reading the events being replaced.
            HwmFAN_ShutDownEvent = new ManualResetEvent(false);
            HwmFAN_PauseEvent = new ManualResetEvent(true);
            HwmFAN_thread = new Thread(() =>
            {
                win01.Dispatcher.BeginInvoke(action);
                Dispatcher.CurrentDispatcher.BeginInvokeShutdown(DispatcherPriority.Normal);
                Dispatcher.Run();
            });
            HwmFAN_thread.SetApartmentState(ApartmentState.STA);
            HwmFAN_thread.IsBackground = true;
            HwmFAN_thread.Start();

            HwmFan_thread_OnBool = true;
        }

        /// <summary>
        /// Ticks about once a second until its shutdown event is set. It does not depend on the
        /// selected category and keeps running across HwmMenu_V calls.
        /// </summary>
        private async void AsyncHomeHwmMenu_Fan()
        {
            Console.WriteLine("AsyncHomeHwmMenu_Fan Start");
            while (true)
            {
                HwmFAN_PauseEvent.WaitOne(Timeout.Infinite);
                if (HwmFAN_ShutDownEvent.WaitOne(0))
                {
                    HwmFan_thread_OnBool = false;
                    Console.WriteLine("AsyncHomeHwmMenu_Fan Stop");
                    break;
                }

                ShowFanValues();

                await Task.Delay(Hwm_DelayTime_1s);
            }
        }

        /// <summary>
        /// Updates the status card from a mode number and four setting bytes. The card is first
        /// reset to the connected image with all four detail lines visible, and each case then
        /// hides what it does not use; an unknown ProMesno leaves the icon and title as they were.
        /// </summary>
        public void Home_ProMessage(int ProMesno,byte b3_Ef,byte b4_Br,byte b5_Sp,byte b6_Di)
        {
            // Local brushes for this method; the first one shadows the IconT field.
            SolidColorBrush IconT = (SolidColorBrush)new BrushConverter().ConvertFromString("#FFE6E9F4");
            SolidColorBrush IconBK = (SolidColorBrush)new BrushConverter().ConvertFromString("#000000");

            Path path_Ic = win01.Path_Home_ProMessage_Icon;
            StackPanel ProMes = win01.StackPanel_Home_ProMessage;

            TextBlock ProMesTx = (TextBlock)ProMes.Children[0];
            TextBlock ProMesCon_01 = (TextBlock)ProMes.Children[1];
            TextBlock ProMesCon_02 = (TextBlock)ProMes.Children[2];
            TextBlock ProMesCon_03 = (TextBlock)ProMes.Children[3];
            TextBlock ProMesCon_04 = (TextBlock)ProMes.Children[4];

            // Both images are built from application resources through pack URIs on every call;
            // only case 3 uses the second one.
            BitmapImage ProImage = new BitmapImage();
            ProImage.BeginInit();
            ProImage.UriSource = new Uri(@"pack://application:,,,/Img/CHIONE_M2_240R_cr.png");
            ProImage.EndInit();            

            BitmapImage ProImageOff = new BitmapImage();
            ProImageOff.BeginInit();
            ProImageOff.UriSource = new Uri(@"pack://application:,,,/Img/CHIONE_M2_240R_bk.png");
            ProImageOff.EndInit();

            win01.Image_Home_ProMessage.Source = ProImage;
            ProMesCon_01.Visibility = Visibility.Visible;
            ProMesCon_02.Visibility = Visibility.Visible;
            ProMesCon_03.Visibility = Visibility.Visible;
            ProMesCon_04.Visibility = Visibility.Visible;

            switch (ProMesno)
            {
                case 1:
                    path_Ic.Data = (Geometry)win01.FindResource("SVG-ProLight");
                    path_Ic.StrokeThickness = 0.1;
                    path_Ic.Fill = IconT;
                    path_Ic.Stroke = IconBK;
                    ProMesTx.Text = "Lighting Effect";
                    // Effect, brightness and speed bytes are shown one-based and direction as is;
                    // for example, bytes 0, 4, 2 and 1 give "Presets - 1", "Brightness - 5",
                    // "Speed - 3" and "Direction - 1".
                    ProMesCon_01.Text = "Presets - " + (ByteToint(b3_Ef)+1).ToString();
                    ProMesCon_02.Text = "Brightness - " + (ByteToint(b4_Br)+1).ToString();
                    ProMesCon_03.Text = "Speed - " + (ByteToint(b5_Sp)+1).ToString();
                    ProMesCon_04.Text = "Direction - " + ByteToint(b6_Di).ToString();
                    // An effect byte of 29 replaces the preset text set above with "Presets - Off"
                    // and hides the other three lines.
                    if (b3_Ef == 29) 
                    {
                        ProMesCon_01.Text = "Presets - Off";
                        ProMesCon_02.Visibility = Visibility.Collapsed;
                        ProMesCon_03.Visibility = Visibility.Collapsed;
                        ProMesCon_04.Visibility = Visibility.Collapsed;
                    }
                    break;
                case 2:
                    path_Ic.Data = (Geometry)win01.FindResource("SVG-ProMB");
                    path_Ic.StrokeThickness = 0.1;
                    path_Ic.Fill = IconT;
                    path_Ic.Stroke = IconT;
                    ProMesTx.Text = "Sync with Motherboard";
                    ProMesCon_01.Visibility = Visibility.Collapsed;
                    ProMesCon_02.Visibility = Visibility.Collapsed;
                    ProMesCon_03.Visibility = Visibility.Collapsed;
                    ProMesCon_04.Visibility = Visibility.Collapsed;
                    break;
                case 3:
                    path_Ic.Data = (Geometry)win01.FindResource("SVG-ProOffline");
                    path_Ic.StrokeThickness = 0.1;
                    path_Ic.Fill = IconT;
                    path_Ic.Stroke = IconBK;
                    win01.Image_Home_ProMessage.Source = ProImageOff;
                    ProMesTx.Text = "Disconnection";
                    ProMesCon_01.Visibility = Visibility.Collapsed;
                    ProMesCon_02.Visibility = Visibility.Collapsed;
                    ProMesCon_03.Visibility = Visibility.Collapsed;
                    ProMesCon_04.Visibility = Visibility.Collapsed;
                    break;

            }
            
        }

        /// <summary>
        /// Widening conversion: a byte always gives 0 to 255, so the +1 used above yields 1 to 256.
        /// </summary>
        private int ByteToint(byte In) { return Convert.ToInt32(In); }

        public void SetVersion()
        {
            // Writes fixed text into the app and driver version rows, then sets their update
            // badges from two local flags fixed in this method: the app badge is hidden and the
            // driver badge shown. Hidden keeps the badge's layout space, unlike Collapsed.
            StackPanel SP_Ver = (StackPanel)win01.StackPanel_Version.Children[1];

            Grid SP_Ver_Ap = (Grid)SP_Ver.Children[0];
            ((TextBlock)SP_Ver_Ap.Children[0]).Text = ": 1.0.0";

            Grid SP_Ver_Dr = (Grid)SP_Ver.Children[1];
            ((TextBlock)SP_Ver_Dr.Children[0]).Text = ": 1.2.1";

            StackPanel SP_Update = (StackPanel)win01.StackPanel_Version.Children[2];

            Grid SP_Update_Ap = (Grid)SP_Update.Children[0];

            bool SW_ApNewVer = false;
            if (SW_ApNewVer) ((Border)SP_Update_Ap.Children[1]).Visibility = Visibility.Visible;
            if (!SW_ApNewVer) ((Border)SP_Update_Ap.Children[1]).Visibility = Visibility.Hidden;

            Grid SP_Update_Dr = (Grid)SP_Update.Children[1];

            bool SW_DrNewVer = true;
            if (SW_DrNewVer) ((Border)SP_Update_Dr.Children[1]).Visibility = Visibility.Visible;
            if (!SW_DrNewVer) ((Border)SP_Update_Dr.Children[1]).Visibility = Visibility.Hidden;

        }
        ////////////////////////////////
        //函示
        private void StopHwmThreads()
        {
            // Only loops whose flag is set are signalled. The flags stay true until each loop sees
            // its shutdown, so a second call before then sets events that are already set, which
            // changes nothing.
            if (HwmMenu_thread_OnBool) HwmMenu_ThreadStop();
            if (HwmFan_thread_OnBool) HwmFAN_ThreadStop();
            // The monitor's own loop is also stopped, when a monitor exists and reports that loop
            // running.
            if (class_Hwmonitor != null)
            {
                if (class_Hwmonitor.HwmDll_thread_OnBool) class_Hwmonitor.HwmDll_ThreadStop();
            }
            
        }
        //繪製CPU選單UI
        private void DrawCpuMenu()
        {
            // Sets labels and units for five CPU tiles and hides the sixth, clearing its texts;
            // ShowCpuValues supplies the numbers on each tick.
            ItemsClassType.Text = "CPU";
            HoMeItemsChilds_01.Visibility = Visibility.Visible;
            HoMeItCh_01SpTxt02.Text = Temperature_C;
            HoMeItCh_01Txt.Text = "Temperature";
            HoMeItemsChilds_02.Visibility = Visibility.Visible;
            HoMeItCh_02SpTxt02.Text = "%";
            HoMeItCh_02Txt.Text = "Load";
            HoMeItemsChilds_03.Visibility = Visibility.Visible;
            HoMeItCh_03SpTxt02.Text = ("MHz");
            HoMeItCh_03Txt.Text = "Clock";
            HoMeItemsChilds_04.Visibility = Visibility.Visible;
            HoMeItCh_04SpTxt02.Text = "w";
            HoMeItCh_04Txt.Text = "Power";
            HoMeItemsChilds_05.Visibility = Visibility.Visible;
            HoMeItCh_05SpTxt02.Text = "v";
            HoMeItCh_05Txt.Text = "Voltage";
            HoMeItemsChilds_06.Visibility = Visibility.Collapsed;
            HoMeItCh_06SpTxt01.Text = "";
            HoMeItCh_06SpTxt02.Text = "";
            HoMeItCh_06Txt.Text = "";
        }
        //繪製GPU選單UI
        private void DrawGpuMenu()
        {
            // The GPU view uses only three tiles. Tiles 4 to 6 are collapsed and blanked, which
            // removes any power and voltage text left from the CPU view.
            ItemsClassType.Text = "GPU";
            HoMeItemsChilds_01.Visibility = Visibility.Visible;
            HoMeItCh_01SpTxt02.Text = Temperature_C;
            HoMeItCh_01Txt.Text = "Temperature";
            HoMeItemsChilds_02.Visibility = Visibility.Visible;
            HoMeItCh_02SpTxt02.Text = "%";
            HoMeItCh_02Txt.Text = "Load";
            HoMeItemsChilds_03.Visibility = Visibility.Visible;
            HoMeItCh_03SpTxt02.Text = "MHz";
            HoMeItCh_03Txt.Text = "Clock";
            HoMeItemsChilds_04.Visibility = Visibility.Collapsed;
            HoMeItCh_04SpTxt01.Text = "";
            HoMeItCh_04SpTxt02.Text = "";
            HoMeItCh_04Txt.Text = "";
            HoMeItemsChilds_05.Visibility = Visibility.Collapsed;
            HoMeItCh_05SpTxt01.Text = "";
            HoMeItCh_05SpTxt02.Text = "";
            HoMeItCh_05Txt.Text = "";
            HoMeItemsChilds_06.Visibility = Visibility.Collapsed;
            HoMeItCh_06SpTxt01.Text = "";
            HoMeItCh_06SpTxt02.Text = "";
            HoMeItCh_06Txt.Text = "";
        }
        //繪製Device選單UI
        private void DrawDeviceMenu()
        {
            // Same three-tile layout as the GPU view, with the DEVICE header.
            ItemsClassType.Text = "DEVICE";
            HoMeItemsChilds_01.Visibility = Visibility.Visible;
            HoMeItCh_01SpTxt02.Text = Temperature_C;
            HoMeItCh_01Txt.Text = "Temperature";
            HoMeItemsChilds_02.Visibility = Visibility.Visible;
            HoMeItCh_02SpTxt02.Text = "%";
            HoMeItCh_02Txt.Text = "Load";
            HoMeItemsChilds_03.Visibility = Visibility.Visible;
            HoMeItCh_03SpTxt02.Text = "MHz";
            HoMeItCh_03Txt.Text = "Clock";
            HoMeItemsChilds_04.Visibility = Visibility.Collapsed;
            HoMeItCh_04SpTxt01.Text = "";
            HoMeItCh_04SpTxt02.Text = "";
            HoMeItCh_04Txt.Text = "";
            HoMeItemsChilds_05.Visibility = Visibility.Collapsed;
            HoMeItCh_05SpTxt01.Text = "";
            HoMeItCh_05SpTxt02.Text = "";
            HoMeItCh_05Txt.Text = "";
            HoMeItemsChilds_06.Visibility = Visibility.Collapsed;
            HoMeItCh_06SpTxt01.Text = "";
            HoMeItCh_06SpTxt02.Text = "";
            HoMeItCh_06Txt.Text = "";
        }
        //繪製CPU數值
        private void ShowCpuValues()
        {
            // Precision differs per reading: one decimal for temperature, load and clock, two for
            // power, three for voltage. For example, CPU_POW 65.5 shows "65.50" and CPU_VOL 1.25
            // shows "1.250", next to the units set by DrawCpuMenu.
            ItemsClassName.Text = class_Hwmonitor.CPU_NAME;
            HoMeItCh_01SpTxt01.Text = class_Hwmonitor.CPU_TEM.ToString("0.0");
            HoMeItCh_02SpTxt01.Text = class_Hwmonitor.CPU_UTI.ToString("0.0");
            HoMeItCh_03SpTxt01.Text = class_Hwmonitor.CPU_SPE.ToString("0.0");
            HoMeItCh_04SpTxt01.Text = class_Hwmonitor.CPU_POW.ToString("0.00");
            HoMeItCh_05SpTxt01.Text = class_Hwmonitor.CPU_VOL.ToString("0.000");
        }
        //GPU選單數值
        private void ShowGpuValues()
        {
            // Fills only the three tiles that DrawGpuMenu leaves visible.
            ItemsClassName.Text = class_Hwmonitor.GPU_NAME;
            HoMeItCh_01SpTxt01.Text = class_Hwmonitor.GPU_TEM.ToString("0.0");
            HoMeItCh_02SpTxt01.Text = class_Hwmonitor.GPU_UTI.ToString("0.0");
            HoMeItCh_03SpTxt01.Text = class_Hwmonitor.GPU_SPE.ToString("0.0");
        }
        //Device選單數值
        private void ShowDeviceValues()
        {
            ItemsClassName.Text = class_Hwmonitor.DEVICE_NAME;
            // The clock reading here uses two decimals, unlike the CPU and GPU views.
            HoMeItCh_01SpTxt01.Text = class_Hwmonitor.DEV_TEM.ToString("0.0");
            HoMeItCh_02SpTxt01.Text = class_Hwmonitor.DEV_UTI.ToString("0.0");
            HoMeItCh_03SpTxt01.Text = class_Hwmonitor.DEV_SPE.ToString("0.00"); 
        }
        //風扇數值
        private void ShowFanValues()
        {
            // Index of the next fan tile to fill; tiles follow the order of the list.
            int no = 0;

            // All nine tiles are hidden on every tick, so a fan missing from the latest list
            // disappears.
            HoFaUnSp0.Visibility = Visibility.Collapsed;
            HoFaUnSp1.Visibility = Visibility.Collapsed;
            HoFaUnSp2.Visibility = Visibility.Collapsed;
            HoFaUnSp3.Visibility = Visibility.Collapsed;
            HoFaUnSp4.Visibility = Visibility.Collapsed;
            HoFaUnSp5.Visibility = Visibility.Collapsed;
            HoFaUnSp6.Visibility = Visibility.Collapsed;
            HoFaUnSp7.Visibility = Visibility.Collapsed;
            HoFaUnSp8.Visibility = Visibility.Collapsed;

            // An empty list leaves every tile hidden and the loading overlay as it was.
            if (class_Hwmonitor.hwmItemsFanPrint.Count > 0)
            {
                // This code already runs on the UI thread, where Dispatcher.Invoke runs the
                // delegate directly.
                win01.Dispatcher.Invoke(DispatcherPriority.Normal, (ThreadStart)delegate
                {
                    win01.Border_Home_HwmCustomize_Loading.Visibility = Visibility.Collapsed;
                });

                // Items after the ninth match no case and are not shown. For example, three fans
                // fill tiles 0 to 2, and a reading of 1234.6 shows as "1235 RPM".
                foreach (Class_Hwmonitor.HwmModeItem item in class_Hwmonitor.hwmItemsFanPrint)
                {
                    switch (no)
                    {
                        case 0:
                            HoFaUnSp0.Visibility = Visibility.Visible;
                            HoFaUnSp0SpTb0.Text = item.ItemName;
                            HoFaUnSp0SpTb1.Text = item.Value.ToString("0") + " RPM";
                            break;
                        case 1:
                            HoFaUnSp1.Visibility = Visibility.Visible;
                            HoFaUnSp1SpTb0.Text = item.ItemName;
                            HoFaUnSp1SpTb1.Text = item.Value.ToString("0") + " RPM";
                            break;
                        case 2:
                            HoFaUnSp2.Visibility = Visibility.Visible;
                            HoFaUnSp2SpTb0.Text = item.ItemName;
                            HoFaUnSp2SpTb1.Text = item.Value.ToString("0") + " RPM";
                            break;
                        case 3:
                            HoFaUnSp3.Visibility = Visibility.Visible;
                            HoFaUnSp3SpTb0.Text = item.ItemName;
                            HoFaUnSp3SpTb1.Text = item.Value.ToString("0") + " RPM";
                            break;
                        case 4:
                            HoFaUnSp4.Visibility = Visibility.Visible;
                            HoFaUnSp4SpTb0.Text = item.ItemName;
                            HoFaUnSp4SpTb1.Text = item.Value.ToString("0") + " RPM";
                            break;
                        case 5:
                            HoFaUnSp5.Visibility = Visibility.Visible;
                            HoFaUnSp5SpTb0.Text = item.ItemName;
                            HoFaUnSp5SpTb1.Text = item.Value.ToString("0") + " RPM";
                            break;
                        case 6:
                            HoFaUnSp6.Visibility = Visibility.Visible;
                            HoFaUnSp6SpTb0.Text = item.ItemName;
                            HoFaUnSp6SpTb1.Text = item.Value.ToString("0") + " RPM";
                            break;
                        case 7:
                            HoFaUnSp7.Visibility = Visibility.Visible;
                            HoFaUnSp7SpTb0.Text = item.ItemName;
                            HoFaUnSp7SpTb1.Text = item.Value.ToString("0") + " RPM";
                            break;
                        case 8:
                            HoFaUnSp8.Visibility = Visibility.Visible;
                            HoFaUnSp8SpTb0.Text = item.ItemName;
                            HoFaUnSp8SpTb1.Text = item.Value.ToString("0") + " RPM";
                            break;
                    }

                    no++;
                }
            }
            else
            {
                
            }

        }
    }
}
