/*
 * Refreshes catalog content based on which catalog window is active. A project pane refreshes its
 * whole catalog view, a dock pane refreshes its selection, and otherwise the selected item
 * refreshes without being awaited. Enablement depends on the item under the context menu.
 */
using ArcGIS.Desktop.Framework;

using Item = ArcGIS.Desktop.Core.Item;
using ArcGIS.Desktop.Internal.Models.Utilities;

namespace ArcGIS.Desktop.Core
{
	internal class RefreshCmd : BaseCmd
	{
		protected internal override void OnClick()
		{
			var activeWindow = Project.GetActiveCatalogWindow();
			if (activeWindow is ProjectPaneVM)
			{
				// GetCatalogVM reads the active pane, not this window. If it returns null, control
				// falls through to the selected-item refresh below.
				var catVM = GetCatalogVM();
				if (catVM != null)
				{
					catVM.InvokeRefreshCmd();
					return;
				}
			}
			else if (activeWindow is ProjectDockPaneVM)
			{
				(activeWindow as ProjectDockPaneVM).RefreshSelection();
				return;
			}

			var itemVM = CoreModule.Current.GetSelectedItem(true, true);
			if (itemVM != null)
				Util.NonAwaitCall(() => itemVM.RefreshAsync(), nameof(OnClick));
		}

		protected internal override void OnUpdate()
		{
			var obj = FrameworkApplication.ContextMenuDataContext;
			if (obj is Item)
			{
				bool isenabled = false;
				var item = obj as Item;
				// Invalid items stay refreshable. Valid items are disabled while fetching or when
				// they are an ItemPlace.
				if (!item.IsInvalid)
				{
					if (item.IsFetching || item is Internal.Core.ItemPlace)
						isenabled = false;
					else
						isenabled = true;
				}
				else
				{
					isenabled = true;
				}

				Enabled = isenabled;
			}
			else
			{
				// Used when the context-menu data context is not an Item.
				Enabled = CoreModule.Current.CanRefreshItem;
			}
		}
	}
}
