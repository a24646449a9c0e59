using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// Clears the selected layer item in three cases: when keyboard focus is cleared, when focus
  /// moves to a non-item element outside the tree, and on every left-button release inside the
  /// tree.
  /// </summary>
  internal class ClearSelectionWhenLosingKeyboardFocusOrOnPreviewMouseLeftButtonUpBehavior : Behavior<TreeView>
  {
    protected override void OnAttached()
    {
      base.OnAttached();
      if (this.AssociatedObject == null)
        return;

      this.AssociatedObject.PreviewMouseLeftButtonUp += OnTreeViewPreviewMouseLeftButtonUp;
      this.AssociatedObject.LostKeyboardFocus += OnTreeViewLostKeyboardFocus;
    }

    protected override void OnDetaching()
    {
      base.OnDetaching();
      if (this.AssociatedObject == null)
        return;

      this.AssociatedObject.PreviewMouseLeftButtonUp -= OnTreeViewPreviewMouseLeftButtonUp;
      this.AssociatedObject.LostKeyboardFocus -= OnTreeViewLostKeyboardFocus;
    }
    private void OnTreeViewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
      // If the new focus is on the associated TreeView, it indicates tabbing backwards from DSS. Do not clear the treeview selection in this case
      // EDGE CASE NOTE: this will mean that the selection will not ultimately be cleared if the user selects the treeview and then tabs out the first item (layername for instance). The backwards tab behavior within the treeview will place focus on the treeview again, and then theey may ultimately tab out with the selection of the layer still, as per this behavior
      if (e.NewFocus == null)
        ClearTreeViewSelection();

      // A null NewFocus is handled above and is not a DependencyObject, so it skips this block.
      // Focus moving to any TreeViewItem, even one in another tree, keeps the selection.
      if (!(e.NewFocus is TreeViewItem) && (e.NewFocus is DependencyObject))
      {
        if (Utilities.IsElementWithinContainer(this.AssociatedObject, (DependencyObject)e.NewFocus))
          return;

        ClearTreeViewSelection();
      }
    }
    /// <summary>
    /// Every release anywhere in the tree clears the selection, including a release over the item
    /// that was just clicked.
    /// </summary>
    private void OnTreeViewPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      ClearTreeViewSelection();
    }
    private void ClearTreeViewSelection()
    {
      // Only LayerVM, SpecialExtent and LayerContainer items are cleared. Any other selected item
      // stays selected.
      if (this.AssociatedObject.SelectedItem != null && this.AssociatedObject.SelectedItem is ILayerTreeViewItem)
      {
        ILayerTreeViewItem item = this.AssociatedObject.SelectedItem as ILayerTreeViewItem;

        if (item is LayerVM)
          (item as LayerVM).IsSelected = false; // Note, some tvitems require isselected be null, and others false, so handle each scenario separately. See LayerVM issetheselected's ISELECTED_CLEARED_CLASS

        if (item is SpecialExtent)
          (item as SpecialExtent).IsSelected = false;

        if (item is LayerContainer)
          (item as LayerContainer).IsSelected = false;
      }
    }
  }
}
