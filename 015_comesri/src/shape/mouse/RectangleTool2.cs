/*
 * Draws a rectangle from three clicked or typed points and commits it as new geometry. The first
 * two points fix one edge, and the third sets the width perpendicular to that edge. idCurrentPoint
 * (0, 1 or 2) drives everything: which preview render nodes exist, which snap features are active,
 * and whether the embedded extrude tool's push-pull handle responds. Mouse input (Begin, Drag,
 * Move, End) and typed input (Execute) both end up in PlaceNextPoint. On the third point,
 * PlaceNextPoint builds the shape through committed states and then resets the tool to point 0.
 */
using System.Collections.Generic;
using com.esri.collections;
using com.esri.lib3d;
using com.esri.lib3d.buffers;
using com.esri.lib3d.snapper;
using com.esri.lib3d.ui;
using com.esri.math;
using com.esri.tool;
using com.esri.tool.impl;


namespace com.esri.shape.mouse
{
	internal sealed class RectangleTool2 : AbstractDrawingTool
	{
		/// <summary>
		/// Corners in placement order. Only the current index is rewritten while the mouse moves,
		/// and earlier entries stay fixed once placed.
		/// </summary>
		private readonly Vector3Df[] points = new Vector3Df[]{new Vector3Df(), new Vector3Df(), new Vector3Df()};
		/// <summary>
		/// Snap results captured with each point; PlaceLastPoint uses entry 0 to find the face and
		/// geometry the rectangle was started on.
		/// </summary>
		private readonly IList<SnapResult>[] snapResults = new System.Collections.Generic.List<SnapResult> [3];
		/// <summary>
		/// Render node ids: entries 0 to 3 are the four edges and entries 4 and 5 are the two
		/// extension indicators; 0 means no node.
		/// </summary>
		private readonly int[] quadLines = new int [6];
		/// <summary>
		/// Index of the point being placed, which is also the number of points already placed.
		/// </summary>
		private int idCurrentPoint;
		/// <summary>
		/// Preview line node used while placing point 1; 0 when absent, like quad.
		/// </summary>
		private int line;
		private int quad;

		internal RectangleTool2(Editor3DState est) : base(est)
		{
		}

		/// <summary>
		/// With three args, treats them as absolute coordinates for the current point and places
		/// it; with one arg, treats it as an edge length, accepted only at 0.01 or more and only
		/// while placing point 1 or 2. Returns false when the input is rejected.
		/// </summary>
		internal override bool Execute(ToolOptions options, bool relative, bool angle, float[] args)
		{
			if (extrudeTool.IsHandleSelected)
			{
				extrudeTool.Execute(options, relative, angle, args);
				return true;
			}
			if (args.Length == 3)
			{
				// Typed coordinates carry no snap information, so the stored snap results are
				// cleared for this point.
				points[idCurrentPoint] = new Vector3Df(args[0], args[1], args[2]);
				snapResults[idCurrentPoint] = null;
				UpdateLinesAndQuad(options);
				extrudeTool.HandleEnabled = false;
				PlaceNextPoint(options);
				moved = true;
				RedrawScene();
				return true;
			}
			if (args.Length != 1 || float.IsNaN(args[0]) || args[0] < 0.01f)
			{
				return false;
			}
			if (idCurrentPoint != 1 && idCurrentPoint != 2)
			{
				return false;
			}
			SetLengthConstraint(args[0], options);
			est.RedrawScene();
			return true;
		}

		private void RedrawScene()
		{
			est.RedrawScene();
		}

		internal override bool Begin(int cx, int cy, ToolOptions options)
		{
			// Clicks before any movement since the last placement or reset are refused.
			if (!moved)
			{
				return false;
			}
			// store mouse position to detect click vs drag
			dragMousePos = new Vector2Df(cx, cy);
			// At the first point, the push-pull handle takes precedence over starting a rectangle.
			if (idCurrentPoint == 0 && extrudeTool.Begin(cx, cy, options))
			{
				est.Snapper.Unsnap();
				return true;
			}
			// In 3D input mode the pointer's XYZ is placed as if typed, unless a length constraint
			// is active.
			if (options.Is3D && !HasLengthConstraint)
			{
				return Execute(options, false, false, options.XYZ);
			}
			extrudeTool.HandleEnabled = false;
			PlaceNextPoint(options);
			return true;
		}

