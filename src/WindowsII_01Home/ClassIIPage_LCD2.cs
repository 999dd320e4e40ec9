/*
 * Drives the LCD page of the home window, reading and writing that window's controls, flags and
 * file settings through the window object taken from the application properties at construction.
 * Three shared picture records (focused, hardware and locked) are copied into one another by the
 * load, save and revert actions, and the still-image and GIF library grids are rebuilt from the
 * file object's bitmap lists with the focused and locked entries marked. The text colour and the
 * chosen sensor are kept as User_ and Focus_ values on the file object, and a page switch is
 * refused while the matching pair differs. CPUIDxBuild must copy the sensor references before
 * SetCustomInformation builds the information buttons, and that list must exist before
 * LCD_SetCustomInformation starts a background loop that reads the chosen sensor about every 250
 * ms and sends its text to the preview through the dispatcher.
 */
using TortaVik.Class;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using static TortaVik.Class.ClassII_File;
using Image = System.Windows.Controls.Image;

namespace TortaVik.WindowsII_01Home
{
    /// <summary>
    /// Every member works through the home window fetched in the constructor, so an instance can
    /// only be built after that window has been stored in the application properties under the key
    /// used there; otherwise the cast yields null and the next line throws.
    /// </summary>
    public class ClassIIPage_LCD2
    {
        /// <summary>
        /// One displayed picture: the on-screen control showing it, the file name that library
        /// entries are compared against, and an exe value that is copied along with it. The _Img
        /// record is compared as the focused item and the _Cus record as the locked item.
        /// </summary>
        public class LCDImage
        {
            public Image image { get; set; }
            public string name { get; set; }
            /// <summary>
            /// Carried unchanged from record to record; SetLCDImg forces it to 1 when it falls back
            /// to the default system image.
            /// </summary>
            public int exe { get; set; } = 0;
        }

        /// <summary>
        /// Holds all of the shared UI state; no control or setting is kept locally, so every change
        /// here is visible to the window at once.
        /// </summary>
        WindowII01Home win01;

        /// <summary>
        /// Null until CPUIDxBuild copies them from the window's CPUID object; the information
        /// builders and the polling loop dereference them.
        /// </summary>
        ClassII_CPUID3.SENSOR sENSORmbTEM;
        ClassII_CPUID3.SENSOR sENSORmbUTI;
        ClassII_CPUID3.SENSOR sENSORcpuTEM;
        ClassII_CPUID3.SENSOR sENSORcpuUTI;
        ClassII_CPUID3.SENSOR sENSORcpuCLO;
        ClassII_CPUID3.SENSOR sENSORcpuPOW;
        ClassII_CPUID3.SENSOR sENSORcpuVOL;
        ClassII_CPUID3.SENSOR2 sENSORcpuCLO2;
        ClassII_CPUID3.SENSOR2 sENSORcpuVOL2;

        /// <summary>
        /// Same references as the CPUID object's lists, so any entries that object adds or updates
        /// are seen here without copying again.
        /// </summary>
        public List<ClassII_CPUID3.SENSOR> ListSensorGpuTEM;
        public List<ClassII_CPUID3.SENSOR> ListSensorGpuUTI;
        public List<ClassII_CPUID3.SENSOR> ListSensorGpuCLO;
        public List<ClassII_CPUID3.SENSOR> ListSensorGpuVOL;
        public List<ClassII_CPUID3.SENSOR2> ListSensorGpuCLO2;
        public List<ClassII_CPUID3.SENSOR> ListSensorDriveTEM;
        public List<ClassII_CPUID3.SENSOR> ListSensorDriveUTI;
        public List<ClassII_CPUID3.SENSOR2> ListSensorDriveTEM2;
        public List<ClassII_CPUID3.SENSOR2> ListSensorDriveUTI2;
        public List<ClassII_CPUID3.SENSOR> ListSensorMemoryTEM;
        public List<ClassII_CPUID3.SENSOR> ListSensorFan;
        public List<ClassII_CPUID3.SENSOR> ListSensorFanPWM;
        public List<ClassII_CPUID3.SENSOR> ListSensorFanMax;

        /// <summary>
        /// Set from the window in the constructor; the library loaders, SetLCDImg and the note
        /// readers depend on it.
        /// </summary>
        ClassII_File classII_File = null;
        /// <summary>
        /// Replaced with the file object's note each time SetLCD_LibSys, SetCustomInformation or
        /// SysData runs, so this first instance is only read if none of them has run.
        /// </summary>
        UserNote userNote = new UserNote();

        /// <summary>
        /// These initial objects are overwritten in the constructor by the window's own records, so
        /// both sides share the same three instances.
        /// </summary>
        public LCDImage lCDImage_Img = new LCDImage();
        public LCDImage lCDImage_Har = new LCDImage();
        public LCDImage lCDImage_Cus = new LCDImage();
        /// <summary>
        /// Index of the GPU or drive being polled, taken from the chosen LCDInfor entry on each
        /// pass of the background loop.
        /// </summary>
        int LCD_FocusDeviceIndex = 0;
        /// <summary>
        /// Set to 1 when LCD_SetPlayerPage refuses a switch; the next accepted switch to Tag 0
        /// clears it and calls LCDxHardware_ToEdit(0).
        /// </summary>
        int PageLCD_C = 0;

        /// <summary>
        /// Reset by SetLCD_LibUpload and set by ADDxHardware when an entry's file name equals the
        /// _Cus record's name.
        /// </summary>
        public bool BfindLockImg = false; // 是否有找到鎖定在庫中的GIF，用來決定第三顆按鈕刪除鈕。

        /// <summary>
        /// Each count becomes the next entry's grid Tag, so after a reload the Tags run 0, 1, 2 in
        /// grid order; on the GIF page the three fixed system entries take 0 to 2 before any
        /// library GIF.
        /// </summary>
        int LibCount_img = 0; // 入庫圖片個數統計
        int LibCount_gif = 0; // 入庫GIF個數統計

        /// <summary>
        /// Unit strings handed to LCD_UNIT; TemperatureFormat picks between them on each reading.
        /// </summary>
        string Temperature_C = "°C";
        string Temperature_F = "°F";

        /// <summary>
        /// One record per information button, stored at the same index as that button's Tag.
        /// DeviceNo picks the branch of the polling switch (1 CPU, 2 GPU, 3 DRIVE), SensorNo picks
        /// the reading, and DeviceIndex picks which GPU or drive; the leading "None" entry holds -1
        /// in all three.
        /// </summary>
        class LCDInfor
        {
            public int DeviceIndex { get; set; } = 0;
            public int DeviceNo { get; set; } = 0;
            public int SensorNo { get; set; } = 0;
        }

        /// <summary>
        /// Rebuilt together with the information grid, so grid child n, button Tag n and
        /// ListInfor[n] always describe the same entry.
        /// </summary>
        List<LCDInfor> ListInfor = new List<LCDInfor>();
        /// <summary>
        /// Equals ListInfor.Count after every add, because the count goes up only after
        /// AddInfoButton has appended the entry.
        /// </summary>
        int intListInfor = 0;


        /// <summary>
        /// Index of the information entry that matches the saved note; 0 selects the "None" entry,
        /// which is what remains when nothing matches.
        /// </summary>
        public int SystemInfoLock = 0;
        public int SystemInfoFocus = 0;

        /// <summary>
        /// Both are replaced by each ThInfor call; the running loop reads these fields on every
        /// pass, so ThInfor_sp reaches whichever loop is current.
        /// </summary>
        ManualResetEvent ShutDownEventThInfor = new ManualResetEvent(false);
        ManualResetEvent PauseEventThInfor = new ManualResetEvent(true);
        /// <summary>
        /// True from the start of ThInfor until the loop sees the shutdown event or a pass throws;
        /// LCD_SetCustomInformation waits on it before starting another loop.
        /// </summary>
        bool BThInfor = false;

