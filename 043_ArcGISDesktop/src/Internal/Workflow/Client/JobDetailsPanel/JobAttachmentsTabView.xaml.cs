/*
 * Code-behind for a XAML user control whose only logic is loading its markup.
 */
using ArcGIS.Core.Data;

using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Workflow.Client.JobDetailsPanel
{
    [SuppressMessage("Minor Code Smell", "S1075:URIs should not be hardcoded", Justification = "doc link")]
    internal partial class JobAttachmentsTabView : UserControl
    {
        public JobAttachmentsTabView()
        {
            // Builds the control tree from the XAML. Named elements are null until this runs.
            InitializeComponent();
        }
    }
}
