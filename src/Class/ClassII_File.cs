/*
 * Keeps the per-user settings and a library of pictures prepared for a 240x240 display, both saved
 * with BinaryFormatter under folders next to the executable. GetUserNote loads the single UserNote
 * from Data\USER\User.uo, or creates and saves defaults, and hands it to the home window. The
 * User_ properties edit the in-memory settings, and some of them save the whole file again on each
 * set. SetImageByte lets the user pick a picture and converts it. It then writes a timestamped .co
 * file into Data\LCD\, where each entry holds a scaled bitmap plus 113 packets of 1025 bytes.
 * GetImageByte later reloads those files and sorts them into animated and still lists.
 */
using TortaVik.WindowsII_01Home;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Drawing.Imaging;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Runtime.InteropServices;

namespace TortaVik.Class
{
    /// <summary>
    /// Holds state that calls share: userNote, the two image lists, the last opened file name and
    /// the FOCUSx values set by the most recent conversion.
    /// </summary>
    public class ClassII_File
    {
        /// <summary>
        /// Home window taken from the application properties in the constructor; GetUserNote writes
        /// the loaded settings into it.
        /// </summary>
        private WindowII01Home win01;
        /// <summary>
        /// Full path of the file chosen in SetImageByte; the converters open this path, so it must
        /// be set before they run.
        /// </summary>
        public String LcdLib_OpenFileName;  //檔案名稱
        /// <summary>
        /// Lower-cased extension of that file; ".gif" selects the animated converter, and the value
        /// is stored in each entry so GetImageByte can sort files later.
        /// </summary>
        public String LcdLib_Extension;     //副檔名

        //Windows  'My Images'
        private String MyPictures = Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Folders", "My Pictures", string.Empty).ToString();
        /// <summary>
        /// Folder of the executable; the three APP_PATHx paths are built from it in the
        /// constructor.
        /// </summary>
        public String APP_PATH = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
        public String APP_LCD = @"Data\LCD\";
        public String APP_LCDUSER = @"Data\USER\";
        public String APP_SYS = @"SYS\";

        public string APP_PATHxLCD = "";
        public string APP_PATHxLCDUSER = "";
        public string APP_PATHxSYS = "";
        /// <summary>
        /// File name inside SYS\ used as the default hardware and custom image path for newly
        /// created settings.
        /// </summary>
        public string APP_IMG = "CGif.co";

        /// <summary>
        /// Replaced by a new dialog on each DialogOpenFile call; SetImageByte reads FileName from
        /// it after a successful return.
        /// </summary>
        public OpenFileDialog openFileDlg = new OpenFileDialog();
        /// <summary>
        /// Two filter entries, pictures first and all files second; the converters treat anything
        /// other than .gif as a still image.
        /// </summary>
        private String DialogOpenFile_Image = "Image Files(*.PNG;*.JPG;*.GIF)|*.PNG;*.JPG;*.GIF|All files (*.*)|*.*";

        /// <summary>
        /// Current settings; the User_ properties read and write its fields directly, which works
        /// because it is a field and not a property that would return a struct copy.
        /// </summary>
        public UserNote userNote = new UserNote();
        /// <summary>
        /// Still images loaded by GetImageByte, one entry per .co file.
        /// </summary>
        public List<ImageBitmap> ListImageBitmap_Img = new List<ImageBitmap>();
        /// <summary>
        /// Animated images, the .co files whose stored extension is ".gif".
        /// </summary>
        public List<ImageBitmap> ListImageBitmap_Gif = new List<ImageBitmap>();
        /// <summary>
        /// One converted frame. Serializable is required because BinaryFormatter rejects types
        /// without it. bitmap is the scaled picture before centering, and LListByte is the 240x240
        /// frame already split into device packets.
        /// </summary>
        [Serializable]
        public struct ImageBitmap
        {
            public String name;
            public String extension;
            /// <summary>
            /// Set to 1 by the GIF converter only when a frame's delay is 1 to 3 and the animation
            /// has 60 or more frames.
            /// </summary>
            public int fps_over;
            /// <summary>
            /// Index of the frame within its file; still images store pages 0 and 1.
            /// </summary>
            public int page;     //總頁數
            /// <summary>
            /// Scaled GIF delay, or 10 for still images; LCD_ByteArray_GIF2 shows the scaling.
            /// </summary>
            public int millisecond; //休眠時間
            /// <summary>
            /// The delay value that was written into the last data packet of this frame.
            /// </summary>
            public int delayAuto; //休眠時間
            public Bitmap bitmap;
            /// <summary>
            /// 113 arrays of 1025 bytes each, built by the converters.
            /// </summary>
            public List<byte[]> LListByte;
        }
        /// <summary>
        /// Settings record, saved as a one-item list so GetUserNote always reads element 0;
        /// Serializable for BinaryFormatter.
        /// </summary>
        [Serializable]
        public struct UserNote
        {
            public Byte LEDxEffect;         //效果
            public Byte LEDxBrightness;     //1~5
            public Byte LEDxSpeed;          //1~6
            public Byte LEDxDirection;      //0:None,1:Left to Right,2:Right to Left

