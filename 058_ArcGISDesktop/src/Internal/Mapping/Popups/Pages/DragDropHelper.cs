using System;
using System.Windows;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Mapping.Popups.Pages
{
  /// <summary>
  /// The state of a drag on the pop-up home page: a press arms it, a move past the system's drag distance starts it;
  /// the page keeps the dragged source, the drop targets, the drop state and the target row here.
  /// </summary>
  internal class DragDropHelper<TSource, TTarget>
  {
    private Point? _startPoint;

    public bool IsDragDropInProcess { get; set; }
    public TSource DragSource { get; set; }
    public TTarget DropTarget { get; set; }
    public DragDropState State { get; set; } = DragDropState.None;
    public int TargetRow { get; set; } = -1;

    public void HandleLeftMouseDown(object sender, MouseButtonEventArgs e)
    {
      _startPoint = e.GetPosition(sender as IInputElement);
    }

    public void HandleMouseMove(object sender, MouseEventArgs e)
    {
      if (_startPoint == null || e.LeftButton != MouseButtonState.Pressed)
        return;

      var offset = e.GetPosition(sender as IInputElement) - _startPoint.Value;
      if (Math.Abs(offset.X) < SystemParameters.MinimumHorizontalDragDistance &&
          Math.Abs(offset.Y) < SystemParameters.MinimumVerticalDragDistance)
        return;

      _startPoint = null;
      IsDragDropInProcess = true;
    }
  }
}
