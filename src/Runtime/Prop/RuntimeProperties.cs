/*
 * Three handlers turn script calls from the Jint engine into calls to this class's
 * registerBooleanStatefulCustomGenerator, registerJsonStatefulCustomGenerator and
 * registerTransformStatefulCustomGenerator methods. Each handler reads the JS arguments by
 * position and checks the count before every read. The first three arguments become strings, the
 * fourth is passed on unchanged, and the fifth to seventh are wrapped in C# delegates that call
 * back into the script function. An optional eighth argument is wrapped the same way. A local
 * index records how far reading got and picks the final call. The delegates capture this object's
 * Engine, so their value conversions run only when the delegates are invoked later.
 */
using System;
using Velletra.Comm;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.TransformProp;
using TransformProp = Velletra.Comm.Prop.TransformProp;
using TransformGeneratorMetadata = Velletra.Comm.Comm.LiveTypes.TransformGeneratorMetadata;
using Velletra.HoloScript.Runtime.Prop;
using Google.Protobuf;
using Jint.Native;
using Jint.Native.Object;
using Jint.Native.Function;
using Jint;
using Jint.Runtime;

namespace Velletra.HoloScript.Runtime.Prop
{
    public partial class RuntimeProperties : ObjectInstance
	{
		/// <summary>
		/// Handles the script call for boolean generators. Fewer than seven arguments throw
		/// ArgumentException at the first missing position. For example, three arguments pass the
		/// first three checks, fail the fourth, and report "(3 provided)". Arguments after the
		/// eighth are never read.
		/// </summary>
		private JsValue registerBooleanStatefulCustomGeneratorFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			// index counts the positions consumed so far. It ends at 7 when the optional eighth
			// argument is absent and at 8 when it is present, and the closing switch chooses its
			// call from that value.
			int index = 0;

			string arg0 = null;
			index = 1;
			// Every count check runs before the matching read, so arguments[n] is indexed only
			// after Length > n has been established.
			if (arguments.Length == 0)
			{
				throw new ArgumentException(string.Format("Insufficient Argument Count for function 'registerBooleanStatefulCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Jint.Native.JsValue, Jint.Native.JsValue, bool>,System.Action<Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.BooleanGeneratorMetadata, bool>)' ({0} provided).", arguments.Length));
			}
			// Only a real JS string is converted. Any other value, such as the number 5, undefined
			// or an object, becomes null rather than "5", so the registration gets null in this
			// slot.
			arg0 = Jint.JsValueExtensions.IsString(arguments[0]) ? TypeConverter.ToString(arguments[0]) : null;

			string arg1 = null;
			index = 2;
			if (arguments.Length <= 1)
			{
				throw new ArgumentException(string.Format("Insufficient Argument Count for function 'registerBooleanStatefulCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Jint.Native.JsValue, Jint.Native.JsValue, bool>,System.Action<Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.BooleanGeneratorMetadata, bool>)' ({0} provided).", arguments.Length));
			}
			arg1 = Jint.JsValueExtensions.IsString(arguments[1]) ? TypeConverter.ToString(arguments[1]) : null;

			string arg2 = null;
			index = 3;
			if (arguments.Length <= 2)
			{
				throw new ArgumentException(string.Format("Insufficient Argument Count for function 'registerBooleanStatefulCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Jint.Native.JsValue, Jint.Native.JsValue, bool>,System.Action<Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.BooleanGeneratorMetadata, bool>)' ({0} provided).", arguments.Length));
			}
			arg2 = Jint.JsValueExtensions.IsString(arguments[2]) ? TypeConverter.ToString(arguments[2]) : null;

			JsValue arg3 = null;
			index = 4;
			if (arguments.Length <= 3)
			{
				throw new ArgumentException(string.Format("Insufficient Argument Count for function 'registerBooleanStatefulCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Jint.Native.JsValue, Jint.Native.JsValue, bool>,System.Action<Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.BooleanGeneratorMetadata, bool>)' ({0} provided).", arguments.Length));
			}
			// The fourth argument is passed through as it is, whatever its JS type, including
			// undefined and null.
			arg3 = arguments[3];

