using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Runtime.InteropServices;

using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.Data;

namespace ArcGIS.Core.Data.Knowledge
{
  /// <summary>
  /// Represents a connection to a knowledge graph.
  /// </summary>
  /// <remarks>
  /// <para> 
  /// A <c>KnowledgeGraph</c> represents a connection to the datasets that make up a knowledge graph by URL.
  /// </para>
  /// <para>
  /// The <c>KnowledgeGraph</c> must be disposed after use:
  /// <code>
  ///   using (KnowledgeGraph kg = new KnowledgeGraph(new KnowledgeGraphConnectionProperties(serviceUri)))
  ///   {
  ///      Table table = kg.OpenDataset&lt;Table&gt;(tableName);
  ///   }
  /// </code>
  /// </para>
  /// </remarks>
  public sealed class KnowledgeGraph : Datastore
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool _disposed;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private KnowledgeGraphConnectionProperties _connectionProperties;

    private static IReadOnlyDictionary<Type, DatasetType> _definitionTypeToDatasetTypeLookupTable;

    private static IReadOnlyDictionary<Type, DatasetType> _supportedTypeToDatasetTypeLookupTable;

    #region Constructors

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal KnowledgeGraph(IntPtr workspaceHandle)
        : base(workspaceHandle)
    {
      // A handle that is already disconnected is reported as InvalidOperationException here.
      // Callers then see one error type for the whole class.
      try
      {
        // To make sure operations on any dataset doesn't fail later in the workflow, it's better to validate here.
        ValidateCall();
      }
      catch (ObjectDisconnectedException e)
      {
        throw new System.InvalidOperationException("Please make sure a valid knowledge graph has been opened first.", e);
      }

      // Here the connection properties come from the native handle, because no URL was passed in.
      InitializeConnector();
    }

