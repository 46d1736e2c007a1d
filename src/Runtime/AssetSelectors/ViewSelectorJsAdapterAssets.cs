/*
 * Exposes an asset view selector to Jint scripts as a JavaScript object with ten script-callable
 * members. Each member is a lazily built ClrFunction that unpacks the JavaScript arguments, calls
 * the matching C# method, and converts the result back: arrays of PropertyView become JS arrays,
 * and null becomes undefined. The C# methods either evaluate the wrapped ViewSelector against the
 * scripting system's contextual property context, or wrap a narrowed selector in a new adapter so
 * scripts can chain calls such as byType(...).when(...). Property reads, own-property lookups and
 * key listing are answered from fixed name lists, and writes are refused. A blank instance built
 * from the engine alone is registered as a global or a module export.
 */
#pragma warning disable

using Jint;
using System;
using System.Linq;
using Jint.Native;
using Jint.Native.Array;
using Jint.Native.Object;
using Jint.Native.Function;
using Jint.Native.TypedArray;
using Jint.Runtime.Modules;
using Jint.Runtime.Descriptors;
using Jint.Runtime.Interop;
using System.Collections.Generic;
using Jint.Runtime;
using Velletra.Comm.Prop;
using Velletra.HoloScript.RoomScriptingSystem;
using Velletra.HoloScript.Runtime.Data;
using Velletra.HoloScript.Runtime.Selectors;
namespace Velletra.HoloScript.Runtime.Selectors
{
    /// <summary>
    /// Both wrapped fields are readonly, so a narrowing call returns a fresh adapter instead of
    /// changing this one, and earlier selectors in a chain stay usable.
    /// </summary>
    [JsBindObject]
    public class ViewSelectorJsAdapterAssets : ObjectInstance, IViewSelectorJs
    {
        /// <summary>
        /// Supplies the Engine for every PropertyView it creates and the runtime whose
        /// ContextualPropertyContext is read again on each evaluation, so results reflect the state
        /// at call time rather than at construction.
        /// </summary>
        private readonly ScriptingSystem ss;
        /// <summary>
        /// The concrete type of this selector decides two things: whether byName, byId and byType
        /// are allowed, and which way when() builds its filter.
        /// </summary>
        private readonly ViewSelector impl;

        private bool IsSourceAssets => impl is ViewSelectorSourceAssets;
        private ViewSelectorSourceAssets AsSourceAssets => impl as ViewSelectorSourceAssets;

        public ViewSelector Impl => impl;

        /// <summary>
        /// Chains to the engine-only constructor so the ObjectInstance base is tied to the
        /// scripting system's engine before the selector is stored.
        /// </summary>
        public ViewSelectorJsAdapterAssets(ScriptingSystem ss, ViewSelector impl) : this(ss.Engine)
        {
            this.ss = ss;
            this.impl = impl;
        }

        [JsBindMethod]
        public Velletra.HoloScript.Runtime.Data.PropertyView[] computeViews()
        {
            // Same result as resolve(); both names are exposed to scripts.
            return resolve();
        }

        [JsBindMethod]
        public Velletra.HoloScript.Runtime.Data.PropertyView[] resolve()
        {
            // Enumerates the paths the selector currently matches and wraps each in a read-only
            // PropertyView; an empty match gives an empty array, never null.
            return impl.EnumerateCurrentPropertyPaths(ss.RuntimeImpl.ContextualPropertyContext).Select(psm => new Velletra.HoloScript.Runtime.Data.PropertyView(psm, ss.Engine)).ToArray();
        }
        
        [JsBindMethod]
        public Velletra.HoloScript.Runtime.Data.PropertyView[] resolveEditable(Velletra.HoloScript.Runtime.Op.OpContext ops)
        {
            // Same enumeration as resolve(), but each PropertyView also carries the given
            // OpContext.
            return impl.EnumerateCurrentPropertyPaths(ss.RuntimeImpl.ContextualPropertyContext).Select(psm => new Velletra.HoloScript.Runtime.Data.PropertyView(psm, ops, ss.Engine)).ToArray();
        }

