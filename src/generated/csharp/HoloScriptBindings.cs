/*
 * Exposes host services to Jint scripts as fixed, read-only JavaScript objects. DataRayTest
 * forwards ray and parabola queries to the environment, DataRoom hands out a view of the room
 * property container, and DataSystem groups these and sibling objects under one root along with
 * the local connection id. Each class overrides the ObjectInstance property hooks so scripts see
 * only a fixed set of names and cannot add or assign properties. Methods reach scripts as
 * ClrFunction wrappers built on first access; these convert JS arguments to CLR values, call the
 * public method and convert the result back. Each class is installed either as a global through
 * InitStatic or as a module export through InitModule.
 */
using System;
using System.Collections.Generic;
using Jint;
using Jint.Runtime;
using Jint.Runtime.Interop;
using Jint.Runtime.Descriptors;
using Jint.Native;
using Jint.Native.Object;
using Jint.Native.Function;

using Velletra.Base.Math;
using Velletra.Comm.Comm.LiveApi;
using Velletra.HoloScript.RoomScriptingSystem;
using Velletra.HoloScript.Environment;
namespace Velletra.HoloScript.Runtime.Data
{
    /// <summary>
    /// Script object for geometry queries; each call looks up ScriptEnvironment.RayTest afresh, so
    /// a tester installed or removed later is seen by the next query.
    /// </summary>
    [JsBindObject]
    public class DataRayTest : ObjectInstance
    {
        /// <summary>
        /// Supplies the engine and environment; stays null on instances built with the Engine-only
        /// constructor.
        /// </summary>
        private ScriptingSystem ss;
        /// <summary>
        /// Chains to the Engine constructor so the base ObjectInstance is bound to ss.Engine before
        /// ss is stored.
        /// </summary>
        public DataRayTest(ScriptingSystem ss) : this(ss.Engine)
        {
            this.ss = ss;
        }
	/// <summary>
	/// Builds a Ray from origin and direction and passes options through unchanged; returns null
	/// when the environment has no RayTest, so a null result can mean either no hit or no tester.
	/// </summary>
	[JsBindMethod]
	public RayIntersection testRay(Float3 origin, Float3 direction, RayTestOptions options = null)
	{
		if (ss.ScriptEnvironment.RayTest == null) return null;
		return ss.ScriptEnvironment.RayTest.TestRay(new Ray(origin, direction), options);
	}
	/// <summary>
	/// Like testRay, but the Ray supplies only the start point and initial direction while
	/// acceleration goes to TestParabola separately.
	/// </summary>
	[JsBindMethod]
	public RayIntersection testParabola(Float3 origin, Float3 direction, Float3 acceleration, RayTestOptions options = null)
	{
		if (ss.ScriptEnvironment.RayTest == null) return null;
		return ss.ScriptEnvironment.RayTest.TestParabola(new Ray(origin, direction), acceleration, options);
	}

    /// <summary>
    /// Own property names, built on first request and kept for the object's lifetime; their order
    /// is the enumeration order scripts see.
    /// </summary>
    private List<JsValue> keys;
    // constructor used for manual reinitialization.
    public DataRayTest(Engine eng) : base(eng){}
    /// <summary>
    /// Installs a new instance as the global DataRayTest; InitModule builds its own instance, so
    /// the global and the module export are distinct objects.
    /// </summary>
    public static void InitStatic(ScriptingSystem ss)
    {
        ss.Engine.SetValue<DataRayTest>("DataRayTest", new DataRayTest(ss));
    }
    public static void InitModule(Jint.Runtime.Modules.ModuleBuilder mb, ScriptingSystem ss)
    {
        mb.ExportValue("DataRayTest", new DataRayTest(ss));
    }
        /// <summary>
        /// Resolves only the two method names and toJSON; every other name, inherited ones
        /// included, yields undefined because the prototype chain is never consulted and the
        /// receiver is unused.
        /// </summary>
        public override JsValue Get(JsValue property, JsValue receiver)
        {
            if (property == "testRay")
                return __testRay;
            if (property == "testParabola")
                return __testParabola;
            // toJSON answers with the instance itself rather than a function.
            if (property == "toJSON") return this;
            return Undefined;
        }
        /// <summary>
        /// Always reports failure, so no script assignment changes this object; in strict-mode
        /// script a failed assignment raises a TypeError.
        /// </summary>
        public override bool Set(JsValue property, JsValue value, JsValue receiver)
        {
            return false;
        }
        /// <summary>
        /// Returns cached descriptors, not writable but enumerable and configurable, that hold the
        /// same function objects Get returns.
        /// </summary>
        public override PropertyDescriptor GetOwnProperty(JsValue property)
        {
            if (property == "testRay")
                return __testRay_property;
            if (property == "testParabola")
                return __testParabola_property;
            return PropertyDescriptor.Undefined;
        }

