/*
 * Seven catalogable item categories, starting with FlightData at 0, which is the default.
 */
namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model
{
    internal enum CatalogableItemTypeEnum
    {
        FlightData,
        Control,
        Mensuration,
        FeatureClass,
        FileBased,
        InspectionFeatures,
        MapNotes
    }
}
