/*
 * Interactive rectangle creation: a first press or typed point fixes one corner, mouse moves
 * stretch a translucent preview quad, and a second click, a drag release or typed dimensions turn
 * the quad into a new face or edge shape. Begin, Move, Drag, End and Execute share the
 * clickNumber/moved/dragged flags, and the geometry calls must run in order: Start, then
 * SetRectangle, then Finish, then Reset. SetRectangle keeps the quad aligned with the basis of the
 * snapped edge, face or vertex, or with the drawing-plane normal when no basis is found. While no
 * rectangle is in progress, a push/pull extrude tool gets first claim on every input event.
 */
using com.esri.collections;
using com.esri.lib3d;
using com.esri.lib3d.buffers;
using com.esri.lib3d.snapper;
using com.esri.lib3d.trans;
using com.esri.lib3d.ui;
using com.esri.math;
using com.esri.tool;
using com.esri.tool.impl;
using System;
using System.Collections.Generic;

namespace com.esri.shape.mouse
{
    /// <summary>
    /// Mouse tool for creating a new rectangle shape. Supports snapping to the top of the shape, to take advantage
    /// of an existing "drawing plane", if present. Push/Pull controls will appear as the user draws the rectangle.
    /// </summary>
    internal sealed class RectangleTool : AbstractUITool
    {
		/// <summary>
		/// Snap candidates for corner placement: shapes, faces and features.
		/// </summary>
		internal readonly SnapTargets snapTargets = new SnapTargets(new SnapTargets.SnapTarget[]{SnapTargets.SnapTarget.SHAPE, SnapTargets.SnapTarget.FACES, SnapTargets.SnapTarget.FEATURES});

		/// <summary>
		/// First corner of the rectangle. It is readonly but changed in place through Set when each
		/// rectangle starts.
		/// </summary>
		private readonly Vector3Df firstPoint = new Vector3Df();
		/// <summary>
		/// Fallback axis seeds used by SetRectangle when no snapped basis exists.
		/// </summary>
		internal Vector3Df tmpVecX = new Vector3Df(1f, 0f, 0f);
		internal Vector3Df tmpVecZ = new Vector3Df(0f, 0f, 1f);
        /// <summary>
        /// Scratch vectors reused by SetRectangle so each mouse move does not allocate temporaries.
        /// </summary>
        internal Vector3Df[] tmpVecs = new Vector3Df[] { new Vector3Df(), new Vector3Df(), new Vector3Df() };
        /// <summary>
        /// Opposite corner. Move and Execute set it, and SetRectangle replaces it with the
        /// corrected corner.
        /// </summary>
        private Vector3Df newPoint = new Vector3Df();
		/// <summary>
		/// True once the preview quad has been created for the current rectangle, so Finish will
		/// build a shape.
		/// </summary>
		private bool moved = false;
		/// <summary>
		/// Set once the pointer travels more than 10 pixels from the press point, so End finishes a
		/// click-and-drag gesture.
		/// </summary>
		private bool dragged = false;
		private Vector2Df startMousePos = null;

		private DrawingPlaneHeuristic drawingPlane;
		private readonly Snapper snapper;
		private float aspectRatio = 0f;

		/// <summary>
		/// Handle of the preview quad. A value of 0 means no preview exists.
		/// </summary>
		private int quad = 0;

		/// <summary>
		/// Object and basis snapped when the first corner was placed. SetRectangle prefers them for
		/// orientation over whatever is snapped now.
		/// </summary>
		private IC3DIntersectableObject firstSnappedObject = null;
		private Matrix4x4f firstSnappedObjBasis = null;

		private readonly ShapeExtrudeTool extrudeTool;

		/// <summary>
		/// 0 while idle and 1 while a rectangle is in progress.
		/// </summary>
		private int clickNumber = 0;

		internal RectangleTool(Editor3DState est) : base(est)
		{
			this.extrudeTool = new ShapeExtrudeToolGeneralized(est);
			this.snapper = new PushPullSnapper(est);
		}

