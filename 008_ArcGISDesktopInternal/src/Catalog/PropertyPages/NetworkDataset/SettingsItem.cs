/*
 * Item kinds shown in the source, traffic and directions settings; the first member of each enum
 * is its zero default.
 */
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public enum SourceSettingsItemType
    {
        Source,
        VerticalConnectivity,
        GroupConnectivity
    }

    public enum TrafficSettingsItemType
    {
        General,
        Historical,
        Live
    }

    public enum DirectionsSettingsItemType
    {
        General,
        FieldMappings,
        Landmarks
    }
}
