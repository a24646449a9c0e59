/*
 * Defines the argument types for session closing, closed and reset notifications. Each one only
 * passes its session to the abstract base, which exposes it read-only through Session.
 */
using ArcGIS.Desktop.Internal.Mapping.Georeference;
using System;

namespace ArcGIS.Desktop.Internal.Mapping.Georeference.EventsArgs
{
  public sealed class ClosingEventArgs : SessionEventBaseArgs
  {
    public ClosingEventArgs(SessionBase cSession) : base(cSession)
    {
    }
  }

  public sealed class ClosedEventArgs : SessionEventBaseArgs
  {
    public ClosedEventArgs(SessionBase cSession) : base(cSession)
    {
    }
  }

  public sealed class ResetEventArgs : SessionEventBaseArgs
  {
    public ResetEventArgs(SessionBase cSession) : base(cSession)
    {
    }
  }

  public abstract class SessionEventBaseArgs : EventArgs
  {
    private SessionBase _sesssion;
    public SessionBase Session
    {
      get { return _sesssion; }
    }

    /// <summary>
    /// The session is stored exactly as passed, and null is not rejected.
    /// </summary>
    public SessionEventBaseArgs(SessionBase cSession)
    {
      _sesssion = cSession;
    }
  }

}
