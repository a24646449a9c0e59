/*
 * Opens each item selected in a catalog pane, with enablement taken from the core module.
 */
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Core
{
	internal class OpenCmd : BaseCmd
	{
		protected internal override void OnUpdate()
		{
			Enabled = CoreModule.Current.CanOpenItems;
		}

		protected internal override void OnClick()
		{
			var activeWindow = Project.GetActiveCatalogWindow();
			// Only a ProjectPaneVM is handled; any other active catalog window makes the click do
			// nothing.
			if (activeWindow is ProjectPaneVM)
			{
				var paneVM = activeWindow as ProjectPaneVM;
				var selItems = paneVM.CatalogVM.GetSelectVMs();
				foreach (var selItem in selItems)
				{
					// A null anywhere in the chain makes the comparison false, so such entries, a
					// null selection included, go to the double-click command instead.
					if (selItem?.GraphItem?.CacheItem?.CanOpenView() == true)
						selItem?.GraphItem?.CacheItem?.OnOpenView();
					else
						paneVM.CatalogVM.InvokeDoubleClickCmd(selItem);
				}
				return;
			}
		}
	}
}
