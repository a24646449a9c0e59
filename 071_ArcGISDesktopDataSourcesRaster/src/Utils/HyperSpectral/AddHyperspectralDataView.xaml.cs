/*
 * Code-behind for a Metro-styled window; its constructor only loads the layout defined in its XAML
 * through InitializeComponent.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.HyperSpectral
{
	/// <summary>
	/// Interaction logic for HyperspectralView.xaml
	/// </summary>
	internal partial class AddHyperspectralDataView : MetroWindow
	{
		public AddHyperspectralDataView()
		{
			InitializeComponent();
		}
	}
}
