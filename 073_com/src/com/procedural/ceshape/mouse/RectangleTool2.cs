/*
 * Lets the user draw a rectangle in the 3D editor with three points: two corners that fix the base
 * edge, then a third point that fixes the width. Mouse moves run through move, which snaps the
 * cursor, stores the current point via updatePoint and redraws the preview line or quad via
 * updateLinesAndQuad. Clicks and drag releases (begin, end) or typed values (execute) advance the
 * point through placeNextPoint. After the third point, placeLastPoint commits the new face and
 * reset returns to the first point. The extrude handle takes part only while the first point is
 * being placed, and idCurrentPoint selects the behaviour of nearly every method.
 */
using System;
using java.util;
using com.esri.tool.@internal;
using com.procedural.cemodel;
using org.renleza.lib3d2;
using org.renleza.lib3d2.buffers;
using org.renleza.lib3d2.snapper;
using org.renleza.lib3d2.ui.tools;
using org.renleza.math;
using org.renleza.ui.hid;

namespace com.procedural.ceshape.mouse
{
    /// <summary>
    /// Rectangle drawing tool built on the shared drawing-tool base; its state moves through the
    /// point indices 0, 1 and 2 and then back to 0 when the shape is created or the tool is reset.
    /// </summary>
    internal sealed class RectangleTool2 : AbstractDrawingTool
    {
        /// <summary>
        /// The two base-edge corners and the third point; the third is clamped onto the rectangle's
        /// last edge rather than taken as a free corner.
        /// </summary>
        private Vector3Df[] points;

        /// <summary>
        /// Snap results recorded for each point when it was placed; index 0 decides later whether
        /// the rectangle is drawn onto an existing face.
        /// </summary>
        private List[] snapResults;

        /// <summary>
        /// Index of the point under edit: 0 before any click, 1 while dragging out the base edge, 2
        /// while dragging out the width.
        /// </summary>
        private int idCurrentPoint;

        internal bool pointAdded;

        /// <summary>
        /// Render-node handle of the base-edge preview line; 0 means no node exists.
        /// </summary>
        private int line;

        /// <summary>
        /// Render-node handle of the translucent rectangle preview; 0 means no node exists, and the
        /// quad's vertices are also what placeLastPoint reads back.
        /// </summary>
        private int quad;

        /// <summary>
        /// Six preview lines: indices 0 to 3 are the rectangle sides in order, and 4 and 5 are long
        /// guide lines along the width direction.
        /// </summary>
        private int[] quadLines;

        /// <summary>
        /// Starts at point 0 with no preview nodes; the snap-result slots stay null until a point
        /// is placed.
        /// </summary>
        public RectangleTool2(Editor3DState est)
            : base(est)
        {
            this.points = new Vector3Df[3]
            {
                new Vector3Df(),
                new Vector3Df(),
                new Vector3Df()
            };
            this.snapResults = new ArrayList[3];
            this.idCurrentPoint = 0;
            this.pointAdded = false;
            this.line = 0;
            this.quad = 0;
            this.quadLines = new int[6];
        }

        /// <summary>
        /// Snaps at the cursor and deletes the first hit that is a buffer-geometry face, then edge,
        /// then vertex, in that order of preference; when something is deleted, move refreshes the
        /// snap and preview at the same cursor.
        /// </summary>
        public void delete(int cx, int cy, IToolOptions options)
        {
            Snapper snapper = this.est.getSnapper();
            snapper.snap((float)cx, (float)cy, this.snapTargets, options);
            IC3DIntersectableObject target = null;
            if (snapper.getSnapFace() is C3DBufferGeometry.Face)
            {
                target = snapper.getSnapFace();
            }
            else if (snapper.getSnapEdge() is C3DBufferGeometry.Edge)
            {
                target = snapper.getSnapEdge();
            }
            else if (snapper.getSnapVertex() is C3DBufferGeometry.Vertex)
            {
                target = snapper.getSnapVertex();
            }
            if (target != null)
            {
                est.deleteObjects(Collections.singletonList(target));
                move(cx, cy, options);
            }
        }

