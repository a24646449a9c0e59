using com.esri.tool.@internal;
using com.procedural.cemodel;
using org.renleza.collections;
using org.renleza.lib3d2;
using org.renleza.lib3d2.buffers;
using org.renleza.lib3d2.snapper;
using org.renleza.lib3d2.ui.tools;
using org.renleza.math;
using org.renleza.ui.hid;
using Component = org.renleza.lib3d2.buffers.C3DBufferGeometry.Component;
using Cursor = com.procedural.ceui.tools.IToolCallback.Cursor;
using Edge = org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge;
using Face = org.renleza.lib3d2.buffers.C3DBufferGeometry.Face;
using Style = org.renleza.lib3d2.ui.tools.IToolCallback.Style;
using Vertex = org.renleza.lib3d2.buffers.C3DBufferGeometry.Vertex;

namespace com.procedural.ceshape.mouse
{
	/// <summary>
	/// The push-pull handle on a face, edge or vertex of a shape. On a press it offers axes to pull
	/// along (the face normal, up, the horizontal; for an edge, along each of its faces and their
	/// average; for a vertex, the three world axes), each drawn as a gizmo line; the drag picks the
	/// axis nearest to the view ray and extrudes the component along it, snapping to the distances
	/// at which the axis passes the shape's other vertices. The release commits the push-pull.
	/// It repeats 015's com.esri.tool.PushPullHandle in com's types; that class can't move down here:
	/// it is a WPF handle on 015's own handle base, editor state and geometry components.
	/// </summary>
	public class PushPullHandle : org.renleza.lib3d2.ui3d.UI3DAbstractHandle
	{
		/// <summary>Scratch vectors of a drag; element 4 holds the offset from the start.</summary>
		public static readonly Vector3Df[] tmpVecsDrag = { new Vector3Df(), new Vector3Df(), new Vector3Df(), new Vector3Df(), new Vector3Df(), new Vector3Df() };

		/// <summary>Share of the viewport width that the axis gizmos span.</summary>
		private const float LINE_LENGTH_FACTOR = 0.18f;
		/// <summary>Distance added to a snapped length, so the pulled face doesn't coincide with the snap target.</summary>
		private const float SNAP_OFFSET = 0.001f;
		/// <summary>Angle in degrees below which neighbour faces count as coplanar in the push-pull.</summary>
		private const float THRESHOLD = 70f;

		protected internal Editor3DState est;
		protected internal Vector3Df position = new Vector3Df();
		protected internal Vector3Df positionStart = new Vector3Df();
		internal Vector3Df normalAvg = new Vector3Df();
		internal Vector3Df normal1;
		internal Vector3Df normal2;
		internal readonly Component startComponent;
		internal readonly Component previousComponent;
		internal Component currentComponent;
		internal readonly C3DBufferGeometry shape;
		internal readonly int startIndex;
		internal java.util.List axes = new java.util.ArrayList();
		internal AxisDescriptor currentAxis;
		internal AxisDescriptor prevAxis;
		internal bool dragEnded;
		internal bool snapped;
		internal readonly int handleUiRoot;
		internal int snapLine;
		internal int renderNodeHandle;
		private readonly int edgeHighlightRoot;
		private readonly IntList edgeHighlightLines = new IntList();
		private int forcedAxis = -1;
		private IPushPullState extrudeState;
		private readonly PushPullState.Connectivity initialConnectivity;

		public PushPullHandle(Editor3DState est, Vector3Df pos, Vector3Df normalAvg, Vector3Df normal1, Vector3Df normal2, Component startComponent, C3DBufferGeometry shape, Component previousComponent)
			: base(null)
		{
			this.est = est;
			handleUiRoot = est.createNode();
			edgeHighlightRoot = est.createNode();
			position.set(pos);
			positionStart.set(pos);
			if (normalAvg != null) this.normalAvg.set(normalAvg);
			this.normal1 = normal1;
			this.normal2 = normal2;
			this.startComponent = startComponent;
			this.previousComponent = previousComponent;
			this.shape = shape;
			currentComponent = startComponent;
			initialConnectivity = new PushPullState.Connectivity(shape.getComponents());
			// Edges are addressed by absolute index, faces and vertices by their index.
			startIndex = componentIndex(startComponent);
		}

