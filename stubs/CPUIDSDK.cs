// Stand-in for the CPUID sensor SDK (cpuidsdk.dll, not to be had): one processor, on Windows read from the registry, GetSystemTimes and WMI's
// MSAcpi_ThermalZoneTemperature, elsewhere from /proc and /sys/class/thermal; no device where those sources are missing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using Microsoft.Win32;

public class CPUIDSDK
{
    public const float MAX_FLOAT = 3.402823466e+38F;

    const int CLASS_DEVICE_PROCESSOR = 4;
    const int SENSOR_CLASS_TEMPERATURE = 0x2000;
    const int SENSOR_CLASS_UTILIZATION = 0xE000;
    const int SENSOR_CLASS_CLOCK_SPEED = 0xF000;
    const string CentralProcessor = @"HARDWARE\DESCRIPTION\System\CentralProcessor";
    static readonly bool windows = Environment.OSVersion.Platform == PlatformID.Win32NT;

    [DllImport("kernel32.dll")]
    static extern bool GetSystemTimes(out long idleTime, out long kernelTime, out long userTime);

    class Sensor
    {
        public int sensorClass;
        public string name;
        public float value, min = MAX_FLOAT, max = -MAX_FLOAT;
    }

    readonly object sync = new object();
    string processorName;
    List<Sensor> sensors = new List<Sensor>();
    readonly Dictionary<string, Sensor> known = new Dictionary<string, Sensor>();
    long lastIdle, lastTotal;
    float load = float.NaN;

    public bool CreateInstance() { return true; }
    public void DestroyInstance() { Close(); }

    public void Close()
    {
        lock (sync)
        {
            processorName = null;
            sensors = new List<Sensor>();
            known.Clear();
            lastIdle = 0;
            lastTotal = 0;
            load = float.NaN;
        }
    }

    /// <summary>
    /// Unlike the SDK, whose Init loads the named DLL, this stub ignores dllPath, dllName and
    /// configFlags, always sets both error codes to 0 and returns true even when no processor
    /// source is found.
    /// </summary>
    public bool Init(string dllPath, string dllName, uint configFlags, ref int errorCode, ref int extendedErrorCode)
    {
        lock (sync)
        {
            string[] cpuinfo = ReadLines("/proc/cpuinfo");
            processorName = windows ? WindowsName() : cpuinfo == null ? null : cpuinfo.Select(l => Field(l, "model name")).FirstOrDefault(v => v != null) ?? "";
            // The first sample: sensors to read at once, with the load since start and the base of the next load.
            RefreshInformation();
        }
        errorCode = 0;
        extendedErrorCode = 0;
        return true;
    }

    /// <summary>
    /// Always reports version 0 here, where the SDK reports the version of its DLL.
    /// </summary>
    public bool GetDllVersion(ref int version) { version = 0; return true; }

