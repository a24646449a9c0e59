using System;
using System.Threading;

namespace ArcGIS.Core.Internal.Threading
{
  /// <summary>
  /// Simple Thread Mutex with auto release
  /// </summary>
  public sealed class AutoReleaseMutex : IDisposable
  {
    private bool _muxEntered = false;
    private Mutex _mux;

    public AutoReleaseMutex(Mutex mux)
    {
      _mux = mux;
    }

    /// <summary>
    /// Timeout follows Mutex.WaitOne: -1 waits forever and 0 only tests. Calling again while
    /// holding the mutex throws instead of counting a recursive entry.
    /// </summary>
    public bool WaitOne(int timeout = -1)
    {
      if (_muxEntered)
        throw new Exception("Mutex already entered");
      // An AbandonedMutexException from a previous owner thread propagates out, but the wait
      // has taken the mutex, so _muxEntered is set and Dispose still releases it.
      try
      {
        if (_mux.WaitOne(timeout))
        {
          _muxEntered = true;
          return true;
        }
      }
      catch (AbandonedMutexException)
      {
        _muxEntered = true;
        throw;
      }
      return false;
    }

    public void ReleaseMutex()
    {
      // Guarded so that a release with no successful wait, or a second release, does nothing
      // instead of throwing.
      if (_muxEntered)
      {
        _muxEntered = false;
        _mux.ReleaseMutex();
      }
    }

    #region IDisposable Support

    private bool _disposedValue = false;

    public void Dispose()
    {
      if (!_disposedValue)
      {
        _disposedValue = true;
        // Dispose releases only if WaitOne succeeded, and it must run on the thread that took the
        // mutex, as Mutex.ReleaseMutex requires.
        ReleaseMutex();
      }
    }
    #endregion // IDisposable Support
  }
}
