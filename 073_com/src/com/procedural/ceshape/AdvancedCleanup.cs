/*
 * Inserts edge crossings into polygon faces and then passes the changed faces to a coplanar split.
 * intersectEdges collects crossings between edges of face pairs into IntersectionDescription
 * records. It sorts them by face, edge and distance along the edge, then splices a vertex for each
 * into its face, reusing nearby vertices where it can. It returns the faces that received records,
 * and both cleanup methods feed that list into splitCoplanar, which builds a loop graph before
 * splitting. Insertion replaces the container's vertex, index and face arrays, so each step
 * rereads them from the container.
 */
using System;
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using IKVM.Runtime;
using java.util;
using org.renleza.collections;
using org.renleza.lib3d2.buffers;
using org.renleza.math;
using org.renleza.util;

namespace com.procedural.ceshape
{
	internal class AdvancedCleanup : java.lang.Object
	{
		/// <summary>
		/// Works in two passes: the first finds crossings, the second inserts them. eps is both the
		/// largest gap between segments that counts as a crossing and the distance at which two
		/// points are taken as one vertex. Faces with more than two vertices are closed loops
		/// unless listed in notClosedFaces, which drops the last-to-first edge.
		/// </summary>
		[LineNumberTable(new byte[]
		   {
			   159, 119, 161, 67, 104, 106, 106, 107, 102, 120,
			   103, 104, 110, 107, 103, 110, 106, 47, 233, 60,
			   236, 72, 121, 138, 104, 104, 104, 104, 104, 106,
			   104, 107, 120, 114, 103, 110, 106, 108, 112, 132,
			   119, 104, 118, 110, 110, 122, 100, 134, 115, 108,
			   134, 103, 110, 108, 112, 132, 119, 104, 118, 110,
			   110, 113, 127, 18, 107, 127, 1, 107, 127, 1,
			   107, 104, 111, 111, 127, 7, byte.MaxValue, 7, 48,
			   236, 50, 236, 59, 236, 55, 236, 115, 104, 104,
			   100, 100, 104, 104, 127, 5, 111, 111, 131, 112,
			   114, 114, 115, 230, 61, 233, 70, 118, 104, 127,
			   7, 115, 145, 99, 104, 112, 114, 113, 115, 116,
			   227, 60, 233, 72, 101, 116, 106, 115, 178, 101,
			   113, 137, 164, 100, 101, 119, 107, 138, 127, 5,
			   101, 106, 106, 107, 120, 102, 102
		   })]
		public static IntList intersectEdges(IC3DGeometryContainer container, IntList faces, float eps, bool againstAll, IntList notClosedFaces)
		{
			int againstAllFlag = againstAll ? 1 : 0;
			int[] firstEdgeIndices = IC3DGeometryContainerUtils.getFirstEdgeIndices(container);
			float[] positions = container.getVertexAttr()[0];
			int[] indices = container.getIndices()[0];
			int[] faceSizes = container.getFaces()[0];
			int faceCount = faceSizes.Length;
			float[] texcoords = container.getVertexAttr().Length > 1 ? container.getVertexAttr()[1] : null;
			// With a face list, the vertices of those faces are first merged within eps, so nearly
			// coincident corners share one index before edges are compared; positions is reread
			// because the merge replaces the array.
			if (faces != null)
			{
				IntList faceVertices = new IntList();
				for (int n = 0; n < faces.size(); n++)
				{
					int faceIndex = faces.get(n);
					int first = firstEdgeIndices[faceIndex];
					int size = container.getFaces()[0][faceIndex];
					for (int v = 0; v < size; v++)
						faceVertices.addIfUnique(indices[(first + v)]);
				}
				container.getVertexAttr()[0] = IC3DGeometryContainerUtils.mergeVertices(container, new IC3DGeometryContainerUtils.IntFilterList(faceVertices), eps, false);
				positions = container.getVertexAttr()[0];
			}
			Vector3Df edgeStart = new Vector3Df();
			Vector3Df edgeEnd = new Vector3Df();
			Vector3Df otherEdgeStart = new Vector3Df();
			Vector3Df otherEdgeEnd = new Vector3Df();
			ArrayList intersections = new ArrayList();
			// A face is marked before its edges are tested and marked faces are skipped as
			// partners, so a face is never tested against itself and each pair is tested once.
			BitSet visitedFaces = new BitSet(faceCount);
			IntersectionUtilities.SegmentSegment3DResult segmentResult = new IntersectionUtilities.SegmentSegment3DResult();
			// When againstAll is false only the listed faces are partners; otherwise the partner
			// loop runs over every face index.
			IntList otherFaces = (againstAllFlag != 1) ? faces : null;
			for (int j = 0; j < ((faces != null) ? faces.size() : faceCount); j++)
			{
				int face = (faces != null) ? faces.get(j) : j;
				int firstEdge = firstEdgeIndices[face];
				int faceSize = container.getFaces()[0][face];
				visitedFaces.set(face);
				// Example: a closed face of size 4 gives edges 0-1, 1-2, 2-3 and 3-0; left open it
				// gives only the first three, since k stops at size minus 1.
				int closed = faceSize > 2 ? 1 : 0;
				if ((notClosedFaces != null) && (notClosedFaces.contains(face)))
					closed = 0;
				for (int k = 0; k < ((closed == 0) ? faceSize - 1 : faceSize); k++)
				{
					int startIndex = firstEdge + k;
					int endIndex = firstEdge + (k + 1) % faceSize;
					IC3DGeometryContainerUtils.getVertexPosition(indices[startIndex], positions, edgeStart);
					IC3DGeometryContainerUtils.getVertexPosition(indices[endIndex], positions, edgeEnd);
					for (int l = 0; l < ((otherFaces != null) ? otherFaces.size() : faceCount); l++)
					{
						if (faces == null)
						{
						}
						else
						{
							int otherFace = (otherFaces != null) ? otherFaces.get(l) : l;
							if (visitedFaces.get(otherFace)) 
							{
								continue;
							}
							int otherFirstEdge = firstEdgeIndices[otherFace];
							int otherFaceSize = container.getFaces()[0][otherFace];
							int otherClosed = otherFaceSize > 2 ? 1 : 0;
							if ((notClosedFaces != null) && (notClosedFaces.contains(otherFace)))
								otherClosed = 0;
							for (int m = 0; m < ((otherClosed == 0) ? otherFaceSize - 1 : otherFaceSize); m++)
							{
								int otherStartIndex = otherFirstEdge + m;
								int otherEndIndex = otherFirstEdge + (m + 1) % otherFaceSize;
								IC3DGeometryContainerUtils.getVertexPosition(indices[otherStartIndex], positions, otherEdgeStart);
								IC3DGeometryContainerUtils.getVertexPosition(indices[otherEndIndex], positions, otherEdgeEnd);
								IntersectionUtilities.segmentSegment3D(edgeStart, edgeEnd, otherEdgeStart, otherEdgeEnd, segmentResult);
								// Only crossings closer than eps are kept; colinear and equal
								// segment pairs are dropped.
								if ((!segmentResult.isBelowTreshhold(eps)) || (segmentResult.type == IntersectionUtilities.SegmentSegment3DResult.Type.COLINEAR) || (segmentResult.type == IntersectionUtilities.SegmentSegment3DResult.Type.EQUAL))
									continue;
								// One crossing yields two records, one per face, each with the
								// edge number in its own face and the distance from that edge's
								// start; both share one position object.
								Vector3Df intersectionPos = segmentResult.getMidPoint(null);
								IntersectionDescription description = new IntersectionDescription(face, otherFace, k, intersectionPos, edgeStart.distance(intersectionPos), segmentResult.type);
								intersections.add(description);
								IntersectionDescription otherDescription = new IntersectionDescription(otherFace, face, m, intersectionPos, otherEdgeStart.distance(intersectionPos), segmentResult.type);
								intersections.add(otherDescription);
								if (texcoords == null)
									continue;
								Vector3Df texcoord = IC3DGeometryContainerUtils.interpolateTexcoord(startIndex, endIndex, intersectionPos, container);
								Vector3Df otherTexcoord = IC3DGeometryContainerUtils.interpolateTexcoord(otherStartIndex, otherEndIndex, intersectionPos, container);
								description.interpolatedTexcoord = new float[] { texcoord.c[0], texcoord.c[1] };
								otherDescription.interpolatedTexcoord = new float[] { otherTexcoord.c[0], otherTexcoord.c[1] };
							}
						}
					}
				}
			}
			// Sorting by face, edge and distance puts each face's insertions in the order they
			// occur around it.
			Collections.sort(intersections);
			HashMap vertexMap = new HashMap();
			IntersectionDescription previous = null;
			int insertOffset = 0;
			IntList affectedFaces = new IntList();
			Vector3Df vertex = new Vector3Df();
			Iterator iterator = intersections.iterator();
			while (iterator.hasNext())
			{
				IntersectionDescription current = (IntersectionDescription)iterator.next();
				// A face is reported even when its crossing is only a shared vertex and nothing is
				// inserted.
				affectedFaces.addIfUnique(current.face);
				if (current.type == IntersectionUtilities.SegmentSegment3DResult.Type.SHARED_VERTEX)
					continue;
				// Recomputed here rather than taken from firstEdgeIndices, because earlier
				// insertions shift where later faces start.
				int currentFirstEdge = IC3DGeometryContainerUtils.getFirstEdgeIndex(current.face, container);
				bool onExistingVertex = false;
				// A crossing within eps of any current vertex of the face, including ones inserted
				// earlier, adds nothing.
				for (int v = 0; v < faceSizes[current.face]; v++)
				{
					vertex = IC3DGeometryContainerUtils.getVertexPosition(indices[(currentFirstEdge + v)], positions, vertex);
					if (vertex.distance(current.intersectionPos) < eps)
					{
						onExistingVertex = true;
						break;
					}
				}
				if (onExistingVertex)
					continue;
				// Index lookup tries the exact key, then any stored point within eps, then a
				// partner-face vertex within eps, and only then appends a position. Example: 12
				// floats become 15, giving index 15/3-1 = 4.
				java.lang.Integer vertexIndex = (java.lang.Integer)vertexMap.get(current.intersectionPos);
				if (vertexIndex == null)
				{
					Iterator keyIterator = vertexMap.keySet().iterator();
					while (keyIterator.hasNext())
					{
						Vector3Df key = (Vector3Df)keyIterator.next();
						if (key.distance(current.intersectionPos) < eps)
							vertexIndex = (java.lang.Integer)vertexMap.get(key);
					}
					if (vertexIndex == null)
					{
						int otherFaceFirstEdge = IC3DGeometryContainerUtils.getFirstEdgeIndex(current.otherFace, container);
						for (int v = 0; v < faceSizes[current.otherFace]; v++)
						{
							IC3DGeometryContainerUtils.getVertexPosition(indices[(otherFaceFirstEdge + v)], positions, vertex);
							if (vertex.distance(current.intersectionPos) >= eps)
								continue;
							vertexIndex = new java.lang.Integer(indices[(otherFaceFirstEdge + v)]);
							break;
						}
					}
					if (vertexIndex == null)
					{
						positions = ArrayUtilities.append(positions, current.intersectionPos.c);
						container.getVertexAttr()[0] = positions;
						vertexIndex = new java.lang.Integer(positions.Length / 3 - 1);
						vertexMap.put(current.intersectionPos, vertexIndex);
					}
				}
				// insertOffset counts vertices already inserted into this face, since each pushes
				// later positions back by one; previous changes only after an insertion. Example:
				// two crossings on edge 0 go to positions 1 and 2; one on edge 2 then goes to
				// 2+2+1 = 5, just after original vertex 2, now at 4.
				if (previous != null)
				{
					if (previous.face == current.face)
						insertOffset++;
					else
						insertOffset = 0;
				}
				// A texture coordinate is appended for every inserted corner, even when the
				// position index is reused; without texture coordinates 0 is passed.
				int texcoordIndex = 0;
				if (texcoords != null)
				{
					container.getVertexAttr()[1] = ArrayUtilities.append(texcoords, current.interpolatedTexcoord);
					texcoords = container.getVertexAttr()[1];
					texcoordIndex = texcoords.Length / 2 - 1;
				}
				IC3DGeometryContainerUtils.addIndexToFace(current.face, current.index + insertOffset + 1, -1, vertexIndex.intValue(), texcoordIndex, container);
				previous = current;
				// Local arrays are refreshed because the insertion replaced the container's
				// arrays.
				positions = container.getVertexAttr()[0];
				indices = container.getIndices()[0];
				faceSizes = container.getFaces()[0];
				texcoords = container.getVertexAttr().Length <= 1 ? null : container.getVertexAttr()[1];
				faceCount = faceSizes.Length;
			}
			return affectedFaces;
		}

