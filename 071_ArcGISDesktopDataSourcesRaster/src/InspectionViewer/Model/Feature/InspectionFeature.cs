using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Base;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Feature
{
    /// <summary>
    /// An inspection feature (one inspection entry). So far the build only hands it on in the
    /// viewer's events (the tables and panes that read it are not in yet).
    /// </summary>
    internal class InspectionFeature : InspectionEntityWithId
    {
    }
}
