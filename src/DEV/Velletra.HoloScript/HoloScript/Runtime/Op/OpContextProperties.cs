/*
 * Exposes a fixed, read-only object to the Jint script engine. Its named members are host
 * functions, plus a playback member. Get and GetOwnProperty dispatch on the same set of names to
 * lazily created ClrFunction objects and their property descriptors, and GetOwnPropertyKeys
 * reports those names from a cached list. Writes are refused: Set returns false and SetOwnProperty
 * throws. InitStatic installs an instance as a global and InitModule exports one from a module,
 * each creating its own instance. updatePlaybackPause resolves a property id through sys, builds
 * an Operation carrying a scalar Set assignment that pauses playback, and hands it to opc.op.
 */
using System;
using System.Collections.Generic;
using Jint;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop;
using Jint.Native;
using Jint.Native.Function;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json;
using System.Numerics;
using Jint.Native.Object;
using Jint.Native.Json;
using Jint.Runtime;
using Jint.Runtime.Descriptors;
using Jint.Runtime.Interop;
using Jint.Runtime.Modules;
using Velletra.Comm;

namespace Velletra.HoloScript.Runtime.Op
{
    public partial class OpContextProperties : ObjectInstance
    {
        #region Playback
        /// <summary>
        /// Descriptor reported by GetOwnProperty for "playback": not writable, enumerable, not
        /// configurable. Its stored value is the string "playback"; Get does not read this
        /// descriptor and returns the playback member instead.
        /// </summary>
        private PropertyDescriptor _playback_property = new PropertyDescriptor("playback", false, true, false);

        /// <summary>
        /// Builds a playback assignment with Playing false and speed 1, so the property holds still
        /// at StartTime. StartTime is atTime when given; otherwise it is the property's current
        /// scalar value looked up in sys.ContextualPropertyContext; if any link in that
        /// null-conditional chain is null, it is 0. For example, atTime 3 gives 3, and atTime null
        /// with a current value of 12.5 gives 12.5. The double is narrowed to float, so very
        /// precise times lose digits.
        /// </summary>
        [JsBindMethod]
        public void updatePlaybackPause(PropertyId propId, double? atTime = null, OpOptions options = null)
        {
            // The operation is a single V1 scalar assignment with method Set and priority 0.
            // PropId is resolved through the same sys.ResolvePropertyId call used for the value
            // lookup, so the pause targets the property whose time was read.
            var op = new Operation()
            {
                UpdatePropertyValue = new OpUpdatePropertyValue()
                {
                    V1 = new OpUpdatePropertyValue.Types.V1()
                    {
                        Scalar = new Comm.Comm.LiveTypes.ScalarPropertyAssignment()
                        {
                            AssignmentId = "-",

                            Value = new Comm.Comm.LiveTypes.ScalarPropertyValue()
                            {
                                PlaybackBasic = new Comm.Comm.LiveTypes.ScalarPropertyPlaybackBasic()
                                {
                                    Playing = false,
                                    SpeedWhilePlaying = 1.0f,
                                    StartTime = (float)(atTime ?? sys.ContextualPropertyContext?.SearchForScalarValue(sys.ResolvePropertyId(propId))?.Value?.Current.Value.Value ?? 0)
                                },
                            },

                            OverridingPriority = 0,
                            Method = Comm.Comm.LiveTypes.ScalarPropertyAssignment.Types.ScalarPropertyMethod.Set
                        },

                        PropId = sys.ResolvePropertyId(propId).ToPb(),
                    }
                }
            };

            // When options is null, a fresh OpOptions is passed, so op always receives a non-null
            // options object.
            opc.op(op, options ?? new OpOptions());
        }
        #endregion
        #region Binding
        /// <summary>
        /// Binding to eng ties this object and every ClrFunction it creates later to that engine,
        /// through the Engine property.
        /// </summary>
        public OpContextProperties(Engine eng) : base(eng)
        {
        }

        /// <summary>
        /// Each call makes a new instance, so two engines never share cached functions or key
        /// lists.
        /// </summary>
        public static void InitStatic(Engine e)
        {
            e.SetValue<OpContextProperties>("OpContextProperties", new OpContextProperties(e));
        }

        /// <summary>
        /// Same as InitStatic, but scripts reach the object by importing it from the module instead
        /// of reading a global.
        /// </summary>
        public static void InitModule(ModuleBuilder mb, Engine e)
        {
            mb.ExportValue("OpContextProperties", new OpContextProperties(e));
        }

