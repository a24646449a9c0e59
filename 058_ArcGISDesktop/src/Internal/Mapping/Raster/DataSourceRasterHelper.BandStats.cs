using System.Collections.Generic;
using System.Text;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Mapping.Raster
{
  /// <summary>One band's statistics as the engine's StatisticsInfo property set gives them.</summary>
  public class BandStats
  {
    public string Name { get; set; }
    public double Min { get; set; }
    public double Max { get; set; }
    public double Mean { get; set; }
    public double StdDev { get; set; }
  }

  internal static partial class DataSourceRasterHelper
  {
    /// <summary>
    /// The bands of a StatisticsInfo property set (one property set a band, keyed by band name, with
    /// Min, Max, Mean and StdDev) and the same as tab-separated text, one band a line.
    /// </summary>
    public static (List<BandStats>, string) PopulateBandStats(INativePropertySet statisticsInfo, string bandNamePrefix = "")
    {
      var bands = new List<BandStats>();
      var text = new StringBuilder();
      for (int i = 0; i < (statisticsInfo?.Count() ?? 0); i++)
      {
        statisticsInfo.GetKeyValue(i, out string key, out object value);
        if (value is not INativePropertySet band)
          continue;
        var stats = new BandStats
        {
          Name = bandNamePrefix + key,
          Min = Read(band, "Min"),
          Max = Read(band, "Max"),
          Mean = Read(band, "Mean"),
          StdDev = Read(band, "StdDev")
        };
        bands.Add(stats);
        text.AppendLine($"{stats.Name}\t{stats.Min}\t{stats.Max}\t{stats.Mean}\t{stats.StdDev}");
      }
      return (bands, text.ToString());
    }

    private static double Read(INativePropertySet band, string key) =>
      band.ContainsKey(key) && double.TryParse(System.Convert.ToString(band.GetValue(key), System.Globalization.CultureInfo.InvariantCulture),
        System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double v) ? v : 0;
  }
}
