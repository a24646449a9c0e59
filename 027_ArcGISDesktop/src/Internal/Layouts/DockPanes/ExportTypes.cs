/*
 * Types shared by the export pane: which pane exports, the output format, the pane's tabs, the
 * page, map series and tiling choices, and the stages of one export. An IExportInstance exposes a
 * run's source, status, messages, error and output file location. IExportStatusUpdate receives
 * such an instance in OnStatusUpdate with two failure flags and answers with a bool.
 * StatusUpdateHandled is the only member of an instance that a listener can write back.
 */
namespace ArcGIS.Desktop.Internal.Layouts.DockPanes
{
  internal enum BooleanOperator
  {
    AND = 0,
    OR = 1,
    InvertedOR = 2,
    InvertedAND = 3,
  }

  internal enum ElementDockPaneEnum
  {
    /// <summary>
    /// Last is zero, so a default or unset value selects it.
    /// </summary>
    Last = 0,
    Options = 1,
    Style = 2,
    Text = 3,
  }

  internal enum ExportPane
  {
    None = 0,
    Map = 1,
    Layout = 2,
    Report = 3,
    Presentation = 4,
  }

  internal enum ExportPaneTabType
  {
    Properties = 0,
    PDFSecurity = 1,
    PDFAccessibility = 2,
    PageSettings = 3,
    MapSeries = 4,
  }

  internal enum ExportProgress
  {
    /// <summary>
    /// Every member is negative, from -1 to -5, so no named value equals default(ExportProgress),
    /// which is zero.
    /// </summary>
    Generating = -1,
    AddingToRepo = -2,
    Exporting = -3,
    DeletingFromRepo = -4,
    PrepareNonOIDData = -5,
  }

  internal enum ExportStatus
  {
    /// <summary>
    /// NotStarted is zero, so a freshly created status reads as not started until something sets
    /// it.
    /// </summary>
    NotStarted = 0,
    Initiated = 1,
    Started = 2,
    InProgress = 3,
    Cancelling = 4,
    Canceled = 5,
    Finished = 6,
    Failed = 7,
    FinishedWithWarnings = 8,
  }

  internal enum ExportType
  {
    GIF = 0,
    TGA = 1,
    TIFF = 2,
    PNG = 3,
    JPEG = 4,
    BMP = 5,
    SVGZ = 6,
    SVG = 7,
    EPS = 8,
    EMF = 9,
    PDF = 10,
    AIX = 11,
    AnimatedGIF = 12,
    MP4 = 13,
    AVI = 14,
    XLSX = 15,
  }

  /// <summary>The pages an export writes: which (all, the current, a range), the range typed, and the page numbers shown.</summary>
  internal class AdvancedExportPageOptions
  {
    public ArcGIS.Desktop.Mapping.ExportPageOptions ExportPageOptions { get; set; } = ArcGIS.Desktop.Mapping.ExportPageOptions.ExportAllPages;
    public string PageRangeStr { get; set; } = "";
    public int StartingPageNumberLabelOffset { get; set; }
    public int TotalPageNumberOverride { get; set; }
  }

  internal interface IExportInstance
  {
    ExportPane ExportPane { get; }

    object ExportSource { get; }

    string DisplayMessage { get; }

    ExportStatus Status { get; }

    ArcGIS.Desktop.Internal.Mapping.MapViewInternal MapView { get; }

    ArcGIS.Desktop.Layouts.Layout Layout { get; }

    ArcGIS.Desktop.Reports.Report Report { get; }

    ArcGIS.Desktop.Presentations.Presentation Presentation { get; }

    string ViewExportedFile { get; }

    string ViewExportedFileLocation { get; }

    bool StatusUpdateHandled { get; set; }

    string ErrorMessage { get; }
  }

  internal interface IExportStatusUpdate
  {
    bool OnStatusUpdate(IExportInstance instance, bool cloneFailed, bool singleRasterTileExportFailed);
  }

  internal enum MapSeriesPrintOptions
  {
    All = 0,
    Current = 1,
    SelectedIndexFeatures = 2,
    SelectedPages = 3,
    PageNumbers = 4,
  }

  /// <summary>
  /// This enum is public, unlike the others here, so code outside the assembly can use it.
  /// </summary>
  public enum NoMapSeriesOptions
  {
    ShowLabel = 0,
    DisableControl = 1,
    Invisible = 2,
  }

  internal enum TilingOptions
  {
    ActualSize = 0,
    ScaleToPaper = 1,
    TileOversized = 2,
  }
}
