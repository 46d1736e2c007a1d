using System.IO;
using System.Threading.Tasks;
using Velletra.HoloScript.Host;
using Xunit;

namespace Velletra.HoloScript.Tests
{
    public class HostTests
    {
        [Fact]
        public async Task ReplLineReadsTheRoomClockType()
        {
            var room = new ConsoleRoom(new StringWriter(), "notify-data.json");
            Assert.Equal("scalar", await room.Execute("require('@velletra/runtime').cav.data.prop.getPropertyType('/time')"));
        }
    }
}
