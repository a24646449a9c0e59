/*
 * WPF code-behind for a user control whose layout is declared in XAML; it adds no behavior of its
 * own.
 */
using System.Windows.Controls;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
	/// <summary>
	/// Interaction logic for FeatureOnFeaturAttributetRuleView.xaml
	/// </summary>
	internal partial class FeatureOnFeatureAttributeRuleView : UserControl {
		public FeatureOnFeatureAttributeRuleView()
		{
			// Loads the XAML-defined content; named elements from the markup stay null until this
			// call runs.
			InitializeComponent();
		}

	}
}