        [JsBindMethod]
        public Velletra.HoloScript.Runtime.Data.PropertyView first()
        {
            // Only the first matched path is wrapped; when nothing matches, FirstOrDefault yields
            // null and the method returns null, which the script sees as undefined.
            var psm = impl.EnumerateCurrentPropertyPaths(ss.RuntimeImpl.ContextualPropertyContext).FirstOrDefault();
            if (psm == null)
                return null;
            return new Velletra.HoloScript.Runtime.Data.PropertyView(psm, ss.Engine);
        }
        
        [JsBindMethod]
        public Velletra.HoloScript.Runtime.Data.PropertyView firstEditable(Velletra.HoloScript.Runtime.Op.OpContext ops)
        {
            // Like first(), but the view is built with the OpContext, matching resolveEditable().
            var psm = impl.EnumerateCurrentPropertyPaths(ss.RuntimeImpl.ContextualPropertyContext).FirstOrDefault();
            if (psm == null)
                return null;
            return new Velletra.HoloScript.Runtime.Data.PropertyView(psm, ops, ss.Engine);
        }

        [JsBindMethod]
        public ViewSelectorJsAdapterUnknownType map(Func<Velletra.HoloScript.Runtime.Data.PropertyView, Velletra.HoloScript.Runtime.Data.PropertyView[]> mapper, PropertyId[] trackedProperties = null)
        {
            // The mapped selector is returned as ViewSelectorJsAdapterUnknownType, so the
            // asset-only narrowing methods are not offered on the result.
            return ViewSelectorJsFactory.map(ss, impl, mapper, trackedProperties);
        }

        [JsBindMethod]
        public ViewSelectorJsAdapterAssets byName(string name, ViewSelectorStringMatchOptions ops = null)
        {
            // Name, id and type filters can only be added to a source selector; after when() wraps
            // a non-source selector in ViewSelectorPredicated, these calls throw.
            if (!IsSourceAssets)
                throw new InvalidOperationException("Cannot call byName() on a non-source ViewSelectorObjects.");

            // The options build the string matcher from the name, and that matcher becomes the new
            // selector's name filter.
            return new ViewSelectorJsAdapterAssets(ss, AsSourceAssets.WithByName(ops.BuildStringMatcher(name)));
        }
        [JsBindMethod]
        public ViewSelectorJsAdapterAssets byId(string id)
        {
            if (!IsSourceAssets)
                throw new InvalidOperationException("Cannot call byId() on a non-source ViewSelectorObjects.");

            return new ViewSelectorJsAdapterAssets(ss, AsSourceAssets.WithById(id));
        }
        [JsBindMethod]
        public ViewSelectorJsAdapterAssets byType(string type)
        {
            if (!IsSourceAssets)
                throw new InvalidOperationException("Cannot call byType() on a non-source ViewSelectorObjects.");

            // Each of byName, byId and byType adds a single criterion, so chaining them adds
            // criteria step by step.
            return new ViewSelectorJsAdapterAssets(ss, AsSourceAssets.WithByType(type));
        }