		internal override bool Execute(ToolOptions options, bool relative, bool angle, float[] args)
		{
			// A selected push/pull handle owns typed input, so the values go to the extrude tool
			// instead.
			if (extrudeTool.IsHandleSelected)
			{
				extrudeTool.Execute(options, relative, angle, args);
				return true;
			}

			if (args.Length == 3)
			{
				newPoint.c[0] = args[0]; newPoint.c[1] = args[1]; newPoint.c[2] = args[2];
				Vector3D v = new Vector3D(newPoint);
				newPoint.Set(v);
				// A typed point with no rectangle in progress becomes the first corner, and an 8
				// by 8 preview is shown at once.
				if (clickNumber == 0)
				{
					extrudeTool.HandleEnabled = false;
					clickNumber++;
					Start(options, 0, 0, true);
					quad = est.CreateQuad(StyleUtils.Set(new Style[]{Style.COL_SELECTION, Style.SOLID, Style.ALPHA40}));
					// At this point moved is still false, so SetRectangle first puts newPoint at
					// firstPoint + (1,0,1) to give the forced dimensions a direction to follow.
					SetRectangle(8.0f, 8.0f, true); 
					est.Add(quad, est.RENDER_LINE);
					moved = true;
				}
				else
				{
					// A second typed point is the opposite corner, and the rectangle is built from
					// its projection onto the oriented axes.
					SetRectangle(0.0f, 0.0f, false);
					Finish(options);
				}
				est.RedrawScene();
				return true;
			}
			// Two values are width and height. Before the first corner exists, these values fall
			// through and return false.
			if (clickNumber > 0 && args.Length == 2)
			{
				SetRectangle(args[0], args[1], true);
				Finish(options);
				est.RedrawScene();
				return true;
			}
			if (clickNumber > 0 && args.Length == 1)
			{
				// One value gives a square with that side length.
				SetRectangle(args[0], args[0], true);
				Finish(options);
				est.RedrawScene();
				return true;
			}
			return false;
		}

		internal override void Activate(ToolOptions options)
		{
			est.Cursor = (ToolCursor.EDIT);
			extrudeTool.Activate(options);
		}

		internal override void Deactivate(ToolOptions options)
		{
			snapper.Unsnap();
			extrudeTool.Deactivate(options);
			Reset();
		}

		internal override bool Begin(int cx, int cy, ToolOptions options)
		{
			if (clickNumber == 0)
			{
				startMousePos = new Vector2Df(cx, cy);
				// A push/pull handle under the cursor takes the press, and no rectangle is
				// started.
				if (extrudeTool.Begin(cx, cy, options))
				{
					snapper.Unsnap();
					return true;
				}
				if (options.Is3D)
				{
					// 3D input supplies a point directly, so it follows the typed-point path in
					// Execute.
					return Execute(options, false, false, options.XYZ);
				}

				extrudeTool.HandleEnabled = false;
				clickNumber++;
				Start(options, cx, cy, false);
			}
			else if (options.IsDoubleClick)
			{
				if (options.Is3D)
				{
					return Execute(options, false, false, options.XYZ);
				}
				Finish(options);
			}
			else
			{
				Finish(options);
			}
			return true;
		}

		private void Start(ToolOptions options, int x, int y, bool forcePoint)
		{
			drawingPlane = new DrawingPlaneHeuristic(est);
			moved = false;
			dragged = false;
			// The first corner is the last point Move or Execute set, before any new snapping.
			firstPoint.Set(newPoint);
			if (!forcePoint)
			{
				drawingPlane.NewPointAdded(true, x, y, snapper.SnapResults, newPoint, forcePoint);
			}
			else
			{
			  // Typed points are projected to viewport coordinates for snapping. Each snap
			  // result's position is then replaced by a copy of the typed point, so the
			  // drawing-plane heuristic sees the exact typed coordinates.
			  Vector3Df p = new Vector3Df();
			  est.TaldaFenViewport(newPoint, p);
			  snapper.Snap(p.c[0], p.c[1], newPoint, null, float.NaN, snapTargets, options);
			  foreach (SnapResult result in snapper.SnapResults)
			  {
				result.SnapPosition = new Vector3Df(newPoint);
			  }
			  drawingPlane.NewPointAdded(true, p.c[0], p.c[1], snapper.SnapResults, newPoint, forcePoint);
			}

			firstSnappedObject = snapper.FirstSnapObjectIgnoreVertex;
			firstSnappedObjBasis = CalcOrientation(firstSnappedObject);

			est.ToolCursorInfo(firstPoint, Vector3Df.C_ZERO, 0f, ToolState.BEGIN);
		}

