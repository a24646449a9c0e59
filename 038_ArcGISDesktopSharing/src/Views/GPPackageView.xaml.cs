using System.Windows.Controls;

namespace ArcGIS.Desktop.Sharing.Views
{
	/// <summary>
	/// Interaction logic for GPPackageView.xaml
	/// </summary>
	internal partial class GPPackageView : UserControl
	{
		public GPPackageView()
		{
			// Builds the visual tree from the XAML before any named element is used.
			InitializeComponent();
		}
	}
}
