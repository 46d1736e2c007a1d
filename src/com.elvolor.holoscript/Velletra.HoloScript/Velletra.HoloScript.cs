/*
 * Adapts script calls from the Jint engine onto typed overloads of OpContextProperties for
 * transform and playback updates. Each adapter works through the raw JsValue array in order. It
 * converts the property id and, for transform calls, a required value, and throws
 * ArgumentException when either is absent. It then converts each optional trailing argument that
 * is present and records in argCountToConsider how far it got. That count alone picks which
 * same-named overload is called, so an omitted trailing argument leads to the shorter call instead
 * of being passed as a default. Extra arguments past the last parameter are never read, and every
 * adapter returns undefined to the script.
 */
namespace Velletra.HoloScript.Runtime.Op
{
    public partial class OpContextProperties : Jint.Native.Object.ObjectInstance {
        /// <summary>
        /// Adapts updateTransformLookatInterpolate. Unlike the Gen variants, its value argument
        /// goes through the TransformDataLookAt converter, which also receives this.Engine, rather
        /// than the generic protobuf converter.
        /// </summary>
        private Jint.Native.JsValue updateTransformLookatInterpolateFunctionImpl(Jint.Native.JsValue thisObject, Jint.Native.JsValue[] arguments) {
            // that is simply this; every dispatch below goes through it, so the overload runs on
            // the same instance whose Engine fed the conversions.
            OpContextProperties that = this;

            // Tracks how many leading arguments were accepted; the dispatch at the end reads only
            // this value to choose an overload.
            int argCountToConsider = 0;

            Velletra.Comm.Prop.PropertyId propertyId = default(Velletra.Comm.Prop.PropertyId);
            // Raised before the length test, but a zero-length call throws on the next line, so
            // dispatch never sees a count below 2 in this adapter.
            argCountToConsider = 1;
            if (arguments.Length == 0) { throw new System.ArgumentException($"Insufficient Argument Count for function 'updateTransformLookatInterpolate(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Prop.TransformProp.TransformDataLookAt,Velletra.Comm.Comm.LiveTypes.Interpolation,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided)."); }

            // The id is converted before the second length check, so a bad id fails here even when
            // the value argument is also missing.
            propertyId = Velletra.Comm.Prop.PropertyIdConverters.FromJs(arguments[0]);

            Velletra.Comm.Prop.TransformProp.TransformDataLookAt transformData = default(Velletra.Comm.Prop.TransformProp.TransformDataLookAt);
            argCountToConsider = 2;
            // A length of 1 means an id with no look-at data; the message reports the count
            // supplied, e.g. "(1 provided)".
            if (arguments.Length <= 1) { throw new System.ArgumentException($"Insufficient Argument Count for function 'updateTransformLookatInterpolate(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Prop.TransformProp.TransformDataLookAt,Velletra.Comm.Comm.LiveTypes.Interpolation,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided)."); }

            transformData = Velletra.Comm.Prop.TransformProp.TransformDataLookAt_AutoJsConversions.FromJs(arguments[1], this.Engine);

            Velletra.Comm.Comm.LiveTypes.Interpolation interpolation = default(Velletra.Comm.Comm.LiveTypes.Interpolation);
            // Only presence in the array matters, so an explicit undefined at index 2 still counts
            // as supplied and is handed to the Interpolation converter.
            if (arguments.Length > 2) {
                interpolation = ProtobufConversions.FromJs<Velletra.Comm.Comm.LiveTypes.Interpolation>(arguments[2]);
                argCountToConsider = 3;
            }

            OpOptions options = default(OpOptions);
            // Options sit after interpolation, so they can only be given when index 2 is occupied
            // as well.
            if (arguments.Length > 3) {
                options = OpOptions_AutoJsConversions.FromJs(arguments[3], this.Engine);
                argCountToConsider = 4;
            }

            // Example: three arguments leave the count at 3 and reach the three-argument overload
            // without options ever being built; two arguments reach the two-argument one. The else
            // branch is reached only with count 4, the one value left.
            if (argCountToConsider == 2) { that.updateTransformLookatInterpolate(propertyId, transformData); }
            else if (argCountToConsider == 3) { that.updateTransformLookatInterpolate(propertyId, transformData, interpolation); }
            else { that.updateTransformLookatInterpolate(propertyId, transformData, interpolation, options); }

            // Whatever the overload does, the script always receives undefined.
            return Jint.Native.JsValue.Undefined;
        }

