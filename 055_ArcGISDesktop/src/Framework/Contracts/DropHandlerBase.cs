using ArcGIS.Desktop.Framework.DragDrop;

namespace ArcGIS.Desktop.Framework.Contracts
{
  /// <summary>The base of the drop handlers of views and panes: what is dragged over them and dropped on them.</summary>
  public abstract class DropHandlerBase : IDropTarget
  {
    /// <summary>Sets DropInfo.Effects (and the adorner) for what is dragged over.</summary>
    public abstract void OnDragOver(DropInfo dropInfo);

    /// <summary>Takes what is dropped (DropInfo.Items).</summary>
    public abstract void OnDrop(DropInfo dropInfo);

    /// <summary>Called when what is dragged leaves the target.</summary>
    public virtual void OnDragLeave()
    {
    }

    /// <summary>What to show under the pointer while dragging over the target (the adorner's template given); null for the default.</summary>
    public virtual System.Windows.UIElement CreateDragAdorner(System.Windows.DataTemplate template) => null;
  }
}
