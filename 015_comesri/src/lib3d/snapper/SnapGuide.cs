/*
 * Holds one snap guide: a guide type plus two source positions, tied either to a line or to an
 * object index. The private constructor stores all fields. The two internal ones fill in the
 * missing link: -1 for the object or null for the line.
 */
using com.esri.math;
using com.esri.tool;

namespace com.esri.lib3d.snapper
{
    /// <summary>
    /// Defines a guide from source attributes/vertices/edges.
    /// </summary>
    sealed class SnapGuide
    {
        internal enum SnapGuideType
        {
            NONE,
            VERTEX,
            ANGLED,
            PARALLEL,
            LINE_EXTENSION,
            GLOBAL_AXIS,
            GLOBAL_PLANE,
            GRID_AXIS,
            NINETY_DEGREE_TANGENT,
            PARALLEL_TANGENT
        }

        internal readonly C3DLine line;
        /// <summary>
        /// Left writable, unlike the other fields, so it can change after the guide is made.
        /// </summary>
        internal int obj;
        internal readonly Vector3Df sourceObjPos1;
        internal readonly Vector3Df sourceObjPos2;
        internal readonly SnapGuideType snapType;

        SnapGuide(C3DLine line, int obj, Vector3Df sourceObjPos1, Vector3Df sourceObjPos2, SnapGuideType snapType)
        {
            this.line = line;
            this.obj = obj;
            this.sourceObjPos1 = sourceObjPos1;
            this.sourceObjPos2 = sourceObjPos2;
            this.snapType = snapType;
        }

        /// <summary>
        /// Line-based guides store -1 as the object index.
        /// </summary>
        internal SnapGuide(C3DLine line, Vector3Df sourceObjPos1, Vector3Df sourceObjPos2, SnapGuideType snapType)
            : this(line, -1, sourceObjPos1, sourceObjPos2, snapType)
        {
        }

        /// <summary>
        /// Object-based guides store a null line.
        /// </summary>
        internal SnapGuide(int obj, Vector3Df sourceObjPos1, Vector3Df sourceObjPos2, SnapGuideType snapType)
            : this(null, obj, sourceObjPos1, sourceObjPos2, snapType)
        {
        }

        public override string ToString()
        {
            // Prints only the guide type's name, such as PARALLEL.
            return snapType.ToString();
        }
    }
}
