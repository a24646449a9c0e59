/*
 * Code-behind for the network diagrams page, whose constructor only loads the layout defined in
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDiagrams
{
	/// <summary>
	/// Interaction logic for NetworkDiagramsView.xaml
	/// </summary>
	public partial class NetworkDiagramsView : UserControl
	{
		public NetworkDiagramsView()
		{
			InitializeComponent();
		}
	}
}
