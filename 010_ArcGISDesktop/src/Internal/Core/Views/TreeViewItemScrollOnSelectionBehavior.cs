/*
 * Marks every RequestBringIntoView raised by the attached TreeViewItem as handled. Because of
 * this, the ScrollViewer does not receive the bubbled request and does not scroll to the item when
 * it is selected or focused. The handler is subscribed when the behavior is attached and removed
 * when it is detached.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace ArcGIS.Desktop.Internal.Core.Views
{
  class TreeViewItemScrollOnSelectionBehavior : Behavior<TreeViewItem>
  {
    private bool _treeViewResetHorizScroll;
    private ScrollViewer _treeViewScrollViewer;
    private double _treeViewHorizScrollPos;
    protected override void OnAttached()
    {
      base.OnAttached();

      // The null checks keep attach and detach from failing when there is no associated item.
      if (this.AssociatedObject is null) return;
      this.AssociatedObject.RequestBringIntoView += TreeViewItem_RequestBringIntoView;
    }

    protected override void OnDetaching()
    {
      base.OnDetaching();
      if (this.AssociatedObject is null) return;
      this.AssociatedObject.RequestBringIntoView -= TreeViewItem_RequestBringIntoView;
    }

    private void TreeViewItem_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
    {
      // Handling the event stops it from bubbling to the enclosing ScrollViewer, which would
      // otherwise scroll the item into view.
      e.Handled = true;
    }

    private void TreeViewScrollViewerScrollChanged(object sender, ScrollChangedEventArgs e)
    {
      if (_treeViewResetHorizScroll)
        _treeViewScrollViewer.ScrollToHorizontalOffset(_treeViewHorizScrollPos);
      _treeViewResetHorizScroll = false;
    }
  }
}
