/*
 * Splits one polygon of a tool shape along a cut between two points and records the result as an
 * undoable scene change. Each point is given either as an existing vertex or as a point on an
 * edge. The constructor finds the source shape from the start vertex or edge, runs SplitShape once
 * and keeps its output. DoInternal and UndoInternal then only exchange the source and the new
 * shapes in the editor scene and toggle their closed-polygon flags. SplitShape builds two
 * standalone shapes when separate faces are requested and there is a single face; otherwise it
 * builds one replacement shape whose chosen face becomes two adjacent faces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.esri.collections;
using com.esri.lib3d;
using com.esri.lib3d.buffers;
using com.esri.math;
using com.esri.util;
using com.esri.tool;
using Vertex = com.esri.lib3d.buffers.C3DBufferGeometry.Vertex;
using Edge = com.esri.lib3d.buffers.C3DBufferGeometry.Edge;
using Face = com.esri.lib3d.buffers.C3DBufferGeometry.Face;
using HoleHelper = com.esri.lib3d.buffers.C3DGeometryContainerUtils.HoleHelper;

namespace com.esri.shape
{
	internal sealed class SplitShapeState : AbstractShapeOperationState {
	
	private readonly ToolShape sourceShape;
	/// <summary>
	/// Output of SplitShape: two standalone shapes, one shape with the face split, or null when no
	/// face was given. DoInternal and UndoInternal do nothing while it is null.
	/// </summary>
	internal ToolShape[] newShapes = new ToolShape[2];

	/// <summary>
	/// Index of the first part of the split face in the new shape; the next field holds the index
	/// of the inserted part. Both stay -1 unless SplitShape reports exactly two faces, which the
	/// two-shape path never does.
	/// </summary>
	internal int newFaceIdx1 = -1;

	internal int newFaceIdx2 = -1;

	internal int GetNewFaceIdx(bool first)  {
		return first ? newFaceIdx1 : newFaceIdx2;
	}

	/// <summary>
	/// True when start and end name the same vertex, or the same edge with points under 0.000001
	/// apart. The cut then touches the outline at one spot, which is stored once and repeated in
	/// the first part's ring.
	/// </summary>
	internal bool startEqualsEnd;

	private readonly Editor3DState est;
	/// <summary>
	/// When set, DoInternal marks the source and every new shape as closed polygons, and
	/// UndoInternal clears the flag on them again.
	/// </summary>
	internal bool setIsClosedPolygon;
	internal ToolShape SourceShape  {
		get  {
			return sourceShape;
		}
	}

	internal List<ToolShape> NewShapes  {
		get  {
			// Builds a new list on each call, so callers can't change the stored array through it.
			return newShapes.ToList();
		}
	}

	/// <summary>
	/// Either the start vertex or the start edge must be non-null, since the source shape is read
	/// from whichever one is given. Face indices are kept only when exactly two were reported.
	/// </summary>
	internal SplitShapeState(Editor3DState est, Vertex startVertex, Edge startEdge, Vector3Df startPoint, Vertex endVertex, Edge endEdge, Vector3Df endPoint, bool setIsClosedPolygon, Face face, bool createSeparateFaces)  {
		this.est = est;
		this.setIsClosedPolygon = setIsClosedPolygon;
		sourceShape = (ToolShape)(startVertex != null ? startVertex.Container : startEdge.Container);
		IntList newFaces = new IntList();
		newShapes = SplitShape(sourceShape, startVertex, startEdge, startPoint, endVertex, endEdge, endPoint, newFaces, face, createSeparateFaces);
		if (newFaces.Count == 2) {
			newFaceIdx1 = newFaces[0];
			newFaceIdx2 = newFaces[1];
		}
	}

	/// <summary>
	/// Start and end are each a vertex, or an edge plus a point on it that becomes a new vertex.
	/// newFaces, when non-null, is cleared and, in the single-shape path, receives the indices of
	/// the two faces the split yields. Returns null when the single-shape path gets no face.
	/// </summary>
	internal ToolShape[] SplitShape(ToolShape sourceShape, Vertex startVertex, Edge startEdge, Vector3Df startPoint, Vertex endVertex, Edge endEdge, Vector3Df endPoint, IntList newFaces, Face f, bool createSeparateFaces)  {
		if (newFaces != null) {
			newFaces.Clear();
		}
		ToolShape[] newShapes;
		float[] vertices = sourceShape.VertexAttr[0];
		int[] indices = sourceShape.Indices[0];
		float[] texcoords = sourceShape.HasTextures ? sourceShape.VertexAttr[1] : null;
		int[] coordIndices = sourceShape.HasTextures ? sourceShape.Indices[1] : null;
		// && binds tighter than ||, so this reads as two alternatives: the same vertex in the same
		// container, or the same edge with nearly equal points.
		startEqualsEnd = startVertex != null && endVertex != null && startVertex.Container == endVertex.Container && startVertex.Index == endVertex.Index || startEdge != null && endEdge != null && startEdge.Container == endEdge.Container && startEdge.AbsoluteIndex == endEdge.AbsoluteIndex && startPoint.Distance(endPoint) < 0.000001f;
		// The two-shape path reads the whole index array as one ring, so it is taken only when the
		// container reports a single face.
		bool generateOnly2Shapes = createSeparateFaces && sourceShape.Container.FaceCount == 1;
		if (generateOnly2Shapes) {
			newShapes = new ToolShape[2];
			List<Vector3Df> newVertices = new List<Vector3Df>(sourceShape.VertexCount + 2);
			List<Vector3Df> newTexcoords = null;
			if (sourceShape.HasTextures) {
				newTexcoords = new List<Vector3Df>(sourceShape.VertexCount + 2);
			}
			int startIdx = -1, endIdx = -1;
			// Unrolls the ring into per-corner positions, so a vertex index used twice becomes two
			// entries. A cut point is inserted right after its edge's first corner, and only when
			// the edge runs in ring order from indices[i] to the next index. Inserted points get
			// texture coordinate (0,0).
			for (int i = 0; i < indices.Length; ++i) {
				newVertices.Add(new Vector3Df(vertices[indices[i] * 3], vertices[indices[i] * 3 + 1], vertices[indices[i] * 3 + 2]));
				if (newTexcoords != null) {
					newTexcoords.Add(new Vector3Df(texcoords[2 * coordIndices[i]], texcoords[2 * coordIndices[i] + 1], 0f));
				}
				if (startIdx == -1) {
					if (startVertex != null) {
						if (startVertex.Index == indices[i]) {
							startIdx = newVertices.Count - 1;
						}
					}
					else if (startEdge != null && startEdge.GetVertexIndex(0) == indices[i] && startEdge.GetVertexIndex(1) == indices[(i + 1) % indices.Length]) {
						newVertices.Add(startPoint);
						if (newTexcoords != null) {
							newTexcoords.Add(new Vector3Df(0f, 0f, 0f));
						}
						startIdx = newVertices.Count - 1;
					}
				}
				if (endIdx == -1) {
					if (endVertex != null) {
						if (endVertex.Index == indices[i]) {
							endIdx = newVertices.Count - 1;
						}
					}
					else if (endEdge.GetVertexIndex(0) == indices[i] && endEdge.GetVertexIndex(1) == indices[(i + 1) % indices.Length]) {
						if (!startEqualsEnd) {
							newVertices.Add(endPoint);
							if (newTexcoords != null) {
								newTexcoords.Add(new Vector3Df(0f, 0f, 0f));
							}
							endIdx = newVertices.Count - 1;
						}
						else {
							// The shared cut point was already inserted for the start, so the end
							// reuses its slot.
							endIdx = startIdx;
						}
					}
				}
			}
			// Ordering the two cut positions lets the loops below treat startIdx..endIdx as the
			// inner arc.
			if (startIdx > endIdx) {
				int temp = startIdx;
				startIdx = endIdx;
				endIdx = temp;
			}
			// Two cut points on the same edge are inserted start first, wherever they lie.
			// Projecting both onto the direction from the previous corner puts the nearer one
			// first. Example: prev at the origin, slot startIdx holding (1,0,0) and slot endIdx
			// holding (0.5,0,0) give dir (1,0,0); since 1 > 0.5, the positions are exchanged.
			if (endIdx == startIdx + 1 && startVertex == null && endVertex == null) {
				Vector3Df prev = newVertices[startIdx == 0 ? newVertices.Count - 1 : startIdx - 1];
				Vector3Df start = newVertices[startIdx];
				Vector3Df end = newVertices[endIdx];
				Vector3Df dir = start.Sub(prev, (Vector3Df)null);
				if (start.Dot(dir) > end.Dot(dir)) {
					CollectionUtilities.Swap(newVertices, startIdx, endIdx);
					if (newTexcoords != null) {
						CollectionUtilities.Swap(newTexcoords, startIdx, endIdx);
					}
				}
			}
			// The first part keeps slots 0..startIdx and endIdx..last, and the second keeps
			// startIdx..endIdx, so both cut slots appear in both parts. Example: square A,B,C,D
			// cut from A (slot 0) to C (slot 2) gives A,C,D and A,B,C, with sizes 4+0-2+1 = 3 and
			// 2-0+1 = 3. When start equals end, the shared slot is counted once, hence no +1.
			float[] vertices1 = new float[3 * (newVertices.Count + startIdx - endIdx + (startEqualsEnd ? 0 : 1))];
			float[] vertices2 = new float[3 * (endIdx - startIdx + 1)];
			int idx1 = 0, idx2 = 0;
			float[] texcoords1 = null, texcoords2 = null;
			int texCoordIdx1 = 0, texCoordIdx2 = 0;
			if (sourceShape.HasTextures) {
				texcoords1 = new float[2 * (newVertices.Count + startIdx - endIdx + (startEqualsEnd ? 0 : 1))];
				texcoords2 = new float[2 * (endIdx - startIdx + 1)];
			}
			for (int i = 0; i < newVertices.Count; ++i) {
				Vector3Df p = newVertices[i];
				Vector3Df texcoord = newTexcoords != null ? newTexcoords[i] : null;
				if (i <= startIdx || i >= endIdx) {
					vertices1[idx1++] = p.c[0];
					vertices1[idx1++] = p.c[1];
					vertices1[idx1++] = p.c[2];
					if (texcoords1 != null) {
						texcoords1[texCoordIdx1++] = texcoord.c[0];
						texcoords1[texCoordIdx1++] = texcoord.c[1];
					}
				}
				if (i >= startIdx && i <= endIdx) {
					vertices2[idx2++] = p.c[0];
					vertices2[idx2++] = p.c[1];
					vertices2[idx2++] = p.c[2];
					if (texcoords2 != null) {
						texcoords2[texCoordIdx2++] = texcoord.c[0];
						texcoords2[texCoordIdx2++] = texcoord.c[1];
					}
				}
			}
			// Each new shape stores its corners in ring order, so its indices are 0..n-1 and it
			// has one face of n corners.
			int[] indices1 = ArrayUtilities.CountUp(vertices1.Length / 3);
			int[] indices2 = ArrayUtilities.CountUp(vertices2.Length / 3);
			int[] texcoordIndices1 = null, texcoordIndices2 = null;
			if (texcoords1 != null) {
				texcoordIndices1 = ArrayUtilities.CountUp(texcoords1.Length / 2);
			}
			if (texcoords2 != null) {
				texcoordIndices2 = ArrayUtilities.CountUp(texcoords2.Length / 2);
			}
			int[] countVertices1 = new int[]{vertices1.Length / 3};
			int[] countVertices2 = new int[]{vertices2.Length / 3};
			// With a single shared cut slot, the first part's ring repeats that corner at the same
			// position, and its corner count grows by one.
			if (startEqualsEnd) {
				indices1 = ArrayUtilities.Insert(indices1, indices1[startIdx], startIdx);
				if (texcoordIndices1 != null) {
					texcoordIndices1 = ArrayUtilities.Insert(texcoordIndices1, texcoordIndices1[startIdx], startIdx);
				}
				++countVertices1[0];
			}
			ToolShape newShape1;
			// Untextured shapes are built from positions and indices alone; textured ones go
			// through C3DGeometryData with the source materials and no holes.
			if (!sourceShape.HasTextures) {
				newShape1 = est.CreateShape(sourceShape.Name, vertices1, indices1, countVertices1, (int[])null);
			}
			else {
				C3DGeometryData geometryData1 = new C3DGeometryData(vertices1, texcoords1, indices1, texcoordIndices1, countVertices1, (int[])null, (int[])null, sourceShape.Materials, false);
				newShape1 = est.CreateShape(sourceShape.Name, geometryData1, false);
			}
			ToolShape newShape2;
			if (!sourceShape.HasTextures) {
				newShape2 = est.CreateShape(sourceShape.Name, vertices2, indices2, countVertices2, (int[])null);
			}
			else {
				C3DGeometryData geometryData2 = new C3DGeometryData(vertices2, texcoords2, indices2, texcoordIndices2, countVertices2, (int[])null, (int[])null, sourceShape.Materials, false);
				newShape2 = est.CreateShape(sourceShape.Name, geometryData2, false);
			}
			newShapes[0] = newShape1;
			newShapes[1] = newShape2;
		}
		else {
			// Single-shape path: copies the source arrays and replaces the chosen face's ring with
			// two rings in one new shape. Other faces and existing vertices stay as they were.
			newShapes = new ToolShape[1];
			int startIdx = 0, endIdx = 0;
			int startCoordIdx = 0, endCoordIdx = 0;
			float[] newVertices = ArrayUtilities.CopyOf(vertices, vertices.Length);
			float[] newTexcoords = null;
			if (texcoords != null) {
				newTexcoords = ArrayUtilities.CopyOf(texcoords, texcoords.Length);
			}
			// A cut point on an edge becomes a vertex appended after all existing ones, and its
			// texture coordinate is interpolated along the edge and appended the same way.
			// startIdx and endIdx matter only when that side is an edge.
			if (startEdge != null) {
				newVertices = ArrayUtilities.Append(newVertices, startPoint.c);
				startIdx = newVertices.Length / 3 - 1;
				if (newTexcoords != null) {
					Vector3Df texcoord = startEdge.InterpolateTexcoords(startPoint, null);
					float[] arr = new float[]{texcoord.c[0], texcoord.c[1]};
					newTexcoords = ArrayUtilities.Append(newTexcoords, arr);
					startCoordIdx = newTexcoords.Length / 2 - 1;
				}
			}
			if (endEdge != null) {
				if (!startEqualsEnd) {
					newVertices = ArrayUtilities.Append(newVertices, endPoint.c);
					endIdx = newVertices.Length / 3 - 1;
					if (newTexcoords != null) {
						Vector3Df texcoord = endEdge.InterpolateTexcoords(endPoint, null);
						float[] arr = new float[]{texcoord.c[0], texcoord.c[1]};
						newTexcoords = ArrayUtilities.Append(newTexcoords, arr);
						endCoordIdx = newTexcoords.Length / 2 - 1;
					}
				}
				else {
					endIdx = startIdx;
				}
			}
			int[] faces = sourceShape.Faces[0];
			// Without a face there is nothing to split; the constructor then stores null and the
			// state does nothing.
			if (f == null) {
				return null;
			}
			int faceIdx = f.Index;
			IntList newIndices = new IntList();
			IntList newCoordIndices = new IntList();
			int startIndicesIndex = -1, endIndicesIndex = -1;
			// Walks the face's corners, wrapping its last edge back to the first corner, and
			// copies them into a local ring. Unlike the two-shape path, an edge matches in either
			// direction. The new vertex index goes right after the corner at position i. Recorded
			// positions are within this local ring, not the whole index array.
			for (int i = f.FirstEdgeIndex; i < f.FirstEdgeIndex + f.EdgeCount; ++i) {
				newIndices.Add(indices[i]);
				if (coordIndices != null) {
					newCoordIndices.Add(coordIndices[i]);
				}
				int edgeIdx1 = indices[i], edgeIdx2 = indices[i + 1 >= f.FirstEdgeIndex + f.EdgeCount ? i + 1 - f.EdgeCount : i + 1];
				if (startIndicesIndex == -1) {
					if (startVertex != null) {
						if (startVertex.Index == edgeIdx1) {
							startIndicesIndex = newIndices.Count - 1;
						}
					}
					else if (startEdge != null) {
						if (startEdge.GetVertexIndex(0) == edgeIdx1 && startEdge.GetVertexIndex(1) == edgeIdx2 || startEdge.GetVertexIndex(1) == edgeIdx1 && startEdge.GetVertexIndex(0) == edgeIdx2) {
							newIndices.Add(startIdx);
							if (coordIndices != null) {
								// The new texture index points at the appended texture
								// coordinate.
								newCoordIndices.Add(startCoordIdx);
							}
							startIndicesIndex = newIndices.Count - 1;
						}
					}
				}
				if (endIndicesIndex == -1) {
					if (endVertex != null) {
						if (endVertex.Index == edgeIdx1) {
							endIndicesIndex = newIndices.Count - 1;
						}
					}
					else if (endEdge != null) {
						if (endEdge.GetVertexIndex(0) == edgeIdx1 && endEdge.GetVertexIndex(1) == edgeIdx2 || endEdge.GetVertexIndex(1) == edgeIdx1 && endEdge.GetVertexIndex(0) == edgeIdx2) {
							if (!startEqualsEnd) {
								newIndices.Add(endIdx);
								if (coordIndices != null) {
									newCoordIndices.Add(endCoordIdx);
								}
								endIndicesIndex = newIndices.Count - 1;
							}
							else {
								endIndicesIndex = startIndicesIndex;
							}
						}
					}
				}
			}
			if (startIndicesIndex > endIndicesIndex) {
				int temp = startIndicesIndex;
				startIndicesIndex = endIndicesIndex;
				endIndicesIndex = temp;
			}
			// Same ordering of two cut points on one edge as in the two-shape path, but it uses
			// the given points and takes the previous corner from the source shape. Only index
			// values and their texture indices are exchanged.
			if (endIndicesIndex == startIndicesIndex + 1 && startVertex == null && endVertex == null) {
				Vector3Df prev = sourceShape.VertexPosition(newIndices[startIndicesIndex == 0 ? newIndices.Count - 1 : startIndicesIndex - 1], null);
				Vector3Df start = startPoint;
				Vector3Df end = endPoint;
				Vector3Df dir = start.Sub(prev, (Vector3Df)null);
				if (start.Dot(dir) > end.Dot(dir)) {
					int swapIndex = newIndices[endIndicesIndex];
					newIndices[endIndicesIndex] = newIndices[startIndicesIndex];
					newIndices[startIndicesIndex] = swapIndex;
					if (coordIndices != null) {
						int swapCoordIndex = newCoordIndices[endIndicesIndex];
						newCoordIndices[endIndicesIndex] = newCoordIndices[startIndicesIndex];
						newCoordIndices[startIndicesIndex] = swapCoordIndex;
					}
				}
			}
			// Sizes follow the same rule as in the two-shape path, now counted over the face's
			// local ring.
			int[] indices1 = new int[newIndices.Count + startIndicesIndex - endIndicesIndex + (startEqualsEnd ? 0 : 1)];
			int[] indices2 = new int[endIndicesIndex - startIndicesIndex + 1];
			int idx = 0, idx2 = 0;
			int[] coordIndices1 = null, coordIndices2 = null;
			int coordIdx = 0, coordIdx2 = 0;
			if (sourceShape.HasTextures) {
				coordIndices1 = new int[indices1.Length];
				coordIndices2 = new int[indices2.Length];
			}
			for (int i = 0; i < newIndices.Count; ++i) {
				int idx1 = newIndices[i];
				int coordIdx1 = -1;
				if (coordIndices1 != null) {
					coordIdx1 = newCoordIndices[i];
				}
				if (i <= startIndicesIndex || i >= endIndicesIndex) {
					indices1[idx++] = idx1;
					if (coordIndices1 != null) {
						coordIndices1[coordIdx++] = coordIdx1;
					}
				}
				if (i >= startIndicesIndex && i <= endIndicesIndex) {
					indices2[idx2++] = idx1;
					if (coordIndices2 != null) {
						coordIndices2[coordIdx2++] = coordIdx1;
					}
				}
			}
			// Repeats the shared corner in the first ring, as in the two-shape path.
			if (startEqualsEnd) {
				indices1 = ArrayUtilities.Insert(indices1, indices1[startIndicesIndex], startIndicesIndex);
				if (coordIndices1 != null) {
					coordIndices1 = ArrayUtilities.Insert(coordIndices1, coordIndices1[startIndicesIndex], startIndicesIndex);
				}
			}
			// The first ring takes the old face's place in the index array and the second is
			// inserted right after it, so the split face keeps faceIdx and the new one becomes
			// faceIdx+1. Example: a 4-corner face cut between opposite corners becomes two
			// 3-corner faces, and later faces move up by one.
			int[] newIdxArray = ArrayUtilities.Splice(indices, f.FirstEdgeIndex, f.EdgeCount, indices1);
			newIdxArray = ArrayUtilities.Splice(newIdxArray, f.FirstEdgeIndex + indices1.Length, 0, indices2);
			int[] newCoordIndicesArray = null;
			if (coordIndices1 != null) {
				newCoordIndicesArray = ArrayUtilities.Splice(coordIndices, f.FirstEdgeIndex, f.EdgeCount, coordIndices1);
				newCoordIndicesArray = ArrayUtilities.Splice(newCoordIndicesArray, f.FirstEdgeIndex + coordIndices1.Length, 0, coordIndices2);
			}
			// Faces[0] holds a corner count per face. The second ring's count is inserted after
			// faceIdx, then the count at faceIdx is set to the first ring's size.
			int[] newFacesArray = ArrayUtilities.Insert(faces, indices2.Length, faceIdx + 1);
			newFacesArray[faceIdx] = indices1.Length;
			if (newFaces != null) {
				newFaces.Add(faceIdx);
				newFaces.Add(faceIdx + 1);
			}
			// Entries above faceIdx are raised by one to match the face inserted at faceIdx+1.
			// These values are passed on only in the textured case.
			int[] faceOwners = ArrayUtilities.CopyOf(sourceShape.Faces[1], sourceShape.Faces[1].Length);
			for (int i = 0; i < faceOwners.Length; ++i) {
				if (faceOwners[i] > faceIdx) {
					++faceOwners[i];
				}
			}
			// The hole table is rebuilt through HoleHelper after telling it that faceIdx was
			// split.
			int[] holes = sourceShape.HasHoles ? sourceShape.Faces[2] : null;
			if (holes != null) {
				HoleHelper holeHelper = new HoleHelper(holes);
				holeHelper.SplitFace(faceIdx);
				holes = holeHelper.CreateArray();
			}
			ToolShape newShape;
			if (newCoordIndicesArray == null) {
				newShape = est.CreateShape(sourceShape.Name, newVertices, newIdxArray, newFacesArray, holes);
			}
			else {
				C3DGeometryData geometryData = new C3DGeometryData(newVertices, newTexcoords, newIdxArray, newCoordIndicesArray, newFacesArray, holes, faceOwners, sourceShape.Materials, false);
				newShape = est.CreateShape(sourceShape.Name, geometryData, false);
			}
			newShapes[0] = newShape;
		}
		return newShapes;
	}

	/// <summary>
	/// Hands ModifyScene the new shapes first and the source second; UndoInternal passes the same
	/// two sets in the opposite order.
	/// </summary>
	internal override AbstractShapeOperationState DoInternal()  {
		if (newShapes == null) {
			return this;
		}
		if (setIsClosedPolygon) {
			foreach (var sn in newShapes)
			{
				sn.IsClosedPolygon = true;
			}
			sourceShape.IsClosedPolygon = true;
		}
		est.ModifyScene(newShapes, CollectionUtilities.Singleton(sourceShape), false);
		return this;
	}

	/// <summary>
	/// Mirror of DoInternal: clears the closed-polygon flags it set and passes the scene arguments
	/// in reverse.
	/// </summary>
	internal override AbstractShapeOperationState UndoInternal()  {
		if (newShapes == null) {
			return this;
		}
		if (setIsClosedPolygon) {
			foreach (var sn in newShapes)
			{
				sn.IsClosedPolygon = false;
			}
			sourceShape.IsClosedPolygon = false;
		}
		est.ModifyScene(CollectionUtilities.Singleton(sourceShape), newShapes, false);
		return this;
	}
	}
}
