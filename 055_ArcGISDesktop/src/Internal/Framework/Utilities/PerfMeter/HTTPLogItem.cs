using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;

namespace ArcGIS.Desktop.Internal.Framework.Utilities.PerfMeter
{
  /// <summary>
  /// One HTTP request of the application: when and from which task it was sent, its method, address
  /// and parameters, and, once answered, its status, duration and response headers. Items sort by the
  /// column the pane chose, and otherwise keep the order the requests were sent in.
  /// </summary>
  internal class HTTPLogItem : IComparable<HTTPLogItem>
  {
    /// <summary>The columns of the HTTP pane, by their place in its list (the first one does not sort).</summary>
    public enum SortColumn
    {
      none,
      time,
      task,
      method,
      status,
      duration,
      url
    }

    private static long _nextSequence;
    private static SortColumn _sortColumn = SortColumn.task;
    private static SortOrder _sortOrder = SortOrder.decending;

    public HTTPLogItem(HttpRequestMessage request, long taskID, DateTime sent)
    {
      Sequence = Interlocked.Increment(ref _nextSequence);
      TaskID = taskID;
      Sent = sent;
      Method = request.Method.Method;
      Url = request.RequestUri?.OriginalString ?? string.Empty;
      Parameters = QueryParameters(request.RequestUri)
        .Concat(request.Headers.Select(h => new KeyValuePair<string, string>(h.Key, string.Join(", ", h.Value))))
        .ToList();
    }

    /// <summary>The request's place in the order the requests were sent.</summary>
    public long Sequence { get; }

    /// <summary>The task the request was sent from; 0 when none.</summary>
    public long TaskID { get; }

    public DateTime Sent { get; }

    public string Time => Sent.ToString("HH:mm:ss.fff");

    public string Method { get; }

    public string Url { get; }

    /// <summary>The status code of the answer; 0 while unanswered or when the request failed.</summary>
    public int StatusCode { get; private set; }

    /// <summary>The status code, "failed" when the request got no answer, empty while it runs.</summary>
    public string Status { get; private set; } = string.Empty;

    public TimeSpan Duration { get; private set; }

    public string DurationText => Status.Length == 0 ? string.Empty : ((long)Duration.TotalMilliseconds).ToString() + " ms";

    /// <summary>The request's query parameters, then its headers.</summary>
    public IReadOnlyList<KeyValuePair<string, string>> Parameters { get; }

    /// <summary>The headers of the answer.</summary>
    public IReadOnlyList<KeyValuePair<string, string>> Response { get; private set; } = Array.Empty<KeyValuePair<string, string>>();

    /// <summary>Records the answer; a null response means the request failed.</summary>
    internal void Complete(HttpResponseMessage response, DateTime answered)
    {
      Duration = answered - Sent;
      StatusCode = response == null ? 0 : (int)response.StatusCode;
      Status = response == null ? "failed" : StatusCode.ToString();
      if (response != null)
        Response = response.Headers.Concat(response.Content?.Headers ?? Enumerable.Empty<KeyValuePair<string, IEnumerable<string>>>())
          .Select(h => new KeyValuePair<string, string>(h.Key, string.Join(", ", h.Value))).ToList();
    }

    /// <summary>Chooses the column and order the items sort by; no column or no order keeps the sent order.</summary>
    internal static void ConfigureSort(SortColumn column, SortOrder order)
    {
      _sortColumn = column;
      _sortOrder = order;
    }

    public int CompareTo(HTTPLogItem other)
    {
      if (other == null)
        return 1;
      int order = 0;
      switch (_sortColumn)
      {
        case SortColumn.time:
          order = Sent.CompareTo(other.Sent);
          break;
        case SortColumn.task:
          order = TaskID.CompareTo(other.TaskID);
          break;
        case SortColumn.method:
          order = string.Compare(Method, other.Method, StringComparison.OrdinalIgnoreCase);
          break;
        case SortColumn.status:
          order = StatusCode.CompareTo(other.StatusCode);
          break;
        case SortColumn.duration:
          order = Duration.CompareTo(other.Duration);
          break;
        case SortColumn.url:
          order = string.Compare(Url, other.Url, StringComparison.OrdinalIgnoreCase);
          break;
      }
      if (_sortOrder == SortOrder.decending)
        order = -order;
      else if (_sortOrder == SortOrder.unspecified)
        order = 0;
      return order != 0 ? order : Sequence.CompareTo(other.Sequence);
    }

    private static IEnumerable<KeyValuePair<string, string>> QueryParameters(Uri uri)
    {
      if (uri == null || !uri.IsAbsoluteUri || uri.Query.Length <= 1)
        yield break;
      foreach (string pair in uri.Query.Substring(1).Split('&', StringSplitOptions.RemoveEmptyEntries))
      {
        int equals = pair.IndexOf('=');
        yield return equals < 0
          ? new KeyValuePair<string, string>(Uri.UnescapeDataString(pair), string.Empty)
          : new KeyValuePair<string, string>(Uri.UnescapeDataString(pair.Substring(0, equals)), Uri.UnescapeDataString(pair.Substring(equals + 1).Replace('+', ' ')));
      }
    }
  }
}
