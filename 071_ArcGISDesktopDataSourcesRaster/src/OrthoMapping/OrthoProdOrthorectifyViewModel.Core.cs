using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  /// <summary>
  /// The ortho products wizard's orthorectification page: the DEM the images are orthorectified on (the
  /// workspace's reference DEM, a DEM product or an input DEM), its Z factor and offset, and the geoid.
  /// </summary>
  internal partial class OrthoProdOrthorectifyViewModel
  {
    // The DEM list's keys (and the stored DEM) for the products of this workspace or of this run.
    private const string c_USE_PROD_DTM = "USE_PROD_DTM";
    private const string c_USE_PROD_DSM = "USE_PROD_DSM";
    private const string c_USE_PROD_DEM = "USE_PROD_DEM";

    private string _wksRefDEM;
    private bool _usingDEM;
    private bool _isValidDEM = true;

    public OrthoProdOrthorectifyViewModel(IWizard host)
      : base(host, nameof(OrthoProdOrthorectifyViewModel), RasterResources.Orthorectification)
    {
      dynamic settings = new ObservableDynamicObject();
      settings.OrthomosaicParams = OWPWizardData?.OrthomosaicGenerationParameters ?? new ObservableNativePSWrapper();
      Settings = settings;
      IsValid = true;
    }

    /// <summary>The page orthorectifies the images of the orthomosaic products (and of the custom ones).</summary>
    public override void OnWizardDataChanged()
    {
      Applies = IsOrthomosaicProductsWizardMode || IsDSMOrthomosaicProductsWizardMode || IsCustomProductsWizardMode;
      UpdateValidity();
    }
  }
}
