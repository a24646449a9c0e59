/*
 * Declares objects hit either by a matrix query that collects matches or by a ray that adds to a
 * RayIntersectionResult.
 */
using System.Collections.Generic;
using com.esri.lib3d.buffers;
using com.esri.tool;

namespace com.esri.lib3d
{
    internal interface IC3DIntersectableObject : IC3DObject, ISelectable
    {
        SnapType SnapType { get; }
        IC3DSuperGeometryContainer Container { get; }
        bool GetIntersection(float[] matrix, IntersectionMode mode, ICollection<IC3DIntersectableObject> result);
        bool GetRayIntersection(float[] matrix, IntersectionModeRay mode, C3DRay ray, RayIntersectionResult toAdd);
        /// <summary>
        /// Vertex preference is ten times the edge preference.
        /// </summary>
        internal static float PREFERENCE_VERTEX = 1f;
        internal static float PREFERENCE_EDGE = 0.1f;
    }
}
