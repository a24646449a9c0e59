using System;

namespace com.esri.tool.@internal
{
	using ClosePolygonAlignNormalsCombineState = com.procedural.ceshape.ClosePolygonAlignNormalsCombineState;
	using CreateShapeState = com.procedural.ceshape.CreateShapeState;
	using DeleteSelectionState = com.procedural.ceshape.DeleteSelectionState;
	using InsertVerticesState = com.procedural.ceshape.InsertVerticesState;
	using IShapeOperationsUtils = com.procedural.ceshape.IShapeOperationsUtils;
	using SetHoleState = com.procedural.ceshape.SetHoleState;
	using ShapeOperationsUtils = com.procedural.ceshape.ShapeOperationsUtils;
	using SplitShapePolylineState = com.procedural.ceshape.SplitShapePolylineState;
	using SplitShapeState = com.procedural.ceshape.SplitShapeState;
	using DrawingPlaneHeuristic = com.procedural.ceshape.mouse.DrawingPlaneHeuristic;
	using PushPullHandle = com.procedural.ceshape.mouse.PushPullHandle;
	using ShapeExtrudeTool = com.procedural.ceshape.mouse.ShapeExtrudeTool;
	using ShapeExtrudeToolGeneralized = com.procedural.ceshape.mouse.ShapeExtrudeToolGeneralized;
	using IShape = com.procedural.cemodel.IShape;
	using Cursor = com.procedural.ceui.tools.IToolCallback.Cursor;
	using IOperationHistoryListener = com.esri.tool.undoredo.IOperationHistoryListener;
	using IC3DIntersectableObject = org.renleza.lib3d2.IC3DIntersectableObject;
	using IShapeOperationState = org.renleza.lib3d2.IShapeOperationState;
	using C3DBufferGeometry = org.renleza.lib3d2.buffers.C3DBufferGeometry;
	using Edge = org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge;
	using Face = org.renleza.lib3d2.buffers.C3DBufferGeometry.Face;
	using Vertex = org.renleza.lib3d2.buffers.C3DBufferGeometry.Vertex;
	using IC3DGeometryContainer = org.renleza.lib3d2.buffers.IC3DGeometryContainer;
	using IC3DGeometryContainerUtils = org.renleza.lib3d2.buffers.IC3DGeometryContainerUtils;
	using IC3DSuperGeometryContainer = org.renleza.lib3d2.buffers.IC3DSuperGeometryContainer;
	using CESnapper = org.renleza.lib3d2.snapper.CESnapper;
	using PushPullSnapper = org.renleza.lib3d2.snapper.PushPullSnapper;
	using SnapResult = org.renleza.lib3d2.snapper.SnapResult;
	using SnapTargets = org.renleza.lib3d2.snapper.SnapTargets;
	using Snapper = org.renleza.lib3d2.snapper.Snapper;
	using AbstractTool = org.renleza.lib3d2.ui.tools.AbstractTool;
	using IToolCallback = org.renleza.lib3d2.ui.tools.IToolCallback;
	using MultiHandleTool = org.renleza.lib3d2.ui.tools.MultiHandleTool;
	using IToolOptions = org.renleza.ui.hid.IToolOptions;
	using BasisUtilities = org.renleza.math.BasisUtilities;
	using IntersectionUtilities = org.renleza.math.IntersectionUtilities;
	using Matrix4x4f = org.renleza.math.Matrix4x4f;
	using Vector3Df = org.renleza.math.Vector3Df;
	using GraphModel = org.renleza.graph.GraphModel;
	using IGMEdge = org.renleza.graph.IGMEdge;
	using IGMNode = org.renleza.graph.IGMNode;
	using FastLoopExtractor = org.renleza.graph.utilities.FastLoopExtractor;
	using GraphEdge = org.renleza.graph.utilities.GraphEdge;
	using GraphFactory = org.renleza.graph.utilities.GraphFactory;
	using GraphNodeSpatial = org.renleza.graph.utilities.GraphNodeSpatial;
	using GraphUtilities = org.renleza.graph.utilities.GraphUtilities;
	using IntList = com.esri.collections.IntList;

	/// <summary>
	/// A tool which handles push/pull operations on 3D shapes.
	/// </summary>
	internal sealed class PushPullTool : IPushPullTool, ICustomUndoRedo, IOperationHistoryListener
	{
		/// <summary>
		/// The editor state this tool belongs to.
		/// </summary>
		public readonly Editor3DState est;

		/// <summary>
		/// The first edge/face which has been created in the current tool action.
		/// This is used to close the polygon. If it is null we know that
		/// we are actually creating a new shape instead of editing an existing.
		/// </summary>
		private IShape firstCreatedGeometry = null;

		/// <summary>
		/// The first created vertex which is hit if the user presses ESC/multiple times.
		/// </summary>
		private C3DBufferGeometry.Vertex firstCreatedVertex = null;

		/// <summary>
		/// Numerates the following clicks.
		/// 
		/// If this is 0 the next click will start a new line.
		/// Unsigned
		/// </summary>
		private int clickNumber = 0;

		/// <summary>
		/// True if the left mouse button is scrubbing/dragged </summary>
		private bool dragged = false;

		private readonly Vector3Df currentStartPoint = new Vector3Df();
		private readonly Vector3Df newPoint = new Vector3Df();


		/// <summary>
		/// Polyline render handle for visualization.
		/// </summary>
		private int dragLine = 0;
		private IToolCallback.Style dragLineColor;

		private bool moved = false;

		private Vector3Df startMousePos = null;

		/// <summary>
		/// The forced length or NaN if not forced (e.g. with keyboard). </summary>
		private float forcedLength = float.NaN;

		/// <summary>
		/// If true, split/close detection is enabled.
		/// This is temporarily disabled if a foreign snap is done to the shape itself.
		/// </summary>
		private bool splitCloseEnabled = true;

		/// <summary>
		/// The tool used to handle push/pull on existing shapes. </summary>
		private readonly ShapeExtrudeToolGeneralized extrudeTool;



		/// <summary>
		/// The heuristic used to determine the yet unknown drawing plane.
		/// </summary>
		private readonly DrawingPlaneHeuristic drawingPlane;

		/// <summary>
		/// Contains for each click a list of all snaps for the undo logic. </summary>
		private java.util.List allSnapResults = new java.util.ArrayList();

		/// <summary>
		/// Set to true if the next snapApply call results from a tool undo ctrl+z event.  </summary>
		private bool toolUndo = false;

		/// <summary>
		/// Snapper handling the snaps to push pull features. (e.g. position of small line segments and their directions) </summary>
		private readonly Snapper snapper;
		/// <summary>
		/// Declares possible and allowed snap targets. </summary>
		private readonly SnapTargets snapTargets;

		internal int[] iq; // debug lines
		internal bool debugAdded;
		internal Vector3Df forced3Dpos;

		/// <summary>
		/// Set to true while the tool is deactivating. </summary>
		private bool deactivating;

		/// <summary>
		/// Constructs a new instance of the push pull tool belonging to the given Editor3DState.
		/// </summary>
		/// <param name="est"> the Editor3DState which is not allowed to be null </param>
		public PushPullTool(Editor3DState est) : base(est)
		{
			this.est = est;
			snapper = new PushPullSnapper(est);
			snapTargets = new SnapTargetsAnonymousInnerClassHelper(this, SnapTargets.SnapTarget.SHAPE, SnapTargets.SnapTarget.FACES, SnapTargets.SnapTarget.FEATURES);
			extrudeTool = new ShapeExtrudeToolGeneralized(est);
			drawingPlane = new DrawingPlaneHeuristic(est);
			est.addOperationHistoryListener(this);
		}

		private class SnapTargetsAnonymousInnerClassHelper : SnapTargets
		{
			private readonly PushPullTool outerInstance;

			public SnapTargetsAnonymousInnerClassHelper(PushPullTool outerInstance, params SnapTargets.SnapTarget[] targets) : base(targets)
			{
				this.outerInstance = outerInstance;
			}

			public override bool isValidObject(IC3DIntersectableObject @object)
			{
				// do not allow snaps between close line segments
				if (outerInstance.CurrentEdge != null && @object is C3DBufferGeometry.Edge && (object)((C3DBufferGeometry.Edge)@object).getContainer() == (object)outerInstance.CurrentEdge.getContainer() && (((C3DBufferGeometry.Edge)@object).getIndex() == outerInstance.CurrentEdge.getIndex() || ((C3DBufferGeometry.Edge)@object).getIndex() == outerInstance.CurrentEdge.getIndex() - 1))
				{
					return false;
				}
				if (outerInstance.CurrentVertex != null && @object is C3DBufferGeometry.Vertex && (object)((C3DBufferGeometry.Vertex)@object).getContainer() == (object)outerInstance.CurrentVertex.getContainer() && (((C3DBufferGeometry.Vertex)@object).getIndex() == outerInstance.CurrentVertex.getIndex() || ((C3DBufferGeometry.Vertex)@object).getIndex() == outerInstance.CurrentVertex.getIndex() - 1))
				{
					return false;
				}
				if (@object is C3DBufferGeometry.Vertex && outerInstance.CurrentEdge != null && outerInstance.CurrentEdge.getContainer() is IShape)
				{
					C3DBufferGeometry.Edge edge = ((IShape)outerInstance.CurrentEdge.getContainer()).getEdge(outerInstance.CurrentEdge.getFaceIndex(), Math.Max(0, outerInstance.CurrentEdge.getIndex() - 1));
					C3DBufferGeometry.Vertex vert = (C3DBufferGeometry.Vertex) @object;
					Vector3Df @object_position = vert.getPosition(null);
					if (@object_position.distance(edge.getVertex(0).getPosition(null)) < 0.001f || @object_position.distance(edge.getVertex(1).getPosition(null)) < 0.001f)
					{
						return false;
					}
				}

				C3DBufferGeometry.Face f = Snapper.isFace(@object);
				if (f != null && outerInstance.CurrentEdge != null && f == outerInstance.CurrentEdge.getFace())
				{
					return false;
				}
				return true;
			}

