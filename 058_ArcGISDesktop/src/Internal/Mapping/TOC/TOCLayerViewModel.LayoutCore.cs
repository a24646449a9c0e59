namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  public partial class TOCLayerViewModel
  {
    /// <summary>The layer's visibility changed outside the item (a map frame's override of it): the item shows it again.</summary>
    internal void RefreshVisibility() => NotifyFlagValueChanged();
  }
}
