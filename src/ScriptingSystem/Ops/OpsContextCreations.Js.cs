/*
 * Gives scripts a read-only object with no data properties and fifteen functions, among them
 * object creation, chat message, removal, id building and 2D and 3D line and text calls, each
 * forwarded to the CLR method of the same name. Each function is a ClrFunction created on first
 * access and cached; its implementation checks the required argument count, converts JS values
 * into strings, protobuf messages, PropertyIds, vectors and colours, and then makes the call.
 * Calls that return a PropertyId hand it back through PropertyIdConverters, or undefined for null;
 * the id and drawing calls return a JS string, with null mapped to an empty one. Get,
 * GetOwnProperty and GetOwnPropertyKeys cover the same fifteen names.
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
    public partial class OpContextCreations : ObjectInstance
    {
        /// <summary>
        /// Every wrapper and converter below works against the engine passed here.
        /// </summary>
        public OpContextCreations(Engine eng) : base(eng) { }

        /// <summary>
        /// Only these names resolve; the base lookup is never called, so any other key reads as
        /// undefined.
        /// </summary>
        public override JsValue Get(JsValue property, JsValue receiver)
        {
            if (property == "createObjectAtOrigin") return __createObjectAtOrigin;
            if (property == "createObject") return __createObject;
            if (property == "loadAsset") return __loadAsset;
            if (property == "buildNewObjectId") return __buildNewObjectId;
            if (property == "createWhiteboard") return __createWhiteboard;
            if (property == "createUserboard") return __createUserboard;
            if (property == "createStreamboard") return __createStreamboard;
            if (property == "createStreamboardForLocalUser") return __createStreamboardForLocalUser;
            if (property == "createCustomContentIdObject") return __createCustomContentIdObject;
            if (property == "createChatMessage") return __createChatMessage;
            if (property == "removeObject") return __removeObject;
            if (property == "line2d") return __line2d;
            if (property == "text2d") return __text2d;
            if (property == "line3d") return __line3d;
            if (property == "text3d") return __text3d;
            // toJSON answers with the instance itself but has no descriptor and is not among the
            // keys.
            if (property == "toJSON") return this;
            return Undefined;
        }

        /// <summary>
        /// Writes from script are rejected by returning false.
        /// </summary>
        public override bool Set(JsValue property, JsValue value, JsValue receiver) => false;

        /// <summary>
        /// Fetching a descriptor also builds the function it holds, if that function does not exist
        /// yet.
        /// </summary>
        public override PropertyDescriptor GetOwnProperty(JsValue property)
        {
            if (property == "createObjectAtOrigin") return __createObjectAtOrigin_property;
            if (property == "createObject") return __createObject_property;
            if (property == "loadAsset") return __loadAsset_property;
            if (property == "buildNewObjectId") return __buildNewObjectId_property;
            if (property == "createWhiteboard") return __createWhiteboard_property;
            if (property == "createUserboard") return __createUserboard_property;
            if (property == "createStreamboard") return __createStreamboard_property;
            if (property == "createStreamboardForLocalUser") return __createStreamboardForLocalUser_property;
            if (property == "createCustomContentIdObject") return __createCustomContentIdObject_property;
            if (property == "createChatMessage") return __createChatMessage_property;
            if (property == "removeObject") return __removeObject_property;
            if (property == "line2d") return __line2d_property;
            if (property == "text2d") return __text2d_property;
            if (property == "line3d") return __line3d_property;
            if (property == "text3d") return __text3d_property;
            // Names outside the list have no own property.
            return PropertyDescriptor.Undefined;
        }

        /// <summary>
        /// Any attempt to add an own property throws.
        /// </summary>
        protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc) { throw new InvalidOperationException("Instance does not support setting new properties."); }

        private List<JsValue> keys;
        public override List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol)
        {
            // Built once, in the same order as Get, and that one list instance is returned on
            // every call regardless of the types argument.
            return keys ??= new List<JsValue>()
            {
                "createObjectAtOrigin",
                "createObject",
                "loadAsset",
                "buildNewObjectId",
                "createWhiteboard",
                "createUserboard",
                "createStreamboard",
                "createStreamboardForLocalUser",
                "createCustomContentIdObject",
                "createChatMessage",
                "removeObject",
                "line2d",
                "text2d",
                "line3d",
                "text3d",
            };
        }

        private Function __createObjectAtOrigin_backingField;
        /// <summary>
        /// Lazily created and stored in the backing field, so script sees one stable function
        /// object per name; it reports a length of 0.
        /// </summary>
        private Function __createObjectAtOrigin => __createObjectAtOrigin_backingField ??= new ClrFunction(Engine, "createObjectAtOrigin", createObjectAtOriginFunctionImpl, 0, PropertyFlag.AllForbidden);
        private PropertyDescriptor __createObjectAtOrigin_property_backingField;
        /// <summary>
        /// The descriptor wraps that same function as non-writable, enumerable and configurable.
        /// </summary>
        private PropertyDescriptor __createObjectAtOrigin_property => __createObjectAtOrigin_property_backingField ??= new PropertyDescriptor(__createObjectAtOrigin, false, true, true);
        private Function __createObject_backingField;
        private Function __createObject => __createObject_backingField ??= new ClrFunction(Engine, "createObject", createObjectFunctionImpl, 0, PropertyFlag.AllForbidden);
        private PropertyDescriptor __createObject_property_backingField;
        private PropertyDescriptor __createObject_property => __createObject_property_backingField ??= new PropertyDescriptor(__createObject, false, true, true);
        private Function __loadAsset_backingField;
        private Function __loadAsset => __loadAsset_backingField ??= new ClrFunction(Engine, "loadAsset", loadAssetFunctionImpl, 0, PropertyFlag.AllForbidden);
        private PropertyDescriptor __loadAsset_property_backingField;
        private PropertyDescriptor __loadAsset_property => __loadAsset_property_backingField ??= new PropertyDescriptor(__loadAsset, false, true, true);
        private Function __buildNewObjectId_backingField;
        /// <summary>
        /// buildNewObjectId is wired the same way, even though its wrapper reads no arguments.
        /// </summary>
        private Function __buildNewObjectId => __buildNewObjectId_backingField ??= new ClrFunction(Engine, "buildNewObjectId", buildNewObjectIdFunctionImpl, 0, PropertyFlag.AllForbidden);
        private PropertyDescriptor __buildNewObjectId_property_backingField;
        private PropertyDescriptor __buildNewObjectId_property => __buildNewObjectId_property_backingField ??= new PropertyDescriptor(__buildNewObjectId, false, true, true);
        private Function __createWhiteboard_backingField;
        private Function __createWhiteboard => __createWhiteboard_backingField ??= new ClrFunction(Engine, "createWhiteboard", createWhiteboardFunctionImpl, 0, PropertyFlag.AllForbidden);
        private PropertyDescriptor __createWhiteboard_property_backingField;
        private PropertyDescriptor __createWhiteboard_property => __createWhiteboard_property_backingField ??= new PropertyDescriptor(__createWhiteboard, false, true, true);
        private Function __createUserboard_backingField;
        private Function __createUserboard => __createUserboard_backingField ??= new ClrFunction(Engine, "createUserboard", createUserboardFunctionImpl, 0, PropertyFlag.AllForbidden);
        private PropertyDescriptor __createUserboard_property_backingField;
        private PropertyDescriptor __createUserboard_property => __createUserboard_property_backingField ??= new PropertyDescriptor(__createUserboard, false, true, true);
        private Function __createStreamboard_backingField;
        private Function __createStreamboard => __createStreamboard_backingField ??= new ClrFunction(Engine, "createStreamboard", createStreamboardFunctionImpl, 0, PropertyFlag.AllForbidden);
        private PropertyDescriptor __createStreamboard_property_backingField;
        private PropertyDescriptor __createStreamboard_property => __createStreamboard_property_backingField ??= new PropertyDescriptor(__createStreamboard, false, true, true);
        private Function __createStreamboardForLocalUser_backingField;
        private Function __createStreamboardForLocalUser => __createStreamboardForLocalUser_backingField ??= new ClrFunction(Engine, "createStreamboardForLocalUser", createStreamboardForLocalUserFunctionImpl, 0, PropertyFlag.AllForbidden);
        private PropertyDescriptor __createStreamboardForLocalUser_property_backingField;
        private PropertyDescriptor __createStreamboardForLocalUser_property => __createStreamboardForLocalUser_property_backingField ??= new PropertyDescriptor(__createStreamboardForLocalUser, false, true, true);
        private Function __createCustomContentIdObject_backingField;
        private Function __createCustomContentIdObject => __createCustomContentIdObject_backingField ??= new ClrFunction(Engine, "createCustomContentIdObject", createCustomContentIdObjectFunctionImpl, 0, PropertyFlag.AllForbidden);
        private PropertyDescriptor __createCustomContentIdObject_property_backingField;
        private PropertyDescriptor __createCustomContentIdObject_property => __createCustomContentIdObject_property_backingField ??= new PropertyDescriptor(__createCustomContentIdObject, false, true, true);
        private Function __createChatMessage_backingField;
        private Function __createChatMessage => __createChatMessage_backingField ??= new ClrFunction(Engine, "createChatMessage", createChatMessageFunctionImpl, 0, PropertyFlag.AllForbidden);
        private PropertyDescriptor __createChatMessage_property_backingField;
        private PropertyDescriptor __createChatMessage_property => __createChatMessage_property_backingField ??= new PropertyDescriptor(__createChatMessage, false, true, true);
        private Function __removeObject_backingField;
        private Function __removeObject => __removeObject_backingField ??= new ClrFunction(Engine, "removeObject", removeObjectFunctionImpl, 0, PropertyFlag.AllForbidden);
        private PropertyDescriptor __removeObject_property_backingField;
        private PropertyDescriptor __removeObject_property => __removeObject_property_backingField ??= new PropertyDescriptor(__removeObject, false, true, true);
        private Function __line2d_backingField;
        /// <summary>
        /// The drawing wrappers also report length 0, though they require four or five arguments.
        /// </summary>
        private Function __line2d => __line2d_backingField ??= new ClrFunction(Engine, "line2d", line2dFunctionImpl, 0, PropertyFlag.AllForbidden);
        private PropertyDescriptor __line2d_property_backingField;
        private PropertyDescriptor __line2d_property => __line2d_property_backingField ??= new PropertyDescriptor(__line2d, false, true, true);
        private Function __text2d_backingField;
        private Function __text2d => __text2d_backingField ??= new ClrFunction(Engine, "text2d", text2dFunctionImpl, 0, PropertyFlag.AllForbidden);
        private PropertyDescriptor __text2d_property_backingField;
        private PropertyDescriptor __text2d_property => __text2d_property_backingField ??= new PropertyDescriptor(__text2d, false, true, true);
        private Function __line3d_backingField;
        private Function __line3d => __line3d_backingField ??= new ClrFunction(Engine, "line3d", line3dFunctionImpl, 0, PropertyFlag.AllForbidden);
        private PropertyDescriptor __line3d_property_backingField;
        private PropertyDescriptor __line3d_property => __line3d_property_backingField ??= new PropertyDescriptor(__line3d, false, true, true);
        private Function __text3d_backingField;
        private Function __text3d => __text3d_backingField ??= new ClrFunction(Engine, "text3d", text3dFunctionImpl, 0, PropertyFlag.AllForbidden);
        private PropertyDescriptor __text3d_property_backingField;
        private PropertyDescriptor __text3d_property => __text3d_property_backingField ??= new PropertyDescriptor(__text3d, false, true, true);

        /// <summary>
        /// Pattern shared by the creation calls: validate the required count, convert each
        /// argument, make the call, and map the PropertyId result.
        /// </summary>
        private JsValue createObjectAtOriginFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            string contentId = default;
            // The content id is required; with none, ArgumentException reports 0 provided.
            if (arguments.Length == 0) { throw new ArgumentException($"Insufficient Argument Count for function 'createObjectAtOrigin(string)' ({arguments.Length} provided)."); }
            // Only a JS string is kept; createObjectAtOrigin(7) forwards null instead of turning 7
            // into text.
            contentId = arguments[0].IsString() ? arguments[0].AsString() : null;
            var clrReturnVal = createObjectAtOrigin(contentId);
            // A null PropertyId reaches script as undefined; otherwise PropertyIdConverters builds
            // its JS form against this engine.
            return clrReturnVal != null ? PropertyIdConverters.ToJs(clrReturnVal, Engine) : Undefined;
        }

        private JsValue createObjectFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            string contentId = default;
            if (arguments.Length == 0) { throw new ArgumentException($"Insufficient Argument Count for function 'createObject(string,Velletra.Comm.Comm.LiveTypes.TransformSet)' ({arguments.Length} provided)."); }
            contentId = arguments[0].IsString() ? arguments[0].AsString() : null;
            TransformSet at = null;
            // at is optional: a missing second argument leaves it null, but an explicit one, even
            // undefined, goes through the TransformSet conversion.
            if (arguments.Length > 1) at = ProtobufConversions.FromJs<TransformSet>(arguments[1]);
            var clrReturnVal = createObject(contentId, at);
            return clrReturnVal != null ? PropertyIdConverters.ToJs(clrReturnVal, Engine) : Undefined;
        }

        private JsValue loadAssetFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            string contentId = default;
            // loadAsset shares createObjectAtOrigin's contract: one required string, and a
            // PropertyId or undefined back.
            if (arguments.Length == 0) { throw new ArgumentException($"Insufficient Argument Count for function 'loadAsset(string)' ({arguments.Length} provided)."); }
            contentId = arguments[0].IsString() ? arguments[0].AsString() : null;
            var clrReturnVal = loadAsset(contentId);
            return clrReturnVal != null ? PropertyIdConverters.ToJs(clrReturnVal, Engine) : Undefined;
        }

        private JsValue buildNewObjectIdFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            // Arguments are ignored; a null id comes back as an empty JS string rather than
            // undefined, unlike the PropertyId-returning calls.
            return new JsString(buildNewObjectId() ?? "");
        }

        /// <summary>
        /// Both parameters are protobuf messages converted from whatever JS values are given.
        /// </summary>
        private JsValue createWhiteboardFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            BoardSizeData boardData = null;
            // Neither argument is required, so createWhiteboard() calls createWhiteboard(null,
            // null), and a single argument sets only boardData.
            if (arguments.Length > 0) boardData = ProtobufConversions.FromJs<BoardSizeData>(arguments[0]);
            TransformSet at = null;
            if (arguments.Length > 1) at = ProtobufConversions.FromJs<TransformSet>(arguments[1]);
            var clrReturnVal = createWhiteboard(boardData, at);
            return clrReturnVal != null ? PropertyIdConverters.ToJs(clrReturnVal, Engine) : Undefined;
        }

        private JsValue createUserboardFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            TransformSet at = null;
            // With no argument createUserboard gets a null transform.
            if (arguments.Length > 0) at = ProtobufConversions.FromJs<TransformSet>(arguments[0]);
            var clrReturnVal = createUserboard(at);
            return clrReturnVal != null ? PropertyIdConverters.ToJs(clrReturnVal, Engine) : Undefined;
        }

        private JsValue createStreamboardFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            ObjectType.Types.StreamBoardObjectType forUser = null;
            // forUser is read as the StreamBoardObjectType message nested in ObjectType; it and at
            // are both optional.
            if (arguments.Length > 0) forUser = ProtobufConversions.FromJs<ObjectType.Types.StreamBoardObjectType>(arguments[0]);
            TransformSet at = null;
            if (arguments.Length > 1) at = ProtobufConversions.FromJs<TransformSet>(arguments[1]);
            var clrReturnVal = createStreamboard(forUser, at);
            return clrReturnVal != null ? PropertyIdConverters.ToJs(clrReturnVal, Engine) : Undefined;
        }

        private JsValue createStreamboardForLocalUserFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            TransformSet at = null;
            // The single optional argument is the transform; any extra arguments are ignored.
            if (arguments.Length > 0) at = ProtobufConversions.FromJs<TransformSet>(arguments[0]);
            var clrReturnVal = createStreamboardForLocalUser(at);
            return clrReturnVal != null ? PropertyIdConverters.ToJs(clrReturnVal, Engine) : Undefined;
        }

        private JsValue createCustomContentIdObjectFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            ObjectType.Types.CustomContentId customId = null;
            // customId converts as ObjectType's nested CustomContentId message; like the
            // transform, it stays null when not supplied.
            if (arguments.Length > 0) customId = ProtobufConversions.FromJs<ObjectType.Types.CustomContentId>(arguments[0]);
            TransformSet at = null;
            if (arguments.Length > 1) at = ProtobufConversions.FromJs<TransformSet>(arguments[1]);
            var clrReturnVal = createCustomContentIdObject(customId, at);
            // As with the other creation calls, a null PropertyId is returned as undefined.
            return clrReturnVal != null ? PropertyIdConverters.ToJs(clrReturnVal, Engine) : Undefined;
        }

        private JsValue createChatMessageFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            string msg = default;
            // The message text is required, the language code optional.
            if (arguments.Length == 0) { throw new ArgumentException($"Insufficient Argument Count for function 'createChatMessage(string,string)' ({arguments.Length} provided)."); }
            msg = arguments[0].IsString() ? arguments[0].AsString() : null;
            string langCode = null;
            // A non-string language code becomes null, exactly as when it is left out.
            if (arguments.Length > 1) langCode = arguments[1].IsString() ? arguments[1].AsString() : null;
            createChatMessage(msg, langCode);
            // Nothing from createChatMessage is passed back; script always gets undefined.
            return Undefined;
        }

        private JsValue removeObjectFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            PropertyId objectId = default;
            if (arguments.Length == 0) { throw new ArgumentException($"Insufficient Argument Count for function 'removeObject(Velletra.Comm.Prop.PropertyId)' ({arguments.Length} provided)."); }
            // The id is required and parsed with PropertyIdConverters.FromJs, the reverse
            // direction of the ToJs used for creation results.
            objectId = PropertyIdConverters.FromJs(arguments[0]);
            removeObject(objectId);
            return Undefined;
        }

        /// <summary>
        /// Gathers the points, width, color, target object and optional state, id and options into
        /// CLR values, then hands them to line2d.
        /// </summary>
        private JsValue line2dFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            // The signature text only feeds the argument-count error message.
            const string sig = "line2d(Velletra.Base.Math.Float2[],float,Velletra.Base.Math.Color4F,Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.BoardState,string,Velletra.HoloScript.Runtime.Op.OpOptions)";
            // Four arguments are required, points, width, color and onObject; boardState, uniqueId
            // and opOps at indexes 4 to 6 are optional, so line2d(pts, 2, c) throws reporting 3
            // provided.
            if (arguments.Length < 4) { throw new ArgumentException($"Insufficient Argument Count for function '{sig}' ({arguments.Length} provided)."); }
            // The points must be a JS array; any other value, an array-like object included,
            // throws FormatException.
            if (!arguments[0].IsArray()) { throw new FormatException("Assigning Property 'arg0' must be an Array."); }
            var arrayarg0 = arguments[0].AsArray();
            // The CLR array is sized from the JS length cast to int, so a three-element array
            // gives three Float2 entries, converted in index order.
            var pts = new Float2[(int)arrayarg0.Length];
            for (uint k = 0; k < arrayarg0.Length; k++)
            {
                // Each element is converted separately, so one bad point aborts the call before
                // line2d runs.
                pts[k] = Float2_AutoJsConversions.FromJs(arrayarg0.Get(k), Engine);
            }
            // AsNumber throws unless the value is a JS number; the double is then narrowed to
            // float, so a width of 1e40 becomes infinity.
            float width = (float)arguments[1].AsNumber();
            Color4F color = Color4F_AutoJsConversions.FromJs(arguments[2], Engine);
            // onObject is always converted, even when the fourth argument is undefined.
            PropertyId onObject = PropertyIdConverters.FromJs(arguments[3]);
            BoardState boardState = null;
            // Optional trailing values follow one rule: if present they are converted, if absent
            // they stay null.
            if (arguments.Length > 4) boardState = ProtobufConversions.FromJs<BoardState>(arguments[4]);
            string uniqueId = null;
            if (arguments.Length > 5) uniqueId = arguments[5].IsString() ? arguments[5].AsString() : null;
            OpOptions opOps = null;
            // opOps at index 6 uses the same OpOptions converter as the op function on OpContext.
            if (arguments.Length > 6) opOps = OpOptions_AutoJsConversions.FromJs(arguments[6], Engine);
            // A null result from line2d is returned as an empty JS string.
            return new JsString(line2d(pts, width, color, onObject, boardState, uniqueId, opOps) ?? "");
        }

        /// <summary>
        /// Collects text, a 2D position, color, height, target object and optional board state,
        /// language code, id and options.
        /// </summary>
        private JsValue text2dFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            const string sig = "text2d(string,Velletra.Base.Math.Float2,Velletra.Base.Math.Color4F,float,Velletra.Comm.Prop.PropertyId,Velletra.Comm.Comm.LiveTypes.BoardState,string,string,Velletra.HoloScript.Runtime.Op.OpOptions)";
            // Five are required, text, pos, color, height and onObject, in that order; boardState,
            // languageCode, uniqueId and opOps follow at indexes 5 to 8.
            if (arguments.Length < 5) { throw new ArgumentException($"Insufficient Argument Count for function '{sig}' ({arguments.Length} provided)."); }
            string text = arguments[0].IsString() ? arguments[0].AsString() : null;
            Float2 pos = Float2_AutoJsConversions.FromJs(arguments[1], Engine);
            // Here color comes before height, whereas text3d takes height first; a color object
            // passed in the height slot makes AsNumber throw.
            Color4F color = Color4F_AutoJsConversions.FromJs(arguments[2], Engine);
            float height = (float)arguments[3].AsNumber();
            PropertyId onObject = PropertyIdConverters.FromJs(arguments[4]);
            BoardState boardState = null;
            if (arguments.Length > 5) boardState = ProtobufConversions.FromJs<BoardState>(arguments[5]);
            string languageCode = null;
            if (arguments.Length > 6) languageCode = arguments[6].IsString() ? arguments[6].AsString() : null;
            string uniqueId = null;
            // uniqueId and languageCode are both read as strings, so a non-string in either slot
            // is forwarded as null.
            if (arguments.Length > 7) uniqueId = arguments[7].IsString() ? arguments[7].AsString() : null;
            OpOptions opOps = null;
            if (arguments.Length > 8) opOps = OpOptions_AutoJsConversions.FromJs(arguments[8], Engine);
            // text2d returns its string result the same way, with null becoming an empty string.
            return new JsString(text2d(text, pos, color, height, onObject, boardState, languageCode, uniqueId, opOps) ?? "");
        }

        /// <summary>
        /// Takes two Float3 arrays plus width and color; the annotation context is optional, unlike
        /// line2d's required onObject.
        /// </summary>
        private JsValue line3dFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            const string sig = "line3d(Velletra.Base.Math.Float3[],Velletra.Base.Math.Float3[],float,Velletra.Base.Math.Color4F,Velletra.Comm.Prop.PropertyId,string,Velletra.HoloScript.Runtime.Op.OpOptions)";
            // Four are required, points, normals, width and color; annotationContext, uniqueId and
            // opOps are optional at indexes 4 to 6.
            if (arguments.Length < 4) { throw new ArgumentException($"Insufficient Argument Count for function '{sig}' ({arguments.Length} provided)."); }
            // Both arrays go through Float3ArrayFromJs, whose error names the offending argument;
            // the two lengths are not compared here.
            var pts = Float3ArrayFromJs(arguments[0], "arg0");
            var normals = Float3ArrayFromJs(arguments[1], "arg1");
            float width = (float)arguments[2].AsNumber();
            Color4F color = Color4F_AutoJsConversions.FromJs(arguments[3], Engine);
            PropertyId annotationContext = null;
            // An explicit undefined in slot 4 leaves annotationContext null, so line3d(p, n, 1, c,
            // undefined, 'id') skips the context but still passes uniqueId; line2d has no such
            // skip.
            if (arguments.Length > 4 && !arguments[4].IsUndefined()) annotationContext = PropertyIdConverters.FromJs(arguments[4]);
            string uniqueId = null;
            // uniqueId, at index 5, passes through only as a JS string.
            if (arguments.Length > 5) uniqueId = arguments[5].IsString() ? arguments[5].AsString() : null;
            OpOptions opOps = null;
            if (arguments.Length > 6) opOps = OpOptions_AutoJsConversions.FromJs(arguments[6], Engine);
            return new JsString(line3d(pts, normals, width, color, annotationContext, uniqueId, opOps) ?? "");
        }

        private JsValue text3dFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            const string sig = "text3d(string,Velletra.Base.Math.Float3,Velletra.Base.Math.Float3,float,Velletra.Base.Math.Color4F,string,Velletra.Comm.Prop.PropertyId,string,Velletra.HoloScript.Runtime.Op.OpOptions)";
            // Five are required, text, pos, offset, height and color; languageCode,
            // annotationContext, uniqueId and opOps follow at indexes 5 to 8.
            if (arguments.Length < 5) { throw new ArgumentException($"Insufficient Argument Count for function '{sig}' ({arguments.Length} provided)."); }
            string text = arguments[0].IsString() ? arguments[0].AsString() : null;
            // pos and offset use the single-Float3 converter, not the array helper.
            Float3 pos = Float3_AutoJsConversions.FromJs(arguments[1], Engine);
            Float3 offset = Float3_AutoJsConversions.FromJs(arguments[2], Engine);
            // height must be a JS number and is narrowed to float.
            float height = (float)arguments[3].AsNumber();
            Color4F color = Color4F_AutoJsConversions.FromJs(arguments[4], Engine);
            string languageCode = null;
            if (arguments.Length > 5) languageCode = arguments[5].IsString() ? arguments[5].AsString() : null;
            PropertyId annotationContext = null;
            // As in line3d, undefined in this slot means no annotation context, while any other
            // value is converted to a PropertyId.
            if (arguments.Length > 6 && !arguments[6].IsUndefined()) annotationContext = PropertyIdConverters.FromJs(arguments[6]);
            string uniqueId = null;
            if (arguments.Length > 7) uniqueId = arguments[7].IsString() ? arguments[7].AsString() : null;
            OpOptions opOps = null;
            // As in the other drawing calls, opOps is converted only when a ninth argument exists.
            if (arguments.Length > 8) opOps = OpOptions_AutoJsConversions.FromJs(arguments[8], Engine);
            // Null from text3d becomes an empty string as well.
            return new JsString(text3d(text, pos, offset, height, color, languageCode, annotationContext, uniqueId, opOps) ?? "");
        }

        /// <summary>
        /// Converts a JS array to Float3 values one index at a time; name only labels the
        /// FormatException for a non-array.
        /// </summary>
        private Float3[] Float3ArrayFromJs(JsValue v, string name)
        {
            if (!v.IsArray()) { throw new FormatException($"Assigning Property '{name}' must be an Array."); }
            var arr = v.AsArray();
            // The array length is cast to int for sizing; an exception from any element conversion
            // aborts the whole call.
            var res = new Float3[(int)arr.Length];
            for (uint k = 0; k < arr.Length; k++)
            {
                res[k] = Float3_AutoJsConversions.FromJs(arr.Get(k), Engine);
            }
            return res;
        }
    }
}
