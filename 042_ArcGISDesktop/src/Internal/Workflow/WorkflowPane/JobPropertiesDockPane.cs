using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Workflow.WorkflowPane
{
	/// <summary>
	/// Interaction logic for JobPropertiesDockPane.xaml
	/// </summary>
	internal partial class JobPropertiesDockPane : UserControl
	{
		public JobPropertiesDockPane()
		{
			// InitializeComponent is generated from the XAML and must run before any child access.
			InitializeComponent();
		}
	}
}
