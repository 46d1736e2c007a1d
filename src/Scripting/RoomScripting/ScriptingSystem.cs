/*
 * Hosts one Jint engine for a session's room scripts, together with the services scripts reach
 * through it: communication, scheduling, properties, authority, web requests and tick hooks.
 * ModuleLoader is created before the engine because the engine's module options reference it, and
 * RuntimeImpl is built last from the finished engine. Module and REPL scripts are created against
 * this system and bind their messages to the shared debug report. They are also tracked, so
 * Shutdown can stop each one and clear the lists. Relative property ids resolve against the
 * runtime's current contextual property set.
 */
using Velletra.Base.Scheduler;
using Velletra.Comm;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.LiveApi;
using Velletra.Comm.LiveJournal;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.HoloScript.AuthoritySys;
using Velletra.HoloScript.Environment;
using Velletra.HoloScript.RoomScriptingSystem.ScriptComponents;
using Velletra.HoloScript.Runtime;
using Jint;
using Jint.Native;
using Jint.Native.Json;
using Jint.Native.Object;
using Jint.Runtime;
using Jint.Runtime.Debugger;
using Jint.Runtime.Interop;
using Jint.Runtime.Modules;
using System.Collections.Generic;
using Velletra.Base.Collections;
using Velletra.Base.ProcessSys;
using Velletra.Base.Settings;

namespace Velletra.HoloScript.RoomScriptingSystem
{
    public class ScriptingSystem : IContextualPropertyAccessor
    {
        /// <summary>
        /// Filled in the constructor with the environment's factory when it has one, followed by a
        /// core-only factory.
        /// </summary>
        public MultiTriggerFactory TriggerFactory { get; private set; } = new MultiTriggerFactory();
        /// <summary>
        /// Holds both module and REPL scripts so Shutdown reaches each of them.
        /// </summary>
        private List<ILiveScript> allLoadedScripts = new List<ILiveScript>();
        /// <summary>
        /// Keyed by the name Initialize returns; GetModuleStatus reads module status through this
        /// dictionary.
        /// </summary>
        private NotifyDictionary<string, ModuleScript> allModulesByUniqueLoadedName = new NotifyDictionary<string, ModuleScript>();

        public ISessionCommunication Comm { get; private set; }
        public IScheduler Scheduler { get; private set; }
        public ISessionCommunicationUserInfo UsersInfo { get; private set; }
        public LiveJournal LiveJournal { get; private set; }
        public PropertySetManager PropertiesRoot { get; private set; }
        public GeneratorFactorySet GeneratorFactorySet { get; private set; }
        public LiveOpsSystem LiveOpsSys { get; private set; }
        public IUserAuthorityManager AuthoritySys { get; private set; }
        private Jint.Engine engine;
        public VelletraRuntimeImpl RuntimeImpl { get; private set; }
        public MessagesReport DebugMessages { get; private set; }
        public TimeTickUpdateSystem TimeTickUpdateHooks { get; private set; }
        public ScriptedWebRequestQueue WebRequestQueue { get; private set; }
        public VelletraModuleLoader ModuleLoader { get; private set; }
        public IScriptingEnvironment ScriptEnvironment { get; private set; }

        public Jint.Engine Engine => engine;

        public ScriptingSystem(ISessionCommunication comm, ISessionCommunicationUserInfo userInfo, IScheduler scheduler, LiveJournal liveJournal, PropertySetManager propertiesRoot, LiveOpsSystem opsSys, IUserAuthorityManager authMgr, IScriptingEnvironment scriptEnv, GeneratorFactorySet factorySet)
        {
            Scheduler = scheduler;
            ScriptEnvironment = scriptEnv;
            this.Comm = comm;
            this.UsersInfo = userInfo;
            this.LiveJournal = liveJournal;
            this.PropertiesRoot = propertiesRoot;
            this.LiveOpsSys = opsSys;
            AuthoritySys = authMgr;
            GeneratorFactorySet = factorySet;

            if (scriptEnv?.TriggerFactory != null)
            {
                TriggerFactory.Factories.Add(scriptEnv.TriggerFactory);
            }
            TriggerFactory.Factories.Add(new CoreOnlyTriggerFactory());

            ModuleLoader = new VelletraModuleLoader(this);
            DebugMessages = new MessagesReport();
            TimeTickUpdateHooks = new TimeTickUpdateSystem(this);

            WebRequestQueue = new ScriptedWebRequestQueue(this);

            // UTC keeps script date handling independent of the host zone, and require is
            // registered through the module loader. System reflection is blocked for interop, and
            // the debugger runs stepping over with debugger statements ignored.
            engine = new Engine(new Options
            {
                TimeZone = System.TimeZoneInfo.Utc,
                Modules = { RegisterRequire = true, ModuleLoader = ModuleLoader },
                Interop = { AllowSystemReflection = false },
                Debugger = { Enabled = true, InitialStepMode = StepMode.Over, StatementHandling = DebuggerStatementHandling.Ignore },
            });
            RuntimeImpl = VelletraRuntimeModule.BuildRuntimeModule(Engine, this);
        }
        /// <summary>
        /// Imports a module only when given exactly one string argument; any other call yields
        /// undefined.
        /// </summary>
        private JsValue RequireFn(JsValue ths, JsValue[] args)
        {
            if (args.Length == 1 && args[0].IsString())
            {
                return Engine.Modules.Import(args[0].AsString());
            }
            return JsValue.Undefined;
        }

