/*
 * Code-behind for a WPF user control; its constructor only loads the control's XAML through
 * InitializeComponent.
 */
using ArcGIS.Desktop.Framework.Controls;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.PropertyPages
{
    /// <summary>
    /// Interaction logic for CompositeLocatorPerformanceView.xaml
    /// </summary>
    internal partial class CompositeLocatorPerformanceView : System.Windows.Controls.UserControl
    {
        internal CompositeLocatorPerformanceView()
        {
            InitializeComponent();
        }
    }
}
