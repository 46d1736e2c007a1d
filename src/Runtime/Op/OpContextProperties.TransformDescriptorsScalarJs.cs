/*
 * Exposes C# operations of this Jint object to scripts as JavaScript functions. Each operation
 * gets a pair of members built on first read: a ClrFunction that wraps a matching ...FunctionImpl
 * method, and a PropertyDescriptor holding that same function, so reading a descriptor first
 * forces its function into existence and both stay cached in backing fields. When a script calls
 * one of these functions, the ...FunctionImpl method converts the JsValue arguments in order
 * through PropertyIdConverters, ProtobufConversions or OpOptions_AutoJsConversions. It then picks
 * a call shape from how many arguments were given, invokes the C# method on this instance and
 * returns undefined.
 */
using Jint;

namespace Velletra.HoloScript.Runtime.Op
{
    public partial class OpContextProperties : Jint.Native.Object.ObjectInstance
    {
        /// <summary>
        /// Descriptor that presents updateJsonGen to scripts. enumerable: false keeps it out of
        /// for...in and Object.keys, while writable and configurable let a script reassign or
        /// delete the property.
        /// </summary>
        private Jint.Runtime.Descriptors.PropertyDescriptor __updateJsonGen_property
        {
            get
            {
                // The assignment inside the ?? runs only while the backing field is null, so the
                // descriptor is built on the first read and the stored instance is returned on
                // every later read.
                return this.__updateJsonGen_property_backingField ?? (this.__updateJsonGen_property_backingField = new Jint.Runtime.Descriptors.PropertyDescriptor(__updateJsonGen, enumerable: false, writable: true, configurable: true));
            }
        }
        
        /// <summary>
        /// Function object for updateJsonAssign, created on first read and then reused, so every
        /// read on this instance yields the same function. length: 0 with AllForbidden makes the
        /// function's length property report 0 and stay locked, whatever number of arguments
        /// updateJsonAssignFunctionImpl actually reads.
        /// </summary>
        private Jint.Native.Function.Function __updateJsonAssign
        {
            get
            {
                return this.__updateJsonAssign_backingField ?? (this.__updateJsonAssign_backingField = new Jint.Runtime.Interop.ClrFunction(Engine, "updateJsonAssign", updateJsonAssignFunctionImpl, length: 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden));
            }
        }
        
        /// <summary>
        /// Reading this descriptor reads __updateJsonAssign first, so the function and its
        /// descriptor come into being together and the descriptor always holds the cached function.
        /// </summary>
        private Jint.Runtime.Descriptors.PropertyDescriptor __updateJsonAssign_property
        {
            get
            {
                return this.__updateJsonAssign_property_backingField ?? (this.__updateJsonAssign_property_backingField = new Jint.Runtime.Descriptors.PropertyDescriptor(__updateJsonAssign, enumerable: false, writable: true, configurable: true));
            }
        }
        
        /// <summary>
        /// The string "defineTransform" is the name scripts see on the function. It is the impl
        /// method name without its FunctionImpl suffix, which is how each function here maps to its
        /// handler.
        /// </summary>
        private Jint.Native.Function.Function __defineTransform
        {
            get
            {
                // Engine is the engine this object belongs to, so the function is bound to the
                // same engine as the object that exposes it.
                return this.__defineTransform_backingField ?? (this.__defineTransform_backingField = new Jint.Runtime.Interop.ClrFunction(Engine, "defineTransform", defineTransformFunctionImpl, length: 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden));
            }
        }
        
        private Jint.Runtime.Descriptors.PropertyDescriptor __defineTransform_property
        {
            get
            {
                // Same shape as the other descriptors: hidden from enumeration, but scripts may
                // overwrite or remove it.
                return this.__defineTransform_property_backingField ?? (this.__defineTransform_property_backingField = new Jint.Runtime.Descriptors.PropertyDescriptor(__defineTransform, enumerable: false, writable: true, configurable: true));
            }
        }
        
