using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// The locate routes and measures split button: the tray of the active map, and the highlights of
  /// the route and measures located in it, shown and hidden by the button.
  /// </summary>
  internal sealed class LocateRoutesAndMeasuresSplitViewModel : CustomControl
  {
    private readonly LocationReferencingExtension _lrExtension;
    private readonly List<IDisposable> _highlights = new List<IDisposable>();
    private LocateRoutesAndMeasuresTrayViewModel _popupViewModel;
    private bool _initialized;

    internal LocateRoutesAndMeasuresSplitViewModel()
    {
      _lrExtension = Internal.LocationReferencing.LocationReferencingModule.LocationReferencing.LRExtension;
      PopupViewModel = _lrExtension.GetLocateRoutesAndMeasuresViewModel(MapUtilities.ActiveMapId);
    }

    public LocateRoutesAndMeasuresTrayViewModel PopupViewModel
    {
      get => _popupViewModel;
      private set => SetProperty(ref _popupViewModel, value, () => PopupViewModel);
    }

    /// <summary>Called when the control is loaded: follows the active map from then on (once).</summary>
    internal void Loaded()
    {
      if (_initialized)
        return;
      ActiveMapViewChangedEvent.Subscribe(OnMapChanged);
      _initialized = true;
    }

    /// <summary>Another map is active: its own tray is shown, the highlights of the last one go.</summary>
    private void OnMapChanged(ActiveMapViewChangedEventArgs evt)
    {
      if (evt.IncomingView?.Map == null)
        return;
      ClearHighlights();
      PopupViewModel = _lrExtension.GetLocateRoutesAndMeasuresViewModel(MapUtilities.GetMapId(evt.IncomingView.Map));
    }

    /// <summary>Shows the located route and measure points in the active view, or hides them when shown.</summary>
    internal async Task ToggleHighlights()
    {
      if (_highlights.Count > 0)
      {
        ClearHighlights();
        return;
      }
      var route = PopupViewModel?.CurrentRoute;
      var mapView = MapView.Active;
      if (route?.Shape == null || mapView == null)
        return;
      await QueuedTask.Run(() =>
      {
        var line = SymbolFactory.Instance.ConstructLineSymbol(ColorFactory.Instance.CreateRGBColor(0, 255, 255), 4).MakeSymbolReference();
        var marker = SymbolFactory.Instance.ConstructPointSymbol(ColorFactory.Instance.RedRGB, 10, SimpleMarkerStyle.Circle).MakeSymbolReference();
        _highlights.Add(mapView.AddOverlay(route.Shape, line));
        foreach (var point in new[] { route.MeasureOnePoint, route.MeasureTwoPoint }.Where(p => p != null))
          _highlights.Add(mapView.AddOverlay(point, marker));
      });
    }

    private void ClearHighlights()
    {
      foreach (var highlight in _highlights)
        highlight.Dispose();
      _highlights.Clear();
    }
  }
}
