using ArcGIS.Desktop.Internal.Core;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>An item record's extra properties (its parallel name and value lists), read and added by name.</summary>
  internal static class ItemInfoValueExtensions
  {
    public static string GetPropertyValue(this ItemInfoValue iiv, string propName) => ItemInfoUtils.GetPropertyValue(ref iiv, propName);

    public static void AppendPropertyValue(this ref ItemInfoValue iiv, string propName, string value) => ItemInfoUtils.AppendPropertyValue(ref iiv, propName, value);
  }
}
