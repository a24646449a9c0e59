/*
 * Shift plus the mouse wheel scrolls the rules grid sideways by moving its inner ScrollViewer's
 * horizontal offset.
 */
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.Topology;

public partial class RulesView : UserControl
{
  public RulesView()
  {
    this.InitializeComponent();
  }

  #region Mouse Wheel Methods
  public bool OnMouseHWheel(int wheelDelta)
  {
    if (this.RulesGrid.IsMouseOver)
    {
      var scrollViewer = Helper.GetVisualChild<ScrollViewer>(this.RulesGrid);
      // A positive delta such as 120 moves the offset 120 left; if no ScrollViewer is found
      // nothing scrolls, yet the wheel still counts as handled.
      scrollViewer?.ScrollToHorizontalOffset(scrollViewer.HorizontalOffset - wheelDelta);

      return true;
    }

    return false;
  }

  private void RulesGrid_OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
  {
    // Without Shift the wheel is left unhandled, so the grid scrolls vertically.
    if (Helper.IsShiftDown() && OnMouseHWheel(e.Delta))
    {
      e.Handled = true;
    }
  }
  #endregion
}
