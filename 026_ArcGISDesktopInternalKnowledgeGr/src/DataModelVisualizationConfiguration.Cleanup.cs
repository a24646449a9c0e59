/*
 * Keeps the configuration's entity types, relationship type groups and relationship types in step
 * with a data model. It removes types that are gone, recomputes modified flags from property and
 * index changes, clears aggregated properties, indexes and relationships, applies service index
 * capabilities and requests validation. Each collection has its own lock, and where more than one
 * is held at once they are taken in the order entity types, relationship type groups, relationship
 * types. MergeDataModelIntoEmptyConfiguration clears all three collections and refills them from a
 * type graph, adding each group's relationship types before the group.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public partial class DataModelVisualizationConfiguration : PropertyChangedBase
    {
        // remove entity and relationship types that are no longer part of the data model
        public void RemoveMissingTypesFromConfiguration(TypeGraphInfo typeGraph, List<GraphItemInfo> itemsToRemove)
        {
            // A null typeGraph makes the whole method do nothing, and typeGraph is not read past
            // this check; itemsToRemove is enumerated only when it is non-null.
            if(typeGraph != null)
            {
                foreach(GraphItemInfo deletedEntity in itemsToRemove.Where(gi=>gi.ItemType == DataModelItemType.EntityType))
                {
                    // Names match case-insensitively under the current culture, so a deleted item
                    // named "Person" removes an entity type named "person"; only the first match
                    // is removed for each deleted item.
                    EntityTypeInfo entityType = QueryEntityTypes(ent => String.Equals(ent.Name, deletedEntity.Name, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
                    if (entityType != null)
                    {
                        RemoveEntityType(entityType);
                    }


                }

                foreach (GraphItemInfo deletedRelationshipTypeGroup in itemsToRemove.Where(gi => gi.ItemType == DataModelItemType.RelationshipType))
                {
                    // Deleted items of relationship type kind are matched against group names, not
                    // individual relationship type names.
                    RelationshipTypeGroupInfo relationshipTypeGroup = QueryRelationshipTypeGroups(rg => String.Equals(rg.Name, deletedRelationshipTypeGroup.Name, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();
                    if (relationshipTypeGroup != null)
                    {
                        // The group's relationship types are removed from the configuration before
                        // the group itself.
                        foreach (RelationshipTypeInfo rel in relationshipTypeGroup.Relationships)
                        {
                            RemoveRelationshipType(rel);
                        }

                        RemoveRelationshipTypeGroup(relationshipTypeGroup);
                    }


                }
            }
        }


        // checks to see if modified states need set based on properties and indexes and not just types
        public void CheckModifiedStatesBasedOnPropertiesAndIndexes()
        {
            lock (_entityTypesLock)
            {
                lock(_relationshipTypeGroupsLock)
                {
                    lock (_relationshipTypesLock)
                    {
                        foreach (EntityTypeInfo et in _entityTypes)
                        {
                            // New and deleted types keep their flags untouched. For other types
                            // IsModified is overwritten both ways: a type with no new, deleted or
                            // modified property or index ends up with IsModified false, even if it
                            // was true before.
                            if (et.IsNew == false && et.IsDeleted == false)
                            {
                                et.IsModified = (et.Properties.Any(prop => prop.IsNew || prop.IsDeleted || prop.IsModified) || et.Indexes.Any(idx => idx.IsNew || idx.IsDeleted || idx.IsModified));
                            }
                        }
                        foreach (RelationshipTypeGroupInfo rtg in _relationshipTypeGroups)
                        {
                            if (rtg.IsNew == false && rtg.IsDeleted == false)
                            {
                                rtg.IsModified = (rtg.Properties.Any(prop => prop.IsNew || prop.IsDeleted || prop.IsModified) || rtg.Indexes.Any(idx => idx.IsNew || idx.IsDeleted || idx.IsModified));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears aggregated properties on every entity type and relationship type group while
        /// holding both locks.
        /// </summary>
        public void CleanupAggregatedProperties()
        {

            lock (_entityTypesLock)
            {
                lock (_relationshipTypeGroupsLock)
                {
                    Utilities.ForEach(_entityTypes, (ent => { ent.ClearAggregatedProperties(); }));
                    Utilities.ForEach(_relationshipTypeGroups, (rg => { rg.ClearAggregatedProperties(); }));
                }
            }

        }

        /// <summary>
        /// Same pattern as CleanupAggregatedProperties, but for aggregated indexes.
        /// </summary>
        public void CleanupAggregatedIndexes()
        {
            lock (_entityTypesLock)
            {
                lock(_relationshipTypeGroupsLock)
                {
            
            
                Utilities.ForEach(_entityTypes, (ent => { ent.ClearAggregatedIndexes(); }));
                    Utilities.ForEach(_relationshipTypeGroups, (rg=> { rg.ClearAggregatedIndexes(); })); 
                }
            }
        }

        /// <summary>
        /// Only relationship type groups carry aggregated relationships, so only their lock is
        /// taken.
        /// </summary>
        public void CleanupAggregatedRelationships()
        {
            lock (_relationshipTypeGroupsLock)
            {
                Utilities.ForEach(_relationshipTypeGroups, (rg => { rg.ClearAggregatedRelationships(); }));
            }
        }

        /// <summary>
        /// The two locks are taken one after the other, not nested, so the entity type pass and the
        /// group pass are not atomic with each other.
        /// </summary>
        public void ConfigureIndexes(bool serviceSupportsDescendingIndexes, bool serviceSupportsRelationshipIndexes, bool serviceSupportsRelationshipsUniqueConstraints)
        {

            lock(_entityTypesLock)
            {
                foreach (EntityTypeInfo et in _entityTypes)
                {
                    et.ConfigureIndexes(serviceSupportsDescendingIndexes, serviceSupportsRelationshipIndexes, serviceSupportsRelationshipsUniqueConstraints);
                }
            }

            lock (_relationshipTypeGroupsLock)
            {
                foreach (RelationshipTypeGroupInfo rg in _relationshipTypeGroups)
                {
                    rg.ConfigureIndexes(serviceSupportsDescendingIndexes, serviceSupportsRelationshipIndexes, serviceSupportsRelationshipsUniqueConstraints);
                }
            }
        }

        public void ValidateAllTypes()
        {
            List<EntityTypeInfo> entityTypesCopy;

            lock (_entityTypesLock)
            {
                // The snapshot lets Type_ValidationRequested run without holding _entityTypesLock.
                // Entity types added after the copy are not validated in this pass.
                entityTypesCopy = _entityTypes.ToList();
            }

            // quick validation of all entity types currently in the configuration
            foreach (var ent in entityTypesCopy)
            {
                Type_ValidationRequested(ent);
            }
        }

        /// <summary>
        /// typeGraph is dereferenced directly and must be non-null.
        /// </summary>
        private void MergeDataModelIntoEmptyConfiguration(TypeGraphInfo typeGraph )
        {
            ClearEntityTypes(); //clear types will clear the props also raising potential notifications
            AddEntityTypes(typeGraph.EntityTypes);

            //relationships
            
            ClearRelationshipTypeGroups();
            // Both relationship collections are emptied before any group is re-added, so no stale
            // type stays linked to a new group.
            ClearRelationshipTypes();

            foreach (RelationshipTypeGroupInfo group in typeGraph.RelationshipTypeGroups)
            {
                //group import comes with new types to add as well
                if(group.Relationships.Count > 0)
                {
                    // ToList passes a copy of the group's relationships rather than the group's
                    // own collection.
                    AddRelationshipTypes(group.Relationships.ToList());
                }
                else
                {
                    //we cant have a group yet without rel types so add this "shell" type
                    RelationshipTypeInfo rti = new RelationshipTypeInfo { OriginEntityTypeId = Guid.Empty, DestinationEntityTypeId = Guid.Empty, Name = group.Name, IsSystemMaintained = group.IsSystemMaintained };
                    // The shell type has empty origin and destination ids and takes the group's
                    // name and IsSystemMaintained flag. It is attached to the group and to the
                    // configuration, so a group with zero relationships still arrives with exactly
                    // one.
                    group.AddRelationship(rti);
                    AddRelationshipType(rti);
                }
                
                // add relationship group after type for use in relationships
                AddRelationshipTypeGroup(group);
            }
        }
    }
}
