using System;
using System.Collections.Generic;

namespace com.esri.shape.algos.cleanup
{

	using IC3DGeometryContainer = com.esri.lib3d.buffers.IC3DGeometryContainer;
	using C3DGeometryContainerUtils = com.esri.lib3d.buffers.C3DGeometryContainerUtils;
	using IntList = com.esri.collections.IntList;

	using ArrayUtilities = com.esri.util.ArrayUtilities;
	using Vector2Df = com.esri.math.Vector2Df;
	using Matrix4x4 = com.esri.math.Matrix4x4;
	using Vector2D = com.esri.math.Vector2D;
	using Vector3D = com.esri.math.Vector3D;
	using Vector3Df = com.esri.math.Vector3Df;
	using BasisUtilities = com.esri.math.BasisUtilities;
	using GeometryUtilities = com.esri.math.GeometryUtilities;
	using IntersectionUtilities = com.esri.math.IntersectionUtilities;
	using Utilities3D = com.esri.math.Utilities3D;

	/// <summary>
	/// Splits (removes) self intersecting faces into 2 or more faces. Attention is risen if a face cannot be split into
	/// one or more faces, eg the case where a face is split into an outer and inner hole. The latter is not allowed in a
	/// mesh. This means that splitSimpleSelfIntersectingFaces() can not transform all self intersecting geometries into a
	/// valid mesh.
	/// 
	/// Start by projecting on the current normal of the geometry... Gives us intersection and new vertices.
	/// 
	///      ^
	///      |1                    2 *
	///      |   \                  /
	///      |  6 *               * 7
	///      |      \     _-´     /
	///      |       \ ´¯        /
	///      |        |5        /
	///      |        |        /
	///      |      0 *---_-4 /
	///      |       /   3
	///      |      /
	///      |     /
	///      |  8 /
	///      |   *
	///      |
	///      9
	///      
	/// </summary>
	internal sealed class SplitSelfIntersectingFaces
	{
		/// <summary>
		/// Describes the intersection of an edge with a vertex. Contains vertex index, starting at v0, the
		/// id converted to a negative value (id -1 within the edge the intersections is at) and the "paramter"
		/// along the edge, tEdge, at the intersection.
		/// </summary>
		internal sealed class IntersectionDesc : System.IComparable<IntersectionDesc>
		{
		  internal int vertId;
		  internal int isecId;
		  internal float tEdge;

		  internal IntersectionDesc(int v0Id, int newVId, float t)
		  {
			vertId = v0Id;
			isecId = newVId;
			tEdge = t;
		  }

		  public int CompareTo(IntersectionDesc o)
		  {
			if (vertId != o.vertId)
			{
				return vertId.CompareTo(o.vertId);
			}
			return tEdge.CompareTo(o.tEdge);
		  }
		}


