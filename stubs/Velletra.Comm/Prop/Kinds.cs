// Stand-in for the platform library Velletra.Comm (property model: scalar, string, link, vector, color, boolean and json kinds): written from src's callers.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.Json.Nodes;
using Google.Protobuf;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.Comm.Prop.ExpressionEval;
using Velletra.Comm.Prop.Gen;
using LT = Velletra.Comm.Comm.LiveTypes;

namespace Velletra.Comm.Prop
{
    // Remembers the message a generator was built from, so it can be handed back unchanged by ToPb.
    internal static class PbSource
    {
        private static readonly ConditionalWeakTable<object, IMessage> sources = new ConditionalWeakTable<object, IMessage>();

        public static G Keep<G>(G gen, IMessage pb) where G : class
        {
            if (gen != null && pb != null) sources.AddOrUpdate(gen, pb);
            return gen;
        }

        public static M Get<M>(object gen) where M : class, IDeepCloneable<M> => gen != null && sources.TryGetValue(gen, out var m) ? (m as M)?.Clone() : null;

        public static IGenerator<double> TimeOr(LT.ScalarPropertyValue t)
            => t == null || t.ValueTypeCase == LT.ScalarPropertyValue.ValueTypeOneofCase.None ? new ScalarProp.ScalarGeneratorRef(new PropertyId(WellKnownGeneratorVariables.LocalTime)) : ScalarProp.ScalarPropertyConverter.ToGenerator(t);
    }
}

namespace Velletra.Comm.Prop.ScalarProp
{
    public class ScalarPropertyMetadata : PropertyMetadata { }

    public class ScalarGeneratorMetadata : GeneratorMetadata
    {
        public LT.ScalarGeneratorMetadata ToPb() => new LT.ScalarGeneratorMetadata { Name = Name ?? "", Description = Description ?? "" };
    }

    public interface IScalarProperty : IProperty<double>
    {
        IReadonlySetting<ScalarPropertyMetadata> Meta { get; }
    }

    public interface IScalarPropertyDiagnostics
    {
        string DescribeGeneration();
        IReadonlySetting<IGenerator<double>> LiveGenerator { get; }
    }

    public class ScalarProperty : PropertyBase<double, ScalarPropertyMetadata>, IScalarProperty, IScalarPropertyDiagnostics
    {
        public ScalarProperty(PropertySetManager container, string name) : base(container, name) { }
        protected override double KindDefault => 0;
    }

    public class ScalarGeneratorConst : GeneratorConst<double>
    {
        public ScalarGeneratorConst(double value) : base(value) { }
        public LT.ScalarPropertyValue ToPb() => new LT.ScalarPropertyValue { Constant = (float)Value };
    }

    public class ScalarGeneratorRef : GeneratorRef<double>
    {
        public ScalarGeneratorRef(PropertyId id) : base(id) { }
        protected override IPropertyValue<double> Find(IGeneratorContext ctx, PropertyId id) => ctx.FindScalar(id);
    }

    // Playing: StartTime + t * speed; stopped or paused: StartTime.
    public class ScalarGeneratorPlayback : IGenerator<double>
    {
        public ScalarGeneratorPlayback(bool playing, double speed, double startTime, IGenerator<double> t = null)
        {
            Playing = playing; Speed = speed; StartTime = startTime; T = t ?? PbSource.TimeOr(null);
        }

        public bool Playing { get; }
        public double Speed { get; }
        public double StartTime { get; }
        public IGenerator<double> T { get; }
        public double Generate(IGeneratorContext ctx) => Playing ? StartTime + T.Generate(ctx) * Speed : StartTime;
        public string Describe() => $"playback({(Playing ? "playing" : "stopped")}, from {StartTime}, speed {Speed})";
    }

