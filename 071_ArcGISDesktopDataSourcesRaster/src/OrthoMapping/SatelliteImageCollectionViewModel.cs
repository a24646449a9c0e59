using System.ComponentModel;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  /// <summary>
  /// The ortho workspace wizard's image collection sub-page for satellite imagery: its setting is the
  /// raster type, handed to the wizard data as the drone and aerial pages hand theirs; the page is valid
  /// once a raster type is chosen.
  /// </summary>
  internal class SatelliteImageCollectionViewModel : ImageCollectionViewModelBase
  {
    public SatelliteImageCollectionViewModel()
    {
      Settings = new ObservableDynamicObject();
      Settings.RasterType = string.Empty;
    }

    protected override void OnSettingsChanged(PropertyChangedEventArgs e)
    {
      IOrthoWorkspaceWizardData projInfo = (_parent as OrthoWksProviderBase)?.OWCWizardData;
      if (projInfo == null)
      {
        IsValid = false;
        return;
      }

      if (e.PropertyName == "RasterType")
        projInfo.RasterType = Settings.RasterType;

      _parent.SetDirty(true);
      IsDirty = true;
      IsValid = !string.IsNullOrEmpty(Settings.RasterType);
    }
  }
}
