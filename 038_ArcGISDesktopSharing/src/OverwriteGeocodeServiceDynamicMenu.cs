/*
 * Builds the catalog context-menu entry for overwriting a geocode service. OnPopup adds a
 * separator and the overwrite button only when exactly one valid item with TypeID
 * "service_geocoding" and a non-blank physical path is selected, and only when that item's server
 * connection deserializes with an AGS4Admin or AGS4NonAdmin mode. The constructor looks up the
 * core module and the server connection service once, and OnPopup uses both. OnPopup also starts
 * CheckServerSatisfyOverwrite without awaiting it. That check later turns two application states
 * on or off from the server's locator publishing support, so conditions tied to those states can
 * change after the menu has opened.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Sharing.Properties;
using System;
using System.Threading.Tasks;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Sharing
{
  internal class OverwriteGeocodeServiceDynamicMenu : DynamicMenu
  {
    private readonly IInternalCoreModule _coreModule = null;
    private readonly IServerConnectionService _serverConnectionService = null;

    public OverwriteGeocodeServiceDynamicMenu()
    {
      if (_coreModule == null)
        _coreModule = FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule;
      if (_serverConnectionService == null)
        _serverConnectionService = ServiceManager.Find<IServerConnectionService>();
    }

    protected override void OnPopup()
    {
      // The null-conditional gives null when no catalog window is active, and null != 1 is true,
      // so the menu stays empty in that case as well as for zero or several selected items.
      if (Project.GetActiveCatalogWindow()?.SelectionCount != 1)
        return;

      Item item = _coreModule.GetContextMenuProjectItem();
      if (item == null)
        return;

      if (item.IsInvalid)
        return;

      // string.Compare without options is case-sensitive, so a TypeID that differs only in letter
      // case is rejected.
      if (string.IsNullOrWhiteSpace(item.PhysicalPath) ||
        string.Compare(item.TypeID, "service_geocoding") != 0)
        return;

      // don't allow showing the pane if not an appropriate server
      try
      {
        // Any exception from the connection lookup or the XML deserialization lands in the catch,
        // which leaves the menu empty instead of showing an error.
        string conn = _serverConnectionService.GetCIMServerConnection(item.PhysicalPath);
        var cimProjectServerConnection= XmlUtil.DeserializeXML<ArcGIS.Core.CIM.CIMProjectServerConnection>(conn);
        if (cimProjectServerConnection == null ||
          (cimProjectServerConnection.ConnectionMode != ArcGIS.Core.CIM.ConnectionMode.AGS4NonAdmin &&
          cimProjectServerConnection.ConnectionMode != ArcGIS.Core.CIM.ConnectionMode.AGS4Admin))
          return;
      }
      catch
      {
        return;
      }

      // The check runs alongside the menu, and the states it sets are applied whenever the server
      // answers, which may be after the button is already shown.
      CheckServerSatisfyOverwrite(item.PhysicalPath); // no await... we don't need it to happen before completing this method

      AddSeparator();
      AddReference("esri_sharing_OverwriteGeocodeService");
    }

    /// <summary>
    /// Asks for locator publishing support at the item's path and maps the answer onto two
    /// framework states; an exception from the call is treated like an empty answer.
    /// </summary>
    private async Task CheckServerSatisfyOverwrite(string targetServer)
    {
      // it could be empty if the targeted server does not support locator publishing
      string serverSupport = string.Empty;
      try
      {
        serverSupport = await SharingModule.GetLocatorPublishingServerSupportAsync(targetServer);
      }
      catch
      {
        // leave empty
      }
      // The match ignores case. The empty default and every other value turn both states off,
      // which clears a positive result left over from an earlier item.
      if (string.Compare(serverSupport, "LOC_PUBLISHING_EAGLE", true) == 0)
      {
        FrameworkApplication.State.Activate("esri_publish_serverSatisfyOverwriteGeocoding");
        FrameworkApplication.State.Activate("esri_publish_serverSatisfyGeocoding_eagle");
      }
      else
      {
        FrameworkApplication.State.Deactivate("esri_publish_serverSatisfyOverwriteGeocoding");
        FrameworkApplication.State.Deactivate("esri_publish_serverSatisfyGeocoding_eagle");
      }
    }
  }
}
