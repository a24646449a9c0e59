/*
 * WPF user control code-behind whose constructor only builds the control from its XAML markup,
 * with no logic of its own.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
    /// <summary>
    /// Interaction logic for FeatureOnFeatureCheckParametersView.xaml
    /// </summary>
    internal partial class FeatureOnFeatureCheckParametersView : UserControl
    {
        public FeatureOnFeatureCheckParametersView()
        {
            // Loads the markup's element tree; without this call the control would render empty.
            InitializeComponent();
        }
    }
}
