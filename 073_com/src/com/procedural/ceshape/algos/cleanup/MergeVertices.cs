using System;

namespace com.procedural.ceshape.algos.cleanup
{
    using java.lang;
    using java.util;
    using java.util.function;
    using org.renleza.collections;
    using org.renleza.lib3d2.buffers;
    using org.renleza.math;
    using OverlapUtilities = org.renleza.math.OverlapUtilities;
    using Polygon2D = org.renleza.math.OverlapUtilities.Polygon2D;
    using Utilities3D = org.renleza.math.Utilities3D;

	/// <summary>
	/// An algorithm that merges vertices that are close enough. Usually that's necessary as a preprocessing step
	/// in the simplifier algorithm. Vertex attributes in the geometry the method operates on, are ignored.
	/// The vertices being merged, though, must be the same kind of vertices as they exist in the IC3Dmodel. Otherwise, no merge is possible.
	/// <para>
	/// This version works on a IC3DGeometryContainer, it takes the faces' indices into the vertices array of the container
	/// and maybe indices into the texture array that belongs to the container.
	/// It does not take faces count into account, instead, it works on the slices of indices array independently.
	/// If your geometry has slices, you have to process each slice with a separate merge method call.
	/// </para>
	/// <para>
	/// The implementation runs at O(n^2) whereas n is the number of vertices. The reason for this is, that there is
	/// a loop in order to group vertices and within a loop a method is called that loops again itself (createIdenticalVertexGroups).
	/// After that there is only a linear loop.
	/// </para>
	/// </summary>

	internal sealed class MergeVertices
	{

		 public static bool DBG = false;

		 private const int EMPTYIVG = -1;
		 private const float MIN_EDGE_LENGTH = 0.0008f;
		 private const float MIN_EDGE_LENGTH_SQUARED = MIN_EDGE_LENGTH * MIN_EDGE_LENGTH;

		 /// <summary>
		 /// This function adds two boxed Integers. It is used with HashMap.merge to count how often
		 /// each group occurs.
		 /// </summary>
		 private static BiFunction Integer_sum = new IntegerSum();

		internal sealed class IntegerSum : Object, BiFunction
		{
			public java.lang.Integer apply(Integer t, Integer u)
			{
				return Integer.valueOf(t.intValue() + u.intValue());
			}

			public object apply(object obj1, object obj2)
			{
				return apply((Integer)obj1, (Integer)obj2);
			}

			public BiFunction andThen(Function a)
			{
				return BiFunction.__DefaultMethods.andThen(this, a);
			}
		}

		  private MergeVertices()
		  {
		  }

		  /// <summary>
		  /// Merge indexed vertices, that are closer than the toleranceValue passed as a parameter.
		  /// Merging is done within the container.
		  /// Be aware that positions of the merged vertices may be changed.
		  /// </summary>
		  /// <param name="c"> The container that holds the geometry. The method will deliver the results back in to the container.
		  /// </param>
		  /// <param name="tolerance"> The minimum distance between vertices
		  /// </param>
		  /// <returns> a list of new indices of the removed faces
		  /// </returns>
		  public static IntList mergeVertices(IC3DGeometryContainer c, float tolerance)
		  {
			IntList removedFaces = new IntList();

			// With no faces there is nothing to merge, and an empty list is returned.
			if (c.getFaces()[0].Length < 1)
			{
				return removedFaces;
			}

			// This work is quadratic in the vertex count of slice 0, so it dominates the running
			// time on large meshes.
			ArrayList identicalVertexGroups = createIdenticalVertexGroups(c.getVertexAttr()[0], tolerance);

			// When no vertices are close enough, the geometry is returned untouched.
			if (identicalVertexGroups.isEmpty())
			{
				return removedFaces;
			}

			int numVertices = c.getVertexAttr()[0].Length / 3;

			// A mapping of original vertex index to a vector index which holds vectors of close vertices of the same group.
			int[] vIndex2IVGVect = createVertexToIVGVect(numVertices, identicalVertexGroups);

			// Check topological stability.
			// First, this will merge concave polys and split convex polys
			// containing more than one index of one group.
			enforceTopologicalFaceConsistency(c.getFaces()[0], c.getIndices()[0], identicalVertexGroups, vIndex2IVGVect);

			// This runs after the face pass, so it sees groups that the face pass has already
			// reduced.
			if (c.hasHoles())
			{
				// Now, add vertices from neighbouring all faces that are near holes to the respective hole
				// to have strict consistency at the outer ring of the hole
				enforceStrictHoleConsistency(c, identicalVertexGroups, vIndex2IVGVect);
			}

			// This is a hidden thing: We use this map to pass the last connection between UV index and V index back to the caller
			// to reestablish the link for the free vetex indices in the geometry.
			HashMap ivgiToTexIndexOfV0 = new HashMap();

			// Terminate groups and create a one to one mapping. Lonesome vertices will be mapped to themselves
			applyIGVToIndices(c.getIndices(), identicalVertexGroups, vIndex2IVGVect, ivgiToTexIndexOfV0);

			// Merging happend before: Now, remove edges with zero length at once.
			removeZeroEdges(c, false, removedFaces, vIndex2IVGVect, ivgiToTexIndexOfV0);

			// Merging happend before: Before removing unreferenced vertices, Remove overlapping holes from the geometry.
			removeOverlappingHoles(c, removedFaces);

			// This will change the ordering of the vertices so the tex array and the vertex array cannot stay linked together.
			c.getVertexAttr()[0] = Utilities3D.removeUnreferencedVertices(c.getVertexAttr()[0], c.getIndices()[0]);

			// Now, remove empty faces
			IC3DGeometryContainerUtils.removeEmptyFaces(c, removedFaces);
			return removedFaces;

		  }

