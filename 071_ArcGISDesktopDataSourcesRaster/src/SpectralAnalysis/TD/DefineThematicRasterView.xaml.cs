using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis.TD
{
    /// <summary>
	/// Interaction logic for DefineThematicRasterView.xaml
	/// </summary>
	internal partial class DefineThematicRasterView : UserControl
	{
		/// <summary>
		/// InitializeComponent loads the paired XAML, which holds only an empty Grid.
		/// </summary>
		public DefineThematicRasterView()
		{
			InitializeComponent();
		}
	}
}
