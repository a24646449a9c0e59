using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public static partial class StyleUtil
  {
    /// <summary>The item of the type with the key in the named style (on the queued thread); null when there is none.</summary>
    public static StyleItemInternal LookupStyleItem(StyleItemType type, string styleName, string key)
    {
      var item = ServiceManager.Find<IStyleService>()?.LookupStyleItem(type, styleName, key);
      return item == null ? null
        : new StyleItemInternal(item.GetType(), item.GetXml()) { Name = item.GetName(), ID = item.GetKey(), Group = item.GetCategory(), Container = item.GetStylePath() };
    }
  }
}
