using System;
using System.Collections.Generic;
using com.esri.collections;
using com.esri.lib3d.buffers;
using com.esri.util;

namespace com.esri.shape.algos
{
    /// <summary>
    /// A helper class for topology based algorithms. </summary>
    internal sealed class EdgeDataStructure
	{
		private readonly List<Edge> edges;
		private readonly List<Vert> vertices;
		/// <summary>
		/// Create the <seealso cref="EdgeDataStructure"/> from the specified geometry.
		/// </summary>
		/// <param name="c"> the geometry. </param>
		internal EdgeDataStructure(IC3DGeometryContainer c)
		{
			// Faces[0] holds one vertex count per face and Indices[0] lists the face rings back to
			// back, so a face's ring starts at the sum of the counts before it.
			int[] faces = c.Faces[0];
			int vertCount = c.VertexAttr[0].Length / 3;
			int facesCount = faces.Length;
			// Sized for three edges per vertex; the list still grows if the mesh has more.
			edges = new List<Edge>(3 * vertCount);
			vertices = new List<Vert>(vertCount);
			// Vertex ids equal positions in this list here, which lets UpdateWithFace index
			// vertices directly when no id map is given.
			for (int i = 0; i < vertCount; i++)
			{
				Vert tmpVert = new Vert(i);
				tmpVert.visited = false;
				vertices.Add(tmpVert);
			}
			int curIndex = 0;
			for (int i = 0; i < facesCount; i++)
			{
				UpdateWithFace(c, i, curIndex, null);
                // Advance past this face's ring so the next face reads its own slice of the index
                // array.
                curIndex += faces[i];
			}
		}
		/// <summary>
		/// Create the <seealso cref="EdgeDataStructure"/> from a single face.
		/// 
		/// Just creates an EdgeDataStructure for the specified face, which contains no holes.
		/// </summary>
		/// <param name="c"> the geometry. </param>
		/// <param name="faceIdx"> the index of the face to use. </param>
		/// <param name="startIndex"> the starting index of the face vertices in the indices array. </param>
		internal EdgeDataStructure(IC3DGeometryContainer c, int faceIdx, int startIndex)
		{
			int[] indices = c.Indices[0];
			int faceVertCount = c.Faces[0][faceIdx];
			edges = new List<Edge>(3 * faceVertCount);
			vertices = new List<Vert>(faceVertCount);
			// Maps geometry vertex ids to local list positions, because a single face holds only a
			// few ids scattered over the whole vertex range.
			Dictionary<int, int> absVIdToVertId = new Dictionary<int, int>();
			for (int i = 0; i < faceVertCount; i++)
			{
				// A ring that repeats an id gets one Vert for it, so the edges through it share
				// one vertex.
				if (!absVIdToVertId.ContainsKey(indices[startIndex + i]))
				{
                    absVIdToVertId[indices[startIndex + i]] = vertices.Count;
					vertices.Add(new Vert(indices[startIndex + i]));
				}
			}
			UpdateWithFace(c, faceIdx, startIndex, absVIdToVertId);
		}
		/// <summary>
		/// Adds one edge per ring side, wrapping the last vertex back to the first; a null id map
		/// means vertex ids are list positions.
		/// </summary>
		private void UpdateWithFace(IC3DGeometryContainer c, int faceIndex, int faceIndicesStart, Dictionary<int, int> absVIdToVertId)
		{
			int[] indices = c.Indices[0];
			int faceVertCount = c.Faces[0][faceIndex];
			for (int i = 0; i < faceVertCount; i++)
			{
				int a_VertIdx0 = indices[faceIndicesStart + i];
				int a_VertIdx1 = indices[faceIndicesStart + ((i + 1) % faceVertCount)];
				Vert v0 = vertices[absVIdToVertId != null ? absVIdToVertId[a_VertIdx0] : a_VertIdx0];
				Vert v1 = vertices[absVIdToVertId != null ? absVIdToVertId[a_VertIdx1] : a_VertIdx1];
				Edge lEdge = new Edge(v0, v1);
				// Linear search, so building the structure costs time proportional to edges times
				// ring sides; Edge.Equals makes a reversed side match the stored edge.
				int lEdgeIndex = edges.IndexOf(lEdge);
				if (lEdgeIndex < 0)
				{
					edges.Add(lEdge);
				}
				else
				{
					lEdge = edges[lEdgeIndex];
				}
				// A face that passes the same edge twice is recorded once.
				lEdge.adjFaces.AddIfUnique(faceIndex);
				if (!v0.adjEdges.Contains(lEdge))
				{
					v0.adjEdges.Add(lEdge);
				}
				if (!v1.adjEdges.Contains(lEdge))
				{
					v1.adjEdges.Add(lEdge);
				}
			}
		}

		/// <summary>
		/// Access to the vertices.
		/// </summary>
		/// <returns> the vertices </returns>
		internal List<Vert> Vertices => vertices;

		/// <summary>
		/// Storage class for a vertex.
		/// </summary>
		internal sealed class Vert
		{
			internal readonly List<Edge> adjEdges;
			internal int vertId;
			internal bool visited;

			/// <summary>
			/// Constructor.
			/// </summary>
			/// <param name="vId"> the id of the vertex in the geometry. </param>
			internal Vert(int vId)
			{
				this.vertId = vId;
				adjEdges = new List<Edge>();
			}

			/// <summary>
			/// Hash and equality use only vertId, so two Vert objects for the same geometry vertex
			/// count as equal.
			/// </summary>
			public override int GetHashCode() => vertId;

			public override bool Equals(object otherVert) => otherVert == (object)this || (otherVert is Vert vert && vertId == vert.vertId);
		}

		/// <summary>
		/// Storage class for an edge.
		/// </summary>
		internal sealed class Edge
		{
			internal Vert v0;
			internal Vert v1;
			internal readonly IntList adjFaces;
			/// <summary>
			/// Constructor.
			/// </summary>
			/// <param name="v0"> the first end vertex. </param>
			/// <param name="v1"> the second vertex. </param>
			internal Edge(Vert v0, Vert v1)
			{
				// Ends are stored with the smaller vertId first, so A-B and B-A compare equal and
				// share one Edge.
				if (v0.vertId < v1.vertId)
				{
					this.v0 = v0;
					this.v1 = v1;
				}
				else
				{
					this.v0 = v1;
					this.v1 = v0;
				}
				adjFaces = new IntList();
			}

			public override int GetHashCode() => ArrayUtilities.HashCode(new Vert[] { v0, v1 });

			/// <summary>
			/// Ends are compared by reference, so edges match only when built from the same Vert
			/// objects of one structure.
			/// </summary>
			public override bool Equals(object otherEdge) => otherEdge == (object)this || (otherEdge is Edge edge && v0 == edge.v0 && v1 == edge.v1);

			/// <summary>
			/// Get the opposite vertex of an edge.
			/// </summary>
			/// <param name="vert"> the vertex </param>
			/// <returns> the opposite vertex; the first end vertex if <code>vert</code> is not the first end vertex of this edge </returns>
			internal Vert GetOtherEnd(Vert vert) => vert != v0 ? v0 : v1;
		}
	}
}
