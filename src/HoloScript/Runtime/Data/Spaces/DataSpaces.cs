/*
 * Exposes the rooms known to the notify system's room tracker to JavaScript running in a Jint
 * engine, either as the global "DataSpaces" or as a module export. A script call goes through Get
 * or GetOwnProperty to a lazily cached ClrFunction. That function's Impl method unpacks the JS
 * arguments, calls the typed C# query, and converts the result back into a JS array or value.
 * Without a notify system, the array queries return empty arrays and getById returns null. Script
 * cannot change the object: Set returns false and defining new properties throws.
 */
using Velletra.Comm.Comm.NotifyApi;
using Velletra.HoloScript.Runtime.Data.Library;
using Velletra.HoloScript.Runtime.Selectors;
using Velletra.HoloScript.RoomScriptingSystem;
using Jint;
using Jint.Native;
using Jint.Native.Function;
using Jint.Native.Object;
using Jint.Runtime.Descriptors;
using Jint.Runtime.Interop;
using Jint.Runtime.Modules;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Velletra.HoloScript.Runtime.Data
{
	/// <summary>
	/// Provides access to all loaded spaces
	/// </summary>
	[JsBindObject]
	public class DataSpaces : ObjectInstance
	{
		ScriptingSystem ss;
		/// <summary>
		/// Null when the script environment has no notify system; every query checks it before
		/// touching RoomsSystem.
		/// </summary>
		INotifyCommunicationData notify;

		public DataSpaces(ScriptingSystem ss) : this(ss.Engine)
		{
			// The chained Engine constructor runs first, so the base ObjectInstance is bound to
			// the engine before these fields are assigned.
			this.ss = ss;
			this.notify = ss.ScriptEnvironment.NotifySystem;

			// Listening starts only when a notify system exists; the returned task is not awaited
			// here.
			if (notify != null)
				this.notify.RoomsSystem.StartListeningAsync();
		}

		/// <summary>
		/// Get all visible spaces loaded 
		/// </summary>
		/// <returns>Zero or more spaces</returns>
		[JsBindMethod]
		public SpaceInfo[] getAllSpaces()
		{
			if (this.notify == null)
				return Array.Empty<SpaceInfo>();

			// A room is listed only when its ConnectedMember value is set and not Hidden; each
			// match gets a new SpaceInfo, so repeated calls return new wrapper objects.
			return this.notify.RoomsSystem.RoomsInfo.Values.Where(v=>v.ConnectedMember.Value != null && !v.ConnectedMember.Value.Hidden.Value).Select(v => new SpaceInfo(v, Engine)).ToArray();
		}

		/// <summary>
		/// Get list of visible spaces with the given human-readable name
		/// </summary>
		/// <param name="name">Room name</param>
		/// <param name="ops">Options for matching the name</param>
		[JsBindMethod]
		public SpaceInfo[] getByName(string name, ViewSelectorStringMatchOptions ops = null)
		{
			if (this.notify == null)
				return Array.Empty<SpaceInfo>();

			// Match rules such as exact or partial comparison come from ops; the resulting
			// predicate is applied to each room's Name value below.
			var namePred = ops.BuildStringMatcher(name);

			return this.notify.RoomsSystem.RoomsInfo.Values
				.Where(v => v.ConnectedMember.Value != null && !v.ConnectedMember.Value.Hidden.Value)
				.Where(v => namePred(v.Name.Value))
				.Select(v => new SpaceInfo(v, Engine)).ToArray();
		}

		/// <summary>
		/// Get the space with the given space ID
		/// </summary>
		/// <param name="roomId">room identifier</param>
		[JsBindMethod]
		public SpaceInfo getById(string roomId)
		{
			if (this.notify == null)
				return null;

			// Plain key lookup with no visibility filter; an unknown id yields null, which
			// getByIdFunctionImpl turns into undefined.
			if (this.notify.RoomsSystem.RoomsInfo.TryGetValue(roomId, out var room))
				return new SpaceInfo(room, Engine);
			return null;
		}

		#region Default implementation
		public DataSpaces(Engine eng) : base(eng)
		{
		}
		public static void InitStatic(ScriptingSystem ss)
		{
			ss.Engine.SetValue<DataSpaces>("DataSpaces", new DataSpaces(ss));
		}
		/// <summary>
		/// Each call builds its own instance, so every module export also starts listening
		/// separately when a notify system exists.
		/// </summary>
		public static void InitModule(ModuleBuilder mb, ScriptingSystem ss)
		{
			mb.ExportValue("DataSpaces", new DataSpaces(ss));
		}

		/// <summary>
		/// Only the three method names resolve; toJSON returns the object itself, and any other
		/// name, including prototype members, gives undefined.
		/// </summary>
		public override JsValue Get(JsValue property, JsValue receiver)
		{
			if (property == "getAllSpaces")
				return this.__getAllSpaces;
			else if (property == "getByName")
				return this.__getByName;
			else if (property == "getById")
				return this.__getById;

			else if (property == "toJSON")
				return this;
			else return JsValue.Undefined;
		}
		/// <summary>
		/// Assignments from script are refused by returning false, leaving the object unchanged.
		/// </summary>
		public override bool Set(JsValue property, JsValue value, JsValue receiver)
		{
			return false;
		}

		/// <summary>
		/// Unlike Get, toJSON has no descriptor here, so it does not appear as an own property.
		/// </summary>
		public override PropertyDescriptor GetOwnProperty(JsValue property)
		{
			if (property == "getAllSpaces")
				return this.__getAllSpaces_property;
			else if (property == "getByName")
				return this.__getByName_property;
			else if (property == "getById")
				return this.__getById_property;

			else return PropertyDescriptor.Undefined;
		}

		protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc)
		{
			throw new InvalidOperationException("Instance does not support setting new properties.");
		}

		List<JsValue> keys = null;
		/// <summary>
		/// The key list is built on the first call and then reused; the types filter is not
		/// consulted.
		/// </summary>
		public override List<JsValue> GetOwnPropertyKeys(Jint.Runtime.Types types = Jint.Runtime.Types.String | Jint.Runtime.Types.Symbol)
		{
			var ret = 	this.keys ?? new List<JsValue>()
			{
				"getAllSpaces",
				"getByName",
				"getById",

			};
			this.keys = ret;

			return ret;
		}
		Function __getAllSpaces_backingField;

		Function __getAllSpaces
		{
			get
			{
				// Created on first access and then cached, so script sees the same function object
				// every time and identity comparisons hold.
				var backingValue = this.__getAllSpaces_backingField ?? new ClrFunction(base.Engine, "getAllSpaces", getAllSpacesFunctionImpl, 0, PropertyFlag.ConfigurableSet | PropertyFlag.EnumerableSet | PropertyFlag.WritableSet);
				this.__getAllSpaces_backingField = backingValue;
				return backingValue;
			}
		}
		PropertyDescriptor __getAllSpaces_property_backingField;

		PropertyDescriptor __getAllSpaces_property
		{
			get
			{
				// Wraps the cached function as a value that is not writable but is enumerable and
				// configurable.
				var backingValue = this.__getAllSpaces_property_backingField ?? new PropertyDescriptor(this.__getAllSpaces, false, true, true);
				this.__getAllSpaces_property_backingField = backingValue;
				return backingValue;
			}
		}


		Function __getByName_backingField;

		Function __getByName
		{
			get
			{
				var backingValue = this.__getByName_backingField ?? new ClrFunction(base.Engine, "getByName", getByNameFunctionImpl, 0, PropertyFlag.ConfigurableSet | PropertyFlag.EnumerableSet | PropertyFlag.WritableSet);
				this.__getByName_backingField = backingValue;
				return backingValue;
			}
		}
		PropertyDescriptor __getByName_property_backingField;

		PropertyDescriptor __getByName_property
		{
			get
			{
				var backingValue = this.__getByName_property_backingField ?? new PropertyDescriptor(this.__getByName, false, true, true);
				this.__getByName_property_backingField = backingValue;
				return backingValue;
			}
		}
		Function __getById_backingField;

		Function __getById
		{
			get
			{
				var backingValue = this.__getById_backingField ?? new ClrFunction(base.Engine, "getById", getByIdFunctionImpl, 0, PropertyFlag.ConfigurableSet | PropertyFlag.EnumerableSet | PropertyFlag.WritableSet);
				this.__getById_backingField = backingValue;
				return backingValue;
			}
		}
		PropertyDescriptor __getById_property_backingField;

		PropertyDescriptor __getById_property
		{
			get
			{
				var backingValue = this.__getById_property_backingField ?? new PropertyDescriptor(this.__getById, false, true, true);
				this.__getById_property_backingField = backingValue;
				return backingValue;
			}
		}
		/// <summary>
		/// thisObject and arguments are ignored; a null result becomes an empty JS array, and null
		/// elements become undefined.
		/// </summary>
		JsValue getAllSpacesFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			var thisObj = this;

			var result = thisObj.getAllSpaces();
			if (result != null)
			{
				var arr_res = new JsValue[result.Length];
				for (int _i = 0; _i < result.Length; _i++)
				{
					{
						var item = result[_i];
						arr_res[_i] = item ?? Jint.Native.JsValue.Undefined;
					}
				}
				return base.Engine.Intrinsics.Array.Construct(arr_res);
			}
			else
			{
				return base.Engine.Intrinsics.Array.Construct(0);
			}
		}
		JsValue getByNameFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			var thisObj = this;

			// Index 1 means only a name was passed; index 2 means a second argument was converted.
			// For example, getByName("lobby") stays at 1 and passes null options.
			int _overloadIndex = 0;
			string arg_name = null;
			_overloadIndex = 1;
						if (0 >= arguments.Length)
				throw new ArgumentException(string.Format("Insufficient Argument Count for function 'getByName(string,Velletra.HoloScript.Runtime.Selectors.ViewSelectorStringMatchOptions)' ({0} provided).", arguments.Length));
			// A non-string first argument, such as 5, becomes a null name instead of being
			// converted to text.
			arg_name = arguments[0].IsString() ? arguments[0].AsString() : null;
			


			Velletra.HoloScript.Runtime.Selectors.ViewSelectorStringMatchOptions arg_ops = null;
			if (1 < arguments.Length)
			{
				// The second argument is turned into options by the generated FromJs conversion
				// before the query runs.
				arg_ops = Velletra.HoloScript.Runtime.Selectors.ViewSelectorStringMatchOptions_AutoJsConversions.FromJs(arguments[1], base.Engine);
				_overloadIndex = 2;
			}

			var result = _overloadIndex == 1
				? thisObj.getByName(arg_name, null)
				: thisObj.getByName(arg_name, arg_ops);
			if (result != null)
			{
				var arr_res = new JsValue[result.Length];
				for (int _i = 0; _i < result.Length; _i++)
				{
					{
						var item = result[_i];
						arr_res[_i] = item ?? Jint.Native.JsValue.Undefined;
					}
				}
				return base.Engine.Intrinsics.Array.Construct(arr_res);
			}
			else
			{
				return base.Engine.Intrinsics.Array.Construct(0);
			}
		}
		JsValue getByIdFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			var thisObj = this;

			string arg_roomId = null;
			// A call with no arguments throws instead of looking up a null id.
			if (0 >= arguments.Length)
				throw new ArgumentException(string.Format("Insufficient Argument Count for function 'getById(string)' ({0} provided).", arguments.Length));
			arg_roomId = arguments[0].IsString() ? arguments[0].AsString() : null;
			// A missing room comes back to script as undefined, not null.
			return thisObj.getById(arg_roomId) ?? Jint.Native.JsValue.Undefined;
		}

		#endregion
	}

}
