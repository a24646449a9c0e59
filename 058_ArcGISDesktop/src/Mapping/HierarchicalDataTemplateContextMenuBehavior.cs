/*
 * Opens the attached element's own ContextMenu in place of its enclosing TreeViewItem's menu. On
 * attach, the nearest TreeViewItem ancestor gets a ContextMenuOpening handler, but only if the
 * element already has a ContextMenu at that moment. The handler places the menu on the element,
 * opens it and marks the event handled.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework;
using Microsoft.Xaml.Behaviors;

namespace ArcGIS.Desktop.Mapping
{
  internal class HierarchicalDataTemplateContextMenuBehavior : Behavior<FrameworkElement>
  {
    protected override void OnAttached()
    {
      base.OnAttached();
      if (this.AssociatedObject?.ContextMenu != null)
      {
        var tvitem = FrameworkApplication.FindAncestor<TreeViewItem>(this.AssociatedObject);
        if(tvitem != null)
          tvitem.ContextMenuOpening += Tvitem_ContextMenuOpening;
      }
    }

    protected override void OnDetaching()
    {
      if (this.AssociatedObject?.ContextMenu != null)
      {
        var tvitem = FrameworkApplication.FindAncestor<TreeViewItem>(this.AssociatedObject);
        if (tvitem != null)
          tvitem.ContextMenuOpening -= Tvitem_ContextMenuOpening;
      }
      base.OnDetaching();
    }

    private void Tvitem_ContextMenuOpening(object sender, ContextMenuEventArgs e)
    {
      // Only events whose original source is the item itself are taken.
      if ((e.OriginalSource is TreeViewItem))
      {
        // ContextMenuOpening bubbles, so a parent item's handler also sees a nested item's event.
        // Comparing ancestors keeps each element's menu tied to its own item.
        if (this.AssociatedObject?.ContextMenu != null &&
    FrameworkApplication.FindAncestor<TreeViewItem>(this.AssociatedObject) == e.OriginalSource)
        {
          this.AssociatedObject.ContextMenu.PlacementTarget = (UIElement)this.AssociatedObject;
          this.AssociatedObject.ContextMenu.IsOpen = true;
          e.Handled = true;
        }
      }
    }
  }
}