    public static class ScalarPropertyConverter
    {
        public static IGenerator<double> ToGenerator(LT.ScalarPropertyValue pb)
        {
            if (pb == null) return null;
            IGenerator<double> g = pb.ValueTypeCase switch
            {
                LT.ScalarPropertyValue.ValueTypeOneofCase.Constant => new ScalarGeneratorConst(pb.Constant),
                LT.ScalarPropertyValue.ValueTypeOneofCase.Ref => new ScalarGeneratorRef(PropertyId.FromPb(pb.Ref)),
                LT.ScalarPropertyValue.ValueTypeOneofCase.Interp => new GeneratorInterp<double>(ToGenerator(pb.Interp.From), ToGenerator(pb.Interp.To), pb.Interp.By, PbSource.TimeOr(pb.Interp.T), (a, b, u) => a + (b - a) * u),
                LT.ScalarPropertyValue.ValueTypeOneofCase.PlaybackBasic => new ScalarGeneratorPlayback(pb.PlaybackBasic.Playing, pb.PlaybackBasic.SpeedWhilePlaying, pb.PlaybackBasic.StartTime),
                LT.ScalarPropertyValue.ValueTypeOneofCase.Approach => new GeneratorApproach<double>(ToGenerator(pb.Approach.Start)),
                _ => new ScalarGeneratorConst(0),
            };
            return PbSource.Keep(g, pb);
        }

        public static LT.ScalarPropertyValue ToPb(this IGenerator<double> gen, Func<IGenerator<double>, LT.ScalarPropertyValue> override_gen_to_pb = null)
        {
            var o = override_gen_to_pb?.Invoke(gen);
            if (o != null) return o;
            return PbSource.Get<LT.ScalarPropertyValue>(gen) ?? gen switch
            {
                ScalarGeneratorConst c => c.ToPb(),
                GeneratorConst<double> c => new LT.ScalarPropertyValue { Constant = (float)c.Value },
                ScalarGeneratorRef r => new LT.ScalarPropertyValue { Ref = r.Ref.ToPb() },
                ScalarGeneratorPlayback p => new LT.ScalarPropertyValue { PlaybackBasic = new LT.ScalarPropertyPlaybackBasic { Playing = p.Playing, SpeedWhilePlaying = (float)p.Speed, StartTime = (float)p.StartTime } },
                GeneratorInterp<double> i => new LT.ScalarPropertyValue { Interp = new LT.ScalarPropertyInterpolator { From = ToPb(i.From), To = ToPb(i.To), By = i.By, T = ToPb(i.TimeGen) } },
                GeneratorApproach<double> a => new LT.ScalarPropertyValue { Approach = new LT.ScalarPropertyApproach { Start = ToPb(a.Start) } },
                _ => null,
            };
        }
    }

    public static class ScalarMetadataExtensions
    {
        public static ScalarPropertyMetadata FromPb(this LT.ScalarPropertyMetadata m) => PropertyMetadata.BaseFromPb<ScalarPropertyMetadata>(m?.Base);
        public static LT.ScalarPropertyMetadata ToPb(this ScalarPropertyMetadata m) => new LT.ScalarPropertyMetadata { Base = m?.BaseToPb() };
        public static ScalarGeneratorMetadata FromPb(this LT.ScalarGeneratorMetadata m) => new ScalarGeneratorMetadata { Name = m?.Name ?? "", Description = m?.Description ?? "" };
    }
}

namespace Velletra.Comm.Prop.StringProp
{
    public class StringPropertyMetadata : PropertyMetadata { }

    public class StringGeneratorMetadata : GeneratorMetadata
    {
        public LT.StringGeneratorMetadata ToPb() => new LT.StringGeneratorMetadata { Name = Name ?? "", Description = Description ?? "" };
    }

    public interface IStringProperty : IProperty<string>
    {
        IReadonlySetting<StringPropertyMetadata> Meta { get; }
    }

    public interface IStringPropertyDiagnostics
    {
        string DescribeGeneration();
        IReadonlySetting<IGenerator<string>> LiveGenerator { get; }
    }

    public class StringProperty : PropertyBase<string, StringPropertyMetadata>, IStringProperty, IStringPropertyDiagnostics
    {
        public StringProperty(PropertySetManager container, string name) : base(container, name) { }
        protected override string KindDefault => "";
    }

    public class StringGeneratorConst : GeneratorConst<string>
    {
        public StringGeneratorConst(string value) : base(value ?? "") { }
    }