		private static int componentIndex(Component c)
		{
			return c is Edge e ? e.getAbsoluteIndex() : c != null ? c.getIndex() : -1;
		}

		internal static PushPullState.ObjectType getObjectType(Component c)
		{
			if (c is Edge) return PushPullState.ObjectType.EDGE;
			if (c is Vertex) return PushPullState.ObjectType.VERTEX;
			return PushPullState.ObjectType.FACE;
		}

		private static bool shouldForceFaces(IToolOptions options) => options.isAlternative2();

		public virtual Vector3Df getPosition() => position;

		public virtual Component getCurrentComponent() => currentComponent;

		public virtual void clearCurrentComponent()
		{
			currentComponent = null;
		}

		/// <summary>The handle's world size at its position for a size given in pixels.</summary>
		public virtual float getScale(float handleSize, float[] at)
		{
			return est.mapViewportToRenderScale(new Vector3Df(at), handleSize);
		}

		public override float intersects(int x, int y, float nearest)
		{
			Vector3Df screen = est.taldaFenViewport(position);
			if (screen == null || screen.distance(x, y, screen.c[2]) >= est.getHandleSize() * 0.5f)
			{
				return float.MaxValue;
			}
			Vector3Df origin = new Vector3Df();
			Vector3Df dir = new Vector3Df();
			est.getViewRay(x, y, origin, dir);
			return position.sub(origin).cross(dir.normalize()).length();
		}

		public override int createRenderNodeHandle()
		{
			int handleShape = est.createHandle(position, est.getHandleSize());
			renderNodeHandle = est.createNode(handleShape, handleUiRoot, edgeHighlightRoot);
			return renderNodeHandle;
		}

		public override int getRenderNode() => renderNodeHandle;

		private IPushPullState createPushPullState(IToolOptions options, bool highThreshold, int snapIdx)
		{
			IShape container = (IShape)startComponent.getContainer();
			IntList selectedFaces = new IntList();
			for (java.util.Iterator i = est.getSelection().iterator(); i.hasNext();)
			{
				if (i.next() is Face f && f.getContainer() == container) selectedFaces.add(f.getIndex());
			}
			IPushPullState state = new PushPullState(est, container, getObjectType(startComponent), startIndex, highThreshold ? THRESHOLD : 1f, shouldForceFaces(options), getObjectType(previousComponent), componentIndex(previousComponent), selectedFaces, snapIdx, false, true, false, initialConnectivity);
			state.setReverseInitialFaces(true);
			return state;
		}

		public override void begin(int x, int y, IToolOptions options)
		{
			if (dragEnded) return;
			currentComponent = startComponent;
			prevAxis = null;
			forcedAxis = -1;
			positionStart.set(position);
			shape.setIsClosedPolygon(true);
			initUIlines();
			float dist = pickAxis(options, x, y);
			if (axes.isEmpty() || currentAxis == null) return;
			if (!ShapeOperationsUtils.isGenerated((IC3DIntersectableObject)startComponent.getContainer()))
			{
				extrudeState = createPushPullState(options, currentAxis.highTreshhold, -1);
				extrudeState.extrude(currentAxis.dir.mul(dist));
				extrudeState.dodo();
				toolCursorInfo(positionStart, Vector3Df.ZERO, 0f, IToolCallback.ToolState.BEGIN);
			}
			est.setHoverObject(currentComponent, -1, -1);
			snapped = false;
		}

		public override void drag(int x, int y, IToolOptions options)
		{
			if (dragEnded) return;
			snapped = false;
			float dist = pickAxis(options, x, y);
			est.removeChild(handleUiRoot, snapLine);
			extrude(options, currentAxis, dist, true);
			initEdgeHighlightLines();
			prevAxis = currentAxis;
		}