            /// <summary>
            /// Last folder picked in the image dialog; SetImageByte updates it and falls back to
            /// MyPictures when it no longer exists.
            /// </summary>
            public string LCDxFilePath;     //影像媒體庫路徑
            public int LCDxPlayerMod;       //媒體的播放方式
            public int LCDxTemperature;     //0=oC , 1=oF
            public Byte LCDxHardwareMod;    //模式 0=關閉 1=系統庫裡 
            public String LCDxHardwarePath; // 路徑
            public double LCDxHardwareX;    //硬體影像的位置
            public double LCDxHardwareY;    //硬體影像的位置

            public int CustomImgClass;    //自訂影像路徑
            public String LCDxCustomPath;   // 路徑 
            public int LCDxdeviceClassTotal;//自訂影像裝置分類
            public String LCDxdeviceName;   //自訂影像裝置名稱
            public int LCDxsensorClass;     //自訂影像數值分類   
            public String LCDxsensorName;   //自訂影像數值名稱
            public double LCDxCustomX;      //自訂影像的位置  多項 
            public double LCDxCustomY;      //自訂影像的位置

            public String LCDxCustomTextColor;  //自訂影像的數字顏色
            public double LCDxCustomTextX1;      //自訂影像的位置  1
            public double LCDxCustomTextY1;      //自訂影像的位置  1
            public double LCDxCustomTextX2;      //自訂影像的位置  2
            public double LCDxCustomTextY2;      //自訂影像的位置  2
            public double LCDxCustomTextX3;      //自訂影像的位置  3
            public double LCDxCustomTextY3;      //自訂影像的位置  3

            public Byte LCDDir;     // 0-3 左右+90
            public Byte LCDBri;     // 0-3
        }
        //---------
        private string newpath = "";
        //------------------------------------------------
        public Bitmap FOCUSxBitmap = null;         //裝置焦點 圖片
        /// <summary>
        /// Path of the .co file most recently written; the converters clear it and FileName sets it
        /// at the end of the conversion.
        /// </summary>
        public string FOCUSxImgPath = "";          //裝置焦點 檔案路徑
        public string FOCUSxImgName = "";          //裝置焦點 名稱
        /// <summary>
        /// 0 for a still image, 1 for a GIF, set by SetImageByte after the converter returns.
        /// </summary>
        public int FOCUSxImgExe = 0;               //裝置焦點 副檔名  gif:1 ; img=0
        //------------------------------------------------


        public ClassII_File()
        {
            // The home window must already be stored under this key when this class is
            // constructed; otherwise win01 is null and GetUserNote fails when it writes to it.
            win01 = (WindowII01Home)System.Windows.Application.Current.Properties["WindowII01Home"];

            // Plain concatenation: each relative part ends with a backslash so later code can
            // append file names directly, as in APP_PATHxLCDUSER + "User.uo".
            APP_PATHxLCD = APP_PATH + APP_LCD;
            APP_PATHxLCDUSER = APP_PATH + APP_LCDUSER;
            APP_PATHxSYS = APP_PATH + APP_SYS;

            // Console output only; the working directory can differ from the executable folder,
            // and every path in this class is built from the executable folder.
            Console.WriteLine("ClassII_File ");
            string currentDirectory = Directory.GetCurrentDirectory();
            Console.WriteLine("當前的工作目錄是: " + currentDirectory);
            string applicationDirectory = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            Console.WriteLine("當前的執行檔目錄是: " + applicationDirectory);
        }

        /// <summary>
        /// Returns whether the folder existed before the call, not whether it exists now: a missing
        /// folder is created and false comes back. The path must end with a backslash, since
        /// FileInfo then takes the whole path as the directory; without it the last segment is
        /// taken as a file name and only its parent is created.
        /// </summary>
        public bool DirectoryCreate(string directory)
        {
            bool IsExists = Directory.Exists(directory);
            if (!IsExists) new FileInfo(directory).Directory.Create();
            return IsExists;
        }
        public bool FileExists(String file)
        {
            return File.Exists(file);
        }

        /// <summary> 通用的自訂物件序列化卸載方法 </summary>
        /// <param name="file"></param>
        /// <returns> 以一切都會有的object為傳出參數</returns>
        public T FileRead<T>(String file) where T : class
        {
            // Yields null in three cases: the file is absent, deserialization throws and the
            // exception is swallowed, or the stored object is not a T, because as gives null on a
            // type mismatch.
            if (!File.Exists(file)) return null;
            using (FileStream s = File.OpenRead(file))
            {
                var formatter = new BinaryFormatter();
                try
                {
                    //反序列化時將T 傳回給我 要序列化的type
                    return formatter.Deserialize(s) as T;
                }
                catch (Exception) { }
            }
            // Reached only after a failed deserialization.
            return null;
        }

        /// <summary> 通用的自訂物件序列化寫入方法 </summary>
        /// <param name="file"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool FileWrite<T>(String file, T data) where T : class
        {
            // File.Create overwrites any existing file. Errors from opening or serializing
            // propagate, so the returned true only means that nothing threw.
            using (FileStream s = File.Create(file))
            {
                var formatter = new BinaryFormatter(); // 宣告序列化工具
                formatter.Serialize(s, data);
            }
            return true;
        }
        //ISET
        public bool DialogOpenFile(String InitialDirectory, String Filter)
        {
            // A new dialog each time, so the FileName from an earlier pick is not kept.
            openFileDlg = new Microsoft.Win32.OpenFileDialog();
            openFileDlg.InitialDirectory = InitialDirectory;
            openFileDlg.Filter = Filter;
            // ShowDialog returns a nullable bool; GetValueOrDefault turns a cancel or a null into
            // false.
            return openFileDlg.ShowDialog().GetValueOrDefault();
        }








