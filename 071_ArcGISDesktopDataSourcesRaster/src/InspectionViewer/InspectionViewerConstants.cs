namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer
{
    /// <summary>
    /// Names an inspection field can't take: the inspection feature classes' own fields (the
    /// inspection's and image's IDs) and the geodatabase's object ID and shape fields.
    /// </summary>
    internal static class InspectionViewerConstants
    {
        internal static readonly string[] ReservedFieldNames =
        {
            InspectionFeatureClassController.InspectionIDFieldName,
            InspectionFeatureClassController.ImageIDFieldName,
            "OBJECTID",
            "Shape",
        };
    }
}
