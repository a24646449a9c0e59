using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// internal interface for LinkChart
  /// </summary>
  public interface IInternalLinkChart
  {
    #region Entities

    /// <summary>
    /// inserts an entity to a link chart
    /// </summary>
    /// <param name="entity">LinkChartEntity to add</param>
    void InsertEntity(CIMLinkChartEntity entity);
    /// <summary>
    /// inserts an entity to a link chart
    /// </summary>
    /// <param name="entity">LinkChartEntity to add</param>
    Task InsertEntityAsync(CIMLinkChartEntity entity);

    /// <summary>
    /// removes an entity from a link chart
    /// </summary>
    /// <param name="entity">LinkChartEntity to remove</param>
    void RemoveEntity(LinkChartEntity entity);

    /// <summary>
    /// removes an entity from a link chart
    /// </summary>
    /// <param name="entity">LinkChartEntity to remove</param>
    Task RemoveEntityAsync(LinkChartEntity entity);

    /// <summary>
    /// removes an array of entities from a link chart
    /// </summary>
    /// <param name="entities">LinkChartEntities to remove</param>
    void RemoveEntities(LinkChartEntity[] entities);

    /// <summary>
    /// removes an array of entities from a link chart
    /// </summary>
    /// <param name="entities">LinkChartEntities to remove</param>
    Task RemoveEntitiesAsync(LinkChartEntity[] entities);

    #endregion

    #region Relationships
    /// <summary>
    /// inserts a relationship into the link chart
    /// </summary>
    /// <param name="relationship">CIMLinkChartRelationship to insert</param>
    void InsertRelationship(CIMLinkChartRelationship relationship);

    /// <summary>
    /// inserts a relationship into the link chart
    /// </summary>
    /// <param name="relationship">CIMLinkChartRelationship to insert</param>
    Task InsertRelationshipAsync(CIMLinkChartRelationship relationship);

    /// <summary>
    /// removes a relationship from the link chart
    /// </summary>
    /// <param name="relationship">LinkChartRelationship to remove</param>
    void RemoveRelationship(LinkChartRelationship relationship);

    /// <summary>
    /// removes a relationship from the link chart
    /// </summary>
    /// <param name="relationship">LinkChartRelationship to remove</param>
    Task RemoveRelationshipAsync(LinkChartRelationship relationship);

    /// <summary>
    /// removes an array of relationships from the link chart
    /// </summary>
    /// <param name="relationships">An array of LinkChartRelationship to remove</param>
    void RemoveRelationships(LinkChartRelationship[] relationships);
    /// <summary>
    /// removes an array of relationships from the link chart
    /// </summary>
    /// <param name="relationships">An array of LinkChartRelationship to remove</param>
    Task RemoveRelationshipsAsync(LinkChartRelationship[] relationships);
    #endregion

    #region Updating LinkChart

    /// <summary>
    /// Updates a single link chart property
    /// </summary>
    void UpdateLinkChart(LinkChartProperty prop, object value);

    /// <summary>
    /// Updates a single link chart property asynchronously
    /// </summary>
    Task UpdateLinkChartAsync(LinkChartProperty prop, object value);

    /// <summary>
    /// Updates link chart properties
    /// </summary>
    void UpdateLinkChart(LinkChartProperty[] props, object[] values);

    /// <summary>
    /// Updates link chart properties asynchronously
    /// </summary>
    Task UpdateLinkChartAsync(LinkChartProperty[] props, object[] values);

    /// <summary>
    /// Updates link chart entity property
    /// </summary>
    void UpdateEntities(LinkChartEntity[] entities,
                        LinkChartEntityProperty prop, object value);

    /// <summary>
    /// Updates a link chart entity property asynchronously
    /// </summary>
    Task UpdateEntitiesAsync(LinkChartEntity[] entities,
                              LinkChartEntityProperty prop, object value);

    /// <summary>
    /// Updates a link chart entity property
    /// </summary>
    void UpdateEntities(LinkChartEntity[] entities,
                        LinkChartEntityProperty prop, object[] values);

    /// <summary>
    /// Updates a link chart entity property asynchronously
    /// </summary>
    Task UpdateEntitiesAsync(LinkChartEntity[] entities,
                              LinkChartEntityProperty prop, object[] values);

    /// <summary>
    /// Updates multiple link chart entity properties
    /// </summary>
    void UpdateEntities(LinkChartEntity[] entities,
                        LinkChartEntityProperty[] props, object[] values);

    /// <summary>
    /// Updates multiple link chart entity properties asynchronously
    /// </summary>
    Task UpdateEntitiesAsync(LinkChartEntity[] entities,
                              LinkChartEntityProperty[] props, object[] values);

    /// <summary>
    /// Updates link chart relationship property
    /// </summary>
    void UpdateRelationships(LinkChartRelationship[] relationships,
                             LinkChartRelationshipProperty prop, object value);

    /// <summary>
    /// Updates a link chart relationship property asynchronously
    /// </summary>
    Task UpdateRelationshipsAsync(LinkChartRelationship[] relationships,
                                  LinkChartRelationshipProperty prop, object value);

    /// <summary>
    /// Updates link chart relationship property
    /// </summary>
    void UpdateRelationships(LinkChartRelationship[] relationships,
                             LinkChartRelationshipProperty prop, object[] values);

    /// <summary>
    /// Updates link chart relationship property
    /// </summary>
    Task UpdateRelationshipsAsync(LinkChartRelationship[] relationships,
                                  LinkChartRelationshipProperty prop, object[] values);

    /// <summary>
    /// Updates multiple link chart relationship properties
    /// </summary>
    void UpdateRelationships(LinkChartRelationship[] relationships,
                             LinkChartRelationshipProperty[] props, object[] values);

    /// <summary>
    /// Updates multiple link chart relationship properties asynchronously
    /// </summary>
    Task UpdateRelationshipsAsync(LinkChartRelationship[] relationships,
                                  LinkChartRelationshipProperty[] props, object[] values);
    #endregion

    #region Filters
    /// <summary>
    /// Inserts a new filter group
    /// </summary>
    /// <param name="filterGroup">CIMLinkChartFilterGroup to insert</param>
    void InsertFilterGroup(CIMLinkChartFilterGroup filterGroup);

    /// <summary>
    /// Inserts a new filter group
    /// </summary>
    /// <param name="filterGroup">CIMLinkChartFilterGroup to insert</param>
    Task InsertFilterGroupAsync(CIMLinkChartFilterGroup filterGroup);

    /// <summary>
    /// Remove an existing filter group
    /// </summary>
    /// <param name="filterGroup">LinkChartFilterGroup to remove</param>
    void RemoveFilterGroup(LinkChartFilterGroup filterGroup);

    /// <summary>
    /// Remove an existing filter group
    /// </summary>
    /// <param name="filterGroup">LinkChartFilterGroup to remove</param>
    Task RemoveFilterGroupAsync(LinkChartFilterGroup filterGroup);

    /// <summary>
    /// Remove an array of filter groups
    /// </summary>
    /// <param name="filterGroups">An array of LinkChartFilterGroups to remove</param>
    void RemoveFilterGroups(LinkChartFilterGroup[] filterGroups);

    /// <summary>
    /// Remove an array of filter groups
    /// </summary>
    /// <param name="filterGroups">An array of LinkChartFilterGroups to remove</param>
    Task RemoveFilterGroupsAsync(LinkChartFilterGroup[] filterGroups);

    /// <summary>
    /// Update a filter group
    /// </summary>
    /// <param name="filterGroup">LinkChartFilterGroup to update</param>
    /// <param name="prop">LinkChartFilterGroupProperty specifying the property to update</param>
    /// <param name="value">Object specifying the new value</param>
    void UpdateFilterGroup(LinkChartFilterGroup filterGroup,
                           LinkChartFilterGroupProperty prop, object value);

    /// <summary>
    /// Updates a filter group
    /// </summary>
    /// <param name="filterGroups">LinkChartFilterGroup to update</param>
    /// <param name="prop">LinkChartFilterGroupProperty specifying the property to update</param>
    /// <param name="value">Object specifying the new value</param>
    Task UpdateFilterGroupAsync(LinkChartFilterGroup filterGroups,
                                LinkChartFilterGroupProperty prop, object value);

    /// <summary>
    /// Updates an array of filter groups
    /// </summary>
    /// <param name="filterGroups">array of LinkChartFilterGroup to update</param>
    /// <param name="props">LinkChartFilterGroupProperty specifying the property to update</param>
    /// <param name="values">Object specifying the new values</param>
    void UpdateFilterGroups(LinkChartFilterGroup[] filterGroups,
                            LinkChartFilterGroupProperty[] props, object[] values);

    /// <summary>
    /// Updates an array of filter groups
    /// </summary>
    /// <param name="filterGroups">array of LinkChartFilterGroup to update</param>
    /// <param name="props">LinkChartFilterGroupProperty specifying the property to update</param>
    /// <param name="values">Object specifying the new values</param>
    Task UpdateFilterGroupsAsync(LinkChartFilterGroup[] filterGroups,
                                  LinkChartFilterGroupProperty[] props, object[] values);

    /// <summary>
    /// Inserts a new filter
    /// </summary>
    /// <param name="filterGroupId">ID of the CIMLinkChartFilterGroup to add the filter to</param>
    /// <param name="filter">CIMLinkChartFilter to insert</param>
    void InsertFilter(string filterGroupId, CIMLinkChartFilter filter);

    /// <summary>
    /// Inserts a new filter
    /// </summary>
    /// <param name="filterGroupId">ID of the CIMLinkChartFilterGroup to add the filter to</param>
    /// <param name="filter">CIMLinkChartFilter to insert</param>
    Task InsertFilterAsync(string filterGroupId, CIMLinkChartFilter filter);

    /// <summary>
    /// Remove a filter
    /// </summary>
    /// <param name="filter">LinkChartFilter to remove</param>
    void RemoveFilter(LinkChartFilter filter);

    /// <summary>
    /// Remove a filter
    /// </summary>
    /// <param name="filter">LinkChartFilter to remove</param>
    Task RemoveFilterAsync(LinkChartFilter filter);

    /// <summary>
    /// Remove an array of filters
    /// </summary>
    /// <param name="filters">An array of LinkChartFilters to remove</param>
    void RemoveFilters(LinkChartFilter[] filters);

    /// <summary>
    /// Remove an array of filters
    /// </summary>
    /// <param name="filters">An array of LinkChartFilters to remove</param>
    Task RemoveFiltersAsync(LinkChartFilter[] filters);

    /// <summary>
    /// Update a filter
    /// </summary>
    /// <param name="filter">LinkChartFilter to update</param>
    /// <param name="prop">LinkChartFilterProperty specifying the property to update</param>
    /// <param name="value">Object specifying the new value</param>
    void UpdateFilter(LinkChartFilter filter,
                      LinkChartFilterProperty prop, object value);

    /// <summary>
    /// Updates a filter
    /// </summary>
    /// <param name="filter">LinkChartFilter to update</param>
    /// <param name="prop">LinkChartFilterProperty specifying the property to update</param>
    /// <param name="value">Object specifying the new value</param>
    Task UpdateFilterAsync(LinkChartFilter filter,
                           LinkChartFilterProperty prop, object value);

    /// <summary>
    /// Updates an array of filters
    /// </summary>
    /// <param name="filters">Array of LinkChartFilter to update</param>
    /// <param name="props">LinkChartFilterProperty specifying the property to update</param>
    /// <param name="values">Object specifying the new values</param>
    void UpdateFilters(LinkChartFilter[] filters,
                       LinkChartFilterProperty[] props, object[] values);

    /// <summary>
    /// Updates an array of filters
    /// </summary>
    /// <param name="filters">Array of LinkChartFilter to update</param>
    /// <param name="props">LinkChartFilterProperty specifying the property to update</param>
    /// <param name="values">Object specifying the new values</param>
    Task UpdateFiltersAsync(LinkChartFilter[] filters,
                            LinkChartFilterProperty[] props, object[] values);

    #endregion


    /// <summary>
    /// Points the link chart at its GraphML source. Only the URI is set here; reading or creating
    /// the file is a separate step, done through the map's GetLinkChartGraphMLPath and
    /// CreateLinkChartGraphML. Keep the value a URI or path string, since the map's helpers take
    /// the stored CIM path and resolve it to a file.
    /// </summary>
    void SetGraphMLURI(string graphMLURI);

    /// <summary>
    /// Selects the layout algorithm used to arrange entities and relationships. This member sets
    /// only the algorithm value; whether the chart is laid out again is not decided by this
    /// interface, so callers that need the new layout should not assume it appears at once.
    /// </summary>
    void SetLayoutAlgorithm(LinkChartLayoutAlgorithm layoutAlgorithm);

    /// <summary>
    /// Locks or unlocks the link chart. The flag is set on its own, so a caller that edits
    /// entities, relationships or filters through this interface should check the locked state
    /// itself rather than expect the setter to block anything.
    /// </summary>
    void SetLocked(bool locked);

    /// <summary>
    /// Turns interactive layout mode on or off. It is independent of the chosen layout algorithm:
    /// changing one does not change the other, and both can be set in either order.
    /// </summary>
    void SetInteractiveLayoutMode(bool interactiveLayoutMode);

    /// <summary>
    /// Switches minimum-link filtering on or off. It pairs with SetMinLinks: the threshold is
    /// stored separately from this flag, so setting a threshold while the flag is false stores the
    /// number without enabling the filter, and turning the flag on later uses whatever threshold
    /// was last set.
    /// </summary>
    void SetFilterByMinLinks(bool filterByMinLinks);

    /// <summary>
    /// Sets the minimum link count used when filtering by minimum links is enabled. The parameter
    /// is a plain int with no range stated here, so zero and negative values are not rejected by
    /// the signature; callers should pass a count that makes sense for the chart, for example 2 to
    /// keep entities with at least two links.
    /// </summary>
    void SetMinLinks(int minLinks);

    /// <summary>
    /// Replaces the visible viewport of the link chart with the given CIM viewport definition. The
    /// whole viewport object is passed, not a delta, so callers that want to change one part should
    /// start from the current viewport and modify that.
    /// </summary>
    void SetViewport(CIMLinkChartViewport viewport);

  }
}
