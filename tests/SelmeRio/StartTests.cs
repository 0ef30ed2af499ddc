using LordaLia.SelmeRio;
using Xunit;

namespace SelmeRio.Tests.SelmeRio
{
    [Collection("App")]
    public class StartTests
    {
        [Fact]
        public void StartsWithItsDataLoaded()
        {
            Assert.NotEmpty(App.DsApp.GetStationVisibleOnly());
            Assert.NotNull(App.VmCalc);
        }
    }
}
