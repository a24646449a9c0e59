using System.Collections.Generic;
using com.esri.collections;
using com.esri.math;
using com.esri.tool;

namespace com.esri.lib3d
{
    /// <summary>
    /// The objects of the scene that can be picked: shapes and guides, with box, frustum and ray
    /// queries over them. A frustum is the 8 corners of the pick volume followed by the matrix
    /// (at index 8) that maps the volume to the box [-1, 1]³.
    /// </summary>
    internal sealed class C3DObjectSet
    {
        private const int FRUSTUM_MATRIX = 8;

        private readonly List<IC3DIntersectableObject> objects = new List<IC3DIntersectableObject>();
        private readonly HashSet<IC3DIntersectableObject> index = new HashSet<IC3DIntersectableObject>(ReferenceEqualityComparer.Instance);

        internal IEnumerable<IC3DIntersectableObject> AllObjects => objects.ToArray();

        internal bool Contains(IC3DIntersectableObject o) => index.Contains(o);

        internal void AddRange<T>(IEnumerable<T> toAdd) where T : IC3DIntersectableObject
        {
            foreach (T o in toAdd)
                if (index.Add(o))
                    objects.Add(o);
        }

        internal void RemoveAll<T>(IEnumerable<T> toRemove) where T : IC3DIntersectableObject
        {
            foreach (T o in toRemove)
                if (index.Remove(o))
                    objects.Remove(o);
        }

        /// <summary>
        /// The objects whose bounding box meets the box (an object without one always counts).
        /// </summary>
        internal ICollection<IC3DIntersectableObject> GetPotentialIntersection(C3DBoundingBox bb)
        {
            var result = new List<IC3DIntersectableObject>();
            foreach (IC3DIntersectableObject o in objects)
            {
                C3DBoundingBox box = o.BoundingBox;
                if (box == null || bb.Intersects(box))
                    result.Add(o);
            }
            return result;
        }

        /// <summary>
        /// What each object reports for the pick volume in the given mode, each object once.
        /// </summary>
        internal ICollection<IC3DIntersectableObject> GetIntersection(float[][] frustum, IntersectionMode mode)
        {
            var result = new IdentityHashSet<IC3DIntersectableObject>();
            foreach (IC3DIntersectableObject o in objects)
                o.GetIntersection(frustum[FRUSTUM_MATRIX], mode, result);
            return result;
        }

        /// <summary>
        /// The hits of the ray on all objects (selected ones at component level when forced),
        /// those outside the pick volume dropped, ordered along the ray with preferences.
        /// </summary>
        internal RayIntersectionResult GetRayIntersection(float[][] frustum, IntersectionModeRay mode, C3DRay ray,
            bool forceComponentModeIfSelected, ICollection<ISelectable> currentlySelectedObjects)
        {
            var result = new RayIntersectionResult();
            foreach (IC3DIntersectableObject o in objects)
            {
                IntersectionModeRay m = forceComponentModeIfSelected && currentlySelectedObjects != null && currentlySelectedObjects.Contains(o)
                    ? IntersectionModeRay.COMPONENT : mode;
                o.GetRayIntersection(frustum[FRUSTUM_MATRIX], m, ray, result);
            }
            CheckAgainstFrustum(frustum, result);
            result.SortEntries(ray.origin, ray.direction, true);
            return result;
        }

        /// <summary>
        /// The ray hits keyed by their distance along the ray less their preference.
        /// </summary>
        internal SortedFloatMultiMap<IC3DIntersectableObject> GetRayIntersectionMap(float[][] frustum, IntersectionModeRay mode, C3DRay ray,
            bool forceComponentModeIfSelected, ICollection<ISelectable> currentlySelectedObjects)
        {
            var map = new SortedFloatMultiMap<IC3DIntersectableObject>();
            var d = new Vector3Df();
            foreach (RayIntersectionResult.Entry e in GetRayIntersection(frustum, mode, ray, forceComponentModeIfSelected, currentlySelectedObjects))
            {
                e.isect.Sub(ray.origin, d);
                map[ray.direction.Dot(d) - e.preference] = e.obj;
            }
            return map;
        }

        /// <summary>
        /// Drops the hits whose point lies outside the frustum.
        /// </summary>
        internal static void CheckAgainstFrustum(float[][] frustum, RayIntersectionResult result)
        {
            result.RemoveAll(e => !OverlapUtilities.SphereFrustum3D(e.isect.c[0], e.isect.c[1], e.isect.c[2], 1e-5f, frustum));
        }

        public override string ToString() => com.esri.util.TextUtilities.ToString(objects);
    }
}
