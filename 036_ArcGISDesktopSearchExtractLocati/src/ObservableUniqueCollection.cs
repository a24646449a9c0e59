/*
 * ObservableCollection that silently ignores adding, inserting or assigning an item already
 * present, judged by Contains and so by Equals.
 */
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
  internal class ObservableUniqueCollection<T> : ObservableCollection<T>
  {
    public ObservableUniqueCollection() { }

    protected override void InsertItem(int index, T item)
    {
      if (Contains(item))
        return;
      base.InsertItem(index, item);
    }
    protected override void SetItem(int index, T item)
    {
      // Even replacing an item with itself is ignored.
      if (Contains(item))
        return;
      base.SetItem(index, item);
    }
  }
}