    public static class StringPropertyConverter
    {
        public static IGenerator<string> ToGenerator(LT.StringPropertyValue pb)
        {
            if (pb == null) return null;
            IGenerator<string> g = pb.ValueTypeCase switch
            {
                LT.StringPropertyValue.ValueTypeOneofCase.Constant => new StringGeneratorConst(pb.Constant),
                LT.StringPropertyValue.ValueTypeOneofCase.Expr => new StringGeneratorExpression(pb.Expr),
                _ => new StringGeneratorConst(""),
            };
            return PbSource.Keep(g, pb);
        }

        public static LT.StringPropertyValue ToPb(this IGenerator<string> gen, Func<IGenerator<string>, LT.StringPropertyValue> override_gen_to_pb = null)
        {
            var o = override_gen_to_pb?.Invoke(gen);
            if (o != null) return o;
            return PbSource.Get<LT.StringPropertyValue>(gen) ?? gen switch
            {
                GeneratorConst<string> c => new LT.StringPropertyValue { Constant = c.Value ?? "" },
                StringGeneratorExpression e => new LT.StringPropertyValue { Expr = e.Expression },
                _ => null,
            };
        }
    }

    public static class StringMetadataExtensions
    {
        public static StringPropertyMetadata FromPb(this LT.StringPropertyMetadata m) => PropertyMetadata.BaseFromPb<StringPropertyMetadata>(m?.Base);
        public static LT.StringPropertyMetadata ToPb(this StringPropertyMetadata m) => new LT.StringPropertyMetadata { Base = m?.BaseToPb() };
        public static StringGeneratorMetadata FromPb(this LT.StringGeneratorMetadata m) => new StringGeneratorMetadata { Name = m?.Name ?? "", Description = m?.Description ?? "" };
    }
}

namespace Velletra.Comm.Prop.LinkProp
{
    public class LinkPropertyMetadata : PropertyMetadata { }

    public class LinkGeneratorMetadata : GeneratorMetadata
    {
        public LT.LinkGeneratorMetadata ToPb() => new LT.LinkGeneratorMetadata { Name = Name ?? "", Description = Description ?? "" };
    }

    public interface ILinkProperty : IProperty<PropertyId>
    {
        IReadonlySetting<LinkPropertyMetadata> Meta { get; }
    }

    public interface ILinkPropertyDiagnostics
    {
        string DescribeGeneration();
        IReadonlySetting<IGenerator<PropertyId>> LiveGenerator { get; }
    }

    public class LinkProperty : PropertyBase<PropertyId, LinkPropertyMetadata>, ILinkProperty, ILinkPropertyDiagnostics
    {
        public LinkProperty(PropertySetManager container, string name) : base(container, name) { }
        protected override PropertyId KindDefault => PropertyId.Empty;
    }

    public class LinkGeneratorConst : GeneratorConst<PropertyId>
    {
        public LinkGeneratorConst(PropertyId value) : base(value ?? PropertyId.Empty) { }
    }

    public static class LinkPropertyConverter
    {
        public static IGenerator<PropertyId> ToGenerator(LT.LinkPropertyValue pb)
        {
            if (pb == null) return null;
            return PbSource.Keep(new LinkGeneratorConst(PropertyId.FromPb(pb.Constant) ?? PropertyId.Empty), pb);
        }

        public static LT.LinkPropertyValue ToPb(this IGenerator<PropertyId> gen, Func<IGenerator<PropertyId>, LT.LinkPropertyValue> override_gen_to_pb = null)
        {
            var o = override_gen_to_pb?.Invoke(gen);
            if (o != null) return o;
            return PbSource.Get<LT.LinkPropertyValue>(gen) ?? (gen is GeneratorConst<PropertyId> c ? new LT.LinkPropertyValue { Constant = c.Value.ToPb() } : null);
        }
    }

    public static class LinkMetadataExtensions
    {
        public static LinkPropertyMetadata FromPb(this LT.LinkPropertyMetadata m) => PropertyMetadata.BaseFromPb<LinkPropertyMetadata>(m?.Base);
        public static LT.LinkPropertyMetadata ToPb(this LinkPropertyMetadata m) => new LT.LinkPropertyMetadata { Base = m?.BaseToPb() };
        public static LinkGeneratorMetadata FromPb(this LT.LinkGeneratorMetadata m) => new LinkGeneratorMetadata { Name = m?.Name ?? "", Description = m?.Description ?? "" };
    }
}

