/*
 * Declares the callback surface a 3D editing tool uses to reach its host. It covers building and
 * editing scene nodes addressed by int ids, picking and ray tests in screen space, terrain and
 * grid helpers, shape creation, undo/redo with marks, and cursor selection. The nested Cursor type
 * is a Java-style enum whose constants carry int codes. The interface adds no behaviour of its own
 * and extends both IC3DConvexifier and the lib3d2 tool callback.
 */
using System;
using System.Runtime.CompilerServices;
using com.esri.prt.clients.ce;
using com.esri.tool.@internal;
using com.procedural.cemodel;
using IKVM.Attributes;
using ikvm.@internal;
using org.renleza.lib3d2;
using org.renleza.lib3d2.buffers;
using org.renleza.math;
using java.util;

namespace com.procedural.ceui.tools
{
    /// <summary>
    /// The Implements attribute names the same two Java interfaces as the C# base list, so the two
    /// must be changed together.
    /// </summary>
    [Modifiers(Modifiers.Interface | Modifiers.Abstract), Implements(new string[]
    {
        "org.renleza.lib3d2.buffers.IC3DConvexifier",
        "org.renleza.lib3d2.ui.tools.IToolCallback"
    })]
    public interface IToolCallback : IC3DConvexifier, org.renleza.lib3d2.ui.tools.IToolCallback
    {
        float getHandleSize();

        // severe, warning and info each take only a message string, with no exception or source
        // argument.
        void severe(string message);

        void warning(string message);

        void info(string message);

        // The Signature attribute records that styles is an EnumSet of IToolCallback.Style. The
        // returned int has the same type as the node parameter that setStyle, setPoints,
        // setColorTo and the others take.
        [Signature("(Ljava/util/EnumSet<Lorg/renleza/lib3d2/ui/tools/IToolCallback$Style;>;)I")]
        int createLine(EnumSet styles);

        [Signature("(Ljava/util/EnumSet<Lorg/renleza/lib3d2/ui/tools/IToolCallback$Style;>;)I")]
        int createQuad(EnumSet styles);

        [Signature("(Ljava/util/EnumSet<Lorg/renleza/lib3d2/ui/tools/IToolCallback$Style;>;)I")]
        int createArc(EnumSet styles);

        // Position and size are given here as a Vector3Df and a float, while setHandle below takes
        // the same data as three separate coordinates plus size.
        int createHandle(Vector3Df position, float size);

        // Because children is a params array, this can be called with no arguments at all. The
        // child ints passed here are the same kind of value that getChildren returns and that
        // addChild and removeChild take.
        int createNode(params int[] children);

        int[] getChildren(int node);

        void removeChild(int parent, int child);

        void addChild(int parent, int child);

        void setStyle(int node, org.renleza.lib3d2.ui.tools.IToolCallback.Style style);

        // Both arguments are node ints: node receives the colour of source. setPointsTo below
        // follows the same target-then-source order.
        void setColorTo(int node, int source);

        Vector3Df getPoint(int node, int index);

        void setPoints(int node, params float[] points);

        void setPointsTo(int node, int source);

        // The three Vector3Df arguments and the flag are passed through unnamed, so their roles
        // come only from the implementing class.
        void setArc(int node, float value, Vector3Df first, Vector3Df second, Vector3Df third, bool flag);

        void setHandle(int node, float x, float y, float z, float size);

        void @add(int node, SceneRoot root);

        void @remove(int node, SceneRoot root);

        int toHandle(object value);

        // Returns an int rather than void, so callers can keep the result of disposing a node.
        int dispose(int node, bool flag);

        void setCursor(Cursor cursor);

        bool isLine(int node);

        // The Signature bounds the factory's material type to IC3DMaterial or a subtype, which the
        // plain C# return type does not show.
        [Signature("()Lcom/esri/prt/clients/ce/IMaterialFactory<+Lorg/renleza/lib3d2/buffers/IC3DMaterial;>;")]
        IMaterialFactory materialResolver();

        // getPickFrustum, getPickMatrix and pickComponents all take the same screen rectangle as
        // x, y, width and height.
        float[][] getPickFrustum(int x, int y, int width, int height);

        float[] getPickMatrix(int x, int y, int width, int height);

        // Takes integer screen coordinates, while calculateTerrainCursor below takes floats for a
        // similar pair.
        Vector3Df taldaFenTerrain(int x, int y, bool flag);

        Vector3Df taldaFenViewport(Vector3Df point);

