/*
 * Puts the application in the system tray and restores its main window from there, or, through the
 * int constructor, passes focus to a window that is already running. The parameterless constructor
 * takes the home window from the application properties and builds a tray icon. A left click or
 * the OPEN item first tries to restore a minimized window and otherwise finds the hidden window by
 * its title through Win32 handles. EXIT disposes the icon and shuts down, while Exit also restarts
 * the process.
 */
using TortaVik.WindowsII_01Home;
using Microsoft.Win32;
using System;
using System.IO;
using System.Windows;
using System.Windows.Interop;

namespace TortaVik.Class
{
    public class ClassII_NotifyIcon
    {
        /// <summary>
        /// Every restore path acts on this window, so it must be stored in the application
        /// properties before the parameterless constructor runs.
        /// </summary>
        WindowII01Home win01;
        System.Windows.Forms.NotifyIcon notifyIcon;

        [System.Runtime.InteropServices.DllImport("USER32.DLL", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]   //找視窗
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [System.Runtime.InteropServices.DllImport("user32.dll", SetLastError = true)]   //呼叫WINDOW 到最上層
        private static extern bool BringWindowToTop(IntPtr hWnd);

        [System.Runtime.InteropServices.DllImport("user32.dll", SetLastError = true)]   //呼叫WINDOW 正常模式
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        //CHIONE CAST Icon
        string uri = "pack://application:,,,/CHIONE-CAST;component/Img/Home/chione cast logo_64x64px.ico";

        public ClassII_NotifyIcon()
        {
            win01 = (WindowII01Home)Application.Current.Properties["WindowII01Home"];

            BuildNotifyIcon();
        }

        /// <summary>
        /// The argument is unused. If a window with the fixed title exists, this application shuts
        /// down and that window is brought to the front in its normal state.
        /// </summary>
        public ClassII_NotifyIcon(int i)
        {
            IntPtr hw2 = FindWindow(null, "CHIONE CAST");
            if (hw2 == IntPtr.Zero)
            {
                return;
            }
            Application.Current.Shutdown();
            BringWindowToTop(hw2);
            // Command 1 shows the window at its normal size and position.
            ShowWindow(hw2, 1);
        }

        private void BuildNotifyIcon()
        {
            new Class_Log().v(string.Format("Notify Icon ====="));

            // The icon is loaded from a pack URI resource in the application assembly.
            Stream strIcon = Application.GetResourceStream(new Uri(uri)).Stream;

            notifyIcon = new System.Windows.Forms.NotifyIcon();
            notifyIcon.Visible = true;
            notifyIcon.Text = win01.WinTitle;                   //Icon tips
            // Requests a 40x40 image, so the closest size stored in the icon file is used.
            notifyIcon.Icon = new System.Drawing.Icon(strIcon, 40, 40);
            notifyIcon.MouseClick += new System.Windows.Forms.MouseEventHandler(MouseClick_NotifyIcon);

            System.Windows.Forms.MenuItem menu01 = new System.Windows.Forms.MenuItem("OPEN");   //右鍵選單
            menu01.Click += new EventHandler(Click_Open);
            // A "-" caption is drawn as a separator line.
            System.Windows.Forms.MenuItem menu02 = new System.Windows.Forms.MenuItem("-");     //右鍵選單
            System.Windows.Forms.MenuItem menu03 = new System.Windows.Forms.MenuItem("EXIT");   //右鍵選單
            menu03.Click += new EventHandler(Click_Exit);
            System.Windows.Forms.MenuItem[] cm = new System.Windows.Forms.MenuItem[] { menu01, menu02, menu03 };
            notifyIcon.ContextMenu = new System.Windows.Forms.ContextMenu(cm);
        }

        private void MouseClick_NotifyIcon(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // A minimized window is handled by MinToNor alone. Otherwise HidToNor searches for
                // the window by its title.
                if (MinToNor()) return;
                HidToNor();
            }
        }

        private void Click_Open(object sender, EventArgs e)
        {
            if (MinToNor()) return;
            HidToNor();
        }

        private void Click_Exit(object sender, EventArgs e)
        {
            notifyIcon.Dispose();
            Application.Current.Shutdown();
        }

        //最小化模式恢復
        private bool MinToNor()
        {
            // Returns true only when the window was minimized and has now been restored, which
            // tells callers that no further restore is needed.
            bool isOpen = (win01.WindowState == System.Windows.WindowState.Minimized);

            if (!isOpen) return isOpen;

            win01.WindowState = WindowState.Normal;  //正常開啟模式
            win01.Activate();                       //開啟視窗至最上方焦點

            return isOpen;
        }

        //隱藏模式恢復
        private bool HidToNor()
        {
            //使用FindWindow，找視窗的句柄
            IntPtr hw2 = FindWindow(null, win01.WinTitle);
            // A zero handle means no top-level window has that title, so nothing is shown.
            if (hw2 == IntPtr.Zero)
            {
                return false;
            }
            BringWindowToTop(hw2);       //FindWindow的函數中找到的視窗為最上層，注意是視窗可不是控制項（ControlBox，在Winfrom Designer中可以看到）
            ShowWindow(hw2, 1);          //正常模式

            win01.Activate();                       //開啟視窗至最上方焦點

            return true;
        }

        //程式結束 與 關閉notifyIcon
        public void Exit()
        {
            notifyIcon.Dispose();
            // Restart starts a new instance before Shutdown ends this one. The icon is disposed
            // first so it is removed from the tray.
            System.Windows.Forms.Application.Restart();
            Application.Current.Shutdown();
        }
    }
}
