/*
 * Holds a double-precision 2D vector in c, with a 2D cross product, subtraction into a new vector
 * and equality within 1e-6 per component.
 */
using System;

namespace com.esri.math
{
    /// <summary>
    /// Provides a basic double precision 2D vector representation.
    /// </summary>
    internal sealed class Vector2D
    {
        internal readonly double[] c = new double[2];

        internal Vector2D(double x, double y)
        {
            c[0] = x;
            c[1] = y;
        }

        internal double X
        {
            get
            {
                return c[0];
            }
        }

        internal double Y
        {
            get
            {
                return c[1];
            }
        }

        /// <summary>
        /// Z of the 3D cross product: it is positive when v lies counterclockwise from this vector,
        /// for example (1,0) × (0,1) = 1.
        /// </summary>
        internal double Cross(Vector2D v)
        {
            return c[0] * v.c[1] - c[1] * v.c[0];
        }

        internal Vector2D Sub(Vector2D v)
        {
            return new Vector2D(c[0] - v.c[0], c[1] - v.c[1]);
        }

        public override int GetHashCode()
        {
            // Equality uses a tolerance, so no component-based hash can agree with it.
            return 0;
        }

        public override bool Equals(object o)
        {
            Vector2D v = o as Vector2D;
            // The tolerance is strict and per component, so (0,0) equals (5e-7,0). The relation is
            // not transitive: two vectors can each equal a third without equalling each other.
            return (v != null && Math.Abs(v.c[0] - c[0]) < 1e-6f && Math.Abs(v.c[1] - c[1]) < 1e-6f);
        }

        public override string ToString()
        {
            return string.Format("[{0},{1}]", c[0], c[1]);
        }
    }

}
