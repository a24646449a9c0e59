namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// Specifies the pages to export  when printing or exporting a report.
  /// </summary>
  public enum ExportPageOptions
  {
    /// <summary>
    /// Export only the current report page.
    /// </summary>
    ExportCurrentPageOnly = -1,

    /// <summary>
    /// Export all report pages.
    /// </summary>
    ExportAllPages = 0,

    /// <summary>Export all report pages (the name the report export options and the export pane use).</summary>
    AllPages = ExportAllPages,

    /// <summary>
    /// Export only the report page currently selected in the report.
    /// </summary>
    ExportSelectedPage = 1,

    /// <summary>
    /// Export only the report page(s) containing the currently selected index features.
    /// </summary>
    ExportSelectedIndexFeatures = 2,

    /// <summary>
    /// Export only the report page(s) currently selected in the TOC.
    /// </summary>
    ExportSelectedTOCPages = 3,

    /// <summary>
    /// Export pages a specified range.
    /// </summary>
    ExportByPageRange = 4,

    /// <summary>
    /// Export only the last report page.
    /// </summary>
    ExportLastPage = 5,

    /// <summary>
    /// Export only odd report pages.
    /// </summary>
    ExportOddPagesOnly = 6,

    /// <summary>
    /// Export only even report pages.
    /// </summary>
    ExportEvenPagesOnly = 7,

    /// <summary>The page shown in the active view (the export pane's presentation export makes it a one-page range).</summary>
    CurrentVisible = ExportCurrentPageOnly,

    /// <summary>The pages of a range, under the name the export pane gives it.</summary>
    PageRange = ExportByPageRange,

    /// <summary>
    /// Export a range of a presentation's frames (appended: a presentation's export takes it as all pages).
    /// </summary>
    FrameRange = 8,
  }

  /// <summary>
  /// Specifies whether and how to export report pages to worksheets when printing or exporting to XLSX format.
  /// </summary>
  public enum ExportXLSXSheetOptions
  {
    /// <summary>
    /// Export the report pages to a single worksheet.
    /// </summary>
    ExportAsSingleSheet = 0,

    /// <summary>
    /// Export each report subreport to a separate worksheet.
    /// </summary>
    ExportEachSubreportAsSheet = 1,

    /// <summary>
    /// Export only the report pages to separate worksheets.
    /// </summary>
    ExportPagePerSheet = 2,
  }

  /// <summary>
  /// Specifies the type of aggregation to apply to a layer when rendering.
  /// </summary>
  public enum FeatureLayerAggregationType
  {
    /// <summary>
    /// Feature aggregation is off.
    /// </summary>
    None = 0,

    /// <summary>
    /// Features are clustered to show more or less detail based on the current map scale or zoom level.
    /// This is active when the map is first opened, and at each scale or zoom level change.
    /// </summary>
    Clustering = 1,

    /// <summary>
    /// Service-side feature aggregation, features are aggregated based on the service side configuration.
    /// This is always active.
    /// </summary>
    Binning = 2,

    /// <summary>
    /// Client-side feature aggregation, features are aggregated into hexagonal bins.
    /// </summary>
    ClientSideBinning = 3
  }

  /// <summary>
  /// Debug Rendering per subtype
  /// </summary>
  public enum FeatureOutlineType
  {
    /// <summary> Outline all features </summary>
    All = 0,

    /// <summary> Outline only selected features </summary>
    Selected = 1,

    /// <summary> Attempt to outline just features contained in the extent </summary>
    Visible = 2,

    /// <summary> The space time cube's name for Selected (same value) </summary>
    Selection = Selected
  }

  /// <summary>
  /// The target for rendering overrides
  /// </summary>
  /// <remarks>Only applies to a subset of renderers, ignored by others</remarks>
  public enum FeatureRendererTarget
  {
    /// <summary>
    /// The target with this label is applied for all features
    /// </summary>
    Default = 0,

    /// <summary>
    /// The target with this label is applied to previous observations only
    /// </summary>
    /// <remarks>Only has an effect on the ContinuousColorRenderer</remarks>
    PreviousObservations = 1,

    /// <summary>
    /// The target with this label is applied to track lines only
    /// </summary>
    /// <remarks>Only has an effect on the ContinuousColorRenderer</remarks>
    TrackLines = 2
  }

  /// <summary>
  ///  Specify the type of layer
  /// </summary>
  public enum FeatureSceneLayerType
  {
    /// <summary>
    ///  Specifies a point scene layer
    /// </summary>
    Point = 0,

    /// <summary>
    /// Specifies the 3D Object scene layer
    /// </summary>
    Object3D = 1,

    /// <summary>
    /// Specifies an indexed (3D object or point) scene layer
    /// </summary>
    Indexed = 2
  }

  /// <summary>
  /// Specifies the type of color map to use when exporting to GIF that has more than 256 color values.
  /// </summary>
  public enum GIFColorMode
  {
    /// <summary>
    /// Adaptive color map geneator producing a 256 color palette which give the best match to the original image colors.
    /// </summary>
    EightBitAdaptivePalette = 0,

    /// <summary>
    /// Gray scale palette creates a color map with values in order of luminance. This doesn't have many colors in common with the original image.
    /// </summary>
    EightBitGrayScale = 1,

    /// <summary>
    /// 1 bit monochrome is the most efficient representation containing only two colors. The threshold value (0-255) is used to determine which pixels 
    /// are set to 1 or 0.
    /// </summary>
    OneBitMonochromeThreshold = 6
  }
}
