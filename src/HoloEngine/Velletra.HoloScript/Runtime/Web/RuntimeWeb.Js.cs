/*
 * Exposes eight web functions to Jint scripts as a fixed, read-only object. Get and GetOwnProperty
 * map each name to a function object and its descriptor, both created on first use and then kept.
 * Each function's implementation checks the argument count, converts the JS arguments into request
 * data and CLR delegates, and calls the CLR method of the same name, returning undefined to the
 * script. Responses reach the script later through the wrapped callbacks, which convert each
 * response to a JS value when they are invoked.
 */
using Jint;
using Jint.Native;
using Jint.Native.Function;
using Jint.Native.Object;
using Jint.Runtime;
using Jint.Runtime.Descriptors;
using Jint.Runtime.Interop;
using System;
using System.Collections.Generic;

namespace Velletra.HoloScript.Runtime.Web
{
    public partial class RuntimeWeb : ObjectInstance
    {
        public RuntimeWeb(Engine eng) : base(eng) { }

        /// <summary>
        /// Only exact name matches resolve; any other name yields undefined without consulting a
        /// prototype. "toJSON" resolves to this object itself, yet it has no descriptor and is not
        /// among the keys.
        /// </summary>
        public override JsValue Get(JsValue property, JsValue receiver)
        {
            if (property == "webRequest") return __webRequest;
            if (property == "webGet") return __webGet;
            if (property == "webPost") return __webPost;
            if (property == "webPatch") return __webPatch;
            if (property == "webPut") return __webPut;
            if (property == "webDelete") return __webDelete;
            if (property == "registerJsonWebRequestGenerator") return __registerJsonWebRequestGenerator;
            if (property == "registerStringWebRequestGenerator") return __registerStringWebRequestGenerator;
            if (property == "toJSON") return this;
            return Undefined;
        }

        /// <summary>
        /// Assignments from scripts are refused for every name, and nothing is stored.
        /// </summary>
        public override bool Set(JsValue property, JsValue value, JsValue receiver) => false;

        /// <summary>
        /// Returns the same cached descriptors whose values Get returns, so both lookups agree on
        /// the eight names.
        /// </summary>
        public override PropertyDescriptor GetOwnProperty(JsValue property)
        {
            if (property == "webRequest") return __webRequest_property;
            if (property == "webGet") return __webGet_property;
            if (property == "webPost") return __webPost_property;
            if (property == "webPatch") return __webPatch_property;
            if (property == "webPut") return __webPut_property;
            if (property == "webDelete") return __webDelete_property;
            if (property == "registerJsonWebRequestGenerator") return __registerJsonWebRequestGenerator_property;
            if (property == "registerStringWebRequestGenerator") return __registerStringWebRequestGenerator_property;
            return PropertyDescriptor.Undefined;
        }

        /// <summary>
        /// Defining a new property throws rather than failing quietly, so the object's shape cannot
        /// change.
        /// </summary>
        protected override void SetOwnProperty(JsValue property, PropertyDescriptor desc) { throw new InvalidOperationException("Instance does not support setting new properties."); }

        private List<JsValue> keys;
        /// <summary>
        /// The key list is built on the first call and the same list instance is returned
        /// afterwards.
        /// </summary>
        public override List<JsValue> GetOwnPropertyKeys(Types types = Types.String | Types.Symbol)
        {
            return keys ??= new List<JsValue>()
            {
                "webRequest",
                "webGet",
                "webPost",
                "webPatch",
                "webPut",
                "webDelete",
                "registerJsonWebRequestGenerator",
                "registerStringWebRequestGenerator",
            };
        }

