/*
 * Converts images and GIFs that the user picks into frame lists and stores them as BinaryFormatter
 * files with a ".co" extension under the application's Data\LCD folder, scaling each frame so it
 * fits a 240-pixel square. Init gets the home window from the application properties and builds
 * the folder paths that the file methods use, so this class must be constructed after that
 * property is set. The open dialogs fill openFileDlg, and the conversion methods read its FileName
 * through LCDxDO_FileName. User settings live as a one-entry list in Data\USER\User.uo.
 * LCDUSER_DialogOpenFile loads or creates that file, shows the first frames of the two .co files
 * it names, and passes the resulting lists to the home window. FileRead limits deserialization to
 * the types that make up the requested type.
 */
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Brushes = System.Windows.Media.Brushes;
using Image = System.Windows.Controls.Image;
using MessageBox = System.Windows.MessageBox;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;
using Path = System.IO.Path;
using File = System.IO.File;
using Color = System.Drawing.Color;

namespace TortaVik.Class
{
    public class Class_File
    {
        /// <summary>
        /// Home window, set in Init. LCDUSER_DialogOpenFile writes its results into it, so it must
        /// be non-null before that call.
        /// </summary>
        private Windows_01Home.Window01Home win01;
        /// <summary>
        /// Base folder of the application. Relative folders and the paths stored in LCDUser are
        /// joined to it by plain string concatenation, with no separator added.
        /// </summary>
        public string APP_PATH = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
        /// <summary>
        /// Read once at construction from the per-user Shell Folders registry key. Only
        /// LCD_IMAGE_UPLOAD uses it, as the dialog's starting folder.
        /// </summary>
        private string MyPictures = Registry.GetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders", "My Pictures", string.Empty).ToString();
        /// <summary>
        /// The trailing separator matters: DirectoryCreate and LCD_IMAGE_CHECK create the parent of
        /// a FileInfo built from this path, and the separator makes that parent the LCD folder
        /// itself.
        /// </summary>
        public string APP_LCD = @"Data\LCD\";
        public string APP_LCDUSER= @"Data\USER\";

        /// <summary>
        /// Empty until Init joins APP_PATH and APP_LCD.
        /// </summary>
        public string APP_PATHxLCD = "";
        private string DialogOpenFile_Image = "Image Files(*.PNG;*.JPG;*.GIF)|*.PNG;*.JPG;*.GIF|All files (*.*)|*.*";

        /// <summary>
        /// Full path picked in the last image dialog. The conversion methods open this path.
        /// </summary>
        public string LCDxDO_FileName;
        /// <summary>
        /// Lower-cased so that ".GIF" and ".gif" both match the ".gif" checks and are stored in the
        /// same form in each frame.
        /// </summary>
        public string LCDxDO_Extension;
        public string LCDxCO_FileName; // the .co an upload was stored in
        public string dateTime;
        private FileInfo fileInfo;
        public string APP_PATHxLCDUSER = "";

        /// <summary>
        /// Read only by LCD_ByteArray_GIF. A value of zero or below means no limit. A positive
        /// value N keeps frames 0 to N, because the loop stops only when i &gt; N. For example, 3
        /// keeps four frames.
        /// </summary>
        public int GIFMax = 0;
        public List<BitmapSource> ListLCD22 = new List<BitmapSource>();

        /// <summary>
        /// Current settings, replaced by LCDUSER_DialogOpenFile.
        /// </summary>
        public LCDUser lCDUser=new LCDUser();

        /// <summary>
        /// Serialized by field name into User.uo. If fields are renamed or added, older files can
        /// fail to deserialize, FileRead then returns null, and LCDUSER_DialogOpenFile writes
        /// defaults over the file.
        /// </summary>
        [Serializable]
        public struct LCDUser
        {
            public int LCDxPlayerMod;
            public string LCDxSystem;
            public int LCDxSystemx;
            public int LCDxSystemy;
            
            public string LCDxCustom1;
            public int LCDxCustomX1;
            public int LCDxCustomY1;
            public int LCDxCustomPageF1;
            public int LCDxCustomPageE1;

            public string LCDxSystemTextColor;
            public int LCDxSystemTextColorX1;
            public int LCDxSystemTextColorY1;

            public int LCDxSystemTextColorX2;
            public int LCDxSystemTextColorY2;
            public int LCDxSystemTextColorX3;
            public int LCDxSystemTextColorY3;

            public int Temperature;
            public int Device1;
            public int Sensor1;
        }

        /// <summary>
        /// One frame of a stored image. page is the zero-based frame index and millisecond is its
        /// display time. bitmap is a GDI+ Bitmap, which serializes through its own ISerializable
        /// implementation.
        /// </summary>
        [Serializable]
        public struct ImageBitmap
        {
            public string name;
            public string extension;
            public int page;
            public int millisecond;
            public Bitmap bitmap;
        }

