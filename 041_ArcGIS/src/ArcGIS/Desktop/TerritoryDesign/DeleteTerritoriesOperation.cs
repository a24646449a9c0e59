/*
 * Deletes a set of territories on one level of a territory design solution as an undoable
 * operation. Execute first awaits Activate, which picks the level to delete from and the base
 * level just below it in Levels. Activate collects the properties of the territories to delete and
 * records every base-level territory whose parent is one of them. Only when that list is non-empty
 * does the operation run, through the map's operation manager if one was found and otherwise
 * directly. Do deletes the territories by ID and refreshes the layers. Undo recreates them and
 * puts the recorded base territories back under their previous parents with their previous feature
 * errors.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.TerritoryDesign.LocalResources;
using ServiceContracts;

namespace ArcGIS.Desktop.TerritoryDesign
{
    internal partial class DeleteTerritoriesOperation : Operation
    {
        /// <summary>
        /// Set by Activate before any level check, so it stays assigned even when activation
        /// returns false.
        /// </summary>
        private TerritoryDesignSolution _activeSolution;
        /// <summary>
        /// ID of the level whose territories are deleted; in Levels it sits one index above
        /// _baseLevelID.
        /// </summary>
        private int _levelID = -1;
        private int _baseLevelID = -1;
        private OperationManager _operationManager;
        /// <summary>
        /// Territories to delete, read during activation. Null means there is nothing to delete,
        /// and Do, Undo and CanUndo all test for that.
        /// </summary>
        private List<TerritoryProperties> _tProperties = null;
        /// <summary>
        /// One entry for each base-level territory whose parent is being deleted, captured before
        /// the delete so that undo can reattach it.
        /// </summary>
        private List<BaseTerritoryHistory> _baseHistory;
        /// <summary>
        /// Only assigned when an operation manager exists, so a directly run operation has a null
        /// Name.
        /// </summary>
        private string _operationName;

        /// <summary>
        /// Snapshot of one base-level territory's link to its parent and its feature errors at
        /// activation time.
        /// </summary>
        private class BaseTerritoryHistory
        {
            public object ID;
            public int OID;
            public object PrevParentID;
            public string PrevFeatureErrors;
        }

        public DeleteTerritoriesOperation() { }

        /// <summary>
        /// When activation fails or finds no territories, nothing runs and no exception is raised.
        /// </summary>
        public async Task Execute(TerritoryDesignSolution activeSolution, int levelID, int[] terrOIDs, bool deleteParents)
        {
            var activate = Activate(activeSolution, levelID, terrOIDs, deleteParents);
            await activate;
            if (activate.Result)
            {
                if (_operationManager != null)
                    await _operationManager.DoAsync(this);
                else
                    await DoAsync();
            }
        }

        public override string Name { get { return _operationName; } }
        public override string Category { get { return OperationsRes.TDOperationsCategory; } }
        public override string SubCategory { get { return OperationsRes.TDOperationsSubCategory; } }

        /// <summary>
        /// Returns false without touching the solution when activation found nothing, which makes
        /// DoAsync and RedoAsync throw RecoverableException.
        /// </summary>
        protected override bool Do()
        {
            if (_tProperties == null)
                return false;

            bool success = false;
            Helpers.WrapTDSolutionOperation(OperationsRes.DeleteTerritoryButtonProgressMessage, false, () =>
            {
                // Levels holds level IDs, so the deleted level's position is found by matching its
                // ID.
                var activeLevelIndex = _activeSolution.Levels.FindIndex(id => id.Equals(_levelID));
                // Only the IDs are passed to the delete; the full properties stay in _tProperties
                // for undo.
                var toDelete = _tProperties?.Select(tp => tp.ID).ToList();
                _activeSolution.DeleteTerritories(toDelete, _levelID);
                // Index minus one is the base level below the deleted one, whose territories lost
                // their parents. For example, deleting on index 2 refreshes index 1.
                _activeSolution.UpdateMapLayersAsync(activeLevelIndex - 1, true).Wait();
                _activeSolution.UpdateLayer();
                success = true;
            });
            return success;
        }

        protected override Task DoAsync()
        {
            return QueuedTask.Run(() =>
            {
                // Do runs on the queued task thread, as the solution calls inside it require.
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
        /// Undo stays available while the activation list exists, even after a redo.
        /// </summary>
        public override bool CanUndo { get { return _tProperties != null; } }

        /// <summary>
        /// Rebuilds the state captured in Activate and returns false only if the wrapped work did
        /// not reach its end.
        /// </summary>
        private bool RestoreTerritories()
        {
            bool success = false;
            Helpers.WrapTDSolutionOperation(OperationsRes.RestoringTerritoriesProgress, false, () =>
            {
                List<TerritoryProperties> parentInfo = null;
                // The history becomes TerritoryProperties carrying the OID, the ID, the previous
                // parent ID and the feature errors, because RestoreLevelSolution takes its base
                // changes in that form.
                if (_baseHistory?.Count > 0)
                {
                    parentInfo = new List<TerritoryProperties>();
                    parentInfo.Capacity = _baseHistory.Count;
                    foreach (var h in _baseHistory)
                    {
                        parentInfo.Add(new TerritoryProperties
                        {
                            PrimaryOID = h.OID,
                            ID = h.ID,
                            ParentID = h.PrevParentID,
                            FeatureErrors = h.PrevFeatureErrors
                        });
                    }
                }
                List<TerritoryProperties> tpInfo = null;
                tpInfo = _tProperties;

                // The restore is skipped when there is neither history nor deleted territories,
                // yet success is still reported.
                if ((parentInfo?.Count > 0) || (tpInfo?.Count > 0))
                {
                    // The flag masks select which fields of each list are applied. On base
                    // territories the ID, parent ID and feature errors are applied. Deleted
                    // territories are recreated with parent ID, preferred name, feature errors and
                    // error message. No update or delete list is passed.
                    _activeSolution.RestoreLevelSolution(_baseLevelID, _levelID,
                            baseTerrProps: parentInfo, basePropsToSet: (int)(SPParams.TerrID | SPParams.ParID | SPParams.FeatErrors),
                            terrPropsToUpdate: null, terrPropsToUpdateToUse: 0,
                            terrPropsToCreate: tpInfo, terrPropsToCreateToUse: (int)(TPParams.ParID | TPParams.PrefLastName | TPParams.FeatErrors | TPParams.ErrorMsg), terrIDsToDelete: null);
                    _activeSolution.UpdateLayer();
                    // The base level is looked up again by ID, and its map layers are refreshed
                    // only when that ID is still in Levels.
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
            if (_tProperties == null)
                return false;

            return RestoreTerritories();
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

        /// <summary>
        /// Replaces the selected child territories with the distinct parent territories they belong
        /// to on parentLevel, so that deleting parents acts on the parents of the selection.
        /// </summary>
        private void UseParentTProperties(int parentLevel)
        {
            if (_tProperties == null)
                return;

            // Keeps one entry per parent ID. Then the entry whose parent is null or empty is
            // dropped, because an unassigned child has no parent to delete.
            var uniqueParents = _tProperties.DistinctBy(ti => ti.ParentID).ToList();
            var i = uniqueParents.FindIndex(ti => Helpers.IsObjectNullOrEmpty(ti.ParentID));
            if (i >= 0)
                uniqueParents.RemoveAt(i);
            if (uniqueParents.Count > 0)
            {
                // All territories of the parent level are read, and those whose ID matches one of
                // the collected parent IDs are kept.
                var content = _activeSolution.GetLevelTerritoryProperties(parentLevel, null).ToList();
                _tProperties = content.FindAll(ti => uniqueParents.Exists(upti => object.Equals(upti.ParentID, ti.ID)));
            }
            else _tProperties.Clear();
        }

        // If terrOIDs is null, will assume the terrOIDs of the new level's selection
        private Task<bool> Activate(TerritoryDesignSolution activeSolution, int levelID, IReadOnlyList<int> terrOIDs, bool deleteParents)
        {
            // When terrOIDs is null, the selection is read on the level the user acted on.
            _activeSolution = activeSolution;
            if (_activeSolution == null)
                return Task.FromResult(false);

            // For deleteParents, levelID becomes the base and the next index up is deleted.
            // Otherwise levelID is deleted and the index below becomes the base. With Levels [10,
            // 20, 30] and levelID 20, the pairs are base 20 / delete 30 or base 10 / delete 20.
            var levelIndex = _activeSolution.Levels.FindIndex(id => id.Equals(levelID));
            if (deleteParents)
            {
                levelIndex++;
                // The top level has no parent level, so deleteParents fails there.
                if (levelIndex >= _activeSolution.Levels.Count)
                    return Task.FromResult(false);

                _baseLevelID = levelID;
                _levelID = _activeSolution.Levels[levelIndex];
            }
            else
            {
                levelIndex--;
                // The lowest level has no level below it to act as base, so a plain delete fails
                // there. An unknown levelID gives index -1, which fails here or at the index check
                // inside the queued task.
                if (levelIndex < 0)
                    return Task.FromResult(false);

                _baseLevelID = _activeSolution.Levels[levelIndex];
                _levelID = levelID;
            }

            return QueuedTask.Run(() =>
            {
                Helpers.WrapTDSolutionOperation(OperationsRes.DeleteTerritoryButtonProgressMessage, true, () =>
                {
                    // Despite its name, activeLevelIndex is the index of the base level.
                    var activeLevelIndex = _activeSolution.Levels.FindIndex(id => id.Equals(_baseLevelID));
                    var deleteLevelIndex = _activeSolution.Levels.FindIndex(id => id.Equals(_levelID));
                    if (activeLevelIndex < 0 || deleteLevelIndex < 0)
                        return;

                    // The selection is read from the base level when parents are deleted and from
                    // the deleted level otherwise.
                    int levelToTrack = deleteParents ? activeLevelIndex : deleteLevelIndex;
                    if (terrOIDs == null)
                        terrOIDs = _activeSolution.GetLevelSelectedOIDs(levelToTrack, ETDTerritoryLayerType.esriTDTerritoryLevelPrimary);
                    if (terrOIDs?.Count > 0)
                    {
                        if (deleteParents)
                        {
                            _tProperties = _activeSolution.GetLevelTerritoryProperties(activeLevelIndex, terrOIDs)?.ToList();
                            UseParentTProperties(deleteLevelIndex);
                        }
                        else
                        {
                            _tProperties = _activeSolution.GetLevelTerritoryProperties(deleteLevelIndex, terrOIDs)?.ToList();
                        }
                    }

                    // An empty result is normalized to null, so one null check covers "nothing to
                    // delete".
                    if (_tProperties?.Count == 0)
                        _tProperties = null;
                    if (_tProperties != null)
                    {
                        var tProperties = _activeSolution.GetLevelTerritoryProperties(activeLevelIndex, null);
                        _baseHistory = new List<BaseTerritoryHistory>();
                        foreach (var tpBase in tProperties)
                        {
                            // A base territory is recorded only if its current parent is among the
                            // territories being deleted.
                            if (_tProperties.Exists(tp => object.Equals(tp.ID, tpBase.ParentID)))
                            {
                                _baseHistory.Add(new BaseTerritoryHistory
                                {
                                    ID = tpBase.ID,
                                    OID = tpBase.PrimaryOID,
                                    PrevParentID = tpBase.ParentID,
                                    PrevFeatureErrors = tpBase.FeatureErrors
                                });
                            }
                        }

                        var layer = _activeSolution.GetLevelLayer(ETDTerritoryLayerType.esriTDSolutionLayer);
                        // The operation manager comes from the map of the solution layer. Without
                        // one, Execute runs DoAsync directly and the operation is not named.
                        _operationManager = layer?.Map?.OperationManager;
                        var activeSolutionName = layer?.Name;
                        if (_operationManager != null)
                        {
                            string activeLevelName = _activeSolution.GetLevelName(_levelID);
                            // A single territory's name goes into the operation name; otherwise
                            // the count is used.
                            if (_tProperties.Count == 1)
                            {
                                _operationName = string.Format(OperationsRes.DeleteTerritoryOperationNameFormat, OperationsRes.DeleteTerritoryOperationName, _tProperties[0].Name, activeLevelName, activeSolutionName);
                            }
                            else
                            {
                                _operationName = string.Format(OperationsRes.DeleteTerritoriesOperationNameFormat, OperationsRes.DeleteTerritoryOperationName, _tProperties.Count, activeLevelName, activeSolutionName);
                            }
                        }
                    }
                });
                // The result reflects _tProperties even when the wrapped work stopped early.
                return _tProperties != null;
            });
        }
    }
}
