// Stand-in for Unity's math types (UnityEngine); not the real engine.
using System;
using System.Runtime.CompilerServices;
using static System.FormattableString;
using SN = System.Numerics;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public Vector3(float x, float y) : this(x, y, 0) { }
    public static readonly Vector3 zero = new(0, 0, 0), one = new(1, 1, 1), up = new(0, 1, 0), down = new(0, -1, 0),
        forward = new(0, 0, 1), back = new(0, 0, -1), right = new(1, 0, 0);
    public float sqrMagnitude => x * x + y * y + z * z;
    public float magnitude => (float)Math.Sqrt(sqrMagnitude);
    public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
    public void Normalize() => this = normalized;
    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    public static Vector3 Cross(Vector3 a, Vector3 b) => new(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
    public static Vector3 Scale(Vector3 a, Vector3 b) => new(a.x * b.x, a.y * b.y, a.z * b.z);
    public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime) => new(
        Mathf.SmoothDamp(current.x, target.x, ref currentVelocity.x, smoothTime),
        Mathf.SmoothDamp(current.y, target.y, ref currentVelocity.y, smoothTime),
        Mathf.SmoothDamp(current.z, target.z, ref currentVelocity.z, smoothTime));
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator -(Vector3 a) => new(-a.x, -a.y, -a.z);
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator *(float d, Vector3 a) => new(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator /(Vector3 a, float d) => new(a.x / d, a.y / d, a.z / d);
    public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 9.99999944E-11f;
    public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
    public override bool Equals(object o) => o is Vector3 v && (x, y, z).Equals((v.x, v.y, v.z));
    public override int GetHashCode() => HashCode.Combine(x, y, z);
    public override string ToString() => Invariant($"({x:F1}, {y:F1}, {z:F1})");
}

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static readonly Vector2 zero = new(0, 0), one = new(1, 1);
    public float magnitude => (float)Math.Sqrt(x * x + y * y);
    public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
    public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
    public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
    public static Vector2 operator *(float d, Vector2 a) => new(a.x * d, a.y * d);
    public static bool operator ==(Vector2 a, Vector2 b) => (Vector3)a == (Vector3)b;
    public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
    public override bool Equals(object o) => o is Vector2 v && (x, y).Equals((v.x, v.y));
    public override int GetHashCode() => HashCode.Combine(x, y);
    public override string ToString() => Invariant($"({x:F1}, {y:F1})");
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
}

public struct Quaternion
{
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    public static Quaternion identity => new(0, 0, 0, 1);
    public static Quaternion Euler(float x, float y, float z) => SN.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad).U();
    public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);
    public Vector3 eulerAngles
    {
        get
        {
            double x = this.x, y = this.y, z = this.z, w = this.w, xx = x * x, yy = y * y, zz = z * z, ww = w * w;
            double m10 = 2 * (x * y + z * w), m11 = ww - xx + yy - zz, cx = Math.Sqrt(m10 * m10 + m11 * m11);
            double ex = Math.Atan2(2 * (x * w - y * z), cx), ey, ez = 0;
            if (cx > 1e-6 * (xx + yy + zz + ww)) { ey = Math.Atan2(2 * (x * z + y * w), ww - xx - yy + zz); ez = Math.Atan2(m10, m11); }
            else ey = Math.Atan2(2 * (y * w - x * z), ww + xx - yy - zz);
            return new(Deg(ex), Deg(ey), Deg(ez));
        }
        set => this = Euler(value);
    }
    static float Deg(double r) { float a = (float)((r * (180 / Math.PI) + 360) % 360); return a >= 360 ? 0 : a; }
    public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);
    public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
    {
        var f = forward.normalized;
        // A zero forward gives identity here with no message; Unity also returns identity but logs
        // that the look rotation viewing vector is zero.
        if (f.sqrMagnitude == 0) return identity;
        var r = Vector3.Cross(upwards, f).normalized;
        if (r.sqrMagnitude == 0) { var t = Math.Abs(f.x) < 0.9f ? Vector3.right : Vector3.forward; r = (t - f * Vector3.Dot(t, f)).normalized; }
        var u = Vector3.Cross(f, r);
        return SN.Quaternion.CreateFromRotationMatrix(new SN.Matrix4x4(r.x, r.y, r.z, 0, u.x, u.y, u.z, 0, f.x, f.y, f.z, 0, 0, 0, 0, 1)).U();
    }
    public static Quaternion Inverse(Quaternion q) => new(-q.x, -q.y, -q.z, q.w);
    public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => SN.Quaternion.Lerp(a.N(), b.N(), Mathf.Clamp01(t)).U();
    static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
    public static Quaternion operator *(Quaternion a, Quaternion b) => (a.N() * b.N()).U();
    public static Vector3 operator *(Quaternion q, Vector3 v) => SN.Vector3.Transform(v.N(), q.N()).U();
    public static bool operator ==(Quaternion a, Quaternion b) => Dot(a, b) > 0.999999f;
    public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);
    public override bool Equals(object o) => o is Quaternion q && (x, y, z, w).Equals((q.x, q.y, q.z, q.w));
    public override int GetHashCode() => HashCode.Combine(x, y, z, w);
}

public struct Matrix4x4
{
    // Column-major as in Unity: the same memory layout as the transposed System.Numerics matrix.
    public float m00, m10, m20, m30, m01, m11, m21, m31, m02, m12, m22, m32, m03, m13, m23, m33;
    public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) =>
        (SN.Matrix4x4.CreateScale(s.N()) * SN.Matrix4x4.CreateFromQuaternion(q.N()) * SN.Matrix4x4.CreateTranslation(pos.N())).U();
    public Matrix4x4 inverse => SN.Matrix4x4.Invert(this.N(), out var r) ? r.U() : default;
    public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) => (b.N() * a.N()).U();
    public Vector3 MultiplyPoint3x4(Vector3 p) => SN.Vector3.Transform(p.N(), this.N()).U();
}

