// Stand-in for the platform library Velletra.Comm (property model: generators, contexts, custom functions): written from src's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Core;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.Comm.Prop.TransformProp;

namespace Velletra.Comm.Prop.Gen
{
    public interface IGenerator
    {
        string Describe();
    }

    // Produces a property's value; re-run whenever something it looked up through the context changes.
    public interface IGenerator<T> : IGenerator
    {
        T Generate(IGeneratorContext ctx);
    }

    public class GeneratorContextOptionals
    {
    }

    // What a generator may look up. "t" is the time (seconds) since the generator was assigned.
    public interface IGeneratorContext
    {
        GeneratorFactorySet FactorySet { get; }
        PropertyId PropertyContext { get; }
        IPropertyValue<double> FindScalar(PropertyId propName);
        IPropertyValue<TransformComplete> FindTransform(PropertyId propName);
        IPropertyValue FindGeneric(PropertyId propName);
        bool FindSelfDefaultValue<T>(out T val);
    }

    public static class WellKnownGeneratorVariables
    {
        public static string Time { get; } = "time";
        public static PropertyId TimeId { get; } = new PropertyId("/time");
        public static string LocalTime { get; } = "t";

        internal static bool IsLocalTime(PropertyId id) => id != null && !id.IsAbsolute && id.IdStack.Length == 1 && id.IdStack[0] == LocalTime;
    }

    // Context for evaluating generators relative to a container. Lookups made during an evaluation are
    // watched; when one of them changes (or a missing one may have appeared) the owner is told to re-evaluate.
    public class GeneratorContext : IGeneratorContext, IDisposable
    {
        private readonly PropertySetManager container;
        private readonly PropertyId self;
        private readonly Func<object> selfDefault;
        private readonly double startTime;
        private List<IDisposable> hooks = new List<IDisposable>();
        private Action onChange;
        private readonly Dictionary<object, object> state = new Dictionary<object, object>();
        private readonly List<Action> cleanups = new List<Action>();

        public GeneratorContext(PropertySetManager context) : this(context, null, null) { }

        internal GeneratorContext(PropertySetManager context, PropertyId self, Func<object> selfDefault)
        {
            container = context;
            this.self = self;
            this.selfDefault = selfDefault;
            startTime = context?.Root.CurrentTime ?? 0;
        }

        internal object LastValue { get; set; }
        public GeneratorFactorySet FactorySet => container?.FactorySet;
        public PropertyId PropertyContext => self ?? container?.AbsoluteId;

        // Runs gen, watching everything it reads; onChanged fires (once per change) until the next Evaluate or Dispose.
        internal Maybe<T> Evaluate<T>(IGenerator<T> gen, Action onChanged)
        {
            UnhookAll();
            onChange = onChanged;
            try
            {
                var v = gen == null ? throw new InvalidOperationException("No generator") : gen.Generate(this);
                LastValue = v;
                return new Maybe<T>(v);
            }
            catch (Exception e)
            {
                return new Maybe<T>(default, e);
            }
        }

        internal void Changed() => onChange?.Invoke();

        internal void Watch(IDisposable hook)
        {
            if (hook != null) hooks.Add(hook);
        }

        private void UnhookAll()
        {
            var h = hooks;
            hooks = new List<IDisposable>();
            foreach (var d in h) d.Dispose();
        }

        internal S GetState<S>(object key, Func<S> create) where S : class
        {
            if (state.TryGetValue(key, out var s)) return (S)s;
            var n = create();
            state[key] = n;
            return n;
        }

        internal void OnDispose(Action a) => cleanups.Add(a);

        public void Dispose()
        {
            onChange = null;
            UnhookAll();
            foreach (var c in cleanups.ToList()) c();
            cleanups.Clear();
            state.Clear();
        }

        private V Track<V>(V v) where V : class, IPropertyValue
        {
            if (v is IAnyPropertyValue a) Watch(a.HookAny(Changed));
            else if (v == null && container != null) Watch(container.Root.HookTree(Changed));
            return v;
        }

        private IPropertyValue<double> LocalTime()
        {
            var time = Track(container?.Root.SearchForScalarValueSimple(WellKnownGeneratorVariables.TimeId));
            var now = time?.Current.Value.Value ?? 0;
            return new ScalarLiteralPropertyValue(Math.Max(0, now - startTime));
        }

        public IPropertyValue<double> FindScalar(PropertyId p) => WellKnownGeneratorVariables.IsLocalTime(p) ? LocalTime() : Track(container?.SearchForScalarValueSimple(p));
        public IPropertyValue<TransformComplete> FindTransform(PropertyId p) => Track(container?.SearchForTransformValueSimple(p));
        public IPropertyValue FindGeneric(PropertyId p) => WellKnownGeneratorVariables.IsLocalTime(p) ? LocalTime() : Track(container?.SearchForGenericValueSimple(p));

        public bool FindSelfDefaultValue<T>(out T val)
        {
            if (selfDefault?.Invoke() is Maybe<T> m && m.Error == null)
            {
                val = m.Value;
                return true;
            }
            val = default;
            return false;
        }
    }

