namespace ArcGIS.Desktop.Internal.Workflow.Dialogs
{
  /// <summary>
  /// Interaction logic for CreateVersionView.xaml
  /// </summary>
  internal partial class CreateVersionView
  {
    public CreateVersionView()
    {
      // Loads the XAML and assigns pathTextBox; the field is null until this runs.
      InitializeComponent();
    }
  }
}
