using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.MultidimensionalRaster.Controls
{
  /// <summary>
  /// The display slice control's state: its settings, the layer's dimension information, the slice
  /// shown, the extent the extent panel keeps it in, and the steps that turn a chosen variable, time
  /// or range value into the layer's display and the map view's time and range.
  /// </summary>
  internal partial class CurrentDisplaySliceViewModel
  {
    private readonly object _settings = new ObservableDynamicObject();
    private readonly SemaphoreSlim _updateMdimExtentAndDisplaySliceLock = new SemaphoreSlim(1, 1);
    private readonly Dictionary<string, DimensionValue> _lastDimensionValues = new Dictionary<string, DimensionValue>();
    private readonly string[] _defatulRangeDimensionOptions = new[] { "StdZ" };
    private MultidimensionalInfoHelper2 _mdimInfoHelper;
    private IReadOnlyDictionary<string, string[]> _varToDimsMap;
    private bool _isOutputWithoutVariable;
    private List<(string variable, DimensionValue minExtent, DimensionValue maxExtent)> _dimensionExtents;
    private (string variable, DimensionValue minExtent, DimensionValue maxExtent) _timeExtent;
    private CIMRasterMultidimensionalDisplayDefinition _activeSliceDef;
    private bool _ignorePropChange;
    private bool _ignoreMapRangeChanged;
    private bool _propChangedConnected;
    private bool _disposed;

    public CurrentDisplaySliceViewModel()
    {
      ResetSettings();
      Settings.IsPlayingTime = false;
      Settings.IsPlayingRange = false;
      Settings.IsTimeDirectionForward = true;
      Settings.IsRangeDirectionForward = true;
      Settings.LockVariable = false;
      Settings.LockTime = true;
      Settings.PlayTimeCmd = null;
      Settings.PlayRangeCmd = null;
      Settings.PlayTimeDirectionCmd = null;
      Settings.PlayRangeDirectionCmd = null;
      Settings.StepThruTimeSliceCmd = null;
      Settings.StepThruRangeSliceCmd = null;
      Settings.PlaySlicesStdTimeDesc = string.Empty;
      Settings.PlaySlicesRangeDim = string.Empty;
      Settings.PlaySlicesRangeDimDesc = string.Empty;
      ConnectPropChanged();
      DataSourcesRasterModule.CurrentDisplaySliceChanged += OnCurrentDisplaySliceChanged;
    }

    public dynamic Settings => _settings;

    /// <summary>The extent the display is kept in; when set, the next display update applies it with the slice.</summary>
    public CIMRasterMultidimensionalExtentDefinition MultidimensionalExtent { get; set; }

    /// <summary>True while this control changes the layer's display.</summary>
    public bool UpdatingMultidimDisplay { get; private set; }

    /// <summary>A layer's dimension information has been read.</summary>
    private bool IsValid => _mdimInfoHelper != null && _mdimInfoHelper.IsValid;

    /// <summary>Time playback needs at least two time values and no running range playback.</summary>
    private bool CanPlayTime => !Settings.IsPlayingRange && Settings.TimeValues?.Count > 1;

    public void Dispose()
    {
      if (_disposed)
        return;
      Settings.IsPlayingTime = false;
      Settings.IsPlayingRange = false;
      DisconnectPropChanged();
      DataSourcesRasterModule.CurrentDisplaySliceChanged -= OnCurrentDisplaySliceChanged;
      (Settings as IDisposable)?.Dispose();
      _disposed = true;
    }

    private void ConnectPropChanged()
    {
      if (_propChangedConnected)
        return;
      ((INotifyPropertyChanged)Settings).PropertyChanged += OnPropertyChanged;
      _propChangedConnected = true;
    }

    private void DisconnectPropChanged()
    {
      if (!_propChangedConnected)
        return;
      ((INotifyPropertyChanged)Settings).PropertyChanged -= OnPropertyChanged;
      _propChangedConnected = false;
    }

    private static MapView GetMapView() => MapView.Active;

    /// <summary>The start and end the extent panel gives a dimension; both null when it gives none.</summary>
    private (string variable, DimensionValue minExtent, DimensionValue maxExtent) GetDimensionExtent(string dimensionName)
    {
      int index = _dimensionExtents?.FindIndex(item => string.Equals(item.variable, dimensionName, StringComparison.OrdinalIgnoreCase)) ?? -1;
      return index >= 0 ? _dimensionExtents[index] : (dimensionName, null, null);
    }

    /// <summary>A dimension's values within its extent: all of them when the extent starts with "all" or gives no start.</summary>
    private ReadOnlyCollection<DimensionValue> GetDimensionValuesInExtent(string dimensionName)
    {
      var (_, start, end) = GetDimensionExtent(dimensionName);
      var values = start is null || start.IsAll && end is null
        ? _mdimInfoHelper?.GetDimensionValues(dimensionName, true)
        : _mdimInfoHelper?.GetDimensionValuesInRange(dimensionName, start, end);
      var list = values?.ToList();
      return list is null || list.Count == 0 ? null : list.AsReadOnly();
    }

    #region The extent panel's calls

    public async void OnMultidimensionalRasterSettingsChanged(string[] selectedVariables,
      List<(string, DimensionValue, DimensionValue)> dimensionExtents, CIMRasterMultidimensionalExtentDefinition multidimExtentDef = null)
    {
      if (!IsValid)
        return;
      await _updateMdimExtentAndDisplaySliceLock.WaitAsync();
      try
      {
        DisconnectPropChanged();
        if (multidimExtentDef != null)
          MultidimensionalExtent = multidimExtentDef;
        _dimensionExtents = dimensionExtents?.Select(item => (variable: item.Item1, minExtent: item.Item2, maxExtent: item.Item3)).ToList();
        _timeExtent = GetDimensionExtent("StdTime");
        SetUISettings(selectedVariables);
        ConnectPropChanged();
        await UpdateMdimDisplayDefAsync(updateTimeDimension: true);
      }
      catch (Exception ex)
      {
        DataSourcesRasterUtils.ProcessException("CurrentDisplaySliceViewModel", "OnMultidimensionalRasterSettingsChanged", ex);
      }
      finally
      {
        ConnectPropChanged();
        _updateMdimExtentAndDisplaySliceLock.Release();
      }
    }

    /// <summary>
    /// The extent panel changed one setting; the lists follow it, and a chosen value that no longer
    /// fits is replaced, which updates the display through the settings' change handler.
    /// </summary>
    public void OnMultidimensionalExtentPropertyChanged(string propertyName, object value)
    {
      if (!IsValid)
        return;
      try
      {
        switch (propertyName)
        {
          case "Variables":
            var variables = value as string[];
            Settings.Variables = variables?.ToList().AsReadOnly();
            if (variables != null && !variables.Contains((string)Settings.SelectedVariable))
              Settings.SelectedVariable = variables.FirstOrDefault();
            break;
          case "HasRangeDimension":
            if (value is bool hasRange && !hasRange)
            {
              Settings.HasRangeDimension = false;
              Settings.RangeDimensionValues = null;
              Settings.SelectedZ = null;
            }
            else
              UpdateRangeDimensionSettings();
            break;
          case "TimeValues":
            SetDimensionExtent("StdTime", value);
            _timeExtent = GetDimensionExtent("StdTime");
            SetTimeSettings(Settings.SelectedVariable, null);
            break;
          case "RangeDimensionValues":
            SetDimensionExtent(Settings.SelectedRangeDimension, value);
            SetRangeDimensionValues(Settings.SelectedVariable, Settings.SelectedRangeDimension, false, null);
            break;
        }
      }
      catch (Exception ex)
      {
        DataSourcesRasterUtils.ProcessException("CurrentDisplaySliceViewModel", "OnMultidimensionalExtentPropertyChanged", ex);
      }
    }

    private void SetDimensionExtent(string dimensionName, object value)
    {
      if (string.IsNullOrEmpty(dimensionName) || value is not ValueTuple<DimensionValue, DimensionValue> extent)
        return;
      _dimensionExtents ??= new List<(string variable, DimensionValue minExtent, DimensionValue maxExtent)>();
      _dimensionExtents.RemoveAll(item => string.Equals(item.variable, dimensionName, StringComparison.OrdinalIgnoreCase));
      _dimensionExtents.Add((dimensionName, extent.Item1, extent.Item2));
    }

    #endregion

    #region Settings

    /// <summary>
    /// The selected variable's time values within the time extent; the slice's time is chosen when it
    /// is among them, else the last time chosen, else the first.
    /// </summary>
    private void SetTimeSettings(string selectedVariable, CIMRasterMultidimensionalDisplayDefinition activeSliceDef)
    {
      var dims = selectedVariable is null ? null : _mdimInfoHelper?.GetSupportedDimensionNames(selectedVariable);
      var timeValues = dims?.Contains("StdTime", StringComparer.OrdinalIgnoreCase) == true ? GetDimensionValuesInExtent("StdTime") : null;
      Settings.TimeValues = timeValues;
      Settings.LockTime = timeValues == null;
      if (timeValues == null)
      {
        Settings.SelectedTime = null;
        return;
      }

      DimensionValue selected = null;
      var sliceTime = activeSliceDef?.TimeValue;
      if (sliceTime != null)
        selected = timeValues.FirstOrDefault(v => v.MinDbl == sliceTime.StartTime.ToOADate());
      if (selected == null && _lastDimensionValues.TryGetValue("StdTime", out var last) && timeValues.Contains(last))
        selected = last;
      Settings.SelectedTime = selected ?? timeValues.First();
    }

    /// <summary>
    /// The range dimension shown: none when the variable has none; else the slice's, the one chosen
    /// before, the layer's default range dimension, or the first offered, in that order.
    /// </summary>
    private string GetRangeDimensionName(string selectedVariable, bool hasRangeDimension, dynamic rangeDimensions,
      CIMRasterMultidimensionalDisplayDefinition activeSliceDef)
    {
      if (!hasRangeDimension)
        return string.Empty;
      var names = ((IEnumerable<string>)rangeDimensions)?.ToArray() ?? Array.Empty<string>();
      var candidates = new[]
      {
        activeSliceDef?.RangeDimensionName, (string)Settings.SelectedRangeDimension,
        _mdimInfoHelper.GetPropertyValue<string>(selectedVariable, "RangeDimensionName")
      };
      return candidates.FirstOrDefault(name => !string.IsNullOrEmpty(name) && names.Contains(name)) ?? names.FirstOrDefault() ?? string.Empty;
    }

    /// <summary>
    /// The values of the range dimension within its extent; the slice's value is chosen when it is
    /// among them, else (unless the range dimension is newly configured) the last value chosen for
    /// this dimension, else the first.
    /// </summary>
    private void SetRangeDimensionValues(string selectedVariable, string rangeDimensionName, bool isConfigured,
      CIMRasterMultidimensionalDisplayDefinition activeSliceDef)
    {
      Settings.SelectedRangeDimension = rangeDimensionName ?? string.Empty;
      var values = (bool)Settings.HasRangeDimension && !string.IsNullOrEmpty(rangeDimensionName)
        ? GetDimensionValuesInExtent(rangeDimensionName) : null;
      Settings.RangeDimensionValues = values;
      if (values == null)
      {
        Settings.SelectedZ = null;
        return;
      }

      DimensionValue selected = null;
      var sliceValue = activeSliceDef?.RangeDimensionName == rangeDimensionName ? activeSliceDef?.RangeDimensionValue : null;
      if (sliceValue != null)
        selected = values.FirstOrDefault(v => v.MinDbl == sliceValue.Min && v.MaxDbl == sliceValue.Max);
      if (selected == null && !isConfigured && _lastDimensionValues.TryGetValue(rangeDimensionName, out var last) && values.Contains(last))
        selected = last;
      Settings.SelectedZ = selected ?? values.First();
    }

    /// <summary>The given value of a dimension when the dimension has it, else the dimension's first value.</summary>
    private CIMRange GetRangeDimensionValue(string selectedVariable, string dimensionName, CIMRange currentValue)
    {
      var values = _mdimInfoHelper?.GetDimensionValues(dimensionName, true)?.ToList();
      if (values == null || values.Count == 0)
        return currentValue;
      if (currentValue != null && values.Any(v => v.MinDbl == currentValue.Min && v.MaxDbl == currentValue.Max))
        return currentValue;
      return new CIMRange { Min = values[0].MinDbl, Max = values[0].MaxDbl };
    }

    /// <summary>A new variable: its time values. Writes made here are not handled as the user's choices.</summary>
    private void UpdateTimeDimensionValues() => WithoutPropChange(() => SetTimeSettings(Settings.SelectedVariable, null));

    /// <summary>A new variable: its range dimensions and values.</summary>
    private void UpdateRangeDimensionSettings() => WithoutPropChange(() => SetRangeDimensionSettings(Settings.SelectedVariable));

    /// <summary>A new range dimension: its values.</summary>
    private void UpdateRangeDimensionValues() => WithoutPropChange(() =>
      SetRangeDimensionValues(Settings.SelectedVariable, Settings.SelectedRangeDimension, false, null));

    private void WithoutPropChange(Action action)
    {
      var ignore = _ignorePropChange;
      _ignorePropChange = true;
      try
      {
        action();
      }
      finally
      {
        _ignorePropChange = ignore;
      }
    }

    #endregion

    #region Display

    /// <summary>The display definition the settings describe: the variable, the time and the range value, with the hidden dimensions' values kept.</summary>
    private CIMRasterMultidimensionalDisplayDefinition CreateDisplayDefinition()
    {
      var displayDef = new CIMRasterMultidimensionalDisplayDefinition
      {
        VariableName = _isOutputWithoutVariable ? "*" : (string)Settings.SelectedVariable,
        HasRangeDimension = (bool)Settings.HasRangeDimension,
        AdditionalDimensionValues = _activeSliceDef?.AdditionalDimensionValues
      };
      if (Settings.SelectedTime is DimensionValue time && !time.IsAll)
        displayDef.TimeValue = new TimeExtent
        {
          StartTime = DateTime.FromOADate(time.MinDbl), StartTimeSpecified = true,
          EndTime = DateTime.FromOADate(time.MaxDbl), EndTimeSpecified = true
        };
      if (displayDef.HasRangeDimension && Settings.SelectedZ is DimensionValue z)
      {
        displayDef.RangeDimensionName = Settings.SelectedRangeDimension;
        displayDef.RangeDimensionValue = new CIMRange { Min = z.MinDbl, Max = z.MaxDbl };
      }
      return displayDef;
    }

    /// <summary>
    /// Shows the chosen slice on the layer; an extent the extent panel set goes with it. A new
    /// variable (updateTimeDimension) is a change of the active variable.
    /// </summary>
    private async Task UpdateMdimDisplayDefAsync(bool updateTimeDimension)
    {
      var layer = DataSourcesRasterModule.MapTOC_MostRecentlySelectedRasterLayer;
      if (layer == null || !IsValid)
        return;
      var displayDef = CreateDisplayDefinition();
      try
      {
        UpdatingMultidimDisplay = true;
        var extentDef = MultidimensionalExtent;
        MultidimensionalExtent = null;
        if (extentDef != null)
          await layer.UpdateMultidimensionalExtentAndDisplayAsync(extentDef, displayDef, updateTimeDimension);
        else
          await layer.UpdateMultidimensionalDisplayAsync(displayDef, updateTimeDimension, true);
        _activeSliceDef = displayDef;
      }
      finally
      {
        UpdatingMultidimDisplay = false;
      }
    }

    /// <summary>The map view's range follows the chosen range dimension.</summary>
    private Task SetMapActiveRangeAsync(MapView mapView, string rangeDimensionName)
    {
      if (mapView != null && !string.IsNullOrEmpty(rangeDimensionName))
        mapView.ActiveRangeName = rangeDimensionName;
      return Task.CompletedTask;
    }

    /// <summary>
    /// A view that shows time or a range shows the chosen time or range value; the range is set
    /// with the map range flag up, as range playback does.
    /// </summary>
    private Task RefresMapViewTimeAndRange(MapView mapView, string propertyName)
    {
      if (mapView == null)
        return Task.CompletedTask;
      if ((propertyName == "SelectedTime" || propertyName == "SelectedVariable") && mapView.Time != null
        && Settings.SelectedTime is DimensionValue time && !time.IsAll)
        mapView.Time = new TimeRange(DateTime.FromOADate(time.MinDbl), DateTime.FromOADate(time.MaxDbl));
      if (propertyName != "SelectedTime" && mapView.Range != null && Settings.SelectedZ is DimensionValue z)
      {
        var ignore = _ignoreMapRangeChanged;
        _ignoreMapRangeChanged = true;
        try
        {
          mapView.Range = new RangeExtent { Min = z.MinDbl, Max = z.MaxDbl };
        }
        finally
        {
          _ignoreMapRangeChanged = ignore;
        }
      }
      return Task.CompletedTask;
    }

    #endregion

    #region Playback and stepping

    private async Task OnPlayTimeAsync()
    {
      try
      {
        Settings.LockVariable = !Settings.IsPlayingTime;
        Settings.IsPlayingTime = !Settings.IsPlayingTime;
        if (!Settings.IsPlayingTime)
          return;

        List<DimensionValue> timeValues = (Settings.TimeValues as ReadOnlyCollection<DimensionValue>)?.ToList();
        if (timeValues == null)
          return;

        int index = timeValues.IndexOf(Settings.SelectedTime as DimensionValue);
        while (Settings.IsPlayingTime && index >= 0)
        {
          Settings.SelectedTime = timeValues[index];
          await Task.Delay(2500);
          index = NextIndex(index, timeValues.Count, Settings.IsTimeDirectionForward);
        }
      }
      catch (Exception e)
      {
        DataSourcesRasterUtils.ProcessException("CurrentDisplaySliceViewModel", "OnPlayTimeAsync", e, "");
      }
      finally
      {
        Settings.IsPlayingTime = Settings.LockVariable = false;
      }
    }

    /// <summary>One time value on (isNext) or back, wrapping at the ends.</summary>
    private void OnStepThruTimeSlice(bool isNext)
    {
      var values = Settings.TimeValues as ReadOnlyCollection<DimensionValue>;
      int index = values?.IndexOf(Settings.SelectedTime as DimensionValue) ?? -1;
      if (index >= 0)
        Settings.SelectedTime = values[NextIndex(index, values.Count, isNext)];
    }

    /// <summary>One range value on (isNext) or back, wrapping at the ends.</summary>
    private void OnStepThruRangeSlice(bool isNext)
    {
      var values = Settings.RangeDimensionValues as ReadOnlyCollection<DimensionValue>;
      int index = values?.IndexOf(Settings.SelectedZ as DimensionValue) ?? -1;
      if (index >= 0)
        Settings.SelectedZ = values[NextIndex(index, values.Count, isNext)];
    }

    private static int NextIndex(int index, int count, bool forward) =>
      forward ? (index + 1) % count : (index - 1 + count) % count;

    #endregion

    #region Outside changes

    /// <summary>The layer's display changed elsewhere: the settings show the new slice.</summary>
    private void OnCurrentDisplaySliceChanged(CIMRasterMultidimensionalDisplayDefinition displayDef)
    {
      if (UpdatingMultidimDisplay || displayDef == null || !IsValid)
        return;
      try
      {
        DisconnectPropChanged();
        _activeSliceDef = displayDef;
        SetUISettings(((IEnumerable<string>)Settings.Variables)?.ToArray());
      }
      catch (Exception ex)
      {
        DataSourcesRasterUtils.ProcessException("CurrentDisplaySliceViewModel", "OnCurrentDisplaySliceChanged", ex);
      }
      finally
      {
        ConnectPropChanged();
      }
    }

    #endregion
  }
}
