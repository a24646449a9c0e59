/*
 * Builds a procedural roof on one roof-like face and lets the user set its height, and sometimes
 * its pitch, by dragging handles. A selected face becomes the roof face, and the face's generation
 * reports are turned into a small helper shape called ridges, which may be a point, a polygon or
 * segments. One RoofHandleTool is placed on a vertex or edge of that shape. Moving a handle
 * rewrites the ridges vertices, and the highest ridge Y becomes the roofHeight parameter.
 * UpdateRoof pushes that into the per-roof-type PRTParams, and the material is reapplied to the
 * face as a temporary or committed change. Finish bakes the generated geometry and returns control
 * to the tool that was active before.
 */
using System;
using System.Collections.Generic;
using com.esri.collections;
using com.esri.lib3d;
using com.esri.lib3d.buffers;
using com.esri.lib3d.snapper;
using com.esri.lib3d.trans;
using com.esri.lib3d.ui;
using com.esri.lib3d.ui3d;
using com.esri.math;
using com.esri.prt;
using com.esri.shape;
using com.esri.shape.algos;
using com.esri.util;

namespace com.esri.tool.impl
{
    internal sealed class RoofTool : AbstractSketchTool, IForceHeight
    {
        public override float Distance
        {
            set
            {
                // A MoveTool fallback takes the typed distance first; otherwise the value goes
                // only to a handle that is being dragged, and Move then refreshes the handles at
                // the last cursor position.
                if (fallback is MoveTool move)
                {
                    move.Distance = value;
                }
                else if (null != currentRoofHandle && currentRoofHandle.HasActiveHandle)
                {
                    currentRoofHandle?.Execute(NO_OPTIONS, true, false, new float[] { value });
                    Move(est.lastCursorX, est.lastCursorY, float.NaN, float.NaN, float.NaN, NO_OPTIONS.Modifiers);
                }
            }
        }
        internal override void Delete(int cx, int cy, float x, float y, float z, int modifiers)
        {
            var snapper = est.Snapper;
            ISelectable selectable = null;
            // The snapped face wins over the snapped edge, which wins over the snapped vertex, and
            // each counts only if it is a buffer-geometry component; nothing is deleted when none
            // matches.
            if (snapper.SnapFace is C3DBufferGeometry.Face face)
            {
                selectable = snapper.SnapFace;
            }
            else if (snapper.SnapEdge is C3DBufferGeometry.Edge edge)
            {
                selectable = snapper.SnapEdge;
            }
            else if (snapper.SnapVertex is C3DBufferGeometry.Vertex vertex)
            {
                selectable = snapper.SnapVertex;
            }
            if (null != selectable)
            {
                est.DeleteObjects(CollectionUtilities.SingletonList(selectable));
            }
        }
        internal override void ToggleMode(int mode, int modifiers)
        {
            // Any other mode value is ignored.
            if (mode == 3)
            {
                Move(est.lastCursorX, est.lastCursorY, float.NaN, float.NaN, float.NaN, modifiers);
            }
        }
        internal override bool IsArcMode => false;

        internal override void Reset(ToolOptions options, bool keepDrawingPlane)
        {
            // Passing a null face commits the current roof and then disposes the handles and the
            // ridges shape.
            UpdateHandles(null, null);
        }

        internal override IC3DIntersectableObject SnapObject => roofFace;

        public float Height
        {
            set
            {
                ForceHeight(value, true);
            }
        }

        internal void ForceHeight(float height, bool commit)
        {
            // The height goes in the y slot with a null handle, so every ridge vertex is lifted to
            // it rather than one handle being moved.
            ForceHeight(null, 0, height, 0, commit);
        }

