using System;
using com.esri.collections;
using com.esri.lib3d.buffers;
using com.esri.math;

namespace com.esri.shape.algos
{
	using Utilities3D = com.esri.math.Utilities3D;

	/// <summary>
	/// An algorithm that removes vertices that are in the middle of two other vertices so
	/// that the vertex it is removed and the angle of the preceding edges is as close as to 180 degrees.
	/// </summary>
	internal sealed class RemoveColinear
	{
		private static readonly float UVTOL = 1E-3f;


		private static bool uvsAreLinearInterpolation(IC3DGeometryContainer c, int faceIdx, int startIndex, int sideIdx)
		{
			int numVertsInFace = c.Faces[0][faceIdx];
			int prevSideIdx = (sideIdx + numVertsInFace - 1) % numVertsInFace;
			int nextSideIdx = (sideIdx + 1) % numVertsInFace;
			// VertexAttr[0] holds positions; every further attribute is one texture channel with
			// its own index array in Indices.
			int numTextures = c.VertexAttr.Length - 1;
			int[] indices = c.Indices[0];
			float[] vertices = c.VertexAttr[0];
			Vector3Df a = C3DGeometryContainerUtils.GetVertexPosition(indices[startIndex + sideIdx], vertices); // a the position of the vertex we check for removal
			Vector3Df n = C3DGeometryContainerUtils.GetVertexPosition(indices[startIndex + nextSideIdx], vertices); // n the position of the next vertex
			Vector3Df m = C3DGeometryContainerUtils.GetVertexPosition(indices[startIndex + prevSideIdx], vertices); // m the position of the previous vertex, we interpolate values from m to n
			// The comments on these two lines name the distances the other way round: an is |a−m|
			// and ma is |n−a|.
			float an = (a.Sub(m, null)).Length; // distance from a to m
			float ma = (n.Sub(a, null)).Length; // distance from a to n
			for (int texture = 0; texture < numTextures; texture++)
			{
				if (c.VertexAttr[1 + texture] == null)
				{
					continue;
				}
				if (c.Indices[1 + texture] == null)
				{
					continue;
				}
				Vector2Df uvm = C3DGeometryContainerUtils.GetTextureCoordinates(c.Indices[1 + texture][startIndex + prevSideIdx], c.VertexAttr[1 + texture]);
				Vector2Df uvn = C3DGeometryContainerUtils.GetTextureCoordinates(c.Indices[1 + texture][startIndex + nextSideIdx], c.VertexAttr[1 + texture]);
				Vector2Df uva = C3DGeometryContainerUtils.GetTextureCoordinates(c.Indices[1 + texture][startIndex + sideIdx], c.VertexAttr[1 + texture]);
				// Interpolates by distance along m→a→n: uv(m)·|n−a| + uv(n)·|a−m|, divided by the
				// total. With |a−m| = 1 and |n−a| = 3, uva should be 0.75·uvm + 0.25·uvn.
				Vector2Df interp = ((uvm.Mul(ma)).Add(uvn.Mul(an))).Mul(1.0f / (an+ma));
				Vector2Df diff = uva.Sub(interp);

				// UV deviation of 0.001 or more keeps the vertex.
				if (Math.Sqrt(diff.c[0]*diff.c[0] + diff.c[1]*diff.c[1]) >= UVTOL)
				{
					return false;
				}
			}
			return true;
		}


