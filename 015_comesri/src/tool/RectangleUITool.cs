extern alias comlib;

using System;
using System.Collections.Generic;
using System.Linq;

namespace com.esri.tool
{
	using System;
	using System.Collections.Generic;
	using AbstractShapeOperationState = com.esri.lib3d.AbstractShapeOperationState;
	using IC3DIntersectableObject = com.esri.lib3d.IC3DIntersectableObject;
	using C3DBufferGeometry = com.esri.lib3d.buffers.C3DBufferGeometry;
	using C3DMaterial = com.esri.lib3d.buffers.C3DMaterial;
	using AbstractSnapper = com.esri.lib3d.snapper.AbstractSnapper;
	using SnapGuide = com.esri.lib3d.snapper.SnapGuide;
	using SnapResult = com.esri.lib3d.snapper.SnapResult;
	using SnapGuideType = com.esri.lib3d.snapper.SnapGuide.SnapGuideType;
	using IntersectionUtilities = com.esri.math.IntersectionUtilities;
	using SegmentPlane3DResult = com.esri.math.IntersectionUtilities.SegmentPlane3DResult;
	using SegmentPlane3DResultType = com.esri.math.IntersectionUtilities.SegmentPlane3DResult.Type;
	using Vector2Df = com.esri.math.Vector2Df;
	using Vector3Df = comlib::com.esri.math.Vector3Df;
	using ClosePolygonAlignNormalsCombineState = com.esri.shape.ClosePolygonAlignNormalsCombineState;
	using CreateShapeState = com.esri.shape.CreateShapeState;
	using SetHoleState = com.esri.shape.SetHoleState;
	using ToolShape = com.esri.shape.ToolShape;

	/// <summary>
	/// Three-click state machine: idCurrentPoint 0 and 1 place the two corners of the first edge, 2
	/// places the width point; after the third click the face is built and the tool resets to 0.
	/// </summary>
	internal sealed class RectangleUITool : AbstractDrawingUITool
	{
		/*
		 * Rectangle creation tool : state machine
		 * Temporary lines are displayed between already-set points and the last point POINT[idCurrentPoint] placed with the cursor.
		 */
		private int idCurrentPoint = 0;

		internal override int ClickNumber
		{
			get
			{
				return idCurrentPoint;
			}
		}

		/// <summary>
		/// Slot i holds point i; the slot for the point being placed is overwritten on every move,
		/// and each slot is seeded from the previous point when the state advances.
		/// </summary>
		private readonly Vector3Df[] points = new Vector3Df[]{new Vector3Df(), new Vector3Df(), new Vector3Df()};
		private readonly List<SnapResult>[] snapResults = new List<SnapResult>[3];
		private int line;
		private int quad = 0;
		/// <summary>
		/// Indices 0 to 3 are the four rectangle edges in corner order; 4 and 5 are the square
		/// helper lines drawn along the last edge direction.
		/// </summary>
		private readonly int[] quadLines = new int[6];

		internal RectangleUITool(Editor3DState est) : base(est)
		{
		}

		internal override bool Execute(C3DCursor cursor, bool relative, bool angle, float[] args)
		{
			if (ShapeExtrudeTool != null && ShapeExtrudeTool.IsHandleSelected)
			{
				ShapeExtrudeTool?.Execute(cursor, relative, angle, args);
				return true;
			}

			// Three values are an absolute typed coordinate for the current point; it is treated
			// like a click, so it also advances the state.
			if (args.Length == 3)
			{
				points[idCurrentPoint] = new Vector3Df(args[0], args[1], args[2]);
				// Typed coordinates carry no snap information, so no snapped face is kept for this
				// point and texture or hole handling later does not use it.
				snapResults[idCurrentPoint] = null;
				if (cursor.IsStereo)
				{
					UpdateLinesAndQuad(cursor);
				}
				else
				{
					UpdateLinesAndQuad(cursor);
				}
				if (ShapeExtrudeTool != null)
				{
					ShapeExtrudeTool.HandleEnabled = false;
				}
				PlaceNextPoint(cursor);
				moved = true;
				est.RedrawScene();
				return true;
			}

			// A single value is a typed length, accepted only after the first corner exists and
			// only from 0.01 upward, the same threshold PlaceNextPoint uses to reject degenerate
			// points.
			if (args.Length == 1 && !float.IsNaN(args[0]) && args[0] >= 0.01f && (idCurrentPoint == 1 || idCurrentPoint == 2))
			{
				ForceDistance(cursor, args[0]);
				est.RedrawScene();
				return true;
			}

			return false;
		}