        Vector3Df calculateTerrainCursor(float x, float y, bool flag);

        float calcDefaultHeight();

        Vector3Df getNegatedViewVectorRelative(float[] position);

        float getViewportWidth();

        IC3DIntersectableObject.RayIntersectionResult pickComponents(int x, int y, int width, int height);

        // Reports success as a bool and fills the supplied RayIntersectionResult instead of
        // returning a new one.
        bool getRayIntersection(int node, float[] ray, IC3DIntersectableObject.IntersectionModeRay mode, Vector3Df origin, Vector3Df direction, IC3DIntersectableObject.RayIntersectionResult result);

        void refresh(IShape shape);

        void redrawScene();

        void setHoverObject(IC3DIntersectableObject hoverObject, int x, int y);

        // Per the Signature, the set's elements are typed only as Object, so callers must cast
        // what they read from it.
        [Signature("()Ljava/util/Set<Ljava/lang/Object;>;")]
        Set getSelection();

        // newShape has four overloads: vertices with normals and a material; bare vertices;
        // indexed faces with face counts and holes; or a C3DGeometryData of any element type.
        IShape newShape(string name, float[] vertices, float[] normals, IC3DMaterial material);

        IShape newShape(string name, float[] vertices);

        IShape newShape(string name, float[] vertices, int[] indices, int[] faceCounts, int[] holes);

        [Signature("(Ljava/lang/String;Lorg/renleza/lib3d2/buffers/C3DGeometryData<*>;)Lcom/procedural/cemodel/IShape;")]
        IShape newShape(string name, C3DGeometryData geometry);

        void runOnEventThread(IEventThreadFunction function);

        // Takes and returns an IShapeOperationState, so the caller receives a state object back
        // from the commit.
        IShapeOperationState commit(IShapeOperationState state);

        void redo();

        void undo();

        // setUndoMark records a point that undoResetToMark later returns to; the flag's effect
        // depends on the implementation.
        void setUndoMark();

        void undoResetToMark(bool flag);

        // The Signature types both collections as IShape or a subtype: the first holds shapes to
        // add, the second shapes to remove.
        [Signature("(Ljava/util/Collection<+Lcom/procedural/cemodel/IShape;>;Ljava/util/Collection<+Lcom/procedural/cemodel/IShape;>;Z)V")]
        void modifyScene(Collection added, Collection removed, bool flag);

        Vector3Df getGridOrigin();

        void getGridBasis(Vector3Df first, Vector3Df second, Vector3Df third);

        Vector3Df findNearestGridIntersection(int x, int y, Vector3Df first, Vector3Df second, Vector3Df third);

