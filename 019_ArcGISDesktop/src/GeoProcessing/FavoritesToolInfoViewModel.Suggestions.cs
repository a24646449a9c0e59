namespace ArcGIS.Desktop.GeoProcessing
{
  internal sealed partial class FavoritesToolInfoViewModel
  {
    /// <summary>For a suggested tool: the source tools' and the suggested tools' IDs, as two bracketed lists.</summary>
    internal string payload { get; set; }
  }
}