		internal override bool Begin(C3DCursor cursor)
		{
			// A press with no preceding move has no up-to-date point or snap results, so it is
			// ignored.
			if (!moved)
			{
				return false;
			}

			dragCursorPos2D = cursor.Cursor2D;

			// make sure HandleEnabled is updated even if no movement has occurred and we immediately begin to drag the handle
			if (idCurrentPoint == 0 && (ShapeExtrudeTool?.Begin(cursor) ?? false))
			{
				return true;
			}

			// When a 3D position is forced, the press is routed through Execute with the snapped
			// coordinates so it follows the typed-coordinate path.
			if (Force3DPosition(cursor))
			{
				return Execute(cursor, false, false, cursor.SnapOrCursor3D.c);
			}

			if (ShapeExtrudeTool != null)
			{
				ShapeExtrudeTool.HandleEnabled = false;
			}
			PlaceNextPoint(cursor);

			return true;
		}

		internal override bool Drag(C3DCursor cursor)
		{
			ShapeExtrudeTool?.Drag(cursor);

			if (ShapeExtrudeTool?.IsHandleSelected ?? false)
			{
				return false;
			}

			// A press-move-release only counts as a drag once the cursor leaves the snapping
			// rectangle; smaller jitter keeps click semantics.
			dragged = dragCursorPos2D != null && cursor.Cursor2D.Distance(dragCursorPos2D) > est.SNAPPING_RECT_SIZE.Pixel(cursor);

			Move(cursor);

			return true;
		}

		internal override bool Move(C3DCursor cursor)
		{
			// make sure the handle can be moved even if the base void (with current == 0) is not hovered
			if (idCurrentPoint == 0 && (ShapeExtrudeTool?.Move(cursor) ?? false))
			{
				return true;
			}

			if (ShapeExtrudeTool != null)
			{
				ShapeExtrudeTool.HandleEnabled = idCurrentPoint == 0;
			}
			moved = true;

			AbstractSnapper snapper = est.Snapper;
			// Snap comes before AddSnapsFrom and FindAdHocGuideCandidate, which build on the snap
			// results it produces.
			snapper.Snap(cursor, SnapTargets(cursor));
			snapper.AddSnapsFrom(cursor);
			snapper.FindAdHocGuideCandidate(cursor, SnapTargets(cursor));

			if (ShapeExtrudeTool != null)
			{
				ShapeExtrudeTool.HandlePosition = AbstractSnapper.SnapPosition(snapper.SnapResults);
			}

			// Update the drawing plane as early as possible, as other calls may rely on it.
			if (cursor.IsStereo && idCurrentPoint > 0)
			{
				DrawingPlanes.SetPoint(idCurrentPoint, cursor.SnapOrCursor3D, snapper.SnapResults);
			}

			UpdatePoint(cursor, snapper.SnapResults);
			UpdateLinesAndQuad(cursor);

			// A typed length fixes the edge, so the interactive length tooltip is suppressed;
			// during drawing of the width it is attached to edge 3, the side from the width corner
			// back to point 0.
			if (!HasForcedDistance && idCurrentPoint > 0)
			{
				if (idCurrentPoint == 1)
				{
					ToolCursorInfo(line, dragged ? ToolState.DRAG : ToolState.MOVE);
				}
				else if (idCurrentPoint == 2)
				{
					ToolCursorInfo(quadLines[3], dragged ? ToolState.DRAG : ToolState.MOVE);
				}
			}

			if (idCurrentPoint == 0)
			{
				SetHoveredObject(cursor);
			}

			est.Cursor = ToolCursor.EDIT;
			return true;
		}

		internal override bool End(C3DCursor cursor)
		{
			if (ShapeExtrudeTool?.IsHandleSelected ?? false)
			{
				ShapeExtrudeTool?.End(cursor);
				SetupSnapper(cursor);
			}

			// Send an ending signal to remove vertical line length info tooltip
			if (idCurrentPoint > 1)
			{
				est.ToolCursorInfo(points[0], Vector3Df.C_NaN, 0.0f, ToolState.END);
			}

			// Place a point on mouse up during drag to enable precise selection of each vertex
			if (moved && dragged && idCurrentPoint > 0)
			{
				// During a drag the release places the point, so the user can press on one vertex
				// and release on the next.
				PlaceNextPoint(cursor);
			}

			return true;
		}

