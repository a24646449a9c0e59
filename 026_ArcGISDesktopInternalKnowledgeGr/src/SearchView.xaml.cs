using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	/// <summary>
	/// Interaction logic for SearchView.xaml
	/// </summary>
	public partial class SearchView : UserControl
	{
		/// <summary>
		/// Only loads the XAML; behaviour comes through its bindings.
		/// </summary>
		public SearchView()
		{
			InitializeComponent();
		}
	}
}