		/// <summary>
		/// Builds the loop graph for the filtered faces before splitting, since the split runs on
		/// that graph; donut and notClosedFaces affect only the graph build.
		/// </summary>
		[Signature("(Lorg/renleza/lib3d2/buffers/IC3DSuperGeometryContainer;Lorg/renleza/collections/IntList;ZLorg/renleza/collections/IntList;Lorg/renleza/collections/IntList;FFLorg/renleza/collections/IntList;Ljava/util/HashMap<Ljava/lang/Integer;Lorg/renleza/collections/IntList;>;)V"), LineNumberTable(new byte[]
		   {
			   159, 120, 97, 67, 104, 110, 117
		   })]
		public static void splitCoplanar(IC3DSuperGeometryContainer container, IntList faceFilter, bool donut, IntList facesToSkip, IntList notClosedFaces, float eps, float angleTol, IntList intersectAffected, HashMap faceMapOutToIn)
		{
			int donutFlag = donut ? 1 : 0;
			MeshLoopextractWrapper wrapper = new MeshLoopextractWrapper(container);
			wrapper.buildGraphStructure(faceFilter, donutFlag != 0, notClosedFaces, eps);
			wrapper.splitColinearPolygons(faceFilter, facesToSkip, eps, angleTol, intersectAffected, faceMapOutToIn);
		}