        public ClassIIPage_LCD2()
        {
            // classII_File must be taken before anything else, since the library and image methods
            // read it through this field rather than through the window.
            win01 = (WindowII01Home)Application.Current.Properties["WindowII01Home"];
            classII_File = win01.classII_File;

            lCDImage_Img = win01.lCDImage_Img;
            lCDImage_Har = win01.lCDImage_Har;
            lCDImage_Cus = win01.lCDImage_Cus;

            // Attaches the window's visible Image controls to the shared records, so writing a
            // record's image.Source updates the screen directly.
            lCDImage_Img.image = win01.Image_PageLCD_Img;
            lCDImage_Har.image = win01.Image_PageLCD_Hardware;
            lCDImage_Cus.image = win01.Image_PageLCD_Custom;

        }


        #region LCD - Screen 角度與亮度条
        /// <summary>
        /// The angle comes from byte 3 and the slider brightness is 7 minus byte 4; for example a
        /// byte 4 of 2 gives 5.
        /// </summary>
        public void LCD_SetScreenUI(byte[] data)
        {
            // Only an empty array is turned away; any other array must hold at least five bytes
            // for the two reads below.
            if (data.Length == 0)
            {
                return;
            }

            int angle = Convert.ToInt32(data[3]);
            int brightness = 7 - data[4];
            // Both flags are cleared before the controls move, so the device's own values are not
            // sent back to it.
            win01.SliderToUSBxLCD_ScreenBriBool = false;
            win01.SliderToUSBxLCD_ScreenAngBool = false;
            win01.SETxVIEW_PageLCD_ScreenBri(false, brightness);
            win01.SETxVIEW_PageLCD_ScreenAng(false, angle);
            win01.SliderToUSBxLCD_Init();
        }

        #endregion


        #region LCD - 視圖 Hardware / Custom

        // 選擇圖像LCD
        public void LCD_SetPlayerPage(int Tag, bool startPlayback = true)
        {
            // Tag 1 opens only when the locked and focused names match, and Tag 0 only when
            // GetLCD_LibSys finds the saved and focused settings equal; a refusal sets PageLCD_C
            // and shows a message instead. The single & evaluates both calls every time, so each
            // check runs even when Tag rules it out.
            if (!GetLCD_LibLF() & Tag == 1) // 假如沒有鎖定並進入3號頁面。
            {
                PageLCD_C = 1; // 禁止按鈕
                win01.LCD_SetMessage(2, 1);
                return;
            }

            if (!GetLCD_LibSys() & Tag == 0) // 假如全部非一致
            {
                PageLCD_C = 1;
                win01.LCD_SetMessage(2, 0);
                return;
            }

            // Every panel is hidden first and only the chosen one is shown again, so a Tag other
            // than 0 or 1 sets LCD_mode and leaves all panels hidden.
            win01.LCD_mode = Tag;
            win01.StackPanel_PageLCD_Hardware.Visibility = Visibility.Hidden;
            win01.StackPanel_PageLCD_Custom.Visibility = Visibility.Hidden;
            win01.RadioButton_PageLCD_EditTxt.Visibility = Visibility.Collapsed;

            win01.Border_PageLCD_Txt1.Visibility = Visibility.Hidden;
            win01.Border_PageLCD_Txt2.Visibility = Visibility.Hidden;
            win01.Border_PageLCD_Txt3.Visibility = Visibility.Hidden;

            if (Tag == 0)
            {
                win01.StackPanel_PageLCD_Hardware.Visibility = Visibility.Visible;
                // A refused switch earlier leaves PageLCD_C at 1; coming back to Tag 0 then resets
                // it and enters edit mode 0 once.
                if (PageLCD_C == 1)
                {
                    PageLCD_C = 0;
                    win01.LCDxHardware_ToEdit(0);
                }
            }

            if (Tag == 1)
            {
                win01.Border_PageLCD_Txt1.Visibility = Visibility.Visible;
                win01.Border_PageLCD_Txt2.Visibility = Visibility.Visible;
                win01.Border_PageLCD_Txt3.Visibility = Visibility.Visible;

                win01.StackPanel_PageLCD_Custom.Visibility = Visibility.Visible;
                win01.RadioButton_PageLCD_EditTxt.Visibility = Visibility.Visible;

                SysInit();

                // Callers that pass false switch the view without entering edit mode 1.
                if (startPlayback)
                    win01.LCDxHardware_ToEdit(1);
            }
        }


        #endregion

        #region LCD 客製化 - Custom

    

        // 標題按鈕，界面並不連動。
        void ADDxHardware(Image image, int page, bool DeBtn = true)
        {
            // 主匡
            RadioButton radioButton = new RadioButton();
            // Builds one library entry: a radio button whose Tag is the page (0 still images, 1
            // GIFs) holding a grid with the preview and a small corner button. The grid gets the
            // running count as Tag so the delete handler can tell which entry was hit.
            radioButton.Tag = page;
            radioButton.Style = (Style)win01.FindResource("RadioButton-LCD-LISTImage");
            radioButton.Click += win01.Click_RadioButton_LCDxHardware_ToEdit;
            radioButton.MouseEnter += win01.MouseEnter_RadioButton_LEDxHardware;
            radioButton.MouseLeave += win01.MouseLeave_RadioButton_LEDxHardware;

            // 圖層疊加
            Grid grid = new Grid();

            // 刪除鈕
            RadioButton radioButton_del = new RadioButton();

            // Pages other than 0 or 1 leave the grid Tag unset and the entry is never added to
            // either grid.
            if (page == 0)
            {
                grid.Tag = LibCount_img; // 給刪除用
            }

            if (page == 1)
            {
                grid.Tag = LibCount_gif; // 給刪除用
            }

            image.Margin = new Thickness(1);

            // image.Tag must be set to a path, and only its file name is compared; a Tag of
            // SYS\CGif1.co gives CGif1.co.
            string itemName = Path.GetFileName(image.Tag.ToString());
            // 找出有沒有被鎖定的圖像。
            string focusName = lCDImage_Img.name;
            string lockName = lCDImage_Cus.name;

            // A match with the focused name checks the entry and stores its index in LibFocInd_Img
            // or LibFocInd_Gif, which SetLCD_LibUpload then uses to scroll; OldLibPage changes
            // only when such a match is found.
            if (focusName.Equals(itemName))
            {
                radioButton.IsChecked = true;
                if (page == 0)
                {
                    win01.LibFocInd_Img = LibCount_img;
                }
                if (page == 1)
                {
                    win01.LibFocInd_Gif = LibCount_gif;
                }
                win01.OldLibPage = page;
            }

            // The locked entry gets the lock style, Tag 0 and no click handler and stays visible,
            // which also stops it being deleted. Every other entry gets Tag 1 and a hidden corner
            // button; only entries built with DeBtn true get the delete handler, so the system
            // GIFs, added with false, get the empty style.
            if (lockName.Equals(itemName))
            {
                // 鎖定
                radioButton_del.Style = (Style)win01.FindResource("RadioButton-LCD-LISTImageLock");
                radioButton_del.Tag = 0;

                BfindLockImg = true;
            }
            else
            {
                if (DeBtn)
                {
                    radioButton_del.Style = (Style)win01.FindResource("RadioButton-LCD-LISTImageDelete");
                    radioButton_del.Click += win01.Click_RadioButton_LCDxHardware_Delete;
                }
                if (!DeBtn)
                    radioButton_del.Style = (Style)win01.FindResource("RadioButton-LCD-LISTImageDeleteNull");
                radioButton_del.Visibility = Visibility.Hidden;

                radioButton_del.Tag = 1;
            }


            grid.Children.Add(image);
            grid.Children.Add(radioButton_del);
            radioButton.Content = grid;

            // Counts go up only after the grid Tag was assigned, so the first entry on each page
            // gets 0.
            if (page == 0)
            {
                win01.UniformGrid_PageLCD_HardwarePageImg.Children.Add(radioButton);
                LibCount_img++;
            }

            if (page == 1)
            {
                win01.UniformGrid_PageLCD_HardwarePageGif.Children.Add(radioButton);
                LibCount_gif++;
            }
        }