namespace Velletra.Comm.Prop.VectorProp
{
    public class VectorPropertyMetadata : PropertyMetadata { }

    public class VectorGeneratorMetadata : GeneratorMetadata
    {
        public LT.VectorGeneratorMetadata ToPb() => new LT.VectorGeneratorMetadata { Name = Name ?? "", Description = Description ?? "" };
    }

    public interface IVectorProperty : IProperty<Float4>
    {
        IReadonlySetting<VectorPropertyMetadata> Meta { get; }
    }

    public interface IVectorPropertyDiagnostics
    {
        string DescribeGeneration();
        IReadonlySetting<IGenerator<Float4>> LiveGenerator { get; }
    }

    public class VectorProperty : PropertyBase<Float4, VectorPropertyMetadata>, IVectorProperty, IVectorPropertyDiagnostics
    {
        public VectorProperty(PropertySetManager container, string name) : base(container, name) { }
        protected override Float4 KindDefault => Float4.Origin;
        protected override IEnumerable<string> SubNames => new[] { "x", "y", "z", "w" };
        protected override IPropertyValue CreateSub(string n) => SubOf<double>(n, v => n == "x" ? v.X : n == "y" ? v.Y : n == "z" ? v.Z : v.W);
    }

    public class VectorGeneratorConst : GeneratorConst<Float4>
    {
        public VectorGeneratorConst(Float4 value) : base(value) { }
        public LT.VectorPropertyValue ToPb() => new LT.VectorPropertyValue { Constant = LT.PbMathConversions.ToPb(Value) };
    }

    // p + v t + a t^2 (propertyGenHelpers.vectorQuadraticPointToPoint picks v = (end - start) / time - a time to reach end at t = time)
    public class VectorGeneratorQuadratic : IGenerator<Float4>
    {
        public VectorGeneratorQuadratic(IGenerator<Float4> p, IGenerator<Float4> v, IGenerator<Float4> a, IGenerator<double> t) { P = p; V = v; A = a; T = t; }
        public IGenerator<Float4> P { get; }
        public IGenerator<Float4> V { get; }
        public IGenerator<Float4> A { get; }
        public IGenerator<double> T { get; }

        public Float4 Generate(IGeneratorContext ctx)
        {
            var t = (float)T.Generate(ctx);
            var r = P?.Generate(ctx) ?? default;
            if (V != null) r = r + V.Generate(ctx) * t;
            if (A != null) r = r + A.Generate(ctx) * (t * t);
            return r;
        }

        public string Describe() => $"quadratic(p {P?.Describe()}, v {V?.Describe()}, a {A?.Describe()})";
    }

    public static class VectorGeneratorBuilder
    {
        public static IGenerator<Float4> VectorOrUniformGen(Float4 v) => new VectorGeneratorConst(v);
        internal static Float4 Lerp(Float4 a, Float4 b, double u) => a + (b - a) * (float)u;
    }

    public static class VectorPropertyConverter
    {
        public static IGenerator<Float4> ToGenerator(LT.VectorPropertyValue pb)
        {
            if (pb == null) return null;
            IGenerator<Float4> g = pb.ValueTypeCase switch
            {
                LT.VectorPropertyValue.ValueTypeOneofCase.Constant => new VectorGeneratorConst(LT.PbMathConversions.FromPb(pb.Constant)),
                LT.VectorPropertyValue.ValueTypeOneofCase.Interp => new GeneratorInterp<Float4>(ToGenerator(pb.Interp.From), ToGenerator(pb.Interp.To), pb.Interp.By, PbSource.TimeOr(pb.Interp.T), VectorGeneratorBuilder.Lerp),
                LT.VectorPropertyValue.ValueTypeOneofCase.Quadratic => new VectorGeneratorQuadratic(ToGenerator(pb.Quadratic.P), ToGenerator(pb.Quadratic.V), ToGenerator(pb.Quadratic.A), PbSource.TimeOr(pb.Quadratic.T)),
                LT.VectorPropertyValue.ValueTypeOneofCase.Approach => new GeneratorApproach<Float4>(ToGenerator(pb.Approach.Start)),
                _ => new VectorGeneratorConst(Float4.Origin),
            };
            return PbSource.Keep(g, pb);
        }

