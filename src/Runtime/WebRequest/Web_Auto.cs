/*
 * Defines the data shapes that HoloScript exchanges with the Jint engine for web requests (request
 * descriptions, responses, and a result read as JSON or as a string with an optional poll delay),
 * plus one converter class per shape. Each converter offers three methods. ToJs builds a fresh
 * JsObject and leaves out any property whose value is undefined. JsIs is a non-throwing shape
 * test. FromJs builds the C# object and throws FormatException on a wrong shape. Undefined input
 * gives false from JsIs and null from FromJs, and a null C# object gives undefined from ToJs.
 */
using System;
using Jint;
using Jint.Native;
using Jint.Native.Object;
namespace Velletra.HoloScript.Runtime.Web
{
    /// <summary>
    /// The property names are the exact JavaScript keys read and written by the converters below.
    /// </summary>
    [JsBindInterface]
    public class WebRequestPolledInterpretationJson
    {

        [JsBindProperty]
        public JsValue value { get; set; } = JsValue.Undefined;
        [JsBindProperty]
        public double? pollAfterSeconds { get; set; } = null;
    }
}
namespace Velletra.HoloScript.Runtime.Web
{
    [JsBindInterface]
    public class WebRequestPolledInterpretationString
    {

        [JsBindProperty]
        public string value { get; set; }
        [JsBindProperty]
        public double? pollAfterSeconds { get; set; } = null;
    }
}
namespace Velletra.HoloScript.Runtime.Web
{
    [JsBindInterface]
    public class WebRequestCommonInfo
    {

        [JsBindProperty]
        public string url { get; set; }
        /// <summary>
        /// Nullable, so ToJs writes it only when set; FromJs drops any fractional part of the
        /// script's number.
        /// </summary>
        [JsBindProperty]
        public int? timeOut { get; set; }
        [JsBindProperty]
        public JsValue headers { get; set; } = JsValue.Undefined;
        /// <summary>
        /// The only property marked Optional; FromJs reads it only when present and leaves it null
        /// otherwise.
        /// </summary>
        [JsBindProperty(Optional = true)]
        public string accept { get; set; }

        /// <summary>
        /// Copies the four shared fields into a new request, with headers passed by reference. body
        /// keeps its Undefined default, so the request's ToJs omits it.
        /// </summary>
        public WebRequestRequestInfo ToRequest(string method)
        {
            return new WebRequestRequestInfo
            {
                url = url,
                timeOut = timeOut,
                headers = headers,
                accept = accept,
                method = method
            };
        }

        /// <summary>
        /// Passing JsValue.Undefined as body gives the same result as the one-argument overload.
        /// </summary>
        public WebRequestRequestInfo ToRequest(string method, JsValue body)
        {
            return new WebRequestRequestInfo
            {
                url = url,
                timeOut = timeOut,
                headers = headers,
                accept = accept,
                method = method,
                body = body
            };
        }
    }
}
namespace Velletra.HoloScript.Runtime.Web
{
    [JsBindInterface]
    public class WebRequestRequestInfo
    {

        [JsBindProperty]
        public string url { get; set; }
        [JsBindProperty]
        public int? timeOut { get; set; }
        [JsBindProperty]
        public JsValue headers { get; set; } = JsValue.Undefined;
        [JsBindProperty]
        public string accept { get; set; }
        /// <summary>
        /// The GET default applies only to instances built in C#, because FromJs requires a method
        /// and overwrites it.
        /// </summary>
        [JsBindProperty]
        public string method { get; set; } = "GET";
        [JsBindProperty]
        public JsValue body { get; set; } = JsValue.Undefined;
    }
}
namespace Velletra.HoloScript.Runtime.Web
{
    [JsBindInterface]
    public class WebRequestResponse
    {

