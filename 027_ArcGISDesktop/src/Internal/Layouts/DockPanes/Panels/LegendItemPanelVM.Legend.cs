namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  internal partial class LegendItemPanelVM
  {
    // The legend item type picker is made for a style item as the panel's IsStyle tells (read under this name there).
    private bool _isStyle => IsStyle;
  }
}
