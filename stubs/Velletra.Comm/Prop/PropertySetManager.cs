// Stand-in for the platform library Velletra.Comm (property model: the live property tree): written from src's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Velletra.Base.Core;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.JsonProp;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.StringProp;
using Velletra.Comm.Prop.TransformProp;
using Velletra.Comm.Prop.VectorProp;

namespace Velletra.Comm.Prop
{
    // A container of the live property tree: child containers and properties by id, and container contexts
    // (object roots, users, playables ...). Ids given to Search*/Get* are relative to this container unless absolute.
    // The root holds the scalar "time" (the room clock, seconds) that time-driven generators follow.
    public class PropertySetManager
    {
        private readonly NotifyDictionary<string, PropertySetManager> children = new NotifyDictionary<string, PropertySetManager>();
        private readonly NotifyDictionary<string, IProperty> properties = new NotifyDictionary<string, IProperty>();
        private readonly List<object> contexts = new List<object>();
        private readonly Dictionary<(Type, PropertyId), object> lookups = new Dictionary<(Type, PropertyId), object>();
        private readonly GeneratorFactorySet factorySet;
        private event Action treeChanged;
        private event Action containersChanged;
        private bool removed;

        // The root of a room's tree, with "/time" at 0.
        public PropertySetManager(GeneratorFactorySet factorySet = null)
        {
            this.factorySet = factorySet ?? new GeneratorFactorySet();
            Root = this;
            AbsoluteId = PropertyId.Root;
            Id = "";
            Define(WellKnownGeneratorVariables.Time, n => new ScalarProperty(this, n),
                p => p.Declare(new ScalarGeneratorConst(0), new ScalarPropertyMetadata { Name = "time", Readonly = true, Description = "Room clock (seconds)" }));
        }

        private PropertySetManager(PropertySetManager parent, string id)
        {
            Parent = parent;
            Root = parent.Root;
            Id = id;
            AbsoluteId = parent.AbsoluteId.Push(id);
        }

        public string Id { get; }
        public PropertySetManager Parent { get; }
        public PropertySetManager Root { get; }
        public PropertyId AbsoluteId { get; }
        public GeneratorFactorySet FactorySet => Root.factorySet;
        public IReadonlyNotifyDictionary<string, PropertySetManager> AllChildren => children;
        public IReadonlyNotifyDictionary<string, IProperty> AllProperties => properties;
        public IEnumerable<object> ContainerContexts => contexts;
        public IContextTracking ContextTracking => new Tracking(this);
        public override string ToString() => AbsoluteId.ToString();

        // ---- the clock (root's /time)
        public double CurrentTime => Root.GetScalar(WellKnownGeneratorVariables.Time) ?? 0;

        public void SetTime(double seconds)
        {
            var time = Root.GetScalarProperty(WellKnownGeneratorVariables.Time) as ScalarProperty;
            time?.Assign("clock", int.MaxValue, new ScalarGeneratorConst(seconds), null);
        }

        // ---- tree change notification (root)
        internal IDisposable HookTree(Action a)
        {
            Root.treeChanged += a;
            return new DelegatedDisposalHelper(() => Root.treeChanged -= a);
        }

        internal IDisposable HookContainers(Action a)
        {
            Root.containersChanged += a;
            return new DelegatedDisposalHelper(() => Root.containersChanged -= a);
        }

        private void RaiseTree(bool containers)
        {
            if (containers) Root.containersChanged?.Invoke();
            Root.treeChanged?.Invoke();
        }

        // ---- containers
        public PropertySetManager GetContainer(string id)
        {
            if (id != null && id.Contains('/')) return SearchForContainer(new PropertyId(id));
            if (string.IsNullOrEmpty(id) || id == ".") return this;
            if (id == "..") return Parent ?? this;
            if (children.TryGetValue(id, out var c)) return c;
            c = new PropertySetManager(this, id);
            children.Add(id, c);
            RaiseTree(true);
            return c;
        }

        public bool RemoveContainer(string id)
        {
            if (!children.TryGetValue(id, out var c)) return false;
            children.Remove(id);
            c.DisposeSubtree();
            RaiseTree(true);
            return true;
        }

