// Stand-in for UnityEngine.Rect and Matrix4x4: plain screen rectangles and 4x4 matrices.
using System;

namespace UnityEngine
{
	public struct Rect
	{
		public float x { get; set; }
		public float y { get; set; }
		public float width { get; set; }
		public float height { get; set; }

		public Rect(float left, float top, float width, float height) : this()
		{
			x = left;
			y = top;
			this.width = width;
			this.height = height;
		}

		public bool Contains(Vector2 point) { return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height; }

		public static bool operator ==(Rect lhs, Rect rhs) { return lhs.x == rhs.x && lhs.y == rhs.y && lhs.width == rhs.width && lhs.height == rhs.height; }
		public static bool operator !=(Rect lhs, Rect rhs) { return !(lhs == rhs); }

		public override bool Equals(object other) { return other is Rect && this == (Rect)other; }
		public override int GetHashCode() { return HashCode.Combine(x, y, width, height); }
		public override string ToString() { return string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height); }
	}

	public struct Matrix4x4
	{
		public float m00, m01, m02, m03;
		public float m10, m11, m12, m13;
		public float m20, m21, m22, m23;
		public float m30, m31, m32, m33;

		public float this[int row, int column]
		{
			get
			{
				switch (row * 4 + column)
				{
					case 0: return m00; case 1: return m01; case 2: return m02; case 3: return m03; case 4: return m10; case 5: return m11; case 6: return m12; case 7: return m13; case 8: return m20; case 9: return m21; case 10: return m22; case 11: return m23; case 12: return m30; case 13: return m31; case 14: return m32; case 15: return m33;
					default: throw new IndexOutOfRangeException();
				}
			}
			set
			{
				switch (row * 4 + column)
				{
					case 0: m00 = value; break; case 1: m01 = value; break; case 2: m02 = value; break; case 3: m03 = value; break; case 4: m10 = value; break; case 5: m11 = value; break; case 6: m12 = value; break; case 7: m13 = value; break; case 8: m20 = value; break; case 9: m21 = value; break; case 10: m22 = value; break; case 11: m23 = value; break; case 12: m30 = value; break; case 13: m31 = value; break; case 14: m32 = value; break; case 15: m33 = value; break;
					default: throw new IndexOutOfRangeException();
				}
			}
		}

		public static Matrix4x4 identity
		{
			get
			{
				Matrix4x4 r = new Matrix4x4();
				r[0, 0] = r[1, 1] = r[2, 2] = r[3, 3] = 1f;
				return r;
			}
		}

		/// <summary>Translation, rotation and scale in one matrix.</summary>
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Matrix4x4 r = identity;
			Vector3 cx = q * new Vector3(s.x, 0f, 0f), cy = q * new Vector3(0f, s.y, 0f), cz = q * new Vector3(0f, 0f, s.z);
			for (int row = 0; row < 3; row++)
			{
				r[row, 0] = cx[row];
				r[row, 1] = cy[row];
				r[row, 2] = cz[row];
				r[row, 3] = pos[row];
			}
			return r;
		}

		/// <summary>The inverse matrix (Gauss-Jordan); all zeros when the matrix has none.</summary>
		public Matrix4x4 inverse
		{
			get
			{
				Matrix4x4 a = this, r = identity;
				for (int column = 0; column < 4; column++)
				{
					int pivot = column;
					for (int row = column + 1; row < 4; row++)
						if (Math.Abs(a[row, column]) > Math.Abs(a[pivot, column]))
							pivot = row;
					if (Math.Abs(a[pivot, column]) < 1e-12f)
						return new Matrix4x4();
					for (int k = 0; k < 4; k++)
					{
						float swap = a[column, k]; a[column, k] = a[pivot, k]; a[pivot, k] = swap;
						swap = r[column, k]; r[column, k] = r[pivot, k]; r[pivot, k] = swap;
					}
					float scale = 1f / a[column, column];
					for (int k = 0; k < 4; k++)
					{
						a[column, k] *= scale;
						r[column, k] *= scale;
					}
					for (int row = 0; row < 4; row++)
					{
						float factor = a[row, column];
						if (row == column || factor == 0f)
							continue;
						for (int k = 0; k < 4; k++)
						{
							a[row, k] -= factor * a[column, k];
							r[row, k] -= factor * r[column, k];
						}
					}
				}
				return r;
			}
		}

		public Vector3 MultiplyPoint3x4(Vector3 p)
		{
			Vector3 r = Vector3.zero;
			for (int row = 0; row < 3; row++)
				r[row] = this[row, 0] * p.x + this[row, 1] * p.y + this[row, 2] * p.z + this[row, 3];
			return r;
		}

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
		{
			Matrix4x4 r = new Matrix4x4();
			for (int row = 0; row < 4; row++)
				for (int column = 0; column < 4; column++)
				{
					float sum = 0f;
					for (int k = 0; k < 4; k++)
						sum += a[row, k] * b[k, column];
					r[row, column] = sum;
				}
			return r;
		}
	}
}
