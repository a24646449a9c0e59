/*
 * Converts between the Style enum and a packed int in which each visual property owns its own bit
 * field: colour (0xf), polyline style (0x70), line end (0x380), alpha (0xc00), gizmo size (0x3000)
 * and handle state (0xc000). StylesToInt ORs the per-style values together, and StylesToMask ORs
 * the masks of the fields those styles touch. IntToStyles reads each field back into at most one
 * style. The three conversions agree only when a caller passes at most one style per field.
 */
using System.Collections.Generic;

namespace com.esri.tool
{

    internal sealed class StyleUtils
    {
        /// <summary>
        /// Returns one style's field value, already shifted into place; e.g. ALPHA40 is 2 &lt;&lt;
        /// 10 = 2048 and DASH is 2 &lt;&lt; 4 = 32. Styles without a case give 0, which leaves an
        /// OR unchanged.
        /// </summary>
        private static int StyleToToolConst(Style style)
        {
            switch (style)
            {
                case Style.ALPHA100:
                    return ToolConst.S_ALPHA100;

                case Style.ALPHA20:
                    return ToolConst.S_ALPHA20;

                case Style.ALPHA40:
                    return ToolConst.S_ALPHA40;

                case Style.ARROW:
                    return ToolConst.S_ARROW;

                case Style.MOVE_VERTEX:
                    return ToolConst.S_MOVE_VERTEX;

                case Style.MOVE_EDGE:
                    return ToolConst.S_MOVE_EDGE;

                case Style.MOVE_FACE:
                    return ToolConst.S_MOVE_FACE;

                case Style.MOVE_SHAPE:
                    return ToolConst.S_MOVE_SHAPE;

                case Style.COL_AXIS_ALIGNED:
                    return ToolConst.S_COL_AXIS_ALIGNED;

                case Style.COL_HIGHLIGHT:
                    return ToolConst.S_COL_HIGHLIGHT;

                case Style.COL_HOVER:
                    return ToolConst.S_COL_HOVER;

                case Style.COL_HT:
                    return ToolConst.S_COL_HIGH_THRESH;

                case Style.COL_NORMAL_ALIGNED:
                    return ToolConst.S_COL_NORMAL_ALIGNED;

                case Style.COL_SELECTION:
                    return ToolConst.S_COL_SELECTION;

                case Style.COL_FORCED:
                    return ToolConst.S_COL_FORCED;

                case Style.COL_AXIS_FREE:
                    return ToolConst.S_COL_AXIS_FREE;

                case Style.COL_X_AXIS:
                    return ToolConst.S_COL_X_AXIS;

                case Style.COL_Y_AXIS:
                    return ToolConst.S_COL_Y_AXIS;

                case Style.COL_Z_AXIS:
                    return ToolConst.S_COL_Z_AXIS;

                case Style.COL_CONSTRAINT:
                    return ToolConst.S_COL_CONSTRAINT;

                case Style.COL_SNAP:
                    return ToolConst.S_COL_SNAP;

                case Style.COL_NEUTRAL:
                    return ToolConst.S_COL_NEUTRAL;

                case Style.COL_WARN:
                    return ToolConst.S_COL_WARN;

                case Style.DASH:
                    return ToolConst.S_DASH;

                case Style.GIZMO_LARGE:
                    return ToolConst.S_GIZMO_LARGE;

                case Style.GIZMO_MID:
                    return ToolConst.S_GIZMO_MID;

                case Style.GIZMO_SMALL:
                    return ToolConst.S_GIZMO_SMALL;

                case Style.WIDE:
                    return ToolConst.S_WIDE;

                case Style.HANDLE_DRAG:
                    return ToolConst.S_HANDLE_DRAG;

                case Style.HANDLE_HOVER:
                    return ToolConst.S_HANDLE_HOVER;

                case Style.HANDLE_NORMAL:
                    return ToolConst.S_HANDLE_NORMAL;

                case Style.SOLID:
                    return ToolConst.S_SOLID;

                default:
                    return 0;
            }
        }