        /// <summary>
        /// Adapts updateTransformGen: a required id and TransformSet, then options as the only
        /// optional slot at index 2.
        /// </summary>
        private Jint.Native.JsValue updateTransformGenFunctionImpl(Jint.Native.JsValue thisObject, Jint.Native.JsValue[] arguments) {
            OpContextProperties that = this;

            int argCountToConsider = 0;

            Velletra.Comm.Prop.PropertyId propertyId = default(Velletra.Comm.Prop.PropertyId);
            argCountToConsider = 1;
            if (arguments.Length == 0) { throw new System.ArgumentException($"Insufficient Argument Count for function 'updateTransformGen(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.TransformSet,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided)."); }

            propertyId = Velletra.Comm.Prop.PropertyIdConverters.FromJs(arguments[0]);

            Velletra.Comm.Comm.LiveTypes.TransformSet v = default(Velletra.Comm.Comm.LiveTypes.TransformSet);
            argCountToConsider = 2;
            if (arguments.Length <= 1) { throw new System.ArgumentException($"Insufficient Argument Count for function 'updateTransformGen(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.TransformSet,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided)."); }

            // The TransformSet goes through the generic protobuf converter, which, unlike the
            // options converter, is not given the engine.
            v = ProtobufConversions.FromJs<Velletra.Comm.Comm.LiveTypes.TransformSet>(arguments[1]);

            OpOptions options = default(OpOptions);
            // With exactly two arguments the count stays 2 and options is never converted; with
            // three or more, index 2 is converted and the three-argument overload runs, and a
            // fourth argument is ignored.
            if (arguments.Length > 2) {
                options = OpOptions_AutoJsConversions.FromJs(arguments[2], this.Engine);
                argCountToConsider = 3;
            }

            // Only counts 2 and 3 can arise here, so the else branch is the options call.
            if (argCountToConsider == 2) { that.updateTransformGen(propertyId, v); }
            else { that.updateTransformGen(propertyId, v, options); }

            return Jint.Native.JsValue.Undefined;
        }

        /// <summary>
        /// Adapts updateTransformGenInterpolate; same shape as the look-at interpolate adapter, but
        /// the value is a protobuf-converted TransformSet.
        /// </summary>
        private Jint.Native.JsValue updateTransformGenInterpolateFunctionImpl(Jint.Native.JsValue thisObject, Jint.Native.JsValue[] arguments) {
            OpContextProperties that = this;

            int argCountToConsider = 0;

            Velletra.Comm.Prop.PropertyId propertyId = default(Velletra.Comm.Prop.PropertyId);
            argCountToConsider = 1;
            if (arguments.Length == 0) { throw new System.ArgumentException($"Insufficient Argument Count for function 'updateTransformGenInterpolate(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.TransformSet,Velletra.Comm.Comm.LiveTypes.Interpolation,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided)."); }

            propertyId = Velletra.Comm.Prop.PropertyIdConverters.FromJs(arguments[0]);

            Velletra.Comm.Comm.LiveTypes.TransformSet value = default(Velletra.Comm.Comm.LiveTypes.TransformSet);
            argCountToConsider = 2;
            if (arguments.Length <= 1) { throw new System.ArgumentException($"Insufficient Argument Count for function 'updateTransformGenInterpolate(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.TransformSet,Velletra.Comm.Comm.LiveTypes.Interpolation,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided)."); }

            value = ProtobufConversions.FromJs<Velletra.Comm.Comm.LiveTypes.TransformSet>(arguments[1]);

            Velletra.Comm.Comm.LiveTypes.Interpolation interpolation = default(Velletra.Comm.Comm.LiveTypes.Interpolation);
            // Optional slots are purely positional: a caller who wants to pass options must still
            // place something at index 2, and that value is converted as an Interpolation.
            if (arguments.Length > 2) {
                interpolation = ProtobufConversions.FromJs<Velletra.Comm.Comm.LiveTypes.Interpolation>(arguments[2]);
                argCountToConsider = 3;
            }

            OpOptions options = default(OpOptions);
            if (arguments.Length > 3) {
                options = OpOptions_AutoJsConversions.FromJs(arguments[3], this.Engine);
                argCountToConsider = 4;
            }

            // Example: a call with four arguments yields count 4 and the four-argument overload; a
            // call with five also yields 4, and the fifth value is dropped.
            if (argCountToConsider == 2) { that.updateTransformGenInterpolate(propertyId, value); }
            else if (argCountToConsider == 3) { that.updateTransformGenInterpolate(propertyId, value, interpolation); }
            else { that.updateTransformGenInterpolate(propertyId, value, interpolation, options); }

            return Jint.Native.JsValue.Undefined;
        }

