using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  /// <summary>
  /// The observable collection that the task document's items are kept in.
  /// </summary>
  internal class ObservableCollectionEx<T> : ObservableCollection<T>
  {
    public ObservableCollectionEx()
    {
    }

    public ObservableCollectionEx(IEnumerable<T> collection)
      : base(collection)
    {
    }

    /// <summary>
    /// Moves the item at index to newIndex; with doDec a target past the next slot counts the removed item, and a
    /// target past the end appends.
    /// </summary>
    internal void Move(int index, int newIndex, bool doDec)
    {
      T item = this[index];
      RemoveAt(index);
      if (newIndex > index + 1 && doDec)
        newIndex -= 1;
      if (newIndex <= Count - 1)
        Insert(newIndex, item);
      else
        Add(item);
    }
  
    /// <summary>Puts the new item where the old one stands; the index, or -1 (nothing changed) when the old one is not there.</summary>
    internal int ReplaceObject(T oldItem, T newItem)
    {
      int index = IndexOf(oldItem);
      if (index >= 0)
        this[index] = newItem;
      return index;
    }
  }
}