        /// <summary>
        /// Handles typed input. An active extrude handle gets all of it; three values set the
        /// current point directly; one value becomes a length constraint.
        /// </summary>
        public override bool execute(IToolOptions options, bool relative, bool angle, float[] args)
        {
            if (extrudeTool.isHandleSelected())
            {
                ((MultiHandleTool)extrudeTool).execute(options, relative, angle, args);
                return true;
            }
            // Absolute coordinates replace the current point; its snap result is cleared because
            // no snap produced it, and the point is then placed as though clicked.
            if (args.Length == 3)
            {
                Vector3Df[] targetPoints = points;
                int index = idCurrentPoint;
                Vector3Df.uk();
                targetPoints[index] = new Vector3Df(args[0], args[1], args[2]);
                snapResults[idCurrentPoint] = null;
                updateLinesAndQuad(options);
                extrudeTool.setHandleEnabled(false);
                placeNextPoint(options);
                moved = true;
                redrawScene();
                return true;
            }
            // A single length value must be a number and at least 0.01, and it applies only while
            // an edge or width is being dragged (points 1 and 2); otherwise false tells the caller
            // it was not used.
            if (args.Length != 1 || double.IsNaN(args[0]) || args[0] < 0.01f)
            {
                return false;
            }
            if (idCurrentPoint != 1 && idCurrentPoint != 2)
            {
                return false;
            }
            setLengthConstraint(args[0], options);
            est.redrawScene();
            return true;
        }

        /// <summary>
        /// Returns the tool to its first point: drops the snap, resets the drawing plane, replaces
        /// the length constraint, removes the preview nodes (updateLinesAndQuad sees index 0) and
        /// re-enables the extrude handle for hovering.
        /// </summary>
        protected internal override void reset(IToolOptions options)
        {
            est.getSnapper().unsnap();
            idCurrentPoint = 0;
            moved = false;
            dragged = false;
            drawingPlane.reset();
            // Uses the same fixed bit pattern as placeNextPoint when the point index changes.
            setLengthConstraint(BitConverter.Int32BitsToSingle(2143289344), options);
            updateLinesAndQuad(options);
            setupSnapper();
            extrudeTool.setHandleEnabled(true);
            extrudeTool.setHoveredObject(est.getSnapper(), options);
            base.reset(options);
        }

        /// <summary>
        /// After cycling handles, drag is called at the same cursor so the preview and the handle
        /// hover are refreshed at once.
        /// </summary>
        public void cyclePushPullHandles(IToolOptions options, int cx, int cy, bool forward)
        {
            extrudeTool.cyclePushPullHandles(options, cx, cy, forward);
            drag(cx, cy, options);
        }

        /// <summary>
        /// The click number is the current point index, so 0 means nothing has been placed yet.
        /// </summary>
        protected internal override int getClickNumber()
        {
            return idCurrentPoint;
        }

        /// <summary>
        /// Keeps the preview nodes in line with the point index: it first removes nodes that do not
        /// belong to the current stage, then creates missing ones, so at most one of line and
        /// quad-with-lines exists at a time.
        /// </summary>
        private void updateLinesAndQuadObjects()
        {
            // Leaving point 2 (after placement or reset) removes the quad and all six side and
            // guide lines, and zeroes their handles so they are created anew next time.
            if (idCurrentPoint != 2 && quad != 0)
            {
                est.getUIRoot().removeRenderNode(quad);
                est.dispose(quad, false);
                quad = 0;
                for (int i = 0; i < quadLines.Length; i++)
                {
                    est.getUIRoot().removeRenderNode(quadLines[i]);
                    est.dispose(quadLines[i], false);
                    quadLines[i] = 0;
                }
            }
            if (idCurrentPoint != 1 && line != 0)
            {
                est.getUIRoot().removeRenderNode(line);
                est.dispose(line, false);
                line = 0;
            }
            // The quad and its lines share the selection colour at 40 percent alpha; the single
            // base line below is drawn opaque.
            if (idCurrentPoint == 2 && quad == 0)
            {
                quad = est.createQuad(EnumSet.of(IToolCallback.Style.COL_SELECTION, IToolCallback.Style.SOLID, IToolCallback.Style.ALPHA40));
                est.getUIRoot().addRenderNode(quad);
                for (int i = 0; i < quadLines.Length; i++)
                {
                    quadLines[i] = est.createLine(EnumSet.of(IToolCallback.Style.COL_SELECTION, IToolCallback.Style.ALPHA40));
                    est.getUIRoot().addRenderNode(quadLines[i]);
                }
            }
            if (idCurrentPoint == 1 && line == 0)
            {
                line = est.createLine(EnumSet.of(IToolCallback.Style.COL_SELECTION));
                est.getUIRoot().addRenderNode(line);
            }
        }

