using System.Runtime.CompilerServices;
using TortaVik.Windows_01Home;
using Xunit;

namespace TortaVik.Tests
{
    public class Window01HomeTests
    {
        // As Window01Home.LEDLoad() with a device effect byte outside the table: mode 0, and the effect is kept.
        [Fact]
        public void Lighting_ID2Mode_UnlistedEffectGivesModeZero()
        {
            var led = (ClassPAGE_LED)RuntimeHelpers.GetUninitializedObject(typeof(ClassPAGE_LED));
            led.LightingColor_MenuList_Init();
            Assert.Equal(0, led.Lighting_ID2Mode(30));
            Assert.Equal(30, led.LightEffect_ColorMode);
        }
    }
}
