using ArcGIS.Desktop.Internal.Layouts.TOC;

namespace ArcGIS.Desktop.Internal.Reports.TOC
{
  /// <summary>The report contents' drag and drop in drawing order, over the layout contents' drop handler.</summary>
  internal class ReportTOCDropHandler : TOCLayoutDropHandler
  {
    public ReportTOCDropHandler(ReportTOCOrderDrawingViewModel reportVM) : base(reportVM) { }
  }
}
