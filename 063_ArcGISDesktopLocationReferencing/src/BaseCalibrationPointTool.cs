namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// The base of the calibration point map tools: the part's map tool with the flag that keeps a click from starting a
  /// feature query while another one runs.
  /// </summary>
  internal abstract class BaseCalibrationPointTool : BaseMapTool
  {
    protected bool isQueryFeaturesLocked;
  }
}
