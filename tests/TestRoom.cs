using System.IO;
using System.Threading.Tasks;
using Velletra.HoloScript.Host;

namespace Velletra.HoloScript.Tests
{
    // The host's own composition, with its console output captured.
    public class TestRoom
    {
        public StringWriter Output { get; } = new StringWriter();
        public ConsoleRoom Room { get; }

        public TestRoom(string serverEndpoint = null)
        {
            // The base directory lets the room locate the files shipped beside the test binary.
            Room = new ConsoleRoom(Output, System.AppContext.BaseDirectory, serverEndpoint);
        }

        private bool started;

        // Runs REPL lines, then lets the scheduler run what is due; returns the last line's result.
        // The runtime module's exports (cav, out, math, Properties, PropertyId, PropertyValue, PropertyView, propertyGenHelpers) are globals.
        public async Task<string> Run(params string[] lines)
        {
            // The runtime exports are bound once per room; repeating the destructuring is not
            // needed.
            if (!started)
            {
                started = true;
                await Room.Execute("var { cav, out, math, Properties, PropertyId, PropertyValue, PropertyView, propertyGenHelpers } = require('@velletra/runtime');");
            }
            string result = null;
            foreach (var line in lines)
                result = await Room.Execute(line);
            // Advance(0) runs only work already due without moving time; with no lines, the result
            // is null.
            Room.Advance(0);
            return result;
        }
    }
}
