using ArcGIS.Desktop.Internal.Layouts.TOC;

namespace ArcGIS.Desktop.Internal.Reports.TOC
{
  /// <summary>The report contents' type order: the report layout's elements under one node per category, as the layout contents show them.</summary>
  internal class ReportTOCOrderTypeViewModel : TOCLayoutOrderTypeViewModel
  {
    public ReportTOCOrderTypeViewModel(ReportViewInternal reportView) : base(reportView) { }
  }
}
