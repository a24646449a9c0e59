using com.esri.math;
using com.esri.tool;
using com.esri.lib3d.trans;

namespace com.esri.lib3d.ui3d {
    /// <summary>
    /// The component to temporarily move any selected element using a local coordinate system.
    /// May be configured in different ways, using the <see cref="UI3DMoveAxis"/> flags
    /// </summary>
    internal class UI3DMoveComponent : UI3DAbstractComponent {
        /// <summary>
        /// The default layout has a free handle plus X, Y and Z, with no own transform, so the
        /// root's shared transform is used.
        /// </summary>
        internal UI3DMoveComponent(Editor3DState est)
            : this(est, null, UI3DMoveAxis.FREE, UI3DMoveAxis.X, UI3DMoveAxis.Y, UI3DMoveAxis.Z) {
            // delegate to full
        }

        internal UI3DMoveComponent(Editor3DState est, C3DUI3DTransform transform, params UI3DMoveAxis[] axes)
            : base(est, transform) {
            foreach (var axis in axes) {
                // Handles are created but not attached; Activate attaches them to the render node.
                CreateHandle(new UI3DMoveHandle(est, this, axis));
            }
        }
    }
}
