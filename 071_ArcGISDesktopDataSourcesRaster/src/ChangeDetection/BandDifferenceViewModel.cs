/*
 * Builds the preview layer name for change detection from the dynamic Settings, checking two-color
 * change first, then spectral difference, then absolute or relative band difference.
 */
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using System;

namespace ArcGIS.Desktop.DataSourcesRaster.ChangeDetection
{
  internal partial class BandDifferenceViewModel : ChangeDetectionContentsProviderBase
  {
    #region override

    public dynamic Settings { get; }
    private string GetPreviewLayerName()
    {
      // Two-color change wins over every other setting, so its name ignores difference type and
      // bands.
      if (Settings.IsTwoColorChange)
        return RasterResources.Preview + "_" + ChangeDetectionResources.TwoColorViewChange;
      if (Settings.IsSpectralDifference)
      {
        string bandDiffType = ChangeDetectionResources.DifferenceTypeSpectralAngle;
        // Only types 4 and 5 replace the default; any other value keeps spectral angle.
        if (Settings.SelectedDifferenceType == 4)
          bandDiffType = ChangeDetectionResources.DifferenceTypeSpectralDistance;
        else if (Settings.SelectedDifferenceType == 5)
          bandDiffType = ChangeDetectionResources.DifferenceTypeMostChangedBand;
        return RasterResources.Preview + "_" + bandDiffType;
      }
      // Only type 0 is absolute; any other value is treated as relative.
      string diffType = Settings.SelectedDifferenceType == 0 ? ChangeDetectionResources.DifferenceTypeAbsolute : ChangeDetectionResources.DifferenceTypeRelative;
      string layerName = RasterResources.Preview + "_" + diffType;
      // Method 0 appends the band-difference label and both band indices, so bands 1 and 3 end the
      // name with "_1_3".
      if (Settings.SelectedBandDiffMethod == 0)
        layerName = String.Format("{0}_{1}_{2}_{3}", layerName, ChangeDetectionResources.BandDifference, Settings.SelectedFromBandIndex, Settings.SelectedToBandIndex);
      else
        layerName = String.Format("{0}_{1}", layerName, Settings.SelectedBandIndexMethod.Value.Name);
      return layerName;
    }
    #endregion
  }
}