        private bool ForceHeight(RoofHandleTool handle, float x, float y, float z, bool commit)
        {
            // With a handle and a real y, the point is handed to that handle's move; a NaN y falls
            // through to the ridges update.
            if (null != handle && !float.IsNaN(y))
            {
                return handle.Execute(NO_OPTIONS, false, false, new float[] { x, y, z });
            }
            if (null != ridges)
            {
                var newHeights = new float[ridges.VertexCount * 3];
                ridges.CopyVertices(newHeights, 0);

                // Starts at index 1 and steps by 3, so only the Y of each xyz triple is
                // overwritten; X and Z stay as copied.
                for (int i = 1; i < newHeights.Length; i += 3)
                {
                    newHeights[i] = y;
                }
                ridges.UpdateVertices(newHeights, 0);
                UpdateRoof(NO_OPTIONS, commit);
            }
            // Reports false when there is no ridges shape, so Begin can fall through to Finish.
            return null != ridges;
        }

        private static bool IsRoofFaceCandidate(C3DBufferGeometry.Face face, float maxRoofAngleDeg) {
            var n = face.Normal;
            // Takes the angle between world up and the face normal and measures how far it is from
            // 90°. With the 80 passed by UpdateHandles, a flat face (0° → 90) passes, a wall (90°
            // → 0) fails, and a face whose normal is 85° from up (5) fails, because the value must
            // exceed 10.
            return Math.Abs(Math.Abs(MathUtilities.ToDegrees(GeometryUtilities.AngleBetweenUnitVectorsRad(Vector3Df.C_Y, n))) - 90.0) > (90.0 - maxRoofAngleDeg);
        }

        internal static float[] GetStartVertices(C3DBufferGeometry.Face face)
        {
            // Vertices closer than 0.001 are merged, so the flat xyz array holds each corner once.
            return CollectionsExtension.ToSimpleArray(MergeVertices.RemoveDuplicates(face.VerticesList, 0.001f));
        }

        private void UpdateHandles(C3DBufferGeometry.Face newRoofFace, ToolOptions options)
        {
            if (null != newRoofFace)
            {
                // Re-selecting the current face skips the candidate test and the reinitialisation,
                // and only reapplies the parameters and refreshes.
                if (roofFace != newRoofFace)
                {
                    if (!IsRoofFaceCandidate(newRoofFace, 80))
                    {
                        return;
                    }
                    // This recursive call runs while roofFace still points at the old face, so the
                    // old roof is committed and its handles are disposed before the new face is
                    // stored.
                    UpdateHandles(null, options);

                    roofFace = newRoofFace;

                    roofFaceStartVertices = GetStartVertices(roofFace);
                    roofFaceHeight = GetHeight(roofFaceStartVertices);
                    // The start vertices, the highest Y and the ground distance are fixed here and
                    // reused by every later UpdateRoof for this face.
                    maxDistanceToGround = est.MaxDistanceToGround(roofFaceStartVertices);
                }

                var shape = (ToolShape)roofFace.Container;
                if (shape.HasPRTMaterials)
                {
                    // Existing procedural parameters on this face's material replace the cached
                    // ones for the current roof type, so editing resumes from the roof already on
                    // the face.
                    var prtParams = shape.MultipatchMaterials[shape.FaceToMaterialIdx[roofFace.faceIndex]].PRTParams;
                    if (null != prtParams)
                    {
                        RoofParams.Set(prtParams);
                    }
                }

                bool created = false;
                // Handles are built only when none exist, which after the disposal above means
                // once per newly chosen face.
                if (roofHandles.Length == 0)
                {
                    var reports = shape.GetReports(roofFace.Index);
                    CreateRoofHandles(roofFaceStartVertices, reports);
                    created = true;
                }
                if (null == roofFace)
                {
                    DisposeRoofHandles();
                }
                else if (created)
                {
                    foreach (var handle in roofHandles)
                    {
                        handle.Activate(NO_OPTIONS);
                    }
                }

                // Face updates are previewed as temporary; only the null-face path commits.
                UpdateRoof(options, false);
            }
            else
            {
                UpdateRoof(options, true);

                DisposeRoofHandles();
            }
        }

        internal RoofTool(Editor3DState est)
            : this(est, "__editor3d__.cgb")
        {
        }

        internal RoofTool(Editor3DState est, string rpk)
            : base(est)
        {
            this.rpk = rpk;
        }

