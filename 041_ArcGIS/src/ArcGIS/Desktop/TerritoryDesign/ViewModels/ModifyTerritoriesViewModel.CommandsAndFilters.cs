/*
 * Supplies the territory table pane's data sources, busy state, status tip, commands and
 * map-driven filters. Every command is created lazily on first read, and most of them check
 * availability through the _IsCmdAllowed family, which tests the active layer, the busy flag,
 * create-new-territory mode, pending project edits and the selected row. A drill pushes a
 * PaneState onto paneStates, switches the filters and lowers _activeLevel, and BackToUpperLevel
 * pops that state and reverses the level change, so pushes and pops must pair. The extent and
 * adjacency filters collect primary OIDs through _filtersDelayedInvoker and QueuedTask.Run, then
 * call UpdateFilteredTerrs and UpdateForecast. Reassignment hands the selected base features to a
 * ReassignOperation and clears the busy state when it finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.TerritoryDesign.LocalResources;
using ArcGIS.Desktop.TerritoryDesign.Models;
using ArcGIS.Desktop.TerritoryDesign.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping.Table;
using ArcGIS.Core.Data;
using System.ComponentModel;

namespace ArcGIS.Desktop.TerritoryDesign.ViewModels
{
    internal partial class ModifyTerritoriesViewModel : DockPane
    {
        #region Properties and member variables
        /// <summary>
        /// The rows the pane currently shows: the forecast source while IsForecastTableVisible is
        /// true, otherwise the plain territory source. IsEmpty, IsTerritoriesFilteredOut and the
        /// adjacency lookup all read through it, so switching the visible table changes their
        /// answers.
        /// </summary>
        private DataTableSource _CurrentDatasource { get { return IsForecastTableVisible ? _terrsDataAdv : _terrsData; } }

        public Controls.DataTableSource TerritoriesData
        {
            // Reads and writes both go under _territoryCollectionLockObject, the same lock
            // ExecuteReassignOperation takes to read a row's TerritoryID.
            get { lock (_territoryCollectionLockObject) return _terrsData; }
            set
            {
                lock (_territoryCollectionLockObject)
                {
                    // InfoMessage depends on the source's row counts, so it is re-raised only when
                    // SetProperty reports that the reference actually changed.
                    if (SetProperty(ref _terrsData, value))
                    {
                        NotifyPropertyChanged(() => InfoMessage);
                    }
                }
            }
        }
        
        public int UpdateColumns
        {
            get { return _updateColumns; }
            // SetProperty raises the change only when the new value differs from the stored one.
            set { SetProperty(ref _updateColumns, value); }   
        }

        public Controls.DataTableSource TerritoriesDataAdv
        {
            get { lock (_territoryFCollectionLockObject) return _terrsDataAdv; }
            // This source uses its own lock object, separate from TerritoriesData, so the two
            // sources are guarded independently.
            set { lock (_territoryFCollectionLockObject) { SetProperty(ref _terrsDataAdv, value); } }
        }

        /// <summary>
        /// The busy flag changes only through SetBusy, which raises the notification under the
        /// "IsBusy" name.
        /// </summary>
        public override bool IsBusy { get { return _isBusy; } }

        private void SetBusy(bool busy)
        {
            // IsTableEnabled and IsTableMenuEnabled derive from _isBusy, so they are re-raised
            // only when the flag really flips. A repeated SetBusy(true) raises nothing.
            if (SetProperty(ref _isBusy, busy, "IsBusy"))
            {
                NotifyPropertyChanged(() => IsTableEnabled);
                NotifyPropertyChanged(() => IsTableMenuEnabled);
            }
        }
        
        /// <summary>
        /// Gets the handler for territory feature drag and drop operations.
        /// </summary>
        /// <value>The drag drop handler.</value>
        public DragDropSupportHandler DragDropHandler
        {
            get
            {
                // The handler is created on first read and reused afterwards, so every binding
                // shares one instance tied to this view model.
                if (_dragDropdSupportHandler != null)
                    return _dragDropdSupportHandler;

                return _dragDropdSupportHandler = new DragDropSupportHandler(this);
            }
        }

        /// <summary>
        /// Selection drop (Extract territory) drag and drop support
        /// </summary>
        public SelectionDropHandler SelectionDropHandler
        {
            // Same lazy pattern as DragDropHandler: one instance per view model, built on first
            // access.
            get { return _selectionDropHandler ?? (_selectionDropHandler = new SelectionDropHandler(this)); }
        }

        /// <summary>
        /// Gets a value indicating whether territory table pane menu command is enabled.
        /// </summary>
        /// <value><c>true</c> if this instance is menu enabled; otherwise, <c>false</c>.</value>
        public bool IsTableMenuEnabled
        {
            // The menu also stays off during new-territory creation, even while the table itself
            // is enabled.
            get { return IsTableEnabled && !IsInCreateNewTerritoryProcess; }
        }

        public bool IsTableEnabled { get { return !_isBusy; } }
        /// <summary>
        /// True only when a layer is active and the pane's Enabled flag is also set.
        /// </summary>
        public bool HasActiveLayer { get { return _activeLayer != null && Enabled; } }
        /// <summary>
        /// Counts every row of the current source, without regard to Count.
        /// </summary>
        public bool IsEmpty { get { return _CurrentDatasource.Rows.Count == 0; } }
        /// <summary>
        /// True when the source reports a Count of 0 while Rows is not empty. For example,
        /// Rows.Count 12 with Count 0 gives true, and Rows.Count 0 gives false. The message logic
        /// treats this case as everything being hidden by a filter.
        /// </summary>
        public bool IsTerritoriesFilteredOut { get { return _CurrentDatasource.Count == 0 && !IsEmpty; } }
        public string InfoMessage
        {
            // Builds the status tip by priority: a pending error first, then project edits, create
            // mode, forecast calculation, a missing solution and a missing level, and only then
            // the table state. The getter also writes TipMessageType and _infoMessage, so each
            // read has side effects.
            get
            {
                string message = null;
                if (String.IsNullOrEmpty(_errorMessage))
                {
                    // Information is the default tone. Only the project-edits branch raises it to
                    // Warning.
                    TipMessageType = "Information";
                    if (HasProjectEdits)
                    {
                        TipMessageType = "Warning";
                        message = ModifyTerritoriesViewRes.LimitedFunctionalityDueToProjectEditsInfoTip;
                    }
                    else if (IsInCreateNewTerritoryProcess)
                    {
                        message = ModifyTerritoriesViewRes.InCreateNewTerritoryMode;
                    }
                    else if (IsCalculating)
                    {
                        message = ModifyTerritoriesViewRes.CalculatingForecastInfo;
                    }
                    else if (_currentSolution == null)
                    {
                        message = ModifyTerritoriesViewRes.SelectSolutionInfo;
                    }
                    else if (_activeLevel < 0)
                    {
                        message = ModifyTerritoriesViewRes.SelectLevelInfo;
                    }
                    else // _currentSolution != null && _activeLevel >= 0
                    {
                        // Filter reasons are tested in the order name text, extent, adjacency,
                        // drilled selection and drilled territory. With both a name filter and the
                        // extent filter on, the name message wins. If none of these applies,
                        // message stays null and the tip is hidden.
                        if (IsTerritoriesFilteredOut)
                        {
                            if (!string.IsNullOrEmpty(FilterText))
                            {
                                message = string.Format(ModifyTerritoriesViewRes.NameDoesntContainFilter, FilterText);
                            }
                            else if (_extentFilterEnabled)
                            {
                                message = ModifyTerritoriesViewRes.MapExtentDoesntContainFilter;
                            }
                            else if (_adjacentFilterEnabled && AdjacentFilterSupported)
                            {
                                message = ModifyTerritoriesViewRes.DrilledSelectionIsEmptyInfoMessage;
                            }
                            else if (IsDrilledToSelection)
                            {
                                message = string.Format(ModifyTerritoriesViewRes.DrilledSelectionIsEmptyInfoMessage, FilterText);
                            }
                            else if (IsDrilledToTerritory)
                            {
                                message = string.Format(ModifyTerritoriesViewRes.DrilledTerritoryIsEmptyInfoMessage, FilterText);
                            }
                        }
                        else if (IsEmpty)
                        {
                            message = ModifyTerritoriesViewRes.CreateTerritoriesInfoMessage;
                        }
                        else if (!_HasSelectedBaseFeatures && HighLevel)
                        {
                            // At a high level the user is first asked to select base features,
                            // then a territory to receive them.
                            message = ModifyTerritoriesViewRes.SelectFeaturesInfoMessage;
                        }
                        else if (_selectedRow == null && HighLevel)
                        {
                            message = ModifyTerritoriesViewRes.SelectTerritoryInfoMessage;  // Select territory to assign new features
                        }
                        else if (IsDrilledToSelection)
                        {
                            message = ModifyTerritoriesViewRes.ReadyToModifySelectionInfoMessage;
                        }
                        else if (IsDrilledToTerritory)
                        {
                            message = ModifyTerritoriesViewRes.ReadyToReviewTerritoryInfoMessage;  // Zoom to territory features to verify your changes.
                        }
                        else
                        {
                            message = ModifyTerritoriesViewRes.ReadyToModifyTerritoriesInfoMessage;
                        }
                    }
                }
                else    // has an errors. show that errors
                {
                    // An error is shown only once. The getter clears _errorMessage after taking
                    // it, so the next read falls back to the normal status messages.
                    message = _errorMessage;
                    _errorMessage = null;
                    TipMessageType = "Error";
                }

                // TipMessageType and IsMessageVisible are raised only when the text changes. A
                // change of tone alone, with the same text, raises nothing.
                bool changed = !String.Equals(message, _infoMessage);
                _infoMessage = message;
                if (changed)
                {
                    NotifyPropertyChanged(() => TipMessageType);
                    NotifyPropertyChanged(() => IsMessageVisible);
                }

                return _infoMessage;
            }
        }
        /// <summary>
        /// Reflects the last text InfoMessage computed, so it is current only after InfoMessage has
        /// been read.
        /// </summary>
        public bool IsMessageVisible { get { return _infoMessage != null; } }
        #endregion

        #region Commands
        /// <summary>
        /// Delegates to the selected territory's own CancelEdit command, and does nothing unless
        /// that territory is in edit mode.
        /// </summary>
        private void _doCancelEdit()
        {
            if (SelectedTerritory != null && SelectedTerritory.IsInEditMode)
            {
                SelectedTerritory.CancelEdit.Execute(this);
            }
        }

        /// <summary>
        /// Command to cancel territory feature editing in territories table.
        /// </summary>
        /// <value>The cancel edit command.</value>
        public RelayCommand CancelEdit
        {
            get
            {
                // Enabled only with a selected row whose territory is currently in edit mode.
                return _cancelEdit ?? (_cancelEdit = new RelayCommand(() => { _doCancelEdit(); }, () => _selectedRow != null && SelectedTerritory.IsInEditMode, true));
            }
        }

        /// <summary>
        /// Command to start/continue territory feature editing in territories table.
        /// </summary>
        /// <value>The start edit command.</value>
        public RelayCommand StartEdit
        {
            get
            {
                return _startEdit ?? (_startEdit = new RelayCommand(() => 
                {
                    // The action repeats the CanExecute test, so it does nothing while project
                    // edits are pending, even when invoked directly.
                    if (SelectedRow != null && !_hasProjectEdits)
                    {
                        SelectedTerritory.IsInEditMode = true;
                    }
                }, () => _selectedRow != null && !_hasProjectEdits, true));
            }
        }

        /// <summary>
        /// Opens the territory layer attribute table command.
        /// </summary>
        /// <value>The open attribute table command.</value>
        public RelayCommand OpenAttributeTableCommand
        {
            get
            {
                return _openAttributeTableCommand ?? (_openAttributeTableCommand = new RelayCommand(() => 
                {
                    // CanOpenTablePane is checked at execution time because CanExecute only tests
                    // that a base layer exists.
                    if (_baseLayer != null && TableManager.CanOpenTablePane(_baseLayer))
                    {
                        TableManager.OpenTablePane(_baseLayer, TableViewMode.eAllRecords);
                    }
                }, () => _baseLayer != null, true));
            }
        }

        /// <summary>
        /// Moves to the upper level command. Allows for drilled down features review.
        /// </summary>
        /// <value>The back to upper level command.</value>
        public RelayCommand BackToUpperLevel
        {
            get
            {
                return _backToUpperLevel ?? (_backToUpperLevel = new RelayCommand(() => 
                {
                    // The work runs on the QueuedTask thread, so the Wait on
                    // _UpdateMapSelectionFilter blocks that worker rather than the caller.
                    QueuedTask.Run(() =>
                    {
                        // Reverses _DrillDown: DrillLevel drops by one and _activeLevel rises by
                        // one, then the saved state is popped. Each pop matches the push made by
                        // the drill command that opened this level.
                        if (_drillLevel > 0)
                        {
                            DrillLevel--;
                            _activeLevel++;

                            _RestorePaneState();
                            // Waiting makes sure the map-selection filter for the restored level
                            // is built before the level change is announced.
                            _UpdateMapSelectionFilter(_activeLevel).Wait();
                            _solutionActiveLevelChangedAsync(_activeLevel);
                        }
                    });
                }, () => { return DrillLevel > 0; }, true));
            }
        }

        /// <summary>
        /// Saves the filters, the selected territory ID and the drill captions before a drill, so
        /// BackToUpperLevel can restore them. States are pushed and popped, so nested drills unwind
        /// in reverse order.
        /// </summary>
        private void _StorePaneState()
        {
            PaneState state = new PaneState();
            state.filterName = _filterText;
            state.filterParentIDs = _filterParentID;
            state.filterbyExtent = _extentFilterEnabled;
            state.filterAdjacent = _adjacentFilterEnabled;
            state._filterByMapSelection = _filterByMapSelection;            
            state.selectedTerritoryID = SelectedTerritory?.ID;
            state.backToolTip = DrillBackButtonTooltip;
            state.title = DrillTitle;

            paneStates.Push(state);
        }

        private void _RestorePaneState()
        {
            // Takes the most recent saved state, so it must follow a matching _StorePaneState.
            // BackToUpperLevel only reaches it when _drillLevel is above 0.
            PaneState state = paneStates.Pop();
            // The raw fields are assigned before FilterText, so the refresh started by the setters
            // below already sees the restored parent IDs and map-selection flag.
            _filterParentID = state.filterParentIDs;
            _filterByMapSelection = state._filterByMapSelection;
            // Just restore state as is without performing all the at FilterText setter
            // as all the other states already set in required state in _filterParentID,
            // _filterByMapSelection and other options like _filterAdjucent
            FilterText = state.filterName;
            // Turning off the filter flag omitted by putting the state in the Drill Command to speed up drilling
            ExtentFilterEnabled = state.filterbyExtent;
            AdjacentFilterEnabled = state.filterAdjacent;
            // Hands back the ID of the territory that was selected before the drill.
            TerritoryIDToSelect = state.selectedTerritoryID;
            DrillBackButtonTooltip = state.backToolTip;
            DrillTitle = state.title;
        }

        /// <summary>
        /// Clears the text, extent and adjacency filters, then moves one level down. DrillLevel
        /// rises and _activeLevel falls, for example from level 2 to level 1 at drill depth 1. The
        /// back-button tooltip names the title being left, and the new level is announced last.
        /// </summary>
        private void _DrillDown(string currentDrillTitle)
        {
            // Switching off all filters at one place instead of duplicating code for each command like drilling to Selection or Territory
            FilterText = string.Empty;
            ExtentFilterEnabled = false;
            AdjacentFilterEnabled = false;

            DrillLevel++;
            _activeLevel--;

            DrillBackButtonTooltip = String.Format(ModifyTerritoriesViewRes.DrillBackButtonToolTipFormat, currentDrillTitle);
            // HighLevel is re-raised because the active level has just changed.
            NotifyPropertyChanged(() => HighLevel);
            _solutionActiveLevelChangedAsync(_activeLevel);
        }

        /// <summary>
        /// Read-only gate: a layer is active, the pane is not busy and no territory is being
        /// created. The non-RO variant also excludes pending project edits, and the territory
        /// variants below additionally require a selected row.
        /// </summary>
        private bool _IsCmdAllowedRO { get { return _activeLayer != null && !_isBusy && !IsInCreateNewTerritoryProcess; } }

        private bool _IsCmdAllowed { get { return _IsCmdAllowedRO && !_hasProjectEdits; } }

        private bool _IsTerritoryCmdAllowed { get { return _IsCmdAllowed && _selectedRow != null; } }
        private bool _IsTerritoryCmdAllowedRO { get { return _IsCmdAllowedRO && _selectedRow != null; } }

        /// <summary>
        /// Filter the territory list by multi-selected map features.
        /// </summary>
        /// <value>The filter by selection command.</value>
        public RelayCommand OpenSelectedFeaturesCommand
        {
            get
            {
                return _openSelectedFeaturesCommand ?? (_openSelectedFeaturesCommand = new RelayCommand(() => 
                {
                    if (_baseLayer != null)
                    {
                        // Order matters here. The state is saved and DrillTitle is read before
                        // anything changes, so the later pop restores the pre-drill values and the
                        // tooltip names the old title.
                        _StorePaneState();

                        string currentDrillTitle = DrillTitle;

                        _filterByMapSelection = true;
                        // The Wait blocks the caller until the selection OIDs are gathered. The
                        // filter then switches from parent IDs to the map selection.
                        _UpdateMapSelectionFilter(_activeLevel - 1).Wait();     // Get selected ObjectIDs from previous level
                        _filterParentID = null;

                        DrillTitle = string.Format(ModifyTerritoriesViewRes.SelectedFeaturesSubHeaderFormat, ActiveLevelName);

                        // At the top level there is no drill title yet, so the level name serves
                        // as the back-button caption.
                        _DrillDown(string.IsNullOrEmpty(currentDrillTitle) ? ActiveLevelName : currentDrillTitle);
                    }
                }, () => {return _activeLayer != null && !_isBusy && _baseLayer != null && !_hasProjectEdits; }, true));
            }
        }

        public string OpenSelectedFeaturesButtonDisabledToolTip
        {
            get
            {
                // Project edits take precedence. Otherwise the tooltip refers to a missing active
                // solution.
                return _hasProjectEdits ? CommandButtonsRes.DisabledDueToProjectEditsDisabledToolTip : CommandButtonsRes.NoActiveSolutionDisabledToolTip;
            }
        }

        /// <summary>
        /// Filter the base layer features by selected territory.
        /// </summary>
        /// <value>The filter by territory command.</value>
        public RelayCommand OpenTerritoryFeaturesCommand
        {
            get
            {
                return _openTerritoryFeaturesCommand ?? (_openTerritoryFeaturesCommand = new RelayCommand(() => 
                {
                    if (_baseLayer != null && IsTerritorySelected && IsTerritorySelected && _baseLayer != null)
                    {
                        _StorePaneState();

                        string currentDrillTitle = DrillTitle;

                        // Drilling into one territory uses its ID as the only parent filter and
                        // drops any map-selection OIDs. This is the reverse of what
                        // OpenSelectedFeaturesCommand does.
                        _filterParentID = new List<object>() {SelectedTerritory.ID};
                        _filterByMapSelection = false;
                        _filterSelectedOIDs = null;

                        DrillTitle = String.Format(ModifyTerritoriesViewRes.SelectedTerritorySubHeaderFormat, SelectedTerritory.Name, ActiveLevelName);

                        _DrillDown(string.IsNullOrEmpty(currentDrillTitle) ? ActiveLevelName : currentDrillTitle);
                    }
                }, () => _IsTerritoryCmdAllowed && _baseLayer != null && IsTerritorySelected, true));
            }
        }

        public string OpenTerritoryFeaturesButtonDisabledToolTip
        {
            get
            {
                return _hasProjectEdits ? CommandButtonsRes.DisabledDueToProjectEditsDisabledToolTip : ModifyTerritoriesViewRes.OpenTerritoryFeaturesDisabledToolTip;
            }
        }

        /// <summary>
        /// Flash a selected territory.
        /// </summary>
        /// <value>The flash territory command.</value>
        public RelayCommand FlashTerritoryCommand
        {
            get
            {
                return _flashTerritoryCommand ?? (_flashTerritoryCommand = new RelayCommand(() => 
                {
                    // Flashing uses the territory layer's map-member ID and the PrimaryOID of the
                    // selected row's first element, read as a Territory.
                    if (_activeLayer != null && MappingModule.ActiveMapViewInternal != null && _selectedRow != null)
                    {
                        MappingModule.ActiveMapViewInternal.FlashFeature(((IInternalMapMember)_activeLayer).ID, (_selectedRow[0] as Territory).PrimaryOID, null, true);
                    }
                }, () => _IsTerritoryCmdAllowedRO && MappingModule.ActiveMapViewInternal != null, true));
            }
        }

        /// <summary>
        /// Zoom to a selected territory.
        /// </summary>
        /// <value>The zoom to territory command.</value>
        public RelayCommand ZoomToTerritoryCommand
        {
            get
            {
                return _zoomToTerritoryCommand ?? (_zoomToTerritoryCommand = new RelayCommand(() =>
                {
                    if (_activeLayer != null && MappingModule.ActiveMapViewInternal != null && _selectedRow != null)
                    {
                        // Zoom and pan pass the layer and a one-element OID array. Their gate is
                        // the read-only one, so they still run while project edits are pending.
                        MappingModule.ActiveMapViewInternal.ZoomToFeature(_activeLayer, new long[] { (_selectedRow[0] as Territory).PrimaryOID });
                    }
                }, () => _IsTerritoryCmdAllowedRO && MappingModule.ActiveMapViewInternal != null, true));
            }
        }

        /// <summary>
        /// Gets the sort column command. Sorts the territory table by the given column header.
        /// </summary>
        /// <value>The sort column command.</value>
        public RelayCommand SortColumnCommand
        {
            get
            {
                return _sortColumnCommand ?? (_sortColumnCommand = new RelayCommand((sortInfo) =>
                {
                    // The parameter is read as a SortCommandParameter. Its column GUID is looked
                    // up in the territory table first, then in the forecast table.
                    Guid columnGUID = (sortInfo as SortCommandParameter).columnGUID;
                    Controls.DataTableSourceColumn column = _terrsData.Columns.GetColumn(columnGUID);
                    // It can be a territory or forecast table column
                    if (column == null)
                    {
                        column = _terrsDataAdv.Columns.GetColumn(columnGUID);
                    }
                    TerritoryComparer sortComparer = null;
                    // An unknown column, a column without a sort direction, or a negative
                    // RowBinding clears sorting on both tables and leaves the comparer null.
                    if (column == null || !column.SortInfo.Direction.HasValue || column.RowBinding < 0)
                    {
                        _terrsData.Columns.ResetSorting(null);
                        _terrsDataAdv.Columns.ResetSorting(null);
                    }
                    else
                    {
                        // Both tables mirror the same sort column, so switching between them keeps
                        // the same order.
                        _terrsData.Columns.SetupSimilarSortColumn(column);
                        _terrsDataAdv.Columns.SetupSimilarSortColumn(column);

                        // The data property name picks the comparer. The first three tests stand
                        // alone, while "Parent", "Value" and the two forecast names form a single
                        // else-if chain.
                        if (column.SortInfo.DataPropertyName == "IsLocked")
                        {
                            sortComparer = new TerritoryComparerByLockedState();
                        }
                        if (column.SortInfo.DataPropertyName == "IsCenterLocked")
                        {
                            sortComparer = new TerritoryComparerByLockedCenterState();
                        }
                        if (column.SortInfo.DataPropertyName == "Name")
                        {
                            sortComparer = new TerritoryComparerByName();
                        }
                        if (column.SortInfo.DataPropertyName == "Parent")
                        {
                            sortComparer = new TerritoryComparerByParent();
                        }
                        else if (column.SortInfo.DataPropertyName == "Value")
                        {
                            sortComparer = new TerritoryComparerByValue();
                        }
                        else if (column.SortInfo.DataPropertyName == "ForecastAssign")
                        {
                            sortComparer = new TerritoryComparerByForecastAssignValue();
                        }
                        else if (column.SortInfo.DataPropertyName == "ForecastUnAssign")
                        {
                            sortComparer = new TerritoryComparerByForecastUnassignValue();
                        }
                        // RowBinding tells the comparer which column index to read, and the
                        // column's direction sets the sort order. For example, sorting "Value"
                        // descending gives a TerritoryComparerByValue with Ascending false.
                        sortComparer.Column = column.RowBinding;
                        sortComparer.Ascending = column.SortInfo.Direction == System.ComponentModel.ListSortDirection.Ascending;
                    }
                    // The same comparer instance, or null, goes to both sources, and the column
                    // widths are then recalculated.
                    _terrsData.SortComparer = sortComparer;
                    _terrsDataAdv.SortComparer = sortComparer;
                    _UpdateColumnsWidth();
                }, () => _IsCmdAllowedRO, true));
            }
        }
        /// <summary>
        /// Pan to a selected territory.
        /// </summary>
        /// <value>The pan to territory command.</value>
        public RelayCommand PanToTerritoryCommand
        {
            get
            {
                return _panToTerritoryCommand ?? (_panToTerritoryCommand = new RelayCommand(() =>
                {
                    if (_activeLayer != null && MappingModule.ActiveMapViewInternal != null && _selectedRow != null)
                    {
                        MappingModule.ActiveMapViewInternal.PanToFeature(_activeLayer, new long[] { (_selectedRow[0] as Territory).PrimaryOID });
                    }
                }, () => _IsTerritoryCmdAllowedRO && MappingModule.ActiveMapViewInternal != null, true));
            }
        }

        /// <summary>
        /// Extent filtering needs the read-only command gate and an active map view.
        /// </summary>
        public bool ExtentFilterSupported => _IsCmdAllowedRO && MappingModule.ActiveMapViewInternal != null;

        public bool ExtentFilterEnabled 
        {
            get { return _extentFilterEnabled; }
            set
            {
                // Only a real change triggers a refresh, so setting the same value twice does no
                // work.
                if (SetProperty(ref _extentFilterEnabled, value))
                {
                    _UpdateTableOnExtentFilterChange();
                }
            } 
        }
        /// <summary>
        /// Turning the filter on cancels any forecast update and filters by the current view's
        /// extent. Turning it off clears _extentTerrs so every territory passes again, then
        /// refreshes the filtered rows and the forecast on the QueuedTask thread. Both paths go
        /// through _filtersDelayedInvoker.
        /// </summary>
        private async void _UpdateTableOnExtentFilterChange()
        {
            if (_extentFilterEnabled)
            {
                // Disable forecast update until the we do actual filtering
                if (MappingModule.ActiveMapViewInternal != null)
                {
                    CancelUpdateForecast();
                    await FilterByMapExtent(MappingModule.ActiveMapViewInternal.GetExtent());
                }
            }
            else
            {
                // Filter is switched off update existing forecast values in order not to change values on screen.
                _extentTerrs = null;
                _selectionParentsUpdated = true;
                await _filtersDelayedInvoker.Invoke(() =>
                {
                    CancelUpdateForecast();
                    QueuedTask.Run(() =>
                    {
                        UpdateFilteredTerrs(true);
                        UpdateForecast();
                    });
                });
            }
        }

        /// <summary>
        /// Queues the extent query behind _filtersDelayedInvoker and runs it on the QueuedTask
        /// thread without a progressor. The QueuedTask.Run inside is started but not awaited, so
        /// awaiting this task does not wait for the filtering itself.
        /// </summary>
        private Task FilterByMapExtent(Geometry extent)
        {
            return _filtersDelayedInvoker.Invoke(() =>
            {
                // Without a solution or an active layer nothing is queried, and _extentTerrs keeps
                // its previous value.
                if (_currentSolution != null && _activeLayer != null)
                {
                    QueuedTask.Run(() =>
                    {
                        _selectionParentsUpdated = true;
                        _extentTerrs = GetTerrsByExtent(extent);
                        UpdateFilteredTerrs(true);
                        UpdateForecast();
                    }, Progressor.None);
                }
            });
        }

        /// <summary>
        /// Extent changes refilter only while the extent filter is on and the event carries a
        /// MapViewInternal that has a map. All other views are ignored.
        /// </summary>
        private async void OnMapExtentChanged(ViewEventArgs eventArgs)
        {
            if (eventArgs.View == null)
            {
                return;
            }
            MapViewInternal view = eventArgs.View as MapViewInternal;
            if (view == null || view.Map == null)
            {
                return;
            }

            if (ExtentFilterEnabled)
            {
                await FilterByMapExtent(view.GetExtent());
            }
        }

        /// <summary>
        /// A null _extentTerrs means no extent restriction, so every OID passes.
        /// </summary>
        private bool _territoryIsInExtent(int oid)
        {
            return _extentTerrs == null || _extentTerrs.Contains(oid);
        }

        /// <summary>
        /// Searches the active layer's feature class for features that intersect the extent and
        /// collects their object IDs. Only the object ID field is fetched.
        /// </summary>
        private List<int> GetTerrsByExtent(Geometry extent)
        {
            List<int> oids = new List<int>();
            try
            {
                using (FeatureClass fClass = _activeLayer.GetFeatureClass())
                {
                    using (FeatureClassDefinition definition = fClass.GetDefinition())
                    {
                        string oidField = definition.GetObjectIDField();
                        int oidFieldIndex = definition.FindField(oidField);
                        // The extent is projected into the feature class's spatial reference so
                        // the intersection test compares geometries in the same coordinate system.
                        extent = GeometryEngine.Instance.Project(extent, definition.GetSpatialReference());
                        SpatialQueryFilter filter = new SpatialQueryFilter()
                        {
                            FilterGeometry = extent,
                            SpatialRelationship = SpatialRelationship.Intersects,
                            SubFields = oidField
                        };
                        // The second argument requests a recycling cursor, so each Row is read at
                        // once and disposed before the next MoveNext.
                        using (RowCursor cursor = fClass.Search(filter, true))
                        {
                            while (cursor.MoveNext())
                            {
                                using (Row r = cursor.Current)
                                {
                                    // Object IDs are narrowed to int with Convert.ToInt32. A value
                                    // beyond the int range throws, and the catch then makes the
                                    // whole method return null.
                                    oids.Add(Convert.ToInt32(r[oidFieldIndex]));
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
            // On any failure null is returned, so the extent filter lets every territory pass.
            return oids;
        }

        /// <summary>
        /// Adjacency filtering is unavailable while drilled to a map selection.
        /// _territoryIsAdjacent then lets every territory pass.
        /// </summary>
        public bool AdjacentFilterSupported => _IsCmdAllowedRO && MappingModule.ActiveMapViewInternal != null && !IsDrilledToSelection;

        public bool AdjacentFilterEnabled
        {
            get { return _adjacentFilterEnabled; }
            set
            {
                // Only a real change triggers a refresh, the same as for the extent filter.
                if (SetProperty(ref _adjacentFilterEnabled, value))
                {
                    _UpdateTableOnAdjacentFilterChange();
                }
            }
        }
        /// <summary>
        /// Mirrors the extent handler. When switched on, it cancels the forecast and computes the
        /// adjacent territories. When switched off, it empties _adjacentTerrs and refreshes the
        /// rows and the forecast.
        /// </summary>
        private async void _UpdateTableOnAdjacentFilterChange()
        {
            if (_adjacentFilterEnabled)
            {
                // Disable forecast update until the we do actual filtering
                if (MappingModule.ActiveMapViewInternal != null)
                {
                    CancelUpdateForecast();
                    await FilterAdjacent();
                }
            }
            else
            {
                // Filter is switched off update existing forecast values in order not to change values on screen.
                _adjacentTerrs.Clear();
                _selectionParentsUpdated = true;
                await _filtersDelayedInvoker.Invoke(() =>
                {
                    CancelUpdateForecast();
                    QueuedTask.Run(() =>
                    {
                        UpdateFilteredTerrs(true);
                        UpdateForecast();
                    });
                });
            }
        }
        private Task FilterAdjacent()
        {
            return _filtersDelayedInvoker.Invoke(() =>
            {
                QueuedTask.Run(() =>
                {
                    // The list is cleared first. If the filter is supported but the selection
                    // turns out empty, the list stays empty and _territoryIsAdjacent passes
                    // nothing while the filter is on.
                    _adjacentTerrs.Clear();
                    if (AdjacentFilterSupported)
                    {
                        // Adjacency is computed one level below the active level, never below 0.
                        // For example, active level 2 queries level 1, while active level 0 stays
                        // at 0.
                        int baseLevel = _activeLevel;
                        if (baseLevel > 0)
                        {
                            --baseLevel;
                        }

                        _selectionParentsUpdated = true;
                        // Above level 0 the selected base features are used. At level 0 the
                        // current selection of level 0 is read instead.
                        List<int> curSelection = _activeLevel > 0 ? _SelectedBaseFeatures : __GetCurrentSelection(0);
                        if (curSelection.Count > 0)
                        {
                            // The dialog appears only if _BuildIndexProgressDelayedInvoker fires
                            // before it is cancelled, so quick queries never show it.
                            // isProgressShown tells the cleanup whether to hide the dialog and
                            // clear the busy state.
                            ProgressDialog progressDlg = new ProgressDialog(CommandButtonsRes.BuildingIndexProgressMessage, false);
                            bool isProgressShown = false;
                            Utilities.RunOnUIThread(() => 
                                _BuildIndexProgressDelayedInvoker.Invoke(() =>
                                {
                                    SetBusy(true); 
                                    progressDlg.Show();
                                    isProgressShown = true;
                                }));
                            try
                            {
                                TerritoryDesignModel.HandlePermissionError(() =>
                                {
                                    // The adjacent territories come back as properties, and
                                    // GetValidUniqueParentIDs reduces them to parent IDs. Rows
                                    // whose TerritoryID is among those IDs supply the primary OIDs
                                    // kept in _adjacentTerrs.
                                    TerritoryProperties[] result = _currentSolution.GetAdjacentTerritoryProperties(baseLevel, curSelection);

                                    var res = GetValidUniqueParentIDs(result);

                                    _adjacentTerrs = _CurrentDatasource.Rows
                                        .Where(row => res.Item1.Contains(row.TerritoryID))
                                        .Select(row => row.TerritoryPrimaryOID).ToList();
                                });
                                // Cancel the progress dialog if action fihished in expected time
                                _BuildIndexProgressDelayedInvoker.Cancel();
                            }
                            catch
                            {
                                // A failure only cancels the delayed progress dialog. The refresh
                                // below then runs with the list that was cleared at the start.
                                _BuildIndexProgressDelayedInvoker.Cancel();
                            }
                            if (isProgressShown)
                            {
                                SetBusy(false);
                                progressDlg.Hide();
                            }
                        }
                    }

                    // This refresh runs on every path, including when adjacency is unsupported or
                    // the selection is empty.
                    UpdateFilteredTerrs(true);
                    UpdateForecast();
                }, Progressor.None);
            });
        }
        private bool _territoryIsAdjacent(int primaryOID)
        {
            // A territory passes when the filter is off, when it is unsupported, or when its
            // primary OID is in the adjacency list.
            return !_adjacentFilterEnabled || !AdjacentFilterSupported || _adjacentTerrs.Contains(primaryOID);
        }

        /// <summary>
        /// For an assign, the target is the given row's territory ID. For an unassign from a row,
        /// the OIDs are narrowed to features whose parent is that territory, and the target becomes
        /// null. With no row, every selected base feature is passed with a null target.
        /// </summary>
        private async void ExecuteReassignOperation(DataTableSourceRow selectedRow, bool assignOp)
        {
            object terrID = null;
            if (selectedRow != null)
            {
                // TerritoryID is read under the collection lock shared with TerritoriesData.
                lock (_territoryCollectionLockObject)
                {
                    terrID = selectedRow.TerritoryID;
                }
            }
            // Get list of selected base features set when drilled to some territory
            int baseLevel = _activeLevel;
            // Same clamp as the adjacency filter: features are looked up one level below the
            // active level, never below 0.
            if (baseLevel > 0)
            {
                --baseLevel;
            }

            List<int> oids = _SelectedBaseFeatures;
            if (!assignOp && terrID != null)
            {
                // Unassign only the features of the selected territory
                TerritoryProperties[] properties = _currentSolution.GetLevelTerritoryProperties(baseLevel, oids);
                // If no properties come back, the full selection is kept.
                if (properties != null)
                {
                    oids = new List<int>(properties
                        .Where(tp => terrID.Equals(tp.ParentID))
                        .Select(tp => tp.PrimaryOID));
                }
                // The target is cleared, so the operation receives null, as in the case with no
                // row.
                terrID = null;
            }
            // Nothing runs when no OIDs remain, for example when none of the selected features
            // belong to the chosen territory.
            if (oids.Count > 0)
            {
                SetBusy(true);
                await new ReassignOperation().Execute(this.ActiveSolution, terrID, oids)
                    .ContinueWith((t) =>
                    {
                        // The busy state is cleared in the continuation whatever the outcome, so
                        // the table is re-enabled after a failure too.
                        SetBusy(false);
                        // Any other exception is reported; a RecoverableException is the operation's
                        // own quiet failure (it has shown any access error), as the operation
                        // manager treats it.
                        Exception ex = t.Exception?.InnerException ?? t.Exception;
                        if (t.IsFaulted && !(ex is Operation.RecoverableException))
                        {
                            // The continuation may run off the UI thread, so the message box is
                            // shown through RunOnUIThread.
                            Utilities.RunOnUIThread(() => MessageBox.Show(String.Format(ModifyTerritoriesViewRes.ReassignTerritoriesFailMessage, ex.Message), "Territory Design"));
                        }
                    });
            }
        }

        /// <summary>
        /// Assigns the selected base features to the territory of _selectedRow. A null _selectedRow
        /// passes a null target.
        /// </summary>
        public void ExecuteAssignAsync()
        {
            try
            {
                ExecuteReassignOperation(_selectedRow, true);
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format(ModifyTerritoriesViewRes.ReassignTerritoriesFailMessage, ex.Message), "Territory Design");
            }
        }

        /// <summary>
        /// With fromSelectedTerritory set, only features belonging to the selected territory are
        /// unassigned. Otherwise every selected base feature is.
        /// </summary>
        public void ExecuteUnassignAsync(bool fromSelectedTerritory)
        {
            try
            {
                ExecuteReassignOperation(fromSelectedTerritory ? _selectedRow : null, false);
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format(ModifyTerritoriesViewRes.ReassignTerritoriesFailMessage, ex.Message), "Territory Design");
            }
        }
        #endregion
    }
}
