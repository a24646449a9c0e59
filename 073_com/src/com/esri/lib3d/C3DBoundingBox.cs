/*
 * Tracks an axis-aligned bounding box as six floats: the three minimum coordinates, then the three
 * maximum coordinates. The box grows one point at a time. Every Add overload ends in the
 * three-float Add, which widens the box and marks it valid, so other boxes, flat coordinate
 * arrays, vectors and vertex arrays all take the same path. The center, extent and min/max
 * accessors read that one array, and Intersects and Equals compare two boxes slot by slot.
 */
using System;
namespace com.esri.lib3d
{
	using Vector3Df = com.esri.math.Vector3Df;

    internal sealed class C3DBoundingBox
	{
		/// <summary>
		/// Stays false until a point is added, so an empty box can be told apart from one that
		/// holds real values; Add(C3DBoundingBox) skips a box that is still false.
		/// </summary>
		private bool valid = false;
		/// <summary>
		/// Starts inverted, with min at float.MaxValue and max at float.MinValue (the most negative
		/// float), so the first added point replaces every slot.
		/// </summary>
		internal float[] extent = new float[]{float.MaxValue, float.MaxValue, float.MaxValue, float.MinValue, float.MinValue, float.MinValue};

		internal C3DBoundingBox()
		{
		}

		internal C3DBoundingBox(System.Numerics.Vector3[] vertices)
		{
			// A null array leaves the box empty and not valid.
			if (vertices == null)
			{
				return;
			}
			foreach (System.Numerics.Vector3 vertex in vertices)
			{
				Add(vertex.X, vertex.Y, vertex.Z);
			}
		}

		internal void Add(C3DBoundingBox boundingBox)
		{
			if (boundingBox == null || !boundingBox.valid)
			{
				return;
			}
			// The other box's six-value array is read as two points, its min corner and then its
			// max corner, which is enough to cover it.
			Add(boundingBox.extent);
		}

		internal void Add(Vector3Df vertex)
		{
			Add(vertex.c[0], vertex.c[1], vertex.c[2]);
		}

		internal void Add(float[] vertices)
		{
			if (vertices == null)
			{
				return;
			}
			// Rounds the length down to a multiple of three so a trailing partial triple is
			// ignored; for 7 floats, len is 6 and two points are added.
			int len = vertices.Length / 3 * 3;
			for (int i = 0; i < len; i += 3)
			{
				Add(vertices[i], vertices[i + 1], vertices[i + 2]);
			}
		}

		internal void Add(float x, float y, float z)
		{
			extent[0] = SafeMin(extent[0], x);
			extent[1] = SafeMin(extent[1], y);
			extent[2] = SafeMin(extent[2], z);

			extent[3] = SafeMax(extent[3], x);
			extent[4] = SafeMax(extent[4], y);
			extent[5] = SafeMax(extent[5], z);

			// Set even when x, y and z are all NaN, since SafeMin and SafeMax then keep the old
			// values.
			valid = true;
		}

		private static float SafeMin(float a, float b)
		{
			// A NaN b is ignored and a is kept, because Math.Min would return NaN and every later
			// comparison would keep it.
			return float.IsNaN(b) == false ? Math.Min(a, b) : a;
		}

		private static float SafeMax(float a, float b)
		{
			return float.IsNaN(b) == false ? Math.Max(a, b) : a;
		}

		internal Vector3Df GetMin(Vector3Df t)
		{
			// Fills and returns the caller's vector instead of allocating one; GetMax does the
			// same with the max corner.
			return t.Set(extent[0], extent[1], extent[2]);
		}

		internal Vector3Df GetMax(Vector3Df t)
		{
			return t.Set(extent[3], extent[4], extent[5]);
		}

		internal bool IsValid
		{
			get
			{
				return valid;
			}
		}


		internal Vector3Df Center
		{
			get
			{
				return new Vector3Df(CenterX, CenterY, CenterZ);
			}
		}


		internal float CenterX
		{
			get
			{
				// Minimum plus half the width; for min 2 and max 6, ExtentX is 4 and the center is
				// 4.
				return extent[0] + ExtentX / 2;
			}
		}


		internal float CenterY
		{
			get
			{
				return extent[1] + ExtentY / 2;
			}
		}


		internal float CenterZ
		{
			get
			{
				return extent[2] + ExtentZ / 2;
			}
		}


		internal float ExtentX
		{
			get
			{
				return extent[3] - extent[0];
			}
		}


		internal float ExtentY
		{
			get
			{
				return extent[4] - extent[1];
			}
		}


		internal float ExtentZ
		{
			get
			{
				return extent[5] - extent[2];
			}
		}


		internal float MinX
		{
			get
			{
				return extent[0];
			}
		}


		internal float MinY
		{
			get
			{
				return extent[1];
			}
		}


		internal float MinZ
		{
			get
			{
				return extent[2];
			}
		}


		internal float MaxX
		{
			get
			{
				return extent[3];
			}
		}


		internal float MaxY
		{
			get
			{
				return extent[4];
			}
		}


		internal float MaxZ
		{
			get
			{
				return extent[5];
			}
		}

		internal bool Intersects(C3DBoundingBox bb)
		{
			// The boxes are apart only if, on some axis, one lies wholly past the other; both
			// tests are strict, so boxes whose faces just touch count as intersecting.
			for (int i = 0; i < 3; i++)
			{
				if (extent[i] > bb.extent[3 + i])
				{
					return false;
				}
				if (extent[3 + i] < bb.extent[i])
				{
					return false;
				}
			}
			return true;
		}

		public override int GetHashCode()
		{
			return extent[0].GetHashCode() ^ extent[1].GetHashCode() ^ extent[2].GetHashCode() ^ extent[3].GetHashCode() ^ extent[4].GetHashCode() ^ extent[5].GetHashCode();
		}
		public override bool Equals(object other)
		{
			if (other is C3DBoundingBox)
			{
				C3DBoundingBox o = (C3DBoundingBox)other;
				// A tolerance of zero means every slot must match exactly.
				return Equals(o, 0.0f);
			}
			return false;
		}

		internal bool Equals(C3DBoundingBox other, float error)
		{
			// Each of the six slots must differ by at most error; with error 0.5, a min x of 1.0
			// matches 1.4 but not 1.6.
			return (Math.Abs(extent[0] - other.extent[0]) <= error) && (Math.Abs(extent[1] - other.extent[1]) <= error) && (Math.Abs(extent[2] - other.extent[2]) <= error) && (Math.Abs(extent[3] - other.extent[3]) <= error) && (Math.Abs(extent[4] - other.extent[4]) <= error) && (Math.Abs(extent[5] - other.extent[5]) <= error);
		}
	}
}