			public override bool isValidSnap(IC3DIntersectableObject @object)
			{
				return true;
			}
		}

		/// <summary>
		/// Returns the last edge from last clicked/created vertex to current mouse position.
		/// Can be <code>null</code> for the first line point. </summary>
		private C3DBufferGeometry.Edge CurrentEdge
		{
			get
			{
				// The last edge of the first created shape is the open segment still attached to
				// the mouse.
				return firstCreatedGeometry == null ? null : firstCreatedGeometry.getEdge(firstCreatedGeometry.getEdgeCount() - 1);
			}
		}

		private C3DBufferGeometry.Vertex CurrentVertex
		{
			get
			{
				return firstCreatedGeometry == null ? null : firstCreatedGeometry.getVertex(firstCreatedGeometry.getVertexCount() - 1);
			}
		}

		public override void move(int cx, int cy, float x, float y, float z, int modifiers)
		{
			est.cursorPos(cx, cy); // ! required here
			// Modifier bit 16 marks that x, y, z are an exact 3D position used for the angle and
			// length display.
			forced3Dpos = (modifiers & 16) == 0 ? null : new Vector3Df(x, y, z);
			if (fallback != null)
			{
				fallback.move(cx, cy, x, y, z, modifiers);
			}
			else
			{
				debuglines(cx, cy, modifiers);
				Options options = new Options(est, new Vector3Df(x, y, z), modifiers, 0, true);

				getTool().didSnapOnMove(false);


				try
				{
					splitCloseEnabled = true;
					snapTargets.snapTo(new SnapTargets.SnapTarget[] { SnapTargets.SnapTarget.CENTER });


					// Push/pull handles are only offered while no line is being drawn.
					extrudeTool.setHandleEnabled(clickNumber == 0); // close only when not editing
					if (extrudeTool.move(cx, cy, options))
					{
						snapper.unsnap();
						return;
					}
					move(cx, cy, options);
				}
				catch (Exception t)
				{
					pushPullError(options, t);
				}
			}
			forced3Dpos = null;
		}

		protected internal override AbstractTool getTool()
		{
			return extrudeTool;
		}

		/// <summary>
		/// Removed the last line edge if the end is close to the start position.
		/// </summary>
		private void deleteOverlapAndClose(IToolOptions options)
		{
			if (firstCreatedGeometry == null)
			{
				return;
			}

			// deletes overlapping point
			C3DBufferGeometry.Component nearFirstComponent = findSelfsnap();
			if (nearFirstComponent != null)
			{
				Vector3Df devPos = null;
				java.util.ArrayList vertex_delete = new java.util.ArrayList();
				if (nearFirstComponent is C3DBufferGeometry.Vertex)
				{
					devPos = ((C3DBufferGeometry.Vertex) nearFirstComponent).getPosition(null);
					vertex_delete.add(nearFirstComponent);
				}
				if (nearFirstComponent is C3DBufferGeometry.Edge)
				{
					devPos = ((C3DBufferGeometry.Edge) nearFirstComponent).getVertex(0).getPosition(null);
				}
				if (devPos != null)
				{
					// Vertices are collected from both ends of the face until the one at devPos,
					// so only the overlap ahead of the snapped position and behind it is deleted.
					C3DBufferGeometry.Face face = firstCreatedGeometry.getComponents().getFaces()[0];
					for (int i = 0; i < face.getEdgeCount(); ++i)
					{
						C3DBufferGeometry.Vertex v = firstCreatedGeometry.getVertex(face.getIndex(), i);
						Vector3Df p = v.getPosition(null);
						if (devPos.distance(p) < 1e-5f)
						{
							break;
						}
						vertex_delete.add(v);
					}
					for (int i = face.getEdgeCount() - 1; i >= 0; --i)
					{
						C3DBufferGeometry.Vertex v = firstCreatedGeometry.getVertex(face.getIndex(), i);
						Vector3Df p = v.getPosition(null);
						if (devPos.distance(p) < 1e-5f)
						{
							break;
						}
						vertex_delete.add(v);
					}
					est.commit(new DeleteSelectionState(est, vertex_delete));
				}
			}

			IShape snapped = FirstSnappedGeometryAllsnaps;
			// The negated view vector at the first vertex gives the orientation the closed face
			// normal is aligned against.
			ClosePolygonAlignNormalsCombineState state = new ClosePolygonAlignNormalsCombineState(est, firstCreatedGeometry, est.getNegatedViewVectorRelative(firstCreatedGeometry.getVertexPosition(0, null).c), snapped, shouldCombineShapes(options), false);
			est.commit(state);
			if (snapped == null)
			{
				est.material.applyMaterial((IC3DIntersectableObject) state.getNewGeometry());
			}
			handleDonut(firstCreatedGeometry, snapped, state, options);
		}

		protected internal override void reset(IToolOptions options, bool keepDrawingPlane)
		{
			int kdp = keepDrawingPlane ? 1 : 0;
			if (dragLine != 0)
			{
				est.remove(dragLine, est.RENDER_LINE);
				est.dispose(dragLine, false);
			}

			extrudeTool.setHandleEnabled(true);
			snapper.unsnap();
			firstCreatedGeometry = null;
			firstCreatedVertex = null;
			dragLine = 0;
			clickNumber = 0;
			moved = false;
			dragged = false;
			toolUndo = false;
			if (kdp == 0)
			{
				drawingPlane.reset();
			}
			allSnapResults.clear();
			startMousePos = null;
			resetForcedLength();
			est.undoResetToMark(false);
		}

		/// <summary>
		/// Tries to insert a point or execute MultiHandleTool commands.
		/// 
		/// Either fully defined x/y/z or a movement of the whole tool by distance (isRelative) or an angle (angles).
		/// </summary>
		private void execute(Options options, bool isRelative, bool angle, params float[] args)
		{
			int relative = isRelative ? 1 : 0;
			int ang = angle ? 1 : 0;
			if (extrudeTool.isHandleSelected())
			{
				((MultiHandleTool) extrudeTool).execute(options, relative != 0, ang != 0, args);
				return;
			}

			// execute direct coordinate/distance setting of the line
			int didSomething = 0;
			resetForcedLength();
			if (args.Length == 1 && !float.IsNaN(args[0]))
			{
				if (ang != 0)
				{
					snapper.setSnapAngle(args[0]);
				}
				else if (clickNumber > 0 && currentStartPoint != null)
				{
					moved = true;
					// forced line distance from last clicked point
					Vector3Df dir = newPoint.sub(currentStartPoint).normalize();
					dir.scale(args[0]);
					newPoint.set(currentStartPoint.add(dir));
					forcedLength = args[0];
					est.setStyle(dragLine, IToolCallback.Style.COL_FORCED);
				}
			}
			else if (args.Length == 3)
			{
				int pc = 0;
				for (int i = 0; i < 3; ++i)
				{
					if (float.IsNaN(args[i]))
					{
						continue;
					}
					pc = 1;
					if (relative != 0)
					{
						newPoint.c[i] += args[i];
					}
					else
					{
						newPoint.c[i] = args[i];
					}
				}
				didSomething = pc;
			}

			// visual feedback and updates for the above execute methods
			if (didSomething != 0)
			{
				Vector3Df pp = est.taldaFenViewport(newPoint);
				snapper.snap(pp.c[0], pp.c[1], newPoint, (Vector3Df) null, float.NaN, snapTargets, options);
				java.util.Iterator it = snapper.getSnapResults().iterator();
				while (it.hasNext())
				{
					SnapResult s = (SnapResult) it.next();
					s.setSnapPosition(new Vector3Df(newPoint));
				}
				moved = true;
				beginSimple((int)pp.c[0], (int)pp.c[1], true, options);
			}
		}

		/// <summary>
		/// Visibility to other classes. Used to support both variations of UI behavior.
		/// </summary>
		public static bool shouldCreateSeparateFaces(IToolOptions options)
		{
			return options.isAlternative();
		}