			Func<JsValue, PropertyId, JsValue, JsValue> arg4 = null;
			index = 5;
			if (arguments.Length <= 4)
			{
				throw new ArgumentException(string.Format("Insufficient Argument Count for function 'registerBooleanStatefulCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Jint.Native.JsValue, Jint.Native.JsValue, bool>,System.Action<Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.BooleanGeneratorMetadata, bool>)' ({0} provided).", arguments.Length));
			}
			{
				// The value must be a Jint Function. A plain object, a number or undefined in this
				// slot raises FormatException naming arg4, and no later argument is examined.
				Function func = arguments[4] as Function;
				if (func == null)
				{
					throw new FormatException("Assigning Property 'arg4' must be a Function.");
				}
				// The wrapper is built now but runs only when the registered generator invokes it
				// later. It keeps func and calls back into the script on every invocation.
				arg4 = (darg0, darg1, darg2) =>
				{
					var arg0 = JsValue.Undefined;
					// A CLR null coming from the caller is replaced with undefined, so the script
					// function never receives a null .NET reference.
					arg0 = darg0 ?? JsValue.Undefined;
					var arg1 = JsValue.Undefined;
					// The PropertyId is converted to a script value through this object's Engine
					// each time the delegate runs, not once at registration.
					arg1 = PropertyIdConverters.ToJs(darg1, Engine);
					var arg2 = JsValue.Undefined;
					arg2 = darg2 ?? JsValue.Undefined;
					// The script function's result goes back to the caller as a JsValue without
					// conversion.
					return func.Call(arg0, arg1, arg2);
				};
			}

			Func<JsValue, JsValue, bool> arg5 = null;
			index = 6;
			if (arguments.Length <= 5)
			{
				throw new ArgumentException(string.Format("Insufficient Argument Count for function 'registerBooleanStatefulCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Jint.Native.JsValue, Jint.Native.JsValue, bool>,System.Action<Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.BooleanGeneratorMetadata, bool>)' ({0} provided).", arguments.Length));
			}
			{
				Function func = arguments[5] as Function;
				if (func == null)
				{
					throw new FormatException("Assigning Property 'arg5' must be a Function.");
				}
				arg5 = (darg0, darg1) =>
				{
					var arg0 = JsValue.Undefined;
					arg0 = darg0 ?? JsValue.Undefined;
					var arg1 = JsValue.Undefined;
					arg1 = darg1 ?? JsValue.Undefined;
					// The script function's result is passed through AsBoolean to fit the bool
					// return type this delegate declares.
					return Jint.JsValueExtensions.AsBoolean(func.Call(arg0, arg1));
				};
			}

			Action<JsValue> arg6 = null;
			index = 7;
			if (arguments.Length <= 6)
			{
				throw new ArgumentException(string.Format("Insufficient Argument Count for function 'registerBooleanStatefulCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Jint.Native.JsValue, Jint.Native.JsValue, bool>,System.Action<Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.BooleanGeneratorMetadata, bool>)' ({0} provided).", arguments.Length));
			}
			{
				Function func = arguments[6] as Function;
				if (func == null)
				{
					throw new FormatException("Assigning Property 'arg6' must be a Function.");
				}
				// This wrapper is an Action, so anything the script function returns is discarded.
				arg6 = (darg0) =>
				{
					var arg0 = JsValue.Undefined;
					arg0 = darg0 ?? JsValue.Undefined;
					func.Call(arg0);
				};
			}

