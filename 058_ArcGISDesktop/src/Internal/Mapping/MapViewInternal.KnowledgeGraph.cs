namespace ArcGIS.Desktop.Internal.Mapping
{
  public partial class MapViewInternal
  {
    /// <summary>Removes an overlay graphic (by the id that AddOverlayGraphic gave) from the viewer.</summary>
    public void RemoveOverlayGraphic(int graphicID)
    {
      _viewer?.RemoveOverlayGraphic(graphicID);
    }

    /// <summary>Has the viewer draw the whole map again (a link chart's layout changed under it).</summary>
    public void InvalidateMap()
    {
      if (_isViewerCreated)
        (_viewer as IMapViewer).InvalidateMap();
    }

    /// <summary>Asks the viewer to go to an extent (its XML); the viewer takes it up on its own turn.</summary>
    public void PostChangeExtent(string extentXml)
    {
      if (_isViewerCreated)
        (_viewer as IMapViewer).OnExtentChangeRequested(extentXml);
    }
  }
}