		internal override bool Drag(int cx, int cy, ToolOptions options)
		{
			extrudeTool.Drag(cx, cy, options);
			if (extrudeTool.IsHandleSelected)
			{
				return false;
			}

			Vector2Df drag = new Vector2Df(cx, cy);
			// A press counts as a drag only after the pointer has moved more than 10 pixels from
			// where Begin stored it; End uses this to place a point on release.
			dragged = dragMousePos != null && drag.Distance(dragMousePos) > 10;
			Move(cx, cy, options);
			return true;
		}

		internal override bool Move(int cx, int cy, ToolOptions options)
		{
			// Hovering the extrude handle at point 0 consumes the move, so no preview is updated.
			if (idCurrentPoint == 0 && extrudeTool.Move(cx, cy, options))
			{
				return true;
			}
			extrudeTool.HandleEnabled = idCurrentPoint == 0;
			moved = true;
			Snapper snapper = est.Snapper;
			snapper.FindAdHocGuideCandidate(cx, cy, snapTargets, options);
			extrudeTool.HandlePosition = snapper.SnapPosition;

			if (ClickNumber == 0)
			{
				// Before the first click, the drawing plane is forced horizontal over terrain
				// unless the pointer is snapped onto a buffer-geometry component.
				drawingPlane.ForceHorizontalPlaneForTerrain = !(snapper.SnapObject is C3DBufferGeometry.Component);
			}
			UpdatePoint(cx, cy, options);
			UpdateLinesAndQuad(options);
			if (!HasLengthConstraint && idCurrentPoint > 0)
			{
				if (idCurrentPoint == 1)
				{
					ToolCursorInfo(line, dragged ? ToolState.NEXT : ToolState.ORTHO);
				}
				else if (idCurrentPoint == 2)
				{
					// quadLines[3] is the closing edge from c3 back to points[0].
					ToolCursorInfo(quadLines[3], dragged ? ToolState.NEXT : ToolState.ORTHO);
				}
			}
			if (idCurrentPoint == 0)
			{
				extrudeTool.SetHoveredObject(snapper, options);
			}
			est.RedrawScene();
			est.Cursor = ToolCursor.EDIT;
			return true;
		}

		internal override bool End(int cx, int cy, ToolOptions options)
		{
			if (extrudeTool.IsHandleSelected)
			{
				extrudeTool.End(cx, cy, options);
				// Snap features are rebuilt after a push-pull ends, because the extrude
				// interaction used the shared snapper.
				SetupSnapper();
			}
			if (idCurrentPoint > 1)
			{
				est.ToolCursorInfo(points[0], Vector3Df.C_NaN, 0, ToolState.END);
			}
			// Releasing after a real drag places the point, so press, drag and release can draw an
			// edge in one gesture.
			if (moved && dragged && idCurrentPoint > 0)
			{
				PlaceNextPoint(options);
			}
			return true;
		}

		internal override void Reset(ToolOptions options)
		{
			est.Snapper.Unsnap();
			// The state is cleared first so that UpdateLinesAndQuad then removes every preview
			// node.
			idCurrentPoint = 0;
			moved = false;
			dragged = false;
			drawingPlane.Reset();
			SetLengthConstraint(float.NaN, options);
			UpdateLinesAndQuad(options);
			SetupSnapper();
			extrudeTool.HandleEnabled = true;
			extrudeTool.SetHoveredObject(est.Snapper, options);
			base.Reset(options);
		}

