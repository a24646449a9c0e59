using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.DataSourcesRaster.Mensuration
{
  /// <summary>
  /// The measure tools' base; holds what the tools' feedback asks about the current tool.
  /// </summary>
  internal abstract class MeasureToolBase
  {
    /// <summary>Whether the current tool is one of the three height measure tools.</summary>
    internal static bool IsHeightMeasureToolActive() =>
      MensurationManager.GetHeightMeasureOperation(FrameworkApplication.CurrentTool) != null;
  }
}
