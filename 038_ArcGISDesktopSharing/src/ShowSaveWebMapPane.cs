/*
 * Opens the sharing pane to save the active map, scene or link chart back to its web item. After
 * sign-in, ApplyAsync resolves the item ID from the map URI. It then checks that the active user
 * can update the item and that the portal is writable, and reads which application last updated
 * the item. If that was not ArcGIS Pro, a dialog decides whether the pane opens as an update or as
 * a new web map. Message boxes and that dialog are skipped in test mode, though the checks still
 * return early.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using System;
using System.Threading.Tasks;
using System.Windows;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Sharing
{
    internal class ShowSaveWebMapPane : Button
    {
        public ShowSaveWebMapPane()
        {
        }

        protected override async void OnClick()
        {
            await ApplyAsync();
        }
        public async Task ApplyAsync()
        {
            SignOn signOn = SharingModule.CoreInternal.GetSignOn();
            if (signOn == null)
                return;
            if (!await signOn.GetIsSignedInAsync())
                await signOn.SignInAsync();
            if (!await signOn.GetIsSignedInAsync())
                return;

            // Nothing happens unless the sharing dock pane view model is found; it supplies the
            // read-only portal flag checked below.
            if (FrameworkApplication.DockPaneManager.Find("esri_sharing_sharingPane") is SharingPaneViewModel vm)
            {
                if (SharingModule.MappingInternal.ActiveMapView == null)
                    return;

                bool isWebScene = SharingModule.MappingInternal.ActiveMapView?.MapViewingMode == ArcGIS.Core.CIM.MapViewingMode.SceneLocal || SharingModule.MappingInternal.ActiveMapView?.MapViewingMode == ArcGIS.Core.CIM.MapViewingMode.SceneGlobal;
                bool isWebLinkChart = SharingModule.MappingInternal.ActiveMapView?.Map.MapType == ArcGIS.Core.CIM.MapType.LinkChart;
                // Link chart is tested before scene when choosing the caption and messages, so a
                // link chart never gets scene wording.
                string paneTitle = isWebLinkChart ? Properties.Resources.SaveWebLinkChartCaption : isWebScene ? Properties.Resources.SaveWebSceneCaption : Properties.Resources.SaveWebMapCaption;

                string itemID = await SharingModule.GetWebItemIDFromURL(SharingModule.MappingInternal.ActiveMapView?.MapURI);
                // Item1 reports whether the user may update the item. When it is false, an Item2
                // of false switches the message to the not-found-in-active-portal text.
                var permission = await SharingModule.CanActiveUserUpdateServiceItem(itemID);
                if (!permission.Item1)
                {
                    if (!FrameworkApplication.TestMode)
                    {
                        string message = isWebLinkChart ? Properties.Resources.UnableSaveWebLinkChart : isWebScene ? Properties.Resources.UnableSaveWebScene : Properties.Resources.UnableSaveWebMap;
                        if (!permission.Item2)
                        {
                            message = isWebLinkChart ? Properties.Resources.CannotFindWebLinkChartItemInActivePortal : isWebScene ? Properties.Resources.CannotFindWebSceneItemInActivePortal :
                                    Properties.Resources.CannotFindItemInActivePortal;
                        }
                        DialogManager.ShowMessageBox(message, paneTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                    return;
                }
                if (vm.IsReadOnlyPortal)
                {
                    if (!FrameworkApplication.TestMode)
                    {
                        DialogManager.ShowMessageBox(Properties.Resources.ReadOnlyPortalTooltip, paneTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                    return;
                }

                // The lookup runs on a thread pool task, not the queued task. A failure yields an
                // empty string, which differs from ArcGIS Pro and therefore leads to the option
                // dialog.
                string app = await System.Threading.Tasks.Task.Run(() =>
                {
                    try
                    {
                        return SharingModule.SharingService.GetItemLastUpdateApp(itemID);
                    }
                    catch (Exception)
                    {
                        return "";
                    }
                });
                // Update stays the default when the item was last saved by ArcGIS Pro (compared
                // case-insensitively) or in test mode.
                bool updateOption = true;
                if (app.ToLower() != "ArcGIS Pro".ToLower() && !FrameworkApplication.TestMode)
                {
                    var vmOption = new SaveWebMapOptionViewModel(true, isWebScene, isWebLinkChart);
                    DialogManager.ShowDialog(vmOption);
                    // Closing or cancelling the dialog, which leaves DialogResult false or null,
                    // abandons the save.
                    if (vmOption.DialogResult != true)
                        return;
                    updateOption = vmOption.SaveOption == SaveWebMapOptions.SaveWebMapOptions_Save;
                }
                await SharingUtilities.OpenSharingPane(updateOption ? SharingType.UpdateWebMap : SharingType.WebMap);
            }
        }
    }
}