        /// <summary>
        /// The delegate captures updateTransformSrtFunctionImpl on this instance, so calls from
        /// script reach this object's state.
        /// </summary>
        private Jint.Native.Function.Function __updateTransformSrt
        {
            get
            {
                return this.__updateTransformSrt_backingField ?? (this.__updateTransformSrt_backingField = new Jint.Runtime.Interop.ClrFunction(Engine, "updateTransformSrt", updateTransformSrtFunctionImpl, length: 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden));
            }
        }
        
        private Jint.Runtime.Descriptors.PropertyDescriptor __updateTransformSrt_property
        {
            get
            {
                return this.__updateTransformSrt_property_backingField ?? (this.__updateTransformSrt_property_backingField = new Jint.Runtime.Descriptors.PropertyDescriptor(__updateTransformSrt, enumerable: false, writable: true, configurable: true));
            }
        }
        
        /// <summary>
        /// Each getter is independent: reading one builds only its own function, so operations a
        /// script never touches are never allocated.
        /// </summary>
        private Jint.Native.Function.Function __updateTransformLookat
        {
            get
            {
                return this.__updateTransformLookat_backingField ?? (this.__updateTransformLookat_backingField = new Jint.Runtime.Interop.ClrFunction(Engine, "updateTransformLookat", updateTransformLookatFunctionImpl, length: 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden));
            }
        }
        
        private Jint.Runtime.Descriptors.PropertyDescriptor __updateTransformLookat_property
        {
            get
            {
                return this.__updateTransformLookat_property_backingField ?? (this.__updateTransformLookat_property_backingField = new Jint.Runtime.Descriptors.PropertyDescriptor(__updateTransformLookat, enumerable: false, writable: true, configurable: true));
            }
        }
        
        /// <summary>
        /// Wraps updateTransformSrtInterpolateFunctionImpl under the script name
        /// updateTransformSrtInterpolate.
        /// </summary>
        private Jint.Native.Function.Function __updateTransformSrtInterpolate
        {
            get
            {
                return this.__updateTransformSrtInterpolate_backingField ?? (this.__updateTransformSrtInterpolate_backingField = new Jint.Runtime.Interop.ClrFunction(Engine, "updateTransformSrtInterpolate", updateTransformSrtInterpolateFunctionImpl, length: 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden));
            }
        }
        
        private Jint.Runtime.Descriptors.PropertyDescriptor __updateTransformSrtInterpolate_property
        {
            get
            {
                return this.__updateTransformSrtInterpolate_property_backingField ?? (this.__updateTransformSrtInterpolate_property_backingField = new Jint.Runtime.Descriptors.PropertyDescriptor(__updateTransformSrtInterpolate, enumerable: false, writable: true, configurable: true));
            }
        }
        
        /// <summary>
        /// Wraps updateTransformLookatInterpolateFunctionImpl under the script name
        /// updateTransformLookatInterpolate.
        /// </summary>
        private Jint.Native.Function.Function __updateTransformLookatInterpolate
        {
            get
            {
                return this.__updateTransformLookatInterpolate_backingField ?? (this.__updateTransformLookatInterpolate_backingField = new Jint.Runtime.Interop.ClrFunction(Engine, "updateTransformLookatInterpolate", updateTransformLookatInterpolateFunctionImpl, length: 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden));
            }
        }
        
        private Jint.Runtime.Descriptors.PropertyDescriptor __updateTransformLookatInterpolate_property
        {
            get
            {
                return this.__updateTransformLookatInterpolate_property_backingField ?? (this.__updateTransformLookatInterpolate_property_backingField = new Jint.Runtime.Descriptors.PropertyDescriptor(__updateTransformLookatInterpolate, enumerable: false, writable: true, configurable: true));
            }
        }
        
