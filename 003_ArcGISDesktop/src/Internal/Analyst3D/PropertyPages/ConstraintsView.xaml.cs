using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Analyst3D.PropertyPages
{
    /// <summary>
	/// Interaction logic for ConstraintsView.xaml
	/// </summary>
	internal partial class ConstraintsView : UserControl
	{
		public ConstraintsView()
		{
			// Loads the XAML layout; named controls stay null until this runs.
			InitializeComponent();
		}
    }
}
