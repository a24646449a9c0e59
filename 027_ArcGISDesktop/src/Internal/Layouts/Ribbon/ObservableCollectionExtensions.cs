using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
  /// <summary>The export presets gallery's list extended in place by the user's and the organization's presets.</summary>
  internal static class ObservableCollectionExtensions
  {
    /// <summary>Adds the items at the end of the collection, in their order.</summary>
    internal static void InsertRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
    {
      if (items == null)
        return;
      foreach (var item in items)
        collection.Add(item);
    }
  }
}
