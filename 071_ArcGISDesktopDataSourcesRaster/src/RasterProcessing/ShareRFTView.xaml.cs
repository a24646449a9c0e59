/*
 * Code-behind for a user control that only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterProcessing
{
	internal partial class ShareRFTView : UserControl
	{
		public ShareRFTView()
		{
			InitializeComponent();
		}
	}
}
