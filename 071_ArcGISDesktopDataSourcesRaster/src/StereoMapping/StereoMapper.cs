using System;
using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping.Events;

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
