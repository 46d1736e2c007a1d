/*
 * Exposes a ViewSelector to Jint scripts as a JavaScript object with a fixed set of
 * function-valued properties. The public C# methods read the selector's current property paths
 * through the scripting system's contextual property context and wrap each one in a PropertyView.
 * Get and GetOwnProperty map each known name to a ClrFunction that is built on first access and
 * then cached; its *FunctionImpl method checks and converts the JavaScript arguments, calls the
 * matching C# method, and turns arrays into JavaScript arrays and nulls into undefined. Writes and
 * new properties are refused, so scripts cannot change what the object exposes.
 */
using System.Collections.Generic;
using Velletra.Comm.Prop;
using Velletra.HoloScript.RoomScriptingSystem;
using Velletra.HoloScript.Runtime.Op;
using Velletra.HoloScript.Runtime.Selectors;
using Jint.Native.Function;
using Jint.Native.Object;
using Jint.Runtime.Descriptors;
using Jint.Runtime.Descriptors.Specialized;
using Jint.Runtime.Interop;
using System;
using System.Linq;
using Jint;
using Jint.Native;
using Jint.Native.Array;
using Jint.Runtime;
using Jint.Runtime.Modules;
using Velletra.HoloScript.Runtime.Data;
namespace Velletra.HoloScript.Runtime.Selectors
{
    /// <summary>
    /// Script-facing adapter for a selector whose result kind is not fixed; the asObject, asPart,
    /// asUser and asAsset methods re-wrap the same selector under a typed adapter.
    /// </summary>
    [JsBindObject]
    public class ViewSelectorJsAdapterUnknownType : ObjectInstance, IViewSelectorJs
    {
        /// <summary>
        /// Supplies the engine for every wrapper and the contextual property context that each
        /// resolving call reads again; it stays null on instances built with only an engine.
        /// </summary>
        private readonly ScriptingSystem ss;

        /// <summary>
        /// Set only by the two-argument constructor, so the selector stays the same for the
        /// adapter's lifetime.
        /// </summary>
        public ViewSelector impl { get; private set; }

        public ViewSelector Impl => impl;
        /// <summary>
        /// Chains to the engine constructor first so the ObjectInstance base is bound to ss.Engine
        /// before the selector and scripting system are stored.
        /// </summary>
        public ViewSelectorJsAdapterUnknownType(ScriptingSystem ss, ViewSelector impl) : this(ss.Engine)
        {
            this.ss = ss;
            this.impl = impl;
        }

        #region Methods
        /// <summary>
        /// Same result as resolve; both names are exposed to scripts.
        /// </summary>
        [JsBindMethod]
        public PropertyView[] computeViews()
        {
            return resolve();
        }
        /// <summary>
        /// Enumerates the selector again on every call, so results follow the current context
        /// rather than an earlier snapshot; an empty enumeration gives an empty array.
        /// </summary>
        [JsBindMethod]
        public PropertyView[] resolve()
        {
            return impl.EnumerateCurrentPropertyPaths(ss.RuntimeImpl.ContextualPropertyContext).Select(psm => new PropertyView(psm, ss.Engine)).ToArray();
        }
        /// <summary>
        /// Like resolve, but every view in the result is built with the same ops instance passed
        /// in.
        /// </summary>
        [JsBindMethod]
        public PropertyView[] resolveEditable(OpContext ops)
        {
            return impl.EnumerateCurrentPropertyPaths(ss.RuntimeImpl.ContextualPropertyContext).Select(psm => new PropertyView(psm, ops, ss.Engine)).ToArray();
        }
        /// <summary>
        /// Stops after the first enumerated path; null when the selector yields nothing, which the
        /// script wrapper turns into undefined.
        /// </summary>
        [JsBindMethod]
        public PropertyView first()
        {
            var psm = impl.EnumerateCurrentPropertyPaths(ss.RuntimeImpl.ContextualPropertyContext).FirstOrDefault();
            return psm == null ? null : new PropertyView(psm, ss.Engine);
        }