        /// <summary>
        /// Accepts the current point unless it would give a degenerate shape, then moves to the
        /// next point, or creates the rectangle after the third point.
        /// </summary>
        private void placeNextPoint(IToolOptions options)
        {
            // Rejects a base edge shorter than 0.01, measured on the drawn line, which already
            // reflects any length constraint; the click is ignored and the index does not change.
            if (idCurrentPoint == 1)
            {
                Vector3Df start = est.getPoint(line, 0);
                Vector3Df end = est.getPoint(line, 1);
                if (end.distance(start) < 0.01f)
                {
                    return;
                }
            }
            else if (idCurrentPoint == 2)
            {
                Vector3Df[] corners = new Vector3Df[3]
                {
                    est.getPoint(quad, 0),
                    est.getPoint(quad, 1),
                    est.getPoint(quad, 2)
                };
                if (corners[0].distance(corners[1]) < 0.01f)
                {
                    return;
                }
                if (corners[1].distance(corners[2]) < 0.01f)
                {
                    return;
                }
            }
            // With three points, index 2 is the last one: the rectangle is committed, then
            // everything is reset.
            if (idCurrentPoint == points.Length - 1)
            {
                placeLastPoint();
                reset(options);
            }
            else
            {
                // The placed point and its snap results go to the drawing-plane heuristic before
                // the index advances, so the plane can follow the points already placed.
                drawingPlane.addNewPoint(idCurrentPoint, points[idCurrentPoint], snapResults[idCurrentPoint]);
                idCurrentPoint++;
                moved = false;
                dragged = false;
                // Starts the new point on the previous one, so the rubber-band edge begins at zero
                // length until the mouse moves.
                points[idCurrentPoint].set(points[idCurrentPoint - 1]);
                setLengthConstraint(BitConverter.Int32BitsToSingle(2143289344), options);
                setupSnapper();
            }
        }

        private void redrawScene()
        {
            est.redrawScene();
        }

        /// <summary>
        /// Refreshes the preview only when the base class reports that the constraint value
        /// actually changed.
        /// </summary>
        protected internal override bool setLengthConstraint(float l, IToolOptions options)
        {
            bool changed = base.setLengthConstraint(l, options);
            if (changed)
            {
                updateLinesAndQuad(options);
            }
            return changed;
        }

        /// <summary>
        /// Mouse-move handler: it snaps the cursor, updates the current point and preview, shows
        /// cursor info and redraws. It always returns true.
        /// </summary>
        public override bool move(int cx, int cy, IToolOptions options)
        {
            // While no point is placed, the extrude tool gets the move first; if it consumes it,
            // no drawing update happens.
            if (idCurrentPoint == 0 && extrudeTool.move(cx, cy, options))
            {
                return true;
            }
            // The extrude handle is usable only before the first click; after that it is disabled
            // so clicks place points.
            extrudeTool.setHandleEnabled(idCurrentPoint == 0);
            moved = true;
            Snapper snapper = est.getSnapper();
            snapper.findAdHocGuideCandidate(cx, cy, snapTargets, options);
            extrudeTool.setHandlePosition(snapper.getSnapPosition());
            if (getClickNumber() == 0)
            {
                // For the first point, the drawing plane is forced horizontal over terrain unless
                // the cursor snaps onto a buffer-geometry component.
                drawingPlane.forceHorizontalPlaneForTerrain(!(snapper.getSnapObject() is C3DBufferGeometry.Component));
            }
            updatePoint(cx, cy, options);
            updateLinesAndQuad(options);
            // Cursor info follows the live edge, either the base line or side 3 of the quad (from
            // the last corner back to the first point). It is skipped while a length constraint
            // fixes the size.
            if (!hasLengthConstraint() && idCurrentPoint > 0)
            {
                if (idCurrentPoint == 1)
                {
                    toolCursorInfo(line, dragged ? IToolCallback.ToolState.DRAG : IToolCallback.ToolState.MOVE);
                }
                else if (idCurrentPoint == 2)
                {
                    toolCursorInfo(quadLines[3], dragged ? IToolCallback.ToolState.DRAG : IToolCallback.ToolState.MOVE);
                }
            }
            if (idCurrentPoint == 0)
            {
                extrudeTool.setHoveredObject(snapper, options);
            }
            est.redrawScene();
            est.setCursor(com.procedural.ceui.tools.IToolCallback.Cursor.EDIT);
            return true;
        }

