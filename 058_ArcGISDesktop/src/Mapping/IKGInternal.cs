using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// Internal interface for interacting with the Knowledge Graph
  /// </summary>
  public interface IKGInternal
  {
    /// <summary>
    /// Internal methods for interacting with link charts
    /// </summary>
    IKGLinkChartInternal LinkChartMap { get; }

    /// <summary>
    /// Internal methods for Knowledge Graph utils.
    /// </summary>
    IKGUtilInternal Utils { get; }

  }
}