		internal override void Reset(C3DCursor cursor)
		{
			idCurrentPoint = 0;
			moved = false;
			dragged = false;
			DrawingPlanes.Reset();
			// NaN clears any forced length.
			ForceDistance(cursor, float.NaN);
			UpdateLinesAndQuad(cursor);

			SetupSnapper(cursor);

			if (ShapeExtrudeTool != null)
			{
				ShapeExtrudeTool.HandleEnabled = true;
				SetHoveredObject(cursor);
			}

			base.Reset(cursor);
		}

		/// <summary>
		/// Computes positions of p00 and p1 such that p00 - p0 and p1 - p0 are perpendicular and
		/// p00, p1, p2 and p0 are the corners of a rectangle and p2 is located on the segment p0-p00.
		/// (Note : If p2 happens to be between p0 and p1, p00 and p1 may not be perpendicular.)
		/// </summary>
		/// <param name="c0"> first (and third) corner of the rectangle </param>
		/// <param name="c1"> second corner of the rectangle </param>
		/// <param name="p2"> point between c0 and the fourth corner of the rectangle ; does not need to lie on the plane of the rectangle </param>
		/// <param name="c2"> corner that lies between c1 and p2 (whether or not defining a true rectangle) </param>
		/// <param name="c3"> corner that lies between c0 and p2 (whether or not defining a true rectangle) </param>
		private static void ComputeLastCornersOfRectangle(Vector3Df c0, Vector3Df c1, Vector3Df p2, Vector3Df c2, Vector3Df c3)
		{
			// Worked example: c0 = (0,0,0), c1 = (2,0,0), p2 = (1,3,5) gives unit u = (1,0,0),
			// u×(p2−c0) = (0,−5,3), then ×u = (0,3,5), the part of p2−c0 perpendicular to u; the
			// corners become (2,3,5) and (0,3,5).
			Vector3Df dirP0P1 = c1.Sub(c0).ToLengthCopy(1);
			Vector3Df dirP0P2 = p2.Sub(c0);
			// The double cross product keeps the full perpendicular length only because u has unit
			// length; a non-unit u would scale the offset by the square of its length.
			Vector3Df dirP0P00 = dirP0P1.Cross(dirP0P2).Cross(dirP0P1);

			c2.Set(c1.Add(dirP0P00));
			c3.Set(c0.Add(dirP0P00));
		}

		/// <summary>
		/// Returns the corner beyond c1 that makes a square: the perpendicular offset toward p2
		/// rescaled to the first edge length, so c0 = (0,0,0), c1 = (2,0,0), p2 = (1,3,0) gives
		/// (2,2,0).
		/// </summary>
		private static Vector3Df ComputePotentialSquareCorner(Vector3Df c0, Vector3Df c1, Vector3Df p2)
		{
			Vector3Df dirU = c1.Sub(c0);
			float length = dirU.Length;
			dirU = dirU.ToLengthCopy(1.0f);

			Vector3Df dirT = p2.Sub(c0);
			Vector3Df dirV = dirU.Cross(dirT).Cross(dirU);
			Vector3Df dirW = dirV.ToLengthCopy(length);
			return c1.Add(dirW);
		}

		/// <summary>
		/// Clamps the width point onto the last edge: l is the projection of p2 along the first
		/// edge as a fraction of its length, and outside 0 to 1 the point is moved to the
		/// perpendicular line through c0 or c1.
		/// </summary>
		private static Vector3Df ComputePositionOnLastEdge(Vector3Df c0, Vector3Df c1, Vector3Df p2)
		{
			Vector3Df dirU = c1.Sub(c0);
			float length = dirU.Length;
			dirU = dirU.ToLengthCopy(1.0f);

			Vector3Df dirT = p2.Sub(c0);
			float l = dirT.Dot(dirU) / length;
			if (l < 0.0f)
			{
				Vector3Df dirV = dirU.Cross(dirT).Cross(dirU);
				return c0.Add(dirV);
			}
			else if (l > 1.0f)
			{
				Vector3Df dirV = dirU.Cross(dirT).Cross(dirU);
				return c1.Add(dirV);
			}
			else
			{
				return p2;
			}
		}

