/*
 * Exposes user-control operations to JavaScript running in the Jint engine as a fixed, read-only
 * set of eleven function-valued properties. The property lookups (Get, GetOwnProperty,
 * GetOwnPropertyKeys) map each name to a ClrFunction and its descriptor, both created lazily and
 * cached per instance. When script calls one of these functions, its *FunctionImpl adapter checks
 * the argument count and converts each JsValue to its CLR type. It then fills omitted trailing
 * arguments with defaults and calls the C# method of the same name on this class, returning
 * undefined to script. Writes and new properties are refused, so the set of exposed names changes
 * only by editing the lookup methods and the key list together.
 */
using Velletra.Base.Math;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop;
using Jint;
using Jint.Native;
using Jint.Native.Function;
using Jint.Native.Object;
using Jint.Runtime;
using Jint.Runtime.Descriptors;
using Jint.Runtime.Interop;
using System;
using System.Collections.Generic;

namespace Velletra.HoloScript.Runtime.Op
{
    public partial class OpContextUser : ObjectInstance
    {
        /// <summary>
        /// Answers script reads by comparing the property name against each exposed name in turn
        /// and returning the cached function object, so reading obj.grabObject twice yields the
        /// same Function instance. Unknown names give undefined directly, without consulting a
        /// prototype.
        /// </summary>
        public override JsValue Get(JsValue property, JsValue receiver)
        {
            if (property == "teleportUser") return __teleportUser;
            if (property == "setUserViewControl") return __setUserViewControl;
            if (property == "setUserAvatarBodyControl") return __setUserAvatarBodyControl;
            if (property == "setUserAvatarHeadControl") return __setUserAvatarHeadControl;
            if (property == "setUserAvatarAnimationStateControl") return __setUserAvatarAnimationStateControl;
            if (property == "clearUserViewControl") return __clearUserViewControl;
            if (property == "clearUserAvatarBodyControl") return __clearUserAvatarBodyControl;
            if (property == "clearUserAvatarHeadControl") return __clearUserAvatarHeadControl;
            if (property == "clearUserAnimationStateControl") return __clearUserAnimationStateControl;
            if (property == "grabObject") return __grabObject;
            if (property == "releaseObject") return __releaseObject;
            // toJSON resolves to the object itself, but GetOwnProperty and GetOwnPropertyKeys do
            // not list it, so it does not appear when the keys are enumerated.
            if (property == "toJSON") return this;
            return Undefined;
        }

        /// <summary>
        /// Every assignment from script, to a known or an unknown name, is rejected by returning
        /// false, and nothing is stored.
        /// </summary>
        public override bool Set(JsValue property, JsValue value, JsValue receiver) => false;

        /// <summary>
        /// Must stay in step with Get and GetOwnPropertyKeys. Each name here returns the descriptor
        /// that wraps the same cached Function that Get returns, so reflection such as
        /// Object.getOwnPropertyDescriptor sees the same value as a plain read.
        /// </summary>
        public override PropertyDescriptor GetOwnProperty(JsValue property)
        {
            if (property == "teleportUser") return __teleportUser_property;
            if (property == "setUserViewControl") return __setUserViewControl_property;
            if (property == "setUserAvatarBodyControl") return __setUserAvatarBodyControl_property;
            if (property == "setUserAvatarHeadControl") return __setUserAvatarHeadControl_property;
            if (property == "setUserAvatarAnimationStateControl") return __setUserAvatarAnimationStateControl_property;
            if (property == "clearUserViewControl") return __clearUserViewControl_property;
            if (property == "clearUserAvatarBodyControl") return __clearUserAvatarBodyControl_property;
            if (property == "clearUserAvatarHeadControl") return __clearUserAvatarHeadControl_property;
            if (property == "clearUserAnimationStateControl") return __clearUserAnimationStateControl_property;
            if (property == "grabObject") return __grabObject_property;
            if (property == "releaseObject") return __releaseObject_property;
            // Names that are not exposed report no own property.
            return PropertyDescriptor.Undefined;
        }

