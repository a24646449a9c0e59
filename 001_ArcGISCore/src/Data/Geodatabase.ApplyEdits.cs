using System;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.Data;

namespace ArcGIS.Core.Data
{
  public sealed partial class Geodatabase
  {
    /// <summary>
    /// Runs the edits as <see cref="ApplyEdits(Action)"/>; with forceNonVersionedEditSession the
    /// native edit runs outside a versioned edit session even in a versioned workspace (for
    /// tables that are not registered as versioned).
    /// </summary>
    public void ApplyEdits(Action action, bool forceNonVersionedEditSession)
    {
      ValidateCall();
      GeodatabaseUtil.ThrowIfArgumentIsNull(action, nameof(action));
      var callback = new DataCallback(action);
      try
      {
        Interop.Geodatabase.Geodatabase_ApplyEdits(Handle, callback, !forceNonVersionedEditSession && _isVersionedWorkspace);
      }
      catch (COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
      Exception exception = callback.GetException();
      if (exception != null)
        throw exception;
    }
  }
}
