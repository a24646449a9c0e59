using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.TerritoryDesign
{
    internal partial class DeleteTerritoriesOperation
    {
        /// <summary>
        /// The territory list's form of the call: the chosen territories themselves are deleted (not
        /// their parents); bPreview false asks for the deletion itself.
        /// </summary>
        public Task Execute(TerritoryDesignSolution activeSolution, int levelID, IReadOnlyList<int> terrOIDs, bool bPreview)
        {
            return Execute(activeSolution, levelID, terrOIDs.ToArray(), deleteParents: false);
        }
    }
}