        [JsBindMethod]
        public ViewSelectorJsAdapterAssets when(Func<Data.PropertyView, bool> predicate, PropertyId[] trackedProperties = null)
        {
            // A source selector takes the filter directly through WithFilter, so it stays a source
            // selector and byName, byId and byType remain callable afterwards.
            if (IsSourceAssets)
            {
                // The second lambda hooks each tracked property on a matched path. Because Select
                // is lazy, HookProp runs only when the returned sequence is enumerated. With no
                // tracked properties the sequence is empty, so no hooks are installed.
                return new ViewSelectorJsAdapterAssets(ss, AsSourceAssets.WithFilter(
                    psm => predicate(new Data.PropertyView(psm, ss.Engine)),
                    (psm, hook) => trackedProperties?.Select(tp => psm.HookProp(tp, hook)) ?? Enumerable.Empty<IDisposable>()
                ));
            }
            // Any other selector is wrapped in ViewSelectorPredicated. Calling byName, byId or
            // byType on the resulting adapter throws.
            return new ViewSelectorJsAdapterAssets(ss, new ViewSelectorPredicated(impl,
                    psm => predicate(new Data.PropertyView(psm, ss.Engine)),
                    (psm, hook) => trackedProperties?.Select(tp => psm.HookProp(tp, hook)) ?? Enumerable.Empty<IDisposable>()
                ));
        }

        //
        // Public static initializer, for creating this type directly with Jint
        //

        public ViewSelectorJsAdapterAssets(Engine eng) : base(eng) { }

        /// <summary>
        /// Registers an engine-only instance as a global value, with no scripting system or
        /// selector attached.
        /// </summary>
        public static void InitStatic(Engine e)
        {
            e.SetValue<ViewSelectorJsAdapterAssets>("ViewSelectorJsAdapterAssets", new ViewSelectorJsAdapterAssets(e));
        }


        //
        // Public module initializer, for importing this type as a module for Jint
        //

        public static void InitModule(ModuleBuilder mb, Engine e)
        {
            // Same blank instance as InitStatic, exported from a module under the same name
            // instead of being set as a global.
            mb.ExportValue("ViewSelectorJsAdapterAssets", new ViewSelectorJsAdapterAssets(e));
        }


        //
        // JSAutoGen implementation interface
        //

        public override JsValue Get(JsValue property, JsValue receiver)
        {
            // Lookups are plain name comparisons. Names outside this list get undefined, and the
            // base ObjectInstance lookup is never consulted.
            if (property == "computeViews")
            {
                return __computeViews;
            }
            if (property == "resolve")
            {
                return __resolve;
            }
            if (property == "resolveEditable")
            {
                return __resolveEditable;
            }
            if (property == "first")
            {
                return __first;
            }
            if (property == "firstEditable")
            {
                return __firstEditable;
            }
            if (property == "map")
            {
                return __map;
            }
            if (property == "byName")
            {
                return __byName;
            }
            if (property == "byId")
            {
                return __byId;
            }
            if (property == "byType")
            {
                return __byType;
            }
            if (property == "when")
            {
                return __when;
            }

            // Reading toJSON yields the adapter itself. The name is absent from GetOwnProperty and
            // from the key list, so only direct reads see it.
            if (property == "toJSON")
            {
                return this;
            }

            return JsValue.Undefined;
        }

        /// <summary>
        /// Returning false marks every write as rejected, so the member set never changes from
        /// script.
        /// </summary>
        public override bool Set(JsValue property, JsValue value, JsValue receiver)
        {
            // Not writable
            return false;
        }

        /// <summary>
        /// Mirrors Get for the ten function names and hands back their cached descriptors. Any
        /// other name, toJSON included, gets PropertyDescriptor.Undefined.
        /// </summary>
        public override PropertyDescriptor GetOwnProperty(JsValue property)
        {
            if (property == "computeViews")
            {
                return __computeViews_property;
            }
            if (property == "resolve")
            {
                return __resolve_property;
            }
            if (property == "resolveEditable")
            {
                return __resolveEditable_property;
            }
            if (property == "first")
            {
                return __first_property;
            }
            if (property == "firstEditable")
            {
                return __firstEditable_property;
            }
            if (property == "map")
            {
                return __map_property;
            }
            if (property == "byName")
            {
                return __byName_property;
            }
            if (property == "byId")
            {
                return __byId_property;
            }
            if (property == "byType")
            {
                return __byType_property;
            }
            if (property == "when")
            {
                return __when_property;
            }


            return PropertyDescriptor.Undefined;
        }

