/*
 * Rebuilds the combo chart's CIM definition from the view model's left and right value-field lists
 * and its x-axis choice, mixing bar and line series across two vertical axes.
 * UpdateChartProperties does this work: it blocks re-entry through _canUpdateChart, reads the
 * current CIM chart, and can replace all series. It then writes fields, aggregation, colors,
 * labels, sort, orientation and time binning back before committing. Custom colors and data label
 * texts are captured before the series are replaced and re-applied afterward by key. Setting
 * XAxisSelectedItem notifies the tab through OnTabPropertyChange and then reruns
 * UpdateChartProperties on the UI context.
 */
using ArcGIS.Desktop.Framework;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using static ArcGIS.Desktop.Charts.ChartPaneViewModel;
using System.Windows.Data;
using System.Windows;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Extensions;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Charts
{
    internal partial class ComboChartDataViewModel : Desktop.Charts.ViewModels.ChartViewModelBase
    {
        /// <summary>
        /// Callback signature for tab changes: the property name, its new value and whether the
        /// chart may refresh. Returning a Task lets the caller chain work after it, as the
        /// XAxisSelectedItem setter does.
        /// </summary>
        public delegate Task TabPropertyChange(string propName, object newValue, bool autoRefresh);

        /// <summary>
        /// Because the method is async void, callers cannot await it, and exceptions inside the try
        /// are traced rather than propagated. With resetCIM true the series list and the CIM series
        /// are rebuilt from scratch. With false, the existing series keep their axis and color type
        /// and only fields, aggregation and styling are refreshed.
        /// </summary>
        internal async void UpdateChartProperties(bool resetCIM = true)
        {
            // Returns at once while another update holds the guard or while metadata is loading.
            // This also stops property setters that call back here from recursing.
            if (!_canUpdateChart || _bMetadataUpdating)
                return;

            if (!ViewModelInitialized)
                return;

            if (SelectedChart == null)
                return;

            // Before a full reset, a cancellable pending operation on the active chart pane is
            // cancelled silently.
            if (ChartsModule.ActiveChartPaneVM != null && ChartsModule.ActiveChartPaneVM.CanCancel && resetCIM)
                ChartsModule.ActiveChartPaneVM.OnCancelSilent();

            try
            {
                // The guard is cleared for the whole update and restored on every exit from the
                // try: both early returns, the normal end and the catch.
                _canUpdateChart = false;
                CIMChart CurrentCIMChart = await SelectedChart.getCIMChartAsync();

                // When neither axis has a named field, the left axis is seeded with a COUNT bar
                // entry on _ROW plus an empty entry, and the method returns without touching the
                // chart.
                if (YAxisListLeft == null || YAxisListLeft.Where(fi => fi.FieldName.Length > 0).Count() == 0)
                {
                    if (YAxisListRight == null || YAxisListRight.Where(fi => fi.FieldName.Length > 0).Count() == 0)
                    {
                        _canUpdateChart = true;
                        YAxisListLeft = new List<FieldInfoCombo>() { new FieldInfoCombo(_ROW, _ROW, ArcGIS.Core.Data.FieldType.Integer, SeriesType.enumSeriesType_Bar, "COUNT"), new FieldInfoCombo("", "", ArcGIS.Core.Data.FieldType.Integer, SeriesType.enumSeriesType_Bar, "") };
                        return;
                    }
                }

                // Each axis list keeps at least one empty entry, a bar on the left and a line on
                // the right. When one is missing it is appended, and the list is reassigned as a
                // new copy so the setter receives a different reference.
                if (YAxisListLeft.Find(si => si.FieldName.Length == 0) == null)
                {
                    YAxisListLeft.Add(new FieldInfoCombo("", "", ArcGIS.Core.Data.FieldType.Integer, SeriesType.enumSeriesType_Bar, ""));
                    YAxisListLeft = YAxisListLeft.ToList();
                }
                if (YAxisListRight.Find(si => si.FieldName.Length == 0) == null)
                {
                    YAxisListRight.Add(new FieldInfoCombo("", "", ArcGIS.Core.Data.FieldType.Integer, SeriesType.enumSeriesType_Line, ""));
                    YAxisListRight = YAxisListRight.ToList();
                }

                // Time binning applies only to a date x-axis; otherwise the stored binning is
                // dropped, so no series receives it below.
                if (!UseTimeIntervals)
                    TimeBinningProperties = null;

                // Server-side processing support is turned off here, which forces SSPEnabled off.
                // The expression editor is enabled exactly when SSP is off, and when it is not,
                // ClearExpressions removes the x-axis expression.
                SSPSupported = false;

                if (!SSPSupported)
                    SSPEnabled = false;

                IsExpressionEditorEnabled = !SSPEnabled;
                if (!IsExpressionEditorEnabled)
                    ClearExpressions();

                if (resetCIM)
                {
                    // Rebuilt in left-then-right order, skipping empty entries. That order is the
                    // index rule used below: entry i pairs with CIM series i, and the first
                    // nSeriesLeft entries are left-axis series.
                    SeriesInfoCollection.Clear();

                    foreach (var item in YAxisListLeft)
                    {
                        if (item.FieldName.Length > 0)
                        {
                            // The label is the alias, a dash, the aggregation name and the
                            // bracketed placement text, or the localized row-count text for _ROW.
                            // The alias is stored as Value, which later finds the matching field.
                            var label = (item.FieldAlias == _ROW ? LocalResources.ChartPaneRes.RowCount : item.FieldAlias + " - " + GetAggregationType(item.ChartAggregationType)) + " [" + LocalResources.ChartPaneRes.PlacementLeft + "]";
                            SeriesInfoCollection.Add(new ValueInfoWithList(item.FieldAlias, label, null, null, SeriesInfoCollection));
                        }
                    }

                    foreach (var item in YAxisListRight)
                    {
                        if (item.FieldName.Length > 0)
                        {
                            var label = (item.FieldAlias == _ROW ? LocalResources.ChartPaneRes.RowCount : item.FieldAlias + " - " + GetAggregationType(item.ChartAggregationType)) + " [" + LocalResources.ChartPaneRes.PlacementRight + "]";
                            SeriesInfoCollection.Add(new ValueInfoWithList(item.FieldAlias, label, null, null, SeriesInfoCollection));
                        }
                    }
                }

                // Null categories are not offered for a date x-axis, so the option is forced off
                // there. An empty label gets a default bracketed localized text.
                NullCategorySupported = !(ChartUtils.IsDate2(_xAxisSelectedItem.FieldType_));
                if (!NullCategorySupported)
                    NullCategoryEnabled = false;

                if (NullCategoryLabel == null || NullCategoryLabel.Count() == 0)
                    NullCategoryLabel = "<" + LocalResources.ChartPaneRes.NullCategoryDefaultLabel + ">";

                // Sort and rotation are read before the series are replaced so they can be applied
                // to the new series. previousRotated is true when the first series, bar or line,
                // is not vertical.
                SortType previousSort = ChartUtils.GetSortTypeFromCIM(CurrentCIMChart, "");

                CIMChartBarSeries firstBarSeries = CurrentCIMChart.Series?.FirstOrDefault() as CIMChartBarSeries;
                CIMChartLineSeries firstLineSeries = CurrentCIMChart.Series?.FirstOrDefault() as CIMChartLineSeries;
                bool previousRotated = false;
                if (firstBarSeries != null)
                    previousRotated = (CurrentCIMChart.Series != null && CurrentCIMChart.Series.Length > 0) ? !firstBarSeries.VerticalOrientation : false;
                else if (firstLineSeries != null)
                    previousRotated = (CurrentCIMChart.Series != null && CurrentCIMChart.Series.Length > 0) ? !firstLineSeries.VerticalOrientation : false;

                // The key is the series name plus its position among the series on the same
                // vertical axis. For example, a custom-coloured series named "A" that is the second
                // left series gets the key "A1".
                Dictionary<string, Tuple<object, object, ChartColorType>> previousColorCustomed = new Dictionary<string, Tuple<object, object, ChartColorType>>();
                if (CurrentCIMChart.Series != null && CurrentCIMChart.Series.Length > 0)
                {
                    // Per-axis counters give each series its position on its own axis; a
                    // VerticalAxis of 1 counts as left and any other value as right.
                    int counterLeft = 0, counterRight = 0;
                    for (int i = 0; i < CurrentCIMChart.Series.Length; i++)
                    {
                        int index = 0;
                        if (CurrentCIMChart.Series[i].VerticalAxis == 1)
                            index = counterLeft++;
                        else
                            index = counterRight++;

                        if (CurrentCIMChart.Series[i].ColorType == ChartColorType.CustomedColor)
                        {
                            var myBarSeries = CurrentCIMChart.Series[i] as CIMChartBarSeries;
                            var myLineSeries = CurrentCIMChart.Series[i] as CIMChartLineSeries;

                            if (myBarSeries != null)
                            {
                                // Bar entries hold a clone of the fill properties and no marker.
                                // Cloning keeps the saved styling apart from the CIM objects that
                                // are re-read after the rebuild.
                                previousColorCustomed[CurrentCIMChart.Series[i].Name + index.ToString()] =
                                new Tuple<object, object, ChartColorType>(CIMObject.Clone(myBarSeries.FillSymbolProperties),
                                null as CIMChartMarkerSymbolProperties,
                                CurrentCIMChart.Series[i].ColorType);
                            }
                            else if (myLineSeries != null)
                            {
                                // Line entries hold cloned line and marker properties.
                                previousColorCustomed[CurrentCIMChart.Series[i].Name + index.ToString()] =
                                new Tuple<object, object, ChartColorType>(
                                CIMObject.Clone(myLineSeries.LineSymbolProperties),
                                CIMObject.Clone(myLineSeries.MarkerSymbolProperties),
                                CurrentCIMChart.Series[i].ColorType);
                            }
                        }
                    }
                }

                // Data label text is keyed by the series name plus its overall index in the chart,
                // not its per-axis position, so entry "A2" means the third series overall.
                Dictionary<string, object> previousCustomedText = new Dictionary<string, object>();
                if (CurrentCIMChart.Series != null && CurrentCIMChart.Series.Length > 0)
                {
                    for (int i = 0; i < CurrentCIMChart.Series.Length; i++)
                    {
                        if (CurrentCIMChart.Series[i].DataLabelText != null)
                        {
                            previousCustomedText[CurrentCIMChart.Series[i].Name + i.ToString()] = CIMObject.Clone(CurrentCIMChart.Series[i].DataLabelText);
                        }
                    }
                }


                // YAxisList is a new combined left-then-right list with empty entries removed, so
                // the axis lists themselves are unchanged and its order matches
                // SeriesInfoCollection after a rebuild.
                var left = YAxisListLeft;
                var right = YAxisListRight;
                var temp = new List<FieldInfoCombo>(left.Count + right.Count);
                temp.AddRange(left);
                temp.AddRange(right);
                List<FieldInfoCombo> YAxisList = temp;
                YAxisList.RemoveAll(fi => fi.FieldName.Length == 0);

                int nSeries = SeriesInfoCollection.Count();

                if (resetCIM)
                {
                    // With nothing to plot, the chart's series are removed and the empty chart is
                    // committed.
                    if (nSeries == 0)
                    {
                        _canUpdateChart = true;
                        await this.SelectedChart.removeSeries(-1);
                        await this.SelectedChart.setDataChanged(false);
                        await this.SelectedChart.CommitAsync(false);
                        return;
                    }

                    // The series spec starts with "x;" and adds one type name plus ";" per field
                    // in YAxisList order. For a left bar and a right line it is "x;", the bar type
                    // name, ";", the line type name, ";".
                    string newSeries = "x;";
                    foreach (var ef in YAxisList)
                    {
                        newSeries += ChartUtils.GetSeriesTypeName(ef.SeriesType) + ";";
                    }

                    await this.SelectedChart.addSeries(newSeries);
                    await this.SelectedChart.setNoFireOnChartPropertiesChanged(false);
                    await this.SelectedChart.CommitAsync(false);
                }

                // Re-read after the commit so the loop edits the series objects the chart now
                // holds.
                CurrentCIMChart = await SelectedChart.getCIMChartAsync();

                // ret.Item1 is the color type given to rebuilt series. ret.Item2 decides below
                // whether existing grid symbols are kept or all are recomputed.
                var ret = await GetColorType();

                var checkedSeriesDisplay = CheckedSeriesDisplay; // Bar: Side by Side, Stacked, Overlay

                // Maps the bar display choice; any value other than side-by-side or stacked
                // becomes overlapped.
                ChartMultiBarType chartMultiBarSeriesType = checkedSeriesDisplay == SeriesDisplayType.enumSeriesDisplay_SideBySide ? ChartMultiBarType.SideBySide : (checkedSeriesDisplay == SeriesDisplayType.enumSeriesDisplay_Stacked ? ChartMultiBarType.Stacked : ChartMultiBarType.Overlapped);
                int nSeriesLeft = YAxisListLeft.Where(fi => fi.FieldName.Length > 0).Count();

                for (int i = 0; i < nSeries; ++i)
                {
                    // Relies on CIM series i, SeriesInfoCollection entry i and YAxisList entry i
                    // describing the same field.
                    var curSeries = CurrentCIMChart.Series[i];
                    var barSeries = CurrentCIMChart.Series[i] as CIMChartBarSeries;
                    var lineSeries = CurrentCIMChart.Series[i] as CIMChartLineSeries;

                    var isLeftAxis = i < nSeriesLeft;
                    // On reset, left-axis series get VerticalAxis 1 and the rest get 3, matching
                    // the left test used when colors were captured.
                    if (resetCIM)
                        curSeries.VerticalAxis = isLeftAxis ? 1 : 3;

                    // When the label equals the value and the field has an expression, the
                    // expression title names the series. Otherwise the label names it, or the
                    // value if the label is empty. A leading _ROW is then replaced with the
                    // localized row-count text.
                    CIMExpressionInfo expression = YAxisList.FirstOrDefault(e => e.FieldAlias == SeriesInfoCollection[i].Value)?.Expression;
                    if (SeriesInfoCollection[i].Label == SeriesInfoCollection[i].Value && expression != null)
                    {
                        curSeries.Name = expression.Title;
                    }
                    else
                    {
                        curSeries.Name = SeriesInfoCollection[i].Label?.Length > 0 ? SeriesInfoCollection[i].Label : SeriesInfoCollection[i].Value;
                    }

                    if (curSeries.Name.StartsWith(_ROW))
                    {
                        curSeries.Name = curSeries.Name.Replace(_ROW, LocalResources.ChartPaneRes.RowCount);
                    }

                    // Each series reads the x field and its own value field, and a row-count
                    // series gets an empty value field. Expressions on either field travel with
                    // the series.
                    List<CIMExpressionInfo> fieldExpressions = new List<CIMExpressionInfo>();
                    if (_xAxisSelectedItem.Expression != null)
                        fieldExpressions.Add(_xAxisSelectedItem.Expression);

                    var _fi = YAxisList.FirstOrDefault(_fi => _fi.FieldAlias == SeriesInfoCollection[i].Value);
                    string valueField = _fi != null ? _fi.FieldName : "";
                    if (valueField == _ROW)
                        valueField = "";
                    if (_fi?.Expression != null)
                        fieldExpressions.Add(_fi.Expression);

                    curSeries.Fields = new string[] { _xAxisSelectedItem.FieldName, valueField };
                    // Any earlier filter on the series is cleared.
                    curSeries.WhereClause = "";
                    curSeries.FieldExpressions = fieldExpressions.ToArray();

                    // Aggregation is taken by position from YAxisList. A non-empty type groups by
                    // the x field, with no aggregation on the x field itself, while an empty type
                    // plots raw values with no grouping.
                    var aggReq = YAxisList[i].ChartAggregationType;
                    if (aggReq.Length > 0)
                    {
                        curSeries.FieldAggregation = new string[] { "", aggReq };
                        curSeries.GroupFields = new string[] { _xAxisSelectedItem.FieldName };
                    }
                    else
                    {
                        curSeries.FieldAggregation = null;
                        curSeries.GroupFields = null;
                    }

                    // Only a full rebuild resets the color type, so a refresh keeps each series'
                    // current color type.
                    if (resetCIM)
                        curSeries.ColorType = ret.Item1;

                    // Bar series take display type, moving average, null-category and time-binning
                    // settings directly; in grid-chart mode bars are always side by side.
                    if (barSeries != null)
                    {
                        // Set bar properties
                        barSeries.MultipleBarType = MultiSeriesChart_GridChart ? ChartMultiBarType.SideBySide : chartMultiBarSeriesType;

                        // The moving average shows only when both flags are set. The
                        // null-forgiving operators rely on the bar series already having
                        // moving-average and null-category symbol objects.
                        barSeries.ShowMovingAverage = EnableMovingAverage && ShowMovingAverage;
                        barSeries.MovingAveragePeriod = MovingAveragePeriod;
                        barSeries.MovingAverageLineSymbolProperties!.Color = MovingAverageLineSwatchesHelper.ColorSwatchesSymbol.GetColor();

                        barSeries.ShowNullCategory = NullCategoryEnabled;
                        barSeries.NullCategoryLabel = NullCategoryLabel;
                        barSeries.NullCategoryFillSymbolProperties!.Color = NullCategorySwatchesHelper.ColorSwatchesSymbol.GetColor();

                        barSeries.TimeBinningProperties = TimeBinningProperties;
                        // For bars, empty-bin policy 0 maps to Zero and 1 to Gap; any other value
                        // leaves NullPolicy unchanged.
                        switch (SelectedEmptyBinsPolicy)
                        {
                            case 0:
                                barSeries.NullPolicy = ChartNullPolicy.Zero;
                                break;
                            case 1:
                                barSeries.NullPolicy = ChartNullPolicy.Gap;
                                break;
                        }
                    }
                    else if (lineSeries != null)
                    {
                        // Line series have no binning object, so the same settings are copied
                        // property by property.
                        TimeBinningToLineTimeAggregation(TimeBinningProperties, lineSeries);
                    }

                    // To maintain customed color set previously by the user...
                    string colorKey = curSeries.Name + (isLeftAxis ? i : i - nSeriesLeft).ToString();
                    // Looks up the saved color by name and per-axis position. For example, with
                    // two left series, the series at i = 3 named B is the second right series and
                    // looks up "B1".
                    if (previousColorCustomed.ContainsKey(colorKey))
                    {
                        // The saved tuple may hold bar or line styling, so either kind is
                        // converted. A bar takes saved fill properties whole or only the saved
                        // line color. A line takes saved line and marker properties whole or only
                        // the saved fill color.
                        var v1 = previousColorCustomed[colorKey].Item1 as CIMChartFillSymbolProperties;
                        var v2 = previousColorCustomed[colorKey].Item1 as CIMChartLineSymbolProperties;
                        var v3 = previousColorCustomed[colorKey].Item2 as CIMChartMarkerSymbolProperties;
                        if (barSeries != null)
                        {
                            if (v1 != null)
                                barSeries.FillSymbolProperties = v1;
                            else if (v2 != null)
                                barSeries.FillSymbolProperties.Color = v2.Color;

                            // The grid swatch is built from the restored color only when the row
                            // has no symbol yet.
                            if (SeriesInfoCollection[i].Symbol == null)
                                SeriesInfoCollection[i].Symbol = SymbolUtil.DefaultPolygonSymbol(barSeries.FillSymbolProperties.Color);
                        }
                        else if (lineSeries != null)
                        {
                            if (v3 != null)
                                lineSeries.MarkerSymbolProperties = v3;
                            if (v2 != null)
                            {
                                lineSeries.LineSymbolProperties = v2;
                                lineSeries.MarkerSymbolProperties.Color = v2.Color;
                            }
                            else if (v1 != null)
                            {
                                lineSeries.LineSymbolProperties.Color = v1.Color;
                                lineSeries.MarkerSymbolProperties.Color = v1.Color;
                            }

                            lineSeries.ColorType = ChartColorType.CustomedColor;

                            if (SeriesInfoCollection[i].Symbol == null)
                                SeriesInfoCollection[i].Symbol = SymbolUtil.DefaultLineSymbol(lineSeries.LineSymbolProperties.Color);
                        }
                        curSeries.ColorType = ChartColorType.CustomedColor;
                    }
                    else
                    {
                        // With no saved color and ret.Item2 false, every swatch is recomputed.
                        // Automatic color on both the chart and the series shows a mixed-color
                        // icon; otherwise the swatch uses the series' current color.
                        if (!ret.Item2)
                        {
                            if (ret.Item1 == ChartColorType.AutomaticColor && curSeries.ColorType == ChartColorType.AutomaticColor)
                            {
                                SeriesInfoCollection[i].Symbol = null;
                                SeriesInfoCollection[i].SymbolImage = ChartUtils.MixedColorIcon(true);
                            }
                            else
                            {
                                if (barSeries != null)
                                    SeriesInfoCollection[i].Symbol = SymbolUtil.DefaultPolygonSymbol(barSeries.FillSymbolProperties.Color);
                                else
                                    SeriesInfoCollection[i].Symbol = SymbolUtil.DefaultLineSymbol(lineSeries.LineSymbolProperties.Color);
                            }
                        }
                        else
                        {
                            // With ret.Item2 true, existing swatches are kept and only missing
                            // ones are filled in.
                            if (barSeries != null && barSeries.FillSymbolProperties != null && SeriesInfoCollection[i].Symbol == null)
                                SeriesInfoCollection[i].Symbol = SymbolUtil.DefaultPolygonSymbol(barSeries.FillSymbolProperties.Color);
                            else if (lineSeries != null && lineSeries.LineSymbolProperties != null && SeriesInfoCollection[i].Symbol == null)
                                SeriesInfoCollection[i].Symbol = SymbolUtil.DefaultLineSymbol(lineSeries.LineSymbolProperties.Color);
                        }
                    }

                    // To maintain customed data label text set previously by the user...
                    if (previousCustomedText.ContainsKey(CurrentCIMChart.Series[i].Name + i.ToString()))
                    {
                        CurrentCIMChart.Series[i].DataLabelText = previousCustomedText[CurrentCIMChart.Series[i].Name + i.ToString()] as CIMChartTextProperties;
                    }

                    // The grid row always mirrors the series' final label text, whether restored
                    // or not.
                    SeriesInfoCollection[i].DataLabelTextProps = curSeries.DataLabelText;
                }

                // An unknown sort gets default order fields. Otherwise the previous sort type is
                // reapplied, and the grid's custom category order is copied to every series only
                // while _bPreserveCustomSort holds, which a new x field clears.
                if (previousSort == SortType.enumSortType_UNKNOWN)
                {
                    SetDefaultOrderFields(CurrentCIMChart, "");
                }
                else
                {
                    if (previousSort == SortType.enumSortType_CUSTOM && _bPreserveCustomSort)
                    {
                        foreach (var myn in CurrentCIMChart.Series)
                        {
                            var myBarSeries = myn as CIMChartBarSeries;
                            var myLineSeries = myn as CIMChartLineSeries;
                            if (myBarSeries != null)
                                myBarSeries.SortedCategoryValues = CategoryOrderCollection.Select(c => c.Value).ToArray();
                            else if (myLineSeries != null)
                                myLineSeries.SortedCategoryValues = CategoryOrderCollection.Select(c => c.Value).ToArray();
                        }
                    }

                    ChartUtils.UpdateOrderFields(CurrentCIMChart, previousSort, null, "");
                }

                // CheckedSort is read back from the updated CIM. The matching option index is
                // written to the backing field and announced directly.
                CheckedSort = ChartUtils.GetSortTypeFromCIM(CurrentCIMChart, "");


                for (int i = 0; i < SortOptionList.Count(); i++)
                {
                    if (SortOptionList[i].ItemType == CheckedSort)
                    {
                        _sortSelectedIndex = i;
                        this.NotifyPropertyChanged("SortSelectedIndex");
                        break;
                    }
                }

                // The orientation captured before the rebuild is applied to every bar and line
                // series, so a rotated chart stays rotated.
                Array.ForEach(CurrentCIMChart.Series, (ArcGIS.Core.CIM.CIMChartSeries s) =>
                {
                    CIMChartBarSeries barSeries = s as CIMChartBarSeries;
                    CIMChartLineSeries lineSeries = s as CIMChartLineSeries;
                    if (barSeries != null)
                    {
                        barSeries.VerticalOrientation = !previousRotated;
                    }
                    else if (lineSeries != null)
                    {
                        lineSeries.VerticalOrientation = !previousRotated;
                    }
                });

                Array.ForEach(CurrentCIMChart.Series, s => s.ShowLabels = IsDataLabelOn);

                // Layer colors are applied after the symbols are set, before the grid toolbar and
                // sort enablement are refreshed.
                await UpdateColorsFromLayer();

                ChartUtils.UpdateDataGridToolbarState(SeriesInfoCollection, SeriesToolbar);

                UpdateSortEnabledState();

                // The guard is released before the final CIM write and commit.
                _canUpdateChart = true;

                // When SSP is on, embedded-data map selection handling is replaced by selection
                // handling.
                CurrentCIMChart.EnableServerSideProcessing = SSPEnabled;
                if (SSPEnabled && CurrentCIMChart.MapSelectionHandling == ChartMapSelectionHandling.EmbeddedData)
                {
                    CurrentCIMChart.MapSelectionHandling = ChartMapSelectionHandling.Selection;
                }

                // The data-changed flag is cleared after a rebuild or a cancellation, then the
                // edited CIM is written and committed.
                if (resetCIM || Cancelled)
                    await SelectedChart.setDataChanged(false);

                await SelectedChart.updateCIMChart(CurrentCIMChart, false);
                await SelectedChart.CommitAsync(false);
            }
            catch (Exception e)
            {
                // Failures are only traced, and the guard is restored so later updates can still
                // run.
                _canUpdateChart = true;
                System.Diagnostics.Trace.WriteLine("--- Combo Chart Properties Data UpdateComboChartProperties : begin ---");
                System.Diagnostics.Trace.WriteLine(e.Message);
                System.Diagnostics.Trace.WriteLine("--- Combo Chart Properties Data UpdateComboChartProperties : end ---");
            }
        }

        /// <summary>
        /// Copies time binning onto a line series, and a null binning sets TimeIntervalSize to -1.
        /// Line empty-bin policy uses three values, 0 Zero, 1 Skip and 2 Gap, while the bar mapping
        /// above uses 1 for Gap.
        /// </summary>
        private void TimeBinningToLineTimeAggregation(CIMChartTimeBinningProperties timeBinning, CIMChartLineSeries lineSeries)
        {
            if (lineSeries == null)
                return;

            if (timeBinning != null)
            {
                lineSeries.TimeAggregationType = timeBinning.TimeAggregationType;
                lineSeries.TimeIntervalSize = timeBinning.TimeIntervalSize;
                lineSeries.TimeIntervalUnits = timeBinning.TimeIntervalUnits;
                lineSeries.TrimIncompleteTimeInterval = timeBinning.TrimIncompleteTimeInterval;
                lineSeries.ReferenceTime = timeBinning.ReferenceTime;
                lineSeries.CalculateAutomaticTimeInterval = timeBinning.CalculateAutomaticTimeInterval;
                switch (SelectedEmptyBinsPolicy)
                {
                    case 0:
                        lineSeries.NullPolicy = ChartNullPolicy.Zero;
                        break;
                    case 1:
                        lineSeries.NullPolicy = ChartNullPolicy.Skip;
                        break;
                    case 2:
                        lineSeries.NullPolicy = ChartNullPolicy.Gap;
                        break;
                }
            }
            else
            {
                lineSeries.TimeIntervalSize = -1;
            }
        }

        /// <summary>
        /// Copies the reverse way: the line series' interval settings go into an existing binning
        /// object, and SelectedEmptyBinsPolicy is set from the line's null policy with the same
        /// 0/1/2 mapping. Does nothing when either argument is null, and an unmapped policy leaves
        /// the selection as it is.
        /// </summary>
        private void LineTimeAggregationToTimeBinning(CIMChartLineSeries lineSeries, CIMChartTimeBinningProperties timeBinning)
        {
            if (timeBinning == null || lineSeries == null)
                return;

            timeBinning.TimeAggregationType = lineSeries.TimeAggregationType;
            timeBinning.TimeIntervalSize = lineSeries.TimeIntervalSize;
            timeBinning.TimeIntervalUnits = lineSeries.TimeIntervalUnits;
            timeBinning.TrimIncompleteTimeInterval = lineSeries.TrimIncompleteTimeInterval;
            timeBinning.ReferenceTime = lineSeries.ReferenceTime;
            timeBinning.CalculateAutomaticTimeInterval = lineSeries.CalculateAutomaticTimeInterval;
            switch (lineSeries.NullPolicy)
            {
                case ChartNullPolicy.Zero:
                    SelectedEmptyBinsPolicy = 0;
                    break;
                case ChartNullPolicy.Skip:
                    SelectedEmptyBinsPolicy = 1;
                    break;
                case ChartNullPolicy.Gap:
                    SelectedEmptyBinsPolicy = 2;
                    break;
            }
        }

        /// <summary>
        /// Acts only when the x-axis item has an expression. Selecting XAxisList[0] goes through
        /// the setter, which starts another chart update.
        /// </summary>
        internal void ClearExpressions()
        {
            if ((_xAxisSelectedItem.Expression == null)) return;
            XAxisSelectedItem = XAxisList[0];
        }

        public List<FieldInfo> XAxisList
        {
            get
            {
                return _xAxisList;
            }

            set
            {
                // Only when the reference actually changes is the collection view source rebuilt
                // and the view property announced.
                if (SetProperty(ref _xAxisList, value, () => XAxisList))
                {
                    _xAxisCollectionVS = new CollectionViewSource { Source = _xAxisList };
                    NotifyPropertyChanged("XAxisFieldsCollectionView");
                }
            }
        }

        public ICollectionView XAxisFieldsCollectionView
        {
            get
            {
                // The view is produced from the current source on every read.
                return FieldSettingsVM.GetCollectionView(_xAxisCollectionVS);
            }
        }

        public FieldInfo XAxisSelectedItem
        {
            get
            {
                return _xAxisSelectedItem;
            }
            set
            {
                // On a real change, time intervals follow whether the new field is a date, and
                // custom sort preservation is dropped. The callback is told whether auto-refresh
                // is allowed. UpdateChartProperties then runs on the captured UI context after the
                // callback's task ends; with no subscriber, the null-conditional skips both.
                if (this.SetProperty(ref _xAxisSelectedItem, value, () => XAxisSelectedItem))
                {
                    this.UseTimeIntervals = ChartUtils.IsDate2(value.FieldType_);
                    _bPreserveCustomSort = false;
                    OnTabPropertyChange?.Invoke("XAxisSelectedIndex", _xAxisSelectedItem, _canUpdateChart && !_bMetadataUpdating && this.ViewModelInitialized).ContinueWith(t =>
                        {
                            UpdateChartProperties();
                        }, TaskScheduler.FromCurrentSynchronizationContext());
                }
            }
        }

        /// <summary>
        /// Acts only when no series has order fields. Each series with at least one field is then
        /// ordered by its first field, the x field, and gets a one-element sort-type array left at
        /// its default zero.
        /// </summary>
        private static void SetDefaultOrderFields(CIMChart CurrentCIMChart, string aggrFunc)
        {
            if (CurrentCIMChart.Series.All(s => s.OrderFields == null || s.OrderFields.Length == 0))
                for (int i = 0; i < CurrentCIMChart.Series.Count(); i++)
                {
                    // The list pattern matches a non-null, non-empty field array, so indexing the
                    // first field is safe.
                    if (CurrentCIMChart.Series[i].Fields is not null and not [])
                    {
                        CurrentCIMChart.Series[i].OrderFields = new string[] { CurrentCIMChart.Series[i].Fields![0] };
                        CurrentCIMChart.Series[i].OrderFieldsSortTypes = new int[1];
                    }
                }
        }
    }
}