		/// <summary>
		/// Writes into c2 and c3 the part of p2 - c0 perpendicular to the edge, added to c1 and c0.
		/// This uses (d×v)×d = v - d(d·v) for unit d. Example: c0 = (0,0,0), c1 = (4,0,0), p2 =
		/// (1,3,0) gives an offset of (0,3,0), so c2 = (4,3,0) and c3 = (0,3,0).
		/// </summary>
		private static void ComputeLastCornersOfRectangle(Vector3Df c0, Vector3Df c1, Vector3Df p2, Vector3Df c2, Vector3Df c3)
		{
			Vector3Df direction1 = c1.Sub(c0).ToLengthCopy(1);
			Vector3Df direction2 = p2.Sub(c0);
			Vector3Df direction = direction1.Cross(direction2).Cross(direction1);
			c2.Set(c1.Add(direction));
			c3.Set(c0.Add(direction));
		}

		/// <summary>
		/// https://encyclopediaofmath.org/wiki/Square_constructions
		/// </summary>
		private static Vector3Df ComputePotentialSquareCorner(Vector3Df c0, Vector3Df c1, Vector3Df p2)
		{
			Vector3Df line1 = c1.Sub(c0);
			float dist = line1.Length;
			Vector3Df direction1 = line1.ToLengthCopy(1);
			Vector3Df line2 = p2.Sub(c0);
			Vector3Df direction = direction1.Cross(line2).Cross(direction1);
			// Same perpendicular as ComputeLastCornersOfRectangle, but rescaled to the first
			// edge's length, which gives the fourth corner of a square. With c0 = (0,0,0), c1 =
			// (4,0,0) and p2 = (1,3,0), the result is (4,4,0).
			return c1.Add(direction.ToLengthCopy(dist), null);
		}

		/**
		 * https://www.codeproject.com/Articles/28210/Distance-Between-Point-and-Segment-D
		 */
		private static Vector3Df ComputePositionOnLastEdge(Vector3Df c0, Vector3Df c1, Vector3Df p2)
		{
			Vector3Df v0 = c1.Sub(c0);
			float length = v0.Length;
			Vector3Df v0Normalized = v0.ToLengthCopy(1);
			Vector3Df v1 = p2.Sub(c0);
			// t is p2's projection onto the edge as a fraction of its length. Outside 0 to 1, the
			// point is moved to the nearer end while keeping its perpendicular offset. Example: c0
			// = (0,0,0), c1 = (4,0,0), p2 = (6,2,0) gives t = 1.5 and a result of (4,2,0).
			float t = v1.Dot(v0Normalized) / length;
			if (t < 0)
			{
				Vector3Df direction = v0Normalized.Cross(v1).Cross(v0Normalized);
				return c0.Add(direction);
			}
			if (t > 1)
			{
				Vector3Df direction = v0Normalized.Cross(v1).Cross(v0Normalized);
				return c1.Add(direction);
			}
			return p2;
		}

		private void UpdateLinesAndQuad(ToolOptions options)
		{
			UpdateLinesAndQuadObjects();
			UpdateLinesAndQuadPositions(options);
		}

