/*
 * PushPullState holds one push/pull edit of a shape as a reversible operation. The constructor
 * builds two geometry sets from the shape's current buffers: sourceData, which gets deepCopyArrays
 * called on it, and generatedData, which does not. It also stores the pick, the filter and the
 * options. undoInternal writes sourceData back into the shape and doInternal writes generatedData,
 * so either can be called in any order. The static helpers do the plane work (a determinant of
 * three normals, a plane built from a crease, a coincident-plane fallback, and merging face-plane
 * maps per component), and the nested comparators give sort orders for face indices and modify
 * descriptors.
 */
using System;
using System.Runtime.CompilerServices;

namespace com.procedural.ceshape {
internal partial class PushPullState : global::com.procedural.ceshape.IPushPullState {
    
    public virtual global::org.renleza.lib3d2.buffers.C3DGeometryData getSourceData() {
        return sourceData;
    }
    
    public virtual bool getShouldForceFaces() {
        return shouldForceFaces;
    }
    
    public virtual float getTreshholdDegree() {
        return treshholdDegree;
    }
    
    public virtual global::com.procedural.ceshape.PushPullState.ObjectType getFilterType() {
        return filterObjectType;
    }
    
    public virtual int getFilterIdx() {
        return filterObjectIdx;
    }
    
    /// <summary>
    /// The operation is described by type and objectIdx, while the separate filterObjectType and
    /// filterObjectIdx pair is only stored here and read back through the getters. The shape is
    /// kept so that do and undo can write whole geometry sets into it.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public PushPullState(global::com.esri.tool.@internal.Editor3DState est, global::com.procedural.cemodel.IShape shape, global::com.procedural.ceshape.PushPullState.ObjectType type, int objectIdx, float treshholdDegree, bool shouldForceFaces, global::com.procedural.ceshape.PushPullState.ObjectType filterObjectType, int filterObjectIdx, global::com.esri.collections.IntList selectedFaces, int snapIdx, bool onlyCleanupMerge, bool addCollinear, bool onlyCalcPlanes, global::com.procedural.ceshape.PushPullState.Connectivity initialConnectivity) {
        bool shouldForceFaces1 = shouldForceFaces;
        // Starts false for every new state and only changes through setReverseInitialFaces.
        this.reverseInitialFace = false;
        this.est = est;
        global::com.procedural.cemodel.IShape shape1 = shape;
        // sourceData is the only set that has deepCopyArrays called on it, so this is the set
        // undoInternal restores.
        this.sourceData = new global::org.renleza.lib3d2.buffers.C3DGeometryData(shape1.getVertexAttr(), shape1.getIndices(), shape1.getFaces(), shape1.getMaterials());
        this.sourceData.deepCopyArrays();
        // generatedData is built from the same four shape buffers without the deepCopyArrays call;
        // doInternal pushes it into the shape.
        this.generatedData = new global::org.renleza.lib3d2.buffers.C3DGeometryData(shape1.getVertexAttr(), shape1.getIndices(), shape1.getFaces(), shape1.getMaterials());
        this.shape = shape;
        this.objectIdx = objectIdx;
        this.treshholdDegree = (float)(treshholdDegree);
        this.objectType = type;
        this.shouldForceFaces = shouldForceFaces1;
        this.selectedFaces = selectedFaces;
        this.snapIdx = snapIdx;
        this.onlyCleanupMerge = onlyCleanupMerge;
        this.addCollinear = addCollinear;
        this.onlyCalcPlanes = onlyCalcPlanes;
        // A caller can pass a precomputed Connectivity to reuse it; with null, one is built from
        // shape1.getComponents() at construction time.
        this.initialConnectivity = initialConnectivity != null ? initialConnectivity : new global::com.procedural.ceshape.PushPullState.Connectivity(shape1.getComponents());
        this.filterObjectType = filterObjectType;
        this.filterObjectIdx = filterObjectIdx;
    }
    
    public override void setReverseInitialFaces(bool b) {
        this.reverseInitialFace = b;
    }
    
    public virtual bool getReverseInitialFaces() {
        return reverseInitialFace;
    }
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override global::org.renleza.lib3d2.IShapeOperationState undoInternal() {
        this.shape.@set(this.sourceData);
        return this;
    }
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected internal override global::org.renleza.lib3d2.IShapeOperationState doInternal() {
        this.shape.@set(this.generatedData);
        return this;
    }
    
