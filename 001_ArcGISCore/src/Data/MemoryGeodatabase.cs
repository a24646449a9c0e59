using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Data.Mapping;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Internal.Data;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Data
{
  /// <summary>
  /// This class represents a collection of Datasets stored in memory instead of on disk. It is exactly the same as a mobile geodatabase, with the only difference being the speed at which the geodatabase is written to. Edits to the geodatabase take place at an in-memory speed and after all edits are finished, the geodatabase may be attached to another geodatabase and written to disk.
  /// </summary>
  /// <remarks>
  /// <para>
  /// This datastore supports the IDisposable interface. Once a datastore is disposed, all methods called on the datastore or any of its children (for example for a Geodatabase this includes all of the tables and feature classes it refers to) will throw an <see cref="InvalidOperationException"/>. You should always call Dispose() when done using the datastore. 
  /// </para>
  /// <para>
  /// As a best practice, try and avoid opening datasets outside of a using block as this could prevent them from being disposed promptly. 
  /// </para>
  /// <para>
  /// See the ArcGIS Pro SDK for .Net ArcGIS.Core.Data help documentation for list of all connection paths or dataset types supported with this datastore.
  /// </para>
  /// </remarks>  
  /// <example>
  /// <para><paramref name="Opening a Geodatabase"/></para>
  /// <code lang="C#"><![CDATA[
  ///MemoryConnectionProperties memoryConnectionProperties = new MemoryConnectionProperties("MemoryWorkspace1");
  /// 
  ///using (Geodatabase geodatabase
  ///  = new Geodatabase(memoryConnectionProperties))
  ///{
  /// // Use the geodatabase.
  ///}
  ///]]></code>
  /// </example>
  internal sealed class MemoryGeodatabase : GeodatabaseCore
  {
    /// <summary>
    /// Built lazily from the native connection string and then cached for later GetConnectorCore
    /// calls.
    /// </summary>
    private MemoryConnectionProperties _memoryConnectionProperties;

    private readonly GeodatabaseType _geodatabaseType;

    private const string INSTANCE_ID = "INSTANCE_ID=";
    /// <summary>
    /// The lookup tables are static and built on first use, so all memory geodatabases share one
    /// instance of each.
    /// </summary>
    private static IReadOnlyDictionary<System.Type, DatasetType> _supportedTypeToDatasetTypeLookupTable;
    private static IReadOnlyDictionary<System.Type, DatasetType> _definitionTypeToDatasetTypeLookupTable;

    /// <summary>
    /// The base is told not to throw on dispose, so disposing this wrapper does not raise errors.
    /// </summary>
    internal MemoryGeodatabase(Core.Data.Geodatabase geodatabase) : base(geodatabase, throwExceptionOnDispose: false)
    {
      _geodatabaseType = GeodatabaseType.Memory;
    }

    #region Overridden GeodatabaseCore methods

    /// <inheritdoc/>
    ///<seealso cref="GeodatabaseCore"/>
    protected internal override GeodatabaseType GeodatabaseType
    {
      get
      {
        return _geodatabaseType;
      }
    }

    /// <inheritdoc/>
    ///<seealso cref="GeodatabaseCore"/>
    ///<exception cref="InvalidOperationException">If the Geodatabase or Datasets opened within it have been disposed.</exception>
    protected override Connector GetConnectorCore()
    {
      try
      {
        if (_memoryConnectionProperties == null)
        {
          _memoryConnectionProperties = CreateConnectionPropertiesFromNativeHandle();
        }

        return _memoryConnectionProperties;
      }
      catch (COMException e)
      {
        throw GeodatabaseExceptionUtil.TranslateException(e);
      }
    }

    /// <inheritdoc/>
    ///<seealso cref="GeodatabaseCore"/>
    protected override IReadOnlyDictionary<System.Type, DatasetType> SupportedDatasetTypeLookupTable 
    {
      get
      {
        // The null check is not locked; two threads may each build a table, but both hold the same
        // entries.
        if (_supportedTypeToDatasetTypeLookupTable == null)
        {
          // Annotation and dimension classes map to FeatureClass, so they open through the feature
          // class path.
          _supportedTypeToDatasetTypeLookupTable = new Dictionary<System.Type, DatasetType>()
                                                   {
                                                     {typeof(Table), DatasetType.Table},
                                                     {typeof(FeatureClass), DatasetType.FeatureClass},
                                                     {typeof(RasterDataset), DatasetType.RasterDataset},
                                                       {typeof(AnnotationFeatureClass),  DatasetType.FeatureClass},
                                                       {typeof(DimensionFeatureClass), DatasetType.FeatureClass}
                                                   };
        }

        return _supportedTypeToDatasetTypeLookupTable;
      }
    }

    /// <inheritdoc/>
    ///<seealso cref="GeodatabaseCore"/>
    protected override IReadOnlyDictionary<System.Type, DatasetType> DefinitionTypeToDatasetTypeLookupTable
    {
      get
      {
        if (_definitionTypeToDatasetTypeLookupTable == null)
        {
          _definitionTypeToDatasetTypeLookupTable = new Dictionary<System.Type, DatasetType>()
                                                    {
                                                      {typeof(TableDefinition), DatasetType.Table},
                                                      {typeof(FeatureClassDefinition), DatasetType.FeatureClass},
                                                      {typeof(RasterDatasetDefinition), DatasetType.RasterDataset},
                                                      {typeof(AnnotationFeatureClassDefinition), DatasetType.FeatureClass},
                                                      {typeof(DimensionFeatureClassDefinition), DatasetType.FeatureClass}
                                                    };
        }

        return _definitionTypeToDatasetTypeLookupTable;
      }
    }

    /// <inheritdoc/>
    ///<seealso cref="GeodatabaseCore"/>
    ///<exception cref="InvalidOperationException">If the Geodatabase or Datasets opened within it have been disposed.</exception>
    protected override Definition CreateNonRelationshipClassWrapperFor(IntPtr definitionHandle,
                                                                       DatasetType datasetType)
    {
      // Only tables, feature classes and raster datasets get a wrapper; any other dataset type
      // returns null.
      if (datasetType == DatasetType.Table)
      {
        return new TableDefinition(definitionHandle, this.Geodatabase, false);
      }

      if (datasetType == DatasetType.FeatureClass)
      {
        return GeodatabaseUtil.CreateFeatureClassDefinitionWrapper(definitionHandle, this.Geodatabase, false);
      }

      if (datasetType == DatasetType.RasterDataset)
      {
        return new RasterDatasetDefinition(definitionHandle);
      }

      return null;
    }
    #endregion

    /// <summary>
    /// Creating the connector properties is complex because there is no method on the geodatabase object to get the connection string with an instance ID. The Geodatabase object only returns the connectionstring but the workspace maybe a file geodatabase, a mobile geodatabase or a memory geodatatbase with an instance ID. 
    /// </summary>
    private MemoryConnectionProperties CreateConnectionPropertiesFromNativeHandle()
    {
      string instanceID;
      // The connection string is read once per call; the cache in GetConnectorCore keeps this from
      // repeating.
      string connectionString = Core.Internal.Interop.Geodatabase.Geodatabase_GetConnectionString(this.Geodatabase.Handle);
      // The ConnectionString for a Memory Geodatabase with an instance ID returns the Connection String "INSTANCE_ID=instanceid".
      if (connectionString.Contains(INSTANCE_ID))
      {
        instanceID = connectionString.Substring(INSTANCE_ID.Length);
        if (instanceID.Equals(
          "GPProMemoryWorkspace", StringComparison.OrdinalIgnoreCase))
        {
            // Convert the geoprocessing memory workspace to the Pro SDK memory workspace name.
            instanceID = "memory";
        }
        // If the connectionString contains an instanceID - type MemoryWorkspace, then the workspace is a memory geodatabase.
        return new MemoryConnectionProperties(instanceID);
      }
      // Without an instance ID, the memory geodatabase uses the default 'memory' name.
      return new MemoryConnectionProperties();
    }
  }
}