        public static LT.VectorPropertyValue ToPb(this IGenerator<Float4> gen, Func<IGenerator<Float4>, LT.VectorPropertyValue> override_gen_to_pb = null)
        {
            var o = override_gen_to_pb?.Invoke(gen);
            if (o != null) return o;
            return PbSource.Get<LT.VectorPropertyValue>(gen) ?? gen switch
            {
                GeneratorConst<Float4> c => new LT.VectorPropertyValue { Constant = LT.PbMathConversions.ToPb(c.Value) },
                GeneratorInterp<Float4> i => new LT.VectorPropertyValue { Interp = new LT.VectorPropertyInterpolator { From = ToPb(i.From), To = ToPb(i.To), By = i.By, T = ScalarProp.ScalarPropertyConverter.ToPb(i.TimeGen) } },
                VectorGeneratorQuadratic q => new LT.VectorPropertyValue { Quadratic = new LT.VectorPropertyQuadratic { P = q.P?.ToPb(), V = q.V?.ToPb(), A = q.A?.ToPb(), T = ScalarProp.ScalarPropertyConverter.ToPb(q.T) } },
                GeneratorApproach<Float4> a => new LT.VectorPropertyValue { Approach = new LT.VectorPropertyApproach { Start = ToPb(a.Start) } },
                _ => null,
            };
        }
    }

    public static class VectorMetadataExtensions
    {
        public static VectorPropertyMetadata FromPb(this LT.VectorPropertyMetadata m) => PropertyMetadata.BaseFromPb<VectorPropertyMetadata>(m?.Base);
        public static LT.VectorPropertyMetadata ToPb(this VectorPropertyMetadata m) => new LT.VectorPropertyMetadata { Base = m?.BaseToPb() };
        public static VectorGeneratorMetadata FromPb(this LT.VectorGeneratorMetadata m) => new VectorGeneratorMetadata { Name = m?.Name ?? "", Description = m?.Description ?? "" };
    }
}

namespace Velletra.Comm.Prop.ColorProp
{
    public class ColorPropertyMetadata : PropertyMetadata { }

    public class ColorGeneratorMetadata : GeneratorMetadata
    {
        public LT.ColorGeneratorMetadata ToPb() => new LT.ColorGeneratorMetadata { Name = Name ?? "", Description = Description ?? "" };
    }

    public interface IColorProperty : IProperty<Color4F>
    {
        IReadonlySetting<ColorPropertyMetadata> Meta { get; }
    }

    public interface IColorPropertyDiagnostics
    {
        string DescribeGeneration();
        IReadonlySetting<IGenerator<Color4F>> LiveGenerator { get; }
    }

    public class ColorProperty : PropertyBase<Color4F, ColorPropertyMetadata>, IColorProperty, IColorPropertyDiagnostics
    {
        public ColorProperty(PropertySetManager container, string name) : base(container, name) { }
        protected override Color4F KindDefault => Color4F.Black;
        protected override IEnumerable<string> SubNames => new[] { "r", "g", "b", "a" };
        protected override IPropertyValue CreateSub(string n) => SubOf<double>(n, c => n == "r" ? c.R : n == "g" ? c.G : n == "b" ? c.B : c.A);
    }

    public class ColorGeneratorConst : GeneratorConst<Color4F>
    {
        public ColorGeneratorConst(Color4F value) : base(value) { }
        public LT.ColorPropertyValue ToPb() => new LT.ColorPropertyValue { Constant = LT.PbMathConversions.ToPb(Value) };
    }

    public static class ColorPropertyConverter
    {
        internal static Color4F Lerp(Color4F a, Color4F b, double u)
        {
            var f = (float)u;
            return new Color4F(a.R + (b.R - a.R) * f, a.G + (b.G - a.G) * f, a.B + (b.B - a.B) * f, a.A + (b.A - a.A) * f);
        }