        // GIF 取出圖像。
        public Image GetAppImage(string Path)
        {
            // Path must be absolute, because new Uri throws on a relative string.
            Image image = new Image();
            BitmapImage bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.UriSource = new Uri(Path);
            bitmap.EndInit();

            image.Source = bitmap;
            // Left empty so the caller sets the .co path it should be matched by.
            image.Tag = "";

            return image;
        }

        // COPY 圖像
        public Image DrawingBitmap2Image(Bitmap bitmap)
        {
            // The GDI bitmap is re-encoded as PNG in memory and decoded with OnLoad, which reads
            // the whole frame before the stream is disposed, so the returned image does not depend
            // on the stream.
            Image image = new Image();

            using (MemoryStream ms = new MemoryStream())
            {
                bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                ms.Seek(0, System.IO.SeekOrigin.Begin);
                BitmapDecoder bitmapDecoder = BitmapDecoder.Create(ms, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);

                image.Source = bitmapDecoder.Frames[0];
            }
            return image;
        }

        // 載入圖象
        public void SetLCDImg(string path, int exe, int mode = 0)
        {
            // When the .co file yields no image, the default system image is used instead, and its
            // name and an exe of 1 are stored with it.
            Image Img = classII_File.GetCoPathToImage(path);

            string Nam = Path.GetFileName(path);
            if(Img==null)
            {
                path = classII_File.APP_PATHxSYS + classII_File.APP_IMG;
                Img = classII_File.GetCoPathToImage(path);
                Nam = classII_File.APP_IMG;
                exe = 1;
            }

            // Mode 0 writes all three records, mode 1 writes the hardware and focused records but
            // keeps the locked one, and modes 2, 3 and any other value change nothing. After a
            // mode 1 load of a new file, GetLCD_LibLF stays false until the lock is set again.
            switch (mode)
            {
                case 0:
                    // Hardware                
                    lCDImage_Har.image.Source = Img.Source;
                    lCDImage_Har.image.Tag = path;
                    lCDImage_Har.name = Nam;
                    lCDImage_Har.exe = exe;

                    // Custom
                    lCDImage_Cus.image.Source = Img.Source;
                    lCDImage_Cus.image.Tag = path;
                    lCDImage_Cus.name = Nam;
                    lCDImage_Cus.exe = exe;

                    // Img 主要顯示
                    lCDImage_Img.image.Source = Img.Source;
                    lCDImage_Img.image.Tag = path;
                    lCDImage_Img.name = Nam;
                    lCDImage_Img.exe = exe;
                    break;
                case 1:
                    // Hardware                
                    lCDImage_Har.image.Source = Img.Source;
                    lCDImage_Har.image.Tag = path;
                    lCDImage_Har.name = Nam;
                    lCDImage_Har.exe = exe;

                    // Img 主要顯示
                    lCDImage_Img.image.Source = Img.Source;
                    lCDImage_Img.image.Tag = path;
                    lCDImage_Img.name = Nam;
                    lCDImage_Img.exe = exe;

                    break;
                case 2:
                    break;
                case 3:
                    break;
            }
        }

        /// <summary>
        /// Same record writes as the path overload, but the source is given directly; path only
        /// feeds the Tag and the stored name and is never opened here.
        /// </summary>
        public void SetLCDImg(System.Windows.Media.ImageSource imageSource, string path, int exe, int mode = 0)
        {
            Console.WriteLine("SetLCDImgSource path {0}, exe {1}", path, exe);
            string Nam = Path.GetFileName(path);

            switch (mode)
            {
                case 0:
                    // Hardware                
                    lCDImage_Har.image.Source = imageSource;
                    lCDImage_Har.image.Tag = path;
                    lCDImage_Har.name = Nam;
                    lCDImage_Har.exe = exe;

                    // Custom
                    lCDImage_Cus.image.Source = imageSource;
                    lCDImage_Cus.image.Tag = path;
                    lCDImage_Cus.name = Nam;
                    lCDImage_Cus.exe = exe;

                    // Img 主要顯示
                    lCDImage_Img.image.Source = imageSource;
                    lCDImage_Img.image.Tag = path;
                    lCDImage_Img.name = Nam;
                    lCDImage_Img.exe = exe;
                    break;
                case 1:
                    // Hardware                
                    lCDImage_Har.image.Source = imageSource;
                    lCDImage_Har.image.Tag = path;
                    lCDImage_Har.name = Nam;
                    lCDImage_Har.exe = exe;

                    // Img 主要顯示
                    lCDImage_Img.image.Source = imageSource;
                    lCDImage_Img.image.Tag = path;
                    lCDImage_Img.name = Nam;
                    lCDImage_Img.exe = exe;

                    break;
                case 2:
                    break;
                case 3:
                    break;
            }

            Console.WriteLine("SetLCDImgSource path {0}, exe {1}", lCDImage_Img.image.Tag, lCDImage_Img.exe);
        }

        // 自訂頁下方 3Btn 的【儲存鈕】
        public void LCD3BTN_BKy()
        {
            // Copies the focused record into the locked one, so GetLCD_LibLF returns true
            // afterwards, then applies page 1. The focused image Tag must not be null.
            ImageSource imageSource = lCDImage_Img.image.Source;
            string path = lCDImage_Img.image.Tag.ToString();
            string name = lCDImage_Img.name;
            int exe = lCDImage_Img.exe;

            lCDImage_Cus.image.Source = imageSource;
            lCDImage_Cus.image.Tag = path;
            lCDImage_Cus.name = name;
            lCDImage_Cus.exe = exe;

            win01.LCDxHardware_Apply(1);            
        }

        // 自訂頁下方 3Btn 的【選擇鈕】
        public void LCD3BTN_BKn()
        {
            // The reverse of LCD3BTN_BKy: the locked record overwrites the hardware and focused
            // ones, and the library is rebuilt so the checked entry follows the restored focus.
            ImageSource imageSource = lCDImage_Cus.image.Source;
            string path = lCDImage_Cus.image.Tag.ToString();
            string name = lCDImage_Cus.name;
            int exe = lCDImage_Cus.exe;

            lCDImage_Har.image.Source = imageSource;
            lCDImage_Har.image.Tag = path;
            lCDImage_Har.name = name;
            lCDImage_Har.exe = exe;

            lCDImage_Img.image.Source = imageSource;
            lCDImage_Img.image.Tag = path;
            lCDImage_Img.name = name;
            lCDImage_Img.exe = exe;

            SetLCD_LibUpload();
            new Class_Log().v(string.Format("LCD3BTN_BKn IMG"));
            // Its return value is not used here.
            GetLCD_LibSys();
        }

        // 判斷鎖定的圖像與焦點圖像是否一致。
        public bool GetLCD_LibLF()
        {
            // string.Equals compares ordinally and case-sensitively, so "Pic.png" and "pic.png"
            // count as different; a null locked name throws.
            Console.WriteLine("Get {0} ; LockImgName {1} ; FocusImgName {2}", lCDImage_Cus.name.Equals(lCDImage_Img.name), lCDImage_Cus.name, lCDImage_Img.name);
            return lCDImage_Cus.name.Equals(lCDImage_Img.name);
        }



        // 自訂頁下方 3Btn 的【鎖定】。Lock 全部寫入到 Focus。
        public void SetLCD_LibLF()
        {
            // User_CustomClass is passed as the exe argument and the default mode 0 writes all
            // three records, so the saved picture becomes the hardware, locked and focused one at
            // once.
            SetLCDImg(win01.classII_File.User_CustomPath, win01.classII_File.User_CustomClass);
            // Browse Lib--------------------------------------------------
            SetLCD_LibUpload();
            // The library view is then chosen with that same class value, after the grids were
            // rebuilt above.
            win01.SETxVIEW_LCDHardwareLibrary(win01.classII_File.User_CustomClass);
            Console.WriteLine("Set LockImgName {0} ; FocusImgName {1}", lCDImage_Cus.name, lCDImage_Img.name);

        }

