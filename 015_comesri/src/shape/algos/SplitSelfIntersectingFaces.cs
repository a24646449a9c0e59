/*
 * Splits polygon faces of a geometry container whose edges cross, or whose loop revisits a vertex,
 * into separate loops. For each eligible face, positions are projected into the face plane.
 * IntersectEdges then splices vertices in at edge crossings and rewrites that face in the
 * container. An EdgeDataStructure graph of the face goes to LoopExtractor, which peels it into a
 * tree of cycles. A second pass rebuilds the face sizes and the position and texture index arrays,
 * replacing each recorded face by its cycles and copying other faces unchanged; unreferenced
 * positions are then pruned, hole data is adjusted through HoleHelper and Update is called.
 */
extern alias comlib;

namespace com.esri.shape.algos
{
	using System.Linq;
	using ArrayUtilities = com.esri.util.ArrayUtilities;
	using IC3DGeometryContainer = com.esri.lib3d.buffers.IC3DGeometryContainer;
	using C3DGeometryContainerUtils = com.esri.lib3d.buffers.C3DGeometryContainerUtils;
	using BasisUtilities = com.esri.math.BasisUtilities;
	using GeometryUtilities = com.esri.math.GeometryUtilities;
	using Matrix4x4 = com.esri.math.Matrix4x4;
	using Utilities3D = com.esri.math.Utilities3D;
	using Vector2D = com.esri.math.Vector2D;
	using Vector2Df = com.esri.math.Vector2Df;
	using Vector3D = comlib::com.esri.math.Vector3D;
	using Vector3Df = comlib::com.esri.math.Vector3Df;
	using IntersectionUtilities = com.esri.math.IntersectionUtilities;
	using SegmentSegment3DResult = com.esri.math.IntersectionUtilities.SegmentSegment3DResult;
	using LineLine2DResult = com.esri.math.IntersectionUtilities.LineLine2DResult;
	using CollectionUtilities = comlib::com.esri.collections.CollectionUtilities;
	using IntList = comlib::com.esri.collections.IntList;



	internal sealed class SplitSelfIntersectingFaces
	{
		/// <summary>
		/// Describes one vertex to splice into the face loop. vertId is the face-local index of the
		/// edge's start vertex. isecId is either an index into the list of new points (zero or
		/// more) or a negative code -k-1 naming existing face vertex k. tEdge is the parameter
		/// along that edge.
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

			/// <summary>
			/// Orders by edge first and by edge parameter second, so after sorting, all splices for
			/// one edge appear in the order they are met when walking from its start vertex.
			/// </summary>
			public int CompareTo(IntersectionDesc o)
			{
				if (vertId != o.vertId)
				{
					return vertId.CompareTo(o.vertId);
				}
				else
				{
					return tEdge.CompareTo(o.tEdge);
				}
			}
		}