        [JsBindProperty]
        public JsValue json { get; set; } = JsValue.Undefined;
        [JsBindProperty]
        public string text { get; set; }
        /// <summary>
        /// Not nullable, so ToJs always writes it, as 0 when never set.
        /// </summary>
        [JsBindProperty]
        public int code { get; set; }
        [JsBindProperty]
        public JsValue headers { get; set; } = JsValue.Undefined;
    }
}
namespace Velletra.HoloScript.Runtime.Web
{
    public static class WebRequestPolledInterpretationJson_AutoJsConversions
    {
        /// <summary>
        /// Each property is handled in its own block: compute a JsValue, then set the key only if
        /// that value is not undefined. Keys are written in block order.
        /// </summary>
        public static JsValue ToJs(this WebRequestPolledInterpretationJson v, Engine e)
        {
            if (v == null)
            {
                return JsValue.Undefined;
            }

            var o = new JsObject(e);

            {
                JsValue jsValue = JsValue.Undefined;

                // A null value (which FromJs produces when the key is absent) counts as undefined
                // here and is left out.
                jsValue = v.value ?? JsValue.Undefined;

                if (!jsValue.IsUndefined())
                {
                    o.Set("value", jsValue);
                }
            }

            {
                JsValue jsValue = JsValue.Undefined;

                // The double converts implicitly to a JsValue. For example, 2.5 becomes
                // pollAfterSeconds: 2.5, and null leaves the key absent.
                jsValue = v.pollAfterSeconds != null ? v.pollAfterSeconds.Value : JsValue.Undefined;

                if (!jsValue.IsUndefined())
                {
                    o.Set("pollAfterSeconds", jsValue);
                }
            }

            return o;
        }

