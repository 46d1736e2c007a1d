/*
 * Presents a user view selector to Jint scripts as a fixed object whose members are ten functions:
 * computeViews, resolve, resolveEditable, first, firstEditable, map, byName, byUserId,
 * byConnectionId and when. Get and GetOwnProperty route each name to a function object and its
 * descriptor, both created on first use and cached per instance, and the object refuses writes and
 * new properties. Each function converts its JS arguments to CLR values, calls the class method of
 * the same name and converts the result back. Array results become JS arrays, with null items
 * turned into undefined, and a null single result becomes undefined. map and when also wrap a JS
 * callback as a CLR delegate and can take an array of property ids to track.
 */
using System;
using System.Collections.Generic;
using Velletra.Comm.Prop;
using Velletra.HoloScript.Runtime.Data;
using Velletra.HoloScript.Runtime.Op;
using Jint;
using Jint.Native;
using Jint.Native.Function;
using Jint.Native.Object;
using Jint.Runtime;
using Jint.Runtime.Descriptors;
using Jint.Runtime.Interop;

namespace Velletra.HoloScript.Runtime.Selectors
{
    public partial class ViewSelectorJsAdapterUsers : ObjectInstance, IViewSelectorJs
    {
        /// <summary>
        /// The engine passed here is the one used later to build the ClrFunction wrappers and the
        /// result arrays.
        /// </summary>
        public ViewSelectorJsAdapterUsers(Engine eng) : base(eng) { }

        /// <summary>
        /// Names are compared one by one, and any name not listed, inherited ones included, reads
        /// as undefined. toJSON returns the object itself instead of a function.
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
            if (property == "byUserId") return __byUserId;
            if (property == "byConnectionId") return __byConnectionId;
            if (property == "when") return __when;
            if (property == "toJSON") return this;
            return Undefined;
        }

        /// <summary>
        /// Returning false makes every assignment fail; in strict-mode script a failed assignment
        /// throws a TypeError.
        /// </summary>
        public override bool Set(JsValue property, JsValue value, JsValue receiver) { return false; }

