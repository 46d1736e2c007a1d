/*
 * Bridges script calls from the Jint engine to the generator registration methods of
 * RuntimeProperties. Each private FunctionImpl method takes the raw JsValue array a script passed,
 * checks the count, and reads the leading arguments as strings. It then wraps the script's
 * function arguments as .NET delegates and forwards everything to the matching register or
 * unregister method on this same instance. The register forms share one shape and differ only in
 * the getValue result type (double, Float4, Color4F, string, PropertyId, bool or a raw JsValue)
 * and in the metadata type given to the optional validator. The wrapped delegates call back into
 * script only when invoked later, converting values with this object's Engine, and every method
 * returns undefined to the script.
 */
#pragma warning disable IDE0060, CS1591, CA1716, CA1707

using System;

using Jint;
using Jint.Native;
using Jint.Runtime;
using Jint.Runtime.Interop;
using Jint.Native.Object;
using Jint.Native.Array;
using Jint.Native.Function;
using Jint.Native.Promise;

using Velletra.Base.Math;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm;
using Velletra.Comm.Prop;


namespace Velletra.HoloScript.Runtime.Prop
{
    public partial class RuntimeProperties : Jint.Native.Object.ObjectInstance {
/// unregisters custom generator
        private JsValue unregisterCustomGeneratorFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            // thisTruth is simply this, so the call always acts on this instance; the thisObject
            // receiver the script supplied plays no part.
            var thisTruth = this;
            string arg0 = null;
            // A call with no arguments throws ArgumentException before anything is forwarded.
            // Arguments after the first are ignored.
            if (arguments.Length==0) 
                throw new System.ArgumentException($"Insufficient Argument Count for function 'unregisterCustomGenerator(string)' ({arguments.Length} provided).");
            // Only a JS string is accepted as the id. Any other value, for example
            // unregisterCustomGenerator(7), is not coerced and becomes null.
            arg0 = arguments[0].IsString() ? arguments[0].AsString() : null;
            
            // The id is forwarded as read, null included; what a null or unknown id does is
            // decided by unregisterCustomGenerator.
            thisTruth.unregisterCustomGenerator(arg0);
            // Unregistering gives the script no result value.
            return JsValue.Undefined;
        }

/// registers custom generator
/// + metadataGeneratorId
/// + generatorName
/// + generatorDescription
/// + metadataGeneratorSampleData
/// + getValueFunction
/// + validationFunction
        private JsValue registerScalarCustomGeneratorFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            // The target of the registration is always this instance, not the script-side
            // receiver.
            var thisTruth = this;
            // argLen is read once and used only at the end, to choose between the five-argument
            // and six-argument forwarding calls.
            var argLen = arguments.Length;
            string arg0 = null;
            
            // The count checks run in order, each after the previous slot is read. A call with
            // three arguments passes the first three checks and throws at the fourth (Length <=
            // 3), reporting the full signature and the count provided. Five arguments is the
            // minimum.
            if (arguments.Length==0) 
                throw new System.ArgumentException($"Insufficient Argument Count for function 'registerScalarCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, double>,System.Func<Velletra.Comm.Comm.LiveTypes.ScalarGeneratorMetadata, bool>)' ({arguments.Length} provided).");
            // A non-string id is not converted to text: a number such as 42 becomes null rather
            // than "42".
            arg0 = arguments[0].IsString() ? arguments[0].AsString() : null;

            string arg1 = null;
            
            if (arguments.Length <= 1) 
                throw new System.ArgumentException($"Insufficient Argument Count for function 'registerScalarCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, double>,System.Func<Velletra.Comm.Comm.LiveTypes.ScalarGeneratorMetadata, bool>)' ({arguments.Length} provided).");
            // The name slot follows the same rule as the id: a string or null.
            arg1 = arguments[1].IsString() ? arguments[1].AsString() : null;

            string arg2 = null;
            
