/*
 * Wraps a native workspace handle as an abstract datastore that answers connection string, path,
 * SQL syntax, edit state and capability queries. Results that cost an interop call are cached in
 * fields: the connection string, the SQL syntax wrapper pair and the properties-supported flag.
 * Most entry points convert COM errors through GeodatabaseExceptionUtil and turn disconnection or
 * cast failures into InvalidOperationException or NotSupportedException. DatastoreProperties
 * unpacks a native object array into read-only capability flags. Dispose releases the cached
 * internal SQL syntax object before the base class detaches the handle.
 */
using ArcGIS.Core.Internal.Data;
using System;
using System.ComponentModel;

namespace ArcGIS.Core.Data
{
  public abstract class Datastore : CoreObjectsBase
  {
    /// <summary>Returns the CLSID of this class.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID ()
    {
      return Guid.Empty;
    }

    [EditorBrowsable (EditorBrowsableState.Never)]
    private bool _disposed;

    /// <summary>
    /// The cache counts as unset while it equals string.Empty, so a null or empty answer from the
    /// native call leads to a new native query on the next call.
    /// </summary>
    [EditorBrowsable (EditorBrowsableState.Never)]
    private string _connectionString = string.Empty;

    /// <summary>
    /// Owned by this datastore and disposed in Dispose; _sqlSyntax is the public wrapper built over
    /// it.
    /// </summary>
    [EditorBrowsable (EditorBrowsableState.Never)]
    private InternalSQLSyntax _internalSQLSyntax;

    [EditorBrowsable (EditorBrowsableState.Never)]
    private SQLSyntax _sqlSyntax;

    /// <summary>
    /// Null until the first AreDatastorePropertiesSupported call, then it holds the native answer
    /// for the rest of the object's life.
    /// </summary>
    [EditorBrowsable (EditorBrowsableState.Never)]
    private bool? _areDatastorePropertiesSupported;

    [EditorBrowsable (EditorBrowsableState.Never)]
    protected Datastore ()
    {
    }

    /// <exclude />
    [EditorBrowsable (EditorBrowsableState.Never)]
    protected Datastore (IntPtr workspaceHandle)
    {
      if (workspaceHandle == IntPtr.Zero)
      {
        throw new ArgumentNullException("workspaceHandle");
      }

      Attach(workspaceHandle);
    }

    public string GetConnectionString ()
    {
      try
      {
        // ValidateCall sits inside the try, so anything it throws goes through the same exception
        // mapping as the native call.
        ValidateCall();

        if (_connectionString == string.Empty)
        {
          string connectionString = Internal.Interop.Geodatabase.Geodatabase_GetConnectionString(Handle);
          _connectionString = connectionString == null ? string.Empty : connectionString;
        }
        return _connectionString;
      }
      catch (System.Runtime.InteropServices.COMException comException)
      {
        throw Exceptions.GeodatabaseExceptionUtil.TranslateException(comException);
      }
      catch (Exception e)
      {
        // Disconnection, null reference and cast failures are reported as one
        // InvalidOperationException that keeps the original as the inner exception; any other
        // exception is rethrown unchanged.
        if (e is ObjectDisconnectedException || e is System.NullReferenceException || e is InvalidCastException)
        {
          throw new InvalidOperationException(
            "The data store cannot be opened or is currently not supported.", e);
        }

        throw;
      }
    }

    public abstract Connector GetConnector ();

    public Uri GetPath ()
    {
      try
      {
        ValidateCall();
        return GetPathCore();
      }
      catch (System.Runtime.InteropServices.COMException comException)
      {
        throw Exceptions.GeodatabaseExceptionUtil.TranslateException(comException);
      }
      catch (Exception e)
      {
        if (e is ObjectDisconnectedException || e is System.NullReferenceException || e is InvalidCastException)
        {
          throw new InvalidOperationException(
            "The data store cannot be opened or is currently not supported.", e);
        }
        throw;
      }
    }

    [EditorBrowsable (EditorBrowsableState.Never)]
    protected virtual Uri GetPathCore ()
    {
      return Uri.TryCreate(Internal.Interop.Geodatabase.Geodatabase_GetPath(Handle), UriKind.Absolute, out Uri uri) ? uri : null;
    }

