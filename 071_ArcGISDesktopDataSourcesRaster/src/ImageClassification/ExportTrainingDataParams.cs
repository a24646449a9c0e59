namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
  /// <summary>
  /// The parameters of the export of labeled samples as deep learning training data (ExportTrainingDataForDeepLearning_ia),
  /// in the tool's keywords; the labeler hands them to the tool in the tool's order.
  /// </summary>
  internal class ExportTrainingDataParams
  {
    public string OutputFolder { get; set; }
    public string ImageChipFormat { get; set; } = "TIFF";
    public int TileSizeX { get; set; } = 256;
    public int TileSizeY { get; set; } = 256;
    public int StrideX { get; set; } = 128;
    public int StrideY { get; set; } = 128;
    /// <summary>Export tiles without features too (ALL_TILES).</summary>
    public bool NoFeatureTiles { get; set; }
    public string MetadataFormat { get; set; } = "PASCAL_VOC_rectangles";
    public int StartIndex { get; set; }
    public string ClassValueField { get; set; } = string.Empty;
    public double BufferRadius { get; set; }
    public string MaskPolygons { get; set; } = string.Empty;
    public double RotationAngle { get; set; }
    public string ReferenceSystem { get; set; } = "MAP_SPACE";
    public bool BlackenAroundFeatures { get; set; }
    public string CropMode { get; set; } = "FIXED_SIZE";
    public bool OptionalAuxRasterApplies { get; set; }
    public string AuxRaster { get; set; } = string.Empty;
  }
}
