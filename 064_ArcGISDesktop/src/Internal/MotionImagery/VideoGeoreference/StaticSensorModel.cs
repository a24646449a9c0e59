namespace ArcGIS.Desktop.Internal.MotionImagery.VideoGeoreference
{
  /// <summary>
  /// The sensor model of a static (fixed-position) camera that a dynamic preview is set to; no caller reads a member of it.
  /// </summary>
  internal class StaticSensorModel
  {
  }
}
