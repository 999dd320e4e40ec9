/*
 * Reads hardware sensor data for a WPF window through three native sensor interfaces and shows it
 * as text, and also previews GIF frames and images picked from a file dialog. The CPU2_ and CPU_
 * routines list devices once and dump their temperature sensors to the console and the print
 * panels. The pSDK path is driven by Button_ClickDLLCPU: Init calls CreateInstance and Init on
 * pSDK and starts a refresh thread, Start lists devices into DeviceIndexes and begins a one-second
 * polling loop, and Stop closes and destroys the instance. The polling loop gathers readings per
 * device class into three string fields, hands them to the UI thread through the Dispatcher, then
 * clears them for the next pass. The polling loop and Stop share _shouldStop and the lock on pSDK.
 */
using TortaVik.Class;
using static TortaVik.Class.Class_File;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO.Compression;
using System.IO;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Resources;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Contexts;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Security.Policy;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using System.Windows;
using System.Drawing.Imaging;
using System.Drawing;
using System.Windows.Media.Imaging;
using Point = System.Windows.Point;


using System.Windows.Interop;


using System.Windows.Media.TextFormatting;
using Google.Apis.Drive.v3;

using Microsoft.Win32.SafeHandles;

using System.Runtime.CompilerServices;
using System.Windows.Media.Media3D;
using System.Security.Cryptography;
using System.Windows.Media.Animation;

namespace TortaVik.Windows_
{
    #region 資料類別
    public partial class WindowOnly : Window
    {
        /// <summary>
        /// LCDloadText 讀取的 CPU 負載/溫度 (每個核心 Load[0] / Temp[0])
        /// </summary>
        public class CLASS_DEVICE_CPU
        {
            public int json1S;
            /// <summary>
            /// One entry per core; the CLASS_DEVICE_CPU_ getter only ever adds a single entry, so
            /// readers see one core whatever the processor has.
            /// </summary>
            public List<CPU_Core> CoreList = new List<CPU_Core>();
        }
        /// <summary>
        /// Load and Temp are parallel lists for one core; the getter puts exactly one value in
        /// each, at index 0.
        /// </summary>
        public class CPU_Core
        {
            public List<double> Load = new List<double>();
            public List<double> Temp = new List<double>();
        }
        /// <summary>
        /// 建構子啟動的 ClassII_CPUID3 找到處理器後 才有 CPU 負載/溫度
        /// </summary>
        private CLASS_DEVICE_CPU CLASS_DEVICE_CPU_
        {
            // Builds a new object on every read rather than caching one, so each access takes the
            // current utilization and temperature values from classII_CPUID3.
            get
            {
                // Null means no reading yet: either classII_CPUID3 has not been created or its
                // temperature sensor has no device name. Callers must check for null before using
                // CoreList.
                if (classII_CPUID3 == null || classII_CPUID3.sENSORcpuTEM.deviceName == null) return null;
                CPU_Core core = new CPU_Core();
                core.Load.Add(classII_CPUID3.sENSORcpuUTI.Value);
                core.Temp.Add(classII_CPUID3.sENSORcpuTEM.Value);
                CLASS_DEVICE_CPU cpu = new CLASS_DEVICE_CPU();
                cpu.CoreList.Add(core);
                return cpu;
            }
        }
        //Mode VOLTAGE 1
        //Mode TEMPERATURE 2
        //Mode FAN 4
        //Mode CURRENT 8
        //Mode POWER 11
        //Mode FAN PWM 12
        //Mode PUMP PWM 14
        //Mode WATER LEVEL 18
        //Mode POSITION 21
        //Mode CAPACITY 22
        //Mode CASEOPEN 24
        //Mode LEVEL 28
        //Mode COUNTER 31
        //Mode UTILIZATION 32
        //Mode CLOCK SPEED 34

