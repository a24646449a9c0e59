namespace ArcGIS.Desktop.Internal.Core
{
  public partial class ThreadSafeObservableCollection<T>
  {
    /// <summary>Removes the item at the index, under the collection's lock.</summary>
    public void RemoveEx(int index)
    {
      lock (_lock) RemoveAt(index);
    }

    /// <summary>Replaces the item at the index, under the collection's lock; bound views are told of the replacement.</summary>
    public void SetItemEx(int index, T item)
    {
      lock (_lock) this[index] = item;
    }
  }
}