		public override void end(int x, int y, IToolOptions options)
		{
			if (dragEnded) return;
			dragEnded = true;
			removeUILines();
			if (extrudeState != null)
			{
				// The state was done while dragging; it is undone and committed, which does it again
				// as one step of the history.
				est.undo((IShapeOperationState)extrudeState);
				est.commit((IShapeOperationState)extrudeState);
			}
			est.setCursor(Cursor.HANDLE);
			toolCursorInfo(positionStart, position.sub(positionStart), 0f, IToolCallback.ToolState.END);
			extrudeState = null;
		}

		/// <summary>Pulls to a typed length along the last axis (the normal axis before any drag).</summary>
		public virtual void setLength(IToolOptions options, float length)
		{
			AxisDescriptor axis = prevAxis;
			if (axis == null)
			{
				initUIlines();
				axis = currentAxis = axes.isEmpty() ? null : (AxisDescriptor)axes.get(0);
			}
			extrude(options, axis, length, false);
		}

		public virtual void cancel()
		{
			dragEnded = true;
			if (extrudeState != null)
			{
				est.undo((IShapeOperationState)extrudeState);
				extrudeState = null;
			}
			removeUILines();
		}

		protected internal virtual void toolCursorInfo(Vector3Df position, Vector3Df displacement, float relAngleDeg, IToolCallback.ToolState state)
		{
			est.toolCursorInfo(position, displacement, relAngleDeg, state);
		}

		private void set(int line, Vector3Df p0, Vector3Df p1)
		{
			est.setPoints(line, p0.c[0], p0.c[1], p0.c[2], p1.c[0], p1.c[1], p1.c[2]);
		}

		private void removeUILines()
		{
			for (int i = 0; i < axes.size(); i++)
			{
				AxisDescriptor ad = (AxisDescriptor)axes.get(i);
				est.removeChild(handleUiRoot, ad.line);
				est.dispose(ad.line, false);
			}
			axes.clear();
			if (snapLine != 0)
			{
				est.removeChild(handleUiRoot, snapLine);
				est.dispose(snapLine, false);
				snapLine = 0;
			}
			clearEdgeHighlightLines();
		}

		private void clearEdgeHighlightLines()
		{
			for (int i = 0; i < edgeHighlightLines.size(); i++)
			{
				est.removeChild(edgeHighlightRoot, edgeHighlightLines.get(i));
			}
			edgeHighlightLines.clear();
		}

		/// <summary>Highlights the start edge while it is pulled along a face.</summary>
		public virtual void initEdgeHighlightLines()
		{
			clearEdgeHighlightLines();
			if (currentAxis == null || currentAxis.cursor != Cursor.EXTRUDE_edge_along_face || !(currentComponent is Edge edge))
			{
				return;
			}
			int line = est.createLine(java.util.EnumSet.of(Style.COL_HT));
			edgeHighlightLines.add(line);
			est.addChild(edgeHighlightRoot, line);
			set(line, edge.getVertex(0).getPosition(null), edge.getVertex(1).getPosition(null));
		}