		internal static void splitSelfIntersectingFaces(IC3DGeometryContainer c, IntList facesToConsider, bool allowTopologyChanges, bool orientNormalWithY, IntList insertionIds, IntList nInsertedArr)
		{
			// Basic mesh data.
			int firstIndex = 0;
			int[][] faces = c.getFaces();
			int[] vertexCount = faces[0];
			int[] indices = c.getIndices()[0];

			if (insertionIds == null)
			{
				insertionIds = new IntList();
			}
			else
			{
				insertionIds.clear();
			}

			List<LoopExtractor.CycleTreeNode> facesToInsert = new List<LoopExtractor.CycleTreeNode>();
			int nFaces = vertexCount.Length;
			for (int i = 0; i < nFaces; i++)
			{
			  // Checking how many points in this face. If too few don't even check it.
			  int nVerts = vertexCount[i];
			  // A loop of three vertices has no pair of non-adjacent edges, so it cannot cross
			  // itself.
			  if (nVerts < 4)
			  {
				// Need at least 4 or won't have a self intersection, and we
				// won't be able to split into more than one face.
				firstIndex += nVerts;
				continue;
			  }

			  // Should the face be considered?
			  if (facesToConsider != null && !facesToConsider.contains(i))
			  {
				firstIndex += nVerts;
				continue;
			  }

			  bool intersectingEdge = false;
			  IList<Vector3Df> faceVerts = C3DGeometryContainerUtils.getFacePositions(i, c);

			  Vector3D normal = GeometryUtilities.calculateNormalD(faceVerts, true);
			  if (normal == null)
			  {
				firstIndex += nVerts;
				continue;
			  }

			  // Flipping the normal mirrors the projected plane, which reverses the winding that
			  // the clockwise and counterclockwise walkers see.
			  if (orientNormalWithY && normal.c[1] > 0)
			  {
				normal.negateEq();
			  }

			  Matrix4x4 plane_trafo = BasisUtilities.CreatePlaneTransformationD(normal, faceVerts[0].toVector3D());
			  Dictionary<int, Vector2D> faceVerts2D = projectOnto2D(faceVerts, indices, firstIndex, plane_trafo);

			  // do the search for self intersections and return the new vertices including new attributes
			  int newNVerts = intersectEdges(i, firstIndex, faceVerts, faceVerts2D, c);

			  if (newNVerts != nVerts)
			  {
				// new faces were created...
				intersectingEdge = true;
				nVerts = newNVerts;

				// intersectEdges replaced this face's run of indices in the container, so the
				// cached array no longer matches and must be fetched again before the next face.
				indices = c.getIndices()[0];
			  }

			  /*
			  * Alternative way of calculating self intersecting faces based on graphs,
			  * which can handle a lot more edge cases than the old way.
			  * 
			  * For more information: http://www.geometrictools.com/
			  * File: GteTriangulateEC.h
			  */
			  EdgeDataStructure eds = new EdgeDataStructure(c, i, firstIndex);
			  if (!intersectingEdge)
			  {
				foreach ( EdgeDataStructure.Vert v in eds.getVerts())
				{
				  if (v.adjEdges.Count > 2)
				  {
					intersectingEdge = true;
					break;
				  }
				}
			  }

			  if (intersectingEdge)
			  {
				// The 2D map and positions describe the face before the new vertices were added.
				// They are rebuilt so that every index in the edge structure has a projected
				// point.
				if (nVerts != faceVerts.Count)
				{
				  faceVerts = C3DGeometryContainerUtils.getFacePositions(i, c);
				  faceVerts2D = projectOnto2D(faceVerts, indices, firstIndex, plane_trafo);
				}
				LoopExtractor.CycleTreeNode basis = LoopExtractor.extractBasis(eds.getVerts(), faceVerts2D);
				// Without allowTopologyChanges, a face is replaced only when it yields at most one
				// loop. Faces that would break into several loops stay as they are.
				if (allowTopologyChanges || basis.numberOfCycles() <= 1)
				{
				  facesToInsert.Add(basis);
				  insertionIds.add(i);
				}
			  }

			  // nVerts now holds the enlarged count when intersection vertices were added, so
			  // firstIndex keeps pointing at the start of the next face.
			  firstIndex += nVerts;
			}

			if (facesToInsert.Count == 0)
			{
				// Done no self intersecting polygons...
				return;
			}

			// Prepare result mesh data.
			int indexPos = 0;
			int vertexInsertions = 0;
			IntList newIndices = new IntList();
			IntList newTexIndices = new IntList();
			IntList newFaceCounts = new IntList();
			IntList newFaces = new IntList();
			bool hasTex = c.hasTextures();
			C3DGeometryContainerUtils.HoleHelper holeHelper;
			if (c.hasHoles())
			{
			  holeHelper = new C3DGeometryContainerUtils.HoleHelper(c.getFaces()[2]);
			}
			else
			{
			  holeHelper = null;
			}
			int[] texIndices = hasTex ? c.getIndices()[1] : null;
			int[] firstIndices = C3DGeometryContainerUtils.getFirstEdgeIndices(c);
			int[] oldFaces = c.getFaces()[1];
			int nextOldFaces = 0;

			if (nInsertedArr == null)
			{
			  nInsertedArr = new IntList();
			}
			else
			{
			  nInsertedArr.clear();
			}

			// insertionIds is filled in ascending face order, so its last entry is the highest
			// split face. A sentinel id of nFaces with a null node makes the loop copy every face
			// after the last split face without inserting anything.
			if (insertionIds.get(insertionIds.size() - 1) != nFaces - 1)
			{
			  insertionIds.add(nFaces);
			  facesToInsert.Add(null);
			}

			for (int insertionId = 0; insertionId < insertionIds.size(); ++insertionId)
			{
			  int fid = insertionIds.get(insertionId);
			  // Insert all up until the split face, excluded.
			  for (int ind = firstIndices[indexPos]; ind < firstIndices[fid]; ++ind)
			  {
				addIndex(newIndices, newTexIndices, indices, texIndices, ind);
			  }
			  // Add the counts of the old faces, that weren't split
			  for (int ind = indexPos; ind < fid; ++ind)
			  {
				newFaceCounts.add(vertexCount[ind]);
			  }

			  for (; nextOldFaces < oldFaces.Length; ++nextOldFaces)
			  {
				if (oldFaces[nextOldFaces] > fid)
				{
				  break;
				}
				// Entries of the second face array that sit at or before fid are shifted by the
				// extra faces added so far. An entry equal to fid is taken before this face's own
				// loops are counted.
				newFaces.add(oldFaces[nextOldFaces] + vertexInsertions);
			  }

			  // If the face was split, i.e. there are more than one ring (likely the face is a hole or has holes...)
			  if (facesToInsert[insertionId] != null)
			  {
				int newFacesInserted = insertNewFaces(fid, facesToInsert[insertionId], indices, texIndices, newFaceCounts, newIndices, newTexIndices, firstIndices);
				// insertNewFaces returns the number of loops added. One is subtracted because the
				// split face itself is dropped, so three loops replacing one face shift later face
				// ids by two.
				vertexInsertions += newFacesInserted - 1;
			  }
			  // This holds the running total of extra faces up to and including this split face.
			  // It is handed to the hole helper together with insertionIds, so both lists must
			  // stay the same length.
			  nInsertedArr.add(vertexInsertions);
			  indexPos = fid + 1;
			}

			// Insert new faces into the mesh, by replacing indices and performing a removal of unused vertices.
			c.getFaces()[0] = newFaceCounts.ToArray();
			c.getFaces()[1] = newFaces.ToArray();
			c.getIndices()[0] = newIndices.ToArray();
			if (hasTex)
			{
			  c.getIndices()[1] = newTexIndices.ToArray();
			}
			// Vertices left unused by the replaced faces are dropped. This must run after the new
			// index array is stored, because it works from that array.
			c.getVertexAttr()[0] = Utilities3D.removeUnreferencedVertices(c.getVertexAttr()[0], c.getIndices()[0]);

			// Adjust/insert holes
			if (holeHelper != null)
			{ // Optional insertion of holes, but nice :-D
			  holeHelper.addedFaces(insertionIds.ToArray(), nInsertedArr.ToArray());
			  c.getFaces()[2] = holeHelper.createArray();
			}

			// Update subscribers...
			c.update();
		}

		/// <summary>
		/// Projects a 3d polygon onto a a (x,z) plane, using it's geometry normal as basis. Makes sure that each index only
		/// has one projection. (This method is reminiscent of the one in GteTriangulateEC.h). No need to make it efficient.
		/// </summary>
		private static Dictionary<int, Vector2D> projectOnto2D(IList<Vector3Df> faceVerts3D, int[] indices, int startIndex, Matrix4x4 planeTrafo)
		{
			int nVerts = faceVerts3D.Count;
			Dictionary<int, Vector2D> facesVerts2D = new Dictionary<int, Vector2D>(nVerts);
			for (int i = 0; i < nVerts; ++i)
			{
			  // Map each vertex to a 2D value.
			  if (facesVerts2D.GetValueOrNull(indices[startIndex + i]) == null)
			  {
				// Put it into it's own plane by using the plane transformation
				Vector3D v3d = planeTrafo.multiply4v(faceVerts3D[i].toVector3D(), null);
				facesVerts2D[indices[startIndex + i]] = new Vector2D(v3d.c[0], v3d.c[2]);
			  }
			}

			return facesVerts2D;
		}

