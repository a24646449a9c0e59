using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.ParcelDataset
{
	/// <summary>
	/// Interaction logic for RulesView.xaml
	/// </summary>
	public partial class RulesView : UserControl
	{
		/// <summary>
		/// View for the parcel rules property page; its logic lives in RulesViewModel.
		/// </summary>
		public RulesView()
		{
			InitializeComponent();
		}
	}
}
