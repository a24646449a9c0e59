/*
 * Wraps a native HTTP client service that is looked up once through the framework's service
 * manager and cached in a static field. EsriHttpManager forwards GET, POST, PUT, DELETE, HEAD,
 * upload, file-download and multipart calls to that service. It turns the service's out-values
 * (body, status code, raw CRLF-separated header text) into EsriHttpResponseMessage objects or
 * success/ID tuples. EsriHttpClientInternal builds the full URI and request headers, fetches the
 * manager from the core module and sends each request through it. The manager registers itself
 * with the service when constructed and unregisters in its finalizer.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Collections.Generic;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  ///  The .NET equivaluent of the EsriHttpManager and AGSAsyncFileDownloadDEH/FileDownloadDEH classes.
  /// </summary>
  public sealed class EsriHttpManager : IEsriHttpClientSync
  {
    /// <summary>
    /// Construction triggers the service lookup through Advise, so the native service is located
    /// before any request is made.
    /// </summary>
    internal EsriHttpManager()
    {
      Advise();
    }

    /// <summary>
    /// Unregistration is tied to garbage collection of the manager rather than to an explicit
    /// dispose call.
    /// </summary>
    ~EsriHttpManager()
    {
      Unadvise();
    }

    private static IEsriHttpClientService _esriHttpClientService;
    /// <summary>
    /// The service is found lazily and then cached for all instances; if Find returns null, the
    /// lookup runs again on the next access.
    /// </summary>
    internal static IEsriHttpClientService EsriHttpClientNativeService
    {
      get
      {
        if (_esriHttpClientService == null)
          _esriHttpClientService = Framework.Utilities.ServiceManager.Find<IEsriHttpClientService>();
        return _esriHttpClientService;
      }
    }

    private void Advise()
    {
      // The manager registers itself as the sync callback only when the service supports
      // registration; otherwise nothing is registered.
      if (EsriHttpClientNativeService is Framework.Utilities.IDesktopServiceRegisterSync clientService)
        clientService.Advise(this);
    }

    private void Unadvise()
    {
      // Unadvise takes no argument, so it undoes whatever single registration the service holds.
      if (EsriHttpClientNativeService is Framework.Utilities.IDesktopServiceRegisterSync clientService)
        clientService.Unadvise();
    }

    private void PopulateResponseHeaders(string responseHeaders, ArcGIS.Desktop.Core.EsriHttpResponseMessage esriHttpResponseMsg)
    {
      string[] delimeters = new[] { "\r\n" };
      // Null header text becomes an empty array, and RemoveEmptyEntries drops blank lines such as
      // the one after a trailing CRLF.
      string[] lines = responseHeaders?.Split(delimeters, StringSplitOptions.RemoveEmptyEntries) ?? new string[0];
      foreach (string line in lines)
      {
        // Only the first colon separates the name from the value, so a value such as a date with
        // "15:37:31" is kept whole.
        string[] key_value = line.Split(new[] { ':' }, 2);
        // Lines without a colon, such as a status line, produce one part and are not added.
        if (key_value.Length == 2)
          esriHttpResponseMsg.Headers.TryAddWithoutValidation(key_value[0].Trim(), key_value[1].Trim());
      }
    }

    #region public methods

    public ArcGIS.Desktop.Core.EsriHttpResponseMessage Get(HttpParamInfo param_info, string requestUri)
    {
      // The message starts at 400 so that an early return reports a bad request without calling
      // the service.
      int statusCode = (int)HttpStatusCode.BadRequest;
      var esriHttpResponseMsg = new ArcGIS.Desktop.Core.EsriHttpResponseMessage(statusCode);

      // requestUri must not be null, because Length is read before the try block.
      if (requestUri.Length == 0)
        return esriHttpResponseMsg;

      string responseBody = "";
      string responseHeaders = "";

      // Any exception from the service is caught here, and the message is still built from
      // whatever the out-variables hold.
      try
      {
        EsriHttpClientNativeService.Get(ref param_info, requestUri, out responseBody, out statusCode, out responseHeaders);
      }
      catch (Exception e)
      {

      }

      // A null body leaves Content as the constructor set it.
      if (responseBody != null)
        esriHttpResponseMsg.Content = new StringContent(responseBody);
      esriHttpResponseMsg.StatusCode = (HttpStatusCode)statusCode;

      // Headers are parsed after the status is set, so a failed call with empty header text still
      // returns the status alone.
      PopulateResponseHeaders(responseHeaders, esriHttpResponseMsg);

      return esriHttpResponseMsg;
    }

    public Tuple<bool, string> Upload(HttpParamInfo param_info, string portalURL, ArcGIS.Desktop.Core.Item itemToUpload, string thumbnail, string[] tags, string folderID = null,
                              string summary = null, string description = null, string credits = null)
    {
      // An empty portal URL returns failure with an empty ID and skips the upload.
      if (portalURL.Length == 0)
        return new Tuple<bool, string>(false, "");

      try
      {
        string itemID = "";
        // The native upload runs on a separate task while this thread waits, so the call stays
        // synchronous and an exception in the task is rethrown by Wait and caught below.
        Task.Factory.StartNew(() =>
        {
          itemID = EsriHttpClientNativeService.Upload(ref param_info, portalURL, itemToUpload.Path, itemToUpload.TypeID, thumbnail, tags, folderID, summary, description, credits);
        }).Wait();

        // Success means a non-empty item ID; a null ID throws on Length and falls through to the
        // catch, which also returns failure.
        if (itemID.Length != 0)
          return new Tuple<bool, string>(true, itemID);
        else
          return new Tuple<bool, string>(false, "");
      }
      catch (Exception)
      {
        return new Tuple<bool, string>(false, "");
      }
    }

    public Tuple<bool, string> Upload2(HttpParamInfo param_info, string portalURL, ArcGIS.Desktop.Core.Item itemToUpload, string thumbnail, string[] tags, bool createFolderIfNotPresent,
                                  string folderName = null, string summary = null, string description = null, string credits = null)
    {
      if (portalURL.Length == 0)
        return new Tuple<bool, string>(false, "");

      try
      {
        string itemID = "";
        Task.Factory.StartNew(() =>
        {
          // Same flow as Upload, but the folder is given by name and the service can be told to
          // create it when it is absent.
          itemID = EsriHttpClientNativeService.Upload2(ref param_info, portalURL, itemToUpload.Path, itemToUpload.TypeID, thumbnail, tags,
                    folderName, summary, description, credits, createFolderIfNotPresent);
        }).Wait();

        if (itemID.Length != 0)
          return new Tuple<bool, string>(true, itemID);
        else
          return new Tuple<bool, string>(false, "");
      }
      catch (Exception ee)
      {
        return new Tuple<bool, string>(false, "");
      }
    }

    public bool GetAsFile(HttpParamInfo param_info, string requestUri, string filePathToDownload)
    {
      try
      {
        if (requestUri.Length == 0)
          return false;

        // The download writes to filePathToDownload, and true means only that no exception was
        // thrown; no status code is checked.
        EsriHttpClientNativeService.GetAsFile(ref param_info, requestUri, filePathToDownload);
      }
      catch (Exception)
      {
        return false;
      }

      return true;
    }

    public ArcGIS.Desktop.Core.EsriHttpResponseMessage Post(HttpParamInfo param_info, string requestUri, HttpContent content)
    {
      int statusCode = (int)HttpStatusCode.BadRequest;
      var esriHttpResponseMsg = new ArcGIS.Desktop.Core.EsriHttpResponseMessage(statusCode);

      if (requestUri.ToString().Length == 0)
        return esriHttpResponseMsg;

      string responseBody = "";
      string responseHeaders = "";
      // The body is read before the try block, so a failure reading the content reaches the caller
      // instead of yielding the 400 message.
      string requestBody = content.ReadAsStringAsync().Result;

      try
      {
        EsriHttpClientNativeService.Post(ref param_info, requestUri, requestBody, out responseBody, out statusCode, out responseHeaders);
      }
      catch (Exception e)
      {

      }

      if (responseBody != null)
        esriHttpResponseMsg.Content = new StringContent(responseBody);
      esriHttpResponseMsg.StatusCode = (HttpStatusCode)statusCode;

      PopulateResponseHeaders(responseHeaders, esriHttpResponseMsg);

      return esriHttpResponseMsg;
    }

    public Tuple<bool, string> MultipartPost(HttpParamInfo param_info, string requestUri, List<HttpPartInfo> parts)
    {
      if (requestUri.Length == 0)
        return new Tuple<bool, string>(false, "");

      string responseBody = "";

      try
      {
        // The parts are passed as an array together with their count.
        EsriHttpClientNativeService.MultipartPost(ref param_info, requestUri, parts.ToArray(), parts.Count, out responseBody);
      }
      catch (Exception e)
      {
        // On an exception the tuple still carries whatever body had been received, flagged as
        // failure.
        return new Tuple<bool, string>(false, responseBody);
      }

      return new Tuple<bool, string>(true, responseBody);
    }

    public ArcGIS.Desktop.Core.EsriHttpResponseMessage Put(HttpParamInfo param_info, string requestUri, HttpContent content)
    {
      int statusCode = (int)HttpStatusCode.BadRequest;
      var esriHttpResponseMsg = new ArcGIS.Desktop.Core.EsriHttpResponseMessage(statusCode);

      if (requestUri.Length == 0)
        return esriHttpResponseMsg;

      string responseBody = "";
      string responseHeaders = "";

      try
      {
        // Unlike Post, the content is read inside the try, so a failure reading it leaves the
        // message at 400.
        string requestBody = content.ReadAsStringAsync().Result;

        EsriHttpClientNativeService.Put(ref param_info, requestUri, requestBody, out responseBody, out statusCode, out responseHeaders);
      }
      catch (Exception e)
      {

      }

      if (responseBody != null)
        esriHttpResponseMsg.Content = new StringContent(responseBody);
      esriHttpResponseMsg.StatusCode = (HttpStatusCode)statusCode;

      PopulateResponseHeaders(responseHeaders, esriHttpResponseMsg);

      return esriHttpResponseMsg;
    }

    public ArcGIS.Desktop.Core.EsriHttpResponseMessage Delete(HttpParamInfo param_info, string requestUri)
    {
      int statusCode = (int)HttpStatusCode.BadRequest;
      var esriHttpResponseMsg = new ArcGIS.Desktop.Core.EsriHttpResponseMessage(statusCode);

      if (requestUri.Length == 0)
        return esriHttpResponseMsg;

      string responseBody = "";
      string responseHeaders = "";

      try
      {
        EsriHttpClientNativeService.Delete(ref param_info, requestUri, out responseBody, out statusCode, out responseHeaders);
      }
      catch (Exception e)
      {

      }

      if (responseBody != null)
        esriHttpResponseMsg.Content = new StringContent(responseBody);
      esriHttpResponseMsg.StatusCode = (HttpStatusCode)statusCode;

      PopulateResponseHeaders(responseHeaders, esriHttpResponseMsg);

      return esriHttpResponseMsg;
    }
    #endregion


    // Helpers ________________________________________________________________________________
    #region helpers

    // get given header from header string
    // header string from HttpResponseMessage.Headers.ToString() is
    // Accept-Ranges: bytes<CRLF>
    // Cache-Control: no-cache, no-store, max-age=0, must-revalidate<CRLF>
    // Content-Disposition: attachment;fileName=Command_Exec.pyt<CRLF>  (example)
    // Content-Disposition: attachment; filename=Command_Exec.pyt; filename*=utf-8''Command_Exec.pyt (example)
    // Content-Length: 10249<CRLF>
    // Content-Type: application/octet-stream<CRLF>
    // Date: Mon, 23 Aug 2021 15:37:31 GMT<CRLF>
    // Expires: -1<CRLF>
    // Pragma: no-cache<CRLF>
    // Server: Microsoft-HTTPAPI/2.0<CRLF>
    // Strict-Transport-Security: max-age=15552000; includeSubDomains; preload<CRLF>
    // X-Powered-By: ASP.NET<CRLF>
    private string GetHeader(string responseHeaders, string header)
    {
      // A null or empty header name returns an empty string without scanning.
      if (string.IsNullOrEmpty(header))
        return string.Empty;

      string[] delimeters = new[] { "\r\n" };
      string[] lines = responseHeaders?.Split(delimeters, StringSplitOptions.RemoveEmptyEntries) ?? new string[0];
      foreach (string line in lines)
      {
        // This split uses every colon, so a line whose value contains a colon, e.g. a Date value
        // of "15:37:31", yields more than two parts and is not matched.
        string[] key_value = line.Split(':');
        if (key_value.Length == 2)
        {
          if (header.Equals(key_value[0].Trim(), StringComparison.OrdinalIgnoreCase))
          {
            return key_value[1].Trim();
          }
        }
      }

      return string.Empty;
    }
    #endregion

    // internal methods
    #region internal methods

    internal EsriHttpResponseMessageInternal HEADRequest(HttpParamInfo param_info, string requestUri)
    {
      // Works like Get but returns the internal message type, which also carries the
      // Content-Disposition value.
      int statusCode = (int)HttpStatusCode.BadRequest;
      var esriHttpResponseMsg = new EsriHttpResponseMessageInternal(statusCode);

      if (requestUri.Length == 0)
        return esriHttpResponseMsg;

      string responseBody = "";
      string responseHeaders = "";

      // The HEAD flag is set on the parameters passed to the service's Get call, which is how a
      // HEAD request goes through the same native entry point.
      param_info.HEAD_Request = true;

      try
      {
        EsriHttpClientNativeService.Get(ref param_info, requestUri, out responseBody, out statusCode, out responseHeaders);
      }
      catch (Exception e)
      {

      }

      if (responseBody != null)
        esriHttpResponseMsg.Content = new StringContent(responseBody);
      esriHttpResponseMsg.StatusCode = (HttpStatusCode)statusCode;

      PopulateResponseHeaders(responseHeaders, esriHttpResponseMsg);

      // The value is read from the raw header text, not from the parsed Headers collection; with
      // no match it is an empty string.
      var content_disposition = GetHeader(responseHeaders, "Content-Disposition");
      esriHttpResponseMsg.ContentDisposition = content_disposition;
      return esriHttpResponseMsg;
    }
    #endregion
  }

  /// <summary>
  /// Include additional information in the http response message class as used internally by Desktop.
  /// </summary>
  public class EsriHttpResponseMessageInternal : ArcGIS.Desktop.Core.EsriHttpResponseMessage
  {
    /// <summary>
    /// Public constructor; set initial status code to given code
    /// </summary>
    /// <param name="status_code"></param>
    public EsriHttpResponseMessageInternal(long status_code) : base(status_code) { }
    /// <summary>
    /// Content-Disposition http-response header
    /// </summary>
    public string ContentDisposition { get; internal set; }
  }



  /// <summary>
  /// Adds multipart POST and HEAD requests to EsriHttpClient, reusing its URI combining, header
  /// setup and URL encoding before delegating to the core module's EsriHttpManager.
  /// </summary>
  public class EsriHttpClientInternal : EsriHttpClient
  {
    #region public methods
    public Tuple<bool, string> MultipartPost(string requestUri, List<HttpPartInfo> parts)
    {
      Uri combinedUri = GetCombinedUri(requestUri);
      if (combinedUri.ToString().Length == 0)
        return new Tuple<bool, string>(false, "");

      // The request headers are applied to a local variable passed by ref, and that variable is
      // what gets sent to the manager.
      var paramInfo = _param_info;
      SetRequestHeaders(ref paramInfo);

      // With no manager available the call fails with an empty response body.
      var esriHttpManager = ((IInternalCoreModule)ArcGIS.Desktop.Core.CoreModule.Current).GetEsriHttpManager();
      if (esriHttpManager == null)
        return new Tuple<bool, string>(false, "");

      string encodedUrl = GetEncodedURL(combinedUri).ToString();
      return esriHttpManager.MultipartPost(paramInfo, encodedUrl, parts);
    }

    public Task<Tuple<bool, string>> MultipartPostAsync(string requestUri, List<HttpPartInfo> parts)
    {
      // Runs the synchronous multipart post on the thread pool so callers can await it.
      return Task.Run(() => MultipartPost(requestUri, parts));
    }

    /// <summary>
    /// <para>This wrapper for Get() exists as some of the built-in methods should not allow modal dialogs.</para>
    /// <para>E.g. ArcGIS.Core.Data.ItemPathCollection class inspects the search portal (not relevant to the calling code)</para>
    /// </summary> 
    public ArcGIS.Desktop.Core.EsriHttpResponseMessage NonBlockingGet(string requestUri)
    {
      // Both flags are set on the client's own parameters before Get is called.
      _param_info.allow_nonblockingrequest = true;
      _param_info.show_dialogs = false;
      return Get(requestUri);
    }

    public EsriHttpResponseMessageInternal HEADRequest(string requestUri)
    {
      // 400 is the result returned when there is no manager or the combined URI is empty.
      EsriHttpResponseMessageInternal esriHttpResponseMessageInternal = new EsriHttpResponseMessageInternal(400);
      var esriHttpManager = ((IInternalCoreModule)ArcGIS.Desktop.Core.CoreModule.Current).GetEsriHttpManager();
      if (esriHttpManager == null)
        return esriHttpResponseMessageInternal;

      // Unlike MultipartPost, the manager is checked before the URI is combined.
      Uri combinedUri = GetCombinedUri(requestUri);
      if (combinedUri.ToString().Length == 0)
        return esriHttpResponseMessageInternal;

      var paramInfo = _param_info;
      SetRequestHeaders(ref paramInfo);

      string encodedUrl = GetEncodedURL(combinedUri);
      return esriHttpManager.HEADRequest(paramInfo, encodedUrl);
    }


  }
  #endregion
}
