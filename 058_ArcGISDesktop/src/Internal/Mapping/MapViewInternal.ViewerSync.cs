/*
 * Relays the native viewer's callbacks into the map view. Identify and measurement notices fire
 * stored callbacks, which are skipped when null. Time updates go to the view's own handler, and
 * simulation playback and cache changes pass on to Controls.
 */
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>The map view's side of the native viewer's callbacks.</summary>
  public partial class MapViewInternal
  {
    void IMapViewerSync.OnIdentifyComplete() => _identifyCompleteCallback?.Invoke();

    void IMapViewerSync.OnMeasurementsUpdated() => _measurementUpdatedCallback?.Invoke();

    /// <summary>
    /// Only the latest id is kept; each change overwrites the previous one.
    /// </summary>
    void IMapViewerSync.OnQuerySessionIDChanged(int querySessionID) => _querySessionID = querySessionID;

    void IMapViewerSync.OnUpdateManagedTime(double startTime, double endTime, bool hasStartTime, bool hasEndTime) =>
      OnUpdateManagedTime(startTime, endTime, hasStartTime, hasEndTime);

    void IMapViewerSync.OnSimulationPositionChanged(int layerId, float currentPlaybackPosition) =>
      Controls.OnSimulationPositionChanged(layerId, currentPlaybackPosition);

    void IMapViewerSync.OnSimulationCacheChanged(int layerId, float[] savedFrames) =>
      Controls.OnSimulationCacheChanged(layerId, savedFrames);
  }
}
