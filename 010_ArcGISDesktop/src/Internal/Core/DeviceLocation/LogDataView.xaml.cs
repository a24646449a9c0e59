/*
 * Code-behind for a WPF user control that only loads its XAML layout.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Core.DeviceLocation
{
	public partial class LogDataView : UserControl
	{
		public LogDataView()
		{
			InitializeComponent();
		}
	}
}