        /// <summary>
        /// Adapts updateTransformGenSrt; identical in flow to updateTransformGen, but the required
        /// value is a TransformSetSRT.
        /// </summary>
        private Jint.Native.JsValue updateTransformGenSrtFunctionImpl(Jint.Native.JsValue thisObject, Jint.Native.JsValue[] arguments) {
            OpContextProperties that = this;

            int argCountToConsider = 0;

            Velletra.Comm.Prop.PropertyId propertyId = default(Velletra.Comm.Prop.PropertyId);
            argCountToConsider = 1;
            if (arguments.Length == 0) { throw new System.ArgumentException($"Insufficient Argument Count for function 'updateTransformGenSrt(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.TransformSetSRT,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided)."); }

            propertyId = Velletra.Comm.Prop.PropertyIdConverters.FromJs(arguments[0]);

            Velletra.Comm.Comm.LiveTypes.TransformSetSRT srt = default(Velletra.Comm.Comm.LiveTypes.TransformSetSRT);
            argCountToConsider = 2;
            // Reached only with exactly one argument, since a zero-length call already threw after
            // the count was set to 1.
            if (arguments.Length <= 1) { throw new System.ArgumentException($"Insufficient Argument Count for function 'updateTransformGenSrt(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.TransformSetSRT,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided)."); }

            srt = ProtobufConversions.FromJs<Velletra.Comm.Comm.LiveTypes.TransformSetSRT>(arguments[1]);

            OpOptions options = default(OpOptions);
            // Index 2 is the options slot here, with no interpolation before it.
            if (arguments.Length > 2) {
                options = OpOptions_AutoJsConversions.FromJs(arguments[2], this.Engine);
                argCountToConsider = 3;
            }

            // Count 2 calls without options; otherwise the count can only be 3.
            if (argCountToConsider == 2) { that.updateTransformGenSrt(propertyId, srt); }
            else { that.updateTransformGenSrt(propertyId, srt, options); }

            return Jint.Native.JsValue.Undefined;
        }

        /// <summary>
        /// Adapts updateTransformGenLookat: id, a required TransformSetLookAt, then optional
        /// options at index 2.
        /// </summary>
        private Jint.Native.JsValue updateTransformGenLookatFunctionImpl(Jint.Native.JsValue thisObject, Jint.Native.JsValue[] arguments) {
            OpContextProperties that = this;

            int argCountToConsider = 0;

            Velletra.Comm.Prop.PropertyId propertyId = default(Velletra.Comm.Prop.PropertyId);
            argCountToConsider = 1;
            if (arguments.Length == 0) { throw new System.ArgumentException($"Insufficient Argument Count for function 'updateTransformGenLookat(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.TransformSetLookAt,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided)."); }

            propertyId = Velletra.Comm.Prop.PropertyIdConverters.FromJs(arguments[0]);

            Velletra.Comm.Comm.LiveTypes.TransformSetLookAt lookAt = default(Velletra.Comm.Comm.LiveTypes.TransformSetLookAt);
            argCountToConsider = 2;
            if (arguments.Length <= 1) { throw new System.ArgumentException($"Insufficient Argument Count for function 'updateTransformGenLookat(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.TransformSetLookAt,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided)."); }

            // Unlike the earlier lookat-interpolate adapter, which takes TransformDataLookAt
            // through an engine-aware converter, this look-at value uses the generic protobuf
            // path.
            lookAt = ProtobufConversions.FromJs<Velletra.Comm.Comm.LiveTypes.TransformSetLookAt>(arguments[1]);

            OpOptions options = default(OpOptions);
            if (arguments.Length > 2) {
                options = OpOptions_AutoJsConversions.FromJs(arguments[2], this.Engine);
                argCountToConsider = 3;
            }

            // The two-argument overload is used whenever the array has exactly two entries.
            if (argCountToConsider == 2) { that.updateTransformGenLookat(propertyId, lookAt); }
            else { that.updateTransformGenLookat(propertyId, lookAt, options); }

            return Jint.Native.JsValue.Undefined;
        }

