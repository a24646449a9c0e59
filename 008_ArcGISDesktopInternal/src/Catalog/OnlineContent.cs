/*
 * Fills a catalog container node with the folders and items that the online browse service returns
 * for its content query. Fetch gets a source URI and a JSON response from the service and
 * deserializes the response into an OnlineResponse. Each folder, and each item that passes the
 * type filter, becomes a child Item model, with folders first. IsLoading and IsStale are held for
 * the duration of the fetch.
 */
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Catalog.Properties;
using System;
using System.Web.Script.Serialization;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Catalog
{
  internal class OnlineContent : OnlineBaseModel
  {
    public OnlineContent()
      : base(ProvideItemInfo())
    {
      GroupSortOrder = 1000;  // Want content to sort last, after online
    }
    public OnlineContent(ItemInfoValue iiv) : base(iiv)
    {
      GroupSortOrder = 1000;  // Want content to sort last, after online
    }

    private static ESRI.ArcGIS.ItemIndex.ItemInfoValue ProvideItemInfo()
    {
      return new ESRI.ArcGIS.ItemIndex.ItemInfoValue()
      {
        title = Resources.ProjectOnlineAllOnline,
        name = Resources.ProjectOnlineAllOnline,
        isContainer = true.ToString(),
        typeID = "esri_browsePlaces_Online_FeaturedItems"
      };
    }

    protected internal override void Fetch(BrowseConcerns concerns)
    {
      // A refresh marks the node stale while it loads. The finally block clears the flag whether
      // the fetch succeeds, returns early or throws.
      if (concerns.IsRefresh)
        IsStale = true;

      try
      {
        IsLoading = true;

        var portalURL = GeoDatabaseModule.AGOBrowseService.GetContentItemSourceUri();
        var contentResponse = GeoDatabaseModule.AGOBrowseService.GetContentUsers();
        var serializer = new JavaScriptSerializer();
        // The limit is raised to the largest value, because the serializer's default limit would
        // make Deserialize throw on a large content listing.
        serializer.MaxJsonLength = Int32.MaxValue;
        var response = serializer.Deserialize<OnlineResponse>(contentResponse);

        // Children are cleared before the null check, so a null response leaves the node empty
        // instead of keeping the previous listing.
        ClearChildren();

        if (response == null)	// Could happen if not online.
          return;

        response.Validate();
        var newKids = new List<ArcGIS.Desktop.Core.Item>();
        if (response.Folders != null)
        {
          foreach (var folder in response.Folders)
          {
            ArcGIS.Desktop.Core.Item newItem = null;
            try
            {
              newItem = folder.CreateModel(OnlineItemType.Folder, portalURL, "", "");
            }
            catch (System.Exception )
            {
              // User has come across a folder with malformed JSON.
              continue;
            }
            if (newItem != null)
              newKids.Add(newItem);
          }
        }
        if (response.Items != null)
        {
          foreach (var item in OnlineTypes.FilterOnlineTypes(response.Items, concerns))
          {
            // Each item is parented to the response's current folder when it has one; otherwise an
            // empty ID is passed.
            var parentID = (response.CurrentFolder != null) ? response.CurrentFolder.ID : "";
            ArcGIS.Desktop.Core.Item newItem = null;
            try
            {
              newItem = item.CreateModel(OnlineItemType.ItemData, portalURL, parentID, "");
            }
            catch (System.Exception )
            {
              // User has come across a featured item with malformed JSON.
              continue;
            }
            if (newItem != null)
              newKids.Add(newItem);
          }
        }
        AddRangeToChildren(newKids, false);  // We did our concern filtering above because we needed to count items accurately.
      }
      catch (System.Exception )
      {
      }
      finally
      {
        IsLoading = false;
        IsStale = false;
      }
    }
  }
}
