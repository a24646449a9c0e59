/*
 * Builds openCypher query and search requests for a knowledge graph and passes them to
 * KnowledgeGraphModule.KnowledgeGraphQueryService, tracking each outstanding request by an integer
 * ID. The wrapper methods pack their arguments into a reference object, usually a List<object>
 * whose first item is the QueryType, and call SendQuery. SendQuery registers the ID in _queryMap,
 * builds the query text and bind parameters in one large switch, then queues the send without
 * waiting for it. Results and errors come back through the IKnowledgeGraphQueryCallback carried in
 * the parameters. Cancellation, busy checks and pending-type checks all read _queryMap under
 * _queryMapLock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Text;

using esriDataSourcesGDB;
using ArcGIS.Core.CIM;

using quaraRel;
using System.Linq.Expressions;
using esriFieldType = quaraRel.esriFieldType;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  internal class QueryHelper
  {
    /// <summary>
    /// Static, so every QueryHelper instance draws from one sequence. It is advanced with
    /// Interlocked.Increment, so IDs stay unique across helpers and threads, and the first ID
    /// handed out is 1.
    /// </summary>
    private static int _queryIdCounter = 0;
    /// <summary>
    /// Only IsBusy reads this flag. While it is true, IsBusy reports busy even when _queryMap is
    /// empty.
    /// </summary>
    private bool _isQueryBatchProcessingPending = false;

    /// <summary>
    /// CreateQueryParams copies this into every new QueryParams, and the constructor copies it into
    /// _searchParams. Replacing the field later changes the callback for new queries but not
    /// _searchParams.callback.
    /// </summary>
    public IKnowledgeGraphQueryCallback _queryCallback;
    /// <summary>
    /// Maps a query ID to the caller's reference object: a tree item, a dictionary, a SearchType,
    /// or a List&lt;object&gt; tagged with its QueryType. An ID present here means the request is
    /// outstanding. IsQueryCancelled treats an absent ID as cancelled, whatever removed it.
    /// </summary>
    private Dictionary<int, object> _queryMap = new Dictionary<int, object>();
    /// <summary>
    /// Guards every read and write of _queryMap. C# lock is re-entrant on the same thread, which
    /// lets CancelAllQueries and CancelQuery call PopQuery while already holding it.
    /// </summary>
    private object _queryMapLock = new object();

    /// <summary>
    /// XML form of _dataConnection. The DataConnection setter refreshes it, and CreateQueryParams
    /// copies it into each new query.
    /// </summary>
    private string _queryDataConnectionXML;
    /// <summary>
    /// Search settings kept between calls. The constructor sets the callback, the DataConnection
    /// setter sets the connection XML, and Search or SearchContext write the rest just before
    /// SendSearch or SendSearchContext read them.
    /// </summary>
    private SearchParams _searchParams;
    private CIMWorkspaceConnection _dataConnection;

    /// <summary>
    /// The callback is stored before DataConnection is assigned, so the query path and the search
    /// path end up with the same callback and the same serialised connection.
    /// </summary>
    public QueryHelper(IKnowledgeGraphQueryCallback callback, CIMWorkspaceConnection kgDataConn)
    {
      _queryCallback = callback;
      _searchParams.callback = callback;
      DataConnection = kgDataConn;
    }

    /// <summary>
    /// Gives each query the current connection XML and callback. The ID, query string, cursor flag,
    /// provenance behaviour and bind parameters are filled in later by the caller or by SendQuery.
    /// </summary>
    private QueryParams CreateQueryParams()
    {
      return new QueryParams
      {
        DataConnectionXML = _queryDataConnectionXML,
        callback = _queryCallback
      };
    }

    public CIMWorkspaceConnection DataConnection
    {
      get
      {
        return _dataConnection;
      }

      // Serialises the new connection separately for direct queries and for searches. Queries
      // built after this assignment carry the new XML.
      set
      {
        _dataConnection = value;
        _queryDataConnectionXML = ArcGIS.Core.Internal.CIM.XmlUtil.ToXml(_dataConnection);
        _searchParams.DataConnectionXML = ArcGIS.Core.Internal.CIM.XmlUtil.ToXml(_dataConnection);
      }
    }

    /// <summary>
    /// Returns a copy taken under the lock, so a caller can iterate it while queries finish and
    /// leave the map.
    /// </summary>
    public List<int> GetRunningQueryIDs()
    {
      lock (_queryMapLock)
      {
        List<int> result = new List<int>();

        return _queryMap.Keys.ToList();
      }
    }

    /// <summary>
    /// Looks for any outstanding reference object that is a List&lt;object&gt; holding queryType at
    /// position index. Most wrappers put the QueryType at index 0. For example,
    /// HasPendingQuery(QueryType.GetAllEntityCount, 0) is true while a GetAllEntityCount request is
    /// registered. Values that are not lists, lists too short for index, and items of another type
    /// never match.
    /// </summary>
    internal bool HasPendingQuery(QueryType queryType, int index)
    {
      lock (_queryMapLock)
      {
        // FirstOrDefault yields the matching value or null, and the comparison with null turns
        // that into the bool result.
        var result = _queryMap.Values.ToList().FirstOrDefault(v => 
        {
          if (v is List<object> list)
          {
            if (list.Count > index)
            {
              if (list[index] is QueryType objqueryType)
              {
                return objqueryType == queryType;
              }
            }                
          }
          return false;
        }) != null;
        return result;
      }
    }

    /// <summary>
    /// With true, IsBusy returns true even if no query ID is registered. With false, the busy state
    /// depends on _queryMap alone.
    /// </summary>
    public void SetQueryBatchProcessingPending(bool isQueryBatchProcessingPending)
    {
      _isQueryBatchProcessingPending = isQueryBatchProcessingPending;
    }


    /// <summary>
    /// Returns null both for an unknown ID and for a query registered with a null reference object,
    /// such as a direct query sent with no reference object.
    /// </summary>
    internal object GetQueryRefObj(int queryId)
    {
      lock (_queryMapLock)
      {
        if (_queryMap.TryGetValue(queryId, out object queryRefObj))
        {
          return queryRefObj;
        }
      }
      return null;
    }

    /// <summary>
    /// True while any ID is registered or the batch flag is set. Both are read inside one lock, so
    /// the answer reflects a single moment of the map.
    /// </summary>
    internal bool IsBusy()
    {
      lock (_queryMapLock)
      {
        return ((_queryMap.Count > 0) || _isQueryBatchProcessingPending);
      }
    }

    /// <summary>
    /// Returns whether the ID was present, so only the first of several removals (completion,
    /// cancel) returns true. CancelQuery and CancelAllQueries rely on this to send at most one
    /// service cancel per ID.
    /// </summary>
    internal bool PopQuery(int id)
    {
      lock (_queryMapLock)
      {
        return _queryMap.Remove(id);
      }
    }

    /// <summary>
    /// Assigns through the indexer, so an existing ID is overwritten rather than raising an error.
    /// IDs come from the increasing counter, so a clash would need the counter to wrap.
    /// </summary>
    private void PushNewQuery(int id, Object queryRefObj)
    {
      lock (_queryMapLock)
      {
        _queryMap[id] = queryRefObj;
      }
    }

    /// <summary>
    /// Writes every argument into the shared _searchParams and then sends. The SearchType value
    /// itself becomes the reference object in _queryMap. limit defaults to int.MaxValue, skip
    /// defaults to 0, and recyclingCursor is forced to true.
    /// </summary>
    public void Search(string searchString, esriGraphSearchTarget searchTarget, int limit = int.MaxValue, int skip = 0, string[] namedTypes = null, string[] globalIDs = null)
    {
      _searchParams.searchStr = searchString;
      _searchParams.searchTarget = searchTarget;
      _searchParams.limit = limit;
      _searchParams.skip = skip;
      _searchParams.globalIDs = globalIDs;
      _searchParams.namedTypes = namedTypes;
      _searchParams.recyclingCursor = true;
      // SendSearch finishes synchronously and only queues the service call, so the discarded task
      // holds no pending work. Failures arrive through the callback instead.
      _ = SendSearch(SearchType.Search, SearchType.Search);
    }

    /// <summary>
    /// Same parameter handling as Search, but the request is registered as SearchType.SearchContext
    /// and goes to the service's SendSearchContext.
    /// </summary>
    public void SearchContext(string searchString, esriGraphSearchTarget searchTarget, int limit = int.MaxValue, int skip = 0, string[] namedTypes = null, string[] globalIDs = null)
    {
      _searchParams.searchStr = searchString;
      _searchParams.searchTarget = searchTarget;
      _searchParams.limit = limit;
      _searchParams.skip = skip;
      _searchParams.globalIDs = globalIDs;
      _searchParams.namedTypes = namedTypes;
      _searchParams.recyclingCursor = true;
      _ = SendSearchContext(SearchType.SearchContext, SearchType.SearchContext);
    }

    /// <summary>
    /// Takes the openCypher text and the provenance behaviour from the definition, converting the
    /// CIM enum to esriProvenanceBehavior by its numeric value. A null definition gives a null
    /// query string and excluded provenance, and SendQuery then reports an empty query through the
    /// callback.
    /// </summary>
    internal void SendDirectQuery(CIMKnowledgeGraphQueryDefinition queryDef, object queryRefObj, bool recyclingCursor, IList<string> bindParamNames = null, IList<IGraphValue> bindParams = null)
    {
      var queryParams = CreateQueryParams();
      queryParams.provenanceBehavior = (queryDef != null) ? (esriProvenanceBehavior)queryDef.ProvenanceBehavior : esriProvenanceBehavior.esriProvenanceExclude;
      SendDirectQuery(queryParams, queryDef?.OpenCypherQuery, queryRefObj, recyclingCursor, bindParamNames, bindParams);
    }

    /// <summary>
    /// Raw-text overload; provenance is excluded unless the caller asks otherwise.
    /// </summary>
    internal void SendDirectQuery(string queryString, object queryRefObj, bool recyclingCursor, IList<string> bindParamNames = null, IList<IGraphValue> bindParams = null, esriProvenanceBehavior provBehavior = esriProvenanceBehavior.esriProvenanceExclude)
    {
      var queryParams = CreateQueryParams();
      queryParams.provenanceBehavior = provBehavior;
      SendDirectQuery(queryParams, queryString, queryRefObj, recyclingCursor, bindParamNames, bindParams);
    }


    /// <summary>
    /// Attaches bind parameters only when both lists are non-null, non-empty and the same length.
    /// For example, three names with two values sends the query with no bind parameters at all
    /// instead of raising an error.
    /// </summary>
    private void SendDirectQuery(QueryParams queryParams, string queryString, object queryRefObj, bool recyclingCursor, IList<string> bindParamNames, IList<IGraphValue> bindParams)
    {
      if ((bindParamNames != null) && (0 < bindParamNames.Count) && (bindParams != null) && (0 < bindParams.Count) && (bindParamNames.Count == bindParams.Count))
      {
        queryParams.bindParamNames = bindParamNames.ToArray();
        queryParams.bindParams = bindParams.Cast<Object>().ToArray();
      }
      // The query text travels as list[0], which the DirectQuery case copies into queryStr
      // unchanged.
      _ = SendQuery(queryParams, QueryType.DirectQuery, queryRefObj, recyclingCursor, queryString);
    }

    /// <summary>
    /// The QueryType value itself is the reference object. The search text and type names arrive as
    /// list[0] and list[1], and a null namedTypes means every entity type in the data model.
    /// </summary>
    internal void GetEntitiesByNumericProperties(string searchString, string[] namedTypes = null)
    {
      _ = SendQuery(CreateQueryParams(), QueryType.GetEntitiesByNumericProperties, QueryType.GetEntitiesByNumericProperties, true, searchString, namedTypes);
    }

    /// <summary>
    /// Relationship counterpart of GetEntitiesByNumericProperties; a null namedTypes means every
    /// relationship type in the data model.
    /// </summary>
    internal void GetRelationshipsByNumericProperties(string searchString, string[] namedTypes = null)
    {
      _ = SendQuery(CreateQueryParams(), QueryType.GetRelationshipsByNumericProperties, QueryType.GetRelationshipsByNumericProperties, true, searchString, namedTypes);
    }

    /// <summary>
    /// Provenance is included because the query matches provenance nodes. The selected IDs sit at
    /// index 1 of the reference list. quasiLimit, the sort information and the coded-value domain
    /// travel in list, where the ORDER BY and LIMIT helpers find them by position or by type.
    /// </summary>
    internal void GetDocumentReferencedByProvenance(List<object> Ids, int quasiLimit, ProvenanceSortInformation sortInformation, DomainDataHolder propDomain)
    {
      var queryParams = CreateQueryParams();
      queryParams.provenanceBehavior = esriProvenanceBehavior.esriProvenanceInclude;
      _ = SendQuery(queryParams, QueryType.GetDocumentReferencedByProvenance, new List<object> { QueryType.GetDocumentReferencedByProvenance, Ids }, true, quasiLimit, sortInformation, propDomain);
    }

    /// <summary>
    /// Count variant: the same filter with RETURN count(*), and no sort or limit arguments.
    /// </summary>
    internal void GetDocumentReferencedByProvenanceCount(List<object> Ids)
    {
      var queryParams = CreateQueryParams();
      queryParams.provenanceBehavior = esriProvenanceBehavior.esriProvenanceInclude;
      _ = SendQuery(queryParams, QueryType.GetDocumentReferencedByProvenanceCount, new List<object> { QueryType.GetDocumentReferencedByProvenanceCount, Ids }, true);
    }

    /// <summary>
    /// The reference list holds selectedIds at index 1 and visiblePropertyList at index 2, which
    /// GetSelectedIdProvenance turns into bind parameters. quasiLimit and psi go through list, for
    /// the ORDER BY and the limit.
    /// </summary>
    internal void GetSelectedIdProvenance(List<object> selectedIds, bool includeCache, int quasiLimit, ProvenanceSortInformation psi, List<string> visiblePropertyList, DomainDataHolder propDomain)
    {
      var queryParams = CreateQueryParams();
      queryParams.provenanceBehavior = esriProvenanceBehavior.esriProvenanceInclude;
      _ = SendQuery(queryParams, QueryType.GetSelectedIdProvenance, new List<object> { QueryType.GetSelectedIdProvenance, selectedIds, visiblePropertyList, includeCache, propDomain }, true, quasiLimit, psi);
    }

    /// <summary>
    /// Count variant of GetSelectedIdProvenance; it returns count(n) instead of sorted, limited
    /// rows.
    /// </summary>
    internal void GetSelectedIdProvenanceCount(List<object> selectedIds, List<string> visiblePropertyList)
    {
      var queryParams = CreateQueryParams();
      queryParams.provenanceBehavior = esriProvenanceBehavior.esriProvenanceInclude;
      _ = SendQuery(queryParams, QueryType.GetSelectedIdProvenanceCount, new List<object> { QueryType.GetSelectedIdProvenanceCount, selectedIds, visiblePropertyList }, true);
    }

    /// <summary>
    /// Fetches every relationship, capped by GetQuasiLimitClause(quasiLimit). The tree item is
    /// stored only as the reference object.
    /// </summary>
    internal void GetAllRelationshipInstances(KnowledgeGraphTreeBaseViewModel selectedItem, int quasiLimit)
    {
      _ = SendQuery(CreateQueryParams(), QueryType.GetAllRelationshipInstances, selectedItem, true, quasiLimit);
    }

    /// <summary>
    /// Fetches every entity, capped the same way as GetAllRelationshipInstances.
    /// </summary>
    internal void GetAllEntitiesInstances(KnowledgeGraphTreeBaseViewModel selectedItem, int quasiLimit)
    {
      _ = SendQuery(CreateQueryParams(), QueryType.GetAllEntitiesInstances, selectedItem, true, quasiLimit);
    }
    
    /// <summary>
    /// Returns every provenance node, capped by quasiLimit; the provenance type name is looked up
    /// while the query is built.
    /// </summary>
    internal void GetAllProvenanceRecords(int quasiLimit)
    {
      _ = SendQuery(CreateQueryParams(), QueryType.GetAllProvenanceRecords, new List<object> { QueryType.GetAllProvenanceRecords }, true, quasiLimit);
    }

    /// <summary>
    /// The property names sit at index 1 of the reference list. The builder returns one COUNT(*)
    /// row per distinct combination of those properties.
    /// </summary>
    internal void GetAllProvenanceGroupedByProperty(List<string> provenancePropertyNames, int quasiLimit)
    {
      _ = SendQuery(CreateQueryParams(), QueryType.GetAllProvenanceGroupedByProperty, new List<object> { QueryType.GetAllProvenanceGroupedByProperty, provenancePropertyNames }, true, quasiLimit);
    }

    /// <summary>
    /// A null selection returns before an ID is taken, so nothing is registered or reported. This
    /// reference list has no QueryType tag: index 0 is the selected document dictionary and index 1
    /// the requested property set. HasPendingQuery on index 0 therefore never matches it.
    /// </summary>
    internal void GetDocumentProperty(object selectedDocument, DocumentPropertyQueryTypes property)
    {
      if (selectedDocument == null)
      {
        return;
      }
      _ = SendQuery(CreateQueryParams(), QueryType.GetDocumentProperty, new List<object> { selectedDocument, property }, true);
    }

    /// <summary>
    /// Returns all nodes and then all relationships in a single UNION ALL result, with no limit.
    /// </summary>
    internal void GetEverything(KnowledgeGraphTreeBaseViewModel selectedItem)
    {
      if (selectedItem == null)
      {
        return;
      }
      _ = SendQuery(CreateQueryParams(), QueryType.GetEverything, selectedItem, true);
    }

    /// <summary>
    /// selectedItem may be a tree view model, whose Name is used, or a plain type-name string. list
    /// carries quasiLimit, the column sorting, the sort property name and the coded values, in that
    /// order.
    /// </summary>
    internal void GetInstancesByEntityTypeName(object selectedItem, int quasiLimit, List<ColumnSortInfo> columnSortInfos, string sortProperty, DomainDataHolder codedValues)
    {
      if (selectedItem == null)
      {
        return;
      }
      _ = SendQuery(CreateQueryParams(), QueryType.GetInstancesByEntityTypeName, selectedItem, true, quasiLimit, columnSortInfos, sortProperty, codedValues);
    }

    /// <summary>
    /// Relationship-type counterpart of GetInstancesByEntityTypeName, with the same argument
    /// layout.
    /// </summary>
    internal void GetInstancesByRelationshipTypeName(object selectedItem, int quasiLimit, List<ColumnSortInfo> columnSortInfos, string sortProperty, DomainDataHolder codedValues)
    {
      if (selectedItem == null)
      {
        return;
      }
      _ = SendQuery(CreateQueryParams(), QueryType.GetInstancesByRelationshipTypeName, selectedItem, true, quasiLimit, columnSortInfos, sortProperty, codedValues);
    }

    /// <summary>
    /// The query builder does not read refresh; it stays at index 1 of the reference list. Building
    /// the query first awaits a separate lookup of all relationship type names.
    /// </summary>
    internal void GetAllRelationshipCount(object refresh)
    {
      _ = SendQuery(CreateQueryParams(), QueryType.GetAllRelationshipCount, new List<object> { QueryType.GetAllRelationshipCount, refresh }, true);
    }

    /// <summary>
    /// Entity counterpart of GetAllRelationshipCount; it first awaits a lookup of all entity type
    /// names.
    /// </summary>
    internal void GetAllEntityCount(object refresh)
    {
      _ = SendQuery(CreateQueryParams(), QueryType.GetAllEntityCount, new List<object> { QueryType.GetAllEntityCount, refresh }, true);
    }

    /// <summary>
    /// Counts all provenance nodes. refresh stays at index 1 of the reference list.
    /// </summary>
    internal void GetProvenanceNodeCount(bool refresh)
    {
      _ = SendQuery(CreateQueryParams(), QueryType.GetProvenanceNodeCount, new List<object> { QueryType.GetProvenanceNodeCount, refresh }, true);
    }

    /// <summary>
    /// propertiesObject is either one property name or a tuple of two strings. It sits at index 2,
    /// after refresh.
    /// </summary>
    internal void GetProvenanceGroupedByPropertyWithCount(object propertiesObject, bool refresh)
    {
      _ = SendQuery(CreateQueryParams(), QueryType.GetProvenanceGroupedByPropertyWithCount, new List<object> { QueryType.GetProvenanceGroupedByPropertyWithCount, refresh, propertiesObject }, true);
    }

    /// <summary>
    /// Same reference layout as GetProvenanceGroupedByPropertyWithCount, but the built query only
    /// checks whether some provenance node lacks the property.
    /// </summary>
    internal void GetProvenanceGroupedByPropertyWithCount_CheckForNull(object propertiesObject, bool refresh)
    {
      _ = SendQuery(CreateQueryParams(), QueryType.GetProvenanceGroupedByPropertyWithCount_CheckForNull, new List<object> { QueryType.GetProvenanceGroupedByPropertyWithCount_CheckForNull, refresh, propertiesObject }, true);
    }

    /// <summary>
    /// Each tuple supplies a source value (Item1) and a source type (Item2). The builder expects
    /// the reference list to be exactly these two items.
    /// </summary>
    internal void GetSelectedProvenanceSourcesWithCount(List<Tuple<string, string, QueryResultValue_NamedObject>> provenanceSourceValues)
    {
      _ = SendQuery(CreateQueryParams(), QueryType.GetSelectedProvenanceSourcesWithCount,  new List<object> { QueryType.GetSelectedProvenanceSourcesWithCount, provenanceSourceValues}, true);
    }

    /// <summary>
    /// The IDs sit at index 1 and are bound as one array parameter named after the provenance type.
    /// </summary>
    internal void GetProvenanceFromIds(List<object> ids)
    {
      _ = SendQuery(CreateQueryParams(), QueryType.GetProvenanceFromIds, new List<object> { QueryType.GetProvenanceFromIds, ids }, true);
    }

    /// <summary>
    /// The wrapper name differs from the request type: it sends
    /// GetAllProvenanceRelatedToPropertyValue. Only the first selectable object of the first
    /// dictionary entry drives the filter. forEntities chooses between node and relationship
    /// matching.
    /// </summary>
    internal void GetAllProvenanceRelatedToSource(Dictionary<string, List<QueryResultValue_SelectableObject>> provenanceSourceTypeSelected, bool forEntities, int quasiLimits)
    {
      _ = SendQuery(CreateQueryParams(), QueryType.GetAllProvenanceRelatedToPropertyValue, new List<object> { QueryType.GetAllProvenanceRelatedToPropertyValue, provenanceSourceTypeSelected, forEntities }, true, quasiLimits);
    }

    /// <summary>
    /// A caller-supplied queryObject replaces the default reference list. If that object is not a
    /// three-item list with a HashSet at index 2, the builder falls back to list[0], which is the
    /// same types set.
    /// </summary>
    internal void GetEntityCount(HashSet<string> types, object queryObject = null)
    {
      if(queryObject == null)
      {
        queryObject = new List<object> { QueryType.GetEntityCount, false, types };
      }
      _ = SendQuery(CreateQueryParams(), QueryType.GetEntityCount, queryObject, true, types);
    }

    /// <summary>
    /// If types is null, the builder finds no set at index 2. SendQuery then traces the problem,
    /// removes the ID and returns false without calling the callback.
    /// </summary>
    internal void GetRelationshipCount(HashSet<string> types)
    {
      _ = SendQuery(CreateQueryParams(), QueryType.GetRelationshipCount, new List<object> { QueryType.GetRelationshipCount, false, types }, true);
    }

    /// <summary>
    /// Each key is an entity type and its list the selected instances. The builder issues one MATCH
    /// per type, joined with UNION ALL, and binds each type's IDs.
    /// </summary>
    internal void GetEntityInstancesProperties(Dictionary<string, List<QueryResultValue_NamedObject>> entitiesSelected)
    {
      if (entitiesSelected == null)
      {
        return;
      }
      _ = SendQuery(CreateQueryParams(), QueryType.GetEntityInstancesProperties, new List<object> { QueryType.GetEntityInstancesProperties, entitiesSelected }, true);
    }

    /// <summary>
    /// Only Item1 of each tuple goes into the query. The false at index 2 switches the shared
    /// builder to relationship matching, and the full dictionary stays in _queryMap as the
    /// reference object.
    /// </summary>
    internal void GetRelationshipInstancesPropertiesAndSelectProvenance(Dictionary<string, List<Tuple<QueryResultValue_NamedObject, QueryResultValue_NamedObject>>> relationshipInstancesWithProvenanceToBeSelected)
    {
      if (relationshipInstancesWithProvenanceToBeSelected == null)
      {
        return;
      }
      _ = SendQuery(CreateQueryParams(), QueryType.GetRelationshipInstancesPropertiesAndSelectProvenance, new List<object> { QueryType.GetRelationshipInstancesPropertiesAndSelectProvenance, relationshipInstancesWithProvenanceToBeSelected, false }, true);
    }

    /// <summary>
    /// Entity counterpart; the true at index 2 selects node matching in the shared builder.
    /// </summary>
    internal void GetEntityInstancesPropertiesAndSelectProvenance(Dictionary<string, List<Tuple<QueryResultValue_NamedObject, QueryResultValue_NamedObject>>> entityInstancesWithProvenanceToBeSelected)
    {
      if (entityInstancesWithProvenanceToBeSelected == null)
      {
        return;
      }
      _ = SendQuery(CreateQueryParams(), QueryType.GetEntityInstancesPropertiesAndSelectProvenance, new List<object> { QueryType.GetEntityInstancesPropertiesAndSelectProvenance, entityInstancesWithProvenanceToBeSelected, true }, true);
    }

    /// <summary>
    /// Types that the data model does not list for the chosen kind are dropped by the builder, so
    /// references to unknown types add nothing to the query.
    /// </summary>
    internal void SelectEntityOrRelationshipFromDocumentRef(Dictionary<string, List<(object, string, QueryResultValue_NamedObject)>> entityOrRelationshipIDsWithPropertyNameAndProvenanceInstanceToBeSelected, bool forEntities)
    {
      if (entityOrRelationshipIDsWithPropertyNameAndProvenanceInstanceToBeSelected == null)
      {
        return;
      }
      _ = SendQuery(CreateQueryParams(), QueryType.SelectEntityOrRelationshipFromDocumentRef, new List<object> { QueryType.SelectEntityOrRelationshipFromDocumentRef, entityOrRelationshipIDsWithPropertyNameAndProvenanceInstanceToBeSelected, forEntities }, true);
    }

    /// <summary>
    /// Same shape as GetEntityInstancesProperties, but the builder also switches provenance to
    /// include, so provenance nodes can be matched.
    /// </summary>
    internal void GetProvenanceInstancesProperties(Dictionary<string, List<QueryResultValue_NamedObject>> provenanceInstances)
    {
      if (provenanceInstances == null)
      {
        return;
      }
      _ = SendQuery(CreateQueryParams(), QueryType.GetProvenanceInstancesProperties, new List<object> { QueryType.GetProvenanceInstancesProperties, provenanceInstances }, true);
    }

    /// <summary>
    /// Each holder names a type, its instance IDs and the properties to read. forEntity chooses
    /// node or relationship patterns for every holder.
    /// </summary>
    internal void GetPropertyValuesForInstanceIDs(List<GetInstancePropertyValueDataHolder> propertiesofInstanceIds, bool forEntity)
    {
      if (propertiesofInstanceIds == null)
      {
        return;
      }
      _ = SendQuery(CreateQueryParams(), QueryType.GetPropertyValuesForInstanceIDs, new List<object> { QueryType.GetPropertyValuesForInstanceIDs, propertiesofInstanceIds, forEntity }, true);
    }


    /// <summary>
    /// Relationship counterpart of GetEntityInstancesProperties: one relationship MATCH per type,
    /// joined with UNION ALL.
    /// </summary>
    internal void GetRelationshipInstancesProperties(Dictionary<string, List<QueryResultValue_NamedObject>> relationshipSelected)
    {
      if (relationshipSelected == null)
      {
        return;
      }
      _ = SendQuery(CreateQueryParams(), QueryType.GetRelationshipInstancesProperties, new List<object> { QueryType.GetRelationshipInstancesProperties, relationshipSelected }, true);
    }

    /// <summary>
    /// Matches relationships in either direction around each selected entity. rsi picks the sort
    /// column and quasiLimit caps the rows.
    /// </summary>
    internal void GetRelationshipsOfEntity(Dictionary<string, List<QueryResultValue_NamedObject>> selectedEntities, int quasiLimit, RelationshipSortInformation rsi)
    {
      if (selectedEntities == null)
      {
        return;
      }
      _ = SendQuery(CreateQueryParams(), QueryType.GetRelationshipsOfEntity, new List<object> { QueryType.GetRelationshipsOfEntity, selectedEntities }, true, quasiLimit, rsi);
    }

    /// <summary>
    /// Counts the relationships touching the selected entities. No limit argument is passed, so the
    /// limit clause comes out empty.
    /// </summary>
    internal void GetRelationshipsCountofEntities(Dictionary<string, List<QueryResultValue_NamedObject>> selectedEntities)
    {
      if (selectedEntities == null)
      {
        return;
      }
      _ = SendQuery(CreateQueryParams(), QueryType.GetRelationshipsCountofEntities, new List<object> { QueryType.GetRelationshipsCountofEntities, selectedEntities }, true);
    }

    /// <summary>
    /// Counts the links from each selected entity to document nodes, using the data model's
    /// has-document and document type names.
    /// </summary>
    internal void GetDocumentsCountofEntity(Dictionary<string, List<QueryResultValue_NamedObject>> selectedEntities)
    {
      if (selectedEntities == null)
      {
        return;
      }
      _ = SendQuery(CreateQueryParams(), QueryType.GetDocumentsCountofEntity, new List<object> { QueryType.GetDocumentsCountofEntity, selectedEntities }, true);
    }

    /// <summary>
    /// Returns the entity, the has-document relationship and the document, sorted by dsi and capped
    /// by quasiLimit.
    /// </summary>
    internal void GetDocumentsofEntity(Dictionary<string, List<QueryResultValue_NamedObject>> selectedEntities, int quasiLimit, DocumentSortInformation dsi)
    {
      if (selectedEntities == null)
      {
        return;
      }
      _ = SendQuery(CreateQueryParams(), QueryType.GetDocumentsofEntity, new List<object> { QueryType.GetDocumentsofEntity, selectedEntities }, true, quasiLimit, dsi);
    }

    /// <summary>
    /// Both strings must be non-empty or nothing is registered. The builder also needs the type's
    /// display property; without one the query string stays empty and the callback receives the
    /// empty-query error.
    /// </summary>
    internal void SearchEntities(string type, string searchText)
    {
      if (string.IsNullOrEmpty(type) || string.IsNullOrEmpty(searchText))
      {
        return;
      }
      _ = SendQuery(CreateQueryParams(), QueryType.SearchEntities, new List<object> { QueryType.SearchEntities, type, searchText }, true);
    }

    /// <summary>
    /// Returns early on empty input. Later steps only shape the text into braces and upper case and
    /// check that it parses as a Guid.
    /// </summary>
    internal void SearchEntityWithGUID(string type, string guid)
    {
      if (string.IsNullOrEmpty(type) || string.IsNullOrEmpty(guid))
      {
        return;
      }
      _ = SendQuery(CreateQueryParams(), QueryType.SearchEntityWithGUID, new List<object> { QueryType.SearchEntityWithGUID, type, guid }, true);
    }

    /// <summary>
    /// docs are IDs of document nodes. They are bound under the document type's name and capped by
    /// quasiLimit.
    /// </summary>
    internal void GetDocumentEntities(List<object> docs, int quasiLimit)
    {
      if (docs == null)
      {
        return;
      }
      _ = SendQuery(CreateQueryParams(), QueryType.GetDocumentEntities, new List<object> { QueryType.GetDocumentEntities, docs }, true, quasiLimit);
    }

    /// <summary>
    /// The type-to-ID dictionary sits at index 1 and index at position 2 of the reference list. No
    /// limit clause is added for this page query.
    /// </summary>
    internal void GetAllNewlyAddedEntitiesRelationshipPage(Dictionary<string, List<object>> selectedItem, int index)
    {
      if (selectedItem == null)
      {
        return;
      }
      _ = SendQuery(CreateQueryParams(), QueryType.GetAllNewlyAddedEntitiesRelationshipPage, new List<object> { QueryType.GetAllNewlyAddedEntitiesRelationshipPage, selectedItem, index }, true);
    }

    /// <summary>
    /// The builder matches relationships; with no IDs in the dictionary it may collapse all types
    /// into one pattern.
    /// </summary>
    internal void GetNewlyAddedRelationship(IReadOnlyDictionary<string, List<object>> selectedItem, int index, int quasiLimit)
    {
      if (selectedItem == null)
      {
        return;
      }
      _ = SendQuery(CreateQueryParams(), QueryType.GetNewlyAddedRelationship, new List<object> { QueryType.GetNewlyAddedRelationship, selectedItem, index }, true, quasiLimit);
    }

    /// <summary>
    /// The dictionary itself is the reference object, with no QueryType tag.
    /// </summary>
    internal void GetEntitiesOfRelationship(Dictionary<string, List<QueryResultValue_NamedObject>> selectedRelationships)
    {
      if (selectedRelationships == null)
      {
        return;
      }
      _ = SendQuery(CreateQueryParams(), QueryType.GetEntitiesOfRelationship, selectedRelationships, true);
    }

    /// <summary>
    /// As with GetEntitiesOfRelationship, the dictionary itself is the reference object; the
    /// builder casts it back to IReadOnlyDictionary.
    /// </summary>
    internal void GetAllNewlyAddedEntities(IReadOnlyDictionary<string, List<object>> selectedItem, int quasiLimit)
    {
      if (selectedItem == null)
      {
        return;
      }
      _ = SendQuery(CreateQueryParams(), QueryType.GetAllNewlyAddedEntities, selectedItem, true, quasiLimit);
    }

    /// <summary>
    /// Either dictionary may be null. The builder skips a missing side and joins the two sides with
    /// UNION ALL only when both produce text.
    /// </summary>
    internal void RefreshList(IReadOnlyDictionary<string, List<object>> entitiesTypeOids, IReadOnlyDictionary<string, List<object>> relationshipTypeOids, int quasiLimit)
    {
      _ = SendQuery(CreateQueryParams(), QueryType.RefreshList, new List<object> { QueryType.RefreshList, entitiesTypeOids, relationshipTypeOids }, true, quasiLimit);
    }

    /// <summary>
    /// state rides along at index 2 of the reference list. The builder asks for relationships that
    /// leave and that enter the listed entities.
    /// </summary>
    internal void GetAllRelationshipsOfEntities(Dictionary<string, List<object>> entitiesTypeOids, object state)
    {
      _ = SendQuery(CreateQueryParams(), QueryType.GetAllRelationshipsOfEntities, new List<object> { QueryType.GetAllRelationshipsOfEntities, entitiesTypeOids, state }, true);
    }

    /// <summary>
    /// returnEntities chooses node matching, or relationship matching that also returns the origin
    /// and destination nodes.
    /// </summary>
    internal void GetEntitiesOrRelationships(Dictionary<string, List<object>> typeIds, bool returnEntities, object state)
    {
      _ = SendQuery(CreateQueryParams(), QueryType.GetEntitiesOrRelationships, new List<object> { QueryType.GetEntitiesOrRelationships, typeIds, returnEntities, state }, true);
    }

    /// <summary>
    /// id is escaped into a quoted literal. An empty type matches any label or relationship type.
    /// </summary>
    internal void GetEntityOrRelationshipById(string type, object id, bool returnEntity, object state)
    {
      _ = SendQuery(CreateQueryParams(), QueryType.GetEntityOrRelationshipById, new List<object> { QueryType.GetEntityOrRelationshipById, type, id, returnEntity, state }, true);
    }

    /// <summary>
    /// expressionsByType supplies an extra WHERE expression per type. cypherVariableName names the
    /// matched element in the generated pattern.
    /// </summary>
    internal void GetEntitiesOrRelationshipsByIdsAndTypeExpressions(Dictionary<string, List<object>> idsByType, Dictionary<string, string> expressionsByType, string cypherVariableName, bool returnEntities, object state)
    {
      _ = SendQuery(CreateQueryParams(), QueryType.GetEntitiesOrRelationshipsByIdsAndTypeExpressions, new List<object> { QueryType.GetEntitiesOrRelationshipsByIdsAndTypeExpressions, idsByType, expressionsByType, cypherVariableName, returnEntities, state }, true);
    }
    
    /// <summary>
    /// limit is written into the query as given, with no extra row for paging.
    /// </summary>
    internal void GetEntityOrRelationshipPropertyValuesByType(string typeName, string propertyName, int limit, bool returnEntities, object state)
    {
      _ = SendQuery(CreateQueryParams(), QueryType.GetEntityOrRelationshipPropertyValuesByType, new List<object> {
          QueryType.GetEntityOrRelationshipPropertyValuesByType, typeName, propertyName, limit, returnEntities, state }, true);
    }

    /// <summary>
    /// The reference list must hold exactly the QueryType, or no query text is produced.
    /// </summary>
    internal void GetActualEndpoints()
    {
      _ = SendQuery(CreateQueryParams(), QueryType.GetActualEndpoints, new List<object> { QueryType.GetActualEndpoints }, true);
    }

    /// <summary>
    /// Requests at most one instance of the type, as a node when isEntity is true and as a
    /// relationship otherwise.
    /// </summary>
    internal void QueryForFirstInstance(string typeName, bool isEntity)
    {
      _ = SendQuery(CreateQueryParams(), QueryType.QueryForFirstInstance, new List<object> { QueryType.QueryForFirstInstance, typeName, isEntity }, true);
    }

    /// <summary>
    /// Returns quietly when the definition or its filter setting is null. Otherwise the filter
    /// scope is mapped to a search target, and the filter's type names become namedTypes.
    /// </summary>
    internal void SearchAllPropertiesByQuery(CIMKnowledgeGraphSearchDefinition searchDef, int limit = 0)
    {
      if (searchDef?.FilterSetting == null)
      {
        return;
      }
      SearchAllPropertiesByQuery( searchDef.SearchString, searchDef.FilterSetting.Scope.Map_KnowledgeGraphSearchFilterScope_To_esriGraphSearchTarget(), limit, searchDef.FilterSetting.TypeNames);
    }

    internal void SearchAllPropertiesByQuery(string searchText, esriGraphSearchTarget searchTarget, int limit = 0, string[] namedTypes = null)
    {
      // Backslashes are doubled before quotes are escaped, so the text can sit inside a
      // single-quoted Cypher literal. Input a'b\c becomes a\'b\\c. Escaping quotes first would
      // double the backslash just added in front of each quote.
      string adjustedSearchText = searchText.Replace(@"\", @"\\").Replace("'", @"\'");
      _ = SendQuery(CreateQueryParams(), QueryType.SearchAllPropertiesByQuery, QueryType.SearchAllPropertiesByQuery, true, adjustedSearchText, searchTarget, limit, namedTypes);
    }

    /// <summary>
    /// Builds and dispatches one query. The ID is registered before building, so IsBusy and
    /// GetRunningQueryIDs see the request during the awaited data-model lookups. Builders that
    /// catch their own exceptions leave queryStr empty, and dispatch then reports OnQueryError(-1)
    /// followed by OnQueryDone(false). It returns false only when a builder gives up early or the
    /// type has no case; true means the request was queued, not that it succeeded.
    /// </summary>
    internal async Task<bool> SendQuery(QueryParams queryParamsArg, QueryType queryType, Object queryRefObj, bool recyclingCursor, params object[] list)
    {
      int queryId = Interlocked.Increment(ref _queryIdCounter);
      var queryParams = queryParamsArg;
      queryParams.queryID = queryId;
      // Cleared because BindParameterQueryBuilder and several cases append with +=; starting empty
      // keeps the first branch free of a leading UNION ALL.
      queryParams.queryStr = string.Empty;
      queryParams.recyclingCursor = recyclingCursor;

      PushNewQuery(queryParams.queryID, queryRefObj);

      switch (queryType)
      {
        case QueryType.DirectQuery:
          {
            string queryString = (string)list[0];
            queryParams.queryStr = queryString;
          }
          break;
        case QueryType.GetAllRelationshipInstances:
          {
            // GetQuasiLimitClause reads list[0]; with quasiLimit 100 this gives MATCH ()-[r]->()
            // RETURN r\nLIMIT 101.
            queryParams.queryStr = "MATCH ()-[r]->() RETURN r" + GetQuasiLimitClause(list);
          }
          break;
        case QueryType.GetEverything:
          {
            // Both branches name their column n, as UNION ALL requires matching column names.
            // Duplicates are kept.
            queryParams.queryStr = "MATCH (n) RETURN n UNION ALL MATCH ()-[n]->() RETURN n";
          }
          break;
        case QueryType.GetAllEntitiesInstances:
          {
            queryParams.queryStr = "MATCH (n) RETURN n" + GetQuasiLimitClause(list);
          }
          break;
        // The type name comes from the tree item or the string. Any other reference object leaves
        // it empty, which yields the label ``.
        case QueryType.GetInstancesByEntityTypeName:
          {
            string typeNameEnt = string.Empty;
            if (queryRefObj is KnowledgeGraphTreeBaseViewModel treeItem)
            {
              typeNameEnt = treeItem.Name;
            }
            else if (queryRefObj is string treeString)
            {
              typeNameEnt = treeString;
            }

            string displayPropertyNameEnt = string.Empty;
            // GetSortProperty returns the first string in list, which is the sortProperty
            // argument. When there is none it returns null, and no ORDER BY clause is added.
            await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
            {
              displayPropertyNameEnt = GetSortProperty(list);
            });
            string orderByClauseEnt = string.IsNullOrEmpty(displayPropertyNameEnt) ? "" : GetOrderByClause("n", displayPropertyNameEnt, list);
            // Example: type City, sort property name, one ascending display column, no coded
            // values and quasiLimit 50 give MATCH (n:`City`) RETURN n ORDER BY n.`name` ASC\nLIMIT
            // 51.
            queryParams.queryStr = $"MATCH (n:`{typeNameEnt}`) RETURN n{orderByClauseEnt}{GetQuasiLimitClause(list)}";
          }
          break;
        case QueryType.GetInstancesByRelationshipTypeName:
          {
            string typeNameEnt = string.Empty;
            if (queryRefObj is KnowledgeGraphTreeBaseViewModel treeItem)
            {
              typeNameEnt = treeItem.Name;
            }
            else if (queryRefObj is string treeString)
            {
              typeNameEnt = treeString;
            }

            string displayPropertyNameRel = string.Empty;
            await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
            {
              displayPropertyNameRel = GetSortProperty(list);
            });
            // Same steps as the entity case, but the variable r sits on a relationship pattern, so
            // sorting reads r's property.
            string orderByClauseRel = string.IsNullOrEmpty(displayPropertyNameRel) ? "" : GetOrderByClause("r", displayPropertyNameRel, list);

            queryParams.queryStr = "MATCH ()-[r:`" + typeNameEnt + "`]->()" + " RETURN r" + orderByClauseRel + GetQuasiLimitClause(list);
          }
          break;
        case QueryType.GetAllRelationshipCount:
          {
            StringBuilder sb = new StringBuilder();

            // The type names come from a separate query awaited here. Each type gets its own
            // branch, and a count(*) aggregate with no grouping key still returns one row, so
            // types with no relationships report 0.
            string[] allRelTypes = await GetAllRelationshipTypeNamesAsync();
            bool firstTime = true;
            foreach (var typeName in allRelTypes)
            {
              if (firstTime)
              {
                firstTime = false;
              }
              else
              {
                sb.Append(" UNION ALL ");
              }
              // With types A and B the text is MATCH ()-[:`A`]->() WITH count(*) as count RETURN
              // "A" as typename, count UNION ALL and the same branch for B. With no types the
              // string stays empty and dispatch reports the empty-query error.
              sb.Append($"MATCH ()-[:`{typeName}`]->() WITH count(*) as count RETURN \"{typeName}\" as typename, count");
            }
            queryParams.queryStr = sb.ToString();
          }
          break;
        case QueryType.GetAllEntityCount:
          {
            StringBuilder sb = new StringBuilder();
            // Entity counterpart: one count branch per label, in the same shape as the
            // relationship counts.
            string[] allEntityTypes = await GetAllEntityTypeNamesAsync();

            bool firstTime = true;
            foreach (var typeName in allEntityTypes)
            {
              if (firstTime)
              {
                firstTime = false;
              }
              else
              {
                sb.Append(" UNION ALL ");
              }
              sb.Append($"MATCH (:`{typeName}`) WITH count(*) as count RETURN \"{typeName}\" as typename, count");
            }
            queryParams.queryStr = sb.ToString();
          }
          break;

        case QueryType.GetSelectedProvenanceSourcesWithCount:
          {
            await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(async () =>
            {
              try
              {
                // The reference list must be exactly [type, tuple list]. Any other shape leaves
                // provenanceSourceValues null and the query string empty.
                List<Tuple<string, string, QueryResultValue_NamedObject>> provenanceSourceValues = queryRefObj as List<object> is { } values && values.Count == 2 && values[1] is List<Tuple<string, string, QueryResultValue_NamedObject>> p ? p : null;

                if (provenanceSourceValues != null) 
                {
                  string provenanceName = await DataModelHelper.GetProvenanceTypeNameAsync(DataConnection);

                  string SourcePropertyName = DataModelHelper.GetProvenancePropertyName(DataConnection, ProvenancePropertyNameEnum.Source);
                  string SourceTypePropertyName = DataModelHelper.GetProvenancePropertyName(DataConnection, ProvenancePropertyNameEnum.SourceType);

                  string provenanceNamePropertyId = "provenanceNames_id";
                  string provenanceTypePropertyId = "provenanceTypeNames_id";
                  queryParams.bindParamNames = new string[2] { provenanceNamePropertyId, provenanceTypePropertyId };
                  queryParams.bindParams = new object[2];
                  // Each array comes from a COM class created through its CLSID and cast to
                  // GraphArrayValue. The sources and source types fill two parallel arrays, bound
                  // as provenanceNames_id and provenanceTypeNames_id.
                  GraphArrayValue gavSource = (GraphArrayValue)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("E83BBCB1-449D-4BAB-8236-DFF7CC2B436E")));
                  GraphArrayValue gavSourceType = (GraphArrayValue)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("E83BBCB1-449D-4BAB-8236-DFF7CC2B436E")));

                  foreach (Tuple<string, string, QueryResultValue_NamedObject> provenanceSource in provenanceSourceValues) 
                  {
                    gavSource.AddValue(provenanceSource.Item1);
                    gavSourceType.AddValue(provenanceSource.Item2);           
                  }
                  queryParams.bindParams[0] = gavSource;
                  queryParams.bindParams[1] = gavSourceType;
                  StringBuilder sb = new StringBuilder();
                  // Each property is tested for membership separately. The query counts provenance
                  // nodes whose source is in the first array and whose source type is in the
                  // second, and Cypher groups the count by the two returned properties.
                  sb.Append($"MATCH (n:`{provenanceName}`) WHERE n.`{SourcePropertyName}` IN $`{provenanceNamePropertyId}`" +
                    $" AND n.`{SourceTypePropertyName}` IN $`{provenanceTypePropertyId}`" +
                    $" RETURN count(*),"+
                    $"n.`{SourcePropertyName}`, " +
                    $"n.`{SourceTypePropertyName}`");
                  queryParams.queryStr = sb.ToString();
                  queryParams.provenanceBehavior = esriProvenanceBehavior.esriProvenanceInclude;
                }
                    
              }
              catch (Exception ex)
              {
                Trace.WriteLine("Error in query build for GetSelectedProvenanceSourcesWithCount - " + ex.Message);
              }
            });
          }
          break;
        case QueryType.GetProvenanceGroupedByPropertyWithCount_CheckForNull:
          {
            await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(async () =>
            {
              try
              {
                // The reference list must have three items, with the properties argument at index
                // 2. Otherwise nothing is built.
                if (queryRefObj is List<object> parameters && 3 == parameters.Count)
                {
                  var propertiesArg = parameters[2];

                  string type = await DataModelHelper.GetProvenanceTypeNameAsync(DataConnection);

                  StringBuilder sb = new StringBuilder();

                  // For a tuple only the first property is tested. The query returns a single true
                  // row when some provenance node lacks the property, and no row otherwise.
                  if (propertiesArg is string property)
                  {
                    sb.Append($"MATCH (n:`{type}`)").
                          Append($" WHERE n.`{property}` IS NULL RETURN true LIMIT 1");
                  }
                  else if (propertiesArg is System.Runtime.CompilerServices.ITuple tuple && tuple.Length == 2
                           && tuple[0] is string firstProperty && tuple[1] is string)
                  {
                    sb.Append($"MATCH (n:`{type}`)").
                          Append($" WHERE n.`{firstProperty}` IS NULL RETURN true LIMIT 1");
                  }
                  queryParams.queryStr = sb.ToString();
                  queryParams.provenanceBehavior = esriProvenanceBehavior.esriProvenanceInclude;
                }
              }
              catch (Exception ex)
              {
                Trace.WriteLine("Error in query build for GetProvenanceGroupedByPropertyWithCount - " + ex.Message);
              }
            });
          }
          break;
        case QueryType.GetProvenanceGroupedByPropertyWithCount:
          {
            await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(async () =>
            {
              try
              {
                if (queryRefObj is List<object> parameters && 3 == parameters.Count)
                {
                  var propertiesArg = parameters[2];

                  string type = await DataModelHelper.GetProvenanceTypeNameAsync(DataConnection);

                  StringBuilder sb = new StringBuilder();

                  // A single name counts its distinct values. A pair counts distinct two-item
                  // lists, so [x,1] and [x,2] count as two.
                  if (propertiesArg is string property)
                  {
                    sb.Append($"MATCH (n:`{type}`)").
                          Append($" RETURN COUNT(DISTINCT n.`{property}`)");
                  }
                  else if (propertiesArg is System.Runtime.CompilerServices.ITuple tuple && tuple.Length == 2
                           && tuple[0] is string firstProperty && tuple[1] is string secondProperty)
                  {
                    sb.Append($"MATCH (n:`{type}`)").
                          Append($" RETURN COUNT(DISTINCT [n.`{firstProperty}`,n.`{secondProperty}`])");
                  }
                  queryParams.queryStr = sb.ToString();
                  queryParams.provenanceBehavior = esriProvenanceBehavior.esriProvenanceInclude;
                }
              }
              catch (Exception ex)
              {
                Trace.WriteLine("Error in query build for GetProvenanceGroupedByPropertyWithCount - " + ex.Message);
              }
            });
          }
          break;
        case QueryType.GetProvenanceNodeCount:
          {
            await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(async () =>
            {
              try
              {
                // The provenance type name is awaited inside the queued task before the count
                // query is built.
                string type = await DataModelHelper.GetProvenanceTypeNameAsync(DataConnection);

                string prop1 = DataModelHelper.GetProvenancePropertyName(DataConnection, ProvenancePropertyNameEnum.Source);
                string prop2 = DataModelHelper.GetProvenancePropertyName(DataConnection, ProvenancePropertyNameEnum.SourceType);
                string resultString = $"MATCH (n:`{type}`) RETURN COUNT(*)";

                queryParams.queryStr = resultString;
                queryParams.provenanceBehavior = esriProvenanceBehavior.esriProvenanceInclude;
              }
              catch (Exception ex)
              {
                Trace.WriteLine("Error in query build for GetProvenanceNodeCount - " + ex.Message);
              }
            });
          }
          break;
        case QueryType.GetAllProvenanceGroupedByProperty:
          {
            await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(async () =>
            {
              try
              {
                // The property list sits at index 1 of a two-item reference list; any other shape
                // leaves the query empty.
                if (queryRefObj is List<object> parameters && 2 == parameters.Count)
                {
                  var propertiesArg = parameters[1];

                  if (propertiesArg is List<string> properties)
                  {
                    string type = await DataModelHelper.GetProvenanceTypeNameAsync(DataConnection);

                    StringBuilder sb = new StringBuilder();
                    // Cypher groups by the non-aggregated columns. With properties a and b, MATCH
                    // (n:`P`) RETURN COUNT(*), n.`a`, n.`b` yields one row per distinct (a, b)
                    // pair with its count.
                    sb.Append($"MATCH (n:`{type}`) RETURN COUNT(*)");
                    for (int i = 0; i < properties.Count; i++)
                    {
                      sb.Append($", n.`{properties[i]}`");                     
                    }
                    
                    queryParams.queryStr = sb.ToString();
                    queryParams.provenanceBehavior = esriProvenanceBehavior.esriProvenanceInclude;
                  }
                }
              }
              catch (Exception ex)
              {
                Trace.WriteLine("Error in query build for GetAllProvenanceGroupedByProperty - " + ex.Message);
              }
            });
          }
          break;
        case QueryType.GetAllProvenanceRecords:
          await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(async () =>
          {
            try
            {
              string type = await DataModelHelper.GetProvenanceTypeNameAsync(DataConnection);
              string prop1 = DataModelHelper.GetProvenancePropertyName(DataConnection, ProvenancePropertyNameEnum.Source);
              string prop2 = DataModelHelper.GetProvenancePropertyName(DataConnection, ProvenancePropertyNameEnum.SourceType);
              StringBuilder sb = new StringBuilder();
              // A space follows RETURN n, so quasiLimit 100 produces RETURN n \nLIMIT 101.
              sb.Append("MATCH (n:`").Append(type).Append("`) RETURN n ").Append(GetQuasiLimitClause(list));

              queryParams.queryStr = sb.ToString();
              queryParams.provenanceBehavior = esriProvenanceBehavior.esriProvenanceInclude;
            }
            catch (Exception ex)
            {
              Trace.WriteLine("Error in query build for GetAllProvenanceRecords - " + ex.Message);
            }
          });
          break;
        // This case awaits the type-name lookup directly, without QueuedTask.Run.
        case QueryType.GetProvenanceFromIds:
          {
            try
            {
              if (queryRefObj is List<object> parameters
                          && 2 == parameters.Count)
              {
                var idsArg = parameters[1];

                if (idsArg is List<object> ids)
                {
                  string type = await DataModelHelper.GetProvenanceTypeNameAsync(DataConnection);
                  // The bind name is derived from the provenance type; a type named P gives the
                  // parameter P_ids.
                  string idsPropertyId = type + "_ids";
                  queryParams.bindParamNames = new string[1] { idsPropertyId };
                  queryParams.bindParams = new object[1];
                  GraphArrayValue gavIds = (GraphArrayValue)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("E83BBCB1-449D-4BAB-8236-DFF7CC2B436E")));
                  foreach (var id in ids) { gavIds.AddValue(id); }
                  queryParams.bindParams[0] = gavIds;

                  StringBuilder sb = new StringBuilder();
                  sb.Append("MATCH (p:`").Append(type).Append("`) WHERE id(p) IN $`").Append(idsPropertyId).Append("` RETURN p");
                  queryParams.queryStr = sb.ToString();
                  queryParams.provenanceBehavior = esriProvenanceBehavior.esriProvenanceInclude;
                }
              }
            }
            catch (Exception ex)
            {
              Trace.WriteLine("Error in query build for GetProvenanceFromIds - " + ex.Message);
            }
          }
          break;
        case QueryType.GetAllProvenanceRelatedToPropertyValue:
          await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(async () =>
          {
            try
            {
              StringBuilder sb = new StringBuilder();

              bool alreadyProcessed = false;
              string provenanceName = string.Empty;
              // The reference list is [type, dictionary, forEntities].
              if (queryRefObj is List<object> theList && 3 == theList.Count)
              {
                if (theList[1] is Dictionary<string, List<QueryResultValue_SelectableObject>> provenanceSourceProperties)
                {
                  // First() throws on an empty dictionary. The catch below traces it, and the
                  // query string stays empty.
                  var firstProvenanceAndValuePairing = provenanceSourceProperties.First();
                  var selectableObjects = firstProvenanceAndValuePairing.Value;
                  var firstProv = selectableObjects.FirstOrDefault() as QueryResultValue_SelectableProvenanceSource;
                  string firstProvenance = firstProv?.Source;
                  string firstProveanceSourceType = firstProv?.SourceTypeValue;

                  bool forEntities = (bool)theList[2];
                  List<string> parameterBindNames = new List<string>();
                  List<IGraphValue> parameterBindObjects = new List<IGraphValue>();
                  provenanceName = await DataModelHelper.GetProvenanceTypeNameAsync(DataConnection);

                  string provenancePropertyName = DataModelHelper.GetProvenancePropertyName(DataConnection, ProvenancePropertyNameEnum.PropertyName);
                  string provenanceSource = DataModelHelper.GetProvenancePropertyName(DataConnection, ProvenancePropertyNameEnum.Source);
                  string provenanceSourceType = DataModelHelper.GetProvenancePropertyName(DataConnection, ProvenancePropertyNameEnum.SourceType);
                  string provenanceInstanceId = DataModelHelper.GetProvenancePropertyName(DataConnection, ProvenancePropertyNameEnum.InstanceId);

                  // Entities are matched as nodes (n), relationships as the edge variable n, so
                  // the RETURN clause works for both.
                  if (forEntities)
                  {
                    sb.Append("MATCH (p:`" + provenanceName + "`), (n) ");
                  }
                  else
                  {
                    sb.Append("MATCH (p:`" + provenanceName + "`), ()-[n]->() ");
                  }
                  sb.Append(" WHERE ");
                  
                  if (firstProv is QueryResultValue_SelectableProvenanceSource selectedProvenance)
                  {                
                    // If firstProv is null or has no grouping properties, nothing follows the
                    // WHERE keyword.
                    if (selectedProvenance.PropertiesUsedForGrouping?.Any() == true)
                    {
                       
                      bool firstLoop = true;
                      int paramCnt = 0;
                      foreach (var groupingProperty in selectedProvenance.PropertiesUsedForGrouping)
                      {
                        if (firstLoop)
                        {
                          firstLoop = false;
                        }
                        else
                        {
                          sb.Append(" AND ");
                        }

                        // Null grouping values become IS NULL tests, because an IN test with null
                        // never passes. Other values are bound as one-item arrays named after the
                        // property, for example kind_ids.
                        if (Utilities.IsValueNull(groupingProperty.Value))
                        {
                          sb.Append(" p.`" + groupingProperty.PropertyName + "` IS NULL ");
                        }
                        else
                        {
                          GraphArrayValue gavProp = (GraphArrayValue)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("E83BBCB1-449D-4BAB-8236-DFF7CC2B436E")));
                          parameterBindObjects.Add(gavProp);
                          var bindCypherParameterName = groupingProperty.PropertyName + "_ids";
                          parameterBindNames.Add(bindCypherParameterName);
                          AddValueToBindParameter(gavProp, groupingProperty.Value, groupingProperty.FieldType);
                          paramCnt++;
                          sb.Append(" p.`" + groupingProperty.PropertyName + "` IN $`" + bindCypherParameterName + "`");
                        }
                      }
                      // The instance-ID equality ties each provenance record to the element it
                      // describes. n[p.`name`] reads from n the property whose name is stored on
                      // the provenance node. Example: grouping on src = x and kind null gives
                      // p.`src` IN $`src_ids` AND p.`kind` IS NULL AND p.`<instanceId>` = id(n)
                      // RETURN p,n,n[...].
                      sb.Append(" AND p.`" + provenanceInstanceId + "` = id(n) RETURN p,n,n[p.`" + provenancePropertyName + "` ]" + GetQuasiLimitClause(list));
                    }
                  }
                  queryParams.queryStr = sb.ToString();
                  queryParams.provenanceBehavior = esriProvenanceBehavior.esriProvenanceInclude;
                  // Bind parameters are set only when at least one grouping value was non-null; an
                  // all-null filter sends none.
                  if (parameterBindNames != null && 0 < parameterBindNames.Count && parameterBindObjects != null && 0 < parameterBindObjects.Count && (parameterBindNames.Count == parameterBindObjects.Count))
                  {
                    queryParams.bindParamNames = parameterBindNames.ToArray();
                    queryParams.bindParams = parameterBindObjects.Cast<Object>().ToArray();
                  }
                }
              }
            }
            catch (Exception ex)
            {
              Trace.WriteLine("Error in query build for GetAllProvenanceRelatedToPropertyValue - " + ex.Message);
            }
          });
          break;
        case QueryType.GetEntityCount:
          {
            HashSet<string> types = null;

            // Types come from index 2 of the reference list or, failing that, from list[0], which
            // GetEntityCount fills with the same set.
            if (queryRefObj is List<object> foo && foo.Count == 3 && foo[2] is HashSet<string> bar)
            {
              types = bar;
            }
            else if (list != null && !Utilities.IsEmpty(list) && list[0] is HashSet<string> hset)
            {
              types = hset;
            }

            if (types != null)
            {
              int ii = 0;
              foreach (var typeName in types)
              {
                if (ii != 0)
                {
                  queryParams.queryStr += " UNION ALL ";
                }
                // Types City and Road give MATCH (n:`City`) RETURN labels(n), count(*) UNION ALL
                // MATCH (n:`Road`) RETURN labels(n), count(*). An empty set leaves the string
                // empty, and dispatch reports the empty-query error.
                queryParams.queryStr += "MATCH (n:`" + typeName + "`) RETURN labels(n), count(*)";

                ii++;
              }
            }
            else
            {
              // Without a type set there is nothing to count. The ID is removed and false is
              // returned, and the callback is not invoked.
              var qref = (queryRefObj as List<object>)?[0];
              Trace.WriteLine($"Error in SendQuery - GetEntityCount - {qref}");
              PopQuery(queryParams.queryID);
              return false;
            }
          }
          break;
        case QueryType.GetRelationshipCount:
          {
            List<object> parameters;

            if ((parameters = queryRefObj as List<object>)
                     != null
                     && parameters.Count == 3)
            {
              if (parameters[2] is HashSet<string> types)
              {
                // This break is not inside a loop, so it leaves the switch. An empty set is
                // therefore sent on as an empty query and reported through the callback.
                if (!types.Any()) { break; }

                int count = 0;
                StringBuilder sb = new StringBuilder();
                // One pattern with type alternation: types A and B give MATCH ()-[r:`A`|`B`]->()
                // RETURN type(r), count(*), one row per type.
                sb.Append("MATCH ()-[r:");
                foreach (var type in types)
                {
                  if (count != 0)
                  {
                    sb.Append("|");
                  }
                  sb.Append($"`{type}`");

                  count++;
                }
                sb.Append("]->() RETURN type(r), count(*)");

                queryParams.queryStr = sb.ToString();
                break;
              }
            }

            // Reached when the reference object is not a three-item list holding a set. The ID is
            // removed and false is returned without a callback.
            var qref = (queryRefObj as List<object>)?[0];
            Trace.WriteLine($"Error in SendQuery - GetEntityCount - {qref}");
            PopQuery(queryParams.queryID);
            return false;
          }
        case QueryType.GetDocumentProperty:
          {
            await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
            {
              try
              {
                // Index 0 is the document dictionary and index 1 the property selector. A null
                // dictionary makes the builder throw, and the catch leaves the query empty.
                var objs = (queryRefObj as List<object>)[0];
                var property = (DocumentPropertyQueryTypes)((queryRefObj as List<object>)[1]);
                var matchProp = DataModelHelper.GetDocumentPropertyName(DataConnection, DocumentPropertyEnum.Url);
                var contentType = DataModelHelper.GetDocumentPropertyName(DataConnection, DocumentPropertyEnum.FileExtension);
                if (property == DocumentPropertyQueryTypes.Text_Url_FileExtension)
                {
                  string textProp = DataModelHelper.GetDocumentPropertyName(DataConnection, DocumentPropertyEnum.Text);
                  // Text, URL and file extension are returned only for Text_Url_FileExtension; any
                  // other selector returns URL and extension only.
                  BindParameterQueryBuilder(ref queryParams, objs as Dictionary<string, List<QueryResultValue_NamedObject>>, "MATCH (n:", ") WHERE id(n) IN $", $" RETURN n.`{textProp}`, n.`{matchProp}`, n.`{contentType}`");
                }
                else
                {
                  BindParameterQueryBuilder(ref queryParams, objs as Dictionary<string, List<QueryResultValue_NamedObject>>, "MATCH (n:", ") WHERE id(n) IN $", $" RETURN n.`{matchProp}`, n.`{contentType}`");
                }
              }
              catch (Exception ex)
              {
                Trace.WriteLine("Error creating query - " + ex.Message);
              }
            });
          }
          break;
        case QueryType.GetEntityInstancesProperties:
          await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
          {
            try
            {
              // The selected instances sit at index 1 of a two-item reference list; any other
              // shape leaves the query empty.
              if (queryRefObj is List<object> parameters
                       && 2 == parameters.Count)
              {
                var selectedItemsArg = parameters[1];
                var selectedItems = selectedItemsArg as Dictionary<string, List<QueryResultValue_NamedObject>>;
                if (selectedItems != null)
                {
                  BindParameterQueryBuilder(ref queryParams, selectedItems, "MATCH (n:", ") WHERE id(n) IN $", " RETURN n");
                }
              }
            }
            catch (Exception e)
            {
              Trace.WriteLine("Error creating query - " + e.Message);
            }
          });
          break;
        case QueryType.SelectEntityOrRelationshipFromDocumentRef:
          await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
          {
            try
            {
              if (queryRefObj is List<object> parameters
                       && parameters.Count > 2 )
              {
              // Index 1 holds the per-type tuples and index 2 the entity/relationship flag.
              var selectedItemsArg = parameters[1];
              var selectedItems = selectedItemsArg as Dictionary<string, List<(object Id, string PropertyName, QueryResultValue_NamedObject ProvenanceInstance)>>;
              if (selectedItems != null)
              {
                var itemArg = parameters[2];
                if (itemArg is bool boolItem)
                {
                List<string> types = new List<string>();
                List<List<Object>> ids = new List<List<Object>>();
                // The data model's type list for the chosen kind filters the dictionary keys. Only
                // the Id of each tuple is kept, in the same order as types.
                var dataModTypes = boolItem ? DataModelHelper.GetDataModelEntityTypeNames(DataConnection) : DataModelHelper.GetDataModelRelationshipTypeNames(DataConnection);

                foreach (KeyValuePair<string, List<(Object Id, string PropertyName, QueryResultValue_NamedObject ProvenanceInstance)>> kv in selectedItems)
                {
                  if (dataModTypes.Contains(kv.Key))
                  {
                    types.Add(kv.Key);
                    ids.Add(new List<Object>(kv.Value.Select(p => p.Id).ToList()));
                  }
                }
                string extraPart = string.Empty;
                string part1;
                string part2;
                if (boolItem)
                {
                part1 = "MATCH (n:";
                part2 = ") WHERE id(n) IN $";
                extraPart = " RETURN n";
                }
                else
                {
                  part1 = "MATCH ()-[r:";
                  part2 = "]->() WHERE id(r) IN $";
                  extraPart = " RETURN r";
                }

                // The arrays are sized by the kept types, so names, values and UNION ALL branches
                // line up by index i.
                queryParams.bindParamNames = new string[types.Count];
                queryParams.bindParams = new object[types.Count];
                for (int i = 0; i < types.Count; i++)
                {
                  if (i != 0)
                  {
                    queryParams.queryStr += " UNION ALL ";
                  }
                  // For relationship type R this yields MATCH ()-[r:`R`]->() WHERE id(r) IN
                  // $`R_ids` RETURN r, with R_ids bound to that type's IDs.
                  queryParams.queryStr += $"{part1}`{types[i]}`{part2}`{types[i]}_ids`{extraPart}";
                  queryParams.bindParamNames[i] = types[i] + "_ids";
                  GraphArrayValue gav = (GraphArrayValue)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("E83BBCB1-449D-4BAB-8236-DFF7CC2B436E")));
                  for (int j = 0; j < ids[i].Count; j++)
                  {
                    gav.AddValue(ids[i][j]);
                  }
                  queryParams.bindParams[i] = gav;
                    }
                  }
                }
              }
            }
            catch (Exception e)
            {
              Trace.WriteLine("Error creating query - " + e.Message);
            }
          });
          break;
        case QueryType.GetEntityInstancesPropertiesAndSelectProvenance:
        case QueryType.GetRelationshipInstancesPropertiesAndSelectProvenance:
          await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
          {
            try
            {
              bool forEntity = false;
              // Both QueryTypes share this builder. The bool at index 2 of the reference list, not
              // the QueryType, chooses entity or relationship matching.
              if ((queryRefObj is List<object> parameters) && parameters.Count > 2)
              {
                var inputData = parameters[1] as Dictionary<string, List<Tuple<QueryResultValue_NamedObject, QueryResultValue_NamedObject>>>;
                if ((parameters[2] is bool value) && inputData != null)
                {
                  forEntity = value;
                  var selectedItems = new Dictionary<string, List<QueryResultValue_NamedObject>>();
                  foreach (var typeValuePair in inputData.Keys)
                  {
                    // Rebuilds a plain type-to-instances dictionary from the first item of each
                    // tuple, in the shape BindParameterQueryBuilder expects.
                    selectedItems[typeValuePair] = new List<QueryResultValue_NamedObject>();
                    foreach (var instance in inputData[typeValuePair])
                    {
                      selectedItems[typeValuePair].Add(instance.Item1);
                    }

                  }
                  if (forEntity)
                  {
                    BindParameterQueryBuilder(ref queryParams, selectedItems, "MATCH (n:", ") WHERE id(n) IN $", " RETURN n");
                  }
                  else
                  {
                    BindParameterQueryBuilder(ref queryParams, selectedItems, "MATCH ()-[r:", "]->() WHERE id(r) IN $", " RETURN r");
                  }
                }
              }
            }
            catch (Exception ex)
            {
              Trace.WriteLine($" #### Query build Exception {queryType} {queryParams.queryID} - {ex}");
            }
          });
          break;
        case QueryType.GetProvenanceInstancesProperties:
          await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
          {
            try
            {
              if (queryRefObj is List<object> parameters
                       && 2 == parameters.Count)
              {
                var selectedItem = parameters[1] as Dictionary<string, List<QueryResultValue_NamedObject>>;
                if (selectedItem != null)
                {
                    // Same query shape as GetEntityInstancesProperties, with provenance switched
                    // to include so provenance nodes can match.
                    BindParameterQueryBuilder(ref queryParams, selectedItem, "MATCH (n:", ") WHERE id(n) IN $", " RETURN n" );
                    queryParams.provenanceBehavior = esriProvenanceBehavior.esriProvenanceInclude;
                }
              }
            }
            catch (Exception e)
            {
              Trace.WriteLine("Error creating query in GetProvenanceInstancesProperties - " + e.Message);
            }
          });
          break;
        case QueryType.GetPropertyValuesForInstanceIDs:
          await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
          {
            try
            {
              if (queryRefObj is List<object> parameters
                        && 3 == parameters.Count)
              {
                var item = parameters[1] as List<GetInstancePropertyValueDataHolder>;

                if (item != null && parameters[2] is bool value)
                {
                  bool forEntity = value;

                  int numberOfProperties = -1;
                  foreach (GetInstancePropertyValueDataHolder selected in item)
                  {
                    // Finds the largest property count across holders. Every UNION ALL branch must
                    // return the same columns, so shorter branches are padded with null columns up
                    // to this count.
                    numberOfProperties = Math.Max(numberOfProperties, selected.Properties.Count);
                  }

                  // Create the Bind Params for query
                  int qty = item.Count;
                  queryParams.bindParamNames = new string[qty];
                  queryParams.bindParams = new object[qty];

                  StringBuilder sb = new StringBuilder();
                  int counter = 0;
                  foreach (GetInstancePropertyValueDataHolder instance in item)
                  {
                    if (counter != 0)
                    {
                      sb.Append(" UNION ALL ");
                    }
                    if (forEntity)
                      sb.Append("MATCH (n:");
                    else
                      sb.Append("MATCH ()-[r:");

                    sb.Append($"`{instance.TypeName}`");

                    if (forEntity)
                      sb.Append(") WHERE id(n) IN $");
                    else
                      sb.Append("]->() WHERE id(r) IN $");
                    string id_var_name = forEntity ? "id(n)" : "id(r)";
                    // Types A (props p, q) and B (prop r) give two columns each: B's branch ends
                    // RETURN "B" AS TYPE, id(n) AS ID, n.`r` AS PROP0, null AS PROP1.
                    sb.Append($"`{instance.TypeName}_ids` RETURN \"{instance.TypeName}\" AS TYPE, {id_var_name} AS ID,");
                    for (int i = 0; i < numberOfProperties; ++i)
                    {
                      if (0 != i)
                      {
                        sb.Append(",");
                      }
                      if (i < instance.Properties.Count)
                      {
                        if (forEntity)
                          sb.Append(" n.");
                        else
                          sb.Append(" r.");

                        sb.Append($"`{instance.Properties.ElementAt(i)}` AS PROP{i}");
                      }
                      else
                      {
                        sb.Append($" null AS PROP{i}");
                      }
                    }

                    // One bind array per holder, named TypeName_ids, at the same index as its
                    // UNION ALL branch.
                    queryParams.bindParamNames[counter] = instance.TypeName + "_ids";
                    GraphArrayValue gavItem = (GraphArrayValue)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("E83BBCB1-449D-4BAB-8236-DFF7CC2B436E")));
                    foreach (var id in instance.Ids)
                    {
                      gavItem.AddValue(id);
                    }
                    queryParams.bindParams[counter] = gavItem;

                    counter++;
                  }
                  queryParams.queryStr = sb.ToString();
                }
              }
            }
            catch (Exception e)
            {
              Trace.WriteLine("Error creating query in GetPropertyValuesForInstanceIDs - " + e.Message);
            }
          });
          break;
        case QueryType.GetRelationshipInstancesProperties:
          await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
          {
            try
            {
              if (queryRefObj is List<object> parameters
                       && 2 == parameters.Count)
              {
                var selectedItemsArg = parameters[1];
                var selectedItems = selectedItemsArg as Dictionary<string, List<QueryResultValue_NamedObject>>;
                if (selectedItems != null)
                {
                  BindParameterQueryBuilder(ref queryParams, selectedItems, "MATCH ()-[r:", "]->() WHERE id(r) IN $", " RETURN r");
                }
              }
            }
            catch (Exception e)
            {
              Trace.WriteLine("Error creating query - " + e.Message);
            }
          });
          break;
        case QueryType.GetRelationshipsOfEntity:
          await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
          {
            try
            {
              // The reference list must exist with the selection at index 1. A missing list
              // throws, is traced, and leaves the query empty.
              var selectedItem = (queryRefObj as List<object>)[1];
              var selectedItemsDictionary = selectedItem as Dictionary<string, List<QueryResultValue_NamedObject>>;

              // The undirected pattern (n)-[r]-(t) returns relationships in both directions.
              // Example for type A: MATCH (n:`A`) WHERE id(n) IN $`A_ids` MATCH (n)-[r]-(t) RETURN
              // n, r, t, followed by the sort clause and the limit.
              BindParameterQueryBuilder(ref queryParams, selectedItemsDictionary, "MATCH (n:", ") WHERE id(n) IN $", " MATCH (n)-[r]-(t) RETURN n, r, t " + GetOrderByClauseForRelationshipDetailsTab("r", "t", list) + GetQuasiLimitClause(list));
            }
            catch (Exception e)
            {
              Trace.WriteLine("Error creating query - " + e.Message);
            }
          });
          break;
        case QueryType.GetRelationshipsCountofEntities:
          await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
          {
            try
            {
              var selectedItem = (queryRefObj as List<object>)[1];
              var selectedItemsDictionary = selectedItem as Dictionary<string, List<QueryResultValue_NamedObject>>;

              // list is empty for this request, so GetQuasiLimitClause returns an empty string and
              // the count is not capped.
              BindParameterQueryBuilder(ref queryParams, selectedItemsDictionary, "MATCH (n:", ") WHERE id(n) IN $", " MATCH (n)-[r]-(t) RETURN count(*)" + GetQuasiLimitClause(list));
            }
            catch (Exception e)
            {
              Trace.WriteLine("Error creating query - " + e.Message);
            }
          });
          break;
        case QueryType.GetDocumentsCountofEntity:
          await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
          {
            try
            {
              string docType = DataModelHelper.GetDocumentTypeName(DataConnection);
              string hasDocType = DataModelHelper.GetHasDocumentTypeName(DataConnection);

              var selectedItem = (queryRefObj as List<object>)[1];
              var selectedItemsDictionary = selectedItem as Dictionary<string, List<QueryResultValue_NamedObject>>;
              // The relationship and document types come from the data model, so the count covers
              // only links of the has-document type to document nodes.
              BindParameterQueryBuilder(ref queryParams, selectedItemsDictionary, "MATCH (n:", ") WHERE id(n) IN $", $" MATCH (n)-[r:`{hasDocType}`]->(t:`{docType}`) RETURN count(*) " + GetQuasiLimitClause(list));
            }
            catch (Exception e)
            {
              Trace.WriteLine("Error creating query - GetDocumentsCountofEntity - " + e.Message);
            }
          });
          break;
        case QueryType.GetDocumentsofEntity:
          await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
          {
            try
            {
              string docType = DataModelHelper.GetDocumentTypeName(DataConnection);
              string hasDocType = DataModelHelper.GetHasDocumentTypeName(DataConnection);

              var selectedItem = (queryRefObj as List<object>)[1];
              var selectedItemsDictionary = selectedItem as Dictionary<string, List<QueryResultValue_NamedObject>>;
              // GetOrderByClauseForDocumentDetailsTab sorts on t's name or contentType when a
              // DocumentSortInformation is in list.
              BindParameterQueryBuilder(ref queryParams, selectedItemsDictionary, "MATCH (n:", ") WHERE id(n) IN $", $" MATCH (n)-[r:`{hasDocType}`]->(t:`{docType}`) RETURN n, r, t " + GetOrderByClauseForDocumentDetailsTab("r", "t", list) + GetQuasiLimitClause(list));
            }
            catch (Exception e)
            {
              Trace.WriteLine("Error creating query - " + e.Message);
            }
          });
          break;
        case QueryType.GetEntitiesOfRelationship:
          await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
          {
            try
            {
              var selectedItem = queryRefObj;
              var selectedItemsDictionary = selectedItem as Dictionary<string, List<QueryResultValue_NamedObject>>;
              // The reference object is the dictionary itself. Each relationship type is matched
              // with its endpoints, and the relationship, both ends and IDs are bound per type.
              BindParameterQueryBuilder(ref queryParams, selectedItemsDictionary, "MATCH (n)-[r:", "]->(t) WHERE id(r) IN $", " RETURN n,r,t");
            }
            catch (Exception e)
            {
              Trace.WriteLine("Error creating query - " + e.Message);
            }
          });
          break;
        case QueryType.GetDocumentEntities:
          await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
          {
            try
            {
              string docType = DataModelHelper.GetDocumentTypeName(DataConnection);

              StringBuilder sb = new StringBuilder();
              List<string> bindNames = new List<string>();
              List<IGraphValue> bindParams = new List<IGraphValue>();
              if (queryRefObj is List<object> args && args.Count > 1 && args[1] is List<object> selectedItem)
              {
                // All IDs are placed under the document type, so one entity MATCH with one bind
                // array is built.
                var dict = new Dictionary<string, List<object>>() { { docType, new List<object>(selectedItem) } } ;
                AppendQueryUsingTypeAndIDs(sb, dict, true, "x", " RETURN x" + GetQuasiLimitClause(list), bindNames, bindParams);

                queryParams.bindParamNames = bindNames.ToArray();
                queryParams.bindParams = bindParams.Cast<Object>().ToArray();
                queryParams.queryStr = sb.ToString();
              }
            }
            catch (Exception e)
            {
              Trace.WriteLine("Error creating query - " + e.Message);
            }
          });
          break;
        case QueryType.GetAllNewlyAddedEntities:
          await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
          {
            try
            {
              StringBuilder sb = new StringBuilder();
              List<string> bindNames = new List<string>();
              List<IGraphValue> bindParams = new List<IGraphValue>();
              // A direct cast: a reference object of any other type throws, is traced, and leaves
              // the query empty.
              var selecteItem = (IReadOnlyDictionary<string, List<object>>)queryRefObj;

              AppendQueryUsingTypeAndIDs(sb, selecteItem, true, "x", " RETURN x" + GetQuasiLimitClause(list), bindNames, bindParams);
              queryParams.bindParamNames = bindNames.ToArray();
              queryParams.bindParams = bindParams.Cast<Object>().ToArray();
              queryParams.queryStr = sb.ToString();
            }
            catch (Exception e)
            {
              Trace.WriteLine("Error creating query - " + e.Message);
            }
          });
          break;
        case QueryType.SearchEntities:
          try
          {
            var args = queryRefObj as List<object>;
            string typeNameEnt = args[1] as string;
            string searchStr = args[2] as string;
            // The display property is awaited first because both the filter and the ORDER BY need
            // it.
            string displayPropertyNameEnt = await DataModelHelper.GetEntityDisplayPropertyAsync(DataConnection, typeNameEnt);
            if (!string.IsNullOrWhiteSpace(typeNameEnt) && !string.IsNullOrWhiteSpace(searchStr) && !string.IsNullOrWhiteSpace(displayPropertyNameEnt))
            {
              queryParams.bindParamNames = new string[1];
              queryParams.bindParams = new object[1];
              queryParams.bindParamNames[0] = "searchText";
              // The search text is bound as a primitive value created from its CLSID and
              // upper-cased. toupper on the property then makes STARTS WITH case-insensitive: ro
              // matches Road and road.
              GraphPrimitiveValue gvSearchText = (GraphPrimitiveValue)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("30C38A7F-9F57-4B36-BCDB-3F876BDB958F")));
              gvSearchText.Value = searchStr.ToUpperInvariant();
              queryParams.bindParams[0] = gvSearchText;

              queryParams.queryStr = $"MATCH (n:`{typeNameEnt}`) WHERE toupper(n.`{displayPropertyNameEnt}`) STARTS WITH $searchText RETURN n ORDER BY n.`{displayPropertyNameEnt}`";
            }
          }
          catch (Exception ex)
          {
            Trace.WriteLine("SearchEntities " + ex.Message);
          }
          break;
        case QueryType.SearchEntityWithGUID:
          try
          {
            var args = queryRefObj as List<object>;
            string typeNameEnt = args[1] as string;
            // Surrounding spaces are trimmed, then missing braces are added, and the text is
            // upper-cased only when a brace is added. Input abc becomes {ABC}, fails
            // Guid.TryParse, and leaves the query empty.
            string guidStr = (args[2] as string).Trim();
            if (!guidStr.StartsWith("{"))
            {
              guidStr = $"{{{guidStr.ToUpperInvariant()}";
            }
            if (!guidStr.EndsWith("}"))
            {
              guidStr = $"{guidStr.ToUpperInvariant()}}}";
            }
            if (Guid.TryParse(guidStr, out _))
            {
              guidStr = "'" + guidStr + "'";
              // A parsed value is quoted as a string literal and compared with id(n).
              queryParams.queryStr = $"MATCH (n:`{typeNameEnt}`) WHERE id(n) = {guidStr} RETURN n";
            }
          }
          catch (Exception ex)
          {
            Trace.WriteLine("SearchEntityWithGUID " + ex.Message);
          }
          break;
        case QueryType.GetAllNewlyAddedEntitiesRelationshipPage:
          await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
          {
            try
            {
              StringBuilder sb = new StringBuilder();
              List<string> bindNames = new List<string>();
              List<IGraphValue> bindParams = new List<IGraphValue>();
              // Index 1 of the reference list is the type-to-ID dictionary; entity matching is
              // used and no limit is added.
              var selecteItem = (Dictionary<string, List<object>>)((List<object>)queryRefObj)[1];

              AppendQueryUsingTypeAndIDs(sb, selecteItem, true, "x", "RETURN x", bindNames, bindParams);
              queryParams.bindParamNames = bindNames.ToArray();
              queryParams.bindParams = bindParams.Cast<Object>().ToArray();
              queryParams.queryStr = sb.ToString();
            }
            catch (Exception e)
            {
              Trace.WriteLine("Error creating query - " + e.Message);
            }
          });
          break;
        case QueryType.GetNewlyAddedRelationship:
          await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
          {
            try
            {
              StringBuilder sb = new StringBuilder();
              List<string> bindNames = new List<string>();
              List<IGraphValue> bindParams = new List<IGraphValue>();
              var selecteItem = (Dictionary<string, List<object>>)((List<object>)queryRefObj)[1];

              // Relationship matching; with no IDs in any list, all types may collapse into one
              // alternation pattern.
              AppendQueryUsingTypeAndIDs(sb, selecteItem, false, "x", "RETURN x" + GetQuasiLimitClause(list), bindNames, bindParams);
              queryParams.bindParamNames = bindNames.ToArray();
              queryParams.bindParams = bindParams.Cast<Object>().ToArray();
              queryParams.queryStr = sb.ToString();
            }
            catch (Exception e)
            {
              Trace.WriteLine("Error creating query - " + e.Message);
            }
          });
          break;
        case QueryType.RefreshList:
          {
            try
            {
              var enttRelationship = queryRefObj as List<object>;
              // This break leaves the switch, so a malformed reference list is sent as an empty
              // query and reported through the callback.
              if (enttRelationship?.Count != 3) { break; }

              StringBuilder sb = new StringBuilder();
              List<string> bindNames = new List<string>();
              List<IGraphValue> bindParams = new List<IGraphValue>();

              string provenanceName = DataModelHelper.GetProvenanceTypeName(DataConnection);
              bool hasProvenance = false;

              if (enttRelationship[1] is IReadOnlyDictionary<string, List<object>> entities)
              {
                // Provenance is included only when the provenance type is one of the entity keys.
                // Otherwise provenance is excluded for the whole combined query.
                hasProvenance = (!string.IsNullOrEmpty(provenanceName) && entities.ContainsKey(provenanceName));
                AppendQueryUsingTypeAndIDs(sb, entities, true, "x", "RETURN x" + GetQuasiLimitClause(list), bindNames, bindParams);
              }

              if (enttRelationship[2] is IReadOnlyDictionary<string, List<object>> relationships)
              {
                // The relationship side is built in its own builder so its first branch carries no
                // UNION ALL. The two sides are joined below only when both produced text.
                StringBuilder sbR = new StringBuilder();
                List<string> bindNamesR = new List<string>();
                List<IGraphValue> bindParamsR = new List<IGraphValue>();

                AppendQueryUsingTypeAndIDs(sbR, relationships, false, "x", "RETURN x" + GetQuasiLimitClause(list), bindNamesR, bindParamsR);

                if (sb.Length != 0 && sbR.Length != 0)
                {
                  sb.Append(" UNION ALL ");
                }
                if (sbR.Length != 0)
                {
                  sb.Append(sbR);
                  bindNames.AddRange(bindNamesR);
                  bindParams.AddRange(bindParamsR);
                }
              }

              queryParams.provenanceBehavior = hasProvenance ? esriProvenanceBehavior.esriProvenanceInclude : esriProvenanceBehavior.esriProvenanceExclude;
              queryParams.bindParamNames = bindNames.ToArray();
              queryParams.bindParams = bindParams.Cast<Object>().ToArray();
              queryParams.queryStr = sb.ToString();
            }
            catch (Exception e)
            {
              Trace.WriteLine($" #### Query build Exception {queryType} {queryParams.queryID} - {e}");
            }
          }
          break;
        case QueryType.GetEntitiesByNumericProperties:
          {
            try
            {
              double parsedNumber;
              // list must be [search text, type names], and the text must parse as a double. The
              // break statements leave the switch, so an invalid number is sent as an empty query.
              if (list != null && 2 == list.Length)
              {
                if (list[0] is string searchStr && double.TryParse(searchStr, out parsedNumber))
                {
                  // Proceed
                }
                else
                {
                  break;
                }
              }
              else
              {
                break;
              }

              string[] typeNames = list[1] as string[];
              // Only these field types are compared with the number; string, date and geometry
              // properties are skipped.
              HashSet<esriFieldType> numericPropTypes = new HashSet<esriFieldType>
              {
                esriFieldType.esriFieldTypeSmallInteger,
                esriFieldType.esriFieldTypeInteger,
                esriFieldType.esriFieldTypeSingle,
                esriFieldType.esriFieldTypeDouble,
                esriFieldType.esriFieldTypeOID,
                esriFieldType.esriFieldTypeBigInteger
              };
              Dictionary<string, List<string>> typedPropNames = new Dictionary<string, List<string>>();

              await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
              {
                // With no named types every data-model entity type is scanned, and types without
                // numeric properties are left out of the dictionary.
                if (typeNames == null)
                {
                  typeNames = DataModelHelper.GetDataModelEntityTypeNames(DataConnection);
                }

                if (typeNames != null)
                {
                  foreach (var typeName in typeNames)
                  {
                    var typeProps = DataModelHelper.GetEntityType(typeName, DataConnection)?.Properties;
                    if (typeProps != null)
                    {
                      var ctProps = typeProps.PropertyCount;
                      for (int j = 0; j < ctProps; j++)
                      {
                        IGraphProperty prop = typeProps[j];
                        if (numericPropTypes.Contains(prop.Type))
                        {
                          if (typedPropNames.TryGetValue(typeName, out var value))
                          {
                            value.Add(prop.Name);
                          }
                          else
                          {
                            typedPropNames.Add(typeName, new List<string>() { prop.Name });
                          }
                        }
                      }
                    }
                  }
                }
              });

              var sb = new StringBuilder();
              if (!Utilities.IsEmpty(typedPropNames))
              {
                foreach (var typePropPair in typedPropNames)
                {
                  if (0 < sb.Length)
                  {
                    sb.Append("\nUNION ALL");
                  }
                  sb.Append("\nMATCH (x:`").Append(typePropPair.Key).Append("`)");
                  sb.Append("\nWHERE ");

                  bool firstTime = true;
                  foreach (var propName in typePropPair.Value)
                  {
                    if (firstTime)
                    {
                      firstTime = false;
                    }
                    else
                    {
                      sb.Append(" OR ");
                    }
                    // The original text is appended, not the parsed double. For 42 and a type with
                    // age and rank the branch reads MATCH (x:`T`) WHERE (x.`age` = 42) OR
                    // (x.`rank` = 42) RETURN x, with newlines between the clauses.
                    sb.Append("(x.`").Append(propName).Append("` = ").Append(list[0]).Append(")");
                  }

                  sb.Append("\nRETURN x");
                }
              }

              if (0 < sb.Length)
              {
                queryParams.queryStr = sb.ToString();
                queryParams.bindParamNames = null;
                queryParams.bindParams = null;
              }
              else
              {
                // No numeric property anywhere means no query. The callback gets
                // OnQueryDone(false) without an error, and SendQuery returns false.
                return SendQueryDoneAndReturnFalse(queryParams);
              }
            }
            catch { }
          }
          break;
        case QueryType.GetRelationshipsByNumericProperties:
          {
            try
            {
              double parsedNumber;
              if (list != null && 2 == list.Length)
              {
                if (list[0] is string searchStr && double.TryParse(searchStr, out parsedNumber))
                {
                  // Proceed
                }
                else
                {
                  break;
                }
              }
              else
              {
                break;
              }

              string[] typeNames = list[1] as string[];
              HashSet<esriFieldType> numericPropTypes = new HashSet<esriFieldType>
              {
                esriFieldType.esriFieldTypeSmallInteger,
                esriFieldType.esriFieldTypeInteger,
                esriFieldType.esriFieldTypeSingle,
                esriFieldType.esriFieldTypeDouble,
                esriFieldType.esriFieldTypeOID,
                esriFieldType.esriFieldTypeBigInteger
              };
              Dictionary<string, List<string>> typedPropNames = new Dictionary<string, List<string>>();

              await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
              {
                if (typeNames == null)
                {
                  // Relationship counterpart: unnamed types default to every relationship type,
                  // and each branch matches ()-[x:`T`]->().
                  typeNames = DataModelHelper.GetDataModelRelationshipTypeNames(DataConnection);
                }

                if (typeNames != null)
                {
                  foreach (var typeName in typeNames)
                  {
                    var typeProps = DataModelHelper.GetRelationshipType(typeName, DataConnection)?.Properties;
                    if (typeProps != null)
                    {
                      var ctProps = typeProps.PropertyCount;
                      for (int j = 0; j < ctProps; j++)
                      {
                        IGraphProperty prop = typeProps[j];
                        if (numericPropTypes.Contains(prop.Type))
                        {
                          if (typedPropNames.TryGetValue(typeName, out var value))
                          {
                            value.Add(prop.Name);
                          }
                          else
                          {
                            typedPropNames.Add(typeName, new List<string>() { prop.Name });
                          }
                        }
                      }
                    }
                  }
                }
              });

              var sb = new StringBuilder();
              if (!Utilities.IsEmpty(typedPropNames))
              {
                foreach (var typePropPair in typedPropNames)
                {
                  if (0 < sb.Length)
                  {
                    sb.Append("\nUNION ALL");
                  }
                  sb.Append("\nMATCH ()-[x:`").Append(typePropPair.Key).Append("`]->()");
                  sb.Append("\nWHERE ");

                  bool firstTime = true;
                  foreach (var propName in typePropPair.Value)
                  {
                    if (firstTime)
                    {
                      firstTime = false;
                    }
                    else
                    {
                      sb.Append(" OR ");
                    }
                    sb.Append("(x.`").Append(propName).Append("` = ").Append(list[0]).Append(")");
                  }

                  sb.Append("\nRETURN x");
                }
              }

              if (0 < sb.Length)
              {
                queryParams.queryStr = sb.ToString();
                queryParams.bindParamNames = null;
                queryParams.bindParams = null;
              }
              else
              {
                return SendQueryDoneAndReturnFalse(queryParams);
              }
            }
            catch { }
          }
          break;
        case QueryType.SearchAllPropertiesByQuery:
          {
            try
            {
              bool includeAllEntityTypes = false;
              bool includeAllRelationshipTypes = false;

              HashSet<string> entityTypeNames = new HashSet<string>();
              HashSet<string> relationshipTypeNames = new HashSet<string>();
              HashSet<string> geomNames = new HashSet<string>();

              esriGraphSearchTarget searchTarget = esriGraphSearchTarget.esriGraphSearchTargetBoth;

              // list is [search text, target, limit, named types]. The target defaults to both,
              // and named types default to none.
              if (2 <= list.Length)
              {
                var targetObj = list[1];

                if (targetObj is esriGraphSearchTarget target)
                {
                  searchTarget = target;
                }
              }

              string[] namedTypes = null;
              if (4 <= list.Length)
              {
                if (list[3] is string[] types)
                {
                  namedTypes = types;
                }
              }

              // Without named types, every type of each kind the target covers is searched.
              includeAllEntityTypes = ((namedTypes == null || 0 == namedTypes.Length)
                       && (esriGraphSearchTarget.esriGraphSearchTargetEntities == searchTarget
                           || esriGraphSearchTarget.esriGraphSearchTargetBoth == searchTarget));
              includeAllRelationshipTypes = ((namedTypes == null || 0 == namedTypes.Length)
                       && (esriGraphSearchTarget.esriGraphSearchTargetRelationships == searchTarget
                           || esriGraphSearchTarget.esriGraphSearchTargetBoth == searchTarget));

              await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
              {
                var entityTypes = DataModelHelper.GetDataModelEntityTypeNames(DataConnection);
                if (entityTypes != null) 
                { 
                  foreach (var typeName in entityTypes)
                  {
                    // Named types are matched against every entity type whatever the target. For
                    // each searched type, its geometry property names are collected for exclusion.
                    if (includeAllEntityTypes || (namedTypes?.Contains(typeName) == true))
                    {
                      entityTypeNames.Add(typeName);
                      var typeProps = DataModelHelper.GetEntityType(typeName, DataConnection)?.Properties;
                      if (typeProps != null)
                      {
                        var ctProps = typeProps.PropertyCount;
                        for (int j = 0; j < ctProps; j++)
                        {
                          IGraphProperty prop = typeProps[j];
                          if (esriFieldType.esriFieldTypeGeometry == prop.Type)
                          {
                            geomNames.Add(prop.Name);
                          }
                        }
                      }
                    }
                  }
                }

                // When every entity type ended up selected, the label filter is dropped. For
                // example, a model with only A and namedTypes {A} searches MATCH (x) without
                // labels.
                if (entityTypes.Length == entityTypeNames.Count)
                {
                  includeAllEntityTypes = true;
                }

                var relationshipTypes = DataModelHelper.GetDataModelRelationshipTypeNames(DataConnection);
                if (relationshipTypes != null) 
                { 
                  foreach (var typeName in relationshipTypes)
                  {
                    if (includeAllRelationshipTypes || (namedTypes?.Contains(typeName) == true))
                    {
                      relationshipTypeNames.Add(typeName);
                    }
                  }
                }

                if (relationshipTypes.Length == relationshipTypeNames.Count)
                {
                  includeAllRelationshipTypes = true;
                }
              });

              // Geometry properties are left out of the text comparison
              var geomExclusion = new StringBuilder();
              if (!Utilities.IsEmpty(geomNames))
              {
                bool firstTime = true;
                foreach (var geomName in geomNames)
                {
                  if (firstTime)
                  {
                    firstTime = false;
                  }
                  else
                  {
                    geomExclusion.Append(" AND ");
                  }
                  // Each geometry property name becomes a (prop <> 'name') test ANDed into the
                  // node filter, so geometry values never take part in the text match.
                  // Relationship properties are not excluded.
                  geomExclusion.Append("(prop <> '").Append(geomName).Append("')");
                }
              }

              string limitClause = string.Empty;
              // A positive limit is written as given, with no extra paging row. The default of 0
              // adds no LIMIT.
              if (3 <= list.Length && list[2] is int searchLimit && 0 < searchLimit)
              {
                limitClause = $" LIMIT {searchLimit} ";
              }

              var sb_nodes = new StringBuilder();
              if (!Utilities.IsEmpty(entityTypeNames))
              {
                sb_nodes.Append("MATCH (x) WHERE ");
                if (!includeAllEntityTypes)
                {
                  sb_nodes.Append('(');
                  bool firstTime = true;
                  foreach (var typeName in entityTypeNames)
                  {
                    if (firstTime)
                    {
                      firstTime = false;
                    }
                    else
                    {
                      sb_nodes.Append(" OR ");
                    }
                    sb_nodes.Append($" (x:`{typeName}`) ");
                  }
                  sb_nodes.Append(") AND ");
                }
                // Entity types A and B, geometry property shape, text road and limit 10 give MATCH
                // (x) WHERE ( (x:`A`) OR (x:`B`) ) AND ANY(prop IN keys(x) WHERE (prop <> 'shape')
                // AND toUpper(toString(x[prop])) CONTAINS toUpper('road')) RETURN x LIMIT 10.
                sb_nodes.Append("ANY(prop IN keys(x) WHERE " + (0 < geomExclusion.Length ? geomExclusion.ToString() + " AND " : "") + " toUpper(toString(x[prop])) CONTAINS toUpper('" + (string)list[0] + "')) RETURN x" + limitClause);
              }

              var sb_relationships = new StringBuilder();
              if (!Utilities.IsEmpty(relationshipTypeNames))
              {
                sb_relationships.Append("MATCH ()-[x");
                // Unless all relationship types are selected, the pattern lists them with |
                // alternation, for example [x:`R1`|`R2`].
                if (!includeAllRelationshipTypes)
                {
                  sb_relationships.Append(':');
                  bool firstTime = true;
                  foreach (var name in relationshipTypeNames)
                  {
                    if (firstTime)
                    {
                      firstTime = false;
                    }
                    else
                    {
                      sb_relationships.Append('|');
                    }
                    sb_relationships.Append('`');
                    sb_relationships.Append(name);
                    sb_relationships.Append('`');
                  }
                }
                sb_relationships.Append("]->() WHERE ANY(prop IN keys(x) WHERE toUpper(toString(x[prop])) CONTAINS toUpper('" + (string)list[0] + "')) RETURN x" + limitClause);
              }

              // The node and relationship parts are joined with UNION ALL when both exist. If
              // neither exists, queryStr stays empty and dispatch reports the empty-query error.
              if (sb_nodes.Length > 0 && sb_relationships.Length > 0)
              {
                queryParams.queryStr = sb_nodes.ToString() + " UNION ALL " + sb_relationships.ToString();
              }
              else
              {
                if (sb_nodes.Length > 0)
                {
                  queryParams.queryStr = sb_nodes.ToString();
                }
                else if (sb_relationships.Length > 0)
                {
                  queryParams.queryStr = sb_relationships.ToString();
                }
              }
              queryParams.bindParamNames = null;
              queryParams.bindParams = null;

            }
            catch (Exception e)
            {
              Trace.WriteLine($" #### Query build Exception {queryType} {queryParams.queryID} - {e}");
            }
          }
          break;
        case QueryType.GetAllRelationshipsOfEntities:
          {
            try
            {
              var paramteres = queryRefObj as List<object>;
              var entitiesTypeOids = paramteres[1] as Dictionary<string, List<object>>;

              // Without entity IDs the break leaves the switch and the empty query is reported
              // through the callback.
              if (entitiesTypeOids == null || Utilities.IsEmpty(entitiesTypeOids))
              {
                break;
              }

              StringBuilder sb = new StringBuilder();
              List<string> bindNames = new List<string>();
              List<IGraphValue> bindParams = new List<IGraphValue>();
              AppendQueryUsingTypeAndIDs(sb, entitiesTypeOids, true, "o", " MATCH (o)-[r]->(d) RETURN r, o, d", bindNames, bindParams);

              List<string> bindNamesD = new List<string>();
              List<IGraphValue> bindParamsD = new List<IGraphValue>();
              // The second pass matches relationships entering the entities. Its name list starts
              // empty, so it produces the same parameter names as the first pass. Both passes take
              // the same IDs, so the first pass's bound values serve both halves of the UNION ALL.
              AppendQueryUsingTypeAndIDs(sb, entitiesTypeOids, true, "d", " MATCH (d)<-[r]-(o) RETURN r, o, d", bindNamesD, bindParamsD);

              queryParams.bindParamNames = bindNames.ToArray();
              queryParams.bindParams = bindParams.Cast<Object>().ToArray();
              queryParams.queryStr = sb.ToString();
            }
            catch (Exception e)
            {
              Trace.WriteLine($" #### Query build Exception {queryType} {queryParams.queryID} - {e}");
            }
          }
          break;
        case QueryType.GetEntitiesOrRelationships:
          {
            try
            {
              var parameters = queryRefObj as List<object>;
              var entitiesTypeOids = parameters[1] as Dictionary<string, List<object>>;
              // The flag is cast before the null check, so a missing or non-bool value throws and
              // is traced.
              var getEntites = (bool)parameters[2];

              if (entitiesTypeOids == null || Utilities.IsEmpty(entitiesTypeOids))
              {
                break;
              }

              StringBuilder sb = new StringBuilder();
              List<string> bindNames = new List<string>();
              List<IGraphValue> bindParams = new List<IGraphValue>();
              // For relationships the origin o and destination d are named in the pattern and
              // returned with x. Entities return x alone.
              AppendQueryUsingTypeAndIDs(sb, entitiesTypeOids, getEntites, "x", getEntites ? " RETURN x" : " RETURN x, o, d", bindNames, bindParams, getEntites ? null : "o", getEntites ? null : "d");

              queryParams.bindParamNames = bindNames.ToArray();
              queryParams.bindParams = bindParams.Cast<Object>().ToArray();
              queryParams.queryStr = sb.ToString();
            }
            catch (Exception e)
            {
              Trace.WriteLine($" #### Query build Exception {queryType} {queryParams.queryID} - {e}");
            }
          }
          break;
        case QueryType.GetEntityOrRelationshipById:
          {
            try
            {
              var parameters = queryRefObj as List<object>;
              var type = parameters[1] as string;
              var id = parameters[2];
              var isEntity = (bool)parameters[3];

              // A null ID leaves the query empty, so the callback gets the empty-query error.
              if (id == null)
              {
                break;
              }

              string idText = EscapeCypherStringLiteral(id.ToString());
              string queryStr = string.Empty;
              if (!string.IsNullOrEmpty(type))
              {
                // Type T and ID a'b give MATCH(n:`T`) WHERE id(n) = 'a\'b' RETURN n. The escaping
                // keeps the quote inside the literal.
                queryStr = $"MATCH(n:`{type}`) WHERE id(n) = '{idText}' RETURN n";
                if(!isEntity)
                {
                  queryStr = $"MATCH() -[n:`{type}`]->() WHERE id(n) = '{idText}' RETURN n";
                }
              }
              else
              {
                queryStr = $"MATCH(n) WHERE id(n) = '{idText}' RETURN n";
                if (!isEntity)
                {
                  queryStr = $"MATCH()-[n]->() WHERE id(n) = '{idText}' RETURN n";
                }
              }

              queryParams.queryStr = queryStr;
              queryParams.bindParamNames = null;
              queryParams.bindParams = null;
            }
            catch (Exception e)
            {
              Trace.WriteLine($" #### Query build Exception {queryType} {queryParams.queryID} - {e}");
            }
          }
          break;
        case QueryType.GetEntitiesOrRelationshipsByIdsAndTypeExpressions:
          {
            try
            {
              var parameters = queryRefObj as List<object>;
              var idsByType = parameters[1] as Dictionary<string, List<object>>;
              var expressionsByType = parameters[2] as Dictionary<string, string>;
              var cypherVariableName = parameters[3] as string;
              var returnEntities = (bool)parameters[4];

              // All three inputs are required. The break leaves the switch with an empty query.
              if (idsByType == null || expressionsByType == null || string.IsNullOrEmpty(cypherVariableName))
              {
                break;
              }

              StringBuilder sb = new StringBuilder();
              List<string> bindNames = new List<string>();
              List<IGraphValue> bindParams = new List<IGraphValue>();

              // The per-type expressions go in as the WHERE dictionary. Relationship queries may
              // then use the single-pattern form when every type has the same expression and no
              // type has IDs.
              AppendQueryUsingTypeAndIDs(sb, idsByType, returnEntities, cypherVariableName, "RETURN n", bindNames, bindParams, null, null, expressionsByType);

              queryParams.queryStr = sb.ToString();
              queryParams.bindParamNames = bindNames.ToArray();
              queryParams.bindParams = bindParams.Cast<Object>().ToArray();
            }
            catch (Exception e)
            {
              Trace.WriteLine($" #### Query build Exception {queryType} {queryParams.queryID} - {e}");
            }
          }
          break;
        case QueryType.QueryForFirstInstance:
          {
            try
            {
              var listParameters = queryRefObj as List<object>;
              if (listParameters != null && 3 == listParameters.Count)
              {
                if (listParameters[1] is string typeName)
                {
                  if (listParameters[2] is bool isEntity)
                  {
                    if (isEntity)
                    {
                      // LIMIT 1 asks only for the first instance of the type, as a node or as a
                      // relationship.
                      queryParams.queryStr = "MATCH (n:`" + typeName + "`) RETURN n LIMIT 1";
                    }
                    else
                    {
                      queryParams.queryStr = "MATCH ()-[n:`" + typeName + "`]->() RETURN n LIMIT 1";
                    }

                    queryParams.bindParamNames = null;
                    queryParams.bindParams = null;
                  }
                }
              }
            }
            catch (Exception e)
            {
              Trace.WriteLine($" #### Query build Exception {queryType} {queryParams.queryID} - {e}");
            }
          }
          break;
        case QueryType.GetEntityOrRelationshipPropertyValuesByType:
          {
            try
            {
              var parameters = queryRefObj as List<object>;
              // Expects [type, typeName, propertyName, limit, isEntity]. The casts throw on other
              // types, and the exception is traced.
              if (parameters != null && 5 <= parameters.Count)
              {
                var typeName = parameters[1] as string;
                var propertyName = parameters[2] as string;
                var limit = (int)parameters[3];
                var isEntity = (bool)parameters[4];

                if (string.IsNullOrEmpty(typeName) || string.IsNullOrEmpty(propertyName))
                {
                  break;
                }

                // DISTINCT with ORDER BY gives sorted unique values, for example LIMIT 20 returns
                // up to 20 different values of the property.
                string queryString = $"MATCH (n:`{typeName}`) RETURN DISTINCT n.`{propertyName}` AS propertyValue ORDER BY propertyValue LIMIT {limit}";

                if (!isEntity)
                {
                  queryString = $"MATCH () -[n:`{typeName}`]->() RETURN DISTINCT n.`{propertyName}` AS propertyValue ORDER BY propertyValue LIMIT {limit}";
                }

                queryParams.queryStr = queryString;
                queryParams.bindParamNames = null;
                queryParams.bindParams = null;
              }
            }
            catch (Exception e)
            {
              Trace.WriteLine($" #### Query build Exception {queryType} {queryParams.queryID} - {e}");
            }
          }
          break;
        case QueryType.GetDocumentReferencedByProvenance:
          // These helpers return the updated parameters, and the result is assigned back so
          // SendQuery dispatches what they built.
          queryParams = await GetDocumentReferencedByProvenance(queryType, queryRefObj, list, queryParams, false);
          break;
        case QueryType.GetDocumentReferencedByProvenanceCount:
          queryParams = await GetDocumentReferencedByProvenance(queryType, queryRefObj, list, queryParams, true);
          break;
        case QueryType.GetSelectedIdProvenance:
          queryParams = await GetSelectedIdProvenance(queryType, queryRefObj, list, queryParams, false);
          break;
        case QueryType.GetSelectedIdProvenanceCount:
          queryParams = await GetSelectedIdProvenance(queryType, queryRefObj, list, queryParams, true);
          break;
        case QueryType.GetActualEndpoints:
          try
          {
            var paramteres = queryRefObj as List<object>;
            if(paramteres != null && 1 == paramteres.Count)
            {
              // Returns each distinct combination of origin labels, relationship type and
              // destination labels present in the data.
              queryParams.queryStr = "MATCH (o)-[r]->(d) RETURN DISTINCT labels(o), type(r), labels(d)";
              queryParams.bindParamNames = null;
              queryParams.bindParams = null;
            }
          }
          catch (Exception e)
          {
            Trace.WriteLine($" #### Query build Exception {queryType} {queryParams.queryID} - {e}");
          }
          break;
        default:
          // Types without a case are not sent, and the registered ID is left in _queryMap.
          return false;
      }
      // Dispatch runs on the queued task without being awaited, so SendQuery returns before the
      // service receives the query.
      _ = ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
      {
        try
        {
          if (!string.IsNullOrEmpty(queryParams.queryStr))
          {
            // The parameters are passed by ref to the service call.
            KnowledgeGraphModule.KnowledgeGraphQueryService.SendQuery(ref queryParams);
          }
          else
          {
            System.Diagnostics.Trace.WriteLine($" #### Empty Query {queryType} {queryParams.queryID} - {queryParams.queryStr}");

            // An empty query string is reported as error code -1 followed by OnQueryDone(false),
            // so a listener sees a finished, failed query.
            if (queryParams.callback != null)
            {
              queryParams.callback.OnQueryError(queryParams.queryID, -1, Properties.Resources.EmptyQueryError);
              queryParams.callback.OnQueryDone(queryParams.queryID, false);
            }
          }
        }
        catch (Exception e)
        {
          // A COMException supplies its HRESULT as the error code; any other exception reports -1.
          long lCode = -1;

          if (e is System.Runtime.InteropServices.COMException ce)
          {
            lCode = ce.ErrorCode;
          }

          System.Diagnostics.Trace.WriteLine("Error creating query - " + e.Message);

          if (queryParams.callback != null)
          {
            queryParams.callback.OnQueryError(queryParams.queryID, lCode, e.Message);
            queryParams.callback.OnQueryDone(queryParams.queryID, false);
          }
        }
      });
      return true;
    }

    /// <summary>
    /// Timestamp-offset values with a DateTimeOffset are sent as a dedicated COM object created by
    /// CLSID. It holds the local date-time part as an OLE automation date and the offset in whole
    /// minutes; +05:30 becomes 330. All other values are added with the data type mapped from the
    /// field type.
    /// </summary>
    private void AddValueToBindParameter(GraphArrayValue gav, object value, esriFieldType fieldType)
    {
      if (esriFieldType.esriFieldTypeTimestampOffset == fieldType && value is DateTimeOffset odt)
      {
        braroZo.TimestampOffset tsOffset = (braroZo.TimestampOffset)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("6EE80AAC-AA85-4A29-BF7A-CB6702D648F7")));
        tsOffset.TimeStamp = odt.DateTime.ToOADate();
        braroZo.ITimestampOffset tso = tsOffset as braroZo.ITimestampOffset;
        tso.PutOffsetInMinutes((short)odt.Offset.TotalMinutes);
        gav.AddValue(tso);
      }
      else
      {
        gav.AddValueAndDataType(value, Utilities.MapFieldTypeToDataType(fieldType));
      }
    }

    /// <summary>
    /// Signals completion with success false, but no error, on the queued task and returns false so
    /// SendQuery can return it directly. Exceptions thrown by the callback are swallowed.
    /// </summary>
    private bool SendQueryDoneAndReturnFalse(QueryParams queryParams)
    {
      _ = ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
      {
        try
        {
          if (queryParams.callback != null)
          {
            queryParams.callback.OnQueryDone(queryParams.queryID, false);
          }
        }
        catch { }
      });
      return false;
    }

    private async Task<QueryParams> GetDocumentReferencedByProvenance(QueryType queryType, object queryRefObj, object[] list, QueryParams queryParams, bool isCountQuery)
    {
      // Needs a reference list whose index 1 holds the selected IDs. Otherwise the parameters come
      // back unchanged and the query stays empty.
      if (queryRefObj is List<object> parameters && 1 < parameters.Count && parameters[1] is List<object> selectedIds)
      {
        await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
        {
          try
          {
            string provenanceName = DataModelHelper.GetProvenanceTypeName(DataConnection);
            string sourcePropertyName = DataModelHelper.GetProvenancePropertyName(DataConnection, ProvenancePropertyNameEnum.Source);
            string sourceTypePropertyName = DataModelHelper.GetProvenancePropertyName(DataConnection, ProvenancePropertyNameEnum.SourceType);
            List<Tuple<string, string>> sourceTypeBehaviourPairs = DataModelHelper.GetProvenanceSourceTypeValueBehaviourPairs(DataConnection);
            // With no source-type/behaviour pairs in the data model nothing is built, and dispatch
            // reports an empty query.
            if (sourceTypeBehaviourPairs?.Count > 0)
            {
              string idsPropertyId = "IDS_id";
              string documentValuesPropertyId = "documentValues_id";
              queryParams.bindParamNames = new string[2] { idsPropertyId, documentValuesPropertyId };
              queryParams.bindParams = new object[2];
              GraphArrayValue gavIds = (GraphArrayValue)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("E83BBCB1-449D-4BAB-8236-DFF7CC2B436E")));
              GraphArrayValue gavDocumentValues = (GraphArrayValue)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("E83BBCB1-449D-4BAB-8236-DFF7CC2B436E")));

              // GetIds upper-cases every ID, so the provenance source values compared against them
              // are expected in upper case.
              GetIds(selectedIds, out List<string> ids);
              for (int i = 0; i < ids.Count; i++)
              {
                gavIds.AddValue(ids[i]);
              }
              // Only source types whose behaviour is exactly "Document" (ordinal, case-sensitive)
              // are bound as document values.
              foreach (var (sourceTypeValue, behaviour) in sourceTypeBehaviourPairs)
              {
                if (string.Equals(behaviour, "Document"))
                {
                  gavDocumentValues.AddValue(sourceTypeValue);
                }
              }
              queryParams.bindParams[0] = gavIds;
              queryParams.bindParams[1] = gavDocumentValues;

              StringBuilder sb = new StringBuilder();
              // The result reads MATCH (n:`P`) WHERE n.`sourceType` IN $`documentValues_id` AND
              // n.`source` IN $`IDS_id` RETURN n, then ordering and the limit. The count form ends
              // with RETURN count(*).
              sb.Append("MATCH (n:`").Append(provenanceName).Append("`) WHERE n.`").Append(sourceTypePropertyName).Append("` IN $`").Append(documentValuesPropertyId)
                .Append("` AND n.`").Append(sourcePropertyName).Append("` IN $`").Append(idsPropertyId)
                .Append(isCountQuery ? "` RETURN count(*)" : "` RETURN n " + GetOrderByClauseForProvenanceDetailsTab("n", list) + GetQuasiLimitClause(list));
              queryParams.queryStr = sb.ToString();
            }
          }
          catch (Exception e)
          {
            Trace.WriteLine($"Error creating query {queryType} {queryParams.queryID} - {e.Message}");
          }
        });
      }
      return queryParams;
    }

    private async Task<QueryParams> GetSelectedIdProvenance(QueryType queryType, object queryRefObj, object[] list, QueryParams queryParams, bool isCount)
    {
      await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
      {
        try
        {
          string provenanceName = DataModelHelper.GetProvenanceTypeName(DataConnection);
          string instanceIdPropertyName = DataModelHelper.GetProvenancePropertyName(DataConnection, ProvenancePropertyNameEnum.InstanceId);
          string provenancePropertyName = DataModelHelper.GetProvenancePropertyName(DataConnection, ProvenancePropertyNameEnum.PropertyName);
          // Index 2 of the reference list may be null. In that case MetaBindParameterQueryBuilder
          // filters by instance ID only.
          var visiblePropertyList = (queryRefObj as List<object>)[2] as List<string>;
          MetaBindParameterQueryBuilder(ref queryParams, (queryRefObj as List<object>)[1] as List<object>, provenancePropertyName, visiblePropertyList,
            $"MATCH (n:`{provenanceName}`) WHERE n.`{instanceIdPropertyName}` IN $",
            isCount ? " RETURN count(n)" : " RETURN n " + GetOrderByClauseForProvenanceDetailsTab("n", list) + GetQuasiLimitClause(list));
        }
        catch (Exception e)
        {
          Trace.WriteLine($"Error creating query {queryType} {queryParams.queryID} - {e.Message}");
        }
      });
      return queryParams;
    }


    /// <summary>
    /// Completes synchronously, because the awaited task has already finished. It works on a local
    /// copy of _searchParams with a fresh ID. Reads happen right after Search or SearchContext
    /// wrote the shared fields.
    /// </summary>
    internal async Task<bool> SendSearch(SearchType searchType, Object searchRefObj)
    {
      await Task.CompletedTask;
      var searchParams = _searchParams;

      searchParams.queryID = Interlocked.Increment(ref _queryIdCounter);
      PushNewQuery(searchParams.queryID, searchRefObj);

      _ = ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
      {
        try
        {
          if (!string.IsNullOrEmpty(searchParams.searchStr))
          {
            KnowledgeGraphModule.KnowledgeGraphQueryService.SendSearch(ref searchParams);
          }
          else
          {
            System.Diagnostics.Trace.WriteLine($" #### Empty Search - {searchType} {searchParams.queryID} - {searchParams.searchStr}");
            // On empty search text or a failure, the ID is removed before the callback hears of
            // it, so IsQueryCancelled already returns true when OnQueryDone(false) arrives.
            PopQuery(searchParams.queryID);

            if (searchParams.callback != null)
            {
              searchParams.callback.OnQueryError(searchParams.queryID, -1, Properties.Resources.EmptyQueryError);
              searchParams.callback.OnQueryDone(searchParams.queryID, false);
            }
          }
        }
        catch (Exception e)
        {
          Trace.WriteLine("Error creating search - " + e.Message);

          PopQuery(searchParams.queryID);

          if (searchParams.callback != null)
          {
            searchParams.callback.OnQueryError(searchParams.queryID, -1, e.Message);
            searchParams.callback.OnQueryDone(searchParams.queryID, false);
          }
        }
      });
      return true;
    }

    /// <summary>
    /// Identical to SendSearch except that it calls the service's SendSearchContext.
    /// </summary>
    internal async Task<bool> SendSearchContext(SearchType searchType, Object searchRefObj)
    {
      await Task.CompletedTask;
      var searchParams = _searchParams;

      searchParams.queryID = Interlocked.Increment(ref _queryIdCounter);
      PushNewQuery(searchParams.queryID, searchRefObj);

      _ = ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
      {
        try
        {
          if (!string.IsNullOrEmpty(searchParams.searchStr))
          {
            KnowledgeGraphModule.KnowledgeGraphQueryService.SendSearchContext(ref searchParams);
          }
          else
          {
            System.Diagnostics.Trace.WriteLine($" #### Empty Search - {searchType} {searchParams.queryID} - {searchParams.searchStr}");
            PopQuery(searchParams.queryID);

            if (searchParams.callback != null)
            {
              searchParams.callback.OnQueryError(searchParams.queryID, -1, Properties.Resources.EmptyQueryError);
              searchParams.callback.OnQueryDone(searchParams.queryID, false);
            }
          }
        }
        catch (Exception e)
        {
          Trace.WriteLine("Error creating search - " + e.Message);

          PopQuery(searchParams.queryID);

          if (searchParams.callback != null)
          {
            searchParams.callback.OnQueryError(searchParams.queryID, -1, e.Message);
            searchParams.callback.OnQueryDone(searchParams.queryID, false);
          }
        }
      });
      return true;
    }


    /// <summary>
    /// True for any ID not in the map, whether it was cancelled, finished or never registered.
    /// </summary>
    internal bool IsQueryCancelled(int queryID)
    {
      lock (_queryMapLock)
      {
        return !_queryMap.ContainsKey(queryID);
      }
    }

    internal void CancelAllQueries()
    {
      try
      {
        lock (_queryMapLock)
        {
          // The keys are copied first because PopQuery removes entries, and changing a Dictionary
          // while enumerating it throws.
          foreach (int id in _queryMap.Keys.ToList())
          {
            if (PopQuery(id))
            {
              // Each lambda captures its own loop variable, so every queued call cancels its own
              // ID.
              _ = ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
              {
                KnowledgeGraphModule.KnowledgeGraphQueryService.CancelQuery(id);
              });
            }
          }
        }
      }
      catch (Exception e)
      {
        Trace.WriteLine("Exception cancel - " + e.Message);
      }
    }

    internal void CancelQuery(int queryID)
    {
      try
      {
        lock (_queryMapLock)
        {
          // The service cancel is queued only when this call actually removed the ID; a second
          // CancelQuery for the same ID does nothing.
          if (PopQuery(queryID))
          {
            _ = ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
            {
              KnowledgeGraphModule.KnowledgeGraphQueryService.CancelQuery(queryID);
            });
          }
        }
      }
      catch (Exception e)
      {
        Trace.WriteLine($"Exception cancel - {queryID}. {e.Message}");
      }
    }

    /// <summary>
    /// Appends one UNION ALL branch per dictionary key as part1`T`part2`T_ids`part3. For example,
    /// {City:[a,b]} with the node parts gives MATCH (n:`City`) WHERE id(n) IN $`City_ids` RETURN n,
    /// with City_ids bound to the two IDs. A null dictionary throws inside GetTypesAndIds.
    /// </summary>
    private void BindParameterQueryBuilder(ref QueryParams queryParams, Dictionary<string, List<QueryResultValue_NamedObject>> queryRefObj, string part1, string part2, string part3)
    {
      // Create the Bind Params to use in the new query
      List<string> types;
      List<List<object>> values;
      GetTypesAndIds(queryRefObj, out types, out values);
      queryParams.bindParamNames = new string[types.Count];
      queryParams.bindParams = new object[types.Count];
      for (int i = 0; i < types.Count; i++)
      {
        if (0 != i)
        {
          queryParams.queryStr += " UNION ALL ";
        }

        // Appends to whatever queryStr already holds; SendQuery clears it first, so the first
        // branch starts clean.
        queryParams.queryStr += $"{part1}`{types[i]}`{part2}`{types[i]}_ids`{part3}";
        queryParams.bindParamNames[i] = types[i] + "_ids";
        GraphArrayValue gav = (GraphArrayValue)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("E83BBCB1-449D-4BAB-8236-DFF7CC2B436E")));
        for (int j = 0; j < values[i].Count; j++)
        {
          gav.AddValue(values[i][j]);
        }
        queryParams.bindParams[i] = gav;
      }
    }

    /// <summary>
    /// Builds a single provenance query. The selected IDs are upper-cased and bound as ID_ids. When
    /// a visible-property list is given, it is bound as visiblePropertyName_ids and adds an AND
    /// filter on the provenance property-name field.
    /// </summary>
    private void MetaBindParameterQueryBuilder(ref QueryParams queryParams, List<object> queryRefObj, string provenancePropertyName, List<string> visiblePropertyList, string part1, string part2)
    {
      string trace = String.Empty;
      List<string> ids;
      GetIds(queryRefObj, out ids);

      bool byVisibleProperty = visiblePropertyList != null;
      if (visiblePropertyList != null)
      {
        queryParams.bindParamNames = new string[2];
        queryParams.bindParams = new object[2];
        queryParams.bindParamNames[1] = "visiblePropertyName_ids";
      }
      else
      {
        queryParams.bindParamNames = new string[1];
        queryParams.bindParams = new object[1];
      }

      queryParams.bindParamNames[0] = "ID_ids";
      // part1 ends with IN $, so the backtick-quoted ID_ids name completes that comparison before
      // the optional AND clause.
      queryParams.queryStr = $"{part1}`{queryParams.bindParamNames[0]}`";
      if (byVisibleProperty)
      {          
        queryParams.queryStr += " AND n.`" + provenancePropertyName + "` IN $" + queryParams.bindParamNames[1];

        GraphArrayValue gavRInstance = (GraphArrayValue)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("E83BBCB1-449D-4BAB-8236-DFF7CC2B436E")));
        for (int j = 0; j < visiblePropertyList.Count; j++)
        {
          gavRInstance.AddValue(visiblePropertyList[j]);
        }
        queryParams.bindParams[1] = gavRInstance;
      }
      queryParams.queryStr += $"{part2}";
      GraphArrayValue gav = (GraphArrayValue)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("E83BBCB1-449D-4BAB-8236-DFF7CC2B436E")));
      for (int j = 0; j < ids.Count; j++)
      {
        gav.AddValue(ids[j]);
      }
      queryParams.bindParams[0] = gav;
    }

    /// <summary>
    /// Converts every ID to upper case; "abc" becomes "ABC". A null list throws.
    /// </summary>
    private static void GetIds(List<object> selectedItemsDictionary, out List<string> ids)
    {
      ids = new List<string>();
      foreach (var obj in selectedItemsDictionary)
      {
        ids.Add(obj.ToString().ToUpper());
      }
    }

    /// <summary>
    /// Produces parallel lists in key order, so types[i] and ids[i] describe the same type.
    /// </summary>
    private static void GetTypesAndIds(Dictionary<string, List<QueryResultValue_NamedObject>> selectedItemsDictionary, out List<string> types, out List<List<object>> ids)
    {
      types = new List<string>();
      ids = new List<List<object>>();
      foreach (var type in selectedItemsDictionary.Keys)
      {
        List<object> itemIds = new List<object>();
        foreach (var item in selectedItemsDictionary[type])
        {
          itemIds.Add(item.ID);
        }
        types.Add(type);
        ids.Add(itemIds);
      }
    }


    /// <summary>
    /// Only relationships can share one pattern: entities always return false. It also returns
    /// false when any type has IDs, or when the types' WHERE expressions differ. For example,
    /// {A:"x.v&gt;1", B:"x.v&gt;1"} can be optimised, but B missing from the dictionary gives null,
    /// which differs, so it cannot.
    /// </summary>
    public bool CanOptimizeRelationshipQuery(IReadOnlyDictionary<string, List<object>> typesAndIDs, bool isEntity, IReadOnlyDictionary<string, string> whereExpressionByTypeDict = null)
    {
      var result = false;

      if(!isEntity)
      {
        bool anyTypesShareIds = false;
        foreach (var typeIdsPair in typesAndIDs)
        {

          // If any type has ids set, we can't optimize, so the result stays false in that case
          if (null != typeIdsPair.Value && 0 < typeIdsPair.Value.Count)
          {
            anyTypesShareIds = true;
            break;
          }
        }

        // We should have a where expression for each type that is actually a type returned from this query - Type may be a label in EA.
        // This helps us find the edge cases where the type returned is not in the expression dictionary, so that we
        //  fall back to the slower, unoptimized query.
        bool canUseExpressions = true;
        if (null != whereExpressionByTypeDict && 0 < whereExpressionByTypeDict.Count)
        {
          // The first key is read only when the dictionary is non-empty. A non-empty dictionary
          // with an empty typesAndIDs would throw here, and AppendQueryUsingTypeAndIDs checks the
          // count before calling.
          whereExpressionByTypeDict.TryGetValue(typesAndIDs.Keys.First(), out string firstTypesWhereExpression);
          foreach (var type in typesAndIDs.Keys)
          {
            whereExpressionByTypeDict.TryGetValue(type, out string thisTypesWhereExpression);

            if (thisTypesWhereExpression != firstTypesWhereExpression)
            {
              canUseExpressions = false;
              break;
            }
          }
        }

        result = !anyTypesShareIds && canUseExpressions;
      }

      return result;
    }

    /// <summary>
    /// False when no variable name was given, which turns provenance inclusion or exclusion off.
    /// </summary>
    private bool ConfirmAndCreateProvenanceMatchClause(string cypherVariableName, out string matchClause)
    {
      matchClause = CreateProvenanceMatchClause(cypherVariableName);
      return !string.IsNullOrEmpty(matchClause);
    }

    /// <summary>
    /// Reads the provenance type from the current data connection every time it is called.
    /// </summary>
    internal string CreateProvenanceMatchClause(string cypherVariableName)
    {
      if (string.IsNullOrEmpty(cypherVariableName))
      {
        return string.Empty;
      }

      // Example output:
      //    MATCH (`p`:`Provenance`)
      return $"MATCH (`{cypherVariableName}`:`{DataModelHelper.GetProvenanceTypeName(_dataConnection)}`)\n";
    }

    /// <summary>
    /// Builds the prefix that collects provenance instance IDs into a list for the main query's
    /// exclusion test. The dictionary must hold an entry for every type passed, or the indexer
    /// throws. With no types, only the WITH line is produced.
    /// </summary>
    internal string CreateExcludeProvenanceWhereClauseAndWith(string cypherVariableName, IEnumerable<string> types, IReadOnlyDictionary<string, string> whereExpressionByTypeProvenanceExclusionDict, string cypherNameForExclusionSet)
    {
      var result = new StringBuilder();

      var firstLoop = true;
      foreach (var type in types)
      {
        if (firstLoop)
        {
          firstLoop = false;
          result.Append("WHERE ");
        }
        else
        {
          result.Append(" OR ");
        }

        result.Append(whereExpressionByTypeProvenanceExclusionDict[type]);
      }

      result.Append("\n");

      result.Append($"WITH collect(DISTINCT `{cypherVariableName}`.`{DataModelHelper.GetProvenancePropertyName(_dataConnection, ProvenancePropertyNameEnum.InstanceId)}`) AS `{cypherNameForExclusionSet}`\n");

      return result.ToString();
    }

    /// <summary>
    /// Pairs with CreateExcludeProvenanceWhereClauseAndWith: the named list built there is tested
    /// here.
    /// </summary>
    internal string CreateExcludeProvenanceWhereClauseForMainQuery(string cypherVariableName, string cypherNameForExclusionSet)
    {
      // Example output:
      //   NOT id(`t`) IN `exIDs`

      return $"NOT id(`{cypherVariableName}`) IN `{cypherNameForExclusionSet}` ";
    }

    public void AppendQueryUsingTypeAndIDs(StringBuilder sb,
                                            IReadOnlyDictionary<string, List<object>> typesAndIDs,
                                            bool isEntity,
                                            string cypherVariableName,
                                            string returnStatement,
                                            List<string> bindNames,
                                            List<IGraphValue> bindParams,
                                            string cypherVariableOriginEntity = null,
                                            string cypherVariableDestinationEntity = null,
                                            IReadOnlyDictionary<string, string> whereExpressionByTypeDict = null,
                                            string cypherVariableInclusionProvenanceEntity = null,
                                            IReadOnlyDictionary<string, string> whereExpressionByTypeProvenanceExclusionDict = null,
                                            string cypherVariableExclusionProvenanceEntity = null,
                                            bool doNotOptimizeRelationshipQuery = false)
    {
      // Throws when called off the worker thread. The switch cases that call this method run it
      // inside QueuedTask.Run for that reason.
      ArcGIS.Desktop.Internal.KnowledgeGraph.Utilities.ThreadHelper.EnsureWorkerThread();

      // Each flag is true only when its provenance variable name is non-empty.
      var anyProvenanceInclusion = ConfirmAndCreateProvenanceMatchClause(cypherVariableInclusionProvenanceEntity, out var provenanceInclusionClause);
      var anyProvenanceExclusion = ConfirmAndCreateProvenanceMatchClause(cypherVariableExclusionProvenanceEntity, out var provenanceExclusionMatchClause);

      if ((null != typesAndIDs) && (0 < typesAndIDs.Count))
      {
        // doNotOptimizeRelationshipQuery forces the per-type form even when the types qualify for
        // one pattern.
        if (CanOptimizeRelationshipQuery(typesAndIDs, isEntity, whereExpressionByTypeDict) && !doNotOptimizeRelationshipQuery)
        {
          // Optimized query building for relationships - Multiple types on DESTINATION match, allowing use of Starting or Ending node type
          //  Type: MATCH ()-[t:`type1|type2|type3`]->() WHERE toUpper(defaultname) CONTAINS 'S'  RETURN t
          //
          // We support this when the origin and destination match types expressions are the same for
          //  each type - Obviously not possible for EA, because Type can be Labels, which often differ:
          //  Label: MATCH (t)-[:`type1|type2`]->(a), (t)-[:`type1|type3`]->(b) WHERE toUpper(defaultname) CONTAINS 'S'  RETURN t
          //
          // We don't support this when ids are set, so that we fall back to the unoptimized version of the query:
          //  Label: MATCH (`t`:`Document`) WHERE id(`t`) IN $t_ids  RETURN t

          if (sb.Length != 0)
          {
            sb.Append("\n\nUNION ALL\n\n");
          }

          if (anyProvenanceExclusion)
          {
            sb.Append(provenanceExclusionMatchClause)
              .Append(CreateExcludeProvenanceWhereClauseAndWith(cypherVariableExclusionProvenanceEntity, typesAndIDs.Keys, whereExpressionByTypeProvenanceExclusionDict, "exIDs"));
          }
          
          if (anyProvenanceInclusion)          
          {
            sb.Append(provenanceInclusionClause);
          }

          // Types Knows and Owns with variable x, origin o and destination d give MATCH
          // (`o`)-[`x`:`Knows`|`Owns`]->(`d`) followed by the return statement. No ##typename##
          // replacement happens in this form.
          var first = true;
          sb.Append("MATCH (");
          if (!string.IsNullOrEmpty(cypherVariableOriginEntity))
          {
            sb.Append($"`{cypherVariableOriginEntity}`");
          }
          sb.Append($")-[`{cypherVariableName}`:`");
          foreach (var typePair in typesAndIDs)
          {
            if (first)
            {
              first = false;
            }
            else
            {
              sb.Append("`|`");
            }
            sb.Append(typePair.Key);
          }
          sb.Append($"`]->(");

          if (!string.IsNullOrEmpty(cypherVariableDestinationEntity))
          {
            sb.Append($"`{cypherVariableDestinationEntity}`");
          }
          sb.Append($") ");

          bool usedWhere = false;

          if (null != whereExpressionByTypeDict && 0 < whereExpressionByTypeDict.Count)
          {
            // All types share the same expression here, so the first type's expression stands for
            // every type.
            whereExpressionByTypeDict.TryGetValue(typesAndIDs.Keys.First(), out string whereExpr);
            if (!string.IsNullOrEmpty(whereExpr))
            {
              sb.Append("\nWHERE ").Append(whereExpr).Append(" ");
              usedWhere = true;
            }
          }

          // The exclusion test joins an existing WHERE with AND, or opens one.
          if (anyProvenanceExclusion)
          {
            if (usedWhere)
            {
              sb.Append("AND ");
            }
            else
            {
              sb.Append("\nWHERE ");
            }
            sb.Append(CreateExcludeProvenanceWhereClauseForMainQuery(cypherVariableName, "exIDs"));
          }

          sb.Append(returnStatement);
        }
        else
        {
          // Build a different query for each type.  Executing a query for each type we
          //  don't run into issues when ids are set, or are not unique across the types.
          //  An example might be all entities/relationships between Types selected in the left panel (property grid), i.e.:
          //
          //    MATCH (`t`:`Document`) WHERE id(`t`) IN $t_ids  RETURN t
          //
          // But this relationship query example is merely a naming variation, with the same results:
          //
          //   MATCH (`o`)-[`r`:`Document`]->(`d`) WHERE id(`r`) IN $r_ids RETURN r

          bool firstTime = (0 == sb.Length);

          foreach (var entry in typesAndIDs)
          {
            if (firstTime)
            {
              firstTime = false;
            }
            else
            {
              sb.Append("\n\nUNION ALL\n\n"); ;
            }

            if (anyProvenanceExclusion)
            {
              sb.Append(provenanceExclusionMatchClause)
                .Append(CreateExcludeProvenanceWhereClauseAndWith(cypherVariableExclusionProvenanceEntity, new[] { entry.Key }, whereExpressionByTypeProvenanceExclusionDict, "exIDs"));
            }

            if (anyProvenanceInclusion)
            {
              sb.Append(provenanceInclusionClause);
            }

            if (isEntity)
            {
              sb.Append($"MATCH (`{cypherVariableName}`:`{entry.Key}`) ");
            }
            else
            {
              sb.Append($"MATCH (");
              if (!string.IsNullOrEmpty(cypherVariableOriginEntity))
              {
                sb.Append($"`{cypherVariableOriginEntity}`");
              }

              sb.Append($")-[`{cypherVariableName}`:`{entry.Key}`]->(");
              if (!string.IsNullOrEmpty(cypherVariableDestinationEntity))
              {
                sb.Append($"`{cypherVariableDestinationEntity}`");
              }
              sb.Append($") ");
            }

            bool usedWhere = false;
            if (null != entry.Value && 0 < entry.Value.Count)
            {
              string typeIdsParamName = entry.Key + "_ids";
              // The name is type_ids, with X appended until it is unique in bindNames. A second
              // call sharing the same list therefore gets Person_idsX for a repeated type.
              while (bindNames.Contains(typeIdsParamName))
              {
                typeIdsParamName += "X";
              }

              bindNames.Add(typeIdsParamName);
              GraphArrayValue gav = (GraphArrayValue)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("E83BBCB1-449D-4BAB-8236-DFF7CC2B436E")));
              foreach (var entity in entry.Value)
              {
                gav.AddValue(entity);
              }

              bindParams.Add(gav);
              sb.Append($"\nWHERE id(`{cypherVariableName}`) IN $`{typeIdsParamName}` ");
              usedWhere = true;
            }

            string whereExpr = null;
            if (null != whereExpressionByTypeDict)
            {
              whereExpressionByTypeDict.TryGetValue(entry.Key, out whereExpr);
            }

            if (!string.IsNullOrEmpty(whereExpr))
            {
              if (usedWhere)
              {
                sb.Append("AND ");
              }
              else
              {
                sb.Append("\nWHERE ");
              }
              sb.Append(whereExpr).Append(" ");
              usedWhere = true;
            }

            if (anyProvenanceExclusion)
            {
              if (usedWhere)
              {
                sb.Append("AND ");
              }
              else
              {
                sb.Append("\nWHERE ");
              }
              sb.Append(CreateExcludeProvenanceWhereClauseForMainQuery(cypherVariableName, "exIDs"));
            }

            // ##typename## in the return statement is replaced by the current type, so each branch
            // can report its own type name.
            sb.Append(returnStatement.Replace("##typename##", entry.Key));
          }
        }
      }
    }

    /// <summary>
    /// Returns an empty string unless list[0] is an int from 0 up to, but not including,
    /// int.MaxValue. A negative value, int.MaxValue or a non-int first item means no limit.
    /// </summary>
    internal string GetQuasiLimitClause(params object[] list)
    {
      int limit = int.MaxValue;

      if (1 <= list.Length)
      {
        var par = list[0];
        if ((par is int tmpLimit) && (0 <= tmpLimit) && (int.MaxValue != tmpLimit))
        {
          limit = tmpLimit;
        }
        else
        {
          return string.Empty;
        }
      }
      else
      {
        return string.Empty;
      }

      return "\nLIMIT " + (limit + 1);  // Add 1 because we need to know if there is a next page
    }

    /// <summary>
    /// The first string in list is taken as the sort property; null and non-string items are
    /// skipped.
    /// </summary>
    private string GetSortProperty(object[] list)
    {
      if (list != null)
      {
        var ls = list.FirstOrDefault((p) =>
        {
          return p is string;
        });
        if (ls != null)
        {
          return ls as string;
        }
      }

      return null;
    }

    /// <summary>
    /// Sorts on the relationship type, or on the labels of the other end, in the direction given by
    /// the first RelationshipSortInformation in list. Other sort properties give no clause.
    /// </summary>
    internal string GetOrderByClauseForRelationshipDetailsTab(string relationshipVariableName, string selectedEntityVariableName, params object[] list)
    {
      string clause = string.Empty;
      var rsi = list?.FirstOrDefault((p) => { return p is RelationshipSortInformation; }) as RelationshipSortInformation;

      if (rsi != null)
      {
        switch (rsi.SortProperty)
        {
          case RelationshipSortProperty.RelationshipTypeName:
            clause = " ORDER BY type(" + relationshipVariableName + ") " + (rsi.SortDirection == 0 ? "ASC " : "DESC ");
            break;
          case RelationshipSortProperty.RelationshipSourceOrDestinationTypeName:
            clause = " ORDER BY labels(" + selectedEntityVariableName + ") " + (rsi.SortDirection == 0 ? "ASC " : "DESC ");
            break;
          default:
            break;
        }
      }


      return clause;
    }

    internal string GetOrderByClauseForProvenanceDetailsTab(string provenanceVariableName, params object[] list)
    {
      string clause = string.Empty;
      // Both helpers are found by type anywhere in list, so their positions do not matter.
      var psi = list?.FirstOrDefault((p) => { return p is ProvenanceSortInformation; }) as ProvenanceSortInformation;
      var codedValues = list?.FirstOrDefault((p) => { return p is DomainDataHolder; }) as DomainDataHolder;

      if (psi != null)
      {
        if (codedValues != null)
        {          
          // With coded values, the sort is on descriptions. Codes 1 and 2 meaning Low and High
          // give ORDER BY CASE n.`p` WHEN 1 THEN 'Low' WHEN 2 THEN 'High' ELSE n.`p` END ASC.
          // Codes are quoted only for string domains.
          clause = $" ORDER BY CASE {provenanceVariableName}.`{psi.SortPropertyName}` ";
          foreach(var codedValue in codedValues.CodedValues)
          {
            clause += "WHEN ";
            clause += codedValues.DomainDataType == SupportedEsriFieldType.String ? $"'{EscapeCypherStringLiteral(Convert.ToString(codedValue.Value))}'" : $"{codedValue.Value}";
            clause = clause + " THEN '" + EscapeCypherStringLiteral(Convert.ToString(codedValue.Description)) + "' ";
          }
          clause += $"ELSE {provenanceVariableName}.`{psi.SortPropertyName}` END";
          if (psi.SortDirection == 0)
          {
            clause += " ASC";
          }
          else
          {
            clause += " DESC";
          }
        }
        else
        {
          clause = " ORDER BY " + provenanceVariableName + ".`" + psi.SortPropertyName + "` " + (psi.SortDirection == 0 ? "ASC " : "DESC ");
        }
      }

      return clause;
    }

    internal string GetOrderByClauseForDocumentDetailsTab(string relationshipVariableName, string selectedEntityVariableName, params object[] list)
    {
      string clause = string.Empty;
      // Sorts on the document's name or contentType property; any other sort property gives no
      // clause.
      var dsi = list?.FirstOrDefault((p) => { return p is DocumentSortInformation; }) as DocumentSortInformation;

      if (dsi != null)
      {
        switch (dsi.SortProperty)
        {
          case DocumentSortProperty.DocumentName:
            clause = " ORDER BY " + selectedEntityVariableName + ".`name` " + (dsi.SortDirection == 0 ? "ASC " : "DESC ");
            break;
          case DocumentSortProperty.DocumentContentType:
            clause = " ORDER BY " + selectedEntityVariableName + ".`contentType` " + (dsi.SortDirection == 0 ? "ASC " : "DESC ");
            break;
          default:
            break;
        }
      }


      return clause;
    }

    /// <summary>
    /// Without any column sort entries there is no clause. With coded values, the display property
    /// is sorted by description in the direction of the first entry. Otherwise each entry adds
    /// either the display property or its associated properties, in that entry's direction.
    /// </summary>
    internal string GetOrderByClause(string variableName, string displayPropertyName, params object[] list)
    {
      string result = string.Empty;
      var columnSortInfos = list?.FirstOrDefault((p) => { return p is List<ColumnSortInfo>; }) as List<ColumnSortInfo>;
      var codedValues = list?.FirstOrDefault((p) => { return p is DomainDataHolder; }) as DomainDataHolder;

      if (null == columnSortInfos || 0 == columnSortInfos.Count)
      {
        return result;
      }

      if (codedValues != null)
      {
        // The CASE maps each stored code to its escaped description, so the rows sort by the text
        // users see. Uncoded values fall through ELSE and sort by their raw value.
        result = $" ORDER BY CASE {variableName}.`{displayPropertyName}` ";
        foreach (var codedValue in codedValues.CodedValues)
        {
          result += "WHEN ";
          result += codedValues.DomainDataType == SupportedEsriFieldType.String ? $"'{EscapeCypherStringLiteral(Convert.ToString(codedValue.Value))}'" : $"{codedValue.Value}";
          result = result + " THEN '" + EscapeCypherStringLiteral(Convert.ToString(codedValue.Description)) + "' ";
        }
        result += $"ELSE {variableName}.`{displayPropertyName}` END";
        if(columnSortInfos.FirstOrDefault()?.ListSortDirection == ListSortDirection.Ascending)
        {
          result += " ASC";
        }
        else
        {
          result += " DESC";
        }
        return result;
      }
      else
      {
        result = " ORDER BY ";
        bool firstPair = true;
        foreach (var columnSortInfo in columnSortInfos)
        {
          if (null == columnSortInfo)
          {
            continue;
          }

          if (!firstPair)
          {
            result += ", ";
          }
          else
          {
            firstPair = false;
          }

          // A display column sorts on the display property; any other column sorts on each
          // associated property in turn. Two associated properties a and b descending give n.`a`
          // DESC, n.`b` DESC.
          if (columnSortInfo.IsDisplayColumn)
          {
            result += variableName + ".`" + displayPropertyName + "` ";
            if (ListSortDirection.Ascending == columnSortInfo.ListSortDirection)
            {
              result += "ASC";
            }
            else if (ListSortDirection.Descending == columnSortInfo.ListSortDirection)
            {
              result += "DESC";
            }
          }
          else
          {
            bool firstProperty = true;
            if (ListSortDirection.Ascending == columnSortInfo.ListSortDirection)
            {
              foreach (string secondaryVisibleProperty in columnSortInfo.AssociatedProperties)
              {
                if (!firstProperty)
                {
                  result += ", ";
                }
                else
                {
                  firstProperty = false;
                }

                result = result + variableName + ".`" + secondaryVisibleProperty + "` ASC";
              }
            }
            else if (ListSortDirection.Descending == columnSortInfo.ListSortDirection)
            {
              foreach (string secondaryVisibleProperty in columnSortInfo.AssociatedProperties)
              {
                if (!firstProperty)
                {
                  result += ", ";
                }
                else
                {
                  firstProperty = false;
                }

                result = result + variableName + ".`" + secondaryVisibleProperty + "` DESC";
              }
            }
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Escapes backslashes before quotes for single-quoted Cypher literals; a null input stays
    /// null.
    /// </summary>
    private static string EscapeCypherStringLiteral(string value)
    {
      return value?.Replace(@"\", @"\\").Replace("'", @"\'");
    }

    /// <summary>
    /// A negative value means unlimited (int.MaxValue), int.MaxValue stays as it is, and any other
    /// value gets one extra row: 25 becomes 26.
    /// </summary>
    internal int GetLimitValueFromQuasiLimit(int quasiLimit)
    {
      if (0 > quasiLimit)
      {
        return int.MaxValue;
      }
      else if (int.MaxValue == quasiLimit)
      {
        return quasiLimit;
      }
      else
      {
        return quasiLimit + 1;
      }
    }
    /// <summary>
    /// Same mapping, but unlimited is reported as -1, so both negative input and int.MaxValue
    /// return -1.
    /// </summary>
    internal int GetLimitValueFromQuasiLimitForSearch(int quasiLimit)
    {
      int value = GetLimitValueFromQuasiLimit(quasiLimit);
      if (int.MaxValue == value)
      {
        value = -1;
      }
      return value;
    }

    public Task<string[]> GetAllRelationshipTypeNamesAsync()
    {
      // When the host doesn't support the stored procedures we'll fall back to our other method.
      return CallStoredProcSchemaTypeNames(false);
    }

    public Task<string[]> GetAllEntityTypeNamesAsync()
    {
      // When the host doesn't support the stored procedures we'll fall back to our other method.
      return CallStoredProcSchemaTypeNames(true);
    }

    /// <summary>
    /// Runs the lookup on the queued task and returns whatever names arrived. On any failure, the
    /// names gathered so far (possibly none) are returned.
    /// </summary>
    private Task<string[]> CallStoredProcSchemaTypeNames(bool forEntityTypes)
    {
      return ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(async () =>
      {
        List<string> result = new List<string>();
        try
        {
          // Asks the service which stored procedures this connection supports, and picks the
          // stored procedure only when the schema type-name procedure is listed.
          bool canCallStoredProc = KnowledgeGraphModule.KGService_SupportedStoredProcedures(ArcGIS.Core.Internal.CIM.XmlUtil.ToXml(DataConnection)).Contains(esriGraphStoredProcedure.esri_graph_db_schema_typeNames);

          // This task is created but not started, so awaiting it blocks until the done callback
          // calls Start and the empty action runs.
          var finishedTaskSignal = new Task(() => { });
          LocalQuery localQuery = new LocalQuery(
            DataConnection,
            (queryID, graphRow, _) =>
            {
              // The stored procedure and the labels(n) fallback return arrays of names. The
              // type(r) fallback returns one string per row, which the else branch handles.
              IGraphArrayValue valueArray = graphRow[0] as IGraphArrayValue;
              if (null != valueArray)
              {
                for (ulong i = 0, ilim = valueArray.Size; i < ilim; i++)
                {
                  string typeName = valueArray[i] as string;
                  if (null != typeName)
                  {
                    result.Add(typeName);
                  }
                }
              }
              else
              {
                string foo = graphRow[0] as string;
                if (null != foo)
                {
                  result.Add(foo);
                }
              }
            },
            (queryID, wasCanceled, _) =>
            {
              // Starts the signal whether or not the query was cancelled, releasing the await
              // below.
              finishedTaskSignal.Start();
            },
            null,
            (queryID, errorCode, errorMessage, _) =>
            {
              Trace.WriteLine("Error query response - " + errorMessage);
            }
          );

          const string storedProcQueryEntityTypeStr = "CALL esri.graph.db.schema.typeNames(['entityTypes'])";
          const string storedProcQueryRelationshipTypeStr = "CALL esri.graph.db.schema.typeNames(['relationshipTypes'])";

          const string alternateQueryEntityStr = "MATCH (n) RETURN DISTINCT labels(n)";
          const string alternateQueryRelationshipStr = "MATCH ()-[r]->() RETURN DISTINCT type(r)";

          var queryString = forEntityTypes
                      ? (canCallStoredProc
                         ? storedProcQueryEntityTypeStr
                         : alternateQueryEntityStr)
                      : (canCallStoredProc
                         ? storedProcQueryRelationshipTypeStr
                         : alternateQueryRelationshipStr);

          // The query goes through the LocalQuery's own QueryHelper with no reference object. Rows
          // and completion are therefore delivered to the callbacks above, not to this helper's
          // callback.
          localQuery.QueryHelper.SendDirectQuery
            (
              queryString,
              null,
              true,
              null,
              null,
              esriProvenanceBehavior.esriProvenanceExclude
            );


          await finishedTaskSignal;
        }
        catch (Exception e)
        {
          Trace.WriteLine($"Error getting type names - {e.Message}");
        }
        return result.ToArray();
      });
    }

    #region Internal types

    /// <summary>
    /// Explicit numbers tag each request kind. Most wrappers put the value at index 0 of their
    /// reference list, which is what HasPendingQuery looks for.
    /// </summary>
    internal enum QueryType
    {
      DirectQuery = 0,
      GetAllRelationshipInstances = 1,
      GetAllEntitiesInstances = 2,
      GetInstancesByEntityTypeName = 3,
      GetInstancesByRelationshipTypeName = 4,
      GetAllRelationshipCount = 5,
      GetAllEntityCount = 6,
      GetEntityInstancesProperties = 7,
      GetRelationshipInstancesProperties = 8,
      GetRelationshipsOfEntity = 9,
      GetEntitiesOfRelationship = 10,
      GetAllNewlyAddedEntities = 11,
      GetEntityCount = 12,
      GetRelationshipCount = 13,
      GetEverything = 14,
      SearchEntities = 15,
      SearchEntityWithGUID = 16,
      GetAllNewlyAddedEntitiesRelationshipPage = 17,
      GetNewlyAddedRelationship = 18,
      RefreshList = 19,
      SearchAllPropertiesByQuery = 20,
      GetDocumentsofEntity = 21,
      GetDocumentProperty = 22,
      GetAllRelationshipsOfEntities = 23,
      GetEntitiesOrRelationships = 24,
      GetSelectedIdProvenance = 25,
      GetEntitiesByNumericProperties = 26,
      GetRelationshipsByNumericProperties = 27,
      GetProvenanceNodeCount =28,
      GetAllProvenanceRecords=29,
      GetAllProvenanceRelatedToPropertyValue= 30,
      GetProvenanceFromIds= 31,
      GetSelectedProvenanceSourcesWithCount=32,
      GetProvenanceInstancesProperties=33,
      GetDocumentReferencedByProvenance=34,
      GetDocumentEntities=35,
      GetEntityInstancesPropertiesAndSelectProvenance=36,
      GetRelationshipInstancesPropertiesAndSelectProvenance=37,
      SelectEntityOrRelationshipFromDocumentRef=38,
      GetEntityOrRelationshipById=39,
      GetAllProvenanceGroupedByProperty = 40,
      GetProvenanceGroupedByPropertyWithCount = 41,
      GetProvenanceGroupedByPropertyWithCount_CheckForNull =42,
      GetEntitiesOrRelationshipsByIdsAndTypeExpressions = 43,
      GetEntityOrRelationshipPropertyValuesByType = 44,
      QueryForFirstInstance = 45,
      GetActualEndpoints = 46,
      GetRelationshipsCountofEntities = 47,
      GetDocumentReferencedByProvenanceCount = 48,
      GetSelectedIdProvenanceCount = 49,
      GetPropertyValuesForInstanceIDs = 50,
      GetDocumentsCountofEntity = 51,
      /// <summary>No query type (what a reference object without one reads as).</summary>
      Unknown = -1,
    }

    /// <summary>
    /// Used as the reference object for searches and in the empty-search trace, to tell Search from
    /// SearchContext.
    /// </summary>
    internal enum SearchType
    {
      Search = 0,
      SearchContext = 1,
    }
    #endregion
  }
}