			Func<BooleanGeneratorMetadata, bool> arg7 = null;
			// The eighth argument is optional. If it is present it must still be a Function, so an
			// explicit undefined here throws FormatException instead of being treated as absent.
			if (arguments.Length > 7)
			{
				Function func = arguments[7] as Function;
				if (func == null)
				{
					throw new FormatException("Assigning Property 'arg7' must be a Function.");
				}
				arg7 = (darg0) =>
				{
					var arg0 = JsValue.Undefined;
					// The metadata message is converted into a script value with
					// ProtobufConversions before the callback runs, and the callback's result then
					// goes through AsBoolean.
					arg0 = ProtobufConversions.ToJs(darg0, Engine);
					return Jint.JsValueExtensions.AsBoolean(func.Call(arg0));
				};

				// index reaches 8 only after the eighth argument has been accepted and wrapped.
				index = 8;
			}
			// With exactly seven arguments index is 7 and null goes in the eighth slot. With eight
			// or more arguments index is 8 and the wrapped callback is passed on.
			switch (index)
			{
				case 7:
				{
                    this.registerBooleanStatefulCustomGenerator(arg0,arg1,arg2,arg3,arg4,arg5,arg6,null);
					break;
				}
				default:
				{
					this.registerBooleanStatefulCustomGenerator(arg0,arg1,arg2,arg3,arg4,arg5,arg6,arg7);
					break;
				}
			}
			// The script always gets undefined back from this call, whatever the registration
			// method does.
			return JsValue.Undefined;
		}
		/// <summary>
		/// Handles the script call for JSON generators. The argument checks, string rules and error
		/// texts follow the boolean handler. The only difference is the sixth argument's wrapper,
		/// which returns the script's value as a JsValue instead of a bool.
		/// </summary>
		private JsValue registerJsonStatefulCustomGeneratorFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			int index = 0;

			string arg0 = null;
			index = 1;
			if (arguments.Length == 0)
			{
				throw new ArgumentException(string.Format("Insufficient Argument Count for function 'registerJsonStatefulCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Jint.Native.JsValue, Jint.Native.JsValue, Jint.Native.JsValue>,System.Action<Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.JsonGeneratorMetadata, bool>)' ({0} provided).", arguments.Length));
			}
			// A non-string first argument, such as a number, becomes null here instead of its
			// string form.
			arg0 = Jint.JsValueExtensions.IsString(arguments[0]) ? TypeConverter.ToString(arguments[0]) : null;

			string arg1 = null;
			index = 2;
			if (arguments.Length <= 1)
			{
				throw new ArgumentException(string.Format("Insufficient Argument Count for function 'registerJsonStatefulCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Jint.Native.JsValue, Jint.Native.JsValue, Jint.Native.JsValue>,System.Action<Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.JsonGeneratorMetadata, bool>)' ({0} provided).", arguments.Length));
			}
			arg1 = Jint.JsValueExtensions.IsString(arguments[1])? TypeConverter.ToString(arguments[1]) : null;

			string arg2 = null;
			index = 3;
			if (arguments.Length <= 2)
			{
				throw new ArgumentException(string.Format("Insufficient Argument Count for function 'registerJsonStatefulCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Jint.Native.JsValue, Jint.Native.JsValue, Jint.Native.JsValue>,System.Action<Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.JsonGeneratorMetadata, bool>)' ({0} provided).", arguments.Length));
			}
			arg2 = Jint.JsValueExtensions.IsString(arguments[2]) ? TypeConverter.ToString(arguments[2]) : null;

			JsValue arg3 = null;
			index = 4;
			if (arguments.Length <= 3)
			{
				throw new ArgumentException(string.Format("Insufficient Argument Count for function 'registerJsonStatefulCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Jint.Native.JsValue, Jint.Native.JsValue, Jint.Native.JsValue>,System.Action<Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.JsonGeneratorMetadata, bool>)' ({0} provided).", arguments.Length));
			}
			// Passed through unchanged, with no type check.
			arg3 = arguments[3];