        /// <summary>
        /// Rejects defineProperty-style additions with an exception instead of ignoring them.
        /// </summary>
        protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc)
        {
            throw new InvalidOperationException("Instance does not support setting new properties.");
        }

        public override List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol)
        {
            var _this = this;
            // Built once on first call, so every caller receives the same list instance.
            return _this.keys ?? (_this.keys = new List<JsValue>() {
                "testRay",
                "testParabola",
            });
        }
        private Function __testRay_backingField;
        /// <summary>
        /// Created on first read and reused afterwards, so repeated reads return one function
        /// object and testRay === testRay holds in script; AllForbidden locks the wrapper's own
        /// properties, and its declared length is 0 whatever the real parameter count.
        /// </summary>
        private Function __testRay 
        {
            get
            {
                var _this = this;
                return (_this.__testRay_backingField) ?? (_this.__testRay_backingField = new ClrFunction(Engine, "testRay", testRayFunctionImpl, 0, PropertyFlag.AllForbidden));
            }
        }

        PropertyDescriptor __testRay_property_backingField;
        private PropertyDescriptor __testRay_property {
            get
            {
                var _this = this;
                // The descriptor wraps the same cached function, so GetOwnProperty and Get always
                // agree on the value.
                return (_this.__testRay_property_backingField) ?? (_this.__testRay_property_backingField = new PropertyDescriptor(__testRay, false, true, true));
            }
        }
        private Function __testParabola_backingField;
        private Function __testParabola 
        {
            get
            {
                var _this = this;
                return (_this.__testParabola_backingField) ?? (_this.__testParabola_backingField = new ClrFunction(Engine, "testParabola", testParabolaFunctionImpl, 0, PropertyFlag.AllForbidden));
            }
        }

        PropertyDescriptor __testParabola_property_backingField;
        private PropertyDescriptor __testParabola_property {
            get
            {
                var _this = this;
                return (_this.__testParabola_property_backingField) ?? (_this.__testParabola_property_backingField = new PropertyDescriptor(__testParabola, false, true, true));
            }
        }

        /// <summary>
        /// Converts arguments in order and throws ArgumentException when one is missing: testRay(o)
        /// fails with "(1 provided)" after converting o, testRay(o, d) calls with null options, and
        /// testRay(o, d, opts) converts and passes opts.
        /// </summary>
        private JsValue testRayFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var _this = this;
            // Counts the parameters filled so far; it reaches 3 only when a third argument exists,
            // which selects the call that passes options.
            int __argumentsProcessedCount = 0;
            Float3 origin;
            { origin = default(Float3); }
            __argumentsProcessedCount = 1;
            if (arguments.Length == 0)
            {
                throw new ArgumentException(string.Format("Insufficient Argument Count for function 'testRay(Velletra.Base.Math.Float3,Velletra.Base.Math.Float3,Velletra.HoloScript.Environment.RayTestOptions)' ({0} provided).", arguments.Length));
            }
            origin= Float3_AutoJsConversions.FromJs(arguments[0], Engine);
            Float3 direction;
            { direction = default(Float3); }
            __argumentsProcessedCount = 2;
            if (arguments.Length <= 1)
            {
                throw new ArgumentException(string.Format("Insufficient Argument Count for function 'testRay(Velletra.Base.Math.Float3,Velletra.Base.Math.Float3,Velletra.HoloScript.Environment.RayTestOptions)' ({0} provided).", arguments.Length));
            }
            direction= Float3_AutoJsConversions.FromJs(arguments[1], Engine);
            Velletra.HoloScript.Environment.RayTestOptions options = null;
            // An explicit third argument, even undefined, goes through
            // RayTestOptions_AutoJsConversions.FromJs; arguments beyond the third are ignored.
            if(arguments.Length > 2){ options = RayTestOptions_AutoJsConversions.FromJs(arguments[2], Engine); __argumentsProcessedCount = 3;}
            RayIntersection res;
            if(__argumentsProcessedCount == 2) res = _this.testRay(origin, direction, null);
            else res = _this.testRay(origin, direction, options);
            // The CLR result, which is null when no tester is present, is converted through
            // RayIntersection_AutoJsConversions.ToJs.
            return RayIntersection_AutoJsConversions.ToJs(res, Engine);
        }

        /// <summary>
        /// Needs three vectors: two arguments throw with "(2 provided)" at the acceleration check,
        /// three call with null options, and four or more convert only the fourth as options.
        /// </summary>
        private JsValue testParabolaFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var _this = this;
            int __argumentsProcessedCount = 0;
            Float3 origin;
            { origin = default(Float3); }
            __argumentsProcessedCount = 1;
            if (arguments.Length == 0)
            {
                throw new ArgumentException(string.Format("Insufficient Argument Count for function 'testParabola(Velletra.Base.Math.Float3,Velletra.Base.Math.Float3,Velletra.Base.Math.Float3,Velletra.HoloScript.Environment.RayTestOptions)' ({0} provided).", arguments.Length));
            }
            origin= Float3_AutoJsConversions.FromJs(arguments[0], Engine);
            Float3 direction;
            { direction = default(Float3); }
            __argumentsProcessedCount = 2;
            if (arguments.Length <= 1)
            {
                throw new ArgumentException(string.Format("Insufficient Argument Count for function 'testParabola(Velletra.Base.Math.Float3,Velletra.Base.Math.Float3,Velletra.Base.Math.Float3,Velletra.HoloScript.Environment.RayTestOptions)' ({0} provided).", arguments.Length));
            }
            direction= Float3_AutoJsConversions.FromJs(arguments[1], Engine);
            Float3 acceleration;
            { acceleration = default(Float3); }
            __argumentsProcessedCount = 3;
            if (arguments.Length <= 2)
            {
                throw new ArgumentException(string.Format("Insufficient Argument Count for function 'testParabola(Velletra.Base.Math.Float3,Velletra.Base.Math.Float3,Velletra.Base.Math.Float3,Velletra.HoloScript.Environment.RayTestOptions)' ({0} provided).", arguments.Length));
            }
            acceleration= Float3_AutoJsConversions.FromJs(arguments[2], Engine);
            Velletra.HoloScript.Environment.RayTestOptions options = null;
            // Only the fourth argument is read as options, and the count becomes 4 only in that
            // case.
            if(arguments.Length > 3){ options = RayTestOptions_AutoJsConversions.FromJs(arguments[3], Engine); __argumentsProcessedCount = 4;}
            RayIntersection res;
            if(__argumentsProcessedCount == 3) res = _this.testParabola(origin, direction, acceleration, null);
            else res = _this.testParabola(origin, direction, acceleration, options);
            return RayIntersection_AutoJsConversions.ToJs(res, Engine);
        }

    }
    /// <summary>
    /// Script object giving access to the room section of the shared property tree.
    /// </summary>
    [JsBindObject]
    public class DataRoom : ObjectInstance
    {
        private ScriptingSystem ss;
        public DataRoom(ScriptingSystem ss) : this(ss.Engine)
        {
            this.ss = ss;
        }
	[JsBindMethod]
	public PropertyView roomView()
	{
		// Each call wraps the "room" container from PropertiesRoot in a new PropertyView, so two
		// calls give distinct view objects over the same container.
		return new PropertyView(ss.PropertiesRoot.GetContainer("room"), ss.Engine);
	}

    private List<JsValue> keys;
    // constructor used for manual reinitialization.
    public DataRoom(Engine eng) : base(eng){}
    public static void InitStatic(ScriptingSystem ss)
    {
        ss.Engine.SetValue<DataRoom>("DataRoom", new DataRoom(ss));
    }
    public static void InitModule(Jint.Runtime.Modules.ModuleBuilder mb, ScriptingSystem ss)
    {
        mb.ExportValue("DataRoom", new DataRoom(ss));
    }
        /// <summary>
        /// Same lookup rules as DataRayTest.Get, with roomView as the only method.
        /// </summary>
        public override JsValue Get(JsValue property, JsValue receiver)
        {
            if (property == "roomView")
                return __roomView;
            if (property == "toJSON") return this;
            return Undefined;
        }
        public override bool Set(JsValue property, JsValue value, JsValue receiver)
        {
            return false;
        }
        public override PropertyDescriptor GetOwnProperty(JsValue property)
        {
            if (property == "roomView")
                return __roomView_property;
            return PropertyDescriptor.Undefined;
        }

        protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc)
        {
            throw new InvalidOperationException("Instance does not support setting new properties.");
        }

        public override List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol)
        {
            var _this = this;
            return _this.keys ?? (_this.keys = new List<JsValue>() {
                "roomView",
            });
        }
        private Function __roomView_backingField;
        private Function __roomView 
        {
            get
            {
                var _this = this;
                // Cached on first read like the DataRayTest wrappers, so the function keeps its
                // identity across reads.
                return (_this.__roomView_backingField) ?? (_this.__roomView_backingField = new ClrFunction(Engine, "roomView", roomViewFunctionImpl, 0, PropertyFlag.AllForbidden));
            }
        }

        PropertyDescriptor __roomView_property_backingField;
        private PropertyDescriptor __roomView_property {
            get
            {
                var _this = this;
                return (_this.__roomView_property_backingField) ?? (_this.__roomView_property_backingField = new PropertyDescriptor(__roomView, false, true, true));
            }
        }

        /// <summary>
        /// Ignores all arguments and returns the PropertyView directly as the script value, or
        /// undefined if roomView yields null.
        /// </summary>
        private JsValue roomViewFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var _this = this;
            return _this.roomView() ?? Undefined;
        }

    }
    /// <summary>
    /// Root script object that groups the per-area objects as data properties such as rayTest and
    /// room, plus one method, localConnectionId.
    /// </summary>
    [JsBindObject]
    public class DataSystem : ObjectInstance
    {
        private ScriptingSystem ss;
        /// <summary>
        /// Creates each child once, so every property read returns the same child instance;
        /// DataRayTest and DataRoom bind to ss.Engine, while this object binds to eng, and
        /// InitStatic and InitModule pass ss.Engine for both.
        /// </summary>
        public DataSystem(ScriptingSystem ss, Engine eng) : this(eng)
        {
            this.ss = ss;
            prop = new DataProperties(ss);
            objects = new DataObjects(ss);
            users = new DataUsers(ss);
            room = new DataRoom(ss);
            view = new ViewSelectorJsFactory(ss);
            library = new DataLibrary(ss);
            rayTest = new DataRayTest(ss);
            spaces = new DataSpaces(ss);
        }

	#region Binding Properties
	/// <summary>
	/// Assigned only in the constructor; on instances built with the Engine-only constructor they
	/// stay null and Get reports undefined.
	/// </summary>
	[JsBindProperty] public DataProperties prop { get; }
	[JsBindProperty] public DataObjects objects { get; }
	[JsBindProperty] public DataUsers users { get; }
	[JsBindProperty] public DataRoom room { get; }
	[JsBindProperty] public ViewSelectorJsFactory view { get; }
	[JsBindProperty] public DataLibrary library { get; }
	[JsBindProperty] public DataRayTest rayTest { get; }
	[JsBindProperty] public DataSpaces spaces { get; }
	#endregion

	[JsBindMethod]
	public string localConnectionId()
	{
		// Reads LocalCommUser.Value at call time; an empty string stands both for no local user
		// and for a user without a connection id.
		return ss.Comm.LocalCommUser.Value?.ConnectionId ?? "";
	}

        /// <summary>
        /// Built per instance at construction and marked not writable, enumerable and not
        /// configurable.
        /// </summary>
        PropertyDescriptor _prop_property = new PropertyDescriptor("prop", false, true, false);
        PropertyDescriptor _objects_property = new PropertyDescriptor("objects", false, true, false);
        PropertyDescriptor _users_property = new PropertyDescriptor("users", false, true, false);
        PropertyDescriptor _room_property = new PropertyDescriptor("room", false, true, false);
        PropertyDescriptor _view_property = new PropertyDescriptor("view", false, true, false);
        PropertyDescriptor _library_property = new PropertyDescriptor("library", false, true, false);
        PropertyDescriptor _rayTest_property = new PropertyDescriptor("rayTest", false, true, false);
        PropertyDescriptor _spaces_property = new PropertyDescriptor("spaces", false, true, false);
    private List<JsValue> keys;
    // constructor used for manual reinitialization.
    public DataSystem(Engine eng) : base(eng){}
    public static void InitStatic(ScriptingSystem ss)
    {
        ss.Engine.SetValue<DataSystem>("DataSystem", new DataSystem(ss, ss.Engine));
    }
    public static void InitModule(Jint.Runtime.Modules.ModuleBuilder mb, ScriptingSystem ss)
    {
        mb.ExportValue("DataSystem", new DataSystem(ss, ss.Engine));
    }
        /// <summary>
        /// Data properties return the child objects directly, falling back to undefined for a null
        /// child, and localConnectionId returns the cached function wrapper.
        /// </summary>
        public override JsValue Get(JsValue property, JsValue receiver)
        {
            if (property == "prop")
                return prop ?? Undefined;
            if (property == "objects")
                return objects ?? Undefined;
            if (property == "users")
                return users ?? Undefined;
            if (property == "room")
                return room ?? Undefined;
            if (property == "view")
                return view ?? Undefined;
            if (property == "library")
                return library ?? Undefined;
            if (property == "rayTest")
                return rayTest ?? Undefined;
            if (property == "spaces")
                return spaces ?? Undefined;
            if (property == "localConnectionId")
                return __localConnectionId;
            if (property == "toJSON") return this;
            return Undefined;
        }
        /// <summary>
        /// Assignments to the children or the method always fail here, so scripts cannot swap out a
        /// child object.
        /// </summary>
        public override bool Set(JsValue property, JsValue value, JsValue receiver)
        {
            return false;
        }
        public override PropertyDescriptor GetOwnProperty(JsValue property)
        {
            if (property == "prop")
                return _prop_property;
            if (property == "objects")
                return _objects_property;
            if (property == "users")
                return _users_property;
            if (property == "room")
                return _room_property;
            if (property == "view")
                return _view_property;
            if (property == "library")
                return _library_property;
            if (property == "rayTest")
                return _rayTest_property;
            if (property == "spaces")
                return _spaces_property;
            if (property == "localConnectionId")
                return __localConnectionId_property;
            return PropertyDescriptor.Undefined;
        }

        /// <summary>
        /// Same rejection of new properties as the other classes.
        /// </summary>
        protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc)
        {
            throw new InvalidOperationException("Instance does not support setting new properties.");
        }

        public override List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol)
        {
            var _this = this;
            // Lists the eight data properties before the method; script enumeration yields names
            // in this order.
            return _this.keys ?? (_this.keys = new List<JsValue>() {
                "prop",
                "objects",
                "users",
                "room",
                "view",
                "library",
                "rayTest",
                "spaces",
                "localConnectionId",
            });
        }
        private Function __localConnectionId_backingField;
        private Function __localConnectionId 
        {
            get
            {
                var _this = this;
                // Created on first read and then reused, keeping function identity stable.
                return (_this.__localConnectionId_backingField) ?? (_this.__localConnectionId_backingField = new ClrFunction(Engine, "localConnectionId", localConnectionIdFunctionImpl, 0, PropertyFlag.AllForbidden));
            }
        }

        PropertyDescriptor __localConnectionId_property_backingField;
        private PropertyDescriptor __localConnectionId_property {
            get
            {
                var _this = this;
                return (_this.__localConnectionId_property_backingField) ?? (_this.__localConnectionId_property_backingField = new PropertyDescriptor(__localConnectionId, false, true, true));
            }
        }

        /// <summary>
        /// Ignores arguments and wraps the result in a JsString; the fallback to an empty string
        /// repeats the guarantee localConnectionId already gives.
        /// </summary>
        private JsValue localConnectionIdFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var _this = this;
            return new JsString(_this.localConnectionId() ?? "");
        }

    }
}