        /// <summary>
        /// LCDUSER_DialogOpenFile resets this list and calls ShowImageFile twice. ShowImageFile
        /// adds an entry here even for an unreadable file, so index 0 is the system image and index
        /// 1 the custom one. The extension and path lists grow only for readable files, so their
        /// indexes can differ from these.
        /// </summary>
        public List<List<ImageBitmap>> ListImageBitmaps = new List<List<ImageBitmap>>();
        public List<string> ListImageExtension = new List<string>();
        public List<string> ListImagePath = new List<string>();
        public List<string> IMAGE_NAMExEXT = new List<string>();

        public Class_File()
        {
            Init();
        }

        private void Init()
        {
            // Casting a missing property gives null here. A value of another type throws
            // InvalidCastException.
            win01 = (Windows_01Home.Window01Home)(Application.Current.Properties["WindowHome"]);

            APP_PATHxLCD = APP_PATH + APP_LCD;
            APP_PATHxLCDUSER = APP_PATH + APP_LCDUSER;
        }

        /// <summary>
        /// Returns the GIF's frames, which LCD_ByteArray_GIF3 has also written to a .co file.
        /// Returns null when the dialog is cancelled or the picked file is not a GIF.
        /// </summary>
        public List<ImageBitmap> LCD_DialogOpenFile2()
        {
            List<ImageBitmap> imageBitmaps = new List<ImageBitmap>();
            DirectoryCreate(APP_PATHxLCD);
            if (!DialogOpenFile(APP_PATHxLCD, DialogOpenFile_Image)) return null;

            LCDxDO_FileName = openFileDlg.FileName;
            LCDxDO_Extension = Path.GetExtension(LCDxDO_FileName).ToLower();
            string strdateTime = DateTime.Now.ToString("yyyymmddhhmmss");

            if (LCDxDO_Extension == ".gif")
            {
                return LCD_ByteArray_GIF3();
            }
            return null;
        }
        /// <summary>
        /// Returns false only on cancel. GIFs go to LCD_ByteArray_GIF3, which names the .co file
        /// after the source. Other images go to LCD_ByteArray_IMG, which uses a timestamp name.
        /// Both paths set LCDxCO_FileName.
        /// </summary>
        public  bool LCD_DialogOpenFile()
        {
            DirectoryCreate(APP_PATHxLCD);
            if (!DialogOpenFile(APP_PATHxLCD, DialogOpenFile_Image)) return false;

            LCDxDO_FileName = openFileDlg.FileName;
            LCDxDO_Extension = Path.GetExtension(LCDxDO_FileName).ToLower();
            string strdateTime = DateTime.Now.ToString("yyyymmddhhmmss");

            if (LCDxDO_Extension==".gif")
            {
                LCD_ByteArray_GIF3();
            }
            else
            {
                LCD_ByteArray_IMG();
            }
            return true;        
        }

        /// <summary>
        /// Decodes each frame with the WPF GIF decoder and keeps it at its decoded size. The
        /// magnification is computed only for the log lines. The frames are written to a new
        /// timestamp-named .co file.
        /// </summary>
        private  void LCD_ByteArray_GIF()
        {
            Stream imageStreamSource = new FileStream(LCDxDO_FileName, FileMode.Open,
              FileAccess.Read, FileShare.Read);
            GifBitmapDecoder _decoder = new GifBitmapDecoder(imageStreamSource, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);

            List<System.Drawing.Image> lystImage = new List<System.Drawing.Image> ();
            List<ImageBitmap> imageBitmaps = new List<ImageBitmap>();
            int i = 0;

            Console.WriteLine("LCD_ByteArray_GIF Count {0}", _decoder.Frames.Count);
            BitmapFrame frame = null;
            foreach (BitmapFrame _frame in _decoder.Frames)
            {
                if (i== 0)
                {
                    frame = _frame;
                }

                if(GIFMax > 0)
                {
                    if (i > GIFMax)
                    {
                        break;
                    }
                }

                System.Drawing.Image frameImage =null;
                Bitmap scrBitmap = null;
                using (MemoryStream memoryStream = new MemoryStream())
                {
                   
                    // Saving the WPF frame as BMP into memory and loading that stream is how the
                    // frame becomes a System.Drawing.Bitmap.
                    BitmapEncoder encoder = new BmpBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(_frame));
                    encoder.Save(memoryStream);

                    frameImage = new Bitmap(memoryStream);

                    double W = Convert.ToDouble(frameImage.Width);
                    double H = Convert.ToDouble(frameImage.Height);

                    double magnification = ImageMagnification(W, H);

                    Console.WriteLine("LCD_ByteArray_GIF {0} {1} ", W, H);
                    Console.WriteLine("LCD_ByteArray_GIF {0} {1} {2}",magnification, W / magnification, H / magnification);

                    // GDI+ needs the source stream for a stream-loaded Bitmap's whole lifetime.
                    // This copy is what stays valid after the using block disposes memoryStream.
                    scrBitmap = new Bitmap(frameImage, frameImage.Width, frameImage.Height);

                   
                }

                BitmapMetadata metadata = (BitmapMetadata)_frame.Metadata;
                // The GIF graphic control extension stores the delay in hundredths of a second, so
                // multiplying by 10 gives milliseconds (5 becomes 50). GetQuery returns a boxed
                // ushort, which has to be unboxed as ushort before it widens to int. A frame
                // without that block makes the unbox throw.
                int Delay = (ushort)metadata.GetQuery("/grctlext/Delay") * 10;
                Console.WriteLine("LCD_ByteArray_GIF delay {0} ", Delay);

                ImageBitmap imageBitmap = new ImageBitmap
                {
                    name = dateTime,
                    extension = LCDxDO_Extension,
                    page = i,
                    millisecond = Delay,
                    bitmap = scrBitmap
                };
  
                i++;
                imageBitmaps.Add(imageBitmap);

            }

