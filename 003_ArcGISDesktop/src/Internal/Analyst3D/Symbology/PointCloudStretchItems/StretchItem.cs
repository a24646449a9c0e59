/*
 * View model for point cloud stretch settings: a color ramp, a value range (MinValue, MaxValue)
 * and a matching percent range (MinPercent, MaxPercent). All queries and renderer updates go
 * through the owning PointCloudStretchSymbolizerViewModel. UpdateMinMax and SetMinMax turn a value
 * range into percents via QueryPercentMinMax, while UpdatePercentMinMax turns percents into values
 * via QueryMinMax, and each can then call UpdateSymbolizer. CanEditStats stays false while a query
 * runs. Failures are traced and reported through the owner's dock pane error properties instead of
 * being rethrown.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Analyst3D.LocalResources;
using PointCloudLayerRendererRes = ArcGIS.Desktop.Internal.Mapping.LocalResources.PointCloudLayerRendererRes;
using System.Diagnostics;

namespace ArcGIS.Desktop.Internal.Analyst3D.Symbology.PointCloudStretchItems
{
  internal class StretchItem : ViewModelBase
  {
    #region Private Members

    /// <summary>
    /// Stored by the constructor without a check; most members dereference it directly, so it must
    /// not be null.
    /// </summary>
    private PointCloudStretchSymbolizerViewModel _stretchSymbolizerViewModel;
    private RelayCommand _updateSymbolizerCmd;
    private RelayCommand _updateValuesLabelsFromCustomStatsCmd;
    private ColorRampItem _currentColorRamp = null;
    /// <summary>
    /// Category names come from resource strings, so their displayed text depends on the current
    /// localization.
    /// </summary>
    private ObservableCollection<string> _rampCategories = new ObservableCollection<string>() { SurfaceLayerRendererRes.ColorRampAnalytical,
                                                  SurfaceLayerRendererRes.ColorRampSequential, SurfaceLayerRendererRes.ColorRampMultihue,
                                                  SurfaceLayerRendererRes.ColorRampQualitative, SurfaceLayerRendererRes.ColorRampDiverging };

    private bool _enableStretch = true;
    private double _minValue = 0;
    private double _maxValue = 1;
    /// <summary>
    /// The initial percents 10 and 90 lie inside the default percent range of 0 to 100.
    /// </summary>
    private int _minPercent = 10;
    private int _maxPercent = 90;
    private int _percentRangeMin = 0;
    private int _percentRangeMax = 100;

    private bool _canEditStats = true;
    private bool _hasStats = false;
    /// <summary>
    /// Raised by every UpdateMinMax call, so only the latest call applies its result. For example,
    /// two quick edits start calls 1 and 2; when call 1 resumes, the counter reads 2 and call 1
    /// returns without touching the percents.
    /// </summary>
    private int _minMaxQueryVersion = 0;

    #endregion

    #region Constructor

    public StretchItem(PointCloudStretchSymbolizerViewModel stretchSymbolizerViewModel)
    {
      _stretchSymbolizerViewModel = stretchSymbolizerViewModel;
      // These flags are set by the MinPercent and MaxPercent setters and cleared only after
      // UpdatePercentMinMax has updated the renderer.
      MinPercentChanged = false;
      MaxPercentChanged = false;

      _updateSymbolizerCmd = new RelayCommand(() => UpdateSymbolizer(), () => CanUpdateSymbolizer(), true, true);
      _updateValuesLabelsFromCustomStatsCmd = new RelayCommand(() => UpdateValuesLabelsFromCustomStats(), () => CanUpdateValuesLabelsFromCustomStats(), true, true);
    }
    #endregion

    #region Properties

    public ColorRampItem CurrentColorRamp
    {
      get { return _currentColorRamp; }
      set
      {
        // The renderer is refreshed only when the ramp actually changed and the owner is
        // initialized; the task is started but not awaited.
        if (SetProperty(ref _currentColorRamp, value, () => CurrentColorRamp))
        {
          if (_stretchSymbolizerViewModel.ViewModelInitialized)
          {
            Task updateSymbolizer = _stretchSymbolizerViewModel.UpdateSymbolizer();
          }
        }
      }
    }

    public ObservableCollection<string> ColorRampCategories
    {
      get { return _rampCategories; }
      set
      {
        SetProperty(ref _rampCategories, value, () => ColorRampCategories);
      }
    }

    public bool EnableStretch
    {
      get { return _enableStretch; }
      set
      {
        SetProperty(ref _enableStretch, value, () => EnableStretch);
      }
    }

    public double MinValue
    {
      get { return _minValue; }
      set
      {
        SetProperty(ref _minValue, value, () => MinValue);
        // Every assignment starts an unawaited UpdateMinMax, even when the value is unchanged; the
        // renderer is updated only if the owner is already initialized.
        Task updateMinMax = UpdateMinMax(_stretchSymbolizerViewModel.ViewModelInitialized);
      }
    }

    public double MaxValue
    {
      get { return _maxValue; }
      set
      {
        SetProperty(ref _maxValue, value, () => MaxValue);
        Task updateMinMax = UpdateMinMax(_stretchSymbolizerViewModel.ViewModelInitialized);
      }
    }

    public int PercentRangeMin
    {
      get { return _percentRangeMin; }
      set
      {
        SetProperty(ref _percentRangeMin, value, () => PercentRangeMin);
      }
    }
    public int PercentRangeMax
    {
      get { return _percentRangeMax; }
      set
      {
        SetProperty(ref _percentRangeMax, value, () => PercentRangeMax);
      }
    }
    public int MinPercent
    {
      get { return _minPercent; }
      set
      {
        // The manual comparison sets MinPercentChanged only on a real change; no value query runs
        // here, so UpdatePercentMinMax must be called to apply the new percent.
        if (_minPercent != value)
        {
          _minPercent = value;
          NotifyPropertyChanged(() => MinPercent);
          MinPercentChanged = true;
        }
      }
    }
    public int MaxPercent
    {
      get { return _maxPercent; }
      set
      {
        if (_maxPercent != value)
        {
          _maxPercent = value;
          NotifyPropertyChanged(() => MaxPercent);
          MaxPercentChanged = true;
        }
      }
    }

    public bool MinPercentChanged { get; set; }
    public bool MaxPercentChanged { get; set; }

    public bool CanEditStats
    {
      get { return _canEditStats; }
      set { SetProperty(ref _canEditStats, value, () => CanEditStats); }
    }

    public bool HasStats
    {
      get { return _hasStats; }
      set { SetProperty(ref _hasStats, value, () => HasStats); }
    }

    #endregion

    #region Commands

    /// <summary>
    /// Derives the percents from the current value range. Stats editing is turned off while the
    /// query runs and is restored in finally by the latest call, even on failure. Errors are logged
    /// and shown on the dock pane, not rethrown.
    /// </summary>
    public async Task UpdateMinMax(bool updateRenderer)
    {
      int version = ++_minMaxQueryVersion;
      try
      {
        CanEditStats = false;
        Tuple<int, int> percentile = await _stretchSymbolizerViewModel.QueryPercentMinMax(_minValue, _maxValue);

        // A newer call has started in the meantime, so this stale result is dropped; finally then
        // leaves CanEditStats to the newer call.
        if (version != _minMaxQueryVersion)
          return;

        // The fields are written directly so the percent setters do not raise the changed flags
        // for values derived from the data.
        _minPercent = percentile.Item1;
        NotifyPropertyChanged(() => MinPercent);

        _maxPercent = percentile.Item2;
        NotifyPropertyChanged(() => MaxPercent);

        if (updateRenderer)
          await _stretchSymbolizerViewModel.UpdateSymbolizer();

      }
      catch (Exception ex)
      {
        System.Diagnostics.Trace.WriteLine("--- Symbology dock pane : begin ---");
        System.Diagnostics.Trace.WriteLine(ex.Message);
        System.Diagnostics.Trace.WriteLine("--- Symbology dock pane : end ---");
        if (_stretchSymbolizerViewModel != null)
        {
          _stretchSymbolizerViewModel.DockPaneErrorState = true;
          _stretchSymbolizerViewModel.DockPaneErrorInfo = SurfaceLayerRendererRes.ErrorLoadStatsFromLayer;
        }
      }
      finally
      {
        // Only the latest call turns editing back on, so a stale call finishing early cannot
        // re-enable it while a newer query still runs.
        if (version == _minMaxQueryVersion)
          CanEditStats = true;
      }
    }

    /// <summary>
    /// Writes the value fields directly, because the MinValue and MaxValue setters would each start
    /// a separate UpdateMinMax; this method does not use the version counter.
    /// </summary>
    public async Task SetMinMax(bool updateRenderer, double minValue, double maxValue)
    {

      try
      {
        CanEditStats = false;

        _minValue = minValue;
        NotifyPropertyChanged(() => MinValue);

        _maxValue = maxValue;
        NotifyPropertyChanged(() => MaxValue);

        Tuple<int, int> percentile = await _stretchSymbolizerViewModel.QueryPercentMinMax(minValue, maxValue);

        _minPercent = percentile.Item1;
        NotifyPropertyChanged(() => MinPercent);

        _maxPercent = percentile.Item2;
        NotifyPropertyChanged(() => MaxPercent);

        if (updateRenderer)
          await _stretchSymbolizerViewModel.UpdateSymbolizer();
      }
      catch (Exception ex)
      {
        System.Diagnostics.Trace.WriteLine("--- Symbology dock pane : begin ---");
        System.Diagnostics.Trace.WriteLine(ex.Message);
        System.Diagnostics.Trace.WriteLine("--- Symbology dock pane : end ---");
        if (_stretchSymbolizerViewModel != null)
        {
          _stretchSymbolizerViewModel.DockPaneErrorState = true;
          _stretchSymbolizerViewModel.DockPaneErrorInfo = SurfaceLayerRendererRes.ErrorLoadStatsFromLayer;
        }
      }
      finally
      {
        CanEditStats = true;
      }
    }

    /// <summary>
    /// Turns the current percents into values, the reverse of UpdateMinMax.
    /// </summary>
    public async Task UpdatePercentMinMax(bool updateRenderer)
    {
      try
      {
        CanEditStats = false;

        Tuple<double, double> minMax = await _stretchSymbolizerViewModel.QueryMinMax(_minPercent, _maxPercent);

        _minValue = minMax.Item1;
        NotifyPropertyChanged(() => MinValue);

        _maxValue = minMax.Item2;
        NotifyPropertyChanged(() => MaxValue);

        if (updateRenderer)
        {
          await _stretchSymbolizerViewModel.UpdateSymbolizer();

          // The flags are cleared only after a renderer update succeeds; if updateRenderer is
          // false or UpdateSymbolizer throws, they stay set.
          MinPercentChanged = false;
          MaxPercentChanged = false;
        }
      }
      catch (Exception ex)
      {
        System.Diagnostics.Trace.WriteLine("--- Symbology dock pane : begin ---");
        System.Diagnostics.Trace.WriteLine(ex.Message);
        System.Diagnostics.Trace.WriteLine("--- Symbology dock pane : end ---");
        if (_stretchSymbolizerViewModel != null)
        {
          _stretchSymbolizerViewModel.DockPaneErrorState = true;
          _stretchSymbolizerViewModel.DockPaneErrorInfo = SurfaceLayerRendererRes.ErrorLoadStatsFromLayer;
        }
      }
      finally
      {
        CanEditStats = true;
      }
    }

    public ICommand UpdateValuesLabelsFromCustomStatsCmd
    {
      get { return _updateValuesLabelsFromCustomStatsCmd; }
    }

    /// <summary>
    /// The command is enabled only once the owner is initialized.
    /// </summary>
    private bool CanUpdateValuesLabelsFromCustomStats()
    {
      if (!_stretchSymbolizerViewModel.ViewModelInitialized)
        return false;

      return true;
    }

    internal async Task UpdateValuesLabelsFromCustomStats()
    {
      try
      {
        if (!_stretchSymbolizerViewModel.ViewModelInitialized)
        {
          await System.Threading.Tasks.Task.FromResult(0);
          return;
        }
      }
      catch (Exception ex)
      {
        System.Diagnostics.Trace.WriteLine("--- Symbology dock pane : begin ---");
        System.Diagnostics.Trace.WriteLine(ex.Message);
        System.Diagnostics.Trace.WriteLine("--- Symbology dock pane : end ---");
        _stretchSymbolizerViewModel.DockPaneErrorState = true;
        _stretchSymbolizerViewModel.DockPaneErrorInfo = PointCloudLayerRendererRes.ErrorUpdatingRenderer;
      }
    }

    private async Task UpdateValuesLabelsFromCustomStats(CIMLASStretchRenderer stretchRenderer)
    {
      if (stretchRenderer == null)
        return;
    }

    public ICommand UpdateSymbolizerCmd
    {
      get { return _updateSymbolizerCmd; }
    }

    /// <summary>
    /// Runs for UpdateSymbolizerCmd and forwards to the owner.
    /// </summary>
    private async Task UpdateSymbolizer()
    {
      await _stretchSymbolizerViewModel.UpdateSymbolizer();
    }

    /// <summary>
    /// The command's enabled state comes entirely from the owner.
    /// </summary>
    private bool CanUpdateSymbolizer() => _stretchSymbolizerViewModel.CanUpdateSymbolizer();

    #endregion

  }
}