		  /// <summary>
		  /// Get the index of a vertex in the face starting at <code>startFIndex</code> with the vertex identifier in the face mapped to its attribute.
		  /// </summary>
		  /// <param name="vIdInFace"> the index of the vertex in the face </param>
		  /// <param name="startFIndex"> The absolute start index of the face assuming this is an index into an indices array and multiple faces are linked together back to back </param>
		  /// <param name="indices"> the indices array, holding absolute indices into a vertex attribute array </param>
		  /// <returns> the absolute index of the vertex in the indices array </returns>
		  private static int getAbsIndexOfVertexInFace(int vIdInFace, int startFIndex, int[] indices)
		  {
			return indices[startFIndex + vIdInFace];
		  }

		  /// <summary>
		  /// Remove a vertex index from an IVG.
		  /// Optimisation: When a group has only two vertices, it is immedialtely removed.
		  /// </summary>
		  /// <param name="vi"> The index to remove </param>
		  /// <param name="curIVG"> The group we remove the vertex from </param>
		  /// <param name="vIndex2IVGVect"> The map of lookup indice indices to groups: -1 if index is lonesome, else points to a group in the groups vector</param>
		  /// <param name="idxInCurIVG"> the index of the vertex within the group. Can be -1 if index is unknown and needs to be queried from group </param>
		  private static void removeFromIVG(int vi, IntList curIVG, int[] vIndex2IVGVect, int idxInCurIVG)
		  {
			// A group needs at least two members to merge anything. When one of two members is
			// removed, the other is unmapped as well and the list is cleared, not kept as a
			// single-element group.
			if (curIVG.size() == 2)
			{
			  vIndex2IVGVect[curIVG.get(0)] = -1;
			  vIndex2IVGVect[curIVG.get(1)] = -1;
			  curIVG.clear();
			}
			else
			{
			  // A known position avoids the linear indexOf search. Callers that pass a position
			  // must pass the current position of vi.
			  curIVG.remove(idxInCurIVG == -1 ? curIVG.indexOf(vi) : idxInCurIVG);
			  vIndex2IVGVect[vi] = -1;
			}
		  }

		  /// <summary>
		  /// Get face vertices as a 2D polygon.
		  /// </summary>
		  /// <param name="c"> The container with the geometry </param>
		  /// <param name="numVertsInFace"> Number of vertices in the face </param>
		  /// <param name="startIndex"> Start index of the faces vertices in the indices array </param>
		  /// <param name="planeTrafo"> A matrix transform for transforming the face's 3d coords into 2d </param>
		  /// <param name="updateTrafo"> Set to true if trafo is not up to date </param>
		  /// <returns> A Polygon2D that holds 2D coordinates </returns>
		  public static Polygon2D getFaceAs2DPolygon(IC3DGeometryContainer c, int numVertsInFace, int startIndex, Matrix4x4 planeTrafo, bool updateTrafo)
		  {
			if (numVertsInFace < 1)
			{
				return new Polygon2D();
			}
			ArrayList buf = new ArrayList(numVertsInFace);
			for (int i = 0; i < numVertsInFace; ++i)
			{
				buf.add(IC3DGeometryContainerUtils.getVertexPosition(c.getIndices()[0][startIndex + i], c.getVertexAttr()[0]));
			}
			if (updateTrafo)
			{
				// The plane is derived from the normal of the face and its first vertex. Later
				// calls pass false to map other faces into this same plane.
				Vector3Df normal = GeometryUtilities.calculateNormal(buf);
				Matrix4x4 pt = BasisUtilities.createPlaneTransformationD(new Vector3D(normal), new Vector3D(((Vector3Df) buf.get(0))));
				planeTrafo.set(pt);
			}
			return OverlapUtilities.convert3Dto2DPolygon(buf, planeTrafo);
		  }

