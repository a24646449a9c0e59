using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Internal.Data;

namespace ArcGIS.Core.Data.Realtime
{
  /// <summary>
  /// Represents a realtime datastore. 
  /// </summary>
  public sealed class RealtimeDatastore : Datastore
  {
    /// <summary>
    /// Set once the first Dispose runs, so a second Dispose call returns before touching the cached
    /// syntax or the base class again.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool _disposed;

    /// <summary>
    /// Filled lazily by InitializeConnector and then reused by GetConnector and GetPathCore; it
    /// stays null until the first call that needs it.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private RealtimeServiceConnectionProperties _connectionProperties;

    /// <summary>
    /// Holds the native syntax wrapper behind _filterSQLSyntax. Only this field is disposed, so
    /// both must be created and released together.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private Internal.Data.InternalSQLSyntax _filterInternalSQLSyntax;

    /// <summary>
    /// Cached public wrapper returned by every later GetFilterSQLSyntax call; it is built only
    /// after ValidateCall passes on the first request.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private SQLSyntax _filterSQLSyntax;

    #region Constructors  

    /// <summary>
    /// Initializes a new instance of the <see cref="RealtimeDatastore"/> class using an existing Realtime Datastore.
    /// </summary>
    /// <param name="workspaceHandle"> Handle to the RealtimeWorkspace COM object.</param>
    /// <remarks>Internal in 3.5</remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal RealtimeDatastore(IntPtr workspaceHandle)
      : base(workspaceHandle)
    {
      // The handle is checked before InitializeConnector so that a disconnected workspace is
      // reported as InvalidOperationException rather than as a COM failure while reading
      // properties.
      try
      {
        ValidateCall();
      }
      catch (ObjectDisconnectedException oex)
      {
        throw new InvalidOperationException("Please make sure a valid real-time datastore has been opened first.", oex);
      }

      // This reads the connection properties at once, so a workspace that is not realtime makes
      // construction throw instead of failing on a later call.
      InitializeConnector();
    }

    #endregion Constructors                                          

    #region Public methods    

    /// <summary>
    /// Initializes a new instance of the <see cref="RealtimeDatastore"/> class using connection properties.
    /// </summary>
    /// <param name="connectionProperties">The connection properties required to connect the data store.</param>
    /// <exception cref="GeodatabaseNotFoundOrOpenedException">Unable to access the geodatabase for the specified BrokerURL and ServiceName.</exception>
    /// <seealso cref="RealtimeServiceConnectionProperties"/>
    /// <seealso cref="RealtimeDatastoreType"/>
    public RealtimeDatastore(RealtimeServiceConnectionProperties connectionProperties)
    {
      // The thread is checked before any argument checks, so a call on the wrong thread fails even
      // when the arguments are valid.
      CoreObjectsBase.ValidateThread();

      GeodatabaseUtil.ThrowIfArgumentIsNull(connectionProperties, "connectionProperties");
      // Without this check URL.ToString() below would throw NullReferenceException. The public
      // constructor of the properties class already rejects null, so this is a second guard.
      if (connectionProperties.URL == null)
      {
        throw new ArgumentException("The provided URL is null.");
      }

      // Every COM failure while opening is reported as GeodatabaseNotFoundOrOpenedException,
      // unlike the other methods, which pass the translated exception through as it is.
      try
      {
        // The password is sent only here at open time and is never stored back into
        // _connectionProperties by InitializeConnector.
        Attach(ArcGIS.Core.Internal.Interop.RealtimeDatastore.RealtimeDatastore_Open(
          connectionProperties.Type,
          connectionProperties.URL.ToString(),
          connectionProperties.ObserverID,
          connectionProperties.User,
          connectionProperties.Password));
      }
      catch (COMException exception)
      {
        throw new GeodatabaseNotFoundOrOpenedException(ServiceExceptionUtil.TranslateException(exception));
      }
    }

    /// <summary>
    /// Gets the connection properties of the datastore.
    /// </summary>
    /// <returns>The connection properties.</returns>
    /// <exception cref="COMException">Thrown when unable to translate the geodatabase error code.</exception>
    public override Connector GetConnector()
    {
      // InitializeConnector can also throw InvalidOperationException for a non-realtime workspace;
      // only COM errors are translated here.
      try
      {
        // This covers instances built from connection properties, where the constructor never
        // calls InitializeConnector, so the cache is empty until first use.
        if (_connectionProperties == null)
          InitializeConnector();

        return _connectionProperties;
      }
      catch (COMException exception)
      {
        throw GeodatabaseExceptionUtil.TranslateException(exception);
      }
    }

