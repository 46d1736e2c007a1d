/*
 * Exposes methods to the Jint script engine, each marked JsBindMethod, that let a running room
 * script declare and remove properties and register or remove custom value generators. Every
 * method works on the live components of sys.RuntimeImpl.ContextualScript. Declarations become
 * ScriptedPropertyDeclaration components. Direct generators become CustomGeneratorScriptExecDirect
 * components, and stateful ones go through registerGenericStatefulCustomGenerator. The typed
 * declare and register methods only wrap their arguments and forward them, so changes to how
 * declarations or generators start belong in declareProperty or in the shared registration call.
 * Removal looks up the first matching live component and passes it to ShutdownScriptComponent.
 */
using Velletra.Base.Math;
using Velletra.Comm.Prop;
using Velletra.HoloScript.RoomScriptingSystem.ScriptComponents.CustomGenerator;
using Velletra.HoloScript.RoomScriptingSystem.ScriptComponents.Decls;
using Jint.Native;
using Jint.Native.Function;
using Jint.Runtime.Descriptors;
using System;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JsonProp;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.StringProp;
using Velletra.Comm.Prop.TransformProp;
using Velletra.Comm.Prop.VectorProp;
using Jint.Native.Object;
using System.Collections.Generic;
using Velletra.HoloScript.RoomScriptingSystem.ScriptComponents;
using System.Linq;
using System.Text.Json.Nodes;
using ScalarGeneratorMetadata = Velletra.Comm.Comm.LiveTypes.ScalarGeneratorMetadata;
using VectorGeneratorMetadata = Velletra.Comm.Comm.LiveTypes.VectorGeneratorMetadata;
using ColorGeneratorMetadata = Velletra.Comm.Comm.LiveTypes.ColorGeneratorMetadata;
using StringGeneratorMetadata = Velletra.Comm.Comm.LiveTypes.StringGeneratorMetadata;
using LinkGeneratorMetadata = Velletra.Comm.Comm.LiveTypes.LinkGeneratorMetadata;
using BooleanGeneratorMetadata = Velletra.Comm.Comm.LiveTypes.BooleanGeneratorMetadata;
using JsonGeneratorMetadata = Velletra.Comm.Comm.LiveTypes.JsonGeneratorMetadata;
using TransformGeneratorMetadata = Velletra.Comm.Comm.LiveTypes.TransformGeneratorMetadata;
using ScalarProp = Velletra.Comm.Prop.ScalarProp;
using VectorProp = Velletra.Comm.Prop.VectorProp;
using ColorProp = Velletra.Comm.Prop.ColorProp;
using StringProp = Velletra.Comm.Prop.StringProp;
using LinkProp = Velletra.Comm.Prop.LinkProp;
using BoolProp = Velletra.Comm.Prop.BoolProp;
using JsonProp = Velletra.Comm.Prop.JsonProp;
using TransformProp = Velletra.Comm.Prop.TransformProp;

namespace Velletra.HoloScript.Runtime.Prop
{
    /// <summary>
    /// a container used in the scripting system that exists solely to contain properties that only run when scripts are being run
    /// </summary>
    [JsBindObject]
    public partial class RuntimeProperties : ObjectInstance
    {
        private List<JsValue> keys;
        /// <summary>
        /// Supplies the engine and the contextual script whose live components every method here
        /// reads and changes; the constructor below sets it.
        /// </summary>
        private readonly RoomScriptingSystem.ScriptingSystem sys;

        /// <summary>
        /// Passes sys.Engine to this class's engine-taking constructor before storing sys. The
        /// object instance is therefore bound to the same engine that the Json registration methods
        /// use for ToJson.
        /// </summary>
        public RuntimeProperties(RoomScriptingSystem.ScriptingSystem sys) : this(sys.Engine)
        {
            this.sys = sys;
        }