        private Function __webRequest_backingField;
        /// <summary>
        /// The function object is created once and reused, so repeated reads of webRequest give the
        /// identical JS function. Each of the eight names below follows this same pattern.
        /// </summary>
        private Function __webRequest => __webRequest_backingField ??= new ClrFunction(Engine, "webRequest", webRequestFunctionImpl, 0, PropertyFlag.AllForbidden);
        private PropertyDescriptor __webRequest_property_backingField;
        /// <summary>
        /// The descriptor is non-writable, enumerable and configurable, and it wraps the cached
        /// function.
        /// </summary>
        private PropertyDescriptor __webRequest_property => __webRequest_property_backingField ??= new PropertyDescriptor(__webRequest, false, true, true);
        private Function __webGet_backingField;
        private Function __webGet => __webGet_backingField ??= new ClrFunction(Engine, "webGet", webGetFunctionImpl, 0, PropertyFlag.AllForbidden);
        private PropertyDescriptor __webGet_property_backingField;
        private PropertyDescriptor __webGet_property => __webGet_property_backingField ??= new PropertyDescriptor(__webGet, false, true, true);
        private Function __webPost_backingField;
        private Function __webPost => __webPost_backingField ??= new ClrFunction(Engine, "webPost", webPostFunctionImpl, 0, PropertyFlag.AllForbidden);
        private PropertyDescriptor __webPost_property_backingField;
        private PropertyDescriptor __webPost_property => __webPost_property_backingField ??= new PropertyDescriptor(__webPost, false, true, true);
        private Function __webPatch_backingField;
        private Function __webPatch => __webPatch_backingField ??= new ClrFunction(Engine, "webPatch", webPatchFunctionImpl, 0, PropertyFlag.AllForbidden);
        private PropertyDescriptor __webPatch_property_backingField;
        private PropertyDescriptor __webPatch_property => __webPatch_property_backingField ??= new PropertyDescriptor(__webPatch, false, true, true);
        private Function __webPut_backingField;
        private Function __webPut => __webPut_backingField ??= new ClrFunction(Engine, "webPut", webPutFunctionImpl, 0, PropertyFlag.AllForbidden);
        private PropertyDescriptor __webPut_property_backingField;
        private PropertyDescriptor __webPut_property => __webPut_property_backingField ??= new PropertyDescriptor(__webPut, false, true, true);
        private Function __webDelete_backingField;
        private Function __webDelete => __webDelete_backingField ??= new ClrFunction(Engine, "webDelete", webDeleteFunctionImpl, 0, PropertyFlag.AllForbidden);
        private PropertyDescriptor __webDelete_property_backingField;
        private PropertyDescriptor __webDelete_property => __webDelete_property_backingField ??= new PropertyDescriptor(__webDelete, false, true, true);
        private Function __registerJsonWebRequestGenerator_backingField;
        private Function __registerJsonWebRequestGenerator => __registerJsonWebRequestGenerator_backingField ??= new ClrFunction(Engine, "registerJsonWebRequestGenerator", registerJsonWebRequestGeneratorFunctionImpl, 0, PropertyFlag.AllForbidden);
        private PropertyDescriptor __registerJsonWebRequestGenerator_property_backingField;
        private PropertyDescriptor __registerJsonWebRequestGenerator_property => __registerJsonWebRequestGenerator_property_backingField ??= new PropertyDescriptor(__registerJsonWebRequestGenerator, false, true, true);
        private Function __registerStringWebRequestGenerator_backingField;
        private Function __registerStringWebRequestGenerator => __registerStringWebRequestGenerator_backingField ??= new ClrFunction(Engine, "registerStringWebRequestGenerator", registerStringWebRequestGeneratorFunctionImpl, 0, PropertyFlag.AllForbidden);
        private PropertyDescriptor __registerStringWebRequestGenerator_property_backingField;
        private PropertyDescriptor __registerStringWebRequestGenerator_property => __registerStringWebRequestGenerator_property_backingField ??= new PropertyDescriptor(__registerStringWebRequestGenerator, false, true, true);

        /// <summary>
        /// The request object is converted before the call and the second argument must be a
        /// function. The script gets undefined back and receives the response only through that
        /// callback.
        /// </summary>
        private JsValue webRequestFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            // Fewer than two arguments throw ArgumentException, while extra arguments are ignored.
            if (arguments.Length < 2) { throw new ArgumentException($"Insufficient Argument Count for function 'webRequest(Velletra.HoloScript.Runtime.Web.WebRequestRequestInfo,System.Func<Velletra.HoloScript.Runtime.Web.WebRequestResponse, Jint.Native.JsValue>)' ({arguments.Length} provided)."); }
            var req = WebRequestRequestInfo_AutoJsConversions.FromJs(arguments[0], Engine);
            webRequest(req, ResponseCallbackFromJs(arguments[1], "arg1"));
            return Undefined;
        }

