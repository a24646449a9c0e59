/*
 * Adapts pick rays to the shared ray-plane routine by copying the ray's origin and direction into
 * static scratch vectors before delegating. A plane given as four components is first split into a
 * normal and an offset.
 */
using System;
using org.renleza.math;

namespace org.renleza.lib3d2
{
    internal class C3DIntersection : java.lang.Object
    {
        /// <summary>
        /// These scratch vectors are shared by every call, so their contents only mean something
        /// during a single call.
        /// </summary>
        private static Vector3Df tmpOrigin = new Vector3Df();

        private static Vector3Df tmpDirection = new Vector3Df();

        private static Vector3Df tmpPlaneNormal = new Vector3Df();

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static IntersectionUtilities.RayPlane3DResult rayPlane(C3DPickRay ray, Vector3Df planeNormal, float planeOffset, IntersectionUtilities.RayPlane3DResult result)
        {
            tmpOrigin.set(ray._getOrigin());
            tmpDirection.set(ray._getDirection());
            return IntersectionUtilities.rayPlane(tmpOrigin, tmpDirection, planeNormal, (float)planeOffset, result);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public C3DIntersection()
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static IntersectionUtilities.RayPlane3DResult rayPlane(C3DPickRay ray, Vector4Df plane, IntersectionUtilities.RayPlane3DResult result)
        {
            // The first three components form the plane normal and the fourth is passed as the
            // plane offset.
            tmpPlaneNormal.set(plane.c[0], plane.c[1], plane.c[2]);
            return rayPlane(ray, tmpPlaneNormal, plane.c[3], result);
        }
    }
}