    public SQLSyntax GetSQLSyntax ()
    {
      try
      {
        ValidateCall();

        // Both wrappers are built together on the first call, and later calls return the same
        // SQLSyntax instance.
        if (_sqlSyntax == null)
        {
          _internalSQLSyntax = new InternalSQLSyntax(Internal.Interop.Geodatabase.Geodatabase_GetSQLSyntax(Handle));
          _sqlSyntax = new SQLSyntax(_internalSQLSyntax);
        }
        return _sqlSyntax;
      }
      catch (ObjectDisconnectedException e)
      {
        throw new InvalidOperationException("Please make sure a valid data store has been opened first.", e);
      }
      catch (InvalidCastException)
      {
        // A cast failure means the underlying workspace lacks this capability, so it is reported
        // as NotSupportedException rather than InvalidOperationException.
        throw new NotSupportedException("The data store does not support this operation.");
      }
      catch (System.Runtime.InteropServices.COMException comException)
      {
        throw Exceptions.GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    public bool HasEdits ()
    {
      try
      {
        ValidateCall();

        return Internal.Interop.Geodatabase.Geodatabase_HasEdits(Handle);
      }
      catch (System.Runtime.InteropServices.COMException comException)
      {
        throw Exceptions.GeodatabaseExceptionUtil.TranslateException(comException);
      }
      catch (Exception e)
      {
        // Unlike GetConnectionString, this mapping also covers ArgumentException and does not
        // attach the caught exception as the inner exception.
        if (e is ObjectDisconnectedException ||
            e is ArgumentException ||
            e is InvalidCastException)
        {
          throw new InvalidOperationException(
            "The data store cannot be opened or is currently not supported.");
        }

        throw;
      }
    }

    public bool AreDatastorePropertiesSupported()
    {
      // ValidateCall runs only on the first call. Later calls return the cached answer without
      // touching the handle.
      if (_areDatastorePropertiesSupported.HasValue == false)
      {
        ValidateCall();

        _areDatastorePropertiesSupported = Internal.Interop.Geodatabase.Geodatabase_AreDatastorePropertiesSupported(Handle);
      }
      return _areDatastorePropertiesSupported.Value;
    }

    public DatastoreProperties GetDatastoreProperties()
    {
      ValidateCall();

      // This check uses the cached flag, so the capability is queried from the native side at most
      // once per datastore.
      if (AreDatastorePropertiesSupported() == false)
        throw new InvalidOperationException("This type of datastore does not support datastore properties.");

      return new DatastoreProperties(Internal.Interop.Geodatabase.Geodatabase_GetDatastoreProperties(Handle));
    }

    [EditorBrowsable (EditorBrowsableState.Never)]
    protected override void Dispose(bool disposing)
    {
      if (_disposed)
      {
        return;
      }

      // Only the internal SQL syntax object is disposed here, and only on the explicit disposing
      // path; the cached connection string and flags need no release.
      if (disposing && _internalSQLSyntax != null)
      {
        _internalSQLSyntax.Dispose();
      }

      _disposed = true;
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// Immutable snapshot of datastore capabilities taken when GetDatastoreProperties is called; it
  /// does not track later changes.
  /// </summary>
  public sealed class DatastoreProperties
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal DatastoreProperties(object[] datastoreProperties)
    {    
      // The array must have at least eight entries in this fixed order. A null entry reads as
      // false, and a non-null entry that is not a boolean throws InvalidCastException.
      CanEdit = datastoreProperties[0] != null && (bool)datastoreProperties[0];
      SupportsBigInteger = datastoreProperties[1] != null && (bool)datastoreProperties[1];
      SupportsBigObjectID = datastoreProperties[2] != null && (bool)datastoreProperties[2];
      SupportsDateOnly = datastoreProperties[3] != null && (bool)datastoreProperties[3];
      SupportsQueryPagination = datastoreProperties[4] != null && (bool)datastoreProperties[4];
      SupportsTimeOnly = datastoreProperties[5] != null && (bool)datastoreProperties[5];
      SupportsTimestampOffset = datastoreProperties[6] != null && (bool)datastoreProperties[6];
      SupportsFullTextIndex = datastoreProperties[7] != null && (bool)datastoreProperties[7];
    }

    public bool CanEdit { get; }
    public bool SupportsBigInteger { get; }
    public bool SupportsBigObjectID { get; }
    public bool SupportsDateOnly { get; }
    public bool SupportsQueryPagination { get; }
    public bool SupportsTimeOnly { get; }
    public bool SupportsTimestampOffset { get; }
    public bool SupportsFullTextIndex { get; }
  }
}
