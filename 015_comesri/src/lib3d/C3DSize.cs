/*
 * Holds a length in world units, in pixels, or as a factor of another C3DSize, and converts it to
 * pixels or world units at a 3D position. A factor size keeps a reference to its source, so a
 * later Set on the source changes it too, and its conversions recurse down that chain.
 * Pixel-to-world results are cached per instance until the position, the pixel count or
 * est.redrawCount changes.
 */
using System;
using com.esri.math;
using com.esri.tool;

namespace com.esri.lib3d
{
    internal class C3DSize
    {
        private readonly Editor3DState est;
        private float value; private Unit unit; private C3DSize source;

        private long redrawCount;

        internal C3DSize(Editor3DState est, float value, Unit unit) : this(est, value, unit, null) { }
        /// <summary>
        /// Used by the * and / operators; the factor multiplies whatever the source converts to at
        /// the same position.
        /// </summary>
        internal C3DSize(Editor3DState est, float factor, C3DSize source) : this(est, factor, Unit.FACTOR, source) { }

        private readonly Vector3Df getWorldScaleLastPosition = new Vector3Df(Vector3Df.C_NaN);
        private int getWorldScaleLastPixels = -1;
        private float getWorldScaleLastResult = Single.NaN;

        private C3DSize(Editor3DState est, float value, Unit unit, C3DSize source)
        {
            this.est = est;
            this.value = value;
            this.unit = unit;
            this.source = source;
        }
        internal void Set(C3DSize other)
        {
            this.value = other.value; this.unit = other.unit; this.source = other.source;
        }
        internal int Pixel(Vector3Df p)
        {
            float res;
            switch (unit)
            {
                case Unit.WOLRD: res = GetPixelSize(p, value); break;
                case Unit.FACTOR: res = value * source.Pixel(p); break;
                default: res = value; break;
            }
            // The cast truncates toward zero, so 11.9 pixels becomes 11.
            return (int)res;
        }
        internal int Pixel(C3DCursor cursor)
        {
            // Uses the 3D snap or cursor point when valid, otherwise a point obtained from the
            // cursor through the viewport support.
            return Pixel(cursor.IsValid3D ? cursor.SnapOrCursor3D : est.vps.TaldaFenViewplane(est, cursor));
        }
        internal float World(Vector3Df p)
        {
            float res;
            switch (unit)
            {
                case Unit.PIXEL: res = GetWorldSize(p, (int)value); break;
                case Unit.FACTOR: res = value * source.World(p); break;
                default: res = value; break;
            }
            return res;
        }
        /// <summary>
        /// Lays a square of side value, centred on position, in the plane through position that
        /// faces the viewer, and maps two opposite corners to the viewport. The diagonal over the
        /// square root of two is the side in pixels: if one world unit spans 10 pixels and value is
        /// 2, the diagonal is 20√2 pixels and the result 20.
        /// </summary>
        private float GetPixelSize(Vector3Df position, float value)
        {
            var vp = new com.esri.shape.Plane3D(est.NegatedViewVector, position);
            var puv = vp.ProjectUV(position);
            puv.c[0] -= value / 2;
            puv.c[1] -= value / 2;
            var puu = new Vector2Df(puv);
            puu.c[0] += value;
            puu.c[1] += value;
            puv = est.TaldaFenViewport(vp.Project(puv));
            puu = est.TaldaFenViewport(vp.Project(puu));
            return puv.Distance(puu) / MathF.Sqrt(2);
        }
        private float GetWorldSize(Vector3Df position, int pixels)
        {
            if (position.Equals(getWorldScaleLastPosition) &&
                pixels == getWorldScaleLastPixels &&
                redrawCount == est.redrawCount)
            {
                return getWorldScaleLastResult;
            }

            // With pixels 12, h is 6 and the pairs are (-6, -6), (-6, 6) and (6, -6): the second
            // and third differ from the first by pixels in one component each.
            var h = pixels / 2;
            var p = est.TaldaFenViewplane(position, new int[] { -h, -h, -h, -h + pixels, -h + pixels, -h });
            // If any point can't be resolved, the pixel count itself is returned as the world size
            // and the cache is left as it was.
            if (p[0] == null || p[1] == null || p[2] == null) return pixels;
            // Averages the world lengths of the two offsets, one per component.
            getWorldScaleLastResult = ((p[0].Distance(p[1]) + p[0].Distance(p[2]))) / 2;
            getWorldScaleLastPixels = pixels;
            getWorldScaleLastPosition.Set(position);
            redrawCount = est.redrawCount;
            return getWorldScaleLastResult;
        }

        public static C3DSize operator *(C3DSize left, float right)
        {
            return new C3DSize(left.est, right, left);
        }

        public static C3DSize operator *(float left, C3DSize right)
        {
            return new C3DSize(right.est, left, right);
        }

        public static C3DSize operator /(C3DSize left, float right)
        {
            // Division is stored as the factor 1 / right.
            return new C3DSize(left.est, 1f / right, left);
        }

        internal enum Unit : int { WOLRD, PIXEL, FACTOR };
    }
}
