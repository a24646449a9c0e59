using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using System.Windows;
using System.Xml.Serialization;

using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;

using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Catalog
{
	/// <summary>
	/// Cloud data warehouse projects get no new, import or export submenus.
	/// </summary>
	internal class GDBProjectNewImportExportItemDatabaseDynamicMenu : DynamicMenu
	{
		public GDBProjectNewImportExportItemDatabaseDynamicMenu()
			: base()
		{

		}
		protected override void OnPopup()
		{
			var pw = ArcGIS.Desktop.Core.Project.GetActiveCatalogWindow();
			if (pw == null || pw.SelectionCount != 1)
				return;
			var item = GeoDatabaseModule.InternalCoreModule.GetContextMenuProjectItem() as GDBProjectItem;
			if (item == null)
				return;

			// Comparing with false means a null IsCloudDataWarehouse also hides the menus.
			if (item.IsCloudDataWarehouse == false)
			{
				AddSeparator();
				AddReference("GDBProjectNewItemDatabaseMenu");
				AddSeparator();
				AddReference("GDBWorkspaceImportItemMenu");
				AddReference("EGDBProjectItemMenuExportMenu");
			}
		}
	}

	internal class EnableGeodatabaseDynamicMenu : DynamicMenu
	{
		public EnableGeodatabaseDynamicMenu()
			: base()
		{

		}
		protected override void OnPopup()
		{
			var pw = ArcGIS.Desktop.Core.Project.GetActiveCatalogWindow();
			if (pw == null || pw.SelectionCount != 1)
				return;

			var item = GeoDatabaseModule.InternalCoreModule.GetContextMenuProjectItem() as GDBProjectItem;
			if (item == null)
				return;

			// As with the new, import and export menus, a null IsCloudDataWarehouse hides the
			// button.
			if (item.IsCloudDataWarehouse == false)
			{
				AddReference("esri_EnableGeodatabaseButton");
			}
		}
	}

	#region ViewMetadata
	// There is already a ViewMetadataButton in ArcGIS.Desktop.Metadata module. 
	// However the Metadata module is not available in Pro 3.2.
	// This is a temporary solution to enable this button. In the future if Metadata module is not needed, the duplicated implementation can all be removed. 
	public class ViewMetadataButton : Button
	{
		protected override void OnClick()
		{
			var metadataModule = FrameworkApplication.FindModule("esri_metadata_module") as Internal.Core.Metadata.IArcGISMetadata;
			if (metadataModule != null)
			{
				// The metadata view is started without awaiting, so OnClick returns at once.
				Models.Utilities.Util.NonAwaitCall(() => metadataModule.ViewMetadata());
			}
		}

		protected override void OnUpdate()
		{
			var pw = ArcGIS.Desktop.Core.Project.GetActiveCatalogWindow();

			if (pw != null)
			{
				// Disabled while the catalog details panel is open, even if exactly one item is
				// selected.
				if ((pw is ArcGIS.Desktop.Core.ProjectPaneVM) && (pw as ArcGIS.Desktop.Core.ProjectPaneVM).CatalogVM.IsDetailsOpen)
				{
					this.Enabled = false;
				}
				else
				{
					this.Enabled = (pw.SelectionCount == 1);
				}
			}
			else
			{
				//
				// Base on the project item in the framework. most likely it is the same as Metadata module.
				// 
				this.Enabled = GeoDatabaseModule.CanViewModuleMetadata();
			}
		}
	}
    #endregion
}