		private void UpdateLinesAndQuad(C3DCursor cursor)
		{
			UpdateLinesAndQuadObjects();
			UpdateLinesAndQuadPositions(cursor);
		}

		private void UpdateLinesAndQuadPositions(C3DCursor cursor)
		{
			Style style = HasForcedDistance ? Style.COL_FORCED : Style.COL_SELECTION;
			if (idCurrentPoint == 1)
			{
				Vector3Df actualPoint1 = points[1];
				if (HasForcedDistance)
				{
					Vector3Df dir1 = points[1].Sub(points[0]);
					// The first edge keeps the cursor direction but its length is replaced with
					// the typed value.
					actualPoint1.Set(points[0]).AddEq(dir1.ToLength(lengthConstraint));
				}

				est.SetPoints(line, new[] {points[0], actualPoint1});
				est.SetStyle(line, new[] {style});
			}

			if (idCurrentPoint == 2)
			{
				Vector3Df dir1 = points[1].Sub(points[0]);

				// Compute rectangle's corners
				Vector3Df extraPoint0 = new Vector3Df();
				Vector3Df extraPoint1 = new Vector3Df();
				ComputeLastCornersOfRectangle(points[0], points[1], points[2], extraPoint0, extraPoint1);

				if (HasForcedDistance)
				{
					// With a typed length both width sides are rescaled to it, so the preview
					// shows the forced width.
					Vector3Df dirLast = extraPoint0.Sub(points[1]);
					extraPoint0.Set(points[1]).AddEq(dirLast.ToLength(lengthConstraint));
					Vector3Df dirFirst = extraPoint1.Sub(points[0]);
					extraPoint1.Set(points[0]).AddEq(dirFirst.ToLength(lengthConstraint));
				}

				// Update quad
				est.SetPoints(quad, new[] {points[0], points[1], extraPoint0, extraPoint1});

				// Update quadlines
				est.SetPoints(quadLines[0], new[] {points[0], points[1]});
				est.SetPoints(quadLines[1], new[] {points[1], extraPoint0});
				est.SetPoints(quadLines[2], new[] {extraPoint0, extraPoint1});
				est.SetPoints(quadLines[3], new[] {extraPoint1, points[0]});

				// Update square helper lines
				Vector3Df normDirLast = extraPoint0.Sub(points[1]).Normalize();
				// Helper lines reach three times the first edge length on each side, far enough to
				// show where the square corner lies.
				float length = 3.0f * dir1.Length;
				est.SetPoints(quadLines[4], new[] {points[1], points[1].Sub(normDirLast.Mul(length))});
				est.SetPoints(quadLines[5], new[] {extraPoint0, extraPoint0.Add(normDirLast.Mul(length))});

				// The first two edges are highlighted while the width corner is within snap range
				// of the square corner.
				if (TrySnapToSquare(cursor, points[2], extraPoint0) != null)
				{
					est.SetStyle(quadLines[0], new[] {Style.COL_HIGHLIGHT});
					est.SetStyle(quadLines[1], new[] {Style.COL_HIGHLIGHT});
				}
				else
				{
					est.SetStyle(quadLines[0], new[] {Style.COL_SELECTION});
					est.SetStyle(quadLines[1], new[] {style});
				}
			}
		}

		private void UpdateLinesAndQuadObjects()
		{
		   // Remove unnecessary lines
		   if (idCurrentPoint != 2 && quad != 0)
		   {
			  est.UIRoot.RemoveRenderNode(quad);
			  est.Dispose(ref quad);
			  quad = 0;

			  for (int i = 0;i < quadLines.Length;i++)
			  {
				 est.UIRoot.RemoveRenderNode(quadLines[i]);
				 est.Dispose(ref quadLines[i]);
				 quadLines[i] = 0;
			  }
		   }

		   if (idCurrentPoint != 1 && line != 0)
		   {
			  est.UIRoot.RemoveRenderNode(line);
			  est.Dispose(ref line);
			  line = 0;
		   }

		   if (idCurrentPoint == 2 && quad == 0)
		   {
			  quad = est.CreateQuad(Style.COL_SELECTION, Style.SOLID, Style.ALPHA40);
			  est.UIRoot.AddRenderNode(quad);

			  for (int i = 0;i < quadLines.Length;i++)
			  {
				 quadLines[i] = est.CreateLine(Style.COL_SELECTION, Style.ALPHA40);
				 est.UIRoot.AddRenderNode(quadLines[i]);
			  }
		   }

		   if (idCurrentPoint == 1 && line == 0)
		   {
			  line = est.CreateLine(Style.COL_SELECTION);
			  est.UIRoot.AddRenderNode(line);
		   }
		}

