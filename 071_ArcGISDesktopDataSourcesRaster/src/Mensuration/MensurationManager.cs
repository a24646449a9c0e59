using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.Mensuration
{
  /// <summary>
  /// The mensuration tools' calls into the engine's mensuration service, and the results pane
  /// (esri_datasourcesraster_measurementResults) that shows what they measure.
  /// </summary>
  internal static class MensurationManager
  {
    internal const string c_MeasurementResultsDockPaneID = "esri_datasourcesraster_measurementResults";

    private static IMensurationService _service;
    private static readonly ServiceCallback _callback = new ServiceCallback();

    /// <summary>The engine's mensuration service, looked up on first use; its callbacks are heard once.</summary>
    internal static IMensurationService Service
    {
      get
      {
        if (_service == null)
        {
          _service = ServiceManager.Find<IMensurationService>();
          (_service as IDesktopServiceRegisterSync)?.Advise(_callback);
        }
        return _service;
      }
    }

    /// <summary>
    /// The service hands back a map's stored measurements and its errors; they go to the results pane
    /// on the UI thread.
    /// </summary>
    private sealed class ServiceCallback : _IMensurationServiceCallback
    {
      public void OnFetchMeasurements(IMeasurementResultInterop[] measurements) =>
        DataSourcesRasterUtils.RunOnUIThread(() => ResultsDockPane?.AddMeasurementResults(measurements));

      public void OnFetchDistanceMeasurements(IMeasurementResultInterop[] pDistanceMeasurements) =>
        DataSourcesRasterUtils.RunOnUIThread(() => ResultsDockPane?.AddDistanceMeasurementResults(pDistanceMeasurements));

      // The surface that 3D measurements use changed.
      public void OnDEMUpdated(string demPath) => ElevationSourcePath = demPath;

      public void OnErrorLogged(string errorMsg) =>
        DataSourcesRasterUtils.RunOnUIThread(() => ResultsDockPane?.ShowNotification(ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Error, errorMsg));
    }

    /// <summary>The surface (DEM) path that 3D measurements use, as the service last reported it.</summary>
    internal static string ElevationSourcePath { get; private set; } = string.Empty;

    /// <summary>The measure tools' gallery; the gallery sets itself here when the ribbon creates it.</summary>
    internal static Gallery ToolsGallery { get; set; }

    internal static MeasurementResultsDockPaneViewModel ResultsDockPane =>
      FrameworkApplication.DockPaneManager.Find(c_MeasurementResultsDockPaneID) as MeasurementResultsDockPaneViewModel;

    /// <summary>The height operation that a height tool runs; other tools have none.</summary>
    internal static esriMensurationOperation? GetHeightMeasureOperation(string toolID)
    {
      switch (toolID)
      {
        case "esri_datasourcesraster_measureBaseToTopHeightTool":
          return esriMensurationOperation.esriMensurationHeightFromBaseAndTop;
        case "esri_datasourcesraster_measureBaseToTopShadowHeightTool":
          return esriMensurationOperation.esriMensurationHeightFromBaseAndTopShadow;
        case "esri_datasourcesraster_measureTopToTopShadowHeightTool":
          return esriMensurationOperation.esriMensurationHeightFromTopAndTopShadow;
      }
      return null;
    }

    /// <summary>Distance measurements come back as one result a segment.</summary>
    internal static bool IsDistanceMeasurement(esriMensurationOperation op) =>
      op == esriMensurationOperation.esriMensurationDistanceAndAngle || op == esriMensurationOperation.esriMensurationDistanceAndAngle3D;

    internal static Task<bool> CanMeasureAsync(bool is3D) => QueuedTask.Run(() => Service.CanMeasure(is3D));

    /// <summary>False for a tool that is not a height tool.</summary>
    internal static Task<bool> CanMeasureHeightAsync(string toolID)
    {
      var op = GetHeightMeasureOperation(toolID);
      if (op == null)
        return Task.FromResult(false);
      return QueuedTask.Run(() => Service.CanMeasureHeight(op.Value));
    }

    /// <summary>
    /// Measures the geometry with the operation and hands the results to the results pane; distance
    /// measurements go in as one multi-segment result.
    /// </summary>
    internal static async Task MeasureAsync(esriMensurationOperation op, double cameraHeading, Geometry geometry)
    {
      if (geometry == null)
        return;
      bool distance = IsDistanceMeasurement(op);
      var results = await QueuedTask.Run(() =>
      {
        using (var coreObj = Interop.CreateCoreObjectsBaseFromGeometry(geometry))
        {
          if (distance)
            return Service.DoDistanceMeasurement(op, cameraHeading, coreObj.Handle);
          var result = Service.DoMeasurement(op, cameraHeading, coreObj.Handle);
          return result == null ? null : new[] { result };
        }
      });
      if (results == null || results.Length == 0)
        return;
      var pane = ResultsDockPane;
      if (pane == null)
        return;
      if (distance)
        pane.AddDistanceMeasurementResults(results);
      else
        pane.AddMeasurementResults(results);
    }

    internal static Task ClearMeasurementOverlaysAsync() => QueuedTask.Run(() => Service.ClearOverlays());

    internal static Task ShowSelectedResultsOnMapAsync(IMeasurementResultInterop[] selectedResults)
    {
      // Drawn north up, as the copy measurement dialog measures (heading 0).
      return QueuedTask.Run(() => Service.ShowSelectedResultsOnMap(selectedResults ?? new IMeasurementResultInterop[0], 0.0));
    }

    /// <summary>
    /// Snaps the height tool's first point (x, y in the view's spatial reference) for the measurement
    /// type BASE_TOP, BASE_TOP_SHADOW or TOP_TOP_SHADOW.
    /// </summary>
    internal static Task ConstrainMeasureToolAsync(double x, double y, SpatialReference sr, string measurementType)
    {
      return QueuedTask.Run(() =>
      {
        var point = MapPointBuilder.CreateMapPoint(x, y, sr);
        using (var coreObj = Interop.CreateCoreObjectsBaseFromGeometry(point))
          Service.ConstrainMeasureTool(coreObj.Handle, measurementType);
      });
    }

    /// <summary>Shows the results pane for the map view, loading the map's results first.</summary>
    internal static async Task ShowMensurationResultsAsync(MapView mapView)
    {
      var pane = ResultsDockPane;
      if (pane == null || mapView == null)
        return;
      await pane.InitializeAsync(DataSourcesRasterModule.MappingInternal.GetInternalMapView(mapView));
      pane.Activate();
    }

    /// <summary>The same for the module's active (internal) map view.</summary>
    internal static Task ShowMensurationResultsAsync(ArcGIS.Desktop.Internal.Mapping.MapViewInternal mapView) =>
      ShowMensurationResultsAsync(DataSourcesRasterModule.MappingInternal.GetPublicMapView(mapView));

    /// <summary>The engine's default symbols a measurement kind (Point, Distance, Area, Volume), from its JSON.</summary>
    internal static Task<Dictionary<string, object>> GetDefaultSymbolsAsync()
    {
      return QueuedTask.Run(() =>
      {
        var json = Service.GetDefaultSymbols();
        if (string.IsNullOrEmpty(json))
          return new Dictionary<string, object>();
        return JsonConvert.DeserializeObject<Dictionary<string, object>>(json) ?? new Dictionary<string, object>();
      });
    }
  }
}