        /// <summary>
        /// Snaps at the cursor, asks the drawing plane for the position under it, and at the width
        /// stage replaces that position with a rectangle-aware one. The result is stored as the
        /// current point with its snap results.
        /// </summary>
        private void updatePoint(int x, int y, IToolOptions options)
        {
            Snapper snapper = est.getSnapper();
            snapper.snap((float)x, (float)y, snapTargets, options);
            DrawingPlaneHeuristic.PositionAndOffset position = drawingPlane.getPosition(x, y, est.getSnapper().getSnapPosition());
            if (idCurrentPoint == 2 && position.positionOnPlane != null)
            {
                // trySnapRectangle may call snap at the projected corner positions, so when it
                // finds nothing the cursor is snapped again to restore the cursor-based snap
                // state.
                Vector3Df snapped = trySnapRectangle(position.positionOnPlane, options);
                if (snapped == null)
                {
                    snapper.snap((float)x, (float)y, snapTargets, options);
                }
                // Clamps the width point so its projection stays over the base edge; a snapped
                // square or corner position takes precedence over the raw plane position.
                Vector3Df onLastEdge = computePositionOnLastEdge(points[0], points[1], snapped ?? position.positionOnPlane);
                // The terrain projection is recomputed from the clamped point so the projection
                // line matches the point actually used.
                if (position.positionOnTerrain != null)
                {
                    Vector3Df positionOnTerrain = DrawingPlaneHeuristic.calcTerrainProjectionFromRendercoords(est, onLastEdge);
                    position = new DrawingPlaneHeuristic.PositionAndOffset(onLastEdge, positionOnTerrain);
                }
                else
                {
                    position = new DrawingPlaneHeuristic.PositionAndOffset(onLastEdge, null);
                }
            }
            // A null plane position (no hit on the drawing plane) leaves the stored point and snap
            // results as they were; only the projection line is updated.
            if (position.positionOnPlane != null)
            {
                points[idCurrentPoint].set(position.positionOnPlane);
                snapResults[idCurrentPoint] = est.getSnapper().getSnapResults();
            }
            updateProjectionLine(position);
        }

        /// <summary>
        /// Objects must be created or removed before positions are written, because the position
        /// update writes to the node handles.
        /// </summary>
        private void updateLinesAndQuad(IToolOptions options)
        {
            updateLinesAndQuadObjects();
            updateLinesAndQuadPositions(options);
        }

        /// <summary>
        /// Rebuilds the snapper's feature list for the current point; the list replaces whatever
        /// features were active before.
        /// </summary>
        protected internal override void setupSnapper()
        {
            Snapper snapper = est.getSnapper();
            LinkedList features = new LinkedList();
            if (idCurrentPoint == 0)
            {
                snapper.createFeaturesOfAdHocGuides(features, null);
            }
            else if (idCurrentPoint == 1)
            {
                // For the second point, snap features come from the faces and edges hit by the
                // first point's snap, and from angle features at points[0] with an angle of PI/2.
                // Global axes through points[0] are added only when no face was found.
                Vector3Df planeNormal = drawingPlane.getPlaneNormal();
                List currentSnapResults = snapper.getSnapResults();
                Set facesForSnapFeatures = DrawingToolsUtils.getFacesForSnapFeatures(null, currentSnapResults, planeNormal);
                List edgesForSnapFeatures = DrawingToolsUtils.getEdgesForSnapFeatures(currentSnapResults);
                if (facesForSnapFeatures.isEmpty())
                {
                    Snapper.addGlobalAxes(features, points[0], est);
                }
                DrawingToolsUtils.createFeaturesForSnapper(est, features, facesForSnapFeatures, edgesForSnapFeatures, planeNormal, points[0], points[0], Math.PI / 2.0);
                snapper.createFeaturesOfAdHocGuides(features, points[0]);
            }
            else if (idCurrentPoint == 2)
            {
                snapper.createFeaturesOfAdHocGuides(features, null);
            }
            snapper.setSnapFeatures(features);
        }

