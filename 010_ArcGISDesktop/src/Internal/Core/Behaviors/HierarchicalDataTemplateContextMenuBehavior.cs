/*
 * Makes a right-click on a TreeViewItem open the context menu of an element inside that item's
 * template. On attach, an element that has a ContextMenu subscribes to the ContextMenuOpening
 * event of its TreeViewItem ancestor. The menu opens only when the event originated on that same
 * TreeViewItem, so an event bubbling up from a nested item does not open an outer item's menu. The
 * menu is then placed on the element, opened, and the event marked handled.
 */
using ArcGIS.Desktop.Internal.Framework;
using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Core.Behaviors
{
	internal class HierarchicalDataTemplateContextMenuBehavior : Behavior<FrameworkElement>
	{

		protected override void OnAttached()
		{
			base.OnAttached();
			if (this.AssociatedObject?.ContextMenu == null)
				return;

			TreeViewItem tvitem = FrameworkApplication.FindAncestor<TreeViewItem>(AssociatedObject);
			if (tvitem != null)
				tvitem.ContextMenuOpening += new System.Windows.Controls.ContextMenuEventHandler(Tvitem_ContextMenuOpening);
		}

		protected override void OnDetaching()
		{
			if (this.AssociatedObject?.ContextMenu != null)
			{
				TreeViewItem tvitem = FrameworkApplication.FindAncestor<TreeViewItem>(AssociatedObject);
				if (tvitem != null)
					tvitem.ContextMenuOpening -= new System.Windows.Controls.ContextMenuEventHandler(Tvitem_ContextMenuOpening);
			}
			base.OnDetaching();
		}

		private void Tvitem_ContextMenuOpening(object sender, System.Windows.Controls.ContextMenuEventArgs e)
		{

			//If the control is a treeviewitem.
			if (e.OriginalSource is TreeViewItem)
			{
				//Implicitly set the context menu equal to the source ContextMenu
				if (AssociatedObject?.ContextMenu != null && FrameworkApplication.FindAncestor<TreeViewItem>(AssociatedObject) == e.OriginalSource)
				{
					AssociatedObject.ContextMenu.PlacementTarget = AssociatedObject;
					AssociatedObject.ContextMenu.IsOpen = true;
					e.Handled = true;
				}
			}
		}
	}
}