		  /// <summary>
		  /// Create and return a list of IntLists (vectors) that holds duplicate vertex indices or tuple indices close to each other.
		  /// All list with only one element are removed from the result set. Duplicates are detected by using the distance3DSquared() method.
		  /// </summary>
		  /// <param name="vertices"> float, 3 vertex coordinates per vertex (x, y, z) </param>
		  /// <param name="tolerance"> the minimum distance between vertices </param>
		  /// <returns> a vector of int vectors that hold index/indices of the vertex/vertices of the duplicates </returns>
		  private static ArrayList createIdenticalVertexGroups(float[] vertices, float tolerance)
		  {
			ArrayList result = new ArrayList();

			int numVertices = vertices.Length / 3;

			float myToleranceSquared = tolerance * tolerance;

			BitSet visitedVertices = new BitSet(numVertices);
			for (int i = 0; i < numVertices; ++i)
			{

				if (visitedVertices.get(i))
				{
					continue;
				}

				IntList curVertGroup = new IntList();
				curVertGroup.add(i);

				for (int j = i + 1; j < numVertices; ++j)
				{

				  if (visitedVertices.get(j))
				  {
					continue;
				  }

				  // Distances are compared squared, so no square root is taken. Example: a
				  // tolerance of 0.01 compares against 0.0001. Membership is measured from vertex
				  // i only, so two members of one group can be up to twice the tolerance apart.
				  if (GeometryUtilities.distance3DSq(vertices, i * 3, vertices, j * 3) <= myToleranceSquared)
				  {
					curVertGroup.add(j);
					// A vertex already put into a group is never taken into a later group. Each
					// vertex therefore belongs to at most one group.
					visitedVertices.set(j, true);
				  }
				}

				visitedVertices.set(i, true);

				// Single vertices produce no group, so every listed group has at least two
				// members.
				if (curVertGroup.size() >= 2)
				{
				  result.add(curVertGroup);
				}
			}

			return result;
		  }

		  /// <summary>
		  /// Create and return a vector that maps the original vertex indices to a one that holds the vertex indices, grouped.
		  /// This is a kind of "Look-up-table", let vIndex be an index from the vertex array, then the following piece of code
		  /// transforms vIndex to "groupIndex":
		  ///
		  /// <blockquote><pre>
		  /// groupIndex = vIndex2GroupID[vIndex];
		  /// </pre></blockquote>
		  ///
		  /// Vertex index with no group is mapped to -1.
		  /// </summary>
		  /// <param name="numVerts"> the number of vertices in the geometry </param>
		  /// <param name="ivgVect"> the groups vector </param>
		  /// <returns> a vector of integer that holds the indices of their corresponding identical-vertex group </returns>
		  private static int[] createVertexToIVGVect(int numVerts, ArrayList ivgVect)
		  {

			int[] vIndex2IVGvect = new int[numVerts];

			for (int vvIt = 0; vvIt < numVerts; ++vvIt)
			{
				// -1 equals EMPTYIVG. Every later lookup treats it as "not part of any group".
				vIndex2IVGvect[vvIt] = -1; // By default, every vertex is not mapped (single vertex)
			}

			for (int ivgIt = 0; ivgIt < ivgVect.size(); ++ivgIt)
			{

				IntList curIVG = (IntList) ivgVect.get(ivgIt);

				// Iterate through the IVG vector and map from the original vertex index to its IVG
				Iterator vit = curIVG.iterator();
				while (vit.hasNext()) {

				  int vi = ((Integer) vit.next()).intValue();

				  // A vertex appears in at most one group, so each entry is written at most once.
				  vIndex2IVGvect[vi] = ivgIt; // vIndex2IVGVect[vertexIndex] = ivgIndex
				}
			}

			return vIndex2IVGvect;
		  }

