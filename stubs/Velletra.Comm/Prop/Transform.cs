// Stand-in for the platform library Velletra.Comm (property model: transforms): written from src's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using Jint;
using Jint.Native;
using Jint.Native.Object;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.VectorProp;
using LT = Velletra.Comm.Comm.LiveTypes;
using M = System.MathF;

namespace Velletra.Comm.Prop.TransformProp
{
    // Translation, Euler angles in degrees (applied Z, X, Y) and scale.
    public sealed record TransformDataSRT
    {
        public Float3 translation;
        public Float3 euler;
        public Float3 scale = new Float3(1, 1, 1);

        public Matrix34 ToMatrix() => Matrix34.FromSRT(translation, euler, scale);

        public LT.TransformSetSRT DataToSet() => new LT.TransformSetSRT
        {
            TransformPos = new LT.VectorPropertyValue { Constant = LT.PbMathConversions.ToPb(translation.XYZ1) },
            RotationEuler = new LT.VectorPropertyValue { Constant = LT.PbMathConversions.ToPb(euler.XYZ0) },
            Scale = new LT.VectorPropertyValue { Constant = LT.PbMathConversions.ToPb(scale.XYZ1) },
        };
    }

    // Translation, rotation quaternion (x, y, z, w) and scale.
    public sealed record TransformDataSQT
    {
        public Float3 translation;
        public Float4 rotation = new Float4(0, 0, 0, 1);
        public Float3 scale = new Float3(1, 1, 1);

        public Matrix34 ToMatrix() => Matrix34.FromTranslation(translation) * TransformMath.FromQuat(rotation) * Matrix34.FromScale(scale);

        public LT.TransformSetSQT DataToSet() => new LT.TransformSetSQT
        {
            TransformPos = new LT.VectorPropertyValue { Constant = LT.PbMathConversions.ToPb(translation.XYZ1) },
            RotationQuat = new LT.VectorPropertyValue { Constant = LT.PbMathConversions.ToPb(rotation) },
            Scale = new LT.VectorPropertyValue { Constant = LT.PbMathConversions.ToPb(scale.XYZ1) },
        };
    }

    // A frame at eye whose +Z looks at lookAt, with nominalUp giving the roll.
    public sealed record TransformDataLookAt
    {
        public Float3 eye;
        public Float3 lookAt = new Float3(0, 0, 1);
        public Float3 nominalUp = new Float3(0, 1, 0);

        public Matrix34 ToMatrix() => Matrix34.LookAt(eye, lookAt, nominalUp);

        public LT.TransformSetLookAt DataToSet() => new LT.TransformSetLookAt
        {
            Eye = new LT.VectorPropertyValue { Constant = LT.PbMathConversions.ToPb(eye.XYZ1) },
            LookAt = new LT.VectorPropertyValue { Constant = LT.PbMathConversions.ToPb(lookAt.XYZ1) },
            Up = new LT.VectorPropertyValue { Constant = LT.PbMathConversions.ToPb(nominalUp.XYZ0) },
        };
    }

    // A transform value: its start data (TransformDataSRT or TransformDataLookAt) and further updates (none here).
    public class TransformComplete : IEquatable<TransformComplete>
    {
        public object startData;
        public List<object> updates = new List<object>();

        public TransformComplete(object startData) { this.startData = startData ?? new TransformDataSRT(); }

        public static TransformComplete Identity => new TransformComplete(new TransformDataSRT());

        public Matrix34 ToMatrix() => startData switch
        {
            TransformDataSRT s => s.ToMatrix(),
            TransformDataLookAt l => l.ToMatrix(),
            TransformDataSQT q => q.ToMatrix(),
            _ => Matrix34.Identity,
        };

        public IGenerator<TransformComplete> ToConstGenerator() => new TransformGeneratorConst(this);

