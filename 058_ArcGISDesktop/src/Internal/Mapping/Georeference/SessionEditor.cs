namespace ArcGIS.Desktop.Internal.Mapping.Georeference
{
  /// <summary>The georeferencing sessions' list as the mapping part reads it (its current session).</summary>
  internal interface ISessionEditor
  {
    SessionBase Current { get; }
  }

  /// <summary>
  /// The georeferencing sessions' list seen from the mapping part: the list itself stands in the geoprocessing
  /// part above this one, which hands itself on here (Register) when it is made; the move, scale and rotate
  /// tools read the current session through it.
  /// </summary>
  internal sealed class SessionEditor
  {
    private ISessionEditor _sessions;

    public static SessionEditor Instance { get; } = new SessionEditor();

    internal static void Register(ISessionEditor sessions) => Instance._sessions = sessions;

    /// <summary>The current session; null while no session list is made (no session was opened yet) or it is empty.</summary>
    public SessionBase Current => _sessions?.Current;
  }
}
