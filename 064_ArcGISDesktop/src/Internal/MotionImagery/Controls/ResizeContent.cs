using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.MotionImagery.Controls
{
  /// <summary>
  /// A handle of the overlay wrapper: dragged, it moves the wrapper's content or resizes it on the side its
  /// action names. It holds the mouse while dragged, so the wrapper leaves the content's size changes to it then.
  /// </summary>
  internal class ResizeContent : Thumb
  {
    public ResizeAction Action { get; set; }

    public ResizeContent()
    {
      DragDelta += OnDragDelta;
    }

    private void OnDragDelta(object sender, DragDeltaEventArgs e)
    {
      var wrapper = FindWrapper();
      if (wrapper == null)
        return;

      switch (Action)
      {
        case ResizeAction.Move:
          wrapper.DoMove(e.HorizontalChange, e.VerticalChange);
          break;
        case ResizeAction.Up:
          wrapper.DoUp(e.VerticalChange);
          break;
        case ResizeAction.Down:
          wrapper.DoDown(e.VerticalChange);
          break;
        case ResizeAction.Left:
          wrapper.DoLeft(e.HorizontalChange);
          break;
        case ResizeAction.Right:
          wrapper.DoRight(e.HorizontalChange);
          break;
        case ResizeAction.UpLeft:
          wrapper.DoUp(e.VerticalChange);
          wrapper.DoLeft(e.HorizontalChange);
          break;
        case ResizeAction.UpRight:
          wrapper.DoUp(e.VerticalChange);
          wrapper.DoRight(e.HorizontalChange);
          break;
        case ResizeAction.DownLeft:
          wrapper.DoDown(e.VerticalChange);
          wrapper.DoLeft(e.HorizontalChange);
          break;
        case ResizeAction.DownRight:
          wrapper.DoDown(e.VerticalChange);
          wrapper.DoRight(e.HorizontalChange);
          break;
      }
    }

    private AirspaceControlWrapper FindWrapper()
    {
      var parent = VisualTreeHelper.GetParent(this);
      while (parent != null && parent is not AirspaceControlWrapper)
        parent = VisualTreeHelper.GetParent(parent);
      return parent as AirspaceControlWrapper;
    }
  }
}
