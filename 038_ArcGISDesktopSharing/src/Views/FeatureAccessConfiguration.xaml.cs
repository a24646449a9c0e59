using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Sharing.Views
{
	/// <summary>
	/// Interaction logic for FeatureAccessConfiguration.xaml
	/// </summary>
	internal partial class FeatureAccessConfiguration : UserControl
	{
		public FeatureAccessConfiguration()
		{
			// Loads the XAML layout; code touching named elements must run after this.
			InitializeComponent();
		}
	}
}
