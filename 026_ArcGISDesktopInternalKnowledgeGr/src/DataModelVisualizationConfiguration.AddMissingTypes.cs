/*
 * Merges user-chosen items from a type graph into this visualization configuration while holding
 * its entity, relationship-group and relationship locks. The steps run in order. First, selected
 * entity types that are new are added. Next, each selected relationship group is either added
 * whole or, if the configuration already has one by that name, merged endpoint by endpoint. Then
 * missing properties and indexes are added to entity types and groups already configured, and
 * finally endpoints queued in _missingEndpointRelationships are rebuilt. Every match between type
 * graph and configuration is by name, ignoring case under the current culture, because identifiers
 * on the two sides need not agree.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public partial class DataModelVisualizationConfiguration : PropertyChangedBase
  {
    /// <summary>
    /// A null typeGraph makes the call do nothing; otherwise itemsToAdd is enumerated several times
    /// and must not be null. Items with AllowSelection true are treated as whole new types, and
    /// those with AllowSelection false as types already configured whose children may be missing.
    /// </summary>
    public void AddMissingTypesToConfiguration(TypeGraphInfo typeGraph, List<GraphItemInfo> itemsToAdd)
    {
      if (typeGraph != null)
      {
        // The three locks are always taken in the same nesting order; any other code holding more
        // than one of them should keep this order so that two threads cannot each wait on the
        // other.
        lock (_entityTypesLock)
        {
          lock (_relationshipTypeGroupsLock)
          {
            lock (_relationshipTypesLock)
            {
              //Add EntityTypes with their properties/indexes that were missing in the existing visualization configuration
              foreach (var addedEntity in itemsToAdd.Where(gi => gi.ItemType == DataModelItemType.EntityType && gi.AllowSelection && gi.UseItem.HasValue ? gi.UseItem.Value : false))
              {
                // The filter parses as (EntityType && AllowSelection) ? UseItem.Value : false, so
                // an item counts only when UseItem has a value and it is true; a null UseItem
                // drops it.
                var TGEntity = typeGraph.EntityTypes.FirstOrDefault(ent => string.Equals(ent.Name, addedEntity.Name, System.StringComparison.CurrentCultureIgnoreCase));
                // A selected name with no entity type in the graph is skipped without error.
                if (TGEntity != null)
                  AddEntityType(TGEntity);
              }

              //Add RelationshipTypeGroups and RelationshipTypes that were missing in the existing visualization configuration
              foreach (var addedRelationshipTypeGroup in itemsToAdd.Where(gi => gi.ItemType == DataModelItemType.RelationshipType && gi.AllowSelection && gi.UseItem.HasValue ? gi.UseItem.Value : false))
              {
                var TGRelationshipTypeGroup = typeGraph.RelationshipTypeGroups.FirstOrDefault(rg => string.Equals(rg.Name, addedRelationshipTypeGroup.Name, System.StringComparison.CurrentCultureIgnoreCase));
                if (TGRelationshipTypeGroup != null)
                {
                  // Whether the group already exists in the configuration decides between adding
                  // it whole and merging its endpoints one by one.
                  var thisRelationshipTypeGroup = _relationshipTypeGroups.FirstOrDefault(rg => string.Equals(rg.Name, TGRelationshipTypeGroup.Name, System.StringComparison.CurrentCultureIgnoreCase));
                  if (thisRelationshipTypeGroup == null)
                  {
                    // The graph group's relationships are copied into the flat relationship list
                    // before the group itself is registered.
                    AddRelationshipTypes(TGRelationshipTypeGroup.Relationships.ToList());
                    AddRelationshipTypeGroup(TGRelationshipTypeGroup);
                  }
                  else
                  {
                    foreach (var TGEndpoint in TGRelationshipTypeGroup.Relationships)
                    {
                      // Endpoints refer to entity types by Id, so each end is found in the type
                      // graph first and then mapped to the configuration's entity of the same
                      // name. For example, graph origin Id 7 named "Person" resolving to
                      // configured "person" with Id 3 makes the endpoint point at 3.
                      var TGOrigin = typeGraph.EntityTypes.FirstOrDefault(ent => ent.Id == TGEndpoint.OriginEntityTypeId);
                      var TGDestination = typeGraph.EntityTypes.FirstOrDefault(ent => ent.Id == TGEndpoint.DestinationEntityTypeId);
                      // An endpoint whose ends cannot be found in the graph, or whose entity types
                      // are not configured, is skipped.
                      if (TGOrigin != null && TGDestination != null)
                      {
                        var configOrigin = _entityTypes.FirstOrDefault(ent => string.Equals(ent.Name, TGOrigin.Name, System.StringComparison.CurrentCultureIgnoreCase));
                        var configDestination = _entityTypes.FirstOrDefault(ent => string.Equals(ent.Name, TGDestination.Name, System.StringComparison.CurrentCultureIgnoreCase));
                        // The pair check stops a second endpoint with the same origin and
                        // destination from being added to the group.
                        if (configOrigin != null && configDestination != null && thisRelationshipTypeGroup.Relationships.FirstOrDefault(rel => rel.OriginEntityTypeId == configOrigin.Id && rel.DestinationEntityTypeId == configDestination.Id) == null)
                        {
                          // The graph's own endpoint object is rewritten in place and then stored,
                          // so after this it refers to configuration entities, not graph ones.
                          TGEndpoint.OriginEntityTypeId = configOrigin.Id;
                          TGEndpoint.OriginEntityType = configOrigin;
                          TGEndpoint.DestinationEntityTypeId = configDestination.Id;
                          TGEndpoint.DestinationEntityType = configDestination;
                          AddRelationshipType(TGEndpoint);

                          // AddRelationship can hand back a relationship it displaced; removing
                          // that from the flat list keeps the list matching the groups' contents.
                          var removedRelationship = thisRelationshipTypeGroup.AddRelationship(TGEndpoint);
                          if (removedRelationship != null)
                            RemoveRelationshipType(removedRelationship);

                        }
                      }
                    }
                  }
                }
              }

              //Add missing properties to entity types that are part of the visualization configuration already
              foreach (var existingEntityWithMissingProperties in itemsToAdd.Where(gi => gi.ItemType == DataModelItemType.EntityType && !gi.AllowSelection))
              {
                // Only children with UseItem true and no warning are merged, and only when the
                // entity exists on both sides.
                var TGEntity = typeGraph.EntityTypes.FirstOrDefault(ent => string.Equals(ent.Name, existingEntityWithMissingProperties.Name, System.StringComparison.CurrentCultureIgnoreCase));
                var configEntity = _entityTypes.FirstOrDefault(ent => string.Equals(ent.Name, existingEntityWithMissingProperties.Name, System.StringComparison.CurrentCultureIgnoreCase));
                if (TGEntity != null && configEntity != null)
                {
                  foreach (var child in existingEntityWithMissingProperties.Children.Where(child => child.UseItem.HasValue && child.UseItem.Value && !child.ShowWarning))
                  {
                    var TGProp = TGEntity.Properties.FirstOrDefault(prop => string.Equals(prop.Name, child.Name, System.StringComparison.CurrentCultureIgnoreCase));
                    var configProp = configEntity.Properties.FirstOrDefault(prop => string.Equals(prop.Name, child.Name, System.StringComparison.CurrentCultureIgnoreCase));
                    // A property is added only when the configured entity lacks one with that
                    // name, so a repeated child name is added at most once.
                    if (TGProp != null && configProp == null)
                    {
                      // The graph's property object itself is moved under the configured entity by
                      // resetting Parent, so both sides share the same instance.
                      TGProp.Parent = configEntity;
                      configEntity.Properties.Add(TGProp);
                    }
                  }
                }
              }

              //Add missing indexes to entity types that are part of the visualization configuration already
              foreach (var existingEntityWithMissingIndexes in itemsToAdd.Where(gi => gi.ItemType == DataModelItemType.EntityType && !gi.AllowSelection))
              {
                // Same selection as the property pass above, repeated so indexes are merged
                // independently of properties.
                var TGEntity = typeGraph.EntityTypes.FirstOrDefault(ent => string.Equals(ent.Name, existingEntityWithMissingIndexes.Name, System.StringComparison.CurrentCultureIgnoreCase));
                var configEntity = _entityTypes.FirstOrDefault(ent => string.Equals(ent.Name, existingEntityWithMissingIndexes.Name, System.StringComparison.CurrentCultureIgnoreCase));
                if (TGEntity != null && configEntity != null)
                {
                  foreach (var child in existingEntityWithMissingIndexes.Children.Where(child => child.UseItem.HasValue && child.UseItem.Value && !child.ShowWarning))
                  {
                    var TGIdx = TGEntity.Indexes.FirstOrDefault(idx => string.Equals(idx.Name, child.Name, System.StringComparison.CurrentCultureIgnoreCase));
                    var configIdx = configEntity.Indexes.FirstOrDefault(idx => string.Equals(idx.Name, child.Name, System.StringComparison.CurrentCultureIgnoreCase));
                    // As with properties, an index already present by name is left untouched and
                    // the graph's index object is reparented and shared.
                    if (TGIdx != null && configIdx == null)
                    {
                      TGIdx.Parent = configEntity;
                      configEntity.Indexes.Add(TGIdx);
                    }
                  }
                }
              }

              //Add missing properties to relationships that are part of the visualization configuration already
              foreach (var existingRelationshipWithMissingProperties in itemsToAdd.Where(gi => gi.ItemType == DataModelItemType.RelationshipType && !gi.AllowSelection))
              {
                // For relationships, properties live on the group, so the group is matched by the
                // item's name on both sides.
                var TGRelationshipType = typeGraph.RelationshipTypeGroups.FirstOrDefault(rg => string.Equals(rg.Name, existingRelationshipWithMissingProperties.Name, System.StringComparison.CurrentCultureIgnoreCase));
                var configRelationshipType = _relationshipTypeGroups.FirstOrDefault(rg => string.Equals(rg.Name, existingRelationshipWithMissingProperties.Name, System.StringComparison.CurrentCultureIgnoreCase));
                if (TGRelationshipType != null && configRelationshipType != null)
                {
                  foreach (var child in existingRelationshipWithMissingProperties.Children.Where(child => child.UseItem.HasValue && child.UseItem.Value && !child.ShowWarning))
                  {
                    var TGProp = TGRelationshipType.Properties.FirstOrDefault(prop => string.Equals(prop.Name, child.Name, System.StringComparison.CurrentCultureIgnoreCase));
                    var configProp = configRelationshipType.Properties.FirstOrDefault(prop => string.Equals(prop.Name, child.Name, System.StringComparison.CurrentCultureIgnoreCase));
                    // A property is added only when the configured group has none of that name.
                    if (TGProp != null && configProp == null)
                    {
                      TGProp.Parent = configRelationshipType;
                      configRelationshipType.Properties.Add(TGProp);
                    }
                  }
                }
              }

              //Add missing indexes to relationships that are part of the visualization configuration already
              foreach (var existingRelationshipWithMissingIndexes in itemsToAdd.Where(gi => gi.ItemType == DataModelItemType.RelationshipType && !gi.AllowSelection))
              {
                // Indexes of relationship groups follow the same name matching and sharing as
                // their properties.
                var TGRelationshipType = typeGraph.RelationshipTypeGroups.FirstOrDefault(rg => string.Equals(rg.Name, existingRelationshipWithMissingIndexes.Name, System.StringComparison.CurrentCultureIgnoreCase));
                var configRelationshipType = _relationshipTypeGroups.FirstOrDefault(rg => string.Equals(rg.Name, existingRelationshipWithMissingIndexes.Name, System.StringComparison.CurrentCultureIgnoreCase));
                if (TGRelationshipType != null && configRelationshipType != null)
                {
                  foreach (var child in existingRelationshipWithMissingIndexes.Children.Where(child => child.UseItem.HasValue && child.UseItem.Value && !child.ShowWarning))
                  {
                    var TGIdx = TGRelationshipType.Indexes.FirstOrDefault(idx => string.Equals(idx.Name, child.Name, System.StringComparison.CurrentCultureIgnoreCase));
                    var configIdx = configRelationshipType.Indexes.FirstOrDefault(idx => string.Equals(idx.Name, child.Name, System.StringComparison.CurrentCultureIgnoreCase));
                    // Only an index missing by name from the configured group is taken over from
                    // the graph.
                    if (TGIdx != null && configIdx == null)
                    {
                      TGIdx.Parent = configRelationshipType;
                      configRelationshipType.Indexes.Add(TGIdx);
                    }
                  }
                }
              }

              // Each key is a relationship group name, and each value holds endpoints that name
              // their origin and destination entity types. This pass comes last, so entity types
              // and groups added by the earlier passes can already be resolved here.
              foreach (var missingEndpointType in _missingEndpointRelationships.Keys)
              {
                foreach (var missingEndpoint in _missingEndpointRelationships[missingEndpointType])
                {
                  // The group lookup is repeated for each endpoint; a name with no configured
                  // group skips that endpoint.
                  var configRelationshipType = _relationshipTypeGroups.FirstOrDefault(rtg => string.Equals(rtg.Name, missingEndpointType, System.StringComparison.CurrentCultureIgnoreCase));
                  if (configRelationshipType != null)
                  {
                    // Both ends must already be configured entity types; an endpoint that still
                    // cannot be resolved is left out.
                    var configOriginEntity = _entityTypes.FirstOrDefault(ent => string.Equals(ent.Name, missingEndpoint.OriginEntityTypeName, System.StringComparison.CurrentCultureIgnoreCase));
                    var configDestinationEntity = _entityTypes.FirstOrDefault(ent => string.Equals(ent.Name, missingEndpoint.DestinationEntityTypeName, System.StringComparison.CurrentCultureIgnoreCase));
                    if (configOriginEntity != null && configDestinationEntity != null && configRelationshipType.Relationships.FirstOrDefault(rel => rel.OriginEntityTypeId == configOriginEntity.Id && rel.DestinationEntityTypeId == configDestinationEntity.Id) == null)
                    {
                      // Unlike the merge above, this creates a new endpoint object. It skips a
                      // connection the group already holds and removes a relationship type
                      // displaced by AddRelationship from the flat list.
                      var endpoint = new RelationshipTypeInfo();
                      // The new endpoint takes the group's name and the configured entities' Ids,
                      // so it agrees with the pair check just made.
                      endpoint.Name = missingEndpointType;
                      endpoint.OriginEntityTypeId = configOriginEntity.Id;
                      endpoint.OriginEntityType = configOriginEntity;
                      endpoint.DestinationEntityTypeId = configDestinationEntity.Id;
                      endpoint.DestinationEntityType = configDestinationEntity;
                      var displacedRelationship = configRelationshipType.AddRelationship(endpoint);
                      if (displacedRelationship != null)
                        RemoveRelationshipType(displacedRelationship);
                      // The new endpoint joins the flat list only after the group has accepted it
                      // and any displaced relationship has been dropped.
                      AddRelationshipType(endpoint);
                    }
                  }
                }
              }
            }
          }
        }
      }
    }
  }
}