        /// <summary>
        /// One parameter set per est.RoofTypeIndex, so switching roof type keeps each type's
        /// settings until Deactivate clears them.
        /// </summary>
        private readonly Dictionary<int, PRTParams> roofParams = new();
        /// <summary>
        /// Holds exactly one handle after CreateRoofHandles and is empty after DisposeRoofHandles.
        /// </summary>
        private RoofHandleTool[] roofHandles = Array.Empty<RoofHandleTool>();
        private float[] roofFaceStartVertices;
        private float maxDistanceToGround;
        private C3DBufferGeometry.Face roofFace;
        private float roofFaceHeight;
        /// <summary>
        /// Helper geometry the handles move; its vertex Y values define RoofHeight.
        /// </summary>
        private ToolShape ridges;
        private RoofHandleTool currentRoofHandle;
        private AbstractTool beforeTool;
        /// <summary>
        /// Set when a press is fully handled in Begin, so the drag and release of that same press
        /// are dropped.
        /// </summary>
        private bool ignoreNextDragAndEnd;
        private C3DBufferGeometry.Face lastRoofFace;
        /// <summary>
        /// Snapshot of the last applied parameters, compared in UpdateRoof to avoid reapplying an
        /// unchanged material.
        /// </summary>
        private PRTParams lastPRTparams;
        private readonly string rpk;

        private PRTParams RoofParams
        {
            get
            {
                // Created lazily from the rule package with an empty second argument the first
                // time a roof type index is seen.
                if (!this.roofParams.TryGetValue(est.RoofTypeIndex, out PRTParams roofParams))
                {
                    roofParams = new PRTParams(rpk, "");
                    this.roofParams[est.RoofTypeIndex] = roofParams;
                }
                return roofParams;
            }
        }

        private void DisposeRoofHandles()
        {
            foreach (var handle in roofHandles)
            {
                handle.Deactivate(NO_OPTIONS);
            }
            roofHandles = Array.Empty<RoofHandleTool>();

            ridges?.Dispose();
            ridges = null;
        }

        private ToolShape CreateShape(List<Vector3Df> vertices, bool asSingleFace)
        {
            // Flattens the points into an xyz array in list order.
            var flat = new float[vertices.Count * 3];
            int ii = 0;
            foreach (var v in vertices)
            {
                flat[ii++] = v.c[0];
                flat[ii++] = v.c[1];
                flat[ii++] = v.c[2];
            }
            return CreateShape(flat, asSingleFace);
        }

        private ToolShape CreateShape(float[] vertices, bool asSingleFace)
        {
            // A single xyz triple becomes a point shape with no faces.
            if (vertices.Length == 3)
            {
                return est.CreateShape(roofFace.Shape.Name + "_ridges", vertices);
            }
            // Counts for segment mode, one per pair of vertices; 4 vertices (12 floats) give
            // 12/2/3 = 2 entries.
            var indices = new int[vertices.Length / 2 / 3];
            return est.CreateShape(roofFace.Shape.Name + "_ridges",
                   vertices,
                   ArrayUtilities.CountUp(vertices.Length / 3),
                   asSingleFace
                       ? new[] { vertices.Length / 3 }
                       : ArrayUtilities.Fill(indices, 2),
                   null);
        }

        private enum HandleType { HEIGHT, HEIGHT_ANGLE }

