using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Indoors
{
	/// <summary>
	/// Interaction logic for CreateCategoryIconsView.xaml
	/// </summary>
	internal partial class CreateCategoryIconsView : UserControl
	{
		public CreateCategoryIconsView()
		{
			// Loads the XAML; the three picker fields are null until this runs.
			InitializeComponent();
		}
	}
}
