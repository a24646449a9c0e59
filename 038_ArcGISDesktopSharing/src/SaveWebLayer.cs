/*
 * Opens the sharing pane in save web layer mode for a layer already published to the portal. The
 * click ensures sign-in and finds the URI of the first selected layer, or else of the first member
 * of the selected data source. It then asks the sharing service, on the QueuedTask thread, for the
 * item ID published from that data in the current project. The pane opens only when an ID is found
 * and the active user may update that item. Otherwise an error box explains why, unless the
 * application runs in test mode.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Mapping;
using System;
using System.Linq;
using System.Threading.Tasks;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Sharing
{
    internal class SaveWebLayer : Button
    {
        public SaveWebLayer() : base() { }
        protected async override void OnClick() => await this.ApplyAsync();

        public async Task ApplyAsync()
        {
            var signOn = SharingModule.CoreInternal.GetSignOn();
            if (signOn == null)
                return;

            if (!await signOn.GetIsSignedInAsync(""))
                await signOn.SignInAsync((IntPtr)0, "");

            if (!await signOn.GetIsSignedInAsync(""))
                return;

            var linkedFileURL = string.Empty;
            // Selected layers take precedence over a selected data source; with several layers
            // selected, only the first one is used.
            if (SharingModule.MappingInternal.ActiveTOC.SelectedLayers.Count > 0)
                linkedFileURL = SharingModule.MappingInternal.ActiveTOC.SelectedLayers[0].URI;
            else if (SharingModule.MappingInternal?.ActiveTOC?.SelectedDataSource != null)
            {
                var member = SharingModule.MappingInternal.ActiveTOC.SelectedDataSource?.GetMembers().ElementAt(0);
                linkedFileURL = member?.URI;
            }

            if (string.IsNullOrEmpty(linkedFileURL))
                return;

            var id = await QueuedTask.Run(() =>
            {
                try
                {
                    // Any exception from the lookup becomes an empty ID, so it leads to the same
                    // not-found message as a lookup with no match.
                    return SharingModule.SharingService.GetServiceItemIDFromData(Project.Current.GetID(), linkedFileURL);
                }
                catch (Exception)
                {
                    return "";
                }

            });

            if (string.IsNullOrEmpty(id))
            {
                if (FrameworkApplication.TestMode == false)
                    DialogManager.ShowMessageBox(Properties.Resources.CannotFindWebLayerInActivePortal, Properties.Resources.SaveWebLayerCaption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return;
            }

            var canUpdate = await SharingModule.CanActiveUserUpdateServiceItem(id);
            if (!canUpdate.Item1)
            {
                if (FrameworkApplication.TestMode == false)
                {
                    var msg = Properties.Resources.UnableSaveWebLayer;
                    // When Item2 is false, the not-found message replaces the generic save failure
                    // message.
                    if (!canUpdate.Item2)
                        msg = Properties.Resources.CannotFindWebLayerInActivePortal;
                    DialogManager.ShowMessageBox(msg, Properties.Resources.SaveWebLayerCaption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }

                return;
            }


            await SharingUtilities.OpenSharingPane(Internal.Core.Sharing.SharingType.SaveWebLayer);
        }
    }
}
