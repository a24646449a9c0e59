using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Internal.Reports.Ribbon
{
  /// <summary>
  /// Interaction logic for ReportColumnSpace.xaml
  /// </summary>
  internal partial class ReportColumnSpace
  {
    public ReportColumnSpace()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Handle textbox KeyDown action.  
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void UIElement_OnKeyDown(object sender, KeyEventArgs e)
    {
      var dataContext = DataContext as ReportColumnSpaceViewModel;
      if (e.Key == Key.Enter)
      {
        // FocusedElement may be null or not a UIElement; then focus stays where it is.
        if (Keyboard.FocusedElement is UIElement element)
          MoveFocusInternal(element);
      }
      //Note:
      //If responding to the Escape key, set the value to the OriginalColumnSpace value and move focus to the next element
      else if (e.Key == Key.Escape && dataContext is not null)
      {
        // This only runs when DataContext is a ReportColumnSpaceViewModel; otherwise Escape is
        // ignored, while Enter still moves focus. The value is restored before the queued focus
        // move runs.
        dataContext.ColumnSpace.Value = dataContext.OriginalColumnSpace;
        if (Keyboard.FocusedElement is UIElement element)
          MoveFocusInternal(element);
      }
    }

    /// <summary>
    /// Change the focus to the next keyboard focusable element.
    /// </summary>
    /// <param name="element">The element to move from.</param>
    /// <remarks>
    /// This is done via BeginInvoke on the dispatcher to allow the focus/key events to complete routed events before initiating a new focus change/key event(s).  
    /// If MoveFocus is called on a UI element directly from a key event handler, specifying TraversalRequest(FocusNavigationDirection.Next);  
    /// the next element returned isn't always what was expected so BeginInvoke is used.... perhaps not ideal but just the fastest. 
    /// </remarks>
    private void MoveFocusInternal(UIElement element)
    {
      // The element is captured now, so the queued move starts from the element that had focus
      // when the key was pressed.
      Dispatcher.BeginInvoke(() =>
      {
        element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
      }, DispatcherPriority.Input);
    }
  }
}
