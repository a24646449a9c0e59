using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Analyst3D.Ribbon
{
  internal partial class LasZRangeFilterView : UserControl
  {
    public LasZRangeFilterView()
    {
      InitializeComponent();
    }

    private void OnFilterTextDoubleClicked(object sender, MouseButtonEventArgs e)
    {
      (sender as TextBox)?.SelectAll();
    }

    /// <summary>
    /// If the DataContext is not a LasZRangeFilterViewModel, this handler and the other slider
    /// handlers do nothing.
    /// </summary>
    private void OnRangeSliderDragCompleted(
      object sender,
      DragCompletedEventArgs a)
    {
      // Respond only to actual mouse drag completion. We only need to handle this event of type
      // System.Windows.Controls.Primitives.Thumb.DragCompleted, which is raised on mouse up, so no need to check
      // args.OriginalSource here, as opposed to handling System.Windows.UIElement.MouseUp or DragDelta events.
      (DataContext as LasZRangeFilterViewModel)?.OnRangeSliderDragCompleted();
    }

    private void OnRangeSliderMouseLeftButtonUp(object sender, MouseButtonEventArgs a)
    {
      // Respond only to range slider's left mouse button up (SliderThumb left and right mouse button down / up events
      // are swallowed by the parent slider!).
      (DataContext as LasZRangeFilterViewModel)?.OnRangeSliderDragCompleted();
    }

    private void OnRangeSliderPreviewKeyDown(object sender, KeyEventArgs e)
    {
      // Only Left and Right notify the view model. Other keys never reach it from here.
      if (e.Key is Key.Left or Key.Right)
      {
        // It's too early to get the updated property values, so send Dispatcher message to do it later.
        if (DataContext is LasZRangeFilterViewModel vm)
        {
          // ContextIdle runs after input and layout work, so the slider has already applied the
          // key's step when the view model reads the values.
          Dispatcher.InvokeAsync(() => { vm.OnRangeSliderDragCompleted(); },
            System.Windows.Threading.DispatcherPriority.ContextIdle);
        }
      }
    }
  }
}