        /// <summary>
        /// Writes the preview geometry for the current stage. Edges use the constraint colour while
        /// a length constraint is active.
        /// </summary>
        private void updateLinesAndQuadPositions(IToolOptions options)
        {
            IToolCallback.Style style = (!hasLengthConstraint()) ? IToolCallback.Style.COL_SELECTION : IToolCallback.Style.COL_CONSTRAINT;
            if (idCurrentPoint == 1)
            {
                // endPoint is the same object as points[1], so applying the constraint here also
                // rewrites the stored second point to the constrained length along its current
                // direction.
                Vector3Df endPoint = points[1];
                if (hasLengthConstraint())
                {
                    Vector3Df direction = points[1].sub(points[0]);
                    endPoint.set(points[0]).addEq(direction.toLength(lengthConstraint));
                }
                est.setPoints(line, new Vector3Df[]
                {
                    points[0],
                    endPoint
                });
                est.setStyle(line, style);
            }
            // The two remaining corners come from the width point's offset perpendicular to the
            // base edge; a length constraint then sets both width sides to the constraint length.
            if (idCurrentPoint == 2)
            {
                Vector3Df baseEdge = points[1].sub(points[0]);
                Vector3Df corner2 = new Vector3Df();
                Vector3Df corner3 = new Vector3Df();
                computeLastCornersOfRectangle(points[0], points[1], points[2], corner2, corner3);
                if (hasLengthConstraint())
                {
                    Vector3Df side1 = corner2.sub(points[1]);
                    corner2.set(points[1]).addEq(side1.toLength(lengthConstraint));
                    Vector3Df side3 = corner3.sub(points[0]);
                    corner3.set(points[0]).addEq(side3.toLength(lengthConstraint));
                }
                est.setPoints(quad, new Vector3Df[]
                {
                    points[0],
                    points[1],
                    corner2,
                    corner3
                });
                est.setPoints(quadLines[0], new Vector3Df[]
                {
                    points[0],
                    points[1]
                });
                est.setPoints(quadLines[1], new Vector3Df[]
                {
                    points[1],
                    corner2
                });
                est.setPoints(quadLines[2], new Vector3Df[]
                {
                    corner2,
                    corner3
                });
                est.setPoints(quadLines[3], new Vector3Df[]
                {
                    corner3,
                    points[0]
                });
                // Guide lines run three base-edge lengths along the width direction, backwards
                // from points[1] and forwards from corner2; with a base edge of 2 each guide is 6
                // long.
                Vector3Df sideDirection = corner2.sub(points[1]).normalize();
                float value = 3f * baseEdge.length();
                est.setPoints(quadLines[4], new Vector3Df[]
                {
                    points[1],
                    points[1].sub(sideDirection.mul(value))
                });
                est.setPoints(quadLines[5], new Vector3Df[]
                {
                    corner2,
                    corner2.add(sideDirection.mul(value))
                });
                // When the drawn corner is close enough to the square position, the base edge and
                // the adjacent side are highlighted to show the square snap.
                if (trySnapToSquare(points[2], corner2, options) != null)
                {
                    est.setStyle(quadLines[0], IToolCallback.Style.COL_HIGHLIGHT);
                    est.setStyle(quadLines[1], IToolCallback.Style.COL_HIGHLIGHT);
                }
                else
                {
                    est.setStyle(quadLines[0], IToolCallback.Style.COL_SELECTION);
                    est.setStyle(quadLines[1], style);
                }
            }
        }