        private void CreateRoofHandles(float[] vertices, IDictionary<string, IList<object>> reports)
        {
            var handleType = HandleType.HEIGHT;

            bool isHip = false;

            // Only the first value of the "handleType" report is read; any value other than
            // "HEIGHT_ANGLE" keeps the HEIGHT handle.
            if (reports.TryGetValue("handleType", out var handleTypeV) && handleTypeV.Count > 0)
            {
                if (handleTypeV[0].ToString() == "HEIGHT_ANGLE")
                {
                    handleType = HandleType.HEIGHT_ANGLE;
                }
            }

            var heights = new Dictionary<string, List<Vector3Df>>();

            foreach (var kv in reports)
            {
                var key = kv.Key;
                var valIdx = key.IndexOf('.');
                // Keys without a dot are skipped. For a dotted key, the text before the dot names
                // the ridge type, the character after the dot picks the coordinate, and the
                // characters from three past the dot are parsed as the point index.
                if (valIdx >= 0)
                {
                    int idx = int.Parse(key[(valIdx + 3)..], TextUtilities.EN_US);
                    var ridgeType = key[..valIdx];

                    List<Vector3Df> height;
                    if (!heights.ContainsKey(ridgeType))
                    {
                        height = new List<Vector3Df>();
                        heights[ridgeType] = height;
                    }
                    else
                    {
                        height = heights[ridgeType];
                    }
                    while (height.Count <= idx) height.Add(null);

                    if (null == height[idx])
                    {
                        height[idx] = new Vector3Df();
                    }

                    if (key[valIdx + 1] == 'X')
                    {
                        // Report values are unboxed as double, so a report of any other boxed type
                        // throws an InvalidCastException here.
                        height[idx].c[0] = (float)(double)kv.Value[0];
                    }
                    else if (key[valIdx + 1] == 'Y')
                    {
                        height[idx].c[1] = (float)(double)kv.Value[0];
                    }
                    else if (key[valIdx + 1] == 'Z')
                    {
                        height[idx].c[2] = (float)(double)kv.Value[0];
                    }
                    // A hip is recognised only from a key starting with "hip.X"; keys with only Y
                    // or Z do not set the flag.
                    isHip = isHip || key.StartsWith("hip.X");
                }
            }
            foreach (var v in heights.Values)
            {
                // Removing the unused slots compacts each list, so after a gap in the reported
                // indices the later points shift to lower positions.
                v.RemoveAll(item => item == null);
            }
            // Ridge types are tried in a fixed order: point, then face, then ridge, then hip, then
            // the first vertex of the face itself.
            if (heights.ContainsKey("point"))
            {
                ridges = CreateShape(heights["point"][0].c, true);

                roofHandles = new[] { new RoofHandleTool(this, ridges.GetVertex(0), handleType) };
            }
            else if (heights.ContainsKey("face"))
            {
                ridges = CreateShape(heights["face"], true);
                // A face report with fewer than 3 points cannot form a polygon, so it falls back
                // to a height-only handle on its first vertex.
                if (ridges.GetFace(0).VertexCount < 3)
                {
                    handleType = HandleType.HEIGHT;
                    roofHandles = new[] { new RoofHandleTool(this, ridges.GetVertex(0), handleType) };
                }
                else
                {
                    int index = 0;
                    float v = 0f;
                    // Picks the longest edge of the reported polygon; ties keep the earlier edge.
                    for (int i = 0; i < ridges.EdgeCount; i++)
                    {
                        var length = ridges.GetEdge(0, i).Length;
                        if (length > v)
                        {
                            v = length;
                            index = i;
                        }
                    }
                    roofHandles = new[] { new RoofHandleTool(this, ridges.GetEdge(0, index), handleType) };
                }
            }
            else if (heights.ContainsKey("ridge"))
            {
                ridges = CreateShape(heights["ridge"], false);

                roofHandles = new[] { new RoofHandleTool(this, ridges.GetFace(0).GetEdge(0), handleType) };
            }
            else if (isHip)
            {
                // The hip case needs at least two hip points.
                var hip0 = heights["hip"][0];
                var hip1 = heights["hip"][1];
                // When the two hip points lie within 0.01 in Y, the handle sits at their midpoint;
                // otherwise it sits at the higher one. For example, Y values 4.0 and 3.5 choose
                // the point at 4.0.
                var hip = (Math.Abs(hip0.c[1] - hip1.c[1]) < 0.01) ? hip0.Add(hip1).Mul(0.5f) : (hip0.c[1] > hip1.c[1] ? hip0 : hip1);

                ridges = CreateShape(hip.c, true);

                roofHandles = new[] { new RoofHandleTool(this, ridges.GetVertex(0), handleType) };
            }
            else
            {
                // The first three floats are the face's first start vertex, so the handle begins
                // on the face outline.
                ridges = CreateShape(ArrayUtilities.CopyOf(vertices, 3), true);

                roofHandles = new[] { new RoofHandleTool(this, ridges.GetVertex(0), handleType) };
            }
        }

