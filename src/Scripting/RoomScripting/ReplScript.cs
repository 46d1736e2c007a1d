/*
 * Gives an interactive console a line-by-line script session that also acts as its own initiator
 * context and live-script host. ContinueExecute either evaluates a line in the shared engine and
 * returns the result as text, or buffers lines between a begin-module and an end-module command.
 * On the end command it loads the buffered text as a module through the scripting system. Script
 * components register here just as on a module, and Terminate or Shutdown ends all of them.
 */
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Velletra.Base.Collections;
using Velletra.Base.Core;
using Velletra.Base.ProcessSys;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.HoloScript.RoomScriptingSystem.ScriptComponents;
using Velletra.HoloScript.Runtime;
using Jint;
using Jint.Native;
using Jint.Native.Json;

namespace Velletra.HoloScript.RoomScriptingSystem
{
    class ReplScript : IReplScript, ILiveScript, IScriptInitiatorContext
    {
        private ScriptingSystem sys;
        private List<IScriptLiveComponent> liveComponents = new List<IScriptLiveComponent>();
        private ScriptParsingOptions parserOptions;
        private string moduleBuildingName = "";
        private StringBuilder moduleBuilder;

        private MessagesReport messages = new MessagesReport();

        public ReplScript(ScriptingSystem sys)
        {
            this.sys = sys;
            // Script objects started from the console are tied to the "repl" container under the
            // "objects" container of the property root.
            OriginatingPropertyContainer = sys.PropertiesRoot.GetContainer("objects").GetContainer("repl");
            // Line evaluation is tolerant and does not compile regular expressions, unlike the
            // strict parse used for module imports.
            parserOptions = new ScriptParsingOptions()
            {
                CompileRegex = false,
                Tolerant = true,
            };
        }

        public IScriptInitiatorContext ScriptInitiatorContext => this;

        public IEnumerable<IScriptLiveComponent> LiveComponents => liveComponents;

        public MessagesReport Messaging => messages;

        public string UniqueScriptId { get; } = "repl";
        
        public PropertySetManager OriginatingPropertyContainer { get; private set; }

        public async Task<string> ContinueExecute(string input)
        {
            // The begin and end commands are checked before buffering, so a nested begin throws
            // instead of being appended to the module text.
            if (input.StartsWith("beginmodule "))
            {
                if (moduleBuilder != null)
                {
                    // Already in a module.  Throw.
                    throw new System.InvalidOperationException("Don't 'beginmodule' while mid-module.");
                }

                moduleBuilder = new StringBuilder();
                // Everything after the first space becomes the name. For "beginmodule util" the
                // module is built under the name "util".
                if (!Parse.TrySplitAcross(input, " ", out var _, out var newModuleName))
                {
                    throw new System.InvalidOperationException("invalid beginmodule, no name found. Format is 'beginmodule modulename'");
                }
                moduleBuildingName = newModuleName;

                return "";
            }
            
            if (input.StartsWith("endmodule"))
            {
                if (moduleBuilder == null)
                {
                    throw new System.InvalidOperationException("Don't 'endmodule' while not mid-module.");
                }
                
                var moduleScript = moduleBuilder.ToString();
                // Loads the buffered text at version "1.0.0", with this console as the initiator
                // context.
                var module = sys.LoadAndExecuteModule(moduleScript, moduleBuildingName, "1.0.0", this) as ModuleScript;

                // Logs each status change of the new module, so a module that is still waiting for
                // dependencies can be followed to Live or Failed.
                module.ModuleStatus?.Bind((s) =>
                {
                    DebugOutput.Info($"  Module {module.ModuleName} (as {module.ModuleLoadedAsName}) status is now: {s}");
                });

                var thisModuleName = moduleBuildingName;
                // Clearing the builder leaves module mode, so the next line is evaluated again.
                moduleBuilder = null;
                moduleBuildingName = "";
                return $"Module '{thisModuleName}' loaded.";
            }

            if (moduleBuilder != null)
            {
                // While a module is open, each line is only appended and gives an empty reply.
                moduleBuilder.AppendLine(input);
                return "";
            }

            return sys.RuntimeImpl.ExecuteSafelyWithYieldAndSquashExceptions(
                new VelletraRuntimeImplContextualState(),
                this, () =>
            {
                var val = sys.Engine.Evaluate(input, parserOptions);

                // Primitives are returned as their string form, so "1+2" gives "3". Objects are
                // turned into JSON indented by two spaces.
                if (!val.IsPrimitive())
                {
                    JsonSerializer json = new JsonSerializer(sys.Engine);
                    val = json.Serialize(val, JsValue.Undefined, "  ");
                }

                // This check follows serialization, so an undefined result at either stage gives
                // an empty reply.
                if (val.IsUndefined())
                    return "";

                return val.ToString();
            }, () => "replline");
        }

        public void BeginScriptComponent(IScriptLiveComponent scriptComponent)
        {
            liveComponents.Add(scriptComponent);
            scriptComponent.Initialize(this);
        }

        public void ShutdownScriptComponent(IScriptLiveComponent scriptComponent)
        {
            liveComponents.Remove(scriptComponent);
            scriptComponent.Terminate();
            scriptComponent.Shutdown();
        }

        public void Terminate()
        {
            // Unlike ModuleScript, this loops over the live list itself and clears it afterwards.
            liveComponents.ForEach(c => c.Terminate());
            liveComponents.Clear();
        }

        public void Shutdown()
        {
            liveComponents.ForEach(c => c.Shutdown());
            liveComponents.Clear();
        }
    }
}