            if (arguments.Length <= 2) 
                throw new System.ArgumentException($"Insufficient Argument Count for function 'registerScalarCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, double>,System.Func<Velletra.Comm.Comm.LiveTypes.ScalarGeneratorMetadata, bool>)' ({arguments.Length} provided).");
            // The description slot follows the same rule.
            arg2 = arguments[2].IsString() ? arguments[2].AsString() : null;

            JsValue arg3 = null;
            
            if (arguments.Length <= 3) 
                throw new System.ArgumentException($"Insufficient Argument Count for function 'registerScalarCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, double>,System.Func<Velletra.Comm.Comm.LiveTypes.ScalarGeneratorMetadata, bool>)' ({arguments.Length} provided).");
            // Sample data is kept as the raw JsValue with no type check. Undefined, objects and
            // arrays all reach the registration call unchanged.
            arg3 = arguments[3];

            System.Func<JsValue, double> arg4 = null;
            
            if (arguments.Length <= 4) 
                throw new System.ArgumentException($"Insufficient Argument Count for function 'registerScalarCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, double>,System.Func<Velletra.Comm.Comm.LiveTypes.ScalarGeneratorMetadata, bool>)' ({arguments.Length} provided).");
            var arg4_local_0 = arguments[4];
            // The getValue argument must be a Jint Function. Anything else, including undefined or
            // null, throws FormatException here, so no registration is attempted.
            if (!(arg4_local_0 is Function))
                throw new FormatException("Assigning Property 'arg4' must be a Function.");

            // Only the wrapper is built here; the script function is not run now. It runs each
            // time the delegate's holder invokes it, and any exception it throws surfaces at that
            // later call site rather than during registration.
            arg4 = darg0 => {

                JsValue jarg0 = JsValue.Undefined;
                // A CLR null input is mapped to JS undefined, so the script never receives a .NET
                // null. A non-null JsValue passes through as is.
                jarg0 = darg0 ?? JsValue.Undefined;

                // The captured value is cast back to Function on each invocation. The is-check
                // above guarantees the cast succeeds.
                var res = ((Function)arg4_local_0).Call(jarg0);
                // AsNumber unwraps the script's result into the double that the scalar delegate
                // must return.
                return res.AsNumber();
            };

            System.Func<ScalarGeneratorMetadata, bool> arg5 = null;
            // The validator is optional and is examined only when a sixth argument exists. An
            // explicit sixth argument that is not a function, such as undefined, still throws
            // FormatException. Omitting the argument leaves arg5 null.
            if (arguments.Length>5){

                var arg5_local_0 = arguments[5];
                if (!(arg5_local_0 is Function))
                    throw new FormatException("Assigning Property 'arg5' must be a Function.");

                // Like getValue, this wrapper defers calling the script until the delegate is
                // invoked.
                arg5 = darg0 => {

                    JsValue jarg0 = JsValue.Undefined;
                    // Here data flows from .NET to script: the ScalarGeneratorMetadata is turned
                    // into a JS value by ProtobufConversions.ToJs with this object's Engine before
                    // the script validator sees it.
                    jarg0 = ProtobufConversions.ToJs(darg0, Engine);

                    var res = ((Function)arg5_local_0).Call(jarg0);
                    // The script's answer is read with AsBoolean and becomes the validator's
                    // verdict.
                    return res.AsBoolean();
                };
            }
            // With exactly five arguments, null is passed for the validator. With six or more,
            // arg5 holds the wrapped function and anything after the sixth argument is ignored.
            // Because arg5 is already null when only five arguments arrive, both branches agree in
            // that case.
            if(argLen==5) thisTruth.registerScalarCustomGenerator(arg0, arg1, arg2, arg3, arg4, null);
            else thisTruth.registerScalarCustomGenerator(arg0, arg1, arg2, arg3, arg4, arg5);
            // The script sees undefined whether or not a validator was supplied.
            return JsValue.Undefined;
        }

