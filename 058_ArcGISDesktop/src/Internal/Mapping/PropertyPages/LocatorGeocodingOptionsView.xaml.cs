/*
 * Code-behind for a WPF user control; its only work is loading the control's XAML through
 * InitializeComponent when constructed.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.PropertyPages
{
    /// <summary>
    /// Interaction logic for LocatorGeocodingOptionsView.xaml
    /// </summary>
    internal partial class LocatorGeocodingOptionsView : UserControl
    {
        internal LocatorGeocodingOptionsView()
        {
            InitializeComponent();
        }
    }
}
