/*
 * Holds the settings for one search: target type and container, URI, text filter, paging through
 * NextStart and PageSize, a token, logging, extra query parameters and a result callback. Every
 * member is get/set, so one object can be updated from page to page.
 */
using System.Collections.Generic;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Core
{
  public interface ISearchOptions
  {
    SearchTargetType SearchTargetType { get; set; }
    SearchContainer SearchContainer { get; set; }
    string TargetURI { get; set; }
    string TextFilter { get; set; }
    bool IsPreBuiltQuery { get; set; }
    bool IsFetchingMore { get; set; }
    bool IsFetchingAll { get; set; }
    bool IsPaging { get; set; }
    bool IsLoggingEnabled { get; set; }
    string LogPath { get; set; }
    int NextStart { get; set; }
    int PageSize { get; set; }
    string Token { get; set; }
    SearchResultCallback Callback { get; set; }
    List<KeyValuePair<string, string>> QueryParameters { get; set; }
  }
}
