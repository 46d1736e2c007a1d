using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop.JsonProp;
using Velletra.Comm.Prop.StringProp;
using Velletra.HoloScript.RoomScriptingSystem;
using Velletra.HoloScript.RoomScriptingSystem.ScriptComponents.CustomGenerator;
using Jint;
using Jint.Native;
using Jint.Native.Object;
using Jint.Runtime.Modules;
using System;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace Velletra.HoloScript.Runtime.Web
{
    [JsBindObject]
    public partial class RuntimeWeb : ObjectInstance
    {
        private readonly ScriptingSystem ss;

        public RuntimeWeb(ScriptingSystem ss) : this(ss.Engine)
        {
            this.ss = ss;
        }

        /// <summary>
        /// HTTP/HTTPS request with a callback to get the response.
        /// </summary>
        /// <param name="req">Specifies HTTP method, URL, HTTP header, body and timeout.</param>
        /// <param name="resCb">Handles response.</param>
        [JsBindMethod]
        public void webRequest(WebRequestRequestInfo req, Func<WebRequestResponse, JsValue> resCb)
        {
            var curContext = ss.RuntimeImpl.ContextualState;
            var curScript = ss.RuntimeImpl.ContextualScript;

            ss.WebRequestQueue.IssueWebRequest(req).Task.ContinueWith(t =>
            {
                ss.Scheduler.InsertTaskImmediate(() =>
                {
                    using (ss.RuntimeImpl.PushContextState(curContext, curScript))
                        resCb(t.Result);
                }, $"{nameof(webRequest)}");
            });
        }

        /// <summary>
        /// Simplified version of webRequest() with GET method.
        /// </summary>
        /// <param name="req">Specifies method, URL, HTTP header when request is made, and timeout.</param>
        /// <param name="resCb">Handles response.</param>
        [JsBindMethod]
        public void webGet(WebRequestCommonInfo req, Func<WebRequestResponse, JsValue> resCb)
        {
            webRequest(req.ToRequest("GET"), resCb);
        }

        /// <summary>
        /// Simplified version of webRequest() with POST method. This post method can send variable(s) to the URL.
        /// </summary>
        /// <param name="req">Specifies HTTP method, URL, HTTP header, and timeout.</param>
        /// <param name="body">HTTP body.</param>
        /// <param name="resCb">Handles response.</param>
        [JsBindMethod]
        public void webPost(WebRequestCommonInfo req, JsValue body, Func<WebRequestResponse, JsValue> resCb)
        {
            webRequest(req.ToRequest("POST", body), resCb);
        }

        /// <summary>
        /// Simplified version of webRequest() with PATCH method. This patch method can send variable(s) to the URL.
        /// </summary>
        /// <param name="req">Specifies HTTP method, URL, HTTP header, and timeout.</param>
        /// <param name="body">HTTP body.</param>
        /// <param name="resCb">Handles response.</param>
        [JsBindMethod]
        public void webPatch(WebRequestCommonInfo req, JsValue body, Func<WebRequestResponse, JsValue> resCb)
        {
            webRequest(req.ToRequest("PATCH", body), resCb);
        }

        /// <summary>
        /// Simplified version of webRequest() with PUT method. This put method can send variable(s) to the URL.
        /// </summary>
        /// <param name="req">Specifies HTTP method, URL, header and timeout.</param>
        /// <param name="body">HTTP body.</param>
        /// <param name="resCb">Handles response.</param>
        [JsBindMethod]
        public void webPut(WebRequestCommonInfo req, JsValue body, Func<WebRequestResponse, JsValue> resCb)
        {
            webRequest(req.ToRequest("PUT", body), resCb);
        }

        /// <summary>
        /// Simplified version of webRequest() with DELETE method.
        /// </summary>
        /// <param name="req">Specifies HTTP method, URL, HTTP header and timeout.</param>
        /// <param name="resCb">Handles response.</param>
        [JsBindMethod]
        public void webDelete(WebRequestCommonInfo req, Func<WebRequestResponse, JsValue> resCb)
        {
            webRequest(req.ToRequest("DELETE"), resCb);
        }

        /// <summary>
        /// Registers polled web request generator with json result
        /// </summary>
        /// <param name="functionId">ID of generator so that it can be picked up in UI</param>
        /// <param name="name">Name to display in generator selection in UI</param>
        /// <param name="description">Description to display in generator description in UI</param>
        /// <param name="dependencies">Dependencies to use as input when creating the request</param>
        /// <param name="buildRequest">Function used to build a request using input dependencies</param>
        /// <param name="interpretResponse">Function to interpret response data into output value</param>
        /// <param name="assignability">Metadata giving information on how the output can be used in output properties</param>
        /// <param name="initialValue">The output value to use before results have been polled from a web request</param>
        [JsBindMethod]
        public void registerJsonWebRequestGenerator(
            string functionId, string name, string description, JsValue dependencies,
            Func<JsValue, WebRequestRequestInfo> buildRequest, Func<JsValue, WebRequestResponse, WebRequestPolledInterpretationJson> interpretResponse,
            Func<Velletra.Comm.Comm.LiveTypes.JsonGeneratorMetadata, bool> assignability = null, JsValue initialValue = null)
        {
            var curContext = ss.RuntimeImpl.ContextualState;
            var curScript = ss.RuntimeImpl.ContextualScript;

            Func<Velletra.Comm.Prop.JsonProp.JsonGeneratorMetadata, bool> assignabilityPb = (pbMeta) =>
            {
                if (assignability == null) return false;

                using (ss.RuntimeImpl.PushContextState(curContext, curScript))
                    return assignability(pbMeta.ToPb());
            };

            Func<JsValue, WebRequestRequestInfo> tBuildRequest = (value) =>
            {
                if (buildRequest == null)
                    return null;

                using (ss.RuntimeImpl.PushContextState(curContext, curScript))
                    return buildRequest?.Invoke(value);
            };

            Func<JsValue, WebRequestResponse, WebRequestPolledInterpretation<JsonObject>> tInterpretResponse = (jsv, res) =>
            {
                using (ss.RuntimeImpl.PushContextState(curContext, curScript))
                {
                    var resInterp = interpretResponse?.Invoke(jsv, res);
                    return new WebRequestPolledInterpretation<JsonObject>
                    {
                        Value = resInterp.value.ToJson(ss.Engine),
                        PollAfterSeconds = resInterp.pollAfterSeconds ?? 3600 * 24,
                    };
                }
            };

            ss.RuntimeImpl.ContextualScript.BeginScriptComponent(new CustomGeneratorScriptExecWebRequest<JsonObject, Velletra.Comm.Prop.JsonProp.JsonGeneratorMetadata>(
                ss, functionId, name, description,
                dependencies, tBuildRequest, tInterpretResponse,
                assignabilityPb,
                initialValue.ToJson(ss.Engine)));
        }

        /// <summary>
        /// Registers polled web request generator with string result
        /// </summary>
        /// <param name="functionId">ID of generator so that it can be picked up in UI</param>
        /// <param name="name">Name to display in generator selection in UI</param>
        /// <param name="description">Description to display in generator description in UI</param>
        /// <param name="dependencies">Dependencies to use as input when creating the request</param>
        /// <param name="buildRequest">Function used to build a request using input dependencies</param>
        /// <param name="interpretResponse">Function to interpret response data into output value</param>
        /// <param name="assignability">Metadata giving information on how the output can be used in output properties</param>
        /// <param name="initialValue">The output value to use before results have been polled from a web request</param>
        [JsBindMethod]
        public void registerStringWebRequestGenerator(
            string functionId, string name, string description, JsValue dependencies,
            Func<JsValue, WebRequestRequestInfo> buildRequest, Func<JsValue, WebRequestResponse, WebRequestPolledInterpretationString> interpretResponse,
            Func<Velletra.Comm.Comm.LiveTypes.StringGeneratorMetadata, bool> assignability = null, string initialValue = null)
        {
            var curContext = ss.RuntimeImpl.ContextualState;
            var curScript = ss.RuntimeImpl.ContextualScript;

            Func<Velletra.Comm.Prop.StringProp.StringGeneratorMetadata, bool> assignabilityPb = (pbMeta) =>
            {
                if (assignability == null) return false;

                using (ss.RuntimeImpl.PushContextState(curContext, curScript))
                    return assignability(pbMeta.ToPb());
            };

            Func<JsValue, WebRequestRequestInfo> tBuildRequest = (value) =>
            {
                if (buildRequest == null)
                    return null;

                using (ss.RuntimeImpl.PushContextState(curContext, curScript))
                    return buildRequest?.Invoke(value);
            };

            Func<JsValue, WebRequestResponse, WebRequestPolledInterpretation<string>> tInterpretResponse = (jsv, res) =>
            {
                using (ss.RuntimeImpl.PushContextState(curContext, curScript))
                {
                    var resInterp = interpretResponse?.Invoke(jsv, res);
                    return new WebRequestPolledInterpretation<string>
                    {
                        Value = resInterp.value,
                        PollAfterSeconds = resInterp.pollAfterSeconds ?? 3600 * 24,
                    };
                }
            };

            ss.RuntimeImpl.ContextualScript.BeginScriptComponent(new CustomGeneratorScriptExecWebRequest<string, Velletra.Comm.Prop.StringProp.StringGeneratorMetadata>(
                ss, functionId, name, description,
                dependencies, tBuildRequest, tInterpretResponse,
                assignabilityPb,
                initialValue));
        }
    }
}
