/*
 * Builds a VelletraRuntimeImpl for a Jint engine and registers the "@velletra/runtime" module,
 * whose exports expose that runtime object along with math, debug output, property and metadata
 * bindings. The same runtime instance is returned so the caller keeps a handle to the object that
 * scripts import.
 */
using Velletra.Comm.ScriptCore;
using Velletra.HoloScript.Runtime.Constants;
using Velletra.HoloScript.Runtime.PV;
using Velletra.HoloScript.RoomScriptingSystem;
using Jint;
using Jint.Runtime.Modules;

namespace Velletra.HoloScript.Runtime
{
    public static class VelletraRuntimeModule
    {
        public static VelletraRuntimeImpl BuildRuntimeModule(Engine e, ScriptingSystem ss)
        {
            var runtimeImpl = new VelletraRuntimeImpl(ss, e);

            e.Modules.Add("@velletra/runtime",
                b =>
                {
                    // The same instance is exported under both this name and "default", so a named
                    // import and a default import reach one object.
                    b.ExportObject("cav", runtimeImpl);
                    b.ExportObject("default", runtimeImpl);
                    MathBinding.SetupModule(b, e);
                    // A delegate is passed instead of the current ContextualMessager value, so the
                    // binding gets whatever value the property holds each time it invokes the
                    // delegate.
                    b.ExportObject("out", new DebugBindingT(() => runtimeImpl.ContextualMessager, e));
                    b.ExportValue("Properties", new PropertiesRuntimeProtobufConstants(e, false));
                    PropertyGenHelpers.InitModule(b, e);
                    SystemMetadataBinding.InitModule(b, e);
                    // One object serves both export names.
                    var pvBinding = new PropertyViewAnyPropertyValue(e);
                    b.ExportValue("PropertyView", pvBinding);
                    b.ExportValue("PropertyValue", pvBinding);
                    PropertyIdJs.InitModule(b, e);
                }
            );

            return runtimeImpl;
        }
    }
}
