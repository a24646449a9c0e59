namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class MapView
  {
    /// <summary>Shows the selection's features as the view's pop-up.</summary>
    public void ShowPopup(SelectionSet features) => ShowPopup(features?.ToDictionary());
  }
}