/// registers custom generator
/// + metadataGeneratorId
/// + generatorName
/// + generatorDescription
/// + metadataGeneratorSampleData
/// + getValueFunction
/// + validationFunction
        private JsValue registerVectorCustomGeneratorFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            // Same argument order and checks as the scalar form. Only the getValue result type
            // (Float4) and the metadata type (VectorGeneratorMetadata) differ.
            var thisTruth = this;
            var argLen = arguments.Length;
            string arg0 = null;
            
            if (arguments.Length==0) 
                throw new System.ArgumentException($"Insufficient Argument Count for function 'registerVectorCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Base.Math.Float4>,System.Func<Velletra.Comm.Comm.LiveTypes.VectorGeneratorMetadata, bool>)' ({arguments.Length} provided).");
            // A non-string id becomes null here too.
            arg0 = arguments[0].IsString() ? arguments[0].AsString() : null;

            string arg1 = null;
            
            if (arguments.Length <= 1) 
                throw new System.ArgumentException($"Insufficient Argument Count for function 'registerVectorCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Base.Math.Float4>,System.Func<Velletra.Comm.Comm.LiveTypes.VectorGeneratorMetadata, bool>)' ({arguments.Length} provided).");
            arg1 = arguments[1].IsString() ? arguments[1].AsString() : null;

            string arg2 = null;
            
            if (arguments.Length <= 2) 
                throw new System.ArgumentException($"Insufficient Argument Count for function 'registerVectorCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Base.Math.Float4>,System.Func<Velletra.Comm.Comm.LiveTypes.VectorGeneratorMetadata, bool>)' ({arguments.Length} provided).");
            arg2 = arguments[2].IsString() ? arguments[2].AsString() : null;

            JsValue arg3 = null;
            
            if (arguments.Length <= 3) 
                throw new System.ArgumentException($"Insufficient Argument Count for function 'registerVectorCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Base.Math.Float4>,System.Func<Velletra.Comm.Comm.LiveTypes.VectorGeneratorMetadata, bool>)' ({arguments.Length} provided).");
            // Sample data is forwarded untouched, as in every register form.
            arg3 = arguments[3];

            System.Func<JsValue, Float4> arg4 = null;
            
            if (arguments.Length <= 4) 
                throw new System.ArgumentException($"Insufficient Argument Count for function 'registerVectorCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Base.Math.Float4>,System.Func<Velletra.Comm.Comm.LiveTypes.VectorGeneratorMetadata, bool>)' ({arguments.Length} provided).");
            var arg4_local_0 = arguments[4];
            // A non-function getValue throws FormatException before any delegate is built.
            if (!(arg4_local_0 is Function))
                throw new FormatException("Assigning Property 'arg4' must be a Function.");

            arg4 = darg0 => {

                JsValue jarg0 = JsValue.Undefined;
                // A null input reaches the script as undefined.
                jarg0 = darg0 ?? JsValue.Undefined;

                var res = ((Function)arg4_local_0).Call(jarg0);
                // Float4_AutoJsConversions.FromJs builds the Float4 from the script's result using
                // this object's Engine. How a result that is not a vector is handled is left to
                // that converter.
                return Velletra.Base.Math.Float4_AutoJsConversions.FromJs(res, Engine);
            };

            System.Func<VectorGeneratorMetadata, bool> arg5 = null;
            // As before, the validator is read only when a sixth argument is present.
            if (arguments.Length>5){

                var arg5_local_0 = arguments[5];
                if (!(arg5_local_0 is Function))
                    throw new FormatException("Assigning Property 'arg5' must be a Function.");

                arg5 = darg0 => {

                    JsValue jarg0 = JsValue.Undefined;
                    // The VectorGeneratorMetadata is converted into JS in the same way as the
                    // scalar metadata.
                    jarg0 = ProtobufConversions.ToJs(darg0, Engine);

                    var res = ((Function)arg5_local_0).Call(jarg0);
                    return res.AsBoolean();
                };
            }
            // A six-argument call such as registerVectorCustomGenerator(id, name, desc, sample,
            // getValue, validate) takes the else branch and passes the wrapped validator.
            if(argLen==5) thisTruth.registerVectorCustomGenerator(arg0, arg1, arg2, arg3, arg4, null);
            else thisTruth.registerVectorCustomGenerator(arg0, arg1, arg2, arg3, arg4, arg5);
            return JsValue.Undefined;
        }

