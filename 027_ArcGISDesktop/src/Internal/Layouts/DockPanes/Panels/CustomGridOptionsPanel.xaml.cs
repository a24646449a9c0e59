using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
	/// <summary>
	/// Interaction logic for CustomGridOptionsPanel.xaml
	/// </summary>
	internal partial class CustomGridOptionsPanel : UserControl
	{
		public CustomGridOptionsPanel()
		{
			// Label and _customEdgesCheck stay null until this loads the XAML.
			InitializeComponent();
		}
	}
}
