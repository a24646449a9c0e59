/*
 * Wraps a table query service, found at construction, as a related-feature datasource whose reads,
 * writes, sorting, filtering and grouping run on the QueuedTask thread. OpenAsync opens the table
 * and saves its table info, which every later call uses to find the table by id. It also turns the
 * table's field XML into typed properties, notes the object-id field, and registers any
 * relationships added earlier. Relationships are kept in a local list so they survive a close and
 * are replayed on the next open. Twelve data methods throw at once if the table is not open, and
 * Dispose closes an open table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Diagnostics.CodeAnalysis;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.DataReviewer;
using ArcGIS.Desktop.DataReviewer.Exceptions;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerTable
{
    class TableQueryManager : IRelatedFeatureDatasourceManager
    {
        /// <summary>
        /// Looked up once in the constructor and never replaced. It is also cast to the
        /// related-feature service interface for relationship calls and the extent query.
        /// </summary>
        private ServiceContracts.IReviewerTableQueryService _revtableQueryService;
        private ConnectionProperties _connectionProperties;
        /// <summary>
        /// Passed by ref to OpenTable, so the service can write back the table id and field XML
        /// read afterwards. CloseAsync resets the id to -1 and clears the path, name and field XML.
        /// </summary>
        private ServiceContracts.RevTableInfo m_tableInfo;

        /// <summary>
        /// Set only inside OpenAsync and CloseAsync. The twelve data methods check it before
        /// queueing any work.
        /// </summary>
        private bool _open;
        private bool _disposed;

        /// <summary>
        /// Copy of the last field of object-id type found by OpenAsync. It is left unchanged when
        /// the field list holds no such field.
        /// </summary>
        private DatasourceProperty _itemIdProperty;
        /// <summary>
        /// Made-up row position property that does not come from the table's fields.
        /// </summary>
        private DatasourceProperty _itemIndexProperty;
        /// <summary>
        /// Relationships added by the caller, kept whether or not the table is open, so OpenAsync
        /// can register them again on each open.
        /// </summary>
        private List<DatasourceRelationship> _listRelationships;

        /// <summary>
        /// Fails at once with an exception when no query service is registered, so every instance
        /// holds a service.
        /// </summary>
        public TableQueryManager(ConnectionProperties connection)
        {
            try
            {
                _listRelationships = new List<DatasourceRelationship>();
                _connectionProperties = connection;
                _revtableQueryService = ServiceManager.Find<ServiceContracts.IReviewerTableQueryService>();
                if (_revtableQueryService == null)
                {
                    throw new Exception("Unable to find IReviewerTableQueryService");
                }
            }
            catch
            {
                throw;
            }
        }

        /// <inheritdoc/>
        public async Task<DatasourceInfo> OpenAsync()
        {
            DatasourceInfo result = null;
            result = await QueuedTask.Run(() => {
                if (_open)
                {
                    CloseAsync();
                }
                // The ref argument lets the service fill in m_tableInfo; the field XML and table
                // id used below come from this call.
                _revtableQueryService.OpenTable(_connectionProperties.ConnectionString, _connectionProperties.DatasourceName, _connectionProperties.DatasourceVersion, ref m_tableInfo);
                _open = true;
                // get the datasource fields
                ArcGIS.Core.Internal.CIM.Fields fs = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<ArcGIS.Core.Internal.CIM.Fields>(m_tableInfo.fieldsInfoXML, false);
                List<DatasourceProperty> properties = new List<DatasourceProperty>();
                // When the XML gives no fields, the result has an empty property list but still
                // gets the Index property.
                if (fs != null)
                {
                    foreach (var fld in fs.FieldArray)
                    {
                        // Names are upper-cased, so a field "objectid" appears as "OBJECTID".
                        // GetFieldType throws for any type it does not map, which fails the whole
                        // open.
                        DatasourceProperty datasourceProperty = new DatasourceProperty(fld.Name.ToUpper(), GetFieldType(fld), fld.Editable);
                        properties.Add(datasourceProperty);
                        // If more than one field has the object-id type, the last one wins.
                        if (fld.Type == ArcGIS.Core.CIM.esriFieldType.esriFieldTypeOID)
                        {
                            _itemIdProperty = new DatasourceProperty(datasourceProperty.Name, datasourceProperty.DataType, datasourceProperty.IsEditable);
                        }
                    }
                }
                // Made again on each open, with the fixed name "Index" and type int, not editable.
                _itemIndexProperty = new DatasourceProperty("Index", typeof(int), false);

                // Relationships added while closed reach the service only here. Ones added while
                // open were sent right away and are sent again after a reopen.
                foreach (var datasourceRelationship in _listRelationships)
                {
                    (_revtableQueryService as ServiceContracts.IRelatedFeatureQueryService).AddRelationship(m_tableInfo.tableId, datasourceRelationship.Name, datasourceRelationship.TargetDatasource, datasourceRelationship.SourceProperties, datasourceRelationship.TargetProperties, datasourceRelationship.ReturnProperties);
                }
                // The returned connection is a new object built from the same string, name and
                // version, not the instance passed to the constructor.
                return new DatasourceInfo(properties, new ConnectionProperties(_connectionProperties.ConnectionString, _connectionProperties.DatasourceName, _connectionProperties.DatasourceVersion));
            }, TaskCreationOptions.None);
            return result;
        }

        /// <inheritdoc/>
        public async Task CloseAsync()
        {
            // Does nothing when not open, so calling it twice is harmless.
            await QueuedTask.Run(() => {
                if (_open)
                {
                    _revtableQueryService.CloseTable(m_tableInfo.tableId);

                    _open = false;
                    m_tableInfo.tableId = -1;
                    m_tableInfo.path = "";
                    m_tableInfo.name = "";
                    m_tableInfo.fieldsInfoXML = "";
                }
            }, TaskCreationOptions.None);
            return;
        }

        /// <inheritdoc/>
        public Task<object[,]> GetItemsAsync(int iStartIndex, int iEndIndex, string returnProperties)
        {
            // check to see if datasource is open 
            // if not, throw an exception
            if (!_open)
            {
                // This check runs before the work is queued, so the exception comes from the call
                // itself, not from the returned task.
                throw new Exception(DataReviewerRes.DatasourceNotOpenError);
            }

            // Start and end indexes pass straight to LoadRows with no range check here.
            return QueuedTask.Run(() => {
                return _revtableQueryService.LoadRows(m_tableInfo.tableId, iStartIndex, iEndIndex, returnProperties);
            }, TaskCreationOptions.None);
        }

        /// <summary>
        /// Same as GetItemsAsync, but the caller's thread blocks until the queued load ends and
        /// gets the rows directly.
        /// </summary>
        public object[,] GetItems(int iStartIndex, int iEndIndex, string returnProperties)
        {
            // check to see if datasource is open 
            // if not, throw an exception
            if (!_open)
            {
                throw new Exception(DataReviewerRes.DatasourceNotOpenError);
            }

            object[,] items = null;
            // GetResult rethrows any service exception as it is, not wrapped in an
            // AggregateException.
            items = QueuedTask.Run(() => {
                return _revtableQueryService.LoadRows(m_tableInfo.tableId, iStartIndex, iEndIndex, returnProperties);
            }, TaskCreationOptions.None).ConfigureAwait(false).GetAwaiter().GetResult();

            return items;
        }

        /// <inheritdoc/>
        public Task<object[,]> GetItemsByIndexAsync(int[] Indices, string returnProperties)
        {
            // check to see if datasource is open 
            // if not, throw an exception
            if (!_open)
            {
                throw new Exception(DataReviewerRes.DatasourceNotOpenError);
            }
            // Rows are picked by position in the current sorted and filtered view, unlike
            // GetItemsByIdAsync, which picks them by object id.
            return QueuedTask.Run(() => {
                return _revtableQueryService.LoadRangeOfRows(m_tableInfo.tableId, Indices, returnProperties);
            }, TaskCreationOptions.None);
        }

        /// <inheritdoc/>
        public Task<object[,]> GetItemsByIdAsync(int[] itemIDs, string returnProperties)
        {
            // check to see if datasource is open 
            // if not, throw an exception
            if (!_open)
            {
                throw new Exception(DataReviewerRes.DatasourceNotOpenError);
            }
            return QueuedTask.Run(() => {
                return _revtableQueryService.LoadRowsFromIDs(m_tableInfo.tableId, itemIDs, returnProperties);
            }, TaskCreationOptions.None);
        }

        /// <inheritdoc/>
        public Task<int[]> GetItemIdsAsync(int[] Indices)
        {
            // check to see if datasource is open 
            // if not, throw an exception
            if (!_open)
            {
                throw new Exception(DataReviewerRes.DatasourceNotOpenError);
            }
            // Maps view positions to object ids. GetItemIndicesAsync does the reverse mapping.
            return QueuedTask.Run(() => {
                return _revtableQueryService.GetRowIDs(m_tableInfo.tableId, Indices);
            }, TaskCreationOptions.None);
        }

        /// <inheritdoc/>
        public Task<int[]> GetItemIndicesAsync(int[] itemIDs)
        {
            // check to see if datasource is open 
            // if not, throw an exception
            if (!_open)
            {
                throw new Exception(DataReviewerRes.DatasourceNotOpenError);
            }
            return QueuedTask.Run(() => {
                return _revtableQueryService.GetRowIndices(m_tableInfo.tableId, itemIDs);
            }, TaskCreationOptions.None);
        }

        /// <inheritdoc/>
        public Task<int> GetCountAsync()
        {
            // check to see if datasource is open 
            // if not, throw an exception
            if (!_open)
            {
                throw new Exception(DataReviewerRes.DatasourceNotOpenError);
            }

            // The count comes from the service for the open table id.
            return QueuedTask.Run(() => _revtableQueryService.GetRowCount(m_tableInfo.tableId), TaskCreationOptions.None);
        }

        /// <inheritdoc/>
        public Task SortAsync(Object[,] sortFieldItems)
        {
            // check to see if datasource is open 
            // if not, throw an exception
            if (!_open)
            {
                throw new Exception(DataReviewerRes.DatasourceNotOpenError);
            }
            // Sort fields are passed on as given; their layout in the two-dimensional array is
            // decided by the service.
            return QueuedTask.Run(() => _revtableQueryService.Sort(m_tableInfo.tableId, sortFieldItems), TaskCreationOptions.None);
        }

        /// <inheritdoc/>
        public Task SetFilterAsync(string filter)
        {
            // check to see if datasource is open 
            // if not, throw an exception
            if (!_open)
            {
                throw new Exception(DataReviewerRes.DatasourceNotOpenError);
            }
            // The filter string becomes the service's where clause for this table.
            return QueuedTask.Run(() => _revtableQueryService.SetWhereClause(m_tableInfo.tableId, filter), TaskCreationOptions.None);
        }

        /// <inheritdoc/>
        public Task<object[,]> GroupBySummaryAsync(object[] groupByFieldsItems)
        {
            // check to see if datasource is open 
            // if not, throw an exception
            if (!_open)
            {
                throw new Exception(DataReviewerRes.DatasourceNotOpenError);
            }
            return QueuedTask.Run(() => {
                // Grouping fields are passed through unchanged, and the summary rows come back as
                // the service builds them.
                return _revtableQueryService.GroupBySummary(m_tableInfo.tableId, groupByFieldsItems);
            }, TaskCreationOptions.None);
        }

        /// <inheritdoc/>
        public Task UpdateItemsAsync(int[] itemIDs, string[] properties, object[] values)
        {
            // check to see if datasource is open 
            // if not, throw an exception
            if (!_open)
            {
                throw new Exception(DataReviewerRes.DatasourceNotOpenError);
            }
            // The three arrays are passed through together to the service unchanged.
            return QueuedTask.Run(() => {
                _revtableQueryService.UpdateRows(m_tableInfo.tableId, itemIDs, properties, values);
            }, TaskCreationOptions.None);

        }

        /// <inheritdoc/>
        public Task RefreshAsync()
        {
            // check to see if datasource is open 
            // if not, throw an exception
            if (!_open)
            {
                throw new Exception(DataReviewerRes.DatasourceNotOpenError);
            }

            return QueuedTask.Run(() =>
            {
                // Makes the service reload the open table by its id.
                _revtableQueryService.RefreshTable(m_tableInfo.tableId);
            }, TaskCreationOptions.None);
        }

        /// <summary>
        /// Null until an open finds an object-id field.
        /// </summary>
        public DatasourceProperty ItemIDProperty => _itemIdProperty;

        /// <summary>
        /// Null until the first successful OpenAsync.
        /// </summary>
        public DatasourceProperty ItemIndexProperty => _itemIndexProperty;

        /// <inheritdoc/>
        public Task AddRelationshipAsync(string name, string targetDatasource, string[] sourceProperties, string[] targetProperties, string[] returnProperties)
        {
            // Works whether open or not; exceptions thrown inside surface when the returned task
            // is awaited.
            return QueuedTask.Run(() =>
            {
                // Names are compared ignoring case, so "Parcels" and "PARCELS" count as duplicates
                // and the second add throws.
                if(_listRelationships.Where(r => String.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase)).Count() > 0)
                {
                    throw new Exception($"Relationship {name} already exists.");
                }
                _listRelationships.Add(new DatasourceRelationship(name, targetDatasource, sourceProperties, targetProperties, returnProperties));
                // When closed, the relationship is only stored and OpenAsync registers it later.
                if (_open)
                {
                    (_revtableQueryService as ServiceContracts.IRelatedFeatureQueryService).AddRelationship(m_tableInfo.tableId, name, targetDatasource, sourceProperties, targetProperties, returnProperties);
                }
            }, TaskCreationOptions.None);
        }

        /// <inheritdoc/>
        public Task RemoveRelationshipAsync(string name)
        {
            // Removes only the first name that matches ignoring case; an unknown name is ignored
            // without error.
            return QueuedTask.Run(() =>
            {
                for(int relateIndex = 0; relateIndex < _listRelationships.Count; relateIndex++)
                {
                    if (string.Equals(name, _listRelationships[relateIndex].Name, StringComparison.OrdinalIgnoreCase))
                    {
                        _listRelationships.RemoveAt(relateIndex);
                        // The service is told only when the table is open; a closed table has
                        // nothing registered on the service.
                        if (_open)
                        {
                            (_revtableQueryService as ServiceContracts.IRelatedFeatureQueryService).RemoveRelationship(m_tableInfo.tableId, name);
                            break;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }, TaskCreationOptions.None);
        }

        /// <inheritdoc/>
        public IReadOnlyList<DatasourceRelationship> Relationships => _listRelationships.AsReadOnly();

        /// <inheritdoc/>
        public Task<string> GetRelatedFeaturesExtentAsync(object[,] itemIds)
        {            
            // Has no open check, so when closed it passes the reset table id of -1, or the
            // uninitialised one before any open.
            return QueuedTask.Run(() =>
            {
                try
                {
                    return (_revtableQueryService as ServiceContracts.IRelatedFeatureQueryService).GetRelatedFeaturesExtent(m_tableInfo.tableId, itemIds);
                }
                catch (Exception ex)
                {
                    // Any service error is turned into a reviewer exception before it reaches the
                    // awaiting caller.
                    throw ArcGIS.Desktop.DataReviewer.Exceptions.ExceptionHandler.TranslateReviewerException(ex);
                }
            }, TaskCreationOptions.None);
        }

        #region IDisposable Members
        /// <summary>
        /// Performs tasks associated with freeing, releasing, or resetting unmanaged resources. 
        /// </summary>
        public void Dispose()
        {
            // Runs the shared cleanup, then suppresses finalization.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Cleans up managed and unmanaged resources.
        /// </summary>
        /// <param name="disposing">indicates whether being called from Dispose method</param>
        protected virtual void Dispose(bool disposing)
        {
            // A second Dispose returns at once.
            if (_disposed)
                return;

            // Blocks for up to 5000 ms while the close runs on the queued thread; if it is not
            // done by then, disposal goes on anyway.
            if (_open)
                CloseAsync().Wait(5000);

            // Set even if the close did not finish in the wait.
            _disposed = true;
        }
        #endregion

        /// <summary>
        /// Maps a field's type to the CLR type shown for its property: the object-id field maps to
        /// plain int, the other number and date fields to nullable types, text-like types to
        /// string, and blob, geometry and raster to object.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        private Type GetFieldType(ArcGIS.Core.Internal.CIM.Field field)
        {
            switch ((ArcGIS.Core.CIM.esriFieldType)field.Type)
            {
                case (ArcGIS.Core.CIM.esriFieldType.esriFieldTypeBlob):
                    return typeof(Object);
                case (ArcGIS.Core.CIM.esriFieldType.esriFieldTypeDate):
                    return typeof(DateTime?);
                case (ArcGIS.Core.CIM.esriFieldType.esriFieldTypeDouble):
                    return typeof(double?);
                case (ArcGIS.Core.CIM.esriFieldType.esriFieldTypeGeometry):
                    return typeof(Object);
                case (ArcGIS.Core.CIM.esriFieldType.esriFieldTypeGlobalID):
                    return typeof(string);
                case (ArcGIS.Core.CIM.esriFieldType.esriFieldTypeGUID):
                    return typeof(String);
                case (ArcGIS.Core.CIM.esriFieldType.esriFieldTypeInteger):
                    return typeof(int?);
                case (ArcGIS.Core.CIM.esriFieldType.esriFieldTypeOID):
                    // The object-id field is the only one mapped to a non-nullable type.
                    return typeof(int);
                case (ArcGIS.Core.CIM.esriFieldType.esriFieldTypeRaster):
                    return typeof(Object);
                case (ArcGIS.Core.CIM.esriFieldType.esriFieldTypeSingle):
                    return typeof(Single?);
                case (ArcGIS.Core.CIM.esriFieldType.esriFieldTypeSmallInteger):
                    return typeof(short?);
                case (ArcGIS.Core.CIM.esriFieldType.esriFieldTypeString):
                    return typeof(String);
                case (ArcGIS.Core.CIM.esriFieldType.esriFieldTypeXML):
                    return typeof(String);

                // Any type not listed, such as a newer field type, throws, and OpenAsync fails
                // with it.
                default:
                    throw new Exception("Invalid esriFieldType");
            }
        }
    }
}
