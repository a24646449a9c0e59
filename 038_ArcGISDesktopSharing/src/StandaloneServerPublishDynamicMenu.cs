using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Sharing
{
  /// <summary>
  /// Adds the standalone-server publish button to the menu of a single selected server connection;
  /// admin and non-admin get different buttons.
  /// </summary>
  internal class StandaloneServerPublishDynamicMenu : DynamicMenu
  {
    private IInternalCoreModule _coreModule = null;

    public StandaloneServerPublishDynamicMenu()
    {
      if (_coreModule == null)
        _coreModule = FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule;
    }

    protected override void OnPopup()
    {
      // A missing catalog window yields null, which is not 1, so it also returns.
      if (Project.GetActiveCatalogWindow()?.SelectionCount != 1)
        return;

      ServerConnectionProjectItem item = _coreModule.GetContextMenuProjectItem() as ServerConnectionProjectItem;
      if (item == null)
        return;

      // do not allow publishing to HFS:  BUG-000074504
      if (!item.IsInvalid && item.ServerConnection?.ConnectionMode == ArcGIS.Core.CIM.ConnectionMode.AGS4Admin)
      {
        AddSeparator();
        // copy the normal publish but show the admin pane (like toolbox managed sd item)
        AddReference("esri_sharing_SharingToStandaloneServerGroupBtnAdmin");
        // Returns so an admin connection never also gets the non-admin entry.
        return;
      }

      // do not allow publishing to HFS:  BUG-000074504
      if (!item.IsInvalid && item.ServerConnection?.ConnectionMode == ArcGIS.Core.CIM.ConnectionMode.AGS4NonAdmin)
      {
        AddSeparator();
        AddReference("esri_sharing_SharingToStandaloneServerGroupBtnNonAdmin");
      }
    }
  }
}