        private void HwmMode(List<Hwmcc> hwmccs, int SearchClass)//舊版 CPU 
        {
            // The starting value 2 is never used, because every branch assigns Mode before its
            // first query.
            int Mode = 2;

          // Walks every entry but acts only on those whose Class equals SearchClass, so several
          // matching entries each get the full fifteen-mode dump in list order.
          foreach (var hwmcc in hwmccs)
           {
                if (hwmcc.Class == SearchClass)
                {
                    int Index = hwmcc.Index;
                    // The same line goes to the console and to SetPrintM_2, so the panel shows
                    // which device and index the following sensor lines belong to.
                    Console.WriteLine("Class : " + DeviceClass_swClassName(SearchClass) + " , Name : " + hwmcc.CName + " , Index : " + Index);
                    SetPrintM_2("Class : " + DeviceClass_swClassName(SearchClass) + " , Name : " + hwmcc.CName + " , Index : " + Index);
                    Mode = 1;//VOLTAGE
                    // Each block follows the same steps: query the count for one mode, log it,
                    // print to the panel only when it is nonzero, then dump the items. A mode with
                    // 0 sensors leaves just a console line and a "---" separator.
                    int nos1 = CPU2_GetNumberOfSensors(Index, Mode);
                    Console.WriteLine("MODE : VOLTAGE " + nos1);
                    // The console always gets the count, including 0, while the panel only gets
                    // modes that have sensors, which keeps empty categories out of the panel.
                    if (nos1 != 0)
                        SetPrintM_2("MODE : VOLTAGE " + nos1);

                    // A count of 0 is still passed on; HwmModeItems then runs its loop zero times
                    // and prints nothing.
                    HwmModeItems(Index, nos1, Mode);
                    Console.WriteLine("---");

                    Mode = 2;//TEMPERATURE
                    nos1 = CPU2_GetNumberOfSensors(Index, Mode);
                    Console.WriteLine("MODE : TEMPERATURE " + nos1);
                    if (nos1 != 0)
                        SetPrintM_2("MODE : TEMPERATURE " + nos1);
                    HwmModeItems(Index, nos1, Mode);
                    Console.WriteLine("---");

                    Mode = 4;//FAN
                    nos1 = CPU2_GetNumberOfSensors(Index, Mode);
                    Console.WriteLine("MODE : FAN " + nos1);
                    if (nos1 != 0)
                        SetPrintM_2("MODE : FAN " + nos1);

                    HwmModeItems(Index, nos1, Mode);
                    Console.WriteLine("---");

                    Mode = 8;//CURRENT
                    nos1 = CPU2_GetNumberOfSensors(Index, Mode);
                    Console.WriteLine("MODE : CURRENT " + nos1);
                    if (nos1 != 0)
                        SetPrintM_2("MODE : CURRENT " + nos1);
                    HwmModeItems(Index, nos1, Mode);
                    Console.WriteLine("---");

                    Mode = 11;//POWER
                    nos1 = CPU2_GetNumberOfSensors(Index, Mode);
                    Console.WriteLine("MODE : POWER " + nos1);
                    if (nos1 != 0)
                        SetPrintM_2("MODE : POWER " + nos1);
                    HwmModeItems(Index, nos1, Mode);
                    Console.WriteLine("---");

                    Mode = 12;//FAN PWM
                    nos1 = CPU2_GetNumberOfSensors(Index, Mode);
                    Console.WriteLine("MODE : FAN PWM " + nos1);
                    if (nos1 != 0)
                        SetPrintM_2("MODE : FAN PWM " + nos1);

                    HwmModeItems(Index, nos1, Mode);
                    Console.WriteLine("---");

                    Mode = 14;//PUMP PWM
                    nos1 = CPU2_GetNumberOfSensors(Index, Mode);
                    Console.WriteLine("MODE : PUMP PWM " + nos1);
                    if (nos1 != 0)
                        SetPrintM_2("MODE : PUMP PWM " + nos1);
                    HwmModeItems(Index, nos1, Mode);
                    Console.WriteLine("---");

                    Mode = 18;//WATER LEVEL 
                    nos1 = CPU2_GetNumberOfSensors(Index, Mode);
                    Console.WriteLine("MODE : WATER LEVEL " + nos1);
                    if (nos1 != 0)
                        SetPrintM_2("MODE : WATER LEVEL " + nos1);
                    HwmModeItems(Index, nos1, Mode);
                    Console.WriteLine("---");

                    Mode = 21;//POSITION  
                    nos1 = CPU2_GetNumberOfSensors(Index, Mode);
                    Console.WriteLine("MODE : POSITION " + nos1);
                    if (nos1 != 0)
                        SetPrintM_2("MODE : POSITION " + nos1);
                    HwmModeItems(Index, nos1, Mode);
                    Console.WriteLine("---");

                    Mode = 22;//CAPACITY
                    nos1 = CPU2_GetNumberOfSensors(Index, Mode);
                    Console.WriteLine("MODE : CAPACITY " + nos1);
                    if (nos1 != 0)
                        SetPrintM_2("MODE : CAPACITY " + nos1);
                    HwmModeItems(Index, nos1, Mode);
                    Console.WriteLine("---");

                    Mode = 24;//CASEOPEN 
                    nos1 = CPU2_GetNumberOfSensors(Index, Mode);
                    Console.WriteLine("MODE : CASEOPEN " + nos1);
                    if (nos1 != 0)
                        SetPrintM_2("MODE : CASEOPEN " + nos1);
                    HwmModeItems(Index, nos1, Mode);
                    Console.WriteLine("---");

                    Mode = 28;//LEVEL  
                    nos1 = CPU2_GetNumberOfSensors(Index, Mode);
                    Console.WriteLine("MODE : LEVEL " + nos1);
                    if (nos1 != 0)
                        SetPrintM_2("MODE : LEVEL " + nos1);
                    HwmModeItems(Index, nos1, Mode);
                    Console.WriteLine("---");

                    Mode = 31;//COUNTER  
                    nos1 = CPU2_GetNumberOfSensors(Index, Mode);
                    Console.WriteLine("MODE : COUNTER " + nos1);
                    if (nos1 != 0)
                        SetPrintM_2("MODE : COUNTER " + nos1);
                    HwmModeItems(Index, nos1, Mode);
                    Console.WriteLine("---");

                    Mode = 32;//UTILIZATION 
                    nos1 = CPU2_GetNumberOfSensors(Index, Mode);
                    Console.WriteLine("MODE : UTILIZATION " + nos1);
                    if (nos1 != 0)
                        SetPrintM_2("MODE : UTILIZATION " + nos1);
                    HwmModeItems(Index, nos1, Mode);
                    Console.WriteLine("---");

                    Mode = 34;//CLOCK SPEED  
                    nos1 = CPU2_GetNumberOfSensors(Index, Mode);
                    Console.WriteLine("MODE : CLOCK SPEED " + nos1);
                    if (nos1 != 0)
                        SetPrintM_2("MODE :  CLOCK SPEED" + nos1);
                    HwmModeItems(Index, nos1, Mode);
                    Console.WriteLine("---");
                }

            }

            
        }
        /// <summary>
        /// Prints every sensor of one mode for device Index, for positions 0 to SensorsItems-1. The
        /// same name buffer and out variables are reused for each position.
        /// </summary>
        private void HwmModeItems(int Index, int SensorsItems, int MODE)
        {
            uint sensor_id = 0;
            // A 512-character buffer that CPU2_GetGetSensorInfos_V2 fills with the sensor name; it
            // is reused, so each iteration prints whatever the last call wrote.
            StringBuilder szName = new StringBuilder(512);
            uint raw_value = 0;
            float fValue = 0;
            float fMinValue = 0;
            float fMaxValue = 0;

            for (int idx = 0; idx < SensorsItems; idx++)
            { 
                // The device index, sensor position and mode together select one sensor. The
                // value, minimum and maximum come back as floats through out parameters.
                CPU2_GetGetSensorInfos_V2(Index, idx, MODE, out sensor_id, szName, out raw_value, out fValue, out fMinValue, out fMaxValue);
                Console.WriteLine("ItName : " + szName.ToString() + ", ItId : " + sensor_id + " ");
                SetPrintM_2("ItName : " + szName.ToString() + ", ItId : " + sensor_id);
                Console.WriteLine("Value : " + fValue +" , MinValue : " + fMinValue + " , MaxValue " + fMaxValue +" ");
                SetPrintM_2("Value : " + fValue + " , MinValue : " + fMinValue + " , MaxValue " + fMaxValue);
                Console.WriteLine("");
                // An empty line in both outputs separates one sensor's two lines from the next.
                SetPrintM_2("");

            }

        }