		/// <summary>
		/// Changes c in place. insertionIds and nInsertedArr are output lists, each cleared here,
		/// or created locally when null, in which case the caller sees nothing. insertionIds
		/// receives the ids of replaced faces, plus possibly a trailing sentinel; nInsertedArr
		/// receives, per entry, the running total of extra faces created. A null facesToConsider
		/// means every face is examined.
		/// </summary>
		internal static void DoSplitSelfIntersectingFaces(IC3DGeometryContainer c, IntList facesToConsider, bool allowTopologyChanges, bool orientNormalWithY, IntList insertionIds, IntList nInsertedArr)
		{
			// Attribute slot 0 holds positions; slot 1 holds texture coordinates, and Faces[2]
			// holds hole data, as used below.
			const int nPosAttr = 0;
			int[] positionCounts = c.Faces[nPosAttr];
			int[] indices = c.Indices[nPosAttr];

			if (insertionIds == null)
			{
				insertionIds = new IntList();
			}
			else
			{
				insertionIds.Clear();
			}
			// One cycle tree per recorded face, kept parallel to insertionIds.
			System.Collections.Generic.List<LoopExtractor.CycleTreeNode> newFaceDesc = new System.Collections.Generic.List<LoopExtractor.CycleTreeNode>();
			int nPosCount = positionCounts.Length;

			int firstIndex = 0;
			for (int count = 0; count < nPosCount; count++)
			{
				int numFaceVerts = positionCounts[count];

				// Only faces with four or more corners are examined. firstIndex must still advance
				// past every skipped face so that later faces are read from the right index slice.
				if (numFaceVerts < 4 || (facesToConsider != null && !facesToConsider.Contains(count)))
				{
					firstIndex += numFaceVerts;
					continue;
				}

				bool hasIntersectingEdges = false;
				System.Collections.Generic.List<Vector3Df> faceVerts = C3DGeometryContainerUtils.GetFacePositions(count, c);
				Vector3D normal = GeometryUtilities.CalculateNormal(faceVerts, true);
				// When no normal can be computed, the face is left as it is.
				if (normal == null)
				{
					firstIndex += numFaceVerts;
					continue;
				}
				// With orientNormalWithY, the normal is flipped whenever its Y component is
				// positive, so the plane frame below is always built from a normal with Y ≤ 0.
				if (orientNormalWithY && normal.c[1] > 0)
				{
					normal.NegateAndSet();
				}

				Matrix4x4 planeTrafo = BasisUtilities.CreatePlaneTransformationD(normal, faceVerts[0].Vector3D);
				// Keyed by position index, so a vertex that occurs twice in the loop maps to a
				// single 2D point.
				System.Collections.Generic.Dictionary<int, Vector2D> faceVerts2D = ProjectOnto2D(faceVerts, indices, firstIndex, planeTrafo);

				//we get the number of vertices introduced by intersections as a side effect
				int newFaceSize = IntersectEdges(count, firstIndex, faceVerts, faceVerts2D, c);
				// A changed size means IntersectEdges has already replaced this face's indices in
				// c, so the local indices array must be re-read; a grown face also means the face
				// needs splitting.
				if (newFaceSize != numFaceVerts)
				{
					numFaceVerts = newFaceSize;
					hasIntersectingEdges = true;
					indices = c.Indices[nPosAttr];
				}

				// Builds the face's vertex-edge graph from the container, after any intersection
				// vertices were spliced in.
				EdgeDataStructure eds = new EdgeDataStructure(c, count, firstIndex);
				// Even without crossing edges, a vertex with more than two incident edges means
				// the loop touches itself at a shared vertex, which also calls for splitting.
				if (!hasIntersectingEdges)
				{
					foreach (EdgeDataStructure.Vert ed in eds.Vertices)
					{
						if (ed.adjEdges.Count > 2)
						{
							hasIntersectingEdges = true;
							break;
						}
					}
				}

				if (hasIntersectingEdges)
				{ //we have to check if new faces have been added which do not
					//show up in the vertex-edge connectivity tree
					if (numFaceVerts != faceVerts.Count)
					{
						// The 2D lookup must cover the inserted vertices before loops are traced,
						// so positions and projection are recomputed with the same plane
						// transform.
						faceVerts = C3DGeometryContainerUtils.GetFacePositions(count, c);
						faceVerts2D = ProjectOnto2D(faceVerts, indices, firstIndex, planeTrafo);
					}
					// ExtractBasis consumes eds.Vertices, removing vertices and edges as it
					// extracts cycles, so eds cannot be reused afterwards.
					LoopExtractor.CycleTreeNode result = LoopExtractor.ExtractBasis(eds.Vertices, faceVerts2D);

					// Without allowTopologyChanges, a face is replaced only when it yields at most
					// one cycle; a face with more cycles keeps its loop, including any vertices
					// spliced in above.
					if (allowTopologyChanges || result.NumberOfCycles() <= 1)
					{
						newFaceDesc.Add(result);
						insertionIds.Add(count);
					}
				}
				// Advances by the possibly new size, because this face's index slice grew when
				// intersection vertices were inserted.
				firstIndex += numFaceVerts;
			}

			//If no face has been touched we can return here
			if (newFaceDesc.Count == 0)
			{
				return;
			}

			/////build the new indices//////
			int fStart = 0;
			// fStart is the next face id not yet copied, fStartCount walks c.Faces[1], and
			// nFacesAdded is the running surplus of faces created.
			int fStartCount = 0;
			int nFacesAdded = 0;
			IntList newIndices = new IntList();
			IntList newTexIndices = new IntList();
			IntList newPosFaces = new IntList();
			IntList newTexFaces = new IntList();
			bool hasTexCoords = c.HasTextures;
			// Built from the hole array before the Faces arrays are replaced, so it sees the
			// layout from before the split.
			C3DGeometryContainerUtils.HoleHelper holeHelper = c.HasHoles ? new C3DGeometryContainerUtils.HoleHelper(c.Faces[2]) : null;

			int[] texIndices = hasTexCoords ? c.Indices[1] : null;
			// Start offsets are read after IntersectEdges ran, so they include inserted vertices;
			// the array is indexed up to nPosCount, one past the last face.
			int[] firstIndices = C3DGeometryContainerUtils.GetFirstEdgeIndices(c);

			int[] texPosCounts = c.Faces[1];

			if (nInsertedArr == null)
			{
				nInsertedArr = new IntList();
			}
			else
			{
				nInsertedArr.Clear();
			}

			// Appends a sentinel id equal to the face count with no descriptor, so the loop below
			// also copies the faces after the last replaced one. Example: with 5 faces and face 2
			// replaced, insertionIds becomes [2, 5].
			if (insertionIds[insertionIds.Count - 1] != nPosCount - 1) {
				insertionIds.Add(nPosCount);
				newFaceDesc.Add(null);
			}
			// Each pass copies the faces between the previous replaced face and this one, then
			// writes the replacement cycles for this face, if any.
			for (int i = 0; i < insertionIds.Count; i++) {
				int fConsidered = insertionIds[i];

				//copy unconsidered faces
				for (int fJ = firstIndices[fStart]; fJ < firstIndices[fConsidered]; fJ++) {
					AddIndex(newIndices, newTexIndices, indices, texIndices, fJ);
				}
				//copy the sizes of the unconsidered faces
				for (int prevSize = fStart; prevSize < fConsidered; prevSize++) {
					newPosFaces.Add(positionCounts[prevSize]);
				}

				// Entries of c.Faces[1] are compared with the face id being processed and shifted
				// by nFacesAdded. Each entry up to fConsidered is therefore copied once,
				// renumbered to account for faces inserted earlier.
				for (; fStartCount < texPosCounts.Length; fStartCount++)
				{
					//the tex positionCount might now overlap with other ones that were added to the target face
					if (texPosCounts[fStartCount] > fConsidered)
					{
						break;
					}
					newTexFaces.Add(texPosCounts[fStartCount] + nFacesAdded);
				}

				if (newFaceDesc[i] != null)
				{
					//insert new faces
					int numFacesAdded = InsertNewFaces(fConsidered, newFaceDesc[i], indices, texIndices, newPosFaces, newIndices, newTexIndices, firstIndices);
					// The replaced face occupied one slot itself, so only the extra faces are
					// counted. Example: a bowtie split into two cycles adds 1.
					nFacesAdded += numFacesAdded - 1;
				}
				nInsertedArr.Add(nFacesAdded); //has to be global
				// Jumps past the replaced face, so its old indices are not copied.
				fStart = fConsidered + 1;
			}

			c.Faces[nPosAttr] = newPosFaces.ToArray();
			c.Faces[1] = newTexFaces.ToArray();
			c.Indices[nPosAttr] = newIndices.ToArray();
			if (hasTexCoords)
			{
				c.Indices[1] = newTexIndices.ToArray();
			}
			const int nPosDim = 0;
			// Pruning runs after all index arrays are rebuilt, because the replaced faces may no
			// longer reference some positions.
			c.VertexAttr[nPosDim] = Utilities3D.RemoveUnreferencedVertices(c.VertexAttr[nPosDim], c.Indices[nPosDim]);
			if (holeHelper != null)
			{
				// HoleHelper receives the replaced face ids and the cumulative counts as parallel
				// arrays, sentinel included.
				holeHelper.AddedFaces(insertionIds.ToArray(), nInsertedArr.ToArray());
				c.Faces[2] = holeHelper.CreateArray();
			}
			c.Update();
		}

