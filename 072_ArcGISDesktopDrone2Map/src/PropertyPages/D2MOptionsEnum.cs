namespace ArcGIS.Desktop.Drone2Map.PropertyPages
{
    /// <summary>
    /// The application options whose change the general options page reports when it saves.
    /// </summary>
    internal enum D2MOptionsEnum
    {
        General_DefaultLocalCatalogDataset,
        General_DefaultWebCatalogDataset,
        General_AutoAddToLocalCatalogDataset,
        General_AutoAddToWebCatalogDataset,
        General_DefaultSharedStorageFolder,
        General_MergeOrthoTiles,
        General_DeleteOrthoTiles,
        General_MergeDsmTiles,
        General_DeleteDsmTiles
    }
}