        /// <summary>
        /// Wraps updateTransformGenFunctionImpl; the Gen and Interpolate variants below follow the
        /// same two-member pattern.
        /// </summary>
        private Jint.Native.Function.Function __updateTransformGen
        {
            get
            {
                return this.__updateTransformGen_backingField ?? (this.__updateTransformGen_backingField = new Jint.Runtime.Interop.ClrFunction(Engine, "updateTransformGen", updateTransformGenFunctionImpl, length: 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden));
            }
        }
        
        private Jint.Runtime.Descriptors.PropertyDescriptor __updateTransformGen_property
        {
            get
            {
                return this.__updateTransformGen_property_backingField ?? (this.__updateTransformGen_property_backingField = new Jint.Runtime.Descriptors.PropertyDescriptor(__updateTransformGen, enumerable: false, writable: true, configurable: true));
            }
        }
        
        private Jint.Native.Function.Function __updateTransformGenInterpolate
        {
            get
            {
                return this.__updateTransformGenInterpolate_backingField ?? (this.__updateTransformGenInterpolate_backingField = new Jint.Runtime.Interop.ClrFunction(Engine, "updateTransformGenInterpolate", updateTransformGenInterpolateFunctionImpl, length: 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden));
            }
        }
        
        private Jint.Runtime.Descriptors.PropertyDescriptor __updateTransformGenInterpolate_property
        {
            get
            {
                return this.__updateTransformGenInterpolate_property_backingField ?? (this.__updateTransformGenInterpolate_property_backingField = new Jint.Runtime.Descriptors.PropertyDescriptor(__updateTransformGenInterpolate, enumerable: false, writable: true, configurable: true));
            }
        }
        
        /// <summary>
        /// Wraps updateTransformGenSrtFunctionImpl under the script name updateTransformGenSrt.
        /// </summary>
        private Jint.Native.Function.Function __updateTransformGenSrt
        {
            get
            {
                return this.__updateTransformGenSrt_backingField ?? (this.__updateTransformGenSrt_backingField = new Jint.Runtime.Interop.ClrFunction(Engine, "updateTransformGenSrt", updateTransformGenSrtFunctionImpl, length: 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden));
            }
        }
        
        private Jint.Runtime.Descriptors.PropertyDescriptor __updateTransformGenSrt_property
        {
            get
            {
                return this.__updateTransformGenSrt_property_backingField ?? (this.__updateTransformGenSrt_property_backingField = new Jint.Runtime.Descriptors.PropertyDescriptor(__updateTransformGenSrt, enumerable: false, writable: true, configurable: true));
            }
        }
        
        private Jint.Native.Function.Function __updateTransformGenLookat
        {
            get
            {
                return this.__updateTransformGenLookat_backingField ?? (this.__updateTransformGenLookat_backingField = new Jint.Runtime.Interop.ClrFunction(Engine, "updateTransformGenLookat", updateTransformGenLookatFunctionImpl, length: 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden));
            }
        }
        
        private Jint.Runtime.Descriptors.PropertyDescriptor __updateTransformGenLookat_property
        {
            get
            {
                return this.__updateTransformGenLookat_property_backingField ?? (this.__updateTransformGenLookat_property_backingField = new Jint.Runtime.Descriptors.PropertyDescriptor(__updateTransformGenLookat, enumerable: false, writable: true, configurable: true));
            }
        }
        
        /// <summary>
        /// Wraps updateTransformGenSrtInterpolateFunctionImpl under the script name
        /// updateTransformGenSrtInterpolate.
        /// </summary>
        private Jint.Native.Function.Function __updateTransformGenSrtInterpolate
        {
            get
            {
                return this.__updateTransformGenSrtInterpolate_backingField ?? (this.__updateTransformGenSrtInterpolate_backingField = new Jint.Runtime.Interop.ClrFunction(Engine, "updateTransformGenSrtInterpolate", updateTransformGenSrtInterpolateFunctionImpl, length: 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden));
            }
        }
        
