/*
 * Keeps the geometry of a circle or circular arc (radius, center, start and end directions, plane
 * normal) and turns it into a polyline that is sent to an Editor3DState under the handle returned
 * by createArc. Every setter only stores values and drops the cached points and bounding box.
 * Points are recomputed lazily by the getters, or at once by redraw. Each recomputation sends a
 * coordinate array sized for exactly maxSegments points to the state. dispose releases the handle
 * through the same state object.
 */
namespace org.renleza.lib3d2.leaf {
    using IKVM.Attributes;

    /// <summary>
    /// Arcs
    /// </summary>
    [Modifiers(Modifiers.Final | Modifiers.Super)]
    sealed class C3DArc : java.lang.Object, IC3DDisposable {
        [LineNumberTable(84)]
        public int getNumSegments() {
            return this.numSegs;
        }

        [LineNumberTable(new byte[] {
            159, 99, 98, 105
        })]
        public void redraw() {
            // Recomputes even when the cache is still valid, so the current coordinates are sent
            // to the editor state again.
            this.calculatePoints();
        }

        [LineNumberTable(new byte[] {
            159, 110, 130, 111
        })]
        public float getSpanAngle() {
            // A full circle always spans 2π. An open arc measures the angle from dirStart to
            // dirEnd with normal as the reference, so flipping the normal changes the angle that
            // is walked.
            if (this.fullCircle) {
                return (float) 6.2831855f;
            } else {
                return (float) this.dirStart.angleRefplane(this.dirEnd, this.normal);
            }
        }

        [LineNumberTable(new byte[] {
            159, 132, 98, 105, 104, 104,
            104, 104, 104, 105
        })]
        public void setFullCircle(float radius, org.renleza.math.Vector3Df center, org.renleza.math.Vector3Df normal) {
            this.radius = radius;
            this.center = center;
            // With both directions cleared, calculatePoints picks a start direction orthogonal to
            // the normal.
            this.dirStart = (org.renleza.math.Vector3Df) null;
            this.dirEnd = (org.renleza.math.Vector3Df) null;
            this.normal = normal;
            this.fullCircle = true;
            this.invalidatePoints();
        }

        [LineNumberTable(new byte[] {
            159, 127, 98, 104, 105
        })]
        public void setDirStart(org.renleza.math.Vector3Df dir) {
            // fullCircle is left as it is, so on a full circle a non-null dirStart becomes the
            // circle's first point instead of the derived orthogonal.
            this.dirStart = dir;
            this.invalidatePoints();
        }

        [LineNumberTable(new byte[] {
            159, 123, 162, 117, 105
        })]
        public void setNumSegments(int nPoints) {
            // The upper clamp keeps an open arc's numSegs + 1 points within maxSegments slots. For
            // example, maxSegments 16 and nPoints 20 gives 15 segments and 16 points.
            this.numSegs = java.lang.Math.min(nPoints, this.maxSegments - 1);
            this.invalidatePoints();
        }

        [LineNumberTable(new byte[] {
            159, 98, 130, 116
        })]
        public void dispose() {
            this.est.dispose(this.handle, false);
        }

        [Signature("(Lcom/esri/tool/internal/Editor3DState;Ljava/util/EnumSet<Lorg/renleza/lib3d2/ui/tools/IToolCallback$Style;>;IZ)V")]
        [LineNumberTable(new byte[] {
            159, 135, 65, 68, 233, 55,
            168, 104, 232, 70, 104, 112,
            104, 106
        })]
        public C3DArc(com.esri.tool.@internal.Editor3DState est, java.util.EnumSet style, int maxSegments, bool closed) {
            int num;
            if (closed) {
                num = 1;
            } else {
                num = 0;
            }

            // Starts as a full circle with no center or normal. Until a setter supplies them,
            // calculatePoints returns without building points, and getPoints returns null.
            this.fullCircle = true;
            this.points = null;
            this.boundingBox = null;
            this.est = est;
            // maxSegments is fixed here as the arc's capacity, and every later setPoints call
            // sends exactly maxSegments * 3 floats.
            this.handle = est.createArc(style, maxSegments, num != 0);
            this.maxSegments = maxSegments;
            // The default is the largest segment count that setNumSegments allows.
            this.numSegs = maxSegments - 1;
        }

