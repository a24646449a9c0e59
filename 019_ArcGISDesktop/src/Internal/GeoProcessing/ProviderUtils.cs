using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.GeoProcessing
{
  /// <summary>
  /// Stand-in for the Python window's completion look-ups, which the engine's Python answers (no source here gives it):
  /// there is no cache to clear, and a look-up answers no completion, so the completion provider opens no session.
  /// </summary>
  internal static class ProviderUtils
  {
    internal static void clean_cache() { }

    /// <summary>The completion XML (an autocompletelookup element) for the line at the caret column: none here.</summary>
    internal static Task<string> GetAutocomplete(string line, int position) => Task.FromResult<string>(null);
  }
}
