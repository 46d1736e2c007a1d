/*
 * Exposes the room's content library to Jint scripts as a read-only object named DataLibrary,
 * registered either as a global or as a module export. Each query reads the ObjectsInfo map of the
 * notify system's objects system and wraps matching entries in LibraryContent objects tied to the
 * script engine. Script calls arrive through the overridden Get, which hands out lazily created
 * native functions. Each function converts its JS arguments, calls the matching public method, and
 * turns the result back into a JS array or value. Writes and new properties are refused, and with
 * no notify system every query returns an empty array or null.
 */
using Velletra.HoloScript.Runtime.Data.Library;
using Velletra.Comm.Comm.RestApi;
using Velletra.HoloScript.Runtime.Selectors;
using Jint;
using System;
using System.Collections.Generic;
using System.Linq;
using JintFunction = Jint.Runtime.Interop.ClrFunction;
namespace Velletra.HoloScript.Runtime.Data
{
    # pragma warning disable
    /// <summary>
    /// Script-facing object whose properties are served by hand-written overrides rather than
    /// stored slots, so the visible property set is fixed to the five query methods.
    /// </summary>
    [JsBindObject]
    public class DataLibrary : Jint.Native.Object.ObjectInstance
    {
        /// <summary>
        /// Chains to the engine-only constructor first so the base ObjectInstance is bound to the
        /// same engine the queries later pass to LibraryContent.
        /// </summary>
        public DataLibrary(RoomScriptingSystem.ScriptingSystem ss)
            : this(ss.Engine)
        {
            this.ss = ss;
            // The notify system may be absent; every query checks this field and returns an empty
            // result instead of touching ObjectsSystem.
            this.notify = ss.ScriptEnvironment.NotifySystem;
            if (notify != null)
            {
                // Starts listening on all objects with callbacks that do nothing on success or on
                // ErrorInfo; the queries below read ObjectsInfo directly rather than anything
                // these callbacks receive.
                notify.ObjectsSystem.StartListeningAll(() => { }, (ErrorInfo e) => { });
            }
        }

        private RoomScriptingSystem.ScriptingSystem ss; private Velletra.Comm.Comm.NotifyApi.INotifyCommunicationData notify; 

        private bool allowLibraryAccess;

        /// <summary>Retrieves all library content, unfiltered.</summary>
        [JsBindMethod]
        public LibraryContent[] getAllLibraryContent()
        {
            if (notify == null) { return Array.Empty<LibraryContent>(); }

            // Wraps every entry with no filtering; the result order is the enumeration order of
            // the map's values.
            return notify.ObjectsSystem.ObjectsInfo.Values.Select((v) => { return new LibraryContent(v, this.Engine); }).ToArray();
        }

        /// <summary>Retrieves all items in the room library with a matching name.</summary>
        [JsBindMethod]
        public LibraryContent[] getByName(string name, ViewSelectorStringMatchOptions ops = null)
        {
            if (notify == null) { return Array.Empty<LibraryContent>(); }

            // The matcher is built once from the options and the search text, then applied to each
            // item's Name.Value.
            var namePred = ops.BuildStringMatcher(name);
            return notify.ObjectsSystem.ObjectsInfo.Values.Where((v) => { return namePred(v.Name.Value); }).Select((v) => { return new LibraryContent(v, this.Engine); }).ToArray();
        }

        /// <summary>Retrieves all items in the room library with a matching filename.</summary>
        [JsBindMethod]
        public LibraryContent[] getByFilename(string name, ViewSelectorStringMatchOptions ops = null)
        {
            if (notify == null) { return Array.Empty<LibraryContent>(); }

            var namePred = ops.BuildStringMatcher(name);
            // Same matching as getByName, but tested against the item's Filename instead of its
            // name.
            return notify.ObjectsSystem.ObjectsInfo.Values.Where((v) => { return namePred(v.Filename); }).Select((v) => { return new LibraryContent(v, this.Engine); }).ToArray();
        }

        /// <summary>Retrieves all items in the room library of the given content category.</summary>
        [JsBindMethod]
        public LibraryContent[] getByType(string contentCategory)
        {
            if (notify == null) { return Array.Empty<LibraryContent>(); }

            // Each item is wrapped before filtering because the test reads the wrapper's category
            // field, so non-matching items are also wrapped and then discarded.
            return notify.ObjectsSystem.ObjectsInfo.Values.Select((v) => { return new LibraryContent(v, this.Engine); }).Where((LibraryContent v) => { return v.category == contentCategory; }).ToArray();
        }

