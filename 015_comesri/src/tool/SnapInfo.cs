/*
 * Represents one snap hit: its type, 2D and 3D positions, surface normal and optional source
 * point. It is built either directly or by unpacking one record from a flat double array laid out
 * by the offset constants. Two snap queries against the editor are computed lazily and cached. The
 * first snaps at the 3D point. The second, when a source point exists, snaps at the source and
 * keeps only components whose type is compatible with this hit's type. SnapTargetsForSnapInfos
 * maps the snap type to a target category.
 */
using System;
using System.Collections.Generic;
using com.esri.math;
using com.esri.lib3d.snapper;
using com.esri.lib3d;

namespace com.esri.tool
{
    class SnapInfo
    {
        // keep in sync with enums in editor3d.h
        const int SI_SNAP_TYPE = 0;
        const int SI_SNAP_2D = 1;
        /// <summary>
        /// Record layout: type at slot 0, 2D at 1–2, 3D at 3–5, normal at 6–8 and source at 9–11,
        /// giving SI_SIZEOF 12.
        /// </summary>
        const int SI_SNAP_3D = 1 + 2;
        const int SI_SNAP_NORMAL = 1 + 2 + 3;  // 3 wide
        const int SI_SNAP_SOURCE = 1 + 2 + 3 + 3;  // 3 wide
        // keep in sync with native editor3d.h DNLAYER_SI_SIZEOF
        internal const int SI_SIZEOF = 12; //  (1 + 2 + 3 + 3 + 3);
        internal SnapType snapType;
        internal Vector2Df snap2D;
        internal Vector3Df snap3D;
        internal Vector3Df snapNormal;
        internal Vector3Df snapSource;

        List<SnapResult> snap;
        bool snapValid;
        List<SnapResult> sourceSnap;
        bool sourceSnapValid;

        internal SnapInfo(SnapType snapType, Vector2Df snap2D, Vector3Df snap3D, Vector3Df snapNormal, Vector3Df snapSource)
        {
            this.snapType = snapType;
            this.snap2D = snap2D;
            this.snap3D = snap3D;
            // A null normal or source is replaced with a vector built from Vector3Df.C_NaN rather
            // than stored as null.
            this.snapNormal = snapNormal ?? new Vector3Df(Vector3Df.C_NaN);
            this.snapSource = snapSource ?? new Vector3Df(Vector3Df.C_NaN);
        }

        internal SnapInfo(double[] snapResults, int infoIdx)
        {
            // Records follow a header of ViewSnapResult.SR_SIZEOF doubles. Record i starts at
            // SR_SIZEOF + i*SI_SIZEOF; for example, i=2 starts at 9+24=33. The type slot is cast
            // from double to the enum, truncating toward zero.
            int idx = ViewSnapResult.SR_SIZEOF + infoIdx * SI_SIZEOF;
            snapType = (SnapType)snapResults[idx + SI_SNAP_TYPE];
            snap2D = new Vector2Df(snapResults[idx + SI_SNAP_2D],
                snapResults[idx + SI_SNAP_2D + 1]);
            snap3D = new Vector3Df(snapResults[idx + SI_SNAP_3D],
                snapResults[idx + SI_SNAP_3D + 1], snapResults[idx + SI_SNAP_3D + 2]);
            snapNormal = new Vector3Df(snapResults[idx + SI_SNAP_NORMAL],
                snapResults[idx + SI_SNAP_NORMAL + 1], snapResults[idx + SI_SNAP_NORMAL + 2]);
            snapSource = new Vector3Df(snapResults[idx + SI_SNAP_SOURCE],
                snapResults[idx + SI_SNAP_SOURCE + 1], snapResults[idx + SI_SNAP_SOURCE + 2]);
        }

        internal bool HasSourceSnap => snapSource.IsValid;

        internal SnapTargets SnapTargetsForSnapInfos(C3DCursor cursor)
        {
            SnapTargets snapTargets = new SnapTargets(cursor);
            // Only the first matching branch applies, and component types map to SHAPE. Any other
            // type adds nothing, leaving targets derived from the cursor alone.
            if (snapType == SnapType.SHAPE)
            {
                snapTargets.Add(SnapTargets.SnapTarget.SHAPE);
            }
            else if (snapType == SnapType.FACE)
            {
                snapTargets.Add(SnapTargets.SnapTarget.FACE);
            }
            else if (snapType == SnapType.GUIDE)
            {
                snapTargets.Add(SnapTargets.SnapTarget.GUIDE);
            }
            else if (snapType == SnapType.CENTER)
            {
                snapTargets.Add(SnapTargets.SnapTarget.CENTER);
            }
            else if (C3DCursor.SNAP_ALL_COMPONENTS.Contains(snapType))
            {
                snapTargets.Add(SnapTargets.SnapTarget.SHAPE);
            }
            return snapTargets;
        }

        internal List<SnapResult> Snap(Editor3DState est, HashSet<SnapType> snapTypes)
        {
            // The first call queries est.Snap with the given types. Later calls return the cached
            // list and ignore the snapTypes argument. Because snapValid is checked, a null result
            // is also cached and the query is not repeated.
            if (snap == null && !snapValid)
            {
                snap = est.Snap(snap3D, snapTypes);
                snapValid = true;
            }
            return snap;
        }

        /// <summary>
        /// The relation is symmetric. CENTER matches any line type in either order, any two point
        /// types match, and any two line types match. Otherwise the types must be equal.
        /// </summary>
        internal static bool SourceSnapTypeMatch(SnapType s1, SnapType s2)
        {
            if (s1 == SnapType.CENTER && C3DCursor.SNAP_ALL_LINES.Contains(s2))
            {
                return true;
            }
            if (s2 == SnapType.CENTER && C3DCursor.SNAP_ALL_LINES.Contains(s1))
            {
                return true;
            }
            if (C3DCursor.SNAP_ALL_POINTS.Contains(s1) && C3DCursor.SNAP_ALL_POINTS.Contains(s2))
            {
                return true;
            }
            if (C3DCursor.SNAP_ALL_LINES.Contains(s1) && C3DCursor.SNAP_ALL_LINES.Contains(s2))
            {
                return true;
            }
            return s1 == s2;
        }

        internal List<SnapResult> SourceSnap(Editor3DState est)
        {
            // Without a valid source point, this returns null rather than an empty list, and
            // nothing is cached.
            if (!(HasSourceSnap))
            {
                return null;
            }
            if (sourceSnap == null && !sourceSnapValid)
            {
                sourceSnap = new List<SnapResult>();
                // Snaps at the source point with every snap type, then keeps only component
                // objects whose type is compatible with this hit's type. The filtered list is
                // cached and may be empty.
                foreach (SnapResult result in est.Snap(snapSource, C3DCursor.SNAP_ALL))
                {
                    if (result.SnapObject is IC3DComponentObject obj && SnapInfo.SourceSnapTypeMatch(snapType, obj.SnapType))
                    {
                        sourceSnap.Add(result);
                    }
                }
                sourceSnapValid = true;
            }
            return sourceSnap;
        }
        public override string ToString()
        {
            return $"{snapType} {snap2D} {snap3D} {snapNormal} {snapSource}";
        }
    }
}
