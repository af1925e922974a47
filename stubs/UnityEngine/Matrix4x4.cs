// Stand-in for the Unity engine: Matrix4x4 (GUI.matrix and transforms).
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>A 4x4 matrix; mRC is row R, column C.</summary>
	public struct Matrix4x4
	{
		public float m00, m10, m20, m30, m01, m11, m21, m31, m02, m12, m22, m32, m03, m13, m23, m33;

		/// <summary>Element at row r, column c (fields are stored column by column).</summary>
		public float this[int row, int column]
		{
			get { return Unsafe.Add(ref m00, Index(row, column)); }
			set { Unsafe.Add(ref m00, Index(row, column)) = value; }
		}

		static int Index(int row, int column)
		{
			if ((uint)row > 3 || (uint)column > 3)
				throw new System.IndexOutOfRangeException("Invalid matrix index!");
			return row + column * 4;
		}

		/// <summary>
		/// This is private here, whereas Unity exposes Matrix4x4.zero publicly.
		/// </summary>
		static Matrix4x4 zero { get { return new Matrix4x4(); } }

		public static Matrix4x4 identity
		{
			get
			{
				Matrix4x4 r = zero;
				r[0, 0] = r[1, 1] = r[2, 2] = r[3, 3] = 1f;
				return r;
			}
		}

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
		{
			Matrix4x4 r = zero;
			for (int i = 0; i < 4; i++)
				for (int j = 0; j < 4; j++)
					r[i, j] = a[i, 0] * b[0, j] + a[i, 1] * b[1, j] + a[i, 2] * b[2, j] + a[i, 3] * b[3, j];
			return r;
		}

		/// <summary>Translation, rotation, then scale as one matrix.</summary>
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Vector3 a = q * new Vector3(s.x, 0f, 0f), b = q * new Vector3(0f, s.y, 0f), c = q * new Vector3(0f, 0f, s.z);
			return new Matrix4x4 { m00 = a.x, m10 = a.y, m20 = a.z, m01 = b.x, m11 = b.y, m21 = b.z, m02 = c.x, m12 = c.y, m22 = c.z,
				m03 = pos.x, m13 = pos.y, m23 = pos.z, m33 = 1f };
		}

		public Vector3 MultiplyPoint3x4(Vector3 p)
		{
			return new Vector3(this[0, 0] * p.x + this[0, 1] * p.y + this[0, 2] * p.z + this[0, 3],
				this[1, 0] * p.x + this[1, 1] * p.y + this[1, 2] * p.z + this[1, 3],
				this[2, 0] * p.x + this[2, 1] * p.y + this[2, 2] * p.z + this[2, 3]);
		}

		/// <summary>The inverse (Gauss-Jordan); zero when singular.</summary>
		public Matrix4x4 inverse
		{
			get
			{
				double[,] a = new double[4, 8];
				for (int i = 0; i < 4; i++)
				{
					for (int j = 0; j < 4; j++)
						a[i, j] = this[i, j];
					a[i, i + 4] = 1;
				}
				for (int c = 0; c < 4; c++)
				{
					int p = c;
					for (int r = c + 1; r < 4; r++)
						if (System.Math.Abs(a[r, c]) > System.Math.Abs(a[p, c]))
							p = r;
					if (System.Math.Abs(a[p, c]) < 1e-12)
						return zero;
					for (int j = 0; j < 8; j++)
					{
						double t = a[c, j]; a[c, j] = a[p, j]; a[p, j] = t;
					}
					double d = a[c, c];
					for (int j = 0; j < 8; j++)
						a[c, j] /= d;
					for (int r = 0; r < 4; r++)
						if (r != c && a[r, c] != 0)
						{
							double f = a[r, c];
							for (int j = 0; j < 8; j++)
								a[r, j] -= f * a[c, j];
						}
				}
				Matrix4x4 inv = zero;
				for (int i = 0; i < 4; i++)
					for (int j = 0; j < 4; j++)
						inv[i, j] = (float)a[i, j + 4];
				return inv;
			}
		}
	}
}
