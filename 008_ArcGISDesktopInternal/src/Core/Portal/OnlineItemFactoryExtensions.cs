/*
 * Builds an OnlineItem from a deserialized item record: selected fields are copied into a string
 * dictionary under fixed keys, the factory's CreateOnlineItemPrivate creates the item from the
 * ItemInfoValue, and Init receives the dictionary.
 */
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Internal.Catalog;
using ESRI.ArcGIS.ItemIndex;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Core.Portal
{
  /// <summary>
  /// OnlineItemFactory extension methods.
  /// </summary>
  internal static class OnlineItemFactoryExtensions
  {
    /// <summary>
    /// Create a new OnlineItem object.
    /// </summary>
    public static OnlineItem CreateOnlineItem(this OnlineItemFactory factory, OnlineItemDeserializeObject deserializeObj, ItemInfoValue iiv, string baseUri)
    {
      Dictionary<string, string> kvs = new Dictionary<string, string>();
      // A null Access becomes an empty string; Owner, OwnerFolder, SortOrder and SortField are
      // stored as they are, so their values may be null.
      kvs.Add("access", deserializeObj.Access ?? "");
      kvs.Add("baseurl", baseUri);
      string created = "";
      // A Created of zero or less is stored as an empty string; otherwise only the digit
      // characters of its text form are kept.
      if (deserializeObj.Created > 0)
      {
        created = new string(deserializeObj.Created.ToString().Where(char.IsDigit).ToArray());
      }
      kvs.Add("created", created);
      kvs.Add("owner", deserializeObj.Owner);
      kvs.Add("ownerFolder", deserializeObj.OwnerFolder);
      kvs.Add("sortOrder", deserializeObj.SortOrder);
      kvs.Add("sortField", deserializeObj.SortField);

      // The dictionary is built before the item exists and handed over whole through Init.
      return factory.CreateOnlineItemPrivate(iiv).Init(kvs);
    }
  }
}
