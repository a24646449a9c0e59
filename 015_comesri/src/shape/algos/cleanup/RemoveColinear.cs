/*
 * Removes vertices that lie on a nearly straight line between their two neighbours.
 * removeColinearPoints walks the vertices of an EdgeDataStructure built once from the container
 * and tests the angle between each vertex's two edges. Optionally, uvsAreLinearInterpolation
 * checks that the texture coordinates there are a linear interpolation of the neighbours'. The
 * vertex is then taken out of every face adjacent to its first edge, and unreferenced vertices and
 * emptied faces are cleaned up at the end.
 */
using System;

using com.esri.collections;

using com.esri.lib3d.buffers;

using com.esri.math;

namespace com.esri.shape.algos.cleanup
{
	internal sealed class RemoveColinear
	{

		private static readonly float UVTOL = 1e-3F;

		/// <summary>
		/// Predicts the UV of corner sideIdx in each texture set by interpolating between the
		/// previous and next corners, weighted by distance along the edges. With the corner 1 from
		/// the previous corner and 3 from the next, the prediction is (3 * uv0 + 1 * uv2) / 4. Sets
		/// missing attributes or indices are skipped, and it returns false once a prediction is off
		/// by UVTOL or more.
		/// </summary>
		private static bool uvsAreLinearInterpolation(IC3DGeometryContainer c, int faceIdx, int startIndex, int sideIdx)
		{
			 int numVertsInFace = c.getFaces()[0][faceIdx];
			 int v0 = (sideIdx + numVertsInFace - 1) % numVertsInFace;
			 int v2 = (sideIdx + 1) % numVertsInFace;
			 int numTextureCoordSets = c.getVertexAttr().Length - 1;
			 int[] vertInds = c.getIndices()[0];
			 float[] vertices = c.getVertexAttr()[0];

			 Vector3Df p1 = C3DGeometryContainerUtils.getVertexPosition(vertInds[startIndex + sideIdx], vertices);
			 Vector3Df p2 = C3DGeometryContainerUtils.getVertexPosition(vertInds[startIndex + v2], vertices);
			 Vector3Df pm1 = C3DGeometryContainerUtils.getVertexPosition(vertInds[startIndex + v0], vertices);

			 float pm1p1Dist = p1.Sub(pm1).length();
			 float p2p1Dist = p2.Sub(p1).length();

			 for(int texInd = 0; texInd < numTextureCoordSets; texInd++)
			 {
				  if(c.getVertexAttr()[1 + texInd] != null && c.getIndices()[1 + texInd] != null)
				  {
						Vector2Df uv0 = C3DGeometryContainerUtils.getTextureCoordinates(c.getIndices()[1 + texInd][startIndex + v0], c.getVertexAttr()[1 + texInd]);
						Vector2Df uv2 = C3DGeometryContainerUtils.getTextureCoordinates(c.getIndices()[1 + texInd][startIndex + v2], c.getVertexAttr()[1 + texInd]);
						Vector2Df uvCur = C3DGeometryContainerUtils.getTextureCoordinates(c.getIndices()[1 + texInd][startIndex + sideIdx], c.getVertexAttr()[1 + texInd]);

						Vector2Df interpolated = (uv0.mul(p2p1Dist).add(uv2.mul(pm1p1Dist))).mul(1.0F / (pm1p1Dist + p2p1Dist));
						Vector2Df diff = uvCur.sub(interpolated);

						if(Math.Sqrt(diff.c[0] * diff.c[0] + diff.c[1] * diff.c[1]) >= UVTOL)
						{
							 return false;
						}
				  }
			 }
			 return true;
		}