        public bool Equals(TransformComplete o) => o is not null && Equals(startData, o.startData) && updates.Count == o.updates.Count;
        public override bool Equals(object o) => Equals(o as TransformComplete);
        public override int GetHashCode() => startData?.GetHashCode() ?? 0;
        public override string ToString() => startData?.ToString() ?? "identity";
    }

    // The data forms of a transform value; a missing value (null) is the identity.
    public static class TransformCompleteExtensions
    {
        public static TransformDataSRT CompleteToSrt(this TransformComplete c) => c?.startData as TransformDataSRT ?? TransformMath.ToSrt(c?.ToMatrix() ?? Matrix34.Identity);

        public static TransformDataSQT CompleteToSqt(this TransformComplete c)
        {
            var s = c.CompleteToSrt();
            return new TransformDataSQT { translation = s.translation, rotation = TransformMath.QuatFromMatrix(Matrix34.FromEulerDegrees(s.euler)), scale = s.scale };
        }

        public static TransformDataLookAt CompleteToLookAt(this TransformComplete c)
        {
            if (c?.startData is TransformDataLookAt l) return l;
            var m = c?.ToMatrix() ?? Matrix34.Identity;
            return new TransformDataLookAt { eye = m.Translation, lookAt = m.Translation + m.Column(2).Normalized, nominalUp = m.Column(1).Normalized };
        }
    }

    internal static class TransformMath
    {
        private const float Deg = 180 / M.PI;

        // Inverse of Matrix34.FromEulerDegrees (R = Ry * Rx * Rz).
        public static Float3 EulerFromRotation(Float3 c0, Float3 c1, Float3 c2)
        {
            float r02 = c2.X, r10 = c0.Y, r11 = c1.Y, r12 = c2.Y, r22 = c2.Z, r00 = c0.X, r20 = c0.Z;
            var x = M.Asin(Math.Clamp(-r12, -1, 1));
            if (M.Abs(r12) < 0.9999f) return new Float3(x * Deg, M.Atan2(r02, r22) * Deg, M.Atan2(r10, r11) * Deg);
            return new Float3(x * Deg, M.Atan2(-r20, r00) * Deg, 0);
        }

        public static TransformDataSRT ToSrt(Matrix34 m)
        {
            Float3 c0 = m.Column(0), c1 = m.Column(1), c2 = m.Column(2);
            var s = new Float3(c0.Length, c1.Length, c2.Length);
            var e = EulerFromRotation(s.X > 0 ? c0 * (1 / s.X) : c0, s.Y > 0 ? c1 * (1 / s.Y) : c1, s.Z > 0 ? c2 * (1 / s.Z) : c2);
            return new TransformDataSRT { translation = m.Translation, euler = e, scale = s };
        }

        public static Matrix34 FromQuat(Float4 q)
        {
            var n = M.Sqrt(q.X * q.X + q.Y * q.Y + q.Z * q.Z + q.W * q.W);
            if (n <= 0) return Matrix34.Identity;
            float x = q.X / n, y = q.Y / n, z = q.Z / n, w = q.W / n;
            return new Matrix34(
                new Float4(1 - 2 * (y * y + z * z), 2 * (x * y - z * w), 2 * (x * z + y * w), 0),
                new Float4(2 * (x * y + z * w), 1 - 2 * (x * x + z * z), 2 * (y * z - x * w), 0),
                new Float4(2 * (x * z - y * w), 2 * (y * z + x * w), 1 - 2 * (x * x + y * y), 0));
        }