/// registers custom generator
/// + metadataGeneratorId
/// + generatorName
/// + generatorDescription
/// + metadataGeneratorSampleData
/// + getValueFunction
/// + validationFunction
        private JsValue registerColorCustomGeneratorFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            // Mirrors the vector form, with Color4F as the getValue result and
            // ColorGeneratorMetadata for the validator.
            var thisTruth = this;
            var argLen = arguments.Length;
            string arg0 = null;
            
            if (arguments.Length==0) 
                throw new System.ArgumentException($"Insufficient Argument Count for function 'registerColorCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Base.Math.Color4F>,System.Func<Velletra.Comm.Comm.LiveTypes.ColorGeneratorMetadata, bool>)' ({arguments.Length} provided).");
            arg0 = arguments[0].IsString() ? arguments[0].AsString() : null;

            string arg1 = null;
            
            if (arguments.Length <= 1) 
                throw new System.ArgumentException($"Insufficient Argument Count for function 'registerColorCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Base.Math.Color4F>,System.Func<Velletra.Comm.Comm.LiveTypes.ColorGeneratorMetadata, bool>)' ({arguments.Length} provided).");
            arg1 = arguments[1].IsString() ? arguments[1].AsString() : null;

            string arg2 = null;
            
            if (arguments.Length <= 2) 
                throw new System.ArgumentException($"Insufficient Argument Count for function 'registerColorCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Base.Math.Color4F>,System.Func<Velletra.Comm.Comm.LiveTypes.ColorGeneratorMetadata, bool>)' ({arguments.Length} provided).");
            arg2 = arguments[2].IsString() ? arguments[2].AsString() : null;

            JsValue arg3 = null;
            
            if (arguments.Length <= 3) 
                throw new System.ArgumentException($"Insufficient Argument Count for function 'registerColorCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Base.Math.Color4F>,System.Func<Velletra.Comm.Comm.LiveTypes.ColorGeneratorMetadata, bool>)' ({arguments.Length} provided).");
            // The raw sample value is kept without inspection.
            arg3 = arguments[3];

            System.Func<JsValue, Color4F> arg4 = null;
            
            if (arguments.Length <= 4) 
                throw new System.ArgumentException($"Insufficient Argument Count for function 'registerColorCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Base.Math.Color4F>,System.Func<Velletra.Comm.Comm.LiveTypes.ColorGeneratorMetadata, bool>)' ({arguments.Length} provided).");
            var arg4_local_0 = arguments[4];
            // The getValue slot must hold a Function object, or the call fails with
            // FormatException.
            if (!(arg4_local_0 is Function))
                throw new FormatException("Assigning Property 'arg4' must be a Function.");

            arg4 = darg0 => {

                JsValue jarg0 = JsValue.Undefined;
                // A CLR null is turned into undefined before the script call.
                jarg0 = darg0 ?? JsValue.Undefined;

                var res = ((Function)arg4_local_0).Call(jarg0);
                // Color4F_AutoJsConversions.FromJs converts the script's result into a Color4F,
                // again with this object's Engine.
                return Velletra.Base.Math.Color4F_AutoJsConversions.FromJs(res, Engine);
            };

            System.Func<ColorGeneratorMetadata, bool> arg5 = null;
            if (arguments.Length>5){

                var arg5_local_0 = arguments[5];
                if (!(arg5_local_0 is Function))
                    throw new FormatException("Assigning Property 'arg5' must be a Function.");

                arg5 = darg0 => {

                    JsValue jarg0 = JsValue.Undefined;
                    // The color metadata reaches the script validator through
                    // ProtobufConversions.ToJs.
                    jarg0 = ProtobufConversions.ToJs(darg0, Engine);

                    var res = ((Function)arg5_local_0).Call(jarg0);
                    return res.AsBoolean();
                };
            }
            // Five arguments register without a validator; six or more pass the wrapped one.
            if(argLen==5) thisTruth.registerColorCustomGenerator(arg0, arg1, arg2, arg3, arg4, null);
            else thisTruth.registerColorCustomGenerator(arg0, arg1, arg2, arg3, arg4, arg5);
            return JsValue.Undefined;
        }

