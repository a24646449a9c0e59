/*
 * Welds vertices whose positions lie within a tolerance of each other in a geometry container,
 * then repairs the faces that welding would damage. mergeVertices runs a fixed sequence. First,
 * vertices are grouped by distance and a vertex-to-group lookup is built. Next, the groups are
 * shrunk so no face is pinched and no hole fuses with its enclosing face, and every index in a
 * group is redirected to the group's first vertex. Finally, repeated corners are dropped, holes
 * that now overlap their parent are emptied, and unreferenced vertices and empty faces are
 * removed; the group list and the lookup array are shared state that these steps read and shrink
 * in place, while removeDuplicates is a separate tolerance-based dedup of a point list.
 */
using System;
using System.Collections.Generic;

using com.esri.collections;

using com.esri.lib3d.buffers;

using com.esri.math;

using com.esri.util;

namespace com.esri.shape.algos.cleanup
{
	internal sealed class MergeVertices
	{
		internal static bool DBG = false;

		   /// <summary>
		   /// Marks a vertex that belongs to no group in the lookup array; also passed to
		   /// removeFromIVG to make it search for the vertex's position in the group itself.
		   /// </summary>
		   private const int EMPTYIVG = -1;
		   /// <summary>
		   /// The float square of MIN_EDGE_LENGTH (0.0008 * 0.0008 = 6.4e-7), used when testing
		   /// whether a hole comes too close to its parent face.
		   /// </summary>
		   private static readonly float MIN_EDGE_LENGTH_SQUARED = 6.3999994e-07f;
		   private const float MIN_EDGE_LENGTH = 0.0008f;

		   /// <summary>
		   /// Adds its arguments, so each merge(key, 1, Integer_sum) call increments the count
		   /// stored for that key.
		   /// </summary>
		   private static readonly System.Func<int, int, int> Integer_sum = (t, u) => t + u;

		   /// <summary>
		   /// Groups are built greedily in O(n²). Each still-unclaimed vertex i becomes an anchor
		   /// and claims every later unclaimed vertex within tolerance of i itself, so membership
		   /// is not transitive: with vertices at 0, 0.8 and 1.6 on a line and tolerance 1, the
		   /// first two group and the third stays alone. Only groups of two or more are returned,
		   /// and the anchor, the lowest index, is element 0.
		   /// </summary>
		   private static List<IntList> createIdenticalVertexGroups(float[] vertices, float tolerance)
		   {
				List<IntList> @out = new List<IntList>();

				// Find vertices that are identical within the given tolerance
				int numVerts = vertices.Length / 3;
				// Comparing squared distances avoids a square root; a tolerance of 0 still groups
				// exactly coincident positions because the test below uses <=.
				float distanceToleranceSq = tolerance * tolerance;

				BitSet checkedIndicies = new BitSet(numVerts);
				for(int i = 0; i < numVerts; i++)
				{
					 if(!checkedIndicies.get(i))
					 {
						  IntList curList = new IntList();
						  curList.add(i);

						  for(int j = i+1; j < numVerts; j++)
						  {
								if(!checkedIndicies.get(j))
								{
									 if(GeometryUtilities.distance3DSq(vertices,i*3,vertices,j*3) <= distanceToleranceSq)
									 {
										  curList.add(j);
										  checkedIndicies.set(j,true);
									 }
								}
						  }

						  checkedIndicies.set(i,true);

						  if(curList.size() >= 2)
						  {
								@out.Add(curList);
						  }
					 }
				}

				return @out;
		   }

