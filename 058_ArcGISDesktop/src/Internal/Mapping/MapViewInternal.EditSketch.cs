namespace ArcGIS.Desktop.Internal.Mapping
{
  public partial class MapViewInternal
  {
    /// <summary>Has the viewer draw the edit sketch (by its id) again; a graphics sketch belongs to no layer or feature (-1).</summary>
    public void InvalidateEditSketch(int sketchId)
    {
      if (_isViewerCreated)
        (_viewer as IMapViewer).InvalidateEditSketch(sketchId, -1, -1);
    }
  }
}
