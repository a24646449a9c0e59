using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// This class manages the querying and modification of the portal's traffic 
  /// data service for the World Traffic patch.
  /// </summary>
  public static class PortalTrafficDataService
  {
    /// <summary>
    /// Get portal self description.
    /// </summary>
    public static async Task<PortalDescriptionResponse> GetPortalDescriptionAsync(ArcGISPortal portal)
    {
      // f=pjson is in the query string and no body is passed, so the helper sends a GET.
      string request = $"sharing/rest/portals/self?f=pjson";
      string url = PortalRequestHelper.UrlAppend(portal, request);
      string exceptionMessage = TrafficSettingsPropertyPageViewRes.LiveTrafficSetupErrorQueryingData;

      string responseString = await PortalRequestHelper.MakeRequestAndCheckResponse(url, exceptionMessage);
      // No fields are checked here; callers must deal with a null result or null nested members.
      return JsonConvert.DeserializeObject<PortalDescriptionResponse>(responseString);
    }

    /// <summary>
    /// Get Portal's itemID of the current Traffic Data Service URL.
    /// </summary>
    public static async Task<string> GetPortalTrafficDataServiceItemIDAsync(ArcGISPortal portal)
    {
      // Any missing link in helperServices.trafficData.url gives null, which is reported as a
      // failed service connection.
      string url = (await GetPortalDescriptionAsync(portal))?.helperServices?.trafficData?.url;
      string exceptionMessage = TrafficSettingsPropertyPageViewRes.LiveTrafficSetupResponseErrorFailedServiceConnection;
      if (string.IsNullOrWhiteSpace(url))
        throw new Exception(exceptionMessage);
      // For example, ".../sharing/servers/abc123/rest/services/World/Traffic/MapServer" yields
      // "abc123"; a URL without both markers yields null and also throws.
      string itemID = ExtractItemID(url);
      if (string.IsNullOrWhiteSpace(itemID))
        throw new Exception(exceptionMessage);
      return itemID;
    }

    /// <summary>
    /// Get default ArcGIS Online traffic data service URL.
    /// </summary>
    public static async Task<string> GetTrafficDataServiceURLAsync()
    {
      HttpContent content = new FormUrlEncodedContent(new[] { new System.Collections.Generic.KeyValuePair<string, string>("f", "json") });
      string exceptionMessage = TrafficSettingsPropertyPageViewRes.LiveTrafficSetupResponseErrorFailedServiceConnection;

      string responseString = await PortalRequestHelper.MakeRequestAndCheckResponse("https://www.arcgis.com/sharing/rest/portals/self", exceptionMessage, content, false);
      PortalDescriptionResponse response = JsonConvert.DeserializeObject<PortalDescriptionResponse>(responseString);
      if (string.IsNullOrWhiteSpace(response?.helperServices?.trafficData?.url))
        throw new Exception(exceptionMessage);
      return response.helperServices.trafficData.url;
    }

    /// <summary>
    /// Set the traffic data service URL and item ID in Server Settings.
    /// </summary>
    public static async Task UpdatePortalTrafficDataServiceAsync(ArcGISPortal portal, string trafficServiceUrl, string itemID)
    {
      // Builds the JSON object {"url": ..., "itemId": ...} by string interpolation and sends it as
      // the value of a single form field.
      var trafficDataService = $"{{ \"url\": \"{trafficServiceUrl}\", \"itemId\": \"{itemID}\"}}";

      HttpContent content = new FormUrlEncodedContent(new[]
      {
        new System.Collections.Generic.KeyValuePair<string, string>("clearEmptyFields", "true"),
        new System.Collections.Generic.KeyValuePair<string, string>("trafficDataService", trafficDataService),
        new System.Collections.Generic.KeyValuePair<string, string>("f", "json")
      });

      string request = $"sharing/rest/portals/self/update";
      string url = PortalRequestHelper.UrlAppend(portal, request);
      string exceptionMessage = TrafficSettingsPropertyPageViewRes.LiveTrafficSetupResponseErrorItemNotAccessible;

      string responseString = await PortalRequestHelper.MakeRequestAndCheckResponse(url, exceptionMessage, content);
      UpdatePortalResponse response = JsonConvert.DeserializeObject<UpdatePortalResponse>(responseString);
      // A null response or a missing success flag counts as a failure.
      if (response?.success != true)
      {
        throw new Exception(exceptionMessage);
      }
    }

    /// <summary>
    /// A public counterpart of the helper's internal error class with the same shape, returned to
    /// callers of CheckTrafficDataServiceAsync.
    /// </summary>
    public sealed class ServiceErrorResponse
    {
      public Error error;

      public sealed class Error
      {
        public int code;
        public int subcode;
        public string messageCode;
        public string message;
        public string[] details;
      }
    }

    /// <summary>
    /// This file reads only helperServices.trafficData.url; isPortal and user.role are deserialized
    /// for callers.
    /// </summary>
    public sealed class PortalDescriptionResponse
    {
      public bool isPortal;
      public HelperServices helperServices;
      public User user;

      public sealed class HelperServices
      {
        public TrafficData trafficData;

        public sealed class TrafficData
        {
          public string url;
        }
      }

      public sealed class User
      {
        public string role;
      }
    }

    internal sealed class UpdatePortalResponse
    {
      public bool success;  // true or false
    }

    /// <summary>
    /// Check traffic service data for pulse, http errors.
    /// </summary>
    public static async Task<ServiceErrorResponse> CheckTrafficDataServiceAsync(string trafficServiceUrl)
    {
      HttpContent query = new FormUrlEncodedContent(new[] { new System.Collections.Generic.KeyValuePair<string, string>("f", "json") });

      string responseString;
      try
      {
        // SubmitPortalRequest is called directly instead of MakeRequestAndCheckResponse, so a REST
        // error body is returned to the caller instead of thrown; only HTTP failures throw.
        responseString = await PortalRequestHelper.SubmitPortalRequest(trafficServiceUrl, query);
      }
      catch (HttpRequestException e)
      {
        string exceptionMessage = TrafficSettingsPropertyPageViewRes.LiveTrafficSetupErrorQueryingData;
        PortalRequestHelper.CheckResponseError(e.Message, exceptionMessage);
        throw new Exception(string.Format(TrafficSettingsPropertyPageViewRes.Message_And_Extra_Details_Format2Arg, exceptionMessage, e.Message));
      }

      // A body without an error member gives a result whose error is null, which means the service
      // reported no error.
      return JsonConvert.DeserializeObject<ServiceErrorResponse>(responseString);
    }

    /// <summary>
    /// endDate is read as Unix time in milliseconds by ValidateOrgSupportsTrafficAsync.
    /// </summary>
    internal sealed class ValidateOrgSupportsTrafficResponse
    {
      public OrgCapabilities[] orgCapabilities;

      internal sealed class OrgCapabilities
      {
        public string id;
        public string status;
        public long endDate;
      }
    }

    /// <summary>
    /// Check that account has access to the World Traffic live feed patch. 
    /// </summary>
    public static async Task ValidateOrgSupportsTrafficAsync(string token)
    {
      // The token goes in the form body, and the request uses the ArcGIS Online path because false
      // is passed below.
      HttpContent content = new FormUrlEncodedContent(new[]
      {
        new System.Collections.Generic.KeyValuePair<string, string>("token", token),
        new System.Collections.Generic.KeyValuePair<string, string>("f", "json")
      });

      string orgMissingMessage = TrafficSettingsPropertyPageViewRes.LiveTrafficSetupErrorMissingTrafficExtension;
      string responseString =
        await PortalRequestHelper.MakeRequestAndCheckResponse(
          "https://www.arcgis.com/sharing/rest/portals/self/subscriptionInfo", orgMissingMessage, content,
          false);
      ValidateOrgSupportsTrafficResponse response = JsonConvert.DeserializeObject<ValidateOrgSupportsTrafficResponse>(responseString);
      // A reply with no orgCapabilities array is reported the same way as a missing traffic
      // capability.
      if (response?.orgCapabilities == null)
        throw new Exception(orgMissingMessage);

      // The match on "liveTraffic" is exact and case-sensitive; if several entries match, only the
      // first is used.
      ValidateOrgSupportsTrafficResponse.OrgCapabilities trafficLicense = response.orgCapabilities.Where(org => org.id == "liveTraffic").FirstOrDefault();
      if (trafficLicense == null)
        throw new Exception(orgMissingMessage);

      // Any status other than exactly "active" gives the disabled message, not the missing one.
      if (trafficLicense.status != "active")
      {
        throw new Exception(TrafficSettingsPropertyPageViewRes.LiveTrafficSetupErrorDisabledTrafficExtension);
      }
      // An endDate missing from the JSON deserializes as 0, which is the Unix epoch, so it always
      // counts as expired.
      DateTime licenseEndDate = DateTimeOffset.FromUnixTimeMilliseconds(trafficLicense.endDate).DateTime;
      DateTime now = DateTime.Now;
      if (licenseEndDate.CompareTo(now) < 0)
      {
        throw new Exception(string.Format(TrafficSettingsPropertyPageViewRes.LiveTrafficSetupErrorExpiredTrafficExtension1Arg, licenseEndDate.ToLongDateString()));
      }
    }

    /// <summary>
    /// Extract portal item ID from the traffic data service url.
    /// </summary>
    private static string ExtractItemID(string trafficServiceUrl)
    {
      // Both markers are found with ordinal, case-sensitive searches, and the first
      // "/rest/services/" occurrence is taken as the end.
      int startIndex = trafficServiceUrl.IndexOf("/sharing/servers/", StringComparison.Ordinal);
      int startPtCharacter = startIndex < 0 ? -1 : startIndex + "/sharing/servers/".Length;
      int endPtCharacter = trafficServiceUrl.IndexOf("/rest/services/", StringComparison.Ordinal);
      // Null is returned if either marker is missing or if "/rest/services/" comes before the
      // servers segment; equal positions give an empty string, which the caller rejects as blank.
      if (startPtCharacter <= 0 || endPtCharacter <= 0 || startPtCharacter > endPtCharacter)
        return null;
      return trafficServiceUrl.Substring(startPtCharacter, endPtCharacter - startPtCharacter);
    }
  }
}