        private Jint.Runtime.Descriptors.PropertyDescriptor __updateTransformGenSrtInterpolate_property
        {
            get
            {
                return this.__updateTransformGenSrtInterpolate_property_backingField ?? (this.__updateTransformGenSrtInterpolate_property_backingField = new Jint.Runtime.Descriptors.PropertyDescriptor(__updateTransformGenSrtInterpolate, enumerable: false, writable: true, configurable: true));
            }
        }
        
        private Jint.Native.Function.Function __updateTransformGenLookatInterpolate
        {
            get
            {
                return this.__updateTransformGenLookatInterpolate_backingField ?? (this.__updateTransformGenLookatInterpolate_backingField = new Jint.Runtime.Interop.ClrFunction(Engine, "updateTransformGenLookatInterpolate", updateTransformGenLookatInterpolateFunctionImpl, length: 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden));
            }
        }
        
        private Jint.Runtime.Descriptors.PropertyDescriptor __updateTransformGenLookatInterpolate_property
        {
            get
            {
                return this.__updateTransformGenLookatInterpolate_property_backingField ?? (this.__updateTransformGenLookatInterpolate_property_backingField = new Jint.Runtime.Descriptors.PropertyDescriptor(__updateTransformGenLookatInterpolate, enumerable: false, writable: true, configurable: true));
            }
        }
        
        /// <summary>
        /// Wraps updateTransformAssignFunctionImpl under the script name updateTransformAssign.
        /// </summary>
        private Jint.Native.Function.Function __updateTransformAssign
        {
            get
            {
                return this.__updateTransformAssign_backingField ?? (this.__updateTransformAssign_backingField = new Jint.Runtime.Interop.ClrFunction(Engine, "updateTransformAssign", updateTransformAssignFunctionImpl, length: 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden));
            }
        }
        
        private Jint.Runtime.Descriptors.PropertyDescriptor __updateTransformAssign_property
        {
            get
            {
                return this.__updateTransformAssign_property_backingField ?? (this.__updateTransformAssign_property_backingField = new Jint.Runtime.Descriptors.PropertyDescriptor(__updateTransformAssign, enumerable: false, writable: true, configurable: true));
            }
        }
        
        private Jint.Native.Function.Function __updateTransformAssignInterpolate
        {
            get
            {
                return this.__updateTransformAssignInterpolate_backingField ?? (this.__updateTransformAssignInterpolate_backingField = new Jint.Runtime.Interop.ClrFunction(Engine, "updateTransformAssignInterpolate", updateTransformAssignInterpolateFunctionImpl, length: 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden));
            }
        }
        
        private Jint.Runtime.Descriptors.PropertyDescriptor __updateTransformAssignInterpolate_property
        {
            get
            {
                return this.__updateTransformAssignInterpolate_property_backingField ?? (this.__updateTransformAssignInterpolate_property_backingField = new Jint.Runtime.Descriptors.PropertyDescriptor(__updateTransformAssignInterpolate, enumerable: false, writable: true, configurable: true));
            }
        }
        
        /// <summary>
        /// The playback functions (stop, play, pause) use the same pattern: a lazily built
        /// ClrFunction plus a descriptor that holds it.
        /// </summary>
        private Jint.Native.Function.Function __updatePlaybackStop
        {
            get
            {
                return this.__updatePlaybackStop_backingField ?? (this.__updatePlaybackStop_backingField = new Jint.Runtime.Interop.ClrFunction(Engine, "updatePlaybackStop", updatePlaybackStopFunctionImpl, length: 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden));
            }
        }
        
        private Jint.Runtime.Descriptors.PropertyDescriptor __updatePlaybackStop_property
        {
            get
            {
                return this.__updatePlaybackStop_property_backingField ?? (this.__updatePlaybackStop_property_backingField = new Jint.Runtime.Descriptors.PropertyDescriptor(__updatePlaybackStop, enumerable: false, writable: true, configurable: true));
            }
        }
        