        private void DisposeSubtree()
        {
            removed = true;
            foreach (var c in children.Values.ToList()) c.DisposeSubtree();
            foreach (var p in properties.Values.ToList()) (p as IDisposable)?.Dispose();
            foreach (var l in lookups.Values) (l as IDisposable)?.Dispose();
            lookups.Clear();
        }

        // Resolves (creating missing containers) a relative or absolute container id.
        public PropertySetManager SearchForContainer(PropertyId id) => Walk(id, true);
        public PropertySetManager SearchForContainerForProperty(PropertyId id) => Walk(id?.Pop(), true);

        internal PropertySetManager Walk(PropertyId id, bool create)
        {
            if (id == null) return this;
            var c = id.IsAbsolute ? Root : this;
            foreach (var s in id.IdStack)
            {
                if (s == ".") continue;
                if (s == "..") c = c.Parent ?? c;
                else if (c.children.TryGetValue(s, out var n)) c = n;
                else if (create) c = c.GetContainer(s);
                else return null;
            }
            return c;
        }

        // ---- container contexts
        public bool HasContextOfType<T>() => contexts.OfType<T>().Any();
        public T FirstContextOfType<T>() => contexts.OfType<T>().FirstOrDefault();

        public IDisposable AddContainerContext(object context)
        {
            contexts.Add(context);
            RaiseTree(true);
            return new DelegatedDisposalHelper(() =>
            {
                if (contexts.Remove(context)) RaiseTree(true);
            });
        }

        // ---- properties
        // A property of kind P named name: the existing one, or a new one set up by init before it is announced.
        internal IDisposable Define<P>(string name, Func<string, P> create, Func<P, IDisposable> init) where P : class, IProperty
        {
            properties.TryGetValue(name, out var existing);
            if (existing is P p) return init(p);
            if (existing != null) RemoveProperty(existing);
            p = create(name);
            var d = init(p);
            Attach(p);
            return d;
        }

        internal void Attach(IProperty p)
        {
            if (removed || properties.ContainsKey(p.Name)) return;
            properties.Add(p.Name, p);
            RaiseTree(false);
        }

        internal void RemoveProperty(IProperty p)
        {
            if (p == null || !properties.TryGetValue(p.Name, out var cur) || cur != p) return;
            properties.Remove(p.Name);
            (p as IDisposable)?.Dispose();
            RaiseTree(false);
        }

        public IDisposable DefineScalarProperty(string name, double defaultValue, ScalarPropertyMetadata meta)
            => Define(name, n => new ScalarProperty(this, n), p => p.Declare(new ScalarGeneratorConst(defaultValue), meta));
        public IDisposable DefineStringProperty(string name, string defaultValue, StringPropertyMetadata meta)
            => Define(name, n => new StringProperty(this, n), p => p.Declare(new StringGeneratorConst(defaultValue ?? ""), meta));
        public IDisposable DefineLinkProperty(string name, PropertyId defaultValue, LinkPropertyMetadata meta)
            => Define(name, n => new LinkProperty(this, n), p => p.Declare(new LinkGeneratorConst(defaultValue ?? PropertyId.Empty), meta));
        public IDisposable DefineVectorProperty(string name, Float4 defaultValue, VectorPropertyMetadata meta)
            => Define(name, n => new VectorProperty(this, n), p => p.Declare(new VectorGeneratorConst(defaultValue), meta));
        public IDisposable DefineColorProperty(string name, Color4F defaultValue, ColorPropertyMetadata meta)
            => Define(name, n => new ColorProperty(this, n), p => p.Declare(new ColorGeneratorConst(defaultValue), meta));
        public IDisposable DefineBooleanProperty(string name, bool defaultValue, BooleanPropertyMetadata meta)
            => Define(name, n => new BooleanProperty(this, n), p => p.Declare(new BooleanGeneratorConst(defaultValue), meta));
        public IDisposable DefineJsonProperty(string name, JsonObject defaultValue, JsonPropertyMetadata meta)
            => Define(name, n => new JsonProperty(this, n), p => p.Declare(new JsonGeneratorConst(defaultValue ?? new JsonObject()), meta));
        public IDisposable DefineTransformProperty(string name, IGenerator<TransformComplete> defaultValue, TransformPropertyMetadata meta)
            => Define(name, n => new TransformProperty(this, n), p => p.Declare(defaultValue ?? new TransformGeneratorConst(TransformComplete.Identity), meta));

