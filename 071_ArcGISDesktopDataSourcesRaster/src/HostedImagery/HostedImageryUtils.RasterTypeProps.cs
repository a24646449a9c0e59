using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.HostedImagery
{
  /// <summary>
  /// The raster types the wizard offers and the defaults it reads from a raster type's engine
  /// property set (its current parameters where the set has them, else the set itself).
  /// </summary>
  internal partial class HostedImageryUtils
  {
    internal const string RTNameNITF = "NITF";

    private static readonly string[] SatelliteRasterTypes =
    {
      "Landsat 7 ETM+", "Landsat 8", "Landsat 9", "Sentinel-2", "WorldView-2", "WorldView-3", "WorldView-4",
      "GeoEye-1", "QuickBird", "IKONOS", "Pleiades-1", "Pleiades Neo", "SPOT 6", "SPOT 7", "PlanetScope", "SkySat",
    };

    private static readonly string[] ScientificRasterTypes = { "NetCDF", "GRIB", "HDF", "Multidimensional Raster" };

    /// <summary>The raster type names the add data page lists, generic ones first.</summary>
    internal static IList<string> GetSupportedRasterTypes() =>
      new[] { RTNameRasterDataset, RTNameTiledImageryLayer, RTNameNITF }.Concat(SatelliteRasterTypes).Concat(ScientificRasterTypes).ToList();

    internal static bool IsNITF(string rasterTypeName) => string.Equals(rasterTypeName, RTNameNITF, StringComparison.OrdinalIgnoreCase);

    internal static bool IsSatellite(string rasterTypeName) => SatelliteRasterTypes.Contains(rasterTypeName, StringComparer.OrdinalIgnoreCase);

    internal static bool IsScientific(string rasterTypeName) => ScientificRasterTypes.Contains(rasterTypeName, StringComparer.OrdinalIgnoreCase);

    // The same checks on a raster type's properties (CreateRasterTypePropsAsync's object), by its type name.
    internal static bool IsNITF(object props) => IsNITF(RasterTypeNameOf(props));

    internal static bool IsSatellite(object props) => IsSatellite(RasterTypeNameOf(props));

    internal static bool IsScientific(object props) => IsScientific(RasterTypeNameOf(props));

    private static string RasterTypeNameOf(object props) => props == null ? null : (string)((dynamic)props).RasterTypeName;

    /// <summary>Whether the user may pick the processing template of an item: only types that offer more than one.</summary>
    internal static bool CanChangeProcessingItemTemplate(object props)
    {
      if (props == null) return false;
      var allProps = ((dynamic)props).AllProps as INativePropertySet;
      return GetStrings(allProps, "ProcessingTemplates").Count > 1;
    }

    /// <summary>The processing templates the type offers for the product type ("ProcessingTemplates_<product>" where it names them per product).</summary>
    internal static List<string> GetProcessingTemplates(INativePropertySet allProps, string productType)
    {
      var perProduct = string.IsNullOrEmpty(productType) ? new List<string>() : GetStrings(allProps, "ProcessingTemplates_" + productType);
      return (perProduct.Count > 0 ? perProduct : GetStrings(allProps, "ProcessingTemplates")).ToList();
    }

    internal static string GetDefaultProductType(INativePropertySet allProps) =>
      GetValue<string>(allProps, "ProductType") ?? GetStrings(allProps, "ProductTypes").FirstOrDefault() ?? string.Empty;

    internal static string GetDefaultItemProcessingTemplate(INativePropertySet allProps) =>
      GetValue<string>(allProps, "ProcessingTemplate") ?? GetStrings(allProps, "ProcessingTemplates").FirstOrDefault() ?? string.Empty;

    internal static bool SupportsOrthorectification(INativePropertySet allProps) => GetValue<bool?>(allProps, "SupportsOrthorectification") ?? false;

    /// <summary>The elevation the orthorectification uses unless the user changes it; no DEM given means a constant Z.</summary>
    internal static (string elevSourceType, double constantZ, string elevSource, double zFactor, double zOffset, bool geoidCorrection) GetOrthorectificationProps(INativePropertySet allProps)
    {
      var dem = GetValue<string>(allProps, "DEM") ?? string.Empty;
      return (string.IsNullOrEmpty(dem) ? RasterResources.ConstantZ : RasterResources.DEM,
              GetValue<double?>(allProps, "ConstantZ") ?? 0.0,
              dem,
              GetValue<double?>(allProps, "ZFactor") ?? 1.0,
              GetValue<double?>(allProps, "ZOffset") ?? 0.0,
              GetValue<bool?>(allProps, "GeoidCorrection") ?? false);
    }

    /// <summary>Pansharpening applies only where the type supports it and the item's template is a pansharpened one.</summary>
    internal static bool SupportsPansharpening(INativePropertySet allProps, string processingTemplate) =>
      (GetValue<bool?>(allProps, "SupportsPansharpening") ?? false)
      && (processingTemplate?.IndexOf("Pansharpen", StringComparison.OrdinalIgnoreCase) ?? -1) >= 0;

    /// <summary>Pansharpen type and sharpen filter are the indices of RasterTypeUtils' lists; the weights are the band weights as text.</summary>
    internal static (int panshrpType, int sharpenFilterType, string bandWeights) GetPansharpeningProps(INativePropertySet allProps) =>
      (GetValue<int?>(allProps, "PansharpenType") ?? 2,
       GetValue<int?>(allProps, "SharpenFilterType") ?? 0,
       GetValue<string>(allProps, "PansharpenWeights") ?? string.Empty);

    /// <summary>The band mapping a satellite type gives its bands; null where the type gives none.</summary>
    internal static object GetDefaultBandMapping(INativePropertySet allProps) => GetValue<object>(allProps, "BandMapping");

    /// <summary>A custom band mapping starts with no bands; the user adds them.</summary>
    internal static IList<IDictionary<string, object>> GetDefaultCustomBandMapping() => new List<IDictionary<string, object>>();

    internal static string RasterResamplingTypeToString(RasterResamplingType resamplingType) =>
      resamplingType == RasterResamplingType.NearestNeighbor ? "NEAREST" : "BILINEAR";

    internal static string RasterResamplingTypeToString(object props) =>
      RasterResamplingTypeToString((RasterResamplingType)((dynamic)props).ResamplingType);

    private static readonly string[] PansharpenTypeNames = { "IHS", "Brovey", "Esri", "SimpleMean", "Gram-Schmidt" };
    private static readonly string[] SharpenFilterTypeNames = { "None", "Sharpen", "SharpenMore" };

    internal static string PansharpeningTypeToString(object props) => NameAt(PansharpenTypeNames, (int)((dynamic)props).PansharpenType);

    internal static string SharpeningFilterTypeToString(object props) => NameAt(SharpenFilterTypeNames, (int)((dynamic)props).PSSharpenFilterType);

    private static string NameAt(string[] names, int index) => index >= 0 && index < names.Length ? names[index] : names[0];

    /// <summary>A value of the type's current parameters, else of the set itself; default where neither holds it.</summary>
    private static T GetValue<T>(INativePropertySet allProps, string key)
    {
      if (allProps == null) return default;
      var current = allProps.ContainsKey("CurrentParameters") ? allProps.GetValue("CurrentParameters") as INativePropertySet : null;
      object value = current != null && current.ContainsKey(key) ? current.GetValue(key)
        : allProps.ContainsKey(key) ? allProps.GetValue(key) : null;
      if (value == null) return default;
      if (value is T t) return t;
      var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
      try { return (T)Convert.ChangeType(value, target, System.Globalization.CultureInfo.InvariantCulture); }
      catch (Exception) { return default; }
    }

    /// <summary>A list value: an array of names, or names separated by ';'.</summary>
    private static IList<string> GetStrings(INativePropertySet allProps, string key)
    {
      var value = GetValue<object>(allProps, key);
      if (value is string s) return s.Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
      if (value is System.Collections.IEnumerable e) return e.Cast<object>().Select(o => o?.ToString()).Where(o => !string.IsNullOrEmpty(o)).ToList();
      return new List<string>();
    }
  }
}
