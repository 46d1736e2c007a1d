// The console host: the in-memory room and the scripting system, with stand-ins for the 3D client's loaded assets, playables and property editor.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Velletra.Base.Scheduler;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveApi;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.LiveJournal;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ContainerContext;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.Gen;
using Velletra.HoloScript.AuthoritySys;
using Velletra.HoloScript.Environment;
using Velletra.HoloScript.RoomScriptingSystem;
using Velletra.HoloScript.RoomScriptingSystem.Triggers;

namespace Velletra.HoloScript.Host
{
    // The host's part: an in-memory room with one local user, the environment, and the scripting system over them.
    public class ConsoleRoom
    {
        private readonly TextWriter output;
        private readonly Stopwatch clock = Stopwatch.StartNew();
        private IReplScript repl;

        public HostScheduler Scheduler { get; } = new HostScheduler();
        public InMemorySession Session { get; }
        public PropertySetManager PropertiesRoot { get; }
        public LiveJournal Journal { get; }
        public LiveOpsSystem Ops { get; }
        public ConsoleEnvironment Environment { get; }
        public ScriptingSystem System { get; }

        // The host's data files (notify-data.json, policy-data.json) are read from dataFolder.
        public ConsoleRoom(TextWriter output, string dataFolder, string serverEndpoint = null)
        {
            this.output = output;
            Session = new InMemorySession("room-lobby", "user-ada", "conn-ada-1",
                serverEndpoint ?? global::System.Environment.GetEnvironmentVariable("VELLETRA_SERVER_ENDPOINT") ?? "http://localhost:5080");
            var factorySet = new GeneratorFactorySet();
            PropertiesRoot = new PropertySetManager(factorySet);
            Journal = new LiveJournal(PropertiesRoot);
            Ops = new LiveOpsSystem(Journal);
            var users = new RoomUsers(PropertiesRoot, Session);
            var authority = new JournalledAuthorizationManager(Journal, Session, Journal);
            Environment = new ConsoleEnvironment(output, Scheduler,
                new JsonFileNotifyCommunicationData(Path.Combine(dataFolder, "notify-data.json"), Session.LocalCommUser.Value.Id));
            Environment.LoadPolicies(Path.Combine(dataFolder, "policy-data.json"));
            System = new ScriptingSystem(Session, Session, Scheduler, Journal, PropertiesRoot, Ops, authority, Environment, factorySet);
            System.DebugMessages.MessageAdded += m => output.WriteLine(m);
        }

        public ILiveScript LoadModuleFile(string path) => LoadModule(File.ReadAllText(path), Path.GetFileNameWithoutExtension(path));

        public ILiveScript LoadModule(string script, string name)
        {
            var module = (ModuleScript)System.LoadAndExecuteModule(script, name, "1.0.0", new ModuleFileContext(PropertiesRoot, name));
            module.ModuleStatus.Bind(s => output.WriteLine($"Module '{name}' is {s}."));
            return module;
        }

        // Moves the room clock (/time) on and runs the scheduler's due work.
        public void Advance(double seconds)
        {
            Scheduler.Advance(seconds);
            PropertiesRoot.SetTime(Scheduler.Time);
            Scheduler.Pump();
        }

        // One console line: answers a pending dialog, runs one of the host's commands (the 3D client's part), or goes to the REPL.
        public async Task<string> Execute(string line)
        {
            if (Environment.Dialogs.HasPendingDialog)
            {
                Environment.Dialogs.Answer(line);
                return "";
            }
            try
            {
                var parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                switch (parts.FirstOrDefault())
                {
                    case "!interact":
                        // Pointer input: "!interact <path> [type]".
                        var fired = Environment.Pointer.Interact(new PropertyId(parts[1]), parts.Length > 2 ? parts[2] : InteractionTrigger.InteractionType_Interact);
                        return $"{fired} interaction trigger(s) fired.";
                    case "!bind":
                        // The property editor: assigns a property to a custom generator function ("!bind <property> <function id>").
                        var prop = parts.Length < 3 ? null : PropertiesRoot.SearchForGenericProperty(new PropertyId(parts[1])).Value;
                        if (prop == null)
                            return "Usage: !bind <existing property> <function id>";
                        var gen = Activator.CreateInstance(typeof(CustomFunctionGenerator<>).MakeGenericType(prop.ValueType), parts[2], null);
                        typeof(IProperty<>).MakeGenericType(prop.ValueType).GetMethod("UpdateValue").Invoke(prop, new[] { "console-bind", 0, gen });
                        return $"{parts[1]} bound to {parts[2]}.";
                    case "!playable":
                        // A loaded animation: marks a container as a playable ("!playable <container> [enabled property] [weight property]").
                        PropertiesRoot.SearchForContainer(new PropertyId(parts[1])).AddContainerContext(
                            new APlayableContainerContext(parts.Length > 2 ? parts[2] : null, parts.Length > 3 ? parts[3] : null));
                        return $"{parts[1]} is playable.";
                    case "!asset":
                        // A loaded asset: "/assets/<id>" with its asset type and name ("!asset <id> <asset type> [name]").
                        var asset = PropertiesRoot.SearchForContainer(PropertyDefs.AssetsContainer.Push(parts[1]));
                        asset.AddContainerContext(new LoadedAssetContext());
                        asset.DefineStringProperty("type", "asset", null);
                        asset.DefineStringProperty("assettype", parts[2], null);
                        asset.DefineStringProperty("name", string.Join(' ', parts.Skip(3)), null);
                        return $"{asset.AbsoluteId} loaded.";
                }
                repl ??= System.OpenReplScript();
                return await repl.ContinueExecute(line);
            }
            catch (Exception e)
            {
                return $"Error: {e.Message}";
            }
        }

        // Reads REPL lines until the input ends; while it waits for a line, the room clock follows real time and the scheduler runs.
        public async Task RunRepl(TextReader input)
        {
            while (true)
            {
                var next = Task.Run(input.ReadLine);
                while (!next.Wait(50))
                    Advance(clock.Elapsed.TotalSeconds - Scheduler.Time);
                if (next.Result == null)
                    return;
                var result = await Execute(next.Result);
                if (!string.IsNullOrEmpty(result))
                    output.WriteLine(result);
                Advance(clock.Elapsed.TotalSeconds - Scheduler.Time);
            }
        }

        public void Shutdown() => System.Shutdown();
    }

    // Stand-in for the 3D client's loaded asset: marks an /assets/<id> container ("!asset").
    public class LoadedAssetContext : IBaseAssetPropertyContext
    {
    }

    // What started a module loaded from a file: the module's own container, /objects/<module name>.
    public class ModuleFileContext : IScriptInitiatorContext
    {
        public ModuleFileContext(PropertySetManager root, string name)
        {
            UniqueScriptId = name;
            OriginatingPropertyContainer = root.GetContainer("objects").GetContainer(name);
        }

        public PropertySetManager OriginatingPropertyContainer { get; }
        public string UniqueScriptId { get; }
    }
}
