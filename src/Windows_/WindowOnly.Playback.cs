/*
 * Sends two kinds of output over classUSBport's file stream and mirrors some of it on screen.
 * LightByteT rotates a 65-byte colour pattern through seven steps and sends it each step as eight
 * 65-byte reports. LCDImg draws each frame of an image list onto a 240×240 canvas, shows it in
 * FileImage and streams it as RGB565 in 1025-byte packets. Its worker runs on the thread pool,
 * replays the list while LCDcount stays above zero, and is paused or stopped through P_PauseEvent
 * and P_ShutDownEvent. UpdateInformation polls classII_CPUID2 once a second and writes the
 * readings into three text blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using System.Windows.Media.Animation;
using System.Media;
using System.Timers;
using System.Threading;
using System.Diagnostics;
using System.IO;
using System.IO.MemoryMappedFiles;
using TortaVik.Class;
using static TortaVik.Class.ClassII_CPUID2;
using System.Windows.Interop;
using System.Management;
using static TortaVik.Class.Class_File;
using System.Drawing;
using System.Security.Cryptography.X509Certificates;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Runtime.CompilerServices;
using TortaVik.Windows_t;
using System.Windows.Threading;


namespace TortaVik.Windows_
{
    public partial class WindowOnly : Window
    {
        /// <summary>
        /// Serializable value type that pairs an id, name, extension, page, duration in
        /// milliseconds and pixel size with four separate byte lists, one per A, R, G and B
        /// channel; copying the struct copies the list references, so both copies share the same
        /// lists.
        /// </summary>
        [Serializable]
        public struct ColorArray
        {
            public int Id;
            public string Name;
            public string Extension;
            public int page;
            public int TimeMs;
            public int Width;
            public int Height;
            public List<byte> A, R, G, B;

        }
        /// <summary>
        /// Plays one seven-step movement of the pattern taken from LightByte_1 and completes after
        /// the last step's delay, so a run takes about seven times stepMs plus write time. The
        /// eight report buffers are allocated once per call and reused by every commit, so bytes a
        /// commit does not overwrite keep their earlier value.
        /// </summary>
        public async Task LightByteT(int stepMs)
        {
            byte[] LightByte = new byte[65]; //65byte
            byte[] LightByte_S1 = new byte[65]; //65byte
            byte[] LightByte_S2 = new byte[65]; //65byte
            byte[] LightByte_S3 = new byte[65]; //65byte
            byte[] LightByte_S4 = new byte[65]; //65byte
            byte[] LightByte_S5 = new byte[65]; //65byte
            byte[] LightByte_S6 = new byte[65]; //65byte
            byte[] LightByte_S7 = new byte[65]; //65byte
            byte[] LightByte_S8 = new byte[65]; //65byte
            // LightByte_1 must hold at most 65 bytes or Array.Copy throws; if it is shorter, the
            // remaining bytes stay zero.
            Array.Copy(LightByte_1, LightByte, LightByte_1.Length); //以第1行設定的顏色開始

            // Rotates the whole 65-byte pattern left by six: bytes 6..64 move to 0..58 and bytes
            // 0..5 wrap to 59..64, so no byte is lost.
            void LightByte_Left()
            {
                byte[] shiftedData = new byte[LightByte.Length];
                int shiftAmount = 6; // 指定的值

                int newIndex = LightByte.Length - shiftAmount;
                Array.Copy(LightByte, shiftAmount, shiftedData, 0, newIndex);
                Array.Copy(LightByte, 0, shiftedData, newIndex, shiftAmount);

                LightByte = shiftedData;

                Console.WriteLine("ByteArray:LightByte " + BitConverter.ToString(LightByte).Replace("-", " "));
                Console.WriteLine("ByteArray:Move " + BitConverter.ToString(shiftedData).Replace("-", " "));

            }

            // Mirror of LightByte_Left: bytes 0..58 move to 6..64 and the last six, 59..64, wrap
            // to 0..5.
            void LightByte_Right()
            {
                byte[] shiftedData = new byte[LightByte.Length];
                int shiftAmount = 6; // 指定的值

                int newIndex = LightByte.Length - shiftAmount;
                Array.Copy(LightByte, 0, shiftedData, shiftAmount, newIndex);
                Array.Copy(LightByte, newIndex, shiftedData, 0, shiftAmount);
                LightByte = shiftedData;
            }
            // Only bytes 0..47 of LightByte are sent, laid end to end as one repeating 48-byte
            // cycle across the reports: each report carries 64 payload bytes, so S2 resumes at
            // offset 16 (64 mod 48), S3 at 32 and S4 back at 0. Because the rotation spans all 65
            // bytes, shifting can bring bytes from indices 48..64 into this window.
            Task LightByte_Commit()
            {
                // Byte 0 of each report is never written and stays 0, so the payload starts at
                // index 1. Every copy ends by index 65.
                Array.Copy(LightByte, 0, LightByte_S1, 1, 48); //48 MAX=48
                Array.Copy(LightByte, 0, LightByte_S1, 49, 16);

                Array.Copy(LightByte, 16, LightByte_S2, 1, 32); //32 MAX=32
                Array.Copy(LightByte, 0, LightByte_S2, 33, 32);

                Array.Copy(LightByte, 32, LightByte_S3, 1, 16); //16 MAX=16
                Array.Copy(LightByte, 0, LightByte_S3, 17, 48);

                Array.Copy(LightByte, 0, LightByte_S4, 1, 48); //48 MAX=48
                Array.Copy(LightByte, 0, LightByte_S4, 49, 16);

                Array.Copy(LightByte, 16, LightByte_S5, 1, 32); //32 MAX=32
                Array.Copy(LightByte, 0, LightByte_S5, 33, 32);

                Array.Copy(LightByte, 32, LightByte_S6, 1, 16); //16 MAX=16
                Array.Copy(LightByte, 0, LightByte_S6, 17, 48);

                Array.Copy(LightByte, 0, LightByte_S7, 1, 48); //48 MAX=48
                Array.Copy(LightByte, 0, LightByte_S7, 49, 16);

                // S8 gets only 32 pattern bytes and its bytes 33..64 stay zero, so the eight
                // reports carry 7 × 64 + 32 = 480 pattern bytes, ten full cycles of 48.
                Array.Copy(LightByte, 16, LightByte_S8, 1, 32); //32 MAX=32

                // These writes are started without awaiting; the Task returned below belongs to
                // the S8 write alone, so awaiting LightByte_Commit waits on that write only.
                classUSBport._UsbFileStream.WriteAsync(LightByte_S1, 0, 65);
                classUSBport._UsbFileStream.WriteAsync(LightByte_S2, 0, 65);
                classUSBport._UsbFileStream.WriteAsync(LightByte_S3, 0, 65);

                classUSBport._UsbFileStream.WriteAsync(LightByte_S4, 0, 65);
                classUSBport._UsbFileStream.WriteAsync(LightByte_S5, 0, 65);
                classUSBport._UsbFileStream.WriteAsync(LightByte_S6, 0, 65);

                classUSBport._UsbFileStream.WriteAsync(LightByte_S7, 0, 65);
                return classUSBport._UsbFileStream.WriteAsync(LightByte_S8, 0, 65);
            }
            async Task LightByte_Play()
            {
                // Relative to the start, the pattern sits at +6, +12, +6, 0, −6, −12, −18
                // positions (right is positive) for the seven sends. Each is held for stepMs
                // milliseconds, awaited so the calling thread is not blocked.
                LightByte_Right();
                await LightByte_Commit();
                await Task.Delay(stepMs);

                LightByte_Right();
                await LightByte_Commit();
                await Task.Delay(stepMs);

                LightByte_Left();
                await LightByte_Commit();
                await Task.Delay(stepMs);

                LightByte_Left();
                await LightByte_Commit();
                await Task.Delay(stepMs);

                LightByte_Left();
                await LightByte_Commit();
                await Task.Delay(stepMs);

                LightByte_Left();
                await LightByte_Commit();
                await Task.Delay(stepMs);

                LightByte_Left();
                await LightByte_Commit();
                await Task.Delay(stepMs);
            }
            // Each call starts again from LightByte_1, since LightByte is a local rebuilt per
            // call, so the −18 end position does not carry over to the next run.
            await LightByte_Play();
        }

        /// <summary>
        /// Returns once the background worker is queued; if one is already running (LCDcount above
        /// zero) it first blocks the calling thread in LCDStop until that worker clears LCDcount.
        /// IMGleft and IMGtop shift each frame away from its centred position on the 240×240
        /// canvas.
        /// </summary>
        public void LCDImg(List<TortaVik.Class.Class_File.ImageBitmap> imageBitmaps, int IMGleft, int IMGtop)
        {
            Stopwatch stopWatch = null;
            BitmapFrame bitmapFrame = null;

            // Each call queues one pass over imageBitmaps on the thread pool; at the end of a pass
            // it calls itself to queue the next pass while LCDcount is above zero, so replays run
            // as a chain of tasks rather than one loop.
            void LCDPlay()
            {
                Task.Run(async () =>
                {
                    try
                    {
                        // 使用 foreach 枚举集合，而非 for 循环
                        var enumerator = imageBitmaps.GetEnumerator();
                        try
                        {
                            // If imageBitmaps is changed during a pass, MoveNext throws and the
                            // catch below ends playback.
                            while (enumerator.MoveNext())
                            {
                                // 获取当前元素
                                TortaVik.Class.Class_File.ImageBitmap imageBitmap = enumerator.Current;

                                stopWatch = Stopwatch.StartNew();

                                System.Drawing.Bitmap bPNG = imageBitmap.bitmap;
                                System.Drawing.Bitmap bPNG2 = new System.Drawing.Bitmap(imageBitmap.bitmap, 100, 100);
                                // Display time for this frame; the wait after sending is this
                                // value minus the time spent drawing and streaming.
                                int frameMs = imageBitmap.millisecond;

                                Bitmap bmMain = null;

                                Graphics g = null;


                                // The fixed 240×240 size sets the packet count below: 57,600
                                // pixels at two bytes each.
                                bmMain = new Bitmap(240, 240, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                                g = Graphics.FromImage(bmMain);
                                g.InterpolationMode = InterpolationMode.High;
                                g.SmoothingMode = SmoothingMode.HighQuality;
                                g.Clear(System.Drawing.Color.Transparent);




                                // Integer centring: a 200×150 image gives offsets 20 and 45; an
                                // image larger than 240 gets a negative offset and is clipped on
                                // both sides.
                                int X_Move = (240 - bPNG.Width) / 2;
                                int Y_Move = (240 - bPNG.Height) / 2;
                                g.DrawImage(bPNG, X_Move + IMGleft, Y_Move + IMGtop, bPNG.Width, bPNG.Height);


                                using (var memoryStream = new MemoryStream())
                                {
                                    // Round-trips the canvas through PNG so WPF can display it;
                                    // OnLoad decodes fully before the stream is disposed at the
                                    // end of the using block.
                                    bmMain.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Png);
                                    memoryStream.Seek(0, SeekOrigin.Begin);

                                    var bitmapDecoder = BitmapDecoder.Create(
                                        memoryStream,
                                        BitmapCreateOptions.PreservePixelFormat,
                                        BitmapCacheOption.OnLoad
                                    );
                                    bitmapFrame = bitmapDecoder.Frames[0];
                                }

                                // BeginInvoke does not wait for the UI thread, which may be sleeping
                                // in LCDStop until this worker ends; it shows the latest bitmapFrame.
                                _ = this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>   //跨執行緒GUI物件索取屬性
                                {
                                    this.FileImage.Source = bitmapFrame;
                                }));



                                //LCD 畫已輸出字節循環
                                LCD_Count = 0;
                                // LCD_Count counts full packets sent in this frame and
                                // USB_BufferTotal counts pixel bytes queued, ending at 115,200 for
                                // a whole frame.
                                USB_BufferTotal = 0;
                                // With no open stream the frame is only shown and timed, not sent.
                                if (classUSBport._UsbFileStream != null)
                                {
                                    int Width = bmMain.Width;
                                    int Height = bmMain.Height;
                                    byte TX_H = 0x0;
                                    byte TX_L = 0x0;
                                    int R, G_H, G_L, B;
                                    R = G_H = G_L = B = 0;

                                    for (int y = 0; y < Height; y++)
                                    {
                                        for (int x = 0; x < Width; x++)
                                        {
                                            System.Drawing.Color xcolor = bmMain.GetPixel(x, y); // 指定像素坐標

                                            // Packs 8-bit RGB into RGB565: TX_H holds red bits
                                            // 7..3 and green bits 7..5, TX_L holds green bits 4..2
                                            // and blue bits 7..3. The parts never share bits, so
                                            // XOR acts as OR. Example: pure red (255,0,0) gives
                                            // TX_H 0xF8 and TX_L 0x00; white gives 0xFF and 0xFF.
                                            R = ((xcolor.R << 8) & 0xF800) >> 8;
                                            G_H = ((xcolor.G << 3) & 0x700) >> 8;
                                            G_L = (xcolor.G << 3) & 0xe0;
                                            B = (xcolor.B >> 3) & 0x1F;

                                            TX_H = Convert.ToByte(R ^ G_H);
                                            TX_L = Convert.ToByte(G_L ^ B);
                                            // Every packet begins with one 0x00 byte, added
                                            // whenever the list is empty, so a full 1025-byte
                                            // packet carries 1024 data bytes, which is 512 pixels.
                                            if (List_USB_Buffer.Count == 0) { List_USB_Buffer.Add(0x00); }

                                            // The low byte goes first, so each pixel is sent
                                            // little-endian.
                                            List_USB_Buffer.Add(TX_L);//RGB565
                                            List_USB_Buffer.Add(TX_H);//RGB565

                                            USB_BufferTotal += 2;

                                            // 115,200 bytes fill exactly 112 packets of 1024 with
                                            // 512 bytes left over, so the pixel loop ends with
                                            // LCD_Count at 112 and the last half packet still in
                                            // the list.
                                            if (List_USB_Buffer.Count == 1025)
                                            {
                                                LCD_Count += 1;
                                                if (!(LCD_Count > 112))
                                                {
                                                    await classUSBport._UsbFileStream.WriteAsync(List_USB_Buffer.ToArray(), 0, 1025);
                                                    List_USB_Buffer = new List<byte>();
                                                }
                                            }
                                        }
                                    }

                                    int CountList = List_USB_Buffer.Count;
                                    int ADDList = 1025 - List_USB_Buffer.Count;
                                    if (CountList > 0)
                                    {
                                        // The leftover is the leading zero plus 512 pixel bytes,
                                        // 513 in all; adding 512 zero bytes brings it to 1025, so
                                        // the frame's 113th packet is half image and half padding.
                                        ADDList = 512;
                                        //USB 剩餘512Packets
                                        for (int i = 0; i < ADDList; i++)
                                        {
                                            if (List_USB_Buffer.Count == 0) { List_USB_Buffer.Add(0x00); }

                                            List_USB_Buffer.Add(0x00);//RGB565
                                            if (List_USB_Buffer.Count == 1025)
                                            {
                                                await classUSBport._UsbFileStream.WriteAsync(List_USB_Buffer.ToArray(), 0, 1025);
                                                List_USB_Buffer = new List<byte>();
                                            }
                                        }
                                    }
                                }
                                bPNG2.Dispose();
                                g.Dispose();
                                bmMain.Dispose();

                                stopWatch.Stop();
                                // Example: a frameMs of 100 with 30 ms spent waits 70 ms; if 120
                                // ms were spent, the negative result is replaced by 5 ms.
                                ADDLCDmsec = frameMs - Convert.ToInt32(stopWatch.ElapsedMilliseconds);


                                ADDLCDmsec = ADDLCDmsec > 0 ? ADDLCDmsec : 5;
                                // A zero-length frame while LCDcount is exactly 1 is held for 20
                                // ms instead of the 5 ms floor.
                                if (LCDcount == 1 & frameMs == 0)
                                {
                                    ADDLCDmsec = 20;
                                }

                                await Task.Delay(ADDLCDmsec);

                                // Blocks while P_PauseEvent is unsignalled, so a pause takes
                                // effect only between frames, after a frame has been sent and its
                                // delay has passed; P_ShutDownEvent is then polled without
                                // waiting.
                                P_PauseEvent.WaitOne(Timeout.Infinite);
                                if (P_ShutDownEvent.WaitOne(0))
                                {
                                    // Clearing LCDcount releases LCDStop's wait loop and stops the
                                    // replay at the end of LCDPlay.
                                    LCDcount = 0;
                                    LCDppBool = true;
                                    Console.WriteLine("LCDImg Stop");
                                    break;
                                }
                            }
                        }
                        finally
                        {
                            enumerator.Dispose();
                        }

                        // LCDImg never raises LCDcount itself, so whether passes repeat depends on
                        // the value it already holds.
                        if (LCDcount > 0)
                        {
                            LCDPlay();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure ends playback without a restart; clearing LCDcount lets the
                        // next LCDImg start without waiting for this worker.
                        LCDcount = 0;
                        Console.WriteLine("LCDImg Exception");
                        Console.WriteLine(ex);
                    }
                });
            }

            // Runs on the caller's thread. Calling Set after Reset leaves P_PauseEvent signalled,
            // so a paused worker wakes and reaches the shutdown check. The loop then polls every
            // 500 ms, so a stop can take one frame's work and delay plus that polling interval.
            void LCDStop()
            {
                P_PauseEvent.Reset();
                P_PauseEvent.Set();
                P_ShutDownEvent.Set();
                while (LCDcount != 0)
                {
                    Thread.Sleep(500);
                }
                // The old worker has ended, so the playback started next must not see the shutdown.
                P_ShutDownEvent.Reset();
            }

            if (LCDcount > 0)
            {
                LCDStop();
            }
            LCDPlay();
        }

        [Obsolete]
        public async void UpdateInformation()
        {
            string p = "", p2 = "", p3 = "";
            while (true)
            {
                // p holds the MB_ values plus one "name value" line per Fan and Fan_PWM sensor, p2
                // holds the CPU_ values and p3 holds two GPU entries; clearing all three on each
                // pass keeps lines from building up.
                p = "";
                p2 = "";
                p3 = "";
                p += (classII_CPUID2.MB_deviceName + "\n");
                p += ("Tem " + classII_CPUID2.MB_Tem + "\n");
                p += ("Uti " + classII_CPUID2.MB_Uti + "\n");
                foreach (SENSOR e in classII_CPUID2.Fan)
                {
                    p += (e.sensorName + " " + e.Value + "\n");
                }
                foreach (SENSOR e in classII_CPUID2.Fan_PWM)
                {
                    p += (e.sensorName + " " + e.Value + "\n");
                }

                p2 += (classII_CPUID2.CPU_deviceName + "\n");
                p2 += ("Tem " + classII_CPUID2.CPU_Tem + "\n");
                p2 += ("Uti " + classII_CPUID2.CPU_Uti + "\n");
                p2 += ("Clo " + classII_CPUID2.CPU_Clo + "\n");
                p2 += ("Pow " + classII_CPUID2.CPU_Pow + "\n");
                p2 += ("Vol " + classII_CPUID2.CPU_Vol + "\n");

                p3 += (classII_CPUID2.GPU_deviceName1 + "\n");
                p3 += ("Tem " + classII_CPUID2.GPU_Tem1 + "\n");
                p3 += ("Uti " + classII_CPUID2.GPU_Uti1 + "\n");
                p3 += ("Clo " + classII_CPUID2.GPU_Clo1 + "\n");

                p3 += (classII_CPUID2.GPU_deviceName2 + "\n");
                p3 += ("Tem " + classII_CPUID2.GPU_Tem2 + "\n");
                p3 += ("Uti " + classII_CPUID2.GPU_Uti2 + "\n");
                p3 += ("Clo " + classII_CPUID2.GPU_Clo2 + "\n");

                // Invoke waits until the UI thread has set all three texts, so the one-second
                // delay starts after the screen is updated.
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(() =>
                {
                    Text_CPUID1.Text = p;
                    Text_CPUID2.Text = p2;
                    Text_CPUID3.Text = p3;
                }));



                // Awaiting leaves the calling thread free between updates.
                await Task.Delay(1000);
            }
        }
    }
}