		   /// <summary>
		   /// Takes vertex vi out of its group and clears its lookup entry; idxInCurIVG is its
		   /// position in the group, or EMPTYIVG to have it looked up. Emptied groups stay in the
		   /// list, so group numbers stored in the lookup array never shift.
		   /// </summary>
		   private static void removeFromIVG(int vi, IntList curIVG, int[] vIndex2IVGVect, int idxInCurIVG)
		   {
				if(curIVG.size() == 2)
				{
					 // If the group only had 2 items, we need to set them both to empty. Otherwise we'd end up mapping everything to it's partner
					 vIndex2IVGVect[curIVG.get(0)] = EMPTYIVG;
					 vIndex2IVGVect[curIVG.get(1)] = EMPTYIVG;
					 curIVG.clear();
				}
				else
				{
						curIVG.remove(idxInCurIVG != EMPTYIVG ? idxInCurIVG : curIVG.indexOf(vi));
						vIndex2IVGVect[vi] = EMPTYIVG;
				}
		   }

		   private static int getAbsIndexOfVertexInFace(int vIdInFace, int startFIndex, int[] indices)
		   {
				return indices[startFIndex + vIdInFace];
		   }

		   /// <summary>
		   /// Shrinks groups until, in every face of more than three corners, the members of each
		   /// group form at most one run of neighbouring corners; separated members would be welded
		   /// together and pinch the face. Removing a member changes the counts other faces see, so
		   /// the whole pass repeats until nothing changes.
		   /// </summary>
		   private static void enforceTopologicalFaceConsistency(int[] counts, int[] indices, List<IntList> ivgVect, int[] vIndex2IVGVect)
		   {
				// This method ensures that no face is going to be collapsed. It also ensures that in certain cases where a vertexGroup might merge indistinguishable faces, those indistinguishable faces exist.

				int numFaces = counts.Length;

				Dictionary<int, int> vGroupsInFace = new Dictionary<int, int>(); // <vertex group, number of vertices in this face in this vertex group>

				bool changed = true;
				while(changed)
				{
					 changed = false;
					 // Ensure that no face is going to be collapsed
					 int startFIndex = 0;
					 for(int f = 0; f < numFaces; f++)
					 {
						  // Faces of three or fewer corners are skipped, but startFIndex must
						  // still advance past their indices.
						  if(counts[f] <= 3)
						  {
							  startFIndex += counts[f];
							  continue;
						  }

						  vGroupsInFace.Clear();

						  // Go through the face and count, for each vertexgroup how many times it appears in this face.
						  int faceVertexSteeper = startFIndex; // After the loop, that it shall be equal the start index of the next face
						  int faceVertexEnd = startFIndex + counts[f];
						  for(; (faceVertexSteeper < faceVertexEnd); faceVertexSteeper++)
						  {
								int absIndOfV = indices[faceVertexSteeper];
								int curVG = vIndex2IVGVect[absIndOfV];
								if(curVG != EMPTYIVG)
								{
									 vGroupsInFace.merge(curVG, 1, Integer_sum);
								}
						  }

						  // If we have no invalid stuff, just go on
						  if(vGroupsInFace.Count == 0)
						  {
								startFIndex = faceVertexSteeper;
								continue;
						  }

						  foreach(KeyValuePair<int, int> e in vGroupsInFace)
						  {
								int numFound = e.Value;
								// If it shows up only once OR it shows up in all vertices but one, we don't care about it
								if(numFound < 2 || numFound > (counts[f]-2))
								{
									 continue;
								}

								int curVG = e.Key;
								IntList regListOfCurVG = ivgVect[curVG];

								// Find the first vertex of the current face that is not in the vertex group
								int i = 0;
								// Terminates because numFound is at most counts[f] - 2, so at
								// least two corners of the face lie outside the group.
								for(; vIndex2IVGVect[getAbsIndexOfVertexInFace(startFIndex,i,indices)] == curVG; i++)
								{
								}

								int lastFound = -1;

								// The walk starts at corner i, which is outside the group, so a
								// run of members is never split across the start. Example: in a
								// five-corner face A B C D E with A and C in one group, numFound
								// is 2 and i is 1; the walk meets C at tmpInd 1 with neither B nor
								// D in the group, removes C as isolated, empties the two-member
								// group and breaks.
								for(int tmpInd = 0; tmpInd < counts[f]; tmpInd++)
								{
									 int rotAroundI = (i+tmpInd) % counts[f];

									 if(vIndex2IVGVect[indices[startFIndex + rotAroundI]] != curVG)
									 {
										  continue;
									 }

									 // A member is dropped if a non-member gap separates it from
									 // the previous member found, or if neither neighbour around
									 // the face belongs to the group.
									 if((lastFound > -1 && lastFound < (tmpInd - 1)) || (vIndex2IVGVect[indices[startFIndex+((rotAroundI+counts[f]-1)%counts[f])]] != curVG && vIndex2IVGVect[indices[startFIndex+((rotAroundI+1)%counts[f])]] != curVG))
									 {
										  removeFromIVG(indices[startFIndex + rotAroundI], regListOfCurVG, vIndex2IVGVect, EMPTYIVG);
										  if(regListOfCurVG.size() < 1)
										  {
												break;
										  }

										  // We need to check again
										  changed = true;
									 }
									 // lastFound is updated even for a member just removed, so the
									 // gap test compares against the last member seen, not the
									 // last one kept.
									 lastFound = tmpInd;
								}
						  }
						  startFIndex = faceVertexSteeper;
					 }
				}
		   }