		/// <summary>
		/// Detects self intersections/splits of the yet incompleted shape with itself.
		/// Creates a proper insert vertex event so that the shape cannot degenerate. I.e. edge must have two faces etc. </summary>
		private bool handleCurrentlineShapeIntersections(float x, float y, Vector3Df prevPoint, java.util.List previousSnapResult, java.util.List alreadyVisited, Options options)
		{

			java.util.ArrayList sandwich = new java.util.ArrayList();
			sandwich.add(previousSnapResult);
			sandwich.add(snapper.getSnapResults());


			java.util.Map faces = PushPullHandle.findSnappedFaces(sandwich);

			IC3DSuperGeometryContainer snappedToForCutting = null;
			Vector3Df cut_position = null;
			java.util.Iterator keys = faces.keySet().iterator();
			while (keys.hasNext())
			{
				IC3DSuperGeometryContainer c = (IC3DSuperGeometryContainer) keys.next();
				GraphFactory factory = new GraphFactory();
				GraphModel apolygon = new GraphModel(); // assemble polygon
				FastLoopExtractor.INodePositionDelegate pd = GraphUtilities.graphNodePositionDelegate;
				GraphUtilities.addGeometryToGraph(apolygon, (IC3DGeometryContainer) c, true, pd, factory, (java.util.Set) null, (java.util.Map) null, (IntList) faces.get(c));

				GraphNodeSpatial prevPointNode = new GraphNodeSpatial(prevPoint);
				GraphNodeSpatial newPointNode = new GraphNodeSpatial(newPoint);
				apolygon.addNode(prevPointNode);
				apolygon.addNode(newPointNode);
				GraphEdge newline = new GraphEdge(prevPointNode, newPointNode);
				apolygon.addEdges(new IGMEdge[] { newline });
				java.util.Map d1 = GraphUtilities.findSelfIntersectionsSorted(apolygon, GraphUtilities.graphNodePositionDelegate, true);

				if (d1.get(newline) != null)
				{
					java.util.Iterator neven = ((java.util.List) d1.get(newline)).iterator();
					while (neven.hasNext())
					{
						GraphUtilities.IntersectionDescriptionEdge descriptionedge = (GraphUtilities.IntersectionDescriptionEdge) neven.next();
						if (descriptionedge.getIntersectionResult().type == IntersectionUtilities.SegmentSegment3DResult.Type.NOT_PARALLEL && descriptionedge.getIntersectionResult().distance < 1e-3f)
						{

							bool visited = false;
							java.util.Iterator noeven = alreadyVisited.iterator();
							while (noeven.hasNext())
							{
								Vector3Df alreadyThere = (Vector3Df) noeven.next();
								if (descriptionedge.intersectionPosition.distance(alreadyThere) < 0.01f)
								{
									visited = true;
									break;
								}
							}
							if (visited)
							{
								continue;
							}

							// Among all crossings of the new segment, the one nearest prevPoint is
							// cut first so later cuts happen in drawing order.
							if (cut_position == null)
							{
								cut_position = descriptionedge.intersectionPosition;
								snappedToForCutting = c;
							}
							else if (cut_position.distance(prevPoint) > descriptionedge.intersectionPosition.distance(prevPoint))
							{
								cut_position = descriptionedge.intersectionPosition;
								snappedToForCutting = c;
							}
						}
					}
				}
			}
			if (snappedToForCutting != null)
			{
				// SPLIT
				alreadyVisited.add(cut_position);
				snapTargets.dontSnapTo(new SnapTargets.SnapTarget[] { SnapTargets.SnapTarget.FEATURES });
				Vector3Df pp = est.taldaFenViewport(cut_position);
				move(pp.c[0], pp.c[1], options);
				beginSimple((int)pp.c[0], (int)pp.c[1], false, options);

				// If the first move and begin produced no vertex, the pair is repeated once so a
				// vertex exists before the cursor is moved back.
				if (CurrentVertex == null)
				{ // happens sometimes!
					move(pp.c[0], pp.c[1], options);
					beginSimple((int)pp.c[0], (int)pp.c[1], false, options);
				}

				// reset back to mouse pos. vertex has to be created first
				move(x, y, options);
				snapTargets.snapTo(new SnapTargets.SnapTarget[] { SnapTargets.SnapTarget.FEATURES });

				return true;
			}
			return false;
		}

		/// <summary>
		/// Handles the tool logic for one mouse click.
		/// 
		/// Mainly inserts new vertices / a new edge depending on the current snapping and whether there was already a click or not. </summary>
		/// <param name="cx"> current mouse position screen coordinates </param>
		/// <param name="cy"> --//-- </param>
		/// <param name="forcePointPosition"> if <code>true</code> the new point is located directly under the cursor (instead of intersecting with <code>drawingPlane</code>. Useful if the drawing plane is unknown at this time. </param>
		/// <returns> if the mouse move resulted in any changes (or a scene redraw needed to be triggered) </returns>
		private bool beginSimple(int cx, int cy, bool forcePointPosition, Options options)
		{
			int forcePos = forcePointPosition ? 1 : 0;
			extrudeTool.setHandleEnabled(false);
			if (dragLine == 0)
			{
				dragLine = est.createLine(java.util.EnumSet.of(IToolCallback.Style.COL_SELECTION));
				dragLineColor = IToolCallback.Style.COL_SELECTION;
			}
			if (clickNumber == 0)
			{

				// do not start first point when user wants to close the shape (by double clicking)
				if (options.isDoubleClick())
				{
					reset(options, false);
					return true;
				}

				// reset UI
				((MultiHandleTool) extrudeTool).refresh(options);

				// save position to detect mouse drags later
				startMousePos = new Vector3Df(cx, cy, 0f);

				//------------------------------------------
				// FIRST POINT INSERTION

				// set new undo mark
				est.setUndoMark();
				// remember snap info
				addSnapResults();

				// simple state reset
				moved = false;
				dragged = false;

				// use the first clicked shape as a drawing plane
				drawingPlane.newPointAdded(true, cx, cy, CurrentSnapResults, currentStartPoint, forcePos != 0);


				// set the location of where to put the first point
				// if there is a snap just put it there
				if (FirstSnappedPosition != null)
				{
					newPoint.set(FirstSnappedPosition);
				}
				// use it if given - otherwise the point will be set to the location underneath the mouse cursor
				else if (forcePos == 0)
				{
					newPoint.set(drawingPlane.getPositionOnPlane(cx, cy));
				}

				// insert the vertex and create a drag/draw line
				handleFirstClick(cx, cy, options);
				clickNumber++;
			}
			else
			{

				if (startMoveTool(cx, cy, options))
				{
					// user is moving the whole tool
					return true;
				}

				//------------------------------------------
				// FURTHER POINT INSERTION


				// set the current point position to the potentially modified value
				if (snapper.getSnapPosition() != null)
				{
					newPoint.set(snapper.getSnapPosition());
				}

				// if the user really clicked (not double clicked at the same position)
				if (moved || dragged)
				{
					clickNumber++;
					addSnapResults();

					moved = false;
					dragged = false;

					drawingPlane.newPointAdded(true, cx, cy, CurrentSnapResults, currentStartPoint, forcePos != 0);


					// insert vertices as needed (e.g. when start/end point is on an edge of a shape)
					if (splitCloseEnabled && !shouldCreateSeparateFaces(options))
					{
						insertPointOnSnappedEdges(snapper.getSnapResults(), snapper.getSnapPosition(), options);
					}

					// this way we handle multiple snaps to the same shape correctly
					int jump_out = 0;
					if (clickNumber == 2) // insert second vertex of first line
					{
						jump_out = handleSecondClick(cx, cy, options) ? 1 : 0;
					}
					else // insert any following vertex
					{
						jump_out = handleFurtherClicks(cx, cy, options) ? 1 : 0;
					}

					// special case: if the new vertex lies between the first and second vertex. merge the edges.
					// this is caused by mouse jumping due to high screen resolution/high mouse speed.
					int threshold = 200;
					IShape snappedShape = snapper.getSnappedGeometry();
					int noFaceSnapped = snapper.getSnapFace() == null ? 1 : 0;
					// Indirect closing is only tried for geometries below threshold vertices
					// (200), because it builds a full graph of both shapes; vertex count is
					// attribute length divided by 3 components.
					if (splitCloseEnabled && jump_out == 0 && FirstSnappedGeometry != null && snapper.getSnapPosition() != null && noFaceSnapped != 0 && snappedShape != null && FirstSnappedFace == null && FirstSnappedGeometry.getVertexAttr()[0].Length / 3 < threshold && snappedShape.getVertexAttr()[0].Length / 3 < threshold)
					{
						jump_out = tryCloseLoopIndirectly(cx, cy, snappedShape, threshold, options) ? 1 : 0;
					}

					if (jump_out != 0)
					{
						return true;
					}

				}

			}

			// find faces to snap to
			java.util.HashSet snappableFaces = new java.util.HashSet();
			if (firstCreatedGeometry != null && firstCreatedGeometry.getFaceCount() > 0)
			{
				snappableFaces.addAll(java.util.Arrays.asList((object[]) firstCreatedGeometry.getComponents().getFaces())); // does upward pointing faces allow auto snap to the inside or the outside
			}
			java.util.ArrayList lastEdges = null;
			if (FirstSnapResults != null && FirstSnapResults.size() > 0 && clickNumber > 0)
			{
				java.util.Set substitue_faces = CESnapper.getAllIndirectlySnappedFaces(FirstSnapResults);
				java.util.Iterator e = substitue_faces.iterator();
				while (e.hasNext())
				{
					Face r = (Face) e.next();
					// Indirectly snapped faces are only used when nearly parallel to the drawing
					// plane, with the absolute normal dot product above 0.9.
					if (Math.Abs(r.getNormal().dot(drawingPlane.getPlaneNormal())) > 0.9)
					{
						snappableFaces.add(r);
					}
				}
				java.util.List substitue_edges = Snapper.getAllSnappedEdgeComponents(FirstSnapResults, false);
				java.util.List substitue_vertices = CESnapper.getAllSnappedVertexComponents(FirstSnapResults);
				java.util.Iterator en = substitue_vertices.iterator();
				while (en.hasNext())
				{
					Vertex v = (Vertex) en.next();
					java.util.Set vvv = CESnapper.findEdgesFromVertex(v.getGeometry(), v, false);
					java.util.Iterator es = vvv.iterator();
					while (es.hasNext())
					{
						Edge edge = (Edge) es.next();
						if (!substitue_edges.contains(edge))
						{
							substitue_edges.add(edge);
						}
					}
				}
				lastEdges = new java.util.ArrayList(substitue_edges);
			}

			// spawn snapping features for potential snapping process in next mouse move
			snapper.createSnappingFeatures(snappableFaces, lastEdges, FirstSnappedPosition, CurrentVertex == null ? newPoint : CurrentVertex.getPosition(null), drawingPlane.getPlaneNormal());

			if (options.isDoubleClick() && clickNumber > 2)
			{
				// after double click user wants to finish editing
				deleteOverlapAndClose(options);
				est.convertToComposite();
				reset(options, false);
			}
			resetForcedLength();


			return true;
		}