        //用戶記錄====================
        //====================================================================
        //====================================================================
        //建立USER
        public bool GetUserNote()
        {
            Class_Log Log = new Class_Log();
            Log.v(String.Format("Get User Note ====="));
            // create ends up true when the folder was just made, the file is absent, or it could
            // not be read as a list of UserNote; defaults are then filled in and saved at once.
            bool create = false;
            userNote = new UserNote();
            // DirectoryCreate returns false on first run after making the folder, so reading is
            // skipped then.
            if (DirectoryCreate(APP_PATHxLCDUSER))
            {
                List<UserNote> data = FileRead<List<UserNote>>(APP_PATHxLCDUSER + "User.uo");
                if (data == null)
                {
                    create = true;
                }
                else
                {
                    // Only the first element is used, matching SetUserNote, which always writes a
                    // one-item list.
                    userNote = data[0];
                }
            }
            else
            {
                create = true;
            }
            //--------------------------
            if (create)
            {
                Log.v(String.Format("New User Note ====="));
                // Defaults: no effect, brightness and speed 3, the Pictures folder as dialog
                // start, device "None" with sensor class -1, white text and all positions at 0.
                userNote.LEDxEffect = 0;
                userNote.LEDxBrightness = 3;
                userNote.LEDxSpeed = 3;
                userNote.LEDxDirection = 0;
                userNote.LCDxFilePath = MyPictures;
                userNote.LCDxPlayerMod = 0;
                userNote.LCDxTemperature = 0;
                userNote.LCDxHardwareMod = 0;
                // Both the hardware and the custom image path default to the CGif.co file under
                // SYS\.
                userNote.LCDxHardwarePath = APP_PATHxSYS + APP_IMG;
                userNote.LCDxHardwareX = 0;
                userNote.LCDxHardwareY = 0;
                userNote.CustomImgClass = 1;
                userNote.LCDxCustomPath = APP_PATHxSYS + APP_IMG;   //只儲存路徑就好 顏色檔案會後續自動轉換
                userNote.LCDxdeviceClassTotal = 0;
                userNote.LCDxdeviceName = "None";
                userNote.LCDxsensorClass = -1;
                userNote.LCDxsensorName = "";
                userNote.LCDxCustomX = 0;
                userNote.LCDxCustomY = 0;
                userNote.LCDxCustomTextColor = "FFFFFF";
                userNote.LCDxCustomTextX1 = 0;
                userNote.LCDxCustomTextY1 = 0;
                userNote.LCDxCustomTextX2 = 0;
                userNote.LCDxCustomTextY2 = 0;
                userNote.LCDxCustomTextX3 = 0;
                userNote.LCDxCustomTextY3 = 0;
                userNote.LCDDir = 0;
                userNote.LCDBri = 0;

                // Saving now means the next start finds the file and takes the read branch.
                SetUserNote(userNote);
            }

            // UserNote is a struct, so the window receives a copy; later edits through the User_
            // properties change only this class's field unless the window is updated again.
            win01.userNote = userNote;
            // True tells the caller that defaults were created.
            return create;

        }
        //存檔USER
        public void SetUserNote(UserNote userNote)
        {
            // Wraps the settings in a one-item list and overwrites User.uo. The parameter hides
            // the field, so callers pass this.userNote explicitly.
            List<UserNote> newData = new List<UserNote>();
            newData.Add(userNote);
            FileWrite<List<UserNote>>(APP_PATHxLCDUSER + "User.uo", newData);
        }



        //裝置焦點

        public int Focus_DeviceTotal   //裝置分類
        { get; set; }
        public string Focus_DeviceName  //設備名稱
        { get; set; }
        public int Focus_SensorClass   //數值分類
        { get; set; }
        public string Focus_SensorName  //感應器名稱
        { get; set; }
        /// <summary>
        /// Keeps the focused device and sensor in memory only; unlike SetUserNote_Info, nothing is
        /// written to disk.
        /// </summary>
        public void SetFocusNote_Info(int deviceTotal, String deviceName, int sensorClass, String sensorName)
        {
            Focus_DeviceTotal = deviceTotal;
            Focus_DeviceName = deviceName;
            Focus_SensorClass = sensorClass;
            Focus_SensorName = sensorName;
        }


        public void SetUserNote_Info2(int deviceTotal, String deviceName, int sensorClass, String sensorName)
        {
        }
        /// <summary>
        /// Writes the four values into userNote through the User_ properties below, then saves the
        /// whole settings file once.
        /// </summary>
        public void SetUserNote_Info(int deviceTotal, String deviceName, int sensorClass, String sensorName)  //確認焦點
        {
            User_DeviceTotal = deviceTotal;
            User_DeviceName = deviceName;
            User_SensorClass = sensorClass;
            User_SensorName = sensorName;
            SetUserNote(userNote);
        }
        //儲存自訂裝置資訊
        public int User_DeviceTotal
        {
            // These four setters change userNote without saving; SetUserNote_Info saves after
            // setting all of them.
            get { return userNote.LCDxdeviceClassTotal; }
            set { userNote.LCDxdeviceClassTotal = value; }
        }

