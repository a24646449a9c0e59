using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
  /// <summary>
  /// Interaction logic for TaskView.xaml
  /// </summary>
  internal partial class TaskView : UserControl
  {
    /// <summary>
    /// Initializes a new instance of the TaskView class.
    /// </summary>
    public TaskView()
    {
      InitializeComponent();
    }

    void TextBox_KeyDown(object sender, KeyEventArgs e)
    {
      // Text bindings update their source on lost focus by default, so without this an Enter would
      // leave the typed value unpushed until focus moves.
      if (e.Key == Key.Return)
			{
        var te = ((TextBox)e.Source).GetBindingExpression(TextBox.TextProperty);
        te.UpdateSource();
      }
    }

    // After manually typing into a IsClearButtonVisible=True TextBox, the value is not bound when clicking the clear button so
    // check all textboxes prior to changing the Configure UI (happens when opening the Visibility Condition dialog for example).
    // I tried many events but they either did not fire or were issued too late before checking all textboxes.
    private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      // Only the hide transition commits; becoming visible needs nothing.
      if (!(bool)e.NewValue)
      {
        //Check all textboxes
        foreach (var textbox in TaskUtil.FindVisualChildren<TextBox>(ControlGrid))
        {
          var be = textbox.GetBindingExpression(TextBox.TextProperty);
          // Boxes without a Text binding give null, and unchanged ones are skipped so nothing is
          // rewritten needlessly.
          if (be != null && be.IsDirty)
          {
            be.UpdateSource();
          }
        }

        foreach (var rte in TaskUtil.FindVisualChildren<RichTextBoxEditor>(ControlGrid))
        {
          if (rte.IsDirty)
            rte.UpdateBoundItem();
        }
      }
    }
  }
}
