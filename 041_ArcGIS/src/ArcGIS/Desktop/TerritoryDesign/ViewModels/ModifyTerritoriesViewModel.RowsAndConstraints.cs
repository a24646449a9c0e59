/*
 * Fills and maintains the territory grid for the active level, works out per-row forecast text and
 * buttons, and reads the level's constraints into view-model properties and grid columns.
 * _UpdateTerritoriesTable and _CreateNewTerritoryRow build rows the same way: the name cell gets
 * the territory, and each variable column gets its own TerritoryValue. The forecast code later
 * reads and writes those cells through the column's RowBinding. A finished name edit goes to
 * OnFinishEditTerritoryName on the queued task, which creates, renames, reverts, or removes the
 * unsaved row. Selected base features live in _selection under _SelectedBaseFeaturesLockObject,
 * and some row-list edits are done under _territoryCollectionLockObject.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.TerritoryDesign.Controls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.TerritoryDesign.LocalResources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.TerritoryDesign.ViewModels
{
    internal partial class ModifyTerritoriesViewModel : DockPane
    {
        /// <summary>
        /// Retrieve all the territories of the active level and display these in the Datagrid
        /// </summary>
        /// <param name="territoriesTable">the table to fill with territory rows.</param>
        private void _UpdateTerritoriesTable(Controls.DataTableSource territoriesTable)
        {
            try
            {
                // Keep the selected row before Rows is replaced, because new row objects are built
                // and the selection can only be found again by territory ID.
                var curSelection = _selectedRow;
                // The rows are collected in a separate list and assigned in one step, so the grid
                // sees a single replacement rather than one change per added row.
                var items = new ObservableCollection<Controls.DataTableSourceRow>();

                //  Reads territories of _activeLevel
                List<Territory> territories = _ReadLevelTerritories(false);
                //  add new rows to the table
                if (territories != null)
                {
                    // The head columns are laid out as StaticColumnsCnt fixed columns followed by
                    // DataColumnsCnt variable columns, so data column k sits at grid index
                    // StaticColumnsCnt + k; with 4 static and 3 data columns the variable cells
                    // are at indexes 4, 5 and 6.
                    var cols = territoriesTable.Columns.HeadColumns;
                    int GridColsStatic = cols.StaticColumnsCnt;
                    int GridColsPerValVar = cols.DataColumnsCnt;
                    foreach (Territory territory in territories)
                    {
                        var row = new Controls.DataTableSourceRow(this, cols.Count());
                        _SetTerritoryToRow(row, territory);
                        // Optional columns are only touched when their index is zero or more; a
                        // negative index is treated as the column not being present in the grid.
                        cols[TerritoryNameColumn].IsInvalid = false;
                        if (TerritoryLockedColumn >= 0)
                        {
                            cols[TerritoryLockedColumn].IsInvalid = false;
                        }
                        if (CenterLockedColumn >= 0)
                        {
                            cols[CenterLockedColumn].IsInvalid = false;
                        }
                        if (ParentColumn >= 0)
                        {
                            cols[ParentColumn].IsInvalid = false;
                        }

                        if (GridColsPerValVar > 0)
                        {
                            for (int valCol = 0; valCol < GridColsPerValVar; valCol++)
                            {
                                int gridValCol = valCol + GridColsStatic;
                                // Each variable cell gets its own TerritoryValue tied to this row;
                                // later forecast code casts these cells back to TerritoryValue
                                // through the same RowBinding.
                                row[(cols)[gridValCol].RowBinding] = new TerritoryValue(row);
                                (cols)[gridValCol].IsInvalid = false;
                            }
                        }

                        items.Add(row);
                    }
                }

                territoriesTable.Rows = items;
                __UpdateTerritoriesTableData(territoriesTable, false);

                // If the territory that was selected no longer exists in the new rows,
                // FirstOrDefault yields null and the selection is cleared.
                if (curSelection != null)
                    SelectedRow = territoriesTable.Rows.FirstOrDefault(r => r.IsEqualTerrID(curSelection));

                _UpdateTableOnExtentFilterChange();
                // These queued tasks are not awaited, so the method returns before the
                // parent-territory and filter refreshes have run; the parent update gets a copy of
                // the current selection taken here.
                QueuedTask.Run(() => { _UpdateSelectionParentTerrs(_SelectedBaseFeatures); });
                _UpdateTableOnAdjacentFilterChange();
                QueuedTask.Run(() => { territoriesTable.FilterUpdated(); });
            }
            catch (System.Exception)
            {
                // Any failure while building the rows clears the list rather than leaving a partly
                // filled table.
                _CleanTerritoriesList();
            }
        }

        /// <summary>
        /// Runs when a name edit ends. A territory with a null ID is handled as the unsaved new
        /// row: it is created or, on cancel, removed. Any other territory is a rename, and only
        /// when the name changed. All work runs on the queued task, and exceptions are shown in an
        /// error box titled for create or rename.
        /// </summary>
        public Task OnFinishEditTerritoryName(Territory territory, string originalName, bool nameChanged, bool canceled)
        {
            // Pending forecast updates are cancelled first so they do not run against rows that
            // are about to be created, removed or renamed.
            CancelUpdateForecast();
            return QueuedTask.Run(() =>
            {
                try
                {
                    if (territory.ID == null)
                    {
                        if (!canceled)
                        {
                            // A duplicate name goes ahead only when the user confirms it; if the
                            // user declines, the step is treated the same as a cancelled edit.
                            if (!ConfirmNameIsUnique(territory, ModifyTerritoriesViewRes.CreateTerritoryToolTipHeader))
                            {
                                canceled = true;
                            }
                        }
                        if (!canceled)
                            ExecuteCreate(territory.Name);
                        else
                        {
                            lock (_territoryCollectionLockObject)
                            {
                                // The rows are copied, changed and assigned back inside the lock,
                                // so other code that locks the same object never sees a
                                // half-edited list.
                                var dsRows = _CopyRows(_CurrentDatasource);
                                // Only one unsaved row without an ID is expected; First throws if
                                // none exists, and that exception is reported below.
                                var row = dsRows.First(r => r.TerritoryID == null);
                                // The selection is cleared before the row is removed so
                                // SelectedRow does not point to a row that is no longer in the
                                // table.
                                if (row.IsRowSelected)
                                    SelectedRow = null;
                                dsRows.Remove(row);
                                _CurrentDatasource.Rows = dsRows;
                            }
                            // Removing the row changes which rows exist, so the parent territories
                            // of the selected features are worked out again.
                            _UpdateSelectionParentTerrs(_SelectedBaseFeatures);
                        }
                    }
                    else if (nameChanged)
                    {
                        // An empty name, or a duplicate the user declines, restores originalName
                        // on the territory. Otherwise ExecuteRename gets the ID with both the old
                        // and the new name.
                        bool isNameValid = true;
                        //try to ValidateName and save the name.
                        if (string.IsNullOrEmpty(territory.Name))
                        {
                            isNameValid = false;
                        }
                        else if (!ConfirmNameIsUnique(territory, ModifyTerritoriesViewRes.RenameTerritoryToolTipHeader))
                        {
                            isNameValid = false;
                        }

                        if (isNameValid)
                            ExecuteRename(territory.ID, originalName, territory.Name);
                        else
                            territory.Name = originalName;
                    }
                }
                catch (Exception ex)
                {
                    DialogManager.ShowMessageBox(ex.Message, territory.ID == null ? ModifyTerritoriesViewRes.CreateTerritoryToolTipHeader : ModifyTerritoriesViewRes.RenameTerritoryToolTipHeader, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }
            }, Progressor.None, TaskCreationOptions.None);
        }

        /// <summary>
        /// Counts rows whose name equals the territory's name. Only a count above one is a
        /// duplicate, so a single row with that name, such as the edited row itself, is not. For
        /// example, names A, B, B give a count of 2 for B and a Yes/No warning. Returns false only
        /// when a duplicate exists and the answer is not Yes.
        /// </summary>
        private bool ConfirmNameIsUnique(Territory territory, string messageHeader)
        {
            bool confirmRename = false;
            lock (_territoryCollectionLockObject)
            {
                confirmRename = _CurrentDatasource.Rows.Count(r => r.TerritoryName == territory.Name) > 1;
            }
            if (confirmRename && DialogManager.ShowMessageBox(string.Format(ModifyTerritoriesViewRes.RenameTerritoryConfirmationMessageFormat, territory.Name), messageHeader, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Warning) != System.Windows.MessageBoxResult.Yes)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// creates a new blank row, and sets _selectedRow to that.
        /// </summary>
        private void _CreateNewTerritoryRow()
        {
            CancelUpdateForecast();
            try
            {
                // The new row is added to a copy of the rows, and the copy is assigned back so the
                // grid gets a single replacement.
                var territoriesTable = _CopyRows(_CurrentDatasource);
                // OnFinishEditTerritoryName treats a territory with a null ID as the unsaved row
                // and removes the row whose TerritoryID is null when the edit is cancelled.
                var territory = new Territory(this);
                territory.Name = "";
                territory.Parent = new Territory(this);
                var cols = _CurrentDatasource.Columns.HeadColumns;
                int GridColsPerValVar = cols.DataColumnsCnt;
                var row = new Controls.DataTableSourceRow(this, cols.Count());
                _SetTerritoryToRow(row, territory);
                cols[TerritoryNameColumn].IsInvalid = false;
                if (TerritoryLockedColumn >= 0)
                {
                    cols[TerritoryLockedColumn].IsInvalid = false;
                }
                if (CenterLockedColumn >= 0)
                {
                    cols[CenterLockedColumn].IsInvalid = false;
                }
                if (ParentColumn >= 0)
                {
                    cols[ParentColumn].IsInvalid = false;
                }
                if (GridColsPerValVar > 0)
                {
                    // Same column layout as in _UpdateTerritoriesTable: variable cells start after
                    // the static columns.
                    int GridColsStatic = cols.StaticColumnsCnt;
                    for (int valCol = 0; valCol < GridColsPerValVar; valCol++)
                    {
                        int gridValCol = valCol + GridColsStatic;
                        row[(cols)[gridValCol].RowBinding] = new TerritoryValue(row);
                        (cols)[gridValCol].IsInvalid = false;
                    }
                }
                territoriesTable.Add(row);
                _CurrentDatasource.Rows = territoriesTable;
                // Selecting and scrolling to the row before turning on edit mode lets the user
                // type the name of the new territory at once.
                SelectedRow = row;
                ScrollToRow = SelectedRow;
                // In forecast mode, the forecast for the new row is invalidated by its territory
                // ID so it is worked out again.
                if (IsForecastOn)
                    InvalidateForecast(new List<object>() { row.TerritoryID });
                SelectedTerritory.IsInEditMode = true;
                NotifyPropertyChanged("InfoMessage");
                _UpdateColumnsWidth();
            }
            catch (System.Exception ex)
            {
                DialogManager.ShowMessageBox(ex.Message, ModifyTerritoriesViewRes.CreateTerritoryToolTipHeader, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// For one second after a call, focus-lost events are ignored on a territory whose name is
        /// being edited. The flag is cleared on a continuation of Task.Delay, so it resets on a
        /// thread-pool thread and not on the caller's thread. Does nothing for null or for a
        /// territory that is not in edit mode.
        /// </summary>
        private void ProtectFocusLostForEdit(Territory t)
        {
            if (t != null && t.IsInEditMode)
            {
                t.IgnoreFocusLost = true;
                Task.Delay(1000).ContinueWith(_ =>
                {
                    t.IgnoreFocusLost = false;
                });
            }
        }

        /// <summary>
        /// Returns an empty string when getDefault is true, or when neither show flag is set.
        /// Otherwise formats the forecast and the difference from the current value, with an arrow
        /// and, for rises, a plus sign. For example, current 100 and forecast 120 give a difference
        /// of 20 and the up arrow. Current 100 and forecast NaN give -100 and the down arrow.
        /// Current NaN and forecast 50 keep a difference of 50 and the up arrow.
        /// </summary>
        private string FormattedForecastValue(bool currenterrIsEmpty, double currentValue, bool getDefault, bool isForecastTerrEmpty, double forecastValue, CIMNumberFormat numFormat, bool isShowForecastOn, bool isShowDifferenceOn)
        {
            string displayValue = "";
            if (!getDefault)
            {
                // The forecast text uses emptyTerritoryValue for empty values, while the
                // difference text below passes null.
                string forecastString = Helpers.FieldValueToString(numFormat, forecastValue, emptyTerritoryValue);
                double forecastDiffValue = forecastValue;
                string signPart = "";
                string arrowPart = "";
                double currentDoubleValue = Convert.ToDouble(currentValue);
                // When the two values count as equal, no arrow or sign is added, and the
                // difference is forecast minus current.
                if (IsEqual(currentDoubleValue, forecastValue))
                {
                    if (!double.IsNaN(currentDoubleValue))
                    {
                        forecastDiffValue -= currentValue;
                    }
                }
                else
                {
                    bool isUp = true;
                    if (!double.IsNaN(currentDoubleValue))
                    {
                        if (double.IsNaN(forecastValue))
                        {
                            forecastDiffValue = -currentDoubleValue;
                            isUp = false;
                        }
                        else
                        {
                            forecastDiffValue -= currentValue;
                            isUp = forecastDiffValue > 0;
                        }
                    }
                    // Only rises get the plus symbol; a fall is a negative difference and is
                    // passed to the formatter as it is.
                    signPart = isUp ? plusSymbol : "";
                    arrowPart = isUp ? valueUpSymbol : valueDownSymbol;
                }
                string diffString = Helpers.FieldValueToString(numFormat, forecastDiffValue, null);

                // The three format strings choose between forecast with difference, forecast only,
                // and difference only.
                if (isShowForecastOn && isShowDifferenceOn)
                    displayValue = string.Format(forecastFullFormat, arrowPart, forecastString, signPart, diffString);
                else if (isShowForecastOn)
                    displayValue = string.Format(forecastOnlyFormat, arrowPart, forecastString);
                else if (isShowDifferenceOn)
                    displayValue = string.Format(forecastDifferenceOnlyFormat, arrowPart, signPart, diffString);
            }
            return displayValue;

        }

        /// <summary>
        /// The selection is read from the level below the active one. At level 0 or below it is
        /// empty. The list is stored under the selection lock, and the same list is then passed to
        /// the parent-territory update on the queued task; the returned task lets callers wait for
        /// that update.
        /// </summary>
        private Task _UpdateCurrentSelection()
        {
            List<int> selection;
            if (_activeLevel > 0)
                selection = __GetCurrentSelection(_activeLevel - 1);
            else
                selection = new List<int>();
            lock (_SelectedBaseFeaturesLockObject)
            {
                _selection = selection;
            }
            return ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
            {
                _UpdateSelectionParentTerrs(selection);
            });
        }

        /// <summary>
        /// Returns a copy made under the lock, so callers can iterate it while another thread
        /// replaces _selection.
        /// </summary>
        private List<int> _SelectedBaseFeatures
        {
            get
            {
                List<int> selectedBaseFeatures;
                lock (_SelectedBaseFeaturesLockObject)
                {
                    selectedBaseFeatures = new List<int>(_selection);
                }
                return selectedBaseFeatures;
            }

        }

        /// <summary>
        /// Checks the count under the same lock without copying the list.
        /// </summary>
        private bool _HasSelectedBaseFeatures
        {
            get
            {
                bool hasSelection = false;
                lock (_SelectedBaseFeaturesLockObject)
                {
                    hasSelection = _selection.Count > 0;
                }
                return hasSelection;
            }
        }

        /// <summary>
        /// True only when every selected feature has a parent and all of them belong to exactly one
        /// territory, the one on this row. The forecast code uses it to skip the "from" forecast
        /// for a territory that already holds the whole selection.
        /// </summary>
        private bool _isSeLectionBelongsToOneTerritory(Controls.DataTableSourceRow row)
        {
            if (_hasSelectedFeaturesWithoutParent)
                return false;
            return _selectionParentTerrs.Count == 1 && row.IsEqualTerrID(_selectionParentTerrs[0]);
        }

        /// <summary>
        /// Recomputes forecast values and assign/unassign buttons for one row's variable columns.
        /// Returns false when a forecast update has been cancelled or any exception occurs. It
        /// returns true once the cells are written, and column widths are then updated.
        /// </summary>
        public bool UpdateTerritoryValueForecast(Controls.DataTableSourceRow row)
        {
            if (IsUpdateForecastCanceled())
                return false;
            bool success = false;
            try
            {
                Territory t = (row[TerritoryNameColumn] as Territory);
                var dynamicColumns = _CurrentDatasource.Columns.TDVarColumns;
                // Data columns that are not variable columns are always cleared, since only
                // variable columns get forecasts.
                ClearInvalidForecast(row, _CurrentDatasource.Columns.DataNotVarColumns);
                bool doFromForecast = false;
                bool doToForecast = false;
                bool hasSelection = false;
                // A forecast needs variable columns, a current solution, an active level above 0,
                // and no unsaved project edits; otherwise both flags stay false and the row's
                // forecast data is cleared below.
                if (dynamicColumns.Count > 0 && _currentSolution != null && _activeLevel > 0)
                {
                    if (!_hasProjectEdits)
                    {
                        // In forecast mode, any selection asks for the "to" forecast on every row,
                        // and for the "from" forecast unless the selection lies wholly in this
                        // row's territory.
                        if (IsForecastOn)
                        {
                            if (_HasSelectedBaseFeatures)
                            {
                                doToForecast = true;

                                if (!_isSeLectionBelongsToOneTerritory(row))
                                {
                                    doFromForecast = true;
                                }
                            }
                        }
                        else if (IsShowForecastControls && _HasSelectedBaseFeatures)
                        {
                            if (_selectedRow != null && row.IsEqualTerrID(_selectedRow) && !_isSeLectionBelongsToOneTerritory(row))
                                doFromForecast = true;
                            if (_selectionParentTerrs.Contains(row.TerritoryID))
                                doToForecast = true;
                        }
                    }
                }

                //initially no changes are available in the "from" values.
                foreach (Controls.DataTableSourceColumn col in dynamicColumns)
                {
                    TerritoryValue newVal = row[col.RowBinding] as TerritoryValue;
                    newVal.ShowAssignButton = false;
                    newVal.ShowUnassignFromTerritoryButton = false;
                }
                if (doFromForecast || doToForecast)
                {
                    int level = this._activeLevel;
                    string[] fieldNames = dynamicColumns.Select(c => c.DataFieldName).ToArray();
                    double[] values = null;
                    double[] sums = null;
                    double[] avgValues = null;
                    double[] forecastFromValues = null;
                    double[] forecastToValues = null;
                    int aboveThanFromCnt = 0;
                    int aboveThanToCnt = 0;
                    // One call returns values for all variable fields in the order of
                    // dynamicColumns; the index j below walks the same columns, so
                    // forecastFromValues[j] and forecastToValues[j] belong to column j.
                    _currentSolution.GetTerritoryVariableValues(t.ID, level, _SelectedBaseFeatures, fieldNames, false, false, false,
                        doFromForecast, doToForecast, out values, out sums, out avgValues, out forecastFromValues, out forecastToValues, out aboveThanFromCnt, out aboveThanToCnt);
                    // The row counts as holding part of the selection when the call reports at
                    // least one item for the "to" side; the result is stored on the territory at
                    // the end.
                    hasSelection = aboveThanToCnt > 0;
                    ProtectFocusLostForEdit(t);
                    int j = 0;
                    foreach (Controls.DataTableSourceColumn col in dynamicColumns)
                    {
                        TerritoryValue newVal = row[col.RowBinding] as TerritoryValue;
                        // PositiveInfinity marks "no forecast" for this column and becomes NaN
                        // when it is stored on the cell.
                        double forecastFromValue = double.PositiveInfinity;
                        double forecastToValue = double.PositiveInfinity;
                        string forecastFromValueString = "";
                        string forecastToValueString = "";
                        bool showAssign = false;
                        bool showUnassign = false;
                        // In controls-only mode, "from" values appear only on the selected
                        // territory's row, matched by PrimaryOID, and "to" values appear only when
                        // hasSelection is true. A default flag left true makes
                        // FormattedForecastValue return an empty string.
                        if (!IsForecastOn && IsShowForecastControls)
                        {

                            bool defaultFrom = true;
                            bool defaultTo = true;
                            if (IsTerritorySelected && t.PrimaryOID == (SelectedRow[TerritoryNameColumn] as Territory).PrimaryOID)
                            {

                                if (forecastFromValues != null && aboveThanFromCnt > 0)
                                {
                                    forecastFromValue = forecastFromValues[j];
                                    defaultFrom = false;
                                    showAssign = true;
                                }
                            }
                            if (hasSelection)
                            {
                                if (forecastToValues != null && aboveThanToCnt > 0)
                                {
                                    forecastToValue = forecastToValues[j];
                                    defaultTo = false;
                                    showUnassign = true;
                                }
                            }
                            forecastFromValueString = FormattedForecastValue(false, Convert.ToDouble( newVal.Value), defaultFrom,
                                false, forecastFromValue, col.NumberFormat, IsShowForecastOn, IsShowDifferenceOn);
                            forecastToValueString = FormattedForecastValue(false, Convert.ToDouble(newVal.Value), defaultTo,
                                false, forecastToValue, col.NumberFormat, IsShowForecastOn, IsShowDifferenceOn);

                        }
                        // Forecast mode always passes true for showing the forecast, so the
                        // forecast number is always shown, and IsShowDifferenceOn alone decides
                        // whether the difference is shown too.
                        if (IsForecastOn)
                        {
                            bool defaultFrom = true;
                            if (forecastFromValues != null && aboveThanFromCnt > 0)
                            {
                                forecastFromValue = forecastFromValues[j];
                                showAssign = true;
                                defaultFrom = false;
                            }

                            forecastFromValueString = FormattedForecastValue(false, Convert.ToDouble(newVal.Value), defaultFrom,
                                false, forecastFromValue, col.NumberFormat, true, IsShowDifferenceOn);
                            bool defaultTo = true;
                            if (forecastToValues != null && aboveThanToCnt > 0)
                            {
                                forecastToValue = forecastToValues[j];
                                showUnassign = true;
                                defaultTo = false;
                            }

                            forecastToValueString = FormattedForecastValue(false, Convert.ToDouble(newVal.Value), defaultTo,
                                false, forecastToValue, col.NumberFormat, true, IsShowDifferenceOn);
                        }

                        // Cells with no forecast get NaN, which _CalcMaxForecast skips through
                        // double.MaxNumber.
                        if (forecastFromValue == double.PositiveInfinity)
                            newVal.ForecastAssign = double.NaN;
                        else
                            newVal.ForecastAssign = forecastFromValue;
                        if (forecastToValue == double.PositiveInfinity)
                            newVal.ForecastUnAssign = double.NaN;
                        else
                            newVal.ForecastUnAssign = forecastToValue;
                        newVal.FormattedForecastAssign = forecastFromValueString;
                        newVal.FormattedForecastUnAssign = forecastToValueString;
                        newVal.ShowAssignButton = showAssign;
                        newVal.ShowUnassignFromTerritoryButton = showUnassign;
                        j++;
                    }
                }
                else
                {
                    // When neither forecast applies, forecast data is cleared on all head columns
                    // of the row, not only on the variable ones.
                    ProtectFocusLostForEdit(row[TerritoryNameColumn] as Territory);
                    ClearInvalidForecast(row, _CurrentDatasource.Columns.HeadColumns);
                }
                t.HasSelection = hasSelection;
                success = true;
            }
            catch (System.Exception ex)
            {
                // Any exception leaves success false, so the method reports failure and column
                // widths are not updated.
                var code = ex.HResult;
            }

            if (success)
            {
                _UpdateColumnsWidth();
            }
            return success;
        }

        /// <summary>
        /// Only cells holding a TerritoryValue are reset; other cell contents in the given columns
        /// are left as they are. Values go to NaN, texts to empty, and bar-chart flags and buttons
        /// to hidden.
        /// </summary>
        private void ClearInvalidForecast(Controls.DataTableSourceRow row, List<Controls.DataTableSourceColumn> columns)
        {
            foreach (Controls.DataTableSourceColumn col in columns)
            {
                if (row[col.RowBinding] is TerritoryValue)
                {
                    TerritoryValue newVal = row[col.RowBinding] as TerritoryValue;
                    newVal.BarChartAssignFcstVisible = false;
                    newVal.BarChartUnAssignFcstVisible = false;
                    newVal.ForecastAssign = double.NaN;
                    newVal.ForecastUnAssign = double.NaN;
                    newVal.FormattedForecastAssign = "";
                    newVal.FormattedForecastUnAssign = "";
                    newVal.ShowAssignButton = false;
                    newVal.ShowUnassignFromTerritoryButton = false;
                }
            }
        }

        /// <summary>
        /// Each Has flag is set together with its value and formatted text; the matching Reset
        /// method returns all three to NaN, false and empty.
        /// </summary>
        public bool HasMaxRadiusConstraint { get; private set; } = false;

        private void ResetMaxRadiusConstraintProps()
        {
            MaxRadiusConstraint = double.NaN;
            HasMaxRadiusConstraint = false;
            FormattedMaxRadiusConstraint = "";
        }

        public bool HasBufferDistConstraint { get; private set; } = false;

        private void ResetBufferDistConstraintProps()
        {
            BufferDistConstraint = double.NaN;
            HasBufferDistConstraint = false;
            FormattedBufferDistConstraint = "";
        }

        public bool HasCentersMinDistConstraint { get; private set; } = false;

        private void ResetCentersMinDistConstraintProps()
        {
            CentersMinDistConstraint = double.NaN;
            HasCentersMinDistConstraint = false;
            FormattedCentersMinDistConstraint = "";
        }

        /// <summary>
        /// Meters until constraints are read; then it takes the unit returned with the buffer
        /// distance, and all three distance texts are formatted with that unit.
        /// </summary>
        public seldaRex.ETDMeasureUnits DistConstraintUnits { get; private set; } = seldaRex.ETDMeasureUnits.esriTDMUMeters;

        public bool HasCompactnessConstraint { get; private set; } = false;

        /// <summary>
        /// Held as a percentage: the compactness option value is multiplied by 100 when read.
        /// </summary>
        public double CompactnessConstraint { get; private set; } = double.NaN;

        private void ResetCompactnessConstraintProps()
        {
            CompactnessConstraint = double.NaN;
            HasCompactnessConstraint = false;
            FormattedCompactnessConstraint = "";
        }

        /// <summary>
        /// Zero, negative and NaN values all count as no constraint, so a level option of 0 resets
        /// the property instead of showing a zero limit.
        /// </summary>
        private bool IsPositive(double d)
        {
            return !double.IsNaN(d) && d > 0;
        }

        /// <summary>
        /// Does nothing at level 0 or below, so earlier constraint values stay as they were.
        /// Otherwise it reads the basic options of Levels[_activeLevel], applies attribute
        /// constraints to the columns, then sets or resets the three distance constraints and
        /// compactness.
        /// </summary>
        private void _ReadLevelConstraints(Controls.DataTableSourceColumns columns)
        {
            if (_activeLevel <= 0)
                return;
            var solutionLevel = _currentSolution.GetLevelBasicOptions(_currentSolution.Levels[_activeLevel]);

            _ReadAttributeConstraints(solutionLevel, columns);

            // When the options carry no distance constraints, the cast gives null and all three
            // distance properties are reset.
            var distanceConstraints = solutionLevel.DistanceConstraints as seldaRex.ITDDistanceConstraints;
            if (distanceConstraints != null)
            {
                string format = ModifyTerritoriesViewRes.DistanceConstraintValueFormat;
                double val;
                seldaRex.ETDMeasureUnits lu;
                distanceConstraints.GetBufferDistance(out val, out lu);
                DistConstraintUnits = lu;
                var uUnt = new TDUnitItem(DistConstraintUnits);

                if (IsPositive(val))
                {
                    BufferDistConstraint = val;
                    HasBufferDistConstraint = true;
                    FormattedBufferDistConstraint = string.Format(format, BufferDistConstraint, uUnt);
                }
                else
                {
                    ResetBufferDistConstraintProps();
                }

                distanceConstraints.GetMaxRadius(out val, out lu);
                if (IsPositive(val))
                {
                    MaxRadiusConstraint = val;
                    HasMaxRadiusConstraint = true;
                    FormattedMaxRadiusConstraint = string.Format(format, MaxRadiusConstraint, uUnt);
                }
                else
                {
                    ResetMaxRadiusConstraintProps();
                }

                distanceConstraints.GetCenterMinDistance(out val, out lu);
                if (IsPositive(val))
                {
                    CentersMinDistConstraint = val;
                    HasCentersMinDistConstraint = true;
                    FormattedCentersMinDistConstraint = string.Format(format, CentersMinDistConstraint, uUnt);
                }
                else
                {
                    ResetCentersMinDistConstraintProps();
                }
            }
            else
            {
                ResetBufferDistConstraintProps();
                ResetMaxRadiusConstraintProps();
                ResetCentersMinDistConstraintProps();
            }

            var advancedOptions = solutionLevel.AdvancedOptions as seldaRex.ITDAdvancedOptions;
            if (advancedOptions != null)
            {
                // For example, an option value of 0.25 becomes a CompactnessConstraint of 25 and
                // is formatted with the percent format.
                double compactness = Convert.ToDouble(advancedOptions.GetValue(seldaRex.ETDAdvancedOptionCode.esriTDAOCompactness));
                if (IsPositive(compactness))
                {
                    CompactnessConstraint = compactness * 100;
                    HasCompactnessConstraint = true;
                    FormattedCompactnessConstraint = string.Format(ModifyTerritoriesViewRes.PercentValueFormat, CompactnessConstraint);
                }
                else
                {
                    ResetCompactnessConstraintProps();
                }
            }
            else
            {
                ResetCompactnessConstraintProps();
            }
        }

        /// <summary>
        /// Every column's attribute constraints are reset first, so a column with no constraint at
        /// this level does not keep values from another level. Each constraint goes to the first
        /// column whose DataFieldName matches its variable field. Constraints with no matching
        /// column are skipped, and a later constraint on the same field overwrites an earlier one.
        /// </summary>
        private void _ReadAttributeConstraints(seldaRex.ITDLevelBasicOptions options, Controls.DataTableSourceColumns columns)
        {
            foreach (Controls.DataTableSourceColumn col in columns)
            {
                col.ResetAttributeConstraints();
            }

            var constraints = options.AttributeConstraints;
            // A null constraint collection is handled as zero constraints.
            int constraintsCount = (constraints == null) ? 0 : constraints.Count;

            for (int i = 0; i < constraintsCount; i++)
            {
                var aconstr = constraints[i] as seldaRex.ITDAttributeConstraint;
                var col = columns.FirstOrDefault(c => c.DataFieldName == aconstr.VariableFieldName);

                if (col != null)
                {
                    col.MinCapacityValue = aconstr.MinimumValue;
                    col.MaxCapacityValue = aconstr.MaximumValue;
                    col.IdealCapacityValue = aconstr.IdealValue;
                    // A column counts as balancing when it has an ideal value or a positive
                    // balancing weight; an ideal of NaN with a weight of 0 means it is not
                    // balancing.
                    col.IsBalancingVariable = !double.IsNaN(col.IdealCapacityValue) || aconstr.BalancingWeight > 0;
                }
            }
        }



        /// <summary>
        /// The static chart maximum is the largest of the min line, ideal line, column maximum and
        /// fixed max line. Lines that are turned off, and the max line when AutoMaxLine is set, add
        /// NaN. Enumerable.Max over doubles treats NaN as lower than any number, so those entries
        /// do not change the result.
        /// </summary>
        private void _UpdateMaxChartValueStatic(Controls.DataTableSourceColumn col)
        {
            double[] values = new double[]{
                IsShowMinLineOn ? col.MinCapacityValue: double.NaN,
                IsShowIdealLineOn ? col.BalancingValue: double.NaN,
                col.MaxValue,
                (IsShowMaxLineOn && !AutoMaxLine)? col.MaxCapacityValue: double.NaN
            };
            col.MaxChartValueStatic = values.Max();
        }

        /// <summary>
        /// Finds the largest assign or unassign forecast over all rows, using double.MaxNumber so
        /// NaN forecasts are skipped. It starts from double.MinValue, which is the result when
        /// every forecast is NaN. The result is stored on the column.
        /// </summary>
        private bool _CalcMaxForecast(Controls.DataTableSource territoriesTable, Controls.DataTableSourceColumn col)
        {
            double maxForecast = double.MinValue;

            foreach (Controls.DataTableSourceRow r in territoriesTable.Rows)
            {
                var newVal = r[col.RowBinding] as TerritoryValue;
                maxForecast = double.MaxNumber(newVal.ForecastAssign, maxForecast);
                maxForecast = double.MaxNumber(newVal.ForecastUnAssign, maxForecast);
            }

            var oldMaxForecast = col.MaxForecastValue;
            col.MaxForecastValue = maxForecast;

            // True when the chart scale needs a change. With a static maximum of 100: old 90 and
            // new 120 gives true, old 120 and new 80 gives true, and old 80 and new 90 gives
            // false.
            return (maxForecast > col.MaxChartValueStatic) && (maxForecast != oldMaxForecast) || (maxForecast < col.MaxChartValueStatic) && (oldMaxForecast > col.MaxChartValueStatic);
        }

        /// <summary>
        /// Clears the forecast data in this column's cell on every row; each cell is cast to
        /// TerritoryValue, as the row builders above create them.
        /// </summary>
        private void _ResetForecastValues(Controls.DataTableSource territoriesTable, Controls.DataTableSourceColumn col)
        {
            foreach (Controls.DataTableSourceRow r in territoriesTable.Rows)
            {
                (r[col.RowBinding] as TerritoryValue).ResetForecastData();
            }
        }
    }
}
