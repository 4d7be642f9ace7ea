// Stand-in for Unity's Quaternion: plain maths, only what the game calls.
using System;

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

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		// v' = v + 2w (u x v) + 2 u x (u x v), with u the vector part.
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(u, v) * 2f;
			return v + t * q.w + Vector3.Cross(u, t);
		}

		public static Quaternion Inverse(Quaternion q)
		{
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			if (n <= 0f)
			{
				return identity;
			}
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		// Angles in degrees; rotation about Z first, then X, then Y.
		public static Quaternion Euler(float x, float y, float z)
		{
			float hx = x * Mathf.Deg2Rad * 0.5f;
			float hy = y * Mathf.Deg2Rad * 0.5f;
			float hz = z * Mathf.Deg2Rad * 0.5f;
			Quaternion qx = new Quaternion(MathF.Sin(hx), 0f, 0f, MathF.Cos(hx));
			Quaternion qy = new Quaternion(0f, MathF.Sin(hy), 0f, MathF.Cos(hy));
			Quaternion qz = new Quaternion(0f, 0f, MathF.Sin(hz), MathF.Cos(hz));
			return qy * qx * qz;
		}

		public static Quaternion Euler(Vector3 euler)
		{
			return Euler(euler.x, euler.y, euler.z);
		}

		// Forward = (sin y cos x, -sin x, cos y cos x) for Euler(x, y, 0).
		// With M = Ry Rx Rz: m12 = -sin x, (m02, m22) = cos x (sin y, cos y), (m10, m11) = cos x (sin z, cos z).
		public Vector3 eulerAngles
		{
			get
			{
				double qx = x, qy = y, qz = z, qw = w;
				double n = qx * qx + qy * qy + qz * qz + qw * qw;
				if (n <= 0.0)
				{
					return Vector3.zero;
				}
				double s = 2.0 / n;
				double m00 = 1.0 - s * (qy * qy + qz * qz);
				double m01 = s * (qx * qy - qw * qz);
				double m02 = s * (qx * qz + qw * qy);
				double m10 = s * (qx * qy + qw * qz);
				double m11 = 1.0 - s * (qx * qx + qz * qz);
				double m12 = s * (qy * qz - qw * qx);
				double m22 = 1.0 - s * (qx * qx + qy * qy);
				double ax, ay, az;
				if (m12 < -0.999999)
				{
					// x = +90: m00 = cos(y - z), m01 = sin(y - z); put it all in y.
					ax = Math.PI / 2.0;
					ay = Math.Atan2(m01, m00);
					az = 0.0;
				}
				else if (m12 > 0.999999)
				{
					// x = -90: m00 = cos(y + z), m01 = -sin(y + z).
					ax = -Math.PI / 2.0;
					ay = Math.Atan2(-m01, m00);
					az = 0.0;
				}
				else
				{
					ax = Math.Asin(-m12);
					ay = Math.Atan2(m02, m22);
					az = Math.Atan2(m10, m11);
				}
				return new Vector3(WrapDegrees(ax), WrapDegrees(ay), WrapDegrees(az));
			}
		}

		private static float WrapDegrees(double radians)
		{
			double d = radians * (180.0 / Math.PI) % 360.0;
			if (d < 0.0)
			{
				d += 360.0;
			}
			float f = (float)d;
			return f >= 360f ? 0f : f;
		}
	}
}