        // A Java enum carried on java.lang.Enum with sixteen constants. Each constant gets its
        // name and ordinal in the static constructor.
        [Serializable, InnerClass(null, Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum), Modifiers(Modifiers.Public | Modifiers.Final | Modifiers.Enum), Signature("Ljava/lang/Enum<Lcom/procedural/ceui/tools/IToolCallback$Cursor;>;")]
        public sealed class Cursor : java.lang.Enum
        {
            [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
            public static Cursor EDIT;

            [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
            public static Cursor EDIT_ADD;

            [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
            public static Cursor SELECTION;

            [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
            public static Cursor HANDLE;

            [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
            public static Cursor NONE;

            [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
            public static Cursor EXTRUDE_face_normal;

            [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
            public static Cursor EXTRUDE_UP;

            [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
            public static Cursor EXTRUDE_face_smart;

            [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
            public static Cursor EXTRUDE_HORIZ;

            [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
            public static Cursor EXTRUDE_edge_up;

            [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
            public static Cursor EXTRUDE_edge_along_face;

            [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
            public static Cursor EXTRUDE_edge_avg_normal;

            [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
            public static Cursor SELECTION_ADD;

            [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
            public static Cursor SELECTION_SUB;

            [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
            public static Cursor SELECTION_INV;

            [Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
            public static Cursor APPLY_MATERIAL;

            /// <summary>
            /// nb holds every constant in declaration order and is filled at the end of the static
            /// constructor.
            /// </summary>
            [Modifiers(Modifiers.Private | Modifiers.Static | Modifiers.Final | Modifiers.Synthetic)]
            private static Cursor[] nb;

            /// <summary>
            /// Every constant is tested by reference and mapped to a code equal to the ordinal it
            /// was given in the static constructor. For example, SELECTION_SUB returns 13 and is
            /// also constructed with ordinal 13. Anything not matched falls back to 4, NONE's code.
            /// Adding or reordering a constant without updating both places makes the codes and
            /// ordinals diverge.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public int cursor()
            {
                if (this == EDIT)
                    return 0;
                if (this == EDIT_ADD)
                    return 1;
                if (this == EXTRUDE_HORIZ)
                    return 8;
                if (this == EXTRUDE_UP)
                    return 6;
                if (this == EXTRUDE_edge_along_face)
                    return 10;
                if (this == EXTRUDE_edge_avg_normal)
                    return 11;
                if (this == EXTRUDE_edge_up)
                    return 9;
                if (this == EXTRUDE_face_normal)
                    return 5;
                if (this == EXTRUDE_face_smart)
                    return 7;
                if (this == HANDLE)
                    return 3;
                if (this == NONE)
                    return 4;
                if (this == SELECTION)
                    return 2;
                if (this == SELECTION_SUB)
                    return 13;
                if (this == SELECTION_ADD)
                    return 12;
                if (this == SELECTION_INV)
                    return 14;
                if (this == APPLY_MATERIAL)
                    return 15;
                return 4;
            }

            [LineNumberTable(22), MethodImpl(MethodImplOptions.NoInlining)]
            public static Cursor[] values()
            {
                // Returns a copy of nb, so callers cannot reorder or overwrite the shared array.
                return (Cursor[])IToolCallback.Cursor.nb.Clone();
            }

            [Signature("()V"), LineNumberTable(22), MethodImpl(MethodImplOptions.NoInlining)]
            private Cursor(string str, int i) : base(str, i)
            {
                GC.KeepAlive(this);
            }

            [LineNumberTable(22), MethodImpl(MethodImplOptions.NoInlining)]
            public static Cursor valueOf(string name)
            {
                // Resolves by exact constant name through java.lang.Enum.valueOf, which throws
                // IllegalArgumentException for an unknown name.
                return (Cursor)java.lang.Enum.valueOf((global::java.lang.Class)ClassLiteral<Cursor>.Value, name);
            }

            static Cursor()
            {
                // The ordinals 0 to 15 assigned here define ordinal() and compareTo order, and nb
                // below must list the constants in the same order.
                Cursor.EDIT = new Cursor("EDIT", 0);
                Cursor.EDIT_ADD = new Cursor("EDIT_ADD", 1);
                Cursor.SELECTION = new Cursor("SELECTION", 2);
                Cursor.HANDLE = new Cursor("HANDLE", 3);
                Cursor.NONE = new Cursor("NONE", 4);
                Cursor.EXTRUDE_face_normal = new Cursor("EXTRUDE_face_normal", 5);
                Cursor.EXTRUDE_UP = new Cursor("EXTRUDE_UP", 6);
                Cursor.EXTRUDE_face_smart = new Cursor("EXTRUDE_face_smart", 7);
                Cursor.EXTRUDE_HORIZ = new Cursor("EXTRUDE_HORIZ", 8);
                Cursor.EXTRUDE_edge_up = new Cursor("EXTRUDE_edge_up", 9);
                Cursor.EXTRUDE_edge_along_face = new Cursor("EXTRUDE_edge_along_face", 10);
                Cursor.EXTRUDE_edge_avg_normal = new Cursor("EXTRUDE_edge_avg_normal", 11);
                Cursor.SELECTION_ADD = new Cursor("SELECTION_ADD", 12);
                Cursor.SELECTION_SUB = new Cursor("SELECTION_SUB", 13);
                Cursor.SELECTION_INV = new Cursor("SELECTION_INV", 14);
                Cursor.APPLY_MATERIAL = new Cursor("APPLY_MATERIAL", 15);
                Cursor.nb = new Cursor[]
                {
                    Cursor.EDIT,
                    Cursor.EDIT_ADD,
                    Cursor.SELECTION,
                    Cursor.HANDLE,
                    Cursor.NONE,
                    Cursor.EXTRUDE_face_normal,
                    Cursor.EXTRUDE_UP,
                    Cursor.EXTRUDE_face_smart,
                    Cursor.EXTRUDE_HORIZ,
                    Cursor.EXTRUDE_edge_up,
                    Cursor.EXTRUDE_edge_along_face,
                    Cursor.EXTRUDE_edge_avg_normal,
                    Cursor.SELECTION_ADD,
                    Cursor.SELECTION_SUB,
                    Cursor.SELECTION_INV,
                    Cursor.APPLY_MATERIAL
                };
            }
        }
    }
}