        /// <summary>
        /// Create-or-update entry point for declarations. If a live ScriptedPropertyDeclaration
        /// already applies to propId, only its declaration is replaced; otherwise a new component
        /// is started. Two calls with the same id and different decls therefore leave the first
        /// call's component carrying the second decl rather than two components.
        /// </summary>
        [JsBindMethod]
        public void declareProperty(PropertyId propId, AnyPropertyDeclaration decl)
        {
            // The match is decided by AppliesToPropertyId rather than by comparing ids here.
            // FirstOrDefault means only the first matching component is ever updated.
            var declCmp = sys.RuntimeImpl.ContextualScript.LiveComponents.OfType<ScriptedPropertyDeclaration>().FirstOrDefault(spd => spd.AppliesToPropertyId(propId));
            if (declCmp == null)
                sys.RuntimeImpl.ContextualScript.BeginScriptComponent(new ScriptedPropertyDeclaration(sys, propId, decl));
            else
                declCmp.UpdateDeclaration(decl);
        }

        /// <summary>
        /// Wraps the scalar declaration in an AnyPropertyDeclaration with only the Scalar slot
        /// filled and forwards it. Scalar declarations then share declareProperty's
        /// create-or-update behaviour, and the typed methods below do the same for their own slot.
        /// </summary>
        [JsBindMethod]
        public void declareScalarProperty(PropertyId propId, ScalarPropertyDeclaration decl) => declareProperty(propId, new()
        {
            Scalar = decl
        });

        [JsBindMethod]
        public void declareVectorProperty(PropertyId propId, VectorPropertyDeclaration decl) => declareProperty(propId, new()
        {
            Vector = decl
        });

        [JsBindMethod]
        public void declareStringProperty(PropertyId propId, StringPropertyDeclaration decl) => declareProperty(propId, new()
        {
            String = decl
        });

        [JsBindMethod]
        public void declareColorProperty(PropertyId propId, ColorPropertyDeclaration decl) => declareProperty(propId, new()
        {
            Color = decl
        });

        /// <summary>
        /// Fills only the Boolean slot, so a later declareBooleanProperty for the same id replaces
        /// the whole declaration held by the existing component.
        /// </summary>
        [JsBindMethod]
        public void declareBooleanProperty(PropertyId propId, BooleanPropertyDeclaration decl) => declareProperty(propId, new()
        {
            Boolean = decl
        });

        [JsBindMethod]
        public void declareLinkProperty(PropertyId propId, LinkPropertyDeclaration decl) => declareProperty(propId, new()
        {
            Link = decl
        });

        [JsBindMethod]
        public void declareJsonProperty(PropertyId propId, JsonPropertyDeclaration decl) => declareProperty(propId, new()
        {
            Json = decl
        });

        /// <summary>
        /// Fills only the Transform slot; like every typed variant it never starts a component
        /// itself.
        /// </summary>
        [JsBindMethod]
        public void declareTransformProperty(PropertyId propId, TransformPropertyDeclaration decl) => declareProperty(propId, new()
        {
            Transform = decl
        });

        /// <summary>
        /// Counterpart of declareProperty. It finds the first live declaration component that
        /// applies to propId and shuts it down, and an id with no declaration is ignored without
        /// error.
        /// </summary>
        [JsBindMethod]
        public void undeclareProperty(PropertyId propId)
        {
            var declCmp = sys.RuntimeImpl.ContextualScript.LiveComponents.OfType<ScriptedPropertyDeclaration>().FirstOrDefault(spd => spd.AppliesToPropertyId(propId));
            if (declCmp != null)
                sys.RuntimeImpl.ContextualScript.ShutdownScriptComponent(declCmp);
        }

        /// <summary>
        /// Removes a generator by its functionId. Only the first live CustomGeneratorScriptExec
        /// whose FunctionId equals the argument (ordinal string ==) is shut down, and an unknown id
        /// does nothing.
        /// </summary>
        [JsBindMethod]
        public void unregisterCustomGenerator(string functionId)
        {
            // The type test and the id test sit in one predicate, so components of other types are
            // skipped even if they expose a similar id.
            var cmp = sys.RuntimeImpl.ContextualScript.LiveComponents.FirstOrDefault(c => c is CustomGeneratorScriptExec cgc && cgc.FunctionId == functionId);
            if (cmp != null)
                sys.RuntimeImpl.ContextualScript.ShutdownScriptComponent(cmp);
        }


