/*
 * Defines the fixed set of axis descriptions that move handles are built from, each bundling a
 * name, an enum tag, a local position, a direction, an optional rotation axis, a color and three
 * behavior flags. GetAlpha turns the fade and planar flags into a handle opacity by delegating to
 * the handle's camera-angle fade.
 */
using com.esri.math;
using com.esri.tool;

namespace com.esri.lib3d.ui3d {
    /// <summary>
    /// Mandatory axis definitions to be supplied to an instance of <see cref="UI3DMoveComponent"/>.
    /// Different Axis definitions provide different behavior to the class being used
    /// </summary>
    internal sealed class UI3DMoveAxis {

        internal enum Axis {
            X, Y, Z, FREE, SNAP, OFFSET
        }

        /// <summary>
        /// X, Y, Z and OFFSET point along their own axes; FREE fades as a plane with normal Y, and
        /// SNAP has zero direction and never fades.
        /// </summary>
        internal readonly static UI3DMoveAxis X = new UI3DMoveAxis("X", Axis.X, Vector3Df.C_X, Vector3Df.C_X, null,
            Style.COL_X_AXIS, true, false, false);

        internal readonly static UI3DMoveAxis Y = new UI3DMoveAxis("Y", Axis.Y, Vector3Df.C_Y, Vector3Df.C_Y,
            Vector3Df.C_Z, Style.COL_Y_AXIS, true, false, false);

        internal readonly static UI3DMoveAxis Z = new UI3DMoveAxis("Z", Axis.Z, Vector3Df.C_Z, Vector3Df.C_Z,
            Vector3Df.C_NY, Style.COL_Z_AXIS, true, false, false);

        internal readonly static UI3DMoveAxis FREE = new UI3DMoveAxis("FREE", Axis.FREE, Vector3Df.C_ZERO,
            Vector3Df.C_Y, null, Style.COL_AXIS_FREE, true, true, false);

        internal readonly static UI3DMoveAxis SNAP = new UI3DMoveAxis("SNAP", Axis.SNAP, Vector3Df.C_ZERO,
            Vector3Df.C_ZERO, null, Style.COL_SNAP, false, false, true);

        internal readonly static UI3DMoveAxis OFFSET = new UI3DMoveAxis("OFFSET", Axis.OFFSET, Vector3Df.C_NZ,
            Vector3Df.C_NZ, Vector3Df.C_Y, Style.COL_SNAP, true, false, false);

        private readonly string name;
        internal readonly Axis axis;
        internal readonly Vector3Df position;
        internal readonly Vector3Df direction;
        /// <summary>
        /// Null for X, FREE and SNAP; the other axes give a rotation axis, and every instance uses
        /// a 90 degree angle for it.
        /// </summary>
        internal readonly Vector3Df rotateFromX;
        internal readonly float rotateFromXAngle;
        internal readonly Style color;
        internal readonly bool fade;
        /// <summary>
        /// When set, direction is treated as a plane normal, so the handle fades out as the view
        /// approaches that plane edge-on rather than as it approaches the axis.
        /// </summary>
        internal readonly bool planar;
        internal readonly bool snap;

        internal UI3DMoveAxis(string name, Axis axis, Vector3Df position, Vector3Df direction, Vector3Df rotateFromX,
            Style color, bool fade, bool planar, bool snap) {
            this.position = position;
            this.direction = direction;
            this.rotateFromX = rotateFromX;
            this.color = color;
            this.fade = fade;
            this.planar = planar;
            this.snap = snap;
            rotateFromXAngle = 90;
            this.name = name;
            this.axis = axis;
        }

        internal string Name => name;

        internal float GetAlpha(Editor3DState est, UI3DAbstractHandle handle) {
            // Non-fading axes are always fully opaque; for example, for a fading line axis the
            // default 15 degree fade angle plus the 5 degree blend gives alpha 0 when the camera
            // lies within 15 degrees of the axis and alpha 1 beyond 20 degrees.
            return fade ? handle.GetAlpha(est, direction, planar) : 1;
        }

        public override string ToString() {
            return name;
        }
    }
}
