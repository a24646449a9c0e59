/*
 * Code-behind whose only job is loading this user control's XAML markup through
 * InitializeComponent in the constructor, with no further behavior.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Views.Ribbon.FleetRouting
{
    /// <summary>
    /// Interaction logic for StartNullableTimeOfDayControl.xaml
    /// </summary>
    public partial class StartNullableTimeOfDayControl : UserControl
    {
        public StartNullableTimeOfDayControl()
        {
            InitializeComponent();
        }
    }
}
