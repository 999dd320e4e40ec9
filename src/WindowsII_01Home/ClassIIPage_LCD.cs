/*
 * Builds and refreshes the LCD page of the home window. Bitmaps held by the window's file object
 * are turned into WPF images, and each image is wrapped in a radio button with a hidden delete
 * button, then added to the static grid or the animated grid. The class also switches which panels
 * are visible, fills the preview images, parses text colour input and writes sample preview text.
 * All state lives on the window, which the constructor fetches from application properties; this
 * class keeps only references to it, to its file object and to three of its preview Image
 * controls. Every refresh method clears its grid before adding entries again, so calling it more
 * than once does not duplicate items.
 */
using TortaVik.Class;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Image = System.Windows.Controls.Image;

namespace TortaVik.WindowsII_01Home
{
    public class ClassIIPage_LCD
    {

        /// <summary>
        /// Every method reads and writes controls through this window instance, so the class cannot
        /// work before the window exists.
        /// </summary>
        private WindowII01Home win01;
        private ClassII_File classII_File = null;

        /// <summary>
        /// Cached at construction. LCD_SetHardwareOutImg and LCD_SetOutModeImg reach the same-named
        /// window members directly instead of using these fields.
        /// </summary>
        private Image Image_PageLCD_Img = null;
        private Image Image_PageLCD_Hardware = null;
        private Image Image_PageLCD_Custom = null;

        /// <summary>
        /// Unit suffix that LCD_SetCustomInformation shows on the temperature samples.
        /// </summary>
        private string Temperature_C = "°C";
        private string Temperature_F = "°F";

        public ClassIIPage_LCD()
        {

            // The window must already be stored under this key. A missing key yields null, and the
            // next line then throws NullReferenceException.
            win01 = (WindowII01Home)Application.Current.Properties["WindowII01Home"];
            classII_File = win01.classII_File;

            Image_PageLCD_Img = win01.Image_PageLCD_Img;
            Image_PageLCD_Hardware = win01.Image_PageLCD_Hardware;
            Image_PageLCD_Custom = win01.Image_PageLCD_Custom;
        }

