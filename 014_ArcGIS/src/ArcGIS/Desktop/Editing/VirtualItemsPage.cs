namespace ArcGIS.Desktop.Editing
{
  /// <summary>One page of the items of a virtualized list, loaded and updated together.</summary>
  internal class VirtualItemsPage<T> where T : class
  {
  }
}
