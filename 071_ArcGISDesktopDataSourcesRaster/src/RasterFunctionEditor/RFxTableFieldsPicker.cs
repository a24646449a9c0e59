namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
    /// <summary>
    /// Argument whose value is the name of a field of a table; its domain type is the attribute
    /// entry that names the fields it offers. Used as a nested child, under its parent editor.
    /// </summary>
    internal class RFxTableFieldsPicker : RFxUniValueEditorBase
    {
    }
}
