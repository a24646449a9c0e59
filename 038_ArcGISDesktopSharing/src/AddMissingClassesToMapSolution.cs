/*
 * Adds missing classes to the active map's view. Each style path in the result's type IDs whose
 * type code marks it as a sharing class type is added to the map. The result map must open first.
 * The solution reports success only when every add it attempts returns at least one URI info.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Sharing
{
    internal class AddMissingClassesToMapSolution : SolutionBase
    {
        public AddMissingClassesToMapSolution(AnalyzeResultItems resultItem)
                : base(resultItem)
        {
            SolutionName = Properties.Resources.AddMissingClassesToMapSolution;
        }


        /// <summary>
        /// Solution to solve the current issue
        /// </summary>
        public override async Task<bool> RunSolution()
        {
            if (!await OpenResultMap())
            {
                return false;
            }

            // Fails when there are no type IDs. The types and typeIDs arrays are read in parallel:
            // the code at index k in types describes the path at index k in typeIDs.
            if (ResultItem.objectInfo.typeIDs.Length <= 0)
            {
                return false;
            }

            var map = SharingModule.MappingInternal.ActiveMapView?.Map;

            int[] typeStyles = ResultItem.objectInfo.types;
            // Starts true and is only ever set to false. One failed add makes the whole solution
            // report failure, but the remaining paths are still tried.
            bool successfullyAdded = true;
            for (int k = 0; k < typeStyles.Length; k++)
            {
                if (typeStyles[k] == (int)SharingStyleObjectTypes.SharingClassType)
                {
                    string stylePath = ResultItem.objectInfo.typeIDs[k];
                    if (string.IsNullOrEmpty(stylePath))
                    {
                        // Empty or null paths are skipped and do not count as failures.
                        continue;
                    }
                    // Each AddURIData call runs inside QueuedTask.Run and is awaited, so paths are
                    // added one at a time in array order.
                    await QueuedTask.Run(() =>
                    {
                        if(map.AddURIData(new string[] { stylePath }).uriInfos.Length == 0)
                        {
                            successfullyAdded = false;
                        }
                    });
                }
            }
            return successfullyAdded;
        }
    }
}
