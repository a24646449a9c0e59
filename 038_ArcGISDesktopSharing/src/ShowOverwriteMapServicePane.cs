/*
 * Button that overwrites a map service on a standalone server with a map from the current project.
 * ApplyAsync requires a context item with a physical path and a connection that deserializes in
 * admin or non-admin mode, and either failure ends the click silently. A non-standalone server
 * type gets an error box. It then lets the user browse project maps. For exactly one selected map,
 * it opens the map service overwrite pane with the map's path, the service's physical path, the
 * connection URL and item info copied from the context item.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Sharing;
using ArcGIS.Desktop.Sharing.Properties;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Sharing
{
  internal class ShowOverwriteMapServicePane : Button
  {
    private IInternalCoreModule _coreModule = null;
    private IServerConnectionService _serverConnectionService = null;

    public ShowOverwriteMapServicePane()
    {
      if (_coreModule == null)
        _coreModule = FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule;
      if (_serverConnectionService == null)
        _serverConnectionService = ServiceManager.Find<IServerConnectionService>();
    }

    /// <summary>
    /// The override must be async void, so exceptions from ApplyAsync surface on the UI context
    /// rather than to a caller.
    /// </summary>
    protected override async void OnClick()
    {
      await ApplyAsync();
    }
    public async Task ApplyAsync()
    {
      var contextMenuItem = _coreModule.GetContextMenuProjectItem();

      if (contextMenuItem == null || string.IsNullOrWhiteSpace(contextMenuItem.PhysicalPath))
        return;

      // Don't allow publish to HFS :  BUG-000074504
      CIMProjectServerConnection cimProjectServerConnection;
      try
      {
        // Any exception from reading or deserializing the connection is swallowed by the catch and
        // ends the click.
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
      // The server type starts as Undefined and is set through the ref argument; anything other
      // than standalone shows the error box and stops.
      SharingModule.SharingService.GetSharingServerType(contextMenuItem.PhysicalPath, ref sharingServerType);
      if (sharingServerType != eSharingServerType.eSharingServerTypeStandaloneServer)
      {
        DialogManager.ShowMessageBox(Properties.Resources.StandaloneServerError, Properties.Resources.PublishMapService, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
        return;
      }

      var be = new BrowseEnvironment("")
      {
        FilterName = "esri_browseDialogFilters_maps_project",
        Title = Properties.Resources.SelectMapTitle
      };

      var res = BrowseDialog.ShowDialog(be);
      // Continues only on OK with exactly one selected item; a null result, a cancel, or zero or
      // several items stop here.
      if (!res.HasValue || !res.Value || be.SelectedItems == null || be.SelectedItems.Count() != 1)
        return;

      // The as cast yields null for a selected item that is not a map project item, which ends the
      // click instead of throwing.
      var selectedItem = be.SelectedItems.ElementAt(0) as MapProjectItem;
      if (selectedItem == null)
        return;

      // These fields describe the service being overwritten, all copied from the catalog context
      // item.
      var itemInfo = new ESRI.ArcGIS.ItemIndex.ItemInfoValue();
      itemInfo.name = contextMenuItem.Name;
      itemInfo.type = contextMenuItem.Type;
      itemInfo.typeID = contextMenuItem.TypeID;
      itemInfo.url = contextMenuItem.Url;
      itemInfo.catalogPath = contextMenuItem.Path;
      itemInfo.physicalPath = contextMenuItem.PhysicalPath;

      // The map's project path is the source. The context item's physical path and the connection
      // URL identify the service that gets replaced.
      await SharingUtilities.OpenSharingPane(ArcGIS.Desktop.Internal.Core.Sharing.SharingType.MapServerService_OverwriteService, selectedItem.Path, contextMenuItem.PhysicalPath,
                cimProjectServerConnection.URL, itemInfo, "", "", false);
}
  }
}
