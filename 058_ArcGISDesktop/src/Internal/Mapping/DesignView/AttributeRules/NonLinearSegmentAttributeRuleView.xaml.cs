/*
 * Code-behind for a WPF user control that builds itself from XAML.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
	/// <summary>
	/// Interaction logic for NonLinearSegmentAttributeRuleView.xaml
	/// </summary>
	internal partial class NonLinearSegmentAttributeRuleView : UserControl
	{
		public NonLinearSegmentAttributeRuleView()
		{
			// Must run before any named element from the XAML is used.
			InitializeComponent();
		}
	}
}
