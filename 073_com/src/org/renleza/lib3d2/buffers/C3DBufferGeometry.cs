/*
 * Turns a geometry container's raw buffers into derived geometry: per-face normals, triangle
 * lists, tessellations of concave or holed faces, a bounding box and a graph of Face, Edge and
 * Vertex objects. The container's first face array holds each face's corner count, and its first
 * index array holds the faces' vertex indices back to back, so most loops carry a running offset
 * that advances by each face's size. Derived data is built lazily on first request and cached in
 * fields. update() drops what depends on positions and tessellation, and refresh() also drops the
 * component graph and the hole helper. The component graph is only weakly held, so it may be
 * rebuilt at any time. Intersection tests transform vertices by a caller's matrix and compare them
 * with the box from -1 to 1 on each axis, using static scratch arrays that every instance shares.
 */
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using org.renleza.caf;
using org.renleza.collections;
using org.renleza.math;
using org.renleza.lib3d2;
using org.renleza.lib3d2.trans;
using org.renleza.lib3d2.tesselator;
using java.lang;
using java.lang.@ref;
using java.util;
using com.esri.tool;

namespace org.renleza.lib3d2.buffers
{
	public sealed partial class C3DBufferGeometry : java.lang.Object
	{
		/// <summary>
		/// Empty array stored in tessIndices during the first tessellation pass to flag a face as
		/// needing tessellation; only its non-null identity matters, and the second pass replaces
		/// it with the real index list.
		/// </summary>
		private static int[] CONCAVE_MARKER;

		/// <summary>
		/// Source of every buffer read here: attribute slot 0 holds positions and slot 1 texture
		/// coordinates when present, the index arrays use the same slots, face slot 0 lists each
		/// face's corner count, and an optional face slot 2 is handed to the hole helper.
		/// </summary>
		internal IC3DSuperGeometryContainer container;

		/// <summary>
		/// Weak cache for the Face/Edge/Vertex graph built by getComponents; the garbage collector
		/// may clear it, after which the next getComponents call rebuilds the graph.
		/// </summary>
		[Signature("Ljava/lang/ref/WeakReference<Lorg/renleza/lib3d2/buffers/C3DBufferGeometry$Components;>;")]
		private WeakReference components;

		/// <summary>
		/// Built lazily by getHoleHelper from the container's hole data and cleared only by
		/// refresh.
		/// </summary>
		private IC3DGeometryContainerUtils.HoleHelper holeHelper;

		/// <summary>
		/// Object-space box around all positions, built lazily by getBoundingBox and cleared by
		/// update and by Vertex.updateVertices.
		/// </summary>
		internal C3DBoundingBox bb;

		/// <summary>
		/// Unit face normals, three floats per face in face order; a degenerate face keeps (0, 0,
		/// 0). Filled by createNormals.
		/// </summary>
		private float[] normals;

		/// <summary>
		/// Tessellated corner indices per face, three entries per triangle, for concave or holed
		/// faces; null entries mark faces drawn as a fan. The whole array stays null when the
		/// container reports all faces convex.
		/// </summary>
		private int[][] tessIndices;

		/// <summary>
		/// Extra vertices the tessellator produced per face, resolved through
		/// C3DGLUTessellator.getTessVertex; a non-null entry is what isSelfIntersecting tests.
		/// </summary>
		private float[][] addVertices;

		/// <summary>
		/// Texture-coordinate indices parallel to tessIndices, allocated only when the container
		/// has a second attribute array and some face is tessellated.
		/// </summary>
		private int[][] tessTexCoordIndices;

		/// <summary>
		/// Extra texture coordinates from the tessellator, parallel to addVertices.
		/// </summary>
		private float[][] addTexCoords;

		/// <summary>
		/// Set true by the constructor; read and written here only through getIsClosedPolygon and
		/// setIsClosedPolygon.
		/// </summary>
		internal bool isClosedPolygon;

		/// <summary>
		/// Static scratch shared by every instance: three rows of three floats used as triangle
		/// corners in intersection tests and as min/max rows in isOutside, so their contents hold
		/// only until the next such call.
		/// </summary>
		internal static float[][] trivertices;

		internal static Vector3Df[] trivectors;

		internal static Vector3Df[] trivectors2;

		/// <summary>
		/// Centre of the test box for all box-overlap checks; with halfsizes of 1 the box spans -1
		/// to 1 on each axis.
		/// </summary>
		internal static float[] boxcenter;

		internal static float[] halfsizes;

		internal static Vector3Df tmp1;

		internal static Vector3Df tmp2;

		internal static Vector3Df tmp3;

		internal static Vector3Df tmp4;

		/// <summary>
		/// Scratch copy of one face normal that tesselate hands to the tessellator.
		/// </summary>
		private static float[] tmpNormal;

		internal static IntersectionUtilities.RayTriangle3DResult tmpIsect;

		internal static Vector3Df findNearestVertexTmp;

		internal static Vector3Df[] calcBarycentricCoordsTmp;

		internal static Vector3Df[] extrapolateTexcoordTmp;

		internal static IntersectionUtilities.LineLine3DResult tmpResult;

		internal Vector3Df[] tmpVec_comparePositions = new Vector3Df[]
		{
			new Vector3Df(),
			new Vector3Df(),
			new Vector3Df(),
			new Vector3Df()
		};

		/// <summary>
		/// Per-instance scratch buffers that getTriangles fills for each tessellated corner before
		/// copying the values into its output.
		/// </summary>
		private float[] tmpVertex = new float[3];

		private float[] tmpTexCoord = new float[2];

