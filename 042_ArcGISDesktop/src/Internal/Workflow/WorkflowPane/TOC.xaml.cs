using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Workflow.WorkflowPane
{
  /// <summary>
  /// Interaction logic for TOC.xaml 
  /// </summary>
  internal partial class TOC : UserControl
  {
    /// <summary>
    /// Builds the tree view declared in TOC.xaml; it starts empty.
    /// </summary>
    public TOC()
    {
      // Must run first, or WorkflowTOC stays null.
      InitializeComponent();
    }
  }

}
