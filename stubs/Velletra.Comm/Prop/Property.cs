// Stand-in for the platform library Velletra.Comm (property model: live properties and their assignments): written from src's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop
{
    internal interface IAnyPropertyValue : IPropertyValue
    {
        IDisposable HookAny(Action a);
    }

    internal interface IHasSubProperties
    {
        IPropertyValue GetSub(string sub);
    }

    // A property's value is produced by its top assignment (highest priority, then the latest); below all
    // assignments lies the declared default; an assignment without a generator shows what lies below it.
    // Assignments come from journal ops, local renders, transients
    // or direct UpdateValue calls; removing one reveals the next. The value is re-evaluated whenever a
    // property the generator read (including /time for "t") changes.
    public abstract class PropertyBase<T, TMeta> : IProperty<T>, IPropertyDiagnostics, IAnyPropertyValue, IHasSubProperties, IDisposable
        where TMeta : PropertyMetadata, new()
    {
        private class Layer
        {
            public string Id;
            public int Priority;
            public long Seq;
            public IGenerator<T> Gen;
            public GeneratorContext Ctx;
            public object Tag;
        }

        private class Decl
        {
            public IGenerator<T> Gen;
            public TMeta Meta;
        }

        private static long seqCounter;
        private readonly List<Layer> layers = new List<Layer>();
        private readonly List<Decl> decls = new List<Decl>();
        private GeneratorContext defaultCtx;
        private readonly Setting<Maybe<T>> current;
        private readonly Setting<IGenerator<T>> live = new Setting<IGenerator<T>>();
        private readonly Setting<TMeta> meta;
        private readonly Dictionary<string, IPropertyValue> subs = new Dictionary<string, IPropertyValue>();
        private bool evaluating, dirty, disposed;

        protected PropertyBase(PropertySetManager container, string name)
        {
            Container = container;
            Name = name;
            AbsoluteId = container.AbsoluteId.Push(name);
            current = new Setting<Maybe<T>>(new Maybe<T>(KindDefault));
            meta = new Setting<TMeta>(new TMeta { Name = name });
        }

        public string Name { get; }
        public PropertySetManager Container { get; }
        public PropertyId AbsoluteId { get; }
        public Type ValueType => typeof(T);
        public IReadonlySetting<Maybe<T>> Current => current;
        public IReadonlySetting<IGenerator<T>> LiveGenerator => live;
        public IReadonlySetting<TMeta> Meta => meta;
        internal bool IsUnused => decls.Count == 0 && layers.Count == 0;
        protected abstract T KindDefault { get; }
        IDisposable IAnyPropertyValue.HookAny(Action a) => current.Hook(a);

        public IDisposable UpdateValue(string assignmentId, int priority, IGenerator<T> generator) => Assign(assignmentId, priority, generator, null);

        // Installs an assignment; one with the same id and tag is replaced. Disposing the result removes it again.
        internal IDisposable Assign(string assignmentId, int priority, IGenerator<T> gen, object tag)
        {
            if (disposed) return new DelegatedDisposalHelper(null);
            assignmentId ??= "";
            foreach (var old in layers.Where(l => l.Id == assignmentId && Equals(l.Tag, tag)).ToList())
            {
                layers.Remove(old);
                old.Ctx.Dispose();
            }
            var layer = new Layer { Id = assignmentId, Priority = priority, Seq = ++seqCounter, Gen = gen, Tag = tag };
            layer.Ctx = new GeneratorContext(Container, AbsoluteId, () => EvaluateBelow(layer));
            layers.Add(layer);
            Reevaluate();
            return new DelegatedDisposalHelper(() => RemoveLayer(layer));
        }

        private void RemoveLayer(Layer layer)
        {
            if (!layers.Remove(layer)) return;
            layer.Ctx.Dispose();
            Reevaluate();
            if (IsUnused) Container.RemoveProperty(this);
        }

        internal IDisposable Declare(IGenerator<T> defaultGen, TMeta m)
        {
            var d = new Decl { Gen = defaultGen, Meta = m ?? new TMeta { Name = Name } };
            decls.Add(d);
            meta.Value = d.Meta;
            Reevaluate();
            return new DelegatedDisposalHelper(() =>
            {
                if (!decls.Remove(d)) return;
                meta.Value = decls.LastOrDefault()?.Meta ?? new TMeta { Name = Name };
                Reevaluate();
                if (decls.Count == 0) Container.RemoveProperty(this); // the last declaration takes the property away
            });
        }

        private List<Layer> Ordered() => layers.OrderByDescending(l => l.Priority).ThenByDescending(l => l.Seq).ToList();

        private Maybe<T> EvaluateAt(int i, List<Layer> order)
        {
            if (i >= 0 && i < order.Count) return order[i].Gen == null ? EvaluateAt(i + 1, order) : order[i].Ctx.Evaluate(order[i].Gen, Reevaluate);
            var d = decls.LastOrDefault();
            if (d?.Gen == null) return new Maybe<T>(KindDefault);
            defaultCtx ??= new GeneratorContext(Container, AbsoluteId, null);
            return defaultCtx.Evaluate(d.Gen, Reevaluate);
        }

        private object EvaluateBelow(Layer layer)
        {
            var order = Ordered();
            var i = order.IndexOf(layer);
            return i < 0 ? null : EvaluateAt(i + 1, order);
        }

        public void Reevaluate()
        {
            if (disposed) return;
            if (evaluating)
            {
                dirty = true;
                return;
            }
            evaluating = true;
            try
            {
                var n = 0;
                do
                {
                    dirty = false;
                    var order = Ordered();
                    live.Value = order.FirstOrDefault(l => l.Gen != null)?.Gen ?? decls.LastOrDefault()?.Gen;
                    current.Value = EvaluateAt(0, order);
                } while (dirty && ++n < 16);
            }
            finally
            {
                evaluating = false;
            }
        }

        public string DescribeGeneration()
        {
            var lines = Ordered().Select(l => $"assignment '{l.Id}' priority {l.Priority}{(l.Tag != null ? " (local)" : "")}: {l.Gen?.Describe() ?? "none"}").ToList();
            var d = decls.LastOrDefault();
            lines.Add(d?.Gen != null ? "default: " + d.Gen.Describe() : $"default: {KindDefault}");
            return string.Join("\n", lines);
        }

        // Sub-properties: named parts of the value (e.g. "x" of a vector), read-only and live.
        protected virtual IEnumerable<string> SubNames => Enumerable.Empty<string>();
        protected virtual IPropertyValue CreateSub(string name) => null;

        protected IPropertyValue SubOf<TS>(string name, Func<T, TS> get) => new SubPropertyValue<T, TS>(this, AbsoluteId.WithSubId(name), get);

        public IPropertyValue GetSub(string sub)
        {
            if (subs.TryGetValue(sub, out var v)) return v;
            if (!SubNames.Contains(sub)) return null;
            v = CreateSub(sub);
            if (v != null) subs[sub] = v;
            return v;
        }

        public IEnumerable<string> FetchRegisteredSubProperties() => SubNames.ToList();
        public IEnumerable<string> FetchInitializedSubProperties() => subs.Keys.ToList();

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            foreach (var l in layers) l.Ctx.Dispose();
            layers.Clear();
            defaultCtx?.Dispose();
            current.Value = new Maybe<T>(default, new InvalidOperationException($"Property '{AbsoluteId}' was removed."));
        }

        public override string ToString() => $"{AbsoluteId} = {current.Value}";
    }

    internal class SubPropertyValue<TP, TS> : IPropertyValue<TS>, IAnyPropertyValue
    {
        private readonly Setting<Maybe<TS>> current;

        public SubPropertyValue(IPropertyValue<TP> parent, PropertyId id, Func<TP, TS> get)
        {
            AbsoluteId = id;
            Maybe<TS> Map(Maybe<TP> m) => m == null ? null : m.Error != null ? new Maybe<TS>(default, m.Error) : new Maybe<TS>(get(m.Value));
            current = new Setting<Maybe<TS>>(Map(parent.Current.Value));
            parent.Current.Hook(m => current.Value = Map(m));
        }

        public PropertyId AbsoluteId { get; }
        public IReadonlySetting<Maybe<TS>> Current => current;
        IDisposable IAnyPropertyValue.HookAny(Action a) => current.Hook(a);
    }
}