        // Direct lookups (the id may also be a relative path).
        private IProperty FindProperty(PropertyId id)
        {
            var c = Walk(id.Pop(), false);
            return c != null && !c.removed && c.properties.TryGetValue(id.MainId(), out var p) ? p : null;
        }

        private IPropertyValue FindValue(PropertyId id)
        {
            if (id == null) return null;
            var p = FindProperty(id);
            var sub = id.SubId();
            return sub == null ? p : (p as IHasSubProperties)?.GetSub(sub);
        }

        public IProperty GetGenericPropertySimple(string id) => FindProperty(new PropertyId(id));
        public IReadonlySetting<IProperty> GetGenericProperty(string id) => SearchForGenericProperty(new PropertyId(id));
        public IScalarProperty GetScalarProperty(string id) => FindProperty(new PropertyId(id)) as IScalarProperty;
        public IStringProperty GetStringProperty(string id) => FindProperty(new PropertyId(id)) as IStringProperty;
        public ITransformProperty GetTransformProperty(string id) => FindProperty(new PropertyId(id)) as ITransformProperty;

        private static T? ValueOf<T>(IPropertyValue<T> v) where T : struct => v == null || v.Current.Value?.Error != null ? null : v.Current.Value.Value;
        private static T RefOf<T>(IPropertyValue<T> v) where T : class => v == null || v.Current.Value?.Error != null ? null : v.Current.Value.Value;

        public double? GetScalar(string id) => ValueOf(SearchForScalarValueSimple(new PropertyId(id)));
        public string GetString(string id) => RefOf(SearchForStringValueSimple(new PropertyId(id)));
        public PropertyId GetLink(string id) => RefOf(SearchForLinkValueSimple(new PropertyId(id)));

        public IPropertyValue SearchForGenericValueSimple(PropertyId id) => FindValue(id);
        public IPropertyValue<double> SearchForScalarValueSimple(PropertyId id) => FindValue(id) as IPropertyValue<double>;
        public IPropertyValue<string> SearchForStringValueSimple(PropertyId id) => FindValue(id) as IPropertyValue<string>;
        public IPropertyValue<PropertyId> SearchForLinkValueSimple(PropertyId id) => FindValue(id) as IPropertyValue<PropertyId>;
        public IPropertyValue<Float4> SearchForVectorValueSimple(PropertyId id) => FindValue(id) as IPropertyValue<Float4>;
        public IPropertyValue<Color4F> SearchForColorValueSimple(PropertyId id) => FindValue(id) as IPropertyValue<Color4F>;
        public IPropertyValue<bool> SearchForBooleanValueSimple(PropertyId id) => FindValue(id) as IPropertyValue<bool>;
        public IPropertyValue<JsonObject> SearchForJsonValueSimple(PropertyId id) => FindValue(id) as IPropertyValue<JsonObject>;
        public IPropertyValue<TransformComplete> SearchForTransformValueSimple(PropertyId id) => FindValue(id) as IPropertyValue<TransformComplete>;

        public IScalarProperty SearchForScalarProperty(PropertyId id) => id == null ? null : FindProperty(id) as IScalarProperty;
        public IStringProperty SearchForStringProperty(PropertyId id) => id == null ? null : FindProperty(id) as IStringProperty;
        public ITransformProperty SearchForTransformProperty(PropertyId id) => id == null ? null : FindProperty(id) as ITransformProperty;

        // Live lookups: the setting's value is whatever the id resolves to now (null while absent), following later changes.
        private IReadonlySetting<V> Live<V>(PropertyId id, Func<PropertyId, V> find) where V : class
        {
            var key = (typeof(V), id ?? PropertyId.Empty);
            if (lookups.TryGetValue(key, out var l)) return (IReadonlySetting<V>)l;
            var n = new LiveLookup<V>(this, () => removed ? null : find(id));
            lookups[key] = n;
            return n;
        }

