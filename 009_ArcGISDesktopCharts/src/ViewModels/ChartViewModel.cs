namespace ArcGIS.Desktop.Charts.ViewModels
{
  /// <summary>
  /// The dimensional profile's data page imports this class's members (using static) and uses none of
  /// them; so it holds none.
  /// </summary>
  internal static class ChartViewModel
  {
  }
}
