/*
 * HTTP plumbing shared by the portal REST calls. MakeRequestAndCheckResponse sends a GET or POST
 * through EsriHttpClient, turns a non-success status into HttpRequestException, then scans the
 * returned JSON for a REST "error" object and rethrows it as an Exception led by the caller's
 * message. The body is checked even after a success status, so an error object returned with HTTP
 * 200 still surfaces. UrlAppend joins a relative REST path to the portal URL for callers.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;
using Newtonsoft.Json;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// Helper class for portal requests.
  /// </summary>
  [ExcludeFromCodeCoverage]
  internal static class PortalRequestHelper
  {
    internal static async Task<string> MakeRequestAndCheckResponse(string request, string exceptionMessage,
      HttpContent postContent = null, bool isPortalRequest = true)
    {
      string responseString;
      try
      {
        // Portal requests use GET when postContent is null and POST otherwise; with
        // isPortalRequest false the request is always posted, even with null content.
        if (isPortalRequest)
        {
          if (postContent != null)
            responseString = await SubmitPortalRequest(request, postContent);
          else
            responseString = await SubmitPortalRequest(request);
        }
        else
          responseString = await SubmitArcgisOnlineRequest(request, postContent);
      }
      catch (HttpRequestException se)
      {
        // The exception text is checked as JSON first; CheckResponseError only throws if that text
        // parses to an error object, otherwise the combined message below is thrown.
        CheckResponseError(se.Message, exceptionMessage);
        throw new Exception(string.Format(TrafficSettingsPropertyPageViewRes.Message_And_Extra_Details_Format2Arg, exceptionMessage, se.Message));
      }
      // This runs on every successful body, because REST errors can arrive with a success status.
      CheckResponseError(responseString, exceptionMessage);
      return responseString;
    }

    /// <summary>
    /// Append extra URL request to user's portal URL.
    /// </summary>
    internal static string UrlAppend(ArcGISPortal portal, string path)
    {
      return portal.PortalUri.AbsoluteUri.TrimEnd('/') + "/" + path;
    }

    /// <summary>
    /// Check REST json output for errors.
    /// </summary>
    internal static void CheckResponseError(string json, string exceptionMessage)
    {
      ServiceErrorResponse response;
      try
      {
        response = JsonConvert.DeserializeObject<ServiceErrorResponse>(json);
      }
      catch
      {
        // A body that is not valid JSON, or does not fit the error shape, is treated as having no
        // error.
        return;
      }

      // A JSON body without an "error" member deserializes with error null and passes.
      if (response?.error != null)
      {
        // When details is null, an empty details string is used in the formatted message.
        string details = string.Join(",", response.error.details ?? Array.Empty<string>());
        // Details are joined with commas, so ["a","b"] becomes "a,b", and are combined with the
        // REST message before the caller's message is added in front.
        string extraDetails = string.Format(TrafficSettingsPropertyPageViewRes.Message_And_Extra_Details_Format2Arg, response.error.message, details);
        throw new Exception(string.Format(TrafficSettingsPropertyPageViewRes.Message_And_Extra_Details_Parethensis_Format2Arg, exceptionMessage, extraDetails));
      }
    }

    /// <summary>
    /// Submit REST URL and return REST json to client. Throws HttpRequestException.
    /// </summary>
    internal static Task<string> SubmitPortalRequest(string request)
    {
      // A new client is created for each call; Get and Post return the response itself, so the
      // HTTP exchange finishes before the returned Task exists.
      var httpClient= new EsriHttpClient();
      return ProcessResponse(httpClient.Get(request));
    }
    internal static Task<string> SubmitPortalRequest(string request, HttpContent content)
    {
      var httpClient= new EsriHttpClient();
      return ProcessResponse(httpClient.Post(request, content));
    }
    /// <summary>
    /// Unlike the portal overloads, this awaits PostAsync, and the status check is done inline
    /// rather than through ProcessResponse.
    /// </summary>
    internal static async Task<string> SubmitArcgisOnlineRequest(string request, HttpContent content)
    {
      var httpClient= new EsriHttpClient();
      EsriHttpResponseMessage response = await httpClient.PostAsync(request, content);
      if (!response.IsSuccessStatusCode)
      {
        throw new HttpRequestException($"Request failed: status code {response.StatusCode}");
      }
      return await response.Content.ReadAsStringAsync();
    }

    // Throws HttpRequestException.
    private static Task<string> ProcessResponse(EsriHttpResponseMessage response)
    {
      // The status code is put into the message text, and MakeRequestAndCheckResponse passes that
      // text on in its combined message.
      if (!response.IsSuccessStatusCode)
      {
        throw new HttpRequestException($"Request failed: status code {response.StatusCode}");
      }

      return response.Content.ReadAsStringAsync();
    }

    /// <summary>
    /// This class instantiates with the json output of REST call in case of an error.
    /// </summary>
    internal class ServiceErrorResponse
    {
      /// <summary>
      /// Mirrors a {"error":{...}} reply; only message and details are read by CheckResponseError.
      /// </summary>
      public Error error;

      public class Error
      {
        public int code;
        public int subcode;
        public string messageCode;
        public string message;
        public string[] details;
      }
    }
  }
}
