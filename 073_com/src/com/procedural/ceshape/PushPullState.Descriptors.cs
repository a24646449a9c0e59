/*
 * Defines the enumeration types and data holders that PushPullState uses for object kinds, event
 * kinds, vertex insertion placement, and vertex, face, fan and plane descriptors. Each enumeration
 * builds its constants in a static constructor with fixed ordinals and keeps them in an array. Its
 * values() returns a clone of that array, and valueOf looks the name up through java.lang.Enum.
 * The descriptors mostly expose fields directly. FaceFan wraps a list of FaceFanElement entries
 * that it searches linearly by face index, FaceModifyDesc extracts positions from its VertexDesc
 * list, and NewFaceDesc and FacePlanes offer tolerance-based equality. Aside from the static
 * enumeration constants and FaceAddDesc's owner reference, instances share no state.
 */
using System;
using System.Collections.Generic;
using ikvm.runtime;
using ikvm.@internal;
using com.procedural.ceshape;
using org.renleza.math;

namespace com.procedural.ceshape {
    internal partial class PushPullState : IPushPullState {
        /// <summary>
        /// Four object kinds with ordinals VERTEX 0, EDGE 1, FACE 2 and FREEFORM 3; the ordinal
        /// passed to the base constructor is what ordinal() and compareTo report.
        /// </summary>
        internal sealed class ObjectType : java.lang.Enum {
            public static readonly ObjectType VERTEX;
            public static readonly ObjectType EDGE;
            public static readonly ObjectType FACE;
            public static readonly ObjectType FREEFORM;
            private static ObjectType[] allValues;
            static ObjectType() {
                VERTEX = new ObjectType("VERTEX", 0);
                EDGE = new ObjectType("EDGE", 1);
                FACE = new ObjectType("FACE", 2);
                FREEFORM = new ObjectType("FREEFORM", 3);
                allValues = new ObjectType[] { VERTEX, EDGE, FACE, FREEFORM };
            }
            private ObjectType(string str, int i) : base(str, i) {
                global::System.GC.KeepAlive(this);
                return;
            }
            /// <summary>
            /// Returns a fresh copy on every call, so a caller that writes into the result changes
            /// neither allValues nor later results.
            /// </summary>
            public static ObjectType[] values() {
                return (ObjectType[])allValues.Clone();
            }
            /// <summary>
            /// Delegates to java.lang.Enum.valueOf with this type's class literal; the name must
            /// match a constant exactly, so "EDGE" gives EDGE, and an unknown name throws
            /// IllegalArgumentException.
            /// </summary>
            public static ObjectType valueOf(string name) {
                return (ObjectType)java.lang.Enum.valueOf(ClassLiteral<ObjectType>.Value, name);
            }
        }
        internal sealed partial class EventType : java.lang.Enum {
            private static EventType[] lc;
            /// <summary>
            /// Creates the three event constants with ordinals 0 to 2 and stores them in lc in that
            /// order, which values() reproduces.
            /// </summary>
            static EventType() {
                NO_EVENT = new EventType("NO_EVENT", 0);
                BLOCKING_EVENT = new EventType("BLOCKING_EVENT", 1);
                COLLAPSE_EVENT = new EventType("COLLAPSE_EVENT", 2);
                lc = new EventType[] { NO_EVENT, BLOCKING_EVENT, COLLAPSE_EVENT };
            }
            private EventType(string str, int i) : base(str, i) {
                global::System.GC.KeepAlive(this);
                return;
            }
            /// <summary>
            /// Clone of lc, so callers cannot alter the shared array.
            /// </summary>
            public static EventType[] values() {
                return (EventType[])lc.Clone();
            }
            public static EventType valueOf(string name) {
                return (EventType)java.lang.Enum.valueOf(ClassLiteral<EventType>.Value, name);
            }
        }
        /// <summary>
        /// Groups a list of vertices to insert, an integer position and a ModifyType; the class
        /// itself applies none of them.
        /// </summary>
        internal class VertexModifyDesc : java.lang.Object {
            /// <summary>
            /// Three placements with ordinals BEFORE 0, REPLACE 1 and AFTER 2.
            /// </summary>
            internal sealed class ModifyType : java.lang.Enum {
                public static readonly ModifyType BEFORE;
                public static readonly ModifyType REPLACE;
                public static readonly ModifyType AFTER;
                private static ModifyType[] allValues;
                static ModifyType() {
                    BEFORE = new ModifyType("BEFORE", 0);
                    REPLACE = new ModifyType("REPLACE", 1);
                    AFTER = new ModifyType("AFTER", 2);
                    allValues = new ModifyType[] { BEFORE, REPLACE, AFTER };
                }
                private ModifyType(string str, int i) : base(str, i) {
                    global::System.GC.KeepAlive(this);
                    return;
                }
                public static ModifyType[] values() {
                    return (ModifyType[])allValues.Clone();
                }
                public static ModifyType valueOf(string name) {
                    return (ModifyType)java.lang.Enum.valueOf(ClassLiteral<PushPullState.VertexModifyDesc.ModifyType>.Value, name);
                }
            }
            internal java.util.ArrayList @toInsert;
            internal VertexModifyDesc.ModifyType modifyType;
            internal int position;
            /// <summary>
            /// Debug text; three vertices at position 5 with REPLACE print "nrVerts 3 pos 5 type
            /// REPLACE". toInsert must be set, since size() is called on it.
            /// </summary>
            public override string toString() {
                return "nrVerts " + this.@toInsert.size() + " pos " + this.position + " type " + this.modifyType;
            }
            /// <summary>
            /// Leaves toInsert and modifyType null and position 0 until the caller fills them.
            /// </summary>
            internal VertexModifyDesc() {
                return;
            }
        }
        /// <summary>
        /// Pairs two int arrays, in and out, both null until assigned.
        /// </summary>
        internal class RemappedFaces : java.lang.Object {
            internal int[] @in;
            internal int[] @out;
            public RemappedFaces() {
                return;
            }
        }
        /// <summary>
        /// Holds a position and an optional txc vector; the one-argument and empty constructors
        /// leave txc null.
        /// </summary>
        internal class VertexDesc : java.lang.Object {
            internal Vector3Df position;
            internal Vector3Df txc;
            internal VertexDesc(Vector3Df pos) {
                this.position = pos;
            }
            internal VertexDesc(Vector3Df pos,Vector3Df txc) {
                this.txc = txc;
                this.position = pos;
            }
            internal VertexDesc() {
                return;
            }
        }
        internal partial class NewFaceDesc : java.lang.Object {
            internal int faceToKeep;
            internal int faceToDetatch;
            internal int faceNewIdx;
            internal int v0Idx;
            internal int v1Idx;
            internal int txc0;
            internal int txc1;
            internal int edgeIdx;
            internal int edgeIdx2;
            internal Vector3Df v0;
            internal Vector3Df v1;
            internal org.renleza.lib3d2.buffers.C3DBufferGeometry.Edge e;
            /// <summary>
            /// Every index field starts at -1, while v0, v1 and e stay null until assigned.
            /// </summary>
            public NewFaceDesc() {
                this.faceToKeep = -1;
                this.faceToDetatch = -1;
                this.faceNewIdx = -1;
                this.v0Idx = -1;
                this.v1Idx = -1;
                this.txc0 = -1;
                this.txc1 = -1;
                this.edgeIdx = -1;
                this.edgeIdx2 = -1;
            }
            /// <summary>
            /// Compares in stages and returns false at the first mismatch: first the three face
            /// indices, then the edge's two vertex indices, then the remaining indices, and finally
            /// v0 and v1 by distance against eps. For example, positions 0.001 apart match with eps
            /// 0.01 but not with eps 0.0001. Because e, v0 and v1 are dereferenced, both objects
            /// need them set before calling.
            /// </summary>
            public virtual bool equals(PushPullState.NewFaceDesc o, float eps) {
                if (this.faceToKeep != o.faceToKeep || this.faceToDetatch != o.faceToDetatch || this.faceNewIdx != o.faceNewIdx) {
                    return false;
                }
                // Vertex order matters, so an edge with vertex indices (4, 7) does not match one
                // with (7, 4).
                if (this.e.getVertexIndex(0) != o.e.getVertexIndex(0) || this.e.getVertexIndex(1) != o.e.getVertexIndex(1)) {
                    return false;
                }
                if (this.v0Idx != o.v0Idx || this.v1Idx != o.v1Idx || this.txc0 != o.txc0 || this.txc1 != o.txc1 || this.edgeIdx != o.edgeIdx || this.edgeIdx2 != o.edgeIdx2) {
                    return false;
                }
                if (this.v0.distance(o.v0) > eps || this.v1.distance(o.v1) > eps) {
                    return false;
                }
                return true;
            }
        }
        /// <summary>
        /// Holds a reference face index, a list of new positions and the PushPullState passed in;
        /// only owner is set by the constructor.
        /// </summary>
        internal class FaceAddDesc : java.lang.Object {
            internal int referenceFaceIdx;
            internal java.util.List newPositions;
            internal PushPullState owner;
            internal FaceAddDesc(PushPullState owner) {
                this.owner = owner;
            }
        }
        /// <summary>
        /// The constructor starts with an empty newVertexPositions list, and materialIdx stays 0
        /// until set.
        /// </summary>
        internal class FaceModifyDesc : java.lang.Object {
            internal int materialIdx;
            internal int faceIdx;
            internal java.util.ArrayList newVertexPositions;
            public FaceModifyDesc(int idx) {
                this.newVertexPositions = new java.util.ArrayList();
                this.faceIdx = idx;
            }
            /// <summary>
            /// Builds a new list holding only the position of each VertexDesc, in list order, and
            /// drops txc. Adding to or removing from the returned list leaves newVertexPositions
            /// unchanged, though the vectors in it are the same objects.
            /// </summary>
            internal virtual java.util.ArrayList getVertexPositions() {
                java.util.ArrayList arraylist = new java.util.ArrayList();
                for (java.util.Iterator iterator = this.newVertexPositions.iterator(); iterator.hasNext(); ) {
                    PushPullState.VertexDesc vertexdesc = (PushPullState.VertexDesc)iterator.next();
                    arraylist.@add(vertexdesc.position);
                }
                return arraylist;
            }
        }
        /// <summary>
        /// Ordered list of FaceFanElement entries kept in append order; indexOf and contains both
        /// scan it from the front.
        /// </summary>
        internal class FaceFan : java.lang.Object {
            internal java.util.ArrayList fanElements;
            internal FaceFan() {
                this.fanElements = new java.util.ArrayList();
            }
            /// <summary>
            /// Wraps the arguments in a new FaceFanElement and appends it, exactly as the other
            /// overload appends a ready element.
            /// </summary>
            internal virtual void appendFace(int idx, bool flipped, Vector3Df posLeft, Vector3Df posRight) {
                PushPullState.FaceFanElement facefanelement = new PushPullState.FaceFanElement(idx, flipped, posLeft, posRight);
                this.fanElements.@add(facefanelement);
            }
            public virtual int size() {
                return this.fanElements.size();
            }
            internal virtual PushPullState.FaceFanElement @get(int i) {
                return (PushPullState.FaceFanElement)this.fanElements.@get(i);
            }
            internal virtual void appendFace(PushPullState.FaceFanElement f) {
                this.fanElements.@add(f);
            }
            /// <summary>
            /// Returns the first position whose fIdx matches, so with duplicate face indices the
            /// earlier entry wins; returns -1 when the face is absent or the fan is empty.
            /// </summary>
            internal virtual int indexOf(int faceIdx) {
                for (int i = 0; i < this.fanElements.size(); i++) {
                    if (this.@get(i).fIdx == faceIdx) {
                        return i;
                    }
                }
                return -1;
            }
            /// <summary>
            /// Same linear scan as indexOf; true exactly when indexOf would not return -1.
            /// </summary>
            internal virtual bool contains(int faceIdx) {
                for (int i = 0; i < this.fanElements.size(); i++) {
                    if (this.@get(i).fIdx == faceIdx) {
                        return true;
                    }
                }
                return false;
            }
            /// <summary>
            /// Lists face indices with a trailing separator, so faces 3 and 8 give "(3, 8, )" and
            /// an empty fan gives "()".
            /// </summary>
            public override string toString() {
                string s = "(";
                java.util.Iterator iterator = this.fanElements.iterator();
                while (iterator.hasNext()) {
                    PushPullState.FaceFanElement facefanelement = (PushPullState.FaceFanElement)iterator.next();
                    s = s + facefanelement.fIdx + ", ";
                }
                s = s + ")";
                return s;
            }
        }
        /// <summary>
        /// The constructor stores the four vectors as given, with _dir going to dirPerp;
        /// rotationDir stays 0 and edgePlane null until set.
        /// </summary>
        internal class PlaneTiltingDesc : java.lang.Object {
            internal Vector3Df vMaxDist;
            internal Vector3Df axis;
            internal Vector3Df dirPerp;
            internal Vector3Df origin;
            internal int rotationDir;
            internal Planef edgePlane;
            public PlaneTiltingDesc(Vector3Df _vMaxDist,Vector3Df _axis,Vector3Df _dir,Vector3Df _origin) {
                this.edgePlane = null;
                this.vMaxDist = _vMaxDist;
                this.axis = _axis;
                this.dirPerp = _dir;
                this.origin = _origin;
            }
        }
        internal class FacePlanes : java.lang.Object {
            internal Planef p1;
            internal Planef p1Old;
            internal Vector3Df nAvg;
            /// <summary>
            /// All three fields start null, so p1 must be assigned before the getters that fall
            /// back to it are used.
            /// </summary>
            internal FacePlanes(int edgeCount) {
                this.p1 = null;
                this.p1Old = null;
                this.nAvg = null;
            }
            /// <summary>
            /// Falls back to p1 when no p1Old was stored.
            /// </summary>
            internal virtual Planef getP1Old() {
                return this.p1Old != null ? this.p1Old : this.p1;
            }
            /// <summary>
            /// Falls back to p1's normal when nAvg is null, so p1 must be set in that case.
            /// </summary>
            internal virtual Vector3Df getnAvg() {
                return this.nAvg != null ? this.nAvg : this.p1.normal;
            }
            internal virtual Planef getP1() {
                return this.p1;
            }
            /// <summary>
            /// Returns false when exactly one side lacks p1 or exactly one side lacks p1Old. Pairs
            /// that are present must match under Planef.planesMatch with eps, and two null pairs
            /// count as equal. nAvg is not compared.
            /// </summary>
            public virtual bool equals(PushPullState.FacePlanes o, float eps) {
                if (this.p1 == null && o.p1 != null) {
                    return false;
                }
                if (this.p1 != null && o.p1 == null) {
                    return false;
                }
                if (this.p1Old == null && o.p1Old != null) {
                    return false;
                }
                if (this.p1Old != null && o.p1Old == null) {
                    return false;
                }
                if (this.p1 != null && o.p1 != null && !Planef.planesMatch(eps, this.p1, o.p1)) {
                    return false;
                }
                if (this.p1Old != null && o.p1Old != null && !Planef.planesMatch(eps, this.p1Old, o.p1Old)) {
                    return false;
                }
                return true;
            }
        }
        /// <summary>
        /// Stores a face index, a flipped flag and two edge positions exactly as passed, with no
        /// copying or checks.
        /// </summary>
        internal class FaceFanElement : java.lang.Object {
            internal int fIdx;
            internal bool flipped;
            internal Vector3Df edgePosLeft;
            internal Vector3Df edgePosRight;
            internal FaceFanElement(int idx, bool flipped,Vector3Df posLeft, Vector3Df posRight) {
                this.fIdx = idx;
                this.flipped = flipped;
                this.edgePosLeft = posLeft;
                this.edgePosRight = posRight;
            }
        }
    }
}
