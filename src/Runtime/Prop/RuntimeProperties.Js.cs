/*
 * Exposes a fixed, read-only set of property-declaration and custom-generator registration
 * functions to Jint scripts as one object. Get and GetOwnProperty match a requested name against a
 * hard-coded list and return a function or descriptor that is created on first use and then
 * cached. Writes are refused: Set returns false and SetOwnProperty throws. Registering a stateful
 * transform generator converts the assignability check to the Prop-side metadata type. A generic
 * helper then wraps the begin, generator and end callbacks so each runs under a setup-live context
 * state tied to the script that registered it. The wrapped callbacks go to a new
 * CustomGeneratorScriptExecStateful, started as a script component.
 */
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.TransformProp;
using Velletra.HoloScript.Runtime;
using Velletra.HoloScript.RoomScriptingSystem.ScriptComponents.CustomGenerator;
using Jint.Native;
using Jint.Native.Function;
using Jint.Native.Object;
using Jint.Runtime;
using Jint.Runtime.Descriptors;
using Jint.Runtime.Interop;
using System;
using System.Collections.Generic;


namespace Velletra.HoloScript.Runtime.Prop
{
    public partial class RuntimeProperties : ObjectInstance
    {
        /// <summary>
        /// Custom generator, where user can implement generator to implement interpolator behaviors
        /// </summary>
        /// <param name="functionId">Unique id represent the generator</param>
        /// <param name="name">user friendly name</param>
        /// <param name="description">description on the function</param>
        /// <param name="dependencies">dependency using to run condition </param>
        /// <param name="beginRaw">lamda when generator start</param>
        /// <param name="generator">lamda represent the inline generator</param>
        /// <param name="end">lamda when generator end</param>
        /// <param name="assignability">optional check whether the generator can be assigned</param>
        [JsBindMethod]
        public void registerTransformStatefulCustomGenerator(
            string functionId,
            string name,
            string description,
            JsValue dependencies,
            Func<JsValue, PropertyId, JsValue, JsValue> beginRaw,
            Func<JsValue, JsValue, TransformComplete> generator,
            Action<JsValue> end,
            Func<Velletra.Comm.Comm.LiveTypes.TransformGeneratorMetadata, bool> assignability = null)
        {
            // Turns the script-facing check on LiveTypes metadata into one on Prop metadata,
            // converting each call's argument with ToPb. The wrapper itself is never null. When no
            // assignability callback was passed, the null-conditional yields null and the ?? turns
            // it into false, so a missing check counts as "not assignable" rather than being
            // skipped.
            var mappedAssignability = new Func<Velletra.Comm.Prop.TransformProp.TransformGeneratorMetadata, bool>(pbMeta => assignability?.Invoke(pbMeta.ToPb()) ?? false);
            // Closes the generic helper over TransformComplete, so whatever the script generator
            // returns is passed through as the generator result with no further conversion.
            registerGenericStatefulCustomGenerator<TransformComplete, Velletra.Comm.Prop.TransformProp.TransformGeneratorMetadata>(functionId, name, description, dependencies, beginRaw, generator, end, mappedAssignability);
        }


