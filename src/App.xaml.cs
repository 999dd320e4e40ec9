using System.Windows;

namespace TortaVik
{
    public partial class App : Application
    {
        /// <summary>
        /// No argument opens the splash WindowII00Logo; "Window01Home" or "WindowOnly" opens that window.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            string name = e.Args.Length > 0 ? e.Args[0] : "";
            Window window;
            switch (name)
            {
                case "Window01Home": window = new Windows_01Home.Window01Home(); break;
                case "WindowOnly": window = new Windows_.WindowOnly(); break;
                default: window = new WindowsII_00Logo.WindowII00Logo(); break;
            }
            window.Show();
        }
    }
}