        /// <summary>
        /// Writes the last two corners into c2 and c3. With unit edge direction d and v = p2 - c0,
        /// (d × v) × d equals v - (v·d)d, the part of v perpendicular to the edge. Example: c0
        /// (0,0,0), c1 (2,0,0), p2 (1,3,0) give an offset of (0,3,0), so c2 = (2,3,0) and c3 =
        /// (0,3,0).
        /// </summary>
        private static void computeLastCornersOfRectangle(Vector3Df c0, Vector3Df c1, Vector3Df p2, Vector3Df c2, Vector3Df c3)
        {
            Vector3Df edge = c1.sub(c0);
            Vector3Df edgeDirection = edge.toLengthCopy(1f);
            Vector3Df toPoint = p2.sub(c0);
            Vector3Df offset = edgeDirection.cross(toPoint).cross(edgeDirection);
            c2.set(c1.add(offset));
            c3.set(c0.add(offset));
        }

        /// <summary>
        /// Returns the square corner when c2 lies within 14 viewport units (converted to render
        /// scale at that corner) of it; otherwise it returns null. The alternative option turns
        /// this off when the snap targets allow disabling.
        /// </summary>
        private Vector3Df trySnapToSquare(Vector3Df p, Vector3Df c2, IToolOptions options)
        {
            if (snapTargets.isDisableAllowed() && options.isAlternative())
            {
                return null;
            }
            Vector3Df squareCorner = computePotentialSquareCorner(points[0], points[1], p);
            if (c2.distance(squareCorner) < est.mapViewportToRenderScale(squareCorner, 14f))
            {
                return squareCorner;
            }
            return null;
        }

        /// <summary>
        /// Same perpendicular offset as computeLastCornersOfRectangle, scaled to the base-edge
        /// length. Example: c0 (0,0,0), c1 (2,0,0), p2 (1,3,0) give (2,2,0).
        /// </summary>
        private static Vector3Df computePotentialSquareCorner(Vector3Df c0, Vector3Df c1, Vector3Df p2)
        {
            Vector3Df edge = c1.sub(c0);
            float edgeLength = edge.length();
            Vector3Df edgeDirection = edge.toLengthCopy(1f);
            Vector3Df toPoint = p2.sub(c0);
            Vector3Df offset = edgeDirection.cross(toPoint).cross(edgeDirection);
            return c1.add(offset.toLengthCopy(edgeLength), null);
        }

