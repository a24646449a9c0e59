using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// The view's simulations: the simulation layer that plays in the view, its play position,
  /// frame rate and saved frames, and the play, pause and regenerate requests the engine's map
  /// viewer takes. Play positions are hours of simulated time.
  /// </summary>
  public partial class MapViewControls
  {
    #region Active simulation layer

    /// <summary>The simulation layer that plays in the view (null: none).</summary>
    public Layer ActiveSimulationLayer
    {
      get => _activeSimulationLayer;
      set
      {
        if (_activeSimulationLayer == value)
          return;
        _activeSimulationLayer = value;
        NotifyPropertyChanged();
        NotifyPropertyChanged(nameof(HasActiveSimulationLayer));
      }
    }

    /// <summary>Whether a simulation layer plays in the view.</summary>
    public bool HasActiveSimulationLayer => _activeSimulationLayer != null;

    /// <summary>The engine's id of the active simulation layer (-1: none).</summary>
    public int ActiveSimulationLayerId => _activeSimulationLayer == null ? -1 : ((IInternalMapMember)_activeSimulationLayer).ID;

    /// <summary>Whether the view's map has a flood simulation layer.</summary>
    public bool HasFloodSimulation
    {
      get => _hasFloodSimulation;
      set
      {
        if (_hasFloodSimulation == value)
          return;
        _hasFloodSimulation = value;
        NotifyPropertyChanged();
      }
    }

    /// <summary>Takes the first visible simulation layer of the view's map as the active one again.</summary>
    private void UpdateActiveSimulationLayer()
    {
      if (_mapView.Map == null)
        return;
      OnMapViewActiveMapChanged(_mapView, new MapViewEventArgs(_mapView.ToMapView()));
    }

    #endregion

    #region Playing

    /// <summary>Whether the active simulation plays.</summary>
    public bool SimPlaying
    {
      get => _simPlaying;
      set
      {
        if (_simPlaying == value)
          return;
        _simPlaying = value;
        NotifyPropertyChanged();
      }
    }

    /// <summary>The simulated time the active simulation shows; setting it moves the simulation there.</summary>
    public TimeSpan SimPlayPosition
    {
      get => _simPlayPosition;
      set
      {
        _simPlayPosition = value;
        NotifyPropertyChanged();
        if (CanSetSimPlayPosition && !_blockSimPlayPositionUpdates)
          GoToSimulationTime((float)value.TotalHours);
      }
    }

    /// <summary>The simulated time the active simulation lasts.</summary>
    public TimeSpan SimPlayDuration
    {
      get => _simPlayDuration;
      set
      {
        _simPlayDuration = value;
        NotifyPropertyChanged();
      }
    }

    /// <summary>The frames a second the active simulation plays at.</summary>
    public int ActiveFrameRate
    {
      get => _activeFrameRate;
      set
      {
        _activeFrameRate = Math.Max(1, value);
        NotifyPropertyChanged();
        UpdateSimStepSize();
      }
    }

    /// <summary>The simulated time one frame moves.</summary>
    public TimeSpan SimStepSize => _simStepSize;

    /// <summary>Plays the active simulation (with <paramref name="waitForDrawing"/> once the view has drawn).</summary>
    public Task PlaySimulation(bool waitForDrawing) => PlaySimulationCore(waitForDrawing);

    /// <summary>Pauses the active simulation.</summary>
    public void PauseSimulation()
    {
      int id = ActiveSimulationLayerId;
      if (id >= 0)
        MapViewer?.PauseSimulation(id);
      SimPlaying = false;
    }

    /// <summary>Moves the active simulation to a simulated time (hours).</summary>
    public void GoToSimulationTime(float hours)
    {
      int id = ActiveSimulationLayerId;
      var mapViewer = MapViewer;
      if (id < 0 || mapViewer == null)
        return;
      _simGoToTime = hours;
      mapViewer.GoToSimulationTime(id, hours);
    }

    /// <summary>Ignores the viewer's play position reports for a moment (after a pause, while the viewer settles).</summary>
    private void BlockSimPlayPositionUpdates()
    {
      _blockSimPlayPositionUpdates = true;
      _invokerBlockSimPlayPositionUpdates.Invoke(() => _blockSimPlayPositionUpdates = false);
    }

    /// <summary>Keeps the active simulation's play position with its layer.</summary>
    public void StoreSimPlayPosition()
    {
      if (_activeSimulationLayer != null)
        MapViewer?.StoreSimPlayPosition(_activeSimulationLayer.URI, _simPlayPosition.TotalHours);
    }

    /// <summary>Takes the play position kept with the active simulation layer.</summary>
    private void LoadSimPlayPosition()
    {
      var mapViewer = MapViewer;
      if (_activeSimulationLayer == null || mapViewer == null)
        return;
      double hours = mapViewer.GetSimPlayPosition(_activeSimulationLayer.URI);
      if (!double.IsNaN(hours) && hours >= 0)
        SimPlayPosition = TimeSpan.FromHours(hours);
    }

    /// <summary>Takes whether rain is overridden for the active simulation layer.</summary>
    private void LoadSimRainOverride()
    {
      var mapViewer = MapViewer;
      _simRainOverride = _activeSimulationLayer != null && mapViewer != null && mapViewer.GetSimRainOverride(_activeSimulationLayer.URI);
      NotifyPropertyChanged(nameof(SimRainOverride));
    }

    /// <summary>Whether the simulation's rain is overridden.</summary>
    public bool SimRainOverride
    {
      get => _simRainOverride;
      set
      {
        _simRainOverride = value;
        if (_activeSimulationLayer != null)
          MapViewer?.StoreSimRainOverride(_activeSimulationLayer.URI, value);
        NotifyPropertyChanged();
      }
    }

    /// <summary>The simulated time one frame moves at the frame rate (the duration over the frames of a minute's play).</summary>
    private void UpdateSimStepSize()
    {
      _simStepSize = _simPlayDuration == TimeSpan.Zero ? TimeSpan.Zero : TimeSpan.FromTicks(_simPlayDuration.Ticks / Math.Max(1, _activeFrameRate * 60));
      NotifyPropertyChanged(nameof(SimStepSize));
    }

    /// <summary>The largest distance the simulation area may span for the layer (its cells at the map's unit).</summary>
    private Task UpdateSimLayerMaxDistance(Layer layer)
    {
      if (layer == null)
        return Task.CompletedTask;
      return QueuedTask.Run(() =>
      {
        var metersPerUnit = _mapView.Map?.SpatialReference?.Unit?.ConversionFactor ?? 1.0;
        _simMaxAllowedDistance = 14336.0 / (metersPerUnit > 0 ? metersPerUnit : 1.0);
      });
    }

    #endregion

    #region Cache and regeneration

    /// <summary>The frames the viewer keeps in the cache of a simulation layer (null: none).</summary>
    private float[] GetSavedFrames(string mapURI, string layerURI, int layerId)
    {
      var mapViewer = MapViewer;
      if (mapViewer == null || layerId < 0)
        return null;
      float[] frames = new float[0];
      try
      {
        mapViewer.GetSimulationCacheFrames(layerId, ref frames);
      }
      catch (Exception)
      {
        return null;
      }
      return frames;
    }

    /// <summary>The number of frames kept in the active simulation's cache.</summary>
    public int GetSimSavedFrameCount() => _savedFrames?.Length ?? 0;

    /// <summary>Clears the cache of a simulation layer (-1: the active one; with <paramref name="removeFiles"/> its files too).</summary>
    public void ClearSimulationCache(int layerId, bool removeFiles = true)
    {
      if (layerId < 0)
        layerId = ActiveSimulationLayerId;
      if (layerId >= 0)
        MapViewer?.ClearSimulationCache(layerId, removeFiles);
      if (layerId == ActiveSimulationLayerId)
        _savedFrames = null;
    }

    /// <summary>
    /// Makes the active simulation again (after its configuration changed); with
    /// <paramref name="configUpdate"/> the updates still arriving are waited for first, with
    /// <paramref name="fromOtherView"/> only this view's simulation is made again; with <paramref name="tools"/>
    /// (the ribbon's command) the simulation's cache is cleared with its files first.
    /// </summary>
    public void RegenerateSimulation(bool configUpdate = false, bool fromOtherView = false, bool tools = false)
    {
      int id = ActiveSimulationLayerId;
      var mapViewer = MapViewer;
      if (id < 0 || mapViewer == null)
        return;
      if (configUpdate && !fromOtherView)
      {
        _simConfigUpdatesInProgress++;
        _ = PerformSimConfigUpdate(id).ContinueWith(t => _simConfigUpdatesInProgress = Math.Max(0, _simConfigUpdatesInProgress - 1));
        return;
      }
      _savedFrames = null;
      if (tools)
        mapViewer.ClearSimulationCache(id, true);
      mapViewer.RegenerateSimulation(id);
    }

    /// <summary>The viewer played the simulation of a layer to a position (hours).</summary>
    internal void OnSimulationPositionChanged(int layerId, float position)
    {
      if (layerId != ActiveSimulationLayerId || _blockSimPlayPositionUpdates)
        return;
      CanSetSimPlayPosition = false;
      try
      {
        SimPlayPosition = TimeSpan.FromHours(position);
      }
      finally
      {
        CanSetSimPlayPosition = true;
      }
      if (_simPlayDuration != TimeSpan.Zero && _simPlayPosition >= _simPlayDuration)
        SimPlaying = false;
    }

    /// <summary>The frames the viewer keeps for a layer's simulation changed.</summary>
    internal void OnSimulationCacheChanged(int layerId, float[] savedFrames)
    {
      if (layerId != ActiveSimulationLayerId)
        return;
      _savedFrames = savedFrames;
      _simCacheOutOfSync = false;
      NotifyPropertyChanged(nameof(GetSimSavedFrameCount));
    }

    #endregion

    #region Simulation area

    /// <summary>The area the active simulation covers, shown while it is being edited (null: the default area).</summary>
    private void SetSimAreaPolygon(Polygon polygon)
    {
      _simAreaPolygon = polygon;
      if (polygon == null)
      {
        _simAreaCenter = default;
        _simAreaWidth = _simAreaHeight = 0;
      }
      else
      {
        var extent = polygon.Extent;
        _simAreaCenter = new ArcGIS.Desktop.Internal.DesktopService.WKSPointZ { X = extent.Center.X, Y = extent.Center.Y, Z = extent.Center.Z };
        _simAreaWidth = Math.Min(extent.Width, _simMaxAllowedDistance);
        _simAreaHeight = Math.Min(extent.Height, _simMaxAllowedDistance);
      }
      NotifyPropertyChanged(nameof(EditingSimArea));
    }

    /// <summary>
    /// Starts editing the simulation area of the layer (its area of interest is shown to be
    /// edited); for the layer whose area is being edited, ends the editing.
    /// </summary>
    public async void EditSimAreaPolygon(Layer layer)
    {
      if (layer == null || layer == _editingSimAreaForLayer)
      {
        _editingSimAreaForLayer = null;
        SetSimAreaPolygon(null);
        return;
      }
      var area = await QueuedTask.Run(() => (layer.GetDefinition() as CIMSimulationLayer)?.AreaOfInterest);
      _editingSimAreaForLayer = layer;
      SetSimAreaPolygon(area);
    }

    /// <summary>
    /// Adds to the view's map a copy of the simulation layer as it is now (its definition, inserted
    /// at its place), which the engine makes a layer of its own.
    /// </summary>
    public void DuplicateSimulationFromCurrent(Layer layer)
    {
      var map = _mapView.Map;
      if (layer == null || map == null)
        return;
      QueuedTask.Run(() =>
      {
        var layerInterop = MappingModule.Current.MapAuthoringService.CreateLayerInterop();
        layerInterop.SetPayload(MappingModule.MakePayloads(new[] { ArcGIS.Core.Internal.CIM.XmlUtil.ToXml(layer.GetDefinition()) })[0]);
        layerInterop.SetInsertionIndex(Math.Max(0, map.Layers.ToList().IndexOf(layer)));
        MappingModule.Current.MapAuthoringService.InsertMapLayers(ArcGIS.Desktop.Core.Project.Current.GetID(), map.URI, new[] { layerInterop });
      });
    }

    /// <summary>Whether the simulation area of a layer is being edited.</summary>
    public bool EditingSimArea => _editingSimAreaForLayer != null;

    #endregion
  }

  /// <summary>The trace of the simulation of the map views (written to the debug output).</summary>
  internal static class SimManager
  {
    internal static void Trace(string message) => Debug.WriteLine(message, "Simulation");
  }
}
