/*
 * Opens the sharing pane for a hosted map image layer after a series of checks, each of which
 * stops either silently or with an error message box. A sign-on must exist and be signed in, with
 * one sign-in prompt if needed. The sign-on must report a portal at version 7.3 or later. The
 * service behind the first selected layer or data source must be owned by the active portal user.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.Framework;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Sharing
{
    internal class ShowHostedMapImageLayerPane : Button
    {
        public ShowHostedMapImageLayerPane()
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
            // Sign-in is attempted only once. If it fails or is cancelled, the next check returns
            // without a message.
            if (!await signOn.GetIsSignedInAsync())
                await signOn.SignInAsync();
            if (!await signOn.GetIsSignedInAsync())
                return;
            if (!await signOn.IsPortalAsync())
            {
                DialogManager.ShowMessageBox(Properties.Resources.HostedMSUnsupportOnline, Properties.Resources.ErrorTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            // Version comparison is numeric per component, so 10.8 passes and 7.2 is rejected.
            if (await signOn.GetPortalVersionAsync() < new Version("7.3"))
            {
                DialogManager.ShowMessageBox(Properties.Resources.HostedMSUnsupportOldPortal, Properties.Resources.ErrorTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            string path = string.Empty;
            // Selected layers take precedence over a selected data source. For a data source, only
            // its first member's URI is used.
            if (SharingModule.MappingInternal?.ActiveTOC?.SelectedLayers?.Count > 0)
                path = SharingModule.MappingInternal.ActiveTOC.SelectedLayers[0].URI;
            else if (SharingModule.MappingInternal?.ActiveTOC?.SelectedDataSource != null)
                path = SharingModule.MappingInternal.ActiveTOC.SelectedDataSource?.GetMembers()?.ElementAt(0)?.URI;

            if (string.IsNullOrEmpty(path))
                return;

            // The ownership lookup runs on the queued task. Any exception counts as not owned and
            // shows the same message.
            if (!await QueuedTask.Run(() =>
            {
                try
                {
                    string serviceItemID = SharingModule.SharingService.GetServiceItemIDFromData(Project.Current.GetID(), path);
                    return SharingModule.SharingService.IsServiceOwnedByActivePortalUser(serviceItemID);
                }
                catch (Exception)
                {
                    return false;
                }
            }))
            {
                DialogManager.ShowMessageBox(Properties.Resources.HostedMSUnsupportOwnPortal, Properties.Resources.ErrorTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            await SharingUtilities.OpenSharingPane(SharingType.HostedMapImageLayer);
        }
    }
}