            FileWrite(FileName(),imageBitmaps);
        }

        private void LCD_ByteArray_IMG()
        {
            Bitmap scrBitmap = null;
            System.Drawing.Image sourceImage = System.Drawing.Image.FromFile(LCDxDO_FileName);

            double W = Convert.ToDouble(sourceImage.Width);
            double H = Convert.ToDouble(sourceImage.Height);

            double magnification = ImageMagnification(W, H);

            Console.WriteLine("LCD_ByteArray_IMG {0} {1} ", W, H);
            Console.WriteLine("LCD_ByteArray_IMG {0} {1} {2}", magnification, W / magnification, H / magnification);

            scrBitmap = new Bitmap(sourceImage, Convert.ToInt32(W / magnification), Convert.ToInt32(H / magnification));
            sourceImage.Dispose();

            List<ImageBitmap> lstImageBitmaps = new List<ImageBitmap>()
            {
            new ImageBitmap {
                name = dateTime,
                extension = LCDxDO_Extension,
                page = 0,
                millisecond = 0,
                bitmap = scrBitmap
                }
            };
            FileWrite(LCDxCO_FileName = FileName(), lstImageBitmaps);
        }

        /// <summary>
        /// Draws every frame onto a canvas the size of the first frame, with the first frame
        /// painted underneath, and writes the results to a timestamp-named .co file without scaling
        /// them to 240.
        /// </summary>
        private void LCD_ByteArray_GIF_II()
        {
            Stream imageStreamSource = new FileStream(LCDxDO_FileName, FileMode.Open,
              FileAccess.Read, FileShare.Read);
            GifBitmapDecoder _decoder = new GifBitmapDecoder(imageStreamSource, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);

            List<ImageBitmap> imageBitmaps = new List<ImageBitmap>();
            int i = 0;

            BitmapFrame frame = _decoder.Frames[0];
            Bitmap scrBitmap = null;
            Graphics g = null;
            Bitmap background = null;

            using (MemoryStream memoryStream = new MemoryStream())
            {

                BitmapEncoder encoder = new BmpBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(frame));
                encoder.Save(memoryStream);

                background = new Bitmap(memoryStream);

            }

            foreach (BitmapFrame _frame in _decoder.Frames)
            {
                Bitmap frameBitmap = null;
                using (MemoryStream memoryStream = new MemoryStream())
                {

                    BitmapEncoder encoder = new BmpBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(_frame));
                    encoder.Save(memoryStream);

                    frameBitmap = new Bitmap(memoryStream);
                
                }
                scrBitmap = new Bitmap(background.Width, background.Height);
                g = Graphics.FromImage(scrBitmap);
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;

                // The background goes down first so that pixels the later frame leaves transparent
                // show the first frame. The frame is then stretched from its full source rectangle
                // to the whole canvas.
                g.DrawImage(background, 0, 0, background.Width, background.Height);
                g.DrawImage(frameBitmap,new System.Drawing.Rectangle(0, 0, scrBitmap.Width, scrBitmap.Height),new System.Drawing.Rectangle(0, 0, frameBitmap.Width, frameBitmap.Height),GraphicsUnit.Pixel);

                g.Dispose();

                BitmapMetadata metadata = (BitmapMetadata)_frame.Metadata;
                int Delay = (ushort)metadata.GetQuery("/grctlext/Delay") * 10;
                Console.WriteLine("LCD_ByteArray_GIF delay {0} ", Delay);

                ImageBitmap imageBitmap = new ImageBitmap
                {
                    name = dateTime,
                    extension = LCDxDO_Extension,
                    page = i,
                    millisecond = Delay,
                    bitmap = scrBitmap
                };

