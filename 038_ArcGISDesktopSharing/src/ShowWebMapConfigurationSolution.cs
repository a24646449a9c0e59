/*
 * Opens the result map, then takes the sharing pane's web map view model out of its config view
 * and selects page 0. Every path returns false, including when the view model is changed.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Core;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Sharing
{
    internal class ShowWebMapConfigurationSolution : SolutionBase
    {
        public ShowWebMapConfigurationSolution(AnalyzeResultItems resultItem)
                : base(resultItem)
        {
            SolutionName = Properties.Resources.ChangeConfiguration;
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
            var pane = ArcGIS.Desktop.Framework.FrameworkApplication.DockPaneManager.Find("esri_sharing_sharingPane") as SharingPaneViewModel;
            if (pane == null)
            {
                return false;
            }

            var webMapVM = pane.CurrentViewModel as WebMapViewModel;
            if (webMapVM != null)
            {
                // ShowConfig is written only when it is true. Either way it ends false before the
                // index is set.
                if (webMapVM.ShowConfig)
                {
                    webMapVM.ShowConfig = false;
                }
                webMapVM.SelectedIndex = 0;
            }
            return false;
        }
    }
}
