/*
 * Exposes a chainable property-selector API to Jint scripts and turns JavaScript calls into
 * selector construction and evaluation. A script reads a member name on the adapter. Get or
 * GetOwnProperty hands back a cached ClrFunction, and its matching *FunctionImpl converts the raw
 * JsValue arguments to CLR types and calls the typed public method. Refining methods such as
 * children, byName or when wrap the current ViewSelector in a new selector and return a new
 * adapter. Terminal methods such as resolve or first enumerate the current property paths and wrap
 * each one in a PropertyView. The object's shape is fixed: assignments from script do nothing, and
 * defining new properties throws.
 */
namespace Velletra.HoloScript.Runtime.Selectors
{
    using System.Linq;
    using Velletra.Comm.Prop;
    using Velletra.HoloScript.RoomScriptingSystem;
    using Velletra.HoloScript.Runtime.Data;
    using Velletra.HoloScript.Runtime.Op;
    using Jint;
    using Jint.Native;
    using Jint.Native.Function;
    using Jint.Native.Object;
    using Jint.Runtime;
    using Jint.Runtime.Descriptors;
    using Jint.Runtime.Interop;
    using Jint.Runtime.Modules;
    using Jint.Native.Array;

	/// <summary>
	/// Engine-facing adapter that holds one ViewSelector. It answers property lookups from a fixed
	/// name table rather than from stored own properties. Each adapter keeps its selector for its
	/// whole life, so a script can reuse one adapter as the shared base of several different
	/// chains.
	/// </summary>
	[JsBindObject]
	public class ViewSelectorJsAdapterParts : ObjectInstance, IViewSelectorJs
	{
		public ViewSelector Impl => impl;

		/// <summary>
		/// Provides the Jint engine used to build PropertyView and adapter objects. It also
		/// provides RuntimeImpl.ContextualPropertyContext, which is read again on every resolve, so
		/// results follow the context in force at call time and not the context at construction.
		/// </summary>
		private readonly ScriptingSystem ss;

		/// <summary>
		/// Never reassigned after construction. Every refining method builds a new selector around
		/// this one instead of mutating it.
		/// </summary>
		private readonly ViewSelector impl;

		/// <summary>
		/// The base object is tied to the scripting system's engine through the engine-only
		/// constructor. Both fields are then set, and every method that resolves or refines needs
		/// them.
		/// </summary>
		public ViewSelectorJsAdapterParts(ScriptingSystem ss, ViewSelector src)
			: this(ss.Engine)
		{
			this.ss = ss;
			impl = src;
		}

		/// <summary>
		/// Alias kept for scripts: the result is exactly what resolve returns.
		/// </summary>
		[JsBindMethod]
		public PropertyView[] computeViews()
		{
			return resolve();
		}

		[JsBindMethod]
		public PropertyView[] resolve()
		{
			// Nothing is cached, so each call enumerates the selector again against the current
			// context and wraps each path in a fresh read-only PropertyView. A selector that
			// matches nothing yields an empty array.
			return impl.EnumerateCurrentPropertyPaths(ss.RuntimeImpl.ContextualPropertyContext)
				.Select(psm => new PropertyView(psm, ss.Engine))
				.ToArray();
		}

		[JsBindMethod]
		public PropertyView[] resolveEditable(OpContext ops)
		{
			// Same enumeration as resolve, but each PropertyView also receives the given
			// OpContext, which is the only difference between the two methods.
			return impl.EnumerateCurrentPropertyPaths(ss.RuntimeImpl.ContextualPropertyContext)
				.Select(psm => new PropertyView(psm, ops, ss.Engine))
				.ToArray();
		}

		[JsBindMethod]
		public PropertyView first()
		{
			// Takes the first path of the same enumeration that resolve uses, so the order of the
			// selector's enumeration decides which match wins. No match gives null, which the JS
			// wrapper turns into undefined.
			var psm = impl.EnumerateCurrentPropertyPaths(ss.RuntimeImpl.ContextualPropertyContext).FirstOrDefault();
			if (psm is null)
			{
				return null;
			}
			return new PropertyView(psm, ss.Engine);
		}

		[JsBindMethod]
		public PropertyView firstEditable(OpContext ops)
		{
			// Editable counterpart of first: it uses the same first-path choice and null handling,
			// and the view carries the supplied OpContext.
			var psm = impl.EnumerateCurrentPropertyPaths(ss.RuntimeImpl.ContextualPropertyContext).FirstOrDefault();
			if (psm is null)
			{
				return null;
			}
			return new PropertyView(psm, ops, ss.Engine);
		}

		[JsBindMethod]
		public ViewSelectorJsAdapterUnknownType map(System.Func<PropertyView, PropertyView[]> mapper, PropertyId[] trackedProperties = null)
		{
			// The mapping logic sits in ViewSelectorJsFactory.map. Its result is typed as
			// ViewSelectorJsAdapterUnknownType because the mapper may return views of any kind.
			return ViewSelectorJsFactory.map(ss, impl, mapper, trackedProperties);
		}

