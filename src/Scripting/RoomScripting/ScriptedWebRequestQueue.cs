/*
 * Runs web requests issued by scripts as background process tasks and returns a handle the caller
 * can observe. IssueWebRequest builds a task that serializes any body to JSON with the system's
 * shared engine and creates a network request for the HTTP method. The task then applies the
 * timeout, Accept type and string headers, and awaits the text response. Exceptions raised inside
 * the task body are caught and returned as a response with code -1 and the exception message.
 */
using Velletra.Base.ProcessSys;
using Velletra.Comm.Comm;
using Velletra.HoloScript.Runtime.Web;
using Jint;
using Jint.Native;
using Jint.Native.Json;
using Jint.Native.Object;
using Jint.Runtime;
using System;

namespace Velletra.HoloScript.RoomScriptingSystem
{
    public class ScriptedWebRequestQueue
    {
        /// <summary>
        /// Supplies the Jint engine for JSON work and the environment's network request
        /// implementation.
        /// </summary>
        private readonly ScriptingSystem sys;

        public ProcessPipeline<WebRequestResponse> RequestPipeline { get; private set; }

        public ScriptedWebRequestQueue(ScriptingSystem sys)
        {
            this.sys = sys;
            RequestPipeline = new ProcessPipeline<WebRequestResponse>(4, true, "Scripted Web Requests");
            // The pipeline starts issuing at construction, so tasks enqueued later need no further
            // call to run.
            RequestPipeline.BeginIssuing();
        }

        public IProcessTaskHandle<WebRequestResponse> IssueWebRequest(WebRequestRequestInfo req)
        {
            var task = new ProcessTask<WebRequestResponse>($"ScriptedWebRequest {req.url}");
            task.Setup(async (IProcessFeedback pf) => 
            {
                try
                {
                    var uri = new UriBuilder(req.url).Uri;

                    string body = null;
                    // Only methods other than get and delete carry a body, compared
                    // case-insensitively, so "GET" drops it; a null or undefined body leaves body
                    // null.
                    if (req.body != null && req.body != JsValue.Undefined && req.method.ToLowerInvariant() != "get" && req.method.ToLowerInvariant() != "delete")
                    {
                        var json = new JsonSerializer(sys.Engine);
                        // Undefined replacer and indent give compact JSON, e.g. a script object
                        // {a:1} becomes {"a":1}.
                        body = json.Serialize(req.body, JsValue.Undefined, JsValue.Undefined).AsString();
                    }

                    INetworkRequest nr = null;
                    // An unmatched method such as "head" leaves nr null, so the property
                    // assignments below throw and the catch returns code -1.
                    switch (req.method.ToLowerInvariant())
                    {
                        case "get":
                            nr = sys.ScriptEnvironment.NetworkRequestImpl.Get(uri);
                            break;
                        case "post":
                            nr = sys.ScriptEnvironment.NetworkRequestImpl.Post(uri, body);
                            break;
                        case "put":
                            nr = sys.ScriptEnvironment.NetworkRequestImpl.Put(uri, body);
                            break;
                        case "patch":
                            nr = sys.ScriptEnvironment.NetworkRequestImpl.Patch(uri, body);
                            break;
                        case "delete":
                            nr = sys.ScriptEnvironment.NetworkRequestImpl.Delete(uri);
                            break;
                    }

                    if (req.timeOut != null)
                    {
                        nr.Timeout = req.timeOut.Value;
                    }

                    // The same string decides below whether the response is parsed as JSON.
                    var acceptString = req.accept ?? "application/json";
                    nr.Accept = acceptString;

                    // Only own string keys whose values are strings become headers, so
                    // {"X-A":"1","X-B":2} adds only X-A.
                    if (req.headers != null && req.headers.IsObject())
                    {
                        var ho = req.headers.AsObject();
                        foreach (JsValue prop in ho.GetOwnPropertyKeys(Types.String))
                        {
                            if (prop.IsString())
                            {
                                var propAsString = prop.AsString();
                                JsValue val = ho.Get(prop);
                                if (val.IsString())
                                {
                                    nr.AddHeader(propAsString, val.AsString());
                                }
                            }
                        }
                    }

                    // The process feedback is passed through so the request can report progress.
                    var resp = await nr.RunAsyncString(pf);
                    // JSON is parsed only when Accept is exactly "application/json"; blank text
                    // gives undefined, other Accept values give an empty string, and a parse error
                    // falls into the catch.
                    return new WebRequestResponse
                    {
                        code = resp.code,
                        text = resp.yield,
                        json = (acceptString == "application/json") ? string.IsNullOrWhiteSpace(resp.yield) ? JsValue.Undefined : new JsonParser(sys.Engine).Parse(resp.yield) : ""
                    };
                }
                catch (System.Exception exc)
                {
                    return new WebRequestResponse
                    {
                        code = -1,
                        text = exc.Message,
                        json = JsValue.Undefined
                    };
                }
            }, new ProgressStep("Make Request", "Beginning Web Request"));

            // Enqueues on the owning system's queue pipeline rather than reading RequestPipeline
            // directly.
            sys.WebRequestQueue.RequestPipeline.Enqueue(task, null);
            // The handle is returned before the request completes.
            return task.GenerateHandle();
        }
    }
}
