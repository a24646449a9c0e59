/*
 * Static helpers for editor shapes and buffer geometry: they detect shapes named with the
 * GENERATED marker, map generated tool shapes back to their source faces, re-apply default UV
 * mapping to those faces, and find faces that two snap results share. Face lookup goes through
 * getFaceIdx, which findCommonFaces calls once per side before intersecting the two lists.
 * findSnapResultCommonFaces runs that intersection over every pair of snap results. The static
 * constructor fills DEFAULT_UVPARAMS, which expandPRTMaterials reads. The edge and face scans read
 * only the first entry of the container's face-size and index arrays.
 */
using com.esri.texture.preparation.texturing;
using com.esri.tool;
using com.esri.tool.@internal;
using com.procedural.cemodel;
using java.util;
using org.renleza.collections;
using org.renleza.lib3d2;
using org.renleza.lib3d2.buffers;
using org.renleza.lib3d2.snapper;

namespace com.procedural.ceshape
{
	internal sealed class ShapeOperationsUtils : java.lang.Object
	{
		/// <summary>
		/// Built once in the static constructor from a fresh UVMapperParams plus the default
		/// multipatch material id; expandPRTMaterials uses both it and its worldBounds.
		/// </summary>
		private static com.esri.tool.UVMapperParams DEFAULT_UVPARAMS;

		/// <summary>
		/// Exact name that isGenerated compares against.
		/// </summary>
		public const string GENERATED = "tmp";

		static ShapeOperationsUtils()
		{
			com.esri.tool.UVMapperParams uVMapperParams = new com.esri.tool.UVMapperParams();
			string materialId = MultipatchMaterial.getDefaultMaterial().getMaterialId();
			ShapeOperationsUtils.DEFAULT_UVPARAMS = new com.esri.tool.UVMapperParams(uVMapperParams, materialId, false, true);
		}