        /// <summary>
        /// Converts each entry, tags it with its name and appends it to the static grid with its
        /// delete button enabled. The grid is not cleared here; LCD_LibraryImg_Update does that
        /// before calling.
        /// </summary>
        public void LCD_SetLibraryImg(List<ClassII_File.ImageBitmap> imageBitmaps)
        {
            foreach (var img in imageBitmaps)
            {
                Bitmap bitmap = img.bitmap;
                string Tag = img.name;
                Image imageTmp = new Image { Tag = Tag };
                Console.WriteLine("ADDxHardwareImg {0}", Tag);
                Console.WriteLine("ADD  {0}", imageTmp.Tag);
                // The PNG round trip turns a System.Drawing bitmap into a WPF frame. Seek is
                // needed because Save leaves the position at the end. OnLoad decodes the pixels at
                // once, so the frame stays valid after the stream is disposed.
                using (MemoryStream memory = new MemoryStream())
                {
                    bitmap.Save(memory, System.Drawing.Imaging.ImageFormat.Png);
                    memory.Seek(0, SeekOrigin.Begin);
                    System.Windows.Media.Imaging.BitmapDecoder decoder = BitmapDecoder.Create(memory, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                    imageTmp.Source = decoder.Frames[0];
                    ADDxHardwareImg(imageTmp, true);
                }
            }
        }

        /// <summary>
        /// Same conversion as LCD_SetLibraryImg, but entries go to the animated grid. Only
        /// Frames[0] is decoded, so each entry shows as one still picture.
        /// </summary>
        public void LCD_SetLibraryGif(List<ClassII_File.ImageBitmap> imageBitmaps)
        {
            foreach (var img in imageBitmaps)
            {
                Bitmap bitmap = img.bitmap;
                string imgxName = img.name;
                Image imageTmp = new Image { Tag = imgxName };
                using (MemoryStream memory = new MemoryStream())
                {
                    bitmap.Save(memory, System.Drawing.Imaging.ImageFormat.Png);
                    memory.Seek(0, SeekOrigin.Begin);
                    BitmapDecoder decoder = BitmapDecoder.Create(memory, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                    imageTmp.Source = decoder.Frames[0];
                    ADDxHardwareGif(imageTmp, true);
                }
            }
        }

        //註冊按鍵任務
        private void ADDxHardwareImg(Image image, bool DeBtn)
        {
            // Tag 0 marks an entry of the static list, and ADDxHardwareGif uses 1. These match the
            // 0/1 codes that LCD_Library_Upload and LCD_SetHardwarePage take.
            RadioButton radioButton = new RadioButton();
            radioButton.Tag = 0;
            radioButton.Style = (Style)(win01.FindResource("RadioButton-LCD-LISTImage"));
            radioButton.Click += new RoutedEventHandler(win01.Click_RadioButton_LCDxHardware_ToEdit);
            radioButton.MouseEnter += new MouseEventHandler(win01.MouseEnter_RadioButton_LEDxHardware);
            radioButton.MouseLeave += new MouseEventHandler(win01.MouseLeave_RadioButton_LEDxHardware);

            // The image and the delete button share one grid cell. The delete button is added
            // second, so it draws on top of the picture.
            Grid grid = new Grid();
            RadioButton radioButton_Delete = new RadioButton();

            image.Margin = new Thickness(1);

            // With DeBtn the delete button gets the delete style and a click handler. Without it,
            // the button gets the other style and no handler; this is how the built-in entry is
            // added. In both cases the button starts hidden.
            if (DeBtn)
            {
                radioButton_Delete.Style = (Style)(win01.FindResource("RadioButton-LCD-LISTImageDelete"));
                radioButton_Delete.Click += new RoutedEventHandler(win01.Click_RadioButton_LCDxHardware_Delete);
            }
            if (!DeBtn)
                radioButton_Delete.Style = (Style)(win01.FindResource("RadioButton-LCD-LISTImageDeleteNull"));
            radioButton_Delete.Visibility = Visibility.Hidden;
            grid.Children.Add(image);
            grid.Children.Add(radioButton_Delete);
            radioButton.Content = grid;
            win01.UniformGrid_PageLCD_HardwarePageImg.Children.Add(radioButton);
        }

        //註冊按鍵任務動態圖片區域
        private void ADDxHardwareGif(Image image, bool DeBtn)
        {
            // Same build as ADDxHardwareImg, except for the tag value 1 and the target grid.
            RadioButton radioButton = new RadioButton();
            radioButton.Tag = 1;
            radioButton.Style = (Style)(win01.FindResource("RadioButton-LCD-LISTImage"));
            radioButton.Click += new RoutedEventHandler(win01.Click_RadioButton_LCDxHardware_ToEdit);
            radioButton.MouseEnter += new MouseEventHandler(win01.MouseEnter_RadioButton_LEDxHardware);
            radioButton.MouseLeave += new MouseEventHandler(win01.MouseLeave_RadioButton_LEDxHardware);

            Grid grid = new Grid();
            RadioButton radioButton_Delete = new RadioButton();

            image.Margin = new Thickness(1);
            if (DeBtn)
            {
                radioButton_Delete.Style = (Style)(win01.FindResource("RadioButton-LCD-LISTImageDelete"));
                radioButton_Delete.Click += new RoutedEventHandler(win01.Click_RadioButton_LCDxHardware_Delete);

            }
            if (!DeBtn)
                radioButton_Delete.Style = (Style)(win01.FindResource("RadioButton-LCD-LISTImageDeleteNull"));
            radioButton_Delete.Visibility = Visibility.Hidden;
            grid.Children.Add(image);
            grid.Children.Add(radioButton_Delete);
            radioButton.Content = grid;
            win01.UniformGrid_PageLCD_HardwarePageGif.Children.Add(radioButton);
        }


        /// <summary>
        /// Same PNG round trip as the list loaders, but the result is returned untagged and is not
        /// added to any grid.
        /// </summary>
        public System.Windows.Controls.Image DrawingBitmap2Image(System.Drawing.Bitmap bitmap)
        {
            System.Windows.Controls.Image image = new System.Windows.Controls.Image();
            using (MemoryStream memory = new MemoryStream())
            {
                bitmap.Save(memory, System.Drawing.Imaging.ImageFormat.Png);
                memory.Seek(0, SeekOrigin.Begin);
                System.Windows.Media.Imaging.BitmapDecoder decoder = BitmapDecoder.Create(memory, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                image.Source = decoder.Frames[0];
            }
            return image;
        }

        /// <summary>
        /// Path must be an absolute URI such as a pack URI, or the Uri constructor throws. The
        /// empty-string Tag lets callers call Tag.ToString without hitting null.
        /// </summary>
        public System.Windows.Controls.Image GetAppImage(string Path)
        {
            System.Windows.Controls.Image image = new System.Windows.Controls.Image();
            BitmapImage src = new BitmapImage();
            src.BeginInit();
            src.UriSource = new Uri(Path);
            src.EndInit();
            image.Source = src;
            image.Tag = "";
            return image;
        }

        public void GetOutImage()
        {

        }

        //刷新 LCD 硬體顯示
        public void LCD_Library_Upload(int i)
        {
            // 0 refreshes the static list and 1 refreshes the animated list; any other value does
            // nothing.
            if (i == 0)
            {
                LCD_LibraryImg_Update();
            }
            if (i == 1)
            {
                LCD_LibraryGif_Update();
            }
        }

        //刷新 LCD 靜態圖片 硬體顯示
        public void LCD_LibraryImg_Update()
        {
            // Clearing first makes the call repeatable: the grid ends with exactly the current
            // entries of ListImageBitmap_Img.
            win01.UniformGrid_PageLCD_HardwarePageImg.Children.Clear();
            LCD_SetLibraryImg(win01.classII_File.ListImageBitmap_Img);
        }

        //刷新 LCD 動態圖片 硬體顯示
        public void LCD_LibraryGif_Update()
        {
            win01.UniformGrid_PageLCD_HardwarePageGif.Children.Clear();

            // The packaged image is added before the user's entries, tagged "SYS" and without a
            // working delete button, so it is always the first item of the animated grid.
            Image sysImage = GetAppImage("pack://application:,,,/Img/Lcd/PELVONOR.png");
            sysImage.Tag = "SYS";
            ADDxHardwareGif(sysImage, false);

            LCD_SetLibraryGif(win01.classII_File.ListImageBitmap_Gif);
        }

        public void LCD_UIStop()
        {
        }
        //LCD設定畫面 
        public void LCD_SetScreenUI(byte[] data)
        {
            // Only an empty array is rejected. Byte 4 is read, so any shorter non-empty array
            // throws IndexOutOfRangeException.
            if (data.Length == 0) return;

            // Byte 3 is used as the angle unchanged, from 0 to 255.
            int angle = System.Convert.ToInt32(data[3]);
            // Brightness is stored inverted: byte 4 = 2 gives 7 - 2 = 5, and 0 gives 7. Values
            // above 7 give negative numbers.
            int brightness = 7 - data[4];
            // Both flags are cleared before the controls move, so the device's own values are not
            // sent back to it.
            win01.SliderToUSBxLCD_ScreenBriBool = false;
            win01.SliderToUSBxLCD_ScreenAngBool = false;
            win01.SETxVIEW_PageLCD_ScreenBri(false, brightness);
            win01.SETxVIEW_PageLCD_ScreenAng(false, angle);
            // Runs only after both controls hold the values from the device.
            win01.SliderToUSBxLCD_Init();

        }
        //LCD設定 畫面切換
        public void LCD_SetPlayerPage(int Tag)
        {
            // Everything is hidden first, so only the panel chosen by Tag shows. A Tag other than
            // 0 or 1 leaves the whole area hidden.
            win01.StackPanel_PageLCD_Hardware.Visibility = Visibility.Hidden;
            win01.StackPanel_PageLCD_Custom.Visibility = Visibility.Hidden;
            win01.Border_PageLCD_Txt1.Visibility = Visibility.Hidden;
            win01.Border_PageLCD_Txt2.Visibility = Visibility.Hidden;
            win01.Border_PageLCD_Txt3.Visibility = Visibility.Hidden;

            // 0 shows the hardware image list alone.
            if (Tag == 0)
            {
                win01.StackPanel_PageLCD_Hardware.Visibility = Visibility.Visible;
            }

            // 1 shows the custom panel together with its three text overlays.
            if (Tag == 1)
            {
                win01.Border_PageLCD_Txt1.Visibility = Visibility.Visible;
                win01.Border_PageLCD_Txt2.Visibility = Visibility.Visible;
                win01.Border_PageLCD_Txt3.Visibility = Visibility.Visible;
                win01.StackPanel_PageLCD_Custom.Visibility = Visibility.Visible;
            }
            Console.WriteLine("LCD_SetPlayerPage {0}", Tag);
        }
        //自定模式設定圖片
        public void LCD_CustomSetHardwareStateImg(Image img, bool updateMain = false)
        {
            // A null image leaves both previews unchanged. Tag must not be null, or ToString
            // throws; images from GetAppImage carry "".
            if (img == null)
                return;
            string path = img.Tag.ToString();
            Image_PageLCD_Hardware.Source = img.Source;
            Image_PageLCD_Hardware.Tag = path;
            // With updateMain set, the same picture also goes to the main preview.
            if (!updateMain)
                return;
            Image_PageLCD_Img.Source = img.Source;
            Image_PageLCD_Img.Tag = path;
        }
        public void LCD_CustomSetHardwareStateImg(string ImgPath, bool updateMain = false)
        {
            // The path comes from the user note, and GetCoPathToImage loads it. A null result
            // leaves both previews unchanged.
            string path = classII_File.userNote.LCDxCustomPath;
            Image image = classII_File.GetCoPathToImage(path);
            if (image == null)
                return;
            Image_PageLCD_Hardware.Source = image.Source;
            Image_PageLCD_Hardware.Tag = path;
            if (!updateMain)
                return;
            Image_PageLCD_Img.Source = image.Source;
            Image_PageLCD_Img.Tag = path;
        }

        //LCD設定 切換硬體圖片列表
        public void LCD_SetHardwarePage(int Tag)
        {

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
        //編輯模組輸出選擇的圖片
        public void LCD_SetHardwareOutImg()
        {
            // Shows the bitmap that currently has focus in the file object, with its path stored
            // as Tag. Only the hardware preview is updated here.
            string path = win01.classII_File.FOCUSxImgPath;
            System.Windows.Controls.Image outImage = DrawingBitmap2Image(win01.classII_File.FOCUSxBitmap);
            win01.Image_PageLCD_Hardware.Source = outImage.Source;
            win01.Image_PageLCD_Hardware.Tag = path;
        }
        //自定模式設定圖片
        public void LCD_CustomSetCurrentStateImg(string ImgPath, bool updateMain = false)
        {
            // Same flow as the string overload of LCD_CustomSetHardwareStateImg, but it fills the
            // custom preview instead of the hardware one.
            string path = classII_File.userNote.LCDxCustomPath;
            Image image = classII_File.GetCoPathToImage(path);

            if (image == null)
                return;
            Image_PageLCD_Custom.Source = image.Source;
            Image_PageLCD_Custom.Tag = path;
            if (!updateMain)
                return;
            Image_PageLCD_Img.Source = image.Source;
            Image_PageLCD_Img.Tag = path;
        }

        //LCD設定 文字顏色
        public bool LCD_SetCustomTextColor(int Mod, string Data)
        {
            bool accepted = true;
            Color color = new Color();
            // An empty string becomes "null". That fails Convert.ToInt32 in cases 10 to 12 and is
            // shorter than six characters for case 20, so empty input is always rejected.
            if ((Data.Length == 0) | Data.Equals(""))
            {
                Data = "null";
            }
            switch (Mod)
            {
                case 10://LCDTextColor
                    try
                    {
                        // Both non-numeric text and values outside 0 to 255 land in the catch. For
                        // example, "300" parses, but FromArgb throws ArgumentException, so the box
                        // is reset to the current red value.
                        int R = Convert.ToInt32(Data);
                        color = Color.FromArgb(R, win01.ColorG, win01.ColorB);
                        Console.WriteLine("SETxTextColor 10 color {0} ", color);
                    }
                    catch (Exception e)
                    {
                        accepted = false;
                        Console.WriteLine("SETxTextColor 10 e {0} ", e);
                        win01.TextBoxLCD255x10.Text = win01.ColorR.ToString();
                    }
                    break;
                // Green channel, handled the same way as case 10.
                case 11:
                    try
                    {
                        int G = Convert.ToInt32(Data);
                        color = Color.FromArgb(win01.ColorR, G, win01.ColorB);
                        Console.WriteLine("SETxTextColor 10 color {0} ", color);
                    }
                    catch (Exception e)
                    {
                        accepted = false;
                        Console.WriteLine("SETxTextColor 10 e {0} ", e);
                        win01.TextBoxLCD255x11.Text = win01.ColorG.ToString();
                    }
                    break;
                // Blue channel, handled the same way as case 10.
                case 12:
                    try
                    {
                        int B = Convert.ToInt32(Data);
                        color = Color.FromArgb(win01.ColorR, win01.ColorG, B);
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
                        // Fewer than six characters are rejected before parsing. This break leaves
                        // the switch from inside the try.
                        if (Data.Length < 6)
                        {
                            accepted = false;
                            win01.TextBoxLCDFFx20.Text = win01.classII_File.Focus_LCDTxtColor;
                            break;
                        }

                        // The "#" prefix makes FromHtml read the text as hex. For example,
                        // "FF8000" gives R 255, G 128, B 0, and bad hex digits throw into the
                        // catch.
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
                // Each preset is set directly and cannot fail, so accepted stays true. A Mod
                // outside every case also stays accepted, with color left at its default value.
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
            // On acceptance the colour is stored on the window, and the hex text is saved without
            // "#", so "#FF8000" is kept as "FF8000". The RGB fields are then refreshed from that
            // colour, so all boxes agree.
            if (accepted)
            {
                win01.LCDcolorValue = color;
                win01.classII_File.Focus_LCDTxtColor = System.Drawing.ColorTranslator.ToHtml(win01.LCDcolorValue).Replace("#", "");
                win01.ColorR = win01.LCDcolorValue.R;
                win01.ColorG = win01.LCDcolorValue.G;
                win01.ColorB = win01.LCDcolorValue.B;
                // The brush is built from RGB only, so the text colour is always drawn fully
                // opaque.
                System.Windows.Media.SolidColorBrush sBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(win01.LCDcolorValue.R, win01.LCDcolorValue.G, win01.LCDcolorValue.B));

                win01.Rectangle_LCDcolor.Fill = sBrush;

                win01.TextBoxLCD255x10.Text = win01.ColorR.ToString();
                win01.TextBoxLCD255x11.Text = win01.ColorG.ToString();
                win01.TextBoxLCD255x12.Text = win01.ColorB.ToString();

                win01.TextBoxLCDFFx20.Text = win01.classII_File.Focus_LCDTxtColor;
                // Clears the check of the current preset button, if there is one. The three
                // preview lines are then recoloured with the same brush.
                if (win01.radioButton_LCDTextColorNow != null)
                    win01.radioButton_LCDTextColorNow.IsChecked = false;

                win01.TextBlock_PageLCD_Txt1.Foreground = sBrush;
                win01.TextBlock_PageLCD_Txt2.Foreground = sBrush;
                win01.TextBlock_PageLCD_Txt3.Foreground = sBrush;
                Console.WriteLine("SETxTextColor END ColorFF {0} R {1} G{2} B{3}", win01.classII_File.Focus_LCDTxtColor, win01.ColorR, win01.ColorG, win01.ColorB);
            }
            return accepted;
        }

        //LCD_顯示預覽
        public void LCD_SetCustomInformation(int Tag)
        {

            // Fills the three preview lines with fixed sample values. 0 clears them, and any other
            // unlisted Tag leaves the text as it is.
            switch (Tag)
            {
                case 0: win01.TextBlock_PageLCD_Txt1.Text = ""; win01.TextBlock_PageLCD_Txt2.Text = ""; win01.TextBlock_PageLCD_Txt3.Text = ""; break;
                case 10: win01.TextBlock_PageLCD_Txt1.Text = "CPU"; win01.TextBlock_PageLCD_Txt2.Text = "55"; win01.TextBlock_PageLCD_Txt3.Text = Temperature_C; break;
                case 11: win01.TextBlock_PageLCD_Txt1.Text = "GPU"; win01.TextBlock_PageLCD_Txt2.Text = "40"; win01.TextBlock_PageLCD_Txt3.Text = Temperature_C; break;
                case 20: win01.TextBlock_PageLCD_Txt1.Text = "CPU"; win01.TextBlock_PageLCD_Txt2.Text = "20"; win01.TextBlock_PageLCD_Txt3.Text = "%"; break;
                case 21: win01.TextBlock_PageLCD_Txt1.Text = "GPU"; win01.TextBlock_PageLCD_Txt2.Text = "0.5"; win01.TextBlock_PageLCD_Txt3.Text = "%"; break;
            }

        }
        //設置外部圖片
        public void LCD_SetOutModeImg()
        {
            // Mode 0 targets the hardware preview and mode 1 the custom preview. Any other value
            // computes an image but assigns nothing.
            int mod = win01.classII_File.userNote.LCDxPlayerMod;

            string path = win01.classII_File.FOCUSxImgPath;
            // If the focused file exists, its bitmap is shown. Otherwise a fallback picture is
            // used, and it depends on the mode.
            bool exists = win01.classII_File.FileExists(path);
            System.Windows.Controls.Image image = null;
            if (exists)
            {
                image = DrawingBitmap2Image(win01.classII_File.FOCUSxBitmap);
            }
            else
            {
                if (mod == 0)//硬體模式
                {
                    // The packaged fallback gets an empty path. In mode 0 the image is therefore
                    // never null.
                    path = "";
                    image = GetAppImage("pack://application:,,,/Img/Lcd/HImg.png");
                }
                else
                {
                    // For the custom fallback, GetCoPathToImage may return null, and the mode 1
                    // branch below handles that case.
                    path = win01.classII_File.APP_PATHxSYS + "CImg.co";
                    image = win01.classII_File.GetCoPathToImage(path);
                }
            }

            if (mod == 0)
            {
                win01.Image_PageLCD_Hardware.Source = image.Source;
                win01.Image_PageLCD_Hardware.Tag = path;
            }
            if (mod == 1)
            {
                // A null image clears the custom preview and its tag, rather than leaving the
                // previous picture in place.
                if (image == null)
                {
                    win01.Image_PageLCD_Custom.Source = null;
                    win01.Image_PageLCD_Custom.Tag = "";
                }
                else
                {
                    win01.Image_PageLCD_Custom.Source = image.Source;
                    win01.Image_PageLCD_Custom.Tag = path;
                }
            }
        }

    }
}
