/*
 * Runs a two-point circle drawing tool. Move and Drag snap the cursor and update the point at
 * index idCurrentPoint. Begin, End and Execute place points through PlaceNextPoint, which
 * registers the first point with DrawingPlanes and, on the second point, builds the shape through
 * a chain of committed states and then resets. A preview C3DArc exists only while the second point
 * is being placed, and UpdateCircle keeps it in step with points, the current drawing plane and
 * the angle step that ChangeDrawingResolution sets.
 */
using com.esri.lib3d;
using com.esri.lib3d.buffers;
using com.esri.lib3d.snapper;
using com.esri.math;
using com.esri.shape;
using com.esri.util;
using System;
using System.Collections.Generic;
using framework = ArcGIS.Desktop.Framework.Threading.Tasks;

namespace com.esri.tool
{
  sealed class CircleUITool : AbstractDrawingUITool, IDisposable
  {
		/// <summary>
		/// Indexes points and snapResults: 0 while the first point is placed, 1 while the second
		/// is. It is also reported as ClickNumber.
		/// </summary>
		private int idCurrentPoint = 0;
		private readonly Vector3Df[] points = {new Vector3Df(), new Vector3Df()};
		/// <summary>
		/// Holds the snap results per point. Entry 0 drives face detection in PlaceLastPoint. An
		/// entry is set to null when its point is typed in.
		/// </summary>
		private readonly List<SnapResult>[] snapResults = new List<SnapResult>[2];
		/// <summary>
		/// Created by UpdateCircleObject when idCurrentPoint becomes 1, and removed and disposed
		/// when it leaves 1.
		/// </summary>
		private C3DArc circle = null;
		/// <summary>
		/// Angle step in degrees per segment. The segment count is floor(360/step) with a minimum
		/// of 3, so 15 gives 24 segments.
		/// </summary>
		private int currentCircleResolution = 15;
		private bool resolutionAbsolute;

        
		internal CircleUITool(Editor3DState est) : base(est) {}

    internal override bool AcceptChangeToDrawingResolution
    {
      get
      {
        // Resolution changes are taken only while a preview circle exists, or once an absolute
        // step has been set.
        return (idCurrentPoint == 1 && circle != null) || resolutionAbsolute;
      }
    }

    internal override void ChangeDrawingResolution(int angleValueDeg, bool absolute)
    {
      resolutionAbsolute = absolute;

      // Segment count before the change. In absolute mode it is 360/angle in integer division, so
      // 10 gives 36. Otherwise it comes from the live arc, or else from the current step.
      int currentResolution = absolute ? 360 / angleValueDeg : circle?.NumSegments ?? Math.Max(3, (int) Math.Floor(360 / (float) currentCircleResolution));
      float fullCircle = 360.0f;

      // In relative mode the loop keeps adding the delta to the step until the segment count
      // differs, staying within 5 to 120 degrees. For example, step 15 (24 segments) with delta 1
      // tests 16, which gives floor(22.5)=22, so the step becomes 16. In absolute mode the first
      // in-range value is taken at once.
      for (int test = absolute ? angleValueDeg : currentCircleResolution + angleValueDeg; test <= 120 && test >= 5; test += angleValueDeg)
      {
        if ((Math.Max(1, (int) Math.Floor(fullCircle / test)) != currentResolution) || absolute)
        {

          currentCircleResolution = test;
          UpdateCircle();
          Render();
          break;
        }
      }
    }

		private void Render()
		{
			circle?.Render();
		}

		internal override bool ForceDistance(C3DCursor cursor, float l)
		{
			// The preview is refreshed only when the base class accepted the distance.
			if (base.ForceDistance(cursor, l))
			{
				UpdateCircle();
				return true;
			}
			return false;
		}

