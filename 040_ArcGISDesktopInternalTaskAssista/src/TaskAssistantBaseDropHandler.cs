using System.Windows;
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.DragDrop;
using ArcGIS.Desktop.Internal.Catalog.Filters;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  /// <summary>The drag source and drop target of the task assistant's trees: drags one tree node and finds where it drops.</summary>
  internal abstract class TaskAssistantBaseDropHandler : DropHandlerBase, IDragSource
  {
    /// <summary>Drags the tree node under the mouse.</summary>
    public virtual void StartDrag(DragInfo dragInfo)
    {
      dragInfo.Data = dragInfo.SourceItem as TaskAssistantTreeViewItemViewModel;
      dragInfo.Effects = dragInfo.Data != null ? DragDropEffects.Move : DragDropEffects.None;
    }

    /// <summary>The node under the pointer (null over empty space); index becomes the insert index while dragging over.</summary>
    protected IProjectItemDropTarget GetDropTarget(object targetItem, DropInfo dropInfo, ref int index)
    {
      if (dropInfo != null)
        index = dropInfo.InsertIndex;
      return targetItem as IProjectItemDropTarget;
    }

    /// <summary>The first visual descendant of type T (whose data is item, when item is given).</summary>
    protected static T FindVisualChild<T>(DependencyObject parent, object item = null) where T : FrameworkElement
    {
      if (parent == null)
        return null;
      for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
      {
        DependencyObject child = VisualTreeHelper.GetChild(parent, i);
        if (child is T found && (item == null || found.DataContext == item))
          return found;
        T inner = FindVisualChild<T>(child, item);
        if (inner != null)
          return inner;
      }
      return null;
    }
  }
}
