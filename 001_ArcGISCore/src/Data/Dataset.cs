/*
 * Wraps a native dataset handle and exposes its name, definition, path, registration type and
 * owning datastore through interop calls. Each public query calls ValidateCall first, then calls
 * the native layer. COM errors are converted by GeodatabaseExceptionUtil, and some managed errors
 * become InvalidOperationException. The datastore can come from the constructor, where this object
 * does not own it, or be fetched lazily by GetDatastoreInternal, where it is owned. Only an owned
 * datastore is disposed together with the dataset.
 */
using System;
using System.ComponentModel;

namespace ArcGIS.Core.Data
{
  public abstract class Dataset : CoreObjectsBase
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool _disposed;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private Datastore _datastore;

    /// <summary>
    /// True only after GetDatastoreInternal has fetched the datastore itself. Dispose uses this
    /// flag to decide whether this object must dispose the datastore.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool _hasOwnershipOfDatastore;

    ///<summary>Returns the CLSID of this class.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      return Guid.Empty;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected Dataset(IntPtr datasetHandle, Datastore datastore)
    {
      // A zero handle is rejected before Attach, so every instance built by this constructor holds
      // a native handle.
      if (datasetHandle == System.IntPtr.Zero)
      {
        throw new System.ArgumentNullException("datasetHandle");
      }

      Attach(datasetHandle);

      _datastore = datastore;
      _hasOwnershipOfDatastore = false;
    }

    /// <summary>
    /// Attaches no handle; a subclass using this constructor must provide one before any
    /// ValidateCall-guarded member is used.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected Dataset()
    {
    }

    /// <summary>
    /// Subclasses build the concrete Definition wrapper, normally from GetDefinitionHandle;
    /// GetDefinition simply forwards to it.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected abstract Definition CreateWrapperForDefinitionHandle();

    public Definition GetDefinition()
    {
      return CreateWrapperForDefinitionHandle();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected IntPtr GetDefinitionHandle()
    {
      ValidateCall();

      // An InvalidCastException from the interop call becomes an InvalidOperationException that
      // names the dataset; COM errors are translated instead.
      try
      {
        return Internal.Interop.Dataset.Dataset_GetDefinition(Handle);
      }
      catch (System.InvalidCastException)
      {
        throw new System.InvalidOperationException(string.Format("The dataset '{0}' does not have a valid definition.",
                                                                 GetName()));
      }
      catch (System.Runtime.InteropServices.COMException comException)
      {
        throw Exceptions.GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    public Datastore GetDatastore()
    {
      ValidateCall();

      try
      {
        // This is queried from the native side on every call, so the datastore passed to the
        // constructor is never returned here.
        var datastoreHandle = Internal.Interop.Dataset.Dataset_GetWorkspace(Handle);
        // A zero workspace handle and an ArgumentException from the interop call lead to the same
        // InvalidOperationException message.
        if (datastoreHandle == System.IntPtr.Zero)
        {
          throw new System.InvalidOperationException(
            "Could not get the data store associated with this dataset.  Please make sure this is a valid and non-virtual dataset.");
        }

        return Internal.Data.SharedInternalGeodatabaseUtil.CreateDatastore(datastoreHandle);
      }
      catch (System.ArgumentException)
      {
        throw new System.InvalidOperationException(
          "Could not get the data store associated with this dataset.  Please make sure this is a valid and non-virtual dataset.");
      }
      catch (System.Runtime.InteropServices.COMException comException)
      {
        throw Exceptions.GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Datastore GetDatastoreInternal()
    {
      // The stored datastore is reused while it still has a handle. If it is missing or its handle
      // is zero, a fresh one is fetched and this dataset takes ownership of it, so Dispose will
      // release it.
      if (_datastore == null || _datastore.Handle == IntPtr.Zero)
      {
        _datastore = GetDatastore();
        _hasOwnershipOfDatastore = true;
      }
      return _datastore;
    }

    public string GetName()
    {
      ValidateCall();

      try
      {
        return Internal.Interop.Dataset.Dataset_GetName(Handle);
      }
      catch (System.Runtime.InteropServices.COMException comException)
      {
        throw Exceptions.GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    public RegistrationType GetRegistrationType()
    {
      ValidateCall();

      try
      {
        bool isVersioned;
        bool rtb;
        Internal.Interop.Dataset.Dataset_GetRegistrationType(Handle, out isVersioned, out rtb);
        // Mapping from the two native flags: not versioned gives Nonversioned whatever rtb is;
        // versioned with rtb gives VersionedWithMoveToBase; versioned without rtb gives Versioned.
        if (!isVersioned)
        {
          return RegistrationType.Nonversioned;
        }
        if (isVersioned && rtb)
        {
          return RegistrationType.VersionedWithMoveToBase;
        }
        return RegistrationType.Versioned;
      }
      catch (System.Runtime.InteropServices.COMException comException)
      {
        throw Exceptions.GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    public Uri GetPath()
    {
      ValidateCall();

      try
      {
        Uri uri;
        // Native path text that is not an absolute URI, such as a bare relative name, gives null
        // rather than an exception.
        return Uri.TryCreate(Internal.Interop.Dataset.Dataset_GetPath(Handle), UriKind.Absolute, out uri) ? uri : null;
      }
      catch (System.Runtime.InteropServices.COMException comException)
      {
        throw Exceptions.GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void Dispose(bool disposing)
    {
      if (_disposed)
      {
        return;
      }

      // A datastore supplied through the constructor is left alone. Only one obtained by
      // GetDatastoreInternal is disposed, and only on the explicit disposing path; the ownership
      // flag is then cleared.
      if (disposing && _hasOwnershipOfDatastore)
      {
        if (_datastore != null)
        {
          _datastore.Dispose();
          _hasOwnershipOfDatastore = false;
        }
      }
      _disposed = true;
      // The base class runs after the owned datastore is released, so the native handle is
      // detached last.
      base.Dispose(disposing);
    }

    public abstract DatasetType Type { get; }
  }
}
