/*
 * Lets the user edit Arcade expressions for a scatter plot's category, X, Y, Z and tooltip fields,
 * and exposes bindable options for display, sorting, colour ramps and trend lines. Each
 * ShowExpressionBuilder method opens a modal expression builder seeded from the current item's
 * expression or field. On OK it adds a new list entry or overwrites the entry with the same title,
 * then selects it and refreshes the chart. The category path also reloads unique values and series
 * info, and it puts the previous expression back if that reload fails. The shared _canUpdateChart
 * flag, which CallNoUpdate clears for a moment, decides whether some setters refresh the chart.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using System;
using FieldType = ArcGIS.Core.Data.FieldType;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Timer = System.Timers.Timer;
using ServiceContracts;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Charts
{
    internal partial class ScatterPlotDataViewModel : ChartViewModelBase
    {
        #region Methods

        internal async Task ShowExpressionBuilderCat()
        {
            try
            {
                // When the builder can't be shown, the method returns at once and changes nothing.
                if (!CanShowExpressionBuilder)
                {
                    await Task.FromResult(0);
                    return;
                }

                CIMExpressionInfo oldExpressionInfo = _categorySelectedItem.Expression;
                // The builder is seeded with the item's existing expression, or with an Arcade
                // expression built from the field name when the item is a plain field. Arcade is
                // both the only engine offered and the default.
                var textExpressionViewModel = new BasicExpressionViewModel(SelectedMapMember, oldExpressionInfo?.Expression ?? SymbolizerUtils.MakeArcadeExpressionFromFieldName(_categorySelectedItem.FieldName),
                    oldExpressionInfo?.Title, new List<LabelExpressionEngine>() { LabelExpressionEngine.Arcade }, LabelExpressionEngine.Arcade, true, true, false);
                textExpressionViewModel.ExpressionReturnType = ExpressionReturnType.Numeric;
                textExpressionViewModel.ExpressionType = ExpressionType.ScatterCategory;
                ExpressionBuilderPopupViewModel expressionBuilderPopupViewModel = new ExpressionBuilderPopupViewModel(textExpressionViewModel);
                // ShowDialog is modal, so DialogResult is read only after the user closes the
                // builder.
                DialogManager.ShowDialog(expressionBuilderPopupViewModel, null, null);
                bool? dialogResult = expressionBuilderPopupViewModel.DialogResult;

                // Only a dialog closed with OK applies the builder's current expression; a
                // cancelled dialog (false) or one with no result aborts.
                if (dialogResult != true)
                {
                    return;
                }
                // Each accepted edit gets a fresh name, "e_" followed by a new GUID, so the
                // FieldName of an edited item changes on every edit even when its text does not.
                var updatedExpressionInfo = new CIMExpressionInfo()
                {
                    Expression = textExpressionViewModel.Expression,
                    Title = textExpressionViewModel.Title,
                    Name = $"e_{Guid.NewGuid().ToString()}"
                };
                // Only entries that already carry an expression are matched, and they are matched
                // by title, so plain fields are never overwritten. If several entries share the
                // title, the first one is reused.
                var newCategorySelectedItem = CategoryList.FirstOrDefault(e => e.Expression != null && e.Expression.Title == updatedExpressionInfo.Title);
                if (newCategorySelectedItem == null)
                {
                    // A new entry shows its title in angle brackets, so a title "Ratio" appears as
                    // "<Ratio>". FieldType.Double is only a starting type until the return type is
                    // queried below.
                    CategoryList.Add(new FieldInfo(updatedExpressionInfo.Name, $"<{updatedExpressionInfo.Title}>", FieldType.Double, updatedExpressionInfo));

                    var oldCategorySelectedItem = _categorySelectedItem;

                    // Reassigns the list with a fresh copy so the property setter runs for the
                    // added entry, while CallNoUpdate stops setters that check _canUpdateChart
                    // from refreshing the chart during the swap.
                    CallNoUpdate(() =>
                    {
                        CategoryList = CategoryList.ToList();
                    });
                    // Writes the backing field through SetProperty rather than the
                    // CategorySelectedItem setter. The reload below is then run here, with the
                    // previous item passed in, and only when SetProperty reports a change.
                    if (SetProperty(ref _categorySelectedItem, CategoryList[CategoryList.Count - 1], () => CategorySelectedItem))
                    {
                        MiniChartsPerRow = 0;
                        // LoadUniqueValues
                        if (!await LoadUniqueValuesAndSeriesInfo(oldCategorySelectedItem, true))
                            CategoryList[CategoryList.Count-1].Expression.Expression = oldCategorySelectedItem.Expression == null ? $"$feature.{oldCategorySelectedItem.FieldName}"
                                : oldCategorySelectedItem.Expression.Expression;

                        (var retType, var constVal) = await SelectedChart.getExpressionReturnTypeAsync(CategoryList[CategoryList.Count - 1].Expression.Expression);
                        CategoryList[CategoryList.Count - 1].FieldType_ = retType;
                    }
                }
                else
                {
                    // The old expression and field name are kept so the entry can be rolled back
                    // if loading the new one fails.
                    var oldExpression = newCategorySelectedItem.Expression;
                    var oldExpressionName = newCategorySelectedItem.FieldName;
                    newCategorySelectedItem.Expression = updatedExpressionInfo;
                    newCategorySelectedItem.FieldName = updatedExpressionInfo.Name;
                    MiniChartsPerRow = 0;

                    bool bComplete = false;
                    // load unique values
                    if (newCategorySelectedItem == CategorySelectedItem)
                    {
                        // The entry is already selected, so it is passed as its own previous item.
                        bComplete = await LoadUniqueValuesAndSeriesInfo(CategorySelectedItem, true);
                    }
                    else
                    {
                        var oldCategorySelectedItem = _categorySelectedItem;
                        // The entry is selected through the backing field, and the previous
                        // selection goes to the reload. If SetProperty reports no change,
                        // bComplete stays false and the rollback below runs.
                        if (SetProperty(ref _categorySelectedItem, newCategorySelectedItem, () => CategorySelectedItem))
                        {
                            bComplete = await LoadUniqueValuesAndSeriesInfo(oldCategorySelectedItem, true);
                        }
                    }

                    // On a failed reload the entry's old expression and name come back, but
                    // MiniChartsPerRow stays at 0.
                    if (!bComplete)
                    {
                        newCategorySelectedItem.Expression = oldExpression;
                        newCategorySelectedItem.FieldName = oldExpressionName;
                    }

                    (var retType, var constVal) = await SelectedChart.getExpressionReturnTypeAsync(newCategorySelectedItem.Expression.Expression);

                    // The type comes from the expression in place after any rollback, so it
                    // matches what the entry actually holds.
                    newCategorySelectedItem.FieldType_ = retType;
                }
            }
            catch (Exception e)
            {
                // Any exception from the dialog, the reload or the type query is only traced
                // between begin/end markers and is not rethrown. Changes made before the failure,
                // such as an added entry, remain.
                Trace.WriteLine("--- Scatter expr Cat : begin ---");
                Trace.WriteLine(e.Message);
                Trace.WriteLine("--- Scatter expr Cat : end ---");
            }
            
        }
        /// <summary>
        /// Same dialog flow as the category method, but for the X field. Selection goes through the
        /// public XAxisSelectedItem property, so no unique values are reloaded here and no rollback
        /// is made.
        /// </summary>
        internal async Task ShowExpressionBuilderX()
        {
            try
            {
                if (!CanShowExpressionBuilder)
                {
                    return;
                }

                CIMExpressionInfo oldExpressionInfo = _xAxisSelectedItem.Expression;
                var textExpressionViewModel = new BasicExpressionViewModel(SelectedMapMember, oldExpressionInfo?.Expression ?? SymbolizerUtils.MakeArcadeExpressionFromFieldName(_xAxisSelectedItem.FieldName),
                    oldExpressionInfo?.Title, new List<LabelExpressionEngine>() { LabelExpressionEngine.Arcade }, LabelExpressionEngine.Arcade, true, true, false);
                textExpressionViewModel.ExpressionReturnType = ExpressionReturnType.Numeric;
                textExpressionViewModel.ExpressionType = ExpressionType.ScatterCategory;
                ExpressionBuilderPopupViewModel expressionBuilderPopupViewModel = new ExpressionBuilderPopupViewModel(textExpressionViewModel);
                DialogManager.ShowDialog(expressionBuilderPopupViewModel, null, null);
                bool? dialogResult = expressionBuilderPopupViewModel.DialogResult;

                if (dialogResult != true)
                {
                    return;
                }
                var updatedExpressionInfo = new CIMExpressionInfo()
                {
                    Expression = textExpressionViewModel.Expression,
                    Title = textExpressionViewModel.Title,
                    Name = $"e_{Guid.NewGuid().ToString()}"
                };
                var newSelectedItem = XAxisFieldList.FirstOrDefault(e => e.Expression != null && e.Expression.Title == updatedExpressionInfo.Title);
                if (newSelectedItem == null)
                {
                    XAxisFieldList.Add(new FieldInfo(updatedExpressionInfo.Name, $"<{updatedExpressionInfo.Title}>", FieldType.Double, updatedExpressionInfo));

                    // Replacing the list with a copy lets bound views pick up the added entry
                    // before it is selected.
                    XAxisFieldList = XAxisFieldList.ToList();
                    XAxisSelectedItem = XAxisFieldList[XAxisFieldList.Count - 1];
                }
                else
                {
                    newSelectedItem.Expression = updatedExpressionInfo;
                    newSelectedItem.FieldName = updatedExpressionInfo.Name;
                    XAxisFieldList = XAxisFieldList.ToList();
                    // Re-selecting the item that is already selected brings no new selection, so
                    // the chart is refreshed directly with the changed expression.
                    if (newSelectedItem == XAxisSelectedItem)
                    {
                        UpdateChartProperties(true);
                    }
                    else
                    {
                        XAxisSelectedItem = newSelectedItem;
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are traced and swallowed, just as on the category path.
                Trace.WriteLine("--- Scatter expr X: begin ---");
                Trace.WriteLine(e.Message);
                Trace.WriteLine("--- Scatter expr X : end ---");
            }
            
        }
        /// <summary>
        /// Same flow as the X method, applied to the Y field list and selection.
        /// </summary>
        internal async Task ShowExpressionBuilderY()
        {
            try
            {
                if (!CanShowExpressionBuilder)
                {
                    return;
                }

                CIMExpressionInfo oldExpressionInfo = _yAxisSelectedItem.Expression;
                var textExpressionViewModel = new BasicExpressionViewModel(SelectedMapMember, oldExpressionInfo?.Expression ?? SymbolizerUtils.MakeArcadeExpressionFromFieldName(_yAxisSelectedItem.FieldName),
                    oldExpressionInfo?.Title, new List<LabelExpressionEngine>() { LabelExpressionEngine.Arcade }, LabelExpressionEngine.Arcade, true, true, false);
                textExpressionViewModel.ExpressionReturnType = ExpressionReturnType.Numeric;
                textExpressionViewModel.ExpressionType = ExpressionType.ScatterCategory;
                ExpressionBuilderPopupViewModel expressionBuilderPopupViewModel = new ExpressionBuilderPopupViewModel(textExpressionViewModel);
                DialogManager.ShowDialog(expressionBuilderPopupViewModel, null, null);
                bool? dialogResult = expressionBuilderPopupViewModel.DialogResult;

                if (dialogResult != true)
                {
                    return;
                }
                var updatedExpressionInfo = new CIMExpressionInfo()
                {
                    Expression = textExpressionViewModel.Expression,
                    Title = textExpressionViewModel.Title,
                    Name = $"e_{Guid.NewGuid().ToString()}"
                };
                var newSelectedItem = YAxisFieldList.FirstOrDefault(e => e.Expression != null && e.Expression.Title == updatedExpressionInfo.Title);
                if (newSelectedItem == null)
                {
                    YAxisFieldList.Add(new FieldInfo(updatedExpressionInfo.Name, $"<{updatedExpressionInfo.Title}>", FieldType.Double, updatedExpressionInfo));

                    // The list is replaced with a copy before the new entry is selected, just as
                    // for X.
                    YAxisFieldList = YAxisFieldList.ToList();
                    YAxisSelectedItem = YAxisFieldList[YAxisFieldList.Count - 1];
                }
                else
                {
                    newSelectedItem.Expression = updatedExpressionInfo;
                    newSelectedItem.FieldName = updatedExpressionInfo.Name;
                    YAxisFieldList = YAxisFieldList.ToList();
                    // When the edited entry is already the Y selection, the chart is refreshed
                    // directly instead of through the setter.
                    if (newSelectedItem == YAxisSelectedItem)
                    {
                        UpdateChartProperties(true);
                    }
                    else
                    {
                        YAxisSelectedItem = newSelectedItem;
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("--- Scatter expr Y: begin ---");
                Trace.WriteLine(e.Message);
                Trace.WriteLine("--- Scatter expr Y : end ---");
            }
            
        }
        /// <summary>
        /// Same flow as the X method, applied to the Z field list and selection.
        /// </summary>
        internal async Task ShowExpressionBuilderZ()
        {
            try
            {
                if (!CanShowExpressionBuilder)
                {
                    return;
                }

                CIMExpressionInfo oldExpressionInfo = _zFieldSelectedItem.Expression;
                var textExpressionViewModel = new BasicExpressionViewModel(SelectedMapMember, oldExpressionInfo?.Expression ?? SymbolizerUtils.MakeArcadeExpressionFromFieldName(_zFieldSelectedItem.FieldName),
                    oldExpressionInfo?.Title, new List<LabelExpressionEngine>() { LabelExpressionEngine.Arcade }, LabelExpressionEngine.Arcade, true, true, false);
                textExpressionViewModel.ExpressionReturnType = ExpressionReturnType.Numeric;
                textExpressionViewModel.ExpressionType = ExpressionType.ScatterCategory;
                ExpressionBuilderPopupViewModel expressionBuilderPopupViewModel = new ExpressionBuilderPopupViewModel(textExpressionViewModel);
                DialogManager.ShowDialog(expressionBuilderPopupViewModel, null, null);
                bool? dialogResult = expressionBuilderPopupViewModel.DialogResult;

                if (dialogResult != true)
                {
                    return;
                }
                var updatedExpressionInfo = new CIMExpressionInfo()
                {
                    Expression = textExpressionViewModel.Expression,
                    Title = textExpressionViewModel.Title,
                    Name = $"e_{Guid.NewGuid().ToString()}"
                };
                var newSelectedItem = ZFieldList.FirstOrDefault(e => e.Expression != null && e.Expression.Title == updatedExpressionInfo.Title);
                if (newSelectedItem == null)
                {
                    ZFieldList.Add(new FieldInfo(updatedExpressionInfo.Name, $"<{updatedExpressionInfo.Title}>", FieldType.Double, updatedExpressionInfo));

                    // The list is replaced with a copy before the new entry is selected, just as
                    // for X.
                    ZFieldList = ZFieldList.ToList();
                    ZFieldSelectedItem = ZFieldList[ZFieldList.Count - 1];
                }
                else
                {
                    newSelectedItem.Expression = updatedExpressionInfo;
                    newSelectedItem.FieldName = updatedExpressionInfo.Name;
                    ZFieldList = ZFieldList.ToList();
                    // When the edited entry is already the Z selection, the chart is refreshed
                    // directly instead of through the setter.
                    if (newSelectedItem == ZFieldSelectedItem)
                    {
                        UpdateChartProperties(true);
                    }
                    else
                    {
                        ZFieldSelectedItem = newSelectedItem;
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("--- Scatter expr Z: begin ---");
                Trace.WriteLine(e.Message);
                Trace.WriteLine("--- Scatter expr Z : end ---");
            }
            
        }
        /// <summary>
        /// Same flow as the X method, applied to the tooltip list and selection. The builder here
        /// still asks for a numeric return type.
        /// </summary>
        internal async Task ShowExpressionBuilderTooltip()
        {
            try
            {
                if (!CanShowExpressionBuilder)
                {
                    return;
                }

                CIMExpressionInfo oldExpressionInfo = _tooltipSelectedItem.Expression;
                var textExpressionViewModel = new BasicExpressionViewModel(SelectedMapMember, oldExpressionInfo?.Expression ?? SymbolizerUtils.MakeArcadeExpressionFromFieldName(_tooltipSelectedItem.FieldName),
                    oldExpressionInfo?.Title, new List<LabelExpressionEngine>() { LabelExpressionEngine.Arcade }, LabelExpressionEngine.Arcade, true, true, false);
                textExpressionViewModel.ExpressionReturnType = ExpressionReturnType.Numeric;
                textExpressionViewModel.ExpressionType = ExpressionType.ScatterCategory;
                ExpressionBuilderPopupViewModel expressionBuilderPopupViewModel = new ExpressionBuilderPopupViewModel(textExpressionViewModel);
                DialogManager.ShowDialog(expressionBuilderPopupViewModel, null, null);
                bool? dialogResult = expressionBuilderPopupViewModel.DialogResult;

                if (dialogResult != true)
                {
                    return;
                }
                var updatedExpressionInfo = new CIMExpressionInfo()
                {
                    Expression = textExpressionViewModel.Expression,
                    Title = textExpressionViewModel.Title,
                    Name = $"e_{Guid.NewGuid().ToString()}"
                };
                var newTooltipSelectedItem = TooltipList.FirstOrDefault(e => e.Expression != null && e.Expression.Title == updatedExpressionInfo.Title);
                if (newTooltipSelectedItem == null)
                {
                    TooltipList.Add(new FieldInfo(updatedExpressionInfo.Name, $"<{updatedExpressionInfo.Title}>", FieldType.Double, updatedExpressionInfo));

                    // The list is replaced with a copy before the new entry is selected, just as
                    // for X.
                    TooltipList = TooltipList.ToList();
                    TooltipSelectedItem = TooltipList[TooltipList.Count - 1];
                }
                else
                {
                    newTooltipSelectedItem.Expression = updatedExpressionInfo;
                    newTooltipSelectedItem.FieldName = updatedExpressionInfo.Name;
                    TooltipList = TooltipList.ToList();
                    // When the edited entry is already the tooltip selection, the chart is
                    // refreshed directly instead of through the setter.
                    if (newTooltipSelectedItem == TooltipSelectedItem)
                    {
                        UpdateChartProperties(true);
                    }
                    else
                    {
                        TooltipSelectedItem = newTooltipSelectedItem;
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("--- Scatter expr Tooltip : begin ---");
                Trace.WriteLine(e.Message);
                Trace.WriteLine("--- Scatter expr Tooltip : end ---");
            }   
        }
        #endregion

        #region Properties
        public bool IsAggregated
        {
            get => _bIsAggregated;
            set { SetProperty(ref _bIsAggregated, value, () => IsAggregated); }
        }

        /// <summary>
        /// Exposes the command stored in _onSSPHelpCmd; this property does not create it.
        /// </summary>
        public ICommand OnSSPHelp => _onSSPHelpCmd;

        public bool SSPSupported
        {
            get => _bSSPSupported;

            set { SetProperty(ref _bSSPSupported, value, () => SSPSupported); }
        }

        /// <summary>
        /// When enabled, this greys out every trend-line fit option except NoFit and forces the fit
        /// selection back to index 0. The chart is refreshed on every change, whichever way it
        /// goes.
        /// </summary>
        public bool SSPEnabled
        {
            get => _bSSPEnabled;

            set
            {
                if (SetProperty(ref _bSSPEnabled, value, () => SSPEnabled))
                {
                    // Options are toggled both ways, so turning the setting off enables them
                    // again. The earlier fit selection is not restored, though.
                    TrendLineFitList.Where(o => o.ItemType != ChartTrendLineFitType.NoFit).ToList().ForEach(o => { o.IsEnabled = !_bSSPEnabled; });

                    if (_trendLineFitSelectedIndex != 0 && _bSSPEnabled)
                    {
                        // The backing field is written directly and the notification raised by
                        // hand, so the TrendLineFitSelectedIndex setter logic doesn't run here.
                        _trendLineFitSelectedIndex = 0;

                        NotifyPropertyChanged(nameof(TrendLineFitSelectedIndex));
                    }

                    UpdateChartProperties(true);
                }
            }
        }

        public ObservableCollection<ComboBoxOption<ChartScatterDisplayOption>> DisplayOptionList
        {
            get => _displayOptionList;
            set { SetProperty(ref _displayOptionList, value, () => DisplayOptionList); }
        }

        public ObservableCollection<ComboBoxOption<ChartSPMSortByType>> SortByList { get; set; }

        public ObservableCollection<ComboBoxOption<ChartSortDirection>> SortDirectionList { get; set; }

        /// <summary>
        /// The value is stored even while _canUpdateChart is false; only the follow-up refresh is
        /// skipped. The value indexes DisplayOptionList, so it must be a valid position in that
        /// list.
        /// </summary>
        public int DisplaySelectedIndex
        {
            get => _displaySelectedIndex;
            set
            {
                if (SetProperty(ref _displaySelectedIndex, value, () => DisplaySelectedIndex) && _canUpdateChart)
                {
                    // Cluster/outlier and hotspot/coldspot displays apply a default colour ramp
                    // instead of calling UpdateChartProperties directly.
                    if (DisplayOptionList[value].ItemType == ChartScatterDisplayOption.ClusterAndOutliers || DisplayOptionList[value].ItemType == ChartScatterDisplayOption.HotspotAndColdspot)
                    {
                        ApplyDefaultColorRamp(DisplayOptionList[value].ItemType);
                    }
                    else
                        UpdateChartProperties(false);
                }
            }
        }

        /// <summary>
        /// Sorting by TrendLine or RMSE passes true to UpdateChartProperties, and every other sort
        /// passes false.
        /// </summary>
        public int SortBySelectedIndex
        {
            get => _sortBySelectedIndex;
            set
            {
                if (SetProperty(ref _sortBySelectedIndex, value, () => SortBySelectedIndex))
                {
                    if (SortByList[value].ItemType == ChartSPMSortByType.TrendLine || SortByList[value].ItemType == ChartSPMSortByType.RMSE)
                        UpdateChartProperties(true);
                    else
                        UpdateChartProperties(false);
                }
            }
        }

        /// <summary>
        /// Any change of sort direction refreshes the chart with false.
        /// </summary>
        public int SortDirectionSelectedIndex
        {
            get => _sortDirectionSelectedIndex;
            set
            {
                if (SetProperty(ref _sortDirectionSelectedIndex, value, () => SortDirectionSelectedIndex))
                {
                    UpdateChartProperties(false);
                }
            }
        }

        public ObservableCollection<string> ColorRampCategories
        {
            get => _rampCategories;
            set
            {
                SetProperty(ref _rampCategories, value, () => ColorRampCategories);
            }
        }

        /// <summary>
        /// Class colours are recomputed only when the ramp really changes and chart updates are
        /// allowed.
        /// </summary>
        public ColorRampItem DisplayColorRamp
        {
            get => _displayColorRamp;
            set
            {
                if (SetProperty(ref _displayColorRamp, value, () => DisplayColorRamp) && _canUpdateChart)
                {
                    UpdateClassColors();
                }
            }
        }

        /// <summary>
        /// A change here only raises a notification; it starts no chart refresh of its own.
        /// </summary>
        public int NumberOfClasses
        {
            get => _numberOfClasses;
            set
            {
                SetProperty(ref _numberOfClasses, value, () => NumberOfClasses);
            }
        }
        #endregion

        #region Private

        /// <summary>
        /// Runs func with _canUpdateChart cleared, so setters that check the flag, such as
        /// DisplaySelectedIndex and DisplayColorRamp, skip their refresh. The previous value is put
        /// back afterwards, so when calls are nested, an outer false stays false.
        /// </summary>
        void CallNoUpdate(Action func)
        {
            bool bFlag = _canUpdateChart;
            _canUpdateChart = false;
            func();
            _canUpdateChart = bFlag;
        }

        #endregion
    }
}