		/// <summary>Builds the axes of the start component, their gizmo lines and their snap distances.</summary>
		internal virtual void initUIlines()
		{
			removeUILines();
			Vector3Df up = new Vector3Df(0f, 1f, 0f);
			if (startComponent is Face)
			{
				addAxis(normalAvg, false, Cursor.EXTRUDE_face_normal, Style.COL_NORMAL_ALIGNED);
				addAxis(up, false, Cursor.EXTRUDE_UP, Style.COL_AXIS_ALIGNED);
				Vector3Df horizontal = new Vector3Df(normalAvg.c[0], 0f, normalAvg.c[2]).normalize();
				if (horizontal.length() > 0f) addAxis(horizontal, false, Cursor.EXTRUDE_HORIZ, Style.COL_AXIS_ALIGNED);
			}
			else if (startComponent is Edge edge)
			{
				Vector3Df edgeDir = edge.getVertex(1).getPosition(null).sub(edge.getVertex(0).getPosition(null)).normalize();
				addAxis(up, false, Cursor.EXTRUDE_edge_up, Style.COL_AXIS_ALIGNED);
				if (normal1 != null) addAxis(normal1.cross(edgeDir), false, Cursor.EXTRUDE_edge_along_face, Style.COL_NORMAL_ALIGNED);
				if (normal2 != null) addAxis(normal2.cross(edgeDir), false, Cursor.EXTRUDE_edge_along_face, Style.COL_NORMAL_ALIGNED);
				addAxis(normalAvg, false, Cursor.EXTRUDE_edge_avg_normal, Style.COL_NORMAL_ALIGNED);
				// Axes along the edge are degenerate.
				for (int i = axes.size() - 1; i >= 0; i--)
				{
					if (((AxisDescriptor)axes.get(i)).dir.dotAbs(edgeDir) > 0.98f) axes.remove(i);
				}
			}
			else if (startComponent is Vertex)
			{
				addAxis(new Vector3Df(1f, 0f, 0f), true, Cursor.EXTRUDE_edge_up, Style.COL_AXIS_ALIGNED);
				addAxis(up, true, Cursor.EXTRUDE_edge_up, Style.COL_AXIS_ALIGNED);
				addAxis(new Vector3Df(0f, 0f, 1f), true, Cursor.EXTRUDE_edge_up, Style.COL_AXIS_ALIGNED);
			}
			snapLine = est.createLine(java.util.EnumSet.of(Style.COL_NORMAL_ALIGNED, Style.DASH));
			float len = est.mapViewportToRenderScale(position, est.getViewportWidth() * LINE_LENGTH_FACTOR);
			for (int i = 0; i < axes.size(); i++)
			{
				AxisDescriptor ad = (AxisDescriptor)axes.get(i);
				ad.line = est.createLine(java.util.EnumSet.of(ad.style, Style.GIZMO_SMALL, Style.WIDE, Style.ARROW));
				set(ad.line, position.add(ad.dir.mul(len)), new Vector3Df(position));
				est.addChild(handleUiRoot, ad.line);
			}
			// Snap distances: where each axis passes the shape's other vertices.
			float[] positions = shape.getContainer().getVertexAttr()[0];
			for (int v = 0; v < positions.Length / 3; v++)
			{
				if (startComponent is Face f && f.hasVertexIdx(v)) continue;
				if (startComponent is Edge e && (e.getVertexIndex(0) == v || e.getVertexIndex(1) == v)) continue;
				if (startComponent is Vertex sv && sv.getIndex() == v) continue;
				Vector3Df p = IC3DGeometryContainerUtils.getVertexPosition(v, positions);
				Vector3Df offset = p.sub(positionStart);
				for (int i = 0; i < axes.size(); i++)
				{
					AxisDescriptor ad = (AxisDescriptor)axes.get(i);
					float d;
					float along = normalAvg.dot(ad.dir);
					// For a face, the distance at which the pulled plane reaches the vertex.
					d = startComponent is Face && System.Math.Abs(along) > 0.2f ? normalAvg.dot(offset) / along : ad.dir.dot(offset);
					int known = ad.find(d, 1e-5f);
					if (known == -1)
					{
						ad.snapPositions.add(d);
						ad.snapSources.add(p);
						ad.snapIndices.add(v);
					}
					else if (offset.length() < ((Vector3Df)ad.snapSources.get(known)).distance(positionStart))
					{
						ad.snapSources.set(known, p);
						ad.snapIndices.set(known, v);
					}
				}
			}
		}

