// Stand-in for the platform library Velletra.Base (Math): written from src's callers.
using System;
using System.Linq;
using Jint;
using Jint.Native;
using Jint.Native.Object;
using M = System.MathF;

namespace Velletra.Base.Math
{
    public record struct Float2(float X, float Y);

    public record struct Float3(float X, float Y, float Z)
    {
        public static Float3 Origin => default;
        public override string ToString() => $"({X}, {Y}, {Z})";
        public Float4 XYZ0 => new Float4(X, Y, Z, 0);
        public Float4 XYZ1 => new Float4(X, Y, Z, 1);
        public float Length => M.Sqrt(Dot(this, this));
        public Float3 Normalized => Length > 0 ? this * (1 / Length) : this;

        public static Float3 operator +(Float3 a, Float3 b) => new Float3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Float3 operator -(Float3 a, Float3 b) => new Float3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Float3 operator *(Float3 a, float b) => new Float3(a.X * b, a.Y * b, a.Z * b);
        public static float Dot(Float3 a, Float3 b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        public static Float3 Cross(Float3 a, Float3 b) => new Float3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        public static Float3 Min(Float3 a, Float3 b) => new Float3(M.Min(a.X, b.X), M.Min(a.Y, b.Y), M.Min(a.Z, b.Z));
        public static Float3 Max(Float3 a, Float3 b) => new Float3(M.Max(a.X, b.X), M.Max(a.Y, b.Y), M.Max(a.Z, b.Z));
    }

    public record struct Float4(float X, float Y, float Z, float W)
    {
        public static Float4 Origin => default;
        public static Float4 Ones => new Float4(1, 1, 1, 1);
        public override string ToString() => $"({X}, {Y}, {Z}, {W})";
        public Float3 XYZ => new Float3(X, Y, Z);

        public static Float4 operator +(Float4 a, Float4 b) => new Float4(a.X + b.X, a.Y + b.Y, a.Z + b.Z, a.W + b.W);
        public static Float4 operator -(Float4 a, Float4 b) => new Float4(a.X - b.X, a.Y - b.Y, a.Z - b.Z, a.W - b.W);
        public static Float4 operator *(Float4 a, float b) => new Float4(a.X * b, a.Y * b, a.Z * b, a.W * b);
    }

    public record struct Color4F(float R, float G, float B, float A)
    {
        public static Color4F Black => new Color4F(0, 0, 0, 1);
    }

    public record struct Span(float Min, float Max);

    public record struct Ray(Float3 Origin, Float3 Direction);

    // Affine 3x4 matrix, rows R0..R2 (x' = R0.XYZ . p + R0.W, ...).
    public record struct Matrix34(Float4 R0, Float4 R1, Float4 R2)
    {
        public override string ToString() => $"[{R0}, {R1}, {R2}]";
        public static Matrix34 Identity => new Matrix34(new Float4(1, 0, 0, 0), new Float4(0, 1, 0, 0), new Float4(0, 0, 1, 0));
        public Float3 Translation => new Float3(R0.W, R1.W, R2.W);
        public Float3 Column(int i) => i == 0 ? new Float3(R0.X, R1.X, R2.X) : i == 1 ? new Float3(R0.Y, R1.Y, R2.Y) : new Float3(R0.Z, R1.Z, R2.Z);
        public float MaxScale => M.Max(Column(0).Length, M.Max(Column(1).Length, Column(2).Length));

        public Float3 TransformDirection(Float3 d) => new Float3(Float3.Dot(R0.XYZ, d), Float3.Dot(R1.XYZ, d), Float3.Dot(R2.XYZ, d));
        public Float3 Transform(Float3 p) => TransformDirection(p) + Translation;
        public Float3 Transform3x3(Float3 d) => TransformDirection(d);

        public static Matrix34 FromColumns(Float3 x, Float3 y, Float3 z, Float3 t)
            => new Matrix34(new Float4(x.X, y.X, z.X, t.X), new Float4(x.Y, y.Y, z.Y, t.Y), new Float4(x.Z, y.Z, z.Z, t.Z));

