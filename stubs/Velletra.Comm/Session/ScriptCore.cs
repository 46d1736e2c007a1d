// Stand-in for the platform's Velletra.Comm script core: the math/out/systemMetadata module exports and shape conversions, written from src's callers.
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Jint;
using Jint.Native;
using Jint.Native.Json;
using Jint.Native.Object;
using Jint.Runtime;
using Jint.Runtime.Interop;
using Jint.Runtime.Modules;
using Velletra.Base.Math;
using Velletra.Base.ProcessSys;

namespace Velletra.Comm.ScriptCore
{
    public class ScriptException : Exception
    {
        public ScriptException(string message) : base(message)
        {
        }
    }

    public class AABBJs
    {
        public Float3 min;
        public Float3 max;
    }

    public static class AABBJs_AutoJsConversions
    {
        public static JsValue ToJs(this AABBJs v, Engine e)
        {
            if (v == null)
                return JsValue.Undefined;
            var o = new JsObject(e);
            o.Set("min", v.min.ToJs(e));
            o.Set("max", v.max.ToJs(e));
            return o;
        }
    }

    // Shapes scripts pass: undefined/null (none: the object's own bounds are used), {min:{x,y,z}, max:{x,y,z}} (box),
    // or {center:{x,y,z}, radius} (sphere; center defaults to the origin).
    public static class GeometricObjectJsConversions
    {
        public static IGeometricObject ToGeometricObject(this JsValue v)
        {
            if (v == null || v.IsNull() || v.IsUndefined())
                return null;
            if (v is ObjectInstance o)
            {
                if (o.HasProperty("min") || o.HasProperty("max"))
                    return new AxisAlignedBoundingBox(Point(o.Get("min")), Point(o.Get("max")));
                if (o.HasProperty("radius"))
                    return new Sphere(Point(o.Get("center")), (float)TypeConverter.ToNumber(o.Get("radius")));
            }
            throw new ScriptException("A shape must be {center, radius} or {min, max}.");
        }

        private static Float3 Point(JsValue v)
        {
            if (v is not ObjectInstance o)
                return Float3.Origin;
            float C(string k) => o.Get(k).IsNumber() ? (float)o.Get(k).AsNumber() : 0;
            return new Float3(C("x"), C("y"), C("z"));
        }
    }

    // `math` export: clamp(v, min, max), lerp(a, b, t), inverseLerp(a, b, v), degToRad(d), radToDeg(r).
    public static class MathBinding
    {
        public static void SetupModule(ModuleBuilder b, Engine e)
        {
            var m = new JsObject(e);
            void F(string name, int length, Func<Func<int, double>, double> fn)
                => m.Set(name, new ClrFunction(e, name, (t, a) => fn(i => TypeConverter.ToNumber(i < a.Length ? a[i] : JsValue.Undefined)), length));
            F("clamp", 3, a => Math.Min(Math.Max(a(0), a(1)), a(2)));
            F("lerp", 3, a => a(0) + (a(1) - a(0)) * a(2));
            F("inverseLerp", 3, a => a(1) == a(0) ? 0 : (a(2) - a(0)) / (a(1) - a(0)));
            F("degToRad", 1, a => a(0) * Math.PI / 180);
            F("radToDeg", 1, a => a(0) * 180 / Math.PI);
            b.ExportValue("math", m);
        }
    }

    // `out` export: log/info -> Info, warn -> Warning, error -> Error on the report the Func returns; arguments joined by spaces, objects as JSON.
    public class DebugBindingT : ObjectInstance
    {
        public DebugBindingT(Func<MessagesReport> messager, Engine e) : base(e)
        {
            void F(string name, Action<MessagesReport, string> write)
                => Set(name, new ClrFunction(e, name, (t, a) =>
                {
                    var r = messager();
                    if (r != null)
                        write(r, string.Join(" ", a.Select(x => Format(e, x))));
                    return JsValue.Undefined;
                }, 0));
            F("log", (r, s) => r.Info(s));
            F("info", (r, s) => r.Info(s));
            F("warn", (r, s) => r.Warning(s));
            F("error", (r, s) => r.Error(s));
        }

        private static string Format(Engine e, JsValue v)
        {
            if (!v.IsObject() || v is Jint.Native.Function.Function || v is JsError)
                return TypeConverter.ToString(v);
            try
            {
                var s = new JsonSerializer(e).Serialize(v, JsValue.Undefined, JsValue.Undefined);
                return s.IsString() ? s.AsString() : TypeConverter.ToString(v);
            }
            catch (JavaScriptException)
            {
                return TypeConverter.ToString(v);
            }
        }
    }

    // `systemMetadata` export: what this runtime runs on.
    public static class SystemMetadataBinding
    {
        public static void InitModule(ModuleBuilder b, Engine e)
        {
            var o = new JsObject(e);
            o.Set("framework", RuntimeInformation.FrameworkDescription);
            o.Set("os", RuntimeInformation.OSDescription);
            o.Set("jint", typeof(Engine).Assembly.GetName().Version?.ToString() ?? "");
            b.ExportValue("systemMetadata", o);
        }
    }
}
