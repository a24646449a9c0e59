/*
 * Button that overwrites an image service on a standalone server with a raster picked from disk.
 * ApplyAsync runs the same gate as the other overwrite buttons: a context item with a physical
 * path, a connection in admin or non-admin mode, and a standalone server type, with an error box
 * shown only for the last check. It then opens a single-select raster browse dialog. When a
 * non-blank path comes back, it opens the overwrite image service pane with the raster path, the
 * service's physical path, the connection URL and item info copied from the context item.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Sharing;
using ArcGIS.Desktop.Sharing.Properties;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Sharing
{
  internal class ShowOverwriteImageServicePane : Button
  {
    private IInternalCoreModule _coreModule = null;
    private IServerConnectionService _serverConnectionService = null;

    public ShowOverwriteImageServicePane()
    {
      if (_coreModule == null)
        _coreModule = FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule;
      if (_serverConnectionService == null)
        _serverConnectionService = ServiceManager.Find<IServerConnectionService>();
    }

    /// <summary>
    /// The override must be async void, so exceptions from ApplyAsync surface on the UI context and
    /// are not observed by a caller.
    /// </summary>
    protected override async void OnClick()
    {
      await ApplyAsync();
    }
    public async System.Threading.Tasks.Task ApplyAsync()
    {
      var contextMenuItem = _coreModule.GetContextMenuProjectItem();
      if (contextMenuItem == null || string.IsNullOrWhiteSpace(contextMenuItem.PhysicalPath))
        return;

      // Don't allow publish to HFS :  BUG-000074504
      CIMProjectServerConnection cimProjectServerConnection;
      // Any exception from the connection lookup or the XML deserialization ends the click
      // silently, the same as a null result or an unsupported mode.
      try
      {
        string conn = _serverConnectionService.GetCIMServerConnection(contextMenuItem.PhysicalPath);

        cimProjectServerConnection = XmlUtil.DeserializeXML<CIMProjectServerConnection>(conn);
        if (cimProjectServerConnection == null || 
          ( cimProjectServerConnection.ConnectionMode != ArcGIS.Core.CIM.ConnectionMode.AGS4Admin && 
            cimProjectServerConnection.ConnectionMode != ArcGIS.Core.CIM.ConnectionMode.AGS4NonAdmin))
          return;
      }
      catch
      {
        return;
      }

      // don't enable showing the pane if not standalone server
      eSharingServerType sharingServerType = eSharingServerType.eSharingServerTypeUndefined;
      // The server type is filled through the ref argument; if it stays Undefined, the error box
      // below is shown.
      SharingModule.SharingService.GetSharingServerType(contextMenuItem.PhysicalPath, ref sharingServerType);
      if (sharingServerType != eSharingServerType.eSharingServerTypeStandaloneServer)
      {
        // The message title comes from the PublishMapService resource, the same one the map
        // service button uses.
        DialogManager.ShowMessageBox(Properties.Resources.StandaloneServerError, Properties.Resources.PublishMapService, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
        return;
      }

      // browse to get the raster/image file
      var be = new BrowseEnvironment("")
      {
        IsSaveMode = false,
        SaveLocation = true,
        IsMultipleSelect = false,
        FilterName = "esri_browseDialogFilters_rasters",
        Title = Properties.Resources.SelectRasterTitle
      };

      // GetValueOrDefault turns a null result into false, so closing the dialog without a choice
      // ends the click.
      var res = BrowseDialog.ShowDialog(be);
      if (!res.GetValueOrDefault())
        return;

      // A null selection list, an empty list or an item with no path all give null or blank text
      // here and stop the click.
      string path = be.SelectedItems?.FirstOrDefault()?.Path;
      if (string.IsNullOrWhiteSpace(path))
        return;

      // The item info identifies the target service; the raster path is passed separately as the
      // source.
      var itemInfo = new ESRI.ArcGIS.ItemIndex.ItemInfoValue()
      {
        name = contextMenuItem.Name,
        type = contextMenuItem.Type,
        typeID = contextMenuItem.TypeID,
        url = contextMenuItem.Url,
        catalogPath = contextMenuItem.Path,
        physicalPath = contextMenuItem.PhysicalPath
      };

      await SharingUtilities.OpenSharingPane(ArcGIS.Desktop.Internal.Core.Sharing.SharingType.Overwrite_ImageService,
        path, contextMenuItem.PhysicalPath, cimProjectServerConnection.URL, itemInfo, "", "", false);
    }
  }
}
