/*
 * Provides the shared machinery for drawing tools: it owns the drawing planes, an optional
 * push-pull extrude tool, a default hover manager and a projection-line scene node, and passes
 * lifecycle calls on to them. Activate subscribes to the editor's event grabber, sets up the
 * snapper and creates the projection line, and Deactivate unsubscribes and disposes the line, so
 * the two calls must be paired. Key and count events are acted on only when a subclass returns
 * true from AcceptChangeToDrawingResolution. Hover updates search the snap results for a face,
 * then an edge, then a vertex, and hand the first hit to the extrude tool when extrusion is
 * enabled, otherwise to the default hover manager.
 */
using System;
using System.Collections.Generic;
using com.esri.lib3d;
using com.esri.lib3d.buffers;
using com.esri.lib3d.snapper;
using com.esri.math;
namespace com.esri.tool
{
	abstract class AbstractDrawingUITool : AbstractUITool
	{
		/// <summary>
		/// ANGLE_DELTA is the step passed to ChangeDrawingResolution by each handled event;
		/// MIN_ANGLE equals one step (5) and MAX_ANGLE equals 24 steps (120).
		/// </summary>
		protected internal const int ANGLE_DELTA = 5;
		protected internal const int MIN_ANGLE = ANGLE_DELTA;
		protected internal const int MAX_ANGLE = 24 * ANGLE_DELTA;
		protected internal const int DEFAULT_ANGLE_RESOLUTION_DEG = 15;

		internal abstract int ClickNumber {get;}

		/// <summary>
		/// NaN means no forced length; HasForcedDistance tests for NaN rather than comparing
		/// values.
		/// </summary>
		protected internal float lengthConstraint = float.NaN;
		/// <summary>
		/// Scene-node handle of the projection line, where 0 means none exists; InitUI creates it
		/// only while it is 0.
		/// </summary>
		protected internal int projectionLine;
		protected internal Vector2Df dragCursorPos2D;
		protected internal readonly DrawingPlanes drawingPlanes;
		protected internal readonly ShapeExtrudeUITool shapeExtrudeTool;
		private readonly DefaultHoveredManager defaultHoverManager;
		protected internal bool moved;
		protected internal bool dragged;
		
		internal AbstractDrawingUITool(Editor3DState est) : base(est)
		{
			defaultHoverManager = new DefaultHoveredManager(est);
			drawingPlanes = new DrawingPlanes(est);
			shapeExtrudeTool = new ShapeExtrudeGeneralizedUITool(est);
			// The snap targets are built once here, but they call IsValidObjectForSnap at snap
			// time, so subclass overrides still apply.
			InitSnapTargets();
		}
		internal DrawingPlanes DrawingPlanes
		{
			get
			{
				return drawingPlanes;
			}
		}
		internal virtual void SetupSnapper(C3DCursor cursor)
		{
		}
		/// <summary>
		/// CompareTo is used because float.NaN.CompareTo(float.NaN) is 0 while NaN == NaN is false,
		/// so clearing an already-cleared constraint returns false. Returns true only when the
		/// stored value actually changed.
		/// </summary>
		internal virtual bool ForceDistance(C3DCursor cursor, float l)
		{
			if (l.CompareTo(lengthConstraint) == 0)
				return false;
			lengthConstraint = l;
			return true;
		}
		/// <summary>
		/// True only if the cursor offers a 3D position, no length is forced, the cursor snapped to
		/// nothing (null or an empty list), the planes are dynamic, and the snapper either missed
		/// any guide or the cursor snapped to the grid.
		/// </summary>
		protected bool Force3DPosition(C3DCursor cursor)
		{
			return cursor.Use3DPosition && !HasForcedDistance && (cursor.Snap(est) == null || cursor.Snap(est).Count == 0) && DrawingPlanes.IsDynamic && (!est.Snapper.DidSnapTo(SnapType.GUIDE) || cursor.DidSnapTo(SnapType.GRID));
		}