			Func<JsValue, PropertyId, JsValue, JsValue> arg4 = null;
			index = 5;
			if (arguments.Length <= 4)
			{
				throw new ArgumentException(string.Format("Insufficient Argument Count for function 'registerJsonStatefulCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Jint.Native.JsValue, Jint.Native.JsValue, Jint.Native.JsValue>,System.Action<Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.JsonGeneratorMetadata, bool>)' ({0} provided).", arguments.Length));
			}
			{
				Function func = arguments[4] as Function;
				// An argument that is not callable fails here with FormatException, before the
				// sixth and seventh arguments are looked at.
				if (func == null)
				{
					throw new FormatException("Assigning Property 'arg4' must be a Function.");
				}
				arg4 = (darg0, darg1, darg2) =>
				{
					var arg0 = JsValue.Undefined;
					// A CLR null becomes undefined before the script function sees it.
					arg0 = darg0 ?? JsValue.Undefined;
					var arg1 = JsValue.Undefined;
					// The PropertyId is converted through this object's Engine at invocation time.
					arg1 = PropertyIdConverters.ToJs(darg1, Engine);
					var arg2 = JsValue.Undefined;
					arg2 = darg2 ?? JsValue.Undefined;
					return func.Call(arg0, arg1, arg2);
				};
			}

			Func<JsValue, JsValue, JsValue> arg5 = null;
			index = 6;
			if (arguments.Length <= 5)
			{
				throw new ArgumentException(string.Format("Insufficient Argument Count for function 'registerJsonStatefulCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Jint.Native.JsValue, Jint.Native.JsValue, Jint.Native.JsValue>,System.Action<Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.JsonGeneratorMetadata, bool>)' ({0} provided).", arguments.Length));
			}
			{
				Function func = arguments[5] as Function;
				if (func == null)
				{
					throw new FormatException("Assigning Property 'arg5' must be a Function.");
				}
				// Unlike the boolean variant, this wrapper hands back the script function's result
				// without conversion, so any JS value, including undefined, reaches the caller.
				arg5 = (darg0, darg1) =>
				{
					var arg0 = JsValue.Undefined;
					arg0 = darg0 ?? JsValue.Undefined;
					var arg1 = JsValue.Undefined;
					arg1 = darg1 ?? JsValue.Undefined;
					return func.Call(arg0, arg1);
				};
			}

			Action<JsValue> arg6 = null;
			index = 7;
			if (arguments.Length <= 6)
			{
				throw new ArgumentException(string.Format("Insufficient Argument Count for function 'registerJsonStatefulCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Jint.Native.JsValue, Jint.Native.JsValue, Jint.Native.JsValue>,System.Action<Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.JsonGeneratorMetadata, bool>)' ({0} provided).", arguments.Length));
			}
			{
				Function func = arguments[6] as Function;
				if (func == null)
				{
					throw new FormatException("Assigning Property 'arg6' must be a Function.");
				}
				arg6 = (darg0) =>
				{
					var arg0 = JsValue.Undefined;
					arg0 = darg0 ?? JsValue.Undefined;
					// The return value of the script function is ignored because the delegate is
					// an Action.
					func.Call(arg0);
				};
			}