        internal static float GetHeight(float[] faceVertices)
        {
            // Needs at least one vertex; it scans every third value from index 1 and keeps the
            // largest. For [0,2,0, 1,5,1] the result is 5.
            var newHeight = faceVertices[1];

            for (int i = 4; i < faceVertices.Length; i += 3) newHeight = Math.Max(newHeight, faceVertices[i]);
            return newHeight;
        }
        private void Est_EventGrabber(object sender, Event e)
        {
            if (e.type == 2)
            {
                if (e.keyCode == 16777217)
                {
                    // Each of these two keys changes the height by one DELTA_SCALE step of 0.25,
                    // and the Height setter commits each step.
                    Height = RoofHeight + DELTA_SCALE;
                }
                else if (e.keyCode == 16777218)
                {
                    Height = RoofHeight - DELTA_SCALE;
                }
            }
            else if (e.type == 37)
            {
                // Scales the step by the event count, so a count of 2 adds 0.5 and a negative
                // count lowers the roof.
                Height = RoofHeight + e.count * DELTA_SCALE;
            }
        }

        private const float DELTA_SCALE = 0.25f;
        private const string ROOF_COLOR = "#FFFFFF";

        private static void Resize(PRTParams prtParams, string attr, int count, double defaultValue)
        {
            // Existing entries are kept, and every slot from the old length up to count gets the
            // default value; for 2 stored angles, count 4 and default 90, the result ends in 90,
            // 90.
            var floats = prtParams.GetFloats(attr);

            double[] roofAngles = ArrayUtilities.CopyOf(floats, count);
            for (int i = floats.Length; i < count; ++i)
            {
                roofAngles[i] = defaultValue;
            }
            prtParams.Put(attr, roofAngles);
        }

        private void UpdateRoof(ToolOptions options, bool commit)
        {
            // Without a face or a start rule in the parameters, nothing is generated and only the
            // handles are refreshed.
            if (roofFace != null && RoofParams.StartRule.Length > 0)
            {
                if (null == lastPRTparams)
                {
                    // backup initial params
                    lastPRTparams = new PRTParams(RoofParams);
                }
                RoofParams.Put("extrudeDistance",(double)(est.ExtrudeToGround ? maxDistanceToGround : 0f));
                // The height is stored relative to the highest face vertex, so ridges at the
                // face's top give 0.
                RoofParams.Put("roofHeight", (double)(RoofHeight - roofFaceHeight));
                RoofParams.Put("roofAngle", RoofAngle);
                RoofParams.Put("roofColor", ROOF_COLOR);

                // The material is reapplied only for a new face, changed parameters or a commit,
                // so repeated identical previews during a drag are skipped.
                if ((lastRoofFace != roofFace || !lastPRTparams.Equals(roofParams)) || commit)
                {
                    // The per-edge arrays are resized to the face's edge count before being
                    // applied, so each edge has an overhang, an angle (default 90) and a height.
                    Resize(RoofParams, "roofOverhangs", roofFace.EdgeCount, 0);
                    Resize(RoofParams, "roofAngles", roofFace.EdgeCount, 90);
                    Resize(RoofParams, "roofHeights", roofFace.EdgeCount, 0);

                    est.material.ProceduralMaterial = RoofParams;
                    est.material.ApplyMaterialToObject(roofFace, commit ? CommitType.COMMIT : CommitType.TEMPORARY);
                    lastPRTparams.Set(RoofParams);
                    lastRoofFace = roofFace;
                }
            }
            foreach (var handle in roofHandles)
            {
                handle.Refresh(options);
            }
        }

        private void Est_AttributesChanged(object sender)
        {
            if (sender is Editor3D.IAttributes roof)
            {
                // The three per-edge arrays from the attribute source replace the stored ones, and
                // the roof is committed immediately.
                roof.GetEdgeAttributes(out var roofOverhangs, out var roofAngles, out var roofHeights);
                RoofParams.Put("roofOverhangs", roofOverhangs);
                RoofParams.Put("roofAngles", roofAngles);
                RoofParams.Put("roofHeights", roofHeights);
                UpdateRoof(NO_OPTIONS, true);
            }
        }

