/*
 * Polls hardware sensors through one shared static CPUIDSDK object and exposes the latest
 * mainboard, processor, GPU and fan readings as public properties. Init starts a thread that waits
 * a second and initializes the SDK. On success that thread calls Start; on failure it shows the
 * decoded error and reports -1 through hook. Start launches the polling thread, which sorts
 * devices by class once and then, about once a second, refreshes the SDK and reads mainboard,
 * processor, GPU and fan sensors in that order. A struct_thread context, passed by ref, carries
 * the device indices, the last sensor name and the fan lists being filled during the current
 * cycle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace TortaVik.Class
{
    /// <summary>
    /// Every instance shares the static SDK object and stop flag, so several instances drive the
    /// same SDK session.
    /// </summary>
    public class ClassII_CPUID2
    {
        /// <summary>
        /// Static, so every instance and the static ThreadLoop call through this one object.
        /// </summary>
        public static CPUIDSDK pSDK = new CPUIDSDK();
        /// <summary>
        /// Marked volatile so that ThreadLoop, running on another thread, sees the write made in
        /// Thread_CPUIDxInit; the loop repeats only while this is false.
        /// </summary>
        private static volatile bool _shouldStop = false;

        /// <summary>
        /// Status callback, called with 1 from Start right after the polling thread is launched and
        /// with -1 when SDK initialization fails.
        /// </summary>
        public delegate void Hook(int i);
        public Hook hook;

        /// <summary>
        /// Returns at once. Initialization runs on a separate thread and, on success, ends by
        /// calling Start itself, so a separate Start call would launch a second polling thread.
        /// </summary>
        public void Init()
        {
            System.Threading.Thread thObserve = new System.Threading.Thread(new System.Threading.ThreadStart(this.Thread_CPUIDxInit));
            thObserve.Start();
        }

        public void Start()
        {
            System.Threading.Thread thObserve = new System.Threading.Thread(new System.Threading.ThreadStart(this.Thread_CPUIDxStart));
            thObserve.Start();
            // hook runs before the polling thread has read anything, so the value 1 signals only
            // that the thread was launched.
            if (this.hook != null)
            {
                this.hook(1);
            }
        }

        public void Stop()
        {
        }

        public void Exit()
        {
        }

        /// <summary>
        /// pSDK.Init fills these through ref, and CPUID_CSharp_ErrorCode reads them to build
        /// error_message.
        /// </summary>
        int error_code = 0;
        int extended_error_code = 0;
        string error_message = "";
        private async void Thread_CPUIDxInit()
        {
            Int32 dll_version = 0;
            System.Threading.Thread UpdateThread = new System.Threading.Thread(ThreadLoop);

            // Waits one second before touching the SDK. Because the method is async void, the
            // thread's start method returns at this await and the rest runs as a continuation.
            await System.Threading.Tasks.Task.Delay(1000);

            // Init pSDK
            bool res = pSDK.CreateInstance();
            res = pSDK.Init("", "cpuidsdk.dll", 2147483647u, ref error_code, ref extended_error_code);
            // Success is judged from error_code alone, which overwrites the bool returned by Init.
            res = (error_code == 0);

            if (res == false)
            {
                // Sets error_message and shows it in a message box before it is written to the
                // console.
                CPUID_CSharp_ErrorCode();
                System.Console.WriteLine("CPUID_CSharp_ErrorCode {0}", error_message);
                if (this.hook != null)
                {
                    this.hook(-1);
                }
            }

            // Get Version
            if (res == true)
            {
                pSDK.GetDllVersion(ref dll_version);
                // ThreadLoop runs refresh passes while _shouldStop is false, and Join waits for it
                // to return before Start begins the periodic polling. _shouldStop stays true
                // afterwards, so any later ThreadLoop call returns at once.
                UpdateThread.Start();
                _shouldStop = true;
                UpdateThread.Join();
                Start();
            }
        }

        /// <summary>
        /// Calls RefreshInformation with an 800 ms pause while _shouldStop is false. The flag is
        /// checked only at the top of each pass, so a stop takes effect after the current sleep and
        /// console write finish.
        /// </summary>
        public static void ThreadLoop()
        {
            while (_shouldStop == false)
            {
                pSDK.RefreshInformation();
                System.Threading.Thread.Sleep(800);
                System.Console.WriteLine("ThreadLoop");
            }
        }

        /// <summary>
        /// Maps error_code to text, and for code 1 also uses extended_error_code. For example,
        /// error_code 1 with extended 3 gives "Eval version error 3", and an unlisted error_code 16
        /// gives "Error code 0x10".
        /// </summary>
        public void CPUID_CSharp_ErrorCode()
        {
            switch ((UInt32)error_code)
            {
                case 1:
                    switch ((UInt32)extended_error_code)
                    {
                        case 1:    // CPU-Z is closed
                            error_message = "You are running a trial version of the DLL SDK. In order to make it work, please run CPU-Z at the same time.";
                            break;
                        case 2:            // Expired eval
                            error_message = "Evaluation version has expired.";
                            break;
                        default:
                            error_message = "Eval version error " + extended_error_code.ToString();
                            break;
                    }
                    break;
                case 2:
                    error_message = "Driver error " + extended_error_code.ToString();
                    break;
                case 4:
                    error_message = "Virtual machine detected.";
                    break;
                case 8:
                    error_message = "SDK mutex locked.";
                    break;
                default:
                    error_message = "Error code 0x" + error_code.ToString("X");
                    break;
            }

            // Returns only when the box is closed, so the hook(-1) call in Thread_CPUIDxInit waits
            // for the user.
            System.Windows.MessageBox.Show(error_message, "CPUID SDK Error");
        }

        /// <summary>
        /// Per-loop state handed by ref to every reader, so changes to its fields survive between
        /// calls. As a struct passed by value, it would lose reassignments such as the fresh lists
        /// set in Thread_CPUIDxFanRPM.
        /// </summary>
        struct struct_thread
        {
            public ClassII_CPUID2 owner;
            /// <summary>
            /// Index of the last mainboard device found, or -1 when there is none; NbCPU follows
            /// the same rule for processors.
            /// </summary>
            public int NbMB;
            public int NbCPU;
            public List<int> LsGPU;
            public List<SENSOR> GetFan;
            public List<SENSOR> GetFan_PWM;
            /// <summary>
            /// Every GetSensorInfos call overwrites this, so it holds the name of the sensor read
            /// most recently.
            /// </summary>
            public string sensorname;
        }

        private async void Thread_CPUIDxStart()
        {
            struct_thread thContext = new struct_thread();

            thContext.owner = this;
            int NbDevices;
            string Name = "";
            uint deviceClass = 0;
            thContext.sensorname = "";
            int Index = 0;
            // Clears the published readings so values from an earlier run do not persist;
            // MB_deviceName is set only by the device scan below.
            this.MB_Tem = 0;
            this.MB_Uti = 0;
            this.CPU_Tem = 0;
            this.CPU_Uti = 0;
            this.CPU_Clo = 0;
            this.CPU_Pow = 0;
            this.CPU_Vol = 0;
            this.CPU_deviceName = "";
            this.GPU_Tem1 = 0;
            this.GPU_Uti1 = 0;
            this.GPU_Clo1 = 0;
            this.GPU_deviceName1 = "";
            this.GPU_Tem2 = 0;
            this.GPU_Uti2 = 0;
            this.GPU_Clo2 = 0;
            this.GPU_deviceName2 = "";
            this.Fan = new List<SENSOR>();
            this.Fan_PWM = new List<SENSOR>();
            thContext.NbMB = -1;
            thContext.NbCPU = -1;
            thContext.LsGPU = new List<int>();
            thContext.GetFan = new List<SENSOR>();
            thContext.GetFan_PWM = new List<SENSOR>();
            List<int> LsFAN = new List<int>();

            // One pass over the device indices. A later device of the same class replaces NbMB or
            // NbCPU, while display adapters are collected in index order.
            NbDevices = pSDK.GetNumberOfDevices();
            for (Index = 0; Index < NbDevices; Index++)
            {
                deviceClass = Convert.ToUInt32(pSDK.GetDeviceClass(Index));
                Name = pSDK.GetDeviceName(Index);
                // Device classes not listed here are skipped, and the memory module class is
                // skipped explicitly.
                switch (deviceClass)
                {
                    case ClassII_Hwmonitor.CLASS_DEVICE_MAINBOARD:
                        thContext.NbMB = Index;
                        this.MB_deviceName = Name;
                        break;
                    case ClassII_Hwmonitor.CLASS_DEVICE_PROCESSOR:
                        thContext.NbCPU = Index;
                        this.CPU_deviceName = Name;
                        break;
                    case ClassII_Hwmonitor.CLASS_DEVICE_DISPLAY_ADAPTER:
                        thContext.LsGPU.Add(Index);
                        break;
                    case ClassII_Hwmonitor.CLASS_DEVICE_DRIVE:
                        LsFAN.Add(Index);
                        break;
                    case ClassII_Hwmonitor.CLASS_DEVICE_MEMORY_MODULE:
                        break;
                }
            }

            // Runs forever. The MB and GPU readers append fan sensors to the context lists, and
            // Thread_CPUIDxFanRPM must come last so it publishes the lists filled in this cycle
            // before replacing them.
            while (true)
            {
                pSDK.RefreshInformation();
                Thread_CPUIDxMB(ref thContext);
                Thread_CPUIDxCPU(ref thContext);
                Thread_CPUIDxGPU(ref thContext);
                Thread_CPUIDxFanRPM(ref thContext);
                // Pause between cycles. Because the method is async void, the loop continues on
                // whatever thread resumes the await.
                await System.Threading.Tasks.Task.Delay(1000);
            }
        }

        /// <summary>
        /// Reads only the first two entries of LsGPU. For example, LsGPU [3, 5, 7] puts device 3
        /// into the *1 properties and device 5 into the *2 properties, then breaks before 7.
        /// </summary>
        private void Thread_CPUIDxGPU(ref struct_thread contextThread)
        {
            int Cpt = 0;

            foreach (int index_gpu in contextThread.LsGPU)
            {
                if (Cpt == 0)
                {
                    this.GPU_deviceName1 = pSDK.GetDeviceName(index_gpu);
                    this.GPU_Tem1 = Thread_CPUIDxSensor2(index_gpu, 0x2000, this.GPU_Tem1, ref contextThread);
                    this.GPU_Uti1 = Thread_CPUIDxSensor2(index_gpu, 0xE000, this.GPU_Uti1, ref contextThread);
                    this.GPU_Clo1 = Thread_CPUIDxSensor2(index_gpu, 0xF000, this.GPU_Clo1, ref contextThread);
                }

                if (Cpt == 1)
                {
                    this.GPU_deviceName2 = pSDK.GetDeviceName(index_gpu);
                    this.GPU_Tem2 = Thread_CPUIDxSensor2(index_gpu, 0x2000, this.GPU_Tem2, ref contextThread);
                    this.GPU_Uti2 = Thread_CPUIDxSensor2(index_gpu, 0xE000, this.GPU_Uti2, ref contextThread);
                    this.GPU_Clo2 = Thread_CPUIDxSensor2(index_gpu, 0xF000, this.GPU_Clo2, ref contextThread);
                    break;
                }
                Cpt++;
            }

            System.Console.WriteLine("GPU_Tem1 {0} GPU_Uti1 {1}", this.GPU_Tem1, this.GPU_Uti1);
            System.Console.WriteLine("GPU_Clo1 {0} =====", this.GPU_Clo1);
            System.Console.WriteLine("GPU_Tem2 {0} GPU_Uti2 {1}", this.GPU_Tem2, this.GPU_Uti2);
            System.Console.WriteLine("GPU_Clo2 {0} =====", this.GPU_Clo2);

            // Fan and PWM readings come from the same first two GPUs and are appended after those
            // that Thread_CPUIDxMB added in this cycle.
            Cpt = 0;
            foreach (int index_gpu in contextThread.LsGPU)
            {
                Thread_CPUIDxFAN(index_gpu, 0x3000, ref contextThread);
                Thread_CPUIDxFANpwm(index_gpu, 0x7000, ref contextThread);
                if (Cpt == 1)
                {
                    break;
                }
                Cpt++;
            }
        }

        /// <summary>
        /// Each reading keeps its previous value when the processor reports no sensor of that class
        /// or the read fails.
        /// </summary>
        private void Thread_CPUIDxCPU(ref struct_thread contextThread)
        {
            this.CPU_Tem = Thread_CPUIDxSensor2(contextThread.NbCPU, 0x2000, this.CPU_Tem, ref contextThread);
            this.CPU_Uti = Thread_CPUIDxSensor2(contextThread.NbCPU, 0xE000, this.CPU_Uti, ref contextThread);
            this.CPU_Clo = Thread_CPUIDxSensor2(contextThread.NbCPU, 0xF000, this.CPU_Clo, ref contextThread);
            this.CPU_Pow = Thread_CPUIDxSensor2(contextThread.NbCPU, 0x5000, this.CPU_Pow, ref contextThread);
            this.CPU_Vol = Thread_CPUIDxSensor2(contextThread.NbCPU, 0x1000, this.CPU_Vol, ref contextThread);
            System.Console.WriteLine("CPU_Tem {0} CPU_Uti {1}", this.CPU_Tem, this.CPU_Uti);
            System.Console.WriteLine("CPU_Clo {0} CPU_Pow {1}", this.CPU_Clo, this.CPU_Pow);
            System.Console.WriteLine("CPU_Vol {0} ===========", this.CPU_Vol);
        }

        private void Thread_CPUIDxMB(ref struct_thread contextThread)
        {
            // The mainboard's fan and PWM sensors go into the context lists first, because this
            // method runs before the GPU reader in each cycle.
            this.MB_Tem = Thread_CPUIDxSensor2(contextThread.NbMB, 0x2000, this.MB_Tem, ref contextThread);
            this.MB_Uti = Thread_CPUIDxSensor2(contextThread.NbMB, 0xE000, this.MB_Uti, ref contextThread);
            Thread_CPUIDxFAN(contextThread.NbMB, 0x3000, ref contextThread);
            Thread_CPUIDxFANpwm(contextThread.NbMB, 0x7000, ref contextThread);
            System.Console.WriteLine("MB_Tem {0} MB_Uti {1}", this.MB_Tem, this.MB_Uti);
        }
        /// <summary>
        /// Publishes by handing over the list references, then gives the context new empty lists.
        /// The published lists are therefore never added to again, and the next cycle starts from
        /// zero entries.
        /// </summary>
        private void Thread_CPUIDxFanRPM(ref struct_thread contextThread)
        {
            this.Fan = contextThread.GetFan;
            this.Fan_PWM = contextThread.GetFan_PWM;

            foreach (var item in this.Fan)
            {
                System.Console.WriteLine("Fan {0} {1}", item.sensorName, item.Value);
            }
            foreach (var item in this.Fan_PWM)
            {
                System.Console.WriteLine("Fanp {0} {1}", item.sensorName, item.Value);
            }
            contextThread.GetFan = new List<SENSOR>();                           // rafraichissement
            contextThread.GetFan_PWM = new List<SENSOR>();                       // rafraichissement
        }

        /// <summary>
        /// Reads only sensor 0 of the given class. It returns the passed-in Value when the count is
        /// zero or negative, when GetSensorInfos fails, or when the reading is not above
        /// -MAX_FLOAT, so callers keep their last good reading.
        /// </summary>
        private float Thread_CPUIDxSensor2(int DvIndex, int SnClass, float Value, ref struct_thread contextThread)
        {
            float _result = 0F;
            float MinValue1 = 0F;
            float MaxValue1 = 0F;
            bool SuccessRead = false;
            int SensorIndex = 0;
            int SensorClass = 0;

            int NbSensors = pSDK.GetNumberOfSensors(DvIndex, SnClass);
            if (NbSensors <= 0)
            {
                System.Console.WriteLine("SENSOR_I NbSensors {0}", NbSensors);
                return Value;
            }
            SuccessRead = pSDK.GetSensorInfos(DvIndex,
            0,
            SnClass,
            ref SensorIndex,
            ref contextThread.sensorname,
            ref SensorClass,
            ref _result,
            ref MinValue1,
            ref MaxValue1);

            System.Console.WriteLine("SENSOR_I sensorname {0} Value {1}", contextThread.sensorname, _result);
            if (SuccessRead == true && _result > -CPUIDSDK.MAX_FLOAT)
            {
                return _result;
            }
            return Value;
        }

        /// <summary>
        /// Unlike Thread_CPUIDxSensor2, reads every sensor of the class from 0 to NbSensor-1 and
        /// appends one SENSOR per successful reading to GetFan. Failed readings, and readings not
        /// above -MAX_FLOAT, are skipped rather than replaced.
        /// </summary>
        private void Thread_CPUIDxFAN(int DvIndex, int SnClass, ref struct_thread contextThread)
        {
            float _result = 0f;
            float MinValue1 = 0F;
            float MaxValue1 = 0F;
            int SensorIndex = 0;
            int SensorClass = 0;

            int NbSensor = pSDK.GetNumberOfSensors(DvIndex, SnClass);
            System.Console.WriteLine("SENSOR_FAN {0}", NbSensor);
            if (NbSensor <= 0) return;

            for (var i = 0; i < NbSensor; i++)
            {
                if (pSDK.GetSensorInfos(DvIndex,
                                         i,                           // Lire le ieme sensor
                                         SnClass,
                                         ref SensorIndex,
                                         ref contextThread.sensorname,
                                         ref SensorClass,
                                         ref _result,
                                         ref MinValue1,
                                         ref MaxValue1)
                                         && _result > (-CPUIDSDK.MAX_FLOAT)
   )
                {
                    contextThread.GetFan.Add(new SENSOR(contextThread.sensorname, _result));
                }
            }
        }

        /// <summary>
        /// Same loop as Thread_CPUIDxFAN but appends to GetFan_PWM; callers pass it a different
        /// class code for the same devices.
        /// </summary>
        private void Thread_CPUIDxFANpwm(int DvIndex, int SnClass, ref struct_thread contextThread)
        {
            float _result = 0f;
            float MinValue1 = 0f;
            float MaxValue1 = 0f;
            int SensorIndex = 0;
            int SensorClass = 0;

            int NbSensor = pSDK.GetNumberOfSensors(DvIndex, SnClass);
            System.Console.WriteLine("SENSOR_FANpwm {0}", NbSensor);
            if (NbSensor <= 0) return;

            for (var i = 0; i < NbSensor; i++)
            {
                if (pSDK.GetSensorInfos(DvIndex,
                                         i,                           // Lire le ieme sensor
                                         SnClass,
                                         ref SensorIndex,
                                         ref contextThread.sensorname,
                                         ref SensorClass,
                                         ref _result,
                                         ref MinValue1,
                                         ref MaxValue1)
                                         && _result > (-CPUIDSDK.MAX_FLOAT)
   )
                {
                    contextThread.GetFan_PWM.Add(new SENSOR(contextThread.sensorname, _result));
                }
            }
        }

        /// <summary>
        /// The constructor fills only the name and value; sensorClass, sensorIndex, MinValue and
        /// MaxValue stay 0 unless set later.
        /// </summary>
        public class SENSOR
        {
            public SENSOR(
              string sensorName,
              float Value
            )
            {
                this.sensorName = sensorName;
                this.Value = Value;
            }
            public int sensorClass { get; set; }
            public int sensorIndex { get; set; }
            public string sensorName { get; set; }
            public float MinValue { get; set; }
            public float MaxValue { get; set; }
            public float Value { get; set; }
        }
        /// <summary>
        /// Plain holder; listSensor stays null until assigned, because the constructor sets
        /// nothing.
        /// </summary>
        public class DEVICE
        {

            public DEVICE()
            {
            }
            public int deviceIndex { get; set; }
            public int deviceClass { get; set; }
            public string deviceName { get; set; }
            public List<SENSOR> listSensor { get; set; }
        }

        /// <summary>
        /// The polling loop writes these and any thread can read them. They hold the last
        /// successful reading and are reset to 0 only when Thread_CPUIDxStart begins.
        /// </summary>
        public float MB_Tem { get; set; }
        public float MB_Uti { get; set; }
        public string MB_deviceName { get; set; }
        public float CPU_Tem { get; set; }
        public float CPU_Uti { get; set; }
        public float CPU_Clo { get; set; }
        public float CPU_Pow { get; set; }
        public float CPU_Vol { get; set; }
        public string CPU_deviceName { get; set; }
        public float GPU_Tem1 { get; set; }
        public float GPU_Uti1 { get; set; }
        public float GPU_Clo1 { get; set; }
        public string GPU_deviceName1 { get; set; }
        public float GPU_Tem2 { get; set; }
        public float GPU_Uti2 { get; set; }
        public float GPU_Clo2 { get; set; }
        public string GPU_deviceName2 { get; set; }
        /// <summary>
        /// Each cycle replaces these with a new list reference rather than changing the old list in
        /// place.
        /// </summary>
        public List<SENSOR> Fan { get; set; }
        public List<SENSOR> Fan_PWM { get; set; }
    }
}
