/*
 * WPF code-behind for a user control whose constructor only loads its XAML markup.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.HostedImagery
{
	/// <summary>
	/// Interaction logic for HostedImageryConfigurationView.xaml
	/// </summary>
	internal partial class HostedImageryConfigurationView : UserControl
	{
		public HostedImageryConfigurationView()
		{
			// Named elements declared in the markup stay null until this call has run.
			InitializeComponent();
		}
	}
}