        public static Matrix34 operator *(Matrix34 a, Matrix34 b)
            => FromColumns(a.TransformDirection(b.Column(0)), a.TransformDirection(b.Column(1)), a.TransformDirection(b.Column(2)), a.Transform(b.Translation));

        public static Matrix34 FromTranslation(Float3 t) => FromColumns(new Float3(1, 0, 0), new Float3(0, 1, 0), new Float3(0, 0, 1), t);
        public static Matrix34 FromScale(Float3 s) => FromColumns(new Float3(s.X, 0, 0), new Float3(0, s.Y, 0), new Float3(0, 0, s.Z), default);

        // Euler angles in degrees, applied Z, then X, then Y (R = Ry * Rx * Rz).
        public static Matrix34 FromEulerDegrees(Float3 e)
        {
            float k = M.PI / 180, cx = M.Cos(e.X * k), sx = M.Sin(e.X * k), cy = M.Cos(e.Y * k), sy = M.Sin(e.Y * k), cz = M.Cos(e.Z * k), sz = M.Sin(e.Z * k);
            var rx = FromColumns(new Float3(1, 0, 0), new Float3(0, cx, sx), new Float3(0, -sx, cx), default);
            var ry = FromColumns(new Float3(cy, 0, -sy), new Float3(0, 1, 0), new Float3(sy, 0, cy), default);
            var rz = FromColumns(new Float3(cz, sz, 0), new Float3(-sz, cz, 0), new Float3(0, 0, 1), default);
            return ry * rx * rz;
        }

        public static Matrix34 FromSRT(Float3 translation, Float3 eulerDegrees, Float3 scale)
            => FromTranslation(translation) * FromEulerDegrees(eulerDegrees) * FromScale(scale);

        // Camera-style frame at eye whose +Z points at target.
        public static Matrix34 LookAt(Float3 eye, Float3 target, Float3 up)
        {
            var z = (target - eye).Normalized;
            var x = Float3.Cross(up, z).Normalized;
            return FromColumns(x, Float3.Cross(z, x), z, eye);
        }
    }

    public interface IGeometricObject
    {
        bool IsExtant();
        IGeometricObject TransformBy(Matrix34 m);
    }

    public class Sphere : IGeometricObject
    {
        public Float3 Center;
        public float Radius;

        public Sphere() : this(Float3.Origin, 1) { }
        public Sphere(Float3 center, float radius) { Center = center; Radius = radius; }

        public bool IsExtant() => Radius >= 0;
        public IGeometricObject TransformBy(Matrix34 m) => new Sphere(m.Transform(Center), Radius * m.MaxScale);
    }

    public class AxisAlignedBoundingBox : IGeometricObject
    {
        public Float3 min;
        public Float3 max;

        public AxisAlignedBoundingBox(Float3 min, Float3 max) { this.min = min; this.max = max; }

        public static AxisAlignedBoundingBox Empty
            => new AxisAlignedBoundingBox(new Float3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity), new Float3(float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity));

        public bool IsExtant() => min.X <= max.X && min.Y <= max.Y && min.Z <= max.Z;

        // The box around the eight transformed corners.
        public IGeometricObject TransformBy(Matrix34 m)
        {
            if (!IsExtant()) return Empty;
            var pts = Enumerable.Range(0, 8).Select(i => m.Transform(new Float3((i & 1) == 0 ? min.X : max.X, (i & 2) == 0 ? min.Y : max.Y, (i & 4) == 0 ? min.Z : max.Z))).ToList();
            return new AxisAlignedBoundingBox(pts.Aggregate(Float3.Min), pts.Aggregate(Float3.Max));
        }
    }