		/// <summary>
		/// Takes a face id, the nodes that describes the split of the old face, and fills newCounts, newIndices and
		/// newTexIndices with the data of the new faces. Return the number of faces added through this method.
		/// </summary>
		/// <param name="faceId"> </param>
		/// <param name="node">       the node to extract data from </param>
		/// <param name="indices">    the index array to look through </param>
		/// <param name="texIndices"> the tex coord indices to look through </param>
		/// <param name="newCounts">  number of edges/vertx per new face </param>
		/// <param name="newIndices"> the new array of indices; indices of cycle are directly added, others are looked up </param>
		/// <param name="newTexIndices"> the new array of texture indices; texture indices of cycle are directly added, others are looked up </param>
		/// <param name="firstIndices">   the index of the first index of the faces in the original array </param>
		/// <returns> the number of faces added; that require a new hole marking; the removed one, is NOT counted. That is, a value of 0, means that 1 face will be removed. </returns>
		private static int insertNewFaces(int faceId, LoopExtractor.CycleTreeNode node, int[] indices, int[] texIndices, IntList newCounts, IntList newIndices, IntList newTexIndices, int[] firstIndices)
		{
		  int k = 0;
		  if (!node.cycle.isEmpty())
		  {
			int size = node.cycle.size();
			newCounts.add(size);
			++k;
			for (int i = 0; i < size; ++i)
			{
			  // Loop entries are vertex indices. The texture index is found by locating that
			  // vertex inside the old face's index range.
			  newIndices.add(node.cycle.get(i));
			  if (texIndices != null)
			  {
				// Find old corresponding index
				int relativeOldIndex = C3DGeometryContainerUtils.findVertexIndex(indices, node.cycle.get(i), firstIndices[faceId], firstIndices[faceId+1]);
				// Add corresponding texture index
				newTexIndices.add(texIndices[firstIndices[faceId] + relativeOldIndex]);
			  }
			}
		  }
		  foreach (LoopExtractor.CycleTreeNode n in node.children)
		  {
			k += insertNewFaces(faceId, n, indices, texIndices, newCounts, newIndices, newTexIndices, firstIndices);
		  }
		  return k;
		}

