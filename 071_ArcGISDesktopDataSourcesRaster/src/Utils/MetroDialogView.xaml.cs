using System.Windows;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils
{
	/// <summary>
	/// Interaction logic for MetroDialogView.xaml
	/// </summary>
	internal partial class MetroDialogView : MetroWindow
	{
		/// <summary>
		/// Window that hosts a MetroDialogViewModel and its content view model.
		/// </summary>
		public MetroDialogView()
		{
			InitializeComponent();
		}
	}
}
