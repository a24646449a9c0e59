/*
 * Code-behind for a UserControl page whose constructor only loads its XAML-defined layout through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.ACS
{
	/// <summary>
	/// Interaction logic for ACSPropertiesPageView.xaml
	/// </summary>
	internal partial class ACSPropertiesPageView : UserControl
	{
		public ACSPropertiesPageView()
		{
			this.InitializeComponent();
		}
	}
}
