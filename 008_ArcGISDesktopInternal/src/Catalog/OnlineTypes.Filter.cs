/*
 * Narrows deserialized portal entries to the types the browse filter allows. Each entry's type id
 * is worked out from its name, type and comma-joined keywords, then checked against the allow and
 * deny sets. Where is lazy, so these lookups run each time the result is enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Internal.Catalog
{
  internal static partial class OnlineTypes
  {
    /// <summary>The portal's items whose type the browse's filter lets through (all of them when it has no filter).</summary>
    internal static IEnumerable<OnlineItemDeserializeObject> FilterOnlineTypes(IEnumerable<OnlineItemDeserializeObject> items, BrowseConcerns concerns)
    {
      var filter = concerns?.BrowseFilter as IInternalBrowseFilter;
      // A missing filter, or one without the internal interface, lets every entry through
      // unchanged.
      if (filter == null)
        return items;
      return items.Where(item =>
      {
        string typeID = GeoDatabaseModule.ItemInfoService.GetPortalItemTypeID(item.Name, item.Type,
          item.TypeKeywords == null ? string.Empty : string.Join(", ", item.TypeKeywords));
        // An empty or null allow set allows every type, and the deny set still applies. For
        // example, with allow {A} and deny {A}, A is excluded.
        return (filter.AllowSet == null || filter.AllowSet.Count == 0 || filter.AllowSet.Contains(typeID))
          && (filter.DenySet == null || !filter.DenySet.Contains(typeID));
      });
    }
  }
}