        /// <summary>
        /// Shared by the typed registration entry points. It changes no callback's arguments or
        /// results; it only wraps each one so it runs under the right context state. TMetadata must
        /// derive from GeneratorMetadata, which ties the assignability predicate to the metadata
        /// type that CustomGeneratorScriptExecStateful expects.
        /// </summary>
        private void registerGenericStatefulCustomGenerator<T, TMetadata>(string functionId, string name, string description, JsValue dependencies,
                                                                                   Func<JsValue, PropertyId, JsValue, JsValue> beginRaw,
                                                                                   Func<JsValue, JsValue, T> generator, Action<JsValue> end,
                                                                                   Func<TMetadata, bool> mappedAssignability = null)
            where TMetadata : GeneratorMetadata
        {
            // Captures the script that is current when registration happens. The callbacks below
            // may run much later, when ContextualScript could point elsewhere, so each wrapper
            // pushes state for this captured script instead of reading ContextualScript again.
            var curScript = sys.RuntimeImpl.ContextualScript;

            // Adapts beginRaw, which takes a JsValue hook, to a signature whose third argument is
            // a CLR Action. The Action is wrapped in a callable JS function, so the script's begin
            // callback receives something it can invoke directly.
            var begin = new Func<JsValue, PropertyId, Action<JsValue>, JsValue>((v, ctx, hook) =>
            {
                // The JS-visible hook ignores its this value and forwards only the first argument
                // to the CLR Action, always returning undefined to the script.
                var hookFunc = new ClrFunction(Engine, "hook", (value, values) =>
                {
                    // The hook pushes its own context state because the script may call it after
                    // begin has returned. By then the state pushed for the begin call has already
                    // been disposed.
                    using var _ = sys.RuntimeImpl.PushContextState(new VelletraRuntimeImplContextualStateForSetupLive(), curScript); //Ctx state for compiling a live script
                    hook(values[0]);
                    return JsValue.Undefined;
                });
                // Scoped to the begin lambda, so the state stays pushed for the whole beginRaw
                // call and is popped when the lambda returns or throws. Creating hookFunc above
                // needs no such state.
                using var _ = sys.RuntimeImpl.PushContextState(new VelletraRuntimeImplContextualStateForSetupLive(), curScript);

                return beginRaw(v, ctx, hookFunc);

            });
            // Per-evaluation wrapper. Every call pushes a fresh setup-live state for the captured
            // script, runs the user generator, and pops the state through the using declaration
            // even if the generator throws.
            var generatorRaw = new Func<JsValue, JsValue, T>((v, ctx) =>
                {
                    using var _ = sys.RuntimeImpl.PushContextState(new VelletraRuntimeImplContextualStateForSetupLive(), curScript); //Ctx state for compiling a live script
                    return generator(v, ctx);
                });

            // Wraps the end callback the same way, so teardown code also runs attributed to the
            // registering script.
            var endRaw = new Action<JsValue>((v) =>
            {
                using var _ = sys.RuntimeImpl.PushContextState(new VelletraRuntimeImplContextualStateForSetupLive(), curScript); //Ctx state for compiling a live script
                end(v);
            });



            // Runs synchronously during registration, so ContextualScript here is the same script
            // captured in curScript. The new stateful executor receives the wrapped callbacks
            // rather than the raw ones, plus the assignability predicate, which may be null when
            // called from a path that passes none.
            sys.RuntimeImpl.ContextualScript.BeginScriptComponent(
                new CustomGeneratorScriptExecStateful<T, TMetadata>(sys,
                functionId, name, description, dependencies, 
                begin,
                generatorRaw, 
                endRaw,
                mappedAssignability));
        }

        /// <summary>
        /// Passes the engine to ObjectInstance. All exposed functions are built lazily from Engine
        /// later, so construction allocates nothing else.
        /// </summary>
        public RuntimeProperties(Jint.Engine eng) : base(eng)
        {
        }

        /// <summary>
        /// Installs a fresh instance as a global named RuntimeProperties. Each call creates a new
        /// object with its own cached functions and descriptors.
        /// </summary>
        public static void InitStatic(Jint.Engine e)
        {
            e.SetValue("RuntimeProperties", new RuntimeProperties(e));
        }
        /// <summary>
        /// Module counterpart of InitStatic: exports a new instance under the same name instead of
        /// setting a global.
        /// </summary>
        public static void InitModule(Jint.Runtime.Modules.ModuleBuilder mb, Jint.Engine e)
        {
            mb.ExportValue("RuntimeProperties", new RuntimeProperties(e));
        }

        /// <summary>
        /// Answers every lookup from the fixed name list alone and never calls the base Get, so
        /// nothing is inherited from a prototype. Any unlisted name yields undefined. "toJSON"
        /// returns the object itself, yet it is absent from GetOwnProperty and GetOwnPropertyKeys,
        /// so it can be read but is not listed as an own property.
        /// </summary>
        public override JsValue Get(JsValue property, JsValue receiver)
        {
            if (property == "declareProperty") return __declareProperty;
            if (property == "declareScalarProperty") return __declareScalarProperty;
            if (property == "declareVectorProperty") return __declareVectorProperty;
            if (property == "declareStringProperty") return __declareStringProperty;
            if (property == "declareColorProperty") return __declareColorProperty;
            if (property == "declareBooleanProperty") return __declareBooleanProperty;
            if (property == "declareLinkProperty") return __declareLinkProperty;
            if (property == "declareJsonProperty") return __declareJsonProperty;
            if (property == "declareTransformProperty") return __declareTransformProperty;
            if (property == "undeclareProperty") return __undeclareProperty;
            if (property == "unregisterCustomGenerator") return __unregisterCustomGenerator;
            if (property == "registerScalarCustomGenerator") return __registerScalarCustomGenerator;
            if (property == "registerVectorCustomGenerator") return __registerVectorCustomGenerator;
            if (property == "registerColorCustomGenerator") return __registerColorCustomGenerator;
            if (property == "registerStringCustomGenerator") return __registerStringCustomGenerator;
            if (property == "registerLinkCustomGenerator") return __registerLinkCustomGenerator;
            if (property == "registerBooleanCustomGenerator") return __registerBooleanCustomGenerator;
            if (property == "registerJsonCustomGenerator") return __registerJsonCustomGenerator;
            if (property == "registerTransformCustomGenerator") return __registerTransformCustomGenerator;
            if (property == "registerScalarStatefulCustomGenerator") return __registerScalarStatefulCustomGenerator;
            if (property == "registerStringStatefulCustomGenerator") return __registerStringStatefulCustomGenerator;
            if (property == "registerLinkStatefulCustomGenerator") return __registerLinkStatefulCustomGenerator;
            if (property == "registerVectorStatefulCustomGenerator") return __registerVectorStatefulCustomGenerator;
            if (property == "registerColorStatefulCustomGenerator") return __registerColorStatefulCustomGenerator;
            if (property == "registerBooleanStatefulCustomGenerator") return __registerBooleanStatefulCustomGenerator;
            if (property == "registerJsonStatefulCustomGenerator") return __registerJsonStatefulCustomGenerator;
            if (property == "registerTransformStatefulCustomGenerator") return __registerTransformStatefulCustomGenerator;
            if (property == "toJSON") return this;
            return Undefined;
        }