		private void pushPullError(IToolOptions options, Exception t)
		{
			if (!deactivating)
			{
				deactivate(options);
			}
			est.severe("Error in push pull core:" + t.GetType().FullName + "/" + t.Message + t.ToString());
		}

		private void move(float cx, float cy, IToolOptions options)
		{
			getTool().didSnapOnMove(snapper.snap(cx, cy, snapTargets, options));
			extrudeTool.setHoveredObject(snapper, options);
			extrudeTool.setHandlePosition(snapper.getSnapPosition());




			if (clickNumber == 0)
			{
				if (snapper.getSnapPosition() != null)
				{
					newPoint.set(snapper.getSnapPosition());
				}
				else
				{
					newPoint.set(est.taldaFenTerrain((int) cx, (int) cy, true));
				}
			}
			else
			{
				moved = true;
				if (snapper.getSnapPosition() != null)
				{
					newPoint.set(snapper.getSnapPosition());
				}
				else
				{
					// enforce drawing plane constraint
					newPoint.set(drawingPlane.getPositionOnPlane(cx, cy));
				}

				C3DBufferGeometry.Edge curedge = PreviousEdge;

				// enforce the fixed line length by (visually only). force not recognized yet.
				Vector3Df dir = newPoint.sub(currentStartPoint).normalize();
				if (!float.IsNaN(forcedLength))
				{
					dir.scale(forcedLength);
					newPoint.set(currentStartPoint.add(dir));
					Vector3Df viewportScreenPos = est.taldaFenViewport(newPoint);
					snapper.snap(viewportScreenPos.c[0], viewportScreenPos.c[1], (Vector3Df) null, currentStartPoint, forcedLength, snapTargets, options);
					if (snapper.getSnapPosition() != null)
					{
						newPoint.set(snapper.getSnapPosition());
					}
				}

				// display angle between last edge and current direction
				Vector3Df forced_point;
				if ((object) forced3Dpos != null)
				{
					forced_point = forced3Dpos.sub(currentStartPoint);
				}
				else
				{
					forced_point = newPoint.sub(currentStartPoint);
				}
				// 57.29578 converts radians to degrees; the angle is measured against the previous
				// edge, or against the grid when no edge exists yet.
				est.toolCursorInfo(currentStartPoint, forced_point, (float)(((object) curedge != null ? dir.angle(curedge.getDirection(null)) : est.minGridAngle(dir)) * 57.29578f), IToolCallback.ToolState.MOVE);
				Vector3Df p1 = est.getPoint(dragLine, 0);
				est.setPoints(dragLine, new float[] {p1.c[0],p1.c[1],p1.c[2], newPoint.c[0],newPoint.c[1],newPoint.c[2]});
			}
			// A new point within 0.0001 of the start counts as no movement, so a second click
			// there is not taken as a new point.
			if (currentStartPoint != null && currentStartPoint.distance(newPoint) < 0.0001f)
			{
				moved = false;
			}

			if (!shouldCreateSeparateFaces(options))
			{
				est.setCursor(Cursor.EDIT);
			}
			else
			{
				est.setCursor(Cursor.EDIT_ADD);
			}
		}

		public override void end(int cx, int cy, float x, float y, float z, int modifiers, int clickCount)
		{
			est.cursorPos(cx, cy);
			Options options = new Options(est, new Vector3Df(x, y, z), modifiers, clickCount, shield3D());
			if (!endMoveTool(cx, cy, x, y, z, modifiers, clickCount) && (dragged || !options.is3D()))
			{
				try
				{
					extrudeTool.end(cx, cy, options);
					if (dragged)
					{
						beginSimple(cx, cy, false, options);
					}
				}
				catch (Exception t)
				{
					pushPullError(options, t);
				}
			}
		}

		public void undo()
		{
			Options options = new Options(est);
			try
			{
				bool reactivate = deactivate(options);
				est.undo();
				if (reactivate)
				{
					activate(options);
				}
			}
			catch (Exception t)
			{
				pushPullError(options, t);
			}
		}

		private void resetForcedLength()
		{
			forcedLength = float.NaN;
			if (dragLine != 0)
			{
				est.setStyle(dragLine, dragLineColor);
			}
		}

		/// <summary>
		/// Adds lines to the visible screen in viewport coordinates. 
		/// </summary>
		private void debuglines(float x, float y, int modifiers)
		{
			if ((modifiers & 8) != 0)
			{
				if (iq == null)
				{
					iq = new int[6];
					for (int i = 0; i < iq.Length; ++i)
					{
						if (i < 2)
						{
							// screen space (vertical/horizontal) 
							iq[i] = est.createLine(java.util.EnumSet.of(IToolCallback.Style.VIEWPORT, IToolCallback.Style.COL_HIGHLIGHT));
						}
						else if (i > 3)
						{
							//world space yellow lines
							iq[i] = est.createLine(java.util.EnumSet.of(IToolCallback.Style.COL_SELECTION));
							est.add(iq[i], est.RENDER_LINE);
						}
						else
						{
							//world space color indicated (the uglier blue/red) with screen space position and positioning
							iq[i] = est.createLine(java.util.EnumSet.of(IToolCallback.Style.VIEWPORT, IToolCallback.Style.COL_HT));
							est.add(iq[i], est.VIEWPORT_LINE);
						}
					}
				}
				float fakeInf = 5000;
				float pps = 50; // pixels per side
				est.setPoints(iq[0], new float[] {(float) (x - fakeInf),(float) y,0f, (float) (x + fakeInf),(float) y,0f});
				est.setPoints(iq[1], new float[] {(float) x,(float) (y - fakeInf),0f, (float) x,(float) (y + fakeInf),0f});

				// world stuff
				Vector3Df point = est.taldaFenTerrain((int) x, (int) y, false);
				fakeInf = (float)(fakeInf * est.mapViewportToRenderScale(point, 10f));
				est.setPoints(iq[4], new float[]{point.c[0] - fakeInf,point.c[1],point.c[2],point.c[0] + fakeInf,point.c[1],point.c[2]});
				est.setPoints(iq[5], new float[]{point.c[0],point.c[1],point.c[2] - fakeInf,point.c[0],point.c[1],point.c[2] + fakeInf});

				Vector3Df vppoint = est.taldaFenViewport(point);
				est.setPoints(iq[2], new float[]{vppoint.c[0]-pps,vppoint.c[1]-pps,0f,vppoint.c[0]+pps,vppoint.c[1]+pps,0f});
				est.setPoints(iq[3], new float[]{vppoint.c[0]+pps,vppoint.c[1]-pps,0f,vppoint.c[0]-pps,vppoint.c[1]+pps,0f});
				if (!debugAdded)
				{
					debugAdded = true;
					for (int i = 0; i < iq.Length; ++i)
					{
						est.add(iq[i], i <= 3 ? est.VIEWPORT_LINE : est.RENDER_LINE);
					}
				}
			}
			else
			{
				if (debugAdded)
				{
					debugAdded = false;
					for (int i = 0; i < iq.Length; ++i)
					{
						est.remove(iq[i], i <= 3 ? est.VIEWPORT_LINE : est.RENDER_LINE);
					}
				}
			}
		}

		private C3DBufferGeometry.Edge PreviousEdge
		{
			get
			{
				if (firstCreatedGeometry == null)
				{
					return null;
				}
				int n = firstCreatedGeometry.getEdgeCount();
				// With a single edge there is no earlier edge, so the only edge is returned;
				// otherwise n - 2 is the edge before the current one.
				return n == 1 ? firstCreatedGeometry.getEdge(0) : firstCreatedGeometry.getEdge(n - 2);
			}
		}

		private void disposeDebuglines()
		{
			if (iq != null)
			{
				for (int i = 0; i < iq.Length; ++i)
				{
					if (debugAdded)
					{
						est.remove(iq[i], i <= 3 ? est.VIEWPORT_LINE : est.RENDER_LINE);
					}
					est.dispose(iq[i], false);
				}
				debugAdded = false;
				iq = null;
			}
		}

		/// <summary>
		/// Adds the current snapping results to the list of snapping results per click. </summary>
		private void addSnapResults()
		{
			java.util.ArrayList snapResults = new java.util.ArrayList(snapper.getSnapResults());
			allSnapResults.add(snapResults);
		}

		private java.util.List CurrentSnapResults
		{
			get
			{
				if (allSnapResults.size() > 0)
				{
					return (java.util.List) allSnapResults.get(allSnapResults.size() - 1);
				}
				return null;
			}
		}

		private Vector3Df FirstSnappedPosition
		{
			get
			{
				SnapResult s = FirstSnapResult;
				if (s != null)
				{
					return s.getSnapPosition();
				}
				return null;
			}
		}

		/// <summary>
		/// Handles the first click point. I.e. just inserts an edge or line segment. </summary>
		private bool handleFirstClick(float x, float y, IToolOptions options)
		{
			currentStartPoint.set(newPoint);

			// handle potential foreign split
			if (splitCloseEnabled && !shouldCreateSeparateFaces(options))
			{
				insertPointOnSnappedEdges(FirstSnapResults, snapper.getSnapPosition(), options);
			}

			set(dragLine, currentStartPoint, newPoint);
			est.add(dragLine, est.RENDER_LINE);
			est.toolCursorInfo(currentStartPoint, Vector3Df.ZERO, 0f, IToolCallback.ToolState.BEGIN);
			return true;
		}

