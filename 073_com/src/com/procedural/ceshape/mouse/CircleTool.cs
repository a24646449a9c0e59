/*
 * Implements an interactive circle tool: a click or typed coordinates fix the center, mouse moves
 * preview a circle through the cursor, and a second click, a drag release, or a typed radius or
 * point commits the circle as new geometry. Pointer handlers often give the shared extrudeTool the
 * event first, so its push/pull handle can take over before a circle is started. Both points live
 * in points and snapResults, indexed by idCurrentPoint. placeNextPoint advances that index, while
 * placeLastPoint builds and commits the shape before reset returns to the first point. The preview
 * arc exists only while the second point is placed, and updateCircle rebuilds it after any change
 * to the points or the resolution.
 */
using System;
using com.esri.tool.@internal;
using com.procedural.cemodel;
using com.procedural.ceui.tools;
using IKVM.Attributes;
using IKVM.Runtime;
namespace com.procedural.ceshape.mouse
{
	internal sealed class CircleTool:AbstractDrawingTool
	{
		/// <summary>
		/// Two slots: the center at index 0 and a point on the rim at index 1, and the radius is
		/// their distance. Placing the center copies it into the rim slot, so the preview starts at
		/// zero radius.
		/// </summary>
		private org.renleza.math.Vector3Df[] points;
		/// <summary>
		/// Snap results recorded when each point was set, kept parallel to points. Typed
		/// coordinates set the entry to null, so placeLastPoint then finds no snapped face or
		/// component.
		/// </summary>
		private java.util.List[] snapResults;
		/// <summary>
		/// Index of the point being placed, 0 or 1. getClickNumber reports it, and most handlers
		/// branch on it.
		/// </summary>
		private int idCurrentPoint;
		internal bool pointAdded;
		/// <summary>
		/// Preview arc. updateCircleObject keeps it non-null only while idCurrentPoint is 1.
		/// </summary>
		private org.renleza.lib3d2.leaf.C3DArc circle;
		/// <summary>
		/// Degrees per segment. The segment count is max(3, floor(360 / value)), so the default 15
		/// gives 24 segments.
		/// </summary>
		private int currentCircleResolution;
		/// <summary>
		/// When true, acceptChangeToDrawingResolution allows resolution changes even without a
		/// preview circle.
		/// </summary>
		private bool resolutionAbsolute;
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]	{
			159, 130, 98, 234, 53, 125, 245, 70, 233, 69
		})]
		public CircleTool(Editor3DState est):base(est)
		{
			points = new org.renleza.math.Vector3Df[]{new org.renleza.math.Vector3Df(),new org.renleza.math.Vector3Df()};
			snapResults = new java.util.ArrayList[]{null,null};
			currentCircleResolution = 15;
		}
		[LineNumberTable(new byte[]	{
			159, 59, 98, 141, 148, 131, 110, 106, 110, 106,
			110, 136, 100, 114, 140
		})]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void  delete(int cx, int cy, float x, float y, float z, org.renleza.ui.hid.IToolOptions options)
		{
			// Snaps at the cursor and deletes the first match in the order face, edge, vertex, and
			// only if it belongs to buffer geometry.
			var snapper = est.getSnapper();
			snapper.snap(cx, cy, snapTargets, options);
			var snappedObject = (org.renleza.lib3d2.IC3DIntersectableObject) null;
			if (snapper.getSnapFace() is org.renleza.lib3d2.buffers.C3DBufferGeometry.Face)
			{
				snappedObject = snapper.getSnapFace();
			}
			else if (snapper.getSnapEdge() is org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge)
			{
				snappedObject = snapper.getSnapEdge();
			}
			else if (snapper.getSnapVertex() is org.renleza.lib3d2.buffers.C3DBufferGeometry.Vertex)
			{
				snappedObject = snapper.getSnapVertex();
			}
			
			if (snappedObject != null)
			{
				// move then runs again, so snapping and the preview reflect the scene without the
				// removed object.
				est.deleteObjects(java.util.Collections.singletonList((object) snappedObject));
				this.move(cx, cy, options);
			}
		}
		[LineNumberTable(new byte[]	{
			159, 119, 97, 69, 110, 114, 163, 111, 127, 0,
			106, 135, 109, 104, 104, 135, 99, 124, 103, 119,
			127, 7, 109, 105, 118, 106, 135, 109, 104, 104,
			135, 131
		})]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override bool  execute(org.renleza.ui.hid.IToolOptions options, bool relative, bool angle, float[] args)
		{
			var rl = relative ? 1 : 0;
			var al = angle ? 1 : 0;
			// A selected push/pull handle receives the typed values instead of the circle.
			if (extrudeTool.isHandleSelected())
			{
				extrudeTool.execute(options, rl != 0, al != 0, args);
				return true;
			}
			else
			{
				// With no center yet, three values set the center, and placeNextPoint then moves
				// on to the rim point.
				if (idCurrentPoint == 0 && args.Length == 3)
				{
					points[0] = new org.renleza.math.Vector3Df(args[0],args[1],args[2]);
					snapResults[0] = null;
					updateCircle();
					extrudeTool.setHandleEnabled(false);
					this.placeNextPoint(options);
					moved = true;
					this.redrawScene();
					return true;
				}
				else if (idCurrentPoint == 1 && (args.Length == 1 || args.Length == 3)) 
				{
					// A single value is a radius: the rim point keeps its direction from the
					// center and moves to that distance, e.g. center (0,0,0), rim (2,0,0) and
					// value 5 give rim (5,0,0). The value is also registered as the length
					// constraint.
					if (args.Length == 1) 
					{
						var diff = points[1].sub(points[0]);
						points[1].set(points[0]).addEq(diff.toLength(args[0]));
						this.setLengthConstraint(args[0], options);
					}
					else if (args.Length == 3) 
					{
						// Three values give the rim point directly.
						points[1].set(new org.renleza.math.Vector3Df(args));
					}
					snapResults[1] = null;
					this.updateCircle();
					extrudeTool.setHandleEnabled(false);
					// This now reaches the last point, so the circle is committed and the tool
					// reset, unless the radius is too small.
					this.placeNextPoint(options);
					moved = true;
					this.redrawScene();
					return true;
				}
				else
				{
					// Any other argument count for the current point is rejected.
					return false;
				}
			}
		}
		[LineNumberTable(new byte[]	{
			159, 128, 161, 67, 136, 127, 2, 135, 112, 106,
			121, 105, 104, 103, 105, 130, 101, 99
		})]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected internal override void  changeDrawingResolution(int angleValueDeg, bool absolute)
		{
			var abs = absolute ? 1 : 0;
			resolutionAbsolute = abs != 0;
			// Segment count to compare against. For an absolute request it is 360 divided by the
			// requested angle. Otherwise it is the preview's count, or the same formula
			// updateCirclePosition uses when no preview exists.
			var nSegments = abs != 0?(360 / angleValueDeg):(circle != null ? circle.getNumSegments() : System.Math.Max(3, (int) (System.Math.Floor(360.0 / currentCircleResolution))));
			
			var maxAngleDeg = 360.0f;
			// Relative requests step from the current angle by angleValueDeg, while absolute ones
			// start at the given angle.
			int thisAngleDeg = abs == 0?currentCircleResolution + angleValueDeg:angleValueDeg;
			// Only angles from 5 to 120 degrees are tried. An absolute angle in range is applied
			// on the first pass. A relative step repeats until the segment count changes, e.g.
			// from 100 degrees (3 segments) a step of 5 tries 105, 110, 115 and 120, all still 3,
			// then leaves the range and keeps 100.
			while (thisAngleDeg <= 120 && thisAngleDeg >= 5)
			{
				int segments = java.lang.Math.max(1, (int) (java.lang.Math.floor(maxAngleDeg / thisAngleDeg)));
				if (segments != nSegments || abs != 0)
				{
					currentCircleResolution = thisAngleDeg;
					this.updateCircle();
					this.redrawScene();
					break;
				}
				thisAngleDeg += angleValueDeg;
			}
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]	{
			159, 88, 66, 145, 104, 104, 104, 108, 135, 135,
			109, 120, 110, 106
		})]
		protected internal override void  reset(org.renleza.ui.hid.IToolOptions options)
		{
			// idCurrentPoint must be 0 before updateCircle, so the preview is removed, and before
			// setupSnapper, so only center-stage features are installed.
			est.getSnapper().unsnap();
			idCurrentPoint = 0;
			moved = false;
			dragged = false;
			drawingPlane.reset();
			updateCircle();
			setupSnapper();
			extrudeTool.setHandleEnabled(true);
			extrudeTool.setHoveredObject(est.getSnapper(), options);
			// NaN clears any typed radius.
			setLengthConstraint(float.NaN, options);
			base.reset(options);
		}
		[LineNumberTable(new byte[]	{
			159, 37, 161, 68, 112, 108
		})]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void  cyclePushPullHandles(org.renleza.ui.hid.IToolOptions options, int cx, int cy, bool forward)
		{
			var fw = forward ? 1 : 0;
			// After switching handles, the drag is replayed at the same cursor so the handle and
			// preview update immediately.
			extrudeTool.cyclePushPullHandles(options, cx, cy, fw != 0);
			drag(cx, cy, options);
		}
		[LineNumberTable((ushort) 429)]
		protected internal override int getClickNumber()
		{
			return idCurrentPoint;
		}
		[LineNumberTable(new byte[]	{
			159, 84, 98, 103, 105
		})]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void  updateCircle()
		{
			// The arc object is created or removed first, because updateCirclePosition
			// dereferences circle whenever idCurrentPoint is 1.
			this.updateCircleObject();
			this.updateCirclePosition();
		}
		[LineNumberTable(new byte[]	{
			159, 123, 130, 116, 110
		})]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void  redrawScene()
		{
			if (circle != null)
				circle.redraw();
			est.redrawScene();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]	{
			159, 63, 66, 114, 104, 100, 106, 162, 159, 13,
			111, 104, 136, 127, 4
		})]
		private void  placeNextPoint(org.renleza.ui.hid.IToolOptions options)
		{
			// At the rim point the circle is committed instead. If placeLastPoint declines, the
			// index stays at 1 and drawing continues.
			if (idCurrentPoint == points.Length - 1)
			{
				var finished = this.placeLastPoint() ? 1 : 0;
				if (finished != 0)
				{
					reset(options);
				}
				return ;
			}
			// The placed point and its snap results go to the drawing plane before advancing.
			// Clearing moved makes begin wait for the next move, and the new point starts at the
			// previous one.
			drawingPlane.addNewPoint(idCurrentPoint, points[idCurrentPoint], snapResults[idCurrentPoint]);
			idCurrentPoint++;
			moved = false;
			dragged = false;
			points[idCurrentPoint].set(points[idCurrentPoint - 1]);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]	{
			159, 121, 66, 108, 103, 131
		})]
		protected internal override bool  setLengthConstraint(float l, org.renleza.ui.hid.IToolOptions options)
		{
			// The preview is rebuilt only when the base accepts the constraint.
			if (base.setLengthConstraint((float) l, options))
			{
				this.updateCircle();
				return true;
			}
			return false;
		}
		[LineNumberTable(new byte[]	{
			159, 100, 98, 121, 131, 152, 136, 109, 114, 114,
			105, 157, 106, 135, 108, 105, 127, 21, 106, 191,
			41, 105, 142, 135, 145
		})]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override bool  move(int cx, int cy, org.renleza.ui.hid.IToolOptions options)
		{
			// Before the center is placed, the extrude tool may consume the hover, and then
			// nothing else is updated.
			if (idCurrentPoint == 0 && extrudeTool.move(cx, cy, options))
			{
				return true;
			}
			
			// The push/pull handle is enabled only while the center has not been placed.
			extrudeTool.setHandleEnabled(idCurrentPoint == 0);
			moved = true;
			var snapper = est.getSnapper();
			snapper.findAdHocGuideCandidate(cx, cy, snapTargets, options);
			extrudeTool.setHandlePosition(snapper.getSnapPosition());
			if (getClickNumber() == 0)
			{
				// Passes true when the snapped object is not a buffer-geometry Component.
				// updateCirclePosition reads this flag to decide whether to tilt the circle.
				drawingPlane.forceHorizontalPlaneForTerrain(((snapper.getSnapObject() is org.renleza.lib3d2.buffers.C3DBufferGeometry.Component)?0:1) != 0);
			}
			// The point is updated from the snap before the preview is rebuilt from it.
			updatePoint(cx, cy, options);
			updateCircle();
			if (circle != null)
			{
				if (idCurrentPoint == 0)
				{
					est.toolCursorInfo(points[0], org.renleza.math.Vector3Df.ZERO, 0F, !dragged?org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.MOVE:org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.DRAG);
				}
				else if (idCurrentPoint == 1)
				{
					// Cursor info receives the center, the radius vector and the arc's span angle.
					est.toolCursorInfo(points[0], points[1].sub(points[0]), circle.getSpanAngle(),!dragged?org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.MOVE:org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.DRAG);
				}
			}
			
			if (idCurrentPoint == 0)
			{
				extrudeTool.setHoveredObject(snapper, options);
			}
			redrawScene();
			est.setCursor(IToolCallback.Cursor.EDIT);
			return true;
		}
		[LineNumberTable(new byte[]	{
			159, 67, 130, 109, 147, 159, 2, 105, 122, 190,
			106
		})]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void  updatePoint(int x, int y, org.renleza.ui.hid.IToolOptions options)
		{
			// If the cursor gives no position on the drawing plane, the current point and its snap
			// results keep their previous values. The projection line is updated either way.
			var snapper = est.getSnapper();
			snapper.snap(x, y, snapTargets, options);
			var pos = drawingPlane.getPosition(x, y, est.getSnapper().getSnapPosition());
			if (pos.positionOnPlane != null)
			{
				points[idCurrentPoint].set(pos.positionOnPlane);
				snapResults[idCurrentPoint] = est.getSnapper().getSnapResults();
			}
            	
			base.updateProjectionLine(pos);
		}
		[LineNumberTable(new byte[]	{
			159, 75, 162, 109, 135, 105, 142, 109, 109, 136,
			107, 137, 106, 149, 255, 12, 72, 176, 106
		})]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected internal override void  setupSnapper()
		{
			var snapper = est.getSnapper();
			
			var features = new java.util.LinkedList();
			// For the center, only ad hoc guides without an anchor are offered.
			if (idCurrentPoint == 0)
			{
				snapper.createFeaturesOfAdHocGuides(features, null);
			}
			else if (idCurrentPoint == 1)
			{
				// For the rim point, snap features come from the faces and edges of the current
				// snap results and the plane normal, anchored at the center.
				var planeNormal = drawingPlane.getPlaneNormal();
				var snapResults = snapper.getSnapResults();
				var faces = DrawingToolsUtils.getFacesForSnapFeatures(null, snapResults, planeNormal);
				var edges = DrawingToolsUtils.getEdgesForSnapFeatures(snapResults);
				// Global axes through the center are added only when no face was found.
				if (faces.isEmpty())
				{
					org.renleza.lib3d2.snapper.Snapper.addGlobalAxes(features, points[0], est);
				}
				
				DrawingToolsUtils.createFeaturesForSnapper(est, features, faces, edges, planeNormal, points[0], points[0], System.Math.PI/2);
				snapper.createFeaturesOfAdHocGuides(features, points[0]);
			}
			snapper.setSnapFeatures(features);
		}
		[LineNumberTable(new byte[]	{
			159, 78, 98, 114, 124, 108, 168, 114, 127, 10,
			158
		})]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void  updateCircleObject()
		{
			// Leaving the rim stage removes the preview from the render tree and disposes it, and
			// entering that stage creates one and adds its handle. Repeated calls within the same
			// stage do nothing.
			if (idCurrentPoint != 1 && circle != null)
			{
				est.getUIRoot().removeRenderNode(circle.handle);
				circle.dispose();
				circle = null;
			}
			
			if (idCurrentPoint == 1 && circle == null)
			{
				circle = new org.renleza.lib3d2.leaf.C3DArc(est, java.util.EnumSet.of(org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_SELECTION, org.renleza.lib3d2.ui.tools.IToolCallback.Style.SOLID, org.renleza.lib3d2.ui.tools.IToolCallback.Style.ALPHA40), 0x49, true);
				est.getUIRoot().addRenderNode(circle.handle);
			}
		}
		[LineNumberTable(new byte[]	{
			159, 83, 130, 109, 111, 111, 110, 114, 110, 110,
			111, 111, 170, 117, 109, 159, 16
		})]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void  updateCirclePosition()
		{
			if (idCurrentPoint == 1)
			{
				var start = points[0].vec();
				var sweep = points[1].vec();
				// Unit direction from the center to the rim point, also used as the arc's start
				// direction.
				var planeNormal = sweep.sub(start).normalize();
				
				// The circle normal defaults to the drawing plane normal.
				var perpNormal = drawingPlane.getPlaneNormal().vec();
				
				// Unless the plane is forced horizontal, the normal is rebuilt as direction ×
				// (direction × plane normal). That vector is perpendicular to the radius and lies
				// in the plane of radius and plane normal, so the rim point stays on the circle
				// even off the drawing plane. If the direction is parallel to the plane normal,
				// the product vanishes and the plane normal is kept.
				if (!drawingPlane.forceHorizontalPlaneForTerrain() && planeNormal.length() > 0.0f)
				{
					var tempNormalPlane = planeNormal.cross(perpNormal).normalize();
					if (tempNormalPlane.length() > 0.0f)
						perpNormal = planeNormal.cross(tempNormalPlane);
				}
				// The radius is the distance from the center to the rim point.
				circle.setFullCircle(start.distance(sweep), start, perpNormal);
				circle.setDirStart(planeNormal);
				circle.setNumSegments(System.Math.Max(3, (int) (System.Math.Floor(360.0 / currentCircleResolution))));
			}
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[LineNumberTable(new byte[]
		{
			159, 54, 98, 109, 132, 143, 99, 132, 115, 163, 121, 
			107, 105, 109, 115, 243, 61, 233, 70, 186, 107, 
			105, 55, 169, 127, 19, 138, 100, 100, 104, 106, 
			172, 140, 132, 101, 99, 159, 9, 144, 143, 137, 
			191, 23, 143, 104, 115, 111, 18, 231, 69, 100, 
			127, 13, 140
		})]
		private bool placeLastPoint()
		{
			var circlePoints = circle.getPoints();
			var count = circlePoints.Length;
			var snapFace = org.renleza.lib3d2.snapper.Snapper.getFirstSnappedFace(snapResults[0]);
			int materialIndex = -1;
			float[] uvs = null;
			
			// A radius below 0.013 returns false, and nothing is committed.
			if(circle.getRadius() < 0.013f)
			{
				return false;
			}
			
			// Texture coordinates are made only when the center snapped to a face whose container
			// has more than one vertex attribute. Each circle point is interpolated on that face,
			// giving two floats per point.
			if (snapFace != null && snapFace.getContainer().getVertexAttr().Length > 1)
			{
				uvs = new float[2 * count];
				for (var i = 0; i < count; i++)
				{
					var texcoord = snapFace.interpolateTexcoord(circlePoints[i]);
					uvs[i * 2 + 0] = texcoord.c[0];
					uvs[i * 2 + 1] = texcoord.c[1];
				}
				materialIndex = org.renleza.lib3d2.buffers.C3DMaterialUtilities.getMaterialIndex(snapFace.getContainer().getFaces()[1], snapFace.getIndex());
			}
			
			// Positions are flattened into x, y, z triples, e.g. 24 points give 72 floats.
			var pts = new float[count * 3];
			for (var i = 0; i < count; i++)
			{
				java.lang.System.arraycopy(circlePoints[i].c, 0, pts, i * 3, 3);
			}
			// The center's first snap result, or null when there is none, selects the component
			// the new face is combined with.
			var snapped = !(snapResults[0] != null && !snapResults[0].isEmpty()) ? null : (org.renleza.lib3d2.snapper.SnapResult) snapResults[0].get(0);
			var component = org.renleza.lib3d2.snapper.Snapper.getSnappedGeometry(snapped);
			var isHole = 0;
			// A circle drawn on a face is tested for lying inside it, and only then is it treated
			// as a hole.
			if (snapFace != null)
			{
				var pointList = new java.util.ArrayList();
				org.renleza.collections.CollectionUtilities.addAll(pointList, circlePoints);
				isHole = DrawingToolsUtils.isPolylineInsideFaceCapped(pointList, snapFace, false) ? 1 : 0;
			}
			
			// The undo mark is set before all of the following commits.
			est.setUndoMark();
			var state = (CreateShapeState) null;
			// The face's material is passed along only when a material index was found.
			if (uvs != null)
			{
				state = new CreateShapeState(est, pts, uvs, materialIndex < 0 ? null : snapFace.getContainer().getMaterials()[materialIndex]);
			}
			else
			{
				state = new CreateShapeState(est, pts);
			}
			
			est.commit(state);
			// The closing step receives the negated view vector at the first vertex and whether
			// the face is not a hole.
			var newFaceRemove = new ClosePolygonAlignNormalsCombineState(est, state.getGeometry(), est.getNegatedViewVectorRelative(state.getGeometry().getVertexPosition(0, null).c), component, true, isHole == 0);
			est.commit(newFaceRemove);
			
			// Face indices are looked up through the combine result, since both faces now live in
			// the new geometry.
			if (isHole != 0 && snapFace != null)
			{
				est.commit(new SetHoleState(newFaceRemove.getNewGeometry(), newFaceRemove.getNewFaceIndex(component, snapFace.getIndex()), newFaceRemove.getNewFaceIndex(state.getGeometry(), 0), true));
			}
			
			// A circle that was not snapped to a face gets the current material.
			if (snapFace == null)
			{
				est.material.applyMaterial(newFaceRemove.getNewGeometry().getFace(newFaceRemove.getNewFaceIndex(state.getGeometry(), 0)));
			}
			
			est.convertToComposite();
			// Returning true makes placeNextPoint reset the tool.
			return true;
		}
		[LineNumberTable(new byte[]	{
			159, 103, 66, 111, 110, 130, 107, 159, 7, 107
		})]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void  drag(int cx, int cy, org.renleza.ui.hid.IToolOptions options)
		{
			// The extrude tool sees every drag, and while its handle is selected the circle is
			// left alone.
			extrudeTool.drag(cx, cy, options);
			if (extrudeTool.isHandleSelected())
			{
				return ;
			}
			var currentMousePos = new org.renleza.math.Vector2Df(cx, cy);
			// A drag counts only beyond 10 pixels from the press. A press at (100,100) with the
			// cursor at (106,108) is exactly 10 away, so it is not yet a drag.
			dragged = dragMousePos != null && currentMousePos.distance(dragMousePos) > 10;
			this.move(cx, cy, options);
		}
		[LineNumberTable((ushort) 54)]
		protected internal override bool  acceptChangeToDrawingResolution()
		{
			// Resolution changes apply while previewing or after an absolute setting.
			return (idCurrentPoint == 1 && circle != null) || resolutionAbsolute;
		}
		[LineNumberTable(new byte[]	{
			159, 109, 66, 139, 144, 105, 113, 113, 195, 141,
			113, 159, 12, 136
		})]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override bool  begin(int cx, int cy, org.renleza.ui.hid.IToolOptions options)
		{
			// Presses are ignored until a move has happened since the last placement or reset.
			if (!moved)
				return false;
			// The press position is kept for the drag threshold.
			dragMousePos = new org.renleza.math.Vector2Df(cx, cy);
			if (idCurrentPoint == 0 && extrudeTool.begin(cx, cy, options))
			{
				est.getSnapper().unsnap();
				return true;
			}
			
			extrudeTool.setHandleEnabled(false);
			// With 3D input and no length constraint, the point goes through execute: the
			// controller coordinates for the center, or the current rim coordinates.
			if (options.is3D() && !hasLengthConstraint())
			{
				return this.execute(options, false, false, idCurrentPoint != 1 ? options.xyz() : points[1].c);
			}
			
			this.placeNextPoint(options);
			return true;
		}
		[LineNumberTable(new byte[]	{
			159, 91, 66, 110, 111, 167, 122, 138
		})]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void  end(int cx, int cy, org.renleza.ui.hid.IToolOptions options)
		{
			// Releasing a push/pull handle rebuilds the snap features after the handle's end step.
			if (extrudeTool.isHandleSelected())
			{
				extrudeTool.end(cx, cy, options);
				this.setupSnapper();
			}
			
			// Pressing at the center, dragging past the threshold and releasing places the rim
			// point, so one gesture draws a circle.
			if (moved && dragged && idCurrentPoint > 0)
			{
				this.placeNextPoint(options);
			}
		}
	}
}
