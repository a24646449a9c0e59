/*
 * Lets the user pick an existing online service or table to overwrite. It returns whether a choice
 * was made, along with item info for the chosen service and its parent folder.
 */
using System;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Windows;
using Newtonsoft.Json.Linq;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ESRI.ArcGIS.ItemIndex;
using System.Linq;

namespace ArcGIS.Desktop.Sharing
{
	#region WebMap Properties
	internal partial class WebLayerViewModel : PackageViewModelBase, IMultiSelectTreeViewModel
	{

		#region Overridden Functions
		internal Tuple<bool, ItemInfoValue, ItemInfoValue> BrowseOverwriteService()
		{
			ItemInfoValue serviceInfo = new ItemInfoValue();
			ItemInfoValue folderInfo = new ItemInfoValue();
			// Without an active sharing session, it returns false with default service and folder
			// info.
			if (SharingModule.GetActiveSharingSession() == null)
				return new Tuple<bool, ItemInfoValue, ItemInfoValue>(false, serviceInfo, folderInfo);

			string browsePath;
			if (_tableOnly)
				browsePath = DockPaneVM.HasAdminRole ? "esri_browseDialogFilters_featureservices_hosted_table_map_image_admin" : "esri_browseDialogFilters_featureservices_hosted_table_map_image";
			else
			{
				// Version compares component by component, so a portal at "3.9" falls below "3.10"
				// and gets the oldest filter. At "2025.1" or later, BDAW or NoDocDb layers take
				// priority over the image service filter.
				if (DockPaneVM.IsPortal && DockPaneVM.PortalVersion >= new Version("2025.1"))
				{
					if (HasBDAWLayer || HasNoDocDbLayer)
						browsePath = DockPaneVM.HasAdminRole ? "esri_browseDialogFilters_services_features_map_image_admin" : "esri_browseDialogFilters_services_features_map_image";
					else if (_showLayerImageService)
						browsePath = DockPaneVM.HasAdminRole ? "esri_browseDialogFilters_services_map_image_imagery_admin" : "esri_browseDialogFilters_services_map_image_imagery";
					else
						browsePath = DockPaneVM.HasAdminRole ? "esri_browseDialogFilters_services_hosted_features_hosted_tiles_map_image_admin" : "esri_browseDialogFilters_services_hosted_features_hosted_tiles_map_image";
				}
				else if (DockPaneVM.IsPortal && DockPaneVM.PortalVersion >= new Version("3.10"))
					browsePath = DockPaneVM.HasAdminRole ? "esri_browseDialogFilters_services_hosted_features_hosted_tiles_map_image_admin" : "esri_browseDialogFilters_services_hosted_features_hosted_tiles_map_image";
				else
					browsePath = DockPaneVM.HasAdminRole ? "esri_browseDialogFilters_services_hosted_features_new_exclude_view_admin" : "esri_browseDialogFilters_services_hosted_features_new_exclude_view";
			}

			// create browse dialog with nessary filters for Web Layer only
			Internal.Core.BrowseEnvironment browseSchemeOption = new Internal.Core.BrowseEnvironment(browsePath);
			browseSchemeOption.Title = _tableOnly ? Properties.Resources.OverwriteWebTableCaption : Properties.Resources.OverwriteWebLayerCaption;
			browseSchemeOption.IsSaveMode = false;
			browseSchemeOption.SaveLocation = true;
			browseSchemeOption.IsMultipleSelect = false;
			browseSchemeOption.InitialLocation = "esri_browsePlaces_Online_UserContent";
			if (BrowseDialog.ShowDialog(browseSchemeOption) != true)
				return new Tuple<bool, ItemInfoValue, ItemInfoValue>(false, serviceInfo, folderInfo);

			// if user completes browse action, there must have at least one item selected
			var selFolder = browseSchemeOption.SelectedParent as Internal.Catalog.OnlineFolder;
			// Folder info is filled only when the selected parent is an online folder; otherwise
			// it stays default.
			if (selFolder != null)
				folderInfo = (selFolder as Internal.Core.IItemInternal).ItemInfoValue;

			var item = browseSchemeOption.SelectedItems.FirstOrDefault() as Internal.Core.IItemInternal;
			if (item != null)
				serviceInfo = item.ItemInfoValue;

			// Returns true once the dialog is confirmed, even if the selection was not an
			// IItemInternal and service info stayed default.
			return new Tuple<bool, ItemInfoValue, ItemInfoValue>(true, serviceInfo, folderInfo);
		}
		#endregion
	}
	#endregion
}
