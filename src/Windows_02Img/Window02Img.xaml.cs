/*
 * Runs a library window for choosing an LCD image. On load it takes the home window from
 * Application.Current.Properties, lists a clear entry followed by the stored static images and
 * GIFs, and sets its title from the home window's LCD_mode. Clicking an entry records its name and
 * image in NowImagePathString and imageSource; Apply, or a successful upload in modes 0 and 1,
 * passes them on and closes the window. The two CPU methods are separate diagnostics that only
 * print processor, memory and temperature readings to the console.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using TortaVik.Class;
using TortaVik.Windows_01Home;

namespace TortaVik.Windows_02Img
{
    /// <summary>
    /// Window02Img.xaml 的互動邏輯
    /// </summary>
    public partial class Window02Img : Window
    {
        private Window01Home win01;
        private Class_File class_File;

        /// <summary>
        /// Image and name of the current pick. NowImagePathString stays empty until an entry is
        /// clicked or a file is uploaded, and Apply does nothing while it is empty.
        /// </summary>
        ImageSource imageSource = null;
        /// <summary>
        /// Copy of win01.LCD_mode taken when the window loads.
        /// </summary>
        int LCD_mode = 0;
        string NowImagePathString="";

        public Window02Img()
        {
            InitializeComponent();
        }

        /// <summary>
        /// win01 and class_File must be set before Load_FileImage, which uses both.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //load win01
            this.win01 = (Window01Home)Application.Current.Properties["WindowHome"];
            class_File = new Class_File();

            Load_FileImage();


            Load_LCDUI();
        }

        /// <summary>
        /// A mode other than 0 or 1 leaves the title and the LibApply button as they were.
        /// </summary>
        private void Load_LCDUI()
        {
            LCD_mode = win01.LCD_mode;

            if (LCD_mode == 0)
            {
                LibraryTitle.Text = "Hardware";
                LibApply.Visibility = Visibility.Visible;
            }

            if (LCD_mode == 1)
            {
                LibraryTitle.Text = "Custom";
                LibApply.Visibility = Visibility.Visible;
            }   
        }

        private void Button_Click_WindowClose(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// A cancelled or failed dialog returns with nothing changed. After an upload, modes 0 and
        /// 1 apply at once and close, so the list is rebuilt only in other modes.
        /// </summary>
        private void RadioButton_ClickUpload(object sender, RoutedEventArgs e)
        {
            if (!class_File.LCD_DialogOpenFile())
                return;

            // The stored .co and its first page, as a pick from the list would give them.
            NowImagePathString = class_File.LCDxCO_FileName;
            imageSource = class_File.FileImageBitmap(NowImagePathString).Source;

            if (LCD_mode == 0 | LCD_mode == 1)
            {
                RadioButton_ClickApply_2();
            }
            else
            {
                Load_FileImage();
            }

        }

        private void RadioButton_ClickApply(object sender, RoutedEventArgs e)
        {
            RadioButton_ClickApply_2();
        }

        /// <summary>
        /// Mode 1 writes the pick into the home window's system image and the LCD preview before
        /// the window closes.
        /// </summary>
        private void RadioButton_ClickApply_2()
        {
            // Returning here also keeps the window open.
            if (NowImagePathString.Equals(""))
                return;

            if (LCD_mode == 0)
            {

            }

            if (LCD_mode == 1)
            {
                ApplyImage(win01.ImageSystem);
            }


            this.Close();
        }

        /// <summary>
        /// The name is stored in Tag alongside the source, so the target image carries the name of
        /// the file it shows.
        /// </summary>
        private void ApplyImage(Image image)
        {
            image.Source = imageSource;
            image.Tag = NowImagePathString;
            win01.LCDxEdit.Source = imageSource;
        }




        /// <summary>
        /// If LOAD_FILE_IMAGE_ii reports failure, the list is left empty, without even the clear
        /// entry. Otherwise the order is the clear entry, then static images, then GIFs.
        /// </summary>
        public void Load_FileImage()
        {
            UniformGrid_Library.Children.Clear();

            if (!class_File.LOAD_FILE_IMAGE_ii())
            {
                return;
            }

            LoadFileImage_null();
            LoadFileImage_ii2(class_File.imageBitmaps_img);
            LoadFileImage_ii2(class_File.imageBitmaps_gif);
        }

        /// <summary>
        /// Its Image has Tag "clear" and no source, so picking it sets NowImagePathString to
        /// "clear" and imageSource to null; Apply in mode 1 then blanks the system image.
        /// </summary>
        private void LoadFileImage_null()
        {
            //建立Tag用於畫顯示那個圖片用到RADION BTTON
            RadioButton radioButton1 = new RadioButton();
            //設定樣式
            radioButton1.Style = (Style)win01.FindResource("RadioButton-LCD-LISTImageClear");
            radioButton1.Click += new RoutedEventHandler(RadioButton_Click_IMG);
            radioButton1.Tag = "clear";

            //建立Image用於顯示圖片繪入EMA
            Image image = new Image();
            image.Margin = new Thickness(1);
            image.Tag = "clear";
            image.Source = null;

            radioButton1.Content = image;
            UniformGrid_Library.Children.Add(radioButton1);
        }

        /// <summary>
        /// An entry whose name equals NowImagePathString is pre-checked and becomes the current
        /// imageSource, so a rebuild keeps the current pick marked.
        /// </summary>
        public void LoadFileImage_ii2(List<Class_File.ImageBitmap> imageBitmaps)
        {
            foreach (Class_File.ImageBitmap imageBitmap in imageBitmaps)
            {
                System.Drawing.Bitmap bitmap = imageBitmap.bitmap;
                string nameString = imageBitmap.name;

                //建立Tag用於畫顯示那個圖片用到RADION BTTON
                RadioButton radioButton1 = new RadioButton();
                //設定樣式
                radioButton1.Style = (Style)win01.FindResource("RadioButton-LCD-LISTImage");
                radioButton1.Click += new RoutedEventHandler(RadioButton_Click_IMG);
                radioButton1.Tag = nameString;

                //建立Image用於顯示圖片繪入EMA
                Image image = new Image();
                image.Margin = new Thickness(1);
                image.Tag = nameString;

                //轉換
                using (MemoryStream memory = new MemoryStream())
                {
                    // PNG round trip with OnLoad caching, so the decoded frame outlives the
                    // disposed stream.
                    bitmap.Save(memory, System.Drawing.Imaging.ImageFormat.Png);
                    memory.Seek(0, System.IO.SeekOrigin.Begin);
                    BitmapDecoder decoder = BitmapDecoder.Create(memory, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                    image.Source = decoder.Frames[0];

                    //判定是否為當前使用中的圖片
                    if (nameString.Equals(NowImagePathString))
                    {
                        radioButton1.IsChecked = true;
                        imageSource = decoder.Frames[0];
                    }
                }

                radioButton1.Content = image;
                UniformGrid_Library.Children.Add(radioButton1);
            }
        }

        /// <summary>
        /// The content type is compared by its full name; every entry built in this window holds an
        /// Image, including the clear one.
        /// </summary>
        private void RadioButton_Click_IMG(object sender, RoutedEventArgs e)
        {
            var btn = (RadioButton)sender;
            var btnData = btn.Content;
            String type = btnData.GetType().ToString();

            if (type == "System.Windows.Controls.Image")
            {
                var imgdata = (Image)btnData;
                NowImagePathString = imgdata.Tag.ToString();
                imageSource = imgdata.Source;
            }
        }

        /// <summary>
        /// Each counter is read twice because rate counters such as % Processor Time return 0 on
        /// their first NextValue. The thermal value is in kelvin, so 273.15 is subtracted.
        /// </summary>
        public void CPU2()
        {
            PerformanceCounter processorCounter = new PerformanceCounter("Processor", "% Processor Time", "_Total");
            PerformanceCounter memoryCounter = new PerformanceCounter("Memory", "% Committed Bytes in Use");
            // The final argument opens this counter read-only.
            PerformanceCounter thermalCounter = new PerformanceCounter("Thermal Zone Information", "Temperature", @"\_TZ.TZ00", true);

            Console.WriteLine("CPU: {0:n1}%", processorCounter.NextValue());
            Console.WriteLine("Temperature: {0:n1} °C", thermalCounter.NextValue() - 273.15);
            Console.WriteLine("Memory: {0:n0}%", memoryCounter.NextValue());
            Console.WriteLine("CPU: {0:n1}%", processorCounter.NextValue());
            Console.WriteLine("Temperature: {0:n1} °C", thermalCounter.NextValue() - 273.15);
            Console.WriteLine("Memory: {0:n0}%", memoryCounter.NextValue());
            processorCounter.Dispose();
            memoryCounter.Dispose();
            thermalCounter.Dispose();
        }

        /// <summary>
        /// Prints WMI hardware readings to the console, then blocks on Console.ReadLine until a
        /// line is entered.
        /// </summary>
        public void CPU()
        {
            //檢查溫度
            ManagementObjectSearcher thermalSearcher = new ManagementObjectSearcher(@"root\WMI", "Select * From MSAcpi_ThermalZoneTemperature");
            foreach (ManagementObject thermalZone in thermalSearcher.Get())
            {
                Double Temp = Convert.ToDouble(thermalZone.GetPropertyValue("CurrentTemperature").ToString());
                // CurrentTemperature is in tenths of a kelvin: 3000 becomes 300.0 − 273.15 = 26.85
                // °C.
                Temp = Temp / 10 - 273.15;
                Console.WriteLine("CPU temperature: " + Temp.ToString() + " °C");
            }

            //CPU 訊息1
            var physicalSearcher = new ManagementObjectSearcher("Select * from Win32_ComputerSystem");
            foreach (ManagementBaseObject computerSystem in physicalSearcher.Get())
            {
                Console.WriteLine("Number Of Physical Processors: {0} ", computerSystem["NumberOfProcessors"]);
            }

            //檢查實體核心
            int coreCount = 0;
            foreach (var item in new System.Management.ManagementObjectSearcher(@"Select * from Win32_Processor").Get())
            {
                // Cores are summed over every Win32_Processor instance, so two sockets with 8
                // cores each print 16.
                coreCount += int.Parse(item["NumberOfCores"].ToString());
            }
            Console.WriteLine("Number Of Cores: {0}", coreCount);

            //檢查邏輯核心
            Console.WriteLine("Number Of Logical Processors: {0}", Environment.ProcessorCount);

            //CPU 訊息2
            var logicalSearcher = new ManagementObjectSearcher("Select * from Win32_ComputerSystem");
            foreach (ManagementBaseObject computerSystem in logicalSearcher.Get())
            {
                Console.WriteLine("Number Of Logical Processors: {0}", computerSystem["NumberOfLogicalProcessors"]);
            }

            Console.ReadLine();
        }
    }
}
