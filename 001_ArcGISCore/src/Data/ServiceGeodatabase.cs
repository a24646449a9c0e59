/*
 * Wraps a geodatabase opened on a service, reporting its type as Service and supplying the
 * connection details, dataset-type tables and definition wrappers that the base class asks for.
 * Connection properties are read from the native handle only on the first GetConnectorCore call,
 * which also classifies the service from the last URL segment. Later calls return a clone of that
 * cached object. GetPath goes through the same method, so it can also trigger the first read. The
 * two lookup tables are static, built on first access and then shared by every instance.
 */
namespace ArcGIS.Core.Data
{
  using System;
  using System.Collections.Generic;
  using System.Runtime.InteropServices;
  using ArcGIS.Core.Data.Exceptions;
  using ArcGIS.Core.Data.Topology;
  using ArcGIS.Core.Data.UtilityNetwork;
  using ArcGIS.Core.Data.Mapping;
  using static ArcGIS.Core.Internal.Interop;
  using ArcGIS.Core.Data.Parcels;

  /// <summary>
  /// Represents a wrapper to an opened service behind an instance of <see cref="Geodatabase"/>
  /// </summary>
  internal sealed class ServiceGeodatabase : GeodatabaseCore
  {
    #region Fields

    /// <summary>
    /// Stays null until the first GetConnectorCore call fills it; after that it is the cached
    /// source that each later call clones.
    /// </summary>
    private ServiceConnectionProperties _serviceConnectionProperties;
    private readonly GeodatabaseType _geodatabaseType;
    /// <summary>
    /// Keeps the enum's default value until SetServiceType runs during the first GetConnectorCore
    /// call.
    /// </summary>
    private ServiceType _serviceType;
    /// <summary>
    /// These four segment names are compared case-insensitively with the last path segment of the
    /// service URL.
    /// </summary>
    private const string FEATURE_SERVICE = "FeatureServer";
    private const string MAP_SERVICE = "MapServer";
    private const string GEOMETRY_SERVICE = "GeometryServer";
    private const string Image_SERVICE = "ImageServer";

    /// <summary>
    /// Static, so both tables are shared across instances and built only when their property is
    /// first read.
    /// </summary>
    private static IReadOnlyDictionary<Type, DatasetType> _supportedTypeToDatasetTypeLookupTable;
    private static IReadOnlyDictionary<Type, DatasetType> _definitionTypeToDatasetTypeLookupTable;

    #endregion

    #region Constructors