		  /// <summary>
		  /// This method checks for vertices of the same IVG that are in a face twice and decides which to keep and which one
		  /// to remove. By removing one of these vertices, the geometry is altered. Generally, this will happen only with
		  /// convex polygons. By checking every face for double occurences of IVG vertices, we can enforce the geometry
		  /// having a consistent, valid topology after merging close vertices.
		  /// Convex polygons that are halved by merging vertices will be split into new faces again.
		  /// Please note that only a common sense guess can be applied at the moment, further evaluations will be needed.
		  /// </summary>
		  /// <param name="counts"> Face counts </param>
		  /// <param name="indices"> Indices array (absoute indices into the vertex array) </param>
		  /// <param name="ivgVect"> list of identical vertex groups </param>
		  /// <param name="vIndex2IVGVect"> map of lookup indices to ivgs </param>
		  private static void enforceTopologicalFaceConsistency(int[] counts, int[] indices, ArrayList ivgVect, int[] vIndex2IVGVect)
		  {

			int numFaces = counts.Length;

			HashMap ivgiVertexFrequency = new HashMap();

			// Repeat unless no topology change was necessary
			int topologyChange = 1;
			while (topologyChange != 0)
			{
			  topologyChange = 0;

			  int faceStartIndex = 0;

			  for (int faceIndex = 0; faceIndex < numFaces; ++faceIndex)
			  {

				// Triangles and smaller faces are skipped, but faceStartIndex still has to advance
				// so the following faces start at the right offset.
				if (counts[faceIndex] <= 3)
				{
				  faceStartIndex += counts[faceIndex];
				  continue;
				}
				ivgiVertexFrequency.clear();

				int thisFaceStartIndex = faceStartIndex;

				// Get count of all vertices within group

				int end = faceStartIndex + counts[faceIndex];

				// This loop also advances faceStartIndex to the start of the next face. That is
				// why the face start is saved in thisFaceStartIndex first.
				for (; faceStartIndex < end; ++faceStartIndex)
				{ // faceStart is increment

				  int ivgi = vIndex2IVGVect[indices[faceStartIndex]];
				  if (ivgi != EMPTYIVG)
				  {
					ivgiVertexFrequency.merge(Integer.valueOf(ivgi), Integer.valueOf(1), Integer_sum);
				  }
				}

				if (ivgiVertexFrequency.isEmpty())
				{
				  continue;
				}

				Iterator it = ivgiVertexFrequency.entrySet().iterator();
				while (it.hasNext())
				{
				  // Iterate over the vertex counts within the face for the current ivg
				  Map.Entry pair = (Map.Entry) it.next();

				  int vCountInFace = ((Integer) pair.getValue()).intValue();

				  if (vCountInFace < 2)
				  {
					// The value of the pair is the "count" of vertices in this face that match this group
					continue; // Only one vertex within this face, still valid
				  }

				  // Example: in a face of 5 vertices, a count of 4 or 5 is skipped. Only groups
				  // that leave at least two other vertices in the face can pinch it.
				  if (vCountInFace > counts[faceIndex] - 2)
				  {
					// The vertex group contains two or more vertices of the current face, but it
					// also contains all but one or all vertices of the current face.
					// then this is a quad where first and last verex or two directly connected verts are merged. Leave it.
					continue;
				  }

				  int ivgi = ((Integer) pair.getKey()).intValue();
				  IntList curIVG = (IntList) ivgVect.get(ivgi);

				  // Determine the start of the surrounding of the IVG array from the START of the current face (not the end)
				  //  A-----B-----C
				  //  |     |     |
				  //  |     |     |
				  //  P-----Q     |
				  //  |     |     |
				  //  D-----R-----E
				  //

				  // Start at first Vertex
				  int v = 0;

				  // The check above guarantees at least two face vertices outside this group, so
				  // this walk stops inside the face. Starting the circular scan on a vertex
				  // outside the group means a run of adjacent group vertices is never split across
				  // the wrap-around point.
				  while (vIndex2IVGVect[getAbsIndexOfVertexInFace(thisFaceStartIndex, v, indices)] == ivgi)
				  {
					// iterate to the next vertex if the vertex we begin with is inside the IVG
					v++;
				  }

				  // The surrounding record compares the face relative index of the vertices
				  // If the record is 0, nothing has to be done: if neighbouring vertices index are identical,
				  // we didn't switch to the next relative index. There a new
				  // neighbourhood thas to be opened with a record value of 1 and so on
				  int prevIvgVertSurrounding = -1;

				  for (int record = 0; record < counts[faceIndex]; ++record)
				  {
					// The modulo turns the scan circular. Example: with v = 2 and a face of 5
					// vertices, s visits 2, 3, 4, 0, 1.
					int s = (v + record) % counts[faceIndex];

					// Is current vert part of the inspected vertex group?
					if (vIndex2IVGVect[indices[thisFaceStartIndex + s]] != ivgi)
					{
					  continue; // No: iterate to next vertex (We will not switch the neighbour record to avoid a split within the surroundings of a vertex!)
					}

					// A group vertex is kept when it starts a run, or directly follows the
					// previous one, and has a group neighbour on either side. Such a vertex
					// collapses an edge, which removeZeroEdges deals with later. An isolated
					// repeat would pinch the face, so it is taken out of the group instead.
					if (prevIvgVertSurrounding <= -1 || prevIvgVertSurrounding >= record - 1)
					{
					  // First vertex of the group or directly following the previous one:
					  // do not remove it if the "s-1" or the "s+1" vertex is from the same ivg
					  int prevS = (s + counts[faceIndex] - 1) % counts[faceIndex];
					  if (vIndex2IVGVect[indices[thisFaceStartIndex + prevS]] == ivgi)
					  {
						prevIvgVertSurrounding = record;
						continue;
					  }
					  int nextS = (s + 1) % counts[faceIndex];
					  if (vIndex2IVGVect[indices[thisFaceStartIndex + nextS]] == ivgi)
					  {
						prevIvgVertSurrounding = record;
						continue;
					  }
					}

					// Remove vertex and mark IVG
					removeFromIVG(indices[thisFaceStartIndex + s], curIVG, vIndex2IVGVect, -1);

					// When removeFromIVG empties a two-element group, both vertices are already
					// unmapped. Nothing remains to compare against, so the scan of this face ends.
					if (curIVG.size() < 1)
					{ // There are no other vertices to look for
					  break;
					}

					// Indicate a topological change that makes this method run again (could be recurively implemented as well)
					topologyChange = 1;

					prevIvgVertSurrounding = record;
				  }
				}
			  }
			}
		  }