		/// <summary>
		/// Loops through ring (face) formed by projecting faceVerts down onto a plane spanned by x and z axis. Finds all
		/// intersections with edges, introduce intersection as new vertices in the geometry container. Everything is done
		/// in 2d, so only the attributes of the vertices are affected. New vertices are output as a list of indices,
		/// starting from 0, the "xyz" at index 0, the index 1 and so on... Returns the new set of indices.
		/// </summary>
		private static int intersectEdges(int faceId, int firstIndex, IList<Vector3Df> faceVerts, Dictionary<int, Vector2D> faceVerts2D, IC3DGeometryContainer c)
		{
		  bool hasTexture = c.hasTextures();
		  int[] indices = c.getIndices()[0];

		  // Temporary variables to store new data
		  List<Vector3Df> newVertexData = new List<Vector3Df>();
		  List<Vector2Df> newTexCoordData = new List<Vector2Df>();
		  IntersectionUtilities.SegmentSegment3DResult ssi = new IntersectionUtilities.SegmentSegment3DResult();
		  IntersectionUtilities.LineLine2DResult lli = new IntersectionUtilities.LineLine2DResult();

		  int nVerts = faceVerts.Count;
		  List<IntersectionDesc> allIntersections = new List<IntersectionDesc>();
		  // Each edge i0 is tested only against edges at least two steps later, since neighbouring
		  // edges share a vertex. When i0 is 0, the last edge is skipped because it wraps around
		  // to vertex 0.
		  for (int i0 = 0; i0 < nVerts - 2; ++i0)
		  {
			int origEdge0 = (i0 == 0 ? 1 : 0);
			for (int i1 = i0 + 2; i1 < nVerts - origEdge0; ++i1)
			{

			  // First make sure, that the intersection lies within the (x,z) of the 2D vertices
			  IntersectionUtilities.lineLine2D(faceVerts2D.GetValueOrNull(indices[firstIndex + i0]), faceVerts2D.GetValueOrNull(indices[firstIndex + i0 + 1]), faceVerts2D.GetValueOrNull(indices[firstIndex + i1]), faceVerts2D.GetValueOrNull(indices[firstIndex + ((i1 + 1) % nVerts)]), lli, 9.999999974752427E-7, 9.999999747378752E-5);

			  if (lli.type != IntersectionUtilities.LineLine2DResult.Type.INTERSECTING)
			  {
				continue;
			  }

			  /*
			  * Now also make sure that the 3d points also describe an intersection. This solves the problem, that the
			  * mesh can "commit selfmurder" in some cases. That is, if the a-b,c-d are line segments defining two
			  * different edges in a face, now if both a-c and b-d are intersecting, but the a-c does not intersect
			  * b-d, the face will be split by the intersection point of the two 2d points. If the bounding box is
			  * large enough, then a,b and c,d are heavily interleaved, meaning that the resulting faces are faces
			  * highly above each other (since those are the ones, that define a-c and b-d). Therefore we also need to
			  * check if the intersection is also likely in 3d. If there are two intersections one being a T-junction,
			  * then we assume T-junctions to be the priority...
			  */
			  IntersectionUtilities.segmentSegment3D(faceVerts[i0], faceVerts[i0 + 1], faceVerts[i1], faceVerts[((i1 + 1) % nVerts)], ssi);
			  // A 2D crossing is accepted only when the 3D segments also come within the 0.001
			  // threshold. Touching at a shared vertex, colinear edges and equal edges are not
			  // treated as crossings.
			  if (!ssi.isBelowTreshhold(0.001f) || ssi.type == IntersectionUtilities.SegmentSegment3DResult.Type.SHARED_VERTEX || ssi.type == IntersectionUtilities.SegmentSegment3DResult.Type.COLINEAR || ssi.type == IntersectionUtilities.SegmentSegment3DResult.Type.EQUAL)
			  {
				continue;
			  }

			  // Ok, both intersections seem valid, now prepare data structure for later
			  Vector3Df midpoint = ssi.getMidPoint(null);
			  // When a vertex of one edge lies on the other edge, that vertex is reused instead of
			  // creating a new one. Its id is stored as -(index+1); for example, vertex 3 becomes
			  // -4, which keeps it apart from new vertex ids starting at 0.
			  if (ssi.type == IntersectionUtilities.SegmentSegment3DResult.Type.T_JUNCTION && ssi.tJunctionVec.distanceSquared(midpoint) < 1e-06f)
			  {
				if (ReferenceEquals(ssi.tJunctionVec, faceVerts[i0]) || ReferenceEquals(ssi.tJunctionVec, faceVerts[i0 + 1]))
				{
				  int v = (ReferenceEquals(ssi.tJunctionVec, faceVerts[i0]) ? -i0 - 1 : -(i0 + 1) - 1);
				  allIntersections.Add(new IntersectionDesc(i1, v, ssi.tc));
				}
				else
				{
				  int v = (ReferenceEquals(ssi.tJunctionVec, faceVerts[i1]) ? -i1 - 1 : -((i1 + 1) % nVerts) - 1);
				  allIntersections.Add(new IntersectionDesc(i0, v, ssi.sc));
				}
				continue;
			  }

			  // Locate intersection if it already exists in the current list, so that the triangulation will not
			  // be polluted by duplicate vertices at intersection.
			  int j;
			  // A crossing already recorded within a squared distance of 1e-6 is reused, so
			  // several edge pairs meeting at one point share a single new vertex.
			  for (j = 0; j < newVertexData.Count; ++j)
			  {
				if (newVertexData[j].distanceSquared(midpoint) < 1e-06f)
				{
				  break;
				}
			  }
			  // Si and Sj are the parameters of the intersection on their respective edges from the original
			  // ring of vertices... and ssi.(s|t)c is the actual intersection on the edge.
			  if (j == newVertexData.Count)
			  {
				// New intersection found at this point, add it.
				newVertexData.Add(midpoint);
				if (hasTexture)
				{
				  // The texture coordinate is interpolated along edge i0 only. New vertices and
				  // new texture coordinates stay in the same order, so a single isecId indexes
				  // both.
				  newTexCoordData.Add(C3DGeometryContainerUtils.interpolateTexcoord(firstIndex + i0, firstIndex + i0 + 1, midpoint, c));
				}
			  }
			  // Add to both the out of order...
			  allIntersections.Add(new IntersectionDesc(i0, j, ssi.sc));
			  allIntersections.Add(new IntersectionDesc(i1, j, ssi.tc));
			}
		  }

		  if (allIntersections.Count == 0)
		  {
			// No need to update the container, since no changes have been introduced.
			return nVerts;
		  }
		  // Finally sort the output so that all intersections along the same edge exist after each other. Therefore
		  // sort according to the index of the vertex the intersection is at, and further according to the parameter
		  // between v0 and v1...
		  allIntersections.Sort();

		  // Now handle the output properly, to insert all new vertices into the original polygon and get a
		  // triangulation...
		  IntList newIndices = new IntList(nVerts + newVertexData.Count);
		  IntList newTexIndices = null;
		  if (hasTexture)
		  {
			newTexIndices = new IntList(nVerts + newVertexData.Count);
		  }
		  int[] oldIndices = hasTexture ? c.getIndices()[1] : null;
		  int currentlyAt = -1; // just before the first.
		  // New vertex ids start past the end of the current arrays: three floats per position and
		  // two per texture coordinate. They must be read before those arrays are grown below.
		  int currentZeroOffset = c.getVertexAttr()[0].Length / 3;// The next new vertex added
		  int currentOneOffset = hasTexture ? c.getVertexAttr()[1].Length / 2 : 0;
		  // Run through all copying the old polygon vertices into the new one, while checking the intersections along
		  // the way, then inserting the verts introduced.
		  foreach (IntersectionDesc id in allIntersections)
		  {
			if (currentlyAt != id.vertId)
			{
			  // This copies every original vertex up to and including the start of this edge, then
			  // the crossings that lie on the edge.
			  for (int j = currentlyAt + 1; j <= id.vertId; ++j)
			  {
				addIndex(newIndices, newTexIndices, indices, oldIndices, firstIndex + j);
			  }
			  currentlyAt = id.vertId; // move counter along
			}
			if (id.isecId < 0)
			{
			  // Reusing an already existing vertex (on the vertex)
			  int oldVertexId = -id.isecId - 1;
			  addIndex(newIndices, newTexIndices, indices, oldIndices, firstIndex + oldVertexId);
			}
			else
			{
			  // Else, new vertex...
			  addIndex(newIndices, newTexIndices, currentZeroOffset + id.isecId, currentOneOffset + id.isecId);
			}
		  }

		  // Moved on to the remaining verts
		  for (int j = allIntersections[allIntersections.Count - 1].vertId + 1; j < nVerts; ++j)
		  {
			addIndex(newIndices, newTexIndices, indices, oldIndices, firstIndex + j);
		  }

		  // Update container with vertices...
		  int idx = 0; // geometry, update positions
		  int vertexArrayLength = c.getVertexAttr()[idx].Length;
		  c.getVertexAttr()[idx] = ArrayUtilities.CopyOf(c.getVertexAttr()[idx], vertexArrayLength + (newVertexData.Count * 3));
		  for (int j = 0; j < newVertexData.Count; ++j)
		  {
			for (int k = 0; k < 3; ++k)
			{
			  c.getVertexAttr()[idx][vertexArrayLength + (j * 3) + k] = newVertexData[j].c[k];
			}
		  }
		  if (hasTexture)
		  {
			idx = 1;
			int newTexCoordLength = c.getVertexAttr()[idx].Length;
			c.getVertexAttr()[idx] = ArrayUtilities.CopyOf(c.getVertexAttr()[idx], newTexCoordLength + (newTexCoordData.Count * 2));
			for (int j = 0; j < newTexCoordData.Count; ++j)
			{
			  for (int k = 0; k < 2; ++k)
			  {
				c.getVertexAttr()[idx][newTexCoordLength + (j * 2) + k] = newTexCoordData[j].c[k];
			  }
			}
		  }

		  // Replace in container
		  C3DGeometryContainerUtils.replaceFace(faceId, firstIndex, newIndices.ToArray(), hasTexture ? newTexIndices.ToArray() : null, c);
		  // The returned count is larger than the old one only when vertices were inserted, which
		  // the caller uses as its signal that the face changed.
		  return newIndices.size();
		}

		/// <summary>
		/// Convenience methods; add index to both indices array and tex indicx array (possible null one).
		/// </summary>
		private static void addIndex(IntList newIndices, IntList newTexIndices, int[] indices, int[] texIndices, int indexToAdd)
		{
			newIndices.add(indices[indexToAdd]);
			if (texIndices != null)
			{
			  newTexIndices.add(texIndices[indexToAdd]);
			}
		}

		/// <summary>
		/// Convenience methods; add some specific index to both arrays .
		/// </summary>
		private static void addIndex(IntList newIndices, IntList newTexIndices, int indexToAdd, int texIndexToAdd)
		{
			newIndices.add(indexToAdd);
			if (newTexIndices != null)
			{
			  newTexIndices.add(texIndexToAdd);
			}
		}

