namespace ArcGIS.Desktop.Internal.Mapping
{
  public partial class MapViewControls
  {
    /// <summary>The map page's viewer (the engine's viewer object is its viewer too).</summary>
    public void SetViewer(IMapViewer viewer) => SetViewer(viewer as IViewer);

    /// <summary>The presentation's viewer (the engine's viewer object is its viewer too).</summary>
    public void SetViewer(IPresentationViewer viewer) => SetViewer(viewer as IViewer);
  }
}