        /// <summary>Retrieves a library item by ContentId.</summary>
        [JsBindMethod]
        public LibraryContent getById(string contentId)
        {
            if (notify == null) { return null; }

            // Lookup is by map key; a missing key yields null, which getByIdFunctionImpl turns
            // into JS undefined.
            if (notify.ObjectsSystem.ObjectsInfo.TryGetValue(contentId, out var item))
            {
                return new LibraryContent(item, this.Engine);
            }
            return null;
        }

        /// <summary>
        /// Each call builds a new instance, so each one runs the constructor's listener
        /// registration again.
        /// </summary>
        public static void InitStatic(RoomScriptingSystem.ScriptingSystem ss) { ss.Engine.SetValue("DataLibrary", new DataLibrary(ss)); }

        /// <summary>
        /// Same object as InitStatic, but exported from a module under the same name instead of set
        /// as a global.
        /// </summary>
        public static void InitModule(Jint.Runtime.Modules.ModuleBuilder mb, RoomScriptingSystem.ScriptingSystem ss) { mb.ExportValue("DataLibrary", new DataLibrary(ss)); }

        /// <summary>
        /// Used on its own, this leaves ss and notify unset, so every query takes its empty-result
        /// path.
        /// </summary>
        public DataLibrary(Jint.Engine eng) : base(eng) { }

        /// <summary>
        /// Returns the cached function for each query name, so DataLibrary.getByName ===
        /// DataLibrary.getByName holds. toJSON returns the object itself, and every other name,
        /// inherited ones included, gives undefined because there is no prototype fallback.
        /// </summary>
        public override Jint.Native.JsValue Get(Jint.Native.JsValue property, Jint.Native.JsValue receiver)
        {
            if (property == "getAllLibraryContent") return __getAllLibraryContent;
            if (property == "getByName") return __getByName;
            if (property == "getByFilename") return __getByFilename;
            if (property == "getByType") return __getByType;
            if (property == "getById") return __getById;
            if (property == "toJSON") return this;
            return Jint.Native.JsValue.Undefined;
        }
        /// <summary>
        /// Reports every assignment as failed without storing anything.
        /// </summary>
        public override bool Set(Jint.Native.JsValue property, Jint.Native.JsValue value, Jint.Native.JsValue receiver) { return false; }

        /// <summary>
        /// Describes the same five methods as Get; toJSON is served by Get but has no own
        /// descriptor here.
        /// </summary>
        public override Jint.Runtime.Descriptors.PropertyDescriptor GetOwnProperty(Jint.Native.JsValue property)
        {
            if (property == "getAllLibraryContent") return __getAllLibraryContent_property;
            if (property == "getByName") return __getByName_property;
            if (property == "getByFilename") return __getByFilename_property;
            if (property == "getByType") return __getByType_property;
            if (property == "getById") return __getById_property;
            return Jint.Runtime.Descriptors.PropertyDescriptor.Undefined;
        }

        /// <summary>
        /// Blocks defining new properties, keeping the property set fixed.
        /// </summary>
        protected override void SetOwnProperty(Jint.Native.JsValue property, Jint.Runtime.Descriptors.PropertyDescriptor desc) { throw new InvalidOperationException("Instance does not support setting new properties."); }

        /// <summary>
        /// Ignores the types filter and returns a cached list of the five method names.
        /// </summary>
        public override List<Jint.Native.JsValue> GetOwnPropertyKeys(Jint.Runtime.Types types = Jint.Runtime.Types.String | Jint.Runtime.Types.Symbol) => keys ?? (keys = new List<Jint.Native.JsValue>() { "getAllLibraryContent", "getByName", "getByFilename", "getByType", "getById" });

        private List<Jint.Native.JsValue> keys;

        /// <summary>
        /// Function objects and descriptors are created on first access and reused afterwards.
        /// </summary>
        private Jint.Native.Function.Function __getAllLibraryContent_backingField;
        private Jint.Runtime.Descriptors.PropertyDescriptor __getAllLibraryContent_property_backingField;
        /// <summary>
        /// Declared length is 0 even though the method reads arguments.
        /// </summary>
        private Jint.Native.Function.Function __getAllLibraryContent => __getAllLibraryContent_backingField ?? (__getAllLibraryContent_backingField = new JintFunction(Engine, "getAllLibraryContent", getAllLibraryContentFunctionImpl, 0));

