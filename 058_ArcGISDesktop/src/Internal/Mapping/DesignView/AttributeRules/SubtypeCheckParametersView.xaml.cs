/*
 * Code-behind for a WPF user control whose constructor loads its XAML layout.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
	internal partial class SubtypeCheckParametersView : UserControl
    {
        public SubtypeCheckParametersView()
		{
		    InitializeComponent();
		}
	}
}