        public string User_DeviceName
        {
            get { return userNote.LCDxdeviceName; }
            set { userNote.LCDxdeviceName = value; }
        }
        public int User_SensorClass
        {
            get { return userNote.LCDxsensorClass; }
            set { userNote.LCDxsensorClass = value; }
        }
        public string User_SensorName
        {
            get { return userNote.LCDxsensorName; }
            set { userNote.LCDxsensorName = value; }
        }

        /// <summary>
        /// Same pattern for the custom image: set class and path, save once, then log.
        /// </summary>
        public void SetUserNote_Img(int ImgClass, String ImgPath)//確認焦點
        {
            User_CustomClass = ImgClass;
            User_CustomPath = ImgPath;
            SetUserNote(userNote);
            Class_Log Log = new Class_Log();
            Log.v(string.Format("SetUserNote_Img {0} {1}", ImgClass, ImgPath));
        }
        public int User_CustomClass
        {
            get
            {
                return userNote.CustomImgClass;
            }
            set { userNote.CustomImgClass = value; }
        }
        public String User_CustomPath
        {
            get { return userNote.LCDxCustomPath; }
            set { userNote.LCDxCustomPath = value; }
        }

        /// <summary>
        /// Unlike the device properties, this setter and the ones below save the whole file on
        /// every assignment, so each set rewrites User.uo.
        /// </summary>
        public byte User_LCDHardMode   //硬體時間之類的圖片
        {
            get { return userNote.LCDxHardwareMod; }
            set
            {
                userNote.LCDxHardwareMod = value;
                SetUserNote(userNote);
                Class_Log Log = new Class_Log();
                Log.v(string.Format("User_LCDHardMode {0} ", userNote.LCDxHardwareMod));
            }
        }

        public string Focus_LCDTxtColor   //LCD英文字顏色  //無作用
        {
            get; set;
        }
        public string User_LCDTxtColor   //LCD英文字顏色
        {
            get { return userNote.LCDxCustomTextColor; }
            set
            {
                userNote.LCDxCustomTextColor = value;
                SetUserNote(userNote);
                Class_Log Log = new Class_Log();
                Log.v(string.Format("User_LCDTxtColor {0} ", userNote.LCDxCustomTextColor));
            }
        }


        /// <summary>
        /// Stored as given, with no range check.
        /// </summary>
        public int User_Temperature //顯示溫度
        {
            get { return userNote.LCDxTemperature; }
            set
            {
                userNote.LCDxTemperature = value;
                SetUserNote(userNote);
                Class_Log Log = new Class_Log();
                Log.v(string.Format("User_Temperature {0} ", userNote.LCDxTemperature));
            }
        }

        /// <summary>
        /// Same save-and-log pattern; the 0 to 3 range noted on the field is not enforced here.
        /// </summary>
        public byte User_LCDDir //儲存數據
        {
            get { return userNote.LCDDir; }
            set
            {
                userNote.LCDDir = value;
                SetUserNote(userNote);
                Class_Log Log = new Class_Log();
                Log.v(string.Format("User_LCD_Dir 2024 {0} ", userNote.LCDDir));
            }
        }

        public byte User_LCDBri //儲存數據
        {
            get { return userNote.LCDBri; }
            set
            {
                userNote.LCDBri = value;
                SetUserNote(userNote);
                Class_Log Log = new Class_Log();
                Log.v(string.Format("User_LCDBri 2024 {0} ", userNote.LCDBri));
            }
        }








        //影像記錄====================
        //====================================================================
        //====================================================================