		   /// <summary>
		   /// Inverts the group list into an array indexed by vertex that holds the group number or
		   /// EMPTYIVG; groups are disjoint, so each vertex receives at most one entry.
		   /// </summary>
		   private static int[] createVertexToIVGVect(int numVerts, List<IntList> ivgVect)
		   {
				int[] vIndex2IVGVect = new int[numVerts];

				for(int i = 0; i < numVerts; i++)
				{
					 vIndex2IVGVect[i] = EMPTYIVG;
				}

				for(int vgi = 0; vgi < ivgVect.Count; vgi++)
				{
					 foreach(int vi in ivgVect[vgi])
					 {
						  vIndex2IVGVect[vi] = vgi;
					 }
				}

				return vIndex2IVGVect;
		   }

		   /// <summary>
		   /// Rewrites the vertex indices in place so every corner whose vertex is in a group of
		   /// two or more points at the group's first vertex. Corners that already use that first
		   /// vertex are left as they are; when texture indices exist, they record their texture
		   /// index per group, and the last such corner wins. removeZeroEdges later reads this map.
		   /// </summary>
		   private static void applyIGVToIndices(int[][] indices, List<IntList> ivgVect, int[] vIndex2IVGVect, Dictionary<int, int> ivgiToTexIndexOfV0)
		   {
				int[] indicesV = indices[0];
				int[] indicesT = indices.Length > 1 ? indices[1] : null;
				int numInd = indicesV.Length;
				for(int i = 0; i < numInd; i++)
				{
					 int vgi = vIndex2IVGVect[indicesV[i]];
					 if(vgi != EMPTYIVG && ivgVect[vgi].size() >= 2)
					 {
						  if(indicesT != null && ivgiToTexIndexOfV0 != null && ivgVect[vgi].get(0) == indicesV[i])
						  {
								ivgiToTexIndexOfV0[vgi] = indicesT[i];
						  }
						  else
						  {
								indicesV[i] = ivgVect[vgi].get(0);
						  }
					 }
				}
		   }