        public static Float4 QuatFromMatrix(Matrix34 m)
        {
            float r00 = m.R0.X, r01 = m.R0.Y, r02 = m.R0.Z, r10 = m.R1.X, r11 = m.R1.Y, r12 = m.R1.Z, r20 = m.R2.X, r21 = m.R2.Y, r22 = m.R2.Z;
            var tr = r00 + r11 + r22;
            if (tr > 0)
            {
                var s = M.Sqrt(tr + 1) * 2;
                return new Float4((r21 - r12) / s, (r02 - r20) / s, (r10 - r01) / s, s / 4);
            }
            if (r00 > r11 && r00 > r22)
            {
                var s = M.Sqrt(1 + r00 - r11 - r22) * 2;
                return new Float4(s / 4, (r01 + r10) / s, (r02 + r20) / s, (r21 - r12) / s);
            }
            if (r11 > r22)
            {
                var s = M.Sqrt(1 + r11 - r00 - r22) * 2;
                return new Float4((r01 + r10) / s, s / 4, (r12 + r21) / s, (r02 - r20) / s);
            }
            var t = M.Sqrt(1 + r22 - r00 - r11) * 2;
            return new Float4((r02 + r20) / t, (r12 + r21) / t, t / 4, (r10 - r01) / t);
        }

        public static Float4 Nlerp(Float4 a, Float4 b, float u)
        {
            if (a.X * b.X + a.Y * b.Y + a.Z * b.Z + a.W * b.W < 0) b = b * -1;
            var r = a + (b - a) * u;
            var n = M.Sqrt(r.X * r.X + r.Y * r.Y + r.Z * r.Z + r.W * r.W);
            return n > 0 ? r * (1 / n) : new Float4(0, 0, 0, 1);
        }

        public static Float3 Lerp(Float3 a, Float3 b, float u) => a + (b - a) * u;

        public static TransformComplete Interpolate(TransformComplete a, TransformComplete b, double u, LT.TransformSet.SetTypeOneofCase mode)
        {
            var f = (float)u;
            if (mode == LT.TransformSet.SetTypeOneofCase.InterpLook)
            {
                TransformDataLookAt la = a.CompleteToLookAt(), lb = b.CompleteToLookAt();
                return new TransformComplete(new TransformDataLookAt { eye = Lerp(la.eye, lb.eye, f), lookAt = Lerp(la.lookAt, lb.lookAt, f), nominalUp = Lerp(la.nominalUp, lb.nominalUp, f) });
            }
            if (mode == LT.TransformSet.SetTypeOneofCase.InterpSqt)
            {
                TransformDataSQT qa = a.CompleteToSqt(), qb = b.CompleteToSqt();
                var r = Nlerp(qa.rotation, qb.rotation, f);
                return new TransformComplete(new TransformDataSRT { translation = Lerp(qa.translation, qb.translation, f), euler = ToSrt(FromQuat(r)).euler, scale = Lerp(qa.scale, qb.scale, f) });
            }
            TransformDataSRT sa = a.CompleteToSrt(), sb = b.CompleteToSrt();
            return new TransformComplete(new TransformDataSRT { translation = Lerp(sa.translation, sb.translation, f), euler = Lerp(sa.euler, sb.euler, f), scale = Lerp(sa.scale, sb.scale, f) });
        }
    }

    public class TransformPropertyMetadata : PropertyMetadata { }

    public class TransformGeneratorMetadata : GeneratorMetadata
    {
        public LT.TransformGeneratorMetadata ToPb() => new LT.TransformGeneratorMetadata { Name = Name ?? "", Description = Description ?? "" };
    }

    public interface ITransformProperty : IProperty<TransformComplete>
    {
        IReadonlySetting<TransformPropertyMetadata> Meta { get; }
    }

    public interface ITransformPropertyDiagnostics
    {
        string DescribeGeneration();
        IReadonlySetting<IGenerator<TransformComplete>> LiveGenerator { get; }
    }

    public class TransformProperty : PropertyBase<TransformComplete, TransformPropertyMetadata>, ITransformProperty, ITransformPropertyDiagnostics
    {
        public TransformProperty(PropertySetManager container, string name) : base(container, name) { }
        protected override TransformComplete KindDefault => TransformComplete.Identity;
        protected override IEnumerable<string> SubNames => new[] { "translation", "euler", "scale" };

        protected override IPropertyValue CreateSub(string n) => SubOf<Float4>(n, t =>
        {
            var s = t.CompleteToSrt();
            return n == "translation" ? s.translation.XYZ1 : n == "euler" ? s.euler.XYZ0 : s.scale.XYZ0;
        });
    }

