/*
 * Contract for searching videos by an optional time window and a geometry: set the criteria, call
 * BeginSearch over the URIs, then await GetNextResult for each tuple of a string and two
 * TimeSpans; SearchState names the phases.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.FullMotionVideo.VideoSearch
{
  /// <summary>
  /// Searches videos by time and location.
  /// </summary>
  internal interface IVideoSearch
  {
    DateTime? StartTime { get; set; }

    DateTime? EndTime { get; set; }

    Geometry Geometry { get; set; }

    Task BeginSearch(IEnumerable<string> uris);

    Task CancelSearch();

    Task<Tuple<string, TimeSpan, TimeSpan>> GetNextResult();
  }

  public enum SearchState
  {
    Idle,
    Searching,
    Canceling
  }
}
