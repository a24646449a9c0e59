namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  /// <summary>
  /// The summary of a continuous histogram that the chart pages draw with (and a model file keeps by these names):
  /// the values' range, the bins asked for and got, the highest bin count, the mean, the decimals shown and the
  /// standard deviation.
  /// </summary>
  internal class Series
  {
    public Series(double min, double max, int bin_count, int count, double max_count, double mean, int interval, double stddev)
    {
      this.min = min;
      this.max = max;
      this.bin_count = bin_count;
      this.count = count;
      this.max_count = max_count;
      this.mean = mean;
      this.interval = interval;
      this.stddev = stddev;
    }

    public double min { get; set; }
    public double max { get; set; }
    public int bin_count { get; set; }
    public int count { get; set; }
    public double max_count { get; set; }
    public double mean { get; set; }
    public int interval { get; set; }
    public double stddev { get; set; }
  }
}
