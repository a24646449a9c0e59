using System.Linq;

namespace ArcGIS.Desktop.TerritoryDesign
{
    public partial class TerritoryDesignSolution
    {
        /// <summary>The territories of the level (an index into Levels) as the reassign pane lists them; null when the level has none.</summary>
        internal TerritoryInfo[] GetLevelTerritoryInfos(int level)
        {
            return GetLevelTerritoryProperties(level)?.Select(p => new TerritoryInfo
            {
                Name = p.Name,
                ID = p.ID,
                ParentID = p.ParentID,
                PrimaryOID = p.PrimaryOID,
                TerritoryLockedStates = p.TerritoryLockedStates,
                ValidationErrors = p.ValidationErrors,
                FeatureErrors = p.FeatureErrors
            }).ToArray();
        }
    }
}
