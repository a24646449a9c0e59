namespace ArcGIS.Desktop.Editing
{
  /// <summary>What an items provider gives back when asked how many items its list has.</summary>
  internal class ItemsCountArgs
  {
  }
}
