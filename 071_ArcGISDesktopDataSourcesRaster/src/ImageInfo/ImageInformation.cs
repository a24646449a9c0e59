/*
 * Collects an image's pedigree, band metadata and sub-rasters; the sensor model starts as a
 * localized "no sensor model" term until it is set.
 */
using System.Collections.Generic;
using System.Data.Common;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageInfo
{
  class ImageInformation
  {
    public string Pedigree { get; set; }
    public bool isICHIP { get; set; }
    public SpectralBands BandMetadata { get; set; }
    public string SensorModel { get; set; } = LocalResources.ImageInformationResources.NoSensorModelTerm;
    public List<SubRaster> SubRasters { get; set; }
  }
}
