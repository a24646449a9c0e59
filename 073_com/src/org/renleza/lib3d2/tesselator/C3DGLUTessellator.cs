namespace org.renleza.lib3d2.tesselator
{
	using global::System;
	using global::System.Collections.Generic;

	/// <summary>
	/// Triangulates one polygon face, with holes, lying in the plane given by its normal. The
	/// outline is projected onto the plane, each hole is joined to the outline by a bridge to its
	/// nearest outline corner, and the result is cut into triangles by ear clipping. Triangle
	/// corners are vertex (and texture coordinate) indices of the shape; corners added by the
	/// tessellator would be negative, -(n + 1) for entry n of addVertices.
	/// </summary>
	internal static class C3DGLUTessellator
	{
		internal sealed class Result
		{
			internal int[] indices;

			internal float[] addVertices;

			internal int[] indicesTexCoords;

			internal float[] addTexCoords;
		}

		/// <summary>Triangulates one polygon given as its vertex positions in order.</summary>
		internal static Result tessellate(float[] polygon, float[] normal)
		{
			int n = polygon.Length / 3;
			int[] order = new int[n];
			for (int i = 0; i < n; i++)
			{
				order[i] = i;
			}
			return tessellate(polygon, order, 0, n, null, normal, null, null);
		}

		internal static Result tessellate(float[] vertices, int[] vertexIndices, int start, int end, int[] holesStartEnd, float[] normal)
		{
			return tessellate(vertices, vertexIndices, start, end, holesStartEnd, normal, null, null);
		}

		internal static Result tessellate(float[] vertices, int[] vertexIndices, int start, int end, int[] holesStartEnd, float[] normal, float[] texCoords, int[] texIndices)
		{
			// Project by dropping the normal's largest axis; the other two keep the orientation.
			int drop = Math.Abs(normal[0]) > Math.Abs(normal[1]) ? (Math.Abs(normal[0]) > Math.Abs(normal[2]) ? 0 : 2) : (Math.Abs(normal[1]) > Math.Abs(normal[2]) ? 1 : 2);
			int ax = drop == 0 ? 1 : 0, ay = drop == 2 ? 1 : 2;
			if (normal[drop] < 0f)
			{
				(ax, ay) = (ay, ax);
			}
			float X(int pos) => vertices[3 * vertexIndices[pos] + ax];
			float Y(int pos) => vertices[3 * vertexIndices[pos] + ay];

			var ring = new List<int>();
			for (int i = start; i < end; i++)
			{
				ring.Add(i);
			}
			if (SignedArea(ring, X, Y) < 0f)
			{
				ring.Reverse();
			}
			for (int h = 0; holesStartEnd != null && h + 1 < holesStartEnd.Length; h += 2)
			{
				var hole = new List<int>();
				for (int i = holesStartEnd[h]; i < holesStartEnd[h + 1]; i++)
				{
					hole.Add(i);
				}
				if (hole.Count < 3)
				{
					continue;
				}
				if (SignedArea(hole, X, Y) > 0f)
				{
					hole.Reverse();
				}
				Bridge(ring, hole, X, Y);
			}

			List<int> tris = Clip(ring, X, Y);
			bool reversed = SignedArea(Outline(start, end), X, Y) < 0f;
			var result = new Result { indices = new int[tris.Count], addVertices = new float[0] };
			if (texIndices != null)
			{
				result.indicesTexCoords = new int[tris.Count];
				result.addTexCoords = new float[0];
			}
			for (int t = 0; t < tris.Count; t += 3)
			{
				for (int k = 0; k < 3; k++)
				{
					// Keep the winding of the input outline.
					int pos = tris[t + (reversed ? 2 - k : k)];
					result.indices[t + k] = vertexIndices[pos];
					if (texIndices != null)
					{
						result.indicesTexCoords[t + k] = texIndices[pos];
					}
				}
			}
			return result;
		}

		internal static void getTessVertex(int index, float[] vertices, float[] addVertices, float[] result)
		{
			copy(index, vertices, addVertices, result, 3);
		}

		internal static void getTessTexCoord(int index, float[] texCoords, float[] addTexCoords, float[] result)
		{
			copy(index, texCoords, addTexCoords, result, 2);
		}

		private static void copy(int index, float[] values, float[] added, float[] result, int size)
		{
			float[] source = index >= 0 ? values : added;
			int at = size * (index >= 0 ? index : -index - 1);
			Array.Copy(source, at, result, 0, size);
		}

		private static List<int> Outline(int start, int end)
		{
			var l = new List<int>();
			for (int i = start; i < end; i++)
			{
				l.Add(i);
			}
			return l;
		}

		private static float SignedArea(List<int> ring, Func<int, float> x, Func<int, float> y)
		{
			float a = 0f;
			for (int i = 0; i < ring.Count; i++)
			{
				int j = (i + 1) % ring.Count;
				a += x(ring[i]) * y(ring[j]) - x(ring[j]) * y(ring[i]);
			}
			return a / 2f;
		}

		/// <summary>
		/// Joins a clockwise hole into the counter-clockwise ring through its corner nearest to an
		/// outline corner: ring..., o, h, hole..., h, o, ...ring.
		/// </summary>
		private static void Bridge(List<int> ring, List<int> hole, Func<int, float> x, Func<int, float> y)
		{
			int bestR = 0, bestH = 0;
			float best = float.MaxValue;
			for (int r = 0; r < ring.Count; r++)
			{
				for (int h = 0; h < hole.Count; h++)
				{
					float dx = x(ring[r]) - x(hole[h]), dy = y(ring[r]) - y(hole[h]);
					float d = dx * dx + dy * dy;
					if (d < best)
					{
						best = d;
						bestR = r;
						bestH = h;
					}
				}
			}
			var insert = new List<int>();
			for (int k = 0; k <= hole.Count; k++)
			{
				insert.Add(hole[(bestH + k) % hole.Count]);
			}
			insert.Add(ring[bestR]);
			ring.InsertRange(bestR + 1, insert);
		}

		private static float Cross(int a, int b, int c, Func<int, float> x, Func<int, float> y)
		{
			return (x(b) - x(a)) * (y(c) - y(a)) - (y(b) - y(a)) * (x(c) - x(a));
		}

		/// <summary>
		/// Ear clipping of a counter-clockwise ring; returns positions, three per triangle.
		/// </summary>
		private static List<int> Clip(List<int> ring, Func<int, float> x, Func<int, float> y)
		{
			var tris = new List<int>();
			var poly = new List<int>(ring);
			int guard = 0;
			while (poly.Count > 3 && guard < poly.Count * poly.Count + 10)
			{
				guard++;
				bool clipped = false;
				for (int i = 0; i < poly.Count; i++)
				{
					int a = poly[(i + poly.Count - 1) % poly.Count], b = poly[i], c = poly[(i + 1) % poly.Count];
					if (Cross(a, b, c, x, y) <= 0f)
					{
						continue;
					}
					bool inside = false;
					foreach (int p in poly)
					{
						if (p == a || p == b || p == c || (x(p) == x(a) && y(p) == y(a)) || (x(p) == x(b) && y(p) == y(b)) || (x(p) == x(c) && y(p) == y(c)))
						{
							continue;
						}
						if (Cross(a, b, p, x, y) >= 0f && Cross(b, c, p, x, y) >= 0f && Cross(c, a, p, x, y) >= 0f)
						{
							inside = true;
							break;
						}
					}
					if (inside)
					{
						continue;
					}
					tris.Add(a);
					tris.Add(b);
					tris.Add(c);
					poly.RemoveAt(i);
					clipped = true;
					break;
				}
				if (!clipped)
				{
					// Degenerate rest (collinear or self-touching): cut a fan so no area is lost.
					for (int i = 1; i + 1 < poly.Count; i++)
					{
						tris.Add(poly[0]);
						tris.Add(poly[i]);
						tris.Add(poly[i + 1]);
					}
					return tris;
				}
			}
			if (poly.Count == 3)
			{
				tris.AddRange(poly);
			}
			return tris;
		}
	}
}
