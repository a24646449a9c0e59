/*
 * Code-behind for a WPF user control built from XAML.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
	internal partial class UnnecessaryPolygonBoundariesCheckParametersView : UserControl
	{
		public UnnecessaryPolygonBoundariesCheckParametersView()
		{
		    // Without this call no XAML content is created.
		    InitializeComponent();
		}
	}
}
