namespace ArcGIS.Desktop.Internal.Mapping.Popups.Pages
{
  /// <summary>An element type offered for dragging onto the pop-up's home page.</summary>
  internal class PopupItemTypePreset
  {
    public PopupItemTypes Type { get; set; }
  }
}
