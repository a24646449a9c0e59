/*
 * Supports a dimensional profile chart's view model with five jobs: setting a series' time extent
 * from the raster layer's multidimensional extent, building line symbols from a palette, showing
 * or hiding location overlay graphics, tearing down the location and series collections, and
 * checking whether the chart's settings are complete. The symbol helpers share the _lineColorIndex
 * counter, so together they step through the palette in one sequence. The teardown helpers run on
 * the UI thread and detach their event handlers before clearing. ParametersValid checks the view
 * model's current selections first and falls back to values saved in the series. When change
 * detection is on, it also accepts the settings if either the CCDC or the LandTrendr option check
 * passes.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Charts
{
    internal partial class DimensionalProfileDataViewModel : ChartViewModelBase
    {
        #region Private members

        /// <summary>
        /// Looks for the "StdTime" subset definition whose variable matches the plot type.
        /// TimeSeries matches any name in the series Variables, the SuperImposed and Filled types
        /// match Bands.Variable, and DimensionValues matches DimensionValues.Variable. The first
        /// match sets TimeExtent and returns. If nothing matches, TimeExtent is reset to a blank
        /// TimeExtent. A match whose definition has no bound arrays gets null from QueryTimeExtent,
        /// not a blank extent.
        /// </summary>
        async private Task UpdateTimeExtentFromCurrentExtent(CIMChartDimensionalProfileSeries dimensionalProfileSeries)
        {
            //update time extent from current extent
            var mdimDef = await ChartUtils.GetMdimExtentAsync(SelectedMapMember as BasicRasterLayer);
            // A missing extent or subset list returns here and leaves the existing TimeExtent
            // untouched, unlike the reset at the end of the method.
            if (mdimDef?.SubsetDefinitions == null)
                return;
            foreach (var dimDef in mdimDef.SubsetDefinitions)
            {
                if (dimDef.DimensionName == "StdTime")
                { //the only one we care about
                    if (PlotType == ChartDimensionalProfilePlotType.TimeSeries)
                    {
                        foreach (var variable in dimensionalProfileSeries.Variables)
                        {
                            if (variable.Name == dimDef.VariableName)
                            {
                                dimensionalProfileSeries.TimeExtent = QueryTimeExtent(dimDef);
                                return;
                            }
                        }
                    }
                    else if (PlotType == ChartDimensionalProfilePlotType.SuperImposed
                      || PlotType == ChartDimensionalProfilePlotType.Filled || PlotType == ChartDimensionalProfilePlotType.FilledSinglePanel)
                    {
                        if (dimDef.VariableName == dimensionalProfileSeries.Bands.Variable)
                        {
                            dimensionalProfileSeries.TimeExtent = QueryTimeExtent(dimDef);
                            return;
                        }
                    }
                    else if (PlotType == ChartDimensionalProfilePlotType.DimensionValues)
                    {
                        if (dimDef.VariableName == dimensionalProfileSeries.DimensionValues.Variable)
                        {
                            dimensionalProfileSeries.TimeExtent = QueryTimeExtent(dimDef);
                            return;
                        }
                    }
                }
            }

            //clear time extent to blank
            dimensionalProfileSeries.TimeExtent = new TimeExtent();
        }

        private TimeExtent QueryTimeExtent(CIMRasterDimensionalDefinition dimDef)
        {
            // A null definition yields null, so callers can receive null as well as a filled
            // extent.
            if (dimDef == null)
            {
                return null;
            }
            TimeExtent timeExtent = null;
            // A TimeExtent is created only when both bound arrays exist, and both MinimumValues[0]
            // and MaximumValues[0] are read. Only the first element of each array is used, and it
            // is read as an OLE Automation date, where 0.0 is midnight 30 Dec 1899 and 1.5 is noon
            // on 31 Dec 1899.
            if (dimDef.MinimumValues != null && dimDef.MaximumValues != null)
            {
                timeExtent = new TimeExtent();
            }
            if (timeExtent != null)
            {
                timeExtent.StartTime = DateTime.FromOADate(dimDef.MinimumValues[0]);
                timeExtent.StartTimeSpecified = true;
                timeExtent.EndTime = DateTime.FromOADate(dimDef.MaximumValues[0]);
                timeExtent.EndTimeSpecified = true;
            }

            return timeExtent;
        }

        /// <summary>
        /// With no color given, takes the palette entry at _lineColorIndex and advances the index.
        /// For example, index 2 uses palette entry 2 and leaves 3 for the next call. A
        /// caller-supplied color does not advance the index.
        /// </summary>
        private CIMSymbol GetTrendLineSymbol(CIMColor color = null)
        {
            if (color == null)
            {
                var tuple = ChartUtils.GetPaletteColor(_lineColorIndex);
                color = CIMColor.CreateRGBColor(tuple.Item1, tuple.Item2, tuple.Item3);
                _lineColorIndex++;
            }

            return SymbolUtil.DefaultLineSymbol(color);
        }

        /// <summary>
        /// Uses the same palette rule as GetTrendLineSymbol but returns a symbol reference instead
        /// of the raw symbol.
        /// </summary>
        private CIMSymbolReference GetLineSymbol(CIMColor color = null)
        {
            if (color == null)
            {
                var tuple = ChartUtils.GetPaletteColor(_lineColorIndex);
                color = CIMColor.CreateRGBColor(tuple.Item1, tuple.Item2, tuple.Item3);
                _lineColorIndex++;
            }
            return SymbolUtil.DefaultLineSymbol(color).MakeSymbolReference();
        }

        /// <summary>
        /// Same body as GetLineSymbol and the same shared counter, so calls to either method
        /// consume consecutive palette colors.
        /// </summary>
        private CIMSymbolReference GetLineSymbol1(CIMColor color = null)
        {
            if (color == null)
            {
                var tuple = ChartUtils.GetPaletteColor(_lineColorIndex);
                color = CIMColor.CreateRGBColor(tuple.Item1, tuple.Item2, tuple.Item3);
                _lineColorIndex++;
            }
            return SymbolUtil.DefaultLineSymbol(color).MakeSymbolReference();
        }

        private void ClearLocationCollection()
        {
            // Each location's overlay graphic is removed and its OnLocationItemChanged handler
            // detached before Clear. Clearing alone would leave the graphics on the map and the
            // handlers attached to the removed items.
            Utilities.RunOnUIThread(() =>
            {
                foreach (var location in LocationCollection)
                {
                    SketchToolset.RemoveOverlayGraphic(location.ID);
                    location.PropertyChanged -= OnLocationItemChanged;
                }

                LocationCollection.Clear();
            });
        }

        /// <summary>
        /// Being async void, callers cannot await this or observe its exceptions. When turning on,
        /// only enabled locations are shown, one awaited call at a time. Disabled locations, and
        /// every location when turning off, are hidden.
        /// </summary>
        private async void ToggleLocationGraphics(bool bTurnOn)
        {

            foreach (var location in LocationCollection)
            {
                if (bTurnOn && location.IsEnabled)
                {
                    await SketchToolset.ShowOverlayGraphicAsync(location.ID);
                }
                else
                    SketchToolset.HideOverlayGraphic(location.ID);
            }
        }

        private void ClearSeriesCollection()
        {
            // SeriesCollection holds inner collections, so both the per-item PropertyChanged and
            // the per-collection CollectionChanged handlers are detached before the outer list is
            // cleared.
            Utilities.RunOnUIThread(() =>
            {
                foreach (var collection in SeriesCollection)
                {
                    foreach (var series in collection)
                    {
                        series.PropertyChanged -= OnSeriesItemChanged;
                    }
                    collection.CollectionChanged -= OnSeriesCollectionChanged;
                }
                SeriesCollection.Clear();
            });
        }

        private void ClearSeriesCollection1()
        {
            // SeriesCollection1 is flat and uses OnSeriesItemChanged1, so only item handlers need
            // detaching.
            Utilities.RunOnUIThread(() =>
            {
                foreach (var series in SeriesCollection1)
                {
                    series.PropertyChanged -= OnSeriesItemChanged1;
                }
                SeriesCollection1.Clear();
            });
        }

        /// <summary>
        /// check whether the current user selected parameters are valid
        /// </summary>
        /// <param name="series">series to check validation</param>
        /// <returns>Boolean value indicating whether the current user selected parameters are valid</returns>
        private bool ParametersValid(CIMChartDimensionalProfileSeries series)
        {
            // Validation for CIMChartDimensionalProfileGraphLocations
            if (LocationCollection == null && series.Locations == null)
            {
                // Fails only when both the view model and the series lack locations.
                return false;
            }
            // allow empty locations only
            if (LocationCollection.Count == 0 || series.Locations.Count() == 0)
            {
                // An empty location list on either side counts as valid at once and skips every
                // later check.
                return true;
            }
            // CIMChartDimensionalProfileGraphFields
            if (XAxisList == null || XAxisList.Count == 0 || string.IsNullOrEmpty(XAxisList.ElementAtOrDefault(XAxisSelectedIndex)?.FieldName))
            {
                // The saved series field is consulted only when the current X-axis choice has no
                // field name. ElementAtOrDefault returns null for an out-of-range index such as
                // -1, which also leads here.
                if (series.Fields.Count() == 0 || string.IsNullOrEmpty(series.Fields[0]))
                {
                    return false;
                }
            }
            // CIMChartDimensionalProfileGraphVariables, CIMChartDimensionalProfileGraphBand(s), CIMChartDimensionalProfileGraphDimensionValue(s)
            if (SeriesCollection == null || SeriesCollection.Count == 0)
            {
                // With no live series selections, the saved series must still provide at least one
                // of three things. These are variables, a band set with a variable and bands, or
                // dimension values with a variable, a dimension and values.
                if ((series.Variables == null || series.Variables.Count() == 0) &&
                    (series.Bands == null || string.IsNullOrEmpty(series.Bands.Variable) || series.Bands.Bands == null || series.Bands.Bands.Count() == 0) &&
                    (series.DimensionValues == null || string.IsNullOrEmpty(series.DimensionValues.Variable) || string.IsNullOrEmpty(series.DimensionValues.Dimension) || series.DimensionValues.Values == null || series.DimensionValues.Values.Count() == 0))
                {
                    return false;
                }
            }
            // If every inner item has an empty Value, the settings count as valid and later checks
            // are skipped. All also returns true for an empty SeriesCollection.
            if (SeriesCollection.All((it) => it.All(si => string.IsNullOrEmpty(si.Value))))
            {
                return true;
            }
            // CIMChartDimensionalProfileGraphDimensionValues
            if (IsDimensionValuesVisible)
            {
                // The dimension-values check applies only while those controls are visible. It
                // then falls back to the first saved variable's or first saved band's
                // DimensionValues.
                if (SeriesCollection1 == null || SeriesCollection1.Count == 0 || SeriesCollection1.All(it => string.IsNullOrEmpty(it.Value)))
                {
                    if ((series.Variables == null ||
                            series.Variables.FirstOrDefault().DimensionValues == null || series.Variables.FirstOrDefault().DimensionValues.Count() == 0) &&
                        (series.Bands == null ||
                            series.Bands.Bands.FirstOrDefault().DimensionValues == null || series.Bands.Bands.FirstOrDefault().DimensionValues.Count() == 0))
                    {
                        return false;
                    }
                }
            }
            // profile chart type
            if (PlotType == ChartDimensionalProfilePlotType.SuperImposed)
            {
                // SuperImposed requires a selected variable only for multidimensional data.
                if (IsMultidimensional &&
                    (Variables == null || Variables.Count == 0 || string.IsNullOrEmpty(Variables.ElementAtOrDefault(VariableSelectedIndex))))
                {
                    return false;
                }
            }
            else if (PlotType == ChartDimensionalProfilePlotType.DimensionValues)
            {
                if (Variables == null || Variables.Count == 0 ||
                    string.IsNullOrEmpty(Variables.ElementAtOrDefault(VariableSelectedIndex)))
                {
                    return false;
                }
                // The dimension index is looked up in the key order of _dimensions, while the
                // emptiness check uses Dimensions.
                if (Dimensions == null || Dimensions.Count == 0 ||
                    string.IsNullOrEmpty(_dimensions.Keys.ToList().ElementAtOrDefault(DimensionSelectedIndex)))
                {
                    return false;
                }
            }
            // CCDC and LandTrendr options
            if (IsChangeDetection &&
                !CCDCOptionsValid(series) && !LandTrendrOptionsValid(series))
            { //neither option validation succeeded
                return false;
            }
            // With change detection off, CCDC and LandTrendr options are never consulted.
            return true;
        }

        private bool CCDCOptionsValid(CIMChartDimensionalProfileSeries series)
        {
            var ccdcOptions = series.CCDCArguments;
            // Without live CCDC options this fails even if the series has saved arguments.
            if (CCDCOptions == null) { return false; }
            // chi
            if (!double.TryParse(CCDCOptions.ChiSquaredThreshold.ToString(), out double chi))
            { //try with its saved value
                // Each setting is turned into text and reparsed. A setting fails only when both
                // the live value and the saved series value fail to parse.
                if (!double.TryParse(ccdcOptions.ChiSquaredThreshold.ToString(), out chi))
                {
                    return false;
                }
            }
            // min
            if (!double.TryParse(CCDCOptions.MinObservations.ToString(), out double min))
            { //try with its saved value
                if (!double.TryParse(ccdcOptions.MinimumAnomaly.ToString(), out min))
                {
                    return false;
                }
            }

            // UpdatingFrequency must parse as an integer. For example, "12" passes, while "12.5"
            // fails and falls back to the saved value.
            if (!int.TryParse(CCDCOptions.UpdatingFrequency.ToString(), out int u))
            { //try with its saved value
                if (!int.TryParse(ccdcOptions.UpdatingFrequency.ToString(), out u))
                {
                    return false;
                }
            }

            return true;
        }

        private bool LandTrendrOptionsValid(CIMChartDimensionalProfileSeries series)
        {
            var landTrendrOptions = series.LandTrendrArguments;
            // Without live LandTrendr options this fails even if the series has saved arguments.
            if (LandTrendrOptions == null) { return false; }
            // bestModelProportion
            if (!double.TryParse(LandTrendrOptions.BestModelProportion.ToString(), out double bestModelProportion))
            { //try with its saved value
                if (!double.TryParse(landTrendrOptions.BestModelProportion.ToString(), out bestModelProportion))
                {
                    return false;
                }
            }
            // maxSegments
            if (!int.TryParse(LandTrendrOptions.MaxSegments.ToString(), out int maxSegments))
            { //try with its saved value
                if (!int.TryParse(landTrendrOptions.MaximumSegments.ToString(), out maxSegments))
                {
                    return false;
                }
            }
            // minObservations
            if (!int.TryParse(LandTrendrOptions.MinObservations.ToString(), out int minObservations))
            { //try with its saved value
                if (!int.TryParse(landTrendrOptions.MinimumObservations.ToString(), out minObservations))
                {
                    return false;
                }
            }
            // pValueThreshold
            if (!double.TryParse(LandTrendrOptions.PValueThreshold.ToString(), out double pValueThreshold))
            { //try with its saved value
                if (!double.TryParse(landTrendrOptions.PValueThreshold.ToString(), out pValueThreshold))
                {
                    return false;
                }
            }

            // recoveryThreshold
            if (!double.TryParse(LandTrendrOptions.RecoveryThreshold.ToString(), out double recoveryThreshold))
            { //try with its saved value
                if (!double.TryParse(landTrendrOptions.RecoveryThreshold.ToString(), out recoveryThreshold))
                {
                    return false;
                }
            }

            // snappingDate
            if (string.IsNullOrEmpty(LandTrendrOptions.SnappingDate) && string.IsNullOrEmpty(landTrendrOptions?.SnappingDate))
            {
                // A snapping date is required from at least one source, live or saved.
                return false;
            }

            // Both results start as a single false, so a source with no date counts as invalid in
            // the final comparison.
            var isSnappingDateValid = new bool[] { false };
            var isSnappingDateValid1 = new bool[] { false };

            if (!string.IsNullOrEmpty(LandTrendrOptions.SnappingDate))
            {
                var split = LandTrendrOptions.SnappingDate.Split('-');
                // The date must split on '-' into exactly two parts. "2000-06" passes, but "2000"
                // or "2000-06-15" ends validation here, whichever source it comes from.
                if (split.Length != 2)
                {
                    return false;
                }
                // Each part must parse as an integer. "2000-06" gives {true, true}.
                isSnappingDateValid = split.Select(it => int.TryParse(it, out int _)).ToArray();
            }

            if (landTrendrOptions != null && !string.IsNullOrEmpty(landTrendrOptions.SnappingDate))
            {
                var split = landTrendrOptions.SnappingDate.Split('-');
                if (split.Length != 2)
                {
                    return false;
                }
                isSnappingDateValid1 = split.Select(it => int.TryParse(it, out int _)).ToArray();
            }

            // The snapping date passes if either source is all true. For example, live "2000-06"
            // with no saved date gives {true, true} and {false}, and the first array has no false.
            if (isSnappingDateValid.Any(it => !it))
            {
                if (isSnappingDateValid1.Any(it => !it))
                {
                    return false;
                }
            }

            // spikeThreshold
            if (!double.TryParse(LandTrendrOptions.SpikeThreshold.ToString(), out double spikeThreshold))
            { //try with its saved value
                if (!double.TryParse(landTrendrOptions.SpikeThreshold.ToString(), out spikeThreshold))
                {
                    return false;
                }
            }

            // vertexOvershootThreshold
            if (!int.TryParse(LandTrendrOptions.VertexOvershootThreshold.ToString(), out int res))
            { //try with its saved value
                // The live VertexOvershootThreshold is checked against the saved
                // VertexCountOvershoot, and both must parse as integers.
                if (!int.TryParse(landTrendrOptions.VertexCountOvershoot.ToString(), out res))
                {
                    return false;
                }
            }

            // Reaching here means every LandTrendr setting parsed from at least one source.
            return true;
        }
        #endregion
    }
}
