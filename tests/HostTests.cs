using System.Threading.Tasks;
using Xunit;

namespace Velletra.HoloScript.Tests
{
    public class HostTests
    {
        [Fact]
        public async Task ReplLineReadsTheRoomClockType()
        {
            var t = new TestRoom();
            Assert.Equal("scalar", await t.Eval("cav.data.prop.getPropertyType('/time')"));
        }
    }
}