		private void addAxis(Vector3Df direction, bool highThreshold, Cursor cursor, Style style)
		{
			Vector3Df dir = new Vector3Df(direction).normalize();
			if (dir.length() == 0f) return;
			// All axes point into the half-space of the average normal.
			if (dir.dot(normalAvg) < 0f) dir = dir.mul(-1f);
			for (int i = 0; i < axes.size(); i++)
			{
				if (((AxisDescriptor)axes.get(i)).dir.dot(dir) > 0.9999f) return;
			}
			axes.add(new AxisDescriptor(dir, highThreshold, cursor, style));
		}

		/// <summary>
		/// Takes the axis whose line passes nearest to the view ray through (cx, cy), or the forced
		/// one; returns the distance along it from the start to the point nearest the ray, or the
		/// offset of a picked 3D point.
		/// </summary>
		public virtual float pickAxis(IToolOptions options, int cx, int cy)
		{
			Vector3Df origin = tmpVecsDrag[0];
			Vector3Df rayDir = tmpVecsDrag[1];
			est.getViewRay(cx, cy, origin, rayDir);
			rayDir.normalize();
			float handleSize = est.mapViewportToRenderScale(position, est.getHandleSize());
			int best = -1;
			float bestDist = float.MaxValue;
			float bestAlong = 0f;
			for (int i = 0; i < axes.size(); i++)
			{
				AxisDescriptor ad = (AxisDescriptor)axes.get(i);
				float along = closestOnAxis(positionStart, ad.dir, origin, rayDir, out float dist);
				if (forcedAxis >= 0)
				{
					if (i == forcedAxis)
					{
						best = i;
						bestAlong = along;
						break;
					}
				}
				else if (dist < handleSize && ad == prevAxis)
				{
					// The axis being dragged keeps the drag while the ray stays near it.
					best = i;
					bestAlong = along;
					break;
				}
				else if (dist < bestDist && (along > 0f || ad == prevAxis || prevAxis == null))
				{
					best = i;
					bestDist = dist;
					bestAlong = along;
				}
			}
			currentAxis = best < 0 ? null : (AxisDescriptor)axes.get(best);
			if (currentAxis != null)
			{
				est.setCursor(currentAxis.cursor);
				if (options.is3D() && !float.IsNaN(options.xyz()[0]))
				{
					bestAlong = currentAxis.dir.dot(new Vector3Df(options.xyz()).sub(positionStart));
				}
			}
			return bestAlong;
		}

		/// <summary>
		/// Closest approach of the axis line (start + t dir) and the ray: returns t, and the distance
		/// between the lines.
		/// </summary>
		internal static float closestOnAxis(Vector3Df start, Vector3Df dir, Vector3Df rayOrigin, Vector3Df rayDir, out float distance)
		{
			Vector3Df w = start.sub(rayOrigin);
			float b = dir.dot(rayDir);
			float d = dir.dot(w);
			float e = rayDir.dot(w);
			float denom = 1f - b * b;
			float t = denom < 1e-8f ? 0f : (b * e - d) / denom;
			float s = denom < 1e-8f ? e : (e - b * d) / denom;
			Vector3Df onAxis = start.add(dir.mul(t));
			Vector3Df onRay = rayOrigin.add(rayDir.mul(s));
			distance = onAxis.distance(onRay);
			return t;
		}

		public virtual void selectAxis(IToolOptions options, int cx, int cy, int index)
		{
			forcedAxis = index;
			pickAxis(options, cx, cy);
		}

