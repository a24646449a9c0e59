/*
 * Gathers geometry near the cursor and turns it into snapping aids for a drawing tool. Faces come
 * from the edited shape plus snapped faces lying nearly parallel to the drawing plane. Edges come
 * from snapped edges plus every edge touching a snapped vertex. createFeaturesForSnapper then
 * turns both into angled, extension, parallel and ninety-degree features, which it appends to the
 * caller's collection. The methods keep no state, so a caller typically gathers faces and edges
 * first and then passes them to createFeaturesForSnapper.
 */
using System;
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using org.renleza.lib3d2.snapper;
using java.lang;
using java.lang;
using java.util;
using org.renleza.lib3d2.buffers;
using org.renleza.lib3d2.buffers;
using org.renleza.math;
using com.procedural.cemodel;
using com.esri.tool.@internal;
using org.renleza.lib3d2.buffers;

namespace com.procedural.ceshape.mouse
{
	[Modifiers(Modifiers.Super, true)]
	internal class DrawingToolsUtils : java.lang.Object
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 136, 162, 103, 109, 152, 112, 104, 124, 126,
			105, 163
		})]
		[Signature("(Lcom/procedural/cemodel/IShape;Ljava/util/List<Lorg/renleza/lib3d2/snapper/SnapResult;>;Lorg/renleza/math/Vector3Df;)Ljava/util/Set<Lorg/renleza/lib3d2/buffers/C3DBufferGeometry$Face;>;")]
		public static Set getFacesForSnapFeatures(IShape geometry, List snapResults, Vector3Df planeNormal)
		{
			// A set is used so a face that is both part of the shape and among the snapped faces
			// is added only once.
			HashSet hashSet = new HashSet();
			if (geometry != null && geometry.getFaceCount() > 0)
			{
				hashSet.addAll((Collection)Arrays.asList((object[])geometry.getComponents().getFaces()));
			}
			if (snapResults != null && snapResults.size() > 0)
			{
				Set allIndirectlySnappedFaces = CESnapper.getAllIndirectlySnappedFaces(snapResults);
				Iterator iterator = allIndirectlySnappedFaces.iterator();
				while (true)
				{
					if (!iterator.hasNext())
					{
						break;
					}
					C3DBufferGeometry.Face face = (C3DBufferGeometry.Face)iterator.next();
					// The sign of the dot product is dropped, so faces whose normal points either
					// way count. For unit normals, 0.9 keeps faces within about 25.8 degrees of
					// planeNormal, since acos(0.9) is about 25.84 degrees.
					if (java.lang.Math.abs((double)face.getNormal().dot(planeNormal)) > 0.9)
					{
						hashSet.add((object)face);
					}
				}
			}
			return hashSet;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 131, 66, 99, 115, 105, 136, 127, 1, 114,
			127, 2, 107, 42, 131, 134, 168
		})]
		[Signature("(Ljava/util/List<Lorg/renleza/lib3d2/snapper/SnapResult;>;)Ljava/util/List<Lorg/renleza/lib3d2/buffers/C3DBufferGeometry$Edge;>;")]
		public static List getEdgesForSnapFeatures(List snapResults)
		{
			// Null or empty snapResults yields null rather than an empty list.
			// createFeaturesForSnapper skips its edge pass when edges is null.
			ArrayList result = null;
			if (snapResults != null && snapResults.size() > 0)
			{
				List list = Snapper.getAllSnappedEdgeComponents(snapResults, false);
				List allSnappedVertexComponents = CESnapper.getAllSnappedVertexComponents(snapResults);
				Iterator iterator = allSnappedVertexComponents.iterator();
				while (true)
				{
					if (!iterator.hasNext())
					{
						break;
					}
					C3DBufferGeometry.Vertex vertex = (C3DBufferGeometry.Vertex)iterator.next();
					Set set = ShapeOperationsUtils.findEdgesFromVertex(vertex.getGeometry(), vertex, false);
					Iterator iterator2 = set.iterator();
					while (true)
					{
						if (!iterator2.hasNext())
						{
							break;
						}
						C3DBufferGeometry.Edge edge = (C3DBufferGeometry.Edge)iterator2.next();
						// The linear contains check keeps the list free of duplicates when an edge
						// is both snapped directly and reached from a snapped vertex.
						if (!list.contains((object)edge))
						{
							list.add((object)edge);
						}
					}
				}
				// The result is copied into a new list, so later changes to it do not touch the
				// list returned by the snapper.
				result = new ArrayList(list);
			}
			return result;
		}

		[LineNumberTable(new byte[]
		{
			159, 125, 66, 127, 0, 168, 125, 104, 106, 100,
			118, 150, 111, 111, 146, 118, 118, 210, 127, 1,
			112, 127, 3, 238, 61, 236, 69, 166, 104, 127,
			1, 142
		})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		[Signature("(Lcom/esri/tool/internal/Editor3DState;Ljava/util/Collection<Lorg/renleza/lib3d2/snapper/SnapFeature;>;Ljava/util/Set<Lorg/renleza/lib3d2/buffers/C3DBufferGeometry$Face;>;Ljava/util/List<Lorg/renleza/lib3d2/buffers/C3DBufferGeometry$Edge;>;Lorg/renleza/math/Vector3Df;Lorg/renleza/math/Vector3Df;Lorg/renleza/math/Vector3Df;D)V")]
		public static void createFeaturesForSnapper(Editor3DState ctx, Collection features, Set faces, List edges, Vector3Df planeNormal, Vector3Df firstPos, Vector3Df currentPos, double snapAngle)
		{
			Iterator iterator = faces.iterator();
			while (true)
			{
				if (!iterator.hasNext())
				{
					break;
				}
				C3DBufferGeometry.Face face = (C3DBufferGeometry.Face)iterator.next();
				ArrayList verticesList = face.getVerticesList();
				// An open polyline with at least two vertices gets an angled snap at each end. The
				// start uses vertices 0 and 1, and the end uses the last and second-to-last
				// vertices.
				if (!face.getGeometry().getIsClosedPolygon() && verticesList.size() >= 2)
				{
					Vector3Df normal = face.getNormal();
					// A face with exactly two vertices is a single segment, so the caller's plane
					// normal is used instead of the face's own normal.
					if (verticesList.size() <= 2)
					{
						normal = planeNormal;
					}
					// If the normal is null or nearly zero length, +Y is used so the angled snaps
					// still have a valid axis.
					if (normal == null || (double)normal.length() < 0.01)
					{
						normal = new Vector3Df(0f, 1f, 0f);
					}
					Vector3Df vector3Df = (Vector3Df)verticesList.get(0);
					Vector3Df vector3Df2 = (Vector3Df)verticesList.get(1);
					Snapper.addAngled(features, vector3Df, vector3Df, vector3Df2, normal, ctx, snapAngle);
					vector3Df = (Vector3Df)verticesList.get(verticesList.size() - 1);
					vector3Df2 = (Vector3Df)verticesList.get(verticesList.size() - 2);
					Snapper.addAngled(features, vector3Df, vector3Df, vector3Df2, normal, ctx, snapAngle);
				}
				int i = 0;
				// Closed polygons also include the wrap-around segment through the modulo, while
				// open ones stop one short. For example, four closed vertices give 0-1, 1-2, 2-3
				// and 3-0, while four open vertices give only the first three.
				while (i < verticesList.size() - (face.getGeometry().getIsClosedPolygon() ? 0 : 1))
				{
					Vector3Df o = (Vector3Df)verticesList.get(i);
					Vector3Df o2 = (Vector3Df)verticesList.get((i + 1) % verticesList.size());
					Snapper.addExtensionLineAndParallel(features, currentPos, o, o2, ctx);
					i++;
				}
			}
			// Ninety-degree snaps need a start point, so without firstPos or edges only the
			// face-based features are added.
			if (edges == null || firstPos == null)
			{
				return;
			}
			Iterator iterator2 = edges.iterator();
			while (iterator2.hasNext())
			{
				C3DBufferGeometry.Edge edge = (C3DBufferGeometry.Edge)iterator2.next();
				Snapper.addNinetyDegree(features, firstPos, edge, ctx);
			}
		}

		[Signature("(Ljava/util/List<Lorg/renleza/math/Vector3Df;>;Lorg/renleza/lib3d2/buffers/C3DBufferGeometry$Face;Z)Z")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 116, 97, 67
		})]
		public static bool isPolylineInsideFaceCapped(List polyline, C3DBufferGeometry.Face f, bool allowOnEdge)
		{
			int allowOnEdge2 = allowOnEdge ? 1 : 0;
			// Delegates to the containment test with the face's vertices and normal and a fixed
			// tolerance of 0.001.
			return IC3DGeometryContainerUtils.isPolylineInsideFace(polyline, f.getVerticesList(), f.getNormal(), allowOnEdge2 != 0, 0.001f);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[LineNumberTable(24)]
		public DrawingToolsUtils()
		{
		}
	}
}