        // Atomic Custom Generator Registration //////////////////////////////////////
        [JsBindMethod] public void registerScalarCustomGenerator(string functionId, string name, string description, JsValue dependencies, Func<JsValue, double> generator, Func<ScalarGeneratorMetadata, bool> assignability = null)
            => sys.RuntimeImpl.ContextualScript.BeginScriptComponent(new CustomGeneratorScriptExecDirect<double, ScalarProp.ScalarGeneratorMetadata>(sys, functionId, name, description, dependencies, generator, (pbMeta) =>
            {
                // Adapter from the component's metadata type to the LiveTypes metadata the script
                // sees: ToPb() converts it, then the script callback decides. With no
                // assignability callback the adapter answers false for every metadata, and the
                // short-circuit keeps ToPb() from running in that case.
                return assignability is not null && assignability(pbMeta.ToPb());
            }));
        /// <summary>
        /// Each direct registration starts a new component at once. The script's generator delegate
        /// is passed through unchanged, so the Float4 it returns goes straight to the component.
        /// </summary>
        [JsBindMethod] public void registerVectorCustomGenerator(string functionId, string name, string description, JsValue dependencies, Func<JsValue, Float4> generator, Func<VectorGeneratorMetadata, bool> assignability = null)
            => sys.RuntimeImpl.ContextualScript.BeginScriptComponent(new CustomGeneratorScriptExecDirect<Float4, VectorProp.VectorGeneratorMetadata>(sys, functionId, name, description, dependencies, generator, (pbMeta) =>
            {
                return assignability is not null && assignability(pbMeta.ToPb());
            }));
        /// <summary>
        /// Same pattern with Color4F as the value type and the color metadata pair for the
        /// assignability conversion.
        /// </summary>
        [JsBindMethod] public void registerColorCustomGenerator(string functionId, string name, string description, JsValue dependencies, Func<JsValue, Color4F> generator, Func<ColorGeneratorMetadata, bool> assignability = null)
            => sys.RuntimeImpl.ContextualScript.BeginScriptComponent(new CustomGeneratorScriptExecDirect<Color4F, ColorProp.ColorGeneratorMetadata>(sys, functionId, name, description, dependencies, generator, (pbMeta) =>
            {
                return assignability is not null && assignability(pbMeta.ToPb());
            }));
        /// <summary>
        /// String generator registration; the delegate's string result is used directly with no
        /// conversion.
        /// </summary>
        [JsBindMethod] public void registerStringCustomGenerator(string functionId, string name, string description, JsValue dependencies, Func<JsValue, string> generator, Func<StringGeneratorMetadata, bool> assignability = null)
            => sys.RuntimeImpl.ContextualScript.BeginScriptComponent(new CustomGeneratorScriptExecDirect<string, StringProp.StringGeneratorMetadata>(sys, functionId, name, description, dependencies, generator, (pbMeta) =>
            {
                return assignability is not null && assignability(pbMeta.ToPb());
            }));
        /// <summary>
        /// A link generator's delegate returns a PropertyId, so the generated value refers to
        /// another property rather than holding data itself.
        /// </summary>
        [JsBindMethod] public void registerLinkCustomGenerator(string functionId, string name, string description, JsValue dependencies, Func<JsValue, PropertyId> generator, Func<LinkGeneratorMetadata, bool> assignability = null)
            => sys.RuntimeImpl.ContextualScript.BeginScriptComponent(new CustomGeneratorScriptExecDirect<PropertyId, LinkProp.LinkGeneratorMetadata>(sys, functionId, name, description, dependencies, generator, (pbMeta) =>
            {
                return assignability is not null && assignability(pbMeta.ToPb());
            }));
        /// <summary>
        /// Boolean generator registration; the adapter below returns false when assignability is
        /// omitted, as in the other registrations.
        /// </summary>
        [JsBindMethod] public void registerBooleanCustomGenerator(string functionId, string name, string description, JsValue dependencies, Func<JsValue, bool> generator, Func<BooleanGeneratorMetadata, bool> assignability = null)
            => sys.RuntimeImpl.ContextualScript.BeginScriptComponent(new CustomGeneratorScriptExecDirect<bool, BoolProp.BooleanGeneratorMetadata>(sys, functionId, name, description, dependencies, generator, (pbMeta) =>
            {
                return assignability is not null && assignability(pbMeta.ToPb());
            }));
        /// <summary>
        /// The script's generator returns a JsValue, so it is wrapped in a lambda that converts
        /// each result with ToJson(sys.Engine). That conversion makes the component's value type
        /// JsonObject instead of JsValue, and it runs on every invocation rather than once at
        /// registration.
        /// </summary>
        [JsBindMethod] public void registerJsonCustomGenerator(string functionId, string name, string description, JsValue dependencies, Func<JsValue, JsValue> generator, Func<JsonGeneratorMetadata, bool> assignability = null)
            => sys.RuntimeImpl.ContextualScript.BeginScriptComponent(new CustomGeneratorScriptExecDirect<JsonObject, JsonProp.JsonGeneratorMetadata>(sys, functionId, name, description, dependencies, (jsv) => generator(jsv).ToJson(sys.Engine), (pbMeta) =>
            {
                return assignability is not null && assignability(pbMeta.ToPb());
            }));
        /// <summary>
        /// Same shape as the other direct registrations, with TransformComplete as the value type
        /// passed straight through.
        /// </summary>
        [JsBindMethod] public void registerTransformCustomGenerator(string functionId, string name, string description, JsValue dependencies, Func<JsValue, TransformComplete> generator, Func<TransformGeneratorMetadata, bool> assignability = null)
            => sys.RuntimeImpl.ContextualScript.BeginScriptComponent(new CustomGeneratorScriptExecDirect<TransformComplete, TransformProp.TransformGeneratorMetadata>(sys, functionId, name, description, dependencies, generator, (pbMeta) =>
            {
                return assignability is not null && assignability(pbMeta.ToPb());
            }));


