namespace ArcGIS.Desktop.Editing
{
  /// <summary>The view model of a map member in a map layers dialog.</summary>
  internal class LayerBaseViewModel
  {
  }
}
