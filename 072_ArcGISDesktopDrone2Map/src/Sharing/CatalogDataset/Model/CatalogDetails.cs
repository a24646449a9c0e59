namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model
{
    /// <summary>
    /// The details of a catalog entry: whether a project or a portal item made it.
    /// </summary>
    internal class CatalogDetails
    {
        public ServiceContracts.CatalogDatasetType CatalogType { get; set; }
    }
}
