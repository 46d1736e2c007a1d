// Stand-in for the platform library Velletra.Base (Settings: notifying collections): written from src's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Core;

namespace Velletra.Base.Settings
{
    public interface IReadonlyNotifyDictionary<K, V> : IReadOnlyDictionary<K, V>
    {
        event Action<K, V> ItemAddedEvent;
        event Action<K, V> ItemRemovedEvent;
    }

    public delegate void NotifyListItemHandler<T>(IReadonlyNotifyList<T> list, T item, int index);

    public interface IReadonlyNotifyList<T> : IReadOnlyList<T>
    {
        event NotifyListItemHandler<T> ItemAddedEvent;
        event NotifyListItemHandler<T> ItemRemovingEvent;
        event NotifyListItemHandler<T> ItemRemovedEvent;
    }

    public static class NotifyCollectionExtensions
    {
        public static IDisposable WatchAdditions<K, V>(this IReadonlyNotifyDictionary<K, V> dict, Action hook)
        {
            Action<K, V> h = (k, v) => hook();
            dict.ItemAddedEvent += h;
            return new DelegatedDisposalHelper(() => dict.ItemAddedEvent -= h);
        }
    }

    // Events fire after the change is made (a removal: the item is already gone).
    public class NotifyDictionary<K, V> : IReadonlyNotifyDictionary<K, V>, IDictionary<K, V>
    {
        private readonly Dictionary<K, V> d = new Dictionary<K, V>();
        public event Action<K, V> ItemAddedEvent;
        public event Action<K, V> ItemRemovedEvent;

        public int Count => d.Count;
        public bool IsReadOnly => false;
        public ICollection<K> Keys => d.Keys;
        public ICollection<V> Values => d.Values;
        IEnumerable<K> IReadOnlyDictionary<K, V>.Keys => d.Keys;
        IEnumerable<V> IReadOnlyDictionary<K, V>.Values => d.Values;

        public V this[K key]
        {
            get => d[key];
            set
            {
                Remove(key);
                Add(key, value);
            }
        }

        public void Add(K key, V value)
        {
            d.Add(key, value);
            ItemAddedEvent?.Invoke(key, value);
        }

        public bool Remove(K key)
        {
            if (!d.Remove(key, out var v)) return false;
            ItemRemovedEvent?.Invoke(key, v);
            return true;
        }

        public void Clear()
        {
            foreach (var k in d.Keys.ToList()) Remove(k);
        }

        public bool ContainsKey(K key) => d.ContainsKey(key);
        public bool TryGetValue(K key, out V value) => d.TryGetValue(key, out value);
        public IEnumerator<KeyValuePair<K, V>> GetEnumerator() => d.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        void ICollection<KeyValuePair<K, V>>.Add(KeyValuePair<K, V> kv) => Add(kv.Key, kv.Value);
        bool ICollection<KeyValuePair<K, V>>.Contains(KeyValuePair<K, V> kv) => ((ICollection<KeyValuePair<K, V>>)d).Contains(kv);
        void ICollection<KeyValuePair<K, V>>.CopyTo(KeyValuePair<K, V>[] a, int i) => ((ICollection<KeyValuePair<K, V>>)d).CopyTo(a, i);
        bool ICollection<KeyValuePair<K, V>>.Remove(KeyValuePair<K, V> kv) => ((ICollection<KeyValuePair<K, V>>)d).Contains(kv) && Remove(kv.Key);
    }

    public class NotifyList<T> : IReadonlyNotifyList<T>
    {
        private readonly List<T> l = new List<T>();
        public event NotifyListItemHandler<T> ItemAddedEvent;
        public event NotifyListItemHandler<T> ItemRemovingEvent;
        public event NotifyListItemHandler<T> ItemRemovedEvent;

        public int Count => l.Count;
        public T this[int index] => l[index];

        public void Add(T item)
        {
            l.Add(item);
            ItemAddedEvent?.Invoke(this, item, l.Count - 1);
        }

        public void AddRange(IEnumerable<T> items)
        {
            foreach (var i in items.ToList()) Add(i);
        }

        public bool Remove(T item)
        {
            var i = l.IndexOf(item);
            if (i < 0) return false;
            RemoveAt(i);
            return true;
        }

        public void RemoveAt(int index)
        {
            var item = l[index];
            ItemRemovingEvent?.Invoke(this, item, index);
            l.RemoveAt(index);
            ItemRemovedEvent?.Invoke(this, item, index);
        }

