using System.ComponentModel;
using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  /// <summary>
  /// The ortho products wizard's orthomosaic page: the mosaic step's parameters (extent and pyramids).
  /// </summary>
  internal partial class OrthoProdMosaicViewModel
  {
    public OrthoProdMosaicViewModel(IWizard host)
      : base(host, nameof(OrthoProdMosaicViewModel), RasterResources.Mosaic)
    {
      dynamic settings = new ObservableDynamicObject();
      settings.OrthomosaicParams = OWPWizardData?.OrthomosaicGenerationParameters ?? new ObservableNativePSWrapper();
      Settings = settings;
      IsValid = true;
    }

    /// <summary>The page makes the orthomosaic: it applies to the orthomosaic products (and to the custom ones).</summary>
    public override void OnWizardDataChanged()
    {
      Applies = IsOrthomosaicProductsWizardMode || IsDSMOrthomosaicProductsWizardMode || IsCustomProductsWizardMode;
    }

    public override Task InitializeAsync() => OnLoad();

    private void OnSettingsChanged(object sender, PropertyChangedEventArgs e)
    {
      IsDirty = true;
      OWPWizardData?.NotifyPropertyChanged();
    }
  }
}
