/*
 * Exposes three script-callable functions that turn a Jint argument array into typed .NET values
 * and forward them to the matching register...StatefulCustomGenerator method on the same instance,
 * for link, vector and color generators. All three follow one path. The first three arguments
 * become strings or null, and the fourth passes through unchanged. The fifth to seventh must be
 * JavaScript functions and are wrapped in .NET delegates, and an optional eighth function becomes
 * a metadata predicate. The wrappers convert values both ways using this instance's Engine, so
 * script code runs only when those delegates are later invoked. Each function returns undefined to
 * the script.
 */
using System;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop;
using Jint;
using Jint.Native;
using Jint.Native.Function;
using Jint.Native.Object;
using Velletra.Base.Math;

namespace Velletra.HoloScript.Runtime.Prop
{

    public partial class RuntimeProperties : ObjectInstance
    {
        /// <summary>
        /// Needs at least seven arguments and reads at most eight; anything past the eighth is
        /// ignored. Checks and conversions alternate slot by slot, so the first problem found wins.
        /// With five arguments, the check before arg5 throws ArgumentException reporting "(5
        /// provided)". With five arguments and a non-function in slot 4, the FormatException for
        /// arg4 is thrown first instead.
        /// </summary>
        private JsValue registerLinkStatefulCustomGeneratorFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var self = this;

            // index records how far argument processing got. It reaches 7 once the seven required
            // arguments are converted and 8 only when an eighth function is supplied. The switch
            // at the end chooses the call from it.
            int index = 0;

