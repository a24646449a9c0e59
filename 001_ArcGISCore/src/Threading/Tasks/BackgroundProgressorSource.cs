using System;
using System.Collections.Generic;
using System.Threading;
using System.Text;
using ArcGIS.Core.Internal.Threading.Tasks;
using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Threading.Tasks
{
  /// <summary>
  /// The BackgroundProgressorSource provides the ability to monitor and cancel tasks queued as background tasks. 
  /// </summary>
  /// <remarks>
  ///  To invoke a long running task that gets queued as a background task, you create a BackgroundProgressorSource. 
  ///  From that source, you extract the BackgroundProgressor. You pass the source's CancellationToken to the task that will be invoked. 
  ///  The task relays progress to the BackgroundProgressor. The source, when constructed, invokes a callback that receives updates from the 
  ///  BackgroundProgressor. You read the progress updates from the BackgroundProgressor and display that information in a modeless progress dialog.
  ///  If the user clicks cancel on that dialog, you call Cancel() on the BackgroundProgressorSource, which cancels the task.
  /// </remarks>
  public class BackgroundProgressorSource : IDisposable
  {
    /// <summary>
    /// The progressor is created once in each constructor and handed this source, so both objects
    /// refer to each other for their whole life.
    /// </summary>
    internal BackgroundProgressor _progressor = null;
    internal CancellationTokenSource _ctSource = new CancellationTokenSource();
    internal Action<BackgroundProgressor> _callback = null;
    internal object _lockObj = new object();
    internal HashSet<uint> _linkedNativeRequests = new HashSet<uint>();
    /// <summary>
    /// This is volatile because cancellation callbacks clear it on another thread and GetToken
    /// reads it without taking the lock.
    /// </summary>
    internal volatile bool _cancelRegistered = false;
    internal string _message = null;
    internal string _status = null;
    internal uint _value = 0;
    internal uint _max = 0;

    /// <summary>
    /// Creates a BackgroundProgressorSource, initializing it with a token.
    /// </summary>
    public BackgroundProgressorSource()
    {
      _progressor = new BackgroundProgressor(this);
      // The cancel callback is registered here, before any native request can be bound, so a later
      // cancel reaches every bound request.
      GetToken();
    }

    /// <summary>
    /// Creates a BackgroundProgressorSource, initializing it with a token, and a callback.
    /// </summary>
    /// <remarks>Recommended - this verion allows you to pass a delegate for BackgroundProgressor update processing.</remarks>
    /// <param name="callback">The delegate to execute when the BackgroundProgressor is updated</param>
    public BackgroundProgressorSource(Action<BackgroundProgressor> callback)
    {
      _progressor = new BackgroundProgressor(this);
      GetToken();
      // The callback is assigned after GetToken, so a cancel during construction runs without a
      // callback.
      _callback = callback;
    }

    /// <summary>
    /// The message string being progressed.
    /// </summary>
    public string Message
    {
      get { return _message; }
      set { _message = value; }
    }

    /// <summary>
    /// The status string being progressed.
    /// </summary>
    /// <remarks>If status is null or empty, progress reporting will attempt to get a 
    /// status string from the callbacks currently running via BackgroundTask</remarks>
    public string Status
    {
      get { return _status; }
      set { _status = value; }
    }

    /// <summary>
    /// The value being progressed.
    /// </summary>
    public uint Value
    {
      get { return _value; }
      set { _value = value; }
    }

    /// <summary>
    /// The max limit of the value being progressed.
    /// </summary>
    public uint Max
    {
      get { return _max; }
      set { _max = value; }
    }

    internal string GetMessage()
    {
      return _message;
    }

    /// <summary>
    /// The BackgroundProgressor that the BackgroundProgressorSource initializes.
    /// </summary>
    public BackgroundProgressor Progressor { get { return _progressor; } }

    /// <summary>
    /// The CancellationToken Source this BackgroundProgressorSource is constructed from.
    /// </summary>
    /// <remarks>The token is passed into the Task.Run() call for queueing in AsyncToolService</remarks>
    public CancellationTokenSource CancellationTokenSource { get { return _ctSource; } }
 
    /// <summary>
    /// The callback runs outside the lock; the bound native requests are cleared only after a
    /// completed update, once the callback has returned.
    /// </summary>
    internal void FireUpdate(bool completed)
    {
      if (_callback != null)
        _callback(_progressor);

      if (completed)
      {
        lock (_lockObj)
        {
          _linkedNativeRequests.Clear();
          // Clearing the flag lets the next GetToken register a fresh cancel callback for the next
          // round of work.
          _cancelRegistered = false;
        }
      }
    }

    /// <summary>
    /// The cancel callback is registered at most once per round; the flag is reset whenever the
    /// bound requests are cleared, either by completion or by cancel.
    /// </summary>
    internal CancellationToken GetToken()
    {
      CancellationToken token = _ctSource.Token;

      if (!_cancelRegistered)
      {
        _cancelRegistered = true;
        token.Register(() =>
        {
          CancelLinkedRequests();
        });
      }

      return _ctSource.Token;
    }

    internal void CancelLinkedRequests()
    {
      lock (_lockObj)
      {
        // Every native request bound through Bind gets a native cancel call, and the set is
        // emptied, so a second cancel finds nothing left to cancel.
        foreach (var id in _linkedNativeRequests)
          DADFLib.TSCancelRequestByID(id);

        _linkedNativeRequests.Clear();
        _cancelRegistered = false;
      }
    }

    internal void Register(Action<BackgroundProgressor> callback)
    {
      _callback = callback;
    }

    internal string GetStatus()
    {

      // An explicit status always wins; only a null or empty one falls back to asking the bound
      // native requests.
      if (string.IsNullOrEmpty(_status))
      {
        lock (_lockObj)
        {
          // The first native request that reports a status supplies it; HashSet order is
          // unspecified, so with several bound requests it is undefined which one answers.
          foreach (var id in _linkedNativeRequests)
          {
            // 1024 is both the builder capacity and the size handed to the native call, so the two
            // must be changed together.
            StringBuilder sb = new StringBuilder(1024);
            if (DADFLib.TSGetStatusMessageByID(id, sb, 1024))
            {
              return sb.ToString();
            }
          }
        }
      }

      return _status;

    }

    /// <summary>
    /// Adding the same request ID twice has no effect because the set ignores duplicates.
    /// </summary>
    internal void Bind(uint requestID)
    {
      lock (_lockObj)
      {
        _linkedNativeRequests.Add(requestID);
      }
    }

    internal void UpdateMessage(string message)
    {
      _message = message;
    }

    internal void UpdateStatus(string status)
    {
      _status = status;
    }

    internal void UpdateValue(uint value)
    {
      _value = value;
    }

    internal void UpdateMax(uint max)
    {
      _max = max;
    }

    internal uint GetValue()
    {
      return _value;
    }

    internal uint GetMax()
    {
      return _max;
    }

    internal void Cancel()
    {
    }
   
    #region IDisposable Support

    private bool disposedValue = false;

    protected virtual void Dispose(bool disposing)
    {
      if (!disposedValue)
      {
        if (disposing)
        {
					// Dispose only forgets the bound requests; it neither cancels them nor
					// disposes the CancellationTokenSource.
					lock (_lockObj)
						_linkedNativeRequests.Clear();
        }
        disposedValue = true;
      }
    }

    // This code added to correctly implement the disposable pattern.
    public void Dispose()
    {
      Dispose(true);
    }
    #endregion
  }
}
