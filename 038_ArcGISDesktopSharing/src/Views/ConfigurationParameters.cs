/*
 * Hosts a data grid whose mouse-wheel events capture the mouse in the tunneling preview phase and
 * release the capture in the bubbling phase.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Sharing.Views
{
	internal partial class ConfigurationParameters : UserControl
	{
		public ConfigurationParameters()
		{
			InitializeComponent();
		}

		private void LayerInfoDataGrid_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
		{
			((System.Windows.UIElement)(System.Windows.Controls.DataGrid)sender).CaptureMouse();
		}

		/// <summary>
		/// Releases the capture that the preview handler took for this wheel event.
		/// </summary>
		private void LayerInfoDataGrid_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
		{
			((System.Windows.UIElement)(System.Windows.Controls.DataGrid)sender).ReleaseMouseCapture();
		}
	}
}
