/*
 * Connects to the CPUID SDK through one static pSDK object. It lists the hardware devices and
 * turns processor, drive, mainboard, display adapter and memory module devices into SENSOR and
 * SENSOR2 descriptors held in public fields. A background loop then polls those descriptors and
 * writes each reading back into the same objects. Init runs on a new thread: it creates and
 * initializes the SDK, and on failure shows a message and raises hook(-1); on success it builds
 * the device list, fills the descriptors and calls Start. Fan readings are collected into fresh
 * lists on each pass and published by swapping list references, and Close stops the running loops
 * through a shared counter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using TortaVik.WindowsII_01Home;


namespace TortaVik.Class
{
    /// <summary>
    /// Callers read the public descriptor fields and lists to get the latest values. pSDK and the
    /// close counter are static and shared by every instance, while the descriptors belong to each
    /// instance.
    /// </summary>
    public class ClassII_CPUID3
    {
        #region//全局变量
        /// <summary>
        /// Set only by the constructor that takes an int; TemValue reads the user setting through
        /// it, so TemValue needs that constructor.
        /// </summary>
        WindowII01Home win01;

        /// <summary>
        /// The int passed is -1 when SDK initialization fails and 1 each time Start launches a
        /// polling loop; a null hook means nobody is told.
        /// </summary>
        public delegate void Hook(int i);
        public Hook hook;
        
        /// <summary>
        /// Also serves as the lock object shared by Close and every polling loop, so all instances
        /// and loops serialize their SDK calls on it.
        /// </summary>
        public static CPUIDSDK pSDK = new CPUIDSDK();

        /// <summary>
        /// Counts the Close calls, under pSDK's lock. A polling loop ends once the count differs
        /// from the one it started with, so Close ends every loop and a later Init starts a new one.
        /// </summary>
        static int closeCount = 0;

        /// <summary>
        /// Passed to Task.Delay in milliseconds; the polling loop releases pSDK's lock for exactly
        /// this wait on each pass.
        /// </summary>
        int InforDelay = 250; //设置温度读取的间隔,最低间隔250
        /// <summary>
        /// Filled by ref from pSDK.Init; zero means success, and any other value selects the text
        /// built in CPUID_CSharp_ErrorCode.
        /// </summary>
        public int error_code = 0; //CPUID 初始化状态
        /// <summary>
        /// Only consulted when error_code is 1 (to pick the message) or 2 (appended to the
        /// message).
        /// </summary>
        public int extended_error_code = 0; //CPUID 初始化状态
        /// <summary>
        /// Written by CPUID_CSharp_ErrorCode, then shown in a message box and printed to the
        /// console.
        /// </summary>
        string error_message = ""; //CPUID 初始化状态
        /// <summary>
        /// Filled only after Init succeeds; it keeps 0 when initialization fails.
        /// </summary>
        public int dll_version = 0; //CPUID dll版本

        //设置温度的显示方式 TemperatureV==0—>°C 
        //设置温度的显示方式 TemperatureV==1—>°F
        private int TemperatureV = 0;
        /// <summary>
        /// Copied into sensorValueUnit when descriptors are built, so a later change through
        /// TemValue leaves units already assigned with the older text.
        /// </summary>
        private string Temperature = "°C";
        private string Temperature_C = "°C";
        private string Temperature_F = "°F";


        //访问CPUID SDK的接口,该结构体包含了以下所有对象的列表
        private List<DEVICE> ListDevice = new List<DEVICE>();


        //主板
        public SENSOR sENSORmbTEM = new SENSOR();
        /// <summary>
        /// sENSORmbTEM is also the device source for the mainboard fan reads in the polling loop,
        /// which reuse its deviceIndex with the fan class codes.
        /// </summary>
        public SENSOR sENSORmbUTI = new SENSOR();
        //CPU
        public SENSOR sENSORcpuTEM = new SENSOR();
        /// <summary>
        /// These single CPU descriptors are rewritten for each processor device found, so with
        /// several processors the last one in sorted order wins.
        /// </summary>
        public SENSOR sENSORcpuUTI = new SENSOR();
        public SENSOR sENSORcpuCLO = new SENSOR();
        public SENSOR sENSORcpuPOW = new SENSOR();
        public SENSOR sENSORcpuVOL = new SENSOR();
        //CPU SENSOR2
        public SENSOR2 sENSORcpuCLO2 = new SENSOR2();
        /// <summary>
        /// Each pass reads every sensor of the descriptor's class into Lsensor, and copies sensor
        /// 0's name and value to the top-level fields.
        /// </summary>
        public SENSOR2 sENSORcpuVOL2 = new SENSOR2();

        //显卡
        public List<SENSOR> ListSensorGpuTEM = new List<SENSOR>();
        /// <summary>
        /// One entry per display adapter is appended during CPUID_GetSensorInformation; these lists
        /// are only ever added to, never cleared.
        /// </summary>
        public List<SENSOR> ListSensorGpuUTI = new List<SENSOR>();
        public List<SENSOR> ListSensorGpuCLO = new List<SENSOR>();
        public List<SENSOR> ListSensorGpuVOL = new List<SENSOR>();
        //显卡 SENSOR2
        public List<SENSOR2> ListSensorGpuCLO2 = new List<SENSOR2>();
        
        //硬盘
        public List<SENSOR> ListSensorDriveTEM = new List<SENSOR>();
        /// <summary>
        /// One entry per drive device, in sorted device order; the ...2 lists below hold SENSOR2
        /// twins that collect every sensor of the class.
        /// </summary>
        public List<SENSOR> ListSensorDriveUTI = new List<SENSOR>();
        //硬盘 SENSOR2
        public List<SENSOR2> ListSensorDriveTEM2 = new List<SENSOR2>();
        public List<SENSOR2> ListSensorDriveUTI2 = new List<SENSOR2>();
        
        //内存
        public List<SENSOR> ListSensorMemoryTEM = new List<SENSOR>();

        //风扇
        public List<SENSOR> ListSensorFan = new List<SENSOR>();
        /// <summary>
        /// ListSensorFan and ListSensorFanPWM are replaced by reference on every pass, so a reader
        /// holding an older list keeps a snapshot that is no longer written to.
        /// </summary>
        public List<SENSOR> ListSensorFanPWM = new List<SENSOR>();
        public List<SENSOR> ListSensorFanMax = new List<SENSOR>();
        /// <summary>
        /// Each pass points ListSensorFanMax at this same list object.
        /// </summary>
        public List<SENSOR> GListSensorFanMax = new List<SENSOR>();
        #endregion


        #region//初始化,访问温度数据
        //------------------------------------------------------------
        //初始化类
        public ClassII_CPUID3()
        {
            // Leaves win01 unset, so TemValue cannot be used on an instance built this way.
            Temperature = Temperature_C;

        }

        public ClassII_CPUID3(int Tem)
        {

            // The main window must already be stored in the application properties under this key
            // before this constructor runs.
            win01 = (WindowII01Home)Application.Current.Properties["WindowII01Home"];
        }

        //------------------------------------------------------------

       
        //连接SDK
        public void Init()
        {
            // Returns at once; SDK setup and device discovery happen on the new thread, which
            // calls Start itself on success. A further Start from the caller would run a second
            // loop.
            Thread t = new Thread(Thread_CPUIDxInit);
            t.Start();
        }
        
        //等待1/4秒获取温度数据
        public void Start()
        {
            // Every call starts another loop; the loops run side by side, serialized by pSDK's
            // lock, and all of them end at the next Close.
            Thread t = new Thread(Thread_CPUIDxStart);
            t.Start();

            if (this.hook != null)
            {
                // Raised right after the thread starts, not after the first reading has been
                // taken.
                this.hook.Invoke(1);
            }
        }

        //关闭CPUID SDK
        public void Close()
        {
            // Under the lock no refresh or pass of reads is under way, and each loop sees the new
            // count before it touches the SDK again.
            lock (pSDK)
            {
                closeCount++;
                pSDK.Close();
            }
        }

        #endregion


        #region//温度转换
        //------------------------------------------------------------
        //设置温度显示方式
        public void TemValue()
        {
            // A setting of 0 selects °C, and any other value selects °F. Only descriptors built
            // after this call pick up the new unit text.
            TemperatureV = win01.classII_File.userNote.LCDxTemperature;
            Temperature = (TemperatureV == 0) ? Temperature_C : Temperature_F;
        }


        //转换摄氏度设置华氏度
        public float TemC2F(float celsius)
        {
            // Worked numbers: 100 gives 100*9/5+32 = 212, and -40 gives -40.
            float f = celsius * 9 / 5 + 32;
            return f;
        }

        #endregion

        #region//CPU-Z SDK初始化
        //------------------------------------------------------------
        //Reads initial hardware device infos ,Reads hardware sensors infos 
        async private void Thread_CPUIDxInit()
        {

            // The new thread has no synchronization context, so after this await the rest of
            // initialization continues on a thread-pool thread.
            await Task.Delay(10);
            // res is overwritten twice below; only error_code decides whether initialization
            // counts as a success.
            var res = pSDK.CreateInstance();
            int NbDevices;
            int device_index;
            string APP_PATH;

            APP_PATH = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;


            // The two error codes are written through ref, which is why they are fields rather
            // than locals.
            res = pSDK.Init(APP_PATH, "cpuidsdk.dll", 0x7fffffff, ref this.error_code, ref this.extended_error_code);
            res = (this.error_code == 0);

            if (res == false)
            {
                // MessageBox.Show blocks until the box is closed, so the console line and hook(-1)
                // follow only after the user dismisses it.
                CPUID_CSharp_ErrorCode();//输出报错提示
                Console.WriteLine("CPUID_CSharp_ErrorCode {0}", this.error_message);
                //报错的话,返回-1
                if (this.hook != null)
                {
                    this.hook.Invoke(-1);
                }
            }

            //如果没有错误的话,执行以下程序
            if (res)
            {
                // The version is read and a refresh is done before the devices are counted, so the
                // count and names come from current SDK data.
                pSDK.GetDllVersion(ref this.dll_version);//获取CPUID DLL版本
                pSDK.RefreshInformation();//刷新SDK

                #region
                // Devices are collected in the local GListDevice and assigned to ListDevice only
                // once they are sorted and numbered.
                ListDevice = new List<DEVICE>();
                List<DEVICE> GListDevice = new List<DEVICE>();
                List<SENSOR_T> GListSensorT = new List<SENSOR_T>();
                NbDevices = pSDK.GetNumberOfDevices();//获取设备号

                for (device_index = 0; device_index < NbDevices; device_index++)
                {
                    DEVICE ListDevicebase = new DEVICE();
                    ListDevicebase.deviceIndex = device_index;
                    ListDevicebase.deviceClass = Convert.ToUInt32(pSDK.GetDeviceClass(device_index));
                    ListDevicebase.deviceName = pSDK.GetDeviceName(device_index);


                    // Each device records a SENSOR_T for each of 17 class codes, 0x1000 through
                    // 0x11000 in steps of 0x1000, holding the sensor count the SDK reports for it.
                    GListSensorT.Add(CPUID_GetSensorCount(device_index, 0x1000));
                    GListSensorT.Add(CPUID_GetSensorCount(device_index, 0x2000));
                    GListSensorT.Add(CPUID_GetSensorCount(device_index, 0x3000));
                    GListSensorT.Add(CPUID_GetSensorCount(device_index, 0x4000));
                    GListSensorT.Add(CPUID_GetSensorCount(device_index, 0x5000));
                    GListSensorT.Add(CPUID_GetSensorCount(device_index, 0x6000));
                    GListSensorT.Add(CPUID_GetSensorCount(device_index, 0x7000));
                    GListSensorT.Add(CPUID_GetSensorCount(device_index, 0x8000));
                    GListSensorT.Add(CPUID_GetSensorCount(device_index, 0x9000));
                    GListSensorT.Add(CPUID_GetSensorCount(device_index, 0xA000));
                    GListSensorT.Add(CPUID_GetSensorCount(device_index, 0xB000));
                    GListSensorT.Add(CPUID_GetSensorCount(device_index, 0xC000));
                    GListSensorT.Add(CPUID_GetSensorCount(device_index, 0xD000));
                    GListSensorT.Add(CPUID_GetSensorCount(device_index, 0xE000));
                    GListSensorT.Add(CPUID_GetSensorCount(device_index, 0xF000));
                    GListSensorT.Add(CPUID_GetSensorCount(device_index, 0x10000));
                    GListSensorT.Add(CPUID_GetSensorCount(device_index, 0x11000));
                    ListDevicebase.ListSensor_T = GListSensorT;
                    // A fresh list for the next device; without it every device would share one
                    // list holding all devices' counts.
                    GListSensorT = new List<SENSOR_T>();
                    GListDevice.Add(ListDevicebase);
                }

                // Sorting by class, then index, puts each class's devices together so the loop can
                // number them. Example: classes [A, A, B] get positions 1, 2, 1.
                GListDevice = GListDevice.OrderBy(o => o.deviceClass).ThenBy(o => o.deviceIndex).ToList();
                int lastClass = 0;
                int classPosition = 0;
                foreach (DEVICE c in GListDevice)
                {
                    if (lastClass != c.deviceClass)
                    {
                        // lastClass starts at 0, so a first device whose class is 0 takes the else
                        // branch, yet still gets 0+1 = 1.
                        classPosition = 1;
                    }
                    else
                    {
                        classPosition = classPosition + 1;
                    }
                    // deviceClassTotal receives the device's 1-based position within its class.
                    c.deviceClassTotal = classPosition;
                    lastClass = (int)c.deviceClass;
                }

                ListDevice = GListDevice;

                #endregion 获取设备列表和类型


                // The descriptors must be filled before Start, so that the first polling pass
                // reads the right device indices.
                CPUID_GetSensorInformation();//获取对象的传感器信息
                Start();
            }
        }

        /// <summary>
        /// Turns error_code into text and shows it. Example: code 16 matches no case and gives
        /// "Error code 0x10". It does not change error_code.
        /// </summary>
        public void CPUID_CSharp_ErrorCode()
        {
            switch (this.error_code)
            {
                //使用试用版SDK,请先运行CPUZ
                case 1:
                    // The extended code refines only codes 1 and 2; for the other codes it is
                    // ignored.
                    switch (this.extended_error_code)
                    {
                        case 1:
                            this.error_message = "You are running a trial version of the DLL SDK. In order to make it work, please run CPU-Z at the same time.";
                            break;
                        case 2:
                            this.error_message = "Evaluation version has expired.";
                            break;
                        default:
                            this.error_message = "Eval version error " + this.extended_error_code.ToString();
                            break;
                    }
                    break;

                case 2:
                    this.error_message = "Driver error " + this.extended_error_code.ToString();
                    break;

                case 4:
                    this.error_message = "Virtual machine detected.";
                    break;

                case 8:
                    this.error_message = "SDK mutex locked.";
                    break;

                default:
                    // Hex without leading zeros: 255 becomes "Error code 0xFF".
                    this.error_message = "Error code 0x" + this.error_code.ToString("X");
                    break;
            }
            MessageBox.Show(error_message, "CPUID SDK Error");
        }


        #endregion

        #region//获取温度
        //------------------------------------------------------------
        //每1/4秒更新一次温度显示
        async private void Thread_CPUIDxStart()
        {
            // One DATA value is reused for every read in the loop and passed by ref, so each call
            // fills the same fields and appends to the same fan lists.
            DATA data = new DATA();
            data.sensor_id = 0;
            data.iValue = 0;
            data.fValue = 0;
            data.fMinValue = 0;
            data.fMaxValue = 0;
            data.sensorname = "";
            data.GetListSensorFan = new List<SENSOR>();
            data.GetListSensorFanPWM = new List<SENSOR>();

            // The loop runs until Close. Each pass refreshes the SDK, waits, then reads every
            // sensor from that refresh. pSDK's lock is held from the reads to the next refresh and
            // let go only for the wait, so a Close shows at the check after the wait.
            Monitor.Enter(pSDK);
            // Captured while holding the lock, so a Close that has already happened cannot be
            // mistaken for one that ends this loop.
            int closeStart = closeCount;
            while (true)
            {
                //更新数据
                pSDK.RefreshInformation();
                // The lock is released only for the delay; the readings below come from the
                // refresh just made.
                Monitor.Exit(pSDK);
                //等待1/4秒更新一次数据s
                await Task.Delay(InforDelay);
                Monitor.Enter(pSDK);
                // A changed counter means Close ran during the wait; the loop exits before
                // touching the SDK again.
                if (closeStart != closeCount)
                {
                    // Leaves the loop still holding the lock, which is released after the loop.
                    break;
                }

                //主板温度
                CPUID_GetSensorValue(sENSORmbTEM, ref data);
                //主板利用率
                CPUID_GetSensorValue(sENSORmbUTI, ref data);
                //主板风扇转速
                CPUID_GetSensorValue_FanWithFanMode(sENSORmbTEM, 0, ref data);
                //主板风扇功率
                CPUID_GetSensorValue_FanWithFanMode(sENSORmbTEM, 1, ref data);

                //CPU温度
                CPUID_GetSensorValue(sENSORcpuTEM, ref data);
                //CPU利用率
                CPUID_GetSensorValue(sENSORcpuUTI, ref data);

                //CPU时钟
                CPUID_GetSensorValue(sENSORcpuCLO, ref data);

                //CPU功耗
                CPUID_GetSensorValue(sENSORcpuPOW, ref data);
                //CPU电压
                CPUID_GetSensorValue(sENSORcpuVOL, ref data);
                //CPU时钟2,需要多个传感器
                CPUID_GetSensorValue(sENSORcpuCLO2, ref data);
                //CPU电压2
                CPUID_GetSensorValue(sENSORcpuVOL2, ref data);
                
                //显卡温度
                foreach (var sENSORgpuTEM in ListSensorGpuTEM)
                {
                    // The return value is ignored; results reach the caller only through each
                    // descriptor's Value and sensorName.
                    CPUID_GetSensorValue(sENSORgpuTEM, ref data);
                }

                //显卡利用率
                foreach (var sENSORgpuUTI in ListSensorGpuUTI)
                {
                    CPUID_GetSensorValue(sENSORgpuUTI, ref data);
                }
                //显卡时钟
                foreach (var sENSORgpuCLO in ListSensorGpuCLO)
                {
                    CPUID_GetSensorValue(sENSORgpuCLO, ref data);
                }
                //显卡时钟2
                foreach (var sENSORgpuCLO2 in ListSensorGpuCLO2)
                {
                    // Each SENSOR2 gets a new Lsensor list on every pass.
                    CPUID_GetSensorValue(sENSORgpuCLO2, ref data);
                }
                //显卡电压
                foreach (var sENSORgpuVOL in ListSensorGpuVOL)
                {
                    CPUID_GetSensorValue(sENSORgpuVOL, ref data);
                }
                //显卡转速
                foreach (var sENSORgpu in ListSensorGpuTEM)
                {
                    // Each adapter's temperature entry supplies the device index for both fan
                    // modes; the readings are appended to this pass's fan lists.
                    CPUID_GetSensorValue_FanWithFanMode(sENSORgpu, 0, ref data);
                    CPUID_GetSensorValue_FanWithFanMode(sENSORgpu, 1, ref data);
                }
                

                //硬盘温度
                foreach (var sENSORdriveTEM in ListSensorDriveTEM)
                {
                    // Drive descriptors are read in sorted device order, one at a time, always at
                    // sensor index 0.
                    CPUID_GetSensorValue(sENSORdriveTEM, ref data);
                }

                //硬盘利用率
                foreach (var sENSORdriveUTI in ListSensorDriveUTI)
                {
                    CPUID_GetSensorValue(sENSORdriveUTI, ref data);
                }

                //硬盘温度2
                foreach (var sENSORdriveTEM2 in ListSensorDriveTEM2)
                {
                    CPUID_GetSensorValue(sENSORdriveTEM2, ref data);
                }

                //硬盘利用率2
                foreach (var sENSORdriveUTI2 in ListSensorDriveUTI2)
                {
                    CPUID_GetSensorValue(sENSORdriveUTI2, ref data);
                }

                //内存温度
                CPUID_GetSensorValue_AverageTemperature(ListSensorMemoryTEM, ref data);

                //CPU、主板、显卡的转速
                //为了防止转速不增加的情况下,以前的转速(记录值)仍然自动加入更新列表,先清除转速
                ListSensorFan = data.GetListSensorFan;
                // The public fields now point at the lists built during this pass. Example: a fan
                // that stops reporting drops out of the next published list.
                ListSensorFanPWM = data.GetListSensorFanPWM;
                ListSensorFanMax = GListSensorFanMax;

                // New lists for the next pass, so the lists just published are never appended to
                // again.
                data.GetListSensorFan = new List<SENSOR>();
                data.GetListSensorFanPWM = new List<SENSOR>();
            }
            // Reached only through the break, and releases the lock taken just before the close
            // check.
            Monitor.Exit(pSDK);
        }
        #endregion

        #region//C#实现获取温度

        //获取某一类传感器的数量
        static private SENSOR_T CPUID_GetSensorCount(int deviceIndex, int sensorClass)
        {
            // Pairs the class code with the number of sensors of that class that the SDK reports
            // for the device.
            return new SENSOR_T(sensorClass, pSDK.GetNumberOfSensors(deviceIndex, sensorClass));
        }

        //获取设备列表和类型
        private void CPUID_GetSensorInformation()
        {
            // Devices whose class matches none of the five constants are skipped. Single-object
            // descriptors are overwritten by each matching device, while list descriptors get one
            // entry per device.
            foreach (DEVICE d in ListDevice)
            {
            //--------------------------------------------------------
                if (d.deviceClass == ClassII_Hwmonitor.CLASS_DEVICE_PROCESSOR)
                {
                    //CPU的传感器信息
                    sENSORcpuTEM.deviceIndex = d.deviceIndex;
                    sENSORcpuTEM.deviceName = d.deviceName;
                    sENSORcpuTEM.sensorClass = 0x2000;//CPU温度
                    sENSORcpuTEM.sensorIndex = 0;
                    // The unit is the Temperature text as it stands at this moment, °C unless
                    // TemValue changed it first.
                    sENSORcpuTEM.sensorValueUnit = Temperature;

                    sENSORcpuUTI.deviceIndex = d.deviceIndex;
                    sENSORcpuUTI.sensorClass = 0xE000;//CPU利用率
                    sENSORcpuUTI.sensorIndex = 0;
                    sENSORcpuUTI.sensorValueUnit = "%";

                    sENSORcpuCLO.deviceIndex = d.deviceIndex;
                    sENSORcpuCLO.sensorClass = 0xF000;//CPU频率
                    sENSORcpuCLO.sensorIndex = 0;
                    sENSORcpuCLO.sensorValueUnit = "MHz";

                    sENSORcpuPOW.deviceIndex = d.deviceIndex;
                    sENSORcpuPOW.sensorClass = 0x5000;//CPU功耗
                    sENSORcpuPOW.sensorIndex = 0;
                    sENSORcpuPOW.sensorValueUnit = "W";

                    sENSORcpuVOL.deviceIndex = d.deviceIndex;
                    sENSORcpuVOL.sensorClass = 0x1000;//CPU电压
                    sENSORcpuVOL.sensorIndex = 0;
                    sENSORcpuVOL.sensorValueUnit = "V";

                    //CPU时钟2要获取多个传感器的值,使用循环读取
                    sENSORcpuCLO2.deviceIndex = d.deviceIndex;
                    sENSORcpuCLO2.sensorClass = 0xF000;//CPU频率
                    sENSORcpuCLO2.sensorIndex = 0;
                    sENSORcpuCLO2.sensorValueUnit = "MHz";

                    //CPU电压2要获取多个传感器的值,使用循环读取
                    sENSORcpuVOL2.deviceIndex = d.deviceIndex;
                    sENSORcpuVOL2.sensorClass = 0x1000;//CPU电压
                    sENSORcpuVOL2.sensorIndex = 0;
                    sENSORcpuVOL2.sensorValueUnit = "V";
                }
            //--------------------------------------------------------
                else if (d.deviceClass == ClassII_Hwmonitor.CLASS_DEVICE_DRIVE)
                {
                    //硬盘的温度/利用率
                    ListSensorDriveTEM.Add(new ClassII_CPUID3.SENSOR
                    {
                        deviceIndex = d.deviceIndex,
                        deviceName = d.deviceName,
                        sensorClass = 0x2000,
                        sensorIndex = 0,
                        sensorValueUnit = Temperature
                    });
                    // The utilization entry carries no deviceName; only the temperature entry
                    // records it.
                    ListSensorDriveUTI.Add(new ClassII_CPUID3.SENSOR
                    {
                        deviceIndex = d.deviceIndex,
                        sensorClass = 0xE000,
                        sensorIndex = 0,
                        sensorValueUnit = "%"
                    });
                    //硬盘2的温度/利用率/,使用循环读取
                    ListSensorDriveTEM2.Add(new ClassII_CPUID3.SENSOR2
                    {
                        deviceIndex = d.deviceIndex,
                        deviceName = d.deviceName,
                        sensorClass = 0x2000,
                        sensorIndex = 0,
                        sensorValueUnit = Temperature
                    });
                    ListSensorDriveUTI2.Add(new ClassII_CPUID3.SENSOR2
                    {
                        deviceIndex = d.deviceIndex,
                        sensorClass = 0xE000,
                        sensorIndex = 0,
                        sensorValueUnit = "%"
                    });
                }
            //--------------------------------------------------------
                else if (d.deviceClass == ClassII_Hwmonitor.CLASS_DEVICE_MAINBOARD)
                {
                    //主板的传感器信息
                    sENSORmbTEM.deviceIndex = d.deviceIndex;
                    sENSORmbTEM.deviceName = d.deviceName;
                    sENSORmbTEM.sensorClass = 0x2000;//主板温度
                    sENSORmbTEM.sensorIndex = 0;
                    sENSORmbTEM.sensorValueUnit = Temperature;

                    sENSORmbUTI.deviceIndex = d.deviceIndex;
                    sENSORmbUTI.sensorClass = 0xE000;//主板利用率
                    sENSORmbUTI.sensorIndex = 0;
                    sENSORmbUTI.sensorValueUnit = "%";
                }                
            //--------------------------------------------------------
                else if (d.deviceClass == ClassII_Hwmonitor.CLASS_DEVICE_DISPLAY_ADAPTER)
                {
                    //显卡的温度/利用率/时钟/电压
                    ListSensorGpuTEM.Add(new ClassII_CPUID3.SENSOR
                    {
                        deviceIndex = d.deviceIndex,
                        deviceName = d.deviceName,
                        sensorClass = 0x2000,
                        sensorIndex = 0,
                        sensorValueUnit = Temperature
                    });
                    ListSensorGpuUTI.Add(new ClassII_CPUID3.SENSOR
                    {
                        deviceIndex = d.deviceIndex,
                        sensorClass = 0xE000,
                        sensorIndex = 0,
                        sensorValueUnit = "%"
                    });
                    ListSensorGpuCLO.Add(new ClassII_CPUID3.SENSOR
                    {
                        deviceIndex = d.deviceIndex,
                        sensorClass = 0xF000,
                        sensorIndex = 0,
                        sensorValueUnit = "MHz"
                    });
                    ListSensorGpuVOL.Add(new ClassII_CPUID3.SENSOR
                    {
                        deviceIndex = d.deviceIndex,
                        sensorClass = 0x1000,
                        sensorIndex = 0,
                        sensorValueUnit = "V"
                    });
                    //显卡时钟2要获取多个传感器的值,使用循环读取
                    ListSensorGpuCLO2.Add(new ClassII_CPUID3.SENSOR2
                    {
                        deviceIndex = d.deviceIndex,
                        sensorClass = 0xF000,
                        sensorIndex = 0,
                        sensorValueUnit = "MHz"
                    });
                }
            //--------------------------------------------------------
                else if (d.deviceClass == ClassII_Hwmonitor.CLASS_DEVICE_MEMORY_MODULE)
                {
                    //内存温度信息
                    ListSensorMemoryTEM.Add(new ClassII_CPUID3.SENSOR
                    {
                        deviceIndex = d.deviceIndex,
                        deviceName = d.deviceName,
                        sensorClass = 0x2000,
                        sensorIndex = 0,
                        sensorValueUnit = Temperature
                    });
                }   
            //--------------------------------------------------------
            }
        }

        //获取对象的传感器信息
        static private float CPUID_GetSensorValue(SENSOR s, ref DATA data)
        {
            // A reading counts only if GetSensorInfos returns true and fValue is above
            // -CPUIDSDK.MAX_FLOAT. Any other result stores 0 and an empty name, so the previous
            // pass's value does not linger.
            int deviceIndex = s.deviceIndex;
            int sensorClass = s.sensorClass;
            int sensorIndex = s.sensorIndex;

            if (pSDK.GetSensorInfos(deviceIndex, sensorIndex,
                                                 sensorClass, ref data.sensor_id, ref data.sensorname, ref data.iValue, ref data.fValue, ref data.fMinValue, ref data.fMaxValue)
                && data.fValue > -CPUIDSDK.MAX_FLOAT)
            {
                s.Value = data.fValue;
                s.sensorName = data.sensorname;
                return data.fValue;
            }
            else
            {
                s.Value = 0;
                s.sensorName = "";
                return 0;
            }
        }

        //获取对象的传感器信息 使用SENSOR2
        static private void CPUID_GetSensorValue(SENSOR2 s, ref DATA data)
        {
            // Reads every sensor of the class from index 0 to count-1 and keeps only the valid
            // ones. Example: with 4 sensors and index 2 invalid, Lsensor holds indices 0, 1 and 3.
            // If index 0 is invalid, the top-level Value and name keep their earlier values.
            int deviceIndex = s.deviceIndex;
            int sensorClass = s.sensorClass;

            var sensors = pSDK.GetNumberOfSensors(deviceIndex, sensorClass);
            var allSensors = new List<SENSOR>();
            SENSOR sENSOR = new SENSOR();

            for (int i = 0; i < sensors; i++)
            {
                if (pSDK.GetSensorInfos(deviceIndex, i, sensorClass, ref data.sensor_id, ref data.sensorname, ref data.iValue, ref data.fValue, ref data.fMinValue, ref data.fMaxValue))
                {
                    if (data.fValue > -CPUIDSDK.MAX_FLOAT)
                    {
                        if (i == 0)
                        {
                            s.sensorName = data.sensorname;
                            s.Value = data.fValue;
                        }

                        // Entries in Lsensor carry only the index, name and value; their device
                        // index, class and unit stay unset.
                        sENSOR = new SENSOR();
                        sENSOR.sensorIndex = i;
                        sENSOR.sensorName = data.sensorname;
                        sENSOR.Value = data.fValue;

                        allSensors.Add(sENSOR);
                    }
                }

            }

            // Replaced by a new list on every call, even when no reading is valid, in which case
            // it is empty.
            s.Lsensor = allSensors;
        }


        //获取列表中第一个有效的温度值
        static private float CPUID_GetSensorValue_AverageTemperature(List<SENSOR> Ls, ref DATA data)
        {
            // Walks the list in sorted device order and updates only the first entry with a valid
            // reading; the later entries keep their old values. An empty list, or one with no
            // valid reading, returns 0.
            foreach (var t in Ls)
            {
                int deviceIndex = t.deviceIndex;
                int sensorClass = t.sensorClass;
                int sensorIndex = t.sensorIndex;
                if (pSDK.GetSensorInfos(deviceIndex, sensorIndex,
                        sensorClass, ref data.sensor_id, ref data.sensorname, ref data.iValue, ref data.fValue, ref data.fMinValue, ref data.fMaxValue))
                {
                    if (data.fValue > -CPUIDSDK.MAX_FLOAT)
                    {
                        t.Value = data.fValue;
                        t.sensorName = data.sensorname;
                        return data.fValue;
                    }
                }
            }
            return 0;
        }

        //不同FanMode转换的转速信息
        static private void CPUID_GetSensorValue_FanWithFanMode(SENSOR s, int FanMode, ref DATA data)
        {
            // Mode 0 reads class 0x3000 into the RPM list. Every other mode reads class 0x6000,
            // but only mode 1 appends the results to the PWM list.
            int deviceIndex = s.deviceIndex;
            string deviceName = s.deviceName;
            int sensorClass = (FanMode == 0) ? 0x3000 : 0x6000;
            int sensors = pSDK.GetNumberOfSensors(deviceIndex, sensorClass);
            SENSOR sENSOR = new SENSOR();

            for (int i = 0; i < sensors; i++)
            {
                // Cleared before each read, so fields left over from an earlier sensor never carry
                // into this one.
                data.sensor_id = 0;
                data.iValue = 0;
                data.sensorname = "";
                data.fValue = 0;
                data.fMinValue = 0;
                data.fMaxValue = 0;

                if (pSDK.GetSensorInfos(deviceIndex, i, sensorClass, ref data.sensor_id, ref data.sensorname, ref data.iValue, ref data.fValue, ref data.fMinValue, ref data.fMaxValue))
                {
                    if (data.fValue > -CPUIDSDK.MAX_FLOAT)
                    {
                        sENSOR = new SENSOR();
                        sENSOR.deviceIndex = deviceIndex;
                        sENSOR.deviceName = deviceName;
                        sENSOR.sensorClass = sensorClass;
                        sENSOR.sensorIndex = i;
                        sENSOR.sensorName = data.sensorname;
                        sENSOR.Value = data.fValue;

                        if (FanMode == 0)
                        {
                            //风扇转速
                            sENSOR.sensorValueUnit = "RPM";
                            data.GetListSensorFan.Add(sENSOR);
                        }
                        if (FanMode == 1)
                        {
                            //风扇转速百分比
                            sENSOR.sensorValueUnit = "%";
                            data.GetListSensorFanPWM.Add(sENSOR);
                        }
                    }
                }
            }
        }

        #endregion

        #region//数据结构原型
        //------------------------------------------------------------
        //初始状态下，建立了访问CPUID SDK的接口,该结构体包含了以下所有对象的列表
        public class DEVICE
        {
            /// <summary>
            /// Built once per device during initialization; deviceIndex is the SDK's own index,
            /// which is used for every later call.
            /// </summary>
            public int deviceIndex { get; set; }
            public int deviceClassTotal { get; set; }
            public UInt32 deviceClass { get; set; }
            public string deviceName { get; set; }
            public List<SENSOR_T> ListSensor_T { get; set; }
        }
        /// <summary>
        /// Holds a class code and the count of sensors of that class, recorded for one device.
        /// </summary>
        public class SENSOR_T
        {
            public SENSOR_T()
            {
            }
            public SENSOR_T(int sensorClass, int sensorIndexTotal)
            {
                this.sensorClass = sensorClass;
                this.sensorIndexTotal = sensorIndexTotal;
            }
            public int sensorClass { get; set; }
            public int sensorIndexTotal { get; set; }
        }
        //------------------------------------------------------------
        //传感器的设备编号，CPUID_GetSensorValue的结构体
        public class SENSOR
        {
            /// <summary>
            /// Describes which SDK sensor to read, through deviceIndex, sensorClass and
            /// sensorIndex. Value and sensorName are overwritten by each read.
            /// </summary>
            public int deviceIndex { get; set; }
            public string deviceName { get; set; }
            public int sensorClass { get; set; }
            public int sensorIndex { get; set; }
            public string sensorName { get; set; }
            public string sensorValueUnit { get; set; }
            public float Value { get; set; }

        }

        //重载:增加int列表传感器的集合,CPUID_GetSensorValue的结构体
        public class SENSOR2
        {
            public SENSOR2()
            {
                // Starts as an empty list, so readers see no sensors before the first pass.
                this.Lsensor = new List<SENSOR>();
            }
            public int deviceIndex { get; set; }
            public string deviceName { get; set; }
            public int sensorClass { get; set; }
            public int sensorIndex { get; set; }
            public string sensorName { get; set; }
            public string sensorValueUnit { get; set; }
            public float Value { get; set; }
            public List<SENSOR> Lsensor { get; set; }
        }

        //通用结构体，返回的结果被reference改变
        private struct DATA
        {
            /// <summary>
            /// Receives, through ref, the results of each GetSensorInfos call; only sensorname and
            /// fValue are copied out into the descriptors.
            /// </summary>
            public int sensor_id;
            public string sensorname;
            public int iValue;
            public float fValue;
            public float fMinValue;
            public float fMaxValue;
            /// <summary>
            /// Collect the fan readings of one pass, and are handed to the public fan fields at the
            /// end of that pass.
            /// </summary>
            public List<SENSOR> GetListSensorFan;
            public List<SENSOR> GetListSensorFanPWM;
        }
        #endregion

    }
}
