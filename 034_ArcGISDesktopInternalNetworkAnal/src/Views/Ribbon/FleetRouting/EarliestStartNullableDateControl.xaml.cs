/*
 * Code-behind for a WPF user control whose constructor loads the control's XAML markup and adds no
 * behaviour of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Views.Ribbon.FleetRouting
{
    /// <summary>
    /// Interaction logic for EarliestStartNullableDateControl.xaml
    /// </summary>
    public partial class EarliestStartNullableDateControl : UserControl
    {
        public EarliestStartNullableDateControl()
        {
            // Builds the child elements declared in the XAML; skipping it leaves the control
            // empty.
            InitializeComponent();
        }
    }
}
