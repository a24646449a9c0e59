using System;
using System.Globalization;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  internal partial class SAModelsUtil
  {
    /// <summary>
    /// The minimum, maximum, mean and standard deviation of the raster of the layer, or else of the dataset at the path
    /// (the engine's raster properties); null when there is neither or a property can't be read.
    /// </summary>
    internal async Task<Tuple<double, double, double, double>> GetPropertiesFromLayerOrPath(Layer lyr, string path)
    {
      object input = lyr != null ? lyr : path;
      if (lyr == null && string.IsNullOrEmpty(path))
        return null;
      var values = new double[4];
      string[] properties = { "MINIMUM", "MAXIMUM", "MEAN", "STD" };
      for (int i = 0; i < properties.Length; i++)
      {
        var result = await Geoprocessing.ExecuteToolAsync("management.GetRasterProperties", Geoprocessing.MakeValueArray(input, properties[i]));
        if (result == null || result.IsFailed || !double.TryParse(result.ReturnValue, NumberStyles.Float, CultureInfo.InvariantCulture, out values[i]))
          return null;
      }
      return Tuple.Create(values[0], values[1], values[2], values[3]);
    }
  }
}