            #region Argument processing
            index = 1;
            // Each guard tests the length before its slot is read, so arguments[n] is never
            // indexed out of range. The message spells out the full .NET signature of the target
            // overload and the count that was given.
            if (arguments.Length == 0) throw new ArgumentException(string.Format("Insufficient Argument Count for function 'registerLinkStatefulCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Jint.Native.JsValue, Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId>,System.Action<Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.LinkGeneratorMetadata, bool>)' ({0} provided).", arguments.Length));
            // A non-string value such as a number, object or undefined is not stringified. It
            // becomes null, so the target receives null here rather than the script getting an
            // error.
            var arg0 = arguments.Length > 0 ? (arguments[0].IsString() ? arguments[0].AsString() : null) : null;
            index = 2;
            if (arguments.Length <= 1) throw new ArgumentException(string.Format("Insufficient Argument Count for function 'registerLinkStatefulCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Jint.Native.JsValue, Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId>,System.Action<Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.LinkGeneratorMetadata, bool>)' ({0} provided).", arguments.Length));
            var arg1 = arguments.Length > 1 ? (arguments[1].IsString() ? arguments[1].AsString() : null) : null;
            index = 3;
            if (arguments.Length <= 2) throw new ArgumentException(string.Format("Insufficient Argument Count for function 'registerLinkStatefulCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Jint.Native.JsValue, Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId>,System.Action<Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.LinkGeneratorMetadata, bool>)' ({0} provided).", arguments.Length));
            var arg2 = arguments.Length > 2 ? (arguments[2].IsString() ? arguments[2].AsString() : null) : null;
            index = 4;
            if (arguments.Length <= 3) throw new ArgumentException(string.Format("Insufficient Argument Count for function 'registerLinkStatefulCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Jint.Native.JsValue, Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId>,System.Action<Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.LinkGeneratorMetadata, bool>)' ({0} provided).", arguments.Length));
            // Forwarded as the raw JsValue with no conversion or type check, so any script value,
            // including undefined or an object, is accepted in this slot.
            var arg3 = arguments.Length > 3 ? arguments[3] : Undefined;
            index = 5;
            if (arguments.Length <= 4) throw new ArgumentException(string.Format("Insufficient Argument Count for function 'registerLinkStatefulCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Jint.Native.JsValue, Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId>,System.Action<Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.LinkGeneratorMetadata, bool>)' ({0} provided).", arguments.Length));
            // The as-cast yields null for any value that is not a Jint Function, such as
            // undefined, null or a plain object. The next line turns that into a FormatException
            // naming the slot.
            JsValue func4 = arguments[4] as Function;
            if (func4 == null) throw new FormatException("Assigning Property 'arg4' must be a Function.");
            // Wraps the script function as a delegate taking (JsValue, PropertyId, JsValue). Null
            // JsValues are replaced by Undefined, and the PropertyId becomes a script value
            // through PropertyIdConverters.ToJs with this instance's Engine. The script's return
            // value is handed back as a JsValue without conversion.
            var arg4 = (Func<JsValue, PropertyId, JsValue, JsValue>)((JsValue darg0, PropertyId darg1, JsValue darg2) =>
            { var rarg0 = darg0 ?? Undefined; var rarg1 = PropertyIdConverters.ToJs(darg1, Engine); var rarg2 = darg2 ?? Undefined; return JsValueExtensions.Call(func4, new JsValue[] { rarg0, rarg1, rarg2 }); });
            index = 6;
            if (arguments.Length <= 5) throw new ArgumentException(string.Format("Insufficient Argument Count for function 'registerLinkStatefulCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Jint.Native.JsValue, Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId>,System.Action<Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.LinkGeneratorMetadata, bool>)' ({0} provided).", arguments.Length));
            // The delegates close over func4 to func7 and Engine, so the script functions stay
            // reachable for as long as the delegates are held.
            JsValue func5 = arguments[5] as Function;
            if (func5 == null) throw new FormatException("Assigning Property 'arg5' must be a Function.");
            // This callback must yield a PropertyId. Its two inputs go in with null mapped to
            // Undefined, and whatever the script returns goes through PropertyIdConverters.FromJs
            // on every call, so it must be something that converter accepts.
            var arg5 = (Func<JsValue, JsValue, PropertyId>)((JsValue darg0, JsValue darg1) =>
            { var rarg0 = darg0 ?? Undefined; var rarg1 = darg1 ?? Undefined; return PropertyIdConverters.FromJs(JsValueExtensions.Call(func5, new JsValue[] { rarg0, rarg1 })); });
            index = 7;
            if (arguments.Length <= 6) throw new ArgumentException(string.Format("Insufficient Argument Count for function 'registerLinkStatefulCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Jint.Native.JsValue, Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId>,System.Action<Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.LinkGeneratorMetadata, bool>)' ({0} provided).", arguments.Length));
            JsValue func6 = arguments[6] as Function;
            if (func6 == null) throw new FormatException("Assigning Property 'arg6' must be a Function.");
            // Callback with no result: its one value is passed to the script function, with null
            // becoming Undefined, and the script's return value is discarded.
            var arg6 = (Action<JsValue>)((JsValue darg0) =>
            { var rarg0 = darg0 ?? Undefined; JsValueExtensions.Call(func6, new JsValue[] { rarg0 }); });
            // Stays null when exactly seven arguments are given. In that case the switch passes
            // null explicitly anyway.
            Func<LinkGeneratorMetadata, bool> arg7 = null;
            if (arguments.Length > 7)
            {
                JsValue func7 = arguments[7] as Function;
                // An eighth argument that is present but not a function, including an explicit
                // undefined, is rejected with FormatException rather than treated as omitted.
                if (func7 == null) throw new FormatException("Assigning Property 'arg7' must be a Function.");
                // The metadata is converted to a script value with ProtobufConversions.ToJs. The
                // script's result is read with AsBoolean, so the function should return a real
                // boolean rather than a merely truthy value such as 1 or a non-empty string.
                arg7 = (LinkGeneratorMetadata darg0) =>
                { var rarg0 = ProtobufConversions.ToJs(darg0, Engine); return JsValueExtensions.Call(func7, new JsValue[] { rarg0 }).AsBoolean(); };
                // The only path that moves index past 7, marking that the predicate was supplied.
                index = 8;
            }
            #endregion
            // Every guard above throws on a short list, so index is 7 or 8 here. Seven arguments
            // leave it at 7 and take the first branch with a null predicate. Eight or more set it
            // to 8 and take the default branch with the wrapped predicate.
            switch (index)
            {
                case 7: self.registerLinkStatefulCustomGenerator(arg0, arg1, arg2, arg3, arg4, arg5, arg6, null); break;
                default: self.registerLinkStatefulCustomGenerator(arg0, arg1, arg2, arg3, arg4, arg5, arg6, arg7); break;
            }
            // Registration gives the script no result value; an exception from the target call
            // propagates out of this function instead.
            return Undefined;
        }

        /// <summary>
        /// Same argument contract as the link variant. It differs only in the fifth function's
        /// return, which must convert to a Float4, and in the predicate, which receives
        /// VectorGeneratorMetadata.
        /// </summary>
        private JsValue registerVectorStatefulCustomGeneratorFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var self = this;

