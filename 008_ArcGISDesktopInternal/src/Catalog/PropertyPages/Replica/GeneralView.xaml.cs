using System.Windows.Controls;

using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.Replica
{
	/// <summary>
	/// Interaction logic for GeneralView.xaml
	/// </summary>
	public partial class GeneralView : UserControl
	{
		public GeneralView()
		{
			// Loads the XAML layout, which holds only an empty grid.
			InitializeComponent();
		}		
	}
}
