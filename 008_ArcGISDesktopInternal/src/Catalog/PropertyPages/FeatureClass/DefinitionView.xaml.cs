using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.FeatureClass
{
	/// <summary>
	/// Interaction logic for DefinitionView.xaml
	/// </summary>
	public partial class DefinitionView : UserControl
	{
		public DefinitionView()
		{
			// Loads the XAML layout; without this call the page shows nothing and named elements
			// stay null.
			InitializeComponent();
		}
	}
}