			Func<JsonGeneratorMetadata, bool> arg7 = null;
			// The eighth argument is optional. A non-function value here, including an explicit
			// undefined, still throws FormatException.
			if (arguments.Length > 7)
			{
				Function func = arguments[7] as Function;
				if (func == null)
				{
					throw new FormatException("Assigning Property 'arg7' must be a Function.");
				}
				arg7 = (darg0) =>
				{
					var arg0 = JsValue.Undefined;
					// The JSON metadata message is converted to a script value, and the script's
					// answer is read with AsBoolean.
					arg0 = ProtobufConversions.ToJs(darg0, Engine);
					return Jint.JsValueExtensions.AsBoolean(func.Call(arg0));
				};

				index = 8;
			}
			// index is 7 when only the required arguments were supplied, so null is passed in the
			// eighth slot. Otherwise the wrapped metadata callback is passed.
			switch (index)
			{
				case 7:
				{
					this.registerJsonStatefulCustomGenerator(arg0,arg1,arg2,arg3,arg4,arg5,arg6,null);
					break;
				}
				default:
				{
					this.registerJsonStatefulCustomGenerator(arg0,arg1,arg2,arg3,arg4,arg5,arg6,arg7);
					break;
				}
			}
			// The script always receives undefined from this call.
			return JsValue.Undefined;
		}
		/// <summary>
		/// Handles the script call for transform generators, with the same argument order and
		/// checks as the other two handlers. Its sixth argument is wrapped so that the script's
		/// result is converted into a TransformComplete value before it returns to the caller.
		/// </summary>
		private JsValue registerTransformStatefulCustomGeneratorFunctionImpl(JsValue thisObject, JsValue[] arguments)
		{
			int index = 0;

			string arg0 = null;
			index = 1;
			if (arguments.Length == 0)
			{
				throw new ArgumentException(string.Format("Insufficient Argument Count for function 'registerTransformStatefulCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Jint.Native.JsValue, Jint.Native.JsValue, Velletra.Comm.Prop.TransformProp.TransformComplete>,System.Action<Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.TransformGeneratorMetadata, bool>)' ({0} provided).", arguments.Length));
			}
			// A non-string value becomes null rather than being converted to text.
			arg0 = Jint.JsValueExtensions.IsString(arguments[0]) ? TypeConverter.ToString(arguments[0]) : null;

			string arg1 = null;
			index = 2;
			if (arguments.Length <= 1)
			{
				throw new ArgumentException(string.Format("Insufficient Argument Count for function 'registerTransformStatefulCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Jint.Native.JsValue, Jint.Native.JsValue, Velletra.Comm.Prop.TransformProp.TransformComplete>,System.Action<Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.TransformGeneratorMetadata, bool>)' ({0} provided).", arguments.Length));
			}
			arg1 = Jint.JsValueExtensions.IsString(arguments[1]) ? TypeConverter.ToString(arguments[1]) : null;

			string arg2 = null;
			index = 3;
			if (arguments.Length <= 2)
			{
				throw new ArgumentException(string.Format("Insufficient Argument Count for function 'registerTransformStatefulCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Jint.Native.JsValue, Jint.Native.JsValue, Velletra.Comm.Prop.TransformProp.TransformComplete>,System.Action<Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.TransformGeneratorMetadata, bool>)' ({0} provided).", arguments.Length));
			}
			arg2 = Jint.JsValueExtensions.IsString(arguments[2]) ? TypeConverter.ToString(arguments[2]) : null;

			JsValue arg3 = null;
			index = 4;
			if (arguments.Length <= 3)
			{
				throw new ArgumentException(string.Format("Insufficient Argument Count for function 'registerTransformStatefulCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Jint.Native.JsValue, Jint.Native.JsValue, Velletra.Comm.Prop.TransformProp.TransformComplete>,System.Action<Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.TransformGeneratorMetadata, bool>)' ({0} provided).", arguments.Length));
			}
			// The fourth argument is passed on as given, whatever its type.
			arg3 = arguments[3];

			Func<JsValue, PropertyId, JsValue, JsValue> arg4 = null;
			index = 5;
			if (arguments.Length <= 4)
			{
				throw new ArgumentException(string.Format("Insufficient Argument Count for function 'registerTransformStatefulCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Jint.Native.JsValue, Jint.Native.JsValue, Velletra.Comm.Prop.TransformProp.TransformComplete>,System.Action<Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.TransformGeneratorMetadata, bool>)' ({0} provided).", arguments.Length));
			}
			{
				// A non-callable value here throws FormatException naming arg4, and no later
				// argument is examined.
				Function func = arguments[4] as Function;
				if (func == null)
				{
					throw new FormatException("Assigning Property 'arg4' must be a Function.");
				}
				arg4 = (darg0, darg1, darg2) =>
				{
					var arg0 = JsValue.Undefined;
					arg0 = darg0 ?? JsValue.Undefined;
					var arg1 = JsValue.Undefined;
					// The PropertyId is converted with this object's Engine each time the callback
					// runs.
					arg1 = PropertyIdConverters.ToJs(darg1, Engine);
					var arg2 = JsValue.Undefined;
					arg2 = darg2 ?? JsValue.Undefined;
					return func.Call(arg0, arg1, arg2);
				};
			}

			Func<JsValue, JsValue, TransformProp.TransformComplete> arg5 = null;
			index = 6;
			if (arguments.Length <= 5)
			{
				throw new ArgumentException(string.Format("Insufficient Argument Count for function 'registerTransformStatefulCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Jint.Native.JsValue, Jint.Native.JsValue, Velletra.Comm.Prop.TransformProp.TransformComplete>,System.Action<Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.TransformGeneratorMetadata, bool>)' ({0} provided).", arguments.Length));
			}
			{
				Function func = arguments[5] as Function;
				if (func == null)
				{
					throw new FormatException("Assigning Property 'arg5' must be a Function.");
				}
				// The script function receives undefined for any CLR null argument. Its result
				// then goes through TransformCompleteConverters.FromJs, so the conversion happens
				// at call time and not at registration.
				arg5 = (darg0, darg1) =>
				{
					var arg0 = JsValue.Undefined;
					arg0 = darg0 ?? JsValue.Undefined;
					var arg1 = JsValue.Undefined;
					arg1 = darg1 ?? JsValue.Undefined;
					return TransformProp.TransformCompleteConverters.FromJs(func.Call(arg0, arg1));
				};
			}

			Action<JsValue> arg6 = null;
			index = 7;
			if (arguments.Length <= 6)
			{
				throw new ArgumentException(string.Format("Insufficient Argument Count for function 'registerTransformStatefulCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Jint.Native.JsValue, Jint.Native.JsValue, Velletra.Comm.Prop.TransformProp.TransformComplete>,System.Action<Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.TransformGeneratorMetadata, bool>)' ({0} provided).", arguments.Length));
			}
			{
				Function func = arguments[6] as Function;
				if (func == null)
				{
					throw new FormatException("Assigning Property 'arg6' must be a Function.");
				}
				arg6 = (darg0) =>
				{
					var arg0 = JsValue.Undefined;
					arg0 = darg0 ?? JsValue.Undefined;
					// Anything the script function returns is discarded.
					func.Call(arg0);
				};
			}

			Func<TransformGeneratorMetadata, bool> arg7 = null;
			// An optional eighth argument that is present must be callable, so passing undefined
			// explicitly throws instead of being treated as absent.
			if (arguments.Length > 7)
			{
				Function func = arguments[7] as Function;
				if (func == null)
				{
					throw new FormatException("Assigning Property 'arg7' must be a Function.");
				}
				arg7 = (darg0) =>
				{
					var arg0 = JsValue.Undefined;
					// The transform metadata message is converted into a script value before the
					// callback, and its result is read with AsBoolean.
					arg0 = ProtobufConversions.ToJs(darg0, Engine);
					return Jint.JsValueExtensions.AsBoolean(func.Call(arg0));
				};

				index = 8;
			}
			// index tells the exact seven-argument case (7) apart from the eight-argument case
			// (8). In the first case null is passed for the metadata callback.
			switch (index)
			{
				case 7:
				{
					this.registerTransformStatefulCustomGenerator(arg0,arg1,arg2,arg3,arg4,arg5,arg6,null);
					break;
				}
				default:
				{
					this.registerTransformStatefulCustomGenerator(arg0,arg1,arg2,arg3,arg4,arg5,arg6,arg7);
					break;
				}
			}
			// The script always receives undefined, and nothing from the registration call is
			// passed back.
			return JsValue.Undefined;
		}
	}
}
