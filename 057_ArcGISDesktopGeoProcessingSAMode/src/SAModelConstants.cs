namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  /// <summary>
  /// The suitability modeler's names: its panels as SAModelsUtil.GetPanelParameters finds them (the names its
  /// callers also write out: "Control", "Suitability", "Locate"), the tools it runs, and the empty value of a tool
  /// parameter left unset.
  /// </summary>
  internal static class SAModelConstants
  {
    public const string CONTROL = "Control";
    public const string SUITABILITY = "Suitability";
    public const string LOCATE = "Locate";
    public const string SA_MAKE_RASTER_LAYER = "management.MakeRasterLayer";
    public const string ARCGIS_MANAGEMENT_DELETE_LAYER = "management.Delete";
    public const string Nothing = "";
  }
}
