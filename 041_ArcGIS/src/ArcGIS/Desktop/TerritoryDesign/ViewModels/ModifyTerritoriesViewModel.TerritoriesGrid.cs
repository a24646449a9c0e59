/*
 * Builds and refreshes the territory grids that show one row per territory, in a standard table
 * and an advanced table with forecast columns. _UpdateTerritoriesGrid creates both tables with
 * fixed columns, then _UpdateColumns adds one column per visible layer field that
 * _CollectDataFields reports, and it sets every header binding from the final column order. Later
 * datasource and solution events rerun the column pass through _UpdateViewDatasourceChangesAsync
 * on the QueuedTask thread. Filter state is written into each Territory by UpdateFilteredTerrs
 * under _territoryCollectionLockObject, and the tables' Filter delegate reads it. Legend images
 * are loaded lazily: a queue guarded by _territoryGetSymbolColLockObject is drained by
 * GetFeatureSymbol.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Extensions;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.TerritoryDesign.Controls;
using ArcGIS.Desktop.TerritoryDesign.Events;
using ArcGIS.Desktop.TerritoryDesign.LocalResources;
using ServiceContracts;
using seldaRex;

namespace ArcGIS.Desktop.TerritoryDesign.ViewModels
{
    internal partial class ModifyTerritoriesViewModel : DockPane
    {
        /// <summary>
        /// Rebuilds a table's column list from its current head columns, the layer's fields and the
        /// data fields. In advanced mode it also adds a pair of forecast columns after each TD
        /// variable column.
        /// </summary>
        private void _UpdateColumns(DataTableSource table, List<Mapping.FieldDescription> layerFields, List<DataField> dataFields, bool advanced)
        {
            // Working copy of the layer fields. Fields that already have a column are removed from
            // it, so the data-field pass below does not add a second column for them.
            List<Mapping.FieldDescription> TerritoryFields = new List<Mapping.FieldDescription>(layerFields);
            DataTableSourceColumns srccols = table.Columns.HeadColumns;
            DataTableSourceColumns destcols = new DataTableSourceColumns();

            foreach (var col in srccols)
            {
                // A column with a null DataFieldName is a fixed column (locked, name, parent) and
                // is always kept. A field column is kept only while its layer field still exists
                // and is visible.
                if (col.DataFieldName != null)
                {
                    int i = layerFields.FindIndex(f => f.Name.Equals(col.DataFieldName, StringComparison.OrdinalIgnoreCase));
                    if (i >= 0)
                    {
                        Mapping.FieldDescription lfield = layerFields[i];
                        if (lfield.IsVisible)
                        {
                            _UpdateColumn(col, i, lfield);
                            destcols.Add(col);
                        }
                        // The field is removed even when it is hidden, so a column for a hidden
                        // field is dropped and is not recreated by the next loop.
                        TerritoryFields.Remove(lfield);
                    }
                }
                else
                {
                    destcols.Add(col);
                }
            }

            int dataFieldsCount = dataFields.Count;
            for (int j = 0; j < dataFieldsCount; j++)
            {
                var fieldName = dataFields[j].FieldName;
                int j1 = TerritoryFields.FindIndex(f => f.Name.Equals(fieldName, StringComparison.OrdinalIgnoreCase));
                if (j1 >= 0 && TerritoryFields[j1].IsVisible)
                {
                    // The index must be looked up again in layerFields, because TerritoryFields
                    // has had entries removed and its indices no longer match the layer's field
                    // order.
                    j1 = layerFields.FindIndex(f => f.Name.Equals(fieldName, StringComparison.OrdinalIgnoreCase));
                    destcols.Add(_CreateColumn(j1, layerFields[j1], dataFields[j].IsTDVariable, advanced ? "TerritoryValueAdvTemplate" : "TerritoryValueTemplate", "VarColumnHeaderTemplate", "Value", Guid.Empty));
                }
            }
            // Puts the columns in layer field order. Fixed columns have index -1, so they sort
            // first. For example, indices -1, -1, 5, 2 end up as -1, -1, 2, 5.
            destcols.Sort((c1, c2) => (c1.FieldDescriptionIndex - c2.FieldDescriptionIndex));

            if (advanced)
            {
                // Walks backwards because each insert lands after position i. Columns not yet
                // visited sit before i and keep their positions.
                for (int i = destcols.Count - 1; i >= 0; i--)
                {
                    var vcol = destcols[i];
                    if (vcol.IsTDVariable)
                    {
                        DataTableSourceColumn assignCol;
                        DataTableSourceColumn unassignCol;
                        // LinkedColumns holds the assign and unassign column GUIDs, in that order.
                        // New columns are created the first time; on later passes the existing
                        // ones are found in the table by GUID and refreshed, so they keep their
                        // identity.
                        if (vcol.LinkedColumns == null)
                        {
                            assignCol = _CreateColumn(vcol.FieldDescriptionIndex, layerFields[vcol.FieldDescriptionIndex], true, "TerritoryValueAssignFcstTemplate", "VarColumnHeaderAssignFcstTemplate", "ForecastAssign", vcol.ColumnGUID);
                            unassignCol = _CreateColumn(vcol.FieldDescriptionIndex, layerFields[vcol.FieldDescriptionIndex], true, "TerritoryValueUnassignFcstTemplate", "VarColumnHeaderUnassignFcstTemplate", "ForecastUnAssign", vcol.ColumnGUID);
                            vcol.LinkedColumns = new List<Guid> { assignCol.ColumnGUID, unassignCol.ColumnGUID };
                        }
                        else
                        {
                            assignCol = table.Columns.Find(tc => tc.ColumnGUID.Equals(vcol.LinkedColumns[0]));
                            _UpdateColumn(assignCol, vcol.FieldDescriptionIndex, layerFields[vcol.FieldDescriptionIndex]);
                            unassignCol = table.Columns.Find(tc => tc.ColumnGUID.Equals(vcol.LinkedColumns[1]));
                            _UpdateColumn(unassignCol, vcol.FieldDescriptionIndex, layerFields[vcol.FieldDescriptionIndex]);
                        }
                        // Inserting unassign first and then assign at the same position gives the
                        // order variable, assign, unassign. For a variable at position 3, the
                        // columns become 3, assign at 4 and unassign at 5.
                        destcols.Insert(i + 1, unassignCol);
                        destcols.Insert(i + 1, assignCol);
                    }
                }
            }

            // Must run after all sorting and inserts, because each header binds by its final
            // position, for example "DataContext.TerritoriesDataAdv.Columns[4]".
            for (int i = 0; i < destcols.Count; i++)
            {
                destcols[i].ColumnHeaderTemplateBinding = string.Format("DataContext.{0}.Columns[{1}]", advanced ? "TerritoriesDataAdv" : "TerritoriesData", i);
            }

            table.Columns = new DataTableSourceColumns(destcols);

            NotifyVariableDependentProps();
        }

        /// <summary>
        /// Lists the fields the grid should show for a level. First come the active level's own
        /// variables, flagged as TD variables. Then, for each higher level, come the expression
        /// fields of its variables that are based on the active level, flagged false.
        /// </summary>
        private List<DataField> _CollectDataFields(int activeLevel)
        {
            List<DataField> dataFields = new List<DataField>();

            // Levels maps a position to a level value. Both GetLevelVariables and FindByBaseLevel
            // are called with the value, not the position.
            var currLevelVars = _currentSolution.GetLevelVariables(_currentSolution.Levels[activeLevel]);
            if (currLevelVars != null)
            {
                int currLevelVarsCount = currLevelVars.Count;
                dataFields.EnsureCapacity(currLevelVarsCount);
                for (int i = 0; i < currLevelVarsCount; i++)
                {
                    dataFields.Add(new DataField(currLevelVars[i], true));
                }
            }

            int currLevel = _currentSolution.Levels[activeLevel];
            // Only levels above the active one are scanned. At the top level the loop does not
            // run, and only the level's own variables are returned.
            for (int level = activeLevel + 1; level < _currentSolution.Levels.Count; level++)
            {
                var levelVars = _currentSolution.GetLevelVariables(_currentSolution.Levels[level]);
                if (levelVars != null)
                {
                    ITDLevelVariables baseLevVars = levelVars.FindByBaseLevel(currLevel);
                    if (baseLevVars != null)
                    {
                        for (int i = 0, count = baseLevVars.Count; i < count; i++)
                        {
                            string relatedFName;
                            baseLevVars.get_Expression(i, out relatedFName);
                            // Names are compared case-insensitively against everything collected
                            // so far, so a field already listed as a variable, or referenced by
                            // two higher levels, appears once. Empty expression names are skipped.
                            if (!string.IsNullOrEmpty(relatedFName) && !dataFields.Exists(df => string.Compare(df.FieldName, relatedFName, true) == 0))
                            {
                                dataFields.Add(new DataField(relatedFName, false));
                            }
                        }
                    }
                }
            }
            return dataFields;
        }

        /// <summary>
        /// Builds a new collection that holds one new row per source row, made with the row's copy
        /// constructor. Rows are not shared between the two collections.
        /// </summary>
        private ObservableCollection<DataTableSourceRow> _CopyRows(DataTableSource src)
        {
            var rows = new ObservableCollection<DataTableSourceRow>();
            foreach (var row in src.Rows)
            {
                rows.Add(new DataTableSourceRow(row));
            }
            return rows;
        }

        /// <summary>
        /// Replaces the destination's rows with copies of the source's rows. It then calls
        /// SyncColumnVarParameters to carry the columns' variable parameters across.
        /// </summary>
        private void _CopyRows(DataTableSource src, DataTableSource dest)
        {
            var rows = _CopyRows(src);
            dest.Rows = rows;
            this.SyncColumnVarParameters(src, dest);
        }

        /// <summary>
        /// Refreshes the columns of both tables after the data or the layer's fields change. If
        /// updateRows is true it reloads the rows; otherwise it only recomputes the cells of
        /// invalid columns.
        /// </summary>
        private Task _UpdateViewDatasourceChangesAsync(bool updateRows)
        {
            // Cancels any pending forecast update before the columns are swapped out underneath
            // it.
            CancelUpdateForecast();

            return QueuedTask.Run(() =>
            {
                if (_currentSolution != null && _activeLayer != null)
                {
                    // The selected territory is captured before the rebuild. A pending
                    // TerritoryIDToSelect is applied only when nothing was selected at this point.
                    object terr = _selectedRow?.TerritoryID;
                    var lyrfields = this.GetFieldDescriptions(_activeLayer);
                    if (lyrfields == null)
                    {
                        return;
                    }
                    var fields = _CollectDataFields(_activeLevel);
                    _UpdateColumns(TerritoriesData, lyrfields, fields, false);
                    // The advanced table gets the forecast column layout only above level 0. At
                    // the base level both tables get the plain layout.
                    _UpdateColumns(TerritoriesDataAdv, lyrfields, fields, _activeLevel > 0);

                    if (updateRows)
                    {
                        _UpdateTerritoriesTable(_CurrentDatasource);
                    }
                    else
                    {
                        _UpdateInvalidColumns(_CurrentDatasource);
                    }

                    if (TerritoryIDToSelect != null && terr == null)
                    {
                        _selectTerritoryToSelect();
                    }

                    _UpdateSelectionParentTerrs(_SelectedBaseFeatures);
                }
            });
        }

        private Task OnDatasourceChangedAsync()
        {
            return QueuedTask.Run(() =>
            {
                OnDatasourceChanged();
            });
        }

        /// <summary>
        /// Reacts to a datasource change on the active layer. It refreshes columns and rows only
        /// while the layer is connected. A broken or any other status leaves the grid as it is.
        /// </summary>
        private async void OnDatasourceChanged()
        {
            if (_activeLayer == null || _currentSolution == null)
            {
                return;
            }

            // _hasCentersLayer decides whether _UpdateTerritoriesGrid adds the center-locked
            // column. If a centers layer appeared or disappeared, the whole level is reloaded
            // instead of only refreshing columns.
            if ((_currentSolution.GetLevelLayer(ETDTerritoryLayerType.esriTDTerritoryCentersLayer, _activeLevel) != null) != _hasCentersLayer)
            {
                // solution structure must have changed
                _solutionActiveLevelChangedAsync(_activeLevel);
                return;
            }

            switch (_activeLayer.ConnectionStatus)
            {
                case ConnectionStatus.Connected:
                    await _UpdateViewDatasourceChangesAsync(true);
                    break;

                case ConnectionStatus.Broken:
                default:
                    break;
            }
        }

        /// <summary>
        /// Ignores events for other solutions. The delayed invoker runs the level reload for this
        /// solution, so the reload follows a solution-changed event.
        /// </summary>
        private async void OnTDSolutionChanged(TDSolutionChangedEventArgs args)
        {
            if (args.Solution.IsEqualDatasource(_currentSolution))
            {
                await _baseDatasourceChangedDelayedInvoker.Invoke(() => { _solutionActiveLevelChangedAsync(_activeLevel); });
            }
        }

        /// <summary>
        /// The territory data in the grid is left unchanged; only InfoMessage is raised again, on
        /// the QueuedTask thread.
        /// </summary>
        private async void OnTerritoriesReassigned(TDTerritoriesReassignedEventArgs args)
        {
            if (args.Solution.IsEqualDatasource(_currentSolution))
            {
                await QueuedTask.Run(() =>
                {
                    NotifyPropertyChanged("InfoMessage");
                });
            }
        }

        /// <summary>
        /// Returns false when the name is null, because a null comparison with &gt;= 0 is false.
        /// When FilterText is empty, IndexOf returns 0, so every non-null name matches.
        /// </summary>
        private bool NameContainsFilterText(string name)
        {
            return name?.IndexOf(FilterText, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// A null OID set means no selection filter is active, so every territory passes.
        /// </summary>
        private bool _territoryIsSelected(int oid)
        {
            if (_filterSelectedOIDs == null)
                return true;

            return _filterSelectedOIDs.Contains(oid);
        }

        /// <summary>
        /// A null parent set means no parent filter is active. Otherwise the parent ID must be in
        /// the set, compared by the collection's Contains.
        /// </summary>
        private bool _IsParentSelected(object parentID)
        {
            if (_filterParentID == null)
                return true;

            return _filterParentID.Contains(parentID);
        }

        /// <summary>
        /// Asks the map authoring service for the layer's field info with a default filter. It
        /// builds one FieldDescription from each field's field XML and CIM description XML, keeping
        /// the service's order. It returns null when the service returns null, and callers treat
        /// that as a reason to stop.
        /// </summary>
        internal List<Mapping.FieldDescription> GetFieldDescriptions(MapMember mapMember)
        {
            IFieldInfoInterop[] ifields = null;
            FieldFilter filter;
            filter = default(FieldFilter);
            string[] tnames;
            ifields = MappingModule.Current.MapAuthoringService.QueryLayerFieldInfo(Project.Current.GetID(), mapMember.URI, ref filter, out tnames);
            if (ifields != null)
            {
                var fields = new List<Mapping.FieldDescription>();
                foreach (var ifield in ifields)
                {
                    fields.Add(new Mapping.FieldDescription(ifield.GetFieldXML(), ifield.GetCIMFieldDescriptionXML()));
                }
                return fields;
            }

            return null;
        }

        /// <summary>
        /// Recomputes IsFiltered, where true means the row is shown, for each row whose first cell
        /// is a Territory. It returns true if any flag changed. Rows that are empty or do not hold
        /// a Territory are skipped.
        /// </summary>
        private bool _updateFilteredTerrs(ObservableCollection<DataTableSourceRow> rows)
        {
            bool changed = false;
            foreach (DataTableSourceRow row in rows)
            {
                if (row.Count > 0)
                {
                    var terr = row[0] as Territory;
                    if (terr != null)
                    {
                        // The five tests are joined with && and short-circuit, so after the first
                        // test that fails, the later extent, selection, parent and adjacency tests
                        // are not run for that territory.
                        bool isFiltered = NameContainsFilterText(terr.Name) &&
                            _territoryIsInExtent(terr.PrimaryOID) &&
                            _territoryIsSelected(terr.PrimaryOID) &&
                            _IsParentSelected(terr.ParentID) &&
                            _territoryIsAdjacent(terr.PrimaryOID);
                        // Writes the flag only when it differs, so the return value reports real
                        // changes and callers can skip needless refreshes.
                        if (isFiltered != terr.IsFiltered)
                        {
                            terr.IsFiltered = isFiltered;
                            changed = true;
                        }
                    }
                }
            }
            return changed;
        }

        /// <summary>
        /// Applies the current filters to both tables, each pass under the collection lock.
        /// InfoMessage is raised, and the grid is told to reapply its filter, only when at least
        /// one row changed. The grid is told only if updateGrid is set.
        /// </summary>
        private void UpdateFilteredTerrs(bool updateGrid)
        {
            bool changed = false;
            lock (_territoryCollectionLockObject)
            {
                changed = _updateFilteredTerrs(_terrsData.Rows);
            }

            lock (_territoryCollectionLockObject)
            {
                var changed1 = _updateFilteredTerrs(_terrsDataAdv.Rows);
                changed |= changed1;
            }

            if (changed)
            {
                NotifyPropertyChanged("InfoMessage");
                if (updateGrid)
                    _CurrentDatasource.FilterUpdated();
            }
        }

        /// <summary>
        /// Builds a new standard and advanced table pair and assigns both to the view. Nothing is
        /// built when there is no solution or active layer, or when the project has edits. In that
        /// case, and when any step throws, both tables are left empty.
        /// </summary>
        private void _UpdateTerritoriesGrid()
        {
            DataTableSource terrsData = new DataTableSource();
            DataTableSource terrsDataAdv = new DataTableSource();
            try
            {
                if (_currentSolution != null && _activeLayer != null && !HasProjectEdits)
                {
                    // The fixed columns get FieldDescriptionIndex -1 and no DataFieldName.
                    // _UpdateColumns keeps them and sorts them before field columns. The same
                    // column object is added to both tables.
                    DataTableSourceColumn column1 = new DataTableSourceColumn();
                    column1.Name = ModifyTerritoriesViewRes.TerritoryLockedColumnName;
                    column1.FieldDescriptionIndex = -1;
                    column1.CellTemplate = "LockedItemTemplate";
                    column1.ColumnHeaderTemplate = "LockedColumnHeaderTemplate";
                    column1.SortInfo.DataPropertyName = "IsLocked";
                    terrsData.Columns.Add(column1);
                    terrsDataAdv.Columns.Add(column1);
                    // The *Column indices record each fixed column's position when it is added, or
                    // -1 when it is absent, and _SetTerritoryToRow writes cells by them. With
                    // level > 0, a centers layer and the parent column on, locked is 0,
                    // center-locked 1, name 2 and parent 3.
                    TerritoryLockedColumn = terrsData.Columns.Count - 1;

                    if (_activeLevel > 0 && _hasCentersLayer)
                    {
                        DataTableSourceColumn column2 = new DataTableSourceColumn();
                        column2.Name = ModifyTerritoriesViewRes.TerritoryCenterLockedColumnName;
                        column2.FieldDescriptionIndex = -1;
                        column2.CellTemplate = "CenterLockedItemTemplate";
                        column2.ColumnHeaderTemplate = "CenterLockedColumnHeaderTemplate";
                        column2.SortInfo.DataPropertyName = "IsCenterLocked";
                        terrsData.Columns.Add(column2);
                        terrsDataAdv.Columns.Add(column2);
                        CenterLockedColumn = terrsData.Columns.Count - 1;
                    }
                    else
                    {
                        CenterLockedColumn = -1;
                    }

                    DataTableSourceColumn column3 = new DataTableSourceColumn();
                    // Above level 0 rows are territories; at level 0 they are base features, so
                    // the name column's caption differs.
                    column3.Name = (_activeLevel > 0) ? ModifyTerritoriesViewRes.TerritoryColumnName : ModifyTerritoriesViewRes.BaseFeatureColumnName;
                    column3.FieldDescriptionIndex = -1;
                    column3.CellTemplate = "TerritoryItemTemplate";
                    column3.ColumnHeaderTemplate = "TerritoryColumnHeaderTemplate";
                    column3.SortInfo.DataPropertyName = "Name";
                    terrsData.Columns.Add(column3);
                    terrsDataAdv.Columns.Add(column3);
                    TerritoryNameColumn = terrsData.Columns.Count - 1;

                    if (IsShowParentColumnOn)
                    {
                        DataTableSourceColumn column4 = new DataTableSourceColumn();
                        column4.Name = ModifyTerritoriesViewRes.ParentColumnName;
                        column4.FieldDescriptionIndex = -1;
                        column4.CellTemplate = "TerritoryParentItemTemplate";
                        column4.ColumnHeaderTemplate = "TerritoryColumnHeaderTemplate";
                        column4.SortInfo.DataPropertyName = "Parent";
                        terrsData.Columns.Add(column4);
                        terrsDataAdv.Columns.Add(column4);
                        ParentColumn = terrsData.Columns.Count - 1;
                    }
                    else
                    {
                        ParentColumn = -1;
                    }

                    List<Mapping.FieldDescription> lyrfields = this.GetFieldDescriptions(_activeLayer);
                    if (lyrfields == null)
                    {
                        // A null field list is handled like any other failure: the catch below
                        // replaces both tables with empty ones.
                        throw new Exception();
                    }

                    List<DataField> fields = _CollectDataFields(_activeLevel);

                    _UpdateColumns(terrsData, lyrfields, fields, false);
                    _UpdateColumns(terrsDataAdv, lyrfields, fields, _activeLevel > 0);

                    // Rows are loaded only into the table that is currently visible.
                    _UpdateTerritoriesTable(IsForecastTableVisible ? terrsDataAdv : terrsData);

                    // Shows rows whose first cell is a Territory that has a null ID or that passed
                    // UpdateFilteredTerrs. Rows without a Territory are hidden. The advanced table
                    // uses the same delegate.
                    terrsData.Filter = (r) =>
                    {
                        if (r.Count > 0)
                        {
                            var terr = r[0] as Territory;
                            if (terr != null)
                            {
                                if (terr.ID == null)
                                    return true;

                                if (terr.IsFiltered)
                                    return true;
                            }
                        }
                        return false;
                    };

                    terrsDataAdv.Filter = terrsData.Filter;
                }
            }
            catch(Exception)
            {
                terrsData = new DataTableSource();
                terrsDataAdv = new DataTableSource();
            }

            TerritoriesData = terrsData;
            TerritoriesDataAdv = terrsDataAdv;

            _selectTerritoryToSelect();

            NotifyPropertyChanged("InfoMessage");
            NotifyVariableDependentProps();
        }

        /// <summary>
        /// Equality test that also treats two NaN values as equal, since NaN == NaN is false in C#.
        /// </summary>
        private bool IsEqual(double v1, double v2)
        {
            if(v1 == v2)
                return true;

            if(double.IsNaN(v1) && double.IsNaN(v2))
                return true;

            return false;
        }

        /// <summary>
        /// Does nothing unless the table reports invalid columns. Otherwise it gives every row a
        /// new TerritoryValue in each invalid head column and then recomputes the table data,
        /// without reloading the rows.
        /// </summary>
        private void _UpdateInvalidColumns(DataTableSource territoriesTable)
        {
            if (!territoriesTable.HasInvalidColumns)
                return;

            try
            {
                var cols = territoriesTable.Columns.HeadColumns;
                foreach (var trow in territoriesTable.Rows)
                {
                    foreach (var col in cols)
                    {
                        if (col.IsInvalid)
                        {
                            trow[col.RowBinding] = new TerritoryValue(trow);
                        }
                    }
                }

                __UpdateTerritoriesTableData(territoriesTable, true);
            }
            catch(Exception)
            {
            }
        }

        /// <summary>
        /// Returns null when the parent column is off. _ReadLevelTerritories then leaves every
        /// territory with an empty placeholder parent.
        /// </summary>
        private List<Territory> _ReadParentTerritories()
        {
            List<Territory> ptrrs = null;
            if (IsShowParentColumnOn)
            {
                ptrrs = _ReadLevelTerritories(true);
            }
            return ptrrs;
        }

        /// <summary>
        /// Loads the territories of the active level, or of the level above when parentLevel is
        /// true. It prepares that layer's symbology info for later GetFeatureSymbol calls. Returns
        /// null when the solution has no territory properties for the level.
        /// </summary>
        private List<Territory> _ReadLevelTerritories(bool parentLevel)
        {
            LayerSymbologyInfo slyrinfo = null;
            FeatureLayer layer = null;

            int level = -1;
            if (parentLevel)
            {
                slyrinfo = _parentLayerSymbologyInfo;
                layer = _parentLayer;
                level = _activeLevel + 1;
            }
            else
            {
                slyrinfo = _activeLayerSymbologyInfo;
                layer = _activeLayer;
                level = _activeLevel;
            }

            List<Territory> trrs = null;
            TerritoryProperties[] terrInfo = _currentSolution.GetLevelTerritoryProperties(level, null);
            if (terrInfo != null)
            {
                trrs = new List<Territory>();

                List<Territory> ptrrs = null;
                if (!parentLevel)
                {
                    // Parent territories are read only for the active level, and that nested call
                    // reads with parentLevel true, so the nesting is never more than one deep.
                    ptrrs = _ReadParentTerritories();
                }

                if (layer != null)
                {
                    slyrinfo.featureRendererInfo = layer;
                    // Decides how legend images are found. Feature symbol lookup is used only for
                    // non-simple renderers where the layer supports it, excluding class-breaks
                    // renderers above level 0. Otherwise the layer legend is loaded and used.
                    slyrinfo.simpleRenderer = (slyrinfo.featureRendererInfo.GetRendererType(RendererTarget.DisplayTable) == FeatureRendererType.SimpleRenderer);
                    if (!slyrinfo.simpleRenderer)
                    {
                        if ((slyrinfo.featureRendererInfo.GetRendererType(RendererTarget.DisplayTable) == FeatureRendererType.ClassBreaksRenderer) && level > 0)
                            slyrinfo.lookupSymbols = false;
                        else
                            slyrinfo.lookupSymbols = layer.CanLookupSymbol();
                    }
                    if (slyrinfo.lookupSymbols)
                    {
                        SymbolizerUtils.SetLayerSymbologyContentProviderFlags(layer);
                        slyrinfo.colorMgmtSettings = Utilities.GetColorManagementSettingsFromActiveView();
                    }
                    else
                    {
                        if (layer.LegendStatus == LegendStatus.LoadNeeded)
                        {
                            layer.LoadLegend();
                        }
                        slyrinfo.hasLegend = (layer.LegendStatus == LegendStatus.Loaded && layer.LegendGroups.Count > 0);
                    }
                }

                // Pending symbol requests refer to territories from the previous load, so they are
                // cancelled and cleared before new Territory objects are created.
                _getSymbolDelayedInvoker.Cancel();
                lock (_territoryGetSymbolColLockObject)
                {
                    _symbolRequests.Clear();
                }

                for (int i = 0; i < terrInfo.Length; i++)
                {
                    TerritoryProperties info = terrInfo[i];
                    Territory tstats = new Territory(this, info);

                    if (ptrrs != null)
                    {
                        // object.Equals matches boxed IDs by value and treats two nulls as equal.
                        // A territory whose parent is not found gets an empty Territory, so Parent
                        // is never null afterwards.
                        var prtr = ptrrs.Find(pt => object.Equals(tstats.ParentID, pt.ID));
                        tstats.Parent = prtr;
                    }

                    if (tstats.Parent == null)
                    {
                        tstats.Parent = new Territory(this);
                    }

                    tstats.IsParent = parentLevel;
                    // Images start as null and are filled later through OnSymbolsRequest.
                    tstats.LegendImage = null;
                    trrs.Add(tstats);
                }
            }
            return trrs;
        }

        private int _SymbolRequestsCount()
        {
            int count = 0;
            lock (_territoryGetSymbolColLockObject)
            {
                count = _symbolRequests.Count;
            }
            return count;
        }

        /// <summary>
        /// The delayed invoker groups repeated calls, so a burst of symbol updates bumps the
        /// UpdateColumns counter on the UI thread once rather than per image.
        /// </summary>
        private void _UpdateColumnsWidth()
        {
            _updateColumnWidthDelayedInvoker.Invoke(() =>
            {
                Utilities.RunOnUIThread(() => UpdateColumns++);
            });
        }

        /// <summary>
        /// Queues a territory for a legend image. A territory that is already queued is ignored,
        /// and its request returns a completed task. The delayed invoker runs one drain for a burst
        /// of requests; the drain fills LegendImage for every queued territory on the QueuedTask
        /// thread and then triggers a column-width refresh.
        /// </summary>
        public Task OnSymbolsRequest(Territory t)
        {
            lock (_territoryGetSymbolColLockObject)
            {
                if (_symbolRequests.Contains(t))
                    return Task.CompletedTask;

                _symbolRequests.Enqueue(t);
            }
            return _getSymbolDelayedInvoker.Invoke(() =>
            {
                if (_currentSolution != null && _activeLayer != null)
                {
                    QueuedTask.Run(() =>
                    {
                        while (_SymbolRequestsCount() > 0)
                        {
                            Territory territory = null;
                            lock (_territoryGetSymbolColLockObject)
                            {
                                territory = _symbolRequests.Dequeue();
                            }
                            territory.LegendImage = GetFeatureSymbol(territory, territory.IsParent);
                        }
                        _UpdateColumnsWidth();
                    });
                }
            });
        }

        /// <summary>
        /// Produces a territory's legend image using the symbology info that _ReadLevelTerritories
        /// prepared. When lookup is on, it looks up the feature's own symbol by PrimaryOID in the
        /// active map view and renders a preview bitmap. Otherwise it uses legend patches, or
        /// returns null when there is no legend.
        /// </summary>
        internal ImageSource GetFeatureSymbol(Territory t, bool parent)
        {
            FeatureLayer layer = null;
            LayerSymbologyInfo syminfo = null;
            if (parent)
            {
                syminfo = _parentLayerSymbologyInfo;
                layer = _parentLayer;
            }
            else
            {
                syminfo = _activeLayerSymbologyInfo;
                layer = _activeLayer;
            }

            ImageSource image = null;

            if (syminfo.lookupSymbols)
            {
                SymbolizerUtils.SetLayerSymbologyContentProviderFlags(layer);

                var symref = layer.LookupSymbol(t.PrimaryOID, MapView.Active);

                if (symref != null)
                {
                    IPreviewBufferInterop buffer = SymbolizerUtils.GenerateSymbolPreviews_Sync(symref.MakeSymbolReference(), new Internal.Mapping.PatchShapeArgs(), syminfo.featureRendererInfo.UsesRealWorldSymbolSizes, syminfo.colorMgmtSettings);
                    if (buffer != null)
                        image = BitmapUtil.CreateBitmapFromBuffer(buffer.GetBuffer(), buffer.GetSize());
                }
            }
            else if (syminfo.hasLegend)
            {
                // For non-simple renderers, the first legend class whose label equals the
                // territory name gives the patch. For example, a territory named "North" uses the
                // class labelled "North".
                if (!syminfo.simpleRenderer)
                {
                    foreach (LegendGroup lggrp in layer.LegendGroups)
                    {
                        var lclass = lggrp.LegendClasses.FirstOrDefault(lc => lc.Label == t.Name);
                        var pimage = lclass?.Patch;
                        if (pimage != null)
                        {
                            image = pimage;
                            break;
                        }
                    }
                }
                // Fallback when there is a simple renderer or no label matches: the first class of
                // the first legend group, if there is one.
                if (image == null && layer.LegendGroups.Count > 0)
                {
                    if (layer.LegendGroups[0].LegendClasses.Count > 0)
                        image = layer.LegendGroups[0].LegendClasses[0].Patch;
                }
            }
            return image;
        }

        /// <summary>
        /// Puts the same Territory object into the name cell and into each fixed column that
        /// exists. The cell templates read their own properties from it. Columns recorded as -1 are
        /// skipped.
        /// </summary>
        private void _SetTerritoryToRow(DataTableSourceRow trow, Territory t)
        {
            trow[TerritoryNameColumn] = t;
            if (TerritoryLockedColumn >= 0)
                trow[TerritoryLockedColumn] = t;

            if (CenterLockedColumn >= 0)
                trow[CenterLockedColumn] = t;

            if (ParentColumn >= 0)
                trow[ParentColumn] = t;
        }
    }
}
