namespace ArcGIS.Desktop.Mapping
{
    /// <summary>
    /// A sublayer in a nitf layer STDI/BLOCKA Screen Overlay.
    /// </summary>
	public sealed class NitfScreenOverlaySubLayer : Layer
    {
        /// <summary>
        /// The internal constructor means only this assembly can create instances.
        /// </summary>
        internal NitfScreenOverlaySubLayer() { }
    }
}
