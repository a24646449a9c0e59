/*
 * Code-behind for a public WPF user control loaded from XAML.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
	public partial class PolygonOverlapIsSliverCheckParametersView : UserControl
	{
		public PolygonOverlapIsSliverCheckParametersView()
		{
			InitializeComponent();
		}
	}
}
