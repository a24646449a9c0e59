/*
 * Code-behind for the relationship interpretation view; its constructor only loads the
 * XAML-defined content via InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;


namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	/// <summary>
	/// Interaction logic for RelationshipInterpretationView.xaml
	/// </summary>
	public partial class RelationshipInterpretationView : UserControl
	{
		public RelationshipInterpretationView()
		{
			InitializeComponent();
		}
	}
}
