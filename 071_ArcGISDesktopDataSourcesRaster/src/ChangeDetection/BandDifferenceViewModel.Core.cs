using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;

namespace ArcGIS.Desktop.DataSourcesRaster.ChangeDetection
{
  /// <summary>
  /// The band difference page: how the from and to rasters' bands are compared. Its Settings hold
  /// the kind of change (two colour view, spectral or pixel value), the difference type (0 absolute,
  /// 1 relative; for spectral change 3 angle, 4 distance, 5 most changed band) and the band
  /// difference method (0 a band pair, by their indexes; otherwise a band index method).
  /// </summary>
  internal partial class BandDifferenceViewModel
  {
    public BandDifferenceViewModel(IContentsProviderHost host)
      : base(host, nameof(BandDifferenceViewModel), ChangeDetectionResources.BandDifference)
    {
      dynamic settings = new ObservableDynamicObject();
      settings.IsTwoColorChange = false;
      settings.IsSpectralDifference = false;
      settings.SelectedDifferenceType = 0;
      settings.SelectedBandDiffMethod = 0;
      settings.SelectedFromBandIndex = 1;
      settings.SelectedToBandIndex = 1;
      settings.SelectedBandIndexMethod = null;
      Settings = settings;
      IsValid = true;
    }

    /// <summary>The page applies to the pixel value, spectral and two colour view changes, and follows the chosen one.</summary>
    public override void OnWizardDataChanged()
    {
      ChangeDetectionMethod method = CDWizardData?.ChangeDetectionMethod ?? ChangeDetectionMethod.PixelValueChange;
      Applies = method == ChangeDetectionMethod.PixelValueChange || method == ChangeDetectionMethod.SpectralChange
        || method == ChangeDetectionMethod.TwoColorViewChange;
      bool wasSpectral = Settings.IsSpectralDifference;
      Settings.IsTwoColorChange = method == ChangeDetectionMethod.TwoColorViewChange;
      Settings.IsSpectralDifference = method == ChangeDetectionMethod.SpectralChange;
      if (wasSpectral != (bool)Settings.IsSpectralDifference)
        Settings.SelectedDifferenceType = Settings.IsSpectralDifference ? 3 : 0;
    }
  }
}