		/// <summary>Pulls the start component along axis by length, snapped to the axis' snap distances when asked.</summary>
		public virtual void extrude(IToolOptions options, AxisDescriptor axis, float length, bool shouldSnap)
		{
			if (axis == null) return;
			int snapIdx = -1;
			if (shouldSnap)
			{
				float threshold = est.mapViewportToRenderScale(position, est.getHandleSize() * 0.5f);
				int found = axis.find(length, threshold);
				if (found >= 0)
				{
					length = axis.snapPositions.get(found) + SNAP_OFFSET;
					snapIdx = axis.snapIndices.get(found);
					snapped = true;
					set(snapLine, position, (Vector3Df)axis.snapSources.get(found));
					est.addChild(handleUiRoot, snapLine);
				}
			}
			if (extrudeState != null)
			{
				est.undo((IShapeOperationState)extrudeState);
			}
			currentComponent = startComponent;
			position.set(positionStart);
			Vector3Df trafo = axis.dir.mul(length);
			if (!ShapeOperationsUtils.isGenerated((IC3DIntersectableObject)startComponent.getContainer()))
			{
				extrudeState = createPushPullState(options, axis.highTreshhold, snapIdx);
				if (trafo.length() != 0f)
				{
					extrudeState.extrude(trafo);
					position.addEq(trafo);
				}
				extrudeState.dodo();
				updateCurrentComponent(extrudeState.getRemappedIndex());
			}
			if (trafo.length() != 0f)
			{
				toolCursorInfo(positionStart, trafo, System.Math.Sign(length), IToolCallback.ToolState.DRAG);
			}
			est.setHoverObject(currentComponent, -1, -1);
		}

		private void updateCurrentComponent(int remappedIndex)
		{
			try
			{
				if (currentComponent is Face)
				{
					currentComponent = remappedIndex == -1 ? null : shape.getFace(remappedIndex);
				}
				else if (currentComponent is Edge)
				{
					currentComponent = shape.getEdge(startIndex);
				}
				else if (currentComponent is Vertex)
				{
					currentComponent = shape.getVertex(startIndex);
				}
			}
			catch (System.IndexOutOfRangeException)
			{
				currentComponent = null;
			}
		}

		/// <summary>
		/// The faces that the snap results (lists of SnapResult) hit, by shape: a snapped face, or
		/// the faces around a snapped edge or vertex.
		/// </summary>
		public static java.util.Map findSnappedFaces(java.util.List multiSnapResults)
		{
			java.util.Map result = new java.util.HashMap();
			for (java.util.Iterator lists = multiSnapResults.iterator(); lists.hasNext();)
			{
				object entry = lists.next();
				if (!(entry is java.util.List snapResults)) continue;
				for (java.util.Iterator i = snapResults.iterator(); i.hasNext();)
				{
					SnapResult sr = (SnapResult)i.next();
					IC3DSuperGeometryContainer container = sr.getSnappedContainer();
					if (container == null) continue;
					IntList faces = PushPullSnapper.findCommonFaces(sr.getSnapEdgeComponent(), sr.getSnapVertexComponent(), sr.getSnapFaceComponent(), sr.getSnapEdgeComponent(), sr.getSnapVertexComponent(), sr.getSnapFaceComponent());
					if (faces.size() == 0) continue;
					IntList known = (IntList)result.get(container);
					if (known == null) result.put(container, faces); else known.addAllIfUnique(faces);
				}
			}
			return result;
		}

		/// <summary>An axis to pull along, its gizmo line and its snap distances.</summary>
		public class AxisDescriptor : java.lang.Object
		{
			public readonly Vector3Df dir;
			internal readonly bool highTreshhold;
			internal readonly Cursor cursor;
			internal readonly Style style;
			internal int line;
			internal readonly FloatList snapPositions = new FloatList();
			internal readonly java.util.List snapSources = new java.util.ArrayList();
			internal readonly IntList snapIndices = new IntList();

			internal AxisDescriptor(Vector3Df dir, bool highTreshhold, Cursor cursor, Style style)
			{
				this.dir = dir;
				this.highTreshhold = highTreshhold;
				this.cursor = cursor;
				this.style = style;
			}

			/// <summary>The snap distance within tolerance of d, the nearest one; -1 if none.</summary>
			internal int find(float d, float tolerance)
			{
				int best = -1;
				for (int i = 0; i < snapPositions.size(); i++)
				{
					float off = System.Math.Abs(snapPositions.get(i) - d);
					if (off <= tolerance && (best < 0 || off < System.Math.Abs(snapPositions.get(best) - d))) best = i;
				}
				return best;
			}

			public override string toString() => dir.toString();
		}
	}
}