        /// <summary>
        /// Adapts updateTransformGenSrtInterpolate; takes a TransformSetSRT plus an optional
        /// Interpolation and options, held in v and i.
        /// </summary>
        private Jint.Native.JsValue updateTransformGenSrtInterpolateFunctionImpl(Jint.Native.JsValue thisObject, Jint.Native.JsValue[] arguments) {
            OpContextProperties that = this;

            int argCountToConsider = 0;

            Velletra.Comm.Prop.PropertyId propertyId = default(Velletra.Comm.Prop.PropertyId);
            argCountToConsider = 1;
            if (arguments.Length == 0) { throw new System.ArgumentException($"Insufficient Argument Count for function 'updateTransformGenSrtInterpolate(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.TransformSetSRT,Velletra.Comm.Comm.LiveTypes.Interpolation,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided)."); }

            propertyId = Velletra.Comm.Prop.PropertyIdConverters.FromJs(arguments[0]);

            Velletra.Comm.Comm.LiveTypes.TransformSetSRT v = default(Velletra.Comm.Comm.LiveTypes.TransformSetSRT);
            argCountToConsider = 2;
            if (arguments.Length <= 1) { throw new System.ArgumentException($"Insufficient Argument Count for function 'updateTransformGenSrtInterpolate(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.TransformSetSRT,Velletra.Comm.Comm.LiveTypes.Interpolation,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided)."); }

            v = ProtobufConversions.FromJs<Velletra.Comm.Comm.LiveTypes.TransformSetSRT>(arguments[1]);

            Velletra.Comm.Comm.LiveTypes.Interpolation i = default(Velletra.Comm.Comm.LiveTypes.Interpolation);
            if (arguments.Length > 2) {
                // Position 2 is always read as an Interpolation, whatever the script put there.
                i = ProtobufConversions.FromJs<Velletra.Comm.Comm.LiveTypes.Interpolation>(arguments[2]);
                argCountToConsider = 3;
            }

            OpOptions options = default(OpOptions);
            if (arguments.Length > 3) {
                options = OpOptions_AutoJsConversions.FromJs(arguments[3], this.Engine);
                argCountToConsider = 4;
            }

            // Example: a call (id, srt) gives count 2 and neither optional value is built; (id,
            // srt, interp) gives 3 and i is passed with options omitted.
            if (argCountToConsider == 2) { that.updateTransformGenSrtInterpolate(propertyId, v); }
            else if (argCountToConsider == 3) { that.updateTransformGenSrtInterpolate(propertyId, v, i); }
            else { that.updateTransformGenSrtInterpolate(propertyId, v, i, options); }

            return Jint.Native.JsValue.Undefined;
        }

