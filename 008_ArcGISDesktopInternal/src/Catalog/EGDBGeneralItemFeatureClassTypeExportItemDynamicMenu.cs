/*
 * Fills a context menu on popup, adding a separator and the referenced export menu only when
 * exactly one catalog item is selected and it is a GDBItem known not to be a cloud data warehouse.
 */
using ArcGIS.Desktop.Catalog.Geodatabase;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog
{
  class EGDBGeneralItemFeatureClassTypeExportItemDynamicMenu : DynamicMenu
  {
    public EGDBGeneralItemFeatureClassTypeExportItemDynamicMenu(){}

    protected override async void OnPopup()
    {
      var window = ArcGIS.Desktop.Core.Project.GetActiveCatalogWindow();
      if (window == null || window.SelectionCount != 1)
        return;

      var gdbItem = GeoDatabaseModule.InternalCoreModule.GetContextMenuProjectItem() as GDBItem;
      if (gdbItem == null)
        return;

      // The flag is computed on first need; if it is still unset afterwards, nothing is added.
      if (!gdbItem.IsCloudDataWarehouse.HasValue)
        await gdbItem.SetIsGeoDatabaseConnectionAndIsCloudDataWarehouse(gdbItem.PhysicalPath);

      if (gdbItem.IsCloudDataWarehouse == false)
      {
        this.AddSeparator();
        this.AddReference("EGDBGeneralItemFeatureClassTypeExportItemMenu");
      }
    }
  }
}
