/*
 * Models an expandable geography unit whose children are fetched from its branch on demand.
 * Levels[LevelIndex] names the level its children come from, and each child is built by
 * GeographyUnitsTreeModelFactory at LevelIndex + 1, so nesting stops once that index reaches the
 * level count.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.BusinessAnalyst.Common.Tools;
using ServiceContracts;

namespace ArcGIS.Desktop.BusinessAnalyst.GeographyTreeControl.Model
    {
    /// <summary>
    /// Simple type of the GeographyUnitsModelBase containing ID of the node and children nodes
    /// </summary>
    public class GeographyUnitsModelNode : GeographyUnitsModelBase
        {
        #region Constructor
        /// <summary>
        /// Only the unit's ID and name are passed on; this constructor keeps no other field of the
        /// unit.
        /// </summary>
        public GeographyUnitsModelNode(IGeographyBranch branch, long levelIndex, GeographyUnit geographyUnit) : this(branch, levelIndex, geographyUnit.id, geographyUnit.name) { }

        public GeographyUnitsModelNode(IGeographyBranch branch, long levelIndex, string geographyID, string name) : base(geographyID, name)
            {
            Branch = branch;
            LevelIndex = levelIndex;
            GeographyUnitID = geographyID;
            }

        #endregion

        public IGeographyBranch Branch { get; }
        public long LevelIndex { get; }
        public string GeographyUnitID { get; }

        #region Methods

        public bool IsNextLevelEmpty()
            {
            // Levels[LevelIndex] is the child level, not this node's own level, so a zero count
            // under this node's ID means there is nothing to expand.
            string nextLevel = Branch.Levels[LevelIndex];
            return Branch.GetGeographyUnitsLevelCount(nextLevel, GeographyID) == 0;
            }

        public string GetCurrentLevelId()
            {
            return Branch.GetLevelID(Branch.Levels[LevelIndex]);
            }

        public string GetPreviousLevelId()
            {
            // At index 0 there is no earlier level, so the current level's ID is returned instead.
            return Branch.GetLevelID(LevelIndex > 0 ? Branch.Levels[LevelIndex - 1] : Branch.Levels[LevelIndex]);
            }

        public IEnumerable<GeographyUnitsModelBase> GetGeographyUnitsModels()
            {
            if (Branch == null)
                {
                return Enumerable.Empty<GeographyUnitsModelBase>();
                }

            var nextLevel = Branch.Levels[LevelIndex];
            // The count is read when the method is called, but OrderBy defers fetching and sorting
            // the units until the result is enumerated.
            var geographyUnits = Branch.GetGeographyUnitsLevelCount(nextLevel, GeographyID);
            // Example: with three levels, a node at index 1 lists units of Levels[1] and creates
            // nodes at index 2, and their children at index 3 become leaves.
            return EnumerableTools.MakeSequence(geographyUnits, index => Branch.GetGeographyLevelUnitByIndex(nextLevel, GeographyID, index), null)
                                  .OrderBy(s => s.orderingValue)
                                  .Select(geographyUnit => GeographyUnitsTreeModelFactory.CreateGeographyUnitsModel(Branch,
                                                                                                                    LevelIndex + 1,
                                                                                                                    geographyUnit));
            }
        #endregion
        }
    }