        // 重新載入入庫圖像與入庫GIF
        public void SetLCD_LibUpload(int i = -1)
        {
            // Cleared before rebuilding so ADDxHardware can set them afresh; the focus indexes
            // stay -1 when no entry matches.
            BfindLockImg = false;
            LibCount_img = 0;
            LibCount_gif = 0;
            win01.LibFocInd_Img = -1;
            win01.LibFocInd_Gif = -1;

            Lib_LoadImg();
            Lib_LoadGif();

            // 限制 ScrollViewer 位置
            int offset;
            // Five entries per row at 104 units each: a focused index of 12 gives 12 / 5 = 2 rows,
            // an offset of 208. An index of -1 divides to 0 in integer maths and scrolls to the
            // top.
            int rowHeight = 104;
            // The page chosen is the last one on which ADDxHardware found the focused entry, or
            // the earlier value if none matched.
            if (win01.OldLibPage == 0)
            {
                offset = (win01.LibFocInd_Img / 5) * rowHeight;
                win01.ScrollViewer_PageLCD_HardwarePageImg.ScrollToVerticalOffset(offset);
            }
            else
            {
                offset = (win01.LibFocInd_Gif / 5) * rowHeight;
                win01.ScrollViewer_PageLCD_HardwarePageGif.ScrollToVerticalOffset(offset);
            }
        }

        private void Lib_LoadImg()
        {
            // Old entries are removed first so the index counts restart from 0 with a fresh grid.
            win01.UniformGrid_PageLCD_HardwarePageImg.Children.Clear();
            LCD_SetLibrary(classII_File.ListImageBitmap_Img, 0);
        }

        private void Lib_LoadGif()
        {
            win01.UniformGrid_PageLCD_HardwarePageGif.Children.Clear();
            // 先寫入系統GIF動態圖片。

            string Dir = classII_File.APP_PATH + @"SYS\";

            // The three fixed system GIFs go in first, each showing a .png preview while its Tag
            // holds the matching .co path used for name matching; they get no delete handler.
            Image image = GetAppImage(Dir + @"CGif.png");
            image.Tag = Dir + @"CGif.co";
            ADDxHardware(image, 1, false);

            image = GetAppImage(Dir + @"CGif1.png");
            image.Tag = Dir + @"CGif1.co";
            ADDxHardware(image, 1, false);

            image = GetAppImage(Dir + @"CGif2.png");
            image.Tag = Dir + @"CGif2.co";
            ADDxHardware(image, 1, false);

            LCD_SetLibrary(classII_File.ListImageBitmap_Gif, 1);
        }

        private void LCD_SetLibrary(List<ImageBitmap> imageBitmaps, int page)
        {
            // Each row's name is a full path, stored as Tag so ADDxHardware can compare its file
            // name with the focused and locked names.
            foreach (var row in imageBitmaps)
            {
                Bitmap bitmap = row.bitmap;
                string fullpath = row.name;

                Image image = new Image();
                image.Tag = fullpath;

                using (MemoryStream ms = new MemoryStream())
                {
                    bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                    ms.Seek(0, System.IO.SeekOrigin.Begin);
                    // OnLoad reads the frame fully here, so the entry keeps a usable image after
                    // the stream is disposed at the end of the using block.
                    BitmapDecoder bitmapDecoder = BitmapDecoder.Create(ms, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);

                    image.Source = bitmapDecoder.Frames[0];
                    ADDxHardware(image, page);
                }
            }
        }

        // 重設為焦點區
        public void SetLCD_ModeImg()
        {
            // 使用動態設置
            SetLCDImg(win01.classII_File.FOCUSxImgPath, win01.classII_File.FOCUSxImgExe, 1);
        }

        // 選擇圖像LCD
        public void LCD_SetHardwarePage(int Tag)
        {
            // Both lists are hidden first, so a Tag other than 0 or 1 leaves neither visible.
            win01.ScrollViewer_PageLCD_HardwarePageImg.Visibility = Visibility.Hidden;
            win01.ScrollViewer_PageLCD_HardwarePageGif.Visibility = Visibility.Hidden;

            if (Tag == 0)
            {
                win01.ScrollViewer_PageLCD_HardwarePageImg.Visibility = Visibility.Visible;
            }

            if (Tag == 1)
            {
                win01.ScrollViewer_PageLCD_HardwarePageGif.Visibility = Visibility.Visible;
            }
        }



        public void LCD_CustomSetHardwareStateImg(Image img, bool updateMain = false)
        {

        }


        #endregion

        #region LCD 設置色彩 - Custom


        // 自訂頁下方 3Btn 的【儲存鈕】
        public void LCD3BTN_SYy()
        {
            win01.LCDxCustom_Apply();
        }

        // 自訂頁下方 3Btn 的【選擇鈕】
        public void LCD3BTN_SYn()
        {
            // Reverts the focused colour to the saved user colour and repaints with it, then
            // rechecks the information button that the last SetCustomInformation matched.
            string Data = win01.classII_File.User_LCDTxtColor;
            win01.classII_File.Focus_LCDTxtColor = Data;

            LCD_SetCustomTextColor(20, Data); // 接收顏色用，改變文字顏色

            SetLCDinfo(); // Inforation               
            win01.LCDxCustom_Apply();

            new Class_Log().v(string.Format("LCD3BTN_SYn SYS"));
            // Its return value is not used here.
            GetLCD_LibSys();
        }

        // 更新砸目前的文件方，這個文件是用來呈現使用讀取用的。
        public void SetLCD_LibSys() // 取得系統狀態三項。
        {
            // 讀取文件
            userNote = classII_File.userNote;

            // The colour is read from the note itself rather than User_LCDTxtColor, and the
            // repaint below rewrites Focus_LCDTxtColor in its normalised hex form when the value
            // is accepted.
            string User_LCDTxtColor = userNote.LCDxCustomTextColor;
            win01.classII_File.Focus_LCDTxtColor = User_LCDTxtColor;
            LCD_SetCustomTextColor(20, User_LCDTxtColor); // 接收顏色用，改變文字顏色--主要是要一致。

            int DeviceClassTotal = win01.classII_File.User_DeviceTotal;
            string DeviceName = win01.classII_File.User_DeviceName;
            int SensorClass = win01.classII_File.User_SensorClass;
            string SensorName = win01.classII_File.User_SensorName;

            // Passes the saved device and sensor values on to the file object as one call.
            win01.classII_File.SetFocusNote_Info(DeviceClassTotal, DeviceName, SensorClass, SensorName);



        }

        // 判斷是否一致。假如任何的一項不一致，都會略過。
        public bool GetLCD_LibSys() // 取得系統狀態三項。
        {

            // Both sides are lower-cased, so "7f06c8" and "7F06C8" match; a null value on either
            // side throws.
            bool b1 = win01.classII_File.User_LCDTxtColor.ToLower().Equals(win01.classII_File.Focus_LCDTxtColor.ToLower());


            int User_DeviceTotal = win01.classII_File.User_DeviceTotal;
            string User_DeviceName = win01.classII_File.User_DeviceName;
            int User_SensorClass = win01.classII_File.User_SensorClass;
            string User_SensorName = win01.classII_File.User_SensorName;

            int Focus_DeviceTotal = win01.classII_File.Focus_DeviceTotal;
            string Focus_DeviceName = win01.classII_File.Focus_DeviceName;
            int Focus_SensorClass = win01.classII_File.Focus_SensorClass;
            string Focus_SensorName = win01.classII_File.Focus_SensorName;

            bool b2 = User_DeviceTotal == Focus_DeviceTotal;

            // Ordinal and case-sensitive, and it throws if User_DeviceName is null.
            bool b3 = User_DeviceName.Equals(Focus_DeviceName);

            bool b4 = User_SensorClass == Focus_SensorClass;

            // == on strings also accepts two nulls as equal.
            bool b5 = User_SensorName == Focus_SensorName;

            new Class_Log().v(string.Format("GetLCD_LibSys"));
            new Class_Log().v(string.Format("{0} TxtColor    L {1}, F {2}", b1, win01.classII_File.User_LCDTxtColor, win01.classII_File.Focus_LCDTxtColor));
            new Class_Log().v(string.Format("{0} DeviceTotal L {1}, F {2}", b2, User_DeviceTotal, Focus_DeviceTotal));
            new Class_Log().v(string.Format("{0} DeviceName  L {1}, F {2}", b3, User_DeviceName, Focus_DeviceName));
            new Class_Log().v(string.Format("{0} SensorClass L {1}, F {2}", b4, User_SensorClass, Focus_SensorClass));
            new Class_Log().v(string.Format("{0} SensorName  L {1}, F {2}", b5, User_SensorName, Focus_SensorName));


            // The sensor name counts only for classes 0x6000 and 0x7000; for any other class,
            // names that differ still give true when the other four checks pass.
            if (User_SensorClass == 0x6000 || User_SensorClass == 0x7000)
            {
                if (!b1 | !b2 | !b3 | !b4 | !b5) // 若不一致的話，回傳否。
                {
                    return false;
                }
            }
            else
            {
                if (!b1 | !b2 | !b3 | !b4) // 若不一致的話，回傳否。
                {
                    return false;
                }
            }

            return true; // 正確的。
        }