		/// <summary>
		/// Only stores the container and sets the closed-polygon flag; every derived buffer is
		/// built later on demand.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 124, 130, 233, 50, 232, 164, 80, 255, 14,
			162, 27, 109, 237, 153, 163, 104
		})]
		public C3DBufferGeometry(IC3DSuperGeometryContainer geometry)
        {
            this.isClosedPolygon = true;

            this.container = geometry;
        }

		/// <summary>
		/// Returns one flat float array per face holding its triangles' corners, each corner as
		/// position, then the face normal if normals_ is set, then a texture coordinate if uvs is
		/// set. Convex faces are split into a fan around their first corner, while concave or holed
		/// faces use the cached tessellation. Entries for unfilled holes stay null. Every corner of
		/// a face carries the same face normal, so the result is flat-shaded.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			157, 228, 161, 69, 111, 111, 112, 116, 118, 118,
			143, 141, 134, 137, 105, 106, 106, 108, 99, 255,
			10, 61, 233, 70, 105, 105, 100, 109, 100, 136,
			108, 107, 166, 110, 105, 148, 110, 105, 148, 109,
			119, 112, 112, 144, 100, 103, 119, 119, 177, 100,
			120, 112, 240, 48, 236, 84, 102, 109, 141, 112,
			114, 146, 100, 103, 113, 115, 179, 100, 109, 113,
			243, 47, 236, 85, 102, 138, 104, 104, 136, 109,
			105, 110, 142, 100, 103, 104, 106, 170, 112, 114,
			146, 100, 110, 110, 174, 100, 106, 113, 179, 112,
			114, 146, 100, 110, 110, 174, 100, 111, 113, 179,
			112, 114, 146, 100, 110, 110, 174, 100, 111, 113,
			243, 7, 236, 125, 235, 159, 129, 236, 160, 130
		})]
		public float[][] getTriangles(bool normals_, bool uvs)
		{
			float[] vertices = this.container.getVertexAttr()[0];
			int[] indices = this.container.getIndices()[0];
			int[] faces = this.container.getFaces()[0];
			// Floats per corner: 3 for position, plus 3 for the normal and 2 for the texture
			// coordinate, so 8 when both are requested.
			int stride = 3 + (normals_ ? 3 : 0) + (uvs ? 2 : 0);
			float[] texCoords = uvs ? this.container.getVertexAttr()[1] : null;
			int[] texCoordIndices = uvs ? this.container.getIndices()[1] : null;
			float[] faceNormals = normals_ ? this.getNormals() : null;
			// Fewer than three floats means not even one position, so an empty outer array is
			// returned.
			if (vertices.Length < 3)
			{
				return new float[0][];
			}
			int faceCount = faces.Length;
			IC3DGeometryContainerUtils.HoleHelper holeHelper = this.getHoleHelper();
			int[][] tessIndices = this.getTessIndices();
			// Arrays are allocated in a first pass and filled in a second; both walk the faces in
			// the same order.
			float[][] result = new float[faceCount][];
			for (int i = 0; i < faceCount; i++)
			{
				if (holeHelper.isUnfilledHole(i))
				{
					continue;
				}
				// A fanned face of n corners yields n - 2 triangles: a pentagon gives 3 triangles,
				// 9 corners, and with stride 8 an array of 72 floats. A two-corner face gets an
				// empty array.
				result[i] = new float[stride * (this.isConcave(i) ? tessIndices[i].Length : ((faces[i] - 2) * 3))];
			}
			float[] vertex = this.tmpVertex;
			float[] texCoord = this.tmpTexCoord;
			// Running start of face j's corners in the index buffer.
			int firstIndex = 0;
			for (int j = 0; j < faceCount; j++)
			{
				int pos = 0;
				float[] triangles = result[j];
				// Unfilled holes produce no triangles but still occupy corners in the index
				// buffer, so the offset must skip them or later faces would read the wrong
				// corners.
				if (holeHelper.isUnfilledHole(j))
				{
					firstIndex += faces[j];
					continue;
				}
				if (this.isConcave(j))
				{
					int count = tessIndices[j].Length;
					int[][] tessTexCoordIndices = uvs ? this.getTessTexCoordIndices() : null;
					// When the tessellator created extra vertices for this face, its indices may
					// point past the original vertex buffer, so each corner is resolved through
					// getTessVertex against both buffers.
					if (this.isSelfIntersecting(j))
					{
						float[][] addVertices = this.getAddVertices();
						float[][] addTexCoords = uvs ? this.getAddTexCoords() : null;
						for (int k = 0; k < count; k++)
						{
							C3DGLUTessellator.getTessVertex(tessIndices[j][k], vertices, addVertices[j], vertex);
							triangles[pos++] = vertex[0];
							triangles[pos++] = vertex[1];
							triangles[pos++] = vertex[2];
							if (normals_)
							{
								// Normals are stored three per face, so face j's normal starts at
								// 3 * j.
								int normalIndex = 3 * j;
								triangles[pos++] = faceNormals[normalIndex++];
								triangles[pos++] = faceNormals[normalIndex++];
								triangles[pos++] = faceNormals[normalIndex];
							}
							if (uvs)
							{
								C3DGLUTessellator.getTessTexCoord(tessTexCoordIndices[j][k], texCoords, addTexCoords[j], texCoord);
								triangles[pos++] = texCoord[0];
								triangles[pos++] = texCoord[1];
							}
						}
					}
					else
					{
						for (int l = 0; l < count; l++)
						{
							// Without extra vertices the tessellated indices refer directly to
							// vertex numbers, three floats each in the position buffer.
							int offset = 3 * tessIndices[j][l];
							triangles[pos++] = vertices[offset];
							triangles[pos++] = vertices[offset + 1];
							triangles[pos++] = vertices[offset + 2];
							if (normals_)
							{
								offset = 3 * j;
								triangles[pos++] = faceNormals[offset];
								triangles[pos++] = faceNormals[offset + 1];
								triangles[pos++] = faceNormals[offset + 2];
							}
							if (uvs)
							{
								// The texture coordinate comes from the tessellation's own texture
								// index list, two floats per coordinate.
								offset = 2 * tessTexCoordIndices[j][l];
								triangles[pos++] = texCoords[offset];
								triangles[pos++] = texCoords[offset + 1];
							}
						}
					}
				}
				else
				{
					// Fan triangulation: triangle m uses corners 0, m + 1 and m + 2 of the face,
					// e.g. a quad gives (0, 1, 2) and (0, 2, 3).
					int triangleCount = faces[j] - 2;
					float nx = 0f;
					float ny = 0f;
					float nz = 0f;
					for (int m = 0; m < triangleCount; m++)
					{
						// Index entries are vertex numbers; multiplying by 3 turns them into float
						// offsets in the position buffer.
						int first = 3 * indices[firstIndex];
						int second = 3 * indices[firstIndex + m + 1];
						int third = 3 * indices[firstIndex + m + 2];
						if (normals_)
						{
							int normalIndex = 3 * j;
							nx = faceNormals[normalIndex];
							ny = faceNormals[normalIndex + 1];
							nz = faceNormals[normalIndex + 2];
						}
						triangles[pos++] = vertices[first];
						triangles[pos++] = vertices[first + 1];
						triangles[pos++] = vertices[first + 2];
						if (normals_)
						{
							triangles[pos++] = nx;
							triangles[pos++] = ny;
							triangles[pos++] = nz;
						}
						if (uvs)
						{
							// Texture coordinates use the second index buffer at the same corner
							// position as the position index, two floats each.
							int texOffset = 2 * texCoordIndices[firstIndex];
							triangles[pos++] = texCoords[texOffset];
							triangles[pos++] = texCoords[texOffset + 1];
						}
						triangles[pos++] = vertices[second];
						triangles[pos++] = vertices[second + 1];
						triangles[pos++] = vertices[second + 2];
						if (normals_)
						{
							triangles[pos++] = nx;
							triangles[pos++] = ny;
							triangles[pos++] = nz;
						}
						if (uvs)
						{
							int texOffset = 2 * texCoordIndices[firstIndex + m + 1];
							triangles[pos++] = texCoords[texOffset];
							triangles[pos++] = texCoords[texOffset + 1];
						}
						triangles[pos++] = vertices[third];
						triangles[pos++] = vertices[third + 1];
						triangles[pos++] = vertices[third + 2];
						if (normals_)
						{
							triangles[pos++] = nx;
							triangles[pos++] = ny;
							triangles[pos++] = nz;
						}
						if (uvs)
						{
							int texOffset = 2 * texCoordIndices[firstIndex + m + 2];
							triangles[pos++] = texCoords[texOffset];
							triangles[pos++] = texCoords[texOffset + 1];
						}
					}
				}
				// Advances past this face's corners so the next face starts at its own first
				// index.
				firstIndex += faces[j];
			}
			return result;
		}

		[LineNumberTable(63)]
		public IC3DSuperGeometryContainer getContainer()
		{
			return this.container;
		}

		/// <summary> returns the Face with the given index.</summary>
		/// <param name="faceIndex"> the index of the face
		/// </param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 25, 66, 109, 109, 135, 122, 98
		})]
		public C3DBufferGeometry.Face getFace(int faceIndex)
		{
			// Returns null for an index outside the faces array or when building the components
			// throws any exception.
			try
			{
				C3DBufferGeometry.Face[] faces = this.getComponents().faces;
				if (faces != null && 0 <= faceIndex && faceIndex < faces.Length)
				{
					return faces[faceIndex];
				}
				return null;
			}
			catch (System.Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Built once. When the container supplies a third face array it is passed to the helper;
		/// otherwise the helper is built without hole data, so the result is never null.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 14, 162, 105, 127, 0, 155, 172
		})]
		public IC3DGeometryContainerUtils.HoleHelper getHoleHelper()
		{
			if (this.holeHelper == null)
			{
				if (this.container.getFaces().Length > 2 && this.container.getFaces()[2] != null)
				{
					this.holeHelper = new IC3DGeometryContainerUtils.HoleHelper(this.container.getFaces()[2]);
				}
				else
				{
					this.holeHelper = new IC3DGeometryContainerUtils.HoleHelper();
				}
			}
			return this.holeHelper;
		}

		/// <summary>
		/// Collects every per-face edge whose endpoints are v1 and v2 in either order. Edges belong
		/// to faces, so an edge shared by two faces is found once from each.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Signature("(Lorg/renleza/lib3d2/buffers/C3DBufferGeometry;Lorg/renleza/lib3d2/buffers/C3DBufferGeometry$Vertex;Lorg/renleza/lib3d2/buffers/C3DBufferGeometry$Vertex;)Ljava/util/Set<Lorg/renleza/lib3d2/buffers/C3DBufferGeometry$Edge;>;")]
		[LineNumberTable(new byte[]
		{
			159, 11, 130, 103, 111, 120, 106, 127, 30, 233,
			61, 42, 234, 72
		})]
		public static Set findEdgesFromVertices(C3DBufferGeometry shape, C3DBufferGeometry.Vertex v1, C3DBufferGeometry.Vertex v2)
		{
			HashSet hashSet = new HashSet();
			for (int i = 0; i < shape.getFaceCount(); i++)
			{
				// A face's edge count equals its corner count in the face array, since each corner
				// starts one edge.
				for (int j = 0; j < shape.getContainer().getFaces()[0][i]; j++)
				{
					C3DBufferGeometry.Edge edge = shape.getEdge(i, j);
					if ((edge.getVertexIndex(0) == v1.getIndex() && edge.getVertexIndex(1) == v2.getIndex()) || (edge.getVertexIndex(1) == v1.getIndex() && edge.getVertexIndex(0) == v2.getIndex()))
					{
						hashSet.add((object)edge);
					}
				}
			}
			return hashSet;
		}

		/// <summary>
		/// Maps a face-relative corner number to the shared Vertex: a face's first edge index is
		/// also its first position in the index buffer. vertexIndex is not wrapped, so it must lie
		/// below the face's corner count.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 20, 130, 109, 109, 111
		})]
		public C3DBufferGeometry.Vertex getVertex(int faceIndex, int vertexIndex)
		{
			C3DBufferGeometry.Face[] faces = this.getComponents().faces;
			C3DBufferGeometry.Vertex[] vertices = this.getComponents().vertices;
			int[] indices = this.getContainer().getIndices()[0];
			return vertices[indices[faces[faceIndex].getFirstEdgeIndex() + vertexIndex]];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[Signature("(Lorg/renleza/lib3d2/buffers/C3DBufferGeometry;Lorg/renleza/lib3d2/buffers/C3DBufferGeometry$Vertex;)Ljava/util/Set<Lorg/renleza/lib3d2/buffers/C3DBufferGeometry$Face;>;")]
		[LineNumberTable(1684)]
		public static Set findFacesFromVertex(C3DBufferGeometry shape, C3DBufferGeometry.Vertex v)
		{
			return C3DBufferGeometry.findFacesFromVertex(shape.getComponents(), v);
		}

		/// <summary>
		/// Reuses a live cached graph if there is one, which may carry buffer indices. Otherwise it
		/// builds a graph whose faces get buffer index -1, skipping the tessellation that computing
		/// offsets would trigger, and does not cache it.
		/// </summary>
		[LineNumberTable(511)]
		public C3DBufferGeometry.Components getComponentsWithoutBufferindices()
		{
			C3DBufferGeometry.Components cached = (components == null) ? null : ((C3DBufferGeometry.Components)components.get());
			return cached ?? new C3DBufferGeometry.Components(this, calcBufferIndices: false);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[Signature("(Lorg/renleza/lib3d2/buffers/C3DBufferGeometry;Lorg/renleza/lib3d2/buffers/C3DBufferGeometry$Edge;)Ljava/util/List<Lorg/renleza/lib3d2/buffers/C3DBufferGeometry$Face;>;")]
		[LineNumberTable(1653)]
		public static List findFacesFromEdge(C3DBufferGeometry shape, C3DBufferGeometry.Edge e)
		{
			return C3DBufferGeometry.findFacesFromEdge(shape, e, (BooleanList)null);
		}

		/// <summary>
		/// Lists every face having an edge with the same endpoints as e. When flipped is given, one
		/// boolean per match is appended, parallel to the returned list: false for the same
		/// direction, true for reversed. A face holding the edge twice is listed twice.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Signature("(Lorg/renleza/lib3d2/buffers/C3DBufferGeometry$Components;Lorg/renleza/lib3d2/buffers/C3DBufferGeometry$Edge;Lorg/renleza/collections/BooleanList;)Ljava/util/List<Lorg/renleza/lib3d2/buffers/C3DBufferGeometry$Face;>;")]
		[LineNumberTable(new byte[]
		{
			157, 239, 98, 103, 104, 104, 107, 119, 112, 127,
			4, 100, 136, 109, 127, 4, 100, 136, 235, 53,
			44, 234, 80
		})]
		public static List findFacesFromEdge(C3DBufferGeometry.Components components, C3DBufferGeometry.Edge e, BooleanList flipped)
		{
			ArrayList arrayList = new ArrayList();
			C3DBufferGeometry.Face[] faces = components.faces;
			C3DBufferGeometry.Edge[] edges = components.edges;
			for (int i = 0; i < faces.Length; i++)
			{
				int edgeCount = faces[i].getEdgeCount();
				for (int j = 0; j < edgeCount; j++)
				{
					C3DBufferGeometry.Edge edge = edges[faces[i].getFirstEdgeIndex() + j];
					if (e.getVertexIndex(0) == edge.getVertexIndex(0) && e.getVertexIndex(1) == edge.getVertexIndex(1))
					{
						if (flipped != null)
						{
							flipped.add(false);
						}
						arrayList.add((object)faces[i]);
					}
					else if (e.getVertexIndex(0) == edge.getVertexIndex(1) && e.getVertexIndex(1) == edge.getVertexIndex(0))
					{
						if (flipped != null)
						{
							flipped.add(true);
						}
						arrayList.add((object)faces[i]);
					}
				}
			}
			return arrayList;
		}

		/// <summary>
		/// Returns every edge, across all faces, that starts or ends at v1.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Signature("(Lorg/renleza/lib3d2/buffers/C3DBufferGeometry$Components;Lorg/renleza/lib3d2/buffers/C3DBufferGeometry$Vertex;)Ljava/util/Set<Lorg/renleza/lib3d2/buffers/C3DBufferGeometry$Edge;>;")]
		[LineNumberTable(new byte[]
		{
			159, 8, 162, 103, 104, 104, 107, 107, 106, 112,
			127, 2, 234, 61, 9, 234, 73
		})]
		public static Set findEdgesFromVertex(C3DBufferGeometry.Components c, C3DBufferGeometry.Vertex v1)
		{
			HashSet hashSet = new HashSet();
			C3DBufferGeometry.Face[] faces = c.faces;
			C3DBufferGeometry.Edge[] edges = c.edges;
			for (int i = 0; i < faces.Length; i++)
			{
				int edgeCount = faces[i].getEdgeCount();
				for (int j = 0; j < edgeCount; j++)
				{
					C3DBufferGeometry.Edge edge = edges[faces[i].getFirstEdgeIndex() + j];
					if (edge.getVertexIndex(0) == v1.getIndex() || edge.getVertexIndex(1) == v1.getIndex())
					{
						hashSet.add((object)edge);
					}
				}
			}
			return hashSet;
		}

		/// <summary>
		/// Returns the numbers of faces having an edge between the two vertex indices in either
		/// direction; a face appears once per matching edge.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			157, 244, 66, 103, 111, 119, 107, 127, 14, 232,
			61, 39, 234, 72
		})]
		public static IntList findFacesFromEdge(C3DBufferGeometry shape, int vertexIdx1, int vertexIdx2)
		{
			IntList intList = new IntList();
			for (int i = 0; i < shape.getFaceCount(); i++)
			{
				int edgeCount = shape.getContainer().getFaces()[0][i];
				for (int j = 0; j < edgeCount; j++)
				{
					C3DBufferGeometry.Edge edge = shape.getEdge(i, j);
					if ((edge.getVertexIndex(0) == vertexIdx1 && edge.getVertexIndex(1) == vertexIdx2) || (edge.getVertexIndex(1) == vertexIdx1 && edge.getVertexIndex(0) == vertexIdx2))
					{
						intList.add(i);
					}
				}
			}
			return intList;
		}

		/// <summary>
		/// Edges are stored in index-buffer order, so the absolute edge number is the face's first
		/// index position plus the relative edge number, e.g. face start 8 and edge 2 give edge 10.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 23, 162, 109, 109
		})]
		public C3DBufferGeometry.Edge getEdge(int faceIndex, int edgeIndex)
		{
			C3DBufferGeometry.Face[] faces = this.getComponents().faces;
			C3DBufferGeometry.Edge[] edges = this.getComponents().edges;
			return edges[faces[faceIndex].getFirstEdgeIndex() + edgeIndex];
		}

		/// <summary>
		/// One entry per face in the face-size array, unfilled holes included.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(103)]
		public int getFaceCount()
		{
			return this.container.getFaces()[0].Length;
		}

		/// <summary>
		/// Clears every cache, including the component graph and hole helper that update() keeps;
		/// needed after the face or index layout changes.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 120, 66, 103, 104, 104
		})]
		public void refresh()
		{
			this.update();
			this.components = null;
			this.holeHelper = null;
		}

		/// <summary>
		/// Tests the geometry, transformed by matrix, against the box from -1 to 1. A bounding-box
		/// rejection comes first, then a check that every vertex lies inside, which adds the
		/// container whatever the mode. For INTERSECTS_OBJECT faces are tested until the first
		/// overlap adds the container once; CONTAINS_COMPONENTS is delegated to the component
		/// graph; any other mode returns false.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Signature("([FLorg/renleza/lib3d2/IC3DIntersectableObject$IntersectionMode;Ljava/util/Collection<Lorg/renleza/lib3d2/IC3DIntersectableObject;>;)Z")]
		[LineNumberTable(new byte[]
		{
			159, 110, 66, 106, 131, 106, 110, 131, 103, 104,
			105, 131, 159, 5, 111, 111, 112, 102, 105, 105,
			100, 109, 110, 107, 134, 110, 105, 109, 105, 124,
			17, 201, 127, 4, 110, 227, 57, 236, 74, 110,
			114, 120, 110, 131, 108, 114, 116, 107, 107, 107,
			127, 7, 110, 163, 106, 109, 105, 118, 15, 201,
			127, 4, 110, 227, 57, 236, 75, 235, 18, 236,
			112, 227, 69, 210
		})]
		public bool getIntersection(float[] matrix, IC3DIntersectableObject.IntersectionMode mode, Collection result)
		{
			if (this.isOutside(matrix))
			{
				return false;
			}
			if (this.isInside(matrix))
			{
				result.add((object)this.container);
				return true;
			}
			// Shared static scratch rows receive the transformed triangle corners.
			float[][] triangle = trivertices;
			IC3DGeometryContainerUtils.HoleHelper holeHelper = this.getHoleHelper();
			// Dropping a helper without holes lets the face loop skip the per-face hole lookup.
			if (!holeHelper.hasHoles())
			{
				holeHelper = null;
			}
			// SwitchMaps turns the enum ordinal into a case number: 1 for INTERSECTS_OBJECT, 2 for
			// CONTAINS_COMPONENTS, 0 for anything else.
			int modeCase = C3DBufferGeometry.SwitchMaps.intersectionMode[mode.ordinal()];
			if (modeCase == 2)
			{
				return this.getComponents().getIntersection(matrix, mode, result);
			}
			if (modeCase != 1)
			{
				return false;
			}
			float[] vertices = this.container.getVertexAttr()[0];
			int[] indices = this.container.getIndices()[0];
			int[] faces = this.container.getFaces()[0];
			int faceCount = faces.Length;
			int[][] tessIndices = this.getTessIndices();
			float[][] addVertices = this.getAddVertices();
			int firstIndex = 0;
			for (int i = 0; i < faceCount; i++)
			{
				if (holeHelper != null && holeHelper.isUnfilledHole(i))
				{
					firstIndex += faces[i];
					continue;
				}
				// Tessellated faces are tested triangle by triangle; each corner is resolved
				// through getTessVertex and then transformed.
				if (this.isConcave(i))
				{
					int count = tessIndices[i].Length;
					for (int j = 0; j < count; j += 3)
					{
						for (int k = 0; k < 3; k++)
						{
							C3DGLUTessellator.getTessVertex(tessIndices[i][j + k], vertices, addVertices[i], triangle[k]);
							Utilities3D.applyMatrix(matrix, triangle[k], 0, triangle[k]);
						}
						if (OverlapUtilities.triBox3D(boxcenter[0], boxcenter[1], boxcenter[2], halfsizes, triangle))
						{
							result.add((object)this.container);
							return true;
						}
					}
				}
				else if (faces[i] == 1)
				{
					// A one-corner face is a point and needs only a point-in-box test.
					Utilities3D.applyMatrix(matrix, vertices, 3 * indices[firstIndex], triangle[0]);
					if (OverlapUtilities.pointBox3D(boxcenter, halfsizes, triangle[0]))
					{
						result.add((object)this.container);
						return true;
					}
				}
				else if (faces[i] == 2)
				{
					// A two-corner face is a segment; repeating its second corner makes a
					// degenerate triangle so the same triangle-box test applies.
					Utilities3D.applyMatrix(matrix, vertices, 3 * indices[firstIndex], triangle[0]);
					Utilities3D.applyMatrix(matrix, vertices, 3 * indices[firstIndex + 1], triangle[1]);
					triangle[2][0] = triangle[1][0];
					triangle[2][1] = triangle[1][1];
					triangle[2][2] = triangle[1][2];
					if (OverlapUtilities.triBox3D(boxcenter[0], boxcenter[1], boxcenter[2], halfsizes, triangle))
					{
						result.add((object)this.container);
						return true;
					}
				}
				else
				{
					// Fan triangles as in getTriangles: n == 0 picks the face's first corner,
					// while n = 1 and 2 pick corners m + 1 and m + 2.
					int triangleCount = faces[i] - 2;
					for (int m = 0; m < triangleCount; m++)
					{
						for (int n = 0; n < 3; n++)
						{
							int offset = 3 * indices[firstIndex + ((n == 0) ? 0 : (m + n))];
							Utilities3D.applyMatrix(matrix, vertices, offset, triangle[n]);
						}
						if (OverlapUtilities.triBox3D(boxcenter[0], boxcenter[1], boxcenter[2], halfsizes, triangle))
						{
							result.add((object)this.container);
							return true;
						}
					}
				}
				// Must advance for every face that does not return, so the next face reads its own
				// corners.
				firstIndex += faces[i];
			}
			return false;
		}

		/// <summary>
		/// Rejects by the transformed bounding box, then lets each face of the component graph add
		/// its own hits to result.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 90, 130, 106, 131
		})]
		public bool getRayIntersection(float[] matrix, IC3DIntersectableObject.IntersectionModeRay mode, Vector3Df rayOrig, Vector3Df rayDir, IC3DIntersectableObject.RayIntersectionResult result)
		{
			if (this.isOutside(matrix))
			{
				return false;
			}
			return this.getComponents().getRayIntersection(matrix, mode, rayOrig, rayDir, result);
		}

		/// <summary>
		/// Three floats per position, so a buffer of 12 floats holds 4 vertices.
		/// </summary>
		[LineNumberTable(252)]
		public int getVertexCount()
		{
			return this.container.getVertexAttr()[0].Length / 3;
		}

		/// <summary>
		/// Returns the cached graph while the weak reference still holds it; otherwise builds a new
		/// graph with buffer indices and caches it weakly. A caller that keeps the returned object
		/// keeps it alive.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 17, 162, 125, 104, 141
		})]
		public C3DBufferGeometry.Components getComponents()
		{
			C3DBufferGeometry.Components components;
			if (this.components == null || (components = (C3DBufferGeometry.Components)this.components.get()) == null)
			{
				components = new C3DBufferGeometry.Components(this);
				this.components = new WeakReference((object)components);
			}
			return components;
		}

		/// <summary> returns the Edge with the given absolute index.</summary>
		/// <param name="edgeIndexAbs"> the absolute index of the edge
		/// </param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 21, 98, 109
		})]
		public C3DBufferGeometry.Edge getEdge(int edgeIndexAbs)
		{
			C3DBufferGeometry.Edge[] edges = this.getComponents().edges;
			return edges[edgeIndexAbs];
		}

		/// <summary>
		/// Every corner in the index buffer begins one edge, so the edge count equals the index
		/// count.
		/// </summary>
		[LineNumberTable(107)]
		public int getEdgeCount()
		{
			return this.container.getIndices()[0].Length;
		}

		/// <summary> returns the Vertex with the given absolute index.</summary>
		/// <param name="absIndex"> the absolute index of the vertex
		/// </param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 18, 98, 109
		})]
		public C3DBufferGeometry.Vertex getVertex(int absIndex)
		{
			C3DBufferGeometry.Vertex[] vertices = this.getComponents().vertices;
			return vertices[absIndex];
		}

		[LineNumberTable(71)]
		public bool getIsClosedPolygon()
		{
			return this.isClosedPolygon;
		}

		/// <summary>
		/// Computes normals on first use; update() clears them so the next call recomputes.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 115, 162, 105, 135
		})]
		public float[] getNormals()
		{
			if (this.normals == null)
			{
				this.createNormals();
			}
			return this.normals;
		}

		[LineNumberTable(new byte[]
		{
			159, 126, 161, 67, 104
		})]
		public void setIsClosedPolygon(bool isClosedPolygon)
		{
			this.isClosedPolygon = isClosedPolygon;
		}

		/// <summary>
		/// Copies exactly as many floats as the position buffer holds, starting at offset in the
		/// source, then notifies the container.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 78, 66, 111, 108, 110
		})]
		public void updateVertices(float[] vertices, int offset)
		{
			float[] target = this.container.getVertexAttr()[0];
			System.Array.Copy(vertices, offset, target, 0, target.Length);
			this.container.update();
		}

		/// <summary>
		/// OBJECT mode returns the basis of face 0, whose corners start at index 0; every other
		/// mode returns the Cartesian basis.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 77, 130, 151, 141
		})]
		public Matrix4x4f getBasisTransformation(IC3DBasisProvider.CoordinateSystemMode mode)
		{
			if (C3DBufferGeometry.SwitchMaps.coordinateSystemMode[mode.ordinal()] == 1)
			{
				return this.getBasis(0, 0, 0);
			}
			return BasisUtilities.CARTESIAN_BASIS;
		}

		/// <summary>
		/// Built once from all position floats and kept until update() or a Vertex edit clears it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 119, 130, 105, 103, 116, 136
		})]
		public C3DBoundingBox getBoundingBox()
		{
			if (this.bb == null)
			{
				C3DBoundingBox c3DBoundingBox = new C3DBoundingBox();
				c3DBoundingBox.add(this.container.getVertexAttr()[0]);
				this.bb = c3DBoundingBox;
			}
			return this.bb;
		}

		/// <summary>
		/// Finds a sampling point on a face. A holed face uses the centroid of its largest
		/// tessellated triangle. A concave face projects its outline into the face plane, lets the
		/// convexifier replace it and averages the result. Otherwise, or if the convexifier returns
		/// null, the corners are averaged. The point is then snapped onto the face by a ray cast
		/// along the reversed normal.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			158, 6, 130, 99, 105, 104, 104, 105, 115, 105,
			105, 112, 127, 2, 104, 104, 103, 109, 105, 63,
			2, 137, 117, 103, 101, 108, 119, 238, 56, 236,
			75, 114, 104, 127, 4, 107, 105, 120, 115, 243,
			61, 233, 69, 107, 104, 103, 104, 104, 105, 112,
			16, 201, 105, 105, 144, 107, 191, 5, 3, 99,
			200, 100, 103, 127, 1, 107, 99, 146, 104, 127,
			19, 112, 117, 143
		})]
		public Vector3Df getSamplingPosOnFace(int faceIdx, IC3DConvexifier convexifier)
		{
			Vector3Df position = null;
			C3DBufferGeometry.Face face = this.getFace(faceIdx);
			ArrayList verticesList = face.getVerticesList();
			int vertexCount = face.getEdgeCount();
			IC3DGeometryContainerUtils.HoleHelper holeHelper = this.getHoleHelper();
			// Holes take priority over concavity; a triangle's centroid lies inside that triangle,
			// so it lies in the tessellated, filled part of the face.
			if (holeHelper.hasHoles(face.getIndex()))
			{
				int[][] tessIndices = this.getTessIndices();
				float[][] addVertices = this.getAddVertices();
				float[] vertices = this.getContainer().getVertexAttr()[0];
				Vector3Df[] corners = new Vector3Df[]
				{
					new Vector3Df(),
					new Vector3Df(),
					new Vector3Df()
				};
				int count = tessIndices[faceIdx].Length;
				// Starting below zero lets even a zero-area first triangle set the position.
				float maxArea = -1f;
				position = new Vector3Df();
				for (int i = 0; i < count; i += 3)
				{
					for (int j = 0; j < 3; j++)
					{
						C3DGLUTessellator.getTessVertex(tessIndices[faceIdx][i + j], vertices, addVertices[faceIdx], corners[j].c);
					}
					float area = GeometryUtilities.areaTriangle(corners[0], corners[1], corners[2], null);
					if (area > maxArea)
					{
						maxArea = area;
						// Triangle centroid: corners summed into position and scaled by 1/3, e.g.
						// (0,0,0), (3,0,0), (0,3,0) give (1,1,0).
						position.set(corners[0]);
						position = position.add(corners[1], position).add(corners[2], position);
						position.mul(1f / 3f, position);
					}
				}
			}
			else if (this.isConcave(faceIdx))
			{
				Vector3Df planePos = new Vector3Df();
				// The plane transformation is built from the face normal and the face's first
				// corner; its x and z outputs serve as 2D coordinates in the plane, and y is
				// dropped.
				Matrix4x4f planeTransform = BasisUtilities.createPlaneTransformation(face.getNormal(), this.getEdge(faceIdx, 0).getVertex(0).getPosition(planePos));
				float[] outline = new float[2 * vertexCount];
				for (int k = 0; k < vertexCount; k++)
				{
					planeTransform.multiply4v((Vector3Df)verticesList.get(k), planePos);
					outline[k * 2 + 0] = planePos.c[0];
					outline[k * 2 + 1] = planePos.c[2];
				}
				// The convexifier takes and returns 2D points packed as x, z pairs.
				float[] convex = convexifier.convexify(outline);
				if (convex != null)
				{
					vertexCount = convex.Length / 2;
					float sumX = 0f;
					float sumZ = 0f;
					for (int l = 0; l < vertexCount; l++)
					{
						sumX += convex[l * 2 + 0];
						sumZ += convex[l * 2 + 1];
					}
					// Mean of the convex outline's points, placed at plane height 0 and mapped
					// back to 3D by the inverse plane transformation.
					sumX /= vertexCount;
					sumZ /= vertexCount;
					position = new Vector3Df(sumX, 0f, sumZ);
					try
					{
						Matrix4x4f inverse = planeTransform.createInverse(null);
						inverse.multiply4v(position, position);
					}
					catch (java.lang.Exception ex)
					{
						ex.printStackTrace();
					}
				}
			}
			// Fallback for convex faces and for a null convexifier result: the mean of the face's
			// corners, e.g. a unit square's corners give its centre.
			if (position == null)
			{
				position = new Vector3Df();
				Iterator iterator = verticesList.iterator();
				while (iterator.hasNext())
				{
					Vector3Df vertex = (Vector3Df)iterator.next();
					position.add(vertex, position);
				}
				// vertexCount still holds the face's corner count here, because it is only
				// overwritten when the convexifier returns data, and this block is then skipped.
				position.mul(1f / vertexCount, position);
			}
			IC3DIntersectableObject.RayIntersectionResult rayIntersectionResult = new IC3DIntersectableObject.RayIntersectionResult();
			// The ray starts 100 units out along the face normal and points back along the negated
			// normal, so it meets the face's plane at the projection of position.
			face.getRayIntersection((float[])null, IC3DIntersectableObject.IntersectionModeRay.OBJECT, position.add(face.getNormal().mul(100f)), face.getNormal().negate(null), rayIntersectionResult);
			// With no hit the unsnapped position is returned; otherwise the first entry's
			// intersection point replaces it.
			if (rayIntersectionResult.data.size() > 0)
			{
				IC3DIntersectableObject.RayIntersectionResult.Entry entry = (IC3DIntersectableObject.RayIntersectionResult.Entry)rayIntersectionResult.data.get(0);
				position.set(entry.isect);
			}
			return position;
		}

		/// <summary>
		/// Drops caches derived from positions and tessellation: bounding box, normals and
		/// tessellation buffers. The component graph and hole helper are kept; refresh() clears
		/// those too.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159, 123, 162, 104, 104, 109, 109, 109, 109
		})]
		public void update()
		{
			this.bb = null;
			this.normals = null;
			this.tessIndices = null;
			this.addVertices = null;
			this.tessTexCoordIndices = null;
			this.addTexCoords = null;
		}

		/// <summary>
		/// Computes one unit normal per face with Newell's method, summing terms such as (y_c -
		/// y_f)(z_c + z_f) over each edge. This also works for concave and slightly non-planar
		/// polygons. For the square (0,0,0), (1,0,0), (1,1,0), (0,1,0) only the z sum is nonzero,
		/// 2, which normalizes to (0, 0, 1); the raw length is twice the area.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 58, 98, 111, 111, 111, 100, 111, 104, 100,
			108, 120, 103, 109, 117, 108, 108, 127, 24, 127,
			24, 255, 24, 58, 236, 72, 111, 105, 105, 57,
			169, 234, 48, 236, 82
		})]
		private void createNormals()
		{
			float[] vertices = this.container.getVertexAttr()[0];
			int[] indices = this.container.getIndices()[0];
			int[] faces = this.container.getFaces()[0];
			int faceCount = faces.Length;
			this.normals = new float[faceCount * 3];
			Vector3Df normal = new Vector3Df();
			int firstIndex = 0;
			for (int i = 0; i < faceCount; i++)
			{
				normal.set(0f, 0f, 0f);
				int edgeCount = faces[i];
				for (int j = 0; j < edgeCount; j++)
				{
					// The last corner wraps to the face's first corner to close the polygon.
					int next = (j + 1) % faces[i];
					int current = 3 * indices[firstIndex + j];
					int following = 3 * indices[firstIndex + next];
					float[] components = normal.c;
					components[0] += (vertices[current + 1] - vertices[following + 1]) * (vertices[current + 2] + vertices[following + 2]);
					components[1] += (vertices[current + 2] - vertices[following + 2]) * (vertices[current + 0] + vertices[following + 0]);
					components[2] += (vertices[current + 0] - vertices[following + 0]) * (vertices[current + 1] + vertices[following + 1]);
				}
				// Faces whose summed vector is shorter than 0.0001, such as those with collinear
				// or repeated corners, keep the zeros the array was created with.
				if (normal.length() >= 0.0001f)
				{
					normal.normalize();
					for (int k = 0; k < 3; k++)
					{
						this.normals[i * 3 + k] = normal.c[k];
					}
				}
				firstIndex += faces[i];
			}
		}

		/// <summary>
		/// Conservative rejection: the eight corners of the object-space bounding box are
		/// transformed and their axis-aligned extent compared with -1..1. True guarantees no
		/// overlap; false means only that overlap is possible.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 86, 98, 103, 127, 2, 127, 2, 103, 109,
			131, 109, 227, 59, 231, 72
		})]
		public bool isOutside(float[] mat)
		{
			float[][] corners = C3DBufferGeometry.trivertices;
			float[] min = getBoundingBox().getMin(C3DBufferGeometry.tmp1).c;
			float[] max = getBoundingBox().getMax(C3DBufferGeometry.tmp2).c;
			float[] corner = new float[3];
			// All eight corners are transformed, so rotating matrices are handled too; corners[1]
			// gathers the smallest and corners[2] the largest transformed value on each axis.
			for (int k = 0; k < 8; k++)
			{
				corner[0] = (k & 1) == 0 ? min[0] : max[0];
				corner[1] = (k & 2) == 0 ? min[1] : max[1];
				corner[2] = (k & 4) == 0 ? min[2] : max[2];
				Utilities3D.applyMatrix(mat, corner, 0, corners[0]);
				for (int i = 0; i < 3; i++)
				{
					if (k == 0 || corners[0][i] < corners[1][i])
					{
						corners[1][i] = corners[0][i];
					}
					if (k == 0 || corners[0][i] > corners[2][i])
					{
						corners[2][i] = corners[0][i];
					}
				}
			}
			for (int i = 0; i < 3; i++)
			{
				// The box is reported outside if on any axis every transformed corner lies beyond
				// +1 or every one lies below -1.
				if (corners[1][i] > 1f)
				{
					return true;
				}
				if (corners[2][i] < -1f)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// True when every position, transformed by mat, lies in the box from -1 to 1, so the whole
		/// object is contained; an empty position buffer also yields true.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 82, 66, 103, 111, 104, 109, 117, 227, 61,
			231, 70
		})]
		private bool isInside(float[] mat)
		{
			float[][] corners = C3DBufferGeometry.trivertices;
			float[] vertexAttr = getContainer().getVertexAttr()[0];
			for (int i = 0; i < vertexAttr.Length; i += 3)
			{
				Utilities3D.applyMatrix(mat, vertexAttr, i, corners[0]);
				if (!OverlapUtilities.pointBox3D(boxcenter, halfsizes, corners[0]))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Null when the container reports all faces convex, since tesselate then leaves the field
		/// unset and is called again, returning at once, on every call.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 65, 98, 105, 135
		})]
		public int[][] getTessIndices()
		{
			if (this.tessIndices == null)
			{
				this.tesselate();
			}
			return this.tessIndices;
		}

		/// <summary>
		/// All tessellation fields are filled by one tesselate call, so a null tessIndices signals
		/// that none of them is built yet.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 63, 66, 105, 135
		})]
		public float[][] getAddVertices()
		{
			if (this.tessIndices == null)
			{
				this.tesselate();
			}
			return this.addVertices;
		}

		/// <summary>
		/// A face counts as concave when the tessellation has an entry for it, which covers faces
		/// with reflex corners and faces with holes.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 69, 98, 110, 131, 104
		})]
		public bool isConcave(int face)
		{
			// The container's all-convex flag short-circuits, so no tessellation is built or
			// consulted.
			if (this.getContainer().allFacesAreConvex())
			{
				return false;
			}
			int[][] tessIndices = this.getTessIndices();
			// Also false for a face number beyond the tessellation array.
			return tessIndices != null && face < tessIndices.Length && tessIndices[face] != null;
		}

		/// <summary>
		/// Builds a local basis for a face: the first edge from edgeIndex onward that is longer
		/// than 1e-5, wrapping inside the face, gives the unit direction, and for faces of three or
		/// more corners the face normal is the second input. Points and segments get a basis from
		/// the direction alone.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 75, 162, 111, 111, 111, 103, 110, 120, 105,
			121, 127, 15, 105, 111, 114, 227, 56, 236, 75,
			103, 157
		})]
		internal Matrix4x4f getBasis(int faceIndex, int firstEdgeIndex, int edgeIndex)
		{
			float[] vertexAttr = getContainer().getVertexAttr()[0];
			int[] indices = getContainer().getIndices()[0];
			int[] faces = getContainer().getFaces()[0];
			Vector3Df direction = new Vector3Df();
			for (int i = 0; i < faces[faceIndex]; i++)
			{
				// Walks the face's corners from edgeIndex and wraps within the face: with first
				// edge 8, 4 corners and edgeIndex 10, the loop visits 10, 11, 8, 9.
				int current = firstEdgeIndex + (edgeIndex - firstEdgeIndex + i) % faces[faceIndex];
				int start = 3 * indices[current];
				// The edge's end is the next corner, wrapping from the face's last corner back to
				// its first.
				int end = 3 * indices[((current + 1 >= firstEdgeIndex + faces[faceIndex]) ? firstEdgeIndex : (current + 1))];
				direction.set(vertexAttr[end] - vertexAttr[start], vertexAttr[end + 1] - vertexAttr[start + 1], vertexAttr[end + 2] - vertexAttr[start + 2]);
				float length = direction.length();
				// If every edge is this short, the loop ends with the last difference vector,
				// unnormalized.
				if (length > 1e-05)
				{
					direction.mul(1f / length, direction);
					break;
				}
			}
			if (faces[faceIndex] > 2)
			{
				return BasisUtilities.createBasis(direction, new Vector3Df(getNormals(), faceIndex * 3));
			}
			return BasisUtilities.createBasis(direction);
		}

		/// <summary>
		/// Builds tessIndices and the related arrays in two passes. The first pass marks faces that
		/// have holes or whose corners do not all turn the same way. The second hands each marked
		/// face to C3DGLUTessellator and stores the triangle indices and extra vertices, plus their
		/// texture-coordinate counterparts when texture coordinates exist. Unmarked faces keep a
		/// null entry and are drawn as fans.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 51, 162, 110, 130, 104, 111, 100, 109, 110,
			102, 103, 109, 109, 100, 104, 104, 104, 108, 101,
			106, 100, 107, 111, 101, 134, 106, 103, 103, 133,
			103, 103, 135, 106, 106, 106, 111, 115, 115, 111,
			115, 115, 113, 113, 113, 127, 0, 101, 101, 101,
			101, 134, 126, 111, 101, 195, 103, 230, 19, 236,
			111, 109, 109, 100, 108, 106, 110, 105, 111, 113,
			113, 100, 107, 152, 127, 26, 113, 113, 102, 105,
			109, 141, 113, 145, 138, 99, 105, 139, 229, 36,
			236, 95
		})]
		private void tesselate()
		{
			// With every face convex nothing is built, and all tessellation fields stay null.
			if (this.getContainer().allFacesAreConvex())
			{
				return;
			}
			IC3DGeometryContainerUtils.HoleHelper holeHelper = this.getHoleHelper();
			int[] faces = this.container.getFaces()[0];
			int faceCount = faces.Length;
			float[][] vertexAttr = this.container.getVertexAttr();
			int[][] indices = this.container.getIndices();
			float[] vertices = vertexAttr[0];
			int[] vertexIndices = indices[0];
			this.tessIndices = new int[faceCount][];
			this.addVertices = new float[faceCount][];
			int i = 0;
			float refX = 0f;
			float refY = 0f;
			float refZ = 0f;
			// Marking pass; i walks the index buffer and jumps to end for faces that are settled
			// early.
			for (int j = 0; j < faceCount; j++)
			{
				int first = i;
				int end = i + faces[j];
				bool isFirstNormal = true;
				// Faces with holes always need tessellation.
				if (holeHelper.hasHoles(j))
				{
					this.tessIndices[j] = C3DBufferGeometry.CONCAVE_MARKER;
					i = end;
					continue;
				}
				// For each corner, the cross product of (next - current) and (prev - current)
				// gives a vector whose direction shows which way the outline turns there.
				for (; i < end; i++)
				{
					int next = i + 1;
					if (next == end)
					{
						next = first;
					}
					int prev = i - 1;
					if (prev < first)
					{
						prev = end - 1;
					}
					int nextOffset = vertexIndices[next] * 3;
					int currentOffset = vertexIndices[i] * 3;
					int prevOffset = vertexIndices[prev] * 3;
					float ax = vertices[nextOffset] - vertices[currentOffset];
					float ay = vertices[nextOffset + 1] - vertices[currentOffset + 1];
					float az = vertices[nextOffset + 2] - vertices[currentOffset + 2];
					float bx = vertices[prevOffset] - vertices[currentOffset];
					float by = vertices[prevOffset + 1] - vertices[currentOffset + 1];
					float bz = vertices[prevOffset + 2] - vertices[currentOffset + 2];
					float cx = ay * bz - az * by;
					float cy = az * bx - ax * bz;
					float cz = ax * by - ay * bx;
					// The face's first nonzero cross product becomes the reference, and any later
					// one with a negative dot product against it reveals a reflex corner. For a
					// counter-clockwise square in the z = 0 plane every cross product is (0, 0,
					// 1), so the square stays unmarked. Zero vectors from collinear or repeated
					// corners are ignored.
					if (cx != 0f || cy != 0f || cz != 0f)
					{
						if (isFirstNormal)
						{
							refX = cx;
							refY = cy;
							refZ = cz;
							isFirstNormal = false;
						}
						else if (refX * cx + refY * cy + refZ * cz < 0f)
						{
							// Marking with the shared empty array makes isConcave true for this
							// face in the second pass.
							this.tessIndices[j] = C3DBufferGeometry.CONCAVE_MARKER;
							i = end;
							break;
						}
					}
				}
			}
			this.tessTexCoordIndices = null;
			this.addTexCoords = null;
			i = 0;
			// Second pass. isConcave reads tessIndices, which is already non-null here, so calling
			// it does not re-enter tesselate; each marked face gets its real tessellation in place
			// of the marker.
			for (int k = 0; k < faceCount; k++)
			{
				int end = i + faces[k];
				if (this.isConcave(k))
				{
					// getNormals builds the normals here if they are not cached yet; the face
					// normal is passed to the tessellator.
					float[] faceNormals = this.getNormals();
					C3DBufferGeometry.tmpNormal[0] = faceNormals[3 * k];
					C3DBufferGeometry.tmpNormal[1] = faceNormals[3 * k + 1];
					C3DBufferGeometry.tmpNormal[2] = faceNormals[3 * k + 2];
					int[] holesStartEnd = null;
					if (holeHelper.hasHoles(k))
					{
						// Hole start and end positions are derived from the face-size array and
						// passed to the tessellator with the face's index range i..end.
						holesStartEnd = holeHelper.calcHolesStartEnd(k, this.container.getFaces()[0]);
					}
					// With a second attribute array, texture coordinates and their indices are
					// tessellated alongside the positions.
					C3DGLUTessellator.Result result = ((vertexAttr.Length != 1) ? C3DGLUTessellator.tessellate(vertices, vertexIndices, i, end, holesStartEnd, C3DBufferGeometry.tmpNormal, vertexAttr[1], indices[1]) : C3DGLUTessellator.tessellate(vertices, vertexIndices, i, end, holesStartEnd, C3DBufferGeometry.tmpNormal));
					this.tessIndices[k] = result.indices;
					this.addVertices[k] = result.addVertices;
					if (vertexAttr.Length > 1)
					{
						// Texture-coordinate arrays are allocated on the first tessellated face
						// that has them, so they stay null when no face is tessellated.
						if (this.tessTexCoordIndices == null)
						{
							this.tessTexCoordIndices = new int[faceCount][];
							this.addTexCoords = new float[faceCount][];
						}
						this.tessTexCoordIndices[k] = result.indicesTexCoords;
						this.addTexCoords[k] = result.addTexCoords;
					}
					i += faces[k];
				}
				else
				{
					if (this.tessIndices != null)
					{
						this.tessIndices[k] = null;
					}
					i = end;
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[Signature("(Lorg/renleza/lib3d2/buffers/C3DBufferGeometry;Lorg/renleza/lib3d2/buffers/C3DBufferGeometry$Edge;Lorg/renleza/collections/BooleanList;)Ljava/util/List<Lorg/renleza/lib3d2/buffers/C3DBufferGeometry$Face;>;")]
		[LineNumberTable(1657)]
		public static List findFacesFromEdge(C3DBufferGeometry shape, C3DBufferGeometry.Edge e, BooleanList flipped)
		{
			return C3DBufferGeometry.findFacesFromEdge(shape.getComponents(), e, flipped);
		}

		/// <summary>
		/// Returns every face with an edge that starts or ends at v; the set keeps one entry per
		/// face even when several of its edges match.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Signature("(Lorg/renleza/lib3d2/buffers/C3DBufferGeometry$Components;Lorg/renleza/lib3d2/buffers/C3DBufferGeometry$Vertex;)Ljava/util/Set<Lorg/renleza/lib3d2/buffers/C3DBufferGeometry$Face;>;")]
		[LineNumberTable(new byte[]
		{
			157, 232, 66, 103, 104, 104, 107, 107, 106, 112,
			127, 2, 235, 61, 9, 234, 73
		})]
		public static Set findFacesFromVertex(C3DBufferGeometry.Components components, C3DBufferGeometry.Vertex v)
		{
			HashSet hashSet = new HashSet();
			C3DBufferGeometry.Face[] faces = components.faces;
			C3DBufferGeometry.Edge[] edges = components.edges;
			for (int i = 0; i < faces.Length; i++)
			{
				int edgeCount = faces[i].getEdgeCount();
				for (int j = 0; j < edgeCount; j++)
				{
					C3DBufferGeometry.Edge edge = edges[faces[i].getFirstEdgeIndex() + j];
					if (edge.getVertexIndex(0) == v.getIndex() || edge.getVertexIndex(1) == v.getIndex())
					{
						hashSet.add((object)faces[i]);
					}
				}
			}
			return hashSet;
		}

		/// <summary>
		/// Null when all faces are convex, when no face needed tessellation or when the container
		/// has no texture coordinates.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 62, 162, 105, 135
		})]
		public int[][] getTessTexCoordIndices()
		{
			if (this.tessIndices == null)
			{
				this.tesselate();
			}
			return this.tessTexCoordIndices;
		}

		/// <summary>
		/// True when the tessellator returned extra vertices for the face, meaning its tessellated
		/// indices must be resolved through getTessVertex.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 67, 98, 110, 131, 104
		})]
		public bool isSelfIntersecting(int face)
		{
			if (this.getContainer().allFacesAreConvex())
			{
				return false;
			}
			float[][] addVertices = this.getAddVertices();
			return addVertices[face] != null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 60, 130, 105, 135
		})]
		public float[][] getAddTexCoords()
		{
			if (this.tessIndices == null)
			{
				this.tesselate();
			}
			return this.addTexCoords;
		}

		/// <summary>
		/// Number of triangle corners the face contributes: 0 for an unfilled hole, 3 * (n - 2) for
		/// a fan, e.g. 9 for a pentagon, or otherwise the tessellation's index count. Components
		/// uses it to place faces in a triangle buffer.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			158, 242, 98, 111, 111, 131
		})]
		public int getTesselatedFaceSize(int i)
		{
			int[] faces = this.container.getFaces()[0];
			if (this.getHoleHelper().isUnfilledHole(i))
			{
				return 0;
			}
			return (!this.isConcave(i)) ? (3 * (faces[i] - 2)) : this.getTessIndices()[i].Length;
		}

		/// <summary>
		/// Allocates the static scratch buffers shared by every instance and fixes the test box
		/// used by all intersection methods.
		/// </summary>
		[LineNumberTable(new byte[]
		{
			159, 132, 66, 236, 160, 77, 159, 10, 159, 5,
			159, 5, 159, 5, 255, 5, 160, 91, 139, 139,
			139, 235, 160, 142, 236, 161, 52, 139, 139, 159,
			5, 255, 37, 161, 228
		})]
		static C3DBufferGeometry()
		{
			CONCAVE_MARKER = new int[0];
			trivertices = new float[][]
			{
				new float[3],
				new float[3],
				new float[3]
			};
			trivectors = new Vector3Df[]
			{
				new Vector3Df(),
				new Vector3Df(),
				new Vector3Df()
			};
			trivectors2 = new Vector3Df[]
			{
				new Vector3Df(),
				new Vector3Df(),
				new Vector3Df()
			};
			boxcenter = new float[3]
			{
				0f,
				0f,
				0f
			};
			// Half-size 1 on each axis around centre 0 gives the box from -1 to 1 that transformed
			// geometry is compared with.
			halfsizes = new float[3]
			{
				1f,
				1f,
				1f
			};
			tmp1 = new Vector3Df();
			tmp2 = new Vector3Df();
			tmp3 = new Vector3Df();
			tmp4 = new Vector3Df();
			tmpNormal = new float[3];
			tmpIsect = new IntersectionUtilities.RayTriangle3DResult();
			findNearestVertexTmp = new Vector3Df();
			calcBarycentricCoordsTmp = new Vector3Df[]
			{
				new Vector3Df(),
				new Vector3Df(),
				new Vector3Df()
			};
			extrapolateTexcoordTmp = new Vector3Df[]
			{
				new Vector3Df(),
				new Vector3Df(),
				new Vector3Df(),
				new Vector3Df(),
				new Vector3Df(),
				new Vector3Df(),
				new Vector3Df()
			};
			tmpResult = new IntersectionUtilities.LineLine3DResult();
		}

		/// <summary>
		/// Maps enum ordinals to the small case numbers used by the switches above. Constants not
		/// listed keep 0, and a constant missing at run time is skipped by its empty catch block,
		/// leaving its slot at 0.
		/// </summary>
		internal class SwitchMaps : java.lang.Object
		{
			internal static int[] intersectionMode;

			internal static int[] coordinateSystemMode;

			internal static int[] intersectionModeRay;

			[LineNumberTable(new byte[]
			{
				158, 207, 162, 255, 72, 158, 7, 255, 32, 159,
				134
			})]
			static SwitchMaps()
			{
				intersectionModeRay = new int[IC3DIntersectableObject.IntersectionModeRay.values().Length];
				try
				{
					intersectionModeRay[IC3DIntersectableObject.IntersectionModeRay.COMPONENTS.ordinal()] = 1;
				}
				catch (NoSuchFieldError)
				{
				}
				try
				{
					intersectionModeRay[IC3DIntersectableObject.IntersectionModeRay.OBJECT.ordinal()] = 2;
				}
				catch (NoSuchFieldError)
				{
				}
				coordinateSystemMode = new int[IC3DBasisProvider.CoordinateSystemMode.values().Length];
				try
				{
					coordinateSystemMode[IC3DBasisProvider.CoordinateSystemMode.OBJECT.ordinal()] = 1;
				}
				catch (NoSuchFieldError)
				{
				}
				intersectionMode = new int[IC3DIntersectableObject.IntersectionMode.values().Length];
				try
				{
					intersectionMode[IC3DIntersectableObject.IntersectionMode.INTERSECTS_OBJECT.ordinal()] = 1;
				}
				catch (NoSuchFieldError)
				{
				}
				try
				{
					intersectionMode[IC3DIntersectableObject.IntersectionMode.CONTAINS_COMPONENTS.ordinal()] = 2;
				}
				catch (NoSuchFieldError)
				{
				}
			}
		}

		/// <summary>
		/// Base of the Face, Edge and Vertex views; each holds its geometry and is identified by
		/// its runtime type, its container and an absolute index.
		/// </summary>
		[Modifiers(Modifiers.Public | Modifiers.Abstract | Modifiers.Super)]
		[Implements(new string[]
		{
			"org.renleza.caf.IMultiTypeLabelProvider",
			"org.renleza.lib3d2.IC3DComponentObject",
			"org.renleza.lib3d2.buffers.IC3DBufferObject",
			"com.esri.tool.IComponent"
		})]
		public abstract class Component : java.lang.Object, IMultiTypeLabelProvider, ITypeLabelProvider, IC3DComponentObject, IC3DMutableObject, IC3DIntersectableObject, IC3DObject, IC3DVertexProvider, IC3DBasisProvider, IC3DUIVertexProvider, IC3DBufferObject, IComponent
		{
			[Modifiers(Modifiers.Synthetic)]
			internal C3DBufferGeometry geometry;

			public abstract int getAbsoluteIndex();

			[HideFromJava]
			public abstract int getVertexCount();

			[HideFromJava]
			public abstract void copyVertices(float[] vertices, int offset);

			[HideFromJava]
			public abstract void copyTexcoords(float[] result, int offset);

			[HideFromJava]
			public abstract Matrix4x4f getBasisTransformation(IC3DBasisProvider.CoordinateSystemMode mode);

			public abstract int getIndex();

			[HideFromJava]
			public abstract bool getRayIntersection(float[] matrix, IC3DIntersectableObject.IntersectionModeRay mode, Vector3Df rayOrig, Vector3Df rayDir, IC3DIntersectableObject.RayIntersectionResult result);

			[HideFromJava]
			public abstract C3DBoundingBox getBoundingBox();

			[HideFromJava]
			public abstract int getFaceCount();

			[HideFromJava]
			public abstract bool getIntersection(float[] matrix, IC3DIntersectableObject.IntersectionMode mode, Collection result);

			[HideFromJava]
			public abstract void updateVertices(float[] vertices, int offset);

			[HideFromJava]
			public abstract IVertex getVertex(int relativeVertexIndex);

			[Signature("<T::Lorg/renleza/lib3d2/buffers/IC3DSuperGeometryContainer;>()TT;")]
			[LineNumberTable(639)]
			public IC3DSuperGeometryContainer getContainer()
			{
				return geometry.container;
			}

			[LineNumberTable(634)]
			public C3DBufferGeometry getGeometry()
			{
				return geometry;
			}

			[LineNumberTable(644)]
			public IC3DMutableObject getSuperObject()
			{
				return (IC3DMutableObject)geometry.container;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[LineNumberTable(new byte[]
			{
				158, 234, 98, 105, 104, 123, 105, 18, 194
			})]
			public override bool equals(object obj)
			{
				if (obj is C3DBufferGeometry.Component)
				{
					C3DBufferGeometry.Component component = (C3DBufferGeometry.Component)obj;
					// Equal only when both objects are of the same concrete class, share the same
					// container instance and have the same absolute index, so a Vertex and an Edge
					// with index 3 differ.
					return this.GetType() == obj.GetType() && geometry.container == component.getContainer() && getAbsoluteIndex() == component.getAbsoluteIndex();
				}
				return false;
			}

			[LineNumberTable(632)]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public Component(C3DBufferGeometry geometry)
			{
				this.geometry = geometry;
			}

			// Consistent with equals: combines the container's hash with the absolute index by
			// exclusive or.
			[MethodImpl(MethodImplOptions.NoInlining)]
			[LineNumberTable(652)]
			public override int hashCode()
			{
				return java.lang.Object.instancehelper_hashCode((object)geometry.container) ^ getAbsoluteIndex();
			}

			// Null when the container is not a Shape.
			[LineNumberTable(668)]
			public virtual com.esri.tool.Shape getShape()
			{
				return geometry.container as com.esri.tool.Shape;
			}
		}

		[Modifiers(Modifiers.Public | Modifiers.Final | Modifiers.Super)]
		public sealed partial class Components : java.lang.Object
		{
			/// <summary>
			/// The graph holds one Face per face, one Edge per index-buffer position and one Vertex
			/// per position, all created eagerly by the constructor.
			/// </summary>
			[Modifiers(Modifiers.Final)]
			internal C3DBufferGeometry.Vertex[] vertices;

			[Modifiers(Modifiers.Synthetic)]
			internal C3DBufferGeometry geometry;

			[LineNumberTable(606)]
			public C3DBufferGeometry.Face[] getFaces()
			{
				return faces;
			}

			[LineNumberTable(602)]
			public C3DBufferGeometry.Edge[] getEdges()
			{
				return edges;
			}

			[LineNumberTable(598)]
			public C3DBufferGeometry.Vertex[] getVertices()
			{
				return vertices;
			}

			/// <summary>
			/// Tests every face and ORs the results; the non-short-circuit |= keeps going after a
			/// hit so every matching face can add itself to result.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			[Signature("([FLorg/renleza/lib3d2/IC3DIntersectableObject$IntersectionMode;Ljava/util/Collection<Lorg/renleza/lib3d2/IC3DIntersectableObject;>;)Z")]
			[LineNumberTable(new byte[]
			{
				158, 246, 130, 99, 118, 46, 135
			})]
			internal bool getIntersection(float[] matrix, IC3DIntersectableObject.IntersectionMode mode, Collection result)
			{
				bool found = false;
				C3DBufferGeometry.Face[] array = faces;
				for (int i = 0; i < array.Length; i++)
				{
					C3DBufferGeometry.Face face = array[i];
					found |= face.getIntersection(matrix, mode, result);
				}
				return found;
			}

			/// <summary>
			/// Same pattern for rays: every face is asked, so all hits are collected.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			[LineNumberTable(new byte[]
			{
				158, 244, 98, 99, 118, 50, 135
			})]
			internal bool getRayIntersection(float[] matrix, IC3DIntersectableObject.IntersectionModeRay mode, Vector3Df rayOrig, Vector3Df rayDir, IC3DIntersectableObject.RayIntersectionResult result)
			{
				bool found = false;
				C3DBufferGeometry.Face[] array = faces;
				for (int i = 0; i < array.Length; i++)
				{
					C3DBufferGeometry.Face face = array[i];
					found |= face.getRayIntersection(matrix, mode, rayOrig, rayDir, result);
				}
				return found;
			}

			/// <summary>
			/// The default computes triangle-buffer offsets, which triggers tessellation through
			/// getTesselatedFaceSize.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			[LineNumberTable(new byte[]
			{
				159, 2, 130, 107
			})]
			internal Components(C3DBufferGeometry geometry)
				: this(geometry, true)
			{
			}

			/// <summary>
			/// Walks faces in order with a running edge index. Edge k runs from corner k to the
			/// next corner of its face and gets line-buffer offset 2 * k. Each face records its
			/// first edge and, when requested, the offset 3 * (triangles before it) in a triangle
			/// buffer; for convex faces of 4 and 3 corners the offsets are 0 and 6.
			/// </summary>
			[LineNumberTable(new byte[]
			{
				159, 1, 97, 67, 112, 111, 111, 105, 105, 105,
				110, 110, 100, 100, 100, 109, 106, 126, 100, 106,
				103, 122, 122, 103, 103, 103, 102, 100, 240, 51,
				236, 80, 110, 106, 50, 137
			})]
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal Components(C3DBufferGeometry geometry, bool calcBufferIndices)
			{
				this.geometry = geometry;
				int[] indices = geometry.container.getIndices()[0];
				int[] faceSizes = geometry.container.getFaces()[0];
				int faceCount = geometry.getFaceCount();
				int edgeCount = geometry.getEdgeCount();
				int vertexCount = geometry.getVertexCount();
				faces = new C3DBufferGeometry.Face[faceCount];
				edges = new C3DBufferGeometry.Edge[edgeCount];
				int bufferIndex = 0;
				int triangleCount = 0;
				int edgeIndex = 0;
				for (int i = 0; i < faceCount; i++)
				{
					int end = edgeIndex + faceSizes[i];
					faces[i] = new C3DBufferGeometry.Face(geometry, i, edgeIndex, calcBufferIndices ? (3 * triangleCount) : (-1));
					int relativeIndex = 0;
					for (; edgeIndex < end; edgeIndex++)
					{
						int startVertex = indices[edgeIndex];
						// end - faceSizes[i] is the face's first index position, so the last
						// corner's edge closes back to it.
						int endVertex = indices[(edgeIndex >= end - 1) ? (end - faceSizes[i]) : (edgeIndex + 1)];
						edges[edgeIndex] = new C3DBufferGeometry.Edge(geometry, i, startVertex, endVertex, bufferIndex, relativeIndex);
						relativeIndex++;
						bufferIndex += 2;
					}
					if (calcBufferIndices)
					{
						triangleCount += geometry.getTesselatedFaceSize(i) / 3;
					}
				}
				// One Vertex per position, independent of faces, so positions that no face uses
				// still get one.
				vertices = new C3DBufferGeometry.Vertex[vertexCount];
				for (int k = 0; k < vertexCount; k++)
				{
					vertices[k] = new C3DBufferGeometry.Vertex(geometry, k);
				}
			}
		}

		[Modifiers(Modifiers.Final | Modifiers.Super)]
		internal sealed class NormalizedPlanarFace : java.lang.Object
		{
			[LineNumberTable(1567)]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public NormalizedPlanarFace()
			{
			}
		}

		/// <summary>
		/// View of one position in the vertex buffer; both its absolute and its relative index are
		/// the position number.
		/// </summary>
		[Modifiers(Modifiers.Public | Modifiers.Final | Modifiers.Super)]
		[Implements(new string[]
		{
			"com.esri.tool.IVertex"
		})]
		public sealed class Vertex : Component, IVertex, IComponent
		{
			private int vertexIndex;

			[Modifiers(Modifiers.Synthetic)]
			internal C3DBufferGeometry owner;

			// Fills result, or a new vector when null, from the three floats at 3 * vertexIndex.
			[MethodImpl(MethodImplOptions.NoInlining)]
			[LineNumberTable(new byte[]
			{
				158, 33, 66, 100, 136, 127, 2
			})]
			public Vector3Df getPosition(Vector3Df result)
			{
				if (result == null)
				{
					result = new Vector3Df();
				}
				result.set(owner.container.getVertexAttr()[0], 3 * vertexIndex);
				return result;
			}

			[LineNumberTable(1451)]
			public override int getIndex()
			{
				return vertexIndex;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[LineNumberTable(new byte[]
			{
				158, 37, 98, 113, 104
			})]
			internal Vertex(C3DBufferGeometry geometry, int vertexIndex)
				: base(geometry)
			{
				owner = geometry;
				this.vertexIndex = vertexIndex;
			}

			// Only CONTAINS_COMPONENTS can match: the transformed position must lie in the -1..1
			// box. result may be null when only the answer is needed.
			[MethodImpl(MethodImplOptions.NoInlining)]
			[Signature("([FLorg/renleza/lib3d2/IC3DIntersectableObject$IntersectionMode;Ljava/util/Collection<Lorg/renleza/lib3d2/IC3DIntersectableObject;>;)Z")]
			[LineNumberTable(new byte[]
			{
				158, 25, 162, 116, 103, 105, 116, 117, 100, 137,
				163
			})]
			public override bool getIntersection(float[] matrix, IC3DIntersectableObject.IntersectionMode mode, Collection result)
			{
				float[] vertexAttr = owner.container.getVertexAttr()[0];
				float[][] corners = C3DBufferGeometry.trivertices;
				if (mode == IC3DIntersectableObject.IntersectionMode.CONTAINS_COMPONENTS)
				{
					Utilities3D.applyMatrix(matrix, vertexAttr, 3 * vertexIndex, corners[0]);
					if (OverlapUtilities.pointBox3D(C3DBufferGeometry.boxcenter, C3DBufferGeometry.halfsizes, corners[0]))
					{
						if (result != null)
						{
							result.add((object)this);
						}
						return true;
					}
				}
				return false;
			}

			// The ray is not used: the vertex is reported whenever its transformed position lies
			// in the test box. The entry carries the untransformed object-space position and the
			// value 1.
			[MethodImpl(MethodImplOptions.NoInlining)]
			[LineNumberTable(new byte[]
			{
				158, 21, 162, 115, 116, 103, 112, 114, 114, 123,
				131
			})]
			public override bool getRayIntersection(float[] matrix, IC3DIntersectableObject.IntersectionModeRay mode, Vector3Df rayOrig, Vector3Df rayDir, IC3DIntersectableObject.RayIntersectionResult result)
			{
				if (getIntersection(matrix, IC3DIntersectableObject.IntersectionMode.CONTAINS_COMPONENTS, (Collection)null))
				{
					float[] vertexAttr = owner.container.getVertexAttr()[0];
					float[][] corners = C3DBufferGeometry.trivertices;
					corners[0][0] = vertexAttr[3 * vertexIndex];
					corners[0][1] = vertexAttr[3 * vertexIndex + 1];
					corners[0][2] = vertexAttr[3 * vertexIndex + 2];
					result.add((IC3DIntersectableObject)this, new Vector3Df(corners[0]), 1f);
					return true;
				}
				return false;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[LineNumberTable(new byte[]
			{
				158, 16, 130, 116, 115, 117, 117
			})]
			public override void copyVertices(float[] vertices, int offset)
			{
				float[] vertexAttr = owner.container.getVertexAttr()[0];
				vertices[offset++] = vertexAttr[3 * vertexIndex];
				vertices[offset++] = vertexAttr[3 * vertexIndex + 1];
				vertices[offset++] = vertexAttr[3 * vertexIndex + 2];
			}

			// Writes three floats from the source at offset into this vertex's slot, clears the
			// owner's bounding box so the next request rebuilds it, and notifies the container.
			[MethodImpl(MethodImplOptions.NoInlining)]
			[LineNumberTable(new byte[]
			{
				158, 14, 130, 116, 109, 115, 117, 117, 115
			})]
			public override void updateVertices(float[] vertices, int offset)
			{
				float[] vertexAttr = owner.container.getVertexAttr()[0];
				owner.bb = null;
				vertexAttr[3 * vertexIndex] = vertices[offset++];
				vertexAttr[3 * vertexIndex + 1] = vertices[offset++];
				vertexAttr[3 * vertexIndex + 2] = vertices[offset++];
				owner.container.update();
			}

			[LineNumberTable(1456)]
			public override int getAbsoluteIndex()
			{
				return vertexIndex;
			}

			// Copies two floats only when a texture-coordinate buffer exists, reading the texture
			// index at position vertexIndex of the second index buffer. Without texture
			// coordinates result is left untouched.
			[MethodImpl(MethodImplOptions.NoInlining)]
			[LineNumberTable(new byte[]
			{
				158, 31, 98, 112, 111, 111, 106, 109, 141
			})]
			public override void copyTexcoords(float[] result, int offset)
			{
				if (getContainer().getVertexAttr().Length > 1)
				{
					float[] texCoords = getContainer().getVertexAttr()[1];
					int[] texCoordIndices = getContainer().getIndices()[1];
					int texIndex = texCoordIndices[vertexIndex];
					result[offset + 0] = texCoords[texIndex * 2 + 0];
					result[offset + 1] = texCoords[texIndex * 2 + 1];
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[LineNumberTable(new byte[]
			{
				158, 28, 66, 110, 116, 113, 159,
				20
			})]
			public override C3DBoundingBox getBoundingBox()
			{
				// When the owner's shared bb is null, this returns a new box holding only this
				// vertex's point without storing it in the owner.
				if (owner.bb == null)
				{
					float[] vertexAttr = owner.container.getVertexAttr()[0];
					C3DBoundingBox pointBox = new C3DBoundingBox();
					pointBox.add(vertexAttr[3 * vertexIndex], vertexAttr[3 * vertexIndex + 1], vertexAttr[3 * vertexIndex + 2]);
					return pointBox;
				}
				return owner.bb;
			}

			[LineNumberTable(1490)]
			public override int getFaceCount()
			{
				return 0;
			}

			[LineNumberTable(1525)]
			public override int getVertexCount()
			{
				return 1;
			}

			// Both branches return the Cartesian basis, so a vertex reports it whatever the mode.
			[MethodImpl(MethodImplOptions.NoInlining)]
			[LineNumberTable(new byte[]
			{
				158, 11, 66, 151, 135
			})]
			public override Matrix4x4f getBasisTransformation(IC3DBasisProvider.CoordinateSystemMode mode)
			{
				if (C3DBufferGeometry.SwitchMaps.coordinateSystemMode[mode.ordinal()] == 1)
				{
					return BasisUtilities.CARTESIAN_BASIS;
				}
				return BasisUtilities.CARTESIAN_BASIS;
			}

			// Produces text such as Vertex:5 followed by the container's string in parentheses.
			[MethodImpl(MethodImplOptions.NoInlining)]
			[LineNumberTable(1558)]
			public override string toString()
			{
				return new java.lang.StringBuilder().append("Vertex:").append(vertexIndex).append(" (").append((object)getContainer()).append(")")
					.toString();
			}

			// A vertex is its own only vertex, so every relative index returns this.
			[LineNumberTable(1563)]
			public override IVertex getVertex(int relativeVertexIndex)
			{
				return this;
			}
		}
	}
}