        // Atomic Stateful Custom Generator Registration //////////////////////////////////////
        [JsBindMethod]
        public void registerScalarStatefulCustomGenerator(string functionId, string name, string description, JsValue dependencies, Func<JsValue, PropertyId, JsValue, JsValue> beginRaw, Func<JsValue, JsValue, double> generator, Action<JsValue> end, Func<ScalarGeneratorMetadata, bool> assignability = null) =>
            registerGenericStatefulCustomGenerator<double, ScalarProp.ScalarGeneratorMetadata>(functionId, name, description, dependencies, beginRaw, generator, end, (pbMeta) =>
            {
                // Forwards to registerGenericStatefulCustomGenerator with the value and metadata
                // types fixed. beginRaw takes a JsValue, a PropertyId and a JsValue and returns a
                // JsValue, generator takes two JsValues, and end takes one. The assignability
                // adapter behaves as in the direct registrations.
                return assignability is not null && assignability(pbMeta.ToPb());
            });
        /// <summary>
        /// String stateful variant; beginRaw, generator and end are forwarded as given.
        /// </summary>
        [JsBindMethod]
        public void registerStringStatefulCustomGenerator(string functionId, string name, string description, JsValue dependencies, Func<JsValue, PropertyId, JsValue, JsValue> beginRaw, Func<JsValue, JsValue, string> generator, Action<JsValue> end, Func<StringGeneratorMetadata, bool> assignability = null) =>
            registerGenericStatefulCustomGenerator<string, StringProp.StringGeneratorMetadata>(functionId, name, description, dependencies, beginRaw, generator, end, (pbMeta) =>
            {
                return assignability is not null && assignability(pbMeta.ToPb());
            });
        /// <summary>
        /// Link stateful variant; each generator call yields a PropertyId, as in
        /// registerLinkCustomGenerator.
        /// </summary>
        [JsBindMethod]
        public void registerLinkStatefulCustomGenerator(string functionId, string name, string description, JsValue dependencies, Func<JsValue, PropertyId, JsValue, JsValue> beginRaw, Func<JsValue, JsValue, PropertyId> generator, Action<JsValue> end, Func<LinkGeneratorMetadata, bool> assignability = null) =>
            registerGenericStatefulCustomGenerator<PropertyId, LinkProp.LinkGeneratorMetadata>(functionId, name, description, dependencies, beginRaw, generator, end, (pbMeta) =>
            {
                return assignability is not null && assignability(pbMeta.ToPb());
            });
        /// <summary>
        /// Vector stateful variant with Float4 results forwarded unchanged.
        /// </summary>
        [JsBindMethod]
        public void registerVectorStatefulCustomGenerator(string functionId, string name, string description, JsValue dependencies, Func<JsValue, PropertyId, JsValue, JsValue> beginRaw, Func<JsValue, JsValue, Float4> generator, Action<JsValue> end, Func<VectorGeneratorMetadata, bool> assignability = null) =>
            registerGenericStatefulCustomGenerator<Float4, VectorProp.VectorGeneratorMetadata>(functionId, name, description, dependencies, beginRaw, generator, end, (pbMeta) =>
            {
                return assignability is not null && assignability(pbMeta.ToPb());
            });
        /// <summary>
        /// Color stateful variant with Color4F results forwarded unchanged.
        /// </summary>
        [JsBindMethod]
        public void registerColorStatefulCustomGenerator(string functionId, string name, string description, JsValue dependencies, Func<JsValue, PropertyId, JsValue, JsValue> beginRaw, Func<JsValue, JsValue, Color4F> generator, Action<JsValue> end, Func<ColorGeneratorMetadata, bool> assignability = null) =>
            registerGenericStatefulCustomGenerator<Color4F, ColorProp.ColorGeneratorMetadata>(functionId, name, description, dependencies, beginRaw, generator, end, (pbMeta) =>
            {
                return assignability is not null && assignability(pbMeta.ToPb());
            });
        /// <summary>
        /// Boolean stateful variant; with assignability omitted the adapter answers false for any
        /// metadata.
        /// </summary>
        [JsBindMethod]
        public void registerBooleanStatefulCustomGenerator(string functionId, string name, string description, JsValue dependencies, Func<JsValue, PropertyId, JsValue, JsValue> beginRaw, Func<JsValue, JsValue, bool> generator, Action<JsValue> end, Func<BooleanGeneratorMetadata, bool> assignability = null) =>
            registerGenericStatefulCustomGenerator<bool, BoolProp.BooleanGeneratorMetadata>(functionId, name, description, dependencies, beginRaw, generator, end, (pbMeta) =>
            {
                return assignability is not null && assignability(pbMeta.ToPb());
            });
        /// <summary>
        /// The two-argument generator is wrapped so its JsValue result is converted by
        /// ToJson(sys.Engine) on each call. This matches the JsonObject value type, while beginRaw
        /// and end still deal only in JsValue.
        /// </summary>
        [JsBindMethod]
        public void registerJsonStatefulCustomGenerator(string functionId, string name, string description, JsValue dependencies, Func<JsValue, PropertyId, JsValue, JsValue> beginRaw, Func<JsValue, JsValue, JsValue> generator, Action<JsValue> end, Func<JsonGeneratorMetadata, bool> assignability = null) =>
            registerGenericStatefulCustomGenerator<JsonObject, JsonProp.JsonGeneratorMetadata>(functionId, name, description, dependencies, beginRaw, (v, d) => generator(v, d).ToJson(sys.Engine), end, (pbMeta) =>
            {
                // Same null-safe adapter as the other registrations, converting JsonProp metadata
                // with ToPb() before the script callback sees it.
                return assignability is not null && assignability(pbMeta.ToPb());
            });
    }
}
