// Stand-in for the platform library Velletra.Comm (property model: JS expression evaluation): written from src's callers.
using System;
using System.Text.Json.Nodes;
using Jint;
using Jint.Native;
using Jint.Runtime;
using Jint.Runtime.Interop;
using Velletra.Base.Math;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.JsonProp;
using Velletra.Comm.Prop.TransformProp;

namespace Velletra.Comm.Prop.ExpressionEval
{
    // The shared engine expressions run in (one at a time).
    public static class EvalSys
    {
        private static Engine engine;
        internal static readonly object Lock = new object();

        public static Engine EvalEngine
        {
            get
            {
                lock (Lock) return engine ??= new Engine(o => o.LocalTimeZone(TimeZoneInfo.Utc).LimitRecursion(256).TimeoutInterval(TimeSpan.FromSeconds(5)));
            }
        }

        internal static JsValue ValueToJs(IPropertyValue p, Engine e)
        {
            switch (p)
            {
                case IPropertyValue<double> v: return new JsNumber(v.ValueOrThrow());
                case IPropertyValue<string> v: return new JsString(v.ValueOrThrow() ?? "");
                case IPropertyValue<bool> v: return v.ValueOrThrow() ? JsBoolean.True : JsBoolean.False;
                case IPropertyValue<PropertyId> v: return v.ValueOrThrow().ToJs(e);
                case IPropertyValue<Float4> v: return v.ValueOrThrow().ToJs(e);
                case IPropertyValue<Color4F> v: return v.ValueOrThrow().ToJs(e);
                case IPropertyValue<TransformComplete> v: return v.ValueOrThrow().ToJs(e);
                case IPropertyValue<JsonObject> v: return v.ValueOrThrow().ToJint(e);
                default: return JsValue.Undefined;
            }
        }
    }

    // A JS expression over the properties of a context: ref('name') reads a property (relative to the context,
    // or absolute); ref('t') is the time since the assignment.
    public abstract class AExpressionEvaluator
    {
        protected Exception compiledScriptFailureError;
        private readonly JsValue function;

        protected AExpressionEvaluator(string jsFunction)
        {
            Expression = jsFunction;
            try
            {
                CheckExpressionValidityOrThrow(jsFunction);
                lock (EvalSys.Lock) function = EvalSys.EvalEngine.Evaluate(Wrap(jsFunction));
            }
            catch (Exception e)
            {
                compiledScriptFailureError = e;
            }
        }

        public string Expression { get; }

        private static string Wrap(string expr) => "(function (ref) { return (" + expr + "\n); })";

        public static void CheckExpressionValidityOrThrow(string expr)
        {
            if (string.IsNullOrWhiteSpace(expr)) throw new ArgumentException("The expression is empty.");
            Engine.PrepareScript(Wrap(expr));
        }

        protected JsValue Evaluate(IGeneratorContext ctx)
        {
            if (compiledScriptFailureError != null) throw compiledScriptFailureError;
            lock (EvalSys.Lock)
            {
                var e = EvalSys.EvalEngine;
                var refFn = new ClrFunction(e, "ref", (self, args) =>
                {
                    var id = new PropertyId(args.Length > 0 ? TypeConverter.ToString(args[0]) : "");
                    var v = ctx.FindGeneric(id) ?? throw new JavaScriptException(e.Intrinsics.Error, $"Property '{id}' not found.");
                    return EvalSys.ValueToJs(v, e);
                });
                return e.Call(function, refFn);
            }
        }
    }

    public class ExpressionGenerator<T> : AExpressionEvaluator, IGenerator<T>
    {
        private readonly Func<JsValue, T> convert;
        public ExpressionGenerator(string expr, Func<JsValue, T> convert) : base(expr) { this.convert = convert; }
        public T Generate(IGeneratorContext ctx) => convert(Evaluate(ctx));
        public string Describe() => $"expr({Expression})";
    }

    public class BooleanGeneratorExpression : ExpressionGenerator<bool>
    {
        public BooleanGeneratorExpression(string expr) : base(expr, TypeConverter.ToBoolean) { }
    }

    public class StringGeneratorExpression : ExpressionGenerator<string>
    {
        public StringGeneratorExpression(string expr) : base(expr, v => v.IsNull() || v.IsUndefined() ? "" : TypeConverter.ToString(v)) { }
    }
}