		/// <summary>
		/// Transforms each distinct position of the face into the plane frame and keeps its x and z
		/// coordinates, dropping y. Results are keyed by position index, so a repeated vertex is
		/// projected once. faceVerts3D[i] must correspond to indices[startIndex + i].
		/// </summary>
		private static System.Collections.Generic.Dictionary<int, Vector2D> ProjectOnto2D(System.Collections.Generic.List<Vector3Df> faceVerts3D, int[] indices, int startIndex, Matrix4x4 planeTrafo)
		{
			int faceSize = faceVerts3D.Count;
			System.Collections.Generic.Dictionary<int, Vector2D> faceVerts2D = new System.Collections.Generic.Dictionary<int, Vector2D>(faceSize);
			for (int i = 0; i < faceSize; i++)
			{
				if (CollectionsExtension.GetValueOrNull(faceVerts2D, indices[startIndex + i]) == null)
				{
					Vector3D faceVec3D = planeTrafo.Multiply4v(faceVerts3D[i].Vector3D, null);
					faceVerts2D[indices[startIndex + i]] = new Vector2D(faceVec3D.c[0], faceVec3D.c[2]);
				}
			}

			return faceVerts2D;
		}

		/// <summary>
		/// Writes the tree in preorder: each non-empty cycle becomes one face appended to newCounts
		/// and newIndices, and children follow their parent. Texture indices are found by locating
		/// each position index within the original face's index range. Returns the number of faces
		/// written.
		/// </summary>
		private static int InsertNewFaces(int faceId, LoopExtractor.CycleTreeNode node, int[] indices, int[] texIndices, IntList newCounts, IntList newIndices, IntList newTexIndices, int[] firstIndices)
		{
			int nFacesAdded = 0;
			if (!node.cycle.IsEmpty)
			{
				int newLen = node.cycle.Count;
				newCounts.Add(newLen);
				nFacesAdded++;
				for (int i = 0; i < newLen; i++)
				{
					newIndices.Add(node.cycle[i]);
					if (texIndices != null)
					{
						int vertIndex = C3DGeometryContainerUtils.FindVertexIndex(indices, node.cycle[i], firstIndices[faceId], firstIndices[faceId + 1]);
						newTexIndices.Add(texIndices[firstIndices[faceId] + vertIndex]);
					}
				}
			}

			foreach (LoopExtractor.CycleTreeNode cn in node.children)
			{
				nFacesAdded += InsertNewFaces(faceId, cn, indices, texIndices, newCounts, newIndices, newTexIndices, firstIndices);
			}
			return nFacesAdded;
		}

