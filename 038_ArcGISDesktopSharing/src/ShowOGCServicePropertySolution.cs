/*
 * Works out from the third type ID which OGC service (WFS, WMS or WCS) the issue concerns, and
 * opens that service's properties in the sharing pane. The constructor sets both the display name
 * and _itemType. RunSolution opens the result map and branches on the pane's view model. For a web
 * map it opens the service config and selects index 1. For a web layer it runs the matching
 * show-properties command when that command can execute, then selects index 1 and the Properties
 * tab. Every path returns false.
 */
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Sharing
{
    internal class ShowOGCServicePropertySolution : SolutionBase
    {
        /// <summary>
        /// Keeps the enum's default value when the constructor matches none of the three server
        /// names.
        /// </summary>
        private WebLayerItemType _itemType;
        public ShowOGCServicePropertySolution(AnalyzeResultItems resultItem)
                : base(resultItem)
        {
            // With fewer than three objects, the name falls back to the WFS text and _itemType is
            // not assigned. With three or more objects and an unmatched name, SolutionName stays
            // null.
            if (resultItem.ResultItem.objectInfo.numObjects >= 3)
            {
                // Exact, case-sensitive string comparison, so a differently cased name matches no
                // branch.
                if (resultItem.ResultItem.objectInfo.typeIDs[2] == "WFSServer")
                {
                    SolutionName = Properties.Resources.ShowWFSPropertySolution;
                    _itemType = WebLayerItemType.WebLayerItemTypeWFS;
                }
                else if (resultItem.ResultItem.objectInfo.typeIDs[2] == "WMSServer")
                {
                    SolutionName = Properties.Resources.ShowWMSPropertySolution;
                    _itemType = WebLayerItemType.WebLayerItemTypeWMS;
                }
                else if (resultItem.ResultItem.objectInfo.typeIDs[2] == "WCSServer")
                {
                    SolutionName = Properties.Resources.ShowWCSPropertySolution;
                    _itemType = WebLayerItemType.WebLayerItemTypeWCS;
                }
            }
            else
            {
                SolutionName = Properties.Resources.ShowWFSPropertySolution;
            }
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
                // Read after the optional await so it sees the config opened above.
                if (webMapVM.ServiceConfigVM == null)
                    return false;
                webMapVM.ServiceConfigVM.SelectedIndex = 1;
            }
            else
            {
                var wfsVM = pane.CurrentViewModel as WebLayerViewModel;
                if (wfsVM == null)
                {
                    return false;
                }
                
                // Only the command for the stored item type is tried, and only if its CanExecute
                // accepts that type. When none runs, the index and tab below are still set.
                if (_itemType == WebLayerItemType.WebLayerItemTypeWFS &&
                wfsVM.ShowWFSPropertiesCmd.CanExecute(_itemType))
                {
                    wfsVM.ShowWFSPropertiesCmd.Execute(WebLayerItemType.WebLayerItemTypeWFS);
                }
                else if(_itemType == WebLayerItemType.WebLayerItemTypeWMS &&
                wfsVM.ShowWMSPropertiesCmd.CanExecute(_itemType))
                {
                    wfsVM.ShowWMSPropertiesCmd.Execute(WebLayerItemType.WebLayerItemTypeWMS);
                }
                else if (_itemType == WebLayerItemType.WebLayerItemTypeWCS &&
                wfsVM.ShowWCSPropertiesCmd.CanExecute(_itemType))
                {
                    wfsVM.ShowWCSPropertiesCmd.Execute(WebLayerItemType.WebLayerItemTypeWCS);
                }
                // These run whether or not a command executed.
                wfsVM.SelectedIndex = 1;
                wfsVM.WebLayerConfigTabIndex = (int)WebLayerConfigTab.Properties;
            }
            return false;
        }

    }
}
