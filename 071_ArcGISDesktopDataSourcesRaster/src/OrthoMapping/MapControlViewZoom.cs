using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  /// <summary>The zoom calls the tie point manager makes on its viewers' views.</summary>
  internal static class MapControlViewZoom
  {
    /// <summary>Shows the extent given as the engine's envelope XML.</summary>
    public static void ZoomToXmlExtent(this MapControlView view, string extentXml) => view.ZoomTo(EnvelopeBuilderEx.FromXml(extentXml));

    public static void ZoomToEx(this MapControlView view, Envelope extent) => view.ZoomTo(extent);

    /// <summary>The extent the view shows once focused on its content.</summary>
    public static Envelope GetDefaultExtent(this MapControlView view) => view.Extent;

    public static void ZoomToFullExtent(this View view) => (view as MapControlView)?.ZoomToFullExtent();
  }
}
