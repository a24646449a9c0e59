/*
 * Code-behind for the point cloud layer filter user control; its constructor only loads the XAML
 * content.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Analyst3D.PropertyPages
{
	/// <summary>
	/// Interaction logic for PointCloudLayerFilterView.xaml
	/// </summary>
	internal partial class PointCloudLayerFilterView : UserControl
	{
		public PointCloudLayerFilterView()
		{
			InitializeComponent();
		}
	}
}
