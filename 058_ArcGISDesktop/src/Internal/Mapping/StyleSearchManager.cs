using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// Runs style searches through the engine's style service: the service answers a search through the sync it is
  /// given, here the search's listener.
  /// </summary>
  internal static class StyleSearchManager
  {
    /// <summary>A new content filter of the style service; none without the service.</summary>
    public static IStyleContentFilterInterop CreateStyleContentFilterInterop() =>
      ServiceManager.Find<IStyleService>()?.CreateStyleContentFilterInterop();

    /// <summary>The engine's item of the kind with the key in the style of the path; none when there is none or without the service.</summary>
    public static IStyleItemInterop LookupStyleItem(StyleItemType type, string stylePath, string key) =>
      ServiceManager.Find<IStyleService>()?.LookupStyleItem(type, stylePath, key);

    /// <summary>
    /// Searches the style of the path (or all system styles) for the items of the kind that match the search text on
    /// the queued thread, a page of pageCount results at a time up to maximumCount (-1: no limit), then hands what it
    /// found to the listener's collection on the calling thread. Without the style service nothing is found.
    /// </summary>
    public static async Task SearchStyleItemsAsync(StyleItemSearchListener listener, string stylePath, StyleItemType itemTypeFilter,
      string searchFilter, bool isAllSystemStyles, StyleGroupOption groupOption, bool sortResultsByName, int previewSize,
      bool ignoreCache, int pageCount, int maximumCount, bool defaultSymbolsOnly, ColorManagementSettings colorManagementSettings = null)
    {
      var service = ServiceManager.Find<IStyleService>();
      if (service == null || listener == null)
        return;
      await QueuedTask.Run(() => Search(service, listener, stylePath, itemTypeFilter, searchFilter, isAllSystemStyles, groupOption,
        sortResultsByName, previewSize, pageCount, maximumCount, colorManagementSettings));
      listener.Deliver();
    }

    /// <summary>
    /// The same search of one style, waited for: the caller's thread blocks until the style service has answered, then the
    /// listener's collection takes what it found. The style service's search has no exact mode of its own: the search text goes
    /// to it as it is.
    /// </summary>
    public static void SearchStyleItems(StyleItemSearchListener listener, string stylePath, StyleItemType itemTypeFilter, string searchFilter,
      bool exactSearch, StyleGroupOption groupOption, bool sortResultsByName, int previewSize, bool ignoreCache, int pageCount,
      int maximumCount, Progressor progressor, bool defaultSymbolsOnly, ColorManagementSettings colorManagementSettings = null)
    {
      var service = ServiceManager.Find<IStyleService>();
      if (service == null || listener == null)
        return;
      QueuedTask.Run(() => Search(service, listener, stylePath, itemTypeFilter, searchFilter, false, groupOption, sortResultsByName,
        previewSize, pageCount, maximumCount, colorManagementSettings), progressor).Wait();
      listener.Deliver();
    }

    private static void Search(IStyleService service, StyleItemSearchListener listener, string stylePath, StyleItemType itemTypeFilter,
      string searchFilter, bool isAllSystemStyles, StyleGroupOption groupOption, bool sortResultsByName, int previewSize, int pageCount,
      int maximumCount, ColorManagementSettings colorManagementSettings)
    {
      (service as IDesktopServiceRegisterSync)?.Advise(listener);
      try
      {
        listener.PreviewSize = previewSize;
        listener.Cookie = service.StartSearch(stylePath, itemTypeFilter, listener.ContentFilter ?? service.CreateStyleContentFilterInterop(),
          searchFilter ?? string.Empty, isAllSystemStyles, groupOption, sortResultsByName, colorManagementSettings?.RGBColorProfile,
          colorManagementSettings?.CMYKColorProfile, previewSize, false, maximumCount);
        service.GetNextSearchResults(listener.Cookie, pageCount, maximumCount);
        service.CloseSearch(listener.Cookie);
      }
      finally
      {
        (service as IDesktopServiceRegisterSync)?.Advise(MappingModule.Current);
      }
    }
  }
}