        /// <summary>
        /// toJSON has no descriptor here, so it can be read through Get but is not reported as an
        /// own property.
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
            if (property == "byUserId") return __byUserId_property;
            if (property == "byConnectionId") return __byConnectionId_property;
            if (property == "when") return __when_property;
            return PropertyDescriptor.Undefined;
        }

        /// <summary>
        /// Reached when a script tries to define a new property, for example with
        /// Object.defineProperty.
        /// </summary>
        protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc) { throw new InvalidOperationException("Instance does not support setting new properties."); }

        /// <summary>
        /// The key list is built once, in the same order as Get. It leaves out toJSON, so
        /// enumeration shows only the ten functions.
        /// </summary>
        List<JsValue> keys;
        public override List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol)
        {
            return keys ??= new List<JsValue>()
            {
                    "computeViews",
                    "resolve",
                    "resolveEditable",
                    "first",
                    "firstEditable",
                    "map",
                    "byName",
                    "byUserId",
                    "byConnectionId",
                    "when",
            };
        }

        /// <summary>
        /// All of these fields stay null until their member is first read. The accessors below fill
        /// each one once.
        /// </summary>
        private Function __computeViews_backingField;
        private PropertyDescriptor __computeViews_property_backingField;
        private Function __resolve_backingField;
        private PropertyDescriptor __resolve_property_backingField;
        private Function __resolveEditable_backingField;
        private PropertyDescriptor __resolveEditable_property_backingField;
        private Function __first_backingField;
        private PropertyDescriptor __first_property_backingField;
        private Function __firstEditable_backingField;
        private PropertyDescriptor __firstEditable_property_backingField;
        private Function __map_backingField;
        private PropertyDescriptor __map_property_backingField;
        private Function __byName_backingField;
        private PropertyDescriptor __byName_property_backingField;
        private Function __byUserId_backingField;
        private PropertyDescriptor __byUserId_property_backingField;
        private Function __byConnectionId_backingField;
        private PropertyDescriptor __byConnectionId_property_backingField;
        private Function __when_backingField;
        private PropertyDescriptor __when_property_backingField;
        /// <summary>
        /// Each function is created once per instance, so repeated reads return the same object.
        /// Every function gets a declared length of 0, even those that need arguments.
        /// </summary>
        private Function __computeViews => __computeViews_backingField ??= new ClrFunction(Engine, "computeViews", computeViewsFunctionImpl, 0, PropertyFlag.AllForbidden);
        /// <summary>
        /// Each descriptor is non-writable, enumerable and configurable.
        /// </summary>
        private PropertyDescriptor __computeViews_property => __computeViews_property_backingField ??= new PropertyDescriptor(__computeViews, false, true, true);
        private Function __resolve => __resolve_backingField ??= new ClrFunction(Engine, "resolve", resolveFunctionImpl, 0, PropertyFlag.AllForbidden);
        private PropertyDescriptor __resolve_property => __resolve_property_backingField ??= new PropertyDescriptor(__resolve, false, true, true);
        private Function __resolveEditable => __resolveEditable_backingField ??= new ClrFunction(Engine, "resolveEditable", resolveEditableFunctionImpl, 0, PropertyFlag.AllForbidden);
        private PropertyDescriptor __resolveEditable_property => __resolveEditable_property_backingField ??= new PropertyDescriptor(__resolveEditable, false, true, true);
        private Function __first => __first_backingField ??= new ClrFunction(Engine, "first", firstFunctionImpl, 0, PropertyFlag.AllForbidden);
        private PropertyDescriptor __first_property => __first_property_backingField ??= new PropertyDescriptor(__first, false, true, true);
        private Function __firstEditable => __firstEditable_backingField ??= new ClrFunction(Engine, "firstEditable", firstEditableFunctionImpl, 0, PropertyFlag.AllForbidden);
        private PropertyDescriptor __firstEditable_property => __firstEditable_property_backingField ??= new PropertyDescriptor(__firstEditable, false, true, true);
        private Function __map => __map_backingField ??= new ClrFunction(Engine, "map", mapFunctionImpl, 0, PropertyFlag.AllForbidden);
        private PropertyDescriptor __map_property => __map_property_backingField ??= new PropertyDescriptor(__map, false, true, true);
        private Function __byName => __byName_backingField ??= new ClrFunction(Engine, "byName", byNameFunctionImpl, 0, PropertyFlag.AllForbidden);
        private PropertyDescriptor __byName_property => __byName_property_backingField ??= new PropertyDescriptor(__byName, false, true, true);
        private Function __byUserId => __byUserId_backingField ??= new ClrFunction(Engine, "byUserId", byUserIdFunctionImpl, 0, PropertyFlag.AllForbidden);
        private PropertyDescriptor __byUserId_property => __byUserId_property_backingField ??= new PropertyDescriptor(__byUserId, false, true, true);
        private Function __byConnectionId => __byConnectionId_backingField ??= new ClrFunction(Engine, "byConnectionId", byConnectionIdFunctionImpl, 0, PropertyFlag.AllForbidden);
        private PropertyDescriptor __byConnectionId_property => __byConnectionId_property_backingField ??= new PropertyDescriptor(__byConnectionId, false, true, true);
        private Function __when => __when_backingField ??= new ClrFunction(Engine, "when", whenFunctionImpl, 0, PropertyFlag.AllForbidden);
        private PropertyDescriptor __when_property => __when_property_backingField ??= new PropertyDescriptor(__when, false, true, true);

        private JsValue computeViewsFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            // A null result from computeViews becomes an empty array, not undefined. Null items
            // become undefined, so [v1, null] comes back as [v1, undefined].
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
            // Construct(0) builds an empty array with length 0.
            return Engine.Intrinsics.Array.Construct(0);
        }

        private JsValue resolveFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            // resolve converts its result the same way as computeViews: null gives an empty array
            // and null items give undefined.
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
            // At least one argument is required. The as cast turns any value that is not an
            // OpContext into null, so resolveEditable({}) passes null to resolveEditable without
            // an error here.
            if (arguments.Length == 0) { throw new System.ArgumentException($"Insufficient Argument Count for function 'resolveEditable(Velletra.HoloScript.Runtime.Op.OpContext)' ({arguments.Length} provided)."); }
            clrops0 = arguments[0] as OpContext;
            var result = resolveEditable(clrops0);
            if (result != null)
            {
                var arr = new JsValue[result.Length];
                for (int i = 0; i < result.Length; i++)
                {
                    // Null items become undefined, so the JS array keeps the same length and order
                    // as the CLR array.
                    arr[i] = result[i] ?? Undefined;
                }
                return Engine.Intrinsics.Array.Construct(arr);
            }
            return Engine.Intrinsics.Array.Construct(0);
        }

        private JsValue firstFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var clrReturnVal = first();
            // first takes no arguments, and a null view comes back as undefined.
            return clrReturnVal != null ? clrReturnVal : Undefined;
        }

        private JsValue firstEditableFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            OpContext clrops0 = default;
            if (arguments.Length == 0) { throw new System.ArgumentException($"Insufficient Argument Count for function 'firstEditable(Velletra.HoloScript.Runtime.Op.OpContext)' ({arguments.Length} provided)."); }
            // firstEditable checks its argument the same way as resolveEditable, so a
            // non-OpContext value reaches firstEditable as null.
            clrops0 = arguments[0] as OpContext;
            var clrReturnVal = firstEditable(clrops0);
            return clrReturnVal != null ? clrReturnVal : Undefined;
        }

        private JsValue mapFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            // overloadIndex records which map overload to call: 1 for the mapper alone, 2 once a
            // second argument has been given.
            int overloadIndex = 0;
            Func<PropertyView, PropertyView[]> mapper = default;
            overloadIndex = 1;
            if (arguments.Length == 0) { throw new System.ArgumentException($"Insufficient Argument Count for function 'map(System.Func<Velletra.HoloScript.Runtime.Data.PropertyView, Velletra.HoloScript.Runtime.Data.PropertyView[]>,Velletra.Comm.Prop.PropertyId[])' ({arguments.Length} provided)."); }
            {
                var jsDelg0 = arguments[0] as Function;
                // The first argument must be a JS function. Anything else throws a FormatException
                // before map is called.
                if (jsDelg0 is null) { throw new System.FormatException($"Assigning Property 'arg0' must be a Function."); }
                // The delegate calls back into script each time the selector invokes it, not when
                // map is called, so a non-array callback result throws a FormatException at that
                // later point. The callback gets undefined in place of a null view.
                mapper = (darg0) =>
                {
                    JsValue clrDelegReturnVal = jsDelg0.Call(darg0 != null ? darg0 : Undefined);
                    if (!clrDelegReturnVal.IsArray()) { throw new System.FormatException($"Assigning Property 'clrDelegReturnVal' must be an Array."); }
                    var arrayClrDelegReturnVal = clrDelegReturnVal.AsArray();
                    var clrDelegReturnValArr = new PropertyView[(int)arrayClrDelegReturnVal.Length];
                    for (uint k = 0; k < arrayClrDelegReturnVal.Length; k++)
                    {
                        // The as cast turns items that are not PropertyView objects into null. A
                        // callback returning [view, 5] gives [view, null].
                        clrDelegReturnValArr[k] = arrayClrDelegReturnVal.Get(k) as PropertyView;
                    }
                    return clrDelegReturnValArr;
                };
            }
            PropertyId[] trackedProperties = default;
            // Any second argument, even an explicit undefined, is converted, and a value that is
            // not an array throws a FormatException.
            if (arguments.Length > 1)
            {
                trackedProperties = PropertyIdArrayFromJs(arguments[1]);
                overloadIndex = 2;
            }
            // With only the mapper, the one-argument map overload runs and no tracked properties
            // are passed.
            var clrReturnVal = overloadIndex == 1 ? map(mapper) : map(mapper, trackedProperties);
            return clrReturnVal != null ? clrReturnVal : Undefined;
        }

        private JsValue byNameFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            int overloadIndex = 0;
            string name = default;
            overloadIndex = 1;
            if (arguments.Length == 0) { throw new System.ArgumentException($"Insufficient Argument Count for function 'byName(string,Velletra.HoloScript.Runtime.Selectors.ViewSelectorStringMatchOptions)' ({arguments.Length} provided)."); }
            // A name that is not a string becomes null, so byName(42) calls byName(null).
            name = arguments[0].IsString() ? arguments[0].AsString() : null;
            ViewSelectorStringMatchOptions ops = default;
            if (arguments.Length > 1)
            {
                // The options object is converted, and the two-argument overload is chosen.
                ops = ViewSelectorStringMatchOptions_AutoJsConversions.FromJs(arguments[1], Engine);
                overloadIndex = 2;
            }
            // A null selector result comes back to script as undefined.
            var clrReturnVal = overloadIndex == 1 ? byName(name) : byName(name, ops);
            return clrReturnVal != null ? clrReturnVal : Undefined;
        }

        private JsValue byUserIdFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            string id = default;
            if (arguments.Length == 0) { throw new System.ArgumentException($"Insufficient Argument Count for function 'byUserId(string)' ({arguments.Length} provided)."); }
            // A user id that is not a string becomes null before byUserId is called.
            id = arguments[0].IsString() ? arguments[0].AsString() : null;
            var clrReturnVal = byUserId(id);
            return clrReturnVal != null ? clrReturnVal : Undefined;
        }

        private JsValue byConnectionIdFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            string id = default;
            if (arguments.Length == 0) { throw new System.ArgumentException($"Insufficient Argument Count for function 'byConnectionId(string)' ({arguments.Length} provided)."); }
            // A connection id that is not a string also becomes null, as in byUserId.
            id = arguments[0].IsString() ? arguments[0].AsString() : null;
            var clrReturnVal = byConnectionId(id);
            return clrReturnVal != null ? clrReturnVal : Undefined;
        }

        private JsValue whenFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            int overloadIndex = 0;
            Func<PropertyView, bool> predicate = default;
            overloadIndex = 1;
            if (arguments.Length == 0) { throw new System.ArgumentException($"Insufficient Argument Count for function 'when(System.Func<Velletra.HoloScript.Runtime.Data.PropertyView, bool>,Velletra.Comm.Prop.PropertyId[])' ({arguments.Length} provided)."); }
            {
                var jsDelg0 = arguments[0] as Function;
                if (jsDelg0 is null) { throw new System.FormatException($"Assigning Property 'arg0' must be a Function."); }
                // The callback's result is read with AsBoolean rather than through JS truthiness,
                // and a null view is passed to it as undefined.
                predicate = (darg0) => jsDelg0.Call(darg0 != null ? darg0 : Undefined).AsBoolean();
            }
            PropertyId[] trackedProperties = default;
            if (arguments.Length > 1)
            {
                // Tracked properties work the same way as in map: any second argument must be an
                // array of property ids.
                trackedProperties = PropertyIdArrayFromJs(arguments[1]);
                overloadIndex = 2;
            }
            // The overload is chosen the same way as in map, and a null result comes back as
            // undefined.
            var clrReturnVal = overloadIndex == 1 ? when(predicate) : when(predicate, trackedProperties);
            return clrReturnVal != null ? clrReturnVal : Undefined;
        }

        /// <summary>
        /// Shared by map and when. The error names 'arg1' because this value is always the second
        /// argument.
        /// </summary>
        private static PropertyId[] PropertyIdArrayFromJs(JsValue v)
        {
            if (!v.IsArray()) { throw new System.FormatException($"Assigning Property 'arg1' must be an Array."); }
            var arrayarg1 = v.AsArray();
            // The JS array length is cast to int for the CLR array. A two-element JS array gives
            // two PropertyIds in the same order.
            var arg1Arr = new PropertyId[(int)arrayarg1.Length];
            for (uint k = 0; k < arrayarg1.Length; k++)
            {
                // Each element is converted on its own, so a single bad entry fails the whole
                // call.
                arg1Arr[k] = PropertyIdConverters.FromJs(arrayarg1.Get(k));
            }
            return arg1Arr;
        }
    }
}
