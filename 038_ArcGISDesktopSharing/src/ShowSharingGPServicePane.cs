/*
 * Button that publishes geoprocessing history entries as a geoprocessing service to the server
 * connection item the context menu was opened on. ApplyAsync reads the item's server connection
 * and requires Publish or Query mode and a standalone server type, showing an error box if either
 * check fails. It then shows the history selection dialog and opens the GPService pane with the
 * item's path, the connection URL and the chosen history entries.
 */
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core.Sharing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ESRI.ArcGIS.ItemIndex;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Sharing
{
  internal class ShowSharingGPServicePane : Button
  {
    /// <summary>
    /// Resolved once in the constructor and reused on every click.
    /// </summary>
    IInternalCoreModule _coreModule;
    IServerConnectionService _serverConnectionService;
    public ShowSharingGPServicePane()
    {
      if (_coreModule == null)
        _coreModule = FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule;
      if (_serverConnectionService == null)
        _serverConnectionService = ServiceManager.Find<IServerConnectionService>();
    }

    protected override async void OnClick()
    {
      await ApplyAsync();
    }

    public async Task ApplyAsync()
    {
      var item = _coreModule.GetContextMenuProjectItem();
      if (item == null || string.IsNullOrWhiteSpace(item.PhysicalPath))
        return;

      CIMProjectServerConnection serverConnection;
      try
      {
          // GetCIMServerConnection returns the connection as XML, which is deserialized here so
          // its ConnectionMode and URL can be read.
          serverConnection = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXML<CIMProjectServerConnection>(_serverConnectionService.GetCIMServerConnection(item.PhysicalPath), false);
        // Only Publish and Query modes go on. Any other mode, or XML that yields no object, gets
        // the standalone-server error box.
        if (serverConnection == null || (serverConnection.ConnectionMode != ConnectionMode.Publish && serverConnection.ConnectionMode != ConnectionMode.Query))
        {
          DialogManager.ShowMessageBox(Sharing.Properties.Resources.StandaloneServerError,
            Sharing.Properties.Resources.PublishGPServiceCaption,
            System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
          return ;
        }
      }
      catch
      {
        // Any exception while reading the connection ends the command silently, with no message
        // shown.
        return;
      }

      // Check SeverPlatform type.
      // Only Stand alone server is supported.
      eSharingServerType serverType = eSharingServerType.eSharingServerTypeUndefined;
      // The service writes the server type through the ref argument. It starts as undefined, so a
      // value that is never set fails the check below.
      SharingModule.SharingService.GetSharingServerType(item.PhysicalPath, ref serverType);
      if (serverType != eSharingServerType.eSharingServerTypeStandaloneServer)
      {
        DialogManager.ShowMessageBox(Sharing.Properties.Resources.StandaloneServerError,
          Sharing.Properties.Resources.PublishMapService,
          System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
        return;
      }

      //Create geoprocessing history item pane
      var context = new GPServiceHistoryItemViewModel();
      context.Init();
      DialogManager.ShowDialog(context);
      if (context.DialogResult.HasValue)
      {
        if (context.DialogResult.GetValueOrDefault())
        {
          var items = context.SelectedItems;
          var historyItem = items.First();

          // call to GPSharingHelper
          var additionals = items.Skip(1);
          // The clicked item's physical path and the deserialized connection URL identify the
          // target server; no overwrite service is passed.
          await GPSharingHelper.LaunchPaneAsync(ArcGIS.Desktop.Internal.Core.Sharing.SharingType.GPService, historyItem, "", item.PhysicalPath, serverConnection.URL,
            null,
            additionals);
        }
      }      
    }
  }
}
