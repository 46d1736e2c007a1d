/*
 * Presents an operation context to Jint scripts as a fixed, read-only object with three data
 * properties, prop, create and user, and three functions, op, commit and cancel. Get answers reads
 * by comparing the key against each name in turn, while GetOwnProperty and GetOwnPropertyKeys
 * describe the same six names, so a name added to one of the three must be added to all. The
 * function objects and their descriptors are built lazily on first access and then reused. Script
 * assignments are refused and defining new properties throws.
 */
using System;
using System.Collections.Generic;
using Velletra.Comm.Comm.LiveTypes;
using Jint;
using Jint.Native;
using Jint.Native.Function;
using Jint.Native.Object;
using Jint.Runtime;
using Jint.Runtime.Descriptors;
using Jint.Runtime.Interop;

namespace Velletra.HoloScript.Runtime.Op
{
	public partial class OpContext : ObjectInstance
	{
		#region Binding
		public OpContext(Engine eng) : base(eng) { }

		PropertyDescriptor _prop_property = new PropertyDescriptor("prop", false, true, false);
		PropertyDescriptor _create_property = new PropertyDescriptor("create", false, true, false);
		PropertyDescriptor _user_property = new PropertyDescriptor("user", false, true, false);

		public override JsValue Get(JsValue property, JsValue receiver)
		{
			if (property == "prop") return prop ?? Undefined;
			if (property == "create") return create ?? Undefined;
			if (property == "user") return user ?? Undefined;
			if (property == "op") return __op;
			if (property == "commit") return __commit;
			if (property == "cancel") return __cancel;
			// toJSON resolves to the instance itself through Get only; GetOwnProperty and the key
			// list leave it out.
			if (property == "toJSON") return this;
			return Undefined;
		}

		public override bool Set(JsValue property, JsValue value, JsValue receiver) => false;

		public override PropertyDescriptor GetOwnProperty(JsValue property)
		{
			if (property == "prop") return _prop_property;
			if (property == "create") return _create_property;
			if (property == "user") return _user_property;
			if (property == "op") return __op_property;
			if (property == "commit") return __commit_property;
			if (property == "cancel") return __cancel_property;
			return PropertyDescriptor.Undefined;
		}

		protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc) => throw new InvalidOperationException("Instance does not support setting new properties.");

		private List<JsValue> keys;
		/// <summary>
		/// Built on the first call and cached, so every call returns the same list instance
		/// whatever types filter is requested.
		/// </summary>
		public override List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol) => keys ??= new List<JsValue> { "prop", "create", "user", "op", "commit", "cancel" };

		private Function __op_backingField;
		/// <summary>
		/// Created on first read and kept, so script sees one function object per name; it reports
		/// a length of 0 whatever arguments it accepts.
		/// </summary>
		private Function __op => __op_backingField ??= new ClrFunction(Engine, "op", opFunctionImpl, 0, PropertyFlag.AllForbidden);
		private PropertyDescriptor __op_property_backingField;
		private PropertyDescriptor __op_property => __op_property_backingField ??= new PropertyDescriptor(__op, false, true, true);
		private Function __commit_backingField;
		private Function __commit => __commit_backingField ??= new ClrFunction(Engine, "commit", commitFunctionImpl, 0, PropertyFlag.AllForbidden);
		private PropertyDescriptor __commit_property_backingField;
		private PropertyDescriptor __commit_property => __commit_property_backingField ??= new PropertyDescriptor(__commit, false, true, true);
		private Function __cancel_backingField;
		private Function __cancel => __cancel_backingField ??= new ClrFunction(Engine, "cancel", cancelFunctionImpl, 0, PropertyFlag.AllForbidden);
		private PropertyDescriptor __cancel_property_backingField;
		private PropertyDescriptor __cancel_property => __cancel_property_backingField ??= new PropertyDescriptor(__cancel, false, true, true);

		private JsValue opFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			if (arguments.Length == 0) throw new ArgumentException($"Insufficient Argument Count for function 'op(Velletra.Comm.Comm.LiveTypes.Operation,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided).");
			var arg0 = ProtobufConversions.FromJs<Operation>(arguments[0]);
			// A second argument, even undefined, goes through the OpOptions converter; with only
			// one argument op receives the operation alone, and further arguments are ignored.
			if (arguments.Length > 1) op(arg0, OpOptions_AutoJsConversions.FromJs(arguments[1], Engine));
			else op(arg0);
			return Undefined;
		}

		private JsValue commitFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			commit();
			return Undefined;
		}

		private JsValue cancelFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			cancel();
			return Undefined;
		}
		#endregion
	}
}
