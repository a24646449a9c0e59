using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.HostedImagery
{
  internal partial class HostedImageryAddDataViewModel
  {
    // The page reads the wizard data when it is shown; a change elsewhere needs nothing here.
    public override void OnWizardDataChanged() { }

    // The page requests no raster dataset information.
    void _IRasterDatasetInfoCallback.OnRequestedInfo(string joStr) { }
  }
}