        private Jint.Native.Function.Function __updatePlaybackPlay
        {
            get
            {
                return this.__updatePlaybackPlay_backingField ?? (this.__updatePlaybackPlay_backingField = new Jint.Runtime.Interop.ClrFunction(Engine, "updatePlaybackPlay", updatePlaybackPlayFunctionImpl, length: 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden));
            }
        }
        
        private Jint.Runtime.Descriptors.PropertyDescriptor __updatePlaybackPlay_property
        {
            get
            {
                return this.__updatePlaybackPlay_property_backingField ?? (this.__updatePlaybackPlay_property_backingField = new Jint.Runtime.Descriptors.PropertyDescriptor(__updatePlaybackPlay, enumerable: false, writable: true, configurable: true));
            }
        }
        
        /// <summary>
        /// Wraps updatePlaybackPauseFunctionImpl under the script name updatePlaybackPause.
        /// </summary>
        private Jint.Native.Function.Function __updatePlaybackPause
        {
            get
            {
                return this.__updatePlaybackPause_backingField ?? (this.__updatePlaybackPause_backingField = new Jint.Runtime.Interop.ClrFunction(Engine, "updatePlaybackPause", updatePlaybackPauseFunctionImpl, length: 0, Jint.Runtime.Descriptors.PropertyFlag.AllForbidden));
            }
        }
        
        private Jint.Runtime.Descriptors.PropertyDescriptor __updatePlaybackPause_property
        {
            get
            {
                return this.__updatePlaybackPause_property_backingField ?? (this.__updatePlaybackPause_property_backingField = new Jint.Runtime.Descriptors.PropertyDescriptor(__updatePlaybackPause, enumerable: false, writable: true, configurable: true));
            }
        }
        
        /// <summary>
        /// Handles the defineScalar script function. Both arguments are required: arguments[0]
        /// becomes a PropertyId and arguments[1] a ScalarPropertyDeclaration, and any further
        /// arguments are ignored. For example, defineScalar(id) throws an ArgumentException whose
        /// message ends in "(1 provided)." before defineScalar is reached.
        /// </summary>
        private Jint.Native.JsValue defineScalarFunctionImpl(Jint.Native.JsValue thisObject, Jint.Native.JsValue[] arguments)
        {
            // thisObject, the JS receiver, is never consulted; the call always targets this C#
            // instance, so a function copied off the object into a variable still acts on this
            // object.
            var @this = this;
            Velletra.Comm.Prop.PropertyId __p_propertyId = default;
            if (arguments.Length == 0)
            {
                // Checked before any conversion, so a call with no arguments fails without
                // reaching PropertyIdConverters.
                throw new System.ArgumentException(string.Format("Insufficient Argument Count for function 'defineScalar(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.ScalarPropertyDeclaration)' ({0} provided).", arguments.Length));
            }
            // The first argument is converted before the count for the second is checked, so in a
            // one-argument call an error from this conversion surfaces ahead of the count error.
            __p_propertyId = Velletra.Comm.Prop.PropertyIdConverters.FromJs(arguments[0]);
            Velletra.Comm.Comm.LiveTypes.ScalarPropertyDeclaration __p_decl = default;
            // Since zero arguments were rejected above, <= 1 here means exactly one argument.
            if (arguments.Length <= 1)
            {
                throw new System.ArgumentException(string.Format("Insufficient Argument Count for function 'defineScalar(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.ScalarPropertyDeclaration)' ({0} provided).", arguments.Length));
            }
            __p_decl = ProtobufConversions.FromJs<Velletra.Comm.Comm.LiveTypes.ScalarPropertyDeclaration>(arguments[1]);
            @this.defineScalar(__p_propertyId, __p_decl);
            // Scripts get undefined back; any effect of the call is visible only through the
            // object's state.
            return Jint.Native.JsValue.Undefined;
        }
        
