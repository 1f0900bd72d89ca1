// Stand-in for the engine's Quaternion: rotations with the engine's Euler order (Z, then X, then Y) and conversions. See README.
using System.Xml.Serialization;

namespace UnityEngine
{
	public struct Quaternion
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

		public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

		// Degrees, each in 0..360.
		[XmlIgnore]
		public Vector3 eulerAngles
		{
			get
			{
				float[,] m = ToMatrix(this);
				Vector3 e;
				if (m[1, 2] < 0.999f && m[1, 2] > -0.999f)
				{
					e = new Vector3((float)System.Math.Asin(-m[1, 2]), Mathf.Atan2(m[0, 2], m[2, 2]), Mathf.Atan2(m[1, 0], m[1, 1]));
				}
				else if (m[1, 2] <= -0.999f)
				{
					e = new Vector3(Mathf.PI * 0.5f, Mathf.Atan2(m[0, 1], m[0, 0]), 0f);
				}
				else
				{
					e = new Vector3(-Mathf.PI * 0.5f, Mathf.Atan2(-m[0, 1], m[0, 0]), 0f);
				}
				return new Vector3(MakePositive(e.x * Mathf.Rad2Deg), MakePositive(e.y * Mathf.Rad2Deg), MakePositive(e.z * Mathf.Rad2Deg));
			}
			set
			{
				this = Euler(value);
			}
		}

		public static Quaternion Euler(float x, float y, float z)
		{
			float d = Mathf.Deg2Rad;
			return AxisAngleRad(Vector3.up, y * d) * AxisAngleRad(Vector3.right, x * d) * AxisAngleRad(Vector3.forward, z * d);
		}

		public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

		public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

