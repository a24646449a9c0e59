using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  /// <summary>SAModelsUtil's helpers that the comparison's charts (SAChartsUtil) call.</summary>
  internal partial class SAModelsUtil
  {
    /// <summary>
    /// The engine's histogram of the raster of the connection (GetHistogramProperties' form) counted at the class values
    /// given (one bin a class value), and with the raster's statistics ("StatsMin", "StatsMax", "StatsMean",
    /// "StatsStdv") when withStatistics.
    /// </summary>
    internal Internal.DesktopService.INativePropertySet GetHistogramProperties(string connect, int binCount, bool useJenks = false, string field = "",
      IEnumerable<double> classValues = null, bool withStatistics = false)
    {
      var srv = GeoprocessingModule.SAService;
      if (srv == null || string.IsNullOrEmpty(connect))
        return null;
      var props = srv.CreateNativePropertySet();
      props.AddKeyValue("DataConnection", connect);
      props.AddKeyValue("NumberOfBins", binCount);
      props.AddKeyValue("UseJenks", useJenks);
      props.AddKeyValue("Field", field ?? string.Empty);
      if (classValues != null)
        props.AddKeyValue("ClassValues", classValues.ToArray());
      props.AddKeyValue("ComputeStatistics", withStatistics);
      return srv.GetHistogramProperties(props);
    }

    /// <summary>The two values, swapped.</summary>
    internal Tuple<double, double> SwapValues(double first, double second) => Tuple.Create(second, first);

    /// <summary>A chart's series with each series' items in the order of their x (numbers by value, else by text).</summary>
    internal JArray ReorderSeriesItems(JArray series)
    {
      if (series == null)
        return null;
      var ordered = new JArray();
      foreach (var items in series)
      {
        if (!(items is JArray arr))
        {
          ordered.Add(items);
          continue;
        }
        bool numeric = arr.All(it => double.TryParse(it["x"]?.ToString(), out _));
        ordered.Add(new JArray(numeric
          ? arr.OrderBy(it => double.Parse(it["x"].ToString()))
          : arr.OrderBy(it => it["x"]?.ToString(), StringComparer.Ordinal)));
      }
      return ordered;
    }

    /// <summary>A color's values as a chart bar's color ("rgba(r,g,b,a)", as DiscreteSeries writes it).</summary>
    internal string GetColorAsString(double[] values)
    {
      if (values == null)
        return string.Empty;
      return "rgba(" + string.Join(",", Array.ConvertAll(values, v => Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture))) + ")";
    }

    /// <summary>The colors of the layer's unique value colorizer, in class order; null when it has none.</summary>
    internal async Task<List<CIMColor>> GetUniqueColorizerColorsFromLayer(Layer layer)
    {
      return (await GetUniqueColorizerColors(layer, null, 0))?.Values.Select(x => x.Item2).ToList();
    }
  }
}