        /// <summary>
        /// Snaps at the screen position of a rectangle corner. If the first snap result without a
        /// vertex is an edge, the edge segment is intersected with the plane given by the base-edge
        /// direction and oppCorner. A hit within 14 viewport units of the corner becomes the snap
        /// position of every result and is returned; in all other cases null is returned.
        /// </summary>
        private Vector3Df trySnapCorner(Vector3Df corner, Vector3Df oppCorner, IToolOptions options)
        {
            Snapper snapper = est.getSnapper();
            Vector3Df cornerOnViewport = est.taldaFenViewport(corner);
            bool isSnapped = snapper.snap(cornerOnViewport.x(), cornerOnViewport.y(), snapTargets, options);
            if (isSnapped)
            {
                IC3DIntersectableObject snapObject = null;
                Iterator results = snapper.getSnapResults().iterator();
                while (results.hasNext())
                {
                    SnapResult snapResult = (SnapResult)results.next();
                    if (snapResult.getSnapVertex() == null)
                    {
                        snapObject = snapResult.getSnapObject();
                        break;
                    }
                }
                if (snapObject is C3DBufferGeometry.Edge)
                {
                    C3DBufferGeometry.Edge edge = (C3DBufferGeometry.Edge)snapObject;
                    Vector3Df direction = points[1].sub(points[0]).normalize();
                    IntersectionUtilities.SegmentPlane3DResult segmentPlane = IntersectionUtilities.segmentPlane(edge.getVertex(0).getPosition(null), edge.getVertex(1).getPosition(null), direction, oppCorner, null);
                    if (segmentPlane.type == IntersectionUtilities.SegmentPlane3DResult.Type.INTERSECTING)
                    {
                        Vector3Df intersectionOnViewport = est.taldaFenViewport(segmentPlane.point);
                        float distance = new Vector2Df((float)(intersectionOnViewport.x() - cornerOnViewport.x()), (float)(intersectionOnViewport.y() - cornerOnViewport.y())).length();
                        if (distance < 14f)
                        {
                            Iterator resultsToUpdate = snapper.getSnapResults().iterator();
                            while (resultsToUpdate.hasNext())
                            {
                                SnapResult snapResult = (SnapResult)resultsToUpdate.next();
                                snapResult.setSnapPosition(segmentPlane.point);
                            }
                            snapper.updateEdgeUIHack(segmentPlane.point, edge.getDirection(null));
                            return segmentPlane.point;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Tries the square snap first, then snapping the corner next to points[1], then the corner
        /// next to points[0]; the first non-null result wins.
        /// </summary>
        private Vector3Df trySnapRectangle(Vector3Df p, IToolOptions options)
        {
            Vector3Df c = new Vector3Df();
            Vector3Df c2 = new Vector3Df();
            computeLastCornersOfRectangle(points[0], points[1], p, c, c2);
            return trySnapToSquare(p, c, options) ?? trySnapCorner(c, points[1], options) ?? trySnapCorner(c2, points[0], options);
        }

        /// <summary>
        /// Keeps p2 when its projection falls on the base edge (0 &lt;= t &lt;= 1, t being the
        /// fraction of the edge length). Otherwise it moves p2 to the perpendicular offset from the
        /// nearer endpoint. Example: c0 (0,0,0), c1 (2,0,0), p2 (-1,3,0) give t = -0.5 and the
        /// result (0,3,0).
        /// </summary>
        private static Vector3Df computePositionOnLastEdge(Vector3Df c0, Vector3Df c1, Vector3Df p2)
        {
            Vector3Df edge = c1.sub(c0);
            float edgeLength = edge.length();
            Vector3Df edgeDirection = edge.toLengthCopy(1f);
            Vector3Df toPoint = p2.sub(c0);
            float t = (float)(toPoint.dot(edgeDirection) / edgeLength);
            if (t < 0f)
            {
                Vector3Df offset = edgeDirection.cross(toPoint).cross(edgeDirection);
                return c0.add(offset);
            }
            if (t > 1f)
            {
                Vector3Df offset = edgeDirection.cross(toPoint).cross(edgeDirection);
                return c1.add(offset);
            }
            return p2;
        }

        /// <summary>
        /// Builds the final rectangle from the quad's displayed corners, so length constraints
        /// already applied to the preview are included. It then commits the shape and merges it
        /// with the geometry snapped by the first point.
        /// </summary>
        private void placeLastPoint()
        {
            Vector3Df[] corners = new Vector3Df[4]
            {
                est.getPoint(quad, 0),
                est.getPoint(quad, 1),
                est.getPoint(quad, 2),
                est.getPoint(quad, 3)
            };
            C3DBufferGeometry.Face firstSnappedFace = Snapper.getFirstSnappedFace(snapResults[0]);
            int materialIndex = -1;
            float[] texcoords = null;
            // When the first point snapped onto a face whose container has more than one vertex
            // attribute, each corner takes texture coordinates interpolated from that face (two
            // per corner, eight in all), and the face's material index is looked up.
            if (firstSnappedFace != null && firstSnappedFace.getContainer().getVertexAttr().Length > 1)
            {
                texcoords = new float[8];
                for (int i = 0; i < 4; i++)
                {
                    Vector3Df texcoord = firstSnappedFace.interpolateTexcoord(corners[i]);
                    texcoords[i * 2] = texcoord.c[0];
                    texcoords[i * 2 + 1] = texcoord.c[1];
                }
                materialIndex = C3DMaterialUtilities.getMaterialIndex(firstSnappedFace.getContainer().getFaces()[1], firstSnappedFace.getIndex());
            }
            // Flattens the four corners into x, y, z triples, twelve floats in all.
            float[] vertices = new float[corners.Length * 3];
            for (int j = 0; j < corners.Length; j++)
            {
                vertices[j * 3] = corners[j].c[0];
                vertices[j * 3 + 1] = corners[j].c[1];
                vertices[j * 3 + 2] = corners[j].c[2];
            }
            SnapResult firstSnapResult = ((snapResults[0] != null && !snapResults[0].isEmpty()) ? ((SnapResult)snapResults[0].get(0)) : null);
            IShape snappedGeometry = Snapper.getSnappedGeometry(firstSnapResult);
            bool isInsideFace = false;
            // A rectangle lying inside the snapped face is later turned into a hole; otherwise it
            // is combined as a separate face.
            if (firstSnappedFace != null)
            {
                ArrayList polyline = new ArrayList();
                polyline.addAll(Arrays.asList(corners));
                isInsideFace = DrawingToolsUtils.isPolylineInsideFaceCapped(polyline, firstSnappedFace, false);
            }
            est.setUndoMark();
            // The shape gets the snapped face's texture coordinates and, when a material index was
            // found, its material; otherwise only the vertices are used.
            CreateShapeState createShapeState = ((texcoords != null) ? new CreateShapeState(est, vertices, texcoords, (materialIndex >= 0) ? firstSnappedFace.getContainer().getMaterials()[materialIndex] : null) : new CreateShapeState(est, vertices));
            est.commit(createShapeState);
            // Closes the polygon and orients its normal towards the negated view vector at the
            // first vertex. It also combines the polygon with the snapped geometry, and the last
            // flag is cleared when the rectangle will become a hole.
            ClosePolygonAlignNormalsCombineState closePolygonAlignNormalsCombineState = new ClosePolygonAlignNormalsCombineState(est, createShapeState.getGeometry(), est.getNegatedViewVectorRelative(createShapeState.getGeometry().getVertexPosition(0, null).c), snappedGeometry, true, !isInsideFace);
            est.commit(closePolygonAlignNormalsCombineState);
            if (isInsideFace && firstSnappedFace != null)
            {
                est.commit(new SetHoleState(closePolygonAlignNormalsCombineState.getNewGeometry(), closePolygonAlignNormalsCombineState.getNewFaceIndex(snappedGeometry, firstSnappedFace.getIndex()), closePolygonAlignNormalsCombineState.getNewFaceIndex(createShapeState.getGeometry(), 0), true));
            }
            // A free-standing rectangle with no snapped face gets the editor's current material on
            // its new face.
            if (firstSnappedFace == null)
            {
                est.material.applyMaterial(closePolygonAlignNormalsCombineState.getNewGeometry().getFace(closePolygonAlignNormalsCombineState.getNewFaceIndex(createShapeState.getGeometry(), 0)));
            }
            est.convertToComposite();
        }

        /// <summary>
        /// The extrude tool sees every drag first. Without a selected handle, movement beyond 10
        /// units from the press position marks a real drag, which end later treats as placing a
        /// point.
        /// </summary>
        public override void drag(int cx, int cy, IToolOptions options)
        {
            extrudeTool.drag(cx, cy, options);
            if (!extrudeTool.isHandleSelected())
            {
                Vector2Df mousePos = new Vector2Df((float)cx, (float)cy);
                dragged = (dragMousePos != null) && mousePos.distance(dragMousePos) > 10f;
                move(cx, cy, options);
            }
        }

        /// <summary>
        /// Press handler: it requires a prior move so a valid snapped position exists. It records
        /// the press position for drag detection and then either starts an extrude or places the
        /// point.
        /// </summary>
        public override bool begin(int cx, int cy, IToolOptions options)
        {
            if (!moved)
            {
                return false;
            }
            dragMousePos = new Vector2Df((float)cx, (float)cy);
            if (idCurrentPoint == 0 && extrudeTool.begin(cx, cy, options))
            {
                est.getSnapper().unsnap();
                return true;
            }
            // In 3D input mode without a length constraint, the option's xyz coordinates are
            // placed through execute instead of the snapped position.
            if (options.is3D() && !hasLengthConstraint())
            {
                return execute(options, relative: false, angle: false, options.xyz());
            }
            extrudeTool.setHandleEnabled(false);
            placeNextPoint(options);
            return true;
        }

        /// <summary>
        /// Release handler: it finishes an extrude drag and rebuilds the snap features, then places
        /// the current point when the press turned into a drag after at least one point was placed.
        /// </summary>
        public override void end(int cx, int cy, IToolOptions options)
        {
            if (extrudeTool.isHandleSelected())
            {
                extrudeTool.end(cx, cy, options);
                setupSnapper();
            }
            if (idCurrentPoint > 1)
            {
                est.toolCursorInfo(points[0], Vector3Df.NaN, 0f, IToolCallback.ToolState.END);
            }
            if (moved && dragged && idCurrentPoint > 0)
            {
                placeNextPoint(options);
            }
        }
    }
}