        /// <summary>
        /// Name lookup is a linear chain of comparisons in which the first match wins. Since every
        /// name is distinct, the order only affects lookup cost. Function members are created on
        /// first access and reused afterwards.
        /// </summary>
        public override JsValue Get(JsValue property, JsValue receiver)
        {
            // A null playback member reaches scripts as undefined rather than as a host null.
            if (property == "playback") return playback ?? JsValue.Undefined;
            if (property == "defineScalar") return __defineScalar;
            if (property == "updateScalar") return __updateScalar;
            if (property == "updateScalarInterpolate") return __updateScalarInterpolate;
            if (property == "updateScalarGen") return __updateScalarGen;
            if (property == "updateScalarGenInterpolate") return __updateScalarGenInterpolate;
            if (property == "updateScalarAssign") return __updateScalarAssign;
            if (property == "updateScalarAssignInterpolate") return __updateScalarAssignInterpolate;
            if (property == "defineString") return __defineString;
            if (property == "updateString") return __updateString;
            if (property == "updateStringGen") return __updateStringGen;
            if (property == "updateStringAssign") return __updateStringAssign;
            if (property == "defineLink") return __defineLink;
            if (property == "updateLink") return __updateLink;
            if (property == "updateLinkGen") return __updateLinkGen;
            if (property == "updateLinkAssign") return __updateLinkAssign;
            if (property == "defineVector") return __defineVector;
            if (property == "updateVector") return __updateVector;
            if (property == "updateVectorInterpolate") return __updateVectorInterpolate;
            if (property == "updateVectorGen") return __updateVectorGen;
            if (property == "updateVectorGenInterpolate") return __updateVectorGenInterpolate;
            if (property == "updateVectorAssign") return __updateVectorAssign;
            if (property == "updateVectorAssignInterpolate") return __updateVectorAssignInterpolate;
            if (property == "defineColor") return __defineColor;
            if (property == "updateColor") return __updateColor;
            if (property == "updateColorInterpolate") return __updateColorInterpolate;
            if (property == "updateColorGen") return __updateColorGen;
            if (property == "updateColorGenInterpolate") return __updateColorGenInterpolate;
            if (property == "updateColorAssign") return __updateColorAssign;
            if (property == "updateColorAssignInterpolate") return __updateColorAssignInterpolate;
            if (property == "defineBoolean") return __defineBoolean;
            if (property == "updateBoolean") return __updateBoolean;
            if (property == "updateBooleanGen") return __updateBooleanGen;
            if (property == "updateBooleanAssign") return __updateBooleanAssign;
            if (property == "defineJson") return __defineJson;
            if (property == "updateJson") return __updateJson;
            if (property == "updateJsonGen") return __updateJsonGen;
            if (property == "updateJsonAssign") return __updateJsonAssign;
            if (property == "defineTransform") return __defineTransform;
            if (property == "updateTransformSrt") return __updateTransformSrt;
            if (property == "updateTransformLookat") return __updateTransformLookat;
            if (property == "updateTransformSrtInterpolate") return __updateTransformSrtInterpolate;
            if (property == "updateTransformLookatInterpolate") return __updateTransformLookatInterpolate;
            if (property == "updateTransformGen") return __updateTransformGen;
            if (property == "updateTransformGenInterpolate") return __updateTransformGenInterpolate;
            if (property == "updateTransformGenSrt") return __updateTransformGenSrt;
            if (property == "updateTransformGenLookat") return __updateTransformGenLookat;
            if (property == "updateTransformGenSrtInterpolate") return __updateTransformGenSrtInterpolate;
            if (property == "updateTransformGenLookatInterpolate") return __updateTransformGenLookatInterpolate;
            if (property == "updateTransformAssign") return __updateTransformAssign;
            if (property == "updateTransformAssignInterpolate") return __updateTransformAssignInterpolate;
            if (property == "updatePlaybackStop") return __updatePlaybackStop;
            if (property == "updatePlaybackPlay") return __updatePlaybackPlay;
            if (property == "updatePlaybackPause") return __updatePlaybackPause;
            // "toJSON" yields the object itself. It has no descriptor in GetOwnProperty and is
            // absent from GetOwnPropertyKeys, so it is readable but not listed or reported as an
            // own property.
            if (property == "toJSON") return this;
            // Any other name, including symbols, reads as undefined. No prototype lookup is done
            // here.
            return JsValue.Undefined;
        }

        /// <summary>
        /// Returning false refuses every assignment. Under standard JS semantics, strict-mode
        /// script code then gets a TypeError, while sloppy-mode assignments are silently ignored.
        /// </summary>
        public override bool Set(JsValue property, JsValue value, JsValue receiver)
        {
            return false;
        }