    internal ServiceGeodatabase(Geodatabase geodatabase) : base(geodatabase, false)
    {
      _geodatabaseType = GeodatabaseType.Service;
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// The database type.
    /// </summary>
    protected internal override GeodatabaseType GeodatabaseType => _geodatabaseType;

    /// <summary>
    /// Gets the Connector underlying the Geodatabase.
    /// </summary>
    protected override Connector GetConnectorCore()
    {
      try
      {
        //NOTE: We must cache the url locally because it cannot be set after the FeatureWorkspace is created.
        if (_serviceConnectionProperties == null)
        {
          // SetServiceType reads the field assigned here, so the two calls must stay in this
          // order.
          _serviceConnectionProperties = CreateConnectionPropertiesFromNativeHandle();
          SetServiceType();
        }

        // A clone is returned so callers who change User or Version on it leave the cached
        // properties untouched; the clone does not copy Password.
        return _serviceConnectionProperties.Clone();
      }
      catch (COMException comEx)
      {
        // Only COM failures are translated here; SetServiceType catches its own errors and falls
        // back to Unknown.
        throw ServiceExceptionUtil.TranslateException(comEx);
      }
    }

    #endregion

    #region Private Methods

    private ServiceConnectionProperties CreateConnectionPropertiesFromNativeHandle()
    {
      string serverURL;
      string user;
      string tokenServiceUrl;
      string version;
      // The native call returns the URL, user, token service URL and version through out
      // parameters; no password is read.
      FeatureService.FeatureService_GetConnectionProperties(Geodatabase.Handle, out serverURL,
                                                            out user, out tokenServiceUrl, out version);
      ServiceConnectionProperties serviceConnectionProperties = new ServiceConnectionProperties(new Uri(serverURL))
      {
        User = user,
        TokenServiceURL = string.IsNullOrEmpty(tokenServiceUrl) ? null : new Uri(tokenServiceUrl),
        Version = version
      };

      return serviceConnectionProperties;
    }

    /// <summary>
    /// Set the service type based on the last segment of the service URL.
    /// </summary>
    private void SetServiceType()
    {
      try
      {
        // The trailing slash is trimmed first so that the last segment is still found. For
        // example, ".../services/Roads/FeatureServer/" becomes ".../FeatureServer", the text after
        // the last slash is "FeatureServer", and the type is FeatureService. A layer URL ending in
        // "/FeatureServer/0" yields "0", which gives Unknown.
        var serviceUrl = _serviceConnectionProperties.URL.AbsoluteUri.TrimEnd('/');
        var lastSlashIndex = serviceUrl.LastIndexOf('/');
        var serviceTypeString = serviceUrl.Substring(lastSlashIndex + 1);

        if (serviceTypeString.Equals(FEATURE_SERVICE, StringComparison.OrdinalIgnoreCase))
          _serviceType = ServiceType.FeatureService;
        else if (serviceTypeString.Equals(MAP_SERVICE, StringComparison.OrdinalIgnoreCase))
          _serviceType = ServiceType.MapService;
        else if (serviceTypeString.Equals(GEOMETRY_SERVICE, StringComparison.OrdinalIgnoreCase))
          _serviceType = ServiceType.GeometryService;
        else if (serviceTypeString.Equals(Image_SERVICE, StringComparison.OrdinalIgnoreCase))
          _serviceType = ServiceType.ImageService;
        else
          _serviceType = ServiceType.Unknown;
      }
      catch (Exception)
      {
        // Any exception while parsing the URL leaves the type as Unknown instead of failing the
        // connector request.
        _serviceType = ServiceType.Unknown;
      }
    }
    #endregion

    #region Private Properties

    private ServiceType ServiceType => _serviceType;

    #endregion

    internal override Uri GetPath()
    {
      // Calling this fills the cache on first use, and the URL is read from a fresh clone.
      return ((ServiceConnectionProperties)GetConnectorCore()).URL;
    }

    #region Protected Properties
    /// <summary>
    /// A LookupTable for determining the <see cref="DatasetType"/> of a non-relationship class dataset based on the class type.
    /// </summary>
    protected override IReadOnlyDictionary<Type, DatasetType> SupportedDatasetTypeLookupTable
    {
      get
      {
        if (_supportedTypeToDatasetTypeLookupTable == null)
        {
          // The annotation, dimension and catalog dataset classes all map to FeatureClass, so
          // several keys share one DatasetType value.
          _supportedTypeToDatasetTypeLookupTable =
            new Dictionary<Type, DatasetType>
            {
              { typeof(Table), DatasetType.Table },
              { typeof(FeatureClass), DatasetType.FeatureClass },
              { typeof(RelationshipClass), DatasetType.RelationshipClass },
              { typeof(AttributedRelationshipClass), DatasetType.AttributedRelationshipClass },
              { typeof(UtilityNetwork.UtilityNetwork), DatasetType.UtilityNetwork },
              { typeof(AnnotationFeatureClass), DatasetType.FeatureClass },
              { typeof(DimensionFeatureClass), DatasetType.FeatureClass },
              { typeof(Data.Topology.Topology), DatasetType.Topology },
              { typeof(ParcelFabric), DatasetType.ParcelFabric },
              { typeof(ArcGIS.Core.Data.Mapping.CatalogDataset), DatasetType.FeatureClass },
            };
        }

        return _supportedTypeToDatasetTypeLookupTable;
      }
    }

    /// <summary>
    /// A LookupTable for determining the <see cref="DatasetType"/> of a non-relationship class dataset based on the dataset definition class type.
    /// </summary>
    protected override IReadOnlyDictionary<Type, DatasetType> DefinitionTypeToDatasetTypeLookupTable
    {
      get
      {
        if (_definitionTypeToDatasetTypeLookupTable == null)
        {
          // Keyed by definition classes rather than dataset classes; unlike the table above, it
          // has no parcel fabric entry.
          _definitionTypeToDatasetTypeLookupTable =
            new Dictionary<Type, DatasetType>
            {
              { typeof(TableDefinition), DatasetType.Table },
              { typeof(FeatureClassDefinition), DatasetType.FeatureClass },
              { typeof(RelationshipClassDefinition), DatasetType.RelationshipClass },
              { typeof(AttributedRelationshipClassDefinition), DatasetType.AttributedRelationshipClass },
              { typeof(UtilityNetworkDefinition), DatasetType.UtilityNetwork },
              { typeof(AnnotationFeatureClassDefinition), DatasetType.FeatureClass },
              { typeof(DimensionFeatureClassDefinition), DatasetType.FeatureClass },
              { typeof(Data.Topology.TopologyDefinition), DatasetType.Topology },
              { typeof(ArcGIS.Core.Data.Mapping.CatalogDatasetDefinition), DatasetType.FeatureClass },
            };
        }

        return _definitionTypeToDatasetTypeLookupTable;
      }
    }

    /// <summary>
    /// Create a Definition that is not defined by a relationship class definition.
    /// </summary>
    /// <param name="definitionHandle">Pointer to the definition as an out parameter for memorymanagement.</param>
    /// <param name="datasetType">The <see cref="DatasetType"/> of the Definition.</param>
    /// <returns>The Definition, or null if <paramref name="datasetType"/> is not supported.</returns>
    protected override Definition CreateNonRelationshipClassWrapperFor(IntPtr definitionHandle, DatasetType datasetType)
    {
      // Only Table, FeatureClass, UtilityNetwork and Topology get wrappers here. Feature classes
      // are built through a GeodatabaseUtil helper rather than a direct constructor.
      if (datasetType == DatasetType.Table)
        return new TableDefinition(definitionHandle, Geodatabase, true);
      if (datasetType == DatasetType.FeatureClass)
        return GeodatabaseUtil.CreateFeatureClassDefinitionWrapper(definitionHandle, Geodatabase, true);
      if (datasetType == DatasetType.UtilityNetwork)
        return new UtilityNetworkDefinition(definitionHandle, Geodatabase, null, true);
      if (datasetType == DatasetType.Topology)
        return new ArcGIS.Core.Data.Topology.TopologyDefinition(definitionHandle, Geodatabase, null, true);

      // Every other dataset type, including the relationship types and ParcelFabric, reaches this
      // line and yields null.
      return null;
    }
    #endregion Protected Properties
  }
}
