/*
 * Holds the result of a hit query: position, normal, the object hit and its distance. An instance
 * starts at no hit with the largest distance, and reset restores that state so the instance can be
 * reused.
 */
using System;
using org.renleza.math;

namespace org.renleza.lib3d2
{
    public sealed class C3DIntersectionInfo : java.lang.Object
    {
        public Vector3Df pos;
        public Vector3Df normal;
        public IC3DObject @object;
        public float distance;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public C3DIntersectionInfo()
        {
            this.pos = null;
            this.normal = null;
            this.@object = null;
            // Starting at the largest float lets the first real hit always compare as closer.
            this.distance = float.MaxValue;
        }

        public void reset()
        {
            this.pos = null;
            this.normal = null;
            this.@object = null;
            this.distance = float.MaxValue;
        }
    }
}
