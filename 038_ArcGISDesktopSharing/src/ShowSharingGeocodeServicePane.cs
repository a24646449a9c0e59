/*
 * A button on a server connection's context menu that publishes a local locator as a geocode
 * service on a standalone server. ApplyAsync reads the right-clicked item's connection file and
 * deserializes its CIM server connection. It accepts only the AGS project and standalone modes,
 * then requires the sharing service to report a standalone server type.
 * CheckServerSatisfyGeocodingAsync writes the server's locator publishing support into application
 * state, and ApplyAsync reads that state straight back to decide whether to go on. Last, the user
 * picks one locator, and its path goes to the sharing pane with the connection file path and
 * server URL.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Sharing.Properties;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using System.Windows;
using System.IO;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Sharing
{
    internal class ShowSharingGeocodeServicePane : Button
    {
        #region fields
        private IInternalCoreModule _coreModule = null;
        IServerConnectionService _serverConnectionService = null;
        #endregion

        #region constructor

        /// <summary>
        /// Both services are looked up once per button instance, and ApplyAsync assumes both were
        /// found.
        /// </summary>
        public ShowSharingGeocodeServicePane()
        {
            if (_coreModule == null)
                _coreModule =
                  FrameworkApplication.FindModule("esri_core_module")
                  as IInternalCoreModule;

            if (_serverConnectionService == null)
                _serverConnectionService = ServiceManager.Find<IServerConnectionService>();

        }

        #endregion

        protected override async void OnClick()
        {
            await ApplyAsync();
        }

        /// <summary>
        /// Apply method.
        /// </summary>
        public async Task ApplyAsync()
        {
            var projectItem = _coreModule.GetContextMenuProjectItem();
            // Ends the click when nothing was right-clicked or the item has no physical file to
            // read.
            if (projectItem == null || string.IsNullOrWhiteSpace(projectItem.PhysicalPath))
                return;

            CIMProjectServerConnection cimServerConnection;

            // Any exception while reading or deserializing the connection ends the click with no
            // message. A null connection or any other connection mode shows the standalone-server
            // error.
            try
            {
                var cim = _serverConnectionService.GetCIMServerConnection(projectItem.PhysicalPath);
                cimServerConnection = XmlUtil.DeserializeXML<CIMProjectServerConnection>(cim, false);
                if (cimServerConnection == null || (cimServerConnection.ConnectionMode != ConnectionMode.AGSProjectServer &&
                                                   cimServerConnection.ConnectionMode != ConnectionMode.StandaloneServer))
                {
                    DialogManager.ShowMessageBox(Resources.StandaloneServerError, Resources.PublishMapService,
                        MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
            }
            catch
            {
                return;
            }

            eSharingServerType serverType = eSharingServerType.eSharingServerTypeUndefined;
            // The type comes back through the ref argument. If the call leaves it unset it stays
            // Undefined, which also fails the standalone check.
            SharingModule.SharingService.GetSharingServerType(projectItem.PhysicalPath, ref serverType);
            if (serverType != eSharingServerType.eSharingServerTypeStandaloneServer)
            {
                DialogManager.ShowMessageBox(Resources.StandaloneServerError, Resources.PublishMapService,
                    MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // The support check must finish before the Contains test, because the test reads the
            // state the check has just set.
            await CheckServerSatisfyGeocodingAsync(projectItem.PhysicalPath);
            if (!FrameworkApplication.State.Contains("esri_publish_serverSatisfyGeocoding"))
            {
                DialogManager.ShowMessageBox(Resources.ShareLocatorNotSupported, Resources.PublishLocatorCaption,
                    MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            BrowseEnvironment env = new BrowseEnvironment("");
            var filterName = "esri_browseDialogFilters_locators_local_and_project_noserver";
            env.FilterName = filterName;
            env.Title = Resources.SelectLocatorTitle;

            var success = BrowseDialog.ShowDialog(env);
            // Continues only with a confirmed dialog and exactly one selected item. Zero or
            // several selections end the click silently.
            if (!success.HasValue || !success.Value ||
                env.SelectedItems == null || env.SelectedItems.Count() != 1)
                return;

            // The single selection may be a locator connection project item or a locator file.
            // Each is tried by cast, and any other item type ends the click.
            var item = env.SelectedItems.ElementAt(0) as LocatorsConnectionProjectItem;

            var itemLoc = env.SelectedItems.ElementAt(0)
                  as LocatorFileItem;
            string path = string.Empty;
            if (item != null)
                path = item.Path;
            else if (itemLoc != null)
                path = itemLoc.Path;
            else 
                return;

            // Passes the locator path, the connection file path and the URL from the deserialized
            // server connection.
            await SharingUtilities.OpenSharingPane(SharingType.SharingItem_GeocodeService,
                path, projectItem.PhysicalPath, cimServerConnection.URL);
        }

        /// <summary>
        /// Maps the support string to two states, compared without regard to case.
        /// LOC_PUBLISHING_EAGLE activates both, and LOC_PUBLISHING activates only the general one
        /// and deactivates the eagle one. Anything else deactivates both, including the empty
        /// string left when the query throws. For example, "loc_publishing" turns on only
        /// esri_publish_serverSatisfyGeocoding.
        /// </summary>
        private async Task CheckServerSatisfyGeocodingAsync(string targetServer)
        {
            string serverSupport = string.Empty;

            try
            {
                serverSupport = await SharingModule.GetLocatorPublishingServerSupportAsync(targetServer);
            }
            catch
            { }

            if (string.Compare(serverSupport, "LOC_PUBLISHING_EAGLE", true) == 0)
            {
                FrameworkApplication.State.Activate("esri_publish_serverSatisfyGeocoding");
                FrameworkApplication.State.Activate("esri_publish_serverSatisfyGeocoding_eagle");
            }
            else if (string.Compare(serverSupport, "LOC_PUBLISHING", true) == 0)
            {
                FrameworkApplication.State.Activate("esri_publish_serverSatisfyGeocoding");
                FrameworkApplication.State.Deactivate("esri_publish_serverSatisfyGeocoding_eagle");
            }
            else
            {
                FrameworkApplication.State.Deactivate("esri_publish_serverSatisfyGeocoding");
                FrameworkApplication.State.Deactivate("esri_publish_serverSatisfyGeocoding_eagle");
            }
        }
    }
}
