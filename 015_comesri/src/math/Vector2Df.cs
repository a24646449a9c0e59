using com.esri.util;
using System;

namespace com.esri.math
{
    /// <summary>
    /// Stores a basic 2D vector.
    /// </summary>
    internal sealed class Vector2Df
    {
        /// <summary>
        /// X and Y coordinates of the vector are stored in data sequentially.
        /// </summary>
        internal float[] c = new float[2];

        /// <summary>
        /// Initializes a 2D vector.
        /// </summary>
        /// <param name="x">X of the vector</param>
        /// <param name="y">Y of the vector</param>
        internal Vector2Df(float x, float y)
        {
            c[0] = x;
            c[1] = y;
        }

        /// <summary>
        /// Initializes a 2D vector.
        /// </summary>
        /// <param name="x">X of the vector</param>
        /// <param name="y">Y of the vector</param>
        internal Vector2Df(double x, double y)
        {
            c[0] = (float)x;
            c[1] = (float)y;
        }

        /// <summary>
        /// Initializes a 2D vector to (0, 0).
        /// </summary>
        internal Vector2Df() : this(0f, 0f) { }

        /// <summary>
        /// Copy constructor. Initializes a vector from another vector v.
        /// </summary>
        internal Vector2Df(Vector2Df v)
        {
            c[0] = v.c[0];
            c[1] = v.c[1];
        }

        /// <summary>
        /// Gets the length of the vector.
        /// </summary>
        internal float Length
        {
            get
            {
                return MathF.Sqrt(LengthSquared);
            }
        }

        /// <summary>
        /// Gets the squared length of the vector.
        /// </summary>
        internal float LengthSquared
        {
            get
            {
                return c[0] * c[0] + c[1] * c[1];
            }
        }

        /// <summary>
        /// Gets the X of this vector as an integer.
        /// </summary>
        internal int Xi
        {
            get
            {
                // The cast truncates toward zero, so −1.7 gives −1.
                return (int)c[0];
            }
        }

        /// <summary>
        /// Gets the Y of this vector as an integer.
        /// </summary>
        internal int Yi
        {
            get
            {
                return (int)c[1];
            }
        }

        /// <summary>
        /// Gets the X of the vector.
        /// </summary>
        internal float X
        {
            get
            {
                return c[0];
            }
        }

        /// <summary>
        /// Gets the Y of the vector.
        /// </summary>
        internal float Y
        {
            get
            {
                return c[1];
            }
        }

        /// <summary>
        /// Calculates a vector that has the new length but is co-directional with this vector.
        /// </summary>
        /// <param name="newLength">The new length</param>
        /// <param name="res">An optional vector to store the result; if this parameter is null, a new vector is created</param>
        /// <returns> The calculated vector, or null if this vector has zero length </returns>
        internal Vector2Df ToLength(float newLength, Vector2Df res)
        {
            // Returns null for a zero-length vector. res may be this vector, since each component
            // is read before it is written.
            float oldLength = Length;
            if (oldLength == 0)
            {
                return null;
            }
            if (res == null) res = new Vector2Df();
            float scale = newLength / oldLength;
            res.c[0] = c[0] * scale;
            res.c[1] = c[1] * scale;
            return res;
        }

        /// <summary>
        /// Calculates the difference between this vector and s and returns the vector
        /// that describes this difference in the specified result vector r.
        /// </summary>
        /// <param name="s">The vector subtracted from this vector</param>
        /// <param name="r">The result of the subtraction, if any</param>
        /// <returns> The result vector as used in the method call </returns>
        internal Vector2Df Sub(Vector2Df s, Vector2Df r)
        {
            if (r == null) r = new Vector2Df();
            // r may be this vector or s, because both new values are computed before Set writes
            // them.
            return r.Set(c[0] - s.c[0], c[1] - s.c[1]);
        }

        /// <summary>
        /// Returns the distance between the two given points given by this vector and s.
        /// </summary>
        /// <param name="s">The point that is compared</param>
        /// <returns> The distance between the two points </returns>
        internal float Distance(Vector2Df s)
        {
            return MathF.Sqrt(DistanceSquared(s));
        }

        /// <summary>
        /// Returns the distance between the two given points given by this vector and (x, y).
        /// </summary>
        /// <param name="x">X of the point that is compared</param>
        /// <param name="y">Y of the point that is compared</param>
        /// <returns> The distance between the two points </returns>
        internal float Distance(double x, double y) => Distance((float)x, (float)y);

        internal float Distance(float x, float y)
        {
            return MathF.Sqrt(DistanceSquared(x, y));
        }

        /// <summary>
        /// Returns the squared distance of the two given points.
        /// </summary>
        /// <param name="s">The point that is compared</param>
        /// <returns> The squared distance of the two points </returns>
        internal float DistanceSquared(Vector2Df s)
        {
            return (c[0] - s.c[0]) * (c[0] - s.c[0]) + (c[1] - s.c[1]) * (c[1] - s.c[1]);
        }

        /// <summary>
        /// Returns the squared distance of the two given points.
        /// </summary>
        /// <param name="x">X of the point that is compared</param>
        /// <param name="y">Y of the point that is compared</param>
        /// <returns> The squared distance of the two points </returns>
        internal float DistanceSquared(float x, float y)
        {
            return (c[0] - x) * (c[0] - x) + (c[1] - y) * (c[1] - y);
        }