		   /// <summary>
		   /// makes sure that a hole is not merged with any of its enclosing faces.
		   /// </summary>
		   private static void enforceStrictHoleConsistency(IC3DGeometryContainer c, List<IntList> ivgVect, int[] vIndex2IVGVect)
		   {
				if(!c.hasHoles()) //Nothing to do
				{
					 return;
				}

				// Maps each vertex index used by any hole to the index of the face that owns the
				// hole, as reported by HoleHelper from c.getFaces()[2].
				Dictionary<int, int> absIndexToFaceIndex = new Dictionary<int, int>();
				int[] counts = c.getFaces()[0];
				int[] indices = c.getIndices()[0];
				float[] vertices = c.getVertexAttr()[0];
				int numFaces = counts.Length;
				C3DGeometryContainerUtils.HoleHelper holeHelper = new C3DGeometryContainerUtils.HoleHelper(c.getFaces()[2]);
				// Per-face offset of the first index, needed because holes are reached by face
				// number rather than by walking the faces in order.
				int[] faceIdxToFirstEdgeIdx = C3DGeometryContainerUtils.getFirstEdgeIndices(c);

				//Fill map
				for(int faceIdx = 0; faceIdx < numFaces; faceIdx++)
				{
					 IntList holesOfFace = holeHelper.getHoles(faceIdx);
					 if(holesOfFace != null)
					 {
						  for(int holeIdxInList = 0; holeIdxInList < holesOfFace.size(); holeIdxInList++)
						  {
								int holeFaceIdx = holesOfFace.get(holeIdxInList);
								int startIdxOfCurHole = faceIdxToFirstEdgeIdx[holeFaceIdx];
								int numVertsOfCurHole = counts[holeFaceIdx];
								for(int i = 0; i < numVertsOfCurHole; i++)
								{
									 absIndexToFaceIndex[indices[startIdxOfCurHole + i]] = faceIdx;
								}
						  }
					 }
				}

				// Counts, per group, how many distinct hole vertices it contains, since
				// absIndexToFaceIndex has one key per vertex.
				Dictionary<int, int> ivgToFaceIndex = new Dictionary<int, int>();
				foreach(KeyValuePair<int, int> e in absIndexToFaceIndex)
				{
					 int curVertIndex = e.Key;
					 if(vIndex2IVGVect[curVertIndex] != EMPTYIVG) // when it's EMPTYIVG it means that this index shouldn't be merged with any other
					 {
						  ivgToFaceIndex.merge(vIndex2IVGVect[curVertIndex], 1, Integer_sum);
					 }
				}

				foreach(KeyValuePair<int, int> e in ivgToFaceIndex)
				{
					 int curVertIVGIndex = e.Key;
					 IntList regCurVertIVG = ivgVect[curVertIVGIndex];

					 // With two or more hole vertices in one group, every hole vertex is taken out
					 // of that group.
					 if(e.Value > 1)
					 {
						  // Walks from the end of the group (incElement = size - 1 - i) and
						  // advances i only when nothing was removed, so a removal never shifts an
						  // element not yet visited.
						  for(int i = 0; i < regCurVertIVG.size();)
						  {
								int incElement = regCurVertIVG.size() - 1 - i;
								if(absIndexToFaceIndex.ContainsKey(regCurVertIVG.get(incElement)))
								{
									 // This is aggressive, however we CANNOT  Create holes having holes since smd cannot reconstruct these!
									 removeFromIVG(regCurVertIVG.get(incElement), regCurVertIVG, vIndex2IVGVect, incElement);
								}
								else
								{
									 i++;
								}
						  }
					 }
					 else
					 {
						  // With exactly one hole vertex, only the first group member found in the
						  // map is examined, and the loop stops after it.
						  for(int i = 0; i < regCurVertIVG.size(); i++)
						  {
								bool contains = false;
								contains = absIndexToFaceIndex.TryGetValue(regCurVertIVG.get(i), out int faceIdxOfCurHole);
								if(contains)
								{
									 bool foundInTopFace = false;
									 int faceSizeOfCurFace = counts[faceIdxOfCurHole];
									 int startIdxOfCurHole = faceIdxToFirstEdgeIdx[faceIdxOfCurHole];

									 // Scans the face that owns the hole for a corner already in
									 // this group, which would mean welding joins the hole
									 // directly to its enclosing face.
									 for(int fi = 0; (fi < faceSizeOfCurFace); fi++)
									 {
										  if(vIndex2IVGVect[indices[startIdxOfCurHole + fi]] == curVertIVGIndex)
										  {
												foundInTopFace = true;
												break;
										  }
									 }

									 if(!foundInTopFace && i != 0) // Shows that this index belongs to the parent face and this face has the later slot alloted for doing the merge. We didn't find the issue in the hole.
									 {
										  if(regCurVertIVG.get(0) >= 0)
										  {
												// Swaps the coordinates of the group's first vertex
												// and this hole vertex; because applyIGVToIndices
												// redirects members to element 0, the welded vertex
												// then sits at the former hole vertex's position.
												C3DGeometryContainerUtils.swapVertexPositions(regCurVertIVG.get(0), regCurVertIVG.get(i), vertices, 3);
										  }
										  else
										  {
												foundInTopFace = true;
										  }
									 }

									 // When the enclosing face already contains the group, the
									 // hole vertex is taken out so the hole stays separate.
									 if(foundInTopFace)
									 {
										  removeFromIVG(regCurVertIVG.get(i), regCurVertIVG, vIndex2IVGVect, i);
									 }
									 break;
								}
						  }
					 }
				}
		   }