        /// <summary>
        /// Adapts updateTransformGenLookatInterpolate; a TransformSetLookAt plus an optional
        /// interpolation and options, in that order.
        /// </summary>
        private Jint.Native.JsValue updateTransformGenLookatInterpolateFunctionImpl(Jint.Native.JsValue thisObject, Jint.Native.JsValue[] arguments) {
            OpContextProperties that = this;

            int argCountToConsider = 0;

            Velletra.Comm.Prop.PropertyId propertyId = default(Velletra.Comm.Prop.PropertyId);
            argCountToConsider = 1;
            if (arguments.Length == 0) { throw new System.ArgumentException($"Insufficient Argument Count for function 'updateTransformGenLookatInterpolate(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.TransformSetLookAt,Velletra.Comm.Comm.LiveTypes.Interpolation,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided)."); }

            propertyId = Velletra.Comm.Prop.PropertyIdConverters.FromJs(arguments[0]);

            Velletra.Comm.Comm.LiveTypes.TransformSetLookAt lookAt = default(Velletra.Comm.Comm.LiveTypes.TransformSetLookAt);
            argCountToConsider = 2;
            if (arguments.Length <= 1) { throw new System.ArgumentException($"Insufficient Argument Count for function 'updateTransformGenLookatInterpolate(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.TransformSetLookAt,Velletra.Comm.Comm.LiveTypes.Interpolation,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided)."); }

            // The conversion runs only after the length check, so a missing value throws
            // ArgumentException before any converter sees it.
            lookAt = ProtobufConversions.FromJs<Velletra.Comm.Comm.LiveTypes.TransformSetLookAt>(arguments[1]);

            Velletra.Comm.Comm.LiveTypes.Interpolation interpolation = default(Velletra.Comm.Comm.LiveTypes.Interpolation);
            if (arguments.Length > 2) {
                interpolation = ProtobufConversions.FromJs<Velletra.Comm.Comm.LiveTypes.Interpolation>(arguments[2]);
                argCountToConsider = 3;
            }

            OpOptions options = default(OpOptions);
            // Converted only when four or more arguments are present, which also means
            // interpolation has already been converted.
            if (arguments.Length > 3) {
                options = OpOptions_AutoJsConversions.FromJs(arguments[3], this.Engine);
                argCountToConsider = 4;
            }

            // The three branches match counts 2, 3 and 4, the only values this adapter can
            // produce.
            if (argCountToConsider == 2) { that.updateTransformGenLookatInterpolate(propertyId, lookAt); }
            else if (argCountToConsider == 3) { that.updateTransformGenLookatInterpolate(propertyId, lookAt, interpolation); }
            else { that.updateTransformGenLookatInterpolate(propertyId, lookAt, interpolation, options); }

            return Jint.Native.JsValue.Undefined;
        }

        /// <summary>
        /// Adapts updateTransformAssign: the value is a TransformPropertyAssignment, held in
        /// maybeValues, followed by an optional options argument.
        /// </summary>
        private Jint.Native.JsValue updateTransformAssignFunctionImpl(Jint.Native.JsValue thisObject, Jint.Native.JsValue[] arguments) {
            OpContextProperties that = this;

            int argCountToConsider = 0;

            Velletra.Comm.Prop.PropertyId propertyId = default(Velletra.Comm.Prop.PropertyId);
            argCountToConsider = 1;
            if (arguments.Length == 0) { throw new System.ArgumentException($"Insufficient Argument Count for function 'updateTransformAssign(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.TransformPropertyAssignment,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided)."); }

            propertyId = Velletra.Comm.Prop.PropertyIdConverters.FromJs(arguments[0]);

            Velletra.Comm.Comm.LiveTypes.TransformPropertyAssignment maybeValues = default(Velletra.Comm.Comm.LiveTypes.TransformPropertyAssignment);
            argCountToConsider = 2;
            if (arguments.Length <= 1) { throw new System.ArgumentException($"Insufficient Argument Count for function 'updateTransformAssign(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.TransformPropertyAssignment,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided)."); }

            // Converted by the generic protobuf path like the other LiveTypes values; what the
            // assignment may leave unset is decided by that type and its consumer.
            maybeValues = ProtobufConversions.FromJs<Velletra.Comm.Comm.LiveTypes.TransformPropertyAssignment>(arguments[1]);

            OpOptions options = default(OpOptions);
            // A third argument, even undefined, moves the call to the options overload.
            if (arguments.Length > 2) {
                options = OpOptions_AutoJsConversions.FromJs(arguments[2], this.Engine);
                argCountToConsider = 3;
            }

            // Count is 2 or 3 here; nothing can raise it further.
            if (argCountToConsider == 2) { that.updateTransformAssign(propertyId, maybeValues); }
            else { that.updateTransformAssign(propertyId, maybeValues, options); }

            return Jint.Native.JsValue.Undefined;
        }

