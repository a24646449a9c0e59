/*
 * Extension methods that call the portal's sharing REST API to set up a traffic geoprocessing
 * item: create a folder, add an item holding service credentials, share it with the organization,
 * protect it, read its URL, update it, and get a token from ArcGIS Online. Most methods build a
 * form body ending in f=json, join a REST path to the portal URL with
 * PortalRequestHelper.UrlAppend, and post it through
 * PortalRequestHelper.MakeRequestAndCheckResponse, which throws on HTTP or REST errors. Each then
 * reads the JSON into a small nested response class and throws an Exception with a localized
 * message when the expected flag or value is missing. The folder and item IDs returned by the
 * create methods are the inputs the share, protect and update methods expect.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Security;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Core
{
  public static class ArcGISPortalExtensionsInternal
  {
    /// <summary>
    /// Create item
    /// </summary>
    public static async Task<string> CreatePortalItemInFolderAsync(this ArcGISPortal portal, string portalUsername, string folderID, string trafficServiceUrl, string username, SecureString password)
    {
      // The SecureString is converted to plain text and sent as servicePassword; the title embeds
      // the service username, so user "bob" gives "AGO World Traffic Data (bob)".
      HttpContent content = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>()
      {
        new KeyValuePair<string, string>("type", "Geoprocessing Service"),
        new KeyValuePair<string, string>("url", trafficServiceUrl),
        new KeyValuePair<string, string>("tags", "Tool, Service, Geoprocessing Service, ArcGIS Server"),
        new KeyValuePair<string, string>("title", "AGO World Traffic Data (" + username + ")"),
        new KeyValuePair<string, string>("serviceUsername", username),
        new KeyValuePair<string, string>("servicePassword", ArcGIS.Desktop.Catalog.DatabaseConnectionManager.SecureStringToString(password)),
        new KeyValuePair<string, string>("f", "json")
      });

      // A null or empty folderID adds the item to the user's root content; any other value inserts
      // it as a folder segment before addItem.
      string request = string.IsNullOrEmpty(folderID)
        ? $"sharing/rest/content/users/{portalUsername}/addItem"
        : $"sharing/rest/content/users/{portalUsername}/{folderID}/addItem";

      string url = PortalRequestHelper.UrlAppend(portal, request);
      // One localized message is passed to the helper and reused below, so transport failures,
      // REST error objects and missing fields all lead with the same text.
      string exceptionMessage = TrafficSettingsPropertyPageViewRes.LiveTrafficSetupResponseErrorFailedItemCreation;

      string jsonString = await PortalRequestHelper.MakeRequestAndCheckResponse(url, exceptionMessage, content);
      CreatePortalItemInFolderResponse response = JsonConvert.DeserializeObject<CreatePortalItemInFolderResponse>(jsonString);
      // The call fails if the body deserializes to null, if success is false, or if success is
      // true but id is blank.
      if (!(response?.success ?? false) || string.IsNullOrWhiteSpace(response?.id))
      {
        throw new Exception(exceptionMessage);
      }
      return response?.id;
    }

    /// <summary>
    /// Share portal item with organization.
    /// </summary>
    public static async Task SharePortalItemWithOrgAsync(this ArcGISPortal portal, string itemID, string portalUserName)
    {
      // everyone=false with org=true shares the item with the organization only, not publicly.
      HttpContent content = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>()
      {
        new KeyValuePair<string, string>("items", itemID),
        new KeyValuePair<string, string>("everyone", "false"),
        new KeyValuePair<string, string>("org", "true"),
        new KeyValuePair<string, string>("f", "json")
      });

      string request = $"sharing/rest/content/users/{portalUserName}/shareItems";
      string url = PortalRequestHelper.UrlAppend(portal, request);
      string exceptionMessage = TrafficSettingsPropertyPageViewRes.LiveTrafficSetupResponseErrorFailedItemShare;

      string jsonString = await PortalRequestHelper.MakeRequestAndCheckResponse(url, exceptionMessage, content);
      SharePortalItemWithOrgResponse response = JsonConvert.DeserializeObject<SharePortalItemWithOrgResponse>(jsonString);
      // Only the first entry in results is checked; a missing or empty results array counts as a
      // failure.
      if (!(response?.results?.FirstOrDefault()?.success ?? false))
      {
        throw new Exception(exceptionMessage);
      }
    }

    /// <summary>
    /// Disable item updates.
    /// </summary>
    public static async Task ProtectPortalItemAsync(this ArcGISPortal portal, string itemID, string portalUserName)
    {
      HttpContent content = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>()
        {
          new KeyValuePair<string, string>("f", "json")
        });

      // The item is addressed under the owning user's content path, so portalUserName must be the
      // owner of itemID.
      string request = $"sharing/rest/content/users/{portalUserName}/items/{itemID}/protect";
      string url = PortalRequestHelper.UrlAppend(portal, request);
      string exceptionMessage = TrafficSettingsPropertyPageViewRes.LiveTrafficSetupResponseErrorFailedItemShare;

      string jsonString = await PortalRequestHelper.MakeRequestAndCheckResponse(url, exceptionMessage, content);
      ProtectPortalItemResponse response = JsonConvert.DeserializeObject<ProtectPortalItemResponse>(jsonString);
      // Comparing with true makes a null response count as a failure.
      if (response?.success != true)
      {
        throw new Exception(exceptionMessage);
      }
    }

    /// <summary>
    /// Query the URL of a portal item.
    /// </summary>
    public static async Task<string> GetPortalItemInfoAsync(this ArcGISPortal portal, string itemID)
    {
      // Only f=json is sent; the item's url field is the only value read from the reply.
      HttpContent content = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>()
        {
          new KeyValuePair<string, string>("f", "json")
        });

      string request = $"sharing/rest/content/items/{itemID}";
      string url = PortalRequestHelper.UrlAppend(portal, request);
      string exceptionMessage = TrafficSettingsPropertyPageViewRes.LiveTrafficSetupResponseErrorItemNotAccessible;

      string jsonString = await PortalRequestHelper.MakeRequestAndCheckResponse(url, exceptionMessage, content);
      GetPortalItemInfoResponse response = JsonConvert.DeserializeObject<GetPortalItemInfoResponse>(jsonString);
      // An item that exists but has no url is treated the same as an inaccessible one.
      if (string.IsNullOrWhiteSpace(response?.url))
      {
        throw new Exception(exceptionMessage);
      }
      return response.url;
    }
    /// <summary>
    /// Update portal with new traffic service data.
    /// </summary>
    public static async Task UpdatePortalItemAsync(this ArcGISPortal portal, string portalUserName, string trafficServiceUrl,
      string itemID, string userName, SecureString password)
    {
      // Sends the same url and credential fields as item creation plus id, so the item's service
      // URL, username and password are all replaced in one call.
      HttpContent content = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>()
        {
          new KeyValuePair<string, string>("url", trafficServiceUrl),
          new KeyValuePair<string, string>("serviceUsername", userName),
          new KeyValuePair<string, string>("servicePassword", ArcGIS.Desktop.Catalog.DatabaseConnectionManager.SecureStringToString(password)),
          new KeyValuePair<string, string>("id", itemID),
          new KeyValuePair<string, string>("f", "json")
        });

      string request = $"sharing/rest/content/users/{portalUserName}/items/{itemID}/update";
      string url = PortalRequestHelper.UrlAppend(portal, request);
      string exceptionMessage = TrafficSettingsPropertyPageViewRes.LiveTrafficSetupResponseErrorFailedItemUpdate;

      string jsonString = await PortalRequestHelper.MakeRequestAndCheckResponse(url, exceptionMessage, content);
      UpdatePortalItemAsyncResponse response = JsonConvert.DeserializeObject<UpdatePortalItemAsyncResponse>(jsonString);
      if (response?.success != true)
      {
        throw new Exception(exceptionMessage);
      }
    }

    /// <summary>
    /// Validate user with AGOL org, return user's token.
    /// </summary>
    public static async Task<string> ValidateArcgisOnlineUserAsync(string username, SecureString password)
    {
      return await ValidateArcgisOnlineUserAsync("www.arcgis.com", username, password);
    }
    /// <summary>
    /// The URL is built directly from domain with https, not from a portal object, so this overload
    /// needs no signed-in portal.
    /// </summary>
    public static async Task<string> ValidateArcgisOnlineUserAsync(string domain, string username, SecureString password)
    {
      HttpContent content = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>()
      {
        new KeyValuePair<string, string>("username", username),
        new KeyValuePair<string, string>("password", ArcGIS.Desktop.Catalog.DatabaseConnectionManager.SecureStringToString(password)),
        new KeyValuePair<string, string>("referer", "https://www.arcgis.com"),
        new KeyValuePair<string, string>("f", "json")
      });

      string url = $"https://{domain}/sharing/rest/generateToken";
      string exceptionMessage = TrafficSettingsPropertyPageViewRes.LiveTrafficSetupResponseErrorNoToken;

      // Passing false sends the request through SubmitArcgisOnlineRequest, which awaits PostAsync
      // instead of the portal Post path.
      string jsonString = await PortalRequestHelper.MakeRequestAndCheckResponse(url, exceptionMessage, content, false);
      ValidatePortalUserResponse response = JsonConvert.DeserializeObject<ValidatePortalUserResponse>(jsonString);
      if (string.IsNullOrWhiteSpace(response?.token))
      {
        throw new Exception(exceptionMessage);
      }
      return response.token;
    }

    /// <summary>
    /// Create folder in the portal.
    /// </summary>
    public static async Task<string> CreatePortalFolderAsync(this ArcGISPortal portal, string portalUserName, string folderName)
    {
      HttpContent content = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>()
        {
          new KeyValuePair<string, string>("title", folderName),
          new KeyValuePair<string, string>("f", "json")
        });

      string request = $"sharing/rest/content/users/{portalUserName}/createFolder";
      string url = PortalRequestHelper.UrlAppend(portal, request);
      string exceptionMessage = TrafficSettingsPropertyPageViewRes.LiveTrafficSetupErrorFolderCreationFailed;

      string jsonString = await PortalRequestHelper.MakeRequestAndCheckResponse(url, exceptionMessage, content);
      CreatePortalFolderResponse response = JsonConvert.DeserializeObject<CreatePortalFolderResponse>(jsonString);
      // success and the folder id are checked separately, but both failures throw the same
      // message.
      if (response?.success != true)
      {
        throw new Exception(exceptionMessage);
      }
      if (string.IsNullOrWhiteSpace(response?.folder?.id))
      {
        throw new Exception(exceptionMessage);
      }

      return response.folder.id;
    }

    /// <summary>
    /// Lowercase field names match the REST JSON keys; CreatePortalItemInFolderAsync reads only
    /// success and id.
    /// </summary>
    internal class CreatePortalItemInFolderResponse
    {
      public bool success; // true or false
      public string id; // guid
      public string folder; // guid or null
    }

    /// <summary>
    /// results holds one entry per shared item; with a single item in the request, the first entry
    /// is its result.
    /// </summary>
    internal class SharePortalItemWithOrgResponse
    {
      public Results[] results;

      internal class Results
      {
        public string itemId;  // guid
        public bool success;  // true or false
      }
    }

    internal class ProtectPortalItemResponse
    {
      public bool success;  // true or false
    }

    internal class UpdatePortalItemAsyncResponse
    {
      public bool success;  // true or false
    }

    internal class GetPortalItemInfoResponse
    {
      public string url; // url to item
    }

    internal class ValidatePortalUserResponse
    {
      public string token;
    }

    /// <summary>
    /// success and folder.id are both required by CreatePortalFolderAsync; username and title are
    /// carried as returned.
    /// </summary>
    internal class CreatePortalFolderResponse
    {
      public bool success;  // true or false

      public Folder folder;

      internal class Folder
      {
        public string username; // username
        public string id;       // guid
        public string title;    // title
      }
    }
  }
}
