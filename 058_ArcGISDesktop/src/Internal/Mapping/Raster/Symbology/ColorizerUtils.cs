using System.Linq;

namespace ArcGIS.Desktop.Internal.Mapping.Raster.Symbology
{
  /// <summary>What the raster colorizer pages take from the engine's results into the colorizers' CIM.</summary>
  internal static class ColorizerUtils
  {
    /// <summary>
    /// The values of a unique value class as a raster colorizer's class keeps them: one string a value (the value of its
    /// field; the colorizer's values come from one field).
    /// </summary>
    internal static string[] GetCIMUniqueValueFromUniqueValueInterop(IUniqueValueInterop[] values) =>
      (values ?? new IUniqueValueInterop[0]).Select(value => value.GetValues()?.FirstOrDefault() ?? string.Empty).ToArray();
  }
}
