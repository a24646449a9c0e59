/*
 * Holds the result of a view snap query: the 2D and 3D cursor, a main axis, the snap types in
 * effect and an ordered list of SnapInfo hits. It can be unpacked from a flat double array whose
 * header is followed by SnapInfo records, copied from another result, or built for a single point
 * snap. SnapOrCursor3D and FirstSnap treat the first SnapInfo as the primary hit; when there are
 * no hits, SnapOrCursor3D uses the raw cursor instead. A NaN in the first cursor component marks
 * the 3D cursor as invalid.
 */
using com.esri.lib3d;
using com.esri.math;
using com.esri.util;
using System.Collections.Generic;
using System.Linq;

namespace com.esri.tool
{
    class ViewSnapResult
    { // keep in sync with native editor3d.h
        const int SR_DISABLE_SNAPPING = 0;
        const int SR_CURSOR_2D = 1;
        const int SR_CURSOR_3D = 1 + 2;
        const int SR_MAIN_AXIS = 1 + 2 + 3;
        /// <summary>
        /// Header layout: disable flag at slot 0, 2D cursor at 1–2, 3D cursor at 3–5 and main axis
        /// at 6–8.
        /// </summary>
        internal const int SR_SIZEOF = 9; // (1 + 2 + 3 + 3);

        internal readonly System.Windows.Point cursor2D;
        /// <summary>
        /// Cursor3D hands out copies, so only InvalidateCursor3D changes this vector in place.
        /// </summary>
        protected readonly Vector3Df cursor3D;
        internal readonly Vector3Df mainAxis;
        internal readonly HashSet<SnapType> snapTypes;
        internal readonly List<SnapInfo> snapInfos = new List<SnapInfo>();
        internal bool DidSnap => snapInfos.Count > 0;
        internal bool IsValid3D => !float.IsNaN(cursor3D.c[0]); //the component that is set to NaN as an invalid marker
        /// <summary>
        /// Copies the cursor, the axis and the snap-type set. The snapInfos list is new, but the
        /// SnapInfo objects are shared, including their cached snap results.
        /// </summary>
        public ViewSnapResult(ViewSnapResult other)
        {
            this.cursor2D = other.cursor2D;
            this.cursor3D = new Vector3Df(other.cursor3D);
            this.mainAxis = other.mainAxis == null ? null : new Vector3Df(other.mainAxis);
            this.snapTypes = new HashSet<SnapType>();
            foreach (var type in other.snapTypes)
            {
                this.snapTypes.Add(type);
            }
            this.snapInfos = other.snapInfos.ToList<SnapInfo>();
        }
        internal ViewSnapResult(System.Windows.Point cursor2D, Vector3Df cursor3D, Vector3Df mainAxis, HashSet<SnapType> snapTypes, List<SnapInfo> snapInfos)
        {
            this.cursor2D = cursor2D;
            this.cursor3D = new Vector3Df(cursor3D);
            // A null axis defaults to a copy of the X axis. Unlike the copy constructor, snapTypes
            // and snapInfos are stored by reference.
            this.mainAxis = mainAxis == null ? new Vector3Df(Vector3Df.C_X) : new Vector3Df(mainAxis);
            this.snapTypes = snapTypes;
            this.snapInfos = snapInfos;
        }
        internal ViewSnapResult(Editor3DState est, double[] snapResults, HashSet<SnapType> snapTypes)
        {
            // A nonzero flag replaces the caller's set with one holding only SNAP_OVERRIDE.
            if (snapResults[ViewSnapResult.SR_DISABLE_SNAPPING] == 0)
            {
                this.snapTypes = snapTypes;
            }
            else
            {
                this.snapTypes = new HashSet<SnapType>();
                this.snapTypes.Add(SnapType.SNAP_OVERRIDE);
            }
            this.cursor2D = new System.Windows.Point(snapResults[SR_CURSOR_2D],
                snapResults[SR_CURSOR_2D + 1]);
            this.cursor3D = new Vector3Df(snapResults[SR_CURSOR_3D],
                snapResults[SR_CURSOR_3D + 1], snapResults[SR_CURSOR_3D + 2]);
            this.mainAxis = new Vector3Df(snapResults[SR_MAIN_AXIS],
                snapResults[SR_MAIN_AXIS + 1], snapResults[SR_MAIN_AXIS + 2]);
            // A NaN axis is replaced with the grid's main axis when an editor is supplied. With a
            // null est, the axis stays NaN.
            if (est != null && double.IsNaN(mainAxis.c[0]))
            {
                mainAxis = est.GridMainAxis;
            }
            // Integer division counts the complete records after the header; for example, a length
            // of 33 gives 24/12 = 2. Leftover doubles are ignored.
            int numSnaps = (snapResults.Length - SR_SIZEOF) / SnapInfo.SI_SIZEOF;
            for (int i = 0; i < numSnaps; i++)
            {
                snapInfos.Add(new SnapInfo(snapResults, i));
            }
        }

        internal Vector3Df Cursor3D => new Vector3Df(cursor3D);

        internal static ViewSnapResult NewPointSnap(Editor3DState est, Vector2Df cursor2D, Vector3Df point3D)
        {
            // Builds one POINT hit at the given point, whose null normal and source become NaN
            // vectors. The snap-type set holds POINT alone.
            return new ViewSnapResult(new System.Windows.Point(cursor2D.X, cursor2D.Y), point3D, est.GridMainAxis, new HashSet<SnapType>() { SnapType.POINT },
                new List<SnapInfo>(1)
                {
                    new SnapInfo(SnapType.POINT, cursor2D, point3D, null, null),
                });
        }
        // used to aid in drawing point series
        // try to return something usable even if nothing is snapped
        internal virtual Vector3Df SnapOrCursor3D
        {
            get
            {
                if (!DidSnap)
                {// used if no snap
                    // Copies are returned, so callers cannot change this result's vectors.
                    return cursor3D == null ? null : new Vector3Df(cursor3D);
                }
                return new Vector3Df(snapInfos[0].snap3D);
            }
        }

        internal SnapInfo FirstSnap
        {
            get
            {
                if (!DidSnap)
                {
                    return null;
                }
                return snapInfos[0];
            }
        }

        internal void InvalidateCursor3D()
        {
            // Overwrites the vector in place with C_NaN. IsValid3D tests the first component, so
            // it then reports false.
            cursor3D.Set(Vector3Df.C_NaN);
        }
        internal bool DidSnapTo(SnapType snapType)
        {
            // Scans every hit, not just the first one.
            foreach (var snap in snapInfos)
            {
                if (snap.snapType == snapType)
                {
                    return true;
                }
            }
            return false;
        }
        public override string ToString()
        {
            return $"{TextUtilities.ToString(cursor2D)} {cursor3D} {mainAxis} {TextUtilities.ToString(snapInfos)}";
        }
    }
}
