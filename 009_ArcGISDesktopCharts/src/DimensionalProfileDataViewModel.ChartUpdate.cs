/*
 * Rebuilds the first series of the selected chart's CIM definition from the view model's current
 * selections, then writes the chart back. UpdateChartProperties fetches the chart and clears the
 * series' variable, band, dimension-value, change-detection and aggregation content. It then picks
 * a plot type from the mode, band count and selected indices, and fills at most one of Variables,
 * Bands or DimensionValues according to the view model's PlotType. After that it sets the
 * change-detection arguments, time aggregation, trend line and axis auto-range flags, and runs
 * UpdateGeneralProperties, UpdateMetadata and UpdateStatistics. It commits only if ParametersValid
 * passes. The _canUpdateChart flag blocks overlapping rebuilds while the async work runs, and only
 * the call that took the flag releases it.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Charts.LocalResources;
using ArcGIS.Desktop.Charts.ViewModels;

namespace ArcGIS.Desktop.Charts
{
  internal partial class DimensionalProfileDataViewModel:ChartViewModelBase
  {
    /// <summary>
    /// Because the method is async void, callers cannot await it or see its failures, so every
    /// exception is caught and traced below. dataChanged controls the transpose message in the
    /// temporal branch, the button text and whether the chart's data-changed flag is cleared.
    /// refresh is passed on to UpdateMetadata.
    /// </summary>
    internal async void UpdateChartProperties(bool dataChanged = true, bool refresh = true)
    {
      // Records whether this call took the _canUpdateChart guard, so the finally block does not
      // re-open the guard after an early return caused by another update already holding it.
      var ownsUpdate = false;
      try
      {
        // The early returns before the guard is taken leave _canUpdateChart as it was, because
        // ownsUpdate is still false.
        if (!_canUpdateChart || _bMetadataUpdating)
          return;
        if (!ViewModelInitialized)
          return;
        if (SelectedChart == null)
          return;
        // The guard is cleared before the first await. Property changes raised during the awaits
        // that call back in therefore return at the first check instead of starting a second
        // rebuild of the same chart.
        _canUpdateChart = false;
        ownsUpdate = true;

        // This CIM chart is edited in place and handed back through updateCIMChart at the end.
        var currentCIMChart = await SelectedChart.getCIMChartAsync();

        // Only the first series is rebuilt. Other series are touched only by the ShowLabels loop
        // further down.
        var dimensionalProfileSeries = currentCIMChart.Series[0] as CIMChartDimensionalProfileSeries;

        #region Series Duplication

        // Clear the series
        dimensionalProfileSeries.Variables = null;
        // Clearing these is needed because each later branch fills only one of Variables, Bands or
        // DimensionValues. Content left over from an earlier plot type would otherwise stay in the
        // series.
        dimensionalProfileSeries.Bands = null;
        dimensionalProfileSeries.DimensionValues = null;
        dimensionalProfileSeries.CCDCArguments = null;
        dimensionalProfileSeries.LandTrendrArguments = null;

        // These stay null unless a non-empty aggregation function name is found below.
        dimensionalProfileSeries.FieldAggregation = null;
        dimensionalProfileSeries.GroupFields = null;

        dimensionalProfileSeries.Name = ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_TemporalProfile);
        // The selected x-axis field becomes the series' only field, and below it also becomes the
        // order and group field.
        dimensionalProfileSeries.Fields = new[] { _xAxisList.ElementAtOrDefault(XAxisSelectedIndex).FieldName };

        // Multi-band, non-multidimensional and change-detection sources use the spectral family:
        // index 0 is SpectralLine, 1 is ColumnStack and 2 is Area. Any other index leaves the
        // PlotType that the fetched chart already had.
        if (_hasMultipleBands || (Mode == esriDimensionalProfileMode.esriDimensionalProfileModeNonMultidimensional) || this.IsChangeDetection)
        {
          switch (PlotTypeSelectedIndex)
          {
            case 0:
              dimensionalProfileSeries.PlotType = ChartDimensionalProfilePlotType.SpectralLine;
              break;
            case 1:
              dimensionalProfileSeries.PlotType = ChartDimensionalProfilePlotType.ColumnStack;
              break;
            case 2:
              dimensionalProfileSeries.PlotType = ChartDimensionalProfilePlotType.Area;
              break;
          }
        }
        else
        {
          // A dimension profile is always drawn as Profile, whatever the plot type index.
          // Otherwise 0 is Line, 1 is ColumnCluster and 2 is Area.
          if (this.IsDimensionProfile)
          {
            dimensionalProfileSeries.PlotType = ChartDimensionalProfilePlotType.Profile;
          }
          else
          {
            switch (PlotTypeSelectedIndex)
            {
              case 0:
                dimensionalProfileSeries.PlotType = ChartDimensionalProfilePlotType.Line;
                break;
              case 1:
                dimensionalProfileSeries.PlotType = ChartDimensionalProfilePlotType.ColumnCluster;
                break;
              case 2:
                dimensionalProfileSeries.PlotType = ChartDimensionalProfilePlotType.Area;
                break;
            }
          }
        }

        // The layer's colorizer decides how the aggregation index is read. Unique-value rasters
        // offer only None, Majority and Minority, and any other index falls back to None. For
        // other colorizers the index is cast straight to ChartAggregationType, so that list's
        // order must match the enum's numeric values.
        var colorizer = await ChartUtils.GetColorizerAsync(this.SelectedMapMember as Layer);
        if (colorizer is CIMRasterUniqueValueColorizer)
        {
          switch (SpatialAggregationSelectedIndex)
          {
            case 0:
              dimensionalProfileSeries.SpatialAggregationType = ChartAggregationType.None;
              break;
            case 1:
              dimensionalProfileSeries.SpatialAggregationType = ChartAggregationType.Majority;
              break;
            case 2:
              dimensionalProfileSeries.SpatialAggregationType = ChartAggregationType.Minority;
              break;
            default:
                dimensionalProfileSeries.SpatialAggregationType = ChartAggregationType.None;
              break;
          }
        }
        else
        {
          dimensionalProfileSeries.SpatialAggregationType = (ChartAggregationType)SpatialAggregationSelectedIndex;
        }
        // Fields was just set to a one-element array, so the series is ordered by the x-axis
        // field.
        if ((dimensionalProfileSeries.Fields != null) && (dimensionalProfileSeries.Fields.Length > 0))
          dimensionalProfileSeries.OrderFields = new[] { dimensionalProfileSeries.Fields[0] };

        // -1 marks that no default has been recorded yet. The first update stores the current
        // index as the default, and later updates keep it.
        if (_defaultAggregationType == -1)
          _defaultAggregationType = AggregationSelectedIndex;
        // An empty or null function name means no aggregation, so FieldAggregation and GroupFields
        // keep the null they were given above.
        var aggregationType = _aggregationFunctions.ElementAtOrDefault(AggregationSelectedIndex).Value;
        if (!String.IsNullOrEmpty(aggregationType))
        {
          dimensionalProfileSeries.FieldAggregation = new[] { aggregationType };
          // Grouping uses the same x-axis field as Fields, so rows that share an x value are
          // aggregated together.
          dimensionalProfileSeries.GroupFields = new[] { _xAxisList.ElementAtOrDefault(XAxisSelectedIndex).FieldName };
        }

        // Every entry in LocationCollection becomes a location definition in the same order,
        // including disabled ones, which carry Enabled false.
        var locations = new List<CIMChartLocationDefinition>();
        foreach (var location in LocationCollection)
        {
          var location_symbol = new CIMChartLocationDefinition
          {
            Enabled = location.IsEnabled,
            Geometry = location.Geometry,
            MapLocationSymbol = location.MapSymbol,
            Symbol = await ChartUtils.GetSymbol(location.Symbol.Symbol, null, location.Size),
          };

          // When size is disabled, the resolved symbol's size is set to 0 inside QueuedTask.Run.
          // The symbol's other properties are kept.
          if (!location.SizeEnabled)
            await QueuedTask.Run(() =>
            {
              location_symbol.Symbol.Symbol.SetSize(0);
            });

          location_symbol.Label = location.Label;
          locations.Add(location_symbol);
        }
        dimensionalProfileSeries.Locations = locations.ToArray();

        #endregion Series Duplication

        #region Temporal Profile

        // This branch tests the view model's PlotType, not the series PlotType set above. Each
        // non-empty entry in each list of SeriesCollection becomes one variable.
        if ((this.PlotType == ChartDimensionalProfilePlotType.Line) ||
            (this.PlotType == ChartDimensionalProfilePlotType.Profile))
        {
          // Set when any variable exceeds the slice limit. It drives the transpose message after
          // the loop.
          var bExceedsMaxSlices = false;
          var variables = new List<CIMChartDimensionalProfileVariable>();
          foreach (var seriesList in SeriesCollection)
          {
            foreach (var series in seriesList.Where(it => !string.IsNullOrEmpty(it.Value)))
            {
              var variable = new CIMChartDimensionalProfileVariable();
              // Maps the display name chosen in the UI to the variable's internal name.
              var variable_name = _variables.FirstOrDefault(it => it.DisplayName == series.Value).Name;
              variable.Name = variable_name;
              variable.Label = series.Label;
              variable.Symbol = await ChartUtils.GetSymbol(series.Symbol.Symbol, null, series.Width);

              // When this is not a dimension profile, index 1 means ColumnCluster, and the
              // variable symbol's color is set to null.
              if ((PlotTypeSelectedIndex == 1) && (!this.IsDimensionProfile))
                variable.Symbol.Symbol.SetColor(null);

              // Index 0 is treated as no dimension. Any other selection attaches dimension
              // information to the variable.
              if (DimensionSelectedIndex != 0)
              {
                var variableInfo = _variables.ElementAtOrDefault(VariableSelectedIndex);
                // These returns abandon the whole update without committing. The finally block
                // still releases the guard because ownsUpdate is true.
                if (variableInfo == null)
                  return;
                var dimensionPair = _dimensions.ElementAtOrDefault(DimensionSelectedIndex);
                if (dimensionPair.Value == null)
                  return;
                var dimension = dimensionPair.Key;
                var values = new List<double>();
                var symbols = new List<CIMSymbolReference>();
                var labels = new List<string>();
                // If the variable has the selected dimension, each entry in SeriesCollection1 that
                // parses as a number adds its value, symbol and label at the same position. This
                // keeps the three arrays aligned. An entry that fails TryParse is left out of all
                // three.
                var dimensions = QueryDimensions(series.Value);
                if (dimensions.Keys.Contains(dimension))
                {
                  variable.Dimension = _dimensions.Keys.ToList().ElementAtOrDefault(DimensionSelectedIndex);

                  foreach (var dimensionValue in SeriesCollection1.Where(it => !string.IsNullOrEmpty(it.Value)))
                  {
                    double value;
                    if (Double.TryParse(dimensionValue.Value, out value))
                    {
                      var symbol = await ChartUtils.GetSymbol(dimensionValue.Symbol.Symbol, null, dimensionValue.Width);
                      values.Add(value);
                      symbols.Add(symbol);
                      labels.Add(dimensionValue.Label);
                    }
                  }
                  variable.DimensionValues = values.ToArray();
                  variable.DimensionValuesSymbols = symbols.ToArray();
                  variable.DimensionValuesLabels = labels.ToArray();
                }
                else if ((dimension.CompareTo("StdTime") == 0) && (this.TimeValues.Count > 0))
                {
                  // Fallback for StdTime when the variable lacks the dimension but time values
                  // exist. The single value is TimeValue as an OLE Automation date, for example
                  // noon on 1 January 1900 gives 2.5. DateTime.Parse throws on text it cannot
                  // read, which ends in the catch without a commit.
                  variable.Dimension = _dimensions.Keys.ToList().ElementAtOrDefault(DimensionSelectedIndex);

                  var stdTimeValues = new List<double>() { DateTime.Parse(TimeValue).ToOADate() };
                  variable.DimensionValues = stdTimeValues.ToArray();
                }
              }

              variables.Add(variable);

              // A Profile checks the slice limit against the x-axis field, and a Line checks it
              // without a field. In both cases the variable has already been added.
              if ((this.PlotType == ChartDimensionalProfilePlotType.Profile) &&
                  (await ExceedsMaxSlices(series.Value, XAxisList.ElementAtOrDefault(XAxisSelectedIndex).FieldName)))
              {
                bExceedsMaxSlices = true;
              }
              else if ((this.PlotType == ChartDimensionalProfilePlotType.Line) &&
                       (await ExceedsMaxSlices(series.Value, null)))
              {
                bExceedsMaxSlices = true;
              }
            }
          }
          // If no variable was built, Variables keeps the null it was given above.
          if (variables.Count > 0)
            dimensionalProfileSeries.Variables = variables.ToArray();

          // The transpose warning is shown only for data changes. Any other update clears it.
          if (dataChanged && bExceedsMaxSlices)
            MessageLabelText = ChartPaneRes.DimensionalProfileTranspose;
          else
            MessageLabelText = String.Empty;
        }

        #endregion Temporal Profile

        #region Spectral Profile

        else if ((this.PlotType == ChartDimensionalProfilePlotType.SpectralLine) ||
                 (this.PlotType == ChartDimensionalProfilePlotType.ChangeDetection) ||
                 (this.PlotType == ChartDimensionalProfilePlotType.ChangeDetectionLandTrendr))
        {
          // The spectral case uses the one selected variable, and each non-empty entry becomes a
          // band of it.
          var bands = new CIMChartDimensionalProfileBands();
          if (await ExceedsMaxSlices(Variables.ElementAtOrDefault(VariableSelectedIndex)))
            MessageLabelText = ChartPaneRes.DimensionalProfileTranspose;
          else
            MessageLabelText = String.Empty;

          var variable = _variables.ElementAtOrDefault(VariableSelectedIndex);
          bands.Variable = variable.Name;
          var bandList = new List<CIMChartDimensionalProfileBand>();
          foreach (var seriesList in SeriesCollection)
          {
            foreach (var series in seriesList.Where(it => !string.IsNullOrEmpty(it.Value)))
            {
              var band = new CIMChartDimensionalProfileBand();
              // BandID is the entry's position in _bands minus one. For example, an entry at
              // position 1 gives BandID 0, and a value that is not found gives -1 - 1 = -2.
              band.BandID = _bands.IndexOf(series.Value) - 1;
              band.Label = series.Label;
              band.Symbol = await ChartUtils.GetSymbol(series.Symbol.Symbol, null, series.Width);

              // In the spectral family index 1 is ColumnStack, and the band symbol's color is set
              // to null.
              if (PlotTypeSelectedIndex == 1)
                band.Symbol.Symbol.SetColor(null);

              if (DimensionSelectedIndex != 0)
              {
                // Non-multidimensional sources get only the dimension name, with no values.
                if (Mode != esriDimensionalProfileMode.esriDimensionalProfileModeNonMultidimensional)
                {
                  var variableInfo = _variables.ElementAtOrDefault(VariableSelectedIndex);
                  if (variableInfo == null)
                    return;
                  var variableName = variableInfo.DisplayName;
                  var dimensionPair = _dimensions.ElementAtOrDefault(DimensionSelectedIndex);
                  if (dimensionPair.Value == null)
                    return;
                  var dimension = dimensionPair.Key;
                  // Unlike the temporal branch, dimensions are queried with the selected
                  // variable's display name, because each series value here names a band.
                  var dimensions = QueryDimensions(variableName);
                  if (dimensions.Keys.Contains(dimension))
                  {
                    band.Dimension = _dimensions.Keys.ToList().ElementAtOrDefault(DimensionSelectedIndex);
                    var values = new List<double>();
                    var symbols = new List<CIMSymbolReference>();
                    var labels = new List<string>();
                    foreach (var dimensionValue in SeriesCollection1.Where(it => !string.IsNullOrEmpty(it.Value)))
                    {
                      double value;
                      if (Double.TryParse(dimensionValue.Value, out value))
                      {
                        var symbol = await ChartUtils.GetSymbol(dimensionValue.Symbol.Symbol, null, dimensionValue.Width);
                        values.Add(value);
                        symbols.Add(symbol);
                        labels.Add(dimensionValue.Label);
                      }
                    }
                    band.DimensionValues = values.ToArray();
                    band.DimensionValuesSymbols = symbols.ToArray();
                    band.DimensionValuesLabels = labels.ToArray();
                  }
                }
                else
                {
                  band.Dimension = _dimensions.Keys.ToList().ElementAtOrDefault(DimensionSelectedIndex);
                }
              }

              bandList.Add(band);
            }
          }
          // Bands is assigned only when at least one band was built. Otherwise it stays null.
          if (bandList.Count() > 0)
          {
            bands.Bands = bandList.ToArray();
            dimensionalProfileSeries.Bands = bands;
          }
        }

        #endregion Spectral Profile

        #region Dimension Profile

        else if (this.PlotType == ChartDimensionalProfilePlotType.Area)
        {
          // Each non-empty entry becomes a dimension value of the selected variable along the
          // selected dimension.
          var dimensionValues = new CIMChartDimensionalProfileDimensionValues();
          if (await ExceedsMaxSlices(Variables.ElementAtOrDefault(VariableSelectedIndex)))
            MessageLabelText = ChartPaneRes.DimensionalProfileTranspose;
          else
            MessageLabelText = String.Empty;

          var variable = _variables.ElementAtOrDefault(VariableSelectedIndex);
          dimensionValues.Variable = variable.Name;
          dimensionValues.Dimension = _dimensions.Keys.ToList().ElementAtOrDefault(DimensionSelectedIndex);
          var dimensionValueList = new List<CIMChartDimensionalProfileDimensionValue>();
          foreach (var seriesList in SeriesCollection)
          {
            foreach (var dimensionValue in seriesList.Where(it => !string.IsNullOrEmpty(it.Value)))
            {
              var dimension = new CIMChartDimensionalProfileDimensionValue();
              // LocationID is the position of the entry's list in SeriesCollection, so entries in
              // the third list get LocationID 2.
              dimension.LocationID = SeriesCollection.IndexOf(seriesList);
              // Double.Parse throws on text that is not numeric, unlike the skipping done in the
              // other branches. The exception ends the update in the catch without a commit.
              dimension.Value = Double.Parse(dimensionValue.Value);
              dimension.Symbol = await ChartUtils.GetSymbol(dimensionValue.Symbol.Symbol, null, dimensionValue.Width);
              dimension.Label = dimensionValue.Label;

              dimensionValueList.Add(dimension);
            }
          }
          // Assigned only when at least one value was built.
          if (dimensionValueList.Count() > 0)
          {
            dimensionValues.Values = dimensionValueList.ToArray();
            dimensionalProfileSeries.DimensionValues = dimensionValues;
          }
        }

        #endregion Dimension Profile

        #region Change Detection

        // Runs after the branches above and overrides the series PlotType set earlier: 0 selects
        // CCDC and 1 selects LandTrendr. Any other index leaves the plot type as it was and the
        // arguments null.
        if (ChangeDetectionMethodSelectedIndex == 0)
        {
          dimensionalProfileSeries.PlotType = ChartDimensionalProfilePlotType.ChangeDetection;

          var modelParameters = new CIMChartDimensionalProfileCCDCArguments();
          // Checked temporal bands are turned into band ids with the same minus-one offset used
          // for BandID.
          modelParameters.TemporalMaskBandIDs = this.CCDCOptions.TemporalBands.Where(it => it.Value1).Select(it => (int)_bands.IndexOf(it.Value2) - 1).ToArray();
          modelParameters.UpdatingFrequency = (double)this.CCDCOptions.UpdatingFrequency;
          modelParameters.ChiSquaredThreshold = this.CCDCOptions.ChiSquaredThreshold;
          modelParameters.MinimumAnomaly = this.CCDCOptions.MinObservations;

          dimensionalProfileSeries.CCDCArguments = modelParameters;
        }
        else if (ChangeDetectionMethodSelectedIndex == 1)
        {
          dimensionalProfileSeries.PlotType = ChartDimensionalProfilePlotType.ChangeDetectionLandTrendr;

          var landTrendrArgs = new CIMChartDimensionalProfileLandTrendrArguments();
          landTrendrArgs.SnappingDate = LandTrendrOptions.SnappingDate;
          landTrendrArgs.MaximumSegments = LandTrendrOptions.MaxSegments;
          landTrendrArgs.VertexCountOvershoot = LandTrendrOptions.VertexOvershootThreshold;
          landTrendrArgs.SpikeThreshold = LandTrendrOptions.SpikeThreshold;
          landTrendrArgs.RecoveryThreshold = LandTrendrOptions.RecoveryThreshold;
          landTrendrArgs.PreventOneYearRecovery = LandTrendrOptions.PreventOneYearRecovery;
          landTrendrArgs.RecoveryIncreasingTrend = LandTrendrOptions.RecoveryHasIncreasingTrend;
          landTrendrArgs.MinimumObservations = LandTrendrOptions.MinObservations;
          landTrendrArgs.BestModelProportion = LandTrendrOptions.BestModelProportion;
          landTrendrArgs.PValueThreshold = LandTrendrOptions.PValueThreshold;

          dimensionalProfileSeries.LandTrendrArguments = landTrendrArgs;
        }

        #endregion Change Detection

        // The time extent is taken from the current extent before the time aggregation settings
        // are written.
        await UpdateTimeExtentFromCurrentExtent(dimensionalProfileSeries);

        // Index 0 means no time aggregation. Any other index means Custom, using the interval size
        // and units set next.
        dimensionalProfileSeries.TimeAggregationType = (TimeAggregationTypeSelectedIndex == 0) ? ChartTimeAggregationType.None : ChartTimeAggregationType.Custom;
        dimensionalProfileSeries.TimeIntervalSize = (double)IntervalSize;
        // A negative index, meaning no unit is selected, falls back to years.
        dimensionalProfileSeries.TimeIntervalUnits = ((TimeUnitSelectedIndex >= 0) ? TimeUnits[TimeUnitSelectedIndex].TimeUnits : esriTimeUnits.esriTimeUnitsYears);
        dimensionalProfileSeries.TrimIncompleteTimeInterval = TrimIncompleteIntervals;

        // Created when missing, so the color and width below can be set.
        if(dimensionalProfileSeries.TrendLineSymbolProperties == null)
          dimensionalProfileSeries.TrendLineSymbolProperties = new CIMChartLineSymbolProperties();
        dimensionalProfileSeries.TrendLineSymbolProperties.Color = TrendLineSwatchesHelper.ColorSwatchesSymbol.GetColor();
        dimensionalProfileSeries.TrendLineSymbolProperties.Width = TrendWidth;

        // The regression index is matched by position against the values of RegressionTypes.
        dimensionalProfileSeries.TrendLineFitType = RegressionTypes.Values.ToList().ElementAtOrDefault(RegressionMethodSelecectedIndex);
        dimensionalProfileSeries.TrendOrder = TrendOrder;
        dimensionalProfileSeries.ShowTrendLine = ShowTrendLine;

        // A dimension profile is laid out horizontally, and axes 0 and 2 take the auto-range flags
        // named for the primary and secondary x axes. Other plots turn off auto min and max on
        // axis 0.
        if (IsDimensionProfile)
        {
          dimensionalProfileSeries.VerticalOrientation = false;
          currentCIMChart.Axes[0].CalculateAutomaticMinimum = CalculateAutomaticXMin;
          currentCIMChart.Axes[2].CalculateAutomaticMinimum = CalculateAutomaticSecondaryXMin;
          currentCIMChart.Axes[0].CalculateAutomaticMaximum = CalculateAutomaticXMax;
          currentCIMChart.Axes[2].CalculateAutomaticMaximum = CalculateAutomaticSecondaryXMax;
        }
        else
        {
          currentCIMChart.Axes[0].CalculateAutomaticMinimum = false;
          currentCIMChart.Axes[0].CalculateAutomaticMaximum = false;
        }
        currentCIMChart.Axes[1].CalculateAutomaticMinimum = CalculateAutomaticYMin;
        currentCIMChart.Axes[1].CalculateAutomaticMaximum = CalculateAutomaticYMax;
        // Categorical plots override the y flags set just above, so these lines must come after
        // them.
        if (IsCategoricalPlot)
        {
          currentCIMChart.Axes[1].CalculateAutomaticMinimum = false;
          currentCIMChart.Axes[1].CalculateAutomaticMaximum = false;
        }

        // The data-label setting is applied to every series, not only the first one.
        Array.ForEach(currentCIMChart.Series, s => s.ShowLabels = IsDataLabelOn);

        // Update general chart properties
        UpdateGeneralProperties(currentCIMChart);

        // Refresh data point list
        UpdateMetadata(currentCIMChart, refresh);

        // Update the statistics
        UpdateStatistics(null, currentCIMChart);

        // Invalid parameters stop the update after metadata and statistics were refreshed, but
        // before the button text changes and before the commit.
        if (!ParametersValid(dimensionalProfileSeries))
          return;

        // Update create chart button text based on whether we are creating a new chart or updating an existing one
        if (ViewModelInitialized && dataChanged) // UPDATE
          this.CreateChartButtonText = ChartPaneRes.DimensionalProfileSeriesCCDCLandTrendrUpdate;
        else // CREATE
          this.CreateChartButtonText = ChartPaneRes.DimensionalProfileSeriesCCDCLandTrendrCreate;
        // The property-changed event is raised by name after the text is set, so anything bound to
        // the button text is updated.
        NotifyPropertyChanged("CreateChartButtonText");

        // The chart's data-changed flag is cleared after a data change or a cancel.
        if (dataChanged || Cancelled)
          await SelectedChart.setDataChanged(false);

        // The edited definition is written back first and then committed.
        await this.SelectedChart.updateCIMChart(currentCIMChart, false);
        await this.SelectedChart.CommitAsync();
      }
      catch (Exception ex)
      {
        // Failures are only written to trace output. The chart is not committed, and the user sees
        // no error.
        System.Diagnostics.Trace.WriteLine("--- Dimensional Profile Chart Properties Data UpdateUpdateDimensionalChartProperties : begin ---");
        System.Diagnostics.Trace.WriteLine(ex.Message);
        System.Diagnostics.Trace.WriteLine("--- Dimensional Profile Chart Properties Data UpdateUpdateDimensionalChartProperties : end ---");
      }
      finally
      {
        // Only the call that took the guard releases it, so a call that returned early never
        // re-opens a rebuild that is still running.
        if (ownsUpdate)
          _canUpdateChart = true;
      }
    }
  }
}