		internal override bool Execute(C3DCursor cursor, bool relative, bool angle, float[] args)
		{
            // While the extrude handle is selected, all typed values go to the extrude tool
            // instead of the circle.
            if ((ShapeExtrudeTool?.IsHandleSelected ?? false))
            {
                ShapeExtrudeTool?.Execute(cursor, relative, angle, args);
                return true;
            }

            // Three typed values set the first point. The point is placed at once, which moves the
            // tool on to the second point.
            if (idCurrentPoint == 0 && args.Length == 3)
            {
                points[0] = new Vector3Df(args);
                snapResults[idCurrentPoint] = null;
                UpdateCircle();
                if (ShapeExtrudeTool != null) ShapeExtrudeTool.HandleEnabled = false;
                PlaceNextPoint(cursor);
                moved = true;
                Render();
                return true;
            }
            else if (idCurrentPoint == 1)
            {
                // For the second point, one value is a radius along the current direction and
                // three values are an absolute position. Any other count is rejected.
                if((args.Length == 1 || args.Length == 3))
                {
                    if (args.Length == 1)
                    {
                        // Keeps the direction from the first point to the second, and uses
                        // ToLength with the typed value to set the new offset from the first
                        // point.
                        Vector3Df p0pts = points[1].Sub(points[0]);
                        points[1].Set(points[0]).AddEq(p0pts.ToLength(args[0]));
                        ForceDistance(cursor, args[0]);
                    }
                    else if (args.Length == 3)
                    {
                        points[1].Set(new Vector3Df(args));
                    }

                    snapResults[idCurrentPoint] = null;
                    UpdateCircle();
                    if (ShapeExtrudeTool != null) ShapeExtrudeTool.HandleEnabled = false;
                    // At index 1 this builds the shape, and it resets the tool only if building
                    // succeeded.
                    PlaceNextPoint(cursor);
                    moved = true;
                    Render();
                    return true;
                }
            }
            return false;
		}

		internal override bool Begin(C3DCursor cursor)
		{
            // A press does nothing until the cursor has moved since the last placement, so one
            // click cannot place two points.
            if (!moved) return false;
            // Press position, used by Drag to tell a real drag from jitter.
            dragCursorPos2D = cursor.Cursor2D;

            // While the first point is pending, the extrude tool may take the press; if it does,
            // no point is placed.
            if (idCurrentPoint == 0 && ShapeExtrudeTool?.Begin(cursor) == true)
            {
                return true;
            }

            if (ShapeExtrudeTool != null) ShapeExtrudeTool.HandleEnabled = false;
            PlaceNextPoint(cursor);
			return true;
		}

        internal override bool Drag(C3DCursor cursor)
        {
            ShapeExtrudeTool?.Drag(cursor);
            if (ShapeExtrudeTool?.IsHandleSelected == true) return false;

            Vector2Df cursor2D = cursor.Cursor2D;
            // Counts as dragged only beyond the snapping rectangle size in pixels. End uses this
            // flag to place the second point on release, which gives press-drag-release drawing.
            dragged = dragCursorPos2D != null && cursor2D.Distance(dragCursorPos2D) > est.SNAPPING_RECT_SIZE.Pixel(cursor);
            Move(cursor);
            return true;
        }

        internal override bool Move(C3DCursor cursor)
		{

            if (idCurrentPoint == 0)
            {
                if (ShapeExtrudeTool?.Move(cursor) == true)
                {
                    return true;
                }
            }
            // The extrude handle is enabled only while the first point is pending.
            if (ShapeExtrudeTool != null) ShapeExtrudeTool.HandleEnabled = idCurrentPoint == 0;
            moved = true;
			AbstractSnapper snapper = est.Snapper;
            snapper.FindAdHocGuideCandidate(cursor, SnapTargets(cursor));
            if (ShapeExtrudeTool != null) ShapeExtrudeTool.HandlePosition = AbstractSnapper.SnapPosition(snapper.SnapResults);
            UpdatePoint(cursor);
			UpdateCircle();
            if (circle != null)
            {
                if (idCurrentPoint == 0)
                {
                    // At the first point only the position is reported. At the second point the
                    // radius vector and the arc span are reported as well.
                    est.ToolCursorInfo(points[0], Vector3Df.C_ZERO, 0, (ToolState) (dragged ? ToolState.DRAG : ToolState.MOVE));
                }
                else if (idCurrentPoint == 1)
                {
                    est.ToolCursorInfo(points[0], points[1].Sub(points[0]), circle.SpanAngle, (ToolState) (dragged ? ToolState.DRAG : ToolState.MOVE));
                }
            }
            if (idCurrentPoint == 0) SetHoveredObject(cursor);
            Render();
			est.Cursor = ToolCursor.EDIT;
			return true;
		}

		internal override bool End(C3DCursor cursor)
		{
            if (ShapeExtrudeTool?.IsHandleSelected ?? false) {
                ShapeExtrudeTool?.End(cursor);
                SetupSnapper(cursor);
            }

            // Releasing after a drag on the second point completes the circle.
            if (moved && dragged && idCurrentPoint > 0)
            {
                PlaceNextPoint(cursor);
            }
			return true;
		}

		internal override void Reset(C3DCursor cursor)
		{
            // The index must be 0 before UpdateCircle so that the preview arc is removed. The
            // planes are reset before SetupSnapper reads them.
            idCurrentPoint = 0;
            moved = false;
            dragged = false;
            DrawingPlanes.Reset();
            UpdateCircle();
            SetupSnapper(cursor);
            if(ShapeExtrudeTool != null)
            {
                ShapeExtrudeTool.HandleEnabled = true;
                SetHoveredObject(cursor);
            }
            ForceDistance(cursor, float.NaN);
            base.Reset(cursor);
        }