		private void UpdateLinesAndQuadPositions(ToolOptions options)
		{
			Style col = HasLengthConstraint ? Style.COL_HIGHLIGHT_LOCK : Style.COL_HIGHLIGHT;
			if (idCurrentPoint == 1)
			{
				Vector3Df p1 = points[1];
				// check for length constraint
				if (HasLengthConstraint)
				{
					// p1 refers to the same object as points[1], so the constrained length is
					// written back into the stored point.
					Vector3Df direction = points[1].Sub(points[0]);
					p1.Set(points[0]).AddEq(direction.ToLength(lengthConstraint));
				}
				est.SetPoints(line, new Vector3Df[]{points[0], p1});
				est.SetStyle(line, col);
			}
			if (idCurrentPoint == 2)
			{
				Vector3Df directionX = points[1].Sub(points[0]);
				Vector3Df c2 = new Vector3Df(), c3 = new Vector3Df();
				ComputeLastCornersOfRectangle(points[0], points[1], points[2], c2, c3);
				// check for length constraint
				if (HasLengthConstraint)
				{
					Vector3Df direction = c2.Sub(points[1]);
					c2.Set(points[1]).AddEq(direction.ToLength(lengthConstraint));
					Vector3Df direction2 = c3.Sub(points[0]);
					c3.Set(points[0]).AddEq(direction2.ToLength(lengthConstraint));
				}
				est.SetPoints(quad, new Vector3Df[]{points[0], points[1], c2, c3});
				est.SetPoints(quadLines[0], new Vector3Df[]{points[0], points[1]});
				est.SetPoints(quadLines[1], new Vector3Df[]{points[1], c2});
				est.SetPoints(quadLines[2], new Vector3Df[]{c2, c3});
				est.SetPoints(quadLines[3], new Vector3Df[]{c3, points[0]});
				// add center indicators
				Vector3Df directionY = c2.Sub(points[1]).Normalize();
				// The indicators extend each side edge beyond the first edge by three times the
				// first edge's length.
				float lenCenter = 3 * directionX.Length;
				est.SetPoints(quadLines[4], new Vector3Df[]{points[1], points[1].Sub(directionY.Mul(lenCenter))});
				est.SetPoints(quadLines[5], new Vector3Df[]{c2, c2.Add(directionY.Mul(lenCenter))});
				Vector3Df pSquare = TrySnapToSquare(points[2], c2, options);
				// When the width matches a square, the first two edges are highlighted as
				// feedback.
				if (pSquare != null)
				{
					est.SetStyle(quadLines[0], Style.COL_HIGHLIGHT);
					est.SetStyle(quadLines[1], Style.COL_HIGHLIGHT);
				}
				else
				{
					est.SetStyle(quadLines[0], Style.COL_SELECTION);
					est.SetStyle(quadLines[1], col);
				}
			}
		}

		private void UpdateLinesAndQuadObjects()
		{
			// Each preview node exists only in its own state: the quad and its lines while placing
			// point 2, and the single line while placing point 1. Stale nodes are removed and
			// disposed, then missing ones are created.
			if (idCurrentPoint != 2 && quad != 0)
			{
				est.UIRoot.RemoveRenderNode(quad);
				est.Dispose(quad, false);
				quad = 0;
				for (int i = 0; i < quadLines.Length; i++)
				{
					est.UIRoot.RemoveRenderNode(quadLines[i]);
					est.Dispose(quadLines[i], false);
					quadLines[i] = 0;
				}
			}
			if (idCurrentPoint != 1 && line != 0)
			{
				est.UIRoot.RemoveRenderNode(line);
				est.Dispose(line, false);
				line = 0;
			}
			if (idCurrentPoint == 2 && quad == 0)
			{
				quad = est.CreateQuad(StyleUtils.Set(new Style[]{Style.COL_SELECTION, Style.SOLID, Style.ALPHA40}));
				est.UIRoot.AddRenderNode(quad);
				for (int i = 0; i < quadLines.Length; i++)
				{
					quadLines[i] = est.CreateLine(StyleUtils.Set(new Style[]{Style.COL_SELECTION, Style.ALPHA40}));
					est.UIRoot.AddRenderNode(quadLines[i]);
				}
			}
			if (idCurrentPoint == 1 && line == 0)
			{
				line = est.CreateLine(StyleUtils.Set(new Style[]{Style.COL_SELECTION}));
				est.UIRoot.AddRenderNode(line);
			}
		}