        /// <summary>
        /// Starts the second native interface, then enumerates every device, logs its class and
        /// name, and for each recognised class lists its mode-2 sensors on the console. The
        /// collected device names go to SetPrintM at the end.
        /// </summary>
        private void CPU2()
        {
            // The result is kept in DLLCPU; on failure, CPU2_InitError fills InitErrorcode and
            // InitExtended, which are logged on the next line together with the result.
            DLLCPU = CPU2_Init();
            Console.WriteLine("CPU2_Init " + DLLCPU);
            if (!DLLCPU)
                CPU2_InitError(out InitErrorcode, out InitExtended);
            Console.WriteLine("Class_Hwmonitor " + DLLCPU + " " + InitErrorcode + " " + InitExtended);
            // The device count sets the loop bound; with 0 devices nothing is read and SetPrintM
            // gets an empty Text.
            int deviceCount = CPU2_GetNumberOfDevices();
            Console.WriteLine("CPU2_GetNumberOfDevices " + deviceCount);
            string Text = "";
            List<string> DevName = new List<string>();
            
            for (int i = 0; i < deviceCount; i++)
            {
                int deviceClass = CPU2_GetDeviceClass(i);
                Console.WriteLine("CPU2_GetDeviceClass " + deviceClass);
                Console.WriteLine("CPU2_GetDeviceClassName " + DeviceClass_swClassName(deviceClass));
                StringBuilder deviceNameBuffer = new StringBuilder(512);
                // The name is read twice: as a returned pointer turned into an ANSI string, and
                // through the _V2 call that copies it into deviceNameBuffer. Only the buffer
                // version reaches Text and DevName.
                nint deviceNamePtr = CPU2_GetDeviceName(i);
                Console.WriteLine("CPU2_GetDeviceName " + Marshal.PtrToStringAnsi(deviceNamePtr));
                CPU2_GetDeviceName_V2(i, deviceNameBuffer);
                Console.WriteLine("CPU2_GetDeviceName_V2 " + deviceNameBuffer.ToString());
                // DeviceClass_sw returns true for every class value in its table, class 0
                // included, so only values outside the table skip the sensor dump.
                if (DeviceClass_sw(deviceClass))
                {
                    string DeviceType = Marshal.PtrToStringUni(deviceNamePtr);
                    string DevName001 = Marshal.PtrToStringAnsi(deviceNamePtr);
                    Text += "\n DevClassName : " + DeviceClass_swClassName(deviceClass) + " DeviceName :" + deviceNameBuffer?.ToString();
                    DevName.Add(deviceNameBuffer.ToString());
                    // If several devices report the processor class, the last one's index stays in
                    // GetCPU_DevIndexID.
                    if (CLASS_DEVICE_PROCESSOR == deviceClass)
                        GetCPU_DevIndexID = i;

                    int Mode = 2;
                    uint sensor_id = 0;
                    nint szName111 = IntPtr.Zero;
                    uint raw_value = 0;
                    float fValue = 0;
                    float fMinValue = 0;
                    float fMaxValue = 0;

                    // Mode 2 is the temperature mode in the list above HwmMode, which is why the
                    // values below are also printed in Fahrenheit.
                    int sensorsn = CPU2_GetNumberOfSensors(i,Mode);
                    Console.WriteLine("CPU2_GetNumberOfSensors " + sensorsn);
                    for (int sensorIdx = 0; sensorIdx < sensorsn; sensorIdx++)
                    {
                        Console.WriteLine("CPU2_GetGetSensorInfos **********");
                        // A fresh buffer for each sensor, so one sensor's name cannot carry over
                        // into the next.
                        StringBuilder SensorName = new StringBuilder(512);
                        CPU2_GetGetSensorInfos_V2(i, sensorIdx, Mode, out sensor_id, SensorName, out raw_value, out fValue, out fMinValue, out fMaxValue);
                        Console.WriteLine("CPU2_GetGetSensorInfos ==========");
                        Console.WriteLine("DevIndexID: " + i + " NuSensors_a: " + sensorIdx + " MODE:" + Mode);
                        Console.WriteLine("sensor_id: " + sensor_id + " szName: " + SensorName.ToString() + " raw_value: " + raw_value);
                        // Each reading is shown in both scales; for example 45 °C is logged as
                        // 45°C 113°F.
                        Console.WriteLine("fValue " + fValue + "°C " + CtoF(fValue) + "°F");
                        Console.WriteLine("fMinValue " + fMinValue + "°C " + CtoF(fMinValue) + "°F");
                        Console.WriteLine("fMaxValue " + fMaxValue + "°C " + CtoF(fMaxValue) + "°F");
                        Console.WriteLine("szName: " + SensorName.ToString());
                        Console.WriteLine("CPU2_GetGetSensorInfos **********");
                    }
                }
            }

            // Text holds the class and name lines together, then each name is printed again on its
            // own line, so every device name appears twice in the SetPrintM output.
            SetPrintM(Text);

            foreach (string line in DevName)
            {
                SetPrintM(line);
            }
        }
        /// <summary>
        /// Reads every mode-2 (temperature) sensor of one device, logs each one, and writes the
        /// collected lines into CPUDLLtxt.
        /// </summary>
        private void CPU2_Get(int DevIndexID)
        {
            string Text = "";

            int Mode = 2;
            uint sensor_id = 0;
            // The library writes each name into this buffer, so it cannot be a zero pointer.
            nint szName = Marshal.AllocHGlobal(512);
            uint raw_value = 0;
            float fValue = 0;
            float fMinValue = 0;
            float fMaxValue = 0;

            // With 0 sensors the loop does not run, the buffer is freed at once, and CPUDLLtxt is
            // set to an empty string.
            int sensorsn = CPU2_GetNumberOfSensors(DevIndexID, Mode);
            Console.WriteLine("CPU2_GetNumberOfSensors " + sensorsn);
            for (int sensorIdx = 0; sensorIdx < sensorsn; sensorIdx++)
            {
                // This variant writes the name into unmanaged memory instead of a StringBuilder,
                // so the name is read back with PtrToStringAnsi after each call.
                CPU2_GetGetSensorInfos(DevIndexID, sensorIdx, Mode, out sensor_id, szName, out raw_value, out fValue, out fMinValue, out fMaxValue);
                Console.WriteLine("CPU2_GetGetSensorInfos ==========");
                Console.WriteLine("DevIndexID: " + DevIndexID + " NuSensors_a: " + sensorIdx + " MODE:" + Mode);
                Console.WriteLine("sensor_id: " + sensor_id + " szName: " + Marshal.PtrToStringAnsi(szName) + " raw_value: " + raw_value);
                Console.WriteLine("fValue " + fValue + "°C " + CtoF(fValue) + "°F");
                Console.WriteLine("fMinValue " + fMinValue + "°C " + CtoF(fMinValue) + "°F");
                Console.WriteLine("fMaxValue " + fMaxValue + "°C " + CtoF(fMaxValue) + "°F");
                Console.WriteLine("CPU2_GetGetSensorInfos **********");
                // Each sensor adds five lines plus a blank line to Text, in the same order as the
                // console output above.
                Text += "\nDevIndexID: " + DevIndexID + " NuSensors_a " + sensorIdx + " MODE " + Mode;
                Text += "\nsensor_id: " + sensor_id + " szName " + Marshal.PtrToStringAnsi(szName) + " raw_value " + raw_value;
                Text += "\nfValue: " + fValue + "°C " + CtoF(fValue) + "°F ";
                Text += "\nfMinValue: " + fMinValue + "°C " + CtoF(fMinValue) + "°F ";
                Text += "\nfMaxValue: " + fMaxValue + "°C " + CtoF(fMaxValue) + "°F ";
                Text += "\n";
            }
            // Freed only after the loop, because every iteration reuses the same 512-byte block.
            Marshal.FreeHGlobal(szName);

            // Assigning to the control directly means this method is meant to run on the UI
            // thread.
            CPUDLLtxt.Text = Text;
        }
        /// <summary>
        /// Celsius to Fahrenheit: multiply by 1.8 and add 32. For example 100 °C becomes 100*1.8+32
        /// = 212 °F, and 0 °C becomes 32 °F.
        /// </summary>
        private float CtoF(float i)
        {
            //攝氏溫度與華氏溫度的換算公式如下，攝氏溫度百分度與華氏溫度倍 32 度之和為其數值 
            //T(F)=T(C)°*1.8+32
            return (float)(i * 1.8 + 32);
        }
        private void Button_ClickDLLCPU(object sender, RoutedEventArgs e)
        {

            // The button's Tag chooses the action: 0 initialises, 1 starts polling, 2 stops. Any
            // other number does nothing, and a missing Tag converts to 0 and so initialises.
            int Tag = Convert.ToInt32(((System.Windows.Controls.Button)sender).Tag);
            if (Tag == 0)
            {
                CPUID_CSharpInit();
            }
            if (Tag == 1)
            {
              
                CPUID_CSharpStart();
            }
            if (Tag == 2)
            {
              
                CPUID_CSharpStop();
            }
               
        }

