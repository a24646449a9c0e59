/*
 * Compares a type graph with this configuration's entity types and relationship type groups and
 * returns GraphItemInfo entries for what the configuration lacks or holds differently. Names are
 * matched case-insensitively under the current culture. A type missing from the configuration
 * becomes one selectable top-level item. A type that is present but has new or retyped properties
 * or new indexes becomes a non-selectable parent with name-sorted children. Relationship groups
 * are also reported when they gain a new origin/destination pairing. The three configuration locks
 * are held for the whole comparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	public partial class DataModelVisualizationConfiguration : PropertyChangedBase
	{
		/// <summary>
		/// Never returns null: a null typeGraph, or a graph that matches the configuration, yields
		/// an empty list. Entity type items come before relationship items, each in the type
		/// graph's order.
		/// </summary>
		public List<GraphItemInfo> GetTypesMissingInConfiguration(TypeGraphInfo typeGraph)
		{
			List<GraphItemInfo> collection = new List<GraphItemInfo>();
			if (typeGraph != null)
			{
				// The locks are always nested as entity types, then groups, then relationship
				// types, so readers of the configured collections see a consistent snapshot. Any
				// other code that takes more than one of them should use the same order.
				lock (_entityTypesLock)
				{
					lock (_relationshipTypeGroupsLock)
					{
						lock (_relationshipTypesLock)
						{
							foreach (EntityTypeInfo dmEntityType in typeGraph.EntityTypes)
							{
								// Matching is by name, not by Id, so "Person" in the graph matches
								// "person" in the configuration.
								EntityTypeInfo entityTypeInfo = _entityTypes.FirstOrDefault((EntityTypeInfo ent) => string.Equals(ent.Name, dmEntityType.Name, StringComparison.CurrentCultureIgnoreCase));
								if (entityTypeInfo == null)
								{
									// System-maintained types are never offered. The
									// name-and-ItemType check keeps one item per name even if the
									// graph lists a type twice.
									if (!dmEntityType.IsSystemMaintained && !collection.Any((GraphItemInfo gi) => string.Equals(gi.Name, dmEntityType.Name, StringComparison.CurrentCultureIgnoreCase) && gi.ItemType == DataModelItemType.EntityType))
									{
										GraphItemInfo newItem = new GraphItemInfo
										{
											Name = dmEntityType.Name,
											ItemType = DataModelItemType.EntityType,
											UseItem = true,
											AllowNull = false,
											AllowSelection = true
										};
										collection.Add(newItem);
									}
									// A wholly missing type is reported as one item, so its
									// properties and indexes are not compared.
									continue;
								}
								// Children for an existing type are collected here, and a parent
								// item is emitted only if some child is found.
								List<GraphItemInfo> propertyItems = new List<GraphItemInfo>();
								foreach (TypePropertyInfo dmProperty in dmEntityType.Properties)
								{
									TypePropertyInfo typePropertyInfo = entityTypeInfo.Properties.FirstOrDefault((TypePropertyInfo prop) => string.Equals(prop.Name, dmProperty.Name, StringComparison.CurrentCultureIgnoreCase));
									if (typePropertyInfo == null)
									{
										// Reserved system property names are skipped, so they
										// never appear as new properties.
										if (!_systemReservedPropertyNames.Any((string pn) => string.Equals(pn, dmProperty.Name, StringComparison.CurrentCultureIgnoreCase)))
										{
											GraphItemInfo propertyItem;
											// A new geometry property is shown with a warning and
											// cannot be selected. Any other new property is
											// selectable.
											if (dmProperty.IsGeometryProperty)
											{
												propertyItem = new GraphItemInfo
												{
													Name = dmProperty.Name,
													ItemType = DataModelItemType.Property,
													UseItem = true,
													AllowSelection = false,
													AllowNull = false,
													FieldType = dmProperty.FieldType,
													Level = 1,
													ShowWarning = true,
													WarningDescription = Resources.DataModel_GeometryTypeImmutableWarning
												};
											}
											else
											{
												GraphItemInfo plainPropertyItem = new GraphItemInfo
												{
													Name = dmProperty.Name,
													ItemType = DataModelItemType.Property,
													UseItem = true,
													AllowSelection = true,
													AllowNull = false,
													FieldType = dmProperty.FieldType,
													Level = 1
												};
												propertyItem = plainPropertyItem;
											}
											GraphItemInfo missingPropertyItem = propertyItem;
											propertyItems.Add(missingPropertyItem);
										}
										continue;
									}
									// A property that exists on both sides is compared by
									// FieldType unless it is a geometry property. Geometry
									// properties are compared by GeometryType below instead. The
									// two tests exclude each other, so each property yields at
									// most one item.
									if (!dmProperty.IsGeometryProperty && dmProperty.FieldType != typePropertyInfo.FieldType)
									{
										GraphItemInfo newItem = new GraphItemInfo
										{
											Name = dmProperty.Name,
											ItemType = DataModelItemType.Property,
											UseItem = true,
											AllowSelection = false,
											AllowNull = false,
											FieldType = dmProperty.FieldType,
											Level = 1,
											ShowWarning = true,
											WarningDescription = Resources.DataModel_DataTypeImmutableWarning
										};
										propertyItems.Add(newItem);
									}
									// A geometry property whose GeometryType differs from the
									// configured one gets the same immutable-geometry warning as a
									// new geometry property.
									if (dmProperty.IsGeometryProperty && dmProperty.GeometryType != typePropertyInfo.GeometryType)
									{
										GraphItemInfo newItem = new GraphItemInfo
										{
											Name = dmProperty.Name,
											ItemType = DataModelItemType.Property,
											UseItem = true,
											AllowSelection = false,
											AllowNull = false,
											FieldType = dmProperty.FieldType,
											Level = 1,
											ShowWarning = true,
											WarningDescription = Resources.DataModel_GeometryTypeImmutableWarning
										};
										propertyItems.Add(newItem);
									}
								}
								List<GraphItemInfo> indexItems = new List<GraphItemInfo>();
								foreach (TypeIndexInfo dmIndex in dmEntityType.Indexes)
								{
									// An index is reported only if the configured type has no
									// index of that name and its name starts with none of the
									// reserved prefixes.
									if (entityTypeInfo.Indexes.FirstOrDefault((TypeIndexInfo idx) => string.Equals(idx.Name, dmIndex.Name, StringComparison.CurrentCultureIgnoreCase)) == null && !KnowledgeGraphConstants.ReservedPropertyNamePrefix.Any((string prefix) => dmIndex.Name.StartsWith(prefix, StringComparison.CurrentCultureIgnoreCase)))
									{
										GraphItemInfo indexItem = new GraphItemInfo
										{
											Name = dmIndex.Name,
											ItemType = DataModelItemType.Index,
											UseItem = true,
											AllowSelection = true,
											AllowNull = false,
											Level = 1
										};
										indexItems.Add(indexItem);
									}
								}
								// UseItem starts as null on the parent, which AllowNull permits.
								// The parent itself cannot be selected; only its children carry
								// the choice.
								if (propertyItems.Any() || indexItems.Any())
								{
									GraphItemInfo entityItem = new GraphItemInfo
									{
										Name = entityTypeInfo.Name,
										ItemType = DataModelItemType.EntityType,
										UseItem = null,
										AllowSelection = false,
										AllowNull = true
									};
									if (propertyItems.Any())
									{
										// Properties are added first and then indexes, each sorted
										// by name. For example, properties "b", "a" and index "c"
										// give children a, b, c.
										entityItem.Children.AddRange(from prop in propertyItems
										                           orderby prop.Name
										                           select prop);
									}
									if (indexItems.Any())
									{
										entityItem.Children.AddRange(from idx in indexItems
										                           orderby idx.Name
										                           select idx);
									}
									collection.Add(entityItem);
								}
							}
							// Relationship type groups follow the same rules as entity types. The
							// duplicate check here uses the RelationshipType item kind.
							foreach (RelationshipTypeGroupInfo dmRelationshipTypeGroup in typeGraph.RelationshipTypeGroups)
							{
								RelationshipTypeGroupInfo relationshipTypeGroupInfo = _relationshipTypeGroups.FirstOrDefault((RelationshipTypeGroupInfo rg) => string.Equals(rg.Name, dmRelationshipTypeGroup.Name, StringComparison.CurrentCultureIgnoreCase));
								// A group missing from the configuration is reported whole, so its
								// properties, indexes and endpoints are not examined.
								if (relationshipTypeGroupInfo == null)
								{
									if (!dmRelationshipTypeGroup.IsSystemMaintained && !collection.Any((GraphItemInfo gi) => string.Equals(gi.Name, dmRelationshipTypeGroup.Name, StringComparison.CurrentCultureIgnoreCase) && gi.ItemType == DataModelItemType.RelationshipType))
									{
										GraphItemInfo relationshipItem = new GraphItemInfo
										{
											Name = dmRelationshipTypeGroup.Name,
											ItemType = DataModelItemType.RelationshipType,
											UseItem = true,
											AllowSelection = true,
											AllowNull = false
										};
										collection.Add(relationshipItem);
									}
									continue;
								}
								List<GraphItemInfo> relationshipPropertyItems = new List<GraphItemInfo>();
								foreach (TypePropertyInfo dmProperty2 in dmRelationshipTypeGroup.Properties)
								{
									TypePropertyInfo typePropertyInfo2 = relationshipTypeGroupInfo.Properties.FirstOrDefault((TypePropertyInfo prop) => string.Equals(prop.Name, dmProperty2.Name, StringComparison.CurrentCultureIgnoreCase));
									if (typePropertyInfo2 == null)
									{
										// Unlike entity types, a new relationship property is
										// always selectable, geometry or not.
										if (!_systemReservedPropertyNames.Any((string pn) => string.Equals(pn, dmProperty2.Name, StringComparison.CurrentCultureIgnoreCase)))
										{
											GraphItemInfo propertyItem = new GraphItemInfo
											{
												Name = dmProperty2.Name,
												ItemType = DataModelItemType.Property,
												UseItem = true,
												AllowSelection = true,
												AllowNull = false,
												FieldType = dmProperty2.FieldType,
												Level = 1
											};
											relationshipPropertyItems.Add(propertyItem);
										}
										continue;
									}
									// Every FieldType difference is flagged here, with no separate
									// geometry case.
									if (dmProperty2.FieldType != typePropertyInfo2.FieldType)
									{
										GraphItemInfo changedPropertyItem = new GraphItemInfo
										{
											Name = dmProperty2.Name,
											ItemType = DataModelItemType.Property,
											UseItem = true,
											AllowSelection = false,
											AllowNull = false,
											FieldType = dmProperty2.FieldType,
											Level = 1,
											ShowWarning = true,
											WarningDescription = Resources.DataModel_DataTypeImmutableWarning
										};
										relationshipPropertyItems.Add(changedPropertyItem);
									}
								}
								List<GraphItemInfo> relationshipIndexItems = new List<GraphItemInfo>();
								foreach (TypeIndexInfo dmIndex2 in dmRelationshipTypeGroup.Indexes)
								{
									if (relationshipTypeGroupInfo.Indexes.FirstOrDefault((TypeIndexInfo idx) => string.Equals(idx.Name, dmIndex2.Name, StringComparison.CurrentCultureIgnoreCase)) == null && !KnowledgeGraphConstants.ReservedPropertyNamePrefix.Any((string prefix) => dmIndex2.Name.StartsWith(prefix, StringComparison.CurrentCultureIgnoreCase)))
									{
										GraphItemInfo indexItem = new GraphItemInfo
										{
											Name = dmIndex2.Name,
											ItemType = DataModelItemType.Index,
											UseItem = true,
											AllowSelection = true,
											AllowNull = false,
											Level = 1
										};
										relationshipIndexItems.Add(indexItem);
									}
								}
								if (relationshipPropertyItems.Any() || relationshipIndexItems.Any())
								{
									GraphItemInfo groupItem = new GraphItemInfo
									{
										Name = relationshipTypeGroupInfo.Name,
										ItemType = DataModelItemType.RelationshipType,
										UseItem = null,
										AllowSelection = false,
										AllowNull = true
									};
									if (relationshipPropertyItems.Any())
									{
										groupItem.Children.AddRange(from prop in relationshipPropertyItems
										                           orderby prop.Name
										                           select prop);
									}
									if (relationshipIndexItems.Any())
									{
										groupItem.Children.AddRange(from idx in relationshipIndexItems
										                           orderby idx.Name
										                           select idx);
									}
									// Once this parent is added, the name check in the endpoint
									// loop finds it, so no second endpoint item is added for the
									// same group.
									collection.Add(groupItem);
								}
								// Each endpoint is resolved from graph Ids to graph entity types,
								// then by name to configured entity types. It is then looked up in
								// the configured group by the configured Ids, because the two
								// sides' Ids are not compared directly.
								foreach (RelationshipTypeInfo dmEndpoint in dmRelationshipTypeGroup.Relationships)
								{
									EntityTypeInfo dmOrigin = typeGraph.EntityTypes.FirstOrDefault((EntityTypeInfo ent) => ent.Id == dmEndpoint.OriginEntityTypeId);
									EntityTypeInfo dmDestination = typeGraph.EntityTypes.FirstOrDefault((EntityTypeInfo ent) => ent.Id == dmEndpoint.DestinationEntityTypeId);
									if (dmOrigin == null || dmDestination == null)
									{
										// Endpoints whose origin or destination Id is not among
										// the graph's entity types are ignored.
										continue;
									}
									EntityTypeInfo cfOrigin = _entityTypes.FirstOrDefault((EntityTypeInfo ent) => string.Equals(ent.Name, dmOrigin.Name, StringComparison.CurrentCultureIgnoreCase));
									EntityTypeInfo cfDestination = _entityTypes.FirstOrDefault((EntityTypeInfo ent) => string.Equals(ent.Name, dmDestination.Name, StringComparison.CurrentCultureIgnoreCase));
									// If either end's entity type is absent from the
									// configuration, this endpoint is not reported here. Only a
									// pairing of two configured types that the configured group
									// lacks counts as new.
									if (!(cfOrigin == null) && !(cfDestination == null) && relationshipTypeGroupInfo.Relationships.FirstOrDefault((RelationshipTypeInfo rel) => rel.OriginEntityTypeId == cfOrigin.Id && rel.DestinationEntityTypeId == cfDestination.Id) == null)
									{
										if (!collection.Any((GraphItemInfo gi) => string.Equals(gi.Name, dmRelationshipTypeGroup.Name, StringComparison.CurrentCultureIgnoreCase) && gi.ItemType == DataModelItemType.RelationshipType))
										{
											GraphItemInfo relationshipItem = new GraphItemInfo
											{
												Name = dmRelationshipTypeGroup.Name,
												ItemType = DataModelItemType.RelationshipType,
												UseItem = true,
												AllowSelection = true,
												AllowNull = false
											};
											collection.Add(relationshipItem);
											// One new endpoint is enough to report the group, so
											// the remaining endpoints are not checked.
											break;
										}
									}
								}
							}
						}
					}
				}
			}
			// The list may mix top-level new types with parents that hold only warning children.
			return collection;
		}
	}
}