		/// <summary>
		/// True only for a Shape, or an IComponent whose shape, has a name equal to GENERATED; null
		/// or any other type gives false, since the type tests fail.
		/// </summary>
		public static bool isGenerated(IC3DIntersectableObject g)
		{
			bool result;
			if (g is com.esri.tool.Shape)
			{
				result = java.lang.String.instancehelper_equals(((com.esri.tool.Shape)(object)g).getName(), GENERATED);
			}
			else if (g is IComponent)
			{
				result = java.lang.String.instancehelper_equals(((IComponent)(object)g).getShape().getName(), GENERATED);
			}
			else
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// A generated ToolShape, or a face whose container is generated, is replaced by its source
		/// face, which may itself be null; anything else is returned unchanged.
		/// </summary>
		public static IC3DIntersectableObject resolve(IC3DIntersectableObject result)
		{
			object resolved = result;
			if (resolved is ToolShape && ShapeOperationsUtils.isGenerated((ToolShape)resolved))
			{
				resolved = ((ToolShape)resolved).getSourceFace();
			}
			else if (resolved is C3DBufferGeometry.Face && ShapeOperationsUtils.isGenerated(((C3DBufferGeometry.Face)resolved).getContainer()))
			{
				resolved = ((ToolShape)(object)((C3DBufferGeometry.Face)resolved).getContainer()).getSourceFace();
			}
			return (resolved == null) ? null : (IC3DIntersectableObject)resolved;
		}

		/// <summary>
		/// If the lead shape is generated, the first non-generated shape in iteration order becomes
		/// the lead; if all are generated, the original lead is kept.
		/// </summary>
		public static IShape expandPRTMaterials(Editor3DState est, IShape leadShape, Collection shapes)
		{
			if (leadShape != null && ShapeOperationsUtils.isGenerated(leadShape))
			{
				Iterator iterator = shapes.iterator();
				while (iterator.hasNext())
				{
					IShape shape = (IShape)iterator.next();
					if (!ShapeOperationsUtils.isGenerated(shape))
					{
						leadShape = shape;
						break;
					}
				}
			}
			// Identity set, so a source face shared by several tool shapes is written only once.
			IdentityHashSet identityHashSet = new IdentityHashSet();
			Iterator iterator2 = shapes.iterator();
			while (iterator2.hasNext())
			{
				IShape shape2 = (IShape)iterator2.next();
				if (shape2 is ToolShape)
				{
					ToolShape toolShape = (ToolShape)shape2;
					C3DBufferGeometry.Face sourceFace = toolShape.getSourceFace();
					if (sourceFace != null)
					{
						((java.util.Set)identityHashSet).add(sourceFace);
						// Unlinking here means a later resolve on this shape yields null rather
						// than the face.
						toolShape.setSourceFace(null);
					}
				}
			}
			// The UV writer runs only when at least one source face was collected.
			if (!((java.util.Set)identityHashSet).isEmpty())
			{
				UVWriter uVWriter = new UVWriter(est, (Collection)identityHashSet);
				uVWriter.setGeorefBounds(ShapeOperationsUtils.DEFAULT_UVPARAMS.worldBounds);
				uVWriter.assignSelection(ShapeOperationsUtils.DEFAULT_UVPARAMS, false);
			}
			return leadShape;
		}

		public static void setSelectionIgnore(java.util.Set shapes, IShape leadShape)
		{
		}

		/// <summary>
		/// Intersects the face lists of two sides, each optionally extended by its own face. For
		/// example, side one {2,5} plus f1 index 7 gives {2,5,7}; side two {5,7} gives the result
		/// {5,7}, in side one's order, without duplicates.
		/// </summary>
		public static IntList findCommonFaces(C3DBufferGeometry.Edge edge1, C3DBufferGeometry.Vertex vertex1, C3DBufferGeometry.Face f1, C3DBufferGeometry.Edge edge2, C3DBufferGeometry.Vertex vertex2, C3DBufferGeometry.Face f2)
		{
			IntList faceIdx = ShapeOperationsUtils.getFaceIdx(edge1, vertex1);
			IntList faceIdx2 = ShapeOperationsUtils.getFaceIdx(edge2, vertex2);
			if (f1 != null)
			{
				faceIdx.addIfUnique(f1.getIndex());
			}
			if (f2 != null)
			{
				faceIdx2.addIfUnique(f2.getIndex());
			}
			IntList intList = new IntList();
			for (int i = 0; i < faceIdx.size(); i++)
			{
				for (int j = 0; j < faceIdx2.size(); j++)
				{
					if (faceIdx.get(i) == faceIdx2.get(j))
					{
						intList.addIfUnique(faceIdx.get(i));
					}
				}
			}
			return intList;
		}

		/// <summary>
		/// An edge takes priority over a vertex; with both null the list is empty.
		/// </summary>
		public static IntList getFaceIdx(C3DBufferGeometry.Edge edge, C3DBufferGeometry.Vertex vertex)
		{
			IntList intList = new IntList();
			C3DBufferGeometry geometry = null;
			if (edge != null)
			{
				intList.addAll(C3DBufferGeometry.findFacesFromEdge(edge.getGeometry(), edge.getVertexIndex(0), edge.getVertexIndex(1)));
			}
			else if (vertex != null)
			{
				geometry = vertex.getGeometry();
				int[] indices = geometry.getContainer().getIndices()[0];
				int[] faceSizes = geometry.getContainer().getFaces()[0];
				int vertexIndex = vertex.getIndex();
				int offset = 0;
				int face = 0;
				// Face sizes give each face's corner count and the indices are stored flat, so the
				// offset moves straight through. With sizes {3,4}, face 0 covers indices 0 to 2
				// and face 1 covers 3 to 6.
				while (face < faceSizes.Length)
				{
					int end = offset + faceSizes[face];
					while (offset < end)
					{
						// A face that uses the vertex at two corners is added twice.
						if (vertexIndex == indices[offset])
						{
							intList.add(face);
						}
						offset++;
					}
					face++;
				}
			}
			return intList;
		}

		/// <summary>
		/// Compares every snap in sr1 with every snap in sr2. Each non-negative face index is
		/// reported once, with the first pair that produced it.
		/// </summary>
		public static java.util.List findSnapResultCommonFaces(java.util.List sr1, java.util.List sr2)
		{
			ArrayList arrayList = new ArrayList();
			IntList intList = new IntList();
			Iterator iterator = sr1.iterator();
			while (iterator.hasNext())
			{
				SnapResult snap1 = (SnapResult)iterator.next();
				Iterator iterator2 = sr2.iterator();
				while (iterator2.hasNext())
				{
					SnapResult snap2 = (SnapResult)iterator2.next();
					IntList intList2 = ShapeOperationsUtils.findCommonFaces(snap1.getSnapEdgeComponent(), snap1.getSnapVertexComponent(), snap1.getSnapFaceComponent(), snap2.getSnapEdgeComponent(), snap2.getSnapVertexComponent(), snap2.getSnapFaceComponent());
					for (int i = 0; i < intList2.size(); i++)
					{
						int faceIdx = intList2.get(i);
						if (!intList.contains(faceIdx) && faceIdx >= 0)
						{
							intList.add(faceIdx);
							ShapeOperationsUtils.FindCommonFacesResult findCommonFacesResult = new ShapeOperationsUtils.FindCommonFacesResult();
							findCommonFacesResult.faceIdx = faceIdx;
							findCommonFacesResult.s1 = snap1;
							findCommonFacesResult.s2 = snap2;
							((java.util.List)arrayList).add(findCommonFacesResult);
						}
					}
				}
			}
			return arrayList;
		}

		/// <summary>
		/// Returns the first shared face in the order built by findCommonFaces, or -1 when none is
		/// shared.
		/// </summary>
		public static int findCommonFace(C3DBufferGeometry.Edge edge1, C3DBufferGeometry.Vertex vertex1, C3DBufferGeometry.Face f1, C3DBufferGeometry.Edge edge2, C3DBufferGeometry.Vertex vertex2, C3DBufferGeometry.Face f2)
		{
			IntList intList = ShapeOperationsUtils.findCommonFaces(edge1, vertex1, f1, edge2, vertex2, f2);
			int result;
			if (intList.size() > 0)
			{
				result = intList.get(0);
			}
			else
			{
				result = -1;
			}
			return result;
		}

		/// <summary>
		/// Returns the first face found for the edge or vertex, or -1 when there is none.
		/// </summary>
		public static int getFirstFaceIdx(C3DBufferGeometry.Edge edge, C3DBufferGeometry.Vertex vertex)
		{
			IntList faceIdx = ShapeOperationsUtils.getFaceIdx(edge, vertex);
			int result;
			if (faceIdx.size() > 0)
			{
				result = faceIdx.get(0);
			}
			else
			{
				result = -1;
			}
			return result;
		}

		/// <summary>
		/// Walks faces and their corners in order and returns the first edge that starts at v.
		/// Edges that only end at v are not matched, and null means no edge starts there.
		/// </summary>
		public static C3DBufferGeometry.Edge findEdgeFromVertex(C3DBufferGeometry shape, C3DBufferGeometry.Vertex v)
		{
			int[] faceSizes = shape.getContainer().getFaces()[0];
			for (int i = 0; i < faceSizes.Length; i++)
			{
				for (int j = 0; j < faceSizes[i]; j++)
				{
					C3DBufferGeometry.Edge edge = shape.getEdge(i, j);
					if (edge.getVertexIndex(0) == v.getIndex())
					{
						return edge;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Unlike findEdgeFromVertex, this matches edges at either end; when noDegenerates is set,
		/// degenerate edges are skipped before the test.
		/// </summary>
		public static java.util.Set findEdgesFromVertex(C3DBufferGeometry shape, C3DBufferGeometry.Vertex v, bool noDegenerates)
		{
			IdentityHashSet identityHashSet = new IdentityHashSet();
			for (int i = 0; i < shape.getFaceCount(); i++)
			{
				for (int j = 0; j < shape.getContainer().getFaces()[0][i]; j++)
				{
					C3DBufferGeometry.Edge edge = shape.getEdge(i, j);
					if (noDegenerates && edge.isDegenerate())
					{
						continue;
					}
					if (edge.getVertexIndex(0) == v.getIndex() || edge.getVertexIndex(1) == v.getIndex())
					{
						((java.util.Set)identityHashSet).add(edge);
					}
				}
			}
			return identityHashSet;
		}

		/// <summary>
		/// Records one shared face index and the two snap results whose components led to it.
		/// </summary>
		internal class FindCommonFacesResult : java.lang.Object
		{
			public SnapResult s1;

			public SnapResult s2;

			public int faceIdx;
		}
	}
}
