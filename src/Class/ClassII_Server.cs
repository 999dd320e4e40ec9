/*
 * Compares the running application and the device firmware against version numbers published as
 * JSON at a configured URL. VersionCheck fills the four version properties and stores its outcome
 * in CheckStatus as a status code, checking the internet connection before it downloads.
 */
using TortaVik.WindowsII_01Home;
using System;
using System.Net;
using System.Net.Security;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Windows;

namespace TortaVik.Class
{
    public class ClassII_Server
    {
        WindowII01Home win01;
        [DllImport("wininet.dll")]
        private static extern bool InternetGetConnectedState(out int Description, int ReservedValue);

        /// <summary>
        /// Holds the result of the last VersionCheck call, and stays -1 until the first call.
        /// </summary>
        public int CheckStatus = -1;
        /// <summary>
        /// Read from the AppVersionUrl setting in the application configuration file.
        /// </summary>
        string Web = System.Configuration.ConfigurationManager.AppSettings["AppVersionUrl"];
        WebClient client = new WebClient();

        public ClassII_Server()
        {
            win01 = (WindowII01Home)Application.Current.Properties["WindowII01Home"];
        }
        
        public string Serv_AppVersion { get; set; }
        public string Serv_FwVersion { get; set; }
        public string User_AppVersion { get; set; }
        public string User_FwVersion { get; set; }

        public int VersionCheck()
        {
            // Cleared first so that values from an earlier call never remain after a failed check.
            Serv_AppVersion = "";
            Serv_FwVersion = "";
            User_AppVersion = "";
            User_FwVersion = "";

            string appVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            User_AppVersion = appVersion;
            byte[] FwData = win01.classIIUSBport.USB_30H();
            if (FwData.Length > 0)
            {
                // Bytes 2 and 3 of the device reply are major and minor, for example bytes 1 and 5
                // give "1.5".
                User_FwVersion = FwData[2] + "." + FwData[3];
            }

            if (!IsInternet())
                return CheckStatus = (int)ClassVariableControl.ServVersionStatus.IsInternet0;
            //=================Try
            try
            {
                // Forces TLS 1.2 for the download.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                var jsonContent = client.DownloadString(Web);

                AppVersion appVer = Newtonsoft.Json.JsonConvert.DeserializeObject<AppVersion>(jsonContent);

                // Deserializing the JSON text "null" returns null, which is reported with its own
                // status.
                if (appVer == null)
                {
                    return CheckStatus = (int)ClassVariableControl.ServVersionStatus.AppVer3;
                }

                Serv_AppVersion = appVer.AppVer;
                Serv_FwVersion = appVer.FwVer;

            }
            catch (Exception)
            {
                // Any failure to download or parse leaves the server versions empty.
                return CheckStatus = (int)ClassVariableControl.ServVersionStatus.AppVer2;
            }
            //=================Try End

            return CheckStatus = (int)ClassVariableControl.ServVersionStatus.AppVer0;
        }

        public bool IsInternet()
        {
            return InternetGetConnectedState(out int Desc, 0);
        }

        public class AppVersion
        {
            /// <summary>
            /// Newtonsoft.Json binds the JSON AppVer and FwVer values to these constructor
            /// parameters by name.
            /// </summary>
            public AppVersion(string AppVer, string FwVer)
            {
                this.AppVer = AppVer;
                this.FwVer = FwVer;
            }

            public string AppVer { get; set; }
            public string FwVer { get; set; }
        }
    }
}
