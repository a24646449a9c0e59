namespace ArcGIS.Desktop.Mapping
{
    /// <summary>
    /// A sublayer within a natively nitf layer that has attributes and a footprint presentation
    /// </summary>
	public sealed class NitfGroupSubLayer : CompositeLayerWithTables
    {
        /// <summary>
        /// The internal constructor means only this assembly can create instances.
        /// </summary>
        internal NitfGroupSubLayer() { }
    }
}
