/*
 * Opens the result map and moves the sharing pane to the Properties tab of the configuration UI.
 * For a web map outside its config view, it first opens the web layer config for the service item
 * named by the selected analyzer result's service group. It then sets the service config's
 * selected index to 1, turns ShowProperties off and picks the Properties tab. For a web layer view
 * model, the same three values are set directly. Every path returns false.
 */
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Sharing
{
    internal class ShowConfigLayerSolution : SolutionBase
    {
        public ShowConfigLayerSolution(AnalyzeResultItems resultItem)
                : base(resultItem)
        {
            SolutionName = Properties.Resources.SetCapabilities;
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
                        // A service group with no matching Name gives null, which is still passed
                        // on.
                        var serviceItem = webMapVM.ServiceItemsVM.FirstOrDefault(x => x.Name == serviceName);
                        await webMapVM.ShowWebLayerConfigForServiceItem(serviceItem);
                    }
                }
                // Read after the optional await, so the check sees whatever ServiceConfigVM holds
                // once the config view has been requested.
                if (webMapVM.ServiceConfigVM == null)
                    return false;
                webMapVM.ServiceConfigVM.SelectedIndex = 1;
                webMapVM.ServiceConfigVM.ShowProperties = false;
                webMapVM.ServiceConfigVM.WebLayerConfigTabIndex = (int)WebLayerConfigTab.Properties;
            }
            else
            {
                // When the pane holds neither view model type, nothing is changed.
                var wfsVM = pane.CurrentViewModel as WebLayerViewModel;
                if (wfsVM != null)
                {
                    wfsVM.SelectedIndex = 1;
                    wfsVM.ShowProperties = false;
                    wfsVM.WebLayerConfigTabIndex = (int)WebLayerConfigTab.Properties;
                }
            }
            return false;
        }
    }
}