    /// <summary>
    /// Creates a <see cref="KnowledgeGraph"/>.
    /// </summary>
    /// <param name="connectionProperties">Properties used to connect to the knowledge graph.
    /// Specifically, the connection properties must have the URL for a knowledge graph.
    /// </param>
    /// <exception cref="ArgumentNullException">When <paramref name="connectionProperties"/> is <see langword="null"/>.</exception>
    /// <exception cref="GeodatabaseNotFoundOrOpenedException">The geodatabase could not be found or opened.</exception>
    public KnowledgeGraph(KnowledgeGraphConnectionProperties connectionProperties)
    {
      // The thread is checked before any argument work or native call.
      CoreObjectsBase.ValidateThread();

      GeodatabaseUtil.ThrowIfArgumentIsNull(connectionProperties, nameof(connectionProperties));

      // This stays reachable even though the connection properties constructor rejects a null URL.
      if (connectionProperties.PathOrURL == null)
      {
        throw new ArgumentNullException(@"The provided URL is null.");
      }

      _connectionProperties = connectionProperties;

      try
      {
        // Attach binds the native datastore handle to this object. A COM failure during open
        // becomes GeodatabaseNotFoundOrOpenedException.
        Attach(Interop.KnowledgeGraph.KnowledgeGraphDatastore_Open(connectionProperties.PathOrURL.ToString()));
      }
      catch (COMException e)
      {
        throw new GeodatabaseNotFoundOrOpenedException(ServiceExceptionUtil.TranslateException(e));
      }
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Returns a <see cref="KnowledgeGraphConnectionProperties"/> object that defines a connection to
    /// the specified knowledge graph.
    /// </summary>
    /// <returns>An object containing the connection properties for the knowledge graph.</returns>
    public override Connector GetConnector()
    {
      try
      {
        // The properties are fetched lazily when they were not set by either constructor.
        if (_connectionProperties == null)
          InitializeConnector();

        return _connectionProperties;
      }
      catch (COMException e)
      {
        throw GeodatabaseExceptionUtil.TranslateException(e);
      }
    }

    /// <summary>
    /// Gets a copy of the data model of the knowledge graph: its entity types and relationship types.
    /// </summary>
    public KnowledgeGraphDataModel GetDataModel()
    {
      ValidateCall();
      try
      {
        return new KnowledgeGraphDataModel(Interop.KnowledgeGraph.KnowledgeGraphDatastore_GetDataModelCopy(Handle));
      }
      catch (COMException e)
      {
        throw GeodatabaseExceptionUtil.TranslateException(e);
      }
    }

    /// <summary>
    /// Converts the identifiers (UIDs) of the rows of a named object type to their object IDs.
    /// </summary>
    public IReadOnlyList<long> TransformToObjectIDs(string typeName, IEnumerable<object> ids)
    {
      ValidateCall();
      return Interop.TransformIDsToObjectIDs(Handle, typeName, ids?.ToArray());
    }

    /// <summary>
    /// Converts the identifiers (UIDs) of the rows of each named object type to their object IDs.
    /// </summary>
    public Dictionary<string, List<long>> TransformToObjectIDs(Dictionary<string, List<object>> idsByType)
    {
      var objectIDsByType = new Dictionary<string, List<long>>();
      foreach (var (typeName, ids) in idsByType)
        objectIDsByType.Add(typeName, TransformToObjectIDs(typeName, ids).ToList());
      return objectIDsByType;
    }

    /// <summary>
    /// Converts the object IDs of the rows of a named object type to their identifiers (UIDs).
    /// </summary>
    public IReadOnlyList<object> TransformToIDs(string typeName, IEnumerable<long> objectIDs)
    {
      ValidateCall();
      return Interop.TransformObjectIDsToIDs(Handle, typeName, objectIDs?.ToArray());
    }

    #endregion

    #region Dataset Support Helpers

    private IReadOnlyDictionary<Type, DatasetType> DefinitionTypeToDatasetTypeLookupTable
    {
      get
      {
        // This is a lazily built static cache shared by all instances. Two threads may both build
        // it, but both produce equal contents.
        if (_definitionTypeToDatasetTypeLookupTable == null)
        {
          // Caching this dictionary for type-to-dataset-type lookup
          _definitionTypeToDatasetTypeLookupTable = new Dictionary<Type, DatasetType>()
          {
            {typeof(TableDefinition), DatasetType.Table},
            {typeof(FeatureClassDefinition), DatasetType.FeatureClass},
          };
        }

        return _definitionTypeToDatasetTypeLookupTable;
      }
    }

    private IReadOnlyDictionary<Type, DatasetType> SupportedDatasetTypeLookupTable
    {
      get
      {
        if (_supportedTypeToDatasetTypeLookupTable == null)
        {
          // Caching this dictionary for type-to-dataset-type lookup
          _supportedTypeToDatasetTypeLookupTable = new Dictionary<Type, DatasetType>()
          {
            {typeof(Table), DatasetType.Table},
            {typeof(FeatureClass), DatasetType.FeatureClass}
          };
        }

        return _supportedTypeToDatasetTypeLookupTable;
      }
    }

    #endregion

    #region OpenDataset Implementation

    /// <summary>
    /// Opens a dataset, such as a table or feature class in the knowledge graph for data read/write.
    /// </summary>
    /// <typeparam name="T">The specific type of dataset expected.</typeparam>
    /// <param name="name">Name of the dataset you wish to open.  Name does not include the name of the parent database(s).</param>
    /// <returns>An object implementing the Dataset interface.</returns>
    /// <exception cref="ArgumentException">When argument <paramref name="name"/> is either null or a string containing only white space characters.</exception>
    /// <exception cref="InvalidOperationException">When a dataset can not be opened read/write.  This could be because it does not exist, or the user doesn't have the right to open it with read/write access.</exception>
    /// <remarks>This method opens a geodatabase dataset by its non-qualified name.  The caller will need to specify the expected type of the dataset that will be opened.</remarks>
    public T OpenDataset<T>(string name) where T : Dataset
    {
      Type type = typeof(T);

      try
      {
        ValidateCall();
      }
      catch (ObjectDisconnectedException e)
      {
        throw new InvalidOperationException(string.Format(@"Could not open the dataset '{0}' of type {1}.  Please make sure a valid knowledge graph has been opened first.", name, type.Name), e);
      }

      // Only Table and FeatureClass pass this check. This runs before the name checks, so an
      // unsupported type is reported even when the name is empty.
      if (!SupportedDatasetTypeLookupTable.ContainsKey(type))
        throw new InvalidOperationException(string.Format(@"The knowledge graph does not currently support dataset of type {0}.", type.Name));

      // A null name is treated like an empty one, so both raise ArgumentException. Surrounding
      // whitespace is removed before the name is used.
      string trimmedName = (name != null) ? name.Trim() : string.Empty;
      if (trimmedName.Length < 1)
      {
        throw new ArgumentException(@"The argument cannot be null or an empty string.");
      }

      // Call the core (unsafe) API version
      return OpenDatasetImpl<T>(trimmedName);
    }

    #endregion

    #region ApplyEdits

    public void ApplyEdits(Action action)
    {
      try
      {
        ValidateCall();
      }
      catch (ObjectDisconnectedException e)
      {
        throw new InvalidOperationException("Please make sure a valid knowledge graph has been opened first.", e);
      }

      // The connection is validated before the action argument, so a disconnected graph is
      // reported first even when the action is null.
      GeodatabaseUtil.ThrowIfArgumentIsNull(action, nameof(action));

      ApplyEditsInternal(action);
    }

    #endregion

    #region Private methods

    [EditorBrowsable(EditorBrowsableState.Never)]
    private void InitializeConnector()
    {
      try
      {
        string urlString;
        Interop.KnowledgeGraph.KnowledgeGraphDatastore_GetConnectionProperties(Handle, out urlString);
        _connectionProperties = new KnowledgeGraphConnectionProperties(new Uri(urlString));
      }
      catch (COMException e)
      {
        throw GeodatabaseExceptionUtil.TranslateException(e);
      }
    }

    /// <summary>
    /// This returns null for any dataset type other than Table or FeatureClass.
    /// </summary>
    private Definition CreateExactManagedWrapperNoThrowFor(
        IntPtr definitionHandle,
        DatasetType datasetType)
    {
      if (datasetType == DatasetType.Table)
      {
        return new TableDefinition(definitionHandle, this, false);
      }

      if (datasetType == DatasetType.FeatureClass)
      {
        return GeodatabaseUtil.CreateFeatureClassDefinitionWrapper(definitionHandle, this, false);
      }

      return null;
    }

    private T OpenDatasetImpl<T>(string name)
        where T : Dataset
    {
      Type type = typeof(T);
      try
      {
        // Both Table and FeatureClass requests open through GetTable. The wrapper's actual type
        // decides the result, and "as T" gives null if it does not match.
        if (type == typeof(Table) || type == typeof(FeatureClass))
        {
          bool isRowIdSet;
          Guid rowIdGuid;
          IntPtr tableHandle = Interop.Geodatabase.Geodatabase_GetTable(Handle, name, out isRowIdSet, out rowIdGuid);

          return GeodatabaseUtil.CreateTableWrapper(tableHandle, isRowIdSet, rowIdGuid, false, this, (QueryLayerInfo)null) as T;
        }

        // The FeatureDataset branch is reachable only through OpenDatasetImpl directly, because
        // OpenDataset rejects that type beforehand.
        if (type == typeof(FeatureDataset))
        {
          IntPtr featureDatasetHandle = Interop.Geodatabase.Geodatabase_GetFeatureDataset(Handle, name);
          return new FeatureDataset(featureDatasetHandle, this) as T;
        }

        throw new InvalidOperationException(
            string.Format(
                @"Could not open the dataset '{0}' of type {1}.  Dataset of type {1} is not supported.",
                name,
                type.Name));
      }
      catch (InvalidCastException)
      {
        throw new InvalidOperationException(
            string.Format(
                @"Could not open the dataset '{0}' as type {1}.  Please make sure the dataset type is correct.",
                name,
                type.Name));
      }
      catch (COMException cex)
      {
        throw GeodatabaseExceptionUtil.TranslateException(cex);
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void ApplyEditsInternal(Action action)
    {
      // The action runs inside the native batch through this callback. Exceptions thrown by the
      // action are captured, not propagated through native code.
      var callback = new DataCallback(action);

      try
      {
        Interop.KnowledgeGraph.KnowledgeGraphDatastore_ApplyEdits(Handle, callback);
      }
      catch (COMException e)
      {
        throw GeodatabaseExceptionUtil.TranslateException(e);
      }

      // After the native call returns, any exception recorded by the action is rethrown on the
      // managed side.
      Exception exception;
      if ((exception = callback.GetException()) != null)
      {
        throw exception;
      }
    }

    #endregion

    #region IDisposable Support

    /// <summary>
    /// Dispose of this object
    /// </summary>
    /// <param name="disposing"><see langword="true" /> if releasing managed resources as well</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void Dispose(bool disposing)
    {
      // Disposing more than once is harmless: only the first call reaches base.Dispose.
      if (_disposed)
      {
        return;
      }

      _disposed = true;

      base.Dispose(disposing);
    }

    #endregion
  }

  /// <summary>
  /// The properties needed to define a connection to a knowledge graph.
  /// </summary>
  /// <remarks>
  /// <para>
  /// A knowledge graph is defined by
  /// </para>
  /// <para><list type="bullet">
  /// <item>
  /// <description>
  /// <c>URL</c> Ex: <i>http://fqdn/ArcGIS/rest/services/MyKnowledgeGraphService</i>
  /// </description>
  /// </item>
  /// </list></para>
  /// <para>
  /// A <c>KnowledgeGraphConnectionProperties</c> object defines a connection to a knowledge graph based on these ingredients.</para>
  /// </remarks>
  public sealed class KnowledgeGraphConnectionProperties : Connector
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    private Uri _url;

    /// <summary>
    /// Creates an instance of a <see cref="KnowledgeGraphConnectionProperties"/> object.
    /// </summary>
    /// <param name="serviceURL">The URL endpoint used to connect to the knowledge graph (typically a service URL
    /// of the form {http://Your.Host.Name/ArcGIS/rest/services/{serviceName}/KnowledgeGraphServer}).</param>
    public KnowledgeGraphConnectionProperties(Uri serviceURL)
    {
      if (serviceURL == null)
        throw new ArgumentNullException(nameof(serviceURL));

      _url = serviceURL;
    }

    /// <summary>
    /// The URL endpoint to connect to the knowledge graph (typically a service URL
    /// of the form {http://Your.Host.Name/ArcGIS/rest/services/{serviceName}/KnowledgeGraphServer}).
    /// </summary>
    public Uri PathOrURL
    {
      get
      {
        return _url;
      }
    }

    /// <summary>
    /// Clone an instance of a KnowledgeGraphConnectionProperties.
    /// </summary>
    /// <returns>KnowledgeGraphConnectionProperties - Clone of the current instance.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal KnowledgeGraphConnectionProperties Clone()
    {
      // The URL is copied by reference. Uri is immutable, so the clone and the original cannot
      // diverge.
      return new KnowledgeGraphConnectionProperties(PathOrURL);
    }
  }
}
