/*
 * Renames one territory on a level as an undoable operation. Activate stores the level ID,
 * territory ID and both names, then looks up the map's operation manager and the operation name;
 * Execute waits for it and then runs. Do applies whichever name is in _doTerrName. DoAsync and
 * RedoAsync set that to the new name, and Undo sets it to the original one. _renamed records
 * whether the new name is currently applied, and it controls both CanUndo and whether Undo does
 * anything.
 */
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
    internal class RenameTerritoryOperation : Operation
    {
        private TerritoryDesignSolution _activeSolution;
        /// <summary>
        /// Stays -1 when Activate exits early, so Do returns false and DoAsync throws
        /// RecoverableException.
        /// </summary>
        private int _activeLevelID = -1;
        private OperationManager _operationManager;
        private object _TerrID;
        /// <summary>
        /// Name applied by the next Do call, switched between the new and the original name by the
        /// callers.
        /// </summary>
        private string _doTerrName;
        private string _origTerrName;
        private string _newTerrName;
        private bool _renamed = false;
        private string _operationName;

        public RenameTerritoryOperation() { }

        public Task Execute(TerritoryDesignSolution activeSolution, int activeLevel, object terrID, string originalName, string newName)
        {
            // The activation result is not checked. The operation always runs, and an invalid
            // level is caught in Do.
            Activate(activeSolution, activeLevel, terrID, originalName, newName).Wait();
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
            if (_activeLevelID < 0)
                return false;

            bool success = false;
            Helpers.WrapTDSolutionOperation(ModifyTerritoriesViewRes.RenameTerritoryProgressMessage, false, () =>
            {
                // success is set right after the rename, so a failing layer refresh still counts
                // as renamed.
                _activeSolution.RenameTerritory(_TerrID, _activeLevelID, _doTerrName);
                success = true;    
                _activeSolution.UpdateLayer();
            });
            return success;
        }

        protected override Task DoAsync()
        {
            return QueuedTask.Run(() =>
            {
                _doTerrName = _newTerrName;
                // A failed Do leaves _renamed false, which also disables undo.
                _renamed = Do();
                if (!_renamed)
                    throw new Operation.RecoverableException();
            });
        }

        protected override Task RedoAsync()
        {
            return QueuedTask.Run(() =>
            {
                _doTerrName = _newTerrName;
                _renamed = Do();
                if (!_renamed)
                    throw new Operation.RecoverableException();
            });
        }

        /// <summary>
        /// True only after a successful Do or Redo and before a successful Undo.
        /// </summary>
        public override bool CanUndo { get { return _renamed; } }

        private bool Undo()
        {
            if (!_renamed)
                return false;

            _doTerrName = _origTerrName;
            // Undo reuses Do with the original name. After success _renamed goes false, so a
            // second Undo returns false until the next redo.
            if (Do())
            {
                _renamed = false;
                return true;
            }
            else return false;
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

        private Task Activate(TerritoryDesignSolution activeSolution, int activeLevel, object terrID, string originalName, string newName)
        {
            if (activeSolution == null)
                return Task.CompletedTask;
            _activeSolution = activeSolution;
            // activeLevel is an index into Levels, turned into the level ID that RenameTerritory
            // expects.
            if (activeLevel < 0 || activeLevel >= _activeSolution.Levels.Count)
                return Task.CompletedTask;

            _activeLevelID = _activeSolution.Levels[activeLevel];
            _TerrID = terrID;
            _origTerrName = originalName;
            _newTerrName = newName;

            return QueuedTask.Run(() =>
            {
                try
                {
                    var layer = _activeSolution.GetLevelLayer(ETDTerritoryLayerType.esriTDSolutionLayer);
                    _operationManager = layer?.Map?.OperationManager;
                    var activeSolutionName = layer?.Name;
                    if (_operationManager != null)
                    {
                        // The operation name is built only when an operation manager exists, from
                        // the solution layer name and the old and new names.
                        _operationName = string.Format(OperationsRes.RenameTerritoryOperationNameFormat, activeSolutionName, _origTerrName, _newTerrName);
                    }
                }
                catch { }
                return Task.CompletedTask;
            });
        }
    }
}