    public virtual global::com.procedural.cemodel.IShape getShape() {
        return shape;
    }
    
    /// <summary>
    /// Returns the determinant of the 3x3 matrix whose columns (equivalently rows) are the x, y and
    /// z components of n1, n2 and n3. For the unit axes (1,0,0), (0,1,0), (0,0,1) only x1*y2*z3 is
    /// non-zero, giving 1. The result is zero exactly when the three vectors are linearly
    /// dependent, for example when two are parallel.
    /// </summary>
    internal static float calcDeterminant(global::org.renleza.math.Vector3Df n1, global::org.renleza.math.Vector3Df n2, global::org.renleza.math.Vector3Df n3) {
        float x1 = n1.c[0];
        float x2 = n2.c[0];
        float x3 = n3.c[0];
        float y1 = n1.c[1];
        float y2 = n2.c[1];
        float y3 = n3.c[1];
        float z1 = n1.c[2];
        float z2 = n2.c[2];
        float z3 = n3.c[2];
        return (float)(x1 * y2 * z3 + x2 * y3 * z1 + x3 * y1 * z2 - x3 * y2 * z1 - x2 * y1 * z3 - x1 * y3 * z2);
    }
    
    public virtual global::org.renleza.collections.SortedIntMap getNewFacePlane() {
        return newFacePlanes;
    }
    
    public override global::org.renleza.collections.SortedIntMap getInitialNewFacePlane() {
        return initialNewFacePlanes;
    }
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void extrude(global::org.renleza.math.Vector3Df translate) {
        this.extrude(translate, false);
    }
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool containsVertex(global::com.procedural.cemodel.IShape shape, global::org.renleza.collections.SortedIntMap newFacePlanes, int vIdx) {
        int index = 0;
        while (true) {
            // keySet() is fetched again on every pass and cast to int[]; the loop relies on the
            // key set staying the same while it runs.
            if (index >= ((int[])newFacePlanes.keySet()).Length) {
                break;
            }
            int fIdx = ((int[])newFacePlanes.keySet())[index];
            global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Face face = shape.getFace(fIdx);
            int edgeCount = face.getEdgeCount();
            int i = 0;
            // The face's edge count is used as its vertex count, so positions 0 through
            // edgeCount-1 are checked, one vertex per edge.
            while (true) {
                if (i >= edgeCount) {
                    break;
                }
                global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Vertex v = face.getVertex(i);
                if (v.getIndex() == vIdx) {
                    return true;
                }
                i++;
            }
            index++;
        }
        return false;
    }
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void handleCoincide(global::com.procedural.ceshape.Planef p1, global::org.renleza.math.IntersectionUtilities.PlanePlane3DResult r, global::org.renleza.math.Vector3Df dirIfCoincide, global::org.renleza.math.Vector3Df vPos) {
        r.type = global::org.renleza.math.IntersectionUtilities.PlanePlane3DResult.Type.INTERSECTING;
        r.direction = dirIfCoincide;
        r.intersectionPoint = global::org.renleza.math.GeometryUtilities.closestPointOnPlane(p1.normal, p1.d, vPos);
    }
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal virtual global::com.procedural.ceshape.Planef getOrthoPlanedesc(global::com.procedural.ceshape.Planef planeDescEdge, global::org.renleza.math.Vector3Df nOld, global::org.renleza.math.Vector3Df nNew, global::org.renleza.math.Vector3Df vPos) {
        global::org.renleza.math.Vector3Df avgNormal = nOld.@add(nNew).normalize();
        global::org.renleza.math.Vector3Df orthoNormal = planeDescEdge.normal.cross(avgNormal, null);
        return new global::com.procedural.ceshape.Planef(orthoNormal, vPos);
    }
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static global::org.renleza.collections.SortedIntMap calcNewFacePlanes(global::java.util.List components, float[] newVertices, global::com.procedural.ceshape.PushPullState.Connectivity conn, bool addCollinear) {
        bool addCollinear1 = addCollinear;
        global::org.renleza.collections.SortedIntMap ret = new global::org.renleza.collections.SortedIntMap();
        global::java.util.Iterator iterator = components.iterator();
        while (true) {
            if (!iterator.hasNext()) {
                break;
            }
            global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Component c = (global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Component)iterator.next();
            // A component that is not a Face, Edge or Vertex keeps a null type, and that null is
            // still passed on to the overload.
            global::com.procedural.ceshape.PushPullState.ObjectType type = null;
            int idx = c.getIndex();
            if (c is global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Face) {
                type = global::com.procedural.ceshape.PushPullState.ObjectType.FACE;
            } else {
                if (c is global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge) {
                    type = global::com.procedural.ceshape.PushPullState.ObjectType.EDGE;
                    // For edges, the absolute index is passed instead of getIndex(), which is what
                    // the overload receives as the object index for an EDGE.
                    idx = ((global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge)c).getAbsoluteIndex();
                } else if (c is global::org.renleza.lib3d2.buffers.C3DBufferGeometry.Vertex) {
                    type = global::com.procedural.ceshape.PushPullState.ObjectType.VERTEX;
                }
            }
            // Each call passes no matrix, no filter (a null type with index -1) and no initial
            // map. It uses the component's own container cast to IShape, so components from
            // different shapes are each resolved against their own shape.
            global::org.renleza.collections.SortedIntMap @new = global::com.procedural.ceshape.PushPullState.calcNewFacePlanes((global::org.renleza.math.Matrix4x4f)null, type, idx, (global::com.procedural.ceshape.PushPullState.ObjectType)null, -1, (global::com.procedural.cemodel.IShape)c.getContainer(), newVertices, conn, addCollinear1, (global::org.renleza.collections.SortedIntMap)null);
            int[] keys1 = (int[])@new.keySet();
            int len = keys1.Length;
            int i = 0;
            while (true) {
                if (i >= len) {
                    break;
                }
                int key = keys1[i];
                // put overwrites, so the merge order follows the component list's iteration order.
                ret.put(key, @new.get(key));
                i++;
            }
        }
        return ret;
    }
    