        /// <summary>
        /// Same single-path lookup as first, but the view is built with the given OpContext.
        /// </summary>
        [JsBindMethod]
        public PropertyView firstEditable(OpContext ops)
        {
            var psm = impl.EnumerateCurrentPropertyPaths(ss.RuntimeImpl.ContextualPropertyContext).FirstOrDefault();
            return psm == null ? null : new PropertyView(psm, ops, ss.Engine);
        }
        /// <summary>
        /// Each as* call builds a new typed adapter from this adapter's ss and impl; nothing is
        /// cached, so two calls give two distinct objects.
        /// </summary>
        [JsBindMethod]
        public ViewSelectorJsAdapterObjects asObject()
        {
            return new ViewSelectorJsAdapterObjects(ss, impl);
        }
        [JsBindMethod]
        public ViewSelectorJsAdapterParts asPart()
        {
            return new ViewSelectorJsAdapterParts(ss, impl);
        }
        [JsBindMethod]
        public ViewSelectorJsAdapterUsers asUser()
        {
            return new ViewSelectorJsAdapterUsers(ss, impl);
        }
        [JsBindMethod]
        public ViewSelectorJsAdapterAssets asAsset()
        {
            return new ViewSelectorJsAdapterAssets(ss, impl);
        }
        /// <summary>
        /// Hands the work to ViewSelectorJsFactory.map with this adapter's ss and impl;
        /// trackedProperties is null when the caller leaves it out.
        /// </summary>
        [JsBindMethod]
        public ViewSelectorJsAdapterUnknownType map(Func<PropertyView, PropertyView[]> mapper, PropertyId[] trackedProperties = null)
        {
            return ViewSelectorJsFactory.map(ss, impl, mapper, trackedProperties);
        }
        #endregion

        #region Construction

        /// <summary>
        /// Builds an adapter with no scripting system or selector; InitStatic and InitModule
        /// register instances built this way.
        /// </summary>
        public ViewSelectorJsAdapterUnknownType(Engine eng) : base(eng)
        {

        }

        /// <summary>
        /// Publishes an instance as a global named after the class.
        /// </summary>
        public static void InitStatic(Engine e)
        {
            e.SetValue(nameof(ViewSelectorJsAdapterUnknownType), new ViewSelectorJsAdapterUnknownType(e));
        }

        /// <summary>
        /// Exports an instance under the class name from the module being built.
        /// </summary>
        public static void InitModule(ModuleBuilder mb, Engine e)
        {
            mb.ExportValue(nameof(ViewSelectorJsAdapterUnknownType), new ViewSelectorJsAdapterUnknownType(e));
        }

        #endregion

        /// <summary>
        /// Looks up names by exact string comparison and ignores receiver; any name not listed,
        /// prototype members included, gives undefined. "toJSON" returns the adapter itself rather
        /// than a function, and it is the only name Get answers that GetOwnProperty and
        /// GetOwnPropertyKeys do not report.
        /// </summary>
        public override JsValue Get(JsValue property, JsValue receiver)
        {
            if (property == "computeViews")
            {
                return __computeViews;
            }
            else if (property == "resolve")
            {
                return __resolve;
            }
            else if (property == "resolveEditable")
            {
                return __resolveEditable;
            }
            else if (property == "first")
            {
                return __first;
            }
            else if (property == "firstEditable")
            {
                return __firstEditable;
            }
            else if (property == "asObject")
            {
                return __asObject;
            }
            else if (property == "asPart")
            {
                return __asPart;
            }
            else if (property == "asUser")
            {
                return __asUser;
            }
            else if (property == "asAsset")
            {
                return __asAsset;
            }
            else if (property == "map")
            {
                return __map;
            }
            else if (property == "toJSON")
            {
                return this;
            }

            return JsValue.Undefined;
        }

        /// <summary>
        /// Refuses every write by returning false and leaves all properties unchanged.
        /// </summary>
        public override bool Set(JsValue property, JsValue value, JsValue receiver)
        {
            return false;
        }

        /// <summary>
        /// Reports the same ten names as Get, excluding toJSON. Each descriptor is cached and holds
        /// the same Function object that Get returns.
        /// </summary>
        public override PropertyDescriptor GetOwnProperty(JsValue property)
        {
            if (property == "computeViews")
            {
                return __computeViews_property;
            }
            else if (property == "resolve")
            {
                return __resolve_property;
            }
            else if (property == "resolveEditable")
            {
                return __resolveEditable_property;
            }
            else if (property == "first")
            {
                return __first_property;
            }
            else if (property == "firstEditable")
            {
                return __firstEditable_property;
            }
            else if (property == "asObject")
            {
                return __asObject_property;
            }
            else if (property == "asPart")
            {
                return __asPart_property;
            }
            else if (property == "asUser")
            {
                return __asUser_property;
            }
            else if (property == "asAsset")
            {
                return __asAsset_property;
            }
            else if (property == "map")
            {
                return __map_property;
            }

            return PropertyDescriptor.Undefined;
        }

        /// <summary>
        /// Defining new properties always throws, so the property set stays fixed.
        /// </summary>
        protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc)
        {
            throw new InvalidOperationException("Instance does not support setting new properties.");
        }