        /// <summary>
        /// Adapts updateTransformAssignInterpolate; the same assignment value plus an optional
        /// interpolation and options.
        /// </summary>
        private Jint.Native.JsValue updateTransformAssignInterpolateFunctionImpl(Jint.Native.JsValue thisObject, Jint.Native.JsValue[] arguments) {
            OpContextProperties that = this;

            int argCountToConsider = 0;

            Velletra.Comm.Prop.PropertyId propertyId = default(Velletra.Comm.Prop.PropertyId);
            argCountToConsider = 1;
            if (arguments.Length == 0) { throw new System.ArgumentException($"Insufficient Argument Count for function 'updateTransformAssignInterpolate(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.TransformPropertyAssignment,Velletra.Comm.Comm.LiveTypes.Interpolation,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided)."); }

            propertyId = Velletra.Comm.Prop.PropertyIdConverters.FromJs(arguments[0]);

            Velletra.Comm.Comm.LiveTypes.TransformPropertyAssignment value = default(Velletra.Comm.Comm.LiveTypes.TransformPropertyAssignment);
            argCountToConsider = 2;
            if (arguments.Length <= 1) { throw new System.ArgumentException($"Insufficient Argument Count for function 'updateTransformAssignInterpolate(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.TransformPropertyAssignment,Velletra.Comm.Comm.LiveTypes.Interpolation,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided)."); }

            value = ProtobufConversions.FromJs<Velletra.Comm.Comm.LiveTypes.TransformPropertyAssignment>(arguments[1]);

            Velletra.Comm.Comm.LiveTypes.Interpolation interpolation = default(Velletra.Comm.Comm.LiveTypes.Interpolation);
            // Entering this branch is what lets the count reach 3, and with index 3 present, 4.
            if (arguments.Length > 2) {
                interpolation = ProtobufConversions.FromJs<Velletra.Comm.Comm.LiveTypes.Interpolation>(arguments[2]);
                argCountToConsider = 3;
            }

            OpOptions options = default(OpOptions);
            if (arguments.Length > 3) {
                options = OpOptions_AutoJsConversions.FromJs(arguments[3], this.Engine);
                argCountToConsider = 4;
            }

            // Example: (id, value, interp, opts, extra) has length 5, ends at count 4, and calls
            // the four-argument overload; extra is never read.
            if (argCountToConsider == 2) { that.updateTransformAssignInterpolate(propertyId, value); }
            else if (argCountToConsider == 3) { that.updateTransformAssignInterpolate(propertyId, value, interpolation); }
            else { that.updateTransformAssignInterpolate(propertyId, value, interpolation, options); }

            return Jint.Native.JsValue.Undefined;
        }

        /// <summary>
        /// Adapts updatePlaybackStop. Only the id is required, so the count can stay at 1 and there
        /// is no second length check.
        /// </summary>
        private Jint.Native.JsValue updatePlaybackStopFunctionImpl(Jint.Native.JsValue thisObject, Jint.Native.JsValue[] arguments) {
            OpContextProperties that = this;

            int argCountToConsider = 0;

            Velletra.Comm.Prop.PropertyId propertyId = default(Velletra.Comm.Prop.PropertyId);
            argCountToConsider = 1;
            if (arguments.Length == 0) { throw new System.ArgumentException($"Insufficient Argument Count for function 'updatePlaybackStop(Velletra.Comm.Prop.PropertyId,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided)."); }

            // A zero-length call threw above, so index 0 always exists here.
            propertyId = Velletra.Comm.Prop.PropertyIdConverters.FromJs(arguments[0]);

            OpOptions options = default(OpOptions);
            // Options sit at index 1 because stop takes no time value.
            if (arguments.Length > 1) {
                options = OpOptions_AutoJsConversions.FromJs(arguments[1], this.Engine);
                argCountToConsider = 2;
            }

            // Length 1 calls the id-only overload; any longer array passes options converted from
            // index 1.
            if (argCountToConsider == 1) { that.updatePlaybackStop(propertyId); }
            else { that.updatePlaybackStop(propertyId, options); }

            return Jint.Native.JsValue.Undefined;
        }

