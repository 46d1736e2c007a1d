// Stand-in for the platform library Velletra.Base (Settings): written from src's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velletra.Base.Core;

namespace Velletra.Base.Settings
{
    public delegate void SettingChangedHandler<T>(T newValue, T oldValue);

    public interface IReadonlySetting<T>
    {
        T Value { get; }
        event SettingChangedHandler<T> ChangedEvent;
    }

    public interface ISetting<T> : IReadonlySetting<T>
    {
        new T Value { get; set; }
    }

    // Holds a value and raises ChangedEvent(new, old) whenever it changes; a handler that throws is reported and the others still run.
    public abstract class ReadonlySettingBase<T> : IReadonlySetting<T>
    {
        protected T current;
        public event SettingChangedHandler<T> ChangedEvent;
        public T Value => current;

        protected void SetValue(T v)
        {
            if (EqualityComparer<T>.Default.Equals(current, v)) return;
            var old = current;
            current = v;
            foreach (SettingChangedHandler<T> h in ChangedEvent?.GetInvocationList() ?? Array.Empty<Delegate>())
            {
                try { h(v, old); }
                catch (Exception e) { DebugOutput.Info($"A setting's change handler failed: {e.Message}"); }
            }
        }
    }

    public class Setting<T> : ReadonlySettingBase<T>, ISetting<T>
    {
        public Setting() { }
        public Setting(T initial) { current = initial; }
        public new T Value { get => current; set => SetValue(value); }
    }

    // A read-only setting whose value is compute(); Update() re-evaluates it and notifies on change.
    public class ComputedSetting<T> : ReadonlySettingBase<T>
    {
        private readonly Func<T> compute;
        public ComputedSetting(Func<T> compute) { this.compute = compute; current = compute(); }
        public void Update() => SetValue(compute());
    }

    public class MultiWrappedSettingAnd : ComputedSetting<bool>
    {
        public MultiWrappedSettingAnd(params IReadonlySetting<bool>[] inner) : base(() => inner.All(s => s == null || s.Value))
        {
            foreach (var s in inner)
                if (s != null) s.ChangedEvent += (n, o) => Update();
        }
    }

    public static class SettingExtensions
    {
        public static IDisposable Hook<T>(this IReadonlySetting<T> s, Action<T, T> hook)
        {
            SettingChangedHandler<T> h = (n, o) => hook(n, o);
            s.ChangedEvent += h;
            return new DelegatedDisposalHelper(() => s.ChangedEvent -= h);
        }

        public static IDisposable Hook<T>(this IReadonlySetting<T> s, Action<T> hook) => s.Hook((n, o) => hook(n));
        public static IDisposable Hook<T>(this IReadonlySetting<T> s, Action hook) => s.Hook((n, o) => hook());

        // Like Hook, but also calls the hook once now with the current value.
        public static IDisposable Bind<T>(this IReadonlySetting<T> s, Action<T> hook)
        {
            var d = s.Hook(hook);
            hook(s.Value);
            return d;
        }

        public static IDisposable Bind<T>(this IReadonlySetting<T> s, Action<T, T> hook)
        {
            var d = s.Hook(hook);
            hook(s.Value, default);
            return d;
        }

        // Calls fn with the current value, then with each new value, until it returns true.
        public static void BindUntilTrue<T>(this IReadonlySetting<T> s, Func<T, bool> fn)
        {
            if (fn(s.Value)) return;
            bool done = false;
            SettingChangedHandler<T> h = null;
            h = (n, o) =>
            {
                if (done || !fn(n)) return;
                done = true;
                s.ChangedEvent -= h;
            };
            s.ChangedEvent += h;
        }

        public static Task AwaitPredicate<T>(this IReadonlySetting<T> s, Func<T, bool> pred)
        {
            var tcs = new TaskCompletionSource<bool>();
            if (pred(s.Value))
            {
                tcs.SetResult(true);
                return tcs.Task;
            }
            SettingChangedHandler<T> h = null;
            h = (n, o) =>
            {
                if (tcs.Task.IsCompleted || !pred(n)) return;
                s.ChangedEvent -= h;
                tcs.TrySetResult(true);
            };
            s.ChangedEvent += h;
            return tcs.Task;
        }

        // Calls fn for the current value and each new one, disposing what the previous call returned.
        public static IDisposable BindSubHook<T>(this IReadonlySetting<T> s, Func<T, IDisposable> fn)
        {
            IDisposable cur = null;
            var d = s.Bind(v =>
            {
                cur?.Dispose();
                cur = fn(v);
            });
            return new DelegatedDisposalHelper(() =>
            {
                d.Dispose();
                cur?.Dispose();
                cur = null;
            });
        }

        public static IReadonlySetting<U> Translating<T, U>(this IReadonlySetting<T> s, Func<T, U> fn)
        {
            var r = new ComputedSetting<U>(() => fn(s.Value));
            s.ChangedEvent += (n, o) => r.Update();
            return r;
        }

        // Flattens a setting of settings: follows fn(outer.Value), defaultValue while that is null.
        public static IReadonlySetting<U> SubSettingReadonly<T, U>(this IReadonlySetting<T> s, Func<T, IReadonlySetting<U>> fn, U defaultValue = default)
        {
            IReadonlySetting<U> inner = null;
            var r = new ComputedSetting<U>(() => inner != null ? inner.Value : defaultValue);
            SettingChangedHandler<U> onInner = (n, o) => r.Update();
            void Rebind(T v)
            {
                if (inner != null) inner.ChangedEvent -= onInner;
                inner = fn(v);
                if (inner != null) inner.ChangedEvent += onInner;
                r.Update();
            }
            Rebind(s.Value);
            s.ChangedEvent += (n, o) => Rebind(n);
            return r;
        }
    }

    public static class DisposableExtensions
    {
        public static IDisposable AlsoDispose(this IDisposable first, IDisposable second)
            => new DelegatedDisposalHelper(() => { first?.Dispose(); second?.Dispose(); });

        public static IDisposable AlsoDispose(this IDisposable first, IEnumerable<IDisposable> others)
        {
            var list = others?.ToList();
            return new DelegatedDisposalHelper(() =>
            {
                first?.Dispose();
                if (list != null)
                    foreach (var o in list) o?.Dispose();
            });
        }
    }
}
