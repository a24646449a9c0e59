using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public partial class MapTOC
  {
    /// <summary>The timelines whose swimlanes or timeline layers are selected in the contents.</summary>
    public IReadOnlyList<Timeline> SelectedTimelines =>
      _selectedTimelineSwimlanes.Select(s => s.Timeline).Concat(_selectedTimelineLayers.Select(l => l.Timeline)).Where(t => t != null).Distinct().ToList();
  }
}
