// Stand-in for the platform library Velletra.Base (Core, Collections): written from src's callers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Velletra.Base.Core
{
    // Static logger: one line to standard output.
    public static class DebugOutput
    {
        public static void Info(string message) => Console.WriteLine(message);
    }

    // Runs the given action on the first Dispose.
    public class DelegatedDisposalHelper : IDisposable
    {
        private Action onDispose;
        public DelegatedDisposalHelper(Action onDispose) { this.onDispose = onDispose; }

        public void Dispose()
        {
            var a = onDispose;
            onDispose = null;
            a?.Invoke();
        }
    }

    public static class DateTimeCache
    {
        public static DateTime UtcNow => DateTime.UtcNow;
    }
}

namespace Velletra.Base.Collections
{
    public static class EnumerableAndExtensions
    {
        public static IEnumerable<T> And<T>(this T first, T second)
        {
            yield return first;
            yield return second;
        }

        public static IEnumerable<T> And<T>(this T first, IEnumerable<T> rest)
        {
            yield return first;
            if (rest != null)
                foreach (var r in rest) yield return r;
        }

        public static IEnumerable<T> And<T>(this IEnumerable<T> first, T second)
        {
            if (first != null)
                foreach (var f in first) yield return f;
            yield return second;
        }

        public static IEnumerable<T> And<T>(this IEnumerable<T> first, IEnumerable<T> second)
            => (first ?? Enumerable.Empty<T>()).Concat(second ?? Enumerable.Empty<T>());
    }

    public static class Enumerate
    {
        public static IEnumerable<T> Single<T>(T item)
        {
            yield return item;
        }
    }

    public static class Parse
    {
        public static T? ParseEnum<T>(string s) where T : struct
            => s != null && Enum.TryParse<T>(s.Trim(), true, out var v) ? v : null;

        // Splits at the first separator: "beginmodule name" -> "beginmodule", "name".
        public static bool TrySplitAcross(string input, string separator, out string before, out string after)
        {
            var i = input?.IndexOf(separator, StringComparison.Ordinal) ?? -1;
            if (i < 0)
            {
                before = input;
                after = null;
                return false;
            }
            before = input.Substring(0, i);
            after = input.Substring(i + separator.Length);
            return true;
        }
    }
}
