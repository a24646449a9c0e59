/*
 * Fills a dynamic context menu for one selected geodatabase item in the active catalog window. It
 * adds the table-type export menu and the load data and geocode table buttons, but only when the
 * item is known not to be a cloud data warehouse.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog
{
	internal class EGDBItemTableTypeExportLoadGeocodeItemDynamicMenu : DynamicMenu
	{
		public EGDBItemTableTypeExportLoadGeocodeItemDynamicMenu()
		{
		}

		protected override async void OnPopup()
		{
			IProjectWindow activeCatalogWindow = Project.GetActiveCatalogWindow();
			if (activeCatalogWindow == null || activeCatalogWindow.SelectionCount != 1)
			{
				return;
			}

			var gdbItem = GeoDatabaseModule.InternalCoreModule.GetContextMenuProjectItem() as GDBItem;
			if (gdbItem == null)
			{
				return;
			}

			// An unknown flag is first resolved from the item's path; the items are added only
			// after that await completes.
			if (!gdbItem.IsCloudDataWarehouse.HasValue)
			{
				await gdbItem.SetIsGeoDatabaseConnectionAndIsCloudDataWarehouse(gdbItem.PhysicalPath);
			}
			if (gdbItem.IsCloudDataWarehouse == false)
			{
				// Separators put the export submenu in its own group, apart from the load and
				// geocode buttons that follow.
				AddSeparator();
				AddReference("FileGDBAndEGDBItemTableTypeExportItemMenu");
				AddSeparator();
				AddReference("esri_GDBFeatureClassAndTableLoadDataButton");
				AddReference("esri_mapping_generalGeocodeTableButton");
			}
		}
	}
}