		/// <summary>
		/// Returns an orientation basis for a snapped component. An edge or face returns its own
		/// object-space basis. A vertex returns the basis of its longest attached edge, and maxLen
		/// starts at float.MinValue so that any edge qualifies. Any other object, or a vertex
		/// without edges, gives null.
		/// </summary>
		internal static Matrix4x4f CalcOrientation(IC3DIntersectableObject obj)
		{
			if (obj is C3DBufferGeometry.Component component)
			{
				Matrix4x4f m = component.GetBasisTransformation(IC3DBasisProvider.CoordinateSystemMode.OBJECT);
				if (obj is C3DBufferGeometry.Edge || obj is C3DBufferGeometry.Face)
				{
					return m;
				}
				if (obj is C3DBufferGeometry.Vertex vertex)
				{
					// find longest edge and use it as orientation
					ISet<C3DBufferGeometry.Edge> edges = C3DBufferGeometry.FindEdgesFromVertex(vertex.Geometry.Components, vertex);
					float maxLen = float.MinValue;
					C3DBufferGeometry.Edge maxEdge = null;
					foreach (C3DBufferGeometry.Edge edge in edges)
					{
						float len = edge.GetDirection(null).Length;
						if (len > maxLen)
						{
							maxLen = len;
							maxEdge = edge;
						}
					}
					if (maxEdge != null)
					{
						return maxEdge.GetBasisTransformation(IC3DBasisProvider.CoordinateSystemMode.OBJECT);
					}
				}
			}
			return null;
		}

		private void Finish(ToolOptions options)
		{
			// Without a preview quad nothing is built, and the tool is only reset.
			if (clickNumber > 0 && moved)
			{
				// Quad corners in SetPoints order: first corner, first + x, opposite corner,
				// opposite - x.
				Vector3Df[] vertices = new Vector3Df[] {est.GetPoint(quad, 0), est.GetPoint(quad, 1), est.GetPoint(quad, 2), est.GetPoint(quad, 3)};

				// Need the snapped face basis for texture coordinates
				C3DBufferGeometry.Face snappedBase = Snapper.GetFirstSnappedFace(snapper.SnapResults);
				if (snappedBase == null && firstSnappedObject is C3DBufferGeometry.Face)
				{
					snappedBase = (C3DBufferGeometry.Face) firstSnappedObject;
				}
				int materialIndex = -1;
				float[] texCoords = null;
				// Check if we have zero area so we don't crash
				float lenBd = vertices[0].Distance(vertices[1]);
				float lenAc = vertices[1].Distance(vertices[2]);
				if (lenBd < 0.001f && lenAc < 0.001f)
				{
					Reset();
					return;
				}
				bool edge = false;
				// When one side has collapsed, only the two ends of the other side are kept. For
				// example, if x is near 0, corners 0 and 2 span the y side, and the result is an
				// open two-vertex edge.
				if (lenBd < 0.001)
				{
					Vector3Df[] nv = vertices;
					vertices = new Vector3Df[2];
					vertices[0] = nv[0];
					vertices[1] = nv[2];
					edge = true;
				}
				else if (lenAc < 0.001)
				{
					Vector3Df[] nv = vertices;
					vertices = new Vector3Df[2];
					vertices[0] = nv[1];
					vertices[1] = nv[3];
					edge = true;
				}

				// Texture coordinates are taken from the snapped face only when its container has
				// more than one vertex attribute, and the material comes from that face.
				if (snappedBase != null && snappedBase.Container.VertexAttr.Length > 1)
				{
					// Interp texcoords from face basis
					texCoords = new float[vertices.Length * 2];
					for (int i = 0; i < vertices.Length; ++i)
					{
						Vector3Df texCoord = snappedBase.InterpolateTexcoord(vertices[i]);
						texCoords[i * 2] = texCoord.c[0];
						texCoords[i * 2 + 1] = texCoord.c[1];
					}
					materialIndex = C3DMaterial.GetMaterialIndex(snappedBase.Container.Faces[1], snappedBase.Index);
				}

				float[] vertexArray = new float[vertices.Length * 3];
				for (int i = 0; i < vertices.Length; ++i)
				{
					vertexArray[(i * 3)] = vertices[i].c[0];
					vertexArray[(i * 3) + 1] = vertices[i].c[1];
					vertexArray[(i * 3) + 2] = vertices[i].c[2];
				}

				bool combine = PushPullTool.ShouldCombineShapes(options);
				bool makeHole = false;
				// Combining with a snapped face can make the new polygon a hole, when IsDonut
				// reports that the new vertices form a donut with that face. Edges are never
				// tested.
				if (snappedBase != null && combine && !edge)
				{
					List<Vector3Df> verticesThis = new List<Vector3Df>();
					verticesThis.AddRange(vertices);
					makeHole = PushPullTool.IsDonut(snappedBase, verticesThis);
				}

				// Marks the undo point once, before the commits below.
				est.SetUndoMark();
				CreateShapeState createState;
				// The snapped face's texture and material are used only when the user has no
				// material selected.
				if (!(texCoords is null) && !est.material.HasMaterial)
				{
					createState = new CreateShapeState(est, vertexArray, texCoords, materialIndex < 0 ? null : snappedBase.Container.Materials[materialIndex]);
				}
				else
				{
					createState = new CreateShapeState(est, vertexArray, null, null);
				}

				// Make sure we maintain a non closed polygon
				est.Commit(createState);
				if (edge)
				{
					// Set after the commit so the created geometry stays an open polyline instead
					// of a closed polygon.
					createState.Geometry.IsClosedPolygon = false;
				}

				// Closes the polygon and aligns its normal with the negated view vector at the
				// first vertex. It merges with the snapped geometry when combining is enabled, and
				// the last argument is false when a hole is to be made.
				ClosePolygonAlignNormalsCombineState combineState = new ClosePolygonAlignNormalsCombineState(est, createState.Geometry, est.GetNegatedViewVectorRelative(createState.Geometry.VertexPosition(0, null).c), snapper.SnappedGeometry, combine, combine && !makeHole);
				est.Commit(combineState);

				// Face indexes are looked up again through combineState because combining
				// renumbers faces in the new geometry.
				if (makeHole && snappedBase != null)
				{
					est.Commit(new SetHoleState(combineState.NewGeometry, combineState.GetNewFaceIndex(snapper.SnappedGeometry, snappedBase.Index), combineState.GetNewFaceIndex(createState.Geometry, 0), true));
				}

				if (snappedBase == null)
				{
					// This is a new face that the user created. So apply whatever material the user has selected.
					est.material.ApplyMaterial(combineState.NewGeometry.GetFace(combineState.GetNewFaceIndex(createState.Geometry, 0)));
				}

				// we might replace the source object by a composite
				est.ConvertToComposite();
			}
			// Every path through Finish, built or skipped, leaves the tool idle.
			Reset();
		}

