using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	/// <summary>
	/// Interaction logic for TypeFilterView.xaml
	/// </summary>
	public partial class TypeFilterView : UserControl
	{
		/// <summary>
		/// InitializeComponent builds the markup tree; nothing else happens here.
		/// </summary>
		public TypeFilterView()
		{
			InitializeComponent();
		}
	}
}
