// Stand-in for Unity's math value types (Mathf, Vector2/3/4, Quaternion, Color, Color32, Rect, Bounds, AnimationCurve), real math.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Gives Unity's math value types real arithmetic, so positions, rotations, colours and curves
	/// compute actual results off the engine.
	/// </summary>
	public static class Mathf
	{
		public const float PI = (float)Math.PI, Deg2Rad = PI / 180f, Rad2Deg = 180f / PI, Epsilon = float.Epsilon;
		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int v) { return Math.Abs(v); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Acos(float f) { return (float)Math.Acos(f); }
		public static float Atan(float f) { return (float)Math.Atan(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
		public static float Round(float f) { return (float)Math.Round(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
		public static float Sign(float f) { return f >= 0f ? 1f : -1f; }
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
		public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float InverseLerp(float a, float b, float value) { return a != b ? Clamp01((value - a) / (b - a)) : 0f; }
		public static float Repeat(float t, float length) { return Clamp(t - Floor(t / length) * length, 0f, length); }
		public static bool Approximately(float a, float b) { return Abs(b - a) < Max(1E-06f * Max(Abs(a), Abs(b)), Epsilon * 8f); }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 one { get { return new Vector2(1, 1); } }
		public float magnitude { get { return Mathf.Sqrt(x * x + y * y); } }
		public float sqrMagnitude { get { return x * x + y * y; } }
		public Vector2 normalized { get { float m = magnitude; return m > 1E-05f ? this / m : zero; } }
		public static float Distance(Vector2 a, Vector2 b) { return (a - b).magnitude; }
		public static Vector2 Lerp(Vector2 a, Vector2 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator *(float d, Vector2 a) { return a * d; }
		public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
		public static bool operator ==(Vector2 a, Vector2 b) { return (a - b).sqrMagnitude < 9.99999944E-11f; }
		public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public override bool Equals(object o) { return o is Vector2 v && x == v.x && y == v.y; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) { this.x = x; this.y = y; z = 0; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public float magnitude { get { return Mathf.Sqrt(x * x + y * y + z * z); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public Vector3 normalized { get { float m = magnitude; return m > 1E-05f ? this / m : zero; } }
		public void Set(float nx, float ny, float nz) { x = nx; y = ny; z = nz; }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static Vector3 Min(Vector3 a, Vector3 b) { return new Vector3(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Min(a.z, b.z)); }
		public static Vector3 Max(Vector3 a, Vector3 b) { return new Vector3(Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y), Mathf.Max(a.z, b.z)); }
		public static float Angle(Vector3 from, Vector3 to)
		{
			float d = Mathf.Sqrt(from.sqrMagnitude * to.sqrMagnitude);
			return d < 1E-15f ? 0f : Mathf.Acos(Mathf.Clamp(Dot(from, to) / d, -1f, 1f)) * Mathf.Rad2Deg;
		}
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 9.99999944E-11f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 v && x == v.x && y == v.y && z == v.z; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Vector4
	{
		public float x, y, z, w;
		public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Vector4 zero { get { return new Vector4(0, 0, 0, 0); } }
		public static Vector4 operator +(Vector4 a, Vector4 b) { return new Vector4(a.x + b.x, a.y + b.y, a.z + b.z, a.w + b.w); }
		public static Vector4 operator -(Vector4 a, Vector4 b) { return new Vector4(a.x - b.x, a.y - b.y, a.z - b.z, a.w - b.w); }
		public static Vector4 operator *(Vector4 a, float d) { return new Vector4(a.x * d, a.y * d, a.z * d, a.w * d); }
		public static bool operator ==(Vector4 a, Vector4 b) { var d = a - b; return d.x * d.x + d.y * d.y + d.z * d.z + d.w * d.w < 9.99999944E-11f; }
		public static bool operator !=(Vector4 a, Vector4 b) { return !(a == b); }
		public static implicit operator Vector4(Vector3 v) { return new Vector4(v.x, v.y, v.z, 0); }
		public static implicit operator Vector3(Vector4 v) { return new Vector3(v.x, v.y, v.z); }
		/// <summary>
		/// Equals here uses the approximate == test, so two vectors that differ by a tiny amount
		/// count as equal; Unity's Vector4.Equals compares each component exactly.
		/// </summary>
		public override bool Equals(object o) { return o is Vector4 v && this == v; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2 ^ w.GetHashCode() >> 1; }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
		// Unity's order: rotate about Z, then X, then Y.
		public static Quaternion Euler(float x, float y, float z)
		{
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}
		public static Quaternion Euler(Vector3 e) { return Euler(e.x, e.y, e.z); }
		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			axis = axis.normalized;
			float h = angle * Mathf.Deg2Rad * 0.5f, s = Mathf.Sin(h);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, Mathf.Cos(h));
		}
		public Vector3 eulerAngles
		{
			get
			{
				float sx = 2f * (w * x - y * z);
				float ex = Math.Abs(sx) >= 0.99999f ? Mathf.Sign(sx) * 90f : (float)Math.Asin(sx) * Mathf.Rad2Deg;
				float ey, ez;
				if (Math.Abs(sx) >= 0.99999f) { ey = Mathf.Atan2(2f * (w * y - x * z), 1f - 2f * (y * y + z * z)) * Mathf.Rad2Deg; ez = 0f; }
				else
				{
					ey = Mathf.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y)) * Mathf.Rad2Deg;
					ez = Mathf.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z)) * Mathf.Rad2Deg;
				}
				return new Vector3(Wrap(ex), Wrap(ey), Wrap(ez));
			}
			set { this = Euler(value); }
		}
		static float Wrap(float a) { a %= 360f; return a < 0 ? a + 360f : a; }
		public static Quaternion Inverse(Quaternion q) { float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w; return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n); }
		public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }
		public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }
		public static Quaternion LookRotation(Vector3 forward, Vector3 up)
		{
			var f = forward.normalized; var r = Vector3.Cross(up, f);
			if (r.sqrMagnitude < 1E-10f) r = Vector3.Cross(Vector3.right, f).sqrMagnitude > 1E-10f ? Vector3.right : Vector3.forward;
			r = r.normalized; var u = Vector3.Cross(f, r);
			float m00 = r.x, m11 = u.y, m22 = f.z, tr = m00 + m11 + m22;
			if (tr > 0) { float s = Mathf.Sqrt(tr + 1f) * 2f; return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, 0.25f * s); }
			if (m00 > m11 && m00 > m22) { float s = Mathf.Sqrt(1f + m00 - m11 - m22) * 2f; return new Quaternion(0.25f * s, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s); }
			if (m11 > m22) { float s = Mathf.Sqrt(1f + m11 - m00 - m22) * 2f; return new Quaternion((u.x + r.y) / s, 0.25f * s, (f.y + u.z) / s, (f.x - r.z) / s); }
			{ float s = Mathf.Sqrt(1f + m22 - m00 - m11) * 2f; return new Quaternion((f.x + r.z) / s, (f.y + u.z) / s, 0.25f * s, (r.y - u.x) / s); }
		}
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			float d = Dot(a, b);
			if (d < 0) { b = new Quaternion(-b.x, -b.y, -b.z, -b.w); d = -d; }
			float wa, wb;
			if (d > 0.9995f) { wa = 1 - t; wb = t; }
			else { float th = (float)Math.Acos(d), s = Mathf.Sin(th); wa = Mathf.Sin((1 - t) * th) / s; wb = Mathf.Sin(t * th) / s; }
			var q = new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
			float n = Mathf.Sqrt(Dot(q, q));
			return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
		}
		public static float Angle(Quaternion a, Quaternion b) { float d = Mathf.Min(Math.Abs(Dot(a, b)), 1f); return d > 0.999999f ? 0f : Mathf.Acos(d) * 2f * Mathf.Rad2Deg; }
		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			var u = new Vector3(q.x, q.y, q.z);
			var t = Vector3.Cross(u, v) * 2f;
			return v + t * q.w + Vector3.Cross(u, t);
		}
		public static bool operator ==(Quaternion a, Quaternion b) { return Dot(a, b) > 0.999999f; }
		public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }
		public override bool Equals(object o) { return o is Quaternion q && x == q.x && y == q.y && z == q.z && w == q.w; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2 ^ w.GetHashCode() >> 1; }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0, 1); } }
		public static Color red { get { return new Color(1, 0, 0, 1); } }
		public static Color green { get { return new Color(0, 1, 0, 1); } }
		public static Color blue { get { return new Color(0, 0, 1, 1); } }
		public static Color yellow { get { return new Color(1, 0.921568632f, 0.0156862754f, 1); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }
		public static Color grey { get { return gray; } }
		public static Color clear { get { return new Color(0, 0, 0, 0); } }
		public static Color Lerp(Color a, Color b, float t) { t = Mathf.Clamp01(t); return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t); }
		public static Color operator *(Color a, Color b) { return new Color(a.r * b.r, a.g * b.g, a.b * b.b, a.a * b.a); }
		public static Color operator *(Color a, float f) { return new Color(a.r * f, a.g * f, a.b * f, a.a * f); }
		public static Color operator +(Color a, Color b) { return new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a); }
		public static Color operator -(Color a, Color b) { return new Color(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a); }
		public static bool operator ==(Color a, Color b) { return (Vector4)a == (Vector4)b; }
		public static bool operator !=(Color a, Color b) { return !(a == b); }
		public static implicit operator Vector4(Color c) { return new Vector4(c.r, c.g, c.b, c.a); }
		public static implicit operator Color(Vector4 v) { return new Color(v.x, v.y, v.z, v.w); }
		public override bool Equals(object o) { return o is Color c && r == c.r && g == c.g && b == c.b && a == c.a; }
		public override int GetHashCode() { return ((Vector4)this).GetHashCode(); }
		public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public struct Color32
	{
		public byte r, g, b, a;
		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
		public static implicit operator Color32(Color c)
		{
			return new Color32((byte)Mathf.Round(Mathf.Clamp01(c.r) * 255f), (byte)Mathf.Round(Mathf.Clamp01(c.g) * 255f), (byte)Mathf.Round(Mathf.Clamp01(c.b) * 255f), (byte)Mathf.Round(Mathf.Clamp01(c.a) * 255f));
		}
		public override string ToString() { return string.Format("RGBA({0}, {1}, {2}, {3})", r, g, b, a); }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public float xMin { get { return x; } }
		public float yMin { get { return y; } }
		public float xMax { get { return x + width; } }
		public float yMax { get { return y + height; } }
		public Vector2 center { get { return new Vector2(x + width / 2f, y + height / 2f); } }
		public Vector2 size { get { return new Vector2(width, height); } }
		public bool Contains(Vector2 p) { return p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax; }
		public override string ToString() { return string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height); }
	}

	public struct Bounds
	{
		public Vector3 center, extents;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
		public Vector3 size { get { return extents * 2f; } set { extents = value * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
		public void SetMinMax(Vector3 min, Vector3 max) { extents = (max - min) * 0.5f; center = min + extents; }
		public void Encapsulate(Vector3 p) { SetMinMax(Vector3.Min(min, p), Vector3.Max(max, p)); }
		public bool Contains(Vector3 p) { var a = min; var b = max; return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z; }
		public override string ToString() { return "Center: " + center + ", Extents: " + extents; }
	}

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0; }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
		public int length { get { return keys.Length; } }
		// Linear interpolation between keys, clamped at both ends.
		public float Evaluate(float time)
		{
			// The tangents play no part here: the curve is straight between keys, whereas Unity
			// evaluates a Hermite curve shaped by each key's inTangent and outTangent, so results
			// match Unity only where the curve is linear.
			if (keys.Length == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (time <= keys[i].time)
				{
					var a = keys[i - 1]; var b = keys[i];
					return b.time > a.time ? a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time) : b.value;
				}
			return keys[keys.Length - 1].value;
		}
	}
}
