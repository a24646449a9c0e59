namespace ArcGIS.Desktop.Presentations
{
  public sealed partial class MapPresentationPage
  {
    /// <summary>The name of the page's map (its path while the page's map view is not open).</summary>
    internal string MapName => MapView?.Map?.Name ?? MapURI;
  }
}