        /// <summary>
        /// Handles updateScalar. The property id and the number are required; options are optional.
        /// __p_overloadIdx counts how many leading arguments were read and selects the call: 2
        /// passes null for the options, 3 passes the converted options. For example,
        /// updateScalar(id, 2.5) calls updateScalar(id, 2.5f, null), while updateScalar(id, 2.5,
        /// opts, x) uses opts and ignores x.
        /// </summary>
        private Jint.Native.JsValue updateScalarFunctionImpl(Jint.Native.JsValue thisObject, Jint.Native.JsValue[] arguments)
        {
            var @this = this;
            int __p_overloadIdx = default;
            Velletra.Comm.Prop.PropertyId __p_propertyId = default;
            // The value 1 never reaches the dispatch below: any call with fewer than two arguments
            // throws first, so the index is 2 or 3 by then.
            __p_overloadIdx = 1;
            if (arguments.Length == 0)
            {
                throw new System.ArgumentException(string.Format("Insufficient Argument Count for function 'updateScalar(Velletra.Comm.Prop.PropertyId,float,Velletra.HoloScript.Runtime.Op.OpOptions)' ({0} provided).", arguments.Length));
            }
            __p_propertyId = Velletra.Comm.Prop.PropertyIdConverters.FromJs(arguments[0]);
            float __p_newValue = default;
            __p_overloadIdx = 2;
            if (arguments.Length <= 1)
            {
                throw new System.ArgumentException(string.Format("Insufficient Argument Count for function 'updateScalar(Velletra.Comm.Prop.PropertyId,float,Velletra.HoloScript.Runtime.Op.OpOptions)' ({0} provided).", arguments.Length));
            }
            // The JS number is a double narrowed to float, so precision can be lost. For example,
            // 16777217 arrives as 16777216, and 0.1 becomes the nearest float rather than the
            // exact double.
            __p_newValue = (float)arguments[1].AsNumber();
            Velletra.HoloScript.Runtime.Op.OpOptions __p_options = default;
            if (arguments.Length > 2)
            {
                // Any third argument, even an explicit undefined or null, goes through
                // OpOptions_AutoJsConversions and raises the index to 3; what such a value
                // converts to is decided by that converter.
                __p_options = OpOptions_AutoJsConversions.FromJs(arguments[2], Engine);
                __p_overloadIdx = 3;
            }
            // With exactly two arguments the options are passed as a literal null; otherwise the
            // converted value is passed.
            if (__p_overloadIdx == 2)
            {
                @this.updateScalar(__p_propertyId, __p_newValue, null);
            }
            else
            {
                @this.updateScalar(__p_propertyId, __p_newValue, __p_options);
            }
            return Jint.Native.JsValue.Undefined;
        }
        
