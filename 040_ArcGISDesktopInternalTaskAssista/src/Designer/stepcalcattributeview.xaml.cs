/*
 * Code-behind for a WPF user control that adds no logic beyond loading its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
    /// <summary>
    /// Interaction logic for StepCalcAttributeView.xaml
    /// </summary>
    internal partial class StepCalcAttributeView : UserControl
    {
        public StepCalcAttributeView()
        {
            // Loads the XAML markup; without this call the control shows no content.
            InitializeComponent();
        }
    }
}
