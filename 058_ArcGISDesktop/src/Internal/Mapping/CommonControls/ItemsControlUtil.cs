using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
	internal static class ItemsControlUtil
	{
		/// <summary>
		/// Helper function to return the items-owner for a given element.
		/// The items-owner is the templated parent of the panel that had been generated to host the items - or the items control itself.
		/// </summary>
		/// <param name="element">Dependency-Object for which the items owner is to be returned.</param>
		/// <param name="itemsControl">Out-Param - which the items-control for the returned items-owner </param>
		/// <returns>Dependency-Object for which the items owner.</returns>
		internal static DependencyObject GetItemsOwnerInternal(DependencyObject element, out ItemsControl itemsControl)
		{
			DependencyObject obj = null;
			Panel panel = element as Panel;
			itemsControl = null;
			// Only an items-host panel yields an owner; any other element leaves both results
			// null.
			if (panel != null
				&& panel.IsItemsHost)
			{
				// check if this panel is part of an ItemsPresenter
				ItemsPresenter itemsPresenter = GetItemsPresenterFromPanel(panel);
				if (itemsPresenter != null)
				{
					// Inside an ItemsPresenter, the owner is the presenter's templated parent, and
					// the items control comes from the framework lookup on the panel.
					obj = itemsPresenter.TemplatedParent;
					itemsControl = ItemsControl.GetItemsOwner(element);
				}
				else
				{
					// Otherwise the panel's own templated parent is the owner, and itemsControl
					// stays null unless that parent is an ItemsControl.
					obj = panel.TemplatedParent;
					itemsControl = obj as ItemsControl;
				}
			}
			return obj;
		}

		/// <summary>
		/// Helper function to return the items-presenter of a given panel.
		/// </summary>
		/// <param name="panel">Panel for which the items-presenter is to be returned if any.</param>
		/// <returns>ItemsPresenter corresponding to the panel.</returns>
		private static ItemsPresenter GetItemsPresenterFromPanel(Panel panel)
		{
			if (panel == null)
			{
				return null;
			}
			return panel.TemplatedParent as ItemsPresenter;
		}

	}
}
