using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	/// <summary>
	/// Interaction logic for ExpandPaneView.xaml
	/// </summary>
	internal partial class ExpandPaneView : UserControl
	{
		public ExpandPaneView()
		{
			// Named controls like RelationshipCounts_DataGrid stay null until this runs.
			InitializeComponent();
		}
	}
}
