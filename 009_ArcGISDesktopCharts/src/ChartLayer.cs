using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Charts
{
  /// <summary>
  /// A layer seen through its chart: the chart definition is the first of the charts that the
  /// layer's CIM definition holds. Called on the worker thread, as the layer's definition is.
  /// </summary>
  internal class ChartLayer : Layer
  {
    public CIMChart GetChartDefinition() => GetDefinition()?.Charts?.FirstOrDefault();

    /// <summary>Writes the chart back in place of the layer's chart of the same name (else the first).</summary>
    public void SetChartDefinition(CIMChart chart)
    {
      var definition = GetDefinition();
      if (definition?.Charts == null || definition.Charts.Length == 0)
        return;
      int index = System.Array.FindIndex(definition.Charts, c => c.Name == chart.Name);
      definition.Charts[index < 0 ? 0 : index] = chart;
      SetDefinition(definition);
    }
  }

  /// <summary>
  /// A series' y-value symbols as the dimensional profile page reads them: its locations, each
  /// matched by its original label.
  /// </summary>
  internal static class ChartSeriesSymbols
  {
    extension(CIMChartSeries series)
    {
      public CIMChartLocationDefinition[] YValueSymbols => series.Locations ?? System.Array.Empty<CIMChartLocationDefinition>();
    }

    extension(CIMChartLocationDefinition location)
    {
      public string ColorValue => location.Label;
    }
  }
}
