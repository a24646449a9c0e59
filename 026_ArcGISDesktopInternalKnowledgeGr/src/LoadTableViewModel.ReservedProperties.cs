/*
 * Reads reserved system properties and the entity and relationship type schemas from the
 * associated knowledge graph, then maintains which imported source columns the current mapping
 * uses. GetKnowledgeGraphReservedPropertiesAsync gathers raw data from the graph domain inside
 * QueuedTask.Run and only afterwards fills the view model's lists and dictionaries, which are
 * shared with the rest of the partial class. ResetProcess copies the entity, relationship, spatial
 * and column collections under _resetProcessSync, collects every column name that any mapping
 * references, and sets each import column's IsUsed flag to match before refreshing _columnsView.
 */
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using quaraRel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using esriFieldType = quaraRel.esriFieldType;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	public partial class LoadTableViewModel : Pane, IContentsProvider, IDisposable
	{
		/// <summary>
		/// Does nothing when no knowledge graph is associated, and an exception anywhere is
		/// swallowed, so callers never see a failure from this method.
		/// </summary>
		private async Task GetKnowledgeGraphReservedPropertiesAsync()
		{
			if (_associatedKnowledgeGraph != null)
			{
				try
				{
					// These locals carry results out of the QueuedTask lambda, because the view
					// model's fields are written only after the await.
					string[]? reservedSystemProperties = null;
					string[]? reservedSystemIdProperties = null;

					(string Name, esriFieldType Type)? globalIdPropertyInfo = null;

					Dictionary<string, List<IGraphProperty>> entityTypes = new();
					Dictionary<string, List<IGraphProperty>> relationshipTypes = new();

					Dictionary<string, string> entityDisplayPropertyNames = new();
					Dictionary<string, string> relationshipDisplayPropertyNames = new();

					// All graph domain reads, including the type definitions used later for
					// identifier mapping, happen in this single queued task.
					await QueuedTask.Run(() =>
					{
						IGraphPropertyGroup entityBasePropGroup =
							_associatedKnowledgeGraph.GraphDomain.EntityBaseProperties;
						IGraphPropertyGroup relationshipBasePropGroup =
							_associatedKnowledgeGraph.GraphDomain.RelationshipBaseProperties;


						IReadOnlyList<IGraphProperty> entityReservedProps = entityBasePropGroup.Properties;
						IReadOnlyList<IGraphProperty> relationshipReservedProps = relationshipBasePropGroup.Properties;

						// Names from both base groups are merged case-sensitively without
						// duplicates, e.g. entity {A, B} and relationship {A, B, C} give {A, B,
						// C}.
						reservedSystemProperties = entityReservedProps.Select(prop => prop.Name)
							.Concat(relationshipReservedProps.Select(prop => prop.Name)).Distinct().ToArray();

						// Only properties whose detail type is esriGraph_KeyProperty become
						// reserved identifier names.
						reservedSystemIdProperties = entityReservedProps.Concat(relationshipReservedProps)
							.Where(prop => prop.PropertyDetailType == esriGraphPropertyDetailType.esriGraph_KeyProperty)
							.Select(prop => prop.Name).Distinct().ToArray();

						// The entity base group is checked first, so when both groups qualify the
						// relationship group's GlobalID is not used.
						IGraphPropertyGroup? globalIdLookupPropGroup = (entityBasePropGroup is IGraphComplexProperty entCp &&
						                                               entCp.Type == esriFieldType.esriFieldTypeGlobalID)
							? entityBasePropGroup
							: ((relationshipBasePropGroup is IGraphComplexProperty relCp &&
							    relCp.Type == esriFieldType.esriFieldTypeGlobalID)
								? relationshipBasePropGroup
								: null);

						// When neither group qualifies, globalIdPropertyInfo stays null and
						// _allowedSystemProperties ends up empty.
						if(globalIdLookupPropGroup != null)
							globalIdPropertyInfo = ((globalIdLookupPropGroup as IGraphComplexProperty)!.Name, (globalIdLookupPropGroup as IGraphComplexProperty)!.Type);

						// load the entity and relationship types from the graph domain and save them for later use during identifier mapping
						// do this here, while on the MCT, to avoid exceptions such as GraphWatchdogException: "An operation can't be performed on a geodatabase that is busy."

						// entities
						foreach (string entityTypeName in _associatedKnowledgeGraph.GraphDomain.EntityTypeNames)
						{
							IGraphEntityType entityType = _associatedKnowledgeGraph.GraphDomain.GetEntityType(entityTypeName);
							// Dictionary.Add throws on a repeated type name; the outer catch then
							// ends the method before any field has been cleared.
							entityTypes.Add(entityTypeName, entityType.Properties.ToList());
							entityDisplayPropertyNames.Add(entityTypeName, entityType.DisplayName);
						}

						// relationships
						foreach (string relationshipTypeName in _associatedKnowledgeGraph.GraphDomain.RelationshipTypeNames)
						{
							IGraphRelationshipType relationshipType = _associatedKnowledgeGraph.GraphDomain.GetRelationshipType(relationshipTypeName);
							relationshipTypes.Add(relationshipTypeName, relationshipType.Properties.ToList());
							relationshipDisplayPropertyNames.Add(relationshipTypeName, relationshipType.DisplayName);
						}
					});

					// Each list is cleared before it is refilled, so a second call replaces the
					// earlier results instead of appending to them.
					_reservedSystemPropertyNames.Clear();
					if (reservedSystemProperties != null)
						_reservedSystemPropertyNames.AddRange(reservedSystemProperties);
					// The default spatial property name is always reserved, even when the graph
					// supplied no reserved properties.
					_reservedSystemPropertyNames.Add(KnowledgeGraphConstants.DefaultSpatialPropertyName);

					_reservedSystemIdPropertyNames.Clear();
					if (reservedSystemIdProperties != null)
						_reservedSystemIdPropertyNames.AddRange(reservedSystemIdProperties);

					_allowedSystemProperties.Clear();
					// The GlobalID type is cast by numeric value from the quaraRel enum to the
					// ArcGIS.Core.CIM esriFieldType.
					if (globalIdPropertyInfo.HasValue)
						_allowedSystemProperties.Add((globalIdPropertyInfo.Value.Name, (ArcGIS.Core.CIM.esriFieldType)globalIdPropertyInfo.Value.Type));


					// entityTypeModelKeys records the type names in the order they are added, and
					// later replaces _entityTypes.
					_entityTypeModels.Clear();
					List<string> entityTypeModelKeys = new();
					foreach (string entityName in entityTypes.Keys)
					{
						if (!_entityTypeModels.ContainsKey(entityName))
						{
							_entityTypeModels.Add(entityName, new List<GraphPropertyInfoModel>());
							entityTypeModelKeys.Add(entityName);
						}

						foreach (IGraphProperty property in entityTypes[entityName])
						{
							// Properties are matched by exact name, so a repeated name within one
							// type keeps only its first occurrence.
							if (_entityTypeModels[entityName].All(prop => prop.Name != property.Name))
							{
								// A property without GeometryDef maps to geometry value 0, and its
								// field type is cast by numeric value to SupportedEsriFieldType.
								var propInfo = new GraphPropertyInfoModel
								{
									Name = property.Name,
									Type = (SupportedEsriFieldType)property.Type,
									Geometry = (SupportedMitaDorType)(int)(property.GeometryDef?.GeometryType ?? 0)
								};

								_entityTypeModels[entityName].Add(propInfo);
							}
						}

						// Marks the property whose name exactly equals the type's DisplayName;
						// when none matches, no property of that type is flagged.
						GraphPropertyInfoModel? displayProperty = _entityTypeModels[entityName].FirstOrDefault(modelsEntity => modelsEntity.Name.Equals(entityDisplayPropertyNames[entityName]));
						if (displayProperty != null)
							displayProperty.IsDisplayProperty = true;
					}
					// The shared type-name list is cleared and refilled inside one lock, so code
					// that takes _entityTypesSync never sees it half filled.
					lock (_entityTypesSync)
					{
						_entityTypes.Clear();
						_entityTypes.AddRange(entityTypeModelKeys);
					}

					// Relationship types are built the same way as entity types: deduplicated by
					// property name, display property flagged, name list swapped under its own
					// lock.
					_relationshipTypeModels.Clear();
					List<string> relationshipTypeModelKeys = new();
					foreach (string relationshipName in relationshipTypes.Keys)
					{
						if (!_relationshipTypeModels.ContainsKey(relationshipName))
						{
							_relationshipTypeModels.Add(relationshipName, new List<GraphPropertyInfoModel>());
							relationshipTypeModelKeys.Add(relationshipName);
						}

						foreach (IGraphProperty property in relationshipTypes[relationshipName])
						{
							if (_relationshipTypeModels[relationshipName].All(prop => prop.Name != property.Name))
							{
								var propInfo = new GraphPropertyInfoModel
								{
									Name = property.Name,
									Type = (SupportedEsriFieldType)property.Type,
									Geometry = (SupportedMitaDorType)(int)(property.GeometryDef?.GeometryType ?? 0)
								};

								_relationshipTypeModels[relationshipName].Add(propInfo);
							}
						}

						GraphPropertyInfoModel? displayProperty =
							_relationshipTypeModels[relationshipName].FirstOrDefault(modelsRelationship =>
								modelsRelationship.Name.Equals(relationshipDisplayPropertyNames[relationshipName]));
						if (displayProperty != null)
							displayProperty.IsDisplayProperty = true;
					}
					lock (_relationshipTypesSync)
					{
						_relationshipTypes.Clear();
						_relationshipTypes.AddRange(relationshipTypeModelKeys);
					}
				}
				catch (Exception)
				{
					// ignored
				}
			}
		}

		/// <summary>
		/// Async void, so callers cannot await it and an exception thrown after the first await is
		/// not returned to them.
		/// </summary>
		private async void ResetProcess()
		{
			List<string> usedColumns = new();

			List<EntityInfoModel> entityRows;
			List<RelationshipInfoModel> relationshipRows;
			List<SpatialInfoModel> spatialRows;
			List<ImportColumnInfoModel> importColumns;

			// The collections are copied inside the lock because the awaits below cannot run while
			// a lock is held; placeholder entity and relationship rows are skipped, and only
			// spatial rows that create a spatial value from coordinates are kept.
			lock (_resetProcessSync)
			{
				entityRows = new();
				entityRows.AddRange(_entities.Where(ent => !ent.IsPlaceholder));

				relationshipRows = new();
				relationshipRows.AddRange(_relationships.Where(rel => !rel.IsPlaceholder));

				spatialRows = new();
				spatialRows.AddRange(_spatials.Where(spat => spat.CreateSpatial && spat.Format == SpatialFormat.Coordinates));

				importColumns = new();
				importColumns.AddRange(_nonSpatialColumns);
			}

			// A type name counts as a column only when NameIsColumn is set; for an expression,
			// every field name that the Arcade expression refers to counts as used.
			foreach (EntityInfoModel entityRow in entityRows)
			{
				if (entityRow.Type.NameIsColumn && !usedColumns.Contains(entityRow.Type.Name))
					usedColumns.Add(entityRow.Type.Name);

				if (entityRow.Type.NameIsExpression && entityRow.Type.NameExpression != null)
				{
					foreach (string colName in await GetFieldNamesInExpressionAsync(
						         entityRow.Type.NameExpression.Expression,
						         LabelExpressionEngine.Arcade))
					{
						if (!usedColumns.Contains(colName))
							usedColumns.Add(colName);
					}
				}

				// Only properties whose value comes from a column or an expression contribute; a
				// column property with an empty SourceColumnName adds nothing.
				foreach (PropertyInfoModel propertyInfo in entityRow.Properties.Where(prop => prop.ValueIsColumn || prop.ValueIsExpression))
				{
					if (propertyInfo.ValueIsColumn && !string.IsNullOrEmpty(propertyInfo.SourceColumnName) && !usedColumns.Contains(propertyInfo.SourceColumnName))
						usedColumns.Add(propertyInfo.SourceColumnName);

					if (propertyInfo.ValueIsExpression && propertyInfo.ExpressionInfo != null)
					{
						foreach (string colName in await GetFieldNamesInExpressionAsync(
							         propertyInfo.ExpressionInfo.Expression,
							         LabelExpressionEngine.Arcade))
						{
							if (!usedColumns.Contains(colName))
								usedColumns.Add(colName);
						}
					}
				}
			}

			// Relationship rows contribute column names by the same rules as entity rows.
			foreach (RelationshipInfoModel relationshipRow in relationshipRows)
			{
				if (relationshipRow.Type.NameIsColumn && !usedColumns.Contains(relationshipRow.Type.Name))
					usedColumns.Add(relationshipRow.Type.Name);

				if (relationshipRow.Type.NameIsExpression && relationshipRow.Type.NameExpression != null)
				{
					foreach (string colName in await GetFieldNamesInExpressionAsync(
						         relationshipRow.Type.NameExpression.Expression,
						         LabelExpressionEngine.Arcade))
					{
						if (!usedColumns.Contains(colName))
							usedColumns.Add(colName);
					}
				}

				foreach (PropertyInfoModel propertyInfo in relationshipRow.Properties.Where(prop =>
					         prop.ValueIsColumn || prop.ValueIsExpression))
				{
					if (propertyInfo.ValueIsColumn && !string.IsNullOrEmpty(propertyInfo.SourceColumnName) && !usedColumns.Contains(propertyInfo.SourceColumnName))
						usedColumns.Add(propertyInfo.SourceColumnName);

					if (propertyInfo.ValueIsExpression && propertyInfo.ExpressionInfo != null)
					{
						foreach (string colName in await GetFieldNamesInExpressionAsync(
							         propertyInfo.ExpressionInfo.Expression,
							         LabelExpressionEngine.Arcade))
						{
							if (!usedColumns.Contains(colName))
								usedColumns.Add(colName);
						}
					}
				}
			}

			// For coordinate spatial rows, each non-empty OriginalName of its import columns
			// counts as used.
			foreach (SpatialInfoModel spatialRow in spatialRows)
			{
				foreach (string colName in spatialRow.ImportColumns.Select(ic => ic.OriginalName))
					if (!usedColumns.Contains(colName) && !string.IsNullOrEmpty(colName))
						usedColumns.Add(colName);
			}

			// add all the provenance properties
			if (_isProvenanceSupported)
				await foreach (string colName in _provenanceProperties.SelectMany(prop => prop.Provenances).SelectManyAsync(prov => prov.GetUsedColumnNamesAsync()))
					if (!usedColumns.Contains(colName))
						usedColumns.Add(colName);

			// update the import columns
			foreach (ImportColumnInfoModel column in importColumns)
			{
				// With columns A, B and C and mappings that reference A and C, A and C end up with
				// IsUsed true and B with false; each flag is assigned only when its value differs.
				if (usedColumns.Contains(column.OriginalName))
				{
					if(!column.IsUsed)
						column.IsUsed = true;
				}
				else
				{
					if(column.IsUsed)
						column.IsUsed = false;
				}
			}
			// Refreshing the view applies the changed IsUsed values to the columns view.
			_columnsView.Refresh();
		}
	}
}
