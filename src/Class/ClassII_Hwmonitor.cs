/*
 * Reads hardware devices and their sensor readings from the native HWMonitor.dll through P/Invoke
 * and keeps them in a list of DevicesNumber records, each holding nineteen per-class lists of
 * SensorsNumber readings. Init must run first: it initializes the library and, on success,
 * LoadClassDevicesSensors walks every device index and class number 1 to 19 to fill
 * ListDevicesNumbers. Start then hands Async_Sensors to the home window's dispatcher through
 * CPUIDAction, and that loop rereads each populated class and replaces the stored lists. Stop and
 * Close reach the loop only through two ManualResetEvent fields, one for pause and one for
 * shutdown, and log output goes through the home window's class_Log.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

using TortaVik.WindowsII_01Home;

using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using System.Runtime.InteropServices;
using System.Threading;

namespace TortaVik.Class
{
    //ClassII_Hwmonitor
    public class ClassII_Hwmonitor
    {
        /// <summary>
        /// Home window read from the application properties in the constructor; it supplies the
        /// class_Log used by Init, LoadClassDevicesSensors, DeviceSensorData and the polling catch,
        /// and the Dispatcher that runs the polling loop.
        /// </summary>
        WindowII01Home win01;
        /// <summary>
        /// Thread created by CPUIDAction; it only queues the action onto win01's dispatcher and
        /// then ends, so it is not the thread that does the polling.
        /// </summary>
        Thread threadCPUID;

        /// <summary>
        /// Device class codes as returned by CPU2_GetDeviceName; apart from 0 each is a distinct
        /// power of two, and DeviceIndexClass_Int2Str matches them one exact value at a time.
        /// </summary>
        public const int CLASS_DEVICE_UNKNOWN = 0;
        public const int CLASS_DEVICE_PCI = 1;
        public const int CLASS_DEVICE_SMBUS = 2;
        public const int CLASS_DEVICE_PROCESSOR = 4;
        public const int CLASS_DEVICE_LPCIO = 8;
        public const int CLASS_DEVICE_DRIVE = 16;
        public const int CLASS_DEVICE_DISPLAY_ADAPTER = 32;
        public const int CLASS_DEVICE_HID = 64;
        public const int CLASS_DEVICE_BATTERY = 128;
        public const int CLASS_DEVICE_MAINBOARD = 1024;
        public const int CLASS_DEVICE_MEMORY_MODULE = 2048;
        public const int CLASS_DEVICE_PSU = 4096;
        public const int CLASS_DEVICE_WATERCOOLER = 16384;

        /// <summary>
        /// Each SENSOR_CLASS_ value below is a class number from 1 to 19 shifted left by this
        /// amount, e.g. TEMPERATURE is 2 &lt;&lt; 12 = 8192 and EFFECTIVE_CLOCK is 19 &lt;&lt; 12 =
        /// 77824.
        /// </summary>
        public const int SENSOR_CLASS_SHIFT = 12;
        public const int SENSOR_CLASS_VOLTAGE = 4096;
        public const int SENSOR_CLASS_TEMPERATURE = 8192;
        public const int SENSOR_CLASS_FAN = 12288;
        public const int SENSOR_CLASS_CURRENT = 16384;
        public const int SENSOR_CLASS_POWER = 20480;
        public const int SENSOR_CLASS_FAN_PWM = 24576;
        public const int SENSOR_CLASS_PUMP_PWM = 28672;
        public const int SENSOR_CLASS_WATER_LEVEL = 32768;
        public const int SENSOR_CLASS_POSITION = 36864;
        public const int SENSOR_CLASS_CAPACITY = 40960;
        public const int SENSOR_CLASS_CASEOPEN = 45056;
        public const int SENSOR_CLASS_LEVEL = 49152;
        public const int SENSOR_CLASS_COUNTER = 53248;
        public const int SENSOR_CLASS_UTILIZATION = 57344;
        public const int SENSOR_CLASS_CLOCK_SPEED = 61440;
        public const int SENSOR_CLASS_BANDWIDTH = 65536;
        public const int SENSOR_CLASS_PERF_LIMITER = 69632;
        public const int SENSOR_CLASS_NOISE = 73728;
        public const int SENSOR_CLASS_EFFECTIVE_CLOCK = 77824;

        /// <summary>
        /// Init goes on loading only when this returns true; the out codes and message are just
        /// logged. A StringBuilder's capacity (512 for ErrorMessage) sets the buffer the native
        /// side writes into, and a bool return is marshaled as a 4-byte Win32 BOOL by default.
        /// </summary>
        [DllImport("HWMonitor.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool CPU2_InitError(
            out Int32 Errorcode, out Int32 Extended, StringBuilder ErrorMassage);
        /// <summary>
        /// Called by Close after Stop has signaled the polling loop.
        /// </summary>
        [DllImport("HWMonitor.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void CPU2_Stop();

        /// <summary>
        /// Read by LoadClassDevicesSensors, Start and St's loop condition; devices are addressed by
        /// index 0 up to this count minus one.
        /// </summary>
        [DllImport("HWMonitor.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CPU2_GetNumberOfDevices(); //ClassDeviceの数を取得・後で取得しなければ不要です
        /// <summary>
        /// The int result is kept as the device's class code (DeviceIndexClass), and the name is
        /// read back from the buffer, which callers reuse for every device and copy out with
        /// ToString.
        /// </summary>
        [DllImport("HWMonitor.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CPU2_GetDeviceName(
            int DeviceIndex, StringBuilder DeviceName);      //DeviceNameを取得・必須
        /// <summary>
        /// Called with -1 for the value stored as a device's SensorTotal and with 1 to 19 for the
        /// count of one class number; callers treat zero or less as no sensors.
        /// </summary>
        [DllImport("HWMonitor.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int CPU2_GetNumberOfSensorClass(
            int DeviceIndex, int SensorClass);//SensorClassごとのSensorIndexを計算
        /// <summary>
        /// A false result makes DeviceSensorData drop that index; SensorClass is passed as the
        /// plain number 1 to 19, not as a shifted SENSOR_CLASS_ value.
        /// </summary>
        [DllImport("HWMonitor.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool CPU2_GetSensorIndexData(
            int DeviceIndex, int SensorIndex, int SensorClass,
            out uint SensorId, StringBuilder SensorName, out uint RawValue,
            out float Value, out float MinValue, out float MaxValue, out uint Flags);//SensorData取得

        /// <summary>
        /// Results of the latest CPU2_InitError call, written by both Init and St and left public
        /// for callers to read.
        /// </summary>
        public bool InitError = false;
        public int Errorcode = 0;
        public int Extended = 0;
        public StringBuilder ErrorMessage = new StringBuilder(512);

        /// <summary>
        /// Device records built by LoadClassDevicesSensors, which replaces the whole list on each
        /// call; Async_Sensors walks it and swaps each record's class lists in place.
        /// </summary>
        List<DevicesNumber> ListDevicesNumbers = new List<DevicesNumber>();
        int DevicesNo_Load = 0;
        int DevicesNo_Now = 0;

        /// <summary>
        /// Shutdown starts unsignaled and pause starts signaled, so a waiting loop runs freely;
        /// CPUIDAction replaces both with fresh instances on every start.
        /// </summary>
        ManualResetEvent C_ShutDownEvent = new ManualResetEvent(false);
        ManualResetEvent C_PauseEvent = new ManualResetEvent(true);

        //コンストラクタ
        public ClassII_Hwmonitor()
        {
            // The window has to be stored under this key before construction; if it is absent the
            // cast yields null and the first class_Log call throws NullReferenceException.
            win01 = (WindowII01Home)System.Windows.Application.Current.Properties["WindowII01Home"];

        }

        //CPU2_Init
        public bool Init()
        {
            // The out values overwrite the public fields, so they always hold the result of the
            // most recent call.
            InitError = CPU2_InitError(out Errorcode, out Extended, ErrorMessage);
            win01.class_Log.v("CPU2_InitError : " +
                " InitError " + InitError +
                " Errorcode " + Errorcode +
                " Extended " + Extended +
                " ErrorMassage " + ErrorMessage);

            // A failed init returns false without touching ListDevicesNumbers, so a list from an
            // earlier load stays as it was.
            if(InitError == false)
            {
                return InitError;
            }

            LoadClassDevicesSensors();

            // True only when at least one device reported a positive SensorTotal, because devices
            // without sensors are never added.
            return ListDevicesNumbers.Count > 0;
        }

        //CPU2_Stop
        public void Close()
        {
            // Stop signals the events and returns at once; CPU2_Stop then runs without waiting for
            // the loop to leave.
            Stop();
            CPU2_Stop();
        }

        //Start
        public void Start()
        {
            // The device count at start is kept in DevicesNo_Now, while LoadClassDevicesSensors
            // keeps its own count in DevicesNo_Load.
            DevicesNo_Now = CPU2_GetNumberOfDevices();
            // Async_Sensors polls whatever ListDevicesNumbers holds, so Init must have filled it
            // first or each pass finds no devices.
            CPUIDAction(Async_Sensors);
        }

        //Stop
        public void Stop()
        {
            // Reset then Set leaves the pause event signaled, so a loop blocked on it wakes;
            // setting shutdown after that makes its next WaitOne(0) check true and it breaks out.
            C_PauseEvent.Reset();
            C_PauseEvent.Set();
            C_ShutDownEvent.Set();
        }

        //LoadClassDevices
        public void LoadClassDevicesSensors()
        {
            // A new list each call, so a reload drops earlier records; a foreach already running
            // in Async_Sensors keeps walking the old list object.
            ListDevicesNumbers = new List<DevicesNumber>();
            DevicesNumber ctmp = new DevicesNumber();
            List<SensorsNumber> List_s = new List<SensorsNumber>();
            // One name buffer for all devices; each ToString copies the current text before the
            // next call overwrites it.
            StringBuilder DeviceName = new StringBuilder(512);

            DevicesNo_Load = CPU2_GetNumberOfDevices();
            for(int DeviceIndex = 0; DeviceIndex < DevicesNo_Load; DeviceIndex++)
            {
                ctmp = new DevicesNumber();
                int ret_ClassDevice = CPU2_GetDeviceName(
                    DeviceIndex, DeviceName);

                // An unlisted code gives an empty class name, but the numeric code is still stored
                // and used for sorting.
                string info_Class = DeviceIndexClass_Int2Str(ret_ClassDevice);
                ctmp.DeviceIndexClass = ret_ClassDevice;
                ctmp.DeviceIndexClassName = info_Class;
                ctmp.DeviceIndex = DeviceIndex;
                ctmp.DeviceName = DeviceName.ToString();
                win01.class_Log.v(
                    "CPU2_GetDeviceName : " +
                    " DeviceIndex " + DeviceIndex +
                    " DeviceIndexClassName " + info_Class +
                    " DeviceName " + DeviceName.ToString());

                List_s = new List<SensorsNumber>();
                int ret_SensorClassTotal = CPU2_GetNumberOfSensorClass(
                    DeviceIndex, -1);
                // This -1 result decides below whether the device is kept, and Async_Sensors
                // checks it again before reading.
                ctmp.SensorTotal = ret_SensorClassTotal;
                win01.class_Log.v(
                    "CPU2_GetNumberOfSensorClass : " +
                    " SensorTotal " + ret_SensorClassTotal);

                // A total of zero or less skips the Add below, so such a device never enters
                // ListDevicesNumbers.
                if (ret_SensorClassTotal <= 0)
                {
                    continue;
                }
                // Class numbers 1 to 19 line up with DevicesNumber's nineteen list slots and with
                // the cases in DeviceSensorNo.
                for (int SensorNo = 1; SensorNo <= 19; SensorNo++)//1-19
                {
                    int SensorIndexCount = CPU2_GetNumberOfSensorClass(
                        DeviceIndex, SensorNo);
                    win01.class_Log.v(
                        "CPU2_GetNumberOfSensorClass : " +
                        " SensorIndexCount " + SensorIndexCount);

                    // A class with no sensors keeps the empty list the DevicesNumber constructor
                    // gave it.
                    if (SensorIndexCount <= 0)
                    {
                        continue;
                    }
                    // SensorIndexCount is the sensor count returned for class number SensorNo. It is
                    // passed as the count, and SensorNo is passed as the class.
                    List_s = DeviceSensorData(DeviceIndex, SensorIndexCount, SensorNo);
                    // Each class number writes its own slot, so the lists of different classes
                    // never replace one another.
                    ctmp.SetSensorsNumber(SensorNo, List_s);
                }

                // Added even if every class came back empty, as long as SensorTotal was positive.
                ListDevicesNumbers.Add(ctmp);

                win01.class_Log.v(
                    "---");

            }

            // Orders records by ascending class code, e.g. codes 32, 4, 1 become 1, 4, 32;
            // List.Sort is unstable, so devices sharing a code may not keep DeviceIndex order.
            ListDevicesNumbers.Sort((x, y) => x.DeviceIndexClass.CompareTo(y.DeviceIndexClass));
        }

        //CPUIDAction
        public void CPUIDAction(System.Action action)
        {
            // Fresh events for each run: it starts unsignaled for shutdown and signaled for pause,
            // so a Stop aimed at an earlier run does not end the new one at once.
            C_ShutDownEvent = new ManualResetEvent(false);
            C_PauseEvent = new ManualResetEvent(true);

            threadCPUID = new Thread(() =>
            {
                    // The action is queued onto the home window's dispatcher, so Async_Sensors
                    // runs on that window's thread, and its awaits resume there through the
                    // dispatcher's synchronization context.
                    win01.Dispatcher.BeginInvoke(action);
                    // Dispatcher.Run starts a message loop for this new thread and blocks here
                    // until that thread's dispatcher is shut down, which the next line queues, so
                    // the thread then ends.
                    Dispatcher.CurrentDispatcher.BeginInvokeShutdown(DispatcherPriority.Normal);
                    Dispatcher.Run();
            });

            // STA is the apartment a WPF dispatcher thread expects; as a background thread it does
            // not keep the process alive at exit.
            threadCPUID.SetApartmentState(ApartmentState.STA);
            threadCPUID.IsBackground = true;
            threadCPUID.Start();


        }

        //Async_Devices
        private async void Async_Devices()
        {
            // Yields first, so the load and polling run as a later continuation rather than inside
            // the caller.
            await Task.Delay(1);
            // Rebuilds the device list and then polls it in the same flow, with whatever shutdown
            // event is current when Async_Sensors starts.
            LoadClassDevicesSensors();
            Async_Sensors();
        }

        //Async_Sensors
        private async void Async_Sensors()
        {
            // Makes two full passes over all devices, with i = 2 then 1. After the second pass the
            // method returns, and polling ends until it is started again. The run keeps the
            // shutdown event it started with, so a Stop still ends it when a new start follows.
            ManualResetEvent ShutDownEvent = C_ShutDownEvent;
            for (int i = 2; i > 0; i--)
            {
                try
                {
                    // Read from the field each time, so after a new start the loop waits on the
                    // replacement pause event.
                    C_PauseEvent.WaitOne(Timeout.Infinite);
                    //中断
                    if (ShutDownEvent.WaitOne(0))
                    {
                        Console.WriteLine("Async_Sensors Stop");
                        break;
                    }
                    // Each 10 ms await hands control back to the dispatcher between steps, so the
                    // window can handle other messages during a pass.
                    await Task.Delay(10);
                    foreach (DevicesNumber dn in ListDevicesNumbers)
                    {
                        //一時停止
                        C_PauseEvent.WaitOne(Timeout.Infinite);
                        //中断
                        if (ShutDownEvent.WaitOne(0))
                        {
                            Console.WriteLine("Async_Sensors Stop");
                            // A break leaves only the innermost loop; each enclosing loop meets
                            // its own shutdown check on its next step, so a stop climbs out level
                            // by level.
                            break;
                        }
                        await Task.Delay(10);
                        // Skips devices with a zero total; loading already leaves out any with
                        // zero or less.
                        if (dn.SensorTotal == 0) continue;
                        for (int SensorClass = 1; SensorClass <= 19; SensorClass++)//1-19
                        {
                            //センサから値取る処理
                            C_PauseEvent.WaitOne(Timeout.Infinite);
                            if (ShutDownEvent.WaitOne(0))
                            {
                                Console.WriteLine("Async_Sensors Stop");
                                break;
                            }
                            await Task.Delay(10);

                            // GetSensorsNumber returns the list stored by the last load or pass,
                            // or an empty list for a class never filled.
                            List<SensorsNumber> List_SensorsNumber = 
                                dn.GetSensorsNumber(SensorClass);
                            // The count is taken before the inner loop, so replacing the stored
                            // list inside it does not change how many times it runs.
                            int List_SensorsNumberCount = List_SensorsNumber.Count;

                            if (List_SensorsNumberCount == 0)
                            {
                                continue;
                            }

                            int DeviceIndex = dn.DeviceIndex;
                            // The whole class is reread once per stored sensor: with 3 stored
                            // sensors DeviceSensorData runs 3 times, each reading indexes 0 to 2,
                            // for 9 native reads, and the last result is what stays stored.
                            for (int SensorIndex = 0 ; SensorIndex < List_SensorsNumberCount; SensorIndex++)
                            {
                                C_PauseEvent.WaitOne(Timeout.Infinite);
                                if (ShutDownEvent.WaitOne(0))
                                {
                                    Console.WriteLine("Async_Sensors Stop");
                                    break;
                                }
                                await Task.Delay(10);
                                // The count is asked for again each time, so if the library now
                                // reports more or fewer sensors for this class the new list
                                // follows it.
                                int SensorIndexCount = CPU2_GetNumberOfSensorClass(
                                    DeviceIndex, SensorClass);
                                // When the class now reports none, nothing is stored and the
                                // earlier list stays in place.
                                if (SensorIndexCount <= 0)
                                {
                                    continue;
                                }
                                List<SensorsNumber> List_SensorsNumber2 = 
                                    DeviceSensorData(
                                        DeviceIndex, SensorIndexCount, SensorClass);
                                // Swaps in the new list reference; anyone still holding the list
                                // fetched above keeps the older values.
                                dn.SetSensorsNumber(SensorClass, List_SensorsNumber2);

                            }


                        }




                    }
                }
                catch (Exception ex)
                {
                    // Any exception thrown in the pass ends polling here. As an async void method
                    // it has no Task a caller could observe, so this catch is where errors stop,
                    // and it logs them.
                    win01.class_Log.v("Async_Sensors " + ex);
                    // Ends both passes, so after any exception the loop does not try again.
                    break;
                }

            }
        }



        //テスト関数
        public void St()
        {
            // Console diagnostics that repeat LoadClassDevicesSensors' walk over devices and
            // classes without keeping records; calling CPU2_InitError again also overwrites the
            // public error fields.
            Console.WriteLine("CPU2_InitError {0}", CPU2_InitError(out Errorcode, out Extended, ErrorMessage));
            Console.WriteLine("CPU2_InitError {0} {1}", Errorcode, Extended);
            Console.WriteLine("CPU2_InitError {0} ", ErrorMessage.ToString());

            System.Text.StringBuilder DeviceName = new StringBuilder(512);

            // The device count is requested again on every check of this condition.
            for (int DeviceIndex = 0; DeviceIndex < CPU2_GetNumberOfDevices(); DeviceIndex++)
            {
                int DeviceIndexClass = CPU2_GetDeviceName(DeviceIndex, DeviceName);
                string info_DeviceIndexClass = DeviceIndexClass_Int2Str(DeviceIndexClass);

                Console.WriteLine("DeviceIndex {0} DeviceIndexClass {1} InSt {2}",
                    DeviceIndex,
                    DeviceIndexClass,
                    info_DeviceIndexClass);

                Console.WriteLine("DeviceName {0}", DeviceName.ToString());

                int SensorIndexCountTo = CPU2_GetNumberOfSensorClass(DeviceIndex, -1);
                Console.WriteLine("SensorIndexCountTo {0}", SensorIndexCountTo);

                if(SensorIndexCountTo <= 0)
                {
                    continue;
                }

                for (int SensorIndexNo = 1; SensorIndexNo <= 19; SensorIndexNo++)//1-19
                {
                    int SensorIndexCount = CPU2_GetNumberOfSensorClass(DeviceIndex, SensorIndexNo);

                    if(SensorIndexCount <= 0)
                    {
                        continue;
                    }

                    Console.WriteLine("SensorNo {0} > {1}", SensorIndexNo, SensorIndexCount);

                    Console.WriteLine("CPU2_GetSensorIndexData ***");
                    // The returned list is dropped; the readings appear only in the class_Log
                    // lines DeviceSensorData writes.
                    DeviceSensorData(DeviceIndex, SensorIndexCount, SensorIndexNo);
                }
                Console.WriteLine("----");
            }

        }

        /// <summary>
        /// Reads indexes 0 to SensorIndexCount minus one for one device and class number and
        /// returns one SensorsNumber per successful read, so list positions need not match native
        /// indexes: with a count of 4 and a failure at index 2 the list holds indexes 0, 1 and 3 in
        /// slots 0, 1 and 2. A count of zero or less returns an empty list with no native call.
        /// </summary>
        List<SensorsNumber> DeviceSensorData(int DeviceIndex, int SensorIndexCount, int SensorClass)
        {
            List<SensorsNumber> List_s = new List<SensorsNumber>();
            SensorsNumber ctmp = new SensorsNumber();

            uint SensorId = 0;
            // The out locals and the name buffer are shared by all iterations; each successful
            // read copies them into a new SensorsNumber.
            StringBuilder SensorName = new StringBuilder(512);
            uint RawValue = 0;
            float Value = 0, MinValue = 0, MaxValue = 0;
            uint Flags = 0;

            for (int SensorIndex = 0; SensorIndex < SensorIndexCount; SensorIndex++)
            {
                // A new object each pass, so entries in the list never share one instance.
                ctmp = new SensorsNumber();
                bool ret = CPU2_GetSensorIndexData(
                    DeviceIndex,
                    SensorIndex,
                    SensorClass,
                    out SensorId,
                    SensorName,
                    out RawValue,
                    out Value,
                    out MinValue,
                    out MaxValue,
                    out Flags
                    );

                // Logged before the result is checked, so failed reads appear in the log too.
                win01.class_Log.v(
                    "CPU2_GetSensorIndexData : " + ret +
                    " SensorClass " + SensorClass +
                    " SensorIndexCount " + SensorIndexCount +
                    " SensorIndex " + SensorIndex);

                // A failed read leaves no placeholder entry, which is why the list can be shorter
                // than SensorIndexCount.
                if (ret == false)
                {
                    continue;
                }

                // Keeps the plain class number 1 to 19 passed in, not a shifted SENSOR_CLASS_
                // value.
                ctmp.SensorClass = SensorClass;
                ctmp.SensorId = SensorId;
                ctmp.SensorName = SensorName.ToString();
                ctmp.RawValue = RawValue;
                ctmp.Flags = Flags;
                ctmp.Value = Value;
                ctmp.MinValue = MinValue;
                ctmp.MaxValue = MaxValue;
                List_s.Add(ctmp);

                win01.class_Log.v(
                    " SensorId " + SensorId +
                    " SensorName " + SensorName.ToString() +
                    " RawValue " + RawValue +
                    " Flags " + Flags +
                    " Value " + Value +
                    " MinValue " + MinValue +
                    " MaxValue " + MaxValue
                    );
                win01.class_Log.v("----");


            }
            return List_s;

        }

        //Int2Str
        string DeviceIndexClass_Int2Str(int DeviceIndexClass)
        {
            // The code has to equal one constant exactly; a mix of bits such as 4 | 1 = 5, or an
            // unlisted value like 256, matches no case and the initial empty string is returned.
            string info = "";
            switch (DeviceIndexClass)
            {
                case CLASS_DEVICE_UNKNOWN:        //0
                    info = "UNKNOWN";
                    break;
                case CLASS_DEVICE_PCI:            //1
                    info = "PCI";
                    break;
                case CLASS_DEVICE_SMBUS:          //2
                    info = "SMBUS";
                    break;
                case CLASS_DEVICE_PROCESSOR:      //4
                    info = "PROCESSOR";
                    break;
                case CLASS_DEVICE_LPCIO:          //8
                    info = "LPCIO";
                    break;
                case CLASS_DEVICE_DRIVE:          //16
                    info = "DRIVE";
                    break;
                case CLASS_DEVICE_DISPLAY_ADAPTER://32
                    info = "DISPLAY ADAPTER";
                    break;
                case CLASS_DEVICE_HID:            //64
                    info = "HID";
                    break;
                case CLASS_DEVICE_BATTERY:        //128
                    info = "BATTERY";
                    break;
                case CLASS_DEVICE_MAINBOARD:      //1024
                    info = "MAINBOARD";
                    break;
                case CLASS_DEVICE_MEMORY_MODULE:  //2048
                    info = "MEMORY MODULE";
                    break;
                case CLASS_DEVICE_PSU:            //4096
                    info = "PSU";
                    break;
                case CLASS_DEVICE_WATERCOOLER:    //16384
                    info = "WATER COOLER";
                    break;
            }
            return info;
        }

        //DeviceSensorNo
        int DeviceSensorNo(int No)
        {
            // Maps class number n from 1 to 19 to n << SENSOR_CLASS_SHIFT, e.g. 3 gives FAN,
            // 12288; any other number, 0 or 20 included, gives VOLTAGE.
            switch (No)
            {
                case 1:
                    return SENSOR_CLASS_VOLTAGE;
                case 2:
                    return SENSOR_CLASS_TEMPERATURE;
                case 3:
                    return SENSOR_CLASS_FAN;
                case 4:
                    return SENSOR_CLASS_CURRENT;
                case 5:
                    return SENSOR_CLASS_POWER;
                case 6:
                    return SENSOR_CLASS_FAN_PWM;
                case 7:
                    return SENSOR_CLASS_PUMP_PWM;
                case 8:
                    return SENSOR_CLASS_WATER_LEVEL;
                case 9:
                    return SENSOR_CLASS_POSITION;
                case 10:
                    return SENSOR_CLASS_CAPACITY;
                case 11:
                    return SENSOR_CLASS_CASEOPEN;
                case 12:
                    return SENSOR_CLASS_LEVEL;
                case 13:
                    return SENSOR_CLASS_COUNTER;
                case 14:
                    return SENSOR_CLASS_UTILIZATION;
                case 15:
                    return SENSOR_CLASS_CLOCK_SPEED;
                case 16:
                    return SENSOR_CLASS_BANDWIDTH;
                case 17:
                    return SENSOR_CLASS_PERF_LIMITER;
                case 18:
                    return SENSOR_CLASS_NOISE;
                case 19:
                    return SENSOR_CLASS_EFFECTIVE_CLOCK;
                default:
                    return SENSOR_CLASS_VOLTAGE;
            }
        }




        /// <summary>
        /// One device's index, class code, class name, name and SensorTotal, plus nineteen sensor
        /// lists addressed by class number 1 to 19 through SetSensorsNumber and GetSensorsNumber.
        /// </summary>
        class DevicesNumber
        {
            public DevicesNumber()
            {
                // Every list starts empty, so reading a class that was never loaded gives an empty
                // list rather than null.
                List_SensorsNumber_01 = new List<SensorsNumber>();
                List_SensorsNumber_02 = new List<SensorsNumber>();
                List_SensorsNumber_03 = new List<SensorsNumber>();
                List_SensorsNumber_04 = new List<SensorsNumber>();
                List_SensorsNumber_05 = new List<SensorsNumber>();
                List_SensorsNumber_06 = new List<SensorsNumber>();
                List_SensorsNumber_07 = new List<SensorsNumber>();
                List_SensorsNumber_08 = new List<SensorsNumber>();
                List_SensorsNumber_09 = new List<SensorsNumber>();
                List_SensorsNumber_10 = new List<SensorsNumber>();
                List_SensorsNumber_11 = new List<SensorsNumber>();
                List_SensorsNumber_12 = new List<SensorsNumber>();
                List_SensorsNumber_13 = new List<SensorsNumber>();
                List_SensorsNumber_14 = new List<SensorsNumber>();
                List_SensorsNumber_15 = new List<SensorsNumber>();
                List_SensorsNumber_16 = new List<SensorsNumber>();
                List_SensorsNumber_17 = new List<SensorsNumber>();
                List_SensorsNumber_18 = new List<SensorsNumber>();
                List_SensorsNumber_19 = new List<SensorsNumber>();
            }

            /// <summary>
            /// Sets the identity fields and empty lists but leaves SensorTotal at 0, which
            /// Async_Sensors treats as a device to skip.
            /// </summary>
            public DevicesNumber(int DeviceIndex, int DeviceIndexClass, string DeviceIndexClassName, string DeviceName)
            {
                this.DeviceIndex = DeviceIndex;
                this.DeviceIndexClass = DeviceIndexClass;
                this.DeviceIndexClassName = DeviceIndexClassName;
                this.DeviceName = DeviceName;

                List_SensorsNumber_01 = new List<SensorsNumber>();
                List_SensorsNumber_02 = new List<SensorsNumber>();
                List_SensorsNumber_03 = new List<SensorsNumber>();
                List_SensorsNumber_04 = new List<SensorsNumber>();
                List_SensorsNumber_05 = new List<SensorsNumber>();
                List_SensorsNumber_06 = new List<SensorsNumber>();
                List_SensorsNumber_07 = new List<SensorsNumber>();
                List_SensorsNumber_08 = new List<SensorsNumber>();
                List_SensorsNumber_09 = new List<SensorsNumber>();
                List_SensorsNumber_10 = new List<SensorsNumber>();
                List_SensorsNumber_11 = new List<SensorsNumber>();
                List_SensorsNumber_12 = new List<SensorsNumber>();
                List_SensorsNumber_13 = new List<SensorsNumber>();
                List_SensorsNumber_14 = new List<SensorsNumber>();
                List_SensorsNumber_15 = new List<SensorsNumber>();
                List_SensorsNumber_16 = new List<SensorsNumber>();
                List_SensorsNumber_17 = new List<SensorsNumber>();
                List_SensorsNumber_18 = new List<SensorsNumber>();
                List_SensorsNumber_19 = new List<SensorsNumber>();
            }

            public int DeviceIndexClass { get; set; }
            public string DeviceIndexClassName { get; set; }
            public int DeviceIndex { get; set; }
            public string DeviceName { get; set; }

            public int SensorTotal { get; set; }
            public List<SensorsNumber> List_SensorsNumber_01 { get; set; }
            public List<SensorsNumber> List_SensorsNumber_02 { get; set; }
            public List<SensorsNumber> List_SensorsNumber_03 { get; set; }
            public List<SensorsNumber> List_SensorsNumber_04 { get; set; }
            public List<SensorsNumber> List_SensorsNumber_05 { get; set; }
            public List<SensorsNumber> List_SensorsNumber_06 { get; set; }
            public List<SensorsNumber> List_SensorsNumber_07 { get; set; }
            public List<SensorsNumber> List_SensorsNumber_08 { get; set; }
            public List<SensorsNumber> List_SensorsNumber_09 { get; set; }
            public List<SensorsNumber> List_SensorsNumber_10 { get; set; }
            public List<SensorsNumber> List_SensorsNumber_11 { get; set; }
            public List<SensorsNumber> List_SensorsNumber_12 { get; set; }
            public List<SensorsNumber> List_SensorsNumber_13 { get; set; }
            public List<SensorsNumber> List_SensorsNumber_14 { get; set; }
            public List<SensorsNumber> List_SensorsNumber_15 { get; set; }
            public List<SensorsNumber> List_SensorsNumber_16 { get; set; }
            public List<SensorsNumber> List_SensorsNumber_17 { get; set; }
            public List<SensorsNumber> List_SensorsNumber_18 { get; set; }
            public List<SensorsNumber> List_SensorsNumber_19 { get; set; }

            //SetSensorsNumber
            public void SetSensorsNumber(
                int SensorClass, List<SensorsNumber> List_SensorsNumber)
            {
                // Stores the caller's list object itself; a class number outside 1 to 19 matches
                // no case and is ignored without error.
                switch(SensorClass)
                {
                    case 1:
                        List_SensorsNumber_01 = List_SensorsNumber;
                        break; 
                    case 2:
                        List_SensorsNumber_02 = List_SensorsNumber;
                        break; 
                    case 3:
                        List_SensorsNumber_03 = List_SensorsNumber;
                        break; 
                    case 4:
                        List_SensorsNumber_04 = List_SensorsNumber;
                        break; 
                    case 5:
                        List_SensorsNumber_05 = List_SensorsNumber;
                        break; 
                    case 6:
                        List_SensorsNumber_06 = List_SensorsNumber;
                        break;
                    case 7:
                        List_SensorsNumber_07 = List_SensorsNumber;
                        break;
                    case 8:
                        List_SensorsNumber_08 = List_SensorsNumber;
                        break;
                    case 9:
                        List_SensorsNumber_09 = List_SensorsNumber;
                        break;
                    case 10:
                        List_SensorsNumber_10 = List_SensorsNumber;
                        break;
                    case 11:
                        List_SensorsNumber_11 = List_SensorsNumber;
                        break;
                    case 12:
                        List_SensorsNumber_12 = List_SensorsNumber;
                        break;
                    case 13:
                        List_SensorsNumber_13 = List_SensorsNumber;
                        break;
                    case 14:
                        List_SensorsNumber_14 = List_SensorsNumber;
                        break;
                    case 15:
                        List_SensorsNumber_15 = List_SensorsNumber;
                        break;
                    case 16:
                        List_SensorsNumber_16 = List_SensorsNumber;
                        break;
                    case 17:
                        List_SensorsNumber_17 = List_SensorsNumber;
                        break;
                    case 18:
                        List_SensorsNumber_18 = List_SensorsNumber;
                        break;
                    case 19:
                        List_SensorsNumber_19 = List_SensorsNumber;
                        break;
                }

            }

            //GetSensorsNumber
            public List<SensorsNumber> GetSensorsNumber(
                int SensorClass)
            {
                // Returns the stored instance, so changes made through it show up in the record.
                switch (SensorClass)
                {
                    case 1:
                        return List_SensorsNumber_01;
                    case 2:
                        return List_SensorsNumber_02;
                    case 3:
                        return List_SensorsNumber_03;
                    case 4:
                        return List_SensorsNumber_04;
                    case 5:
                        return List_SensorsNumber_05;
                    case 6:
                        return List_SensorsNumber_06;
                    case 7:
                        return List_SensorsNumber_07;
                    case 8:
                        return List_SensorsNumber_08;
                    case 9:
                        return List_SensorsNumber_09;
                    case 10:
                        return List_SensorsNumber_10;
                    case 11:
                        return List_SensorsNumber_11;
                    case 12:
                        return List_SensorsNumber_12;
                    case 13:
                        return List_SensorsNumber_13;
                    case 14:
                        return List_SensorsNumber_14;
                    case 15:
                        return List_SensorsNumber_15;
                    case 16:
                        return List_SensorsNumber_16;
                    case 17:
                        return List_SensorsNumber_17;
                    case 18:
                        return List_SensorsNumber_18;
                    case 19:
                        return List_SensorsNumber_19;
                }
                // Numbers outside 1 to 19 get a new empty list each call; it is not stored, so
                // anything added to it is lost.
                return new List<SensorsNumber>();
            }

        }

        /// <summary>
        /// One reading from CPU2_GetSensorIndexData with its class number, id, name, raw and scaled
        /// value, minimum, maximum and flags.
        /// </summary>
        class SensorsNumber
        {
            public SensorsNumber()
            {
            }

            /// <summary>
            /// Sets every property except SensorClass, which stays 0.
            /// </summary>
            public SensorsNumber(uint SensorId, string SensorName, uint RawValue,
                float Value, float MinValue, float MaxValue, uint Flags)
            {
                this.SensorId = SensorId;
                this.SensorName = SensorName;
                this.RawValue = RawValue;
                this.Value = Value;
                this.MinValue = MinValue;
                this.MaxValue = MaxValue;
                this.Flags = Flags;
            }

            public int SensorClass { get; set; }
            public uint SensorId { get; set; }
            public string SensorName { get; set; }
            public uint RawValue { get; set; }
            public uint Flags { get; set; }
            public float Value { get; set; }
            public float MinValue { get; set; }
            public float MaxValue { get; set; }

        }


    }//class

}//namespace
