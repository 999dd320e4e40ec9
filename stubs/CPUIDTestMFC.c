/* Stand-in for CPUIDTestMFC.dll (not to be had): one processor device, its name and its clocks (mode 34, one per CentralProcessor\N\~MHz)
   from the registry and its load (mode 32) from GetSystemTimes between reads; a read of any other device fails. */
#include <windows.h>
#include <string.h>

#define EXPORT(type) __declspec(dllexport) type __cdecl

#define CLASS_DEVICE_PROCESSOR 4
#define MODE_UTILIZATION 32
#define MODE_CLOCK 34
#define CENTRAL_PROCESSOR "HARDWARE\\DESCRIPTION\\System\\CentralProcessor"

static BOOL ready;
static int errorcode, extended;
static char name[256];
static ULONGLONG lastIdle, lastTotal;
static BOOL haveLoad;
static float load, loadMin, loadMax;

static ULONGLONG Ticks(FILETIME f) { return ((ULONGLONG)f.dwHighDateTime << 32) | f.dwLowDateTime; }

static void Sample(void)
{
    FILETIME idle, kernel, user;
    ULONGLONG i, t;
    if (!GetSystemTimes(&idle, &kernel, &user)) return;
    i = Ticks(idle);
    t = Ticks(kernel) + Ticks(user);
    if (lastTotal != 0 && t > lastTotal)
    {
        load = 100.0f * (1.0f - (float)(i - lastIdle) / (float)(t - lastTotal));
        loadMin = haveLoad && loadMin < load ? loadMin : load;
        loadMax = haveLoad && loadMax > load ? loadMax : load;
        haveLoad = TRUE;
    }
    if (lastTotal == 0 || t > lastTotal) { lastIdle = i; lastTotal = t; }
}

/* ~MHz of CentralProcessor\idx, the clock Windows wrote at start; FALSE where that key or value is missing. */
static BOOL Clock(int idx, DWORD *mhz)
{
    char key[128];
    DWORD size = sizeof *mhz;
    if (idx < 0) return FALSE;
    wsprintfA(key, "%s\\%d", CENTRAL_PROCESSOR, idx);
    return RegGetValueA(HKEY_LOCAL_MACHINE, key, "~MHz", RRF_RT_REG_DWORD, NULL, mhz, &size) == ERROR_SUCCESS;
}

static int Clocks(void)
{
    DWORD mhz;
    int n = 0;
    while (Clock(n, &mhz)) n++;
    return n;
}

static BOOL Sensor(int dev, int idx, int mode, unsigned *id, char *szName, unsigned *raw, float *v, float *vMin, float *vMax)
{
    DWORD mhz;
    *id = 0; *raw = 0; *v = 0; *vMin = 0; *vMax = 0;
    if (szName) szName[0] = 0;
    if (!ready || dev != 0) return FALSE;
    if (mode == MODE_CLOCK)
    {
        if (!Clock(idx, &mhz)) return FALSE;
        *id = (unsigned)(mode << 16 | idx);
        *raw = mhz;
        *v = *vMin = *vMax = (float)mhz;
        if (szName) wsprintfA(szName, "Core #%d", idx);
        return TRUE;
    }
    if (idx != 0 || mode != MODE_UTILIZATION) return FALSE;
    Sample();
    if (!haveLoad) return FALSE;
    *id = (unsigned)(mode << 16 | idx);
    *raw = (unsigned)load;
    *v = load; *vMin = loadMin; *vMax = loadMax;
    if (szName) strcpy(szName, "Processor");
    return TRUE;
}

EXPORT(BOOL) CPU2_Init(void)
{
    DWORD size = sizeof name;
    LONG r = RegGetValueA(HKEY_LOCAL_MACHINE, CENTRAL_PROCESSOR "\\0", "ProcessorNameString", RRF_RT_REG_SZ, NULL, name, &size);
    ready = (r == ERROR_SUCCESS);
    errorcode = ready ? 0 : 2;
    extended = ready ? 0 : (int)r;
    lastTotal = 0;
    haveLoad = FALSE;
    if (ready) Sample();
    return ready;
}

EXPORT(void) CPU2_InitError(int *code, int *ext) { *code = errorcode; *ext = extended; }
EXPORT(void) CPU2_Stop(void) { ready = FALSE; }
EXPORT(int) CPU2_GetNumberOfDevices(void) { return ready ? 1 : 0; }
EXPORT(int) CPU2_GetDeviceClass(int dev) { return ready && dev == 0 ? CLASS_DEVICE_PROCESSOR : 0; }
EXPORT(const char *) CPU2_GetDeviceName(int dev) { return ready && dev == 0 ? name : ""; }
EXPORT(void) CPU2_GetDeviceName_V2(int dev, char *buf) { if (buf) strcpy(buf, CPU2_GetDeviceName(dev)); }
EXPORT(int) CPU2_GetNumberOfSensors(int dev, int mode) { return !ready || dev != 0 ? 0 : mode == MODE_UTILIZATION ? 1 : mode == MODE_CLOCK ? Clocks() : 0; }

EXPORT(void) CPU2_GetGetSensorInfos(int dev, int idx, int mode, unsigned *id, char *szName, unsigned *raw, float *v, float *vMin, float *vMax)
{
    Sensor(dev, idx, mode, id, szName, raw, v, vMin, vMax);
}

EXPORT(BOOL) CPU2_GetGetSensorInfos_V2(int dev, int idx, int mode, unsigned *id, char *szName, unsigned *raw, float *v, float *vMin, float *vMax)
{
    return Sensor(dev, idx, mode, id, szName, raw, v, vMin, vMax);
}

EXPORT(BOOL) CPU_Init(void) { return CPU2_Init(); }
EXPORT(BOOL) CPU_Stop(void) { CPU2_Stop(); return TRUE; }
EXPORT(void) CPU_GetNumberOfDevices(int *n) { *n = CPU2_GetNumberOfDevices(); }
EXPORT(int) CPU_GetDeviceClass(int dev) { return CPU2_GetDeviceClass(dev); }
EXPORT(const char *) CPU_GetDeviceName(int dev) { return CPU2_GetDeviceName(dev); }
EXPORT(int) CPU_GetNumberOfSensors(int dev) { return CPU2_GetNumberOfSensors(dev, MODE_UTILIZATION); }
EXPORT(int) CPU_GetNumberOfSensorsII(int dev, int mode) { return CPU2_GetNumberOfSensors(dev, mode); }

EXPORT(void) CPU_GetSensorInfos(int dev, int idx, int mode, unsigned *id, char *szName, unsigned *raw, float *v, float *vMin, float *vMax, unsigned *flags)
{
    *flags = 0;
    Sensor(dev, idx, mode, id, szName, raw, v, vMin, vMax);
}
