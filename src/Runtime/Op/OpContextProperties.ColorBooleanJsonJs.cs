/*
 * Exposes color, boolean, JSON and transform property operations to scripts running in the Jint
 * engine by turning raw JavaScript argument arrays into typed calls. Every adapter follows one
 * pattern. It clamps the argument count to the largest arity it accepts, converts the first
 * argument to a property id, and switches on the clamped count to convert the remaining arguments
 * with the matching converter. It then fills absent trailing optional parameters with null and
 * returns undefined to the script. Fewer than two arguments always ends in an ArgumentException,
 * and arguments beyond the largest arity are never read. The adapters keep no state of their own;
 * they only read the Engine property for the converters that need it.
 */
namespace Velletra.HoloScript.Runtime.Op;

using System;
using System.Linq;
using Velletra.Base.Math;
using Velletra.Comm;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.TransformProp;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.LiveTypes;
using Jint;
using Jint.Native;
using Jint.Native.Array;
using Jint.Native.Object;
using static Velletra.Comm.Prop.PropertyIdConverters;
using static Velletra.Base.Math.Color4F_AutoJsConversions;
using static Velletra.HoloScript.Runtime.Op.OpOptions_AutoJsConversions;
using static Velletra.Comm.Prop.TransformProp.TransformDataSRT_AutoJsConversions;
using static Velletra.Comm.Prop.TransformProp.TransformDataLookAt_AutoJsConversions;

public partial class OpContextProperties : ObjectInstance {

