namespace ArcGIS.Desktop.Internal.Mapping
{
  public partial class MapViewInternal
  {
    /// <summary>
    /// The camera at the point the view looks at (the viewer hits the scene at the view's centre);
    /// the empty camera before the viewer exists.
    /// </summary>
    public CameraInfo GetLookAtCamera(bool accountForSurface)
    {
      return _isViewerCreated ? (_viewer as IMapViewer).GetLookAtCamera(accountForSurface, true) : default;
    }
  }
}