        /// <summary>
        /// Returns the descriptor for each name that Get serves, except "toJSON". Function
        /// descriptors wrap the same cached function objects that Get returns, so the two paths
        /// agree on identity.
        /// </summary>
        public override PropertyDescriptor GetOwnProperty(JsValue property)
        {
            if (property == "playback") return _playback_property;
            if (property == "defineScalar") return __defineScalar_property;
            if (property == "updateScalar") return __updateScalar_property;
            if (property == "updateScalarInterpolate") return __updateScalarInterpolate_property;
            if (property == "updateScalarGen") return __updateScalarGen_property;
            if (property == "updateScalarGenInterpolate") return __updateScalarGenInterpolate_property;
            if (property == "updateScalarAssign") return __updateScalarAssign_property;
            if (property == "updateScalarAssignInterpolate") return __updateScalarAssignInterpolate_property;
            if (property == "defineString") return __defineString_property;
            if (property == "updateString") return __updateString_property;
            if (property == "updateStringGen") return __updateStringGen_property;
            if (property == "updateStringAssign") return __updateStringAssign_property;
            if (property == "defineLink") return __defineLink_property;
            if (property == "updateLink") return __updateLink_property;
            if (property == "updateLinkGen") return __updateLinkGen_property;
            if (property == "updateLinkAssign") return __updateLinkAssign_property;
            if (property == "defineVector") return __defineVector_property;
            if (property == "updateVector") return __updateVector_property;
            if (property == "updateVectorInterpolate") return __updateVectorInterpolate_property;
            if (property == "updateVectorGen") return __updateVectorGen_property;
            if (property == "updateVectorGenInterpolate") return __updateVectorGenInterpolate_property;
            if (property == "updateVectorAssign") return __updateVectorAssign_property;
            if (property == "updateVectorAssignInterpolate") return __updateVectorAssignInterpolate_property;
            if (property == "defineColor") return __defineColor_property;
            if (property == "updateColor") return __updateColor_property;
            if (property == "updateColorInterpolate") return __updateColorInterpolate_property;
            if (property == "updateColorGen") return __updateColorGen_property;
            if (property == "updateColorGenInterpolate") return __updateColorGenInterpolate_property;
            if (property == "updateColorAssign") return __updateColorAssign_property;
            if (property == "updateColorAssignInterpolate") return __updateColorAssignInterpolate_property;
            if (property == "defineBoolean") return __defineBoolean_property;
            if (property == "updateBoolean") return __updateBoolean_property;
            if (property == "updateBooleanGen") return __updateBooleanGen_property;
            if (property == "updateBooleanAssign") return __updateBooleanAssign_property;
            if (property == "defineJson") return __defineJson_property;
            if (property == "updateJson") return __updateJson_property;
            if (property == "updateJsonGen") return __updateJsonGen_property;
            if (property == "updateJsonAssign") return __updateJsonAssign_property;
            if (property == "defineTransform") return __defineTransform_property;
            if (property == "updateTransformSrt") return __updateTransformSrt_property;
            if (property == "updateTransformLookat") return __updateTransformLookat_property;
            if (property == "updateTransformSrtInterpolate") return __updateTransformSrtInterpolate_property;
            if (property == "updateTransformLookatInterpolate") return __updateTransformLookatInterpolate_property;
            if (property == "updateTransformGen") return __updateTransformGen_property;
            if (property == "updateTransformGenInterpolate") return __updateTransformGenInterpolate_property;
            if (property == "updateTransformGenSrt") return __updateTransformGenSrt_property;
            if (property == "updateTransformGenLookat") return __updateTransformGenLookat_property;
            if (property == "updateTransformGenSrtInterpolate") return __updateTransformGenSrtInterpolate_property;
            if (property == "updateTransformGenLookatInterpolate") return __updateTransformGenLookatInterpolate_property;
            if (property == "updateTransformAssign") return __updateTransformAssign_property;
            if (property == "updateTransformAssignInterpolate") return __updateTransformAssignInterpolate_property;
            if (property == "updatePlaybackStop") return __updatePlaybackStop_property;
            if (property == "updatePlaybackPlay") return __updatePlaybackPlay_property;
            if (property == "updatePlaybackPause") return __updatePlaybackPause_property;
            // An undefined descriptor tells the engine there is no own property, so hasOwnProperty
            // is false for unknown names and for "toJSON".
            return PropertyDescriptor.Undefined;
        }

        /// <summary>
        /// Throwing rather than ignoring makes any attempt to add or redefine a property fail
        /// loudly on the host side.
        /// </summary>
        protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc)
        {
            throw new InvalidOperationException("Instance does not support setting new properties.");
        }

