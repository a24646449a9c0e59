/*
 * Opens the result map, then asks the core module to show the geoprocessing history control. Both
 * paths return false, whether or not the history is shown.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Sharing
{
    internal class ShowGPHistoryPaneSolution : SolutionBase
    {
        public ShowGPHistoryPaneSolution(AnalyzeResultItems resultItem)
                : base(resultItem)
        {
            SolutionName = Properties.Resources.ShowGPHistoryPaneSolution;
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

            var module = FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule;
            module.ShowHistory("esri_geoprocessing_history_ctrl");
            return false;
        }
    }
}
