using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
namespace ArcGIS.Core.Data.Knowledge.Analytics;

/// <summary>
///     KnowledgeGraphSubGraphBuilder allows you to create a sub-graph CIM schema for an entity and its relationships to
///     and from k-hop neighboring entities within a Knowledge Graph.
/// </summary>
public sealed class KnowledgeGraphSubGraphBuilder
{
    /// <summary>
    /// Filters are appended in call order; adding the same type twice gives two separate filters.
    /// </summary>
    private List<CIMKnowledgeGraphNamedTypeFilter> entityTypeFilters = new();
    private List<CIMKnowledgeGraphNamedTypeFilter> relationshipTypeFilters = new();

    /// <summary>
    ///     Initialize an empty KnowledgeGraphSubGraphBuilder.
    /// </summary>
    public KnowledgeGraphSubGraphBuilder()
    {
    }

    /// <summary>
    ///     Initialize the instance from a set of entities and relationships in a Knowledge Graph.
    /// </summary>
    /// <remarks>This class will throw a null argument exception if the kgIdSet is null.</remarks>
    /// <param name="kgIDSet">The Knowledge Graph entities and relationships.</param>
    public KnowledgeGraphSubGraphBuilder(KnowledgeGraphIDSet kgIDSet)
    {
        // Rejects null here, so the null check in Init only matters for other callers.
        if (kgIDSet == null)
            throw new ArgumentNullException("kgIDSet");
        Init(kgIDSet);
    }

    /// <summary>
    ///     Return a CIM KnowledgeGraphSubGraph instance with the configuration applied by this instance to the Knowledge Graph.
    /// </summary>
    /// <returns>The sub-graph.</returns>
    public CIMKnowledgeGraphSubGraph ToCIMKnowledgeGraphSubGraph()
    {
        // The arrays are snapshots; filters added later do not change a sub-graph that was already
        // returned.
        return new CIMKnowledgeGraphSubGraph()
            { EntityFilters = entityTypeFilters.ToArray(), RelationshipFilters = relationshipTypeFilters.ToArray() };
    }

    private void IncludeEntitiesByTypeAndUIDs(string namedType, IEnumerable<object> uids)
    {
        IncludeNamedType(namedType, uids, true);
    }

    private void IncludeRelationshipsByTypeAndUIDs(string namedType, IEnumerable<object> uids)
    {
        IncludeNamedType(namedType, uids, false);
    }

    private void ExcludeEntitiesByTypeAndUIDs(string namedType, IEnumerable<object> uids)
    {
        ExcludeNamedType(namedType, uids, true);
    }

    private void ExcludeRelationshipsByTypeAndUIDs(string namedType, IEnumerable<object> uids)
    {
        ExcludeNamedType(namedType, uids, false);
    }

    private void Init(KnowledgeGraphIDSet kgIDSet)
    {
        // per caller, convert the provided kgIDSet into a subgraph spec.
        if (kgIDSet == null)
        {
            return;
        }

        (IReadOnlyList<string> entityTypeNames, IReadOnlyList<string> relationshipTypeNames) = kgIDSet.GetEntityRelationshipTypeNames();
        // Named types that are neither entity nor relationship types are skipped without any
        // error.
        foreach ((string namedTypeName, List<object> objectIDs) in kgIDSet.ToUIDDictionary())
        {
            if (entityTypeNames.Contains(namedTypeName))
            {
                IncludeNamedType(namedTypeName, objectIDs, true);
            }
            else if (relationshipTypeNames.Contains(namedTypeName))
            {
                IncludeNamedType(namedTypeName, objectIDs, false);
            }
        }
    }

    /// <summary>
    ///     Includes the named type with the provided ID values into the sub-graph. Throws if namedType is null or empty.
    /// </summary>
    /// <param name="namedType">The name.</param>
    /// <param name="uids">The IDs</param>
    /// <param name="isEntity">True if the named type is an entity, false if it is a relationship.</param>
    internal void IncludeNamedType(string namedType, IEnumerable<object> uids, bool isEntity)
    {
        // An empty name also throws ArgumentNullException, not ArgumentException.
        if (string.IsNullOrEmpty(namedType))
            throw new ArgumentNullException("namedType");

        AddFilter(namedType, KGFilterType.Include, uids, isEntity);
    }

    /// <summary>
    ///     Excludes the named type with the provided ID values from the sub-graph. Throws if namedType is null or empty.
    /// </summary>
    /// <param name="namedType">The name.</param>
    /// <param name="uids">The IDs</param>
    /// <param name="isEntity">True if the named type is an entity, false if it is a relationship.</param>
    internal void ExcludeNamedType(string namedType, IEnumerable<object> uids, bool isEntity)
    {
        if (string.IsNullOrEmpty(namedType))
            throw new ArgumentNullException("namedType");

        AddFilter(namedType, KGFilterType.Exclude, uids, isEntity);
    }

    private void AddFilter(string namedType, KGFilterType filterType, IEnumerable<object> uids, bool isEntity)
    {
        List<CIMKnowledgeGraphNamedTypeFilter> filterTypes = isEntity ? entityTypeFilters : relationshipTypeFilters;
        // A null or empty UID list becomes a filter on the whole type, not on specific instances;
        // Count() enumerates uids once, and ToArray enumerates it again.
        if (uids != null && uids.Count() > 0)
        {
            filterTypes.Add(new CIMKnowledgeGraphNamedTypeFilterByInstances()
            {
                FilterType = filterType, NamedType = namedType, InstancesIDs = uids.ToArray()
            });
        }
        else
        {
            filterTypes.Add(new CIMKnowledgeGraphNamedTypeFilterByType() { FilterType = filterType, NamedType = namedType });
        }
    }
}
