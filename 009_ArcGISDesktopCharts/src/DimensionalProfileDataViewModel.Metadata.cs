/*
 * Builds the JSON that a dimensional profile chart keeps in CIMChart.MetaData, and holds the view
 * model's handlers and bindable properties for that chart. UpdateMetadata reads the previous
 * "series" list from MetaData, rebuilds one entry per plotted series from the first chart series,
 * and writes the list back. The plot type and PlotTypeSelectedIndex decide which series are built.
 * Each entry gets a composite id and a Refresh flag taken from that earlier list.
 * LocationCollection is shared state: it maps displayed location labels to OriginalLabel for the
 * ids, and holds the enabled flags that OnDimensionalProfileSelectionChanged copies onto the chart
 * definition through QueuedTask.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Text.Json;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Charts.LocalResources;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataSourcesRaster;

namespace ArcGIS.Desktop.Charts
{
    internal partial class DimensionalProfileDataViewModel : ChartViewModelBase
    {
        #region Help Methods

        /// <summary>
        /// Rebuilds MetaData from the current series definition. An entry's Refresh is false only
        /// when refresh is false and the earlier metadata already held an entry with the same id;
        /// every other case gives true. Example: earlier ids {"7|temp"}, new ids "7|temp" and
        /// "9|temp", refresh false: Refresh becomes false and true. With refresh true, every entry
        /// gets true.
        /// </summary>
        private void UpdateMetadata(CIMChart chart, bool refresh)
        {
            // A null chart leaves everything unchanged.
            if (chart == null)
                return;

            // Only the first series of the chart is read. The whole method works from this
            // dimensional profile series.
            var dimensionalProfileSeries = chart.Series[0] as CIMChartDimensionalProfileSeries;
            List<Dictionary<string, object>> metadataPS = new();

            // Returns before MetaData is written, so any earlier metadata stays as it was. This
            // happens when there are no locations, or when variables, bands and dimension values
            // are all null.
            if (dimensionalProfileSeries.Locations == null
                || (dimensionalProfileSeries.Variables == null && dimensionalProfileSeries.Bands == null && dimensionalProfileSeries.DimensionValues == null))
                return;

            // Stays an empty list when MetaData is empty, so no id can match and every entry gets
            // Refresh true.
            List<Dictionary<string, object>> previousSeries = new();
            if (!string.IsNullOrEmpty(chart.MetaData))
            {
                // Expects the same {"series":[...]} shape that is written at the end of this
                // method. Values deserialized as object come back as JsonElement. Calling ToString
                // on a string element gives its text, which is how the id comparisons below work.
                Dictionary<string, List<Dictionary<string, object>>> previousChartProperties = JsonSerializer.Deserialize<Dictionary<string, List<Dictionary<string, object>>>>(chart.MetaData);
                // TryGetValue sets previousSeries to null when the "series" key is absent. This is
                // why every Refresh check also tests previousSeries for null.
                if (previousChartProperties != null)
                    previousChartProperties.TryGetValue("series", out previousSeries);
            }
           
            // Builds one entry per location and variable, so 2 locations and 3 variables give 6
            // entries. Only this branch adds "xAxis", and its chartType value is
            // "dimensionProfile" rather than the "dimensionalProfile" used by the other branches.
            if (IsDimensionProfile)
            {
                for (int i = 0; i < dimensionalProfileSeries.Locations.Count(); i++)
                {
                    // Locations is read by position through GetValue. The cast gives the
                    // location's symbol, label and enabled flag used in every field below.
                    var location = dimensionalProfileSeries.Locations.GetValue(i) as CIMChartLocationDefinition;

                    for (int j = 0; j < dimensionalProfileSeries.Variables.Count(); j++)
                    {
                        var var = dimensionalProfileSeries.Variables.GetValue(j) as CIMChartDimensionalProfileVariable;
                        // A variable with dimension values gets an id that ends with its dimension
                        // and first dimension value. A variable without them gets only location
                        // and variable name. In both cases the variable still yields a single
                        // entry.
                        if (var.DimensionValues != null)
                        {
                            Dictionary<string, object> metadataVC = new();

                            // Sizes come from GetSymbolSize on the location and variable symbols.
                            // Colours are cast to CIMRGBColor and converted to CSS strings by
                            // ToCSSColor.
                            metadataVC.Add("location_size", location.Symbol.Symbol.GetSymbolSize());
                            metadataVC.Add("location_color_fill", (location.Symbol.Symbol.GetColor() as CIMRGBColor).ToCSSColor());
                            metadataVC.Add("series_width", var.Symbol.Symbol.GetSymbolSize());
                            metadataVC.Add("series_color_fill", (var.Symbol.Symbol.GetColor() as CIMRGBColor).ToCSSColor());
                            // The label joins the displayed location label and the variable label
                            // with " - ", for example "Well A - temp".
                            metadataVC.Add("label", location.Label + " - " + var.Label);
                            metadataVC.Add("enabled", location.Enabled);
                            metadataVC.Add("chartType", "dimensionProfile");
                            // The x-axis value is the first entry of the series' Fields array.
                            metadataVC.Add("xAxis", dimensionalProfileSeries.Fields[0]);
                            // Finds the LocationCollection item whose displayed Label equals this
                            // location's label, and uses its OriginalLabel in the id instead of
                            // the displayed label.
                            string objId = LocationCollection.Where(it => it.Label == location.Label).FirstOrDefault().OriginalLabel;
                            // Only the first dimension value goes into the id. Example:
                            // OriginalLabel "7", variable "temp", dimension "depth", first value
                            // 10 gives "7|temp|depth|10".
                            string id = objId + "|" + var.Name + "|" + var.Dimension + "|" +  var.DimensionValues.FirstOrDefault().ToString();
                            metadataVC.Add("id", id);
                            // Looks for an earlier entry with the same id. A match keeps Refresh
                            // false unless the caller forced a refresh.
                            if (!refresh &&  previousSeries != null && previousSeries.Where(it => it["id"].ToString() == id).Count() > 0)
                            {
                                metadataVC.Add("Refresh", false);
                            }
                            else
                            {
                                metadataVC.Add("Refresh", true);
                            }
                            
                            metadataPS.Add(metadataVC);
                        }
                        else
                        {
                            // Same fields as the branch above. Here the id has no dimension part
                            // because the variable has no dimension values.
                            Dictionary<string, object> metadataVC = new();

                            metadataVC.Add("location_size", location.Symbol.Symbol.GetSymbolSize());
                            metadataVC.Add("location_color_fill", (location.Symbol.Symbol.GetColor() as CIMRGBColor).ToCSSColor());
                            metadataVC.Add("series_width", var.Symbol.Symbol.GetSymbolSize());
                            metadataVC.Add("series_color_fill", (var.Symbol.Symbol.GetColor() as CIMRGBColor).ToCSSColor());
                            metadataVC.Add("label", location.Label + " - " + var.Label);
                            metadataVC.Add("enabled", location.Enabled);
                            metadataVC.Add("chartType", "dimensionProfile");
                            metadataVC.Add("xAxis", dimensionalProfileSeries.Fields[0]);

                            string objId = LocationCollection.Where(it => it.Label == location.Label).FirstOrDefault().OriginalLabel;
                            // Example: OriginalLabel "7" and variable "temp" give "7|temp".
                            string id = objId + "|" + var.Name;
                            metadataVC.Add("id", id);
                            if (!refresh && previousSeries != null && previousSeries.Where(it => it["id"].ToString() == id).Count() > 0)
                            {
                                metadataVC.Add("Refresh", false);
                            }
                            else
                            {
                                metadataVC.Add("Refresh", true);
                            }
                           
                            metadataPS.Add(metadataVC);
                        }
                    }
                       
                }
            }

            else if (PlotType == ChartDimensionalProfilePlotType.ScatterPlot)
            {
                // Scatter plot. A variable with dimension values gets one entry per value, so 2
                // locations × 1 variable × 4 values give 8 entries. A variable without them gets
                // one entry. Entries here carry no "xAxis" key.
                for (int i = 0; i < dimensionalProfileSeries.Locations.Count(); i++)
                {
                    var location = dimensionalProfileSeries.Locations.GetValue(i) as CIMChartLocationDefinition;

                    for (int j = 0; j < dimensionalProfileSeries.Variables.Count(); j++)
                    {
                        var var = dimensionalProfileSeries.Variables.GetValue(j) as CIMChartDimensionalProfileVariable;
                        if (var.DimensionValues != null)
                        {
                            // The location colour is computed once per variable and reused for
                            // each of its dimension value entries.
                            string locationColor = (location.Symbol.Symbol.GetColor() as CIMRGBColor).ToCSSColor();
                            // DimensionValuesSymbols and DimensionValuesLabels are indexed by the
                            // same k as DimensionValues, so they are read as parallel arrays.
                            for (int k = 0; k < var.DimensionValues.Count(); k++)
                            {
                                CIMSymbol dimValSymbol = null;
                                string dimValColor = string.Empty;
                                // When PlotTypeSelectedIndex is 1, each dimension value uses its
                                // own symbol and colour. With any other index, series_color_fill
                                // stays an empty string and the width comes from the variable
                                // symbol.
                                if (PlotTypeSelectedIndex == 1)
                                {
                                    dimValSymbol = var.DimensionValuesSymbols[k].Symbol;
                                    dimValColor = (dimValSymbol.GetColor() as CIMRGBColor).ToCSSColor();
                                }
                                Dictionary<string, object> metadataVC = new();

                                metadataVC.Add("location_size", location.Symbol.Symbol.GetSymbolSize());
                                metadataVC.Add("location_color_fill", locationColor);
                                // The null-coalescing picks the per-value symbol when one was
                                // taken above, and otherwise falls back to the variable's symbol.
                                metadataVC.Add("series_width", (dimValSymbol ?? var.Symbol.Symbol).GetSymbolSize());
                                metadataVC.Add("series_color_fill", dimValColor);
                                // The label adds the dimension value's label, for example "Well A
                                // - temp - 2019".
                                metadataVC.Add("label", location.Label + " - " + var.Label + " - " + var.DimensionValuesLabels[k]);
                                metadataVC.Add("enabled", location.Enabled);
                                metadataVC.Add("chartType", "dimensionalProfile");
                                string objId = LocationCollection.Where(it => it.Label == location.Label).FirstOrDefault().OriginalLabel;
                                // Each dimension value gets its own id. Example: "7|temp|depth|20"
                                // for k pointing at value 20.
                                string id = objId + "|" + var.Name + "|" + var.Dimension + "|" + var.DimensionValues[k].ToString();
                                metadataVC.Add("id", id);
                                if (!refresh && previousSeries != null && previousSeries.Where(it => it["id"].ToString() == id).Count() > 0)
                                {
                                    metadataVC.Add("Refresh", false);
                                }
                                else
                                {
                                    metadataVC.Add("Refresh", true);
                                }
                                
                                metadataPS.Add(metadataVC);
                            }
                        }
                        else
                        {
                            string locationColor = (location.Symbol.Symbol.GetColor() as CIMRGBColor).ToCSSColor();
                            string seriesColor = (var.Symbol.Symbol.GetColor() as CIMRGBColor).ToCSSColor();
                            // When PlotTypeSelectedIndex is 1, the series line takes the location
                            // colour instead of the variable's own colour.
                            if (PlotTypeSelectedIndex == 1)
                            {
                                seriesColor = locationColor;
                            }

                            Dictionary<string, object> metadataVC = new();

                            metadataVC.Add("location_size", location.Symbol.Symbol.GetSymbolSize());
                            metadataVC.Add("location_color_fill", locationColor);
                            metadataVC.Add("series_width", var.Symbol.Symbol.GetSymbolSize());
                            metadataVC.Add("series_color_fill", seriesColor);
                            metadataVC.Add("label", location.Label + " - " + var.Label);
                            metadataVC.Add("enabled", location.Enabled);
                            metadataVC.Add("chartType", "dimensionalProfile");
                            string objId = LocationCollection.Where(it => it.Label == location.Label).FirstOrDefault().OriginalLabel;
                            // Id without dimension part, for example "7|temp".
                            string id = objId + "|" + var.Name;
                            metadataVC.Add("id", id);
                            if (!refresh && previousSeries != null && previousSeries.Where(it => it["id"].ToString() == id).Count() > 0)
                            {
                                metadataVC.Add("Refresh", false);
                            }
                            else
                            {
                                metadataVC.Add("Refresh", true);
                            }
                            
                            metadataPS.Add(metadataVC);
                        }
                    }

                }
            }

            else if (PlotType == ChartDimensionalProfilePlotType.ContinuousChangeDetection
                 || PlotType == ChartDimensionalProfilePlotType.ContinuousChangeDetectionScatterPlot
                 || PlotType == ChartDimensionalProfilePlotType.LandTrendr)
            {
                // Change detection and LandTrendr plots iterate Bands.Bands instead of Variables.
                // The variable name comes once from Bands.Variable, and each band adds its BandID
                // to the id, so bands of the same variable stay distinct.
                for (int i = 0; i < dimensionalProfileSeries.Locations.Count(); i++)
                {
                    var location = dimensionalProfileSeries.Locations.GetValue(i) as CIMChartLocationDefinition;

                    for (int j = 0; j < dimensionalProfileSeries.Bands.Bands.Count(); j++)
                    {
                        // Each band carries its own symbol, label, dimension and optional
                        // dimension values, and is handled like a variable in the scatter branch.
                        var band = dimensionalProfileSeries.Bands.Bands.GetValue(j) as CIMChartDimensionalProfileBand;
                        if (band.DimensionValues != null)
                        {
                            string locationColor = (location.Symbol.Symbol.GetColor() as CIMRGBColor).ToCSSColor();
                            for (int k = 0; k < band.DimensionValues.Count(); k++)
                            {
                                CIMSymbol dimValSymbol = null;
                                string dimValColor = string.Empty;
                                // As in the scatter branch, index 1 switches to
                                // per-dimension-value symbols. Otherwise the colour stays empty
                                // and the band symbol gives the width.
                                if (PlotTypeSelectedIndex == 1)
                                {
                                    dimValSymbol = band.DimensionValuesSymbols[k].Symbol;
                                    dimValColor = (dimValSymbol.GetColor() as CIMRGBColor).ToCSSColor();
                                }
                                Dictionary<string, object> metadataVC = new();

                                metadataVC.Add("location_size", location.Symbol.Symbol.GetSymbolSize());
                                metadataVC.Add("location_color_fill", locationColor);
                                metadataVC.Add("series_width", (dimValSymbol ?? band.Symbol.Symbol).GetSymbolSize());
                                metadataVC.Add("series_color_fill", dimValColor);
                                // DimensionValuesLabels[k] is read with the same k as
                                // DimensionValues, so the band's arrays must stay in step.
                                metadataVC.Add("label", location.Label + " - " + band.Label + " - " + band.DimensionValuesLabels[k]);
                                metadataVC.Add("enabled", location.Enabled);
                                metadataVC.Add("chartType", "dimensionalProfile");
                                string objId = LocationCollection.Where(it => it.Label == location.Label).FirstOrDefault().OriginalLabel;
                                // Example: OriginalLabel "7", variable "v", dimension "d", value
                                // 5, BandID 2 give "7|v|d|5|2".
                                string id = objId + "|" + dimensionalProfileSeries.Bands.Variable + "|" + band.Dimension + "|" + band.DimensionValues[k].ToString() + "|" + band.BandID.ToString();
                                metadataVC.Add("id", id);
                                if (!refresh && previousSeries != null && previousSeries.Where(it => it["id"].ToString() == id).Count() > 0)
                                {
                                    metadataVC.Add("Refresh", false);
                                }
                                else
                                {
                                    metadataVC.Add("Refresh", true);
                                }
                                metadataPS.Add(metadataVC);
                            }
                        }
                        else
                        {
                            string locationColor = (location.Symbol.Symbol.GetColor() as CIMRGBColor).ToCSSColor();
                            string seriesColor = (band.Symbol.Symbol.GetColor() as CIMRGBColor).ToCSSColor();
                            // With index 1 the band line reuses the location colour, as in the
                            // scatter branch.
                            if (PlotTypeSelectedIndex == 1)
                            {
                                seriesColor = locationColor;
                            }

                            Dictionary<string, object> metadataVC = new();

                            metadataVC.Add("location_size", location.Symbol.Symbol.GetSymbolSize());
                            metadataVC.Add("location_color_fill", locationColor);
                            metadataVC.Add("series_width", band.Symbol.Symbol.GetSymbolSize());
                            metadataVC.Add("series_color_fill", seriesColor);
                            metadataVC.Add("label", location.Label + " - " + band.Label);
                            metadataVC.Add("enabled", location.Enabled);
                            metadataVC.Add("chartType", "dimensionalProfile");
                            string objId = LocationCollection.Where(it => it.Label == location.Label).FirstOrDefault().OriginalLabel;
                            // Example without dimension values: "7|v|2".
                            string id = objId + "|" + dimensionalProfileSeries.Bands.Variable + "|" + band.BandID.ToString();
                            metadataVC.Add("id", id);
                            if (!refresh && previousSeries != null && previousSeries.Where(it => it["id"].ToString() == id).Count() > 0)
                            {
                                metadataVC.Add("Refresh", false);
                            }
                            else
                            {
                                metadataVC.Add("Refresh", true);
                            }
                            metadataPS.Add(metadataVC);
                        }
                    }
                }
            }
            else if (PlotType == ChartDimensionalProfilePlotType.DimensionValuesComparison)
            {
                // Dimension values comparison: one entry per entry of DimensionValues.Values
                // rather than per location. The variable and dimension in the id are shared across
                // all entries.
                for (int i = 0; i < dimensionalProfileSeries.DimensionValues.Values.Count(); i++)
                {
                    var dv = dimensionalProfileSeries.DimensionValues.Values.GetValue(i) as CIMChartDimensionalProfileDimensionValue;
                    // LocationID is used directly as a position in the Locations array, so it must
                    // be a valid index into that array.
                    var location = dimensionalProfileSeries.Locations.GetValue(dv.LocationID) as CIMChartLocationDefinition;

                    Dictionary<string, object> metadataVC = new();

                    metadataVC.Add("location_size", location.Symbol.Symbol.GetSymbolSize());
                    metadataVC.Add("location_color_fill", (location.Symbol.Symbol.GetColor() as CIMRGBColor).ToCSSColor());
                    metadataVC.Add("series_width", dv.Symbol.Symbol.GetSymbolSize());
                    metadataVC.Add("series_color_fill", (dv.Symbol.Symbol.GetColor() as CIMRGBColor).ToCSSColor());
                    // The label joins the location label and the dimension value's own label.
                    metadataVC.Add("label", location.Label + " - " + dv.Label);
                    metadataVC.Add("enabled", location.Enabled);
                    metadataVC.Add("chartType", "dimensionalProfile");
                    string objId = LocationCollection.Where(it => it.Label == location.Label).FirstOrDefault().OriginalLabel;
                    // Example: OriginalLabel "7", variable "v", dimension "d", value 3 give
                    // "7|v|d|3".
                    string id = objId + "|" + dimensionalProfileSeries.DimensionValues.Variable + "|" + dimensionalProfileSeries.DimensionValues.Dimension + "|" + dv.Value.ToString();
                    metadataVC.Add("id", id);
                    if (!refresh && previousSeries != null && previousSeries.Where(it => it["id"].ToString() == id).Count() > 0)
                    {
                        metadataVC.Add("Refresh", false);
                    }
                    else
                    {
                        metadataVC.Add("Refresh", true);
                    }
                    metadataPS.Add(metadataVC);
                }
            }


            // Replaces MetaData as a whole, in the same {"series":[...]} shape that the next call
            // reads back as its previous series. When no branch matches the plot type, an empty
            // series list is written.
            Dictionary<string, List<Dictionary<string, object>>> metadataJson = new();
            metadataJson.Add("series", metadataPS);
            chart.MetaData = JsonSerializer.Serialize(metadataJson);
        }


        #endregion Help Methods

        #region Handling events and notifications

        /// <summary>
        /// Creating a change detection chart only calls UpdateChartProperties with both flags true.
        /// </summary>
        private void OnCreateChangeDetectionChart()
        {
            UpdateChartProperties(true, true);
        }

        /// <summary>
        /// async void: exceptions raised in the try block, including from the awaited validations,
        /// are caught below rather than reaching the caller. Nothing runs unless IsChangeDetection
        /// is set.
        /// </summary>
        private async void ValidateInput()
        {
            if (IsChangeDetection)
            {
                try
                {
                    // With no raster data source available, validation is skipped silently.
                    var dsr = ChartsModule.DataSourceRasterInternal;
                    if (dsr == null) { return; }
                    // If XAxisSelectedIndex is past the end of XAxisList, ElementAtOrDefault gives
                    // null. Reading FieldName then throws, and that exception ends in the catch
                    // below.
                    var field = XAxisList.ElementAtOrDefault(XAxisSelectedIndex).FieldName;

                    // Index 0 validates CCDC and index 1 validates LandTrendr, matching the order
                    // of ChangeDetectionMethodTypes. Other indices do nothing.
                    if (PlotTypeSelectedIndex == 0) //CCDC
                    {
                        await dsr.ValidateCCDCAsync(Project.Current.GetID(), SelectedMapMember.Map.URI,
                            SelectedMapMember.URI, field);
                    }
                    else if (PlotTypeSelectedIndex == 1) // LandTrendr
                    {
                        // LandTrendr validation also passes the minimum observation count from
                        // LandTrendrOptions.
                        await dsr.ValidateLandTrendrAsync(Project.Current.GetID(), SelectedMapMember.Map.URI,
                            SelectedMapMember.URI, field, LandTrendrOptions.MinObservations);
                    }
                }
                catch (Exception ex)
                {
                    // The exception message is shown through MessageLabelText instead of being
                    // rethrown.
                    MessageLabelText = ex.Message;
                }
            }
        }

        #endregion Handling events and notifications

        #region Binding properties


        /// <summary>
        /// The automatic minimum and maximum flags for the x, secondary x and y axes only store the
        /// value and raise change notification through SetProperty. Setting them does not update
        /// the chart here.
        /// </summary>
        public bool CalculateAutomaticXMin
        {
            get
            {
                return _bCalculateAutomaticXMin;
            }
            set
            {
                SetProperty(ref _bCalculateAutomaticXMin, value, () => CalculateAutomaticXMin);
            }
        }
        public bool CalculateAutomaticXMax
        {
            get
            {
                return _bCalculateAutomaticXMax;
            }
            set
            {
                SetProperty(ref _bCalculateAutomaticXMax, value, () => CalculateAutomaticXMax);
            }
        }
        public bool CalculateAutomaticSecondaryXMin
        {
            get
            {
                return _bCalculateAutomaticSecondaryXMin;
            }
            set
            {
                SetProperty(ref _bCalculateAutomaticSecondaryXMin, value, () => CalculateAutomaticSecondaryXMin);
            }
        }
        public bool CalculateAutomaticSecondaryXMax
        {
            get
            {
                return _bCalculateAutomaticSecondaryXMax;
            }
            set
            {
                SetProperty(ref _bCalculateAutomaticSecondaryXMax, value, () => CalculateAutomaticSecondaryXMax);
            }
        }

        public bool CalculateAutomaticYMin
        {
            get
            {
                return _bCalculateAutomaticYMin;
            }
            set
            {
                SetProperty(ref _bCalculateAutomaticYMin, value, () => CalculateAutomaticYMin);
            }
        }
        public bool CalculateAutomaticYMax
        {
            get
            {
                return _bCalculateAutomaticYMax;
            }
            set
            {
                SetProperty(ref _bCalculateAutomaticYMax, value, () => CalculateAutomaticYMax);
            }
        }

        /// <summary>
        /// Unlike the axis flags, a real change here also pushes the chart properties again.
        /// </summary>
        public bool IsDataLabelOn
        {
            get
            {
                return _bIsDataLabelOn;
            }
            set
            {
            	// SetProperty returns true only when the value changed, so setting the same value
            	// does not call UpdateChartProperties.
            	if (SetProperty(ref _bIsDataLabelOn, value, () => IsDataLabelOn))
                {
                    UpdateChartProperties(false, true);
                }
            }
        }

        /// <summary>
        /// Plain auto property: setting it raises no change notification.
        /// </summary>
        public bool IsCategoricalPlot { get; set; }

        public bool IsLocationSymbolEnabled => true;

        /// <summary>
        /// True unless PlotTypeSelectedIndex is 1 on a plot that is not a dimension profile. With
        /// index 1 on a dimension profile, this property and IsSeriesSymbolVisible1 are both true.
        /// </summary>
        public bool IsSeriesSymbolVisible => PlotTypeSelectedIndex != 1 || IsDimensionProfile;

        public bool IsSeriesSymbolVisible1 => PlotTypeSelectedIndex == 1;

        public bool IsCreateButtonEnabled
        {
            get
            {
                return _isCreateButtonEnabled;
            }
            set
            {
                SetProperty(ref _isCreateButtonEnabled, value, () => IsCreateButtonEnabled);
            }
        }

        /// <summary>
        /// A new collection is built on every get. Its order, CCDC then LandTrendr, is what gives
        /// indices 0 and 1 their meaning in ValidateInput.
        /// </summary>
        public ObservableCollection<string> ChangeDetectionMethodTypes
        {
            get
            {
                var source = new ObservableCollection<string>
                {
                    ChartPaneRes.DimensionalProfilePlotTypeCCDC,
                    ChartPaneRes.DimensionalProfilePlotTypeLandTrendr
                };

                return source;
            }
        }

        public int ChangeDetectionMethodSelectedIndex
        {
            get
            {
                return _changeDetectionMethodSelectedIndex;
            }
            set
            {
                // On a real change the selected method index is copied into PlotTypeSelectedIndex,
                // so choosing CCDC or LandTrendr also sets index 0 or 1 there. IsPlotTypeVisible
                // is then re-notified.
                if (SetProperty(ref _changeDetectionMethodSelectedIndex, value, () => ChangeDetectionMethodSelectedIndex))
                {
                    PlotTypeSelectedIndex = value;
                    NotifyPropertyChanged(nameof(IsPlotTypeVisible));
                }
            }
        }

        /// <summary>
        /// Applies a selection change from the chart. objID_List is a semicolon-separated list of
        /// location OriginalLabels, and data is a JSON object from displayed label to "true" or
        /// "false". The chart definition is read on the QueuedTask thread, LocationCollection flags
        /// are updated, matching y-value symbols are switched, and the definition is written back.
        /// </summary>
        private async Task OnDimensionalProfileSelectionChanged(string objID_List, string data)
        {
            var chartLayer = SelectedMapMember as ChartLayer;
            // Only chart layers carry a chart definition to update; any other map member ends the
            // handler.
            if (chartLayer == null)
                return;

            CIMChart chart = null;

            await QueuedTask.Run(() =>
            {
                chart = chartLayer.GetChartDefinition() as CIMChart;
            });



            // Update location enabled status if data is not empty
            if (!string.IsNullOrEmpty(data))
            {
                // Every location in LocationCollection must have its label as a key in data,
                // because the indexer below throws for a missing key.
                Dictionary<string, string> colorData = JsonSerializer.Deserialize<Dictionary<string, string>>(data);
                foreach (Location location in LocationCollection)
                {
                    string enable = colorData[location.Label];
                    // A value that does not parse as a boolean leaves that location's IsEnabled
                    // unchanged.
                    if (bool.TryParse(enable, out bool bEnable))
                    {
                        location.IsEnabled = bEnable;
                    }
                }
            }


            // Example: "3;7" gives ["3", "7"]. Each part is compared against symbol ColorValue and
            // location OriginalLabel.
            var loc = objID_List.Split(';');
            for (int i = 0; i < chart.Series.Count(); i++)
            {
                for (int j = 0; j < chart.Series[i].YValueSymbols.Count(); j++)
                {
                    // Each y-value symbol is updated in its own QueuedTask.Run. The chart object
                    // captured from the earlier read is changed in place.
                    await QueuedTask.Run(() =>
                    {
                        for (int k = 0; k < loc.Count(); k++)
                        {
                            // A symbol whose ColorValue equals a listed OriginalLabel takes the
                            // enabled flag of the location with that OriginalLabel, as just set
                            // from data.
                            if (chart.Series[i].YValueSymbols[j].ColorValue == loc[k])
                                chart.Series[i].YValueSymbols[j].Enabled = LocationCollection.Where(it => it.OriginalLabel == loc[k]).FirstOrDefault().IsEnabled;
                        }
                        
                    });
                    
                }
            }

            
            // The changed definition is written back once, after all series and symbols have been
            // updated.
            await QueuedTask.Run(() =>
            {
                chartLayer.SetChartDefinition(chart);
            });
            
        }

        #endregion

        /// <summary>
        /// Plain auto property: a new value is not announced to bindings.
        /// </summary>
        public string CreateChartButtonText { get; set; }

        /// <summary>
        /// Only code inside the class can replace the toolset instance.
        /// </summary>
        public SketchToolset SketchToolset { get; private set; }
    }
}