        /// <summary>
        /// Adapts updatePlaybackPlay: the id is required, then an optional start time in
        /// milliseconds and optional options.
        /// </summary>
        private Jint.Native.JsValue updatePlaybackPlayFunctionImpl(Jint.Native.JsValue thisObject, Jint.Native.JsValue[] arguments) {
            OpContextProperties that = this;

            int argCountToConsider = 0;

            Velletra.Comm.Prop.PropertyId propertyId = default(Velletra.Comm.Prop.PropertyId);
            argCountToConsider = 1;
            if (arguments.Length == 0) { throw new System.ArgumentException($"Insufficient Argument Count for function 'updatePlaybackPlay(Velletra.Comm.Prop.PropertyId,double,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided)."); }

            propertyId = Velletra.Comm.Prop.PropertyIdConverters.FromJs(arguments[0]);

            double startTimeMs = default(double);
            if (arguments.Length > 1) {
                // Converted directly with AsNumber and no IsNumber test, unlike the pause
                // adapter's time argument, so the value is expected to already be a JS number.
                startTimeMs = Jint.JsValueExtensions.AsNumber(arguments[1]);
                argCountToConsider = 2;
            }

            OpOptions options = default(OpOptions);
            // Options can only be supplied together with a start time, since they occupy index 2.
            if (arguments.Length > 2) {
                options = OpOptions_AutoJsConversions.FromJs(arguments[2], this.Engine);
                argCountToConsider = 3;
            }

            // Example: play(id) has length 1, so the count stays 1 and the one-argument overload
            // runs with no start time; play(id, 500) passes 500 as startTimeMs.
            if (argCountToConsider == 1) { that.updatePlaybackPlay(propertyId); }
            else if (argCountToConsider == 2) { that.updatePlaybackPlay(propertyId, startTimeMs); }
            else { that.updatePlaybackPlay(propertyId, startTimeMs, options); }

            return Jint.Native.JsValue.Undefined;
        }

        /// <summary>
        /// Adapts updatePlaybackPause: the id, then an optional nullable current time and options.
        /// </summary>
        private Jint.Native.JsValue updatePlaybackPauseFunctionImpl(Jint.Native.JsValue thisObject, Jint.Native.JsValue[] arguments) {
            OpContextProperties that = this;

            int argCountToConsider = 0;

            Velletra.Comm.Prop.PropertyId propertyId = default(Velletra.Comm.Prop.PropertyId);
            argCountToConsider = 1;
            if (arguments.Length == 0) { throw new System.ArgumentException($"Insufficient Argument Count for function 'updatePlaybackPause(Velletra.Comm.Prop.PropertyId,double?,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided)."); }

            propertyId = Velletra.Comm.Prop.PropertyIdConverters.FromJs(arguments[0]);

            double? currentTimeMs = default(double?);
            if (arguments.Length > 1) {
                // A non-number at index 1, such as null or undefined, becomes a null double?
                // rather than an error, yet the count still becomes 2. Example: pause(id, null)
                // calls updatePlaybackPause(id, null), not the id-only overload.
                currentTimeMs = Jint.JsValueExtensions.IsNumber(arguments[1]) ? new double?(Jint.JsValueExtensions.AsNumber(arguments[1])) : default(double?);
                argCountToConsider = 2;
            }

            OpOptions options = default(OpOptions);
            if (arguments.Length > 2) {
                options = OpOptions_AutoJsConversions.FromJs(arguments[2], this.Engine);
                argCountToConsider = 3;
            }

            // Count 1 means only the id was given; counts 2 and 3 pass the possibly null time, and
            // count 3 adds options.
            if (argCountToConsider == 1) { that.updatePlaybackPause(propertyId); }
            else if (argCountToConsider == 2) { that.updatePlaybackPause(propertyId, currentTimeMs); }
            else { that.updatePlaybackPause(propertyId, currentTimeMs, options); }

            return Jint.Native.JsValue.Undefined;
        }
    }
}
