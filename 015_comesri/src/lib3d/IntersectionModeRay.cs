/*
 * Chooses whether a ray test targets a whole shape or a component.
 */
namespace com.esri.lib3d
{
    internal enum IntersectionModeRay
    {
        SHAPE,
        COMPONENT
    }
}