		  /// <summary>
		  /// Strictly, enforce consistency at the edges for a hole's ring, so the holes edge's vertices will adapt to the respective
		  /// faces that are close. Choose which vertices should be kept, and which vertices from other faces should be removed.
		  /// </summary>
		  /// <param name="c"> A container that holds the geometry </param>
		  /// <param name="ivgVect"> A vector of IVG vertex position groups </param>
		  /// <param name="vIndex2IVGVect"> A vector mapping index of vertex in geometry to an IVG vertex position group </param>
		  private static void enforceStrictHoleConsistency(IC3DGeometryContainer c, ArrayList ivgVect, int[] vIndex2IVGVect)
		  {
			if (!c.hasHoles())
			{
			  return;
			}
			// The key is a vertex index and the value is the outer face that owns the hole. A
			// vertex shared by several holes keeps the last outer face written.
			HashMap holeVertexIndices = new HashMap(); // holds the indices of a geometry's hole's vertex plus index of hole, as a key/attr pair

			int[] faceCounts = c.getFaces()[0];
			int[] indices = c.getIndices()[0];
			float[] vertexAttribs = c.getVertexAttr()[0];

			int numFaces = faceCounts.Length;

			IC3DGeometryContainerUtils.HoleHelper holeHelper = new IC3DGeometryContainerUtils.HoleHelper(c.getFaces()[2]);

			int[] edgeIndicesVector = IC3DGeometryContainerUtils.getFirstEdgeIndices(c);

			// Find holes we pass as arguments
			for (int hp = 0; hp < numFaces; ++hp)
			{
			  // Get holes of current face hp
			  IntList hpHolesVect = holeHelper.getHoles(hp);
			  if (hpHolesVect != null)
			  {
				for (int hhp = 0; hhp < hpHolesVect.size(); ++hhp)
				{
				  // Get slice of indices that make up the current hole
				  int curHoleStartIdx = edgeIndicesVector[hpHolesVect.get(hhp)];
				  int numVertsInHole = faceCounts[hpHolesVect.get(hhp)];
				  for (int v = 0; v < numVertsInHole; ++v)
				  {
					holeVertexIndices.put(Integer.valueOf(indices[curHoleStartIdx + v]), Integer.valueOf(hp));
				  }
				}
			  }
			}

			// Count groups where the ivgi points to a hole edge vertex respectively
			HashMap ivgiHoleEdgeVertexFrequency = new HashMap();

			Iterator it = holeVertexIndices.entrySet().iterator();
			while (it.hasNext())
			{
			  Map.Entry pair = (Map.Entry) it.next();
			  int geomIndex = ((Integer) pair.getKey()).intValue();
			  if (vIndex2IVGVect[geomIndex] != EMPTYIVG)
			  {
				ivgiHoleEdgeVertexFrequency.merge(Integer.valueOf(vIndex2IVGVect[geomIndex]), Integer.valueOf(1), Integer_sum);
			  }
			}
			Iterator ihit = ivgiHoleEdgeVertexFrequency.entrySet().iterator();
			while (ihit.hasNext())
			{

			  Map.Entry pair = (Map.Entry) ihit.next();
			  int ivgi = ((Integer) pair.getKey()).intValue();
			  IntList curIVG = (IntList) ivgVect.get(ivgi);

			  // When two or more group members lie on hole rings, all of them are removed from the
			  // group. Those vertices then stay separate, and the ring keeps its own positions.
			  if (((Integer) pair.getValue()).intValue() > 1)
			  {
				// There are at least two vertices of an IVG that point to a hole vertex (if n > 2 all but one are removed,
				// otherwise all = 2 vertices will be removed)
				int c_i = 0;
				// If a removal clears a two-element group, size() becomes 0 and the loop ends.
				while (c_i < curIVG.size())
				{
				  // The scan runs from the back of the list, so removing an element does not shift
				  // the positions still to be visited. When c_i stays unchanged after a removal,
				  // the shrunken list is tested at the next position from the back.
				  int curIndex = curIVG.size() - 1 - c_i;

				  if (holeVertexIndices.containsKey(Integer.valueOf(curIVG.get(curIndex))))
				  {
					removeFromIVG(curIVG.get(curIndex), curIVG, vIndex2IVGVect, curIndex);
				  }
				  else
				  {
					++c_i; // Not a hole edge vertex: keep it and go on with the next one
				  }
				}
			  }
			  else
			  { // Exactly one element is in the Hole's edge map: swap hole vertex and any other vertex from IVG
				for (int index = 0; index < curIVG.size(); ++index)
				{
				  // Find the one (!) within the current group that lies within a hole edge (all other have been eliminated before)
				  Integer iter = (Integer) holeVertexIndices.get(Integer.valueOf(curIVG.get(index)));
				  if (iter != null)
				  {

					int isSame = 0; // 1 if this is the hole vertex we have selected in the IVG earlier
					int vertsInFace = faceCounts[iter.intValue()];
					int fVertOffs = edgeIndicesVector[iter.intValue()];
					for (int cVert = 0; cVert < vertsInFace; ++cVert)
					{
					  // iter is the outer face that owns the hole, so this asks whether that outer
					  // face already uses a vertex of this group.
					  if (vIndex2IVGVect[indices[fVertOffs + cVert]] == ivgi)
					  {
						isSame = 1;
						break;
					  }
					}
					// When the outer face has no vertex of the group, the hole vertex's position
					// is moved to element 0. The survivor of the group then sits exactly on the
					// hole ring.
					if (isSame == 0 && index != 0)
					{

					  // swap position of both vertices IF our hole vertx isn't in this list and we have something to swaap with
					  if (curIVG.get(0) >= 0)
					  {
						// Only positions in the vertex array are swapped. Indices still refer to
						// the same slots.
						IC3DGeometryContainerUtils.swapVertexPositions(curIVG.get(0), curIVG.get(index), vertexAttribs, 3);
					  }
					  else
					  {
						isSame = 1; // do not swap, force-remove vertex
					  }
					}

					if (isSame == 0)
					{
					  // do not remove this vertex if it does not belong to the hole's edge vertices.
					  // leave loop to avoid removing of "random" vertex
					  break;
					}

					// The hole vertex leaves the group, so it keeps its own index and is not
					// remapped.
					removeFromIVG(curIVG.get(index), curIVG, vIndex2IVGVect, index); // Remove vertex from IVG if it was not swapped.
					break;
				  }
				}
			  }
			}
		  }

