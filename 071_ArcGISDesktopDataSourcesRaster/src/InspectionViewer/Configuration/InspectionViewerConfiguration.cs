namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Configuration
{
    /// <summary>
    /// The configuration an inspection is created with. So far the build only names it in
    /// IInspectionConfigurationHost (the pages that fill its fields are not in yet).
    /// </summary>
    internal class InspectionViewerConfiguration
    {
    }
}