    public static class TransformMetadataExtensions
    {
        public static TransformPropertyMetadata FromPb(this LT.TransformPropertyMetadata m) => PropertyMetadata.BaseFromPb<TransformPropertyMetadata>(m?.Base);
        public static LT.TransformPropertyMetadata ToPb(this TransformPropertyMetadata m) => new LT.TransformPropertyMetadata { Base = m?.BaseToPb() };
        public static TransformGeneratorMetadata FromPb(this LT.TransformGeneratorMetadata m) => new TransformGeneratorMetadata { Name = m?.Name ?? "", Description = m?.Description ?? "" };
    }

    public class TransformGeneratorConst : GeneratorConst<TransformComplete>
    {
        public TransformGeneratorConst(TransformComplete value) : base(value ?? TransformComplete.Identity) { }
    }

    public class TransformSetGeneratorSrt : IGenerator<TransformComplete>
    {
        public TransformSetGeneratorSrt(IGenerator<Float4> translation, IGenerator<Float4> euler, IGenerator<Float4> scale) { Translation = translation; Euler = euler; Scale = scale; }
        public IGenerator<Float4> Translation { get; }
        public IGenerator<Float4> Euler { get; }
        public IGenerator<Float4> Scale { get; }

        public TransformComplete Generate(IGeneratorContext ctx) => new TransformComplete(new TransformDataSRT
        {
            translation = Translation?.Generate(ctx).XYZ ?? default,
            euler = Euler?.Generate(ctx).XYZ ?? default,
            scale = Scale?.Generate(ctx).XYZ ?? new Float3(1, 1, 1),
        });

        public string Describe() => $"srt({Translation?.Describe()}, {Euler?.Describe()}, {Scale?.Describe()})";
    }

    public class TransformSetGeneratorSqt : IGenerator<TransformComplete>
    {
        public TransformSetGeneratorSqt(IGenerator<Float4> translation, IGenerator<Float4> rotation, IGenerator<Float4> scale) { Translation = translation; Rotation = rotation; Scale = scale; }
        public IGenerator<Float4> Translation { get; }
        public IGenerator<Float4> Rotation { get; }
        public IGenerator<Float4> Scale { get; }

        public TransformComplete Generate(IGeneratorContext ctx)
        {
            var q = Rotation?.Generate(ctx) ?? new Float4(0, 0, 0, 1);
            return new TransformComplete(new TransformDataSRT
            {
                translation = Translation?.Generate(ctx).XYZ ?? default,
                euler = TransformMath.ToSrt(TransformMath.FromQuat(q)).euler,
                scale = Scale?.Generate(ctx).XYZ ?? new Float3(1, 1, 1),
            });
        }

        public string Describe() => $"sqt({Translation?.Describe()}, {Rotation?.Describe()}, {Scale?.Describe()})";
    }

    public class TransformSetGeneratorLookAt : IGenerator<TransformComplete>
    {
        public TransformSetGeneratorLookAt(IGenerator<Float4> eye, IGenerator<Float4> lookAt, IGenerator<Float4> up) { Eye = eye; LookAt = lookAt; Up = up; }
        public IGenerator<Float4> Eye { get; }
        public IGenerator<Float4> LookAt { get; }
        public IGenerator<Float4> Up { get; }

        public TransformComplete Generate(IGeneratorContext ctx) => new TransformComplete(new TransformDataLookAt
        {
            eye = Eye?.Generate(ctx).XYZ ?? default,
            lookAt = LookAt?.Generate(ctx).XYZ ?? new Float3(0, 0, 1),
            nominalUp = Up?.Generate(ctx).XYZ ?? new Float3(0, 1, 0),
        });

        public string Describe() => $"lookat({Eye?.Describe()}, {LookAt?.Describe()}, {Up?.Describe()})";
    }

