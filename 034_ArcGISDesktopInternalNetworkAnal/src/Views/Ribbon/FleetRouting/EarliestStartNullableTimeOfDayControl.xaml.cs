/*
 * Code-behind for a WPF user control; its constructor loads the XAML-declared content and defines
 * no further logic here.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Views.Ribbon.FleetRouting
{
    /// <summary>
    /// Interaction logic for EarliestStartNullableTimeOfDayControl.xaml
    /// </summary>
    public partial class EarliestStartNullableTimeOfDayControl : UserControl
    {
        public EarliestStartNullableTimeOfDayControl()
        {
            // Must run in the constructor so elements declared in the XAML exist before the
            // control is displayed.
            InitializeComponent();
        }
    }
}
