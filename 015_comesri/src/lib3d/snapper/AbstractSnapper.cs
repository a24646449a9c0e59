/*
 * AbstractSnapper keeps one snapper's state: the ordered snap results, the current snap guides and
 * the UI that shows gizmos, while subclasses implement Snap. Its static helpers build guide lines
 * (long half-lines running both ways from an anchor), query result lists, and reshape a
 * RayIntersectionResult. A subclass's Snap can expand shapes into components, add guide hits, pull
 * edge hits to midpoints, filter by position or preserved length, and sort. ChooseSnapResults then
 * picks the highest-priority hit and fills orderedSnapResults. UpdateUI turns the chosen result
 * into gizmos, and Unsnap clears results, guides and gizmos together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.esri.collections;
using com.esri.lib3d.buffers;
using com.esri.math;
using com.esri.shape;
using com.esri.tool;
using com.esri.util;

namespace com.esri.lib3d.snapper
{
    // Snapping:
    // - snapping occurs as soon as objects are in the 3D view
    // -- these will have to respect all objects on all layers, extended attributes and symbology, deferred drawing
    // Snapping rays:
    // - the ray that is closest to the snapping radius is used is snapping
    // -- radius is defined in display units
    // Snapping priorities:
    // - when snapping to all features, the following snapping priorities apply:
    // -- vertex, edge, face in that order
    // - now changing the snapping to all features means that you could pick either an edge or a face, dependent upon mouse location
    // Downstream processing:
    // - the rubberbands are computed based upon the characteristics of the target result
    // -- if an edge is snapped to, then you create line rubberbands
    // -- if a vertex is snapped to, then you create a vertex rubberband
    // -- if a face is snapped to, then you create a face rubberband
    // -- the result geometry contains data in the domain and the reference system of the target
    // Constraints and other features:
    // - object snapping doesn't depend upon other constraints, although it would be equally easy to snap to spatial reference constraints such as points along
    // a ray, points constrained in a plane, or onto curves etc
    // - in terms of behaviours then sketching rubber bands is driven by the cursor location and then the behaviours imply some sort of constraint upon other
    // parts of the rubberband
    // - cursor + hittest (ie what is under the cursor, produce a prioritized list just as if we were hittesting for a tadaox object, taking note of limits on depth) 
    // - ie no constraint snapping priorities
    // + constraint produces point2d == cursor, but the closest this top-most object happens to be upon a ray - ie it IS just a special application of a 
    // constraint really
    // + BUT note that depth testing is provided by hittest before the constraint is implemented
    // + maybe constraint could/should be implemented by the hittest - same way that hittest will filter based upon tolerance (ie background and layer) and filterset
    
    /**
     * An abstract snapper, with hooks for when an object is snapped to what was previously snapped on the (adjacent) editing tools.
     */
    internal abstract class AbstractSnapper : IDisposable
    {
        /// <summary>
        /// Editor state used to turn pixel sizes into world sizes at a point, to build view rays
        /// and to create 2D cursors from viewport positions.
        /// </summary>
        internal protected readonly Editor3DState est;
        /// <summary>
        /// Results of the latest snap, with the chosen snap at index 0; most static helpers read
        /// only that first entry. ChooseSnapResults and AddSnapsFrom append to it, and Unsnap
        /// clears it.
        /// </summary>
        internal protected List<SnapResult> orderedSnapResults = new ();
        /// <summary>
        /// Returns the same list instance, not a copy, so a caller that adds to it (AddSnapsFrom
        /// does) changes the snapper's own results.
        /// </summary>
        internal List<SnapResult> SnapResults
        {
            get
            {
                return orderedSnapResults;
            }
        }
        /// <summary>
        /// Candidate guide lines for snapping. SetSnapFeatures replaces the list and removes
        /// duplicates, and FindSnappingFeature maps a hit C3DLine back to its guide by comparing it
        /// with each guide's line.
        /// </summary>
        internal protected List<SnapGuide> snapGuides = new ();
        /// <summary>
        /// Receives every gizmo update and owns the ad hoc guides that AdhocGuides and the ad hoc
        /// methods forward to.
        /// </summary>
        protected readonly ISnapperUI ui;

        internal AbstractSnapper(Editor3DState est, ISnapperUI ui)
        {
            this.est = est;
            this.ui = ui;
        }
        
        /// <summary>
        /// Short form with no position filter and no preserve-length constraint: null origin, NaN
        /// length and NaN zSnap.
        /// </summary>
        internal bool Snap(C3DCursor cursor, SnapTargets snapTargets)
        {
            return Snap(cursor, null, null,  float.NaN, snapTargets, float.NaN);
        }
        
        /// <summary>
        /// Parameter names match the helpers below: snapPositionFilter as in FilterSnapResults,
        /// preserveLengthOrigin and preserveLength as in PreserveLength and CombineSnapResults; NaN
        /// is what the short form passes for an unused float.
        /// </summary>
        abstract internal bool Snap(C3DCursor cursor, Vector3Df snapPositionFilter,
            Vector3Df preserveLengthOrigin, float preserveLength, SnapTargets st, float zSnap = float.NaN);

        /// <summary>
        /// Like the next four accessors, reads only the first result and returns null for an empty
        /// list; unlike SnapObject, it expects a non-null list.
        /// </summary>
        internal static Vector3Df SnapPosition(List<SnapResult> snapResults)
        {
            return snapResults.Count > 0 ? snapResults[0].SnapPosition : null;
        }
        
        internal static C3DBufferGeometry.Vertex SnapVertex(List<SnapResult> snapResults)
        {
            return snapResults.Count > 0 ? snapResults[0].SnapVertex : null;
        }
        
        internal static C3DBufferGeometry.Edge SnapEdge(List<SnapResult> snapResults)
        {   
            return snapResults.Count > 0 ? snapResults[0].SnapEdge : null;
        }
        
        internal static C3DBufferGeometry.Face SnapFace(List<SnapResult> snapResults)
        {
            return snapResults.Count > 0 ? snapResults[0].SnapFace : null;
        }
        
        internal static ToolShape SnapShape(List<SnapResult> snapResults)
        {
            return snapResults.Count > 0 ? snapResults[0].SnapShape : null;
        }

        /// <summary>
        /// Unlike the index-0 accessors, scans every result and returns the first whose SnapObject
        /// is a C3DLine, so a guide ranked below a vertex or edge is still found.
        /// </summary>
        internal static C3DLine SnapGuide(List<SnapResult> snapResults)
        {   
            foreach (SnapResult result in snapResults)
            {
                var guide = result.SnapObject as C3DLine;
                if (guide != null)
                {
                    return guide;
                }
            }   
            return null;
        }
        
        /// <summary>
        /// The only accessor here that also accepts a null list, giving null for it as for an empty
        /// one.
        /// </summary>
        internal static IC3DIntersectableObject SnapObject(List<SnapResult> snapResults)
        {
            return (snapResults != null && snapResults.Count != 0) ? snapResults[0].SnapObject : null;
        }

        internal delegate void SnapRoutine(Vector3Df snapPositionSoFar, Vector3Df preserveLengthOrigin,
            float preserveLength, SnapResult result, bool snapToFeatures);


        /// <summary>
        /// Null when the list is empty, otherwise the highest-ranked result.
        /// </summary>
        internal static SnapResult FirstSnapResult(List<SnapResult> orderedSnapResults)
        {
            return orderedSnapResults.Count > 0 ? orderedSnapResults[0] : null;
        }

        // when we're snapping to guides, and we have driving lines that are identical, we can have crashes
        private void RemoveDuplicateSnappingFeatures()
        {
            // we do this brute force, because we want to keep persist order (it's a little bit non-deterministic to have ray order change)
            HashSet<SnapGuide> toRemove = new ();
            // The same result object is passed into and returned from each SegmentSegment3D call,
            // so one instance serves every pair.
            IntersectionUtilities.SegmentSegment3DResult resultCache = new ();
            // Pairwise scan where j always follows i, so of two matching guides the later one is
            // marked and the earlier survives. Because marked guides still act as i, A matching B
            // and B matching C removes both B and C, even if A and C do not match.
            for (int i = 0; i < snapGuides.Count - 1; i++)
            {
                SnapGuide guideI = snapGuides[i];
                // VERTEX guides are skipped on both sides of the comparison, so they are never
                // compared and never removed.
                if (guideI.snapType == com.esri.lib3d.snapper.SnapGuide.SnapGuideType.VERTEX)
                {
                    continue;
                }
                C3DLine lineI = guideI.line;
                // ha - we have some sort of intransitive colinearity issue 
                for (int j = i + 1; j < snapGuides.Count; j++)
                {
                    SnapGuide guideJ = snapGuides[j];
                    if (guideJ.snapType == com.esri.lib3d.snapper.SnapGuide.SnapGuideType.VERTEX)
                    {
                        continue;
                    }
                    C3DLine lineJ = guideJ.line;
                    resultCache = IntersectionUtilities.SegmentSegment3D(lineI.V0, lineI.V1, lineJ.V0, lineJ.V1, resultCache);
                    // A pair counts as a duplicate when the segments are EQUAL, or when they are
                    // COLINEAR and the result is below the 0.001 threshold.
                    if ((resultCache.IsBelowTreshhold(0.001f) && resultCache.type ==
                        IntersectionUtilities.SegmentSegment3DResult.Type.COLINEAR) || resultCache.type == IntersectionUtilities.SegmentSegment3DResult.Type.EQUAL
                    )
                    {
                        toRemove.Add(guideJ);
                    } 
                }
            }
            // Removal waits until both loops finish, so the indices used while comparing stay
            // valid; the surviving guides keep their relative order.
            snapGuides.RemoveAll(toRemove);
        }

        /// <summary>
        /// Clears only the guides; the snap results and gizmos stay as they are.
        /// </summary>
        internal void ClearSnapFeatures()
        {
            snapGuides.Clear();
        }

        internal void SetSnapFeatures(ICollection<SnapGuide> features)
        {
            // Copies the given collection into a new list, so later changes to the caller's
            // collection do not reach snapGuides; duplicates are removed only after the copy.
            snapGuides = new List<SnapGuide>(features);
            RemoveDuplicateSnappingFeatures();
        }
        
        /// <summary>
        /// Full reset: guides, results, every gizmo and the ad hoc guide candidate are cleared
        /// together.
        /// </summary>
        internal void Unsnap()
        {
            ClearSnapFeatures();
            orderedSnapResults.Clear();
            ui.SetAllGizmosInvisible();
            ui.ClearAdHocGuideCandidate();
        }

        /// <summary>
        /// Nothing to release here; virtual so subclasses can free their own resources.
        /// </summary>
        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Empty hook that subclasses may override.
        /// </summary>
        internal virtual void UpdateEdgeUIHack(Vector3Df point, Vector3Df direction)
        {
        }

        /// <summary>
        /// Returns the first result whose SnapObject resolves to a face through IsFace, so a
        /// single-face ToolShape counts as well; a null list or no face gives null.
        /// </summary>
        internal static C3DBufferGeometry.Face GetFirstSnappedFace(List<SnapResult> snapResults)
        {
            if (snapResults != null)
            {
                foreach (SnapResult result in snapResults)
                {
                    C3DBufferGeometry.Face face = IsFace(result.SnapObject);
                    if (face != null)
                    {
                        return face;
                    }
                }
            }
            return null;
        }
     
        /// <summary>
        /// A Face is returned as is. A ToolShape counts only when its Components hold exactly one
        /// face, which is then returned; shapes with zero or several faces, and any other object,
        /// give null.
        /// </summary>
        internal static C3DBufferGeometry.Face IsFace(IC3DIntersectableObject o)
        {
            var face = o as C3DBufferGeometry.Face;
            if (face != null)
            {
                return face;
            }
            var tf = o as ToolShape;
            if (tf != null)
            {
                var cont = tf.Components;
                if (cont.Faces.Length == 1)
                {
                    return cont.Faces[0];
                }
            }
            return null;
        }

        /// <summary>
        /// The ToolShape that contains the chosen result, or null when there are no results or its
        /// container is not a ToolShape.
        /// </summary>
        internal ToolShape SnappedGeometry
        {
            get
            {
                return orderedSnapResults.Count > 0 ? GetSnappedGeometry(orderedSnapResults[0]) : null;
            }
        }

        /// <summary>
        /// Returns the object of the first result whose SnapPoint is null, passing over results
        /// that carry a SnapPoint; null if every result has one.
        /// </summary>
        internal IC3DIntersectableObject FirstSnapObjectIgnoreVertex
        {
            get
            {
                foreach (SnapResult s in orderedSnapResults)
                {
                    if (s.SnapPoint == null)
                    {
                        return s.SnapObject;
                    }
                }
                return null;
            }
        }
        
        /// <summary>
        /// Gives the result's SnappedContainer only when it is a ToolShape, otherwise null. Callers
        /// compare this value with a shape to keep snapping within one shape.
        /// </summary>
        internal static ToolShape GetSnappedGeometry(SnapResult result)
        {
            if (result == null)
            {
                return null;
            }
            // the following ensures that we snap only within the scope of a shape. 
            var gp = result.SnappedContainer as ToolShape;
            if (gp != null)
            {
                return gp;
            }
            return null;
        }

        /// <summary>
        /// Adds a GLOBAL_AXIS guide pair along dir through p, with p as the first source position;
        /// a null p adds nothing.
        /// </summary>
        internal static void AddLocalAxes(Editor3DState est, ICollection<SnapGuide> features, Vector3Df p, Vector3Df dir)
        {
            if (p != null)
            {
                AddSnapGuide(est, features, dir, p, p, null, com.esri.lib3d.snapper.SnapGuide.SnapGuideType.GLOBAL_AXIS);
            }
        }

        private static void AddSnapGuide(Editor3DState est, ICollection<SnapGuide> features, Vector3Df direction,
            Vector3Df p0, Vector3Df sourceObjPos1, Vector3Df sourceObjPos2, SnapGuide.SnapGuideType type)
        {
            // Directions shorter than 0.00001 and the NONE type add nothing, so zero-length
            // directions, such as a cross product of parallel vectors, drop out here.
            if ((direction.Length < 0.00001f) || type == com.esri.lib3d.snapper.SnapGuide.SnapGuideType.NONE)
            {
                return;
            }
            // MulEq scales in place, so without the clone the caller's vector (an axis, or a
            // constant passed in) would be scaled as well.
            direction = direction.Clone(); // careful 
            // time to charge off into the distance so as to get a good angle between the ray that will intersect these
            // lines
            direction.MulEq(Math.Max(
                new C3DSize(est, (float) est.ViewportWidth, C3DSize.Unit.PIXEL).World(p0), 3000));
            // Snapping will be viewport planar - ie within the viewportx/y range, so need to go way out into 
            // the distance to get a decent intersection with the snapping ray. These rays will be heavily filtered 
            // however so not too much effect on performance
            Vector3Df n0 = direction.Negate(null);
            // The guide becomes two half-lines from p0, one along the scaled direction and one
            // along its negation. For a unit direction and a viewport that spans 50 world units at
            // p0, the length is max(50, 3000) = 3000, so the pair covers 6000 units centred on p0.
            Vector3Df v0 = p0.Add(direction);
            Vector3Df v1 = p0.Add(n0);
            // Both lines start at p0, so each guide's V0 is the anchor point; the GLOBAL_PLANE
            // branch of SnapToGuides and the PARALLEL gizmo rely on V0.
            C3DLine line = new C3DLine(p0, v0);
            features.Add(new SnapGuide(line, sourceObjPos1, sourceObjPos2, type));
            line = new C3DLine(p0, v1);
            features.Add(new SnapGuide(line, sourceObjPos1, sourceObjPos2, type));
        }

        /// <summary>
        /// Adds two guide pairs through p: one along mainAxis and one along mainAxis × C_Y. If
        /// mainAxis is parallel to C_Y, the second direction has zero length and AddSnapGuide drops
        /// it.
        /// </summary>
        internal static void AddGlobalAxes(Editor3DState est, ICollection<SnapGuide> features, Vector3Df mainAxis,
            Vector3Df p, SnapGuide.SnapGuideType type)
        {
            if (p != null)
            {
                AddSnapGuide(est, features, mainAxis, p, p, null, type);
                AddSnapGuide(est, features, mainAxis.Cross(Vector3Df.C_Y), p, p, null, type);
            }
        }

        /// <summary>
        /// Same as AddAngled, under the ninety-degree name.
        /// </summary>
        internal static void AddNinetyDegree(Editor3DState est, ICollection<SnapGuide> features, Vector3Df p,
            Vector3Df v1, Vector3Df v2, Vector3Df n)
        {
            AddAngled(est, features, p, v1, v2, n);
        }

        /// <summary>
        /// Takes the edge's two vertex positions and its face normal, so the guide through p lies
        /// in the face's plane, perpendicular to the edge when the normal is perpendicular to the
        /// edge.
        /// </summary>
        internal static void AddNinetyDegree(Editor3DState est, ICollection<SnapGuide> features, Vector3Df p, C3DBufferGeometry.Edge e)
        {
            Vector3Df v1 = e.GetVertex(0).Position;
            Vector3Df v2 = e.GetVertex(1).Position;
            Vector3Df n = e.Face.Normal;
            AddAngled(est, features, p, v1, v2, n);
        }

        // a little awkward, but we need to evaluate the the three possible solutions for
        // 1. in line parallel with input
        // 2. normal to input
        // 3. and a tangent through the point p
        internal static void AddTangentParallelAndNinetyDegree(Editor3DState est, ICollection<SnapGuide> features,
            Vector3Df lineStart, Vector3Df lineDir, Vector3Df tangentStart, Vector3Df tangentEnd, 
            Vector3Df normalPlane)
        {
            // Adds the two ninety-degree tangent guides first, then one or two parallel tangent
            // guides, all anchored at lineStart.
            AddTangentNinetyDegree(est, features, lineStart, lineDir, tangentStart, tangentEnd, normalPlane);
            AddTangentParallel(est, features, lineStart, lineDir, tangentStart, tangentEnd, normalPlane);
        }   
        
        internal static void AddAngled(Editor3DState est, ICollection<SnapGuide> features, Vector3Df p, Vector3Df v1, Vector3Df v2, Vector3Df n)
        {
            // NOTE that the direction of the line is v1->v2
            Vector3Df dir = CalcOrthogonalVector(v1, v2, n);
            // The direction is normalize(v2 − v1) × n, perpendicular to both the edge and n.
            // Source positions are p and v2, which UpdateFeatureGizmos passes to SetupGizmoOrtho;
            // an n parallel to the edge gives a zero direction and no guide.
            AddSnapGuide(est, features, dir, p, p, v2, com.esri.lib3d.snapper.SnapGuide.SnapGuideType.ANGLED);
        }
        
        // all extension lines and parallels for the given edge
        // this routine ASSUMES there's a normal that makes (v1-v2).normalise x (normal) x be the orthogonal 
        // - ie right handed
        internal static void AddExtensionLineAndParallel(Editor3DState est, ICollection<SnapGuide> features, Vector3Df p,
            Vector3Df v1, Vector3Df v2)
        {
            // The direction runs from v2 to v1, and the extension is anchored at the edge
            // midpoint. For v1 = (2,0,0) and v2 = (0,0,0) the direction is (1,0,0) and the anchor
            // is (1,0,0), so the guide lies along the x axis.
            Vector3Df dir = v1.Sub(v2, null).Normalize();
            AddSnapGuide(est, features, dir, v1.Add(v2).Mul(0.5f), v1, v2, com.esri.lib3d.snapper.SnapGuide.SnapGuideType.LINE_EXTENSION);
            if (p != null)
            {
                // The parallel keeps v1 and v2 as sources, and UpdateFeatureGizmos draws its
                // parallel gizmo at their midpoint.
                AddSnapGuide(est, features, dir, p, v1, v2, com.esri.lib3d.snapper.SnapGuide.SnapGuideType.PARALLEL);
            }
        }

        internal static void AddExtensionLineAndParallelPoint(Editor3DState est, ICollection<SnapGuide> features,
            Vector3Df p, Vector3Df v1, Vector3Df dir)
        {
            // Point-and-direction form: the extension is anchored at v1 itself with no second
            // source. The parallel gets v1 as both sources, so its gizmo midpoint is v1.
            AddSnapGuide(est, features, dir, v1, v1, null, com.esri.lib3d.snapper.SnapGuide.SnapGuideType.LINE_EXTENSION);
            if (p != null)
            {
                AddSnapGuide(est, features, dir, p, v1, v1, com.esri.lib3d.snapper.SnapGuide.SnapGuideType.PARALLEL);
            }
        }

        private static Vector3Df CalcOrthogonalVector(Vector3Df p1, Vector3Df p2, Vector3Df normal)
        {
            // Normalized p1→p2 crossed with normal. For p1→p2 along x and normal along z the
            // result is x × z = (0,−1,0).
            return p2.Sub(p1, null).Normalize().Cross(normal, null);
        }

        internal static void AddTangentParallel(Editor3DState est, ICollection<SnapGuide> features, Vector3Df lineStart,
            Vector3Df lineDir, Vector3Df tangentStart, Vector3Df tangentEnd, Vector3Df normalPlane)
        {
            // The tangent runs from tangentEnd to tangentStart. The first guide is the bisector of
            // lineDir and tangentDir rotated 90° about normalPlane; the order in which the two
            // directions are given does not change the bisector.
            Vector3Df tangentDir = tangentStart.Sub(tangentEnd, null).Normalize();
            Vector3Df rotated90 = GetRotated90(GetBestAverage(lineDir, tangentDir), normalPlane);
            AddSnapGuide(est, features, rotated90, lineStart, tangentStart, tangentEnd, com.esri.lib3d.snapper.SnapGuide.SnapGuideType.PARALLEL_TANGENT);
            // The signed dot is used, so identical directions (dot 1) give one guide and opposite
            // ones (dot −1) give two. For a bisector perpendicular to a unit normal, crossing
            // twice gives its negation, so the second guide lies along the bisector itself; guides
            // extend both ways anyway.
            if (tangentDir.Dot(lineDir) < 0.99f) // Numerical precision here :(
            {
                Vector3Df rotated90_2nd = GetRotated90(rotated90, normalPlane);
                AddSnapGuide(est, features, rotated90_2nd, lineStart, tangentStart, tangentEnd, com.esri.lib3d.snapper.SnapGuide.SnapGuideType.PARALLEL_TANGENT);
            }
        }

        private static Vector3Df GetRotated90(Vector3Df dir, Vector3Df n)
        {
            // Cross product with n; this is a true 90° rotation of dir only when dir is
            // perpendicular to n and n has unit length.
            return dir.Cross(n, null);
        }

        private static Vector3Df GetRotated45(Vector3Df dir, Vector3Df n)
        {
            // Sum of dir and its 90° rotation, normalized. With dir (1,0,0) and n (0,0,1) the
            // rotation is (0,−1,0), giving (1,−1,0)/√2, which is 45° from dir.
            Vector3Df rotated90DirFromDir1 = GetRotated90(dir, n);
            return dir.Add(rotated90DirFromDir1).Normalize();
        }

        private static Vector3Df GetBestAverage(Vector3Df dir1, Vector3Df dir2)
        {
            // Flips dir2 when it points away from dir1, so the result bisects the acute angle and
            // opposite inputs do not cancel. For example, (1,0,0) and (−1,0,0) give (1,0,0) rather
            // than a zero vector.
            return (dir1.Dot(dir2) >= 0 ? dir1.Add(dir2) : dir1.Sub(dir2, null)).Normalize();
        }

        internal static void AddTangentNinetyDegree(Editor3DState est, ICollection<SnapGuide> features,
            Vector3Df lineStart, Vector3Df lineDir, Vector3Df tangentStart, Vector3Df tangentEnd, 
            Vector3Df normalPlane)
        {
            // Makes two guides through lineStart at 45° and 135° from the bisector of the line and
            // tangent. With bisector (1,0,0) and n (0,0,1) their directions are (1,−1,0)/√2 and
            // (−1,−1,0)/√2, which are perpendicular to each other.
            Vector3Df tangentDir = tangentStart.Sub(tangentEnd, null).Normalize();
            Vector3Df _45DegreeDirFromDir1 = GetRotated45(GetBestAverage(lineDir, tangentDir), normalPlane);
            AddSnapGuide(est, features, _45DegreeDirFromDir1, lineStart, tangentStart, tangentEnd, com.esri.lib3d.snapper.SnapGuide.SnapGuideType.NINETY_DEGREE_TANGENT);  
            Vector3Df rotated90DirFrom45 = GetRotated90(_45DegreeDirFromDir1, normalPlane);
            AddSnapGuide(est, features, rotated90DirFrom45, lineStart, tangentStart, tangentEnd, com.esri.lib3d.snapper.SnapGuide.SnapGuideType.NINETY_DEGREE_TANGENT);
        }

        /// <summary>
        /// Returns the first result that has no SnapFace, in ranking order. When g is given, the
        /// result must also belong to g through GetSnappedGeometry; a null g accepts any shape.
        /// </summary>
        internal static SnapResult FindFirstSnapObjectIgnoreFacesnap(List<SnapResult> snapResults, ToolShape g)
        {
            foreach (SnapResult s in snapResults)
            {
                if (s.SnapFace == null)
                    if ((g != null && GetSnappedGeometry(s) == g) || g == null)
                        return s;
            }
            return null;
        }

        /// <summary>
        /// Unlike FindFirstSnapObjectIgnoreFacesnap, g is compared directly even when null, so a
        /// null g matches only results whose container is not a ToolShape. Empty input or no match
        /// gives null rather than an empty list.
        /// </summary>
        internal static List<SnapResult> FindSnapObjectsIgnoreFacesnap(List<SnapResult> snapResults, ToolShape g,
            bool filterDistancebased)
        {
            List<SnapResult> result = new ();
            if (snapResults.Count == 0)
            {
                return null;
            }
            // The distance filter measures from the first result's position, even when that result
            // is a face and is itself left out.
            var ref1 = snapResults[0].SnapPosition;
            foreach (SnapResult s in snapResults)
            {
                if (GetSnappedGeometry(s) == g && s.SnapFace == null)
                {
                    // With filtering on, only results within 0.001 of the first position are kept;
                    // with it off, every non-face result in g is kept.
                    if (!filterDistancebased || !(ref1.Distance(s.SnapPosition) > 0.001f))
                    {
                        result.Add(s);
                    }
                }
            }
            return result.Count > 0 ? result : null;
        }

        /// <summary>
        /// Never returns null; an empty input gives an empty list, because the first result is read
        /// only inside the loop.
        /// </summary>
        internal static List<C3DBufferGeometry.Edge> GetAllSnappedEdgeComponents(List<SnapResult> snapResults, 
            bool filterResults)
        {
            List<C3DBufferGeometry.Edge> edges = new ();
            foreach (SnapResult s in snapResults)
            {
                if (s.SnapEdge != null)
                {
                    // With filterResults, only edges hit within 0.001 of the first result's
                    // position are collected. AddIfUnique is used so that one edge snapped by
                    // several results is listed once.
                    if (!filterResults || !(s.SnapPosition.Distance(snapResults[0].SnapPosition) > 0.001f))
                    {
                        CollectionUtilities.AddIfUnique(edges, s.SnapEdge);
                    }
                }
            }
            return edges;
        }

        /// <summary>
        /// Reads through to the UI's list; the snapper keeps no copy.
        /// </summary>
        internal List<C3DLine> AdhocGuides
        {
            get
            {
                return ui.AdhocGuides;
            }
        }

        protected void UpdateUI(Vector3Df preserveLengthOrigin, float preserveLength, SnapTargets st, SnapResult firstObj,
            IC3DIntersectableObject iObj, bool centerSnap)
        {
            // The guide part runs only when GUIDE snapping is on; firstObj must be non-null, since
            // its SnapLine and SnapPosition are read.
            if (st.IsSnappingTo(SnapTargets.SnapTarget.GUIDE))
            {
                IC3DIntersectableObject o3 = null;
                if (firstObj.SnapLine != null)
                {
                    // CombineSnapResults may move the positions of results at the first snap
                    // position onto the intersection with a second line. It runs before
                    // UpdateFeatureGizmos and the gizmo setups, so they read the moved position.
                    o3 = CombineSnapResults(orderedSnapResults, preserveLengthOrigin, preserveLength);
                }
                C3DLine snapResultLine1 = null;
                C3DLine snapResultLine2 = null;

                C3DLine l0 = firstObj.SnapLine as C3DLine;
                if (l0 != null)
                {
                    snapResultLine1 = l0;
                }
                C3DLine l1 = o3 as C3DLine;
                if (l1 != null)
                {
                    snapResultLine2 = l1;
                }
                UpdateFeatureGizmos(snapResultLine1, snapResultLine2, firstObj.SnapPosition);
                // A centre snap takes precedence over the edge gizmo, so an edge snapped at its
                // midpoint shows only the centre gizmo in this branch.
                if (centerSnap)
                {
                    ui.SetupGizmoCenter(firstObj.SnapPosition);
                }
                else if (iObj is C3DBufferGeometry.Edge)
                {
                    ui.SetupGizmoEdge(firstObj.SnapPosition, st.IsValidSnap(iObj), false);
                }
            }
            // Runs whether or not guides are enabled. The first matching kind wins: vertex, then a
            // valid line, then edge, then face. An edge reached here while guides are on gets both
            // SetupGizmoEdge and SetupGizmoLine.
            if (iObj is C3DBufferGeometry.Vertex)
            {
                ui.SetupGizmoVertex(firstObj.SnapPosition, st.IsValidSnap(iObj));
            }
            else if (iObj is C3DLine line && line.IsValidLine)
            {
                ui.SetupGizmoRect(firstObj.SnapPosition, st.IsValidSnap(iObj));
            }
            else if (iObj is C3DBufferGeometry.Edge edge)
            {
                ui.SetupGizmoLine(edge.GetVertex(0).Position, edge.GetVertex(1).Position, st.IsValidSnap(iObj));
            }
            else if (iObj is C3DBufferGeometry.Face)
            {
                ui.SetGizmoVisibility(SnapperUI.Gizmo.FACE, true);
            }
        }

        internal static ISet<C3DBufferGeometry.Edge> FindEdgesFromVertex(C3DBufferGeometry.Vertex v, 
            bool noDegenerates)
        {
            // Walks every face i of the vertex's shape, taking face i's edge count from
            // Container.Faces[0][i]. It keeps edges with either endpoint at v.Index and skips
            // degenerate edges when noDegenerates is set; the set collapses repeats by the Edge
            // type's equality.
            ToolShape g = v.Shape;
            HashSet<C3DBufferGeometry.Edge> edgs = new ();
            for (int i = 0; i < g.FaceCount; i++)
            {
                for (int j = 0; j < g.Container.Faces[0][i]; j++)
                {
                    C3DBufferGeometry.Edge e = g.GetEdge(i, j);
                    if (!noDegenerates || !e.IsDegenerate)
                    {
                        if (e.GetVertexIndex(0) == v.Index || e.GetVertexIndex(1) == v.Index)
                        {
                            edgs.Add(e);
                        }
                    }
                }
            }
            return edgs;
        }

        // Yikes we might be better off doing this in the snapping loop - where we have a different rendering model
        // order to reduce geometery uploads. Here we're parsing and trying to re-determine which faces are snapped to
        // from the edges and vertices.
        internal static HashSet<C3DBufferGeometry.Face> GetAllIndirectlySnappedFaces(List<SnapResult> snapResults)
        {
            // One result can add faces through its vertex, its edge and its own face all at once.
            // The set merges faces that are reached several ways.
            HashSet<C3DBufferGeometry.Face> faces = new ();
            foreach (SnapResult s in snapResults)
            {
                if (s.SnapVertex != null)
                {
                    C3DBufferGeometry.Vertex v = s.SnapVertex;
                    faces.AddRange(v.FindFaces());
                }
                if (s.SnapEdge != null)
                {
                    C3DBufferGeometry.Edge e = s.SnapEdge;
                    faces.AddRange(C3DBufferGeometry.FindFacesFromEdge(e.Geometry, e));
                }
                if (s.SnapFace != null)
                {
                    faces.Add(s.SnapFace);
                }
            }
            return faces;
        }

        internal static int GetFirstFaceIdx(C3DBufferGeometry.Edge edge, C3DBufferGeometry.Vertex vertex)
        {
            // −1 when neither the edge nor the vertex has a face, or both are null.
            IntList ints = GetFaceIdx(edge, vertex);
            return ints.Count > 0 ? ints[0] : -1;
        }

        internal static List<C3DBufferGeometry.Vertex> GetAllSnappedVertexComponents(List<SnapResult> snapResults)
        {
            // Keeps result order and repeats; results without a vertex are skipped.
            List<C3DBufferGeometry.Vertex> vertices = new ();
            foreach (SnapResult s in snapResults)
            {
                if (s.SnapVertex != null)
                {
                    vertices.Add(s.SnapVertex);
                }
            }
            return vertices;
        }

        internal static IntList GetFaceIdx(C3DBufferGeometry.Edge edge, C3DBufferGeometry.Vertex vertex)
        {
            IntList ints = new ();
            // The edge takes precedence: when both are given, the vertex is ignored, and when both
            // are null the list is empty.
            if (edge != null)
            {
                ints.AddRange(C3DBufferGeometry.FindFacesFromEdge(edge.Geometry, edge.GetVertexIndex(0), edge.GetVertexIndex(1)));
            }
            else if (vertex != null)
            {
                // Faces[0] holds each face's vertex count and Indices[0] the flattened vertex
                // indices, read with a running offset a. For counts [3,4], indices [0,1,2,2,3,4,5]
                // and vertex 2, the vertex appears at offsets 2 and 3, giving faces [0,1]; a face
                // that lists the vertex twice is added twice.
                C3DBufferGeometry bB = vertex.Geometry;
                int[] indices = bB.Container.Indices[0];
                int[] counts = bB.Container.Faces[0];
                int j = vertex.Index;
                int a = 0;
                for (int i = 0; i < counts.Length; i++)
                {
                    int nextA = a + counts[i];
                    for (; a < nextA; a++)
                    {
                        if (j == indices[a])
                        {
                            ints.Add(i);
                        }
                    }
                }
            }
            return ints;
        }
        
        protected static void SnapToGuides(RayIntersectionResult rir, float[][] frustumMat, C3DRay ray, float tolerance,
            List<SnapGuide> snapGuides)
        {
            // Vertex hits and ordinary line hits collect here, so that only they go through
            // CheckAgainstFrustum; GLOBAL_PLANE hits go straight into rir.
            RayIntersectionResult tmpRir = new ();
            foreach (SnapGuide guide in snapGuides)
            {
                // A VERTEX guide is accepted when its first source position, transformed by the
                // matrix at index 8 of frustumMat, falls inside the box from zero to one on each
                // axis; the hit is the source position itself.
                if (guide.snapType == com.esri.lib3d.snapper.SnapGuide.SnapGuideType.VERTEX) // transform before check
                {
                    // A fresh vector each time, because ApplyMatrix writes into its component
                    // array.
                    Vector3Df tmpIsect = new Vector3Df();
                    Utilities3D.ApplyMatrix(frustumMat[8], guide.sourceObjPos1.c, 0, tmpIsect.c);
                    if (OverlapUtilities.PointBox3D(Vector3Df.C_ZERO.c, Vector3Df.C_ONE.c, tmpIsect.c))
                    {
                        tmpRir.Add(guide.line, guide.sourceObjPos1, 0.1f);
                    }
                }
                else if (guide.snapType == com.esri.lib3d.snapper.SnapGuide.SnapGuideType.GLOBAL_PLANE && !float.IsNaN(tolerance) &&
                         guide.line.V0.Distance(ray.origin) > tolerance)
                {
                    // GLOBAL_PLANE is tried only with a real tolerance and a ray origin farther
                    // than the tolerance from the guide's start. The plane holds the guide and has
                    // normal Direction × C_Y; a hit needs the origin within tolerance of that
                    // plane and ahead of V0 along the direction, and is placed at the origin's
                    // projection.
                    Plane3D plane = new Plane3D(guide.line.Direction.Cross(Vector3Df.C_Y), guide.line.V0);
                    if (plane.PointDistanceAbs(ray.origin) < tolerance &&
                        guide.line.V0.Sub(ray.origin, null).Dot(guide.line.Direction) < 0)
                    {
                        rir.Add(guide.line, plane.Project(ray.origin), 0.1f);
                    }
                }
                else // transform inside
                {
                    // Every other guide type intersects its line with the ray, and the
                    // intersection applies the transform.
                    guide.line.GetRayIntersection(frustumMat[8], IntersectionModeRay.SHAPE, ray, tmpRir);
                }
            }
            // Frustum checking covers only tmpRir, and the surviving hits are appended after the
            // entries already in rir.
            C3DObjectSet.CheckAgainstFrustum(frustumMat, tmpRir);
            rir.AddRange(tmpRir);
        }

        /// <summary>
        /// Linear search comparing each guide's line with o as the same object; null for anything
        /// that is not one of the current guide lines.
        /// </summary>
        protected SnapGuide FindSnappingFeature(IC3DIntersectableObject o)
        {
            foreach (SnapGuide guide in snapGuides)
            {
                if (guide.line == o)
                {
                    return guide;
                }
            }
            return null;
        }

        /// <summary>
        /// The list is first ordered along the ray. If snapToFeatures is set, guide hits are then
        /// ordered by the order in which SnapGuideType values are declared and placed ahead of
        /// non-guide hits; that sort is stable, so the ray order holds among equal entries.
        /// </summary>
        protected void SortSnapResults(RayIntersectionResult rir, C3DRay ray, bool snapToFeatures)
        {
            // Ordering along the ray comes first, so the stable priority sort below falls back to
            // this order.
            rir.Sort(ray, false);
            // sort regarding the priorities defined by SnapGuide.snapType:
            if (snapToFeatures)
            {
                // Every comparison searches snapGuides for each line entry, so the cost grows with
                // both the hit count and the guide count. A C3DLine that is not a current guide,
                // such as an ad hoc guide, ranks as a non-guide hit.
                List<RayIntersectionResult.Entry> sortedEntries = rir.OrderBy(e => e, Comparer<RayIntersectionResult.Entry>.Create(delegate
                    (RayIntersectionResult.Entry e0, RayIntersectionResult.Entry e1)
                {
                    SnapGuide guide0 = null;
                    SnapGuide guide1 = null;
                    if (e0.obj is C3DLine)
                    {
                        guide0 = FindSnappingFeature(e0.obj);
                    }
                    if (e1.obj is C3DLine)
                    {
                        guide1 = FindSnappingFeature(e1.obj);
                    }
                    if (guide0 != null && guide1 != null)
                    {
                        return guide0.snapType.CompareTo(guide1.snapType);
                    }
                    else if (guide0 == null && guide1 != null)
                    {
                        // A positive result places the non-guide e0 after the guide e1.
                        return 1;
                    }
                    else if (guide0 != null && guide1 == null)
                    {
                        return -1;
                    }
                    return 0;
                }
                )).ToList();
                // The sorted entries are put back into the same rir, so callers holding that
                // object see the new order.
                rir.Clear();
                rir.AddRange(sortedEntries);
            }
        }

        protected static void PreserveLength(RayIntersectionResult rir, Vector3Df preservedLengthOrigin, 
            float preservedLength, float[] frustumMat)
        {
            // Only entries whose object is an IC3DVertexProvider are examined; all other entries
            // pass through unchanged.
            HashSet<RayIntersectionResult.Entry> remove = new ();
            foreach (RayIntersectionResult.Entry e in rir)
            {
                IC3DVertexProvider v = e.obj as IC3DVertexProvider;
                if (v != null)
                {
                    // A single point is kept only when its distance from the origin matches the
                    // preserved length within 0.001.
                    if (v.VertexCount == 1) // 1 point
                    {
                        if (Math.Abs(e.isect.Distance(preservedLengthOrigin) - preservedLength) > 0.001)
                        {
                            remove.Add(e); // remove all not satisfying point...
                        }
                    }
                    else if (v.VertexCount == 2) // line
                    {
                        float[] vertices = new float[v.VertexCount * 3];
                        v.CopyVertices(vertices, 0);
                        Vector3Df v0 = new Vector3Df(vertices[0], vertices[1], vertices[2]);
                        Vector3Df v1 = new Vector3Df(vertices[3], vertices[4], vertices[5]);
                        // A two-vertex line is cut with the sphere of radius preservedLength
                        // around the origin. The first cut point that, transformed by frustumMat,
                        // lies in the zero-to-one box becomes the hit; otherwise the entry is
                        // dropped.
                        IntersectionUtilities.SegmentSphereResult result = IntersectionUtilities.SegmentSphere3D(
                            v0, v1, preservedLengthOrigin, preservedLength);

                        bool satisfied = false;
                        if (result.type != IntersectionUtilities.SegmentSphereResult.Type.NOT_INTERSECTING)
                        {
                            foreach (Vector3Df isect in result.intersecions)
                            {
                                float[] isect_ = new float[3];
                                Utilities3D.ApplyMatrix(frustumMat, isect.c, 0, isect_);
                                if (OverlapUtilities.PointBox3D(Vector3Df.C_ZERO.c, Vector3Df.C_ONE.c, isect_))
                                {
                                    // Set overwrites the entry's existing vector in place rather
                                    // than assigning a new one.
                                    e.isect.Set(isect);
                                    satisfied = true;
                                    break;
                                }
                            }
                        }
                        if (!satisfied)
                        {
                            remove.Add(e); // remove all not satisfying line...
                        }
                    }
                    else if (v.VertexCount > 2) // face
                    {
                        // Faces are never dropped: the hit is pushed along the ray from the origin
                        // onto the sphere. With origin (0,0,0), length 5 and a hit at (6,0,8), the
                        // direction is (0.6,0,0.8) and the hit becomes (3,0,4).
                        e.isect = preservedLengthOrigin.Add(e.isect.Sub(preservedLengthOrigin, null).Normalize()
                            .Scale(preservedLength));
                    }
                }
            }
            rir.RemoveAll(remove);
        }

        private static bool HasFaceVertex(C3DBufferGeometry.Face f, C3DBufferGeometry.Vertex v)
        {
            // Vertex indices are only comparable within one object, so faces and vertices from
            // different super objects never match.
            if (f.SuperObject != v.SuperObject)
            {
                return false;
            }
            return f.HasVertexIdx(v.Index);
        }

        // Priority/SnapObject resolution mechanism - ok now that we only set the dragable graphic after we're done snapping this
        // doesn't upset the tool
        internal static RayIntersectionResult.Entry GetHighestPrioritySnapObject(RayIntersectionResult rir, SnapTargets st)
        {
            // Priority is vertex, then edge, then guide, then face. A vertex, edge or guide is
            // accepted only if it lies on or before the first face along the ray, or belongs to
            // that face. Example: with [face F, edge E of another face, vertex V of F], V wins
            // although it lies behind F, and E alone would be rejected.
            C3DBufferGeometry.Face f0 = null;
            Vector3Df f0_isect = null;
            // Objects the targets reject are removed from rir itself, so the caller's list is
            // pruned too.
            HashSet<RayIntersectionResult.Entry> toRemove = new ();
            foreach (RayIntersectionResult.Entry e in rir)
            {
                IC3DIntersectableObject o = e.obj;
                if (!st.IsValidObject(o))
                {
                    toRemove.Add(e);
                }
            }
            rir.RemoveAll(toRemove);
            // With no face found, this index stays at Count, so the "at or before the face" test
            // passes for every entry.
            int first_Face_Index = rir.Count; // future adhoc
            // Face-like hits, including single-face ToolShapes through IsFace, are searched under
            // FACE or SHAPE targets, but a face is returned at the end whenever one was found.
            if (st.IsSnappingTo(SnapTargets.SnapTarget.FACE) || st.IsSnappingTo(SnapTargets.SnapTarget.SHAPE))
            {
                foreach (RayIntersectionResult.Entry e in rir)
                {
                    f0 = IsFace(e.obj);
                    if (f0 != null)
                    {
                        f0_isect = e.isect;
                        first_Face_Index = rir.IndexOf(e);
                        break; // buh bye
                    }
                }
            }
            if (st.IsSnappingTo(SnapTargets.SnapTarget.SHAPE))
            {
                foreach (RayIntersectionResult.Entry e in rir)
                {
                    IC3DIntersectableObject o = e.obj;
                    if (st.IsSnappingTo(SnapTargets.SnapTarget.SHAPE))
                    {
                        C3DBufferGeometry.Vertex v0 = o as C3DBufferGeometry.Vertex;
                        if (v0 != null)
                        {
                            if (f0 == null || HasFaceVertex(f0, v0) || rir.IndexOf(e) <= first_Face_Index)
                            { 
                                return e;
                            }
                        }
                    }
                }
                foreach (RayIntersectionResult.Entry e in rir)
                {
                    IC3DIntersectableObject o = e.obj;
                    if (st.IsSnappingTo(SnapTargets.SnapTarget.SHAPE))
                    {
                        C3DBufferGeometry.Edge e0 = o as C3DBufferGeometry.Edge;
                        if (e0 != null)
                        {
                            if (f0 == null || e0.Face == f0 || rir.IndexOf(e) <= first_Face_Index)
                            {
                                return e;
                            }
                        }
                    }
                }
            }
            if (st.IsSnappingTo(SnapTargets.SnapTarget.GUIDE))
            {
                foreach (RayIntersectionResult.Entry e in rir)
                {
                    if (e.obj is C3DLine)
                    {
                        if (f0 == null || rir.IndexOf(e) <= first_Face_Index)
                        {
                            return e;
                        }
                    }
                }
            }
            // at this stage 'prefer' the face over the shape
            if (f0_isect != null)
            {
                // A new entry is built from the resolved face, so a single-face ToolShape hit
                // yields its face, not the shape.
                return new RayIntersectionResult.Entry(f0, f0_isect, 0);
            }
            return null;
        }
        
        internal static SnapResult GetSnapResultFromObject(IC3DIntersectableObject o, Vector3Df isect, SnapTargets st)
        {
            IC3DIntersectableObject snapObject = null;
            // careful of ordering here. ToolShape check must be before Face check as a ToolShape with a single Face is also a face
            if (o is C3DBufferGeometry.Vertex || o is C3DBufferGeometry.Edge || o is C3DLine)
            {
                // Vertices, edges and lines are kept as they are. Faces and ToolShapes go through
                // IsFace, so a multi-face shape, or any other object, yields no result.
                snapObject = o;
            }
            else if (o is C3DBufferGeometry.Face || o is ToolShape)
            {
                snapObject = IsFace(o);
            }
            
            if (snapObject == null)
            {
                return null;
            }
            
            // An object whose SnapType is NONE never produces a result.
            if (snapObject.SnapType == SnapType.NONE)
            {
                return null;
            }
            
            // A vertex snaps exactly to its own position whatever the hit point was. Other kinds
            // clone the hit so that later in-place changes to the entry do not move the result.
            Vector3Df snapPos;
            C3DBufferGeometry.Vertex v = snapObject as C3DBufferGeometry.Vertex;
            if (v != null)
            {
                snapPos = v.Position;
            }
            else
            {
                snapPos = isect.Clone();
            }
            
            // When the targets reject the object as a snap, the result still carries the position
            // but has a null object.
            return new SnapResult(st.IsValidSnap(snapObject) ? snapObject : null, snapPos);
        }

        protected static void GetAllValidSnapObject(RayIntersectionResult rir, object objToIgnore, SnapTargets st,
            List<SnapResult> resultsInOut)
        {
            foreach (RayIntersectionResult.Entry e in rir)
            {
                IC3DIntersectableObject o = e.obj;
                // ignore the object that is driving the rubberband...
                if (o != objToIgnore && st.IsValidObject(o))
                {
                    // objToIgnore is compared by reference, so only that exact object is skipped.
                    SnapResult snapResult = GetSnapResultFromObject(o, e.isect, st);
                    if (snapResult != null)
                    {
                        // A result is collected only when its kind matches an enabled target:
                        // face-like objects for FACE, vertices and edges for SHAPE, lines for
                        // GUIDE. A result whose object was nulled by IsValidSnap is still added
                        // when the entry's kind matches.
                        if (st.IsSnappingTo(SnapTargets.SnapTarget.FACE) && IsFace(o) != null
                            || st.IsSnappingTo(SnapTargets.SnapTarget.SHAPE) && o is C3DBufferGeometry.Vertex
                            || st.IsSnappingTo(SnapTargets.SnapTarget.SHAPE) && o is C3DBufferGeometry.Edge
                            || st.IsSnappingTo(SnapTargets.SnapTarget.GUIDE) && o is C3DLine)
                        {
                            resultsInOut.Add(snapResult);
                        }
                    }
                }
            }
        }
  
        protected IC3DIntersectableObject ChooseSnapResults(C3DCursor cursor, RayIntersectionResult rir, 
            bool preserveLength, float[] frustumMat, ref C3DRay ray, SnapTargets st)
        {
            // remove all entities not supporting a constraint type
            RayIntersectionResult tmp01 = new ();
            // Keeps only hits whose SnapType the cursor accepts, copying their object and hit
            // point into a fresh list.
            foreach (RayIntersectionResult.Entry e in rir)
            {
                if (cursor.snapTypes.Contains(e.obj.SnapType))
                {
                    tmp01.Add(e.obj, e.isect);
                }
            }
            // resolution of snap object based upon regime (snapping priorities)
            RayIntersectionResult.Entry highestPrioSnapObject = GetHighestPrioritySnapObject(tmp01, st);
            // should be just vertex/edge/face or guide:
            SnapResult firstObj = highestPrioSnapObject != null
                ? GetSnapResultFromObject(highestPrioSnapObject.obj, highestPrioSnapObject.isect, st)
                : null;
            // Results are appended without clearing first, so earlier results stay unless the
            // caller cleared the list, as Unsnap does.
            if (firstObj != null)
            {
                orderedSnapResults.Add(firstObj);
                if (!preserveLength)
                {
                    // The first object is excluded here so that it is not listed twice; every
                    // other valid hit follows it in ray-sorted order.
                    GetAllValidSnapObject(tmp01, firstObj.SnapObject, st, orderedSnapResults);
                    Vector3Df firstSnappedPos = firstObj.SnapPosition;
                    // The ray is replaced through the ref parameter with one aimed at the screen
                    // position of the first snap. The face and line re-intersection below and the
                    // caller's later use of the ray then follow that point.
                    ray = est.GetViewRay(est.NewCursor2D(false, cursor, est.TaldaFenViewport(firstSnappedPos)));

                    foreach (SnapResult r in orderedSnapResults)
                    {
                        if (r.SnapFace != null)
                        {
                            RayIntersectionResult rirForFaces = new RayIntersectionResult();
                            r.SnapFace.GetRayIntersection(frustumMat, IntersectionModeRay.SHAPE, ray, rirForFaces);
                            if (rirForFaces.Count > 0)
                            {
                                // Only face and line results are moved onto the new ray; vertex
                                // and edge results keep their positions.
                                r.SnapPosition = rirForFaces[0].isect;
                            }
                        }
                        else if (r.SnapLine != null)
                        {
                            RayIntersectionResult rirForLines = new RayIntersectionResult();
                            r.SnapLine.GetRayIntersection(frustumMat, IntersectionModeRay.COMPONENT, ray, rirForLines);
                            if (rirForLines.Count > 0)
                            {
                                r.SnapPosition = rirForLines[0].isect;
                            }
                        }
                    }
                    
                    // Distances are measured from the first position as captured before
                    // re-intersection, against the snapping rectangle size converted to world
                    // units there.
                    float rectSize = est.SNAPPING_RECT_SIZE.World(firstSnappedPos);
                    // The loop starts at 1 so that the chosen result always stays, and i is
                    // stepped back after each removal so that no entry is skipped. With a size of
                    // 0.5, results 0.2 and 0.7 away keep the first and drop the second.
                    for (int i = 1; i < orderedSnapResults.Count; i++)
                    {
                        if (firstSnappedPos.Distance(orderedSnapResults[i].SnapPosition) > rectSize)
                        {
                            orderedSnapResults.RemoveAt(i);
                            i--;
                        }
                    }
                }
                // Returns the winning hit object even when the result's SnapObject was nulled as
                // an invalid snap.
                return highestPrioSnapObject.obj; // out
            }
            return null;
        }

        internal static void SnapToShapes(RayIntersectionResult rir, float[] frustumMat, C3DRay ray, bool snapToShapes)
        {
            // When disabled, rir is left untouched.
            if (!snapToShapes)
            {
                return;
            }
            RayIntersectionResult tmp = new ();
            HashSet<RayIntersectionResult.Entry> remove = new ();
            foreach (RayIntersectionResult.Entry e in rir)
            {
                ToolShape g = e.obj as ToolShape;
                if (g != null)
                {
                    // Each ToolShape entry is replaced by the component hits its own intersection
                    // produces. New hits are gathered in tmp and added before removal, so the loop
                    // never changes rir while iterating it.
                    remove.Add(e);
                    g.GetRayIntersectionComponent(frustumMat, IntersectionModeRay.COMPONENT, ray, tmp);
                }
            }
            rir.AddRange(tmp);
            rir.RemoveAll(remove);
        }

        protected static void SnapToCenters(Editor3DState est, RayIntersectionResult rir,
            List<C3DBufferGeometry.Edge> centerSnaps, bool snapToCenters)
        {
            // When disabled, no hit moves and centerSnaps stays unchanged.
            if (!snapToCenters)
            {
                return;
            }
            foreach (RayIntersectionResult.Entry e in rir)
            {
                C3DBufferGeometry.Edge edge = e.obj as C3DBufferGeometry.Edge;
                if (edge != null)
                {
                    Vector3Df v0 = edge.GetVertex(0).Position;
                    Vector3Df v1 = edge.GetVertex(1).Position;
                    // The midpoint is computed in place: center holds v0 + v1, and Mul writes half
                    // of it back into the same vector.
                    Vector3Df center = v0.Add(v1);
                    center.Mul(0.5f, center);
                    // The pull-in radius is the snapping area size converted to world units at the
                    // hit. For edge (0,0,0)–(4,0,0) with a radius of 0.3, a hit at (2.2,0,0) is
                    // 0.2 away, so it moves to (2,0,0) and the edge is recorded as a centre snap.
                    float centerEps = est.SNAPPING_AREA_SIZE2.World(e.isect);
                    if (e.isect.Distance(center) < centerEps)
                    {
                        e.isect.Set(center);
                        centerSnaps.Add(edge);
                    }
                }
            }
        }

        protected static void FilterSnapResults(RayIntersectionResult rir, Vector3Df snapPositionFilter)
        {
            // Keeps only hits within 0.001 of snapPositionFilter, so in practice only hits at that
            // exact position survive.
            HashSet<RayIntersectionResult.Entry> filteredOut = new ();
            foreach (RayIntersectionResult.Entry e in rir)
            {
                if (e.isect.Distance(snapPositionFilter) > 0.001f)
                {
                    filteredOut.Add(e);
                }
            }
            rir.RemoveAll(filteredOut);
        }

        // Really this should ALREADY be computed from the ray, so I don't think this would be needed if we had kept around ray
        // intersections in our results - ie in the tool for the trace/drag mechanism
        private static IC3DIntersectableObject CombineSnapResults(List<SnapResult> snapResults, Vector3Df preserveLengthOrigin,
            float preserveLength)
        {
            // Needs at least two results, and the first result's SnapLine must be a two-vertex
            // provider; otherwise the first line alone drives the snap and null is returned.
            if (snapResults.Count < 2)
            {
                return null;
            }
            IC3DIntersectableObject o = snapResults[0].SnapLine;
            if (o == null || !(o is IC3DVertexProvider))
            {
                return null;
            }
            IC3DVertexProvider v = (IC3DVertexProvider) o;
            if (v.VertexCount != 2)
            {
                return null;
            }
            float[] vertices = new float[v.VertexCount * 3];
            v.CopyVertices(vertices, 0);
            Vector3Df v0 = new Vector3Df(vertices[0], vertices[1], vertices[2]);
            Vector3Df v1 = new Vector3Df(vertices[3], vertices[4], vertices[5]);
            Vector3Df v2, v3;
            IntersectionUtilities.SegmentSegment3DResult resultCache = new IntersectionUtilities.SegmentSegment3DResult();
            // Later results are tried in ranking order, and only two-vertex lines are considered;
            // the first line that passes every test is returned.
            for (int i = 1; i < snapResults.Count; i++)
            {
                o = snapResults[i].SnapLine;
                if (o == null)
                {
                    continue;
                }
                v = o as IC3DVertexProvider;
                if (v == null)
                {
                    continue;
                }
                v = (IC3DVertexProvider) o;
                if (v.VertexCount != 2)
                {
                    continue;
                }
                vertices = new float[v.VertexCount * 3];
                v.CopyVertices(vertices, 0);
                v2 = new Vector3Df(vertices[0], vertices[1], vertices[2]);
                v3 = new Vector3Df(vertices[3], vertices[4], vertices[5]);
                // colinear lines don't help - we want some sort of angle between the lines to get a better snap position
                if (Math.Abs(v0.Sub(v1, null).Normalize().Dot(v2.Sub(v3, null).Normalize())) > .9f)
                {
                    // Lines whose directions have an absolute cosine above 0.9 (within about 26°
                    // of parallel, either way) give no usable crossing point.
                    continue;
                }
                IntersectionUtilities.SegmentSegment3D(v0, v1, v2, v3, resultCache);
                // this snapping of segments is 2D in nature - otherwise we have to define some half arsed 3D
                // semantics for snapping results and we wouldn't know which z to use, we also assume
                // that we're only concerned about MOUSE movements (2D), which should be proportionately
                // improved with low parallax.
                if (!resultCache.IsBelowTreshhold(0.001f) ||
                    resultCache.type == IntersectionUtilities.SegmentSegment3DResult.Type.SHARED_VERTEX)
                {
                    // The segments must pass within the 0.001 threshold, and touching only at a
                    // shared vertex does not count as a crossing.
                    continue;
                }
                // When a preserved length is active, the crossing must lie at that length from the
                // origin within 0.001.
                if (preserveLengthOrigin != null)
                {
                    float l = (float) Math.Abs(resultCache.p0.Distance(preserveLengthOrigin) - preserveLength);
                    if (l > .001)
                    {
                        continue;
                    }
                }
                // Every result that sat within 0.001 of the first position, including the first
                // result itself, moves to the crossing point p0.
                Vector3Df posOld = new Vector3Df(snapResults[0].SnapPosition);
                foreach (SnapResult r in snapResults)
                {
                    if (r.SnapPosition.Distance(posOld) < .001f)
                    {
                        r.SnapPosition = resultCache.p0;
                    }
                }
                return o;
            }
            return null;
        }

        private void UpdateFeatureGizmos(C3DLine l1, C3DLine l2, Vector3Df snapPosition)
        {
            // Slot 0 shows the first line and slot 1 the second. The ninety-degree tangent case
            // also uses slots 2 and 3. Guide types without a case below, such as LINE_EXTENSION or
            // GLOBAL_AXIS, get only the extra line.
            for (int i = 0; i < 2; i++)
            {
                C3DLine l = i == 0 ? l1 : l2;
                if (l != null)
                {
                    ui.SetupGizmoExtraLine(i, l.V0, l.V1);
                    SnapGuide guide = FindSnappingFeature(l);
                    if (guide != null)
                    {
                        if (guide.snapType == com.esri.lib3d.snapper.SnapGuide.SnapGuideType.ANGLED)
                        {
                            // For guides from AddAngled, the first source is the anchor point and
                            // the second is v2.
                            ui.SetupGizmoOrtho(i, guide.sourceObjPos1, guide.sourceObjPos2, l.Direction);
                        }
                        else if (guide.snapType == com.esri.lib3d.snapper.SnapGuide.SnapGuideType.PARALLEL)
                        {
                            // The parallel gizmo links the midpoint of the source segment with the
                            // midpoint between the guide's start and the snap position.
                            ui.SetupGizmoParallel(i, guide.sourceObjPos1.Add(guide.sourceObjPos2).Mul(.5f),
                                l.V0.Add(snapPosition).MulEq(.5f), l.Direction);
                        }
                        else if (guide.snapType == com.esri.lib3d.snapper.SnapGuide.SnapGuideType.NINETY_DEGREE_TANGENT)
                        {
                            // Drops a perpendicular from the snap position onto the tangent line
                            // to find the foot v2. The ortho mark goes at the foot, slot i is set
                            // a second time to the line from foot to snap, and slot i+2 to the
                            // line from tangent start to foot.
                            Vector3Df v = guide.sourceObjPos1.Sub(guide.sourceObjPos2, null).Normalize();
                            Vector3Df v2 = GeometryUtilities.ClosestPointOnLine(guide.sourceObjPos1, v, snapPosition);
                            Vector3Df lineDir = snapPosition.Sub(v2, null).Normalize();
                            ui.SetupGizmoOrtho(i, v2, guide.sourceObjPos2, lineDir);
                            ui.SetupGizmoExtraLine(i, v2, snapPosition);
                            ui.SetupGizmoExtraLine(i+2,guide.sourceObjPos1,v2);
                        }
                        else if (guide.snapType == com.esri.lib3d.snapper.SnapGuide.SnapGuideType.PARALLEL_TANGENT)
                        {
                            Vector3Df v = guide.sourceObjPos1.Sub(guide.sourceObjPos2, null).Normalize();
                            ui.SetupGizmoParallel(i, guide.sourceObjPos1.Add(guide.sourceObjPos2).Mul(.5f),
                                snapPosition, v);
                            // Draws a copy of the tangent, the same length and centred on the
                            // snap. For a tangent from (0,0,0) to (2,0,0) and a snap at (5,3,0),
                            // the line runs from (4,3,0) to (6,3,0), setting slot i a second time.
                            Vector3Df v1 = guide.sourceObjPos1.Sub(guide.sourceObjPos2, null).Mul(.5f);
                            ui.SetupGizmoExtraLine(i, snapPosition.Add(v1), snapPosition.Sub(v1, null));
                        }
                    }
                }
            }
        }

        internal void ToggleAdHocGuide()
        {
            // Forwards to the UI, which owns the ad hoc guides.
            ui.ToggleAdHocGuid();
        }

        internal void FindAdHocGuideCandidate(C3DCursor cursor, SnapTargets snapTargets)
        {
            // Candidate search happens in the UI; the snapper's results and guides are not
            // touched.
            ui.FindAdHocGuideCandidate(cursor, snapTargets);
        }

        public override string ToString()
        {
            // Text form of the current snap results only; guides are not included.
            return TextUtilities.ToString(orderedSnapResults);
        }
        
        // doubtful to be persisted 
        internal void AddSnapsFrom(C3DCursor cursor)
        {
            // Nothing is added unless the cursor snapped. Each fallback runs only while the list
            // is still empty, so existing results are never replaced: first the cursor's own
            // snaps, then a Z_HISTORY position, then a GRID position.
            if (!cursor.DidSnap)
            {
                return;
            }
            if (SnapResults.Count == 0)
            {
                foreach (SnapResult sn in cursor.Snap(est))
                {
                    SnapResults.Add(sn); // either the lowest priority vertex, edge, face or shape, which (I don't believe
                                         // we need the face) or the filtered snap, if the z-lock is on
                }
            }
            if (SnapResults.Count == 0)
            {
                // this is used by ZLock - so we can snap somewhere 
                if (cursor.DidSnapTo(SnapType.Z_HISTORY))
                {
                    // The fallback results are built from the cursor's SnapOrCursor3D position
                    // alone.
                    SnapResults.Add(new SnapResult(cursor.SnapOrCursor3D)); //  if cross is locked (history is locked z is not), this is the driving result list
                }
            }
            if (SnapResults.Count == 0)
            {
                // this is used by GridLock - so we can snap somewhere
                if (cursor.DidSnapTo(SnapType.GRID))
                {
                    SnapResults.Add(new SnapResult(cursor.SnapOrCursor3D));
                }
            }
        }
        
        internal bool DidSnapTo(SnapType snapType)
        {
            // True when any result, not only the first, has the given SnapType; false for an empty
            // list.
            foreach (SnapResult s in orderedSnapResults)
            {
                if (s.SnapType == snapType)
                {
                    return true;
                }
            }
            return false;
        }
    }
    
}
