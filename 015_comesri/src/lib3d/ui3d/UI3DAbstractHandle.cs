using com.esri.math;
using com.esri.tool;
using com.esri.lib3d.trans;
using System;

namespace com.esri.lib3d.ui3d {
    /// <summary>
    /// Abstract super class for all handles. A handle contains all state and code to interact
    /// with a single graphical object that may be manipulated by the user
    /// </summary>
    internal abstract class UI3DAbstractHandle : IDisposable {
        protected readonly Editor3DState est;
        internal protected readonly UI3DAbstractComponent component;
        private bool selected;

        internal UI3DAbstractHandle(Editor3DState est, UI3DAbstractComponent component) {
            this.est = est;
            this.component = component;
        }

        /// <summary>
        /// Transforms a 3D point relative from this handles reference system to world space
        /// </summary>
        /// <param name="point">The point in LocalSpace</param>
        /// <param name="result">A tmp object to store the result</param>
        /// <returns>The transformed point</returns>
        internal virtual Vector3Df PointToWorld(Vector3Df point, Vector3Df result) {
            return Transform.LocalToWorldTransform.Multiply3p(point, result);
        }

        /// <summary>
        /// Transforms a 3D direction relative from this handles reference system to world space,
        /// the origin of the direction space transformation this handle location
        /// </summary>
        /// <param name="vector">The vector in LocalSpace</param>
        /// <param name="result">A tmp object to store the result</param>
        /// <returns>The transformed vector</returns>
        internal virtual Vector3Df DirectionToWorld(Vector3Df vector, Vector3Df result) {
            return Transform.LocalToWorldTransform.Multiply3v(vector, result);
        }

        /// <summary>
        /// Transforms a 3D point from world space into this handles reference system
        /// </summary>
        /// <param name="point">The point in world space</param>
        /// <param name="result">A tmp object to store the result</param>
        /// <returns>The transformed point</returns>
        internal virtual Vector3Df PointToLocalSpace(Vector3Df point, Vector3Df result) {
            return Transform.WorldToLocalSpaceTransform.Multiply3p(point, result);
        }

        /// <summary>
        /// Transforms a 3D direction from world space into this handles reference system
        /// </summary>
        /// <param name="vector">The vector in world space</param>
        /// <param name="result">A tmp object to store the result</param>
        /// <returns>The transformed vector</returns>
        internal virtual Vector3Df DirectionToLocalSpace(Vector3Df vector, Vector3Df result) {
            return Transform.WorldToLocalSpaceTransform.Multiply3v(vector, result);
        }

        /// <summary>
        /// Utility function to provide feedback via the cloud <see cref="Editor3DState.ToolCursorInfo"/>
        /// </summary>
        /// <param name="est">The editor 3D state</param>
        /// <param name="change">The 3D difference vector</param>
        /// <param name="distance">The 1-dimensional distance</param>
        /// <param name="t">The current transformation for localized computation. If null, no transformation is applied
        /// and the origin of the coordinate space is considered to be at [0,0,0]</param>
        /// <param name="state">The internal state, that is translated to a meaningful message and displayed to
        /// the user</param>
        internal virtual void Echo(Editor3DState est, Vector3Df change, float distance, C3DUI3DTransform t,
            ToolState state) {
            // Only the sign of the distance is passed on, not its magnitude.
            est.ToolCursorInfo(t == null ? Vector3Df.C_ZERO : t.Origin, change, Math.Sign(distance), state);
        }

        /// <summary>
        /// A static utility method to compute the angle between camera and a direction
        /// </summary>
        /// <param name="cameraInLS">Camera position to be considered</param>
        /// <param name="direction">Handle direction to be considered</param>
        /// <param name="planar">Whether this is about a direction or a plane</param>
        /// <param name="fadeAngle">The start angle for making handles transparent</param>
        /// <returns>The alpha value between [0..1] describing the visibility of the given direction</returns>
        internal static float GetAlpha(Vector3Df cameraInLS, Vector3Df direction, bool planar, float fadeAngle) {
            // The result goes into a shared static buffer, so this method is not reentrant across
            // threads.
            cameraInLS.Normalize(dir);
            // The absolute value folds opposite directions together, so the angle lies in [0,
            // π/2].
            float angle = MathF.Acos(Math.Abs(dir.Dot(direction)));
            // For planes the angle is measured from the plane rather than its normal, so it is
            // shifted by 90 degrees.
            float shift = planar ? (float)Math.PI / 2 : 0;
            // Alpha is 0 within fadeAngle and rises linearly to 1 over BLEND_ANGLE. With the
            // default of 15 degrees, it is 0 at 15 degrees, 0.5 at 17.5 degrees and 1 from 20
            // degrees.
            return MathUtilities.Clamp(0, 1, ((Math.Abs(angle - shift) - fadeAngle) / BLEND_ANGLE));
        }

        /// <summary>
        /// Calculate alpha using default fade angle
        /// </summary>
        /// <inheritdoc cref="GetAlpha(com.esri.math.Vector3Df, com.esri.math.Vector3Df, bool, float)"/>
        internal virtual float GetAlpha(Editor3DState est, Vector3Df direction, bool planar) {
            return GetAlpha(est, direction, planar, FADE_ANGLE);
        }

        /// <inheritdoc cref="GetAlpha(com.esri.math.Vector3Df, com.esri.math.Vector3Df, bool, float)"/>
        internal virtual float GetAlpha(Editor3DState est, Vector3Df direction, bool planar, float fadeAngle) {
            // A perspective camera uses the camera position in local space, so the fade depends on
            // where the handle sits. Otherwise the constant view direction is used.
            if (est.vps is ViewportSupportCamera vpsCam && vpsCam.IsCamPerspective) {
                return GetAlpha(PointToLocalSpace(vpsCam.CamPosition, tmpO), direction, planar, fadeAngle);
            }
            // tmpO is static and shared by all handles.
            tmpO.Set(est.NegatedViewVector);
            return GetAlpha(DirectionToLocalSpace(tmpO, tmpO), direction, planar, fadeAngle);
        }

        /// <inheritdoc />
        public virtual void Dispose() {
            // NOP
        }

        protected internal readonly static float BLEND_ANGLE = (float)MathUtilities.ToRadians(5d);
        protected internal readonly static float FADE_ANGLE = (float)MathUtilities.ToRadians(15d);

        private readonly static Vector3Df dir = new Vector3Df();
        private readonly static Vector3Df tmpO = new Vector3Df();

        internal virtual bool Visible { get; set; }

        internal virtual bool Selected {
            get => selected;
            set => selected = value;
        }

        internal abstract void End(C3DCursor cursor);

        internal abstract void Drag(C3DCursor cursor);

        internal abstract bool Begin(C3DCursor cursor);

        internal abstract int CreateRenderNodeHandle();

        internal abstract float Intersects(C3DCursor cursor, float minIsect);

        internal abstract void ForcePosition(bool relative, Vector3Df newPosition);

        internal abstract Vector3Df Position { get; }

        internal virtual int RenderNode => 0;

        internal virtual C3DUI3DTransform Transform => component.Transform;

        internal abstract Vector3Df StartPosition { get; }

        internal abstract Vector3Df Origin { get; }

        internal virtual bool IsStereoAware => false;
    }
}
