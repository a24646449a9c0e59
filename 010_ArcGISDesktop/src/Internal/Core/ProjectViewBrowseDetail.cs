/*
 * Check box that stores the browse details setting and refreshes the active project view so the
 * change shows. Its state starts from the saved setting; each click saves the new state and, when
 * the active catalog window is a project view, refreshes its current root unless that root is a
 * project container or one of four fixed item types.
 */
using ArcGIS.Desktop.Internal.Core.Properties;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Models.Utilities;

namespace ArcGIS.Desktop.Internal.Core
{
	internal class ProjectViewBrowseDetail : CheckBox
	{
		public ProjectViewBrowseDetail()
		{
			base.IsChecked = Settings.Default.BrowseDetails;
		}

		protected internal override void OnUpdate()
		{            
		}

        protected internal override void OnClick()
        {
            // A null IsChecked is saved as false.
            Settings.Default.BrowseDetails = base.IsChecked == true;
            Settings.Default.Save();

            var window = ArcGIS.Desktop.Core.Project.GetActiveCatalogWindow();
            if (window == null)
                return;

            // Force Refresh in current browse window.
            if (window is IProjectView)
            {
                var proj = window as ProjectPaneVM;
                ItemBaseVM itemVM = proj.CurrentRoot;
                if (itemVM != null && !itemVM.IsProjectContainer &&
                    itemVM.ItemTypeID != "toolset" && itemVM.ItemTypeID != "home" &&
                    itemVM.ItemTypeID != "project_browse_place_project" && itemVM.ItemTypeID != "elravo_place_online")
                    Util.NonAwaitCall(() => itemVM.RefreshAsync());
            }
        }
    }
}
