using System;
using System.Collections.Generic;
using System.Linq;
using Velletra.Comm.Prop;
using Velletra.HoloScript.RoomScriptingSystem;
using Jint;
using Jint.Native;
using Jint.Native.Function;
using Jint.Native.Object;
using Jint.Runtime;
using Jint.Runtime.Descriptors;
using Jint.Runtime.Interop;
using Jint.Runtime.Modules;

namespace Velletra.HoloScript.Runtime.Data
{
	[JsBindObject]
	public class DataObjects : ObjectInstance
	{
		public DataObjects(Engine eng) : base(eng) { }
		
		private ScriptingSystem ss;
		public DataObjects(ScriptingSystem ss) : this(ss.Engine)
		{
			this.ss = ss;
		}
		public static void InitStatic(ScriptingSystem ss)
		{
			ss.Engine.SetValue(nameof(DataObjects), new DataObjects(ss));
		}
		public static void InitModule(ModuleBuilder mb, ScriptingSystem ss)
		{
			mb.ExportValue(nameof(DataObjects), new DataObjects(ss));
		}
		
		public override JsValue Get(JsValue property, JsValue receiver)
		{
			if (property == nameof(findAllObjects))
			{
				return __findAllObjects;
			}
			if (property == nameof(findObjectByName))
			{
				return __findObjectByName;
			}
			if (property == nameof(findAllObjectsByName))
			{
				return __findAllObjectsByName;
			}
			if (property == nameof(findAllObjectsByType))
			{
				return __findAllObjectsByType;
			}
			if (property == nameof(findObjectById))
			{
				return __findObjectById;
			}
			if (property == nameof(findRoot))
			{
				return __findRoot;
			}
			if (property == nameof(findDescendentComponentById))
			{
				return __findDescendentComponentById;
			}
			if (property == nameof(findDescendentComponentByNameIncludes))
			{
				return __findDescendentComponentByNameIncludes;
			}
			if (property == nameof(findAllDescendentComponentsByNameIncludes))
			{
				return __findAllDescendentComponentsByNameIncludes;
			}
			if (property == nameof(findDescendentComponentByNameEquals))
			{
				return __findDescendentComponentByNameEquals;
			}
			if (property == nameof(findAllDescendentComponentsByNameEquals))
			{
				return __findAllDescendentComponentsByNameEquals;
			}
			if (property == nameof(findParent))
			{
				return __findParent;
			}
			if (property == "toJSON")
			{
				return this;
			}
			return Undefined;
		}

		public override bool Set(JsValue property, JsValue value, JsValue receiver) => false;

		public override PropertyDescriptor GetOwnProperty(JsValue property)
		{
			if (property == nameof(findAllObjects))
			{
				return __findAllObjects_property;
			}
			if (property == nameof(findObjectByName))
			{
				return __findObjectByName_property;
			}
			if (property == nameof(findAllObjectsByName))
			{
				return __findAllObjectsByName_property;
			}
			if (property == nameof(findAllObjectsByType))
			{
				return __findAllObjectsByType_property;
			}
			if (property == nameof(findObjectById))
			{
				return __findObjectById_property;
			}
			if (property == nameof(findRoot))
			{
				return __findRoot_property;
			}
			if (property == nameof(findDescendentComponentById))
			{
				return __findDescendentComponentById_property;
			}
			if (property == nameof(findDescendentComponentByNameIncludes))
			{
				return __findDescendentComponentByNameIncludes_property;
			}
			if (property == nameof(findAllDescendentComponentsByNameIncludes))
			{
				return __findAllDescendentComponentsByNameIncludes_property;
			}
			if (property == nameof(findDescendentComponentByNameEquals))
			{
				return __findDescendentComponentByNameEquals_property;
			}
			if (property == nameof(findAllDescendentComponentsByNameEquals))
			{
				return __findAllDescendentComponentsByNameEquals_property;
			}
			if (property == nameof(findParent))
			{
				return __findParent_property;
			}
			return PropertyDescriptor.Undefined;
		}

		protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc) { throw new InvalidOperationException("Instance does not support setting new properties."); }

		public override List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol)
		{
			return keys ??= new List<JsValue>()
			{
				nameof(findAllObjects),
				nameof(findObjectByName),
				nameof(findAllObjectsByName),
				nameof(findAllObjectsByType),
				nameof(findObjectById),
				nameof(findRoot),
				nameof(findDescendentComponentById),
				nameof(findDescendentComponentByNameIncludes),
				nameof(findAllDescendentComponentsByNameIncludes),
				nameof(findDescendentComponentByNameEquals),
				nameof(findAllDescendentComponentsByNameEquals),
				nameof(findParent),
			};
		}

		private List<JsValue> keys = null;
		private Function __findAllObjects_backingField = null;
		private Function __findAllObjects => __findAllObjects_backingField ??= new ClrFunction(Engine, "findAllObjects", findAllObjectsFunctionImpl, 0, PropertyFlag.AllForbidden);
		private PropertyDescriptor __findAllObjects_property_backingField = null;
		private PropertyDescriptor __findAllObjects_property => __findAllObjects_property_backingField ??= new PropertyDescriptor(__findAllObjects, false, true, true);
		private Function __findObjectByName_backingField = null;
		private Function __findObjectByName => __findObjectByName_backingField ??= new ClrFunction(Engine, "findObjectByName", findObjectByNameFunctionImpl, 0, PropertyFlag.AllForbidden);
		private PropertyDescriptor __findObjectByName_property_backingField = null;
		private PropertyDescriptor __findObjectByName_property => __findObjectByName_property_backingField ??= new PropertyDescriptor(__findObjectByName, false, true, true);
		private Function __findAllObjectsByName_backingField = null;
		private Function __findAllObjectsByName => __findAllObjectsByName_backingField ??= new ClrFunction(Engine, "findAllObjectsByName", findAllObjectsByNameFunctionImpl, 0, PropertyFlag.AllForbidden);
		private PropertyDescriptor __findAllObjectsByName_property_backingField = null;
		private PropertyDescriptor __findAllObjectsByName_property => __findAllObjectsByName_property_backingField ??= new PropertyDescriptor(__findAllObjectsByName, false, true, true);
		private Function __findAllObjectsByType_backingField = null;
		private Function __findAllObjectsByType => __findAllObjectsByType_backingField ??= new ClrFunction(Engine, "findAllObjectsByType", findAllObjectsByTypeFunctionImpl, 0, PropertyFlag.AllForbidden);
		private PropertyDescriptor __findAllObjectsByType_property_backingField = null;
		private PropertyDescriptor __findAllObjectsByType_property => __findAllObjectsByType_property_backingField ??= new PropertyDescriptor(__findAllObjectsByType, false, true, true);
		private Function __findObjectById_backingField = null;
		private Function __findObjectById => __findObjectById_backingField ??= new ClrFunction(Engine, "findObjectById", findObjectByIdFunctionImpl, 0, PropertyFlag.AllForbidden);
		private PropertyDescriptor __findObjectById_property_backingField = null;
		private PropertyDescriptor __findObjectById_property => __findObjectById_property_backingField ??= new PropertyDescriptor(__findObjectById, false, true, true);
		private Function __findRoot_backingField = null;
		private Function __findRoot => __findRoot_backingField ??= new ClrFunction(Engine, "findRoot", findRootFunctionImpl, 0, PropertyFlag.AllForbidden);
		private PropertyDescriptor __findRoot_property_backingField = null;
		private PropertyDescriptor __findRoot_property => __findRoot_property_backingField ??= new PropertyDescriptor(__findRoot, false, true, true);
		private Function __findDescendentComponentById_backingField = null;
		private Function __findDescendentComponentById => __findDescendentComponentById_backingField ??= new ClrFunction(Engine, "findDescendentComponentById", findDescendentComponentByIdFunctionImpl, 0, PropertyFlag.AllForbidden);
		private PropertyDescriptor __findDescendentComponentById_property_backingField = null;
		private PropertyDescriptor __findDescendentComponentById_property => __findDescendentComponentById_property_backingField ??= new PropertyDescriptor(__findDescendentComponentById, false, true, true);
		private Function __findDescendentComponentByNameIncludes_backingField = null;
		private Function __findDescendentComponentByNameIncludes => __findDescendentComponentByNameIncludes_backingField ??= new ClrFunction(Engine, "findDescendentComponentByNameIncludes", findDescendentComponentByNameIncludesFunctionImpl, 0, PropertyFlag.AllForbidden);
		private PropertyDescriptor __findDescendentComponentByNameIncludes_property_backingField = null;
		private PropertyDescriptor __findDescendentComponentByNameIncludes_property => __findDescendentComponentByNameIncludes_property_backingField ??= new PropertyDescriptor(__findDescendentComponentByNameIncludes, false, true, true);
		private Function __findAllDescendentComponentsByNameIncludes_backingField = null;
		private Function __findAllDescendentComponentsByNameIncludes => __findAllDescendentComponentsByNameIncludes_backingField ??= new ClrFunction(Engine, "findAllDescendentComponentsByNameIncludes", findAllDescendentComponentsByNameIncludesFunctionImpl, 0, PropertyFlag.AllForbidden);
		private PropertyDescriptor __findAllDescendentComponentsByNameIncludes_property_backingField = null;
		private PropertyDescriptor __findAllDescendentComponentsByNameIncludes_property => __findAllDescendentComponentsByNameIncludes_property_backingField ??= new PropertyDescriptor(__findAllDescendentComponentsByNameIncludes, false, true, true);
		private Function __findDescendentComponentByNameEquals_backingField = null;
		private Function __findDescendentComponentByNameEquals => __findDescendentComponentByNameEquals_backingField ??= new ClrFunction(Engine, "findDescendentComponentByNameEquals", findDescendentComponentByNameEqualsFunctionImpl, 0, PropertyFlag.AllForbidden);
		private PropertyDescriptor __findDescendentComponentByNameEquals_property_backingField = null;
		private PropertyDescriptor __findDescendentComponentByNameEquals_property => __findDescendentComponentByNameEquals_property_backingField ??= new PropertyDescriptor(__findDescendentComponentByNameEquals, false, true, true);
		private Function __findAllDescendentComponentsByNameEquals_backingField = null;
		private Function __findAllDescendentComponentsByNameEquals => __findAllDescendentComponentsByNameEquals_backingField ??= new ClrFunction(Engine, "findAllDescendentComponentsByNameEquals", findAllDescendentComponentsByNameEqualsFunctionImpl, 0, PropertyFlag.AllForbidden);
		private PropertyDescriptor __findAllDescendentComponentsByNameEquals_property_backingField = null;
		private PropertyDescriptor __findAllDescendentComponentsByNameEquals_property => __findAllDescendentComponentsByNameEquals_property_backingField ??= new PropertyDescriptor(__findAllDescendentComponentsByNameEquals, false, true, true);
		private Function __findParent_backingField = null;
		private Function __findParent => __findParent_backingField ??= new ClrFunction(Engine, "findParent", findParentFunctionImpl, 0, PropertyFlag.AllForbidden);
		private PropertyDescriptor __findParent_property_backingField = null;
		private PropertyDescriptor __findParent_property => __findParent_property_backingField ??= new PropertyDescriptor(__findParent, false, true, true);
		
		/// <summary>
		/// Returns every object (property view) in the property space.
		///
		///The search begins at the root most open room the user is in.
		/// </summary>
		/// <example>
		/// <code>
		/// function Update() { 
		/// 	var foundObject = DataObjects.findAllObjects();
		/// 	HoloScript.Log("Length: " + foundObject.length);
		/// }
		/// </code>
		/// </example>
		/// <returns>
		/// An array of objects that each represent a component and its properties and permit editing its properties contents. 
		/// <para>
		/// 	Return Type: <see cref="PropertyView"/>
		/// </para>
		/// </returns>
		[JsBindMethod]
		public PropertyView[] findAllObjects()
		{
			return ss.PropertiesRoot.AllObjects().Select(psm => new PropertyView(psm, ss.Engine)).ToArray();
		}
		
		/// <summary>
		/// Searches the entire room space (or at least meets the criteria of this method call).
		///
		/// This method searches for the first view that has a name which includes the given text.
		/// </summary>
		/// <example>
		/// <code>
		/// function Update()
		/// {
		/// 	var foundObj = DataObjects.findObjectByName("Avatar");
		/// 
		/// }
		/// </code>
		///
		/// </example>
		/// <returns>
		///	PropertyView
		/// </returns>
		/// <explanation>
		/// 	To find all views/objects whose name includes the given text, use findAllObjectsByName.
		/// </explanation>
		[JsBindMethod]
		public PropertyView findObjectByName(string nameIncludes) => ss.PropertiesRoot.AllObjects().OfName(n => n.Contains(nameIncludes)).Select(psm => new PropertyView(psm, ss.Engine)).FirstOrDefault();
	
		/// <summary>
		/// Searches the entire room space (or at least meets the criteria of this method call) for all properties that conatin the given name.
		///
		/// The search begins at the root most open room the user is in.
		///
		/// This method is "AND a wildcard"
		///
		/// </summary>
		/// <returns>
		///
		///  An array of any object that has that contains the the name. Even if there is only one object found in the props space an array will still be returned.
		///
		/// </returns>
		/// <example>
		/// <code>
		/// function	 Update()
		/// {
		/// 	var foundObj = DataObjects.findAllObjectsByName("Gallery");
		/// 
		/// 	for( var i = 0; i < foundObj.length; i++ )
		///		{
		///  		HoloScript.Log("Name: " + foundObj[i].getName());
		///		}
		/// }
		/// </code>
		/// </example>
		/// <explanation>
		/// For scripting query in the new runtime the default query is an "AND" query. The "And" aspect means that the the criteria for the query only
		/// returns a find if that specific element is present.
		/// </explanation>
		[JsBindMethod]
		public PropertyView[] findAllObjectsByName(string nameIncludes) => ss.PropertiesRoot.AllObjects().OfName(n => n.Contains(nameIncludes)).Select(psm => new PropertyView(psm, ss.Engine)).ToArray();

		/// <summary>
		/// Searches the entire room space (or at least meets the criteria of this method call) for all properties that conatin the given object type.
		///
		/// The search begins at the root most open room the user is in.
		///
		/// This method is "AND" a strict query - must be a perfect match on the type
		///
		/// </summary>
		/// <returns>
		///
		///  An array of any object that has matches the given type. Even if there is only one object found in the props space an array will still be returned.
		///
		/// </returns>
		/// <example>
		/// <code>
		/// function	 Update()
		/// {
		/// 	var foundObj = DataObjects.findAllObjectsByType("Model3D");
		/// 
		/// 	for( var i = 0; i < foundObj.length; i++ )
		///		{
		///  		HoloScript.Log("Name: " + foundObj[i].getName());
		///		}
		/// }
		/// </code>
		/// </example>
		/// <explanation>
		/// This function only queries for room objects it does not query for functional component types
		/// </explanation>
		[JsBindMethod]
		public PropertyView[] findAllObjectsByType(string objectType) => ss.PropertiesRoot.AllObjects().OfObjectType(ot => ot == objectType).Select(psm => new PropertyView(psm, ss.Engine)).ToArray();

		/// <summary>
		/// Searches the entire room space (or at least meets the criteria of this method call) to find a componente of the given id.
		///
		/// The search begins at the root most open room the user is in. The configured space of an robject is nested WITHIN the room space - but within that space it can create nested properties.
		/// Using this method allows the user to retrive a component and all of its properties so they can be edited.
		///
		/// This method would find, for example, room objects, avatars, avatar Transforms, avatar body, spawn object functional components, amongst other things.
		///
		/// </summary>
		/// <returns>
		/// PropertyView
		/// </returns>
		/// <example>
		/// <code>
		/// var foundObj = DataObjects.findObjectById(something);
		/// </code>
		/// </example>
		/// <explanation>
		/// This is the most typical starting point for writing hoyloscripts.The method returns an instance of <see cref="PropertyView"/> which is a means for reading/writing properties
		/// for that given component.
		/// </explanation>
		[JsBindMethod]
		public PropertyView findObjectById(PropertyId objectId)
		{
			// Always returns something within Property Space!
			var cont = ss.PropertiesRoot.SearchForContainer(objectId);
			
			return (cont.AllProperties.Count != 0 || cont.AllChildren.Count != 0) ? new PropertyView(cont, ss.Engine) : null;
		}
		
		/// <summary>
		/// Locates the root most object - this is the very top container for the current object, a non-traditional way of parenting, and not the root most object within the
		/// realm space!
		/// 
		/// This requires a starting PropertyView to perform the search on.
		/// </summary>
		[JsBindMethod]
		public PropertyView findRoot(PropertyView from) => new PropertyView(from.cont.FindObjectRoot(), ss.Engine);

		/// <summary>
		/// 
		/// Query for a "Child" component of the starting view's root object by the given component id.
		/// 
		/// This requires a starting PropertyView to perform the search on.
		/// 
		/// </summary>
		[JsBindMethod]
		public PropertyView findDescendentComponentById(PropertyView from, string componentId)
		{
			var cont = findRoot(from);

			return cont.cont.AllChildren.ContainsKey(componentId) ? new PropertyView(cont.cont.GetContainer(componentId), ss.Engine) : null;
		}

		/// <summary>
		/// Locate a component view by it's name. Names are inside of properties, and this method will search all of the Properties for the name and filter by name.
		/// Returns the first matching "Property View", which is like a container to look at said component properties.
		/// 
		/// This requires a starting PropertyView to perform the search on.
		/// 
		/// This method will only look at objects with those names within that starting view ONLY so if searching from the RootMostObject this will be the entire space of the room/scene,
		/// <para></para>
		/// If searching within a component it will only look within that component and its children.
		///
		///</summary>
		[JsBindMethod]
		public PropertyView findDescendentComponentByNameIncludes(PropertyView from, string nameIncludes) => from.cont.FindObjectRoot().AllComponentsOf().OfName(n => n.Contains(nameIncludes)).Where(comp => comp.IsViewATransformChildOf(from.cont)).Select(psm => new PropertyView(psm, ss.Engine)).FirstOrDefault();

		/// <summary>
		/// Locate a component view by it's name. Names are inside of properties, and this method will search all of the Properties for the name and filter by name.
		/// Returns a given array of "Property Views" which are like containers to look at said component properties.
		/// 
		/// This requires a starting PropertyView to perform the search on.
		/// 
		/// This method will return all objects with those names within that starting view ONLY so if searching from the RootMostObject this will be the entire space of the room/scene,
		/// <para></para>
		/// If searching within a component it will only look within that component and its children.
		///
		///</summary>
		[JsBindMethod]
		public PropertyView[] findAllDescendentComponentsByNameIncludes(PropertyView from, string nameIncludes) => from.cont.FindObjectRoot().AllComponentsOf().OfName(n => n.Contains(nameIncludes)).Where(comp => comp.IsViewATransformChildOf(from.cont)).Select(psm => new PropertyView(psm, ss.Engine)).ToArray();

		/// <summary>
		/// Locate a component view by the EXACT name match. Unlike Name Contains, this method must match wholly.
		///
		/// This requires a starting PropertyView to perform the search on.
		///
		/// This method will return the view if it matches the name within that starting view ONLY so if searching from the RootMostObject this will be the entire space of the room/scene,
		/// <para></para>
		/// If searching within a component it will only look within that component and its children.
		/// </summary>
		[JsBindMethod]
		public PropertyView findDescendentComponentByNameEquals(PropertyView from, string nameEq) => from.cont.FindObjectRoot().AllComponentsOf().OfName(n => n == nameEq).Where(comp => comp.IsViewATransformChildOf(from.cont)).Select(psm => new PropertyView(psm, ss.Engine)).FirstOrDefault();

		/// <summary>
		/// Locate a component view by the EXACT name match. Unlike Name Contains, this method must match wholly.
		///
		/// This requires a starting PropertyView to perform the search on.
		/// 
		/// This method will return the views that match the name within that starting view ONLY so if searching from the RootMostObject this will be the entire space of the room/scene,
		/// <para></para>
		/// If searching within a component it will only look within that component and its children.
		/// </summary>
		[JsBindMethod]
		public PropertyView[] findAllDescendentComponentsByNameEquals(PropertyView from, string nameEq) => from.cont.FindObjectRoot().AllComponentsOf().OfName(n => n == nameEq).Where(comp => comp.IsViewATransformChildOf(from.cont)).Select(psm => new PropertyView(psm, ss.Engine)).ToArray();

		/// <summary>
		/// Locates the descendant parent object - this is the very closest parent which is NOT a root most container.
		/// 
		/// This requires a starting PropertyView to perform the search on.
		/// </summary>
		[JsBindMethod]
		public PropertyView findParent(PropertyView from) => new PropertyView(from.cont.FindTransformParent(), ss.Engine);
		
		
		private  global::Jint.Native.JsValue findAllObjectsFunctionImpl(global::Jint.Native.JsValue thisObject, global::Jint.Native.JsValue[] arguments)
		{
			return Engine.Intrinsics.Array.Construct((findAllObjects() is {Length: >0} outputArr) ? outputArr.Select(val => val ?? global::Jint.Native.JsValue.Undefined).ToArray() : new global::Jint.Native.JsValue[]{});
		}
		private  global::Jint.Native.JsValue findObjectByNameFunctionImpl(global::Jint.Native.JsValue thisObject, global::Jint.Native.JsValue[] arguments)
		{
			var arg0 = default(string);
			if (arguments.Length == 0) { throw new System.ArgumentException($"Insufficient Argument Count for function 'findObjectByName(string)' ({arguments.Length} provided)."); }
			arg0 = arguments[0].IsString() ? arguments[0].AsString() : null;

			return findObjectByName(arg0) ?? global::Jint.Native.JsValue.Undefined;
		}
		private  global::Jint.Native.JsValue findAllObjectsByNameFunctionImpl(global::Jint.Native.JsValue thisObject, global::Jint.Native.JsValue[] arguments)
		{
			var arg0 = default(string);
			if (arguments.Length == 0) { throw new System.ArgumentException($"Insufficient Argument Count for function 'findAllObjectsByName(string)' ({arguments.Length} provided)."); }
			arg0 = arguments[0].IsString() ? arguments[0].AsString() : null;

			return Engine.Intrinsics.Array.Construct((findAllObjectsByName(arg0) is {Length: >0} outputArr) ? outputArr.Select(val => val ?? global::Jint.Native.JsValue.Undefined).ToArray() : new global::Jint.Native.JsValue[]{});
		}
		private  global::Jint.Native.JsValue findAllObjectsByTypeFunctionImpl(global::Jint.Native.JsValue thisObject, global::Jint.Native.JsValue[] arguments)
		{
			var arg0 = default(string);
			if (arguments.Length == 0) { throw new System.ArgumentException($"Insufficient Argument Count for function 'findAllObjectsByType(string)' ({arguments.Length} provided)."); }
			arg0 = arguments[0].IsString() ? arguments[0].AsString() : null;

			return Engine.Intrinsics.Array.Construct((findAllObjectsByType(arg0) is {Length: >0} outputArr) ? outputArr.Select(val => val ?? global::Jint.Native.JsValue.Undefined).ToArray() : new global::Jint.Native.JsValue[]{});
		}
		private  global::Jint.Native.JsValue findObjectByIdFunctionImpl(global::Jint.Native.JsValue thisObject, global::Jint.Native.JsValue[] arguments)
		{
			var arg0 = default(global::Velletra.Comm.Prop.PropertyId);
			if (arguments.Length == 0) { throw new System.ArgumentException($"Insufficient Argument Count for function 'findObjectById(Velletra.Comm.Prop.PropertyId)' ({arguments.Length} provided)."); }
			arg0 = global::Velletra.Comm.Prop.PropertyIdConverters.FromJs(arguments[0]);

			return findObjectById(arg0) ?? global::Jint.Native.JsValue.Undefined;
		}
		private  global::Jint.Native.JsValue findRootFunctionImpl(global::Jint.Native.JsValue thisObject, global::Jint.Native.JsValue[] arguments)
		{
			var arg0 = default(global::Velletra.HoloScript.Runtime.Data.PropertyView);
			if (arguments.Length == 0) { throw new System.ArgumentException($"Insufficient Argument Count for function 'findRoot(Velletra.HoloScript.Runtime.Data.PropertyView)' ({arguments.Length} provided)."); }
			arg0 = arguments[0] as global::Velletra.HoloScript.Runtime.Data.PropertyView;

			return findRoot(arg0) ?? global::Jint.Native.JsValue.Undefined;
		}
		private  global::Jint.Native.JsValue findDescendentComponentByIdFunctionImpl(global::Jint.Native.JsValue thisObject, global::Jint.Native.JsValue[] arguments)
		{
			var arg0 = default(global::Velletra.HoloScript.Runtime.Data.PropertyView);
			if (arguments.Length == 0) { throw new System.ArgumentException($"Insufficient Argument Count for function 'findDescendentComponentById(Velletra.HoloScript.Runtime.Data.PropertyView,string)' ({arguments.Length} provided)."); }
			arg0 = arguments[0] as global::Velletra.HoloScript.Runtime.Data.PropertyView;
			var arg1 = default(string);
			if (arguments.Length <= 1) { throw new System.ArgumentException($"Insufficient Argument Count for function 'findDescendentComponentById(Velletra.HoloScript.Runtime.Data.PropertyView,string)' ({arguments.Length} provided)."); }
			arg1 = arguments[1].IsString() ? arguments[1].AsString() : null;

			return findDescendentComponentById(arg0, arg1) ?? global::Jint.Native.JsValue.Undefined;
		}
		private  global::Jint.Native.JsValue findDescendentComponentByNameIncludesFunctionImpl(global::Jint.Native.JsValue thisObject, global::Jint.Native.JsValue[] arguments)
		{
			var arg0 = default(global::Velletra.HoloScript.Runtime.Data.PropertyView);
			if (arguments.Length == 0) { throw new System.ArgumentException($"Insufficient Argument Count for function 'findDescendentComponentByNameIncludes(Velletra.HoloScript.Runtime.Data.PropertyView,string)' ({arguments.Length} provided)."); }
			arg0 = arguments[0] as global::Velletra.HoloScript.Runtime.Data.PropertyView;
			var arg1 = default(string);
			if (arguments.Length <= 1) { throw new System.ArgumentException($"Insufficient Argument Count for function 'findDescendentComponentByNameIncludes(Velletra.HoloScript.Runtime.Data.PropertyView,string)' ({arguments.Length} provided)."); }
			arg1 = arguments[1].IsString() ? arguments[1].AsString() : null;

			return findDescendentComponentByNameIncludes(arg0, arg1) ?? global::Jint.Native.JsValue.Undefined;
		}
		private  global::Jint.Native.JsValue findAllDescendentComponentsByNameIncludesFunctionImpl(global::Jint.Native.JsValue thisObject, global::Jint.Native.JsValue[] arguments)
		{
			var arg0 = default(global::Velletra.HoloScript.Runtime.Data.PropertyView);
			if (arguments.Length == 0) { throw new System.ArgumentException($"Insufficient Argument Count for function 'findAllDescendentComponentsByNameIncludes(Velletra.HoloScript.Runtime.Data.PropertyView,string)' ({arguments.Length} provided)."); }
			arg0 = arguments[0] as global::Velletra.HoloScript.Runtime.Data.PropertyView;
			var arg1 = default(string);
			if (arguments.Length <= 1) { throw new System.ArgumentException($"Insufficient Argument Count for function 'findAllDescendentComponentsByNameIncludes(Velletra.HoloScript.Runtime.Data.PropertyView,string)' ({arguments.Length} provided)."); }
			arg1 = arguments[1].IsString() ? arguments[1].AsString() : null;

			return Engine.Intrinsics.Array.Construct((findAllDescendentComponentsByNameIncludes(arg0, arg1) is {Length: >0} outputArr) ? outputArr.Select(val => val ?? global::Jint.Native.JsValue.Undefined).ToArray() : new global::Jint.Native.JsValue[]{});
		}
		private  global::Jint.Native.JsValue findDescendentComponentByNameEqualsFunctionImpl(global::Jint.Native.JsValue thisObject, global::Jint.Native.JsValue[] arguments)
		{
			var arg0 = default(global::Velletra.HoloScript.Runtime.Data.PropertyView);
			if (arguments.Length == 0) { throw new System.ArgumentException($"Insufficient Argument Count for function 'findDescendentComponentByNameEquals(Velletra.HoloScript.Runtime.Data.PropertyView,string)' ({arguments.Length} provided)."); }
			arg0 = arguments[0] as global::Velletra.HoloScript.Runtime.Data.PropertyView;
			var arg1 = default(string);
			if (arguments.Length <= 1) { throw new System.ArgumentException($"Insufficient Argument Count for function 'findDescendentComponentByNameEquals(Velletra.HoloScript.Runtime.Data.PropertyView,string)' ({arguments.Length} provided)."); }
			arg1 = arguments[1].IsString() ? arguments[1].AsString() : null;

			return findDescendentComponentByNameEquals(arg0, arg1) ?? global::Jint.Native.JsValue.Undefined;
		}
		private  global::Jint.Native.JsValue findAllDescendentComponentsByNameEqualsFunctionImpl(global::Jint.Native.JsValue thisObject, global::Jint.Native.JsValue[] arguments)
		{
			var arg0 = default(global::Velletra.HoloScript.Runtime.Data.PropertyView);
			if (arguments.Length == 0) { throw new System.ArgumentException($"Insufficient Argument Count for function 'findAllDescendentComponentsByNameEquals(Velletra.HoloScript.Runtime.Data.PropertyView,string)' ({arguments.Length} provided)."); }
			arg0 = arguments[0] as global::Velletra.HoloScript.Runtime.Data.PropertyView;
			var arg1 = default(string);
			if (arguments.Length <= 1) { throw new System.ArgumentException($"Insufficient Argument Count for function 'findAllDescendentComponentsByNameEquals(Velletra.HoloScript.Runtime.Data.PropertyView,string)' ({arguments.Length} provided)."); }
			arg1 = arguments[1].IsString() ? arguments[1].AsString() : null;

			return Engine.Intrinsics.Array.Construct((findAllDescendentComponentsByNameEquals(arg0, arg1) is {Length: >0} outputArr) ? outputArr.Select(val => val ?? global::Jint.Native.JsValue.Undefined).ToArray() : new global::Jint.Native.JsValue[]{});
		}
		private  global::Jint.Native.JsValue findParentFunctionImpl(global::Jint.Native.JsValue thisObject, global::Jint.Native.JsValue[] arguments)
		{
			var arg0 = default(global::Velletra.HoloScript.Runtime.Data.PropertyView);
			if (arguments.Length == 0) { throw new System.ArgumentException($"Insufficient Argument Count for function 'findParent(Velletra.HoloScript.Runtime.Data.PropertyView)' ({arguments.Length} provided)."); }
			arg0 = arguments[0] as global::Velletra.HoloScript.Runtime.Data.PropertyView;

			return findParent(arg0) ?? global::Jint.Native.JsValue.Undefined;
		}
	}
}