        /// <summary>
        /// Passes a single argument through UnwrapIfPromise; any other argument count yields
        /// undefined.
        /// </summary>
        private JsValue UnwrapFn(JsValue ths, JsValue[] args)
        {
            if (args.Length == 1)
            {
                return args[0].UnwrapIfPromise();
            }
            return JsValue.Undefined;
        }

        /// <summary>
        /// Messaging is bound before Initialize so messages raised during initialization reach
        /// DebugMessages. The script is registered under the name Initialize returns, which can
        /// differ from moduleName.
        /// </summary>
        public ILiveScript LoadAndExecuteModule(string script, string moduleName, string moduleVersion, IScriptInitiatorContext ctx)
        {
            var moduleScript = new ModuleScript(this, ctx, script, moduleName, moduleVersion);
            moduleScript.Messaging.BindWriterTo(DebugMessages);
            var loadedAsName = moduleScript.Initialize();
            allModulesByUniqueLoadedName.Add(loadedAsName, moduleScript);
            allLoadedScripts.Add(moduleScript);
            return moduleScript;
        }

        /// <summary>
        /// A name the loader cannot resolve becomes the key "", and a missing entry or null script
        /// reports NotPresent; e.g. an unloaded "foo" resolves to null, then "", then NotPresent.
        /// </summary>
        public IReadonlySetting<ModuleScript.ModuleLoadStatusEnum> GetModuleStatus(string moduleName)
        {
            var loadedAsName = ModuleLoader.GetDynamicResolvedLoadedModuleNameFor(moduleName);
            return new NotifyDictionaryValueSettingDynamic<string, ModuleScript>(allModulesByUniqueLoadedName, loadedAsName.Translating(v => v ?? ""), null)
                .SubSettingReadonly((ms) => ms?.ModuleStatus ?? new Setting<ModuleScript.ModuleLoadStatusEnum>(ModuleScript.ModuleLoadStatusEnum.NotPresent), ModuleScript.ModuleLoadStatusEnum.NotPresent);
        }

        /// <summary>
        /// REPL scripts are tracked for Shutdown but never enter the module dictionary, so they
        /// have no module status.
        /// </summary>
        public IReplScript OpenReplScript()
        {
            var ret = new ReplScript(this);
            ret.Messaging.BindWriterTo(DebugMessages);
            
            allLoadedScripts.Add(ret);
            
            return ret;
        }

        /// <summary>
        /// Each script is shut down before both collections are cleared, so later loads start from
        /// empty lists.
        /// </summary>
        public void Shutdown()
        {
            allLoadedScripts.ForEach(s => s.Shutdown());
            allLoadedScripts.Clear();
            allModulesByUniqueLoadedName.Clear();
        }

        /// <summary>
        /// Absolute ids pass through unchanged; relative ones resolve against the absolute id of
        /// the runtime's current contextual property set.
        /// </summary>
        public PropertyId ResolvePropertyId(PropertyId propId)
        {
            if (propId.IsAbsolute)
                return propId;
	        
            return PropertyId.Resolve(RuntimeImpl.ContextualPropertyContext.AbsoluteId, propId);
        }

        public PropertySetManager ContextualPropertyContext => RuntimeImpl.ContextualPropertyContext;
    }
}
