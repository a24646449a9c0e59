using System;
using com.esri.math;

namespace com.esri.texture
{
    /// <summary>
    /// A straight line in space through a base point, along a unit direction.
    /// </summary>
    internal sealed class Straight3Df
    {
        private readonly Vector3Df basePoint;
        private readonly Vector3Df dir;

        /// <summary>
        /// Through a along b when bIsDirection, else through a and b.
        /// </summary>
        internal Straight3Df(Vector3Df a, Vector3Df b, bool bIsDirection)
        {
            basePoint = new Vector3Df(a);
            dir = (bIsDirection ? new Vector3Df(b) : b.Sub(a)).Normalize();
        }

        /// <summary>
        /// p turned about the line by theta radians (a positive angle turns as the right hand does
        /// about the direction); p itself is left as it is.
        /// </summary>
        internal Vector3Df RotatedPoint(Vector3Df p, float theta)
        {
            Vector3Df v = p.Sub(basePoint);
            float cos = (float)Math.Cos(theta), sin = (float)Math.Sin(theta);
            return basePoint.Add(v.Mul(cos)).AddEq(dir.Cross(v).Mul(sin)).AddEq(dir.Mul(dir.Dot(v) * (1 - cos)));
        }
    }
}
