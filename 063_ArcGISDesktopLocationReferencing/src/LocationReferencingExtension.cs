using System;
using System.Collections.Generic;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// The part's state for the active map, shared by its tools and views: the LRS layer rows of the
  /// map, the network chosen for editing (a change is announced, the measure tools follow it), the
  /// routes chosen in the route edit views, the measure points picked on the map and the time the
  /// edit operation applies at.
  /// </summary>
  internal class LocationReferencingExtension : PropertyChangedBase, IDisposable
  {
    private LrsLayerInfo _selectedNetwork;
    private double _selectedRouteClickPointMeasure = double.NaN;
    private double _selectedTargetRouteClickPointMeasure = double.NaN;

    internal List<LrsLayerInfo> ActiveMapLrsLayerInfos { get; set; } = new List<LrsLayerInfo>();

    internal LrsLayerInfo SelectedNetwork
    {
      get => _selectedNetwork;
      set => SetProperty(ref _selectedNetwork, value, () => SelectedNetwork);
    }

    internal string SelectedRouteId { get; set; }
    internal string SelectedRouteName { get; set; }
    internal DateTime? SelectedRouteStartDate { get; set; }
    internal string SelectedToRouteId { get; set; }
    internal string SelectedToRouteName { get; set; }
    internal string SelectedTargetRouteId { get; set; }
    internal string SelectedTargetRouteName { get; set; }

    internal MapPoint FromMeasurePoint { get; set; }
    internal MapPoint ToMeasurePoint { get; set; }
    internal MapPoint ToClickedMapPoint { get; set; }
    internal double ToMeasure { get; set; }

    internal DateTime? OperationTime { get; set; }

    /// <summary>The route chosen for an event edit, and the one the select route tool picked.</summary>
    internal Models.Route SelectedRoute { get; set; }
    internal Models.Route SelectedRouteViaSelectRouteTool { get; set; }
    internal DateTime? SelectedRouteEndDate { get; set; }
    internal DateTime? SelectedToRouteEndDate { get; set; }

    /// <summary>
    /// The point clicked on the chosen (target) route and its measure (NaN: none); a change of the
    /// measure is announced, the route and measure controls follow it.
    /// </summary>
    internal MapPoint SelectedRouteClickPoint { get; set; }
    internal double SelectedRouteClickPointMeasure
    {
      get => _selectedRouteClickPointMeasure;
      set => SetProperty(ref _selectedRouteClickPointMeasure, value, () => SelectedRouteClickPointMeasure);
    }
    internal MapPoint SelectedTargetRouteClickPoint { get; set; }
    internal double SelectedTargetRouteClickPointMeasure
    {
      get => _selectedTargetRouteClickPointMeasure;
      set => SetProperty(ref _selectedTargetRouteClickPointMeasure, value, () => SelectedTargetRouteClickPointMeasure);
    }

    /// <summary>The attribute values of the route edited and of the new routes an edit makes.</summary>
    internal ServiceContracts.IFieldValues Attributes { get; set; }
    internal List<ServiceContracts.IFieldValues> NewRouteAttributes { get; set; }

    /// <summary>Clears what an event edit chose: its routes, their dates, click points and measure points.</summary>
    internal void ResetEvent()
    {
      SelectedRoute = SelectedRouteViaSelectRouteTool = null;
      SelectedRouteId = SelectedRouteName = SelectedToRouteId = SelectedToRouteName = null;
      SelectedRouteStartDate = SelectedRouteEndDate = SelectedToRouteEndDate = null;
      SelectedRouteClickPoint = SelectedTargetRouteClickPoint = null;
      SelectedRouteClickPointMeasure = SelectedTargetRouteClickPointMeasure = double.NaN;
      FromMeasurePoint = ToMeasurePoint = ToClickedMapPoint = null;
    }

    /// <summary>The object ids of the centerlines chosen on the active map for a route edit.</summary>
    internal List<long> ActiveMapChosenCenterlines { get; } = new List<long>();

    private readonly Dictionary<int, TranslateTrayViewModel> _translateViewModels = new Dictionary<int, TranslateTrayViewModel>();
    private readonly Dictionary<int, LocateRoutesAndMeasuresTrayViewModel> _locateViewModels = new Dictionary<int, LocateRoutesAndMeasuresTrayViewModel>();

    /// <summary>The translate tray's popup on the ribbon.</summary>
    internal TranslateTray Translations { get; } = new TranslateTray();

    /// <summary>The translate tray of the map (one a map, made on first use).</summary>
    internal TranslateTrayViewModel GetTranslateViewModel(int mapId)
    {
      if (!_translateViewModels.TryGetValue(mapId, out var viewModel))
        _translateViewModels[mapId] = viewModel = new TranslateTrayViewModel(this, mapId);
      return viewModel;
    }

    /// <summary>The locate routes and measures tray of the map (one a map, made on first use).</summary>
    internal LocateRoutesAndMeasuresTrayViewModel GetLocateRoutesAndMeasuresViewModel(int mapId)
    {
      if (!_locateViewModels.TryGetValue(mapId, out var viewModel))
        _locateViewModels[mapId] = viewModel = new LocateRoutesAndMeasuresTrayViewModel(this, mapId);
      return viewModel;
    }

    /// <summary>
    /// Caches the LRS layer rows of the map from the engine (none when no map is active or no
    /// engine service is registered).
    /// </summary>
    internal void CacheLrsLayers(int mapId)
    {
      var service = ServiceManager.Find<ServiceContracts.ILocationReferencingService>();
      object[,] rows = mapId >= 0 && service != null ? service.GetLrsLayerInfos(MapUtilities.CurrentProjectId, mapId) : null;
      ActiveMapLrsLayerInfos = LrsLayerInfo.FromRows(rows);
    }

    public void Dispose()
    {
      ActiveMapLrsLayerInfos = new List<LrsLayerInfo>();
      SelectedNetwork = null;
      SelectedRouteId = SelectedRouteName = SelectedToRouteId = SelectedToRouteName = SelectedTargetRouteId = SelectedTargetRouteName = null;
      SelectedRouteStartDate = OperationTime = null;
      FromMeasurePoint = ToMeasurePoint = ToClickedMapPoint = null;
      ActiveMapChosenCenterlines.Clear();
      _translateViewModels.Clear();
      _locateViewModels.Clear();
    }
  }
}