		/// <summary>
		/// Tests each pair of non-adjacent edges, first in 2D for a crossing and then in 3D for
		/// closeness, and collects the splice points. It rebuilds the face loop with them, appends
		/// new positions and texture coordinates to the vertex arrays and writes the loop back with
		/// ReplaceFace. Returns the new loop length, or numVerts when nothing was found.
		/// </summary>
		private static int IntersectEdges(int faceId, int firstIndex, System.Collections.Generic.List<Vector3Df> faceVerts, System.Collections.Generic.Dictionary<int, Vector2D> faceVerts2D, IC3DGeometryContainer c)
		{
			bool hasTex = c.HasTextures;
			int[] indices = c.Indices[0];

			System.Collections.Generic.List<Vector3Df> newVerts = new System.Collections.Generic.List<Vector3Df>();
			System.Collections.Generic.List<Vector2Df> newTex = new System.Collections.Generic.List<Vector2Df>();
			SegmentSegment3DResult segsResult = new SegmentSegment3DResult();
			LineLine2DResult lnsResult = new LineLine2DResult();
			int numVerts = faceVerts.Count;
			System.Collections.Generic.List<IntersectionDesc> insertions = new System.Collections.Generic.List<IntersectionDesc>();
			// Edge v runs from v to v+1. Starting w at v+2 skips the neighbouring edge, and for v
			// = 0 the closing edge from n-1 to 0 is skipped too, because it shares vertex 0.
			// Example: with 4 vertices, only the pairs (0,2) and (1,3) are tested.
			for (int v = 0; v < numVerts - 2; v++)
			{
				int skip = v == 0 ? 1 : 0;
				for (int w = v + 2; w < numVerts - skip; w++)
				{
					// The 2D test on the projected loop uses tolerances 1e-6 and 1e-4; only a
					// crossing there leads to the 3D segment test.
					IntersectionUtilities.LineLine2D(CollectionsExtension.GetValueOrNull(faceVerts2D, indices[firstIndex + v]), CollectionsExtension.GetValueOrNull(faceVerts2D, indices[firstIndex + v + 1]), CollectionsExtension.GetValueOrNull(faceVerts2D, indices[firstIndex + w]), CollectionsExtension.GetValueOrNull(faceVerts2D, indices[firstIndex + ((w + 1) % numVerts)]), lnsResult, 0.000001f, 0.0001f);
					if (lnsResult.type == LineLine2DResult.Type.INTERSECTING)
					{
						IntersectionUtilities.SegmentSegment3D(faceVerts[v], faceVerts[v + 1], faceVerts[w], faceVerts[(w + 1) % numVerts], segsResult);
						//check first if segsResult is not just equal to its Tolarance
						if (segsResult.IsBelowTreshhold(0.001f) && segsResult.type != IntersectionUtilities.SegmentSegment3DResult.Type.SHARED_VERTEX && segsResult.type != IntersectionUtilities.SegmentSegment3DResult.Type.COLINEAR && segsResult.type != IntersectionUtilities.SegmentSegment3DResult.Type.EQUAL)
						{
							// A crossing reaches this point only if the 3D segments come within
							// the 0.001 threshold and are not joined at a shared vertex, colinear
							// or equal; the midpoint of the closest points is the candidate splice
							// point.
							Vector3Df midPoint = segsResult.GetMidPoint(null);
							// A T-junction whose touching vertex coincides with the midpoint
							// (squared distance below 1e-6) means an existing face vertex lies on
							// the other edge; that vertex is reused instead of creating a new
							// point.
							if (segsResult.type == IntersectionUtilities.SegmentSegment3DResult.Type.T_JUNCTION && segsResult.tJunctionVec.DistanceSquared(midPoint) < 1e-6f)
							{
								if (segsResult.tJunctionVec == faceVerts[v] || segsResult.tJunctionVec == faceVerts[v + 1])
								{
									// Existing vertex k is encoded as -k-1, so it cannot collide
									// with new-point ids of 0 or more. Example: v = 3 gives -4,
									// which is decoded below back to 3. Here the vertex is spliced
									// into edge w at that edge's parameter tc.
									int vId = segsResult.tJunctionVec == faceVerts[v] ? -v - 1 : -(v + 1) - 1;
									insertions.Add(new IntersectionDesc(w, vId, segsResult.tc));
								}
								else
								{
									// Otherwise the touching vertex is an end of edge w, and it is
									// spliced into edge v at parameter sc.
									int vId = segsResult.tJunctionVec == faceVerts[w] ? -w - 1 : -((w + 1) % numVerts) - 1;
									insertions.Add(new IntersectionDesc(v, vId, segsResult.sc));
								}
							}
							else
							{
								int newId;
								// A point within squared distance 1e-6 of an earlier new point
								// reuses that point's id, so several edges crossing at one spot
								// produce a single vertex.
								for (newId = 0; newId < newVerts.Count; newId++)
								{
									if (newVerts[newId].DistanceSquared(midPoint) < 1e-6f)
									{
										break;
									}
								}
								if (newId == newVerts.Count)
								{
									newVerts.Add(midPoint);
									if (hasTex)
									{
										// The texture coordinate is interpolated along edge v
										// only.
										newTex.Add(C3DGeometryContainerUtils.InterpolateTexcoord(firstIndex + v, firstIndex + v + 1, midPoint, c));
									}
								}
								// A new point is spliced into both crossing edges under the same
								// id.
								insertions.Add(new IntersectionDesc(v, newId, segsResult.sc));
								insertions.Add(new IntersectionDesc(w, newId, segsResult.tc));
							}
						}
					}
				}
			}
			// With no crossings, neither the face nor the container is changed.
			if (insertions.Count == 0)
			{
				return numVerts;
			}
			// The stable sort keeps the collection order among entries with equal edge and
			// parameter.
			CollectionUtilities.StableSort(insertions);
			//Build the new indices array and the texIndices array
			IntList newIndices = new IntList(numVerts + newVerts.Count);
			IntList newTexIndices = null;
			if (hasTex)
			{
				newTexIndices = new IntList(numVerts + newVerts.Count);
			}
			int[] texIndices = hasTex ? c.Indices[1] : null;
			int lastIndexId = -1;
			// New points get position ids after the existing ones: new id k becomes nOVertexCount
			// + k, and texture ids follow the same rule with nTVertexCount.
			int nOVertexCount = c.VertexAttr[0].Length/3;
			int nTVertexCount = hasTex ? c.VertexAttr[1].Length/2 : 0;
			// For each sorted splice, copies the original corners up to and including the edge's
			// start, then the splice itself. Example: a bowtie with corners 0,1,2,3 whose edges 0
			// and 2 cross at a new point P yields 0, P, 1, 2, P, 3, six entries in all.
			foreach (IntersectionDesc ids in insertions)
			{
				if (lastIndexId != ids.vertId)
				{
					for (int v = lastIndexId + 1; v <= ids.vertId; v++)
					{
						AddIndex(newIndices, newTexIndices, indices, texIndices, firstIndex + v);
					}
					lastIndexId = ids.vertId;
				}
				if (ids.isecId < 0)
				{ //that means that we deal with a vertice that was an intersection point earlier
					// Decodes -k-1 back to face-local k and copies that slot's position and
					// texture index.
					int oldIndex = -ids.isecId - 1;
					AddIndex(newIndices, newTexIndices, indices, texIndices, firstIndex + oldIndex);
				}
				else
				{ //that means that we are dealing with a new intersection we calculate exactly here
					AddIndex(newIndices, newTexIndices, nOVertexCount + ids.isecId, nTVertexCount + ids.isecId);
				}
			}
			// Copies the corners after the last splice's edge start, through the end of the loop.
			for (int v = insertions[insertions.Count-1].vertId +1; v < numVerts; v++)
			{
				AddIndex(newIndices, newTexIndices, indices, texIndices, firstIndex + v);
			}
			//add new vertices and tex coords if any
			const int nPos=0;
			int lastInd = c.VertexAttr[nPos].Length;
			// Positions are stored flat, three floats per vertex, so the array grows by 3 per new
			// point; texture coordinates below take two floats each.
			c.VertexAttr[nPos] = ArrayUtilities.CopyOf(c.VertexAttr[nPos], lastInd + newVerts.Count * 3);
			for (int v = 0; v < newVerts.Count; v++)
			{
				for (int d = 0; d < 3; d++)
				{
					c.VertexAttr[nPos][lastInd + v * 3 + d] = newVerts[v].c[d];
				}
			}
			if (hasTex)
			{
				const int nTex = 1;
				lastInd = c.VertexAttr[nTex].Length;
				c.VertexAttr[nTex] = ArrayUtilities.CopyOf(c.VertexAttr[nTex], lastInd + newTex.Count * 2);
				for (int v = 0; v < newTex.Count; v++)
				{
					for (int d = 0; d < 2; d++)
					{
						c.VertexAttr[nTex][lastInd + v * 2 + d] = newTex[v].c[d];
					}
				}
			}
			// ReplaceFace swaps this face's slice of the index arrays starting at firstIndex; the
			// caller must re-read c.Indices afterwards.
			C3DGeometryContainerUtils.ReplaceFace(faceId, firstIndex, newIndices.ToArray(), hasTex ? newTexIndices.ToArray() : null, c);
			return newIndices.Count;
		}

