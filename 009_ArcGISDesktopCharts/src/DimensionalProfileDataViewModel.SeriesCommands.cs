/*
 * Provides the series, dimension, aggregation and time-interval logic behind the dimensional
 * profile chart's data settings. For non-multidimensional sources, UpdateFieldValues resets paging
 * and LoadRows reads catalog rows in pages on the QueuedTask, building the dimension list shown to
 * the user. InitializeVariable runs that load first, then checks whether the slice count exceeds
 * _maxSlices and sets the message label. The series commands edit one group inside
 * SeriesCollection: they add blank series, remove or reorder selected ones, or reseed defaults by
 * plot type. Most setters and commands end by calling UpdateChartProperties so the chart is
 * rebuilt from the new settings.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Core.Data;
using ArcGIS.Core.CIM;
using System.Collections.ObjectModel;
using System;
using ArcGIS.Desktop.Framework.Dialogs;
using System.Windows;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Charts.LocalResources;
using System.Collections.Concurrent;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.DataSourcesRaster;
using ArcGIS.Core.Internal.Data;
using System.Diagnostics;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Core;
using static ArcGIS.Desktop.Charts.Controls.ChartTimeBinning;

namespace ArcGIS.Desktop.Charts
{
  internal partial class DimensionalProfileDataViewModel : ChartViewModelBase
  {
    /// <summary>
    /// Returns empty strings when there are no dimensions. Otherwise it takes the first entry whose
    /// key and value are both non-empty, which skips the blank placeholder LoadRows puts first. The
    /// active slice definition's range dimension wins when its variable is the selected one. If no
    /// entry matches, the default KeyValuePair leaves both outputs null.
    /// </summary>
    private void GetDefaultDimension(out string dimName, out string dimDesc)
    {
      dimName = dimDesc = string.Empty;
      if (_dimensions == null || _dimensions.Count == 0)
        return;

      var dim = _dimensions.Where(it => !string.IsNullOrEmpty(it.Key) && !string.IsNullOrEmpty(it.Value)).FirstOrDefault();
      if (_activeSliceDef != null && _activeSliceDef.HasRangeDimension && _activeSliceDef.VariableName == _variables.ElementAt(VariableSelectedIndex).DisplayName)
        dim = _dimensions.Where(it => it.Key == _activeSliceDef.RangeDimensionName).FirstOrDefault();
      dimName = dim.Key;
      dimDesc = dim.Value;
    }

    /// <summary>
    /// Reads one page of up to _pageSize rows from the shared catalog cursor and records each
    /// distinct non-null value of the field as a dimension entry. The cursor is kept between calls,
    /// so a later call continues from the next unread row.
    /// </summary>
    private Task LoadRows(string field)
		{
      return QueuedTask.Run(() =>
      {
        if (string.IsNullOrEmpty(field))
        {
          return;
        }
        // The variable picker stays disabled while the page is read and is enabled again only at
        // the end.
        IsVariableEnabled = false;
        if (_catalogCursor == null)
        {
          _catalogCursor = _catalog.Search();
        }
        if (_catalogCursor == null)
          return;

        var fidx = _catalogCursor.FindField(field);

        // A fresh list starts with a blank entry. Real values therefore begin at index 1, which is
        // why index 1 is selected below.
        if (_dimensions.Count == 0)
          _dimensions.Add(string.Empty, string.Empty);

        List<object> values = new List<object>();
        for (int i = 0; i < _pageSize; i++)
        {
          if (!_catalogCursor.MoveNext())
            break;

          var v = _catalogCursor.Current[fidx];
          values.Add(v);
          if (v == null)
            continue;

          // Values are compared by their string form, so two values that print the same produce
          // one entry.
          if (_dimensions.ContainsKey(v.ToString()))
            continue;

          _dimensions.Add(v.ToString(), v.ToString());
        }
        // _startIndex counts every row read, including nulls and duplicates. It does not count
        // entries added. For example, with _startIndex 1, a page size of 100 and 250 rows, one
        // full page gives 101 ≤ 250 and a load-more entry is appended. After the third page, 251 >
        // 250 and none is added.
        _startIndex += values.Count;

        if (_startIndex <= _rowCount)
          _dimensions.Add(ChartPaneRes.DimensionalProfileLoadMore, ChartPaneRes.DimensionalProfileLoadMore);

        if (_dimensions.Count > 1)
          _dimensionSelectedIndex = 1;

        NotifyPropertyChanged("DimensionSelectedIndex");
        NotifyPropertyChanged("Dimensions");

        IsVariableEnabled = true;
      });
    }

    /// <summary>
    /// Restarts paging from the first row for the variable at variableIndex, but only in
    /// non-multidimensional mode; in other modes it returns a completed task immediately.
    /// </summary>
    private Task UpdateFieldValues(int variableIndex)
    {
      if (Mode != esriDimensionalProfileMode.esriDimensionalProfileModeNonMultidimensional)
        return Task.CompletedTask;

      _startIndex = 1;
      _catalogCursor = null;
      _dimensions = new Dictionary<string, string>();
      // A single loading entry is published so the bound list shows progress. The dictionary is
      // then cleared before the first page is read.
      _dimensions.Add(ChartPaneRes.DimensionalProfileLoading, ChartPaneRes.DimensionalProfileLoading);
      NotifyPropertyChanged("Dimensions");
      if (_dimensions.Count > 1)
      {
        GetDefaultDimension(out string name, out string desc);
        if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(desc))
          _dimensionSelectedIndex = Dimensions.IndexOf(_dimensions.Where(it => it.Key == name && it.Value == desc).FirstOrDefault().Key);
        NotifyPropertyChanged("DimensionSelectedIndex");
      }
      _dimensions.Clear();
      var fieldName = _variables.ElementAt(variableIndex).DisplayName;
      return LoadRows(fieldName);
    }

    /// <summary>
    /// Returns true only in non-multidimensional mode, when the raster module reports that no
    /// multidimensional transpose is available and the relevant slice count is greater than
    /// _maxSlices. For example, with a limit of 10, a variable with 12 slices returns true.
    /// </summary>
    private async Task<bool> ExceedsMaxSlices(string variable, string dimension = null)
    {
      if (Mode != esriDimensionalProfileMode.esriDimensionalProfileModeNonMultidimensional)
        return false;

      var dsRasterModule = ArcGIS.Desktop.Charts.ChartsModule.DataSourceRasterInternal;
      if (dsRasterModule == null)
        return false;

      bool canTransProfile = await dsRasterModule.HasMultidimensionalTransposeAsync(Project.Current.GetID(), SelectedMapMember.Map?.URI, SelectedMapMember.URI);
      if (!canTransProfile)
      {
        // Dimension profiles count the values along the given dimension, and other profiles count
        // the variable's time values.
        if (IsDimensionProfile)
        {
          var dimValues = QueryDimensionValues(variable, dimension);
          if (dimValues != null && dimValues.Count > _maxSlices)
            return true;
        }
        else
        {
          var timeValues = GetTimeValues(variable);
          if (timeValues != null && timeValues.Count > _maxSlices)
            return true;
        }
      }
      else
        return false;

      return false;
    }

    /// <summary>
    /// The field values must be loaded before the slice check, because the check reads the selected
    /// variable and the updated time values or dimensions.
    /// </summary>
    private async Task InitializeVariable(int index)
    {
      await UpdateFieldValues(index);
      if (Mode == esriDimensionalProfileMode.esriDimensionalProfileModeNonMultidimensional)
      {
        bool hasExceed = false;
        if (IsDimensionProfile)
        {
          UpdateTimeValues();
          hasExceed = await ExceedsMaxSlices(Variables.ElementAtOrDefault(VariableSelectedIndex), XAxisList.ElementAtOrDefault(XAxisSelectedIndex).FieldName);
        }
        else
        {
          UpdateDimensions();
          hasExceed = await ExceedsMaxSlices(Variables.ElementAtOrDefault(VariableSelectedIndex));
        }

        if (hasExceed)
        {
          // When the slice count is too large, the label shows the transpose text. Otherwise the
          // label is cleared.
          MessageLabelText=Charts.LocalResources.ChartPaneRes.DimensionalProfileTranspose;
        }
        else
        {
          MessageLabelText = string.Empty;
        }
      }
      NotifyPropertyChanged("IsDimensionVisible");
      NotifyPropertyChanged("IsDimensionValuesVisible");

      // Change detection does not rebuild the chart here.
      if (ViewModelInitialized&& !IsChangeDetection)
        UpdateChartProperties(true);
		}
    #region Properties

    #region Use Time Intervals
    public bool UseTimeIntervals
    {
      get => _bUseTimeIntervals;
      set
      {
        // The change is also forwarded through OnTabPropertyChange on every set, even when the
        // value did not change.
        SetProperty(ref _bUseTimeIntervals, value, () => UseTimeIntervals);
        OnTabPropertyChange?.Invoke("UseTimeIntervals", value, true);
      }
    }
    #endregion

    #region Aggregation Types

    /// <summary>
    /// Builds two parallel lists, internal keywords and localized labels, and zips them into a map
    /// from label to keyword. NONE maps to the empty keyword. The labels must be distinct, or
    /// ToDictionary throws on the duplicate key. MEAN sits at index 2, which
    /// OnTimeIntervalPopupClosed relies on.
    /// </summary>
    private void InitializeAggregationList()
    {
      _aggregationKeyWords = new List<string>() { "", "SUM", "MEAN", "MEDIAN", "MIN", "MAX" };
      AggregationList = new List<string>() { ChartPaneRes.NONE, ChartPaneRes.SUM, ChartPaneRes.MEAN, ChartPaneRes.MEDIAN, ChartPaneRes.MIN, ChartPaneRes.MAX };
      _aggregationFunctions = AggregationList.Zip(_aggregationKeyWords, (localized, keyWord) => new { localized, keyWord }).ToDictionary(x => x.localized, x => x.keyWord);
    }

    public List<string> AggregationList
		{
			get => _aggregationList;
			set => SetProperty(ref _aggregationList, value, () => AggregationList);
		}

		public int AggregationSelectedIndex
		{
			get => _aggregationSelectedIndex;
			set
			{
				// It acts only when the index actually changes and lies within the list.
				if (SetProperty(ref _aggregationSelectedIndex, value, () => AggregationSelectedIndex))
					if (value >= 0 && value < AggregationList?.Count())
          {

            // Time intervals are enabled exactly when the current x-axis field is a Date field.
            UseTimeIntervals = (_xAxisList.ElementAtOrDefault(XAxisSelectedIndex)).FieldType_ == FieldType.Date;

            if (ViewModelInitialized)
              UpdateChartProperties(true);
          }
			}
		}
    #endregion

    #region Spatial Aggregation Types

    public ObservableCollection<string> SpatialAggregationList
    {
      get => _spatialAggregationList;
      set => SetProperty(ref _spatialAggregationList, value, () => SpatialAggregationList);

    }

    public int SpatialAggregationSelectedIndex
    {
      get => _spatialAggregationSelectedIndex;
      set
      {
        if (SetProperty(ref _spatialAggregationSelectedIndex, value, () => SpatialAggregationSelectedIndex))
          if (ViewModelInitialized&&(value >= 0 && value < SpatialAggregationList?.Count()))
            UpdateChartProperties(true);
      }
    }

    /// <summary>
    /// Unique-value colorizers get categorical options (majority, minority). All other renderers
    /// get numeric statistics, in a different order from AggregationList, so the same index means
    /// different functions in the two lists.
    /// </summary>
    private async Task InitializeSpatialAggregationList()
    {
      var renderer = await ChartUtils.GetColorizerAsync(SelectedMapMember as Layer);
      if (renderer is CIMRasterUniqueValueColorizer)
        SpatialAggregationList = new ObservableCollection<string>() { ChartPaneRes.NONE, ChartPaneRes.MAJORITY, ChartPaneRes.MINORITY };
      else
        SpatialAggregationList = new ObservableCollection<string>() { ChartPaneRes.NONE, ChartPaneRes.MIN, ChartPaneRes.MAX, ChartPaneRes.MEAN, ChartPaneRes.MEDIAN, ChartPaneRes.SUM };
      NotifyPropertyChanged("SpatialAggregationList");
      // An unset selection (-1) falls back to NONE at index 0.
      if (SpatialAggregationSelectedIndex == -1)
        SpatialAggregationSelectedIndex = 0;
    }

    #endregion
    #region Interval String
    public string TimeIntervalString
    {
      get => _timeIntervalString;
      set => SetProperty(ref _timeIntervalString, value, () => TimeIntervalString);
    }
    #endregion

    #region Popup Handling
    public ICommand TimeIntervalPopupCommand { get; private set; }

    /// <summary>
    /// Setting the value to false and then true makes the property change, so the popup reopens
    /// even when the flag was already true.
    /// </summary>
    private void OnShowTimeIntervalPopup()
    {
      ShowTimeIntervalUI = false;
      ShowTimeIntervalUI = true;
    }
    #endregion

    #region Popup Control
    public bool ShowTimeIntervalUI
    {
      get => _bShowTimeIntervalUI;
      set => SetProperty(ref _bShowTimeIntervalUI, value, () => ShowTimeIntervalUI);
    }
    #endregion

    #region Closed Event
    public ICommand TimeIntervalPopupClosedCommand { get; private set; }

    /// <summary>
    /// Closes the popup and applies the chosen interval. It acts only when the formatted interval
    /// text differs from the cached text, so reopening and closing the popup without edits does
    /// nothing.
    /// </summary>
    private void OnTimeIntervalPopupClosed(bool reset)
    {
      ShowTimeIntervalUI = false;
      int iTimeUnits = TimeUnitSelectedIndex;

      // Validate selection
      if (IntervalSize < 0 || iTimeUnits < 0)
        return;

      long lcurVal = (long)ChartUtils.GetTimeInSeconds(_defaultTimeInterval, _defaultTimeUnits);
      long lNewVal = (long)ChartUtils.GetTimeInSeconds(IntervalSize, iTimeUnits);

      // For example, IntervalSize 3 with a unit named Days gives "3 Days ", with a trailing space.
      // The cached text must be built the same way for the comparison to match.
      string sMsg = string.Format("{0} {1} ", IntervalSize, TimeUnits[iTimeUnits].Name);
      if (TimeIntervalString != sMsg)
      {
        // Cache selection
        TimeIntervalString = sMsg;

        //use MEAN as the default aggregation type unless reset
        if (!reset)
        {
          // Picking an interval while aggregation is NONE switches it to MEAN (index 2). A reset
          // keeps the default aggregation instead.
          if (AggregationSelectedIndex == 0)
            AggregationSelectedIndex = 2;
        }
        // The statistics are cleared so they are recomputed for the new interval.
        StatsCollection.Clear();
        UpdateChartProperties(true);
      }
    }
    #endregion

    #region Aggregation Type
    // output will be aggregated by the aggregation method for the specified interval
    public int TimeAggregationTypeSelectedIndex
    {
      get => _timeAggregationTypeSelectedIndex;
      set
      {
        // It rebuilds only when the value changes and the view model is initialized.
        if (SetProperty(ref _timeAggregationTypeSelectedIndex, value, () => TimeAggregationTypeSelectedIndex))
          if (ViewModelInitialized)
            UpdateChartProperties(true);
      }
    }

    public List<string> TimeAggregationTypes
    {
      get => _timeAggregationTypes;
      set
      {
        if (SetProperty(ref _timeAggregationTypes, value, () => TimeAggregationTypes))
          if (ViewModelInitialized)
            UpdateChartProperties(true);
      }
    }
    #endregion

    #region Trim Incomplete Intervals
    public bool TrimIncompleteIntervals
    {
      get => _bTrimIncompleteIntervals;
      set
      {
        // Unlike the neighbouring setters, this rebuilds the chart on any change, even before
        // initialization.
        if (SetProperty(ref _bTrimIncompleteIntervals, value, () => TrimIncompleteIntervals))
          UpdateChartProperties(true);
      }
    }
    #endregion

    #region Interval Size
    public int IntervalSize
    {
      get => _intervalSize;
      set
      {
        // Values outside 1 to 10000 are ignored without notice, and the previous size is kept.
        if (value >= 1 && value <= 10000)
        {
          SetProperty(ref _intervalSize, value, () => IntervalSize);
        }
      }
    }
    #endregion

    #region Units
    public List<TimeUnitsDesc> TimeUnits
    {
      get => _timeUnits;
      set => SetProperty(ref _timeUnits, value, () => TimeUnits);
    }

    public int TimeUnitSelectedIndex
    {
      get => _timeUnitSelectedIndex;
      set => SetProperty(ref _timeUnitSelectedIndex, value, () => TimeUnitSelectedIndex);
    }
    #endregion

    #region Default
    public ICommand ResetTimeIntervalCommand { get; private set; }

    /// <summary>
    /// Restores the stored default interval, unit and aggregation. It then runs the close logic
    /// with reset set to true, so the aggregation is not forced to MEAN.
    /// </summary>
    private void OnResetTimeInterval()
    {
      // Validate default selection
      if (_defaultTimeInterval == -1 && _defaultTimeUnits == -1 && _defaultAggregationType == -1)
        return;

      // Validate different selection
      if ((IntervalSize == _defaultTimeInterval &&
          TimeUnitSelectedIndex == _defaultTimeUnits) && AggregationSelectedIndex == _defaultAggregationType)
        return;

      IntervalSize = _defaultTimeInterval;
      TimeUnitSelectedIndex = _defaultTimeUnits;
      AggregationSelectedIndex = _defaultAggregationType;

      OnTimeIntervalPopupClosed(true);
    }
    #endregion
    #endregion

    #region Series Properties
    /// <summary>
    /// Only the first series group decides this. Dimension profiles never allow adding, and an
    /// empty or missing first group always allows it. In change detection with plot type 0, adding
    /// stays allowed until there are two locations. Outside change detection, plot type 1 is
    /// limited to the series it already has.
    /// </summary>
    public bool IsAddSeriesEnabled
    {
      get
      {
        if (IsDimensionProfile)
          return false;

        var firstSeries = SeriesCollection.ElementAtOrDefault(0);
        if (firstSeries == null)
          return true;
        var collectionCount = firstSeries.Count;
        if (collectionCount == 0)
          return true;

        if (IsChangeDetection)
        {
          if ((PlotTypeSelectedIndex == 0 && LocationCollection.Count < 2) ||
            (PlotTypeSelectedIndex == 1 && collectionCount == 0))
            return true;
          return false;
        }
        else
        {
          if (PlotTypeSelectedIndex == 1)
            return false;
        }
        return true;
      }
		}

    #region AddSeries
    public ICommand AddSeriesCommand { get; private set; }

		/// <summary>
		/// The sender is the series group bound to the command. It appends a blank series to that
		/// group and refreshes the bindings.
		/// </summary>
		private void OnAddSeries(object sender)
		{
			if (sender == null)
				return;

			var collection = sender as ObservableCollection<Series>;
			if (collection == null)
				return;

      this.AddNewSeries(collection, string.Empty, string.Empty);

      NotifyPropertyChanged("SeriesCollection");
      NotifyPropertyChanged("IsAddSeriesEnabled");
    }
    #endregion

    #region DeleteSeries

    public ICommand DeleteSeriesCommand { get; private set; }

		/// <summary>
		/// Removes the selected series by replacing the sender's group in SeriesCollection with a
		/// filtered copy at the same index. If the group ends up empty for an elevation, range,
		/// min-max or series plot, it is reseeded with defaults. Any exception is only traced.
		/// </summary>
		private void OnDeleteSeries(object sender)
		{
			try
			{
				if (sender == null)
					return;

				var collection = sender as ObservableCollection<Series>;
				if (collection == null)
					return;

				IEnumerable<Series> selectedSeries = collection.Where(it => it.IsSelected);

        // Handlers are detached from the old group, its items and SeriesCollection before the
        // swap, so the remove and insert raise no change callbacks.
        collection.CollectionChanged -= OnSeriesCollectionChanged;
				foreach (var item in collection)
          item.PropertyChanged -= OnSeriesItemChanged;
        SeriesCollection.CollectionChanged -= OnSeriesCollectionChanged;

				int idx = SeriesCollection.IndexOf(collection);
				SeriesCollection.RemoveAt(idx);

				// selectedSeries is a lazy query over the old collection, which is not modified,
				// so Except still sees the original selection.
				collection = new ObservableCollection<Series>(collection.Except(selectedSeries));

				SeriesCollection.Insert(idx, collection);
        SeriesCollection.CollectionChanged += OnSeriesCollectionChanged;
        collection.CollectionChanged += OnSeriesCollectionChanged;

        foreach (var series in collection)
          series.PropertyChanged += OnSeriesItemChanged;

        if (PlotType == ChartDimensionalProfilePlotType.Elevation ||
            PlotType == ChartDimensionalProfilePlotType.ElevationRange ||
            PlotType == ChartDimensionalProfilePlotType.Series ||
            PlotType == ChartDimensionalProfilePlotType.ElevationMinMax)
        {
          // The reseeding matches OnResetSeries: the default variable is selected, then the
          // default series are added. For elevation, range and min-max plots with plot type 0, a
          // blank row is added after the default series; series plots always get one.
          if (collection.Count == 0)
          {
            GetDefaultVariable(out string varName, out string varDesc);
            VariableSelectedIndex = Variables.IndexOf(_variables.FirstOrDefault(it => it.DisplayName == varName && it.Description == varDesc).DisplayName);
            if (PlotType == ChartDimensionalProfilePlotType.Elevation)
            {
              AddNewSeries(collection, varName, varDesc);

              if (PlotTypeSelectedIndex == 0)
                AddNewSeries(collection, string.Empty, string.Empty);
            }
            else if (PlotType == ChartDimensionalProfilePlotType.ElevationRange || PlotType == ChartDimensionalProfilePlotType.ElevationMinMax)
            {
              UpdateBands();
              GetDefaultBand(out string name, out string desc);
              AddNewSeries(collection, name, desc);

              if (PlotTypeSelectedIndex == 0)
                AddNewSeries(collection, string.Empty, string.Empty);
            }
            else if (PlotType == ChartDimensionalProfilePlotType.Series)
            {
              var value = GetDefaultDimensionValue(_dimensionValues.ToList());
              AddNewSeries(collection, value, value);
              AddNewSeries(collection, string.Empty, string.Empty);
              NotifyPropertyChanged("IsDimensionAsteriskVisible");
            }
          }
        }

        // If no group holds a series with a non-empty Value, the chart is rebuilt with true,
        // except in change detection. Otherwise it is rebuilt with false.
        bool bEmpty = true;
        foreach (var collectionItem in SeriesCollection)
        {
          int count = collectionItem.Where(it => !string.IsNullOrEmpty(it.Value)).Count();
          if (count > 0)
          {
            bEmpty = false;
            break;
          }
        }
        NotifyPropertyChanged("SeriesCollection");
        NotifyPropertyChanged("IsAddSeriesEnabled");
        if (bEmpty)
        {
          if (!IsChangeDetection)
            UpdateChartProperties(true);
        }
        else
          UpdateChartProperties(false);
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLine("--- Dimensional Profile Chart Properties Data DeleteSeries : begin ---");
				System.Diagnostics.Trace.WriteLine(ex.Message);
				System.Diagnostics.Trace.WriteLine("--- Dimensional Profile Chart Properties Data DeleteSeries : end ---");
			}
		}
    #endregion

    #region MoveUpSeries
    public ICommand MoveUpSeriesCommand { get; private set; }

		/// <summary>
		/// Moves each selected series one place up. The selection is copied to a list first,
		/// because the moves reorder the collection being queried.
		/// </summary>
		private void OnMoveUpSeries(object sender)
		{
			try
			{
				if (sender == null)
					return;

				var collection = sender as ObservableCollection<Series>;
				if (collection == null)
					return;

				List<Series> selectedSeries = collection.Where(si => si.IsSelected).ToList();
				if (selectedSeries.Count() == 0)
					return;

				// Selections are handled from top to bottom so that adjacent selections keep their
				// order. For example, with items at 2 and 3 selected, 2 moves to 1 and then 3
				// moves to 2.
				foreach (var series in selectedSeries)
				{
					int iIndex = collection.IndexOf(series);
					collection.Move(iIndex, iIndex - 1);
				}
				NotifyPropertyChanged("SeriesCollection");
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLine("--- Dimensional Profile Chart Properties Data MoveUpSeries : begin ---");
				System.Diagnostics.Trace.WriteLine(ex.Message);
				System.Diagnostics.Trace.WriteLine("--- Dimensional Profile Chart Properties Data MoveUpSeries : end ---");
			}
		}
    #endregion

    #region MoveDownSeries
    public ICommand MoveDownSeriesCommand { get; private set; }

		/// <summary>
		/// Moves each selected series one place down. This mirrors OnMoveUpSeries but handles the
		/// selection from the bottom up.
		/// </summary>
		private void OnMoveDownSeries(object sender)
		{
			try
			{
				if (sender == null)
					return;

				var collection = sender as ObservableCollection<Series>;
				if (collection == null)
					return;

				var selectedSeries = collection.Where(si => si.IsSelected);
				if (selectedSeries.Count() == 0)
					return;

				// Reverse buffers the lazy selection when the loop starts, so the moves do not
				// disturb the enumeration. The lowest selected item moves first, so a selected
				// neighbour above it is not swapped back.
				foreach (var series in selectedSeries.Reverse())
				{
					int iIndex = collection.IndexOf(series);
					collection.Move(iIndex, iIndex + 1);
				}
				NotifyPropertyChanged("SeriesCollection");
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLine("--- Dimensional Profile Chart Properties Data MoveDownSeries : begin ---");
				System.Diagnostics.Trace.WriteLine(ex.Message);
				System.Diagnostics.Trace.WriteLine("--- Dimensional Profile Chart Properties Data MoveDownSeries : end ---");
			}
		}
    #endregion

    #region ResetSeries

    public ICommand ResetSeriesCommand { get; private set; }

    /// <summary>
    /// Empties the sender's group and reseeds it with the default series for the current plot type,
    /// then rebuilds the chart using the same emptiness rule as OnDeleteSeries.
    /// </summary>
    private void OnResetSeries(object sender)
		{
			if (sender == null)
				return;

			var collection = sender as ObservableCollection<Series>;
			if (collection == null)
				return;

      // Item handlers are detached before Clear. The group's CollectionChanged handler stays
      // attached, so clearing still raises a collection change.
      foreach (var series in collection)
        series.PropertyChanged -= OnSeriesItemChanged;
      collection.Clear();

			if (PlotType == ChartDimensionalProfilePlotType.Elevation ||
					PlotType == ChartDimensionalProfilePlotType.ElevationRange ||
					PlotType == ChartDimensionalProfilePlotType.Series ||
					PlotType == ChartDimensionalProfilePlotType.ElevationMinMax)
			{
        GetDefaultVariable(out string varName, out string varDesc);
        // GetDefaultVariable gives the display name and description, so both are matched here.
        // FirstOrDefault returning null here would throw.
        VariableSelectedIndex = Variables.IndexOf(_variables.FirstOrDefault(it => it.DisplayName == varName && it.Description == varDesc).DisplayName);

        // Elevation plots start with the default variable, range and min-max plots start with the
        // default band, and series plots start with the default dimension value. Each is followed
        // by a blank row under the conditions shown.
        if (PlotType == ChartDimensionalProfilePlotType.Elevation)
				{
          AddNewSeries(collection, varName, varDesc);

					if (PlotTypeSelectedIndex == 0)
						AddNewSeries(collection, string.Empty, string.Empty);
				}
				else if (PlotType == ChartDimensionalProfilePlotType.ElevationRange ||
					PlotType == ChartDimensionalProfilePlotType.ElevationMinMax)
				{
					// The bands are refreshed first so that GetDefaultBand picks from the current
					// list.
					UpdateBands();
					GetDefaultBand(out string name, out string desc);
					AddNewSeries(collection, name, desc);

					if (PlotTypeSelectedIndex == 0)
						AddNewSeries(collection, string.Empty, string.Empty);
				}
				else if (PlotType == ChartDimensionalProfilePlotType.Series)
				{
					var value = GetDefaultDimensionValue(_dimensionValues.ToList());
					AddNewSeries(collection, value, value);
					AddNewSeries(collection, string.Empty, string.Empty);

					NotifyPropertyChanged("IsDimensionAsteriskVisible");


				}
			}
			// Every group is checked, not only the one reset, to decide between rebuilding with
			// true or with false.
			bool bEmpty = true;
			foreach (var collectionItem in SeriesCollection)
			{
        int count = collectionItem.Where(it => !string.IsNullOrEmpty(it.Value)).Count();
				if (count > 0)
				{
					bEmpty = false;
					break;
				}
			}

			NotifyPropertyChanged("SeriesCollection");
      NotifyPropertyChanged("IsAddSeriesEnabled");
      if (bEmpty)
      {
        if (!IsChangeDetection)
          UpdateChartProperties(true);
      }
			else
				UpdateChartProperties(false);
		}
    #endregion


    public int SeriesWidth
    {
      get => _seriesWidth;
      set => SetProperty(ref _seriesWidth, value, () => SeriesWidth);
    }

    public ICommand SeriesSizeChangedCommand { get; private set; }

    /// <summary>
    /// Copies the shared SeriesWidth onto every series in the sender's group, then notifies
    /// SeriesCollection so the bindings refresh.
    /// </summary>
    private void OnSeriesSizeChanged(object o)
    {
      var collection = o as ObservableCollection<Series>;
      if (collection == null)
        return;

      foreach (var series in collection)
      {
        series.Width = SeriesWidth;
      }
      NotifyPropertyChanged("SeriesCollection");
    }
    #region Series Drag and Drop
    public ICommand SeriesDragDropCmd { get; private set; }
    #endregion
    #endregion
  }
}