		/*
		 * Edge walking in the manner of GteTriangulateEC.h, extended to deal with graphs instead of just
		 * polygons.
		 */
		internal sealed class LoopExtractor
		{
		  /// <summary>
		  /// Given an edge data structure of a face and (2d) vertices of the face, 
		  /// This method will split the structure into a basis (set of independent cycles that
		  /// may share vertices, but not edges). Any edge or vertex, that doesn't constitute a cycle, is 
		  /// removed... Returns the root node of the reuslt tree. This may be a degenerate tree, in the case were
		  /// it is only a cycle - It shouod be tested by the caller using pnumberOfCycles on the input and
		  /// output... </summary>
		  internal static CycleTreeNode extractBasis(List<EdgeDataStructure.Vert> component, Dictionary<int, Vector2D> faceVerts)
		  {
			CycleTreeNode treeRoot = new CycleTreeNode();
			// Each pass strips dead-end chains and then takes one loop out of the graph. The loop
			// ends when every vertex has been removed.
			while (component.Count > 0)
			{
			  // Remove filaments first, we don't want those...
			  removeFilaments(component);
			  // Then extract one new cycle.
			  if (component.Count > 0)
			  {
				treeRoot.children.Add(extractCycleFromComponent(component, faceVerts));
			  }
			}
			treeRoot = optimizeTree(treeRoot);
			return treeRoot;
		  }

		  /// <summary>
		  /// Removes Filaments (Graph notion), ie. remove all canditates sequence in the component. A candidate sequence is a
		  /// set of consective, filament vertices. The end is defined as a vertex v_i for which the deg(v_i) = 1 and the end
		  /// is defined as a vertex v_i for which the deg(v_i) > 2. </summary>
		  /// <param name="component"> that needs filament stripping. Involved verts in the graph are removed from this list. </param>
		  internal static void removeFilaments(List<EdgeDataStructure.Vert> component)
		  {
		  // Find all filament verts; and follow the path along.
			List<EdgeDataStructure.Vert> endVertices = new List<EdgeDataStructure.Vert>();
			foreach (EdgeDataStructure.Vert v in component)
			{
				// Vertices of degree one are the loose ends of the dead-end chains.
				if (v.adjEdges.Count == 1)
				{
					endVertices.Add(v);
				}
			}
			if (endVertices.Count == 0)
			{
				return;
			}

		  List<EdgeDataStructure.Vert> vertsRemoved = new List<EdgeDataStructure.Vert>();
		  foreach (EdgeDataStructure.Vert v in endVertices)
		  {
			// Walking an earlier chain can already strip this end and leave it with no edges, so
			// it only needs to be dropped from the list.
			if (v.adjEdges.Count == 0)
			{
			  // Ok, might already be removed by the removeSequence method
			  vertsRemoved.Add(v);
			  continue;
			}

			// Remove them, the old fashion way...
			removeSequence(v, null, vertsRemoved);
		  }

		  // Finally remove all those vertices from the component vertices...
		  component.RemoveAll(vertsRemoved);
		  }

		  /// <summary>
		  /// Removes the specified sequences is the current graph. But basically not the remaining vert, stopVert (or case,
		  /// where the first vert has degree greater than 1).
		  /// </summary>
		  /// <param name="startVert"> </param>
		  /// <param name="stopVert"> </param>
		  internal static void removeSequence(EdgeDataStructure.Vert startVert, EdgeDataStructure.Vert stopVert, List<EdgeDataStructure.Vert> vertsToRemove)
		  {
			// The walk stops at a vertex where branches meet or loops join, at stopVert, or at a
			// vertex whose edges are all gone.
			while (!ReferenceEquals(startVert, stopVert) && startVert.adjEdges.Count == 1)
			{
			  // Remove this vertex
			  if (vertsToRemove != null)
			  {
				vertsToRemove.Add(startVert);
			  }
			  // Also remove this edge + connected stuff
			  EdgeDataStructure.Edge e = startVert.adjEdges[0];
			  startVert.adjEdges.Remove(e);

			  startVert = e.getOtherEnd(startVert);
			  startVert.adjEdges.Remove(e);
			}
		  }

		  /// <summary>
		  /// Returns the vertex closes to the origin using (x,z) for comparisons.
		  /// </summary>
		  /// <param name="component">  must not be null or empty </param>
		  /// <param name="faceVerts">  the vertex index values </param>
		  /// <returns> the closest vertex data for positional comparison </returns>
		  internal static EdgeDataStructure.Vert chooseFirstVert(List<EdgeDataStructure.Vert> component, Dictionary<int, Vector2D> faceVerts)
		  {
			EdgeDataStructure.Vert v = component[0];
			Vector2D dMin = faceVerts.GetValueOrNull(v.vertId);
			foreach (EdgeDataStructure.Vert vC in component)
			{
			  int i = vC.vertId;
			  // The point with the smallest x wins, with ties settled by the smallest y. That
			  // point lies on the outer boundary of the component.
			  if (faceVerts.GetValueOrNull(i).x() < dMin.x() || (faceVerts.GetValueOrNull(i).x() == dMin.x() && faceVerts.GetValueOrNull(i).y() < dMin.y()))
			  {
				v = vC;
				dMin = faceVerts.GetValueOrNull(i);
			  }
			}
			return v;
		  }

		  /// <summary>
		  /// Extracts all walks, that are cycles and removes/copies appropriate parts of the graph as it goes. </summary>
		  /// <param name="component"> </param>
		  /// <param name="faceVerts"> </param>
		  /// <returns> a tree of the cycles found; the first cycle is located at index 0.. </returns>
		  internal static CycleTreeNode extractCycleFromComponent(List<EdgeDataStructure.Vert> component, Dictionary<int, Vector2D> faceVerts)
		  {
			// Extract a path (part or whole cycle). Because the extractCycleFromClosedWalk expends the left-most binnacle when it detaches
			// cycles, a right-most binnacle will detach all cycles, that are part of the initial inclosed area, first. All cycles will
			// also be closed properly.
			EdgeDataStructure.Vert vStart = chooseFirstVert(component, faceVerts);// A vertex that is known to be of at least degree 2
			List<EdgeDataStructure.Vert> walk = new List<EdgeDataStructure.Vert>();

			/*
			 * Generates the path of the edge walker, whith a right-most binnacle. Throws the last vertex out of the walk -
			 * it's just vStart added on to itself so that it sequence can simply be run through, finding cycles in outer non convex shapes,
			 * that bigotes the cycle along the way.
			 */
			EdgeDataStructure.Vert vPrev = vStart; // most clock wise
			walk.Add(vStart);
			// With no previous vertex, the first step is measured against the reference direction
			// (0,-1).
			EdgeDataStructure.Vert vCurr = getClockwiseMost(vStart, faceVerts);
			while (!ReferenceEquals(vCurr, vStart))
			{
			  // Continue walk - add to walk
			  walk.Add(vCurr);
			  // Find the next one (incrementally, don't just check starting from the vStart
			  EdgeDataStructure.Vert vNext = getCounterclockwiseMost(vPrev, vCurr, faceVerts);
			  vPrev = vCurr;
			  vCurr = vNext;
			}
			// vStart is appended again to close the walk, which extractCycleFromClosedWalk
			// expects.
			walk.Add(vStart);

			// Extract cycles from the walk, nesting the extracted loops into basis elements (that is loops
			// without inner loops).
			CycleTreeNode cycles = extractCycleFromClosedWalk(walk, faceVerts); // Extract loops from closed walk.

		  /*
		   * Cleanup - remove all unconnected vertices, ie. vertices that no longer has any incoming/outgoing edges.
		   * Hence their index value is never exposed, and should be stripped, since they are not - obviously - part of
		   * the vertex structure list, either.
		   */
		  List<EdgeDataStructure.Vert> remove = new List<EdgeDataStructure.Vert>();
		  foreach (EdgeDataStructure.Vert v in component)
		  {
			if (v.adjEdges.Count == 0)
			{
			  remove.Add(v);
			}
		  }
		  component.RemoveAll(remove);
		  return cycles;
		}

