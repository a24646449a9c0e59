using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// The locate routes and measures tray of one map: the network layers of the map, the field the
  /// route is looked up by (route id or name), the route found and the two measures located on it.
  /// </summary>
  internal class LocateRoutesAndMeasuresTrayViewModel : PropertyChangedBase
  {
    internal enum InputFocus { None, Network, Field, Route, MeasureOne, MeasureTwo }

    /// <summary>The route located: its shape and the two measures typed, with the points found for them.</summary>
    internal class LocatedRoute
    {
      internal string RouteNameOrId { get; set; }
      internal Polyline Shape { get; set; }
      internal string MeasureOneText { get; set; } = string.Empty;
      internal string MeasureTwoText { get; set; } = string.Empty;
      internal MapPoint MeasureOnePoint { get; set; }
      internal MapPoint MeasureTwoPoint { get; set; }
    }

    /// <summary>The most route suggestions the search offers.</summary>
    private const int MaxNumOfMatches = 100;

    private readonly LocationReferencingExtension _lrExtension;
    private readonly int _mapId;
    private LrsLayerInfo _selectedNetworkLayer;
    private string _selectedQueryIdField;
    private string _locateMeasuresLabel = LocateRouteAndMeasureRes.LocateMeasuresTitle;
    private LocatedRoute _currentRoute;

    internal LocateRoutesAndMeasuresTrayViewModel(LocationReferencingExtension lrExtension, int mapId)
    {
      _lrExtension = lrExtension;
      _mapId = mapId;
    }

    public bool IsInitialized { get; private set; }
    public string LaunchedFromTab { get; private set; }
    public bool HookedEvents { get; private set; }
    public bool ProcessingActiveLRSLayerInfos { get; private set; }
    public bool LoadingMeasuresTextBoxes { get; private set; }
    public InputFocus LastInputFocus { get; set; }

    /// <summary>The measure (0 or 1) whose marker toggle is to be skipped once; -1: none.</summary>
    public int SkipToggleMeasureMarker { get; set; } = -1;

    public ObservableCollection<LrsLayerInfo> NetworkLayers { get; } = new ObservableCollection<LrsLayerInfo>();
    public ObservableCollection<string> QueryIdFields { get; } = new ObservableCollection<string>();
    public ObservableCollection<string> RouteMatches { get; } = new ObservableCollection<string>();

    public LrsLayerInfo SelectedNetworkLayer
    {
      get => _selectedNetworkLayer;
      set => SetProperty(ref _selectedNetworkLayer, value, () => SelectedNetworkLayer);
    }

    public string SelectedQueryIdField
    {
      get => _selectedQueryIdField;
      set => SetProperty(ref _selectedQueryIdField, value, () => SelectedQueryIdField);
    }

    public bool IsNetworkDropdownEnabled => NetworkLayers.Count > 0;
    public bool IsQueryIdFieldDropdownEnabled => QueryIdFields.Count > 0;
    public bool HasSelectedField => !string.IsNullOrEmpty(SelectedQueryIdField);

    public string LastRouteSearch { get; set; }
    public string LastRouteSelection { get; set; }

    public LocatedRoute CurrentRoute
    {
      get => _currentRoute;
      private set => SetProperty(ref _currentRoute, value, () => CurrentRoute);
    }

    public bool IsValidRoute => CurrentRoute != null;

    public string LocateMeasuresLabel
    {
      get => _locateMeasuresLabel;
      set => SetProperty(ref _locateMeasuresLabel, value, () => LocateMeasuresLabel);
    }

    public string NetworkUnitOfMeasure => SelectedNetworkLayer?.Network?.UnitsOfMeasure.ToString();

    /// <summary>Fills the networks of the map and starts taking the view's input.</summary>
    internal void Initialize(string activeTab)
    {
      LaunchedFromTab = activeTab;
      LoadNetworkLayers();
      HookedEvents = true;
      IsInitialized = true;
    }

    /// <summary>
    /// Opened from another ribbon tab: the networks are read again and the route reset. True when
    /// the context changed (the network switch is then done).
    /// </summary>
    internal async Task<bool> OnChangedProRibbonContext(string activeTab)
    {
      if (activeTab == LaunchedFromTab)
        return false;
      LaunchedFromTab = activeTab;
      LoadNetworkLayers();
      await NetworkLayerChangedAsync();
      return true;
    }

    private void LoadNetworkLayers()
    {
      ProcessingActiveLRSLayerInfos = true;
      try
      {
        _lrExtension.CacheLrsLayers(_mapId);
        NetworkLayers.Clear();
        foreach (var info in _lrExtension.ActiveMapLrsLayerInfos.Where(info => info.LrsEntityType == LrsEntityType.network && info.Network != null))
          NetworkLayers.Add(info);
        if (!NetworkLayers.Contains(SelectedNetworkLayer))
          SelectedNetworkLayer = NetworkLayers.FirstOrDefault();
      }
      finally
      {
        ProcessingActiveLRSLayerInfos = false;
      }
    }

    /// <summary>The network's route fields (id, then name where it has one) become the field choices.</summary>
    internal async Task NetworkLayerChangedAsync()
    {
      QueryIdFields.Clear();
      var network = SelectedNetworkLayer?.Network;
      if (network != null)
      {
        if (!string.IsNullOrEmpty(network.PersistedFeatureClassRouteIdFieldName))
          QueryIdFields.Add(network.PersistedFeatureClassRouteIdFieldName);
        if (!string.IsNullOrEmpty(network.RouteNameFieldName))
          QueryIdFields.Add(network.RouteNameFieldName);
      }
      SelectedQueryIdField = QueryIdFields.FirstOrDefault();
      await ResetRouteAsync(false);
    }

    internal Task QueryIdFieldChangedAsync() => ResetRouteAsync(false);

    /// <summary>The routes of the network whose field value holds the prefix (two characters at least).</summary>
    internal async Task SearchRoutesByPrefixAsync(string prefix)
    {
      LastRouteSearch = prefix;
      var find = (prefix ?? string.Empty).Trim().ToUpperInvariant();
      var matches = find.Length < 2 ? new List<string>()
        : await QueuedTask.Run(() => ReadRouteValues().Select(v => v.Value).Where(v => v.ToUpperInvariant().Contains(find)).Distinct().OrderBy(v => v).Take(MaxNumOfMatches).ToList());
      if (LastRouteSearch != prefix)
        return;
      RouteMatches.Clear();
      foreach (var match in matches)
        RouteMatches.Add(match);
    }

    /// <summary>Looks the route up by the chosen field; a route found becomes the current route (zoomed to with zoomTo).</summary>
    internal async Task<bool> ValidateRouteAsync(string route, bool zoomTo)
    {
      LastRouteSelection = route;
      var name = route?.Trim();
      var shape = string.IsNullOrEmpty(name) ? null
        : await QueuedTask.Run(() => ReadRouteValues(true).FirstOrDefault(v => v.Value == name).Shape);
      CurrentRoute = shape == null ? null : new LocatedRoute { RouteNameOrId = name, Shape = shape };
      if (CurrentRoute != null && zoomTo && MapView.Active != null)
        await MapView.Active.ZoomToAsync(shape);
      return CurrentRoute != null;
    }

    internal Task ResetRouteAsync(bool clearSearch)
    {
      CurrentRoute = null;
      LastRouteSelection = null;
      if (clearSearch)
      {
        LastRouteSearch = null;
        RouteMatches.Clear();
      }
      return Task.CompletedTask;
    }

    /// <summary>A measure text changed: a marker made for the old text no longer holds.</summary>
    internal Task MeasureChangedAsync(int id, string text)
    {
      var route = CurrentRoute;
      if (route == null)
        return Task.CompletedTask;
      if (id == 0 && route.MeasureOneText != text)
        route.MeasureOnePoint = null;
      else if (id == 1 && route.MeasureTwoText != text)
        route.MeasureTwoPoint = null;
      return Task.CompletedTask;
    }

    /// <summary>A measure that reads as a number is taken as the route's measure of that name.</summary>
    internal bool ValidateMeasure(string measureText, string measureProperty)
    {
      if (CurrentRoute == null || !double.TryParse(measureText, NumberStyles.Float, CultureInfo.CurrentCulture, out _))
        return false;
      if (measureProperty == nameof(LocatedRoute.MeasureOneText))
        CurrentRoute.MeasureOneText = measureText;
      else
        CurrentRoute.MeasureTwoText = measureText;
      return true;
    }

    /// <summary>The point of the route at the measure; false when the route has none there.</summary>
    internal async Task<bool> CreateMeasureMarkerAsync(int id)
    {
      var route = CurrentRoute;
      if (route?.Shape == null || !double.TryParse(id == 0 ? route.MeasureOneText : route.MeasureTwoText, NumberStyles.Float, CultureInfo.CurrentCulture, out var measure))
        return false;
      var point = await QueuedTask.Run(() => GeometryEngine.Instance.GetPointsAtM(route.Shape, measure, 0)?.Points.FirstOrDefault());
      if (id == 0)
        route.MeasureOnePoint = point;
      else
        route.MeasureTwoPoint = point;
      return point != null;
    }

    internal void ZoomToMeasureMarker(int id)
    {
      var point = id == 0 ? CurrentRoute?.MeasureOnePoint : CurrentRoute?.MeasureTwoPoint;
      if (point != null)
        MapView.Active?.PanToAsync(point);
    }

    /// <summary>The chosen field's values of the network's routes (with their shapes where asked). Worker thread.</summary>
    private List<(string Value, Polyline Shape)> ReadRouteValues(bool withShape = false)
    {
      var values = new List<(string, Polyline)>();
      if (SelectedNetworkLayer == null || string.IsNullOrEmpty(SelectedQueryIdField)
        || MapUtilities.ActiveMap?.GetLayer(SelectedNetworkLayer.LayerId) is not FeatureLayer layer)
        return values;
      using (var featureClass = layer.GetFeatureClass())
      using (var cursor = featureClass.Search(new QueryFilter { SubFields = withShape ? "*" : SelectedQueryIdField }, false))
      {
        int index = cursor.FindField(SelectedQueryIdField);
        while (index >= 0 && cursor.MoveNext())
        {
          using (var row = cursor.Current)
          {
            var value = row[index]?.ToString();
            if (!string.IsNullOrEmpty(value))
              values.Add((value, withShape ? (row as Feature)?.GetShape() as Polyline : null));
          }
        }
      }
      return values;
    }
  }
}
