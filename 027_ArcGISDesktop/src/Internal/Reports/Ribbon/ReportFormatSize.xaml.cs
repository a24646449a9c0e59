/*
 * Handles keys in the report format size control: Tab moves keyboard focus to the next element,
 * and Enter resets the view model's height to its original value, then moves focus on.
 */
using System.Windows;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Reports.Ribbon
{
  /// <summary>
  /// Interaction logic for ReportFormatSize.xaml
  /// </summary>
  internal partial class ReportFormatSize 
  {
    public ReportFormatSize()
    {
      InitializeComponent();
    }

    private void UIElement_OnKeyDown(object sender, KeyEventArgs e)
    {
      var vm = (DataContext as ReportFormatSizeViewModel);
      if (e.Key == Key.Tab)
      {
        var focusedElement = Keyboard.FocusedElement as UIElement;
        if (focusedElement != null)
          focusedElement.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
      }
      else
      {
        // Other keys, or a DataContext that is not this view model, return without action.
        if (e.Key != Key.Enter || vm == null)
          return;
        // Enter restores the height before focus leaves.
        vm.Height.Value = vm.OriginalHeight;
        var focusedElement = Keyboard.FocusedElement as UIElement;
        if (focusedElement != null)
          focusedElement.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
      }
    }
  }
}
