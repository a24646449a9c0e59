/*
 * Handles the bar chart's palette colours, series drag-and-drop, the category order grid, sort
 * type and series display choices, and the Arcade expression builders for the category field and
 * value fields. Most chart-changing actions share one path: check _canUpdateChart,
 * ViewModelInitialized and SelectedChart, fetch the CIM chart definition, edit it along with the
 * bound collections, then push it with updateCIMChart and commit it. When Cancelled is set, the
 * data-changed state is reset first; otherwise category edits reset the sorted state.
 * _bSeriesUpdating and _bCategoryUpdating stay true while series or category edits run, and
 * _bPreserveCustomSort records whether a user-made category order should be kept.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using FieldType = ArcGIS.Core.Data.FieldType;
using static ArcGIS.Desktop.Charts.ChartUtils;
using ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Framework;
using ServiceContracts;
using System.Diagnostics;

namespace ArcGIS.Desktop.Charts {
internal partial class BarChartDataViewModel : ChartViewModelBase {

    /// <summary>
    /// Callers cannot await this method because it is async void. A fixed ramp supplies its own
    /// colours. Any other ramp has 10 colours generated from it. The colours are then written into
    /// every bar series and its grid symbol, and the definition is committed.
    /// </summary>
    private async void UpdatePaletteColors() {
        // With no palette ramp chosen, the chart is left untouched.
        if (_paletteColorRamp == null)
            return;

        if (_paletteColorRamp.ColorRamp is CIMFixedColorRamp) {
            _paletteColors = ((_paletteColorRamp.ColorRamp as CIMFixedColorRamp).Colors.ToList());
            // An empty fixed ramp still reports 10 classes, but the empty colour list makes the
            // check below skip the whole update.
            _numberOfPaletteClasses = (_paletteColors.Count == 0) ? 10 : _paletteColors.Count;
        } else {
            // The seed is pinned to 1 so every generation from a random HSV ramp starts from the
            // same seed.
            if (_paletteColorRamp.ColorRamp is CIMRandomHSVColorRamp)
                (_paletteColorRamp.ColorRamp as CIMRandomHSVColorRamp).Seed = 1;
            // The class count is set before generation, which requests NumberOfPaletteClasses
            // colours.
            _numberOfPaletteClasses = 10;
            // Colour generation runs on QueuedTask, the ArcGIS Pro worker thread, and the result
            // is awaited back here.
            _paletteColors = await QueuedTask.Run(() => {
                return ColorFactory.Instance.GenerateColorsFromColorRamp(_paletteColorRamp.ColorRamp, NumberOfPaletteClasses);
            });
        }

        if (_paletteColors != null && _paletteColors.Count > 0) {
            // Clearing _canUpdateChart makes the other update methods in this class return at
            // their entry check while the palette is applied. The finally block restores it even
            // if a call throws.
            _canUpdateChart = false;
            try {
            _paletteColors.ForEach(c => {
                // Each colour gets alpha 70 before it is assigned, so bars are drawn partly
                // transparent.
                c.SetAlphaValue(70);
            });

            // change and save the current CIM chart definition
            CIMChart CurrentCIMChart = await SelectedChart.getCIMChartAsync();
            // The ramp is stored on the definition as well as being used for the per-series
            // colours below.
            CurrentCIMChart.GeneralProperties.PaletteColorRamp = _paletteColorRamp.ColorRamp;
            // Series and SeriesInfoCollection are walked in parallel, so the grid must hold at
            // least as many entries as the chart has series. Every series is treated as a bar
            // series.
            for (int i = 0; i < CurrentCIMChart.Series.Length; i++) {
                CIMChartBarSeries cs = CurrentCIMChart.Series[i] as CIMChartBarSeries;
                // SingleColor makes the series use the fill colour assigned on the next line.
                cs.ColorType = ChartColorType.SingleColor;
                // Colours wrap around by class count. With 12 series and 10 classes, series 10
                // takes colour 0 and series 11 takes colour 1. A 3-colour fixed ramp cycles every
                // 3 series.
                cs.FillSymbolProperties.Color = _paletteColors[i % _numberOfPaletteClasses];

                // update ui info
                SeriesInfoCollection[i].Symbol = SymbolUtil.DefaultPolygonSymbol(cs.FillSymbolProperties.Color);
            }
            // When Cancelled is set, the data-changed state is reset to false before the new
            // definition is pushed.
            if (Cancelled)
                await SelectedChart.setDataChanged(false);
            // The definition is pushed first and then committed; the commit persists the
            // definition that was just updated.
            await SelectedChart.updateCIMChart(CurrentCIMChart, false);
            await SelectedChart.CommitAsync(saveAs: false);
            } finally {
                _canUpdateChart = true;
            }
        }
    }

    /// <summary>
    /// Handles a drop in the series grid. ChartUtils.DragDropItem moves the dragged entry within
    /// SeriesInfoCollection and the CIM series array together and reports whether anything moved.
    /// Only a real move pushes and commits the chart.
    /// </summary>
    internal async Task DragDrop(object sender)
    {
        // A null sender means there is no drag source to act on, so it is ignored like an unready
        // view model.
        if (!_canUpdateChart || !ViewModelInitialized || SelectedChart == null || sender == null) {
            // The chart is not yet loaded or user is populating
            return;
        }

        // Stays true until every exit below, including the failure path, clears it again.
        _bSeriesUpdating = true;

        // change and save the current CIM chart definition
        CIMChart CurrentCIMChart = await SelectedChart.getCIMChartAsync();

        // handle drag and drop
        bool bChanged = ChartUtils.DragDropItem(sender, SeriesInfoCollection, CurrentCIMChart.Series);

        // enable/disable toolbar
        ChartUtils.UpdateDataGridToolbarState(SeriesInfoCollection, SeriesToolbar);

        // update chart
        if (bChanged) {
            // Push and commit run only when the drop changed the order, so dropping an item back
            // in place saves nothing.
            try {
                // include an additional item in the list to ensure we never have 0 numeric fields otherwise ArcGIS PRO changes the chart type
                var valueInfos = SeriesInfoCollection.Where(si => si.Value != "").ToList();
                if (valueInfos.Count() == 0) // if all items were dragged out 
                    valueInfos.Add(new ValueInfoWithList("", "", null, _seriesValuesList, SeriesInfoCollection));

                if (Cancelled)
                    await SelectedChart.setDataChanged(false);
                await SelectedChart.updateCIMChart(CurrentCIMChart, false);
                await SelectedChart.CommitAsync(saveAs: false);
            }
            catch (System.Exception ex) {
                // On failure the flag is still cleared, so later series edits are not left
                // blocked. The error is traced rather than rethrown.
                _bSeriesUpdating = false;

                System.Diagnostics.Trace.WriteLine("--- Bar Chart Properties Data DragDrop : begin ---");
                System.Diagnostics.Trace.WriteLine(ex.Message);
                System.Diagnostics.Trace.WriteLine("--- Bar Chart Properties Data DragDrop : end ---");
                return;
            }
        }

        // Normal exit after the toolbar state and any chart commit are done.
        _bSeriesUpdating = false;
    }

    // Categories DataGrid properties
    public DataGridToolbar CategoryToolbar {
        get {
            return _categoryToolbar;
        }
        set {
            // SetProperty stores the toolbar and raises the change notification for
            // CategoryToolbar.
            SetProperty(ref _categoryToolbar, value, () => CategoryToolbar);
        }
    }

    // Sort DataGrid properties
    public ICommand CategoryOrderSelectionChangeCmd {
        get {
            return _categoryOrderSelectionChangeCmd;
        }
    }

    /// <summary>
    /// Syncs each CategorySortInfo.IsSelected with the grid's current selection so that the move-up
    /// and move-down tools know which rows to act on.
    /// </summary>
    private void OnCategoryOrderSelectionChange(object sender) {
        // A null sender carries no selection information, so both the flags and the toolbar stay
        // as they are.
        if (sender == null)
            return;

        System.Collections.IList selectedItems = sender as System.Collections.IList;
        // A sender that is not a list is treated as "nothing selected" and clears every flag.
        if (selectedItems == null) {
            // no selection: clear all selections
            foreach (CategorySortInfo item in CategoryOrderCollection) {
                item.IsSelected = false;
            }
        } else if (selectedItems.Count != 0) {
            // An empty list falls through without touching the flags; otherwise each row is
            // selected exactly when the grid list contains it.
            foreach (CategorySortInfo item in CategoryOrderCollection) {
                item.IsSelected = selectedItems.Contains(item);
            }
        }
        // Runs for every non-null sender, so toolbar buttons follow the updated flags.
        UpdateDataGridToolbarState(CategoryOrderCollection, CategoryToolbar);
    }

    /// <summary>
    /// Moves the selected categories up one place. If anything moved, it writes the new order into
    /// every bar series as SortedCategoryValues and commits the chart. MoveDownCategoryInfo and
    /// DragDropCategoryInfo follow the same steps.
    /// </summary>
    private async Task MoveUpCategoryInfo() {
        if (!_canUpdateChart || !ViewModelInitialized || SelectedChart == null)
            return;

        // Cleared on every exit after this point, including the failure path.
        _bCategoryUpdating = true;

        // change and save the current CIM chart definition
        CIMChart CurrentCIMChart = await SelectedChart.getCIMChartAsync();

        // reorder the items but do not update the chart yet
        bool updated = ChartUtils.MoveUpItems<CategorySortInfo, string>(CategoryOrderCollection, null, 0);

        // make the selection visible
        ChartUtils.UpdateDataGridToolbarState(CategoryOrderCollection, CategoryToolbar);

        // If nothing moved, for example because the top row was already selected, the chart is not
        // rewritten or committed.
        if (updated) {
            // force custom sort so the user change isn't lost
            _bPreserveCustomSort = true;

            // update chart
            foreach (CIMChartSeries cs in CurrentCIMChart.Series)
                (cs as CIMChartBarSeries).SortedCategoryValues = CategoryOrderCollection.Select(c => c.Value).ToArray();

            try {
                // A cancelled edit resets the data-changed state. Otherwise the sorted state is
                // set to false, so the explicit category order is what gets committed.
                if (Cancelled)
                    await SelectedChart.setDataChanged(false);
                else
                    await SelectedChart.setChartSorted(false);
                await SelectedChart.updateCIMChart(CurrentCIMChart, false);
                await SelectedChart.CommitAsync(saveAs: false);
            }
            catch (System.Exception ex) {
                // The failure is traced and not rethrown. The flag is cleared either way.
                _bCategoryUpdating = false;

                System.Diagnostics.Trace.WriteLine("--- Bar Chart Properties MoveUpCategoryInfo : begin ---");
                System.Diagnostics.Trace.WriteLine(ex.Message);
                System.Diagnostics.Trace.WriteLine("--- Bar Chart Properties MoveUpCategoryInfo : end ---");
            }
        }
        _bCategoryUpdating = false;
    }

    /// <summary>
    /// Mirror of MoveUpCategoryInfo using ChartUtils.MoveDownItems. If nothing moved, for example
    /// because the bottom row was selected, nothing is committed.
    /// </summary>
    private async Task MoveDownCategoryInfo() {

        if (!_canUpdateChart || !ViewModelInitialized || SelectedChart == null)
            return;

        _bCategoryUpdating = true;

        // change and save the current CIM chart definition
        CIMChart CurrentCIMChart =  await SelectedChart.getCIMChartAsync();

        // reorder the items but do not update the chart yet
        bool updated = ChartUtils.MoveDownItems<CategorySortInfo, string>(CategoryOrderCollection, null, 0);

        // make the selection visible
        ChartUtils.UpdateDataGridToolbarState(CategoryOrderCollection, CategoryToolbar);

        // A successful move marks the order as custom and writes it into every bar series before
        // committing.
        if (updated) {
            // force custom sort so the user change isn't lost
            _bPreserveCustomSort = true;

            // update chart
            foreach (CIMChartSeries cs in CurrentCIMChart.Series)
                (cs as CIMChartBarSeries).SortedCategoryValues = CategoryOrderCollection.Select(c => c.Value).ToArray();

            try {
                if (Cancelled)
                    await SelectedChart.setDataChanged(false);
                else
                    await SelectedChart.setChartSorted(false);
                await SelectedChart.updateCIMChart(CurrentCIMChart, false);
                await SelectedChart.CommitAsync(saveAs: false);
            }
            catch (System.Exception ex) {
                _bCategoryUpdating = false;

                System.Diagnostics.Trace.WriteLine("--- Bar Chart Properties MoveDownCategoryInfo : begin ---");
                System.Diagnostics.Trace.WriteLine(ex.Message);
                System.Diagnostics.Trace.WriteLine("--- Bar Chart Properties MoveDownCategoryInfo : end ---");
            }
        }

        _bCategoryUpdating = false;
    }

    /// <summary>
    /// Handles a drop in the category order grid. The sender carries the drag data. The rest
    /// follows the same steps as the move methods.
    /// </summary>
    internal async Task DragDropCategoryInfo(object sender) {

        if (!_canUpdateChart || !ViewModelInitialized || SelectedChart == null)
            return;

        _bCategoryUpdating = true;

        // change and save the current CIM chart definition
        CIMChart CurrentCIMChart = await SelectedChart.getCIMChartAsync();

        // copy nodes between collections if necessary
        bool updated = ChartUtils.DragDropItem<CategorySortInfo, string>(sender, CategoryOrderCollection, null, 0);

        // make the selection visible
        ChartUtils.UpdateDataGridToolbarState(CategoryOrderCollection, CategoryToolbar);

        // Only a drop that changed the order marks it custom and commits it.
        if (updated) {
            // force custom sort so the user change isn't lost
            _bPreserveCustomSort = true;

            // update chart
            foreach (CIMChartSeries cs in CurrentCIMChart.Series)
                (cs as CIMChartBarSeries).SortedCategoryValues = CategoryOrderCollection.Select(c => c.Value).ToArray();

            try {
                if (Cancelled)
                    await SelectedChart.setDataChanged(false);
                else
                    await SelectedChart.setChartSorted(false);
                await SelectedChart.updateCIMChart(CurrentCIMChart, false);
                await SelectedChart.CommitAsync(saveAs: false);
            }
            catch (System.Exception ex) {
                _bCategoryUpdating = false;

                System.Diagnostics.Trace.WriteLine("--- Bar Chart Properties DragDropCategory : begin ---");
                System.Diagnostics.Trace.WriteLine(ex.Message);
                System.Diagnostics.Trace.WriteLine("--- Bar Chart Properties DragDropCategory : end ---");
            }
        }

        _bCategoryUpdating = false;
    }

    /// <summary>
    /// Expanding the custom sort section also sets ScrollToBottom to true, so the view is asked to
    /// scroll; collapsing it sets it back to false.
    /// </summary>
    public bool IsCustomSortExpanded {
        get {
            return _isCustomSortExpanded;
        }
        set {
            SetProperty(ref _isCustomSortExpanded, value, () => IsCustomSortExpanded);
            ScrollToBottom = value;
        }
    }

    public bool ScrollToBottom {
        get {
            return _bScrollToBottom;
        }
        set {
            SetProperty(ref _bScrollToBottom, value, () => ScrollToBottom);
        }
    }

    /// <summary>
    /// Restores the categories to the order of their Pos values and commits that order to every
    /// series. It also clears _bPreserveCustomSort so the restored order is no longer kept as a
    /// user change.
    /// </summary>
    internal async void ResetCategoryInfo() {
        if (!_canUpdateChart || !ViewModelInitialized || SelectedChart == null)
            return;

        // change and save the current CIM chart definition
        CIMChart CurrentCIMChart = await SelectedChart.getCIMChartAsync();

        // reset UI to custom sort
        CategoryOrderCollection = new ObservableCollection<CategorySortInfo>(CategoryOrderCollection.OrderBy(ci => ci.Pos));
        // The toolbar state is recomputed for the rebuilt collection.
        ChartUtils.UpdateDataGridToolbarState(CategoryOrderCollection, CategoryToolbar);

        // update chart
        foreach (CIMChartSeries cs in CurrentCIMChart.Series)
            (cs as CIMChartBarSeries).SortedCategoryValues = CategoryOrderCollection.Select(c => c.Value).ToArray();

        // remove any filter
        _bPreserveCustomSort = false;
        // Failures are only traced, under the same label the drag-drop method uses.
        try {
            if (Cancelled)
                await SelectedChart.setDataChanged(false);
            else
                await SelectedChart.setChartSorted(false);
            await SelectedChart.updateCIMChart(CurrentCIMChart, false);
            await SelectedChart.CommitAsync(saveAs: false);
        }
        catch (System.Exception ex) {
            System.Diagnostics.Trace.WriteLine("--- Bar Chart Properties DragDropCategory : begin ---");
            System.Diagnostics.Trace.WriteLine(ex.Message);
            System.Diagnostics.Trace.WriteLine("--- Bar Chart Properties DragDropCategory : end ---");
        }
    }

    /// <summary>
    /// Applies the chosen SortType to the chart's order fields. A custom sort writes the grid's
    /// category order into every series; any other sort clears SortedCategoryValues to an empty
    /// array so the order does not apply. The result is then committed.
    /// </summary>
    internal async void SortChartAxisAsync(object param) {
        if (!_canUpdateChart || !ViewModelInitialized || SelectedChart == null)
            return;

        // The outer catch traces errors from fetching, pushing or committing the chart.
        try {
            CIMChart cimChart = await SelectedChart.getCIMChartAsync();

            try {
                // param must be a SortType. A failed cast is caught below and ends the call with
                // nothing committed.
                CheckedSort = (SortType)param;
                ChartUtils.UpdateOrderFields(cimChart, (SortType)param, "", "");
                if (CheckedSort == SortType.enumSortType_CUSTOM) {
                    foreach (CIMChartSeries cs in cimChart.Series)
                        (cs as CIMChartBarSeries).SortedCategoryValues = CategoryOrderCollection.Select(c => c.Value).ToArray();
                } else {
                    // clear any pre-filtering
                    foreach (CIMChartSeries cs in cimChart.Series)
                        (cs as CIMChartBarSeries).SortedCategoryValues = new string[0];
                }
            }
            catch (System.Exception) {
                // Errors while editing the definition end the call silently, without tracing and
                // without updating the chart.
                return;
            }

            if (Cancelled)
                await SelectedChart.setDataChanged(false);
            else
                await SelectedChart.setChartSorted(false);
            // The definition is pushed and then committed, as in the other sort actions.
            await SelectedChart.updateCIMChart(cimChart, false);
            await SelectedChart.CommitAsync(saveAs: false);
        }
        catch (System.Exception ex) {
            System.Diagnostics.Trace.WriteLine("SortChartAxis : " + ex.Message);
        }
    }

    /// <summary>
    /// Runs synchronously despite its name. It acts only when the chosen display type differs from
    /// the current one; re-selecting the same option does nothing.
    /// </summary>
    internal void SelectSeriesDisplayOptionAsync(object param) {
        if (!_canUpdateChart || !ViewModelInitialized || SelectedChart == null) {
            return;
        }

        bool bChanged = false;
        // param must be a SeriesDisplayType, otherwise the cast throws to the caller.
        if (CheckedSeriesDisplay != (SeriesDisplayType)param) {
            bChanged = true;
            CheckedSeriesDisplay = (SeriesDisplayType)param;
            // MultiSeriesChart_GridChart is true only for the grid display and false for every
            // other choice.
            if (CheckedSeriesDisplay != SeriesDisplayType.enumSeriesDisplay_Grid)
                MultiSeriesChart_GridChart = false;                
            else
                MultiSeriesChart_GridChart = true;
        }

        if (bChanged) {
            // The pending grid-reset flag is passed once and then cleared, so later display
            // changes do not reset the grid again unless the flag is set again.
            UpdateChartProperties(_bGridChartReset);
            _bGridChartReset = false;
        }
    }

    /// <summary>
    /// Sets IsSortEnabled to false when no category field is chosen, when its field name is empty,
    /// when the first series matches layer symbology, or when the field is a date type. Otherwise
    /// sorting is enabled.
    /// </summary>
    private async void UpdateSortEnabledState() {
        // SelectedChart is not null-checked here, so callers must have a chart selected.
        CIMChart CurrentCIMChart = await SelectedChart.getCIMChartAsync();

        bool bIsArcGIS = false;
        // When Series is null, the ?. operator yields null and the comparison is false, so the
        // first series is not read.
        if (  CurrentCIMChart.Series?.Count() > 0)
            bIsArcGIS = (CurrentCIMChart.Series[0] as CIMChartBarSeries).MatchLayerSymbology;

        // Only the first series is checked for layer symbology matching.
        if (_categorySelectedItem == null || string.IsNullOrEmpty(_categorySelectedItem.FieldName) || bIsArcGIS)
            IsSortEnabled = false;
        else
            IsSortEnabled = ChartUtils.IsDate2(_categorySelectedItem.FieldType_) ? false : true;
    }

    #region "Expression Builder .... xAxis ......"

    /// <summary>
    /// The builder is available as soon as the view model has initialized.
    /// </summary>
    internal bool CanShowExpressionBuilder {
        get {
            return ViewModelInitialized;
        }
    }

    // attached to UI
    public ICommand OnShowExpressionBuilderCmd {
        get;
        private set;
    }
    /// <summary>
    /// Opens the Arcade builder for the category field. On OK, it either adds the expression as a
    /// new category entry or updates the existing entry with the same title. It then reloads the
    /// categories and, if the reload fails, restores the earlier expression. Finally it stores the
    /// expression's evaluated return type.
    /// </summary>
    internal async Task ShowExpressionBuilder() {
        try {
            if (!CanShowExpressionBuilder) {
                // Awaiting a completed task keeps this path inside the async method without doing
                // any work.
                await Task.FromResult(0);
                return;
            }

            // _categorySelectedItem must be set. A null value throws, and the exception is traced
            // by the catch below.
            CIMExpressionInfo info = _categorySelectedItem.Expression;
            // Without a stored expression, the builder is seeded with an Arcade expression built
            // from the selected field's name.
            BasicExpressionViewModel vm = new BasicExpressionViewModel(
                SelectedMapMember,
                info != null ? info.Expression : ArcGIS.Desktop.Internal.Mapping.Symbology.SymbolizerUtils.MakeArcadeExpressionFromFieldName(_categorySelectedItem.FieldName),
                info != null ? info.Title : null,
                new List<LabelExpressionEngine>() { LabelExpressionEngine.Arcade },
                LabelExpressionEngine.Arcade,
                true, true) {
                ExpressionReturnType = ExpressionReturnType.String,
                ExpressionType = ExpressionType.Charts
            };

            var popupVm = new ExpressionBuilderPopupViewModel(vm);
            // The dialog is modal, so DialogResult is final when ShowDialog returns.
            DialogManager.ShowDialog(popupVm);

            // if ok apply
            if (popupVm.DialogResult != true)
                return;

            // The name is "e_" plus a new GUID, so each applied edit gets a fresh name even when
            // the title is unchanged.
            CIMExpressionInfo updatedExpressionInfo = new CIMExpressionInfo() {
                Expression = vm.Expression,
                Title = vm.Title,
                Name = "e_" + System.Guid.NewGuid().ToString()
            };

            // look for expression already in Category list
            FieldInfo matchedInfo = CategoryList.FirstOrDefault<FieldInfo>(e => e.Expression != null && e.Expression.Title == updatedExpressionInfo.Title);

            // Entries are matched by title, not by name, so re-entering an existing title edits
            // that entry instead of adding a duplicate.
            if (matchedInfo == null) {
                // The display name wraps the title in angle brackets. The Double type is a
                // placeholder until the return type is evaluated below.
                CategoryList.Add(new FieldInfo(updatedExpressionInfo.Name, "<" + updatedExpressionInfo.Title + ">", 
                    FieldType.Double, updatedExpressionInfo));
                FieldInfo previousCategorySelectedItem = _categorySelectedItem;

                // Need to trigger UI refresh in case the new field is to replace one of the existing ones                    
                CallNoUpdate(() => { CategoryList = CategoryList.ToList(); });
                // The new entry is the last item. SetProperty returns true only when the selection
                // actually changed, and only then are the categories reloaded.
                if (SetProperty(ref _categorySelectedItem, CategoryList[CategoryList.Count - 1], () => CategorySelectedItem)) {
                    MiniChartsPerRow = 0;

                    // re-evaluate original category field and return the result
                    var result = await LoadUniqueValuesAndSeriesInfo(previousCategorySelectedItem, true);
                    // On a failed reload, the new entry's text is replaced by the previous
                    // expression, or by "$feature." plus the previous field name. For example, a
                    // previous field Pop gives "$feature.Pop".
                    if (!result)
                        CategoryList[CategoryList.Count - 1].Expression.Expression = (previousCategorySelectedItem.Expression == null) ?
                            "$feature." + previousCategorySelectedItem.FieldName : previousCategorySelectedItem.Expression.Expression;

                    // get the expression type and modify the UI if necessary (only for new cat expressions)
                    var (fieldType, __) = await SelectedChart.getExpressionReturnTypeAsync(CategoryList[CategoryList.Count - 1].Expression.Expression);
                    CategoryList[CategoryList.Count - 1].FieldType_ = fieldType;
                }
            } else {
                // The old expression and name are kept so a failed reload can restore them.
                CIMExpressionInfo oldExpression = matchedInfo.Expression;
                string oldExpressionName = matchedInfo.FieldName;

                // update the expression the user altered
                matchedInfo.Expression= updatedExpressionInfo;
                matchedInfo.FieldName = updatedExpressionInfo.Name;

                MiniChartsPerRow = 0;
                bool result = false;
                // If the edited entry is already selected, the reload uses it directly. Otherwise
                // the selection is switched first and the reload is given the previously selected
                // item.
                if (matchedInfo == CategorySelectedItem) {
                    result = await LoadUniqueValuesAndSeriesInfo(CategorySelectedItem, true);
                } else {
                    FieldInfo previousCategorySelectedItem = _categorySelectedItem;
                    if (SetProperty(ref _categorySelectedItem, matchedInfo, () => CategorySelectedItem)) {
                        result = await LoadUniqueValuesAndSeriesInfo(previousCategorySelectedItem, true);
                    }
                }

                // rollback the changes if this expression produces a conflict
                if (!result) {
                    // Rollback restores the expression and name that matchedInfo.FieldName held
                    // before the edit.
                    matchedInfo.Expression = oldExpression;
                    matchedInfo.FieldName = oldExpressionName;
                }

                // get the expression type and modify the UI if necessary
                var (fieldType, __) = await SelectedChart.getExpressionReturnTypeAsync(matchedInfo.Expression.Expression);
                matchedInfo.FieldType_ = fieldType;
            }
        }
        catch (Exception ex) {
            // Catch any exception from the Expression Builder
            Trace.WriteLine("--- Bar expr Cat : begin ---");
            // Errors from the builder or the reload are traced and not rethrown.
            Trace.WriteLine(ex.Message);
            Trace.WriteLine("--- Bar expr Cat : end ---");
        }
    }
    #endregion

    #region "Expression Builder .... yAxis ......"

    internal bool CanShowExpressionBuilderY {
        get {
            return ViewModelInitialized;
        }
    }

    // attached to UI
    public ICommand OnShowExpressionBuilderYCmd {
        get;
        private set;
    }
    /// <summary>
    /// Opens the Arcade builder for a value field. On OK, it adds a new checked entry to YAxisList
    /// or updates the entry with the same title. It then reattaches change handlers, recounts the
    /// checked fields, refreshes the cached list and FieldInfoCollection, and runs the apply
    /// command.
    /// </summary>
    internal async Task ShowExpressionBuilderY(object fi) {
        try {
            // Gated by the category builder's check, which returns the same ViewModelInitialized
            // value.
            if (!CanShowExpressionBuilder) {
                await Task.FromResult(0);
                return;
            }

            // fi can be a new facade, or the result of the checkbox, or a grid delete
            if (fi != null && fi is FieldInfoWithCheck && (fi as FieldInfoWithCheck).Expression == null)
                return;

            // Any other argument, including null, opens the builder with an empty expression.
            CIMExpressionInfo info = (fi != null && fi is FieldInfoWithCheck) ? (fi as FieldInfoWithCheck).Expression : null;
            BasicExpressionViewModel vm = new BasicExpressionViewModel(
                SelectedMapMember,
                info != null ? info.Expression : "",
                info != null ? info.Title : null,
                new List<LabelExpressionEngine>() { LabelExpressionEngine.Arcade },
                LabelExpressionEngine.Arcade,
                true, true) {
                ExpressionReturnType = ExpressionReturnType.String,
                ExpressionType = ExpressionType.Charts
            };

            var popupVm = new ExpressionBuilderPopupViewModel(vm);
            DialogManager.ShowDialog(popupVm);

            // if ok apply
            if (popupVm.DialogResult != true)
                return;

            // A fresh GUID-based name is created for every applied edit, as in the category
            // builder.
            CIMExpressionInfo updatedExpressionInfo = new CIMExpressionInfo() {
                Expression = vm.Expression,
                Title = vm.Title,
                Name = "e_" + System.Guid.NewGuid().ToString()
            };

            // Handlers are detached from every item before the list changes and reattached below,
            // so no item ends up subscribed twice.
            if (YAxisList != null)
                { 
                    foreach (FieldInfoWithCheck field in YAxisList)
                        field.PropertyChanged -= OnFieldPropertyChanged;
                }

            FieldInfoWithCheck valueInfo = YAxisList.FirstOrDefault<FieldInfoWithCheck>(e => e.Expression != null && e.Expression.Title == updatedExpressionInfo.Title);
            if (valueInfo == null) {
                // A new expression is added already checked, with Double as its field type.
                YAxisList.Add(new FieldInfoWithCheck(updatedExpressionInfo.Name, "<" + updatedExpressionInfo.Title + ">", FieldType.Double, true, updatedExpressionInfo));
                YAxisList = YAxisList.ToList();
            } else {
                // An entry with the same title gets the new expression and name, is checked, and
                // becomes the selected value field.
                valueInfo.Expression = updatedExpressionInfo;
                valueInfo.FieldName = updatedExpressionInfo.Name;
                valueInfo.Checked = true;

                YAxisSelectedItem = valueInfo;
                // Assigning a copy gives YAxisList a new list instance.
                YAxisList = YAxisList.ToList();
            }

            // track the checked count for y axis fields: important to use the List and not the observable collection
            _checkedFieldCount = 0;
            // Each item is resubscribed here, and the count includes only checked items. For
            // example, 4 fields with 2 checked give _checkedFieldCount 2.
            foreach (var field in YAxisList) {
                field.PropertyChanged += OnFieldPropertyChanged;
                if (field.Checked)
                    _checkedFieldCount++;
            }

            // restore list: in case it was altered by DragDrop items within collection, which FieldSettingsVM uses to track updates
            ApplyButtonHelper.SetCacheProperty("YAxisList", YAxisList);

            // FieldInfoCollection is rebuilt from the checked fields only, in the order
            // FieldSettingsVM.SortList returns.
            FieldInfoCollection = new ObservableCollection<FieldInfoWithCheck>(FieldSettingsVM.SortList(YAxisList.Where(a => a.Checked)));

            // The apply command runs immediately, so the change takes effect without the user
            // pressing Apply.
            ApplyButtonHelper.OnApplyButtonCmd.Execute(null);
        }
        catch (Exception ex) {
            // Catch any exception from the Expression Builder
            Trace.WriteLine("--- Bar data pane : begin ---");
            // Errors from the builder or the list update are traced and not rethrown.
            Trace.WriteLine(ex.Message);
            Trace.WriteLine("--- Bar data pane : end ---");
        }
    }
    #endregion

    #region "Expression Builder .... Series ......"

    /// <summary>
    /// Like the other builder checks, it depends only on ViewModelInitialized.
    /// </summary>
    internal bool CanShowExpressionBuilderX {
        get {
            return ViewModelInitialized;
        }
    }

    // attached to UI
    public ICommand OnShowExpressionBuilderXCmd {
        get;
        private set;
    }

    #endregion
}
}