		private void UpdateCircle()
		{
			UpdateCircleObject();
			UpdateCirclePosition();
		}

		private void UpdateCirclePosition()
		{
            // Only the second-point phase shapes the preview. UpdateCircleObject runs first, so
            // circle is not null here.
            if (idCurrentPoint == 1)
            {
                circle.NumSegments = Math.Max(3, (int) Math.Floor(360 / (float) currentCircleResolution));

                Vector3Df orgCent, rad, temp, norm;
                if (est.ViewMode == IViewportSupport.Mode.STEREO)
                {
                    // In stereo the two points span the polygon. With n segments and c=cos(pi/n),
                    // odd n puts the center at c/(c+1) of the way from points[1] to points[0].
                    // Then points[0] is a vertex at radius R and points[1] lies at apothem
                    // distance c·R; for n=3 and a span of 3, R=2 and the apothem is 1. Even n uses
                    // the midpoint, so the two points are opposite vertices.
                    float dist = MathF.Cos(MathF.PI / circle.NumSegments);
                    orgCent = points[1].Add(points[0].Sub(points[1]).Mul(circle.NumSegments % 2 == 1 ? dist / (dist + 1) : 0.5f));
                    rad = points[0].Clone();
                }
                else
                {
                    // Outside stereo, points[0] is the center and points[1] lies on the circle.
                    orgCent = points[0].Clone();
                    rad = points[1].Clone();
                }

                temp = rad.Sub(orgCent);
                norm = DrawingPlanes.Current.Normal.Clone();

                // Builds a normal perpendicular to the radius in the plane of the radius and the
                // plane normal, so the circle passes through the radius point. This is skipped
                // when the radius is zero or parallel to the plane normal.
                if (temp.Length > 0)
                {
                    Vector3Df normal = temp.Cross(norm).Normalize();
                    if (normal.Length > 0)
                    {
                        norm = temp.Cross(normal);
                    }
                }

                circle.SetFullCircle(orgCent.Distance(rad), orgCent, norm);
                // Starts the arc segments at the radius point.
                circle.DirStart = temp;
            }
		}

		private void UpdateCircleObject()
		{
		  // The preview arc exists only at index 1. It is detached from the render root before
		  // disposal.
		  if (idCurrentPoint != 1 && circle != null)
		  {
			  est.UIRoot.RemoveRenderNode(circle.handle);
			  circle.Dispose();
			  circle = null;
		  }

		  if (idCurrentPoint == 1 && circle == null)
		  {
              circle = new C3DArc(est, 73, true, new[] {Style.COL_SELECTION, Style.SOLID, Style.ALPHA40});
              est.UIRoot.AddRenderNode(circle.handle);
		  }
		  
		}

		internal override void SetupSnapper(C3DCursor cursor)
		{
			AbstractSnapper snapper = est.Snapper;
            // At the first point this list stays empty, so the snapper gets no guides.
            ICollection<SnapGuide> snapFeatures = new LinkedList<SnapGuide>();
            //store the plane normal for number input alignment
            if (idCurrentPoint == 1)
            {
                Vector3Df currPlaneNormal = DrawingPlanes.Current.Normal;

                // get faces and edges from the snapping snapResults, etc...
                var snaps = snapper.SnapResults;
                var faces = DrawingToolsUtils.GetFacesForSnapFeatures(null, snaps, currPlaneNormal);
                var edges = DrawingToolsUtils.GetEdgesForSnapFeatures(snaps);

                // Global axes through the center are used only when no snapped face is aligned
                // with the plane.
                if (faces.Count == 0)
                {
                    AbstractSnapper.AddGlobalAxes(est, snapFeatures, cursor.HasMainAxis ? cursor.mainAxis : Vector3Df.C_X, points[0], SnapGuide.SnapGuideType.GLOBAL_AXIS);
                }
                // use the plane for the snapper
                DrawingToolsUtils.CreateFeaturesForSnapper(snapper, snapFeatures, faces, edges, currPlaneNormal, points[0], points[0]);
            }

            snapper.SetSnapFeatures(snapFeatures);
		}

		private void UpdatePoint(C3DCursor cursor)
		{
			est.Snapper.Snap(cursor, SnapTargets(cursor));

            // Stereo uses the 3D cursor directly. Otherwise the snap position or a plane hit is
            // used.
            Vector3Df pos = cursor.IsStereo ? new Vector3Df(cursor.SnapOrCursor3D) : DrawingPlanes.GetPosition(cursor, AbstractSnapper.SnapPosition(est.Snapper.SnapResults));

            // If no position is found, the point and its snap results keep their earlier values.
            if (pos != null)
			{
				points[idCurrentPoint].Set(pos);
				snapResults[idCurrentPoint] = est.Snapper.SnapResults;
			}

            UpdateProjectionLine(pos);
        }