        /// <summary>
        /// Works through the first native interface: it initialises, records each device's class in
        /// DevCla_intarry, dumps the mode-2 sensors of recognised classes to the console, and calls
        /// CPU_Stop at the end.
        /// </summary>
        private void CPU()
        {
            //CPU DLL __ old
            bool initResult = CPU_Init();
            Console.WriteLine("CPU_Init " + initResult);
            // number_devices is a field filled through out, and it sizes DevCla_intarry on the
            // next line, so the array has one slot per device index.
            CPU_GetNumberOfDevices(out number_devices);
            Console.WriteLine("CPU_GetNumberOfDevices " + number_devices);
            DevCla_intarry = new int[number_devices];
            for (int i = 0; i < number_devices; i++)
            {
                int deviceClass = CPU_GetDeviceClass(i);
                // The class is stored for every device, including those DeviceClass_sw does not
                // recognise.
                DevCla_intarry[i] = deviceClass;
                Console.WriteLine("CPU_GetDeviceClass " + deviceClass);
                if (DeviceClass_sw(deviceClass))
                {
                    nint deviceNamePtr = CPU_GetDeviceName(i);
                    Console.WriteLine("CPU_GetDeviceName " + Marshal.PtrToStringAnsi(deviceNamePtr));
                    int sensorCount = CPU_GetNumberOfSensors(i);
                    Console.WriteLine("CPU_GetNumberOfSensors " + sensorCount);
                    // A device with no sensors only gets a note when it is a memory module; other
                    // classes with 0 sensors pass silently.
                    if (sensorCount == 0)
                    {
                        if (deviceClass == CLASS_DEVICE_MEMORY_MODULE)
                            Console.WriteLine("CPU_GetNumberOfSensors => CLASS_DEVICE_MEMORY_MODULE");
                    }
                    // The overall count from CPU_GetNumberOfSensors only decides whether to look
                    // further. The loop itself uses the per-mode count from
                    // CPU_GetNumberOfSensorsII.
                    if (sensorCount > 0)
                    {
                        int mode = 1;
                        // The value 1 is replaced straight away, so only mode 2 is ever queried
                        // here.
                        mode = 2;
                        uint sensor_id = 0;
                        // The library writes each name into this buffer, so it cannot be a zero pointer.
                        nint szName = Marshal.AllocHGlobal(512);
                        uint raw_value = 0;
                        float fValue = 0;
                        float fMinValue = 0;
                        float fMaxValue = 0;
                        uint flags = 0;

                        int sensorCountII = CPU_GetNumberOfSensorsII(i,mode);
                        Console.WriteLine("CPU_GetNumberOfSensorsII number_deviceID:" + i + " MODE:" + mode + " number_sensorsIIs:" + sensorCountII);
                        if (sensorCountII > 0)
                        {
                            for (int sensorIdx = 0; sensorIdx < sensorCountII; sensorIdx++)
                            {
                                // This call also returns flags, which the CPU2 variant does not
                                // have. The name is read from szName right after each call,
                                // because the next call overwrites it.
                                CPU_GetSensorInfos(i, sensorIdx, mode, out sensor_id, szName, out raw_value, out fValue, out fMinValue, out fMaxValue, out flags);
                                string SESOR = Marshal.PtrToStringAnsi(szName);
                                Console.WriteLine("CPU_GetSensorInfos: sensor_id {0} NAME {1} raw_value {2} fValue {3} fMinValue {4} fMaxValue {5} flags{6}", sensor_id, SESOR, raw_value, fValue, fMinValue, fMaxValue, flags);
                            }
                        }
                        // Freed once per device, after all of that device's sensors have been
                        // read.
                        Marshal.FreeHGlobal(szName);
                    }
                }
            }

            Console.WriteLine("CPU_GetDeviceClass Length " + DevCla_intarry.Length);
            // The interface is stopped at the end of the same method that started it, so the
            // device classes are read once and not polled.
            CPU_Stop();
        }
        //判斷檔號是否符合取拉溫度
        private bool DeviceClass_sw(int sw)
        {
            string text = "";
            // Maps a device class value to its name and logs it. It returns false only for values
            // missing from the table: for example 256 falls to default, logs "xx" and returns
            // false, while 0 (UNKNOWN) returns true.
            switch (sw)
            {
                case 0:
                    text = "CLASS_DEVICE_UNKNOWN";
                    break;
                case 1:
                    text = "CLASS_DEVICE_PCI";
                    break;
                case 2:
                    text = "CLASS_DEVICE_SMBUS";
                    break;
                case 4:
                    text = "CLASS_DEVICE_PROCESSOR";
                    break;
                case 8:
                    text = "CLASS_DEVICE_LPCIO";
                    break;
                case 16:
                    text = "CLASS_DEVICE_DRIVE";
                    break;
                case 32:
                    text = "CLASS_DEVICE_DISPLAY_ADAPTER";
                    break;
                case 64:
                    text = "CLASS_DEVICE_HID";
                    break;
                case 128:
                    text = "CLASS_DEVICE_BATTERY";
                    break;
                case 1024:
                    text = "CLASS_DEVICE_MAINBOARD";
                    break;
                case 2048:
                    text = "CLASS_DEVICE_MEMORY_MODULE";
                    break;
                case 4096:
                    text = "CLASS_DEVICE_PSU";
                    break;
                case 16384:
                    text = "CLASS_DEVICE_WATERCOOLER";
                    break;
                default:
                    text = "xx";
                    break;
            }
            Console.WriteLine("DeviceClass_sw " + text);
            // The "xx" sentinel is the only failure signal, so a table entry whose name was "xx"
            // would also count as unrecognised.
            return text != "xx";
        }
        /// <summary>
        /// Uses the same table as DeviceClass_sw but returns the name itself, or "xx" for unlisted
        /// values; a class added to one switch has to be added to the other to keep them in step.
        /// </summary>
        private string DeviceClass_swClassName(int sw)
        {
            string text = "";
            switch (sw)
            {
                case 0:
                    text = "CLASS_DEVICE_UNKNOWN";
                    break;
                case 1:
                    text = "CLASS_DEVICE_PCI";
                    break;
                case 2:
                    text = "CLASS_DEVICE_SMBUS";
                    break;
                case 4:
                    text = "CLASS_DEVICE_PROCESSOR";
                    break;
                case 8:
                    text = "CLASS_DEVICE_LPCIO";
                    break;
                case 16:
                    text = "CLASS_DEVICE_DRIVE";
                    break;
                case 32:
                    text = "CLASS_DEVICE_DISPLAY_ADAPTER";
                    break;
                case 64:
                    text = "CLASS_DEVICE_HID";
                    break;
                case 128:
                    text = "CLASS_DEVICE_BATTERY";
                    break;
                case 1024:
                    text = "CLASS_DEVICE_MAINBOARD";
                    break;
                case 2048:
                    text = "CLASS_DEVICE_MEMORY_MODULE";
                    break;
                case 4096:
                    text = "CLASS_DEVICE_PSU";
                    break;
                case 16384:
                    text = "CLASS_DEVICE_WATERCOOLER";
                    break;
                default:
                    text = "xx";
                    break;
            }
            Console.WriteLine("DeviceClass_sw " + text);
            // It logs with the same "DeviceClass_sw" prefix, so console lines from the two methods
            // look alike.
            return text;
        }
        #region gif
        /// <summary>
        /// GIF加載測試
        /// </summary>
        public void GIF()
        {
            string GifPath = "pack://application:,,,/Img/Sample1.gif";
            // The pack URI is overwritten, so the file actually opened is Sample5.gif, found
            // relative to the process's current directory.
            GifPath = "Sample5.gif";
            Stream GifStream = new FileStream(GifPath, FileMode.Open, FileAccess.Read, FileShare.Read);
            // BitmapCacheOption.Default decodes lazily from GifStream, so the stream has to stay
            // open while the frames are in use.
            GifBitmapDecoder gifBitmapDecoder = new GifBitmapDecoder(GifStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);
            BitmapSource bitmapSource = gifBitmapDecoder.Frames[0];

            BitmapMetadata bitmapMetadata = (BitmapMetadata)bitmapSource.Metadata;
            // The GIF graphic control extension stores the frame delay in hundredths of a second,
            // so multiplying by 10 gives milliseconds; a stored 5 becomes 50 ms.
            int delayTime = ((ushort)bitmapMetadata.GetQuery("/grctlext/Delay")) * 10;
            //圖片調色盤顏色
            IList<System.Windows.Media.Color> palette = bitmapSource.Palette.Colors;
            int colorNo = 0;
            // colorNo counts from 1, so the log numbers palette entries starting at 1.
            foreach (var item in palette)
            {
                colorNo++;
                byte a = item.A;
                byte r = item.R;
                byte g = item.G;
                byte b = item.B;
                Console.WriteLine("GIF ColorNo " + colorNo + " => a " + a + " : r " + r + " : g " + g + " : b " + b);
            }
            int height = bitmapSource.PixelHeight;
            int width = bitmapSource.PixelWidth;
            // This Image is set up from frame 0 but never added to a panel; the loop below
            // replaces the variable with new Image objects.
            System.Windows.Controls.Image image = new System.Windows.Controls.Image();
            image.Source = bitmapSource;
            image.Stretch = System.Windows.Media.Stretch.None;
            image.Margin = new Thickness(20);
            double width_GridGif = 132;
            image.Width = width_GridGif;
            image.Height = width_GridGif;
            // Stretch is set twice and the later Fill wins, so the image is scaled into the 132 by
            // 132 box.
            image.Stretch = System.Windows.Media.Stretch.Fill;
            Console.WriteLine("GIF decoder " + gifBitmapDecoder.Frames.Count + " delay " + delayTime);
            Console.WriteLine("GIF PixelHeight " + height + " PixelWidth " + width);

            // Each decoded frame gets its own Image in Grid_GIF, so all frames appear side by side
            // rather than as an animation.
            foreach (BitmapFrame gf in gifBitmapDecoder.Frames)
            {
                image = new System.Windows.Controls.Image();
                image.Source = gf;
                image.Stretch = System.Windows.Media.Stretch.None;
                image.Margin = new Thickness(20);
                image.Width = width_GridGif;
                image.Height = width_GridGif;
                image.Stretch = System.Windows.Media.Stretch.Fill;
                Grid_GIF.Children.Add(image);
            }
        }
        #endregion
        public void CPUID_CSharpStop()
        {
            //開啟 CPUID.dll Start
            ScrollViewer_CPUID.Visibility = Visibility.Collapsed;
            // False ends the do-while in ThreadStartLoop, and the same value is the running
            // condition of ThreadLoop. Close runs before DestroyInstance, under the lock a pass
            // holds while it reads the SDK, so no pass reads it after Close.
            _shouldStop = false;
            lock (pSDK)
            {
                pSDK.Close();
                pSDK.DestroyInstance();
            }
        }
        /// <summary>
        /// Shows the CPUID panel, creates and initialises the pSDK instance, and on failure shows
        /// the translated error. On success it reads the DLL version and starts ThreadLoop, which
        /// calls RefreshInformation once a second.
        /// </summary>
        public void CPUID_CSharpInit()
        {
            //開啟 CPUID.dll Init
            ScrollViewer_CPUID.Visibility = Visibility.Visible;

            int dummy = 0;
            // The thread is created before Init but only started on the success branch; on failure
            // it is discarded unstarted.
            Thread thread = new Thread(new ThreadStart(ThreadLoop));

            bool valueBool = pSDK.CreateInstance();
            Console.WriteLine("CreateInstance " + valueBool);

            // The result of Init is logged, while success is decided by error_code and
            // extended_error_code, which Init fills through ref.
            valueBool = pSDK.Init("", "cpuidsdk.dll", 2147483647, ref error_code, ref extended_error_code);//32 & 64 bit
            Console.WriteLine("Init {0} error_code {1} extended {2}", valueBool, error_code, extended_error_code);
            // From here on valueBool means failure: it is true whenever error_code is nonzero,
            // whatever Init returned.
            valueBool = error_code != 0;
            Console.WriteLine("ErrorCode {0}", valueBool, error_code);
            if (valueBool)
            {
                // CPUID_CSharp_ErrorCode reads error_code and extended_error_code, so it has to
                // run after Init has filled them.
                CPUID_CSharp_ErrorCode();
                Console.WriteLine("CPUID_CSharp_ErrorCode {0}", error_message);
            }
            if (!valueBool)
            {
                // dummy only receives the version through ref; its value is not used afterwards.
                pSDK.GetDllVersion(ref dummy);
                thread.Start();
                _shouldStop = true;
                // Join blocks the calling thread, here the button handler's UI thread, until
                // ThreadLoop returns.
                thread.Join();
            }
        }
        /// <summary>
        /// 與Dll作溝通，拉伸度數 V == 風扇速度 (沒V == 溫度 + 度數)
        /// </summary>
        public void CPUID_CSharpStart()
        {
            // A new list on every start; FormII only appends, so reusing the old list would repeat
            // each device index once per start.
            DeviceIndexes = new List<int>();
            // FormII has to run before the loop starts, because ThreadStartLoop walks
            // DeviceIndexes and FormII is what fills it.
            FormII();
            Thread thread = new Thread(new ThreadStart(ThreadStartLoop));
            // ThreadStartLoop is async void, so the new thread returns at its first await and Join
            // unblocks after roughly one step. Later passes continue on thread-pool threads, since
            // this thread has no synchronization context.
            thread.Start();
            thread.Join();
        }
        /// <summary>
        /// Polling loop: every second it reads the sensors of each device in DeviceIndexes by
        /// device class, builds three texts, and pushes them to Text_CPUID1-3. It repeats while
        /// _shouldStop is true.
        /// </summary>
        private async void ThreadStartLoop()
        {
            string devicename = "";
            int deviceclass = 0;
            int device_indexZ = 0;
            string sensorname = "";
            string _txt = "";
            string _txt2 = "";
            string _txt3 = "";
            do
            {
                // The wait comes before the first read, so the panels stay empty for about a
                // second after Start.
                await Task.Delay(1000);
                // The header strings are reset at the start of each pass, while the DeviceName_txt
                // fields are reset at its end, so neither carries data into the next pass.
                _txt = "";
                _txt2 = "";
                _txt3 = "";
                // CPUID_CSharpStop closes the SDK under this lock, so once it has set _shouldStop
                // a pass stops before its next read.
                lock (pSDK)
                foreach (var item in DeviceIndexes)
                {
                    if (!_shouldStop)
                        break;
                    deviceclass = pSDK.GetDeviceClass(item);
                    devicename = pSDK.GetDeviceName(item);
                    // Mainboard readings go to the first panel through DeviceName_Text, display
                    // adapters to the second through DeviceName_Text_2, and processor, memory and
                    // drive readings share the third through DeviceName_Text_3.
                    if (deviceclass == CLASS_DEVICE_MAINBOARD)
                    {
                        _txt += "===== ===== \n";
                        _txt += devicename + "\n";
                        //VOLTAGE
                        DeviceName_Text(item, ClassII_Hwmonitor.SENSOR_CLASS_VOLTAGE, "VOLTAGE");
                        //TEMPERATURE
                        DeviceName_Text(item, ClassII_Hwmonitor.SENSOR_CLASS_TEMPERATURE, "TEMPERATURE");
                        //FAN
                        DeviceName_Text(item, ClassII_Hwmonitor.SENSOR_CLASS_FAN, "FAN");
                        //FAN PWM //資料無確認
                        DeviceName_Text(item, ClassII_Hwmonitor.SENSOR_CLASS_FAN_PWM, "FAN PWM");
                        //UTILIZATION //資料無確認
                        DeviceName_Text(item, ClassII_Hwmonitor.SENSOR_CLASS_UTILIZATION, "UTILIZATION");
                    }
                    // The sensor class values step by 4096 in the order of their labels: 4096
                    // voltage, 8192 temperature, 12288 fan, 16384 current, 20480 power, up to
                    // 57344 utilization and 61440 clock.
                    if (deviceclass == CLASS_DEVICE_DISPLAY_ADAPTER)
                    {
                        _txt2 += "===== ===== \n";
                        _txt2 += devicename + "\n";
                        //VOLTAGE
                        DeviceName_Text_2(item, ClassII_Hwmonitor.SENSOR_CLASS_VOLTAGE, "VOLTAGE");
                        //TEMPERATURE
                        DeviceName_Text_2(item, ClassII_Hwmonitor.SENSOR_CLASS_TEMPERATURE, "TEMPERATURE");
                        //FAN
                        DeviceName_Text_2(item, ClassII_Hwmonitor.SENSOR_CLASS_FAN, "FAN");
                        //CURRENT
                        DeviceName_Text_2(item, ClassII_Hwmonitor.SENSOR_CLASS_CURRENT, "CURRENT");
                        //POWER
                        DeviceName_Text_2(item, ClassII_Hwmonitor.SENSOR_CLASS_POWER, "POWER");
                        //FAN PWM
                        DeviceName_Text_2(item, ClassII_Hwmonitor.SENSOR_CLASS_FAN_PWM, "FAN PWM");
                        //PUMP PWM
                        DeviceName_Text_2(item, ClassII_Hwmonitor.SENSOR_CLASS_PUMP_PWM, "PUMP PWM");
                        //WATER LEVEL
                        DeviceName_Text_2(item, ClassII_Hwmonitor.SENSOR_CLASS_WATER_LEVEL, "WATER LEVEL");
                        //POSITION
                        DeviceName_Text_2(item, ClassII_Hwmonitor.SENSOR_CLASS_POSITION, "POSITION");
                        //CAPACITY
                        DeviceName_Text_2(item, ClassII_Hwmonitor.SENSOR_CLASS_CAPACITY, "CAPACITY");
                        //CASEOPEN
                        DeviceName_Text_2(item, ClassII_Hwmonitor.SENSOR_CLASS_CASEOPEN, "CASEOPEN");
                        //LEVEL
                        DeviceName_Text_2(item, ClassII_Hwmonitor.SENSOR_CLASS_LEVEL, "LEVEL");
                        //COUNTER //資料無確認 => MODE:31 資料查詢後可能不是與display_adapter查詢相同
                        DeviceName_Text_2(item, ClassII_Hwmonitor.SENSOR_CLASS_COUNTER, "COUNTER");
                        //UTILIZATION
                        DeviceName_Text_2(item, ClassII_Hwmonitor.SENSOR_CLASS_UTILIZATION, "UTILIZATION");
                        //CLOCK //資料無確認
                        DeviceName_Text_2(item, ClassII_Hwmonitor.SENSOR_CLASS_CLOCK_SPEED, "CLOCK");
                    }
                    // Processors are asked for five sensor classes, fewer than display adapters or
                    // drives; other classes are not shown for this device type.
                    if (deviceclass == CLASS_DEVICE_PROCESSOR)
                    {
                        _txt3 += "===== ===== \n";
                        _txt3 += devicename + "\n";
                        //VOLTAGE
                        DeviceName_Text_3(item, ClassII_Hwmonitor.SENSOR_CLASS_VOLTAGE, "VOLTAGE");
                        //TEMPERATURE
                        DeviceName_Text_3(item, ClassII_Hwmonitor.SENSOR_CLASS_TEMPERATURE, "TEMPERATURE");
                        //POWER
                        DeviceName_Text_3(item, ClassII_Hwmonitor.SENSOR_CLASS_POWER, "POWER");
                        //UTILIZATION
                        DeviceName_Text_3(item, ClassII_Hwmonitor.SENSOR_CLASS_UTILIZATION, "UTILIZATION");
                        //CLOCK_ //資料無確認
                        DeviceName_Text_3(item, ClassII_Hwmonitor.SENSOR_CLASS_CLOCK_SPEED, "CLOCK");
                    }
                    // Memory modules are asked for temperature and clock speed only; the clock
                    // class is labelled "SPEED" here rather than "CLOCK".
                    if (deviceclass == CLASS_DEVICE_MEMORY_MODULE)
                    {//MODE:8 取胃不符
                        _txt3 += "===== ===== \n";
                        _txt3 += devicename + "\n";
                        //TEMPERATURE
                        DeviceName_Text_3(item, ClassII_Hwmonitor.SENSOR_CLASS_TEMPERATURE, "TEMPERATURE");
                        DeviceName_Text_3(item, ClassII_Hwmonitor.SENSOR_CLASS_CLOCK_SPEED, "SPEED");
                    }
                    // Drives are asked for all fifteen sensor classes, like display adapters;
                    // classes with no sensors add nothing because DeviceName_Sensor returns an
                    // empty string for them.
                    if (deviceclass == CLASS_DEVICE_DRIVE)
                    {

                        _txt3 += "===== ===== \n";
                        _txt3 += devicename + "\n";
                        //VOLTAGE
                        DeviceName_Text_3(item, ClassII_Hwmonitor.SENSOR_CLASS_VOLTAGE, "VOLTAGE");
                        //TEMPERATURE
                        DeviceName_Text_3(item, ClassII_Hwmonitor.SENSOR_CLASS_TEMPERATURE, "TEMPERATURE");
                        //FAN
                        DeviceName_Text_3(item, ClassII_Hwmonitor.SENSOR_CLASS_FAN, "FAN");
                        //CURRENT
                        DeviceName_Text_3(item, ClassII_Hwmonitor.SENSOR_CLASS_CURRENT, "CURRENT");
                        //POWER
                        DeviceName_Text_3(item, ClassII_Hwmonitor.SENSOR_CLASS_POWER, "POWER");
                        //FAN PWM
                        DeviceName_Text_3(item, ClassII_Hwmonitor.SENSOR_CLASS_FAN_PWM, "FAN PWM");
                        //PUMP PWM
                        DeviceName_Text_3(item, ClassII_Hwmonitor.SENSOR_CLASS_PUMP_PWM, "PUMP PWM");
                        //WATER LEVEL
                        DeviceName_Text_3(item, ClassII_Hwmonitor.SENSOR_CLASS_WATER_LEVEL, "WATER LEVEL");
                        //POSITION
                        DeviceName_Text_3(item, ClassII_Hwmonitor.SENSOR_CLASS_POSITION, "POSITION");
                        //CAPACITY
                        DeviceName_Text_3(item, ClassII_Hwmonitor.SENSOR_CLASS_CAPACITY, "CAPACITY");
                        //CASEOPEN
                        DeviceName_Text_3(item, ClassII_Hwmonitor.SENSOR_CLASS_CASEOPEN, "CASEOPEN");
                        //LEVEL
                        DeviceName_Text_3(item, ClassII_Hwmonitor.SENSOR_CLASS_LEVEL, "LEVEL");
                        //COUNTER //資料無確認 => MODE:31 資料查詢後可能不是與display_adapter查詢相同
                        DeviceName_Text_3(item, ClassII_Hwmonitor.SENSOR_CLASS_COUNTER, "COUNTER");
                        //UTILIZATION
                        DeviceName_Text_3(item, ClassII_Hwmonitor.SENSOR_CLASS_UTILIZATION, "UTILIZATION");
                        //CLOCK //資料無確認
                        DeviceName_Text_3(item, ClassII_Hwmonitor.SENSOR_CLASS_CLOCK_SPEED, "CLOCK");
                    }
                }
                // Dispatcher.Invoke is synchronous, so the UI thread has read the three fields
                // before the clearing below runs. The device-name headers come first in each panel
                // and the sensor blocks follow.
                this.Dispatcher.Invoke(
                    DispatcherPriority.Normal,   //資料處理優先序
                    (ThreadStart)delegate              //委派給UI執行緒，資料轉交給它。 ***強制切換當前執行緒為作為參數的執行緒function。***
                    {
                        Text_CPUID1.Text = _txt + DeviceName_txt;
                        Text_CPUID2.Text = _txt2 + DeviceName_txt2;
                        Text_CPUID3.Text = _txt3 + DeviceName_txt3;
                    }/*void委派轉交內容*/);
                // Cleared after each pass so that each pass's readings replace the previous ones
                // rather than building up in the panels.
                DeviceName_txt = "";
                DeviceName_txt2 = "";
                DeviceName_txt3 = "";
            } while (_shouldStop);
            
        }
        /// <summary>
        /// Per-pass sensor text for the three panels: the polling thread appends to it, and the UI
        /// thread reads it only during the synchronous Invoke.
        /// </summary>
        private string DeviceName_txt = "";
        private string DeviceName_txt2 = "";
        private string DeviceName_txt3 = "";
        /// <summary>
        /// 主板 (Text_CPUID1)
        /// </summary>
        private void DeviceName_Text(int item, int SENSOR, string SenName)
        {
            DeviceName_txt += DeviceName_Sensor(item, SENSOR, SenName);
        }
        /// <summary>
        /// 顯示卡 (Text_CPUID2)
        /// </summary>
        private void DeviceName_Text_2(int item, int SENSOR, string SenName)
        {
            DeviceName_txt2 += DeviceName_Sensor(item, SENSOR, SenName);
        }
        /// <summary>
        /// 處理器 / 記憶體 / 硬碟 (Text_CPUID3)
        /// </summary>
        private void DeviceName_Text_3(int item, int SENSOR, string SenName)
        {
            DeviceName_txt3 += DeviceName_Sensor(item, SENSOR, SenName);
        }
        /// <summary>
        /// 讀取一個設備一類感測器 (同 SetCPUIDT 的 SETCH)
        /// </summary>
        private string DeviceName_Sensor(int item, int SENSOR, string SenName)
        {
            // Formats every sensor of one class on one device as "name Val v Min m Max x", under a
            // "[ label ] device" header.
            int sensor_id = 0, iValue = 0;
            string sensorname = "";
            float fValue = 0, fMinValue = 0, fMaxValue = 0;
            int NbSensors = pSDK.GetNumberOfSensors(item, SENSOR);
            // No sensors, or a negative count, gives an empty string, so the panel gets no header
            // for that class.
            if (NbSensors <= 0) return "";
            // The device name is queried again here even though the caller already has it, so the
            // header carries the SDK's current name.
            string p = "[ " + SenName + " ] " + pSDK.GetDeviceName(item) + "\n";
            for (int sensor_index = 0; sensor_index < NbSensors; sensor_index++)
            {
                bool result = pSDK.GetSensorInfos(item, sensor_index, SENSOR, ref sensor_id, ref sensorname, ref iValue, ref fValue, ref fMinValue, ref fMaxValue);
                // A reading is skipped when the call fails or the value is at or below -MAX_FLOAT.
                // If every sensor is skipped, the header is still returned on its own.
                if (result && fValue > -CPUIDSDK.MAX_FLOAT)
                {
                    p += sensorname + " Val " + fValue + " Min " + fMinValue + " Max " + fMaxValue + "\n";
                }
            }
            return p;
        }
        /// <summary>
        /// AddHook(1): 開始顯示 CPUID 資料
        /// </summary>
        private void ShowCPUIDData()
        {
            UpdateInformation();
        }
        /// <summary>
        /// Only p == 1 does anything. Join makes the caller wait until ShowCPUIDData returns, so that
        /// work runs on another thread but not alongside the caller.
        /// </summary>
        public void AddHook(int p)
        {
            Console.WriteLine("AddHook-- {0}", p);
            // Any other p only logs; the thread is started and joined only for 1.
            if (p == 1)
            {
                //asynchronous task
                Thread thread = new Thread(new ThreadStart(ShowCPUIDData));
                thread.Start();
                thread.Join();
            }
        }