		   /// <param name="c">: geometry </param>
		   /// <returns> whether overlapping holes were found; changes counts and holes relation array in case of overlapping holes </returns>
		   private static bool removeOverlappingHoles(IC3DGeometryContainer c)
		   {
				if(!c.hasHoles()) //nothing to do
				{
					 return false;
				}

				int[] counts = c.getFaces()[0];
				int numFaces = counts.Length;
				bool overlapFound = false;
				C3DGeometryContainerUtils.HoleHelper holeHelper = new C3DGeometryContainerUtils.HoleHelper(c.getFaces()[2]);

				// startIndex tracks the first index of parentFace in the flat index array;
				// emptying a hole stored before the parent removes its indices, so startIndex is
				// lowered by that hole's count.
				int startIndex = 0;
				for(int parentFace = 0; parentFace < numFaces; parentFace++)
				{
					 IntList holes = holeHelper.getHoles(parentFace);
					 if(holes == null || holes.isEmpty())
					 {
						  startIndex += counts[parentFace];
					 }
					 else
					 {
						  // Filled by the parent's projection and reused unchanged for its holes,
						  // so the parent and all its holes share one 2D frame.
						  Matrix4x4 planeTrafo = new Matrix4x4();

						  OverlapUtilities.Polygon2D pParentFace = getFaceAs2DPolygon(c, counts[parentFace], startIndex, planeTrafo, true);

						  for(int hole = 0; hole < holes.size(); hole++)
						  {
								int holeIdx = holes.get(hole);
								if(counts[parentFace] == 0)
								{
									 if(holeIdx < parentFace)
									 {
										 startIndex -= counts[holeIdx];
									 }

									 C3DGeometryContainerUtils.makeFaceEmpty(holeIdx, c);
									 // makeFaceEmpty may replace the counts array, so the local
									 // reference is refreshed.
									 counts = c.getFaces()[0];
									 overlapFound = true;
									 continue;
								}

								// A hole that is already empty is still reported as an overlap.
								if(counts[holeIdx] == 0)
								{
									 overlapFound = true;
									 continue;
								}

								int startIndexOfCurHole = C3DGeometryContainerUtils.getFirstEdgeIndex(holeIdx, c);
								OverlapUtilities.Polygon2D pHole = getFaceAs2DPolygon(c, counts[holeIdx], startIndexOfCurHole, planeTrafo, false);

								if(OverlapUtilities.holePolygonOverlap2D(pParentFace, pHole) || OverlapUtilities.polygonsHaveCloseVertices2D(pParentFace, pHole, MIN_EDGE_LENGTH_SQUARED))
								{
									 C3DGeometryContainerUtils.makeFaceEmpty(holeIdx, c);
									 if(holeIdx < parentFace)
									 {
										  startIndex -= counts[holeIdx];
									 }
									 counts = c.getFaces()[0];
									 overlapFound = true;

								}
						  }
						  startIndex += counts[parentFace];
					 }
				}

				return overlapFound;
		   } // removeOverlappingHoles