        // 改變文字顏色 point R = 23 7 F = 255 7F
        // 例如：win01.LCD_SetCustomTextColor(20, "7F06C8");
        public bool LCD_SetCustomTextColor(int Mod, string Data)
        {
            // Mod picks the source of the colour: 10, 11 and 12 replace the red, green or blue
            // channel of the current colour with a decimal value, 20 reads six hex digits without
            // the leading #, and 30 to 38 pick fixed presets and ignore Data. It returns whether
            // the colour was applied.
            bool accepted = true;
            System.Drawing.Color color = new System.Drawing.Color();
            // A null or empty colour becomes "null". That text fails every numeric and hex parse
            // below, so accepted becomes false and nothing is applied.
            if (Data == null)
            {
                Data = "null";
            }
            if (Data.Length == 0 | Data.Equals(""))
            {
                Data = "null";
            }
            switch (Mod)
            {
                case 10:
                    try
                    {
                        // Text such as "abc" fails in Convert.ToInt32 and "300" fails in FromArgb,
                        // which only takes 0 to 255; either way the catch rejects it and puts the
                        // current channel back into its box.
                        int value = Convert.ToInt32(Data);
                        color = System.Drawing.Color.FromArgb(value, win01.ColorG, win01.ColorB);
                        Console.WriteLine("SETxTextColor 10 color {0} ", color);
                    }
                    catch (Exception e)
                    {
                        accepted = false;
                        Console.WriteLine("SETxTextColor 10 e {0} ", e);
                        win01.TextBoxLCD255x10.Text = win01.ColorR.ToString(); ;
                    }
                    break;
                case 11:
                    try
                    {
                        int value = Convert.ToInt32(Data);
                        color = System.Drawing.Color.FromArgb(win01.ColorR, value, win01.ColorB);
                        Console.WriteLine("SETxTextColor 10 color {0} ", color);
                    }
                    catch (Exception e)
                    {
                        accepted = false;
                        Console.WriteLine("SETxTextColor 10 e {0} ", e);
                        win01.TextBoxLCD255x11.Text = win01.ColorG.ToString();
                    }
                    break;
                case 12:
                    try
                    {
                        int value = Convert.ToInt32(Data);
                        color = System.Drawing.Color.FromArgb(win01.ColorR, win01.ColorG, value);
                        Console.WriteLine("SETxTextColor 10 color {0} ", color);
                    }
                    catch (Exception e)
                    {
                        accepted = false;
                        Console.WriteLine("SETxTextColor 10 e {0} ", e);
                        win01.TextBoxLCD255x12.Text = win01.ColorB.ToString();
                    }
                    break;
                case 20:
                    try
                    {
                        // Anything under six characters is rejected before parsing, so a short
                        // form such as "FFF" is refused; break here leaves the switch, and the box
                        // is restored to the focused colour.
                        if (Data.Length < 6)
                        {
                            accepted = false;
                            win01.TextBoxLCDFFx20.Text = win01.classII_File.Focus_LCDTxtColor;
                            break;
                        }
                        // "7F06C8" becomes #7F06C8, which is red 127, green 6, blue 200.
                        color = System.Drawing.ColorTranslator.FromHtml("#" + Data);
                        Console.WriteLine("SETxTextColor 20 color {0} ", color);
                    }
                    catch (Exception e)
                    {
                        accepted = false;
                        Console.WriteLine("SETxTextColor 20 e {0} ", e);
                        win01.TextBoxLCDFFx20.Text = win01.classII_File.Focus_LCDTxtColor;
                    }

                    break;
                case 30:
                    color = System.Drawing.ColorTranslator.FromHtml("#FF0000");
                    break;
                case 31:
                    color = System.Drawing.ColorTranslator.FromHtml("#FF7F00");
                    break;
                case 32:
                    color = System.Drawing.ColorTranslator.FromHtml("#FFFF00");
                    break;
                case 33:
                    color = System.Drawing.ColorTranslator.FromHtml("#00FF00");
                    break;
                case 34:
                    color = System.Drawing.ColorTranslator.FromHtml("#007FFF");
                    break;
                case 35:
                    color = System.Drawing.ColorTranslator.FromHtml("#0000FF");
                    break;
                case 36:
                    color = System.Drawing.ColorTranslator.FromHtml("#FF00FF");
                    break;
                case 37:
                    color = System.Drawing.ColorTranslator.FromHtml("#FFFFFF");
                    break;
                case 38:
                    color = System.Drawing.ColorTranslator.FromHtml("#000000");
                    break;
            }
            // Only an accepted colour reaches the window: the stored colour, the three channel
            // fields, the swatch, all four text boxes, and the three preview texts change together
            // so they cannot disagree.
            if (accepted)
            {
                win01.LCDcolorValue = color;
                // ToHtml gives "#7F06C8" for the example above, so the stored value is upper-case
                // hex without the #, whatever case was typed.
                win01.classII_File.Focus_LCDTxtColor = System.Drawing.ColorTranslator.ToHtml(win01.LCDcolorValue).Replace("#", "");

                win01.ColorR = win01.LCDcolorValue.R;
                win01.ColorG = win01.LCDcolorValue.G;
                win01.ColorB = win01.LCDcolorValue.B;

                // 創建顏色
                SolidColorBrush scb = new SolidColorBrush(System.Windows.Media.Color.FromRgb(win01.LCDcolorValue.R, win01.LCDcolorValue.G, win01.LCDcolorValue.B));

                // Color SET
                win01.Rectangle_LCDcolor.Fill = scb;
                win01.TextBoxLCD255x10.Text = win01.ColorR.ToString();
                win01.TextBoxLCD255x11.Text = win01.ColorG.ToString();
                win01.TextBoxLCD255x12.Text = win01.ColorB.ToString();
                win01.TextBoxLCDFFx20.Text = win01.classII_File.Focus_LCDTxtColor;

                // The currently checked preset button, if any, is unchecked because the colour may
                // no longer match it.
                if (win01.radioButton_LCDTextColorNow != null)
                    win01.radioButton_LCDTextColorNow.IsChecked = false;

                // PageLCD_Txt是呈現區域要染色的地方  Black #FF000000
                win01.TextBlock_PageLCD_Txt1.Foreground = scb;
                win01.TextBlock_PageLCD_Txt2.Foreground = scb;
                win01.TextBlock_PageLCD_Txt3.Foreground = scb;

                Console.WriteLine("SETxTextColor END ColorFF {0} R {1} G{2} B{3}", win01.classII_File.Focus_LCDTxtColor, win01.ColorR, win01.ColorG, win01.ColorB);
            }
            return accepted;
        }

        #endregion

        #region LCD 系統資訊 - Custom Information
        public void CPUIDxBuild()
        {
            // Only references are copied, so this must run once the CPUID object has its sensors
            // and before SetCustomInformation(1) or any polling loop reads these fields.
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

        }

