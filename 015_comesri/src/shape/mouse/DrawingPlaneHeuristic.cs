/*
 * Keeps a drawing plane, as a normal plus an offset, fitted to the first up to three points a tool
 * places, and maps cursor coordinates onto that plane or the terrain. Points arrive through
 * AddNewPoint or NewPointAdded together with their snap results. The first point takes its normal
 * from snapped geometry or points up, a snapped second point may tilt the plane so it contains the
 * segment between the two points, and three snapped points set the normal of their triangle.
 * GetPosition runs on each cursor move and uses the ForceHorizontalPlaneForTerrain flag to choose
 * between snapped, planar and terrain positions. The shared pointCount means Reset must run
 * between shapes; the constructor calls it.
 */
using System;
using System.Collections.Generic;
using com.esri.lib3d;
using com.esri.lib3d.buffers;
using com.esri.lib3d.snapper;
using com.esri.lib3d.ui;
using com.esri.math;
using com.esri.tool.impl;
using com.esri.util;

namespace com.esri.shape.mouse
{
    /// <summary>
    /// This class implements a heuristic (API) to guess up to three points for
    /// the drawing plane and to calculate the current position on this plane.
    /// To change the API, the case of existing guides has to be heuristically solved, too.
    /// </summary>
    sealed class DrawingPlaneHeuristic
    {
        /// <summary>
        /// Set to up by Reset. Some paths modify it in place and others replace the instance, so a
        /// reference from PlaneNormal may not track later changes.
        /// </summary>
        private Vector3Df planeNormal = new Vector3Df();
        /// <summary>
        /// Offset used by NewPointAdded, SetInitialPlane and TaldaFenPlane, always written as -n·p
        /// for a chosen point p. The PlaneDistance property does not read it.
        /// </summary>
        private float planeDistance = 0f;
        private IList<SnapResult> firstSnapResults = new List<SnapResult>();
        /// <summary>
        /// When true, GetPositionOnPlane uses est.TaldaFenTerrain instead of the plane; only
        /// SetInitialPlane and Reset change it.
        /// </summary>
        private bool taldaFenTerrain = false;
        /// <summary>
        /// Number of recorded points, shared by both entry methods; each stops recording after
        /// three.
        /// </summary>
        private int pointCount = 0;
        /// <summary>
        /// One entry per NewPointAdded call, null when the first snap result has no position.
        /// </summary>
        private IList<Vector3Df> snappedPositions;
        /// <summary>
        /// Filled by AddNewPoint and indexed by point id; the snapped position is stored in
        /// preference to the given point.
        /// </summary>
        private Vector3Df[] pointPositions = null;
        private bool[] pointSnapped = null;
        /// <summary>
        /// Starts true and is not touched by Reset; CircleTool sets it on each move at its first
        /// stage.
        /// </summary>
        private bool forceHorizontalPlaneForTerrain = true;
        /// <summary>
        /// Tried in order, up then down, by CalcTerrainProjectionFromRendercoords.
        /// </summary>
        private static readonly Vector3Df[] UP_DOWN_DIR = new[] { Vector3Df.C_Y, Vector3Df.C_NY };
        private readonly Editor3DState est;
        /// <summary>
        /// Last successful plane hit, returned when the cursor ray misses so the position does not
        /// jump.
        /// </summary>
        private readonly Vector3Df lastPointOnPlane = new Vector3Df();
        /// <summary>
        /// Static, so it is shared by all instances; AddNewPoint falls back to it when given no
        /// point.
        /// </summary>
        private static readonly Vector3Df lastTerrainMap = new Vector3Df();

        internal DrawingPlaneHeuristic(Editor3DState est)
        {
            this.est = est;
            Reset();
        }

        internal Vector3Df PlaneNormal => planeNormal;

