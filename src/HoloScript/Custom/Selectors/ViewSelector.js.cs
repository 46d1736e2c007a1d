/*
 * Exposes a room-object view selector to the Jint JavaScript engine as a fixed, read-only JS
 * object. Each adapter holds the scripting system and one ViewSelector. Refinement calls (byName,
 * byId, byType, when, the component methods and map) return a new adapter around a derived
 * selector, so script chains such as sel.byType(t).when(f) build a fresh wrapper at each step.
 * Resolution calls run the selector against the runtime's current contextual property context and
 * wrap each match in a PropertyView. JS property reads go through Get and GetOwnProperty to lazily
 * built ClrFunction objects, whose *FunctionImpl handlers check and convert JS arguments, call the
 * typed C# methods and turn the results back into JS values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velletra.Comm.Prop;
using Velletra.HoloScript.Runtime.Data;
using Velletra.HoloScript.Runtime.Op;
using Velletra.HoloScript.RoomScriptingSystem;
using Jint;
using Jint.Native;
using Jint.Native.Function;
using Jint.Native.Json;
using Jint.Native.Object;
using Jint.Runtime.Descriptors;
using Jint.Runtime.Interop;
using Jint.Runtime.Modules;
using Jint.Runtime;

namespace Velletra.HoloScript.Runtime.Selectors
{
    /// <summary>
    /// Script-facing wrapper for a selector over objects. It overrides the property protocol so
    /// scripts see only the fixed method set below and cannot add or overwrite members.
    /// </summary>
    [JsBindObject]
    public class ViewSelectorJsAdapterObjects : ObjectInstance, IViewSelectorJs
    {
        /// <summary>
        /// Gives access to the JS engine and, through RuntimeImpl, to the contextual property
        /// context each resolution runs against.
        /// </summary>
        private readonly ScriptingSystem ss;
        /// <summary>
        /// The selector this adapter exposes. The two-argument constructor sets it and it never
        /// changes afterwards, so every refinement builds a new adapter instead of altering this
        /// one.
        /// </summary>
        private readonly ViewSelector    impl;

        // Distinguishes objects source from other types
        private bool IsSourceObjects => impl is ViewSelectorSourceObjects;

        // Typed access — only valid when IsSourceObjects
        private ViewSelectorSourceObjects AsSourceObjects => impl as ViewSelectorSourceObjects;

        /// <summary>
        /// Lets C# code such as ViewSelectorJsFactory reach the wrapped selector behind a script
        /// value.
        /// </summary>
        public ViewSelector Impl { get { return impl; } }

        /// <summary>
        /// Chains to the engine-only constructor through ss.Engine, so ss must be non-null before
        /// either field is assigned.
        /// </summary>
        public ViewSelectorJsAdapterObjects(ScriptingSystem ss, ViewSelector impl) : this(ss.Engine)
        {
            this.ss   = ss;
            this.impl = impl;
        }

        /// <summary>
        /// Same as resolve; both names are bound so scripts can use either.
        /// </summary>
        [JsBindMethod]
        public PropertyView[] computeViews() { return resolve(); }

        /// <summary>
        /// Enumerates the selector fresh on every call, so the array reflects the context at call
        /// time rather than a cached result. Each match becomes a PropertyView built with no
        /// OpContext.
        /// </summary>
        [JsBindMethod]
        public PropertyView[] resolve() { return impl.EnumerateCurrentPropertyPaths(ss.RuntimeImpl.ContextualPropertyContext).Select(psm => new PropertyView(psm, ss.Engine)).ToArray(); }

        /// <summary>
        /// Like resolve, but each PropertyView also gets ops. ops is not checked here, so a null
        /// OpContext from the JS side is passed straight into every view.
        /// </summary>
        [JsBindMethod]
        public PropertyView[] resolveEditable(OpContext ops) { return impl.EnumerateCurrentPropertyPaths(ss.RuntimeImpl.ContextualPropertyContext).Select(psm => new PropertyView(psm, ops, ss.Engine)).ToArray(); }

        /// <summary>
        /// FirstOrDefault stops the enumeration at the first match. When nothing matches the result
        /// is null, which firstFunctionImpl turns into undefined.
        /// </summary>
        [JsBindMethod]
        public PropertyView first() { var first = impl.EnumerateCurrentPropertyPaths(ss.RuntimeImpl.ContextualPropertyContext).FirstOrDefault(); return first == null ? null : new PropertyView(first, ss.Engine); }

        /// <summary>
        /// Same early stop as first, but the single view carries ops.
        /// </summary>
        [JsBindMethod]
        public PropertyView firstEditable(OpContext ops) { var first = impl.EnumerateCurrentPropertyPaths(ss.RuntimeImpl.ContextualPropertyContext).FirstOrDefault(); return first == null ? null : new PropertyView(first, ops, ss.Engine); }

        /// <summary>
        /// Hands the mapping to ViewSelectorJsFactory along with the scripting system and this
        /// selector. The result is a differently typed adapter, so object-only refinements such as
        /// byName are not offered on what map returns.
        /// </summary>
        [JsBindMethod]
        public ViewSelectorJsAdapterUnknownType map(Func<PropertyView, PropertyView[]> mapper, PropertyId[] trackedProperties = null) { return ViewSelectorJsFactory.map(ss, impl, mapper, trackedProperties); }
        [JsBindMethod]
        public ViewSelectorJsAdapterObjects byName(string name, ViewSelectorStringMatchOptions ops = null)
        {
            // Name filtering only exists on ViewSelectorSourceObjects, so this throws for any
            // other selector kind, such as the ViewSelectorPredicated that when() builds on a
            // non-source selector.
            if (!IsSourceObjects) throw new InvalidOperationException("Cannot call byName() on a non-source ViewSelectorObjects.");
            // ops.BuildStringMatcher turns the name and the optional match options into the
            // matcher that WithByName filters on. The selector it returns is wrapped in a new
            // adapter.
            return new ViewSelectorJsAdapterObjects(ss, AsSourceObjects.WithByName(ops.BuildStringMatcher(name)));
        }
        [JsBindMethod]
        public ViewSelectorJsAdapterObjects byId(string id)
        {
            // Same source-only rule as byName.
            if (!IsSourceObjects) throw new InvalidOperationException("Cannot call byId() on a non-source ViewSelectorObjects.");
            return new ViewSelectorJsAdapterObjects(ss, AsSourceObjects.WithById(id));
        }
        [JsBindMethod]
        public ViewSelectorJsAdapterObjects byType(string type)
        {
            // Same source-only rule as byName.
            if (!IsSourceObjects) throw new InvalidOperationException("Cannot call byType() on a non-source ViewSelectorObjects.");
            return new ViewSelectorJsAdapterObjects(ss, AsSourceObjects.WithByType(type));
        }
        // when — applies the filter directly on a source selector,
        // wraps in ViewSelectorPredicated for any downstream selector
        [JsBindMethod]
        public ViewSelectorJsAdapterObjects when(Func<PropertyView, bool> predicate, PropertyId[] trackedProperties = null)
        {
            // On a source selector the filter is added to the source itself, so the result is
            // still a source and byName, byId and byType stay callable after when().
            if (IsSourceObjects)
            {
                // The first lambda wraps each candidate in a PropertyView and asks the script
                // predicate. The second returns one IDisposable per tracked PropertyId from
                // psm.HookProp. With no tracked list it returns an empty sequence. Because Select
                // is lazy, HookProp runs only when the receiver enumerates that sequence.
                return new ViewSelectorJsAdapterObjects(ss,
                    AsSourceObjects.WithFilter(
                        psm => predicate(new PropertyView(psm, ss.Engine)),
                        (psm, hook) => trackedProperties?.Select(tp => psm.HookProp(tp, hook)) ?? Enumerable.Empty<IDisposable>()));
            }
            // Any other selector kind is wrapped in a ViewSelectorPredicated around impl with the
            // same predicate and hook lambdas. The resulting adapter is not a source, so further
            // byName, byId or byType calls on it throw.
            return new ViewSelectorJsAdapterObjects(ss, new ViewSelectorPredicated(impl,
                psm => predicate(new PropertyView(psm, ss.Engine)),
                (psm, hook) => trackedProperties?.Select(tp => psm.HookProp(tp, hook)) ?? Enumerable.Empty<IDisposable>()));
        }

        /// <summary>
        /// Switches from objects to their parts. ViewSelectorPartTransformDescendent is applied to
        /// this selector and the result is exposed through the parts adapter, not this class.
        /// </summary>
        [JsBindMethod]
        public ViewSelectorJsAdapterParts components() { return new ViewSelectorJsAdapterParts(ss, new ViewSelectorPartTransformDescendent(impl)); }

        /// <summary>
        /// Same descendant transform, but limited to the part whose id matches componentId.
        /// </summary>
        [JsBindMethod]
        public ViewSelectorJsAdapterParts componentById(string componentId) { return new ViewSelectorJsAdapterParts(ss, new ViewSelectorPartTransformDescendent(impl, byId: componentId)); }

        /// <summary>
        /// Like componentById, but matches part names with the matcher built from ops and name.
        /// </summary>
        [JsBindMethod]
        public ViewSelectorJsAdapterParts componentByName(string name, ViewSelectorStringMatchOptions ops = null) { return new ViewSelectorJsAdapterParts(ss, new ViewSelectorPartTransformDescendent(impl, ops.BuildStringMatcher(name))); }

        /// <summary>
        /// Passes only the type string to the transform; the ops argument plays no part in building
        /// it.
        /// </summary>
        [JsBindMethod]
        public ViewSelectorJsAdapterParts componentByType(string type, ViewSelectorStringMatchOptions ops = null) { return new ViewSelectorJsAdapterParts(ss, new ViewSelectorPartTransformDescendent(impl, byType: type)); }

        /// <summary>
        /// Leaves ss and impl null. Only adapters built through the two-argument constructor carry
        /// a selector.
        /// </summary>
        public ViewSelectorJsAdapterObjects(Engine eng) : base(eng) { }

        /// <summary>
        /// Registers an engine-only instance, with no selector, as a global under the class name.
        /// </summary>
        public static void InitStatic(Engine e) { e.SetValue("ViewSelectorJsAdapterObjects", new ViewSelectorJsAdapterObjects(e)); }

        /// <summary>
        /// Exports the same kind of engine-only instance as a named module value.
        /// </summary>
        public static void InitModule(ModuleBuilder mb, Engine e) { mb.ExportValue("ViewSelectorJsAdapterObjects", (new ViewSelectorJsAdapterObjects(e))); }

        /// <summary>
        /// Maps each bound method name to its cached function object, so repeated reads return the
        /// same function. toJSON returns the adapter itself rather than a function. Any other name,
        /// including inherited ones, gives undefined because base.Get is never consulted.
        /// </summary>
        public override JsValue Get(JsValue property, JsValue receiver)
        {
            if (property == "computeViews") return __computeViews;
            if (property == "resolve") return __resolve;
            if (property == "resolveEditable") return __resolveEditable;
            if (property == "first") return __first;
            if (property == "firstEditable") return __firstEditable;
            if (property == "map") return __map;
            if (property == "byName") return __byName;
            if (property == "byId") return __byId;
            if (property == "byType") return __byType;
            if (property == "when") return __when;
            if (property == "components") return __components;
            if (property == "componentById") return __componentById;
            if (property == "componentByName") return __componentByName;
            if (property == "componentByType") return __componentByType;
            if (property == "toJSON") return this;
            return Undefined;
        }

        /// <summary>
        /// Rejects every property write by returning false, so script assignments leave the object
        /// unchanged.
        /// </summary>
        public override bool Set(JsValue property, JsValue value, JsValue receiver) { return false; }

        /// <summary>
        /// Reports each bound method as an own data property. toJSON is not listed here or among
        /// the keys, so it can be read through Get but is not reported as an own property.
        /// </summary>
        public override PropertyDescriptor GetOwnProperty(JsValue property)
        {
            if (property == "computeViews") return __computeViews_property;
            if (property == "resolve") return __resolve_property;
            if (property == "resolveEditable") return __resolveEditable_property;
            if (property == "first") return __first_property;
            if (property == "firstEditable") return __firstEditable_property;
            if (property == "map") return __map_property;
            if (property == "byName") return __byName_property;
            if (property == "byId") return __byId_property;
            if (property == "byType") return __byType_property;
            if (property == "when") return __when_property;
            if (property == "components") return __components_property;
            if (property == "componentById") return __componentById_property;
            if (property == "componentByName") return __componentByName_property;
            if (property == "componentByType") return __componentByType_property;
            return PropertyDescriptor.Undefined;
        }

        /// <summary>
        /// Blocks defining new own properties; combined with Set returning false, the member set
        /// stays fixed.
        /// </summary>
        protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc) { throw new InvalidOperationException("Instance does not support setting new properties."); }
        /// <summary>
        /// Built on the first GetOwnPropertyKeys call and reused after that.
        /// </summary>
        List<JsValue> keys;
        /// <summary>
        /// Ignores the types filter and always returns the same cached list of the fourteen method
        /// names, in the same order as Get.
        /// </summary>
        public override System.Collections.Generic.List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol)
        {
            return keys ??= new System.Collections.Generic.List<JsValue>()
            {
                    "computeViews",
                    "resolve",
                    "resolveEditable",
                    "first",
                    "firstEditable",
                    "map",
                    "byName",
                    "byId",
                    "byType",
                    "when",
                    "components",
                    "componentById",
                    "componentByName",
                    "componentByType",
            };
        }

        /// <summary>
        /// Each bound method has a pair of fields, one for its function object and one for its
        /// property descriptor. Both are created on first access and reused, which keeps function
        /// identity stable across reads.
        /// </summary>
        private Jint.Native.Function.Function __computeViews_backingField;
        private Jint.Runtime.Descriptors.PropertyDescriptor __computeViews_property_backingField;
        private Jint.Native.Function.Function __resolve_backingField;
        private Jint.Runtime.Descriptors.PropertyDescriptor __resolve_property_backingField;
        private Jint.Native.Function.Function __resolveEditable_backingField;
        private Jint.Runtime.Descriptors.PropertyDescriptor __resolveEditable_property_backingField;
        private Jint.Native.Function.Function __first_backingField;
        private Jint.Runtime.Descriptors.PropertyDescriptor __first_property_backingField;
        private Jint.Native.Function.Function __firstEditable_backingField;
        private Jint.Runtime.Descriptors.PropertyDescriptor __firstEditable_property_backingField;
        private Jint.Native.Function.Function __map_backingField;
        private Jint.Runtime.Descriptors.PropertyDescriptor __map_property_backingField;
        private Jint.Native.Function.Function __byName_backingField;
        private Jint.Runtime.Descriptors.PropertyDescriptor __byName_property_backingField;
        private Jint.Native.Function.Function __byId_backingField;
        private Jint.Runtime.Descriptors.PropertyDescriptor __byId_property_backingField;
        private Jint.Native.Function.Function __byType_backingField;
        private Jint.Runtime.Descriptors.PropertyDescriptor __byType_property_backingField;
        private Jint.Native.Function.Function __when_backingField;
        private Jint.Runtime.Descriptors.PropertyDescriptor __when_property_backingField;
        private Jint.Native.Function.Function __components_backingField;
        private Jint.Runtime.Descriptors.PropertyDescriptor __components_property_backingField;
        private Jint.Native.Function.Function __componentById_backingField;
        private Jint.Runtime.Descriptors.PropertyDescriptor __componentById_property_backingField;
        private Jint.Native.Function.Function __componentByName_backingField;
        private Jint.Runtime.Descriptors.PropertyDescriptor __componentByName_property_backingField;
        private Jint.Native.Function.Function __componentByType_backingField;
        private Jint.Runtime.Descriptors.PropertyDescriptor __componentByType_property_backingField;
        /// <summary>
        /// Each ClrFunction is created with length 0 whatever the C# parameter count, and with
        /// PropertyFlag.AllForbidden. The matching descriptor is built as non-writable, enumerable
        /// and configurable.
        /// </summary>
        private Jint.Native.Function.Function __computeViews => __computeViews_backingField ??= new Jint.Runtime.Interop.ClrFunction(Engine, "computeViews", computeViewsFunctionImpl, 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden);
        private Jint.Runtime.Descriptors.PropertyDescriptor __computeViews_property =>  __computeViews_property_backingField ??= new Jint.Runtime.Descriptors.PropertyDescriptor(__computeViews, false, true, true);
        private Jint.Native.Function.Function __resolve => __resolve_backingField ??= new Jint.Runtime.Interop.ClrFunction(Engine, "resolve", resolveFunctionImpl, 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden);
        private Jint.Runtime.Descriptors.PropertyDescriptor __resolve_property =>  __resolve_property_backingField ??= new Jint.Runtime.Descriptors.PropertyDescriptor(__resolve, false, true, true);
        private Jint.Native.Function.Function __resolveEditable => __resolveEditable_backingField ??= new Jint.Runtime.Interop.ClrFunction(Engine, "resolveEditable", resolveEditableFunctionImpl, 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden);
        private Jint.Runtime.Descriptors.PropertyDescriptor __resolveEditable_property =>  __resolveEditable_property_backingField ??= new Jint.Runtime.Descriptors.PropertyDescriptor(__resolveEditable, false, true, true);
        private Jint.Native.Function.Function __first => __first_backingField ??= new Jint.Runtime.Interop.ClrFunction(Engine, "first", firstFunctionImpl, 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden);
        private Jint.Runtime.Descriptors.PropertyDescriptor __first_property =>  __first_property_backingField ??= new Jint.Runtime.Descriptors.PropertyDescriptor(__first, false, true, true);
        private Jint.Native.Function.Function __firstEditable => __firstEditable_backingField ??= new Jint.Runtime.Interop.ClrFunction(Engine, "firstEditable", firstEditableFunctionImpl, 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden);
        private Jint.Runtime.Descriptors.PropertyDescriptor __firstEditable_property =>  __firstEditable_property_backingField ??= new Jint.Runtime.Descriptors.PropertyDescriptor(__firstEditable, false, true, true);
        private Jint.Native.Function.Function __map => __map_backingField ??= new Jint.Runtime.Interop.ClrFunction(Engine, "map", mapFunctionImpl, 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden);
        private Jint.Runtime.Descriptors.PropertyDescriptor __map_property =>  __map_property_backingField ??= new Jint.Runtime.Descriptors.PropertyDescriptor(__map, false, true, true);
        private Jint.Native.Function.Function __byName => __byName_backingField ??= new Jint.Runtime.Interop.ClrFunction(Engine, "byName", byNameFunctionImpl, 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden);
        private Jint.Runtime.Descriptors.PropertyDescriptor __byName_property =>  __byName_property_backingField ??= new Jint.Runtime.Descriptors.PropertyDescriptor(__byName, false, true, true);
        private Jint.Native.Function.Function __byId => __byId_backingField ??= new Jint.Runtime.Interop.ClrFunction(Engine, "byId", byIdFunctionImpl, 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden);
        private Jint.Runtime.Descriptors.PropertyDescriptor __byId_property =>  __byId_property_backingField ??= new Jint.Runtime.Descriptors.PropertyDescriptor(__byId, false, true, true);
        private Jint.Native.Function.Function __byType => __byType_backingField ??= new Jint.Runtime.Interop.ClrFunction(Engine, "byType", byTypeFunctionImpl, 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden);
        private Jint.Runtime.Descriptors.PropertyDescriptor __byType_property =>  __byType_property_backingField ??= new Jint.Runtime.Descriptors.PropertyDescriptor(__byType, false, true, true);
        private Jint.Native.Function.Function __when => __when_backingField ??= new Jint.Runtime.Interop.ClrFunction(Engine, "when", whenFunctionImpl, 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden);
        private Jint.Runtime.Descriptors.PropertyDescriptor __when_property =>  __when_property_backingField ??= new Jint.Runtime.Descriptors.PropertyDescriptor(__when, false, true, true);
    /// <summary>
    /// Same lazy pattern for the part-returning methods.
    /// </summary>
    private Jint.Native.Function.Function __components => __components_backingField ??= new Jint.Runtime.Interop.ClrFunction(Engine, "components", componentsFunctionImpl, 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden);
    private Jint.Runtime.Descriptors.PropertyDescriptor __components_property =>  __components_property_backingField ??= new Jint.Runtime.Descriptors.PropertyDescriptor(__components, false, true, true);
    private Jint.Native.Function.Function __componentById => __componentById_backingField ??= new Jint.Runtime.Interop.ClrFunction(Engine, "componentById", componentByIdFunctionImpl, 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden);
    private Jint.Runtime.Descriptors.PropertyDescriptor __componentById_property =>  __componentById_property_backingField ??= new Jint.Runtime.Descriptors.PropertyDescriptor(__componentById, false, true, true);
    private Jint.Native.Function.Function __componentByName => __componentByName_backingField ??= new Jint.Runtime.Interop.ClrFunction(Engine, "componentByName", componentByNameFunctionImpl, 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden);
    private Jint.Runtime.Descriptors.PropertyDescriptor __componentByName_property =>  __componentByName_property_backingField ??= new Jint.Runtime.Descriptors.PropertyDescriptor(__componentByName, false, true, true);
    private Jint.Native.Function.Function __componentByType => __componentByType_backingField ??= new Jint.Runtime.Interop.ClrFunction(Engine, "componentByType", componentByTypeFunctionImpl, 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden);
    private Jint.Runtime.Descriptors.PropertyDescriptor __componentByType_property =>  __componentByType_property_backingField ??= new Jint.Runtime.Descriptors.PropertyDescriptor(__componentByType, false, true, true);
        /// <summary>
        /// thisObject is ignored, so the call always acts on this adapter's impl, however the
        /// function was detached or rebound in script. The C# array is copied into a new JS array
        /// with null entries turned into undefined. A null result gives an empty array.
        /// </summary>
        private JsValue computeViewsFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var result = computeViews();
            if (result != null)
            {
                var arr = new JsValue[result.Length];
                for (int i = 0; i < result.Length; i++)
                {
                    arr[i] = result[i] ?? Undefined;
                }
                return Engine.Intrinsics.Array.Construct(arr);
            }
            return Engine.Intrinsics.Array.Construct(0);
        }

        /// <summary>
        /// Same conversion as computeViewsFunctionImpl, for resolve.
        /// </summary>
        private JsValue resolveFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var result = resolve();
            if (result != null)
            {
                var arr = new JsValue[result.Length];
                for (int i = 0; i < result.Length; i++)
                {
                    arr[i] = result[i] ?? Undefined;
                }
                return Engine.Intrinsics.Array.Construct(arr);
            }
            return Engine.Intrinsics.Array.Construct(0);
        }

        private JsValue resolveEditableFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            OpContext clrops0 = default;
            // The argument count is checked before arguments[0] is read, so a call with no
            // arguments fails with a message that names the expected signature.
            if (arguments.Length == 0) { throw new System.ArgumentException($"Insufficient Argument Count for function 'resolveEditable(Velletra.HoloScript.Runtime.Op.OpContext)' ({arguments.Length} provided)."); }
            // The as cast yields null for anything that is not an OpContext instead of throwing,
            // so a wrong value reaches resolveEditable as null.
            clrops0 = arguments[0] as OpContext;
            var result = resolveEditable(clrops0);
            if (result != null)
            {
                var arr = new JsValue[result.Length];
                for (int i = 0; i < result.Length; i++)
                {
                    arr[i] = result[i] ?? Undefined;
                }
                return Engine.Intrinsics.Array.Construct(arr);
            }
            return Engine.Intrinsics.Array.Construct(0);
        }

        private JsValue firstFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            // A null view from first() becomes undefined for the script.
            return first() ?? Undefined;
        }

        private JsValue firstEditableFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            OpContext clrops0 = default;
            // Same argument handling as resolveEditableFunctionImpl: the count is checked, then a
            // non-OpContext value becomes null.
            if (arguments.Length == 0) { throw new System.ArgumentException($"Insufficient Argument Count for function 'firstEditable(Velletra.HoloScript.Runtime.Op.OpContext)' ({arguments.Length} provided)."); }
            clrops0 = arguments[0] as OpContext;
            return firstEditable(clrops0) ?? Undefined;
        }

        private JsValue mapFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            // overloadIndex records which C# call shape to use: 1 when only the mapper is given, 2
            // once a tracked-property array has been converted.
            int overloadIndex = 0;
            System.Func<Velletra.HoloScript.Runtime.Data.PropertyView, Velletra.HoloScript.Runtime.Data.PropertyView[]> mapper = default;
            overloadIndex = 1;
            if (arguments.Length == 0) { throw new System.ArgumentException($"Insufficient Argument Count for function 'map(System.Func<Velletra.HoloScript.Runtime.Data.PropertyView, Velletra.HoloScript.Runtime.Data.PropertyView[]>,Velletra.Comm.Prop.PropertyId[])' ({arguments.Length} provided)."); }
            {
                var jsArg0 = arguments[0];
                // The mapper must be a JS function; any other value throws a FormatException
                // before map is reached.
                if (!(jsArg0 is Jint.Native.Function.Function))
                {
                    throw new System.FormatException($"Assigning Property 'arg0' must be a Function.");
                }

                var jsDelg0 = jsArg0 as Jint.Native.Function.Function;
                // Wraps the JS function as a C# delegate. A null view is passed to the script as
                // undefined, and the script's return value is checked and converted only when the
                // delegate runs. So a non-array result throws at that point, not when map is
                // called.
                mapper = (darg0) =>
                {
                    JsValue clrDelegArg0 = default;
                    clrDelegArg0 = darg0 != null ? darg0 : Undefined;
                    JsValue clrDelegReturnVal = jsDelg0.Call(clrDelegArg0);
            if (!clrDelegReturnVal.IsArray())
            {
                throw new System.FormatException($"Assigning Property 'clrDelegReturnVal' must be an Array.");
            }

            var arrayClrDelegReturnVal = clrDelegReturnVal.AsArray();
            // The JS array length is cast to int to size the C# result. Elements are taken by
            // index up to that length.
            var clrDelegReturnValArr = new Velletra.HoloScript.Runtime.Data.PropertyView[(int)arrayClrDelegReturnVal.Length];
            for (int arrayClrDelegReturnValIter = 0; arrayClrDelegReturnValIter < arrayClrDelegReturnVal.Length; arrayClrDelegReturnValIter++)
            {
                // Each element is cast with as, so anything that is not a PropertyView becomes
                // null. For example, a script returning [view, 5] yields a two-element array of
                // view and null.
                var itemarrayClrDelegReturnVal = arrayClrDelegReturnVal.Get(arrayClrDelegReturnValIter) as Velletra.HoloScript.Runtime.Data.PropertyView;
                clrDelegReturnValArr[arrayClrDelegReturnValIter] = itemarrayClrDelegReturnVal;
            }
            return clrDelegReturnValArr;
                };
            }
            Velletra.Comm.Prop.PropertyId[] trackedProperties = default;
            // A second argument turns on the tracked-property shape. Any arguments after the
            // second are ignored.
            if (arguments.Length > 1)
            {
                if (!arguments[1].IsArray())
                {
                    throw new System.FormatException($"Assigning Property 'arg1' must be an Array.");
                }

                var arrayarg1 = arguments[1].AsArray();
                var arg1Arr = new Velletra.Comm.Prop.PropertyId[(int)arrayarg1.Length];
                for (int arrayarg1Iter = 0; arrayarg1Iter < arrayarg1.Length; arrayarg1Iter++)
                {
                    var itemarrayarg1 = arrayarg1.Get(arrayarg1Iter);
                    // Each element is converted by PropertyIdConverters.FromJs, so the accepted JS
                    // forms of a property id depend on that converter.
                    arg1Arr[arrayarg1Iter] = Velletra.Comm.Prop.PropertyIdConverters.FromJs(itemarrayarg1);
                }
                trackedProperties = arg1Arr;
                overloadIndex = 2;
            }
            // Both branches call the same method. The one-argument shape leaves trackedProperties
            // at its default of null, which the factory receives as no tracked properties.
            if (overloadIndex == 1)
            {
                var clrReturnVal = map(mapper);
                return clrReturnVal != null ? clrReturnVal : Undefined;
            }
            var clrReturnVal1 = map(mapper, trackedProperties);
            return clrReturnVal1 != null ? clrReturnVal1 : Undefined;
        }

        private JsValue byNameFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            int overloadIndex = 0;
            string name = default;
            overloadIndex = 1;
            if (arguments.Length == 0) { throw new System.ArgumentException($"Insufficient Argument Count for function 'byName(string,Velletra.HoloScript.Runtime.Selectors.ViewSelectorStringMatchOptions)' ({arguments.Length} provided)."); }
            // Only a JS string is read as the name. Any other value, such as 42, becomes null
            // rather than being converted to "42".
            name = arguments[0].IsString() ? arguments[0].AsString() : null;
            Velletra.HoloScript.Runtime.Selectors.ViewSelectorStringMatchOptions ops = default;
            if (arguments.Length > 1)
            {
                // The options object is converted by the generated ViewSelectorStringMatchOptions
                // conversion using this engine. Without it, ops stays null.
                ops = Velletra.HoloScript.Runtime.Selectors.ViewSelectorStringMatchOptions_AutoJsConversions.FromJs(arguments[1], Engine);
                overloadIndex = 2;
            }
            // With a single argument byName runs with its default null ops, and BuildStringMatcher
            // is still called on that null reference.
            if (overloadIndex == 1)
            {
                var clrReturnVal = byName(name);
                return clrReturnVal != null ? clrReturnVal : Undefined;
            }
            var clrReturnVal1 = byName(name, ops);
            return clrReturnVal1 != null ? clrReturnVal1 : Undefined;
        }

        private JsValue byIdFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            string id = default;
            if (arguments.Length == 0) { throw new System.ArgumentException($"Insufficient Argument Count for function 'byId(string)' ({arguments.Length} provided)."); }
            // A non-string id becomes null before it reaches the source-only check in byId.
            id = arguments[0].IsString() ? arguments[0].AsString() : null;
            var clrReturnVal = byId(id);
            return clrReturnVal != null ? clrReturnVal : Undefined;
        }

        private JsValue byTypeFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            string type = default;
            if (arguments.Length == 0) { throw new System.ArgumentException($"Insufficient Argument Count for function 'byType(string)' ({arguments.Length} provided)."); }
            // Same string-or-null reading as byId.
            type = arguments[0].IsString() ? arguments[0].AsString() : null;
            var clrReturnVal = byType(type);
            return clrReturnVal != null ? clrReturnVal : Undefined;
        }

        private JsValue whenFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            int overloadIndex = 0;
            System.Func<Velletra.HoloScript.Runtime.Data.PropertyView, bool> predicate = default;
            overloadIndex = 1;
            if (arguments.Length == 0) { throw new System.ArgumentException($"Insufficient Argument Count for function 'when(System.Func<Velletra.HoloScript.Runtime.Data.PropertyView, bool>,Velletra.Comm.Prop.PropertyId[])' ({arguments.Length} provided)."); }
            {
                var jsArg0 = arguments[0];
                // The predicate must be a JS function; anything else throws a FormatException
                // before when is reached.
                if (!(jsArg0 is Jint.Native.Function.Function))
                {
                    throw new System.FormatException($"Assigning Property 'arg0' must be a Function.");
                }

                var jsDelg0 = jsArg0 as Jint.Native.Function.Function;
                // Called once for each candidate the filter evaluates. The view is passed to the
                // script as its only argument, with null sent as undefined.
                predicate = (darg0) =>
                {
                    JsValue clrDelegArg0 = default;
                    clrDelegArg0 = darg0 != null ? darg0 : Undefined;
                    JsValue clrDelegReturnVal = jsDelg0.Call(clrDelegArg0);
                    // The result is read with AsBoolean rather than a truthiness conversion, so
                    // the script predicate is expected to return a real boolean.
                    return clrDelegReturnVal.AsBoolean();
                };
            }
            Velletra.Comm.Prop.PropertyId[] trackedProperties = default;
            // The tracked-property array is read exactly as in mapFunctionImpl; without it when
            // receives null and no property hooks are produced.
            if (arguments.Length > 1)
            {
                if (!arguments[1].IsArray())
                {
                    throw new System.FormatException($"Assigning Property 'arg1' must be an Array.");
                }

                var arrayarg1 = arguments[1].AsArray();
                var arg1Arr = new Velletra.Comm.Prop.PropertyId[(int)arrayarg1.Length];
                for (int arrayarg1Iter = 0; arrayarg1Iter < arrayarg1.Length; arrayarg1Iter++)
                {
                    var itemarrayarg1 = arrayarg1.Get(arrayarg1Iter);
                    arg1Arr[arrayarg1Iter] = Velletra.Comm.Prop.PropertyIdConverters.FromJs(itemarrayarg1);
                }
                trackedProperties = arg1Arr;
                overloadIndex = 2;
            }
            // Both shapes end in the same when method; only whether trackedProperties is passed
            // differs.
            if (overloadIndex == 1)
            {
                var clrReturnVal = when(predicate);
                return clrReturnVal != null ? clrReturnVal : Undefined;
            }
            var clrReturnVal1 = when(predicate, trackedProperties);
            return clrReturnVal1 != null ? clrReturnVal1 : Undefined;
        }

        private JsValue componentsFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            // Takes no arguments; any supplied are ignored.
            var clrReturnVal = components();
            return clrReturnVal != null ? clrReturnVal : Undefined;
        }

        private JsValue componentByIdFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            string componentId = default;
            if (arguments.Length == 0) { throw new System.ArgumentException($"Insufficient Argument Count for function 'componentById(string)' ({arguments.Length} provided)."); }
            // A non-string component id becomes null before it reaches the descendant transform.
            componentId = arguments[0].IsString() ? arguments[0].AsString() : null;
            var clrReturnVal = componentById(componentId);
            return clrReturnVal != null ? clrReturnVal : Undefined;
        }

        private JsValue componentByNameFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            int overloadIndex = 0;
            string name = default;
            overloadIndex = 1;
            if (arguments.Length == 0) { throw new System.ArgumentException($"Insufficient Argument Count for function 'componentByName(string,Velletra.HoloScript.Runtime.Selectors.ViewSelectorStringMatchOptions)' ({arguments.Length} provided)."); }
            // Same name and options handling as byNameFunctionImpl, but it applies to parts, so it
            // is not limited to source selectors.
            name = arguments[0].IsString() ? arguments[0].AsString() : null;
            Velletra.HoloScript.Runtime.Selectors.ViewSelectorStringMatchOptions ops = default;
            if (arguments.Length > 1)
            {
                ops = Velletra.HoloScript.Runtime.Selectors.ViewSelectorStringMatchOptions_AutoJsConversions.FromJs(arguments[1], Engine);
                overloadIndex = 2;
            }
            if (overloadIndex == 1)
            {
                var clrReturnVal = componentByName(name);
                return clrReturnVal != null ? clrReturnVal : Undefined;
            }
            var clrReturnVal1 = componentByName(name, ops);
            return clrReturnVal1 != null ? clrReturnVal1 : Undefined;
        }

        private JsValue componentByTypeFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            int overloadIndex = 0;
            string type = default;
            overloadIndex = 1;
            if (arguments.Length == 0) { throw new System.ArgumentException($"Insufficient Argument Count for function 'componentByType(string,Velletra.HoloScript.Runtime.Selectors.ViewSelectorStringMatchOptions)' ({arguments.Length} provided)."); }
            // The options are converted and passed along when given, but componentByType builds
            // its transform from the type string alone.
            type = arguments[0].IsString() ? arguments[0].AsString() : null;
            Velletra.HoloScript.Runtime.Selectors.ViewSelectorStringMatchOptions ops = default;
            if (arguments.Length > 1)
            {
                ops = Velletra.HoloScript.Runtime.Selectors.ViewSelectorStringMatchOptions_AutoJsConversions.FromJs(arguments[1], Engine);
                overloadIndex = 2;
            }
            if (overloadIndex == 1)
            {
                var clrReturnVal = componentByType(type);
                return clrReturnVal != null ? clrReturnVal : Undefined;
            }
            var clrReturnVal1 = componentByType(type, ops);
            return clrReturnVal1 != null ? clrReturnVal1 : Undefined;
        }
    }

}
