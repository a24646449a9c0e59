/*
 * Code-behind for a WPF user control.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
	internal partial class UnnecessaryNodesCheckParametersView : UserControl
    {
        public UnnecessaryNodesCheckParametersView()
		{
		    // Loads the XAML and creates its named elements.
		    InitializeComponent();
		}
	}
}
