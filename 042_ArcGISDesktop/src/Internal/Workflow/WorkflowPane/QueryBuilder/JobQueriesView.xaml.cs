/*
 * Code-behind for a window derived from MetroWindow, whose only logic is loading its XAML-defined
 * content.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.Workflow.WorkflowPane.QueryBuilder
{
    /// <summary>
    /// Interaction logic for JobQueriesView.xaml
    /// </summary>
    internal partial class JobQueriesView : MetroWindow
    {
        public JobQueriesView()
        {
            // Builds the elements declared in the XAML; nothing else in the constructor may touch
            // them before this call.
            InitializeComponent();
        }
    }
}