        public override void CycleHandles(bool forward)
        {
        }

        internal override void Activate(ToolOptions options)
        {
            if (!active)
            {
                // A switch from one RoofTool to another keeps the earlier non-roof tool as the one
                // Finish returns to.
                if (null == est.PreviousTool || est.PreviousTool is not RoofTool)
                {
                    beforeTool = est.PreviousTool;
                }

                active = true;

                est.ToolCursorInfo(this, ToolState.ACTIVATED);

                est.EventGrabber += Est_EventGrabber;
                est.AttributesChangedHandler += Est_AttributesChanged;

                // Only the first selected face is used; a selection without faces leaves the tool
                // active with no roof.
                foreach (ISelectable sel in est.Selection)
                {
                    if (sel is C3DBufferGeometry.Face baseFace)
                    {
                        UpdateHandles(baseFace, null);
                        return;
                    }
                }
            }
        }

        internal override bool Deactivate(ToolOptions options)
        {
            // Returns whether the tool was active, so a second call is a no-op that reports false.
            bool result = active;
            if (active)
            {
                est.AttributesChangedHandler -= Est_AttributesChanged;
                est.EventGrabber -= Est_EventGrabber;

                active = false;

                lastRoofFace = null;
                roofFace = null;
                roofFaceStartVertices = null;
                // Clearing the cache means the next activation starts from fresh or face-stored
                // parameters.
                roofParams.Clear();

                DisposeRoofHandles();

                est.ToolCursorInfo(this, ToolState.DEACTIVATED);
                fallback = null;
            }
            return result;
        }

        private RoofHandleTool FindNearestHandle(float x, float y, float z)
        {
            RoofHandleTool handle = null;
            float min = float.MaxValue;
            // Returns null when there are no handles; at equal distances the first handle wins.
            foreach (var h in roofHandles)
            {
                var d = h.Position.Distance(x, y, z);
                if (d < min)
                {
                    min = d;
                    handle = h;
                }
            }
            return handle;
        }

        internal bool Finish(int cx, int cy, float x, float y, float z, int modifiers, int clickCount)
        {
            if (null != beforeTool)
            {
                BakeRoof();

                beforeTool.Activate();
                beforeTool.Move(cx, cy, x, y, z, modifiers);
                // A clickCount of 0 or less only hands over and reports success without forwarding
                // a press.
                return clickCount <= 0 || beforeTool.Begin(cx, cy, x, y, z, modifiers, clickCount);
            }
            // Without a remembered tool the press is not consumed.
            return false;
        }

        private void BakeRoof()
        {
            if (null != roofFace && roofFace.Shape.HasPRTMaterials)
            {
                ReplaceShapeGeometryState replaceGeomState = new ReplaceShapeGeometryState(est, roofFace.Shape,
                roofFace.Shape.BakePRTMaterials());
                // Only a non-empty geometry replacement is committed.
                if (!replaceGeomState.IsEmpty)
                {
                    est.Commit(replaceGeomState);
                }
            }
        }

        internal override bool Begin(int cx, int cy, float x, float y, float z, int modifiers, int clickCount)
        {
            est.CursorPos(cx, cy);
            var options = new ToolOptions(est, new Vector3Df(x, y, z), modifiers, clickCount);
            // An alternative 3D click sets every ridge vertex to the clicked Y as a preview and
            // swallows the rest of the press.
            if (options.Is3D && options.IsAlternative)
            {
                ForceHeight(null, x, y, z, false);
                ignoreNextDragAndEnd = true;
                return true;
            }
            foreach (var handle in roofHandles)
            {
                if (handle.Begin(cx, cy, options))
                {
                    currentRoofHandle = handle;
                    return true;
                }
            }
            currentRoofHandle = null;
            // A 3D click that misses all handles moves the nearest handle to the clicked point;
            // otherwise the press ends the roof edit through Finish.
            if (options.Is3D && ForceHeight(FindNearestHandle(x, y, z), x, y, z, false))
            {
                ignoreNextDragAndEnd = true;
                return true;
            }
            return Finish(cx, cy, x, y, z, modifiers, clickCount);
        }

