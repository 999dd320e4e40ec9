// Stand-in for the CPUID sensor SDK wrapper (cpuidsdk.dll), which is not to be had.
public class CPUIDSDK
{
    public const float MAX_FLOAT = 3.402823466e+38F;

    public bool CreateInstance() { return true; }
    public void DestroyInstance() { }
    public void Close() { }
    public void RefreshInformation() { }
    public bool Init(string dllPath, string dllName, uint configFlags, ref int errorCode, ref int extendedErrorCode) { errorCode = 0; extendedErrorCode = 0; return true; }
    public bool GetDllVersion(ref int version) { version = 0; return true; }
    public int GetNumberOfDevices() { return 0; }
    public int GetDeviceClass(int deviceIndex) { return 0; }
    public string GetDeviceName(int deviceIndex) { return ""; }
    public int GetNumberOfSensors(int deviceIndex, int sensorClass) { return 0; }
    public bool GetSensorInfos(int deviceIndex, int sensorIndex, int sensorClass, ref int sensorId, ref string sensorName, ref int rawValue, ref float value, ref float minValue, ref float maxValue) { return false; }
    public float GetSensorTypeValue(int sensorType, ref int deviceIndex, ref int sensorIndex) { return -MAX_FLOAT; }
    public bool IS_F_DEFINED(float f) { return f > -MAX_FLOAT; }
}