    public class TransformSetGeneratorRef : GeneratorRef<TransformComplete>
    {
        public TransformSetGeneratorRef(PropertyId id) : base(id) { }
        protected override IPropertyValue<TransformComplete> Find(IGeneratorContext ctx, PropertyId id) => ctx.FindTransform(id);
    }

    // The value below this assignment (the declared default when there is none).
    public class TransformSetGeneratorUseDefault : IGenerator<TransformComplete>
    {
        public TransformComplete Generate(IGeneratorContext ctx) => ctx.FindSelfDefaultValue<TransformComplete>(out var v) && v != null ? v : TransformComplete.Identity;
        public string Describe() => "default";
    }

    // TrueValue while Condition holds, else the value below this assignment.
    public class TransformSetGeneratorConditional : IGenerator<TransformComplete>
    {
        public TransformSetGeneratorConditional(IGenerator<bool> condition, IGenerator<TransformComplete> trueValue) { Condition = condition; TrueValue = trueValue; }
        public IGenerator<bool> Condition { get; }
        public IGenerator<TransformComplete> TrueValue { get; }

        public TransformComplete Generate(IGeneratorContext ctx)
        {
            if (Condition != null && Condition.Generate(ctx) && TrueValue != null) return TrueValue.Generate(ctx);
            return new TransformSetGeneratorUseDefault().Generate(ctx);
        }

        public string Describe() => $"if {Condition?.Describe()} then {TrueValue?.Describe()} else default";
    }

    public static class TransformSetGeneratorTranslator
    {
        private static IGenerator<Float4> V(LT.VectorPropertyValue v) => VectorPropertyConverter.ToGenerator(v);

        private static IGenerator<TransformComplete> Interp(IGenerator<TransformComplete> from, IGenerator<TransformComplete> to, LT.Interpolation by, LT.ScalarPropertyValue t, LT.TransformSet.SetTypeOneofCase mode)
            => new GeneratorInterp<TransformComplete>(from, to, by, PbSource.TimeOr(t), (a, b, u) => TransformMath.Interpolate(a, b, u, mode));

        private static IGenerator<TransformComplete> Srt(LT.TransformSetSRT s) => s == null ? null : new TransformSetGeneratorSrt(V(s.TransformPos), V(s.RotationEuler), V(s.Scale));
        private static IGenerator<TransformComplete> Sqt(LT.TransformSetSQT s) => s == null ? null : new TransformSetGeneratorSqt(V(s.TransformPos), V(s.RotationQuat), V(s.Scale));
        private static IGenerator<TransformComplete> Look(LT.TransformSetLookAt s) => s == null ? null : new TransformSetGeneratorLookAt(V(s.Eye), V(s.LookAt), V(s.Up));

        public static IGenerator<TransformComplete> ToGenerator(LT.TransformSet pb)
        {
            if (pb == null) return null;
            IGenerator<TransformComplete> g = pb.SetTypeCase switch
            {
                LT.TransformSet.SetTypeOneofCase.Srt => Srt(pb.Srt),
                LT.TransformSet.SetTypeOneofCase.Sqt => Sqt(pb.Sqt),
                LT.TransformSet.SetTypeOneofCase.Look => Look(pb.Look),
                LT.TransformSet.SetTypeOneofCase.InterpSrt => Interp(Srt(pb.InterpSrt.From), Srt(pb.InterpSrt.To), pb.InterpSrt.By, pb.InterpSrt.T, pb.SetTypeCase),
                LT.TransformSet.SetTypeOneofCase.InterpSqt => Interp(Sqt(pb.InterpSqt.From), Sqt(pb.InterpSqt.To), pb.InterpSqt.By, pb.InterpSqt.T, pb.SetTypeCase),
                LT.TransformSet.SetTypeOneofCase.InterpLook => Interp(Look(pb.InterpLook.From), Look(pb.InterpLook.To), pb.InterpLook.By, pb.InterpLook.T, pb.SetTypeCase),
                LT.TransformSet.SetTypeOneofCase.Conditional => new TransformSetGeneratorConditional(BooleanPropertyConverter.ToGenerator(pb.Conditional.Condition), ToGenerator(pb.Conditional.TrueValue)),
                LT.TransformSet.SetTypeOneofCase.Ref => new TransformSetGeneratorRef(PropertyId.FromPb(pb.Ref)),
                LT.TransformSet.SetTypeOneofCase.Approach => new GeneratorApproach<TransformComplete>(ToGenerator(pb.Approach.Start)),
                _ => new TransformSetGeneratorUseDefault(),
            };
            return PbSource.Keep(g, pb);
        }

