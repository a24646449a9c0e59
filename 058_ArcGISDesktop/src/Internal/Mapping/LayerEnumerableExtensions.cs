using System.Collections.Generic;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public static class LayerEnumerableExtensions
  {
    /// <summary>The layers with the layers of each composite layer after it, at every depth (as a map's flattened list).</summary>
    public static IReadOnlyList<Layer> GetAsFlattenedList(this IEnumerable<Layer> layers) => LayerContainerUtil.Flatten(layers);
  }
}
