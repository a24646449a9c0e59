/*
 * Turns a weather effect into one of the kind a weather mode names. It builds a fresh effect of
 * that kind and carries over the settings both kinds share. Cloud and wind values travel as one
 * tuple, read by the source's type and written by the target's.
 */
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  internal static partial class AnimCopyHelper
  {
    /// <summary>
    /// The weather as an effect of another kind: it keeps whether it is on and its seed, and the
    /// clouds, wind and precipitation where both kinds have them. A weather of that kind already is
    /// given back as it is.
    /// </summary>
    internal static CIMWeatherEffect ConvertWeather(CIMWeatherEffect weather, WeatherEffectViewModel.WeatherMode mode)
    {
      // Every mode but cloudy, rainy, snowy and foggy falls to a sunny effect.
      CIMWeatherEffect converted = mode switch
      {
        WeatherEffectViewModel.WeatherMode.Cloudy => new CIMCloudyWeatherEffect(),
        WeatherEffectViewModel.WeatherMode.Rainy => new CIMRainyWeatherEffect(),
        WeatherEffectViewModel.WeatherMode.Snowy => new CIMSnowyWeatherEffect(),
        WeatherEffectViewModel.WeatherMode.Foggy => new CIMFoggyWeatherEffect(),
        _ => new CIMSunnyWeatherEffect(),
      };
      // A null weather gives the mode's fresh effect. A weather already of the target type is
      // returned itself, not copied.
      if (weather == null || weather.GetType() == converted.GetType())
        return weather ?? converted;

      converted.IsActive = weather.IsActive;
      converted.Seed = weather.Seed;
      // A foggy source matches no case and yields null. Foggy to rainy, for example, keeps only
      // IsActive and Seed.
      var clouds = weather switch
      {
        CIMCloudyWeatherEffect w => (w.CloudCover, w.CloudBaseElevation, w.WindDirection, w.WindSpeed),
        CIMRainyWeatherEffect w => (w.CloudCover, w.CloudBaseElevation, w.WindDirection, w.WindSpeed),
        CIMSnowyWeatherEffect w => (w.CloudCover, w.CloudBaseElevation, w.WindDirection, w.WindSpeed),
        CIMSunnyWeatherEffect w => (w.CloudCover, w.CloudBaseElevation, w.WindDirection, w.WindSpeed),
        _ => ((double, int, int, int)?)null,
      };
      if (clouds.HasValue)
      {
        var (cover, elevation, direction, speed) = clouds.Value;
        // A foggy target matches no case, so the cloud and wind values are dropped.
        switch (converted)
        {
          case CIMCloudyWeatherEffect w: (w.CloudCover, w.CloudBaseElevation, w.WindDirection, w.WindSpeed) = (cover, elevation, direction, speed); break;
          case CIMRainyWeatherEffect w: (w.CloudCover, w.CloudBaseElevation, w.WindDirection, w.WindSpeed) = (cover, elevation, direction, speed); break;
          case CIMSnowyWeatherEffect w: (w.CloudCover, w.CloudBaseElevation, w.WindDirection, w.WindSpeed) = (cover, elevation, direction, speed); break;
          case CIMSunnyWeatherEffect w: (w.CloudCover, w.CloudBaseElevation, w.WindDirection, w.WindSpeed) = (cover, elevation, direction, speed); break;
        }
      }
      // Only rain and snow carry precipitation. Rainy to snowy keeps it, while any other pairing
      // leaves the target's default.
      double? precipitation = weather is CIMRainyWeatherEffect rainy ? rainy.Precipitation : (weather as CIMSnowyWeatherEffect)?.Precipitation;
      if (precipitation.HasValue && converted is CIMRainyWeatherEffect toRainy)
        toRainy.Precipitation = precipitation.Value;
      else if (precipitation.HasValue && converted is CIMSnowyWeatherEffect toSnowy)
        toSnowy.Precipitation = precipitation.Value;
      return converted;
    }
  }
}