		   /// <summary>
		   /// Gathers the face's corner positions from startIndex. When updateTrafo is set, it
		   /// first writes into planeTrafo the plane transform built from the face normal and the
		   /// first corner, then projects. A face with no corners yields an empty polygon and
		   /// leaves planeTrafo untouched.
		   /// </summary>
		   internal static OverlapUtilities.Polygon2D getFaceAs2DPolygon(IC3DGeometryContainer c, int numVertsInFace, int startIndex, Matrix4x4 planeTrafo, bool updateTrafo)
		   {
				if(numVertsInFace < 1)
				{
					 return new OverlapUtilities.Polygon2D(0);
				}

				IList<Vector3Df> pts = new List<Vector3Df>(numVertsInFace);

				for(int v = 0; v < numVertsInFace; v++)
				{
					 pts.Add(C3DGeometryContainerUtils.getVertexPosition(c.getIndices()[0][startIndex + v], c.getVertexAttr()[0]));
				}

				if(updateTrafo)
				{
					 Matrix4x4 faceToXY = BasisUtilities.CreatePlaneTransformationD(new Vector3D(GeometryUtilities.calculateNormal(pts)), new Vector3D(pts[0]));
					 planeTrafo.set(faceToXY);
				}

				return OverlapUtilities.convert3Dto2DPolygon(pts, planeTrafo);

		   }

		   /// <summary>
		   /// Deletes each corner whose vertex equals the next corner's vertex, wrapping at the
		   /// face end, then empties faces left with fewer than three corners. Container arrays are
		   /// re-read after every edit because the helpers may replace them. Empty faces are
		   /// removed only when removeEmptyFaces is set and either a join failed or a face was
		   /// emptied.
		   /// </summary>
		   private static void removeZeroEdges(IC3DGeometryContainer c, bool removeEmptyFaces, IntList removedFaces, int[] vIndex2IVGVect0, Dictionary<int, int> ivgiToTexIndexOfV0)
		   {
				int[] vIndex = c.getIndices()[0];
				int[] tIndex = (c.getIndices().Length > 1 ? c.getIndices()[1] : null);
				int[] counts = c.getFaces()[0];

				int numFaces = counts.Length;
				bool edgesRemoved = false;
				int startFIndex = 0;
				for(int f = 0; f < numFaces; f++)
				{
					 for(int edgeIdxInF = 0; edgeIdxInF < counts[f]; edgeIdxInF++)
					 {
						  int v0 = vIndex[startFIndex + edgeIdxInF];
						  int v1 = vIndex[startFIndex + (edgeIdxInF + 1) % counts[f]];

						  if(v0 == v1)
						  {
								int faceIndsIdxToRemoveElement = startFIndex + edgeIdxInF;

								if(ivgiToTexIndexOfV0 != null && vIndex2IVGVect0 != null && tIndex != null)
								{
									 // We need to preserve the texture coordinates.
									 if(ivgiToTexIndexOfV0.TryGetValue(vIndex2IVGVect0[v0], out int texIndexOfV0) && tIndex[startFIndex + edgeIdxInF] == texIndexOfV0) // We're switching the endIndex of the edge
									 {
										  // If the edge's first corner carries the texture index
										  // recorded for the group's first vertex, the second
										  // corner is removed instead, so that texture index
										  // survives.
										  faceIndsIdxToRemoveElement = (startFIndex + ((edgeIdxInF + 1) % counts[f]));
									 }
								}

								bool joinOk = C3DGeometryContainerUtils.removeIndexFromFaceAbsIdx(f, faceIndsIdxToRemoveElement, c);
								vIndex = c.getIndices()[0];
								tIndex = tIndex == null ? null : c.getIndices()[1];
								counts = c.getFaces()[0];

								edgesRemoved |= !joinOk;
								edgeIdxInF--; // Since we removed the element at position edgeIdxInF, we've to do it again
						  }

					 }

					 if(counts[f] < 3)
					 {
						  C3DGeometryContainerUtils.makeFaceEmpty(f, c);
						  vIndex = c.getIndices()[0];
						  tIndex = tIndex == null ? null : c.getIndices()[1];
						  counts = c.getFaces()[0];

						  edgesRemoved = true;
					 }
					 // counts[f] is read after the edits, so the offset advances by the face's
					 // final size.
					 startFIndex += counts[f];
				}

				if(removeEmptyFaces & edgesRemoved)
				{
					 C3DGeometryContainerUtils.removeEmptyFaces(c, removedFaces);
				}
		   }

