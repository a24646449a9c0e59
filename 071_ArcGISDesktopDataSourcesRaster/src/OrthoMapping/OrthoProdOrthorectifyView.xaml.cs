/*
 * WPF code-behind for a user control whose content is defined in XAML.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping;

internal partial class OrthoProdOrthorectifyView : UserControl
{
	public OrthoProdOrthorectifyView()
	{
		// Loads the XAML content, so named elements exist only after this call.
		InitializeComponent();
	}
}
