/*
 * Window code-behind whose only work is the constructor calling InitializeComponent, which builds
 * the elements declared in the matching XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.IO.Ports;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Geometry;

namespace ArcGIS.Desktop.Internal.Core.DeviceLocation
{
	/// <summary>
	/// Interaction logic for LocationSourceConfigurationView.xaml
	/// </summary>
	public partial class LocationSourceConfigurationView : Desktop.Internal.Framework.Metro.MetroWindow
	{
        public LocationSourceConfigurationView()
        {
            // InitializeComponent must run before any named element of the window is touched,
            // because it is what creates those elements.
            InitializeComponent();
        }
    }
}
