/*
 * Adds a separator and the map service overwrite button to the catalog context menu. This needs
 * exactly one selected item with a non-blank physical path whose server connection deserializes
 * with an AGS4Admin or AGS4NonAdmin mode. The item must also be valid and have TypeID
 * "service_map".
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Sharing
{
  internal class OverwriteMapServiceDynamicMenu : DynamicMenu
  {
    private IInternalCoreModule _coreModule = null;
    private IServerConnectionService _serverConnectionService = null;

    public OverwriteMapServiceDynamicMenu()
    {
      if (_coreModule == null)
        _coreModule = FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule;
      if (_serverConnectionService == null)
        _serverConnectionService = ServiceManager.Find<IServerConnectionService>();
    }

    protected override void OnPopup()
    {
      // A null catalog window gives null, which is not 1, so the menu stays empty.
      if (Project.GetActiveCatalogWindow()?.SelectionCount != 1)
        return;

      ArcGIS.Desktop.Core.Item item = _coreModule.GetContextMenuProjectItem();
      if (item == null || string.IsNullOrWhiteSpace(item.PhysicalPath))
        return;

      // don't allow showing the pane if not an appropriate server
      try
      {
        // Blank connection text, a null deserialization result, another connection mode or any
        // thrown exception all end the popup with no entries.
        if (_serverConnectionService == null)
          return;
        string conn = _serverConnectionService.GetCIMServerConnection(item.PhysicalPath);
        if (string.IsNullOrWhiteSpace(conn))
          return;

        CIMProjectServerConnection cimProjectServerConnection = XmlUtil.DeserializeXML<CIMProjectServerConnection>(conn);
        if (cimProjectServerConnection == null ||
          (cimProjectServerConnection.ConnectionMode != ArcGIS.Core.CIM.ConnectionMode.AGS4Admin &&
          cimProjectServerConnection.ConnectionMode != ArcGIS.Core.CIM.ConnectionMode.AGS4NonAdmin))
          return;
      }
      catch
      {
        return;
      }

      // The TypeID must match "service_map" exactly, including case; an invalid item gets no entry
      // even after passing the server check.
      if (!item.IsInvalid && item.TypeID == "service_map")
      {
        AddSeparator();
        AddReference("esri_sharing_OverwriteMapService");
      }
    }
  }
}