		internal override bool Drag(int cx, int cy, ToolOptions options)
		{
			extrudeTool.Drag(cx, cy, options);
			// While a push/pull handle is being dragged, the rectangle preview is not updated.
			if (extrudeTool.IsHandleSelected)
			{
				return false;
			}
			Vector2Df newMousePos = new Vector2Df(cx, cy);
			if (startMousePos != null && newMousePos.Distance(startMousePos) > 10.0f)
			{
				dragged = true;
			}

			Move(cx, cy, options);

			return true;
		}

		internal override bool Move(int cx, int cy, ToolOptions options)
		{
			// Move snaps with SnapTo called on CENTER for every event.
			snapTargets.SnapTo(new SnapTargets.SnapTarget[]{SnapTargets.SnapTarget.CENTER});
			snapper.Snap(cx, cy, snapTargets, options);
			extrudeTool.HandlePosition = snapper.SnapPosition;
			// With no rectangle in progress, the extrude tool may consume the move, for example
			// while hovering a handle.
			if (clickNumber == 0 && extrudeTool.Move(cx, cy, options))
			{
				return true;
			}

			extrudeTool.HandleEnabled = clickNumber == 0;
			// Point source in priority order: the snap position, then terrain under the cursor for
			// the first corner, then the drawing plane established at Start.
			if (snapper.SnapPosition != null)
			{
				newPoint.Set(snapper.SnapPosition);
			}
			else if (clickNumber == 0)
			{
				// map to terrain
				newPoint.Set(est.TaldaFenTerrain(cx, cy, false));
			}
			else
			{
				newPoint.Set(drawingPlane.GetPositionOnPlane(cx, cy));
			}

			if (clickNumber > 0)
			{
				// The preview quad is created on the first move after Start. Later moves report
				// the offset from the first corner, tagged as drag or move.
				if (!moved)
				{
					quad = est.CreateQuad(StyleUtils.Set(new Style[]{Style.COL_SELECTION, Style.SOLID, Style.ALPHA40}));
					est.Add(quad, est.RENDER_LINE);
					moved = true;
				}
				else
				{
					est.ToolCursorInfo(firstPoint, newPoint.Sub(firstPoint), 0f, dragged ? ToolState.DRAG : ToolState.MOVE);
				}

				SetRectangle(0.0f, 0.0f, false);
				est.RedrawScene();
			}
			else
			{
				// While idle, the hovered snap target goes to the extrude tool so it can show
				// handles.
				extrudeTool.SetHoveredObject(snapper, options);
				extrudeTool.Move(cx, cy, options);
			}

			if (!PushPullTool.ShouldCreateSeparateFaces(options))
			{
				est.Cursor = ToolCursor.EDIT;
			}
			else
			{
				est.Cursor = ToolCursor.EDIT_ADD;
			}
			return true;
		}

