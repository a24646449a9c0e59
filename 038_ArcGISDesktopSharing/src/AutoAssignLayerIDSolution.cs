/*
 * Handles the layer ID issue through the sharing dock pane's current view model. For a web map
 * outside its config view, it finds the service item named by the selected analyzer result's
 * service group and returns the view model's own AutoAssignLayerIDs result. In the config view, or
 * for a web layer view model, it clears AssignLayerTableID and reports success.
 */
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Sharing
{
    internal class AutoAssignLayerIDSolution : SolutionBase
    {
        public AutoAssignLayerIDSolution(AnalyzeResultItems resultItem)
                : base(resultItem)
        {
            SolutionName = Properties.Resources.AutoAssignLayerID;
        }

        /// <summary>
        /// Solution to solve the current issue
        /// </summary>
        public override async Task<bool> RunSolution()
        {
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
                        // FirstOrDefault yields null when no service item's Name equals the group
                        // name, and that null goes to AutoAssignLayerIDs unchanged.
                        var serviceItem = webMapVM.ServiceItemsVM.FirstOrDefault(x => x.Name == serviceName);
                        return await webMapVM.AutoAssignLayerIDs(serviceItem);
                    }
                }
                else if (webMapVM.ServiceConfigVM != null)
                {
                    // Clearing the flag is taken as success with no further check.
                    webMapVM.ServiceConfigVM.AssignLayerTableID = false;
                    return true;
                }
            }
            else
            {
                var wfsVM = pane.CurrentViewModel as WebLayerViewModel;
                if (wfsVM != null)
                {
                    wfsVM.AssignLayerTableID = false;
                    return true;
                }
            }
            // Reached when the pane holds neither view model type, when a web map lacks a selected
            // analyzer result, or when its ServiceConfigVM is null.
            return false;
        }
    }
}
