using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using TortaVik.Class;
using Xunit;

namespace TortaVik.Tests
{
    public class HardwareMonitorTests
    {
        static ClassII_CPUID3 StartMonitor()
        {
            var hooked = new BlockingCollection<int>();
            var cpuid = new ClassII_CPUID3();
            cpuid.hook = new ClassII_CPUID3.Hook(p => hooked.Add(p));
            cpuid.Init();
            Assert.True(hooked.TryTake(out int first, 10000), "hook not called");
            Assert.Equal(1, first);
            return cpuid;
        }

        // As WindowII01Home.CPUID(): hook, Init(), hook(1), then the polling loop fills the processor's sensors.
        [Fact]
        public void CPUID_Init_HooksOneAndReadsProcessorSensors()
        {
            var cpuid = StartMonitor();

            string model = File.ReadLines("/proc/cpuinfo").Where(l => l.StartsWith("model name"))
                .Select(l => l.Substring(l.IndexOf(':') + 1).Trim()).FirstOrDefault() ?? "";
            Assert.Equal(model, cpuid.sENSORcpuTEM.deviceName);
            Assert.Equal(0x2000, cpuid.sENSORcpuTEM.sensorClass);
            Assert.Equal(0xE000, cpuid.sENSORcpuUTI.sensorClass);
            Assert.Equal(0xF000, cpuid.sENSORcpuCLO2.sensorClass);

            Assert.True(SpinWait.SpinUntil(() => !string.IsNullOrEmpty(cpuid.sENSORcpuUTI.sensorName), 5000), "no load read");
            Assert.InRange(cpuid.sENSORcpuUTI.Value, 0f, 100f);
            Assert.Equal("%", cpuid.sENSORcpuUTI.sensorValueUnit);
            Assert.NotNull(cpuid.sENSORcpuTEM.sensorName);
            int clocks = File.ReadLines("/proc/cpuinfo").Count(l => l.StartsWith("cpu MHz"));
            // Init takes the first sample, so the load can show in the pass that reads the clocks after it.
            Assert.True(SpinWait.SpinUntil(() => cpuid.sENSORcpuCLO2.Lsensor.Count == clocks, 5000), "clocks not read");
            Assert.All(cpuid.sENSORcpuCLO2.Lsensor, s => Assert.True(s.Value > 0 && s.sensorName != ""));
        }

        // A sensor the SDK lacks (the stand-in has no power) reads 0 with an empty name: the home page hides the slot
        // and the LCD page's wait for a non-null name ends. Close ends the loop: the released SDK is read no more,
        // so the last readings stay (before, every tick read it and emptied them).
        [Fact]
        public void FailedReadGivesZeroWithEmptyName_CloseEndsPolling()
        {
            var cpuid = StartMonitor();
            Assert.True(SpinWait.SpinUntil(() => cpuid.sENSORcpuPOW.sensorName == "" && !string.IsNullOrEmpty(cpuid.sENSORcpuUTI.sensorName), 5000), "no pass read");
            Assert.Equal(0f, cpuid.sENSORcpuPOW.Value);

            cpuid.Close();

            Assert.False(SpinWait.SpinUntil(() => cpuid.sENSORcpuUTI.sensorName == "", 1500), "closed SDK read");
        }
    }
}