		/*
		 * Given a closed walk (meaning that endpoint of this walk is also the starting point), go through the path and
		 * extract cycles, closed embedded walks that don't have a binnacle (as removeFilaments is assumed to have been
		 * called before). If there are none, an empty node is returned.
		 * 
		 * Looks for the existence of vertices that already appear in the graph, the indices that are between the first
		 * appearance and the second appearance constitute an embedded loop.
		 */
		  internal static CycleTreeNode extractCycleFromClosedWalk(List<EdgeDataStructure.Vert> closedWalk, Dictionary<int, Vector2D> faceVerts)
		  {
			CycleTreeNode treeRoot = new CycleTreeNode();
			Dictionary<EdgeDataStructure.Vert, int> vertMap = new Dictionary<EdgeDataStructure.Vert, int>();
			ISet<int> splitPoints = new HashSet<int>();

			// First find duplicates, to indicate that the closed walk is not concistent, to determine the start of a loop
			// and the end, and to determine if any such walks appear in order to handle the detachment of loops. Assumes
			// last vertex is the same as the first vertex..
		  int size = closedWalk.Count;
			// The first and last entries are both vStart and are skipped. When a vertex repeats,
			// the part between its two occurrences is cut from the walk and the index moves back
			// to the first occurrence.
			for (int index = 1; index < size - 1; ++index)
			{
			  int earlierIndex = CollectionsExtension.TryGetValue(vertMap, closedWalk[index], out bool found);
			  if (found == false)
			  {
				// Add new vertex
				vertMap[closedWalk[index]] = index;
			  }
			  else
			  {
				/*
				 * Encountered an already visited vertex, cut off the remains of the cycle from index to earlierIndex.
				 * Mark as split point - offset one index to the right! This is done since vertices do not have a loop
				 * data structure, but only point to their next, and previous vertex. Hence it is only possible to
				 * create a new cycle, starting "with a new head" ie. a vertex that just points to the attached other
				 * vertex. As a trivial example in 2d - take the capital letter "G" - search for the cycle in the "O" -
				 * the split point is the lowest part of the "O". Now, every point on this cycle has also been visited
				 * once by the binnacle, but only the lowest vertex in the cycle should constitute a split, and hence be
				 * stored. Therefore offset the split point with one index to the left...
				 */
				int endIndex = index;
				int startIndex = earlierIndex;

				splitPoints.Add(startIndex);

				// Split points inside the cut-out part no longer index the shortened walk, so they
				// are discarded.
				for (int remove = startIndex + 1; remove < endIndex; ++remove)
				{
				  // Remove from splitpoints, the unnecessary stuff (since they are "double" - only cases, 
				  // where index0 != index, are allowed, since that cannot constitute a cycle).
				  EdgeDataStructure.Vert v = closedWalk[remove];
				  vertMap.Remove(v);
				  splitPoints.Remove(remove);
				}

				// And remove from folder
				for (int remove = endIndex; remove >= startIndex + 1; --remove)
				{
				  closedWalk.RemoveAt(remove);
				}
				size = closedWalk.Count; // next iteration, proper bound is here...
				index = startIndex; // closedWalk[endIndex] == closedWalk[startIndex], so start at startIndex++, and not just endIndex++..
			  }
			}

			// A closed walk of length 3 or less can't contain a cycle, hence isn't processed further...
			if (size <= 3)
			{
			  return detachSubgraph(closedWalk, faceVerts, treeRoot);
			}

			// A split exists, since we pass at least to the same vertex to twice. Treat all widow peaks, ie. all subgraphs
			// that are halted by a vertex which is already visited, but not part of a new cycle (earlier apperance the given
			// latter).. Step through the closed walk, and detach all subgraph recursively into the tree root...
			splitPoints.Add(0); // Enforce startpoint for loop
			foreach (int iSplit in splitPoints)
			{
			  // Get the legs
			  EdgeDataStructure.Vert originalVert = closedWalk[iSplit];
			  EdgeDataStructure.Vert prevVert = closedWalk[iSplit + 1];
			  // Position 0 takes its other neighbour from size-2, because the last entry repeats
			  // the first.
			  EdgeDataStructure.Vert nextVert = (iSplit > 0 ? closedWalk[iSplit - 1] : closedWalk[size - 2]);

			  // Compute vectors defining the upper-and lower edge of the wedge plus the outgoing edges from the split point
			  Vector2D dMax = faceVerts.GetValueOrNull(nextVert.vertId).sub(faceVerts.GetValueOrNull(originalVert.vertId));
			  Vector2D dMin = faceVerts.GetValueOrNull(prevVert.vertId).sub(faceVerts.GetValueOrNull(originalVert.vertId));
			  bool convex = isConvex(dMin, dMax);

			  // Find other edges incident on vertex sV in wedge W = <dMin,dMax>
			  HashSet<EdgeDataStructure.Vert> adjacent = new HashSet<EdgeDataStructure.Vert>();
			  foreach (EdgeDataStructure.Edge e in originalVert.adjEdges)
			  {
				EdgeDataStructure.Vert thisVert = e.getOtherEnd(originalVert);
				if (thisVert.vertId != nextVert.vertId && thisVert.vertId != prevVert.vertId && containsVertex(faceVerts.GetValueOrNull(thisVert.vertId).sub(faceVerts.GetValueOrNull(originalVert.vertId)), dMin, dMax, convex))
				{
				  // Yep - edge incident on widow peak in wedge <dMin,dMax>
				  adjacent.Add(thisVert);
				}
			  }


			  // Edges inside the wedge are moved onto a copy of the vertex. This splits that part
			  // into its own component, whose loops are extracted recursively as children.
			  if (adjacent.Count > 0)
			  {
				// Detach vertex
				EdgeDataStructure.Vert cloneVert = new EdgeDataStructure.Vert(originalVert.vertId);
				foreach (EdgeDataStructure.Vert v in adjacent)
				{
				  detachVert(originalVert, cloneVert, v);
				}
				// Walk along the connected component with the detached vertex, until all are visited, do so recursively
				// until the quote of connected componente == 0...
				List<EdgeDataStructure.Vert> nextComponent = getConnectedComponent(cloneVert);
				treeRoot.children.Add(extractBasis(nextComponent, faceVerts));
			  }
			}
			// Extracting the loop also removes its edges from the graph, so this has to come after
			// the branch detachment above.
			treeRoot.cycle = extractCycle(closedWalk);
			return treeRoot;
		}

