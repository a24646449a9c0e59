using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.Workflow.Dialogs
{
  /// <summary>
  /// Interaction logic for QuestionDialogView.xaml
  /// </summary>
  internal partial class QuestionDialogView : MetroWindow
  {
    /// <summary>
    /// InitializeComponent must run first so controls defined in markup exist before use.
    /// </summary>
    public QuestionDialogView()
    {
      InitializeComponent();
    }
  }
}