        /// <summary>
        /// Builds the key list once and reuses it; the types filter is ignored, so the same ten
        /// string keys come back for any request.
        /// </summary>
        public override List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol)
        {
            return keys ?? (keys = new List<JsValue>() { "computeViews", "resolve", "resolveEditable", "first", "firstEditable", "asObject", "asPart", "asUser", "asAsset", "map" });
        }

        /// <summary>
        /// Cached key list, filled on the first GetOwnPropertyKeys call.
        /// </summary>
        private List<JsValue> keys;
        /// <summary>
        /// Each exposed member uses the same pattern: a cached ClrFunction with declared length 0,
        /// plus a cached descriptor holding it as non-writable, enumerable and configurable.
        /// Repeated reads of one name therefore give the identical object.
        /// </summary>
        private Function __computeViews_backingField;

        /// <summary>
        /// Created lazily because Engine must already be set on the base object before a
        /// ClrFunction can be bound to it.
        /// </summary>
        private Function __computeViews
        {
            get => __computeViews_backingField ?? (__computeViews_backingField = new ClrFunction(Engine, "computeViews", computeViewsFunctionImpl, 0, PropertyFlag.ConfigurableSet | PropertyFlag.EnumerableSet | PropertyFlag.WritableSet));
        }
        private PropertyDescriptor __computeViews_property_backingField;
        /// <summary>
        /// Descriptor arguments are value, writable=false, enumerable=true, configurable=true.
        /// </summary>
        private PropertyDescriptor __computeViews_property
        {
            get => __computeViews_property_backingField ?? (__computeViews_property_backingField = new PropertyDescriptor(__computeViews, false, true, true));
        }

        private Function __resolve_backingField;

        private Function __resolve
        {
            get => __resolve_backingField ?? (__resolve_backingField = new ClrFunction(Engine, "resolve", resolveFunctionImpl, 0, PropertyFlag.ConfigurableSet | PropertyFlag.EnumerableSet | PropertyFlag.WritableSet));
        }
        private PropertyDescriptor __resolve_property_backingField;
        private PropertyDescriptor __resolve_property
        {
            get => __resolve_property_backingField ?? (__resolve_property_backingField = new PropertyDescriptor(__resolve, false, true, true));
        }

        private Function __resolveEditable_backingField;

        private Function __resolveEditable
        {
            get => __resolveEditable_backingField ?? (__resolveEditable_backingField = new ClrFunction(Engine, "resolveEditable", resolveEditableFunctionImpl, 0, PropertyFlag.ConfigurableSet | PropertyFlag.EnumerableSet | PropertyFlag.WritableSet));
        }
        private PropertyDescriptor __resolveEditable_property_backingField;
        private PropertyDescriptor __resolveEditable_property
        {
            get => __resolveEditable_property_backingField ?? (__resolveEditable_property_backingField = new PropertyDescriptor(__resolveEditable, false, true, true));
        }

        private Function __first_backingField;

        private Function __first
        {
            get => __first_backingField ?? (__first_backingField = new ClrFunction(Engine, "first", firstFunctionImpl, 0, PropertyFlag.ConfigurableSet | PropertyFlag.EnumerableSet | PropertyFlag.WritableSet));
        }
        private PropertyDescriptor __first_property_backingField;
        private PropertyDescriptor __first_property
        {
            get => __first_property_backingField ?? (__first_property_backingField = new PropertyDescriptor(__first, false, true, true));
        }

        private Function __firstEditable_backingField;

        private Function __firstEditable
        {
            get => __firstEditable_backingField ?? (__firstEditable_backingField = new ClrFunction(Engine, "firstEditable", firstEditableFunctionImpl, 0, PropertyFlag.ConfigurableSet | PropertyFlag.EnumerableSet | PropertyFlag.WritableSet));
        }
        private PropertyDescriptor __firstEditable_property_backingField;
        private PropertyDescriptor __firstEditable_property
        {
            get => __firstEditable_property_backingField ?? (__firstEditable_property_backingField = new PropertyDescriptor(__firstEditable, false, true, true));
        }

        private Function __asObject_backingField;

        private Function __asObject
        {
            get => __asObject_backingField ?? (__asObject_backingField = new ClrFunction(Engine, "asObject", asObjectFunctionImpl, 0, PropertyFlag.ConfigurableSet | PropertyFlag.EnumerableSet | PropertyFlag.WritableSet));
        }
        private PropertyDescriptor __asObject_property_backingField;
        private PropertyDescriptor __asObject_property
        {
            get => __asObject_property_backingField ?? (__asObject_property_backingField = new PropertyDescriptor(__asObject, false, true, true));
        }

        private Function __asPart_backingField;

        private Function __asPart
        {
            get => __asPart_backingField ?? (__asPart_backingField = new ClrFunction(Engine, "asPart", asPartFunctionImpl, 0, PropertyFlag.ConfigurableSet | PropertyFlag.EnumerableSet | PropertyFlag.WritableSet));
        }
        private PropertyDescriptor __asPart_property_backingField;
        private PropertyDescriptor __asPart_property
        {
            get => __asPart_property_backingField ?? (__asPart_property_backingField = new PropertyDescriptor(__asPart, false, true, true));
        }

        private Function __asUser_backingField;

        private Function __asUser
        {
            get => __asUser_backingField ?? (__asUser_backingField = new ClrFunction(Engine, "asUser", asUserFunctionImpl, 0, PropertyFlag.ConfigurableSet | PropertyFlag.EnumerableSet | PropertyFlag.WritableSet));
        }
        private PropertyDescriptor __asUser_property_backingField;
        private PropertyDescriptor __asUser_property
        {
            get => __asUser_property_backingField ?? (__asUser_property_backingField = new PropertyDescriptor(__asUser, false, true, true));
        }

        private Function __asAsset_backingField;

        private Function __asAsset
        {
            get => __asAsset_backingField ?? (__asAsset_backingField = new ClrFunction(Engine, "asAsset", asAssetFunctionImpl, 0, PropertyFlag.ConfigurableSet | PropertyFlag.EnumerableSet | PropertyFlag.WritableSet));
        }
        private PropertyDescriptor __asAsset_property_backingField;
        private PropertyDescriptor __asAsset_property
        {
            get => __asAsset_property_backingField ?? (__asAsset_property_backingField = new PropertyDescriptor(__asAsset, false, true, true));
        }

        private Function __map_backingField;

        private Function __map
        {
            get => __map_backingField ?? (__map_backingField = new ClrFunction(Engine, "map", mapFunctionImpl, 0, PropertyFlag.ConfigurableSet | PropertyFlag.EnumerableSet | PropertyFlag.WritableSet));
        }
        private PropertyDescriptor __map_property_backingField;
        private PropertyDescriptor __map_property
        {
            get => __map_property_backingField ?? (__map_property_backingField = new PropertyDescriptor(__map, false, true, true));
        }

        /// <summary>
        /// Turns the C# array into a JavaScript array element by element: null entries become
        /// undefined, and a null result gives an empty array instead of null.
        /// </summary>
        private JsValue computeViewsFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var result = computeViews();if (result != null)
            {
                JsValue[] arr = new JsValue[result.Length];
                for (int i = 0; i < result.Length; ++i)
                {
                    arr[i] = result[i] ?? JsValue.Undefined;
                }
                return Engine.Intrinsics.Array.Construct(arr);
            }
            else
            {
                return Engine.Intrinsics.Array.Construct(0);
            }        }

        /// <summary>
        /// Same conversion as computeViewsFunctionImpl, applied to the result of resolve.
        /// </summary>
        private JsValue resolveFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var result = resolve();if (result != null)
            {
                JsValue[] arr = new JsValue[result.Length];
                for (int i = 0; i < result.Length; ++i)
                {
                    arr[i] = result[i] ?? JsValue.Undefined;
                }
                return Engine.Intrinsics.Array.Construct(arr);
            }
            else
            {
                return Engine.Intrinsics.Array.Construct(0);
            }        }

        /// <summary>
        /// Demands at least one argument; extra arguments are ignored.
        /// </summary>
        private JsValue resolveEditableFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            OpContext ops = null;
            if (arguments.Length < 1)
            {
                throw new ArgumentException(string.Concat("Insufficient Argument Count for function 'resolveEditable(Velletra.HoloScript.Runtime.Op.OpContext)' (", arguments.Length, " provided)."));
            }
            // The "as" cast does not throw: an argument that is not an OpContext, such as a number
            // or a plain object, reaches resolveEditable as null.
            ops = arguments[0] as OpContext;
            var result = resolveEditable(ops);if (result != null)
            {
                JsValue[] arr = new JsValue[result.Length];
                for (int i = 0; i < result.Length; ++i)
                {
                    arr[i] = result[i] ?? JsValue.Undefined;
                }
                return Engine.Intrinsics.Array.Construct(arr);
            }
            else
            {
                return Engine.Intrinsics.Array.Construct(0);
            }        }

        /// <summary>
        /// A missing first view is returned to the script as undefined, not null.
        /// </summary>
        private JsValue firstFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            return first() ?? JsValue.Undefined;
        }

        /// <summary>
        /// Same argument check and lenient cast as resolveEditableFunctionImpl, then undefined when
        /// no view is found.
        /// </summary>
        private JsValue firstEditableFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            OpContext ops = null;
            if (arguments.Length < 1)
            {
                throw new ArgumentException(string.Concat("Insufficient Argument Count for function 'firstEditable(Velletra.HoloScript.Runtime.Op.OpContext)' (", arguments.Length, " provided)."));
            }
            ops = arguments[0] as OpContext;
            return firstEditable(ops) ?? JsValue.Undefined;
        }

        /// <summary>
        /// The as* wrappers take no arguments and ignore any that are passed.
        /// </summary>
        private JsValue asObjectFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            return asObject() ?? JsValue.Undefined;
        }

        private JsValue asPartFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            return asPart() ?? JsValue.Undefined;
        }

        private JsValue asUserFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            return asUser() ?? JsValue.Undefined;
        }

        private JsValue asAssetFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            return asAsset() ?? JsValue.Undefined;
        }

        /// <summary>
        /// Converts the script's arguments into a C# mapper delegate and an optional PropertyId
        /// array, then calls map.
        /// </summary>
        private JsValue mapFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            Func<PropertyView, PropertyView[]> mapper = null;
            PropertyId[] trackedProperties = null;
            // Records whether the caller passed a second argument, so the matching map overload is
            // chosen at the end.
            var __paramLength = 1;
            if (arguments.Length < 1)
            {
                throw new ArgumentException(string.Concat("Insufficient Argument Count for function 'map(System.Func<Velletra.HoloScript.Runtime.Data.PropertyView, Velletra.HoloScript.Runtime.Data.PropertyView[]>,Velletra.Comm.Prop.PropertyId[])' (", arguments.Length, " provided)."));
            }
            var arg0 = arguments[0];
            // The first argument must be a callable JavaScript Function; anything else throws a
            // FormatException before map is reached.
            if (!(arg0 is Function __arg0f))
            {
                throw new FormatException("Assigning Property 'arg0' must be a Function.");
            }
            // The delegate calls the script function once per view, passing the view as the only
            // argument, and requires an array back.
            mapper = (darg0) =>
            {
                JsValue p = JsValue.Undefined;
                p = darg0 ?? JsValue.Undefined;
                var clrDelegReturnVal = JsValueExtensions.Call(__arg0f, new JsValue[] { p });
                // A non-array return, including undefined from a function with no return, throws
                // at the time the delegate runs inside map, not when map is called.
                if (!clrDelegReturnVal.IsArray())
                {
                    throw new FormatException("Assigning Property 'clrDelegReturnVal' must be an Array.");
                }
                var arrtclrDelegReturnVal = clrDelegReturnVal.AsArray();
                var arrTclrDelegReturnVal = new PropertyView[arrtclrDelegReturnVal.Length];
                // Items that are not PropertyView objects become null rather than failing. For
                // example, a script that returns [view, 5] yields a two-element array of view and
                // null.
                for (int i = 0; i < arrtclrDelegReturnVal.Length; ++i)
                {
                    var item = arrtclrDelegReturnVal.Get(i);
                    arrTclrDelegReturnVal[i] = item as PropertyView;
                }
                return arrTclrDelegReturnVal;
            };
            trackedProperties = null;
            // Any second argument counts, so an explicit undefined or null fails the array check
            // and throws, while leaving the argument out keeps trackedProperties null.
            if (arguments.Length > 1)
            {
                var arg1 = arguments[1];
                if (!arg1.IsArray())
                {
                    throw new FormatException("Assigning Property 'arg1' must be an Array.");
                }
                var arrtarg1 = arg1.AsArray();
                var arrTarg1 = new PropertyId[arrtarg1.Length];
                // Each element goes through PropertyIdConverters.FromJs, so the PropertyId array
                // has the same length and order as the script array.
                for (int i = 0; i < arrtarg1.Length; ++i)
                {
                    var item = arrtarg1.Get(i);
                    arrTarg1[i] = PropertyIdConverters.FromJs(item);
                }
                trackedProperties = arrTarg1;
                __paramLength = 2;
            }
            // With one argument map is called without trackedProperties, so it gets the default
            // null, the same as passing null explicitly.
            if (__paramLength == 1)
            {
                return map(mapper) ?? JsValue.Undefined;
            } else {
                return map(mapper,trackedProperties) ?? JsValue.Undefined;
            }        }
    }
}
