/*
 * Bridges JavaScript calls from a Jint engine to three typed registration methods for transform,
 * scalar stateful and string stateful custom generators. Each bridge reads positional JS arguments
 * in order and checks the count just before each read. It turns the first three into C# strings,
 * passes the fourth through raw, and wraps each later JS function in a .NET delegate that converts
 * values both ways when invoked. The last callback in each signature is optional and becomes null
 * when omitted. A successful call returns undefined to the script; a bad call throws before the
 * registration method runs.
 */
using System;
using Jint;
using Jint.Native;
using Jint.Native.Function;
using Jint.Native.Array;
using Velletra.Comm.Prop;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using Jint.Native.Object;

namespace Velletra.HoloScript.Runtime.Prop
{
    public partial class RuntimeProperties : ObjectInstance
    {
        /// <summary>
        /// Registers a transformation generator by ID.These are user-specified in the prop definition
        /// </summary>
        /// <param name="arg0">Unique ID of the generator: Can be assigned multiple times for multiple props</param>
        /// <param name="arg1">Display label for UI</param>
        /// <param name="arg2">Description for UI</param>
        /// <param name="arg3">uiConfiguration</param>
        /// <param name="arg4">resolveTransform</param>
        /// <param name="arg5">pickModeAvailable</param>
        private JsValue registerTransformCustomGeneratorFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            int argCount = 0;
            System.String narg0 = default(System.String);
            {
                argCount = 1;
                // Each count check runs just before its index is read, so a short argument list
                // fails with an ArgumentException that reports how many were given rather than an
                // IndexOutOfRangeException. For example, calling with two arguments passes the
                // first two checks and throws at the third with "(2 provided)". The zero test here
                // is the same condition as the later "<= n" tests for n = 0.
                if ((arguments.Length == 0))
                {
                    throw new System.ArgumentException(string.Format("Insufficient Argument Count for function \'registerTransformCustomGenerator(string" +
                                    ",string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Co" +
                                    "mm.Prop.TransformProp.TransformComplete>,System.Func<Velletra.Comm.Comm.LiveTypes" +
                                    ".TransformGeneratorMetadata, bool>)\' ({0} provided).", arguments.Length));
                }
                // Only genuine JS strings are kept; a number, object, null or undefined becomes a
                // C# null rather than being coerced with toString. Passing 42 as the ID therefore
                // registers with a null ID instead of "42".
                narg0 = global::Jint.JsValueExtensions.IsString(arguments[0]) ? global::Jint.JsValueExtensions.AsString(arguments[0]) : null;
                System.String narg1 = default(System.String);
                argCount = 2;
                // The same pattern repeats for the label: the check guarantees that index 1 exists
                // before it is read.
                if ((arguments.Length <= 1))
                {
                    throw new System.ArgumentException(string.Format("Insufficient Argument Count for function \'registerTransformCustomGenerator(string" +
                                    ",string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Co" +
                                    "mm.Prop.TransformProp.TransformComplete>,System.Func<Velletra.Comm.Comm.LiveTypes" +
                                    ".TransformGeneratorMetadata, bool>)\' ({0} provided).", arguments.Length));
                }
                narg1 = global::Jint.JsValueExtensions.IsString(arguments[1]) ? global::Jint.JsValueExtensions.AsString(arguments[1]) : null;
                System.String narg2 = default(System.String);
                argCount = 3;
                if ((arguments.Length <= 2))
                {
                    throw new System.ArgumentException(string.Format("Insufficient Argument Count for function \'registerTransformCustomGenerator(string" +
                                    ",string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Co" +
                                    "mm.Prop.TransformProp.TransformComplete>,System.Func<Velletra.Comm.Comm.LiveTypes" +
                                    ".TransformGeneratorMetadata, bool>)\' ({0} provided).", arguments.Length));
                }
                narg2 = global::Jint.JsValueExtensions.IsString(arguments[2]) ? global::Jint.JsValueExtensions.AsString(arguments[2]) : null;
                global::Jint.Native.JsValue narg3 = default(global::Jint.Native.JsValue);
                argCount = 4;
                if ((arguments.Length <= 3))
                {
                    throw new System.ArgumentException(string.Format("Insufficient Argument Count for function \'registerTransformCustomGenerator(string" +
                                    ",string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Co" +
                                    "mm.Prop.TransformProp.TransformComplete>,System.Func<Velletra.Comm.Comm.LiveTypes" +
                                    ".TransformGeneratorMetadata, bool>)\' ({0} provided).", arguments.Length));
                }
                // The UI configuration is handed on as the raw JsValue without any type check, so
                // any JS value, including undefined or null, is accepted here.
                narg3 = arguments[3];
                System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.TransformProp.TransformComplete> narg4 = default(System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.TransformProp.TransformComplete>);
                argCount = 5;
                if ((arguments.Length <= 4))
                {
                    throw new System.ArgumentException(string.Format("Insufficient Argument Count for function \'registerTransformCustomGenerator(string" +
                                    ",string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Co" +
                                    "mm.Prop.TransformProp.TransformComplete>,System.Func<Velletra.Comm.Comm.LiveTypes" +
                                    ".TransformGeneratorMetadata, bool>)\' ({0} provided).", arguments.Length));
                }
                {
                    global::Jint.Native.JsValue arg4 = (arguments[4]);
                    // The "as" cast succeeds only for a Jint function object; a plain object, a
                    // number, null or undefined yields null and is rejected on the next line.
                    global::Jint.Native.Function.Function function = (arg4 as global::Jint.Native.Function.Function);
                    if ((function == null))
                    {
                        // A FormatException, not an ArgumentException, marks a value of the wrong
                        // type, while ArgumentException marks too few arguments, so callers can
                        // tell the two failures apart.
                        throw new System.FormatException("Assigning Property \'arg4\' must be a Function.");
                    }
                    // The delegate captures the JS function and does not call it now; each later
                    // invocation from the .NET side calls into the script, and any JS exception
                    // surfaces to that .NET caller.
                    narg4 = new System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.TransformProp.TransformComplete>(delegate (global::Jint.Native.JsValue darg0)
                    {
                        global::Jint.Native.JsValue safearg0 = global::Jint.Native.JsValue.Undefined;
                        // A C# null argument is replaced by undefined so that the JS callback
                        // never receives a .NET null reference.
                        safearg0 = (darg0 ?? global::Jint.Native.JsValue.Undefined);
                        // The JS return value is turned into a TransformComplete by
                        // TransformCompleteConverters.FromJs; whatever that converter accepts or
                        // rejects decides what the script may return.
                        return global::Velletra.Comm.Prop.TransformProp.TransformCompleteConverters.FromJs(global::Jint.JsValueExtensions.Call(function, safearg0));
                    });
                }
                System.Func<Velletra.Comm.Comm.LiveTypes.TransformGeneratorMetadata, bool> narg5 = default(System.Func<Velletra.Comm.Comm.LiveTypes.TransformGeneratorMetadata, bool>);
                argCount = 6;
                // With exactly five arguments the optional sixth callback is treated as absent and
                // null is passed in its place. An explicit sixth argument of undefined counts as
                // present, makes the length six, and fails the function check below.
                if ((arguments.Length <= 5))
                {
                    this.registerTransformCustomGenerator(narg0, narg1, narg2, narg3, narg4, null);
                }
                else
                {
                    {
                        global::Jint.Native.JsValue arg5 = (arguments[5]);
                        global::Jint.Native.Function.Function function1 = (arg5 as global::Jint.Native.Function.Function);
                        if ((function1 == null))
                        {
                            throw new System.FormatException("Assigning Property \'arg5\' must be a Function.");
                        }
                        // Builds the optional predicate only when a sixth argument was supplied,
                        // so the registration receives either a working delegate or null and never
                        // a delegate that wraps a missing function.
                        narg5 = new System.Func<Velletra.Comm.Comm.LiveTypes.TransformGeneratorMetadata, bool>(delegate (Velletra.Comm.Comm.LiveTypes.TransformGeneratorMetadata darg0)
                        {
                            global::Jint.Native.JsValue safearg0 = global::Jint.Native.JsValue.Undefined;
                            // The protobuf metadata message is converted into a JS value with this
                            // instance's engine at call time, so the callback sees the current
                            // state of the message when it is invoked.
                            safearg0 = ProtobufConversions.ToJs(darg0, this.Engine);
                            // AsBoolean reads the result without truthiness coercion: the JS
                            // function must return a real boolean, and a value such as 1 or "yes"
                            // makes Jint throw instead of counting as true.
                            return Jint.JsValueExtensions.AsBoolean(global::Jint.JsValueExtensions.Call(function1, safearg0));
                        });
                    }
                    // Both branches end in one registration call with the same first five values
                    // and differ only in the sixth, which is a delegate here and null above.
                    this.registerTransformCustomGenerator(narg0, narg1, narg2, narg3, narg4, narg5);
                }
            }
            // Registration has no result for the script, so the JS call always evaluates to
            // undefined when it gets this far.
            return JsValue.Undefined;
        }
        