		   /// <summary>
		   /// Returns the faces removed by removeEmptyFaces; the list is empty when there are no
		   /// faces or no two vertices lie within tolerance.
		   /// </summary>
		   internal static IntList mergeVertices(IC3DGeometryContainer c, float tolerance)
		   {
				IntList removedFaces = new IntList();
				if(c.getFaces()[0].Length < 1)
				{
					 return removedFaces;
				}

				List<IntList> ivgVect = createIdenticalVertexGroups(c.getVertexAttr()[0], tolerance);
				if(ivgVect.Count == 0)
				{
					 return removedFaces;
				}

				int[] vIndex2IVGVect = createVertexToIVGVect(c.getVertexAttr()[0].Length / 3, ivgVect);

				// Groups must be shrunk before applyIGVToIndices, which overwrites the indices
				// these checks read.
				enforceTopologicalFaceConsistency(c.getFaces()[0], c.getIndices()[0], ivgVect, vIndex2IVGVect);
				if(c.hasHoles())
				{
					 enforceStrictHoleConsistency(c, ivgVect, vIndex2IVGVect);
				}

				Dictionary<int, int> ivgiToTexIndexOfV0 = new Dictionary<int, int>();
				applyIGVToIndices(c.getIndices(), ivgVect, vIndex2IVGVect, ivgiToTexIndexOfV0);
				// Passes false so empty faces are kept until the final removeEmptyFaces call,
				// after the hole pass has also emptied faces.
				removeZeroEdges(c, false, removedFaces, vIndex2IVGVect, ivgiToTexIndexOfV0);
				removeOverlappingHoles(c);
				c.getVertexAttr()[0] = Utilities3D.removeUnreferencedVertices(c.getVertexAttr()[0], c.getIndices()[0]);
				C3DGeometryContainerUtils.removeEmptyFaces(c, removedFaces);
				return removedFaces;
		   }

		   /// <summary>
		   /// Keeps the first point of each set the comparer treats as equal, in input order; a
		   /// later point is dropped when the set already holds one with the same hash that lies
		   /// within tolerance.
		   /// </summary>
		   internal static List<Vector3Df> removeDuplicates(List<Vector3Df> vs, float tolerance)
		   {
				List<Vector3Df> reducedVertices = new List<Vector3Df>();

				HashSet<Vector3Df> verticesSet =
					new HashSet<Vector3Df>(new VectorEquality(tolerance));

				foreach(Vector3Df v in vs)
				{
					 if(verticesSet.Add(v))
					 {
						  reducedVertices.Add(v);
					 }
				}

				return reducedVertices;
		   }

		   private sealed class VectorEquality : IEqualityComparer<Vector3Df>
		   {

				private readonly float toleranceSq;

				private readonly float invTol;

				internal VectorEquality(float tolerance)
				{
					 this.toleranceSq = tolerance * tolerance;
					 // Hash cells are 2 * tolerance wide: with tolerance 0.01, invTol is 50, so x
					 // = 0.034 floors to cell 1.
					 this.invTol = 0.5f / tolerance;
				}

				public bool Equals(Vector3Df v0, Vector3Df v1)
				{
					 return v0.distanceSquared(v1) <= toleranceSq;
				}

				public int GetHashCode([System.Diagnostics.CodeAnalysis.DisallowNull] Vector3Df v)
				{
					 // XORs the three floored cell coordinates; points with equal hashes are then
					 // compared by squared distance in Equals.
					 return ((int) Math.Floor(v.x() * this.invTol)) ^
						((int) Math.Floor(v.y() * this.invTol)) ^
						((int) Math.Floor(v.z() * this.invTol));
				}
		   }
	}
}
