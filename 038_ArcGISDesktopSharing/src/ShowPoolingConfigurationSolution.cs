/*
 * Opens the result map and moves the sharing pane to the Advanced tab of the configuration UI. For
 * a web map outside its config view, it first opens the web layer config for the service item
 * named by the selected analyzer result's service group. It then sets the service config's
 * selected index to 1 and picks the Advanced tab. A web layer view model gets the same two values
 * directly. Every path returns false.
 */
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Sharing
{
    internal class ShowPoolingConfigurationSolution : SolutionBase
    {
        public ShowPoolingConfigurationSolution(AnalyzeResultItems resultItem)
                : base(resultItem)
        {
            SolutionName = Properties.Resources.SetInstanceType;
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
            if (webMapVM != null) //WebMap
            {
                if (!webMapVM.ShowConfig)
                {
                    if (webMapVM.DockPaneVM != null &&
                        webMapVM.DockPaneVM.AnalyzerResultsVM != null &&
                        webMapVM.DockPaneVM.AnalyzerResultsVM.SelectedResult != null)
                    {
                        var serviceName = webMapVM.DockPaneVM.AnalyzerResultsVM.SelectedResult.ResultItem.strServiceGroup;
                        // Null when no service item's Name equals the group, and it is passed on
                        // unchanged.
                        var serviceItem = webMapVM.ServiceItemsVM.FirstOrDefault(x => x.Name == serviceName);
                        await webMapVM.ShowWebLayerConfigForServiceItem(serviceItem);
                    }
                }
                // Checked after the optional await, so it sees the config view requested above.
                if (webMapVM.ServiceConfigVM == null)
                    return false;
                webMapVM.ServiceConfigVM.SelectedIndex = 1;
                webMapVM.ServiceConfigVM.WebLayerConfigTabIndex = (int)WebLayerConfigTab.Advanced;
            }
            else
            {
                // When the pane holds neither view model type, nothing is changed.
                var wfsVM = pane.CurrentViewModel as WebLayerViewModel;
                if (wfsVM != null)
                {
                    wfsVM.SelectedIndex = 1;
                    wfsVM.WebLayerConfigTabIndex = (int)WebLayerConfigTab.Advanced;
                }
            }
            return false;
        }

    }
}