        /// <summary>
        /// Every assignment reports failure and stores nothing, so scripts cannot replace or add
        /// members.
        /// </summary>
        public override bool Set(JsValue property, JsValue value, JsValue receiver) => false;
        /// <summary>
        /// Mirrors Get name for name, but returns descriptors instead of values. Unknown names,
        /// including "toJSON", get PropertyDescriptor.Undefined. Adding a member means updating
        /// Get, this method, the key list and the lazy properties together, or enumeration and
        /// lookup will disagree.
        /// </summary>
        public override PropertyDescriptor GetOwnProperty(JsValue property)
        {
            if (property == "declareProperty") return __declareProperty_property;
            if (property == "declareScalarProperty") return __declareScalarProperty_property;
            if (property == "declareVectorProperty") return __declareVectorProperty_property;
            if (property == "declareStringProperty") return __declareStringProperty_property;
            if (property == "declareColorProperty") return __declareColorProperty_property;
            if (property == "declareBooleanProperty") return __declareBooleanProperty_property;
            if (property == "declareLinkProperty") return __declareLinkProperty_property;
            if (property == "declareJsonProperty") return __declareJsonProperty_property;
            if (property == "declareTransformProperty") return __declareTransformProperty_property;
            if (property == "undeclareProperty") return __undeclareProperty_property;
            if (property == "unregisterCustomGenerator") return __unregisterCustomGenerator_property;
            if (property == "registerScalarCustomGenerator") return __registerScalarCustomGenerator_property;
            if (property == "registerVectorCustomGenerator") return __registerVectorCustomGenerator_property;
            if (property == "registerColorCustomGenerator") return __registerColorCustomGenerator_property;
            if (property == "registerStringCustomGenerator") return __registerStringCustomGenerator_property;
            if (property == "registerLinkCustomGenerator") return __registerLinkCustomGenerator_property;
            if (property == "registerBooleanCustomGenerator") return __registerBooleanCustomGenerator_property;
            if (property == "registerJsonCustomGenerator") return __registerJsonCustomGenerator_property;
            if (property == "registerTransformCustomGenerator") return __registerTransformCustomGenerator_property;
            if (property == "registerScalarStatefulCustomGenerator") return __registerScalarStatefulCustomGenerator_property;
            if (property == "registerStringStatefulCustomGenerator") return __registerStringStatefulCustomGenerator_property;
            if (property == "registerLinkStatefulCustomGenerator") return __registerLinkStatefulCustomGenerator_property;
            if (property == "registerVectorStatefulCustomGenerator") return __registerVectorStatefulCustomGenerator_property;
            if (property == "registerColorStatefulCustomGenerator") return __registerColorStatefulCustomGenerator_property;
            if (property == "registerBooleanStatefulCustomGenerator") return __registerBooleanStatefulCustomGenerator_property;
            if (property == "registerJsonStatefulCustomGenerator") return __registerJsonStatefulCustomGenerator_property;
            if (property == "registerTransformStatefulCustomGenerator") return __registerTransformStatefulCustomGenerator_property;
            return PropertyDescriptor.Undefined;
        }
        /// <summary>
        /// Blocks defining new own properties. This turns attempts that reach this path into an
        /// exception, unlike Set, which quietly returns false.
        /// </summary>
        protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc) => throw new InvalidOperationException("Instance does not support setting new properties.");
        /// <summary>
        /// Builds the key list once and caches it in keys for later calls. The types filter is
        /// ignored, so the same string names come back whether strings, symbols or both are asked
        /// for, and no symbol key is ever listed.
        /// </summary>
        public override List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol) => keys ?? (keys = new List<JsValue>
        {
                    "declareProperty",
                    "declareScalarProperty",
                    "declareVectorProperty",
                    "declareStringProperty",
                    "declareColorProperty",
                    "declareBooleanProperty",
                    "declareLinkProperty",
                    "declareJsonProperty",
                    "declareTransformProperty",
                    "undeclareProperty",
                    "unregisterCustomGenerator",
                    "registerScalarCustomGenerator",
                    "registerVectorCustomGenerator",
                    "registerColorCustomGenerator",
                    "registerStringCustomGenerator",
                    "registerLinkCustomGenerator",
                    "registerBooleanCustomGenerator",
                    "registerJsonCustomGenerator",
                    "registerTransformCustomGenerator",
                    "registerScalarStatefulCustomGenerator",
                    "registerStringStatefulCustomGenerator",
                    "registerLinkStatefulCustomGenerator",
                    "registerVectorStatefulCustomGenerator",
                    "registerColorStatefulCustomGenerator",
                    "registerBooleanStatefulCustomGenerator",
                    "registerJsonStatefulCustomGenerator",
                    "registerTransformStatefulCustomGenerator",
                });

        #region Properties

        /// <summary>
        /// Each exposed function is created on first access, wrapping the matching FunctionImpl
        /// method, and then cached in its backing field. The same ClrFunction instance is returned
        /// on every later Get, so identity comparisons in scripts hold.
        /// </summary>
        private Function __declareProperty => __declareProperty_backingField ?? (
                __declareProperty_backingField = new ClrFunction(Engine, "declareProperty", declarePropertyFunctionImpl));

        /// <summary>
        /// The descriptor reuses the cached function as its value. The flags make it non-writable,
        /// enumerable and configurable, so it shows up in enumeration but cannot be reassigned
        /// through the descriptor.
        /// </summary>
        private PropertyDescriptor __declareProperty_property => __declareProperty_property_backingField ?? (
                __declareProperty_property_backingField = new PropertyDescriptor(__declareProperty, false, true, true));

        /// <summary>
        /// Same lazy function-and-descriptor pair as declareProperty, backed by
        /// declareScalarPropertyFunctionImpl.
        /// </summary>
        private Function __declareScalarProperty => __declareScalarProperty_backingField ?? (
                __declareScalarProperty_backingField = new ClrFunction(Engine, "declareScalarProperty", declareScalarPropertyFunctionImpl));

        private PropertyDescriptor __declareScalarProperty_property => __declareScalarProperty_property_backingField ?? (
                __declareScalarProperty_property_backingField = new PropertyDescriptor(__declareScalarProperty, false, true, true));

        /// <summary>
        /// Vector variant of the declare pattern. Its name string must match the one checked in Get
        /// and GetOwnProperty.
        /// </summary>
        private Function __declareVectorProperty => __declareVectorProperty_backingField ?? (
                __declareVectorProperty_backingField = new ClrFunction(Engine, "declareVectorProperty", declareVectorPropertyFunctionImpl));

        private PropertyDescriptor __declareVectorProperty_property => __declareVectorProperty_property_backingField ?? (
                __declareVectorProperty_property_backingField = new PropertyDescriptor(__declareVectorProperty, false, true, true));

        /// <summary>
        /// String variant. The function name passed to ClrFunction is what scripts see as the
        /// function's name.
        /// </summary>
        private Function __declareStringProperty => __declareStringProperty_backingField ?? (
                __declareStringProperty_backingField = new ClrFunction(Engine, "declareStringProperty", declareStringPropertyFunctionImpl));

        private PropertyDescriptor __declareStringProperty_property => __declareStringProperty_property_backingField ?? (
                __declareStringProperty_property_backingField = new PropertyDescriptor(__declareStringProperty, false, true, true));

        /// <summary>
        /// Color variant, cached per instance like the others.
        /// </summary>
        private Function __declareColorProperty => __declareColorProperty_backingField ?? (
                __declareColorProperty_backingField = new ClrFunction(Engine, "declareColorProperty", declareColorPropertyFunctionImpl));

        private PropertyDescriptor __declareColorProperty_property => __declareColorProperty_property_backingField ?? (
                __declareColorProperty_property_backingField = new PropertyDescriptor(__declareColorProperty, false, true, true));

        /// <summary>
        /// Boolean variant, same pattern.
        /// </summary>
        private Function __declareBooleanProperty => __declareBooleanProperty_backingField ?? (
                __declareBooleanProperty_backingField = new ClrFunction(Engine, "declareBooleanProperty", declareBooleanPropertyFunctionImpl));

        private PropertyDescriptor __declareBooleanProperty_property => __declareBooleanProperty_property_backingField ?? (
                __declareBooleanProperty_property_backingField = new PropertyDescriptor(__declareBooleanProperty, false, true, true));

        /// <summary>
        /// Link variant, same pattern.
        /// </summary>
        private Function __declareLinkProperty => __declareLinkProperty_backingField ?? (
                __declareLinkProperty_backingField = new ClrFunction(Engine, "declareLinkProperty", declareLinkPropertyFunctionImpl));

        private PropertyDescriptor __declareLinkProperty_property => __declareLinkProperty_property_backingField ?? (
                __declareLinkProperty_property_backingField = new PropertyDescriptor(__declareLinkProperty, false, true, true));

        /// <summary>
        /// JSON variant, same pattern.
        /// </summary>
        private Function __declareJsonProperty => __declareJsonProperty_backingField ?? (
                __declareJsonProperty_backingField = new ClrFunction(Engine, "declareJsonProperty", declareJsonPropertyFunctionImpl));

        private PropertyDescriptor __declareJsonProperty_property => __declareJsonProperty_property_backingField ?? (
                __declareJsonProperty_property_backingField = new PropertyDescriptor(__declareJsonProperty, false, true, true));

        /// <summary>
        /// Transform variant. Its descriptor below shares this cached function instance.
        /// </summary>
        private Function __declareTransformProperty => __declareTransformProperty_backingField ?? (
                __declareTransformProperty_backingField = new ClrFunction(Engine, "declareTransformProperty", declareTransformPropertyFunctionImpl));

        private PropertyDescriptor __declareTransformProperty_property => __declareTransformProperty_property_backingField ?? (
                __declareTransformProperty_property_backingField = new PropertyDescriptor(__declareTransformProperty, false, true, true));

        /// <summary>
        /// Removal counterpart to the declare functions, exposed with the same lazy caching.
        /// </summary>
        private Function __undeclareProperty => __undeclareProperty_backingField ?? (
                __undeclareProperty_backingField = new ClrFunction(Engine, "undeclareProperty", undeclarePropertyFunctionImpl));

        private PropertyDescriptor __undeclareProperty_property => __undeclareProperty_property_backingField ?? (
                __undeclareProperty_property_backingField = new PropertyDescriptor(__undeclareProperty, false, true, true));

        /// <summary>
        /// Removal counterpart for the custom generators, exposed with the same lazy caching and
        /// descriptor flags.
        /// </summary>
        private Function __unregisterCustomGenerator => __unregisterCustomGenerator_backingField ?? (
                __unregisterCustomGenerator_backingField = new ClrFunction(Engine, "unregisterCustomGenerator", unregisterCustomGeneratorFunctionImpl));

        private PropertyDescriptor __unregisterCustomGenerator_property => __unregisterCustomGenerator_property_backingField ?? (
                __unregisterCustomGenerator_property_backingField = new PropertyDescriptor(__unregisterCustomGenerator, false, true, true));

        /// <summary>
        /// First of the non-stateful generator registrations, wrapping
        /// registerScalarCustomGeneratorFunctionImpl.
        /// </summary>
        private Function __registerScalarCustomGenerator => __registerScalarCustomGenerator_backingField ?? (
                __registerScalarCustomGenerator_backingField = new ClrFunction(Engine, "registerScalarCustomGenerator", registerScalarCustomGeneratorFunctionImpl));

        private PropertyDescriptor __registerScalarCustomGenerator_property => __registerScalarCustomGenerator_property_backingField ?? (
                __registerScalarCustomGenerator_property_backingField = new PropertyDescriptor(__registerScalarCustomGenerator, false, true, true));

        /// <summary>
        /// Vector non-stateful registration, built lazily on first Get or GetOwnProperty.
        /// </summary>
        private Function __registerVectorCustomGenerator => __registerVectorCustomGenerator_backingField ?? (
                __registerVectorCustomGenerator_backingField = new ClrFunction(Engine, "registerVectorCustomGenerator", registerVectorCustomGeneratorFunctionImpl));

        /// <summary>
        /// Descriptor for the vector registration function: non-writable, enumerable, configurable,
        /// like every other entry.
        /// </summary>
        private PropertyDescriptor __registerVectorCustomGenerator_property => __registerVectorCustomGenerator_property_backingField ?? (
                __registerVectorCustomGenerator_property_backingField = new PropertyDescriptor(__registerVectorCustomGenerator, false, true, true));



        #endregion
    }
}    