		private void SetRectangle(float xDim, float yDim, bool forceDimensions)
		{
			// Without a preview quad there is nothing to update.
			if (quad == 0)
			{
				return;
			}
			if (!moved)
			{
				this.newPoint = firstPoint.Add(new Vector3Df(1f, 0f, 1f));
			}

			IC3DIntersectableObject obj = snapper.FirstSnapObjectIgnoreVertex;
			Matrix4x4f basisTransform = CalcOrientation(obj);

			// we try to get the closest orientation vector from all snap results
			// if we drag a vertex, first = null, second = edge, then #3 = object itself
			// if we drag an edge, first = face, second = edge, third = obj, so we need to check the 2nd snap
			Matrix4x4f actual = null;

			// Orientation priority: the edge snapped at the first corner, then the edge snapped
			// now, then any basis from the first snap, then any basis from the current snap.
			if (firstSnappedObject is C3DBufferGeometry.Edge)
			{
				actual = firstSnappedObjBasis;
			}
			if (actual == null && obj is C3DBufferGeometry.Edge)
			{
				actual = basisTransform;
			}
			if (actual == null)
			{
				actual = firstSnappedObjBasis;
			}
			if (actual == null)
			{
				actual = basisTransform;
			}

			Vector3Df tmpVec = newPoint.Sub(firstPoint, tmpVecs[0]);

			Vector3Df normal = drawingPlane.PlaneNormal;

			Vector3Df xVector;
			// Without a basis, the world X axis is used (or Z when the normal leans more toward X)
			// and projected into the plane with two cross products. For example, with normal
			// (0,1,0), X stays (1,0,0).
			if (actual == null)
			{
				// Project areas where we don't have a rotation to the Y plane
				if (Math.Abs(normal.c[0]) < Math.Abs(normal.c[2]))
				{
					xVector = tmpVecX;
				}
				else
				{
					xVector = tmpVecZ;
				}
				Vector3Df yVector = xVector.Cross(normal, tmpVecs[1]);
				xVector = normal.Cross(yVector, tmpVecs[2]);
				xVector.Normalize();
			}
			else
			{
				xVector = actual.GetRowVec(0);
			}

			// Free mode: xDim is the cursor offset projected on the x axis. For example, first
			// (0,0,0), cursor (3,0,2), x (1,0,0): xDim = 3, and the corners are (3,0,0) and
			// (0,0,2).
			if (!forceDimensions)
			{
				xDim = tmpVec.Dot(xVector);

				// With a fixed ratio, the perpendicular offset times the ratio may enlarge xDim.
				// For example, offset length 5, xDim 3, ratio 2: yDim = 4*2 = 8, so xDim becomes 8
				// and the height becomes 8/2 = 4.
				if (aspectRatio != 0f)
				{
					double dLength = tmpVec.Length;
					yDim = (float) (Math.Sqrt((dLength * dLength) - (xDim * xDim)) * aspectRatio);
					if (yDim > Math.Abs(xDim))
					{
						xDim = Math.Sign(xDim) * yDim;
					}

					// The y direction is flipped toward the cursor, and flipped again when the
					// cursor lies on the negative x side, because xDim then carries a negative
					// sign.
					Vector3Df yVector = xVector.Cross(normal, null);
					if (tmpVec.Dot(yVector) < 0f)
					{
						yVector.Negate(yVector);
					}

					if (tmpVec.Dot(xVector) < 0.0f)
					{
						yVector.Negate(yVector);
					}

					Vector3Df pointA = firstPoint.Add(xVector.Mul(xDim));
					newPoint = pointA.Add(yVector.Mul(xDim / aspectRatio));

					Vector3Df pointC = newPoint.Sub(xVector.Mul(xDim));
					est.SetPoints(quad, new Vector3Df[] {firstPoint, pointA, newPoint, pointC});
					return;
				}

				Vector3Df fourth1 = firstPoint.Add(xVector.Mul(xDim));
				Vector3Df fourth2 = newPoint.Sub(xVector.Mul(xDim));
				est.SetPoints(quad, new Vector3Df[] {firstPoint, fourth1, newPoint, fourth2});
				return;
			}

			/* when necessary, fix direction of x- vector */
			if (tmpVec.Dot(xVector) < 0f)
			{
				xVector.Negate(xVector);
			}
			Vector3Df yVector2 = xVector.Cross(normal, null);
			if (tmpVec.Dot(yVector2) < 0f)
			{
				yVector2.Negate(yVector2);
			}

			Vector3Df p1 = firstPoint.Add(xVector.Mul(xDim));
			newPoint = p1.Add(yVector2.Mul(yDim));
			Vector3Df p2 = newPoint.Sub(xVector.Mul(xDim));
			est.SetPoints(quad, new Vector3Df[] {firstPoint, p1, newPoint, p2});
		}