		internal override void SetupSnapper(C3DCursor cursor)
		{
			AbstractSnapper snapper = est.Snapper;

			ICollection<SnapGuide> snapFeatures = new LinkedList<SnapGuide>();

			if (idCurrentPoint == 1)
			{
				// can snap to a face (to align y-z axes) but only the starting point; note that faces already prevent axes x-y
				Vector3Df normal = DrawingPlanes.Current.Normal;
				List<SnapResult> snapResults = snapper.SnapResults;
				var faces = DrawingToolsUtils.GetFacesForSnapFeatures(null, snapResults, normal);
				var edges = DrawingToolsUtils.GetEdgesForSnapFeatures(snapResults);

				if (faces.Count == 0)
				{
					AbstractSnapper.AddGlobalAxes(est, snapFeatures, cursor.HasMainAxis ? cursor.mainAxis : Vector3Df.C_X, points[0], SnapGuideType.GLOBAL_AXIS);
				}

				DrawingToolsUtils.CreateFeaturesForSnapper(snapper, snapFeatures, faces, edges, normal, points[0], points[0]);
			}

			snapper.SetSnapFeatures(snapFeatures);
		}



        /// <param name="cursor">mouse cursor position and constraint (screen and 3D points)</param>
        /// <param name="corner">corner of the square whose location is to be snapped</param>
        /// <param name="oppCorner">location of the opposite corner of the square</param>
        /// <returns>the computed position, or <c>null</c> if there is no potential snapping</returns>
        private Vector3Df TrySnapCorner(C3DCursor cursor, Vector3Df corner, Vector3Df oppCorner)
		{
			AbstractSnapper snapper = est.Snapper;

			Vector2Df corner2D = est.TaldaFenViewport(corner);
			// snapper.SnapResults are only up to date during editing; ensure initial extrusion angle is snapped properly
			if (snapper.Snap(est.NewCursor(false, corner2D, corner, cursor.modifiers, C3DCursor.SNAP_ALL_POINTS, 0), SnapTargets(cursor)))
			{
				IC3DIntersectableObject? snapObject = null;
				foreach (var snap in snapper.SnapResults)
				{
					if (snap.SnapPoint == null)
					{
						snapObject = snap.SnapObject;
						break;
					}
				}
				if (snapObject is C3DBufferGeometry.Edge e)
				{
					// Restricted to the plane determined by the points placed so far;
					// but includes the direction of the last edge (in addition to the direction of the first edge).
					Vector3Df dir1 = points[1].Sub(points[0]).Normalize();
					// The plane passes through oppCorner with the first edge direction as its
					// normal, so the hit point lies on the line the rectangle side can reach.
					SegmentPlane3DResult intersection = IntersectionUtilities.SegmentPlane(e.GetVertex(0).Position, e.GetVertex(1).Position, dir1, oppCorner, null);
					// The hit is accepted only if it lands within the snapping area on screen, so
					// distant edge crossings do not jump the corner.
					if (intersection.type == IntersectionUtilities.SegmentPlane3DResult.Type.INTERSECTING && est.TaldaFenViewport(intersection.point).Sub(corner2D).Length < est.SNAPPING_AREA_SIZE.Pixel(intersection.point))
					{
						foreach (SnapResult snap in snapper.SnapResults)
						{
							snap.SnapPosition = intersection.point;
						}
						snapper.UpdateEdgeUIHack(intersection.point, e.Direction);

						return intersection.point;
					}
				}
			}

			return null;
		}

