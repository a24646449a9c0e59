/*
 * Two groups of float geometry helpers. Rectangle2f is a growable axis-aligned 2D box, stored as a
 * minimum corner plus width and height. It starts empty, takes its position from the first point
 * given to extendTo, and grows to cover later points and rectangles. Utilities3D works on flat
 * float arrays of vertices: it transforms one point by a 4x4 matrix, replaces NaN vertices by
 * averaging their valid neighbours, and compacts a vertex array to the vertices an index array
 * refers to, rewriting those indices in place. The cleanup overloads that take indices chain these
 * steps, filling NaNs first and then dropping unreferenced vertices.
 */
namespace org.renleza.math {
    using System;
    
    
    /// <summary>
    /// Box with xmin, ymin at the low corner and width, height reaching toward positive x and y, so
    /// bottomRight is the high corner; first marks a box that has received no point yet.
    /// </summary>
    [global::IKVM.Attributes.ModifiersAttribute(global::IKVM.Attributes.Modifiers.Super, true)]
    internal class Rectangle2f : global::java.lang.Object {
        
        /// <summary>
        /// True until the first point arrives; extendTo then takes that point as the corner instead
        /// of growing from the default zero corner, which would otherwise pull the origin into
        /// every box.
        /// </summary>
        internal bool first;
        
        /// <summary>
        /// Low x edge; together with width it gives the high edge xmin + width, read by bottomRight
        /// and by extendTo(Rectangle2f).
        /// </summary>
        public float xmin;
        
        public float ymin;
        
        /// <summary>
        /// extendTo only ever grows this value, but expand with a negative margin can shrink it,
        /// even below zero.
        /// </summary>
        public float width;
        
        public float height;
        
        /// <summary>
        /// Grows the box to cover one point, per axis: a point below the minimum moves the minimum
        /// and adds the gap to the size, a point past the far edge raises the size, and a point
        /// inside changes nothing. Example: after (2,3) the box is at 2,3 with size 0,0; then (5,1)
        /// gives width max(5-2,0)=3 and, since 1&lt;3, height 0+2=2 with ymin 1, so the box spans
        /// (2,1) to (5,3).
        /// </summary>
        [global::IKVM.Attributes.LineNumberTableAttribute(new byte[] {
                159,
                136,
                98,
                137,
                111,
                111,
                104,
                162,
                113,
                117,
                120,
                104,
                163,
                191,
                3,
                113,
                117,
                120,
                104,
                163,
                159,
                3})]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual void extendTo(global::org.renleza.math.Vector2Df np) {
            // The first point only sets the corner; width and height keep whatever they hold,
            // which is zero for a new box but may be a copied or expanded size.
            if (this.first) {
                this.xmin = np.c[0];
                this.ymin = np.c[1];
                this.first = false;
                return ;
            }
            if ((np.c[0] < this.xmin)) {
                // This branch runs only when the point is below xmin, so min always yields the
                // point's x here; the gap xmin - newXmin is added to width so the far edge stays
                // where it was.
                float newXmin = global::java.lang.Math.min(np.c[0], this.xmin);
                this.width = (float)((this.width + (float)(this.xmin - newXmin)));
                this.xmin = newXmin;
            }
            else {
                // Point at or right of xmin: the width becomes the distance to the point if that
                // passes the current far edge. A NaN coordinate fails the comparison above and
                // lands here, where Java's Math.max returns NaN.
                this.width = global::java.lang.Math.max((float)((np.c[0] - this.xmin)), this.width);
            }
            if ((np.c[1] < this.ymin)) {
                float newYmin = global::java.lang.Math.min(np.c[1], this.ymin);
                this.height = (float)((this.height + (float)(this.ymin - newYmin)));
                this.ymin = newYmin;
            }
            else {
                this.height = global::java.lang.Math.max((float)((np.c[1] - this.ymin)), this.height);
            }
        }
        
