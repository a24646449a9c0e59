/*
 * Wraps a native feature cache handle, with internal Open and Close calls, public Suspend and
 * Resume calls, and GetState. GetState reads the open, suspended and empty flags and the cached
 * extent in one interop call and returns them as an immutable FeatureCacheState. Every operation
 * calls ValidateCall first and translates COM errors through GeodatabaseExceptionUtil. No call
 * order is enforced here, and each operation goes straight to the native manager.
 */
using System;
using System.ComponentModel;

namespace ArcGIS.Core.Data
{
  internal sealed class FeatureCacheManager : CoreObjectsBase
  {
    /// <summary>Returns the CLSID of this class.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      return Guid.Empty;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal FeatureCacheManager(IntPtr featureCacheManagerHandle)
    {
      // A zero handle is rejected before Attach, so every manager instance holds a native handle.
      if (featureCacheManagerHandle == System.IntPtr.Zero)
      {
        throw new System.ArgumentNullException("featureCacheManagerHandle");
      }
      Attach(featureCacheManagerHandle);
    }

    public FeatureCacheState GetState()
    {
      ValidateCall();

      try
      {
        bool isOpen;
        bool isSuspended;
        bool isEmpty;
        IntPtr shape = Internal.Interop.FeatureCacheManager.FeatureCacheManager_GetState(Handle, out isOpen, out isSuspended, out isEmpty);
        // A zero shape handle means no cached shape, and the state then reports null; otherwise
        // the handle is wrapped with false as the second argument.
        Geometry.Geometry cachedShape = shape == System.IntPtr.Zero ? null : Internal.Interop.CreateGeometryWrapperOnHandle(shape, false);
        return new FeatureCacheState(isOpen, isSuspended, isEmpty, cachedShape);
      }
      catch (System.Runtime.InteropServices.COMException comException)
      {
        throw Exceptions.GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    public void Resume()
    {
      ValidateCall();

      try
      {
        // Resume and Suspend only forward to the native manager; the resulting state is visible
        // only through a later GetState call.
        Internal.Interop.FeatureCacheManager.FeatureCacheManager_Resume(Handle);
      }
      catch (System.Runtime.InteropServices.COMException comException)
      {
        throw Exceptions.GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    public void Suspend()
    {
      ValidateCall();

      try
      {
        Internal.Interop.FeatureCacheManager.FeatureCacheManager_Suspend(Handle);
      }
      catch (System.Runtime.InteropServices.COMException comException)
      {
        throw Exceptions.GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    /// <summary>
    /// Open and Close are internal, so code outside this assembly can only suspend, resume and read
    /// the state of a cache.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void Open()
    {
      ValidateCall();

      try
      {
        Internal.Interop.FeatureCacheManager.FeatureCacheManager_Open(Handle);
      }
      catch (System.Runtime.InteropServices.COMException comException)
      {
        throw Exceptions.GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void Close()
    {
      ValidateCall();

      try
      {
        Internal.Interop.FeatureCacheManager.FeatureCacheManager_Close(Handle);
      }
      catch (System.Runtime.InteropServices.COMException comException)
      {
        throw Exceptions.GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }
  }
}
