/*
 * Holds fixed sizes, a delay and debug switches for the 3D push-pull editor, and builds its
 * default face and edge colours as CIMRGBColor XML strings. The colour strings are computed once,
 * when the class is first used, from the predefined multipatch materials, and ToolSupport's colour
 * update falls back to them when no colour is supplied.
 */
namespace ArcGIS.Desktop.Internal.Editing.PushPull
{
    internal static class Editor3DConfig
    {
        internal const int DEF_HANDLE_SIZE = 16;
        internal const int DEF_PICKING_RECT_SIZE = 6;
        internal const int PICKING_RECT_SIZE = 12;
        internal const long MOVE_TOOL_DELAY = 1000;

        internal const int OFFSET_HANDLE_LENGTH = 32;

#pragma warning disable CS0162

        /// <summary>
        /// The debug switches are compile-time false, so any code guarded by them never runs.
        /// </summary>
        internal const bool DBG = false;
        internal const bool DBG_MOUSE_EVENTS = false;

        internal const bool DBG_PP_EVENTS_VERBOSE = false;
        internal const bool DBG_PP_EVENTS = false;

        internal const bool DBG_PP_ALGO_VERBOSE = false;
        internal const bool DBG_PP_VERBOSE = false;
        internal const bool DBG_PP = false;
        internal const bool DBG_MULTIPATCH = false;

        internal const bool DBG_GRAPHS = false;
        internal const bool DBG_SHAPE = false;
        internal const bool DBG_OCTREE = false;

        internal const bool DBG_CLEANUP = false;
        internal const bool DBG_CURSOR = false;

        internal const bool DBG_CGA_RULE_TOOL = false;
        internal const bool DBG_NORMALS = false;

        internal const bool DBG_DRAWING_PLANES = false;

#pragma warning restore CS0162
        /// <summary>
        /// Writes three colour channel values and a fourth value into CIM XML; with useEdgeColor
        /// the material's edge channels replace its face channels. A negative alpha means 100 minus
        /// the material's transparency, so a transparency of 30 gives 70; an alpha of zero or more
        /// is written as given.
        /// </summary>
        private static string ToCIMColor(
            com.esri.tool.MultipatchMaterial m, bool useEdgeColor = false, int alpha = -1)
        {
            return $"<CIMRGBColor xsi:type='typens:CIMRGBColor' xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' " +
                $"xmlns:xs='http://www.w3.org/2001/XMLSchema' xmlns:typens='http://www.esri.com/schemas/ArcGIS/1.4.0'>" +
                $"<Values xsi:type='typens:ArrayOfDouble'>" +
                $"<Double>{(useEdgeColor ? m.EdgeRed : m.Red)}</Double>" +
                $"<Double>{(useEdgeColor ? m.EdgeGreen : m.Green)}</Double>" +
                $"<Double>{(useEdgeColor ? m.EdgeBlue : m.Blue)}</Double>" +
                $"<Double>{(alpha < 0 ? (100 - m.Transparency) : alpha)}</Double></Values></CIMRGBColor>";
        }
        /// <summary>
        /// The stereo pair comes from the stereo default material, with its edge string forced to
        /// alpha 100. EDGE_COLOR uses the black material's face channels, not its edge channels,
        /// also at alpha 100.
        /// </summary>
        internal static string COLOR_STEREO = ToCIMColor(com.esri.tool.MultipatchMaterial.DEFAULT_STEREO);
        internal static string EDGE_COLOR_STEREO = ToCIMColor(com.esri.tool.MultipatchMaterial.DEFAULT_STEREO, useEdgeColor: true, alpha: 100);
        internal static string COLOR = ToCIMColor(com.esri.tool.MultipatchMaterial.DEFAULT);
        internal static string EDGE_COLOR = ToCIMColor(com.esri.tool.MultipatchMaterial.BLACK, alpha: 100);
    }
}
