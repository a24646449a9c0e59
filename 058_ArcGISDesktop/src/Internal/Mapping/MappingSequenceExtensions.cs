using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>Tests on sequences that the mapping code and the extensions above it share.</summary>
  public static class MappingSequenceExtensions
  {
    /// <summary>True when the sequence is null or holds no item.</summary>
    public static bool IsNullOrEmpty<T>(this IEnumerable<T> source) => source == null || !source.Any();
  }
}