        public IReadonlySetting<IPropertyValue<T>> SearchForValue<T>(PropertyId id) => Live(id, i => FindValue(i) as IPropertyValue<T>);
        public IReadonlySetting<IPropertyValue> SearchForGenericValue(PropertyId id) => Live(id, SearchForGenericValueSimple);
        public IReadonlySetting<IProperty> SearchForGenericProperty(PropertyId id) => Live(id, i => i == null ? null : FindProperty(i));
        public IReadonlySetting<IPropertyValue<double>> SearchForScalarValue(PropertyId id) => Live(id, SearchForScalarValueSimple);
        public IReadonlySetting<IPropertyValue<string>> SearchForStringValue(PropertyId id) => Live(id, SearchForStringValueSimple);
        public IReadonlySetting<IPropertyValue<PropertyId>> SearchForLinkValue(PropertyId id) => Live(id, SearchForLinkValueSimple);
        public IReadonlySetting<IPropertyValue<Float4>> SearchForVectorValue(PropertyId id) => Live(id, SearchForVectorValueSimple);
        public IReadonlySetting<IPropertyValue<Color4F>> SearchForColorValue(PropertyId id) => Live(id, SearchForColorValueSimple);
        public IReadonlySetting<IPropertyValue<bool>> SearchForBooleanValue(PropertyId id) => Live(id, SearchForBooleanValueSimple);
        public IReadonlySetting<IPropertyValue<JsonObject>> SearchForJsonValue(PropertyId id) => Live(id, SearchForJsonValueSimple);
        public IReadonlySetting<IPropertyValue<TransformComplete>> SearchForTransformValue(PropertyId id) => Live(id, SearchForTransformValueSimple);

        private class LiveLookup<V> : IReadonlySetting<V>, IDisposable where V : class
        {
            private readonly Func<V> find;
            private readonly IDisposable hook;
            private V value;

            public LiveLookup(PropertySetManager owner, Func<V> find)
            {
                this.find = find;
                value = find();
                hook = owner.HookTree(Update);
            }

            public V Value => value;
            public event SettingChangedHandler<V> ChangedEvent;

            private void Update()
            {
                var n = find();
                if (ReferenceEquals(n, value)) return;
                var old = value;
                value = n;
                ChangedEvent?.Invoke(n, old);
            }

            public void Dispose() => hook.Dispose();
        }

        // Live set of this container and its descendants that carry a context of type T.
        private class Tracking : IContextTracking
        {
            private readonly PropertySetManager owner;
            public Tracking(PropertySetManager owner) { this.owner = owner; }

            private class Result<T> : IContextTrackingResult<T>
            {
                public readonly NotifyDictionary<PropertyId, TrackerEntry<T>> dict = new NotifyDictionary<PropertyId, TrackerEntry<T>>();
                public IReadonlyNotifyDictionary<PropertyId, TrackerEntry<T>> Contexts => dict;
            }

            public IDisposable RequestTracking<T>(out IContextTrackingResult<T> result)
            {
                var r = new Result<T>();
                result = r;
                void Rescan()
                {
                    var found = new Dictionary<PropertyId, TrackerEntry<T>>();
                    void Visit(PropertySetManager c)
                    {
                        var ctx = c.contexts.OfType<T>().FirstOrDefault();
                        if (ctx != null) found[c.AbsoluteId] = new TrackerEntry<T> { container = c, context = ctx };
                        foreach (var ch in c.children.Values) Visit(ch);
                    }
                    if (!owner.removed) Visit(owner);
                    // A container that still carries such a context stays in the set (e.g. a local render replaced by its posted op).
                    foreach (var k in r.dict.Keys.ToList())
                        if (!found.TryGetValue(k, out var e) || e.container != r.dict[k].container)
                            r.dict.Remove(k);
                        else r.dict[k].context = e.context;
                    foreach (var kv in found)
                        if (!r.dict.ContainsKey(kv.Key)) r.dict.Add(kv.Key, kv.Value);
                }
                Rescan();
                return owner.HookContainers(Rescan);
            }
        }
    }
}
