namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  /// <summary>The series a chart page selects, as it reads them ({"series":[...]}).</summary>
  internal class ChartSeriesData
  {
    public ChartSeriesData(object[] series)
    {
      this.series = series;
    }

    public object[] series { get; set; }
  }
}
