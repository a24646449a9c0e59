/*
 * Code-behind for a WPF user control that only builds its XAML-defined content when constructed.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
	internal partial class QueryAttributesAttributeRuleView : UserControl
	{
		public QueryAttributesAttributeRuleView()
		{
			InitializeComponent();
		}
	}
}