        public static LT.TransformSet ToPb(this IGenerator<TransformComplete> gen, Func<IGenerator<TransformComplete>, LT.TransformSet> override_gen_to_pb = null)
        {
            var o = override_gen_to_pb?.Invoke(gen);
            if (o != null) return o;
            var kept = PbSource.Get<LT.TransformSet>(gen);
            if (kept != null) return kept;
            switch (gen)
            {
                case GeneratorConst<TransformComplete> c when c.Value.startData is TransformDataLookAt l: return new LT.TransformSet { Look = l.DataToSet() };
                case GeneratorConst<TransformComplete> c: return new LT.TransformSet { Srt = c.Value.CompleteToSrt().DataToSet() };
                case TransformSetGeneratorRef r: return new LT.TransformSet { Ref = r.Ref.ToPb() };
                case TransformSetGeneratorUseDefault: return new LT.TransformSet { UseDefault = true };
                case TransformSetGeneratorSrt s: return new LT.TransformSet { Srt = new LT.TransformSetSRT { TransformPos = s.Translation?.ToPb(), RotationEuler = s.Euler?.ToPb(), Scale = s.Scale?.ToPb() } };
                case TransformSetGeneratorSqt q: return new LT.TransformSet { Sqt = new LT.TransformSetSQT { TransformPos = q.Translation?.ToPb(), RotationQuat = q.Rotation?.ToPb(), Scale = q.Scale?.ToPb() } };
                case TransformSetGeneratorLookAt a: return new LT.TransformSet { Look = new LT.TransformSetLookAt { Eye = a.Eye?.ToPb(), LookAt = a.LookAt?.ToPb(), Up = a.Up?.ToPb() } };
                case TransformSetGeneratorConditional c: return new LT.TransformSet { Conditional = new LT.TransformSetConditional { Condition = c.Condition?.ToPb(), TrueValue = c.TrueValue?.ToPb() } };
                case GeneratorApproach<TransformComplete> a: return new LT.TransformSet { Approach = new LT.TransformSetApproach { Start = a.Start?.ToPb() } };
                default: return null;
            }
        }
    }

    // World matrix of a container: its "transform" property under its transform parent's world matrix.
    // The parent is the "parent" link (relative to the container's parent), else, for parts, the containing object.
    public static class BaseTransformResolver
    {
        public static Matrix34 ResolveWorldMatrixFor(PropertySetManager container) => Resolve(container, 0);

        private static Matrix34 Resolve(PropertySetManager c, int depth)
        {
            if (c == null || depth > 32) return Matrix34.Identity;
            var t = c.SearchForTransformValueSimple(new PropertyId("transform"))?.Current.Value;
            var local = t != null && t.Error == null && t.Value != null ? t.Value.ToMatrix() : Matrix34.Identity;
            var link = c.GetLink("parent");
            PropertySetManager parent = null;
            if (link != null && !link.IsEmpty) parent = (c.Parent ?? c).Walk(link, false);
            else if (c.GetString("type") == "part") parent = c.Parent;
            return Resolve(parent, depth + 1) * local;
        }
    }