		/// <summary>
		/// Copies the position index at slot indexToAdd and, when texture indices exist, the
		/// texture index at the same slot, keeping both lists aligned.
		/// </summary>
		private static void AddIndex(IntList newIndices, IntList newTexIndices, int[] indices, int[] texIndices, int indexToAdd)
		{
			newIndices.Add(indices[indexToAdd]);
			if (texIndices != null)
			{
				newTexIndices.Add(texIndices[indexToAdd]);
			}
		}

		/// <summary>
		/// Adds explicit ids; the texture id is written only when a texture list is being built.
		/// </summary>
		private static void AddIndex(IntList newIndices, IntList newTexIndices, int indexToAdd, int texIndexToAdd)
		{
			newIndices.Add(indexToAdd);
			if (newTexIndices != null)
			{
				newTexIndices.Add(texIndexToAdd);
			}
		}


		/// <summary>
		/// Breaks a graph of EdgeDataStructure vertices, placed by their 2D positions, into a tree
		/// of cycles. It repeatedly trims dangling chains and traces a boundary walk from the
		/// leftmost vertex. The vertices' edge lists are modified as it goes.
		/// </summary>
		internal sealed class LoopExtractor
		{

			/// <summary>
			/// A node's cycle holds the position ids of one loop; an empty cycle marks a grouping
			/// node whose children hold the loops.
			/// </summary>
			internal sealed class CycleTreeNode
			{
				internal int NumberOfCycles()
				{
					int number = !cycle.IsEmpty ? 1 : 0;
					foreach (CycleTreeNode cn in children)
					{
						number += cn.NumberOfCycles();
					}
					return number;
				}

				internal IntList cycle = new IntList();
				internal System.Collections.Generic.List<CycleTreeNode> children = new System.Collections.Generic.List<CycleTreeNode>();
			}

			private const int MAX_NUM_VERTS_FACTOR = 100; //number of starting vertices times this fact is the maxmimum number of vertices we consider for a cycle

			/// <summary>
			/// Repeats trimming and cycle extraction until the component list is empty, collecting
			/// each cycle under an empty root. Ending the loop depends on each
			/// ExtractCycleFromComponent call removing vertices from component. A root left with a
			/// single child is then collapsed.
			/// </summary>
			internal static CycleTreeNode ExtractBasis(System.Collections.Generic.List<EdgeDataStructure.Vert> component, System.Collections.Generic.Dictionary<int, Vector2D> faceVerts)
			{
				CycleTreeNode antennas = new CycleTreeNode();
				while (component.Count > 0)
				{
					RemoveFilaments(component);
					if (component.Count > 0)
					{
						antennas.children.Add(ExtractCycleFromComponent(component, faceVerts));
					}
				}
				antennas = OptimizeTree(antennas);
				return antennas;
			}

			/// <summary>
			/// Collects the degree-1 vertices once, then peels each chain back to the first vertex
			/// whose degree is not 1. Example: for an isolated edge a–b, peeling from a removes the
			/// edge and leaves b at degree 0, so when b's turn comes it is only dropped from the
			/// list.
			/// </summary>
			internal static void RemoveFilaments(System.Collections.Generic.List<EdgeDataStructure.Vert> component)
			{
				System.Collections.Generic.List<EdgeDataStructure.Vert> deg1Vertices = new System.Collections.Generic.List<EdgeDataStructure.Vert>();
				foreach (EdgeDataStructure.Vert ed in component)
				{
					if (ed.adjEdges.Count == 1)
					{
						deg1Vertices.Add(ed);
					}
				}
				if (deg1Vertices.Count == 0)
				{
					return;
				}
				System.Collections.Generic.List<EdgeDataStructure.Vert> vertsToRemove = new System.Collections.Generic.List<EdgeDataStructure.Vert>();
				foreach (EdgeDataStructure.Vert startVert in deg1Vertices)
				{
					if (startVert.adjEdges.Count == 0)
					{
						vertsToRemove.Add(startVert);
					}
					else
					{
						RemoveSequence(startVert, null, vertsToRemove);
					}
				}
				//Although our list id positions must not be modified (o.O) This should not have any side effects we could not remove these filaments after we found the first cycle
				CollectionsExtension.RemoveAll(component, vertsToRemove);
			}

			/// <summary>
			/// Walks on while the current vertex has degree 1 and is not stopVert, deleting each
			/// edge from both of its ends. The vertex where the walk stops is kept and not
			/// recorded. vertsToRemove may be null.
			/// </summary>
			internal static void RemoveSequence(EdgeDataStructure.Vert startVert, EdgeDataStructure.Vert stopVert, System.Collections.Generic.List<EdgeDataStructure.Vert> vertsToRemove)
			{
				while (startVert != stopVert && startVert.adjEdges.Count == 1)
				{
					if (vertsToRemove != null)
					{
						vertsToRemove.Add(startVert);
					}
					EdgeDataStructure.Edge adjEdge = startVert.adjEdges[0];
					startVert.adjEdges.Remove(adjEdge);
					startVert = adjEdge.GetOtherEnd(startVert);
					startVert.adjEdges.Remove(adjEdge);
				}
			}

			/// <summary>
			/// Picks the vertex with the smallest 2D X, breaking ties by the smallest Y. Such an
			/// extreme point lies on the convex hull, so a walk started there begins on the outside
			/// of the drawing.
			/// </summary>
			internal static EdgeDataStructure.Vert ChooseFirstVert(System.Collections.Generic.List<EdgeDataStructure.Vert> component, System.Collections.Generic.Dictionary<int, Vector2D> faceVerts)
			{
				EdgeDataStructure.Vert startVert = component[0];
				Vector2D startVertI = CollectionsExtension.GetValueOrNull(faceVerts, startVert.vertId);
				foreach (EdgeDataStructure.Vert ed in component)
				{
					int startV = ed.vertId;
					if (CollectionsExtension.GetValueOrNull(faceVerts, startV).X < startVertI.X || (CollectionsExtension.GetValueOrNull(faceVerts, startV).X == startVertI.X && CollectionsExtension.GetValueOrNull(faceVerts, startV).Y < startVertI.Y))
					{
						startVert = ed;
						startVertI = CollectionsExtension.GetValueOrNull(faceVerts, startV);
					}
				}
				return startVert;
			}