		internal override void SetupSnapper()
		{
			Snapper snapper = est.Snapper;
			ICollection<SnapFeature> snapFeatures = new LinkedList<SnapFeature>();
			if (idCurrentPoint == 0)
			{
				snapper.CreateFeaturesOfAdHocGuides(snapFeatures, null);
			}
			else if (idCurrentPoint == 1)
			{
				Vector3Df plane = drawingPlane.PlaneNormal;
				IList<SnapResult> profileSnappeds = snapper.SnapResults;
				// While placing point 1, guides come from the faces and edges snapped at the first
				// click; global axes through points[0] are added only when no face was snapped.
				ISet<C3DBufferGeometry.Face> snappedFaces = DrawingToolsUtils.GetFacesForSnapFeatures(null, profileSnappeds, plane);
				IList<C3DBufferGeometry.Edge> snappedEdges = DrawingToolsUtils.GetEdgesForSnapFeatures(profileSnappeds);
				if (snappedFaces.Count == 0)
				{
					Snapper.AddGlobalAxes(snapFeatures, points[0], est);
				}
				DrawingToolsUtils.CreateFeaturesForSnapper(est, snapFeatures, snappedFaces, snappedEdges, plane, points[0], points[0]);
				snapper.CreateFeaturesOfAdHocGuides(snapFeatures, points[0]);
			}
			else if (idCurrentPoint == 2)
			{
				snapper.CreateFeaturesOfAdHocGuides(snapFeatures, null);
			}
			snapper.SetSnapFeatures(snapFeatures);
		}

		private Vector3Df TrySnapCorner(Vector3Df corner, Vector3Df oppCorner, ToolOptions options)
		{
			Snapper snapper = est.Snapper;
			// Snaps at the screen position of the proposed corner. If the first non-vertex hit is
			// an edge, that edge is intersected with the plane through oppCorner whose normal is
			// the first edge's direction. The hit is accepted only within 14 pixels of the corner,
			// and then every snap result is moved to it.
			Vector3Df c = est.TaldaFenViewport(corner);
			if (snapper.Snap(c.X, c.Y, snapTargets, options))
			{
				IC3DIntersectableObject intersectable = null;
				foreach (var sr in snapper.SnapResults)
				{
					if (sr.SnapVertex == null)
					{
						intersectable = sr.SnapObject;
						break;
					}
				}
				if (intersectable is C3DBufferGeometry.Edge)
				{
					C3DBufferGeometry.Edge edge = (C3DBufferGeometry.Edge)intersectable;
					Vector3Df normal = points[1].Sub(points[0]).Normalize();
					IntersectionUtilities.SegmentPlane3DResult result = IntersectionUtilities.SegmentPlane(edge.GetVertex(0).Position, edge.GetVertex(1).Position, normal, oppCorner, null);
					if (result.type == IntersectionUtilities.SegmentPlane3DResult.Type.INTERSECTING)
					{
						Vector3Df p = est.TaldaFenViewport(result.point);
						Vector2Df delta = new Vector2Df(p.X - c.X, p.Y - c.Y);
						if (delta.Length < 14)
						{
							foreach (var sr in snapper.SnapResults)
							{
								sr.SnapPosition = result.point;
							}
							snapper.UpdateEdgeUIHack(result.point, edge.GetDirection(null));
							return result.point;
						}
					}
				}
			}
			return null;
		}

		private Vector3Df TrySnapToSquare(Vector3Df p, Vector3Df c2, ToolOptions options)
		{
			// Square snapping is skipped while the alternative modifier is held, if the snap
			// targets allow disabling.
			if (snapTargets.IsDisableAllowed && options.IsAlternative)
			{
				return null;
			}
			Vector3Df cP = ComputePotentialSquareCorner(points[0], points[1], p);
			// The 14-pixel tolerance is converted to a render-space size at the candidate, so the
			// pull feels the same at any zoom.
			float size = est.MapViewportToRenderScale(cP, 14);
			if (c2.Distance(cP) < size)
			{
				return cP;
			}
			return null;
		}

		private Vector3Df TrySnapRectangle(Vector3Df p, ToolOptions options)
		{
			Vector3Df c2 = new Vector3Df(), c3 = new Vector3Df();
			ComputeLastCornersOfRectangle(points[0], points[1], p, c2, c3);
			// Tries the square first, then an edge through corner c2, then an edge through c3; the
			// first success wins.
			Vector3Df pOut = TrySnapToSquare(p, c2, options);
			if (pOut != null)
			{
				return pOut;
			}
			pOut = TrySnapCorner(c2, points[1], options);
			if (pOut != null)
			{
				return pOut;
			}
			pOut = TrySnapCorner(c3, points[0], options);
			if (pOut != null)
			{
				return pOut;
			}
			return null;
		}

