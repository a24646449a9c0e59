/*
 * Creates a territory at a chosen level of the active Territory Design solution as an undoable
 * operation, built from the territories selected one level below. Execute first calls Activate,
 * which finds the base level and the map's operation manager off the UI thread, and then runs Do
 * either through that manager or directly. Do records what the selected base territories looked
 * like, creates the territory, and compares the created level's properties before and after to
 * find new and changed territories. RestoreTerritories uses those saved lists to undo by restoring
 * originals, and to redo by reapplying the new values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.TerritoryDesign.LocalResources;
using ServiceContracts;

namespace ArcGIS.Desktop.TerritoryDesign
{
    class CreateTerritoryOperation : Operation
    {
        /// <summary>
        /// Set by Activate; every later step reads levels and territories through this solution.
        /// </summary>
        private TerritoryDesignSolution _activeSolution;
        private string _name;
        /// <summary>
        /// Both level IDs stay -1 until Activate succeeds; the base level is the entry just before
        /// the created level in the solution's Levels list.
        /// </summary>
        private int _levelID = -1;
        private int _baseLevelID = -1; 
        /// <summary>
        /// Null when the solution layer has no map or operation manager; then the operation runs
        /// once and is not placed on an undo stack.
        /// </summary>
        private OperationManager _operationManager;
        /// <summary>
        /// Filled by Do: territories that exist at the created level after creation but not before,
        /// then the changed ones with their new values and their values from before.
        /// </summary>
        private List<TerritoryProperties> _createdTProperties;
        private List<TerritoryProperties> _changedTPropertiesOriginal;
        private List<TerritoryProperties> _changedTProperties;
        /// <summary>
        /// Snapshot of each selected base territory before creation, used to put back or reapply
        /// its parent and feature errors.
        /// </summary>
        private List<BaseTerritoryHistory> _baseHistory;
        private string _operationName;

        public CreateTerritoryOperation()
            : base()
        {
        }

        public async Task Execute(TerritoryDesignSolution activeSolution, int levelID, string name)
        {
            // If Activate returns false, for example with no solution or when the first level is
            // targeted, nothing is created and nothing is registered.
            var result = await Activate(activeSolution, levelID, name);
            if (result)
            {
                // Going through the operation manager puts the operation on the map's undo stack;
                // calling DoAsync directly only performs it.
                if (null == _operationManager)
                    await this.DoAsync();
                else
                    await _operationManager.DoAsync(this);
            }
        }

        /// <summary>
        /// Built in Activate, and only when an operation manager was found.
        /// </summary>
        public override string Name => _operationName;
        public override string Category => OperationsRes.TDOperationsCategory;
        public override string SubCategory => OperationsRes.TDOperationsSubCategory;

        // ID of newly created territory
        public object CreatedTerritoryID => _createdTProperties?.ElementAt(0).ID;

        // Overriden funtions from Operation class
        protected override bool Do()
        {
            // Stays false unless the wrapped action reaches the assignment after the creation
            // calls, because WrapTDSolutionOperation swallows exceptions; any throw before that
            // point leads to the failure message.
            bool success = false; ;

            Helpers.WrapTDSolutionOperation(OperationsRes.CreateTerritoryProgressMessage, false, () =>
            {
                int baseLevelIndex = _activeSolution.Levels.FindIndex(id => id.Equals(_baseLevelID));
                int createdLevelIndex = _activeSolution.Levels.FindIndex(id => id.Equals(_levelID));
                // A missing base or created level skips all work, and Do reports failure.
                if (baseLevelIndex >= 0 && createdLevelIndex >= 0)
                {
                    var selectedOIDs = _activeSolution.GetLevelSelectedOIDs(baseLevelIndex, ETDTerritoryLayerType.esriTDTerritoryLevelPrimary);
                    // With an empty selection _baseHistory is not rebuilt, and CreateTerritory
                    // still receives the selection as returned.
                    if (selectedOIDs != null && selectedOIDs.Count > 0)
                    {
                        TerritoryProperties[] selecterProp = _activeSolution.GetLevelTerritoryProperties(baseLevelIndex, selectedOIDs);
                        _baseHistory = new List<BaseTerritoryHistory>();
                        foreach (var tprop in selecterProp)
                        {
                            _baseHistory.Add(new BaseTerritoryHistory { ID = tprop.ID, OID = tprop.PrimaryOID, PrevParentID = tprop.ParentID, PrevFeatureErrors = tprop.FeatureErrors });
                        }
                    }
                    // Snapshot of the created level keyed by territory ID, taken before creation
                    // so the later loop can tell new territories from changed ones.
                    var oldPropDict = _activeSolution.GetLevelTerritoryProperties(createdLevelIndex).ToDictionary(tp => tp.ID);
                    // An empty name is passed as null.
                    _activeSolution.CreateTerritory(selectedOIDs, _baseLevelID, ETDTerritoryLayerType.esriTDTerritoryLevelPrimary, String.IsNullOrEmpty(_name) ? null : _name);
                    _activeSolution.UpdateMapLayersAsync(baseLevelIndex, true).Wait();
                    _activeSolution.UpdateLayer(); 
                    success = true;
                    TerritoryProperties[] tDesignProperties = _activeSolution.GetLevelTerritoryProperties(createdLevelIndex);
                    _createdTProperties = new List<TerritoryProperties>();
                    _changedTProperties = new List<TerritoryProperties>();
                    _changedTPropertiesOriginal = new List<TerritoryProperties>();
                    // Example: before IDs {A, B}, after {A, B, C} with B's properties changed; C
                    // goes to the created list, B's new values go to the changed list and its old
                    // values to the originals.
                    foreach (var tdProperties in tDesignProperties)
                    {
                        TerritoryProperties oldTerritoryProperties;
                        if (oldPropDict.TryGetValue(tdProperties.ID, out oldTerritoryProperties))
                        {
                            if (!TerritoryDesignServiceOperations.IsEqualProperties(tdProperties, oldTerritoryProperties))
                            {
                                _changedTPropertiesOriginal.Add(oldTerritoryProperties);
                                _changedTProperties.Add(tdProperties);
                            }
                        }
                        else
                            _createdTProperties.Add(tdProperties);
                    }
                    // Null lists, not empty ones, mark that no existing territory changed;
                    // RestoreTerritories then has no updates to apply.
                    if (_changedTProperties.Count == 0)
                    {
                        _changedTProperties = null;
                        _changedTPropertiesOriginal = null;
                    }
                }
            });

            if (!success)
            {
                System.Windows.MessageBox.Show(OperationsRes.CreateTerritoriesFailMessage, "Territory Design");
            }
            return success;
        }

        // since we are using QueuedTask.Run function will run in MCT
        protected override Task DoAsync()
        {
            // Do runs on the queued thread, and a false result is turned into a
            // RecoverableException so the failure reaches the awaiting caller and the operation
            // manager.
            return QueuedTask.Run(() =>
            {
                if (!Do())
                    throw new RecoverableException();
            });
        }

        protected override Task RedoAsync()
        {
            return QueuedTask.Run(() =>
            {
                // Redo replays the recorded results instead of calling CreateTerritory again.
                if (!RestoreTerritories(false))
                    throw new RecoverableException();
            });
        }

        // Since we are supporting undo/redo this function is neccessary
        public override bool CanUndo => (_createdTProperties != null);

        // We need to remove boundaries that were created
        // This  function will also restore parent ID and feature errors field back to original value
        private bool RestoreTerritories(bool toOriginal)
        {
            bool success = false;
            // As in Do, success stays false if the wrapped action throws, since the wrapper
            // swallows the exception.
            Helpers.WrapTDSolutionOperation(OperationsRes.RestoringTerritoriesProgress, false, () =>
            {
                List<TerritoryProperties> changedOIDsNewValues = null;
                if (_baseHistory?.Count > 0)
                {
                    changedOIDsNewValues = new List<TerritoryProperties>();
                    changedOIDsNewValues.Capacity = _baseHistory.Count;
                    foreach (var baseID in _baseHistory)
                    {
                        // Undo gives each base territory back its previous parent and feature
                        // errors; redo points it at the created territory with feature errors
                        // cleared.
                        if (toOriginal)
                            changedOIDsNewValues.Add(new TerritoryProperties { PrimaryOID = baseID.OID, ID = baseID.ID, ParentID = baseID.PrevParentID, FeatureErrors = baseID.PrevFeatureErrors });
                        else
                            changedOIDsNewValues.Add(new TerritoryProperties { PrimaryOID = baseID.OID, ID = baseID.ID, ParentID = CreatedTerritoryID, FeatureErrors = null });
                    }
                }

                List<TerritoryProperties> inserts = null;
                List<object> deleteIDs = null;
                List<TerritoryProperties> updates = null;
                // Undo deletes the created territories by ID and writes back the original values
                // of the changed ones; redo inserts the created territories again and reapplies
                // their changed values.
                if (toOriginal)
                {
                    deleteIDs = _createdTProperties?.Select(tp => tp.ID).ToList();
                    updates = _changedTPropertiesOriginal;
                }
                else
                {
                    inserts = _createdTProperties;
                    updates = _changedTProperties;
                }
                // no need to check feature errors because it is designed to accept null values and update appropriately or do nothing
                if (changedOIDsNewValues?.Count > 0 || updates?.Count > 0 || inserts?.Count > 0 || deleteIDs?.Count > 0)
                {
                    _activeSolution.RestoreLevelSolution(_baseLevelID, _levelID, changedOIDsNewValues, 65540, updates, 34448, inserts, -20545, deleteIDs);
                    _activeSolution.UpdateLayer();
                    var baseLevelIndex = _activeSolution.Levels.FindIndex(id => id.Equals(_baseLevelID));
                    if (baseLevelIndex >= 0)
                        _activeSolution.UpdateMapLayersAsync(baseLevelIndex, true).Wait();
                }
                success = true;
            });

            return success;
        }

        private bool Undo()
        {
            // Nothing was recorded, so there is nothing to take back.
            if (_createdTProperties == null)
                return false;
            return RestoreTerritories(true);
        }

        protected override Task UndoAsync()
        {
            return QueuedTask.Run(() =>
            {
                if (!Undo())
                    throw new RecoverableException();
            });
        }

        private Task<bool> Activate(TerritoryDesignSolution activeSolution, int levelID, string name)
        {
            _activeSolution = activeSolution;
            // No active solution
            if (_activeSolution == null)
                return Task.FromResult(false);

            // First level can not be operated upon.
            var levelIndex = _activeSolution.Levels.FindIndex(id => id.Equals(levelID));
            // Example: with Levels [10, 20, 30] and levelID 30 the index 2 becomes 1, so the base
            // level is 20. levelID 10 gives -1, and an ID not in the list gives -2; both are
            // rejected.
            levelIndex--;
            if (levelIndex < 0) // No previous level that the new territoreis follows
                return Task.FromResult(false);

            _baseLevelID = _activeSolution.Levels[levelIndex];
            _levelID = levelID;
            _name = name;

            // The layer and operation manager lookups run on the queued thread; the task always
            // ends true once this point is reached.
            return QueuedTask.Run(() =>
            {
                Helpers.WrapTDSolutionOperation(OperationsRes.CreateTerritoryProgressMessage, true, () =>
                {
                    var solutionLayer = _activeSolution.GetLevelLayer(ETDTerritoryLayerType.esriTDSolutionLayer);
                    _operationManager = solutionLayer?.Map?.OperationManager;
                    var activeSolutionName = solutionLayer?.Name;

                    if (_operationManager != null)
                    {
                        var levelName = _activeSolution.GetLevelName(_levelID);
                        // Without a territory name the operation name shows only the level and
                        // solution names.
                        if (String.IsNullOrEmpty(_name))
                            _operationName =  string.Format(OperationsRes.CreateTerritoryOperationNameFormat, levelName, activeSolutionName);
                        else
                            _operationName =  string.Format(OperationsRes.CreateNamedTerritoryOperationNameFormat, _name, levelName, activeSolutionName);
                    }
                });
                return true;
            });

        }

        /// <summary>
        /// Holds the fields of a base territory that creation changes, so they can be restored
        /// exactly.
        /// </summary>
        private class BaseTerritoryHistory
        {
            public object ID;
            public int OID;
            public object PrevParentID;
            public string PrevFeatureErrors;
        }
    }
}
