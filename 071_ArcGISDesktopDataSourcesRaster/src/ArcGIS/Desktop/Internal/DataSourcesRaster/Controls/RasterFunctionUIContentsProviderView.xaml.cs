/*
 * Code-behind for a WPF user control that only loads its XAML layout when constructed and has no
 * other logic.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.DataSourcesRaster.Controls
{
	/// <summary>
	/// Interaction logic for RasterFunctionUIContentsProviderView.xaml
	/// </summary>
	public partial class RasterFunctionUIContentsProviderView : UserControl
	{
		public RasterFunctionUIContentsProviderView()
		{
			InitializeComponent();
		}
	}
}
