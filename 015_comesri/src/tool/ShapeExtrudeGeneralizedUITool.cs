/*
 * Extrude tool variant whose nested creator gives the push-pull handle the previously hovered
 * component only while snapping is disabled. Its Move runs the base hover logic first and then
 * applies two cursor overrides.
 */
using com.esri.lib3d.buffers;
using com.esri.math;

namespace com.esri.tool
{
    internal sealed class ShapeExtrudeGeneralizedUITool : ShapeExtrudeUITool
    {
        internal ShapeExtrudeGeneralizedUITool(Editor3DState est) : base(est, new ExtrudeHandleCreatorGeneralized(est))
        {
        }

        internal override bool Move(C3DCursor cursor)
        {
            bool b = base.Move(cursor);
            // Over a face with the force-handle modifier, the shared handle restarts from the
            // stored handlePosition, provided both exist.
            if (est.HoverObj is C3DBufferGeometry.Face)
            {
                PushPullHandle h = extrudeHandle;
                if (h != null && cursor.IsForceHandle && handlePosition != null)
                {
                    h.SetStartPosition(handlePosition);
                }
            }
            // The guard is lifted so the HandleEnabled setter accepts false, then set to true
            // whatever it held before, which blocks later changes until HandleTimer clears it.
            if (cursor.IsAlternative2)
            {
                preventEnabledChanges = false;
                HandleEnabled = false;
                preventEnabledChanges = true;
            }
            return b;
        }

        internal sealed class ExtrudeHandleCreatorGeneralized : PushPullHandleCreator
        {
            internal readonly Editor3DState est;

            internal ExtrudeHandleCreatorGeneralized(Editor3DState est) : base(est)
            {
                this.est = est;
            }

            internal override void CreateHandle(C3DCursor cursor, Vector3Df normalAvg, Vector3Df position, Vector3Df normal1, Vector3Df normal2)
            {
                extrudeHandle = new PushPullHandle(est, position, normalAvg, normal1, normal2, IHoverManager.hoveredComponent, IHoverManager.hoveredComponent.Geometry, cursor.DisableSnapping ? IHoverManager.previousHoveredComponent : null);
            }
        }
    }
}
