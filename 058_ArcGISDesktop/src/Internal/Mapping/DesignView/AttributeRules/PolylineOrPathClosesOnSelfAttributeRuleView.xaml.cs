/*
 * Code-behind for a WPF user control that only loads its XAML-defined layout on construction.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
	internal partial class PolylineOrPathClosesOnSelfAttributeRuleView : UserControl
	{
		public PolylineOrPathClosesOnSelfAttributeRuleView()
		{
			InitializeComponent();
		}
	}
}
