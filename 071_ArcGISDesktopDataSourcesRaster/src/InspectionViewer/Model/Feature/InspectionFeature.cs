using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Base;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Model.Feature
{
    /// <summary>
    /// An inspection feature (one inspection entry), with the entry it was made from.
    /// </summary>
    internal partial class InspectionFeature : InspectionEntityWithId
    {
        internal InspectionFeatureEntry SourceEntity { get; set; }
    }

    /// <summary>
    /// The entry an inspection feature was made from: its geometry on its image.
    /// </summary>
    internal class InspectionFeatureEntry : InspectionEntityWithId
    {
        internal InspectionFeatureEntryGeometryInfo GeometryInfo { get; set; }
    }
}