		  /// <summary>
		  /// Walk through all indices and re-map each index according to its ivg. If indices were mapped to an ivg, replace
		  /// the index by the first index of the ivg: We can assume that this is the only survivor of all geometry tuple
		  /// indices of the ivg.
		  /// </summary>
		  /// <param name="indices"> A 2d int array that holds an indices array of vertex indices at [0] and maybe tex indices at [1] </param>
		  /// <param name="ivgVect"> An ivg vector </param>
		  /// <param name="vIndex2IVGVect"> a vector that maps vertex indices - used to look up the ivg by vertex index </param>
		  /// <param name="ivgiToTexIndexOfV0"> An empty reference a hashmap may be returned to.
		  /// This hashmap can be used to map the vertex index of the surviving vertex to the actual texture index the surviving index shared with the
		  /// vertex it was linked to before the merge operation.
		  /// I know this sounds not intuitive, but there is one thing to do for an implementation of my choice: The geometry contains texture indices.
		  /// Indices can be used to form faces. Textures, however, are not part of a face. So we have a problem for keeping vertex and uv arrays linked.
		  /// Thus, the vertex attr array will be cleaned up by removing unreferenced vertices (the same with indicesand texture arrays later on).
		  /// The indices array only takes pointers into its two target array, so the pointers into both arrays do not refrece to the last index in an array anymore,
		  /// but to an index somewhere in the middle of the attribute array. We cannot copy reduce the target attribute arrays without changeing the topology of the indices array.
		  /// Thus, if there is the need to reconstruct the link between surviving vertex indices and their newly assigned uvs, we must return such information back to the caller.
		  /// Elegant 3D modellers should reindex the geometry at this point (like written in this paragraph) - which is not done here (The P_Bearing_Chair.3ds is an example of
		  /// a mesh geometry with a broken link between the arrays. It won't affect correct rendering, but it is not a sane indexing from the 3ds creator, passed through the old DB-DAE reader
		  /// without reindexing.) </param>
		  private static void applyIGVToIndices(int[][] indices, ArrayList ivgVect, int[] vIndex2IVGVect, HashMap ivgiToTexIndexOfV0)
		  {

			// 2 Layers: index 0 is the vertex the face has, index 1 is an index into the tex coords array with tex coords in column 1 and 2 according to the vertex
			// Warning: This equal size of positions and tex coords arrays is faked in this implementation:
			// Vertices and texcoords are not aligned in this implementation.
			int[] indices0 = indices[0];
			// Texture indices are optional. Without a second layer, no texture link is recorded.
			int[] indices1 = indices.Length <= 1 ? null : indices[1];

			int numIndices = indices0.Length;

			for (int i = 0; i < numIndices; ++i)
			{
			  int ivgi = vIndex2IVGVect[indices0[i]];

			  if (ivgi == EMPTYIVG)
			  {
				continue;
			  }

			  // Groups emptied by earlier steps still have their slot in the list. Such indices
			  // are left as they are.
			  if (((IntList) ivgVect.get(ivgi)).size() < 2)
			  {
				continue;
			  }

			  // The witness of the swapped index is the vertex position that had not been removed (the first in the list)
			  if (indices1 != null && ivgiToTexIndexOfV0 != null && ((IntList) ivgVect.get(ivgi)).get(0) == indices0[i])
			  {
				// We do have indices into tex data and we did pass a hashmap as well, and we just discovered the first vertex of
				// the group we are re-indexing. This vertex will now get its "foed" UV index associted to it.
				ivgiToTexIndexOfV0.put(Integer.valueOf(ivgi), Integer.valueOf(indices1[i]));
			  }
			  // Element 0 is the survivor of its group. Every member is redirected to it, so
			  // merged vertices share one index from here on.
			  indices0[i] = ((IntList) ivgVect.get(ivgi)).get(0); // switch index to its "mapping vertex" for each face that used the index
			}
		  }

