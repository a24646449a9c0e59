/*
 * A button on a server connection's context menu that publishes a project map as a map service on
 * a standalone server. ApplyAsync checks the right-clicked connection in the same order as
 * ShowSharingServicePaneButtonBase: a readable CIM connection in AGS project or standalone mode,
 * then a standalone server type from the sharing service. It then asks the user to pick exactly
 * one project map. The map service sharing pane opens with the map path, the connection file path
 * and the server URL.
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
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Sharing
{
    internal class ShowSharingMapServicePane : Button
    {
        #region fields
        private IInternalCoreModule _coreModule = null;
        IServerConnectionService _serverConnectionService = null;
        #endregion

        #region constructor

        /// <summary>
        /// The module and connection service are looked up once per instance, and ApplyAsync
        /// assumes both were found.
        /// </summary>
        public ShowSharingMapServicePane()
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
            var serverItem = _coreModule.GetContextMenuProjectItem();
            // The right-clicked item is the server connection, and a blank physical path leaves no
            // connection file to read.
            if (serverItem == null || string.IsNullOrWhiteSpace(serverItem.PhysicalPath))
                return;

            CIMProjectServerConnection cimServerConnection;
            // An exception while reading or parsing the connection ends the click silently. A null
            // result or any other connection mode shows the error message instead.
            try
            {
                string sv = _serverConnectionService.GetCIMServerConnection(serverItem.PhysicalPath);
                cimServerConnection = XmlUtil.DeserializeXML<CIMProjectServerConnection>(sv, false);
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
            // The sharing service must also report a standalone server even after the CIM mode
            // check has passed. A value the call leaves unset stays Undefined and fails.
            SharingModule.SharingService.GetSharingServerType(serverItem.PhysicalPath, ref serverType);
            if (serverType != eSharingServerType.eSharingServerTypeStandaloneServer)
            {
                DialogManager.ShowMessageBox(Resources.StandaloneServerError, Resources.PublishMapService,
                    MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            BrowseEnvironment env = new BrowseEnvironment("");
            var filterName = "esri_browseDialogFilters_maps_project";
            env.FilterName = filterName;
            env.Title = Resources.SelectMapTitle;

            var success = BrowseDialog.ShowDialog(env);
            // Only a confirmed dialog with exactly one selected item continues.
            if (!success.HasValue || !success.Value ||
                env.SelectedItems == null || env.SelectedItems.Count() != 1)
                return;

            // A selection that is not a MapProjectItem ends the click.
            var item = env.SelectedItems.ElementAt(0) as MapProjectItem;
            if (item == null)
                return;

            // Passes the map path, the connection file path and the URL from the deserialized
            // server connection.
            await SharingUtilities.OpenSharingPane(SharingType.SharingItem_MapServiceWeb,
                item.Path, serverItem.PhysicalPath, cimServerConnection.URL);
        }
    }
}
