// Stand-in for UnityEngine.Quaternion (engine maths): a unit rotation in the engine's left-handed space.
// Euler(x, y, z) turns about z, then x, then y (world axes), all in degrees; eulerAngles gives them back in [0, 360).
using System;

namespace UnityEngine
{
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		private Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity
		{
			get { return new Quaternion(0f, 0f, 0f, 1f); }
		}

		public static Quaternion Euler(Vector3 euler)
		{
			return AxisRotation(0f, 1f, 0f, euler.y) * AxisRotation(1f, 0f, 0f, euler.x) * AxisRotation(0f, 0f, 1f, euler.z);
		}

		// A turn of the given degrees about a unit axis.
		private static Quaternion AxisRotation(float ax, float ay, float az, float degrees)
		{
			double half = degrees * Mathf.Deg2Rad * 0.5;
			float s = (float)Math.Sin(half);
			return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
		}

		public Vector3 eulerAngles
		{
			get
			{
				// Entries of the rotation matrix R = Ry * Rx * Rz; m12 = -sin(ex), |(m02, m22)| = cos(ex).
				double qx = x, qy = y, qz = z, qw = w;
				double m02 = 2.0 * (qx * qz + qw * qy);
				double m12 = 2.0 * (qy * qz - qw * qx);
				double m22 = 1.0 - 2.0 * (qx * qx + qy * qy);
				double cosX = Math.Sqrt(m02 * m02 + m22 * m22);
				double ex = Math.Atan2(-m12, cosX);
				double ey, ez;
				if (cosX > 1e-3)
				{
					ey = Math.Atan2(m02, m22);
					ez = Math.Atan2(2.0 * (qx * qy + qw * qz), 1.0 - 2.0 * (qx * qx + qz * qz));
				}
				else
				{
					// Gimbal lock (ex = +-90): z folds into y.
					ey = Math.Atan2(-2.0 * (qx * qz - qw * qy), 1.0 - 2.0 * (qy * qy + qz * qz));
					ez = 0.0;
				}
				return new Vector3(Wrap360(ex), Wrap360(ey), Wrap360(ez));
			}
		}

		private static float Wrap360(double radians)
		{
			float deg = (float)(radians * (180.0 / Math.PI)) % 360f;
			if (deg < 0f)
			{
				deg += 360f;
			}
			return deg >= 360f ? 0f : deg + 0f;
		}

		public static Quaternion Inverse(Quaternion rotation)
		{
			return new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w);
		}

		public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
		{
			return new Quaternion(
				lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
				lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
				lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
				lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
		}

		public static Vector3 operator *(Quaternion rotation, Vector3 point)
		{
			// v + 2w(q x v) + 2 q x (q x v), with q the vector part.
			float tx = 2f * (rotation.y * point.z - rotation.z * point.y);
			float ty = 2f * (rotation.z * point.x - rotation.x * point.z);
			float tz = 2f * (rotation.x * point.y - rotation.y * point.x);
			return new Vector3(
				point.x + rotation.w * tx + rotation.y * tz - rotation.z * ty,
				point.y + rotation.w * ty + rotation.z * tx - rotation.x * tz,
				point.z + rotation.w * tz + rotation.x * ty - rotation.y * tx);
		}
	}
}