        internal override void Drag(int cx, int cy, float x, float y, float z, int modifiers, int clickCount)
        {
            if (ignoreNextDragAndEnd) return;
            est.CursorPos(cx, cy);
            // Handles receive a NaN position and ignore the grid, so they compute the drag from
            // the cursor coordinates.
            currentRoofHandle?.Drag(cx, cy, new ToolOptions(Vector3Df.C_NaN, modifiers, clickCount, ToolOptions.Mode.IGNORE_GRID));
        }

        internal override void End(int cx, int cy, float x, float y, float z, int modifiers, int clickCount)
        {
            if (ignoreNextDragAndEnd)
            {
                // The flag is cleared here, so only one press is swallowed.
                ignoreNextDragAndEnd = false;
                return;
            }
            est.CursorPos(cx, cy);
            currentRoofHandle?.End(cx, cy, new ToolOptions(Vector3Df.C_NaN, modifiers, clickCount, ToolOptions.Mode.IGNORE_GRID));
        }

        internal override void Move(int cx, int cy, float x, float y, float z, int modifiers)
        {
            // Hovering always clears the swallow flag, so a stale flag cannot block a later press.
            ignoreNextDragAndEnd = false;
            est.CursorPos(cx, cy);
            var options = new ToolOptions(Vector3Df.C_NaN, modifiers, 0, ToolOptions.Mode.IGNORE_GRID);
            foreach (var handle in roofHandles)
            {
                handle.Move(cx, cy, options);
            }
        }

        internal override string Name => "Roof";

        static readonly ToolOptions NO_OPTIONS = new();

        internal override AbstractUITool Tool => currentRoofHandle;

        internal float RoofHeight
        {
            get
            {
                if (null != ridges)
                {
                    // Same scan as GetHeight on the ridges vertices; the face's own top height is
                    // used when no ridges exist.
                    var newHeights = new float[ridges.VertexCount * 3];
                    ridges.CopyVertices(newHeights, 0);

                    var newHeight = newHeights[1];
                    for (int i = 4; i < newHeights.Length; i += 3) newHeight = Math.Max(newHeight, newHeights[i]);
                    return newHeight;
                }
                return roofFaceHeight;
            }
        }

        internal double RoofAngle
        {
            get
            {
                if (roofHandles.Length > 0 && roofFace != null)
                {
                    Vector3Df closest = null;
                    float shortestDist = float.MaxValue;
                    // The pitch is measured from the nearest point on the lines through the face's
                    // edges to the first handle.
                    var roofRidgePos = roofHandles[0].Position;
                    for (int i = 0; i < roofFace.EdgeCount; i++)
                    {
                        var edge = roofFace.GetEdge(i);
                        var closestPt = GeometryUtilities.ClosestPointOnLine(edge.GetVertex(0).Position, edge.GetDirection(null).Normalize(), roofRidgePos);
                        var dist = closestPt.Distance(roofRidgePos);
                        if (dist < shortestDist)
                        {
                            shortestDist = dist;
                            closest = closestPt;
                        }
                    }
                    // This point lies under the handle at the height of the nearest edge point.
                    // For a nearest point (0,0,0) and a handle at (0,3,3), it is (0,0,3) and the
                    // angle between the two directions is 45°.
                    var up = new Vector3Df(roofRidgePos.c[0], closest.c[1], roofRidgePos.c[2]);
                    return MathUtilities.ToDegrees(GeometryUtilities.AngleBetweenUnitVectorsRad(up.Sub(closest).Normalize(), roofRidgePos.Sub(closest).Normalize()));
                }
                // Without a handle or a face the angle defaults to 90.
                return 90;
            }
        }

        internal override SnapTargets SnapTargets => SnapTargets.FACES;

        internal override int ClickNumber => 0;

