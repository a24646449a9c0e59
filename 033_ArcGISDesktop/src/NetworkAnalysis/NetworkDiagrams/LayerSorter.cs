using System.Collections.Generic;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams
{
  /// <summary>
  /// Sorts layers by name, the way <see cref="StringSorter"/> sorts names; a null layer sorts first.
  /// </summary>
  internal sealed class LayerSorter : IComparer<Layer>
  {
    private readonly StringSorter _nameSorter = new StringSorter();

    public int Compare(Layer x, Layer y) => _nameSorter.Compare(x?.Name, y?.Name);
  }
}
