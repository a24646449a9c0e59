/*
 * Code-behind for the signs view that handles text box and combo box events. Before a text box's
 * context menu opens, its caret position and text are copied into the SignsPanelViewModel in its
 * DataContext. The sign type combo box opens its drop-down on keyboard focus, except when these
 * handlers refocus it themselves.
 */
using System;
using System.Windows.Controls;
using ArcGIS.Desktop.Aviation.ViewModels;
using System.Windows;
using System.Windows.Input;
using QuaneniaSoftware.Windows.Controls.DataGrid;


namespace ArcGIS.Desktop.Aviation.Views
{
  /// <summary>
  /// Interaction logic for SignsView.xaml
  /// </summary>
  internal partial class SignsView : UserControl
  {
    #region Private Members
    /// <summary>
    /// True only while a handler below refocuses the combo box, so the focus handler does not
    /// reopen the drop-down that just closed.
    /// </summary>
    private bool _DropDownOpen;
    #endregion

    #region Constructors
    public SignsView()
    {
      InitializeComponent();
    }

    #endregion

    private void SignTextBox_ContextMenuOpening(object sender, ContextMenuEventArgs e)
    {
          if(sender is TextBox)
          {
            (((TextBox)sender).DataContext as SignsPanelViewModel).SelectionStart = (sender as TextBox).SelectionStart;
            (((TextBox)sender).DataContext as SignsPanelViewModel).CurrentPaneEditText = (sender as TextBox).Text;
          }
         
  

    }

    private void SignTypeCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      _DropDownOpen = true;
      ((FrameworkElement)sender).Focus();
      _DropDownOpen = false;
    }

    /// <summary>
    /// For example, tabbing into the box leaves the flag false and opens the list, while refocusing
    /// after a pick sees true and skips it.
    /// </summary>
    private void SignTypeCombo_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
    {
      if (!_DropDownOpen) ((ComboBox)sender).IsDropDownOpen = true;
    }

    private void SignTypeCombo_DropDownClosed(object sender, EventArgs e)
    {
      _DropDownOpen = true;
      ((FrameworkElement)sender).Focus();
      _DropDownOpen = false;
    }
  }
}
