using ArcGIS.Desktop.Internal.Framework.Metro;
namespace ArcGIS.Desktop.Internal.Core.Licensing
{
	/// <summary>
	/// Interaction logic for DataLicenseInfoView.xaml
	/// </summary>
	public partial class DataLicenseInfoView : MetroWindow
	{
		public DataLicenseInfoView()
		{
			// Builds the window from its markup; it has no content before this call.
			InitializeComponent();
		}
	}
}