		internal bool HasForcedDistance
		{
			get
			{
				return !float.IsNaN(lengthConstraint);
			}
		}
		internal virtual bool IsValidObjectForSnap(IC3DIntersectableObject obj)
		{
			return true;
		}
		internal IC3DIntersectableObject SnapObject
		{
			get
			{
				// Taken from the editor snapper's most recent results, not from any particular
				// cursor.
				return AbstractSnapper.SnapObject(est.Snapper.SnapResults);
			}
		}
		internal void InitSnapTargets()
		{
			// Shapes, faces, guides and centers are targets; disabling and ad-hoc guides are
			// allowed.
			snapTargets = new SnapTargetsAnonymousInnerClass(this, com.esri.lib3d.snapper.SnapTargets.SnapTarget.SHAPE, com.esri.lib3d.snapper.SnapTargets.SnapTarget.FACE, com.esri.lib3d.snapper.SnapTargets.SnapTarget.GUIDE, com.esri.lib3d.snapper.SnapTargets.SnapTarget.CENTER).AllowDisable().AllowAdHocGuides();
		}
		/// <summary>
		/// Base activation runs first, then the extrude tool; SetupSnapper runs before InitUI, so
		/// subclass snapper settings are in place when the UI appears.
		/// </summary>
		internal override void Activate(C3DCursor cursor)
		{
			base.Activate(cursor);
			ShapeExtrudeTool?.Activate(cursor);
			est.EventGrabber += Est_EventGrabber;
			SetupSnapper(cursor);
			InitUI();
		}
		internal override void Deactivate(C3DCursor cursor)
		{
			est.EventGrabber -= Est_EventGrabber;
			ShapeExtrudeTool?.Deactivate(cursor);
			DisposeUI();
		}
		/// <summary>
		/// Nothing is handled unless AcceptChangeToDrawingResolution is true, and that guard also
		/// covers the Escape and 'g' cases.
		/// </summary>
		protected virtual void Est_EventGrabber(object sender, Event e)
		{
			if (!AcceptChangeToDrawingResolution)
				return;
			switch (e.type)
			{
				case 2:
					switch (e.keyCode)
					{
						case 16777217:
							ChangeDrawingResolution(-ANGLE_DELTA, false);
							break;
						case 16777218:
							ChangeDrawingResolution(ANGLE_DELTA, false);
							break;
						case Event.ESC:
							// Passing NaN clears the forced length; see ForceDistance.
							ForceDistance(est.CRSR_NONE, float.NaN);
							break;
						default:
							if (e.character == 'g')
							{
								// After the ad-hoc guide toggles, SetupSnapper runs again with the
								// last cursor so the snapper reflects the new state before the
								// redraw.
								est.Snapper.ToggleAdHocGuide();
								SetupSnapper(est.lastCursor);
								est.RedrawScene();
							}
							break;
					}
					break;
				case 37:
					// A negative count adds 5 to the resolution and a positive one subtracts 5;
					// both are relative changes.
					ChangeDrawingResolution(e.count < 0 ? ANGLE_DELTA : -ANGLE_DELTA, false);
					break;
			}
		}
		internal override void Refresh()
		{
			base.Refresh();
			ShapeExtrudeTool?.Refresh();
		}
		/// <summary>
		/// The extrude tool is cancelled before this tool's own state is reset.
		/// </summary>
		internal override void Cancel(C3DCursor cursor)
		{
			ShapeExtrudeTool?.Cancel(cursor);
			Reset(cursor);
		}
		/// <summary>
		/// The projection line is taken out of the scene but its handle is kept, so InitUI reuses
		/// it instead of creating a new one.
		/// </summary>
		internal virtual void Reset(C3DCursor cursor)
		{
			if (projectionLine != 0)
			{
				est.RemoveSceneNode(projectionLine);
			}
			dragCursorPos2D = null;
			drawingPlanes.Reset();
		}
		internal virtual void DisposeUI()
		{
			est.Dispose(ref projectionLine, true);
		}

		internal virtual void InitUI()
		{
			if (projectionLine == 0)
			{
				projectionLine = est.CreateLine(Style.COL_HIGHLIGHT);
			}
		}
		/// <summary>
		/// The line is removed on every call and re-added only when the first click (ClickNumber of
		/// 0 or 1) has a snap position whose squared distance from projPos exceeds 0.1, about 0.32
		/// units. A null projPos returns early and skips the plane refresh.
		/// </summary>
		internal virtual void UpdateProjectionLine(Vector3Df projPos)
		{
			if (projectionLine != 0)
			{
				est.RemoveSceneNode(projectionLine);
				if (projPos == null)
					return;

				Vector3Df point = null;
				if (point == null)
				{
					point = ClickNumber <= 1 ? AbstractSnapper.SnapPosition(est.Snapper.SnapResults) : null;
				}
				if (point != null && projPos.DistanceSquared(point) > 0.1f)
				{
					est.SetPoints(projectionLine, new Vector3Df[] { projPos, point });
					est.AddSceneNode(projectionLine);
				}
			}
			drawingPlanes.Refresh();
		}