		private void UpdatePoint(int x, int y, ToolOptions options)
		{
			Snapper snapper = est.Snapper;
			snapper.Snap(x, y, snapTargets, options);
			DrawingPlaneHeuristic.PositionAndOffset p = drawingPlane.GetPosition(x, y, est.Snapper.SnapPosition);
			if (idCurrentPoint == 2 && p.positionOnPlane != null)
			{
				Vector3Df sq = TrySnapRectangle(p.positionOnPlane, options);
				if (sq == null)
				{
					// A failed corner snap leaves the snapper aimed at a corner's screen position,
					// so it snaps again at the mouse.
					snapper.Snap(x, y, snapTargets, options);
				}
				// The third point is clamped to the first edge's extent; the terrain projection is
				// then recomputed from the clamped point.
				Vector3Df c3 = ComputePositionOnLastEdge(points[0], points[1], sq == null ? p.positionOnPlane : sq);
				if (p.positionOnTerrain != null)
				{
					Vector3Df pTerrain = DrawingPlaneHeuristic.CalcTerrainProjectionFromRendercoords(est, c3);
					p = new DrawingPlaneHeuristic.PositionAndOffset(c3, pTerrain);
				}
				else
				{
					p = new DrawingPlaneHeuristic.PositionAndOffset(c3, null);
				}
			}
			if (p.positionOnPlane != null)
			{
				points[idCurrentPoint].Set(p.positionOnPlane);
				snapResults[idCurrentPoint] = est.Snapper.SnapResults;
			}
			UpdateProjectionLine(p);
		}

		private void PlaceNextPoint(ToolOptions options)
		{
			if (idCurrentPoint == 1)
			{
				// Positions are read back from the rendered preview, which already includes any
				// length constraint. Edges shorter than 0.01 are rejected and the point is not
				// placed.
				Vector3Df[] v = new Vector3Df[]{est.GetPoint(line, 0)};
				if (est.GetPoint(line, 1).Distance(v[0]) < 0.01f)
				{
					return;
				}
			}
			else if (idCurrentPoint == 2)
			{
				Vector3Df[] v = new Vector3Df[]{est.GetPoint(quad, 0), est.GetPoint(quad, 1), est.GetPoint(quad, 2)};
				if (v[0].Distance(v[1]) < 0.01f)
				{
					return;
				}
				if (v[1].Distance(v[2]) < 0.01f)
				{
					return;
				}
			}


			if (idCurrentPoint == points.Length - 1)
			{
				PlaceLastPoint();
				Reset(options);
				return;
			}
			drawingPlane.AddNewPoint(idCurrentPoint, points[idCurrentPoint], snapResults[idCurrentPoint]);
			idCurrentPoint++;
			moved = false;
			dragged = false;
			// The new point starts on the previous one, so the preview is degenerate until the
			// mouse moves.
			points[idCurrentPoint].Set(points[idCurrentPoint - 1]);
			SetLengthConstraint(float.NaN, options);
			SetupSnapper();
		}

		internal void Delete(int cx, int cy, ToolOptions options)
		{
			Snapper snapper = est.Snapper;
			snapper.Snap(cx, cy, snapTargets, options);
			ISelectable selectable = null;
			// Deletes the object under the cursor, preferring a face over an edge over a vertex,
			// then refreshes the preview through Move.
			if (snapper.SnapFace is C3DBufferGeometry.Face)
			{
				selectable = snapper.SnapFace;
			}
			else if (snapper.SnapEdge is C3DBufferGeometry.Edge)
			{
				selectable = snapper.SnapEdge;
			}
			else if (snapper.SnapVertex is C3DBufferGeometry.Vertex)
			{
				selectable = snapper.SnapVertex;
			}
			if (selectable != null)
			{
				est.DeleteObjects(CollectionUtilities.SingletonList<ISelectable>(selectable));
				Move(cx, cy, options);
			}
		}