        // 假如沒有綁定更新，則無法呈現出被綁定的設置。
        public void SetCustomInformation(int CPUIDint)
        {
            // SystemInfoLock restarts at 0 so the "None" entry stays chosen unless a later
            // CheckInfoLock finds a match. The LDt, LDn, LSc and LSn values come from the saved
            // note; UDn is shared by the local functions below and is set to each device's name
            // before its entries are built.
            userNote = classII_File.userNote;
            SystemInfoLock = 0;
            int LDt = userNote.LCDxdeviceClassTotal;
            string LDn = userNote.LCDxdeviceName;
            int LSc = userNote.LCDxsensorClass;
            string LSn = userNote.LCDxsensorName;
            string UDn = "";

            // Grid and list are emptied together so grid child index, button Tag and list index
            // stay aligned.
            win01.UniformGrid_System_Information.Children.Clear();
            ListInfor = new List<LCDInfor>();
            intListInfor = 0;

            // 以"None"為第一項
            Class_INFO("None", -1, -1, -1);

            // 選試建立時
            if (CPUIDint == 1)
            {
                // Sensor entries are added only when CPUIDint is 1; any other value leaves just
                // "None", so only index 0 can be selected.
                new Class_Log().v(string.Format("Information"));
                // 先檢查有沒有值需要綁定
                string cpuSensorName = sENSORcpuTEM.sensorName;
                // Blocks the calling thread in 250 ms steps until the CPU temperature sensor has a
                // name.
                while (sENSORcpuTEM.sensorName == null)
                {
                    Thread.Sleep(250);
                }
                new Class_Log().v(string.Format("Information Sn{0}", cpuSensorName));

                // 取得 CPU
                Class_CpuINFO();
                new Class_Log().v(string.Format("Information CPU"));

                // 取得 GPU
                for (int i = 0; i < ListSensorGpuTEM.Count; i++)
                {
                    // The GPU count comes from the temperature list and the same index is used on
                    // the load, clock and voltage lists, so each of those must be at least as
                    // long.
                    Class_GpuINFO(i);
                }
                new Class_Log().v(string.Format("Information GPU"));

                // 取得 DRIVE
                for (int i = 0; i < ListSensorDriveTEM2.Count; i++)
                {
                    // Drives are counted from the TEM2 list and the same index is used on UTI2.
                    Class_DriveINFO(i);
                }
                new Class_Log().v(string.Format("Information DRIVE"));

                // 取得 Fan
                Class_FanINFO();
                new Class_Log().v(string.Format("Information FAN"));
            }

            // Checks and scrolls to whichever entry ended up in SystemInfoLock.
            SetLCDinfo();
   
            win01.SETxVIEW_PageMenu(0);

            void Class_FanINFO()
            {

            }

            void Class_DriveINFO(int i)
            {
                // The first drive gets no suffix and later ones get their index, so drive 2 is
                // labelled "DRIVE [2] Temperature". Both drive entries use DeviceNo 3 with
                // SensorNo 0 for temperature and 1 for load.
                new Class_Log().v(string.Format("DRIVE DriveTEM2 {0}", ListSensorDriveTEM2.Count));
                new Class_Log().v(string.Format("DRIVE DriveUTI2 {0}", ListSensorDriveUTI2.Count));
                UDn = ListSensorDriveTEM2[i].deviceName;
                new Class_Log().v(string.Format("DRIVE UDn {0}", UDn));
                string No = i == 0 ? "" : " [" + i.ToString() + "]";
                Class_INFO2("DRIVE" + No + " Temperature", i, 3, 0, ListSensorDriveTEM2[i]);
                new Class_Log().v(string.Format("UIsysII DriveTEM2"));
                Class_INFO2("DRIVE" + No + " Load", i, 3, 1, ListSensorDriveUTI2[i]);
                new Class_Log().v(string.Format("UIsysII DriveUTI2"));
            }

            void Class_GpuINFO(int i)
            {
                // GPU entries use DeviceNo 2. SensorNo 3 is skipped, so voltage keeps 4 and lines
                // up with the case in ThInfor_GPU; the voltage entry is added only when its sensor
                // name is non-empty, and a null name throws.
                UDn = ListSensorGpuTEM[i].deviceName;
                string No = i == 0 ? "" : " [" + i.ToString() + "]";
                Class_INFO("GPU" + No + " Temperature", i, 2, 0, ListSensorGpuTEM[i]);
                Class_INFO("GPU" + No + " Load", i, 2, 1, ListSensorGpuUTI[i]);
                Class_INFO("GPU" + No + " Clock", i, 2, 2, ListSensorGpuCLO[i]);
                if (!ListSensorGpuVOL[i].sensorName.Equals(""))
                {
                    Class_INFO("GPU" + No + " Voltage", i, 2, 4, ListSensorGpuVOL[i]);
                }
            }

            void Class_CpuINFO()
            {
                // The CPU clock entry is built from the SENSOR2 clock group, so its lock check
                // uses that group's class and name.
                UDn = sENSORcpuTEM.deviceName;
                Class_INFO("CPU Temperature", 0, 1, 0, sENSORcpuTEM);
                Class_INFO("CPU Load", 0, 1, 1, sENSORcpuUTI);
                Class_INFO2("CPU Clock", 0, 1, 2, sENSORcpuCLO2);
                Class_INFO("CPU Power", 0, 1, 3, sENSORcpuPOW);
                Class_INFO("CPU Voltage", 0, 1, 4, sENSORcpuVOL);
            }

            // 建立資訊按鈕，並判斷是否為鎖定的設置。
            void Class_INFO2(string label, int DeviceIndex, int DeviceNo, int SensorNo, ClassII_CPUID3.SENSOR2 sENSOR = null)
            {
                // The lock check runs before the count goes up, so a match stores this entry's own
                // index in SystemInfoLock.
                AddInfoButton(label, DeviceIndex, DeviceNo, SensorNo);

                if (sENSOR != null & UDn != null)
                    CheckInfoLock(DeviceIndex, sENSOR.sensorClass, sENSOR.sensorName);

                intListInfor++;
            }

            void Class_INFO(string label, int DeviceIndex, int DeviceNo, int SensorNo, ClassII_CPUID3.SENSOR sENSOR = null)
            {
                // Same as Class_INFO2 but for a single SENSOR rather than a SENSOR2 group.
                AddInfoButton(label, DeviceIndex, DeviceNo, SensorNo);

                if (sENSOR != null & UDn != null)
                    CheckInfoLock(DeviceIndex, sENSOR.sensorClass, sENSOR.sensorName);

                intListInfor++;
            }

            RadioButton AddInfoButton(string label, int DeviceIndex, int DeviceNo, int SensorNo)
            {
                RadioButton radioButton = new RadioButton();
                TextBlock textBlock = new TextBlock();
                textBlock.Style = (Style)win01.FindResource("TextBlock-WB14");
                textBlock.FontSize = 12;
                textBlock.Text = label;

                radioButton.Style = (Style)win01.FindResource("RadioButton-LCDText");
                radioButton.Margin = new Thickness(0, 0, 10, 16);
                radioButton.Checked += win01.Checked_RadioButton_PageLCD_CustomInformation;
                // The Tag is taken before Class_INFO or Class_INFO2 raises the count, so it equals
                // this entry's index in ListInfor.
                radioButton.Tag = intListInfor;
                radioButton.Content = textBlock;
                win01.UniformGrid_System_Information.Children.Add(radioButton);

                ListInfor.Add(new LCDInfor() { DeviceIndex = DeviceIndex, DeviceNo = DeviceNo, SensorNo = SensorNo });
                return radioButton;
            }

            // UDt is the entry's DeviceIndex. It is compared with the saved index, UDn with the
            // saved device name, and the class with the saved class, plus the sensor name for
            // classes 0x6000 and 0x7000. Later matches overwrite earlier ones, so the last
            // matching entry built wins.
            void CheckInfoLock(int UDt, int USc, string USn)
            {
                new Class_Log().v(string.Format("UDt {0}, UDn {1}, USc {2}, USn {3}", UDt, UDn, USc, USn));
                new Class_Log().v(string.Format("LDt {0}, LDn {1}, LSc {2}, LSn {3}", LDt, LDn, LSc, LSn));
                // An entry whose sensor has no name can never become the selected one.
                if (USn == null)
                    return;

                bool BDt = UDt == LDt;
                // UDn is known to be non-null here, because both callers check it before calling.
                bool BDn = UDn.Equals(LDn);
                bool BSc = USc == LSc;
                if (USc == 0x6000 | USc == 0x7000)
                {
                    bool BSn = USn.Equals(LSn);
                    if (BDt & BDn & BSc & BSn)
                    {
                        SystemInfoLock = intListInfor;
                    }
                    new Class_Log().v(string.Format("BDt {0}, BDn {1}, BSc {2}, BSn {3}", BDt, BDn, BSc, BSn));
                }
                else
                {
                    if (BDt & BDn & BSc)
                    {
                        SystemInfoLock = intListInfor;
                    }
                    new Class_Log().v(string.Format("BDt {0}, BDn {1}, BSc {2} ", BDt, BDn, BSc));
                }
            }
        }