		internal static IntList removeColinearPoints(IC3DGeometryContainer c, float angleTol, bool keepUVs, bool protectBoundary)
		{
			 int removedVerts = 0;
			 bool emptyFaces = false;
			 IntList removedFaces = new IntList();
			 // Threshold on the angle between the two edge directions: a straight line gives π, so
			 // an angleTol of 1 degree accepts angles of about 179 degrees or more.
			 double angTolRad = Math.PI - MathUtilities.ToRadians(angleTol);
			 EdgeDataStructure eDat = new EdgeDataStructure(c);
			 int texIndex = 0;
			 int[] faceCounts = c.getFaces()[0];
			 float[] vertices = c.getVertexAttr()[0];

			 int[] firstEdgeIndex = null;
			 if(keepUVs)
			 {
				  firstEdgeIndex = C3DGeometryContainerUtils.getFirstEdgeIndices(c);
			 }

			 foreach(EdgeDataStructure.Vert v in eDat.getVerts())
			 {
				  if(v.adjEdges.Count != 2)
				  {
						continue;
				  }

				  // With protectBoundary set, a vertex whose first edge borders at most one face
				  // is kept.
				  if(protectBoundary && v.adjEdges[0].adjFaces.size() <= 1)
				  {
						continue;
				  }

				  Vector3Df pc = C3DGeometryContainerUtils.getVertexPosition(v.adjEdges[0].getOtherEnd(v).vertId, vertices);
				  Vector3Df pd = C3DGeometryContainerUtils.getVertexPosition(v.adjEdges[1].getOtherEnd(v).vertId, vertices);
				  Vector3Df p0 = C3DGeometryContainerUtils.getVertexPosition(v.vertId, vertices);

				  Vector3Df vc = pc.Sub(p0);
				  Vector3Df vd = pd.Sub(p0);
				  float lc = vc.length();
				  float ld = vd.length();

				  // Edges shorter than 1e-4 give no reliable direction, so such vertices are kept.
				  if(lc < 1e-4f || ld < 1e-4f)
				  {
						continue;
				  }

				  vc.mulEq(1 / lc);
				  vd.mulEq(1 / ld);

				  double dvcvd = GeometryUtilities.AngleBetweenUnitVectorsRad(vc, vd);
				  if(dvcvd < angTolRad)
				  {
						continue;
				  }

				  IntList adjFaces = v.adjEdges[0].adjFaces;

				  if(keepUVs)
				  {
						/*
						 * For each face we want to check if the texture coordinates at this vertex are linearly interpolated.
						 * Otherwise we don't want to remove it
						 */
						bool ok = true;
						foreach(int faceIdx in adjFaces)
						{
							 if(faceCounts[faceIdx] >= 3)
							 {
								  int sideIdx = C3DGeometryContainerUtils.findVertexIndex(c.getIndices()[texIndex], v.vertId, firstEdgeIndex[faceIdx], firstEdgeIndex[faceIdx + 1]);
								  if(!uvsAreLinearInterpolation(c, faceIdx, firstEdgeIndex[faceIdx], sideIdx))
								  {
										ok = false;
										break;
								  }
							 }
						}
						if(!ok)
						{
							 continue;
						}
				  }


				  foreach(int faceIdx in adjFaces)
				  {
						// A three-corner face would drop below a triangle, so it is emptied
						// instead of shortened.
						if(faceCounts[faceIdx] < 4)
						{
							 C3DGeometryContainerUtils.makeFaceEmpty(faceIdx, c);
							 emptyFaces = true;
						}
						else
						{
							 C3DGeometryContainerUtils.removeIndexFromFaceAbsVId(faceIdx, v.vertId, c);
						}

						removedVerts++;
						if(keepUVs)
						{
							 // Edits shift the index offsets, so the first-edge table is rebuilt
							 // before the next UV check.
							 firstEdgeIndex = C3DGeometryContainerUtils.getFirstEdgeIndices(c);
						}
				  }
			 }
			 if(removedVerts > 0)
			 {
				  c.getVertexAttr()[0] = Utilities3D.removeUnreferencedVertices(vertices, c.getIndices()[0]);
			 }

			 if(emptyFaces)
			 {
				  C3DGeometryContainerUtils.removeEmptyFaces(c, removedFaces);
			 }

			 return removedFaces;
		}
	}

}
