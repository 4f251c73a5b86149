// Stands in for Unity's Quaternion (rotations in Unity's conventions: left-handed, Euler order Z, X, Y).
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// Stub of Unity's Quaternion using plain float math. Euler builds its result as AngleAxis(y) *
	/// AngleAxis(x) * AngleAxis(z), so the z turn applies first. The eulerAngles getter reads the
	/// angles back from the rotation-matrix terms, sets z to 0 near gimbal lock, and wraps each
	/// angle into 0..360 through Degrees. LookRotation builds an orthonormal basis and converts it
	/// with FromBasis. Results pass through Normalize, which gives identity below a length of 1e-6.
	/// </summary>
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		// Degrees; rotates about z, then x, then y.
		public static Quaternion Euler(float x, float y, float z) {
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}
		public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

		public Vector3 eulerAngles {
			get {
				float m02 = 2f * (x * z + w * y), m22 = 1f - 2f * (x * x + y * y);
				float m10 = 2f * (x * y + w * z), m11 = 1f - 2f * (x * x + z * z);
				float m12 = 2f * (y * z - w * x);
				float ex = Mathf.Asin(Mathf.Clamp(-m12, -1f, 1f));
				float ey, ez;
				if (Mathf.Abs(m12) < 0.9999f) {
					ey = Mathf.Atan2(m02, m22);
					ez = Mathf.Atan2(m10, m11);
				} else {
					float m00 = 1f - 2f * (y * y + z * z), m20 = 2f * (x * z - w * y);
					ey = Mathf.Atan2(-m20, m00);
					ez = 0f;
				}
				return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
			}
			set { this = Euler(value); }
		}

		static float Degrees(float radians) {
			return Mathf.Repeat(radians * Mathf.Rad2Deg, 360f);
		}

		public static Quaternion AngleAxis(float angle, Vector3 axis) {
			Vector3 n = axis.normalized;
			float half = angle * Mathf.Deg2Rad * 0.5f;
			float s = Mathf.Sin(half);
			return new Quaternion(n.x * s, n.y * s, n.z * s, Mathf.Cos(half));
		}

		public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) {
			Vector3 f = forward.normalized;
			// A zero forward vector silently gives identity here, while Unity also logs that the
			// look rotation viewing vector is zero.
			if (f == Vector3.zero)
				return identity;
			Vector3 r = Vector3.Cross(upwards, f).normalized;
			if (r == Vector3.zero)
				r = Vector3.Cross(Mathf.Abs(f.y) < 0.9f ? Vector3.up : Vector3.forward, f).normalized;
			Vector3 u = Vector3.Cross(f, r);
			return FromBasis(r, u, f);
		}

		// The rotation whose matrix has the columns r, u, f.
		static Quaternion FromBasis(Vector3 r, Vector3 u, Vector3 f) {
			float trace = r.x + u.y + f.z;
			Quaternion q;
			if (trace > 0f) {
				float s = Mathf.Sqrt(trace + 1f) * 2f;
				q = new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, 0.25f * s);
			} else if (r.x > u.y && r.x > f.z) {
				float s = Mathf.Sqrt(1f + r.x - u.y - f.z) * 2f;
				q = new Quaternion(0.25f * s, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
			} else if (u.y > f.z) {
				float s = Mathf.Sqrt(1f + u.y - r.x - f.z) * 2f;
				q = new Quaternion((u.x + r.y) / s, 0.25f * s, (f.y + u.z) / s, (f.x - r.z) / s);
			} else {
				float s = Mathf.Sqrt(1f + f.z - r.x - u.y) * 2f;
				q = new Quaternion((f.x + r.z) / s, (f.y + u.z) / s, 0.25f * s, (r.y - u.x) / s);
			}
			return Normalize(q);
		}

		static Quaternion Normalize(Quaternion q) {
			float m = Mathf.Sqrt(Dot(q, q));
			return m < 1E-06f ? identity : new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}

		public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

		public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		public static float Angle(Quaternion a, Quaternion b) {
			float dot = Mathf.Min(Mathf.Abs(Dot(a, b)), 1f);
			return dot > 0.999999f ? 0f : Mathf.Acos(dot) * 2f * Mathf.Rad2Deg;
		}

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) {
			t = Mathf.Clamp01(t);
			float sign = Dot(a, b) < 0f ? -1f : 1f;
			return Normalize(new Quaternion(a.x + (b.x * sign - a.x) * t, a.y + (b.y * sign - a.y) * t,
				a.z + (b.z * sign - a.z) * t, a.w + (b.w * sign - a.w) * t));
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) {
			t = Mathf.Clamp01(t);
			float dot = Dot(a, b);
			if (dot < 0f) {
				b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
				dot = -dot;
			}
			if (dot > 0.9995f)
				return Lerp(a, b, t);
			float theta = Mathf.Acos(dot);
			float s = Mathf.Sin(theta);
			float wa = Mathf.Sin((1f - t) * theta) / s, wb = Mathf.Sin(t * theta) / s;
			return Normalize(new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v) {
			// v + 2w(q x v) + 2 q x (q x v)
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(u, v) * 2f;
			return v + t * q.w + Vector3.Cross(u, t);
		}

		public static bool operator ==(Quaternion a, Quaternion b) { return Dot(a, b) > 0.999999f; }
		public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }

		public override bool Equals(object other) {
			if (!(other is Quaternion))
				return false;
			Quaternion o = (Quaternion)other;
			return x.Equals(o.x) && y.Equals(o.y) && z.Equals(o.z) && w.Equals(o.w);
		}
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }
		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
		}
	}
}
