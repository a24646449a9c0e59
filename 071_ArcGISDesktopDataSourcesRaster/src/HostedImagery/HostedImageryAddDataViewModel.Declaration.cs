namespace ArcGIS.Desktop.DataSourcesRaster.HostedImagery
{
	/// <summary>
	/// This class is a viewmodel for the Hosted Imagery Add Data dialog (item view).
	/// </summary>
	internal partial class HostedImageryAddDataViewModel : HostedImageryProviderBase, ArcGIS.Desktop.Internal.DesktopService._IRasterDatasetInfoCallback
	{
	}
}
