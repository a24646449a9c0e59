using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Internal.Analyst3D.Wizards.Helpers
{
  /// <summary>What kind of catalog item the wizards are handed.</summary>
  internal static class ItemExtensions
  {
    public static bool IsFeatureClass(this Item item) => ItemInfoHelper.IsFeatureClass(item);
  }
}
