/*
 * Adds the share-as-geocode-service and stage-offline buttons, after a separator, to the catalog
 * context menu. This happens only for a single selected valid item that CanShareLocator accepts.
 * The constructor looks up the core module that supplies the context item.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Sharing
{
  internal class ShareLocatorDynamicMenu : DynamicMenu
  {
    private readonly IInternalCoreModule _coreModule = null;

    public ShareLocatorDynamicMenu()
    {
      if (_coreModule == null)
        _coreModule = FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule;
    }

    protected override void OnPopup()
    {
      // A null catalog window gives null, which is not 1, so nothing is added.
      if (Project.GetActiveCatalogWindow()?.SelectionCount != 1)
        return;

      Item item = _coreModule.GetContextMenuProjectItem();
      if (item == null)
        return;

      if (item.IsInvalid)
        return;

      // don't enable sharing option on these types of locator
      if (!CanShareLocator(item)) 
        return;

      AddSeparator();
      AddReference("esri_sharing_SharingAsGeocodeServiceContextBtn");
      AddReference("esri_sharing_StageLocatorAsOfflineSDGroupBtn");
    }
    /// <summary>
    /// Rejects five locator TypeIDs by exact, case-sensitive comparison. Every other TypeID returns
    /// true, including ones that do not start with "locator_".
    /// </summary>
    private bool CanShareLocator(Item item)
    {
      if (string.Compare(item.TypeID, "locator_xy") == 0 ||
          string.Compare(item.TypeID, "locator_portal") == 0 ||
          string.Compare(item.TypeID, "locator_portal_item") == 0 ||
          string.Compare(item.TypeID, "locator_public_service") == 0 ||
          string.Compare(item.TypeID, "locator_server") == 0)
        return false;

      return true;
    }
  }
}