		[JsBindMethod]
		public ViewSelectorJsAdapterParts byName(string name, ViewSelectorStringMatchOptions ops = null)
		{
			// Adds the name condition to the current children or descendents step through
			// WithByName, without stacking a new traversal step. If the selector is any other
			// kind, nothing changes.
			if (impl is ViewSelectorPartTransformDescendent descendent)
			{
				return new ViewSelectorJsAdapterParts(ss, descendent.WithByName(ViewSelectorStringMatchOptionsExtension.BuildStringMatcher(ops, name)));
			}
			if (impl is ViewSelectorPartTransformChildren children)
			{
				return new ViewSelectorJsAdapterParts(ss, children.WithByName(ViewSelectorStringMatchOptionsExtension.BuildStringMatcher(ops, name)));
			}
			// Returning the same adapter keeps script chains like x.root().byName(...) from
			// failing, but the filter is silently dropped.
			return this;
		}

		[JsBindMethod]
		public ViewSelectorJsAdapterParts byId(string id)
		{
			// Same pattern as byName. The id is passed through unchanged and is not wrapped in a
			// string matcher.
			if (impl is ViewSelectorPartTransformDescendent descendent)
			{
				return new ViewSelectorJsAdapterParts(ss, descendent.WithById(id));
			}
			if (impl is ViewSelectorPartTransformChildren children)
			{
				return new ViewSelectorJsAdapterParts(ss, children.WithById(id));
			}
			return this;
		}

		[JsBindMethod]
		public ViewSelectorJsAdapterParts byType(string type)
		{
			// Same pattern as byId, applied to the type filter of the current children or
			// descendents step.
			if (impl is ViewSelectorPartTransformDescendent descendent)
			{
				return new ViewSelectorJsAdapterParts(ss, descendent.WithByType(type));
			}
			if (impl is ViewSelectorPartTransformChildren children)
			{
				return new ViewSelectorJsAdapterParts(ss, children.WithByType(type));
			}
			return this;
		}

		[JsBindMethod]
		public ViewSelectorJsAdapterObjects root()
		{
			// Changes the adapter kind: the result is an objects adapter over a root step built
			// from this selector, so later calls use that adapter's API.
			return new ViewSelectorJsAdapterObjects(ss, new ViewSelectorPartObjectRoot(impl));
		}

		[JsBindMethod]
		public ViewSelectorJsAdapterParts descendents()
		{
			// The three null arguments are the name matcher, id and type slots that
			// descendentByName, descendentById and descendentByType fill in. This call sets none
			// of them.
			return new ViewSelectorJsAdapterParts(ss, new ViewSelectorPartTransformDescendent(impl, null, null, null));
		}

		[JsBindMethod]
		public ViewSelectorJsAdapterParts descendentByName(string name, ViewSelectorStringMatchOptions ops = null)
		{
			// When ops is null, BuildStringMatcher still receives the name, so byName-style calls
			// work without an options object.
			return new ViewSelectorJsAdapterParts(ss, new ViewSelectorPartTransformDescendent(impl, ViewSelectorStringMatchOptionsExtension.BuildStringMatcher(ops, name), null, null));
		}

		[JsBindMethod]
		public ViewSelectorJsAdapterParts descendentById(string id)
		{
			return new ViewSelectorJsAdapterParts(ss, new ViewSelectorPartTransformDescendent(impl, null, id, null));
		}

		[JsBindMethod]
		public ViewSelectorJsAdapterParts descendentByType(string type)
		{
			return new ViewSelectorJsAdapterParts(ss, new ViewSelectorPartTransformDescendent(impl, null, null, type));
		}

		[JsBindMethod]
		public ViewSelectorJsAdapterParts children()
		{
			// Children counterpart of descendents, with the same three empty name, id and type
			// slots.
			return new ViewSelectorJsAdapterParts(ss, new ViewSelectorPartTransformChildren(impl, null, null, null));
		}

		[JsBindMethod]
		public ViewSelectorJsAdapterParts childByName(string name, ViewSelectorStringMatchOptions ops = null)
		{
			// Same matcher construction as descendentByName, stored on a children step.
			return new ViewSelectorJsAdapterParts(ss, new ViewSelectorPartTransformChildren(impl, ViewSelectorStringMatchOptionsExtension.BuildStringMatcher(ops, name), null, null));
		}

		[JsBindMethod]
		public ViewSelectorJsAdapterParts childById(string id)
		{
			return new ViewSelectorJsAdapterParts(ss, new ViewSelectorPartTransformChildren(impl, null, id, null));
		}

		[JsBindMethod]
		public ViewSelectorJsAdapterParts childByType(string type)
		{
			return new ViewSelectorJsAdapterParts(ss, new ViewSelectorPartTransformChildren(impl, null, null, type));
		}

		[JsBindMethod]
		public ViewSelectorJsAdapterParts when(System.Func<PropertyView, bool> predicate, PropertyId[] trackedProperties = null)
		{
			// Each candidate path is wrapped in a read-only PropertyView before the predicate sees
			// it. For tracked properties, the hook sequence is built lazily with LINQ Select, so
			// HookProp only runs when ViewSelectorPredicated enumerates it. When no ids are given,
			// an empty sequence means no hooks are registered.
			return new ViewSelectorJsAdapterParts(ss, new ViewSelectorPredicated(impl,
				psm => predicate(new PropertyView(psm, ss.Engine)),
				(psm, hook) => trackedProperties?.Select(tp => PropertyViewObjectSearchExtensions.HookProp(psm, tp, hook))
					?? Enumerable.Empty<System.IDisposable>()));
		}

