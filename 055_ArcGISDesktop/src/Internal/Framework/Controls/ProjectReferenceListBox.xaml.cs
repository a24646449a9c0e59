using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Framework.Controls
{
  /// <summary>
  /// The project's references (styles) in groups to check, beside the list of the checked ones, which can be
  /// removed again; it shows its data context (see the markup for the members it binds).
  /// </summary>
  public partial class ProjectReferenceListBox : UserControl
  {
    public ProjectReferenceListBox()
    {
      InitializeComponent();
    }

    /// <summary>Tells the data context that the selection of the checked list changed (its SelectedItemChanged command).</summary>
    private void ReferencedSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      var command = DataContext?.GetType().GetProperty("SelectedItemChanged")?.GetValue(DataContext) as ICommand;
      if (command != null && command.CanExecute(null))
        command.Execute(null);
    }
  }
}