		/*
		 * Detaches and adds all details of a closedWalk which is ONLY a subgraph. Meaning that closedWalk.Count() <= 3
		 * (last element is duplicated element of first element to constitute a closed walk. Potentially 3 so that [a,b,a]
		 * gets its edges duplicated. Returns the tree root that fits such a case - a tree root with a child of the single
		 * cycle of length <= 3. Also clean up leftovers of the graph - hence no dangling edges in the graph remains.
		 */
		  internal static CycleTreeNode detachSubgraph(List<EdgeDataStructure.Vert> closedWalk, Dictionary<int, Vector2D> faceVerts, CycleTreeNode treeRoot)
		  {
			EdgeDataStructure.Vert v = closedWalk[0];
			EdgeDataStructure.Vert w = closedWalk[1];
			EdgeDataStructure.Vert clone = new EdgeDataStructure.Vert(v.vertId);
			detachVert(v, clone, w);
			List<EdgeDataStructure.Vert> nextComponent = getConnectedComponent(clone);
			treeRoot.children.Add(extractBasis(nextComponent, faceVerts)); // recursive call in the hopes that this time, it will node come this way.
			return optimizeTree(treeRoot);
		  }

		  /// <summary>
		  /// Returns true if vec0 x vec1 >= 0.0
		  /// </summary>
		  internal static bool isConvex(Vector2D vec0, Vector2D vec1)
		  {
			return 0.0 <= vec0.cross(vec1);
		  }

		  /// <summary>
		  /// Returns true if vec2 is to the right of vec1 (vec2 x vec1 < 0.0) or to the left (vec2 x vec0 > 0.0). Depending on
		  /// input.
		  /// </summary>
		  internal static bool containsVertex(Vector2D dVer, Vector2D dMax, Vector2D dMin, bool isConvex)
		  {
			if (isConvex)
			{
			  return dVer.cross(dMin) > 0.0 && dVer.cross(dMax) < 0.0;
			}
			else
			{
			  return dVer.cross(dMin) > 0.0 || dVer.cross(dMax) < 0.0;
			}
		  }

		  /// <summary>
		  /// Detach original from adjacent, by creating a new edge between adjacent and the new vertex. </summary>
		  /// <param name="original"> the vertex to identify; i.e. the one to clone </param>
		  /// <param name="clone"> the new clone of the vert </param>
		  /// <param name="adjacent"> the adjacative vertex to detach </param>
		  internal static void detachVert(EdgeDataStructure.Vert original, EdgeDataStructure.Vert clone, EdgeDataStructure.Vert adjacent)
		  {
			// Take the "link" from adjacent -> original and make it go from adjacent -> clone, "simply"
			EdgeDataStructure.Edge oldLink = new EdgeDataStructure.Edge(adjacent, original);
			EdgeDataStructure.Edge newLink = new EdgeDataStructure.Edge(adjacent, clone);
			original.adjEdges.Remove(oldLink);
			adjacent.adjEdges.Remove(oldLink);
			adjacent.adjEdges.Add(newLink);
			clone.adjEdges.Add(newLink);
		  }

		  internal static CycleTreeNode optimizeTree(CycleTreeNode treeRoot)
		  {
			// A root with no loop of its own and exactly one child is merged with that child,
			// which removes one empty level from the tree.
			if (!treeRoot.cycle.isEmpty() || treeRoot.children.Count != 1)
			{
			  return treeRoot;
			}
			// steal data
			CycleTreeNode child = treeRoot.children[0];
			treeRoot.cycle = child.cycle;
			treeRoot.children = child.children;
			return treeRoot; // remaining no longer visible...
		  }

		  /// <summary>
		  /// Given the list of verteces defining the sequence of a cycle (where the last vertex = the first vertex), return
		  /// a list of indices defining the vertices of the cycle. finally removeS the wedge spanned out by the cycle in the
		  /// graph.
		  /// </summary>
		  internal static IntList extractCycle(List<EdgeDataStructure.Vert> closedWalk)
		  {
			int n = closedWalk.Count - 1;
			IntList cycle = new IntList(n);
			for (int k = 0; k < n; ++k)
			{
			  cycle.add(closedWalk[k].vertId);
			}

			// Bigot the cycle by retracting within the cycle (spanning with the walker, clockwise or counterclockwise)
			EdgeDataStructure.Vert v0 = closedWalk[0];
			EdgeDataStructure.Vert v1 = closedWalk[1];
			// v0 is kept when other branches still meet there. Otherwise the removal may eat
			// through the whole loop back to v0.
			EdgeDataStructure.Vert stopVert = (v0.adjEdges.Count > 2 ? v0 : null); // may be null...
			// Remove the edge that is encompassing the area to be cleared
			EdgeDataStructure.Edge e = new EdgeDataStructure.Edge(v0, v1);
			v0.adjEdges.Remove(e);
			v1.adjEdges.Remove(e);
			// Remove v1 (the next vertex) until a decent vertex is found (same as in splitGraph comment).
			removeSequence(v1, stopVert, null);
			if (!ReferenceEquals(v1, v0)) // Cut-off, only one edge/vertex left
			{
			  // Then remove v0 as well, (it is no longer path of part of a cycle, hence it should not be removed).
			  removeSequence(v0, v1, null);
			}
			return cycle;
		  }

