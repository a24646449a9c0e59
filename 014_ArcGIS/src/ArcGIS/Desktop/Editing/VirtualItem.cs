namespace ArcGIS.Desktop.Editing
{
  /// <summary>
  /// An item of a virtualized list (a table row, for instance) whose data item of type T is loaded
  /// by page when the list first shows it.
  /// </summary>
  internal class VirtualItem<T> where T : class
  {
    /// <summary>The data item (null until its page is loaded).</summary>
    internal T Data { get; set; }
  }
}
