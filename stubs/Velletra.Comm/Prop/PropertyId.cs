// Stand-in for the platform library Velletra.Comm (property model: property ids): written from src's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Jint;
using Jint.Native;
using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.Comm.Prop
{
    // Immutable path of a property or container: "/objects/o1/transform" (absolute) or "a/b" (relative).
    // The last segment may carry a sub-property id after ':' ("/o/pos:x").
    public sealed class PropertyId : IEnumerable<string>, IEquatable<PropertyId>
    {
        public const char SubSeparator = ':';
        public string[] IdStack { get; }
        public bool IsAbsolute { get; }

        public PropertyId(string fullPropId)
        {
            fullPropId ??= "";
            IsAbsolute = fullPropId.StartsWith("/");
            IdStack = fullPropId.Split('/', StringSplitOptions.RemoveEmptyEntries);
        }

        private PropertyId(bool absolute, IEnumerable<string> ids)
        {
            IsAbsolute = absolute;
            IdStack = ids.Where(s => !string.IsNullOrEmpty(s)).ToArray();
        }

        public static PropertyId Root { get; } = new PropertyId(true, new string[0]);
        public static PropertyId Empty { get; } = new PropertyId(false, new string[0]);
        public bool IsEmpty => !IsAbsolute && IdStack.Length == 0;

        public static PropertyId FromAbsoluteStack(params string[] ids) => new PropertyId(true, ids.SelectMany(i => (i ?? "").Split('/')));
        public static PropertyId FromRelativeStack(params string[] ids) => new PropertyId(false, ids.SelectMany(i => (i ?? "").Split('/')));

        public PropertyId Push(string id) => new PropertyId(IsAbsolute, IdStack.Concat((id ?? "").Split('/')));
        public PropertyId Pop() => new PropertyId(IsAbsolute, IdStack.Take(Math.Max(0, IdStack.Length - 1)));
        public PropertyId ToRelative() => new PropertyId(false, IdStack);

        // Absolute ids pass through; otherwise the relative segments are appended to parent ("." stays, ".." goes up).
        public static PropertyId Resolve(PropertyId parent, PropertyId relative)
        {
            if (relative == null) return parent;
            if (relative.IsAbsolute || parent == null) return relative;
            var stack = new List<string>(parent.IdStack);
            foreach (var s in relative.IdStack)
            {
                if (s == ".") continue;
                if (s == "..") { if (stack.Count > 0) stack.RemoveAt(stack.Count - 1); }
                else stack.Add(s);
            }
            return new PropertyId(parent.IsAbsolute, stack);
        }

        private string Last => IdStack.Length == 0 ? "" : IdStack[IdStack.Length - 1];

        public string MainId()
        {
            var i = Last.IndexOf(SubSeparator);
            return i < 0 ? Last : Last.Substring(0, i);
        }

        public string SubId()
        {
            var i = Last.IndexOf(SubSeparator);
            return i < 0 ? null : Last.Substring(i + 1);
        }

        public PropertyId WithoutSubId() => SubId() == null ? this : Pop().Push(MainId());
        public PropertyId WithSubId(string sub) => string.IsNullOrEmpty(sub) ? WithoutSubId() : Pop().Push(MainId() + SubSeparator + sub);

        public PropertyIdentifier ToPb() => new PropertyIdentifier { Id = ToString() };

        // Id = the object's id (the segment after "objects", else the last segment), Path = the full path.
        public ObjectId ToObjectIdPb()
        {
            var i = Array.IndexOf(IdStack, "objects");
            var id = i >= 0 && i + 1 < IdStack.Length ? IdStack[i + 1] : Last;
            return new ObjectId { Id = id, Path = ToString() };
        }

        public static PropertyId FromPb(PropertyIdentifier pb) => pb == null ? null : new PropertyId(pb.Id);

        public override string ToString() => (IsAbsolute ? "/" : "") + string.Join("/", IdStack);
        public bool Equals(PropertyId o) => o is not null && o.IsAbsolute == IsAbsolute && o.IdStack.SequenceEqual(IdStack);
        public override bool Equals(object o) => Equals(o as PropertyId);
        public override int GetHashCode() => ToString().GetHashCode();
        public static bool operator ==(PropertyId a, PropertyId b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(PropertyId a, PropertyId b) => !(a == b);
        public IEnumerator<string> GetEnumerator() => ((IEnumerable<string>)IdStack).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    // JS form of a PropertyId: its string.
    public static class PropertyIdConverters
    {
        public static bool JsIs(JsValue v) => v != null && v.IsString();
        public static PropertyId FromJs(JsValue v) => v == null || v.IsNull() || v.IsUndefined() ? null : new PropertyId(v.ToString());
        public static JsValue ToJs(this PropertyId v, Engine e) => v is null ? JsValue.Null : new JsString(v.ToString());
    }

    // The same conversions in extension form (value.JsIs(), value.FromJs()).
    public static class PropertyIdConverterExtensions
    {
        public static bool JsIs(this JsValue v) => PropertyIdConverters.JsIs(v);
        public static PropertyId FromJs(this JsValue v) => PropertyIdConverters.FromJs(v);
    }
}
