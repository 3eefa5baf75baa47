// Stand-in for UnityEngine.Matrix4x4 (engine maths): a 4x4 matrix acting on column vectors, indexed
// [row, column], with the translate-rotate-scale build, products, inverse and point transforms.
using System;

namespace UnityEngine
{
	public struct Matrix4x4
	{
		/// <summary>
		/// Unity's matrix has public fields m00 to m33; these are private, so outside code reaches
		/// the entries only through the [row, column] indexer.
		/// </summary>
		private float _m00, _m10, _m20, _m30;
		private float _m01, _m11, _m21, _m31;
		private float _m02, _m12, _m22, _m32;
		private float _m03, _m13, _m23, _m33;

		public float this[int row, int column]
		{
			get { return this[row + column * 4]; }
			set { this[row + column * 4] = value; }
		}

		// Column-major index, as the engine stores it.
		private float this[int index]
		{
			// Unity's single-index accessor is public; here it is private, so callers outside the
			// struct cannot use a flat index.
			get
			{
				switch (index)
				{
					case 0: return _m00;
					case 1: return _m10;
					case 2: return _m20;
					case 3: return _m30;
					case 4: return _m01;
					case 5: return _m11;
					case 6: return _m21;
					case 7: return _m31;
					case 8: return _m02;
					case 9: return _m12;
					case 10: return _m22;
					case 11: return _m32;
					case 12: return _m03;
					case 13: return _m13;
					case 14: return _m23;
					case 15: return _m33;
					default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
			set
			{
				switch (index)
				{
					case 0: _m00 = value; break;
					case 1: _m10 = value; break;
					case 2: _m20 = value; break;
					case 3: _m30 = value; break;
					case 4: _m01 = value; break;
					case 5: _m11 = value; break;
					case 6: _m21 = value; break;
					case 7: _m31 = value; break;
					case 8: _m02 = value; break;
					case 9: _m12 = value; break;
					case 10: _m22 = value; break;
					case 11: _m32 = value; break;
					case 12: _m03 = value; break;
					case 13: _m13 = value; break;
					case 14: _m23 = value; break;
					case 15: _m33 = value; break;
					default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
		}

		public static Matrix4x4 identity
		{
			get
			{
				Matrix4x4 m = new Matrix4x4();
				m._m00 = 1f;
				m._m11 = 1f;
				m._m22 = 1f;
				m._m33 = 1f;
				return m;
			}
		}

		// Scales, then rotates, then translates.
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Vector3 cx = q * new Vector3(s.x, 0f, 0f);
			Vector3 cy = q * new Vector3(0f, s.y, 0f);
			Vector3 cz = q * new Vector3(0f, 0f, s.z);
			Matrix4x4 m = identity;
			m._m00 = cx.x; m._m10 = cx.y; m._m20 = cx.z;
			m._m01 = cy.x; m._m11 = cy.y; m._m21 = cy.z;
			m._m02 = cz.x; m._m12 = cz.y; m._m22 = cz.z;
			m._m03 = pos.x; m._m13 = pos.y; m._m23 = pos.z;
			return m;
		}

		public static Matrix4x4 operator *(Matrix4x4 lhs, Matrix4x4 rhs)
		{
			Matrix4x4 m = new Matrix4x4();
			for (int r = 0; r < 4; r++)
			{
				for (int c = 0; c < 4; c++)
				{
					m[r, c] = lhs[r, 0] * rhs[0, c] + lhs[r, 1] * rhs[1, c] + lhs[r, 2] * rhs[2, c] + lhs[r, 3] * rhs[3, c];
				}
			}
			return m;
		}

		public static Vector4 operator *(Matrix4x4 lhs, Vector4 v)
		{
			return new Vector4(
				lhs._m00 * v.x + lhs._m01 * v.y + lhs._m02 * v.z + lhs._m03 * v.w,
				lhs._m10 * v.x + lhs._m11 * v.y + lhs._m12 * v.z + lhs._m13 * v.w,
				lhs._m20 * v.x + lhs._m21 * v.y + lhs._m22 * v.z + lhs._m23 * v.w,
				lhs._m30 * v.x + lhs._m31 * v.y + lhs._m32 * v.z + lhs._m33 * v.w);
		}

		// The point with w = 1, for affine matrices (the bottom row is ignored).
		public Vector3 MultiplyPoint3x4(Vector3 v)
		{
			return new Vector3(
				_m00 * v.x + _m01 * v.y + _m02 * v.z + _m03,
				_m10 * v.x + _m11 * v.y + _m12 * v.z + _m13,
				_m20 * v.x + _m21 * v.y + _m22 * v.z + _m23);
		}

		// The general inverse by cofactors; a singular matrix gives the zero matrix.
		public Matrix4x4 inverse
		{
			get
			{
				float[] a = new float[16];
				for (int i = 0; i < 16; i++)
				{
					a[i] = this[i];
				}
				float[] inv = new float[16];
				inv[0] = a[5] * a[10] * a[15] - a[5] * a[11] * a[14] - a[9] * a[6] * a[15] + a[9] * a[7] * a[14] + a[13] * a[6] * a[11] - a[13] * a[7] * a[10];
				inv[4] = -a[4] * a[10] * a[15] + a[4] * a[11] * a[14] + a[8] * a[6] * a[15] - a[8] * a[7] * a[14] - a[12] * a[6] * a[11] + a[12] * a[7] * a[10];
				inv[8] = a[4] * a[9] * a[15] - a[4] * a[11] * a[13] - a[8] * a[5] * a[15] + a[8] * a[7] * a[13] + a[12] * a[5] * a[11] - a[12] * a[7] * a[9];
				inv[12] = -a[4] * a[9] * a[14] + a[4] * a[10] * a[13] + a[8] * a[5] * a[14] - a[8] * a[6] * a[13] - a[12] * a[5] * a[10] + a[12] * a[6] * a[9];
				inv[1] = -a[1] * a[10] * a[15] + a[1] * a[11] * a[14] + a[9] * a[2] * a[15] - a[9] * a[3] * a[14] - a[13] * a[2] * a[11] + a[13] * a[3] * a[10];
				inv[5] = a[0] * a[10] * a[15] - a[0] * a[11] * a[14] - a[8] * a[2] * a[15] + a[8] * a[3] * a[14] + a[12] * a[2] * a[11] - a[12] * a[3] * a[10];
				inv[9] = -a[0] * a[9] * a[15] + a[0] * a[11] * a[13] + a[8] * a[1] * a[15] - a[8] * a[3] * a[13] - a[12] * a[1] * a[11] + a[12] * a[3] * a[9];
				inv[13] = a[0] * a[9] * a[14] - a[0] * a[10] * a[13] - a[8] * a[1] * a[14] + a[8] * a[2] * a[13] + a[12] * a[1] * a[10] - a[12] * a[2] * a[9];
				inv[2] = a[1] * a[6] * a[15] - a[1] * a[7] * a[14] - a[5] * a[2] * a[15] + a[5] * a[3] * a[14] + a[13] * a[2] * a[7] - a[13] * a[3] * a[6];
				inv[6] = -a[0] * a[6] * a[15] + a[0] * a[7] * a[14] + a[4] * a[2] * a[15] - a[4] * a[3] * a[14] - a[12] * a[2] * a[7] + a[12] * a[3] * a[6];
				inv[10] = a[0] * a[5] * a[15] - a[0] * a[7] * a[13] - a[4] * a[1] * a[15] + a[4] * a[3] * a[13] + a[12] * a[1] * a[7] - a[12] * a[3] * a[5];
				inv[14] = -a[0] * a[5] * a[14] + a[0] * a[6] * a[13] + a[4] * a[1] * a[14] - a[4] * a[2] * a[13] - a[12] * a[1] * a[6] + a[12] * a[2] * a[5];
				inv[3] = -a[1] * a[6] * a[11] + a[1] * a[7] * a[10] + a[5] * a[2] * a[11] - a[5] * a[3] * a[10] - a[9] * a[2] * a[7] + a[9] * a[3] * a[6];
				inv[7] = a[0] * a[6] * a[11] - a[0] * a[7] * a[10] - a[4] * a[2] * a[11] + a[4] * a[3] * a[10] + a[8] * a[2] * a[7] - a[8] * a[3] * a[6];
				inv[11] = -a[0] * a[5] * a[11] + a[0] * a[7] * a[9] + a[4] * a[1] * a[11] - a[4] * a[3] * a[9] - a[8] * a[1] * a[7] + a[8] * a[3] * a[5];
				inv[15] = a[0] * a[5] * a[10] - a[0] * a[6] * a[9] - a[4] * a[1] * a[10] + a[4] * a[2] * a[9] + a[8] * a[1] * a[6] - a[8] * a[2] * a[5];
				float det = a[0] * inv[0] + a[1] * inv[4] + a[2] * inv[8] + a[3] * inv[12];
				Matrix4x4 m = new Matrix4x4();
				if (det == 0f)
				{
					return m;
				}
				for (int i = 0; i < 16; i++)
				{
					m[i] = inv[i] / det;
				}
				return m;
			}
		}
	}
}