        /// <summary>
        /// Creates an empty box; the fields start at zero and first is set, so the next point
        /// positions it.
        /// </summary>
        [global::IKVM.Attributes.LineNumberTableAttribute(new byte[] {
                159,
                140,
                98,
                233,
                61,
                168})]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Rectangle2f() {
            this.first = true;
        }
        
        /// <summary>
        /// Creates the box covering all given points, fed in order through extendTo; with no points
        /// it stays empty, at the zero corner with zero size.
        /// </summary>
        [global::IKVM.Attributes.LineNumberTableAttribute(new byte[] {
                159,
                140,
                162,
                233,
                59,
                232,
                70,
                113,
                41,
                135})]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Rectangle2f(params global::org.renleza.math.Vector2Df[] extendTo) {
            this.first = true;
            foreach (global::org.renleza.math.Vector2Df v in extendTo) {
                this.extendTo(v);
            }
        }
        
        /// <summary>
        /// Copies all four values and the empty flag, so a copy of an empty box is still empty and
        /// the next point still positions it.
        /// </summary>
        [global::IKVM.Attributes.LineNumberTableAttribute(new byte[] {
                159,
                138,
                66,
                233,
                54,
                232,
                75,
                109,
                109,
                109,
                109,
                109})]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Rectangle2f(org.renleza.math.Rectangle2f bb) {
            this.first = true;
            this.xmin = bb.xmin;
            this.ymin = bb.ymin;
            this.width = bb.width;
            this.height = bb.height;
            // Replaces the true set above, so the source's empty state is what the copy keeps.
            this.first = bb.first;
        }
        
        /// <summary>
        /// Covers another rectangle by feeding its four corners through extendTo(Vector2Df).
        /// r.first is not read, so a box that was never extended still adds its stored corners,
        /// which are zero for a fresh one.
        /// </summary>
        [global::IKVM.Attributes.LineNumberTableAttribute(new byte[] {
                159,
                129,
                162,
                120,
                127,
                1,
                127,
                9,
                127,
                3})]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual void extendTo(org.renleza.math.Rectangle2f r) {
            this.extendTo(new global::org.renleza.math.Vector2Df(r.xmin, r.ymin));
            this.extendTo(new global::org.renleza.math.Vector2Df((r.xmin + r.width), r.ymin));
            this.extendTo(new global::org.renleza.math.Vector2Df((r.xmin + r.width), (r.ymin + r.height)));
            this.extendTo(new global::org.renleza.math.Vector2Df(r.xmin, (r.ymin + r.height)));
            return ;
        }
        
        /// <summary>
        /// Returns the low corner (xmin, ymin) as a new vector; here top means the smaller y.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::IKVM.Attributes.LineNumberTableAttribute(62)]
        public virtual global::org.renleza.math.Vector2Df topLeft() {
            return new global::org.renleza.math.Vector2Df(this.xmin, this.ymin);
        }
        
        /// <summary>
        /// Returns the high corner, each minimum plus its size.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::IKVM.Attributes.LineNumberTableAttribute(66)]
        public virtual global::org.renleza.math.Vector2Df bottomRight() {
            return new global::org.renleza.math.Vector2Df((this.xmin + this.width), (this.ymin + this.height));
        }
        