                i++;
                imageBitmaps.Add(imageBitmap);

            }

            FileWrite(FileName(), imageBitmaps);
        }

        /// <summary>
        /// Returns each frame as decoded, unscaled and uncomposited, and writes no .co file. As a
        /// side effect, every frame is also saved as Frame0.jpg, Frame1.jpg and so on in the LCD
        /// folder, replacing earlier files with the same index.
        /// </summary>
        private List<ImageBitmap> LCD_ByteArray_GIF2()
    {
            ListLCD22 = new List<BitmapSource>();
            Stream imageStreamSource = new FileStream(LCDxDO_FileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            GifBitmapDecoder _decoder = new GifBitmapDecoder(imageStreamSource, BitmapCreateOptions.None, BitmapCacheOption.Default);

            List<Bitmap> lystBitmaps = new List<Bitmap>();
            List<ImageBitmap> imageBitmaps = new List<ImageBitmap>();
            int i = 0;

            Console.WriteLine("LCD_ByteArray_GIF Count {0}", _decoder.Frames.Count);

            BitmapFrame frame = _decoder.Frames[0];
            Bitmap scrBitmap = null;
            Graphics g = null;
            Bitmap background = null;

            using (MemoryStream memoryStream = new MemoryStream())
            {

                BitmapEncoder encoder = new BmpBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(frame));
                encoder.Save(memoryStream);

                background = new Bitmap(memoryStream);
                scrBitmap = new Bitmap(background.Width, background.Height, PixelFormat.Format24bppRgb);
                g = Graphics.FromImage(scrBitmap);
                g.DrawImage(background, 0, 0, background.Width, background.Height);

            }

            System.Drawing.Image frameImage = null;
                foreach (BitmapFrame _frame in _decoder.Frames)
            {
                Bitmap scrBitmap2 = null;
                using (MemoryStream memoryStream = new MemoryStream())
                {
                  
                    BitmapEncoder encoder = new BmpBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(_frame));
                    encoder.Save(memoryStream);

                    frameImage = new Bitmap(memoryStream);
                    scrBitmap2 = new Bitmap(frameImage, frameImage.Width, frameImage.Height);
                }
                
                scrBitmap2.Save(String.Format(APP_PATHxLCD+ "\\Frame{0}.jpg", i), ImageFormat.Jpeg);


                bool NewFrame = true;


                if (NewFrame)
                {
                    scrBitmap = new Bitmap(background.Width, background.Height, PixelFormat.Format24bppRgb);
                    g = Graphics.FromImage(scrBitmap);
                    g.InterpolationMode = InterpolationMode.High;
                    g.SmoothingMode = SmoothingMode.HighQuality;
                    g.Clear(Color.Transparent);
                }

                BitmapMetadata metadata = (BitmapMetadata)_frame.Metadata;
                int Delay = (ushort)metadata.GetQuery("/grctlext/Delay") * 10;
                Console.WriteLine("LCD_ByteArray_GIF delay {0} ", Delay);

                ImageBitmap imageBitmap = new ImageBitmap
                {
                    name = dateTime,
                    extension = LCDxDO_Extension,
                    page = i,
                    millisecond = Delay,
                    bitmap = scrBitmap2
                    
                };

                i++;
                imageBitmaps.Add(imageBitmap);

            }
            return imageBitmaps;
        }
        /// <summary>
        /// Reads the pixels through GDI+ by selecting each frame in turn, and reads only the delays
        /// through the WPF decoder. This assumes frame i means the same frame in both decoders. The
        /// list goes to the source's base name plus ".co" in the LCD folder, replacing any file
        /// with that name.
        /// </summary>
        private List<ImageBitmap> LCD_ByteArray_GIF3()
        {
            List<ImageBitmap> imageBitmaps = new List<ImageBitmap>();
            Stream imageStreamSource = new FileStream(LCDxDO_FileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            GifBitmapDecoder _decoder = new GifBitmapDecoder(imageStreamSource, BitmapCreateOptions.None, BitmapCacheOption.Default);
            System.Drawing.Image srcImage = System.Drawing.Image.FromFile(LCDxDO_FileName);
            // For a GIF the first frame dimension is the time dimension, so frameCount is the
            // number of animation frames.
            FrameDimension frameDimension = new FrameDimension(srcImage.FrameDimensionsList[0]);
            int frameCount = srcImage.GetFrameCount(frameDimension);
            Bitmap scrBitmap = null;

            for (int i = 0; i < frameCount; i++)
            {
                srcImage.SelectActiveFrame(frameDimension, i);

                double W = Convert.ToDouble(srcImage.Width);
                double H = Convert.ToDouble(srcImage.Height);

                double magnification = ImageMagnification(W, H);

                // Scaled per frame with the same rule as still images. For example, a 480x360
                // frame gives magnification 2 and becomes 240x180.
                scrBitmap = new Bitmap(srcImage, Convert.ToInt32(W / magnification), Convert.ToInt32(H / magnification));


                BitmapMetadata metadata = (BitmapMetadata)_decoder.Frames[i].Metadata;
                int Delay = (ushort)metadata.GetQuery("/grctlext/Delay") * 10;
                Console.WriteLine("W {0} H {1} D {2}", Convert.ToInt32(W / magnification) , Convert.ToInt32(H / magnification),Delay);

                // Delays are multiples of 10 after scaling, so only a stored delay of 0 lands here
                // and becomes 100 ms. A stored value of 1 gives 10 ms and is kept.
                if (Delay<10)
                {
                    Delay = 100;
                }

                ImageBitmap imageBitmap = new ImageBitmap
                {
                    name = dateTime,
                    extension = LCDxDO_Extension,
                    page = i,
                    millisecond = Delay,
                    bitmap = scrBitmap

                };

                imageBitmaps.Add(imageBitmap);
            }
            // Both sources are released only after the loop, because SelectActiveFrame and
            // Frames[i] read from them on every pass. Disposing srcImage releases the lock that
            // Image.FromFile holds on the GIF.
            imageStreamSource.Dispose();
            srcImage.Dispose();
            FileWrite(LCDxCO_FileName = APP_PATHxLCD + Path.GetFileNameWithoutExtension(LCDxDO_FileName) + ".co", imageBitmaps);
            return imageBitmaps;

        }

        /// <summary>
        /// Returns the divisor that brings the longer side down to 240. When both sides are at most
        /// 240 it returns 1, so small images are never enlarged. For example, 300x500 gives
        /// 500/240, about 2.083, which yields about 144x240. The equal-sides branch gives the same
        /// result as Width &gt; Height.
        /// </summary>
        private double ImageMagnification(double Width, double Height)
        {
            double magnification = 1;
            int LCD = 240;
            if(Width <= LCD && Height <= LCD)
            {
                return 1;
            }


            if (Width == Height)
            {
                magnification = Width / LCD;
            }
            if(Width > Height)
            {
                magnification = Width / LCD;
            }
            if (Width < Height)
            {
                magnification = Height / LCD;
            }

            return magnification;
        }
        /// <summary>
        /// Builds a .co path in the LCD folder from the current time to the second. If that file
        /// exists, it tries the same stem with " (1)", then " (2)", and so on. The time is read
        /// once, so every candidate shares one stem.
        /// </summary>
        private string FileName()
        {
            bool exists =false;
            int i = 0;

            DateTime now = DateTime.Now;
            string NewName = APP_PATHxLCD + now.ToString("yyyyMMddHHmmss");
            string ExCo = ".co";

            do 
            {
                NewName = APP_PATHxLCD + now.ToString("yyyyMMddHHmmss");
                if (i == 0)
                {
                    NewName = NewName + ExCo;
                }
                if (i != 0)
                {
                    NewName = NewName + " (" + i.ToString() + ")" + ExCo;
                }

                exists = System.IO.File.Exists(NewName);
                if (exists)
                {
                    i = i + 1;
                }

                Console.WriteLine("IIb {0} newpath {1}", exists, NewName);
            } while (exists);
            return NewName;
        }

        /// <summary>
        /// Returns a boxed false on cancel, an empty list when the file cannot be read as a frame
        /// list, and the frames otherwise. Callers have to check the runtime type.
        /// </summary>
        public object LCD_DialogOpenFile_Read()
        {
            DirectoryCreate(APP_PATHxLCD);
            string DialogOpenFile_All = "All files (*.*)|*.*";
            if (!DialogOpenFile(APP_PATHxLCD, DialogOpenFile_All)) return false;

            List<ImageBitmap> imageBitmaps = FileRead<List<ImageBitmap>>(openFileDlg.FileName);
            if (imageBitmaps == null) return new List<ImageBitmap>();
            return imageBitmaps;
        }
        /// <summary>
        /// Opens no dialog. It loads User.uo, or writes defaults when the USER folder was missing
        /// or the file cannot be read, then fills the home window. It returns false on every path.
        /// </summary>
        public bool  LCDUSER_DialogOpenFile()
        {
            lCDUser = new LCDUser();
            bool CreateFile = false ;
            // DirectoryCreate reports whether the folder existed before the call. A folder created
            // just now cannot hold User.uo, so defaults are used.
            if (DirectoryCreate(APP_PATHxLCDUSER))
            {
                List<LCDUser> lCDUsers = FileRead<List<LCDUser>>(APP_PATHxLCDUSER+ "User.uo");
                if (lCDUsers == null)
                {
                    CreateFile = true;
                }
                else
                {
                    // LCDUSER_WriteFile always stores exactly one entry, so the first entry is the
                    // settings.
                    lCDUser = lCDUsers[0];
                }

            }
            else { CreateFile = true; }

            if (CreateFile == true)
            {
                Console.WriteLine("LCDUSER_DialogOpenFile NEWuser");
                // Default image paths are relative to APP_PATH and point into Data\SYS.
                lCDUser = new LCDUser()
                {
                    LCDxPlayerMod = 0,
                    LCDxSystem = @"Data\SYS\GMD1.co",
                    LCDxSystemx = 0,
                    LCDxSystemy = 0,

                    LCDxCustom1 = @"Data\SYS\GMD2.co",
                    LCDxCustomX1 = 0,
                    LCDxCustomY1 = 0,
                    LCDxCustomPageF1 = 0,
                    LCDxCustomPageE1 = 0,

                    LCDxSystemTextColor = "383838",
                    LCDxSystemTextColorX1 = 0,
                    LCDxSystemTextColorY1 = 0,
                    LCDxSystemTextColorX2 = 0,
                    LCDxSystemTextColorY2 = 0,
                    LCDxSystemTextColorX3 = 0,
                    LCDxSystemTextColorY3 = 0,

                    Temperature = 0,
                    Device1 = 4,
                    Sensor1 = 2
                };
                LCDUSER_WriteFile(lCDUser);
            }   

            
            // Fresh lists ensure the two ShowImageFile calls below take indexes 0 and 1.
            ListImageBitmaps = new List<List<ImageBitmap>>();
            ListImageExtension = new List<string>();
            ListImagePath = new List<string>();
        
            ShowImageFile(win01.ImageSystem, APP_PATH + lCDUser.LCDxSystem);
            ShowImageFile(win01.ImageCustom0, APP_PATH + lCDUser.LCDxCustom1);

            // The window receives these same list instances, not copies, so changes to their
            // contents are seen on both sides until the next reset.
            win01.lCDUser = lCDUser;
            win01.LCDxPlayerMod = lCDUser.LCDxPlayerMod;
            win01.ListImageBitmaps = ListImageBitmaps;
            win01.ListImageExtension = ListImageExtension;
            win01.ListImagePath = ListImagePath;

            return false;
        }

        /// <summary>
        /// Wrapping the settings in a one-entry list matches the List&lt;LCDUser&gt; that
        /// LCDUSER_DialogOpenFile reads. The file is overwritten.
        /// </summary>
        public  void LCDUSER_WriteFile(LCDUser lCDUser)
        {
            List<LCDUser> lCDUsers = new List<LCDUser>();
            lCDUsers.Add(lCDUser);
            FileWrite(APP_PATHxLCDUSER + "User.uo", lCDUsers);
        }

       

        /// <summary>
        /// Shows frame 0 of the .co file in the given control and records the frames, extension and
        /// path in the shared lists.
        /// </summary>
        private void ShowImageFile(System.Windows.Controls.Image image,string ImgPath)
        {
            List<ImageBitmap> imageBitmaps = FileRead<List<ImageBitmap>>(ImgPath);
            if (imageBitmaps == null || !(imageBitmaps.Count > 0))
            {
                ListImageBitmaps.Add(new List<ImageBitmap>());
                return;
            }

            ListImageBitmaps.Add(imageBitmaps);
            ListImageExtension.Add(imageBitmaps[0].extension);
            ListImagePath.Add(ImgPath);

            Bitmap bitmap = imageBitmaps[0].bitmap;
            using (MemoryStream memory2 = new MemoryStream())
            {
                // A PNG round trip through memory turns the GDI+ Bitmap into a WPF frame. OnLoad
                // decodes everything at once, so the frame stays usable after the stream is
                // disposed.
                bitmap.Save(memory2, ImageFormat.Png);
                memory2.Seek(0L, SeekOrigin.Begin);
                BitmapDecoder bitmapDecoder = BitmapDecoder.Create(memory2, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                image.Source = bitmapDecoder.Frames[0];

                // The Tag keeps the source path so the control can be traced back to its file.
                image.Tag= ImgPath;
            }
        }
        /// <summary>
        /// Returns whether the folder existed before the call, not whether it exists now. It
        /// creates the parent of a FileInfo built from the path, so only a path ending in a
        /// separator creates that folder itself, along with any missing parents.
        /// </summary>
        public bool DirectoryCreate(string directory)
        {
            bool isExists = System.IO.Directory.Exists(directory);
            if (!isExists)
            { 
                new System.IO.FileInfo(directory).Directory.Create();
            }

            return isExists;

        }

        public  bool FileExists(string file)
        {
            return System.IO.File.Exists(file);
        }
        /// <summary>
        /// Returns null when the file is missing, unreadable or empty. Otherwise it returns a new
        /// Image of frame 0, using the same PNG round trip as ShowImageFile, with Tag set to the
        /// path.
        /// </summary>
        public  Image FileImageBitmap(string file)
        {
            Console.WriteLine("FileImageBitmap {0}", file);
            Image Control = null;
            if (!FileExists(file)) return Control;

            List<ImageBitmap> imageBitmaps = FileRead<List<ImageBitmap>>(file);
            if (imageBitmaps == null || imageBitmaps.Count == 0) return Control;

            Control = new Image();
            Bitmap bitmap = imageBitmaps[0].bitmap;
            using (MemoryStream memory2 = new MemoryStream())
            {
                bitmap.Save(memory2, ImageFormat.Png);
                memory2.Seek(0L, SeekOrigin.Begin);
                BitmapDecoder bitmapDecoder = BitmapDecoder.Create(memory2, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                Control.Source = bitmapDecoder.Frames[0];
                Control.Tag = file;
                return Control;
            }
        }
        // Read the contents of a binary file into a variable.
        public T FileRead<T>(string file) where T : class
        {
            if (!System.IO.File.Exists(file))
            {
                    // For a reference type T this is null. The callers treat null as "no data".
                    return default;  // File does not exist; use default value for 'T'
            }

            using (FileStream myFileStream = System.IO.File.OpenRead(file))
            {
                BinaryFormatter reader = new BinaryFormatter();
                try
                {
                    // Any type the binder rejects raises a SerializationException. The catch below
                    // swallows it, as it does any other read failure, so the method returns null.
                    reader.Binder = new FileBinder(typeof(T));
                    // `as` also gives null when the file holds a different root type.
                    return reader.Deserialize(myFileStream) as T;
                }
                catch (Exception)
                {
                }
            }
            return default;
        }

        // Admits only the types a file of T holds: T and, field by field, what it is made of.
        private class FileBinder : SerializationBinder
        {
            private readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

            public FileBinder(Type type)
            {
                Add(type);
            }

            private void Add(Type type)
            {
                // The name check stops recursion on types that contain themselves and skips types
                // already added.
                if (types.ContainsKey(Name(type.FullName))) return;
                types.Add(Name(type.FullName), type);
                // Arrays admit their element type, which covers the internal item array of
                // List<T>.
                if (type.IsArray) Add(type.GetElementType());
                // ISerializable types such as Bitmap write their own data, so their fields are not
                // walked.
                if (typeof(ISerializable).IsAssignableFrom(type)) return;
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    // Non-serialized fields never appear in the stream, so their types are not
                    // admitted.
                    if (!field.IsNotSerialized) Add(field.FieldType);
                }
            }

            // A type's name without assembly versions, which a file of an earlier build may give.
            private static string Name(string typeName)
            {
                // Removes every ", " and the text that follows it up to the next bracket. "X, Asm,
                // Culture=neutral" becomes "X", and "List`1[[N.B, Asm]]" becomes "List`1[[N.B]]".
                return Regex.Replace(typeName, @", [^\[\]]*", "");
            }

            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type;
                if (!types.TryGetValue(Name(typeName), out type)) throw new SerializationException(typeName);
                return type;
            }
        }

        // Write the contents of the variable data to a binary file.
        public bool FileWrite<T>(string file, T data) where T : class
        {
            // File.Create truncates an existing file. Serialization errors propagate, so true is
            // the only value this method returns.
            using (FileStream writerFileStream = System.IO.File.Create(file))
            {
                BinaryFormatter writer = new BinaryFormatter();
                writer.Serialize(writerFileStream, data);
            }
            return true;
        }

        /// <summary>
        /// Replaced on every dialog. Callers read FileName only after ShowDialog has returned true.
        /// </summary>
        public OpenFileDialog openFileDlg = new OpenFileDialog();
        public bool DialogOpenFile(string InitialDirectory, string Filter)
        {            
            openFileDlg = new OpenFileDialog();
            openFileDlg.InitialDirectory = InitialDirectory;
            openFileDlg.Filter = Filter;
            // ShowDialog returns a nullable bool, and null counts as cancel.
            return openFileDlg.ShowDialog().GetValueOrDefault();
        }

        public bool DialogOpenFile_Mod(int count)
        {
            return false;

        }

        /// <summary>
        /// Creates the LCD folder if needed, then checks again, so the result says whether the
        /// folder exists now.
        /// </summary>
        public bool LCD_IMAGE_CHECK()
        {
            bool isExists = System.IO.Directory.Exists(APP_PATH + APP_LCD);
            if (!isExists)
            {
                new System.IO.FileInfo(APP_PATH + APP_LCD).Directory.Create();
            }

            isExists = System.IO.Directory.Exists(APP_PATH + APP_LCD);

            return isExists;
            
        }

        /// <summary>
        /// Copies the picked file into the LCD folder unchanged, under a timestamp name that keeps
        /// the source extension. No .co conversion happens here.
        /// </summary>
        public bool LCD_IMAGE_UPLOAD(string PATH)
        {
            openFileDlg= new OpenFileDialog();
            openFileDlg.InitialDirectory = MyPictures;
            openFileDlg.Filter = "Image Files(*.PNG;*.JPG;*.GIF)|*.PNG;*.JPG;*.GIF|All files (*.*)|*.*";

            if (openFileDlg.ShowDialog() == true)
            {
                UPLOAD();
                return true;
            }

            return false;
        }

        private void UPLOAD()
        {
            string SendPath = UPFILENAME();

            Console.WriteLine("UPFILENAME {0} ", SendPath);

            // Overwrite is allowed, although UPFILENAME has picked a name that did not exist.
            System.IO.File.Copy(openFileDlg.FileName, SendPath, true);
        }

        /// <summary>
        /// Same naming scheme as FileName, but keeps the source extension as typed. For example,
        /// "a.PNG" gives a stem ending in ".PNG", or " (1).PNG" if that name is taken.
        /// </summary>
        private string UPFILENAME()
        {
            bool exists = false;

            DateTime now = DateTime.Now;

            string extension = System.IO.Path.GetExtension(openFileDlg.FileName);
            string newpath = APP_PATH + APP_LCD + now.ToString("yyyyMMddHHmmss");
            int i = 0;

            do
            {
                newpath = APP_PATH + APP_LCD + now.ToString("yyyyMMddHHmmss");

                if (i==0)
                {
                    newpath = newpath + extension;
                }

                if(i != 0)
                {
                    newpath = newpath + " (" + i.ToString() + ")" + extension;
                }

                exists = System.IO.File.Exists(newpath);

                if (exists) { i = i + 1; }

               
                Console.WriteLine("IIb {0} newpath {1}", exists, newpath);
            } while (exists);

            return newpath;
        }

        /// <summary>
        /// Candidates sit beside the picked file itself, and the counter goes after the extension,
        /// as in "pic.png (1)".
        /// </summary>
        private string UPFILENAME2()
        {
            bool exists = false;

            string newpath = "";
            int i = 0;

            do
            {
                if (i == 0)
                {
                    newpath = openFileDlg.FileName;
                }
                

                if (i != 0)
                {
                    newpath = openFileDlg.FileName + " (" + i.ToString() + ")";
                }

                exists = System.IO.File.Exists(newpath);

                if (exists) { i = i + 1; }

                Console.WriteLine("IIb {0} newpath {1}", exists, newpath);
            } while (exists);

            return newpath;
        }

        /// <summary>
        /// Lists only the top level of the LCD folder. The returned array holds the paths as
        /// GetFiles gives them, and IMAGE_NAMExEXT gets their full-path forms.
        /// </summary>
        public  string[] LOAD_FILE_IMAGE()
        {

            string[] files = System.IO.Directory.GetFiles(APP_PATH+ APP_LCD);
            IMAGE_NAMExEXT = new List<string>();
            foreach (string file in files)
            {
                string fullPath = System.IO.Path.GetFullPath(file);
                IMAGE_NAMExEXT.Add(fullPath);
 
                Console.WriteLine("file{0} Pe{1} ",file, fullPath);
            }
            return files;
        }
        public  List<ImageBitmap> imageBitmaps_img = new List<ImageBitmap>();
        public  List<ImageBitmap> imageBitmaps_gif = new List<ImageBitmap>();
        /// <summary>
        /// Sorts the first frame of each readable .co file into the GIF list or the still-image
        /// list. Returns false when the folder is empty or no file yields a frame.
        /// </summary>
        public bool LOAD_FILE_IMAGE_ii()
        {
            string EX = ".co";
            imageBitmaps_img = new List<ImageBitmap>();
            imageBitmaps_gif = new List<ImageBitmap>();

            string[] files = System.IO.Directory.GetFiles(APP_PATHxLCD);
            if (files.Length  == 0)
            {
                return false;
            }

            foreach (string file in files)
            {
                string ExAdd = System.IO.Path.GetExtension(file);

                // The comparison is case-sensitive, so a file ending in ".CO" is skipped.
                if (!EX.Equals(ExAdd)) continue;

                List <ImageBitmap> imageBitmaps = FileRead<List<ImageBitmap>>(file);
                // null: not this window's list (an upload of WindowII01Home).
                if (imageBitmaps == null || !(imageBitmaps.Count > 0)) continue;

                // The struct is copied, so overwriting name with the file path changes only this
                // copy, not the stored list. Callers can then reopen the file from the copy.
                ImageBitmap imageBitmap = imageBitmaps[0];
                imageBitmap.name = file;
                // Stored extensions were lower-cased when written, so this exact match finds GIFs.
                if (imageBitmaps[0].extension.Equals(".gif"))
                {
                    imageBitmaps_gif.Add(imageBitmap);
                }
                else
                {
                    imageBitmaps_img.Add(imageBitmap);
                }
                
            }

            if (!((imageBitmaps_gif.Count + imageBitmaps_img.Count) > 0)) return false;
            return true;
        }

    }

}
