/*
 * Code-behind for a user control that only loads its XAML layout.
 */
namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
	internal partial class ReviewerFindInvalidEventRulesView : System.Windows.Controls.UserControl
	{
		public ReviewerFindInvalidEventRulesView()
		{
			InitializeComponent();
		}
	}
}