/// registers custom generator
/// + metadataGeneratorId
/// + generatorName
/// + generatorDescription
/// + metadataGeneratorSampleData
/// + getValueFunction
/// + validationFunction
        private JsValue registerStringCustomGeneratorFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            // Same flow as the other forms; here getValue must yield a string.
            var thisTruth = this;
            var argLen = arguments.Length;
            string arg0 = null;
            
            if (arguments.Length==0) 
                throw new System.ArgumentException($"Insufficient Argument Count for function 'registerStringCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, string>,System.Func<Velletra.Comm.Comm.LiveTypes.StringGeneratorMetadata, bool>)' ({arguments.Length} provided).");
            arg0 = arguments[0].IsString() ? arguments[0].AsString() : null;

            string arg1 = null;
            
            if (arguments.Length <= 1) 
                throw new System.ArgumentException($"Insufficient Argument Count for function 'registerStringCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, string>,System.Func<Velletra.Comm.Comm.LiveTypes.StringGeneratorMetadata, bool>)' ({arguments.Length} provided).");
            arg1 = arguments[1].IsString() ? arguments[1].AsString() : null;

            string arg2 = null;
            
            if (arguments.Length <= 2) 
                throw new System.ArgumentException($"Insufficient Argument Count for function 'registerStringCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, string>,System.Func<Velletra.Comm.Comm.LiveTypes.StringGeneratorMetadata, bool>)' ({arguments.Length} provided).");
            arg2 = arguments[2].IsString() ? arguments[2].AsString() : null;

            JsValue arg3 = null;
            
            if (arguments.Length <= 3) 
                throw new System.ArgumentException($"Insufficient Argument Count for function 'registerStringCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, string>,System.Func<Velletra.Comm.Comm.LiveTypes.StringGeneratorMetadata, bool>)' ({arguments.Length} provided).");
            // The sample value is forwarded as the raw JsValue.
            arg3 = arguments[3];

            System.Func<JsValue, string> arg4 = null;
            
            if (arguments.Length <= 4) 
                throw new System.ArgumentException($"Insufficient Argument Count for function 'registerStringCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, string>,System.Func<Velletra.Comm.Comm.LiveTypes.StringGeneratorMetadata, bool>)' ({arguments.Length} provided).");
            var arg4_local_0 = arguments[4];
            if (!(arg4_local_0 is Function))
                throw new FormatException("Assigning Property 'arg4' must be a Function.");

            arg4 = darg0 => {

                JsValue jarg0 = JsValue.Undefined;
                // Null input is mapped to undefined, as in the other getValue wrappers.
                jarg0 = darg0 ?? JsValue.Undefined;

                var res = ((Function)arg4_local_0).Call(jarg0);
                // AsString unwraps the script's result into the string the delegate returns.
                return res.AsString();
            };

            System.Func<StringGeneratorMetadata, bool> arg5 = null;
            if (arguments.Length>5){

                var arg5_local_0 = arguments[5];
                if (!(arg5_local_0 is Function))
                    throw new FormatException("Assigning Property 'arg5' must be a Function.");

                arg5 = darg0 => {

                    JsValue jarg0 = JsValue.Undefined;
                    // The StringGeneratorMetadata is converted for the script with this object's
                    // Engine.
                    jarg0 = ProtobufConversions.ToJs(darg0, Engine);

                    var res = ((Function)arg5_local_0).Call(jarg0);
                    return res.AsBoolean();
                };
            }
            // argLen chooses the forwarding call exactly as in the other forms.
            if(argLen==5) thisTruth.registerStringCustomGenerator(arg0, arg1, arg2, arg3, arg4, null);
            else thisTruth.registerStringCustomGenerator(arg0, arg1, arg2, arg3, arg4, arg5);
            return JsValue.Undefined;
        }

