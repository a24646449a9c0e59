namespace ArcGIS.Desktop.Internal.Reports.Dialogs
{
  public enum FieldOption
  {
    FieldDrawOrder = 0,
    FieldIndex = 1,
    FieldName = 2,
    /// <summary>The field taken by its draw order, under the name the template text dialog gives it.</summary>
    FieldValue = FieldDrawOrder,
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
