using System.Windows.Controls;

namespace ArcGIS.Desktop.Workflow.JobPane.JobPanels
{
	/// <summary>
	/// Interaction logic for ExtProperties.xaml
	/// </summary>
	internal partial class ExtProperties : UserControl
	{
		public ExtProperties()
		{
			this.InitializeComponent();
		}
	}
}