		private void PlaceNextPoint(C3DCursor cursor)
		{
			if (idCurrentPoint == (points.Length - 1))
			{
                // If building fails, for example because the radius is too small, the tool stays
                // in the second-point phase.
                if (PlaceLastPoint())
                    Reset(cursor);
			} 
			else
			{
                // Registers the point with the drawing planes before advancing, so the plane can
                // adapt to a snapped face.
                DrawingPlanes.SetPoint(idCurrentPoint, points[idCurrentPoint], snapResults[idCurrentPoint]);
				idCurrentPoint++;
				moved = false;
                dragged = false;
				// The second point starts on the first, giving radius zero until the cursor moves.
				points[idCurrentPoint].Set(points[idCurrentPoint - 1]);
			}
		}

		private bool PlaceLastPoint()
		{
			Vector3Df[] circlePoints = circle.Points;
			int n = circlePoints.Length;

            // base face if anything snapped
			C3DBufferGeometry.Face face = AbstractSnapper.GetFirstSnappedFace(snapResults[0]);

			// check texture coords for snapping
			int material = -1;
			float[] texcoords = null;
			
			// Circles with a radius under 0.013 are refused, and the tool is not reset.
			if (circle.Radius < 0.013f) return false;

			// Texture coordinates are interpolated from the face only when its container has more
			// than one vertex attribute. They are stored as two floats per circle point.
			if (face != null && face.Container.VertexAttr.Length > 1)
            {
                // collect separate floats instead of vertices, otherwise ToolShape will create inconsistent geometry objects
                texcoords = new float[2 * n];
                for (int i = 0; i < n; i++)
                {
                    Vector3Df texCoord = face.InterpolateTexcoord(circlePoints[i]);
                    texcoords[i * 2] = texCoord.c[0];
                    texcoords[i * 2 + 1] = texCoord.c[1];
                }

                material = C3DMaterial.GetMaterialIndex(face.Container.Faces[1],face.Index);
            }

			float[] coords = new float[n * 3];
            for (int i = 0; i < n; i++)
			{
				Array.Copy(circlePoints[i].c, 0, coords, i * 3, 3);
			}

            // Geometry under the first snap of the center; the new circle is combined with it.
            var snappedGeometry = AbstractSnapper.GetSnappedGeometry(snapResults[0]?.Count > 0 ? snapResults[0][0] : null);
            bool cutsHole = false;
            if (face != null)
            {
                var newGeomPoints = new List<Vector3Df>();
                newGeomPoints.AddRange(circlePoints);
                // A hole is cut only if the whole circle lies inside the snapped face, with
                // touching the boundary not allowed.
                cutsHole = DrawingToolsUtils.IsPolylineInsideFaceCapped(newGeomPoints, face, false);
            }

            est.SetUndoMark();

			CreateShapeState tempNewshape;
			
			if (texcoords != null)
			{
				tempNewshape = new CreateShapeState(est, coords, texcoords, material >= 0 ? face.Container.Materials[material] : null);
			}
			else
			{
            	tempNewshape = new CreateShapeState(est, coords);
			}
			est.Commit(tempNewshape);

			var snappedShape = new ClosePolygonAlignNormalsCombineState(est,
				tempNewshape.Geometry,
				// current view direciton for alligning the newly crated circular shape
				est.GetNegatedViewVectorRelative(tempNewshape.Geometry.VertexPosition(0)),
				snappedGeometry, true, !cutsHole);
			est.Commit(snappedShape);

            // cut a hole with the circle face if necessary
			if (cutsHole && face != null)
			{
				// Turns the circle face into a hole in the snapped face. Both face indices are
				// remapped through the combined geometry.
				est.Commit(new SetHoleState(snappedShape.NewGeometry,
					snappedShape.GetNewFaceIndex(snappedGeometry, face.Index),
					snappedShape.GetNewFaceIndex(tempNewshape.Geometry, 0), true));
			}
            // If nothing got snapped, apply the material to the newly created face
            if (face == null)
            {
                // With no face snapped, the editor's current material goes onto the new face.
                est.material.ApplyMaterial(snappedShape.NewGeometry.GetFace(snappedShape.GetNewFaceIndex(tempNewshape.Geometry, 0)));
            }
            est.ConvertToComposite();
			return true;
		}

		public void Dispose()
		{
			circle?.Dispose();
		}

        internal override int ClickNumber => idCurrentPoint;
    }
}
