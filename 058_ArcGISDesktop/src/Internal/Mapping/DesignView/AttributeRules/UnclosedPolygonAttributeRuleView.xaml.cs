/*
 * Code-behind for a WPF user control defined by its XAML.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
	/// <summary>
	/// Interaction logic for UnclosedPolygonAttributeRuleView.xaml
	/// </summary>
	internal partial class UnclosedPolygonAttributeRuleView : UserControl
	{
		public UnclosedPolygonAttributeRuleView()
		{
			// Builds the elements declared in the XAML.
			InitializeComponent();
		}
	}
}
