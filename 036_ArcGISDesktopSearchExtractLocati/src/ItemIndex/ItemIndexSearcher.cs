/*
 * Runs a query on a pool thread, stores the whole result list under the caller's token, then hands
 * one page of it to Callback. SearchMoreAsync reports further pages from that stored list without
 * walking the disk again, so it produces results only after a SearchAsync with the same token. A
 * null token and an empty one share the same slot.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

// Stand-in for the item index engine's searcher: the native item index that the index folders hold
// is not rebuilt here, so a query walks the catalog paths it names (the "catalogpath" or "cpkey"
// parameter, '|'-separated; the same key with a leading '-' excludes) and matches the search text
// against the items' names. Results reach the Callback a page at a time, as SearchResult batches.
namespace ESRI.ArcGIS.ItemIndex
{
  internal class ItemIndexSearcher
  {
    /// <summary>
    /// Holds one list per token, and a new SearchAsync with the same token replaces it. The lock is
    /// needed because searches and page requests run concurrently on pool threads.
    /// </summary>
    private readonly Dictionary<string, List<ItemInfoValue>> _results = new Dictionary<string, List<ItemInfoValue>>();

    public string TargetURI { get; set; }

    public SearchResultCallback Callback { get; set; }

    public string[] LocalIndexesFolders { get; set; } = new string[0];

    public string[] GlobalIndexesFolders { get; set; } = new string[0];

    public Task SearchAsync(string searchText, bool isPreBuiltQuery, bool isPaging, int startRecord, int pageSize,
                            List<KeyValuePair<string, string>> localParameters, List<KeyValuePair<string, string>> globalParameters,
                            List<KeyValuePair<string, string>> pathsToBeUpdated, bool fromTimer, string token)
    {
      // Callback runs on this pool thread, not the caller's, so a UI handler must marshal back to
      // its own thread. An exception from the disk walk faults the returned task, and no callback
      // is made.
      return Task.Run(() =>
      {
        List<ItemInfoValue> items = Query(searchText, localParameters, pathsToBeUpdated);
        lock (_results)
          _results[token ?? string.Empty] = items;
        // Without paging, the count is int.MaxValue, so the whole list arrives in one
        // SearchResult.
        Report(token, startRecord, isPaging ? pageSize : int.MaxValue);
      });
    }

    public Task SearchMoreAsync(int startRecord, int count, string token)
    {
      return Task.Run(() => Report(token, startRecord, count));
    }

    private void Report(string token, int startRecord, int count)
    {
      List<ItemInfoValue> items;
      // An unknown token, for example SearchMoreAsync before any SearchAsync, returns without any
      // callback.
      lock (_results)
        if (!_results.TryGetValue(token ?? string.Empty, out items))
          return;
      if (count <= 0)
        count = int.MaxValue;
      // For example, with 25 items, startRecord 10 and count 10 this gives items 10 to 19,
      // NextStart 20 and TotalCount 25. A call from 20 then gives the last 5 items and NextStart
      // 25, and a call from 25 gives an empty page.
      var page = items.Skip(Math.Max(startRecord, 0)).Take(count).ToList();
      Callback?.Invoke(new SearchResult(token, page) { NextStart = startRecord + page.Count, TotalCount = items.Count });
    }

    private static List<ItemInfoValue> Query(string searchText, List<KeyValuePair<string, string>> parameters,
                                             List<KeyValuePair<string, string>> pathsToBeUpdated)
    {
      var included = new List<string>();
      var excluded = new List<string>();
      // Only the exact keys catalogpath and cpkey, and their '-' forms, are read; any other key is
      // ignored. Values are split on '|' with empty pieces dropped, so "C:\a||C:\b" gives two
      // roots.
      foreach (var pair in parameters ?? new List<KeyValuePair<string, string>>())
      {
        if (pair.Key == "catalogpath" || pair.Key == "cpkey")
          included.AddRange(pair.Value.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries));
        else if (pair.Key == "-catalogpath" || pair.Key == "-cpkey")
          excluded.AddRange(pair.Value.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries));
      }

      string text = (searchText ?? string.Empty).Trim();
      var items = new List<ItemInfoValue>();
      // Roots that do not exist are skipped. A root listed twice, or nested inside another root,
      // yields its entries once for each listing.
      foreach (string root in included.Where(Directory.Exists))
      {
        foreach (string path in Directory.EnumerateFileSystemEntries(root, "*", SearchOption.AllDirectories))
        {
          // An exclusion removes the path itself and everything below it. Its trailing separator
          // is trimmed first, so "C:\a\" and "C:\a" both exclude C:\a\x but not C:\ab.
          if (excluded.Any(e => path.Equals(e, StringComparison.OrdinalIgnoreCase) ||
                                path.StartsWith(e.TrimEnd('\\', '/') + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase)))
            continue;
          string name = Path.GetFileName(path);
          // A blank search text keeps every entry. Otherwise the text must occur, ignoring case,
          // in the entry's own name, so "river" matches Rivers.shp but not a file inside a Rivers
          // folder.
          if (text.Length > 0 && name.IndexOf(text, StringComparison.OrdinalIgnoreCase) < 0)
            continue;
          items.Add(ToItemInfoValue(path, pathsToBeUpdated));
        }
      }
      return items;
    }

    private static ItemInfoValue ToItemInfoValue(string path, List<KeyValuePair<string, string>> pathsToBeUpdated)
    {
      // The pairs are applied in list order, each to the result of the one before. With
      // ("D:\data", "E:\proj"), D:\data\x.shp comes back as E:\proj\x.shp, and a later pair can
      // then match that new prefix.
      string catalogPath = path;
      // The index stores a path by its resolved form; the caller's own form is handed back.
      foreach (var pair in pathsToBeUpdated ?? new List<KeyValuePair<string, string>>())
        if (catalogPath.StartsWith(pair.Key, StringComparison.OrdinalIgnoreCase))
          catalogPath = pair.Value + catalogPath.Substring(pair.Key.Length);

      // Whether the entry is a folder is decided from the physical path on disk, not from the
      // rewritten catalog path.
      bool isFolder = Directory.Exists(path);
      var item = new ItemInfoValue();
      item.Reset();
      item.catalogPath = catalogPath;
      item.physicalPath = path;
      item.name = Path.GetFileName(path);
      // A file's title drops its extension (Roads.shp gives Roads), while a folder keeps its whole
      // name, dots included.
      item.title = isFolder ? item.name : Path.GetFileNameWithoutExtension(path);
      item.isContainer = isFolder ? "true" : "false";
      // The extension is lower-cased and loses its dot: Roads.SHP gives file_shp, and a file with
      // no extension gives file_.
      item.typeID = isFolder ? "folder_general" : "file_" + Path.GetExtension(path).TrimStart('.').ToLowerInvariant();
      item.lastModifiedTime = File.GetLastWriteTimeUtc(path).ToString("o");
      return item;
    }
  }
}
