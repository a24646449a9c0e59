namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// The description of a raster in the schema's XML form (a raster function's RasterInfo
  /// argument): band count, cell size, pixel type, NoData values per band, extent and spatial
  /// reference. The *Specified flags say which values the description sets.
  /// </summary>
  public class RasterInfo
  {
    public int BandCount { get; set; }

    public bool BandCountSpecified { get; set; }

    public double PixelSizeX { get; set; }

    public bool PixelSizeXSpecified { get; set; }

    public double PixelSizeY { get; set; }

    public bool PixelSizeYSpecified { get; set; }

    public rstPixelType PixelType { get; set; }

    public bool PixelTypeSpecified { get; set; }

    /// <summary>The NoData value of each band (an array of them), null where none is set.</summary>
    public object NoData { get; set; }

    public EnvelopeN Extent { get; set; }

    public SpatialReference NativeSpatialReference { get; set; }
  }

  /// <summary>
  /// A variable of a raster function template in the schema's XML form: its name, the value it
  /// stands for, and how it is offered (description, aliases, whether it is a dataset).
  /// </summary>
  public class RasterFunctionVariable
  {
    public string Name { get; set; }

    public string Description { get; set; }

    public object Value { get; set; }

    public string[] Aliases { get; set; }

    public bool IsDataset { get; set; }
  }
}
