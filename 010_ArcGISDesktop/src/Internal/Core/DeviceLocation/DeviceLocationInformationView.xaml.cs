/*
 * Code-behind for another WPF user control that adds no logic beyond loading its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Core.DeviceLocation
{
    /// <summary>
    /// Interaction logic for DeviceLocationInformationView.xaml
    /// </summary>
    public partial class DeviceLocationInformationView : UserControl
    {
        public DeviceLocationInformationView()
        {
            // Builds the control's element tree from the XAML markup.
            InitializeComponent();
        }
    }
}
