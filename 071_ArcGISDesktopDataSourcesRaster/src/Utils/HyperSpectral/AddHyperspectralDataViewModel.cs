using System.Collections;
using System.Collections.Generic;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.HyperSpectral
{
  /// <summary>
  /// The add hyperspectral data dialog's model as its validation rules read it: the input file,
  /// the product kind, the band selection method (0 all bands, 1 by wavelength, 2 by band
  /// number, 3 by band name), the dataset's low and high band choices, the band rows (each with
  /// MinBand and MaxBand) and whether OK is enabled.
  /// </summary>
  internal class AddHyperspectralDataViewModel : PropertyChangedBase
  {
    private string _inputImageFile = string.Empty;
    private bool _enableOK;
    private int _bandSelectionMethod;

    public string InputImageFile { get => _inputImageFile; set => SetProperty(ref _inputImageFile, value); }

    public bool EnableOK { get => _enableOK; set => SetProperty(ref _enableOK, value); }

    public int BandSelectionMethod { get => _bandSelectionMethod; set => SetProperty(ref _bandSelectionMethod, value); }

    public bool IsMineralProduct { get; set; }

    public bool IsMineralUncertaintyProduct { get; set; }

    public List<object> MinBands { get; set; } = new List<object>();

    public List<object> MaxBands { get; set; } = new List<object>();

    public IEnumerable Bands { get; set; }
  }
}