        public System.Windows.Controls.Image GetCoPathToImage(String path)
        {
            // The control is created before the checks; null is returned when the file is missing,
            // unreadable or holds no entries.
            System.Windows.Controls.Image Img = new System.Windows.Controls.Image();

            if (!FileExists(path)) return null;

            List<ImageBitmap> data = FileRead<List<ImageBitmap>>(path);

            if (data == null) return null;
            if (data.Count <= 0) return null;

            // Only the first entry is shown, so for a GIF this is the scaled bitmap of frame 0.
            ImageBitmap IB = data[0];

            Bitmap bitmap = IB.bitmap;
            String name = IB.name;


            // Tag carries the name stored in the file's first entry.
            Img.Tag = name;
            using (MemoryStream memory = new MemoryStream())
            {
                // The System.Drawing bitmap is re-encoded as PNG in memory and decoded for WPF,
                // which cannot show a System.Drawing.Bitmap directly; Seek rewinds the stream
                // before decoding.
                bitmap.Save(memory, ImageFormat.Png);
                memory.Seek(0, SeekOrigin.Begin);
                // OnLoad decodes all pixels now, so the frame stays valid after the using block
                // disposes the stream.
                BitmapDecoder decoder = BitmapDecoder.Create(memory, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                Img.Source = decoder.Frames[0];
            }

            return Img;

        }

        public bool GetImageByte()
        {
            String coExtension = ".co";
            // Both lists are replaced, so a rescan drops the entries of earlier scans.
            ListImageBitmap_Img = new List<ImageBitmap>();
            ListImageBitmap_Gif = new List<ImageBitmap>();

            // Creates the library folder if needed, so GetFiles does not throw on first run.
            DirectoryCreate(APP_PATHxLCD);
            string[] pFilePath = Directory.GetFiles(APP_PATHxLCD);
            if (pFilePath.Length == 0)
            {
                return false;
            }
            foreach (string s in pFilePath)
            {
                string ext = Path.GetExtension(s);
                // Equals is ordinal and case-sensitive, so a file ending in ".CO" is skipped.
                if (!coExtension.Equals(ext)) { continue; }

                // Unreadable or empty files are skipped instead of failing the scan.
                List<ImageBitmap> data = FileRead<List<ImageBitmap>>(s);

                if (data == null) { continue; }
                if (data.Count <= 0) { continue; }

                ImageBitmap IB = data[0];
                // name is replaced by the full path of the .co file, so each list entry identifies
                // its file.
                IB.name = s;
                // The extension saved at conversion chooses the list; only the first entry of each
                // file is kept, so a GIF contributes its first frame here.
                if (data[0].extension.Equals(".gif"))
                {
                    ListImageBitmap_Gif.Add(IB);
                }
                else
                {
                    ListImageBitmap_Img.Add(IB);
                }


            }

            // True only if at least one .co file loaded; an empty folder also gives false.
            int LibTotal = ListImageBitmap_Gif.Count + ListImageBitmap_Img.Count;

            if (!(LibTotal > 0)) return false;
            return true;
        }
        public bool SetImageByte()
        {
            int ListImg = ListImageBitmap_Img.Count;   //img 圖檔數量
            int ListGif = ListImageBitmap_Gif.Count;   //gif 檔數量
            // Cleared first so a cancelled dialog leaves no stale name.
            LcdLib_OpenFileName = "";
            LcdLib_Extension = "";
            String MMPictures = userNote.LCDxFilePath;
            // Falls back to the Pictures folder when the remembered one no longer exists.
            if (!Directory.Exists(MMPictures)) MMPictures = MyPictures;

            if (DialogOpenFile(MMPictures, DialogOpenFile_Image))
            {
                LcdLib_OpenFileName = openFileDlg.FileName;
                LcdLib_Extension = Path.GetExtension(LcdLib_OpenFileName)
                    .ToLower();
                // The chosen folder is remembered and saved before conversion, so it persists even
                // if the conversion throws.
                userNote.LCDxFilePath = Path.GetDirectoryName(LcdLib_OpenFileName);     //記錄路徑
                SetUserNote(userNote);

                // Reset so only the converter's values remain; the converter then sets
                // FOCUSxBitmap, and FileName sets FOCUSxImgPath and FOCUSxImgName.
                FOCUSxBitmap = null;   //裝置焦點暫存空間
                FOCUSxImgExe = 0;
                if (LcdLib_Extension == ".gif")
                {
                    LCD_ByteArray_GIF2();
                    FOCUSxImgExe = 1;
                }
                else
                {
                    LCD_ByteArray_IMG();
                    FOCUSxImgExe = 0;
                }
                // True once a file was picked; errors from the converters are not caught here and
                // propagate to the caller.
                return true;
            }
            return false;

        }


        private void LCD_ByteArray_GIF2()
        {
            List<ImageBitmap> data = new List<ImageBitmap>();

            // The WPF decoder is used only for the delay metadata of each frame, while
            // System.Drawing supplies the pixels.
            Stream stream = new FileStream(LcdLib_OpenFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            var decoder = new GifBitmapDecoder(stream, BitmapCreateOptions.None, BitmapCacheOption.Default);
            System.Drawing.Image gifImage = System.Drawing.Image.FromFile(LcdLib_OpenFileName);

            // The first frame dimension is used; for a GIF this is the time dimension, so frameNum
            // is the number of animation frames.
            var frameDimension = new FrameDimension(gifImage.FrameDimensionsList[0]);
            int frameNum = gifImage.GetFrameCount(frameDimension);

            Bitmap bit = null;

            FOCUSxImgPath = "";
            for (int i = 0; i < frameNum; i++)                                 //GIF
            {
                // Selecting a frame changes what gifImage draws, so the Bitmap built below
                // captures that frame.
                gifImage.SelectActiveFrame(frameDimension, i);

                //原始圖片
                var Width = Convert.ToDouble(gifImage.Width);
                var Height = Convert.ToDouble(gifImage.Height);
                // Example: a 480x360 GIF gives Magnification 2, so each frame becomes 240x180.
                var Magnification = ImageMagnification(Width, Height);
                bit = new Bitmap(gifImage, Convert.ToInt32(Width / Magnification), Convert.ToInt32(Height / Magnification));

                //匯出圖片
                Bitmap outBit = new Bitmap(240, 240, PixelFormat.Format24bppRgb); //設定成傳送的大小
                Graphics g = Graphics.FromImage(outBit);

                g.InterpolationMode = InterpolationMode.High;       //插值的質量 系統默認值
                g.SmoothingMode = SmoothingMode.AntiAlias;          //平滑 
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias; //字體抗鋸齒
                g.Clear(Color.Transparent);
                // 把 bmp 貼到 中間
                int fx = (outBit.Width - bit.Width) / 2;// 把 bmp 貼到 中間
                int fy = (outBit.Height - bit.Height) / 2;
                g.DrawImage(bit, fx, fy, bit.Width, bit.Height);
                g.Dispose();

                //gif 延遲時間
                int ms = 0;
                // GIF delays are counted in hundredths of a second. With more than one frame, ms
                // becomes delay*6 for a delay of 1 to 3 and delay*10 above 3. aDelayTime is
                // delay*9, except 20 for a delay of 1, and both become 90 for 0. Example: delay 5
                // gives ms 50 and aDelayTime 45; delay 2 gives 12 and 18. A single-frame GIF keeps
                // all three at 0.
                int fps_over = 0;
                int aDelayTime = 0;
                if (frameNum > 1)
                {
                    try
                    {
                        var metadata = (BitmapMetadata)decoder.Frames[i].Metadata;
                        // If the delay cannot be read, the exception is swallowed and whatever was
                        // assigned before it is kept for this frame.
                        ms = (ushort)metadata.GetQuery("/grctlext/Delay");
                        aDelayTime = (ushort)metadata.GetQuery("/grctlext/Delay") * 9;

                        if (ms == 1) { aDelayTime = 20; }
                        int AddTime = 3;
                        if (ms > 0 & ms <= AddTime)
                        {
                            ms *= 6;
                            // fps_over marks short delays combined with 60 or more frames.
                            if (frameNum >= 60)
                            {
                                fps_over = 1;
                            }
                        }
                        else if (ms > AddTime) ms *= 10;
                        else if (ms == 0) { aDelayTime = ms = 90; }
                    }
                    catch
                    {
                    }
                }
                //第0頁將影像顯示在硬體顯示 可以在消除gif影像跳動的方法
                if (i == 0)
                {
                    // Only the canvas of frame 0 is kept as FOCUSxBitmap.
                    FOCUSxBitmap = outBit;
                }

                //傳送轉換器  get 565
                List<byte[]> LL = new List<byte[]>();
                List<byte> tx = new List<byte>();


                var Bitmaptx = outBit;
                int BitmaptxWidth = Bitmaptx.Width;
                int BitmaptxHeight = Bitmaptx.Height;

                Rectangle rect = new Rectangle(0, 0, BitmaptxWidth, BitmaptxHeight);
                // LockBits converts the 24bpp canvas to RGB565 on the fly. Each row is 240*2 = 480
                // bytes, a multiple of 4, so the stride has no padding and one copy of
                // width*height*2 = 115200 bytes reads the whole image.
                System.Drawing.Imaging.BitmapData bitmapdata = Bitmaptx.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format16bppRgb565);


                byte[] buffer = new byte[BitmaptxWidth * BitmaptxHeight * 2];
                Marshal.Copy(bitmapdata.Scan0, buffer, 0, buffer.Length);
                Bitmaptx.UnlockBits(bitmapdata);


                // Each packet is 1025 bytes: a leading 0, then 512 pixels of 2 bytes copied in
                // memory order. 57600 pixels fill 112 packets (57344 pixels) and leave 256, so tx
                // holds 513 bytes after the loop.
                for (int j = 1; j < buffer.Length; j += 2)
                {
                    if (tx.Count == 0)
                    {
                        tx.Add(0);
                    }
                    tx.Add(buffer[j - 1]);
                    tx.Add(buffer[j]);

                    if (tx.Count == 1025)
                    {
                        LL.Add(tx.ToArray());
                        tx = new List<byte>();
                    }
                }
                //======================================================================

                //gif延遲時間 寫入  傳送轉換器

                byte b1 = Convert.ToByte((aDelayTime & 0xFF00) >> 8);
                // The delay goes in low byte first, then high byte: aDelayTime 45 gives 45 then 0.
                // With 513 bytes already present, tx reaches 515 and is zero-padded to 1025, which
                // makes packet 113.
                byte b2 = Convert.ToByte(aDelayTime & 0xFF);

                tx.Add(b2);
                tx.Add(b1);
                for (int k = tx.Count; k < 1025; k++)
                {
                    tx.Add(0);
                    if (tx.Count == 1025)
                    {
                        LL.Add(tx.ToArray());
                    }
                }
                //======================================================================
                int TotalPage = 113;

                //傳送轉換器  補足要傳送到硬體
                int count = TotalPage - LL.Count;
                // Pads the list to 113 packets; for the fixed 240x240 canvas LL already holds 113,
                // so count is 0 and nothing is added.
                List<byte> emptyPacket = new List<byte>();
                for (int p = 0; p < 1025; p++)
                {
                    emptyPacket.Add(0);
                }
                for (int j = 0; j < count; j++)
                {
                    LL.Add(emptyPacket.ToArray());
                }
                //======================================================================

                ImageBitmap IB = new ImageBitmap();
                IB.extension = LcdLib_Extension;
                IB.fps_over = fps_over;
                IB.page = i;
                IB.millisecond = ms;
                IB.delayAuto = aDelayTime;
                // bitmap is the scaled frame before centering, not the 240x240 canvas.
                IB.bitmap = bit;
                IB.LListByte = LL;

                data.Add(IB);
            }
            // Both sources are released only after all frames are converted; the whole GIF is then
            // saved as one .co file with one entry per frame.
            stream.Dispose();
            gifImage.Dispose();
            FileWrite<List<ImageBitmap>>(FileName(), data);
        }


        private void LCD_ByteArray_IMG()
        {

            //原始圖片
            System.Drawing.Image sourceImage = System.Drawing.Image.FromFile(LcdLib_OpenFileName);
            var Width = Convert.ToDouble(sourceImage.Width);
            var Height = Convert.ToDouble(sourceImage.Height);
            var Magnification = ImageMagnification(Width, Height);
            var img = new Bitmap(sourceImage, Convert.ToInt32(Width / Magnification), Convert.ToInt32(Height / Magnification));
            // Image.FromFile keeps the file locked until disposed; the scaled copy is made first
            // so the source can be released right away.
            sourceImage.Dispose();

            // For still images FOCUSxBitmap is the scaled image, not the centered canvas used in
            // the GIF path.
            FOCUSxBitmap = img;  //裝置焦點暫存空間
            FOCUSxImgPath = "";  //裝置焦點暫存空間

            //匯出圖片
            Bitmap outBit = new Bitmap(240, 240, PixelFormat.Format24bppRgb); //設定成傳送的大小
            Graphics g = Graphics.FromImage(outBit);
            g.InterpolationMode = InterpolationMode.High;     //插值的質量 系統默認值
            g.SmoothingMode = SmoothingMode.AntiAlias;          //平滑 
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias; //字體抗鋸齒

            g.Clear(Color.Transparent);
            // 把 bmp 貼到 中間
            int fx = (outBit.Width - img.Width) / 2;// 把 bmp 貼到 中間
            int fy = (outBit.Height - img.Height) / 2;
            g.DrawImage(img, fx, fy, img.Width, img.Height);
            g.Dispose();
            // 繪圖完成取得 image{}
            //======================================================================

            //傳送轉換器  get 565
            List<byte[]> LL = new List<byte[]>();
            List<byte> tx = new List<byte>();


            var Bitmaptx = outBit;
            int BitmaptxWidth = Bitmaptx.Width;
            int BitmaptxHeight = Bitmaptx.Height;

            Rectangle rect = new Rectangle(0, 0, BitmaptxWidth, BitmaptxHeight);
            // Same RGB565 conversion and packet split as the GIF path, giving 112 full packets and
            // 513 pending bytes.
            System.Drawing.Imaging.BitmapData bitmapdata = Bitmaptx.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format16bppRgb565);


            byte[] buffer = new byte[BitmaptxWidth * BitmaptxHeight * 2];
            Marshal.Copy(bitmapdata.Scan0, buffer, 0, buffer.Length);
            Bitmaptx.UnlockBits(bitmapdata);


            for (int j = 1; j < buffer.Length; j += 2)
            {
                if (tx.Count == 0)
                {
                    tx.Add(0);
                }
                tx.Add(buffer[j - 1]);
                tx.Add(buffer[j]);

                if (tx.Count == 1025)
                {
                    LL.Add(tx.ToArray());
                    tx = new List<byte>();
                }
            }
            //======================================================================

            int ms = 90;
            // A fixed delay of 90 is stored in the last packet, as bytes 90 then 0.
            byte b1 = Convert.ToByte((ms & 0xFF00) >> 8);
            byte b2 = Convert.ToByte(ms & 0xFF);

            tx.Add(b2);
            tx.Add(b1);
            for (int i = tx.Count; i < 1025; i++)
            {
                tx.Add(0);
                if (tx.Count == 1025)
                {
                    LL.Add(tx.ToArray());
                }
            }
            //======================================================================
            int TotalPage = 113;

            //傳送轉換器  補足要傳送到硬體
            int count = TotalPage - LL.Count;
            // Adds nothing in practice, because the 240x240 canvas already yields 113 packets.
            List<byte> emptyPacket = new List<byte>();
            for (int i = 0; i < 1025; i++)
            {
                emptyPacket.Add(0);
            }
            for (int j = 0; j < count; j++)
            {
                LL.Add(emptyPacket.ToArray());
            }
            //======================================================================


            List<ImageBitmap> data = new List<ImageBitmap>
                {
                    new ImageBitmap
                    {
                        // Two entries, pages 0 and 1, reference the same bitmap and packet list,
                        // so the still image is stored like a two-frame animation with identical
                        // frames.
                        extension = LcdLib_Extension,
                        fps_over = 0,     //大於60張
                        page = 0,      //總頁數
                        millisecond = 10, //休眠時間10 到 50 gif
                        bitmap = img,
                        LListByte = LL
                    },
                    new ImageBitmap
                    {
                        extension = LcdLib_Extension,
                        fps_over = 0,     //大於60張
                        page = 1,      //總頁數
                        millisecond = 10, //休眠時間10 到 50 gif
                        bitmap = img,
                        LListByte = LL
                    }
                };
            FileWrite<List<ImageBitmap>>(FileName(), data);
        }

