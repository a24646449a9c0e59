/*
 * Message severities; None comes last, so the default is Running.
 */
namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model
{
    internal enum CatalogDatasetMessageType
    {
        Running,
        Info,
        Warn, 
        Error, 
        None
    }
}
