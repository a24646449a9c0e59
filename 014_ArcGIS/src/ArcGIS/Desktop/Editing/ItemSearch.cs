namespace ArcGIS.Desktop.Editing
{
  /// <summary>The search over the items of a map layers dialog.</summary>
  internal class ItemSearch
  {
  }
}