		private bool insertPointOnSnappedEdges(java.util.List snaps, Vector3Df point, IToolOptions options)
		{
			java.util.List edges = Snapper.getAllSnappedEdgeComponents(snaps, true);
			java.util.HashMap splitedges = new java.util.HashMap();
			java.util.Iterator e = edges.iterator();
			while (e.hasNext())
			{
				Edge edge = (Edge) e.next();
				if (layerNotNull(edge))
				{
					if (splitedges.containsKey(edge.getContainer()))
					{
						((java.util.List) splitedges.get(edge.getContainer())).add(edge);
					}
					else
					{
						java.util.ArrayList lst = new java.util.ArrayList();
						lst.add(edge);
						splitedges.put(edge.getContainer(), lst);
					}
				}
			}
			java.util.Iterator k = splitedges.keySet().iterator();
			while (k.hasNext())
			{
				IC3DSuperGeometryContainer geo = (IC3DSuperGeometryContainer) k.next();
				InsertVerticesState istate = newInsertVerticesState((java.util.List) splitedges.get(geo), new Vector3Df(point));
				est.commit(istate);
			}
			IToolOptions iop = options;
			if (splitedges.size() > 0)
			{
				// new layer means edge have changed; snap has to be updated
				Vector3Df pp = est.taldaFenViewport(((SnapResult) snapper.getSnapResults().get(0)).getSnapPosition());
				snapper.snap(pp.c[0], pp.c[1], snapTargets, options);
				extrudeTool.updateHoveredComponent(iop);
				updateCurrentSnapResults();
			}
			return splitedges.size() > 0;
		}

		/// <summary>
		/// Handles the second click point.
		/// 
		/// This includes several states </summary>
		private bool handleSecondClick(float x, float y, IToolOptions options)
		{

			IShape commonGeometry = findCommonGeometry(FirstSnapResults, snapper.getSnapResults());
			if (commonGeometry != null)
			{

				// detect if the split should happen either in the same plane (the simple case) or into a face
				java.util.List firstSnapResults = Snapper.findSnapObjectsIgnoreFacesnap(FirstSnapResults, commonGeometry, true);
				java.util.List secondSnapResults = Snapper.findSnapObjectsIgnoreFacesnap(snapper.getSnapResults(), commonGeometry, true);
				if (firstSnapResults != null && secondSnapResults != null && splitCloseEnabled)
				{

					java.util.List commonFaces = CESnapper.findSnapresultCommonFaces(firstSnapResults, secondSnapResults);
					java.util.Iterator iterator = commonFaces.iterator();
					while (iterator.hasNext())
					{
						ShapeOperationsUtils.FindCommonFacesResult c = (ShapeOperationsUtils.FindCommonFacesResult) iterator.next();
						SnapResult sr1 = c.s1;
						SnapResult sr2 = c.s2;
						java.util.ArrayList pts = new java.util.ArrayList();
						pts.add(c.s1.getSnapPosition());
						pts.add(c.s2.getSnapPosition());

						C3DBufferGeometry.Face s1SnapFace = commonGeometry.getFace(c.faceIdx);
						if (!allSnappedToFace(s1SnapFace))
						{
							continue;
						}
						if (!isPolylineInsideFaceCapped(pts, s1SnapFace, true))
						{
							continue;
						}

						// On a face with holes the two snap points become a separate edge that is
						// combined with the shape rather than a direct split.
						if (commonGeometry.hasHoles() && commonGeometry.getGeometry().getHoleHelper().hasHoles(c.faceIdx))
						{
							CreateShapeState createShapeState = new CreateShapeState(est, sr1.getSnapPosition(), sr2.getSnapPosition());
							est.commit(createShapeState);
							createShapeState.getGeometry().setIsClosedPolygon(false);


							ClosePolygonAlignNormalsCombineState combineState = new ClosePolygonAlignNormalsCombineState(est, createShapeState.getGeometry(), est.getNegatedViewVectorRelative(sr2.getSnapPosition().c), commonGeometry, true, true);
							est.commit(combineState);
							resetAndResnap(x, y, options);
							est.redrawScene();
							return true;
						}
						else
						{
							SplitShapeState splitState = new SplitShapeState(est, (C3DBufferGeometry.Vertex) sr1.getSnapVertex(), (C3DBufferGeometry.Edge) sr1.getSnapEdge(), sr1.getSnapPosition(), (C3DBufferGeometry.Vertex) sr2.getSnapVertex(), (C3DBufferGeometry.Edge) sr2.getSnapEdge(), sr2.getSnapPosition(), false, s1SnapFace, shouldCreateSeparateFaces(options));
							est.commit(splitState);
							resetAndResnap(x, y, options);
							est.redrawScene();
							return true;
						}
					}
				}
			}

			// OTHERWISE JUST INSERT EDGE
			CreateShapeState state = new CreateShapeState(est, currentStartPoint, newPoint);
			est.commit(state); // used to manipulate the tool
			firstCreatedGeometry = state.getGeometry();
			firstCreatedVertex = CurrentEdge.getVertex(1);
			state.getGeometry().setIsClosedPolygon(false);
			currentStartPoint.set(newPoint); // required for next click

			set(dragLine, currentStartPoint, newPoint);
			est.redrawScene();
			return false;
		}

		/// <summary>
		/// Handles all clicks just not the first and the second click. </summary>
		private bool handleFurtherClicks(float x, float y, IToolOptions options)
		{
			bool snappedPos = (snapper.getSnapPosition() == null) ? false : true;
			Vector3Df sp = snapper.getSnapPosition();
			if (snappedPos && snapper.getSnapFace() == null)
			{
				if (splitCloseEnabled)
				{
					int jump_out = tryShapeSplitting(x, y, sp, options) ? 1 : 0;

					if (jump_out != 0)
					{
						return true;
					}
				}

				// IF NOTHING HAPPENED - CLOSE LOOP?
				// close loop condition: is the new vertex exactly at the position of the first vertex?
				SnapResult sr = Snapper.findFirstSnapObjectIgnoreFacesnap(snapper.getSnapResults(), null);
				if (sr != null && sr.getSnapPosition() != null)
				{
					// The loop closes only if the snapped position is within 0.001 of the first
					// created vertex.
					float dist = sr.getSnapPosition().distance(firstCreatedVertex.getPosition(null));
					if (dist < 0.001f)
					{
						// close closed poly
						IShape snapped = FirstSnappedGeometryAllsnaps;

						ClosePolygonAlignNormalsCombineState closeState = new ClosePolygonAlignNormalsCombineState(est, firstCreatedGeometry, est.getNegatedViewVectorRelative(firstCreatedGeometry.getVertexPosition(0, null).c), snapped, shouldCombineShapes(options), false);
						est.commit(closeState);
						if (snapped == null)
						{
							est.material.applyMaterial((IC3DIntersectableObject) closeState.getNewGeometry());
						}
						handleDonut(firstCreatedGeometry, snapped, closeState, options);

						resetAndResnap(x, y, options);
						est.redrawScene();
						return true;
					}
				}

			}

			// basic insert vertex at the position given in the last click
			IShape shape = (IShape) CurrentEdge.getContainer();

			InsertVerticesState state = newInsertVerticesState(CurrentEdge, newPoint);
			est.commit(state);
			shape.setIsClosedPolygon(false);

			if (firstCreatedVertex == null)
			{
				firstCreatedVertex = CurrentVertex;
			}
			if (firstCreatedGeometry == null)
			{
				firstCreatedGeometry = shape;
			}

			currentStartPoint.set(newPoint); // required for next click
			set(dragLine, currentStartPoint, newPoint);

			return false;
		}