        /// <summary>
        /// resets this drawing plane heuristic
        /// </summary>
        internal void Reset()
        {
            pointCount = 0;
            pointPositions = new Vector3Df[3];
            pointSnapped = new bool[3];
            taldaFenTerrain = false;
            planeNormal = new Vector3Df(0f, 1f, 0f);
            planeDistance = 0f;
            snappedPositions = new List<Vector3Df>();
            firstSnapResults.Clear();
        }

        /// <summary>
        /// Gets the position of the cursor on the specific drawing plane
        /// </summary>
        internal Vector3Df GetPositionOnPlane(float cx, float cy)
        {
            // Terrain mode returns the terrain hit directly; the plane path falls back to the last
            // hit.
            return taldaFenTerrain ? est.TaldaFenTerrain((int)cx, (int)cy, false) : TaldaFenPlane(cx, cy);
        }

        /// <summary>
        /// Plane bookkeeping for callers that pass screen coordinates. It does nothing for tools
        /// that are not edit tools, and nothing after the third point. snapResults must be non-null
        /// because its Count is read.
        /// </summary>
        internal void NewPointAdded(bool isAbstractEditTool, float cx, float cy, IList<SnapResult> snapResults, Vector3Df previousPoint, bool forcePointPosition)
        {
            if (!isAbstractEditTool) return;

            SnapResult primeSnapResult = null;
            if (snapResults.Count > 0)
                primeSnapResult = snapResults[0];

            if (pointCount > 2) return;

            if (primeSnapResult != null && primeSnapResult.SnapPosition != null)
                snappedPositions.Add(new Vector3Df(primeSnapResult.SnapPosition));
            else
                snappedPositions.Add(null);

            if (pointCount == 0)
            {
                // At the first point, horizontal forcing from forcePointPosition takes the
                // previous point's height, and terrain is ignored in the unsnapped case.
                firstSnapResults = new List<SnapResult>(snapResults);
                Vector3Df terrainPos = est.CalculateTerrainCursor(cx, cy);
                float defaultY = est.DefaultHeight;
                if (forcePointPosition) defaultY = previousPoint.c[1];
                if (primeSnapResult != null)
                    SetInitialPlane(primeSnapResult.SnapFaceComponent, primeSnapResult.SnapEdgeComponent, primeSnapResult.SnapVertexComponent,
                                    primeSnapResult.SnapPosition, terrainPos, defaultY);
                else
                    SetInitialPlane(null, null, null, null, forcePointPosition ? null : terrainPos, defaultY);
            }
            else if (pointCount == 1)
            {
                // A second point can tilt the plane only when it is snapped and terrain mode is
                // off. The old plane is saved so any failure restores it.
                if (!taldaFenTerrain && (primeSnapResult != null && primeSnapResult.SnapPosition != null))
                {
                    float oldDistance = planeDistance;
                    Vector3Df oldNormal = new Vector3Df(planeNormal);
                    ISet<C3DBufferGeometry.Face> faces = CESnapper.GetAllIndirectlySnappedFaces(snapResults);
                    C3DBufferGeometry.Face face = null;
                    // Takes the first face the set enumerates.
                    foreach (C3DBufferGeometry.Face f in faces)
                    {
                        face = f;
                        break;
                    }
                    if (SetInitialPlane(face, primeSnapResult.SnapEdgeComponent, primeSnapResult.SnapVertexComponent,
                                        primeSnapResult.SnapPosition, null, 0f))
                    {
                        Vector3Df dirToPlanePt = primeSnapResult.SnapPosition.Sub(previousPoint).Normalize();
                        C3DBufferGeometry.Edge edge = primeSnapResult.SnapEdgeComponent;
                        // A face shared with the first point supplies its own normal. With an
                        // edge, the normal is perpendicular to both the point-to-point direction
                        // and the edge. Otherwise the double cross keeps the direction inside the
                        // plane: with n = (0,1,0) and direction (1,0,0), (d × n) × d = (0,1,0), so
                        // n is kept.
                        if ((face != null) && CESnapper.GetAllIndirectlySnappedFaces(firstSnapResults).Contains(face))
                            planeNormal = face.Normal;
                        else if (edge != null)
                        {
                            Vector3Df v0 = edge.GetVertex(0).Position;
                            Vector3Df v1 = edge.GetVertex(1).Position;
                            planeNormal = dirToPlanePt.Cross(v0.Sub(v1).Normalize(), null).Normalize();
                        }
                        else
                            planeNormal = dirToPlanePt.Cross(planeNormal, null).Cross(dirToPlanePt, null).Normalize();

                        // The plane is made to pass through the second snap position.
                        planeDistance = -planeNormal.Dot(primeSnapResult.SnapPosition);

                        // A degenerate cross product, such as an edge parallel to the direction,
                        // restores the saved plane.
                        if (planeNormal.Length == 0)
                        {
                            planeNormal = oldNormal;
                            planeDistance = oldDistance;
                        }
                    }
                    else
                    {
                        planeNormal = oldNormal;
                        planeDistance = oldDistance;
                    }
                }
            }
            else if (pointCount == 2)
            {
                // Only three snapped positions define a new plane, with its normal from the two
                // edges at the middle point. For (1,0,0), (0,0,0), (0,0,1) the result is (0,-1,0);
                // collinear points leave the plane unchanged.
                if ((snappedPositions.Count == 3) && (snappedPositions[0] != null) &&
                    (snappedPositions[1] != null) && (snappedPositions[2] != null))
                {
                    Vector3Df v0 = snappedPositions[0].Sub(snappedPositions[1]).Normalize();
                    Vector3Df v1 = snappedPositions[2].Sub(snappedPositions[1]).Normalize();
                    Vector3Df v2 = v0.Cross(v1, null);
                    if (v2.Length > 0f)
                    {
                        planeNormal = v2.Normalize();
                        planeDistance = -planeNormal.Dot(snappedPositions[0]);
                    }
                }
            }

            pointCount++;
        }

