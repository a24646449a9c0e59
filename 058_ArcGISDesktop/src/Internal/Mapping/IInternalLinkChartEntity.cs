using System.Collections.Generic;
namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// Interface describing some internal methods for LinkChartEntity
  /// </summary>
  public interface IInternalLinkChartEntity
  {
    /// <summary>
    /// Get the parent link chart object
    /// </summary>
    LinkChart LinkChart { get; }

    /// <summary>
    /// Get the list of filters referencing this entity
    /// </summary>
    IReadOnlyList<LinkChartFilter> ReferencingFilters();
  }
}
