namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
    /// <summary>
    /// Argument whose value is a file path (for example the table path of a GP factor function),
    /// edited as text.
    /// </summary>
    internal class RFxArgTypeFileEditor : RFxUniValueEditorBase
    {
    }
}