		private Vector3Df? TrySnapToSquare(C3DCursor cursor, Vector3Df p, Vector3Df c2)
		{
			// Square snapping is skipped while snapping is disabled or the cursor already snapped
			// to the grid, so the grid position wins.
			if (SnapTargets(cursor).IsDisableAllowed && cursor.DisableSnapping)
			{
				return null;
			}

			if (cursor.DidSnapTo(SnapType.GRID))
			{
				return null;
			}

			Vector3Df squareCorner = ComputePotentialSquareCorner(points[0], points[1], p);
			float nearness = est.SNAPPING_AREA_SIZE.World(squareCorner);
			return c2.Distance(squareCorner) < nearness ? squareCorner : null;
		}

		private Vector3Df TrySnapRectangle(C3DCursor cursor, Vector3Df p, bool snapSquare)
		{
			Vector3Df extraPoint0 = new Vector3Df();
			Vector3Df extraPoint1 = new Vector3Df();
			ComputeLastCornersOfRectangle(points[0], points[1], p, extraPoint0, extraPoint1);

			if (snapSquare)
			{
				Vector3Df? c = TrySnapToSquare(cursor, p, extraPoint0);
				if (c != null)
				{
					return c;
				}
			}

			Vector3Df? snapped = TrySnapCorner(cursor, extraPoint0, points[1]);
			if (snapped != null)
			{
				return snapped;
			}

			snapped = TrySnapCorner(cursor, extraPoint1, points[0]);
			return snapped;
		}

		private void UpdatePoint(C3DCursor cursor, List<SnapResult> snapResults)
		{
			// Note on plane : the plane might have changed even if cursor position remains the same, when drawing in stereo mode, so do this on every update

			// Compute point0 position on drawing plane, where current mouse position would be
			Vector3Df newPoint = DrawingPlanes.Current.GetPositionOnPlane(cursor, AbstractSnapper.SnapPosition(snapResults))!;


			if (idCurrentPoint == 2 && newPoint != null)
			{
				// Snap line extension if necessary
				Vector3Df? snappedPoint = TrySnapRectangle(cursor, newPoint, NoEdgeOrVertexSnap(snapResults));

				// Update snapping guides from the above rectangle
				if (snappedPoint == null)
				{
					est.Snapper.Snap(cursor, SnapTargets(cursor));
				}

				// Cursor is restricted to the actual line
				newPoint = ComputePositionOnLastEdge(points[0], points[1], snappedPoint ?? newPoint);
			}

			if (newPoint != null)
			{
				points[idCurrentPoint].Set(newPoint);
				this.snapResults[idCurrentPoint] = est.Snap(newPoint, cursor.snapTypes);
			}

			UpdateProjectionLine(newPoint);
		}

		private static bool NoEdgeOrVertexSnap(List<SnapResult> snapResults)
		{
			foreach (SnapResult s in snapResults)
			{
				if (s.SnapType == SnapType.VERTEX || s.SnapType == SnapType.EDGE)
				{
					return false;
				}
			}
			return true;
		}

		private void PlaceNextPoint(C3DCursor cursor)
		{
			if (idCurrentPoint == 1)
			{
				Vector3Df rp0 = est.GetPoint(line, 0); // A click after double-click may cause this point to be temporarily left unset
				if (est.GetPoint(line, 1).Distance(rp0) < 0.01f)
				{
					return;
				}
			}
			else if (idCurrentPoint == 2)
			{
				// Points are read back from the quad rather than from points[] so the checks match
				// what is drawn, including a forced length.
				Vector3Df[] p2 = new[] {est.GetPoint(quad, 0), est.GetPoint(quad, 1), est.GetPoint(quad, 2)};
				// Make sure the p0 p1 and p1 p2 are not the same to prevent drawing line and square issues
				if (p2[0].Distance(p2[1]) < 0.01f)
				{
					return;
				}
				if (p2[1].Distance(p2[2]) < 0.01f)
				{
					return;
				}
			}

			// Reaching the last slot builds the face and resets; otherwise the placed point fixes
			// the drawing plane before advancing.
			if (idCurrentPoint == points.Length - 1)
			{
				PlaceLastPoint();
				Reset(cursor);
			}
			else
			{
				DrawingPlanes.SetPoint(idCurrentPoint, points[idCurrentPoint], snapResults[idCurrentPoint]);

				idCurrentPoint++;
				moved = false;
				dragged = false;
				// Distance is only forced until one point is actually placed
				points[idCurrentPoint].Set(points[idCurrentPoint - 1]);
				ForceDistance(cursor, float.NaN);
				SetupSnapper(cursor);
			}
		}