/// registers custom generator
/// + metadataGeneratorId
/// + generatorName
/// + generatorDescription
/// + metadataGeneratorSampleData
/// + getValueFunction
/// + validationFunction
        private JsValue registerLinkCustomGeneratorFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            // Same flow as the other forms; getValue results become PropertyId values, and the
            // validator receives LinkGeneratorMetadata.
            var thisTruth = this;
            var argLen = arguments.Length;
            string arg0 = null;
            
            if (arguments.Length==0) 
                throw new System.ArgumentException($"Insufficient Argument Count for function 'registerLinkCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId>,System.Func<Velletra.Comm.Comm.LiveTypes.LinkGeneratorMetadata, bool>)' ({arguments.Length} provided).");
            arg0 = arguments[0].IsString() ? arguments[0].AsString() : null;

            string arg1 = null;
            
            if (arguments.Length <= 1) 
                throw new System.ArgumentException($"Insufficient Argument Count for function 'registerLinkCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId>,System.Func<Velletra.Comm.Comm.LiveTypes.LinkGeneratorMetadata, bool>)' ({arguments.Length} provided).");
            arg1 = arguments[1].IsString() ? arguments[1].AsString() : null;

            string arg2 = null;
            
            if (arguments.Length <= 2) 
                throw new System.ArgumentException($"Insufficient Argument Count for function 'registerLinkCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId>,System.Func<Velletra.Comm.Comm.LiveTypes.LinkGeneratorMetadata, bool>)' ({arguments.Length} provided).");
            arg2 = arguments[2].IsString() ? arguments[2].AsString() : null;

            JsValue arg3 = null;
            
            if (arguments.Length <= 3) 
                throw new System.ArgumentException($"Insufficient Argument Count for function 'registerLinkCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId>,System.Func<Velletra.Comm.Comm.LiveTypes.LinkGeneratorMetadata, bool>)' ({arguments.Length} provided).");
            // Sample data is forwarded unchanged.
            arg3 = arguments[3];

            System.Func<JsValue, PropertyId> arg4 = null;
            
            if (arguments.Length <= 4) 
                throw new System.ArgumentException($"Insufficient Argument Count for function 'registerLinkCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId>,System.Func<Velletra.Comm.Comm.LiveTypes.LinkGeneratorMetadata, bool>)' ({arguments.Length} provided).");
            var arg4_local_0 = arguments[4];
            if (!(arg4_local_0 is Function))
                throw new FormatException("Assigning Property 'arg4' must be a Function.");

            arg4 = darg0 => {

                JsValue jarg0 = JsValue.Undefined;
                // Null input becomes undefined before the script sees it.
                jarg0 = darg0 ?? JsValue.Undefined;

                var res = ((Function)arg4_local_0).Call(jarg0);
                // PropertyIdConverters.FromJs turns the script's result into a PropertyId. Unlike
                // the vector and color converters, it is given no Engine.
                return PropertyIdConverters.FromJs(res);
            };

            System.Func<LinkGeneratorMetadata, bool> arg5 = null;
            if (arguments.Length>5){

                var arg5_local_0 = arguments[5];
                if (!(arg5_local_0 is Function))
                    throw new FormatException("Assigning Property 'arg5' must be a Function.");

                arg5 = darg0 => {

                    JsValue jarg0 = JsValue.Undefined;
                    // The link metadata is converted to JS with ProtobufConversions.ToJs, as for
                    // the other types.
                    jarg0 = ProtobufConversions.ToJs(darg0, Engine);

                    var res = ((Function)arg5_local_0).Call(jarg0);
                    return res.AsBoolean();
                };
            }
            // As elsewhere, the validator is null for a five-argument call.
            if(argLen==5) thisTruth.registerLinkCustomGenerator(arg0, arg1, arg2, arg3, arg4, null);
            else thisTruth.registerLinkCustomGenerator(arg0, arg1, arg2, arg3, arg4, arg5);
            return JsValue.Undefined;
        }

