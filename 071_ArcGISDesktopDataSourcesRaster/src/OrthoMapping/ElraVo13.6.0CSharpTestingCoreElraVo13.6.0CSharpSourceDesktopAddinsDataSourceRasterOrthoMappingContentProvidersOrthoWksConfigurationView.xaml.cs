/*
 * WPF code-behind whose constructor only builds the control from its XAML markup.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
	internal partial class OrthoWksConfigurationView : UserControl
	{
		public OrthoWksConfigurationView()
		{
			InitializeComponent();
		}
	}
}