			/// <summary>
			/// Traces a closed walk from the leftmost vertex. The first step takes the
			/// clockwise-most edge relative to the downward direction (0,-1); later steps take the
			/// counterclockwise-most edge relative to the incoming direction, until the start is
			/// reached again. The walk is then reduced to a cycle, and vertices left without edges
			/// are dropped from component.
			/// </summary>
			internal static CycleTreeNode ExtractCycleFromComponent(System.Collections.Generic.List<EdgeDataStructure.Vert> component, System.Collections.Generic.Dictionary<int, Vector2D> faceVerts)
			{
				EdgeDataStructure.Vert startVert = ChooseFirstVert(component, faceVerts);

				//Just to be sure, as this IS important, we search for the cycle via minimum more point test(all turns must be clokwise in a closed loop)
				//Additionally if we have a point which has more than two edges we investigate recursivley if that edge belongs to the inner part or not
				System.Collections.Generic.List<EdgeDataStructure.Vert> cycle = new System.Collections.Generic.List<EdgeDataStructure.Vert>();

				EdgeDataStructure.Vert prev = startVert;
				cycle.Add(startVert);

				EdgeDataStructure.Vert next = GetClockwiseMost(startVert, faceVerts);
				while (next != startVert)
				{
					// Guards against an endless walk: a walk longer than 100 times the component
					// size raises ArgumentException.
					if (cycle.Count > component.Count * MAX_NUM_VERTS_FACTOR)
					{
						throw new System.ArgumentException("Invalid geometry for split self-intersecting faces!");
					}

					cycle.Add(next);
					EdgeDataStructure.Vert nNext = GetCounterclockwiseMost(prev, next, faceVerts);

					prev = next;
					next = nNext;
				}
				// Closing the walk with the start vertex again is what ExtractCycle relies on when
				// it skips the last entry.
				cycle.Add(startVert);
				//Extract a cycle from the closed walk
				CycleTreeNode root = ExtractCycleFromClosedWalk(cycle, faceVerts);

				//Remove filaments that might be created by the extraction, a. k. a pendant trees
				System.Collections.Generic.List<EdgeDataStructure.Vert> vertsToRemove = new System.Collections.Generic.List<EdgeDataStructure.Vert>();
				foreach (EdgeDataStructure.Vert ed in component)
				{
					if (ed.adjEdges.Count == 0)
					{
						vertsToRemove.Add(ed);
					}
				}
				CollectionsExtension.RemoveAll(component, vertsToRemove);
				return root;
			}

			/// <summary>
			/// Cuts out every sub-walk between two visits of the same vertex, keeping the first
			/// visit and recording its position in possibleT. Example: A B C D B E A becomes A B E
			/// A, with possibleT {1}. Branches found in the wedge at those positions are detached
			/// and handled recursively as children, and the remaining loop becomes this node's
			/// cycle.
			/// </summary>
			internal static CycleTreeNode ExtractCycleFromClosedWalk(System.Collections.Generic.List<EdgeDataStructure.Vert> closedWalk, System.Collections.Generic.Dictionary<int, Vector2D> faceVerts)
			{
				CycleTreeNode root = new CycleTreeNode();
				System.Collections.Generic.Dictionary<EdgeDataStructure.Vert, int> indices = new System.Collections.Generic.Dictionary<EdgeDataStructure.Vert, int>();
				System.Collections.Generic.HashSet<int> possibleT = new System.Collections.Generic.HashSet<int>();
				int closedWalkSize = closedWalk.Count;

				for (int i = 1; i < closedWalkSize - 1; i++)
				{

					bool exists;
					int suspectedIndex = CollectionsExtension.TryGetValue(indices, closedWalk[i], out exists);

					if (!exists)
					{
						indices[closedWalk[i]] = i;
					}
					else
					{
						int start = i;
						int end = suspectedIndex;
						possibleT.Add(end);
						for (int j = end + 1; j < start; j++)
						{
							EdgeDataStructure.Vert rem = closedWalk[j];
							indices.Remove(rem);
							possibleT.Remove(j);
						}
						for (int j = start; j >= end + 1; j--)
						{
							closedWalk.RemoveAt(j);
						}

						closedWalkSize = closedWalk.Count;

						// Setting i to end resumes the scan right after the kept visit, because
						// the removed entries shifted the rest of the walk down.
						i = end;
					}
				}
				// A walk reduced to three entries, such as A B A, went out and back along one
				// edge, so it holds no cycle and the piece is split off instead.
				if (closedWalkSize <= 3)
				{
					//No additional tails or T-junktions in the closed cycle, we dont have to dissect the tree
					return DetachSubgraph(closedWalk, faceVerts, root);
				}
				// Position 0, the start vertex, is always checked for branches as well.
				possibleT.Add(0);

				foreach (int index in possibleT)
				{
					EdgeDataStructure.Vert origin = closedWalk[index];
					EdgeDataStructure.Vert tEnd = closedWalk[index + 1];
					// For position 0 the predecessor is the second-to-last entry, because the last
					// entry repeats the start.
					EdgeDataStructure.Vert pred = index > 0 ? closedWalk[index - 1] : closedWalk[closedWalkSize - 2];

					Vector2D dMax = CollectionsExtension.GetValueOrNull(faceVerts, pred.vertId).Sub(CollectionsExtension.GetValueOrNull(faceVerts, origin.vertId));
					Vector2D dMin = CollectionsExtension.GetValueOrNull(faceVerts, tEnd.vertId).Sub(CollectionsExtension.GetValueOrNull(faceVerts, origin.vertId));

					// The wedge between the outgoing and incoming edges at origin may be wider
					// than a half-turn; IsConvex decides whether ContainsVertex requires both of
					// its sign tests or only one.
					bool isConvex = IsConvex(dMin, dMax);

					System.Collections.Generic.HashSet<EdgeDataStructure.Vert> testDetachVerts = new System.Collections.Generic.HashSet<EdgeDataStructure.Vert>();
					foreach (EdgeDataStructure.Edge adjEd in origin.adjEdges)
					{
						EdgeDataStructure.Vert end = adjEd.GetOtherEnd(origin);
						if (end.vertId != pred.vertId && end.vertId != tEnd.vertId)
						{
							if (ContainsVertex(CollectionsExtension.GetValueOrNull(faceVerts, end.vertId).Sub(CollectionsExtension.GetValueOrNull(faceVerts, origin.vertId)), dMin, dMax, isConvex))
							{
								testDetachVerts.Add(end);
							}
						}
					}

					if (testDetachVerts.Count == 0)
					{
						continue;
					}

					// Edges into the wedge are moved onto a fresh copy of origin, so that branch
					// becomes a separate component whose own cycles are extracted recursively as
					// children.
					EdgeDataStructure.Vert clonedOrigin = new EdgeDataStructure.Vert(origin.vertId);
					foreach (EdgeDataStructure.Vert adj in testDetachVerts)
					{
						DetachVert(origin, clonedOrigin, adj);
					}

					//detach component for recursive handling
					System.Collections.Generic.List<EdgeDataStructure.Vert> tComponent = GetConnectedComponent(clonedOrigin);
					root.children.Add(ExtractBasis(tComponent, faceVerts));
				}

				// ExtractCycle also deletes the cycle's edges from the graph.
				root.cycle = ExtractCycle(closedWalk);
				return root;
			}