        void SetLCDinfo()
        {
            new Class_Log().v(string.Format("SetCustomInformation SystemInfoLock {0}", SystemInfoLock));
            // SystemInfoLock must be a valid child index of the rebuilt grid.
            var radioButton = win01.UniformGrid_System_Information.Children[this.SystemInfoLock] as RadioButton;
            radioButton.IsChecked = true;
            // Three buttons per row at 37 units each: an index of 7 gives 7 / 3 = 2 rows, an
            // offset of 74, while indexes 0 to 2 stay at the top.
            int rows = (SystemInfoLock / 3);
            int offset = 37 * rows;
            if (SystemInfoLock < 3)
                offset = 0;
            win01.ScrollViewer_System_Information.ScrollToVerticalOffset(offset);




            // Choosing "None" clears both the focused and the saved information.
            if (SystemInfoLock == 0)
            {
                win01.classII_File.SetFocusNote_Info(0, "None", 0, "");
                win01.classII_File.SetUserNote_Info(0, "None", 0, "");
            }
            new Class_Log().v(string.Format("SetCustomInformation jp {0}", offset));
        }

        // 接收值 Tag 是 設備ListInfor的序號 [0,1].. 到總數 Tag[0]時停止 1=以上為系統資訊
        public void LCD_SetCustomInformation(int Tag)
        {
            // Stops the current loop first; ThInfor must not start while an old loop still runs,
            // since that loop would read the replaced event fields.
            ThInfor_sp();
            int i = 0;
            // This polls every 100 ms on the calling thread. It ends only when the loop's last
            // pass sees the shutdown event, or a pass fails, and sets BThInfor to false.
            while (BThInfor)
            {
                Thread.Sleep(100);
                Console.WriteLine("LCD_SetCustomInformation while");
            }

            // Tag 0 is the "None" entry: the preview and focus values are cleared and no loop is
            // started. Any other Tag must be a valid ListInfor index.
            if (Tag == 0)
            {
                win01.TextBlock_PageLCD_Txt1.Text = "";
                win01.TextBlock_PageLCD_Txt2.Text = "";
                win01.TextBlock_PageLCD_Txt3.Text = "";
                win01.LCD_DEVICE = "";
                win01.LCD_DATA = "";
                win01.LCD_UNIT = "";

                // Save 系統
                win01.classII_File.SetFocusNote_Info(0, "None", 0, "");
            }
            else
                ThInfor(Tag);
        }


        public void ThInfor_sp()
        {
            // Reset then Set leaves the pause event signalled, so the loop's wait on it passes at
            // once. The shutdown event is then seen after the current pass's 250 ms delay.
            PauseEventThInfor.Reset();
            PauseEventThInfor.Set();
            ShutDownEventThInfor.Set();
        }

        // 動態加載副執行序
        public void ThInfor(int Tag)
        {

            // Fresh events: the pause event starts signalled and the shutdown event unsignalled,
            // so the first pass runs and continues until ThInfor_sp.
            ShutDownEventThInfor = new ManualResetEvent(false);
            PauseEventThInfor = new ManualResetEvent(true);

            // Set before the first pass is queued, so a caller checking right after this call
            // already sees a running loop.
            BThInfor = true;
            LCDInfor lCDInfor = ListInfor[Tag];

            // Kept in a local that TemperatureFormat changes, so temperature readings pick °C or
            // °F on each pass.
            string TemperatureUnit = Temperature_C;
            LCD_FocusDeviceIndex = 0;
            SetLCDInfor();

            void SetLCDInfor() // 透過系統時間擷取資訊
            {
                // DeviceTotal 用來定位是那個設備
                // 開始執行
                win01.classII_File.Focus_DeviceTotal = lCDInfor.DeviceIndex;
                // Written again on every pass from the chosen entry, so the focused device index
                // always matches what is shown.
                LCD_FocusDeviceIndex = lCDInfor.DeviceIndex;
                int DeviceNo = lCDInfor.DeviceNo;
                int SensorNo = lCDInfor.SensorNo;

                // Each pass runs on the thread pool, and only at its end does it call SetLCDInfor
                // again, so passes follow one another and never overlap, about 250 ms apart plus
                // the time a read takes.
                Task.Run(async () =>
                {
                    try
                    {
                        // DeviceNo 1 to 3 read CPU, GPU or drive sensors; the "None" entry holds
                        // -1, so it would reach the default case and blank the three fields.
                        switch (DeviceNo)
                        {
                            case 0: // None
                                ThInfor_MBD();
                                break;
                            case 1: // CPU
                                ThInfor_CPU();
                                break;
                            case 2: // GPU
                                ThInfor_GPU();
                                break;
                            case 3: // DRIVE
                                ThInfor_DRIVE();
                                break;
                            default: // Wait
                                ThInfor_None();
                                break;
                        }
                        // 預覽畫面
                        win01.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // Runs later on the UI thread and reads the window fields at that
                            // moment, so it can show values written by a later pass.
                            win01.TextBlock_PageLCD_Txt1.Text = win01.LCD_DEVICE;
                            win01.TextBlock_PageLCD_Txt2.Text = win01.LCD_DATA;
                            win01.TextBlock_PageLCD_Txt3.Text = win01.LCD_UNIT;
                        }));

                        // After the delay the pass waits on the pause event with no timeout, then
                        // polls the shutdown event without waiting.
                        await Task.Delay(250);
                        PauseEventThInfor.WaitOne(-1);

                        if (ShutDownEventThInfor.WaitOne(0))
                        {
                            // 關閉
                            BThInfor = false;
                            System.Console.WriteLine("ThInfor Stop");
                        }
                        else
                        {
                            // Starts the next pass as a new task instead of looping here.
                            SetLCDInfor();
                        }
                    }
                    catch
                    {
                        // A failed pass ends the loop, so the wait in LCD_SetCustomInformation
                        // ends too.
                        BThInfor = false;
                    }
                });