        public static IGenerator<Color4F> ToGenerator(LT.ColorPropertyValue pb)
        {
            if (pb == null) return null;
            IGenerator<Color4F> g = pb.ValueTypeCase switch
            {
                LT.ColorPropertyValue.ValueTypeOneofCase.Constant => new ColorGeneratorConst(LT.PbMathConversions.FromPb(pb.Constant)),
                LT.ColorPropertyValue.ValueTypeOneofCase.Interp => new GeneratorInterp<Color4F>(ToGenerator(pb.Interp.From), ToGenerator(pb.Interp.To), pb.Interp.By, PbSource.TimeOr(pb.Interp.T), Lerp),
                LT.ColorPropertyValue.ValueTypeOneofCase.Approach => new GeneratorApproach<Color4F>(ToGenerator(pb.Approach.Start)),
                _ => new ColorGeneratorConst(Color4F.Black),
            };
            return PbSource.Keep(g, pb);
        }

        public static LT.ColorPropertyValue ToPb(this IGenerator<Color4F> gen, Func<IGenerator<Color4F>, LT.ColorPropertyValue> override_gen_to_pb = null)
        {
            var o = override_gen_to_pb?.Invoke(gen);
            if (o != null) return o;
            return PbSource.Get<LT.ColorPropertyValue>(gen) ?? gen switch
            {
                GeneratorConst<Color4F> c => new LT.ColorPropertyValue { Constant = LT.PbMathConversions.ToPb(c.Value) },
                GeneratorInterp<Color4F> i => new LT.ColorPropertyValue { Interp = new LT.ColorPropertyInterpolator { From = ToPb(i.From), To = ToPb(i.To), By = i.By, T = ScalarProp.ScalarPropertyConverter.ToPb(i.TimeGen) } },
                GeneratorApproach<Color4F> a => new LT.ColorPropertyValue { Approach = new LT.ColorPropertyApproach { Start = ToPb(a.Start) } },
                _ => null,
            };
        }
    }

    public static class ColorMetadataExtensions
    {
        public static ColorPropertyMetadata FromPb(this LT.ColorPropertyMetadata m) => PropertyMetadata.BaseFromPb<ColorPropertyMetadata>(m?.Base);
        public static LT.ColorPropertyMetadata ToPb(this ColorPropertyMetadata m) => new LT.ColorPropertyMetadata { Base = m?.BaseToPb() };
        public static ColorGeneratorMetadata FromPb(this LT.ColorGeneratorMetadata m) => new ColorGeneratorMetadata { Name = m?.Name ?? "", Description = m?.Description ?? "" };
    }
}

namespace Velletra.Comm.Prop.BoolProp
{
    public class BooleanPropertyMetadata : PropertyMetadata { }

    public class BooleanGeneratorMetadata : GeneratorMetadata
    {
        public LT.BooleanGeneratorMetadata ToPb() => new LT.BooleanGeneratorMetadata { Name = Name ?? "", Description = Description ?? "" };
    }

    public interface IBooleanProperty : IProperty<bool>
    {
        IReadonlySetting<BooleanPropertyMetadata> Meta { get; }
    }

    public interface IBooleanPropertyDiagnostics
    {
        string DescribeGeneration();
        IReadonlySetting<IGenerator<bool>> LiveGenerator { get; }
    }

    public class BooleanProperty : PropertyBase<bool, BooleanPropertyMetadata>, IBooleanProperty, IBooleanPropertyDiagnostics
    {
        public BooleanProperty(PropertySetManager container, string name) : base(container, name) { }
        protected override bool KindDefault => false;
    }

    public class BooleanGeneratorConst : GeneratorConst<bool>
    {
        public BooleanGeneratorConst(bool value) : base(value) { }
    }

    public static class BooleanPropertyConverter
    {
        public static IGenerator<bool> ToGenerator(LT.BooleanPropertyValue pb)
        {
            if (pb == null) return null;
            IGenerator<bool> g = pb.ValueTypeCase switch
            {
                LT.BooleanPropertyValue.ValueTypeOneofCase.Constant => new BooleanGeneratorConst(pb.Constant),
                LT.BooleanPropertyValue.ValueTypeOneofCase.Expr => new BooleanGeneratorExpression(pb.Expr),
                _ => new BooleanGeneratorConst(false),
            };
            return PbSource.Keep(g, pb);
        }