/// registers custom generator
/// + metadataGeneratorId
/// + generatorName
/// + generatorDescription
/// + metadataGeneratorSampleData
/// + getValueFunction
/// + validationFunction
        private JsValue registerBooleanCustomGeneratorFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            // Same flow as the other forms. This is the one form in which the getValue and
            // validator delegates both return bool, each read with AsBoolean.
            var thisTruth = this;
            var argLen = arguments.Length;
            string arg0 = null;
            
            if (arguments.Length==0) 
                throw new System.ArgumentException($"Insufficient Argument Count for function 'registerBooleanCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, bool>,System.Func<Velletra.Comm.Comm.LiveTypes.BooleanGeneratorMetadata, bool>)' ({arguments.Length} provided).");
            arg0 = arguments[0].IsString() ? arguments[0].AsString() : null;

            string arg1 = null;
            
            if (arguments.Length <= 1) 
                throw new System.ArgumentException($"Insufficient Argument Count for function 'registerBooleanCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, bool>,System.Func<Velletra.Comm.Comm.LiveTypes.BooleanGeneratorMetadata, bool>)' ({arguments.Length} provided).");
            arg1 = arguments[1].IsString() ? arguments[1].AsString() : null;

            string arg2 = null;
            
            if (arguments.Length <= 2) 
                throw new System.ArgumentException($"Insufficient Argument Count for function 'registerBooleanCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, bool>,System.Func<Velletra.Comm.Comm.LiveTypes.BooleanGeneratorMetadata, bool>)' ({arguments.Length} provided).");
            arg2 = arguments[2].IsString() ? arguments[2].AsString() : null;

            JsValue arg3 = null;
            
            if (arguments.Length <= 3) 
                throw new System.ArgumentException($"Insufficient Argument Count for function 'registerBooleanCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, bool>,System.Func<Velletra.Comm.Comm.LiveTypes.BooleanGeneratorMetadata, bool>)' ({arguments.Length} provided).");
            // The raw sample value passes through unchecked.
            arg3 = arguments[3];

            System.Func<JsValue, bool> arg4 = null;
            
            if (arguments.Length <= 4) 
                throw new System.ArgumentException($"Insufficient Argument Count for function 'registerBooleanCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, bool>,System.Func<Velletra.Comm.Comm.LiveTypes.BooleanGeneratorMetadata, bool>)' ({arguments.Length} provided).");
            var arg4_local_0 = arguments[4];
            if (!(arg4_local_0 is Function))
                throw new FormatException("Assigning Property 'arg4' must be a Function.");

            arg4 = darg0 => {

                JsValue jarg0 = JsValue.Undefined;
                // Null input is passed to the script as undefined.
                jarg0 = darg0 ?? JsValue.Undefined;

                var res = ((Function)arg4_local_0).Call(jarg0);
                // The getValue result is read with AsBoolean, just as the validator's verdict is.
                return res.AsBoolean();
            };

            System.Func<BooleanGeneratorMetadata, bool> arg5 = null;
            if (arguments.Length>5){

                var arg5_local_0 = arguments[5];
                if (!(arg5_local_0 is Function))
                    throw new FormatException("Assigning Property 'arg5' must be a Function.");

                arg5 = darg0 => {

                    JsValue jarg0 = JsValue.Undefined;
                    // The BooleanGeneratorMetadata reaches the validator as a converted JS value.
                    jarg0 = ProtobufConversions.ToJs(darg0, Engine);

                    var res = ((Function)arg5_local_0).Call(jarg0);
                    return res.AsBoolean();
                };
            }
            // Forwarding follows the same five-or-more-arguments rule.
            if(argLen==5) thisTruth.registerBooleanCustomGenerator(arg0, arg1, arg2, arg3, arg4, null);
            else thisTruth.registerBooleanCustomGenerator(arg0, arg1, arg2, arg3, arg4, arg5);
            return JsValue.Undefined;
        }