		public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);

		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			float mag = forward.magnitude;
			if (mag < 1E-05f)
			{
				Debug.Log("Look rotation viewing vector is zero");
				return identity;
			}
			Vector3 zAxis = forward / mag;
			Vector3 xAxis = Vector3.Cross(upwards, zAxis);
			float xMag = xAxis.magnitude;
			if (xMag < 1E-05f)
			{
				// Forward parallel to up: the engine falls back to the turn from +Z.
				return FromToRotation(Vector3.forward, zAxis);
			}
			xAxis /= xMag;
			Vector3 yAxis = Vector3.Cross(zAxis, xAxis);
			return FromMatrix(new float[,] { { xAxis.x, yAxis.x, zAxis.x }, { xAxis.y, yAxis.y, zAxis.y }, { xAxis.z, yAxis.z, zAxis.z } });
		}

		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
		{
			float fromMag = fromDirection.magnitude;
			float toMag = toDirection.magnitude;
			if (fromMag < 1E-05f || toMag < 1E-05f)
			{
				return identity;
			}
			Vector3 f = fromDirection / fromMag;
			Vector3 t = toDirection / toMag;
			Vector3 v = Vector3.Cross(f, t);
			float e = Vector3.Dot(f, t);
			if (e > 1f - 1E-06f)
			{
				return identity;
			}
			if (e < -1f + 1E-06f)
			{
				// Half turn about an axis perpendicular to "from".
				Vector3 left = new Vector3(0f, f.z, -f.y);
				if (left.sqrMagnitude < 1E-06f)
				{
					left = new Vector3(-f.z, 0f, f.x);
				}
				Vector3 u = Vector3.Cross(left.normalized, f);
				return FromMatrix(new float[,]
				{
					{ 2f * u.x * u.x - 1f, 2f * u.x * u.y, 2f * u.x * u.z },
					{ 2f * u.y * u.x, 2f * u.y * u.y - 1f, 2f * u.y * u.z },
					{ 2f * u.z * u.x, 2f * u.z * u.y, 2f * u.z * u.z - 1f }
				});
			}
			float h = (1f - e) / Vector3.Dot(v, v);
			return FromMatrix(new float[,]
			{
				{ e + h * v.x * v.x, h * v.x * v.y - v.z, h * v.x * v.z + v.y },
				{ h * v.x * v.y + v.z, e + h * v.y * v.y, h * v.y * v.z - v.x },
				{ h * v.x * v.z - v.y, h * v.y * v.z + v.x, e + h * v.z * v.z }
			});
		}

		// Shortest way, t clamped, result normalised.
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			if (Dot(a, b) < 0f)
			{
				b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
			}
			return Normalize(new Quaternion(a.x + t * (b.x - a.x), a.y + t * (b.y - a.y), a.z + t * (b.z - a.z), a.w + t * (b.w - a.w)));
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			float dot = Dot(a, b);
			if (dot < 0f)
			{
				dot = -dot;
				b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
			}
			if (dot >= 0.95f)
			{
				return Lerp(a, b, t);
			}
			float angle = Mathf.Acos(dot);
			float inv = 1f / Mathf.Sin(angle);
			float sa = Mathf.Sin(angle * (1f - t));
			float sb = Mathf.Sin(angle * t);
			return new Quaternion((a.x * sa + b.x * sb) * inv, (a.y * sa + b.y * sb) * inv, (a.z * sa + b.z * sb) * inv, (a.w * sa + b.w * sb) * inv);
		}

		public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
		{
			return new Quaternion(
				lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
				lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
				lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
				lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 p)
		{
			float x2 = q.x * 2f, y2 = q.y * 2f, z2 = q.z * 2f;
			float xx = q.x * x2, yy = q.y * y2, zz = q.z * z2;
			float xy = q.x * y2, xz = q.x * z2, yz = q.y * z2;
			float wx = q.w * x2, wy = q.w * y2, wz = q.w * z2;
			return new Vector3(
				(1f - (yy + zz)) * p.x + (xy - wz) * p.y + (xz + wy) * p.z,
				(xy + wz) * p.x + (1f - (xx + zz)) * p.y + (yz - wx) * p.z,
				(xz - wy) * p.x + (yz + wx) * p.y + (1f - (xx + yy)) * p.z);
		}

		internal static Quaternion AxisAngleRad(Vector3 axis, float radians)
		{
			float s = Mathf.Sin(radians * 0.5f);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, Mathf.Cos(radians * 0.5f));
		}

		private static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

		private static Quaternion Normalize(Quaternion q)
		{
			float mag = Mathf.Sqrt(Dot(q, q));
			return new Quaternion(q.x / mag, q.y / mag, q.z / mag, q.w / mag);
		}

		private static float MakePositive(float degrees)
		{
			const float negativeFlip = -0.0001f * Mathf.Rad2Deg;
			return degrees < negativeFlip ? degrees + 360f : (degrees > 360f + negativeFlip ? degrees - 360f : degrees);
		}

		// Rotation matrix m[row, column] acting on column vectors.
		private static float[,] ToMatrix(Quaternion q)
		{
			float x2 = q.x * 2f, y2 = q.y * 2f, z2 = q.z * 2f;
			float xx = q.x * x2, yy = q.y * y2, zz = q.z * z2;
			float xy = q.x * y2, xz = q.x * z2, yz = q.y * z2;
			float wx = q.w * x2, wy = q.w * y2, wz = q.w * z2;
			return new float[,]
			{
				{ 1f - (yy + zz), xy - wz, xz + wy },
				{ xy + wz, 1f - (xx + zz), yz - wx },
				{ xz - wy, yz + wx, 1f - (xx + yy) }
			};
		}

		private static Quaternion FromMatrix(float[,] m)
		{
			float trace = m[0, 0] + m[1, 1] + m[2, 2];
			float[] q = new float[4];
			if (trace > 0f)
			{
				float root = Mathf.Sqrt(trace + 1f);
				q[3] = 0.5f * root;
				root = 0.5f / root;
				q[0] = (m[2, 1] - m[1, 2]) * root;
				q[1] = (m[0, 2] - m[2, 0]) * root;
				q[2] = (m[1, 0] - m[0, 1]) * root;
			}
			else
			{
				int i = 0;
				if (m[1, 1] > m[0, 0])
				{
					i = 1;
				}
				if (m[2, 2] > m[i, i])
				{
					i = 2;
				}
				int j = (i + 1) % 3;
				int k = (j + 1) % 3;
				float root = Mathf.Sqrt(m[i, i] - m[j, j] - m[k, k] + 1f);
				q[i] = 0.5f * root;
				root = 0.5f / root;
				q[3] = (m[k, j] - m[j, k]) * root;
				q[j] = (m[j, i] + m[i, j]) * root;
				q[k] = (m[k, i] + m[i, k]) * root;
			}
			return Normalize(new Quaternion(q[0], q[1], q[2], q[3]));
		}

		public override string ToString() => Mathf.Format("({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
	}
}
