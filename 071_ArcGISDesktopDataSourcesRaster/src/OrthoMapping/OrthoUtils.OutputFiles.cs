using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  internal static partial class OrthoUtils
  {
    /// <summary>Asks for a file to write with the browse filter and title; the chosen path, null when cancelled.</summary>
    public static string GetOutputFilePath(string filterId, string title) =>
      RFxEditorUtils.ShowSaveDialog(title, filterId, null, null);
  }
}
