using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Views.Ribbon.FleetRouting.VehicleRoutingProblem
{
    /// <summary>
    /// Interaction logic for DropDownOfPenaltyFactorTypes.xaml
    /// </summary>
    public sealed partial class DropDownOfPenaltyFactorTypes : UserControl
    {
        public DropDownOfPenaltyFactorTypes()
        {
            InitializeComponent();
        }
        private void DropDownOfPenaltyFactorTypes_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // NewValue carries the new IsVisible value, so focus is set only when the drop-down is
            // shown.
            bool isVisible = (bool)e.NewValue;
            if (isVisible)
            {   // when the control is loaded, try hook keyboard --- need this when someone uses keyboard action to show the dropdown
                if (sender is UserControl senderAsUserControl)
                {// ensure we use Keyboard.Focus
                    // Focus goes to the drop-down control itself, and nothing is done when it
                    // hides again.
                    Keyboard.Focus(senderAsUserControl);
                }
            }
          
        }
    }
}
