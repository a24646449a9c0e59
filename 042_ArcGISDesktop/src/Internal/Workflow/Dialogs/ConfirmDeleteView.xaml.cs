namespace ArcGIS.Desktop.Internal.Workflow.Dialogs
{
  /// <summary>
  /// Interaction logic for ConfirmDeleteView.xaml
  /// </summary>
  internal partial class ConfirmDeleteView : Framework.Metro.MetroWindow
  {
    /// <summary>
    /// The base class named here must match the MetroWindow root element in the XAML.
    /// </summary>
    public ConfirmDeleteView()
    {
      InitializeComponent();
    }
  }
}
