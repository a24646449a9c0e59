namespace ArcGIS.Desktop.Internal.Reports.Dialogs
{
  public enum FieldOption
  {
    FieldDrawOrder = 0,
    FieldIndex = 1,
    FieldName = 2,
  }

  public enum ReportTextProperties
  {
    Value = 0,
    Count = 1,
    Min = 2,
    Max = 3,
    Mean = 4,
    Sum = 5,
    StdDev = 6,
    CurrentPage = 7,
    TotalPages = 8,
    Median = 9,
    SubreportName = 10,
    RelatedReportName = 11,
    FieldName = 12,
  }
}
