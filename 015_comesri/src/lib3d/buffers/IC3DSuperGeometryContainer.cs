namespace com.esri.lib3d.buffers
{
    /// <summary>
    /// Geometry container that is also a movable, pickable scene object (a shape).
    /// </summary>
    internal interface IC3DSuperGeometryContainer : IC3DGeometryContainer, IC3DMutableObject, IC3DIntersectableObject
    {
    }
}
