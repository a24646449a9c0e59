/*
 * Code-behind for a WPF user control whose constructor only loads the markup compiled from its
 * XAML, so the layout and any bindings are defined there.
 */
using System.Windows.Controls;
using QuaneniaSoftware.Windows.Controls.Docking;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph;

/// <summary>
/// Interaction logic for CentralityViewModel.xaml
/// </summary>
internal partial class CentralityView : UserControl
{
	public CentralityView()
	{
		// Builds the control's visual tree from the XAML, and any x:Name fields stay null until
		// this call returns.
		InitializeComponent();
	}
}
