using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterProcessing;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterProcessing
{
  /// <summary>
  /// The raster functions the program offers: the system functions of the registry file that
  /// ships beside the program (Resources\RasterFunctions\RasterFunctionsRegistry.xml, its
  /// well-known templates in the Templates folder there), read once, and the search over them.
  /// </summary>
  internal static class RasterFunctionsManager
  {
    private static readonly object _lock = new object();
    private static RasterFunctionsRegistry _registry;
    private static string _registryPath;

    /// <summary>The folder of the registry file; the program's Resources\RasterFunctions unless set.</summary>
    internal static string RegistryFolder
    {
      get => _registryPath ?? Path.Combine(ArcGIS.Desktop.Internal.Framework.FrameworkApplication.InstallPath, "Resources", "RasterFunctions");
      set
      {
        lock (_lock)
        {
          _registryPath = value;
          _registry = null;
        }
      }
    }

    /// <summary>The registry of the system functions; null when its file can't be read.</summary>
    public static RasterFunctionsRegistry GetRasterFunctionsRegistry()
    {
      lock (_lock)
      {
        if (_registry != null)
          return _registry;
        try
        {
          var path = Path.Combine(RegistryFolder, "RasterFunctionsRegistry.xml");
          if (!File.Exists(path))
            return null;
          RasterFunctionsRegistry.WellKnownTemplatesFolder = Path.Combine(RegistryFolder, "Templates");
          _registry = RasterFunctionsRegistry.FromXml(File.ReadAllText(path));
        }
        catch (Exception ex)
        {
          DataSourcesRasterUtils.ProcessException(nameof(RasterFunctionsManager), nameof(GetRasterFunctionsRegistry), ex);
        }
        return _registry;
      }
    }

    /// <summary>Whether a category of that type has that name (case ignored); only system categories are known.</summary>
    public static bool DoesCategoryExist(string name, esriRasterFunctionCategoryType categoryType)
    {
      if (categoryType != esriRasterFunctionCategoryType.System)
        return false;
      return GetRasterFunctionsRegistry()?.GetAllCategories()
        .Any(category => string.Equals(category.DisplayName, name, StringComparison.OrdinalIgnoreCase)) ?? false;
    }

    /// <summary>Whether the category of that ID holds a function of that name (case ignored).</summary>
    public static bool DoesFunctionExist(string name, esriRasterFunctionCategoryType categoryType, string categoryID)
    {
      if (categoryType != esriRasterFunctionCategoryType.System)
        return false;
      return GetRasterFunctionsRegistry()?.GetFunctionsInCategory(categoryID)
        .Any(definition => string.Equals(definition.Name, name, StringComparison.OrdinalIgnoreCase)) ?? false;
    }

    /// <summary>
    /// The system functions whose name, description or tags match the search text; '*' stands
    /// for any text, so "*" finds every function.
    /// </summary>
    public static Task<IEnumerable<RasterFunctionItem>> SearchAsync(string searchText)
    {
      return Task.Run(() =>
      {
        var definitions = GetRasterFunctionsRegistry()?.Definitions ?? new RFxDefinition[0];
        var pattern = new Regex("^.*" + string.Join(".*", (searchText ?? string.Empty).Split('*').Select(Regex.Escape)) + ".*$",
          RegexOptions.IgnoreCase | RegexOptions.Singleline);
        return (IEnumerable<RasterFunctionItem>)definitions
          .Where(definition => pattern.IsMatch(definition.Name ?? string.Empty) || pattern.IsMatch(definition.Description ?? string.Empty)
            || pattern.IsMatch(definition.Tags ?? string.Empty))
          .Select(definition => new RasterFunctionItem(definition))
          .ToList();
      });
    }
  }
}
