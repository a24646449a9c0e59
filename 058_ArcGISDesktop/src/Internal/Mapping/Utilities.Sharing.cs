using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public static partial class Utilities
  {
    /// <summary>
    /// A name as a person reads it: its underscores as spaces, without surrounding blanks (a coordinate system's
    /// "WGS_1984_Web_Mercator" reads "WGS 1984 Web Mercator"); the default name where nothing is left.
    /// </summary>
    public static string CleanString(string name, string defaultName)
    {
      string cleaned = (name ?? string.Empty).Replace('_', ' ').Trim();
      return cleaned.Length > 0 ? cleaned : defaultName;
    }

    /// <summary>
    /// Whether the performance analyzer's draw metrics show the layer: a layer of the view's map that draws itself
    /// (not a group of others), switched on with every group layer above it.
    /// </summary>
    public static bool ShowLayerInDrawMetrics(Layer layer, MapViewInternal mapView)
    {
      if (layer == null || layer is GroupLayer || mapView?.Map == null || layer.Map != mapView.Map)
        return false;
      for (var current = layer; current != null; current = current.Parent as Layer)
      {
        if (!current.IsVisible)
          return false;
      }
      return true;
    }
  }
}
