/*
 * Lets the user click a chain of straight segments or arcs and commits each placed piece at once
 * as a shape operation. The arc mode is toggled with the 'a' key. Move and MoveInternal snap the
 * cursor and redraw the preview through UpdateNewGeometry. Begin, Drag, End and Execute lead into
 * BeginInternal, which stores a snapshot of snap results for the click, places the point and then
 * tries, in order, splitting a face, closing on the first vertex and closing a loop indirectly
 * against surrounding geometry. The mutable state is shared across calls: clickNumber,
 * currentStartPoint, newPoint, polylineToAdd, allSnapResults and the operations/operationInfos
 * pair, and ComputePolylineToAdd must fill polylineToAdd before BeginInternal runs, with
 * polylineToAdd cleared afterwards. Recorded operations are either undone by RevertOperations on
 * Cancel or Deactivate, or merged into one undo step by ConvertToComposite when a shape is
 * finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using com.esri.collections;
using com.esri.cga;
using com.esri.lib3d;
using com.esri.math;
using com.esri.shape;
using com.esri.lib3d.buffers;
using com.esri.lib3d.snapper;
using com.esri.lib3d.ui3d;
using com.esri.graph;

namespace com.esri.tool
{
    /// <summary>
    /// Dispose releases the arc preview, the tangent handle and its TangentUI container; the line
    /// handles created in InitUI are released separately by DisposeUI.
    /// </summary>
    internal sealed class ShapeEditSplitUITool : AbstractDrawingUITool, IDisposable
	{
		/// <summary>
		/// Never replaced, only overwritten with Set; after the first click it is the start of the
		/// piece being previewed, and once a shape exists it is moved to the shape's last vertex.
		/// </summary>
		private readonly Vector3Df currentStartPoint;
		/// <summary>
		/// End point of the piece being previewed, updated on every move from the snap position,
		/// typed input or the length constraint.
		/// </summary>
		private readonly Vector3Df newPoint;
		/// <summary>
		/// Number of points placed in the current drawing; 0 means nothing started, 2 means the
		/// first shape has just been created, and values above 2 allow Finish to close the polygon.
		/// Undo and redo move it down and up.
		/// </summary>
		private int clickNumber;
		private DrawingType drawingType;
		/// <summary>
		/// Handle of the straight preview line; 0 means InitUI has not created it yet.
		/// </summary>
		private int dragLine = 0;
		/// <summary>
		/// Arc preview, created in InitUI; UpdateNewGeometry and ChangeDrawingResolution read it
		/// without a null check, so InitUI has to run first.
		/// </summary>
		private C3DArc dragArc = null;
		/// <summary>
		/// Dashed line drawn through the arc end point along its end tangent; 0 until InitUI
		/// creates it.
		/// </summary>
		private int endTangentLine = 0;
		/// <summary>
		/// Result of the last ComputeArc call; it chooses between the arc points and the two
		/// straight points everywhere a preview or an operation is built.
		/// </summary>
		private bool isValidArc = false;
		/// <summary>
		/// Open shape created on the second click; stays null until then. CurrentVertex,
		/// CurrentEdge and PreviousEdge are all derived from it.
		/// </summary>
		private ToolShape firstCreatedGeometry;
		/// <summary>
		/// Vertex that a later click must snap onto, within 0.001, for TryClosingShape to close the
		/// polygon.
		/// </summary>
		private C3DBufferGeometry.Vertex firstCreatedVertex;
		/// <summary>
		/// Handle of the highlighted outline of the drawn shape; 0 means no outline exists.
		/// </summary>
		private int outlineHighlight = 0;
		/// <summary>
		/// Degrees per arc segment. A 90 degree span at 15 gives floor(90/15) = 6 segments.
		/// </summary>
		private int currentArcResolution = 15;
		/// <summary>
		/// Set by ChangeDrawingResolution; while true, AcceptChangeToDrawingResolution accepts
		/// changes even when no arc is being drawn.
		/// </summary>
		private bool resolutionAbsolute;
		private readonly TangentUI tangentUI;
		private readonly UI3DDirectionHandle tangentHandle; 
		/// <summary>
		/// Direction chosen by dragging the tangent handle; null means the computed
		/// tangentPlane.tangent is used instead.
		/// </summary>
		private Vector3Df currentTangent;
		private readonly TangentPlane tangentPlane = new TangentPlane();
		/// <summary>
		/// Points of the piece about to be committed: one point before the first click, two for a
		/// segment, or the full arc polyline.
		/// </summary>
		private readonly List<Vector3Df> polylineToAdd = new List<Vector3Df>();
		/// <summary>
		/// History length right after the most recent recorded operation; RevertOperations uses it
		/// as the upper end of the range it deletes.
		/// </summary>
		private int maxHistory;
		/// <summary>
		/// Indices of the start and end points in dragLine and in the data of a Segment
		/// OperationInfo.
		/// </summary>
		private const int SEGMENT_V1 = 0;
		private const int SEGMENT_V2 = 1;
		/// <summary>
		/// Indices into the data of an Arc OperationInfo, following the order CreateOperationInfo
		/// uses: start point, start tangent, end point, end tangent.
		/// </summary>
		private const int ARC_V1 = 0;
		private const int ARC_T1 = 1;
		private const int ARC_V2 = 2;
		private const int ARC_T2 = 3;
		/// <summary>
		/// Holds the cursor's 3D position only while Move runs; the finally block in Move resets it
		/// to null.
		/// </summary>
		internal Vector3Df forced3Dpos = null;
		/// <summary>
		/// Set when an undo or redo arrives while the tool is active. While it is set, Cancel only
		/// clears the flag and does not revert the drawing.
		/// </summary>
		private bool toolUndo = false;
		/// <summary>
		/// NaN means no height has been set; Activate resets it to NaN.
		/// </summary>
		private float defaultHeight = float.NaN;
		private readonly int snappingFilterIndex = -1;
		/// <summary>
		/// Operations this tool committed for the current drawing, in commit order;
		/// RevertOperations undoes them from last to first.
		/// </summary>
		private readonly List<AbstractShapeOperationState> operations = new List<AbstractShapeOperationState>();
		/// <summary>
		/// Keyed by object identity. Entries are added only for operations that appended a segment
		/// or an arc; SetupSnapper reads them to build guides.
		/// </summary>
		private readonly IdentityHashMap<AbstractShapeOperationState, OperationInfo> operationInfos = new IdentityHashMap<AbstractShapeOperationState, OperationInfo>();
		/// <summary>
		/// One copied list of snap results per placed point; index 0 belongs to the first click and
		/// the last entry to the most recent click.
		/// </summary>
		private readonly List<List<SnapResult>> allSnapResults = new List<List<SnapResult>>();

		/// <summary>
		/// The tangent handle is registered with TangentUI but stays hidden until TangentHandle
		/// shows it in arc mode after the first click.
		/// </summary>
		internal ShapeEditSplitUITool(Editor3DState est) : base(est)
		{
			currentStartPoint = new Vector3Df();
			newPoint = new Vector3Df();
			tangentUI = new TangentUI(est);
			tangentHandle = new UI3DDirectionHandle(est, false);
			tangentUI.CreateHandle(tangentHandle, Style.NULL, false);
			tangentUI.HandlesVisible = false;
		}

		internal override bool AcceptChangeToDrawingResolution
		{
			get
			{
				// Resolution changes apply only while an arc is being drawn after the first click,
				// or once an absolute resolution has been set.
				return (clickNumber > 0 && DrawingArc) || resolutionAbsolute;
			}
		}

		/// <summary>
		/// In relative mode, steps the resolution by angleValue until the segment count of the
		/// current span changes. Example: a 90 degree span at resolution 15 has 6 segments; with
		/// angleValue 5 the loop tries 20, floor(90/20) = 4 differs from 6, so 20 is taken. Trial
		/// values are kept within 5 to 120 degrees, and when none changes the count, nothing is
		/// updated.
		/// </summary>
		internal override void ChangeDrawingResolution(int angleValue, bool absolute)
		{	
			resolutionAbsolute = absolute;
			// In absolute mode the comparison count is 360/angleValue, but the absolute flag
			// accepts the first trial anyway, so angleValue itself becomes the resolution when it
			// lies in 5 to 120.
			int numSegments = absolute ? 360 / angleValue : dragArc.NumSegments;
			float angleInDeg = (float)(dragArc.SpanAngle * 180 / Math.PI); 
			for (int resolution = absolute ? angleValue : currentArcResolution + angleValue; resolution <= 120 && resolution >= 5; resolution += angleValue)
			{
				// Math.Max(1, ...) mirrors the segment count rule of ComputeArc, so a change is
				// accepted only when it would alter the arc that is drawn.
				if (!((Math.Max(1, (int)Math.Floor(angleInDeg / resolution)) == numSegments)) || absolute)
				{
					currentArcResolution = resolution;
					// The preview is rebuilt at the new resolution and the scene is redrawn before
					// the loop exits.
					UpdateNewGeometry();
					est.RedrawScene();
					break;
				}
			}
		}

		/// <summary>
		/// Sets an undo mark and forgets the recorded operations. The operations stay in the editor
		/// history; they are only no longer tracked by this tool.
		/// </summary>
		private void ClearOperations()
		{
			est.SetUndoMark();
			operations.Clear();
			operationInfos.Clear();
			maxHistory = 0;
		}

		/// <summary>
		/// commit is false when the caller has already committed the operation itself, as
		/// CreateLastShapeOperation does.
		/// </summary>
		private void AddOperation(AbstractShapeOperationState op, bool commit)
		{
			if (commit)
			{
				est.Commit(op);
			}
			operations.Add(op);
			maxHistory = est.history.History.Length;
		}

		/// <summary>
		/// Commits the operation and keeps its segment or arc data so that guides can be built from
		/// it later.
		/// </summary>
		private void AddOperation(AbstractShapeOperationState op, OperationInfo info)
		{
			est.Commit(op);
			operations.Add(op);
			operationInfos[op] = info;
			maxHistory = est.history.History.Length;
		}

		/// <summary>
		/// Finds the earliest history index that holds a recorded operation, either directly or
		/// nested in a composite. It sets the undo mark there so est.ConvertToComposite can merge
		/// everything from that point into one undo step. If no recorded operation is found, the
		/// mark stays at the history length.
		/// </summary>
		private void ConvertToComposite()
		{	
			AbstractShapeOperationState[] history = est.history.History;
			int mark = history.Length;			
			operations.ForEachWithRemoveEnumerator(r =>
			{
				AbstractShapeOperationState op = r.Current;

				for (int i = 0; i < history.Length; i++)
				{
					if (op == history[i])
					{
						mark = Math.Min(mark, i);
						// Matches are removed from operations while it is being enumerated, which
						// is why the removing enumerator is used.
						r.Remove();
						break;
					}
					else if (history[i] is OperationHistory.CompositeOperation compositeOperation)
					{
						// Operations can already sit inside a composite, for example after
						// CreateLastShapeOperation, so composites are searched too; this branch
						// does not stop at the first match.
						foreach (AbstractShapeOperationState operation in compositeOperation.Operations)
						{
							if (op == operation)
							{
								mark = Math.Min(mark, i);
								r.Remove();
							}
						}
					}
				}
			});
			est.SetUndoMark(mark);
			est.ConvertToComposite();
			// ClearOperations empties the list anyway and sets a fresh undo mark after the merge.
			ClearOperations();
		}

		/// <summary>
		/// Decides which objects the snapper may use. It excludes transient shapes, the current
		/// edge and vertex of the drawn shape together with the ones before them, vertices lying
		/// within 0.001 of the previous edge's ends, and the face of the current edge, so the
		/// cursor does not stick to the piece being drawn.
		/// </summary>
		internal override bool IsValidObjectForSnap(IC3DIntersectableObject obj)
		{
			if (obj is C3DBufferGeometry.Component component && component.Shape.IsTransient)
				return false;
			if (obj is ToolShape shape && shape.IsTransient)
				return false;
			if (CurrentEdge != null && obj is C3DBufferGeometry.Edge edge && edge.Container == CurrentEdge.Container && (edge.Index == CurrentEdge.Index || edge.Index == CurrentEdge.Index - 1))
				return false;
			if (CurrentVertex != null && obj is C3DBufferGeometry.Vertex vertex && vertex.Container == CurrentVertex.Container && (vertex.Index == CurrentVertex.Index || vertex.Index == CurrentVertex.Index - 1))
				return false;
			if (obj is C3DBufferGeometry.Vertex v2 && CurrentEdge != null && CurrentEdge.Container is ToolShape toolShape)
			{
				// Index - 1 is clamped to 0 so that the first edge of the shape compares against
				// itself.
				C3DBufferGeometry.Edge currentEdge0 = toolShape.GetEdge(CurrentEdge.FaceIndex, CurrentEdge.Index - 1 < 0 ? 0 : CurrentEdge.Index - 1);
				Vector3Df position = v2.Position;
				if (position.Distance(currentEdge0.GetVertex(0).Position) < 0.001f || position.Distance(currentEdge0.GetVertex(1).Position) < 0.001f)
					return false;
			}
			C3DBufferGeometry.Face face = AbstractSnapper.IsFace(obj);
			if (face != null && CurrentEdge != null && face == CurrentEdge.Face)
				return false;
			if (snappingFilterIndex >= 0 && firstCreatedGeometry != null)
			{
				if (obj is C3DBufferGeometry.Component comp && comp.Container == firstCreatedGeometry)
				{
					if (obj is C3DBufferGeometry.Vertex v && v.Index >= snappingFilterIndex)
						return false;
					if (obj is C3DBufferGeometry.Edge e && e.GetVertexIndex(0) >= snappingFilterIndex)
						return false;
				}
			}
			return true;
		}

		internal float Height
		{
			set
			{
				this.defaultHeight = value;
			}
			get
			{
				return defaultHeight;
			}
		}

		/// <summary>
		/// Handles typed input. A single value sets the length along the current direction: start
		/// (0,0,0) and newPoint (3,4,0) with 10 give direction (0.6,0.8,0) and newPoint (6,8,0),
		/// which only moves the preview. Three values set or offset each coordinate, NaN skips that
		/// coordinate, and the result is placed as a point. Returns false when the input changes
		/// nothing.
		/// </summary>
		internal override bool Execute(C3DCursor cursor, bool relative, bool angle, float[] args)
		{
			// The extrude handle gets the input first, but the method still goes on to apply it to
			// the drawing.
			if (ShapeExtrudeTool?.IsHandleSelected ?? false)
			{
				ShapeExtrudeTool?.Execute(cursor, relative, angle, args);
			}

			bool manualInputIs3D = false;
			// Clears any forced distance; the single-value branch sets a new one from the typed
			// length.
			ForceDistance(cursor, float.NaN);
			// A single value needs at least one placed point, because the direction runs from
			// currentStartPoint to newPoint.
			if ((args.Length == 1 && !float.IsNaN(args[0]) && clickNumber > 0 && currentStartPoint != null))
			{
				moved = true;
				Vector3Df newDir = newPoint.Sub(currentStartPoint, null).Normalize();
				newDir.MulEq(args[0]);
				newPoint.Set(currentStartPoint.Add(newDir));
				ForceDistance(cursor, args[0]);
				return true;
			}
			else if (args.Length == 3)
			{
				bool any = false;
				for (int i = 0; i < 3; i++)
				{
					if (!float.IsNaN(args[i]))
					{
						any = true;
						if (relative)
						{
							// Relative input adds to the existing coordinate, absolute input
							// replaces it.
							newPoint.c[i] += args[i];
						}
						else
						{
							newPoint.c[i] = args[i];
						}
					}
				}
				manualInputIs3D = any;
			}

			if (manualInputIs3D)
			{
				Vector2Df sp = est.TaldaFenViewport(newPoint);
				AbstractSnapper snapper = est.Snapper;
				// Snapping at the typed point's screen position gives the placement valid snap
				// objects such as edges and faces.
				snapper.Snap(est.NewCursor2D(false, cursor, sp), newPoint, null, float.NaN, SnapTargets(cursor), float.NaN);
				foreach (SnapResult snapResult in snapper.SnapResults)
					snapResult.SnapPosition = new Vector3Df(newPoint);
				snapper.AddSnapsFrom(cursor);
				moved = true;

				UpdateNewGeometry();
				ComputePolylineToAdd();

				// forcePointPosition true keeps BeginInternal from replacing newPoint on a first
				// click; polylineToAdd is filled just before and cleared just after, as
				// BeginInternal expects.
				BeginInternal(est.NewCursor2D(false, cursor, sp), true);
				polylineToAdd.Clear();

				return true;
			}
			return false;
		}

		/// <summary>
		/// Resets all drawing state before base activation, then subscribes to history changes;
		/// Deactivate removes the subscription.
		/// </summary>
		internal override void Activate(C3DCursor cursor)
		{
			defaultHeight = float.NaN;
			clickNumber = 0;
			firstCreatedGeometry = null;
			firstCreatedVertex = null;
			allSnapResults.Clear();
			currentStartPoint.Set(0, 0, 0);
			currentTangent = null;
			dragged = false;
			forced3Dpos = null;
			isValidArc = false;
			moved = false;
			newPoint.Set(0, 0, 0);
			resolutionAbsolute = false;
			toolUndo = false;
			maxHistory = 0;
			base.Activate(cursor);
			tangentUI.Activate();
			est.history.HistoryChanged += History_HistoryChanged;
		}

		/// <summary>
		/// Keeps the tool in sync with undo and redo while a shape is being drawn. It moves the
		/// start point to the shape's current last vertex, updates the recorded operations and
		/// clickNumber, and refreshes the preview, outline and guides. Without a drawn shape it
		/// only clears toolUndo again.
		/// </summary>
		private void History_HistoryChanged(object sender, AbstractShapeOperationState evt, AbstractShapeOperationState.OperationHistoryEvent operation)
		{
			if (operation == AbstractShapeOperationState.OperationHistoryEvent.UNDONE || operation == AbstractShapeOperationState.OperationHistoryEvent.REDONE)
			{
				// The hovered object can refer to geometry that the undo or redo removed, so it is
				// cleared first.
				est.SetHoverObject(null, false);
				toolUndo = true;

				if (firstCreatedGeometry != null)
				{
					currentStartPoint.Set(CurrentVertex.Position);
					UpdateTangentPlane(false);
					UpdateNewGeometry();
					TangentHandle(true);

					// The branch is chosen from evt.EventType, the event stored on the operation,
					// not from the operation argument.
					if (evt.EventType == AbstractShapeOperationState.OperationHistoryEvent.UNDONE)
					{
						operations.Remove(evt);
						clickNumber--;
					}
					else if (evt.EventType == AbstractShapeOperationState.OperationHistoryEvent.REDONE)
					{
						operations.Add(evt);
						maxHistory = est.history.History.Length;
						clickNumber++;
					}

					UpdateOutlineHighlight();

					// At one click or fewer nothing is left to continue, so the redo entries are
					// dropped and tracking starts over.
					if (clickNumber <= 1)
					{
						toolUndo = false;
						ClearRedoHistory();
						ClearOperations();
					}
					SetupSnapper(est.lastCursor);
				}
				else
				{
					toolUndo = false;
				}
			}
		}

		/// <summary>
		/// Drawing operations still in progress are undone before the history subscription is
		/// removed; RevertOperations itself unsubscribes while it undoes.
		/// </summary>
		internal override void Deactivate(C3DCursor cursor)
		{
			RevertOperations();
			tangentUI.Deactivate();
			est.history.HistoryChanged -= History_HistoryChanged;
			base.Deactivate(cursor);
		}

		/// <summary>
		/// With more than two points, any self-overlap is trimmed, the polygon is closed and the
		/// steps are merged into one undo step. With fewer points it only resets the tool state.
		/// </summary>
		internal void Finish(C3DCursor cursor)
		{
			if (clickNumber > 2)
			{
				DeleteOverlapAndClose();
				ConvertToComposite();
			}
			Reset(cursor);
		}


		/// <summary>
		/// Order of handling: the extrude tool, then a 3D placement reported by Force3DPosition,
		/// then a press on the tangent handle, and otherwise a normal click that first splits the
		/// pending piece at crossings with snapped shapes.
		/// </summary>
		internal override bool Begin(C3DCursor cursor)
		{
			if (ShapeExtrudeTool?.Begin(cursor) ?? false)
			{
				return true;
			}
			if (Force3DPosition(cursor))
			{
				if (cursor.IsDoubleClick)
				{
					Finish(cursor);
				}
				else
				{
					// primitive snap
					Vector3Df pos3d = new Vector3Df(cursor.SnapOrCursor3D.c);
					// With a length constraint, the point is moved onto the same direction at that
					// distance. Start (0,0,0), point (2,0,0) and constraint 5 give (5,0,0).
					if (!float.IsNaN(lengthConstraint))
					{
						Vector3Df v = pos3d.Sub(currentStartPoint, null).Normalize();
						pos3d = currentStartPoint.Add(v.Mul(lengthConstraint));
					}
					// second click
					Execute(cursor, false, false, pos3d.c);
				}
				return true;
			}
			if (tangentHandle.Selected)
			{
				// Pressing the tangent handle removes the projection line and sets up the snapper
				// with local axes at the handle.
				UpdateProjectionLine(null);	
				SetupSnapper(cursor);
				tangentHandle.Begin(cursor);
				return true;
			}
			// Filled before the crossing search, which reads and rewrites polylineToAdd.
			ComputePolylineToAdd();
			//Handle current line -Shape intersections 
			if (moved && clickNumber != 0)
			{
				// Each pass handles the crossing nearest to the start that has not been handled
				// yet; alreadyVisitedIntersections prevents handling one again, and the loop stops
				// after 10 passes.
				int t = 0;
				List<Vector3Df> alreadyVisitedIntersections = new List<Vector3Df>();
				// allSnapResults[^1] relies on the first click having added a snapshot, which
				// clickNumber != 0 indicates.
				while (t < 10 && HandleCurrentlineShapeIntersections(cursor, currentStartPoint, allSnapResults[^1], alreadyVisitedIntersections))
				{
					t++;
				}
			}
			BeginInternal(cursor, false);
			polylineToAdd.Clear();
			return true;
		}

		/// <summary>
		/// While the tangent handle is dragged, a snap point lying in the handle plane (|dot| &lt;
		/// 0.01) and farther than the snapping rectangle sets the direction toward that point
		/// projected into the plane. Otherwise the handle follows the cursor. Without a handle, the
		/// drag is treated as a move.
		/// </summary>
		internal override bool Drag(C3DCursor cursor)
		{
			if (ShapeExtrudeTool?.IsHandleSelected ?? false)
			{
				ShapeExtrudeTool?.Drag(cursor);
			}
			else if (tangentHandle.Selected)
			{
				AbstractSnapper snapper = est.Snapper;
				snapper.Snap(cursor, SnapTargets(cursor));
				Vector3Df pos = AbstractSnapper.SnapPosition(snapper.SnapResults);
				bool hs = false;
				if (pos != null)
				{
					Vector3Df center = tangentHandle.Position;
					Vector3Df normal = tangentHandle.PlaneNormal;
					float bboxHandleSize = est.SNAPPING_RECT_SIZE.World(center);
					Vector3Df v = pos.Sub(center, null);
					float inPlane = v.Dot(normal);
					// The distance check ignores snaps too close to the handle centre, where the
					// direction would be unstable.
					if (Math.Abs(inPlane) < 0.01f && v.Length > bboxHandleSize)
					{
						v.SubEq(normal.Mul(inPlane)).Normalize();
						tangentHandle.Direction = v;
						hs = true;
					}
					else
					{
						SetupSnapper(cursor);
					}
				}
				if (!hs)
				{
					tangentHandle.Drag(cursor);
					SetupSnapper(cursor); // If initially not starting on a snapping element, the previous snaps will not be updated. A second snap needs to happen.
				}
			}
			else
			{
				// dragged becomes true only for the first segment, when the cursor leaves the
				// press position by more than the snapping rectangle in pixels; End then places
				// the point at release.
				dragged = dragCursorPos2D != null && clickNumber <= 1 && cursor.Cursor2D.Distance(dragCursorPos2D) > est.SNAPPING_RECT_SIZE.Pixel(cursor);
				Move(cursor);
			}
			return true;
		}

		/// <summary>
		/// Releasing the tangent handle stores its direction as currentTangent, so the arc follows
		/// the user's tangent until TangentHandle(true) resets it. A drag of the first segment
		/// places its end point here.
		/// </summary>
		internal override bool End(C3DCursor cursor)
		{
			if (ShapeExtrudeTool?.IsHandleSelected ?? false)
			{
				ShapeExtrudeTool?.End(cursor);
				SetupSnapper(cursor);
			}
			if (tangentHandle.Selected)
			{
				tangentHandle.End(cursor);
				// The snapper setup and the Move that follow rebuild the guides and the preview
				// with the new tangent.
				currentTangent = tangentHandle.Direction;
				SetupSnapper(cursor);
				Move(cursor);
			}
			if (dragged)
			{
				ComputePolylineToAdd();
				BeginInternal(cursor, false);
				polylineToAdd.Clear();
			}
			return true;
		}

		/// <summary>
		/// forced3Dpos is valid only during this call. The extrude handle is enabled only before
		/// the first click. Hovering the tangent handle selects it and hides the previews instead
		/// of moving the point.
		/// </summary>
		internal override bool Move(C3DCursor cursor)
		{
			forced3Dpos = cursor.Use3DPosition ? cursor.SnapOrCursor3D : null;
			try
			{
				if (ShapeExtrudeTool != null)
					ShapeExtrudeTool.HandleEnabled = clickNumber == 0;

				AbstractSnapper snapper = est.Snapper;
				if (ShapeExtrudeTool != null)
					ShapeExtrudeTool.HandlePosition = AbstractSnapper.SnapPosition(snapper.SnapResults);

				if (ShapeExtrudeTool?.Move(cursor) ?? false)
				{
					return true;
				}

				if (tangentHandle.Visible)
				{
					if (tangentUI.PickHandle(cursor) == tangentHandle)
					{
						tangentHandle.Selected = true;
						// Selecting the handle removes the preview lines; the next
						// UpdateNewGeometry adds the matching ones back.
						est.UIRoot.RemoveLineRenderNode(dragLine);
						est.UIRoot.RemoveLineRenderNode(endTangentLine);
						est.UIRoot.RemoveLineRenderNode(dragArc.handle);
						est.Cursor = ToolCursor.HANDLE;

						return true;
					}
					if (tangentHandle.Selected)
					{
						tangentHandle.Selected = false;
						SetupSnapper(cursor);
					}
				}
				return MoveInternal(cursor);
			}
			finally
			{
				forced3Dpos = null;
			}
		}

		/// <summary>
		/// Snaps, stores the position on the drawing plane in newPoint, applies a forced length if
		/// set, reports length and angle to the cursor info and rebuilds the preview. moved turns
		/// false when the point is within 0.0001 of the start, so a click there does not add a
		/// point of zero length.
		/// </summary>
		private bool MoveInternal(C3DCursor cursor)
		{
			AbstractSnapper snapper = est.Snapper;
			snapper.FindAdHocGuideCandidate(cursor, SnapTargets(cursor));
			DidSnapOnMove = snapper.Snap(cursor, SnapTargets(cursor));
			SetHoveredObject(cursor);
			Vector3Df position = DrawingPlanes.GetPosition(cursor, AbstractSnapper.SnapPosition(snapper.SnapResults));
			// In stereo mode the drawing plane receives the moving point after the second click.
			if (cursor.IsStereo && clickNumber > 1)
			{
				DrawingPlanes.SetPoint(clickNumber, position, snapper.SnapResults);
			}
			newPoint.Set(position);

			if (clickNumber > 0)
			{
				moved = true;
				bool hasForcedDistance = HasForcedDistance;
				if (hasForcedDistance)
				{
					// ToLength keeps the direction and sets the length. Start (0,0,0), cursor
					// (3,4,0) and constraint 10 give (6,8,0). A second snap at that screen
					// position, limited to the same length, may pull the point onto nearby
					// geometry.
					Vector3Df v = newPoint.Sub(currentStartPoint, null).ToLength(lengthConstraint);
					newPoint.Set(currentStartPoint.Add(v));

					Vector2Df sp = est.TaldaFenViewport(newPoint);
					cursor = est.NewCursor2D(false, cursor, sp);
					Vector3Df p = DrawingPlanes.Current.GetPositionOnPlane(cursor, null);

					snapper.Snap(est.NewCursor(false, new Point(sp.Xi, sp.Yi), p, cursor.modifiers, cursor.snapTypes, cursor.clickCount), null, currentStartPoint, lengthConstraint, SnapTargets(cursor), float.NaN);
					if (AbstractSnapper.SnapPosition(snapper.SnapResults) != null)
					{
						newPoint.Set(AbstractSnapper.SnapPosition(snapper.SnapResults));
					}
					position = newPoint.Clone();
				}
				var currentEdge = PreviousEdge;
				var direction = newPoint.Sub(currentStartPoint, null).Normalize();
				// The angle is measured against the previous edge, or against the grid before any
				// edge exists; 57.29578 turns radians into degrees.
				est.ToolCursorInfo(currentStartPoint, forced3Dpos == null ? newPoint.Sub(currentStartPoint, null) : forced3Dpos.Sub(currentStartPoint, null), (currentEdge == null ? est.MinGridAngle(direction) : direction.Angle(currentEdge.Direction)) * 57.29578f, ToolState.MOVE);

				UpdateNewGeometry();
			}

			if (currentStartPoint != null && currentStartPoint.Distance(newPoint) < 0.0001f)
				moved = false;

			est.Cursor = ToolCursor.EDIT;

			UpdateProjectionLine(position);

			return true;
		}

		/// <summary>
		/// Places a point. A double click before any point resets the tool. The first click records
		/// the snapshot and sets the start. Later clicks count only if the cursor moved or dragged,
		/// so repeated clicks at one spot add nothing. After a successful split or close, the
		/// merged result is committed, the tool resets and the method returns early, because Reset
		/// has already set up the snapper.
		/// </summary>
		private void BeginInternal(C3DCursor cursor, bool forcePointPosition)
		{
			AbstractSnapper snapper = est.Snapper;
			if (ShapeExtrudeTool != null)
				ShapeExtrudeTool.HandleEnabled = false;

			if (clickNumber == 0 && cursor.IsDoubleClick)
			{
				Reset(cursor);
				return;
			}

			// An active snap takes precedence over the free cursor position.
			if (clickNumber > 0 && AbstractSnapper.SnapPosition(snapper.SnapResults) != null)
			{
				newPoint.Set(AbstractSnapper.SnapPosition(snapper.SnapResults));
			}

			if (clickNumber == 0)
			{
				// The press position is the reference for the drag threshold in Drag.
				dragCursorPos2D = cursor.Cursor2D;
				ClearOperations();
				AddSnapResults();
				moved = false;
				dragged = false;

				if (!forcePointPosition)
					newPoint.Set(DrawingPlanes.GetPosition(cursor, AbstractSnapper.SnapPosition(snapper.SnapResults)));
				DrawingPlanes.SetPoint(clickNumber, newPoint, CurrentSnapResults);
				PlaceFirstPoint(cursor);
				clickNumber++;
				TangentHandle(true);
			}
			else if (moved || dragged)
			{
				AddSnapResults();
				moved = false;
				dragged = false;
				DrawingPlanes.SetPoint(clickNumber, newPoint, CurrentSnapResults);
				clickNumber++;

				// The point is first inserted into any snapped edges of existing shapes, so the
				// split and loop checks find a real vertex there.
				InsertPointOnSnappedEdges(cursor, snapper.SnapResults, AbstractSnapper.SnapPosition(snapper.SnapResults));
				bool splitting = TrySplittingShape();
				if (!splitting)
				{
					if (cursor.IsValid3D)
					{
						// The last pending point is replaced by the final, possibly snapped,
						// newPoint; this happens only for a valid 3D cursor.
						polylineToAdd[^1] = newPoint.Clone();
					}
				}

				// The second point creates the first shape. Every later point tries closing on the
				// first vertex before it is appended.
				if (clickNumber == 2)
				{
					if (!splitting)
					{
						PlaceSecondPoint();
					}
				}
				else
				{
					if (!splitting)
						splitting = TryClosingShape();
					if (!splitting)
						PlaceNextPoint();
				}
				// The indirect loop check runs after every non-splitting click, including the
				// second one.
				if (!splitting)
					splitting = TryCloseLoopIndirectly();

				if (splitting)
				{
					ResetAndResnap(cursor);
				}
				UpdateOutlineHighlight();
				if (splitting)
				{
					return;
				}
			}
			SetupSnapper(cursor);
			// A double click after at least three points also closes the shape.
			if (cursor.IsDoubleClick && clickNumber > 2)
			{
				Finish(cursor);
			}
			ForceDistance(cursor, float.NaN);
			return;
		}

		/// <summary>
		/// The current snap results are copied into a new list, so later snapping cannot change the
		/// recorded results for this click.
		/// </summary>
		private void AddSnapResults()
		{
			List<SnapResult> list = Enumerable.ToList(est.Snapper.SnapResults);
			allSnapResults.Add(list);
		}

		private List<SnapResult> CurrentSnapResults
		{
			get
			{
				if (allSnapResults.Count > 0)
				{
					return allSnapResults[^1];
				}
				return null;
			}
		}

		/// <summary>
		/// Replaces the last snapshot with the current snapper results, used after inserting
		/// vertices so the snapshot refers to the new geometry.
		/// </summary>
		private void UpdateCurrentSnapResults()
		{
			if (allSnapResults.Count > 0)
			{
				allSnapResults.RemoveAt(allSnapResults.Count - 1);
				AddSnapResults();
			}
		}

		/// <summary>
		/// Creates the preview objects once. Their style depends on whether a distance is forced,
		/// and ForceDistance restyles them later.
		/// </summary>
		internal override void InitUI()
		{
			base.InitUI();
			Style styleForceDistance = HasForcedDistance ? Style.COL_FORCED : Style.COL_SELECTION;
			if (dragLine == 0)
			{
				dragLine = est.CreateLine(styleForceDistance);
			}
			if (endTangentLine == 0)
			{
				endTangentLine = est.CreateLine(styleForceDistance, Style.DASH);
			}
			if (dragArc == null)
			{
				dragArc = new C3DArc(est, 73, false, styleForceDistance);
				isValidArc = false;
			}
		}

		private bool ComputeArc(Vector3Df p0, Vector3Df p1, Vector3Df t0, Vector3Df planeNormal, int resolution, C3DArc arc, int endTangentLine)
		{
			// Given p0, p1, t0 and the normal on a plane:
			// starting on p0 going towards t0 the arc lines up with p1 perpendicular to t0 (on the plane)
			// A C3DArc object is used to compute the polyline of the arc
			// If p1 is parallel to t0 (on the plane), a line is chosen instead of an arc

			Vector3Df normal0 = t0.Cross(planeNormal).Normalize();
			// The centre lies where the line through p0 perpendicular to t0 meets the
			// perpendicular bisector of p0 and p1. Example: p0 (0,0,0), t0 (1,0,0), normal (0,1,0)
			// and p1 (1,0,1) give the centre (0,0,1) and radius 1, a quarter circle that at
			// resolution 15 has floor(90/15) = 6 segments.
			Vector3Df midPoint = p0.Add(p1).Mul(0.5f);
			Vector3Df normal = p1.Sub(p0, null).Cross(planeNormal).Normalize();
			// PARALLEL means p1 lies on the tangent line through p0; no circle fits, so false is
			// returned and the caller draws a segment.
			var intersectionLineResult = IntersectionUtilities.LineLine3D(p0, normal0, midPoint, normal, null);

			if (intersectionLineResult.type != IntersectionUtilities.LineLine3DResult.Type.PARALLEL)
			{
				var mid = intersectionLineResult.GetMidPoint(null);
				var dir1 = p0.Sub(mid, null).Normalize();
				var dir2 = p1.Sub(mid, null).Normalize();
				// The reference normal is flipped when needed so the sweep starts in the direction
				// of t0 rather than against it.
				var refplaneNormal = dir1.Cross(t0).Dot(planeNormal) >= 0 ? new Vector3Df(planeNormal) : planeNormal.Negated;
				double angleInDeg = dir1.AngleRefplane(dir2, refplaneNormal) * 180 / Math.PI;
				// At least one segment, so very short arcs still produce a polyline.
				int numSegments = Math.Max(1, (int)Math.Floor(angleInDeg / resolution));
				arc.NumSegments = numSegments;
				arc.SetArc(p0.Distance(mid), mid, dir1, dir2, refplaneNormal);

				// Arrow at end of arc.
				Vector3Df endTangent = arc.EndTangent;
				Vector3Df endPoint = arc.EndPoint;
				// The tangent line is 100 pixels long in world units at the end point on each
				// side, so it stays the same size on screen at any zoom.
				float size = new C3DSize(est, 100f, C3DSize.Unit.PIXEL).World(endPoint);
				est.SetPoints(endTangentLine, new Vector3Df[] { endPoint.Add(endTangent.Mul(size)), endPoint.Sub(endTangent.Mul(size), null) });
				return true;
			}
			return false;
		}


		/// <summary>
		/// Copies the arc preview points; withFirst and withLast decide whether the two end points
		/// are included. With 7 points and both flags, all 7 are returned; with neither, the 5
		/// interior ones.
		/// </summary>
		private List<Vector3Df> GetPointsForArc(bool withFirst, bool withLast)
		{
			List<Vector3Df> result;
			if (isValidArc)
			{
				Vector3Df[] pts = dragArc.Points;
				int len = pts.Length - 1;
				result = new List<Vector3Df>(((len - 1) + (withFirst ? 1 : 0)) + (withLast ? 1 : 0));
				for (int i = withFirst ? 0 : 1; i <= len - (withLast ? 0 : 1); i++)
				{
					result.Add(new Vector3Df(pts[i]));
				}
			}
			else
			{
				int numSegments = Math.Max(1, (int)Math.Floor(180.0 / currentArcResolution));
				result = new List<Vector3Df>((numSegments - 1) + (withFirst ? 1 : 0) + (withLast ? 1 : 0));
				for (int i = withFirst ? 0 : 1; i <= numSegments - (withLast ? 0 : 1); i++)
				{
					result.Add(MathUtilities.Interpolate(est.GetPoint(dragLine, 0), est.GetPoint(dragLine, 1), (float)i / numSegments, null));
				}
			}
			return result;
		}

		/// <summary>
		/// Builds the pending piece from the current state: the single first point, all arc points,
		/// or the start and end of a segment. Points are cloned so later changes to newPoint or
		/// currentStartPoint do not change them.
		/// </summary>
		private void ComputePolylineToAdd()
		{
			polylineToAdd.Clear();
			if (clickNumber == 0)
			{
				polylineToAdd.Add(newPoint.Clone());
			}
			else if (DrawingArc && isValidArc)
			{
				polylineToAdd.AddRange(GetPointsForArc(true, true));
			}
			else
			{
				polylineToAdd.Add(currentStartPoint.Clone());
				polylineToAdd.Add(newPoint.Clone());
			}
		}

		/// <summary>
		/// Rebuilds the snap guides. It adds global axes at the start when the first click hit no
		/// face, guides from the faces and edges snapped by the first click, guides for the shape
		/// being drawn, and local axes at the tangent handle while it is dragged.
		/// </summary>
		internal override void SetupSnapper(C3DCursor cursor)
		{
			AbstractSnapper snapper = est.Snapper;
			Vector3Df currentPlaneNormal = DrawingPlanes.Current.Normal;

			List<SnapResult> allsnaps = FirstSnapResults;
			HashSet<C3DBufferGeometry.Face> faces = DrawingToolsUtils.GetFacesForSnapFeatures(firstCreatedGeometry, allsnaps, currentPlaneNormal);
			List<C3DBufferGeometry.Edge> edges = DrawingToolsUtils.GetEdgesForSnapFeatures(allsnaps);
			// Once a shape exists its last vertex is the guide origin, otherwise the start point
			// is.
			Vector3Df currentPosition = CurrentVertex != null ? CurrentVertex.Position : currentStartPoint;

			LinkedList<SnapGuide> features = new LinkedList<SnapGuide>();

			if (faces.Count == 0 && clickNumber == 1)
			{
				AbstractSnapper.AddGlobalAxes(est, features, cursor.HasMainAxis ? cursor.mainAxis : Vector3Df.C_X, currentPosition, SnapGuide.SnapGuideType.GLOBAL_AXIS);
			}

			C3DBufferGeometry.Face currentShapeInProgressFace = null;
			if (firstCreatedGeometry != null)
			{
				currentShapeInProgressFace = firstCreatedGeometry.GetFace(0);
				// The face of the shape being drawn is removed here and handled separately by
				// CreateFeaturesOfCurrentFaceForSnapper.
				faces.Remove(currentShapeInProgressFace);
			}
			DrawingToolsUtils.CreateFeaturesForSnapper(snapper, features, faces, edges, currentPlaneNormal, FirstSnappedPosition, clickNumber >= 1 ? currentPosition : null);
			CreateFeaturesOfCurrentFaceForSnapper(features, currentShapeInProgressFace, currentPlaneNormal, currentPosition);

			if (tangentHandle.Selected)
			{
				var normal = tangentPlane.normal;
				var tangent = tangentPlane.tangent;
				AbstractSnapper.AddLocalAxes(est, features, tangentHandle.Position, tangent.Clone());
				AbstractSnapper.AddLocalAxes(est, features, tangentHandle.Position, normal.Cross(tangent));
			}

			snapper.SetSnapFeatures(features);
		}

		/// <summary>
		/// Adds right-angle guides at the start of the first recorded piece and at the end of the
		/// latest one, tangent guides for an arc in progress, and extension lines for every
		/// committed piece. Pieces without OperationInfo, such as vertex insertions, are skipped.
		/// </summary>
		internal void CreateFeaturesOfCurrentFaceForSnapper(ICollection<SnapGuide> features, C3DBufferGeometry.Face f, Vector3Df planeNormal, Vector3Df currentPos)
		{
			Vector3Df normal = new Vector3Df(0, 1, 0);
			if (f != null)
			{
				List<Vector3Df> shapeVertices = f.VerticesList;
				if (shapeVertices.Count >= 2)
				{
					normal = f.Normal;
					if (shapeVertices.Count <= 2)
					{
						normal = planeNormal; // Hack for two point polygons.
					}
					if (normal.Length < 0.01) // Degenerate case: Two connected and consecutive points are on the same position
					{
						normal = new Vector3Df(0, 1, 0);
					}
				}
			}

			// Commit order makes the first operation with info the earliest piece and the last one
			// the latest piece.
			OperationInfo earliestOperation = null;
			OperationInfo latestOperation = null;
			foreach (AbstractShapeOperationState operation in operations)
			{
				OperationInfo info = operationInfos.GetValueOrNull(operation);
				if (info != null)
				{
					if (earliestOperation == null)
						earliestOperation = info;
					latestOperation = info;
				}
			}
			if(earliestOperation != null)
			{
				if(earliestOperation.type == DrawingType.Segment)
				{
					// Segment data is start and end; Arc data is start, start tangent, end and end
					// tangent.
					var p0 = earliestOperation.data[0];
					var p1 = earliestOperation.data[1];
					AbstractSnapper.AddNinetyDegree(est, features, p0, p0, p1, normal);
				}else if(earliestOperation.type == DrawingType.Arc)
				{
					var p0 = earliestOperation.data[0];
					var t0 = earliestOperation.data[1];
					// A point one tangent length from the start gives the guide a direction.
					AbstractSnapper.AddNinetyDegree(est, features, p0, p0, p0.Add(t0), normal);
				}
			}

			Vector3Df currentEnd;
			Vector3Df currentTangentDir;
			if (latestOperation != null && latestOperation.type == DrawingType.Segment)
			{
				var p0 = latestOperation.data[0];
				var p1 = latestOperation.data[1];
				AbstractSnapper.AddNinetyDegree(est, features, p1, p1, p0, normal);
				currentEnd = p1;
				currentTangentDir = p1.Sub(p0, null).Normalize();
			}else if(latestOperation != null && latestOperation.type == DrawingType.Arc)
			{
				var p0 = latestOperation.data[2];
				var t0 = latestOperation.data[3];
				AbstractSnapper.AddNinetyDegree(est, features, p0, p0, p0.Add(t0), normal);
				currentTangentDir = t0;
				currentEnd = p0;
			} else { 
				// When no piece has been committed, the start point and the handle direction are
				// used.
				currentEnd = currentStartPoint;
				currentTangentDir = tangentHandle.Direction;
			}

			if (DrawingArc) //Current drawing (not yet commited)
			{
				Vector3Df p0 = currentEnd; //For arcs we recompute the entire arc when currentStartPoint and tangent are known. In essence the end point of the last obj.
				Vector3Df currentTangent0 = currentTangent ?? currentTangentDir;
				Vector3Df current = currentEnd;
				// The tangent guide is 200 pixels long in world units at the current end.
				float size = new C3DSize(est, 200f, C3DSize.Unit.PIXEL).World(current);
				Vector3Df endPoint = currentEnd.Add(currentTangent0.Mul(size));
				AbstractSnapper.AddTangentParallelAndNinetyDegree(est, features, p0, currentTangent0, current, endPoint, normal);
				foreach (C3DLine guideLine in est.Snapper.AdhocGuides)
				{
					// Ad hoc guide lines are projected onto the drawing plane before tangent
					// guides are built against them.
					var g0 = DrawingPlanes.Current.Project(guideLine.V0);
					var g1 = DrawingPlanes.Current.Project(guideLine.V1);
					AbstractSnapper.AddTangentParallelAndNinetyDegree(est, features, p0, currentTangent0, g0, g1, normal);
				}
			}
			//Add extension lines for commited segments and arcs
			foreach (AbstractShapeOperationState operation in operations)
			{
				OperationInfo info = operationInfos.GetValueOrNull(operation);
				if (info != null)
				{
					if(info.type == DrawingType.Segment) 
					{
						var p0 = info.data[0];
						var p1 = info.data[1];
						AbstractSnapper.AddExtensionLineAndParallel(est, features, currentPos, p0, p1);
					} else if (info.type == DrawingType.Arc)
					{
						// For an arc, each end point is passed together with its tangent from the
						// stored data.
						var p0 = info.data[0];
						var p1 = info.data[1];
						AbstractSnapper.AddExtensionLineAndParallelPoint(est, features, currentPos, p0, p1);
						var p2 = info.data[2];
						var p3 = info.data[3];
						AbstractSnapper.AddExtensionLineAndParallelPoint(est, features, currentPos, p2, p3);
					}
				}	
			}
		}

		/// <summary>
		/// Works only once a shape exists. The tangent is the arc end tangent or the drag line
		/// direction, and the normal is the drawing plane normal, Y when there is none. When the
		/// tangent leans more than 0.1 toward the normal, (t x n) x t makes the normal
		/// perpendicular: t (0.6,0.8,0) with n (0,1,0) gives (-0.8,0.6,0).
		/// </summary>
		private void ComputeTangentPlaneFromGeometry()
		{
			if (firstCreatedGeometry != null)
			{
				if (isValidArc)
				{
					tangentPlane.tangent = dragArc.EndTangent;
				}
				else
				{
					tangentPlane.tangent = est.GetPoint(dragLine, SEGMENT_V2).Sub(est.GetPoint(dragLine, SEGMENT_V1), null).Normalize();
				}
				var tangent = tangentPlane.tangent;
				var currentPlaneNormal = DrawingPlanes.Current.Normal;
				if (currentPlaneNormal == null)
				{
					currentPlaneNormal = Vector3Df.C_Y;
				}
				if (Math.Abs(tangent.Dot(currentPlaneNormal)) > 0.1f)
				{
					currentPlaneNormal = tangent.Cross(currentPlaneNormal).Cross(tangent).Normalize();
				}
				tangentPlane.normal = currentPlaneNormal;
			}
		}

		private static readonly Vector3Df DEFAULT_TANGENT = Vector3Df.C_NZ;
		
		/// <summary>
		/// A null tangent or normal marks the plane as not yet determined during
		/// UpdateTangentPlane's chain of attempts.
		/// </summary>
		internal sealed class TangentPlane
		{
			internal Vector3Df tangent = DEFAULT_TANGENT;
			internal Vector3Df normal = Vector3Df.C_Y;

			internal void Reset()
			{
				tangent = DEFAULT_TANGENT;
				normal = Vector3Df.C_Y;
			}

			internal bool IsValid()
			{
				return tangent != null && normal != null;
			}
		}

		/// <summary>
		/// Projects dir into the face plane with (n x d) x n. When dir is nearly parallel to the
		/// normal (|dot| &gt;= 0.9), an orthogonal of the normal is used, and if that is too short
		/// a permutation of dir is used. The face normal becomes the plane normal.
		/// </summary>
		private void ComputeTangentPlaneFromFace(C3DBufferGeometry.Face f, Vector3Df dir)
		{
			if (f != null)
			{
				Vector3Df normal = f.Normal;
				if (Math.Abs(normal.Dot(dir)) < 0.9f)
				{
					tangentPlane.tangent = normal.Cross(dir).Cross(normal).Normalize();
				}
				else
				{
					tangentPlane.tangent = normal.Orthogonal.Normalize();
					if (tangentPlane.tangent.Length < 0.1f)
					{
						tangentPlane.tangent = new Vector3Df(dir.c[1], dir.c[2], -dir.c[0]);
					}
				}
				tangentPlane.normal = normal;
			}
		}

		/// <summary>
		/// Returns the face whose normal has the largest absolute Y component; on ties the first
		/// one enumerated wins, and an empty collection gives null.
		/// </summary>
		private static C3DBufferGeometry.Face PickFaceForTangent(ICollection<C3DBufferGeometry.Face> faces)
		{
			var iterator = faces.GetEnumerator();
			C3DBufferGeometry.Face largestFace = null;
			while (iterator.MoveNext())
			{
				C3DBufferGeometry.Face f = iterator.Current;
				if (largestFace == null || Math.Abs(f.Normal.Y) > Math.Abs(largestFace.Normal.Y))
				{
					largestFace = f;
				}
			}
			return largestFace;
		}


		private void ComputeTangentPlaneFromEdge(C3DBufferGeometry.Edge e)
		{
			if (e != null)
			{
				ICollection<C3DBufferGeometry.Face> faces = C3DBufferGeometry.FindFacesFromEdge(e.Geometry, e);
				C3DBufferGeometry.Face face = PickFaceForTangent(faces);
				if (face != null)
				{
					// The edge direction crossed with the face normal lies in the face and points
					// away from the edge.
					ComputeTangentPlaneFromFace(face, e.Direction.Cross(face.Normal));
				}
			}
		}

		private void ComputeTangentPlaneFromVertex(C3DBufferGeometry.Vertex v)
		{
			if (v != null)
			{
				ICollection<C3DBufferGeometry.Face> faces = v.FindFaces();
				C3DBufferGeometry.Face f = PickFaceForTangent(faces);
				if (f == null)
				{
					return;
				}
				// Each edge of the chosen face that touches the vertex recomputes the plane, so
				// the last matching edge decides.
				foreach (C3DBufferGeometry.Edge edge in f.EdgeComponents)
				{
					if (edge.GetVertexIndex(0) == v.Index || edge.GetVertexIndex(1) == v.Index)
					{
						ComputeTangentPlaneFromFace(f, edge.Direction.Cross(f.Normal));
					}
				}

			}
		}

		/*
		 * Uses different methods in order to find a plane orientation used as initial tangent for the tangent UI handle.
		 * If no plane can be determined default orientation is used (XZ).
		 * Whether or not it shall consider snapping target informations (the tangent gets reset when a new shape is created) or if it shall use the current drawing plane tangent instead. 
		 */
		private void UpdateTangentPlane(bool considerSnappingOptions)
		{
			// Both are cleared so IsValid stays false until one source succeeds: first the drawn
			// geometry, then, only when asked, the first click's snapped edge, vertex and face,
			// and finally the default.
			tangentPlane.tangent = null;
			tangentPlane.normal = null;
			ComputeTangentPlaneFromGeometry();

			if (considerSnappingOptions && FirstSnapResult != null)
			{
				if (!tangentPlane.IsValid())
				{
					ComputeTangentPlaneFromEdge(FirstSnapResult.SnapEdge);
				}
				if (!tangentPlane.IsValid())
				{
					ComputeTangentPlaneFromVertex(FirstSnapResult.SnapVertex);
				}

				if (!tangentPlane.IsValid())
				{
					ComputeTangentPlaneFromFace(FirstSnapResult.SnapFace, DEFAULT_TANGENT);
				}
			}

			if (!tangentPlane.IsValid())
			{
				tangentPlane.Reset();
			}
		}

		/// <summary>
		/// Tries an arc when in arc mode and falls back to a straight segment. The render nodes are
		/// swapped so that only the arc with its tangent line, or only the line, is shown.
		/// </summary>
		private void UpdateNewGeometry()
		{
			Vector3Df p0 = currentStartPoint;
			Vector3Df p1 = newPoint;
			isValidArc = false;
			if (DrawingArc)
			{
				// A tangent set by the user has priority over the computed one.
				Vector3Df currenTangent0 = currentTangent ?? tangentPlane.tangent;
				isValidArc = ComputeArc(p0, p1, currenTangent0, tangentPlane.normal, currentArcResolution, dragArc, endTangentLine);
			}
			if (!isValidArc)
			{
				//Segment 
				est.SetPoints(dragLine, new Vector3Df[] { p0, p1 });
			}

			est.UIRoot.RemoveLineRenderNode(dragArc.handle);
			est.UIRoot.RemoveLineRenderNode(endTangentLine);
			est.UIRoot.RemoveLineRenderNode(dragLine);
			if (isValidArc)
			{
				est.UIRoot.AddLineRenderNode(dragArc.handle);
				est.UIRoot.AddLineRenderNode(endTangentLine);
			}
			else
			{
				est.UIRoot.AddLineRenderNode(dragLine);
			}
		}

		/// <summary>
		/// In arc mode after the first click, places the tangent handle at the start with the
		/// current tangent and plane normal; otherwise it is hidden. resetTangent discards the
		/// user's tangent.
		/// </summary>
		private void TangentHandle(bool resetTangent)
		{
			if (resetTangent)
			{
				currentTangent = null;
			}
			if (clickNumber > 0 && DrawingArc)
			{
				tangentHandle.ForcePosition(false, currentStartPoint);
				tangentHandle.Direction = currentTangent ?? tangentPlane.tangent;
				tangentHandle.PlaneNormal = tangentPlane.normal;
			}
			tangentUI.HandlesVisible = clickNumber > 0 && DrawingArc;
		}

		/// <summary>
		/// Inserts the first point into snapped edges, then sets the start and takes the tangent
		/// plane from the snapped objects as well.
		/// </summary>
		private void PlaceFirstPoint(C3DCursor cursor)
		{	
			AbstractSnapper snapper = est.Snapper;
			InsertPointOnSnappedEdges(cursor, FirstSnapResults, AbstractSnapper.SnapPosition(snapper.SnapResults));

			currentStartPoint.Set(newPoint);
			UpdateTangentPlane(true);
			UpdateNewGeometry();
		}

		/// <summary>
		/// Tries to split a face with the pending piece. Once a shape exists, the current snap must
		/// be a position that is not on a face, and the first click must have hit a geometry. For
		/// each common face of the first and current snaps, the full polyline must have every click
		/// on that face and lie inside it. Returns true when a split was committed, or when a
		/// generated shape was hit.
		/// </summary>
		private bool TrySplittingShape()
		{
			bool fromNothing = firstCreatedGeometry == null;

			AbstractSnapper snapper = est.Snapper;
			if (!fromNothing &&
			    !(AbstractSnapper.SnapPosition(snapper.SnapResults) != null &&
			     AbstractSnapper.SnapFace(snapper.SnapResults) == null &&
			     FirstSnappedGeometry != null)) //Must not already be snapped to face/shape before entering this method
				return false;

			ToolShape commonGeometry = FindCommonGeometry(FirstSnapResults, snapper.SnapResults);
			if (commonGeometry != null)
			{
				List<SnapResult> ssr1 = AbstractSnapper.FindSnapObjectsIgnoreFacesnap(FirstSnapResults, commonGeometry, true);
				List<SnapResult> ssr2 = AbstractSnapper.FindSnapObjectsIgnoreFacesnap(snapper.SnapResults, commonGeometry, true);
				if (ssr1 != null && ssr2 != null)
				{
					foreach (ShapeOperationsUtils.FindCommonFacesResult fc in ShapeOperationsUtils.FindSnapResultCommonFaces(ssr1, ssr2))
					{
						SnapResult s1 = fc.s1;
						SnapResult s2 = fc.s2;
						// Identical start and end snaps would give a split of zero length, so the
						// search stops.
						if (s1.Equals(s2))
							return false;
						// From nothing, the polyline starts at the first snap position; otherwise
						// it starts with the vertices of the drawn shape. GetRange(1, Count - 2)
						// adds only the interior pending points, none for a plain segment.
						List<Vector3Df> finalPolyline = fromNothing
							? [s1.SnapPosition]
							: firstCreatedGeometry.GetFace(0).VerticesList;
						finalPolyline.AddRange(polylineToAdd.GetRange(1,
							polylineToAdd.Count - 2));
						finalPolyline.Add(s2.SnapPosition);

						ToolShape currentlyDrawingShape =
							fromNothing ? commonGeometry : AbstractSnapper.GetSnappedGeometry(fc.s1);
						C3DBufferGeometry.Face f = currentlyDrawingShape.GetFace(fc.faceIdx);
						if (AllSnappedToFace(f) &&
						    DrawingToolsUtils.IsPolylineInsideFaceCapped(finalPolyline, f, true))
						{
							// A generated shape counts as handled, but no operation is committed
							// for it.
							if (fromNothing && ShapeOperationsUtils.IsGenerated(commonGeometry))
								return true;

							if (currentlyDrawingShape.HasHoles &&
							    currentlyDrawingShape.Geometry.HoleHelper.FaceHasHoles(fc.faceIdx))
							{
								if (fromNothing)
								{
									SplitNewShapeWithHoles(currentlyDrawingShape, finalPolyline);
								}
								else
								{
									SplitShapeWithHoles(currentlyDrawingShape, finalPolyline);
								}
							}
							else
							{
								SplitShapeWithoutHoles(s1, s2, f, finalPolyline);
							}

							return true;
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Commits the polyline as an open shape, then combines it with the holed shape; both
		/// operations are recorded for undo.
		/// </summary>
		private ISet<IC3DObject> SplitNewShapeWithHoles(ToolShape geom, List<Vector3Df> polyline)
		{
			//Draw new shape until last point on shape		
			CreateShapeState createState = new CreateShapeState(est, polyline, true);
			AddOperation(createState, true);
			createState.Geometry.IsClosedPolygon = false;
			//Combine new shape with current shape
			ClosePolygonAlignNormalsCombineState combineOp = new ClosePolygonAlignNormalsCombineState(est, createState.Geometry, est.GetNegatedViewVectorRelative(polyline[^1]), geom, true, true);
			AddOperation(combineOp, true);

			return combineOp.NewShapes;
		}

		/// <summary>
		/// Appends the polyline to the drawn shape at its current edge, then combines the drawn
		/// shape with the holed one.
		/// </summary>
		private ISet<IC3DObject> SplitShapeWithHoles(ToolShape geom, List<Vector3Df> polyline)
		{
			//Insert draw points into existing shape	
			InsertVerticesState insert = new InsertVerticesState(CurrentEdge, polyline);
			AddOperation(insert, true);
			//Combine new shape with current shape
			ClosePolygonAlignNormalsCombineState combineOp = new ClosePolygonAlignNormalsCombineState(est, firstCreatedGeometry, est.GetNegatedViewVectorRelative(polyline[^1]), geom, true, true);
			AddOperation(combineOp, true);

			return combineOp.NewShapes;
		}

		/// <summary>
		/// Appends the loop points when there are any, then closes the drawn shape against the
		/// first snapped geometry and applies the current material to the result.
		/// </summary>
		private ISet<IC3DObject> CloseShapeAfterIndirectLoop(List<Vector3Df> polyline)
		{
			if (polyline.Count > 0)
			{
				InsertVerticesState insert = new InsertVerticesState(CurrentEdge, polyline);
				AddOperation(insert, true);
			}
			ClosePolygonAlignNormalsCombineState state = new ClosePolygonAlignNormalsCombineState(est, firstCreatedGeometry,
				est.GetNegatedViewVectorRelative(firstCreatedGeometry.VertexPosition(0, null)), FirstSnappedGeometry, true, false);
			AddOperation(state, true);

			est.material.ApplyMaterial(state.NewGeometry);

			return state.NewShapes;
		}

		/// <summary>
		/// More than two points use a polyline split; exactly two use a simple split between the
		/// two snap positions. Returns the shapes the operation produced.
		/// </summary>
		private ISet<ToolShape> SplitShapeWithoutHoles(SnapResult s1, SnapResult s2, C3DBufferGeometry.Face f, List<Vector3Df> polyline)
		{
			if (polyline.Count > 2)
			{
				SplitShapePolylineState splitState = new SplitShapePolylineState(est, firstCreatedGeometry, polyline, s1.SnapVertex,
					s1.SnapEdge, s2.SnapVertex, s2.SnapEdge, f, false);
				AddOperation(splitState, true);
				return splitState.IC3DObjectsToAdd;
			}

			SplitShapeState splitState2 = new SplitShapeState(est, s1.SnapVertex,
				s1.SnapEdge, polyline[0], s2.SnapVertex, s2.SnapEdge, polyline[1], false, f, false);
			AddOperation(splitState2, true);
			return new HashSet<ToolShape>(splitState2.NewShapes);
		}

		/// <summary>
		/// Creates the first open shape from the pending piece and moves the start to its last
		/// vertex for the next piece.
		/// </summary>
		private void PlaceSecondPoint()
		{	
			// create first geometry with two points
			CreateFirstShapeOperation();
			currentStartPoint.Set(CurrentVertex.Position);

			UpdateTangentPlane(false);
			UpdateNewGeometry();
			TangentHandle(true);
		}

		/// <summary>
		/// Arc data comes from the arc preview; segment data is the first two pending points,
		/// cloned.
		/// </summary>
		private OperationInfo CreateOperationInfo()
		{
			OperationInfo info;
			if (DrawingArc && isValidArc)
			{
				info = new OperationInfo(DrawingType.Arc, dragArc.StartPoint, dragArc.StartTangent, dragArc.EndPoint,
					dragArc.EndTangent);
			}
			else
			{
				info = new OperationInfo(DrawingType.Segment, polylineToAdd[SEGMENT_V1].Clone(), polylineToAdd[SEGMENT_V2].Clone());
			}

			return info;
		}

		/// <summary>
		/// The pending points are copied, so clearing polylineToAdd later does not change the new
		/// shape's input. Vertex 1 of the edge right after creation becomes the closing target.
		/// </summary>
		private void CreateFirstShapeOperation()
		{
			List<Vector3Df> finalPolyline = Enumerable.ToList(polylineToAdd);
			CreateShapeState firstCreateInsert = new CreateShapeState(est, finalPolyline, true);
			OperationInfo info = CreateOperationInfo();
			AddOperation(firstCreateInsert, info);
			firstCreatedGeometry = firstCreateInsert.Geometry;
			firstCreatedVertex = CurrentEdge.GetVertex(1);
			firstCreatedGeometry.IsClosedPolygon = false;
		}

		/// <summary>
		/// The first pending point is already the shape's last vertex, so only the rest is
		/// appended.
		/// </summary>
		private void CreateFurtherShapeOperation()
		{
			List<Vector3Df> finalPolyline = Enumerable.ToList(polylineToAdd);
			finalPolyline.RemoveAt(0);
			InsertVerticesState insert = new InsertVerticesState(CurrentEdge, finalPolyline);
			OperationInfo info = CreateOperationInfo();
			AddOperation(insert, info);
		}

		private ClosePolygonAlignNormalsCombineState CreateLastShapeOperation(ToolShape targetGeometry)
		{
				int numPoints = polylineToAdd.Count;
				List<Vector3Df> finalPolyline = new List<Vector3Df>();
				// Skips the first point, which is already the current vertex, and the last one, so
				// the closing point that coincides with the first vertex is not inserted again.
				for (int i = 1; i < numPoints - 1; i++)
				{
					finalPolyline.Add(polylineToAdd[i]);
				}
				// Dynamic buffer objects are moved to static before closing.
				est.MoveAllDynamicBufferObjectsToStatic();

				AbstractShapeOperationState insert = null;
				// Interior arc points are inserted first, then closing is committed and both are
				// merged into one composite. With no interior points, the state returned by the
				// close commit is what gets recorded.
				if (DrawingArc && finalPolyline.Count > 0)
				{
					est.SetUndoMark();
					insert = new InsertVerticesState(CurrentEdge, finalPolyline);
					est.Commit(insert);
				}

				ClosePolygonAlignNormalsCombineState state = new ClosePolygonAlignNormalsCombineState(est, firstCreatedGeometry, est.GetNegatedViewVectorRelative(firstCreatedGeometry.VertexPosition(0, null)), targetGeometry, true, false);

				if (insert != null)
				{
					est.Commit(state);
					if (targetGeometry == null)
						est.material.ApplyMaterial(state.NewGeometry);
					est.ConvertToComposite();
				}
				else
				{
					insert = est.Commit(state);
				}

				AddOperation(insert, false);
				return state;
		}

		/// <summary>
		/// Closes the polygon when the click snaps, not on a face, to within 0.001 of the closing
		/// vertex. It combines with the first geometry snapped by any click and makes the shape a
		/// hole when it lies inside that face.
		/// </summary>
		private bool TryClosingShape()
		{	
			AbstractSnapper snapper = est.Snapper;
			if (AbstractSnapper.SnapPosition(snapper.SnapResults) != null && AbstractSnapper.SnapFace(snapper.SnapResults) == null)
			{
				SnapResult firstSnapObject = AbstractSnapper.FindFirstSnapObjectIgnoreFacesnap(snapper.SnapResults, null);
				if (firstSnapObject != null && firstSnapObject.SnapPosition != null && firstSnapObject.SnapPosition.Distance(firstCreatedVertex.Position) < 0.001f)
				{ //Snapping accually to the first created vertex
					ToolShape targetGeometry = FirstSnappedGeometryAllsnaps;
					ClosePolygonAlignNormalsCombineState state = CreateLastShapeOperation(targetGeometry);
					HandleDonut(firstCreatedGeometry, targetGeometry, state);

					if (targetGeometry == null || targetGeometry == firstCreatedGeometry) //Either if no other shape is selected as or if a new generated shape is selected for snapping
						est.material.ApplyMaterial(state.NewGeometry);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Appends the piece to the shape that owns the current edge, keeps it open, moves the
		/// start to the new last vertex and refreshes the preview.
		/// </summary>
		private void PlaceNextPoint()
		{	
			ToolShape shape = (ToolShape)CurrentEdge.Container;
			CreateFurtherShapeOperation();
			shape.IsClosedPolygon = false;

			// set second point
			if (firstCreatedVertex == null)
			{
				firstCreatedVertex = CurrentVertex;
			}
			if (firstCreatedGeometry == null)
			{
				firstCreatedGeometry = shape;
			}
			currentStartPoint.Set(CurrentVertex.Position);

			UpdateTangentPlane(false);
			UpdateNewGeometry();
			TangentHandle(true);
			est.UpdateAll(CollectionUtilities.Singleton(shape));
		}

		/// <summary>
		/// Groups the snapped edges by container so each shape gets one insertion operation for the
		/// point. It then snaps again at the first result's position so the results refer to the
		/// new vertex, and replaces the last snapshot. Returns true when anything was inserted.
		/// </summary>
		private bool InsertPointOnSnappedEdges(C3DCursor cursor, List<SnapResult> snaps, Vector3Df point)
		{	
			List<C3DBufferGeometry.Edge> edges = AbstractSnapper.GetAllSnappedEdgeComponents(snaps, true);
			Dictionary<IC3DSuperGeometryContainer, List<C3DBufferGeometry.Edge>> edgesPerContainer = new Dictionary<IC3DSuperGeometryContainer, List<C3DBufferGeometry.Edge>>();
			foreach (C3DBufferGeometry.Edge e in edges)
			{
				if (edgesPerContainer.ContainsKey(e.Container))
				{
					edgesPerContainer.GetValueOrNull(e.Container).Add(e);
				}
				else
				{
					edgesPerContainer[e.Container] = [e];
				}
			}
			foreach(IC3DSuperGeometryContainer container in edgesPerContainer.Keys)
			{
				//insert point on line(s)
				InsertVerticesState insert = new InsertVerticesState(edgesPerContainer.GetValueOrNull(container), new Vector3Df(point));
				AddOperation(insert, true);
			}
			bool inserted = edgesPerContainer.Count > 0;
			if (inserted)
			{
				AbstractSnapper snapper = est.Snapper;
				// The screen position of the first snap result drives a synthetic cursor for the
				// new snap.
				Vector2Df forcedLocation = est.TaldaFenViewport(snapper.SnapResults[0].SnapPosition);
				snapper.Snap(est.NewCursor(false, new Point(forcedLocation.c[0], forcedLocation.c[1]), snapper.SnapResults[0].SnapPosition, 0, C3DCursor.SnapTypesForSnapTargets(SnapTargets(cursor)), 0), SnapTargets(cursor));
				UpdateHoveredComponent(cursor);
				UpdateCurrentSnapResults();
			}
			return inserted;
		}

		/// <summary>
		/// True only if every click's snapshot has a result on the face's container that is the
		/// face itself or an edge or vertex bordering it. With no snapshots it returns true.
		/// </summary>
		private bool AllSnappedToFace(C3DBufferGeometry.Face f)
		{
			foreach(List<SnapResult> snapResults in allSnapResults)
			{
				bool b = false;
				foreach (SnapResult s in snapResults)
				{
					if (s.SnappedContainer == f.Container)
					{
						
						if (s.SnapFace != null && s.SnapFace.Index == f.Index)
						{
							b = true;
						}
						List<int> faceIndices = ShapeOperationsUtils.GetFaceIndices(s.SnapEdge, s.SnapVertex);
						if (faceIndices.Contains(f.Index))
						{
							b = true;
						} 
					}
				}
				if (!b)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// For each snapped container, collects the union of face indices: a face snap adds its
		/// index, an edge or vertex snap adds its adjacent faces. Containers without faces are left
		/// out.
		/// </summary>
		private static Dictionary<IC3DSuperGeometryContainer, IntList> FindSnappedFaces(List<List<SnapResult>> multiSnapResults)
		{
			Dictionary<IC3DSuperGeometryContainer, IntList> result = new Dictionary<IC3DSuperGeometryContainer, IntList>();
			foreach (List<SnapResult> snapResults in multiSnapResults)
			{
				foreach (SnapResult s in snapResults)
				{
					IC3DSuperGeometryContainer container = s.SnappedContainer;
					if (container != null)
					{
						IntList newList = new IntList();
						if (s.SnapFace != null)
						{
							newList.AddIfUnique(s.SnapFace.Index);
						}
						else
						{
							newList.AddRangeIfUnique(ShapeOperationsUtils.GetFaceIndices(s.SnapEdge, s.SnapVertex));
						}
						if (newList.Count > 0)
						{
							if (result.ContainsKey(container))
							{
								result.GetValueOrNull(container).AddRangeIfUnique(newList);
							}
							else
							{
								result[container] = newList;
							}
						}
					}
				}
			}
			return result;
		}
		
		//Returns true if the intersection continues
		private bool HandleCurrentlineShapeIntersections(C3DCursor cursor, Vector3Df prevPoint, List<SnapResult> previousSnapResult,
				List<Vector3Df> alreadyVisited)
		{
			// Only the faces snapped at the previous click or now are put into each container's
			// graph, together with the pending polyline.
			Dictionary<IC3DSuperGeometryContainer, IntList> snappedFaces = FindSnappedFaces([previousSnapResult, est.Snapper.SnapResults]);
			IC3DSuperGeometryContainer containerToSplit = null;
			Vector3Df newIntersectionPoint = null;
			int indexEdge = -1;

			foreach (IC3DSuperGeometryContainer container in snappedFaces.Keys)
			{
				GraphModel graph = new GraphModel();
				GraphUtilities.AddGeometryToGraph(graph, (IC3DGeometryContainer)container, true,  null, null, snappedFaces.GetValueOrNull(container));
				List<GraphEdge> edges = new List<GraphEdge>(); //Holds all edges of the current polyline 
				GraphNode previousNode = null;
				foreach (Vector3Df pos in polylineToAdd)
				{
					GraphNode node = new GraphNode(pos);
					graph.AddNode(node);
					if (previousNode != null)
					{
						GraphEdge edge = new GraphEdge(previousNode, node);
						graph.AddEdges(edge);
						edges.Add(edge);
					}
					previousNode = node;
				}
				IDictionary<GraphEdge, List<GraphUtilities.IntersectionDescriptionEdge>> intersections = GraphUtilities.FindSelfIntersectionsSorted(graph, true);
				foreach (GraphEdge edge in edges)
				{
					if (intersections.GetValueOrNull(edge) != null)
					{
						foreach (GraphUtilities.IntersectionDescriptionEdge insec in intersections.GetValueOrNull(edge))
						{
							// Only non-parallel crossings closer than 0.001 count; those within
							// 0.01 of a crossing already handled are ignored.
							if (insec.IntersectionResult.type == IntersectionUtilities.SegmentSegment3DResult.Type.NOT_PARALLEL && insec.IntersectionResult.distance < 0.001f)
							{
								bool visited = false;
								foreach(Vector3Df visitedIP in alreadyVisited)
								{
									if (insec.intersectionPosition.Distance(visitedIP) < 0.01f)
									{
										visited = true;
										break;
									}
								}
								// Of the remaining crossings, the one nearest the previous point
								// is chosen, so the polyline is split in order along its length.
								if (!visited && (newIntersectionPoint == null || newIntersectionPoint.Distance(prevPoint) > insec.intersectionPosition.Distance(prevPoint)))
								{
									newIntersectionPoint = insec.intersectionPosition;
									containerToSplit = container;
									indexEdge = edges.IndexOf(edge);
								}
							}
						}
					}
				}
			}
			if (containerToSplit != null)
			{
				// The pending polyline is cut at the crossing: the points up to the crossing edge,
				// then the crossing itself.
				List<Vector3Df> tmpPolylineList = Enumerable.ToList(polylineToAdd);
				polylineToAdd.Clear();
				for (int i = 0; i <= indexEdge; i++)
				{
					polylineToAdd.Add(tmpPolylineList[i]);
				}
				polylineToAdd.Add(newIntersectionPoint.Clone());
				alreadyVisited.Add(newIntersectionPoint);

				// Guide snapping is paused so the synthetic cursor snaps exactly onto the crossing
				// point.
				bool guidePaused = snapTargets.PauseSnappingTo(com.esri.lib3d.snapper.SnapTargets.SnapTarget.GUIDE);
				C3DCursor intersectionPoint2D = est.NewCursor(false, ViewSnapResult.NewPointSnap(est, est.TaldaFenViewport(newIntersectionPoint), newIntersectionPoint), 0, 1);
				DrawingType tmpDrawingType = drawingType;
				
				//To a machine obvious method of state change to split the shape into 3 
				MoveInternal(intersectionPoint2D);
				BeginInternal(intersectionPoint2D, false);
				// A split resets drawingType to Segment, so the saved mode is restored.
				drawingType = tmpDrawingType;
				// If no shape exists after the click, a second synthetic click places the point
				// again.
				if (CurrentVertex == null)
				{
					MoveInternal(intersectionPoint2D);
					BeginInternal(intersectionPoint2D, false);
				}
				MoveInternal(cursor);

				// The rest of the polyline now starts at the new start point and continues with
				// the points after the crossing.
				polylineToAdd.Clear();
				polylineToAdd.Add(currentStartPoint.Clone());
				for (int i = indexEdge + 1; i < tmpPolylineList.Count; i++)
				{
					polylineToAdd.Add(tmpPolylineList[i]);
				}

				if (guidePaused)
					snapTargets.SnapTo(cursor, com.esri.lib3d.snapper.SnapTargets.SnapTarget.GUIDE);
				
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns the first geometry, in nested order, that both lists snapped to; null if none.
		/// </summary>
		private static ToolShape FindCommonGeometry(List<SnapResult> snapResults1, List<SnapResult> snapResults2)
		{
			foreach (SnapResult r in snapResults1)
			{
				if (r.SnapObject != null)
				{
					foreach (SnapResult r2 in snapResults2)
					{
						if (r2.SnapObject != null)
						{
							ToolShape s1 = AbstractSnapper.GetSnappedGeometry(r);
							if (s1 != null && s1 == AbstractSnapper.GetSnappedGeometry(r2))
							{
								return s1;
							}
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// When the first click snapped a face, every click stayed on it, and the closed polygon
		/// lies inside it, the new face is set as a hole in that face of the combined geometry.
		/// </summary>
		private void HandleDonut(ToolShape newGeometry, ToolShape targetGeometry, ClosePolygonAlignNormalsCombineState state)
		{
			C3DBufferGeometry.Face face = AbstractSnapper.GetFirstSnappedFace(FirstSnapResults);
			if (face == null)
			{
				return;
			}
			if (!AllSnappedToFace(face))
			{
				return;
			}
			C3DBufferGeometry.Face f = face.Geometry.GetFace(face.Index);
			if (!DrawingToolsUtils.IsPolylineInsideFaceCapped(firstCreatedGeometry.GetFace(0).VerticesList, f, false))
			{
				return;
			}

			SetHoleState insert = new SetHoleState(state.NewGeometry, state.GetNewFaceIndex(targetGeometry, face.Index), state.GetNewFaceIndex(newGeometry, 0), true);
			AddOperation(insert, true);

		}
		
		//Does not construct if a hole is closed
		private bool TryCloseLoopIndirectly()
		{
			C3DBufferGeometry.Edge currentEdge = CurrentEdge;
			ToolShape targetGeometry;

			AbstractSnapper snapper = est.Snapper;
			targetGeometry = AbstractSnapper.GetSnappedGeometry(AbstractSnapper.FirstSnapResult(snapper.SnapResults));

			// Needs a snap to an edge or vertex of some geometry, a first click that hit geometry
			// but no face, and both geometries at no more than 200 as measured by
			// VertexAttr[0].Length / 3.
			if (FirstSnappedGeometry == null || AbstractSnapper.SnapPosition(snapper.SnapResults) == null || AbstractSnapper.SnapFace(snapper.SnapResults) != null || targetGeometry == null || FirstSnappedFace != null
				|| FirstSnappedGeometry.VertexAttr[0].Length / 3 > 200 
				|| targetGeometry.VertexAttr[0].Length/3 > 200
				)
			{ //Needs to snap to edge or vertex, contain no previous cache scenario and no to exessive geometry or neighbor size
				return false;
			}

			ToolShape currentShape = (ToolShape) currentEdge.Container;
			int faceIndex = currentEdge.FaceIndex;
			// The previous edge is at the face's entry in Faces[0] minus 2, and the first created
			// edge at index 0; these are the only drawn edges allowed to touch other geometry.
			C3DBufferGeometry.Edge previousCreatedEdge = currentShape.GetEdge(faceIndex, currentShape.Faces[0][faceIndex] - 2);
			C3DBufferGeometry.Edge firstCreatedEdge = currentShape.GetEdge(faceIndex, 0);

			GraphModel graph = new GraphModel();
			GraphUtilities.AddGeometryToGraph(graph, FirstSnappedGeometry, true);

			//Add new extraction geometry shape
			if (targetGeometry != FirstSnappedGeometry)
			{
				GraphUtilities.AddGeometryToGraph(graph, targetGeometry, true);
			}

			HashSet<C3DBufferGeometry.Edge> cutOut = new HashSet<C3DBufferGeometry.Edge>();
			Dictionary<object, GraphEdge> edgeCutOut = new Dictionary<object, GraphEdge>();
			// The drawn shape's own edges are kept out of the graph; edgeCutOut maps each of them
			// to its graph edge.
			for (int i = 0; i < currentShape.Faces[0][faceIndex] - 1; i++) //Remove all edges which belong to the current generated shape
			{
				cutOut.Add(currentShape.GetEdge(faceIndex, i));
			}
			GraphUtilities.AddGeometryToGraph(graph, (IC3DGeometryContainer) CurrentEdge.Container, false, cutOut, edgeCutOut);   //add from won geometry, but not own edges
			
			C3DBoundingBox bbox = FirstSnappedGeometry.BoundingBox;
			bbox.Add(targetGeometry.BoundingBox);
			bbox.Add(CurrentEdge.Container.BoundingBox);
			HashSet<ToolShape> neighbors = new HashSet<ToolShape>([FirstSnappedGeometry, targetGeometry, (ToolShape) CurrentEdge.Container]);
			ISet<ToolShape> alreadyAdded = CGAUtilities.FindDerivablesInBoundingbox(est, bbox, 0);
			AddNeighborsToGraph(200, graph, neighbors, alreadyAdded);
			// Runs once, adding one more ring of neighbours around the bounding box hits.
			for (int i = 0; i < 1; i++)
			{
				ISet<ToolShape> nextLayerNeighbors = new HashSet<ToolShape>();
				foreach (ToolShape shape in alreadyAdded)
				{
					if (!neighbors.Contains(shape))
					{
						bbox = shape.BoundingBox;
						nextLayerNeighbors.AddRange(CGAUtilities.FindDerivablesInBoundingbox(est, bbox, 0));
					}
				}
				AddNeighborsToGraph(200, graph, neighbors, nextLayerNeighbors);
				alreadyAdded.AddRange(nextLayerNeighbors);
			}
			GraphUtilities.CombineIntersectingNodes(graph, edgeCutOut, true);
			var intersections = GraphUtilities.FindSelfIntersectionsSorted(graph, true, false);
			foreach (GraphEdge edge in intersections.Keys)
			{
				List<GraphUtilities.IntersectionDescriptionEdge> intsection = intersections.GetValueOrNull(edge);
				foreach (C3DBufferGeometry.Edge polylineEdge in cutOut)
				{
					if (edgeCutOut.GetValueOrNull(polylineEdge) == edge)
					{
						if (polylineEdge == firstCreatedEdge || polylineEdge == previousCreatedEdge) //Only one intersection expected
						{
							// The first and previous edges may have no crossing, or one that
							// IsIntersectingIgnoreSharedTvert does not count; anything else, and
							// any crossing on another drawn edge, aborts.
							if (intsection.Count <= 1 && (intsection.Count != 1 || !intsection[0].IntersectionResult.IsIntersectingIgnoreSharedTvert)) 
							{
								continue;
							}
							else
							{
								return false;
							}
						}
						else
						{
							return false;
						}
					}
				}
			}
			GraphUtilities.SplitOnIntersectionsAdvanced(graph, intersections, edgeCutOut);
			var normal = DrawingPlanes.Current.Normal;
			var basis = BasisUtilities.CreateBasisYUp(normal);
			var loops = FastLoopExtractor.Extract(graph.Edges, CollectionUtilities.Singleton(edgeCutOut.GetValueOrNull(previousCreatedEdge)), 0, false, basis, normal);
			var loops2 = FastLoopExtractor.Extract(graph.Edges, CollectionUtilities.Singleton(edgeCutOut.GetValueOrNull(previousCreatedEdge)), 0, true, basis, normal);
			// Loops are extracted in both orientations starting from the previous edge, and the
			// one with fewer nodes is used.
			var smaller = loops;
			if (loops.Count == 0)
			{
				smaller = loops2;
			}
			if (loops.Count > 0 && loops2.Count > 0)
			{
				smaller = loops[0].Count > loops2[0].Count ? loops2 : loops;
			}
			
			if (smaller.Count > 0)
			{
				var loop = smaller[0];

				GraphNode startNode = edgeCutOut.GetValueOrNull(previousCreatedEdge).ToNode;
				GraphNode endNode = edgeCutOut.GetValueOrNull(firstCreatedEdge).FromNode;
				int startIndex = loop.IndexOf(startNode);

				// A node repeated in the loop means it is not simple, so no loop is closed.
				for (int i = 0; i < loop.Count - 1; i++)
				{
					for (int j = i + 1; j < loop.Count; j++)
					{
						if (loop[i] == loop[j])
						{
							return false;
						}
					}
				}
				
				// The loop is reversed when it runs back along the previous edge, so walking
				// forward leaves the drawn end.
				if (loop[(startIndex + 1) % loop.Count] == edgeCutOut.GetValueOrNull(previousCreatedEdge).FromNode)
				{
					loop.Reverse();
					startIndex = loop.IndexOf(startNode);
				}
				
				List<Vector3Df> polylineToClose = new List<Vector3Df>();
				// Positions are collected from after the start node up to, but not including, the
				// first created edge's start node.
				for (int i = startIndex + 1; i < loop.Count + startIndex; i++)
				{
					GraphNode n = loop[i % loop.Count];
					if (n == endNode)
					{
						break;
					}
					polylineToClose.Add(n.Position);
				}
				CloseShapeAfterIndirectLoop(polylineToClose);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Adds neighbours not in neighborsToIgnore whose VertexAttr[0].Length / 3 is below
		/// maxVertexCount; it stops once the graph holds more than three times maxVertexCount
		/// nodes.
		/// </summary>
		private static void AddNeighborsToGraph(int maxVertexCount, GraphModel m, ISet<ToolShape> neighborsToIgnore, ISet<ToolShape> neighbors)
		{
			foreach (ToolShape neighbor in neighbors)
			{
				if (!neighborsToIgnore.Contains(neighbor))
				{
					if (m.Nodes.Count() > maxVertexCount * 3)
					{ //Test agains the sum of tested faces, not single faces so multiply with 3 due to max 4 face test
						return;
					}
					if (neighbor.VertexAttr[0].Length / 3 < maxVertexCount)
					{
						GraphUtilities.AddGeometryToGraph(m, neighbor, true);
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds the highlighted outline from the first vertex of each edge of the drawn shape,
		/// after disposing the old one.
		/// </summary>
		private void UpdateOutlineHighlight()
		{
			if (firstCreatedGeometry != null)
			{
				if (outlineHighlight != 0)
				{
					est.UIRoot.RemoveLineRenderNode(outlineHighlight);
					est.Dispose(ref outlineHighlight, false);
				}
				List<Vector3Df> pts = new List<Vector3Df>();
				for (int i = 0; i < firstCreatedGeometry.EdgeCount; i++)
				{
					C3DBufferGeometry.Edge edge = firstCreatedGeometry.GetEdge(i);
					pts.Add(edge.GetVertex(0).Position);
				}
				outlineHighlight = est.CreatePolyline(pts.ToArray(), false, Style.COL_HIGHLIGHT);
				est.UIRoot.AddLineRenderNode(outlineHighlight);
			}
		}

		internal override void Cancel(C3DCursor cursor)
		{
			// Once an undo or redo has been handled by the tool, this Cancel only clears the flag
			// and keeps the drawing.
			if (toolUndo)
			{
				toolUndo = false;
				return;
			}
			RevertOperations();
			base.Cancel(cursor);
		}

		/// <summary>
		/// Undoes the recorded operations from last to first and logs failures without stopping. It
		/// deletes history entries between the lowest index UndoInternal returned and maxHistory.
		/// The handler is unsubscribed meanwhile so these undos do not change clickNumber.
		/// </summary>
		private void RevertOperations()
		{
			est.ClearAllDynamicBufferObjects();
			if (operations.Count == 0)
				return;
			est.history.HistoryChanged -= History_HistoryChanged;

			int mark = maxHistory;

			for (int i = operations.Count - 1; i >= 0; i--)
			{
				try
				{
					mark = Math.Min(mark, est.UndoInternal(operations[i]));
				}
				catch (Exception t)
				{
					Editor3DState.Severe(t);
				}
			}

			est.history.DeleteOperationRange(mark, maxHistory);

			est.history.HistoryChanged += History_HistoryChanged;
		}

		private void ClearRedoHistory()
		{
			// Removes every redo entry, so undone drawing steps cannot be redone after tracking
			// starts over.
			foreach (AbstractShapeOperationState op in est.history.RedoHistory)
			{
				est.history.Remove(op);
			}
		}

		//Indicates a part of the sketch which intersects with itself. If null there is none.
		private C3DBufferGeometry.Component Selfsnap
		{
			// Scans all clicks and returns the last snap onto the drawn shape itself, preferring
			// the edge over the vertex within one result; null if there is none.
			get
			{
				if (firstCreatedGeometry == null)
				{
					return null;
				}
				C3DBufferGeometry.Component result = null;
				foreach (List<SnapResult> snapResults in allSnapResults)
				{
					foreach (SnapResult snap in snapResults)
					{
						if (AbstractSnapper.GetSnappedGeometry(snap) == firstCreatedGeometry)
						{
							if (snap.SnapEdge != null)
							{
								result = snap.SnapEdge;
							}
							else if (snap.SnapVertex != null)
							{
								result = snap.SnapVertex;
							}
						}
					}
				}
				return result;
			}
		}

		/// <summary>
		/// If the sketch snapped onto itself, deletes the vertices before the snapped position from
		/// the start and those after it from the end. A vertex snap also deletes that vertex, and
		/// an edge snap uses the edge's first vertex as the cut position. Then it closes the
		/// polygon, possibly as a hole, and applies the material when no other geometry was hit.
		/// </summary>
		private void DeleteOverlapAndClose()
		{
			if (firstCreatedGeometry == null)
			{
				return;
			}
			C3DBufferGeometry.Component selfsnapped = Selfsnap;
			if (selfsnapped != null)
			{
				Vector3Df snappedPosition = null;
				List<ISelectable> sel = new List<ISelectable>();
				if (selfsnapped is C3DBufferGeometry.Vertex v)
				{
					snappedPosition = v.Position;
					sel.Add(selfsnapped);
				}
				if (selfsnapped is C3DBufferGeometry.Edge edge)
				{
					snappedPosition = edge.GetVertex(0).Position;
				}
				if (snappedPosition != null)
				{
					C3DBufferGeometry.Face onlyFace = firstCreatedGeometry.Components.Faces[0];
					for (int i = 0; i < onlyFace.EdgeCount; i++)
					{
						C3DBufferGeometry.Vertex currentVertex = firstCreatedGeometry.GetVertex(onlyFace.Index, i);
						Vector3Df currentVertexPosition = currentVertex.Position;
						if (snappedPosition.Distance(currentVertexPosition) < 0.00001)
						{
							break;
						}
						else
						{
							sel.Add(currentVertex);
						}
					}
					for (int i = onlyFace.EdgeCount - 1; i >= 0; i--)
					{
						C3DBufferGeometry.Vertex currentVertex = firstCreatedGeometry.GetVertex(onlyFace.Index, i);
						Vector3Df currentVertexPosition = currentVertex.Position;
						if (snappedPosition.Distance(currentVertexPosition) < 0.00001)
						{
							break;
						}
						else
						{
							sel.Add(currentVertex);
						}
					}
					DeleteSelectionState deleteOp = new DeleteSelectionState(est, sel);
					AddOperation(deleteOp, true);
				}
			}

			ToolShape targetGeometry = FirstSnappedGeometryAllsnaps;
			ClosePolygonAlignNormalsCombineState state = new ClosePolygonAlignNormalsCombineState(est, firstCreatedGeometry, est.GetNegatedViewVectorRelative(firstCreatedGeometry.VertexPosition(0, null)), targetGeometry, true, false);
			AddOperation(state, true);
			HandleDonut(firstCreatedGeometry, targetGeometry, state);

			if (targetGeometry == null)
				est.material.ApplyMaterial(state.NewGeometry);
		}

		private void ResetAndResnap(C3DCursor cursor)
		{
			// The recorded operations become one undo step before the state is reset.
			ConvertToComposite();
			Reset(cursor);
			//need this to create captured vertex and make scene not flicker
			est.Snapper.Snap(cursor, SnapTargets(cursor));
		}

		internal override void DisposeUI ()
		{
			base.DisposeUI();
			RemoveAndDispose(ref dragLine);
			RemoveAndDispose(dragArc);
			dragArc = null;
			RemoveAndDispose(ref endTangentLine);
			RemoveAndDispose(ref outlineHighlight);
		}

		/// <summary>
		/// Clears all drawing state, goes back to segment mode and removes the previews.
		/// ClearOperations only forgets the committed operations and does not undo them. Dynamic
		/// buffer objects are moved to static.
		/// </summary>
		internal override void Reset(C3DCursor cursor)
		{
			firstCreatedGeometry = null;
			firstCreatedVertex = null;
			tangentPlane.Reset();
			clickNumber = 0;
			moved = false;
			dragged = false;
			toolUndo = false;
			DrawingPlanes.Reset();
			allSnapResults.Clear();
			drawingType = DrawingType.Segment;
			est.UIRoot.RemoveLineRenderNode(dragArc.handle);
			est.UIRoot.RemoveLineRenderNode(endTangentLine);
			est.UIRoot.RemoveLineRenderNode(dragLine);
			est.UIRoot.RemoveLineRenderNode(outlineHighlight);
			ForceDistance(cursor, float.NaN);
			TangentHandle(true);
			ClearOperations();
			SetupSnapper(cursor);
			if (ShapeExtrudeTool != null)
			{
				ShapeExtrudeTool.HandleEnabled = true;
				SetHoveredObject(cursor);
			}
			est.MoveAllDynamicBufferObjectsToStatic();
			base.Reset(cursor);
		}

		/// <summary>
		/// Restyles every preview object that exists when the base method reports a change of
		/// forced distance.
		/// </summary>
		internal override bool ForceDistance(C3DCursor cursor, float l)
		{
			if (base.ForceDistance(cursor, l))
			{
				Style s = HasForcedDistance ? Style.COL_FORCED : Style.COL_SELECTION;
				if (dragLine != 0)
					est.SetStyle(dragLine, s);
				if (endTangentLine != 0)
					est.SetStyle(endTangentLine, s);
				if (dragArc != null)
					dragArc.Color = s;
				return true;
			}
			return false;
		}

		internal enum DrawingType
        {
			Segment=0,
			Arc=1
        }

		protected override void Est_EventGrabber(object sender, Event e)
		{
			// 'a' switches between segment and arc; TangentHandle(false) keeps any tangent the
			// user set, and the guides are rebuilt for the new mode.
			if(e.character == 'a')
			{
				drawingType = drawingType == DrawingType.Segment ? DrawingType.Arc : DrawingType.Segment;
				TangentHandle(false);
				SetupSnapper(est.lastCursor);
			} else
			{
				base.Est_EventGrabber(sender, e);
			}
		}

		internal sealed class OperationInfo
        {
			internal DrawingType type;
			internal List<Vector3Df> data;
			internal OperationInfo(DrawingType t, params Vector3Df[] v)
			{
				this.type = t;
				// The parameter array is copied into a new list.
				this.data = Enumerable.ToList(v);
			}
        }

		internal sealed class TangentUI : UI3DAbstractComponent
		{
			internal TangentUI(Editor3DState est) : base(est, null)
			{
			}

			/// <summary>
			/// Picking tests every registered handle; the tool registers only the tangent handle.
			/// </summary>
			internal override UI3DAbstractHandle PickHandle(C3DCursor cursor)
			{
				return IntersectAllHandles(cursor);
			}
		}

		internal override bool IsArcMode
		{
			get
			{
				return this.drawingType == DrawingType.Arc;
			}
		}

		private List<SnapResult> FirstSnapResults
		{
			get
			{
				// Null before the first click; otherwise the first click's snapshot.
				if (allSnapResults.Count == 0)
				{
					return null;
				}
				return allSnapResults[0];
			}
		}

		private SnapResult FirstSnapResult
		{
			get
			{
				var list = FirstSnapResults;
				if (list != null && list.Count > 0)
				{
					return list[0];
				}
				return null;
			}
		}

		private C3DBufferGeometry.Face FirstSnappedFace
		{
			get
			{
				var sr = FirstSnapResult;
				if (sr != null)
                {
					var face = sr.SnapFace;
					if (face != null)
                    {
						return face;
					}
				}
				return null;
			}
		}

		private ToolShape FirstSnappedGeometry
		{
			get
			{
				return AbstractSnapper.GetSnappedGeometry(FirstSnapResult);
			}
		}

		private ToolShape FirstSnappedGeometryAllsnaps
		{
			// Returns the first geometry found over all clicks in click order; null if no click
			// hit any.
			get
			{
				foreach(var list in allSnapResults)
				{
					foreach(var snap in list)
                    {
						var g = AbstractSnapper.GetSnappedGeometry(snap);
						if (g != null)
                        {
							return g;
                        }
                    }
				}
				return null;
			}
		}

		private Vector3Df FirstSnappedPosition
		{
			get
			{
				var sr = FirstSnapResult;
				if (sr != null)
				{
					return sr.SnapPosition;
				}
				return null;
			}
		}

		private C3DBufferGeometry.Vertex CurrentVertex
		{
			get
			{
				// Last vertex of the drawn shape; null while no shape exists.
				return firstCreatedGeometry?.GetVertex(firstCreatedGeometry.VertexCount - 1);
			}
		}

		private C3DBufferGeometry.Edge CurrentEdge
		{
			get
			{
				// Last edge of the drawn shape, the one new pieces are inserted at.
				return firstCreatedGeometry?.GetEdge(firstCreatedGeometry.EdgeCount - 1);
			}
		}

		private C3DBufferGeometry.Edge PreviousEdge
		{
			get
			{
				if (firstCreatedGeometry == null)
					return null;
				int n = firstCreatedGeometry.EdgeCount;
				// With a single edge, that edge is also the previous one.
				return n == 1 ? firstCreatedGeometry.GetEdge(0) : firstCreatedGeometry.GetEdge(n - 2);
			}
		}
		
		private bool DrawingArc
		{
			get
			{
				return this.drawingType == DrawingType.Arc;
			}
		}

		public void Dispose()
		{
			dragArc.Dispose();
			tangentHandle.Dispose();
			tangentUI.Dispose();
		}

		internal override int ClickNumber
		{
			get
			{
				return clickNumber;
			}
		}
	}
}