		  /// <summary>
		  /// Remove zero-length edges that will be created by the merging of close vertices. If a vertex refers to a group, then its indices
		  /// musm't refer to a vertex inside this very group.
		  /// </summary>
		  /// <param name="c"> The geometry container </param>
		  /// <param name="removeEmptyFaces"> if true, then faces that are empty after operation will be removed (see implicitly to removeOverlappingHoles()) </param>
		  /// <param name="removedFaces"> An initalized empty vector for the case that the caller wants to get an vector of indices of the removed faces.
		  /// You can pass null if you don't need this information. While the geometry only holds faces of count 3 after reconstruction, this method
		  /// computes a reference to an possibly emepty vector. </param>
		  /// <param name="vIndex2IVGVect"> The lookup table that maps vertices to ivgs. Can be null if not needed. But, don't forget to pass the ivgiToTexIndexOfV0
		  /// argument then.</param>
		  /// <param name="ivgiToTexIndexOfV0"> Can be null unless the caller wants to get back a vertex-uv-index link, which had been broken during reconstruction of the geometry slice</param>
		  private static void removeZeroEdges(IC3DGeometryContainer c, bool removeEmptyFaces, IntList removedFaces, int[] vIndex2IVGVect, HashMap ivgiToTexIndexOfV0)
		  {

			int removeEmptyFs = removeEmptyFaces ? 1 : 0;
			int setNewCounts = 0;

			int[] indices = c.getIndices()[0];
			int[] texIndices = c.getIndices().Length <= 1 ? null : c.getIndices()[1];
			int[] counts = c.getFaces()[0];

			int numFaces = counts.Length;

			// First, remove the edges without length. Ss this method runs only once, there is no self-check like there is in mergeVertices.
			int curFaceStartIndex = 0;
			for (int faceIndex = 0; faceIndex < numFaces; ++faceIndex) // iterate through the faces
			{
			  for (int vertIndex = 0; vertIndex < counts[faceIndex]; ++vertIndex) // iterate through the vertices in the face
			  {
				// The modulo also compares the last vertex with the first, so the closing edge is
				// checked too.
				if (indices[curFaceStartIndex + vertIndex] == indices[curFaceStartIndex + (vertIndex + 1) % counts[faceIndex]])
				{
				  int removeIndex = curFaceStartIndex + vertIndex;
				  // If the vertex about to be removed carries the recorded texture index of its
				  // group's survivor, its successor is removed instead, so that texture index
				  // stays in use.
				  if (ivgiToTexIndexOfV0 != null && vIndex2IVGVect != null && texIndices != null
					  && ivgiToTexIndexOfV0.get(Integer.valueOf(vIndex2IVGVect[indices[curFaceStartIndex + vertIndex]])) != null
					  && texIndices[curFaceStartIndex + vertIndex] == ((Integer)ivgiToTexIndexOfV0.get(Integer.valueOf(vIndex2IVGVect[indices[curFaceStartIndex + vertIndex]]))).intValue())
				  {
					// If we are about to remove a vertex that serves as a uv tex coord, we will remove the duplicate vertex instead if possible
					removeIndex = curFaceStartIndex + (vertIndex + 1) % counts[faceIndex];
				  }
				  int rv = IC3DGeometryContainerUtils.removeIndexFromFaceAbsIdx(faceIndex, removeIndex, c) ? 1 : 0;
				  // Removing an index can replace the arrays in the container, so every local
				  // reference is reloaded after each change.
				  indices = c.getIndices()[0];
				  texIndices = texIndices != null ? c.getIndices()[1] : null;
				  counts = c.getFaces()[0];

				  setNewCounts |= rv == 1 ? 0 : 1;
				  // The next vertex has moved into the current slot, so the same position is
				  // tested again.
				  vertIndex -= 1;
				}
			  }
			  // A face with fewer than 3 vertices cannot enclose an area. It is emptied rather
			  // than removed, so face positions stay stable until removeEmptyFaces runs.
			  if (counts[faceIndex] < 3)
			  {
				// make face empty: it does not have the required straight 3 vertices anymore
				IC3DGeometryContainerUtils.makeFaceEmpty(faceIndex, c);
				indices = c.getIndices()[0];
				texIndices = texIndices != null ? c.getIndices()[1] : null;
				counts = c.getFaces()[0];
				setNewCounts = 1;
			  }
			  // This uses the updated count, so the next face starts right after what remains of
			  // this one.
			  curFaceStartIndex += counts[faceIndex];
			}
			if (removeEmptyFs != 0 && setNewCounts != 0)
			{
			  // remove empty faces
			  IC3DGeometryContainerUtils.removeEmptyFaces(c, removedFaces);
			}
			return;
		  }

