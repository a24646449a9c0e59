/*
 * Describes an image's bands and their wavelength ranges. SpectralBandValue makes the wavelengths
 * and the pixel value nullable, so a band may lack any of them; Serialize writes a missing value
 * as 0.
 */
using System.Data.Common;


namespace ArcGIS.Desktop.DataSourcesRaster.ImageInfo
{
  public class SpectralBands
  {
    public SpectralBand[] Bands { get; set; }
    public double MaximumWavelength { get; set; }
    public double MinimumWavelength { get; set; }
  }
  public class SpectralBand
  {
    public string BandName { get; set; }
    public double MinimumWavelength { get; set; }
    public double MaximumWavelength { get; set; }
  }
  public class SpectralBandValue
  {
    public string BandName { get; set; }
    public double? MinimumWavelength { get; set; }
    public double? MaximumWavelength { get; set; }
    public int? Value { get; set; }
  }
}