    /// <summary>
    /// Adapter for updateColor with parameters (id, color, options?). A one-argument call still
    /// converts arguments[0] before the switch, so an id that fails to convert reports that failure
    /// instead of the count error. thisObject is not consulted by any adapter in this class.
    /// </summary>
    private JsValue updateColorFunctionImpl(JsValue thisObject, JsValue[] arguments) {
            // Math.Min clamps surplus arguments: Length 2 selects case 2, Length 3 or more selects
            // case 3, and Length 0 or 1 falls to default.
            var overloadSelector = Math.Min(arguments.Length, 3);
            // The Length guard lets a zero-argument call yield a null id instead of an index
            // error; the switch then throws, so the null never reaches updateColor.
            var propertyId = arguments.Length > 0 ? FromJs(arguments[0]) : null;
            switch (overloadSelector) {
                // Reachable only when fewer than two arguments arrive; the message reports the
                // original Length, not the clamped selector, e.g. "(1 provided)".
                default: throw new ArgumentException($"Insufficient Argument Count for function 'updateColor(Velletra.Comm.Prop.PropertyId,Velletra.Base.Math.Color4F,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided).");
                case 2: {
                     // Color4F conversion needs the engine, unlike the protobuf conversions used
                     // for message types; the absent options argument is passed on as null.
                     var n1 = Color4F_AutoJsConversions.FromJs(arguments[1], Engine);
                     updateColor(propertyId, n1, null);
                    return JsValue.Undefined;
                }
                case 3: {
                     var n1 = Color4F_AutoJsConversions.FromJs(arguments[1], Engine);
                     // Conversions run left to right, so if the options value fails to convert
                     // after the color succeeded, updateColor is never called and nothing is
                     // applied.
                     var n2 = OpOptions_AutoJsConversions.FromJs(arguments[2], Engine);
                     updateColor(propertyId, n1, n2);
                    return JsValue.Undefined;
                }
            }
    }
    /// <summary>
    /// Adapter for updateColorInterpolate (id, color, interpolation?, options?), so the selector
    /// caps at 4 and three cases do work. Optional parameters are positional: a script cannot
    /// supply options without also filling the interpolation slot, because argument three is always
    /// converted as an Interpolation.
    /// </summary>
    private JsValue updateColorInterpolateFunctionImpl(JsValue thisObject, JsValue[] arguments) {
            var overloadSelector = Math.Min(arguments.Length, 4);
            var propertyId = arguments.Length > 0 ? FromJs(arguments[0]) : null;
            switch (overloadSelector) {
                default: throw new ArgumentException($"Insufficient Argument Count for function 'updateColorInterpolate(Velletra.Comm.Prop.PropertyId,Velletra.Base.Math.Color4F,Velletra.Comm.Comm.LiveTypes.Interpolation,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided).");
                // With only id and color, both the interpolation and the options are passed as
                // null.
                case 2: {
                     var n1 = Color4F_AutoJsConversions.FromJs(arguments[1], Engine);
                     updateColorInterpolate(propertyId, n1, null, null);
                    return JsValue.Undefined;
                }
                case 3: {
                     var n1 = Color4F_AutoJsConversions.FromJs(arguments[1], Engine);
                     // Interpolation is a message type read through the generic protobuf
                     // converter, which takes no engine argument.
                     var n2 = ProtobufConversions.FromJs<Interpolation>(arguments[2]);
                     updateColorInterpolate(propertyId, n1, n2, null);
                    return JsValue.Undefined;
                }
                // Case 4 also catches any longer call, e.g. six arguments give Math.Min(6, 4) = 4,
                // and arguments four and five are ignored.
                case 4: {
                     var n1 = Color4F_AutoJsConversions.FromJs(arguments[1], Engine);
                     var n2 = ProtobufConversions.FromJs<Interpolation>(arguments[2]);
                     var n3 = OpOptions_AutoJsConversions.FromJs(arguments[3], Engine);
                     updateColorInterpolate(propertyId, n1, n2, n3);
                    return JsValue.Undefined;
                }
            }
    }
    /// <summary>
    /// Same three-way shape as updateColor, but the value is a ColorPropertyValue message read
    /// through ProtobufConversions instead of a Color4F built by the engine-aware converter, so the
    /// script passes the message form of the value.
    /// </summary>
    private JsValue updateColorGenFunctionImpl(JsValue thisObject, JsValue[] arguments) {
            var overloadSelector = Math.Min(arguments.Length, 3);
            var propertyId = arguments.Length > 0 ? FromJs(arguments[0]) : null;
            switch (overloadSelector) {
                default: throw new ArgumentException($"Insufficient Argument Count for function 'updateColorGen(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.ColorPropertyValue,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided).");
                case 2: {
                     var n1 = ProtobufConversions.FromJs<ColorPropertyValue>(arguments[1]);
                     updateColorGen(propertyId, n1, null);
                    return JsValue.Undefined;
                }
                case 3: {
                     var n1 = ProtobufConversions.FromJs<ColorPropertyValue>(arguments[1]);
                     var n2 = OpOptions_AutoJsConversions.FromJs(arguments[2], Engine);
                     updateColorGen(propertyId, n1, n2);
                    return JsValue.Undefined;
                }
            }
    }
    /// <summary>
    /// Combines the message-form color value with an optional interpolation and options; the
    /// selector caps at 4. Each case converts all of its own arguments rather than falling through,
    /// so every case completes its conversions before the single call.
    /// </summary>
    private JsValue updateColorGenInterpolateFunctionImpl(JsValue thisObject, JsValue[] arguments) {
            var overloadSelector = Math.Min(arguments.Length, 4);
            var propertyId = arguments.Length > 0 ? FromJs(arguments[0]) : null;
            switch (overloadSelector) {
                default: throw new ArgumentException($"Insufficient Argument Count for function 'updateColorGenInterpolate(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.ColorPropertyValue,Velletra.Comm.Comm.LiveTypes.Interpolation,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided).");
                case 2: {
                     var n1 = ProtobufConversions.FromJs<ColorPropertyValue>(arguments[1]);
                     updateColorGenInterpolate(propertyId, n1, null, null);
                    return JsValue.Undefined;
                }
                case 3: {
                     var n1 = ProtobufConversions.FromJs<ColorPropertyValue>(arguments[1]);
                     var n2 = ProtobufConversions.FromJs<Interpolation>(arguments[2]);
                     updateColorGenInterpolate(propertyId, n1, n2, null);
                    return JsValue.Undefined;
                }
                case 4: {
                     var n1 = ProtobufConversions.FromJs<ColorPropertyValue>(arguments[1]);
                     var n2 = ProtobufConversions.FromJs<Interpolation>(arguments[2]);
                     var n3 = OpOptions_AutoJsConversions.FromJs(arguments[3], Engine);
                     updateColorGenInterpolate(propertyId, n1, n2, n3);
                    return JsValue.Undefined;
                }
            }
    }
    /// <summary>
    /// Forwards a ColorPropertyAssignment message plus optional options. On success the script
    /// always receives undefined, so any outcome of the typed call can reach the script only as an
    /// exception or a side effect.
    /// </summary>
    private JsValue updateColorAssignFunctionImpl(JsValue thisObject, JsValue[] arguments) {
            var overloadSelector = Math.Min(arguments.Length, 3);
            var propertyId = arguments.Length > 0 ? FromJs(arguments[0]) : null;
            switch (overloadSelector) {
                default: throw new ArgumentException($"Insufficient Argument Count for function 'updateColorAssign(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.ColorPropertyAssignment,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided).");
                case 2: {
                     var n1 = ProtobufConversions.FromJs<ColorPropertyAssignment>(arguments[1]);
                     updateColorAssign(propertyId, n1, null);
                    return JsValue.Undefined;
                }
                case 3: {
                     var n1 = ProtobufConversions.FromJs<ColorPropertyAssignment>(arguments[1]);
                     var n2 = OpOptions_AutoJsConversions.FromJs(arguments[2], Engine);
                     updateColorAssign(propertyId, n1, n2);
                    return JsValue.Undefined;
                }
            }
    }
    /// <summary>
    /// Assignment-message counterpart of updateColorInterpolate with a cap of 4. A three-argument
    /// call passes the interpolation and nulls the options; a two-argument call nulls both.
    /// </summary>
    private JsValue updateColorAssignInterpolateFunctionImpl(JsValue thisObject, JsValue[] arguments) {
            var overloadSelector = Math.Min(arguments.Length, 4);
            var propertyId = arguments.Length > 0 ? FromJs(arguments[0]) : null;
            switch (overloadSelector) {
                default: throw new ArgumentException($"Insufficient Argument Count for function 'updateColorAssignInterpolate(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.ColorPropertyAssignment,Velletra.Comm.Comm.LiveTypes.Interpolation,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided).");
                case 2: {
                     var n1 = ProtobufConversions.FromJs<ColorPropertyAssignment>(arguments[1]);
                     updateColorAssignInterpolate(propertyId, n1, null, null);
                    return JsValue.Undefined;
                }
                case 3: {
                     var n1 = ProtobufConversions.FromJs<ColorPropertyAssignment>(arguments[1]);
                     var n2 = ProtobufConversions.FromJs<Interpolation>(arguments[2]);
                     updateColorAssignInterpolate(propertyId, n1, n2, null);
                    return JsValue.Undefined;
                }
                case 4: {
                     var n1 = ProtobufConversions.FromJs<ColorPropertyAssignment>(arguments[1]);
                     var n2 = ProtobufConversions.FromJs<Interpolation>(arguments[2]);
                     var n3 = OpOptions_AutoJsConversions.FromJs(arguments[3], Engine);
                     updateColorAssignInterpolate(propertyId, n1, n2, n3);
                    return JsValue.Undefined;
                }
            }
    }
    /// <summary>
    /// Definition adapters take exactly two parameters, so the cap is 2 and case 2 is the only path
    /// that does not throw. Three or more arguments are accepted and the extras dropped. There is
    /// no options parameter here, unlike the update adapters.
    /// </summary>
    private JsValue defineBooleanFunctionImpl(JsValue thisObject, JsValue[] arguments) {
            var overloadSelector = Math.Min(arguments.Length, 2);
            var propertyId = arguments.Length > 0 ? FromJs(arguments[0]) : null;
            switch (overloadSelector) {
                default: throw new ArgumentException($"Insufficient Argument Count for function 'defineBoolean(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.BooleanPropertyDeclaration)' ({arguments.Length} provided).");
                case 2: {
                     // The declaration arrives as a BooleanPropertyDeclaration message through the
                     // generic protobuf converter.
                     var n1 = ProtobufConversions.FromJs<BooleanPropertyDeclaration>(arguments[1]);
                     defineBoolean(propertyId, n1);
                    return JsValue.Undefined;
                }
            }
    }
    /// <summary>
    /// Unlike the other update adapters, the value passes through no conversion helper; it is read
    /// directly from the JsValue.
    /// </summary>
    private JsValue updateBooleanFunctionImpl(JsValue thisObject, JsValue[] arguments) {
            var overloadSelector = Math.Min(arguments.Length, 3);
            var propertyId = arguments.Length > 0 ? FromJs(arguments[0]) : null;
            switch (overloadSelector) {
                default: throw new ArgumentException($"Insufficient Argument Count for function 'updateBoolean(Velletra.Comm.Prop.PropertyId,bool,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided).");
                case 2: {
                     // AsBoolean expects a JavaScript boolean and does not apply JavaScript
                     // truthiness, so a script passing 1 or a non-empty string where true is meant
                     // is not coerced the way an if statement would coerce it.
                     var n1 = arguments[1].AsBoolean();
                     updateBoolean(propertyId, n1, null);
                    return JsValue.Undefined;
                }
                case 3: {
                     var n1 = arguments[1].AsBoolean();
                     var n2 = OpOptions_AutoJsConversions.FromJs(arguments[2], Engine);
                     updateBoolean(propertyId, n1, n2);
                    return JsValue.Undefined;
                }
            }
    }
    /// <summary>
    /// Message-form boolean update: the BooleanPropertyValue is converted first, then the options
    /// when present, and updateBooleanGen runs only after every conversion has succeeded.
    /// </summary>
    private JsValue updateBooleanGenFunctionImpl(JsValue thisObject, JsValue[] arguments) {
            var overloadSelector = Math.Min(arguments.Length, 3);
            var propertyId = arguments.Length > 0 ? FromJs(arguments[0]) : null;
            switch (overloadSelector) {
                default: throw new ArgumentException($"Insufficient Argument Count for function 'updateBooleanGen(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.BooleanPropertyValue,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided).");
                case 2: {
                     var n1 = ProtobufConversions.FromJs<BooleanPropertyValue>(arguments[1]);
                     updateBooleanGen(propertyId, n1, null);
                    return JsValue.Undefined;
                }
                case 3: {
                     var n1 = ProtobufConversions.FromJs<BooleanPropertyValue>(arguments[1]);
                     var n2 = OpOptions_AutoJsConversions.FromJs(arguments[2], Engine);
                     updateBooleanGen(propertyId, n1, n2);
                    return JsValue.Undefined;
                }
            }
    }
    /// <summary>
    /// Forwards a BooleanPropertyAssignment and optional options; arity and null-filling match
    /// updateBooleanGen, and only the message type differs.
    /// </summary>
    private JsValue updateBooleanAssignFunctionImpl(JsValue thisObject, JsValue[] arguments) {
            var overloadSelector = Math.Min(arguments.Length, 3);
            var propertyId = arguments.Length > 0 ? FromJs(arguments[0]) : null;
            switch (overloadSelector) {
                default: throw new ArgumentException($"Insufficient Argument Count for function 'updateBooleanAssign(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.BooleanPropertyAssignment,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided).");
                case 2: {
                     var n1 = ProtobufConversions.FromJs<BooleanPropertyAssignment>(arguments[1]);
                     updateBooleanAssign(propertyId, n1, null);
                    return JsValue.Undefined;
                }
                case 3: {
                     var n1 = ProtobufConversions.FromJs<BooleanPropertyAssignment>(arguments[1]);
                     var n2 = OpOptions_AutoJsConversions.FromJs(arguments[2], Engine);
                     updateBooleanAssign(propertyId, n1, n2);
                    return JsValue.Undefined;
                }
            }
    }
    /// <summary>
    /// Two-parameter definition adapter for JSON properties; any call with two or more arguments
    /// reaches case 2 with a JsonPropertyDeclaration message.
    /// </summary>
    private JsValue defineJsonFunctionImpl(JsValue thisObject, JsValue[] arguments) {
            var overloadSelector = Math.Min(arguments.Length, 2);
            var propertyId = arguments.Length > 0 ? FromJs(arguments[0]) : null;
            switch (overloadSelector) {
                default: throw new ArgumentException($"Insufficient Argument Count for function 'defineJson(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.JsonPropertyDeclaration)' ({arguments.Length} provided).");
                case 2: {
                     var n1 = ProtobufConversions.FromJs<JsonPropertyDeclaration>(arguments[1]);
                     defineJson(propertyId, n1);
                    return JsValue.Undefined;
                }
            }
    }
    /// <summary>
    /// Hands the second argument over as the raw JsValue with no conversion, so objects, arrays,
    /// primitives, null and undefined all reach updateJson unchanged; this adapter does not check
    /// their shape.
    /// </summary>
    private JsValue updateJsonFunctionImpl(JsValue thisObject, JsValue[] arguments) {
            var overloadSelector = Math.Min(arguments.Length, 3);
            var propertyId = arguments.Length > 0 ? FromJs(arguments[0]) : null;
            switch (overloadSelector) {
                default: throw new ArgumentException($"Insufficient Argument Count for function 'updateJson(Velletra.Comm.Prop.PropertyId,Jint.Native.JsValue,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided).");
                case 2: {
                     // The same JsValue the script supplied is handed on; this adapter neither
                     // clones nor serializes it.
                     var n1 = arguments[1];
                     updateJson(propertyId, n1, null);
                    return JsValue.Undefined;
                }
                case 3: {
                     var n1 = arguments[1];
                     var n2 = OpOptions_AutoJsConversions.FromJs(arguments[2], Engine);
                     updateJson(propertyId, n1, n2);
                    return JsValue.Undefined;
                }
            }
    }
    /// <summary>
    /// Message-form JSON update: unlike updateJson, the value goes through ProtobufConversions as a
    /// JsonPropertyValue, so the script must supply the message shape rather than arbitrary JSON.
    /// </summary>
    private JsValue updateJsonGenFunctionImpl(JsValue thisObject, JsValue[] arguments) {
            var overloadSelector = Math.Min(arguments.Length, 3);
            var propertyId = arguments.Length > 0 ? FromJs(arguments[0]) : null;
            switch (overloadSelector) {
                default: throw new ArgumentException($"Insufficient Argument Count for function 'updateJsonGen(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.JsonPropertyValue,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided).");
                case 2: {
                     var n1 = ProtobufConversions.FromJs<JsonPropertyValue>(arguments[1]);
                     updateJsonGen(propertyId, n1, null);
                    return JsValue.Undefined;
                }
                case 3: {
                     var n1 = ProtobufConversions.FromJs<JsonPropertyValue>(arguments[1]);
                     var n2 = OpOptions_AutoJsConversions.FromJs(arguments[2], Engine);
                     updateJsonGen(propertyId, n1, n2);
                    return JsValue.Undefined;
                }
            }
    }
    /// <summary>
    /// Forwards a JsonPropertyAssignment message with optional options, capped at three arguments
    /// like the other non-interpolating updates.
    /// </summary>
    private JsValue updateJsonAssignFunctionImpl(JsValue thisObject, JsValue[] arguments) {
            var overloadSelector = Math.Min(arguments.Length, 3);
            var propertyId = arguments.Length > 0 ? FromJs(arguments[0]) : null;
            switch (overloadSelector) {
                default: throw new ArgumentException($"Insufficient Argument Count for function 'updateJsonAssign(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.JsonPropertyAssignment,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided).");
                case 2: {
                     var n1 = ProtobufConversions.FromJs<JsonPropertyAssignment>(arguments[1]);
                     updateJsonAssign(propertyId, n1, null);
                    return JsValue.Undefined;
                }
                case 3: {
                     var n1 = ProtobufConversions.FromJs<JsonPropertyAssignment>(arguments[1]);
                     var n2 = OpOptions_AutoJsConversions.FromJs(arguments[2], Engine);
                     updateJsonAssign(propertyId, n1, n2);
                    return JsValue.Undefined;
                }
            }
    }
    /// <summary>
    /// Definition adapter for transform properties taking a TransformPropertyDeclaration message;
    /// like the other define adapters it has no options slot and caps at two.
    /// </summary>
    private JsValue defineTransformFunctionImpl(JsValue thisObject, JsValue[] arguments) {
            var overloadSelector = Math.Min(arguments.Length, 2);
            var propertyId = arguments.Length > 0 ? FromJs(arguments[0]) : null;
            switch (overloadSelector) {
                default: throw new ArgumentException($"Insufficient Argument Count for function 'defineTransform(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.TransformPropertyDeclaration)' ({arguments.Length} provided).");
                case 2: {
                     var n1 = ProtobufConversions.FromJs<TransformPropertyDeclaration>(arguments[1]);
                     defineTransform(propertyId, n1);
                    return JsValue.Undefined;
                }
            }
    }
    /// <summary>
    /// The transform value here is built by the engine-aware TransformDataSRT converter rather than
    /// a protobuf message converter, in the same way updateColor treats Color4F.
    /// </summary>
    private JsValue updateTransformSrtFunctionImpl(JsValue thisObject, JsValue[] arguments) {
            var overloadSelector = Math.Min(arguments.Length, 3);
            var propertyId = arguments.Length > 0 ? FromJs(arguments[0]) : null;
            switch (overloadSelector) {
                default: throw new ArgumentException($"Insufficient Argument Count for function 'updateTransformSrt(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Prop.TransformProp.TransformDataSRT,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided).");
                case 2: {
                     var n1 = TransformDataSRT_AutoJsConversions.FromJs(arguments[1], Engine);
                     updateTransformSrt(propertyId, n1, null);
                    return JsValue.Undefined;
                }
                case 3: {
                     var n1 = TransformDataSRT_AutoJsConversions.FromJs(arguments[1], Engine);
                     var n2 = OpOptions_AutoJsConversions.FromJs(arguments[2], Engine);
                     updateTransformSrt(propertyId, n1, n2);
                    return JsValue.Undefined;
                }
            }
    }
    /// <summary>
    /// Look-at counterpart of updateTransformSrt: same arity and null-filling, with the value built
    /// by the TransformDataLookAt converter.
    /// </summary>
    private JsValue updateTransformLookatFunctionImpl(JsValue thisObject, JsValue[] arguments) {
            var overloadSelector = Math.Min(arguments.Length, 3);
            var propertyId = arguments.Length > 0 ? FromJs(arguments[0]) : null;
            switch (overloadSelector) {
                default: throw new ArgumentException($"Insufficient Argument Count for function 'updateTransformLookat(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Prop.TransformProp.TransformDataLookAt,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided).");
                case 2: {
                     var n1 = TransformDataLookAt_AutoJsConversions.FromJs(arguments[1], Engine);
                     updateTransformLookat(propertyId, n1, null);
                    return JsValue.Undefined;
                }
                case 3: {
                     var n1 = TransformDataLookAt_AutoJsConversions.FromJs(arguments[1], Engine);
                     var n2 = OpOptions_AutoJsConversions.FromJs(arguments[2], Engine);
                     updateTransformLookat(propertyId, n1, n2);
                    return JsValue.Undefined;
                }
            }
    }
    /// <summary>
    /// The selector caps at 4. Id and transform alone pass nulls for both interpolation and
    /// options, a third argument supplies the interpolation, and a fourth or later adds options.
    /// </summary>
    private JsValue updateTransformSrtInterpolateFunctionImpl(JsValue thisObject, JsValue[] arguments) {
            var overloadSelector = Math.Min(arguments.Length, 4);
            var propertyId = arguments.Length > 0 ? FromJs(arguments[0]) : null;
            switch (overloadSelector) {
                default: throw new ArgumentException($"Insufficient Argument Count for function 'updateTransformSrtInterpolate(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Prop.TransformProp.TransformDataSRT,Velletra.Comm.Comm.LiveTypes.Interpolation,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided).");
                case 2: {
                     var n1 = TransformDataSRT_AutoJsConversions.FromJs(arguments[1], Engine);
                     updateTransformSrtInterpolate(propertyId, n1, null, null);
                    return JsValue.Undefined;
                }
                case 3: {
                     var n1 = TransformDataSRT_AutoJsConversions.FromJs(arguments[1], Engine);
                     var n2 = ProtobufConversions.FromJs<Interpolation>(arguments[2]);
                     updateTransformSrtInterpolate(propertyId, n1, n2, null);
                    return JsValue.Undefined;
                }
                case 4: {
                     // The transform is converted before the interpolation and options, so a
                     // malformed transform fails before the later arguments are examined.
                     var n1 = TransformDataSRT_AutoJsConversions.FromJs(arguments[1], Engine);
                     var n2 = ProtobufConversions.FromJs<Interpolation>(arguments[2]);
                     var n3 = OpOptions_AutoJsConversions.FromJs(arguments[3], Engine);
                     updateTransformSrtInterpolate(propertyId, n1, n2, n3);
                    return JsValue.Undefined;
                }
            }
    }
}
