/*
 * Adds two sequence shortcuts: an emptiness test through Any, which stops at the first item, and a
 * copy of the items into a new ObservableCollection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ArcGIS.Desktop.Indoors
{
  /// <summary>The part's helpers on sequences.</summary>
  internal static class SequenceExtensions
  {
    internal static bool IsEmpty<T>(this IEnumerable<T> items) => !items.Any();

    internal static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> items) => new ObservableCollection<T>(items);
  }
}
