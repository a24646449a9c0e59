/*
 * Fills a dynamic context menu for one selected geodatabase item in the active catalog window. It
 * adds the locks button only once the item is known not to be a cloud data warehouse.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog
{
	internal class EGDBItemLocksDynamicMenu : DynamicMenu
	{
		public EGDBItemLocksDynamicMenu()
		{
		}

		protected override async void OnPopup()
		{
			IProjectWindow activeCatalogWindow = Project.GetActiveCatalogWindow();
			// With zero or several items selected the menu stays empty.
			if (activeCatalogWindow == null || activeCatalogWindow.SelectionCount != 1)
			{
				return;
			}

			var gdbItem = GeoDatabaseModule.InternalCoreModule.GetContextMenuProjectItem() as GDBItem;
			if (gdbItem == null)
			{
				return;
			}

			// The flag is nullable, and an unknown value is first looked up from the item's path.
			// Because OnPopup is async void, the button is added only after that lookup finishes.
			if (!gdbItem.IsCloudDataWarehouse.HasValue)
			{
				await gdbItem.SetIsGeoDatabaseConnectionAndIsCloudDataWarehouse(gdbItem.PhysicalPath);
			}
			// A value that is still null after the lookup adds nothing, just like true.
			if (gdbItem.IsCloudDataWarehouse == false)
			{
				AddReference("esri_EGDBItemLocksButton");
			}
		}
	}
}
