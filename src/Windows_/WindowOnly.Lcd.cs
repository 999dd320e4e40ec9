/*
 * Drives a 240×240 USB HID display from a WPF window. PageTT captures the canvas FileMax, which
 * holds a draggable image and several text borders, as a 240×240 bitmap. Each pixel is packed into
 * a two-byte RGB565 value, and the bytes are gathered in List_USB_Buffer into 1025-byte reports
 * that each open with a 0x00 byte and are written to classUSBport._UsbFileStream. Device commands
 * are nine-byte feature requests whose byte 8 is filled by classUSBport.SCE and sent through
 * GetFeature; before streaming, the code opens the feature handle with CreateF, sends its request,
 * then opens the write handle with CreateI. Playback and monitoring loops run on the window
 * dispatcher or on pool tasks and share P_PauseEvent and P_ShutDownEvent, which the stop buttons
 * set. List_USB_Buffer, LCD_Count and USB_BufferTotal are shared by every sender, so two streams
 * running together would interleave their bytes in the same reports.
 */
using TortaVik.Class;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Bitmap = System.Drawing.Bitmap;

namespace TortaVik.Windows_
{
    /// <summary>
    /// WindowOnly.xaml 的互動邏輯
    /// </summary>
    public partial class WindowOnly : Window
    {
        /// <summary>
        /// Shows the stored canvas named by FileName in FileImage and also feeds its pixels through
        /// AddPixelToPacket as RGB565 pairs. A null read result only logs.
        /// </summary>
        private void File2()//讀上方工具列 左鍵
        {
            // Same path that Button_Click_Write saves to, so a canvas written there under the same
            // FileName reads back here.
            string fileap = class_File.APP_LCD + FileName + ".co";
            List<ColorArray> colorArrayList = class_File.FileRead<List<ColorArray>>(fileap);
            // The packet starts with zero counts and an empty byte list. It is passed by ref, so
            // every AddPixelToPacket call below works on this same variable.
            PixelPacket packet = new PixelPacket { PrCount = 0, PPPrCount = 0, PrListByte = new List<byte> { } };

            if (colorArrayList != null)
            {
                // Element 0 must exist: an empty list throws here before any device work.
                Console.WriteLine("BKCount {0} {1} {2} {3}", colorArrayList[0].A.Count, colorArrayList[0].R.Count, colorArrayList[0].G.Count, colorArrayList[0].B.Count);

                ColorArray c_ = colorArrayList[0];

                // Each of A, R, G and B must hold Width × Height entries; a shorter list throws in
                // the indexing below.
                int w_ = c_.Width;
                int h_ = c_.Height;

                List<byte> A_ = c_.A;
                List<byte> R_ = c_.R;
                List<byte> G_ = c_.G;
                List<byte> B_ = c_.B;

                Bitmap img = new Bitmap(w_, h_, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

                int xy565B = 0;
                int xy565R = 0;
                int xy565G = 0;

                // Same opening as USB_LCDrgb565_init (feature handle, the 81 01 request, then the
                // write handle), but OpenLCD and LCDppBool are left as they are. An empty
                // proPortPaths throws at index 0.
                classUSBport.CreateF(classUSBport.proPortPaths[0].Path);
                byte[] Ef_getA = new byte[] { 0x00, 0x81, 0x01, 0, 0, 0x00, 0, 0, 0x7D };
                byte[] Getbs = classUSBport.GetFeature(Ef_getA);

                classUSBport.CreateI(classUSBport.proPortPaths[0].Path);

                // Index x * h_ + y is column-major, the layout Button_Click_Write produces: in a
                // 240-high image, pixel (2, 5) is entry 485.
                for (int x = 0; x < w_; x++)
                {
                    int y_x = x * h_;
                    for (int y = 0; y < h_; y++)
                    {
                        int xy = y_x + y;

                        byte R = R_[xy];
                        byte G = G_[xy];
                        byte B = B_[xy];

                        img.SetPixel(x, y, System.Drawing.Color.FromArgb(A_[xy], R, G, B));
                    }
                }
                int X = 0;
                // This walks the lists in stored order, so the pixels reach AddPixelToPacket column
                // by column.
                foreach (var r in R_)
                {
                    byte ColorG = G_[X];
                    byte ColorB = B_[X];
                    X++;
                    // RGB565 as in Bitmap2LCD: the top five bits of r fill the high byte's upper
                    // bits, bits 7..2 of ColorG fill the six-bit middle field, and the top five
                    // bits of ColorB fill the low byte's lower bits. The largest sums are 0xF8 + 7
                    // and 0xE0 + 0x1F, both within a byte.
                    xy565B = (r << 8 & 0xF800) / 256;
                    int R1 = (ColorG << 3 & 0x700) / 256;
                    int R2 = ColorG << 3 & 0xE0;
                    xy565G = (ColorB >> 3) & 0x1F;

                    byte xyAND1 = Convert.ToByte(xy565B + R1);
                    byte xyAND2 = Convert.ToByte(R2 + xy565G);
                    AddPixelToPacket(xyAND1, xyAND2, ref packet);
                }

                Console.WriteLine("File2 W {0} H {1} ", w_, h_);
                Console.WriteLine("File2 xy565B {0} xy565R {1} xy565G {2}", xy565B, xy565R, xy565G);

                // The PNG round trip turns the System.Drawing bitmap into a WPF frame; OnLoad
                // decodes it fully before the stream is disposed at the end of the using block.
                System.Windows.Controls.Image outimg = null;
                using (MemoryStream ms = new MemoryStream())
                {
                    img.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                    ms.Seek(0, SeekOrigin.Begin);
                    var decoder = BitmapDecoder.Create(
                    ms,
                    BitmapCreateOptions.PreservePixelFormat,
                    BitmapCacheOption.OnLoad);
                    outimg = new System.Windows.Controls.Image { Source = decoder.Frames[0] };
                    FileImage.Source = outimg.Source;
                }
            }
            else
            {
                Console.WriteLine("BKCount null");
            }
        }
        /// <summary>
        /// Lets the user pick an image, fits it inside 240×240 while keeping its aspect ratio, and
        /// sends it to the display through Bitmap2LCD. Images already within 240 on both sides keep
        /// their size.
        /// </summary>
        private void GetImagePath()
        {

            if (class_File.LCD_DialogOpenFile())
            {
                string imgPath = class_File.openFileDlg.FileName;
                string ex = System.IO.Path.GetExtension(imgPath);
                Console.WriteLine("imgpath {0} ", imgPath);

                var image = System.Drawing.Image.FromFile(imgPath);
                double dImgW = Convert.ToDouble(image.Width);//建構子前置型式轉換
                double dImgH = Convert.ToDouble(image.Height);
                var bmp = new Bitmap(image, Convert.ToInt32(dImgW), Convert.ToInt32(dImgH));
                int MxSize = 240;
                // The scale is the longer side divided by 240, so the longer side becomes 240:
                // 800×600 gives scale 3.33 and 240×180, 300×100 gives 240×80, and 480×480 gives
                // 240×240.
                if (dImgW > MxSize | dImgH > MxSize)//轉換尺寸
                {
                    double scale = 0;
                    if (dImgW > dImgH)
                    {
                        scale = (dImgW / MxSize);
                    }
                    if (dImgW < dImgH)
                    {
                        scale = (dImgH / MxSize);
                    }
                    if (dImgW == dImgH)
                    {
                        scale = (dImgW / MxSize);
                    }

                    bmp = new Bitmap(image, Convert.ToInt32(dImgW / scale), Convert.ToInt32(dImgH / scale));
                }
                // The source image is disposed only after bmp has been drawn from it, since bmp
                // holds its own pixels.
                image.Dispose();
                Console.WriteLine("Bitmap2LCD DimgW {0} DimgH {1}", bmp.Width, bmp.Height);
                Bitmap2LCD(bmp);
            }
        }
        /// <summary>
        /// Streams a bitmap of any size to the display row by row as RGB565, low byte first, then
        /// pads the last report with zeros. With LCDppBool set, it first opens the device through
        /// USB_LCDrgb565_init and clears the flag. Otherwise it only resets the counters that
        /// USB_LCDrgb565_PrintData uses, so each image starts counting reports from zero.
        /// </summary>
        private void Bitmap2LCD(Bitmap bitmap)
        {
            if (LCDppBool)
            {
                USB_LCDrgb565_init();
                LCDppBool = false;
            }
            else
            {
                LCD_Count = 0;
                USB_BufferTotal = 0;
            }


            int bmpW = bitmap.Width;
            int bmpH = bitmap.Height;

            byte outAND1 = 0;
            byte outAND2 = 0;
            int x0565R = 0;
            int x0565GH = 0;
            int x0565GL = 0;
            int x0565B = 0;

            for (int y = 0; y < bmpH; y++)
            {
                for (int x = 0; x < bmpW; x++)
                {
                    System.Drawing.Color pixelColor = bitmap.GetPixel(x, y);
                    // Worked example R 0x80, G 0x40, B 0x20: the red field is 0x80, the green high
                    // bits 2, the green low bits 0 and the blue 4. That gives outAND1 0x82 and
                    // outAND2 0x04, the RGB565 word 0x8204. The four fields never share a bit, so
                    // the XORs act as ORs; white gives 0xF8 ^ 7 = 0xFF and 0xE0 ^ 0x1F = 0xFF.
                    x0565R = (pixelColor.R << 8 & 0xF800) >> 8;
                    x0565GH = (pixelColor.G << 3 & 0x700) >> 8;
                    x0565GL = pixelColor.G << 3 & 0xE0;
                    x0565B = (pixelColor.B >> 3) & 0x1F;

                    outAND1 = Convert.ToByte(x0565R ^ x0565GH);
                    outAND2 = Convert.ToByte(x0565GL ^ x0565B);
                    USB_LCDrgb565_PrintData(outAND1, outAND2);
                }
            }
            // A 240×240 image's 57,600 pixels make 115,200 bytes. That is 112 full reports of
            // 1,024 pixel bytes, leaving the lead byte plus 512 bytes, so padCount is 512 and the
            // last USB_LCD_ADD_One call completes and writes the 113th report. An empty buffer is
            // left untouched.
            int bufferedCount = List_USB_Buffer.Count;
            int padCount = 1025 - List_USB_Buffer.Count;
            Console.WriteLine("NN {0}", padCount);
            if (bufferedCount > 0)
            {
                for (int nn = 0; nn < padCount; nn++)
                {
                    USB_LCD_ADD_One(0x00);
                }
            }
        }
        /// <summary>
        /// When LCDppBool is set, init_2 is skipped and Bitmap2LCD performs the full device opening
        /// instead.
        /// </summary>
        private void Bitmap2LCD_2(Bitmap bitmap)
        {
            // 已開啟時 以開啟的 Handle 重送 81 01, 再送圖
            if (!LCDppBool) USB_LCDrgb565_init_2();
            Bitmap2LCD(bitmap);
        }
        /// <summary>
        /// Resets the report counters, opens the feature handle on the first device path and sends
        /// the 81 01 request. It then opens the write handle that USB_LCDrgb565_PrintData and the
        /// padding helpers write to, and sets OpenLCD. An empty proPortPaths throws at index 0.
        /// </summary>
        private void USB_LCDrgb565_init()
        {
            LCD_Count = 0;
            USB_BufferTotal = 0;

            classUSBport.CreateF(classUSBport.proPortPaths[0].Path);
            byte[] Ef_getA = new byte[] { 0x00, 0x81, 0x01, 0, 0, 0x00, 0, 0, 0x7D };
            byte[] Getbs = classUSBport.GetFeature(Ef_getA);

            classUSBport.CreateI(classUSBport.proPortPaths[0].Path);

            OpenLCD = true;
        }
        /// <summary>
        /// Re-sends the 81 01 request on whichever feature handle is already open, without
        /// reopening either handle; the counters are reset as in USB_LCDrgb565_init.
        /// </summary>
        private void USB_LCDrgb565_init_2()
        {
            LCD_Count = 0;
            USB_BufferTotal = 0;

            byte[] Ef_getB = new byte[] { 0x00, 0x81, 0x01, 0, 0, 0x00, 0, 0, 0x7D };
            byte[] Getb = classUSBport.GetFeature(Ef_getB);
        }

        /// <summary>
        /// Appends one pixel to the current report, AND2 before AND1, and starts a new report with
        /// a 0x00 byte when the buffer is empty. A report is full at 1025 bytes: one lead byte plus
        /// 1,024 pixel bytes, or 512 pixels. The method has no await, so it runs to completion on
        /// the caller's thread, and the write it starts is not waited for.
        /// </summary>
        private async void USB_LCDrgb565_PrintData(byte AND1, byte AND2)
        {
            if (List_USB_Buffer.Count == 0)
            {
                List_USB_Buffer.Add(0x00);//202MSB
            }
            List_USB_Buffer.Add(AND2);
            List_USB_Buffer.Add(AND1);
            USB_BufferTotal += 2;

            if (List_USB_Buffer.Count == 1025)
            {
                LCD_Count++;
                Console.WriteLine("LCD_Count {0}", LCD_Count);
                // A 240×240 frame brings LCD_Count to 112, so every full report of one frame
                // passes this test; the callers here reset LCD_Count before each frame.
                if (LCD_Count < 113)
                {
                    Console.WriteLine("<113 {0}", LCD_Count);
                    // ToArray copies the bytes before the list is replaced, so the pending write
                    // never sees later pixels.
                    classUSBport._UsbFileStream.WriteAsync(List_USB_Buffer.ToArray(), 0, 1025);
                    List_USB_Buffer = new List<byte> { };
                }
            }
        }
        /// <summary>
        /// Pads a row shorter than 240 pixels with two 0x55 bytes per missing pixel through
        /// USB_LCD_ADD_OneBuffer: a 200-pixel row adds (240 − 200) × 2 = 80 bytes.
        /// </summary>
        private void USB_LCDrgb565_Width(int NowWidth)
        {
            Console.WriteLine("USB_LCDrgb565_Width NowWidth {0} List_USB_Buffer.Count {1} USB_BufferTotal {2}",
                NowWidth, List_USB_Buffer.Count, USB_BufferTotal);

            if (NowWidth < 240)
            {
                int wNN = (240 - NowWidth) * 2;
                for (int nn = 0; nn < wNN; nn++)
                {//填補編輯畫布 一行240個點 缺少點 填補
                    USB_LCD_ADD_OneBuffer();
                }
            }
        }
        /// <summary>
        /// Works like USB_LCD_ADD_One but with the 65-byte report size. It adds one 0x55 byte and
        /// counts it in USB_BufferTotal; at 65 bytes (the lead byte plus 64), it counts the report
        /// in LCD_Count and writes it. It shares List_USB_Buffer with the 1025-byte senders and
        /// flushes only when the count is exactly 65.
        /// </summary>
        private void USB_LCD_ADD_OneBuffer()
        {
            if (List_USB_Buffer.Count == 0)
            {
                List_USB_Buffer.Add(0x00);//202MSB
            }
            List_USB_Buffer.Add(0x55);
            USB_BufferTotal += 1;

            if (List_USB_Buffer.Count == 65)
            {
                LCD_Count++;
                classUSBport._UsbFileStream.WriteAsync(List_USB_Buffer.ToArray(), 0, 65);
                List_USB_Buffer = new List<byte> { };
            }
        }
        /// <summary>
        /// LightByte_Sw must hold at least 65 bytes; when LCD_Count is already 1800 or more,
        /// nothing is written.
        /// </summary>
        private void USB_LCDrgb565_Other()//補足該有的格式數量
        {
            int padCount = 64 - List_USB_Buffer.Count;

            Console.WriteLine("PPBRGcount {0} BRGcount {1} ", LCD_Count, padCount);

            // Tops the total up to 1800 writes of LightByte_Sw, 65 bytes each; at LCD_Count 1700
            // that is 100 writes. padCount is only logged.
            if (LCD_Count < 1800)
            {
                int bbOther = 1800 - LCD_Count;
                for (int otheri = 0; otheri < bbOther; otheri++)
                {

                    classUSBport._UsbFileStream.WriteAsync(LightByte_Sw, 0, 65);
                }
            }
        }
        /// <summary>
        /// Closes a frame by padding the current report with 0x00 up to 1025 bytes and writing it.
        /// When the buffer is empty, the 1025 zeros form a whole report, lead byte included. After
        /// a 240×240 frame and its two time bytes, the buffer holds 515 bytes and gets 510 zeros.
        /// </summary>
        private void USB_LCDrgbTimeEND()//補足0數量 等於Write次數 也可改
        {
            int padCount = 65 - List_USB_Buffer.Count;
            padCount = 1025 - List_USB_Buffer.Count;
            for (int nn = 0; nn < padCount; nn++)
            {
                List_USB_Buffer.Add(0x00);
            }

            if (List_USB_Buffer.Count == 1025)
            {
                classUSBport._UsbFileStream.WriteAsync(List_USB_Buffer.ToArray(), 0, 1025);
                List_USB_Buffer = new List<byte> { };
            }
        }
        /// <summary>
        /// Appends a frame duration as two bytes, low byte first, through USB_LCD_ADD_One: 1000 ms
        /// (0x03E8) adds 0xE8 then 0x03. Only the low 16 bits travel, so 70000 (0x11170) is sent as
        /// 0x70, 0x11.
        /// </summary>
        private void USB_LCDrgbTime(int millisecond)
        {
            int AND1 = (millisecond & 0xFF00) >> 8;
            int AND2 = millisecond & 0xFF;

            Console.WriteLine("USB_LCDrgbTime {0} {1}", Convert.ToByte(AND1), Convert.ToByte(AND2));

            USB_LCD_ADD_One(Convert.ToByte(AND2));
            USB_LCD_ADD_One(Convert.ToByte(AND1));
        }
        private void USB_LCD_ADD_One(byte b)
        {
            if (List_USB_Buffer.Count == 0)
            {
                List_USB_Buffer.Add(0x00);//202MSB
            }
            List_USB_Buffer.Add(b);

            if (List_USB_Buffer.Count == 1025)
            {
                classUSBport._UsbFileStream.WriteAsync(List_USB_Buffer.ToArray(), 0, 1025);
                List_USB_Buffer = new List<byte> { };
            }
        }

        /// <summary>
        /// Starts page playback. It clears the counters and the buffer, then creates fresh events
        /// (shutdown unsignalled, pause signalled) so the loop runs. Async_LCD_Page is handed to
        /// T_ThreadStart, which queues it on this window's dispatcher.
        /// </summary>
        private void Button_Click_ReadPage(object sender, RoutedEventArgs e)
        {
            FileGrid.Visibility = Visibility.Visible;
            LCD_Count = 0;
            USB_BufferTotal = 0;

            List_USB_Buffer = new List<byte> { };

            P_ShutDownEvent = new ManualResetEvent(false);
            P_PauseEvent = new ManualResetEvent(true);
            PTbool = true;
            OpenLCD = true;

            T_ThreadStart(new Action(Async_LCD_Page));
        }
        /// <summary>
        /// Sends 81 03 with 2 in byte 5, the byte where Async_LCD_Page puts the low byte of its
        /// image count. It then writes two solid frames through the write handle and closes both
        /// handles. Setting LCDppBool afterwards makes the next Bitmap2LCD reopen the device before
        /// streaming. The reply must hold at least six bytes for the log line.
        /// </summary>
        private void Button_Click_WritePage(object sender, RoutedEventArgs e)
        {
            classUSBport.CreateF(classUSBport.proPortPaths[0].Path);
            byte[] Ef_getC = new byte[] { 0x00, 0x81, 0x03, 0, 0, 0x02, 0, 0, 0 };
            Ef_getC[8] = classUSBport.SCE(Ef_getC);

            byte[] Getc = classUSBport.GetFeature(Ef_getC);
            Console.WriteLine("Button_Click_WritePage {0}", Getc[5]);

            classUSBport.CreateI(classUSBport.proPortPaths[0].Path);

            List<byte> Listbyte = new List<byte> { };
            // 宣告的兩幀: 各一整幀純色 (RGB565 紅, 藍), 寫完關閉
            ReportBuffer buffer = new ReportBuffer { Listbyte = Listbyte };
            WriteSolidFrame(0xF8, 0x00, ref buffer);
            WriteSolidFrame(0x00, 0x1F, ref buffer);
            classUSBport.CloseCreateI();
            classUSBport.CloseCreateF();
            LCDppBool = true;
        }
        /// <summary>
        /// Sends 81 00 with byte 6 set to 1 on a freshly opened feature handle and logs reply byte
        /// 5. Neither this nor Button_Click_StartPage1 opens the write handle.
        /// </summary>
        private void Button_Click_StartPage(object sender, RoutedEventArgs e)
        {
            classUSBport.CreateF(classUSBport.proPortPaths[0].Path);
            byte[] Ef_getC = new byte[] { 0x00, 0x81, 0x00, 0, 0, 0x00, 0x01, 0, 0 };
            Ef_getC[8] = classUSBport.SCE(Ef_getC);

            byte[] Getc = classUSBport.GetFeature(Ef_getC);
            Console.WriteLine("Button_Click_StartPage {0}", Getc[5]);
        }
        /// <summary>
        /// The same request as Button_Click_StartPage, with byte 6 left at 0.
        /// </summary>
        private void Button_Click_StartPage1(object sender, RoutedEventArgs e)
        {
            classUSBport.CreateF(classUSBport.proPortPaths[0].Path);
            byte[] Ef_getC = new byte[] { 0x00, 0x81, 0x00, 0, 0, 0x00, 0, 0, 0 };
            Ef_getC[8] = classUSBport.SCE(Ef_getC);

            byte[] Getc = classUSBport.GetFeature(Ef_getC);
            Console.WriteLine("Button_Click_StartPage2 {0}", Getc[5]);
        }
        /// <summary>
        /// Sends the 81 02 request and logs the whole reply as spaced hex, then bytes 5 to 8 one by
        /// one; a reply shorter than nine bytes throws on those indexes.
        /// </summary>
        private void Button_Click_Buffer(object sender, RoutedEventArgs e)
        {
            classUSBport.CreateF(classUSBport.proPortPaths[0].Path);
            byte[] Ef_getC = new byte[] { 0x00, 0x81, 0x02, 0, 0, 0x00, 0, 0, 0x00 };
            Ef_getC[8] = classUSBport.SCE(Ef_getC);

            byte[] Getc = classUSBport.GetFeature(Ef_getC);
            string strTT = BitConverter.ToString(Getc).Replace("-", " ");

            Console.WriteLine("Button_Click_Buffer {0}", strTT);
            Console.WriteLine("Button_Click_Buffer {0}", Getc[5]);
            Console.WriteLine("Button_Click_Buffer {0} {1} {2}", Getc[6], Getc[7], Getc[8]);
        }
        /// <summary>
        /// Maps pg to a start request: 0 and 1 send byte 6 = 1 through Button_Click_StartPage, 3
        /// and above send byte 6 = 0, and 2 sends nothing.
        /// </summary>
        private void Page(byte pg)
        {

            if (pg < 2) Button_Click_LCD_2a();
            if (pg > 2) Button_Click_LCD_2b();
        }

        /// <summary>
        /// Plays user-picked images on the display, one frame per image, each followed by its
        /// duration. It runs on the window's dispatcher thread (see T_ThreadStart), so its awaits
        /// resume there and the pause wait blocks that thread. It announces the count with 81 03
        /// and opens the write handle. For each image it shows the picture in FileImage, captures
        /// the canvas with PageTT, streams the pixels, appends the time bytes and flushes the
        /// report.
        /// </summary>
        private async void Async_LCD_Page()
        {
            // The result is cast with as, so anything other than a list of ImageBitmap also counts
            // as null and returns before any device work.
            List<Class_File.ImageBitmap> imageBitmaps = class_File.LCD_DialogOpenFile_Read() as List<Class_File.ImageBitmap>;
            if (imageBitmaps == null) return;

            int count = imageBitmaps.Count;
            // The count goes into bytes 4 and 5, high byte first: 300 images (0x012C) give 1 and
            // 44. Counts above 65,535 lose their upper bits.
            int Hc = (count & 0xFF00) >> 8;
            int Lc = count & 0xFF;
            int i = count;

            byte xyAND1 = 0;
            byte xyAND2 = 0;
            int xy565R = 0;
            int xy565GH = 0;
            int xy565GL = 0;
            int xy565B = 0;

            classUSBport.CreateF(classUSBport.proPortPaths[0].Path);
            byte[] Ef_getC = new byte[] { 0x00, 0x81, 0x03, 0, Convert.ToByte(Hc), Convert.ToByte(Lc), 0x00, 0, 0 };
            Ef_getC[8] = classUSBport.SCE(Ef_getC);
            Console.WriteLine(" Async_LCD_Page {0} {1}", count, BitConverter.ToString(Ef_getC).Replace("-", " "));

            byte[] Getb = classUSBport.GetFeature(Ef_getC);
            classUSBport.CreateI(classUSBport.proPortPaths[0].Path);

            System.Diagnostics.Stopwatch stopWatch;
            foreach (var imageBitmap in imageBitmaps)
            {
                // The stop handlers set P_PauseEvent before P_ShutDownEvent. This releases a loop
                // parked here, and the shutdown check that follows then ends it.
                P_PauseEvent.WaitOne(Timeout.Infinite);
                if (P_ShutDownEvent.WaitOne(0))
                {
                    i = 0;
                    PTbool = false;
                    Console.WriteLine("LCDloadImg Stop");
                    break;
                }
                // ADDLCDmsec carries the time left over from the previous image; a negative
                // starting value becomes 10 ms.
                if (ADDLCDmsec < 0) ADDLCDmsec = 10;
                await Task.Delay(ADDLCDmsec);

                stopWatch = System.Diagnostics.Stopwatch.StartNew();

                var bitmap = imageBitmap.bitmap;
                var millisecond = imageBitmap.millisecond;
                // Durations of 0 or less count as 1 ms for pacing; the raw value still goes into
                // the time bytes below.
                LCDmsec = millisecond > 0 ? millisecond : 1;

                BitmapFrame bitmapFrame = null;
                using (MemoryStream ms = new MemoryStream())
                {
                    bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                    ms.Seek(0, SeekOrigin.Begin);
                    var bitmapDecoder = BitmapDecoder.Create(
                    ms,
                    BitmapCreateOptions.PreservePixelFormat,
                    BitmapCacheOption.OnLoad);
                    bitmapFrame = bitmapDecoder.Frames[0];

                }
                Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new ThreadStart(delegate
                    {
                        FileImage.Source = bitmapFrame;

                    }
                    ));
                await Task.Delay(20);
                stopWatch.Stop();

                // The next iteration's delay is this image's time minus what displaying it took,
                // never below 1 ms. A 100 ms image whose display and 20 ms pause took 25 ms leaves
                // a 75 ms delay.
                ADDLCDmsec = LCDmsec - Convert.ToInt32(stopWatch.ElapsedMilliseconds);
                ADDLCDmsec = ADDLCDmsec > 0 ? ADDLCDmsec : 1;

                // The display receives the PageTT capture of FileMax, not imageBitmap.bitmap
                // itself.
                var bmpRes = PageTT();
                LCD_Count = 0;
                int bmpW = bmpRes.Width;
                int bmpH = bmpRes.Height;

                Console.WriteLine("Bws {0} Bhs {1}", bmpW, bmpH);
                for (int y = 0; y < bmpH; y += 1)
                {
                    for (int x = 0; x < bmpW; x += 1)
                    {
                        System.Drawing.Color pixelColor = bmpRes.GetPixel(x, y);
                        xy565R = (pixelColor.R << 8 & 0xF800) >> 8;
                        xy565GH = (pixelColor.G << 3 & 0x700) >> 8;
                        xy565GL = pixelColor.G << 3 & 0xE0;
                        xy565B = (pixelColor.B >> 3) & 0x1F;

                        xyAND1 = Convert.ToByte(xy565R ^ xy565GH);
                        xyAND2 = Convert.ToByte(xy565GL ^ xy565B);
                        USB_LCDrgb565_PrintData(xyAND1, xyAND2);
                    }
                }
                // Each frame ends with its two time bytes and a padded report. A 240×240 frame
                // therefore takes 113 reports: 112 from the pixels and one carrying the last 512
                // pixel bytes, the time and 510 zeros.
                USB_LCDrgbTime(millisecond);
                USB_LCDrgbTimeEND();
                bmpRes.Dispose();
            }
            // The buffer is empty after USB_LCDrgbTimeEND, so this closing duration of 1 forms its
            // own report: the lead byte, then 0x01, 0x00, then 1022 zeros.
            USB_LCDrgbTime(1);
            int bufferedCount = List_USB_Buffer.Count;
            int padCount = 1025 - List_USB_Buffer.Count;
            if (bufferedCount > 0)
            {
                for (int nc = 0; nc < padCount; nc++)
                {
                    USB_LCD_ADD_One(0x00);
                }
            }
            // Shown both after the last image and after a stop.
            MessageBox.Show("End");
        }
        private void LCDloadImgPage()
        {
            Task.Run(
               async () =>
               {
                   try
                   {
                   }
                   catch (Exception er)
                   {
                       Console.WriteLine(er);
                   }
               }
           );
        }

