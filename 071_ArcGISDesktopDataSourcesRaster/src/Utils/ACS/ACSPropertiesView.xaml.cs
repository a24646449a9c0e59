using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.ACS
{
	/// <summary>
	/// Interaction logic for ACSPropertiesView.xaml
	/// </summary>
	internal partial class ACSPropertiesView : UserControl
	{
        /// <summary>
        /// Control showing cloud storage connection properties.
        /// </summary>
        public ACSPropertiesView()
		{
			this.InitializeComponent();
		}
	}
}