        public IEnumerator<T> GetEnumerator() => l.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class NotifyListTailSetting<T> : ComputedSetting<T>
    {
        public NotifyListTailSetting(IReadonlyNotifyList<T> list) : base(() => list.Count > 0 ? list[list.Count - 1] : default)
        {
            list.ItemAddedEvent += (l, i, n) => Update();
            list.ItemRemovedEvent += (l, i, n) => Update();
        }
    }

    public class NotifyDictionaryValueSetting<K, V> : ComputedSetting<V>
    {
        public NotifyDictionaryValueSetting(IReadonlyNotifyDictionary<K, V> dict, K key) : base(() => dict.TryGetValue(key, out var v) ? v : default)
        {
            Action<K, V> h = (k, v) => { if (EqualityComparer<K>.Default.Equals(k, key)) Update(); };
            dict.ItemAddedEvent += h;
            dict.ItemRemovedEvent += h;
        }
    }

    public class NotifyDictionaryValueSettingDynamic<K, V> : ComputedSetting<V>
    {
        public NotifyDictionaryValueSettingDynamic(IReadonlyNotifyDictionary<K, V> dict, IReadonlySetting<K> key, V defaultValue)
            : base(() => key.Value is K k && dict.TryGetValue(k, out var v) ? v : defaultValue)
        {
            Action<K, V> h = (k, v) => { if (EqualityComparer<K>.Default.Equals(k, key.Value)) Update(); };
            dict.ItemAddedEvent += h;
            dict.ItemRemovedEvent += h;
            key.ChangedEvent += (n, o) => Update();
        }
    }

    // Live output dictionary built from the entries of one or more source dictionaries: each source entry maps
    // to 0..n output pairs; hookBinder(k, v, hook) returns subscriptions that call hook to re-map that entry.
    // Output keys contributed by several entries stay until the last contributor drops them.
    public abstract class NotifyDictionaryDynamicBase<K1, V1, K2, V2> : IDisposable
    {
        private class Entry
        {
            public K1 Key;
            public V1 Val;
            public bool Live;
            public Dictionary<K2, V2> Out = new Dictionary<K2, V2>();
            public List<IDisposable> Hooks = new List<IDisposable>();
        }

        private readonly NotifyDictionary<K2, V2> result = new NotifyDictionary<K2, V2>();
        private readonly Dictionary<K2, int> refs = new Dictionary<K2, int>();
        private readonly Dictionary<(int, K1), Entry> entries = new Dictionary<(int, K1), Entry>();
        private readonly List<IDisposable> sourceHooks = new List<IDisposable>();
        private readonly Func<K1, V1, IEnumerable<KeyValuePair<K2, V2>>> map;
        private readonly Func<K1, V1, Action, IEnumerable<IDisposable>> hookBinder;
        private bool disposed;

        public IReadonlyNotifyDictionary<K2, V2> Result => result;

        protected NotifyDictionaryDynamicBase(Func<K1, V1, IEnumerable<KeyValuePair<K2, V2>>> map, Func<K1, V1, Action, IEnumerable<IDisposable>> hookBinder, params IReadonlyNotifyDictionary<K1, V1>[] sources)
        {
            this.map = map;
            this.hookBinder = hookBinder;
            for (int i = 0; i < sources.Length; i++)
            {
                var src = sources[i];
                if (src == null) continue;
                int si = i;
                Action<K1, V1> add = (k, v) => Added(si, k, v);
                Action<K1, V1> rem = (k, v) => Removed(si, k);
                src.ItemAddedEvent += add;
                src.ItemRemovedEvent += rem;
                sourceHooks.Add(new DelegatedDisposalHelper(() => { src.ItemAddedEvent -= add; src.ItemRemovedEvent -= rem; }));
                foreach (var kv in src.ToList()) Added(si, kv.Key, kv.Value);
            }
        }

        private void Added(int si, K1 k, V1 v)
        {
            if (disposed) return;
            Removed(si, k);
            var e = new Entry { Key = k, Val = v };
            entries[(si, k)] = e;
            var hooks = hookBinder?.Invoke(k, v, () => Evaluate(e));
            if (hooks != null)
                foreach (var h in hooks)
                    if (h != null) e.Hooks.Add(h);
            e.Live = true;
            Evaluate(e);
        }

