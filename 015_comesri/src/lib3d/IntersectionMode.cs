/*
 * Chooses intersection or containment, against a whole shape or a single component.
 */
namespace com.esri.lib3d
{
    internal enum IntersectionMode
    {
        INTERSECTS_SHAPE,
        CONTAINS_SHAPE,
        INTERSECTS_COMPONENT,
        CONTAINS_COMPONENT,
    }
}