		internal virtual bool AcceptChangeToDrawingResolution
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		/// Does nothing by default; a subclass that accepts resolution changes overrides this.
		/// </summary>
		internal virtual void ChangeDrawingResolution(int angle, bool absolute)
		{
		}
		/// <summary>
		/// A handle of 0 is treated as no node and skipped.
		/// </summary>
		internal void RemoveAndDispose(ref int l)
		{
			if (l != 0)
			{
				est.RemoveSceneNode(l);
				est.Dispose(ref l, true);
			}
		}
		internal static void RemoveAndDispose(IDisposable d)
		{
			if (d != null)
			{
				d.Dispose();
			}
		}
		/// <summary>
		/// Modes 1, 2 and 3 become synthetic 'g', 't' and 'a' character events sent through
		/// Est_EventGrabber, so they obey the same guard and overrides as real input; any other
		/// mode is ignored.
		/// </summary>
		internal virtual void ToggleMode(C3DCursor cursor, int mode)
		{
			switch (mode)
			{
				case 1:
					Est_EventGrabber(est, new Event('g', false));
					break;
				case 2:
					Est_EventGrabber(est, new Event('t', false));
					break;
				case 3:
					Est_EventGrabber(est, new Event('a', false));
					break;
			}
		}
		internal virtual bool IsArcMode
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		/// Reports the line's first point and the direction from point 0 to point 1; the state
		/// reported is DRAG while dragged is set, otherwise MOVE.
		/// </summary>
		internal virtual void ToolCursorInfo(int line, ToolState toolState)
		{
			Vector3Df e0 = est.GetPoint(line, 0);
			Vector3Df e1 = est.GetPoint(line, 1);
			est.ToolCursorInfo(e0, e1.Sub(e0), 1, dragged ? ToolState.DRAG : ToolState.MOVE);
		}
		internal bool IsHandleSelected
		{
			get
			{
				return ShapeExtrudeTool != null && ShapeExtrudeTool.IsHandleSelected;
			}
		}
		/// <summary>
		/// Returns null while extrusion is disabled, which turns every ?. call on it into a no-op
		/// even though the field always holds a tool.
		/// </summary>
		internal ShapeExtrudeUITool ShapeExtrudeTool
		{
			get
			{
				return !est.EnableExtrude ? null : shapeExtrudeTool;
			}
		}

		/// <summary>
		/// When the cursor has no results of its own, a stereo cursor uses an empty list and any
		/// other cursor falls back to the snapper's last results. If nothing matches, the hover is
		/// cleared only when the snapped shape is not a line, so hovering a line keeps the previous
		/// component.
		/// </summary>
		internal void SetHoveredObject(C3DCursor cursor)
		{
			IHoverManager hm = ShapeExtrudeTool ?? (IHoverManager) defaultHoverManager;
			List<SnapResult> results = cursor.Snap(est);
			if (results == null)
			{
				results = cursor.IsStereo ? new List<SnapResult>() : est.Snapper.SnapResults;
			}
			C3DBufferGeometry.Face f = AbstractSnapper.SnapFace(results);
			if (f != null)
			{
				hm.SetHoveredComponent(cursor, f);
				return;
			}
			if (hm.AllowEdges)
			{
				C3DBufferGeometry.Edge e = AbstractSnapper.SnapEdge(results);
				if (e != null)
				{
					hm.SetHoveredComponent(cursor, e);
					return;
				}
			}
			if (hm.AllowVertices)
			{
				C3DBufferGeometry.Vertex v = AbstractSnapper.SnapVertex(results);
				if (v != null)
				{
					hm.SetHoveredComponent(cursor, v);
					return;
				}
			}
			if (!est.IsLine(Editor3DState.ToHandle(AbstractSnapper.SnapShape(results))))
			{
				hm.SetHoveredComponent(cursor, null);
			}
		}
		/// <summary>
		/// Looks up the shared hovered component again in its geometry and reapplies it; if the
		/// lookup returns null, the stored component is left unchanged.
		/// </summary>
		internal void UpdateHoveredComponent(C3DCursor cursor)
		{
			IHoverManager hm = ShapeExtrudeTool ?? (IHoverManager) defaultHoverManager;
			if (IHoverManager.hoveredComponent != null)
			{
				C3DBufferGeometry.Component c = IHoverManager.GetCurrentComponent(IHoverManager.hoveredComponent);
				if (c != null)
				{
					hm.SetHoveredComponent(cursor, c);
				}
			}
		}
		/// <summary>
		/// The planes are cycled before the extrude handles, and Drag then reprocesses the cursor
		/// so the preview follows the new selection.
		/// </summary>
		internal void CyclePushPullHandles(C3DCursor cursor, bool forward)
		{
			drawingPlanes.CyclePlanes(forward);
            ShapeExtrudeTool?.CyclePushPullHandles(cursor, forward);
			Drag(cursor);
		}
		internal sealed class SnapTargetsAnonymousInnerClass : SnapTargets
		{
			private readonly AbstractDrawingUITool tool;
			/// <summary>
			/// The base receives null and the targets array; snap validity is left to the owning
			/// tool.
			/// </summary>
			internal SnapTargetsAnonymousInnerClass(AbstractDrawingUITool tool, params SnapTargets.SnapTarget[] targets) : base(null, targets)
			{
                this.tool = tool;
			}
			internal override bool IsValidObject(IC3DIntersectableObject obj)
			{
				return tool.IsValidObjectForSnap(obj);
			}

			internal override bool IsValidSnap(IC3DIntersectableObject obj)
			{
				return true;
			}
		}
	}
}