        /// <summary>
        /// Handles updateScalarInterpolate, with two optional trailing arguments: interpolation,
        /// then options. Optional arguments fill from the left, so options cannot be given without
        /// an interpolation slot; updateScalarInterpolate(id, 1, undefined, opts) sends undefined
        /// through ProtobufConversions as the interpolation. Index 2 passes null for both, 3 passes
        /// only the interpolation, and 4 passes both.
        /// </summary>
        private Jint.Native.JsValue updateScalarInterpolateFunctionImpl(Jint.Native.JsValue thisObject, Jint.Native.JsValue[] arguments)
        {
            var @this = this;
            int __p_overloadIdx = default;
            Velletra.Comm.Prop.PropertyId __p_propertyId = default;
            __p_overloadIdx = 1;
            if (arguments.Length == 0)
            {
                throw new System.ArgumentException(string.Format("Insufficient Argument Count for function 'updateScalarInterpolate(Velletra.Comm.Prop.PropertyId,float,Velletra.Comm.Comm.LiveTypes.Interpolation,Velletra.HoloScript.Runtime.Op.OpOptions)' ({0} provided).", arguments.Length));
            }
            __p_propertyId = Velletra.Comm.Prop.PropertyIdConverters.FromJs(arguments[0]);
            float __p_newValue = default;
            __p_overloadIdx = 2;
            if (arguments.Length <= 1)
            {
                throw new System.ArgumentException(string.Format("Insufficient Argument Count for function 'updateScalarInterpolate(Velletra.Comm.Prop.PropertyId,float,Velletra.Comm.Comm.LiveTypes.Interpolation,Velletra.HoloScript.Runtime.Op.OpOptions)' ({0} provided).", arguments.Length));
            }
            // Same double-to-float narrowing as in updateScalar.
            __p_newValue = (float)arguments[1].AsNumber();
            Velletra.Comm.Comm.LiveTypes.Interpolation __p_interpolation = default;
            if (arguments.Length > 2)
            {
                // The interpolation is converted only when a third argument exists; otherwise
                // __p_interpolation keeps its default and is not used, because index 2 passes
                // null.
                __p_interpolation = ProtobufConversions.FromJs<Velletra.Comm.Comm.LiveTypes.Interpolation>(arguments[2]);
                __p_overloadIdx = 3;
            }
            Velletra.HoloScript.Runtime.Op.OpOptions __p_options = default;
            // This check does not depend on the interpolation branch, but it needs more than three
            // arguments, so the index reaches 4 only after the interpolation was also read.
            if (arguments.Length > 3)
            {
                __p_options = OpOptions_AutoJsConversions.FromJs(arguments[3], Engine);
                __p_overloadIdx = 4;
            }
            // Worked cases: (id, 1) gives index 2 and two nulls; (id, 1, interp) gives index 3;
            // (id, 1, interp, opts) or longer gives index 4, and extra arguments are dropped.
            if (__p_overloadIdx == 2)
            {
                @this.updateScalarInterpolate(__p_propertyId, __p_newValue, null, null);
            }
            else if (__p_overloadIdx == 3)
            {
                @this.updateScalarInterpolate(__p_propertyId, __p_newValue, __p_interpolation, null);
            }
            else
            {
                @this.updateScalarInterpolate(__p_propertyId, __p_newValue, __p_interpolation, __p_options);
            }
            return Jint.Native.JsValue.Undefined;
        }
        
        /// <summary>
        /// Handles updateScalarGen. It follows the updateScalar scheme, but the new value is a
        /// ScalarPropertyValue built by ProtobufConversions instead of a float cast, so no float
        /// narrowing happens at this point.
        /// </summary>
        private Jint.Native.JsValue updateScalarGenFunctionImpl(Jint.Native.JsValue thisObject, Jint.Native.JsValue[] arguments)
        {
            var @this = this;
            int __p_overloadIdx = default;
            Velletra.Comm.Prop.PropertyId __p_propertyId = default;
            __p_overloadIdx = 1;
            if (arguments.Length == 0)
            {
                throw new System.ArgumentException(string.Format("Insufficient Argument Count for function 'updateScalarGen(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.ScalarPropertyValue,Velletra.HoloScript.Runtime.Op.OpOptions)' ({0} provided).", arguments.Length));
            }
            __p_propertyId = Velletra.Comm.Prop.PropertyIdConverters.FromJs(arguments[0]);
            Velletra.Comm.Comm.LiveTypes.ScalarPropertyValue __p_newValue = default;
            __p_overloadIdx = 2;
            if (arguments.Length <= 1)
            {
                throw new System.ArgumentException(string.Format("Insufficient Argument Count for function 'updateScalarGen(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.ScalarPropertyValue,Velletra.HoloScript.Runtime.Op.OpOptions)' ({0} provided).", arguments.Length));
            }
            // Conversion runs after the count check, so a missing value reports the count error
            // rather than a conversion error.
            __p_newValue = ProtobufConversions.FromJs<Velletra.Comm.Comm.LiveTypes.ScalarPropertyValue>(arguments[1]);
            Velletra.HoloScript.Runtime.Op.OpOptions __p_options = default;
            if (arguments.Length > 2)
            {
                // A third argument selects index 3 and is converted with the Engine; with only two
                // arguments, null is passed below.
                __p_options = OpOptions_AutoJsConversions.FromJs(arguments[2], Engine);
                __p_overloadIdx = 3;
            }
            // Two arguments give updateScalarGen(id, value, null); three or more give the
            // converted options, and anything after the third is ignored.
            if (__p_overloadIdx == 2)
            {
                @this.updateScalarGen(__p_propertyId, __p_newValue, null);
            }
            else
            {
                @this.updateScalarGen(__p_propertyId, __p_newValue, __p_options);
            }
            return Jint.Native.JsValue.Undefined;
        }
        
