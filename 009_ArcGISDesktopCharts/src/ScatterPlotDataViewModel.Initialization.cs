/*
 * Loads the scatter plot data pane from the stored CIM chart of the selected table or raster
 * layer. InitViewModel reads the source's fields and builds the option lists for the X, Y, size,
 * tooltip and category pickers. It then selects entries that match the first series' Fields array
 * and WhereClause, adding an expression entry where a field expression matches a stored name.
 * After that it copies series symbols, bubble sizes, trend line, axis formats, custom location,
 * grid chart and server-side processing settings into view model properties.
 * OnChartOptionsPropertyChanged re-raises change notifications for the picker collection views
 * when field alias or sorting options change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;

using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;

using Microsoft.Win32;
using ArcGIS.Desktop.Charts.ViewModels;
using Geometry = ArcGIS.Core.Geometry;

using ArcGIS.Core.Internal.CIM;
using System.Windows.Media;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using System.Runtime.ConstrainedExecution;
using System.Diagnostics;
using System.ComponentModel;

namespace ArcGIS.Desktop.Charts
{
    internal partial class ScatterPlotDataViewModel : ChartViewModelBase
    {
        /// <summary>
        /// Runs asynchronously and awaits several chart and ChartUtils calls, so the view model is
        /// filled in stages rather than all at once.
        /// </summary>
        private async Task InitViewModel()
        {
            var table = SelectedMapMember as IDisplayTable;
            var rasterLayer = SelectedMapMember as BasicRasterLayer;

            // Leaves without touching any state when the member is neither a display table nor a
            // raster layer for which ChartUtils.HasTable is true.
            if (table == null && (rasterLayer is null || !ChartUtils.HasTable(rasterLayer)))
                return;

            // Kept false for the whole load; past this point it is set back to true at the early
            // exit below and at the end, and because the catch swallows exceptions the final reset
            // is always reached.
            _canUpdateChart = false;

            try
            {
                // Series entries from any earlier load are cleared before new ones are added.
                IsAggregated = false;
                SeriesInfoCollection.Clear();

                List<FieldDescription> fields = null;
                if (table != null)
                {
                    fields = await ChartUtils.GetFieldDescriptions(table);

                    // Display tables get a second pass that replaces aliases using the dataset;
                    // raster layers take their descriptions from a single call.
                    fields = await ChartUtils.UpdateAliasFromDataset(fields, table);
                }
                else if (rasterLayer != null)
                {
                    fields = await ChartUtils.GetFieldDescriptionsAsync(rasterLayer);
                }

                // By now SeriesInfoCollection is already empty, so a source with no field
                // descriptions leaves the pane with no series entries.
                if (fields == null)
                {
                    _canUpdateChart = true;
                    return;
                }

                var CurrentCIMChart = await SelectedChart.getCIMChartAsync();
                var series = CurrentCIMChart.Series;
                // The first series is the one the bubble size, trend line and marker settings are
                // read from further down.
                var scatterSeries = series[0] as CIMChartScatterSeries;


                List<FieldInfo> tempFields;
                // X choices are the numeric or date fields that pass CheckFieldVisibility against
                // all of the first series' field names.
                tempFields = fields.Where(fld => ChartUtils.CheckFieldVisibility(fld, series[0].Fields) && (ChartUtils.IsNumeric2(fld.Type) || ChartUtils.IsDate2(fld.Type)))
                                   .Select(fld => new FieldInfo(fld.Name, fld.Alias, fld.Type, fld.NumberFormat)).ToList();
                // A blank Blob entry at index 0 acts as the "no field" choice and is the default
                // picked when the series stores no fields.
                tempFields.Insert(0, new FieldInfo(string.Empty, string.Empty, FieldType.Blob));
                XAxisFieldList = tempFields;
                // Built by a separate query, so the Y list holds its own FieldInfo objects,
                // distinct from the X list's.
                tempFields = fields.Where(fld => ChartUtils.CheckFieldVisibility(fld, series[0].Fields) && (ChartUtils.IsNumeric2(fld.Type) || ChartUtils.IsDate2(fld.Type)))
                                   .Select(fld => new FieldInfo(fld.Name, fld.Alias, fld.Type, fld.NumberFormat)).ToList();
                tempFields.Insert(0, new FieldInfo(string.Empty, string.Empty, FieldType.Blob));
                YAxisFieldList = tempFields;
                // Size choices are numeric only, and visibility is checked against the third
                // stored field name, or an empty string when there are two fields or fewer.
                tempFields = fields.Where(fld => ChartUtils.CheckFieldVisibility(fld, series[0].Fields.Length > 2 ? series[0].Fields[2] : "")
                                          && ChartUtils.IsNumeric2(fld.Type)).Select(fld => new FieldInfo(fld.Name, fld.Alias, fld.Type, fld.NumberFormat)).ToList();
                tempFields.Insert(0, new FieldInfo(string.Empty, string.Empty, FieldType.Blob));
                ZFieldList = tempFields;
                // Tooltip choices accept any field type, checked against the last stored field
                // name when there are more than two fields.
                tempFields = fields.Where(fld => ChartUtils.CheckFieldVisibility(fld, series[0].Fields.Length > 2 ? series[0].Fields.Last() : ""))
                                   .Select(fld => new FieldInfo(fld.Name, fld.Alias, fld.Type, fld.NumberFormat)).ToList();
                tempFields.Insert(0, new FieldInfo(string.Empty, string.Empty, FieldType.Blob));
                TooltipList = tempFields;

                // The category field is the text before the first '=' in the first series'
                // WhereClause; for example "Type = 'A'" gives "Type". It is empty when there is no
                // where clause.
                string categoryFieldFromCIM = series.Length > 0 && series[0].WhereClause != null && series[0].WhereClause.Length > 0
                                              ? series[0].WhereClause.Split('=')[0].ToString().Trim() : "";

                // Category choices are limited to integer and string fields.
                List<FieldInfo> categoryFields = fields.Where(fld => ChartUtils.CheckFieldVisibility(fld, categoryFieldFromCIM) && (ChartUtils.IsInteger2(fld.Type) || ChartUtils.IsString(fld.Type)))
                                                       .Select(fld => new FieldInfo(fld.Name, fld.Alias, fld.Type, fld.NumberFormat)).ToList();
                categoryFields.Insert(0, new FieldInfo(string.Empty, string.Empty, FieldType.Blob));
                CategoryList = categoryFields;

                // Used near the end to find the index of the option matching CheckedSeriesDisplay.
                SeriesOptionList = ChartUtils.GetSeriesOptionsCollection(SeriesType.enumSeriesType_Scatter);

                // Uses the stored palette ramp when there is one, otherwise the default ramp from
                // ChartUtils.
                if (CurrentCIMChart.GeneralProperties.PaletteColorRamp != null)
                {
                    PaletteColorRamp = new ColorRampItem(CurrentCIMChart.GeneralProperties.PaletteColorRamp);
                }
                else
                {
                    PaletteColorRamp = await ChartUtils.GetDefaultPaletteColorRamp();
                }

                // set up the dependent combo boxes with the right options
                if (series[0].Fields.Length == 0)
                {
                    // With no stored fields, every picker falls back to its blank index-0 entry.
                    XAxisSelectedItem = XAxisFieldList[0];
                    YAxisSelectedItem = YAxisFieldList[0];
                    ZFieldSelectedItem = ZFieldList[0];
                    CategorySelectedItem = CategoryList[0];
                    TooltipSelectedItem = TooltipList[0];
                }
                else 
                {
                    // Fields[0] holds the X name; if a field expression has that name, a Double
                    // entry titled "<Title>" is appended and selected instead of a plain field.
                    var q = series[0].FieldExpressions?.FirstOrDefault(e => e.Name == series[0].Fields[0]);
                    if (q != null)
                    {
                        XAxisFieldList.Add(new FieldInfo(series[0].Fields[0], $"<{q.Title}>", FieldType.Double, q));
                        // Reassigning a copy gives the property a new list instance rather than
                        // the same list after Add.
                        XAxisFieldList = XAxisFieldList.ToList();
                        XAxisSelectedItem = XAxisFieldList[XAxisFieldList.Count - 1];
                    }
                    else
                    {
                        // Case-insensitive name match; Find yields null when no entry has that
                        // name.
                        var xfield = XAxisFieldList.Find(x => x.FieldName.Equals(series[0].Fields[0], StringComparison.OrdinalIgnoreCase));
                        XAxisSelectedItem = xfield;
                    }

                    // Y-
                    if (series[0].Fields.Length > 1)
                    {
                        q = series[0].FieldExpressions?.FirstOrDefault(e => e.Name == series[0].Fields[1]);
                        if (q != null)
                        {
                            YAxisFieldList.Add(new FieldInfo(series[0].Fields[1], $"<{q.Title}>", FieldType.Double, q));
                            YAxisFieldList = YAxisFieldList.ToList();
                            YAxisSelectedItem = YAxisFieldList[YAxisFieldList.Count - 1];
                        }
                        else
                        {
                            var yfield = YAxisFieldList.Find(y => y.FieldName.Equals(series[0].Fields[1], StringComparison.OrdinalIgnoreCase));
                            YAxisSelectedItem = yfield;
                        }
                    }
                    
                    // An empty string in the third slot means no size field is set, so the Z
                    // picker keeps its current selection.
                    if (series[0].Fields.Length > 2 && !string.IsNullOrEmpty(series[0].Fields[2]))
                    {
                        // Z-
                        q = series[0].FieldExpressions?.FirstOrDefault(e => e.Name == series[0].Fields[2]);
                        if (q != null)
                        {
                            ZFieldList.Add(new FieldInfo(series[0].Fields[2], $"<{q.Title}>", FieldType.Double, q));
                            ZFieldList = ZFieldList.ToList();
                            ZFieldSelectedItem = ZFieldList[ZFieldList.Count - 1];
                        }
                        else
                        {
                            var zfield = ZFieldList.Find(z => z.FieldName.Equals(series[0].Fields[2], StringComparison.OrdinalIgnoreCase));
                            ZFieldSelectedItem = zfield;
                        };
                    }

                    // A tooltip field is stored only as a fourth name, so it is read only when
                    // exactly four fields exist.
                    if (series[0].Fields.Length == 4)
                    { 
                        // Tooltip-
                        q = series[0].FieldExpressions?.FirstOrDefault(e => e.Name == series[0].Fields[3]);
                        if (q != null)
                        {
                            TooltipList.Add(new FieldInfo(series[0].Fields[3], $"<{q.Title}>", FieldType.Double, q));
                            TooltipList = TooltipList.ToList();
                            TooltipSelectedItem = TooltipList[TooltipList.Count - 1];
                        }
                        else
                        {
                            var tooltipfield = TooltipList.Find(t => t.FieldName.Equals(series[0].Fields[3], StringComparison.OrdinalIgnoreCase));
                            TooltipSelectedItem = tooltipfield;
                        }
                    }

                    // A where clause on the first series marks a categorical chart with one series
                    // per category value.
                    if (series[0].WhereClause?.Length > 0)
                    {
                        var categoryExpressionInfo = series[0].FieldExpressions?.FirstOrDefault(e => e.Name == categoryFieldFromCIM);

                        if (categoryExpressionInfo != null)
                        {
                            (var type, var str) = await SelectedChart.getExpressionReturnTypeAsync(categoryExpressionInfo.Expression);
                            var w = (FieldType)type;
                            CategoryList.Add(new FieldInfo(categoryFieldFromCIM, $"<{categoryExpressionInfo.Title}>", w, categoryExpressionInfo));
                            CategoryList = CategoryList.ToList();
                            CategorySelectedItem = CategoryList[CategoryList.Count - 1];
                        }
                        else
                        {
                            var catfield = CategoryList.Find(c => c.FieldName.Equals(categoryFieldFromCIM, StringComparison.OrdinalIgnoreCase));
                            CategorySelectedItem = catfield;
                        }

                        // for symbol categorical chart
                        try
                        {
                            // Any failure while reading category values is swallowed here, and
                            // the series names are then used as the values list.
                            _cvPairs = await ChartUtils.GetCVDPairsAsync(SelectedMapMember, _categorySelectedItem.FieldName);
                            // Each value is the text after the first '=' (a limit of 2 keeps any
                            // '=' inside the value), trimmed of spaces, stripped of outer quotes,
                            // with doubled quotes collapsed. For example "Name = 'O''Neil'"
                            // becomes "O'Neil", and it is then mapped through _cvPairs when that
                            // is non-null.
                            _seriesValuesList = series.Select(se => {
                                string v = se.WhereClause.Split(new[] { '=' }, 2)[1].ToString().Trim(' ');
                                if (v[0] == '\'' && v[v.Length - 1] == '\'') v = v.Substring(1, v.Length - 2);
                                v = v.Replace("''", "'");
                                return _cvPairs is null ? v : _cvPairs[v];
                            }).ToList();
                        }
                        catch (Exception) { _seriesValuesList = series.Select(se => se.Name).ToList(); }
                    }
                    else
                    {
                        // Without a where clause the category picker is blank and the series names
                        // serve as the values list.
                        CategorySelectedItem = CategoryList[0];
                        _seriesValuesList = series.Select(se => se.Name).ToList();
                    }

                    if (series.Length == 1)
                    {
                        // A single series is labelled with both axis aliases, for example "Pop &
                        // Area".
                        var seriesVal = _xAxisSelectedItem.FieldAlias + " & " + _yAxisSelectedItem.FieldAlias;
                        SeriesInfoCollection.Add(new ValueInfoWithList(seriesVal, seriesVal, GetCIMSymbol(CurrentCIMChart.Series[0]), _seriesValuesList, SeriesInfoCollection));
                    }
                    else
                    {
                        for (int i = 0; i < series.Length; ++i)
                        {
                            // Pairs value i with series i; this works because _seriesValuesList
                            // was built from the same series array in the same order.
                            SeriesInfoCollection.Add(new ValueInfoWithList(_seriesValuesList[i], series[i].Name, GetCIMSymbol(series[i]), _seriesValuesList, SeriesInfoCollection));
                        }
                    }
                }

                // Size type 1 means sized by the Z field and 0 means fixed size; the blank Z entry
                // has an empty name and so gives 0.
                SelectedSymbolSizeType = !string.IsNullOrEmpty(ZFieldSelectedItem.FieldName) ? 1 : 0;
                // Stored sizes of zero or less fall back to 5 for the minimum and 30 for the
                // maximum.
                BubbleMinSize = scatterSeries.BubbleMinimumSize > 0 ? scatterSeries.BubbleMinimumSize : 5;
                BubbleMaxSize = scatterSeries.BubbleMaximumSize > 0 ? scatterSeries.BubbleMaximumSize : 30;

                List<ValueInfoWithList> nonEmptyValues = SeriesInfoCollection.Where(si => si.Value != "").ToList();
                if (nonEmptyValues.Count() == 0)
                    nonEmptyValues.Add(new ValueInfoWithList("", "", null, _seriesValuesList, SeriesInfoCollection));

                // Update colors for the layer
                await UpdateColorsFromLayer();

                // With mixed swatches and color-match coloring, the first entry shows the
                // mixed-color icon in place of its symbol.
                if (SeriesInfoCollection.Count > 0 && MixedColorSwatches && series[0].ColorType == ChartColorType.ColorMatch)
                {
                    SeriesInfoCollection[0].Symbol = null;
                    SeriesInfoCollection[0].SymbolImage = ChartUtils.MixedColorIcon(true);
                }

                // The swatch shows the stored trend line color, while width and style are kept in
                // fields.
                TrendLineSwatchesHelper.ColorSwatchesSymbol = SymbolUtil.DefaultLineSymbol(scatterSeries.TrendLineSymbolProperties.Color);

                _trendLineWidth = scatterSeries.TrendLineSymbolProperties.Width;
                _trendLineStyle = scatterSeries.TrendLineSymbolProperties.Style;

                // The marker swatch symbol is built inside QueuedTask.Run from the stored marker
                // color, at a fixed size of 6.
                PointColorSwatchesHelper.ColorSwatchesSymbol = await QueuedTask.Run(() => {
                    var pointSymbol = SymbolUtil.DefaultPointSymbol(scatterSeries.MarkerSymbolProperties.Color);
                    pointSymbol.SetSize(6);
                    return pointSymbol;
                });

                ShowTrendLine = scatterSeries.ShowTrendLine;
                TrendLineFitList = ChartUtils.GetTrendLineFitCollectionAsync(false);
                // Picks the first fit option whose type equals the stored fit type; if none
                // matches, TrendLineFitSelectedIndex keeps its earlier value.
                for (int i = 0; i < TrendLineFitList.Count(); ++i)
                {
                    if (TrendLineFitList[i].ItemType == scatterSeries.TrendLineFitType)
                    {
                        TrendLineFitSelectedIndex = i;
                        break;
                    }
                }

                TrendLineOrder = scatterSeries.TrendOrder;

                // Date X fields get the date-format picker and others the number-format picker;
                // the current format is null when the matching stored format on Axes[0] is absent,
                // and a date format string is wrapped in a CIMDateFormat.
                var axis1Properties = !ChartUtils.IsDate2(_xAxisSelectedItem.FieldType_) ? new NumberFormatPickerProperties(false, false, false, true, false, ChartUtils.AvailableNumberFormats)
                                                                                             : new NumberFormatPickerProperties(true, true, true, false, false, ChartUtils.AvailableDateFormats);
                if (!ChartUtils.IsDate2(_xAxisSelectedItem.FieldType_) ? CurrentCIMChart.Axes[0].ValueNumberFormat == null : CurrentCIMChart.Axes[0].DateTimeFormat == null)
                    axis1Properties.CurrentNumberFormat = null;
                else if (!ChartUtils.IsDate2(_xAxisSelectedItem.FieldType_))
                    axis1Properties.CurrentNumberFormat = CurrentCIMChart.Axes[0].ValueNumberFormat;
                else
                    axis1Properties.CurrentNumberFormat = new CIMDateFormat { Format = CurrentCIMChart.Axes[0].DateTimeFormat };

                // The picker settings are handed to the tab under the key "XNumberFormat".
                OnTabPropertyChange?.Invoke("XNumberFormat", axis1Properties, false);
            
                // The same selection is made for the Y field, using Axes[1].
                var axis2Properties = !ChartUtils.IsDate2(_yAxisSelectedItem.FieldType_) ? new NumberFormatPickerProperties(false, false, false, true, false, ChartUtils.AvailableNumberFormats)
                                                                                              : new NumberFormatPickerProperties(true, true, true, false, false, ChartUtils.AvailableDateFormats);
                if (!ChartUtils.IsDate2(_yAxisSelectedItem.FieldType_) ? CurrentCIMChart.Axes[1].ValueNumberFormat == null : CurrentCIMChart.Axes[1].DateTimeFormat == null)
                    axis2Properties.CurrentNumberFormat = null;
                else if (!ChartUtils.IsDate2(_yAxisSelectedItem.FieldType_))
                    axis2Properties.CurrentNumberFormat = CurrentCIMChart.Axes[1].ValueNumberFormat;
                else
                    axis2Properties.CurrentNumberFormat = new CIMDateFormat { Format = CurrentCIMChart.Axes[1].DateTimeFormat };

                OnTabPropertyChange?.Invoke("YNumberFormat", axis2Properties, false);
                
                // A null Locations array or a first entry of another type makes the pattern fail,
                // so no custom area is restored.
                if (series[0].Locations?[0] is CIMChartLocationDefinition location)
                {
                    _customAOIGeom = location.Geometry;
                    _useCustomAOI = location.Enabled;
                    // The location graphic is toggled before the AOI notifications, after both
                    // stored values are set.
                    await ToggleCustomLocationGraphicAsync();
                    NotifyPropertyChanged(() => HasCustomAOI);
                    NotifyPropertyChanged(() => UseCustomAOI);
                }

                // grid chart
                if (CurrentCIMChart.MultiSeriesChartProperties is CIMGridChartProperties gridProps)
                {
                    // Grid display is chosen only when the stored grid properties are enabled;
                    // otherwise the chart shows as a single series.
                    CheckedSeriesDisplay = gridProps.Enabled ? SeriesDisplayType.enumSeriesDisplay_Grid : SeriesDisplayType.enumSeriesDisplay_Single;
                    MultiSeriesChart_GridChart = gridProps.Enabled; // capture the original enabled state
                    MiniChartsPerRow = gridProps.MiniChartsPerRow;
                    ShowPreviewChart = gridProps.ShowPreviewChart;
                    var gridScatterProps = gridProps.ScatterProperties;
                    if (gridScatterProps != null)
                    {
                        // Display
                        DisplaySelectedIndex = DisplayOptionList.IndexOf(DisplayOptionList.Where(
                                                                    o => o.ItemType == gridScatterProps.DisplayOption).FirstOrDefault());

                        // Sort
                        SortBySelectedIndex = SortByList.IndexOf(SortByList.Where(
                                                            o => o.ItemType == gridScatterProps.SortByType).FirstOrDefault());
                        SortDirectionSelectedIndex = SortDirectionList.IndexOf(SortDirectionList.Where(
                                                            o => o.ItemType == gridScatterProps.SortDirection).FirstOrDefault());
                        // Colors
                        if (gridScatterProps.ColorRamp != null)
                        {
                            DisplayColorRamp = new ColorRampItem(gridScatterProps.ColorRamp);
                        }
                        if (gridScatterProps.BreakColors != null)
                        {
                            // Break colors are copied into a new list rather than kept as the
                            // stored array.
                            _displayColors = new List<CIMColor>(gridScatterProps.BreakColors);
                        }

                        ShowPValue = gridScatterProps.ShowPValue;
                    }
                }
                else
                {
                    CheckedSeriesDisplay = SeriesDisplayType.enumSeriesDisplay_Single;
                    MultiSeriesChart_GridChart = false;
                }

                // Finds the series option matching the display type chosen above.
                for (int i = 0; i < SeriesOptionList.Count(); ++i)
                {
                    if (SeriesOptionList[i].ItemType == CheckedSeriesDisplay)
                    {
                        // The backing field is set directly and the change is then announced by
                        // hand.
                        _seriesDisplaySelectedIndex = i;
                        NotifyPropertyChanged(() => SeriesDisplaySelectedIndex);
                        break;
                    }
                }

                // Removing the handler before adding it keeps repeated loads from attaching it
                // more than once.
                ChartsModule.GetOptions().PropertyChanged -= OnChartOptionsPropertyChanged;
                ChartsModule.GetOptions().PropertyChanged += OnChartOptionsPropertyChanged;

                bool bDBMSEngineEnabled = await SelectedChart.getIsDBMSEngineEnabledAsync();
                _bDBMSEngineEnabled = bDBMSEngineEnabled;
                // Server-side processing is offered only when the DBMS engine is enabled and
                // neither a size field nor a tooltip field is selected.
                SSPSupported = _bDBMSEngineEnabled && string.IsNullOrEmpty(ZFieldSelectedItem.FieldName) && 
                                string.IsNullOrEmpty(TooltipSelectedItem.FieldName);
                
                SSPEnabled = CurrentCIMChart.EnableServerSideProcessing;
                // The expression editor is turned off whenever server-side processing is on.
                IsExpressionEditorEnabled = !SSPEnabled;
            }
            catch (Exception e)
            {
                // Errors are only written to Trace, so any properties set before the failure keep
                // their new values.
                Trace.WriteLine("--- Scatter Plot Data UpdateFields: begin ---");
                Trace.WriteLine(e.Message);
                Trace.WriteLine("--- Scatter Plot Data UpdateFields : end ---");
            }

            _canUpdateChart = true;
        }

        /// <summary>
        /// Handles option changes after InitViewModel subscribes it; it sends no chart update.
        /// </summary>
        private void OnChartOptionsPropertyChanged(object s, PropertyChangedEventArgs e)
        {
            // Only alias display and sorting affect how the pickers look, so other option changes
            // are ignored.
            if (e.PropertyName == "FieldsShowAlias" || e.PropertyName == "FieldsSorting")
            {
                NotifyPropertyChanged(() => XAxisFieldsCollectionView);
                NotifyPropertyChanged(() => YAxisFieldsCollectionView);
                NotifyPropertyChanged(() => ZFieldsCollectionView);
                NotifyPropertyChanged(() => TooltipCollectionView);
                NotifyPropertyChanged(() => CategoryCollectionView);
            }
        }
    }
}
