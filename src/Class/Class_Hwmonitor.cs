/*
 * Reads hardware sensor values through a native DLL and keeps the latest ones in public properties
 * for the home window. Init loads the library. Init_LoadData then works on a pool task: it lists
 * the devices, keeps one index each for processor, display adapter, mainboard, drive and memory
 * devices, and starts two passes posted to the window's UI thread, a single faster one and an
 * endless one. Each pass calls the GetData_ methods one after another with delays between them;
 * each call stores a value in a property or adds to the fan list. HwmDll_ThreadStop and
 * HwmAC_ThreadStart_Loop end and resume the endless pass through two shared events and a running
 * flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace TortaVik.Class
{
    public class Class_Hwmonitor
    {
        /// <summary>
        /// Window read from application properties in the constructor; used for logging, for its
        /// dispatcher, and to refresh the menu after devices load.
        /// </summary>
        Windows_01Home.Window01Home win01;
        public Class_Hwmonitor()
        {
            // The home window must already be stored under "WindowHome" before this class is
            // built; an absent key leaves win01 null, so the first log call fails, and an object
            // of another type makes this cast throw.
            win01 = (Windows_01Home.Window01Home)Application.Current.Properties["WindowHome"];
        }

        //CPU2 library function declaration statements used by the DLL
        [DllImport("CPUIDTestMFC.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        public extern static bool CPU2_Init();
        /// <summary>
        /// Called by Init only after CPU2_Init returned false, filling the two error fields through
        /// out parameters.
        /// </summary>
        [DllImport("CPUIDTestMFC.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        public extern static void CPU2_InitError(out int Errorcode, out int Extended);
        [DllImport("CPUIDTestMFC.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        public extern static void CPU2_Stop();
        [DllImport("CPUIDTestMFC.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        public extern static int CPU2_GetNumberOfDevices();
        [DllImport("CPUIDTestMFC.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        public extern static int CPU2_GetDeviceClass(int DevIndexID);
        [DllImport("CPUIDTestMFC.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        public extern static IntPtr CPU2_GetDeviceName(int DevIndexID);
        /// <summary>
        /// The caller passes a StringBuilder whose capacity sets the size of the buffer the
        /// marshaller hands to the native call; await_Init_LoadData uses 512 characters.
        /// </summary>
        [DllImport("CPUIDTestMFC.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        public extern static void CPU2_GetDeviceName_V2(int DevIndexID, StringBuilder stringBuilder);
        [DllImport("CPUIDTestMFC.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        public extern static int CPU2_GetNumberOfSensors(int DevIndexID, int Mode);
        [DllImport("CPUIDTestMFC.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        public extern static void CPU2_GetGetSensorInfos(int NoIndex, int sensor_index, int Mode, out uint sensor_id,
                                IntPtr szName, out uint raw_value, out float fValue, out float fMinValue, out float fMaxValue);
        /// <summary>
        /// The form every GetData_ method uses: device index, sensor index and mode select one
        /// sensor, the name arrives in the StringBuilder and the readings in the out values; on
        /// false the callers leave their properties unchanged.
        /// </summary>
        [DllImport("CPUIDTestMFC.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        public extern static bool CPU2_GetGetSensorInfos_V2(int NoIndex, int sensor_index, int Mode, out uint sensor_id,
                                StringBuilder szName, out uint raw_value, out float fValue, out float fMinValue, out float fMaxValue);

        /// <summary>
        /// Result of the last Init call; Stop_await sets it to false after CPU2_Stop.
        /// </summary>
        public bool Bool_HwmDll = false;
        /// <summary>
        /// Filled by CPU2_InitError only when Init fails; Init zeroes both first, so a success
        /// leaves 0 rather than codes from an earlier failure.
        /// </summary>
        public int InitErrorcode = 0;
        public int InitExtended = 0;
        //hwm variable
        private int Hwm_DelayTime_500ms = 500;
        /// <summary>
        /// Gap after each read in the endless loop and after each full pass; the first pass uses
        /// the 500 ms value between its reads instead.
        /// </summary>
        private int Hwm_DelayTime_1s = 1000;
        //hwmonitor variable
        public List<HwmDevice> LHwmDevices = new List<HwmDevice>();
        /// <summary>
        /// Short-lived thread that only posts a pass to the UI dispatcher; replaced on each
        /// HwmAC_ThreadStart.
        /// </summary>
        Thread HwmDll_thread;
        /// <summary>
        /// Set by every HwmAC_ThreadStart, including the one for the first pass, and cleared only
        /// when the endless loop sees the shutdown event and exits.
        /// </summary>
        public bool HwmDll_thread_OnBool = false;
        /// <summary>
        /// Signalled to make the endless loop exit at the top of its next cycle; the loop tests it
        /// with a zero timeout, so that check never blocks.
        /// </summary>
        ManualResetEvent Hwm_ShutDownEvent = new ManualResetEvent(false);
        /// <summary>
        /// Created signalled; the loop waits on it before each cycle, so leaving it reset would
        /// hold the loop, and the thread running it, at that wait.
        /// </summary>
        ManualResetEvent Hwm_PauseEvent = new ManualResetEvent(true);
        // hwm variable
        /// <summary>
        /// hwm
        /// </summary>
        public int DEVICE_UNKNOWN = 0;
        /// <summary>
        /// Public copies of the class values below; the switch statements use the private constants
        /// because case labels must be compile-time constants, which these mutable fields are not.
        /// </summary>
        public int DEVICE_PCI = 0x0001;
        public int DEVICE_SMBUS = 0x0002;
        public int DEVICE_PROCESSOR = 0x0004;
        public int DEVICE_LPCIO = 0x0008;
        public int DEVICE_DRIVE = 0x0010;
        public int DEVICE_DISPLAY_ADAPTER = 0x0020;
        public int DEVICE_HID = 0x0040;
        public int DEVICE_BATTERY = 0x0080;
        public int DEVICE_MAINBOARD = 0x0400;
        public int DEVICE_MEMORY_MODULE = 0x0800;
        public int DEVICE_PSU = 0x1000;
        public int DEVICE_WATERCOOLER = 0x4000;

        /// <summary>
        /// Device Class
        /// </summary>
        private const int CLASS_DEVICE_UNKNOWN = 0;
        /// <summary>
        /// Values that the result of CPU2_GetDeviceClass is compared against; each is matched
        /// exactly, not tested as a bit flag.
        /// </summary>
        private const int CLASS_DEVICE_PCI = 0x0001;
        private const int CLASS_DEVICE_SMBUS = 0x0002;
        private const int CLASS_DEVICE_PROCESSOR = 0x0004;
        private const int CLASS_DEVICE_LPCIO = 0x0008;
        private const int CLASS_DEVICE_DRIVE = 0x0010;
        private const int CLASS_DEVICE_DISPLAY_ADAPTER = 0x0020;
        private const int CLASS_DEVICE_HID = 0x0040;
        private const int CLASS_DEVICE_BATTERY = 0x0080;
        private const int CLASS_DEVICE_MAINBOARD = 0x0400;
        private const int CLASS_DEVICE_MEMORY_MODULE = 0x0800;
        private const int CLASS_DEVICE_PSU = 0x1000;
        private const int CLASS_DEVICE_WATERCOOLER = 0x4000;

        /// <summary>
        /// Init hwm DLL
        /// </summary>
        public bool Init()
        {
            // Cleared first so codes from an earlier failed call do not outlive a later success.
            InitErrorcode = 0;
            InitExtended = 0;
            Bool_HwmDll = CPU2_Init();
            win01.class_Log.v("Hwm Init " + Bool_HwmDll);
            if (!Bool_HwmDll)
                CPU2_InitError(out InitErrorcode, out InitExtended);
            return Bool_HwmDll;
        }
        /// <summary>
        /// STOP
        /// </summary>
        public void Stop()
        {
            // Returns at once; CPU2_Stop runs on a pool thread, so Bool_HwmDll may still be true
            // when Stop returns.
            Task.Run(async () =>
            {
                try
                {
                    // The inner task runs Stop_await on the default scheduler; awaiting it routes
                    // any exception from the native call to the catch below, which only prints it.
                    Task<int> task = new Task<int>(Stop_await);
                    task.Start();
                    int i = await task;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            });
        }
        private int Stop_await()
        {
            CPU2_Stop();
            Bool_HwmDll = false;
            return 0;
        }
        /// <summary>
        /// 啟動在背景整理設備ID和資訊
        /// </summary>
        public void Init_LoadData()
        {
            // Returns at once; listing devices and starting both passes happen on a pool thread,
            // and any exception is only printed.
            Task.Run(async () =>
            {
                try
                {
                    Task<int> task = new Task<int>(await_Init_LoadData);
                    task.Start();
                    int i = await task;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            });
        }

        /// <summary>
        /// 整理設備ID和資訊
        /// </summary>
        private int await_Init_LoadData()
        {
            // Replaced, not cleared, so a repeated load starts from an empty device list.
            LHwmDevices = new List<HwmDevice>();
            // -1 until a device of that class is found, so a missing device's reads fail.
            Index_CPU = Index_GPU = Index_MB = Index_DEV = Index_MEM = -1;
            // Devices are addressed by index 0 to count-1; a count of 0 or less skips the loop and
            // leaves every Index_ value at -1.
            int NumberOfDevices = CPU2_GetNumberOfDevices();
            // One 512-character buffer is reused for every device name; ToString copies the name
            // out before the next call overwrites it.
            StringBuilder stringBuilder = new StringBuilder(512);
            for (int i = 0; i < NumberOfDevices; i++)
            {
                int devClassID = CPU2_GetDeviceClass(i);
                // The name is read for every device, even one whose class is rejected on the next
                // line.
                CPU2_GetDeviceName_V2(i, stringBuilder);
                // Only classes listed in DeviceClass_sw are kept; e.g. a class value of 0x0003
                // matches no case and the device is skipped.
                if (DeviceClass_sw(devClassID))
                {
                    LHwmDevices.Add(new HwmDevice(i, devClassID, stringBuilder.ToString()));
                    // With two devices of one class, the later index overwrites the earlier, so
                    // the highest-index device of each class is the one the passes read.
                    IndexClassID(devClassID, i, stringBuilder.ToString());
                }
            }
            // Orders the list by class value, e.g. processor 0x0004 before display adapter 0x0020
            // before mainboard 0x0400; List.Sort is not stable, so devices of the same class may
            // change order.
            LHwmDevices.Sort(delegate (HwmDevice x, HwmDevice y)
            {
                return x.DevClassID.CompareTo(y.DevClassID);
            });
            // Both fan lists must exist before the first pass starts, because the GetData_ methods
            // add to hwmItemsFan and the loop compares counts against hwmItemsFanPrint.
            hwmItemsFan = new List<HwmModeItem>();
            hwmItemsFanPrint = new List<HwmModeItem>();
            HwmAC_ThreadStart(AsyncHwmAC_1);
            // Invoke blocks this pool thread until the menu refresh has run on the UI thread, so
            // the endless loop is started only after the refresh.
            win01.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(() =>
            {
                win01.SETxVIEW_HwmMenu_T();
            }));
            // The endless loop starts while the first pass is still in its delays, so the two
            // interleave on the UI thread for about 11 s; this second start replaces the events,
            // which the first pass never reads.
            HwmAC_ThreadStart(AsyncHwmAC_Loop);

            return 0;
        }

        /// <summary>
        /// 儲存設備ID
        /// </summary>
        private void IndexClassID(int Class, int Index, string name)
        {
            // Classes without a case here, such as PCI, SMBUS or HID, stay in LHwmDevices but get
            // no index, so no pass reads them.
            switch (Class)
            {
                case CLASS_DEVICE_DISPLAY_ADAPTER:
                    Index_GPU = Index;
                    GPU_NAME = name;
                    break;
                case CLASS_DEVICE_MAINBOARD:
                    Index_MB = Index;
                    MB_NAME = name;
                    break;
                case CLASS_DEVICE_PROCESSOR:
                    Index_CPU = Index;
                    CPU_NAME = name;
                    break;
                case CLASS_DEVICE_DRIVE:
                    Index_DEV = Index;
                    DEVICE_NAME = name;
                    break;
                case CLASS_DEVICE_MEMORY_MODULE:
                    Index_MEM = Index;
                    MEM_NAME = name;
                    break;
            }
        }
        /// <summary>
        /// CPU
        /// </summary>
        private int Index_CPU { get; set; }
        /// <summary>
        /// Index_CPU and the other Index_ values are -1 when no device of that class was found, so
        /// reads then fail.
        /// </summary>
        public string CPU_NAME { get; set; }
        /// <summary>
        /// The float properties keep their last successful reading; a failed read leaves the old
        /// value, and before any read they are 0.
        /// </summary>
        public float CPU_VOL { get; set; }
        public float CPU_TEM { get; set; }
        public float CPU_POW { get; set; }
        public float CPU_UTI { get; set; }
        public float CPU_SPE { get; set; }
        /// <summary>
        /// GPU
        /// </summary>
        private int Index_GPU { get; set; }
        public string GPU_NAME { get; set; }
        public float GPU_TEM { get; set; }
        public float GPU_UTI { get; set; }
        public float GPU_SPE { get; set; }
        /// <summary>
        /// MB
        /// </summary>
        private int Index_MB { get; set; }
        public string MB_NAME { get; set; }
        public float MB_VOL { get; set; }
        public float MB_TEM { get; set; }
        public float MB_UTI { get; set; }
        /// <summary>
        /// DEV
        /// </summary>
        private int Index_DEV { get; set; }
        public string DEVICE_NAME { get; set; }
        public float DEV_TEM { get; set; }
        public float DEV_UTI { get; set; }
        public float DEV_SPE { get; set; }
        /// <summary>
        /// MEM
        /// </summary>
        private int Index_MEM { get; set; }
        public string MEM_NAME { get; set; }

        public float MEM_UTI { get; set; }
        public float MEM_SPE { get; set; }

        /// <summary>
        /// Rebuilt each loop cycle from modes 4 and 12; hwmItemsFanPrint holds the list meant for
        /// display.
        /// </summary>
        public List<HwmModeItem> hwmItemsFan { get; set; }
        public List<HwmModeItem> hwmItemsFanPrint { get; set; }

        /// <summary>
        /// 停止監控讀取
        /// </summary>
        public void HwmDll_ThreadStop()
        {
            // Reset followed by Set leaves the pause event signalled, so a loop waiting on it is
            // let through to reach the shutdown check.
            Hwm_PauseEvent.Reset();
            Hwm_PauseEvent.Set();
            // The loop tests this only at the top of a cycle, so it ends after the current cycle's
            // delays finish, up to about 21 s with 1 s gaps; until then HwmDll_thread_OnBool stays
            // true.
            Hwm_ShutDownEvent.Set();
        }
        /// <summary>
        /// 繼續監控讀取
        /// </summary>
        public void HwmAC_ThreadStart_Loop()
        {
            // A loop still running (stopped less than a cycle ago, or never stopped) has its
            // shutdown signal cleared and goes on, so no second loop starts. Otherwise starting
            // anew builds fresh events, so an earlier shutdown signal does not end the new loop.
            if (HwmDll_thread_OnBool)
            {
                Hwm_ShutDownEvent.Reset();
                return;
            }
            HwmAC_ThreadStart(AsyncHwmAC_Loop);
        }
        private void HwmAC_ThreadStart(Action action)
        {
            // The events are replaced, not reset; a running loop reads these fields every cycle,
            // so HwmAC_ThreadStart_Loop starts no loop while one is running.
            Hwm_ShutDownEvent = new ManualResetEvent(false);
            Hwm_PauseEvent = new ManualResetEvent(true);
            //產生執行序緒
            HwmDll_thread = new Thread(new ThreadStart(() =>
            {
                // The action is posted to the window's dispatcher, so it runs on the UI thread;
                // this thread only runs its own message loop, until the shutdown queued here.
                win01.Dispatcher.BeginInvoke(action);
                Dispatcher.CurrentDispatcher.BeginInvokeShutdown(DispatcherPriority.Normal);
                Dispatcher.Run();
            }));
            HwmDll_thread.SetApartmentState(ApartmentState.STA);
            // Background, so this thread does not keep the process alive.
            HwmDll_thread.IsBackground = true;
            HwmDll_thread.Start();
            // Set as soon as the thread starts, before the posted pass has begun running.
            HwmDll_thread_OnBool = true;
        }
        /// <summary>
        /// 第一次讀取hwm
        /// </summary>
        private async void AsyncHwmAC_1()
        {
            // Reads the same sensors as the loop in the same order but with 500 ms gaps: 20 reads
            // take about 10 s, then 1 s more before the log line.
            int Time = Hwm_DelayTime_500ms;
            GetData_CPU(Index_CPU, 1);
            await Task.Delay(Time);
            GetData_CPU(Index_CPU, 2);
            await Task.Delay(Time);
            GetData_CPU(Index_CPU, 11);
            await Task.Delay(Time);
            GetData_CPU(Index_CPU, 32);
            await Task.Delay(Time);
            GetData_CPU(Index_CPU, 34);
            await Task.Delay(Time);
            GetData_GPU(Index_GPU, 2);
            await Task.Delay(Time);
            GetData_GPU(Index_GPU, 32);
            await Task.Delay(Time);
            GetData_GPU(Index_GPU, 34);
            await Task.Delay(Time);
            GetData_MB(Index_MB, 1);
            await Task.Delay(Time);
            GetData_MB(Index_MB, 2);
            await Task.Delay(Time);
            GetData_MB(Index_MB, 32);
            await Task.Delay(Time);
            GetData_DEV(Index_DEV, 2);
            await Task.Delay(Time);
            GetData_DEV(Index_DEV, 32);
            await Task.Delay(Time);
            GetData_DEV(Index_DEV, 34);
            await Task.Delay(Time);
            // Fan readings go into the hwmItemsFan list created in await_Init_LoadData; this pass
            // does not create a new one.
            GetData_CPU(Index_CPU, 4);
            await Task.Delay(Time);
            GetData_CPU(Index_CPU, 12);
            await Task.Delay(Time);
            GetData_GPU(Index_GPU, 4);
            await Task.Delay(Time);
            GetData_GPU(Index_GPU, 12);
            await Task.Delay(Time);
            GetData_MB(Index_MB, 4);
            await Task.Delay(Time);
            GetData_MB(Index_MB, 12);
            await Task.Delay(Time);
            // Assigns the same list object, not a copy, so later adds to hwmItemsFan show in
            // hwmItemsFanPrint until the loop replaces hwmItemsFan.
            hwmItemsFanPrint = hwmItemsFan;
            await Task.Delay(Hwm_DelayTime_1s);
            win01.class_Log.v("Hwm AsyncHwmAC_1 Start");
        }
        /// <summary>
        /// 定時讀入
        /// </summary>
        private async void AsyncHwmAC_Loop()
        {
            win01.class_Log.v("Hwm AsyncHwmAC_Loop Start");
            int Time = Hwm_DelayTime_1s;

            while (true)
            {
                // Runs on the UI thread that executes this loop; the event is created signalled
                // and HwmDll_ThreadStop leaves it signalled, so in the code here this wait passes
                // at once.
                Hwm_PauseEvent.WaitOne(Timeout.Infinite); // pause

                // The zero timeout only tests the event; a shutdown signalled mid-cycle is noticed
                // here at the start of the next cycle.
                if (Hwm_ShutDownEvent.WaitOne(0))
                { // exit
                    // Cleared before breaking so that HwmAC_ThreadStart_Loop starts a fresh loop
                    // next time instead of only resetting the event.
                    HwmDll_thread_OnBool = false;
                    win01.class_Log.v("Hwm AsyncHwmAC_Loop Stop");
                    break;
                }
                // Each GetData_ call stores its value as it runs, so readers see a cycle's values
                // change one by one, about a second apart.
                GetData_CPU(Index_CPU, 1);
                await Task.Delay(Time);
                GetData_CPU(Index_CPU, 2);
                await Task.Delay(Time);
                GetData_CPU(Index_CPU, 11);
                await Task.Delay(Time);
                GetData_CPU(Index_CPU, 32);
                await Task.Delay(Time);
                GetData_CPU(Index_CPU, 34);
                await Task.Delay(Time);
                GetData_GPU(Index_GPU, 2);
                await Task.Delay(Time);
                GetData_GPU(Index_GPU, 32);
                await Task.Delay(Time);
                GetData_GPU(Index_GPU, 34);
                await Task.Delay(Time);
                GetData_MB(Index_MB, 1);
                await Task.Delay(Time);
                GetData_MB(Index_MB, 2);
                await Task.Delay(Time);
                GetData_MB(Index_MB, 32);
                await Task.Delay(Time);
                GetData_DEV(Index_DEV, 2);
                await Task.Delay(Time);
                GetData_DEV(Index_DEV, 32);
                await Task.Delay(Time);
                GetData_DEV(Index_DEV, 34);
                await Task.Delay(Time);
                // Fan readings start a fresh list each cycle, while hwmItemsFanPrint keeps
                // pointing at the previous list until the check below.
                hwmItemsFan = new List<HwmModeItem>();
                GetData_CPU(Index_CPU, 4);
                await Task.Delay(Time);
                GetData_CPU(Index_CPU, 12);
                await Task.Delay(Time);
                GetData_GPU(Index_GPU, 4);
                await Task.Delay(Time);
                GetData_GPU(Index_GPU, 12);
                await Task.Delay(Time);
                GetData_MB(Index_MB, 4);
                await Task.Delay(Time);
                GetData_MB(Index_MB, 12);
                await Task.Delay(Time);
                // A cycle that found fewer fan sensors than the displayed list is dropped; e.g.
                // with 5 items shown and 4 read, the 5 stay, while 5 or more replace them, and the
                // lists are swapped, never merged.
                if (hwmItemsFan.Count >= hwmItemsFanPrint.Count)
                {
                    hwmItemsFanPrint = hwmItemsFan;
                }
                // One more second after the fan reads, so a full cycle spends about 21 s in
                // delays.
                await Task.Delay(Hwm_DelayTime_1s);
            }
        }
        /// <summary>
        /// CPU
        /// </summary>
        private bool GetData_CPU(int Index, int Mode)
        {
            UInt32 sensorID = 0;
            // A fresh 512-character buffer for the sensor name on each call.
            StringBuilder sensorNAME = new StringBuilder(512);
            UInt32 Value_Raw = 0;
            float FlValue = 0;
            float FlValue_Min = 0;
            float FlValue_Max = 0;
            bool bl = false;

            // The sensor count only decides whether a fan mode adds an item; for every mode only
            // sensor 0 is read.
            int ModeCount = CPU2_GetNumberOfSensors(Index, Mode);
            // Sensor 0 is read even when the count is 0; the returned bool then decides whether
            // anything is stored.
            bl = CPU2_GetGetSensorInfos_V2(Index, 0, Mode, out sensorID, sensorNAME, out Value_Raw, out FlValue, out FlValue_Min, out FlValue_Max);
            Console.WriteLine("GetData_CPU Index {0} Mode {1} FlValue {2} bool {3} name {4}", Index, Mode, FlValue, bl, sensorNAME.ToString());
            // On false, every property keeps its previous value and no fan item is added.
            if (bl)
            {
                if (Mode == 1) { CPU_VOL = FlValue; };
                if (Mode == 2) { CPU_TEM = FlValue; };
                if (Mode == 11) { CPU_POW = FlValue; };
                if (Mode == 32) { CPU_UTI = FlValue; };
                if (Mode == 34) { CPU_SPE = FlValue; };
                // Modes 4 and 12 add one item per call, for sensor 0 only, and only when the
                // device reports at least one sensor in that mode.
                bool m4 = Mode == 4 && ModeCount > 0;
                bool m12 = Mode == 12 && ModeCount > 0;
                if (m4 || m12)
                {
                    hwmItemsFan.Add(new HwmModeItem(0, sensorNAME.ToString(), FlValue, FlValue_Min, FlValue_Max));
                }
            }
            return bl;
        }
        /// <summary>
        /// GPU
        /// </summary>
        private bool GetData_GPU(int Index, int Mode)
        {
            UInt32 sensorID = 0;
            StringBuilder sensorNAME = new StringBuilder(512);
            UInt32 Value_Raw = 0;
            float FlValue = 0;
            float FlValue_Min = 0;
            float FlValue_Max = 0;
            bool bl = false;

            int ModeCount = CPU2_GetNumberOfSensors(Index, Mode);
            bl = CPU2_GetGetSensorInfos_V2(Index, 0, Mode, out sensorID, sensorNAME, out Value_Raw, out FlValue, out FlValue_Min, out FlValue_Max);
            if (Mode == 32)
            {
                Console.WriteLine("GetData_GPU Index bool {0} Mode {1} name {2} ", bl, Mode, sensorNAME.ToString());
                Console.WriteLine("Value_Raw {0} FlValue {1} FlValue_Min {2} FlValue_Max {3}", Value_Raw, FlValue, FlValue_Min, FlValue_Max);
            }
            else
            {
                Console.WriteLine("GetData_GPU Index {0} Mode {1} FlValue {2} bool {3} name {4}", Index, Mode, FlValue, bl, sensorNAME.ToString());
            }
            if (bl)
            {
                if (Mode == 2) { GPU_TEM = FlValue; };
                if (Mode == 32)
                {
                    // The sign is dropped first, e.g. -37.5 becomes 37.5 and is stored as it is.
                    FlValue = Math.Abs(FlValue);
                    // Above 10000000000 after the sign is dropped, the unsigned raw value
                    // converted to float is stored instead; e.g. a reading of 2e10 stores
                    // Value_Raw.
                    if (FlValue > 10000000000)
                        GPU_UTI = Value_Raw;
                    else
                        GPU_UTI = FlValue;
                };
                if (Mode == 34) { GPU_SPE = FlValue; };
                // As in GetData_CPU, only sensor 0 of modes 4 and 12 becomes a fan item.
                bool m4 = Mode == 4 && ModeCount > 0;
                bool m12 = Mode == 12 && ModeCount > 0;
                if (m4 || m12)
                {
                    hwmItemsFan.Add(new HwmModeItem(0, sensorNAME.ToString(), FlValue, FlValue_Min, FlValue_Max));
                }
            }
            return bl;
        }
        /// <summary>
        /// MB
        /// </summary>
        private bool GetData_MB(int Index, int Mode)
        {
            UInt32 sensorID = 0;
            StringBuilder sensorNAME = new StringBuilder(512);
            UInt32 Value_Raw = 0;
            float FlValue = 0;
            float FlValue_Min = 0;
            float FlValue_Max = 0;
            bool bl = false;

            int ModeCount = CPU2_GetNumberOfSensors(Index, Mode);
            // For modes 4 and 12 every sensor is read, not only sensor 0; the non-short-circuit |
            // gives the same result as || here, since both sides are plain comparisons.
            if (Mode == 4 | Mode == 12)
            {
                for (int i = 0; i < ModeCount; i++)
                {
                    // The same name buffer is reused for each sensor; each item takes its own copy
                    // through ToString.
                    bl = CPU2_GetGetSensorInfos_V2(Index, i, Mode, out sensorID, sensorNAME, out Value_Raw, out FlValue, out FlValue_Min, out FlValue_Max);
                    Console.WriteLine("GetData_MB Index bool {0} Mode {1} name {2} ", bl, Mode, sensorNAME.ToString());
                    Console.WriteLine("Value_Raw {0} FlValue {1} FlValue_Min {2} FlValue_Max {3}", Value_Raw, FlValue, FlValue_Min, FlValue_Max);
                    if (bl)
                    {
                        // E.g. with ModeCount 3 and sensors 0 and 2 read successfully, two items
                        // are added.
                        hwmItemsFan.Add(new HwmModeItem(0, sensorNAME.ToString(), FlValue, FlValue_Min, FlValue_Max));
                    }
                }
            }
            else
            {
                bl = CPU2_GetGetSensorInfos_V2(Index, 0, Mode, out sensorID, sensorNAME, out Value_Raw, out FlValue, out FlValue_Min, out FlValue_Max);
                Console.WriteLine("GetData_MB Index {0} Mode {1} FlValue {2} bool {3} name {4}", Index, Mode, FlValue, bl, sensorNAME.ToString());
                if (bl)
                {
                    if (Mode == 1) { MB_VOL = FlValue; };
                    if (Mode == 2) { MB_TEM = FlValue; };
                    if (Mode == 32) { MB_UTI = FlValue; };
                }
            }
            // For modes 4 and 12 this is the result of the last sensor read only, and false when
            // ModeCount is 0 or less, since no read happens.
            return bl;
        }
        /// <summary>
        /// DEVICE
        /// </summary>
        private bool GetData_DEV(int Index, int Mode)
        {
            UInt32 sensorID = 0;
            StringBuilder sensorNAME = new StringBuilder(512);
            UInt32 Value_Raw = 0;
            float FlValue = 0;
            float FlValue_Min = 0;
            float FlValue_Max = 0;
            bool bl = false;

            int ModeCount = CPU2_GetNumberOfSensors(Index, Mode);
            // Drives add no fan items, so only sensor 0 is read for each mode.
            bl = CPU2_GetGetSensorInfos_V2(Index, 0, Mode, out sensorID, sensorNAME, out Value_Raw, out FlValue, out FlValue_Min, out FlValue_Max);
            Console.WriteLine("GetData_DEV Index {0} Mode {1} FlValue {2} bool {3} name {4}", Index, Mode, FlValue, bl, sensorNAME.ToString());
            if (bl)
            {
                if (Mode == 2) { DEV_TEM = FlValue; };
                if (Mode == 32) { DEV_UTI = FlValue; };
                if (Mode == 34) { DEV_SPE = FlValue; };
            }
            return bl;
        }

        /// <summary>
        /// Returns true for exactly the 13 class constants above, including CLASS_DEVICE_UNKNOWN
        /// (0), and false for any other value; the name strings serve only to mark the default
        /// case.
        /// </summary>
        private bool DeviceClass_sw(int devClassID)
        {
            string name = "";
            switch (devClassID)
            {
                case CLASS_DEVICE_UNKNOWN:
                    name = "CLASS_DEVICE_UNKNOWN";
                    break;
                case CLASS_DEVICE_PCI:
                    name = "CLASS_DEVICE_PCI";
                    break;
                case CLASS_DEVICE_SMBUS:
                    name = "CLASS_DEVICE_SMBUS";
                    break;
                case CLASS_DEVICE_PROCESSOR:
                    name = "CLASS_DEVICE_PROCESSOR";
                    break;
                case CLASS_DEVICE_LPCIO:
                    name = "CLASS_DEVICE_LPCIO";
                    break;
                case CLASS_DEVICE_DRIVE:
                    name = "CLASS_DEVICE_DRIVE";
                    break;
                case CLASS_DEVICE_DISPLAY_ADAPTER:
                    name = "CLASS_DEVICE_DISPLAY_ADAPTER";
                    break;
                case CLASS_DEVICE_HID:
                    name = "CLASS_DEVICE_HID";
                    break;
                case CLASS_DEVICE_BATTERY:
                    name = "CLASS_DEVICE_BATTERY";
                    break;
                case CLASS_DEVICE_MAINBOARD:
                    name = "CLASS_DEVICE_MAINBOARD";
                    break;
                case CLASS_DEVICE_MEMORY_MODULE:
                    name = "CLASS_DEVICE_MEMORY_MODULE";
                    break;
                case CLASS_DEVICE_PSU:
                    name = "CLASS_DEVICE_PSU";
                    break;
                case CLASS_DEVICE_WATERCOOLER:
                    name = "CLASS_DEVICE_WATERCOOLER";
                    break;
                default:
                    // The return compares against this marker; none of the case names equals it.
                    name = "xx";
                    break;
            }
            return (name != "xx");
        }
        /// <summary>
        /// One fan reading; the shown calls always pass 0 as ItemID.
        /// </summary>
        public class HwmModeItem
        {
            public HwmModeItem()
            {
                this.ItemID = 0;
                this.ItemName = "";
                this.Value = 0;
                this.ValueMin = 0;
                this.ValueMax = 0;
            }
            public HwmModeItem(UInt32 ItemID, string ItemName, float Value, float ValueMin, float ValueMax)
            {
                this.ItemID = ItemID;
                this.ItemName = ItemName;
                this.Value = Value;
                this.ValueMin = ValueMin;
                this.ValueMax = ValueMax;
            }
            public UInt32 ItemID { get; set; }
            public string ItemName { get; set; }
            public float Value { get; set; }
            public float ValueMin { get; set; }
            public float ValueMax { get; set; }
        }
        /// <summary>
        /// Groups the readings of one mode with its sensor count; the two-argument constructor
        /// leaves hwmModeItems null.
        /// </summary>
        public class HwmMode
        {
            public HwmMode() { }
            public HwmMode(int Mode, int ModeCount)
            {
                this.Mode = Mode;
                this.ModeCount = ModeCount;
            }
            public HwmMode(int Mode, int ModeCount, List<HwmModeItem> hwmModeItems)
            {
                this.Mode = Mode;
                this.ModeCount = ModeCount;
                this.hwmModeItems = hwmModeItems;
            }
            public int Mode { get; set; }
            public int ModeCount { get; set; }
            public List<HwmModeItem> hwmModeItems { get; set; }
        }

        /// <summary>
        /// One listed device: its DLL index, class value and name; the three-argument constructor
        /// starts with an empty mode list, while the parameterless one leaves it null.
        /// </summary>
        public class HwmDevice
        {
            public HwmDevice() { }
            public HwmDevice(int devIndexID, int devClassID, string name)
            {
                DevIndexID = devIndexID;
                DevClassID = devClassID;
                DeviceName = name;
                hwmModes = new List<HwmMode>();
            }
            public int DevIndexID { get; set; }
            public int DevClassID { get; set; }
            public string DeviceName { get; set; }
            public List<HwmMode> hwmModes { get; set; }

        }
    }
}
