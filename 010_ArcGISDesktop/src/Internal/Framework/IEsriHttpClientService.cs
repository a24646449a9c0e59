namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>
  /// The engine's HTTP client (requests with the portal's tokens, proxies and certificates): get,
  /// post, put and delete with the response's body, status and headers; downloads to a file;
  /// multipart posts; uploads of an item to a portal. A service of the engine
  /// (ServiceManager.Find): declarations only, as the callers call them.
  /// </summary>
  internal interface IEsriHttpClientService
  {
    void Get(ref HttpParamInfo paramInfo, string requestUri, out string responseBody, out int statusCode, out string responseHeaders);
    void Post(ref HttpParamInfo paramInfo, string requestUri, string requestBody, out string responseBody, out int statusCode, out string responseHeaders);
    void Put(ref HttpParamInfo paramInfo, string requestUri, string requestBody, out string responseBody, out int statusCode, out string responseHeaders);
    void Delete(ref HttpParamInfo paramInfo, string requestUri, out string responseBody, out int statusCode, out string responseHeaders);
    void GetAsFile(ref HttpParamInfo paramInfo, string requestUri, string filePathToDownload);
    void MultipartPost(ref HttpParamInfo paramInfo, string requestUri, HttpPartInfo[] parts, int partCount, out string responseBody);
    /// <summary>Uploads the item to the portal; returns the new item's id, empty on failure.</summary>
    string Upload(ref HttpParamInfo paramInfo, string portalURL, string itemPath, string itemTypeID, string thumbnail, string[] tags,
      string folderID, string summary, string description, string credits);
    /// <summary>As Upload, into the named folder (made when asked and missing).</summary>
    string Upload2(ref HttpParamInfo paramInfo, string portalURL, string itemPath, string itemTypeID, string thumbnail, string[] tags,
      string folderName, string summary, string description, string credits, bool createFolderIfNotPresent);
  }

  /// <summary>
  /// The callback object the HTTP manager hands to the engine's HTTP client
  /// (IDesktopServiceRegisterSync.Advise); the engine calls nothing on it that the program answers.
  /// </summary>
  internal interface IEsriHttpClientSync
  {
  }
}
