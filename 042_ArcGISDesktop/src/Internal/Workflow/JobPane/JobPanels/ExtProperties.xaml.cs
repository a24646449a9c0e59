using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Workflow.JobPane.JobPanels
{
	/// <summary>
	/// Interaction logic for ExtProperties.xaml
	/// </summary>
	internal partial class ExtProperties : UserControl
	{

		/// <summary>
		/// Code-behind only builds the markup; the scrollViewer named in XAML holds the job's
		/// extended properties.
		/// </summary>
		public ExtProperties()
		{
			InitializeComponent();
		}
	}
}