        [LineNumberTable(new byte[] {
            159, 120, 66, 105, 103
        })]
        public org.renleza.math.Vector3Df[] getPoints() {
            // Points are built on first request after construction or after any setter invalidated
            // them.
            if (this.points == null) {
                this.calculatePoints();
            }

            return this.points;
        }

        [LineNumberTable(71)]
        public float getRadius() {
            return this.radius;
        }

        [LineNumberTable(new byte[] {
            159, 130, 162, 105, 104, 104,
            105, 119, 104, 105
        })]
        public void setArc(float radius, org.renleza.math.Vector3Df center, org.renleza.math.Vector3Df dirStart, org.renleza.math.Vector3Df dirEnd, org.renleza.math.Vector3Df normal) {
            this.radius = radius;
            this.center = center;
            this.dirStart = dirStart;
            this.dirEnd = dirEnd;
            org.renleza.math.Vector3Df vector3Df = normal;
            object ultimate;
            // When no normal is given, it is derived as dirStart × dirEnd. The operand order fixes
            // the normal's direction and thus the arc's rotation sense.
            if (vector3Df != null) {
                ultimate = vector3Df;
            } else {
                ultimate = dirStart.cross(dirEnd);
            }

            this.normal = (org.renleza.math.Vector3Df) ultimate;
            this.fullCircle = false;
            this.invalidatePoints();
        }

        [LineNumberTable(110)]
        public org.renleza.math.Vector3Df getEndTangent() {
            // The cross product of the normal with the end direction lies in the arc's plane,
            // perpendicular to the end radius.
            return this.normal.cross(this.dirEnd).normalize();
        }

        [LineNumberTable(new byte[] {
            159, 117, 66, 105, 103
        })]
        public org.renleza.math.Vector3Df getEndPoint() {
            if (this.points == null) {
                this.calculatePoints();
            }

            // For a full circle this is the point one step before the start, because the closing
            // point is not stored twice.
            return this.points[this.points.Length - 1];
        }

        [LineNumberTable(new byte[] {
            159, 119, 130, 105, 103
        })]
        public org.renleza.math.Vector3Df getStartPoint() {
            if (this.points == null) {
                this.calculatePoints();
            }

            return this.points[0];
        }

        [LineNumberTable(106)]
        public org.renleza.math.Vector3Df getStartTangent() {
            // Same construction as the end tangent, taken at the start direction.
            return this.normal.cross(this.dirStart).normalize();
        }

        [LineNumberTable(new byte[] {
            159, 124, 162, 117
        })]
        public void setColor(org.renleza.lib3d2.ui.tools.IToolCallback.Style color) {
            this.est.setStyle(this.handle, color);
        }

        [LineNumberTable(new byte[] { 159, 133, 66, 104, 104 })]
        private void invalidatePoints() {
            // Both caches are cleared together because the bounding box is built from the points.
            this.boundingBox = (C3DBoundingBox) null;
            this.points = (org.renleza.math.Vector3Df[]) null;
        }