        /// <summary>
        /// Handles updateScalarGenInterpolate. It mirrors updateScalarInterpolate, with a
        /// ScalarPropertyValue in place of the float, and the same left-to-right filling of the
        /// optional interpolation and options.
        /// </summary>
        private Jint.Native.JsValue updateScalarGenInterpolateFunctionImpl(Jint.Native.JsValue thisObject, Jint.Native.JsValue[] arguments)
        {
            var @this = this;
            int __p_overloadIdx = default;
            Velletra.Comm.Prop.PropertyId __p_propertyId = default;
            __p_overloadIdx = 1;
            if (arguments.Length == 0)
            {
                throw new System.ArgumentException(string.Format("Insufficient Argument Count for function 'updateScalarGenInterpolate(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.ScalarPropertyValue,Velletra.Comm.Comm.LiveTypes.Interpolation,Velletra.HoloScript.Runtime.Op.OpOptions)' ({0} provided).", arguments.Length));
            }
            __p_propertyId = Velletra.Comm.Prop.PropertyIdConverters.FromJs(arguments[0]);
            Velletra.Comm.Comm.LiveTypes.ScalarPropertyValue __p_newValue = default;
            __p_overloadIdx = 2;
            if (arguments.Length <= 1)
            {
                throw new System.ArgumentException(string.Format("Insufficient Argument Count for function 'updateScalarGenInterpolate(Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.ScalarPropertyValue,Velletra.Comm.Comm.LiveTypes.Interpolation,Velletra.HoloScript.Runtime.Op.OpOptions)' ({0} provided).", arguments.Length));
            }
            // The value is converted before any optional argument is looked at, so a bad value
            // fails the call even when the interpolation and options would convert.
            __p_newValue = ProtobufConversions.FromJs<Velletra.Comm.Comm.LiveTypes.ScalarPropertyValue>(arguments[1]);
            Velletra.Comm.Comm.LiveTypes.Interpolation __p_interpolation = default;
            if (arguments.Length > 2)
            {
                // Reached only with three or more arguments; index 3 then passes this
                // interpolation with null options.
                __p_interpolation = ProtobufConversions.FromJs<Velletra.Comm.Comm.LiveTypes.Interpolation>(arguments[2]);
                __p_overloadIdx = 3;
            }
            Velletra.HoloScript.Runtime.Op.OpOptions __p_options = default;
            if (arguments.Length > 3)
            {
                // Needs a fourth argument, so it runs only after the interpolation branch has
                // already set the index to 3.
                __p_options = OpOptions_AutoJsConversions.FromJs(arguments[3], Engine);
                __p_overloadIdx = 4;
            }
            // Index 2 passes two nulls, index 3 passes only the interpolation, and index 4 passes
            // both converted values.
            if (__p_overloadIdx == 2)
            {
                @this.updateScalarGenInterpolate(__p_propertyId, __p_newValue, null, null);
            }
            else if (__p_overloadIdx == 3)
            {
                @this.updateScalarGenInterpolate(__p_propertyId, __p_newValue, __p_interpolation, null);
            }
            else
            {
                @this.updateScalarGenInterpolate(__p_propertyId, __p_newValue, __p_interpolation, __p_options);
            }
            return Jint.Native.JsValue.Undefined;
        }
    }
}