		[JsBindMethod]
		public ViewSelectorJsAdapterUnknownType parent()
		{
			// Wraps the selector in a parent step. The returned adapter is the untyped kind
			// because a parent's kind is not known in advance.
			return new ViewSelectorJsAdapterUnknownType(ss, new ViewSelectorParentPart(impl));
		}

		// Конструктор для Jint во время работы
		// НЕ УДАЛЯТЬ И НЕ ПЕРЕПИСЫВАТЬ!
		public ViewSelectorJsAdapterParts(Engine eng)
			: base(eng)
		{
		}

		// Initializing examples found in:
		//   https://github.com/sebastienros/jint/blob/50f9c62e9501a67d4c4772f272b3720d56f285b0/Jint.Tests/Runtime/CustomTypeTests.cs#L17-L30
		public static void InitStatic(Engine e)
		{
			// Registers a global under the class name. That instance comes from the engine-only
			// constructor, so its ss and impl fields are null.
			e.SetValue("ViewSelectorJsAdapterParts", new ViewSelectorJsAdapterParts(e));
		}

		// Initializing Module binding examples found in:
		//   https://github.com/sebastienros/jint/blob/8b165ce6f9a336671f15ffcde774bccaa87b4083/Jint.Tests/CommonScenarios.cs#L113-L172
		public static void InitModule(ModuleBuilder mb, Engine e)
		{
			// Module counterpart of InitStatic: it exports an instance built the same way, also
			// without a scripting system or selector.
			mb.ExportValue("ViewSelectorJsAdapterParts", new ViewSelectorJsAdapterParts(e));
		}

		/// <summary>
		/// Every member lookup from script goes through this name dispatch, and the base prototype
		/// chain is never consulted. Each hit returns the per-instance cached Function, so reading
		/// sel.resolve twice gives the identical function object.
		/// </summary>
		public override JsValue Get(JsValue property, JsValue receiver)
		{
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
			if (property == "root")
			{
				return __root;
			}
			if (property == "descendents")
			{
				return __descendents;
			}
			if (property == "descendentByName")
			{
				return __descendentByName;
			}
			if (property == "descendentById")
			{
				return __descendentById;
			}
			if (property == "descendentByType")
			{
				return __descendentByType;
			}
			if (property == "children")
			{
				return __children;
			}
			if (property == "childByName")
			{
				return __childByName;
			}
			if (property == "childById")
			{
				return __childById;
			}
			if (property == "childByType")
			{
				return __childByType;
			}
			if (property == "when")
			{
				return __when;
			}
			if (property == "parent")
			{
				return __parent;
			}
			// toJSON resolves to the adapter itself. It is deliberately missing from
			// GetOwnProperty and from the key list, so it never shows up when properties are
			// enumerated.
			if (property == "toJSON")
			{
				return this;
			}

			// Any other name, including ordinary Object.prototype members, reads as undefined.
			return JsValue.Undefined;
		}

		public override bool Set(JsValue property, JsValue value, JsValue receiver)
		{
			// Refuses every assignment without storing it. A false result is how the engine learns
			// that [[Set]] failed, so strict-mode scripts get a TypeError while sloppy-mode
			// scripts see no effect.
			return false;
		}

		/// <summary>
		/// Must stay in step with Get and with the key list. A name added to one table but not the
		/// others becomes visible through some reflection paths and invisible through others.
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
			if (property == "root")
			{
				return __root_property;
			}
			if (property == "descendents")
			{
				return __descendents_property;
			}
			if (property == "descendentByName")
			{
				return __descendentByName_property;
			}
			if (property == "descendentById")
			{
				return __descendentById_property;
			}
			if (property == "descendentByType")
			{
				return __descendentByType_property;
			}
			if (property == "children")
			{
				return __children_property;
			}
			if (property == "childByName")
			{
				return __childByName_property;
			}
			if (property == "childById")
			{
				return __childById_property;
			}
			if (property == "childByType")
			{
				return __childByType_property;
			}
			if (property == "when")
			{
				return __when_property;
			}
			if (property == "parent")
			{
				return __parent_property;
			}
			// Unknown names report PropertyDescriptor.Undefined, so the check `in`/hasOwnProperty
			// is false for them.
			return PropertyDescriptor.Undefined;
		}

		protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc)
		{
			// Surfaces as a .NET InvalidOperationException, not a JS TypeError, when an engine
			// path tries to define a property on the adapter.
			throw new System.InvalidOperationException("Instance does not support setting new properties.");
		}

		/// <summary>
		/// Built once per instance on first request, and the same list object is returned on every
		/// later call.
		/// </summary>
		private System.Collections.Generic.List<JsValue>? keys;

		public override System.Collections.Generic.List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol)
		{
			// The order matches the Get dispatch. toJSON is left out so that Object.keys and
			// for-in list only the callable API.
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
				"root",
				"descendents",
				"descendentByName",
				"descendentById",
				"descendentByType",
				"children",
				"childByName",
				"childById",
				"childByType",
				"when",
				"parent",
			};
		}
		/// <summary>
		/// Every API member uses the same pair: a lazily created ClrFunction and a lazily created
		/// descriptor that wraps it. Both are cached per adapter instance, so each adapter
		/// allocates only the members that scripts actually touch.
		/// </summary>
		private Function? __computeViews_backingField;
		private PropertyDescriptor? __computeViews_property_backingField;
		/// <summary>
		/// The arity passed is 0 for every member, including those whose wrappers need one or two
		/// arguments, so fn.length in script always reads 0.
		/// </summary>
		private Function __computeViews => __computeViews_backingField ??= new ClrFunction(Engine, "computeViews", computeViewsFunctionImpl, 0, PropertyFlag.EnumerableSet | PropertyFlag.WritableSet | PropertyFlag.ConfigurableSet);
		/// <summary>
		/// The descriptor arguments after the value are writable false, enumerable true and
		/// configurable true. They describe what reflection reports; Set refuses writes either way.
		/// </summary>
		private PropertyDescriptor __computeViews_property => __computeViews_property_backingField ??= new PropertyDescriptor(__computeViews, false, true, true);

		private Function? __resolve_backingField;
		private PropertyDescriptor? __resolve_property_backingField;
		private Function __resolve => __resolve_backingField ??= new ClrFunction(Engine, "resolve", resolveFunctionImpl, 0, PropertyFlag.EnumerableSet | PropertyFlag.WritableSet | PropertyFlag.ConfigurableSet);
		private PropertyDescriptor __resolve_property => __resolve_property_backingField ??= new PropertyDescriptor(__resolve, false, true, true);

		private Function? __resolveEditable_backingField;
		private PropertyDescriptor? __resolveEditable_property_backingField;
		private Function __resolveEditable => __resolveEditable_backingField ??= new ClrFunction(Engine, "resolveEditable", resolveEditableFunctionImpl, 0, PropertyFlag.EnumerableSet | PropertyFlag.WritableSet | PropertyFlag.ConfigurableSet);
		private PropertyDescriptor __resolveEditable_property => __resolveEditable_property_backingField ??= new PropertyDescriptor(__resolveEditable, false, true, true);

		private Function? __first_backingField;
		private PropertyDescriptor? __first_property_backingField;
		private Function __first => __first_backingField ??= new ClrFunction(Engine, "first", firstFunctionImpl, 0, PropertyFlag.EnumerableSet | PropertyFlag.WritableSet | PropertyFlag.ConfigurableSet);
		private PropertyDescriptor __first_property => __first_property_backingField ??= new PropertyDescriptor(__first, false, true, true);

		private Function? __firstEditable_backingField;
		private PropertyDescriptor? __firstEditable_property_backingField;
		private Function __firstEditable => __firstEditable_backingField ??= new ClrFunction(Engine, "firstEditable", firstEditableFunctionImpl, 0, PropertyFlag.EnumerableSet | PropertyFlag.WritableSet | PropertyFlag.ConfigurableSet);
		private PropertyDescriptor __firstEditable_property => __firstEditable_property_backingField ??= new PropertyDescriptor(__firstEditable, false, true, true);

		private Function? __map_backingField;
		private PropertyDescriptor? __map_property_backingField;
		private Function __map => __map_backingField ??= new ClrFunction(Engine, "map", mapFunctionImpl, 0, PropertyFlag.EnumerableSet | PropertyFlag.WritableSet | PropertyFlag.ConfigurableSet);
		private PropertyDescriptor __map_property => __map_property_backingField ??= new PropertyDescriptor(__map, false, true, true);

		private Function? __byName_backingField;
		private PropertyDescriptor? __byName_property_backingField;
		private Function __byName => __byName_backingField ??= new ClrFunction(Engine, "byName", byNameFunctionImpl, 0, PropertyFlag.EnumerableSet | PropertyFlag.WritableSet | PropertyFlag.ConfigurableSet);
		private PropertyDescriptor __byName_property => __byName_property_backingField ??= new PropertyDescriptor(__byName, false, true, true);

		private Function? __byId_backingField;
		private PropertyDescriptor? __byId_property_backingField;
		private Function __byId => __byId_backingField ??= new ClrFunction(Engine, "byId", byIdFunctionImpl, 0, PropertyFlag.EnumerableSet | PropertyFlag.WritableSet | PropertyFlag.ConfigurableSet);
		private PropertyDescriptor __byId_property => __byId_property_backingField ??= new PropertyDescriptor(__byId, false, true, true);

		private Function? __byType_backingField;
		private PropertyDescriptor? __byType_property_backingField;
		private Function __byType => __byType_backingField ??= new ClrFunction(Engine, "byType", byTypeFunctionImpl, 0, PropertyFlag.EnumerableSet | PropertyFlag.WritableSet | PropertyFlag.ConfigurableSet);
		private PropertyDescriptor __byType_property => __byType_property_backingField ??= new PropertyDescriptor(__byType, false, true, true);

		private Function? __root_backingField;
		private PropertyDescriptor? __root_property_backingField;
		private Function __root => __root_backingField ??= new ClrFunction(Engine, "root", rootFunctionImpl, 0, PropertyFlag.EnumerableSet | PropertyFlag.WritableSet | PropertyFlag.ConfigurableSet);
		private PropertyDescriptor __root_property => __root_property_backingField ??= new PropertyDescriptor(__root, false, true, true);

		private Function? __descendents_backingField;
		private PropertyDescriptor? __descendents_property_backingField;
		private Function __descendents => __descendents_backingField ??= new ClrFunction(Engine, "descendents", descendentsFunctionImpl, 0, PropertyFlag.EnumerableSet | PropertyFlag.WritableSet | PropertyFlag.ConfigurableSet);
		private PropertyDescriptor __descendents_property => __descendents_property_backingField ??= new PropertyDescriptor(__descendents, false, true, true);

		private Function? __descendentByName_backingField;
		private PropertyDescriptor? __descendentByName_property_backingField;
		private Function __descendentByName => __descendentByName_backingField ??= new ClrFunction(Engine, "descendentByName", descendentByNameFunctionImpl, 0, PropertyFlag.EnumerableSet | PropertyFlag.WritableSet | PropertyFlag.ConfigurableSet);
		private PropertyDescriptor __descendentByName_property => __descendentByName_property_backingField ??= new PropertyDescriptor(__descendentByName, false, true, true);

		private Function? __descendentById_backingField;
		private PropertyDescriptor? __descendentById_property_backingField;
		private Function __descendentById => __descendentById_backingField ??= new ClrFunction(Engine, "descendentById", descendentByIdFunctionImpl, 0, PropertyFlag.EnumerableSet | PropertyFlag.WritableSet | PropertyFlag.ConfigurableSet);
		private PropertyDescriptor __descendentById_property => __descendentById_property_backingField ??= new PropertyDescriptor(__descendentById, false, true, true);

		private Function? __descendentByType_backingField;
		private PropertyDescriptor? __descendentByType_property_backingField;
		private Function __descendentByType => __descendentByType_backingField ??= new ClrFunction(Engine, "descendentByType", descendentByTypeFunctionImpl, 0, PropertyFlag.EnumerableSet | PropertyFlag.WritableSet | PropertyFlag.ConfigurableSet);
		private PropertyDescriptor __descendentByType_property => __descendentByType_property_backingField ??= new PropertyDescriptor(__descendentByType, false, true, true);

		private Function? __children_backingField;
		private PropertyDescriptor? __children_property_backingField;
		private Function __children => __children_backingField ??= new ClrFunction(Engine, "children", childrenFunctionImpl, 0, PropertyFlag.EnumerableSet | PropertyFlag.WritableSet | PropertyFlag.ConfigurableSet);
		private PropertyDescriptor __children_property => __children_property_backingField ??= new PropertyDescriptor(__children, false, true, true);

		private Function? __childByName_backingField;
		private PropertyDescriptor? __childByName_property_backingField;
		private Function __childByName => __childByName_backingField ??= new ClrFunction(Engine, "childByName", childByNameFunctionImpl, 0, PropertyFlag.EnumerableSet | PropertyFlag.WritableSet | PropertyFlag.ConfigurableSet);
		private PropertyDescriptor __childByName_property => __childByName_property_backingField ??= new PropertyDescriptor(__childByName, false, true, true);

		private Function? __childById_backingField;
		private PropertyDescriptor? __childById_property_backingField;
		private Function __childById => __childById_backingField ??= new ClrFunction(Engine, "childById", childByIdFunctionImpl, 0, PropertyFlag.EnumerableSet | PropertyFlag.WritableSet | PropertyFlag.ConfigurableSet);
		private PropertyDescriptor __childById_property => __childById_property_backingField ??= new PropertyDescriptor(__childById, false, true, true);

		private Function? __childByType_backingField;
		private PropertyDescriptor? __childByType_property_backingField;
		private Function __childByType => __childByType_backingField ??= new ClrFunction(Engine, "childByType", childByTypeFunctionImpl, 0, PropertyFlag.EnumerableSet | PropertyFlag.WritableSet | PropertyFlag.ConfigurableSet);
		private PropertyDescriptor __childByType_property => __childByType_property_backingField ??= new PropertyDescriptor(__childByType, false, true, true);

		private Function? __when_backingField;
		private PropertyDescriptor? __when_property_backingField;
		private Function __when => __when_backingField ??= new ClrFunction(Engine, "when", whenFunctionImpl, 0, PropertyFlag.EnumerableSet | PropertyFlag.WritableSet | PropertyFlag.ConfigurableSet);
		private PropertyDescriptor __when_property => __when_property_backingField ??= new PropertyDescriptor(__when, false, true, true);

		private Function? __parent_backingField;
		private PropertyDescriptor? __parent_property_backingField;
		private Function __parent => __parent_backingField ??= new ClrFunction(Engine, "parent", parentFunctionImpl, 0, PropertyFlag.EnumerableSet | PropertyFlag.WritableSet | PropertyFlag.ConfigurableSet);
		private PropertyDescriptor __parent_property => __parent_property_backingField ??= new PropertyDescriptor(__parent, false, true, true);


		/// <summary>
		/// The thisObject argument is ignored and the adapter that owns the cached function is used
		/// instead. A function detached from the adapter, such as `const r = sel.resolve; r()`,
		/// still acts on the original selector.
		/// </summary>
		private JsValue computeViewsFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			ViewSelectorJsAdapterParts _this = this;
			// A null array becomes an empty JS array, and null elements become undefined.
			// PropertyView values pass into the JS array as they are.
			return _this.computeViews() is Velletra.HoloScript.Runtime.Data.PropertyView[] _ret ? Engine.Intrinsics.Array.Construct(_ret.Select(e => e ?? JsValue.Undefined).ToArray()) : Engine.Intrinsics.Array.Construct(System.Array.Empty<JsValue>());
		}
		private JsValue resolveFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			ViewSelectorJsAdapterParts _this = this;
			return _this.resolve() is Velletra.HoloScript.Runtime.Data.PropertyView[] _ret ? Engine.Intrinsics.Array.Construct(_ret.Select(e => e ?? JsValue.Undefined).ToArray()) : Engine.Intrinsics.Array.Construct(System.Array.Empty<JsValue>());
		}
		private JsValue resolveEditableFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			ViewSelectorJsAdapterParts _this = this;
			OpContext opcontext = default;
			// Only the number of arguments is checked here. An explicit undefined or null still
			// counts as an argument.
			if (arguments.Length < 1) throw new System.ArgumentException("Insufficient Argument Count for function 'resolveEditable(Velletra.HoloScript.Runtime.Op.OpContext)' (" + arguments.Length + " provided).");
			// Any argument that is not an OpContext, such as a plain JS object, quietly becomes
			// default(OpContext) instead of raising an error.
			opcontext = arguments[0] is OpContext _opcontext ? _opcontext : default;

			return _this.resolveEditable(opcontext) is Velletra.HoloScript.Runtime.Data.PropertyView[] _ret ? Engine.Intrinsics.Array.Construct(_ret.Select(e => e ?? JsValue.Undefined).ToArray()) : Engine.Intrinsics.Array.Construct(System.Array.Empty<JsValue>());
		}
		private JsValue firstFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			ViewSelectorJsAdapterParts _this = this;
			// A selector with no match returns null from first, and script sees undefined, not
			// null.
			return _this.first() ?? JsValue.Undefined;
		}
		private JsValue firstEditableFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			ViewSelectorJsAdapterParts _this = this;
			OpContext opcontext = default;
			if (arguments.Length < 1) throw new System.ArgumentException("Insufficient Argument Count for function 'firstEditable(Velletra.HoloScript.Runtime.Op.OpContext)' (" + arguments.Length + " provided).");
			opcontext = arguments[0] is OpContext _opcontext ? _opcontext : default;

			// Same conversion as first, after the same lenient OpContext coercion used by
			// resolveEditable.
			return _this.firstEditable(opcontext) ?? JsValue.Undefined;
		}
		private JsValue mapFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			ViewSelectorJsAdapterParts _this = this;
			// argumentCount records whether a second argument was supplied, and it later decides
			// which map overload runs.
			var argumentCount = 0;
			System.Func<Velletra.HoloScript.Runtime.Data.PropertyView, Velletra.HoloScript.Runtime.Data.PropertyView[]> arg0 = default;
			argumentCount = 1;
			if (arguments.Length < 1) throw new System.ArgumentException("Insufficient Argument Count for function 'map(System.Func<Velletra.HoloScript.Runtime.Data.PropertyView, Velletra.HoloScript.Runtime.Data.PropertyView[]>,Velletra.Comm.Prop.PropertyId[])' (" + arguments.Length + " provided).");
			{
				var obs0_0 = arguments[0];
				// Non-objects, null included, are rejected before the Function check. A plain
				// object that is not callable fails the second check with the same message.
				if (obs0_0.IsObject() == false) throw new System.FormatException("Assigning Property 'arg0' must be a Function.");
				var jsv0_0 = obs0_0.IsNull() ? null : obs0_0.AsObject();
				if (jsv0_0 is not Function) throw new System.FormatException("Assigning Property 'arg0' must be a Function.");
				var cb0_0 = (Function)jsv0_0;
				// The delegate calls back into script once for each view that the mapper is given.
				// A null view reaches the callback as undefined.
				arg0 = darg0 =>
				{
					JsValue head0_0 = darg0 ?? JsValue.Undefined;
					var rv0 = cb0_0.Call(new JsValue[] { head0_0 });
					// The callback must return a real JS array. Returning a single view or
					// undefined throws a FormatException inside the selector evaluation.
					if (!rv0.IsArray()) throw new System.FormatException("Assigning Property 'clrDelegReturnVal' must be an Array.");
					var r0_0 = rv0.AsArray();
					var l1 = new Velletra.HoloScript.Runtime.Data.PropertyView[(int)r0_0.Length];
					for (var i = 0; i < r0_0.Length; i++)
					{
						// Elements that are not PropertyView become null and are not rejected. For
						// example, a callback returning [view, 5] produces a two-slot array
						// holding view and null.
						l1[i] = r0_0.Get(i) as Velletra.HoloScript.Runtime.Data.PropertyView;
					}
					return l1;
				};
			}
			Velletra.Comm.Prop.PropertyId[] arg1 = default;
			// The second argument is optional. When it is missing, arg1 stays null and the
			// single-argument overload is used.
			if (arguments.Length > 1)
			{
				// If a second argument is passed, it must be an array. An explicit undefined in
				// that position throws and is not treated as omitted.
				if (arguments[1].IsArray() == false) throw new System.FormatException("Assigning Property 'arg1' must be an Array.");
				var obs2_0 = arguments[1];
				var jsv2_0 = obs2_0.AsArray();
				var l2 = new Velletra.Comm.Prop.PropertyId[(int)jsv2_0.Length];
				for (var i = 0; i < jsv2_0.Length; i++)
				{
					var obs3_0 = jsv2_0.Get(i);
					// Each element goes through PropertyIdConverters.FromJs, so the accepted
					// element forms are whatever that converter supports.
					l2[i] = Velletra.Comm.Prop.PropertyIdConverters.FromJs(obs3_0);
				}
				arg1 = l2;
				argumentCount = 2;
			}

			// Both branches end in the same map method. The one-argument branch simply leaves
			// trackedProperties at its default of null.
			return argumentCount == 1 ? _this.map(arg0) ?? JsValue.Undefined : _this.map(arg0, arg1) ?? JsValue.Undefined;
		}
		private JsValue byNameFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			ViewSelectorJsAdapterParts _this = this;
			var argumentCount = 0;
			string name = default;
			argumentCount = 1;
			if (arguments.Length < 1) throw new System.ArgumentException("Insufficient Argument Count for function 'byName(string,Velletra.HoloScript.Runtime.Selectors.ViewSelectorStringMatchOptions)' (" + arguments.Length + " provided).");
			// A non-string name, such as a number, is not converted to text. It becomes null
			// before it reaches BuildStringMatcher.
			name = arguments[0].IsString() ? arguments[0].AsString() : default;
			Velletra.HoloScript.Runtime.Selectors.ViewSelectorStringMatchOptions ops = null;
			if (arguments.Length > 1)
			{
				// The options object is converted only when present. If it is absent, ops stays
				// null and the matcher is built without options.
				ops = Velletra.HoloScript.Runtime.Selectors.ViewSelectorStringMatchOptions_AutoJsConversions.FromJs(arguments[1], Engine);
				argumentCount = 2;
			}

			// The result is either this adapter or a refined one, so the undefined fallback
			// applies only if byName were to return null.
			return argumentCount == 1 ? _this.byName(name) ?? JsValue.Undefined : _this.byName(name, ops) ?? JsValue.Undefined;
		}
		private JsValue byIdFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			ViewSelectorJsAdapterParts _this = this;
			string id = default;
			if (arguments.Length < 1) throw new System.ArgumentException("Insufficient Argument Count for function 'byId(string)' (" + arguments.Length + " provided).");
			// The same non-string-to-null rule as byName applies, because the id is used directly
			// as the filter value.
			id = arguments[0].IsString() ? arguments[0].AsString() : default;

			return _this.byId(id) ?? JsValue.Undefined;
		}
		private JsValue byTypeFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			ViewSelectorJsAdapterParts _this = this;
			string type = default;
			if (arguments.Length < 1) throw new System.ArgumentException("Insufficient Argument Count for function 'byType(string)' (" + arguments.Length + " provided).");
			// A non-string type argument becomes null, as for byId.
			type = arguments[0].IsString() ? arguments[0].AsString() : default;

			return _this.byType(type) ?? JsValue.Undefined;
		}
		private JsValue rootFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			ViewSelectorJsAdapterParts _this = this;
			// No arguments are read, so any extra arguments from script are ignored.
			return _this.root() ?? JsValue.Undefined;
		}
		private JsValue descendentsFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			ViewSelectorJsAdapterParts _this = this;
			// Extra arguments are ignored here too, since descendents takes no filters.
			return _this.descendents() ?? JsValue.Undefined;
		}
		private JsValue descendentByNameFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			ViewSelectorJsAdapterParts _this = this;
			var argumentCount = 0;
			string name = default;
			argumentCount = 1;
			if (arguments.Length < 1) throw new System.ArgumentException("Insufficient Argument Count for function 'descendentByName(string,Velletra.HoloScript.Runtime.Selectors.ViewSelectorStringMatchOptions)' (" + arguments.Length + " provided).");
			// The argument handling is identical to byNameFunctionImpl, but the call always builds
			// a new descendents step and never refines the current one.
			name = arguments[0].IsString() ? arguments[0].AsString() : default;
			Velletra.HoloScript.Runtime.Selectors.ViewSelectorStringMatchOptions ops = null;
			if (arguments.Length > 1)
			{
				// The conversion uses this adapter's Engine, the same engine that owns the cached
				// function.
				ops = Velletra.HoloScript.Runtime.Selectors.ViewSelectorStringMatchOptions_AutoJsConversions.FromJs(arguments[1], Engine);
				argumentCount = 2;
			}

			return argumentCount == 1 ? _this.descendentByName(name) ?? JsValue.Undefined : _this.descendentByName(name, ops) ?? JsValue.Undefined;
		}
		private JsValue descendentByIdFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			ViewSelectorJsAdapterParts _this = this;
			string id = default;
			if (arguments.Length < 1) throw new System.ArgumentException("Insufficient Argument Count for function 'descendentById(string)' (" + arguments.Length + " provided).");
			// Coerces the id the same way as byIdFunctionImpl and then adds a fresh descendents
			// step.
			id = arguments[0].IsString() ? arguments[0].AsString() : default;

			return _this.descendentById(id) ?? JsValue.Undefined;
		}
		private JsValue descendentByTypeFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			ViewSelectorJsAdapterParts _this = this;
			string type = default;
			if (arguments.Length < 1) throw new System.ArgumentException("Insufficient Argument Count for function 'descendentByType(string)' (" + arguments.Length + " provided).");
			// Coerces the type the same way as byTypeFunctionImpl and then adds a fresh
			// descendents step.
			type = arguments[0].IsString() ? arguments[0].AsString() : default;

			return _this.descendentByType(type) ?? JsValue.Undefined;
		}
		private JsValue childrenFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			ViewSelectorJsAdapterParts _this = this;
			// Like descendents, this takes no arguments and ignores any that are passed.
			return _this.children() ?? JsValue.Undefined;
		}
		private JsValue childByNameFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			ViewSelectorJsAdapterParts _this = this;
			var argumentCount = 0;
			string name = default;
			argumentCount = 1;
			if (arguments.Length < 1) throw new System.ArgumentException("Insufficient Argument Count for function 'childByName(string,Velletra.HoloScript.Runtime.Selectors.ViewSelectorStringMatchOptions)' (" + arguments.Length + " provided).");
			// Same coercion as descendentByName, applied to a direct-children step.
			name = arguments[0].IsString() ? arguments[0].AsString() : default;
			Velletra.HoloScript.Runtime.Selectors.ViewSelectorStringMatchOptions ops = null;
			if (arguments.Length > 1)
			{
				ops = Velletra.HoloScript.Runtime.Selectors.ViewSelectorStringMatchOptions_AutoJsConversions.FromJs(arguments[1], Engine);
				argumentCount = 2;
			}

			return argumentCount == 1 ? _this.childByName(name) ?? JsValue.Undefined : _this.childByName(name, ops) ?? JsValue.Undefined;
		}
		private JsValue childByIdFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			ViewSelectorJsAdapterParts _this = this;
			string id = default;
			if (arguments.Length < 1) throw new System.ArgumentException("Insufficient Argument Count for function 'childById(string)' (" + arguments.Length + " provided).");
			// The id is coerced as in the other by-id wrappers and stored on a new children step.
			id = arguments[0].IsString() ? arguments[0].AsString() : default;

			return _this.childById(id) ?? JsValue.Undefined;
		}
		private JsValue childByTypeFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			ViewSelectorJsAdapterParts _this = this;
			string type = default;
			if (arguments.Length < 1) throw new System.ArgumentException("Insufficient Argument Count for function 'childByType(string)' (" + arguments.Length + " provided).");
			// The type is coerced as in the other by-type wrappers and stored on a new children
			// step.
			type = arguments[0].IsString() ? arguments[0].AsString() : default;

			return _this.childByType(type) ?? JsValue.Undefined;
		}
		private JsValue whenFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			ViewSelectorJsAdapterParts _this = this;
			var argumentCount = 0;
			System.Func<Velletra.HoloScript.Runtime.Data.PropertyView, bool> predicate = default;
			argumentCount = 1;
			if (arguments.Length < 1) throw new System.ArgumentException("Insufficient Argument Count for function 'when(System.Func<Velletra.HoloScript.Runtime.Data.PropertyView, bool>,Velletra.Comm.Prop.PropertyId[])' (" + arguments.Length + " provided).");
			{
				var obs0_0 = arguments[0];
				// Same callable check as map: anything other than a JS function is rejected with a
				// FormatException.
				if (obs0_0.IsObject() == false) throw new System.FormatException("Assigning Property 'arg0' must be a Function.");
				var jsv0_0 = obs0_0.IsNull() ? null : obs0_0.AsObject();
				if (jsv0_0 is not Function) throw new System.FormatException("Assigning Property 'arg0' must be a Function.");
				var cb0_0 = (Function)jsv0_0;
				predicate = darg0 =>
				{
					JsValue head0_0 = darg0 ?? JsValue.Undefined;
					// The JS predicate runs once for each candidate path every time the selector
					// is evaluated, so its side effects repeat on each resolve.
					var rv0 = cb0_0.Call(new JsValue[] { head0_0 });
					// The return value is read with AsBoolean rather than converted by JS
					// truthiness, so the script should return an actual boolean.
					return rv0.AsBoolean();
				};
			}
			Velletra.Comm.Prop.PropertyId[] trackedProperties = default;
			if (arguments.Length > 1)
			{
				// Same optional-array rule as in map. If the second argument is present but not an
				// array, a FormatException is raised.
				if (arguments[1].IsArray() == false) throw new System.FormatException("Assigning Property 'arg1' must be an Array.");
				var obs2_0 = arguments[1];
				var jsv2_0 = obs2_0.AsArray();
				var l2 = new Velletra.Comm.Prop.PropertyId[(int)jsv2_0.Length];
				for (var i = 0; i < jsv2_0.Length; i++)
				{
					var obs3_0 = jsv2_0.Get(i);
					l2[i] = Velletra.Comm.Prop.PropertyIdConverters.FromJs(obs3_0);
				}
				trackedProperties = l2;
				argumentCount = 2;
			}

			// Both branches reach when. The tracked ids decide which property hooks the predicated
			// selector registers.
			return argumentCount == 1 ? _this.when(predicate) ?? JsValue.Undefined : _this.when(predicate, trackedProperties) ?? JsValue.Undefined;
		}
		private JsValue parentFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			ViewSelectorJsAdapterParts _this = this;
			// The result is the untyped parent adapter, and any extra arguments from script are
			// ignored.
			return _this.parent() ?? JsValue.Undefined;
		}
	}
}