        /// <summary>
        /// Descriptor marks the value non-writable but enumerable and configurable.
        /// </summary>
        private Jint.Runtime.Descriptors.PropertyDescriptor __getAllLibraryContent_property => __getAllLibraryContent_property_backingField ?? (__getAllLibraryContent_property_backingField = new Jint.Runtime.Descriptors.PropertyDescriptor(__getAllLibraryContent, false, true, true));
        private Jint.Native.Function.Function __getByName_backingField;
        private Jint.Runtime.Descriptors.PropertyDescriptor __getByName_property_backingField;
        private Jint.Native.Function.Function __getByName => __getByName_backingField ?? (__getByName_backingField = new JintFunction(Engine, "getByName", getByNameFunctionImpl, 0));

        private Jint.Runtime.Descriptors.PropertyDescriptor __getByName_property => __getByName_property_backingField ?? (__getByName_property_backingField = new Jint.Runtime.Descriptors.PropertyDescriptor(__getByName, false, true, true));
        private Jint.Native.Function.Function __getByFilename_backingField;
        private Jint.Runtime.Descriptors.PropertyDescriptor __getByFilename_property_backingField;
        private Jint.Native.Function.Function __getByFilename => __getByFilename_backingField ?? (__getByFilename_backingField = new JintFunction(Engine, "getByFilename", getByFilenameFunctionImpl, 0));

        private Jint.Runtime.Descriptors.PropertyDescriptor __getByFilename_property => __getByFilename_property_backingField ?? (__getByFilename_property_backingField = new Jint.Runtime.Descriptors.PropertyDescriptor(__getByFilename, false, true, true));
        private Jint.Native.Function.Function __getByType_backingField;
        private Jint.Runtime.Descriptors.PropertyDescriptor __getByType_property_backingField;
        private Jint.Native.Function.Function __getByType => __getByType_backingField ?? (__getByType_backingField = new JintFunction(Engine, "getByType", getByTypeFunctionImpl, 0));

        private Jint.Runtime.Descriptors.PropertyDescriptor __getByType_property => __getByType_property_backingField ?? (__getByType_property_backingField = new Jint.Runtime.Descriptors.PropertyDescriptor(__getByType, false, true, true));
        private Jint.Native.Function.Function __getById_backingField;
        private Jint.Runtime.Descriptors.PropertyDescriptor __getById_property_backingField;
        private Jint.Native.Function.Function __getById => __getById_backingField ?? (__getById_backingField = new JintFunction(Engine, "getById", getByIdFunctionImpl, 0));

        private Jint.Runtime.Descriptors.PropertyDescriptor __getById_property => __getById_property_backingField ?? (__getById_property_backingField = new Jint.Runtime.Descriptors.PropertyDescriptor(__getById, false, true, true));

        /// <summary>
        /// Ignores thisObject and any arguments.
        /// </summary>
        Jint.Native.JsValue getAllLibraryContentFunctionImpl(Jint.Native.JsValue thisObject, Jint.Native.JsValue[] arguments)
        {
            LibraryContent[] _member5 = this.getAllLibraryContent();
            // Copies the CLR array into a JS array, turning null elements into undefined; a null
            // result becomes an empty JS array.
            if (_member5 != null) { Jint.Native.JsValue[] arr_3 = new Jint.Native.JsValue[_member5.Length]; for (int _i = 0; _i < _member5.Length; ++_i) { arr_3[_i] = _member5[_i] ?? Jint.Native.JsValue.Undefined; } return Engine.Intrinsics.Array.Construct(arr_3); } else { return Engine.Intrinsics.Array.Construct(0); };
        }