        /// <summary>
        /// Adds a margin x on the left and right and y on the top and bottom, so each size grows by
        /// twice its margin. Example: a box at (2,1) with size 3,2 under expand(1, 0.5) becomes (1,
        /// 0.5) with size 5,3. Negative margins shrink it. first is untouched, so an empty box that
        /// is expanded keeps the grown size when the next point sets its corner.
        /// </summary>
        [global::IKVM.Attributes.LineNumberTableAttribute(new byte[] {
                159,
                125,
                130,
                113,
                117,
                113,
                117})]
        public virtual void expand(float x, float y) {
            this.xmin = (this.xmin - x);
            this.width = (this.width + (x + x));
            this.ymin = (this.ymin - y);
            this.height = (this.height + (y + y));
        }
        
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::IKVM.Attributes.LineNumberTableAttribute(78)]
        public override string toString() {
            // Format is "R2F xmin, ymin width, height".
            return new global::java.lang.StringBuilder().append("R2F ").append(this.xmin).append(", ").append(this.ymin).append(" ").append(this.width).append(", ").append(this.height).toString();
        }
    }
    
    
    /// <summary>
    /// Static helpers over flat float arrays in which each vertex is a run of consecutive floats:
    /// three for x, y, z, unless a component count is given.
    /// </summary>
    [global::IKVM.Attributes.ModifiersAttribute(global::IKVM.Attributes.Modifiers.Super, true)]
    internal class Utilities3D : global::java.lang.Object {
        
        /// <summary>
        /// Transforms one 3D point by a 4x4 matrix stored column by column (elements 0-3 are the
        /// first column, 12-14 the translation). The point is treated as (x, y, z, 1) and divided
        /// by the absolute value of the resulting w. It is read at index, index+1 and index+2, so
        /// one array can hold many points. Only the first three entries of result are written; a
        /// null result gets a new three-element array.
        /// </summary>
        [global::IKVM.Attributes.LineNumberTableAttribute(new byte[] {
                159,
                104,
                66,
                100,
                137,
                103,
                103,
                103,
                103,
                127,
                4,
                127,
                5,
                127,
                5,
                127,
                3,
                111,
                116,
                116,
                116})]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static float[] applyMatrix(float[] mat, float[] point, int index, float[] result) {
            if ((result == null)) {
                result = new float[3];
            }
            float x = point[(index + 0)];
            float y = point[(index + 1)];
            float z = point[(index + 2)];
            float w = 1;
            result[0] = (((((mat[0] * x) + (mat[4] * y)) + (mat[8] * z)) + (mat[12] * w)));
            result[1] = (((((mat[1] * x) + (mat[5] * y)) + (mat[9] * z)) + (mat[13] * w)));
            result[2] = (((((mat[2] * x) + (mat[6] * y)) + (mat[10] * z)) + (mat[14] * w)));
            // The fourth row gives the homogeneous w; for a matrix with mat[3], mat[7], mat[11]
            // zero and mat[15] one it is 1, and the divide leaves the point unchanged. Example:
            // the identity with mat[12]=5 maps (1,2,3) to (6,2,3).
            w = (((((mat[3] * x) + (mat[7] * y)) + (mat[11] * z)) + (mat[15] * w)));
            // Taking the absolute value keeps the signs of x, y, z when w is negative; a w of zero
            // gives infinity, so the outputs become infinite or NaN.
            w = (1 / global::java.lang.Math.abs(w));
            result[0] = (float)((result[0] * w));
            result[1] = (float)((result[1] * w));
            result[2] = (float)((result[2] * w));
            return result;
        }
        
        /// <summary>
        /// Fills NaN vertices of a three-component array through cleanup(float[]), which works in
        /// place, then drops every vertex that no index refers to and renumbers the indices in
        /// place. Example: four vertices with indices {0,2,3} give map {0,-1,-1,-1}, so the indices
        /// become {0,1,2} and the result holds vertices 0, 2 and 3. Each index must lie in 0 to
        /// nv-1, since map is read at it.
        /// </summary>
        [global::IKVM.Attributes.LineNumberTableAttribute(new byte[] {
                159,
                131,
                66,
                105,
                102,
                104,
                116,
                41,
                137,
                105,
                102,
                131,
                105,
                108,
                100,
                100,
                100,
                108,
                107,
                118,
                118,
                152,
                103,
                135,
                232,
                55,
                236,
                75,
                106,
                58,
                169})]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static float[] cleanup(float[] vertices, int[] indices) {
            vertices = org.renleza.math.Utilities3D.cleanup(vertices);
            int nv = (vertices.Length / 3);
            // Marks each referenced vertex once; duplicate indices set the same bit, so n0 counts
            // distinct vertices.
            global::java.util.BitSet bs = new global::java.util.BitSet(nv);
            foreach (int i0 in indices) {
                bs.set(i0);
            }
            int n0 = bs.cardinality();
            // When every vertex is used, the filled input array itself is returned and the indices
            // are left as they are.
            if ((n0 == nv)) {
                return vertices;
            }
            int[] map = new int[nv];
            float[] ret = new float[(n0 * 3)];
            int ir = 0;
            int iw = 0;
            int index = 0;
            // Walks the vertices in order, copying kept ones into ret and counting skipped ones;
            // iw advances three floats for every vertex, while index advances only for kept ones.
            for (
            int i = 0; (i < nv); 
            ) {
                if (bs.get(i)) {
                    ret[index++] = vertices[iw++];
                    ret[index++] = vertices[iw++];
                    ret[index++] = vertices[iw++];
                }
                else {
                    iw = (iw + 3);
                    ir = (ir + -1);
                }
                // map[i] is minus the number of dropped vertices up to and including i; for a kept
                // vertex that is exactly how far it moves down.
                map[i] = ir;
                i = (i + 1);
            }
            for (
            int i2 = 0; (i2 < indices.Length); 
            ) {
                // Adding the negative offset turns an old vertex number into its position in ret.
                indices[i2] = (indices[i2] + map[indices[i2]]);
                i2 = (i2 + 1);
            }
            return ret;
        }
        
        /// <summary>
        /// Same fill and compaction for vertices of any width, using cleanup(float[], int) for the
        /// NaN pass; vertices.Length should be a multiple of components. Example: with components
        /// 2, vertices {a0,a1,b0,b1,c0,c1} and indices {2,0}, vertex 1 is dropped, map is
        /// {0,-1,-1}, the indices become {1,0} and the result is {a0,a1,c0,c1}.
        /// </summary>
        [global::IKVM.Attributes.LineNumberTableAttribute(new byte[] {
                159,
                112,
                98,
                106,
                110,
                104,
                116,
                41,
                137,
                105,
                102,
                131,
                105,
                108,
                100,
                100,
                100,
                108,
                107,
                105,
                54,
                171,
                103,
                135,
                232,
                56,
                236,
                74,
                106,
                58,
                169})]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static float[] cleanup(float[] vertices, int[] indices, int components) {
            vertices = org.renleza.math.Utilities3D.cleanup(vertices, components);
            int nv = (vertices.Length / components);
            global::java.util.BitSet bs = new global::java.util.BitSet(nv);
            foreach (int i0 in indices) {
                bs.set(i0);
            }
            int n0 = bs.cardinality();
            if ((n0 == nv)) {
                return vertices;
            }
            int[] map = new int[nv];
            float[] ret = new float[(n0 * components)];
            int ir = 0;
            int iw = 0;
            int index = 0;
            int j0 = 0;
            for (
            int i = 0; (i < nv); 
            ) {
                // A kept vertex copies all of its components in order.
                if (bs.get(i)) {
                    int c = 0;
                    for (
                    ; (c < components); 
                    ) {
                        ret[index++] = vertices[iw++];
                        c = (c + 1);
                    }
                }
                else {
                    iw = (iw + components);
                    ir = (ir + -1);
                }
                map[i] = ir;
                i = (i + 1);
            }
            for (
            j0 = 0; (j0 < indices.Length); 
            ) {
                indices[j0] = (indices[j0] + map[indices[j0]]);
                j0 = (j0 + 1);
            }
            return ret;
        }
        
        /// <summary>
        /// Only the compaction step of cleanup(float[], int[]), without filling NaNs: keeps the
        /// referenced vertices in their original order and rewrites the indices in place to match.
        /// It returns vertices itself when all are used, otherwise a new array. Example: three
        /// vertices with indices {1,1} give map {-1,-1,-2}, so both indices become 0 and the result
        /// holds only vertex 1.
        /// </summary>
        [global::IKVM.Attributes.LineNumberTableAttribute(new byte[] {
                159,
                97,
                66,
                102,
                104,
                127,
                5,
                105,
                104,
                105,
                108,
                100,
                100,
                100,
                108,
                107,
                118,
                118,
                152,
                103,
                135,
                232,
                55,
                236,
                75,
                106,
                58,
                169})]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static float[] removeUnreferencedVertices(float[] vertices, int[] indices) {
            int nv = (vertices.Length / 3);
            global::java.util.BitSet bs = new global::java.util.BitSet(nv);
            foreach (int i0 in indices) {
                bs.set(i0);
            }
            int n0 = bs.cardinality();
            if ((n0 == nv)) {
                return vertices;
            }
            int[] map = new int[nv];
            float[] ret = new float[(n0 * 3)];
            int ir = 0;
            int iw = 0;
            int index = 0;
            for (
            int i = 0; (i < nv); 
            ) {
                if (bs.get(i)) {
                    ret[index++] = vertices[iw++];
                    ret[index++] = vertices[iw++];
                    ret[index++] = vertices[iw++];
                }
                else {
                    iw = (iw + 3);
                    // A dropped vertex shifts every later vertex one slot down.
                    ir = (ir + -1);
                }
                map[i] = ir;
                i = (i + 1);
            }
            for (
            int i2 = 0; (i2 < indices.Length); 
            ) {
                indices[i2] = (indices[i2] + map[indices[i2]]);
                i2 = (i2 + 1);
            }
            return ret;
        }
        
        /// <summary>
        /// Replaces each vertex that holds a NaN with the mean of the vertex before it and the next
        /// vertex without NaN, working in place and returning the same array. A vertex counts as
        /// NaN when the product x*y*z is NaN, which also happens when one coordinate is infinite
        /// and another is zero. For vertex 0, the vertex before it is taken to be the last valid
        /// vertex in the array. The length must be a multiple of three.
        /// </summary>
        [global::IKVM.Attributes.LineNumberTableAttribute(new byte[] {
                159,
                140,
                98,
                103,
                103,
                103,
                106,
                123,
                103,
                103,
                103,
                227,
                59,
                232,
                71,
                109,
                127,
                2,
                100,
                100,
                100,
                109,
                126,
                105,
                105,
                105,
                227,
                59,
                233,
                72,
                115,
                115,
                147,
                104,
                104,
                232,
                45,
                236,
                85})]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static float[] cleanup(float[] vertices) {
            float x = 0;
            float y = 0;
            float z = 0;
            // Scans backward for the last valid vertex, stopping before vertex 0; if none is
            // found, the seed stays at the origin.
            int i = (vertices.Length - 3);
            for (
            ; (i >= 3); 
            ) {
                if (!global::java.lang.Float.isNaN(((vertices[(i + 0)] * vertices[(i + 1)]) * vertices[(i + 2)]))) {
                    x = vertices[(i + 0)];
                    y = vertices[(i + 1)];
                    z = vertices[(i + 2)];
                    break;
                }
                i = (i - 3);
            }
            for (
            i = 0; (i < vertices.Length); 
            ) {
                if (global::java.lang.Float.isNaN(((vertices[(i + 0)] * vertices[(i + 1)]) * vertices[(i + 2)]))) {
                    // Next defaults to the previous vertex, so a NaN run at the end copies the
                    // last value, and with no valid vertex at all every vertex becomes (0,0,0).
                    float x2 = x;
                    float y2 = y;
                    float z2 = z;
                    int i2 = (i + 3);
                    for (
                    ; (i2 < vertices.Length); 
                    ) {
                        if (!global::java.lang.Float.isNaN(((vertices[(i2 + 0)] * vertices[(i2 + 1)]) * vertices[(i2 + 2)]))) {
                            x2 = vertices[(i2 + 0)];
                            y2 = vertices[(i2 + 1)];
                            z2 = vertices[(i2 + 2)];
                            break;
                        }
                        i2 = (i2 + 3);
                    }
                    // Example: (0,0,0), NaN, NaN, (4,4,4) are filled as (2,2,2) and then (3,3,3),
                    // because the second gap averages the just-filled vertex with the next valid
                    // one.
                    vertices[(i + 0)] = (((x + x2) / 2.0F));
                    vertices[(i + 1)] = (((y + y2) / 2.0F));
                    vertices[(i + 2)] = (((z + z2) / 2.0F));
                }
                // The running previous vertex is taken after any fill, so filled values feed the
                // next gap.
                x = vertices[(i + 0)];
                y = vertices[(i + 1)];
                z = vertices[(i + 2)];
                i = (i + 3);
            }
            return vertices;
        }
        
        /// <summary>
        /// Same NaN fill for vertices with any number of components, testing each component with
        /// isNaN rather than a product, so infinities are kept. lastGood holds the previous vertex
        /// and ret the next valid one; both are reused buffers. components must be positive, since
        /// with zero the forward loop never advances, and the length should be a multiple of it.
        /// </summary>
        [global::IKVM.Attributes.LineNumberTableAttribute(new byte[] {
                159,
                123,
                66,
                104,
                104,
                109,
                99,
                105,
                110,
                3,
                201,
                100,
                105,
                43,
                137,
                227,
                55,
                234,
                76,
                109,
                100,
                105,
                111,
                4,
                201,
                104,
                105,
                41,
                137,
                112,
                100,
                105,
                111,
                4,
                201,
                101,
                105,
                44,
                137,
                227,
                55,
                236,
                76,
                105,
                57,
                169,
                105,
                44,
                233,
                40,
                236,
                91})]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static float[] cleanup(float[] vertices, int components) {
            float[] lastGood = new float[components];
            float[] ret = new float[components];
            // Seeds lastGood from the last valid vertex, skipping vertex 0; it stays all zeros if
            // no vertex is valid.
            int i = (vertices.Length - components);
            for (
            ; (i >= components); 
            ) {
                int nan = 0;
                int j = 0;
                for (
                ; (j < components); 
                ) {
                    if (global::java.lang.Float.isNaN(vertices[(i + j)])) {
                        nan = 1;
                    }
                    j = (j + 1);
                }
                if ((nan == 0)) {
                    int k = 0;
                    for (
                    ; (k < components); 
                    ) {
                        lastGood[k] = vertices[(i + k)];
                        k = (k + 1);
                    }
                    break;
                }
                i = (i - components);
            }
            for (
            i = 0; (i < vertices.Length); 
            ) {
                int nan = 0;
                int j = 0;
                for (
                ; (j < components); 
                ) {
                    if (global::java.lang.Float.isNaN(vertices[(i + j)])) {
                        nan = 1;
                    }
                    j = (j + 1);
                }
                if ((nan > 0)) {
                    // Next valid defaults to lastGood, so a trailing NaN run copies the vertex
                    // before it.
                    int k = 0;
                    for (
                    ; (k < components); 
                    ) {
                        ret[k] = lastGood[k];
                        k = (k + 1);
                    }
                    int l = (i + components);
                    for (
                    ; (l < vertices.Length); 
                    ) {
                        nan = 0;
                        int m = 0;
                        for (
                        ; (m < components); 
                        ) {
                            if (global::java.lang.Float.isNaN(vertices[(l + m)])) {
                                nan = 1;
                            }
                            m = (m + 1);
                        }
                        if ((nan == 0)) {
                            int n = 0;
                            for (
                            ; (n < components); 
                            ) {
                                ret[n] = vertices[(l + n)];
                                n = (n + 1);
                            }
                            break;
                        }
                        l = (l + components);
                    }
                    int o = 0;
                    for (
                    ; (o < components); 
                    ) {
                        // Mean of the previous and next vertices, as in cleanup(float[]).
                        vertices[(i + o)] = (((lastGood[o] + ret[o]) / 2.0F));
                        o = (o + 1);
                    }
                }
                int p = 0;
                for (
                ; (p < components); 
                ) {
                    // lastGood takes this vertex after filling, so consecutive NaN vertices move
                    // stepwise toward the next valid one.
                    lastGood[p] = vertices[(i + p)];
                    p = (p + 1);
                }
                i = (i + components);
            }
            return vertices;
        }
        
        [global::IKVM.Attributes.LineNumberTableAttribute(7)]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Utilities3D() {
        }
    }
}
