namespace ArcGIS.Desktop.Mapping
{
  /// <summary>How a camera is placed: looking at a point, or looking from its own position.</summary>
  public enum CameraViewpoint
  {
    LookAt = 0,
    LookFrom = 1,
  }
}
