/*
 * Declares an interface whose ten bodiless members pass Vector3Df values, floats, ints and a
 * ToolState between a caller and an implementer, and nests two enums and a lookup table in it.
 * Style gives each of its 33 constants a packed int: style(EnumSet) ORs those ints into one value,
 * and style(int) splits a value back into a set, field by field. A constant's int is found by
 * indexing StyleSwitchMap.switchMap with its ordinal and then branching on the case number stored
 * there. ToolState holds six states that have no packed value. Each enum keeps its constants in a
 * private array, and its values() method hands out a copy.
 */
namespace org.renleza.lib3d2.ui.tools
{
    using global::java.lang;

    [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Interface | global::IKVM.Attributes.Modifiers.Abstract, true)]
    public interface IToolCallback
    {
        /// <summary>
        /// None of the members declared here has a body, so an implementer must supply every one.
        /// The declarations do not say whether a returned Vector3Df is newly made or shared, or
        /// whether an argument vector gets changed. A caller that keeps or edits such a vector has
        /// to check the implementation it is using.
        /// </summary>
        float mapViewportToRenderScale(global::org.renleza.math.Vector3Df vd, float f);

        /// <summary>
        /// This is the one member that takes a ToolState, so it is where the six ToolState
        /// constants reach an implementer. The parameter is declared as the nested enum type, so
        /// the only other value a caller can pass is null.
        /// </summary>
        void toolCursorInfo(global::org.renleza.math.Vector3Df vd1, global::org.renleza.math.Vector3Df vd2, float f, global::org.renleza.lib3d2.ui.tools.IToolCallback.ToolState itcts);

        bool isCamPerspective();

        global::org.renleza.math.Vector3Df getCamPosition();

        global::org.renleza.math.Vector3Df getNegatedViewVector();

        global::org.renleza.math.Vector3Df taldaFenViewplane(int i1, int i2);

        global::org.renleza.math.Vector3Df taldaFenViewport(global::org.renleza.math.Vector3Df vd1, global::org.renleza.math.Vector3Df vd2);

        /// <summary>
        /// Unlike the other queries, this returns nothing. Whatever it produces has to come back
        /// through its two Vector3Df arguments or through state outside the call.
        /// </summary>
        void getViewRay(float f1, float f2, global::org.renleza.math.Vector3Df vd1, global::org.renleza.math.Vector3Df vd2);

        global::org.renleza.math.Vector3Df taldaFenRenderCoordinatesPlanar(double d1, double d2, global::org.renleza.math.Vector3Df vd, float f);
        
        float getHandleSize();

        /// <summary>
        /// Lookup table that turns a Style ordinal into the case number used by the switch in
        /// Style.style(). The table is filled at run time from ordinal(), so case numbers 1 to 33
        /// stay tied to the named constants rather than to declaration positions. Reordering the
        /// Style constants changes the indices here but not which case each constant reaches.
        /// </summary>
        [global::IKVM.Attributes.InnerClass(null, global::IKVM.Attributes.Modifiers.Synthetic | global::IKVM.Attributes.Modifiers.Static)]
        [global::IKVM.Attributes.EnclosingMethod(null, null, null)]
        [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Synthetic | global::IKVM.Attributes.Modifiers.Super)]
        internal class StyleSwitchMap : global::java.lang.Object
        {
            /// <summary>
            /// Indexed by Style ordinal. Each filled slot holds a distinct value from 1 to 33. A
            /// slot still at 0, the default for a new int array, falls to the default branch of
            /// Style.style() and yields 0.
            /// </summary>
            [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Synthetic | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final)]
            internal static int[] switchMap;

            /// <summary>
            /// Runs once, on the first read of switchMap, which here is the first call to
            /// Style.style(). Style is already set up by then because that call is made on a Style
            /// constant, so Style.values() and each ordinal() used below are available.
            /// </summary>
            [global::IKVM.Attributes.LineNumberTable(32)]
            static StyleSwitchMap()
            {
                // Style.values() returns a copy of the 33-element allStyles array, so the table
                // gets exactly one slot per constant, indices 0 to 32.
                global::org.renleza.lib3d2.ui.tools.IToolCallback.StyleSwitchMap.switchMap = new int[global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.values().Length];
                // Each assignment below has its own try. A NoSuchFieldError while reading one
                // constant skips just that slot, leaving it 0, and the later assignments still
                // run; one shared try would leave every later slot at 0 as well.
                try
                {
                    // ALPHA100 has ordinal 25, so switchMap[25] becomes 1, and case 1 of style()
                    // returns 3072.
                    global::org.renleza.lib3d2.ui.tools.IToolCallback.StyleSwitchMap.switchMap[global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.ALPHA100.ordinal()] = 1;
                }
                catch (global::java.lang.NoSuchFieldError _)
                {
                }
                try
                {
                    // ALPHA20, ordinal 23, gets case 2, which returns 1024. ALPHA40 next gets case
                    // 3 and 2048, and the two OR'd give 3072, the ALPHA100 value.
                    global::org.renleza.lib3d2.ui.tools.IToolCallback.StyleSwitchMap.switchMap[global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.ALPHA20.ordinal()] = 2;
                }
                catch (global::java.lang.NoSuchFieldError _)
                {
                }
                try
                {
                    global::org.renleza.lib3d2.ui.tools.IToolCallback.StyleSwitchMap.switchMap[global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.ALPHA40.ordinal()] = 3;
                }
                catch (global::java.lang.NoSuchFieldError _)
                {
                }
                try
                {
                    // ARROW, ordinal 17, gets case 4. Its value 640 is 512 | 128, the MOVE_SHAPE
                    // and MOVE_VERTEX values combined.
                    global::org.renleza.lib3d2.ui.tools.IToolCallback.StyleSwitchMap.switchMap[global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.ARROW.ordinal()] = 4;
                }
                catch (global::java.lang.NoSuchFieldError _)
                {
                }
                try
                {
                    // The four MOVE_ constants take cases 5 to 8 and the values 128, 256, 384 and
                    // 512. Since 384 is 128 | 256, MOVE_FACE equals MOVE_VERTEX and MOVE_EDGE
                    // OR'd.
                    global::org.renleza.lib3d2.ui.tools.IToolCallback.StyleSwitchMap.switchMap[global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.MOVE_VERTEX.ordinal()] = 5;
                }
                catch (global::java.lang.NoSuchFieldError _)
                {
                }
                try
                {
                    global::org.renleza.lib3d2.ui.tools.IToolCallback.StyleSwitchMap.switchMap[global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.MOVE_EDGE.ordinal()] = 6;
                }
                catch (global::java.lang.NoSuchFieldError _)
                {
                }
                try
                {
                    global::org.renleza.lib3d2.ui.tools.IToolCallback.StyleSwitchMap.switchMap[global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.MOVE_FACE.ordinal()] = 7;
                }
                catch (global::java.lang.NoSuchFieldError _)
                {
                }
                try
                {
                    global::org.renleza.lib3d2.ui.tools.IToolCallback.StyleSwitchMap.switchMap[global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.MOVE_SHAPE.ordinal()] = 8;
                }
                catch (global::java.lang.NoSuchFieldError _)
                {
                }
                try
                {
                    // The colour constants take cases 9 to 23 in this order, which is not their
                    // ordinal order. For example, COL_AXIS_ALIGNED has ordinal 4 but case 9, which
                    // returns 5.
                    global::org.renleza.lib3d2.ui.tools.IToolCallback.StyleSwitchMap.switchMap[global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_AXIS_ALIGNED.ordinal()] = 9;
                }
                catch (global::java.lang.NoSuchFieldError _)
                {
                }
                try
                {
                    global::org.renleza.lib3d2.ui.tools.IToolCallback.StyleSwitchMap.switchMap[global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_HIGHLIGHT.ordinal()] = 10;
                }
                catch (global::java.lang.NoSuchFieldError _)
                {
                }
                try
                {
                    global::org.renleza.lib3d2.ui.tools.IToolCallback.StyleSwitchMap.switchMap[global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_HOVER.ordinal()] = 11;
                }
                catch (global::java.lang.NoSuchFieldError _)
                {
                }
                try
                {
                    global::org.renleza.lib3d2.ui.tools.IToolCallback.StyleSwitchMap.switchMap[global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_HT.ordinal()] = 12;
                }
                catch (global::java.lang.NoSuchFieldError _)
                {
                }
                try
                {
                    global::org.renleza.lib3d2.ui.tools.IToolCallback.StyleSwitchMap.switchMap[global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_NORMAL_ALIGNED.ordinal()] = 13;
                }
                catch (global::java.lang.NoSuchFieldError _)
                {
                }
                try
                {
                    global::org.renleza.lib3d2.ui.tools.IToolCallback.StyleSwitchMap.switchMap[global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_SELECTION.ordinal()] = 14;
                }
                catch (global::java.lang.NoSuchFieldError _)
                {
                }
                try
                {
                    // COL_FORCED, ordinal 6, gets case 15, which returns 7. COL_AXIS_FREE next
                    // gets case 16 and the value 8, although its ordinal is 10.
                    global::org.renleza.lib3d2.ui.tools.IToolCallback.StyleSwitchMap.switchMap[global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_FORCED.ordinal()] = 15;
                }
                catch (global::java.lang.NoSuchFieldError _)
                {
                }
                try
                {
                    global::org.renleza.lib3d2.ui.tools.IToolCallback.StyleSwitchMap.switchMap[global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_AXIS_FREE.ordinal()] = 16;
                }
                catch (global::java.lang.NoSuchFieldError _)
                {
                }
                try
                {
                    // COL_X_AXIS has ordinal 7, but through case 17 its packed value is 9. Ordinal
                    // and packed value differ, so callers needing the bits must go through style()
                    // rather than ordinal().
                    global::org.renleza.lib3d2.ui.tools.IToolCallback.StyleSwitchMap.switchMap[global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_X_AXIS.ordinal()] = 17;
                }
                catch (global::java.lang.NoSuchFieldError _)
                {
                }
                try
                {
                    global::org.renleza.lib3d2.ui.tools.IToolCallback.StyleSwitchMap.switchMap[global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_Y_AXIS.ordinal()] = 18;
                }
                catch (global::java.lang.NoSuchFieldError _)
                {
                }
                try
                {
                    global::org.renleza.lib3d2.ui.tools.IToolCallback.StyleSwitchMap.switchMap[global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_Z_AXIS.ordinal()] = 19;
                }
                catch (global::java.lang.NoSuchFieldError _)
                {
                }
                try
                {
                    global::org.renleza.lib3d2.ui.tools.IToolCallback.StyleSwitchMap.switchMap[global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_CONSTRAINT.ordinal()] = 20;
                }
                catch (global::java.lang.NoSuchFieldError _)
                {
                }
                try
                {
                    global::org.renleza.lib3d2.ui.tools.IToolCallback.StyleSwitchMap.switchMap[global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_SNAP.ordinal()] = 21;
                }
                catch (global::java.lang.NoSuchFieldError _)
                {
                }
                try
                {
                    global::org.renleza.lib3d2.ui.tools.IToolCallback.StyleSwitchMap.switchMap[global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_NEUTRAL.ordinal()] = 22;
                }
                catch (global::java.lang.NoSuchFieldError _)
                {
                }
                try
                {
                    global::org.renleza.lib3d2.ui.tools.IToolCallback.StyleSwitchMap.switchMap[global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_WARN.ordinal()] = 23;
                }
                catch (global::java.lang.NoSuchFieldError _)
                {
                }
                try
                {
                    // DASH, ordinal 16, gets case 24 and the value 32. WIDE and SOLID further down
                    // get cases 29 and 33, with 16 and 64.
                    global::org.renleza.lib3d2.ui.tools.IToolCallback.StyleSwitchMap.switchMap[global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.DASH.ordinal()] = 24;
                }
                catch (global::java.lang.NoSuchFieldError _)
                {
                }
                try
                {
                    // GIZMO_LARGE, ordinal 28, gets case 25 and the value 12288, which is 8192 |
                    // 4096, the GIZMO_MID and GIZMO_SMALL values below OR'd.
                    global::org.renleza.lib3d2.ui.tools.IToolCallback.StyleSwitchMap.switchMap[global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.GIZMO_LARGE.ordinal()] = 25;
                }
                catch (global::java.lang.NoSuchFieldError _)
                {
                }
                try
                {
                    global::org.renleza.lib3d2.ui.tools.IToolCallback.StyleSwitchMap.switchMap[global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.GIZMO_MID.ordinal()] = 26;
                }
                catch (global::java.lang.NoSuchFieldError _)
                {
                }
                try
                {
                    global::org.renleza.lib3d2.ui.tools.IToolCallback.StyleSwitchMap.switchMap[global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.GIZMO_SMALL.ordinal()] = 27;
                }
                catch (global::java.lang.NoSuchFieldError _)
                {
                }
                try
                {
                    // VIEWPORT, ordinal 29, gets case 28, which returns 1073741824, bit 30 alone;
                    // no other style sets that bit.
                    global::org.renleza.lib3d2.ui.tools.IToolCallback.StyleSwitchMap.switchMap[global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.VIEWPORT.ordinal()] = 28;
                }
                catch (global::java.lang.NoSuchFieldError _)
                {
                }
                try
                {
                    global::org.renleza.lib3d2.ui.tools.IToolCallback.StyleSwitchMap.switchMap[global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.WIDE.ordinal()] = 29;
                }
                catch (global::java.lang.NoSuchFieldError _)
                {
                }
                try
                {
                    // The three HANDLE_ constants get cases 30 to 32: HANDLE_DRAG is 32768,
                    // HANDLE_HOVER is 16384, and HANDLE_NORMAL is 49152, the other two OR'd.
                    global::org.renleza.lib3d2.ui.tools.IToolCallback.StyleSwitchMap.switchMap[global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.HANDLE_DRAG.ordinal()] = 30;
                }
                catch (global::java.lang.NoSuchFieldError _)
                {
                }
                try
                {
                    global::org.renleza.lib3d2.ui.tools.IToolCallback.StyleSwitchMap.switchMap[global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.HANDLE_HOVER.ordinal()] = 31;
                }
                catch (global::java.lang.NoSuchFieldError _)
                {
                }
                try
                {
                    global::org.renleza.lib3d2.ui.tools.IToolCallback.StyleSwitchMap.switchMap[global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.HANDLE_NORMAL.ordinal()] = 32;
                }
                catch (global::java.lang.NoSuchFieldError _)
                {
                }
                try
                {
                    // SOLID, ordinal 18, is the last entry, with case 33 and value 64. A new Style
                    // constant needs a matching entry here and a case in style(); otherwise its
                    // slot stays 0 and style() returns 0 for it.
                    global::org.renleza.lib3d2.ui.tools.IToolCallback.StyleSwitchMap.switchMap[global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.SOLID.ordinal()] = 33;
                }
                catch (global::java.lang.NoSuchFieldError _)
                {
                }
            }

            /// <summary>
            /// The class keeps only static state, and this constructor has an empty body.
            /// </summary>
            internal StyleSwitchMap()
            {
            }

        }


        /// <summary>
        /// Java-style enum of 33 style constants. Each constant has an ordinal from 0 to 32, set in
        /// the static constructor, and a separate packed int returned by style(). The packed ints
        /// sit in fields of the int: a four-bit colour code, three separate line bits, a
        /// move-or-arrow code, two-bit alpha, gizmo and handle codes, and one viewport bit. One int
        /// can therefore hold one entry from each field at once.
        /// </summary>
        [global::IKVM.Attributes.InnerClass(null, global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
        [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Super | global::IKVM.Attributes.Modifiers.Enum, true)]
        [global::IKVM.Attributes.Signature("Ljava/lang/Enum<Lorg/renleza/lib3d2/ui/tools/IToolCallback$Style;>;")]
        [global::System.Serializable]
        public sealed class Style : global::java.lang.Enum
        {
            /// <summary>
            /// Ordinal 0, packed value 1. These fields are declared here without a value and are
            /// assigned in the static constructor, in this same order.
            /// </summary>
            [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
            public static global::org.renleza.lib3d2.ui.tools.IToolCallback.Style COL_SELECTION;
            [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
            public static global::org.renleza.lib3d2.ui.tools.IToolCallback.Style COL_HIGHLIGHT;
            [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
            public static global::org.renleza.lib3d2.ui.tools.IToolCallback.Style COL_HOVER;
            [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
            public static global::org.renleza.lib3d2.ui.tools.IToolCallback.Style COL_NORMAL_ALIGNED;
            [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
            public static global::org.renleza.lib3d2.ui.tools.IToolCallback.Style COL_AXIS_ALIGNED;
            [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
            public static global::org.renleza.lib3d2.ui.tools.IToolCallback.Style COL_HT;
            [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
            public static global::org.renleza.lib3d2.ui.tools.IToolCallback.Style COL_FORCED;
            [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
            public static global::org.renleza.lib3d2.ui.tools.IToolCallback.Style COL_X_AXIS;
            [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
            public static global::org.renleza.lib3d2.ui.tools.IToolCallback.Style COL_Y_AXIS;
            [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
            public static global::org.renleza.lib3d2.ui.tools.IToolCallback.Style COL_Z_AXIS;
            [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
            public static global::org.renleza.lib3d2.ui.tools.IToolCallback.Style COL_AXIS_FREE;
            [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
            public static global::org.renleza.lib3d2.ui.tools.IToolCallback.Style COL_CONSTRAINT;
            [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
            public static global::org.renleza.lib3d2.ui.tools.IToolCallback.Style COL_SNAP;
            [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
            public static global::org.renleza.lib3d2.ui.tools.IToolCallback.Style COL_NEUTRAL;
            [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
            public static global::org.renleza.lib3d2.ui.tools.IToolCallback.Style COL_WARN;
            /// <summary>
            /// WIDE (16), DASH (32) and SOLID (64) each own one bit, so any mix of them packs and
            /// unpacks without loss. For example, WIDE | SOLID gives 80, which decodes back to
            /// both.
            /// </summary>
            [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
            public static global::org.renleza.lib3d2.ui.tools.IToolCallback.Style WIDE;
            [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
            public static global::org.renleza.lib3d2.ui.tools.IToolCallback.Style DASH;
            /// <summary>
            /// ARROW is ordinal 17 and packs to 640 in the move field. Packing MOVE_SHAPE (512)
            /// with MOVE_VERTEX (128) also gives 640, so style(int) returns ARROW for that pair
            /// rather than the two MOVE_ styles.
            /// </summary>
            [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
            public static global::org.renleza.lib3d2.ui.tools.IToolCallback.Style ARROW;
            [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
            public static global::org.renleza.lib3d2.ui.tools.IToolCallback.Style SOLID;
            /// <summary>
            /// MOVE_VERTEX through MOVE_SHAPE are ordinals 19 to 22. They pack to 128, 256, 384 and
            /// 512, all inside the 896 move mask.
            /// </summary>
            [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
            public static global::org.renleza.lib3d2.ui.tools.IToolCallback.Style MOVE_VERTEX;
            [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
            public static global::org.renleza.lib3d2.ui.tools.IToolCallback.Style MOVE_EDGE;
            [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
            public static global::org.renleza.lib3d2.ui.tools.IToolCallback.Style MOVE_FACE;
            [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
            public static global::org.renleza.lib3d2.ui.tools.IToolCallback.Style MOVE_SHAPE;
            /// <summary>
            /// ALPHA20 (1024) and ALPHA40 (2048) each take one bit of the alpha field. ALPHA100
            /// (3072) is both bits, so an int holding ALPHA100 never decodes to ALPHA20 or ALPHA40
            /// as well.
            /// </summary>
            [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
            public static global::org.renleza.lib3d2.ui.tools.IToolCallback.Style ALPHA20;
            [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
            public static global::org.renleza.lib3d2.ui.tools.IToolCallback.Style ALPHA40;
            [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
            public static global::org.renleza.lib3d2.ui.tools.IToolCallback.Style ALPHA100;
            /// <summary>
            /// GIZMO_SMALL is 4096 and GIZMO_MID is 8192. GIZMO_LARGE, 12288, is both bits, so a
            /// set holding SMALL and MID packs to the LARGE value.
            /// </summary>
            [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
            public static global::org.renleza.lib3d2.ui.tools.IToolCallback.Style GIZMO_SMALL;
            [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
            public static global::org.renleza.lib3d2.ui.tools.IToolCallback.Style GIZMO_MID;
            [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
            public static global::org.renleza.lib3d2.ui.tools.IToolCallback.Style GIZMO_LARGE;
            /// <summary>
            /// VIEWPORT is ordinal 29 and packs to 1073741824 (bit 30), outside every other field.
            /// It can be added to any packed int and read back on its own. Bit 31, the sign bit,
            /// belongs to no style.
            /// </summary>
            [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
            public static global::org.renleza.lib3d2.ui.tools.IToolCallback.Style VIEWPORT;
            /// <summary>
            /// HANDLE_NORMAL packs to 49152, which is HANDLE_HOVER (16384) and HANDLE_DRAG (32768)
            /// together. A set holding both of those packs to the HANDLE_NORMAL value, and
            /// style(int) returns only HANDLE_NORMAL for it.
            /// </summary>
            [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
            public static global::org.renleza.lib3d2.ui.tools.IToolCallback.Style HANDLE_NORMAL;
            [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
            public static global::org.renleza.lib3d2.ui.tools.IToolCallback.Style HANDLE_HOVER;
            [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
            public static global::org.renleza.lib3d2.ui.tools.IToolCallback.Style HANDLE_DRAG;
            /// <summary>
            /// Holds the 33 constants in ordinal order and is filled at the end of the static
            /// constructor. It stays private and is handed out only as a copy.
            /// </summary>
            [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Private | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Synthetic)]
            private static global::org.renleza.lib3d2.ui.tools.IToolCallback.Style[] allStyles;

            /// <summary>
            /// Returns a shallow copy of allStyles, so a caller may reorder or overwrite the
            /// returned array without affecting allStyles or switchMap. Each call allocates a new
            /// 33-element array.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::IKVM.Attributes.LineNumberTable(12)]
            public static global::org.renleza.lib3d2.ui.tools.IToolCallback.Style[] values()
            {
                return (global::org.renleza.lib3d2.ui.tools.IToolCallback.Style[])global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.allStyles.Clone();
            }

            /// <summary>
            /// Packs a set of styles into one int by ORing each member's packed value. For example,
            /// {COL_X_AXIS, SOLID, ALPHA40} gives 9 | 64 | 2048 = 2121, and style(2121) returns the
            /// same three. Two styles from one field merge instead of coexisting: {COL_SELECTION,
            /// COL_HIGHLIGHT} gives 1 | 2 = 3, which decodes as COL_HOVER.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::IKVM.Attributes.LineNumberTable(new byte[] { 
                159, 124, 66, 99, 124, 108
             })]
            [global::IKVM.Attributes.Signature("(Ljava/util/EnumSet<Lorg/renleza/lib3d2/ui/tools/IToolCallback$Style;>;)I")]
            public static int style(global::java.util.EnumSet style)
            {

                // Starts at 0, so an empty set packs to 0, and 0 decodes back to an empty set.
                int num = 0;
                // The set is read through AbstractCollection.iterator(). java.util.EnumSet derives
                // from AbstractCollection, so the cast holds for any EnumSet passed in.
                global::java.util.Iterator iterator = ((global::java.util.AbstractCollection)style).iterator();
                while (true)
                {

                    if (!iterator.hasNext())
                        break;
                    global::org.renleza.lib3d2.ui.tools.IToolCallback.Style entry = (global::org.renleza.lib3d2.ui.tools.IToolCallback.Style)iterator.next();
                    // This uses OR, so shared bits count once. The result equals a sum unless two
                    // members overlap: MOVE_VERTEX (128) and ARROW (640) OR to 640, not 768.
                    num |= entry.style();
                }
                return num;
            }

            /// <summary>
            /// Returns this constant's packed int in two steps: switchMap turns the ordinal into a
            /// case number, and the switch turns that number into the value. For example,
            /// COL_Z_AXIS has ordinal 9, switchMap[9] is 19, and case 19 returns 11.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::IKVM.Attributes.LineNumberTable(new byte[] { 
                159, 134, 66, 127, 126, 103, 103, 103, 103, 103, 103, 103, 103, 99, 99, 99, 
                99, 99, 99, 99, 99, 100, 100, 100, 100, 100, 100, 100, 100, 103, 103, 103, 
                103, 100, 103, 103, 103, 132
             })]
            public int style()
            {
                // The first read of switchMap runs the StyleSwitchMap static constructor. Every
                // ordinal, 0 to 32, is below the array length of 33, so the index is always in
                // range.
                switch (global::org.renleza.lib3d2.ui.tools.IToolCallback.StyleSwitchMap.switchMap[this.ordinal()])
                {
                    // ALPHA100: 3072 sets both alpha bits, 1024 and 2048.
                    case 1:
                        return 3072;
                    case 2:
                        return 1024;
                    case 3:
                        return 2048;
                    // ARROW: 640 is 512 + 128, inside the 896 move mask.
                    case 4:
                        return 640;
                    case 5:
                        return 128;
                    case 6:
                        return 256;
                    // MOVE_FACE: 384 is 256 + 128, so in the move field it is the MOVE_EDGE and
                    // MOVE_VERTEX bits together.
                    case 7:
                        return 384;
                    case 8:
                        return 512;
                    // Cases 9 to 23 are the colours. Each returns a code from 1 to 15 that fills
                    // only the low four bits, so a packed value holds at most one colour.
                    case 9:
                        return 5;
                    case 10:
                        return 2;
                    case 11:
                        return 3;
                    case 12:
                        return 6;
                    case 13:
                        return 4;
                    case 14:
                        return 1;
                    case 15:
                        return 7;
                    // Colour codes are numbers, not bit flags: 8 is COL_AXIS_FREE, while 9 is
                    // COL_X_AXIS rather than COL_AXIS_FREE plus COL_SELECTION.
                    case 16:
                        return 8;
                    case 17:
                        return 9;
                    case 18:
                        return 10;
                    case 19:
                        return 11;
                    case 20:
                        return 12;
                    case 21:
                        return 13;
                    case 22:
                        return 14;
                    case 23:
                        return 15;
                    // DASH: 32, the middle one of the three line bits 16, 32 and 64.
                    case 24:
                        return 32;
                    // GIZMO_LARGE: 12288 sets both gizmo bits, 4096 and 8192.
                    case 25:
                        return 12288;
                    case 26:
                        return 8192;
                    case 27:
                        return 4096;
                    // VIEWPORT: 1073741824 is 1 shifted left by 30.
                    case 28:
                        return 1073741824;
                    case 29:
                        return 16;
                    case 30:
                        return 32768;
                    case 31:
                        return 16384;
                    // HANDLE_NORMAL: 49152 sets both handle bits, 16384 and 32768.
                    case 32:
                        return 49152;
                    case 33:
                        return 64;
                    // Returns 0, which sets no bit, for a slot left at 0 by a skipped assignment
                    // in StyleSwitchMap. All 33 constants have an assignment there.
                    default:
                        return 0;
                }
            }

            /// <summary>
            /// Unpacks an int into a new EnumSet, with at most one style from each multi-bit field
            /// plus any of the single-bit ones. A field value that matches no case adds nothing.
            /// For example, 49152 | 16 = 49168 gives {HANDLE_NORMAL, WIDE}.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::IKVM.Attributes.LineNumberTable(new byte[] { 
                159, 122, 66, 108, 127, 46, 114, 114, 114, 114, 114, 114, 114, 114, 111, 111, 
                111, 111, 111, 111, 141, 127, 13, 111, 111, 141, 127, 13, 111, 111, 141, 127, 
                13, 111, 111, 141, 127, 35, 111, 111, 111, 111, 141, 127, 1, 111, 111, 173, 
                106, 141
             })]
            [global::IKVM.Attributes.Signature("(I)Ljava/util/EnumSet<Lorg/renleza/lib3d2/ui/tools/IToolCallback$Style;>;")]
            public static global::java.util.EnumSet style(int style)
            {

                
                // Decodes a packed int into at most one style per field: colour (mask 15), alpha
                // (mask 3072), gizmo (mask 12288), handle (mask 49152), move/arrow (mask 896),
                // plus each line flag (mask 112) and the single VIEWPORT flag (bit 30) on its
                // own. Bits outside these masks are ignored.
                global::java.util.EnumSet enumSet = global::java.util.EnumSet.noneOf(global::ikvm.@internal.ClassLiteral<global::org.renleza.lib3d2.ui.tools.IToolCallback.Style>.Value);
                // A colour code of 0 matches no case, so an int with its low four bits clear
                // yields no colour style.
                switch (style & 15)
                {
                    case 1:
                        ((global::java.util.AbstractCollection)enumSet).add((object)global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_SELECTION);
                        break;
                    case 2:
                        ((global::java.util.AbstractCollection)enumSet).add((object)global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_HIGHLIGHT);
                        break;
                    case 3:
                        ((global::java.util.AbstractCollection)enumSet).add((object)global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_HOVER);
                        break;
                    case 4:
                        ((global::java.util.AbstractCollection)enumSet).add((object)global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_NORMAL_ALIGNED);
                        break;
                    case 5:
                        ((global::java.util.AbstractCollection)enumSet).add((object)global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_AXIS_ALIGNED);
                        break;
                    case 6:
                        ((global::java.util.AbstractCollection)enumSet).add((object)global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_HT);
                        break;
                    case 7:
                        ((global::java.util.AbstractCollection)enumSet).add((object)global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_FORCED);
                        break;
                    case 8:
                        ((global::java.util.AbstractCollection)enumSet).add((object)global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_AXIS_FREE);
                        break;
                    case 9:
                        ((global::java.util.AbstractCollection)enumSet).add((object)global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_X_AXIS);
                        break;
                    case 10:
                        ((global::java.util.AbstractCollection)enumSet).add((object)global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_Y_AXIS);
                        break;
                    case 11:
                        ((global::java.util.AbstractCollection)enumSet).add((object)global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_Z_AXIS);
                        break;
                    case 12:
                        ((global::java.util.AbstractCollection)enumSet).add((object)global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_CONSTRAINT);
                        break;
                    case 13:
                        ((global::java.util.AbstractCollection)enumSet).add((object)global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_SNAP);
                        break;
                    case 14:
                        ((global::java.util.AbstractCollection)enumSet).add((object)global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_NEUTRAL);
                        break;
                    case 15:
                        ((global::java.util.AbstractCollection)enumSet).add((object)global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_WARN);
                        break;
                }
                // For example, 5 | 2048 = 2053 yields COL_AXIS_ALIGNED from the colour switch
                // above and ALPHA40 from this one.
                switch (style & 3072)
                {
                    case 1024:
                        ((global::java.util.AbstractCollection)enumSet).add((object)global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.ALPHA20);
                        break;
                    case 2048:
                        ((global::java.util.AbstractCollection)enumSet).add((object)global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.ALPHA40);
                        break;
                    case 3072:
                        ((global::java.util.AbstractCollection)enumSet).add((object)global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.ALPHA100);
                        break;
                }
                // Each test reads only its own mask, so the order of these blocks does not change
                // the result. The EnumSet iterates in ordinal order whatever order the styles were
                // added in.
                switch (style & 12288)
                {
                    case 4096:
                        ((global::java.util.AbstractCollection)enumSet).add((object)global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.GIZMO_SMALL);
                        break;
                    case 8192:
                        ((global::java.util.AbstractCollection)enumSet).add((object)global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.GIZMO_MID);
                        break;
                    case 12288:
                        ((global::java.util.AbstractCollection)enumSet).add((object)global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.GIZMO_LARGE);
                        break;
                }
                // A handle field of 0 adds no handle style, so an int can carry no handle state at
                // all; HANDLE_NORMAL needs both bits, 49152.
                switch (style & 49152)
                {
                    case 16384:
                        ((global::java.util.AbstractCollection)enumSet).add((object)global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.HANDLE_HOVER);
                        break;
                    case 32768:
                        ((global::java.util.AbstractCollection)enumSet).add((object)global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.HANDLE_DRAG);
                        break;
                    case 49152:
                        ((global::java.util.AbstractCollection)enumSet).add((object)global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.HANDLE_NORMAL);
                        break;
                }
                // Of the eight values the 896 mask allows, five have cases. The values 0, 768 (256
                // | 512) and 896 add no move or arrow style.
                switch (style & 896)
                {
                    case 128:
                        ((global::java.util.AbstractCollection)enumSet).add((object)global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.MOVE_VERTEX);
                        break;
                    case 256:
                        ((global::java.util.AbstractCollection)enumSet).add((object)global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.MOVE_EDGE);
                        break;
                    case 384:
                        ((global::java.util.AbstractCollection)enumSet).add((object)global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.MOVE_FACE);
                        break;
                    case 512:
                        ((global::java.util.AbstractCollection)enumSet).add((object)global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.MOVE_SHAPE);
                        break;
                    case 640:
                        ((global::java.util.AbstractCollection)enumSet).add((object)global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.ARROW);
                        break;
                }
                // Line uses bits 4..6 as three separate flags, so each is tested on its own and
                // WIDE | DASH (48) decodes to both styles.
                if ((style & 16) != 0)
                    ((global::java.util.AbstractCollection)enumSet).add((object)global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.WIDE);
                if ((style & 32) != 0)
                    ((global::java.util.AbstractCollection)enumSet).add((object)global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.DASH);
                if ((style & 64) != 0)
                    ((global::java.util.AbstractCollection)enumSet).add((object)global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.SOLID);
                // Bit 30 is tested alone, and no test reads bit 31. So -1 decodes to COL_WARN,
                // ALPHA100, GIZMO_LARGE, HANDLE_NORMAL, WIDE, DASH, SOLID and VIEWPORT, with no
                // move style because 896 matches no case.
                if ((style & 1073741824) != 0)
                    ((global::java.util.AbstractCollection)enumSet).add((object)global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.VIEWPORT);
                // A new set is built on every call, so the caller owns it and may change it.
                return enumSet;
            }

            /// <summary>
            /// The constructor is private, so the only instances are the 33 made in the static
            /// constructor. Name and ordinal go to java.lang.Enum; the ordinal given here is what
            /// switchMap is indexed by.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::IKVM.Attributes.Signature("()V")]
            [global::IKVM.Attributes.LineNumberTable(12)]
            private Style(string str, int i)
                : base(str, i)
            {
                global::System.GC.KeepAlive(this);
            }

            /// <summary>
            /// Looks up a constant by its exact name through java.lang.Enum.valueOf; for example,
            /// "COL_SNAP" gives COL_SNAP. A name that matches no constant throws
            /// IllegalArgumentException.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::IKVM.Attributes.LineNumberTable(12)]
            public static global::org.renleza.lib3d2.ui.tools.IToolCallback.Style valueOf(string name)
            {
                return (global::org.renleza.lib3d2.ui.tools.IToolCallback.Style)global::java.lang.Enum.valueOf(global::ikvm.@internal.ClassLiteral<global::org.renleza.lib3d2.ui.tools.IToolCallback.Style>.Value, name);
            }

            /// <summary>
            /// Creates the 33 constants with ordinals 0 to 32 in declaration order, then copies
            /// them into allStyles. The ordinals passed here and the array positions have to stay
            /// in step, because values() and switchMap both depend on them.
            /// </summary>
            [global::IKVM.Attributes.LineNumberTable(new byte[] { 
                159, 139, 98, 113, 113, 113, 113, 113, 113, 113, 113, 113, 114, 114, 114, 114, 
                114, 146, 255, 160, 212, 47
             })]
            static Style()
            {
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_SELECTION = new global::org.renleza.lib3d2.ui.tools.IToolCallback.Style("COL_SELECTION", 0);
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_HIGHLIGHT = new global::org.renleza.lib3d2.ui.tools.IToolCallback.Style("COL_HIGHLIGHT", 1);
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_HOVER = new global::org.renleza.lib3d2.ui.tools.IToolCallback.Style("COL_HOVER", 2);
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_NORMAL_ALIGNED = new global::org.renleza.lib3d2.ui.tools.IToolCallback.Style("COL_NORMAL_ALIGNED", 3);
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_AXIS_ALIGNED = new global::org.renleza.lib3d2.ui.tools.IToolCallback.Style("COL_AXIS_ALIGNED", 4);
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_HT = new global::org.renleza.lib3d2.ui.tools.IToolCallback.Style("COL_HT", 5);
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_FORCED = new global::org.renleza.lib3d2.ui.tools.IToolCallback.Style("COL_FORCED", 6);
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_X_AXIS = new global::org.renleza.lib3d2.ui.tools.IToolCallback.Style("COL_X_AXIS", 7);
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_Y_AXIS = new global::org.renleza.lib3d2.ui.tools.IToolCallback.Style("COL_Y_AXIS", 8);
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_Z_AXIS = new global::org.renleza.lib3d2.ui.tools.IToolCallback.Style("COL_Z_AXIS", 9);
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_AXIS_FREE = new global::org.renleza.lib3d2.ui.tools.IToolCallback.Style("COL_AXIS_FREE", 10);
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_CONSTRAINT = new global::org.renleza.lib3d2.ui.tools.IToolCallback.Style("COL_CONSTRAINT", 11);
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_SNAP = new global::org.renleza.lib3d2.ui.tools.IToolCallback.Style("COL_SNAP", 12);
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_NEUTRAL = new global::org.renleza.lib3d2.ui.tools.IToolCallback.Style("COL_NEUTRAL", 13);
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_WARN = new global::org.renleza.lib3d2.ui.tools.IToolCallback.Style("COL_WARN", 14);
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.WIDE = new global::org.renleza.lib3d2.ui.tools.IToolCallback.Style("WIDE", 15);
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.DASH = new global::org.renleza.lib3d2.ui.tools.IToolCallback.Style("DASH", 16);
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.ARROW = new global::org.renleza.lib3d2.ui.tools.IToolCallback.Style("ARROW", 17);
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.SOLID = new global::org.renleza.lib3d2.ui.tools.IToolCallback.Style("SOLID", 18);
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.MOVE_VERTEX = new global::org.renleza.lib3d2.ui.tools.IToolCallback.Style("MOVE_VERTEX", 19);
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.MOVE_EDGE = new global::org.renleza.lib3d2.ui.tools.IToolCallback.Style("MOVE_EDGE", 20);
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.MOVE_FACE = new global::org.renleza.lib3d2.ui.tools.IToolCallback.Style("MOVE_FACE", 21);
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.MOVE_SHAPE = new global::org.renleza.lib3d2.ui.tools.IToolCallback.Style("MOVE_SHAPE", 22);
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.ALPHA20 = new global::org.renleza.lib3d2.ui.tools.IToolCallback.Style("ALPHA20", 23);
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.ALPHA40 = new global::org.renleza.lib3d2.ui.tools.IToolCallback.Style("ALPHA40", 24);
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.ALPHA100 = new global::org.renleza.lib3d2.ui.tools.IToolCallback.Style("ALPHA100", 25);
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.GIZMO_SMALL = new global::org.renleza.lib3d2.ui.tools.IToolCallback.Style("GIZMO_SMALL", 26);
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.GIZMO_MID = new global::org.renleza.lib3d2.ui.tools.IToolCallback.Style("GIZMO_MID", 27);
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.GIZMO_LARGE = new global::org.renleza.lib3d2.ui.tools.IToolCallback.Style("GIZMO_LARGE", 28);
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.VIEWPORT = new global::org.renleza.lib3d2.ui.tools.IToolCallback.Style("VIEWPORT", 29);
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.HANDLE_NORMAL = new global::org.renleza.lib3d2.ui.tools.IToolCallback.Style("HANDLE_NORMAL", 30);
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.HANDLE_HOVER = new global::org.renleza.lib3d2.ui.tools.IToolCallback.Style("HANDLE_HOVER", 31);
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.HANDLE_DRAG = new global::org.renleza.lib3d2.ui.tools.IToolCallback.Style("HANDLE_DRAG", 32);
                // Index i holds the constant created with ordinal i. values() returns this layout,
                // and StyleSwitchMap sizes its table from it.
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.allStyles = new global::org.renleza.lib3d2.ui.tools.IToolCallback.Style[33];
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.allStyles[0] = global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_SELECTION;
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.allStyles[1] = global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_HIGHLIGHT;
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.allStyles[2] = global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_HOVER;
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.allStyles[3] = global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_NORMAL_ALIGNED;
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.allStyles[4] = global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_AXIS_ALIGNED;
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.allStyles[5] = global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_HT;
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.allStyles[6] = global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_FORCED;
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.allStyles[7] = global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_X_AXIS;
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.allStyles[8] = global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_Y_AXIS;
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.allStyles[9] = global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_Z_AXIS;
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.allStyles[10] = global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_AXIS_FREE;
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.allStyles[11] = global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_CONSTRAINT;
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.allStyles[12] = global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_SNAP;
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.allStyles[13] = global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_NEUTRAL;
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.allStyles[14] = global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.COL_WARN;
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.allStyles[15] = global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.WIDE;
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.allStyles[16] = global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.DASH;
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.allStyles[17] = global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.ARROW;
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.allStyles[18] = global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.SOLID;
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.allStyles[19] = global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.MOVE_VERTEX;
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.allStyles[20] = global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.MOVE_EDGE;
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.allStyles[21] = global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.MOVE_FACE;
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.allStyles[22] = global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.MOVE_SHAPE;
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.allStyles[23] = global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.ALPHA20;
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.allStyles[24] = global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.ALPHA40;
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.allStyles[25] = global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.ALPHA100;
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.allStyles[26] = global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.GIZMO_SMALL;
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.allStyles[27] = global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.GIZMO_MID;
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.allStyles[28] = global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.GIZMO_LARGE;
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.allStyles[29] = global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.VIEWPORT;
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.allStyles[30] = global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.HANDLE_NORMAL;
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.allStyles[31] = global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.HANDLE_HOVER;
                global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.allStyles[32] = global::org.renleza.lib3d2.ui.tools.IToolCallback.Style.HANDLE_DRAG;
            }
        }


        /// <summary>
        /// Java-style enum of six tool states, with ordinals 0 to 5 and no packed value or switch
        /// table. In this interface it appears as the last parameter of toolCursorInfo.
        /// </summary>
        [global::IKVM.Attributes.InnerClass(null, global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
        [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Super | global::IKVM.Attributes.Modifiers.Enum, true)]
        [global::IKVM.Attributes.Signature("Ljava/lang/Enum<Lorg/renleza/lib3d2/ui/tools/IToolCallback$ToolState;>;")]
        [global::System.Serializable]
        public sealed class ToolState : global::java.lang.Enum
        {
            /// <summary>
            /// Ordinals are BEGIN 0, DRAG 1, MOVE 2, END 3, ACTIVATED 4 and DEACTIVATED 5, as set
            /// in the static constructor.
            /// </summary>
            [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
            public static global::org.renleza.lib3d2.ui.tools.IToolCallback.ToolState BEGIN;
            [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
            public static global::org.renleza.lib3d2.ui.tools.IToolCallback.ToolState DRAG;
            [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
            public static global::org.renleza.lib3d2.ui.tools.IToolCallback.ToolState MOVE;
            [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
            public static global::org.renleza.lib3d2.ui.tools.IToolCallback.ToolState END;
            [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
            public static global::org.renleza.lib3d2.ui.tools.IToolCallback.ToolState ACTIVATED;
            [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Public | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Enum)]
            public static global::org.renleza.lib3d2.ui.tools.IToolCallback.ToolState DEACTIVATED;
            /// <summary>
            /// Holds the six constants in ordinal order; it stays private and is handed out only as
            /// a copy.
            /// </summary>
            [global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Private | global::IKVM.Attributes.Modifiers.Static | global::IKVM.Attributes.Modifiers.Final | global::IKVM.Attributes.Modifiers.Synthetic)]
            private static global::org.renleza.lib3d2.ui.tools.IToolCallback.ToolState[] allStates;

            /// <summary>
            /// Returns a new six-element copy on each call, so changes to it do not reach
            /// allStates.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::IKVM.Attributes.LineNumberTable(133)]
            public static global::org.renleza.lib3d2.ui.tools.IToolCallback.ToolState[] values()
            {
                return (global::org.renleza.lib3d2.ui.tools.IToolCallback.ToolState[])global::org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.allStates.Clone();
            }

            /// <summary>
            /// The constructor is private, so only the six constants made in the static constructor
            /// exist; name and ordinal go to java.lang.Enum.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::IKVM.Attributes.Signature("()V")]
            [global::IKVM.Attributes.LineNumberTable(133)]
            private ToolState(string str, int i)
                : base(str, i)
            {
                global::System.GC.KeepAlive(this);
            }

            /// <summary>
            /// Looks up a constant by its exact name through java.lang.Enum.valueOf; "DRAG" gives
            /// DRAG, and an unknown name throws IllegalArgumentException.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::IKVM.Attributes.LineNumberTable(133)]
            public static global::org.renleza.lib3d2.ui.tools.IToolCallback.ToolState valueOf(string name)
            {
                return (global::org.renleza.lib3d2.ui.tools.IToolCallback.ToolState)global::java.lang.Enum.valueOf(global::ikvm.@internal.ClassLiteral<global::org.renleza.lib3d2.ui.tools.IToolCallback.ToolState>.Value, name);
            }

            /// <summary>
            /// Creates every constant before filling allStates, so values() called after class
            /// setup sees no empty entries.
            /// </summary>
            [global::IKVM.Attributes.LineNumberTable(new byte[] { 
                159, 109, 130, 63, 66
             })]
            static ToolState()
            {
                global::org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.BEGIN = new global::org.renleza.lib3d2.ui.tools.IToolCallback.ToolState("BEGIN", 0);
                global::org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.DRAG = new global::org.renleza.lib3d2.ui.tools.IToolCallback.ToolState("DRAG", 1);
                global::org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.MOVE = new global::org.renleza.lib3d2.ui.tools.IToolCallback.ToolState("MOVE", 2);
                global::org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.END = new global::org.renleza.lib3d2.ui.tools.IToolCallback.ToolState("END", 3);
                global::org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.ACTIVATED = new global::org.renleza.lib3d2.ui.tools.IToolCallback.ToolState("ACTIVATED", 4);
                global::org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.DEACTIVATED = new global::org.renleza.lib3d2.ui.tools.IToolCallback.ToolState("DEACTIVATED", 5);
                global::org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.allStates = new global::org.renleza.lib3d2.ui.tools.IToolCallback.ToolState[6];
                global::org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.allStates[0] = global::org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.BEGIN;
                global::org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.allStates[1] = global::org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.DRAG;
                global::org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.allStates[2] = global::org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.MOVE;
                global::org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.allStates[3] = global::org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.END;
                global::org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.allStates[4] = global::org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.ACTIVATED;
                global::org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.allStates[5] = global::org.renleza.lib3d2.ui.tools.IToolCallback.ToolState.DEACTIVATED;
            }
        }
    }
}