    public static class GeometryIntersection
    {
        // Signed separation: > 0 apart, <= 0 touching or overlapping (minus the penetration depth).
        public static float DistanceBetween(IGeometricObject a, IGeometricObject b)
        {
            if (a == null || b == null || !a.IsExtant() || !b.IsExtant()) return float.PositiveInfinity;
            switch (a, b)
            {
                case (Sphere s, Sphere t): return (s.Center - t.Center).Length - s.Radius - t.Radius;
                case (Sphere s, AxisAlignedBoundingBox box): return PointToBox(s.Center, box) - s.Radius;
                case (AxisAlignedBoundingBox box, Sphere s): return PointToBox(s.Center, box) - s.Radius;
                case (AxisAlignedBoundingBox p, AxisAlignedBoundingBox q):
                    var gap = Float3.Max(p.min - q.max, q.min - p.max);
                    if (gap.X <= 0 && gap.Y <= 0 && gap.Z <= 0) return M.Max(gap.X, M.Max(gap.Y, gap.Z));
                    return Float3.Max(gap, default).Length;
            }
            throw new NotSupportedException($"No distance between {a.GetType().Name} and {b.GetType().Name}");
        }

        private static float PointToBox(Float3 p, AxisAlignedBoundingBox b)
        {
            var d = Float3.Max(b.min - p, p - b.max);
            if (d.X <= 0 && d.Y <= 0 && d.Z <= 0) return M.Max(d.X, M.Max(d.Y, d.Z));
            return Float3.Max(d, default).Length;
        }
    }

    public static class Helpers
    {
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
    }

    public static class Rand
    {
        private const string Chars = "abcdefghijklmnopqrstuvwxyz0123456789";
        public static string RandomString(int length) => new string(Enumerable.Range(0, length).Select(_ => Chars[Random.Shared.Next(Chars.Length)]).ToArray());
    }

    internal static class JsShape
    {
        internal static bool Has(JsValue v, params string[] keys) => v is ObjectInstance o && keys.All(k => o.Get(k).IsNumber());

        internal static float Num(JsValue v, string key, float dflt)
        {
            if (v is ObjectInstance o)
            {
                var x = o.Get(key);
                if (x.IsNumber()) return (float)x.AsNumber();
            }
            return dflt;
        }

        internal static JsValue Obj(Engine e, string keys, params float[] vals)
        {
            var o = new JsObject(e);
            for (int i = 0; i < vals.Length; i++) o.Set(keys[i].ToString(), new JsNumber(vals[i]));
            return o;
        }
    }

    // JS form {x,y}.
    public static class Float2_AutoJsConversions
    {
        public static Float2 FromJs(JsValue v, Engine e) => new Float2(JsShape.Num(v, "x", 0), JsShape.Num(v, "y", 0));
    }

    // JS form {x,y,z}.
    public static class Float3_AutoJsConversions
    {
        public static bool JsIs(JsValue v) => JsShape.Has(v, "x", "y", "z");
        public static Float3 FromJs(JsValue v, Engine e) => new Float3(JsShape.Num(v, "x", 0), JsShape.Num(v, "y", 0), JsShape.Num(v, "z", 0));
        public static JsValue ToJs(this Float3 v, Engine e) => JsShape.Obj(e, "xyz", v.X, v.Y, v.Z);
    }

    // JS form {x,y,z,w}; w is optional (0).
    public static class Float4_AutoJsConversions
    {
        public static bool JsIs(JsValue v) => JsShape.Has(v, "x", "y", "z");
        public static Float4 FromJs(JsValue v, Engine e) => new Float4(JsShape.Num(v, "x", 0), JsShape.Num(v, "y", 0), JsShape.Num(v, "z", 0), JsShape.Num(v, "w", 0));
        public static JsValue ToJs(this Float4 v, Engine e) => JsShape.Obj(e, "xyzw", v.X, v.Y, v.Z, v.W);
    }

    // JS form {r,g,b,a}; a is optional (1).
    public static class Color4F_AutoJsConversions
    {
        public static bool JsIs(JsValue v) => JsShape.Has(v, "r", "g", "b");
        public static Color4F FromJs(JsValue v, Engine e) => new Color4F(JsShape.Num(v, "r", 0), JsShape.Num(v, "g", 0), JsShape.Num(v, "b", 0), JsShape.Num(v, "a", 1));
        public static JsValue ToJs(this Color4F v, Engine e) => JsShape.Obj(e, "rgba", v.R, v.G, v.B, v.A);
    }
}
