namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Specifies different types of the pyramid resampling algorithms.
  /// </summary>
  public enum PyramidResamplingMode
  {
    /// <summary>The nearest neighbor method. Uses the value of the nearest pixel. This technique has good performance and preserves the original data values. Use this method with discrete data, such as classified land cover, eight-bit data set, or plus/minus infinity in the pixels.</summary>
    NearestNeighbor,
    /// <summary>The bilinear interpolation method. Uses a weighted sample of the four nearest neighbors. This technique is the most commonly used for continuous data.When the output cell size you are building is slightly larger than the source data cell size, bilinear interpolation provides good results. If the cell size of the pyramid layer largely exceeds the original cell size, you will see more visible artifacts that indicated individual pixels.</summary>
    Bilinear,
    /// <summary>The cubic convolution method. Determines the value of a new cell based on a weighted average of the sixteen pixels surrounding the new cell. This technique is commonly used to resample remotely sensed continuous data. When the cell size of the pyramid layer does not greatly exceed the original data cell size, you will not see the pixel grid, and the result is smoother. This method is good choice for aerial photography data sets.</summary>
    Cubic
  }

  /// <summary>
  /// Values are explicit and not contiguous (0, 1, 2, 4, 11), so they likely match stored or passed
  /// codes. Never add a member without an explicit value, because it would continue from 11 and
  /// could clash with a code. Default is 4 and not 0; a default-initialized value means None, not
  /// Default.
  /// </summary>
  public enum PyramidCompressionType
  {
    /// <summary>No compression. This method is available in both prior and current raster format.</summary>
    None = 0,
    /// <summary>LZ77 based compression method. This method is only available in the current raster format. Compressed data in the current raster format using this method is compatible with GeoTIFF written by ESRI and GDAL using the DEFLATE codec and are readable by Erdas IMAGINE. However, GDAL and ESRI implementation of DEFLATE predictor method is different, and consequently data of the same cell type with this compression type will not yield the same size file. Existing file compressed with this method prior to 10.4.1 is not supported by relevant applications after 10.4.1.</summary>
    LZ77 = 1,
    /// <summary>JPEG compression method. This method is available with both prior and current raster format (if RGB). When used with prior raster format, tile cache cannot be generated because tile cache only supports JPEG while the prior raster format uses JPEG-B. If you use JPEG method with prior raster format, you need to convert the data to bitmap or highest resolution pyramid before you can view it in CybeRix. Input data cell size must be 8 bits unsigned with either 1 or 3 bands. In addition, unless this compression method is used with file geodatabase raster, complex RGB color maps are not supported.</summary>
    JPEG = 2,
    /// <summary>The default compression method. This method is only available in current raster format. It will compress the data using LZ77 if the raster value attribute table (VAT) is present in the input data and JPEG when there is no VAT. JPEG will apply to both color-mapped and RGB image input, with raster format being one of the following standards: BMP, GIF, PNG, JPG, TIF, and BIL, BIP, BSQ, JPEG 2000 images.</summary>
    Default = 4,
    /// <summary>JPEG YCbCr compression method. This method is available with both prior and current raster format. It provides better image quality, but results in slower performance. You can use it as an alternative to the default JPEG compression (JPEG RGB), which is a faster option. When used with prior raster format, tile cache cannot be generated because tile cache only supports JPEG RGB.</summary>
    JPEG_YCbCr = 11
  }
}
