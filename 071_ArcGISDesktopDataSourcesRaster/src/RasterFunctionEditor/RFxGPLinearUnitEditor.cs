namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
    /// <summary>
    /// Argument whose value is a GP linear unit: a distance and its unit in one string (for
    /// example "10 Meters").
    /// </summary>
    internal class RFxGPLinearUnitEditor : RFxUniValueEditorBase
    {
    }
}