		/// <summary>
		/// Intersects with tolerance 0.001, then splits only the touched faces with tolerance 0.1,
		/// angle tolerance 1 and no face map; the affected list serves as both filter and
		/// intersectAffected.
		/// </summary>
		[LineNumberTable(new byte[] { 159, 127, 161, 70, 145, 250, 72 })]
		public static void cleanupComplete(IC3DSuperGeometryContainer container, IntList faces, bool donut, IntList facesToSkip, IntList notClosedFaces, bool againstAll)
		{
			int againstAllFlag = againstAll ? 1 : 0;
			int donutFlag = donut ? 1 : 0;
			IntList affectedFaces = intersectEdges(container, faces, 0.001f, againstAllFlag != 0, notClosedFaces);
			splitCoplanar(container, affectedFaces, donutFlag != 0, facesToSkip, notClosedFaces, 0.1f, 1f, affectedFaces, null);
		}

		/// <summary>
		/// Same two steps as cleanupComplete, but intersectEdges gets no face list and againstAll
		/// set.
		/// </summary>
		[LineNumberTable(new byte[]
		   {
			   159, 123, 65, 67, 113, 
			   250, 72
		   })]
		public static void cleanupCompleteIntersectall(IC3DSuperGeometryContainer container, IntList faces, bool donut, IntList facesToSkip, IntList notClosedFaces)
		{
			int donutFlag = donut ? 1 : 0;
			IntList affectedFaces = intersectEdges(container, null, 0.001f, true, notClosedFaces);
			splitCoplanar(container, affectedFaces, donutFlag != 0, facesToSkip, notClosedFaces, 0.1f, 1f, affectedFaces, null);
		}