    internal static class JsParts
    {
        public static ObjectInstance Obj(JsValue v) => v is ObjectInstance o ? o : null;
        public static bool HasObj(ObjectInstance o, string k) => o != null && o.HasProperty(k) && o.Get(k).IsObject();
        public static Float3 F3(ObjectInstance o, string k, Float3 dflt) => HasObj(o, k) ? Float3_AutoJsConversions.FromJs(o.Get(k), null) : dflt;
    }

    // JS form {translation:{x,y,z}, euler:{x,y,z}, scale:{x,y,z}} (euler in degrees; missing parts default).
    public static class TransformDataSRT_AutoJsConversions
    {
        public static bool JsIs(JsValue v)
        {
            var o = JsParts.Obj(v);
            return o != null && !o.HasProperty("eye") && (JsParts.HasObj(o, "translation") || JsParts.HasObj(o, "euler") || JsParts.HasObj(o, "scale"));
        }

        public static TransformDataSRT FromJs(JsValue v, Engine e)
        {
            var o = JsParts.Obj(v);
            return new TransformDataSRT { translation = JsParts.F3(o, "translation", default), euler = JsParts.F3(o, "euler", default), scale = JsParts.F3(o, "scale", new Float3(1, 1, 1)) };
        }

        public static JsValue ToJs(this TransformDataSRT v, Engine e)
        {
            var o = new JsObject(e);
            o.Set("translation", v.translation.ToJs(e));
            o.Set("euler", v.euler.ToJs(e));
            o.Set("scale", v.scale.ToJs(e));
            return o;
        }
    }

    // JS form {eye:{x,y,z}, lookAt:{x,y,z}, nominalUp:{x,y,z}}.
    public static class TransformDataLookAt_AutoJsConversions
    {
        public static bool JsIs(JsValue v)
        {
            var o = JsParts.Obj(v);
            return JsParts.HasObj(o, "eye") && JsParts.HasObj(o, "lookAt");
        }

        public static TransformDataLookAt FromJs(JsValue v, Engine e)
        {
            var o = JsParts.Obj(v);
            return new TransformDataLookAt { eye = JsParts.F3(o, "eye", default), lookAt = JsParts.F3(o, "lookAt", new Float3(0, 0, 1)), nominalUp = JsParts.F3(o, "nominalUp", new Float3(0, 1, 0)) };
        }

        public static JsValue ToJs(this TransformDataLookAt v, Engine e)
        {
            var o = new JsObject(e);
            o.Set("eye", v.eye.ToJs(e));
            o.Set("lookAt", v.lookAt.ToJs(e));
            o.Set("nominalUp", v.nominalUp.ToJs(e));
            return o;
        }
    }

    // JS form {startData: <SRT or LookAt form>, updates: []}.
    public static class TransformCompleteConverters
    {
        public static bool JsIs(JsValue v) => JsParts.HasObj(JsParts.Obj(v), "startData");

        public static TransformComplete FromJs(JsValue v)
        {
            var o = JsParts.Obj(v);
            var sd = o?.Get("startData");
            object start = TransformDataLookAt_AutoJsConversions.JsIs(sd) ? TransformDataLookAt_AutoJsConversions.FromJs(sd, null) : TransformDataSRT_AutoJsConversions.FromJs(sd, null);
            var tc = new TransformComplete(start);
            var u = o?.Get("updates");
            if (u is ObjectInstance arr && arr.IsArray())
                for (uint i = 0; i < ArrayLength(arr); i++) tc.updates.Add(arr.Get(i.ToString()));
            return tc;
        }

        private static uint ArrayLength(ObjectInstance arr) => (uint)Jint.Runtime.TypeConverter.ToNumber(arr.Get("length"));

        public static JsValue ToJs(this TransformComplete v, Engine e)
        {
            if (v == null) return JsValue.Null;
            var o = new JsObject(e);
            o.Set("startData", v.startData is TransformDataLookAt l ? l.ToJs(e) : v.CompleteToSrt().ToJs(e));
            o.Set("updates", new Jint.Native.JsArray(e));
            return o;
        }
    }
}
