/*
 * Wraps script-supplied generator callbacks as live script components that register a custom
 * generator function with the scripting system's generator factory set, keyed by a function id.
 * Each of the three variants (direct, stateful, web request) builds its factory once in the
 * constructor, with type metadata carrying the id, name and description. Initialize registers that
 * factory under ForType<T, TMeta>() and keeps the returned IDisposable. Shutdown disposes and
 * clears it, so a later Initialize registers again. Terminate does nothing, and Initialize does
 * nothing while a registration is held.
 */
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.HoloScript.Runtime.Web;
using Jint.Native;
using System;

namespace Velletra.HoloScript.RoomScriptingSystem.ScriptComponents.CustomGenerator
{
    /// <summary>
    /// Common base for the direct and stateful variants; the web request variant implements
    /// IScriptLiveComponent itself, so code that works through this base type does not see it.
    /// </summary>
    public abstract class CustomGeneratorScriptExec : IScriptLiveComponent
    {
        public abstract string FunctionId { get; }
        public abstract void Initialize(ILiveScript scriptContext);

        public abstract void Terminate();

        public abstract void Shutdown();
    }
    
    public class CustomGeneratorScriptExecDirect<T, TMeta> : CustomGeneratorScriptExec where TMeta : GeneratorMetadata
    {
        //Script rooted context
        private ScriptingSystem sys;
        /// <summary>
        /// Built once in the constructor and reused by every registration, so it lives as long as
        /// this component does, not just one Initialize/Shutdown cycle.
        /// </summary>
        private ScriptedCustomGeneratorFunctionDirect<T, TMeta> generatorFactory;
        
        //Idempotency
        private IDisposable generatorSetHook;

        //No idempotency issues
        public override string FunctionId { get; } //Not script-independent on its own, but will generate somewhat unique ID per-script (as same scripted stateful function might be used across two+ separate scripts independently)

        public CustomGeneratorScriptExecDirect(
            ScriptingSystem sys,
            string functionId,
            //Metadata
            string name,
            string description,
            
            //Script rooted contexts
            JsValue dependencies, Func<JsValue, T> generator, Func<TMeta, bool> assignability)
        {
            this.sys = sys;
            FunctionId = functionId;
            
            // The metadata Id is the same functionId that Initialize uses as the registration key,
            // so the registered function and its metadata always agree.
            generatorFactory = new ScriptedCustomGeneratorFunctionDirect<T, TMeta>(sys, generator, assignability, dependencies, 
                new GeneratorTypeMetadata()
                {
                    Id = functionId,
                    Name = name,
                    Description = description
                });
        }
        
        public override void Initialize(ILiveScript scriptContext)
        {
            // A non-null hook means the function is already registered; returning here stops a
            // repeated Initialize from defining the same FunctionId a second time without a
            // Shutdown in between.
            if (generatorSetHook != null)
                return;
            
            // The registration is scoped to both the value type and the metadata type; the
            // returned handle is the only way this class can undo it.
            generatorSetHook = sys.GeneratorFactorySet.ForType<T, TMeta>()
                .DefineCustomFunction(FunctionId, generatorFactory);
        }

        /// <summary>
        /// Registration survives Terminate; only Shutdown removes the function from the factory
        /// set.
        /// </summary>
        public override void Terminate()
        {
        }

        public override void Shutdown()
        {
            // The null-conditional makes Shutdown harmless before Initialize or when called twice.
            generatorSetHook?.Dispose();
            // Clearing the hook re-arms the guard in Initialize, so the component can be
            // registered again after a shutdown.
            generatorSetHook = null;
        }
    }
    
    
    public class CustomGeneratorScriptExecStateful<T, TMeta> : CustomGeneratorScriptExec where TMeta : GeneratorMetadata
    {
        //Script rooted context
        private ScriptingSystem sys;
        private ScriptedCustomGeneratorFunctionStateful<T, TMeta> generatorFactory;
        
        //Idempotency
        private IDisposable generatorSetHook;

