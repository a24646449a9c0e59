/*
 * Keeps an axis-aligned box that grows to enclose every point or box added to it. The box is
 * stored as six floats: the smallest X, Y and Z first, then the largest X, Y and Z. Each add
 * overload ends up widening those six values with min/max, and only adding something sets the
 * valid flag. Getters derive extents and centres from the array, and intersects, contains2d and
 * enlarge read or change it in place.
 */
using System;
using org.renleza.math;

namespace org.renleza.lib3d2
{
    public sealed class C3DBoundingBox : java.lang.Object
    {
        /// <summary>
        /// Indices 0 to 2 hold min X, Y, Z and indices 3 to 5 hold max X, Y, Z; the array is
        /// public, so outside writes skip the valid flag.
        /// </summary>
        public float[] ext;
        /// <summary>
        /// Stays false until at least one point or valid box has been added; merging a box checks
        /// this flag.
        /// </summary>
        private bool valid;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public C3DBoundingBox()
        {
            // The mins start at the largest float and the maxes at the most negative float, so the
            // first added point replaces all six. Until then, an extent such as MinValue minus
            // MaxValue overflows to negative infinity.
            this.ext = new float[] { float.MaxValue, float.MaxValue, float.MaxValue, float.MinValue, float.MinValue, float.MinValue };
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void add(float x, float y, float z)
        {
            ext[0] = java.lang.Math.min(ext[0], (float)x);
            ext[1] = java.lang.Math.min(ext[1], (float)y);
            ext[2] = java.lang.Math.min(ext[2], (float)z);

            ext[3] = java.lang.Math.max(ext[3], (float)x);
            ext[4] = java.lang.Math.max(ext[4], (float)y);
            ext[5] = java.lang.Math.max(ext[5], (float)z);

            this.valid = true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void add(C3DBoundingBox boundingBox)
        {
            // Null or empty boxes are ignored so that merging them cannot set valid on a box that
            // still holds its starting values.
            if (boundingBox == null || !boundingBox.isValid())
            {
                return;
            }

            ext[0] = java.lang.Math.min(ext[0], boundingBox.ext[0]);
            ext[1] = java.lang.Math.min(ext[1], boundingBox.ext[1]);
            ext[2] = java.lang.Math.min(ext[2], boundingBox.ext[2]);

            ext[3] = java.lang.Math.max(ext[3], boundingBox.ext[3]);
            ext[4] = java.lang.Math.max(ext[4], boundingBox.ext[4]);
            ext[5] = java.lang.Math.max(ext[5], boundingBox.ext[5]);

            this.valid = true;
        }


        public float getMinX()
        {
            return ext[0];
        }

        public float getMinY()
        {
            return ext[1];
        }

        public float getMinZ()
        {
            return ext[2];
        }

        public float getMaxX()
        {
            return ext[3];
        }

        public float getMaxY()
        {
            return ext[4];
        }

        public float getMaxZ()
        {
            return ext[5];
        }

        public bool isValid()
        {
            return valid;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public float getCenterX()
        {
            // Centre is min plus half the extent; for min 2 and max 6 the extent is 4, giving 4.
            return (float)(ext[0] + (float)(getExtentX() / 2.0f));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public float getCenterY()
        {
            return (float)(ext[1] + (float)(getExtentY() / 2.0f));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public float getCenterZ()
        {
            return (float)(ext[2] + (float)(getExtentZ() / 2.0f));
        }

        public float getExtentX()
        {
            return (float)(ext[3] - ext[0]);
        }

        public float getExtentY()
        {
            return (float)(ext[4] - ext[1]);
        }

        public float getExtentZ()
        {
            return (float)(ext[5] - ext[2]);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void add(Vector3Df vertex)
        {
            this.add(vertex.c[0], vertex.c[1], vertex.c[2]);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void add(float[] vertices)
        {
            if (vertices == null)
            {
                return;
            }

            // Rounds the length down to whole triples, so a 7-element array is read as two
            // vertices and its last float is ignored.
            int numOfVertices = vertices.Length / 3 * 3;
            for (int i = 0; i < numOfVertices; i += 3)
            {
                add(vertices[i + 0], vertices[i + 1], vertices[i + 2]);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Vector3Df getMin(Vector3Df t)
        {
            // Fills the caller's vector and returns it, so no new vector is allocated; getMax
            // works the same way.
            t.set(ext[0], ext[1], ext[2]);
            return t;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Vector3Df getMax(Vector3Df t)
        {
            t.set(ext[3], ext[4], ext[5]);
            return t;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Vector3Df getCenter()
        {
            Vector3Df.uk();
            return new Vector3Df(this.getCenterX(), this.getCenterY(), this.getCenterZ());
        }

        public bool intersects(C3DBoundingBox bb)
        {
            // Per-axis separation test: the boxes are disjoint if on any axis one min lies beyond
            // the other's max. The comparisons are strict, so boxes that only touch on a face
            // count as intersecting.
            for (int i = 0; i < 3; i++)
            {
                if (ext[i] > bb.ext[3 + i])
                {
                    return false;
                }

                if (ext[3 + i] < bb.ext[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Tests only X and Z with inclusive bounds and ignores Y, so a point at any height above
        /// or below the box passes.
        /// </summary>
        public bool contains2d(Vector3Df p)
        {
            if (ext[0] > p.c[0])
            {
                return false;
            }

            if (ext[3] < p.c[0])
            {
                return false;
            }

            // z
            if (ext[2] > p.c[2])
            {
                return false;
            }

            if (ext[5] < p.c[2])
            {
                return false;
            }
            return true;
        }

        public void enlarge(float s)
        {
            // Pushes every face outward by s, so min 0 and max 10 with s = 1 become -1 and 11; a
            // negative s shrinks the box. The valid flag is left as it is.
            for (int i = 0; i < 3; i++)
            {
                ext[i] -= (float)s;
                ext[3 + i] += (float)s;
            }
        }
    }
}