        /// <summary>
        /// Renders FileMax into a 240×240 Pbgra32 bitmap at 96 dpi, stretched through a
        /// VisualBrush, and shows it in Bkimg. It returns a new System.Drawing bitmap that the
        /// caller must dispose. Because it touches window elements, it must run on the UI thread;
        /// LCDImgtoLCD reaches it through Dispatcher.Invoke.
        /// </summary>
        private System.Drawing.Bitmap PageTT()
        {
            double dpi_ = 96d;
            int width = 240;
            int height = 240;

            RenderTargetBitmap rtBitmap =
              new RenderTargetBitmap(width, height, dpi_, dpi_, PixelFormats.Pbgra32);

            DrawingVisual dv = new DrawingVisual();
            using (DrawingContext ctx = dv.RenderOpen())
            {
                VisualBrush vb = new VisualBrush(FileMax);
                ctx.DrawRectangle(vb, null, new Rect(new Point(), new Size(240, 240)));
            }
            rtBitmap.Render(dv);
            Bkimg.Source = rtBitmap;

            System.Drawing.Bitmap outimg;

            // The BMP round trip turns the WPF bitmap into a System.Drawing bitmap for GetPixel.
            // The copy is made while the stream that the decoded bitmap reads from is open.
            using (MemoryStream ms = new MemoryStream())
            {
                BitmapEncoder encoder = new BmpBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(rtBitmap));
                encoder.Save(ms);

                using (System.Drawing.Bitmap Styimg = new System.Drawing.Bitmap(ms))
                    outimg = new System.Drawing.Bitmap(Styimg, width, height);
            }