        //No idempotency issues
        public override string FunctionId { get; } //Not script-independent on its own, but will generate somewhat unique ID per-script (as same scripted stateful function might be used across two+ separate scripts independently)

        /// <summary>
        /// The begin, generate and end callbacks are handed unchanged to the stateful factory,
        /// which takes assignability and dependencies before the metadata, unlike the direct
        /// variant's argument order.
        /// </summary>
        public CustomGeneratorScriptExecStateful(
            ScriptingSystem sys,
            string functionId,
            //Metadata
            string name,
            string description,
            
            //Script rooted contexts
            JsValue dependencies,
            Func<JsValue, PropertyId, Action<JsValue>, JsValue> beginFn, Func<JsValue, JsValue, T> generateFn, Action<JsValue> endFn, Func<TMeta, bool> assignability)
        {
            this.sys = sys;
            FunctionId = functionId;
            
            generatorFactory = new ScriptedCustomGeneratorFunctionStateful<T, TMeta>(sys, assignability, dependencies, 
                new GeneratorTypeMetadata()
                {
                    Id = functionId,
                    Name = name,
                    Description = description
                }, 
                beginFn, generateFn, endFn);
        }

        public override void Initialize(ILiveScript scriptContext)
        {
            if (generatorSetHook != null)
                return;
            
            // Same guarded, handle-keeping registration as the direct variant, under the same type
            // pair and id.
            generatorSetHook = sys.GeneratorFactorySet.ForType<T, TMeta>()
                .DefineCustomFunction(FunctionId, generatorFactory);
        }

        public override void Terminate()
        {
        }

        public override void Shutdown()
        {
            // Disposing the handle removes the stateful function; the factory object itself stays
            // and is reused if Initialize runs again.
            generatorSetHook?.Dispose();
            generatorSetHook = null;
        }
    }
    
    /// <summary>
    /// Not derived from CustomGeneratorScriptExec, so its members are plain interface
    /// implementations rather than overrides, but the register and unregister cycle is the same.
    /// </summary>
    public class CustomGeneratorScriptExecWebRequest<T, TMeta> : IScriptLiveComponent where TMeta : GeneratorMetadata
    {
        //Script rooted context
        private ScriptingSystem sys;
        private ScriptedCustomGeneratorFunctionWebRequest<T, TMeta> generatorFactory;
        
        //Idempotency
        private IDisposable generatorSetHook;

        //No idempotency issues
        public string FunctionId { get; } //Not script-independent on its own, but will generate somewhat unique ID per-script (as same scripted stateful function might be used across two+ separate scripts independently)

        public CustomGeneratorScriptExecWebRequest(
            ScriptingSystem sys,
            string functionId,
            //Metadata
            string name,
            string description,
            
            //Script rooted contexts
            JsValue dependencies, 
            Func<JsValue, WebRequestRequestInfo> buildRequest, 
            Func<JsValue, WebRequestResponse, WebRequestPolledInterpretation<T>> interpretResponse, 
            Func<TMeta, bool> assignability, 
            T defaultValue)
        {
            this.sys = sys;
            FunctionId = functionId;
            
            // Besides the request builder and response interpreter, the factory receives
            // defaultValue, passed last after the metadata.
            generatorFactory = new ScriptedCustomGeneratorFunctionWebRequest<T, TMeta>(sys, buildRequest, interpretResponse, assignability, dependencies, 
                new GeneratorTypeMetadata()
                {
                    Id = functionId,
                    Name = name,
                    Description = description
                }, defaultValue);
        }
        
        public void Initialize(ILiveScript scriptContext)
        {
            if (generatorSetHook != null)
                return;
            
            generatorSetHook = sys.GeneratorFactorySet.ForType<T, TMeta>()
                .DefineCustomFunction(FunctionId, generatorFactory);
        }

        public void Terminate()
        {
        }

        public void Shutdown()
        {
            // Same teardown as the other variants: dispose the registration if any, then clear it
            // so Initialize can register again.
            generatorSetHook?.Dispose();
            generatorSetHook = null;
        }
    }
}
