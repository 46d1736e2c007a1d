/*
 * Loads examples/hello.js and expects it to be Live after one zero-second Advance, then feeds
 * RunRepl two lines from a reader: one prints the type of /time and one sets counter to 5. After
 * Shutdown the log must hold the module's greeting and its reaction to the counter.
 */
using System.IO;
using System.Threading.Tasks;
using Velletra.HoloScript.RoomScriptingSystem;
using Xunit;

namespace Velletra.HoloScript.Tests
{
    public class HostTests
    {
        [Fact]
        public async Task TheExampleModuleGoesLiveAndTheReplAnswers()
        {
            var t = new TestRoom();
            t.Room.LoadModuleFile("examples/hello.js");
            t.Room.Advance(0);
            Assert.Equal(ModuleScript.ModuleLoadStatusEnum.Live, t.Room.System.GetModuleStatus("hello").Value);

            await t.Room.RunRepl(new StringReader("require('@velletra/runtime').cav.data.prop.getPropertyType('/time')\n" +
                "require('@velletra/runtime').cav.beginAutoCommitOperations().prop.updateScalar('/objects/hello/counter', 5)\n"));
            t.Room.Shutdown();
            Assert.Contains("scalar", t.Output.ToString());
            Assert.Equal(new[] { "hello from /objects/hello", "counter is now 5" }, t.Logged());
        }
    }
}
