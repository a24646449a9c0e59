using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	/// <summary>
	/// Interaction logic for CommunityView.xaml
	/// </summary>
	internal partial class CommunityView : UserControl
	{
		public CommunityView()
		{
			// Named controls, including CommunitiesDataGrid, stay null until this loads the XAML.
			InitializeComponent();
		}
	}
}
