namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    /// <summary>
    /// The names of the network's traffic auxiliary (non-schema) attribute usages, carried with the auxiliary network
    /// attributes schema properties.
    /// </summary>
    public sealed class TrafficAuxiliaryUsageAttributeNames
    {
    }
}
