using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Mapping
{
    /// <summary>
    /// Defines the drawing parameters for a raster colorizer
    /// </summary>
    public abstract class RasterColorizerDefinition : LayerDrawingDefinition
    {
        /// <summary>
        /// The internal constructor means only this assembly can derive from this type.
        /// </summary>
        internal RasterColorizerDefinition() { }
    }
}
