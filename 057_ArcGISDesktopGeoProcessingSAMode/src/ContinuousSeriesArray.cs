namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  /// <summary>A continuous chart's data as its page reads it: each series' type ("histogram") and its bars, by index.</summary>
  internal class ContinuousSeriesArray
  {
    public ContinuousSeriesArray(string[] seriesType, ContinuousSeries[][] series)
    {
      this.seriesType = seriesType;
      this.series = series;
    }

    public string[] seriesType { get; set; }
    public ContinuousSeries[][] series { get; set; }
  }
}
