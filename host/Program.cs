// The start of the program: the console host.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Velletra.HoloScript.Host
{
    // The start: builds the room and the scripting system, loads the module files it is given, then runs the REPL on standard input.
    public static class Program
    {
        public static async Task<int> Main(string[] args)
        {
            var room = new ConsoleRoom(Console.Out, AppContext.BaseDirectory);
            foreach (var file in args)
            {
                try
                {
                    room.LoadModuleFile(file);
                }
                catch (IOException e)
                {
                    Console.Error.WriteLine($"Cannot load module file '{file}': {e.Message}");
                    return 1;
                }
            }
            room.Advance(0);
            await room.RunRepl(Console.In);
            room.Shutdown();
            return 0;
        }
    }
}
