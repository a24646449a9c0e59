namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A pop-up's own definition, shown in place of the layers' pop-ups (MapViewInternal.ShowPopup).</summary>
  public class PopupDefinition
  {
    /// <summary>The pop-up's title.</summary>
    public string Title { get; set; }
  }
}