            return outimg;
        }
        #region//開始code
        /// <summary>
        /// Starts the live canvas mode. It shows FileGrid, creates fresh events and starts the
        /// image rotation and CPU text loops. It then queues Async_LCD_View, which captures the
        /// canvas about 30 times a second and streams it while OpenLCD is set and a device is
        /// listed.
        /// </summary>
        private void LCDStart()
        {
            FileGrid.Visibility = Visibility.Visible;
            P_ShutDownEvent = new ManualResetEvent(false);
            P_PauseEvent = new ManualResetEvent(true);
            PTbool = true;
            OpenLCD = true;

            LCDloadImg();
            LCDloadText();
            T_ThreadStart(new Action(Async_LCD_View));
        }
        /// <summary>
        /// Loads the images to rotate in FileImage and starts a loop that waits 10 ms per tick with
        /// several images, or 1 ms with one. Each tick calls ImgPause on the UI thread with a 10 ms
        /// step. A null pick keeps the previous LCDimageBitmaps and starts nothing. The loop runs
        /// until shutdown is set or an exception occurs, which is logged and ends it.
        /// </summary>
        private void LCDloadImg()
        {
            var imageBitmaps = class_File.LCD_DialogOpenFile_Read() as List<Class_File.ImageBitmap>;
            if (imageBitmaps == null) return;
            LCDimageBitmaps = imageBitmaps;

            int count = imageBitmaps.Count;
            int i = count > 1 ? 10 : 1;

            Console.WriteLine("LCDloadImg Init {0}", count);
            Task.Run(
               async () =>
               {
                   Task.Factory.StartNew(
                       async () =>
                       {
                           try
                           {
                               while (true)
                               {
                                   P_PauseEvent.WaitOne(Timeout.Infinite);
                                   if (P_ShutDownEvent.WaitOne(0))
                                   {
                                       Console.WriteLine("LCDloadImg Stop");
                                       break;
                                   }

                                   await Task.Delay(i);
                                   Dispatcher.Invoke(new Action(delegate
                                   {
                                       ImgPause(imageBitmaps.Count, 10);
                                   }));
                               }
                           }
                           catch (Exception er)
                           {
                               Console.WriteLine(er);
                           }
                       }
               );
               }
           );
        }

