/*
 * Context-menu button that refreshes the clicked variable list project item, skips it if it is
 * invalid, and otherwise opens the variable list editor in editable mode on the item's file path;
 * its enabled state follows the catalog window selection.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.BusinessAnalyst.Common;
using ArcGIS.Desktop.BusinessAnalyst.Extensions;
using ArcGIS.Desktop.BusinessAnalyst.Modules;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Core.Events;

namespace ArcGIS.Desktop.BusinessAnalyst.Controls.VariableList
{
	/// <summary>
	/// Context-menu button that opens the selected variable list in the editor for editing.
	/// </summary>
	internal class EditVariableListButton : Button
	{
		protected override void OnClick()
		{
			VariableListProjectItem item = ModulesManager.CoreModule?.GetContextMenuProjectItem() as VariableListProjectItem;

			if (item != null)
			{
				// Verify that item state is valid
				item.Refresh();
				if (item.IsInvalid)
					return;

				BusinessAnalyst.VariableList.VariableListApi.VariableListEditor_ShowDialog(item.Path, readOnly: false);
			}
		}

		protected override void OnUpdate()
		{
			IProjectWindow projectWindow = Project.GetActiveCatalogWindow();
			// Enabled when no catalog window is active, or when exactly one item is selected
			// there; no selection or several selected items disable it.
			Enabled = (projectWindow == null) || projectWindow.SelectionCount == 1;
		}
	}
}