        /// <summary>
        /// ORs the per-style values; e.g. COL_HOVER, ALPHA40 and DASH give 3 | 2048 | 32 = 2083.
        /// Two styles from one field merge bitwise: COL_SELECTION (1) with COL_HIGHLIGHT (2) gives
        /// 3, which reads back as COL_HOVER. An empty array gives 0.
        /// </summary>
        internal static int StylesToInt(Style[] styles)
        {
            int style = 0;
            foreach (Style st in styles)
            {
                style |= StyleToToolConst(st);
            }
            return style;
        }

        /// <summary>
        /// Builds the union of field masks for the given styles, whatever value each holds within
        /// its field; e.g. COL_HOVER and DASH give 0xf | 0x70 = 0x7f. Styles without a case add
        /// nothing, so an empty array gives 0.
        /// </summary>
        internal static int StylesToMask(Style[] styles)
        {
            int mask = 0;
            foreach (Style style in styles)
            {
                switch (style)
                {
                    case Style.COL_SELECTION:
                    case Style.COL_HIGHLIGHT:
                    case Style.COL_HOVER:
                    case Style.COL_NORMAL_ALIGNED:
                    case Style.COL_AXIS_ALIGNED:
                    case Style.COL_HT:
                    case Style.COL_FORCED:
                    case Style.COL_X_AXIS:
                    case Style.COL_Y_AXIS:
                    case Style.COL_Z_AXIS:
                    case Style.COL_AXIS_FREE:
                    case Style.COL_CONSTRAINT:
                    case Style.COL_SNAP:
                    case Style.COL_NEUTRAL:
                    case Style.COL_WARN:
                        // All fifteen colour styles share the 4-bit field whose values run from 1
                        // to 15.
                        mask |= ToolConst.S_COL_MASK;
                        break;

                    case Style.ALPHA20:
                    case Style.ALPHA40:
                    case Style.ALPHA100:
                        mask |= ToolConst.S_ALPHA_MASK;
                        break;

                    case Style.GIZMO_SMALL:
                    case Style.GIZMO_MID:
                    case Style.GIZMO_LARGE:
                        mask |= ToolConst.S_GIZMO_MASK;
                        break;

                    case Style.HANDLE_NORMAL:
                    case Style.HANDLE_HOVER:
                    case Style.HANDLE_DRAG:
                        mask |= ToolConst.S_HANDLE_MASK;
                        break;

                    case Style.ARROW:
                    case Style.MOVE_VERTEX:
                    case Style.MOVE_EDGE:
                    case Style.MOVE_FACE:
                    case Style.MOVE_SHAPE:
                        // Line-end codes 1 to 5 occupy the 3-bit field 0x380 at shift 7.
                        mask |= ToolConst.S_LINE_END_MASK;
                        break;

                    case Style.WIDE:
                    case Style.DASH:
                    case Style.SOLID:
                        mask |= ToolConst.S_POLYLINE_STYLE_MASK;
                        break;
                }
            }
            return mask;
        }

