/*
 * Base for catalog toolbar and context-menu buttons, giving subclasses three lookups: the selected
 * item from the core module, the item the context menu was opened on, and the catalog view model
 * of the active pane. No state is kept between calls.
 */
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Framework.Contracts;

using ArcGIS.Desktop.Framework;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using Item = ArcGIS.Desktop.Core.Item;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Core
{
	internal class BaseCmd : Button
	{
		/// <summary>
		/// An empty override, so this class never changes Enabled itself; subclasses that need
		/// gating override it again.
		/// </summary>
		protected internal override void OnUpdate()
		{
		}


		protected ItemBaseVM GetSelectedItem()
		{
			return CoreModule.Current.GetSelectedItem(false, true);
		}

		protected ItemBaseVM GetContextItem()
		{
			// Null when the context menu's data context is not an ItemBaseVM.
			return FrameworkApplication.ContextMenuDataContextViewModel as ItemBaseVM;
		}

		/// <summary>
		/// Reads the framework's active pane, not the active catalog window. It yields a catalog
		/// view model only when that pane is a ProjectPaneVM and null otherwise, including when no
		/// pane is active.
		/// </summary>
		protected CatalogViewModel GetCatalogVM()
		{
			Pane pane = FrameworkApplication.Panes.ActivePane;

			if (pane == null)
				return null;

			if (pane is ProjectPaneVM)
			{
				return (pane as ProjectPaneVM).CatalogVM;
			}

			return null;
		}
	}
}
