using System.ComponentModel;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  internal partial class RasterOptionsViewModel
  {
    /// <summary>
    /// A setting changed by the user marks the page modified (none while the page loads); a new
    /// pyramid compression type also sets whether its quality applies.
    /// </summary>
    private void OnSettingsChanged(object sender, PropertyChangedEventArgs e)
    {
      if (_isLoading)
        return;
      if (e.PropertyName == "PyramidCompressionType")
        UpdateEnablePyramidCompressionQualityFlag();
      IsModified = true;
    }

    /// <summary>A band of the default RGB combination changed.</summary>
    private void OnRgbComboChanged(object sender, PropertyChangedEventArgs e)
    {
      if (!_isLoading)
        IsModified = true;
    }

    /// <summary>A band of the default multispectral RGB combination changed.</summary>
    private void OnMsRgbComboChanged(object sender, PropertyChangedEventArgs e)
    {
      if (!_isLoading)
        IsModified = true;
    }
  }
}
