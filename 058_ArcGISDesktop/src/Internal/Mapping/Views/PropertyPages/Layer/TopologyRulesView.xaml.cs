using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer
{
	/// <summary>
	/// Interaction logic for TopologyRulesView.xaml
	/// </summary>
	internal partial class TopologyRulesView : UserControl
	{
		public TopologyRulesView()
		{
			// InitializeComponent loads this view's XAML and must run before any named element is
			// touched.
			InitializeComponent();
		}
	}
}
