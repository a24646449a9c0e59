using com.esri.tool.@internal;
using com.procedural.cemodel;
using org.renleza.collections;
using org.renleza.lib3d2;
using org.renleza.lib3d2.buffers;
using org.renleza.math;
using org.renleza.util;
using Edge = org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge;
using Face = org.renleza.lib3d2.buffers.C3DBufferGeometry.Face;
using Vertex = org.renleza.lib3d2.buffers.C3DBufferGeometry.Vertex;

namespace com.procedural.ceshape
{
	/// <summary>
	/// Splits a face along a cut between two points of its border (each a vertex, or a point on an
	/// edge). A shape of one face becomes two shapes when separate faces are asked for; otherwise
	/// the face is replaced by its two parts inside a new copy of the shape. Doing the state swaps
	/// the source shape for the new shapes in the scene, undoing swaps back.
	/// It repeats 015's com.esri.shape.SplitShapeState in com's types; that class can't move down here:
	/// it is built on 015's own editor state, shape operation base and geometry components.
	/// </summary>
	public class SplitShapeState : IShapeOperationState
	{
		private readonly Editor3DState est;
		private readonly IShape sourceShape;
		private readonly IShape[] newShapes;
		private readonly bool setIsClosedPolygon;
		private int newFaceIdx1 = -1;
		private int newFaceIdx2 = -1;
		/// <summary>Whether the cut starts and ends at the same point.</summary>
		public bool startEqualsEnd;

		public SplitShapeState(Editor3DState est, Vertex startVertex, Edge startEdge, Vector3Df startPoint, Vertex endVertex, Edge endEdge, Vector3Df endPoint, bool setIsClosedPolygon, Face face, bool createSeparateFaces)
		{
			this.est = est;
			this.setIsClosedPolygon = setIsClosedPolygon;
			// One of startVertex and startEdge is set; the shape is the container of that one.
			sourceShape = (IShape)(startVertex != null ? startVertex.getContainer() : startEdge.getContainer());
			IntList newFaces = new IntList();
			newShapes = splitShape(startVertex, startEdge, startPoint, endVertex, endEdge, endPoint, newFaces, face, createSeparateFaces);
			if (newFaces.size() == 2)
			{
				newFaceIdx1 = newFaces.get(0);
				newFaceIdx2 = newFaces.get(1);
			}
		}

		/// <summary>The index of the first (true) or second part of the split face in the new shape; -1 if the shape was split in two.</summary>
		public virtual int getNewFaceIdx(bool first)
		{
			return first ? newFaceIdx1 : newFaceIdx2;
		}

		public virtual IShape getSourceShape()
		{
			return sourceShape;
		}

		public virtual java.util.List getNewShapes()
		{
			java.util.ArrayList result = new java.util.ArrayList();
			for (int i = 0; newShapes != null && i < newShapes.Length; i++)
			{
				result.add(newShapes[i]);
			}
			return result;
		}

		private static bool sameEdge(Edge e, int a, int b, bool eitherWay)
		{
			return e.getVertexIndex(0) == a && e.getVertexIndex(1) == b || eitherWay && e.getVertexIndex(1) == a && e.getVertexIndex(0) == b;
		}

