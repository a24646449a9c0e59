/*
 * Receives the start, the arrays of result items and the completion of a style search identified
 * by a cookie, and carries cancellation and completion flags and a content filter.
 */
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Mapping
{
  internal interface IStyleSearchListener
  {
    int SearchCookie { get; }
    bool IsCancelled { get; set; }
    bool IsComplete { get; }
    int PatchSize { get; set; }
    bool ImageIsVirtualized { get; set; }
    void OnSearchStart(int searchCookie);
    bool OnSearchResult(int searchCookie, IStyleItemInterop[] resultItem);
    void OnSearchComplete(int searchCookie);
    IStyleContentFilterInterop ContentFilter { get; set; }
  }
}
