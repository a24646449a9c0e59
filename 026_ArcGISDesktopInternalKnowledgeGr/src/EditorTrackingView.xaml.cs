/*
 * Code-behind for a WPF user control that only loads its XAML-defined content.
 */
using System.Windows.Controls;

#nullable disable
namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	public partial class EditorTrackingView : UserControl
	{
		public EditorTrackingView()
		{
			InitializeComponent();
		}
	}
}
