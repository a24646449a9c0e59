using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.LocationReferencing.Utilities
{
  /// <summary>
  /// The mark a calibration point tool leaves on the map at the point it works on: the point and its
  /// measure as a label, drawn over the map view until cleared. Each view keeps its own marks.
  /// </summary>
  internal class CalibrationGraphic
  {
    private readonly Dictionary<MapView, List<IDisposable>> _overlays = new Dictionary<MapView, List<IDisposable>>();

    /// <summary>Marks the point with its label in the view (no mark without a view or a point).</summary>
    public Task Add(MapView mapView, MapPoint point, string label)
    {
      if (mapView == null || point == null)
        return Task.CompletedTask;

      return QueuedTask.Run(() =>
      {
        var pointSymbol = SymbolFactory.Instance.ConstructPointSymbol(ColorFactory.Instance.RedRGB, 8, SimpleMarkerStyle.Circle);
        var textGraphic = new CIMTextGraphic
        {
          Text = label ?? string.Empty,
          Shape = point,
          Symbol = SymbolFactory.Instance.ConstructTextSymbol(ColorFactory.Instance.BlackRGB, 10).MakeSymbolReference()
        };

        lock (_overlays)
        {
          if (!_overlays.TryGetValue(mapView, out var overlays))
            _overlays[mapView] = overlays = new List<IDisposable>();
          overlays.Add(mapView.AddOverlay(point, pointSymbol.MakeSymbolReference()));
          overlays.Add(mapView.AddOverlay(textGraphic));
        }
      });
    }

    /// <summary>Removes the marks made in the view.</summary>
    public Task Clear(MapView mapView)
    {
      List<IDisposable> overlays;
      lock (_overlays)
      {
        if (mapView == null || !_overlays.Remove(mapView, out overlays))
          return Task.CompletedTask;
      }

      return QueuedTask.Run(() => overlays.ForEach(overlay => overlay.Dispose()));
    }

    /// <summary>Removes the marks made in every view.</summary>
    public Task ClearAll()
    {
      List<IDisposable> overlays = new List<IDisposable>();
      lock (_overlays)
      {
        foreach (var viewOverlays in _overlays.Values)
          overlays.AddRange(viewOverlays);
        _overlays.Clear();
      }

      return overlays.Count == 0 ? Task.CompletedTask : QueuedTask.Run(() => overlays.ForEach(overlay => overlay.Dispose()));
    }
  }
}
