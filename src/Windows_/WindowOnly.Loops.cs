/*
 * Runs the window's background loops: playing a list of frames into FileImage, a one-second
 * counter, rendering FileMax into RGB565 bytes for the USB LCD, polling sensor readings into three
 * text blocks, and cycling four USB_Fg commands. Most loops run on Task.Run threads, wait on
 * P_PauseEvent, stop when P_ShutDownEvent is set or a flag such as PTbool or Brun is cleared, and
 * reach UI elements only through Dispatcher.Invoke. Frame timing is shared through LCDmsec, which
 * the frame player sets per frame and the LCD writer uses as its target period. USB_LCDImage packs
 * bytes into 65-byte reports written to the USB stream.
 */
using static TortaVik.Class.Class_File;
using TortaVik.USB;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace TortaVik.Windows_
{
    public partial class WindowOnly : Window
    {
        /// <summary>
        /// Packs bytes into 65-byte output reports: a leading 0x00 followed by 64 data bytes. The
        /// caller passes the same buffer across calls, and the list is written to _UsbFileStream
        /// and cleared each time it reaches 65. Example: a fresh buffer gets 0x00 then B1 (count
        /// 2); after the 64th data byte the count is 65 and the report is sent.
        /// </summary>
        void USB_LCDImage(byte B1, ref ReportBuffer buffer)
        {
            // A buffer left full by an earlier call is sent before anything new is added, so a
            // report never grows past 65 bytes.
            if (buffer.Listbyte.Count == 65)
            {
                classUSBport._UsbFileStream.WriteAsync(buffer.Listbyte.ToArray(), 0, 65);

                Console.WriteLine("Button_Click_WritePage ToArray {0}", BitConverter.ToString(buffer.Listbyte.ToArray()).Replace("-", " "));
                // ToArray gave the write and the log their own arrays, so clearing the list here
                // leaves the bytes handed to WriteAsync unchanged.
                buffer.Listbyte.Clear();
            }

            if (buffer.Listbyte.Count == 0)
            {
                // Each report starts with a 0x00 byte before its 64 data bytes.
                buffer.Listbyte.Add(0x00);
            }
            buffer.Listbyte.Add(B1);
            // Sending as soon as the 65th byte is added keeps a full report from waiting for the
            // next call.
            if (buffer.Listbyte.Count == 65)
            {
                classUSBport._UsbFileStream.WriteAsync(buffer.Listbyte.ToArray(), 0, 65);

                Console.WriteLine("Button_Click_WritePage ToArray {0}", BitConverter.ToString(buffer.Listbyte.ToArray()).Replace("-", " "));
                buffer.Listbyte.Clear();
            }

        }

        /// <summary>
        /// The loop state and readings are kept in the fields of reading. PrintM_2.Text is
        /// assigned directly, so this must run on the window's thread.
        /// </summary>
        void CHIONE_F4_CPUID(int GetDevice_index, int SENSOR, ref SensorReading reading)
        {
            string CPU_List = "";
            reading.NbSensors = pSDK.GetNumberOfSensors(GetDevice_index, SENSOR);
            Console.WriteLine("devicename : {0} | {1} {2}", reading.devicename, GetDevice_index, reading.NbSensors);

            // The text starts with reading.devicename, so with no accepted sensors PrintM_2 shows
            // only that name and a newline.
            CPU_List = reading.devicename + "\n";
            // The loop index lives in reading, so after the call reading.sensor_index equals
            // reading.NbSensors.
            for (reading.sensor_index = 0; reading.sensor_index < reading.NbSensors; reading.sensor_index++)
            {
                reading.result = pSDK.GetSensorInfos(GetDevice_index, reading.sensor_index, SENSOR, ref reading.sensor_id, ref reading.sensorname, ref reading.iValue, ref reading.fValue, ref reading.fMinValue, ref reading.fMaxValue);
                // Readings that fail, or whose fValue is not above -CPUIDSDK.MAX_FLOAT, are left
                // out of the text, though the SDK call has still overwritten the fields in
                // reading.
                if (reading.result == true && reading.fValue > -CPUIDSDK.MAX_FLOAT)
                {
                    Console.WriteLine("sensor_index : {0} {1}", reading.sensor_index, reading.sensorname);
                    Console.WriteLine("sensor_id {0} iValue {1}", reading.sensor_id, reading.iValue);
                    Console.WriteLine("fValue {0}, fMinValue {1}, fMaxValue {2}", reading.fValue, reading.fMinValue, reading.fMaxValue);
                    Console.WriteLine("-----");
                    CPU_List = CPU_List + reading.sensorname + "\n";
                    CPU_List = CPU_List + "fValue " + reading.fValue.ToString() + " ";
                    CPU_List = CPU_List + "fMinValue " + reading.fMinValue.ToString() + " ";
                    CPU_List = CPU_List + "fMaxValue " + reading.fMaxValue.ToString() + "\n";
                }
            }
            PrintM_2.Text = CPU_List;

        }

        /// <summary>
        /// Holds an index, a class number and a name that are set together through the constructor;
        /// all three stay settable afterwards.
        /// </summary>
        public class Hwmcc
        {
            public Hwmcc(int In, int Cl, string Cn)
            {
                Index = In;
                Class = Cl;
                CName = Cn;
            }

            public int Index { get; set; }
            public int Class { get; set; }
            public string CName { get; set; }
        }





        /// <summary>
        /// Shows each ImageBitmap in FileImage in list order, holding each one for its millisecond
        /// value, and replays the list while imageReplay is above zero. Returns at once; the work
        /// runs on a pool task started by LoadImages.
        /// </summary>
        public void image_dat_1(List<ImageBitmap> imageBitmaps)
        {
            // Shared by every pass of LoadImages; each frame restarts it.
            System.Diagnostics.Stopwatch stopWatch = null;

            void LoadImages()
            {
                int LCDloadImgAcount = 0;
                Task.Run(async () =>
                {
                    try
                    {
                        // An empty list shows nothing and goes straight to the replay check.
                        foreach (ImageBitmap imageBitmap in imageBitmaps)
                        {
                            // Waits here until P_PauseEvent is signaled, so pausing holds the
                            // current frame on screen.
                            P_PauseEvent.WaitOne(Timeout.Infinite);
                            // WaitOne(0) only tests the shutdown event without blocking. Clearing
                            // imageReplay stops the replay, and clearing PTbool lets the loops
                            // that test it stop as well.
                            if (P_ShutDownEvent.WaitOne(0))
                            {
                                imageReplay = 0;
                                PTbool = false;
                                Console.WriteLine("LCDloadImg Stop");
                                break;
                            }

                            // A negative delay would make Task.Delay throw, so it falls back to 10
                            // ms.
                            if (ADDLCDmsec < 0) ADDLCDmsec = 10;
                            // This wait is what holds the previous frame on screen; the first
                            // frame of a run waits whatever ADDLCDmsec was left by the last frame
                            // shown.
                            await Task.Delay(ADDLCDmsec);
                            stopWatch = System.Diagnostics.Stopwatch.StartNew();

                            Bitmap bitmap = imageBitmap.bitmap;
                            int lms = imageBitmap.millisecond;
                            // A frame with millisecond 0 or less is held for 1 ms.
                            LCDmsec = lms > 0 ? lms : 1;
                            BitmapFrame bitmapFrame = null;
                            // Round-tripping through PNG turns the GDI+ bitmap into a WPF
                            // BitmapFrame; OnLoad reads all pixels at creation, so the stream can
                            // be disposed before the frame is used.
                            using (MemoryStream memory = new MemoryStream())
                            {
                                bitmap.Save(memory, ImageFormat.Png);
                                memory.Seek(0, SeekOrigin.Begin);
                                BitmapDecoder bitmapDecoder = BitmapDecoder.Create(memory, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                                bitmapFrame = bitmapDecoder.Frames[0];
                            }

                            // FileImage belongs to the UI thread, so the assignment is marshalled
                            // there; Invoke blocks until it is done, so the stopwatch includes it.
                            Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate
                            {
                                FileImage.Source = bitmapFrame;
                            }));
                            stopWatch.Stop();

                            // The next wait is this frame's time minus the work already spent on
                            // it, at least 1 ms. Example: LCDmsec 40 with 15 ms of decoding and
                            // display gives ADDLCDmsec 25.
                            ADDLCDmsec = LCDmsec - Convert.ToInt32(stopWatch.ElapsedMilliseconds);
                            ADDLCDmsec = ADDLCDmsec > 0 ? ADDLCDmsec : 1;
                            LCDloadImgAcount++;

                        }
                        // Replays from the first frame while imageReplay is above zero. Shutdown
                        // sets it to 0, which ends the replay. Each replay starts a new task, so the
                        // stack does not grow.
                        if (imageReplay > 0) LoadImages();
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex);
                    }
                });
            }

            LoadImages();
        }


        /// <summary>
        /// Counts up in FileText2 once a second until PTbool is cleared or shutdown is signaled;
        /// the caller does not wait for it.
        /// </summary>
        public async void Image5()
        {
            int Cem = 0;
            await Task.Run(async () =>
            {
                try
                {
                    // PTbool is read once per pass, so clearing it stops the loop after the
                    // current one-second step.
                    while (PTbool)
                    {
                        P_PauseEvent.WaitOne(Timeout.Infinite);
                        if (P_ShutDownEvent.WaitOne(0))
                        {
                            PTbool = false;
                            Console.WriteLine("LCDloadImg Stop");
                            break;
                        }
                        await Task.Delay(1000);

                        Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate
                        {
                            FileText2.Text = Cem.ToString();
                        }));

                        // Steps by 9 and wraps once the value reaches 10000: 9990, 9999, 10008,
                        // then 0.
                        Cem = Cem >= 10000 ? 0 : Cem + 9;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }

            });


        }

        /// <summary>
        /// Repeatedly renders FileMax to a width x height image, converts each pixel to two RGB565
        /// bytes for USB_LCDrgb565_PrintData and paces each pass to LCDmsec. The do-while runs one
        /// pass even if PTbool is already false.
        /// </summary>
        public async void GOLCDImageWriteFile()
        {
            RenderTargetBitmap rtBitmap = null;
            // Zero, so the first pass starts without waiting; later passes wait the time left over
            // from LCDmsec.
            int OutProtTime = 0;
            Stopwatch stopWatch;
            DrawingVisual dVisual;
            Thread RENDER_THREAD;
            Bitmap bitmap = null;
            int Bws = 0;
            int Bhs = 0;
            byte xyAND1 = 0;
            byte xyAND2 = 0;

            // Walks bitmap row by row, left to right, sending two bytes per pixel, high byte
            // first.
            void SetUSB_LCDImage(Bitmap Setbitmap)
            {
                Bws = bitmap.Width;
                Bhs = bitmap.Height;
                for (int Bhc = 0; Bhc < Bhs; Bhc++)
                {
                    for (int Bwc = 0; Bwc < Bws; Bwc++)
                    {
                        var pixelColor = bitmap.GetPixel(Bwc, Bhc);
                        int xy565R;
                        int xy565GH;
                        int xy565GL;
                        int xy565B;
                        // Keeps the top 5 bits of red in bits 3-7 of the high byte, the same as R
                        // & 0xF8.
                        xy565R = (pixelColor.R << 8 & 0xf800) >> 8;
                        // The top 3 bits of green go into bits 0-2 of the high byte.
                        xy565GH = (pixelColor.G << 3 & 0x700) >> 8;
                        // The next 3 bits of green go into bits 5-7 of the low byte, and the top 5
                        // bits of blue into bits 0-4.
                        xy565GL = (pixelColor.G << 3) & 0xE0;
                        xy565B = pixelColor.B >> 3 & 0x1f;
                        // The parts never share bits, so XOR joins them like OR. Example: (200,
                        // 100, 50) gives 0xC8 ^ 0x03 = 0xCB and 0x20 ^ 0x06 = 0x26; white gives
                        // 0xFF 0xFF.
                        xyAND1 = Convert.ToByte(xy565R ^ xy565GH);
                        xyAND2 = Convert.ToByte(xy565GL ^ xy565B);
                        USB_LCDrgb565_PrintData(xyAND1, xyAND2);
                    }
                }
            }

            await Task.Run(async () =>
            {
                try
                {
                    do
                    {

                        P_PauseEvent.WaitOne(Timeout.Infinite);
                        if (P_ShutDownEvent.WaitOne(0))
                        {
                            Console.WriteLine("LCDImgtoLCD Stop");
                            // This loop ends here without clearing PTbool.
                            break;
                        }


                        await Task.Delay(OutProtTime);

                        stopWatch = System.Diagnostics.Stopwatch.StartNew();

                        dVisual = new DrawingVisual();
                        RENDER_THREAD = new Thread(() =>
                        {
                            // RenderTargetBitmap.Render has to run on the dispatcher that owns
                            // FileMax, so it is invoked there. Freeze lets this task read it.
                            Dispatcher.Invoke(() =>
                            {
                                rtBitmap = new RenderTargetBitmap(width, height, 96d, 96d, PixelFormats.Pbgra32);
                                rtBitmap.Render(FileMax);
                                rtBitmap.Freeze();
                            });
                        });
                        // Join blocks this task until the dispatcher has finished rendering, so
                        // rtBitmap is set before it is encoded.
                        RENDER_THREAD.Start();
                        RENDER_THREAD.Join();

                        System.Drawing.Image img;
                        using (MemoryStream memory = new MemoryStream())
                        {
                            // Encoding to BMP in memory turns the WPF bitmap into a GDI+ image
                            // whose pixels GetPixel can read.
                            BmpBitmapEncoder encoder = new BmpBitmapEncoder();
                            encoder.Frames.Add(BitmapFrame.Create(rtBitmap));
                            encoder.Save(memory);
                            img = new System.Drawing.Bitmap(memory);
                        }

                        // Draws into a new bitmap of width x height, so img can be disposed right
                        // after.
                        bitmap = new Bitmap(img, width, height);
                        img.Dispose();
                        // Set to 0 before each frame's pixels are sent.
                        LCD_Count = 0;
                        SetUSB_LCDImage(bitmap);
                        bitmap.Dispose();
                        // The open report is padded to 1025 bytes, as in Bitmap2LCD.
                        int padCount = 1025 - List_USB_Buffer.Count;
                        // Padding happens only when bytes are waiting; with 300 bytes queued, 725
                        // zero bytes are added.
                        if (List_USB_Buffer.Count > 0)
                        {
                            for (int nn = 0; nn < padCount; nn++)
                            {
                                USB_LCD_ADD_One(0x00);
                            }
                        }

                        stopWatch.Stop();

                        // Same pacing as the frame player: LCDmsec 40 with a 30 ms pass leaves a
                        // 10 ms wait, and a pass longer than LCDmsec still waits 1 ms.
                        OutProtTime = LCDmsec - Convert.ToInt32(stopWatch.ElapsedMilliseconds);
                        OutProtTime = OutProtTime > 0 ? OutProtTime : 1;

                        Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate
                        {
                            SetPrintM_2("OutProtTime " + OutProtTime.ToString() + "LCDmsec" + LCDmsec.ToString());
                        }));
                    } while (PTbool);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            });
        }

        /// <summary>
        /// Once a second, reads sensor types 1, 2 and 3 of device index 2 and shows each reading's
        /// name, min, max and value in Text_CPUID1..3, until PTbool is cleared or shutdown is
        /// signaled.
        /// </summary>
        public async void SetCPUIDT()
        {

            string p = "";
            string p2 = "";
            string p3 = "";
            // These locals are shared by the three SETCH functions, which run one after another,
            // so each call overwrites them in turn.
            int NbSensors = 0;
            int sensor_index = 0;
            int sensor_id = 0;
            string sensorname = "";
            int iValue = 0;
            await Task.Run(async () =>
            {
                void ShowCPUIDTexts()
                {
                    Text_CPUID1.Text = p;
                    Text_CPUID2.Text = p2;
                    Text_CPUID3.Text = p3;
                }

                // Appends the SenName header, then one entry per accepted sensor of type SENSOR;
                // SETCH2 and SETCH3 do the same into p2 and p3.
                void SETCH1(int GetDevice_index, int SENSOR, string SenName)
                {
                    float fValue = 0, fMinValue = 0, fMaxValue = 0;
                    bool result = false;
                    p = p + "[ " + SenName + " ] \n";
                    NbSensors = pSDK.GetNumberOfSensors(GetDevice_index, SENSOR);

                    for (sensor_index = 0; sensor_index < NbSensors; sensor_index++)
                    {
                        result = pSDK.GetSensorInfos(GetDevice_index, sensor_index, SENSOR, ref sensor_id, ref sensorname, ref iValue, ref fValue, ref fMinValue, ref fMaxValue);
                        // Only reads that succeed and have fValue above -CPUIDSDK.MAX_FLOAT are
                        // shown.
                        result = result == true && fValue > -CPUIDSDK.MAX_FLOAT;
                        if (result)
                        {
                            p = p + sensorname + "\n";
                            p = p + "Min " + fMinValue.ToString() + " ";
                            p = p + "Max " + fMaxValue.ToString() + " ";
                            p = p + "Val " + fValue.ToString() + "\n ";
                            Console.WriteLine("fValue {0}, fMinValue {1}, fMaxValue {2}", fValue, fMinValue, fMaxValue);
                            Console.WriteLine("-----");
                        }
                    }

                    // result holds only the last sensor's outcome, so the blank line is added only
                    // when the last sensor was accepted; with no sensors none is added.
                    if (result) p += "\n";


                }

                void SETCH2(int GetDevice_index, int SENSOR, string SenName)
                {
                    float fValue = 0, fMinValue = 0, fMaxValue = 0;
                    bool result = false;
                    p2 = p2 + "[ " + SenName + " ] \n";
                    NbSensors = pSDK.GetNumberOfSensors(GetDevice_index, SENSOR);

                    for (sensor_index = 0; sensor_index < NbSensors; sensor_index++)
                    {
                        result = pSDK.GetSensorInfos(GetDevice_index, sensor_index, SENSOR, ref sensor_id, ref sensorname, ref iValue, ref fValue, ref fMinValue, ref fMaxValue);
                        result = result == true && fValue > -CPUIDSDK.MAX_FLOAT;
                        if (result)
                        {
                            p2 = p2 + sensorname + "\n";
                            p2 = p2 + "Min " + fMinValue.ToString() + " ";
                            p2 = p2 + "Max " + fMaxValue.ToString() + " ";
                            p2 = p2 + "Val " + fValue.ToString() + "\n ";
                            Console.WriteLine("fValue {0}, fMinValue {1}, fMaxValue {2}", fValue, fMinValue, fMaxValue);
                            Console.WriteLine("-----");
                        }
                    }

                    if (result) p2 += "\n";


                }

                void SETCH3(int GetDevice_index, int SENSOR, string SenName)
                {
                    float fValue = 0, fMinValue = 0, fMaxValue = 0;
                    bool result = false;
                    p3 = p3 + "[ " + SenName + " ] \n";
                    NbSensors = pSDK.GetNumberOfSensors(GetDevice_index, SENSOR);

                    for (sensor_index = 0; sensor_index < NbSensors; sensor_index++)
                    {
                        result = pSDK.GetSensorInfos(GetDevice_index, sensor_index, SENSOR, ref sensor_id, ref sensorname, ref iValue, ref fValue, ref fMinValue, ref fMaxValue);
                        result = result == true && fValue > -CPUIDSDK.MAX_FLOAT;
                        if (result)
                        {
                            p3 = p3 + sensorname + "\n";
                            p3 = p3 + "Min " + fMinValue.ToString() + " ";
                            p3 = p3 + "Max " + fMaxValue.ToString() + " ";
                            p3 = p3 + "Val " + fValue.ToString() + "\n ";
                            Console.WriteLine("fValue {0}, fMinValue {1}, fMaxValue {2}", fValue, fMinValue, fMaxValue);
                            Console.WriteLine("-----");
                        }
                    }

                    if (result) p3 += "\n";
                }



                while (PTbool)
                {
                    P_PauseEvent.WaitOne(Timeout.Infinite);
                    if (P_ShutDownEvent.WaitOne(0))
                    {
                        PTbool = false;
                        Console.WriteLine("LCDloadImg Stop");
                        break;
                    }
                    await Task.Delay(1000);

                    // Each pass shows only this pass's readings.
                    p = p2 = p3 = "";
                    // Sensor types 1, 2 and 3 go into p, p2 and p3 under the given header labels.
                    SETCH1(2, 1, "温度");
                    SETCH2(2, 2, "风扇");
                    SETCH3(2, 3, "电压");

                    // Text_CPUID1..3 are UI elements, so ShowCPUIDTexts runs on the dispatcher.
                    Dispatcher.Invoke(async () =>
                    {
                        ShowCPUIDTexts();
                    });

                }

            });


        }

        /// <summary>
        /// Sends four USB_Fg commands ten seconds apart, differing only in the fourth byte (0 to
        /// 3), and repeats while Brun is true, so one cycle takes about 40 seconds.
        /// </summary>
        public void TASKSET()
        {
            byte[] BK_USB_Fg;
            // The wait in milliseconds after each command, including the last one before the next
            // cycle.
            int Time = 10000;

            void RunSequence()
            {
                Task.Run(async () =>
                {
                    Console.WriteLine("Button_ClickRUN");
                    Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate
                    {
                        // USB_Fg runs on the UI thread, and what it returns for the command is
                        // passed to USB_Fg again.
                        BK_USB_Fg = USB_Fg(new byte[] { 0x00, 0x81, 0x04, 0x00, 0x08, 0, 0, 0, 0 });
                        USB_Fg(BK_USB_Fg);
                    }));
                    await Task.Delay(Time);
                    Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate
                    {
                        BK_USB_Fg = USB_Fg(new byte[] { 0x00, 0x81, 0x04, 0x01, 0x08, 0, 0, 0, 0 });
                        USB_Fg(BK_USB_Fg);
                    }));
                    await Task.Delay(Time);
                    Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate
                    {
                        BK_USB_Fg = USB_Fg(new byte[] { 0x00, 0x81, 0x04, 0x02, 0x08, 0, 0, 0, 0 });
                        USB_Fg(BK_USB_Fg);
                    }));
                    await Task.Delay(Time);
                    Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(delegate
                    {
                        BK_USB_Fg = USB_Fg(new byte[] { 0x00, 0x81, 0x04, 0x03, 0x08, 0, 0, 0, 0 });
                        USB_Fg(BK_USB_Fg);
                    }));
                    await Task.Delay(Time);

                    // Brun is read only after the fourth wait, so clearing it lets the current
                    // cycle finish. Each repeat starts a new task instead of looping.
                    if (Brun) RunSequence();
                });
            }

            RunSequence();
        }

    }
}
