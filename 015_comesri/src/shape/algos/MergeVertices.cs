using com.esri.collections;
using com.esri.lib3d.buffers;
using com.esri.math;
using com.esri.util;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace com.esri.shape.algos
{
	using GeometryUtilities = com.esri.math.GeometryUtilities;
	using OverlapUtilities = com.esri.math.OverlapUtilities;


	/// <summary>
	/// An algorithm that merges vertices that are within a given tolerance.
	/// The algorithm is not based on optimizations, but rather applying easy to understand
	/// rules that guarantee topologically correct results without potential holes.
	/// </summary>
	/// <remarks>
	/// The general idea is: 
	/// As a starting point, we create <i>groups of features vertices</i> that are within a
	/// given tolerance of each other, just using a simple search over all vertices in the geometry.
	/// 
	/// To ensure the safety of topological consistency, we iteratively test the following criterions
	/// on all faces which are affected by this group of vertices:
	/// (a) A vertex group can only contain multiple vertices of a face if is a neighborhood of several vertices.
	/// (b) If a group contains more than one vertex from a face, than none of the these vertices is a hole vertex.
	/// Whenever any of this conditions is violated, we split the vertex group apart, creating new vertex groups,
	/// until all vertex groups fulfill the conditions.
	/// 
	/// Having examined all groups by which a specific face is affected, we go over all this vertex groups, and choose
	/// the first vertex of each of this groups as the representative of the others, and merge all other vertex indices into it.
	/// </remarks>
	internal sealed class MergeVertices
	{

        /// <summary>
        /// Marks a vertex that belongs to no identical vertex group (IVG).
        /// </summary>
        private const int EMPTYIVG = -1;

		/// <summary>
		/// Compares squared distances, avoiding a square root: 0.0008 squared is 6.4e-7.
		/// </summary>
		private static readonly float MIN_EDGE_LENGTH_SQUARED = MIN_EDGE_LENGTH * MIN_EDGE_LENGTH;
		private const float MIN_EDGE_LENGTH = 0.0008f;

		/// <summary>
		/// Find each group of vertices that are within the given tolerance.
		/// </summary>
		/// <param name="vertices"> the positional attribute of the geometry. </param>
		/// <param name="tolerance"> the merge tolerance. </param>
		/// <returns> the list of identical vertex groups. </returns>
		private static List<IntList> CreateIdenticalVertexGroups(float[] vertices, float tolerance)
		{
			List<IntList> result = new List<IntList>();
			int vertCount = vertices.Length / 3;
			float toleranceSq = tolerance * tolerance;
			BitSet assigned = new BitSet(vertCount);
			for (int i = 0; i < vertCount; i++)
			{
				if (!assigned[i])
				{
					IntList identicalVertices = new IntList { i };
					for (int j = i + 1; j < vertCount; j++)
					{
						if (!assigned[j] && GeometryUtilities.Distance3DSq(vertices, i*3, vertices, j*3) <= toleranceSq)
						{
							identicalVertices.Add(j);
							assigned[j] = true;
						}
					}
					assigned[i] = true;
					// Groups of one vertex are dropped, so every returned group has at least two
					// members.
					if (identicalVertices.Count >= 2)
					{
						result.Add(identicalVertices);
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Remove a vertex index from the specified IVG.
		/// If the removed element is the last but one, destroy the IVG,
		/// So it doesn't contain a single element.
		/// Modifies the IVG, the vertex to IVG Mapping and adjust the reference counters.
		/// </summary>
		/// <param name="vi"> the vertex index. </param>
		/// <param name="curIVG"> the vertex group which contains <code>vi</code>. </param>
		/// <param name="vIndex2IVGVect"> contains the group b vertex i belongs to vIndex2IVGVect[i]. </param>
		/// <param name="idxInCurIVG"> the index of the vertex <code>vi</code> in the IVG. </param>
		private static void RemoveFromIVG(int vi, IntList curIVG, int[] vIndex2IVGVect, int idxInCurIVG)
		{
			// Removing one of two members would leave a group of one, so both lose their mapping
			// and the group is emptied; its list index stays valid for the others.
			if (curIVG.Count == 2)
			{
                vIndex2IVGVect[curIVG[0]] = EMPTYIVG;
                vIndex2IVGVect[curIVG[1]] = EMPTYIVG;
				curIVG.Clear();
				return;
			}
			// -1 means the caller does not know the position, so it is searched for.
			curIVG.RemoveAt(idxInCurIVG != -1 ? idxInCurIVG : curIVG.IndexOf(vi));
            vIndex2IVGVect[vi] = EMPTYIVG;
		}

        private static int GetAbsIndexOfVertexInFace(int vIdInFace, int startFIndex, int[] indices)
        {
            return indices[startFIndex + vIdInFace];
        }

        private static readonly Func<int, int, int> Integer_sum = (t, u) => t + u;
		/// <summary>
		/// Enforce rule (a):
		/// try to remove all vertices from IVG's, that belong to vertices which these IVGs occur more than once.
		/// </summary>
		/// <param name="counts"> face vertex count. </param>
		/// <param name="indices"> face vertex indices. </param>
		/// <param name="ivgVect"> the list of identical vertex groups. </param>
		/// <param name="vIndex2IVGVect"> the association of vertex indices to IVGs. </param>
		private static void EnforceTopologicalFaceConsistency(int[] counts, int[] indices,
			List<IntList> ivgVect, int[] vIndex2IVGVect)
		{
			int numFaces = counts.Length;
			Dictionary<int, int> localStore = new Dictionary<int, int>();
			bool changed = true;
			while (changed)
			{
				changed = false;
				int startIndex = 0;
				for (int i = 0; i < numFaces; i++)
				{
					// Only faces with more than three vertices are checked, so triangles never
					// make a group split.
					if (counts[i] > 3)
					{
						localStore.Clear();
						int totalStart = startIndex;
						int totalEnd = startIndex + counts[i];
						for (; startIndex < totalEnd; startIndex++)
						{
							int curIVGIdx = vIndex2IVGVect[indices[startIndex]];
							if (curIVGIdx != EMPTYIVG)
							{
								localStore.Merge(curIVGIdx, 1, Integer_sum);
							}
						}
						foreach (KeyValuePair<int, int> entry in localStore)
						{
							// A group is checked only if it covers at least 2 ring vertices and
							// leaves at least 2 outside it; a face of 6 vertices qualifies with 2
							// to 4 members.
							if (entry.Value >= 2 && entry.Value <= (counts[i] - 2))
							{
								int curIVGIndex = entry.Key;
								IntList curIVG = ivgVect[curIVGIndex];
								int curVOnRing;
								// Looks for a ring vertex outside the group so the walk below
								// starts just past a run of group members; one exists because at
								// least two vertices lie outside. The helper takes the ring offset
								// first and the start second; it only adds them, so the swapped
								// order still reads the same slot.
								for (curVOnRing = 0; vIndex2IVGVect[GetAbsIndexOfVertexInFace(totalStart, curVOnRing, indices)] == curIVGIndex; curVOnRing++)
								{
								}
								int lastValidVert = -1;
								for (int j = 0; j < counts[i]; j++) // go once around the ring again...
								{
									int relativeVert = (curVOnRing + j) % counts[i];
									if (vIndex2IVGVect[indices[totalStart + relativeVert]] == curIVGIndex)
									{
										// A member is removed when it starts a second run of
										// members in the ring, or when it stands alone between two
										// non-members; only one run of adjacent members may
										// collapse into one vertex.
										if (lastValidVert > -1 && lastValidVert < (j - 1) || (vIndex2IVGVect[indices[totalStart + (relativeVert + counts[i] - 1) % counts[i]]] != curIVGIndex && vIndex2IVGVect[indices[totalStart + (relativeVert + 1) % counts[i]]] != curIVGIndex))
										{
											RemoveFromIVG(indices[totalStart + relativeVert], curIVG, vIndex2IVGVect, -1);
											// The group was emptied, so no vertex on this ring
											// still points to it.
											if (curIVG.Count < 1)
											{
												break;
											}
											changed = true;
										}
										lastValidVert = j;
									}
								}
							}
						}
					}
					else
					{ // Triangles, nothing to do...
						// Faces with more than three vertices advance startIndex in their inner
						// loop; triangles must be skipped here to keep the offset right.
						startIndex += counts[i];
					}
				}
			}
		}
		/// <summary>
		/// Create an integer array which holds the IVG-index for a vertex index (or -1 if the vertex
		/// does not belong to any index).
		/// Allows very fast access without any search looping.
		/// </summary>
		/// <param name="numVerts"> the number of vertices. </param>
		/// <param name="ivgVect"> the list of identical vertex groups. </param>
		/// <returns> an array mapping vertex indices to IVG indixes. </returns>
		private static int[] CreateVertexToIVGVect(int numVerts, List<IntList> ivgVect)
		{
			// Every vertex starts unmapped; a vertex found in more than one group keeps the later
			// group, though CreateIdenticalVertexGroups assigns each vertex once.
			int[] vIndex2IVGVect = new int[numVerts];
			for (int i = 0; i < numVerts; i++)
			{
                vIndex2IVGVect[i] = EMPTYIVG;
			}
			for (int i = 0; i < ivgVect.Count; i++)
			{
				foreach (int @vertIdx in ivgVect[i])
				{
					vIndex2IVGVect[@vertIdx] = i;
				}
			}
			return vIndex2IVGVect;
		}
		/// <summary>
		/// Merge the indices by just choosing the first vertex of each IVG as the representative for the others.
		/// 
		/// Fix the texture indices if necessary.
		/// </summary>
		/// <param name="indices"> primary (positional) indices are the 0-th entry, texture indices follow </param>
		/// <param name="ivgVect"> the list of identical vertex groups. </param>
		/// <param name="vIndex2IVGVect"> the association of vertex indices to IVGs. </param>
		/// <param name="ivgiToTexIndexOfV0"> an output parameter. If not null, this map is filled with
		///  pairs of ivgIndex and textureIndex, which map the old texture index for the first member of every IVG to.
		///  This is needed for a fix-up of all geometries that share the underlying indices with the geometry
		///  altered here </param>
		private static void ApplyIGVToIndices(int[][] indices, List<IntList> ivgVect, int[] vIndex2IVGVect, Dictionary<int, int> ivgiToTexIndexOfV0)
		{
			int[] posIndices = indices[0];
			int[] texIndices = indices.Length > 1 ? indices[1] : null;
			int vertCount = posIndices.Length;
			for (int i = 0; i < vertCount; i++)
			{
				int curIVGIdx = vIndex2IVGVect[posIndices[i]];
				if (curIVGIdx != EMPTYIVG)
				{
					IntList curIVG = ivgVect[curIVGIdx];
					if (curIVG.Count < 2)
					{
						continue;
					}
					// When the slot already holds the representative, its texture index is
					// recorded per group for RemoveZeroEdges. Otherwise the position index is
					// replaced, even if it equals the representative.
					if (texIndices != null && ivgiToTexIndexOfV0 != null && curIVG[0] == posIndices[i])
					{
						ivgiToTexIndexOfV0[curIVGIdx] = texIndices[i];
					}
					else
					{
						posIndices[i] = curIVG[0];
					}
				}
			}
		}
		/// <summary>
		/// Check all vertices, to which holes belong.
		/// 
		/// Fulfill the following criterions: 
		/// 1) If there are more than one vertex for a hole attachment, all of them must be removed from their respective IVG.
		/// 2) If there are exactly one attachment vertex, and it is a hole lying at the end of the exterior ring,
		///    and it belongs to a multipoint IVG, it is swapped to a position within the IVG.
		/// </summary>
		/// <param name="c"> the geometry. </param>
		/// <param name="ivgVect"> the list of identical vertex groups. </param>
		/// <param name="vIndex2IVGVect"> the association of vertex indices to IVGs. </param>
		private static void EnforceStrictHoleConsistency(IC3DGeometryContainer c, List<IntList> ivgVect, int[] vIndex2IVGVect)
		{
			Dictionary<int, int> holesVertPosIndices;
			if (!c.HasHoles)
			{
				return; // Nothing to do
			}
			holesVertPosIndices = new Dictionary<int, int>();
			int[] facesVertCount = c.Faces[0];
			int[] indices = c.Indices[0];
			float[] vertices = c.VertexAttr[0];
			int numFaces = facesVertCount.Length;
			// Faces[2] holds the hole relations; HoleHelper returns the hole faces of each outer
			// face.
			C3DGeometryContainerUtils.HoleHelper holeHelper = new C3DGeometryContainerUtils.HoleHelper(c.Faces[2]);
			int[] faceToFirstEdgeIndex = C3DGeometryContainerUtils.GetFirstEdgeIndices(c);
			for (int iFace = 0; iFace < numFaces; iFace++)
			{
				IntList holes = holeHelper.GetHoles(iFace);
				if (holes == null)
				{
					continue;
				}
				for (int iHole = 0; iHole < holes.Count; iHole++)
				{
					int curHoleStartIndex = faceToFirstEdgeIndex[holes[iHole]];
					for (int v = facesVertCount[holes[iHole]], i = 0; i < v; i++)
					{
						// Keyed by position index; a vertex used by holes of several faces keeps
						// the last face seen.
						holesVertPosIndices[indices[curHoleStartIndex + i]] = iFace;
					}
				}
			}
			// holesVertPosIndices contains all vertex (position) indices which hold holes as key, face index of the holes as corresponding value
			Dictionary<int, int> ivgiToNumHoles = new Dictionary<int, int>();
			foreach (KeyValuePair<int, int> entry in holesVertPosIndices)
			{
				int curVertIdx = entry.Key;
				if (vIndex2IVGVect[curVertIdx] != EMPTYIVG)
				{ // a vertex which belongs to an IVG
                    ivgiToNumHoles.Merge(vIndex2IVGVect[curVertIdx], 1, Integer_sum);
				}
			}
			foreach (KeyValuePair<int, int> entryMap in ivgiToNumHoles)
			{ // Find possible offending IVGs...
				int curIVGi = entryMap.Key;
				IntList curIVG = ivgVect[curIVGi];
				// Two or more hole vertices in one group would merge hole rings together, so every
				// hole vertex leaves the group. The loop walks from the back so removal does not
				// shift positions still to be checked.
				if (entryMap.Value > 1)
				{
					for (int curVert = 0; curVert < curIVG.Count; )
					{ // comparisons go from back to front
						int curConformingIdx = curIVG.Count - 1 - curVert;
						if (holesVertPosIndices.ContainsKey(curIVG[curConformingIdx]))
						{
							RemoveFromIVG(curIVG[curConformingIdx], curIVG, vIndex2IVGVect, curConformingIdx);
						}
						else
						{
							curVert++;
						}
					}
				}
				else
				{ // Find the one vertex that is conforming...
					for (int curVert = 0; curVert < curIVG.Count; curVert++)
					{
						bool hasVert;
						// This TryGetValue is an IntList-style extension that returns the value
						// and reports presence through the out flag.
						int curFaceIdx = holesVertPosIndices.TryGetValue(curIVG[curVert], out hasVert);
						if (hasVert)
						{ // it is a conforming vertex
							bool curVertAlsoInExteriorRing = false;
							int numVertsInPolygonExtRing = facesVertCount[curFaceIdx];
							int startIndexExtRing = faceToFirstEdgeIndex[curFaceIdx];
							for (int fVecInd = 0; fVecInd < numVertsInPolygonExtRing; fVecInd++)
							{
								if (vIndex2IVGVect[indices[startIndexExtRing + fVecInd]] == curIVGi)
								{ // the vertex belongs to the IVG but not the hole vert in the ring.
									// Actually, such instance should be detected and traced by
									// EnforceTopologicalFaceConsistency - but we check again, for we might swap the vertex, so to make it a valid ring vertex, from the hole index position to some other position in the IVG...
									curVertAlsoInExteriorRing = true;
									break;
								}
							}
							// Swaps the positions of the first member and this hole vertex so the
							// hole vertex holds the kept coordinates when indices are rewritten to
							// the first member.
							if (!curVertAlsoInExteriorRing && curVert != 0)
							{ // Try to swap
								// This swapping procedure doesn't invalidate any indices, since indexArray is just used in the IVGs directly.
								if (curIVG[0] >= 0)
								{
									C3DGeometryContainerUtils.SwapVertexPositions(curIVG[0], curIVG[curVert], vertices, 3);
								}
								else
								{
									curVertAlsoInExteriorRing = true;
								}
							}
							if (!curVertAlsoInExteriorRing)
							{
								break;
							}
							// if no swap possible, we just break this IVG...
							RemoveFromIVG(curIVG[curVert], curIVG, vIndex2IVGVect, curVert);
							// The hole vertex also lies on the outer ring through this group, so
							// it leaves the group instead.
							break;
						}
					}
				}
			}
		}


		/// <summary>
		/// Check holes for overlaps, and remove such overlaps, if two overlapping holes are found, which do not
		/// belong to the exterior ring of the face, we remove the hole that came later in the ordering, so it becomes
		/// just an inner loop.
		/// </summary>
		/// <param name="c"> the geometry </param>
		/// <returns> true when some faces or vertices were removed, false else </returns>
		private static bool RemoveOverlappingHoles(IC3DGeometryContainer c)
		{
			if (!c.HasHoles)
			{
				return false; // No hole -> no overlap -> nothing to do
			}
			int[] facesVertCount = c.Faces[0];
			int numFaces = facesVertCount.Length;
			bool removedHoles = false;
			C3DGeometryContainerUtils.HoleHelper holeHelper = new C3DGeometryContainerUtils.HoleHelper(c.Faces[2]);
			int startIndex = 0; // Index of the first vertex in the array.
			for (int faceIndex = 0; faceIndex < numFaces; faceIndex++)
			{
				IntList holeIndices = holeHelper.GetHoles(faceIndex);
				if (holeIndices == null || holeIndices.IsEmpty)
				{
					startIndex += facesVertCount[faceIndex];
					continue; // No holes
				}
				Matrix4x4 planeTrafo = new Matrix4x4();
				// The outer ring sets the plane transform; every hole is then projected into that
				// same plane so the 2D tests compare like with like.
				OverlapUtilities.Polygon2D outerRingPolygon = GetFaceAs2DPolygon(c, facesVertCount[faceIndex], startIndex, planeTrafo, true);
				// check each pair of holes for overlap:
				for (int holeI = 0; holeI < holeIndices.Count; holeI++)
				{
					int curHoleIndex = holeIndices[holeI];
					// An outer face emptied earlier cannot keep holes, so each of its holes is
					// emptied as well.
					if (facesVertCount[faceIndex] == 0)
					{
						// remove a hole, if the outer face does no longer exist:
						if (curHoleIndex < faceIndex)
						{
							// Emptying a face before the current one shrinks the index array ahead
							// of startIndex, so the offset is pulled back by the count the face
							// had.
							startIndex -= facesVertCount[curHoleIndex]; //This will be removed below in RemoveEmptyFaces ...
						}
						C3DGeometryContainerUtils.MakeFaceEmpty(curHoleIndex, c);
						facesVertCount = c.Faces[0];
						removedHoles = true;
					}
					else if (facesVertCount[curHoleIndex] == 0)
					{
						removedHoles = true;
						continue; // hole empty...
					}
					else
					{
						OverlapUtilities.Polygon2D holePolygon = GetFaceAs2DPolygon(c, facesVertCount[curHoleIndex], C3DGeometryContainerUtils.GetFirstEdgeIndex(curHoleIndex, c), planeTrafo, false);
						// Besides real overlap, a hole with a vertex closer than MIN_EDGE_LENGTH
						// to the outer ring is also emptied.
						if (OverlapUtilities.HolePolygonOverlap2D(outerRingPolygon, holePolygon) || OverlapUtilities.PolygonsHaveCloseVertices2D(outerRingPolygon, holePolygon, MIN_EDGE_LENGTH_SQUARED))
						{
							// remove the later hole since it is an overlapping hole
							C3DGeometryContainerUtils.MakeFaceEmpty(curHoleIndex, c);
							if (curHoleIndex < faceIndex)
							{
								startIndex -= facesVertCount[curHoleIndex]; //This will be removed below in RemoveEmptyFaces ...
							}
							// MakeFaceEmpty can replace the count array, so the local reference is
							// read again.
							facesVertCount = c.Faces[0];
							removedHoles = true;
						}
					}
				}
				startIndex += facesVertCount[faceIndex];
			}
			return removedHoles;
		}
		/// <summary>
		/// Returns the face as a 2D polygon in 3D space;
		/// If no face has ever been mapped onto the transformation plane, the transformation must first be updated
		/// with <code>updateTrafo</code> = true.</summary>
		internal static OverlapUtilities.Polygon2D GetFaceAs2DPolygon(IC3DGeometryContainer c, int numVertsInFace, int startIndex, Matrix4x4 planeTrafo, bool updateTrafo)
		{
			// Zero vertices give an empty polygon without touching the plane transform.
			if (numVertsInFace < 1) // null face, return polygon of no vertices
			{
				return new OverlapUtilities.Polygon2D(0);
			}
			List<Vector3Df> shell = new List<Vector3Df>(numVertsInFace);
			for (int i = 0; i < numVertsInFace; i++)
			{
				shell.Add(C3DGeometryContainerUtils.GetVertexPosition(c.Indices[0][startIndex + i], c.VertexAttr[0]));
			}
			if (updateTrafo) // send the map given by the plane defined by the points of the outer ring to the XY-Plane
			{
				// The plane uses the ring's normal and its first vertex as origin.
				Matrix4x4 mapping = BasisUtilities.CreatePlaneTransformationD(GeometryUtilities.CalculateNormal(shell, false), new Vector3D(shell[0]));
				planeTrafo.Set(mapping); // save the mapping...
			}
			return OverlapUtilities.Convert3Dto2DPolygon(shell.ToList(), planeTrafo);
		}

		/// <summary>
		/// Remove all indices which indicate an edge with zero length,
		/// faces lose their last index, when they contain a second one.
		/// 
		/// Also remove all faces which are empty afterwards, So that the result does no longer
		/// contain empty faces.
		/// </summary>
		/// <param name="c"> the geometry. </param>
		/// <param name="removeEmptyFaces"> whether to actively remove empty faces </param>
		/// <param name="removedFaces"> an output parameter - every removed face is added to this list, if it is not null. </param>
		/// <param name="vIndex2IVGVect"> optional input parameter, if set, every matching index that belongs to an IVG is free-d. </param>
		/// <param name="ivgiToTexIndexOfV0"> optional output parameter, stores the old texture index for every IVG for a later change of the Indices in the texture indices array.
		/// The map maps IVG -> old texture Index. </param>
		private static void RemoveZeroEdges(IC3DGeometryContainer c, bool removeEmptyFaces, IntList removedFaces, int[] vIndex2IVGVect, Dictionary<int, int> ivgiToTexIndexOfV0)
		{
			int[] indices = c.Indices[0];
			int[] texIndices = c.Indices.Length > 1 ? c.Indices[1] : null;
			int[] facesVertCount = c.Faces[0];
			int numFaces = facesVertCount.Length;
			bool needAdjustment = false;
			int startIndex = 0;
			for (int faceIndex = 0; faceIndex < numFaces; faceIndex++)
			{
				for (int i = 0; i < facesVertCount[faceIndex]; i++)
				{
					int curVertIdx = indices[startIndex + i];
					int nextVertIdx = indices[startIndex + ((i + 1) % facesVertCount[faceIndex])];
					// After merging, a repeated neighbor index is a zero-length side; one copy is
					// removed and i is stepped back so the new neighbor at this slot is checked
					// too.
					if (curVertIdx == nextVertIdx)
					{ // Found a double index -> find the lesser index and remove it from the array, this will remove most small edges.
						int removedIndexInIVG = startIndex + i;
						// If this slot carries the texture index of the group's representative,
						// the next slot is removed instead so that texture coordinate stays.
						if (ivgiToTexIndexOfV0 != null && vIndex2IVGVect != null && texIndices != null && ivgiToTexIndexOfV0.TryGetValue(vIndex2IVGVect[curVertIdx], out int texOfV0) && texIndices[startIndex + i] == texOfV0)
						{
							removedIndexInIVG = startIndex + ((i + 1) % facesVertCount[faceIndex]);
						}
						bool didRemoveSomething = C3DGeometryContainerUtils.RemoveIndexFromFaceAbsIdx(faceIndex, removedIndexInIVG, c);
						// Removing an index can replace the arrays, so all local references are
						// read again.
						indices = c.Indices[0];
						texIndices = texIndices == null ? null : c.Indices[1];
						facesVertCount = c.Faces[0];
						needAdjustment |= !didRemoveSomething;
						i--;
					}
				}
				// Fewer than three vertices is no polygon; the face is emptied and stays in place
				// unless removeEmptyFaces is set.
				if (facesVertCount[faceIndex] < 3)
				{ // The face is empty
					C3DGeometryContainerUtils.MakeFaceEmpty(faceIndex, c);
					indices = c.Indices[0];
					texIndices = texIndices == null ? null : c.Indices[1];
					facesVertCount = c.Faces[0];
					needAdjustment = true;
				}
				startIndex += facesVertCount[faceIndex];
			}
			if (removeEmptyFaces && needAdjustment)
			{
				C3DGeometryContainerUtils.RemoveEmptyFaces(c, removedFaces);
			}
		}

		/// <summary>
		/// Execute the merge algorithm.
		/// </summary>
		/// <param name="c"> the geometry. </param>
		/// <param name="tolerance"> the merge tolerance to use. </param>
		/// <returns> the removed faces. </returns>
		internal static IntList Merge(IC3DGeometryContainer c, float tolerance)
		{
			IntList removedFaces = new IntList();
			// A geometry without faces is returned untouched.
			if (c.Faces[0].Length < 1)
			{
				return removedFaces;
			}
			List<IntList> identVertexGroups = CreateIdenticalVertexGroups(c.VertexAttr[0], tolerance);
			if (identVertexGroups.Count == 0)
			{
				return removedFaces;
			}
			// find IVG which contain more than 1 element - they represent vertices which share the same location, one is "picked" and all other indices are being replaced
			// each index may however only belong once to any outer or hole ring, else we must break it up again.
			int[] vIndex2IVGVect = CreateVertexToIVGVect(c.VertexAttr[0].Length / 3, identVertexGroups);
			// Group rule (a) first, then the hole rule, and only then are indices rewritten, so
			// each split takes effect before any index changes.
			EnforceTopologicalFaceConsistency(c.Faces[0], c.Indices[0], identVertexGroups, vIndex2IVGVect);

			if (c.HasHoles)
			{ // Check again for holes...
				EnforceStrictHoleConsistency(c, identVertexGroups, vIndex2IVGVect); // break all non conforming IVGs, hole ring positions will be swapped to correct positions if necessary
			}
			// save old tex indices for possible use in RemoveZeroEdges
			Dictionary<int, int> ivgiToTexIndexOfV0 = new Dictionary<int, int>();
			ApplyIGVToIndices(c.Indices, identVertexGroups, vIndex2IVGVect, ivgiToTexIndexOfV0);
			// Empty faces are kept here so face positions stay stable for RemoveOverlappingHoles;
			// they are removed at the end.
			RemoveZeroEdges(c, false, removedFaces, vIndex2IVGVect, ivgiToTexIndexOfV0);
			// Solve overlaps: If there are two holes to which we are alredy straining, as they cover the same (2D) space, one of them gets closed again.
			// What counts as the same space is a tolerance by itsef which can be chosen arbitrarily, but SHOULD NOT be to small (0.01 minimum...).
			// Thus - all removal procedures (except RemoveZeroEdges since all of this zero edges contain only vertices, of same position, and are thus skipped)
			// above should have happened before.
			RemoveOverlappingHoles(c);
			// Merged vertices lose all references and are dropped, which renumbers the positions.
			c.VertexAttr[0] = Utilities3D.RemoveUnreferencedVertices(c.VertexAttr[0], c.Indices[0]);
			C3DGeometryContainerUtils.RemoveEmptyFaces(c, removedFaces);
			return removedFaces;
		}
		/// <summary>
		/// Remove vertices which are within a given tolerance.
		/// </summary>
		/// <param name="vs"> the list of vertices. </param>
		/// <param name="tolerance"> the merge tolerance. </param>
		/// <returns> the reduced list. </returns>
		internal static List<Vector3Df> RemoveDuplicates(List<Vector3Df> vs, float tolerance)
		{
			List<Vector3Df> result = new List<Vector3Df>();
			// Returns the first of each cluster in input order. The hash uses cells twice the
			// tolerance wide, so two points within tolerance can still get different hashes across
			// a cell edge and both be kept.
			HashSet<Vector3Df> collection = new HashSet<Vector3Df>(new VectorEquality(tolerance));
			foreach (Vector3Df v in vs)
			{
				if (collection.Add(v))
				{
					result.Add(v);
				}
			}
			return result;
		}

		/// <summary>
		/// Equality test with threshold and appropriate hash code.
		/// </summary>
		private sealed class VectorEquality : IEqualityComparer<Vector3Df>
		{
			private readonly float toleranceSq, invTol;

			internal VectorEquality(float tolerance)
			{
				toleranceSq = tolerance * tolerance;
				// 0.5 / tolerance gives cells 2·tolerance wide; with tolerance 0.01, x = 0.05
				// falls in cell 2.
				invTol = 0.5f / tolerance;
			}
			public bool Equals (Vector3Df v0, Vector3Df v1) => v0.DistanceSquared(v1) <= toleranceSq;

			public int GetHashCode ([DisallowNull] Vector3Df v) => (int)Math.Floor(v.X * invTol) ^ (int)Math.Floor(v.Y * invTol) ^ (int)Math.Floor(v.Z * invTol);
		}
	}
}
