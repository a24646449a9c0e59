using com.esri.lib3d.trans;
using com.esri.lib3d.ui3d;
using com.esri.math;

namespace com.esri.tool
{
    /// <summary>
    /// Moves the selection with the move handles (free, X, Y and Z) or by typed values: three
    /// values are a step (relative) or the point the selection's origin goes to, one value is a
    /// distance along the current handle's axis, or along the last step for the free handle.
    /// </summary>
    internal sealed class UIMoveTool : AbstractUITransformTool
    {
        internal UIMoveTool(Editor3DState est)
            : base(est, new UI3DMoveComponent(est), IC3DBasisProvider.CoordinateSystemMode.EDITOR)
        {
        }

        internal override bool ExecuteInternal(C3DCursor cursor, bool relative, float[] args)
        {
            C3DUI3DTransform transform = ui.Transform;
            Vector3Df step;
            if (args.Length >= 3)
            {
                step = new Vector3Df(args[0], args[1], args[2]);
                if (!relative)
                    step = step.Sub(transform.Origin);
            }
            else if (args.Length == 1)
            {
                Vector3Df dir = currentHandle is UI3DMoveHandle h && h.Axis.direction.Length > 0
                    ? new Vector3Df(h.Axis.direction)
                    : new Vector3Df(transform.T);
                if (dir.Length == 0)
                    return false;
                step = dir.Normalize().Mul(args[0]);
            }
            else
            {
                return false;
            }
            transform.T = step;
            return true;
        }

        /// <summary>
        /// In the stereo view the cursor's own 3D position picks the handle; elsewhere nothing is
        /// picked here and the caller moves with the view's cursor.
        /// </summary>
        internal bool TryMoveStereo(C3DCursor cursor)
        {
            return cursor.IsStereo && Move(cursor);
        }

        internal UI3DAbstractHandle CurrentHandle => currentHandle;
    }
}
