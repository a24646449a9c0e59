namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    /// <summary>
    /// The traffic schema types that a staged traffic setting still misses.
    /// </summary>
    public sealed class MissingTrafficSchemaTypeEnumFlagsStatus
    {
        public MissingTrafficSchemaTypeEnumFlagsStatus(TrafficSchemaTypeEnumFlag missingFlags)
        {
            MissingFlags = missingFlags;
        }

        public TrafficSchemaTypeEnumFlag MissingFlags { get; }
    }
}