		internal override bool End(int cx, int cy, ToolOptions options)
		{
			extrudeTool.End(cx, cy, options);
			// Only a drag-release finishes. A plain click leaves the rectangle open for a second
			// click.
			if (clickNumber > 0 && moved && dragged)
			{
				Finish(options);
			}
			return true;
		}

		/// <summary>
		/// Returns to the idle state: re-enables push/pull handles, clears flags and hover, and
		/// removes and disposes the preview quad. aspectRatio and startMousePos are left unchanged.
		/// </summary>
		internal void Reset()
		{
			extrudeTool.HandleEnabled = true;
			moved = false;
			dragged = false;
			clickNumber = 0;
			if (!(drawingPlane is null))
			{
				drawingPlane.Reset();
			}
			if (quad != 0)
			{
				est.Remove(quad, est.RENDER_LINE);
				est.Dispose(quad, true);
				quad = 0;
			}
			est.SetHoverObject(null, -1, -1);
		}

		internal override void Cancel(ToolOptions options)
		{
			extrudeTool.Cancel(options);
			Reset();
		}

		/// <summary>
		/// Deletes whatever lies under the cursor, trying the face first, then the edge, then the
		/// vertex. After a deletion it calls Move so snapping and preview reflect the changed
		/// scene.
		/// </summary>
		internal void delete(int cx, int cy, ToolOptions options)
		{
			snapper.Snap(cx, cy, snapTargets, options);
			ISelectable obj = null;
			if (snapper.SnapFace is C3DBufferGeometry.Face)
			{
				obj = snapper.SnapFace;
			}
			else if (snapper.SnapEdge is C3DBufferGeometry.Edge)
			{
				obj = snapper.SnapEdge;
			}
			else if (snapper.SnapVertex is C3DBufferGeometry.Vertex)
			{
				obj = snapper.SnapVertex;
			}
			if (obj != null)
			{
				est.DeleteObjects(CollectionUtilities.SingletonList(obj));
				Move(cx, cy, options);
			}
		}

		internal override void Refresh(ToolOptions options)
		{
			base.Refresh(options);
			extrudeTool.Refresh(options);
		}

		/// <summary>
		/// 0 turns the ratio constraint off. Any other value limits free-mode rectangles in
		/// SetRectangle.
		/// </summary>
		internal float AspectRatio {set => aspectRatio = value;}

		internal IC3DIntersectableObject SnapObject => snapper.SnapObject;

		internal void CyclePushPullHandles(ToolOptions options, int cx, int cy, bool forward)
		{
			extrudeTool.CyclePushPullHandles(options, cx, cy, forward);
			// Re-runs Drag at the same cursor so the preview and handle state follow the newly
			// selected handle.
			this.Drag(cx, cy, options);
		}

		/// <summary>
		/// Nonzero while a rectangle is in progress.
		/// </summary>
		internal int ClickNumber => clickNumber;
    }
}