        /// <summary>
        /// Variant that locks the scaled image itself instead of a centered canvas and stores three
        /// entries, pages 0 to 2, sharing one packet list.
        /// </summary>
        private void LCD_ByteArray_IMG_od()
        {

            //原始圖片
            System.Drawing.Image sourceImage = System.Drawing.Image.FromFile(LcdLib_OpenFileName);
            var Width = Convert.ToDouble(sourceImage.Width);
            var Height = Convert.ToDouble(sourceImage.Height);
            var Magnification = ImageMagnification(Width, Height);
            var img = new Bitmap(sourceImage, Convert.ToInt32(Width / Magnification), Convert.ToInt32(Height / Magnification));

            FOCUSxBitmap = img;
            FOCUSxImgPath = "";


            //傳送轉換器  get 565
            List<byte[]> LL = new List<byte[]>();
            List<byte> tx = new List<byte>();

            int fx = (240 - img.Width) / 2;// 把 bmp 貼到 中間
            int fy = (240 - img.Height) / 2;
            Rectangle rect = new Rectangle(0, 0, fx, fy);
            BitmapData bitmapdata = img.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format16bppRgb565);


            byte[] buffer = new byte[fx * fy * 2];
            Marshal.Copy(bitmapdata.Scan0, buffer, 0, buffer.Length);
            img.UnlockBits(bitmapdata);