    // The live result of a generator evaluated in a context (re-evaluated when what it read changes).
    public class GeneratorLiveValueEvaluator<T> : IDisposable
    {
        private readonly IGenerator<T> gen;
        private readonly IGeneratorContext ctx;
        private readonly Setting<T> value = new Setting<T>();
        private bool disposed;

        public GeneratorLiveValueEvaluator(IGenerator<T> gen, IGeneratorContext ctx)
        {
            this.gen = gen;
            this.ctx = ctx;
            Reevaluate();
        }

        public IReadonlySetting<T> CurrentValue => value;

        private void Reevaluate()
        {
            if (disposed) return;
            Maybe<T> m;
            if (ctx is GeneratorContext gc) m = gc.Evaluate(gen, Reevaluate);
            else
                try { m = new Maybe<T>(gen.Generate(ctx)); }
                catch (Exception e) { m = new Maybe<T>(default, e); }
            value.Value = m.Error == null ? m.Value : default;
        }

        public void Dispose()
        {
            disposed = true;
            (ctx as GeneratorContext)?.Dispose();
        }
    }

    public class GeneratorMetadata
    {
        public string Name { get; set; } = "";
        public string Description { get; set; } = "";
    }

    public class GeneratorTypeMetadata
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }

    public class CustomGeneratorSubGenEntry
    {
        public IGenerator generator;
        public GeneratorMetadata meta;
    }

    // One running instance of a custom function (implemented by scripts).
    public interface ICustomFunction<T>
    {
        void SetCurrentValue(T t);
        void Begin(List<CustomGeneratorSubGenEntry> subgens, IGeneratorContext ctx);
        T Evaluate(List<CustomGeneratorSubGenEntry> subgens, IGeneratorContext ctx);
        void End();
        event EventHandler ValueChanged;
    }

    public interface ICustomGeneratorFunction<T>
    {
        void AcquireFunction(ref ICustomFunction<T> fn);
    }

    public interface ICustomGeneratorFunctionFactory<T, TMeta> : ICustomGeneratorFunction<T>
    {
        bool IsAssignable(TMeta meta);
    }

    public interface IGeneratorFactoryForType<T, TMeta>
    {
        IDisposable DefineCustomFunction(string functionId, ICustomGeneratorFunctionFactory<T, TMeta> factory);
    }

    // Registry of the custom generator functions properties can be assigned to (per value type, by function id).
    public class GeneratorFactorySet
    {
        private readonly Dictionary<(Type, string), object> functions = new Dictionary<(Type, string), object>();
        private readonly Setting<int> version = new Setting<int>(0);

        public IReadonlySetting<int> Version => version;

        public IGeneratorFactoryForType<T, TMeta> ForType<T, TMeta>() where TMeta : GeneratorMetadata => new ForTypeImpl<T, TMeta>(this);

        public ICustomGeneratorFunction<T> FindCustomFunction<T>(string functionId)
            => functionId != null && functions.TryGetValue((typeof(T), functionId), out var f) ? (ICustomGeneratorFunction<T>)f : null;

        private class ForTypeImpl<T, TMeta> : IGeneratorFactoryForType<T, TMeta>
        {
            private readonly GeneratorFactorySet set;
            public ForTypeImpl(GeneratorFactorySet set) { this.set = set; }

            public IDisposable DefineCustomFunction(string functionId, ICustomGeneratorFunctionFactory<T, TMeta> factory)
            {
                var key = (typeof(T), functionId);
                set.functions[key] = factory;
                set.version.Value++;
                return new DelegatedDisposalHelper(() =>
                {
                    if (set.functions.TryGetValue(key, out var f) && f == factory)
                    {
                        set.functions.Remove(key);
                        set.version.Value++;
                    }
                });
            }
        }
    }

    // A value taken from a custom function registered in the context's GeneratorFactorySet.
    // In a property's context the function instance lives (Begin ... End) as long as the assignment.
    public class CustomFunctionGenerator<T> : IGenerator<T>
    {
        public CustomFunctionGenerator(string functionId, List<CustomGeneratorSubGenEntry> subGenerators = null)
        {
            FunctionId = functionId;
            SubGenerators = subGenerators ?? new List<CustomGeneratorSubGenEntry>();
        }

        public string FunctionId { get; }
        public List<CustomGeneratorSubGenEntry> SubGenerators { get; }
        public string Describe() => $"custom '{FunctionId}'({string.Join(", ", SubGenerators.Select(s => s.generator?.Describe()))})";

        private class Running
        {
            public ICustomGeneratorFunction<T> factory;
            public ICustomFunction<T> fn;
            public EventHandler handler;
        }

        public T Generate(IGeneratorContext ctx)
        {
            var set = ctx.FactorySet;
            var factory = set?.FindCustomFunction<T>(FunctionId);
            if (ctx is not GeneratorContext gc)
            {
                if (factory == null) throw new KeyNotFoundException($"Custom generator function '{FunctionId}' is not defined.");
                ICustomFunction<T> once = null;
                factory.AcquireFunction(ref once);
                once.Begin(SubGenerators, ctx);
                try { return once.Evaluate(SubGenerators, ctx); }
                finally { once.End(); }
            }

            gc.Watch(set?.Version.Hook(gc.Changed));
            var run = gc.GetState(this, () =>
            {
                var r = new Running();
                gc.OnDispose(() => Stop(r));
                return r;
            });
            if (run.factory != factory) Stop(run);
            if (factory == null) throw new KeyNotFoundException($"Custom generator function '{FunctionId}' is not defined.");
            if (run.fn == null)
            {
                run.factory = factory;
                factory.AcquireFunction(ref run.fn);
                run.handler = (s, e) => gc.Changed();
                run.fn.ValueChanged += run.handler;
                run.fn.Begin(SubGenerators, gc);
            }
            if (gc.LastValue is T last) run.fn.SetCurrentValue(last);
            return run.fn.Evaluate(SubGenerators, gc);
        }

        private static void Stop(Running r)
        {
            if (r.fn != null)
            {
                r.fn.ValueChanged -= r.handler;
                var fn = r.fn;
                r.fn = null;
                fn.End();
            }
            r.factory = null;
        }
    }

    // Generic generator shapes shared by the property kinds.
    public class GeneratorConst<T> : IGenerator<T>
    {
        public GeneratorConst(T value) { Value = value; }
        public T Value { get; }
        public virtual T Generate(IGeneratorContext ctx) => Value;
        public string Describe() => $"const({Value})";
    }

    public abstract class GeneratorRef<T> : IGenerator<T>
    {
        protected GeneratorRef(PropertyId id) { Ref = id; }
        public PropertyId Ref { get; }
        protected abstract IPropertyValue<T> Find(IGeneratorContext ctx, PropertyId id);

        public T Generate(IGeneratorContext ctx)
        {
            var p = Find(ctx, Ref) ?? throw new KeyNotFoundException($"Referenced property '{Ref}' not found.");
            return p.Current.Value.ValueOrThrow();
        }

        public string Describe() => $"ref({Ref})";
    }

    // Holds the start value the approach was begun from.
    public class GeneratorApproach<T> : IGenerator<T>
    {
        public GeneratorApproach(IGenerator<T> start) { Start = start; }
        public IGenerator<T> Start { get; }
        public T Generate(IGeneratorContext ctx) => Start == null ? throw new InvalidOperationException("Approach without start") : Start.Generate(ctx);
        public string Describe() => $"approach({Start?.Describe()})";
    }

    // From -> To over By (delay, duration, ease-in/out seconds), driven by T (normally ref "t").
    public class GeneratorInterp<T> : IGenerator<T>
    {
        private readonly Func<T, T, double, T> lerp;

        public GeneratorInterp(IGenerator<T> from, IGenerator<T> to, Comm.LiveTypes.Interpolation by, IGenerator<double> t, Func<T, T, double, T> lerp)
        {
            From = from; To = to; By = by ?? new Comm.LiveTypes.Interpolation(); TimeGen = t; this.lerp = lerp;
        }

        public IGenerator<T> From { get; }
        public IGenerator<T> To { get; }
        public Comm.LiveTypes.Interpolation By { get; }
        public IGenerator<double> TimeGen { get; }

        public T Generate(IGeneratorContext ctx)
        {
            var t = (TimeGen ?? new Scalar.LocalTimeRef()).Generate(ctx);
            var u = Progress(t, By.Delay, By.Duration, By.EaseIn, By.EaseOut);
            if (u <= 0) return From.Generate(ctx);
            if (u >= 1) return To.Generate(ctx);
            return lerp(From.Generate(ctx), To.Generate(ctx), u);
        }

        // 0..1 with a trapezoidal speed profile: accelerating for easeIn seconds, decelerating for easeOut seconds.
        public static double Progress(double t, double delay, double duration, double easeIn, double easeOut)
        {
            t -= delay;
            if (duration <= 0) return t >= 0 ? 1 : 0;
            var u = Math.Clamp(t / duration, 0, 1);
            double a = Math.Clamp(easeIn / duration, 0, 1), b = Math.Clamp(easeOut / duration, 0, 1);
            if (a + b > 1) { var k = 1 / (a + b); a *= k; b *= k; }
            if (a + b <= 0) return u;
            var v = 2 / (2 - a - b);
            if (u < a) return v * u * u / (2 * a);
            if (u > 1 - b) return 1 - v * (1 - u) * (1 - u) / (2 * b);
            return v * (a / 2 + (u - a));
        }

        public string Describe() => $"interp({From?.Describe()} -> {To?.Describe()}, delay {By.Delay}, duration {By.Duration})";
    }

    internal static class Scalar
    {
        public class LocalTimeRef : IGenerator<double>
        {
            public double Generate(IGeneratorContext ctx) => ctx.FindScalar(new PropertyId(WellKnownGeneratorVariables.LocalTime))?.Current.Value.ValueOrThrow() ?? 0;
            public string Describe() => "ref(t)";
        }
    }
}
