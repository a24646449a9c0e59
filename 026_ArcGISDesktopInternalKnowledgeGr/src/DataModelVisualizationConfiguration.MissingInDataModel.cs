/*
 * Compares this configuration's entity and relationship types with a knowledge graph type graph,
 * then merges the model in or extends the configured types. GetTypesMissingInDataModel walks the
 * configured entity types and relationship type groups under nested locks. It returns those not
 * marked deleted that have no name match in the type graph. GetTypesMarkedAsDeleted gathers
 * deleted types, plus surviving types with their deleted properties as children. MergeDataModel
 * chooses a full rebuild or an incremental merge and sets HasChanges, while
 * EnsureOptionalSystemProperties adds absent editor-tracking properties to every entity type and
 * relationship type group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling;
using ArcGIS.Desktop.KnowledgeGraph;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph;

public partial class DataModelVisualizationConfiguration: PropertyChangedBase
{
	/// <summary>
	/// Returns an empty list when typeGraph is null. Names are matched with a current-culture,
	/// case-insensitive comparison, so a configured "Person" matches "person" in the data model and
	/// is not reported; every reported item has UseItem set to true.
	/// </summary>
	public List<GraphItemInfo> GetTypesMissingInDataModel(TypeGraphInfo typeGraph)
	{
		var missingTypes = new List<GraphItemInfo>();
		if (typeGraph != null)
		{
			// The three locks are taken in the order entity types, relationship type groups,
			// relationship types; code that takes them together elsewhere should keep this order
			// to avoid deadlock.
			lock (_entityTypesLock)
			{
				lock (_relationshipTypeGroupsLock)
				{
					lock (_relationshipTypesLock)
					{
						foreach (var cfEntityType in _entityTypes)
						{
							var cfEntityTypeMatch = typeGraph.EntityTypes.FirstOrDefault(ent => string.Equals(ent.Name, cfEntityType.Name, StringComparison.CurrentCultureIgnoreCase));
							// if a case-insensitive match is not found
							if (cfEntityTypeMatch == null && // the current entity type is missing in the data model
							    !cfEntityType.IsDeleted && // and it was not deleted in Designer
							    !missingTypes.Any(gi => string.Equals(gi.Name, cfEntityType.Name, StringComparison.CurrentCultureIgnoreCase) && gi.ItemType == DataModelItemType.EntityType))
							{
								// Because of the duplicate check, two configured entity types
								// named "Site" and "SITE" that are both absent from the model
								// produce a single entry.
								var entityTypeInfoToTake = new GraphItemInfo
								{
									Name = cfEntityType.Name,
									ItemType = DataModelItemType.EntityType,
									UseItem = true
								};
								missingTypes.Add(entityTypeInfoToTake);
							}
						}

						// same as the for loop above but for relationship types
						foreach (var cfRelationshipTypeGroup in _relationshipTypeGroups)
						{
							// Relationships are matched at group level against
							// RelationshipTypeGroups; since the duplicate check also compares
							// ItemType, an entity type and a relationship type both named "Owns"
							// can each appear once.
							var cfRelationshipTypeGroupMatch = typeGraph.RelationshipTypeGroups.FirstOrDefault(rg => string.Equals(rg.Name, cfRelationshipTypeGroup.Name, StringComparison.CurrentCultureIgnoreCase));
							if (cfRelationshipTypeGroupMatch == null && !cfRelationshipTypeGroup.IsDeleted && !missingTypes.Any(gi => string.Equals(gi.Name, cfRelationshipTypeGroup.Name, StringComparison.CurrentCultureIgnoreCase) && gi.ItemType == DataModelItemType.RelationshipType))
							{
								var relationshipTypeInfoToTake = new GraphItemInfo
								{
									Name = cfRelationshipTypeGroup.Name,
									ItemType = DataModelItemType.RelationshipType,
									UseItem = true
								};
								missingTypes.Add(relationshipTypeInfoToTake);
							}
						}
					}
				}
			}
		}

		return missingTypes;
	}

	/// <summary>
	/// The result lists, in order, deleted entity types, then entity types holding deleted
	/// properties, then the same two sets for relationship type groups. The filters exclude each
	/// other, so a type appears either as deleted itself, without children, or as the parent of its
	/// deleted properties, never both.
	/// </summary>
	public List<GraphItemInfo> GetTypesMarkedAsDeleted()
	{
		var markedToDelete = new List<GraphItemInfo>();

		markedToDelete.AddRange(QueryEntityTypes(ent => ent.IsDeleted).Select(ent => new GraphItemInfo
		                                                                            {
			                                                                            ItemType = DataModelItemType.EntityType,
			                                                                            Name = ent.Name
		                                                                            }));

		foreach ( //find properties marked for deletion within a not deleted entity type
			var ent in QueryEntityTypes(ent => !ent.IsDeleted && ent.Properties.Any(prop => prop.IsDeleted)))
		{
			var entParent = new GraphItemInfo
			{
				ItemType = DataModelItemType.EntityType,
				Name = ent.Name
			};
			// get all properties deleted in this entity type
			foreach (var prop in ent.Properties.Where(prop => prop.IsDeleted).OrderBy(prop => prop.Name))
			{
				var propertyRow = new GraphItemInfo
				{
					ItemType = DataModelItemType.Property,
					Name = prop.Name,
					FieldType = prop.FieldType
				};
				entParent.Children.Add(propertyRow);
			}

			markedToDelete.Add(entParent);
		}

		markedToDelete.AddRange(QueryRelationshipTypeGroups(rel => rel.IsDeleted).Select(rel => new GraphItemInfo
		                                                                                  {
			                                                                                  ItemType = DataModelItemType.RelationshipType,
			                                                                                  Name = rel.Name
		                                                                                  }));

		foreach ( //find properties marked for deletion within a not deleted relationship type
			var rg in
			QueryRelationshipTypeGroups(
				rg => !rg.IsDeleted && rg.Properties.Any(prop => prop.IsDeleted)))
		{
			var entParent = new GraphItemInfo
			{
				ItemType = DataModelItemType.RelationshipType,
				Name = rg.Name
			};
			// get all properties deleted in this relationship type
			foreach (var prop in rg.Properties.Where(prop => prop.IsDeleted).OrderBy(prop => prop.Name))
			{
				var propertyRow = new GraphItemInfo
				{
					ItemType = DataModelItemType.Property,
					Name = prop.Name,
					FieldType = prop.FieldType
				};
				entParent.Children.Add(propertyRow);
			}

			markedToDelete.Add(entParent);
		}

		return markedToDelete;
	}

	/// <summary>
	/// A null typeGraph leaves the configuration untouched. RefreshAll rebuilds from an empty
	/// configuration and clears HasChanges. Any other operation merges incrementally and keeps
	/// pending changes: HasChanges ends up true if it was already true or the merge reports
	/// changes.
	/// </summary>
	public void MergeDataModel(TypeGraphInfo typeGraph, DesignerRefreshOperation refreshOperation)
    {
	    if (typeGraph != null)
	    {
		    if (refreshOperation == DesignerRefreshOperation.RefreshAll)
		    {
			    MergeDataModelIntoEmptyConfiguration(typeGraph);
			    HasChanges = false;
			    return;
		    }
		    // Captured before the merge so that a change pending before this refresh is not lost
		    // when HasChanges is reassigned below.
		    var currentValueHasChanges = _hasChanges;
		    // existing model -> model update
		    var hasChanges = MergeDataModelIntoExistingConfiguration(typeGraph, refreshOperation);
		    // Runs after the merge so that modified states are derived from the merged properties
		    // and indexes.
		    CheckModifiedStatesBasedOnPropertiesAndIndexes();
		    HasChanges = currentValueHasChanges || hasChanges;
	    }
	}

	/// <summary>
	/// A null tuple skips that property. A property is added to a type only when no existing
	/// property has exactly that name, using ordinal, case-sensitive comparison, unlike the
	/// case-insensitive type matching above. A second call with the same arguments therefore adds
	/// nothing. HasChanges is only ever set to true here, never cleared.
	/// </summary>
	public void EnsureOptionalSystemProperties(
		(string Name, quaraRel.esriFieldType FieldType, string Alias)? editorTrackingCreatorPropertyInfo, 
		(string Name, quaraRel.esriFieldType FieldType, string Alias)? editorTrackingCreateDatePropertyInfo, 
		(string Name, quaraRel.esriFieldType FieldType, string Alias)? editorTrackingEditorPropertyInfo, 
		(string Name, quaraRel.esriFieldType FieldType, string Alias)? editorTrackingEditDatePropertyInfo
	)
	{
		var changesOccurred = false;

		// The list is a snapshot taken under the locks, but the type objects are shared, so their
		// Properties lists are changed below after the locks are released.
		var typesWithSystemProperties = new List<ISupportTypeProperties>();
		lock (_entityTypesLock)
		{
			lock (_relationshipTypeGroupsLock)
			{
				typesWithSystemProperties.AddRange(_entityTypes);
				typesWithSystemProperties.AddRange(_relationshipTypeGroups.ToList());
			}
		}

		foreach (var type in typesWithSystemProperties)
		{
			if (editorTrackingCreatorPropertyInfo.HasValue)
			{
				if (!type.Properties.Any(prop => string.Equals(editorTrackingCreatorPropertyInfo.Value.Name, prop.Name)))
				{
					// The cast keeps the numeric value of the esriFieldType, so each value passed
					// must have the same number in SupportedEsriFieldType.
					var systemProperty = CreateSystemProperty(type, 
					                                              editorTrackingCreatorPropertyInfo.Value.Name, 
					                                              (SupportedEsriFieldType)editorTrackingCreatorPropertyInfo.Value.FieldType,
																  editorTrackingCreatorPropertyInfo.Value.Alias);
					type.Properties.Add(systemProperty);
					changesOccurred = true;
				}
			}
			if (editorTrackingCreateDatePropertyInfo.HasValue)
			{
				if (!type.Properties.Any(prop => string.Equals(editorTrackingCreateDatePropertyInfo.Value.Name, prop.Name)))
				{
					var systemProperty = CreateSystemProperty(type, 
														editorTrackingCreateDatePropertyInfo.Value.Name, 
(SupportedEsriFieldType)editorTrackingCreateDatePropertyInfo.Value.FieldType,
														editorTrackingCreateDatePropertyInfo.Value.Alias);
					type.Properties.Add(systemProperty);
					changesOccurred = true;
				}
			}
			if (editorTrackingEditorPropertyInfo.HasValue)
			{
				if (!type.Properties.Any(prop => string.Equals(editorTrackingEditorPropertyInfo.Value.Name, prop.Name)))
				{
					var systemProperty = CreateSystemProperty(type, 
														editorTrackingEditorPropertyInfo.Value.Name, 
(SupportedEsriFieldType)editorTrackingEditorPropertyInfo.Value.FieldType,
														editorTrackingEditorPropertyInfo.Value.Alias);
					type.Properties.Add(systemProperty);
					changesOccurred = true;
				}
			}
			if (editorTrackingEditDatePropertyInfo.HasValue)
			{
				if (!type.Properties.Any(prop => string.Equals(editorTrackingEditDatePropertyInfo.Value.Name, prop.Name)))
				{
					var systemProperty = CreateSystemProperty(type, 
														editorTrackingEditDatePropertyInfo.Value.Name, 
(SupportedEsriFieldType)editorTrackingEditDatePropertyInfo.Value.FieldType,
														editorTrackingEditDatePropertyInfo.Value.Alias);
					type.Properties.Add(systemProperty);
					changesOccurred = true;
				}
			}
		}

		// With no property added, HasChanges keeps its earlier value.
		if (changesOccurred)
		{
			HasChanges = true;
		}
	}
}
