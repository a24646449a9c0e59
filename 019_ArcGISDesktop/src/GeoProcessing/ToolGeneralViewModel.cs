namespace ArcGIS.Desktop.GeoProcessing;

/// <summary>The tool properties sheet's general page.</summary>
internal class ToolGeneralViewModel
{
  /// <summary>What the sheet's pages share: the tool's properties, whether a page changed them and the page last shown.</summary>
  internal class property_data
  {
    public ToolProperties props;
    public bool data_changed;
    public string active_page_id;
  }
}
