using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Core;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Search
{
  /// <summary>
  /// The options of one search request that the search module hands out (CreateSearchOptions). Each
  /// gets its own token, which keys the paging offsets of its results; the query parameters start
  /// empty.
  /// </summary>
  internal class SearchOptions : ISearchOptions
  {
    public SearchTargetType SearchTargetType { get; set; } = SearchTargetType.Local;
    public SearchContainer SearchContainer { get; set; } = SearchContainer.CurrentProject;
    public string TargetURI { get; set; } = string.Empty;
    public string TextFilter { get; set; } = string.Empty;
    public bool IsPreBuiltQuery { get; set; }
    public bool IsFetchingMore { get; set; }
    public bool IsFetchingAll { get; set; }
    public bool IsPaging { get; set; }
    public bool IsLoggingEnabled { get; set; }
    public string LogPath { get; set; } = string.Empty;
    public int NextStart { get; set; }
    public int PageSize { get; set; }
    public string Token { get; set; } = Guid.NewGuid().ToString();
    public SearchResultCallback Callback { get; set; }
    public List<KeyValuePair<string, string>> QueryParameters { get; set; } = new List<KeyValuePair<string, string>>();
  }
}
