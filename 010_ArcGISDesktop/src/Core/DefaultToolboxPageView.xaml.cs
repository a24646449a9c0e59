/*
 * Code-behind for the wizard page where a toolbox path is typed or dropped into a text box. Typed
 * text has every double quote stripped. The drag handlers share `_draggingToolbox`:
 * PreviewDragEnter sets it when the drag carries exactly one file, PreviewDragOver reads it to
 * keep showing Copy, and DragLeave and Drop clear it. On Drop the file path is written to the
 * wizard's PortalProjectConfigViewModel.Toolbox, and the text box is refreshed from its binding.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Interaction logic for DefaultToolboxPageView.xaml
  /// </summary>
  internal partial class DefaultToolboxPageView : UserControl
  {
    #region Private variables
    /// <summary>
    /// True only while a single-file drag is over the text box, so that PreviewDragOver can repeat
    /// the decision made on enter.
    /// </summary>
    private bool _draggingToolbox = false;
    #endregion

    #region Constructor
    public DefaultToolboxPageView()
    {
      InitializeComponent();
    }
    #endregion

    #region Events
    private void ToolboxTextBox_TextChanged(object sender, TextChangedEventArgs e)
    {
      // Setting Text raises TextChanged again, but the second pass finds no quote and stops. For
      // example, "C:\a.tbx" typed with its quotes becomes C:\a.tbx.
      if (ToolboxTextBox.Text.Contains("\""))
      {
        ToolboxTextBox.Text = ToolboxTextBox.Text.Replace("\"", "");
      }
    }
 
    #region DragDrop Handler

    private void ToolboxTextBox_Drop(object sender, DragEventArgs e)
    {
      // Cleared first, so that even a drop rejected below ends the drag state.
      this._draggingToolbox = false;
      DefaultToolboxPageViewModel pageViewModel = this.DataContext as DefaultToolboxPageViewModel;
      if (pageViewModel == null)
        return;
      var vm = pageViewModel.WizardData.PortalProjectConfigViewModel;
      if (vm == null)
        return;

      if (e.Data.GetDataPresent(DataFormats.FileDrop))
      {
        var files = (string[])e.Data.GetData(DataFormats.FileDrop);
        // Only a drop of exactly one file is used; dropping two files changes nothing.
        if (files != null && files.Length == 1)
        {
          vm.Toolbox = files[0];
          // Makes the text box re-read the bound property at once, so it shows the dropped path.
          this.ToolboxTextBox.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
        }
          
      }
    }

    private void ToolboxTextBox_PreviewDragEnter(object sender, DragEventArgs e)
    {
      // Marking the preview event handled keeps the TextBox's own drag handling from replacing the
      // effects chosen here.
      e.Handled = true; // mark event as handled 
      if (e.Data.GetDataPresent(DataFormats.FileDrop))
      {
        var files = (string[])e.Data.GetData(DataFormats.FileDrop);
        if (files != null && files.Length == 1)
        {
          // inform drag/drop source if copying/moving is a valid operation
          e.Effects = DragDropEffects.Copy;
          // DragOver fires many times during a drag and rechecks nothing itself, so the result is
          // remembered here.
          this._draggingToolbox = true;
        }
        else
          e.Effects = DragDropEffects.None;
      }
      else
        e.Effects = DragDropEffects.None;
    }

    private void ToolboxTextBox_PreviewDragOver(object sender, DragEventArgs e)
    {
      e.Handled = true;    // mark event as handled 
      // The effect must be set again on every DragOver, or the cursor falls back to no-drop.
      if (this._draggingToolbox)
        e.Effects = DragDropEffects.Copy;
      else
        e.Effects = DragDropEffects.None;
    }

    private void ToolboxTextBox_DragLeave(object sender, DragEventArgs e)
    {
      // Reset so that a later drag does not inherit the Copy effect.
      this._draggingToolbox = false;
    }

    #region Button Click

    /// <summary>
    /// Forwards the help link to the view model's HelpCommand; without a matching DataContext the
    /// click does nothing.
    /// </summary>
    private void Hyperlink_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      DefaultToolboxPageViewModel pageViewModel = this.DataContext as DefaultToolboxPageViewModel;
      if (pageViewModel != null) pageViewModel.HelpCommand.Execute(null);
    }
    #endregion // Button Click

    #endregion //DragDrop Handler
    #endregion
  }
}
