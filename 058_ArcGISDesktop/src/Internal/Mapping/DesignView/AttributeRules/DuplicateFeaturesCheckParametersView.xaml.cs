/*
 * Code-behind for a WPF user control.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
	internal partial class DuplicateFeaturesCheckParametersView : UserControl
	{
        public DuplicateFeaturesCheckParametersView()
		{
		    // Loads the XAML markup and builds the elements it declares.
		    InitializeComponent();
		}
	}
}