        public static LT.BooleanPropertyValue ToPb(this IGenerator<bool> gen, Func<IGenerator<bool>, LT.BooleanPropertyValue> override_gen_to_pb = null)
        {
            var o = override_gen_to_pb?.Invoke(gen);
            if (o != null) return o;
            return PbSource.Get<LT.BooleanPropertyValue>(gen) ?? gen switch
            {
                GeneratorConst<bool> c => new LT.BooleanPropertyValue { Constant = c.Value },
                BooleanGeneratorExpression e => new LT.BooleanPropertyValue { Expr = e.Expression },
                _ => null,
            };
        }
    }

    public static class BooleanMetadataExtensions
    {
        public static BooleanPropertyMetadata FromPb(this LT.BooleanPropertyMetadata m) => PropertyMetadata.BaseFromPb<BooleanPropertyMetadata>(m?.Base);
        public static LT.BooleanPropertyMetadata ToPb(this BooleanPropertyMetadata m) => new LT.BooleanPropertyMetadata { Base = m?.BaseToPb() };
        public static BooleanGeneratorMetadata FromPb(this LT.BooleanGeneratorMetadata m) => new BooleanGeneratorMetadata { Name = m?.Name ?? "", Description = m?.Description ?? "" };
    }
}

namespace Velletra.Comm.Prop.JsonProp
{
    public class JsonPropertyMetadata : PropertyMetadata { }

    public class JsonGeneratorMetadata : GeneratorMetadata
    {
        public LT.JsonGeneratorMetadata ToPb() => new LT.JsonGeneratorMetadata { Name = Name ?? "", Description = Description ?? "" };
    }

    public interface IJsonProperty : IProperty<JsonObject>
    {
        IReadonlySetting<JsonPropertyMetadata> Meta { get; }
    }

    public interface IJsonPropertyDiagnostics
    {
        string DescribeGeneration();
        IReadonlySetting<IGenerator<JsonObject>> LiveGenerator { get; }
    }

    public class JsonProperty : PropertyBase<JsonObject, JsonPropertyMetadata>, IJsonProperty, IJsonPropertyDiagnostics
    {
        public JsonProperty(PropertySetManager container, string name) : base(container, name) { }
        protected override JsonObject KindDefault => new JsonObject();
    }

    // A fixed JSON object; each Generate hands out a fresh copy (JsonNodes have a single parent).
    public class JsonGeneratorConst : IGenerator<JsonObject>
    {
        public JsonGeneratorConst(string value) { Json = string.IsNullOrWhiteSpace(value) ? "{}" : value; }
        public JsonGeneratorConst(JsonObject value) { Json = value?.ToJsonString() ?? "{}"; }
        public string Json { get; }
        public JsonObject Generate(IGeneratorContext ctx) => JsonJsConversions.ToJson(Json);
        public string Describe() => $"const({Json})";
    }

    public static class JsonPropertyConverter
    {
        public static IGenerator<JsonObject> ToGenerator(LT.JsonPropertyValue pb)
            => pb == null ? null : PbSource.Keep(new JsonGeneratorConst(pb.ConstantJson), pb);

        public static LT.JsonPropertyValue ToPb(this IGenerator<JsonObject> gen, Func<IGenerator<JsonObject>, LT.JsonPropertyValue> override_gen_to_pb = null)
        {
            var o = override_gen_to_pb?.Invoke(gen);
            if (o != null) return o;
            return PbSource.Get<LT.JsonPropertyValue>(gen) ?? (gen is JsonGeneratorConst c ? new LT.JsonPropertyValue { ConstantJson = c.Json } : null);
        }
    }

    public static class JsonMetadataExtensions
    {
        public static JsonPropertyMetadata FromPb(this LT.JsonPropertyMetadata m) => PropertyMetadata.BaseFromPb<JsonPropertyMetadata>(m?.Base);
        public static LT.JsonPropertyMetadata ToPb(this JsonPropertyMetadata m) => new LT.JsonPropertyMetadata { Base = m?.BaseToPb() };
        public static JsonGeneratorMetadata FromPb(this LT.JsonGeneratorMetadata m) => new JsonGeneratorMetadata { Name = m?.Name ?? "", Description = m?.Description ?? "" };
    }
}
