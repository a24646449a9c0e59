using System;
using System.Threading;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>State of a find session: running while providers search, finished once results came back.</summary>
  public enum MapFindSessionState
  {
    NotStarted,
    Running,
    Finished
  }

  /// <summary>One search of the find panes; results and events name it by FindSessionId.</summary>
  public class FindSession
  {
    private static int _lastId;

    public FindSession(string searchText)
    {
      FindSessionId = Interlocked.Increment(ref _lastId);
      SearchText = searchText;
    }

    public int FindSessionId { get; }

    public string SearchText { get; set; }

    public MapFindSessionState FindSessionState { get; set; }
  }

  /// <summary>Arguments of a find session event; Arguments carries what the event reports.</summary>
  public class MapFindEventArgs : EventArgs
  {
    public MapFindEventArgs(FindSession findSession, object arguments = null)
    {
      FindSession = findSession;
      Arguments = arguments;
    }

    public FindSession FindSession { get; }

    public object Arguments { get; }
  }

  /// <summary>Raised when a find session starts searching.</summary>
  public class MapFindStartedEventArgs : MapFindEventArgs
  {
    public MapFindStartedEventArgs(FindSession findSession) : base(findSession) { }
  }

  /// <summary>The arguments of a find session event that carries a result.</summary>
  public class MapFindResultEventArguments
  {
    public MapFindResultEventArguments(object findResult)
    {
      FindResult = findResult;
    }

    public object FindResult { get; }
  }
}
