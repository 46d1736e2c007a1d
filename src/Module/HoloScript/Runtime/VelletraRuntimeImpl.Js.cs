/*
 * Presents the scripting runtime to Jint as a fixed, read-only object: ten data properties backed
 * by runtime members, and fifteen functions that unpack JS arguments and forward them to the CLR
 * methods of the same name. Get checks the key against each name in turn, GetOwnProperty returns
 * the matching descriptor and GetOwnPropertyKeys lists all twenty-five names, so the three must
 * change together when a member is added. Function wrappers are created lazily and cached.
 * Wrappers throw when required arguments are missing, convert strings, callbacks and structured
 * values, and turn a null CLR result into undefined.
 */
using System;
using System.Collections.Generic;
using Velletra.Comm.Prop;
using Velletra.HoloScript.Runtime.Op;
using Velletra.HoloScript.RoomScriptingSystem.ScriptComponents.StandaloneTrigger;
using Jint;
using Jint.Native;
using Jint.Native.Function;
using Jint.Native.Object;
using Jint.Runtime;
using Jint.Runtime.Descriptors;
using Jint.Runtime.Interop;

namespace Velletra.HoloScript.Runtime
{
	public partial class VelletraRuntimeImpl : ObjectInstance
	{
		#region Binding
		/// <summary>
		/// The engine given here is the one every wrapper and conversion on this object works
		/// against.
		/// </summary>
		public VelletraRuntimeImpl(Engine eng) : base(eng) { }

		/// <summary>
		/// Data descriptors are non-writable, enumerable and non-configurable, in line with Set
		/// refusing writes.
		/// </summary>
		PropertyDescriptor _data_property = new PropertyDescriptor("data", false, true, false);
		PropertyDescriptor _view_property = new PropertyDescriptor("view", false, true, false);
		PropertyDescriptor _prop_property = new PropertyDescriptor("prop", false, true, false);
		PropertyDescriptor _web_property = new PropertyDescriptor("web", false, true, false);
		PropertyDescriptor _ctx_property = new PropertyDescriptor("ctx", false, true, false);
		PropertyDescriptor _debugVisualizers_property = new PropertyDescriptor("debugVisualizers", false, true, false);
		PropertyDescriptor _self_property = new PropertyDescriptor("self", false, true, false);
		PropertyDescriptor _selftransient_property = new PropertyDescriptor("selftransient", false, true, false);
		PropertyDescriptor _selflocal_property = new PropertyDescriptor("selflocal", false, true, false);
		PropertyDescriptor _runContext_property = new PropertyDescriptor("runContext", false, true, false);

		public override JsValue Get(JsValue property, JsValue receiver)
		{
			// A null member reads as undefined in script, not as JS null.
			if (property == "data") return Data ?? Undefined;
			if (property == "view") return View ?? Undefined;
			// The script names prop and web read RuntimeProperties and RuntimeWeb, whose CLR names
			// differ from them.
			if (property == "prop") return RuntimeProperties ?? Undefined;
			if (property == "web") return RuntimeWeb ?? Undefined;
			// ctx is converted from ContextualState on every read rather than cached, so each read
			// reflects the state at that moment.
			if (property == "ctx") return IVelletraRuntimeImplContextualState_AutoJsConversions.ToJs(ContextualState, Engine);
			if (property == "debugVisualizers") return DebugVisualizers ?? Undefined;
			if (property == "self") return Self ?? Undefined;
			if (property == "selftransient") return SelfTransient ?? Undefined;
			if (property == "selflocal") return SelfLocal ?? Undefined;
			// runContext is likewise converted afresh from ContextualRunContext on each read.
			if (property == "runContext") return DataRunContext_AutoJsConversions.ToJs(ContextualRunContext, Engine);
			// Function names return the cached wrapper, so repeated reads give the same function
			// object.
			if (property == "beginOperations") return __beginOperations;
			if (property == "beginLocalOperations") return __beginLocalOperations;
			if (property == "beginAutoCommitOperations") return __beginAutoCommitOperations;
			if (property == "crossSpaceOperations") return __crossSpaceOperations;
			if (property == "setup") return __setup;
			if (property == "afterLoad") return __afterLoad;
			if (property == "on") return __on;
			if (property == "stop") return __stop;
			if (property == "openSystemLink") return __openSystemLink;
			if (property == "userJoinSpace") return __userJoinSpace;
			if (property == "presentOkDialog") return __presentOkDialog;
			if (property == "presentYesNoDialog") return __presentYesNoDialog;
			if (property == "exprEval") return __exprEval;
			if (property == "policyEval") return __policyEval;
			if (property == "contentPolicyEval") return __contentPolicyEval;
			// toJSON yields this object itself and is answered only here, not by GetOwnProperty or
			// the key list.
			if (property == "toJSON") return this;
			// Any other key, symbols included, reads as undefined; this Get never falls back to
			// the prototype, so inherited names such as toString are not reachable through it.
			return Undefined;
		}

