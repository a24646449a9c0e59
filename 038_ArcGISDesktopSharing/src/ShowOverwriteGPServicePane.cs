/*
 * Button that opens the pane for overwriting a geoprocessing service on a standalone server
 * connection picked from the catalog context menu. ApplyAsync first checks that the context item
 * has a physical path and that its server connection deserializes with an admin or non-admin mode.
 * It then asks the sharing service for the server type and shows an error box unless the server is
 * standalone. Next it shows a history dialog. On OK, it passes the first selected entry, the
 * remaining entries, item info copied from the context item and the connection URL to
 * GPSharingHelper.LaunchPaneAsync.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Sharing
{
  internal class ShowOverwriteGPServicePane : Button
  {
    private IInternalCoreModule _coreModule = null;
    private IServerConnectionService _serverConnectionService = null;

    public ShowOverwriteGPServicePane()
    {
      if (_coreModule == null)
        _coreModule = FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule;
     if (_serverConnectionService == null)
        _serverConnectionService = ServiceManager.Find<IServerConnectionService>();
    }
    /// <summary>
    /// The override must be async void, so an exception escaping ApplyAsync is raised on the UI
    /// synchronization context rather than returned to a caller.
    /// </summary>
    protected override async void OnClick()
    {
      await ApplyAsync();
    }
    public async Task ApplyAsync()
    {
      var contextMenuItem = _coreModule.GetContextMenuProjectItem();

      // A missing context item or a blank physical path ends the click silently.
      if (contextMenuItem == null || string.IsNullOrWhiteSpace(contextMenuItem.PhysicalPath))
        return;

      // Don't allow publish to HFS :  BUG-000074504
      CIMProjectServerConnection cimProjectServerConnection;
      // The connection is declared outside the try because its URL is needed when the pane is
      // launched; a deserialization failure or another mode ends the click without a message.
      try
      {
        string conn = _serverConnectionService.GetCIMServerConnection(contextMenuItem.PhysicalPath);

        cimProjectServerConnection = XmlUtil.DeserializeXML<CIMProjectServerConnection>(conn);
        if (cimProjectServerConnection == null ||
          (cimProjectServerConnection.ConnectionMode != ArcGIS.Core.CIM.ConnectionMode.AGS4Admin &&
          cimProjectServerConnection.ConnectionMode != ArcGIS.Core.CIM.ConnectionMode.AGS4NonAdmin))
          return;
      }
      catch
      {
        return;
      }

      // don't enable showing the pane if not standalone server
      eSharingServerType sharingServerType = eSharingServerType.eSharingServerTypeUndefined;
      // The type starts as Undefined and is filled through the ref argument; if the call leaves it
      // unchanged, the error box is shown.
      SharingModule.SharingService.GetSharingServerType(contextMenuItem.PhysicalPath, ref sharingServerType);
      if (sharingServerType != eSharingServerType.eSharingServerTypeStandaloneServer)
      {
        DialogManager.ShowMessageBox(Properties.Resources.StandaloneServerError, Properties.Resources.PublishMapService, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
        return;
      }

      var vm = new GPServiceHistoryItemViewModel();
      vm.Init(true);

      DialogManager.ShowDialog(vm);
      // A null result and a false result (cancel) both end here without opening the pane.
      if (vm.DialogResult.HasValue)
      {
        if (vm.DialogResult.Value == true)
        {
          // IResultInfo2/3 requires more than one service be included in the array for the URL w/portal
          var sItem = vm.SelectedItems.First();
          // First() needs at least one selected entry; Skip(1) yields an empty sequence when
          // exactly one entry is chosen.
          var selectedItems = vm.SelectedItems.Skip(1);

          // This item info describes the service being overwritten, taken from the context item,
          // not from the chosen history entry.
          var itemInfo = new ESRI.ArcGIS.ItemIndex.ItemInfoValue();
          itemInfo.name = contextMenuItem.Name;
          itemInfo.type = contextMenuItem.Type;
          itemInfo.typeID = contextMenuItem.TypeID;
          itemInfo.url = contextMenuItem.Url;
          itemInfo.catalogPath = contextMenuItem.Path;
          itemInfo.physicalPath = contextMenuItem.PhysicalPath;

          await GPSharingHelper.LaunchPaneAsync(Internal.Core.Sharing.SharingType.Geoprocessing, sItem, "", contextMenuItem.PhysicalPath, cimProjectServerConnection.URL, itemInfo, selectedItems);
        }
      }
    }
  }
}
