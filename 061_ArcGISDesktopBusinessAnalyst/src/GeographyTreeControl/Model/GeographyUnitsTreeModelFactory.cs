/*
 * Chooses between a leaf and an expandable node for a geography unit. It returns a leaf once
 * levelIndex is at or past the branch's level count, and always when the branch is null, because
 * levels is then set equal to levelIndex.
 */
using ServiceContracts;

namespace ArcGIS.Desktop.BusinessAnalyst.GeographyTreeControl.Model
    {
    /// <summary>
    /// Creation function of the  Geography Units Model.
    /// </summary>
    internal static class GeographyUnitsTreeModelFactory
        {
        public static GeographyUnitsModelBase CreateGeographyUnitsModel(IGeographyBranch branch,
                                                                        long levelIndex,
                                                                        GeographyUnit geographyUnit)
            {
            var levels = branch == null ? levelIndex : branch.Levels.Length;
            return levelIndex >= levels ? new GeographyUnitsModelLeaf(geographyUnit) :
                                          new GeographyUnitsModelNode(branch, levelIndex, geographyUnit);
            }
        }
    }
