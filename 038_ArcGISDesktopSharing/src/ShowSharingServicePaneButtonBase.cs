/*
 * A base for context-menu buttons that share content to the standalone server behind a
 * right-clicked server connection. OnClick runs every check in order. It needs the context item's
 * non-blank physical path and a server connection service. It deserializes the CIM connection and
 * accepts only AGS project or standalone modes, then requires the sharing service to report a
 * standalone server type. Only then does it call OnOpenSharingPaneAsync, where a subclass picks
 * the content and opens the pane.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Sharing.Properties;
using ArcGIS.Core.Internal.CIM;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Sharing
{
    internal abstract class ShowSharingServicePaneButtonBase : Button
    {
        protected override async void OnClick()
        {
            // With the null-conditional operators, a missing core module and a missing context
            // item both give a null path, which ends the click.
            var serverItem = (FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule)?.GetContextMenuProjectItem();
            if (string.IsNullOrWhiteSpace(serverItem?.PhysicalPath))
                return;

            var serverConnectionService = ServiceManager.Find<IServerConnectionService>();
            // A missing connection service ends the click rather than failing later.
            if (serverConnectionService == null)
                return;

            ArcGIS.Core.CIM.CIMProjectServerConnection cimServerConnection;
            // Any exception while reading or parsing the connection ends the click with no
            // message. A null connection or another mode shows the standalone-server error.
            try
            {
                var cim = serverConnectionService.GetCIMServerConnection(serverItem.PhysicalPath);
                cimServerConnection = XmlUtil.DeserializeXML<ArcGIS.Core.CIM.CIMProjectServerConnection>(cim, false);
                if (cimServerConnection == null || (cimServerConnection.ConnectionMode != ArcGIS.Core.CIM.ConnectionMode.AGSProjectServer &&
                                                    cimServerConnection.ConnectionMode != ArcGIS.Core.CIM.ConnectionMode.StandaloneServer))
                {
                    DialogManager.ShowMessageBox(Resources.StandaloneServerError, Resources.PublishMapService,
                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    return;
                }
            }
            catch
            {
                return;
            }

            eSharingServerType serverType = eSharingServerType.eSharingServerTypeUndefined;
            // The server type comes back through the ref argument, and an unset value stays
            // Undefined and fails the check.
            SharingModule.SharingService.GetSharingServerType(serverItem.PhysicalPath, ref serverType);
            if (serverType != eSharingServerType.eSharingServerTypeStandaloneServer)
            {
                DialogManager.ShowMessageBox(Resources.StandaloneServerError, Resources.PublishMapService,
                    System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return;
            }

            // The connection item and the parsed connection are handed on, so subclasses can use
            // its physical path and URL without reading the file again.
            await OnOpenSharingPaneAsync(serverItem, cimServerConnection);
        }

        /// <summary>
        /// Called only after every check above has passed, and OnClick awaits the task it returns.
        /// </summary>
        protected abstract Task OnOpenSharingPaneAsync(Item projectItem, ArcGIS.Core.CIM.CIMProjectServerConnection cimServerConnection);
    }
}