        Jint.Native.JsValue getByNameFunctionImpl(Jint.Native.JsValue thisObject, Jint.Native.JsValue[] arguments)
        {
            // Throws if no argument is given. A non-string first argument becomes null, so
            // getByName(42) searches with a null name. argIndex_6 becomes 2 only when a second
            // argument is present and converted through FromJs.
            int argIndex_6 = 0; string _member3 = default; argIndex_6 = 1; if (arguments.Length < 1) { throw new ArgumentException(string.Format("Insufficient Argument Count for function 'getByName(string,Velletra.HoloScript.Runtime.Selectors.ViewSelectorStringMatchOptions)' ({0} provided).", arguments.Length)); }; _member3 = arguments[0].IsString() ? arguments[0].AsString() : null; ViewSelectorStringMatchOptions _member4 = default; if (arguments.Length > 1) { _member4 = ViewSelectorStringMatchOptions_AutoJsConversions.FromJs(arguments[1], Engine); argIndex_6 = 2; }
            LibraryContent[] _member7;
            // Picks the overload by argument count: with one argument the options take their
            // default, otherwise the converted options are passed.
            if (argIndex_6 == 1) { _member7 = this.getByName(_member3);; } else { _member7 = this.getByName(_member3, _member4);; }
            if (_member7 != null) { Jint.Native.JsValue[] arr_8 = new Jint.Native.JsValue[_member7.Length]; for (int _i = 0; _i < _member7.Length; ++_i) { arr_8[_i] = _member7[_i] ?? Jint.Native.JsValue.Undefined; } return Engine.Intrinsics.Array.Construct(arr_8); } else { return Engine.Intrinsics.Array.Construct(0); };
        }

        Jint.Native.JsValue getByFilenameFunctionImpl(Jint.Native.JsValue thisObject, Jint.Native.JsValue[] arguments)
        {
            // Same parsing as getByNameFunctionImpl: at least one argument is required, a
            // non-string name becomes null, and a second argument is converted to match options.
            int argIndex_9 = 0; string _member6 = default; argIndex_9 = 1; if (arguments.Length < 1) { throw new ArgumentException(string.Format("Insufficient Argument Count for function 'getByFilename(string,Velletra.HoloScript.Runtime.Selectors.ViewSelectorStringMatchOptions)' ({0} provided).", arguments.Length)); }; _member6 = arguments[0].IsString() ? arguments[0].AsString() : null; ViewSelectorStringMatchOptions _member7 = default; if (arguments.Length > 1) { _member7 = ViewSelectorStringMatchOptions_AutoJsConversions.FromJs(arguments[1], Engine); argIndex_9 = 2; }
            LibraryContent[] _member8;
            if (argIndex_9 == 1) { _member8 = this.getByFilename(_member6);; } else { _member8 = this.getByFilename(_member6, _member7);; }
            if (_member8 != null) { Jint.Native.JsValue[] arr_10 = new Jint.Native.JsValue[_member8.Length]; for (int _i = 0; _i < _member8.Length; ++_i) { arr_10[_i] = _member8[_i] ?? Jint.Native.JsValue.Undefined; } return Engine.Intrinsics.Array.Construct(arr_10); } else { return Engine.Intrinsics.Array.Construct(0); };
        }

        Jint.Native.JsValue getByTypeFunctionImpl(Jint.Native.JsValue thisObject, Jint.Native.JsValue[] arguments)
        {
            // Requires one argument; a non-string category becomes null and is compared as such.
            string _member9 = default; if (arguments.Length < 1) { throw new ArgumentException(string.Format("Insufficient Argument Count for function 'getByType(string)' ({0} provided).", arguments.Length)); }; _member9 = arguments[0].IsString() ? arguments[0].AsString() : null;
            LibraryContent[] _member10 = this.getByType(_member9);
            if (_member10 != null) { Jint.Native.JsValue[] arr_11 = new Jint.Native.JsValue[_member10.Length]; for (int _i = 0; _i < _member10.Length; ++_i) { arr_11[_i] = _member10[_i] ?? Jint.Native.JsValue.Undefined; } return Engine.Intrinsics.Array.Construct(arr_11); } else { return Engine.Intrinsics.Array.Construct(0); };
        }

        Jint.Native.JsValue getByIdFunctionImpl(Jint.Native.JsValue thisObject, Jint.Native.JsValue[] arguments)
        {
            // Requires one argument; a non-string id is passed on as null.
            string _member11 = default; if (arguments.Length < 1) { throw new ArgumentException(string.Format("Insufficient Argument Count for function 'getById(string)' ({0} provided).", arguments.Length)); }; _member11 = arguments[0].IsString() ? arguments[0].AsString() : null;
            // A missing item reaches the script as undefined rather than null.
            return this.getById(_member11) ?? Jint.Native.JsValue.Undefined;
        }
    }
}
