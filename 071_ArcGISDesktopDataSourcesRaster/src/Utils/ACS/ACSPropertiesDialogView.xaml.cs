/*
 * Code-behind for a MetroWindow dialog whose constructor only loads its XAML-defined content
 * through InitializeComponent.
 */
using System.Windows;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.ACS
{
	/// <summary>
	/// Interaction logic for ACSPropertiesDialogView.xaml
	/// </summary>
	internal partial class ACSPropertiesDialogView : MetroWindow
	{
        public ACSPropertiesDialogView()
		{
			this.InitializeComponent();
		}
    }
}
