namespace ArcGIS.Desktop.Internal.Core
{
  public partial class ThreadSafeObservableCollection<T>
  {
    /// <summary>Whether any item matches the predicate, under the collection's lock.</summary>
    public bool AnyEx(System.Func<T, bool> predicate)
    {
      lock (_lock) return System.Linq.Enumerable.Any(this, predicate);
    }
  }
}