        /// <summary>
        /// value is not inspected at all; the test only needs an object whose pollAfterSeconds, if
        /// present, is a number. An empty object {} passes.
        /// </summary>
        public static bool JsIs(JsValue v)
        {
            if (v.IsUndefined())
            {
                return false;
            }

            if (!v.IsObject())
            {
                return false;
            }

            var o = v.AsObject();

            {
                if (o.HasOwnProperty("pollAfterSeconds"))
                {
                    if (!o.Get("pollAfterSeconds").IsNumber())
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        public static WebRequestPolledInterpretationJson FromJs(JsValue v, Engine e)
        {
            if (v.IsUndefined())
            {
                return null;
            }

            if (!v.IsObject())
            {
                throw new FormatException("Conversion from javascript to WebRequestPolledInterpretationJson: Value must be an object.");
            }

            var jsObject = v.AsObject();

            var result = new WebRequestPolledInterpretationJson();

            if (!jsObject.HasOwnProperty("value"))
            {
                // A missing key gives null rather than Undefined; ToJs treats that null as
                // undefined, so the key stays absent on the way back.
                result.value = null;
            }
            else
            {
                result.value = jsObject.Get("value");
            }
            if (jsObject.HasOwnProperty("pollAfterSeconds"))
            {
                if (!jsObject.Get("pollAfterSeconds").IsNumber())
                {
                    throw new FormatException("Property 'pollAfterSeconds' for type 'WebRequestPolledInterpretationJson' must be a Number.");
                }

                // Stored as the full double, for example 1.5 stays 1.5, unlike the int timeOut
                // fields, which are truncated.
                result.pollAfterSeconds = jsObject.Get("pollAfterSeconds").AsNumber();
            }
            return result;
        }
    }
}
namespace Velletra.HoloScript.Runtime.Web
{
    public static class WebRequestPolledInterpretationString_AutoJsConversions
    {
        public static JsValue ToJs(this WebRequestPolledInterpretationString v, Engine e)
        {
            if (v == null)
            {
                return JsValue.Undefined;
            }

            var o = new JsObject(e);

            {
                JsValue jsValue = JsValue.Undefined;

                // A JsString is never undefined, so this check always passes and value is always
                // written, as "" when the field is null.
                jsValue = new JsString(v.value ?? "");

                if (!jsValue.IsUndefined())
                {
                    o.Set("value", jsValue);
                }
            }

            {
                JsValue jsValue = JsValue.Undefined;

                jsValue = v.pollAfterSeconds != null ? v.pollAfterSeconds.Value : JsValue.Undefined;

                if (!jsValue.IsUndefined())
                {
                    o.Set("pollAfterSeconds", jsValue);
                }
            }

            return o;
        }

        public static bool JsIs(JsValue v)
        {
            if (v.IsUndefined())
            {
                return false;
            }

            if (!v.IsObject())
            {
                return false;
            }

            var o = v.AsObject();

            {
                // Unlike the JSON variant, value must be present here, though its type is not
                // checked.
                if (!o.HasOwnProperty("value"))
                {
                    return false;
                }

                if (o.HasOwnProperty("pollAfterSeconds"))
                {
                    if (!o.Get("pollAfterSeconds").IsNumber())
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        public static WebRequestPolledInterpretationString FromJs(JsValue v, Engine e)
        {
            if (v.IsUndefined())
            {
                return null;
            }

            if (!v.IsObject())
            {
                throw new FormatException("Conversion from javascript to WebRequestPolledInterpretationString: Value must be an object.");
            }

            var jsObject = v.AsObject();

            var result = new WebRequestPolledInterpretationString();

            if (!jsObject.HasOwnProperty("value"))
            {
                throw new FormatException("Conversion from javascript to WebRequestPolledInterpretationString: Required property 'value' is not present.");
            }

            // The value is not type-checked; any JS value is accepted and turned into text with
            // ToString.
            result.value = jsObject.Get("value").ToString();
            if (jsObject.HasOwnProperty("pollAfterSeconds"))
            {
                if (!jsObject.Get("pollAfterSeconds").IsNumber())
                {
                    throw new FormatException("Property 'pollAfterSeconds' for type 'WebRequestPolledInterpretationString' must be a Number.");
                }

                result.pollAfterSeconds = jsObject.Get("pollAfterSeconds").AsNumber();
            }
            return result;
        }
    }
}
namespace Velletra.HoloScript.Runtime.Web
{
    public static class WebRequestCommonInfo_AutoJsConversions
    {
        /// <summary>
        /// url and accept are always written, as "" when null. timeOut is written only when set,
        /// and headers only when not null or undefined.
        /// </summary>
        public static JsValue ToJs(this WebRequestCommonInfo v, Engine e)
        {
            if (v == null)
            {
                return JsValue.Undefined;
            }

            var o = new JsObject(e);

            {
                JsValue jsValue = JsValue.Undefined;

                jsValue = new JsString(v.url ?? "");

                if (!jsValue.IsUndefined())
                {
                    o.Set("url", jsValue);
                }
            }

            {
                JsValue jsValue = JsValue.Undefined;

                jsValue = v.timeOut != null ? v.timeOut.Value : JsValue.Undefined;

                if (!jsValue.IsUndefined())
                {
                    o.Set("timeOut", jsValue);
                }
            }

            {
                JsValue jsValue = JsValue.Undefined;

                jsValue = new JsString(v.accept ?? "");

                if (!jsValue.IsUndefined())
                {
                    o.Set("accept", jsValue);
                }
            }

            {
                JsValue jsValue = JsValue.Undefined;

                jsValue = v.headers ?? JsValue.Undefined;

                if (!jsValue.IsUndefined())
                {
                    o.Set("headers", jsValue);
                }
            }

            return o;
        }

        public static bool JsIs(JsValue v)
        {
            if (v.IsUndefined())
            {
                return false;
            }

            if (!v.IsObject())
            {
                return false;
            }

            var o = v.AsObject();

            {
                // Only url is required; accept and headers are not inspected, and timeOut must be
                // numeric only if present.
                if (!o.HasOwnProperty("url"))
                {
                    return false;
                }

                if (o.HasOwnProperty("timeOut"))
                {
                    if (!o.Get("timeOut").IsNumber())
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        public static WebRequestCommonInfo FromJs(JsValue v, Engine e)
        {
            if (v.IsUndefined())
            {
                return null;
            }

            if (!v.IsObject())
            {
                throw new FormatException("Conversion from javascript to WebRequestCommonInfo: Value must be an object.");
            }

            var jsObject = v.AsObject();

            var result = new WebRequestCommonInfo();

            if (!jsObject.HasOwnProperty("url"))
            {
                throw new FormatException("Conversion from javascript to WebRequestCommonInfo: Required property 'url' is not present.");
            }

            // Converted with ToString without a type check, so a non-string url is accepted in its
            // string form.
            result.url = jsObject.Get("url").ToString();
            if (jsObject.HasOwnProperty("timeOut"))
            {
                if (!jsObject.Get("timeOut").IsNumber())
                {
                    throw new FormatException("Property 'timeOut' for type 'WebRequestCommonInfo' must be a Number.");
                }

                // The cast truncates toward zero, for example 2.9 becomes 2 and -1.5 becomes -1.
                result.timeOut = (int) jsObject.Get("timeOut").AsNumber();
            }
            // When absent, accept stays null, which a later ToJs writes as "".
            if (jsObject.HasOwnProperty("accept"))
            {
                result.accept = jsObject.Get("accept").ToString();
            }
            if (!jsObject.HasOwnProperty("headers"))
            {
                // A missing headers key becomes null, which ToJs later treats as undefined and
                // omits.
                result.headers = null;
            }
            else
            {
                result.headers = jsObject.Get("headers");
            }
            return result;
        }
    }
}
namespace Velletra.HoloScript.Runtime.Web
{
    public static class WebRequestRequestInfo_AutoJsConversions
    {
        /// <summary>
        /// Same pattern as the common info, plus method (written as "" when null) and body (omitted
        /// when null or undefined).
        /// </summary>
        public static JsValue ToJs(this WebRequestRequestInfo v, Engine e)
        {
            if (v == null)
            {
                return JsValue.Undefined;
            }

            var o = new JsObject(e);

            {
                JsValue jsValue = JsValue.Undefined;

                jsValue = new JsString(v.url ?? "");

                if (!jsValue.IsUndefined())
                {
                    o.Set("url", jsValue);
                }
            }

            {
                JsValue jsValue = JsValue.Undefined;

                jsValue = new JsString(v.method ?? "");

                if (!jsValue.IsUndefined())
                {
                    o.Set("method", jsValue);
                }
            }

            {
                JsValue jsValue = JsValue.Undefined;

                jsValue = v.timeOut != null ? v.timeOut.Value : JsValue.Undefined;

                if (!jsValue.IsUndefined())
                {
                    o.Set("timeOut", jsValue);
                }
            }

            {
                JsValue jsValue = JsValue.Undefined;

                jsValue = new JsString(v.accept ?? "");

                if (!jsValue.IsUndefined())
                {
                    o.Set("accept", jsValue);
                }
            }

            {
                JsValue jsValue = JsValue.Undefined;

                jsValue = v.headers ?? JsValue.Undefined;

                if (!jsValue.IsUndefined())
                {
                    o.Set("headers", jsValue);
                }
            }

            {
                JsValue jsValue = JsValue.Undefined;

                jsValue = v.body ?? JsValue.Undefined;

                if (!jsValue.IsUndefined())
                {
                    o.Set("body", jsValue);
                }
            }

            return o;
        }

        /// <summary>
        /// Stricter than the common-info test: url, method and accept must all be present. An
        /// object produced by ToJs always passes, because ToJs writes all three.
        /// </summary>
        public static bool JsIs(JsValue v)
        {
            if (v.IsUndefined())
            {
                return false;
            }

            if (!v.IsObject())
            {
                return false;
            }

            var o = v.AsObject();

            {
                if (!o.HasOwnProperty("url"))
                {
                    return false;
                }

                if (!o.HasOwnProperty("method"))
                {
                    return false;
                }

                if (o.HasOwnProperty("timeOut"))
                {
                    if (!o.Get("timeOut").IsNumber())
                    {
                        return false;
                    }
                }

                if (!o.HasOwnProperty("accept"))
                {
                    return false;
                }
            }

            return true;
        }
        public static WebRequestRequestInfo FromJs(JsValue v, Engine e)
        {
            if (v.IsUndefined())
            {
                return null;
            }

            if (!v.IsObject())
            {
                throw new FormatException("Conversion from javascript to WebRequestRequestInfo: Value must be an object.");
            }

            var jsObject = v.AsObject();

            var result = new WebRequestRequestInfo();

            if (!jsObject.HasOwnProperty("url"))
            {
                throw new FormatException("Conversion from javascript to WebRequestRequestInfo: Required property 'url' is not present.");
            }

            result.url = jsObject.Get("url").ToString();
            // method is required here, so the GET default is never used for script-supplied
            // requests.
            if (!jsObject.HasOwnProperty("method"))
            {
                throw new FormatException("Conversion from javascript to WebRequestRequestInfo: Required property 'method' is not present.");
            }

            result.method = jsObject.Get("method").ToString();
            if (jsObject.HasOwnProperty("timeOut"))
            {
                if (!jsObject.Get("timeOut").IsNumber())
                {
                    throw new FormatException("Property 'timeOut' for type 'WebRequestRequestInfo' must be a Number.");
                }

                // Same truncation as in the common info, for example 10.8 becomes 10.
                result.timeOut = (int) jsObject.Get("timeOut").AsNumber();
            }
            // accept is required here even though the common info treats it as optional, so a
            // script object without accept fails this conversion.
            if (!jsObject.HasOwnProperty("accept"))
            {
                throw new FormatException("Conversion from javascript to WebRequestRequestInfo: Required property 'accept' is not present.");
            }

            result.accept = jsObject.Get("accept").ToString();
            if (!jsObject.HasOwnProperty("headers"))
            {
                result.headers = null;
            }
            else
            {
                result.headers = jsObject.Get("headers");
            }
            // A missing body becomes null, and ToJs later omits it.
            if (!jsObject.HasOwnProperty("body"))
            {
                result.body = null;
            }
            else
            {
                result.body = jsObject.Get("body");
            }
            return result;
        }
    }
}
namespace Velletra.HoloScript.Runtime.Web
{
    public static class WebRequestResponse_AutoJsConversions
    {
        /// <summary>
        /// code is always written because it is an int; json and headers are omitted when null or
        /// undefined, and text is written as "" when null.
        /// </summary>
        public static JsValue ToJs(this WebRequestResponse v, Engine e)
        {
            if (v == null)
            {
                return JsValue.Undefined;
            }

            var o = new JsObject(e);

            {
                JsValue jsValue = JsValue.Undefined;

                jsValue = v.json ?? JsValue.Undefined;

                if (!jsValue.IsUndefined())
                {
                    o.Set("json", jsValue);
                }
            }

            {
                JsValue jsValue = JsValue.Undefined;

                jsValue = new JsString(v.text ?? "");

                if (!jsValue.IsUndefined())
                {
                    o.Set("text", jsValue);
                }
            }

            {
                JsValue jsValue = JsValue.Undefined;

                // The int is widened to a JS number, for example 404 becomes 404 and an unset code
                // becomes 0.
                jsValue = new JsNumber(v.code);

                if (!jsValue.IsUndefined())
                {
                    o.Set("code", jsValue);
                }
            }

            {
                JsValue jsValue = JsValue.Undefined;

                jsValue = v.headers ?? JsValue.Undefined;

                if (!jsValue.IsUndefined())
                {
                    o.Set("headers", jsValue);
                }
            }

            return o;
        }

        public static bool JsIs(JsValue v)
        {
            if (v.IsUndefined())
            {
                return false;
            }

            if (!v.IsObject())
            {
                return false;
            }

            var o = v.AsObject();

            {
                // text and code must both be present and code must be numeric; json and headers
                // are not inspected.
                if (!o.HasOwnProperty("text"))
                {
                    return false;
                }

                if (!o.HasOwnProperty("code"))
                {
                    return false;
                }

                if (o.HasOwnProperty("code"))
                {
                    if (!o.Get("code").IsNumber())
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        public static WebRequestResponse FromJs(JsValue v, Engine e)
        {
            if (v.IsUndefined())
            {
                return null;
            }

            if (!v.IsObject())
            {
                throw new FormatException("Conversion from javascript to WebRequestResponse: Value must be an object.");
            }

            var jsObject = v.AsObject();

            var result = new WebRequestResponse();

            // A missing json key becomes null, which ToJs later omits.
            if (!jsObject.HasOwnProperty("json"))
            {
                result.json = null;
            }
            else
            {
                result.json = jsObject.Get("json");
            }
            if (!jsObject.HasOwnProperty("text"))
            {
                throw new FormatException("Conversion from javascript to WebRequestResponse: Required property 'text' is not present.");
            }

            // text is accepted without a type check and turned into text with ToString.
            result.text = jsObject.Get("text").ToString();
            if (!jsObject.HasOwnProperty("code"))
            {
                throw new FormatException("Conversion from javascript to WebRequestResponse: Required property 'code' is not present.");
            }

            // code is checked for presence first, then for type, so each failure throws its own
            // message.
            if (!jsObject.Get("code").IsNumber())
            {
                throw new FormatException("Property 'code' for type 'WebRequestResponse' must be a Number.");
            }

            // The cast drops any fractional part, for example 200.7 becomes 200.
            result.code = (int) jsObject.Get("code").AsNumber();
            if (!jsObject.HasOwnProperty("headers"))
            {
                // A missing headers key becomes null, which ToJs later omits.
                result.headers = null;
            }
            else
            {
                result.headers = jsObject.Get("headers");
            }
            return result;
        }
    }
}
