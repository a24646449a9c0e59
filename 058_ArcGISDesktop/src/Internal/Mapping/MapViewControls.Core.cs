using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping.Controls.RangeSlider;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// The map view's time, range and floor filter settings (what its sliders show), the layer
  /// ranges it applies, and how it follows the program's events.
  /// </summary>
  public partial class MapViewControls
  {
    public event PropertyChangedEventHandler PropertyChanged;

    protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    #region Slider settings

    /// <summary>The view's time slider settings (null when the view has none).</summary>
    public CIMSliderSettings TimeSliderSettings
    {
      get => _timeSliderSettings;
      set => SetSliderSettings(ref _timeSliderSettings, value);
    }

    /// <summary>The view's range slider settings (null when the view has none).</summary>
    public CIMSliderSettings RangeSliderSettings
    {
      get => _rangeSliderSettings;
      set => SetSliderSettings(ref _rangeSliderSettings, value);
    }

    /// <summary>The view's floor filter settings (null when the view has none).</summary>
    public CIMFloorFilterSettings FloorFilterSettings
    {
      get => _floorFilterSettings;
      set => SetSliderSettings(ref _floorFilterSettings, value);
    }

    private void SetSliderSettings<T>(ref T field, T value, [CallerMemberName] string propertyName = "") where T : CIMObject
    {
      if (ReferenceEquals(field, value))
        return;
      if (field != null)
        field.PropertyChanged -= SliderSettings_PropertyChanged;
      field = value;
      if (field != null)
        field.PropertyChanged += SliderSettings_PropertyChanged;
      NotifyPropertyChanged(propertyName);
    }

    /// <summary>A setting of a slider changed: the view's listeners are told which slider's.</summary>
    private void SliderSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (ReferenceEquals(sender, _timeSliderSettings))
        NotifyPropertyChanged(nameof(TimeSliderSettings));
      else if (ReferenceEquals(sender, _rangeSliderSettings))
        NotifyPropertyChanged(nameof(RangeSliderSettings));
      else if (ReferenceEquals(sender, _floorFilterSettings))
        NotifyPropertyChanged(nameof(FloorFilterSettings));
    }

    #endregion

    #region Ranges and time

    /// <summary>The view's layer ranges, one for each layer range of its map.</summary>
    public List<FieldRangeInfo> FieldRangeInfos => _fieldRangeInfos;

    /// <summary>The range the view shows: the current range of its active layer range (null: none).</summary>
    public CIMRange CurrentRange => ActiveLayerRange?.CurrentRange;

    /// <summary>How the current range selects values.</summary>
    public RangeRelation CurrentRangeRelation => ActiveLayerRange?.CurrentRangeRelation ?? RangeRelation.Intersects;

    /// <summary>Whether the current range leaves its values out rather than showing them.</summary>
    public bool IsCurrentRangeExclusion => ActiveLayerRange?.IsExclusion ?? false;

    private CIMLayerRange ActiveLayerRange => _fieldRangeInfos?.FirstOrDefault(info => info.IsActiveRange)?.LayerRange;

    /// <summary>Takes the layer ranges of a stored view (their current ranges make them active).</summary>
    internal void InitializeRanges(CIMLayerRange[] layerRanges)
    {
      _fieldRangeInfos = new List<FieldRangeInfo>();
      if (layerRanges != null)
      {
        foreach (var layerRange in layerRanges.Where(r => r != null))
        {
          _fieldRangeInfos.Add(new FieldRangeInfo
          {
            LayerRange = layerRange,
            IsActiveRange = layerRange.CurrentRange != null,
          });
        }
      }
      NotifyPropertyChanged(nameof(FieldRangeInfos));
    }

    /// <summary>The view's time is the one the map's time unit and reference give (its offsets kept in the map's time reference).</summary>
    private void AdjustTimeDisplayOffsets()
    {
      if (_timeDisplay == null)
        return;
      var timeReference = _mapView.Map?.TimeReference;
      if (timeReference == null)
        return;
      if (_timeDisplay.FullTimeExtent != null && _timeDisplay.FullTimeExtent.TimeReference == null)
        _timeDisplay.FullTimeExtent.TimeReference = timeReference;
    }

    #endregion

    #region Layer events

    /// <summary>Layers were added to a map: a simulation layer of the view's map can become active.</summary>
    internal void OnLayersAdded(LayerEventsArgs args)
    {
      if (args?.Layers.FirstOrDefault()?.Map != _mapView.Map)
        return;
      HasFloodSimulation = _mapView.Map?.GetLayersAsFlattenedList().Any(l => l is SimulationLayer) ?? false;
      UpdateActiveSimulationLayer();
    }

    /// <summary>Layers were removed from a map: the view's active simulation layer and ranges of those layers go.</summary>
    internal void OnLayersRemoved(LayerEventsArgs args)
    {
      if (args == null)
        return;
      var removedURIs = new HashSet<string>(args.Layers.Select(l => l.URI));
      if (_fieldRangeInfos.RemoveAll(info => removedURIs.Contains(info.LayerURI)) > 0)
        NotifyPropertyChanged(nameof(FieldRangeInfos));
      if (_activeSimulationLayer != null && removedURIs.Contains(_activeSimulationLayer.URI))
      {
        if (SimPlaying)
          PauseSimulation();
        ActiveSimulationLayer = null;
      }
      HasFloodSimulation = _mapView.Map?.GetLayersAsFlattenedList().Any(l => l is SimulationLayer) ?? false;
      UpdateActiveSimulationLayer();
    }

    /// <summary>Layer properties changed: a change of visibility can make another simulation layer the active one.</summary>
    internal void OnLayerPropertiesChanged(MapMemberPropertiesChangedEventArgs args)
    {
      if (args == null || !args.MapMembers.Any(m => m is SimulationLayer && (m as Layer)?.Map == _mapView.Map))
        return;
      UpdateActiveSimulationLayer();
    }

    #endregion

    #region Program events

    /// <summary>Another view became active: a simulation playing here pauses and keeps its position.</summary>
    private void OnActiveMapViewChanged(ActiveMapViewChangedEventArgs args)
    {
      if (args?.OutgoingView?.MapViewInternal != _mapView)
        return;
      if (SimPlaying)
      {
        PauseSimulation();
        StoreSimPlayPosition();
      }
    }

    /// <summary>The view's drawing was paused: a simulation playing here pauses with it.</summary>
    private void OnPauseDrawingChanged(PauseDrawingChangedEventArgs args)
    {
      if (args?.MapView?.MapViewInternal != _mapView)
        return;
      if (args.IsDrawingPaused && SimPlaying)
        PauseSimulation();
    }

    /// <summary>The project closes: the simulations' caches that the project made go.</summary>
    private Task OnProjectClosing(ProjectClosingEventArgs args)
    {
      if (args == null || !args.Cancel)
        OnClosing(true);
      return Task.CompletedTask;
    }

    /// <summary>The default number of cache slices of simulations changed: the active simulation is made again with it.</summary>
    private void OnSimulationDefaultNumberOfCacheSlicesChanged(EventArgs args)
    {
      if (ActiveSimulationLayer != null)
        RegenerateSimulation(false, true);
    }

    /// <summary>The view's camera changed: the simulation area follows it while it is not being edited.</summary>
    private void OnMapViewCameraChanged(MapViewCameraChangedEventArgs args)
    {
      if (args?.MapView?.MapViewInternal != _mapView)
        return;
      if (_editingSimAreaForLayer == null && _simAreaPolygon != null)
        _invokerAdjustSimAreaPolygon.Invoke(() => SetSimAreaPolygon(null));
    }

    #endregion
  }

  /// <summary>Raised when the default number of cache slices of simulations changes.</summary>
  public sealed class SimulationDefaultNumberOfCacheSlicesChangedEvent : ArcGIS.Core.Events.CompositePresentationEvent<EventArgs>
  {
    public static ArcGIS.Core.Events.SubscriptionToken Subscribe(Action<EventArgs> action, bool keepSubscriberAlive = false)
    {
      return FrameworkApplication.EventAggregator.GetEvent<SimulationDefaultNumberOfCacheSlicesChangedEvent>().Register(action, keepSubscriberAlive);
    }

    public static void Unsubscribe(Action<EventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<SimulationDefaultNumberOfCacheSlicesChangedEvent>().Unregister(action);
    }

    internal static void Publish(EventArgs args)
    {
      FrameworkApplication.EventAggregator.GetEvent<SimulationDefaultNumberOfCacheSlicesChangedEvent>().Broadcast(args);
    }
  }
}
