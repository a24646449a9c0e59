/*
 * Code-behind for a WPF user control. Its constructor only calls InitializeComponent to load the
 * XAML-defined content.
 */
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.KnowledgeGraph.LocalResources;
using ArcGIS.Desktop.KnowledgeGraph;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.KnowledgeGraph
{
	/// <summary>
	/// Interaction logic for NonspatialToggleView.xaml
	/// </summary>
	public partial class NonspatialToggleView : UserControl
	{
		public NonspatialToggleView()
		{
			InitializeComponent();
		}
	}
}
