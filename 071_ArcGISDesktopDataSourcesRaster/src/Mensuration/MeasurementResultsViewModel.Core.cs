/*
 * Keeps the measurement results pane's rows for the active map and the selection over them. Engine
 * results become dynamic row records in an observable collection, which the view shows through its
 * default collection view. InitializeAsync and SwitchToMapAsync only ask the service for a map's
 * stored results. Those results come back later through MensurationManager's service callback as
 * AddMeasurementResults or AddDistanceMeasurementResults calls, and each add selects its newest
 * row through SelectRecord. Clearing rows clears the selection first and then disposes the
 * records. OnValidateProperties passes a single-result row's Tag and Description edits on to its
 * engine result.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;

namespace ArcGIS.Desktop.DataSourcesRaster.Mensuration
{
  /// <summary>
  /// The results pane's model: one row a measurement of the active map (a distance measurement is
  /// one row of several segments), the rows selected in the view and the pane's notification.
  /// </summary>
  internal partial class MeasurementResultsViewModel : IDisposable
  {
    /// <summary>
    /// SelectResult, SelectDistanceResult, ClearResults and OnValidateProperties filter rows to
    /// ObservableDynamicObject, so a row of another type is never matched, disposed or written
    /// back.
    /// </summary>
    private readonly ObservableCollection<object> _measurements = new ObservableCollection<object>();
    /// <summary>
    /// True only while ClearSelection runs; the finally block resets it even when a step there
    /// throws.
    /// </summary>
    private bool _ignoreSelectionChanges;
    private object _selectedResult;
    private MapViewInternal _mapView;

    public MeasurementResultsViewModel()
    {
      // The default view wraps the collection, so rows added to _measurements show up in it and
      // MoveCurrentTo can make them current.
      MeasurementResultsView = CollectionViewSource.GetDefaultView(_measurements);
      // The cast picks the RelayCommand overload that takes a can-execute function, and null is
      // passed for that function.
      SelectionChangedCommand = new RelayCommand(async o => await OnSelectionChangedAsync(o), (Func<object, bool>)null);
    }

    /// <summary>The rows as the view shows them.</summary>
    public ICollectionView MeasurementResultsView { get; }

    /// <summary>The view hands it its selected rows (a list) when the selection changes.</summary>
    public ICommand SelectionChangedCommand { get; }

    /// <summary>The one selected row; null when none or several are selected.</summary>
    public dynamic SelectedResult => _selectedResult;

    private IList<object> _selectedResults;
    public IList<object> SelectedResults
    {
      get => _selectedResults;
      private set => SetProperty(ref _selectedResults, value, () => SelectedResults);
    }

    /// <summary>The engine results of the selected rows, every segment of a distance row included.</summary>
    internal IMeasurementResultInterop[] SelectedResultInfos { get; private set; }

    private string _notificationText = string.Empty;
    public string NotificationText
    {
      get => _notificationText;
      private set => SetProperty(ref _notificationText, value, () => NotificationText);
    }

    private MessageType _notificationType;
    public MessageType NotificationType
    {
      get => _notificationType;
      private set => SetProperty(ref _notificationType, value, () => NotificationType);
    }

    internal Task InitializeAsync(MapViewInternal mapView)
    {
      // The map view is stored before the queued load starts, so a SwitchToMapAsync call made
      // during the load already compares against this map's URI.
      _mapView = mapView;
      return QueuedTask.Run(() =>
      {
        MensurationManager.Service.Initialize(Project.Current.GetID(), mapView.MapURI, mapView.ViewerID, null);
        // The map's stored results come back through the service's fetch callback.
        MensurationManager.Service.GetAllMeasurementResultsForMap(mapView.MapURI);
      });
    }

    /// <summary>Hiding the pane cleared the map's highlight; showing it draws the selection again.</summary>
    internal async void Activate(bool isActive)
    {
      // With no selected engine results there is nothing to draw.
      if (!isActive || SelectedResultInfos == null || SelectedResultInfos.Length == 0)
        return;
      try
      {
        // The method is async void, so a failure has to be caught here; otherwise it would escape
        // to the synchronization context.
        await MensurationManager.ShowSelectedResultsOnMapAsync(SelectedResultInfos);
      }
      catch (Exception ex)
      {
        OrthoMapping.OrthoUtils.ProcessException(nameof(MeasurementResultsViewModel), nameof(Activate), ex);
      }
    }

    internal void AddMeasurementResults(IMeasurementResultInterop[] measurementResults, Layer layer = null)
    {
      if (measurementResults == null)
        return;
      object last = null;
      // Null entries are skipped. Each result gets its own row, and only the last one is selected,
      // e.g. three results add three rows and select the third.
      foreach (var result in measurementResults.Where(r => r != null))
      {
        last = CreateNewResultRecord(result);
        _measurements.Add(last);
      }
      // When every entry is null, no row is added and the selection stays as it was.
      if (last != null)
        SelectRecord(last);
    }

    /// <summary>The segments of one distance measurement make one row.</summary>
    internal void AddDistanceMeasurementResults(IMeasurementResultInterop[] measurementResults, Layer layer = null)
    {
      // A null array, or one holding only nulls, adds no row.
      var segments = measurementResults?.Where(r => r != null).ToArray();
      if (segments == null || segments.Length == 0)
        return;
      var record = CreateNewMultiSegmentRecord(segments);
      _measurements.Add(record);
      SelectRecord(record);
    }

    private dynamic CreateNewMultiSegmentRecord(IMeasurementResultInterop[] segments)
    {
      // The row's own fields are built from the first segment; the steps below replace its single
      // result with all the segments.
      dynamic record = CreateNewResultRecord(segments[0]);
      // A multi-segment row holds its segments only, so a selection counts each segment once.
      ((ObservableDynamicObject)record).RemoveDynamicMember("ResultInfoInterop");
      // SelectDistanceResult finds this row by its ResultInfoInterops array.
      record.IsMultiSegment = true;
      record.ResultInfoInterops = segments;
      // The per-segment properties and the summed distance are computed once here and stored on
      // the row.
      CreateMultiSegmentMeasurementProperties(segments, out IReadOnlyDictionary<string, object> segmentProperties, out string totalDistance);
      record.MeasurementProperties = segmentProperties;
      record.TotalDistance = totalDistance;
      return record;
    }

    internal void SelectResult(IMeasurementResultInterop result)
    {
      // The match is by OID. Multi-segment rows have no ResultInfoInterop member, so a distance
      // segment is never found here.
      var record = _measurements.OfType<ObservableDynamicObject>().FirstOrDefault(r =>
        r.HasDynamicMember("ResultInfoInterop") && (r["ResultInfoInterop"] as IMeasurementResultInterop)?.GetOID() == result.GetOID());
      if (record != null)
        SelectRecord(record);
    }

    internal void SelectDistanceResult(IMeasurementResultInterop[] results)
    {
      if (results.Length == 0)
        return;
      // Only the first segment's OID is used; any row whose segments include that OID is selected.
      int oid = results[0].GetOID();
      var record = _measurements.OfType<ObservableDynamicObject>().FirstOrDefault(r =>
        r.HasDynamicMember("ResultInfoInterops") && (r["ResultInfoInterops"] as IMeasurementResultInterop[])?.Any(s => s.GetOID() == oid) == true);
      if (record != null)
        SelectRecord(record);
    }

    private void SelectRecord(object record)
    {
      // The view's current item is moved first, and then the selection handler runs with a one-row
      // list as if the view had sent it. Its task is not awaited.
      MeasurementResultsView.MoveCurrentTo(record);
      _ = OnSelectionChangedAsync(new List<object> { record });
    }

    internal void ClearSelection()
    {
      _ignoreSelectionChanges = true;
      try
      {
        // A null current item leaves the view with no current row.
        MeasurementResultsView.MoveCurrentTo(null);
        _selectedResult = null;
        SelectedResults = null;
        SelectedResultInfos = null;
        // SelectedResult has no setter that raises a change, so its change is raised by hand.
        NotifyPropertyChanged("SelectedResult");
      }
      finally
      {
        _ignoreSelectionChanges = false;
      }
    }

    internal void ShowNotification(MessageType msgType, string msgText)
    {
      NotificationType = msgType;
      NotificationText = msgText;
    }

    /// <summary>The selected raster layer becomes the source that the tools measure on.</summary>
    internal void SwitchToLayer(MapView mapView, IInternalBasicRasterLayer rasterLayer)
    {
      // The internal layer interface must also be a Layer; otherwise nothing is switched.
      if (mapView == null || rasterLayer is not Layer layer)
        return;
      // The queued call is not awaited, so the method returns before the service has the new
      // source.
      QueuedTask.Run(() => MensurationManager.Service.SetSourceRaster(layer.GetFullURI(), layer.Name));
    }

    /// <summary>Another map's results replace the rows; the same map keeps them.</summary>
    internal Task SwitchToMapAsync(MapViewInternal mapView)
    {
      // Before any map is set, _mapView?.MapURI is null, so a map with a URI goes on. A map view
      // whose URI is also null returns here without loading.
      if (mapView == null || mapView.MapURI == _mapView?.MapURI)
        return Task.CompletedTask;
      // The old map's rows are cleared before _mapView changes, so they are never shown with the
      // new map.
      ClearResults();
      _mapView = mapView;
      return QueuedTask.Run(() =>
      {
        MensurationManager.Service.SwitchActiveMapView(mapView.MapURI, mapView.ViewerID, null);
        MensurationManager.Service.GetAllMeasurementResultsForMap(mapView.MapURI);
      });
    }

    internal void Uninitialize()
    {
      // Clears the rows and the notification. _mapView is also reset, so a later SwitchToMapAsync
      // reloads even the same map.
      Dispose();
      _mapView = null;
    }

    public void Dispose()
    {
      ClearResults();
      NotificationText = string.Empty;
    }

    private void ClearResults()
    {
      ClearSelection();
      // Records are disposed only after ClearSelection, so the selection no longer points at them,
      // and they are disposed before being removed from the collection.
      foreach (var record in _measurements.OfType<ObservableDynamicObject>())
        record.Dispose();
      _measurements.Clear();
    }

    /// <summary>The rows' Tag and Description are the result's name and description in the engine.</summary>
    private object OnValidateProperties(object o, string key, object value)
    {
      // Multi-segment rows have no ResultInfoInterop member, so their Tag and Description edits
      // stay on the row only.
      if (o is ObservableDynamicObject record && record.HasDynamicMember("ResultInfoInterop") &&
          record["ResultInfoInterop"] is IMeasurementResultInterop result)
      {
        if (key == "Tag")
          result.SetName(value as string ?? string.Empty);
        else if (key == "Description")
          result.SetDescription(value as string ?? string.Empty);
      }
      // The value is returned unchanged whether or not it was passed on.
      return value;
    }

    private static string GetMeasurementTypeIcon(esriMensurationOperation op)
    {
      switch (op)
      {
        case esriMensurationOperation.esriMensurationPoint:
        case esriMensurationOperation.esriMensurationPoint3D:
          return "MeasurePoint16";
        case esriMensurationOperation.esriMensurationDistanceAndAngle:
        case esriMensurationOperation.esriMensurationDistanceAndAngle3D:
          return "MeasureDistance16";
        case esriMensurationOperation.esriMensurationHeightFromBaseAndTop:
        case esriMensurationOperation.esriMensurationHeightFromBaseAndTopShadow:
        case esriMensurationOperation.esriMensurationHeightFromTopAndTopShadow:
          return "MeasureHeight16";
        case esriMensurationOperation.esriMensurationCentroid:
        case esriMensurationOperation.esriMensurationCentroid3D:
          return "MeasureCentroid16";
        case esriMensurationOperation.esriMensurationVolume:
          return "MeasureVolume16";
        default:
          // Every operation not listed above falls back to the area icon.
          return "MeasureArea16";
      }
    }

    /// <summary>The engine's measurement properties as name/value pairs, in its order.</summary>
    private static IReadOnlyDictionary<string, object> CreateMeasurementPropertyPairs(INativePropertySet propertySet)
    {
      var pairs = new Dictionary<string, object>();
      // A missing property set gives an empty result instead of failing.
      if (propertySet == null)
        return pairs;
      int count = propertySet.Count();
      for (int i = 0; i < count; i++)
      {
        propertySet.GetKeyValue(i, out string key, out object value);
        // Null keys are dropped, and a repeated key keeps the later value.
        if (key != null)
          pairs[key] = value;
      }
      return pairs;
    }

    /// <summary>
    /// Each segment's properties under "Segment n" (from 1), and the sum of the segments'
    /// Measurement values in the first segment's LinearUnit.
    /// </summary>
    internal static void CreateMultiSegmentMeasurementProperties(IMeasurementResultInterop[] segments,
      out IReadOnlyDictionary<string, object> segmentProperties, out string totalDistance)
    {
      var all = new Dictionary<string, object>();
      double total = 0.0;
      string unit = null;
      int segmentNumber = 0;
      foreach (var segment in segments)
      {
        var pairs = CreateMeasurementPropertyPairs(segment.GetMeasurementProperties());
        // Segments are numbered from 1 with the localized word, e.g. "Segment 1", "Segment 2", and
        // each key holds that segment's property pairs.
        all[string.Format("{0} {1}", LocalResources.MensurationResources.Segment, ++segmentNumber)] = pairs;
        if (pairs.TryGetValue("Measurement", out object measurement) && measurement != null)
          total += Convert.ToDouble(measurement, System.Globalization.CultureInfo.InvariantCulture);
        // The unit comes from the first segment that has a string LinearUnit, and later segments'
        // units are not checked. A non-string value leaves unit null, so the next segment is
        // tried.
        if (unit == null && pairs.TryGetValue("LinearUnit", out object linearUnit))
          unit = linearUnit as string;
      }
      segmentProperties = all;
      // The total is shown with three decimals in the current culture, e.g. "19.750 Meters". With
      // no unit found, only the number is shown.
      totalDistance = string.IsNullOrEmpty(unit) ? string.Format("{0:0.000}", total) : string.Format("{0:0.000} {1}", total, unit);
    }

    /// <summary>One result in the report: its label (a segment's), name, description, text and properties.</summary>
    private static void WriteMeasurementDetails(IMeasurementResultInterop result, StreamWriter sw, string label)
    {
      // Writing nothing for a null result or writer lets callers pass rows without checking them
      // first.
      if (result == null || sw == null)
        return;
      // The label line is written only when a label is given, such as a segment's heading. Every
      // line is indented five spaces.
      if (!string.IsNullOrEmpty(label))
        sw.WriteLine(string.Format("     {0}", label));
      sw.WriteLine(string.Format("     {0} : {1}", LocalResources.RasterResources.Name, result.GetName()));
      sw.WriteLine(string.Format("     {0} : {1}", LocalResources.RasterResources.Description, result.GetDescription()));
      sw.WriteLine(string.Format("     {0}", result.GetMeasurementDisplayText()));
      // Each engine property follows the display text as its own "key : value" line.
      foreach (var pair in CreateMeasurementPropertyPairs(result.GetMeasurementProperties()))
        sw.WriteLine(string.Format("     {0} : {1}", pair.Key, pair.Value));
    }
  }
}
