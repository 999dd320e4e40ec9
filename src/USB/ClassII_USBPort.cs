/*
 * Drives one HID device through the interface paths in proPortPaths: 9-byte feature reports for
 * firmware version, LED and LCD settings, 8-byte input reports that carry LED state, and LCD
 * frames that are streamed live or written to the device's storage. Every feature command goes
 * through USB_F, which sets the checksum byte, then opens, uses and closes the path-0 handle under
 * lockF. BubbleStart keeps at most one input read pending, and reading goes on only if bubbleHook
 * calls it again. ThH81I01_3st first stops any stream with Th81H01I2_sp, then either reports the
 * stop to the UI through lCDHookStop or starts a new stream. While LCD_Write fills the device's
 * storage, BThWrite blocks new streams and writes.
 */
using TortaVik.Class;
using TortaVik.WindowsII_01Home;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace TortaVik.USB
{
    public partial class ClassII_USBPort
    {
        /// <summary>
        /// Pairs an ID with a device interface path; only Path is read here, entry 0 for feature
        /// commands and the LCD, and the entry chosen by CreateFb for input reports.
        /// </summary>
        public class ProPortPath
        {
            public ProPortPath(int id, string path) { ID = id; Path = path; }
            public int ID { get; }
            public string Path { get; }
        }

        public delegate void LCDHookStop(int JpNo, int Add, int play = 1);
        public delegate void BubbleHook(byte[] buf);
        /// <summary>
        /// Called with jpNo, 0 and play after a stop request (posted to the UI thread), and with
        /// -1, the write's add and the saved play when a storage write ends (on the write thread
        /// itself).
        /// </summary>
        public LCDHookStop lCDHookStop;
        /// <summary>
        /// Receives each full 8-byte input report on a thread-pool thread, after the LED fields
        /// have been updated from it.
        /// </summary>
        public BubbleHook bubbleHook;
        public List<ProPortPath> proPortPaths = new List<ProPortPath>();
        /// <summary>
        /// LED state as last read by USB_50H(0xFF) or by an input report; USB_40H sends these
        /// values back to the device.
        /// </summary>
        public byte LED_Nf, LED_Ef, LED_Br, LED_Sp, LED_Di;
        public byte LCD_Dir, LCD_Bri;
        public int LCDPlayMode = 1;

        private ClassUSBPort portF = new ClassUSBPort();   // Feature 指令
        private ClassUSBPort portB = new ClassUSBPort();   // Feature Bubble (Input)
        private readonly object lockF = new object();
        /// <summary>
        /// True while a BubbleStart read is pending, so a second call does not start a second read;
        /// CreateFb clears it.
        /// </summary>
        private bool BBubble = false;                      // 讀取中
        private Thread ThLCD = null;                       // LCD 串流
        /// <summary>
        /// LCD_Start replaces this event for each stream, and each thread keeps its own reference,
        /// so the old thread still sees its event as set.
        /// </summary>
        private ManualResetEvent ShutDownEventLCD = new ManualResetEvent(false);
        /// <summary>
        /// True for a whole LCD_Write run; while it is true, no stream and no other write can
        /// start.
        /// </summary>
        private bool BThWrite = false;                     // 寫入裝置儲存中
        /// <summary>
        /// The play value of the last stop request, saved so a later write can hand it back through
        /// lCDHookStop.
        /// </summary>
        private int LCDplay = 1;

        #region Feature 指令 (00 cmd … SCE)
        // 送出並讀回 9 byte; 無裝置或失敗回傳 byte[0]
        private byte[] USB_F(byte[] report, bool get = true)
        {
            // This overwrites byte 8 whatever the caller put there, e.g. 00 30 00 00 00 00 00 00
            // sums to 0x30, which gives 0xCF.
            report[8] = portF.SCE(report);
            List<ProPortPath> paths = proPortPaths;
            // All feature exchanges share portF, and the UI thread and the LCD threads all call
            // USB_F, so the lock serialises them; the handle stays open only for one exchange.
            lock (lockF)
            {
                if (paths.Count == 0 || !portF.CreateF(paths[0].Path)) return new byte[0];
                byte[] buf = new byte[report.Length];
                bool ok = get ? portF.Feature(report, buf) : portF.SetFeature(report);
                portF.CloseCreateF();
                // If get is false, success returns the sent report with its checksum, because
                // nothing is read back.
                return ok ? (get ? buf : report) : new byte[0];
            }
        }

        // 韌體版本 [2].[3]
        public byte[] USB_30H()
        {
            return USB_F(new byte[9] { 0x00, 0x30, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0xCF });
        }

        // LED 狀態 [2]Nf [3]Ef [4]Br [5]Sp [6]Di; 255 = 目前效果
        public byte[] USB_50H(byte ef)
        {
            byte[] b = USB_F(new byte[9] { 0x00, 0x50, 0x00, ef, 0x00, 0x00, 0x00, 0x00, 0xB0 });
            // The fields are copied only for the 0xFF query; other effect numbers just return the
            // reply.
            if (b.Length > 0 & ef == 0xFF)
            {
                LED_Nf = b[2]; LED_Ef = b[3]; LED_Br = b[4]; LED_Sp = b[5]; LED_Di = b[6];
            }
            return b;
        }

        // LED 寫入 (Nf 0 = 主板同步)
        public bool USB_40H()
        {
            // True when SetFeature succeeded; no reply is read.
            return USB_F(new byte[9] { 0x00, 0x40, LED_Nf, LED_Ef, LED_Br, LED_Sp, LED_Di, 0x00, 0x00 }, false).Length > 0;
        }

        // LCD 硬體模式 0 待機 1 播放裝置內儲存
        public byte[] USB_81H_F00(byte mode)
        {
            return USB_F(new byte[9] { 0x00, 0x81, 0x00, 0x00, 0x00, 0x00, mode, 0x00, 0x00 });
        }

        // LCD 角度與亮度
        public byte[] USB_81H_F04()
        {
            return USB_F(new byte[9] { 0x00, 0x81, 0x04, LCD_Dir, LCD_Bri, 0x00, 0x00, 0x00, 0x00 });
        }

        // 讀回 LCD 角度 [3] 與亮度 [4]
        public byte[] USB_81H_F05(byte dir, byte bri)
        {
            return USB_F(new byte[9] { 0x00, 0x81, 0x05, dir, bri, 0x00, 0x00, 0x00, 0x00 });
        }
        #endregion

        #region Feature Bubble
        public bool CreateFb(int index)
        {
            // Closing first abandons any read pending on the old stream; its continuation then
            // finds a different stream and leaves BBubble alone.
            portB.ClosePort_A();
            BBubble = false;
            List<ProPortPath> paths = proPortPaths;
            // An index out of range leaves the port closed and returns false.
            if (paths.Count <= index) return false;
            return portB.CreatePort_A(paths[index].Path);
        }

        // 一次一個讀取; 讀到後在背景執行緒交給 bubbleHook (由 hook 再次啟動)
        public void BubbleStart()
        {
            FileStream fs = portB.fileStream_A;
            if (fs == null || BBubble) return;
            BBubble = true;
            byte[] buf = new byte[8];
            Task<int> readTask;
            // ReadAsync can throw at once, for instance on a closed stream; the flag is cleared so
            // a later call can retry.
            try { readTask = fs.ReadAsync(buf, 0, buf.Length); }
            catch (Exception) { BBubble = false; return; }
            readTask.ContinueWith(t =>
            {
                // The stream was closed or replaced while this read was pending, so this result
                // belongs to an old port.
                if (fs != portB.fileStream_A) return;
                BBubble = false;
                // A failed, cancelled or short read runs no hook, and nothing restarts reading
                // until BubbleStart is called again.
                if (t.Status != TaskStatus.RanToCompletion || t.Result < buf.Length) return;
                // Bytes 1 to 5 hold the same fields, in the same order, as bytes 2 to 6 of the
                // USB_50H reply.
                LED_Nf = buf[1]; LED_Ef = buf[2]; LED_Br = buf[3]; LED_Sp = buf[4]; LED_Di = buf[5];
                bubbleHook?.Invoke(buf);
            }, TaskScheduler.Default);
        }
        #endregion

        #region LCD 串流 81H 01 / 寫入 81H 03
        // jpNo 0 播放 path; 1, 2 停止後在 UI 執行緒呼叫 lCDHookStop
        public void ThH81I01_3st(int mode, string path, int jpNo, int play)
        {
            // Any running stream is stopped before the request is checked, so the stream stops
            // even when no new one can start.
            Th81H01I2_sp();
            if (jpNo != 0)
            {
                // Saved for LCD_Write, which reports it back when a write ends.
                LCDplay = play;
                LCDHook_UI(jpNo, play);
                return;
            }
            LCDPlayMode = mode;
            // The mode is recorded even when nothing starts because there is no device or a write
            // is running.
            if (proPortPaths.Count == 0 | BThWrite) return;
            LCD_Start(mode, path);
        }

        public void ThH81I01_3zero()
        {
            Th81H01I2_sp();
            // This is the same 81H 01 command that LCD_Start sends before streaming, here with no
            // stream following it.
            USB_F(new byte[9] { 0x00, 0x81, 0x01, 0x00, 0x00, 0x00, 0x00, 0x00, 0x7D });
        }

        public void Th81H01I2_sp()
        {
            // Signals the current stream's own event, waits up to a second for the thread to end,
            // then drops the reference whether or not it has ended.
            ShutDownEventLCD.Set();
            if (ThLCD != null) ThLCD.Join(1000);
            ThLCD = null;
        }

        public bool ThH81I03_4st(int add, string path, int exe)
        {
            if (proPortPaths.Count == 0 | BThWrite) return false;
            return LCD_Write(add, path);
        }

        private void LCDHook_UI(int jpNo, int play)
        {
            // BeginInvoke queues the call and returns at once; the hook runs later on the UI
            // thread with Add 0.
            Application.Current.Dispatcher.BeginInvoke(new Action(() => lCDHookStop?.Invoke(jpNo, 0, play)));
        }

        private void LCD_Start(int mode, string path)
        {
            // This throws if the home window was not stored under this key. The method must run on
            // the UI thread, because it reads WPF layout values that other threads may not touch.
            WindowII01Home win01 = (WindowII01Home)Application.Current.Properties["WindowII01Home"];
            string portPath = proPortPaths[0].Path;

            // 預覽上圖片與文字的位置與大小換算成 240x240
            TextBlock[] tb = { win01.TextBlock_PageLCD_Txt1, win01.TextBlock_PageLCD_Txt2, win01.TextBlock_PageLCD_Txt3 };
            double w = win01.Grid_PageLCD_Capture.ActualWidth;
            // Scales preview coordinates to the 240-pixel panel, e.g. a 480-wide capture grid
            // gives s = 0.5, so an image at (100, 40) maps to (50, 20); a width of 0 gives s = 1.
            // The positions are measured once, so later preview changes apply only after a
            // restart.
            double s = 240 / (w > 0 ? w : 240);
            System.Windows.Point ip = win01.Border_PageLCD_Img.TranslatePoint(new System.Windows.Point(0, 0), win01.Grid_PageLCD_Capture);
            RectangleF img = new RectangleF((float)(ip.X * s), (float)(ip.Y * s), (float)(win01.Border_PageLCD_Img.ActualWidth * s), (float)(win01.Border_PageLCD_Img.ActualHeight * s));
            PointF[] pt = new PointF[3];
            float[] size = new float[3];
            for (int i = 0; i < 3; i++)
            {
                System.Windows.Point p = tb[i].TranslatePoint(new System.Windows.Point(0, 0), win01.Grid_PageLCD_Capture);
                pt[i] = new PointF((float)(p.X * s), (float)(p.Y * s));
                size[i] = (float)(tb[i].FontSize * s);
            }

            // Each stream gets a new event; sd ties this thread to it even after another stream
            // replaces the field.
            ManualResetEvent sd = ShutDownEventLCD = new ManualResetEvent(false);
            ThLCD = new Thread(() =>
            {
                ClassUSBPort portI = new ClassUSBPort();
                try
                {
                    List<ClassII_File.ImageBitmap> list = win01.classII_File.FileRead<List<ClassII_File.ImageBitmap>>(path);
                    // A missing or empty frame file, a refused 81H 01 command or a port that fails
                    // to open ends the thread without any notice.
                    if (list == null || list.Count == 0) return;
                    if (USB_F(new byte[9] { 0x00, 0x81, 0x01, 0x00, 0x00, 0x00, 0x00, 0x00, 0x7D }).Length == 0) return;
                    if (!portI.CreateI(portPath)) return;
                    while (!sd.WaitOne(0))
                    {
                        foreach (ClassII_File.ImageBitmap ib in list)
                        {
                            // 自訂畫面 (mode 1) 加上即時數值文字
                            string[] txt = mode == 1 ? new[] { win01.LCD_DEVICE, win01.LCD_DATA, win01.LCD_UNIT } : null;
                            List<byte[]> pages = LCD_Custom(ib.LListByte, img, txt, pt, size, win01.classII_File.User_LCDTxtColor);
                            foreach (byte[] page in pages)
                            {
                                if (sd.WaitOne(0)) return;
                                portI._UsbFileStream.Write(page, 0, page.Length);
                            }
                            // The wait serves as both the frame delay and the stop check; a delay
                            // of 0 still waits 1 ms.
                            if (sd.WaitOne(Math.Max(ib.millisecond, 1))) return;
                        }
                    }
                }
                catch (Exception) { }
                finally { portI.CloseCreateI(); }
            });
            ThLCD.IsBackground = true;
            ThLCD.Start();
        }

        // 畫面 (113 頁 RGB565) 縮放到預覽的圖片位置 img, 四周黑色; txt 不為 null 時加上即時數值文字
        private List<byte[]> LCD_Custom(List<byte[]> pages, RectangleF img, string[] txt, PointF[] pt, float[] size, string color)
        {
            // 240 × 240 × 2 = 115200 bytes, split into 1024 data bytes per page after each page's
            // leading byte: 112 full pages plus 512 bytes in page 112, so at least 113 pages of at
            // least 1025 bytes are needed.
            byte[] buffer = new byte[240 * 240 * 2];
            for (int i = 0; i < buffer.Length; i += 1024)
                Array.Copy(pages[i / 1024], 1, buffer, i, Math.Min(1024, buffer.Length - i));

            Rectangle rect = new Rectangle(0, 0, 240, 240);
            using (Bitmap src = new Bitmap(240, 240, PixelFormat.Format16bppRgb565))
            using (Bitmap bmp = new Bitmap(240, 240, PixelFormat.Format16bppRgb565))
            {
                // A 240-pixel RGB565 row is 480 bytes, already a multiple of 4, so the flat buffer
                // matches the bitmap's row layout.
                BitmapData bd = src.LockBits(rect, ImageLockMode.WriteOnly, PixelFormat.Format16bppRgb565);
                Marshal.Copy(buffer, 0, bd.Scan0, buffer.Length);
                src.UnlockBits(bd);

                using (Graphics g = Graphics.FromImage(bmp))
                using (SolidBrush brush = new SolidBrush(ColorTranslator.FromHtml("#" + color)))
                {
                    g.Clear(Color.Black);
                    // DrawImage with a rectangle scales the whole 240x240 source into img;
                    // whatever lies outside img stays black.
                    g.DrawImage(src, img);
                    g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                    for (int i = 0; txt != null && i < 3; i++)
                        using (Font font = new Font("Arial", size[i], GraphicsUnit.Pixel))
                            g.DrawString(txt[i] ?? "", font, brush, pt[i]);
                }

                bd = bmp.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format16bppRgb565);
                Marshal.Copy(bd.Scan0, buffer, 0, buffer.Length);
                bmp.UnlockBits(bd);
            }

            List<byte[]> LL = new List<byte[]>();
            // The pages are cloned so the leading bytes are kept, and so the frame list, which is
            // reused on every loop, is never changed.
            foreach (byte[] page in pages) LL.Add((byte[])page.Clone());
            for (int i = 0; i < buffer.Length; i += 1024)
                Array.Copy(buffer, i, LL[i / 1024], 1, Math.Min(1024, buffer.Length - i));
            return LL;
        }

        // .co 寫入裝置儲存: 81H 03 幀數, 每幀 113 頁, 結束報告 00 01; 結束時 lCDHookStop(-1)
        private bool LCD_Write(int add, string path)
        {
            WindowII01Home win01 = (WindowII01Home)Application.Current.Properties["WindowII01Home"];
            // The file is read on the calling thread, so a missing or empty file gives false
            // before BThWrite is set.
            List<ClassII_File.ImageBitmap> list = win01.classII_File.FileRead<List<ClassII_File.ImageBitmap>>(path);
            if (list == null || list.Count == 0) return false;
            string portPath = proPortPaths[0].Path;
            int play = LCDplay;
            BThWrite = true;
            Thread th = new Thread(() =>
            {
                ClassUSBPort portI = new ClassUSBPort();
                try
                {
                    // The frame count goes big-endian in bytes 4 and 5, e.g. 300 frames gives
                    // 0x01, 0x2C.
                    byte[] r = USB_F(new byte[9] { 0x00, 0x81, 0x03, 0x00, (byte)(list.Count >> 8), (byte)list.Count, 0x00, 0x00, 0x00 });
                    if (r.Length > 0 && portI.CreateI(portPath))
                    {
                        foreach (ClassII_File.ImageBitmap ib in list)
                            foreach (byte[] page in ib.LListByte)
                                portI._UsbFileStream.Write(page, 0, page.Length);
                        // A closing 1025-byte report whose byte 1 is 0x01 marks the end of the
                        // frames.
                        byte[] end = new byte[1025];
                        end[1] = 0x01;
                        portI._UsbFileStream.Write(end, 0, end.Length);
                    }
                }
                catch (Exception) { }
                finally
                {
                    portI.CloseCreateI();
                    // Cleared whether the write worked or failed; the hook below also runs in both
                    // cases and cannot tell them apart.
                    BThWrite = false;
                }
                lCDHookStop?.Invoke(-1, add, play);
            });
            th.IsBackground = true;
            th.Start();
            // True means only that the write thread started; the write's end comes through
            // lCDHookStop(-1, …).
            return true;
        }
        #endregion
    }
}
