namespace ArcGIS.Desktop.Internal.Workflow.Dialogs
{
  /// <summary>
  /// Interaction logic for AddAttachmentView.xaml
  /// </summary>
  internal partial class AddAttachmentView
  {
    public AddAttachmentView()
    {
      // Loads the XAML and assigns pathTextBox; the field is null until this runs.
      InitializeComponent();
    }
  }
}