        /// <summary>
        /// Defining a property through the descriptor path throws, whereas Set only returns false.
        /// </summary>
        protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc) { throw new InvalidOperationException("Instance does not support setting new properties."); }

        /// <summary>
        /// Built on the first call and reused afterward. The order of this list is the order in
        /// which the names are enumerated, for example by Object.keys.
        /// </summary>
        private List<JsValue> keys;
        public override List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol)
        {
            return keys ??= new List<JsValue>()
            {
                "teleportUser",
                "setUserViewControl",
                "setUserAvatarBodyControl",
                "setUserAvatarHeadControl",
                "setUserAvatarAnimationStateControl",
                "clearUserViewControl",
                "clearUserAvatarBodyControl",
                "clearUserAvatarHeadControl",
                "clearUserAnimationStateControl",
                "grabObject",
                "releaseObject",
            };
        }

        /// <summary>
        /// Each exposed name has two lazily filled field pairs: a ClrFunction bound to its
        /// *FunctionImpl adapter with a declared length of 0, and a descriptor that holds that
        /// function. The ??= creates each one on first access and keeps it for the life of the
        /// instance, so identity comparisons in script stay stable.
        /// </summary>
        private Function __teleportUser_backingField;
        private Function __teleportUser => __teleportUser_backingField ??= new ClrFunction(Engine, "teleportUser", teleportUserFunctionImpl, 0, PropertyFlag.AllForbidden);
        private PropertyDescriptor __teleportUser_property_backingField;
        /// <summary>
        /// The descriptor arguments make the value non-writable, enumerable and configurable. Every
        /// exposed function below uses the same flags.
        /// </summary>
        private PropertyDescriptor __teleportUser_property => __teleportUser_property_backingField ??= new PropertyDescriptor(__teleportUser, false, true, true);
        private Function __setUserViewControl_backingField;
        private Function __setUserViewControl => __setUserViewControl_backingField ??= new ClrFunction(Engine, "setUserViewControl", setUserViewControlFunctionImpl, 0, PropertyFlag.AllForbidden);
        private PropertyDescriptor __setUserViewControl_property_backingField;
        private PropertyDescriptor __setUserViewControl_property => __setUserViewControl_property_backingField ??= new PropertyDescriptor(__setUserViewControl, false, true, true);
        private Function __setUserAvatarBodyControl_backingField;
        private Function __setUserAvatarBodyControl => __setUserAvatarBodyControl_backingField ??= new ClrFunction(Engine, "setUserAvatarBodyControl", setUserAvatarBodyControlFunctionImpl, 0, PropertyFlag.AllForbidden);
        private PropertyDescriptor __setUserAvatarBodyControl_property_backingField;
        private PropertyDescriptor __setUserAvatarBodyControl_property => __setUserAvatarBodyControl_property_backingField ??= new PropertyDescriptor(__setUserAvatarBodyControl, false, true, true);
        private Function __setUserAvatarHeadControl_backingField;
        private Function __setUserAvatarHeadControl => __setUserAvatarHeadControl_backingField ??= new ClrFunction(Engine, "setUserAvatarHeadControl", setUserAvatarHeadControlFunctionImpl, 0, PropertyFlag.AllForbidden);
        private PropertyDescriptor __setUserAvatarHeadControl_property_backingField;
        private PropertyDescriptor __setUserAvatarHeadControl_property => __setUserAvatarHeadControl_property_backingField ??= new PropertyDescriptor(__setUserAvatarHeadControl, false, true, true);
        private Function __setUserAvatarAnimationStateControl_backingField;
        private Function __setUserAvatarAnimationStateControl => __setUserAvatarAnimationStateControl_backingField ??= new ClrFunction(Engine, "setUserAvatarAnimationStateControl", setUserAvatarAnimationStateControlFunctionImpl, 0, PropertyFlag.AllForbidden);
        private PropertyDescriptor __setUserAvatarAnimationStateControl_property_backingField;
        private PropertyDescriptor __setUserAvatarAnimationStateControl_property => __setUserAvatarAnimationStateControl_property_backingField ??= new PropertyDescriptor(__setUserAvatarAnimationStateControl, false, true, true);
        private Function __clearUserViewControl_backingField;
        private Function __clearUserViewControl => __clearUserViewControl_backingField ??= new ClrFunction(Engine, "clearUserViewControl", clearUserViewControlFunctionImpl, 0, PropertyFlag.AllForbidden);
        private PropertyDescriptor __clearUserViewControl_property_backingField;
        private PropertyDescriptor __clearUserViewControl_property => __clearUserViewControl_property_backingField ??= new PropertyDescriptor(__clearUserViewControl, false, true, true);
        private Function __clearUserAvatarBodyControl_backingField;
        private Function __clearUserAvatarBodyControl => __clearUserAvatarBodyControl_backingField ??= new ClrFunction(Engine, "clearUserAvatarBodyControl", clearUserAvatarBodyControlFunctionImpl, 0, PropertyFlag.AllForbidden);
        private PropertyDescriptor __clearUserAvatarBodyControl_property_backingField;
        private PropertyDescriptor __clearUserAvatarBodyControl_property => __clearUserAvatarBodyControl_property_backingField ??= new PropertyDescriptor(__clearUserAvatarBodyControl, false, true, true);
        private Function __clearUserAvatarHeadControl_backingField;
        private Function __clearUserAvatarHeadControl => __clearUserAvatarHeadControl_backingField ??= new ClrFunction(Engine, "clearUserAvatarHeadControl", clearUserAvatarHeadControlFunctionImpl, 0, PropertyFlag.AllForbidden);
        private PropertyDescriptor __clearUserAvatarHeadControl_property_backingField;
        private PropertyDescriptor __clearUserAvatarHeadControl_property => __clearUserAvatarHeadControl_property_backingField ??= new PropertyDescriptor(__clearUserAvatarHeadControl, false, true, true);
        private Function __clearUserAnimationStateControl_backingField;
        private Function __clearUserAnimationStateControl => __clearUserAnimationStateControl_backingField ??= new ClrFunction(Engine, "clearUserAnimationStateControl", clearUserAnimationStateControlFunctionImpl, 0, PropertyFlag.AllForbidden);
        private PropertyDescriptor __clearUserAnimationStateControl_property_backingField;
        private PropertyDescriptor __clearUserAnimationStateControl_property => __clearUserAnimationStateControl_property_backingField ??= new PropertyDescriptor(__clearUserAnimationStateControl, false, true, true);
        private Function __grabObject_backingField;
        private Function __grabObject => __grabObject_backingField ??= new ClrFunction(Engine, "grabObject", grabObjectFunctionImpl, 0, PropertyFlag.AllForbidden);
        private PropertyDescriptor __grabObject_property_backingField;
        private PropertyDescriptor __grabObject_property => __grabObject_property_backingField ??= new PropertyDescriptor(__grabObject, false, true, true);
        private Function __releaseObject_backingField;
        private Function __releaseObject => __releaseObject_backingField ??= new ClrFunction(Engine, "releaseObject", releaseObjectFunctionImpl, 0, PropertyFlag.AllForbidden);
        private PropertyDescriptor __releaseObject_property_backingField;
        private PropertyDescriptor __releaseObject_property => __releaseObject_property_backingField ??= new PropertyDescriptor(__releaseObject, false, true, true);

        /// <summary>
        /// Script form is teleportUser(connectionId, destination, options?). The first two
        /// arguments are required and the third is optional.
        /// </summary>
        private JsValue teleportUserFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            string connectionId = default;
            // The count is checked just before each required argument is read, so teleportUser()
            // throws with "(0 provided)" and teleportUser("c1") throws with "(1 provided)".
            if (arguments.Length == 0) { throw new ArgumentException($"Insufficient Argument Count for function 'teleportUser(string,Velletra.Base.Math.Float4,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided)."); }
            // A non-string connection id, such as the number 7, becomes null rather than the text
            // "7", and no error is raised at this point.
            connectionId = arguments[0].IsString() ? arguments[0].AsString() : null;
            Float4 destination = default;
            if (arguments.Length <= 1) { throw new ArgumentException($"Insufficient Argument Count for function 'teleportUser(string,Velletra.Base.Math.Float4,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided)."); }
            // The destination goes through the generated Float4 converter, which is given the
            // engine.
            destination = Float4_AutoJsConversions.FromJs(arguments[1], Engine);
            OpOptions ops = null;
            // Options stay null when not passed, and any arguments beyond the third are ignored.
            if (arguments.Length > 2) ops = OpOptions_AutoJsConversions.FromJs(arguments[2], Engine);
            // Forwards to the C# teleportUser of this class. Nothing it produces is passed back;
            // script always receives undefined.
            teleportUser(connectionId, destination, ops);
            return Undefined;
        }

        /// <summary>
        /// Script form is setUserViewControl(connectionId, trans, forDuration?, options?). The body
        /// and head variants below follow the same steps and differ only in the C# method they
        /// call.
        /// </summary>
        private JsValue setUserViewControlFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            string connectionId = default;
            if (arguments.Length == 0) { throw new ArgumentException($"Insufficient Argument Count for function 'setUserViewControl(string,Velletra.Comm.Comm.LiveTypes.TransformSet,double,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided)."); }
            // Same id rule as above: a non-string first argument is forwarded as null.
            connectionId = arguments[0].IsString() ? arguments[0].AsString() : null;
            TransformSet trans = default;
            if (arguments.Length <= 1) { throw new ArgumentException($"Insufficient Argument Count for function 'setUserViewControl(string,Velletra.Comm.Comm.LiveTypes.TransformSet,double,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided)."); }
            // The transform set is converted by the generic protobuf converter without the engine,
            // unlike Float4, which has its own generated converter.
            trans = ProtobufConversions.FromJs<TransformSet>(arguments[1]);
            double forDuration = 0.0;
            // Omitting the duration leaves it at 0.0, so setUserViewControl("c1", t) passes
            // forDuration 0.0 and options null.
            if (arguments.Length > 2) forDuration = arguments[2].AsNumber();
            OpOptions options = null;
            // Options can only be given as the fourth argument, so a script that supplies options
            // must also supply a duration.
            if (arguments.Length > 3) options = OpOptions_AutoJsConversions.FromJs(arguments[3], Engine);
            setUserViewControl(connectionId, trans, forDuration, options);
            return Undefined;
        }

        /// <summary>
        /// Same argument rules as setUserViewControl: two required arguments, a duration that
        /// defaults to 0.0, and options in the fourth slot.
        /// </summary>
        private JsValue setUserAvatarBodyControlFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            string connectionId = default;
            if (arguments.Length == 0) { throw new ArgumentException($"Insufficient Argument Count for function 'setUserAvatarBodyControl(string,Velletra.Comm.Comm.LiveTypes.TransformSet,double,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided)."); }
            connectionId = arguments[0].IsString() ? arguments[0].AsString() : null;
            TransformSet trans = default;
            if (arguments.Length <= 1) { throw new ArgumentException($"Insufficient Argument Count for function 'setUserAvatarBodyControl(string,Velletra.Comm.Comm.LiveTypes.TransformSet,double,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided)."); }
            trans = ProtobufConversions.FromJs<TransformSet>(arguments[1]);
            double forDuration = 0.0;
            if (arguments.Length > 2) forDuration = arguments[2].AsNumber();
            OpOptions options = null;
            if (arguments.Length > 3) options = OpOptions_AutoJsConversions.FromJs(arguments[3], Engine);
            // Only the target method differs from the view-control adapter.
            setUserAvatarBodyControl(connectionId, trans, forDuration, options);
            return Undefined;
        }

        /// <summary>
        /// Same argument rules as setUserViewControl, forwarding to the head variant.
        /// </summary>
        private JsValue setUserAvatarHeadControlFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            string connectionId = default;
            if (arguments.Length == 0) { throw new ArgumentException($"Insufficient Argument Count for function 'setUserAvatarHeadControl(string,Velletra.Comm.Comm.LiveTypes.TransformSet,double,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided)."); }
            connectionId = arguments[0].IsString() ? arguments[0].AsString() : null;
            TransformSet trans = default;
            if (arguments.Length <= 1) { throw new ArgumentException($"Insufficient Argument Count for function 'setUserAvatarHeadControl(string,Velletra.Comm.Comm.LiveTypes.TransformSet,double,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided)."); }
            trans = ProtobufConversions.FromJs<TransformSet>(arguments[1]);
            double forDuration = 0.0;
            if (arguments.Length > 2) forDuration = arguments[2].AsNumber();
            OpOptions options = null;
            if (arguments.Length > 3) options = OpOptions_AutoJsConversions.FromJs(arguments[3], Engine);
            setUserAvatarHeadControl(connectionId, trans, forDuration, options);
            return Undefined;
        }

        /// <summary>
        /// Works like the transform setters, but the second argument is an animation state name
        /// instead of a transform set.
        /// </summary>
        private JsValue setUserAvatarAnimationStateControlFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            string connectionId = default;
            if (arguments.Length == 0) { throw new ArgumentException($"Insufficient Argument Count for function 'setUserAvatarAnimationStateControl(string,string,double,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided)."); }
            connectionId = arguments[0].IsString() ? arguments[0].AsString() : null;
            string animState = default;
            if (arguments.Length <= 1) { throw new ArgumentException($"Insufficient Argument Count for function 'setUserAvatarAnimationStateControl(string,string,double,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided)."); }
            // A non-string state, such as an object, becomes null here instead of throwing.
            animState = arguments[1].IsString() ? arguments[1].AsString() : null;
            double forDuration = 0.0;
            // The duration defaults to 0.0 when only the id and the state are passed.
            if (arguments.Length > 2) forDuration = arguments[2].AsNumber();
            OpOptions options = null;
            if (arguments.Length > 3) options = OpOptions_AutoJsConversions.FromJs(arguments[3], Engine);
            setUserAvatarAnimationStateControl(connectionId, animState, forDuration, options);
            return Undefined;
        }

        /// <summary>
        /// Clear operations take only the connection id and optional options.
        /// clearUserViewControl() throws with "(0 provided)", while clearUserViewControl("c1")
        /// passes null options.
        /// </summary>
        private JsValue clearUserViewControlFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            string connectionId = default;
            if (arguments.Length == 0) { throw new ArgumentException($"Insufficient Argument Count for function 'clearUserViewControl(string,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided)."); }
            connectionId = arguments[0].IsString() ? arguments[0].AsString() : null;
            OpOptions options = null;
            // Options sit in the second slot here, not the fourth as in the setters.
            if (arguments.Length > 1) options = OpOptions_AutoJsConversions.FromJs(arguments[1], Engine);
            clearUserViewControl(connectionId, options);
            return Undefined;
        }

        /// <summary>
        /// Same shape as clearUserViewControl, forwarding to the body variant.
        /// </summary>
        private JsValue clearUserAvatarBodyControlFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            string connectionId = default;
            if (arguments.Length == 0) { throw new ArgumentException($"Insufficient Argument Count for function 'clearUserAvatarBodyControl(string,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided)."); }
            connectionId = arguments[0].IsString() ? arguments[0].AsString() : null;
            OpOptions options = null;
            if (arguments.Length > 1) options = OpOptions_AutoJsConversions.FromJs(arguments[1], Engine);
            clearUserAvatarBodyControl(connectionId, options);
            return Undefined;
        }

        /// <summary>
        /// Same shape as clearUserViewControl, forwarding to the head variant.
        /// </summary>
        private JsValue clearUserAvatarHeadControlFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            string connectionId = default;
            if (arguments.Length == 0) { throw new ArgumentException($"Insufficient Argument Count for function 'clearUserAvatarHeadControl(string,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided)."); }
            connectionId = arguments[0].IsString() ? arguments[0].AsString() : null;
            OpOptions options = null;
            if (arguments.Length > 1) options = OpOptions_AutoJsConversions.FromJs(arguments[1], Engine);
            clearUserAvatarHeadControl(connectionId, options);
            return Undefined;
        }

        /// <summary>
        /// Same shape as the other clear adapters. Its script name is
        /// clearUserAnimationStateControl, without the Avatar segment that appears in
        /// setUserAvatarAnimationStateControl, so scripts must use these exact names.
        /// </summary>
        private JsValue clearUserAnimationStateControlFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            string connectionId = default;
            if (arguments.Length == 0) { throw new ArgumentException($"Insufficient Argument Count for function 'clearUserAnimationStateControl(string,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided)."); }
            connectionId = arguments[0].IsString() ? arguments[0].AsString() : null;
            OpOptions options = null;
            if (arguments.Length > 1) options = OpOptions_AutoJsConversions.FromJs(arguments[1], Engine);
            clearUserAnimationStateControl(connectionId, options);
            return Undefined;
        }

        /// <summary>
        /// Script form is grabObject(connectionId, objectPathId, interactionContextType, options?).
        /// Three arguments are required, more than for any other exposed function.
        /// </summary>
        private JsValue grabObjectFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            string connectionId = default;
            if (arguments.Length == 0) { throw new ArgumentException($"Insufficient Argument Count for function 'grabObject(string,Velletra.Comm.Prop.PropertyId,string,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided)."); }
            connectionId = arguments[0].IsString() ? arguments[0].AsString() : null;
            PropertyId objectPathId = default;
            if (arguments.Length <= 1) { throw new ArgumentException($"Insufficient Argument Count for function 'grabObject(string,Velletra.Comm.Prop.PropertyId,string,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided)."); }
            // The object path goes through the PropertyId converter, which is not given the
            // engine.
            objectPathId = PropertyIdConverters.FromJs(arguments[1]);
            string interactionContextType = default;
            // A third count check, so grabObject("c1", id) throws with "(2 provided)".
            if (arguments.Length <= 2) { throw new ArgumentException($"Insufficient Argument Count for function 'grabObject(string,Velletra.Comm.Prop.PropertyId,string,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided)."); }
            // As with the connection id, a non-string context type becomes null.
            interactionContextType = arguments[2].IsString() ? arguments[2].AsString() : null;
            OpOptions options = null;
            // Options come fourth, and later arguments are ignored.
            if (arguments.Length > 3) options = OpOptions_AutoJsConversions.FromJs(arguments[3], Engine);
            grabObject(connectionId, objectPathId, interactionContextType, options);
            return Undefined;
        }

        /// <summary>
        /// Script form is releaseObject(connectionId, objectPathId, options?). It takes no context
        /// type, unlike grabObject, so options move to the third slot.
        /// </summary>
        private JsValue releaseObjectFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            string connectionId = default;
            if (arguments.Length == 0) { throw new ArgumentException($"Insufficient Argument Count for function 'releaseObject(string,Velletra.Comm.Prop.PropertyId,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided)."); }
            connectionId = arguments[0].IsString() ? arguments[0].AsString() : null;
            PropertyId objectPathId = default;
            if (arguments.Length <= 1) { throw new ArgumentException($"Insufficient Argument Count for function 'releaseObject(string,Velletra.Comm.Prop.PropertyId,Velletra.HoloScript.Runtime.Op.OpOptions)' ({arguments.Length} provided)."); }
            objectPathId = PropertyIdConverters.FromJs(arguments[1]);
            OpOptions options = null;
            // Anything after the third argument is ignored.
            if (arguments.Length > 2) options = OpOptions_AutoJsConversions.FromJs(arguments[2], Engine);
            releaseObject(connectionId, objectPathId, options);
            return Undefined;
        }
    }
}
