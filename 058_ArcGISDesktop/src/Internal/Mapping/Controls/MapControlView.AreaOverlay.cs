using System;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Internal.Mapping.Controls
{
  public partial class MapControlView
  {
    /// <summary>Draws the area with the symbol over the view; disposing the result removes it.</summary>
    public Task<MapControlAreaOverlay> AddOverlayAsync(Geometry area, CIMSymbolReference symbol) =>
      Task.FromResult(new MapControlAreaOverlay(AddOverlay(area, symbol), area));
  }

  /// <summary>An area drawn over a map control's view, with the area it shows.</summary>
  public sealed class MapControlAreaOverlay : IDisposable
  {
    private IDisposable _overlay;

    internal MapControlAreaOverlay(IDisposable overlay, Geometry area)
    {
      _overlay = overlay;
      Area = area;
    }

    public Geometry Area { get; }

    /// <summary>The area as a polygon (a sketched rectangle comes as an envelope).</summary>
    public Polygon AreaAsPolygon => Area as Polygon ?? (Area is Envelope envelope ? PolygonBuilderEx.CreatePolygon(envelope) : null);

    public void Dispose()
    {
      _overlay?.Dispose();
      _overlay = null;
    }
  }
}
