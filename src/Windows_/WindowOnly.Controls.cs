/*
 * Builds this window's whole control tree in code and holds handlers that exchange reports with a
 * USB device. InitializeComponent creates each named element through Named, which sets Name and
 * registers it in a new NameScope on the window. It wires each element to its handler and stacks
 * the sections in one panel inside a ScrollViewer. The RUN button opens the device with USBin,
 * then a background task repeatedly marshals sends onto the UI thread, and the next click closes
 * the device with USBout. AddPixelToPacket and WriteSolidFrame pack byte pairs into 65-byte
 * reports (a leading 0x00, then 64 data bytes) and write each full report to
 * classUSBport._UsbFileStream.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Media;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace TortaVik.Windows_
{
    /// <summary>
    /// WindowOnly.xaml 的互動邏輯
    /// </summary>
    public partial class WindowOnly : Window
    {
        static int InputDataLength_1 = 8;
        static IntPtr CPUIDdev  = IntPtr.Zero;
        /// <summary>
        /// Static, so every WindowOnly instance shares the one CPUIDSDK object created when the
        /// class is first used.
        /// </summary>
        static public CPUIDSDK pSDK = new CPUIDSDK();
        //================================================
        /// <summary>
        /// 65 byte 輸出緩衝 (0x00 + 64 byte)
        /// </summary>
        private struct ReportBuffer
        {
            /// <summary>
            /// The struct does not create this list; a caller must assign one before
            /// WriteSolidFrame adds to it.
            /// </summary>
            public List<byte> Listbyte;
        }
        /// <summary>
        /// CHIONE_F4_CPUID 的讀值 (ref 傳給 GetSensorInfos, 所以是欄位)
        /// </summary>
        private struct SensorReading
        {
            public int NbSensors;
            public string devicename;
            public int sensor_index;
            public bool result;
            public int sensor_id;
            public string sensorname;
            public int iValue;
            public float fValue, fMinValue, fMaxValue;
        }
        /// <summary>
        /// AddPixelToPacket 的 65 byte 封包: PrCount 封包內 byte 數, PPPrCount 已送封包數
        /// </summary>
        private struct PixelPacket
        {
            /// <summary>
            /// Counts data bytes only, not the leading 0x00, so when it reaches 64 the list holds
            /// 65 bytes.
            /// </summary>
            public int PrCount;
            /// <summary>
            /// Must be non-null before the first AddPixelToPacket call; after each full report
            /// AddPixelToPacket replaces it with a new list.
            /// </summary>
            public List<byte> PrListByte;
            /// <summary>
            /// Never reset by AddPixelToPacket, so it keeps counting full reports across every call
            /// made with the same buffer.
            /// </summary>
            public int PPPrCount;
        }
        /// <summary>
        /// 每次 RUN 開始的編號, 舊的迴圈看到不同編號就停止
        /// </summary>
        private int RUNno = 0;
        private void Button_ClickRUN(object sender, RoutedEventArgs e)
        {
            // Each click flips Brun, so clicks alternate between starting a run and stopping it
            // with USBout below.
            Brun = !Brun;
            int Time = 0;
            // Captured by the task's closure, so the reply assigned on the UI thread in the first
            // pass is what later passes read.
            byte[] BK_USB_Fg = new byte[8];

            if (Brun)
            {
                // RUNtxt must hold an integer; otherwise the click is undone before the device is
                // opened. A count of zero or less sends nothing but still leaves the device open
                // until the next click.
                if (!int.TryParse(RUNtxt.Text, out Time))
                {
                    Brun = false;
                    return;
                }

                USBin(1);
                // The number is taken before the task starts, so the task can compare it with
                // RUNno; the next successful RUN click increments RUNno and ends this loop.
                int run = ++RUNno;

                Task.Run(() =>
                {
                    // With the default "50" in RUNtxt, the loop makes at most 50 passes about 100
                    // ms apart, or roughly five seconds.
                    for(int a = 0; a < Time; a++)
                    {
                        Console.WriteLine("1");

                        // Only the first pass sends command 0x11. Every later pass sends back
                        // whatever that first reply returned. USB_Fg prints to PrintM_2, so it
                        // runs on the UI thread, as in TASKSET.
                        Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(delegate
                        {
                            if (!Brun || run != RUNno)
                                return;
                            if (a == 0)
                                BK_USB_Fg = USB_Fg(new byte[] { 0x00, 0x11, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 });
                            else
                                USB_Fg(BK_USB_Fg);
                        }));

                        Thread.Sleep(100);

                        // Stop is checked after the sleep, and again on the UI thread before each
                        // send, so no send follows the click that closes the device, and a loop
                        // from an earlier run ends once a new run has started.
                        if (!Brun || run != RUNno)
                            break;
                    }
                }
                );
            }
            // Brun is false here only on a stop click, so the device stays open for the whole run
            // and is closed on the click that ends it.
            if (Brun == false)
            {
                USBout();
            }
        }

        /// <summary>
        /// Each call adds one pair. The first call on an empty report also adds the leading 0x00,
        /// giving PrCount 2 and three bytes in the list. The 32nd call brings PrCount to 64 and the
        /// list to 65 bytes, which are then sent as one report.
        /// </summary>
        private void AddPixelToPacket(byte AND1, byte AND2, ref PixelPacket buffer)
        {
            if (buffer.PrCount == 0)
            {
                buffer.PrListByte.Add(0x00);
            }

            buffer.PrCount = buffer.PrCount + 2;

            buffer.PrListByte.Add(AND1);
            buffer.PrListByte.Add(AND2);
            
            if (buffer.PrCount == 64)
            {
                // The counter rises even when a report is not sent, so reports 1 to 1800 are
                // written and every later full report is only logged.
                if (++buffer.PPPrCount < 1801)
                {
                    classUSBport._UsbFileStream.WriteAsync(buffer.PrListByte.ToArray(), 0, 65);
                    Console.WriteLine("PrCount {0} Count {1} = {2}", buffer.PrCount, buffer.PrListByte.Count, buffer.PPPrCount);
                }
                else
                {
                    Console.WriteLine("PrCount {0} ", buffer.PPPrCount);
                }
                // A new list, not Clear, starts the next report. The next call then sees PrCount 0
                // and adds the leading 0x00 again.
                buffer.PrCount = 0;
                buffer.PrListByte = new List<byte>();
            };
        }

        /// <summary>
        /// Sends one colour pair repeated as a full frame of 65-byte reports. Each report gets a
        /// 0x00 first when its list is empty, then 32 pairs.
        /// </summary>
        private void WriteSolidFrame(byte B1, byte B2, ref ReportBuffer buffer)
        {
            for (int i = 0; i < 115200; i++)
            {
                if (buffer.Listbyte.Count == 0)
                {
                    buffer.Listbyte.Add(0x00);
                }

                buffer.Listbyte.Add(B1);
                buffer.Listbyte.Add(B2);

                // This ++i advances the counter a second time per pass. The loop therefore runs
                // 57600 times and adds 115200 bytes, or exactly 1800 reports of 32 pairs, with
                // nothing left over.
                if (++i % 1 == 0)
                {
                    if (buffer.Listbyte.Count == 65)
                    {
                        classUSBport._UsbFileStream.WriteAsync(buffer.Listbyte.ToArray(), 0, 65);
                        Console.WriteLine("Button_Click_WritePage ToArray {0}", BitConverter.ToString(buffer.Listbyte.ToArray()).Replace("-", " "));
                        // ToArray already made a copy for WriteAsync, so clearing the list does
                        // not change the bytes being written.
                        buffer.Listbyte.Clear();
                    }
                }
            }
        }
        //================================================
        static volatile bool _shouldStop;
        /// <summary>
        /// Opens the device, sends one 0x90 command and shows the reply, turned into text by
        /// USBby2st, in TextBlock50H. It then closes the device, so each click is a separate
        /// open-send-close cycle.
        /// </summary>
        private void Button_ClickH90(object sender, RoutedEventArgs e)
        {
            USBin(1);
            byte[] response =    USB_Fg(new byte[] { 0x00, 0x90, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 });
            TextBlock50H.Text = USBby2st(response);
            USBout();
        }

        static List<int> DeviceIndexes = new List<int>();

        //================================================
        internal TextBox PrintM;
        internal TextBox PrintM_2;
        internal Border BtnS_1;
        internal Border BtnS_2;
        internal Border BtnS_3;
        internal Border BtnS_4;
        internal Border BtnS_5;
        internal StackPanel GridS_1;
        internal TextBlock Eftxt;
        /// <summary>
        /// InitializeComponent gives Ef_0 to Ef_29 Tags 0 to 29 by position, and all of them share
        /// Ef_MouseDown.
        /// </summary>
        internal Border Ef_0;
        internal Border Ef_1;
        internal Border Ef_2;
        internal Border Ef_3;
        internal Border Ef_4;
        internal Border Ef_5;
        internal Border Ef_6;
        internal Border Ef_7;
        internal Border Ef_8;
        internal Border Ef_9;
        internal Border Ef_10;
        internal Border Ef_11;
        internal Border Ef_12;
        internal Border Ef_13;
        internal Border Ef_14;
        internal Border Ef_15;
        internal Border Ef_16;
        internal Border Ef_17;
        internal Border Ef_18;
        internal Border Ef_19;
        internal Border Ef_20;
        internal Border Ef_21;
        internal Border Ef_22;
        internal Border Ef_23;
        internal Border Ef_24;
        internal Border Ef_25;
        internal Border Ef_26;
        internal Border Ef_27;
        internal Border Ef_28;
        internal Border Ef_29;
        internal Slider Slider_Bri;
        internal Slider Slider_Spe;
        internal RadioButton Direction_Left;
        internal RadioButton Direction_Right;
        internal Grid GridS_2;
        internal StackPanel GridS_3;
        internal CheckBox Radio_1;
        internal CheckBox Radio_2;
        internal CheckBox Radio_3;
        internal CheckBox Radio_4;
        internal CheckBox Radio_5;
        internal CheckBox Radio_6;
        internal CheckBox Radio_7;
        internal CheckBox Radio_8;
        internal CheckBox Radio_9;
        internal CheckBox Radio_10;
        internal Border BorColor_1;
        internal Border BorColor_2;
        internal Border BorColor_3;
        internal Border BorColor_4;
        internal Border BorColor_5;
        internal Border BorColor_6;
        internal Border BorColor_7;
        internal Border BorColor_8;
        internal Border Border_Color;
        internal Slider Light10Bri;
        internal TextBlock BCno_1;
        internal TextBlock BCno_2;
        internal TextBlock BCno_3;
        internal TextBlock BCno_4;
        internal TextBlock BCno_5;
        internal TextBlock BCno_6;
        internal TextBlock BCno_7;
        internal TextBlock BCno_8;
        internal TextBlock BCno_9;
        internal TextBlock BCno_10;
        internal TextBlock BCno_11;
        internal TextBlock BCno_12;
        internal TextBlock BCno_13;
        internal TextBlock BCno_14;
        internal TextBlock BCno_15;
        internal TextBlock BCno_16;
        internal UniformGrid GridS_4;
        internal Image Bkimg;
        internal TextBox TextWord;
        internal Grid ADgrid;
        internal TextBlock TextAD;
        internal Image ImageAD;
        internal Grid GridS_5;
        internal TextBlock TextBlock50H;
        internal TextBlock TextBlock81HTy04;
        internal TextBlock TextBlock81HTy05;
        internal TextBox PrintM_3;
        internal StackPanel Grid_GIF;
        internal Image Image_GIF;
        internal Grid FileGrid;
        internal Grid FileMax;
        internal Border BorderFileImage;
        internal Image FileImage;
        internal Border BorderFileText1;
        internal TextBlock FileText1;
        internal Border BorderFileText2;
        internal TextBlock FileText2;
        internal TextBlock FileText3;
        internal ScrollViewer ScrollViewer_CPUID;
        internal StackPanel Grid_CPUID;
        internal TextBox Text_CPUID1;
        internal TextBox Text_CPUID2;
        internal TextBox Text_CPUID3;
        internal StackPanel FileSp;
        internal TextBox Text_FindPID;
        /// <summary>
        /// Holds the pass count that Button_ClickRUN parses; InitializeComponent starts it at "50".
        /// </summary>
        internal TextBox RUNtxt;
        internal Grid GridA;
        internal Grid GridB;
        internal TextBlock CPUDLLtxt;
        internal TextBox Wtext;

        /// <summary>
        /// Both steps are needed: setting Name alone does not register the element in the window's
        /// NameScope. RegisterName throws if a name is already registered, so each name can be
        /// passed in once.
        /// </summary>
        private T Named<T>(T element, string name) where T : FrameworkElement
        {
            element.Name = name;
            RegisterName(name, element);
            return element;
        }

        /// <summary>
        /// Makes a gray 40 by 24 block whose MouseDown goes to the given handler. It is used for
        /// the BtnS, Ef and BorColor blocks.
        /// </summary>
        private Border NewBorder(string name, MouseButtonEventHandler handler)
        {
            Border border = Named(new Border { Width = 40, Height = 24, Margin = new Thickness(2), Background = Brushes.Gray }, name);
            border.MouseDown += handler;
            return border;
        }

        /// <summary>
        /// Reads Color_b when called, so the number blocks take whatever brush Color_b holds at
        /// that moment.
        /// </summary>
        private TextBlock NewNumberText(string name, string text)
        {
            TextBlock block = Named(new TextBlock { Text = text, Margin = new Thickness(4), Background = Color_b }, name);
            block.MouseDown += TextBlock_MouseDown;
            return block;
        }

        /// <summary>
        /// The Tag tells the borders apart, because every file border shares the same four mouse
        /// handlers. InitializeComponent passes 1, 2 or 3.
        /// </summary>
        private Border NewFileBorder(string name, UIElement child, int tag)
        {
            Border border = Named(new Border { Margin = new Thickness(2), Background = Brushes.Transparent, Child = child, Tag = tag }, name);
            border.MouseMove += MouseMoveHandler;
            border.MouseDown += FileText2_MouseDown;
            border.MouseUp += FileText2_MouseUp;
            border.MouseLeave += FileText2_MouseLeave;
            return border;
        }

        /// <summary>
        /// The optional Tag lets one handler serve several buttons; for example, the CPU buttons
        /// pass 0, 1 and 2 to Button_ClickDLLCPU.
        /// </summary>
        private static Button NewButton(string content, RoutedEventHandler handler, object tag = null)
        {
            Button button = new Button { Content = content, Margin = new Thickness(2), Tag = tag };
            button.Click += handler;
            return button;
        }

        private static StackPanel Row(params UIElement[] children)
        {
            StackPanel row = new StackPanel { Orientation = Orientation.Horizontal };
            foreach (UIElement child in children)
                row.Children.Add(child);
            return row;
        }

        /// <summary>
        /// Installs a new NameScope before anything else, because Named's RegisterName needs one on
        /// the window. It then builds the sections top to bottom into one StackPanel.
        /// Light10Bri.Value is set to 10 after its handler is attached, so Light10Bri_ValueChanged
        /// runs during construction. ScrollViewer_CPUID wraps Grid_CPUID and is added before
        /// toolPanel, which stays outside it. The Direction radio buttons carry Tags 0 and 1, and
        /// the two Light buttons carry 1 and 0.
        /// </summary>
        public void InitializeComponent()
        {
            NameScope.SetNameScope(this, new NameScope());
            Loaded += Window_Loaded;

            StackPanel root = new StackPanel();

            PrintM = Named(new TextBox(), "PrintM");
            PrintM_2 = Named(new TextBox(), "PrintM_2");
            root.Children.Add(PrintM);
            root.Children.Add(PrintM_2);

            BtnS_1 = NewBorder("BtnS_1", BtnS_1_MouseDown);
            BtnS_2 = NewBorder("BtnS_2", BtnS_2_MouseDown);
            BtnS_3 = NewBorder("BtnS_3", BtnS_3_MouseDown);
            BtnS_4 = NewBorder("BtnS_4", BtnS_4_MouseDown);
            BtnS_5 = NewBorder("BtnS_5", BtnS_5_MouseDown);
            root.Children.Add(Row(BtnS_1, BtnS_2, BtnS_3, BtnS_4, BtnS_5));

            GridS_1 = Named(new StackPanel(), "GridS_1");
            Eftxt = Named(new TextBlock(), "Eftxt");
            GridS_1.Children.Add(Eftxt);
            Ef_0 = NewBorder("Ef_0", Ef_MouseDown);
            Ef_1 = NewBorder("Ef_1", Ef_MouseDown);
            Ef_2 = NewBorder("Ef_2", Ef_MouseDown);
            Ef_3 = NewBorder("Ef_3", Ef_MouseDown);
            Ef_4 = NewBorder("Ef_4", Ef_MouseDown);
            Ef_5 = NewBorder("Ef_5", Ef_MouseDown);
            Ef_6 = NewBorder("Ef_6", Ef_MouseDown);
            Ef_7 = NewBorder("Ef_7", Ef_MouseDown);
            Ef_8 = NewBorder("Ef_8", Ef_MouseDown);
            Ef_9 = NewBorder("Ef_9", Ef_MouseDown);
            Ef_10 = NewBorder("Ef_10", Ef_MouseDown);
            Ef_11 = NewBorder("Ef_11", Ef_MouseDown);
            Ef_12 = NewBorder("Ef_12", Ef_MouseDown);
            Ef_13 = NewBorder("Ef_13", Ef_MouseDown);
            Ef_14 = NewBorder("Ef_14", Ef_MouseDown);
            Ef_15 = NewBorder("Ef_15", Ef_MouseDown);
            Ef_16 = NewBorder("Ef_16", Ef_MouseDown);
            Ef_17 = NewBorder("Ef_17", Ef_MouseDown);
            Ef_18 = NewBorder("Ef_18", Ef_MouseDown);
            Ef_19 = NewBorder("Ef_19", Ef_MouseDown);
            Ef_20 = NewBorder("Ef_20", Ef_MouseDown);
            Ef_21 = NewBorder("Ef_21", Ef_MouseDown);
            Ef_22 = NewBorder("Ef_22", Ef_MouseDown);
            Ef_23 = NewBorder("Ef_23", Ef_MouseDown);
            Ef_24 = NewBorder("Ef_24", Ef_MouseDown);
            Ef_25 = NewBorder("Ef_25", Ef_MouseDown);
            Ef_26 = NewBorder("Ef_26", Ef_MouseDown);
            Ef_27 = NewBorder("Ef_27", Ef_MouseDown);
            Ef_28 = NewBorder("Ef_28", Ef_MouseDown);
            Ef_29 = NewBorder("Ef_29", Ef_MouseDown);
            GridS_1.Children.Add(Row(Ef_0, Ef_1, Ef_2, Ef_3, Ef_4, Ef_5, Ef_6, Ef_7, Ef_8, Ef_9));
            GridS_1.Children.Add(Row(Ef_10, Ef_11, Ef_12, Ef_13, Ef_14, Ef_15, Ef_16, Ef_17, Ef_18, Ef_19));
            GridS_1.Children.Add(Row(Ef_20, Ef_21, Ef_22, Ef_23, Ef_24, Ef_25, Ef_26, Ef_27, Ef_28, Ef_29));
            Border[] efBorders = { Ef_0, Ef_1, Ef_2, Ef_3, Ef_4, Ef_5, Ef_6, Ef_7, Ef_8, Ef_9, Ef_10, Ef_11, Ef_12, Ef_13, Ef_14,
                Ef_15, Ef_16, Ef_17, Ef_18, Ef_19, Ef_20, Ef_21, Ef_22, Ef_23, Ef_24, Ef_25, Ef_26, Ef_27, Ef_28, Ef_29 };
            for (int ef = 0; ef < efBorders.Length; ef++)
                efBorders[ef].Tag = ef;
            Slider_Bri = Named(new Slider(), "Slider_Bri");
            Slider_Bri.ValueChanged += Brig_ValueChanged;
            Slider_Spe = Named(new Slider(), "Slider_Spe");
            Slider_Spe.ValueChanged += Speed_ValueChanged;
            GridS_1.Children.Add(Slider_Bri);
            GridS_1.Children.Add(Slider_Spe);
            Direction_Left = Named(new RadioButton { Content = "Left", Tag = 0 }, "Direction_Left");
            Direction_Left.Checked += RadioButton_Checked;
            Direction_Right = Named(new RadioButton { Content = "Right", Tag = 1 }, "Direction_Right");
            Direction_Right.Checked += RadioButton_Checked;
            GridS_1.Children.Add(Row(Direction_Left, Direction_Right));
            root.Children.Add(GridS_1);

            GridS_2 = Named(new Grid(), "GridS_2");
            root.Children.Add(GridS_2);

            GridS_3 = Named(new StackPanel(), "GridS_3");
            GridS_3.Children.Add(Row(
                NewButton("Light 1", RadioLightButton_Click, 1),
                NewButton("Light 2", RadioLightButton_Click, 0)));
            Radio_1 = Named(new CheckBox { Content = "1" }, "Radio_1");
            Radio_2 = Named(new CheckBox { Content = "2" }, "Radio_2");
            Radio_3 = Named(new CheckBox { Content = "3" }, "Radio_3");
            Radio_4 = Named(new CheckBox { Content = "4" }, "Radio_4");
            Radio_5 = Named(new CheckBox { Content = "5" }, "Radio_5");
            Radio_6 = Named(new CheckBox { Content = "6" }, "Radio_6");
            Radio_7 = Named(new CheckBox { Content = "7" }, "Radio_7");
            Radio_8 = Named(new CheckBox { Content = "8" }, "Radio_8");
            Radio_9 = Named(new CheckBox { Content = "9" }, "Radio_9");
            Radio_10 = Named(new CheckBox { Content = "10" }, "Radio_10");
            GridS_3.Children.Add(Row(Radio_1, Radio_2, Radio_3, Radio_4, Radio_5, Radio_6, Radio_7, Radio_8, Radio_9, Radio_10));
            BorColor_1 = NewBorder("BorColor_1", ColorBlock_MouseDown);
            BorColor_2 = NewBorder("BorColor_2", ColorBlock_MouseDown);
            BorColor_3 = NewBorder("BorColor_3", ColorBlock_MouseDown);
            BorColor_4 = NewBorder("BorColor_4", ColorBlock_MouseDown);
            BorColor_5 = NewBorder("BorColor_5", ColorBlock_MouseDown);
            BorColor_6 = NewBorder("BorColor_6", ColorBlock_MouseDown);
            BorColor_7 = NewBorder("BorColor_7", ColorBlock_MouseDown);
            BorColor_8 = NewBorder("BorColor_8", ColorBlock_MouseDown);
            GridS_3.Children.Add(Row(BorColor_1, BorColor_2, BorColor_3, BorColor_4, BorColor_5, BorColor_6, BorColor_7, BorColor_8));
            Border_Color = Named(new Border { Width = 40, Height = 24, Margin = new Thickness(2) }, "Border_Color");
            GridS_3.Children.Add(Border_Color);
            Light10Bri = Named(new Slider(), "Light10Bri");
            Light10Bri.ValueChanged += Light10Bri_ValueChanged;
            Light10Bri.Value = 10;
            GridS_3.Children.Add(Light10Bri);
            BCno_1 = NewNumberText("BCno_1", "1");
            BCno_2 = NewNumberText("BCno_2", "2");
            BCno_3 = NewNumberText("BCno_3", "3");
            BCno_4 = NewNumberText("BCno_4", "4");
            BCno_5 = NewNumberText("BCno_5", "5");
            BCno_6 = NewNumberText("BCno_6", "6");
            BCno_7 = NewNumberText("BCno_7", "7");
            BCno_8 = NewNumberText("BCno_8", "8");
            BCno_9 = NewNumberText("BCno_9", "9");
            BCno_10 = NewNumberText("BCno_10", "10");
            BCno_11 = NewNumberText("BCno_11", "11");
            BCno_12 = NewNumberText("BCno_12", "12");
            BCno_13 = NewNumberText("BCno_13", "13");
            BCno_14 = NewNumberText("BCno_14", "14");
            BCno_15 = NewNumberText("BCno_15", "15");
            BCno_16 = NewNumberText("BCno_16", "16");
            GridS_3.Children.Add(Row(BCno_1, BCno_2, BCno_3, BCno_4, BCno_5, BCno_6, BCno_7, BCno_8));
            GridS_3.Children.Add(Row(BCno_9, BCno_10, BCno_11, BCno_12, BCno_13, BCno_14, BCno_15, BCno_16));
            GridS_3.Children.Add(Row(
                NewButton("Start", LightStartButton_Click),
                NewButton("Set", LightSet1Button_Click),
                NewButton("Stop", LightStopButton_Click),
                NewButton("Loop 1", LightSetLoopButton_Click),
                NewButton("Loop 2", LightSetLoopButton_Click),
                NewButton("Loop 3", LightSetLoopButton_Click)));
            root.Children.Add(GridS_3);

            GridS_4 = Named(new UniformGrid { Columns = 1 }, "GridS_4");
            Bkimg = Named(new Image(), "Bkimg");
            GridS_4.Children.Add(Bkimg);
            GridS_4.Children.Add(NewButton("Image", Button_Click_Img));
            TextWord = Named(new TextBox(), "TextWord");
            GridS_4.Children.Add(TextWord);
            GridS_4.Children.Add(NewButton("Word", Button_Click_Word));
            GridS_4.Children.Add(Row(
                NewButton("LCD Start", Button_Click_LCD_str),
                NewButton("LCD Set", Button_Click_LCD_set),
                NewButton("LCD Stop", Button_Click_LCD_stp)));
            GridS_4.Children.Add(Row(
                NewButton("0", Button_Click_LCD_Di),
                NewButton("90", Button_Click_LCD_Di),
                NewButton("180", Button_Click_LCD_Di),
                NewButton("270", Button_Click_LCD_Di)));
            ADgrid = Named(new Grid(), "ADgrid");
            TextAD = Named(new TextBlock(), "TextAD");
            ImageAD = Named(new Image(), "ImageAD");
            StackPanel adPanel = new StackPanel();
            adPanel.Children.Add(TextAD);
            adPanel.Children.Add(NewButton("AD", Button_Click_AD));
            adPanel.Children.Add(ImageAD);
            ADgrid.Children.Add(adPanel);
            GridS_4.Children.Add(ADgrid);
            root.Children.Add(GridS_4);

            GridS_5 = Named(new Grid(), "GridS_5");
            StackPanel testPanel = new StackPanel();
            TextBlock50H = Named(new TextBlock(), "TextBlock50H");
            testPanel.Children.Add(Row(NewButton("50H", Button_Click50H), TextBlock50H));
            TextBlock81HTy04 = Named(new TextBlock(), "TextBlock81HTy04");
            testPanel.Children.Add(Row(NewButton("81H 04", Button_Click81HTy04), TextBlock81HTy04));
            testPanel.Children.Add(Row(
                NewButton("1", Button_Click81HTy04, 1),
                NewButton("2", Button_Click81HTy04, 2),
                NewButton("3", Button_Click81HTy04, 3),
                NewButton("4", Button_Click81HTy04, 4),
                NewButton("5", Button_Click81HTy04, 5),
                NewButton("6", Button_Click81HTy04, 6),
                NewButton("7", Button_Click81HTy04, 7),
                NewButton("8", Button_Click81HTy04, 8)));
            TextBlock81HTy05 = Named(new TextBlock(), "TextBlock81HTy05");
            testPanel.Children.Add(Row(NewButton("81H 05", Button_Click81HTy05), TextBlock81HTy05));
            PrintM_3 = Named(new TextBox(), "PrintM_3");
            testPanel.Children.Add(PrintM_3);
            testPanel.Children.Add(NewButton("90H", Button_ClickH90));
            GridS_5.Children.Add(testPanel);
            root.Children.Add(GridS_5);

            Grid_GIF = Named(new StackPanel(), "Grid_GIF");
            Image_GIF = Named(new Image(), "Image_GIF");
            Grid_GIF.Children.Add(Image_GIF);
            root.Children.Add(Grid_GIF);

            FileGrid = Named(new Grid(), "FileGrid");
            FileMax = Named(new Grid(), "FileMax");
            StackPanel filePanel = new StackPanel();
            FileImage = Named(new Image(), "FileImage");
            BorderFileImage = NewFileBorder("BorderFileImage", FileImage, 3);
            FileText1 = Named(new TextBlock(), "FileText1");
            BorderFileText1 = NewFileBorder("BorderFileText1", FileText1, 1);
            FileText2 = Named(new TextBlock(), "FileText2");
            BorderFileText2 = NewFileBorder("BorderFileText2", FileText2, 2);
            FileText3 = Named(new TextBlock(), "FileText3");
            filePanel.Children.Add(BorderFileImage);
            filePanel.Children.Add(BorderFileText1);
            filePanel.Children.Add(BorderFileText2);
            filePanel.Children.Add(FileText3);
            FileMax.Children.Add(filePanel);
            FileGrid.Children.Add(FileMax);
            root.Children.Add(FileGrid);

            Grid_CPUID = Named(new StackPanel(), "Grid_CPUID");
            Text_CPUID1 = Named(new TextBox(), "Text_CPUID1");
            Text_CPUID2 = Named(new TextBox(), "Text_CPUID2");
            Text_CPUID3 = Named(new TextBox(), "Text_CPUID3");
            Grid_CPUID.Children.Add(Text_CPUID1);
            Grid_CPUID.Children.Add(Text_CPUID2);
            Grid_CPUID.Children.Add(Text_CPUID3);
            FileSp = Named(new StackPanel(), "FileSp");
            Grid_CPUID.Children.Add(FileSp);
            // The tool rows stay outside ScrollViewer_CPUID, which CPU 3 and Open GIF 2 hide.
            StackPanel toolPanel = new StackPanel();
            Text_FindPID = Named(new TextBox { Text = FindPID }, "Text_FindPID");
            toolPanel.Children.Add(Text_FindPID);
            toolPanel.Children.Add(Row(
                NewButton("Link", Button_Click_Link),
                NewButton("FW", Button_ClickFW)));
            toolPanel.Children.Add(Row(
                NewButton("Bubble Init", Button_ClickBubbleInit),
                NewButton("Bubble", Button_ClickBubble),
                NewButton("Bubble Off", Button_ClickBubbleOff)));
            toolPanel.Children.Add(Row(
                NewButton("CPU 1", Button_ClickDLLCPU, 0),
                NewButton("CPU 2", Button_ClickDLLCPU, 1),
                NewButton("CPU 3", Button_ClickDLLCPU, 2)));
            RUNtxt = Named(new TextBox { Width = 80, Text = "50" }, "RUNtxt");
            toolPanel.Children.Add(Row(RUNtxt, NewButton("RUN", Button_ClickRUN)));
            GridA = Named(new Grid(), "GridA");
            GridB = Named(new Grid(), "GridB");
            CPUDLLtxt = Named(new TextBlock(), "CPUDLLtxt");
            GridB.Children.Add(CPUDLLtxt);
            GridA.Children.Add(GridB);
            Grid_CPUID.Children.Add(GridA);
            toolPanel.Children.Add(Row(
                NewButton("Write", Button_Click_Write),
                NewButton("Read", Button_Click_Read)));
            Wtext = Named(new TextBox(), "Wtext");
            toolPanel.Children.Add(Wtext);
            toolPanel.Children.Add(Row(
                NewButton("LCD Image", Button_Click_LCDImg),
                NewButton("LCD Text", Button_Click_LCDText),
                NewButton("LCD 22", Button_Click_LCD22)));
            Slider imageSlider = new Slider();
            imageSlider.ValueChanged += Slider_ValueChanged_Img;
            toolPanel.Children.Add(imageSlider);
            toolPanel.Children.Add(Row(
                NewButton("Open GIF 1", Button_Click_OpenGif, 0),
                NewButton("Open GIF 2", Button_Click_OpenGif, 1)));
            toolPanel.Children.Add(Row(
                NewButton("Write 2", Button_Click_Write2),
                NewButton("Read 2", Button_Click_Read2),
                NewButton("Stop 2", Button_Click_Stop2)));
            toolPanel.Children.Add(Row(
                NewButton("Bitmap 1", Button_Click_Bitmap),
                NewButton("Bitmap 2", Button_Click_Bitmap)));
            toolPanel.Children.Add(Row(
                NewButton("Write Page", Button_Click_WritePage),
                NewButton("Read Page", Button_Click_ReadPage),
                NewButton("Start Page", Button_Click_StartPage),
                NewButton("Start Page 1", Button_Click_StartPage1),
                NewButton("Buffer", Button_Click_Buffer)));
            ScrollViewer_CPUID = Named(new ScrollViewer { Content = Grid_CPUID }, "ScrollViewer_CPUID");
            root.Children.Add(ScrollViewer_CPUID);
            root.Children.Add(toolPanel);

            Content = new ScrollViewer { Content = root };
        }
    }
}
