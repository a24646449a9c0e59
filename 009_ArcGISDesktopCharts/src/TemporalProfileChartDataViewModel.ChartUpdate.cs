/*
 * Rebuilds the temporal profile series of the selected chart from the view model's current
 * selections and writes it back to the chart. UpdateChartProperties reads the chart's CIM
 * definition and checks the gate flags and parameters. It then fills the first series in a fixed
 * order: plot type, spatial and field aggregation, locations, then at most one of variables, bands
 * or dimension values, chosen by plot type, then change-detection arguments, time settings, trend
 * line and axes. UpdateTimeExtentFromCurrentExtent runs after that content exists, because it
 * matches the raster layer's StdTime subset definitions against the variable the series now names.
 * The _canUpdateChart flag is shared state that stops a second update from starting while one is
 * awaiting.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Charts
{
  internal partial class TemporalProfileChartDataViewModel : ChartViewModelBase
  {
    #region Private & Internal Methods

    /// <summary>
    /// Collects the view model's settings into the chart's series and commits the chart.
    /// dataChanged, together with Cancelled, decides whether the chart's data-changed flag is
    /// cleared, and refresh is passed on to UpdateMetadata. Because the method is async void,
    /// callers cannot await it or observe failures, so every exception is caught and traced below.
    /// </summary>
    internal async void UpdateChartProperties(bool dataChanged = true, bool refresh = true)
    {
      // Records whether this call closed the gate, so that finally reopens it only in that case.
      // An early return at the checks below must not reopen a gate held by another update that is
      // still awaiting.
      bool closedGate = false;
      try
      {
        // Skips the update while another update holds the gate or while the metadata flag is set.
        if (!_canUpdateChart || _bMetadataUpdating) return;

        if (!ViewModelInitialized) return;

        if (this.SelectedChart == null) return;

        CIMChart currentCIMChart = await this.SelectedChart.getCIMChartAsync();
        // Only the first series is edited. The `as` cast yields null when that series is not a
        // temporal profile series, and that null is what ParametersValid receives.
        CIMChartTemporalProfileSeries temporalProfileSeries = currentCIMChart.Series[0] as CIMChartTemporalProfileSeries;

        if (!ParametersValid(temporalProfileSeries)) return;

        // The gate closes only after the validity checks pass. From here on, any return, including
        // those inside the series loops, still reopens the gate in finally but skips the commit.
        _canUpdateChart = false;
        closedGate = true;

        //Set common properties for all plot types
        temporalProfileSeries.Variables = null;
        // Together with Variables above, this clears every plot-specific collection and argument
        // set, so only the branch chosen below fills one. A branch whose list ends up empty leaves
        // its slot null.
        temporalProfileSeries.Bands = null;
        temporalProfileSeries.DimensionValues = null;
        temporalProfileSeries.CCDCArguments = null;
        temporalProfileSeries.LandTrendRArguments = null;

        temporalProfileSeries.Name = ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_TemporalProfile);
        // The x-axis field becomes the only field, and the ordering and grouping below reuse it.
        temporalProfileSeries.Fields = new string[] { _xAxisSelectedItem.FieldName };

        //Use lines & symbols for multiband and nonmdim mode
        if (_hasMultipleBands || _mode == esriTemporalProfileMode.esriTemporalProfileModeNonMultidimensional || IsChangeDetection)
        {
          // Line modes map index 0, 1 and 2 to Line, LineAndSymbol and Symbol. An index outside 0
          // to 2 leaves the stored plot type unchanged.
          switch (_plotTypeSelectedIndex)
          {
            case 0:
              temporalProfileSeries.PlotType = ChartTemporalProfilePlotType.Line;
              break;
            case 1:
              temporalProfileSeries.PlotType = ChartTemporalProfilePlotType.LineAndSymbol;
              break;

            case 2:
              temporalProfileSeries.PlotType = ChartTemporalProfilePlotType.Symbol;
              break;
            default:
              break;
          }
        }
        else
        {
          // Single-band multidimensional data uses columns instead: 0 is Column, 1 is
          // StackedColumn and 2 is Symbol.
          switch (_plotTypeSelectedIndex)
          {
            case 0:
              temporalProfileSeries.PlotType = ChartTemporalProfilePlotType.Column;
              break;
            case 1:
              temporalProfileSeries.PlotType = ChartTemporalProfilePlotType.StackedColumn;
              break;
            case 2:
              temporalProfileSeries.PlotType = ChartTemporalProfilePlotType.Symbol;
              break;
            default:
              break;
          }
        }

        // Categorical data offers only None, Mode and Frequency, so its index is mapped explicitly
        // and any other index falls back to None.
        if (IsCategoricalData)
        {
          switch (this.SpatialAggregationSelectedIndex)
          {
            case 0:
              temporalProfileSeries.SpatialAggregationType = ChartAggregationType.None;
              break;
            case 1:
              temporalProfileSeries.SpatialAggregationType = ChartAggregationType.Mode;
              break;
            case 2:
              temporalProfileSeries.SpatialAggregationType = ChartAggregationType.Frequency;
              break;
            default:
              temporalProfileSeries.SpatialAggregationType = ChartAggregationType.None;
              break;
          }
        }
        else
        {
          // For non-categorical data the index is cast straight to ChartAggregationType, so the
          // picker's order must match the enum's numeric values.
          temporalProfileSeries.SpatialAggregationType = (ChartAggregationType)this.SpatialAggregationSelectedIndex;
        }

        if (temporalProfileSeries.Fields?.Length > 0)
        {
          // Fields was set to one element above, so the series is ordered by the x-axis field.
          temporalProfileSeries.OrderFields = new string[] { temporalProfileSeries.Fields[0] };
        }

        // A selected item missing from the dictionary throws, and the update ends in the catch
        // block. An empty argument string means no aggregation, so aggregation and grouping are
        // both cleared.
        var aggregationFunctionArguments = _aggregationFunctions[this.AggregationSelectedItem];
        if (aggregationFunctionArguments.Length > 0)
        {
          temporalProfileSeries.FieldAggregation = new string[] { aggregationFunctionArguments };
          temporalProfileSeries.GroupFields = new string[] { _xAxisSelectedItem.FieldName };
        }
        else
        {
          temporalProfileSeries.FieldAggregation = null;
          temporalProfileSeries.GroupFields = null;
        }

        // -1 marks that no default has been recorded yet. The first update that reaches this point
        // stores the current aggregation index, and later updates leave it as is.
        if (_defaultAggregationType == -1)
        {
          _defaultAggregationType = this.AggregationSelectedIndex;
        }

        List<double> dimensionValue = null;
        // Split with no arguments splits on whitespace. Tokens that don't parse as double are
        // dropped, and the list stays null if none parse. For example, "2000 x 2005" yields [2000,
        // 2005].
        string[] tmpDimValues = _dimensionValues.Split();
        foreach (string val in tmpDimValues)
        {
          double tmpVal = 0;
          if (double.TryParse(val, out tmpVal))
          {
            if (dimensionValue == null) dimensionValue = new List<double>();
            dimensionValue.Add(tmpVal);
          }
        }

        // Each entry of LocationCollection becomes one location definition, added in the same
        // order.
        List<CIMChartLocationDefinition> locations = new List<CIMChartLocationDefinition>();
        foreach (Location loc in this.LocationCollection)
        {
          CIMChartLocationDefinition location = new CIMChartLocationDefinition();
          location.Enabled = loc.IsEnabled;
          location.Geometry = loc.Geometry;
          location.Label = loc.Label;

          // Changing plot type will always clear out the colors set in symbols
          if (this.PlotTypeSelectedIndex == 0)
            loc.Symbol.Symbol.SetColor(null);

          // The location's own symbol object is assigned here. The color cleared above for plot
          // index 0 is therefore also cleared on the view model's Location.
          location.Symbol = loc.Symbol;

          locations.Add(location);
        }
        temporalProfileSeries.Locations = locations.ToArray();

        // At most one branch builds series content, chosen by the view model's PlotType. Change
        // detection with a non-column plot takes the bands branch.
        if (this.PlotType == ChartTemporalProfilePlotType.Column)
        {
          List<CIMChartTemporalProfileVariable> variables = new List<CIMChartTemporalProfileVariable>();
          foreach (ObservableCollection<Series> seriesRow in this.SeriesCollection)
          {
            // Empty series slots are skipped, and each remaining item becomes one variable.
            foreach (Series SeriesItem in seriesRow.Where(it => (!String.IsNullOrEmpty(it.Value))))
            {
              CIMChartTemporalProfileVariable variable = new CIMChartTemporalProfileVariable();

              // When the value has no mapped name, TryGetValue leaves variableName null and the
              // variable is unnamed.
              _variableNameMap.TryGetValue(SeriesItem.Value, out string variableName);
              variable.Name = variableName;

              variable.Symbol = SeriesItem.Symbol.MakeSymbolReference();

              variable.Label = SeriesItem.Label;

              // Changing plot type will always clear out the colors set in symbols
              if (this.PlotTypeSelectedIndex == 1)
                variable.Symbol.Symbol.SetColor(null);

              bool tempValueIsValid = true;
              // Dimension index 0 means no dimension filter, and the item is kept without a
              // dimension.
              if (this.DimensionSelectedIndex != 0)
              {
                var tmpVar = _variableList.ElementAtOrDefault(this.VariableSelectedIndex);
                // ElementAtOrDefault on an out-of-range index returns a default pair whose Value
                // is null. Returning here abandons the whole update without committing, though
                // finally still reopens the gate.
                if (tmpVar.Value == null) return;

                var varName = tmpVar.Key;

                var tmpDim = _dimensionList.ElementAtOrDefault(this.DimensionSelectedIndex);
                if (tmpDim.Value == null) return;

                var dimName = tmpDim.Key;

                // Filtering applies only when the item's variable has the selected dimension.
                // Otherwise the variable is kept with no dimension set.
                if (QueryDimensions(SeriesItem.Value).Keys.Contains(dimName))
                {
                  variable.Dimension = _dimensionList.Keys.ToList().ElementAtOrDefault(this.DimensionSelectedIndex);

                  var tempQueryDimVals = QueryDimensionValues(varName, dimName);

                  // Values are collected first and removed afterwards, because removing from
                  // dimensionValue while enumerating it would throw. The list is shared by all
                  // items, so a value removed for one item stays removed for later ones. For
                  // example, [2000, 2005] checked against queried values {"2000"} leaves [2000].
                  var removalIndexes = new List<double>();
                  if (dimensionValue != null)
                  {
                    foreach (double dimVal in dimensionValue)
                    {
                      // The comparison uses the string form, so a value survives only if its
                      // ToString output exactly matches the queried text.
                      if (!tempQueryDimVals.Contains(dimVal.ToString()))
                      {
                        removalIndexes.Add(dimVal);
                      }
                    }
                    removalIndexes.ForEach(it => dimensionValue.Remove(it));
                    variable.DimensionValues = dimensionValue.ToArray();
                  }
                  else
                  {
                    // When the dimension matches but no dimension values were parsed, the item is
                    // left out.
                    tempValueIsValid = false;
                  }
                }
              }
              if (tempValueIsValid)
              {
                variables.Add(variable);
              }
            }
          }

          // If no item qualified, Variables stays null from the reset above.
          if (variables.Count > 0)
          {
            temporalProfileSeries.Variables = variables.ToArray();
          }
        }
        else if (this.PlotType == ChartTemporalProfilePlotType.Line || IsChangeDetection)
        {
          CIMChartTemporalProfileBands bands = new CIMChartTemporalProfileBands();

          // All bands share one variable: the key at VariableSelectedIndex in _variableList,
          // translated through _variableNameMap.
          _variableNameMap.TryGetValue(_variableList.Keys.ToList().ElementAtOrDefault(this.VariableSelectedIndex), out string variableName);
          bands.Variable = variableName;

          List<CIMChartTemporalProfileBand> bandList = new List<CIMChartTemporalProfileBand>();
          foreach (ObservableCollection<Series> seriesRow in SeriesCollection)
          {
            foreach (Series SeriesItem in seriesRow.Where(it => (!String.IsNullOrEmpty(it.Value))))
            {
              CIMChartTemporalProfileBand band = new CIMChartTemporalProfileBand();
              // Band IDs are one less than positions in _bandList, so the entry at position 1
              // becomes band ID 0.
              band.BandID = _bandList.IndexOf(SeriesItem.Value) - 1;

              band.Symbol = SeriesItem.Symbol.MakeSymbolReference();

              // Changing plot type will always clear out the colors set in symbols
              if (this.PlotTypeSelectedIndex == 1)
                band.Symbol.Symbol.SetColor(null);
              
              band.Label = SeriesItem.Label;

              bool tempValueIsValid = true;
              if (this.DimensionSelectedIndex != 0)
              {
                // In non-multidimensional mode the dimension is set by index only, with no check
                // against the variable and no value filtering.
                if (( _mode != esriTemporalProfileMode.esriTemporalProfileModeNonMultidimensional))
                {
                  var tmpVar = _variableList.ElementAtOrDefault(this.VariableSelectedIndex);
                  if (tmpVar.Value == null)
                    return;

                  var varName = tmpVar.Key;

                  var tmpDim = _dimensionList.ElementAtOrDefault(this.DimensionSelectedIndex);
                  if (tmpDim.Value == null) return;

                  var dimName = tmpDim.Key;

                  // Unlike the column branch, this dimension check uses the selected variable, not
                  // the series item's value.
                  if (QueryDimensions(varName).Keys.Contains(dimName))
                  {
                    band.Dimension = _dimensionList.Keys.ToList().ElementAtOrDefault(this.DimensionSelectedIndex);

                    var tempQueryDimVals = QueryDimensionValues(varName, dimName);

                    var removalIndexes = new List<double>();
                    if (dimensionValue != null)
                    {
                      foreach (double dimVal in dimensionValue)
                      {
                        if (!tempQueryDimVals.Contains(dimVal.ToString()))
                        {
                          removalIndexes.Add(dimVal);
                        }
                      }
                      // The same shared filtering as for variables applies, so removals persist
                      // across bands.
                      removalIndexes.ForEach(it => dimensionValue.Remove(it));
                      band.DimensionValues = dimensionValue.ToArray();
                    }
                    else
                    {
                      tempValueIsValid = false;
                    }
                  }
                }
                else
                {
                  band.Dimension = _dimensionList.Keys.ToList().ElementAtOrDefault(this.DimensionSelectedIndex);
                }                                          
              }
              if (tempValueIsValid)
              {
                bandList.Add(band);
              }
            }
          }

          // If no band qualified, Bands stays null from the reset above.
          if (bandList.Count() > 0)
          {
            bands.Bands = bandList.ToArray();
            temporalProfileSeries.Bands = bands;
          }
        }
        else if (this.PlotType == ChartTemporalProfilePlotType.Symbol)
        {
          // The whole series uses one variable and one dimension, and each series item supplies a
          // single dimension value at one location.
          CIMChartTemporalProfileDimensionValues dimensionValues = new CIMChartTemporalProfileDimensionValues();

          _variableNameMap.TryGetValue(_variableList.Keys.ToList().ElementAtOrDefault(this.VariableSelectedIndex), out string variableName);
          dimensionValues.Variable = variableName;

          dimensionValues.Dimension = _dimensionList.Keys.ToList().ElementAtOrDefault(this.DimensionSelectedIndex);

          List<CIMChartTemporalProfileDimensionValue> values = new List<CIMChartTemporalProfileDimensionValue>();
          foreach (ObservableCollection<Series> seriesRow in SeriesCollection)
          {
            foreach (Series SeriesItem in seriesRow.Where(it => (!String.IsNullOrEmpty(it.Value))))
            {
              CIMChartTemporalProfileDimensionValue value = new CIMChartTemporalProfileDimensionValue();

              // The row's position in SeriesCollection becomes the location ID, while the
              // locations above were added in LocationCollection order.
              value.LocationID = SeriesCollection.IndexOf(seriesRow);
              // double.Parse throws on a non-numeric value, which ends the update in the catch
              // block without committing.
              value.Value = double.Parse(SeriesItem.Value);

              value.Symbol = SeriesItem.Symbol.MakeSymbolReference();

              value.Label = SeriesItem.Label;

              values.Add(value);
            }
          }

          if (values.Count() > 0)
          {
            dimensionValues.Values = values.ToArray();
            temporalProfileSeries.DimensionValues = dimensionValues;
          }
        }

        // Change detection overrides the plot type chosen above. Method index 0 is CCDC and 1 is
        // LandTrendR, and any other index adds no arguments.
        if (IsChangeDetection)
        {
          if (ChangeDetectionMethodSelectedIndex == 0)
          {
            //Default plot type for CCDC is disturbance plot
            temporalProfileSeries.PlotType = ChartTemporalProfilePlotType.ContinuousChangeDetectionAndClassification;

            var ccdcArgs = new CIMChartTemporalProfileCCDCArguments();
            // Temporal bands whose Value1 is checked are translated to band IDs with the same
            // minus-one offset used for bands.
            ccdcArgs.TemporalMaskBandIDs =
              this.CCDCOptions.TemporalBands.Where(it => (bool)it.Value1).Select(it => (int)_bandList.IndexOf(it.Value2) - 1).ToArray();
            ccdcArgs.UpdatingFrequency = (double)this.CCDCOptions.UpdatingFrequency;
            ccdcArgs.ChiSquaredThreshold = this.CCDCOptions.ChiSquaredThreshold;
            ccdcArgs.MinimumAnomaly = this.CCDCOptions.MinObservations;

            temporalProfileSeries.CCDCArguments = ccdcArgs;
          }
          else if (ChangeDetectionMethodSelectedIndex == 1)
          {
            //Default plot type for LandTrendR is disturbance plot
            temporalProfileSeries.PlotType = ChartTemporalProfilePlotType.LandTrendR;

            var ltrArgs = new CIMChartTemporalProfileLandTrendRArguments();
            ltrArgs.SnappingDate = LandTrendROptions.SnappingDate;
            ltrArgs.MaximumSegments = LandTrendROptions.MaxSegments;
            ltrArgs.VertexCountOvershoot = LandTrendROptions.VertexOvershootThreshold;
            ltrArgs.SpikeThreshold = LandTrendROptions.SpikeThreshold;
            ltrArgs.RecoveryThreshold = LandTrendROptions.RecoveryThreshold;
            ltrArgs.PreventOneYearRecovery = LandTrendROptions.PreventOneYearRecovery;
            ltrArgs.RecoveryIncreasingTrend = LandTrendROptions.RecoveryHasIncreasingTrend;
            ltrArgs.MinimumObservations = LandTrendROptions.MinObservations;
            ltrArgs.BestModelProportion = LandTrendROptions.BestModelProportion;
            ltrArgs.PValueThreshold = LandTrendROptions.PValueThreshold;

            temporalProfileSeries.LandTrendRArguments = ltrArgs;
          }
        }

        // This call must follow the content branches, because it matches subset definitions
        // against the Variables, Bands or DimensionValues set above.
        await UpdateTimeExtentFromCurrentExtent(temporalProfileSeries);

        // Index 0 aggregates by time, and every other index aggregates by dimension.
        temporalProfileSeries.TimeAggregationType = (this.TimeAggregationTypeSelectedIndex == 0)
          ? ChartTimeAggregationType.Time
          : ChartTimeAggregationType.Dimension;

        temporalProfileSeries.TimeIntervalSize = this.IntervalSize;
        // A negative index, meaning no unit is selected, falls back to years.
        temporalProfileSeries.TimeIntervalUnits = (this.TimeUnitSelectedIndex >= 0)
          ? TimeUnits[this.TimeUnitSelectedIndex].TimeUnits
          : esriTimeUnits.esriTimeUnitsYears;
        temporalProfileSeries.TrimIncompleteTimeInterval = this.TrimIncompleteIntervals;

        // Existing trend line properties are kept and only their color and width are overwritten.
        // A new object is created only when none exists.
        if (temporalProfileSeries.TrendLineSymbolProperties == null)
        {
          temporalProfileSeries.TrendLineSymbolProperties = new CIMChartLineSymbolProperties();
        }
        temporalProfileSeries.TrendLineSymbolProperties.Color = this.TrendLineSwatchesHelper.ColorSwatchesSymbol.GetColor();
        temporalProfileSeries.TrendLineSymbolProperties.Width = this.TrendWidth;

        // An out-of-range index gives the default value of the element type as the fit type.
        temporalProfileSeries.TrendLineFitType = this.RegressionTypes.Values.ToList().ElementAtOrDefault(RegressionMethodSelecectedIndex);
        temporalProfileSeries.TrendOrder = this.TrendOrder;
        temporalProfileSeries.ShowTrendLine = this.ShowTrendLine;

        // Automatic minimum and maximum are always off for axis 0. Axis 1 follows the user's
        // choices, except that categorical data forces both off.
        currentCIMChart.Axes[0].CalculateAutomaticMinimum = false;
        currentCIMChart.Axes[1].CalculateAutomaticMinimum = this.CalculateAutomaticMin;
        if (this.IsCategoricalData)
          currentCIMChart.Axes[1].CalculateAutomaticMinimum = false;

        currentCIMChart.Axes[0].CalculateAutomaticMaximum = false;
        currentCIMChart.Axes[1].CalculateAutomaticMaximum = this.CalculateAutomaticMax;
        if (this.IsCategoricalData)
          currentCIMChart.Axes[1].CalculateAutomaticMaximum = false;

        currentCIMChart.Axes[1].IsLogarithmic = this.IsLogYAxis;        
        currentCIMChart.Axes[1].ValueNumberFormat = YNumberFormatHelper.NumberFormatPickerProps.CurrentNumberFormat;

        // The data-label setting applies to every series in the chart, not only the one edited
        // above.
        Array.ForEach(currentCIMChart.Series,
          s => { s.ShowLabels = this.IsDataLabelOn; });

        // General properties and metadata are applied to the CIM chart and statistics are updated
        // first. Only then is the data-changed flag cleared, when requested or cancelled, and the
        // chart written back and committed.
        UpdateGeneralProperties(currentCIMChart);
        UpdateMetadata(currentCIMChart, refresh);

        UpdateStatistics(null, currentCIMChart);

        if (dataChanged || this.Cancelled)
          await this.SelectedChart.setDataChanged(false);

        await this.SelectedChart.updateCIMChart(currentCIMChart, false);
        await this.SelectedChart.CommitAsync(false);
      }
      catch (Exception ex)
      {
        // Failures are written to Trace and swallowed, and nothing is rethrown to the caller.
        Trace.WriteLine("--- Temporal Profile Chart Properties Data UpdateUpdateTemporalChartProperties : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- Temporal Profile Chart Properties Data UpdateUpdateTemporalChartProperties : end ---");
      }
      finally
      {
        if (closedGate) _canUpdateChart = true;
      }
    }

    /// <summary>
    /// Fills the series' TimeExtent from a StdTime subset definition of the selected raster layer's
    /// multidimensional extent, but only when the series has no extent yet.
    /// </summary>
    private async System.Threading.Tasks.Task UpdateTimeExtentFromCurrentExtent(CIMChartTemporalProfileSeries temporalProfileSeries)
    {
      // The `as` cast gives null when the selected member is not a BasicRasterLayer, and that null
      // is passed on to GetMdimExtentAsync.
      var rasterLayer = this.SelectedMapMember as ArcGIS.Desktop.Mapping.BasicRasterLayer;

      var currentProps = await ChartUtils.GetMdimExtentAsync(rasterLayer);

      // An existing extent is left untouched. The method also returns without change when the
      // layer has no subset definitions. The extent is fetched before this check either way.
      if (temporalProfileSeries.TimeExtent != null ||
        currentProps == null ||
        currentProps.SubsetDefinitions == null) return;

      foreach (CIMRasterDimensionalDefinition definition in currentProps.SubsetDefinitions)
      {
        // Only definitions whose dimension is StdTime are considered. The first match in
        // definition order sets the extent and returns.
        if (definition.DimensionName != "StdTime") continue;

        // Matching follows the branch order in UpdateChartProperties. A column plot matches any
        // variable name, a line or change-detection plot matches the bands' variable, and a symbol
        // plot matches the dimension values' variable.
        if (this.PlotType == ChartTemporalProfilePlotType.Column)
        {
          // Variables, Bands or DimensionValues can be null when no series items qualified;
          // such a definition is then not matched.
          foreach (CIMChartTemporalProfileVariable variable in temporalProfileSeries.Variables ?? new CIMChartTemporalProfileVariable[0])
          {
            if (variable.Name == definition.VariableName)
            {
              temporalProfileSeries.TimeExtent = QueryTimeExtent(definition);
              return;
            }
          }
        }
        else if (this.PlotType == ChartTemporalProfilePlotType.Line || IsChangeDetection)
        {
          if (temporalProfileSeries.Bands != null && definition.VariableName == temporalProfileSeries.Bands.Variable)
          {
            temporalProfileSeries.TimeExtent = QueryTimeExtent(definition);
            return;
          }
        }        
        else if (this.PlotType == ChartTemporalProfilePlotType.Symbol)
        {
          if (temporalProfileSeries.DimensionValues != null && definition.VariableName == temporalProfileSeries.DimensionValues.Variable)
          {
            temporalProfileSeries.TimeExtent = QueryTimeExtent(definition);
            return;
          }
        }
      }

      // When no definition matched, an empty TimeExtent is stored. Whenever the layer had subset
      // definitions, the series therefore leaves this method with a non-null extent.
      temporalProfileSeries.TimeExtent = new TimeExtent();
    }
    #endregion
  }
}