		/// <summary>
		/// Execute the colinear remove algorithm.
		/// </summary>
		/// <param name="c"> the geometry. </param>
		/// <param name="angleTol"> the angle threshold in degrees, up to which we collapse the edge to the outside </param>
		/// <param name="keepUVs"> exact preservation of UVs - if set, only vertices can be removed, where the uv coordinates is linear interpolation of neighbouring vertices </param>
		/// <param name="protectBoundary"> whether vertices on edges with only one adjacent face are kept </param>
		/// <returns> the removed faces. </returns>
		internal static IntList RemoveColinearPoints(IC3DGeometryContainer c, float angleTol, bool keepUVs, bool protectBoundary)
		{
			int removedVertices = 0;
			bool adjusting = false;

			IntList removedFaces = new IntList();
			// angleTol 5 degrees gives minAngle ≈ 3.054 rad; a vertex goes only if its two edges
			// open at least that far, which is near straight.
			double minAngle = Math.PI - MathUtilities.ToRadians(angleTol);
			EdgeDataStructure eds = new EdgeDataStructure(c);
			int ci = 0;
			int[] faceVertsCount = c.Faces[0];
			float[] vertices = c.VertexAttr[0];
			int[] faceToFirstEdgeIndex = null;
			if (keepUVs)
			{
				faceToFirstEdgeIndex = C3DGeometryContainerUtils.GetFirstEdgeIndices(c);
			}
			foreach (EdgeDataStructure.Vert vert in eds.Vertices)
			{
				// Only vertices with exactly two neighbors are candidates; a vertex where more
				// edges meet is never removed.
				if (vert.adjEdges.Count != 2)
				{
					continue;
				}
				// Only the first edge's face count is tested for the boundary.
				if (protectBoundary && vert.adjEdges[0].adjFaces.Count <= 1)
				{
					continue;
				}
				Vector3Df e0 = C3DGeometryContainerUtils.GetVertexPosition(vert.adjEdges[0].GetOtherEnd(vert).vertId, vertices);
				Vector3Df e1 = C3DGeometryContainerUtils.GetVertexPosition(vert.adjEdges[1].GetOtherEnd(vert).vertId, vertices);
				Vector3Df v = C3DGeometryContainerUtils.GetVertexPosition(vert.vertId, vertices);
				Vector3Df d0 = (e0.Sub(v, null));
				Vector3Df d1 = (e1.Sub(v, null));
				float len0 = d0.Length;
				float len1 = d1.Length;
				// Below 0.0001 the direction cannot be normalized reliably, so the vertex stays.
				if (len0 < 0.0001f || len1 < 0.0001f)
				{
					continue;
				}
				d0.MulEq(1.0f / len0);
				d1.MulEq(1.0f / len1);
				if (!(GeometryUtilities.AngleBetweenUnitVectorsRad(d0, d1) >= minAngle))
				{
					// angle is below tolerance
					continue;
				}
				IntList adjFace = vert.adjEdges[0].adjFaces;
				if (keepUVs)
				{
					bool uvsLinear = true;
					foreach (int face in adjFace)
					{
						if (faceVertsCount[face] < 3)
						{
							continue; // nothing to do
						}

						// Searches Indices[ci], and ci is always 0, so this is the position index
						// array.
						int sideIdx = C3DGeometryContainerUtils.FindVertexIndex(c.Indices[ci], vert.vertId, faceToFirstEdgeIndex[face], faceToFirstEdgeIndex[face + 1]);
						if (!uvsAreLinearInterpolation(c, face, faceToFirstEdgeIndex[face], sideIdx))
						{
							uvsLinear = false;
							break;
						}
					}
					if (!uvsLinear)
					{
						continue; // vert cannot be removed;
					}
				}
				foreach (int face in adjFace)
				{
					// A triangle losing a vertex would fall to two, so the whole face is emptied.
					if (faceVertsCount[face] < 4)
					{
						C3DGeometryContainerUtils.MakeFaceEmpty(face, c);
						adjusting = true;
					}
					else
					{
						C3DGeometryContainerUtils.RemoveIndexFromFaceAbsVId(face, vert.vertId, c);
					}
					removedVertices++;
					if (keepUVs)
					{
						// Removing an index shifts the ring starts of later faces, so the offsets
						// are rebuilt before the next lookup.
						faceToFirstEdgeIndex = C3DGeometryContainerUtils.GetFirstEdgeIndices(c);
					}
				}
			}
			if (removedVertices > 0)
			{
				// Remove unused vertices:
				c.VertexAttr[0] = Utilities3D.RemoveUnreferencedVertices(vertices, c.Indices[0]);
			}
			if (adjusting)
			{
				C3DGeometryContainerUtils.RemoveEmptyFaces(c, removedFaces);
			}
			return removedFaces;
		}
	}
}
