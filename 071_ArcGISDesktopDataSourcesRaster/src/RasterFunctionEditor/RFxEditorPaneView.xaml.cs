using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
	/// <summary>
	/// Interaction logic for RFxEditorPaneView.xaml
	/// </summary>
	internal partial class RFxEditorPaneView : UserControl
	{
		/// <summary>
		/// Loads the XAML. The view declares no content of its own.
		/// </summary>
		public RFxEditorPaneView()
		{
			InitializeComponent();
		}
	}
}
