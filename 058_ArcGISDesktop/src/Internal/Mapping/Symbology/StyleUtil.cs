using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public static partial class StyleUtil
  {
    /// <summary>How the project holds a style, as the style service's flags tell.</summary>
    [System.Flags]
    public enum StyleFlags
    {
      None = 0,
      Referenced = 1
    }

    /// <summary>The item of the type with the key in the named style (on the queued thread); null when there is none.</summary>
    public static StyleItemInternal LookupStyleItem(StyleItemType type, string styleName, string key)
    {
      var item = ServiceManager.Find<IStyleService>()?.LookupStyleItem(type, styleName, key);
      return item == null ? null : new StyleItemInternal(item);
    }
  }
}
