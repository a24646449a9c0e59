using System.ComponentModel;
using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;

namespace ArcGIS.Desktop.DataSourcesRaster.HostedImagery
{
  /// <summary>
  /// The wizard's first page: which layers to create (tiled, dynamic or both), how many images
  /// (one, a collection, a prepared collection) and how a collection is processed. Its answers go
  /// to the wizard data, which the later pages read.
  /// </summary>
  internal class HostedImageryConfigurationViewModel : HostedImageryProviderBase
  {
    public HostedImageryConfigurationViewModel(IWizard host)
      : base(host, nameof(HostedImageryConfigurationViewModel), HostedImageryResources.ConfigurationPageTitle)
    {
      Applies = true;
      IsValid = false;
      Settings.CreateTiledImageryLayer = false;
      Settings.CreateDynamicImageryLayer = false;
      Settings.ImageryLayerInputType = esriWebImageryLayerInputType.Unknown;
      Settings.CollectionOfImagesProcessingMode = esriCollectionOfImagesProcessingMode.Unknown;
      Settings.StartNewDynamicImageCollectionWithOneImage = false;
    }

    public override Task InitializeAsync()
    {
      ((INotifyPropertyChanged)Settings).PropertyChanged += OnSettingsChanged;
      return base.InitializeAsync();
    }

    public override Task UninitializeAsync()
    {
      ((INotifyPropertyChanged)Settings).PropertyChanged -= OnSettingsChanged;
      return base.UninitializeAsync();
    }

    // The page writes the wizard data; it reads nothing back from it.
    public override void OnWizardDataChanged() { }

    private void OnSettingsChanged(object sender, PropertyChangedEventArgs e) => Commit();

    /// <summary>Hands the choices to the wizard data; the page is valid once they are complete.</summary>
    internal void Commit()
    {
      var data = HIWizardData;
      if (data == null)
        return;
      data.CreateTiledImageryLayer = Settings.CreateTiledImageryLayer;
      data.CreateDynamicImageryLayer = Settings.CreateDynamicImageryLayer;
      data.ImageryLayerInputType = Settings.ImageryLayerInputType;
      data.CollectionOfImagesProcessingMode = Settings.CollectionOfImagesProcessingMode;
      data.StartNewDynamicImageCollectionWithOneImage = Settings.StartNewDynamicImageCollectionWithOneImage;
      IsValid = (data.CreateTiledImageryLayer || data.CreateDynamicImageryLayer)
        && data.ImageryLayerInputType != esriWebImageryLayerInputType.Unknown
        && (data.ImageryLayerInputType != esriWebImageryLayerInputType.CollectionOfImages
            || data.CollectionOfImagesProcessingMode != esriCollectionOfImagesProcessingMode.Unknown);
      IsDirty = true;
      data.NotifyPropertyChanged();
    }
  }
}