        private JsValue webGetFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            if (arguments.Length < 2) { throw new ArgumentException($"Insufficient Argument Count for function 'webGet(Velletra.HoloScript.Runtime.Web.WebRequestCommonInfo,System.Func<Velletra.HoloScript.Runtime.Web.WebRequestResponse, Jint.Native.JsValue>)' ({arguments.Length} provided)."); }
            // webGet converts its first argument to the common request info rather than the full
            // request info that webRequest uses.
            var req = WebRequestCommonInfo_AutoJsConversions.FromJs(arguments[0], Engine);
            webGet(req, ResponseCallbackFromJs(arguments[1], "arg1"));
            return Undefined;
        }

        private JsValue webPostFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            // The body versions (post, patch, put) take three arguments, with the body in the
            // middle.
            if (arguments.Length < 3) { throw new ArgumentException($"Insufficient Argument Count for function 'webPost(Velletra.HoloScript.Runtime.Web.WebRequestCommonInfo,Jint.Native.JsValue,System.Func<Velletra.HoloScript.Runtime.Web.WebRequestResponse, Jint.Native.JsValue>)' ({arguments.Length} provided)."); }
            var req = WebRequestCommonInfo_AutoJsConversions.FromJs(arguments[0], Engine);
            // The body is passed on as the raw JsValue, unconverted, and the callback comes third.
            webPost(req, arguments[1], ResponseCallbackFromJs(arguments[2], "arg2"));
            return Undefined;
        }

        private JsValue webPatchFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            if (arguments.Length < 3) { throw new ArgumentException($"Insufficient Argument Count for function 'webPatch(Velletra.HoloScript.Runtime.Web.WebRequestCommonInfo,Jint.Native.JsValue,System.Func<Velletra.HoloScript.Runtime.Web.WebRequestResponse, Jint.Native.JsValue>)' ({arguments.Length} provided)."); }
            var req = WebRequestCommonInfo_AutoJsConversions.FromJs(arguments[0], Engine);
            webPatch(req, arguments[1], ResponseCallbackFromJs(arguments[2], "arg2"));
            return Undefined;
        }

        private JsValue webPutFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            if (arguments.Length < 3) { throw new ArgumentException($"Insufficient Argument Count for function 'webPut(Velletra.HoloScript.Runtime.Web.WebRequestCommonInfo,Jint.Native.JsValue,System.Func<Velletra.HoloScript.Runtime.Web.WebRequestResponse, Jint.Native.JsValue>)' ({arguments.Length} provided)."); }
            var req = WebRequestCommonInfo_AutoJsConversions.FromJs(arguments[0], Engine);
            webPut(req, arguments[1], ResponseCallbackFromJs(arguments[2], "arg2"));
            return Undefined;
        }

        private JsValue webDeleteFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            // webDelete has the same shape as webGet: request info and callback, with no body.
            if (arguments.Length < 2) { throw new ArgumentException($"Insufficient Argument Count for function 'webDelete(Velletra.HoloScript.Runtime.Web.WebRequestCommonInfo,System.Func<Velletra.HoloScript.Runtime.Web.WebRequestResponse, Jint.Native.JsValue>)' ({arguments.Length} provided)."); }
            var req = WebRequestCommonInfo_AutoJsConversions.FromJs(arguments[0], Engine);
            webDelete(req, ResponseCallbackFromJs(arguments[1], "arg1"));
            return Undefined;
        }

        private JsValue registerJsonWebRequestGeneratorFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            // Six arguments are required. A seventh (assignability) and an eighth (initial value)
            // are optional.
            if (arguments.Length < 6) { throw new ArgumentException($"Insufficient Argument Count for function 'registerJsonWebRequestGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.HoloScript.Runtime.Web.WebRequestRequestInfo>,System.Func<Jint.Native.JsValue, Velletra.HoloScript.Runtime.Web.WebRequestResponse, Velletra.HoloScript.Runtime.Web.WebRequestPolledInterpretationJson>,System.Func<Velletra.Comm.Comm.LiveTypes.JsonGeneratorMetadata, bool>,Jint.Native.JsValue)' ({arguments.Length} provided)."); }
            // A non-string id, name or description becomes null instead of raising an error.
            string functionId = arguments[0].IsString() ? arguments[0].AsString() : null;
            string name = arguments[1].IsString() ? arguments[1].AsString() : null;
            string description = arguments[2].IsString() ? arguments[2].AsString() : null;
            // The dependencies value passes through unchanged and is later given to the request
            // builder.
            JsValue dependencies = arguments[3];
            var buildRequest = BuildRequestFromJs(arguments[4]);
            var jsInterpret = FunctionFromJs(arguments[5], "arg5");
            // The interpreter closure passes its JsValue and the response, converted to JS, to the
            // script function, then converts the return value to the polled JSON interpretation.
            Func<JsValue, WebRequestResponse, WebRequestPolledInterpretationJson> interpretResponse = (v, res) => WebRequestPolledInterpretationJson_AutoJsConversions.FromJs(jsInterpret.Call(v, res.ToJs(Engine)), Engine);
            Func<Velletra.Comm.Comm.LiveTypes.JsonGeneratorMetadata, bool> assignability = null;
            // Undefined or null leaves assignability null. Any other value must be a function or a
            // FormatException follows.
            if (arguments.Length > 6 && !arguments[6].IsUndefined() && !arguments[6].IsNull())
            {
                var jsAssignability = FunctionFromJs(arguments[6], "arg6");
                // The metadata is converted to JS, and the script's result is read with AsBoolean,
                // which does not coerce truthy values.
                assignability = meta => jsAssignability.Call(ProtobufConversions.ToJs(meta, Engine)).AsBoolean();
            }
            JsValue initialValue = null;
            // The JSON variant keeps the initial value as an unconverted JsValue.
            if (arguments.Length > 7) initialValue = arguments[7];
            registerJsonWebRequestGenerator(functionId, name, description, dependencies, buildRequest, interpretResponse, assignability, initialValue);
            return Undefined;
        }

        private JsValue registerStringWebRequestGeneratorFunctionImpl(JsValue thisObject, JsValue[] arguments)
        {
            if (arguments.Length < 6) { throw new ArgumentException($"Insufficient Argument Count for function 'registerStringWebRequestGenerator(string,string,string,Jint.Native.JsValue,System.Func<Jint.Native.JsValue, Velletra.HoloScript.Runtime.Web.WebRequestRequestInfo>,System.Func<Jint.Native.JsValue, Velletra.HoloScript.Runtime.Web.WebRequestResponse, Velletra.HoloScript.Runtime.Web.WebRequestPolledInterpretationString>,System.Func<Velletra.Comm.Comm.LiveTypes.StringGeneratorMetadata, bool>,string)' ({arguments.Length} provided)."); }
            string functionId = arguments[0].IsString() ? arguments[0].AsString() : null;
            string name = arguments[1].IsString() ? arguments[1].AsString() : null;
            string description = arguments[2].IsString() ? arguments[2].AsString() : null;
            JsValue dependencies = arguments[3];
            var buildRequest = BuildRequestFromJs(arguments[4]);
            var jsInterpret = FunctionFromJs(arguments[5], "arg5");
            // This mirrors the JSON variant but converts the script's result to the string
            // interpretation type.
            Func<JsValue, WebRequestResponse, WebRequestPolledInterpretationString> interpretResponse = (v, res) => WebRequestPolledInterpretationString_AutoJsConversions.FromJs(jsInterpret.Call(v, res.ToJs(Engine)), Engine);
            Func<Velletra.Comm.Comm.LiveTypes.StringGeneratorMetadata, bool> assignability = null;
            if (arguments.Length > 6 && !arguments[6].IsUndefined() && !arguments[6].IsNull())
            {
                var jsAssignability = FunctionFromJs(arguments[6], "arg6");
                assignability = meta => jsAssignability.Call(ProtobufConversions.ToJs(meta, Engine)).AsBoolean();
            }
            string initialValue = null;
            // The string variant accepts only a string initial value; any other value, including a
            // number, becomes null.
            if (arguments.Length > 7) initialValue = arguments[7].IsString() ? arguments[7].AsString() : null;
            registerStringWebRequestGenerator(functionId, name, description, dependencies, buildRequest, interpretResponse, assignability, initialValue);
            return Undefined;
        }

        private static Function FunctionFromJs(JsValue v, string name)
        {
            // Anything that is not a Jint Function throws a FormatException naming the argument,
            // so a bad callback fails during the call itself, before any request is made.
            return v as Function ?? throw new FormatException($"Assigning Property '{name}' must be a Function.");
        }

        private Func<WebRequestResponse, JsValue> ResponseCallbackFromJs(JsValue v, string name)
        {
            var fn = FunctionFromJs(v, name);
            // The check happens now; the conversion of the response to JS happens each time the
            // returned delegate is invoked.
            return res => fn.Call(res.ToJs(Engine));
        }

        private Func<JsValue, WebRequestRequestInfo> BuildRequestFromJs(JsValue v)
        {
            // The name "arg4" matches the position of the request builder in both register
            // functions.
            var fn = FunctionFromJs(v, "arg4");
            // Each call hands the dependencies value to the script function and converts its
            // return value to full request info.
            return deps => WebRequestRequestInfo_AutoJsConversions.FromJs(fn.Call(deps), Engine);
        }
    }
}
