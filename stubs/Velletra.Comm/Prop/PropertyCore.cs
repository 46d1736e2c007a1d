// Stand-in for the platform library Velletra.Comm (property model: values, interfaces, metadata): written from src's callers.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using Velletra.Base.Settings;
using Velletra.Comm.Prop.Gen;
using LT = Velletra.Comm.Comm.LiveTypes;

namespace Velletra.Comm.Prop
{
    // A value or the error that stands in its place. Equal when both values (or both error messages) are equal.
    public class Maybe<T> : IEquatable<Maybe<T>>
    {
        public Maybe(T value) { Value = value; }
        public Maybe(T value, Exception error) { Value = value; Error = error; }

        public T Value { get; }
        public Exception Error { get; }
        public T ValueOrThrow() => Error != null ? throw Error : Value;

        public bool Equals(Maybe<T> o)
        {
            if (o is null) return false;
            if (Error != null || o.Error != null) return Error?.Message == o.Error?.Message;
            return ValueEquality.Same(Value, o.Value);
        }

        public override bool Equals(object o) => Equals(o as Maybe<T>);
        public override int GetHashCode() => Error != null ? Error.Message.GetHashCode() : Value?.GetHashCode() ?? 0;
        public override string ToString() => Error != null ? "error: " + Error.Message : Value?.ToString() ?? "null";
    }

    internal static class ValueEquality
    {
        public static bool Same<T>(T a, T b)
        {
            if (a is JsonNode || b is JsonNode) return JsonNode.DeepEquals(a as JsonNode, b as JsonNode);
            return EqualityComparer<T>.Default.Equals(a, b);
        }
    }

    public interface IPropertyValue
    {
        PropertyId AbsoluteId { get; }
    }

    public interface IPropertyValue<T> : IPropertyValue
    {
        IReadonlySetting<Maybe<T>> Current { get; }
    }

    public interface IProperty : IPropertyValue
    {
        string Name { get; }
        PropertySetManager Container { get; }
        Type ValueType { get; }
    }

    public interface IProperty<T> : IProperty, IPropertyValue<T>
    {
        IDisposable UpdateValue(string assignmentId, int priority, IGenerator<T> generator);
    }

    public interface IPropertyDiagnostics
    {
        IEnumerable<string> FetchRegisteredSubProperties();
        IEnumerable<string> FetchInitializedSubProperties();
    }

    public static class PropertyValueExtensions
    {
        public static T ValueOrThrow<T>(this IPropertyValue<T> v) => v.Current.Value.ValueOrThrow();
    }

    public static class GeneratorExtensions
    {
        // Generators are held unwrapped here, so this is the generator itself.
        public static IGenerator<T> Unwrap<T>(this IGenerator<T> g) => g;
    }

    // A fixed value that is not in the tree.
    public class ScalarLiteralPropertyValue : IPropertyValue<double>
    {
        public ScalarLiteralPropertyValue(double v, PropertyId id = null)
        {
            Current = new Setting<Maybe<double>>(new Maybe<double>(v));
            AbsoluteId = id ?? PropertyId.Empty;
        }

        public PropertyId AbsoluteId { get; }
        public IReadonlySetting<Maybe<double>> Current { get; }
    }

    public class PropertyCategory
    {
        public PropertyCategory(string category, float order) { Id = category; Order = order; }
        public string Id { get; }
        public float Order { get; }
    }

    // Editor metadata shared by all property kinds (the per-kind classes derive from it).
    public class PropertyMetadata
    {
        public PropertyCategory Category { get; set; } = new PropertyCategory("", 0);
        public float Order { get; set; }
        public string Description { get; set; } = "";
        public bool Readonly { get; set; }
        public bool Advanced { get; set; }
        public string Name { get; set; } = "";
        public LT.PropertyMetadata.Types.PropertySync SyncMethod { get; set; }

        internal LT.PropertyMetadata BaseToPb() => new LT.PropertyMetadata
        {
            Name = Name ?? "", Description = Description ?? "", Category = Category?.Id ?? "", CategoryOrder = Category?.Order ?? 0,
            Order = Order, Readonly = Readonly, Advanced = Advanced, SyncMethod = SyncMethod
        };

        internal static TMeta BaseFromPb<TMeta>(LT.PropertyMetadata pb) where TMeta : PropertyMetadata, new()
        {
            var m = new TMeta();
            if (pb == null) return m;
            m.Name = pb.Name; m.Description = pb.Description; m.Category = new PropertyCategory(pb.Category, pb.CategoryOrder);
            m.Order = pb.Order; m.Readonly = pb.Readonly; m.Advanced = pb.Advanced; m.SyncMethod = pb.SyncMethod;
            return m;
        }
    }

    public static class WellKnownAssignmentIds
    {
        // Higher priority wins; equal priority: the later assignment wins. Script updates use "-" at priority 0.
        public static string ContentAssigned { get; } = "content";
        public static int ContentAssignedPriority { get; } = -200;
        public static string UserInitialized { get; } = "user-init";
        public static int UserInitializedPriority { get; } = -100;
    }

    public class TrackerEntry<T>
    {
        public PropertySetManager container;
        public T context;
    }

    public interface IContextTrackingResult<T>
    {
        IReadonlyNotifyDictionary<PropertyId, TrackerEntry<T>> Contexts { get; }
    }

    public interface IContextTracking
    {
        IDisposable RequestTracking<T>(out IContextTrackingResult<T> result);
    }
}