        /// <summary>
        /// The types filter is ignored, and no symbol keys are ever reported. The list is built on
        /// the first call and the same instance is returned afterwards, so changing it would alter
        /// what later enumerations see.
        /// </summary>
        public override List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol)
        {
            // Key order follows the order of the Get chain, so Object.keys and for-in list members
            // in that order. "toJSON" is left out, so it does not appear in enumeration.
            return keys ?? (keys = new List<JsValue>
            {
                "playback",
                "defineScalar",
                "updateScalar",
                "updateScalarInterpolate",
                "updateScalarGen",
                "updateScalarGenInterpolate",
                "updateScalarAssign",
                "updateScalarAssignInterpolate",
                "defineString",
                "updateString",
                "updateStringGen",
                "updateStringAssign",
                "defineLink",
                "updateLink",
                "updateLinkGen",
                "updateLinkAssign",
                "defineVector",
                "updateVector",
                "updateVectorInterpolate",
                "updateVectorGen",
                "updateVectorGenInterpolate",
                "updateVectorAssign",
                "updateVectorAssignInterpolate",
                "defineColor",
                "updateColor",
                "updateColorInterpolate",
                "updateColorGen",
                "updateColorGenInterpolate",
                "updateColorAssign",
                "updateColorAssignInterpolate",
                "defineBoolean",
                "updateBoolean",
                "updateBooleanGen",
                "updateBooleanAssign",
                "defineJson",
                "updateJson",
                "updateJsonGen",
                "updateJsonAssign",
                "defineTransform",
                "updateTransformSrt",
                "updateTransformLookat",
                "updateTransformSrtInterpolate",
                "updateTransformLookatInterpolate",
                "updateTransformGen",
                "updateTransformGenInterpolate",
                "updateTransformGenSrt",
                "updateTransformGenLookat",
                "updateTransformGenSrtInterpolate",
                "updateTransformGenLookatInterpolate",
                "updateTransformAssign",
                "updateTransformAssignInterpolate",
                "updatePlaybackStop",
                "updatePlaybackPlay",
                "updatePlaybackPause",
            });
        }
        #endregion
        #region Update
        /// <summary>
        /// Created on first access and cached in its backing field, so every read of defineScalar
        /// returns the same function object. Length 0 means the function's length property reports
        /// 0 whatever arguments the implementation reads. AllForbidden fixes the function's own
        /// name and length.
        /// </summary>
        private Function __defineScalar { get { return __defineScalar_backingField ?? (__defineScalar_backingField = new ClrFunction(Engine, "defineScalar", defineScalarFunctionImpl, 0, PropertyFlag.AllForbidden)); } }
        /// <summary>
        /// Method descriptors are not writable, enumerable and configurable. They wrap the cached
        /// function, so building one also forces the function into existence.
        /// </summary>
        private PropertyDescriptor __defineScalar_property { get { return __defineScalar_property_backingField ?? (__defineScalar_property_backingField = new PropertyDescriptor(__defineScalar, false, true, true)); } }

        /// <summary>
        /// The name passed to ClrFunction becomes the function's name in scripts, so it matches the
        /// key used in Get.
        /// </summary>
        private Function __updateScalar { get { return __updateScalar_backingField ?? (__updateScalar_backingField = new ClrFunction(Engine, "updateScalar", updateScalarFunctionImpl, 0, PropertyFlag.AllForbidden)); } }
        /// <summary>
        /// Cached like the function it wraps. Repeated descriptor lookups through GetOwnProperty do
        /// not allocate after the first one.
        /// </summary>
        private PropertyDescriptor __updateScalar_property { get { return __updateScalar_property_backingField ?? (__updateScalar_property_backingField = new PropertyDescriptor(__updateScalar, false, true, true)); } }

        /// <summary>
        /// The lazy pattern means members a script never touches cost no allocation.
        /// </summary>
        private Function __updateScalarInterpolate { get { return __updateScalarInterpolate_backingField ?? (__updateScalarInterpolate_backingField = new ClrFunction(Engine, "updateScalarInterpolate", updateScalarInterpolateFunctionImpl, 0, PropertyFlag.AllForbidden)); } }
        /// <summary>
        /// Returned only for the "updateScalarInterpolate" key in GetOwnProperty.
        /// </summary>
        private PropertyDescriptor __updateScalarInterpolate_property { get { return __updateScalarInterpolate_property_backingField ?? (__updateScalarInterpolate_property_backingField = new PropertyDescriptor(__updateScalarInterpolate, false, true, true)); } }

        /// <summary>
        /// A script comparing two reads of updateScalarGen with === gets true, because the backing
        /// field holds the single instance.
        /// </summary>
        private Function __updateScalarGen { get { return __updateScalarGen_backingField ?? (__updateScalarGen_backingField = new ClrFunction(Engine, "updateScalarGen", updateScalarGenFunctionImpl, 0, PropertyFlag.AllForbidden)); } }
        /// <summary>
        /// Shares its flags with the other method descriptors, so reflection sees every function
        /// member the same way.
        /// </summary>
        private PropertyDescriptor __updateScalarGen_property { get { return __updateScalarGen_property_backingField ?? (__updateScalarGen_property_backingField = new PropertyDescriptor(__updateScalarGen, false, true, true)); } }

        /// <summary>
        /// updateScalarGenInterpolateFunctionImpl receives the raw call arguments. Length 0 gives
        /// scripts no hint of their count.
        /// </summary>
        private Function __updateScalarGenInterpolate { get { return __updateScalarGenInterpolate_backingField ?? (__updateScalarGenInterpolate_backingField = new ClrFunction(Engine, "updateScalarGenInterpolate", updateScalarGenInterpolateFunctionImpl, 0, PropertyFlag.AllForbidden)); } }
        /// <summary>
        /// Kept separate from the function's backing field, so the function can exist before its
        /// descriptor is requested.
        /// </summary>
        private PropertyDescriptor __updateScalarGenInterpolate_property { get { return __updateScalarGenInterpolate_property_backingField ?? (__updateScalarGenInterpolate_property_backingField = new PropertyDescriptor(__updateScalarGenInterpolate, false, true, true)); } }

        /// <summary>
        /// Created on the engine this object was built with, so it must not be handed to a
        /// different engine.
        /// </summary>
        private Function __updateScalarAssign { get { return __updateScalarAssign_backingField ?? (__updateScalarAssign_backingField = new ClrFunction(Engine, "updateScalarAssign", updateScalarAssignFunctionImpl, 0, PropertyFlag.AllForbidden)); } }
        /// <summary>
        /// Configurable here only marks the descriptor. Redefinition still fails, because
        /// SetOwnProperty throws.
        /// </summary>
        private PropertyDescriptor __updateScalarAssign_property { get { return __updateScalarAssign_property_backingField ?? (__updateScalarAssign_property_backingField = new PropertyDescriptor(__updateScalarAssign, false, true, true)); } }

        /// <summary>
        /// Its name matches the "updateScalarAssignInterpolate" key in both Get and the key list.
        /// </summary>
        private Function __updateScalarAssignInterpolate { get { return __updateScalarAssignInterpolate_backingField ?? (__updateScalarAssignInterpolate_backingField = new ClrFunction(Engine, "updateScalarAssignInterpolate", updateScalarAssignInterpolateFunctionImpl, 0, PropertyFlag.AllForbidden)); } }
        /// <summary>
        /// The same descriptor instance is returned on every call for this name.
        /// </summary>
        private PropertyDescriptor __updateScalarAssignInterpolate_property { get { return __updateScalarAssignInterpolate_property_backingField ?? (__updateScalarAssignInterpolate_property_backingField = new PropertyDescriptor(__updateScalarAssignInterpolate, false, true, true)); } }

        /// <summary>
        /// The first string member. It follows the same lazy creation and caching as the scalar
        /// members.
        /// </summary>
        private Function __defineString { get { return __defineString_backingField ?? (__defineString_backingField = new ClrFunction(Engine, "defineString", defineStringFunctionImpl, 0, PropertyFlag.AllForbidden)); } }
        /// <summary>
        /// Not writable, so an assignment to defineString is refused, as Set refuses all
        /// assignments anyway.
        /// </summary>
        private PropertyDescriptor __defineString_property { get { return __defineString_property_backingField ?? (__defineString_property_backingField = new PropertyDescriptor(__defineString, false, true, true)); } }

        /// <summary>
        /// Reads of updateString return this cached function, which calls updateStringFunctionImpl
        /// on each invocation.
        /// </summary>
        private Function __updateString { get { return __updateString_backingField ?? (__updateString_backingField = new ClrFunction(Engine, "updateString", updateStringFunctionImpl, 0, PropertyFlag.AllForbidden)); } }
        /// <summary>
        /// Returned by GetOwnProperty for "updateString". Like every method descriptor, it wraps
        /// the single cached function.
        /// </summary>
        private PropertyDescriptor __updateString_property { get { return __updateString_property_backingField ?? (__updateString_property_backingField = new PropertyDescriptor(__updateString, false, true, true)); } }
        #endregion
    }
}
