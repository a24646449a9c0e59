/*
 * Code-behind for the community detection method view; its constructor only loads the XAML-defined
 * content via InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;


namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	/// <summary>
	/// Interaction logic for CommunityDetectionMethodView.xaml
	/// </summary>
	public partial class CommunityDetectionMethodView : UserControl
	{
		public CommunityDetectionMethodView()
		{
			InitializeComponent();
		}
	}
}
