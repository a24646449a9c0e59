/*
 * Opens file, mobile, enterprise, memory and service geodatabases, and hands the work that depends
 * on the kind to a strategy object. Every public constructor passes a native open delegate through
 * Open, which turns a zero handle or a COMException into a geodatabase exception. Core picks the
 * strategy on first read from the native geodatabase type, and most public methods validate the
 * call and then delegate to it. GeodatabaseCore maps the requested wrapper type to a DatasetType
 * through shared static tables, calls the matching native getter, wraps the handle and checks the
 * wrapper against T. Edits run through a DataCallback whose captured exception is rethrown after
 * the native call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Data.Parcels;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.Data;

namespace ArcGIS.Core.Data
{
  /// <summary>
  /// A geodatabase: a file, mobile, enterprise, memory or service workspace. What differs between
  /// the kinds (the connector, the datasets that can be opened, how definitions are wrapped) is
  /// done by its GeodatabaseCore: MemoryGeodatabase, ServiceGeodatabase, or the base class for
  /// the others.
  /// </summary>
  public sealed partial class Geodatabase : Datastore
  {
    /// <summary>
    /// Stays null until Core is first read, and is then kept for the life of the object.
    /// </summary>
    private GeodatabaseCore _core;
    /// <summary>
    /// Only the internal constructor can set this to true, because every public constructor passes
    /// false. It decides whether ApplyEdits asks the native call for a versioned edit session.
    /// </summary>
    private readonly bool _isVersionedWorkspace;

    /// <summary>
    /// A null connection path or a null Path reaches PathOf inside the delegate. PathOf throws
    /// ArgumentNullException, which Open lets through because it catches only COMException.
    /// </summary>
    public Geodatabase(FileGeodatabaseConnectionPath fileGeodatabaseConnectionPath)
      : this(Open(() => Interop.Geodatabase.Geodatabase_OpenFromFileGeodatabase(PathOf(fileGeodatabaseConnectionPath?.Path))), false)
    {
    }

    public Geodatabase(MobileGeodatabaseConnectionPath mobileGeodatabaseConnectionPath)
      : this(Open(() => Interop.Geodatabase.Geodatabase_OpenFromMobileGeodatabase(PathOf(mobileGeodatabaseConnectionPath?.Path))), false)
    {
    }

    public Geodatabase(DatabaseConnectionFile databaseConnectionFile)
      : this(Open(() => Interop.Geodatabase.Geodatabase_OpenFromEnterpriseGeodatabase(PathOf(databaseConnectionFile?.Path))), false)
    {
    }

    /// <summary>
    /// The check has to sit inside the lambda because the this(...) initializer runs before any
    /// constructor body. A null argument therefore throws before ToConnectionInfo is called.
    /// </summary>
    public Geodatabase(DatabaseConnectionProperties databaseConnectionProperties)
      : this(Open(() =>
      {
        GeodatabaseUtil.ThrowIfArgumentIsNull(databaseConnectionProperties, nameof(databaseConnectionProperties));
        ConnectionInfo connectionInfo = databaseConnectionProperties.ToConnectionInfo();
        // A ref argument needs an assignable variable, so the struct from ToConnectionInfo is
        // stored in a local first.
        return Interop.Geodatabase.Geodatabase_OpenEnterprise(ref connectionInfo);
      }), false)
    {
    }

    /// <summary>
    /// When the properties are null, the null-conditional hands a null name to the native call,
    /// because no argument check is made here.
    /// </summary>
    public Geodatabase(MemoryConnectionProperties memoryConnectionProperties)
      : this(Open(() => Interop.Geodatabase.Geodatabase_OpenFromMemoryGeodatabase(memoryConnectionProperties?.Name)), false)
    {
    }

    public Geodatabase(ServiceConnectionProperties serviceConnectionProperties)
      : this(Open(() =>
      {
        GeodatabaseUtil.ThrowIfArgumentIsNull(serviceConnectionProperties, nameof(serviceConnectionProperties));
        // A null URL becomes a null string. The fourth native argument is always null here.
        return Interop.FeatureService.FeatureService_Open(serviceConnectionProperties.URL?.ToString(), serviceConnectionProperties.User,
          serviceConnectionProperties.Password, null, serviceConnectionProperties.Version);
      }), false)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Geodatabase(IntPtr workspaceHandle, bool isVersionedWorkspace) : base(workspaceHandle)
    {
      _isVersionedWorkspace = isVersionedWorkspace;
    }

    private static string PathOf(Uri path)
    {
      if (path == null)
        throw new ArgumentNullException("path");
      return path.IsAbsoluteUri ? path.LocalPath : path.OriginalString;
    }

    private static IntPtr Open(Func<IntPtr> open)
    {
      try
      {
        // Any exception other than a COMException, such as ArgumentNullException from PathOf,
        // escapes unchanged.
        IntPtr handle = open();
        if (handle == IntPtr.Zero)
          throw new GeodatabaseNotFoundOrOpenedException();
        return handle;
      }
      catch (COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    /// <summary>
    /// The strategy for this kind of geodatabase, chosen on first use from the native type.
    /// </summary>
    internal GeodatabaseCore Core
    {
      get
      {
        // Only the first read calls ValidateCall and queries the native type. Later reads return
        // the cached strategy without any check.
        if (_core == null)
        {
          ValidateCall();
          switch ((GeodatabaseType)Interop.Geodatabase.Geodatabase_GetGeodatabaseType(Handle))
          {
            case GeodatabaseType.Memory:
              _core = new MemoryGeodatabase(this);
              break;
            case GeodatabaseType.Service:
              _core = new ServiceGeodatabase(this);
              break;
            // Every type other than Memory or Service, including file, mobile and enterprise, gets
            // the base strategy with dispose-time edit checking turned on.
            default:
              _core = new GeodatabaseCore(this, true);
              break;
          }
        }
        return _core;
      }
    }

    /// <summary>Whether this geodatabase was opened on a version of another (a versioned workspace).</summary>
    internal bool IsVersionedWorkspace => _isVersionedWorkspace;

    public override Connector GetConnector()
    {
      ValidateCall();
      return Core.GetConnector();
    }

    /// <summary>The kind of geodatabase.</summary>
    public GeodatabaseType GetGeodatabaseType()
    {
      ValidateCall();
      return Core.GeodatabaseType;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Uri GetPathCore()
    {
      // The base strategy gives null when the native path is not an absolute URI.
      return Core.GetPath();
    }

    /// <summary>Opens the dataset of the given type and name.</summary>
    public T OpenDataset<T>(string name) where T : Dataset
    {
      ValidateCall();
      return Core.OpenDataset<T>(name);
    }

    /// <summary>Whether the geodatabase supports versions.</summary>
    public bool IsVersioningSupported()
    {
      ValidateCall();
      return Interop.Geodatabase.Geodatabase_IsVersioningSupported(Handle);
    }

    /// <summary>The manager of the versions of this geodatabase; it holds its own reference to the workspace.</summary>
    public VersionManager GetVersionManager()
    {
      ValidateCall();
      // The extra reference lets the version manager and this geodatabase be disposed apart.
      Interop.IncrementReference(Handle);
      return new VersionManager(Handle);
    }

    /// <summary>
    /// Runs the query of the query definition on this geodatabase and returns a cursor on its rows;
    /// a recycling cursor reuses one row object for every row.
    /// </summary>
    public RowCursor Evaluate(QueryDef queryDef, bool useRecyclingCursor = true)
    {
      ValidateCall();
      GeodatabaseUtil.ThrowIfArgumentIsNull(queryDef, nameof(queryDef));
      try
      {
        // The QueryDef parts go to the native call as separate clauses, and the native side builds
        // and runs the query in one step.
        return new RowCursor(Interop.Geodatabase.Geodatabase_CreateAndEvaluateQueryDef(Handle, queryDef.PrefixClause, queryDef.SubFields,
          queryDef.Tables, queryDef.WhereClause, queryDef.PostfixClause, useRecyclingCursor));
      }
      catch (COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    /// <summary>The definition of the dataset of the given type and name.</summary>
    public T GetDefinition<T>(string name) where T : Definition
    {
      ValidateCall();
      return Core.GetDefinition<T>(name);
    }

    /// <summary>The definitions of every dataset of the given type.</summary>
    public IReadOnlyList<T> GetDefinitions<T>() where T : Definition
    {
      ValidateCall();
      return Core.GetDefinitions<T>();
    }

    /// <summary>The domains of the geodatabase.</summary>
    public IReadOnlyList<Domain> GetDomains()
    {
      ValidateCall();
      try
      {
        bool[] isRangeDomain;
        // The two arrays are parallel, so index i pairs each domain handle with its range flag.
        IntPtr[] handles = Interop.Geodatabase.Geodatabase_GetDomains(Handle, out isRangeDomain);
        var domains = new List<Domain>(handles?.Length ?? 0);
        // A null handle array gives an empty list, because the null test in the loop condition
        // stops the loop before its first pass.
        for (int i = 0; handles != null && i < handles.Length; i++)
          domains.Add(GeodatabaseUtil.CreateSpecificDomainWrapper(handles[i], isRangeDomain[i]));
        return domains.AsReadOnly();
      }
      catch (COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    /// <summary>The manager that evaluates the geodatabase's attribute rules and updates their errors.</summary>
    public AttributeRuleManager GetAttributeRuleManager()
    {
      ValidateCall();
      try
      {
        return new AttributeRuleManager(Interop.Geodatabase.Geodatabase_GetAttributeRuleManager(Handle), this);
      }
      catch (COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    /// <summary>
    /// Runs the edits in one native edit operation (or edit session, in a versioned workspace).
    /// An exception from the edits is thrown here after the native call returns.
    /// </summary>
    public void ApplyEdits(Action action)
    {
      ValidateCall();
      GeodatabaseUtil.ThrowIfArgumentIsNull(action, nameof(action));
      ApplyEditsInternal(action);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void ApplyEditsInternal(Action action)
    {
      // Exceptions from the action are held by the callback and read back after the native call
      // returns. If the native call itself throws a COMException, the translated exception wins
      // and the held exception is not checked.
      var callback = new DataCallback(action);
      try
      {
        // A versioned workspace asks the native side for an edit session, and any other workspace
        // asks for a plain edit operation.
        Interop.Geodatabase.Geodatabase_ApplyEdits(Handle, callback, _isVersionedWorkspace);
      }
      catch (COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
      Exception exception = callback.GetException();
      if (exception != null)
        throw exception;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void Dispose(bool disposing)
    {
      // The check is skipped when Core was never read, when the handle is zero, or when the thread
      // is not safe. The short-circuit order keeps the native query from running on a zero handle.
      // Throwing before base.Dispose leaves the handle attached.
      if (disposing && _core != null && _core.ThrowExceptionOnDispose && Handle != IntPtr.Zero && IsSafeThread()
          && Interop.Geodatabase.Geodatabase_IsEditOperationInProgress(Handle))
        throw new InvalidOperationException("The geodatabase cannot be disposed while an edit operation is in progress.");
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// What a geodatabase does that depends on its kind. This base class serves file, mobile and
  /// enterprise geodatabases; MemoryGeodatabase and ServiceGeodatabase override it.
  /// </summary>
  internal class GeodatabaseCore
  {
    /// <summary>
    /// Both tables are static, built lazily on first read and shared by every instance. Subclasses
    /// can override the virtual properties to supply their own tables.
    /// </summary>
    private static IReadOnlyDictionary<Type, DatasetType> _supportedTypeToDatasetTypeLookupTable;
    private static IReadOnlyDictionary<Type, DatasetType> _definitionTypeToDatasetTypeLookupTable;

    internal GeodatabaseCore(Geodatabase geodatabase, bool throwExceptionOnDispose)
    {
      Geodatabase = geodatabase;
      ThrowExceptionOnDispose = throwExceptionOnDispose;
    }

    internal Geodatabase Geodatabase { get; }

    /// <summary>Whether disposing the geodatabase during an edit operation throws.</summary>
    internal bool ThrowExceptionOnDispose { get; }

    /// <summary>
    /// Unlike Core, this asks the native side on every read.
    /// </summary>
    protected internal virtual GeodatabaseType GeodatabaseType
      => (GeodatabaseType)Interop.Geodatabase.Geodatabase_GetGeodatabaseType(Geodatabase.Handle);

    internal Connector GetConnector() => GetConnectorCore();

    protected virtual Connector GetConnectorCore()
    {
      try
      {
        IntPtr handle = Geodatabase.Handle;
        // The order of tests is file, then mobile, then a path ending in the SDE extension, then
        // connection properties. For example, a path ending in .sde gives a
        // DatabaseConnectionFile, while an enterprise workspace with any other path has its
        // properties rebuilt.
        if (Interop.Geodatabase.Geodatabase_IsFileGeodatabase(handle))
          return new FileGeodatabaseConnectionPath(new Uri(Interop.Geodatabase.Geodatabase_GetPath(handle)));
        if (Interop.Geodatabase.Geodatabase_IsMobileGeodatabase(handle))
          return new MobileGeodatabaseConnectionPath(new Uri(Interop.Geodatabase.Geodatabase_GetPath(handle)));
        string path = Interop.Geodatabase.Geodatabase_GetPath(handle);
        if (path != null && path.EndsWith(GeodatabaseUtil.SDE_EXTENSION, StringComparison.OrdinalIgnoreCase))
          return new DatabaseConnectionFile(new Uri(path));
        ConnectionInfo info = Interop.Geodatabase.Geodatabase_GetConnectionProperties(handle);
        return new DatabaseConnectionProperties((EnterpriseDatabaseType)info.dbms)
        {
          Instance = info.instance,
          Database = info.database,
          User = info.user,
          Password = info.password,
          AuthenticationMode = (AuthenticationMode)info.authenticationMode,
          Version = info.version,
          Branch = info.branch,
          ProjectInstance = info.projectInstance
        };
      }
      catch (COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    internal virtual Uri GetPath()
    {
      // TryCreate gives null for a null or relative path instead of throwing.
      return Uri.TryCreate(Interop.Geodatabase.Geodatabase_GetPath(Geodatabase.Handle), UriKind.Absolute, out Uri uri) ? uri : null;
    }

    protected virtual IReadOnlyDictionary<Type, DatasetType> SupportedDatasetTypeLookupTable
    {
      get
      {
        if (_supportedTypeToDatasetTypeLookupTable == null)
        {
          // The annotation, dimension and catalog types map to FeatureClass. They open through the
          // feature class getter and are checked against T afterwards. ParcelFabric and
          // MosaicDataset appear only in this table, so GetDefinition rejects their definitions.
          _supportedTypeToDatasetTypeLookupTable = new Dictionary<Type, DatasetType>
          {
            { typeof(Table), DatasetType.Table },
            { typeof(FeatureClass), DatasetType.FeatureClass },
            { typeof(FeatureDataset), DatasetType.FeatureDataset },
            { typeof(RelationshipClass), DatasetType.RelationshipClass },
            { typeof(AttributedRelationshipClass), DatasetType.AttributedRelationshipClass },
            { typeof(RasterDataset), DatasetType.RasterDataset },
            { typeof(MosaicDataset), DatasetType.MosaicDataset },
            { typeof(UtilityNetwork.UtilityNetwork), DatasetType.UtilityNetwork },
            { typeof(Topology.Topology), DatasetType.Topology },
            { typeof(ParcelFabric), DatasetType.ParcelFabric },
            { typeof(Mapping.AnnotationFeatureClass), DatasetType.FeatureClass },
            { typeof(Mapping.DimensionFeatureClass), DatasetType.FeatureClass },
            { typeof(Mapping.CatalogDataset), DatasetType.FeatureClass },
          };
        }
        return _supportedTypeToDatasetTypeLookupTable;
      }
    }

    protected virtual IReadOnlyDictionary<Type, DatasetType> DefinitionTypeToDatasetTypeLookupTable
    {
      get
      {
        if (_definitionTypeToDatasetTypeLookupTable == null)
        {
          _definitionTypeToDatasetTypeLookupTable = new Dictionary<Type, DatasetType>
          {
            { typeof(TableDefinition), DatasetType.Table },
            { typeof(FeatureClassDefinition), DatasetType.FeatureClass },
            { typeof(FeatureDatasetDefinition), DatasetType.FeatureDataset },
            { typeof(RelationshipClassDefinition), DatasetType.RelationshipClass },
            { typeof(AttributedRelationshipClassDefinition), DatasetType.AttributedRelationshipClass },
            { typeof(RasterDatasetDefinition), DatasetType.RasterDataset },
            { typeof(UtilityNetwork.UtilityNetworkDefinition), DatasetType.UtilityNetwork },
            { typeof(Topology.TopologyDefinition), DatasetType.Topology },
            { typeof(Mapping.AnnotationFeatureClassDefinition), DatasetType.FeatureClass },
            { typeof(Mapping.DimensionFeatureClassDefinition), DatasetType.FeatureClass },
            { typeof(Mapping.CatalogDatasetDefinition), DatasetType.FeatureClass },
          };
        }
        return _definitionTypeToDatasetTypeLookupTable;
      }
    }

    /// <summary>
    /// Wraps a definition handle of any type but a relationship class; null when the type has no
    /// wrapper here.
    /// </summary>
    protected virtual Definition CreateNonRelationshipClassWrapperFor(IntPtr definitionHandle, DatasetType datasetType)
    {
      // Relationship class types never reach here, because CreateDefinitionWrapperFor handles them
      // first. The default null makes GetDefinition throw and makes GetDefinitions skip the
      // handle.
      switch (datasetType)
      {
        case DatasetType.Table:
          return new TableDefinition(definitionHandle, Geodatabase, false);
        case DatasetType.FeatureClass:
          return GeodatabaseUtil.CreateFeatureClassDefinitionWrapper(definitionHandle, Geodatabase, false);
        case DatasetType.FeatureDataset:
          return new FeatureDatasetDefinition(definitionHandle, Geodatabase);
        case DatasetType.RasterDataset:
          return new RasterDatasetDefinition(definitionHandle);
        case DatasetType.UtilityNetwork:
          return new UtilityNetwork.UtilityNetworkDefinition(definitionHandle, Geodatabase, null, false);
        case DatasetType.Topology:
          return new Topology.TopologyDefinition(definitionHandle, Geodatabase, null, false);
        default:
          return null;
      }
    }

    private Definition CreateDefinitionWrapperFor(IntPtr definitionHandle, DatasetType datasetType)
    {
      // A zero handle gives null, which GetDefinition reports as "not a T".
      if (definitionHandle == IntPtr.Zero)
        return null;
      if (datasetType == DatasetType.RelationshipClass)
        return new RelationshipClassDefinition(definitionHandle, Geodatabase);
      if (datasetType == DatasetType.AttributedRelationshipClass)
        return new AttributedRelationshipClassDefinition(definitionHandle, Geodatabase);
      return CreateNonRelationshipClassWrapperFor(definitionHandle, datasetType);
    }

    internal T OpenDataset<T>(string name) where T : Dataset
    {
      // The type is checked before the name, so an unsupported T throws InvalidOperationException
      // even when the name is empty.
      if (!SupportedDatasetTypeLookupTable.TryGetValue(typeof(T), out DatasetType datasetType))
        throw new InvalidOperationException($"Opening a {typeof(T).Name} is not supported by this geodatabase.");
      string trimmedName = name?.Trim() ?? string.Empty;
      if (trimmedName.Length == 0)
        throw new ArgumentException("The name of the dataset is empty.", nameof(name));

      Dataset dataset;
      IntPtr handle = Geodatabase.Handle;
      try
      {
        switch (datasetType)
        {
          case DatasetType.Table:
          {
            // The native getter reports whether the table is a feature class, and that flag, not
            // T, decides which wrapper is built.
            IntPtr tableHandle = Interop.Geodatabase.Geodatabase_GetTable(handle, trimmedName, out bool isFeatureClass, out Guid _);
            dataset = GeodatabaseUtil.CreateTableWrapper(tableHandle, isFeatureClass, Geodatabase);
            break;
          }
          case DatasetType.FeatureClass:
            dataset = GeodatabaseUtil.CreateTableWrapper(Interop.Geodatabase.Geodatabase_GetFeatureClass(handle, trimmedName, out Guid _), true, Geodatabase);
            break;
          case DatasetType.FeatureDataset:
            dataset = new FeatureDataset(Interop.Geodatabase.Geodatabase_GetFeatureDataset(handle, trimmedName), Geodatabase);
            break;
          case DatasetType.RelationshipClass:
            dataset = new RelationshipClass(Interop.Geodatabase.Geodatabase_GetRelationshipClass(handle, trimmedName), Geodatabase);
            break;
          case DatasetType.AttributedRelationshipClass:
            dataset = new AttributedRelationshipClass(Interop.Geodatabase.Geodatabase_GetAttributedRelationshipClass(handle, trimmedName), Geodatabase);
            break;
          case DatasetType.RasterDataset:
            dataset = new RasterDataset(Interop.Geodatabase.Geodatabase_GetRasterDataset(handle, trimmedName), Geodatabase);
            break;
          case DatasetType.MosaicDataset:
            dataset = new MosaicDataset(Interop.Geodatabase.Geodatabase_GetMosaicDataset(handle, trimmedName), Geodatabase);
            break;
          case DatasetType.UtilityNetwork:
            dataset = new UtilityNetwork.UtilityNetwork(Interop.Geodatabase.Geodatabase_GetUtilityNetwork(handle, trimmedName), Geodatabase);
            break;
          case DatasetType.Topology:
            dataset = new Topology.Topology(Interop.Geodatabase.Geodatabase_GetTopology(handle, trimmedName), Geodatabase);
            break;
          case DatasetType.ParcelFabric:
            dataset = new ParcelFabric(Interop.Geodatabase.Geodatabase_GetParcelFabric(handle, trimmedName), Geodatabase);
            break;
          // Each type in the base table has a case above. This branch catches types that an
          // overriding table adds without a case here.
          default:
            throw new InvalidOperationException($"Opening a {typeof(T).Name} is not supported by this geodatabase.");
        }
      }
      catch (COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }

      // For example, T = AnnotationFeatureClass is fetched as a FeatureClass. A plain feature
      // class with that name fails this test, is disposed and throws.
      if (dataset is T result)
        return result;
      dataset?.Dispose();
      throw new InvalidOperationException($"The dataset {trimmedName} is not a {typeof(T).Name}.");
    }

    internal T GetDefinition<T>(string name) where T : Definition
    {
      if (!DefinitionTypeToDatasetTypeLookupTable.TryGetValue(typeof(T), out DatasetType datasetType))
        throw new InvalidOperationException($"Getting a {typeof(T).Name} is not supported by this geodatabase.");
      try
      {
        // The name is passed as given, without the trimming that OpenDataset does.
        IntPtr definitionHandle = Interop.Geodatabase.Geodatabase_GetDefinition(Geodatabase.Handle, datasetType, name);
        Definition definition = CreateDefinitionWrapperFor(definitionHandle, datasetType);
        if (definition is T result)
          return result;
        // The InvalidOperationException thrown after this is not a COMException, so the catch
        // below does not translate it.
        definition?.Dispose();
        throw new InvalidOperationException($"The dataset {name} is not a {typeof(T).Name}.");
      }
      catch (COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }

    internal IReadOnlyList<T> GetDefinitions<T>() where T : Definition
    {
      if (!DefinitionTypeToDatasetTypeLookupTable.TryGetValue(typeof(T), out DatasetType datasetType))
        throw new InvalidOperationException($"Getting a {typeof(T).Name} is not supported by this geodatabase.");
      try
      {
        // The native call takes the dataset type as an int, whereas GetDefinition passes the enum.
        IntPtr[] handles = Interop.Geodatabase.Geodatabase_GetDefinitions(Geodatabase.Handle, (int)datasetType);
        var definitions = new List<T>(handles?.Length ?? 0);
        foreach (IntPtr definitionHandle in handles ?? Array.Empty<IntPtr>())
        {
          Definition definition = CreateDefinitionWrapperFor(definitionHandle, datasetType);
          // Wrappers that do not match T, or are null, are disposed and left out rather than
          // thrown. So asking for AnnotationFeatureClassDefinition lists only the feature class
          // definitions that wrap as that type.
          if (definition is T typed)
            definitions.Add(typed);
          else
            definition?.Dispose();
        }
        return definitions.AsReadOnly();
      }
      catch (COMException comException)
      {
        throw GeodatabaseExceptionUtil.TranslateException(comException);
      }
    }
  }
}