		private IShape[] splitShape(Vertex startVertex, Edge startEdge, Vector3Df startPoint, Vertex endVertex, Edge endEdge, Vector3Df endPoint, IntList newFaces, Face f, bool createSeparateFaces)
		{
			float[] vertices = sourceShape.getVertexAttr()[0];
			int[] indices = sourceShape.getIndices()[0];
			bool textured = sourceShape.hasTextures();
			float[] texcoords = textured ? sourceShape.getVertexAttr()[1] : null;
			int[] coordIndices = textured ? sourceShape.getIndices()[1] : null;
			startEqualsEnd = startVertex != null && endVertex != null && startVertex.getContainer() == endVertex.getContainer() && startVertex.getIndex() == endVertex.getIndex()
				|| startEdge != null && endEdge != null && startEdge.getContainer() == endEdge.getContainer() && startEdge.getAbsoluteIndex() == endEdge.getAbsoluteIndex() && startPoint.distance(endPoint) < 1e-6f;
			if (createSeparateFaces && sourceShape.getFaceCount() == 1)
			{
				return splitIntoShapes(vertices, indices, texcoords, coordIndices, startVertex, startEdge, startPoint, endVertex, endEdge, endPoint);
			}
			if (f == null)
			{
				return null;
			}
			// The cut points are appended, so every index into the arrays stays valid.
			float[] newVertices = (float[])vertices.Clone();
			float[] newTexcoords = texcoords != null ? (float[])texcoords.Clone() : null;
			int startIdx = 0;
			int endIdx = 0;
			int startCoordIdx = 0;
			int endCoordIdx = 0;
			if (startEdge != null)
			{
				newVertices = ArrayUtilities.append(newVertices, startPoint.c);
				startIdx = newVertices.Length / 3 - 1;
				if (newTexcoords != null)
				{
					Vector3Df t = startEdge.interpolateTexcoords(startPoint, null);
					newTexcoords = ArrayUtilities.append(newTexcoords, new float[] { t.c[0], t.c[1] });
					startCoordIdx = newTexcoords.Length / 2 - 1;
				}
			}
			if (endEdge != null)
			{
				if (!startEqualsEnd)
				{
					newVertices = ArrayUtilities.append(newVertices, endPoint.c);
					endIdx = newVertices.Length / 3 - 1;
					if (newTexcoords != null)
					{
						Vector3Df t = endEdge.interpolateTexcoords(endPoint, null);
						newTexcoords = ArrayUtilities.append(newTexcoords, new float[] { t.c[0], t.c[1] });
						endCoordIdx = newTexcoords.Length / 2 - 1;
					}
				}
				else
				{
					endIdx = startIdx;
				}
			}
			int faceIdx = f.getIndex();
			int first = f.getFirstEdgeIndex();
			int count = f.getEdgeCount();
			IntList ring = new IntList();
			IntList coordRing = new IntList();
			int startPos = -1;
			int endPos = -1;
			for (int i = first; i < first + count; i++)
			{
				ring.add(indices[i]);
				if (coordIndices != null) coordRing.add(coordIndices[i]);
				int a = indices[i];
				int b = indices[i + 1 >= first + count ? i + 1 - count : i + 1];
				if (startPos == -1)
				{
					if (startVertex != null ? startVertex.getIndex() == a : sameEdge(startEdge, a, b, true))
					{
						if (startVertex == null)
						{
							ring.add(startIdx);
							if (coordIndices != null) coordRing.add(startCoordIdx);
						}
						startPos = ring.size() - 1;
					}
				}
				if (endPos == -1)
				{
					if (endVertex != null ? endVertex.getIndex() == a : endEdge != null && sameEdge(endEdge, a, b, true))
					{
						if (endVertex == null && !startEqualsEnd)
						{
							ring.add(endIdx);
							if (coordIndices != null) coordRing.add(endCoordIdx);
							endPos = ring.size() - 1;
						}
						else
						{
							endPos = endVertex == null ? startPos : ring.size() - 1;
						}
					}
				}
			}
			if (startPos > endPos)
			{
				(startPos, endPos) = (endPos, startPos);
			}
			// Both cut points on one edge: keep them in the order of the edge.
			if (endPos == startPos + 1 && startVertex == null && endVertex == null)
			{
				Vector3Df prev = IC3DGeometryContainerUtils.getVertexPosition(ring.get(startPos == 0 ? ring.size() - 1 : startPos - 1), newVertices);
				Vector3Df dir = startPoint.sub(prev);
				if (startPoint.dot(dir) > endPoint.dot(dir))
				{
					int swap = ring.get(endPos);
					ring.set(endPos, ring.get(startPos));
					ring.set(startPos, swap);
					if (coordIndices != null)
					{
						swap = coordRing.get(endPos);
						coordRing.set(endPos, coordRing.get(startPos));
						coordRing.set(startPos, swap);
					}
				}
			}
			int[][] parts = splitRing(ring, startPos, endPos);
			int[][] coordParts = coordIndices != null ? splitRing(coordRing, startPos, endPos) : null;
			// Part 1 replaces the face; part 2 becomes the face after it.
			int[] newIndices = ArrayUtilities.splice(indices, first, count, parts[0]);
			newIndices = ArrayUtilities.splice(newIndices, first + parts[0].Length, 0, parts[1]);
			int[] newCoordIndices = null;
			if (coordParts != null)
			{
				newCoordIndices = ArrayUtilities.splice(coordIndices, first, count, coordParts[0]);
				newCoordIndices = ArrayUtilities.splice(newCoordIndices, first + coordParts[0].Length, 0, coordParts[1]);
			}
			int[] newCounts = ArrayUtilities.insert(sourceShape.getFaces()[0], parts[1].Length, faceIdx + 1);
			newCounts[faceIdx] = parts[0].Length;
			newFaces.add(faceIdx);
			newFaces.add(faceIdx + 1);
			int[] materialStarts = (int[])sourceShape.getFaces()[1].Clone();
			for (int i = 0; i < materialStarts.Length; i++)
			{
				if (materialStarts[i] > faceIdx) materialStarts[i]++;
			}
			int[] holes = sourceShape.hasHoles() ? sourceShape.getFaces()[2] : null;
			if (holes != null)
			{
				IC3DGeometryContainerUtils.HoleHelper helper = new IC3DGeometryContainerUtils.HoleHelper(holes);
				int[] map = new int[sourceShape.getFaceCount()];
				for (int i = 0; i < map.Length; i++) map[i] = i > faceIdx ? i + 1 : i;
				helper.remapFaces(map, null, null);
				holes = helper.createArray();
			}
			C3DGeometryData data = new C3DGeometryData(newVertices, newTexcoords, newIndices, newCoordIndices, newCounts, holes, materialStarts, sourceShape.getMaterials());
			return new IShape[] { est.newShape(sourceShape.getName(), data) };
		}