		/// <summary>
		/// Returning false rejects every assignment, so no member can be replaced from script.
		/// </summary>
		public override bool Set(JsValue property, JsValue value, JsValue receiver) => false;

		/// <summary>
		/// Must cover exactly the names Get answers, toJSON aside, so descriptor checks agree with
		/// reads.
		/// </summary>
		public override PropertyDescriptor GetOwnProperty(JsValue property)
		{
			if (property == "data") return _data_property;
			if (property == "view") return _view_property;
			if (property == "prop") return _prop_property;
			if (property == "web") return _web_property;
			if (property == "ctx") return _ctx_property;
			if (property == "debugVisualizers") return _debugVisualizers_property;
			if (property == "self") return _self_property;
			if (property == "selftransient") return _selftransient_property;
			if (property == "selflocal") return _selflocal_property;
			if (property == "runContext") return _runContext_property;
			if (property == "beginOperations") return __beginOperations_property;
			if (property == "beginLocalOperations") return __beginLocalOperations_property;
			if (property == "beginAutoCommitOperations") return __beginAutoCommitOperations_property;
			if (property == "crossSpaceOperations") return __crossSpaceOperations_property;
			if (property == "setup") return __setup_property;
			if (property == "afterLoad") return __afterLoad_property;
			if (property == "on") return __on_property;
			if (property == "stop") return __stop_property;
			if (property == "openSystemLink") return __openSystemLink_property;
			if (property == "userJoinSpace") return __userJoinSpace_property;
			if (property == "presentOkDialog") return __presentOkDialog_property;
			if (property == "presentYesNoDialog") return __presentYesNoDialog_property;
			if (property == "exprEval") return __exprEval_property;
			if (property == "policyEval") return __policyEval_property;
			if (property == "contentPolicyEval") return __contentPolicyEval_property;
			return PropertyDescriptor.Undefined;
		}

		/// <summary>
		/// Any attempt to define a new own property ends in this exception.
		/// </summary>
		protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc) => throw new InvalidOperationException("Instance does not support setting new properties.");