/// registers custom generator
/// + metadataGeneratorId
/// + generatorName
/// + generatorDescription
/// + metadataGeneratorSampleData
/// + getValueFunction
/// + validationFunction
        private JsValue registerJsonCustomGeneratorFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            // Same flow as the other forms; getValue hands back the script's JsValue without
            // conversion.
            var thisTruth = this;
            var argLen = arguments.Length;
            string arg0 = null;
            
            if (arguments.Length==0) 
                throw new System.ArgumentException($"Insufficient Argument Count for function 'registerJsonCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.JsonGeneratorMetadata, bool>)' ({arguments.Length} provided).");
            arg0 = arguments[0].IsString() ? arguments[0].AsString() : null;

            string arg1 = null;
            
            if (arguments.Length <= 1) 
                throw new System.ArgumentException($"Insufficient Argument Count for function 'registerJsonCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.JsonGeneratorMetadata, bool>)' ({arguments.Length} provided).");
            arg1 = arguments[1].IsString() ? arguments[1].AsString() : null;

            string arg2 = null;
            
            if (arguments.Length <= 2) 
                throw new System.ArgumentException($"Insufficient Argument Count for function 'registerJsonCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.JsonGeneratorMetadata, bool>)' ({arguments.Length} provided).");
            arg2 = arguments[2].IsString() ? arguments[2].AsString() : null;

            JsValue arg3 = null;
            
            if (arguments.Length <= 3) 
                throw new System.ArgumentException($"Insufficient Argument Count for function 'registerJsonCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.JsonGeneratorMetadata, bool>)' ({arguments.Length} provided).");
            // The sample data stays a JsValue, matching the JSON-typed result.
            arg3 = arguments[3];

            System.Func<JsValue, JsValue> arg4 = null;
            
            if (arguments.Length <= 4) 
                throw new System.ArgumentException($"Insufficient Argument Count for function 'registerJsonCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.JsonGeneratorMetadata, bool>)' ({arguments.Length} provided).");
            var arg4_local_0 = arguments[4];
            if (!(arg4_local_0 is Function))
                throw new FormatException("Assigning Property 'arg4' must be a Function.");

            arg4 = darg0 => {

                JsValue jarg0 = JsValue.Undefined;
                // A null input is again mapped to undefined.
                jarg0 = darg0 ?? JsValue.Undefined;

                var res = ((Function)arg4_local_0).Call(jarg0);
                // The result is returned as is, so any JS value, undefined included, reaches
                // whatever invokes this delegate.
                return res;
            };

            System.Func<JsonGeneratorMetadata, bool> arg5 = null;
            if (arguments.Length>5){

                var arg5_local_0 = arguments[5];
                if (!(arg5_local_0 is Function))
                    throw new FormatException("Assigning Property 'arg5' must be a Function.");

                arg5 = darg0 => {

                    JsValue jarg0 = JsValue.Undefined;
                    // JsonGeneratorMetadata is converted through ProtobufConversions.ToJs, like
                    // every other metadata type here.
                    jarg0 = ProtobufConversions.ToJs(darg0, Engine);

                    var res = ((Function)arg5_local_0).Call(jarg0);
                    return res.AsBoolean();
                };
            }
            // With exactly five arguments no validator is registered; with a sixth argument the
            // wrapped function is passed on.
            if(argLen==5) thisTruth.registerJsonCustomGenerator(arg0, arg1, arg2, arg3, arg4, null);
            else thisTruth.registerJsonCustomGenerator(arg0, arg1, arg2, arg3, arg4, arg5);
            // Registration returns undefined to the script, as every method here does.
            return JsValue.Undefined;
        }
    }
}
