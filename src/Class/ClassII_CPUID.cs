/*
 * Wraps a native hardware-monitoring library, reached through P/Invoke, and builds an in-memory
 * list of its devices and sensor readings. Start runs initialisation on a pool task. When the
 * library reports success, the devices are listed, those whose class matches one of the known
 * class constants are kept, and they are sorted by class into LHwmDevices. AsyncHwmAC_1 then walks
 * that list and fills each device's hwmModes by asking the library for sensor counts and readings
 * under a fixed set of mode numbers. The window fetched at construction supplies the logger and
 * the dispatcher used by HwmAC_ThreadStart.
 */
using TortaVik.WindowsII_01Home;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace TortaVik.Class
{
    public class ClassII_CPUID
    {
        /// <summary>
        /// Fetched from Application.Current.Properties when the object is built. The code relies on
        /// it for class_Log and for Dispatcher, so the window must be registered under that key
        /// before this class is created.
        /// </summary>
        WindowII01Home win01;
        Thread HwmDll_thread;
        /// <summary>
        /// Set to true by HwmAC_ThreadStart right after the thread starts. Nothing in this class
        /// sets it back to false.
        /// </summary>
        public bool HwmDll_thread_OnBool;
        /// <summary>
        /// The class values are single bits. DeviceClass_sw tests for exact equality, so a value
        /// such as 3 (PCI plus SMBUS) matches none of these and is dropped.
        /// </summary>
        private const int CLASS_DEVICE_UNKNOWN = 0;
        private const int CLASS_DEVICE_PCI = 1;
        private const int CLASS_DEVICE_SMBUS = 2;
        private const int CLASS_DEVICE_PROCESSOR = 4;
        private const int CLASS_DEVICE_LPCIO = 8;
        private const int CLASS_DEVICE_DRIVE = 16;
        private const int CLASS_DEVICE_DISPLAY_ADAPTER = 32;
        private const int CLASS_DEVICE_HID = 64;
        private const int CLASS_DEVICE_BATTERY = 128;
        private const int CLASS_DEVICE_MAINBOARD = 1024;
        private const int CLASS_DEVICE_MEMORY_MODULE = 2048;
        private const int CLASS_DEVICE_PSU = 4096;
        private const int CLASS_DEVICE_WATERCOOLER = 16384;
        /// <summary>
        /// All imports use the cdecl convention. CPU2_Init reports whether the library started; the
        /// other calls are only made after it returns true.
        /// </summary>
        [DllImport("CPUIDTestMFC.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern bool CPU2_Init();
        /// <summary>
        /// Called only after a failed CPU2_Init, to fill InitErrorcode and InitExtended.
        /// </summary>
        [DllImport("CPUIDTestMFC.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void CPU2_InitError(out int Errorcode, out int Extended);        
        [DllImport("CPUIDTestMFC.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void CPU2_Stop();
        [DllImport("CPUIDTestMFC.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern int CPU2_GetNumberOfDevices();
        [DllImport("CPUIDTestMFC.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern int CPU2_GetDeviceClass(int DevIndexID);
        [DllImport("CPUIDTestMFC.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern IntPtr CPU2_GetDeviceName(int DevIndexID);
        /// <summary>
        /// Writes the name into a caller-supplied buffer. The callers here size it at 512
        /// characters and reuse it across calls.
        /// </summary>
        [DllImport("CPUIDTestMFC.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void CPU2_GetDeviceName_V2(int DevIndexID, StringBuilder stringBuilder);
        [DllImport("CPUIDTestMFC.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern int CPU2_GetNumberOfSensors(int DevIndexID, int Mode);
        [DllImport("CPUIDTestMFC.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern void CPU2_GetGetSensorInfos(int NoIndex, int sensor_index, int Mode, out UInt32 sensor_id, System.IntPtr szName, out uint raw_value, out float fValue, out float fMinValue, out float fMaxValue);
        /// <summary>
        /// Unlike the IntPtr form, this variant returns whether the read succeeded, and
        /// AsyncHwmAC_1 skips any sensor for which it returns false.
        /// </summary>
        [DllImport("CPUIDTestMFC.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)] public static extern bool CPU2_GetGetSensorInfos_V2(int NoIndex, int sensor_index, int Mode, out UInt32 sensor_id, StringBuilder szName, out uint raw_value, out float fValue, out float fMinValue, out float fMaxValue);
        /// <summary>
        /// Kept as public fields rather than properties, because C# can pass a field as an out
        /// argument but not a property.
        /// </summary>
        public int InitErrorcode = 0;
        public int InitExtended = 0;
        private int Hwm_DelayTime_1s = 1000;
        /// <summary>
        /// Both events are replaced with fresh instances on each HwmAC_ThreadStart, so a holder of
        /// an older instance will not see later signals.
        /// </summary>
        private ManualResetEvent Hwm_ShutDownEvent = new ManualResetEvent(false);
        private ManualResetEvent Hwm_PauseEvent = new ManualResetEvent(true);
        public ClassII_CPUID()
        {
            win01 = (WindowII01Home)Application.Current.Properties["WindowII01Home"];
            CPUIDonoff = false;
            LHwmDevices = new List<HwmDevice>();
            hwmItemsFan = new List<HwmModeItem>();
            hwmItemsFanPrint = new List<HwmModeItem>();            
        }
        public void Start()
        {
            // Once initialisation has reported success, later calls return here. A second call
            // made while the first task is still inside CPU2_Init will start another
            // initialisation.
            if (CPUIDonoff) return;
            Await_DLLInit();
        }
        public void Stop()
        {

        }
        public void End()
        {

        }
        
        public bool CPUIDonoff { get; set; }
        public List<HwmDevice> LHwmDevices { get; set; }
        /// <summary>
        /// 風扇表現
        /// </summary>
        public List<HwmModeItem> hwmItemsFan { get; set; }
        /// <summary>
        /// 風扇表現
        /// </summary>
        public List<HwmModeItem> hwmItemsFanPrint { get; set; }
        #region ========================================  私人區域  ========================================
        private void Await_DLLInit()
        {
            // Initialisation runs off the calling thread. Exceptions here, including a missing
            // DLL, are caught and logged, as is a false return from CPU2_Init.
            Task.Run(async () =>
            {
                try
                {
                    // CPUIDonoff becomes true before enumeration runs, so code that checks it can
                    // see LHwmDevices while it is still empty or still being filled.
                    CPUIDonoff = CPU2_Init();
                    await Task.Delay(20);
                    if (!CPUIDonoff)
                    {
                        CPU2_InitError(out InitErrorcode, out InitExtended);
                        win01.class_Log.v("InitErrorcode " + InitErrorcode + " InitExtended " + InitExtended);
                        return;
                    }
                    // Runs on the same pool thread, so this task also covers the enumeration and
                    // its two-second sleep. Its return value is not read.
                    Await_DLLInit2();
                }
                catch (Exception ex)
                {
                    win01.class_Log.v("CPU2_Init " + ex);
                }
            });
        }
        private int Await_DLLInit2()
        {
            // One buffer is shared by all devices. ToString copies the current name before the
            // next CPU2_GetDeviceName_V2 call overwrites it.
            StringBuilder stringBuilder = new StringBuilder(512);
            // A new list is assigned rather than the old one being cleared, so anyone holding the
            // previous reference keeps the old contents.
            LHwmDevices = new List<HwmDevice>();
            int NumberOfDevices = CPU2_GetNumberOfDevices();
            for (int i = 0; i < NumberOfDevices; i++)
            {
                int DevIndexID = i;
                int DevClassID = CPU2_GetDeviceClass(DevIndexID);
                CPU2_GetDeviceName_V2(DevIndexID, stringBuilder);
                // Devices whose class is not one of the listed constants are skipped after their
                // name has been read.
                if (!DeviceClass_sw(DevClassID))
                    continue;
                LHwmDevices.Add(new HwmDevice(DevIndexID, DevClassID, stringBuilder.ToString()));
                IndexClassID(DevClassID, stringBuilder.ToString());
            }
            // Sorts by class ascending. For example, processors (4) come before drives (16),
            // display adapters (32) and mainboards (1024). List.Sort is not stable, so devices
            // that share a class may change their relative order.
            LHwmDevices.Sort(delegate (HwmDevice x, HwmDevice y) { return x.DevClassID.CompareTo(y.DevClassID); });
            hwmItemsFan = new List<HwmModeItem>();
            hwmItemsFanPrint = new List<HwmModeItem>();
            // Blocks the pool thread for 2000 ms before returning.
            Thread.Sleep(2000);
            return 0;
        }
        /// <summary>
        /// Declared async void, so callers cannot await it or catch its exceptions. It reads
        /// LHwmDevices and is meant to run after enumeration has filled it.
        /// </summary>
        private async void AsyncHwmAC_1()
        {
            List<HwmMode> hwmModes = new List<HwmMode>();
            // Adds one HwmMode to the captured hwmModes list for each mode that reports at least
            // one sensor. Each call is awaited, so its modes land in the device being queried.
            async Task DinsertsHwmMode(int DevIndexID, int Mode)
            {
                //Temperature
                int SensorsItems = CPU2_GetNumberOfSensors(DevIndexID, Mode);
                // A mode with no sensors adds nothing, so a device's hwmModes holds only the modes
                // that report sensors.
                if (SensorsItems == 0) return;
                uint sensorID = 0;
                StringBuilder sensorNAME = new StringBuilder(512);
                uint Value_Raw = 0;
                float FlValue = 0;
                float FlValue_Min = 0;
                float FlValue_Max = 0;
                List<HwmModeItem> hwmModeItems = new List<HwmModeItem>();
                for (int x = 0; x < SensorsItems; x++)
                {
                    bool read = CPU2_GetGetSensorInfos_V2(DevIndexID, x, Mode, out sensorID, sensorNAME, out Value_Raw, out FlValue, out FlValue_Min, out FlValue_Max);
                    await Task.Delay(1);
                    // Sensors whose read fails are left out. For example, if five sensors are
                    // reported and two reads fail, the HwmMode gets three items while ModeCount
                    // stays 5.
                    if (!read) continue;
                    hwmModeItems.Add(new HwmModeItem(sensorID, sensorNAME.ToString(), FlValue, FlValue_Min, FlValue_Max));
                }
                // When every read fails, no HwmMode is added even though the count was non-zero.
                if (hwmModeItems.Count <= 0)
                {
                    return;
                }
                hwmModes.Add(new HwmMode(Mode, SensorsItems, hwmModeItems));
            }
            foreach (var hwmDevice in LHwmDevices)
            {
                int DevIndexID = hwmDevice.DevIndexID;
                string DeviceName = hwmDevice.DeviceName;
                // The local function captures the variable hwmModes rather than the list it holds,
                // so reassigning it here sends the following calls' results to this device's fresh
                // list.
                hwmModes = new List<HwmMode>();
                // The queries run one after another in this fixed order, and the resulting HwmMode
                // entries keep that order of mode numbers.
                await DinsertsHwmMode(DevIndexID, 1);
                await DinsertsHwmMode(DevIndexID, 2);
                await DinsertsHwmMode(DevIndexID, 4);
                await DinsertsHwmMode(DevIndexID, 8);
                await DinsertsHwmMode(DevIndexID, 11);
                await DinsertsHwmMode(DevIndexID, 12);
                await DinsertsHwmMode(DevIndexID, 14);
                await DinsertsHwmMode(DevIndexID, 18);
                await DinsertsHwmMode(DevIndexID, 21);
                await DinsertsHwmMode(DevIndexID, 22);
                await DinsertsHwmMode(DevIndexID, 24);
                await DinsertsHwmMode(DevIndexID, 28);
                await DinsertsHwmMode(DevIndexID, 31);
                await DinsertsHwmMode(DevIndexID, 32);
                await DinsertsHwmMode(DevIndexID, 34);
                // Replaces the empty list set by the HwmDevice constructor, once all modes for
                // this device have been queried.
                hwmDevice.hwmModes = hwmModes;
                await Task.Delay(1);
            }
            await Task.Delay(100);
        }
        private void CountSensors(int DevIndexID, int Mode)
        {
            int SensorsItems = CPU2_GetNumberOfSensors(DevIndexID, Mode);
        }
        /// <summary>
        /// Maps five classes to short labels: processor to CPU, display adapter to GPU, mainboard
        /// to MB, drive to DRIVE and memory module to MEMORY. Any other class leaves the label
        /// empty.
        /// </summary>
        private void IndexClassID(int Class, string name)
        {
            string shortName = "";
            switch (Class)
            {
                case CLASS_DEVICE_PROCESSOR:
                    shortName = "CPU";
                    break;
                case CLASS_DEVICE_DISPLAY_ADAPTER:
                    shortName = "GPU";
                    break;
                case CLASS_DEVICE_MAINBOARD:
                    shortName = "MB";
                    break;
                case CLASS_DEVICE_DRIVE:
                    shortName = "DRIVE";
                    break;
                case CLASS_DEVICE_MEMORY_MODULE:
                    shortName = "MEMORY";
                    break;
            }
        }
        /// <summary>
        /// Returns true for each of the thirteen class constants, CLASS_DEVICE_UNKNOWN (0)
        /// included, and false for any other value, for example 256 or a combined value such as 5.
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
                    name = "xx";
                    break;
            }
            // "xx" is set only by the default branch, so comparing against it is how the method
            // tells a matched class from an unmatched one.
            return name != "xx";
        }
        /// <summary>
        /// A single sensor reading: ItemID holds the library's sensor id, and the three floats are
        /// the current, minimum and maximum values returned by the read.
        /// </summary>
        public class HwmModeItem
        {
            public HwmModeItem()
            {
                ItemID = 0;
                ItemName = "";
                Value = 0f;
                ValueMin = 0f;
                ValueMax = 0f;
            }
            public HwmModeItem(uint ItemID, string ItemName, float Value, float ValueMin, float ValueMax)
            {
                this.ItemID = ItemID;
                this.ItemName = ItemName;
                this.Value = Value;
                this.ValueMin = ValueMin;
                this.ValueMax = ValueMax;
            }
            public uint ItemID { get; set; }
            public string ItemName { get; set; }
            public float Value { get; set; }
            public float ValueMin { get; set; }
            public float ValueMax { get; set; }
        }
        /// <summary>
        /// Groups the readings for one mode number. ModeCount is the count the library reported,
        /// which can exceed hwmModeItems.Count when reads fail.
        /// </summary>
        public class HwmMode
        {
            public HwmMode()
            {

            }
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
        /// One enumerated device. DevIndexID is the library's device index and is passed back
        /// unchanged when sensors are queried.
        /// </summary>
        public class HwmDevice
        {
            public HwmDevice()
            {

            }
            public HwmDevice(int devIndexID, int devClassID, string name)
            {
                DevIndexID = devIndexID;
                DevClassID = devClassID;
                DeviceName = name;
                // Starts with an empty list, so hwmModes is never null before AsyncHwmAC_1 assigns
                // its results.
                hwmModes = new List<HwmMode>();
            }
            public int DevIndexID { get; set; }
            public int DevClassID { get; set; }
            public string DeviceName { get; set; }
            public List<HwmMode> hwmModes { get; set; }
        }
        #endregion


        #region ========================================  多元模式  ========================================
        /// <summary>
        /// The wait handles are replaced on every start. The new STA thread runs its own dispatcher
        /// loop only until the shutdown queued before it, and then ends; the action is posted to the
        /// window's dispatcher, so it runs on the window's thread. IsBackground keeps this thread
        /// from holding the process open.
        /// </summary>
        private void HwmAC_ThreadStart(Action action)
        {
            Hwm_ShutDownEvent = new ManualResetEvent(false);
            Hwm_PauseEvent = new ManualResetEvent(true);
            HwmDll_thread = new Thread(() =>
            {
                win01.Dispatcher.BeginInvoke(action);
                Dispatcher.CurrentDispatcher.BeginInvokeShutdown(DispatcherPriority.Normal);
                Dispatcher.Run();
            });
            HwmDll_thread.SetApartmentState(ApartmentState.STA);
            HwmDll_thread.IsBackground = true;
            HwmDll_thread.Start();
            // The flag is raised after Start returns, so it stays true even once the thread has
            // already finished.
            HwmDll_thread_OnBool = true;
        }
        /// <summary>
        /// Leaves the pause event signalled and signals the shutdown event. It does not join, abort
        /// or otherwise touch HwmDll_thread, and it does not clear HwmDll_thread_OnBool.
        /// </summary>
        public void HwmDll_ThreadStop()
        {
            Hwm_PauseEvent.Reset();
            Hwm_PauseEvent.Set();
            Hwm_ShutDownEvent.Set();
        }
        #endregion
    }
}
