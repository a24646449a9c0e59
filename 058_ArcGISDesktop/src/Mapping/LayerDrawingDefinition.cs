using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Mapping
{
    /// <summary>
    /// Base of the definitions that describe how a layer draws (raster colorizers and renderers).
    /// Each writes its parameters into a native property set that the engine reads.
    /// </summary>
    public abstract class LayerDrawingDefinition
    {
        /// <summary>
        /// The internal constructor means only this assembly can derive from this type.
        /// </summary>
        internal LayerDrawingDefinition() { }

        /// <summary>
        /// The definition's parameters as a native property set, or null when the engine made none.
        /// </summary>
        internal abstract INativePropertySet GetProperties();
    }
}
