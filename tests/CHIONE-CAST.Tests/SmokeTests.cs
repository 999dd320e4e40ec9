using Xunit;

namespace TortaVik.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void ENotifyMatchesNotifyIconBranches()
        {
            Assert.Equal(0, TortaVik.Class.ENotify.Logo);
        }
    }
}