        private Vector3Df TaldaFenPlane(float x, float y)
        {
            // A miss keeps the last hit and switches the cursor to selection to signal that no
            // plane point is under it.
            Vector3Df cur = est.TaldaFenRenderCoordinatesPlanar(x, y, planeNormal, planeDistance);
            if (cur != null)
            {
                lastPointOnPlane.Set(cur);
                est.Cursor = ToolCursor.EDIT;
            }
            else
                est.Cursor = ToolCursor.SELECTION;
            return lastPointOnPlane;
        }

        /// <summary>
        /// Sets the plane parameters to mimimize the distance to the snapped position.
        /// </summary>
        private bool SetInitialPlane(C3DBufferGeometry.Face snappedFace, C3DBufferGeometry.Edge snappedEdge, C3DBufferGeometry.Vertex snappedVertex,
                                     Vector3Df snappedPosition, Vector3Df terrainPos, float defaultY)
        {
            planeNormal.Set(Vector3Df.C_Y);
            Vector3Df snapPos;
            if (terrainPos != null && snappedPosition == null)
            {
                snapPos = new Vector3Df(terrainPos);
                planeDistance = -snapPos.c[1];
                taldaFenTerrain = true;
                return false;
            }
            if (snappedPosition != null)
                snapPos = new Vector3Df(snappedPosition);
            else
            {
                planeDistance = -defaultY;
                taldaFenTerrain = false;
                return false;
            }
            planeDistance = -snapPos.c[1];
            if (terrainPos != null)
            {
                Vector3Df snapTerrain = CalcTerrainCursorFromRendercoords(snappedPosition);
                // A snap within 0.5 of the terrain under the same screen position switches to
                // terrain mode.
                if (snapTerrain != null && snapTerrain.Distance(snappedPosition) < 0.5f)
                {
                    taldaFenTerrain = true;
                    return false;
                }
                if (snappedEdge != null)
                {
                    Vector3Df p1 = CalcTerrainCursorFromRendercoords(snappedEdge.GetVertex(0).Position);
                    Vector3Df p2 = CalcTerrainCursorFromRendercoords(snappedEdge.GetVertex(1).Position);
                    // Endpoint tolerance is a fifth of the edge length: a 10-unit edge counts as
                    // lying on terrain if either endpoint is within 2 of its terrain point.
                    float edgeLen = snappedEdge.GetVertex(1).Position.Distance(snappedEdge.GetVertex(0).Position) * 0.2f;
                    if ((p1 != null && snappedEdge.GetVertex(0).Position.Distance(p1) < edgeLen)
                        || (p2 != null && snappedEdge.GetVertex(1).Position.Distance(p2) < edgeLen))
                    {
                        taldaFenTerrain = true;
                        return false;
                    }
                }
            }

            C3DBufferGeometry geometry = null;
            int index;
            if (snappedFace != null)
            {
                geometry = snappedFace.Geometry;
                index = snappedFace.Index;
            }
            else
            {
                // Edge and vertex snaps use the first adjacent face; when both are present, the
                // vertex's geometry wins.
                index = CESnapper.GetFirstFaceIdx(snappedEdge, snappedVertex);
                if (snappedEdge != null) geometry = snappedEdge.Geometry;
                if (snappedVertex != null) geometry = snappedVertex.Geometry;
            }

            if (geometry != null && index >= 0)
            {
                // Normals are stored three floats per face, so face 2 reads normals[6..8]. A zero
                // normal leaves the horizontal plane in place and returns false.
                float[] normals = geometry.Normals;
                if ((normals[3 * index + 0] == 0) && (normals[3 * index + 1] == 0) && (normals[3 * index + 2] == 0))
                    return false;

                planeNormal.Set(ArrayUtilities.CopyOfRange(normals, 3 * index + 0, 3 * index + 3));
                planeDistance = -planeNormal.Dot(snapPos);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the terrain point under the same screen position as pt, by projecting pt to the
        /// viewport first.
        /// </summary>
        private Vector3Df CalcTerrainCursorFromRendercoords(Vector3Df pt)
        {
            Vector3Df vp = est.TaldaFenViewport(pt);
            return est.CalculateTerrainCursor(vp.c[0], vp.c[1]);
        }

        /// <summary>
        /// Casts a vertical ray up, then down, from pt and returns the first terrain hit, or null
        /// if neither ray hits.
        /// </summary>
        internal static Vector3Df CalcTerrainProjectionFromRendercoords(Editor3DState est, Vector3Df pt)
        {
            foreach (Vector3Df upOrDownDir in UP_DOWN_DIR)
            {
                var iit = new C3DIntersectionInfo();
                est.CalculateTerrainIntersection(pt, upOrDownDir, false, false, iit);
                if (iit.pos != null)
                    return iit.pos;
            }

            return null;
        }

        /// <summary>
        /// A snapped position is used as is, or projected onto the plane when forcing is on and a
        /// point exists; the terrain under it is attached when forcing is on. An unsnapped cursor
        /// hits the plane only when forcing is off and the first point was snapped. Otherwise the
        /// terrain hit is used, projected onto the plane once a point exists under forcing.
        /// </summary>
        internal PositionAndOffset GetPosition(float x, float y, Vector3Df snapPos)
        {
            Vector3Df pos;
            if (snapPos != null)
            {
                pos = forceHorizontalPlaneForTerrain && pointCount > 0 ? CalcDrawingPlaneProjectionFromRendercoords(snapPos) : snapPos;
                Vector3Df posOnTerrain = forceHorizontalPlaneForTerrain ? CalcTerrainProjectionFromRendercoords(est, pos) : null;
                return new PositionAndOffset(pos, posOnTerrain);
            }

            if (!forceHorizontalPlaneForTerrain && pointCount > 0 && pointSnapped[0])
            {
                Vector3Df onPlane = est.TaldaFenRenderCoordinatesPlanar(x, y, PlaneNormal, -PlaneDistance);
                if (onPlane != null) lastPointOnPlane.Set(onPlane);
                return new PositionAndOffset(lastPointOnPlane, null);
            }

            pos = est.TaldaFenTerrain((int)x, (int)y, false);
            return new PositionAndOffset(forceHorizontalPlaneForTerrain && pointCount > 0 ? CalcDrawingPlaneProjectionFromRendercoords(pos) : pos,
                                         forceHorizontalPlaneForTerrain ? pos : null);
        }

        internal static Vector3Df LastTerrainMap => lastTerrainMap;

        /// <summary>
        /// Main entry used by CircleTool. Ids of 3 or more are ignored, and an id other than
        /// pointCount logs a warning and records nothing, so the count does not advance. Only the
        /// normal is updated here; the offset comes from PlaneDistance.
        /// </summary>
        internal void AddNewPoint(int id, Vector3Df point, IList<SnapResult> snapResults)
        {
            if (id >= 3) return;

            if (id != pointCount)
            {
                est.Warning("Problem with the drawing plane heuristic");
                return;
            }

            SnapResult firstSnapResult = (snapResults != null) && (snapResults.Count > 0) ? snapResults[0] : null;
            if ((firstSnapResult != null) && (firstSnapResult.SnapPosition != null))
            {
                pointPositions[pointCount] = firstSnapResult.SnapPosition.Clone();
                pointSnapped[pointCount] = true;
            }
            else
            {
                pointPositions[pointCount] = point != null ? point.Clone() : LastTerrainMap.Clone();
                pointSnapped[pointCount] = false;
            }

            if (pointCount == 0)
            {
                if (snapResults != null)
                    firstSnapResults = new List<SnapResult>(snapResults);
                // The first point resets the normal to up and replaces it with the snapped
                // geometry's normal when one is found.
                planeNormal.Set(Vector3Df.C_Y);
                if (pointSnapped[0])
                {
                    float[] n = FindNormalFromSnap(firstSnapResult);
                    if (n != null)
                        planeNormal.Set(n);
                }
            }
            else if (pointCount == 1)
            {
                if (pointSnapped[1] && firstSnapResult != null)
                {
                    // A face found through the second point's snap results is wrapped as a face
                    // snap, so its normal is preferred over the edge or vertex snapped directly.
                    Optional<C3DBufferGeometry.Face> optFace = new Optional<C3DBufferGeometry.Face>(CESnapper.GetAllIndirectlySnappedFaces(snapResults));
                    SnapResult newFirstSnapResult = firstSnapResult;
                    if (optFace.IsPresent)
                        newFirstSnapResult = new SnapResult(optFace.Value, SnapResult.SnapType.FACE) { SnapPosition = pointPositions[1] };
                    float[] n = FindNormalFromSnap(newFirstSnapResult);
                    if (n != null)
                    {
                        Vector3Df snapNormal = new Vector3Df(n);
                        Vector3Df dirToPlanePt = pointPositions[1].Sub(pointPositions[0]).Normalize();
                        C3DBufferGeometry.Edge edge = firstSnapResult.SnapEdgeComponent;
                        // The normal is chosen by the same shared-face, edge, or double-cross
                        // cases as in NewPointAdded; a zero result keeps the current normal.
                        if (optFace.IsPresent && CESnapper.GetAllIndirectlySnappedFaces(firstSnapResults).Contains(optFace.Value))
                            snapNormal = optFace.Value.Normal;
                        else if (edge != null)
                        {
                            Vector3Df v0 = edge.GetVertex(0).Position;
                            Vector3Df v1 = edge.GetVertex(1).Position;
                            snapNormal = dirToPlanePt.Cross(v0.Sub(v1).Normalize(), null);
                        }
                        else
                            snapNormal = dirToPlanePt.Cross(snapNormal, null).Cross(dirToPlanePt, null);
                        if (snapNormal.Length > 0)
                            planeNormal = snapNormal.Normalize();
                    }
                }
            }
            else if (pointCount == 2)
            {
                // All three points must be snapped; the normal comes from the edges at the middle
                // point, and collinear points are ignored.
                if (pointSnapped[0] && pointSnapped[1] && pointSnapped[2])
                {
                    Vector3Df v0 = pointPositions[0].Sub(pointPositions[1]).Normalize();
                    Vector3Df v1 = pointPositions[2].Sub(pointPositions[1]).Normalize();
                    Vector3Df v2 = v0.Cross(v1, null);
                    if (v2.Length > 0f)
                        planeNormal = v2.Normalize();
                }
            }

            pointCount++;
        }

        /// <summary>
        /// Reads the normal of the snapped face, or of the first face adjacent to the snapped edge
        /// or vertex. It returns null when no face is found or the stored normal is zero. snappedTo
        /// must be non-null.
        /// </summary>
        private static float[] FindNormalFromSnap(SnapResult snappedTo)
        {
            C3DBufferGeometry geometry = null;
            int index;
            if (snappedTo.SnapFaceComponent != null)
            {
                C3DBufferGeometry.Face face = snappedTo.SnapFaceComponent;
                geometry = face.Geometry;
                index = face.Index;
            }
            else
            {
                C3DBufferGeometry.Edge edge = snappedTo.SnapEdgeComponent;
                C3DBufferGeometry.Vertex vertex = snappedTo.SnapVertexComponent;
                index = ShapeOperationsUtils.GetFirstFaceIdx(edge, vertex);
                if (edge != null) geometry = edge.Geometry;
                if (vertex != null) geometry = vertex.Geometry;
            }
            if (geometry != null && index >= 0)
            {
                float[] normals = geometry.Normals;
                if ((normals[3 * index + 0] == 0) && (normals[3 * index + 1] == 0) && (normals[3 * index + 2] == 0))
                {
                    return null;
                }
                return ArrayUtilities.CopyOfRange(normals, 3 * index + 0, 3 * index + 3);
            }
            return null;
        }

        /// <summary>
        /// Result of GetPosition. CircleTool skips the update when positionOnPlane is null;
        /// positionOnTerrain is null whenever horizontal forcing is off.
        /// </summary>
        internal sealed class PositionAndOffset
        {
            internal readonly Vector3Df positionOnPlane;
            internal readonly Vector3Df positionOnTerrain;

            internal PositionAndOffset(Vector3Df positionOnPlane, Vector3Df positionOnTerrain)
            {
                this.positionOnPlane = positionOnPlane;
                this.positionOnTerrain = positionOnTerrain;
            }

        }

        /// <summary>
        /// Zero before any point, otherwise n·p0 from the first recorded point: n = (0,1,0) and p0
        /// = (3,2,5) give 2.
        /// </summary>
        internal float PlaneDistance => pointCount <= 0 ? 0f : PlaneNormal.Dot(pointPositions[0]);

        /// <summary>
        /// Projects pt onto the plane given by PlaneNormal and PlaneDistance.
        /// </summary>
        internal Vector3Df CalcDrawingPlaneProjectionFromRendercoords(Vector3Df pt)
        {
            return GeometryUtilities.ClosestPointOnPlane(PlaneNormal, PlaneDistance, pt);
        }

        /// <summary>
        /// Read by GetPosition and by CircleTool.UpdateCirclePosition; CircleTool writes it, and
        /// Reset leaves it unchanged.
        /// </summary>
        internal bool ForceHorizontalPlaneForTerrain
        {
            get { return forceHorizontalPlaneForTerrain; }
            set { forceHorizontalPlaneForTerrain = value; }
        }
    }
}
