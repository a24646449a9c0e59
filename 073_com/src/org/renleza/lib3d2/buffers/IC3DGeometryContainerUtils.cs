namespace org.renleza.lib3d2.buffers
{
	using global::org.renleza.collections;
	using global::org.renleza.util;

	/// <summary>
	/// Helpers for the arrays of an IC3DGeometryContainer. The hole relation of the faces is kept
	/// in faces[2] as groups "outer face, its hole faces..., -1"; a hole that is filled (drawn as a
	/// face of its own) is stored as -(index + 2).
	/// </summary>
	public partial class IC3DGeometryContainerUtils : global::java.lang.Object
	{
		/// <summary>
		/// Collects hole relations while a shape is read part by part; createArray gives faces[2].
		/// </summary>
		public partial class HoleBuilder : global::java.lang.Object
		{
			private readonly HoleHelper helper = new HoleHelper();

			public virtual void addHole(int outerFace, int holeFace)
			{
				this.helper.setHoleRelation(outerFace, holeFace, false);
			}

			public virtual int[] createArray()
			{
				return this.helper.createArray();
			}
		}

		/// <summary>
		/// The hole relation of a shape's faces: which faces are outer faces with holes, which are
		/// holes, and whether a hole is filled.
		/// </summary>
		public partial class HoleHelper : global::java.lang.Object
		{
			private readonly SortedIntMap outerToHoles = new SortedIntMap();

			private readonly SortedIntMap holeToOuter = new SortedIntMap();

			private SortedIntSet filled = new SortedIntSet();

			public HoleHelper()
			{
			}

			public HoleHelper(int[] holes)
			{
				if (holes == null)
				{
					return;
				}
				int outer = -1;
				foreach (int h in holes)
				{
					if (h == -1)
					{
						outer = -1;
					}
					else if (outer == -1)
					{
						outer = h;
					}
					else
					{
						this.setHoleRelation(outer, h >= 0 ? h : -h - 2, h < -1);
					}
				}
			}

			public HoleHelper(HoleHelper other) : this(other.createArray())
			{
			}

			public virtual void setHoleRelation(int outerFace, int holeFace, bool fillHole)
			{
				IntList holes = (IntList)this.outerToHoles.get(outerFace);
				if (holes == null)
				{
					this.outerToHoles.put(outerFace, holes = new IntList());
				}
				holes.addIfUnique(holeFace);
				this.holeToOuter.put(holeFace, global::java.lang.Integer.valueOf(outerFace));
				if (fillHole)
				{
					this.filled.add(holeFace);
				}
			}

			public virtual bool hasHoles()
			{
				return this.outerToHoles.size() != 0;
			}

			/// <summary>
			/// True if the face is an outer face with at least one hole.
			/// </summary>
			public virtual bool hasHoles(int face)
			{
				IntList holes = (IntList)this.outerToHoles.get(face);
				return holes != null && !holes.isEmpty();
			}

			/// <summary>
			/// The holes of an outer face, or null when it has none.
			/// </summary>
			public virtual IntList getHoles(int face)
			{
				return (IntList)this.outerToHoles.get(face);
			}

			/// <summary>
			/// The outer face of a hole; any other face is its own parent.
			/// </summary>
			public virtual int getParentOuter(int face)
			{
				object outer = this.holeToOuter.get(face);
				return outer == null ? face : ((global::java.lang.Integer)outer).intValue();
			}

			public virtual bool isInner(int face)
			{
				return this.holeToOuter.containsKey(face);
			}

			public virtual bool isOuter(int face)
			{
				return this.outerToHoles.containsKey(face);
			}

			public virtual bool isFilledHole(int face)
			{
				return this.isInner(face) && this.filled.contains(face);
			}

			public virtual bool isUnfilledHole(int face)
			{
				return this.isInner(face) && !this.filled.contains(face);
			}

			/// <summary>
			/// Positions in the vertex index array of the holes of face, as start/end pairs, where
			/// counts holds the vertex count of every face.
			/// </summary>
			public virtual int[] calcHolesStartEnd(int face, int[] counts)
			{
				IntList holes = this.getHoles(face);
				if (holes == null)
				{
					return null;
				}
				int[] starts = new int[counts.Length + 1];
				for (int i = 0; i < counts.Length; i++)
				{
					starts[i + 1] = starts[i] + counts[i];
				}
				int[] result = new int[2 * holes.size()];
				for (int i = 0; i < holes.size(); i++)
				{
					result[2 * i] = starts[holes.get(i)];
					result[2 * i + 1] = starts[holes.get(i) + 1];
				}
				return result;
			}

			public virtual void removeHole(int outerFace, int holeFace)
			{
				IntList holes = (IntList)this.outerToHoles.get(outerFace);
				if (holes != null && holes.indexOf(holeFace) >= 0)
				{
					holes.remove(holes.indexOf(holeFace));
					if (holes.isEmpty())
					{
						this.outerToHoles.remove(outerFace);
					}
				}
				this.holeToOuter.remove(holeFace);
				this.removeFilled(holeFace);
			}

			/// <summary>
			/// Drops an outer face and the relation to all its holes.
			/// </summary>
			public virtual void removeOuter(int face)
			{
				IntList holes = (IntList)this.outerToHoles.remove(face);
				for (int i = 0; holes != null && i < holes.size(); i++)
				{
					this.holeToOuter.remove(holes.get(i));
					this.removeFilled(holes.get(i));
				}
			}

			/// <summary>
			/// A face that is no hole any more loses its filled mark, so that it comes back as the
			/// hole its new relation says.
			/// </summary>
			private void removeFilled(int face)
			{
				if (!this.filled.contains(face))
				{
					return;
				}
				SortedIntSet rest = new SortedIntSet();
				foreach (int f in this.filled.toArray())
				{
					if (f != face)
					{
						rest.add(f);
					}
				}
				this.filled = rest;
			}

			/// <summary>
			/// Drops every relation that involves one of the faces and renumbers the faces after
			/// them, as the faces are removed from the shape.
			/// </summary>
			public virtual void removeFaces(global::java.util.BitSet faces)
			{
				IntList list = new IntList();
				for (int f = faces.nextSetBit(0); f >= 0; f = faces.nextSetBit(f + 1)) list.add(f);
				this.removeFaces(list);
			}

			public virtual void removeFaces(IntList faces)
			{
				int[] sorted = faces.toSimpleArray();
				global::java.util.Arrays.sort(sorted);
				int faceCount = 0;
				foreach (int f in this.outerToHoles.keySet()) faceCount = global::System.Math.Max(faceCount, f + 1);
				foreach (int f in this.holeToOuter.keySet()) faceCount = global::System.Math.Max(faceCount, f + 1);
				int[] map = new int[faceCount];
				for (int f = 0, removed = 0; f < faceCount; f++)
				{
					if (removed < sorted.Length && sorted[removed] == f)
					{
						map[f] = -1;
						removed++;
					}
					else
					{
						map[f] = f - removed;
					}
				}
				this.remapFaces(map, null, null);
			}

			/// <summary>
			/// Renumbers the relation: map[old] is a face's new index, -1 for a face that is gone.
			/// Where duplicates maps an outer face and its holes to copies, the copies get the same
			/// relation.
			/// </summary>
			public virtual void remapFaces(int[] map, SortedIntMap duplicates, IntList newPlaneFaces)
			{
				int[] relation = this.createArray();
				this.outerToHoles.clear();
				this.holeToOuter.clear();
				this.filled = new SortedIntSet();
				// -2 while the next entry is an outer face; -1 after an outer face that is gone.
				int outer = -2;
				foreach (int h in relation)
				{
					if (h == -1)
					{
						outer = -2;
						continue;
					}
					int old = h >= 0 ? h : -h - 2;
					int now = old < map.Length ? map[old] : old;
					if (outer == -2)
					{
						outer = now;
					}
					else if (outer >= 0 && now >= 0)
					{
						this.setHoleRelation(outer, now, h < -1);
					}
				}
				if (duplicates == null) return;
				foreach (int original in duplicates.keySet())
				{
					int o = original < map.Length ? map[original] : original;
					IntList holes = o >= 0 ? this.getHoles(o) : null;
					object copy = duplicates.get(original);
					for (int i = 0; holes != null && copy != null && i < holes.size(); i++)
					{
						object holeCopy = null;
						foreach (int h in duplicates.keySet())
						{
							if ((h < map.Length ? map[h] : h) == holes.get(i)) holeCopy = duplicates.get(h);
						}
						if (holeCopy != null)
						{
							this.setHoleRelation(((global::java.lang.Integer)copy).intValue(), ((global::java.lang.Integer)holeCopy).intValue(), this.isFilledHole(holes.get(i)));
						}
					}
				}
			}

			/// <summary>
			/// The faces[2] array for the current relation.
			/// </summary>
			public virtual int[] createArray()
			{
				IntList result = new IntList();
				foreach (int outer in this.outerToHoles.keySet())
				{
					IntList holes = (IntList)this.outerToHoles.get(outer);
					result.add(outer);
					for (int i = 0; i < holes.size(); i++)
					{
						result.add(this.filled.contains(holes.get(i)) ? -holes.get(i) - 2 : holes.get(i));
					}
					result.add(-1);
				}
				return result.toSimpleArray();
			}
		}
	
		// Face data of a container: getVertexAttr() = {positions xyz, texcoords uv}, getIndices() =
		// {position indices, texcoord indices} listed face after face, getFaces() = {vertex count
		// per face, first face of each material, hole relation (see HoleHelper)}.

		/// <summary>Selects vertex indices.</summary>
		public interface IntFilter
		{
			bool accept(int index);
		}

		/// <summary>Accepts the indices in a list.</summary>
		public class IntFilterList : global::java.lang.Object, IntFilter
		{
			private readonly IntList list;

			public IntFilterList(IntList list)
			{
				this.list = list;
			}

			public virtual bool accept(int index) => this.list.contains(index);
		}

		/// <summary>Accepts the indices from start (inclusive) to end (exclusive).</summary>
		public class IntFilterRange : global::java.lang.Object, IntFilter
		{
			private readonly int start;
			private readonly int end;

			public IntFilterRange(int start, int end)
			{
				this.start = start;
				this.end = end;
			}

			public virtual bool accept(int index) => index >= this.start && index < this.end;
		}

		public static global::org.renleza.math.Vector3Df getVertexPosition(int index, float[] positions)
		{
			return getVertexPosition(index, positions, new global::org.renleza.math.Vector3Df());
		}

		public static global::org.renleza.math.Vector3Df getVertexPosition(int index, float[] positions, global::org.renleza.math.Vector3Df result)
		{
			return result.set(positions[3 * index], positions[3 * index + 1], positions[3 * index + 2]);
		}

		/// <summary>A texture coordinate as a vector (u, v, 0).</summary>
		public static global::org.renleza.math.Vector3Df getTexcoord(int index, float[] texcoords, global::org.renleza.math.Vector3Df result)
		{
			return (result ?? new global::org.renleza.math.Vector3Df()).set(texcoords[2 * index], texcoords[2 * index + 1], 0f);
		}

		public static global::org.renleza.math.Vector2Df getTextureCoordinates(int index, float[] texcoords)
		{
			return new global::org.renleza.math.Vector2Df(texcoords[2 * index], texcoords[2 * index + 1]);
		}

		/// <summary>Index of each face's first entry in the index arrays.</summary>
		public static int[] getFirstEdgeIndices(IC3DGeometryContainer c)
		{
			int[] counts = c.getFaces()[0];
			int[] result = new int[counts.Length];
			for (int i = 1; i < counts.Length; i++)
			{
				result[i] = result[i - 1] + counts[i - 1];
			}
			return result;
		}

		public static int getFirstEdgeIndex(int face, IC3DGeometryContainer c)
		{
			int[] counts = c.getFaces()[0];
			int first = 0;
			for (int i = 0; i < face; i++)
			{
				first += counts[i];
			}
			return first;
		}

		/// <summary>The position indices of a face.</summary>
		public static int[] getFaceIndices(int face, IC3DGeometryContainer c)
		{
			int first = getFirstEdgeIndex(face, c);
			return global::java.util.Arrays.copyOfRange(c.getIndices()[0], first, first + c.getFaces()[0][face]);
		}

		/// <summary>The place of a vertex in a face, or -1 when the face doesn't use it.</summary>
		public static int findVertexIndex(int face, int vertex, int firstIndex, IC3DGeometryContainer c)
		{
			int[] indices = c.getIndices()[0];
			int count = c.getFaces()[0][face];
			for (int i = 0; i < count; i++)
			{
				if (indices[firstIndex + i] == vertex) return i;
			}
			return -1;
		}

		public static int findVertexIndex(int face, int vertex, IC3DGeometryContainer c)
		{
			return findVertexIndex(face, vertex, getFirstEdgeIndex(face, c), c);
		}

		/// <summary>The positions of a face's vertices, in order.</summary>
		public static global::java.util.List getFacePositions(int face, IC3DGeometryContainer c)
		{
			global::java.util.ArrayList result = new global::java.util.ArrayList();
			float[] positions = c.getVertexAttr()[0];
			foreach (int index in getFaceIndices(face, c))
			{
				result.add(getVertexPosition(index, positions));
			}
			return result;
		}

		/// <summary>The unit normal of a face by Newell's method; zero for a degenerate face.</summary>
		public static global::org.renleza.math.Vector3Df calcNormal(IC3DGeometryContainer c, int face)
		{
			global::java.util.List points = getFacePositions(face, c);
			float nx = 0f, ny = 0f, nz = 0f;
			for (int i = 0; i < points.size(); i++)
			{
				float[] a = ((global::org.renleza.math.Vector3Df)points.get(i)).c;
				float[] b = ((global::org.renleza.math.Vector3Df)points.get((i + 1) % points.size())).c;
				nx += (a[1] - b[1]) * (a[2] + b[2]);
				ny += (a[2] - b[2]) * (a[0] + b[0]);
				nz += (a[0] - b[0]) * (a[1] + b[1]);
			}
			return new global::org.renleza.math.Vector3Df(nx, ny, nz).normalize();
		}

		public static global::org.renleza.math.Vector3Df[] calcNormals(IC3DGeometryContainer c)
		{
			global::org.renleza.math.Vector3Df[] normals = new global::org.renleza.math.Vector3Df[c.getFaces()[0].Length];
			for (int i = 0; i < normals.Length; i++)
			{
				normals[i] = calcNormal(c, i);
			}
			return normals;
		}

		/// <summary>Clears the normal of every face whose vertices lie farther than eps from its plane.</summary>
		public static void setNonplanarToNull(global::org.renleza.math.Vector3Df[] normals, IC3DGeometryContainer c, float eps)
		{
			for (int f = 0; f < normals.Length; f++)
			{
				if (normals[f] == null) continue;
				global::java.util.List points = getFacePositions(f, c);
				if (points.isEmpty()) continue;
				global::org.renleza.math.Vector3Df origin = (global::org.renleza.math.Vector3Df)points.get(0);
				for (int i = 1; i < points.size(); i++)
				{
					if (global::System.Math.Abs(normals[f].dot(((global::org.renleza.math.Vector3Df)points.get(i)).sub(origin))) > eps)
					{
						normals[f] = null;
						break;
					}
				}
			}
		}

		/// <summary>
		/// The texture coordinate at pos on the edge between the index entries start and end,
		/// interpolated by distance; null when the container has no texture coordinates.
		/// </summary>
		public static global::org.renleza.math.Vector3Df interpolateTexcoord(int start, int end, global::org.renleza.math.Vector3Df pos, IC3DGeometryContainer c)
		{
			if (c.getIndices().Length < 2 || c.getVertexAttr().Length < 2) return null;
			float[] positions = c.getVertexAttr()[0];
			int[] indices = c.getIndices()[0];
			global::org.renleza.math.Vector3Df a = getVertexPosition(indices[start], positions);
			global::org.renleza.math.Vector3Df b = getVertexPosition(indices[end], positions);
			float length = a.distance(b);
			float t = length == 0f ? 0f : a.distance(pos) / length;
			global::org.renleza.math.Vector3Df ta = getTexcoord(c.getIndices()[1][start], c.getVertexAttr()[1], null);
			global::org.renleza.math.Vector3Df tb = getTexcoord(c.getIndices()[1][end], c.getVertexAttr()[1], null);
			return ta.add(tb.sub(ta).mul(t));
		}

		public static void swapVertexPositions(int a, int b, float[] attributes, int size)
		{
			for (int i = 0; i < size; i++)
			{
				float t = attributes[a * size + i];
				attributes[a * size + i] = attributes[b * size + i];
				attributes[b * size + i] = t;
			}
		}

		/// <summary>
		/// Points the indices of vertices closer than eps to one another (among those the filter
		/// accepts, all if it is null) at one vertex of each group; with compact, the vertices no
		/// index uses any more are dropped. Returns the positions.
		/// </summary>
		public static float[] mergeVertices(IC3DGeometryContainer c, IntFilter filter, float eps, bool compact)
		{
			return mergeVertices(c.getVertexAttr()[0], c.getIndices()[0], c.getFaces()[0], filter, eps, compact);
		}

		public static float[] mergeVertices(float[] positions, int[] indices, int[] counts, IntFilter filter, float eps, bool compact)
		{
			int n = positions.Length / 3;
			int[] target = new int[n];
			float cell = global::System.Math.Max(eps, 1e-12f);
			var grid = new global::System.Collections.Generic.Dictionary<(long, long, long), global::System.Collections.Generic.List<int>>();
			for (int i = 0; i < n; i++)
			{
				target[i] = i;
				if (filter != null && !filter.accept(i)) continue;
				long gx = (long)global::System.Math.Floor(positions[3 * i] / cell);
				long gy = (long)global::System.Math.Floor(positions[3 * i + 1] / cell);
				long gz = (long)global::System.Math.Floor(positions[3 * i + 2] / cell);
				int found = -1;
				for (long x = gx - 1; x <= gx + 1 && found < 0; x++)
				for (long y = gy - 1; y <= gy + 1 && found < 0; y++)
				for (long z = gz - 1; z <= gz + 1 && found < 0; z++)
				{
					if (!grid.TryGetValue((x, y, z), out var list)) continue;
					foreach (int j in list)
					{
						float dx = positions[3 * i] - positions[3 * j], dy = positions[3 * i + 1] - positions[3 * j + 1], dz = positions[3 * i + 2] - positions[3 * j + 2];
						if (dx * dx + dy * dy + dz * dz <= eps * eps)
						{
							found = j;
							break;
						}
					}
				}
				if (found >= 0)
				{
					target[i] = found;
				}
				else
				{
					if (!grid.TryGetValue((gx, gy, gz), out var list)) grid[(gx, gy, gz)] = list = new global::System.Collections.Generic.List<int>();
					list.Add(i);
				}
			}
			for (int k = 0; k < indices.Length; k++)
			{
				indices[k] = target[indices[k]];
			}
			return compact ? global::org.renleza.math.Utilities3D.removeUnreferencedVertices(positions, indices) : positions;
		}

		/// <summary>
		/// Gives every second use of a vertex within one face a copy of the vertex of its own, so
		/// that no face lists a vertex twice. Returns the positions with the copies appended.
		/// </summary>
		public static float[] fixDuplicateIndicesInFaces(float[] positions, int[] indices, int[] counts)
		{
			FloatList added = new FloatList();
			int next = positions.Length / 3;
			for (int f = 0, first = 0; f < counts.Length; first += counts[f], f++)
			{
				for (int i = 1; i < counts[f]; i++)
				{
					for (int j = 0; j < i; j++)
					{
						if (indices[first + i] == indices[first + j])
						{
							int v = indices[first + i];
							added.add(positions[3 * v]);
							added.add(positions[3 * v + 1]);
							added.add(positions[3 * v + 2]);
							indices[first + i] = next++;
							break;
						}
					}
				}
			}
			return added.size() == 0 ? positions : ArrayUtilities.append(positions, (float[])added.toSimpleArray());
		}

		private static void setIndexLayers(IC3DGeometryContainer c, int[] positions, int[] texcoords)
		{
			c.getIndices()[0] = positions;
			if (c.getIndices().Length > 1 && texcoords != null) c.getIndices()[1] = texcoords;
		}

		private static int[] texIndices(IC3DGeometryContainer c) => c.getIndices().Length > 1 ? c.getIndices()[1] : null;

		/// <summary>Takes the entry at absolute place index out of a face; false if the place lies outside the face.</summary>
		public static bool removeIndexFromFaceAbsIdx(int face, int index, IC3DGeometryContainer c)
		{
			int first = getFirstEdgeIndex(face, c);
			if (index < first || index >= first + c.getFaces()[0][face]) return false;
			int[] tex = texIndices(c);
			setIndexLayers(c, ArrayUtilities.remove(c.getIndices()[0], index), tex != null ? ArrayUtilities.remove(tex, index) : null);
			c.getFaces()[0][face]--;
			return true;
		}

		/// <summary>Takes the entry at place position (counted from the face's first entry) out of a face.</summary>
		public static void removeIndexFromFace(int face, int position, IC3DGeometryContainer c)
		{
			removeIndexFromFaceAbsIdx(face, getFirstEdgeIndex(face, c) + position, c);
		}

		/// <summary>Takes the use of a vertex out of a face.</summary>
		public static void removeIndexFromFaceAbsVId(int face, int vertex, IC3DGeometryContainer c)
		{
			int first = getFirstEdgeIndex(face, c);
			int place = findVertexIndex(face, vertex, first, c);
			if (place >= 0) removeIndexFromFaceAbsIdx(face, first + place, c);
		}

		/// <summary>
		/// Puts a vertex (and its texture coordinate index) into a face at place position; the
		/// texture index goes to texPosition, or to position when that is -1.
		/// </summary>
		public static void addIndexToFace(int face, int position, int texPosition, int vertex, int texIndex, IC3DGeometryContainer c)
		{
			int first = getFirstEdgeIndex(face, c);
			int[] tex = texIndices(c);
			setIndexLayers(c, ArrayUtilities.insert(c.getIndices()[0], vertex, first + position), tex != null ? ArrayUtilities.insert(tex, texIndex, first + (texPosition < 0 ? position : texPosition)) : null);
			c.getFaces()[0][face]++;
		}

		/// <summary>Leaves a face in place with no vertices (removeEmptyFaces takes it out).</summary>
		public static void makeFaceEmpty(int face, IC3DGeometryContainer c)
		{
			int first = getFirstEdgeIndex(face, c);
			int count = c.getFaces()[0][face];
			int[] tex = texIndices(c);
			setIndexLayers(c, ArrayUtilities.remove(c.getIndices()[0], first, count), tex != null ? ArrayUtilities.remove(tex, first, count) : null);
			c.getFaces()[0][face] = 0;
		}

		/// <summary>Removes the faces without vertices and adds their indices (before removal) to removed.</summary>
		public static void removeEmptyFaces(IC3DGeometryContainer c, IntList removed)
		{
			int[] counts = c.getFaces()[0];
			for (int f = counts.Length - 1; f >= 0; f--)
			{
				if (counts[f] == 0)
				{
					removeFace(f, c);
					removed.add(f);
				}
			}
		}

		/// <summary>
		/// Removes a face: its entries, its count, its place in the material ranges and its hole
		/// relations; the faces after it move down by one.
		/// </summary>
		public static void removeFace(int face, IC3DGeometryContainer c)
		{
			makeFaceEmpty(face, c);
			int[][] faces = c.getFaces();
			faces[0] = ArrayUtilities.remove(faces[0], face);
			int[] materialStarts = faces[1];
			for (int m = 0; m < materialStarts.Length; m++)
			{
				if (materialStarts[m] > face) materialStarts[m]--;
			}
			if (faces.Length > 2 && faces[2] != null)
			{
				HoleHelper helper = new HoleHelper(faces[2]);
				IntList gone = new IntList();
				gone.add(face);
				helper.removeFaces(gone);
				faces[2] = helper.createArray();
			}
		}

		/// <summary>
		/// Inserts a face with the given vertex and texture indices at face place position; it
		/// joins the material of the face before it, and the faces from position on move up by one.
		/// </summary>
		public static void insertFace(int[] vertices, int[] texcoords, int position, IC3DGeometryContainer c)
		{
			int first = getFirstEdgeIndex(position, c);
			int[] tex = texIndices(c);
			setIndexLayers(c, ArrayUtilities.splice(c.getIndices()[0], first, 0, vertices), tex != null ? ArrayUtilities.splice(tex, first, 0, texcoords) : null);
			int[][] faces = c.getFaces();
			faces[0] = ArrayUtilities.insert(faces[0], vertices.Length, position);
			int[] materialStarts = faces[1];
			for (int m = 0; m < materialStarts.Length; m++)
			{
				if (materialStarts[m] > position) materialStarts[m]++;
			}
			if (faces.Length > 2 && faces[2] != null)
			{
				HoleHelper helper = new HoleHelper(faces[2]);
				int[] map = new int[faces[0].Length];
				for (int f = 0; f < map.Length; f++) map[f] = f < position ? f : f + 1;
				helper.remapFaces(map, null, null);
				faces[2] = helper.createArray();
			}
		}

		/// <summary>
		/// Makes every filled hole a face of its own: the hole keeps its place in the outer face and
		/// a copy of it is appended as a separate face. Returns, for each appended face, the face it
		/// comes after (its index less one, as ShapeCleanup.updateFaceMappingAddedFaces reads it), or
		/// null.
		/// </summary>
		public static IntList flattenHoleStructure(IC3DGeometryContainer c)
		{
			int[][] faces = c.getFaces();
			if (faces.Length < 3 || faces[2] == null) return null;
			HoleHelper helper = new HoleHelper(faces[2]);
			IntList added = new IntList();
			int faceCount = faces[0].Length;
			for (int f = 0; f < faceCount; f++)
			{
				if (!helper.isFilledHole(f)) continue;
				int[] tex = texIndices(c);
				int first = getFirstEdgeIndex(f, c);
				int count = faces[0][f];
				int[] holeTex = tex != null ? global::java.util.Arrays.copyOfRange(tex, first, first + count) : null;
				int outer = helper.getParentOuter(f);
				helper.removeHole(outer, f);
				helper.setHoleRelation(outer, f, false);
				insertFace(getFaceIndices(f, c), holeTex, c.getFaces()[0].Length, c);
				added.add(c.getFaces()[0].Length - 2);
			}
			if (added.size() == 0) return null;
			c.getFaces()[2] = helper.createArray();
			return added;
		}

		/// <summary>
		/// Detaches the edge (v0, v1) of face detach with a zero-area side face: v0 and v1 get
		/// copies (shared through copies, which maps a vertex to its copy) that take their place in
		/// the detached face; the side face runs v0, v1, copy of v1, copy of v0. The neighbour faces
		/// left and right take the copy of v0 and v1 at the given places, with the texture index of
		/// the entry at texPlace.
		/// </summary>
		public static void appendZeroFace(int detach, int v0, int v1, int tex0, int tex1, int left, int leftPlace, int leftTexPlace, int right, int rightPlace, int rightTexPlace, global::java.util.HashMap copies, IC3DGeometryContainer c)
		{
			int copy0 = vertexCopy(v0, copies, c);
			int copy1 = vertexCopy(v1, copies, c);
			int first = getFirstEdgeIndex(detach, c);
			int[] indices = c.getIndices()[0];
			for (int i = 0; i < c.getFaces()[0][detach]; i++)
			{
				if (indices[first + i] == v0) indices[first + i] = copy0;
				else if (indices[first + i] == v1) indices[first + i] = copy1;
			}
			int[] tex = texIndices(c);
			insertFace(new int[] { v0, v1, copy1, copy0 }, tex != null ? new int[] { tex0, tex1, tex1, tex0 } : null, c.getFaces()[0].Length, c);
			int[] neighbours = { left, right };
			int[] places = { leftPlace, rightPlace };
			int[] texPlaces = { leftTexPlace, rightTexPlace };
			int[] copiesOf = { copy0, copy1 };
			for (int k = 0; k < 2; k++)
			{
				if (neighbours[k] < 0 || places[k] < 0) continue;
				int texIndex = -1;
				tex = texIndices(c);
				if (tex != null && texPlaces[k] >= 0)
				{
					texIndex = tex[getFirstEdgeIndex(neighbours[k], c) + texPlaces[k]];
				}
				addIndexToFace(neighbours[k], places[k], -1, copiesOf[k], texIndex, c);
			}
		}

		private static int vertexCopy(int vertex, global::java.util.HashMap copies, IC3DGeometryContainer c)
		{
			global::java.lang.Integer key = global::java.lang.Integer.valueOf(vertex);
			object known = copies.get(key);
			if (known != null) return ((global::java.lang.Integer)known).intValue();
			float[] positions = c.getVertexAttr()[0];
			c.getVertexAttr()[0] = ArrayUtilities.append(positions, new float[] { positions[3 * vertex], positions[3 * vertex + 1], positions[3 * vertex + 2] });
			int index = positions.Length / 3;
			copies.put(key, global::java.lang.Integer.valueOf(index));
			return index;
		}

		/// <summary>
		/// Whether every point of the polyline lies inside the face polygon (seen along normal); a
		/// point on the border counts as inside when onBorder is set.
		/// </summary>
		public static bool isPolylineInsideFace(global::java.util.List polyline, global::java.util.List face, global::org.renleza.math.Vector3Df normal, bool onBorder)
		{
			return isPolylineInsideFace(polyline, face, normal, onBorder, 1e-4f);
		}

		public static bool isPolylineInsideFace(global::java.util.List polyline, global::java.util.List face, global::org.renleza.math.Vector3Df normal, bool onBorder, float eps)
		{
			// Drop the axis along which the normal is largest and test in the other two.
			float ax = global::System.Math.Abs(normal.c[0]), ay = global::System.Math.Abs(normal.c[1]), az = global::System.Math.Abs(normal.c[2]);
			int u = ax >= ay && ax >= az ? 1 : 0;
			int v = ax >= ay && ax >= az ? 2 : (ay >= az ? 2 : 1);
			int n = face.size();
			for (int p = 0; p < polyline.size(); p++)
			{
				float[] q = ((global::org.renleza.math.Vector3Df)polyline.get(p)).c;
				bool inside = false;
				bool border = false;
				for (int i = 0, j = n - 1; i < n; j = i++)
				{
					float[] a = ((global::org.renleza.math.Vector3Df)face.get(i)).c;
					float[] b = ((global::org.renleza.math.Vector3Df)face.get(j)).c;
					float ex = b[u] - a[u], ey = b[v] - a[v];
					float len = (float)global::System.Math.Sqrt(ex * ex + ey * ey);
					float cross = (q[u] - a[u]) * ey - (q[v] - a[v]) * ex;
					float along = (q[u] - a[u]) * ex + (q[v] - a[v]) * ey;
					if (len > 0f && global::System.Math.Abs(cross) / len <= eps && along >= -eps * len && along <= len * len + eps * len)
					{
						border = true;
						break;
					}
					if ((a[v] > q[v]) != (b[v] > q[v]) && q[u] < (b[u] - a[u]) * (q[v] - a[v]) / (b[v] - a[v]) + a[u])
					{
						inside = !inside;
					}
				}
				if (border ? !onBorder : !inside) return false;
			}
			return true;
		}
}
}
