namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  public partial class TOCLayerViewModel
  {
    /// <summary>The layer's visibility changed outside the item (a map frame's override of it): the item shows it again.</summary>
    internal void RefreshVisibility() => NotifyFlagValueChanged();

    /// <summary>Zooms the contents' map view (the active one where the contents have none) to the layer's selected features.</summary>
    internal void ZoomToSelected() =>
      (TOCControlViewModel?.TOCMapViewModel?.MapView ?? ArcGIS.Desktop.Mapping.MappingModule.ActiveMapViewInternal)?.ZoomToLayerSelection(new[] { Layer });
  }
}
