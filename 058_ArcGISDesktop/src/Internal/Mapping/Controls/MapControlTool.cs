namespace ArcGIS.Desktop.Internal.Mapping.Controls
{
  /// <summary>
  /// Enum that defines the tools that can be retreived when <see cref="MapControl.ActiveTool"/> is changed
  /// </summary>
  public enum MapControlTool
  {
    /// <summary>
    /// The default overview control tool.
    /// </summary>
    Default,
    /// <summary>
    /// The Explore Overview Tool.
    /// </summary>
    Explore
  }

  /// <summary>
  /// Enum that defines the different types of closing a MapControl.
  /// </summary>
  public enum CloseControlType
  {
    /// <summary>
    /// Default is the first member and therefore has value 0.
    /// </summary>
    Default,
    ProfileViewing,
    VisionSimulator
  }
}