    /// <summary>
    /// Opens a table of the specified name.
    /// </summary>
    /// <param name="name">Name of the table to open. Can include the database, schema, and query layer info.</param>
    /// <returns>Returns an instance of <see cref="Table"/> or <see cref="FeatureClass"/>.</returns>
    /// <exception cref="COMException">Thrown when unable to translate the geodatabase error code.</exception>
    /// <exception cref="ArgumentException">name parameter cannot be null or an empty string.</exception>
    /// <exception cref="NotSupportedException">The data store does not support this operation.</exception>
    /// <remarks>
    /// <para>This method returns a <see cref="Table"/> for tables. <see cref="ArcGIS.Core.Data.FeatureClass"/> will be returned if the table is of the feature class type.   When the <see cref="Table"/> or <see cref="FeatureClass"/> is no longer required call its Dispose method.</para>
    /// <para>For file-based datasets, name can be the file name with or without an extension.</para>
    /// <para>For spatial databases, name is the full path and name of the feature class connection file (*.sde).</para> 
    /// <para><b>Note:</b>If the intention is to retrieve one out of many datasets in the datastore it is advisable to call GetDefinition() and iterate through the datasets definitions instead of calling OpenTable() for individual datasets; the reason being the connection to the datastore and the database is severed and then reinstated for every OpenTable().</para>
    /// </remarks>
    public Table OpenTable(string name)
    {
      // This runs before the try block, so a disconnected store surfaces here as
      // ObjectDisconnectedException, not as the InvalidOperationException that GetDefinition and
      // GetTableNames produce.
      ValidateCall();

      try
      {
        bool isFeatureTable;
        Guid clsid;
        // The native call reports whether the table has geometry. That flag alone picks the
        // wrapper type, and clsid is not used.
        IntPtr tablePtr = ArcGIS.Core.Internal.Interop.Geodatabase.Geodatabase_GetTable(Handle, name, out isFeatureTable, out clsid);

        Table table;
        if (isFeatureTable)
          table = new RealtimeFeatureClass(tablePtr, this);
        else
          table = new RealtimeTable(tablePtr, this);

        return table;
      }
      catch (InvalidCastException)
      {
        throw new NotSupportedException("The data store does not support this operation.");
      }
      catch (COMException exception)
      {
        throw GeodatabaseExceptionUtil.TranslateException(exception);
      }
    }

    /// <summary>
    /// Gets the definition of the specified dataset.
    /// </summary>
    /// <param name="name">The name of the dataset.</param>
    /// <returns>The <see cref="TableDefinition"/></returns>
    /// <exception cref="InvalidOperationException">Realtime Datastore not opened.</exception>
    /// <exception cref="COMException">Thrown when unable to translate the geodatabase error code.</exception>
    /// <remarks>
    /// <para>To process the dataset definition, use its appropriate subclass: <see cref="RealtimeTableDefinition"/> for a table or <see cref="RealtimeFeatureClassDefinition"/> for a feature class.</para>
    ///   <see cref="RealtimeTableDefinition.GetTrackType"/> provides the type of track field associated with this table or feature class.
    /// </remarks>
    public TableDefinition GetDefinition(string name)
    {
      // ObjectDisconnectedException is wrapped with the dataset name so the caller can see which
      // lookup failed.
      try
      {
        ValidateCall();
      }
      catch (ObjectDisconnectedException oex)
      {
        throw new InvalidOperationException(
          String.Format(
            "Could not get the definition for the dataset '{0}'.  Please make sure a valid realtime data store has been opened first.", name), oex);
      }

      // Null or whitespace-only names are rejected before any native call, although the untrimmed
      // name is what is passed to OpenTable.
      string datasetName = name != null ? name.Trim() : string.Empty;
      if (datasetName == string.Empty)
      {
        throw new ArgumentException("The argument cannot be null or an empty string.");
      }

      // The table is opened only to read its definition and is disposed before returning; the
      // definition is expected to remain usable after the table is released.
      using (var dataset = OpenTable(name))
      {
        return dataset.GetDefinition();
      }
    }

    /// <summary>
    /// Returns a reference to each table in this realtime data store.
    /// </summary>
    /// <returns>A read-only list of strings containing the table names.</returns>
    /// <exception cref="InvalidOperationException">When the RealtimeDatastore is invalid or the realtime workspace is no longer connected.</exception>
    /// <exception cref="NotSupportedException">When the data store does not support this operation.</exception>
    /// <exception cref="COMException">Thrown when unable to translate the geodatabase error code.</exception>
    public IReadOnlyList<string> GetTableNames()
    {
      try
      {
        ValidateCall();
        // The result is copied into a list and wrapped read-only, so callers cannot change it and
        // later changes on the server are not reflected in it.
        return ArcGIS.Core.Internal.Interop.RealtimeDatastore.RealtimeDatastore_GetTableNames(Handle).ToList().AsReadOnly();
      }
      catch (ObjectDisconnectedException oex)
      {
        throw new InvalidOperationException("Please make sure a valid data store has been opened first.", oex);
      }
      catch (InvalidCastException)
      {
        throw new NotSupportedException("The data store does not support this operation.");
      }
      catch (COMException exception)
      {
        throw GeodatabaseExceptionUtil.TranslateException(exception);
      }
    }

