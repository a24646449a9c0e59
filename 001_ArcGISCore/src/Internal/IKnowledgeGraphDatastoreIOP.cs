/*
 * Declares a COM interface for a knowledge graph datastore. Open takes a service URL and returns
 * an IntPtr. Every other numbered member takes a workspace handle and gives access to connection
 * properties, dataset definitions, edits, search, queries and a copy of the data model.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Knowledge;

namespace ArcGIS.Core.Internal;

[ComImport()]
[EditorBrowsable(EditorBrowsableState.Never)]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("A597B7B8-2C11-4DBF-9B0A-FD1A7E9E3AE4")]
internal interface IKnowledgeGraphDatastoreIOP
{
    IntPtr KnowledgeGraphDatastore_Open(String serviceURL);

    void KnowledgeGraphDatastore_GetConnectionProperties(IntPtr workspaceHandle,
        out String serviceURLorPath);

    bool KnowledgeGraphDatastore_IsKnowledgeGraph(IntPtr workspaceHandle);

    /// <summary>
    /// Takes the dataset type as a plain int, whereas GetDefinition below takes a DatasetType and a
    /// name. It returns an array of native handles.
    /// </summary>
    IntPtr[] KnowledgeGraphDatastore_GetDefinitions(IntPtr workspaceHandle, int type);

    IntPtr KnowledgeGraphDatastore_GetDefinition(IntPtr workspaceHandle, DatasetType type, String name);

    void KnowledgeGraphDatastore_ApplyEdits(IntPtr workspaceHandle, IDataCallBack dataCallBack);

    uint KnowledgeGraphDatastore_GetSupportedSearchTargets(IntPtr workspaceHandle);

    /// <summary>
    /// Returns an IntPtr for the search. returnSearchContext, maxRowCount, offset and searchTarget
    /// are passed to native code exactly as given.
    /// </summary>
    IntPtr KnowledgeGraphDatastore_SubmitSearch(IntPtr workspaceHandle, string searchQuery,
        bool returnSearchContext, int maxRowCount, int offset, GraphSearchTarget searchTarget);

    /// <summary>
    /// A query carries its spatial reference in three forms at once: a SpatialReferenceTiny, a wkt
    /// string and a vWkt string. It also takes a native handle of bind parameters and a provenance
    /// behavior.
    /// </summary>
    IntPtr KnowledgeGraphDatastore_SubmitQuery(IntPtr workspaceHandle, String queryString,
        IntPtr bindParams, SpatialReferenceTiny srTiny, string wkt, string vWkt,
        KnowledgeGraphProvenanceBehavior provenanceBehavior);

    IntPtr KnowledgeGraphDatastore_GetDataModelCopy(IntPtr workspaceHandle);

    /// <since>v2.2</since>
    object[] KnowledgeGraphDatastore_GetNamedObjectTypeValueInfoDEBUG(IntPtr workspaceHandle, String typeName);

    /// <since>2.3</since>
    long[] KnowledgeGraphDatastore_ConvertIdsToOIDs(IntPtr workspaceHandle, string typeName, object[] ids);

    /// <since>2.6</since>
    long[] KnowledgeGraphDatastore_ConvertIdsToOIDs2(string dataConnectionXM, string typeName, object[] ids);

    /// <since>2.3</since>
    object[] KnowledgeGraphDatastore_ConvertOIDsToIds(IntPtr workspaceHandle, string typeName, long[] oids);

    /// <since>2.6</since>
    object[] KnowledgeGraphDatastore_ConvertOIDsToIds2(string dataConnectionXM, string typeName, long[] oids);

    /// <since>2.3</since>
    KnowledgeGraphGlobalnfo KnowledgeGraphDatastore_GetGlobalInfo(IntPtr workspaceHandle);

    /// <since>2.4</since>
    IntPtr[] KnowledgeGraphDatastore_GetDomains(IntPtr workspaceHandle, out bool[] arrayOfIsRangeDomain);

    /// <since>2.4</since>
    IntPtr KnowledgeGraphDatastore_GetDomainByName(IntPtr workspaceHandle, string domainName, out bool isRangeDomain);
}
