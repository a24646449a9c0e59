/*
 * Moves the selected territories of the active selection level under a destination territory as an
 * undoable operation. A null or empty destination unassigns them instead. Activate checks the
 * active and selection level indexes, resolves the OIDs (using the level's current selection when
 * none are given) and names the operation. Execute blocks on that result, then runs through the
 * map's operation manager or directly. On its first successful run, Do captures the territories'
 * properties before reassigning them. That snapshot is what Undo uses to move each territory back
 * to its previous parent.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.TerritoryDesign.LocalResources;
using ServiceContracts;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.TerritoryDesign
{
    internal class ReassignOperation : Operation
    {
        private TerritoryDesignSolution _activeSolution;
        /// <summary>
        /// Index of the active level, checked in Activate to lie between 1 and the last index of
        /// Levels.
        /// </summary>
        private int _activeLevel = -1;
        private int _selectionLevel = -1;
        private int _selectionLevelID = -1;
        private IReadOnlyList<int> _selectedOIDs;
        private OperationManager _operationManager;
        private bool _hasSelection = false;
        /// <summary>
        /// Filled on the first Do, before the reassignment, and kept on later redos so that it
        /// always holds the parents from before the first change.
        /// </summary>
        private TerritoryProperties[] _tProperties = null;
        private object _destinationTerrID = null;
        private string _operationName;

        public ReassignOperation() { }

        /// <summary>
        /// Reading activate.Result waits for the queued activation to finish before choosing how to
        /// run.
        /// </summary>
        public Task Execute(TerritoryDesignSolution activeSolution, object destinationTerrID, IReadOnlyList<int> selectedOIDs)
        {
            var activate = Activate(activeSolution, destinationTerrID, selectedOIDs);
            if (!activate.Result)
                return Task.CompletedTask;

            if (_operationManager != null)
                return _operationManager.DoAsync(this);
            else
                return DoAsync();
        }

        public override string Name { get { return _operationName; } }
        public override string Category { get { return OperationsRes.TDOperationsCategory; } }
        public override string SubCategory { get { return OperationsRes.TDOperationsSubCategory; } }

        protected override bool Do()
        {
            // Without a selection resolved in Activate, Do fails and DoAsync or RedoAsync throws
            // RecoverableException.
            if (!_hasSelection)
                return false;

            bool success = false;
            // The progress message tells unassigning apart from reassigning, with the same
            // null-or-empty test used for naming.
            Helpers.WrapTDSolutionOperation(Helpers.IsObjectNullOrEmpty(_destinationTerrID) ? CommandButtonsRes.UnassignTerritoryButtonProgressMessage : ModifyTerritoriesViewRes.ReassignTerritoryProgressMessage, false, () =>
            {
                if (_tProperties == null)
                    _tProperties = _activeSolution.GetLevelTerritoryProperties(_selectionLevel, _selectedOIDs);
                _activeSolution.ReassignTerritories(_selectedOIDs, _selectionLevelID, ETDTerritoryLayerType.esriTDTerritoryLevelPrimary, _destinationTerrID);
                success = true;    
                // Only the selection level's layers are refreshed here, while undo refreshes the
                // active level.
                _activeSolution.UpdateMapLayersAsync(_selectionLevel, true).Wait();
            });
            return success;
        }

        protected override Task DoAsync()
        {
            return QueuedTask.Run(() =>
            {
                var successfulRun = Do();
                if (!successfulRun)
                    throw new Operation.RecoverableException();
            });
        }

        protected override Task RedoAsync()
        {
            return QueuedTask.Run(() =>
            {
                var successfulRun = Do();
                if (!successfulRun)
                    throw new Operation.RecoverableException();
            });
        }

        /// <summary>
        /// Stays false until a Do has captured the previous properties.
        /// </summary>
        public override bool CanUndo { get { return _tProperties != null; } }

        private bool Undo()
        {
            if (_tProperties == null)
                return false;

            bool success = false;
            using (ProgressDialog dialog = new ProgressDialog(ModifyTerritoriesViewRes.ReassignTerritoryProgressMessage, false))
            {
                dialog.Show();

                // The permission handler sees every exception (and reports an access error);
                // Helpers.WrapTDSolutionOperation then swallows it, as in Do.
                Helpers.WrapTDSolutionOperation(() =>
                {
                    try
                    {
                        // One reassign call is made per distinct previous parent. For example,
                        // OIDs 5 and 6 under parent A and OID 7 under B produce two calls: [5, 6]
                        // to A and [7] to B.
                        foreach (var upti in _tProperties.DistinctBy(ti => ti.ParentID))
                        {
                            var toReassign = _tProperties.Where(ti => object.Equals(ti.ParentID, upti.ParentID)).ToList().Select(ti => ti.PrimaryOID).ToList();
                            _activeSolution.ReassignTerritories(toReassign, _selectionLevelID, ETDTerritoryLayerType.esriTDTerritoryLevelPrimary, upti.ParentID);
                        }
                        success = true;
                        // success is set before the refresh, so a refresh failure still reports
                        // the undo as done.
                        _activeSolution.UpdateMapLayersAsync(_activeLevel, true).Wait();
                    } catch { throw; }
                });
            }
            return success;
        }

        protected override Task UndoAsync()
        {
            return QueuedTask.Run(() =>
            {
                var successfulRun = Undo();
                if (!successfulRun)
                    throw new Operation.RecoverableException();
            });
        }

        private Task<bool> Activate(TerritoryDesignSolution activeSolution, object destinationTerrID, IReadOnlyList<int> selectedOIDs)
        {
            // Reset first, so that Do stays disabled after a failed or repeated activation.
            _hasSelection = false;
            if (activeSolution == null)
                return Task.FromResult(false);
            _activeSolution = activeSolution;

            _activeLevel = activeSolution.ActiveLevel;
            _selectionLevel = activeSolution.ActiveSelectionLevel;
            // Both indexes must fall inside Levels. An active level index of 0 is rejected as
            // well.
            if (_activeLevel < 1 || _activeLevel >= activeSolution.Levels.Count)
                return Task.FromResult(false);
            if (_selectionLevel < 0 || _selectionLevel >= activeSolution.Levels.Count)
                return Task.FromResult(false);
            _destinationTerrID = destinationTerrID;
            _selectedOIDs = selectedOIDs;
            // The level ID is resolved here, before the queued task, for use in every reassign
            // call.
            _selectionLevelID = _activeSolution.Levels[_selectionLevel];
            int activeLevelID = _activeSolution.Levels[_activeLevel];

            return QueuedTask.Run(() =>
            {
                try
                {
                    if (_selectedOIDs == null)
                        _selectedOIDs = _activeSolution.GetLevelSelectedOIDs(_selectionLevel, ETDTerritoryLayerType.esriTDTerritoryLevelPrimary);

                    _hasSelection = _selectedOIDs?.Count > 0;
                    if (_hasSelection)
                    {
                        var layer = _activeSolution.GetLevelLayer(ETDTerritoryLayerType.esriTDSolutionLayer);
                        _operationManager = layer?.Map?.OperationManager;
                        var activeSolutionName = layer?.Name;
                        if (_operationManager != null)
                        {
                            string operation;
                            string activeLevelName = _activeSolution.GetLevelName(activeLevelID);
                            // One territory gets the single-item format, which has no count;
                            // several get a format that starts with the count.
                            if (_selectedOIDs?.Count == 1)
                            {
                                operation = Helpers.IsObjectNullOrEmpty(_destinationTerrID) ? OperationsRes.Unassign1OperationNameFormat : OperationsRes.Assign1OperationNameFormat;
                                _operationName = string.Format(operation, activeLevelName, activeSolutionName);
                            }
                            else
                            {
                                operation = Helpers.IsObjectNullOrEmpty(_destinationTerrID) ? OperationsRes.UnassignOperationNameFormat : OperationsRes.AssignOperationNameFormat;
                                _operationName = string.Format(operation, _selectedOIDs?.Count, activeLevelName, activeSolutionName);
                            }
                        }
                    }
                }
                catch { }
                return _hasSelection;
            });
        }
    }
}
