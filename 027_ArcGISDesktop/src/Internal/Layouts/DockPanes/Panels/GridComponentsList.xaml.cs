using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  /// <summary>
  /// Interaction logic for GridComponentsList.xaml
  /// </summary>
  internal partial class GridComponentsList : UserControl
  {
    public GridComponentsList()
    {
      InitializeComponent();
    }    

    private void ListBox_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      // Shift+Tab is caught in the preview phase and marked handled, so the list box never sees
      // it; focus steps back from whichever element holds keyboard focus.
      if (e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Shift) && e.Key == Key.Tab)
      {
        if (Keyboard.FocusedElement is UIElement element)
          element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));

        e.Handled = true;
      }
    }

    private void TextBox_LostFocus(object sender, RoutedEventArgs e)
    {
      if (!(sender is TextBox textBox))
        return;

      //Revert to unedited state when losing focus
      if (textBox.DataContext is GridComponent comp)
        comp.IsEditable = false;
    }

    private void ListBox_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
    {
      //Prevents the list box from scrolling to the right when an item receives focus
      e.Handled = true;
    }

    private void MenuItem_Click(object sender, RoutedEventArgs e)
    {
      // Focus returns to the list after a menu command, and handling the click stops it routing
      // further.
      _listBox.Focus();

      e.Handled = true;
    }
  }
}
