using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.LocationReferencing.Models;
using ArcGIS.Desktop.LocationReferencing.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// The location and offset method of an event edit: one end of the event given by a route, a
  /// location on it (a feature of a point layer of the network, found by its name) and an offset
  /// from that location along the route. The location names found for the typed prefix fill the
  /// name combo.
  /// </summary>
  internal class LocationOffsetControlViewModel : BaseMethodViewModel
  {
    /// <summary>The input that had the focus when the control was last unloaded.</summary>
    internal enum InputFocus
    {
      None,
      LocationName
    }

    private bool _isInitializing = true;
    private AddEventViewModel2 _parentAddEventViewModel2;
    private AddMultiEventViewModel2 _parentAddMultiEventViewModel2;
    private ReplaceEventViewModel2 _parentReplaceEventViewModel2;
    private string _methodLabel;
    private string _selectedUnit;
    private string _selectedLocationName;
    private LrsLayerInfo _selectedLocationLayer;
    private double? _locationOffset;
    private double _locationMeasure = double.NaN;

    public ObservableCollection<string> LocationMatches { get; } = new ObservableCollection<string>();

    /// <summary>Drops the names found for the last prefix, as when the typed name is cleared.</summary>
    public void ClearLocationMatches() => LocationMatches.Clear();

    public override bool IsInitializing { get => _isInitializing; set => SetProperty(ref _isInitializing, value, () => IsInitializing); }

    public override AddEventViewModel2 ParentAddEventViewModel2 { get => _parentAddEventViewModel2; set => SetProperty(ref _parentAddEventViewModel2, value, () => ParentAddEventViewModel2); }

    public override AddMultiEventViewModel2 ParentAddMultiEventViewModel2 { get => _parentAddMultiEventViewModel2; set => SetProperty(ref _parentAddMultiEventViewModel2, value, () => ParentAddMultiEventViewModel2); }

    public override ReplaceEventViewModel2 ParentReplaceEventViewModel2 { get => _parentReplaceEventViewModel2; set => SetProperty(ref _parentReplaceEventViewModel2, value, () => ParentReplaceEventViewModel2); }

    public override string MethodLabel { get => _methodLabel; set => SetProperty(ref _methodLabel, value, () => MethodLabel); }

    /// <summary>The location gives the measure; the route's start or end is not offered.</summary>
    public override bool UseRouteBeginEndMeasure { get => false; set { } }

    /// <summary>The unit of the offset.</summary>
    public override string SelectedUnit
    {
      get => _selectedUnit;
      set
      {
        SelectedLrsUnit = LrsUnits.GetLinearUnit(value);
        SetProperty(ref _selectedUnit, value, () => SelectedUnit);
      }
    }

    public InputFocus LastInputFocus { get; set; }

    public bool IsInitialized { get; private set; }

    /// <summary>True once the control has set the method up (its name search and checks answer only then).</summary>
    public bool HookedEvents { get; private set; }

    /// <summary>The ribbon tab that was active when the control set the method up.</summary>
    public string InitialTab { get; private set; }

    /// <summary>The network's point layers whose features can be the location.</summary>
    public ObservableCollection<LrsLayerInfo> LocationLayers { get; } = new ObservableCollection<LrsLayerInfo>();

    public LrsLayerInfo SelectedLocationLayer { get => _selectedLocationLayer; set => SetProperty(ref _selectedLocationLayer, value, () => SelectedLocationLayer); }

    public string SelectedLocationName { get => _selectedLocationName; set => SetProperty(ref _selectedLocationName, value, () => SelectedLocationName); }

    public string LastLocationSelection { get; set; }

    /// <summary>The offset from the location along the route, in the chosen unit (negative goes back along the route).</summary>
    public double? LocationOffset { get => _locationOffset; set => SetProperty(ref _locationOffset, value, () => LocationOffset); }

    /// <summary>Lets the control raise an error on one of the method's inputs.</summary>
    internal new void RaiseError<T>(Expression<Func<T>> property, string error) => base.RaiseError(property, error);

    /// <summary>Sets the method up when its control first loads.</summary>
    public void Initialize(string currentTab)
    {
      InitialTab = currentTab;
      HookedEvents = true;
      IsInitialized = true;
    }

    public override void Init(LrsLayerInfo selectedNetworkLayer, LrsLayerInfo selectedEventLayer, EventModel eventModel, bool isToRouteAndMeasure = false, bool isSplitEventMode = false)
    {
      IsSplitEventMode = isSplitEventMode;
      IsFrom = !isToRouteAndMeasure;
      SelectedNetworkLayer = selectedNetworkLayer;
      IsLineNetwork = selectedNetworkLayer?.Network != null && selectedNetworkLayer.Network.SupportsLines() && !IsSplitEventMode;
      EventModel = eventModel;
      SelectedEventLayer = selectedEventLayer;
      IsPointEvent = selectedEventLayer?.EventInfo != null ? selectedEventLayer.EventInfo.IsPointEvent : eventModel.AddEventType == AddEventType.multiplePointEvents;
      IsSpanningLineEvent = selectedEventLayer?.EventInfo != null ? selectedEventLayer.EventInfo.CanSpanRoutes
        : (eventModel.AddEventType == AddEventType.multipleLineEvents || eventModel.AddEventType == AddEventType.replaceEvents) && IsLineNetwork;
      MethodLabel = IsPointEvent ? EventEditingMethodsRes.LocationOffset : IsFrom ? EventEditingMethodsRes.FromLocationOffset : EventEditingMethodsRes.ToLocationOffset;
      if (selectedNetworkLayer?.Network != null)
        SelectedUnit = LrsUnits.GetUnitName(selectedNetworkLayer.Network.UnitsOfMeasure);

      LocationLayers.Clear();
      foreach (var layer in LRExtension.ActiveMapLrsLayerInfos.Safe().Where(info => (info.LrsEntityType == LrsEntityType.intersection ||
                 (info.LrsEntityType == LrsEntityType.eventTable && info.EventInfo != null && info.EventInfo.IsPointEvent)) &&
                 (selectedNetworkLayer?.Network == null || info.Network == null || info.Network.NetworkId == selectedNetworkLayer.Network.NetworkId)))
        LocationLayers.Add(layer);
      SelectedLocationLayer = (IsFrom ? eventModel.LocationLayerInfo : eventModel.ToLocationLayerInfo) ?? LocationLayers.FirstOrDefault();
      SelectedLocationName = IsFrom ? eventModel.LocationName : eventModel.ToLocationName;
      IsInitializing = false;
    }

    /// <summary>The route box was emptied: the select route tool no longer works on this end's route.</summary>
    public void ResetSelectedRouteForSelectRouteTool()
    {
      if (IsFrom)
      {
        RouteId = RouteName = null;
        LRExtension.SelectedRouteId = null;
      }
      else
      {
        ToRouteId = ToRouteName = null;
        LRExtension.SelectedTargetRouteId = null;
      }
      LastRouteSelection = string.Empty;
    }

    /// <summary>A location tool was pressed: the extension's chosen route becomes this end's route, so a click picks a location on it.</summary>
    public void SetSelectedRoute()
    {
      if (IsFrom)
        LRExtension.SelectedRouteId = RouteId;
      else
        LRExtension.SelectedTargetRouteId = IsSpanningLineEvent ? ToRouteId : RouteId;
    }

    /// <summary>The location layer's features are named by its display field.</summary>
    private FeatureLayer GetLocationLayer() =>
      SelectedLocationLayer == null ? null : MapUtilities.ActiveMap?.GetLayer(SelectedLocationLayer.LayerId) as FeatureLayer;

    /// <summary>Lists the location names that hold the typed text (the search is remembered in LastRouteSearch).</summary>
    public async void SearchLocationsByPrefixAsync(string prefix)
    {
      LastRouteSearch = prefix;
      ClearLocationMatches();
      if (string.IsNullOrWhiteSpace(prefix))
        return;

      var names = await QueuedTask.Run(() =>
      {
        var layer = GetLocationLayer();
        string field = layer?.DisplayField;
        if (string.IsNullOrEmpty(field))
          return new string[0];
        using (var table = layer.GetTable())
        using (var cursor = table.Search(new QueryFilter { SubFields = field, WhereClause = "UPPER(" + field + ") LIKE " + ("%" + prefix.Trim().ToUpperInvariant() + "%").EscapeSingleQuotes().Enquote() }, false))
        {
          var found = new System.Collections.Generic.List<string>();
          while (cursor.MoveNext())
          {
            using (var row = cursor.Current)
            {
              var name = row[field]?.ToString();
              if (!string.IsNullOrEmpty(name) && !found.Contains(name))
                found.Add(name);
            }
          }
          return found.ToArray();
        }
      });
      foreach (var name in names)
        LocationMatches.Add(name);
    }

    /// <summary>
    /// Finds the named location on this end's route: its measure there (with the offset) becomes the
    /// end's measure. A name that no feature of the location layer has, or a location off the route,
    /// is an error on the name.
    /// </summary>
    public async void ValidateLocationName(string locationName)
    {
      LastLocationSelection = locationName;
      SelectedLocationName = locationName;
      ClearError(() => SelectedLocationName);
      if (string.IsNullOrWhiteSpace(locationName))
        return;

      string routeId = IsFrom || !IsSpanningLineEvent ? RouteId : ToRouteId;
      if (string.IsNullOrEmpty(routeId))
      {
        RaiseError(() => SelectedLocationName, LocationOffsetViewRes.RouteNotSpecified);
        return;
      }

      var point = await QueuedTask.Run(() =>
      {
        var layer = GetLocationLayer();
        string field = layer?.DisplayField;
        if (string.IsNullOrEmpty(field))
          return null;
        using (var table = layer.GetTable())
        using (var cursor = table.Search(new QueryFilter { WhereClause = field + "=" + locationName.EscapeSingleQuotes().Enquote(true) }, false))
        {
          if (!cursor.MoveNext() || cursor.Current is not Feature feature)
            return null;
          using (feature)
            return feature.GetShape() as MapPoint;
        }
      });

      _locationMeasure = point == null ? double.NaN : await ChooseMeasureAtJunctionPoint(point, routeId);
      if (double.IsNaN(_locationMeasure))
      {
        RaiseError(() => SelectedLocationName, LocationOffsetViewRes.InvalidLocationName);
        return;
      }
      await UpdateMeasureAsync();
    }

    /// <summary>Takes the offset (null is an error on it) and moves the end's measure by it.</summary>
    public async void ValidateLocationOffset(double? offset)
    {
      if (!offset.HasValue)
      {
        RaiseError(() => LocationOffset, LocationOffsetViewRes.InvalidLocationOffset);
        return;
      }
      ClearError(() => LocationOffset);
      LocationOffset = offset;
      await UpdateMeasureAsync();
    }

    /// <summary>The end's measure: the location's measure plus the offset converted to the network's unit.</summary>
    private async Task UpdateMeasureAsync()
    {
      if (double.IsNaN(_locationMeasure))
        return;
      double offset = LocationOffset.HasValue ? LrsUnits.ConvertUnits(LocationOffset.Value, SelectedLrsUnit, SelectedNetworkUnit) : 0;
      double measure = _locationMeasure + offset;
      if (IsFrom)
      {
        Measure = measure;
        MeasureStr = measure.ToString(MeasureFormat);
      }
      else
      {
        ToMeasure = measure;
        ToMeasureStr = measure.ToString(MeasureFormat);
      }
      await ChangeMeasureGraphic(IsFrom);
    }

    /// <summary>The location name was emptied: the location, its measure and its graphic go.</summary>
    public async void ResetLocationAsync()
    {
      _locationMeasure = double.NaN;
      LastLocationSelection = string.Empty;
      SelectedLocationName = string.Empty;
      if (IsFrom)
        Measure = null;
      else
        ToMeasure = null;
      await ClearMeasureGraphic(MapUtilities.ActiveMapViewInternal, IsFrom);
    }

    public override void ClearAllErrors()
    {
      ClearError(() => SelectedFromRoute);
      ClearError(() => SelectedToRoute);
      ClearError(() => SelectedLocationName);
      ClearError(() => LocationOffset);
      ClearValidationMessage();
    }

    public override void Reset(bool setIsInitializing = true)
    {
      if (setIsInitializing)
        IsInitializing = true;
      _ = ClearAllMeasureGraphics();
      SelectedFromRoute = SelectedToRoute = string.Empty;
      RouteId = ToRouteId = RouteName = ToRouteName = string.Empty;
      _locationMeasure = double.NaN;
      SelectedLocationName = LastLocationSelection = string.Empty;
      LocationOffset = null;
      Measure = ToMeasure = null;
      ClearAllErrors();
      if (setIsInitializing)
        IsInitializing = false;
    }

    /// <summary>The route must be found and the location give a measure on it; the location goes into the event model.</summary>
    public override async Task<bool> ValidateInputs()
    {
      string route = IsFrom || !IsSpanningLineEvent ? SelectedFromRoute : SelectedToRoute;
      if ((IsFrom || IsSpanningLineEvent) && !await ValidateRouteAsync(route))
        return false;
      if (double.IsNaN(_locationMeasure))
      {
        RaiseError(() => SelectedLocationName, LocationOffsetViewRes.InvalidLocationName);
        return false;
      }
      if (IsFrom)
      {
        EventModel.LocationLayerInfo = SelectedLocationLayer;
        EventModel.LocationName = SelectedLocationName;
        EventModel.LocationOffsetStr = LocationOffset?.ToString();
      }
      else
      {
        EventModel.ToLocationLayerInfo = SelectedLocationLayer;
        EventModel.ToLocationName = SelectedLocationName;
        EventModel.ToLocationOffsetStr = LocationOffset?.ToString();
      }
      return true;
    }

    public override Task<bool> ExecuteAsync()
    {
      throw new NotImplementedException("Programming Error - LocationOffsetControlViewModel does not implement ExecuteAsync");
    }

    public override bool ValidateRunnable()
    {
      throw new NotImplementedException("Programming Error - LocationOffsetControlViewModel does not implement ValidateRunnable");
    }
  }
}
