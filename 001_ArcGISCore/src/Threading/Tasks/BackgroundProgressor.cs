using System.Threading;
using System.ComponentModel;


namespace ArcGIS.Core.Threading.Tasks
{
  /// <summary>
  /// The BackgroundProgressor provides a central place to set and retrieve progress of any currently running long running task. 
  /// BackgroundProgressor is thread static., and provides a static factory for retrieving a current instance of itself.
  /// </summary>
  /// <remarks>See BackgroundProgressorSource for example of usage.</remarks>
  public class BackgroundProgressor
  {
    //Thread static
    static private System.Threading.ThreadLocal<object> _tlsCurrent = new System.Threading.ThreadLocal<object>();

    /// <summary>
    /// When this is null, as with None, every getter returns an empty or zero value and every
    /// setter and call is ignored.
    /// </summary>
    private BackgroundProgressorSource _progSource = null;

    /// <summary>
    /// Sets or gets the Status string being progressed.
    /// </summary>
    public string Status
    {
      get
      {
        if (_progSource == null)
          return string.Empty;
        else
          return _progSource.GetStatus();
      }

      set
      {
        if (_progSource != null)
          _progSource.UpdateStatus(value);
      }

    }

    /// <summary>
    /// The Value being progressed.
    /// </summary>
    public uint Value
    {
      get
      {
        if (_progSource == null)
          return 0;
        else
          return _progSource.GetValue();
      }

      set
      {
        if (_progSource != null)
          _progSource.UpdateValue(value);
      }
    }

    /// <summary>
    /// The Max that the Value being progressed can get to.
    /// </summary>
    public uint Max
    {
      get
      {
        if (_progSource == null)
          return 0;
        else
          return _progSource.GetMax();
      }

      set
      {
        if (_progSource != null)
          _progSource.UpdateMax(value);
      }
    }
    /// <summary>
    /// The Message being progressed.
    /// </summary>
    public string Message
    {
      get
      {
        if (_progSource == null)
          return string.Empty;
        else
          return _progSource.GetMessage();
      }

      set
      {
        if (_progSource != null)
          _progSource.UpdateMessage(value);
      }
    }
    /// <summary>
    /// The CancellationToken that the BackgroundTask (async tool server from Arcade) is using to cancel the task.
    /// </summary>
    public CancellationToken CancelToken
    {
      get
      {
        if (_progSource != null)
        {
          var source = _progSource.CancellationTokenSource;
          if (source != null)
            return source.Token;
        }
        // CancellationToken.None can never be cancelled, so work polling a detached progressor
        // always runs to completion.
        return CancellationToken.None;
      }
    }

    /// <summary>
    /// Each read builds a new detached progressor, so two reads are never the same instance.
    /// </summary>
    static public BackgroundProgressor None { get { return new BackgroundProgressor(null); } }

    /// <summary>
    /// This is null on any thread where SetCurrent was never called, rather than None.
    /// </summary>
    static public BackgroundProgressor Current { get { return GetCurrent(); } }
   
    internal static void SetCurrent(BackgroundProgressor current)
    {
      // The value is per thread, so setting it on one pool thread leaves other threads unchanged.
      _tlsCurrent.Value = current;
    }

    internal static BackgroundProgressor GetCurrent()
    {
      // Checking IsValueCreated avoids creating an empty slot on threads that never set one.
      if (!_tlsCurrent.IsValueCreated)
        return null;
      return _tlsCurrent.Value as BackgroundProgressor;
    }

    internal BackgroundProgressor() { }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal BackgroundProgressor(BackgroundProgressorSource progressorSource)
    {
      _progSource = progressorSource;
    }

    internal void Cancel()
    {
      if (_progSource != null)
        _progSource.Cancel();
    }

    internal void FireUpdate(bool completed)
    {
      if (_progSource != null)
        _progSource.FireUpdate(completed);

    }

    internal BackgroundProgressorSource GetSource()
    {
      return _progSource;
    }

  }
}
