namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// Database = 0 is the default category.
  /// </summary>
  public enum esriDrawingAlertCategory
  {
    Database = 0,
    Server = 1,
    CoordinateSystem = 2,
    Arcade = 3,
    HardwareRendering = 4,
    Layout = 5
  }

  /// <summary>
  /// None = 0 means no drawing stage.
  /// </summary>
  public enum esriDrawingAlertStage
  {
    None = 0,
    Geography = 1,
    Annotation = 2,
    AutoLabels = 3,
    ViewSelection = 4,
    ViewIdentify = 5,
    HillShades = 6,
    ViewHighlight = 7
  }

  /// <summary>
  /// Warning = 0, so an unset alert type reads as a warning.
  /// </summary>
  public enum esriDrawingAlertType
  {
    Warning = 0,
    Error = 1,
    /// <summary>The layout view's name of the alerts always shown, which it shows as warnings.</summary>
    esriAlwaysShowAlert = Warning
  }
}