		private void PlaceLastPoint()
		{
			// The four corners come from the quad, including any forced length or snap
			// adjustments.
			Vector3Df[] p = new Vector3Df[] {est.GetPoint(quad, 0), est.GetPoint(quad, 1), est.GetPoint(quad, 2), est.GetPoint(quad, 3)};

			// Create new geometry
			C3DBufferGeometry.Face? snappedFace = AbstractSnapper.GetFirstSnappedFace(snapResults[0]);
			int mtlIndex = -1;
			float[]? texcoords = null;
			// Texture coordinates and the material are inherited only when the first corner was
			// snapped to a face whose geometry carries more than one vertex attribute.
			if (snappedFace != null && snappedFace.Container.VertexAttr.Length > 1)
			{
				texcoords = new float[p.Length * 2];
				for (int i = 0; i < p.Length; i++)
				{
					Vector3Df tex = snappedFace.InterpolateTexcoord(p[i]);
					texcoords[i * 2] = tex.c[0];
					texcoords[i * 2 + 1] = tex.c[1];
				}
				mtlIndex = C3DMaterial.GetMaterialIndex(snappedFace.Container.Faces[1], snappedFace.Index);
			}
			float[] vertexpos = new float[p.Length * 3];
			for (int i = 0; i < p.Length; i++)
			{
				vertexpos[i * 3] = p[i].c[0];
				vertexpos[i * 3 + 1] = p[i].c[1];
				vertexpos[i * 3 + 2] = p[i].c[2];
			}

			// Note : the following code only supports coplanar faces

			// Close polygon
			var snappedFace2 = AbstractSnapper.GetSnappedGeometry(snapResults[0] != null && snapResults[0].Count > 0 ? snapResults[0][0] : null);
			bool hasInteriorRing = false;
			if (snappedFace != null)
			{
				// A rectangle fully inside the snapped face becomes a hole in it; in that case
				// normals are not realigned, since the last argument is the inverse of this flag.
				hasInteriorRing = DrawingToolsUtils.IsPolylineInsideFaceCapped(p.ToList(), snappedFace, false);
			}
			// Commit all states
			est.SetUndoMark();

			CreateShapeState createShape;
			if (texcoords != null)
			{
				// Propagate material to the whole geometry
				createShape = new CreateShapeState(est, vertexpos, texcoords, mtlIndex >= 0 ? snappedFace!.Container.Materials[mtlIndex] : null);
			}
			else
			{
				createShape = new CreateShapeState(est, vertexpos);
			}

			est.Commit(createShape);

			var closePolygon = new ClosePolygonAlignNormalsCombineState(est, createShape.Geometry, est.GetNegatedViewVectorRelative(createShape.Geometry.VertexPosition(0, null)), snappedFace2, true, !hasInteriorRing);
			est.Commit(closePolygon);

			if (hasInteriorRing)
			{
				est.Commit(new SetHoleState(closePolygon.NewGeometry, closePolygon.GetNewFaceIndex(snappedFace2!, snappedFace!.Index), closePolygon.GetNewFaceIndex(createShape.Geometry, 0), true));
			}

			// With a CGA material the geometry is converted before the material is applied;
			// otherwise the picked material is applied first and then converted.
			if (est.material.HasCGAMaterial)
			{
				est.ConvertToComposite();
				if (snappedFace == null)
				{
					est.material.ApplyMaterial(closePolygon.NewGeometry.GetFace(closePolygon.GetNewFaceIndex(createShape.Geometry, 0)));
				}
			}
			else
			{
				if (snappedFace == null)
				{
					// Apply the material picked from the button to the completely new geometry
					est.material.ApplyMaterial(closePolygon.NewGeometry.GetFace(closePolygon.GetNewFaceIndex(createShape.Geometry, 0)));
				}

				est.ConvertToComposite();
			}
		}

		internal override bool ForceDistance(C3DCursor cursor, float l)
		{
			if (base.ForceDistance(cursor, l))
			{
				UpdateLinesAndQuad(cursor);
				return true;
			}
			return false;
		}
	}
}