            for (int j = 1; j < buffer.Length; j += 2)
            {
                if (tx.Count == 0)
                {
                    tx.Add(0);
                }
                tx.Add(buffer[j - 1]);
                tx.Add(buffer[j]);

                if (tx.Count == 1025)
                {
                    LL.Add(tx.ToArray());
                    tx = new List<byte>();
                }
            }
            //======================================================================

            int ms = 90;
            byte b1 = Convert.ToByte((ms & 0xFF00) >> 8);
            byte b2 = Convert.ToByte(ms & 0xFF);

            tx.Add(b2);
            tx.Add(b1);
            for (int i = tx.Count; i < 1025; i++)
            {
                tx.Add(0);
                if (tx.Count == 1025)
                {
                    LL.Add(tx.ToArray());
                }
            }
            //======================================================================
            int TotalPage = 113;

            //傳送轉換器  補足要傳送到硬體
            int count = TotalPage - LL.Count;
            List<byte> emptyPacket = new List<byte>();
            for (int i = 0; i < 1025; i++)
            {
                emptyPacket.Add(0);
            }
            for (int j = 0; j < count; j++)
            {
                LL.Add(emptyPacket.ToArray());
            }
            //======================================================================


            List<ImageBitmap> data = new List<ImageBitmap>
            {
                new ImageBitmap
                {
                    extension = LcdLib_Extension,
                    fps_over = 0,     //大於60張
                    page = 0,      //總頁數
                    millisecond = 10, //休眠時間10 到 50 gif
                    bitmap = img,
                    LListByte = LL
                },
                new ImageBitmap
                {
                    extension = LcdLib_Extension,
                    fps_over = 0,     //大於60張
                    page = 1,      //總頁數
                    millisecond = 10, //休眠時間10 到 50 gif
                    bitmap = img,
                    LListByte = LL
                },
                new ImageBitmap
                {
                    extension = LcdLib_Extension,
                    fps_over = 0,     //大於60張
                    page = 2,      //總頁數
                    millisecond = 10, //休眠時間10 到 50 gif
                    bitmap = img,
                    LListByte = LL
                }
            };
            FileWrite<List<ImageBitmap>>(FileName(), data);
        }