        private void Removed(int si, K1 k)
        {
            if (!entries.Remove((si, k), out var e)) return;
            e.Live = false;
            foreach (var h in e.Hooks) h.Dispose();
            Apply(e, new Dictionary<K2, V2>());
        }

        private void Evaluate(Entry e)
        {
            if (!e.Live || disposed) return;
            var outs = new Dictionary<K2, V2>();
            var mapped = map(e.Key, e.Val);
            if (mapped != null)
                foreach (var kv in mapped)
                    if (!(kv.Key is null)) outs.TryAdd(kv.Key, kv.Value);
            Apply(e, outs);
        }

        private void Apply(Entry e, Dictionary<K2, V2> outs)
        {
            var old = e.Out;
            e.Out = outs;
            var eq = EqualityComparer<V2>.Default;
            foreach (var kv in old)
                if (!outs.TryGetValue(kv.Key, out var nv) || !eq.Equals(nv, kv.Value)) Release(kv.Key);
            foreach (var kv in outs)
                if (!old.TryGetValue(kv.Key, out var ov) || !eq.Equals(ov, kv.Value)) Acquire(kv.Key, kv.Value);
        }

        private void Acquire(K2 k, V2 v)
        {
            if (refs.TryGetValue(k, out var n))
            {
                refs[k] = n + 1;
                return;
            }
            refs[k] = 1;
            result.Add(k, v);
        }

        private void Release(K2 k)
        {
            if (!refs.TryGetValue(k, out var n)) return;
            if (n > 1)
            {
                refs[k] = n - 1;
                return;
            }
            refs.Remove(k);
            result.Remove(k);
        }

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            foreach (var h in sourceHooks) h.Dispose();
            foreach (var e in entries.Values)
            {
                e.Live = false;
                foreach (var h in e.Hooks) h.Dispose();
            }
            entries.Clear();
        }
    }

    public class NotifyDictionaryFiltererDynamic<K, V> : NotifyDictionaryDynamicBase<K, V, K, V>
    {
        public NotifyDictionaryFiltererDynamic(IReadonlyNotifyDictionary<K, V> source, Func<K, V, bool> filter, Func<K, V, Action, IEnumerable<IDisposable>> hookBinder)
            : base((k, v) => filter(k, v) ? new[] { new KeyValuePair<K, V>(k, v) } : null, hookBinder, source) { }
    }

    // translator returns the output value, or null to leave the entry out.
    public class NotifyDictionaryTranslatorAndFiltererDynamic<K, V1, V2> : NotifyDictionaryDynamicBase<K, V1, K, V2>
    {
        public NotifyDictionaryTranslatorAndFiltererDynamic(IReadonlyNotifyDictionary<K, V1> source, Func<K, V1, V2> translator, Func<K, V1, Action, IEnumerable<IDisposable>> hookBinder)
            : base((k, v) => translator(k, v) is V2 t ? new[] { new KeyValuePair<K, V2>(k, t) } : null, hookBinder, source) { }
    }

    public class NotifyDictionaryMapperDynamic<K1, K2, V1, V2> : NotifyDictionaryDynamicBase<K1, V1, K2, V2>
    {
        public NotifyDictionaryMapperDynamic(IReadonlyNotifyDictionary<K1, V1> source, Func<K1, V1, KeyValuePair<K2, V2>?> mapper, Func<K1, V1, Action, IEnumerable<IDisposable>> hookBinder)
            : base((k, v) => mapper(k, v) is KeyValuePair<K2, V2> kv ? new[] { kv } : null, hookBinder, source) { }
    }

    public class NotifyDictionaryMapperManyDynamic<K1, K2, V1, V2> : NotifyDictionaryDynamicBase<K1, V1, K2, V2>
    {
        public NotifyDictionaryMapperManyDynamic(IReadonlyNotifyDictionary<K1, V1> source, Func<K1, V1, IEnumerable<KeyValuePair<K2, V2>>> mapper, Func<K1, V1, Action, IEnumerable<IDisposable>> hookBinder)
            : base(mapper, hookBinder, source) { }
    }

    public class NotifyDictionaryCombiner<K, V> : NotifyDictionaryDynamicBase<K, V, K, V>
    {
        public NotifyDictionaryCombiner(params IReadonlyNotifyDictionary<K, V>[] sources)
            : base((k, v) => new[] { new KeyValuePair<K, V>(k, v) }, null, sources) { }
    }
}
