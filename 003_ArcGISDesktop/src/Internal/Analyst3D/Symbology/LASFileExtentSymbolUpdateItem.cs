using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Analyst3D.Symbology
{
    /// <summary>
    /// This class defines parameters for updating the LAS File Extent symbol
    /// </summary>
    internal class LASFileExtentSymbolUpdateItem
    {
        /// <summary>
        /// True if the LAS File Extent symbol needs show
        /// </summary>
        public bool ShowFileExtent { get; set; }

        /// <summary>
        /// Gets the outline color (which is actually the fill color) of the LAS File Extent symbol
        /// </summary>
        public required CIMColor OutlineColor { get; set; }
    }
}