		/// <summary>
		/// Gets the geometry where the first snaping feature was snapped. In most cases it is either the shape
		/// or a drawing plane.
		/// </summary>
		private IShape FirstSnappedGeometry
		{
			get
			{
				SnapResult s = FirstSnapResult;
				if (s != null)
				{
					return Snapper.getSnappedGeometry(s);
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the first face where the first snaping feature was snapped. </summary>
		private C3DBufferGeometry.Face FirstSnappedFace
		{
			get
			{
				SnapResult s = FirstSnapResult;
				if (s != null && (object) s.getSnapFace() is C3DBufferGeometry.Face)
				{
					return (C3DBufferGeometry.Face) s.getSnapFace();
				}
				return null;
			}
		}

		/// <summary>
		/// Tries to close the drawn polyline along the edges of the snapped geometries.
		/// </summary>
		private bool tryCloseLoopIndirectly(float x, float y, IShape snappedGeometry, int maxVertexCount, IToolOptions options)
		{
			IShape currentShape = (IShape) CurrentEdge.getContainer();
			int currentFaceIndex = CurrentEdge.getFaceIndex();

			// The closing edge is the second last of the face; for a face of n edges that is index
			// n - 2, so with 5 edges it is edge 3 and the last edge is the open drag segment.
			C3DBufferGeometry.Edge closingEdge = currentShape.getEdge(currentFaceIndex, currentShape.getFaces()[0][currentFaceIndex] - 2);
			C3DBufferGeometry.Edge openingEdge = currentShape.getEdge(currentFaceIndex, 0);

			GraphFactory factory = new GraphFactory();
			GraphModel apolygon = new GraphModel();
			GraphUtilities.addGeometryToGraph(apolygon, (IC3DGeometryContainer) FirstSnappedGeometry, true, GraphUtilities.graphNodePositionDelegate, factory, (java.util.Set) null, (java.util.Map) null);
			if (snappedGeometry != FirstSnappedGeometry)
			{
				GraphUtilities.addGeometryToGraph(apolygon, (IC3DGeometryContainer) snappedGeometry, true, GraphUtilities.graphNodePositionDelegate, factory, (java.util.Set) null, (java.util.Map) null);
			}

			java.util.HashSet drawnedges = new java.util.HashSet();
			java.util.HashMap drawntoedgecorenondelegate = new java.util.HashMap();
			for (int i = 0; i < currentShape.getFaces()[0][currentFaceIndex] - 1; ++i)
			{
				drawnedges.add(currentShape.getEdge(currentFaceIndex, i));
			}
			GraphUtilities.addGeometryToGraph(apolygon, (IC3DGeometryContainer) CurrentEdge.getContainer(), false, GraphUtilities.graphNodePositionDelegate, factory, drawnedges, drawntoedgecorenondelegate);

			GraphUtilities.combineIntersectingNodes(apolygon, GraphUtilities.graphNodePositionDelegate, factory, drawntoedgecorenondelegate, true); // combine
			java.util.Map selfintersections = GraphUtilities.findSelfIntersectionsSorted(apolygon, GraphUtilities.graphNodePositionDelegate, true, false);

			java.util.Iterator it = selfintersections.keySet().iterator();
			while (it.hasNext())
			{
				IGMEdge intersected = (IGMEdge) it.next();
				java.util.List inters = (java.util.List) selfintersections.get(intersected);
				java.util.Iterator enumer = drawnedges.iterator();
				while (enumer.hasNext())
				{
					Edge line = (Edge) enumer.next();
					if (drawntoedgecorenondelegate.get(line) == (object) intersected)
					{
						if (line == openingEdge || line == closingEdge)
						{
							if (inters.size() > 1 || (inters.size() == 1 && ((GraphUtilities.IntersectionDescriptionEdge) inters.get(0)).getIntersectionResult().isIntersectingIgnoreSharedTvert()))
							{
								return false;
							}
						}
						else // intersections not allowed - no mixing possible
						{
							return false;
						}
					}
				}
			}

			GraphUtilities.splitOnIntersectionsAdvanced(GraphUtilities.graphNodePositionDelegate, apolygon, selfintersections, factory, drawntoedgecorenondelegate);

			Vector3Df planeNormal = drawingPlane.getPlaneNormal();
			Matrix4x4f matrix = BasisUtilities.createBasisYUp(planeNormal);
			// Loops are extracted in both winding directions from the closing edge; the shorter
			// first loop of the two is preferred below so the smallest enclosed region closes the
			// polyline.
			java.util.ArrayList loops1 = FastLoopExtractor.extract((java.util.Collection) apolygon.edges(), java.util.Collections.singleton(drawntoedgecorenondelegate.get(closingEdge)), 0f, false, GraphUtilities.graphNodePositionDelegate, matrix, planeNormal);
			java.util.ArrayList loops2 = FastLoopExtractor.extract((java.util.Collection) apolygon.edges(), java.util.Collections.singleton(drawntoedgecorenondelegate.get(closingEdge)), 0f, true, GraphUtilities.graphNodePositionDelegate, matrix, planeNormal);

			// don't use XOR because both could be empty
			java.util.ArrayList loops = loops1;
			if (loops1.size() == 0)
			{
				loops = loops2;
			}
			if (loops1.size() > 0 && loops2.size() > 0)
			{
				loops = ((java.util.List) loops1.get(0)).size() <= ((java.util.List) loops2.get(0)).size() ? loops1 : loops2;
			}

			if (loops.size() > 0)
			{
				java.util.List loop = (java.util.List) loops.get(0);


				IGMNode foundTargetNode = ((IGMEdge) drawntoedgecorenondelegate.get(closingEdge)).getToGMNode();
				IGMNode targetNode = ((IGMEdge) drawntoedgecorenondelegate.get(openingEdge)).getFromGMNode();


				// verify that there are NOT duplicates cascading one of the other end
				for (int i = 0; i < loop.size() - 1; ++i)
				{
					for (int j = i + 1; j < loop.size(); ++j)
					{
						if (loop.get(i) == loop.get(j))
						{
							return false;
						}
					}
				}

				int idxc = loop.indexOf(foundTargetNode);
				// The loop is oriented so walking forward from the closing edge's end node leaves
				// the drawn line; if the next node is the edge's own start, the walk would retrace
				// the drawn edge, so the loop is reversed.
				if (loop.get((idxc + 1) % loop.size()) == (object) ((IGMEdge) drawntoedgecorenondelegate.get(closingEdge)).getFromGMNode())
				{
					java.util.Collections.reverse(loop);
					idxc = loop.indexOf(foundTargetNode);
				}

				// generate path nodes
				java.util.ArrayList path = new java.util.ArrayList();
				IGMNode p;
				// Walks at most one full turn from the node after idxc, collecting only the
				// positions between the closing edge's end and the opening edge's start; these are
				// the vertices missing to close the outline.
				for (int i = idxc + 1; i < loop.size() + idxc; ++i)
				{
					p = (IGMNode) loop.get(i % loop.size());
					if (p == targetNode)
					{
						break; // full path, no more
					}
					path.add(GraphUtilities.graphNodePositionDelegate.getPosition(p));
				}
				if (path.size() > 0)
				{
					InsertVerticesState ivstate = newInsertVerticesState(java.util.Collections.singletonList(CurrentEdge), path);
					est.commit(ivstate);
				}

				ClosePolygonAlignNormalsCombineState etstate = new ClosePolygonAlignNormalsCombineState(est, firstCreatedGeometry, est.getNegatedViewVectorRelative(firstCreatedGeometry.getVertexPosition(0, null).c), FirstSnappedGeometry, shouldCombineShapes(options), false);
				est.commit(etstate);

				resetAndResnap(x, y, options);
				est.redrawScene();

				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns the current snapping results in the editing session or null. </summary>
		private java.util.List FirstSnapResults
		{
			get
			{
				if (allSnapResults.size() == 0)
				{
					return null;
				}
				return (java.util.List) allSnapResults.get(0);
			}
		}

		/// <summary>
		/// Returns the first snapping results. </summary>
		private SnapResult FirstSnapResult
		{
			get
			{
				if (FirstSnapResults != null && FirstSnapResults.size() > 0)
				{
					return (SnapResult) FirstSnapResults.get(0);
				}
				return null;
			}
		}

		/// <summary>
		/// Searches for a snap result that snaps a component created by this tool.
		/// This normally happens when either edge2edge or vertex2edge or vertex2vertex or vertex2[anything] (implicit via other shapes) snaps. </summary>
		private C3DBufferGeometry.Component findSelfsnap()
		{
			if (firstCreatedGeometry == null)
			{
				return null;
			}
			C3DBufferGeometry.Component foundComponent = null;
			java.util.Iterator outer = allSnapResults.iterator();
			while (outer.hasNext())
			{
				java.util.List snapResult = (java.util.List) outer.next();
				java.util.Iterator inner = snapResult.iterator();
				while (inner.hasNext())
				{
					SnapResult s = (SnapResult) inner.next();
					if (Snapper.getSnappedGeometry(s) == firstCreatedGeometry)
					{
						if (s.getSnapEdgeComponent() != null)
						{
							foundComponent = s.getSnapEdgeComponent();
						}
						else if (s.getSnapVertexComponent() != null)
						{
							foundComponent = s.getSnapVertexComponent();
						}
					}
				}
			}
			return foundComponent;
		}

		private IShape FirstSnappedGeometryAllsnaps
		{
			get
			{
				java.util.Iterator outer = allSnapResults.iterator();
				while (outer.hasNext())
				{
					java.util.List snapResults = (java.util.List) outer.next();
					java.util.Iterator inner = snapResults.iterator();
					while (inner.hasNext())
					{
						SnapResult r = (SnapResult) inner.next();
						IShape snapped = Snapper.getSnappedGeometry(r);
						if (snapped != null)
						{
							return snapped;
						}
					}
				}
				return null;
			}
		}

		/// <summary>
		/// When both this and the target geometry are there they should be combined by closing mode.
		/// This should be used as <code>true</code> for all CreateAndUnionPolygon... and ClosePolygonSomething() method calls.
		/// </summary>
		public static bool shouldCombineShapes(IToolOptions o)
		{
			return !shouldCreateSeparateFaces(o) ? true : false;
		}

		/// <summary>
		/// This will convert a totally unchanged shape into a donut by closing the hole inside the the face of the targetGeometry </summary>
		private void handleDonut(IShape newGeometry, IShape targetGeometry, ClosePolygonAlignNormalsCombineState state, IToolOptions options)
		{
			if (!shouldCombineShapes(options))
			{
				return;
			}

			C3DBufferGeometry.Face candidate = Snapper.getFirstSnappedFace(FirstSnapResults);
			if (candidate != null && allSnappedToFace(candidate))
			{
				C3DBufferGeometry.Face snappedFace = candidate.getGeometry().getFace(candidate.getIndex());
				java.util.ArrayList newVertices = firstCreatedGeometry.getFace(0).getVerticesList();
				if (isDonut(snappedFace, newVertices, firstCreatedGeometry.getFace(0).getNormal()))
				{
					SetHoleState sh = new SetHoleState(state.getNewGeometry(), state.getNewFaceIndex(targetGeometry, candidate.getIndex()), state.getNewFaceIndex(newGeometry, 0), true);
					est.commit(sh);
				}
			}
		}

		/// <summary>
		/// Returns true if all snaps saved before were ON the face f.
		/// </summary>
		private bool allSnappedToFace(C3DBufferGeometry.Face f)
		{
			java.util.Iterator outer = allSnapResults.iterator();
			while (outer.hasNext())
			{
				java.util.List snap = (java.util.List) outer.next();
				int isOk = 0;
				java.util.Iterator inner = snap.iterator();
				while (inner.hasNext())
				{
					SnapResult s = (SnapResult) inner.next();
					// A click counts as on f if one of its snaps hits f itself or an edge or
					// vertex belonging to f; one click without such a snap fails the whole test.
					if ((object) s.getSnappedContainer() == (object) f.getContainer())
					{
						if (s.getSnapFaceComponent() != null && s.getSnapFaceComponent().getIndex() == f.getIndex())
						{
							isOk = 1;
						}
						IntList idxs = CESnapper.getFaceIdx(s.getSnapEdgeComponent(), s.getSnapVertexComponent());
						if (idxs.contains(f.getIndex()))
						{
							isOk = 1;
						}
					}
				}
				if (isOk == 0)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// A donut is a polygon where the new line is on the face and there is a face with holes.
		/// 
		/// Snapping of the superface to the snapped face is where the donut detection happens.
		/// </summary>
		/// <param name="snappedFace"> the snapped face of a *completed* line </param>
		/// <returns> true if this edit action created a donut polygon. </returns>
		public static bool isDonut(C3DBufferGeometry.Face snappedFace, java.util.List newVertices, Vector3Df newNormal)
		{
			int inside = isPolylineInsideFaceCapped(newVertices, snappedFace, false) ? 1 : 0;
			return inside != 0;
		}

		/// <summary>
		/// Checks if the given polyline is on the given face without ever going outside the face. </summary>
		/// <param name="allowOnEdge"> if true polylines which have vertices of the border are accepted (this is useful for lines which where targeted to the face border before). </param>
		private static bool isPolylineInsideFaceCapped(java.util.List polyline, C3DBufferGeometry.Face f, bool allowOnEdge)
		{
			int onbound = allowOnEdge ? 1 : 0;
			return IC3DGeometryContainerUtils.isPolylineInsideFace(polyline, f.getVerticesList(), f.getNormal(), onbound != 0, 1e-3f);
		}

		private static bool layerNotNull(object o)
		{
			C3DBufferGeometry.Component c = null;
			if (o is C3DBufferGeometry.Component)
			{
				c = (C3DBufferGeometry.Component) o;
			}
			else
			{
				return false;
			}
			if (c.getContainer() is IShape)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Inserts a new vertex onto an edge. </summary>
		private InsertVerticesState newInsertVerticesState(java.util.List edges, Vector3Df vertex)
		{
			return newInsertVerticesState(edges, java.util.Collections.singletonList(vertex));
		}

		/// <summary>
		/// Replaces the last snap results with the current ones. </summary>
		private void updateCurrentSnapResults()
		{
			if (allSnapResults.size() > 0)
			{
				allSnapResults.remove(allSnapResults.size() - 1);
				addSnapResults();
			}
		}

		private void set(int handle, Vector3Df p0, Vector3Df p1)
		{
			est.setPoints(handle, new float[] {p0.c[0],p0.c[1],p0.c[2],p1.c[0],p1.c[1],p1.c[2]});
		}

		/// <summary>
		/// Returns either the first snapped polygon of the first snapping result or null if they differ. </summary>
		private static IShape findCommonGeometry(java.util.List snapResults1, java.util.List snapResults2)
		{
			java.util.Iterator it1 = snapResults1.iterator();
			while (it1.hasNext())
			{
				SnapResult s1 = (SnapResult) it1.next();
				if (s1.getSnapObject() == null)
				{
					continue;
				}
				java.util.Iterator it2 = snapResults2.iterator();
				while (it2.hasNext())
				{
					SnapResult s2 = (SnapResult) it2.next();
					if (s2.getSnapObject() == null)
					{
						continue;
					}
					if (Snapper.getSnappedGeometry(s1) == Snapper.getSnappedGeometry(s2))
					{
						return Snapper.getSnappedGeometry(s1);
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Performs an operation which chances the geometry such that the snapping features
		/// are in other places. I.e. reset the tool.
		/// 
		/// This calls est.convertToComposite() There is no way around that - for now.
		/// </summary>
		private void resetAndResnap(float x, float y, IToolOptions options)
		{
			// Geometry changed, so snapping features are stale; converting, resetting fully and
			// snapping again rebuilds them.
			est.convertToComposite();
			reset(options, false); // full reset
			snapper.snap(x, y, snapTargets, options);
		}

		/// <summary>
		/// Tries to split a shape and continues the polygon on the other side of the edge. </summary>
		private bool tryShapeSplitting(float x, float y, Vector3Df currentSnapPosition, IToolOptions options)
		{
			// FIND SPLITTING CONDITION
			IShape commonGeometry = findCommonGeometry(FirstSnapResults, snapper.getSnapResults());
			if (commonGeometry != null)
			{

				// detect if the split should happen either in the same plane (the simple case) or into a face
				java.util.List firstSnapResults = Snapper.findSnapObjectsIgnoreFacesnap(FirstSnapResults, commonGeometry, true);
				java.util.List secondSnapResults = Snapper.findSnapObjectsIgnoreFacesnap(snapper.getSnapResults(), commonGeometry, true);
				if (firstSnapResults != null && secondSnapResults != null && FirstSnappedGeometry != null)
				{

					java.util.List commonFaces = CESnapper.findSnapresultCommonFaces(firstSnapResults, secondSnapResults);
					java.util.Iterator iterator = commonFaces.iterator();


					while (iterator.hasNext())
					{
						ShapeOperationsUtils.FindCommonFacesResult c = (ShapeOperationsUtils.FindCommonFacesResult) iterator.next();
						SnapResult sr1 = c.s1;
						SnapResult sr2 = c.s2;
						// The candidate polyline is the drawn face's vertices plus the new snap
						// position; it must lie within the snapped face and all clicks must touch
						// that face.
						java.util.ArrayList newVertices = firstCreatedGeometry.getFace(0).getVerticesList();
						newVertices.add(sr2.getSnapPosition());
						IShape shape1Snapped = Snapper.getSnappedGeometry(c.s1);

						C3DBufferGeometry.Face s1SnapFace = shape1Snapped.getFace(c.faceIdx);
						bool isInside = isPolylineInsideFaceCapped(newVertices, s1SnapFace, true);
						bool allSnapped = allSnappedToFace(s1SnapFace);
						if (isInside && allSnapped)
						{

							// Faces with holes are closed and combined instead of split, since a
							// polyline split does not handle the hole.
							if (shape1Snapped.hasHoles() && shape1Snapped.getGeometry().getHoleHelper().hasHoles(c.faceIdx))
							{
								InsertVerticesState state2 = newInsertVerticesState(CurrentEdge, newPoint);
								est.commit(state2);


								ClosePolygonAlignNormalsCombineState state = new ClosePolygonAlignNormalsCombineState(est, firstCreatedGeometry, est.getNegatedViewVectorRelative(firstCreatedGeometry.getVertexPosition(0, null).c), shape1Snapped, true, true);
								est.commit(state);
							}
							else
							{
								SplitShapePolylineState state = new SplitShapePolylineState(est, firstCreatedGeometry, newVertices, (C3DBufferGeometry.Vertex) sr1.getSnapVertex(), (C3DBufferGeometry.Edge) sr1.getSnapEdge(), (C3DBufferGeometry.Vertex) sr2.getSnapVertex(), (C3DBufferGeometry.Edge) sr2.getSnapEdge(), s1SnapFace, shouldCreateSeparateFaces(options));
								est.commit(state);
							}

							resetAndResnap(x, y, options);
							est.redrawScene();
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Returns a state which inserts the given point onto the given edge. </summary>
		private InsertVerticesState newInsertVerticesState(C3DBufferGeometry.Edge edge, Vector3Df v)
		{
			return new InsertVerticesState((IShapeOperationsUtils) est, java.util.Collections.singletonList(edge), java.util.Collections.singletonList(v), java.util.Collections.singletonList(java.lang.Boolean.FALSE), (java.util.List) null);
		}

		/// <summary>
		/// Inserts multiple new vertex onto a multiple (or one) edge. </summary>
		private InsertVerticesState newInsertVerticesState(java.util.List edges, java.util.List vertices)
		{
			return new InsertVerticesState((IShapeOperationsUtils) est, edges, vertices, (java.util.List) null, (java.util.List) null);
		}

		/// <summary>
		/// Call this on end of model creation.
		/// </summary>
		protected internal override bool deactivate(IToolOptions options)
		{
			disposeDebuglines();
			int wasActive = active ? 1 : 0;
			bool alreadyDispatched = false;
			try
			{
				deactivating = true;
				if (active)
				{
					// The move at 0,0 refreshes the snap and hover state before the tool is torn
					// down.
					move(0f, 0f, options);
					est.setUndoMark();

					est.setHoverObject(null, -1, -1);
					snapper.unsnap();
					reset(options, false);

					((ShapeExtrudeTool) extrudeTool).deactivate(options);


					active = false;

					est.toolCursorInfo(this, IToolCallback.ToolState.DEACTIVATED);
					fallback = null;
				}
				alreadyDispatched = true;
			}
			catch (Exception t)
			{
				alreadyDispatched = true;
				try
				{
					pushPullError(options, t);
				}
				finally
				{
					deactivating = false;
				}
			}
			finally
			{
				// deactivating is cleared on every path, including when pushPullError itself
				// throws.
				if (!alreadyDispatched)
				{
					deactivating = false;
				}
			}
			deactivating = false;
			return wasActive != 0;
		}

		/// <summary>
		/// Call this on start of model segment placement
		/// </summary>
		protected internal override void activate(IToolOptions options)
		{
			try
			{
				if (!active)
				{
					est.setSelection(java.util.Collections.emptySet(), null);
					active = true;
					// We are creating a new model: select nothing
					est.setModelSelection(java.util.Collections.emptyList(), org.renleza.ui.hid.ITargetTool.SelectionMode.REPLACE);
					est.setCursor(Cursor.EDIT);
					extrudeTool.activate(options);

					est.toolCursorInfo(this, IToolCallback.ToolState.ACTIVATED);
				}
			}
			catch (Exception t)
			{
				pushPullError(options, t);
			}
		}

		public override bool begin(int cx, int cy, float x, float y, float z, int modifiers, int clickCount)
		{
			est.cursorPos(cx, cy);


			if (clickCount > 1)
			{
				move(cx, cy, x, y, z, modifiers);
			}


			Options options = new Options(est, new Vector3Df(x, y, z), modifiers, clickCount, false);
			int didnt_snap_to_screen_pos = options.is3D() ? 1 : 0;
			getTool().didSnapOnMove(false);


			//------------------------------------------------------

			// find invisible snapping/magneting feature
			if (clickCount == 1) // not in double/triple click
			{
				if (didnt_snap_to_screen_pos == 0 || (clickNumber == 0 && !shield3D()))
				{
					snapper.snap(cx, cy, snapTargets, options);
					Vector3Df sp = snapper.getSnapPosition();
					// A NaN x marks a keyboard driven click, which never gets the automatic
					// anchor.
					if (sp == null && !float.IsNaN(x)) // do not do this automatic 2nd click anchor for keyboard driven clicks
					{
						didnt_snap_to_screen_pos = 1;
					}
				}
			}

			// PUSH PULL TOOL - on the way to extrude the generated faces
			try
			{
				if (((MultiHandleTool) extrudeTool).begin(cx, cy, options))
				{
					est.setUndoMark();
					snapper.unsnap(); // handle shape might have moved since the last measurement
					return true;
				}
				// CREATE POLYGON
				// user wants to keep the generate vertices still
				else if (didnt_snap_to_screen_pos != 0)
				{
					if (options.isDoubleClick()) // end
					{
						deleteOverlapAndClose(options);
						est.convertToComposite();
						reset(options, false); // disable double mouse up problem with "extra" state resets
						return true;
					}
					else // put new point here and proceed
					{
						Vector3Df newPos = new Vector3Df(x, y, z);
						if (!float.IsNaN(forcedLength))
						{
							Vector3Df dir = newPos.sub(currentStartPoint).normalize();
							newPos = currentStartPoint.add(dir.mul(forcedLength));
						}
						execute(options, false, false, newPos.c[0], newPos.c[1], newPos.c[2]);
					}
					return true;
				}
				else if (moved && clickNumber != 0 && splitCloseEnabled && !shouldCreateSeparateFaces(options))
				{
					// handle multiple splits in one action - use the newest
					int p = 0;
					java.util.ArrayList used = new java.util.ArrayList();
					// At most 11 cuts are handled per click; each found intersection is recorded
					// in used so it is not cut again, which keeps the loop from repeating the same
					// position.
					while (handleCurrentlineShapeIntersections(cx, cy, currentStartPoint, (java.util.List) allSnapResults.get(allSnapResults.size() - 1), used, options) == true && p < 10)
					{
						p++;
					}
				}

				// PERFORM BASIC ACTION
				return beginSimple(cx, cy, false, options);
			}
			catch (Exception t)
			{
				pushPullError(options, t);
			}
			return false;
		}

		public override void drag(int cx, int cy, float x, float y, float z, int modifiers, int clickCount)
		{
			est.cursorPos(cx, cy);
			if (fallback != null)
			{
				fallback.drag(cx, cy, x, y, z, modifiers, clickCount);
			}
			else
			{
				Options options = new Options(est, new Vector3Df(x, y, z), modifiers, clickCount, false);
				getTool().didSnapOnMove(false);


				est.shieldUpdates();


				bool jmpOut = false;
				try
				{
					if (extrudeTool.isHandleSelected())
					{
						extrudeTool.drag(cx, cy, new Options(est, new Vector3Df(x, y, z), modifiers, clickCount, true));
					}
					else
					{
						Vector3Df pos = new Vector3Df(cx, cy, 0f);
						// Only before the second point does a drag of more than 10 pixels from the
						// press position count as dragging.
						if (startMousePos != null && clickNumber <= 1 && pos.distance(startMousePos) > 10f)
						{
							dragged = true;
						}

						move(cx, cy, options);
					}
					jmpOut = true;
				}
				catch (Exception t)
				{
					jmpOut = true;
					try
					{
						pushPullError(options, t);
					}
					finally
					{
						est.flushUpdates();
					}
					return;
				}
				finally
				{
					if (!jmpOut)
					{
						est.flushUpdates();
					}
				}
				est.flushUpdates();
			}
		}

		public override void cancel(int modifiers)
		{
			Options options = new Options(est, Vector3Df.NaN, modifiers, 0, true);

			if (fallback != null)
			{
				// Bit 16 is cleared so the ending call does not treat the NaN position as a forced
				// 3D position.
				end(est.lastCursorX, est.lastCursorY, float.NaN, float.NaN, float.NaN, modifiers & ~16, 0);
				undo();
			}
			else
			{
				try
				{
					// After a tool undo the next ESC is swallowed once so it does not also reset
					// to the tool start mark.
					if (toolUndo) // force no normal ctrl+z behavior after ESC was used once before
					{
						toolUndo = false;
						return;
					}

					// COMPLETE LOOP OR FINISH
					if (!options.isESC() && clickNumber >= 3)
					{
						deleteOverlapAndClose(options);
					}
					else // undo if esc pressed
					{
						est.undoResetToMark(true);
					}

					if (!float.IsNaN(forcedLength))
					{
						resetForcedLength();
					}
					extrudeTool.cancel(options);
					// Reset must come last: the states above still read the drawing plane and snap
					// history it clears.
					reset(options, false); // reset at last to avoid setting of the drawing plane!
					est.redrawScene();
				}
				catch (Exception t)
				{
					pushPullError(options, t);
				}
			}
		}

		public void historyNotification(IShapeOperationState op, IShapeOperationState.OperationHistoryEvent operation)
		{
			// A ctrl+z while drawing removes the last edge and steps clickNumber back; at one
			// click or less the tool falls back to its undo mark.
			if (operation == IShapeOperationState.OperationHistoryEvent.UNDONE) // must come from ctrl Z
			{
				toolUndo = true; // prevents ESC undo reset to the tool start mark
				if (firstCreatedGeometry != null)
				{
					// reset starting position - force drawing dragline to cursor position
					currentStartPoint.set(CurrentVertex.getPosition(null));
					set(dragLine, currentStartPoint, newPoint);
					// remove last edge from the scene (usually this tool by the undo command)
					est.remove(op);
					clickNumber--;
					if (clickNumber <= 1)
					{
						toolUndo = false; // done with tool intern
						// reset to our beneath our mark - or before the click
						est.undoResetToMark(false);
					}
				}
				else
				{
					toolUndo = false;
				}
			}
		}

		public void redo()
		{
			Options options = new Options(est);
			try
			{
				bool reactivate = deactivate(options);
				est.redo();
				if (reactivate)
				{
					activate(options);
				}
			}
			catch (Exception t)
			{
				pushPullError(options, t);
			}
		}


		public override void forceDistance(float distance)
		{
			if (fallback is MoveTool)
			{
				((MoveTool) fallback).forceDistance(distance);
			}
			else
			{
				Options options = new Options(est);
				execute(options, true, false, distance);
				move(est.lastCursorX, est.lastCursorY, float.NaN, float.NaN, float.NaN, options.getModifiers());
			}
		}

		public override void setSnapAngle(bool relative, float angleDeg)
		{
			int rela = relative ? 1 : 0;
			Options options = new Options(est);
			execute(options, rela != 0, true, angleDeg);
			move(est.lastCursorX, est.lastCursorY, float.NaN, float.NaN, float.NaN, options.getModifiers());
		}

		public override void forcePosition(bool relative, float x, float y, float z)
		{
			int rela = relative ? 1 : 0;
			if (fallback is MoveTool)
			{
				((MoveTool) fallback).forcePosition(rela != 0, x, y, z);
			}
			else
			{
				Options options = new Options(est);
				execute(options, rela != 0, false, x, y, z);
				move(est.lastCursorX, est.lastCursorY, float.NaN, float.NaN, float.NaN, options.getModifiers());
			}
		}

		public override void delete(int cx, int cy, float x, float y, float z, int modifiers)
		{
			Options options = new Options(est, new Vector3Df(x, y, z), modifiers, 0, true);
			snapper.snap(cx, cy, snapTargets, options);
			IC3DIntersectableObject deleteObject = null;
			if ((object) snapper.getSnapFace() is C3DBufferGeometry.Face)
			{
				deleteObject = snapper.getSnapFace();
			}
			else if ((object) snapper.getSnapEdge() is C3DBufferGeometry.Edge)
			{
				deleteObject = snapper.getSnapEdge();
			}
			else if ((object) snapper.getSnapVertex() is C3DBufferGeometry.Vertex)
			{
				deleteObject = snapper.getSnapVertex();
			}

			if (deleteObject != null)
			{
				est.deleteObjects(java.util.Collections.singletonList(deleteObject));
				move(cx, cy, options);
			}
		}

		public override bool setEnableVertexPushPull(bool enabled)
		{
			int ena = enabled ? 1 : 0;
			return extrudeTool.setEnableVertexPushPull(ena != 0);
		}

		public override string getName()
		{
			return "PushPull";
		}

		public override void forceResolution(int numDivisions)
		{
		}

		protected internal override IC3DIntersectableObject getSnapObject()
		{
			return snapper.getSnapObject();
		}

		public override void cyclePushPullHandles(bool forward)
		{
			int forw = forward ? 1 : 0;
			extrudeTool.cyclePushPullHandles(new Options(est), est.lastCursorX, est.lastCursorY, forw != 0);
		}

		protected internal override SnapTargets getSnapTargets()
		{
			return snapTargets;
		}

		protected internal override int getClickNumber()
		{
			return clickNumber;
		}
	}
}