		private void PlaceLastPoint()
		{
			Vector3Df[] v = new Vector3Df[]{est.GetPoint(quad, 0), est.GetPoint(quad, 1), est.GetPoint(quad, 2), est.GetPoint(quad, 3)};
			C3DBufferGeometry.Face face = Snapper.GetFirstSnappedFace(snapResults[0]);
			int materialIndex = -1;
			float[] texcoords = null;
			// Texture coordinates are interpolated from the starting face only when its container
			// has more than one vertex attribute; the material is then taken from that face.
			if (face != null && face.Container.VertexAttr.Length > 1)
			{
				texcoords = new float[8];
				for (int i = 0; i < 4; i++)
				{
					Vector3Df uv2 = face.InterpolateTexcoord(v[i]);
					texcoords[i * 2] = uv2.c[0];
					texcoords[i * 2 + 1] = uv2.c[1];
				}
				materialIndex = C3DMaterial.GetMaterialIndex(face.Container.Faces[1], face.Index);
			}
			float[] positions = new float[v.Length * 3];
			for (int i = 0; i < v.Length; i++)
			{
				positions[i * 3 + 0] = v[i].c[0];
				positions[i * 3 + 1] = v[i].c[1];
				positions[i * 3 + 2] = v[i].c[2];
			}
			ToolShape snapped = Snapper.GetSnappedGeometry(snapResults[0] != null && 0 < snapResults[0].Count ? snapResults[0][0] : null);
			bool isClosedPolygonOnFace = false;
			if (face != null)
			{
				List<Vector3Df> points = new List<Vector3Df>();
				points.AddRange(v);
				isClosedPolygonOnFace = DrawingToolsUtils.IsPolylineInsideFaceCapped(points, face, false);
			}
			// The undo mark precedes all commits, so the create, combine and optional hole steps
			// undo together.
			est.SetUndoMark();

			CreateShapeState createQuad = texcoords != null ? new CreateShapeState(est, positions, texcoords, materialIndex >= 0 ? face.Container.Materials[materialIndex] : null) : new CreateShapeState(est, positions);
			est.Commit(createQuad);
			// The new quad is combined with the geometry snapped at the first click, with normals
			// aligned to the negated view vector; closing is handled differently when the
			// rectangle lies inside the face.
			ClosePolygonAlignNormalsCombineState combine = new ClosePolygonAlignNormalsCombineState(est, createQuad.Geometry, est.GetNegatedViewVectorRelative(createQuad.Geometry.VertexPosition(0, null).c), snapped, true, !isClosedPolygonOnFace);
			est.Commit(combine);
			if (isClosedPolygonOnFace && face != null)
			{
				// Inside a face, the quad's face and the host face are linked by a SetHoleState.
				est.Commit(new SetHoleState(combine.NewGeometry, combine.GetNewFaceIndex(snapped, face.Index), combine.GetNewFaceIndex(createQuad.Geometry, 0), true));
			}
			if (face == null)
			{
				// With no starting face, the current material is applied to the new face.
				est.material.ApplyMaterial(combine.NewGeometry.GetFace(combine.GetNewFaceIndex(createQuad.Geometry, 0)));
			}
			est.ConvertToComposite();
		}

		internal override bool SetLengthConstraint(float l, ToolOptions options)
		{
			// The preview is refreshed only when the base class accepts the new constraint.
			if (base.SetLengthConstraint(l, options))
			{
				UpdateLinesAndQuad(options);
				return true;
			}
			return false;
		}

		internal void CyclePushPullHandles(ToolOptions options, int cx, int cy, bool forward)
		{
			extrudeTool.CyclePushPullHandles(options, cx, cy, forward);
			// Drag refreshes the handle and preview after the handles cycle.
			Drag(cx, cy, options);
		}

		internal override int ClickNumber => idCurrentPoint;
	}
}