        internal void ExtrudeToGround(bool extrudeToGround)
        {
            // The flag is not read here; the roof is committed again and UpdateRoof reads
            // est.ExtrudeToGround.
            UpdateRoof(NO_OPTIONS, true);
        }

        /// <summary>
        /// Drags one vertex or edge of the ridges shape and turns every change into a roof height
        /// update.
        /// </summary>
        private sealed class RoofHandleTool : AbstractUITransformTool
        {
            private readonly RoofTool roofTool;
            private readonly C3DBufferGeometry.Component comp;

            internal RoofHandleTool(RoofTool roofTool, C3DBufferGeometry.Component comp, HandleType type)
                : base(roofTool.est, TypeToUi(roofTool.est, type), TypeToCoordSysMode(type))
            {
                this.roofTool = roofTool;
                this.comp = comp;
            }

            private static UI3DMoveComponent TypeToUi(Editor3DState est, HandleType type)
            {
                switch (type)
                {
                    case HandleType.HEIGHT:
                        // HEIGHT handles move only along Y in world coordinates; HEIGHT_ANGLE
                        // handles also move along Z in object coordinates.
                        return new UI3DMoveComponent(est, null, new[] { UI3DMoveAxis.Y });
                    case HandleType.HEIGHT_ANGLE:
                        return new UI3DMoveComponent(est, null, new[] { UI3DMoveAxis.Y, UI3DMoveAxis.Z });
                    default:
                        return null;
                }
            }

            private static IC3DBasisProvider.CoordinateSystemMode TypeToCoordSysMode(HandleType type)
            {
                return type == HandleType.HEIGHT_ANGLE
                    ? IC3DBasisProvider.CoordinateSystemMode.OBJECT
                    : IC3DBasisProvider.CoordinateSystemMode.WORLD;
            }

            internal override void DoTransform()
            {
                base.DoTransform();
                // The moved coordinates are first written back into the ridges component, then the
                // highest Y among them is applied as a temporary roof height.
                UpdateComponent();
                roofTool.ForceHeight(GetHeight(state.CurrentVertices), false);
            }

            internal override void CommitTransform(ToolOptions options)
            {
                UpdateComponent();
                // Same as DoTransform but committed, after which the transform state is reset.
                roofTool.ForceHeight(GetHeight(state.CurrentVertices), true);
                ResetStateAndBases();
            }

            private void UpdateComponent()
            {
                for (int i = 0; i < comp.VertexCount; i++)
                {
                    var vertex = comp.GetVertex(i);
                    // The state's vertex array is addressed by each vertex's absolute index times
                    // 3.
                    vertex.UpdateVertices(state.CurrentVertices, vertex.AbsoluteIndex * 3);
                }
            }

            internal override void BindTransform(ToolOptions options)
            {
                state = new MutableObjectsState(comp);
            }

            internal override bool ExecuteInternal(ToolOptions options, bool relative, float[] args)
            {
                return UIMoveTool.ExecuteInternal(est, ui, (UI3DMoveHandle)currentHandle, relative, args);
            }

            internal bool HandlesVisible
            {
                set
                {
                    ui.HandlesVisible = value;
                }
            }

            internal override void RefreshInternal(ToolOptions options)
            {
                // Rebinding on every refresh makes the state reflect the current ridges geometry
                // before the UI is redrawn.
                BindTransform(options);
                ui.Refresh(state, true, CoordSysMode);
            }

            internal Vector3Df Position
            {
                get
                {
                    // An edge handle sits at the midpoint of its two vertices; any other component
                    // uses its first vertex.
                    if (comp is C3DBufferGeometry.Edge edge)
                    {
                        var start = new Vector3Df(state.CurrentVertices, edge.GetVertex(0).AbsoluteIndex * 3);
                        var end = new Vector3Df(state.CurrentVertices, edge.GetVertex(1).AbsoluteIndex * 3);
                        return start.Add(end).Mul(0.5f);
                    }
                    return new Vector3Df(state.CurrentVertices, comp.GetVertex(0).AbsoluteIndex * 3);
                }
            }

            public ISelectable Ridge => comp;
        }
    }
}
