/*
 * Drives the LCD page of the home window. It shows, hides and re-stacks its editing panels, fills
 * the hardware pickers for static images and GIFs, and turns text-colour input into the shared
 * colour state. Every method reads and writes controls and fields of the Window01Home that the
 * constructor takes from Application.Current.Properties, so that window must be stored under
 * "WindowHome" before this class is built. ModeMenu is where the page switches modes; in custom
 * mode it has Class_File load the stored files and then rebuilds both pickers, built-in entry
 * first. SETxTextColor checks one kind of input (one channel, a hex string or a preset), then
 * pushes the resulting colour to the swatch, the four text boxes and the three preview lines.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Drawing;
using System.IO.Ports;
using System.IO;
using System.Management;
using System.Windows;
using System.Windows.Media.Imaging;
using TortaVik.Class;
using TortaVik.USB;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.XPath;
using Color = System.Drawing.Color;
using Size = System.Drawing.Size;
using Point = System.Windows.Point;
using Image = System.Windows.Controls.Image;
using System.Windows.Media;
using Grid = System.Windows.Controls.Grid;

namespace TortaVik.Windows_01Home
{
    public class ClassPAGE_LCD
    {
        /// <summary>
        /// Home window whose named controls and state fields every method here reads and writes; it
        /// is set once, in the constructor.
        /// </summary>
        private Window01Home win01;
        /// <summary>
        /// Supplies APP_PATH, FileImageBitmap and the image lists that LOAD_FILE_IMAGE_ii fills,
        /// which the picker methods below consume.
        /// </summary>
        private Class_File class_File;
        ClassUSBPort classUSBport;

        public ClassPAGE_LCD()
        {
            // The cast yields null if nothing is stored under the key, and the first method that
            // touches win01 then throws.
            this.win01 = (Window01Home)Application.Current.Properties["WindowHome"];
            class_File = new Class_File();

            classUSBport = new ClassUSBPort();
        }

        /// <summary>
        /// The three text-line borders are switched as one group, so they are either all shown or
        /// all collapsed.
        /// </summary>
        public void LCDxVis_Txt(bool show)
        {
            var vis = show ? Visibility.Visible : Visibility.Collapsed;
            win01.BorderLCDxTxt1.Visibility = vis;
            win01.BorderLCDxTxt2.Visibility = vis;
            win01.BorderLCDxTxt3.Visibility = vis;
        }

        /// <summary>
        /// The image-edit area and its button are switched together.
        /// </summary>
        public void LCDxVis_EditImg(bool show)
        {
            var vis = show ? Visibility.Visible : Visibility.Collapsed;
            win01.LCDEditImg.Visibility = vis;
            win01.EditImgBtn.Visibility = vis;
        }

        /// <summary>
        /// The text-edit area and its button are switched together.
        /// </summary>
        public void LCDxVis_EditTxt(bool show)
        {
            var vis = show ? Visibility.Visible : Visibility.Collapsed;
            win01.LCDEditTxt.Visibility = vis;
            win01.EditTxtBtn.Visibility = vis;
        }

        public void LCDxVis_Size(bool show, int mode)
        {
            var vis = show ? Visibility.Visible : Visibility.Collapsed;
            // All four sub-grids are collapsed first, so at most one is visible after the switch;
            // a mode outside 0 to 3 leaves the outer Grid_LCDSize visible with none of them shown.
            win01.Grid_LCDSizeImg.Visibility = Visibility.Collapsed;
            win01.Grid_LCDSizeTxt1.Visibility = Visibility.Collapsed;
            win01.Grid_LCDSizeTxt2.Visibility = Visibility.Collapsed;
            win01.Grid_LCDSizeTxt3.Visibility = Visibility.Collapsed;

            // When hiding, only the outer grid is collapsed and mode is ignored.
            if (!show)
            {
                win01.Grid_LCDSize.Visibility = vis;
            }
            else
            {
                win01.Grid_LCDSize.Visibility = vis;
                switch (mode)
                {
                    case 0:
                        win01.Grid_LCDSizeImg.Visibility = vis;
                        break;
                    case 1:
                        win01.Grid_LCDSizeTxt1.Visibility = vis;
                        break;
                    case 2:
                        win01.Grid_LCDSizeTxt2.Visibility = vis;
                        break;
                    case 3:
                        win01.Grid_LCDSizeTxt3.Visibility = vis;
                        break;
                }
            }
        }

        /// <summary>
        /// With raise true, the current z-indices of the edit grid and the round grid are kept in
        /// GridzOrder and GridzOrderxRound, then set to 9 and 10 so the round grid sits above the
        /// edit grid. With raise false, both are set to 0.
        /// </summary>
        public void LCDxVis_Zin(bool raise)
        {
            if (raise)
            {
                // The index is read before SetValue, so the stored value is the one the grid had
                // before it was raised.
                win01.GridzOrder = Panel.GetZIndex(win01.GridLCDxEdit);
                win01.GridLCDxEdit.SetValue(Panel.ZIndexProperty, 9);
                win01.GridzOrderxRound = Panel.GetZIndex(win01.Grid_LCDxRound);
                win01.Grid_LCDxRound.SetValue(Panel.ZIndexProperty, 10);
            }
            else
            {
                win01.GridLCDxEdit.SetValue(Panel.ZIndexProperty, 0);
                win01.Grid_LCDxRound.SetValue(Panel.ZIndexProperty, 0);
            }
        }

        /// <summary>
        /// Rebuilds the static-image picker from scratch: it clears the grid and adds only the
        /// built-in GMD2.co entry, with no delete handler. If FileImageBitmap returns null, the
        /// picker stays empty.
        /// </summary>
        public void LEDxHardwareInitImg()
        {
            win01.UniformGrid_LEDxHardwareImg.Children.Clear();

            //增加最富內建圖片<<<
            string filePath = class_File.APP_PATH + "Data\\SYS\\GMD2.co";
            Image image = class_File.FileImageBitmap(filePath);
            if (image != null)
            {
                ADDxHardwareImg(image, false);
            }
        }

        /// <summary>
        /// Same as LEDxHardwareInitImg, but for the GIF picker, using GMD3.co.
        /// </summary>
        public void LEDxHardwareInitGif()
        {
            win01.UniformGrid_LEDxHardwareGif.Children.Clear();

            //增加最富內建圖片<<<
            string filePath = class_File.APP_PATH + "Data\\SYS\\GMD3.co";
            Image image = class_File.FileImageBitmap(filePath);
            if (image != null)
            {
                ADDxHardwareGif(image, false);
            }
        }

        /// <summary>
        /// Appends one picker entry per uploaded bitmap, after whatever the Init call left in the
        /// grid. Tag carries the entry name so that ADDxHardwareImg can compare it with
        /// ListImagePath[1].
        /// </summary>
        public void LEDxHardwareImg(List<Class_File.ImageBitmap> imageBitmaps)
        {
            foreach (Class_File.ImageBitmap imageBitmap in imageBitmaps)
            {
                Bitmap bitmap = imageBitmap.bitmap;
                string nameString = imageBitmap.name;

                Image image = new Image();
                image.Tag = nameString;

                using (MemoryStream memory = new MemoryStream())
                {
                    // WPF's Image needs a BitmapSource, so the System.Drawing bitmap is
                    // round-tripped through PNG in memory. BitmapCacheOption.OnLoad decodes the
                    // pixels immediately, so the frame stays valid after the using block disposes
                    // the stream.
                    bitmap.Save(memory, ImageFormat.Png);
                    memory.Seek(0, System.IO.SeekOrigin.Begin);
                    BitmapDecoder decoder = BitmapDecoder.Create(memory, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                    image.Source = decoder.Frames[0];

                    ADDxHardwareImg(image, true);
                }
            }
        }

        /// <summary>
        /// Same conversion as LEDxHardwareImg, but the entries go to the GIF picker with delete
        /// buttons. Saving as PNG keeps a single frame, so each entry shows a still thumbnail.
        /// </summary>
        public void LEDxHardwareGif(List<Class_File.ImageBitmap> imageBitmaps)
        {
            foreach (Class_File.ImageBitmap imageBitmap in imageBitmaps)
            {
                Bitmap bitmap = imageBitmap.bitmap;
                string nameString = imageBitmap.name;

                Image image = new Image();
                image.Tag = nameString;

                using (MemoryStream memory = new MemoryStream())
                {
                    bitmap.Save(memory, ImageFormat.Png);
                    memory.Seek(0, System.IO.SeekOrigin.Begin);
                    // Only frame 0 exists after the PNG round trip.
                    BitmapDecoder decoder = BitmapDecoder.Create(memory, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                    image.Source = decoder.Frames[0];

                    ADDxHardwareGif(image, true);
                }
            }
        }

        /// <summary>
        /// Wraps an image in a picker radio button and appends it to the static-image grid. The
        /// button's content is a Grid that lays a second radio button over the image in the same
        /// cell. With DeBtn true, that overlay gets the delete style and win01's delete handler;
        /// with DeBtn false, it gets the null style and no click handler, which is how the built-in
        /// entry is added.
        /// </summary>
        private void ADDxHardwareImg(Image image, bool DeBtn)
        {
            //取得當前路徑
            string path1 = win01.ListImagePath[1];
            bool bChecked = image.Tag.ToString().Equals(path1);

            Console.WriteLine("ADDxHardwareImg {0}", path1);
            Console.WriteLine("ADDxHardwareImg {0}", image.Tag.ToString());
            Console.WriteLine("ADDxHardwareImg {0}", bChecked);



            //建立按鈕
            RadioButton radioButton1 = new RadioButton();
            // Tag 0 tells the shared win01 handlers that this entry belongs to the static list;
            // ADDxHardwareGif uses 1.
            radioButton1.Tag = 0;
            radioButton1.Style = (Style)win01.FindResource("RadioButton-LCD-LISTImage");
            radioButton1.MouseEnter += new MouseEventHandler(win01.RadioButton_MouseEnter_LEDxHardware);
            radioButton1.MouseLeave += new MouseEventHandler(win01.RadioButton_MouseLeave_LEDxHardware);
            radioButton1.Click += new RoutedEventHandler(win01.RadioButton_Click_LEDxHardware_ToEdit);

            Grid grid = new Grid();

            //增加疊加圖內容
            image.Margin = new Thickness(1);

            //增加疊加按鈕內容
            RadioButton radioButton2 = new RadioButton();
            if (DeBtn)
            {
                radioButton2.Style = (Style)win01.FindResource("RadioButton-LCD-LISTImageDelete");
                radioButton2.Click += new RoutedEventHandler(win01.RadioButton_Click_LEDxHardware_Delete);
            }
            if (!DeBtn)
                radioButton2.Style = (Style)win01.FindResource("RadioButton-LCD-LISTImageDeleteNull");
            // The overlay starts collapsed whichever style it got.
            radioButton2.Visibility = Visibility.Collapsed;

            //增加內容元件
            grid.Children.Add(image);
            grid.Children.Add(radioButton2);
            radioButton1.Content = grid;
            win01.UniformGrid_LEDxHardwareImg.Children.Add(radioButton1);
        }

        /// <summary>
        /// Same construction as ADDxHardwareImg, but for the GIF grid, with Tag 1 on the outer
        /// button and no console trace.
        /// </summary>
        private void ADDxHardwareGif(Image image, bool DeBtn)
        {
            //取得當前路徑
            string path1 = win01.ListImagePath[1];
            bool bChecked = image.Tag.ToString().Equals(path1);

            //建立按鈕
            RadioButton radioButton1 = new RadioButton();
            radioButton1.Tag = 1;
            radioButton1.Style = (Style)win01.FindResource("RadioButton-LCD-LISTImage");
            radioButton1.MouseEnter += new MouseEventHandler(win01.RadioButton_MouseEnter_LEDxHardware);
            radioButton1.MouseLeave += new MouseEventHandler(win01.RadioButton_MouseLeave_LEDxHardware);
            radioButton1.Click += new RoutedEventHandler(win01.RadioButton_Click_LEDxHardware_ToEdit);

            Grid grid = new Grid();

            //增加疊加圖內容
            image.Margin = new Thickness(1);

            //增加疊加按鈕內容
            RadioButton radioButton2 = new RadioButton();
            if (DeBtn)
            {
                radioButton2.Style = (Style)win01.FindResource("RadioButton-LCD-LISTImageDelete");
                radioButton2.Click += new RoutedEventHandler(win01.RadioButton_Click_LEDxHardware_Delete);
            }
            if (!DeBtn)
                radioButton2.Style = (Style)win01.FindResource("RadioButton-LCD-LISTImageDeleteNull");
            radioButton2.Visibility = Visibility.Collapsed;

            //增加內容元件
            grid.Children.Add(image);
            grid.Children.Add(radioButton2);
            radioButton1.Content = grid;
            win01.UniformGrid_LEDxHardwareGif.Children.Add(radioButton1);
        }






        /// <summary>
        /// Stores mode in win01.LCD_mode, collapses the shared menu panels, the edit buttons and
        /// the size grid, then shows the set for mode 0 (custom images) or mode 1 (system). Any
        /// other mode leaves them all collapsed and the LCDxEdit preview unchanged.
        /// </summary>
        public void ModeMenu(int mode) 
        {
            win01.LCD_mode = mode;

            //菜單列表
            win01.StackPanel_CustomImages.Visibility = Visibility.Collapsed;
            win01.StackPanel_System.Visibility = Visibility.Collapsed;
            win01.EditImgBtn.Visibility = Visibility.Collapsed;
            win01.EditTxtBtn.Visibility = Visibility.Collapsed;
            win01.Grid_LCDSize.Visibility = Visibility.Collapsed;

            switch (mode)
            {
                //自訂義
                case 0:
                    win01.StackPanel_CustomImages.Visibility = Visibility.Visible;
                    win01.LCDEditTxt.Visibility = Visibility.Collapsed;

                    LCDxVis_Txt(false);

                    // Each Init call clears its grid and adds the built-in entry before the
                    // uploaded ones are appended, so built-in entries always come first, also
                    // when no upload exists yet.
                    class_File.LOAD_FILE_IMAGE_ii();
                    {
                        LEDxHardwareInitImg();
                        LEDxHardwareInitGif();
                        LEDxHardwareImg(class_File.imageBitmaps_img);
                        LEDxHardwareGif(class_File.imageBitmaps_gif);
                    }

                    //選擇顯示圖還是GIF 小圖備用
                    if (!win01.ListImageExtension[1].Equals(".gif"))
                    {
                        //選擇IIM
                        win01.SETxVIEW_LCDHardwareLibrary(0);
                    }
                    else
                    {
                        //選擇GIF
                        win01.SETxVIEW_LCDHardwareLibrary(1);
                    }
                    // The preview shows ImageCustom0 whichever library was chosen above. Equals is
                    // case-sensitive here, so only the exact extension ".gif" selects library 1;
                    // for example, ".GIF" selects 0.
                    win01.LCDxEdit.Source = win01.ImageCustom0.Source;

                    Console.WriteLine("ModeMenu {0}", win01.ListImageExtension[1]);

                    break;
                
                //系統
                case 1:
                    // System mode shows the text lines and the text-edit area, and previews
                    // ImageSystem, which Window02Img's Apply writes in mode 1.
                    win01.StackPanel_System.Visibility = Visibility.Visible;
                    win01.LCDEditTxt.Visibility = Visibility.Visible;

                    LCDxVis_Txt(true);

                    win01.LCDxEdit.Source = win01.ImageSystem.Source;
                    break;
            }
        }

        /// <summary>
        /// Shows exactly one of the two library panels, for 0 (static) or 1 (animated); any other
        /// value leaves both collapsed.
        /// </summary>
        public void LCDHardwareLibrary(int library) 
        {
            win01.LCD_HardwareLibraryImg.Visibility = Visibility.Collapsed;
            win01.LCD_HardwareLibraryGif.Visibility = Visibility.Collapsed;

            switch (library)
            {
                //靜態
                case 0:
                    win01.LCD_HardwareLibraryImg.Visibility = Visibility.Visible;
                    break;
                //動態
                case 1:
                    win01.LCD_HardwareLibraryGif.Visibility = Visibility.Visible;
                    break;
            }
        }












        /// <summary>
        /// Mod selects the kind of input. 10, 11 and 12 replace red, green or blue with Data read
        /// as a decimal 0 to 255, keeping the other two channels from win01. 20 reads Data as a hex
        /// string with no '#'. 30 to 38 pick fixed presets and ignore Data. Bad input resets only
        /// the edited text box to the stored value and returns false; good input becomes win01's
        /// text colour and is pushed to every view of it.
        /// </summary>
        public bool SETxTextColor(int Mod, string Data)
        {
            bool ColorOk = true;
            Color color = new Color();

            // Empty input becomes "null", which fails Convert.ToInt32 in cases 10 to 12 and the
            // length check in case 20, so an empty box is rejected and reset.
            if (Data.Length == 0 | Data.Equals(""))
            {
                Data = "null";
            }

            switch (Mod)
            {
                //10
                case 10:
                    try
                    {
                        // Values outside 0 to 255 pass the conversion but make Color.FromArgb
                        // throw, so they reach the same catch as non-numeric text; for example,
                        // "300" resets the box to ColorR. The three-argument FromArgb gives alpha
                        // 255.
                        int value = Convert.ToInt32(Data);
                        color = Color.FromArgb(value, win01.ColorG, win01.ColorB);
                        Console.WriteLine("SETxTextColor 10 color {0} ", color);
                    }
                    catch (Exception e)
                    {
                        ColorOk = false;
                        Console.WriteLine("SETxTextColor 10 e {0} ", e);
                        win01.TextBoxLCD255x10.Text = win01.ColorR.ToString();
                    }
                    break;

                //11
                case 11:
                    try
                    {
                        // Same parsing and range rule as case 10, applied to green.
                        int value = Convert.ToInt32(Data);
                        color = Color.FromArgb(win01.ColorR, value, win01.ColorB);
                        Console.WriteLine("SETxTextColor 10 color {0} ", color);
                    }
                    catch (Exception e)
                    {
                        ColorOk = false;
                        Console.WriteLine("SETxTextColor 10 e {0} ", e);
                        win01.TextBoxLCD255x11.Text = win01.ColorG.ToString();
                    }
                    break;

                //12
                case 12:
                    try
                    {
                        // Same parsing and range rule as case 10, applied to blue.
                        int value = Convert.ToInt32(Data);
                        color = Color.FromArgb(win01.ColorR, win01.ColorG, value);
                        Console.WriteLine("SETxTextColor 10 color {0} ", color);
                    }
                    catch (Exception e)
                    {
                        ColorOk = false;
                        Console.WriteLine("SETxTextColor 10 e {0} ", e);
                        win01.TextBoxLCD255x12.Text = win01.ColorB.ToString();
                    }
                    break;

                //20
                case 20:
                    try
                    {
                        // Fewer than six characters are rejected before parsing, and this break
                        // leaves the switch straight from inside the try. Example: "FF8000"
                        // becomes "#FF8000", giving R 255, G 128 and B 0.
                        if (Data.Length < 6)
                        {
                            ColorOk = false;
                            win01.TextBoxLCDFFx20.Text = win01.ColorFF;
                            break;
                        }
                        color = ColorTranslator.FromHtml("#" + Data);
                        Console.WriteLine("SETxTextColor 20 color {0} ", color);
                    }
                    catch (Exception e)
                    {
                        ColorOk = false;
                        Console.WriteLine("SETxTextColor 20 e {0} ", e);
                        win01.TextBoxLCDFFx20.Text = win01.ColorFF;
                    }
                    break;

                //30
                case 30:
                    // Presets cannot fail, so ColorOk stays true for cases 30 to 38.
                    color = ColorTranslator.FromHtml("#FF0000");
                    break;
                //31
                case 31:
                    color = ColorTranslator.FromHtml("#FF7F00");
                    break;
                //32
                case 32:
                    color = ColorTranslator.FromHtml("#FFFF00");
                    break;
                //33
                case 33:
                    color = ColorTranslator.FromHtml("#00FF00");
                    break;
                //34
                case 34:
                    color = ColorTranslator.FromHtml("#007FFF");
                    break;
                //35
                case 35:
                    color = ColorTranslator.FromHtml("#0000FF");
                    break;
                //36
                case 36:
                    color = ColorTranslator.FromHtml("#FF00FF");
                    break;
                //37
                case 37:
                    color = ColorTranslator.FromHtml("#FFFFFF");
                    break;
                //38
                case 38:
                    color = ColorTranslator.FromHtml("#000000");
                    break;
            }

            // ColorFF, ColorR, ColorG, ColorB and all four boxes are rewritten from the one stored
            // colour, so channel edits, hex edits and presets leave them in step; the hex form is
            // kept without its '#'.
            if (ColorOk)
            {
                win01.LCDcolorText = color;
                win01.ColorFF = ColorTranslator.ToHtml(win01.LCDcolorText).Replace("#", "");
                win01.ColorR = win01.LCDcolorText.R;
                win01.ColorG = win01.LCDcolorText.G;
                win01.ColorB = win01.LCDcolorText.B;

                //換色桶
                var brush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(win01.LCDcolorText.R, win01.LCDcolorText.G, win01.LCDcolorText.B));
                // The swatch and the three preview lines share one brush built from R, G and B
                // only, so it is fully opaque.
                win01.Rectangle_LCDcolor.Fill = brush;

                //換值TBX
                win01.TextBoxLCD255x10.Text = win01.ColorR.ToString();
                win01.TextBoxLCD255x11.Text = win01.ColorG.ToString();
                win01.TextBoxLCD255x12.Text = win01.ColorB.ToString();
                win01.TextBoxLCDFFx20.Text = win01.ColorFF;

                //預設顏色選單
                if (win01.radioButton_LCDTextColorNow != null)
                    win01.radioButton_LCDTextColorNow.IsChecked = false;

                //改即時顯示文字顏色
                win01.LCDxTxt1.Foreground = brush;
                win01.LCDxTxt2.Foreground = brush;
                win01.LCDxTxt3.Foreground = brush;

                Console.WriteLine("SETxTextColor END ColorFF {0} R {1} G{2} B{3}", win01.ColorFF, win01.ColorR, win01.ColorG, win01.ColorB);
            }

            // True means the colour was applied everywhere; false means only the failing box was
            // reset.
            return ColorOk;
        }
    }
}
