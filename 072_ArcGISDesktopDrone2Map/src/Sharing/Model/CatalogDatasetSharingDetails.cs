namespace ArcGIS.Desktop.Drone2Map.Sharing.Model
{
    /// <summary>
    /// The details of an item shared to the catalog dataset: whether a project or a portal item
    /// made it.
    /// </summary>
    internal class CatalogDatasetSharingDetails
    {
        public ServiceContracts.CatalogDatasetType CatalogType { get; set; }
    }
}