public static class Mathf
{
    public const float PI = (float)Math.PI, Deg2Rad = PI * 2f / 360f, Rad2Deg = 1f / Deg2Rad;
    public const float Infinity = float.PositiveInfinity;
    public static float Sin(float f) => (float)Math.Sin(f);
    public static float Cos(float f) => (float)Math.Cos(f);
    public static float Tan(float f) => (float)Math.Tan(f);
    public static float Abs(float f) => Math.Abs(f);
    public static int Abs(int v) => Math.Abs(v);
    public static float Sqrt(float f) => (float)Math.Sqrt(f);
    public static float Pow(float f, float p) => (float)Math.Pow(f, p);
    public static float Min(float a, float b) => a < b ? a : b;
    public static int Min(int a, int b) => a < b ? a : b;
    public static float Max(float a, float b) => a > b ? a : b;
    public static int Max(int a, int b) => a > b ? a : b;
    public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
    public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
    public static float Clamp01(float v) => v < 0f ? 0f : v > 1f ? 1f : v;
    public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
    public static float Sign(float f) => f >= 0f ? 1f : -1f;
    public static float Repeat(float t, float length) => Clamp(t - (float)Math.Floor(t / length) * length, 0f, length);
    public static float DeltaAngle(float current, float target) { float d = Repeat(target - current, 360f); return d > 180f ? d - 360f : d; }
    public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime) =>
        SmoothDamp(current, target, ref currentVelocity, smoothTime, Infinity, Time.deltaTime);
    public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
    {
        smoothTime = Max(0.0001f, smoothTime);
        float omega = 2f / smoothTime, x = omega * deltaTime, exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
        float originalTo = target, maxChange = maxSpeed * smoothTime, change = Clamp(current - target, -maxChange, maxChange);
        target = current - change;
        float temp = (currentVelocity + omega * change) * deltaTime;
        currentVelocity = (currentVelocity - omega * temp) * exp;
        float output = target + (change + temp) * exp;
        if (originalTo - current > 0f == output > originalTo) { output = originalTo; currentVelocity = (output - originalTo) / deltaTime; }
        return output;
    }
}

public struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public Color(float r, float g, float b) : this(r, g, b, 1f) { }
    public static readonly Color black = new(0, 0, 0, 1), white = new(1, 1, 1, 1);
    public static bool operator ==(Color l, Color r)
    {
        float dr = l.r - r.r, dg = l.g - r.g, db = l.b - r.b, da = l.a - r.a;
        return dr * dr + dg * dg + db * db + da * da < 9.99999944E-11f;
    }
    public static bool operator !=(Color l, Color r) => !(l == r);
    public override bool Equals(object o) => o is Color c && (r, g, b, a).Equals((c.r, c.g, c.b, c.a));
    public override int GetHashCode() => HashCode.Combine(r, g, b, a);
    public override string ToString() => Invariant($"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})");
    public static Color Lerp(Color a, Color b, float t) { t = Mathf.Clamp01(t); return new(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t); }
    static byte B(float v) => (byte)Math.Round(Mathf.Clamp01(v) * 255f);
    public static implicit operator Color32(Color c) => new(B(c.r), B(c.g), B(c.b), B(c.a));
    public static implicit operator Color(Color32 c) => new(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
}

public struct Color32
{
    public byte r, g, b, a;
    public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
}

public struct Bounds
{
    public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
    public Vector3 center { get; set; }
    public Vector3 extents { get; set; }
    public Vector3 size { get => extents * 2f; set => extents = value * 0.5f; }
    public Vector3 min => center - extents;
    public Vector3 max => center + extents;
    public void Encapsulate(Vector3 p)
    {
        Vector3 lo = min, hi = max;
        lo = new(Math.Min(lo.x, p.x), Math.Min(lo.y, p.y), Math.Min(lo.z, p.z));
        hi = new(Math.Max(hi.x, p.x), Math.Max(hi.y, p.y), Math.Max(hi.z, p.z));
        extents = (hi - lo) * 0.5f;
        center = lo + extents;
    }
}

public struct Rect
{
    public float x, y, width, height;
    public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    public override string ToString() => Invariant($"(x:{x:F2}, y:{y:F2}, width:{width:F2}, height:{height:F2})");
}

public struct Ray
{
    Vector3 dir;
    public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }
    public Vector3 origin { get; set; }
    public Vector3 direction { get => dir; set => dir = value.normalized; }
    public Vector3 GetPoint(float distance) => origin + dir * distance;
}

file static class NumericsInterop
{
    public static SN.Vector3 N(this Vector3 v) => new(v.x, v.y, v.z);
    public static Vector3 U(this SN.Vector3 v) => new(v.X, v.Y, v.Z);
    public static SN.Quaternion N(this Quaternion q) => new(q.x, q.y, q.z, q.w);
    public static Quaternion U(this SN.Quaternion q) => new(q.X, q.Y, q.Z, q.W);
    public static SN.Matrix4x4 N(this Matrix4x4 m) => Unsafe.BitCast<Matrix4x4, SN.Matrix4x4>(m);
    public static Matrix4x4 U(this SN.Matrix4x4 m) => Unsafe.BitCast<SN.Matrix4x4, Matrix4x4>(m);
}
