/*
 * Window code-behind whose constructor only calls InitializeComponent to build the elements of the
 * matching XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.IO.Ports;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Core.DeviceLocation
{
	/// <summary>
	/// Interaction logic for LocationSourceSpatialReferenceView.xaml
	/// </summary>
	public partial class LocationSourceSpatialReferenceView : Desktop.Internal.Framework.Metro.MetroWindow
	{

        #region constructor

        public LocationSourceSpatialReferenceView()
        {
            // Creates the named XAML elements, so it must come before anything uses them.
            InitializeComponent();
        }
        #endregion
    }
}
