/*
 * WPF user control whose constructor only loads its XAML-declared content.
 */
namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	// LinkChartLayoutSettingsPaneView
	internal partial class LinkChartLayoutSettingsPaneView : global::System.Windows.Controls.UserControl
	{
		// Constructors

		public LinkChartLayoutSettingsPaneView()
		{
			// Creates the XAML-declared elements; named elements are null until this runs.
			InitializeComponent();
		}
	}
}