		private List<JsValue> keys;
		/// <summary>
		/// Ten data names, then fifteen function names; the list is built once and the same
		/// instance is returned on every call, whatever types are requested.
		/// </summary>
		public override List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol) => keys ??= new List<JsValue>
		{
			"data", "view", "prop", "web", "ctx", "debugVisualizers", "self", "selftransient", "selflocal", "runContext",
			"beginOperations", "beginLocalOperations", "beginAutoCommitOperations", "crossSpaceOperations", "setup", "afterLoad", "on", "stop",
			"openSystemLink", "userJoinSpace", "presentOkDialog", "presentYesNoDialog", "exprEval", "policyEval", "contentPolicyEval",
		};

		private Function __beginOperations_backingField;
		/// <summary>
		/// Each function is a ClrFunction built on first access and stored in its backing field, so
		/// it lives as long as this object; it reports a length of 0.
		/// </summary>
		private Function __beginOperations => __beginOperations_backingField ??= new ClrFunction(Engine, "beginOperations", beginOperationsFunctionImpl, 0, PropertyFlag.AllForbidden);
		private PropertyDescriptor __beginOperations_property_backingField;
		/// <summary>
		/// The paired descriptor holds that same function and is non-writable, enumerable and
		/// configurable; reading it also forces the function to be created.
		/// </summary>
		private PropertyDescriptor __beginOperations_property => __beginOperations_property_backingField ??= new PropertyDescriptor(__beginOperations, false, true, true);
		private Function __beginLocalOperations_backingField;
		private Function __beginLocalOperations => __beginLocalOperations_backingField ??= new ClrFunction(Engine, "beginLocalOperations", beginLocalOperationsFunctionImpl, 0, PropertyFlag.AllForbidden);
		private PropertyDescriptor __beginLocalOperations_property_backingField;
		private PropertyDescriptor __beginLocalOperations_property => __beginLocalOperations_property_backingField ??= new PropertyDescriptor(__beginLocalOperations, false, true, true);
		private Function __beginAutoCommitOperations_backingField;
		private Function __beginAutoCommitOperations => __beginAutoCommitOperations_backingField ??= new ClrFunction(Engine, "beginAutoCommitOperations", beginAutoCommitOperationsFunctionImpl, 0, PropertyFlag.AllForbidden);
		private PropertyDescriptor __beginAutoCommitOperations_property_backingField;
		private PropertyDescriptor __beginAutoCommitOperations_property => __beginAutoCommitOperations_property_backingField ??= new PropertyDescriptor(__beginAutoCommitOperations, false, true, true);
		private Function __crossSpaceOperations_backingField;
		private Function __crossSpaceOperations => __crossSpaceOperations_backingField ??= new ClrFunction(Engine, "crossSpaceOperations", crossSpaceOperationsFunctionImpl, 0, PropertyFlag.AllForbidden);
		private PropertyDescriptor __crossSpaceOperations_property_backingField;
		private PropertyDescriptor __crossSpaceOperations_property => __crossSpaceOperations_property_backingField ??= new PropertyDescriptor(__crossSpaceOperations, false, true, true);
		private Function __setup_backingField;
		private Function __setup => __setup_backingField ??= new ClrFunction(Engine, "setup", setupFunctionImpl, 0, PropertyFlag.AllForbidden);
		private PropertyDescriptor __setup_property_backingField;
		private PropertyDescriptor __setup_property => __setup_property_backingField ??= new PropertyDescriptor(__setup, false, true, true);
		private Function __afterLoad_backingField;
		private Function __afterLoad => __afterLoad_backingField ??= new ClrFunction(Engine, "afterLoad", afterLoadFunctionImpl, 0, PropertyFlag.AllForbidden);
		private PropertyDescriptor __afterLoad_property_backingField;
		private PropertyDescriptor __afterLoad_property => __afterLoad_property_backingField ??= new PropertyDescriptor(__afterLoad, false, true, true);
		private Function __on_backingField;
		private Function __on => __on_backingField ??= new ClrFunction(Engine, "on", onFunctionImpl, 0, PropertyFlag.AllForbidden);
		private PropertyDescriptor __on_property_backingField;
		private PropertyDescriptor __on_property => __on_property_backingField ??= new PropertyDescriptor(__on, false, true, true);
		private Function __stop_backingField;
		private Function __stop => __stop_backingField ??= new ClrFunction(Engine, "stop", stopFunctionImpl, 0, PropertyFlag.AllForbidden);
		private PropertyDescriptor __stop_property_backingField;
		private PropertyDescriptor __stop_property => __stop_property_backingField ??= new PropertyDescriptor(__stop, false, true, true);
		private Function __openSystemLink_backingField;
		private Function __openSystemLink => __openSystemLink_backingField ??= new ClrFunction(Engine, "openSystemLink", openSystemLinkFunctionImpl, 0, PropertyFlag.AllForbidden);
		private PropertyDescriptor __openSystemLink_property_backingField;
		private PropertyDescriptor __openSystemLink_property => __openSystemLink_property_backingField ??= new PropertyDescriptor(__openSystemLink, false, true, true);
		private Function __userJoinSpace_backingField;
		private Function __userJoinSpace => __userJoinSpace_backingField ??= new ClrFunction(Engine, "userJoinSpace", userJoinSpaceFunctionImpl, 0, PropertyFlag.AllForbidden);
		private PropertyDescriptor __userJoinSpace_property_backingField;
		private PropertyDescriptor __userJoinSpace_property => __userJoinSpace_property_backingField ??= new PropertyDescriptor(__userJoinSpace, false, true, true);
		private Function __presentOkDialog_backingField;
		private Function __presentOkDialog => __presentOkDialog_backingField ??= new ClrFunction(Engine, "presentOkDialog", presentOkDialogFunctionImpl, 0, PropertyFlag.AllForbidden);
		private PropertyDescriptor __presentOkDialog_property_backingField;
		private PropertyDescriptor __presentOkDialog_property => __presentOkDialog_property_backingField ??= new PropertyDescriptor(__presentOkDialog, false, true, true);
		private Function __presentYesNoDialog_backingField;
		private Function __presentYesNoDialog => __presentYesNoDialog_backingField ??= new ClrFunction(Engine, "presentYesNoDialog", presentYesNoDialogFunctionImpl, 0, PropertyFlag.AllForbidden);
		private PropertyDescriptor __presentYesNoDialog_property_backingField;
		private PropertyDescriptor __presentYesNoDialog_property => __presentYesNoDialog_property_backingField ??= new PropertyDescriptor(__presentYesNoDialog, false, true, true);
		private Function __exprEval_backingField;
		private Function __exprEval => __exprEval_backingField ??= new ClrFunction(Engine, "exprEval", exprEvalFunctionImpl, 0, PropertyFlag.AllForbidden);
		private PropertyDescriptor __exprEval_property_backingField;
		private PropertyDescriptor __exprEval_property => __exprEval_property_backingField ??= new PropertyDescriptor(__exprEval, false, true, true);
		private Function __policyEval_backingField;
		private Function __policyEval => __policyEval_backingField ??= new ClrFunction(Engine, "policyEval", policyEvalFunctionImpl, 0, PropertyFlag.AllForbidden);
		private PropertyDescriptor __policyEval_property_backingField;
		private PropertyDescriptor __policyEval_property => __policyEval_property_backingField ??= new PropertyDescriptor(__policyEval, false, true, true);
		private Function __contentPolicyEval_backingField;
		private Function __contentPolicyEval => __contentPolicyEval_backingField ??= new ClrFunction(Engine, "contentPolicyEval", contentPolicyEvalFunctionImpl, 0, PropertyFlag.AllForbidden);
		private PropertyDescriptor __contentPolicyEval_property_backingField;
		private PropertyDescriptor __contentPolicyEval_property => __contentPolicyEval_property_backingField ??= new PropertyDescriptor(__contentPolicyEval, false, true, true);

		/// <summary>
		/// thisObject is unused here, as in every wrapper on this object, so a detached call such
		/// as const f = runtime.beginOperations; f() behaves the same.
		/// </summary>
		private JsValue beginOperationsFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			// When given, an options argument is converted as OpContextOptions and anything after
			// it is ignored; without one, beginOperations is called with no arguments.
			if (arguments.Length > 0) return beginOperations(OpContextOptions_AutoJsConversions.FromJs(arguments[0], Engine)) ?? Undefined;
			// A null result reaches script as undefined.
			return beginOperations() ?? Undefined;
		}

		/// <summary>
		/// Arguments are ignored; beginLocalOperations always gets none.
		/// </summary>
		private JsValue beginLocalOperationsFunctionImpl(JsValue thisObject, JsValue[] arguments) => beginLocalOperations() ?? Undefined;

		/// <summary>
		/// Same shape as beginLocalOperations, forwarding to beginAutoCommitOperations.
		/// </summary>
		private JsValue beginAutoCommitOperationsFunctionImpl(JsValue thisObject, JsValue[] arguments) => beginAutoCommitOperations() ?? Undefined;

		private JsValue crossSpaceOperationsFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			// One argument is required; calling with none throws ArgumentException reporting 0
			// provided.
			if (arguments.Length == 0) throw new ArgumentException($"Insufficient Argument Count for function 'crossSpaceOperations(string)' ({arguments.Length} provided).");
			// Only a JS string passes through: crossSpaceOperations(5) forwards null, not the text
			// 5.
			var arg0 = arguments[0].IsString() ? arguments[0].AsString() : null;
			return crossSpaceOperations(arg0) ?? Undefined;
		}

		private JsValue setupFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			// Three arguments are required, a getter and two one-argument callbacks; with only
			// two, the error reports 2 provided and setup is never called.
			if (arguments.Length <= 2) throw new ArgumentException($"Insufficient Argument Count for function 'setup(System.Func<Jint.Native.JsValue>,System.Action<Jint.Native.JsValue>,System.Action<Jint.Native.JsValue>,string)' ({arguments.Length} provided).");
			// Each of the first three must be a JS function; all three are checked before setup
			// runs, so a bad third argument still leaves setup uncalled.
			var func0 = arguments[0] as Function ?? throw new FormatException("Assigning Property 'arg0' must be a Function.");
			// The getter becomes a Func that calls the script function with no arguments and hands
			// back its JS result.
			Func<JsValue> arg0 = () => JsValueExtensions.Call(func0, new JsValue[] { });
			var func1 = arguments[1] as Function ?? throw new FormatException("Assigning Property 'arg1' must be a Function.");
			// The callbacks become Actions taking one value; a null from the CLR side is passed to
			// script as undefined, and the script's return value is dropped.
			Action<JsValue> arg1 = darg0 => JsValueExtensions.Call(func1, new JsValue[] { darg0 ?? Undefined });
			var func2 = arguments[2] as Function ?? throw new FormatException("Assigning Property 'arg2' must be a Function.");
			Action<JsValue> arg2 = darg0 => JsValueExtensions.Call(func2, new JsValue[] { darg0 ?? Undefined });
			// The optional fourth argument must be a JS string to pass through; any other value,
			// undefined included, becomes null.
			if (arguments.Length > 3) setup(arg0, arg1, arg2, arguments[3].IsString() ? arguments[3].AsString() : null);
			else setup(arg0, arg1, arg2);
			return Undefined;
		}

		private JsValue afterLoadFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			// The single callback is required and must be a function.
			if (arguments.Length == 0) throw new ArgumentException($"Insufficient Argument Count for function 'afterLoad(System.Action)' ({arguments.Length} provided).");
			var func0 = arguments[0] as Function ?? throw new FormatException("Assigning Property 'arg0' must be a Function.");
			// Wrapped as an Action, so the callback receives no arguments and whatever it returns
			// is discarded.
			afterLoad(() => JsValueExtensions.Call(func0, new JsValue[] { }));
			return Undefined;
		}

		private JsValue onFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			// With no arguments on is called bare; one argument is converted as
			// StandaloneTriggerOptions; from two on, the second is taken as a string or null.
			if (arguments.Length == 0) return on() ?? Undefined;
			var arg0 = StandaloneTriggerOptions_AutoJsConversions.FromJs(arguments[0], Engine);
			if (arguments.Length == 1) return on(arg0) ?? Undefined;
			// Worked case: on(opts, 'x', 1) calls on with the converted opts and 'x', and ignores
			// the 1.
			return on(arg0, arguments[1].IsString() ? arguments[1].AsString() : null) ?? Undefined;
		}

		private JsValue stopFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			if (arguments.Length == 0) throw new ArgumentException($"Insufficient Argument Count for function 'stop(string)' ({arguments.Length} provided).");
			// stop(42) reaches stop(null), since only JS strings are passed through; leaving out
			// the argument entirely throws instead.
			stop(arguments[0].IsString() ? arguments[0].AsString() : null);
			return Undefined;
		}

		private JsValue openSystemLinkFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			if (arguments.Length == 0) throw new ArgumentException($"Insufficient Argument Count for function 'openSystemLink(string)' ({arguments.Length} provided).");
			// The link text is passed on only when it is a JS string, otherwise as null.
			openSystemLink(arguments[0].IsString() ? arguments[0].AsString() : null);
			return Undefined;
		}

		private JsValue userJoinSpaceFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			if (arguments.Length == 0) throw new ArgumentException($"Insufficient Argument Count for function 'userJoinSpace(string,string)' ({arguments.Length} provided).");
			var arg0 = arguments[0].IsString() ? arguments[0].AsString() : null;
			// With a second argument userJoinSpace gets both strings; without it, only the first.
			if (arguments.Length > 1) userJoinSpace(arg0, arguments[1].IsString() ? arguments[1].AsString() : null);
			else userJoinSpace(arg0);
			return Undefined;
		}

		private JsValue presentOkDialogFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			// Three arguments are required, two strings and then a callback; the check is <= 2, so
			// exactly two arguments throw.
			if (arguments.Length <= 2) throw new ArgumentException($"Insufficient Argument Count for function 'presentOkDialog(string,string,System.Action)' ({arguments.Length} provided).");
			var arg0 = arguments[0].IsString() ? arguments[0].AsString() : null;
			var arg1 = arguments[1].IsString() ? arguments[1].AsString() : null;
			// The callback must be a function, otherwise FormatException is thrown and
			// presentOkDialog is not called.
			var func2 = arguments[2] as Function ?? throw new FormatException("Assigning Property 'arg2' must be a Function.");
			// The Action given to presentOkDialog calls the script function with no arguments
			// whenever the CLR side invokes it.
			presentOkDialog(arg0, arg1, () => JsValueExtensions.Call(func2, new JsValue[] { }));
			return Undefined;
		}

		private JsValue presentYesNoDialogFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			// Six arguments are required, four strings and then two callbacks; five arguments
			// still throw, reporting 5 provided.
			if (arguments.Length <= 5) throw new ArgumentException($"Insufficient Argument Count for function 'presentYesNoDialog(string,string,string,string,System.Action,System.Action)' ({arguments.Length} provided).");
			// Non-string values in the four text slots become null rather than being coerced to
			// text.
			var arg0 = arguments[0].IsString() ? arguments[0].AsString() : null;
			var arg1 = arguments[1].IsString() ? arguments[1].AsString() : null;
			var arg2 = arguments[2].IsString() ? arguments[2].AsString() : null;
			var arg3 = arguments[3].IsString() ? arguments[3].AsString() : null;
			var func4 = arguments[4] as Function ?? throw new FormatException("Assigning Property 'arg4' must be a Function.");
			// Both callbacks, at indexes 4 and 5, are validated before the call, so a non-function
			// in either leaves presentYesNoDialog uncalled.
			var func5 = arguments[5] as Function ?? throw new FormatException("Assigning Property 'arg5' must be a Function.");
			// Each callback is wrapped separately; neither receives arguments, and neither returns
			// a value to the CLR side.
			presentYesNoDialog(arg0, arg1, arg2, arg3, () => JsValueExtensions.Call(func4, new JsValue[] { }), () => JsValueExtensions.Call(func5, new JsValue[] { }));
			return Undefined;
		}

		private JsValue exprEvalFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			if (arguments.Length == 0) throw new ArgumentException($"Insufficient Argument Count for function 'exprEval(string,Velletra.Comm.Prop.PropertyId)' ({arguments.Length} provided).");
			var arg0 = arguments[0].IsString() ? arguments[0].AsString() : null;
			// A second argument is converted to a PropertyId and passed along; when it is absent,
			// exprEval receives only the first string.
			if (arguments.Length > 1) return exprEval(arg0, PropertyIdConverters.FromJs(arguments[1])) ?? Undefined;
			return exprEval(arg0) ?? Undefined;
		}

		private JsValue policyEvalFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			if (arguments.Length == 0) throw new ArgumentException($"Insufficient Argument Count for function 'policyEval(string)' ({arguments.Length} provided).");
			// One argument is required; a non-string is forwarded as null, and a null result
			// returns as undefined.
			return policyEval(arguments[0].IsString() ? arguments[0].AsString() : null) ?? Undefined;
		}

		private JsValue contentPolicyEvalFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			// Two arguments are required; each is forwarded as null unless it is a JS string, so
			// contentPolicyEval('a', 1) passes 'a' and null.
			if (arguments.Length <= 1) throw new ArgumentException($"Insufficient Argument Count for function 'contentPolicyEval(string,string)' ({arguments.Length} provided).");
			var arg0 = arguments[0].IsString() ? arguments[0].AsString() : null;
			var arg1 = arguments[1].IsString() ? arguments[1].AsString() : null;
			return contentPolicyEval(arg0, arg1) ?? Undefined;
		}
		#endregion
	}
}