		  /// <summary>
		  /// This method checks the container's faces if any of the holes share a common area with their outer ring. Such holes
		  /// are emptied within the container (throws away the holes).
		  /// Use cautiously: The implementation at hand uses polygon intersection methods, that will report intersections or or close areas that are not so significant,
		  /// e.g. if the outer ring of one hole is sharing one edge with another hole or an outer ring or if a polygon (edge) wrongly "cuts away" another polygon.
		  ///
		  /// As a result, the method will remove holes until no overlap anymore can be detected from the outer shell and all remaining holes. </summary>
		  /// <param name="c"> The container holding the geometry. The method will apply the removal right within the container. </param>
		  /// <param name="removedFaces"> Not used by this method. Have in mind that the faces are only emptied, not removed, when this method has run. </param>
		  /// <returns> true if any change was made to the container </returns>
		  private static bool removeOverlappingHoles(IC3DGeometryContainer c, IntList removedFaces)
		  {
			if (!c.hasHoles())
			{
			  return false;
			}

			int[] counts = c.getFaces()[0];
			int numFaces = counts.Length;
			int changed = 0;

			IC3DGeometryContainerUtils.HoleHelper holeHelper = new IC3DGeometryContainerUtils.HoleHelper(c.getFaces()[2]);

			// hpOffs is the running start of face i in the index array. Emptied faces shrink the
			// array, so the offset must follow those removals.
			int hpOffs = 0;

			// Iterate through all the faces (the outer rings of the holes)
			for (int i = 0; i < numFaces; ++i)
			{
			  IntList holes = holeHelper.getHoles(i);
			  if (holes == null || holes.isEmpty())
			  {
				// ignore non-hole and faces w/o remaining holes
				hpOffs += counts[i];
				continue;
			  }

			  Matrix4x4 planeTransform = new Matrix4x4();
			  Polygon2D hole = getFaceAs2DPolygon(c, counts[i], hpOffs, planeTransform, true);

			  // Compare the outher ring of the hole (hp) to the holes (hhp) of the outer ring (hp) (if any)
			  for (int hhp = 0; hhp < holes.size(); ++hhp)
			  {

				int holeIndex = holes.get(hhp);

				// An outer face emptied earlier loses all its holes.
				if (counts[i] == 0)
				{
				  // Emptying a face that lies before i shifts face i's indices left by that face's
				  // count, so the offset is reduced before the count becomes zero.
				  if (holeIndex < i) // If hole is BEFORE shell, we need to correct the offset - if after, we don't have to care
				  {
					hpOffs -= counts[holeIndex];
				  }
				  IC3DGeometryContainerUtils.makeFaceEmpty(holeIndex, c);
				  changed = 1;
				  continue;
				}
				// Holes that are already empty count as a change and are skipped without testing.
				if (counts[holeIndex] == 0)
				{
				  changed = 1;
				  continue;
				}

				// Convert the hole with the transformation of h into 2D. The result gets transformed - 2d is always in XY-plane.
				Polygon2D hhole = getFaceAs2DPolygon(c, counts[holeIndex], IC3DGeometryContainerUtils.getFirstEdgeIndex(holeIndex, c), planeTransform, false);

				// Vertices closer than 0.0008 (squared 0.00000064) also count as overlap. A hole
				// that touches its ring is removed as well.
				if (OverlapUtilities.holePolygonOverlap2D(hole, hhole) || OverlapUtilities.polygonsHaveCloseVertices2D(hole, hhole, MIN_EDGE_LENGTH_SQUARED))
				{
				  // Holes intersect: remove the inner hole
				  IC3DGeometryContainerUtils.makeFaceEmpty(holeIndex, c);
				  if (holeIndex < i)
				  {
					hpOffs -= counts[holeIndex];
				  }
				  counts = c.getFaces()[0]; // refresh the counts after the hole was emptied
				  changed = 1;
				}
			  }
			  // Uses the refreshed counts, so the offset stays right after holes are emptied.
			  hpOffs += counts[i];
			}

			return changed != 0;
		  }

	}
}
