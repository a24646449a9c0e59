// Stand-in: the search assistant's cache of item addresses, kept under the address a search result
// shows. The assistant that fills it is not part of this program, so no address is ever cached and
// every lookup answers null (no cached address).
namespace ArcGIS.Desktop.Internal.Search
{
  internal static class SearchAssistantExtension
  {
    /// <summary>The item address cached for the shown address; null, as nothing is cached.</summary>
    internal static string GetCachedItemUrl(string displayUrl) => null;
  }
}
