/*
 * Keeps a Windows tray icon for the home window and restores that window from the icon's left
 * click or its OPEN menu item. The parameterless constructor takes the window from the
 * application's "WindowHome" property and builds the icon and menu. The constructor taking a mode
 * builds no icon. It finds other top-level windows by exact title and either defers to them or
 * posts messages that close them. Restoring, in MinToNor and HidToNor, works on the native handle
 * found by the window's WinTitle, so the title must match exactly.
 */
using TortaVik.Windows_01Home;
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;

namespace TortaVik.Class
{
    public class Class_NotifyIcon
    {
        /// <summary>
        /// Set only by the parameterless constructor, so the tray methods work only on an instance
        /// built that way.
        /// </summary>
        private Window01Home win01;
        private NotifyIcon notifyIcon;


        
        /// <summary>
        /// A null class name makes the lookup match by window title alone, returning the first
        /// top-level window with that exact title or IntPtr.Zero.
        /// </summary>
        [DllImport("USER32.DLL", CharSet = CharSet.Unicode)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        [DllImport("user32.dll")]
        public static extern int PostMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
        // Activate an application window.
        [DllImport("user32.dll", SetLastError = true)]
        static extern bool BringWindowToTop(IntPtr hWnd);
        [DllImport("user32.dll", SetLastError = true)]
        static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
        [DllImport("user32.dll", SetLastError = true)]
        static extern bool CloseWindow(IntPtr hWnd);


        /// <summary>
        /// init
        /// </summary>
        public Class_NotifyIcon()
        {
            // "WindowHome" must hold the home window before this runs; otherwise win01 is null and
            // BuildNotifyIcon fails on WinTitle.
            win01 = (TortaVik.Windows_01Home.Window01Home)System.Windows.Application.Current.Properties["WindowHome"];
            BuildNotifyIcon();
        }

        /// <summary>
        /// A bare new Class_NotifyIcon() binds to the parameterless constructor, so this one runs
        /// only when a mode is passed.
        /// </summary>
        public Class_NotifyIcon(int mode =0)
        {
            if (mode == ENotify.Logo)
            {
                // If a window with this title already exists, this application shuts down and the
                // existing window is brought forward and shown normally.
                IntPtr hWnd = FindWindow(null, "CHIONE CAST");

                if (hWnd != IntPtr.Zero)
                {
                    System.Windows.Application.Current.Shutdown();

                    // Restore the window if it is minimized. 
                    BringWindowToTop(hWnd);
                    ShowWindow(hWnd, 1);
                }
            }
            if (mode == ENotify.Main)
            {
                string windowName = "PELVONOR-CHIONE-CAST";
                // Only the last assignment reaches FindWindow.
                windowName = "Pelvonorchionecast";
                windowName = "PELVONOR-CHIONE-CAST";
                
                IntPtr hWnd2 = FindWindow(null, windowName);
                Console.WriteLine(" {0} {1}",windowName,hWnd2 == IntPtr.Zero);
                if (hWnd2 != IntPtr.Zero)
                {
                    // 0x12 is WM_QUIT; PostMessage does not wait, so the window may still be found
                    // below.
                    PostMessage(hWnd2, 0x12, 0, 0);
                    Console.WriteLine("close " + windowName);
                }
                // The second lookup catches a window that survived the first message, and sends it
                // WM_CLOSE.
                hWnd2 = FindWindow(null, windowName);
                Console.WriteLine(" {0} {1}", windowName, hWnd2 == IntPtr.Zero);
                if (hWnd2 != IntPtr.Zero)
                {
                    // 0x10 is WM_CLOSE: CloseWindow would only minimise the window.
                    PostMessage(hWnd2, 0x10, 0, 0);
                }
            }
            


        }


            /// <summary>
            /// 트레이 아이콘 및 메뉴 생성
            /// </summary>
            private void BuildNotifyIcon()
        {


            notifyIcon = new NotifyIcon();
            notifyIcon.Text = win01.WinTitle;
            //ICO 파일 출력

            string iconPath = string.Format(@"pack://application:,,,/CHIONE-CAST;component/Img/Home/chione cast logo_64x64px.ico");
            // Only this pack URI is used; it loads the .ico embedded as a resource in this
            // assembly.
            iconPath = string.Format(@"pack://application:,,,/Img/Home/chione cast logo_64x64px.ico");
            var iconResource = System.Windows.Application.GetResourceStream(new Uri(iconPath));
            System.IO.Stream iconStream = iconResource.Stream;
            // Taking a width and height makes the Icon pick the image in the .ico closest to
            // 40x40.
            notifyIcon.Icon = new System.Drawing.Icon(iconStream,40,40);

            notifyIcon.Visible = true;
            notifyIcon.MouseClick += this.MouseClick_NotifyIcon;

            MenuItem item = new MenuItem("OPEN");
            item.Click += this.open_Click;

            // WinForms draws a MenuItem whose text is "-" as a separator line.
            MenuItem separator = new MenuItem("-");

            MenuItem exit = new MenuItem("EXIT");
            exit.Click += this.exit_Click;

            MenuItem[] buttons = new MenuItem[] { item,separator, exit};
            notifyIcon.ContextMenu = new ContextMenu(buttons);
        }

        private void MouseClick_NotifyIcon(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            //마우스 Click 이벤트
            if (e.Button != MouseButtons.Left) return;

            // Only one restore happens per click. HidToNor runs only when the window is not
            // minimised.
            if (MinToNor() == true ){ return; }
            if (HidToNor() == true) { return;}
        }



        private void open_Click(object sender, EventArgs e)
        {
            if (MinToNor() == true) { return; }
            if (HidToNor() == true) { return; }
        }
        private void exit_Click(object sender, EventArgs e)
        {
            notifyIcon.Dispose();
            System.Windows.Application.Current.Shutdown();
        }

        /// <summary>
        /// Returns true only if the WPF window reports Minimized and its native window is found;
        /// otherwise nothing is shown and false is returned.
        /// </summary>
        private bool MinToNor()
        {

            var result = (win01.WindowState == System.Windows.WindowState.Minimized);


            if (result == false) { return result; }
            IntPtr hWnd = FindWindow(null, win01.WinTitle);

            if (hWnd == IntPtr.Zero)
            {
                return false;
            }

            // Restore the window if it is minimized. 
            BringWindowToTop(hWnd);
            // 1 is SW_SHOWNORMAL, which restores a minimised or hidden window to its normal size.
            ShowWindow(hWnd, 1);
            return result;
        }



        /// <summary>
        /// Restores any window found by title, whatever its state, and returns true when one was
        /// found.
        /// </summary>
        private bool HidToNor()
        {
            IntPtr hWnd = FindWindow(null, win01.WinTitle);

            if (hWnd == IntPtr.Zero)
            {
                return false;
            }

            // Restore the window if it is minimized. 
            BringWindowToTop(hWnd);
            ShowWindow(hWnd, 1);
            return true;
        }





        /// <summary>
        /// 트레이 아이콘 제거
        /// </summary>
        public void Exit()
        {
            // The icon is disposed first so it leaves the tray, then WinForms is asked for a new
            // instance before the WPF application shuts down.
            notifyIcon.Dispose();
            System.Windows.Forms.Application.Restart();
            System.Windows.Application.Current.Shutdown();
        }
    }
}