		  /// <summary>
		  /// Gets the vertex that is most clock wise outwards starting from vert - i.e. choose the vertex that maximizes,
		  /// angle between the per-normal: Vector2 reference = new Vector2(0,-1) and Vector2(faceVert2D.GetValueOrDefault(currVert.vertexId).sub(faceVert2D.GetValueOrDefault(vert.vertexId)).
		  /// Note this method is done in "cartesian" coordinates.
		  /// </summary>
		  internal static EdgeDataStructure.Vert getClockwiseMost(EdgeDataStructure.Vert vert, Dictionary<int, Vector2D> faceVert2D)
		  {
			return getNextWindingMostPoint(null, vert, faceVert2D, new ClockwisePredicate());
		  }

		  /// <summary>
		  /// Gets the vertex that is most clock wise inwards starting from vert - i.e. choose the vertex that maximizes,
		  /// angle between the per-normal: Vector2 difference = Vector2(faceVert2D.GetValueOrDefault(vert.vertId).sub(faceVert2D.GetValueOrDefault(prev.vertId)) and Vector2(faceVert2D.GetValueOrDefault(currVert.vertId).sub(faceVert2D.GetValueOrDefault(vert.vertexId)).
		  /// Note this method is done in "cartesian" coordinates.
		  /// </summary>
		  internal static EdgeDataStructure.Vert getCounterclockwiseMost(EdgeDataStructure.Vert prev, EdgeDataStructure.Vert vert, Dictionary<int, Vector2D> faceVert2D)
		  {
			return getNextWindingMostPoint(prev, vert, faceVert2D, new CounterClockwisePredicate());
		  }

		  /// <summary>
		  /// Abstract method for finding "winding" most point (clock wise or counter clock wise). The prev vertex may be
		  /// left out - in such a case the starting referene is chosen to be in the -z direction (giving initial condition
		  /// for the start of the clock wise method at least.
		  /// </summary>
		  internal static EdgeDataStructure.Vert getNextWindingMostPoint(EdgeDataStructure.Vert prev, EdgeDataStructure.Vert vert, Dictionary<int, Vector2D> faceVert2D, WindingPredicate windingPred)
		  {
			EdgeDataStructure.Vert best = null;
			Vector2D vecBest = null;
			bool convex = false;

			// The winding predicate must be given the incoming edge direction, or the fixed (0,-1)
			// when there is no previous vertex.
			Vector2D nref = (prev != null ? faceVert2D.GetValueOrNull(vert.vertId).sub(faceVert2D.GetValueOrNull(prev.vertId)) : new Vector2D(0, - 1));
			foreach (EdgeDataStructure.Edge e in vert.adjEdges)
			{
			  EdgeDataStructure.Vert currVert = e.getOtherEnd(vert);
			  // Going straight back along the incoming edge is never chosen. If that is the only
			  // edge, null is returned.
			  if (ReferenceEquals(currVert, prev))
			  {
				continue;
			  }
			  Vector2D vecCurr = faceVert2D.GetValueOrNull(currVert.vertId).sub(faceVert2D.GetValueOrNull(vert.vertId));
			  // First time, best is not initialized... second time canditate is better - store it
			  if (best == null || windingPred.compare(nref, vecBest, vecCurr, convex))
			  {
				vecBest = vecCurr;
				best = currVert;
				// Whether the best turn is convex is recomputed each time, because the predicate
				// compares later candidates against the current best.
				convex = isConvex(nref, vecBest);
			  }
			}
			return best;
		  }

		  /// <summary>
		  /// Convenience method that walks through a component starting with vStart, marking each vertex along the way as visited
		  /// </summary>
		  internal static List<EdgeDataStructure.Vert> getConnectedComponent(EdgeDataStructure.Vert vStart)
		  {
			List<EdgeDataStructure.Vert> newComponent = new List<EdgeDataStructure.Vert>();
			LinkedList<EdgeDataStructure.Vert> vwalk = new LinkedList<EdgeDataStructure.Vert>();
			vwalk.AddLast(vStart);
			while (vwalk.Count > 0)
			{
			  EdgeDataStructure.Vert vCurr = vwalk.First.Value;
			  vwalk.RemoveFirst();
			  // Vertices are marked visited and never cleared, so a vertex is gathered into at
			  // most one component.
			  if (!vCurr.visited)
			  {
				vCurr.visited = true;
				newComponent.Add(vCurr);
				foreach (EdgeDataStructure.Edge e in vCurr.adjEdges)
				{
				  EdgeDataStructure.Vert vAdjacent = e.getOtherEnd(vCurr);
				  if (!vAdjacent.visited)
				  {
					vwalk.AddFirst(vAdjacent);
				  }
				}
			  }
			}
			return newComponent;
		  }

		  internal sealed class CycleTreeNode
		  {
			internal IntList cycle = new IntList();
			internal List<CycleTreeNode> children = new List<CycleTreeNode>();

			internal int numberOfCycles()
			{
			  int n = (cycle.isEmpty() ? 0 : 1);
			  foreach (CycleTreeNode node in children)
			  {
				n += node.numberOfCycles();
			  }
			  return n;
			}
		  }

		  /// <summary>
		  /// Predicate to find clock wise outermost point.
		  /// </summary>
		  internal sealed class ClockwisePredicate : WindingPredicate
		  {

			public bool compare(Vector2D dCurr, Vector2D dNext, Vector2D edgeVec, bool isConvex)
			{
			  if (isConvex)
			  {
				return dCurr.cross(edgeVec) < 0.0 || dNext.cross(edgeVec) < 0.0;
			  }
			  else
			  {
				return dCurr.cross(edgeVec) < 0.0 && dNext.cross(edgeVec) < 0.0;
			  }
			}
		  }

		  /// <summary>
		  /// Predicate to find counter clock wise outermost point.
		  /// </summary>
		  internal sealed class CounterClockwisePredicate : WindingPredicate
		  {

			public bool compare(Vector2D dCurr, Vector2D dNext, Vector2D edgeVec, bool isConvex)
			{
			  if (isConvex)
			  {
				return dCurr.cross(edgeVec) > 0.0 && dNext.cross(edgeVec) > 0.0;
			  }
			  else
			  {
				return dCurr.cross(edgeVec) > 0.0 || dNext.cross(edgeVec) > 0.0;
			  }
			}
		  }

		  /// <summary>
		  /// Abstract predicate for clock wise and counter clock wise winding comparisons.
		  /// </summary>
		  internal interface WindingPredicate
		  {
			/// <returns> true if current edge vecotr is better than the best, false otherwise. </returns>
			bool compare(Vector2D dCurr, Vector2D dNext, Vector2D edgeVec, bool isConvex);
		  }
		}
	}

}
