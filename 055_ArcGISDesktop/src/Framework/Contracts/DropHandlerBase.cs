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
  }
}