        /// <summary>
        /// Defining a new property from script throws instead of being silently ignored.
        /// </summary>
        protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc)
        {
            // This object does not allow setting new properties
            throw new InvalidOperationException("Instance does not support setting new properties.");
        }

        /// <summary>
        /// Built on first call and reused, so key enumeration always returns the same list
        /// instance.
        /// </summary>
        List<JsValue> keys;

        public override List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol)
        {
            // The order here is the order in which scripts enumerating the object see the names.
            return keys ?? (keys = new List<JsValue>() {
                "computeViews",
                "resolve",
                "resolveEditable",
                "first",
                "firstEditable",
                "map",
                "byName",
                "byId",
                "byType",
                "when",            });
        }


        // Exposed Properties (as fields)

        private Function __computeViews => __computeViews_backingField ?? (__computeViews_backingField = new ClrFunction(Engine, "computeViews", computeViewsFunctionImpl, 0, PropertyFlag.AllForbidden));
        /// <summary>
        /// Holds the ClrFunction created on first read, so every read of computeViews returns the
        /// same function object. Each pair of fields below follows this pattern.
        /// </summary>
        private Function __computeViews_backingField;
        /// <summary>
        /// The descriptor wraps the cached function with writable false, enumerable true and
        /// configurable true.
        /// </summary>
        private PropertyDescriptor __computeViews_property => __computeViews_property_backingField ?? (__computeViews_property_backingField = new PropertyDescriptor(__computeViews, false, true, true));
        private PropertyDescriptor __computeViews_property_backingField;
        private Function __resolve => __resolve_backingField ?? (__resolve_backingField = new ClrFunction(Engine, "resolve", resolveFunctionImpl, 0, PropertyFlag.AllForbidden));
        private Function __resolve_backingField;
        private PropertyDescriptor __resolve_property => __resolve_property_backingField ?? (__resolve_property_backingField = new PropertyDescriptor(__resolve, false, true, true));
        private PropertyDescriptor __resolve_property_backingField;
        private Function __resolveEditable => __resolveEditable_backingField ?? (__resolveEditable_backingField = new ClrFunction(Engine, "resolveEditable", resolveEditableFunctionImpl, 0, PropertyFlag.AllForbidden));
        private Function __resolveEditable_backingField;
        private PropertyDescriptor __resolveEditable_property => __resolveEditable_property_backingField ?? (__resolveEditable_property_backingField = new PropertyDescriptor(__resolveEditable, false, true, true));
        private PropertyDescriptor __resolveEditable_property_backingField;
        private Function __first => __first_backingField ?? (__first_backingField = new ClrFunction(Engine, "first", firstFunctionImpl, 0, PropertyFlag.AllForbidden));
        private Function __first_backingField;
        private PropertyDescriptor __first_property => __first_property_backingField ?? (__first_property_backingField = new PropertyDescriptor(__first, false, true, true));
        private PropertyDescriptor __first_property_backingField;
        private Function __firstEditable => __firstEditable_backingField ?? (__firstEditable_backingField = new ClrFunction(Engine, "firstEditable", firstEditableFunctionImpl, 0, PropertyFlag.AllForbidden));
        private Function __firstEditable_backingField;
        private PropertyDescriptor __firstEditable_property => __firstEditable_property_backingField ?? (__firstEditable_property_backingField = new PropertyDescriptor(__firstEditable, false, true, true));
        private PropertyDescriptor __firstEditable_property_backingField;
        private Function __map => __map_backingField ?? (__map_backingField = new ClrFunction(Engine, "map", mapFunctionImpl, 0, PropertyFlag.AllForbidden));
        private Function __map_backingField;
        private PropertyDescriptor __map_property => __map_property_backingField ?? (__map_property_backingField = new PropertyDescriptor(__map, false, true, true));
        private PropertyDescriptor __map_property_backingField;
        private Function __byName => __byName_backingField ?? (__byName_backingField = new ClrFunction(Engine, "byName", byNameFunctionImpl, 0, PropertyFlag.AllForbidden));
        private Function __byName_backingField;
        private PropertyDescriptor __byName_property => __byName_property_backingField ?? (__byName_property_backingField = new PropertyDescriptor(__byName, false, true, true));
        private PropertyDescriptor __byName_property_backingField;
        private Function __byId => __byId_backingField ?? (__byId_backingField = new ClrFunction(Engine, "byId", byIdFunctionImpl, 0, PropertyFlag.AllForbidden));
        private Function __byId_backingField;
        private PropertyDescriptor __byId_property => __byId_property_backingField ?? (__byId_property_backingField = new PropertyDescriptor(__byId, false, true, true));
        private PropertyDescriptor __byId_property_backingField;
        private Function __byType => __byType_backingField ?? (__byType_backingField = new ClrFunction(Engine, "byType", byTypeFunctionImpl, 0, PropertyFlag.AllForbidden));
        private Function __byType_backingField;
        private PropertyDescriptor __byType_property => __byType_property_backingField ?? (__byType_property_backingField = new PropertyDescriptor(__byType, false, true, true));
        private PropertyDescriptor __byType_property_backingField;
        private Function __when => __when_backingField ?? (__when_backingField = new ClrFunction(Engine, "when", whenFunctionImpl, 0, PropertyFlag.AllForbidden));
        private Function __when_backingField;
        private PropertyDescriptor __when_property => __when_property_backingField ?? (__when_property_backingField = new PropertyDescriptor(__when, false, true, true));
        private PropertyDescriptor __when_property_backingField;


        // Exposed Properties (as methods)

        private JsValue computeViewsFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
	
            // No arguments are read; any arguments the script passes are ignored.
            var result = computeViews();

            if (result != null)
            {
                var convertedArgs = new JsValue[result.Length];
                for (int i = 0; i < result.Length; ++i)
                {
                    // A null entry becomes undefined in the JavaScript array instead of null.
                    convertedArgs[i] = result[i] ?? Undefined;
                }
                return Engine.Intrinsics.Array.Construct(convertedArgs);
            }
            else

            {
                // A null result still produces an empty array, so scripts can always iterate the
                // result.
                return Engine.Intrinsics.Array.Construct(0);
            }
        }

        private JsValue resolveFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
	
            // Same conversion as computeViewsFunctionImpl, since both call the same enumeration.
            var result = resolve();

            if (result != null)
            {
                var convertedArgs = new JsValue[result.Length];
                for (int i = 0; i < result.Length; ++i)
                {
                    convertedArgs[i] = result[i] ?? Undefined;
                }
                return Engine.Intrinsics.Array.Construct(convertedArgs);
            }
            else

            {
                return Engine.Intrinsics.Array.Construct(0);
            }
        }

        private JsValue resolveEditableFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            
            Velletra.HoloScript.Runtime.Op.OpContext arg0 = null;	
            // At least one argument is required.
            if (arguments.Length == 0)
                throw new ArgumentException($"Insufficient Argument Count for function 'resolveEditable(Velletra.HoloScript.Runtime.Op.OpContext)' ({arguments.Length} provided).");
            
            // The `as` cast turns anything that is not an OpContext into null, and that null is
            // passed through unchanged.
            arg0 = arguments[0] as Velletra.HoloScript.Runtime.Op.OpContext;

            var result = resolveEditable(arg0);

            if (result != null)
            {
                var convertedArgs = new JsValue[result.Length];
                for (int i = 0; i < result.Length; ++i)
                {
                    convertedArgs[i] = result[i] ?? Undefined;
                }
                return Engine.Intrinsics.Array.Construct(convertedArgs);
            }
            else

            {
                return Engine.Intrinsics.Array.Construct(0);
            }
        }

        private JsValue firstFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
	
            // A null from first() becomes undefined.
            var result = first();
            return result ?? Undefined;
        }

        private JsValue firstEditableFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            
            Velletra.HoloScript.Runtime.Op.OpContext arg0 = null;	
            if (arguments.Length == 0)
                throw new ArgumentException($"Insufficient Argument Count for function 'firstEditable(Velletra.HoloScript.Runtime.Op.OpContext)' ({arguments.Length} provided).");
            
            // Same argument handling as resolveEditableFunctionImpl.
            arg0 = arguments[0] as Velletra.HoloScript.Runtime.Op.OpContext;

            var result = firstEditable(arg0);
            return result ?? Undefined;
        }

        private JsValue mapFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            
            // retArgumentCount records how many arguments were supplied, 1 or 2, and chooses which
            // overload of map is called at the end.
            int retArgumentCount = 0;
            System.Func<Velletra.HoloScript.Runtime.Data.PropertyView, Velletra.HoloScript.Runtime.Data.PropertyView[]> mapper = null;
            retArgumentCount = 1;	
            if (arguments.Length == 0)
                throw new ArgumentException($"Insufficient Argument Count for function 'map(System.Func<Velletra.HoloScript.Runtime.Data.PropertyView, Velletra.HoloScript.Runtime.Data.PropertyView[]>,Velletra.Comm.Prop.PropertyId[])' ({arguments.Length} provided).");
            {var dgVal0 = arguments[0] as Function;

                // The first argument must be a JavaScript function; any other value throws
                // FormatException before the delegate is built.
                if(dgVal0 is null)
                    throw new FormatException("Assigning Property 'arg0' must be a Function.");

                
                // The delegate captures the JS function, so calls from C# re-enter the script.
                // Each call passes the PropertyView in and converts the returned array back.
                mapper = darg0 =>
                {
                    var nativeArg0 = JsValue.Undefined;
                    nativeArg0 = darg0 ?? Undefined;

                    
                    var clrDelegReturnVal = dgVal0.Call(new[] { nativeArg0 });

                    // A mapper that returns anything other than an array throws when the delegate
                    // runs, not when map() is called.
                    if(!clrDelegReturnVal.IsArray())
                        throw new FormatException("Assigning Property 'clrDelegReturnVal' must be an Array.");                   
                    
                    var jsArray = clrDelegReturnVal.AsArray();
                    var arr = new Velletra.HoloScript.Runtime.Data.PropertyView[(int)jsArray.Length];
                    for (uint k = 0; k < jsArray.Length; ++k)
                    {
                        // Elements that are not PropertyView become null. For example, a return
                        // value of [view, 5] gives a two-element array holding view and null.
                        arr[k] = jsArray.Get(k) as Velletra.HoloScript.Runtime.Data.PropertyView;
                    }
                    return arr;
                };}
            Velletra.Comm.Prop.PropertyId[] trackedProperties = null;
            if (arguments.Length > 1)
            {
                {
                    // The optional second argument must be an array of values convertible to
                    // PropertyId; an empty array gives an empty tracked list.
                    if(!arguments[1].IsArray())
                        throw new FormatException("Assigning Property 'arg1' must be an Array.");
                    
                    var jsArray = arguments[1].AsArray();
                    var arr = new Velletra.Comm.Prop.PropertyId[(int)jsArray.Length];
                    for (uint k = 0; k < jsArray.Length; ++k)
                    {
                        // FromJs converts each element to a PropertyId.
                        arr[k] = jsArray.Get(k).FromJs();
                    }
                    trackedProperties = arr;
                }
                retArgumentCount = 2;
            }
            ViewSelectorJsAdapterUnknownType result;
            // With one argument, map(mapper) leaves trackedProperties at its default of null, so
            // no properties are hooked.
            if (retArgumentCount == 1) result = map(mapper);
            else result = map(mapper, trackedProperties);
            return result ?? Undefined;
        }

        private JsValue byNameFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            
            int retArgumentCount = 0;
            string name = null;
            retArgumentCount = 1;	
            if (arguments.Length == 0)
                throw new ArgumentException($"Insufficient Argument Count for function 'byName(string,Velletra.HoloScript.Runtime.Selectors.ViewSelectorStringMatchOptions)' ({arguments.Length} provided).");
            // A non-string first argument becomes a null name.
            name = arguments[0].IsString() ? arguments[0].AsString() : null;
            Velletra.HoloScript.Runtime.Selectors.ViewSelectorStringMatchOptions ops = null;
            if (arguments.Length > 1)
            {
                // Options are read only when a second argument exists; otherwise ops stays null
                // and byName(name) is called.
                ops = ViewSelectorStringMatchOptions_AutoJsConversions.FromJs(arguments[1], Engine);
                retArgumentCount = 2;
            }
            ViewSelectorJsAdapterAssets result;
            if (retArgumentCount == 1) result = byName(name);
            else result = byName(name, ops);
            return result ?? Undefined;
        }

        private JsValue byIdFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            
            string id = null;	
            if (arguments.Length == 0)
                throw new ArgumentException($"Insufficient Argument Count for function 'byId(string)' ({arguments.Length} provided).");
            // As in byName, a non-string id becomes null rather than being converted to text.
            id = arguments[0].IsString() ? arguments[0].AsString() : null;

            var result = byId(id);
            return result ?? Undefined;
        }

        private JsValue byTypeFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            
            string type = null;	
            if (arguments.Length == 0)
                throw new ArgumentException($"Insufficient Argument Count for function 'byType(string)' ({arguments.Length} provided).");
            // Same conversion for the type name.
            type = arguments[0].IsString() ? arguments[0].AsString() : null;

            var result = byType(type);
            return result ?? Undefined;
        }

        private JsValue whenFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            
            int retArgumentCount = 0;
            System.Func<Velletra.HoloScript.Runtime.Data.PropertyView, bool> predicate = null;
            retArgumentCount = 1;	
            if (arguments.Length == 0)
                throw new ArgumentException($"Insufficient Argument Count for function 'when(System.Func<Velletra.HoloScript.Runtime.Data.PropertyView, bool>,Velletra.Comm.Prop.PropertyId[])' ({arguments.Length} provided).");
            {var dgVal0 = arguments[0] as Function;

                // As in map, the predicate must be a JavaScript function.
                if(dgVal0 is null)
                    throw new FormatException("Assigning Property 'arg0' must be a Function.");

                
                predicate = darg0 =>
                {
                    var nativeArg0 = JsValue.Undefined;
                    nativeArg0 = darg0 ?? Undefined;

                    // The script's return value is read with AsBoolean, so each matched path is
                    // kept or dropped by that value.
                    return dgVal0.Call(new[] { nativeArg0 }).AsBoolean();
                };}
            Velletra.Comm.Prop.PropertyId[] trackedProperties = null;
            if (arguments.Length > 1)
            {
                {
                    if(!arguments[1].IsArray())
                        throw new FormatException("Assigning Property 'arg1' must be an Array.");
                    
                    var jsArray = arguments[1].AsArray();
                    var arr = new Velletra.Comm.Prop.PropertyId[(int)jsArray.Length];
                    for (uint k = 0; k < jsArray.Length; ++k)
                    {
                        arr[k] = jsArray.Get(k).FromJs();
                    }
                    trackedProperties = arr;
                }
                retArgumentCount = 2;
            }
            ViewSelectorJsAdapterAssets result;
            // For example, when(fn) sets retArgumentCount to 1, so tracked properties stay null
            // and the hook lambda in when() yields an empty sequence.
            if (retArgumentCount == 1) result = when(predicate);
            else result = when(predicate, trackedProperties);
            return result ?? Undefined;
        }
    }
}