        /// <summary>
        /// Decodes field by field, matching each masked value against that field's constants, so
        /// each field adds at most one style and a zero field adds none. Tracing 2083: 2083 &amp;
        /// 0xf = 3 (COL_HOVER), &amp; 0xc00 = 2048 (ALPHA40), &amp; 0x70 = 32 (DASH); the other
        /// fields are 0, so the result holds three styles.
        /// </summary>
        internal static ISet<Style> IntToStyles(int style)
        {
            var result = new HashSet<Style>();
            // Colour values 1 to 15 fill the whole 4-bit mask, so every non-zero colour field maps
            // to a style.
            switch (style & ToolConst.S_COL_MASK)
            {
                case ToolConst.S_COL_SELECTION:
                    result.Add(Style.COL_SELECTION);
                    break;

                case ToolConst.S_COL_HIGHLIGHT:
                    result.Add(Style.COL_HIGHLIGHT);
                    break;

                case ToolConst.S_COL_HOVER:
                    result.Add(Style.COL_HOVER);
                    break;

                case ToolConst.S_COL_NORMAL_ALIGNED:
                    result.Add(Style.COL_NORMAL_ALIGNED);
                    break;

                case ToolConst.S_COL_AXIS_ALIGNED:
                    result.Add(Style.COL_AXIS_ALIGNED);
                    break;

                case ToolConst.S_COL_HIGH_THRESH:
                    result.Add(Style.COL_HT);
                    break;

                case ToolConst.S_COL_FORCED:
                    result.Add(Style.COL_FORCED);
                    break;

                case ToolConst.S_COL_AXIS_FREE:
                    result.Add(Style.COL_AXIS_FREE);
                    break;

                case ToolConst.S_COL_X_AXIS:
                    result.Add(Style.COL_X_AXIS);
                    break;

                case ToolConst.S_COL_Y_AXIS:
                    result.Add(Style.COL_Y_AXIS);
                    break;

                case ToolConst.S_COL_Z_AXIS:
                    result.Add(Style.COL_Z_AXIS);
                    break;

                case ToolConst.S_COL_CONSTRAINT:
                    result.Add(Style.COL_CONSTRAINT);
                    break;

                case ToolConst.S_COL_SNAP:
                    result.Add(Style.COL_SNAP);
                    break;

                case ToolConst.S_COL_NEUTRAL:
                    result.Add(Style.COL_NEUTRAL);
                    break;

                case ToolConst.S_COL_WARN:
                    result.Add(Style.COL_WARN);
                    break;
            }

            // Alpha values 1 to 3 at shift 10 fill the two-bit field, so any non-zero alpha field
            // decodes.
            switch (style & ToolConst.S_ALPHA_MASK)
            {
                case ToolConst.S_ALPHA20:
                    result.Add(Style.ALPHA20);
                    break;

                case ToolConst.S_ALPHA40:
                    result.Add(Style.ALPHA40);
                    break;

                case ToolConst.S_ALPHA100:
                    result.Add(Style.ALPHA100);
                    break;
            }

            // Gizmo sizes 1 to 3 at shift 12 fill the two-bit field 0x3000.
            switch (style & ToolConst.S_GIZMO_MASK)
            {
                case ToolConst.S_GIZMO_SMALL:
                    result.Add(Style.GIZMO_SMALL);
                    break;

                case ToolConst.S_GIZMO_MID:
                    result.Add(Style.GIZMO_MID);
                    break;

                case ToolConst.S_GIZMO_LARGE:
                    result.Add(Style.GIZMO_LARGE);
                    break;
            }

            // Handle states are coded hover 1, drag 2 and normal 3 at shift 14, so HANDLE_NORMAL
            // equals the full mask 0xc000.
            switch (style & ToolConst.S_HANDLE_MASK)
            {
                case ToolConst.S_HANDLE_HOVER:
                    result.Add(Style.HANDLE_HOVER);
                    break;

                case ToolConst.S_HANDLE_DRAG:
                    result.Add(Style.HANDLE_DRAG);
                    break;

                case ToolConst.S_HANDLE_NORMAL:
                    result.Add(Style.HANDLE_NORMAL);
                    break;
            }

            // The line-end field holds 3 bits but only codes 1 to 5 have cases; codes 6 and 7 (768
            // and 896) add no style.
            switch (style & ToolConst.S_LINE_END_MASK)
            {
                case ToolConst.S_MOVE_VERTEX:
                    result.Add(Style.MOVE_VERTEX);
                    break;

                case ToolConst.S_MOVE_EDGE:
                    result.Add(Style.MOVE_EDGE);
                    break;

                case ToolConst.S_MOVE_FACE:
                    result.Add(Style.MOVE_FACE);
                    break;

                case ToolConst.S_MOVE_SHAPE:
                    result.Add(Style.MOVE_SHAPE);
                    break;

                case ToolConst.S_ARROW:
                    result.Add(Style.ARROW);
                    break;
            }

            // Polyline codes 1 to 3 at shift 4 use the field's low two bits; a value of 0x40
            // matches no case and adds nothing.
            switch (style & ToolConst.S_POLYLINE_STYLE_MASK)
            {
                case ToolConst.S_WIDE:
                    result.Add(Style.WIDE);
                    break;

                case ToolConst.S_DASH:
                    result.Add(Style.DASH);
                    break;

                case ToolConst.S_SOLID:
                    result.Add(Style.SOLID);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Linear scan comparing with ==; an empty array yields false.
        /// </summary>
        internal static bool ContainsStyle(Style[] styles, Style style)
        {
            foreach (Style s in styles)
            {
                if (s == style)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