        /// <summary>
        /// Adds a vector v to this vector and returns the result in the specified
        /// result vector r.
        /// </summary>
        /// <param name="v">The vector added to this vector</param>
        /// <param name="r">The result of the addition, if any</param>
        /// <returns> The result vector as used in the method call </returns>
        internal Vector2Df Add(Vector2Df v, Vector2Df r)
        {
            if (r == null) r = new Vector2Df();
            return r.Set(c[0] + v.c[0], c[1] + v.c[1]);
        }

        /// <summary>
        /// Adds a vector v to this vector and returns a new vector containing the result.
        /// </summary>
        /// <param name="v">The vector added to this vector</param>
        /// <returns> The result vector </returns>
        internal Vector2Df Add(Vector2Df v)
        {
            return new Vector2Df(c[0] + v.c[0], c[1] + v.c[1]);
        }

        /// <summary>
        /// Sets the X and Y coordinates of the vector.
        /// Returns the current vectors instance for chaining.
        /// </summary>
        /// <param name="x">The new X coordinate</param>
        /// <param name="y">The new Y coordinate</param>
        /// <returns> The same vector instance for chaining </returns>
        internal Vector2Df Set(float x, float y)
        {
            c[0] = x;
            c[1] = y;
            return this;
        }

        public override int GetHashCode()
        {
            int prime = 31;
            int result = 1;
            result = prime * result + ArrayUtilities.HashCode(c);
            return result;
        }

        public override bool Equals(object obj)
        {
            Vector2Df other = obj as Vector2Df;
            // Exact float comparison, so a vector with a NaN component never equals another.
            return (other != null && c[0] == other.c[0] && c[1] == other.c[1]);
        }

        /// <summary>
        /// Multiplies every dimension of this vector with the scalar factors of another vector
        /// and stores the result in this vector.
        /// <para> Returns this instance for chaining.</para>
        /// </summary>
        /// <param name="v">The multipliers</param>
        /// <returns> The same vector instance for chaining </returns>
        internal Vector2Df DimMult(Vector2Df v)
        {
            // Modifies this vector in place, unlike Mul.
            c[0] = c[0] * v.c[0];
            c[1] = c[1] * v.c[1];
            return this;
        }

        /// <summary>
        /// Returns the angle (in rad) between this vector and the vector v.
        /// </summary>
        /// <param name="v">The vector to compute the angle with</param>
        /// <returns> The angle between the vectors in rad </returns>
        internal float Angle(Vector2Df v)
        {
            // A zero-length vector makes val NaN, and the result is then NaN.
            float val = Dot(v) / (Length * v.Length);
            float x;
            // Rounding can push val slightly outside [−1, 1], where Acos gives NaN. Clamping keeps
            // parallel vectors at 0 and opposite ones at π.
            if (val > 1.0f)
            {
                x = 0;
            }
            else if (val < -1.0f)
            {
                x = ((float)Math.PI);
            }
            else
            {
                x = MathF.Acos(val);
            }
            return x;
        }

        /// <summary>
        /// Calculates the dot product X1*X2 + Y1*Y2 of this vector and the other vector.
        /// </summary>
        /// <param name="v">The other vector</param>
        /// <returns> The dot product of the vectors </returns>
        internal float Dot(Vector2Df v)
        {
            return c[0] * v.c[0] + c[1] * v.c[1];
        }

        /// <summary>
        /// Scales this vector with the scalar factor f.
        /// </summary>
        /// <param name="f">The scale factor</param>
        /// <returns>A vector instance that reflects the scalar multiplication</returns>
        internal Vector2Df Mul(float f)
        {
            // Always allocates a new vector. The overload taking r can reuse one.
            return new Vector2Df(c[0] * f, c[1] * f);
        }

        /// <summary>
        /// Scales this vector with the scalar factor f.
        /// </summary>
        /// <param name="f">The scale factor</param>
        /// <param name="r">An optional vector that can be used as a place where to store the result</param>
        /// <returns>The vector that reflects the scalar multiplication with f</returns>
        internal Vector2Df Mul(float f, Vector2Df r)
        {
            // With no r, a new vector is returned; otherwise r is overwritten.
            if (r == null) return new Vector2Df(c[0] * f, c[1] * f);
            return r.Set(c[0] * f, c[1] * f);
        }

        /// <summary>
        /// Subtracts the vector v from this vector.
        /// </summary>
        /// <param name="v">The vector to be subtracted</param>
        /// <returns>The result vector</returns>
        internal Vector2Df Sub(Vector2Df v)
        {
            return new Vector2Df(c[0] - v.c[0], c[1] - v.c[1]);
        }

        public override string ToString()
        {
            // Uses the current culture, so the decimal separator can vary by machine.
            return string.Format("[{0},{1}]", c[0], c[1]);
        }

        internal string ToString(string format)
        {
            // A fixed culture keeps the text independent of the machine's locale.
            return string.Format("[{0},{1}]", c[0].ToString(format, TextUtilities.EN_US), c[1].ToString(format, TextUtilities.EN_US));
        }

        /// <summary>
        /// Shared instance whose c is writable, so it must not be changed or passed as a result
        /// vector.
        /// </summary>
        internal static readonly Vector2Df C_ZERO = new Vector2Df();

    }

}