        /// <summary>
        /// Once a second, writes CPU load and temperature into the canvas text through SetLDTE. It
        /// writes zeros instead when LCD_CPU_Sw is off or CLASS_DEVICE_CPU_ is null. The loop ends
        /// on shutdown or on any exception, which is logged.
        /// </summary>
        private void LCDloadText()
        {
            int timeEm = 0;
            Task.Run(
               async () =>
               {
                   Task.Factory.StartNew(
                       async () =>
                       {
                           try
                           {
                               while (true)
                               {
                                   P_PauseEvent.WaitOne(Timeout.Infinite);
                                   if (P_ShutDownEvent.WaitOne(0))
                                   {
                                       Console.WriteLine("LCDloadText Stop");
                                       break;
                                   }

                                   await Task.Delay(1000);
                                   if (LCD_CPU_Sw == true && CLASS_DEVICE_CPU_ != null)
                                   {
                                       double ld = 0;
                                       double te = 0;

                                       // With json1S above zero, load and temperature are the means
                                       // over all cores; otherwise the highest core load and the
                                       // highest core temperature are used. An empty CoreList throws
                                       // here, and the catch below then ends the loop.
                                       if(CLASS_DEVICE_CPU_.json1S > 0)
                                       {
                                           foreach (var API in CLASS_DEVICE_CPU_.CoreList)
                                           {
                                               ld += API.Load[0];
                                               te += API.Temp[0];
                                           }
                                           ld /= CLASS_DEVICE_CPU_.CoreList.Count;
                                           te /= CLASS_DEVICE_CPU_.CoreList.Count;
                                       }
                                       else
                                       {
                                           ld = CLASS_DEVICE_CPU_.CoreList.Max(x => x.Load[0]);
                                           te = CLASS_DEVICE_CPU_.CoreList.Max(x => x.Temp[0]);
                                       }
                                       // Convert.ToInt32 rounds to the nearest integer with ties
                                       // to even, so 42.5 shows as 42 and 43.5 as 44.
                                       int LD_ = Convert.ToInt32(ld);
                                       int TE_ = Convert.ToInt32(te);
                                       SetLDTE(LD_, TE_);
                                   }
                                   else
                                   {
                                       SetLDTE(0, 0);
                                   }
                                   timeEm++;
                               }
                           }
                           catch (Exception er)
                           {
                               Console.WriteLine(er);
                           }
                       }
               );
               }
            );
        }
        private void T_ThreadStart(Action action)
        {
            // action 交給視窗的 Dispatcher (UI 執行緒) 執行, 這個執行緒只跑自己的 Dispatcher
            T_thread = new Thread(() =>
            {
                Dispatcher.BeginInvoke(action);
                System.Windows.Threading.Dispatcher.Run();
            });
            // A WPF dispatcher needs an STA thread; as a background thread, it does not keep the
            // process running once the foreground threads end.
            T_thread.SetApartmentState(ApartmentState.STA);
            T_thread.IsBackground = true;
            T_thread.Start();
        }
        /// <summary>
        /// The loop checks only shutdown, not pause, and 1000 / 30 is integer division, giving 33
        /// ms. Each capture goes through Bitmap2LCD, so a LCDppBool set by a stop or by
        /// Button_Click_WritePage makes the next frame reopen the device.
        /// </summary>
        private async void Async_LCD_View()
        {
            // 在 UI 執行緒: 每 1000/30 ms 擷取畫布 (FileMax), 有連線時送 LCD
            while (!P_ShutDownEvent.WaitOne(0))
            {
                System.Drawing.Bitmap bmpRes = PageTT();
                if (OpenLCD && classUSBport.proPortPaths.Count > 0)
                    Bitmap2LCD(bmpRes);
                bmpRes.Dispose();
                await Task.Delay(1000 / 30);
            }
            Console.WriteLine("Async_LCD_View Stop");
        }
        private void ImgPause(int count, int stepMs)
        {
            // FT 為目前圖片剩下的顯示時間, 到時換下一張 (單張圖片每秒重畫)
            FT -= stepMs;
            // Trace with images of 200 ms and 0 ms and stepMs 10: the 200 ms image stays for 20
            // calls, while the 0 ms image gets FT 1 and is replaced on the next call. A lone image
            // gets FT 1000, which is 100 calls. PTint % count keeps the index valid if the list
            // got shorter.
            if (FT > 0 || LCDimageBitmaps == null || count == 0) return;
            PTint = PTint % count;
            Class_File.ImageBitmap imageBitmap = LCDimageBitmaps[PTint];
            FT = count == 1 ? 1000 : (imageBitmap.millisecond > 0 ? imageBitmap.millisecond : 1);
            PTint = (PTint + 1) % count;
            using (MemoryStream ms = new MemoryStream())
            {
                imageBitmap.bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                ms.Seek(0, SeekOrigin.Begin);
                FileImage.Source = BitmapDecoder.Create(ms, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad).Frames[0];
            }
        }
        /// <summary>
        /// Dispatcher.Invoke blocks the calling loop until the UI thread has set both texts.
        /// </summary>
        private void SetLDTE(int LD_, int TE_)
        {
            // CPU 負載 / 溫度 寫到畫布文字 (呼叫端是背景執行緒)
            Dispatcher.Invoke(new Action(delegate
            {
                FileText1.Text = LD_ + " %";
                FileText2.Text = TE_ + " °C";
            }));
        }
        #endregion//開始code
        #region//製造code
        /// <summary>
        /// Starts a continuous canvas stream on a pool task. While not paused or shut down, each
        /// pass waits 33 ms and captures FileMax through Dispatcher.Invoke(PageTT). It then reopens
        /// the feature handle, sends 81 03 with 65 and 63 in bytes 4 and 5, opens the write handle,
        /// and streams the pixels row by row, padding the last report.
        /// </summary>
        private void LCDImgtoLCD()
        {
            double dpi_ = 96d; // 設定解析度
            int width = 240;
            int height = 240;

            RenderTargetBitmap rtBitmap =
              new RenderTargetBitmap(width, height, dpi_, dpi_, PixelFormats.Pbgra32);
            int OutProtTime = 0;

            byte xyAND1;
            byte xyAND2;
            int xy565R;
            int xy565GH;
            int xy565GL;
            int xy565B;

            var RENDER_THREAD = new Thread(() =>
            {
                DrawingVisual dv;

                try
                {
                    while (LCDPG == null) Thread.Sleep(1000);
                    while (true)
                    {
                        P_PauseEvent.WaitOne(Timeout.Infinite);
                        if (P_ShutDownEvent.WaitOne(0)) break;
                        Thread.Sleep(1000 / 30);

                        dv = new DrawingVisual();
                        using (DrawingContext ctx = dv.RenderOpen())
                        {
                            VisualBrush vb = new VisualBrush(ImageUp2);
                            ctx.DrawRectangle(vb, null, new Rect(new Point(), new Size(240, 240)));
                        }
                        rtBitmap.Render(dv);
                    }
                }
                catch (Exception er)
                {
                    Console.WriteLine(er);
                }
            });
            Task.Run(
                async () =>
                {
                    Task.Factory.StartNew(
                    async () =>
                    {
                        try
                        {
                            while (true)
                            {
                                P_PauseEvent.WaitOne(Timeout.Infinite);
                                if (P_ShutDownEvent.WaitOne(0)) break;
                                await Task.Delay(1000 / 30);

                                System.Drawing.Bitmap bmpRes;

                                // Dispatcher.Invoke runs PageTT on the UI thread and hands the
                                // bitmap back to this pool thread, which then owns and disposes
                                // it.
                                bmpRes = Dispatcher.Invoke(() => PageTT());
                                LCD_Count = 0;

                                int bmpW = bmpRes.Width;
                                int bmpH = bmpRes.Height;

                                // Both handles are reopened for every frame here, not once per
                                // stream.
                                classUSBport.CreateF(classUSBport.proPortPaths[0].Path);
                                byte[] Ef_getC = new byte[] { 0x00, 0x81, 0x03, 0,
                                    65, 63, 0x00, 0, 0 };
                                Ef_getC[8] = classUSBport.SCE(Ef_getC);

                                byte[] Getc = classUSBport.GetFeature(Ef_getC);
                                classUSBport.CreateI(classUSBport.proPortPaths[0].Path);

                                for (int y = 0; y < bmpH; y += 1)
                                {
                                    for (int x = 0; x < bmpW; x += 1)
                                    {
                                        System.Drawing.Color pixelColor = bmpRes.GetPixel(x, y);
                                        xy565R = (pixelColor.R << 8 & 0xF800) >> 8;
                                        xy565GH = (pixelColor.G << 3 & 0x700) >> 8;
                                        xy565GL = pixelColor.G << 3 & 0xE0;
                                        xy565B = (pixelColor.B >> 3) & 0x1F;

                                        xyAND1 = Convert.ToByte(xy565R ^ xy565GH);
                                        xyAND2 = Convert.ToByte(xy565GL ^ xy565B);
                                        USB_LCDrgb565_PrintData(xyAND1, xyAND2);

                                    }
                                    await Task.Delay(0);
                                }
                                int bufferedCount = List_USB_Buffer.Count;
                                int padCount = 1025 - List_USB_Buffer.Count;
                                if (bufferedCount > 0)
                                {
                                    for (int nc = 0; nc < padCount; nc++)
                                    {
                                        USB_LCD_ADD_One(0x00);
                                    }
                                }
                                bmpRes.Dispose();
                            }
                        }
                        catch (Exception er)
                        {
                            Console.WriteLine(er);
                        }
                        finally
                        {
                            // On shutdown or an exception, the finally block pads any partial
                            // report to 1025 bytes, which flushes it.
                            int bufferedCount = List_USB_Buffer.Count;
                            int padCount = 1025 - List_USB_Buffer.Count;

                            if (bufferedCount > 0)
                            {
                                for (int nc = 0; nc < padCount; nc++)
                                {
                                    USB_LCD_ADD_One(0x00);
                                }
                            }
                        }
                    }
                );
                }
            );

            xy565R = 0;
            xy565GH = 0;
            xy565GL = 0;
            xy565B = 0;
            xyAND1 = 0;
            xyAND2 = 0;
        }

