using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ArcGIS.Desktop.Internal.Core;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// The living atlas of the online portal: its description (version, category schema, the groups
  /// its content is shared to), the categories and regions a search of it can be narrowed to.
  /// Read once from the portal's browse service.
  /// </summary>
  public class LivingAtlasManager
  {
    private readonly object _lock = new object();

    internal bool IsInitialized { get; private set; }

    internal PortalSelfInfo PortalSelfInfo { get; private set; }

    internal List<LivingAtlasCategory> LivingAtlasCategoryList { get; } = new List<LivingAtlasCategory>();

    internal List<CoreModule.LivingAtlasRegion> Regions { get; private set; }

    /// <summary>Raised when the portal changed and the living atlas was read again.</summary>
    internal event System.EventHandler PortalChanged;

    internal void NotifyPortalChanged() => PortalChanged?.Invoke(this, System.EventArgs.Empty);

    /// <summary>Reads the description, categories and regions; later calls do nothing unless it is to be read again.</summary>
    internal void Initialize(bool reinitialize = false)
    {
      lock (_lock)
      {
        if (IsInitialized && !reinitialize)
          return;
        IsInitialized = false;
        var service = CoreModule.AGOBrowseService;
        if (service == null)
          return;
        PortalSelfInfo = JsonConvert.DeserializeObject<PortalSelfInfo>(service.GetEsriSelf() ?? string.Empty);
        LivingAtlasCategoryList.Clear();
        foreach (var schema in PortalSelfInfo?.categorySchema?.CategorySchema ?? Enumerable.Empty<CategoryDeserializeObject>())
          LivingAtlasCategoryList.AddRange((schema.Categories ?? new List<CategoryDeserializeObject>()).Select(c => ToCategory(c, "/" + schema.Title)));
        Regions = JsonConvert.DeserializeObject<CoreModule.LivingAtlasRegions>(service.GetLivingAtlasRegions(CultureInfo.CurrentUICulture.Name) ?? string.Empty)?.Region
          ?? new List<CoreModule.LivingAtlasRegion>();
        IsInitialized = true;
      }
    }

    private static LivingAtlasCategory ToCategory(CategoryDeserializeObject category, string parentPath)
    {
      string path = parentPath + "/" + category.Title;
      var result = new LivingAtlasCategory(string.IsNullOrEmpty(category.DisplayName) ? category.Title : category.DisplayName, path);
      foreach (var child in category.Categories ?? new List<CategoryDeserializeObject>())
        result.Children.Add(ToCategory(child, path));
      return result;
    }
  }
}