    static PushPullState() {
        // All debug switches start off.
        global::com.procedural.ceshape.PushPullState.DBGEVENTSVERBOSE = false;
        global::com.procedural.ceshape.PushPullState.DBGEVENTS = false;
        global::com.procedural.ceshape.PushPullState.DBGALGOVERBOSE = false;
        global::com.procedural.ceshape.PushPullState.DBGVERBOSE = false;
        global::com.procedural.ceshape.PushPullState.DBG = false;
        // A single scratch vector created once and shared by every PushPullState instance.
        global::com.procedural.ceshape.PushPullState.tmpVec_getPlaneDescFromFace = new global::org.renleza.math.Vector3Df();
    }
    
    /// <summary>
    /// Sorts Integer indices so that values the holeHelper does not report as inner come before
    /// inner ones, and within each group in descending order. With 3 inner and 5 and 2 outer, the
    /// order is 5, 2, 3. Without a holeHelper, the order is plain descending.
    /// </summary>
    internal class OuterFirstDescendingComparator : global::java.lang.Object, global::java.util.Comparator {
        
        internal global::org.renleza.lib3d2.buffers.IC3DGeometryContainerUtils.HoleHelper holeHelper;
        
        internal global::com.procedural.ceshape.PushPullState owner;
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual int compare(global::java.lang.Integer o1, global::java.lang.Integer o2) {
            if (this.holeHelper != null) {
                int ret1 = (this.holeHelper.isInner(o1.intValue()) ? 1 : 0);
                int ret2 = (this.holeHelper.isInner(o2.intValue()) ? 1 : 0);
                if (ret1 != ret2) {
                    // ret1 == 0 means o1 is outer while o2 is inner, so o1 sorts first.
                    return (ret1 == 0 ? -1 : 1);
                }
                // Swapping the arguments to o2.compareTo(o1) is what makes the order descending.
                return o2.compareTo(o1);
            }
            return o2.compareTo(o1);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal OuterFirstDescendingComparator(global::com.procedural.ceshape.PushPullState a, global::org.renleza.lib3d2.buffers.IC3DGeometryContainerUtils.HoleHelper icdgcuhh)
            : base() {
            this.owner = a;
            this.holeHelper = icdgcuhh;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual int compare(object obj1, object obj2) {
            return compare((java.lang.Integer)obj1, (java.lang.Integer)obj2);
        }
        
        /// <summary>
        /// The Comparator default methods are forwarded to shared static helpers, with this as the
        /// base comparator.
        /// </summary>
        public virtual java.util.Comparator thenComparing(java.util.Comparator a) => java.util.Comparator.__n992a14a2cb15bee3f22bad92(this, a);
        public virtual java.util.Comparator reversed() => java.util.Comparator.__n0fc25931f46fc65a052dbe47(this);
        public virtual java.util.Comparator thenComparing(java.util.function.Function a, java.util.Comparator b) => java.util.Comparator.__n992a14a2cb15bee3f22bad92(this, a, b);
        public virtual java.util.Comparator thenComparing(java.util.function.Function a) => java.util.Comparator.__n992a14a2cb15bee3f22bad92(this, a);
        public virtual java.util.Comparator thenComparingInt(java.util.function.ToIntFunction a) => java.util.Comparator.__nb04b953c84fde04b7646fdaf(this, a);
        public virtual java.util.Comparator thenComparingLong(java.util.function.ToLongFunction a) => java.util.Comparator.__na9863834c1fecd6e3862a9ac(this, a);
        public virtual java.util.Comparator thenComparingDouble(java.util.function.ToDoubleFunction a) => java.util.Comparator.__nf585929e0bbd59de4c59f838(this, a);
        
        bool java.util.Comparator.equals(object a) => global::java.lang.Object.instancehelper_equals(this, a);
    }
    
    /// <summary>
    /// Orders FaceModifyDesc entries by ascending faceIdx. Entries with the same faceIdx compare as
    /// 0, so their relative order depends on the sorting algorithm used.
    /// </summary>
    internal class FaceModifyDescComparator : global::java.lang.Object, global::java.util.Comparator {
        
        internal global::com.procedural.ceshape.PushPullState owner;
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal FaceModifyDescComparator(global::com.procedural.ceshape.PushPullState a)
            : base() {
            this.owner = a;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual int compare(global::com.procedural.ceshape.PushPullState.FaceModifyDesc o1, global::com.procedural.ceshape.PushPullState.FaceModifyDesc o2) {
            // Both indices are boxed so that Integer.compareTo does the comparison, which avoids
            // the overflow a subtraction could cause.
            return java.lang.Integer.valueOf(o1.faceIdx).compareTo(java.lang.Integer.valueOf(o2.faceIdx));
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual int compare(object obj1, object obj2) {
            return compare((com.procedural.ceshape.PushPullState.FaceModifyDesc)obj1, (com.procedural.ceshape.PushPullState.FaceModifyDesc)obj2);
        }
        
        public virtual java.util.Comparator thenComparing(java.util.Comparator a) => java.util.Comparator.__n992a14a2cb15bee3f22bad92(this, a);
        public virtual java.util.Comparator reversed() => java.util.Comparator.__n0fc25931f46fc65a052dbe47(this);
        public virtual java.util.Comparator thenComparing(java.util.function.Function a, java.util.Comparator b) => java.util.Comparator.__n992a14a2cb15bee3f22bad92(this, a, b);
        public virtual java.util.Comparator thenComparing(java.util.function.Function a) => java.util.Comparator.__n992a14a2cb15bee3f22bad92(this, a);
        public virtual java.util.Comparator thenComparingInt(java.util.function.ToIntFunction a) => java.util.Comparator.__nb04b953c84fde04b7646fdaf(this, a);
        public virtual java.util.Comparator thenComparingLong(java.util.function.ToLongFunction a) => java.util.Comparator.__na9863834c1fecd6e3862a9ac(this, a);
        public virtual java.util.Comparator thenComparingDouble(java.util.function.ToDoubleFunction a) => java.util.Comparator.__nf585929e0bbd59de4c59f838(this, a);
        
        bool java.util.Comparator.equals(object a) => global::java.lang.Object.instancehelper_equals(this, a);
    }
    
    /// <summary>
    /// Orders VertexModifyDesc entries by ascending position, and entries at the same position by
    /// modifyType in enum declaration order. Only entries equal in both fields compare as 0.
    /// </summary>
    internal class VertexModifyDescComparator : global::java.lang.Object, global::java.util.Comparator {
        
        internal global::com.procedural.ceshape.PushPullState owner;
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal VertexModifyDescComparator(global::com.procedural.ceshape.PushPullState a)
            : base() {
            this.owner = a;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual int compare(global::com.procedural.ceshape.PushPullState.VertexModifyDesc o1, global::com.procedural.ceshape.PushPullState.VertexModifyDesc o2) {
            if (o1.position != o2.position) {
                // Once the positions are known to differ, >= means o1's position is strictly
                // greater, so o1 sorts after o2.
                return (o1.position >= o2.position ? 1 : -1);
            }
            // This check compares references; it returns 0 only when both entries hold the same
            // enum constant.
            if (o1.modifyType != o2.modifyType) {
                return o1.modifyType.compareTo((java.lang.Enum)o2.modifyType);
            }
            return 0;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual int compare(object obj1, object obj2) {
            return compare((com.procedural.ceshape.PushPullState.VertexModifyDesc)obj1, (com.procedural.ceshape.PushPullState.VertexModifyDesc)obj2);
        }
        
        public virtual java.util.Comparator thenComparing(java.util.Comparator a) => java.util.Comparator.__n992a14a2cb15bee3f22bad92(this, a);
        public virtual java.util.Comparator reversed() => java.util.Comparator.__n0fc25931f46fc65a052dbe47(this);
        public virtual java.util.Comparator thenComparing(java.util.function.Function a, java.util.Comparator b) => java.util.Comparator.__n992a14a2cb15bee3f22bad92(this, a, b);
        public virtual java.util.Comparator thenComparing(java.util.function.Function a) => java.util.Comparator.__n992a14a2cb15bee3f22bad92(this, a);
        public virtual java.util.Comparator thenComparingInt(java.util.function.ToIntFunction a) => java.util.Comparator.__nb04b953c84fde04b7646fdaf(this, a);
        public virtual java.util.Comparator thenComparingLong(java.util.function.ToLongFunction a) => java.util.Comparator.__na9863834c1fecd6e3862a9ac(this, a);
        public virtual java.util.Comparator thenComparingDouble(java.util.function.ToDoubleFunction a) => java.util.Comparator.__nf585929e0bbd59de4c59f838(this, a);
        
        bool java.util.Comparator.equals(object a) => global::java.lang.Object.instancehelper_equals(this, a);
    }
    
    internal partial class ContainedFirstComparator : global::java.lang.Object, global::java.util.Comparator {
        
        internal global::com.procedural.ceshape.PushPullState owner;

        /// <summary>
        /// Sorts Integer keys so that those present in kv come first, and within each group in
        /// ascending order. With kv holding 7 and the inputs 2, 7, 4, the result is 7, 2, 4. The
        /// map is held by reference, so changing it while a sort is running changes the ordering.
        /// </summary>
        private global::org.renleza.collections.SortedIntMap kv;
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal ContainedFirstComparator(global::com.procedural.ceshape.PushPullState a, global::org.renleza.collections.SortedIntMap sim)
            : base() {
            this.owner = a;
            this.kv = sim;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual int compare(global::java.lang.Integer o1, global::java.lang.Integer o2) {
            int ret1 = (this.kv.containsKey(o1.intValue()) ? 1 : 0);
            int ret2 = (this.kv.containsKey(o2.intValue()) ? 1 : 0);
            if (ret1 != ret2) {
                // ret1 == 0 means o1 is absent from kv while o2 is present, so o1 sorts later.
                return (ret1 == 0 ? 1 : -1);
            }
            return o1.compareTo(o2);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual int compare(object obj1, object obj2) {
            // The untyped entry point used through the Comparator interface. It casts both
            // arguments to Integer before delegating to the typed compare.
            return compare((java.lang.Integer)obj1, (java.lang.Integer)obj2);
        }
        
        /// <summary>
        /// These default Comparator methods are forwarded to the same shared helpers as in the
        /// other comparators, with this comparator as the base.
        /// </summary>
        public virtual java.util.Comparator thenComparing(java.util.Comparator a) => java.util.Comparator.__n992a14a2cb15bee3f22bad92(this, a);
        public virtual java.util.Comparator reversed() => java.util.Comparator.__n0fc25931f46fc65a052dbe47(this);
        public virtual java.util.Comparator thenComparing(java.util.function.Function a, java.util.Comparator b) => java.util.Comparator.__n992a14a2cb15bee3f22bad92(this, a, b);
        public virtual java.util.Comparator thenComparing(java.util.function.Function a) => java.util.Comparator.__n992a14a2cb15bee3f22bad92(this, a);
    }
}
}