        /// <summary>
        /// 取得偵測到的設備並顯示設備名稱
        /// </summary>
        public void  FormII()
        {
            // Lists every device in PrintM_3 and adds the indexes of non-UNKNOWN devices to
            // DeviceIndexes for the polling loop.
            int deviceclass = 0;
            int device_indexZ = 0;
            string devicename = "";
            string _txt = "";
            int iValue = 0;
            float f = pSDK.GetSensorTypeValue(29380608, ref iValue, ref iValue);
            string text = "";
            // The check rounds to a whole number but the text keeps one decimal. For example f =
            // -0.4 rounds to -0, which is not below 0.0, so text becomes "-0.4", while f = -0.6
            // rounds to -1 and gives an empty string.
            if (Math.Round((double)f, 0) < 0.0)
            {
                text = "";
            }
            else
            {
                text = Convert.ToString(Math.Round((double)f, 1));
            }

            // 返回為電腦偵測出來幾個設備
            int numberOfDevices = pSDK.GetNumberOfDevices();
            // The device count is read once; devices that appear later are not added until Start
            // runs again.
            for (int device_index = 0; device_index < numberOfDevices; device_index++)
            {
                deviceclass = pSDK.GetDeviceClass(device_index);
                devicename = pSDK.GetDeviceName(device_index);
                // Devices of class 0 are listed in PrintM_3 but not added to DeviceIndexes, so the
                // polling loop never queries them. DeviceIndexes is appended to here and never
                // cleared; CPUID_CSharpStart replaces it before calling this.
                if (deviceclass != CLASS_DEVICE_UNKNOWN)
                {
                    DeviceIndexes.Add(device_index);
                }
                // If several processors are present, device_indexZ ends up holding the last one's
                // index.
                if (deviceclass == CLASS_DEVICE_PROCESSOR)
                {
                    device_indexZ = device_index;
                }
                // Every device name is listed, including class-0 devices that the polling loop
                // skips.
                _txt += devicename + "\n";
              
            }
            // PrintM_3 is set directly, so FormII is meant to run on the UI thread, as it does
            // from CPUID_CSharpStart.
            PrintM_3.Text = _txt;
        }
        /// <summary>
        /// Reads one sensor-type value once and, when IS_F_DEFINED accepts it, logs it to the
        /// console rounded to two decimals with a volt suffix. Nothing is shown in the window.
        /// </summary>
        public void Form()
        {
            string text;
            float f;
            int iValue = 0;
            //VCORE 電壓
            f = pSDK.GetSensorTypeValue(4198400, ref iValue, ref iValue);
            if (pSDK.IS_F_DEFINED(f))
            {
                // Rounds to two decimals, so 1.23456 is logged as "1.23  V".
                text = Convert.ToString(Math.Round((double)f, 2));
                text += "  V";
                Console.WriteLine("VCORE : {0} | {1} {2}", text, f, iValue);
            }
        }
        public void CPUID_CSharp_ErrorCode()
        {
            // Turns error_code (and, for code 1, extended_error_code) into error_message and shows
            // it in a message box. Unlisted codes are shown in hex, so error_code 16 gives "Error
            // code 0x10".
            switch (error_code)
            {
                case 1:
                    // Only code 1 looks at the extended code; for code 2 it is only appended to
                    // the message, and the other codes ignore it.
                    switch (extended_error_code)
                    {
                        case 1:
                            error_message = "You are running a trial version of the DLL SDK. In order to make it work, please run CPU-Z at the same time.";
                            break;
                        case 2:
                            error_message = "Evaluation version has expired.";
                            break;
                        default:
                            error_message = "Eval version error " + extended_error_code;
                            break;
                    }
                    break;
                case 2:
                    error_message = "Driver error " + extended_error_code;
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
            // The message box is modal, so the caller, CPUID_CSharpInit, waits until it is closed.
            System.Windows.MessageBox.Show(error_message, "CPUID SDK Error");
        }
        /// <summary>
        /// Static refresh loop started by CPUID_CSharpInit: it calls RefreshInformation on pSDK
        /// about once a second while _shouldStop is false. It does not take the pSDK lock.
        /// </summary>
        public static void ThreadLoop()
        {
            while (!_shouldStop)
            {
                pSDK.RefreshInformation();
                Thread.Sleep(1000);
            }
        }
        /// <summary>
        /// 開啟圖片檔並顯示每張圖片與尺寸
        /// </summary>
        private void Button_Click_OpenGif(object sender, RoutedEventArgs e)
        {
            // The running GIF animation is stopped before either branch, so even the hide path
            // stops it.
            class_Gif.StopAnimation();
            int Tag = Convert.ToInt32((sender as System.Windows.Controls.Button).Tag);
            // Tag 1 only hides the viewer; any other Tag shows it and opens the file dialog.
            if (Tag == 1)
            {
                ScrollViewer_CPUID.Visibility = Visibility.Hidden;
            }
            else
            {
                ScrollViewer_CPUID.Visibility = Visibility.Visible;
                // Returns the chosen images with their per-image delay, or null, in which case the
                // panel is left cleared and empty.
                List<ImageBitmap> imageBitmaps = class_File.LCD_DialogOpenFile2();
                // Cleared before the null check, so cancelling the dialog still removes the
                // earlier preview.
                FileSp.Children.Clear();
                List<BitmapSource> listLCD = class_File.ListLCD22;
                int count = 0;
                if (imageBitmaps != null)
                {
                    foreach (ImageBitmap imageBitmap in imageBitmaps)
                    {
                        StackPanel stackPanel = new StackPanel();
                        System.Windows.Controls.Image image = new System.Windows.Controls.Image();
                        TextBlock textBlock = new TextBlock();
                        System.Drawing.Bitmap bitmap = imageBitmap.bitmap;
                        int millisecond = imageBitmap.millisecond;
                        // LCDmsec is overwritten for every image, so it ends with the last image's
                        // delay. A delay of 0 or less is raised to 1 ms; for example 0 becomes 1.
                        LCDmsec = millisecond > 0 ? millisecond : 1;
                        BitmapFrame bitmapFrame = null;
                        using (MemoryStream memoryStream = new MemoryStream())
                        {
                            // The GDI+ bitmap is re-encoded as PNG into memory so that a WPF
                            // decoder can read it.
                            bitmap.Save(memoryStream, ImageFormat.Png);
                            memoryStream.Seek(0, SeekOrigin.Begin);
                            // OnLoad decodes the whole image during Create, so the frame remains
                            // usable after the using block disposes the MemoryStream.
                            BitmapDecoder decoder = BitmapDecoder.Create(memoryStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                            bitmapFrame = decoder.Frames[0];
                        }
                        // White text, so the size label is readable next to the image.
                        textBlock.Foreground = (SolidColorBrush)new BrushConverter().ConvertFromString("#FFFFFF");
                        textBlock.Text = "Width: " + bitmap.Width + " Height: " + bitmap.Height;
                        image.Source = bitmapFrame;
                        stackPanel.Orientation = System.Windows.Controls.Orientation.Horizontal;
                        stackPanel.Children.Add(image);
                        stackPanel.Children.Add(textBlock);
                        // Each image and its size label form one horizontal row, and rows are
                        // added to FileSp in the order the dialog returned them.
                        FileSp.Children.Add(stackPanel);
                        count++;
                    }
                }
            }
        }
    }
    #endregion
}
