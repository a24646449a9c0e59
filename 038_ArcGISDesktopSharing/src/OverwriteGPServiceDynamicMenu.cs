using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Sharing
{
  /// <summary>
  /// Context menu that adds the overwrite command only for a single valid geoprocessing service
  /// under an admin or publisher (AGS4Admin or AGS4NonAdmin) server connection.
  /// </summary>
  internal class OverwriteGPServiceDynamicMenu: DynamicMenu
  {
    IInternalCoreModule _coreModule;
    IServerConnectionService _serverConnectionService;

    public OverwriteGPServiceDynamicMenu()
    {
      if (_coreModule == null)
        _coreModule = FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule;
      if (_serverConnectionService == null)
        _serverConnectionService = ServiceManager.Find<IServerConnectionService>();
    }

    protected override void OnPopup()
    {
      // Check whether it is a right click on the CatalogPane
      if (Project.GetActiveCatalogWindow()?.SelectionCount != 1)
      {
        return;
      }
      var item = _coreModule.GetContextMenuProjectItem();
      if (item == null || string.IsNullOrWhiteSpace(item.PhysicalPath))
        return;

      try
      {
        if (_serverConnectionService == null)
          return;
        string xmlConn = _serverConnectionService.GetCIMServerConnection(item.PhysicalPath);
        // An empty connection string means the item is not a server connection, so nothing is
        // added.
        if (string.IsNullOrWhiteSpace(xmlConn))
          return;                    
        var serverConnection = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXML<CIMProjectServerConnection>(xmlConn, false);
        // Only the two AGS4 modes qualify, the ones that the overwrite command goes on with.
        if (serverConnection == null || (serverConnection.ConnectionMode != ConnectionMode.AGS4Admin && serverConnection.ConnectionMode != ConnectionMode.AGS4NonAdmin))
          return;
      }
      catch
      {
        return;
      }

      if (!item.IsInvalid)
      {
        // The item must be a geoprocessing service; other item types under the connection get no
        // entry.
        if (item.TypeID == "service_geoprocessing")
        {
          AddSeparator();
          AddReference("esri_sharing_OverwriteGPService");
        }
      }
    }
  }
}
