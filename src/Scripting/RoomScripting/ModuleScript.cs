/*
 * Loads a script as a named module in the shared script engine and tracks its load status as
 * observable state. Initialize reserves a unique loaded-as name and starts DoInitialize.
 * DoInitialize parses the module's imports, waits until every imported module reports Live, and
 * then executes the root code through the runtime. Status moves from Ready to
 * WaitingForDependencies or straight to Executing, and ends at Live or Failed. Script components
 * register through BeginScriptComponent, and Terminate or Shutdown cancels a pending
 * initialization, releases the name and ends every registered component.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Velletra.Base.ProcessSys;
using Velletra.Base.Settings;
using Velletra.HoloScript.RoomScriptingSystem.ScriptComponents;
using Velletra.HoloScript.Runtime;
using Jint.Native.Object;

namespace Velletra.HoloScript.RoomScriptingSystem
{
    public class ModuleScript : ILiveScript
    {
        /// <summary>
        /// Components registered by BeginScriptComponent. Terminate and Shutdown empty this list.
        /// </summary>
        private readonly List<IScriptLiveComponent> liveComponents = new List<IScriptLiveComponent>();
        private readonly ScriptingSystem sys;
        private readonly string script;

        private ObjectInstance moduleInstance;
        private ProcessTask<bool> scriptTask;
        /// <summary>
        /// Starts at Ready. Initialize starts work only while the status is Ready, and a cancelled
        /// initialization puts it back to Ready.
        /// </summary>
        private readonly ISetting<ModuleLoadStatusEnum> moduleStatus = new Setting<ModuleLoadStatusEnum>(ModuleLoadStatusEnum.Ready);
        private Task initTask;
        private CancellationTokenSource initCancel;

        public enum ModuleLoadStatusEnum
        {
            NotPresent,
            Ready,
            Initializing,
            WaitingForDependencies,
            Executing,
            Live,
            Failed,
        }

        public string ModuleName { get; private set; }
        public string ModuleVersion { get; private set; }

        public string ModuleLoadedAsName { get; private set; }

        public IScriptInitiatorContext ScriptInitiatorContext { get; private set; }

        public IEnumerable<IScriptLiveComponent> LiveComponents => liveComponents;

        /// <summary>
        /// Falls back from the initiator's id to the module name, then to an empty string.
        /// </summary>
        public string UniqueScriptId => ScriptInitiatorContext?.UniqueScriptId ?? ModuleName ?? "";

        public IReadonlySetting<ModuleLoadStatusEnum> ModuleStatus => moduleStatus;

        public MessagesReport Messaging => scriptTask.Messages;
        
        public ModuleScript(ScriptingSystem sys, IScriptInitiatorContext initiator, string script, string moduleName, string moduleVersion)
        {
            this.sys = sys;
            this.script = script;
            this.ModuleName = moduleName;
            this.ModuleVersion = moduleVersion;
            this.ScriptInitiatorContext = initiator;

            // The task runs in reporting-only mode, so it carries progress steps and messages for
            // Messaging and does not run work of its own.
            scriptTask = new ProcessTask<bool>($"Script Module '{moduleName}'.");
            scriptTask.SetupReportingOnly(new ProgressStep("Script Run", $"Runtime for script module '{moduleName}'."));
        }

        public string Initialize()
        {
            // Any status other than Ready means an initialization has already started or finished,
            // so no second name is reserved.
            if (moduleStatus.Value != ModuleLoadStatusEnum.Ready)
            {
                // We have already initialized once.
                return ModuleLoadedAsName;
            }
            
            // The loaded-as name can differ from ModuleName. It is the key the module is
            // registered under in the engine, and it must be popped again on cancel, Terminate or
            // Shutdown.
            ModuleLoadedAsName = sys.ModuleLoader.PushUniqueModuleName(ModuleName);

            initCancel = new CancellationTokenSource();
            // DoInitialize runs synchronously until its first await. With no dependencies it
            // therefore reaches Live or Failed before this method returns.
            initTask = DoInitialize(initCancel.Token);

            return ModuleLoadedAsName;
        }
        
        private async Task DoInitialize(CancellationToken tok)
        {
            try
            {
                using (scriptTask.Progress.Push(new ProgressStep("Checking that dependent modules are loaded...")))
                {
                    // Returns null when there are no imports. It also returns an empty list when
                    // the only import is the runtime itself, and both cases count as no
                    // dependencies.
                    var dependentModulesReady = ParseHoloscriptModuleRootImports(script);
                    bool anyDependents = dependentModulesReady != null &&
                                         dependentModulesReady.Count > 0;

                    if (anyDependents)
                    {
                        // First wait for our dependent modules to be loaded...
                        moduleStatus.Value = ModuleLoadStatusEnum.WaitingForDependencies;

                        // Waits until the status setting of each required module reports Live. The
                        // token is not passed in here, so a cancellation is noticed only after
                        // this wait completes.
                        await Task.WhenAll(dependentModulesReady.Select((moduleRequired) => sys.GetModuleStatus(moduleRequired).AwaitPredicate((s) => s == ModuleLoadStatusEnum.Live)));
                    }
                }

                // A Terminate or Shutdown during the wait lands here. The name reservation is
                // undone and the status returns to Ready, so Initialize can be called again.
                if (tok.IsCancellationRequested)
                {
                    // cancelled.
                    sys.ModuleLoader.PopModuleNameMap(ModuleName, ModuleLoadedAsName);
                    moduleStatus.Value = ModuleLoadStatusEnum.Ready;
                    return;
                }

                moduleStatus.Value = ModuleLoadStatusEnum.Executing;
                using (scriptTask.Progress.Push(new ProgressStep("Execute root script", "Run root level code contained with the script, usually setting up script components.", new Velletra.Base.Math.Span(0, 0.5f))))
                {
                    try
                    {
                        sys.RuntimeImpl.ExecuteSafely(new VelletraRuntimeImplContextualStateForOpsOnly(), this, () =>
                            {
                                // The source is registered under the unique loaded-as name. Import
                                // then runs the module's root code and returns its namespace
                                // object.
                                sys.Engine.Modules.Add(ModuleLoadedAsName, script);
                                moduleInstance = sys.Engine.Modules.Import(ModuleLoadedAsName);
                                return true;
                            }, (() => $"Module Initialization '{ModuleName}'"));
                        moduleStatus.Value = ModuleLoadStatusEnum.Live;
                    }
                    catch (System.Exception)
                    {
                        // The status becomes Failed with no message added here. The outer catch,
                        // by contrast, also reports the exception through Messaging.
                        moduleStatus.Value = ModuleLoadStatusEnum.Failed;
                        return;
                    }
                }
            }
            catch (System.OperationCanceledException)
            {
                // Task was cancelled, nothing else to do here.
            }
            catch (System.Exception exc)
            {
                Messaging.Error($"Exception thrown during script initialization: {exc}", exc);
                moduleStatus.Value = ModuleLoadStatusEnum.Failed;
                return;
            }
         }

        public void BeginScriptComponent(IScriptLiveComponent scriptComponent)
        {
            using (scriptTask.Progress.Push(new ProgressStep($"Init ScriptComponent: {scriptComponent}")))
            {
                // The component is added before its Initialize, so it already appears in
                // LiveComponents while it initializes.
                liveComponents.Add(scriptComponent);
                scriptComponent.Initialize(this);
            }
        }

        public void ShutdownScriptComponent(IScriptLiveComponent scriptComponent)
        {
            using (scriptTask.Progress.Push(new ProgressStep($"Shutdown ScriptComponent: {scriptComponent}")))
            {
                liveComponents.Remove(scriptComponent);
                // Terminate is called before Shutdown for a single component being removed.
                scriptComponent.Terminate();
                scriptComponent.Shutdown();
            }
        }

        public void Terminate()
        {
            // A pending initialization is only signalled here. DoInitialize checks the token after
            // its dependency wait.
            if (initTask != null && !initTask.IsCompleted)
            {
                initCancel.Cancel();
            }

            initTask = null;
            initCancel = null;
            sys.ModuleLoader.PopModuleNameMap(ModuleName, ModuleLoadedAsName);

            scriptTask.ConcludeReporting(true);

            // The loop runs over a copy, so the list is already empty while the callbacks run, and
            // changes they make to it do not disturb the loop.
            var lcs = liveComponents.ToList();
            liveComponents.Clear();
            lcs.ForEach(c => c.Terminate());
        }

        /// <summary>
        /// Does the same steps as Terminate but calls Shutdown on each component.
        /// </summary>
        public void Shutdown()
        {
            if (initTask != null && !initTask.IsCompleted)
            {
                initCancel.Cancel();
            }

            initTask = null;
            initCancel = null;
            sys.ModuleLoader.PopModuleNameMap(ModuleName, ModuleLoadedAsName);

            scriptTask.ConcludeReporting(true);

            var lcs = liveComponents.ToList();
            liveComponents.Clear();
            lcs.ForEach(c => c.Shutdown());
        }

        /// <summary>
        /// Parses strictly, so a syntax error throws. Returns the string-literal sources of the
        /// top-level import declarations in source order, or null if there are none.
        /// </summary>
        public static List<string> ParseModuleImports(string scriptText)
        {
            List<string> ret = null;

            var p = new Acornima.Parser(new Acornima.ParserOptions() {Tolerant = false});
            var module = p.ParseModule(scriptText);
            foreach (var c in module.ChildNodes)
            {
                switch (c.Type)
                {
                    case Acornima.Ast.NodeType.ImportDeclaration:
                        Acornima.Ast.ImportDeclaration importDeclaration = c as Acornima.Ast.ImportDeclaration;
                        if (importDeclaration != null)
                        {
                            var source = importDeclaration.Source;
                            if (source != null)
                            {
                                if (source.Kind == Acornima.TokenKind.StringLiteral)
                                {
                                    ret = ret ?? new List<string>();
                                    ret.Add(source.Value);
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }

            return ret;
        }

        public static List<string> ParseHoloscriptModuleRootImports(string scriptText)
        {
            // Maps each import specifier to a module name and drops the runtime module, which is
            // never waited on as a dependency.
            return ParseModuleImports(scriptText)?.Select(VelletraModuleLoader.ImportToModuleName).Where((s) => s != "@velletra/runtime").ToList();
        }

        /// <summary>
        /// Uses the same strict parse as ParseModuleImports and reports the parser's exception
        /// message instead of throwing.
        /// </summary>
        public static bool TestCompileScript(string script, out string errors)
        {
            try
            {
                var p = new Acornima.Parser(new Acornima.ParserOptions() {Tolerant = false});
                var module = p.ParseModule(script);
                errors = null;
                return true;
            }
            catch (System.Exception exc)
            {
                errors = exc.Message;
                return false;
            }
        }
    }
}
