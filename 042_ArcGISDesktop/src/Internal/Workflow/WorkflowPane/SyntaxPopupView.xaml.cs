namespace ArcGIS.Desktop.Internal.Workflow.WorkflowPane
{
  internal partial class SyntaxPopupView : ArcGIS.Desktop.Internal.Framework.Metro.MetroWindow
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="SyntaxPopupView"/> class.
    /// </summary>
    public SyntaxPopupView()
    {
      // Loads the XAML layout; named elements stay null until this call runs.
      InitializeComponent();
    }
  }
}
