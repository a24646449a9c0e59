using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Workflow.JobPane.JobPanels
{
  /// <summary>
  /// Internal class that represents a Workflow Job Pane. This class is internal and not intended for reuse.
  /// </summary>
  internal partial class WorkflowPane : UserControl
  {
    public WorkflowPane()
    {
      // Loads the XAML and creates StepExecutionProgressGrid; without this call that field stays
      // null.
      InitializeComponent();
    }
  }
}
