namespace ArcGIS.Desktop.Editing
{
  /// <summary>What an items provider gives back for a page or a set of items it loaded.</summary>
  internal class ItemsLoadArgs<T> where T : class
  {
  }
}
