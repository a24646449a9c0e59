using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Controls
{
  /// <summary>
  /// The readout under a view: the tray buttons of its category (less those the filter hides), zoom to the selection,
  /// refresh, cancel and pause drawing of the active view, and the map view it reads the map's state from.
  /// </summary>
  public class MapCoordinateControlViewModel : PropertyChangedBase, IDisposable
  {
    private View _activeView;
    private MapViewInternal _mapView;
    private string _trayButtonFilter = string.Empty;
    private bool _hasAnimatedSymbols;
    private RelayCommand _zoomSelectionCmd;

    public MapCoordinateControlViewModel()
    {
      _zoomSelectionCmd = new RelayCommand(() => ZoomSelection(), () => CanZoomSelection(), true);
    }

    public virtual void Dispose()
    {
      _zoomSelectionCmd?.Disconnect();
      _zoomSelectionCmd = null;
    }

    /// <summary>The view the readout works on (a map view, or the view holding it).</summary>
    public View ActiveView
    {
      get => _activeView;
      set
      {
        if (SetProperty(ref _activeView, value))
          NotifyPropertyChanged(nameof(IsDrawingPaused));
      }
    }

    /// <summary>The map view whose map the readout reads.</summary>
    public MapViewInternal MapView
    {
      get => _mapView;
      set
      {
        if (SetProperty(ref _mapView, value))
          NotifyPropertyChanged(nameof(IsSymbolAnimationPaused));
      }
    }

    /// <summary>Whether the active view is the map view.</summary>
    public bool IsMapView => _activeView != null && _activeView == _mapView;

    /// <summary>The drawing alerts shown beside the readout.</summary>
    public DrawingAlertsIndicator DrawingAlertsIndicator { get; } = new DrawingAlertsIndicator();

    #region Tray buttons

    protected virtual string TrayCategoryID => "esri_mapping_MapTrayButtons";

    /// <summary>Whether buttons that do not fit go to an overflow menu.</summary>
    protected virtual bool ShowOverflow => true;

    /// <summary>The ids of the tray buttons hidden, separated by semicolons.</summary>
    public virtual string GetTrayButtonFilter() => _trayButtonFilter;

    public virtual void SetTrayButtonFilter(string s)
    {
      if (s == _trayButtonFilter)
        return;
      _trayButtonFilter = s ?? string.Empty;
      UpdateTrayButtonVisibility();
    }

    /// <summary>The ids of the category's tray buttons that the filter leaves shown.</summary>
    public IReadOnlyList<string> VisibleTrayButtonIDs { get; private set; } = Array.Empty<string>();

    public void UpdateTrayButtonVisibility()
    {
      var hidden = (GetTrayButtonFilter() ?? string.Empty).Split(';', StringSplitOptions.RemoveEmptyEntries);
      VisibleTrayButtonIDs = Categories.GetComponentElements(TrayCategoryID).Select(c => c.ID).Where(id => !hidden.Contains(id)).ToList();
      NotifyPropertyChanged(nameof(VisibleTrayButtonIDs));
    }

    #endregion

    #region Zoom to selection

    public virtual ICommand ZoomSelectionCmd => _zoomSelectionCmd;

    public virtual void ZoomSelection()
    {
      if (!CanZoomSelection())
        return;
      MapView.ZoomToLayerSelection(MapView.Map?.GetLayersAsFlattenedList().ToArray());
      ResetMapViewFocus();
    }

    public virtual bool CanZoomSelection() => MapView != null && MapView.SelectionCount > 0 && !MapView.IsSelecting;

    /// <summary>Gives the focus back to the map view after a readout command.</summary>
    protected virtual void ResetMapViewFocus() => MapView?.Focus();

    #endregion

    #region Drawing

    public virtual bool IsViewerBusy => ActiveView?.IsDrawing ?? false;

    public virtual bool IsDrawingPaused
    {
      get => ActiveView?.PauseDrawing ?? false;
      set
      {
        if (ActiveView == null)
          return;
        ActiveView.PauseDrawing = value;
        NotifyPropertyChanged(nameof(IsDrawingPaused));
      }
    }

    public bool IsSymbolAnimationPaused
    {
      get => MapView?.PauseSymbolAnimation ?? false;
      set
      {
        if (MapView == null)
          return;
        MapView.PauseSymbolAnimation = value;
        NotifyPropertyChanged(nameof(IsSymbolAnimationPaused));
      }
    }

    /// <summary>Whether the map shows animated symbols (its symbol animation can be paused).</summary>
    public bool HasAnimatedSymbols
    {
      get => _hasAnimatedSymbols;
      private set => SetProperty(ref _hasAnimatedSymbols, value);
    }

    public async void UpdateHasAnimatedSymbols(Map map)
    {
      var result = await AnimatedSymbologyManager.Instance().GetMapHasAnimatedSymbols(map?.URI);
      HasAnimatedSymbols = result.Item1;
    }

    public bool CanRefresh() => ActiveView is MapViewInternal;

    public virtual void Refresh()
    {
      if (CanRefresh())
        ((MapViewInternal)ActiveView).Redraw(true);
    }

    public bool CanCancelDrawing() => ActiveView?.IsDrawing ?? false;

    public virtual void CancelDrawing()
    {
      if (CanCancelDrawing())
        ActiveView.CancelDrawing();
    }

    #endregion
  }

  /// <summary>The drawing alerts of the view in a pane.</summary>
  public class DrawingAlertsIndicator : PropertyChangedBase
  {
    private View _paneView;

    public View PaneView
    {
      get => _paneView;
      set => SetProperty(ref _paneView, value);
    }
  }
}
