using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class MapView
  {
    /// <summary>The view's current map scale (null while the view has no viewer).</summary>
    public Scale MapScale => MapViewInternal?.MapScale;
  }
}