			/// <summary>
			/// A graph that can not create a cycle, because no recursive removal can be made.
			/// Building the tree from vertices with deg 1
			/// </summary>
			internal static CycleTreeNode DetachSubgraph(System.Collections.Generic.List<EdgeDataStructure.Vert> closedWalk, System.Collections.Generic.Dictionary<int, Vector2D> faceVerts, CycleTreeNode treeRoot)
			{
				// Moves the edge from the walk start to its successor onto a copy of the start
				// vertex, then recursively extracts whatever can be reached from the copy.
				EdgeDataStructure.Vert origin = closedWalk[0];
				EdgeDataStructure.Vert tEnd = closedWalk[1];

				EdgeDataStructure.Vert clonedOrigin = new EdgeDataStructure.Vert(origin.vertId);
				DetachVert(origin, clonedOrigin, tEnd);

				//detach component for recursive handling
				System.Collections.Generic.List<EdgeDataStructure.Vert> tComponent = GetConnectedComponent(clonedOrigin);
				treeRoot.children.Add(ExtractBasis(tComponent, faceVerts));
				return OptimizeTree(treeRoot);
			}

			/// <summary>
			/// True when vec1 lies counterclockwise of vec0 or is parallel to it, that is, when the
			/// cross product is 0 or more.
			/// </summary>
			internal static bool IsConvex(Vector2D vec0, Vector2D vec1)
			{
				return vec0.Cross(vec1) >= 0;
			}

			/// <summary>
			/// Sign tests of dVer against the second and third arguments: with isConvex both must
			/// hold, otherwise either one is enough, matching a wedge narrower or wider than a
			/// half-turn.
			/// </summary>
			internal static bool ContainsVertex(Vector2D dVer, Vector2D dMax, Vector2D dMin, bool isConvex)
			{
				if (isConvex)
				{
					return dVer.Cross(dMin) > 0 && dVer.Cross(dMax) < 0;
				}

				return dVer.Cross(dMin) > 0 || dVer.Cross(dMax) < 0;
			}

			/// <summary>
			/// Replaces the edge adjacent–original with adjacent–clone. Removal uses a newly built
			/// Edge, so it matches only if Edge equality compares endpoints.
			/// </summary>
			internal static void DetachVert(EdgeDataStructure.Vert original, EdgeDataStructure.Vert clone, EdgeDataStructure.Vert adjacent)
			{
				EdgeDataStructure.Edge origEdge = new EdgeDataStructure.Edge(adjacent, original);
				EdgeDataStructure.Edge cloneEdge = new EdgeDataStructure.Edge(adjacent, clone);
				original.adjEdges.Remove(origEdge);
				adjacent.adjEdges.Remove(origEdge);

				adjacent.adjEdges.Add(cloneEdge);
				clone.adjEdges.Add(cloneEdge);
			}

			/// <summary>
			/// Collapses a root with an empty cycle and exactly one child into that child, removing
			/// a grouping level with nothing in it; any other tree is returned unchanged.
			/// </summary>
			internal static CycleTreeNode OptimizeTree(CycleTreeNode treeRoot)
			{
				if (!treeRoot.cycle.IsEmpty || treeRoot.children.Count != 1)
				{
					return treeRoot;
				}

				CycleTreeNode child = treeRoot.children[0];
				treeRoot.cycle = child.cycle;
				treeRoot.children = child.children;
				return treeRoot;
			}

			/// <summary>
			/// Returns the walk's vertex ids without the repeated last entry, then deletes the
			/// cycle's edges. It removes the first edge and peels the rest off as a chain, stopping
			/// at the start if the start had more than two edges. Example: for a triangle A B C
			/// with no other edges, removing A–B leaves the chain B–C–A, which is peeled off
			/// completely.
			/// </summary>
			internal static IntList ExtractCycle(System.Collections.Generic.List<EdgeDataStructure.Vert> closedWalk)
			{
				int cycleSize = closedWalk.Count - 1;
				IntList cycle = new IntList(cycleSize);
				for (int i = 0; i < cycleSize; i++)
				{
					cycle.Add(closedWalk[i].vertId);
				}

				//Remove filaments that might be created by the extraction
				EdgeDataStructure.Vert walkStart = closedWalk[0];
				EdgeDataStructure.Vert walkNext = closedWalk[1];
				EdgeDataStructure.Vert walkStop = walkStart.adjEdges.Count > 2 ? walkStart : null;

				EdgeDataStructure.Edge removed = new EdgeDataStructure.Edge(walkStart, walkNext);
				walkStart.adjEdges.Remove(removed);
				walkNext.adjEdges.Remove(removed);
				RemoveSequence(walkNext, walkStop, null);
				if (walkNext != walkStart)
				{
					RemoveSequence(walkStart, walkNext, null);
				}
				return cycle;
			}