        #endregion//製造code
        #region//按鈕code
        private void Button_Click_Img(object sender, RoutedEventArgs e)
        {
            GetImagePath();
        }
        private void Button_Click_Word(object sender, RoutedEventArgs e)
        {
            // 文字放到畫布 再把畫布送 LCD
            FileText3.Text = TextWord.Text;
            // 先排版 畫布才有新文字
            FileMax.UpdateLayout();
            Bitmap2LCD(PageTT());
        }
        private void Button_Click_LCD_str(object sender, RoutedEventArgs e)
        {
            LCDStart();
        }
        /// <summary>
        /// Creates fresh events before LCDImgtoLCD; unlike LCDStart, it does not change PTbool or
        /// OpenLCD.
        /// </summary>
        private void Button_Click_LCD_set(object sender, RoutedEventArgs e)
        {
            P_ShutDownEvent = new ManualResetEvent(false);
            P_PauseEvent = new ManualResetEvent(true);
            LCDImgtoLCD();
        }
        private void Button_Click_LCD_stp(object sender, RoutedEventArgs e)
        {
            // 停止 LCDStart / LCDImgtoLCD / LCDImg / image_dat_1 / GOLCDImageWriteFile 的迴圈
            P_PauseEvent.Set();
            // LCDppBool makes the next Bitmap2LCD reopen the device, and LCDImg_ set to true makes
            // the next Button_Click_LCDImg start playback rather than stop it.
            P_ShutDownEvent.Set();
            PTbool = false;
            OpenLCD = false;
            LCDppBool = true;
            LCDImg_ = true;
            imageReplay = 0;
        }
        private void Button_Click_LCD_Di(object sender, RoutedEventArgs e)
        {
            // 0 / 90 / 180 / 270 => 方向 0..3 (亮度 0x08 同 TASKSET)
            byte Di = Convert.ToByte(Convert.ToInt32(((Button)sender).Content) / 90);
            // Content that is not a number throws; 45 gives 0 by integer division. USBin(1) opens
            // both handles, and USBout with USBoutNo 1 closes the feature handle.
            USBin(1);
            byte[] Getb = USB_Fg(new byte[] { 0x00, 0x81, 0x04, Di, 0x08, 0x00, 0x00, 0x00, 0x00 });
            TextBlock81HTy04.Text = USBby2st(Getb);
            USBout();
        }
        private void Button_Click_AD(object sender, RoutedEventArgs e)
        {
            // 選一張圖 顯示在 AD 區
            if (!class_File.DialogOpenFile(class_File.APP_PATHxLCD, "Image|*.png;*.jpg;*.jpeg;*.bmp;*.gif")) return;
            string adPath = class_File.openFileDlg.FileName;
            ImageAD.Source = new BitmapImage(new Uri(adPath));
            TextAD.Text = System.IO.Path.GetFileName(adPath);
        }
        private void Button_Click_Write(object sender, RoutedEventArgs e)
        {
            // 畫布存成 File2 讀的 .co (ColorArray, x * Height + y)
            if (Wtext.Text != "") FileName = Wtext.Text;
            Bitmap bmp = PageTT();
            // Each channel list gets Width × Height entries, 57,600 for a 240×240 capture, with x
            // as the outer loop and y as the inner.
            ColorArray c_ = new ColorArray { Name = FileName, Extension = ".co", Width = bmp.Width, Height = bmp.Height,
                A = new List<byte>(), R = new List<byte>(), G = new List<byte>(), B = new List<byte>() };
            for (int x = 0; x < bmp.Width; x++)
            {
                for (int y = 0; y < bmp.Height; y++)
                {
                    System.Drawing.Color pixelColor = bmp.GetPixel(x, y);
                    c_.A.Add(pixelColor.A);
                    c_.R.Add(pixelColor.R);
                    c_.G.Add(pixelColor.G);
                    c_.B.Add(pixelColor.B);
                }
            }
            // The directory is created first so that FileWrite has a folder to write into;
            // SetPrintM_2 reports the full path.
            class_File.DirectoryCreate(class_File.APP_LCD);
            class_File.FileWrite(class_File.APP_LCD + FileName + ".co", new List<ColorArray> { c_ });
            SetPrintM_2("Write " + class_File.APP_LCD + FileName + ".co");
        }
        private void Button_Click_Read(object sender, RoutedEventArgs e)
        {
            File2();
        }
        private void Button_Click_LCDImg(object sender, RoutedEventArgs e)
        {
            // 開 / 關 圖片播放 (LCDImg)
            if (LCDImg_)
            {
                var imageBitmaps = class_File.LCD_DialogOpenFile_Read() as List<Class_File.ImageBitmap>;
                // A cancelled or empty pick returns before the toggle below, so LCDImg_ stays as
                // it was.
                if (imageBitmaps == null || imageBitmaps.Count == 0) return;
                // The device is opened only when a path is listed, so playback still runs on
                // screen without one.
                if (classUSBport.proPortPaths.Count > 0) USB_LCDrgb565_init();
                P_ShutDownEvent = new ManualResetEvent(false);
                P_PauseEvent = new ManualResetEvent(true);
                // LCDcount 在 LCDImg 之後設定 (>0 時 LCDImg 會先等停止), 播完一輪後 >0 就重播
                LCDImg(imageBitmaps, (int)BorderFileImage.Margin.Left, (int)BorderFileImage.Margin.Top);
                LCDcount = imageBitmaps.Count;
            }
            else
            {
                P_PauseEvent.Set();
                P_ShutDownEvent.Set();
            }
            LCDImg_ = !LCDImg_;
        }
        private void Button_Click_LCDText(object sender, RoutedEventArgs e)
        {
            // 開 / 關 畫布的 CPU 負載/溫度 文字
            LCDText = !LCDText;
            LCD_CPU_Sw = LCDText;
            BorderFileText1.Visibility = LCDText ? Visibility.Visible : Visibility.Hidden;
            BorderFileText2.Visibility = LCDText ? Visibility.Visible : Visibility.Hidden;
        }
        private void Button_Click_LCD22(object sender, RoutedEventArgs e)
        {
            // 開 / 關 畫布的第三個文字 (Word)
            LCD22 = !LCD22;
            FileText3.Visibility = LCD22 ? Visibility.Visible : Visibility.Hidden;
        }
        /// <summary>
        /// Opens the device, creates fresh events and starts GOLCDImageWriteFile;
        /// USB_LCDrgb565_init throws when no device path is listed.
        /// </summary>
        private void Button_Click_Write2(object sender, RoutedEventArgs e)
        {
            USB_LCDrgb565_init();
            P_ShutDownEvent = new ManualResetEvent(false);
            P_PauseEvent = new ManualResetEvent(true);
            PTbool = true;
            GOLCDImageWriteFile();
        }
        /// <summary>
        /// Plays the picked images through image_dat_1 with imageReplay set to 1; a cancelled or
        /// empty pick changes nothing.
        /// </summary>
        private void Button_Click_Read2(object sender, RoutedEventArgs e)
        {
            var imageBitmaps = class_File.LCD_DialogOpenFile_Read() as List<Class_File.ImageBitmap>;
            if (imageBitmaps == null || imageBitmaps.Count == 0) return;
            P_ShutDownEvent = new ManualResetEvent(false);
            P_PauseEvent = new ManualResetEvent(true);
            PTbool = true;
            imageReplay = 1;
            image_dat_1(imageBitmaps);
        }
        /// <summary>
        /// Stops the same loops as Button_Click_LCD_stp through the two events and clears
        /// imageReplay, but leaves OpenLCD, LCDppBool and LCDImg_ unchanged.
        /// </summary>
        private void Button_Click_Stop2(object sender, RoutedEventArgs e)
        {
            P_PauseEvent.Set();
            P_ShutDownEvent.Set();
            PTbool = false;
            imageReplay = 0;
        }
        /// <summary>
        /// The button text picks the path: exactly "Bitmap 1" uses Bitmap2LCD, and any other text
        /// uses Bitmap2LCD_2, which re-sends 81 01 on the open handle first.
        /// </summary>
        private void Button_Click_Bitmap(object sender, RoutedEventArgs e)
        {
            if ((string)((Button)sender).Content == "Bitmap 1")
                Bitmap2LCD(PageTT());
            else
                Bitmap2LCD_2(PageTT());
        }
        /// <summary>
        /// Used by Page; the handlers it calls do not read the null sender or arguments.
        /// </summary>
        private void Button_Click_LCD_2a()
        {
            Button_Click_StartPage(null, null);
        }
        private void Button_Click_LCD_2b()
        {
            Button_Click_StartPage1(null, null);
        }
        #endregion//按鈕code

