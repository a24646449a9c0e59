/*
 * Chooses tree-view item styles for the layout contents pane: connected items get the
 * "ConnectedTreeViewItemStyle" resource, and all other items go to the mapping selector. A
 * disposable scope raises the active contents view model's IgnoreExpanderCount and lowers it again
 * on dispose.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.Layouts.TOC
{
  internal class LayoutTreeViewItemStyleSelector : StyleSelector
  {
    
    private TreeViewItemStyleSelector _mappingStyleSelector = new TreeViewItemStyleSelector();

    public override Style SelectStyle(object item, DependencyObject container)
    {
      if (TOCItemViewModelBase.IsConnected(item as ArcGIS.Desktop.Internal.Framework.Utilities.TreeViewItemViewModel))
      {
        FrameworkElement fe = container as FrameworkElement;
        // Without a FrameworkElement there is nowhere to look up resources, so null is returned.
        if (fe == null) return null;
        return fe.TryFindResource("ConnectedTreeViewItemStyle") as Style;
      }
      return _mappingStyleSelector.SelectStyle(item, container);
    }
  }

  class IgnoreExpanderSync : System.IDisposable
  {
    private TOCControlViewModel _toc = null;

    internal IgnoreExpanderSync()
    {
      if (LayoutsModule.ActiveLayoutView?.IsContentsInitialized ?? false)
      {
        // Keeping this reference means Dispose decrements the same view model even if the active
        // layout view changes.
        _toc = LayoutsModule.ActiveLayoutView?.Contents?.ContentsViewModel as TOCControlViewModel;
        if (_toc != null)
          _toc.IgnoreExpanderCount++;
      }
    }

    void System.IDisposable.Dispose()
    {
      if (_toc != null)
        _toc.IgnoreExpanderCount--;
    }
  }
}
