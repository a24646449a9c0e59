using com.esri.tool.@internal;
using org.renleza.collections;
using org.renleza.lib3d2.buffers;
using org.renleza.math;
using org.renleza.ui.hid;

namespace org.renleza.lib3d2.snapper
{
	/// <summary>
	/// The snapper of the sketch and push-pull tools: snapping itself (to vertices, edges, faces,
	/// guides, with its gizmos) is done by the editor's snapper, whose results this one hands on;
	/// it adds the faces that two snap results have in common.
	/// It repeats 015's com.esri.lib3d.snapper.PushPullSnapper in com's types; that class can't move
	/// down here: it derives from 015's own snapper and works on 015's editor state and geometry.
	/// </summary>
	public class PushPullSnapper : Snapper
	{
		private readonly CESnapper snapper;
		private IToolOptions options;

		public PushPullSnapper(Editor3DState ctx) : base(ctx)
		{
			snapper = new CESnapper(ctx);
		}

		public override bool snap(float x, float y, SnapTargets st, IToolOptions options)
		{
			return snap(x, y, null, null, float.NaN, st, options);
		}

		public override bool snap(float x, float y, Vector3Df snapPositionFilter, Vector3Df preserveLengthOrigin, float preserveLength, SnapTargets st, IToolOptions options)
		{
			this.options = options;
			snapper.setSnapAngle(snapAngle * 180.0 / System.Math.PI);
			bool snapped = snapper.snap(x, y, snapPositionFilter, preserveLengthOrigin, preserveLength, st, options);
			orderedSnapResults.clear();
			orderedSnapResults.addAll(snapper.getSnapResults());
			return snapped;
		}

		public override void unsnap()
		{
			snapper.unsnap();
			orderedSnapResults.clear();
			clearSnapFeatures();
		}

		protected internal override IToolOptions getOptions()
		{
			return options;
		}

		public override void createSnappingFeatures(java.util.Set faces, java.util.List firstSnappedEdges, Vector3Df firstSnappedPosition, Vector3Df currentPoint, Vector3Df drawingPlaneNormal)
		{
			snapper.createSnappingFeatures(faces, firstSnappedEdges, firstSnappedPosition, currentPoint, drawingPlaneNormal);
		}

		public override void toggleAdHocGuide()
		{
			snapper.toggleAdHocGuide();
		}

		public override void findAdHocGuideCandidate(float x, float y, SnapTargets snapTargets, IToolOptions options)
		{
			snapper.findAdHocGuideCandidate(x, y, snapTargets, options);
		}

		public override java.util.List getAdhocGuides()
		{
			return snapper.getAdhocGuides();
		}

		public override void updateEdgeUIHack(Vector3Df point, Vector3Df direction)
		{
			snapper.updateEdgeUIHack(point, direction);
		}

		public override void dispose()
		{
			snapper.dispose();
			base.dispose();
		}

		/// <summary>
		/// The indices of the faces that hold both the first snap component (an edge, vertex or
		/// face; at most one is set) and the second, when both lie on one shape.
		/// </summary>
		public static IntList findCommonFaces(C3DBufferGeometry.Edge edge1, C3DBufferGeometry.Vertex vertex1, C3DBufferGeometry.Face face1, C3DBufferGeometry.Edge edge2, C3DBufferGeometry.Vertex vertex2, C3DBufferGeometry.Face face2)
		{
			IntList result = new IntList();
			IntList first = facesOf(edge1, vertex1, face1);
			IntList second = facesOf(edge2, vertex2, face2);
			C3DBufferGeometry.Component c1 = (C3DBufferGeometry.Component)edge1 ?? (C3DBufferGeometry.Component)vertex1 ?? face1;
			C3DBufferGeometry.Component c2 = (C3DBufferGeometry.Component)edge2 ?? (C3DBufferGeometry.Component)vertex2 ?? face2;
			if (c1 == null || c2 == null || c1.getContainer() != c2.getContainer())
			{
				return result;
			}
			for (int i = 0; i < first.size(); i++)
			{
				if (second.contains(first.get(i))) result.addIfUnique(first.get(i));
			}
			return result;
		}

		private static IntList facesOf(C3DBufferGeometry.Edge edge, C3DBufferGeometry.Vertex vertex, C3DBufferGeometry.Face face)
		{
			IntList faces = new IntList();
			if (face != null)
			{
				faces.add(face.getIndex());
			}
			else if (edge != null)
			{
				for (java.util.Iterator i = C3DBufferGeometry.findFacesFromEdge(edge.getGeometry(), edge).iterator(); i.hasNext();)
				{
					faces.addIfUnique(((C3DBufferGeometry.Face)i.next()).getIndex());
				}
			}
			else if (vertex != null)
			{
				for (java.util.Iterator i = C3DBufferGeometry.findFacesFromVertex(vertex.getGeometry(), vertex).iterator(); i.hasNext();)
				{
					faces.addIfUnique(((C3DBufferGeometry.Face)i.next()).getIndex());
				}
			}
			return faces;
		}
	}
}