		/// <summary>
		/// Part 1 keeps the ring up to start and from end on, part 2 keeps start..end; both hold the
		/// cut points. With one cut point, part 1 passes it twice.
		/// </summary>
		private int[][] splitRing(IntList ring, int start, int end)
		{
			IntList part1 = new IntList();
			IntList part2 = new IntList();
			for (int i = 0; i < ring.size(); i++)
			{
				if (i <= start || i >= end) part1.add(ring.get(i));
				if (i >= start && i <= end) part2.add(ring.get(i));
			}
			if (startEqualsEnd)
			{
				part1.add(start, ring.get(start));
			}
			return new int[][] { part1.toSimpleArray(), part2.toSimpleArray() };
		}

		private IShape[] splitIntoShapes(float[] vertices, int[] indices, float[] texcoords, int[] coordIndices, Vertex startVertex, Edge startEdge, Vector3Df startPoint, Vertex endVertex, Edge endEdge, Vector3Df endPoint)
		{
			// Every corner of the one face becomes a vertex of its own in ring order; a cut point on
			// an edge follows the edge's first corner.
			FloatList ringVertices = new FloatList();
			FloatList ringTexcoords = texcoords != null ? new FloatList() : null;
			int startPos = -1;
			int endPos = -1;
			void add(float[] p, int offset, float u, float v)
			{
				ringVertices.add(p[offset]);
				ringVertices.add(p[offset + 1]);
				ringVertices.add(p[offset + 2]);
				ringTexcoords?.add(u);
				ringTexcoords?.add(v);
			}
			for (int i = 0; i < indices.Length; i++)
			{
				int a = indices[i];
				int b = indices[(i + 1) % indices.Length];
				add(vertices, 3 * a, texcoords != null ? texcoords[2 * coordIndices[i]] : 0f, texcoords != null ? texcoords[2 * coordIndices[i] + 1] : 0f);
				int here = ringVertices.size() / 3 - 1;
				if (startPos == -1)
				{
					if (startVertex != null)
					{
						if (startVertex.getIndex() == a) startPos = here;
					}
					else if (sameEdge(startEdge, a, b, false))
					{
						add(startPoint.c, 0, 0f, 0f);
						startPos = ringVertices.size() / 3 - 1;
					}
				}
				if (endPos == -1)
				{
					if (endVertex != null)
					{
						if (endVertex.getIndex() == a) endPos = here;
					}
					else if (sameEdge(endEdge, a, b, false))
					{
						if (!startEqualsEnd)
						{
							add(endPoint.c, 0, 0f, 0f);
							endPos = ringVertices.size() / 3 - 1;
						}
						else
						{
							endPos = startPos;
						}
					}
				}
			}
			if (startPos > endPos)
			{
				(startPos, endPos) = (endPos, startPos);
			}
			IntList ring = new IntList(ArrayUtilities.countUp(ringVertices.size() / 3));
			int[][] parts = splitRing(ring, startPos, endPos);
			float[] positions = (float[])ringVertices.toSimpleArray();
			float[] uvs = ringTexcoords != null ? (float[])ringTexcoords.toSimpleArray() : null;
			IShape[] result = new IShape[2];
			for (int k = 0; k < 2; k++)
			{
				int[] part = parts[k];
				float[] pv = new float[3 * part.Length];
				float[] pt = uvs != null ? new float[2 * part.Length] : null;
				for (int i = 0; i < part.Length; i++)
				{
					System.Array.Copy(positions, 3 * part[i], pv, 3 * i, 3);
					if (pt != null) System.Array.Copy(uvs, 2 * part[i], pt, 2 * i, 2);
				}
				int[] order = ArrayUtilities.countUp(part.Length);
				C3DGeometryData data = new C3DGeometryData(pv, pt, order, pt != null ? ArrayUtilities.countUp(part.Length) : null, new int[] { part.Length }, null, null, sourceShape.getMaterials());
				result[k] = est.newShape(sourceShape.getName(), data);
			}
			return result;
		}

		protected internal override IShapeOperationState doInternal()
		{
			if (setIsClosedPolygon)
			{
				foreach (IShape shape in newShapes) shape.setIsClosedPolygon(true);
				sourceShape.setIsClosedPolygon(true);
			}
			if (newShapes != null)
			{
				est.modifyScene(java.util.Arrays.asList(newShapes), java.util.Collections.singleton(sourceShape), false);
			}
			return this;
		}

		protected internal override IShapeOperationState undoInternal()
		{
			if (setIsClosedPolygon)
			{
				foreach (IShape shape in newShapes) shape.setIsClosedPolygon(false);
				sourceShape.setIsClosedPolygon(false);
			}
			if (newShapes != null)
			{
				est.modifyScene(java.util.Collections.singleton(sourceShape), java.util.Arrays.asList(newShapes), false);
			}
			return this;
		}
	}
}
