// Stand-in for Unity's Quaternion: unit-quaternion rotations. Euler angles are in degrees and
// follow Unity's order (rotate about Z, then X, then Y); eulerAngles reads back in [0, 360).
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Quaternion : IEquatable<Quaternion>
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public Vector3 eulerAngles
		{
			get { return ToEuler(this); }
			set { this = Euler(value); }
		}

		public static Quaternion Euler(float x, float y, float z)
		{
			double hx = x * Math.PI / 360.0, hy = y * Math.PI / 360.0, hz = z * Math.PI / 360.0;
			double sx = Math.Sin(hx), cx = Math.Cos(hx);
			double sy = Math.Sin(hy), cy = Math.Cos(hy);
			double sz = Math.Sin(hz), cz = Math.Cos(hz);
			// qY * qX * qZ
			return new Quaternion(
				(float)(cy * sx * cz + sy * cx * sz),
				(float)(sy * cx * cz - cy * sx * sz),
				(float)(cy * cx * sz - sy * sx * cz),
				(float)(cy * cx * cz + sy * sx * sz));
		}

		public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

		static Vector3 ToEuler(Quaternion q)
		{
			double n = Math.Sqrt((double)q.x * q.x + (double)q.y * q.y + (double)q.z * q.z + (double)q.w * q.w);
			if (n < 1e-12) return Vector3.zero;
			double qx = q.x / n, qy = q.y / n, qz = q.z / n, qw = q.w / n;
			// Rotation matrix entries needed for the Y * X * Z decomposition.
			double m00 = 1 - 2 * (qy * qy + qz * qz);
			double m01 = 2 * (qx * qy - qw * qz);
			double m02 = 2 * (qx * qz + qw * qy);
			double m10 = 2 * (qx * qy + qw * qz);
			double m11 = 1 - 2 * (qx * qx + qz * qz);
			double m12 = 2 * (qy * qz - qw * qx);
			double m22 = 1 - 2 * (qx * qx + qy * qy);
			double sx = -m12;
			if (sx > 1) sx = 1;
			if (sx < -1) sx = -1;
			double ex, ey, ez;
			ex = Math.Asin(sx);
			if (Math.Abs(sx) < 0.9999995)
			{
				ey = Math.Atan2(m02, m22);
				ez = Math.Atan2(m10, m11);
			}
			else if (sx > 0)
			{
				// Looking straight down: only y - z is defined; put it all in y.
				ey = Math.Atan2(m01, m00);
				ez = 0;
			}
			else
			{
				ey = Math.Atan2(-m01, m00);
				ez = 0;
			}
			return new Vector3(Wrap360(ex), Wrap360(ey), Wrap360(ez));
		}

		static float Wrap360(double rad)
		{
			double d = rad * 180.0 / Math.PI;
			d %= 360.0;
			if (d <= 0) d += 360.0;
			float f = (float)d;
			if (f >= 360f) f = 0f;
			return f;
		}

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			double m = axis.magnitude;
			if (m < 1e-6) return identity;
			double h = angle * Math.PI / 360.0;
			double s = Math.Sin(h) / m;
			return new Quaternion((float)(axis.x * s), (float)(axis.y * s), (float)(axis.z * s), (float)Math.Cos(h));
		}

		public static Quaternion LookRotation(Vector3 forward)
		{
			return LookRotation(forward, Vector3.up);
		}

		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			Vector3 f = forward.normalized;
			// A zero forward gives identity silently here; Unity also returns identity but logs
			// that the look rotation viewing vector is zero.
			if (f.sqrMagnitude < 1e-12f) return identity;
			Vector3 r = Vector3.Cross(upwards, f);
			if (r.sqrMagnitude < 1e-12f)
			{
				// Up is parallel to forward: turn the shortest way from the z axis.
				return FromToRotation(Vector3.forward, f);
			}
			r.Normalize();
			Vector3 u = Vector3.Cross(f, r);
			return FromBasis(r, u, f);
		}

		// Quaternion for the rotation matrix whose columns are the given right, up and forward axes.
		static Quaternion FromBasis(Vector3 r, Vector3 u, Vector3 f)
		{
			double m00 = r.x, m10 = r.y, m20 = r.z;
			double m01 = u.x, m11 = u.y, m21 = u.z;
			double m02 = f.x, m12 = f.y, m22 = f.z;
			double trace = m00 + m11 + m22;
			double qx, qy, qz, qw;
			if (trace > 0)
			{
				double s = Math.Sqrt(trace + 1.0) * 2;
				qw = 0.25 * s;
				qx = (m21 - m12) / s;
				qy = (m02 - m20) / s;
				qz = (m10 - m01) / s;
			}
			else if (m00 > m11 && m00 > m22)
			{
				double s = Math.Sqrt(1.0 + m00 - m11 - m22) * 2;
				qw = (m21 - m12) / s;
				qx = 0.25 * s;
				qy = (m01 + m10) / s;
				qz = (m02 + m20) / s;
			}
			else if (m11 > m22)
			{
				double s = Math.Sqrt(1.0 + m11 - m00 - m22) * 2;
				qw = (m02 - m20) / s;
				qx = (m01 + m10) / s;
				qy = 0.25 * s;
				qz = (m12 + m21) / s;
			}
			else
			{
				double s = Math.Sqrt(1.0 + m22 - m00 - m11) * 2;
				qw = (m10 - m01) / s;
				qx = (m02 + m20) / s;
				qy = (m12 + m21) / s;
				qz = 0.25 * s;
			}
			return Normalize(new Quaternion((float)qx, (float)qy, (float)qz, (float)qw));
		}

		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
		{
			Vector3 a = fromDirection.normalized;
			Vector3 b = toDirection.normalized;
			if (a.sqrMagnitude < 1e-12f || b.sqrMagnitude < 1e-12f) return identity;
			float d = Vector3.Dot(a, b);
			if (d >= 1f - 1e-6f) return identity;
			if (d <= -1f + 1e-6f)
			{
				// Opposite directions: half a turn about any axis perpendicular to a.
				Vector3 axis = Vector3.Cross(Vector3.right, a);
				if (axis.sqrMagnitude < 1e-6f) axis = Vector3.Cross(Vector3.up, a);
				return AngleAxis(180f, axis);
			}
			Vector3 c = Vector3.Cross(a, b);
			return Normalize(new Quaternion(c.x, c.y, c.z, 1f + d));
		}

		public static Quaternion Inverse(Quaternion q)
		{
			float n = Dot(q, q);
			if (n < 1e-12f) return q;
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

		public static Quaternion Normalize(Quaternion q)
		{
			float m = (float)Math.Sqrt(Dot(q, q));
			if (m < Mathf.Epsilon) return identity;
			return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}

		public static float Angle(Quaternion a, Quaternion b)
		{
			float d = Mathf.Min(Mathf.Abs(Dot(a, b)), 1f);
			return d > 1f - 1e-06f ? 0f : (float)(Math.Acos(d) * 2.0 * 180.0 / Math.PI);
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) { return SlerpUnclamped(a, b, Mathf.Clamp01(t)); }

		public static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t)
		{
			double d = Dot(a, b);
			if (d < 0)
			{
				// Take the short way round.
				b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
				d = -d;
			}
			double wa, wb;
			if (d > 0.9995)
			{
				wa = 1 - t;
				wb = t;
			}
			else
			{
				double th = Math.Acos(Math.Min(d, 1.0));
				double s = Math.Sin(th);
				wa = Math.Sin((1 - t) * th) / s;
				wb = Math.Sin(t * th) / s;
			}
			return Normalize(new Quaternion(
				(float)(a.x * wa + b.x * wb), (float)(a.y * wa + b.y * wb),
				(float)(a.z * wa + b.z * wb), (float)(a.w * wa + b.w * wb)));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			// v + 2w(u x v) + 2u x (u x v), with u the vector part.
			float tx = 2f * (q.y * v.z - q.z * v.y);
			float ty = 2f * (q.z * v.x - q.x * v.z);
			float tz = 2f * (q.x * v.y - q.y * v.x);
			return new Vector3(
				v.x + q.w * tx + (q.y * tz - q.z * ty),
				v.y + q.w * ty + (q.z * tx - q.x * tz),
				v.z + q.w * tz + (q.x * ty - q.y * tx));
		}

		// Unity treats rotations as equal when their dot product is within 1e-6 of one.
		public static bool operator ==(Quaternion a, Quaternion b) { return Dot(a, b) > 1f - 1e-06f; }
		public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }

		public bool Equals(Quaternion o) { return x.Equals(o.x) && y.Equals(o.y) && z.Equals(o.z) && w.Equals(o.w); }
		public override bool Equals(object other) { return other is Quaternion && Equals((Quaternion)other); }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
		}
	}
}