        /// <summary>
        /// Registers a scalar stateful generator by ID.These are user-specified in the prop definition
        /// </summary>
        /// <param name="arg0">Unique ID of the generator: Can be assigned multiple times for multiple props</param>
        /// <param name="arg1">Display label for UI</param>
        /// <param name="arg2">Description for UI</param>
        /// <param name="arg3">uiConfiguration</param>
        /// <param name="arg4">getCurrentValue</param>
        /// <param name="arg5">applyValue</param>
        /// <param name="arg6">resolveValue</param>
        /// <param name="arg7">supportsDirectMessages</param>
        private JsValue registerScalarStatefulCustomGeneratorFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            int argCount = 0;
            System.String narg0 = default(System.String);
            {
                argCount = 1;
                // The checks follow the same order as the three-string-plus-raw-value prefix of
                // the transform bridge; only the callbacks after index 3 differ.
                if ((arguments.Length == 0))
                {
                    throw new System.ArgumentException(string.Format("Insufficient Argument Count for function \'registerScalarStatefulCustomGenerator(str" +
                                    "ing,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra" +
                                    ".Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Ji" +
                                    "nt.Native.JsValue, Jint.Native.JsValue, double>,System.Action<Jint.Native.JsVal" +
                                    "ue>,System.Func<Velletra.Comm.Comm.LiveTypes.ScalarGeneratorMetadata, bool>)\' ({0} " +
                                    "provided).", arguments.Length));
                }
                // As in the other bridges, a non-string ID is stored as null and not converted.
                narg0 = global::Jint.JsValueExtensions.IsString(arguments[0]) ? global::Jint.JsValueExtensions.AsString(arguments[0]) : null;
                System.String narg1 = default(System.String);
                argCount = 2;
                if ((arguments.Length <= 1))
                {
                    throw new System.ArgumentException(string.Format("Insufficient Argument Count for function \'registerScalarStatefulCustomGenerator(str" +
                                    "ing,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra" +
                                    ".Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Ji" +
                                    "nt.Native.JsValue, Jint.Native.JsValue, double>,System.Action<Jint.Native.JsVal" +
                                    "ue>,System.Func<Velletra.Comm.Comm.LiveTypes.ScalarGeneratorMetadata, bool>)\' ({0} " +
                                    "provided).", arguments.Length));
                }
                narg1 = global::Jint.JsValueExtensions.IsString(arguments[1]) ? global::Jint.JsValueExtensions.AsString(arguments[1]) : null;
                System.String narg2 = default(System.String);
                argCount = 3;
                if ((arguments.Length <= 2))
                {
                    throw new System.ArgumentException(string.Format("Insufficient Argument Count for function \'registerScalarStatefulCustomGenerator(str" +
                                    "ing,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra" +
                                    ".Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Ji" +
                                    "nt.Native.JsValue, Jint.Native.JsValue, double>,System.Action<Jint.Native.JsVal" +
                                    "ue>,System.Func<Velletra.Comm.Comm.LiveTypes.ScalarGeneratorMetadata, bool>)\' ({0} " +
                                    "provided).", arguments.Length));
                }
                narg2 = global::Jint.JsValueExtensions.IsString(arguments[2]) ? global::Jint.JsValueExtensions.AsString(arguments[2]) : null;
                global::Jint.Native.JsValue narg3 = default(global::Jint.Native.JsValue);
                argCount = 4;
                if ((arguments.Length <= 3))
                {
                    throw new System.ArgumentException(string.Format("Insufficient Argument Count for function \'registerScalarStatefulCustomGenerator(str" +
                                    "ing,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra" +
                                    ".Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Ji" +
                                    "nt.Native.JsValue, Jint.Native.JsValue, double>,System.Action<Jint.Native.JsVal" +
                                    "ue>,System.Func<Velletra.Comm.Comm.LiveTypes.ScalarGeneratorMetadata, bool>)\' ({0} " +
                                    "provided).", arguments.Length));
                }
                // The raw UI configuration value is passed on unchanged, with no check on its
                // shape.
                narg3 = arguments[3];
                System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue> narg4 = default(System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>);
                argCount = 5;
                if ((arguments.Length <= 4))
                {
                    throw new System.ArgumentException(string.Format("Insufficient Argument Count for function \'registerScalarStatefulCustomGenerator(str" +
                                    "ing,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra" +
                                    ".Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Ji" +
                                    "nt.Native.JsValue, Jint.Native.JsValue, double>,System.Action<Jint.Native.JsVal" +
                                    "ue>,System.Func<Velletra.Comm.Comm.LiveTypes.ScalarGeneratorMetadata, bool>)\' ({0} " +
                                    "provided).", arguments.Length));
                }
                {
                    global::Jint.Native.JsValue arg4 = (arguments[4]);
                    // The first callback, read as getCurrentValue, must be a Jint function; any
                    // other value stops registration with a FormatException naming arg4.
                    global::Jint.Native.Function.Function function = (arg4 as global::Jint.Native.Function.Function);
                    if ((function == null))
                    {
                        throw new System.FormatException("Assigning Property \'arg4\' must be a Function.");
                    }
                    // This wrapper takes two JsValues around a PropertyId and returns the JS
                    // result as a JsValue, with no conversion of the result.
                    narg4 = new System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>(delegate (global::Jint.Native.JsValue darg0,Velletra.Comm.Prop.PropertyId darg1,Jint.Native.JsValue darg2)
                    {
                        global::Jint.Native.JsValue safearg0 = global::Jint.Native.JsValue.Undefined;
                        safearg0 = (darg0 ?? global::Jint.Native.JsValue.Undefined);
                        global::Jint.Native.JsValue safearg1 = global::Jint.Native.JsValue.Undefined;
                        // The PropertyId is a .NET type, so it is converted through
                        // PropertyIdConverters.ToJs with this engine, while the two JsValue
                        // arguments need only a null-to-undefined swap.
                        safearg1 = Velletra.Comm.Prop.PropertyIdConverters.ToJs(darg1, this.Engine);
                        global::Jint.Native.JsValue safearg2 = global::Jint.Native.JsValue.Undefined;
                        safearg2 = (darg2 ?? global::Jint.Native.JsValue.Undefined);
                        // Arguments reach the JS function in the order they were received: first
                        // value, property ID, then the second value.
                        return global::Jint.JsValueExtensions.Call(function, safearg0, safearg1, safearg2);
                    });
                }
                System.Func<Jint.Native.JsValue, Jint.Native.JsValue, double> narg5 = default(System.Func<Jint.Native.JsValue, Jint.Native.JsValue, double>);
                argCount = 6;
                // Unlike the optional final callback, this sixth argument is required; five
                // arguments throw here with "(5 provided)".
                if ((arguments.Length <= 5))
                {
                    throw new System.ArgumentException(string.Format("Insufficient Argument Count for function \'registerScalarStatefulCustomGenerator(str" +
                                    "ing,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra" +
                                    ".Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Ji" +
                                    "nt.Native.JsValue, Jint.Native.JsValue, double>,System.Action<Jint.Native.JsVal" +
                                    "ue>,System.Func<Velletra.Comm.Comm.LiveTypes.ScalarGeneratorMetadata, bool>)\' ({0} " +
                                    "provided).", arguments.Length));
                }
                {
                    global::Jint.Native.JsValue arg5 = (arguments[5]);
                    global::Jint.Native.Function.Function function1 = (arg5 as global::Jint.Native.Function.Function);
                    if ((function1 == null))
                    {
                        throw new System.FormatException("Assigning Property \'arg5\' must be a Function.");
                    }
                    // The resolve wrapper turns the JS result into a C# double for the
                    // registration.
                    narg5 = new System.Func<Jint.Native.JsValue, Jint.Native.JsValue, double>(delegate (global::Jint.Native.JsValue darg0,Jint.Native.JsValue darg1)
                    {
                        global::Jint.Native.JsValue safearg0 = global::Jint.Native.JsValue.Undefined;
                        safearg0 = (darg0 ?? global::Jint.Native.JsValue.Undefined);
                        global::Jint.Native.JsValue safearg1 = global::Jint.Native.JsValue.Undefined;
                        safearg1 = (darg1 ?? global::Jint.Native.JsValue.Undefined);
                        // AsNumber does not coerce: a numeric string such as "3" or a boolean
                        // makes Jint throw rather than yield 3 or 1, so the script must return a
                        // real number.
                        return Jint.JsValueExtensions.AsNumber(global::Jint.JsValueExtensions.Call(function1, safearg0, safearg1));
                    });
                }
                System.Action<Jint.Native.JsValue> narg6 = default(System.Action<Jint.Native.JsValue>);
                argCount = 7;
                if ((arguments.Length <= 6))
                {
                    throw new System.ArgumentException(string.Format("Insufficient Argument Count for function \'registerScalarStatefulCustomGenerator(str" +
                                    "ing,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra" +
                                    ".Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Ji" +
                                    "nt.Native.JsValue, Jint.Native.JsValue, double>,System.Action<Jint.Native.JsVal" +
                                    "ue>,System.Func<Velletra.Comm.Comm.LiveTypes.ScalarGeneratorMetadata, bool>)\' ({0} " +
                                    "provided).", arguments.Length));
                }
                {
                    global::Jint.Native.JsValue arg6 = (arguments[6]);
                    global::Jint.Native.Function.Function function2 = (arg6 as global::Jint.Native.Function.Function);
                    if ((function2 == null))
                    {
                        throw new System.FormatException("Assigning Property \'arg6\' must be a Function.");
                    }
                    // The apply callback is wrapped as an Action; whatever the JS function returns
                    // is discarded.
                    narg6 = new System.Action<Jint.Native.JsValue>(delegate (global::Jint.Native.JsValue darg0)
                    {
                        global::Jint.Native.JsValue safearg0 = global::Jint.Native.JsValue.Undefined;
                        safearg0 = (darg0 ?? global::Jint.Native.JsValue.Undefined);
                        // This call exists only for its effect in the script; its return value is
                        // ignored.
                        global::Jint.JsValueExtensions.Call(function2, safearg0);
                    });
                }
                System.Func<Velletra.Comm.Comm.LiveTypes.ScalarGeneratorMetadata, bool> narg7 = default(System.Func<Velletra.Comm.Comm.LiveTypes.ScalarGeneratorMetadata, bool>);
                argCount = 8;
                // Seven arguments meet every requirement; the eighth, read as
                // supportsDirectMessages, is optional, and when it is left out null is passed.
                if ((arguments.Length <= 7))
                {
                    // The null here stands for the absent predicate, so the receiving method has
                    // to handle a null last argument.
                    this.registerScalarStatefulCustomGenerator(narg0, narg1, narg2, narg3, narg4, narg5, narg6, null);
                }
                else
                {
                    {
                        global::Jint.Native.JsValue arg7 = (arguments[7]);
                        global::Jint.Native.Function.Function function3 = (arg7 as global::Jint.Native.Function.Function);
                        if ((function3 == null))
                        {
                            throw new System.FormatException("Assigning Property \'arg7\' must be a Function.");
                        }
                        // The metadata predicate mirrors the transform bridge: the protobuf
                        // message is converted to JS and the result must be a real boolean.
                        narg7 = new System.Func<Velletra.Comm.Comm.LiveTypes.ScalarGeneratorMetadata, bool>(delegate (Velletra.Comm.Comm.LiveTypes.ScalarGeneratorMetadata darg0)
                        {
                            global::Jint.Native.JsValue safearg0 = global::Jint.Native.JsValue.Undefined;
                            safearg0 = ProtobufConversions.ToJs(darg0, this.Engine);
                            // If the JS predicate returns a non-boolean such as undefined, Jint
                            // throws inside this delegate at call time, not at registration.
                            return Jint.JsValueExtensions.AsBoolean(global::Jint.JsValueExtensions.Call(function3, safearg0));
                        });
                    }
                    // All eight converted values reach the registration together; every earlier
                    // failure has already thrown, so the call only happens with valid function
                    // types.
                    this.registerScalarStatefulCustomGenerator(narg0, narg1, narg2, narg3, narg4, narg5, narg6, narg7);
                }
            }
            // The script receives undefined when scalar registration completes.
            return JsValue.Undefined;
        }
        
        /// <summary>
        /// Registers a string stateful generator by ID.These are user-specified in the prop definition
        /// </summary>
        /// <param name="arg0">Unique ID of the generator: Can be assigned multiple times for multiple props</param>
        /// <param name="arg1">Display label for UI</param>
        /// <param name="arg2">Description for UI</param>
        /// <param name="arg3">uiConfiguration</param>
        /// <param name="arg4">getCurrentValue</param>
        /// <param name="arg5">applyValue</param>
        /// <param name="arg6">resolveValue</param>
        /// <param name="arg7">supportsDirectMessages</param>
        private JsValue registerStringStatefulCustomGeneratorFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            int argCount = 0;
            System.String narg0 = default(System.String);
            {
                argCount = 1;
                // The string bridge repeats the scalar bridge's argument layout and differs only
                // in the result type of the resolve callback and in the metadata type.
                if ((arguments.Length == 0))
                {
                    throw new System.ArgumentException(string.Format("Insufficient Argument Count for function \'registerStringStatefulCustomGenerator(s" +
                                    "tring,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Cavrnu" +
                                    "s.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<J" +
                                    "int.Native.JsValue, Jint.Native.JsValue, string>,System.Action<Jint.Native.JsVa" +
                                    "lue>,System.Func<Velletra.Comm.Comm.LiveTypes.StringGeneratorMetadata, bool>)\' ({0}" +
                                    " provided).", arguments.Length));
                }
                // A non-string ID is again stored as null, so two calls that pass different
                // non-string IDs both register with null.
                narg0 = global::Jint.JsValueExtensions.IsString(arguments[0]) ? global::Jint.JsValueExtensions.AsString(arguments[0]) : null;
                System.String narg1 = default(System.String);
                argCount = 2;
                if ((arguments.Length <= 1))
                {
                    throw new System.ArgumentException(string.Format("Insufficient Argument Count for function \'registerStringStatefulCustomGenerator(s" +
                                    "tring,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Cavrnu" +
                                    "s.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<J" +
                                    "int.Native.JsValue, Jint.Native.JsValue, string>,System.Action<Jint.Native.JsVa" +
                                    "lue>,System.Func<Velletra.Comm.Comm.LiveTypes.StringGeneratorMetadata, bool>)\' ({0}" +
                                    " provided).", arguments.Length));
                }
                narg1 = global::Jint.JsValueExtensions.IsString(arguments[1]) ? global::Jint.JsValueExtensions.AsString(arguments[1]) : null;
                System.String narg2 = default(System.String);
                argCount = 3;
                if ((arguments.Length <= 2))
                {
                    throw new System.ArgumentException(string.Format("Insufficient Argument Count for function \'registerStringStatefulCustomGenerator(s" +
                                    "tring,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Cavrnu" +
                                    "s.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<J" +
                                    "int.Native.JsValue, Jint.Native.JsValue, string>,System.Action<Jint.Native.JsVa" +
                                    "lue>,System.Func<Velletra.Comm.Comm.LiveTypes.StringGeneratorMetadata, bool>)\' ({0}" +
                                    " provided).", arguments.Length));
                }
                narg2 = global::Jint.JsValueExtensions.IsString(arguments[2]) ? global::Jint.JsValueExtensions.AsString(arguments[2]) : null;
                global::Jint.Native.JsValue narg3 = default(global::Jint.Native.JsValue);
                argCount = 4;
                if ((arguments.Length <= 3))
                {
                    throw new System.ArgumentException(string.Format("Insufficient Argument Count for function \'registerStringStatefulCustomGenerator(s" +
                                    "tring,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Cavrnu" +
                                    "s.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<J" +
                                    "int.Native.JsValue, Jint.Native.JsValue, string>,System.Action<Jint.Native.JsVa" +
                                    "lue>,System.Func<Velletra.Comm.Comm.LiveTypes.StringGeneratorMetadata, bool>)\' ({0}" +
                                    " provided).", arguments.Length));
                }
                // The raw configuration value is forwarded without inspection.
                narg3 = arguments[3];
                System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue> narg4 = default(System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>);
                argCount = 5;
                if ((arguments.Length <= 4))
                {
                    throw new System.ArgumentException(string.Format("Insufficient Argument Count for function \'registerStringStatefulCustomGenerator(s" +
                                    "tring,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Cavrnu" +
                                    "s.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<J" +
                                    "int.Native.JsValue, Jint.Native.JsValue, string>,System.Action<Jint.Native.JsVa" +
                                    "lue>,System.Func<Velletra.Comm.Comm.LiveTypes.StringGeneratorMetadata, bool>)\' ({0}" +
                                    " provided).", arguments.Length));
                }
                {
                    global::Jint.Native.JsValue arg4 = (arguments[4]);
                    // A getCurrentValue argument that is not a Jint function is rejected with a
                    // FormatException before any delegate is built.
                    global::Jint.Native.Function.Function function = (arg4 as global::Jint.Native.Function.Function);
                    if ((function == null))
                    {
                        throw new System.FormatException("Assigning Property \'arg4\' must be a Function.");
                    }
                    // Same three-argument wrapper as in the scalar bridge: the value arguments get
                    // a null-to-undefined swap and the PropertyId is converted with this engine.
                    narg4 = new System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>(delegate (global::Jint.Native.JsValue darg0,Velletra.Comm.Prop.PropertyId darg1,Jint.Native.JsValue darg2)
                    {
                        global::Jint.Native.JsValue safearg0 = global::Jint.Native.JsValue.Undefined;
                        safearg0 = (darg0 ?? global::Jint.Native.JsValue.Undefined);
                        global::Jint.Native.JsValue safearg1 = global::Jint.Native.JsValue.Undefined;
                        // The PropertyId must be converted because the JS callback can only
                        // receive JS values.
                        safearg1 = Velletra.Comm.Prop.PropertyIdConverters.ToJs(darg1, this.Engine);
                        global::Jint.Native.JsValue safearg2 = global::Jint.Native.JsValue.Undefined;
                        safearg2 = (darg2 ?? global::Jint.Native.JsValue.Undefined);
                        return global::Jint.JsValueExtensions.Call(function, safearg0, safearg1, safearg2);
                    });
                }
                System.Func<Jint.Native.JsValue, Jint.Native.JsValue, string> narg5 = default(System.Func<Jint.Native.JsValue, Jint.Native.JsValue, string>);
                argCount = 6;
                if ((arguments.Length <= 5))
                {
                    throw new System.ArgumentException(string.Format("Insufficient Argument Count for function \'registerStringStatefulCustomGenerator(s" +
                                    "tring,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Cavrnu" +
                                    "s.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<J" +
                                    "int.Native.JsValue, Jint.Native.JsValue, string>,System.Action<Jint.Native.JsVa" +
                                    "lue>,System.Func<Velletra.Comm.Comm.LiveTypes.StringGeneratorMetadata, bool>)\' ({0}" +
                                    " provided).", arguments.Length));
                }
                {
                    global::Jint.Native.JsValue arg5 = (arguments[5]);
                    global::Jint.Native.Function.Function function1 = (arg5 as global::Jint.Native.Function.Function);
                    if ((function1 == null))
                    {
                        throw new System.FormatException("Assigning Property \'arg5\' must be a Function.");
                    }
                    // The resolve wrapper here returns a C# string and treats type mismatches more
                    // leniently than the scalar bridge does with AsNumber.
                    narg5 = new System.Func<Jint.Native.JsValue, Jint.Native.JsValue, string>(delegate (global::Jint.Native.JsValue darg0,Jint.Native.JsValue darg1)
                    {
                        global::Jint.Native.JsValue safearg0 = global::Jint.Native.JsValue.Undefined;
                        safearg0 = (darg0 ?? global::Jint.Native.JsValue.Undefined);
                        global::Jint.Native.JsValue safearg1 = global::Jint.Native.JsValue.Undefined;
                        safearg1 = (darg1 ?? global::Jint.Native.JsValue.Undefined);
                        global::Jint.Native.JsValue jsResult = global::Jint.JsValueExtensions.Call(function1, safearg0, safearg1);
                        // A non-string result is not coerced and does not throw: if the JS
                        // function returns 5, null or undefined, the delegate returns null, so the
                        // caller must expect a null result.
                        if (!global::Jint.JsValueExtensions.IsString(jsResult))
                        {
                            // The null returned here means the JS result was not a string.
                            return null;
                        }
                        else
                        {
                            // Only a real JS string reaches this branch, so AsString cannot fail
                            // on type here.
                            return global::Jint.JsValueExtensions.AsString(jsResult);
                        }
                    });
                }
                System.Action<Jint.Native.JsValue> narg6 = default(System.Action<Jint.Native.JsValue>);
                argCount = 7;
                if ((arguments.Length <= 6))
                {
                    throw new System.ArgumentException(string.Format("Insufficient Argument Count for function \'registerStringStatefulCustomGenerator(s" +
                                    "tring,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Cavrnu" +
                                    "s.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<J" +
                                    "int.Native.JsValue, Jint.Native.JsValue, string>,System.Action<Jint.Native.JsVa" +
                                    "lue>,System.Func<Velletra.Comm.Comm.LiveTypes.StringGeneratorMetadata, bool>)\' ({0}" +
                                    " provided).", arguments.Length));
                }
                {
                    global::Jint.Native.JsValue arg6 = (arguments[6]);
                    global::Jint.Native.Function.Function function2 = (arg6 as global::Jint.Native.Function.Function);
                    if ((function2 == null))
                    {
                        throw new System.FormatException("Assigning Property \'arg6\' must be a Function.");
                    }
                    // The apply callback returns nothing to .NET; any JS return value is dropped.
                    narg6 = new System.Action<Jint.Native.JsValue>(delegate (global::Jint.Native.JsValue darg0)
                    {
                        global::Jint.Native.JsValue safearg0 = global::Jint.Native.JsValue.Undefined;
                        safearg0 = (darg0 ?? global::Jint.Native.JsValue.Undefined);
                        global::Jint.JsValueExtensions.Call(function2, safearg0);
                    });
                }
                System.Func<Velletra.Comm.Comm.LiveTypes.StringGeneratorMetadata, bool> narg7 = default(System.Func<Velletra.Comm.Comm.LiveTypes.StringGeneratorMetadata, bool>);
                argCount = 8;
                // With seven arguments the optional metadata predicate is absent and null is
                // passed; an explicit undefined eighth argument still fails the function check.
                if ((arguments.Length <= 7))
                {
                    this.registerStringStatefulCustomGenerator(narg0, narg1, narg2, narg3, narg4, narg5, narg6, null);
                }
                else
                {
                    {
                        global::Jint.Native.JsValue arg7 = (arguments[7]);
                        global::Jint.Native.Function.Function function3 = (arg7 as global::Jint.Native.Function.Function);
                        if ((function3 == null))
                        {
                            throw new System.FormatException("Assigning Property \'arg7\' must be a Function.");
                        }
                        // The optional predicate gets the string generator's metadata as a
                        // converted protobuf message and must return a real boolean, or Jint
                        // throws when it is invoked.
                        narg7 = new System.Func<Velletra.Comm.Comm.LiveTypes.StringGeneratorMetadata, bool>(delegate (Velletra.Comm.Comm.LiveTypes.StringGeneratorMetadata darg0)
                        {
                            global::Jint.Native.JsValue safearg0 = global::Jint.Native.JsValue.Undefined;
                            safearg0 = ProtobufConversions.ToJs(darg0, this.Engine);
                            return Jint.JsValueExtensions.AsBoolean(global::Jint.JsValueExtensions.Call(function3, safearg0));
                        });
                    }
                    // Registration receives the eight values in the same order in which they were
                    // read from the arguments.
                    this.registerStringStatefulCustomGenerator(narg0, narg1, narg2, narg3, narg4, narg5, narg6, narg7);
                }
            }
            // String registration gives the script undefined, as the other two bridges do.
            return JsValue.Undefined;
        }
    }
}
