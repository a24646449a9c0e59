/*
 * Exposes, read-only, whether a link chart view has a geographic layout.
 */
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Mapping
{
  public interface IKnowledgeLinkChartView
  {
    bool IsGeographicLayout { get; }
  }
}
