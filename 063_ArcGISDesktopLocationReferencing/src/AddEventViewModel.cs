/*
 * Collects a route id, measures, dates and target event layers for new point or line events, then
 * sends them to the location referencing service in one call. Init fills the route from the route
 * edit networks and lists the editable event tables of the active map. The view's selection
 * handler fills SelectedEventLayers. ValidateRunnable must pass before ExecuteAsync, which builds
 * one field set per selected layer and relies on the from measure and from date having values.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.LocationReferencing;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// Adds point or line events on a route: one event layer for the single forms, several for the
  /// multiple forms, each given the route, the measures and the dates.
  /// </summary>
  internal class AddEventViewModel : BaseRouteEditViewModel
  {
    private AddEventType _addEventType;
    private string _routeId;
    private double? _fromMeasure;
    private double? _toMeasure;
    private DateTime? _fromDate;
    private DateTime? _toDate;
    private bool _allowMerge;
    private bool _retireMeasureOverlap;

    public AddEventType AddEventType { get => _addEventType; set => SetProperty(ref _addEventType, value, () => AddEventType); }
    /// <summary>The editable event layers of the active map; the selected ones get the event.</summary>
    public ObservableCollection<LrsLayerInfo> EventLayers { get; } = new ObservableCollection<LrsLayerInfo>();
    public ObservableCollection<LrsLayerInfo> SelectedEventLayers { get; } = new ObservableCollection<LrsLayerInfo>();
    public string RouteId { get => _routeId; set => SetProperty(ref _routeId, value, () => RouteId); }
    public double? FromMeasure { get => _fromMeasure; set => SetProperty(ref _fromMeasure, value, () => FromMeasure); }
    public double? ToMeasure { get => _toMeasure; set => SetProperty(ref _toMeasure, value, () => ToMeasure); }
    public DateTime? FromDate { get => _fromDate; set => SetProperty(ref _fromDate, value, () => FromDate); }
    public DateTime? ToDate { get => _toDate; set => SetProperty(ref _toDate, value, () => ToDate); }
    public bool AllowMerge { get => _allowMerge; set => SetProperty(ref _allowMerge, value, () => AllowMerge); }
    public bool RetireMeasureOverlap { get => _retireMeasureOverlap; set => SetProperty(ref _retireMeasureOverlap, value, () => RetireMeasureOverlap); }

    /// <summary>
    /// Line events need a to measure; point events store the from measure alone.
    /// </summary>
    internal bool IsLineEvent => AddEventType == AddEventType.singleLineEvent || AddEventType == AddEventType.multipleLineEvents;

    /// <summary>
    /// Multiple forms accept any number of selected layers above zero, while single forms demand
    /// exactly one.
    /// </summary>
    internal bool IsMultiple => AddEventType == AddEventType.multiplePointEvents || AddEventType == AddEventType.multipleLineEvents;

    public override void Init()
    {
      RouteId = RouteEditNetworks.Fill(this, LocationReferencingModule.LocationReferencing.LRExtension);
      // Only event tables that allow editing are listed; other entity types and read-only tables
      // are left out.
      foreach (var info in LocationReferencingModule.LocationReferencing.LRExtension.ActiveMapLrsLayerInfos
        .Where(info => info.LrsEntityType == LrsEntityType.eventTable && info.AllowEditing))
        EventLayers.Add(info);
    }

    public override bool ValidateRunnable()
    {
      // Line events need a to measure no smaller than the from measure, so 5 to 5 passes and 7 to
      // 5 fails. Point events ignore ToMeasure.
      return !string.IsNullOrWhiteSpace(RouteId) && FromMeasure.HasValue && FromDate.HasValue
        && (!IsLineEvent || (ToMeasure.HasValue && FromMeasure.Value <= ToMeasure.Value))
        && (IsMultiple ? SelectedEventLayers.Count > 0 : SelectedEventLayers.Count == 1);
    }

    public override async Task<bool> ExecuteAsync()
    {
      // One field set per selected layer, in the same order as the layer ids below, so the two
      // arrays pair up by index. With three layers chosen, three identical sets are sent.
      var attributes = SelectedEventLayers.Select(_ => EventAttributes()).ToArray();
      bool done = await ServiceMethods.AddEventsAsync(SelectedEventLayers.Select(info => info.LayerId).ToArray(), attributes, null,
        AllowMerge, RetireMeasureOverlap, false);
      return RouteEditNetworks.Report(this, done);
    }

    /// <summary>The route, measures and dates of the event, under the event fields' roles.</summary>
    internal FieldValues EventAttributes()
    {
      // ToDate may stay null for an open-ended event. FromDate.Value throws if this runs without
      // validation having passed.
      var values = new FieldValues().Set("RouteId", RouteId).Set("FromDate", FromDate.Value).Set("ToDate", ToDate);
      // For a point event the from measure goes under the Measure role, so a FromMeasure of 12.5
      // becomes Measure 12.5.
      return IsLineEvent
        ? values.Set("FromMeasure", FromMeasure.Value).Set("ToMeasure", ToMeasure.Value)
        : values.Set("Measure", FromMeasure.Value);
    }
  }
}