    /// <summary>
    /// Returns a reference to SQL syntax of filtering in this realtime data store.
    /// </summary>
    /// <returns>SQLSyntax</returns>
    /// <exception cref="InvalidOperationException">When the RealtimeDatastore is invalid or the realtime workspace is no longer connected.</exception>
    /// <exception cref="NotSupportedException">When the data store does not support this operation.</exception>
    /// <exception cref="COMException">Thrown when unable to translate the geodatabase error code.</exception>
    public SQLSyntax GetFilterSQLSyntax()
    {
      try
      {
        ValidateCall();

        // The syntax is fetched from the native side only once per datastore and then reused.
        if (_filterSQLSyntax == null)
        {
          _filterInternalSQLSyntax = new Internal.Data.InternalSQLSyntax(ArcGIS.Core.Internal.Interop.RealtimeDatastore.RealtimeDatastore_GetFilterSQLSyntax(Handle));
          _filterSQLSyntax = new SQLSyntax(_filterInternalSQLSyntax);
        }

        return _filterSQLSyntax;
      }
      catch (ObjectDisconnectedException oex)
      {
        throw new InvalidOperationException("Please make sure a valid data store has been opened first.", oex);
      }
      catch (InvalidCastException)
      {
        throw new NotSupportedException("The data store does not support this operation.");
      }
      catch (COMException exception)
      {
        throw GeodatabaseExceptionUtil.TranslateException(exception);
      }
    }

    #endregion Public methods

    #region Private methods
    /// <summary>
    /// Get the connection string by invoking the respective method on the coclass.
    /// </summary>
    /// <exception cref="COMException">Thrown when unable to translate the geodatabase error code.</exception>
    /// <exception cref="InvalidOperationException">When the connection string is empty or invalid.</exception>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private void InitializeConnector()
    {
      // This stays false if the native call does not set it, so the check below rejects the
      // workspace by default.
      bool isRealtimeWorkspace = false;
      RealtimeDatastoreType type;

      try
      {
        ArcGIS.Core.Internal.Interop.RealtimeDatastore.RealtimeDatastore_IsRealtimeWorkspace(
          Handle, out isRealtimeWorkspace, out type);
      }
      catch (COMException exception)
      {
        throw GeodatabaseExceptionUtil.TranslateException(exception);
      }
      // This is reached both from the internal constructor and lazily from GetConnector, so either
      // one can throw for a non-realtime handle.
      if (!isRealtimeWorkspace)
        throw new InvalidOperationException("The data store is invalid or not supported.");

      string serviceUrl;
      string observerID;
      string user;
      try
      {
        ArcGIS.Core.Internal.Interop.RealtimeDatastore.RealtimeDatastore_GetConnectionProperties(Handle, out serviceUrl, out observerID, out user);
      }
      catch (COMException exception)
      {
        throw GeodatabaseExceptionUtil.TranslateException(exception);
      }
      // new Uri throws UriFormatException for an empty or malformed service URL. The password is
      // never returned by the native side, so the rebuilt properties keep the default empty
      // password. The ObserverID from the workspace overrides the random default.
      _connectionProperties = new RealtimeServiceConnectionProperties(new Uri(serviceUrl), type)
      {
        User = user,
        ObserverID = observerID
      };
    }

    /// <summary>
    /// Gets the path of the data store.
    /// </summary>
    /// <returns>The path.</returns>
    /// <exception cref="InvalidOperationException">When the connection properties are not realtime service connection properties.</exception>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Uri GetPathCore()
    {
      // The cast check only fails if GetConnector returns some other Connector type, which the
      // code in this class never stores.
      Connector connector = GetConnector();

      if (connector is RealtimeServiceConnectionProperties)
        return (connector as RealtimeServiceConnectionProperties).URL;

      throw new InvalidOperationException("The data store is invalid or not supported.");
    }

    /// <summary>
    /// Disposes the object.
    /// </summary>
    /// <param name="disposing">A boolean that is true if disposing.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void Dispose(bool disposing)
    {
      // Guards against double disposal, since the SQL syntax wrapper must be released exactly
      // once.
      if (_disposed)
        return;

      if (disposing)
      {
        // This is null if GetFilterSQLSyntax was never called. _filterSQLSyntax itself is not
        // disposed, only the internal syntax it wraps.
        if (_filterInternalSQLSyntax != null)
        {
          _filterInternalSQLSyntax.Dispose();
        }
      }

      // The flag is set before base.Dispose, so a throw from the base class still leaves this
      // instance marked as disposed.
      _disposed = true;

      base.Dispose(disposing);
    }
    #endregion Private methods
  }
}
