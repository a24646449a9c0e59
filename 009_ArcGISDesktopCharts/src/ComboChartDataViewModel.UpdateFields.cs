/*
 * Rebuilds the combo chart's data-tab state from the selected map member and the stored CIM chart
 * definition. UpdateFields first gathers field descriptions from either a display table or a
 * raster layer. From these it builds the X axis list and the numeric Y field lists, and derives
 * left and right axis entries from each existing series. It then restores category, series rows,
 * colors, sort, display, time binning, null-category and axis number-format settings. A run
 * counter stops an older overlapping run from adding series rows after a newer one has started.
 * Errors inside the work are traced and swallowed.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Windows.Media;
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.Charts
{   //used for combo chart
    internal partial class ComboChartDataViewModel : ChartViewModelBase
    {
        /// <summary>
        /// Incremented at the start of each UpdateFields run. A run keeps its own copy and compares
        /// it after its awaits to detect that a newer run has begun.
        /// </summary>
        private int _updateFieldsRun;
        /// <summary>
        /// Returns at once when the selection is neither an IDisplayTable nor a BasicRasterLayer,
        /// leaving _canUpdateChart untouched. Being async void, callers cannot await it; exceptions
        /// inside the try block are caught and traced instead of propagating.
        /// </summary>
        private async void UpdateFields()
        {
            var rasterLayer = SelectedMapMember as BasicRasterLayer;
            var table = SelectedMapMember as IDisplayTable;
            if (table == null && rasterLayer == null) return;
            // Captures this run's id. For example, if two calls overlap, the first gets 1 and the
            // second 2. When the first reaches the stale-run check, the counter reads 2, so it
            // returns without filling SeriesInfoCollection.
            int run = ++_updateFieldsRun;
            // Held false while lists and selections are rebuilt, and set back to true at the end
            // of the method, including after a caught exception.
            _canUpdateChart = false;
            try
            {
                List<ArcGIS.Desktop.Mapping.FieldDescription> fieldDescriptions = null;

                if (table != null)
                {
                    //Update aliases and get AllFields
                    fieldDescriptions = await ChartUtils.GetFieldDescriptions(table);
                    // Replaces the aliases from the display table's descriptions with aliases
                    // taken from the underlying dataset.
                    fieldDescriptions = await ChartUtils.UpdateAliasFromDataset(fieldDescriptions, table);
                }
                else if(rasterLayer != null)
                {
                    // Records whether the raster's field descriptions were obtained. On failure an
                    // empty list is used so the LINQ below still runs; the X list then holds only
                    // the blank placeholder.
                    bool layerOk = false;
                    try
                    {
                        //For some raster formats the retrieval of the underlying raster data will fail.                        
                        var fldDescs = await (SelectedMapMember as IInternalMapMember).GetFieldDescriptions();
                        fieldDescriptions = new List<ArcGIS.Desktop.Mapping.FieldDescription>(fldDescs);
                        layerOk = true;
                    }
                    catch(Exception)
                    {
                        layerOk = false;
                        fieldDescriptions = new List<ArcGIS.Desktop.Mapping.FieldDescription>();                          
                    }

                    if (layerOk)
                    {
                        Table tableDS = null;
                        try
                        {
                            // GetTable runs inside QueuedTask.Run. The finally block disposes the
                            // Table even if the alias update throws.
                            tableDS = await QueuedTask.Run(() => { return ChartUtils.GetTable(SelectedMapMember as Layer); });
                            fieldDescriptions = await ChartUtils.UpdateAliasFromDataset(fieldDescriptions, tableDS);
                        }
                        finally
                        {
                            tableDS?.Dispose();
                        }
                    }
                }

                // Cleared before the awaits that follow; rows are added back only by a run that is
                // still current at the stale-run check.
                SeriesInfoCollection.Clear();

                // ccp is the stored chart definition; its Series array may be null, which the
                // count below treats as zero series.
                CIMChart ccp = await SelectedChart.getCIMChartAsync();
                var series = ccp.Series;

                //numeric fields for Y axis first series
                //exclude System fields, add <Row>
                var numericFields = fieldDescriptions
                                   .Where(fld => !ChartUtils.isSystemField(fld))
                                   .Select(fld =>
                                   {
                                       return new FieldInfo(fld.Name, fld.Alias, fld.Type, null);
                                   }).ToList();
                // Inserts a blank entry with an empty name at index 0. On initial creation it
                // becomes the default X selection. The X list takes every non-system field,
                // whatever its type.
                numericFields.Insert(0, new FieldInfo(string.Empty, string.Empty, ArcGIS.Core.Data.FieldType.Blob, 2));
                XAxisList = numericFields;
                // Y candidates are non-system numeric fields, carrying their number format, with
                // the _ROW entry appended last.
                var fields = fieldDescriptions.Where(fld => !ChartUtils.isSystemField(fld) && ChartUtils.isNumericType(fld.Type))
                                              .Select(fld =>
                                              {
                                                  return new FieldInfoWithCheck(fld.Name, fld.Alias, fld.Type, fld.NumberFormat);
                                              }).ToList();
                fields.Add(new FieldInfoWithCheck(_ROW, _ROW, ArcGIS.Core.Data.FieldType.Integer, false));

                // whether show Moving Average line when Mixed Left and Right axis
                List<FieldInfoCombo> yLeftListWithStat = new List<FieldInfoCombo>();
                // Filled per series: a VerticalAxis of 1 sends the entry to the left list, and any
                // other value sends it to the right list.
                List<FieldInfoCombo> yRightListWithStat = new List<FieldInfoCombo>();
                //fill combo axis field list
                int count = series != null ? series.Length : 0;
                for (int i = 0; i < count; i++)
                {
                    bool bLeft = series[i].VerticalAxis == 1;
                    // A series is treated as a bar unless it is a CIMChartLineSeries.
                    SeriesType sType = SeriesType.enumSeriesType_Bar;   // default
                    if (series[i] is CIMChartLineSeries) sType = SeriesType.enumSeriesType_Line;
                    //As UpdateSeries, be sure till current only one CIMStatisticsField array element,              
                    var fExpInfos = series[i].FieldExpressions?.FirstOrDefault(fe => fe.Title != _ROW.Trim());
                    if(fExpInfos != null)
                    {
                        if(bLeft)
                            fields.Add(new FieldInfoWithCheck(series[i].Fields[1], "<" + fExpInfos.Title + ">",
                                                              FieldType.Double, false, fExpInfos));
                        else
                            fields.Add(new FieldInfoWithCheck(series[i].Fields[1], "<" + fExpInfos.Title + ">",
                                                              FieldType.Double, false, fExpInfos));

                        if(bLeft)
                            yLeftListWithStat.Add(new FieldInfoCombo(series[i].Fields[1], "<" + fExpInfos.Title + ">",
                                                              FieldType.Double, sType, series[i].FieldAggregation[1], null, fExpInfos));
                        else
                            yRightListWithStat.Add(new FieldInfoCombo(series[i].Fields[1], "<" + fExpInfos.Title + ">",
                                                              FieldType.Double, sType, series[i].FieldAggregation[1], null, fExpInfos));
                    }
                    else
                    {
                        // An empty Y field name maps to _ROW so that row-count series match the
                        // _ROW entry appended above. The lookup ignores case. A series whose field
                        // is not found gets no axis entry.
                        string fieldY = series[i].Fields[1] == "" ? _ROW : series[i].Fields[1];
                        var fInfo = fields.Find(fi => fi.FieldName.Equals(fieldY, StringComparison.OrdinalIgnoreCase));
                        if (fInfo != null)
                        {
                            if (bLeft)
                                yLeftListWithStat.Add(new FieldInfoCombo(fInfo.FieldName, fInfo.FieldAlias,
                                                                  fInfo.FieldType_, sType, series[i].FieldAggregation[1]));
                            else
                                yRightListWithStat.Add(new FieldInfoCombo(fInfo.FieldName, fInfo.FieldAlias,
                                                                  fInfo.FieldType_, sType, series[i].FieldAggregation[1]));
                        }
                    }
                }

                // add <none> items
                if (yLeftListWithStat.Find(si => si.FieldName.Length == 0) == null)
                    yLeftListWithStat.Add(new FieldInfoCombo("", "", ArcGIS.Core.Data.FieldType.Integer, SeriesType.enumSeriesType_Bar, ""));
                // A blank none entry is appended to each axis list unless one with an empty name
                // already exists. The left default uses Bar and the right default uses Line.
                if (yRightListWithStat.Find(si => si.FieldName.Length == 0) == null)
                    yRightListWithStat.Add(new FieldInfoCombo("", "", ArcGIS.Core.Data.FieldType.Integer, SeriesType.enumSeriesType_Line, ""));

                YAxisListLeft = yLeftListWithStat;
                YAxisListRight = yRightListWithStat;

                // ToList gives the left and right properties two separate list instances built
                // from the same field entries.
                NumericFieldListLeft = fields.ToList();
                NumericFieldListRight = fields.ToList();
                SortOptionList = ChartUtils.GetSortOptionsCollection(true, true);
                SeriesOptionList = ChartUtils.GetSeriesOptionsCollection(SeriesType.enumSeriesType_Combo);

                //COLOR RAMP
                if (ccp.GeneralProperties.PaletteColorRamp != null)
                {
                    // A ramp saved in the chart takes precedence; the default palette ramp is
                    // awaited only when none is stored.
                    this.PaletteColorRamp = new ColorRampItem(ccp.GeneralProperties.PaletteColorRamp, null);
                }
                else
                {
                    PaletteColorRamp = await ChartUtils.GetDefaultPaletteColorRamp();
                }

                // For an existing chart, settings are restored mostly from the first series. With
                // no series, the else branch applies initial defaults.
                if (series != null && series.Length > 0)
                {
                    var barSeries = series[0] as CIMChartBarSeries;
                    var lineSeries = series[0] as CIMChartLineSeries;

                    // Reset here; it becomes true only for an expression category whose return
                    // type is not a date.
                    this.NullCategorySupported = false;

                    if (series[0].Fields.Length > 0)
                    {
                        // Category field
                        var year = series[0].FieldExpressions?.FirstOrDefault(fe => fe.Title != _ROW.Trim()); 
                        CIMExpressionInfo xExpressionInfo = year;
                        FieldType xType;

                        if (xExpressionInfo != null)
                        {
                            // Series based on Arcade Expression
                            string expression = await QueuedTask.Run(() => {
                                return xExpressionInfo.Expression;
                            });
                            (xType, _) = await SelectedChart.getExpressionReturnTypeAsync(expression);

                            this.NullCategorySupported = !ChartUtils.IsDate2(xType);

                            // Appends the expression category to the X list, then reassigns a copy
                            // so the property receives a new list instance. The appended item is
                            // selected.
                            XAxisList.Add(new FieldInfo(series[0].Fields[0], "<" + xExpressionInfo.Title + ">", xType, xExpressionInfo));
                            XAxisList = XAxisList.ToList();
                            this.XAxisSelectedItem = XAxisList.Last();
                        }
                        else
                        {
                            // Series based on Fields
                            // Find the field in the table
                            var axisField = XAxisList.Find(fi => fi.FieldName.Equals(series[0].Fields[0], StringComparison.OrdinalIgnoreCase));
                            if (axisField == null)
                            {
                                var fieldDesc = fieldDescriptions.FirstOrDefault(fd => fd.Name.Equals(series[0].Fields[0], StringComparison.OrdinalIgnoreCase));
                                if (fieldDesc != null)
                                {
                                    axisField = new FieldInfo(fieldDesc.Name, fieldDesc.Alias, fieldDesc.Type, null);
                                    XAxisList.Add(axisField);
                                    XAxisList = XAxisList.ToList();
                                }
                            }

                            if (axisField != null)
                            {
                                XAxisSelectedItem = axisField;
                                // Moving average is enabled only for a date category with a single
                                // series shown side by side.
                                EnableMovingAverage = ChartUtils.IsDate2(axisField.FieldType_) && series.Length == 1
                                                && CheckedSeriesDisplay == SeriesDisplayType.enumSeriesDisplay_SideBySide;
                            }
                        }
                        //series row item
                        _seriesValuesList = series.Where(se => se.Fields?.Length > 1).Select(se => se.Fields?[1]).ToList();
                        for (int i = 0; i < _seriesValuesList.Count(); i++)
                        {
                            if (_seriesValuesList[i].Length == 0)
                            {
                                _seriesValuesList[i] = _ROW;
                            }
                            else
                            {
                                //get the field alias
                                var fInfo = fields.Find(fi => fi.FieldName.Equals(_seriesValuesList[i], StringComparison.OrdinalIgnoreCase));
                                if (fInfo == null)
                                {
                                    fInfo = fields.Find(fi => fi.FieldName.Equals(_seriesValuesList[i], StringComparison.OrdinalIgnoreCase));
                                }
                                _seriesValuesList[i] = fInfo == null ? "" : fInfo.FieldAlias;
                            }
                        }

                        //series row item
                        if (run != _updateFieldsRun) return;
                        int k = 0;
                        // Bounded by both counts. Series k is paired with alias k, and each row
                        // gets the whole alias list and the collection itself.
                        for (k = 0; k < series.Length && k < _seriesValuesList.Count; k++)
                        {
                            SeriesInfoCollection.Add(new ValueInfoWithList(_seriesValuesList[k],
                                series[k].Name, GetCIMSymbol(series[k]), series[k].DataLabelText,
                                _seriesValuesList, SeriesInfoCollection));
                        }
                    }

                    #region Advanced properties

                    if(barSeries != null)
                    {
                        // Moving average, null-category and swatch settings are restored only from
                        // a bar series. An empty stored label falls back to the localized default
                        // wrapped in angle brackets.
                        this.ShowMovingAverage = barSeries.ShowMovingAverage;
                        this.MovingAveragePeriod = barSeries.MovingAveragePeriod;
                        this.MovingAverageLineSwatchesHelper.ColorSwatchesSymbol = SymbolUtil.DefaultLineSymbol(barSeries.MovingAverageLineSymbolProperties?.Color);
                        this.NullCategoryEnabled = barSeries.ShowNullCategory;
                        this.NullCategoryLabel = barSeries.NullCategoryLabel?.Length > 0 ? barSeries.NullCategoryLabel : "<" + Charts.LocalResources.ChartPaneRes.NullCategoryDefaultLabel + ">";
                        this.NullCategorySwatchesHelper.ColorSwatchesSymbol = GetCIMSymbolNullCategory(barSeries);
                    }

                    #endregion

                    //DATA LABEL
                    this.IsDataLabelOn = series[0].ShowLabels;
                    
                    //COLOR -- need at least 1
                    var validSeriesList = SeriesInfoCollection.Where(si => si.Value != "").ToList(); //get only items with a non-empty field
                    if (validSeriesList.Count == 0)
                    {
                        validSeriesList.Add(new ValueInfoWithList("", "", null, _seriesValuesList, SeriesInfoCollection));
                    }
                    await UpdateColorsFromLayer();

                    // With mixed swatches and multiple colors, the first row shows the mixed-color
                    // icon in place of a symbol.
                    if (this.MixedColorSwatches && series[0].ColorType == ChartColorType.Multiple && 
                        this.SeriesInfoCollection.Count > 0)
                    {
                        this.SeriesInfoCollection[0].Symbol = null;
                        this.SeriesInfoCollection[0].SymbolImage = ChartUtils.MixedColorIcon(true);
                    }


                    //SORT
                    this.CheckedSort = ChartUtils.GetSortTypeFromCIM(ccp);
                    // Selects the sort option whose type matches the sort read from the chart. If
                    // none matches, SortSelectedIndex keeps its previous value.
                    for (int i = 0; i < SortOptionList.Count(); i++)
                    {
                        if (this.SortOptionList[i].ItemType == this.CheckedSort)
                        {
                            this.SortSelectedIndex = i;
                            break;
                        }
                    }

                    if (barSeries != null)
                    {
                         // A custom category order is preserved when the first series stores any
                         // sorted category values.
                         _bPreserveCustomSort = barSeries.SortedCategoryValues != null &&
                                                barSeries.SortedCategoryValues.Length > 0;
                    }
                    else if (lineSeries != null)
                    {
                        _bPreserveCustomSort = lineSeries.SortedCategoryValues != null &&
                                               lineSeries.SortedCategoryValues.Length > 0;
                    }

                    UpdateSortEnabledState();

                    //DISPLAY
                    for (int i = 0; i < SeriesOptionList.Count(); i++)
                    {
                        if (this.SeriesOptionList[i].ItemType == this.CheckedSeriesDisplay)
                        {
                            // Writes the backing field and raises the notification directly, so
                            // only the change event fires and no property setter logic runs.
                            this._seriesDisplaySelectedIndex = i;
                            base.NotifyPropertyChanged("SeriesDisplaySelectedIndex");
                            break;
                        }
                    }

                    //POLICY
                    if (barSeries?.TimeBinningProperties != null && this.UseTimeIntervals)
                    {
                        // Time binning comes from the bar series only when UseTimeIntervals is on.
                        // Null policies other than NoData and Zero leave SelectedEmptyBinsPolicy
                        // unchanged.
                        this.TimeBinningProperties = barSeries.TimeBinningProperties;
                        switch (barSeries.NullPolicy)
                        {
                            case ChartNullPolicy.NoData:
                                this.SelectedEmptyBinsPolicy = EmptyBinsPolicy.NoData;
                                break;
                            case ChartNullPolicy.Zero:
                                this.SelectedEmptyBinsPolicy = EmptyBinsPolicy.Zero;
                                break;
                        }
                    }
                    else if (lineSeries?.TimeIntervalSize > 0)
                    {
                        // In ArcGIS 2.9 and previous versions, CIMChartLineSeries used TimeGroupProperties
                        // to do time aggregation. These properties are no longer supported since 3.0.
                        // Time Intervals is only supported now, and it is stored in CIMChartLineSeries.TimeIntervalSize
                        // and CIMChartLineSeries.TimeIntervalUnits.
                        // One thing to take note is that in 2.9 is that Day option was not true day but 24-hour interval.
                        //
                        // UI Labels in 2.9            Time Aggregation Enumeration
                        // ------------------          ---------------------------
                        // 15 Minutes                  esriTimeAggregation15Minutes 
                        // 30 Minutes                  esriTimeAggregation30Minutes
                        // Hour                        esriTimeAggregationHour
                        // Day                         esriTimeAggregationDay
                        // Week                        esriTimeAggregationWeek
                        // Month                       esriTimeAggregationMonth
                        // Year                        esriTimeAggregationYear

                        this.TimeBinningProperties = new CIMChartTimeBinningProperties();
                        // A line series with a positive interval size gets fresh binning
                        // properties filled by converting its interval settings.
                        LineTimeAggregationToTimeBinning(lineSeries, this.TimeBinningProperties);
                    }
                }
                // initial create, init with defaults
                else
                {
                    // On initial creation the null label gets its default and the blank
                    // placeholder at index 0 is selected as the X field.
                    NullCategoryLabel = "<" + Charts.LocalResources.ChartPaneRes.NullCategoryDefaultLabel + ">";
                    this.XAxisSelectedItem = XAxisList[0];

                }
                // Axis 0 feeds the X number format and axis 1 the Y format. A null stored format
                // is passed on as null.
                var valueAxisOptions = new NumberFormatPickerProperties(false, false, false, true, false, ChartUtils.AvailableNumberFormats);
                if (ccp.Axes[0].ValueNumberFormat == null)
                {
                    valueAxisOptions.CurrentNumberFormat = null;
                }
                else
                {
                    valueAxisOptions.CurrentNumberFormat = ccp.Axes[0].ValueNumberFormat;
                }
                OnTabPropertyChange?.Invoke("XNumberFormat", valueAxisOptions, false);

                valueAxisOptions = new NumberFormatPickerProperties(false, false, false, true, false, ChartUtils.AvailableNumberFormats);
                if (ccp.Axes[1].ValueNumberFormat == null)
                {
                    valueAxisOptions.CurrentNumberFormat = null;
                }
                else
                {
                    valueAxisOptions.CurrentNumberFormat = ccp.Axes[1].ValueNumberFormat;
                }
                OnTabPropertyChange?.Invoke("YNumberFormat", valueAxisOptions, false);
                
                //Secondary axis
                valueAxisOptions = new NumberFormatPickerProperties(false, false, false, true, false, ChartUtils.AvailableNumberFormats);
                // The secondary Y format comes from axis index 3; with fewer than four axes it is
                // passed as null.
                if (ccp.Axes.Length < 4 || ccp.Axes[3].ValueNumberFormat == null)
                {
                    valueAxisOptions.CurrentNumberFormat = null;
                }
                else
                {
                    valueAxisOptions.CurrentNumberFormat = ccp.Axes[3].ValueNumberFormat;
                }
                OnTabPropertyChange?.Invoke("YSecondaryNumberFormat", valueAxisOptions, false);

                // Cached in a field for use outside this method.
                _bDBMSEngineEnabled = await SelectedChart.getIsDBMSEngineEnabledAsync();

                this.SSPSupported = false;
                // Server-side processing support is forced off while its enabled state is copied
                // from the chart. The expression editor is enabled only when that processing is
                // off.
                this.SSPEnabled = ccp.EnableServerSideProcessing;
                this.IsExpressionEditorEnabled = !this.SSPEnabled;
                this.IsSymbolColumnVisible = true;

                // The subscription to option changes is added only when the whole update completes
                // without an exception.
                ChartsModule.GetOptions().PropertyChanged += OnOptionsPropertyChanged;
            }
            catch (Exception ex)
            {
                // Any exception from the awaited steps ends up here. It is written to trace and
                // not rethrown, so the flag below is still restored.
                Trace.WriteLine("--- Combo Chart Properties Data UpdateFields: begin ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- Combo Chart Properties Data UpdateFields : end ---");
            }
            // Reached after success or a caught exception, but not after the stale-run return.
            _canUpdateChart = true;
        }
    }
}