        [LineNumberTable(new byte[] {
            159, 109, 162, 113, 130, 145,
            103, 159, 21, 159, 28, 122,
            109, 112, 100, 108, 115, 108,
            108, 117, 117, 117, 234, 57,
            236, 74, 119, 110, 112, 112,
            240, 61, 233, 69, 118
        })]
        private void calculatePoints() {
            // Leaves points null and sends nothing to the editor state.
            if (this.center == null) {
                return;
            } else if (this.normal == null) {
                return;
            } else {
                // Each step rotates the radius vector by the span divided by the segment count.
                // For example, a full circle with 8 segments steps by 2π/8 = π/4.
                float num = (float) (this.getSpanAngle() / (float) this.numSegs);
                org.renleza.math.Matrix4x4f matrix4x4f = new org.renleza.math.Matrix4x4f();
                matrix4x4f.setRotate(num, this.normal.c[0], this.normal.c[1], this.normal.c[2]);
                org.renleza.math.Vector3Df vector3Df;
                // A full circle without a start direction begins at an arbitrary vector orthogonal
                // to the normal, scaled to the radius.
                if (this.fullCircle && this.dirStart == null) {
                    vector3Df = this.normal.getOrthogonal().toLength(this.radius);
                } else {
                    vector3Df = this.dirStart.toLengthCopy(this.radius);
                }

                int num2;
                // An open arc needs both end points: 8 segments give 9 points, with the last one
                // at the span angle. A full circle stores 8, leaving out the repeat of the first
                // point.
                if (this.fullCircle) {
                    num2 = this.numSegs;
                } else {
                    num2 = this.numSegs + 1;
                }

                this.points = new org.renleza.math.Vector3Df[num2];
                // The buffer is always sized for maxSegments points, whatever numSegs is.
                float[] lastIdx = new float[this.maxSegments * 3];
                int num3 = 0;
                int num4 = 0;

                org.renleza.math.Vector3Df vector3Df2;
                while (true) {
                    if (num4 >= num2) {
                        // Unused slots are filled with copies of the last point. For example, with
                        // maxSegments 16 and 9 points, 7 copies follow, for 48 floats in all.
                        float[] value = this.points[num2 - 1].c;
                        int num5 = num2;

                        while (true) {
                            if (num5 >= this.maxSegments) {
                                this.est.setPoints(this.handle, lastIdx);
                                return;
                            } else {
                                float[] array = lastIdx;
                                int num6 = num3;
                                num3 = num6 + 1;
                                array[num6] = value[0];
                                float[] array3 = lastIdx;
                                int num7 = num3;
                                num3 = num7 + 1;
                                array3[num7] = value[1];
                                float[] array4 = lastIdx;
                                int num8 = num3;
                                num3 = num8 + 1;
                                array4[num8] = value[2];
                                num5++;
                            }
                        }
                    } else {
                        org.renleza.math.Vector3Df.uk();
                        // Each point is a new vector built from a copy of center combined with the
                        // current radius vector, so stored points do not share the center
                        // instance.
                        vector3Df2 = new org.renleza.math.Vector3Df(this.center);
                        vector3Df2.add(vector3Df, vector3Df2);
                        this.points[num4] = vector3Df2;
                        float[] array5 = lastIdx;
                        int num9 = num3;
                        num3 = num9 + 1;
                        array5[num9] = vector3Df2.c[0];
                        float[] array7 = lastIdx;
                        int num10 = num3;
                        num3 = num10 + 1;
                        array7[num10] = vector3Df2.c[1];
                        float[] array8 = lastIdx;
                        int num11 = num3;
                        num3 = num11 + 1;
                        array8[num11] = vector3Df2.c[2];
                        // The radius vector is rotated in place only after the current point has
                        // been stored, so the first point sits exactly at the start direction.
                        vector3Df = matrix4x4f.multiply3v(vector3Df, vector3Df);
                        num4++;
                    }
                }
            }
        }

        [LineNumberTable(new byte[] { 159, 126, 130, 105, 105 })]
        public void setRadius(float radius) {
            // Only the radius changes; the directions are rescaled to it on the next calculation.
            this.radius = radius;
            this.invalidatePoints();
        }

        [LineNumberTable(new byte[] {
            159, 114, 162, 137, 105, 135,
            108, 117, 45, 199
        })]
        public C3DBoundingBox getLocalBoundingBox() {
            // The box is built once from all current points and reused until a setter invalidates
            // it.
            if (this.boundingBox == null) {
                if (this.points == null) {
                    this.calculatePoints();
                }

                this.boundingBox = new C3DBoundingBox();
                org.renleza.math.Vector3Df[] array = this.points;
                int length = array.Length;

                for (int i = 0; i < length; i = 1 + i) {
                    org.renleza.math.Vector3Df p = array[i];
                    this.boundingBox.add(p);
                }
            }

            return this.boundingBox;
        }

        [LineNumberTable(169)]
        public org.renleza.math.Vector3Df getCenter() {
            return this.center;
        }

        private float radius;

        private org.renleza.math.Vector3Df dirStart;

        private org.renleza.math.Vector3Df dirEnd;

        private org.renleza.math.Vector3Df center;

        private org.renleza.math.Vector3Df normal;

        private bool fullCircle;

        private int numSegs;

        private org.renleza.math.Vector3Df[] points;

        private C3DBoundingBox boundingBox;

        [Modifiers(Modifiers.Public | Modifiers.Final)]
        public int handle;

        [Modifiers(Modifiers.Private | Modifiers.Final)]
        private com.esri.tool.@internal.Editor3DState est;

        [Modifiers(Modifiers.Private | Modifiers.Final)]
        private int maxSegments;
    }
}
