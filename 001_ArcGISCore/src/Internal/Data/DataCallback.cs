using System;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal.Data
{
  /// <summary>
  /// Runs a managed action when the native edit batch calls back. An exception from the action
  /// is kept, not thrown through native code; the caller rethrows it after the native call.
  /// </summary>
  [ComVisible(true)]
  internal sealed class DataCallback : IDataCallBack
  {
    private readonly Action _action;
    private Exception _exception;

    internal DataCallback(Action action)
    {
      _action = action ?? throw new ArgumentNullException(nameof(action));
    }

    public bool Callback()
    {
      try
      {
        _action();
        return true;
      }
      catch (Exception e)
      {
        _exception = e;
        return false;
      }
    }

    internal Exception GetException()
    {
      return _exception;
    }
  }
}