    public void RefreshInformation()
    {
        lock (sync)
        {
            if (processorName == null) return;
            var list = new List<Sensor>();

            if (windows) WindowsTemperature(list);
            else try
            {
                var zones = Directory.GetDirectories("/sys/class/thermal", "thermal_zone*")
                    .Select(z => new { type = (ReadLines(Path.Combine(z, "type")) ?? new[] { Path.GetFileName(z) }).FirstOrDefault() ?? "", temp = ReadLines(Path.Combine(z, "temp")) })
                    .Where(z => z.temp != null && z.temp.Length > 0)
                    .OrderBy(z => z.type.IndexOf("pkg", StringComparison.OrdinalIgnoreCase) < 0 && z.type.IndexOf("cpu", StringComparison.OrdinalIgnoreCase) < 0);
                foreach (var z in zones)
                {
                    float milli;
                    if (float.TryParse(z.temp[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out milli))
                    {
                        Add(list, SENSOR_CLASS_TEMPERATURE, z.type, milli / 1000f);
                        break;
                    }
                }
            }
            catch (Exception) { }

            string[] stat = ReadLines("/proc/stat");
            string cpu = stat == null ? null : stat.FirstOrDefault(l => l.StartsWith("cpu "));
            long[] n = windows ? WindowsTimes() : cpu == null ? new long[0] : cpu.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Skip(1).Take(8)
                .Select(x => { long y; return long.TryParse(x, out y) ? y : 0; }).ToArray();
            if (n.Length > 4)
            {
                long idle = n[3] + n[4], total = n.Sum();
                // The first sample gives the load since start (from 0), later ones the load between two samples.
                if (total > lastTotal)
                {
                    load = 100f * (1f - (float)(idle - lastIdle) / (total - lastTotal));
                    lastIdle = idle;
                    lastTotal = total;
                }
            }
            if (!float.IsNaN(load)) Add(list, SENSOR_CLASS_UTILIZATION, "Processor", load);

            string[] cpuinfo = ReadLines("/proc/cpuinfo") ?? new string[0];
            int core = 0;
            foreach (string mhz in windows ? WindowsClocks() : cpuinfo.Select(l => Field(l, "cpu MHz")).Where(x => x != null))
            {
                float f;
                if (float.TryParse(mhz, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
                    Add(list, SENSOR_CLASS_CLOCK_SPEED, "Core #" + core, f);
                core++;
            }

            sensors = list;
        }
    }

    public int GetNumberOfDevices() { lock (sync) return processorName == null ? 0 : 1; }
    public int GetDeviceClass(int deviceIndex) { lock (sync) return deviceIndex == 0 && processorName != null ? CLASS_DEVICE_PROCESSOR : 0; }
    public string GetDeviceName(int deviceIndex) { lock (sync) return deviceIndex == 0 && processorName != null ? processorName : ""; }

    public int GetNumberOfSensors(int deviceIndex, int sensorClass)
    {
        lock (sync) return deviceIndex == 0 ? sensors.Count(s => s.sensorClass == sensorClass) : 0;
    }

    public bool GetSensorInfos(int deviceIndex, int sensorIndex, int sensorClass, ref int sensorId, ref string sensorName, ref int rawValue, ref float value, ref float minValue, ref float maxValue)
    {
        lock (sync)
        {
            Sensor s = deviceIndex == 0 && sensorIndex >= 0 ? sensors.Where(x => x.sensorClass == sensorClass).ElementAtOrDefault(sensorIndex) : null;
            if (s == null) return false;
            sensorId = sensorClass | sensorIndex;
            sensorName = s.name;
            rawValue = (int)s.value;
            value = s.value;
            minValue = s.min;
            maxValue = s.max;
            return true;
        }
    }

    public float GetSensorTypeValue(int sensorType, ref int deviceIndex, ref int sensorIndex)
    {
        int id = 0, raw = 0;
        string name = "";
        float value = -MAX_FLOAT, min = 0, max = 0;
        if (!GetSensorInfos(0, 0, sensorType & 0x3FF000, ref id, ref name, ref raw, ref value, ref min, ref max)) return -MAX_FLOAT;
        deviceIndex = 0;
        sensorIndex = 0;
        return value;
    }

    public bool IS_F_DEFINED(float f) { return f > -MAX_FLOAT; }

    void Add(List<Sensor> list, int sensorClass, string name, float value)
    {
        Sensor s;
        if (!known.TryGetValue(sensorClass + name, out s))
            known[sensorClass + name] = s = new Sensor { sensorClass = sensorClass, name = name };
        s.value = value;
        s.min = Math.Min(s.min, value);
        s.max = Math.Max(s.max, value);
        list.Add(s);
    }

    // The Windows sources stand in methods of their own, so that elsewhere no Windows type is loaded.
    static string WindowsName()
    {
        using (RegistryKey key = Registry.LocalMachine.OpenSubKey(CentralProcessor + @"\0"))
            return key == null ? null : key.GetValue("ProcessorNameString") as string ?? "";
    }

    static IEnumerable<string> WindowsClocks()
    {
        for (int n = 0; ; n++)
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(CentralProcessor + @"\" + n))
            {
                object mhz = key == null ? null : key.GetValue("~MHz");
                if (mhz == null) yield break;
                yield return Convert.ToString(mhz, CultureInfo.InvariantCulture);
            }
    }

    // In /proc/stat's order (user, nice, system, idle, iowait); the kernel time holds the idle time.
    static long[] WindowsTimes()
    {
        long idle, kernel, user;
        return GetSystemTimes(out idle, out kernel, out user) ? new[] { user, 0, kernel - idle, idle, 0 } : new long[0];
    }

    void WindowsTemperature(List<Sensor> list)
    {
        try
        {
            using (var searcher = new ManagementObjectSearcher(@"root\WMI", "SELECT InstanceName, CurrentTemperature FROM MSAcpi_ThermalZoneTemperature"))
                foreach (ManagementObject zone in searcher.Get())
                {
                    // Tenths of a kelvin.
                    Add(list, SENSOR_CLASS_TEMPERATURE, zone["InstanceName"] as string ?? "Thermal zone", Convert.ToSingle(zone["CurrentTemperature"]) / 10f - 273.15f);
                    break;
                }
        }
        catch (Exception) { }
    }

    static string[] ReadLines(string path)
    {
        try { return File.ReadAllLines(path); }
        catch (Exception) { return null; }
    }

    static string Field(string line, string key)
    {
        int i = line.IndexOf(':');
        return i > 0 && line.Substring(0, i).Trim() == key ? line.Substring(i + 1).Trim() : null;
    }
}
