/*
 * WPF user control code-behind whose constructor only loads the layout declared in markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Core.DeviceLocation
{
    /// <summary>
    /// Interaction logic for LocationSourcesView.xaml
    /// </summary>
    public partial class LocationSourcesView : UserControl
    {
        public LocationSourcesView()
        {
            // Without this call, the control shows none of its XAML content.
            InitializeComponent();
        }
    }
}