        #region//編輯code
        /// <summary>
        /// Begins dragging the canvas border chosen by the sender's Tag: 1 and 2 are the text
        /// borders, 3 the image border. It records the grab point inside that border, saves its
        /// z-index and lifts it to 10. FileMax drops to 9 after its own index is saved, so Decline
        /// can restore both. A Tag outside 1 to 3 keeps the previous grab point.
        /// </summary>
        private void FileText2_MouseDown(object sender, MouseButtonEventArgs e)
        {
            XYMouseDown = true;
            var NeedDrag = sender as Border;
            XYtag = Convert.ToInt32(NeedDrag.Tag);

            if (XYtag == 1)
            {
                positionMD = e.GetPosition(BorderFileText1);
                zOrder = System.Windows.Controls.Panel.GetZIndex(BorderFileText1);
                System.Windows.Controls.Panel.SetZIndex(BorderFileText1, 10);
            }
            if (XYtag == 2)
            {
                positionMD = e.GetPosition(BorderFileText2);
                zOrder = System.Windows.Controls.Panel.GetZIndex(BorderFileText2);
                System.Windows.Controls.Panel.SetZIndex(BorderFileText2, 10);
            }
            if (XYtag == 3)
            {
                positionMD = e.GetPosition(BorderFileImage);
                zOrder = System.Windows.Controls.Panel.GetZIndex(BorderFileImage);
                System.Windows.Controls.Panel.SetZIndex(BorderFileImage, 10);
            }

            pXMD = positionMD.X;
            pYMD = positionMD.Y;

            GridzOrder = System.Windows.Controls.Panel.GetZIndex(FileMax);
            Console.WriteLine("GridzOrder {0} ", GridzOrder);
            System.Windows.Controls.Panel.SetZIndex(FileMax, 9);
        }
        private void FileText2_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Decline();
        }
        private void FileText2_MouseLeave(object sender, MouseEventArgs e)
        {
            Decline();
        }
        /// <summary>
        /// Ends a drag. Both mouse-up and leaving the border call it, so moving the pointer off the
        /// border stops the drag. The z-index restore uses XYtag from the last MouseDown.
        /// </summary>
        private void Decline()
        {
            XYMouseDown = false;

            if (XYtag == 1)
            {
                System.Windows.Controls.Panel.SetZIndex(BorderFileText1, zOrder);
            }
            if (XYtag == 2)
            {
                System.Windows.Controls.Panel.SetZIndex(BorderFileText2, zOrder);
            }
            if (XYtag == 3)
            {
                System.Windows.Controls.Panel.SetZIndex(BorderFileImage, zOrder);
            }
            System.Windows.Controls.Panel.SetZIndex(FileMax, GridzOrder);
        }
        /// <summary>
        /// While dragging, places the border's top-left so the grabbed point stays under the
        /// pointer: grabbed at (10, 5) with the pointer at (100, 80) in FileMax gives a margin of
        /// (90, 75). Without a drag, it only updates positionMMH.
        /// </summary>
        private void MouseMoveHandler(object sender, MouseEventArgs e)
        {
            positionMMH = e.GetPosition(FileMax);
            double pX = positionMMH.X;
            double pY = positionMMH.Y;
            if (XYMouseDown)
            {
                double x = pX - pXMD;
                double y = pY - pYMD;

                if (XYtag == 1)
                {
                    BorderFileText1.Margin = new Thickness(x, y, 0, 0);
                }
                if (XYtag == 2)
                {
                    BorderFileText2.Margin = new Thickness(x, y, 0, 0);
                }
                if (XYtag == 3)
                {
                    BorderFileImage.Margin = new Thickness(x, y, 0, 0);
                }
            }
        }
        /// <summary>
        /// A slider value v above zero scales the image border by 1 + 0.1v (v = 5 gives 360). A
        /// value below zero divides it by 1 − 0.1v (v = −5 gives 160), and zero leaves it
        /// unchanged. The positive branch leaves sValue at 1 or more, so the second test then
        /// fails.
        /// </summary>
        private void Slider_ValueChanged_Img(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            var slider = sender as System.Windows.Controls.Slider;
            double sValue = slider.Value;
            if (sValue > 0)
            {
                sValue = 1 + ((sValue) * 0.1);
                BorderFileImage.Width = 240 * sValue;
                BorderFileImage.Height = 240 * sValue;
                Console.WriteLine("240value {0}", 240 * sValue);
            }
            if (sValue < 0)
            {
                sValue = ((-1 + ((sValue) * 0.1)) * (-1));
                BorderFileImage.Width = 240 / sValue;
                BorderFileImage.Height = 240 / sValue;
                Console.WriteLine("240value {0}", 240 / sValue);
            }
            Console.WriteLine("value {0}", sValue);
        }
        #endregion//編輯code
        #region//USBHID
        /// <summary>
        /// Formats bytes as spaced hex: { 0x00, 0x81 } gives "00 81".
        /// </summary>
        private string USBby2st(byte[] byAry) //16進位 空白間隔
        {
            return BitConverter.ToString(byAry).Replace("-", " ");
        }
        /// <summary>
        /// Opens the feature handle, also opens the write handle when m is above 0, and records m
        /// in USBoutNo for USBout. With no device path, it returns 0 and leaves USBoutNo as it was.
        /// </summary>
        private int USBin(int m = 1)
        {
            if (classUSBport.proPortPaths.Count == 0) return 0;

            classUSBport.CreateF(classUSBport.proPortPaths[0].Path);
            if (m > 0)
                classUSBport.CreateI(classUSBport.proPortPaths[0].Path);
            USBoutNo = m;

            return m;
        }
        /// <summary>
        /// Closes handles according to USBoutNo: 0 closes nothing, 1 closes the feature handle
        /// only, and any other value closes both.
        /// </summary>
        private void USBout()
        {
            switch (USBoutNo)
            {
                case 0:
                    break;
                case 1:
                    classUSBport.CloseCreateF();
                    break;
                default:
                    classUSBport.CloseCreateF();
                    classUSBport.CloseCreateI();
                    break;
            }
        }
        /// <summary>
        /// Fills byte 8 of the request with classUSBport.SCE computed from the array, logs the
        /// request through SetPrintM_2 and returns the GetFeature reply. Requests need at least
        /// nine bytes, and callers leave byte 8 at 0.
        /// </summary>
        private byte[] USB_Fg(byte[] Fget)//輸出Byte
        {
            Fget[8] = classUSBport.SCE(Fget);
            SetPrintM_2(USBby2st(Fget));
            return classUSBport.GetFeature(Fget);
        }
        /// <summary>
        /// Sends a 50 00 request with 0xFF in byte 3 and shows the reply in TextBlock50H.
        /// </summary>
        private void Button_Click50H(object sender, RoutedEventArgs e)
        {
            USBin(1);
            byte Ef = 0xFF;
            byte[] Fget = { 0x00, 0x50, 0x00, Ef, 0x00, 0x00, 0x00, 0x00, 0x00 };
            byte[] Getb = USB_Fg(Fget);
            TextBlock50H.Text = USBby2st(Getb);
            USBout();

        }
        /// <summary>
        /// The same 81 04 request as Button_Click_LCD_Di. Here byte 3 ends at 0 for every Tag and
        /// byte 4 carries the Tag value itself; a Tag above 255 throws.
        /// </summary>
        private void Button_Click81HTy04(object sender, RoutedEventArgs e)
        {
            var button = sender as System.Windows.Controls.Button;
            byte Ef_ = Convert.ToByte(button.Tag);
            byte Ef = Ef_ > 4 ? Convert.ToByte(0x00) : Ef_;
            Ef = 0x00;
            USBin(1);
            byte Ef_Gw = 0x04;
            byte[] Fget = { 0x00, 0x81, Ef_Gw, Ef, Ef_, 0x00, 0x00, 0x00, 0x00 };
            byte[] Getb = USB_Fg(Fget);
            TextBlock81HTy04.Text = USBby2st(Getb);
            USBout();

        }
        /// <summary>
        /// Sends 81 05 with every parameter byte at 0 and shows the reply in TextBlock81HTy05.
        /// </summary>
        private void Button_Click81HTy05(object sender, RoutedEventArgs e)
        {
            USBin(1);
            byte Ef_Gw = 0x05;
            byte[] Fget = { 0x00, 0x81, Ef_Gw, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
            byte[] Getb = USB_Fg(Fget);
            TextBlock81HTy05.Text = USBby2st(Getb);
            USBout();

        }
        #endregion//USBHID
        #region//CPUID
        /// <summary>
        /// Rebuilds hwmccs from the hardware monitor calls. If CPU2_Init fails, the error codes are
        /// recorded and enumeration still continues. Each device whose class DeviceClass_sw accepts
        /// is stored with its index, class and name (read into a 512-capacity buffer), and its
        /// class name is printed; CPU2_aa then runs.
        /// </summary>
        private void CPU2_a()
        {
            hwmccs = new List<Hwmcc> { };
            DLLCPU = CPU2_Init();

            if (DLLCPU == false) CPU2_InitError(out InitErrorcode, out InitExtended);
            int NumberOfDevices = CPU2_GetNumberOfDevices();
            Console.WriteLine("CPU2_GetNumberOfDevices {0}", NumberOfDevices);

            for (int i = 0; i < NumberOfDevices; i++)
            {
                int DeviceClass = CPU2_GetDeviceClass(i);
                if (DeviceClass_sw(DeviceClass))//避免 有時抓到不明Class 61 62
                {
                    StringBuilder strB = new StringBuilder(512);
                    CPU2_GetDeviceName_V2(i, strB);
                    hwmccs.Add(new Hwmcc(i, DeviceClass, strB.ToString()));
                    SetPrintM_2(DeviceClass_swClassName(DeviceClass));
                }
            }
            CPU2_aa();
        }
        /// <summary>
        /// Calls HwmMode on the collected devices for each class in this fixed order, starting with
        /// the processor class.
        /// </summary>
        private void CPU2_aa()
        {
            Console.WriteLine(" ");
            SetPrintM_2("");
            HwmMode(hwmccs, CLASS_DEVICE_PROCESSOR);
            HwmMode(hwmccs, CLASS_DEVICE_DISPLAY_ADAPTER);
            HwmMode(hwmccs, CLASS_DEVICE_MAINBOARD);
            HwmMode(hwmccs, CLASS_DEVICE_DRIVE);
            HwmMode(hwmccs, CLASS_DEVICE_MEMORY_MODULE);
            HwmMode(hwmccs, CLASS_DEVICE_UNKNOWN);
            HwmMode(hwmccs, CLASS_DEVICE_PCI);
            HwmMode(hwmccs, CLASS_DEVICE_SMBUS);
            HwmMode(hwmccs, CLASS_DEVICE_LPCIO);

            HwmMode(hwmccs, CLASS_DEVICE_HID);
            HwmMode(hwmccs, CLASS_DEVICE_BATTERY);
            HwmMode(hwmccs, CLASS_DEVICE_PSU);
            HwmMode(hwmccs, CLASS_DEVICE_WATERCOOLER);
        }
        #endregion//CPUID
    }
}