		[LineNumberTable(18)]
		public AdvancedCleanup()
		{
		}

		/// <summary>
		/// One crossing as seen from one face: face owns the edge, otherFace is the partner, and
		/// index is the edge number within face.
		/// </summary>
		[InnerClass(null, Modifiers.Public | Modifiers.Static), Modifiers(Modifiers.Super, true), Signature("Ljava/lang/Object;Ljava/lang/Comparable<Lcom/procedural/ceshape/AdvancedCleanup$IntersectionDescription;>;"), Implements(new string[] { "java.lang.Comparable" })]
		internal class IntersectionDescription : java.lang.Object, java.lang.Comparable
		{
			public int face;
			public int otherFace;
			public int index;
			internal Vector3Df intersectionPos;
			public float lineStartPositionDist;
			internal IntersectionUtilities.SegmentSegment3DResult.Type type;
			public float[] interpolatedTexcoord;

			// Orders by face, then edge number, then distance from the edge start; the reference
			// check on intersectionPos is reached only when face and edge match.
			[LineNumberTable(new byte[] { 159, 131, 98, 111, 148, 111, 148, 111, 131 }), MethodImpl(MethodImplOptions.NoInlining)]
			public virtual int compareTo(IntersectionDescription o)
			{
				if (this.face != o.face)
					return this.face >= o.face ? 1 : -1;
				if (this.index != o.index)
					return this.index >= o.index ? 1 : -1;
				if (o.intersectionPos == this.intersectionPos)
					return 0;
				return java.lang.Float.compare(this.lineStartPositionDist, o.lineStartPositionDist);
			}

			[LineNumberTable(new byte[] { 159, 134, 130, 105, 104, 104, 104, 105, 106, 105 }), MethodImpl(MethodImplOptions.NoInlining)]
			public IntersectionDescription(int face, int otherFace, int index, Vector3Df intersectionPos, float lineStartPositionDist, IntersectionUtilities.SegmentSegment3DResult.Type type)
			{
				this.face = face;
				this.otherFace = otherFace;
				this.index = index;
				this.intersectionPos = intersectionPos;
				this.lineStartPositionDist = lineStartPositionDist;
				this.type = type;
			}

			[LineNumberTable(58)]
			public virtual IntersectionUtilities.SegmentSegment3DResult.Type getType()
			{
				return type;
			}

			// Bridge for untyped Comparable and IComparable calls; an argument of another type
			// fails the cast.
			[Modifiers(Modifiers.Bridge | Modifiers.Synthetic | Modifiers.Public), LineNumberTable(19), MethodImpl(MethodImplOptions.NoInlining)]
			public virtual int compareTo(object obj)
			{
				return compareTo((IntersectionDescription)obj);
			}
			int IComparable.CompareTo(object obj) => compareTo(obj);
		}

	}

}