                void ThInfor_CPU()
                {
                    // The focused device name is written on every pass, whichever reading is
                    // chosen.
                    win01.LCD_DEVICE = "CPU";
                    win01.classII_File.Focus_DeviceName = sENSORcpuTEM.deviceName;
                    switch (SensorNo)
                    {
                        case 0: // Temp
                            // TemperatureFormat runs before LCD_UNIT is set, because it updates
                            // TemperatureUnit as it converts.
                            win01.LCD_DATA = TemperatureFormat(sENSORcpuTEM.Value).ToString("0");
                            win01.LCD_UNIT = TemperatureUnit;

                            // LOAD 
                            win01.classII_File.Focus_SensorClass = sENSORcpuTEM.sensorClass;
                            win01.classII_File.Focus_SensorName = sENSORcpuTEM.sensorName;

                            break;
                        case 1: // LOAD

                            win01.LCD_DATA = sENSORcpuUTI.Value.ToString("0.0");
                            win01.LCD_UNIT = sENSORcpuUTI.sensorValueUnit;

                            // LOAD 
                            win01.classII_File.Focus_SensorClass = sENSORcpuUTI.sensorClass;
                            win01.classII_File.Focus_SensorName =  sENSORcpuUTI.sensorName;

                            break;
                        case 2: // Clock
                            float VcloMaxData = 0;
                            // The highest value among rows with a non-empty name: 3600, an unnamed
                            // 4200 and 3900 give 3900. A null row name throws, and the catch then
                            // ends the loop.
                            foreach (var row in sENSORcpuCLO2.Lsensor)
                            {
                                string SensorName = row.sensorName;
                                float Value = row.Value;
                                if (SensorName.Length == 0)
                                    continue;
                                if (Value > VcloMaxData)
                                    VcloMaxData = Value;
                            }
                            win01.LCD_DATA = VcloMaxData.ToString("0");
                            win01.LCD_UNIT = sENSORcpuCLO2.sensorValueUnit;

                            // LOAD 
                            win01.classII_File.Focus_SensorClass = sENSORcpuCLO.sensorClass;
                            win01.classII_File.Focus_SensorName = sENSORcpuCLO.sensorName; 

                            break;
                        case 3: // Power

                            win01.LCD_DATA = sENSORcpuPOW.Value.ToString("0.0");
                            win01.LCD_UNIT = sENSORcpuPOW.sensorValueUnit;

                            // LOAD 
                            win01.classII_File.Focus_SensorClass = sENSORcpuPOW.sensorClass;
                            win01.classII_File.Focus_SensorName = sENSORcpuPOW.sensorName;

                            break;
                        case 4: // Vol
                            float VmaxData = 0;
                            // Takes the first row whose name contains "max" in any case and
                            // records that row's name as the focused sensor; with rows "Core" then
                            // "VID Max" it shows the VID Max value, and with no such row it shows
                            // 0.
                            foreach (var row in sENSORcpuVOL2.Lsensor)
                            {
                                string SensorName = row.sensorName;
                                float Value = row.Value;
                                if (SensorName.ToLower().Contains("max"))
                                {
                                    VmaxData = Value;
                                    win01.classII_File.Focus_SensorName = SensorName;
                                    break;
                                }
                                else
                                {
                                    VmaxData = 0; // 假如沒有找到，則會顯示0.
                                }
                            }
                            win01.LCD_DATA = VmaxData.ToString("0.000");
                            win01.LCD_UNIT = sENSORcpuVOL.sensorValueUnit;

                            win01.classII_File.Focus_SensorClass = sENSORcpuVOL.sensorClass;
                            break;
                    }

                }

                //工作紀錄
                // Focus_DeviceName
                // Focus_SensorClass
                // Focus_SensorName

                void ThInfor_GPU()
                {
                    // LCD_FocusDeviceIndex picks the GPU from the shared lists. It must be below
                    // the count of every GPU list used in this switch.
                    win01.LCD_DEVICE = "GPU";
                    win01.classII_File.Focus_DeviceName = ListSensorGpuTEM[LCD_FocusDeviceIndex].deviceName;
                    // SensorNo 3 matches no case, so LCD_DATA and LCD_UNIT keep whatever they held
                    // before.
                    switch (SensorNo)
                    {
                        case 0: // Temp
                            win01.LCD_DATA = TemperatureFormat(ListSensorGpuTEM[LCD_FocusDeviceIndex].Value).ToString("0");
                            win01.LCD_UNIT = TemperatureUnit;

                            win01.classII_File.Focus_SensorClass = ListSensorGpuTEM[LCD_FocusDeviceIndex].sensorClass;
                            win01.classII_File.Focus_SensorName = ListSensorGpuTEM[LCD_FocusDeviceIndex].sensorName;
                            break;
                        case 1: // LOAD
                            win01.LCD_DATA = ListSensorGpuUTI[LCD_FocusDeviceIndex].Value.ToString("0.0");
                            win01.LCD_UNIT = ListSensorGpuUTI[LCD_FocusDeviceIndex].sensorValueUnit;


                            win01.classII_File.Focus_SensorClass = ListSensorGpuUTI[LCD_FocusDeviceIndex].sensorClass;
                            win01.classII_File.Focus_SensorName = ListSensorGpuUTI[LCD_FocusDeviceIndex].sensorName;
                            break;
                        case 2: // Clock
                            win01.LCD_DATA = ListSensorGpuCLO[LCD_FocusDeviceIndex].Value.ToString("0");
                            win01.LCD_UNIT = ListSensorGpuCLO[LCD_FocusDeviceIndex].sensorValueUnit;

                            win01.classII_File.Focus_SensorClass = ListSensorGpuCLO[LCD_FocusDeviceIndex].sensorClass;
                            win01.classII_File.Focus_SensorName = ListSensorGpuCLO[LCD_FocusDeviceIndex].sensorName;

                            break;
                        case 4: // Vol
                            win01.LCD_DATA = ListSensorGpuVOL[LCD_FocusDeviceIndex].Value.ToString("0.000");
                            win01.LCD_UNIT = ListSensorGpuVOL[LCD_FocusDeviceIndex].sensorValueUnit;


                            win01.classII_File.Focus_SensorClass = ListSensorGpuVOL[LCD_FocusDeviceIndex].sensorClass;
                            win01.classII_File.Focus_SensorName = ListSensorGpuVOL[LCD_FocusDeviceIndex].sensorName;
                            break;
                    }
                }

                //工作紀錄
                // Focus_DeviceName
                // Focus_SensorClass
                // Focus_SensorName

                void ThInfor_DRIVE()
                {

                    win01.LCD_DEVICE = "DRIVE";
                    // Uses the TEM2 and UTI2 lists, so LCD_FocusDeviceIndex must be below both of
                    // their counts.
                    win01.classII_File.Focus_DeviceName = ListSensorDriveTEM2[LCD_FocusDeviceIndex].deviceName;
                    switch (SensorNo)
                    {
                        case 0: // Temp
                            win01.LCD_DATA = TemperatureFormat(ListSensorDriveTEM2[LCD_FocusDeviceIndex].Value).ToString("0");
                            win01.LCD_UNIT = TemperatureUnit;

                            win01.classII_File.Focus_SensorClass = ListSensorDriveTEM2[LCD_FocusDeviceIndex].sensorClass;
                            win01.classII_File.Focus_SensorName = ListSensorDriveTEM2[LCD_FocusDeviceIndex].sensorName;

                            break;
                        case 1: // LOAD
                            win01.LCD_DATA = ListSensorDriveUTI2[LCD_FocusDeviceIndex].Value.ToString("0.0");
                            win01.LCD_UNIT = ListSensorDriveUTI2[LCD_FocusDeviceIndex].sensorValueUnit;

                            win01.classII_File.Focus_SensorClass = ListSensorDriveUTI2[LCD_FocusDeviceIndex].sensorClass;
                            win01.classII_File.Focus_SensorName = ListSensorDriveUTI2[LCD_FocusDeviceIndex].sensorName;

                            break;
                    }
                }
            }

            void ThInfor_None()
            {
                // Blanks the three fields so the preview shows nothing.
                win01.LCD_DEVICE = "";
                win01.LCD_DATA = "";
                win01.LCD_UNIT = "";
            }

            // User_Temperature 0 keeps Celsius; any other value converts, so 45 °C becomes 1.8 ×
            // 45 + 32 = 113 °F, and the unit is switched to match.
            float TemperatureFormat(float celsius)
            {
                TemperatureUnit = Temperature_C;
                if (win01.classII_File.User_Temperature == 0)
                    return celsius;
                else
                {
                    TemperatureUnit = Temperature_F;
                    float fahrenheit = 1.8F * celsius + 32;
                    return fahrenheit;
                }
            }

            void ThInfor_MBD()
            {

            }
            #endregion

        }


        // 透過配置設定文件讀取LCD設置。
        public void SysData()
        {
            userNote = classII_File.userNote;
            string LCDxCustomPath = userNote.LCDxCustomPath;
            int LCDxdeviceClassTotal = userNote.LCDxdeviceClassTotal;
            string LCDxdeviceName = userNote.LCDxdeviceName;
            int LCDxsensorClass = userNote.LCDxsensorClass;
            string LCDxsensorName = userNote.LCDxsensorName;
        }


        #region LCD 完全控制 - Main 起始運行
        // 系統開始
        public void SysInit() // Init
        { }
        public void SysStart() // Start
        {

        }
        public void SysStop() // Stop
        {

        }
        public void SysClose() // Close
        {

        }
        #endregion
    }
}
