using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;

namespace ArcGIS.Desktop.DataSourcesRaster.StereoMapping
{
  /// <summary>
  /// The stereo mapper of the application (DataSourcesRasterModule.StereoMapper): one session a stereo map view, the
  /// active one being that of the active map view while it shows a stereo map.
  /// </summary>
  internal sealed class StereoMapper
  {
    private static StereoMapper _instance;
    private readonly Dictionary<int, StereoMapperSession> _sessions = new Dictionary<int, StereoMapperSession>();

    private StereoMapper()
    {
      ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChanged);
    }

    internal static StereoMapper Instance => _instance ??= new StereoMapper();

    internal StereoMapperSession ActiveSession { get; private set; }

    internal bool HasActiveSession => ActiveSession != null;

    internal bool ActiveSessionIsInitialized => ActiveSession?.IsInitialized == true;

    /// <summary>The stereo display resolution control, told when the active session changes (held weakly).</summary>
    internal WeakReference<StereoDisplayResolutionControlVM> StereoDisplayResControlVM { get; set; }

    /// <summary>A stereo source can be set while the active map view shows a stereo map.</summary>
    internal static bool CanSetStereoMapSource => Instance.HasActiveSession;

    /// <summary>The source can be cleared while the active stereo map has one: a stereo model's images or a stereo model collection.</summary>
    internal static bool CanClearStereoMapSource => HasStereoMapSource(Instance.ActiveSession?.MapView.Map?.QueryDefinition()?.StereoProperties);

    internal static bool HasStereoMapSource(CIMMapStereoProperties properties) =>
      properties != null && (properties.LeftImage != null || properties.RightImage != null || properties.StereoModelCollection != null);

    /// <summary>
    /// Browses for the active stereo map's source and sets it: one raster is a stereo model collection, two rasters the
    /// left and right images of a stereo model (set only when the engine finds them a valid model).
    /// </summary>
    internal static void SetStereoMapSource()
    {
      var session = Instance.ActiveSession;
      if (session == null)
        return;
      var items = RFxEditorUtils.ShowRasterBrowser(null, true, null, true)?.OfType<IItemInternal>().ToArray();
      if (items == null || items.Length == 0 || items.Length > 2)
        return;

      var mapView = session.MapView;
      QueuedTask.Run(() =>
      {
        var service = DataSourcesRasterModule.StereoMappingService;
        var left = items[0].ItemInfoValue;
        if (items.Length == 1)
        {
          service.SetStereoMapSourceCollection(mapView.ProjectID, mapView.Map?.URI, mapView.ViewerID, ref left, string.Empty);
          return;
        }
        var right = items[1].ItemInfoValue;
        if (service.IsValidStereoModel(ref left, ref right, out _))
          service.SetStereoMapSourceModel(mapView.ProjectID, mapView.Map?.URI, mapView.ViewerID, ref left, ref right, string.Empty, string.Empty);
      });
    }

    /// <summary>Takes the active stereo map's source out of its definition (the engine's stereo service has no clear call).</summary>
    internal static void ClearStereoMapSource()
    {
      var map = Instance.ActiveSession?.MapView.Map;
      if (map == null)
        return;
      QueuedTask.Run(() =>
      {
        var definition = map.GetDefinition();
        if (!ClearStereoMapSource(definition?.StereoProperties))
          return;
        map.SetDefinition(definition, MapUpdateHint.StereoProperties);
      });
    }

    /// <summary>Clears the stereo properties' source; false when they had none.</summary>
    internal static bool ClearStereoMapSource(CIMMapStereoProperties properties)
    {
      if (!HasStereoMapSource(properties))
        return false;
      properties.LeftImage = null;
      properties.RightImage = null;
      properties.StereoModelCollection = null;
      return true;
    }

    private void OnActiveMapViewChanged(ActiveMapViewChangedEventArgs e)
    {
      var mapView = DataSourcesRasterModule.MappingInternal?.ActiveMapView;
      StereoMapperSession session = null;
      if (mapView != null && mapView.MapViewingMode == MapViewingMode.MapStereo && !_sessions.TryGetValue(mapView.ViewerID, out session))
      {
        session = new StereoMapperSession(mapView);
        _sessions[mapView.ViewerID] = session;
      }

      ActiveSession = session;
      if (StereoDisplayResControlVM != null && StereoDisplayResControlVM.TryGetTarget(out var resolutionControl))
        resolutionControl.OnActiveSessionChanged(session);
    }
  }
}