            int index = 0;

            #region Argument processing
            index = 1;
            if (arguments.Length == 0) throw new ArgumentException(string.Format("Insufficient Argument Count for function 'registerVectorStatefulCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Jint.Native.JsValue, Jint.Native.JsValue, Velletra.Base.Math.Float4>,System.Action<Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.VectorGeneratorMetadata, bool>)' ({0} provided).", arguments.Length));
            // As in the link variant, a non-string value in any of the first three slots reaches
            // the target as null rather than raising an error.
            var arg0 = arguments.Length > 0 ? (arguments[0].IsString() ? arguments[0].AsString() : null) : null;
            index = 2;
            if (arguments.Length <= 1) throw new ArgumentException(string.Format("Insufficient Argument Count for function 'registerVectorStatefulCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Jint.Native.JsValue, Jint.Native.JsValue, Velletra.Base.Math.Float4>,System.Action<Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.VectorGeneratorMetadata, bool>)' ({0} provided).", arguments.Length));
            var arg1 = arguments.Length > 1 ? (arguments[1].IsString() ? arguments[1].AsString() : null) : null;
            index = 3;
            if (arguments.Length <= 2) throw new ArgumentException(string.Format("Insufficient Argument Count for function 'registerVectorStatefulCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Jint.Native.JsValue, Jint.Native.JsValue, Velletra.Base.Math.Float4>,System.Action<Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.VectorGeneratorMetadata, bool>)' ({0} provided).", arguments.Length));
            var arg2 = arguments.Length > 2 ? (arguments[2].IsString() ? arguments[2].AsString() : null) : null;
            index = 4;
            if (arguments.Length <= 3) throw new ArgumentException(string.Format("Insufficient Argument Count for function 'registerVectorStatefulCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Jint.Native.JsValue, Jint.Native.JsValue, Velletra.Base.Math.Float4>,System.Action<Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.VectorGeneratorMetadata, bool>)' ({0} provided).", arguments.Length));
            // The fourth slot is passed through as an unconverted JsValue, the same as in the link
            // variant.
            var arg3 = arguments.Length > 3 ? arguments[3] : Undefined;
            index = 5;
            if (arguments.Length <= 4) throw new ArgumentException(string.Format("Insufficient Argument Count for function 'registerVectorStatefulCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Jint.Native.JsValue, Jint.Native.JsValue, Velletra.Base.Math.Float4>,System.Action<Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.VectorGeneratorMetadata, bool>)' ({0} provided).", arguments.Length));
            JsValue func4 = arguments[4] as Function;
            if (func4 == null) throw new FormatException("Assigning Property 'arg4' must be a Function.");
            // The first callback has the same (JsValue, PropertyId, JsValue) shape and conversions
            // in all three variants; only the value and predicate callbacks depend on the
            // generator kind.
            var arg4 = (Func<JsValue, PropertyId, JsValue, JsValue>)((JsValue darg0, PropertyId darg1, JsValue darg2) =>
            { var rarg0 = darg0 ?? Undefined; var rarg1 = PropertyIdConverters.ToJs(darg1, Engine); var rarg2 = darg2 ?? Undefined; return JsValueExtensions.Call(func4, new JsValue[] { rarg0, rarg1, rarg2 }); });
            index = 6;
            if (arguments.Length <= 5) throw new ArgumentException(string.Format("Insufficient Argument Count for function 'registerVectorStatefulCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Jint.Native.JsValue, Jint.Native.JsValue, Velletra.Base.Math.Float4>,System.Action<Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.VectorGeneratorMetadata, bool>)' ({0} provided).", arguments.Length));
            JsValue func5 = arguments[5] as Function;
            if (func5 == null) throw new FormatException("Assigning Property 'arg5' must be a Function.");
            // The script's return is converted to a Float4 by Float4_AutoJsConversions.FromJs with
            // this Engine. The conversion runs on each invocation of the delegate, not at
            // registration, so a bad return surfaces only when the generator is used.
            var arg5 = (Func<JsValue, JsValue, Float4>)((JsValue darg0, JsValue darg1) =>
            { var rarg0 = darg0 ?? Undefined; var rarg1 = darg1 ?? Undefined; return Float4_AutoJsConversions.FromJs(JsValueExtensions.Call(func5, new JsValue[] { rarg0, rarg1 }), Engine); });
            index = 7;
            if (arguments.Length <= 6) throw new ArgumentException(string.Format("Insufficient Argument Count for function 'registerVectorStatefulCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Jint.Native.JsValue, Jint.Native.JsValue, Velletra.Base.Math.Float4>,System.Action<Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.VectorGeneratorMetadata, bool>)' ({0} provided).", arguments.Length));
            JsValue func6 = arguments[6] as Function;
            if (func6 == null) throw new FormatException("Assigning Property 'arg6' must be a Function.");
            // Return value of the script function is ignored, with null input mapped to Undefined.
            var arg6 = (Action<JsValue>)((JsValue darg0) =>
            { var rarg0 = darg0 ?? Undefined; JsValueExtensions.Call(func6, new JsValue[] { rarg0 }); });
            // Null unless an eighth argument is present and is a function.
            Func<VectorGeneratorMetadata, bool> arg7 = null;
            if (arguments.Length > 7)
            {
                JsValue func7 = arguments[7] as Function;
                if (func7 == null) throw new FormatException("Assigning Property 'arg7' must be a Function.");
                // VectorGeneratorMetadata takes the same ProtobufConversions.ToJs path as the link
                // metadata, and the result again goes through AsBoolean.
                arg7 = (VectorGeneratorMetadata darg0) =>
                { var rarg0 = ProtobufConversions.ToJs(darg0, Engine); return JsValueExtensions.Call(func7, new JsValue[] { rarg0 }).AsBoolean(); };
                index = 8;
            }
            #endregion
            // Seven arguments select the null-predicate branch; eight or more, with the eighth a
            // function, select the default branch.
            switch (index)
            {
                case 7: self.registerVectorStatefulCustomGenerator(arg0, arg1, arg2, arg3, arg4, arg5, arg6, null); break;
                default: self.registerVectorStatefulCustomGenerator(arg0, arg1, arg2, arg3, arg4, arg5, arg6, arg7); break;
            }
            return Undefined;
        }

        /// <summary>
        /// Color variant with argument handling identical to the other two. Its value callback must
        /// yield a Color4F and its predicate receives ColorGeneratorMetadata.
        /// </summary>
        private JsValue registerColorStatefulCustomGeneratorFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            var self = this;

            int index = 0;

            #region Argument processing
            index = 1;
            if (arguments.Length == 0) throw new ArgumentException(string.Format("Insufficient Argument Count for function 'registerColorStatefulCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Jint.Native.JsValue, Jint.Native.JsValue, Velletra.Base.Math.Color4F>,System.Action<Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.ColorGeneratorMetadata, bool>)' ({0} provided).", arguments.Length));
            // A non-string value in any of the first three slots becomes null here too.
            var arg0 = arguments.Length > 0 ? (arguments[0].IsString() ? arguments[0].AsString() : null) : null;
            index = 2;
            if (arguments.Length <= 1) throw new ArgumentException(string.Format("Insufficient Argument Count for function 'registerColorStatefulCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Jint.Native.JsValue, Jint.Native.JsValue, Velletra.Base.Math.Color4F>,System.Action<Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.ColorGeneratorMetadata, bool>)' ({0} provided).", arguments.Length));
            var arg1 = arguments.Length > 1 ? (arguments[1].IsString() ? arguments[1].AsString() : null) : null;
            index = 3;
            if (arguments.Length <= 2) throw new ArgumentException(string.Format("Insufficient Argument Count for function 'registerColorStatefulCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Jint.Native.JsValue, Jint.Native.JsValue, Velletra.Base.Math.Color4F>,System.Action<Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.ColorGeneratorMetadata, bool>)' ({0} provided).", arguments.Length));
            var arg2 = arguments.Length > 2 ? (arguments[2].IsString() ? arguments[2].AsString() : null) : null;
            index = 4;
            if (arguments.Length <= 3) throw new ArgumentException(string.Format("Insufficient Argument Count for function 'registerColorStatefulCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Jint.Native.JsValue, Jint.Native.JsValue, Velletra.Base.Math.Color4F>,System.Action<Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.ColorGeneratorMetadata, bool>)' ({0} provided).", arguments.Length));
            var arg3 = arguments.Length > 3 ? arguments[3] : Undefined;
            index = 5;
            if (arguments.Length <= 4) throw new ArgumentException(string.Format("Insufficient Argument Count for function 'registerColorStatefulCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Jint.Native.JsValue, Jint.Native.JsValue, Velletra.Base.Math.Color4F>,System.Action<Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.ColorGeneratorMetadata, bool>)' ({0} provided).", arguments.Length));
            JsValue func4 = arguments[4] as Function;
            if (func4 == null) throw new FormatException("Assigning Property 'arg4' must be a Function.");
            // Null JsValues become Undefined and the PropertyId is converted with
            // PropertyIdConverters.ToJs before the script runs, exactly as in the other variants.
            var arg4 = (Func<JsValue, PropertyId, JsValue, JsValue>)((JsValue darg0, PropertyId darg1, JsValue darg2) =>
            { var rarg0 = darg0 ?? Undefined; var rarg1 = PropertyIdConverters.ToJs(darg1, Engine); var rarg2 = darg2 ?? Undefined; return JsValueExtensions.Call(func4, new JsValue[] { rarg0, rarg1, rarg2 }); });
            index = 6;
            if (arguments.Length <= 5) throw new ArgumentException(string.Format("Insufficient Argument Count for function 'registerColorStatefulCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Jint.Native.JsValue, Jint.Native.JsValue, Velletra.Base.Math.Color4F>,System.Action<Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.ColorGeneratorMetadata, bool>)' ({0} provided).", arguments.Length));
            JsValue func5 = arguments[5] as Function;
            if (func5 == null) throw new FormatException("Assigning Property 'arg5' must be a Function.");
            // Color4F_AutoJsConversions.FromJs turns the script's return into a Color4F using this
            // Engine, each time the delegate runs.
            var arg5 = (Func<JsValue, JsValue, Color4F>)((JsValue darg0, JsValue darg1) =>
            { var rarg0 = darg0 ?? Undefined; var rarg1 = darg1 ?? Undefined; return Color4F_AutoJsConversions.FromJs(JsValueExtensions.Call(func5, new JsValue[] { rarg0, rarg1 }), Engine); });
            index = 7;
            if (arguments.Length <= 6) throw new ArgumentException(string.Format("Insufficient Argument Count for function 'registerColorStatefulCustomGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.Comm.Prop.PropertyId, Jint.Native.JsValue, Jint.Native.JsValue>,System.Func<Jint.Native.JsValue, Jint.Native.JsValue, Velletra.Base.Math.Color4F>,System.Action<Jint.Native.JsValue>,System.Func<Velletra.Comm.Comm.LiveTypes.ColorGeneratorMetadata, bool>)' ({0} provided).", arguments.Length));
            JsValue func6 = arguments[6] as Function;
            if (func6 == null) throw new FormatException("Assigning Property 'arg6' must be a Function.");
            // Only the call's side effects matter; the script's return value is discarded.
            var arg6 = (Action<JsValue>)((JsValue darg0) =>
            { var rarg0 = darg0 ?? Undefined; JsValueExtensions.Call(func6, new JsValue[] { rarg0 }); });
            // Remains null when the script supplies exactly seven arguments.
            Func<ColorGeneratorMetadata, bool> arg7 = null;
            if (arguments.Length > 7)
            {
                JsValue func7 = arguments[7] as Function;
                if (func7 == null) throw new FormatException("Assigning Property 'arg7' must be a Function.");
                // ColorGeneratorMetadata is converted with ProtobufConversions.ToJs, and the
                // script must return a boolean for AsBoolean to read.
                arg7 = (ColorGeneratorMetadata darg0) =>
                { var rarg0 = ProtobufConversions.ToJs(darg0, Engine); return JsValueExtensions.Call(func7, new JsValue[] { rarg0 }).AsBoolean(); };
                index = 8;
            }
            #endregion
            // Same selection as in the other variants: index 7 sends a null predicate, index 8
            // sends the wrapped one.
            switch (index)
            {
                case 7: self.registerColorStatefulCustomGenerator(arg0, arg1, arg2, arg3, arg4, arg5, arg6, null); break;
                default: self.registerColorStatefulCustomGenerator(arg0, arg1, arg2, arg3, arg4, arg5, arg6, arg7); break;
            }
            // Undefined is returned once registration completes without throwing.
            return Undefined;
        }

    }
}
