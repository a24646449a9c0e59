namespace ArcGIS.Desktop.Mapping
{
  /// <summary>Export of a report to an Excel workbook (.xlsx).</summary>
  public class XLSXFormat : ExportFormat
  {
    /// <summary>Whether rows take the height of their contents.</summary>
    public bool AutoRowHeight { get; set; }

    /// <summary>Whether empty space between report rows is left out.</summary>
    public bool RemoveVerticalSpace { get; set; }

    /// <summary>Whether cells spanning several columns are merged.</summary>
    public bool UseCellMerging { get; set; }

    /// <summary>How the report's pages are spread over worksheets.</summary>
    public ExportXLSXSheetOptions ExportSheetOption { get; set; }

    /// <summary>Whether the worksheets show grid lines.</summary>
    public bool DisplayGridLines { get; set; }

    /// <summary>Whether values are written as text rather than numbers.</summary>
    public bool ExportValuesAsText { get; set; }

    internal override Internal.DesktopService.AdvancedExportFormat EngineExportFormat => Internal.DesktopService.AdvancedExportFormat.XLSX;

    internal override void SetExportParameters(ref Internal.DesktopService.ExportParameters parameters)
    {
      base.SetExportParameters(ref parameters);
      parameters.autoRowHeight = AutoRowHeight;
      parameters.removeVerticalSpace = RemoveVerticalSpace;
      parameters.useCellMerging = UseCellMerging;
      parameters.sheetOption = (int)ExportSheetOption;
      parameters.displayGridLines = DisplayGridLines;
      parameters.exportValuesAsText = ExportValuesAsText;
    }
  }
}