        /// <summary>
        /// Returns the divisor that fits the longer side into 240 and keeps the aspect ratio; 1.0
        /// means no scaling, so small images are never enlarged. Example: 300x600 gives 600 / 240 =
        /// 2.5, so 120x240.
        /// </summary>
        private double ImageMagnification(double Width, double Height)
        {
            double Magnification = 1.0;

            int MaxWidth = 240;
            if (Width <= MaxWidth & Height <= MaxWidth) return 1.0;
            if (Width == Height) Magnification = Width / MaxWidth;
            if (Width > Height) Magnification = Width / MaxWidth;
            if (Width < Height) Magnification = Height / MaxWidth;
            return Magnification;
        }
        /// <summary>
        /// Builds a name from the current time to the second, such as &lt;yyyyMMddHHmmss&gt;.co; if
        /// that exists it tries the same name with " (1)", " (2)" and so on before ".co". dt is
        /// read once, so every try uses the same timestamp.
        /// </summary>
        private String FileName()
        {
            bool exist = false;
            int count = 0;
            DateTime dt = DateTime.Now;
            String exof = ".co";
            do
            {
                newpath = APP_PATHxLCD + dt.ToString("yyyyMMddHHmmss");
                if (count == 0) newpath = newpath + exof;
                if (count != 0) newpath = newpath + " (" + count.ToString() + ")" + exof;

                exist = File.Exists(newpath);
                if (exist) count++;
                Console.WriteLine("IIb {0} newpath {1}", exist, newpath);

            }
            while (exist);

            // Side effect: the new path and its file name become FOCUSxImgPath and FOCUSxImgName,
            // so this must run after the converter has cleared them.
            FOCUSxImgPath = newpath;                      //裝置失去焦點小圖檔案儲存的路徑
            FOCUSxImgName = Path.GetFileName(FOCUSxImgPath);

            return newpath;
        }
    }
}
