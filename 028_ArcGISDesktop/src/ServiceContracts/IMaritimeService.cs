namespace ServiceContracts
{
  /// <summary>
  /// The native engine's maritime service, found through the service manager.
  /// </summary>
  internal interface IMaritimeService
  {
    /// <summary>Sends a request for the url on behalf of the project and layer; the response text comes back.</summary>
    void SendHttpRequest(int projectId, int layerId, string url, out string response);
    /// <summary>The S-57 compilation scale bands, in ascending order.</summary>
    void GetScaleBands(out int[] scaleBands);
  }
}