			internal static EdgeDataStructure.Vert GetClockwiseMost(EdgeDataStructure.Vert vert, System.Collections.Generic.Dictionary<int, Vector2D> faceVert2D)
			{
				return GetNextWindingMostPoint(null, vert, faceVert2D, new ClockwisePredicate());
			}

			internal static EdgeDataStructure.Vert GetCounterclockwiseMost(EdgeDataStructure.Vert prev, EdgeDataStructure.Vert vert, System.Collections.Generic.Dictionary<int, Vector2D> faceVert2D)
			{
				return GetNextWindingMostPoint(prev, vert, faceVert2D, new CounterClockwisePredicate());
			}

			/// <summary>
			/// Among the neighbours of vert other than prev, chooses the one whose direction from
			/// vert is extreme under windingPred. The reference is the incoming direction (vert
			/// minus prev), or (0,-1) when prev is null. The first candidate is taken
			/// unconditionally, and later ones replace it when the predicate says so. Returns null
			/// when prev is the only neighbour.
			/// </summary>
			internal static EdgeDataStructure.Vert GetNextWindingMostPoint(EdgeDataStructure.Vert prev, EdgeDataStructure.Vert vert, System.Collections.Generic.Dictionary<int, Vector2D> faceVert2D, IWindingPredicate windingPred)
			{
				EdgeDataStructure.Vert next = null;
				Vector2D edgeVec = null;
				bool isConvex = false;

				Vector2D dMax = prev != null ? CollectionsExtension.GetValueOrNull(faceVert2D, vert.vertId).Sub(CollectionsExtension.GetValueOrNull(faceVert2D, prev.vertId)) : new Vector2D(0, -1);
				foreach (EdgeDataStructure.Edge ed in vert.adjEdges)
				{
					EdgeDataStructure.Vert adj = ed.GetOtherEnd(vert);
					if (adj == prev)
					{
						continue;
					}
					Vector2D candidate = CollectionsExtension.GetValueOrNull(faceVert2D, adj.vertId).Sub(CollectionsExtension.GetValueOrNull(faceVert2D, vert.vertId));
					if (next == null || windingPred.Compare(dMax, edgeVec, candidate, isConvex))
					{
						edgeVec = candidate;
						next = adj;
						// isConvex records whether the current best turns counterclockwise from
						// the reference (cross product of 0 or more), which selects the and/or
						// form of the predicate.
						isConvex = IsConvex(dMax, edgeVec);
					}
				}

				return next;
			}

			/// <summary>
			/// As called, the arguments are the reference direction, the current best direction,
			/// the candidate direction, and whether the best is convex relative to the reference;
			/// true means the candidate replaces the best.
			/// </summary>
			internal interface IWindingPredicate
			{
				bool Compare(Vector2D dCurr, Vector2D dNext, Vector2D edgeVec, bool isConvex);
			}

			/// <summary>
			/// Accepts a candidate that lies counterclockwise of both the reference and the current
			/// best when the best is convex, or counterclockwise of either one otherwise.
			/// </summary>
			internal sealed class CounterClockwisePredicate : IWindingPredicate
			{

				public bool Compare(Vector2D dCurr, Vector2D dNext, Vector2D edgeVec, bool isConvex)
				{
					if (isConvex)
					{
						return dCurr.Cross(edgeVec) > 0 && dNext.Cross(edgeVec) > 0;
					}

					return dCurr.Cross(edgeVec) > 0 || dNext.Cross(edgeVec) > 0;
				}
			}

			/// <summary>
			/// Mirror of the counterclockwise rule: the tests are clockwise, and the and/or forms
			/// are swapped.
			/// </summary>
			internal sealed class ClockwisePredicate : IWindingPredicate
			{

				public bool Compare(Vector2D dCurr, Vector2D dNext, Vector2D edgeVec, bool isConvex)
				{
					if (isConvex)
					{
						return dCurr.Cross(edgeVec) < 0 || dNext.Cross(edgeVec) < 0;
					}

					return dCurr.Cross(edgeVec) < 0 && dNext.Cross(edgeVec) < 0;
				}
			}

			/// <summary>
			/// Depth-first collection of every vertex reachable from vStart through adjEdges. Each
			/// reached vertex is flagged visited, so a vertex already flagged by an earlier
			/// traversal is neither collected nor expanded.
			/// </summary>
			internal static System.Collections.Generic.List<EdgeDataStructure.Vert> GetConnectedComponent(EdgeDataStructure.Vert vStart)
			{
				System.Collections.Generic.List<EdgeDataStructure.Vert> component = new System.Collections.Generic.List<EdgeDataStructure.Vert>();
				System.Collections.Generic.LinkedList<EdgeDataStructure.Vert> stack = new System.Collections.Generic.LinkedList<EdgeDataStructure.Vert>();
				stack.AddLast(vStart);
				while (stack.Count > 0)
				{

					EdgeDataStructure.Vert current = stack.First.Value;
					stack.RemoveFirst();
					if (!current.visited)
					{
						current.visited = true;
						component.Add(current);
						foreach (EdgeDataStructure.Edge ed in current.adjEdges)
						{
							EdgeDataStructure.Vert adj = ed.GetOtherEnd(current);
							if (!adj.visited)
							{
								stack.AddFirst(adj);
							}
						}
					}
				}
				return component;
			}
		}
	}

}
