/*
 * Decides which geoprocessing history entries can be shared as web tools and opens the sharing
 * dock pane for a chosen entry. GetValidHistoryItems filters the project's GPHistory container
 * through ItemCanPublish. ItemCanPublish parses each entry's XML log and rejects entries by
 * status, tool type, toolbox alias and tool name. LaunchPaneAsync either opens the pane fresh or
 * compares the request with the view model already shown and asks before replacing modified work.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.History;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Xml.Linq;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Sharing
{
    static class GPSharingHelper
    {
        /// <summary>
        /// ItemCanPublish always refuses tools from these toolbox aliases. Matching is exact and
        /// case-sensitive, and a null alias never matches.
        /// </summary>
        internal static List<string> _invalidToolboxes = new List<string> { "sfa", "agolservices", "geoanalytics", "gapro", "ra" };

        /// <summary>
        /// Get any items selected in the gphistory pane
        /// </summary>
        /// <returns></returns>
        public static Item[] GetMultiSelectedFromHistory()
        {
            var current = FrameworkApplication.FindModule("esri_core_module") as ArcGIS.Desktop.Internal.Core.IInternalCoreModule;
            var history = current.GetHistory();
            //we're somewhere not in gphistory - just return no selections
            if (history == null || "esri_geoprocessing_history_ctrl" != history.CurrentControlID)
                return new Item[] { };
            var projContainer = ArcGIS.Desktop.Internal.Core.ItemCacheFactory.Current.GetProjectItemContainer("GPHistory");
            // Each selected entry's ID is looked up in the GPHistory container. IDs with no
            // container item give null and are dropped, so the result can be shorter than the
            // selection.
            var items = from it in history.GetSelectedItems() select projContainer[it.ID];
            return items.Where(it => it != null).ToArray();
        }

        /// <summary>
        /// Returns true only when every check passes, in this order: status, log parse, tool type,
        /// server tools, excluded toolboxes, intelligence tools, indoors tools. errorMessage is set
        /// only for the user-facing rejections. It is left unchanged for a null item, an unparsable
        /// log or a missing tool type.
        /// </summary>
        public static bool ItemCanPublish(IHistoryItem item, ref string errorMessage)
        {
            if (item == null)
                return false;
            // Only Succeeded passes, so a run that ended with warnings is rejected here.
            if (item.Status != esriHistoryItemStatus.Succeeded)
            {
                errorMessage = Properties.Resources.GPWebToolHistoryMustBeSucceeded;
                return false;
            }
            var strLog = item.Data?.ToString();
            // XDocument.Parse throws on a null or malformed log; such an entry is rejected without
            // a message.
            XDocument log;
            try { log = XDocument.Parse(strLog); }
            catch { return false; }
            if (log == null)
                return false;
            
            
            string toolType, toolboxAlias;
            bool invalidToolbox;
            // A root with no tool element leaves both values null and invalidToolbox false, so the
            // empty-type check below rejects the entry without a message.
            try
            {
                var tool = log.Root.Element("tool");
                toolType = tool?.Attribute("type")?.Value;
                toolboxAlias = tool?.Attribute("toolboxalias")?.Value;
                invalidToolbox = _invalidToolboxes.Contains(toolboxAlias);
            }
            catch { return false; }
            if (String.IsNullOrEmpty(toolType))
                return false;
            //can't publish server tools as a web tool
            if (toolType == "server")
            {
                errorMessage = Properties.Resources.GPWebToolHistoryCantBeServerTool;
                return false;
            }

            // Tools of the server toolbox are allowed unless they are one of these two service
            // tools.
            if (toolboxAlias == "server")
            {
                if ((item.Name == "UploadServiceDefinition") || (item.Name == "StageService"))
                {
                    errorMessage = ArcGIS.Desktop.Sharing.Properties.Resources.GPWebToolDirectSharingNotSupported;
                    return false;
                }
            }

            //can't publish some tools at all
            if (invalidToolbox)
            {
                errorMessage = Properties.Resources.GPWebToolSharingNotSupported;
                return false;
            }

            // These four intelligence tools are refused with the Pro-only message; other
            // intelligence tools fall through to the later checks.
            if (toolboxAlias == "intelligence")
            {
                if ((item.Name == "ClassifyMovementEvents") || (item.Name == "CompareAreas") || (item.Name == "FindCoTravelers") || (item.Name == "FindMeetingLocations"))
                {
                    errorMessage = ArcGIS.Desktop.Sharing.Properties.Resources.GPWebToolProOnlySharingNotSupported;
                    return false;
                }
            }

            // Every indoors tool except UpdateOccupantFeatures is refused. That one passes only
            // when the organization has the Indoors extension, and otherwise sets a message.
            if ((toolboxAlias == "indoors") && (item.Name != "UpdateOccupantFeatures"))
            {
                errorMessage = ArcGIS.Desktop.Sharing.Properties.Resources.GPWebToolProOnlySharingNotSupported;
                return false;
            }

            if ((toolboxAlias == "indoors") && (item.Name == "UpdateOccupantFeatures"))
            {
                bool hasextension = SharingModule.HasIndoorsOrganizationExt;
                if (!hasextension)
                    errorMessage = ArcGIS.Desktop.Sharing.Properties.Resources.GPWebToolRequiresIndoorsOrganizationExtension;
                return hasextension;
            }
            return true;
        }

        /// <summary>
        /// Returns validated (according to ItemCanPublish) GP items.
        /// </summary>
        public static IEnumerable<Item> GetValidHistoryItems()
        {
                // With no current project the result is empty. The Where is deferred, so
                // ItemCanPublish parses every log again each time the result is enumerated.
                var projContainer = Project.Current?.GetProjectItemContainer("GPHistory");
                if (projContainer != null)
                    return projContainer.GetItems().Where(item =>
                    {
                        // A fresh local per item gives ItemCanPublish a ref target; any message it
                        // writes is discarded.
                        var currentu = ArcGIS.Desktop.Sharing.Properties.Resources.GPWebToolSharingNotSupportedTitle;
                        return ItemCanPublish(item as IHistoryItem, ref currentu);
                    });
                return Enumerable.Empty<Item>();
        }

        //Launches the sharing pane, optionally with a parameterization.
        public static async Task LaunchPaneAsync(SharingType sharingType, Item historyItem, string dataPath = "",string targetServer = "", string targetServerUrl = "", ItemInfoValue? overwriteServiceIvv = default, IEnumerable<Item> additionalItems = null)
        {
            if (!(FrameworkApplication.DockPaneManager.Find("esri_sharing_sharingPane") is SharingPaneViewModel sharingDocPane))
                return;

            // Stays null when no prompt is shown, otherwise holds the user's answer. Only false
            // stops the view model swap and the additional items.
            bool? result = default;
            //if we're already open for something else, ask first
            if (!(FrameworkApplication.State.Contains("esri_sharing_sharingDocPaneState")) || (!sharingDocPane.IsVisible && sharingDocPane.DockState == DockPaneState.DockBottom))
            {
                // This fresh-open path runs when the pane state isn't active, or when the pane is
                // hidden while docked at the bottom, and it shows no prompt. OverwriteRTCTask
                // opens the GP service tab and stops if that fails; every other type opens the
                // publishing tab.
                if (sharingType == SharingType.OverwriteRTCTask)
                {
                    if (!SharingModule.OpenGPServiceTab(sharingType))
                        return;
                }
                else
                {
                    await SharingModule.OpenPublishingTabAsync();
                }
                // The pane is reset to no sharing type and the default caption, its state
                // activated, and the history item assigned before SetCurrentViewModel is awaited.
                sharingDocPane.CurrentSharingType = SharingType.None;
                sharingDocPane.Caption = ArcGIS.Desktop.Sharing.Properties.Resources.SharingTitle;
                FrameworkApplication.State.Activate("esri_sharing_sharingDocPaneState");
                sharingDocPane.Activate();
                sharingDocPane.HistoryItem = historyItem;
                // If the view model can't be set up, the history item is cleared and the pane
                // closed. The early return also skips additionalItems.
                if (!(await sharingDocPane.SetCurrentViewModel(sharingType, dataPath, targetServer, targetServerUrl, overwriteServiceIvv)))
                {
                    sharingDocPane.HistoryItem = null;
                    sharingDocPane.CloseDockPane();
                    return;
                }
            }
            else
            {
                //pane already open, check whether need to prompt user before potentially overwriting current activity
                bool confirmWithUser = true;
                // keepCurrent means the request matches what the pane already shows, so nothing is
                // replaced and no prompt appears. Because confirmWithUser starts true, a view
                // model that matches no case below always leads to a prompt.
                bool keepCurrent = false;
                var makeChangeConfirmMessage = string.Empty;

                // keepCurrent needs both the same target server and the same map path; a null
                // current value never equals the requested string.
                if (sharingDocPane.CurrentViewModel is MapServiceViewModel vMapService)
                {
                    confirmWithUser = vMapService.IsModified;
                    makeChangeConfirmMessage = Properties.Resources.ChangeConfirmMapServiceMessage;
                    if (targetServer.Equals(vMapService.TargetServer) && dataPath.Equals(vMapService.MapPath))
                        keepCurrent = true;
                }

                // Each case takes the prompt decision from the view model's IsModified, so
                // unmodified work is replaced without asking, and picks the message for that kind
                // of content. Only the first matching case runs.
                switch (sharingDocPane.CurrentViewModel)
                {

                    case MapPackageViewModel vmap:
                        confirmWithUser = vmap.IsModified;
                        makeChangeConfirmMessage = Properties.Resources.ChangeConfirmPackageMessage;
                        break;
                    case MobileMapPackageViewModel pmap:
                        confirmWithUser = pmap.IsModified;
                        makeChangeConfirmMessage = Properties.Resources.ChangeConfirmPackageMessage;
                        break;
                    case LayerPackageViewModel vlayer:
                        confirmWithUser = vlayer.IsModified;
                        makeChangeConfirmMessage = Properties.Resources.ChangeConfirmPackageMessage;
                        break;
                    case WebMapViewModel vWebMap:
                        confirmWithUser = vWebMap.IsModified;
                        makeChangeConfirmMessage = vWebMap.IsScene ? Properties.Resources.ChangeConfirmWebSceneMessage : Properties.Resources.ChangeConfirmWebMapMessage;
                        break;
                    case WebImageLayerViewModel vWebImageLayer:
                        confirmWithUser = vWebImageLayer.IsModified;
                        makeChangeConfirmMessage = vWebImageLayer.PublishToStandaloneServer ? Properties.Resources.ChangeConfirmImageServiceMessage : Properties.Resources.ChangeConfirmWebLayerMessage;
                        // Only a standalone-server image layer can be kept, and only when both the
                        // server and the raster path match.
                        if (vWebImageLayer.PublishToStandaloneServer)
                            keepCurrent = targetServer.Equals(vWebImageLayer.TargetServer) && dataPath.Equals(vWebImageLayer.RasterDataPath);
                        break;
                    case WebLayerViewModel vWebLayer:
                        confirmWithUser = vWebLayer.IsModified;
                        makeChangeConfirmMessage = Properties.Resources.ChangeConfirmWebLayerMessage;
                        break;
                    case ProjectPackageViewModel vProj:
                        confirmWithUser = vProj.IsModified;
                        makeChangeConfirmMessage = (sharingDocPane.CurrentSharingType == SharingType.ProjectTemplate) ? Properties.Resources.ChangeConfirmTemplateMessage : Properties.Resources.ChangeConfirmPackageMessage;
                        break;
                    case GPPackageViewModel vGP:
                        confirmWithUser = vGP.IsModified;
                        // The same history item is kept for any requested type except GPWebTool.
                        if ((historyItem == vGP.HistoryItem) && (sharingType != SharingType.GPWebTool))
                            keepCurrent = true;
                        makeChangeConfirmMessage = Properties.Resources.ChangeConfirmPackageMessage;
                        break;
                    case GPSharingWebToolViewModel vGPWebTool:
                        confirmWithUser = vGPWebTool.IsModified;
                        // When the current view model is also a GPServiceViewModel, its target
                        // server is compared and the service message is used.
                        var isGPService = (sharingDocPane.CurrentViewModel as GPServiceViewModel != null);
                        var sameHistory = historyItem == vGPWebTool.InitialSharedItem;
                        var sameSharingtype = sharingType == sharingDocPane.CurrentSharingType;
                        // With no overwrite request the right side is null, so this matches only a
                        // view model with no overwrite item ID.
                        var sameOverwrite = vGPWebTool.OverwriteItemItemID == (overwriteServiceIvv?.guid);
						bool tmpsameTarget;
						var tmpcvmaservice = (sharingDocPane.CurrentViewModel as GPServiceViewModel);
						// An empty requested server matches a null or empty current server. A
						// non-empty one needs an exact match, so it never matches when the view
						// model isn't a GPServiceViewModel.
						if (string.IsNullOrEmpty(targetServer))
							tmpsameTarget = string.IsNullOrEmpty(tmpcvmaservice?.TargetServer);
						else
							tmpsameTarget = targetServer.Equals(tmpcvmaservice?.TargetServer);
						if (sameSharingtype && sameHistory && (tmpsameTarget) && sameOverwrite)
                        { 
                            keepCurrent = true;
                        }
                        makeChangeConfirmMessage = isGPService ? Properties.Resources.ChangeConfirmGPServiceMessage : Properties.Resources.ChangeConfirmWebToolMessage;
                        break;
                    case WebStyleViewModel vWebStyle:
                        confirmWithUser = vWebStyle.IsModified;
                        makeChangeConfirmMessage = Properties.Resources.ChangeConfirmWebStyleMessage;
                        break;
                    case TaskItemPackageViewModel vTP:
                        confirmWithUser = vTP.IsModified;
                        makeChangeConfirmMessage = Properties.Resources.ChangeConfirmTaskItemMessage;
                        break;
                    case DeepLearningPackageViewModel dlp:
                        confirmWithUser = dlp.IsModified;
                        makeChangeConfirmMessage = Properties.Resources.ChangeConfirmTaskItemMessage;
                        break;
                    case GeocodeServiceViewModel gsVM:
                        confirmWithUser = gsVM.IsModified;
                        makeChangeConfirmMessage = Properties.Resources.ChangeConfirmGeocodeServiceMessage;
                        break;
                    default:
                        break;
                }

                // Keeps a GP package pane on the same history item when a package is requested
                // again, whatever IsModified says.
                if (sharingDocPane.CurrentViewModel is GPPackageViewModel vGPp)
				{
                    if ((historyItem == vGPp.HistoryItem) && (sharingType == SharingType.GPPackage)) keepCurrent = true;
                }

                // No prompt is shown when the content is kept or unmodified. result then stays
                // null, which the next check treats as consent.
                if (!keepCurrent && confirmWithUser)
                {
                    var res = ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(makeChangeConfirmMessage, ArcGIS.Desktop.Sharing.Properties.Resources.ConfirmChangingTitle, System.Windows.MessageBoxButton.YesNo, MessageBoxImage.Question);
                    result = res == MessageBoxResult.Yes;
                }
                // Clearing CurrentViewModel before assigning the history item and building the new
                // view model follows the fresh-open path. On failure the pane is closed and the
                // method returns.
                if (!keepCurrent && result != false)
                {

                    sharingDocPane.CurrentViewModel = null;
                    sharingDocPane.HistoryItem = historyItem;
                    if (!(await sharingDocPane.SetCurrentViewModel(sharingType, dataPath, targetServer, targetServerUrl, overwriteServiceIvv)))
                    {
                        sharingDocPane.HistoryItem = null;
                        sharingDocPane.CloseDockPane();
                        return;
                    }
                }
            }

            // Extra items go only to a web tool view model, and not after the user answered No. A
            // kept pane also receives them.
            if (additionalItems != null && additionalItems.Any())
            {
                //add user selections, if it makes sense
                if (result != false)
                {
                    if (sharingDocPane.CurrentViewModel is GPSharingWebToolViewModel vm)
                        vm.AddResultOrNonHistory(additionalItems);
                }
            }
            // The pane is activated on every path that reaches here, including when the content
            // was kept or the user declined.
            sharingDocPane.Activate();
        }
    }
}
