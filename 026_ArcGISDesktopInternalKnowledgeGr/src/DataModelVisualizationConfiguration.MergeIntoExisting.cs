using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	public partial class DataModelVisualizationConfiguration : PropertyChangedBase
	{
		// this configuration wasn't generated in the context of a data model, but its data model type is unchanged from the one we already have
		private bool MergeDataModelIntoExistingConfiguration(TypeGraphInfo typeGraph, DesignerRefreshOperation refreshOperation)
		{
			bool modifiedConfiguration = false;

			// Locks are always taken in the order entity types, relationship groups, relationship
			// types; other code taking these locks should keep the same order to avoid deadlock.
			lock (_entityTypesLock)
			{
				lock (_relationshipTypeGroupsLock)
				{
					lock (_relationshipTypesLock)
					{
						// add (or update) entity types from the data model
						foreach (EntityTypeInfo dmEntityType in typeGraph.EntityTypes)
						{
							// check to see if the data model type is already in this design

							var foundEntityType = _entityTypes.FirstOrDefault(ent => string.Equals(ent.Name, dmEntityType.Name, StringComparison.CurrentCultureIgnoreCase));

							// matching entity type found
							if (foundEntityType != null)
							{
								if (SynchronizeTypeProperties(dmEntityType, foundEntityType))
									modifiedConfiguration = true;

								foundEntityType.IsSystemMaintained = dmEntityType.IsSystemMaintained;
								foundEntityType.IsNew = false;
								if (SynchronizeTypeIndexes(dmEntityType, foundEntityType))
									modifiedConfiguration = true;
								// A matched type counts as modified only when one of its fields or
								// indexes is new, deleted or modified after syncing.
								foundEntityType.IsModified = foundEntityType.Properties.Any(prop => prop.IsNew || prop.IsDeleted || prop.IsModified) ||
															  foundEntityType.Indexes.Any(idx => idx.IsNew || idx.IsDeleted || idx.IsModified);
							}
							else
							{
								var newEntityType = dmEntityType.Clone();
								// A schema type absent from the design is added with IsDeleted and
								// IsDataModelOnly set; the second loop below relies on IsDeleted
								// to tell these apart from types created in the designer.
								newEntityType.IsDeleted = true;
								newEntityType.IsDataModelOnly = true;

								// add all the properties
								foreach (var prop in dmEntityType.Properties.ToList())
								{
									// The schema's own property and index objects are re-parented
									// onto the clone rather than copied, so the schema collections
									// are snapshotted with ToList first.
									prop.Parent = newEntityType;
									newEntityType.Properties.Add(prop);
								}

								// add all the indexes
								foreach (var idx in dmEntityType.Indexes.ToList())
								{
									idx.Parent = newEntityType;
									newEntityType.Indexes.Add(idx);
								}

								// flag it as data-model-only so we can warn the user about it
								AddEntityType(newEntityType);
							}
						}

						// remaining entity types are no longer in the data model (either deleted or newly added in the designer)
						var newTypes = new List<EntityTypeInfo>();
						foreach (var cfEntityType in _entityTypes)
						{
							var matchingEntityType = typeGraph.EntityTypes.FirstOrDefault(ent => string.Equals(ent.Name, cfEntityType.Name, StringComparison.CurrentCultureIgnoreCase));
							if (matchingEntityType == null)
							{
								// the list of remaining types are no longer part of the data model - remove them (if they were deleted, else they were new in the designer - adjust flags)
								if (cfEntityType.IsDeleted)
								{
									// Removal is deferred because _entityTypes is being
									// enumerated. Note this also catches types added in the first
									// loop only if their name no longer matches, so schema-only
									// types stay.
									newTypes.Add(cfEntityType);
								}
								else
								{
									// A design-only type that is not flagged deleted was created
									// in the designer, so it and its user fields become new and
									// fully editable again.
									cfEntityType.IsNew = true;
									foreach (var prop in cfEntityType.Properties)
									{
										if (prop.IsSystemMaintained == false)
										{
											prop.IsNew = true;
											prop.CanEditName = true;
											prop.CanEditFieldType = true;
											prop.CanEditAliasName = true;
											prop.CanEditDefaultVisibility = true;
											prop.CanEditEditability = true;
											prop.CanEditNullability = true;
											prop.CanEditDefaultValue = true;
										}
										else
										{
											// System-maintained fields stay locked, except that a
											// geometry field may still change its geometry type.
											prop.CanEditFieldType = prop.GeometryType != SupportedMitaDorType.None;
										}
									}

									foreach (var idx in cfEntityType.Indexes)
									{
										if (idx.IsSystemMaintained == false)
										{
											idx.IsNew = true;
											idx.CanEditName = true;
											idx.CanEditIsUnique = true;
											idx.CanEditIsAscending = true;
											idx.CanEditFields = true;
										}
									}
								}
							}
						}

						foreach (var newEnt in newTypes)
						{
							_entityTypes.Remove(newEnt);
						}

						// add (or update) relationship type groups from the data model
						foreach (RelationshipTypeGroupInfo dmRelationshipTypeGroup in typeGraph.RelationshipTypeGroups)
						{
							foreach (var dmRelationship in dmRelationshipTypeGroup.Relationships)
							{
								var dmOrigin = typeGraph.EntityTypes.FirstOrDefault(ent => ent.Id == dmRelationship.OriginEntityTypeId);
								var dmDestination = typeGraph.EntityTypes.FirstOrDefault(ent => ent.Id == dmRelationship.DestinationEntityTypeId);

								// Endpoints whose ids do not resolve in the schema or whose entity
								// types are not in the design are left untouched.
								if (dmOrigin == null || dmDestination == null)
									continue;

								var cfOrigin = _entityTypes.FirstOrDefault(ent => string.Equals(ent.Name, dmOrigin.Name, StringComparison.CurrentCultureIgnoreCase));
								var cfDestination = _entityTypes.FirstOrDefault(ent => string.Equals(ent.Name, dmDestination.Name, StringComparison.CurrentCultureIgnoreCase));

								if (cfOrigin == null || cfDestination == null)
									continue;

								// Rewrites the schema endpoint to carry the design's entity ids
								// and objects, so the id comparisons in the endpoint merge below
								// match design entries. This must run before that merge; endpoints
								// whose entity types are missing on either side keep their schema
								// ids and will not match any design endpoint.
								dmRelationship.OriginEntityTypeId = cfOrigin.Id;
								dmRelationship.OriginEntityType = cfOrigin;
								dmRelationship.DestinationEntityTypeId = cfDestination.Id;
								dmRelationship.DestinationEntityType = cfDestination;
							}

							var foundRelationshipTypeGroup = _relationshipTypeGroups.FirstOrDefault(rg => string.Equals(rg.Name, dmRelationshipTypeGroup.Name, StringComparison.CurrentCultureIgnoreCase));

							// matching relationship type group found
							if (foundRelationshipTypeGroup != null)
							{
								if (SynchronizeTypeProperties(dmRelationshipTypeGroup, foundRelationshipTypeGroup))
									modifiedConfiguration = true;

								foundRelationshipTypeGroup.IsSystemMaintained = dmRelationshipTypeGroup.IsSystemMaintained;
								foundRelationshipTypeGroup.IsNew = false;
								if (SynchronizeTypeIndexes(dmRelationshipTypeGroup, foundRelationshipTypeGroup))
									modifiedConfiguration = true;

								foundRelationshipTypeGroup.IsModified = foundRelationshipTypeGroup.Properties.Any(prop => prop.IsNew || prop.IsDeleted || prop.IsModified) ||
																		foundRelationshipTypeGroup.Indexes.Any(idx => idx.IsNew || idx.IsDeleted || idx.IsModified);

								// The group gets the full endpoint merge when either side has a
								// real endpoint; a placeholder is always the only entry at index
								// 0, so checking the first entry is enough. With placeholders on
								// both sides or no entries at all, the else branch only keeps a
								// single placeholder present.
								if (dmRelationshipTypeGroup.Relationships.Count > 0 && !dmRelationshipTypeGroup.Relationships[0].IsOrphaned ||
									foundRelationshipTypeGroup.Relationships.Count > 0 && !foundRelationshipTypeGroup.Relationships[0].IsOrphaned)
								{
									foreach (var dmRelationship in dmRelationshipTypeGroup.Relationships)
									{
										var foundRelationship = foundRelationshipTypeGroup.Relationships.FirstOrDefault(rel => rel.OriginEntityTypeId == dmRelationship.OriginEntityTypeId && rel.DestinationEntityTypeId == dmRelationship.DestinationEntityTypeId);

										// matching relationship found - already registered
										if (foundRelationship != null)
										{
											foundRelationship.IsSystemMaintained = dmRelationship.IsSystemMaintained;
											foundRelationship.IsObserved = dmRelationship.IsObserved;
											// A matched endpoint exists on both sides, so it is
											// neither new nor modified.
											foundRelationship.IsNew = false;
											foundRelationship.IsModified = false;
											continue;
										}

										// this is the first actual endpoint in the data model, but we already supplemented a design endpoint (always add it)
										if (_missingEndpointRelationships.TryGetValue(foundRelationshipTypeGroup.Name, out List<CIMKGRelationshipTypeEndpoint> missingEndpoints))
										{
											var matchingEndpoint = missingEndpoints.FirstOrDefault(ep => string.Equals(ep.OriginEntityTypeName, dmRelationship.OriginEntityType.Name, StringComparison.CurrentCultureIgnoreCase) &&
																										string.Equals(ep.DestinationEntityTypeName, dmRelationship.DestinationEntityType.Name, StringComparison.CurrentCultureIgnoreCase));
											if (matchingEndpoint != null)
											{
												var cfOrigin = _entityTypes.FirstOrDefault(ent => string.Equals(ent.Name, matchingEndpoint.OriginEntityTypeName, StringComparison.CurrentCultureIgnoreCase));
												var cfDestination = _entityTypes.FirstOrDefault(ent => string.Equals(ent.Name, matchingEndpoint.DestinationEntityTypeName, StringComparison.CurrentCultureIgnoreCase));
												if (cfOrigin != null && cfDestination != null)
												{
													var realEndpoint = new RelationshipTypeInfo()
													{
														Name = foundRelationshipTypeGroup.Name,
														OriginEntityTypeId = cfOrigin.Id,
														OriginEntityType = cfOrigin,
														DestinationEntityTypeId = cfDestination.Id,
														DestinationEntityType = cfDestination
													};
													var displacedRelationship = foundRelationshipTypeGroup.AddRelationship(realEndpoint);
													if (displacedRelationship != null)
														RemoveRelationshipType(displacedRelationship);
													AddRelationshipType(realEndpoint);
													modifiedConfiguration = true;
													continue;
												}

											}
										}

										// matching relationship not found here - since no properties have changed on the matching relationship group (and merged relationship group),
										// we can assume this is a new relationship that we want to add to the group
										var newRelationship = dmRelationship.Clone();
										// Like schema-only entity types, schema endpoints not in
										// the design are flagged IsDeleted so they can be told
										// apart from saved design content.
										newRelationship.IsDeleted = true;
										// AddRelationship hands back an entry it displaced, which
										// is the placeholder when the group held only that; it
										// must also leave the flat relationship type list.
										var existingRelationship = foundRelationshipTypeGroup.AddRelationship(newRelationship);
										if (existingRelationship != null)
										{
											// dummy endpoint is in there - remove it
											RemoveRelationshipType(existingRelationship);
										}

										AddRelationshipType(newRelationship);

									}

									// remaining relationship are no longer in the data model (either deleted or newly added in the designer)
									var cleanDesignEndpoints = false;
									foreach (var cfRelationship in foundRelationshipTypeGroup.Relationships)
									{
										// matching relationship found
										if (dmRelationshipTypeGroup.Relationships.FirstOrDefault(rel => rel.OriginEntityTypeId == cfRelationship.OriginEntityTypeId && rel.DestinationEntityTypeId == cfRelationship.DestinationEntityTypeId) != null)
											continue;

										// not found in the data model
										// if the real endpoint check is configured for designer and the relationship isn't enabled for real editing, take it out of design
										if (cfRelationship.HasActualEndpoints && refreshOperation == DesignerRefreshOperation.RefreshOnNewConfig || !cfRelationship.HasActualEndpoints)
										{
											// observed relationships can be real only
											if (cfRelationship.IsObserved == false)
											{
												foundRelationshipTypeGroup.IsNew = false;
												cfRelationship.IsNew = false;
												continue;
											}
										}

										if (cfRelationship.HasActualEndpoints || cfRelationship.IsObserved)
										{
											// An observed or real endpoint absent from a schema
											// group that has no endpoints at all means the whole
											// group is empty in the schema, so the design
											// endpoints are discarded and replaced by one
											// placeholder.
											if (dmRelationshipTypeGroup.Relationships.Count == 0)
											{
												cleanDesignEndpoints = true;
												break;
											}
										}

										// mark it as not new, but it has changed
										cfRelationship.IsNew = false;

									}

									if (cleanDesignEndpoints)
									{
										// remove all and replace with dummy endpoint

										foreach (var cfRelationship in foundRelationshipTypeGroup.Relationships)
										{
											RemoveRelationshipType(cfRelationship);
										}

										foundRelationshipTypeGroup.Relationships.Clear();

										// replace with dummy endpoint
										var orphanedRelationship = QueryRelationshipType(rel => rel.Name == foundRelationshipTypeGroup.Name && rel.IsOrphaned);
										if (orphanedRelationship != null)
										{
											RemoveRelationshipType(orphanedRelationship);
										}
										var dummyEndpoint = new RelationshipTypeInfo()
										{
											OriginEntityTypeId = Guid.Empty,
											DestinationEntityTypeId = Guid.Empty,
											Name = foundRelationshipTypeGroup.Name,
											IsSystemMaintained = foundRelationshipTypeGroup.IsSystemMaintained,
											IsNew = false
										};
										foundRelationshipTypeGroup.AddRelationship(dummyEndpoint);
										AddRelationshipType(dummyEndpoint);

									}
								}
								else
								{
									// no actual relationships in either the data model or the design - ensure just 1 relationship to indicate the group is maintained
									if (foundRelationshipTypeGroup.Relationships.Count == 0)
									{
										var dummyEndpoint = new RelationshipTypeInfo()
										{
											OriginEntityTypeId = Guid.Empty,
											DestinationEntityTypeId = Guid.Empty,
											Name = dmRelationshipTypeGroup.Name,
											IsSystemMaintained = dmRelationshipTypeGroup.IsSystemMaintained,
											IsNew = false
										};
										foundRelationshipTypeGroup.AddRelationship(dummyEndpoint);
										AddRelationshipType(dummyEndpoint);
									}
									else
									{
										foundRelationshipTypeGroup.Relationships[0].IsNew = false;
									}
								}
							}
							else
							{
								// relationship type group not found in design - register it and add the relationship types
								var newRelationshipTypeGroup = new RelationshipTypeGroupInfo(dmRelationshipTypeGroup.Name);
								foreach (var prop in dmRelationshipTypeGroup.Properties.ToList())
								{
									prop.Parent = newRelationshipTypeGroup;
									newRelationshipTypeGroup.Properties.Add(prop);
								}

								foreach (var idx in dmRelationshipTypeGroup.Indexes.ToList())
								{
									idx.Parent = newRelationshipTypeGroup;
									newRelationshipTypeGroup.Indexes.Add(idx);
								}

								// add the existing relationships first
								newRelationshipTypeGroup.AddRelationships(dmRelationshipTypeGroup.Relationships.ToList());
								AddRelationshipTypeGroup(newRelationshipTypeGroup);

								// add the relationship types now and mark them as missing from the active data model
								if (dmRelationshipTypeGroup.Relationships.Count > 0)
								{
									dmRelationshipTypeGroup.Relationships.ForEach(rel => rel.IsDeleted = true);
									AddRelationshipTypes(dmRelationshipTypeGroup.Relationships.ToList());
								}
								else
								{
									// there are no actual relationships - dummy them up

									var dummyEndpoint = new RelationshipTypeInfo()
									{
										OriginEntityTypeId = Guid.Empty,
										DestinationEntityTypeId = Guid.Empty,
										Name = dmRelationshipTypeGroup.Name,
										IsSystemMaintained = dmRelationshipTypeGroup.IsSystemMaintained,
										IsNew = false,
										IsDeleted = true
									};
									newRelationshipTypeGroup.AddRelationship(dummyEndpoint);
									AddRelationshipType(dummyEndpoint);
								}

							}
						}

						// remaining relationships must have been added/deleted in the designer
						var groupsToRemove = new List<RelationshipTypeGroupInfo>();
						foreach (RelationshipTypeGroupInfo cfRelationshipTypeGroup in _relationshipTypeGroups)
						{
							// skip matched groups
							if (typeGraph.RelationshipTypeGroups.FirstOrDefault(rg => string.Equals(rg.Name, cfRelationshipTypeGroup.Name, StringComparison.CurrentCultureIgnoreCase)) != null)
								continue;

							bool newGroup = false;

							// entire relationship type group is missing from the data model and was deleted
							if (cfRelationshipTypeGroup.Relationships.Count > 0 && cfRelationshipTypeGroup.IsDeleted)
							{
								groupsToRemove.Add(cfRelationshipTypeGroup);
								newGroup = true;
							}
							else if (cfRelationshipTypeGroup.Relationships.Count > 0)
							{
								// we can only add relationship entries in the designer (different from a property, where are allowed to update if it hasn't been persisted)
								cfRelationshipTypeGroup.IsNew = true;
								cfRelationshipTypeGroup.IsModified = false;
								cfRelationshipTypeGroup.Relationships.ForEach(rel => rel.IsNew = true);
							}
							else
							{
								// new design relationship type group, without a regular relationship type, add a dummy one
								cfRelationshipTypeGroup.IsNew = true;
								cfRelationshipTypeGroup.IsModified = false;

								// An empty designer group gets a placeholder so it stays visible.
								var dummyEndpoint = new RelationshipTypeInfo()
								{
									OriginEntityTypeId = Guid.Empty,
									DestinationEntityTypeId = Guid.Empty,
									Name = cfRelationshipTypeGroup.Name,
									IsSystemMaintained = cfRelationshipTypeGroup.IsSystemMaintained
								};
								cfRelationshipTypeGroup.AddRelationship(dummyEndpoint);
								AddRelationshipType(dummyEndpoint);

							}

							if (!newGroup)
							{
								// mark all user defined fields as new
								foreach (var prop in cfRelationshipTypeGroup.Properties)
								{
									// Named, error-free fields that use a reserved system name or
									// hold geometry are treated as system-maintained and stay
									// locked; all other fields, including unnamed ones, become new
									// and editable.
									if (!string.IsNullOrEmpty(prop.Name) && !prop.ShowError)
									{
										if (_systemReservedPropertyNames.Contains(prop.Name, StringComparer.CurrentCultureIgnoreCase) || prop.IsGeometryProperty)
										{
											prop.IsSystemMaintained = true;
											continue;
										}
									}
									prop.IsNew = true;
									prop.CanEditName = true;
									prop.CanEditFieldType = true;
									prop.CanEditAliasName = true;
									prop.CanEditDefaultVisibility = true;
									prop.CanEditEditability = true;
									prop.CanEditNullability = true;
									prop.CanEditDefaultValue = true;
								}


								foreach (var idx in cfRelationshipTypeGroup.Indexes)
								{
									if (idx.IsSystemMaintained == false)
									{
										idx.IsNew = true;
										idx.CanEditName = true;
										idx.CanEditIsUnique = true;
										idx.CanEditIsAscending = true;
										idx.CanEditFields = true;
									}
								}

							}
						}

						// Groups are removed after the enumeration of _relationshipTypeGroups,
						// together with all their endpoints from the flat list.
						foreach (var remove in groupsToRemove)
						{
							foreach (var rel in remove.Relationships)
							{
								RemoveRelationshipType(rel);
							}

							RemoveRelationshipTypeGroup(remove);
						}

						// clear this so it doesn't hang around
						_missingEndpointRelationships.Clear();
					}
				}
			}

			// make sure flags are accurate
			CheckModifiedStatesBasedOnPropertiesAndIndexes();

			// True only when syncing fields or indexes reported changes or a recorded missing
			// endpoint was promoted; flag-only changes do not set it.
			return modifiedConfiguration;
		}
	}
}
