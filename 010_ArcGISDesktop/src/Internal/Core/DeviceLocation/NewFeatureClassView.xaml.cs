/*
 * Code-behind for a WPF user control that only loads its XAML layout.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Core.DeviceLocation
{
	public partial class NewFeatureClassView : UserControl
	{
		public NewFeatureClassView()
		{
			InitializeComponent();
		}
	}
}
