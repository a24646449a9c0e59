using System.Collections.Generic;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.TerritoryDesign.LocalResources;
using ServiceContracts;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.TerritoryDesign
{
    /// <summary>
    /// Locks or unlocks territories, their centers or their parent territories. There is no
    /// history name for it among the operation resources, so it runs directly and is not undone.
    /// </summary>
    internal class SetLockStateToTerritoriesOperation
    {
        public SetLockStateToTerritoriesOperation() { }

        /// <summary>
        /// A null OID list means the current selection of territories at the level is used; a
        /// level below zero means the solution's active level.
        /// </summary>
        public Task Execute(TerritoryDesignSolution activeSolution, IReadOnlyList<int> territoryOIDs, int level, bool applyToCenter, bool applyToParent, bool locked)
        {
            if (activeSolution == null)
                return Task.CompletedTask;
            if (level < 0)
                level = activeSolution.ActiveLevel;
            if (level < 0 || level >= activeSolution.Levels.Count)
                return Task.CompletedTask;
            int levelID = activeSolution.Levels[level];

            return QueuedTask.Run(() =>
            {
                var oids = territoryOIDs ?? activeSolution.GetLevelSelectedOIDs(level, ETDTerritoryLayerType.esriTDTerritoryLevelPrimary);
                if (!(oids?.Count > 0))
                    return;

                Helpers.WrapTDSolutionOperation(CommandButtonsRes.SetLockButtonProgressMessage, false, () =>
                {
                    if (applyToParent)
                        activeSolution.SetLockToParentTerritory(oids, levelID, ETDTerritoryLayerType.esriTDTerritoryLevelPrimary, applyToCenter, locked);
                    else
                        activeSolution.SetLockToTerritoryWithOIDs(oids, levelID, ETDTerritoryLayerType.esriTDTerritoryLevelPrimary, applyToCenter, locked);
                    activeSolution.UpdateLayer();
                });
            });
        }
    }
}
